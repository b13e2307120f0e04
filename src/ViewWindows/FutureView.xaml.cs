#pragma warning disable 414
using NPOI.HSSF.Record.Crypto;
using NPOI.HSSF.Util;
using NPOI.POIFS.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// FutureView.xaml 的交互逻辑
    /// </summary>
    public partial class FutureView : UserControl
    {
        /// <summary>
        /// Field initializers have already created futureData and both collections when this body
        /// runs, so every binding below gets a live object, and all these controls read the same
        /// futureData instance that DataDisplayAndSave writes to and the request handler reads
        /// parameters from.
        /// </summary>
        public FutureView()
        {
            // Must come first: it creates the named controls that every following line
            // dereferences, and they are null before it runs.
            InitializeComponent();

            //system
            this.RuntimeTextBox.DataContext = futureData;
            this.SystemtimeTextBox.DataContext = futureData;
            this.ReceiveCMDNumberTextBox.DataContext = futureData;
            this.SoftwareVersionTextBox.DataContext = futureData;
            this.NandFlashRemainSizeTextBox.DataContext = futureData;
            this.TFCardRemainSizeTextBox.DataContext = futureData;
            this.TemperaturePoint1TextBox.DataContext = futureData;
            this.TemperaturePoint2TextBox.DataContext = futureData;
            this.Camera1WorkStateComboBox.DataContext = futureData;
            this.Camera2WorkStateComboBox.DataContext = futureData;
            this.Camera3WorkStateComboBox.DataContext = futureData;
            this.Camera1PixelSelectComboBox.DataContext = futureData;
            this.Camera2PixelSelectComboBox.DataContext = futureData;
            this.Camera3PixelSelectComboBox.DataContext = futureData;
            this.LEDPowerSwitchTextBox.DataContext = futureData;
            this.LED1ColorTextBox.DataContext = futureData;
            this.LED2ColorTextBox.DataContext = futureData;
            this.LED3ColorTextBox.DataContext = futureData;
            this.LED4ColorTextBox.DataContext = futureData;
            this.LED5ColorTextBox.DataContext = futureData;
            this.LED6ColorTextBox.DataContext = futureData;
            this.LED7ColorTextBox.DataContext = futureData;
            this.HeatPlateWorkStateTextBox.DataContext = futureData;
            this.HeatPlateWorkTimeTextBox.DataContext = futureData;
            this.ElectrodeWorkStateTextBox.DataContext = futureData;
            this.ElectrodeWorkTimeTextBox.DataContext = futureData;
            this.ElectrodePolarityComboBox.DataContext = futureData;
            this.Experiment1StateComboBox.DataContext = futureData;
            this.Experiment2StateComboBox.DataContext = futureData;
            this.Experiment3StateComboBox.DataContext = futureData;
            this.DataMemUXBSaveAddrTextBox.DataContext = futureData;

            //get_file_property
            this.Experiment1PicFileNumberTextBox.DataContext = futureData;
            this.Experiment2PicFileNumberTextBox.DataContext = futureData;
            this.Experiment3PicFileNumberTextBox.DataContext = futureData;
            // The grids get ItemsSource instead of DataContext, so the Clear and Add calls that
            // DataDisplayAndSave posts change their rows directly.
            this.FileNumAndPropertyDataGrid.ItemsSource = futureFileNumAndPropertyDataList;
            this.FileTypeParameterComboBox.DataContext = futureData;
            this.FileStartNumberParameterTextBox.DataContext = futureData;
            this.FilesNumberParameterTextBox.DataContext = futureData;
            this.FileTypeResponseTextBox.DataContext = futureData;
            this.FileStartNumberResponseTextBox.DataContext = futureData;
            this.FilesNumberResponseTextBox.DataContext = futureData;
            // Each row of this grid carries two file records, because DataDisplayAndSave packs
            // records in pairs into one FutureSpecifyFilePropertyDisplayStruct.
            this.SpecifyFilePropertyDataGrid.ItemsSource = futureSpecifyFilePropertyDataList;
        }

        #region future_data

        
        //CMD
        public const byte GET_SYSTEM_BASIC_INFO = 0x01;
        /// <summary>
        /// Codes 0x01 to 0x03 are the queries this panel sends and the only codes
        /// DataDisplayAndSave decodes; GetCommandType labels this range telemetry.
        /// </summary>
        public const byte GET_MEM_FILE_NUMBER_AND_PROPERITY = 0x02;
        public const byte GET_MEM_SPECIFY_FILE_PROPERITY = 0x03;

        /// <summary>
        /// Codes 0x80 to 0x8F form the range GetCommandType labels telecontrol; in this file
        /// GetCommandNameString is the only code that reads them.
        /// </summary>
        public const byte RESET_SYSTEM = 0x80;
        public const byte TAKE_EXPERIMENT_1_PIC = 0x81;
        public const byte TAKE_EXPERIMENT_2_PIC = 0x82;
        public const byte TAKE_EXPERIMENT_3_PIC = 0x83;
        public const byte SEND_FILE_DATA = 0x84;
        public const byte STOP_SEND_FILE_DATA = 0x85;
        public const byte DELETE_PIC_FILES = 0x86;     
        public const byte SET_CAMERAS_SWITCH_STATE = 0x87;
        public const byte CONTROL_CAMERA_TAKE_PIC = 0x88;
        public const byte SET_CAMERA_PIXEL = 0x89;
        public const byte SET_HEAT_PLATE_SWITCH_STATE = 0x8A;
        public const byte SET_HEAT_PLATE_WORK_TIME = 0x8B;
        public const byte SET_LED_SWITCH_STATE = 0x8C;
        public const byte SET_LED_COLOR = 0x8D;
        public const byte SET_ELECTRODE_SWITCH_STATE = 0x8E;
        public const byte SET_ELECTRODE_WORK_TIME = 0x8F;

        //返回主数据长短
        public const int LENGTH_RESPONSE_GET_SYSTEM_BASIC_INFO = 64;
        /// <summary>
        /// These are payload lengths after the header, length field, command byte and checksum are
        /// stripped; DataDisplayAndSave ignores a reply whose payload length differs, which keeps
        /// every fixed index it reads in bounds.
        /// </summary>
        public const int LENGTH_RESPONSE_GET_MEM_FILE_NUMBER_AND_PROPERITY = 240;
        public const int LENGTH_RESPONSE_GET_MEM_SPECIFY_FILE_PROPERITY = 238;

        /// <summary>
        /// One object serves both directions: reply fields decoded from CAN data and the request
        /// parameters that Get_SpecifyFilesProperty_Click reads.
        /// </summary>
        public FutureData futureData = new FutureData();
        //data_get_file_number_and_property
        public ObservableCollection<FutureFileNumberAndPropertyDisplayStruct> futureFileNumAndPropertyDataList = new ObservableCollection<FutureFileNumberAndPropertyDisplayStruct>();
        //data_get_specify_file_property
        public ObservableCollection<FutureSpecifyFilePropertyDisplayStruct> futureSpecifyFilePropertyDataList = new ObservableCollection<FutureSpecifyFilePropertyDisplayStruct>();

        /// <summary>
        /// Set by a field initializer, so it is the dispatcher of the thread that constructs the
        /// control; DataDisplayAndSave uses it to post collection changes from whatever thread
        /// delivers CAN data.
        /// </summary>
        private Dispatcher thisDispatcher = Dispatcher.CurrentDispatcher;

        //BadgeControl_Count
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            // A missing or empty badge counts as zero, so the first click shows 1.
            if (badgedControl.Badge == null || badgedControl.Badge.Equals(""))
            {
                badgedControl.Badge = 0;
            }
            // int.Parse reads the badge's text, so a badge holding anything other than an integer
            // makes this throw.
            int badgeCount = int.Parse(badgedControl.Badge.ToString()) + 1;
            // The count wraps: at 99 the next call computes 100 and clears the badge to null, and
            // the call after that treats null as 0 and shows 1 again.
            badgedControl.Badge = ((badgeCount < 100) ? badgeCount : null);
            return;
        }

        #endregion

        #region get_system_basic_info
        /*****************************************GET_BASIC_INFO*****************************************/
        private void Get_SystemBasicInfo_Click(object sender, RoutedEventArgs e)
        {
            // Framing and sending sit inside the try, so a failure in either reaches the user as a
            // dialog instead of escaping the event handler.
            try
            {
                //在UI线程上显示发送命令的计数值
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    // Posted, so it runs after the handler returns; because it is queued before
                    // the send, the click is counted even if the send then throws.
                    BadgeControl_Count(this.SystemBasicInfoBadge);
                }), null); //OK  

                //构造发送数据帧
                byte[] receiveCommandBytes = new byte[0];
                // With no data the frame is six bytes: two header bytes, a length field of 2, the
                // command code and a checksum equal to the command code, here H0 H1 00 02 01 01;
                // the empty array above is replaced through the ref parameter.
                uint transmitDataLength = Construct_Future_Send_Command_CAN_Channel(GET_SYSTEM_BASIC_INFO, null, 0, ref receiveCommandBytes);
                //发送获取系统状态的指令
                CANProcess.Send_CAN_Data(3, 0x6C, receiveCommandBytes, transmitDataLength, "future-获取系统的基本状态");
            }
            catch (Exception ex)
            {
                // The settings are built on the current thread, but the dialog itself is posted to
                // the dispatcher and opens after the handler returns.
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting
                = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };

                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                })
                , null); //OK  
            }
        }       
        #endregion

        #region get_file_number_and_property
        /*****************************************Get_File_Num_and_Property*****************************************/

        private void Get_DataFilesNumberAndProperty_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the basic info handler: count the click, frame a command with no
            // data, send it, and report any exception in a dialog.
            try
            {
                //在UI线程上显示发送命令的计数值
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    BadgeControl_Count(this.GetDataFilesNumberAndPropertyBadge);
                }), null); //OK  

                //构造发送数据帧
                byte[] receiveCommandBytes = new byte[0];
                // Same data-free six-byte frame, with 0x02 as both command byte and checksum.
                uint transmitDataLength = Construct_Future_Send_Command_CAN_Channel(GET_MEM_FILE_NUMBER_AND_PROPERITY, null, 0, ref receiveCommandBytes);
                //发送获取数据文件数量和属性的指令
                CANProcess.Send_CAN_Data(3, 0x6C, receiveCommandBytes, transmitDataLength, "future-获取存储的数据文件的数量和属性");
            }
            catch (Exception ex)
            {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting
                = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };

                // The delegate captures ex and the settings, so the message is still available
                // when the posted call runs later.
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                })
                , null); //OK  
            }
        }

        #endregion

        #region get_specify_file_property
        /*****************************************GET_Specify_File_Property*****************************************/

        private void Get_SpecifyFilesProperty_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other two queries this one carries four parameter bytes taken from
            // futureData, which the parameter controls are bound to.
            try
            {
                //在UI线程上显示发送命令的计数值
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    // The badge is counted before the parameters are checked, so a click with an
                    // unsupported file type still increments it although nothing is sent.
                    BadgeControl_Count(this.GetSpecifyFilesPropertyBadge);
                }), null); //OK  

                //构造发送数据帧
                byte[] receiveCommandBytes = new byte[0];
                // Layout: file type code, start number high byte, start number low byte, file
                // count.
                byte[] commandDataBytes = new byte[4];

                // File types 0, 1 and 2 become codes 0xAA, 0x55 and 0xCC, the same codes the reply
                // decoder turns back into the experiment 1, 2 and 3 labels of FileTypeResponse.
                if(futureData.FileTypeParameter == 0)
                {
                    commandDataBytes[0] = 0xAA;
                }
                else if (futureData.FileTypeParameter == 1)
                {
                    commandDataBytes[0] = 0x55;
                }
                else if (futureData.FileTypeParameter == 2)
                {
                    commandDataBytes[0] = 0xCC;
                }
                else
                {
                    // Any other type value leaves the handler without sending anything and without
                    // a message.
                    return;
                }

                // Only the low 16 bits go out, high byte first: 300 gives 0x01, 0x2C, and 70000
                // would go out as 4464 because the upper bits are dropped.
                uint index = futureData.FileStartNumberParameter;
                commandDataBytes[1] = (byte)(index >> 8);
                commandDataBytes[2] = (byte)(index);

                // Convert.ToUInt16 throws for values outside 0 to 65535, which lands in the catch
                // below; within range only the low byte is sent, so 300 goes out as 44.
                UInt16 number = Convert.ToUInt16(futureData.FilesNumberParameter);
                commandDataBytes[3] = (byte)(number);
                

                // Example: type 0, start 5 and count 10 give data AA 00 05 0A and the ten-byte
                // frame H0 H1 00 06 03 AA 00 05 0A BC, where 0xBC is 3 + 170 + 0 + 5 + 10 = 188.
                uint transmitDataLength = Construct_Future_Send_Command_CAN_Channel(GET_MEM_SPECIFY_FILE_PROPERITY, commandDataBytes, (uint)commandDataBytes.Length,  ref receiveCommandBytes);
                //发送获取特定数据文件属性的指令
                CANProcess.Send_CAN_Data(3, 0x6C, receiveCommandBytes, transmitDataLength, "future-获取存储的特定数据文件的属性");
            }
            catch (Exception ex)
            {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting
                = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };

                // Exceptions here include a rejected file count, so the user sees the conversion
                // message.
                this.Dispatcher.BeginInvoke(new Action(delegate
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                })
                , null); //OK  
            }
        }

        #endregion

        #region CAN_process

        /// <summary>
        /// 帧头两字节; 帧数据段长度为2字节无符号整数，高位在前; 帧数据段包括了指令CMD与数据段(若有)及校验; 帧尾为校验，校验算法为取指令与数据的累加和(取累加和最低字节)
        /// </summary>
        public static uint Construct_Future_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Frame size is the data length plus six: two header bytes, two length bytes, one
            // command byte and one checksum byte.
            uint includeDataLength = commandDataLength + 2 + 2 + 1 + 1;
            sendCommandBytes = new byte[includeDataLength];
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // The length field counts everything after itself (command, data and checksum), which
            // is the total minus four, sent high byte first; with four data bytes it is 6.
            sendCommandBytes[2] = (byte)((includeDataLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((includeDataLength - 4) & 0xFF);
            sendCommandBytes[4] = commandCode;
            // The checksum starts at the command code and adds each data byte in byte arithmetic,
            // so only the low eight bits of the sum remain; header and length bytes are not
            // included.
            byte sumCheck = commandCode;
            // Reads commandDataBytes from index 0 to commandDataLength - 1, so the array must be
            // at least that long; data is copied to the frame from index 5 on.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int i = 0; i < commandDataLength; i++)
                {
                    sumCheck += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            // The checksum takes the last slot, which directly follows the data because the array
            // was sized as data length plus six.
            sendCommandBytes[includeDataLength - 1] = sumCheck;
            // The returned length equals sendCommandBytes.Length; callers pass both to
            // CANProcess.Send_CAN_Data.
            return includeDataLength;
        }

        /// <summary>
        /// Static, so one lock serves every FutureView instance; a Mutex is owned by the thread
        /// that acquires it, and each WaitOne in this class is released on the same thread in the
        /// same method.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Bytes may arrive in any fragmentation: each call appends the first receiveLength bytes,
        /// so receiveBytes must hold at least that many, and a frame split across calls stays
        /// queued until the call that completes it.
        /// </summary>
        public void Receive_CAN_Data_Future(byte[] receiveBytes, uint receiveLength)
        {
            mutex_CAN_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            // Parsing runs after the lock is released and on the caller's thread, so decoding and
            // DataDisplayAndSave run on whatever thread delivers the data.
            CAN_Data_Process();
        }

        /// <summary>
        /// Holds bytes not yet consumed, both partial frames and bytes that do not start a header,
        /// until CAN_Data_Process discards or consumes them.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        private void CAN_Data_Process()
        {
            try
            {
                uint receive_Queue_Length = 0;
                mutex_CAN_Data_Receive.WaitOne();
                receive_Queue_Length = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();
                // Six bytes is the smallest frame, so fewer cannot be judged yet; each pass either
                // drops one or two bytes, consumes a whole frame, or breaks to wait for more data.
                while (receive_Queue_Length >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // A snapshot array allows indexing; the queue itself is changed only under the
                    // mutex.
                    byte[] receiveBytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();
                    //找出帧头
                    if (receiveBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        //剔除第一个字节
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else if (receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        //剔除第一个字节，第二个字节不能作帧头开头时一并剔除
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        // The second byte is kept only when it equals the first header byte,
                        // because it may start the real header: for H0 H0 H1 the first H0 is
                        // dropped and the next pass sees H0 H1; otherwise both bytes go, as
                        // neither can start a frame.
                        if (receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else
                    {
                        // The length field is big-endian and counts command, payload and checksum,
                        // so a whole frame is four bytes longer: a 64-byte basic info payload
                        // gives 66 and a 70-byte frame.
                        UInt32 dataFieldLength = (UInt32)receiveBytes[2] << 8 | receiveBytes[3];
                        //等待数据全部到达
                        if ((dataFieldLength + 4) > receive_Queue_Length)
                        {
                            // The queue is left intact, and the next Receive_CAN_Data_Future call
                            // scans again with more bytes.
                            break;
                        }

                        byte commandCodeByte = receiveBytes[4];
                        byte sumCheck = commandCodeByte;
                        // The sum covers the command byte and dataFieldLength - 2 payload bytes,
                        // matching the sender's rule; the test for values below 2 stops the
                        // unsigned subtraction from wrapping to a huge count.
                        for (int j = 0; dataFieldLength >= 2 && j < (dataFieldLength - 2); j++)
                            sumCheck += (receiveBytes[5 + j]);
                        // The checksum is the frame's last byte, at index dataFieldLength + 3; a
                        // frame with a length field below 2 or a mismatched checksum is not
                        // decoded, but it is still removed below, with no message.
                        if (dataFieldLength >= 2 && sumCheck == receiveBytes[dataFieldLength + 3])
                        {
                            // The payload excludes the command byte and the checksum; a length
                            // field of 2 gives an empty payload, which the length checks in
                            // DataDisplayAndSave then reject.
                            byte[] commandValidData = new byte[dataFieldLength - 2];
                            Array.Copy(receiveBytes, 5, commandValidData, 0, (dataFieldLength - 2));

                            //显示出接收的数据内容
                            DataDisplayAndSave(commandCodeByte, commandValidData, dataFieldLength - 2);

                        }
                        // Removes exactly one frame, decoded or not, leaving any following bytes
                        // for the next pass of the loop.
                        mutex_CAN_Data_Receive.WaitOne();
                        for (uint i = 0; i < (dataFieldLength + 4); i++)
                            receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                // This dialog is shown directly on the thread running the parser, whereas the
                // click handlers post theirs to the dispatcher.
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting
                = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }

        /// <summary>
        /// Decodes a checksum-verified payload by command code: scalar fields go onto futureData
        /// from the calling thread, collection changes are posted to thisDispatcher, a wrong length
        /// returns early leaving earlier values in place, and codes without a case do nothing.
        /// </summary>
        private void DataDisplayAndSave(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            try
            {
                switch (commandCodeByte)
                {
                    case GET_SYSTEM_BASIC_INFO:
                        {
                            // 64 bytes; every index read below is at most 63.
                            if (dataLength != LENGTH_RESPONSE_GET_SYSTEM_BASIC_INFO) return;

                            // Bytes 0 to 3 become days, hours, minutes and seconds in decimal
                            // without padding: 1, 2, 3, 4 gives "1天2时3分4秒".
                            futureData.RunTime = (uint)commandValidData[0] + "天" +
                                                 (uint)commandValidData[1] + "时" +
                                                 (uint)commandValidData[2] + "分" +
                                                 (uint)commandValidData[3] + "秒";

                            // The time fields are stored in reverse, byte 9 holding the year field
                            // and byte 4 the seconds, so the string reads from the highest index
                            // down; the year is one byte printed as it stands.
                            futureData.SystemTime = commandValidData[9] + "年" +
                                                    commandValidData[8] + "月" +
                                                    commandValidData[7] + "日" +
                                                    commandValidData[6] + "时" +
                                                    commandValidData[5] + "分" +
                                                    commandValidData[4] + "秒";

                            // Two-byte big-endian counts are printed in decimal: 0x01, 0x2C gives
                            // "300"; the flash and card figures below use the same rule.
                            futureData.ReceiveCMDNumber = ((commandValidData[10] << 8) | commandValidData[11]).ToString("D");

                            // The two version bytes are joined as decimal text with no separator,
                            // so 1 and 12 give "112", as do 11 and 2.
                            futureData.SofywareVersion = commandValidData[12].ToString() + commandValidData[13].ToString();

                            futureData.NandFlashRemainSize = ((commandValidData[14] << 8) | commandValidData[15]).ToString("D");

                            futureData.TFCardRemainSize =  ((commandValidData[16] << 8) | commandValidData[17]).ToString("D");

                            // The cast to Int16 makes the reading signed, and each unit is 0.0625:
                            // 0x0190 (400) shows "25.00", while 0xFFF0 (-16) shows "-1.00".
                            Int16 tempCode = (Int16)((commandValidData[18] << 8) | commandValidData[19]);
                            futureData.TemperaturePoint1 = (tempCode * 0.0625).ToString("F2");

                            tempCode = (Int16)((commandValidData[20] << 8) | commandValidData[21]);
                            futureData.TemperaturePoint2 = (tempCode * 0.0625).ToString("F2");

                            //未开启的话等于0x55
                            if (commandValidData[22] == 0xAA) futureData.Camera1WorkState = 0x02;
                            else if (commandValidData[22] == 0x55) futureData.Camera1WorkState = 0x01;
                            else futureData.Camera1WorkState = 0x00;

                            // The same rule serves cameras 1 to 3 at bytes 22 to 24: 0xAA gives 2,
                            // 0x55 gives 1 and any other byte gives 0.
                            if (commandValidData[23] == 0xAA) futureData.Camera2WorkState = 0x02;
                            else if (commandValidData[23] == 0x55) futureData.Camera2WorkState = 0x01;
                            else futureData.Camera2WorkState = 0x00;

                            if (commandValidData[24] == 0xAA) futureData.Camera3WorkState = 0x02;
                            else if (commandValidData[24] == 0x55) futureData.Camera3WorkState = 0x01;
                            else futureData.Camera3WorkState = 0x00;

                            // Pixel codes 0 to 8 are shifted up to 1 to 9, leaving 0 for any
                            // out-of-range code; the lower-bound test always holds for a byte.
                            if (commandValidData[25] >= 0x00 && commandValidData[25] <= 0x08)
                                futureData.Camera1PixelSelect = ((int)commandValidData[25] + 1);
                            else futureData.Camera1PixelSelect = 0;
                            if (commandValidData[26] >= 0x00 && commandValidData[26] <= 0x08)
                                futureData.Camera2PixelSelect = ((int)commandValidData[26] + 1);
                            else futureData.Camera2PixelSelect = 0;
                            if (commandValidData[27] >= 0x00 && commandValidData[27] <= 0x08)
                                futureData.Camera3PixelSelect = ((int)commandValidData[27] + 1);
                            else futureData.Camera3PixelSelect = 0;

                            // This switch byte, and those at bytes 50 and 53, use 0xAA for 开启,
                            // 0x55 for 关闭 and anything else for 无效.
                            if (commandValidData[28] == 0xAA) futureData.LEDPowerSwitch = "开启";
                            else if (commandValidData[28] == 0x55) futureData.LEDPowerSwitch = "关闭";
                            else futureData.LEDPowerSwitch = "无效";
                            // The seven LEDs take three bytes each, from byte 29 to 49, in G, R, B
                            // order, as two hex digits: 0x00, 0xFF, 0x10 gives "G:00,R:FF,B:10".
                            futureData.LED1Color = "G:" + commandValidData[29].ToString("X2") + ",R:" + commandValidData[30].ToString("X2") + ",B:" + commandValidData[31].ToString("X2");
                            futureData.LED2Color = "G:" + commandValidData[32].ToString("X2") + ",R:" + commandValidData[33].ToString("X2") + ",B:" + commandValidData[34].ToString("X2");
                            futureData.LED3Color = "G:" + commandValidData[35].ToString("X2") + ",R:" + commandValidData[36].ToString("X2") + ",B:" + commandValidData[37].ToString("X2");
                            futureData.LED4Color = "G:" + commandValidData[38].ToString("X2") + ",R:" + commandValidData[39].ToString("X2") + ",B:" + commandValidData[40].ToString("X2");
                            futureData.LED5Color = "G:" + commandValidData[41].ToString("X2") + ",R:" + commandValidData[42].ToString("X2") + ",B:" + commandValidData[43].ToString("X2");
                            futureData.LED6Color = "G:" + commandValidData[44].ToString("X2") + ",R:" + commandValidData[45].ToString("X2") + ",B:" + commandValidData[46].ToString("X2");
                            futureData.LED7Color = "G:" + commandValidData[47].ToString("X2") + ",R:" + commandValidData[48].ToString("X2") + ",B:" + commandValidData[49].ToString("X2");

                            if (commandValidData[50] == 0xAA) futureData.HeatPlateWorkState = "开启";
                            else if (commandValidData[50] == 0x55) futureData.HeatPlateWorkState = "关闭";
                            else futureData.HeatPlateWorkState = "无效";
                            // The work time is another big-endian 16-bit value in decimal, from
                            // bytes 51 and 52.
                            futureData.HeatPlateWorkTime = ((commandValidData[51] << 8) | commandValidData[52]).ToString("D");

                            if (commandValidData[53] == 0xAA) futureData.ElectrodeWorkState = "开启";
                            else if (commandValidData[53] == 0x55) futureData.ElectrodeWorkState = "关闭";
                            else futureData.ElectrodeWorkState = "无效";
                            futureData.ElectrodeWorkTime = ((commandValidData[54] << 8) | commandValidData[55]).ToString("D");

                            // Polarity maps 0xCC to 1, 0xA7 to 2, 0x5B to 3 and anything else to
                            // 0, so the result order differs from the order of the tests.
                            if (commandValidData[56] == 0xA7) futureData.ElectrodePolarity = 0x02;
                            else if (commandValidData[56] == 0x5B) futureData.ElectrodePolarity = 0x03;
                            else if (commandValidData[56] == 0xCC) futureData.ElectrodePolarity = 0x01;
                            else futureData.ElectrodePolarity = 0x00;

                            // Bytes 57 to 60 form a big-endian 32-bit int printed as eight hex
                            // digits; when the top bit is set the int is negative, but X8 still
                            // prints its bits, such as 0x80000000.
                            futureData.DataMemUXBSaveAddr = "0x" + ((commandValidData[57] << 24) | 
                                                                    (commandValidData[58] << 16) | 
                                                                    (commandValidData[59] << 8) | 
                                                                     commandValidData[60]).ToString("X8");
                            // The sparse codes 0x01, 0x02, 0x04, 0x07, 0x08, 0x0B and 0x0D are
                            // renumbered 1 to 7 in that order, and any other code gives 0.
                            switch(commandValidData[61])
                            {
                                case 0x01:
                                    futureData.Experiment1State = 0x01;
                                    break;
                                case 0x02:
                                    futureData.Experiment1State = 0x02;
                                    break;
                                case 0x04:
                                    futureData.Experiment1State = 0x03;
                                    break;
                                case 0x07:
                                    futureData.Experiment1State = 0x04;
                                    break;
                                case 0x08:
                                    futureData.Experiment1State = 0x05;
                                    break;
                                case 0x0B:
                                    futureData.Experiment1State = 0x06;
                                    break;
                                case 0x0D:
                                    futureData.Experiment1State = 0x07;
                                    break;
                                default:
                                    futureData.Experiment1State = 0x00;
                                    break;
                            }
                            // Experiments 2 and 3 use the same table, from bytes 62 and 63.
                            switch (commandValidData[62])
                            {
                                case 0x01:
                                    futureData.Experiment2State = 0x01;
                                    break;
                                case 0x02:
                                    futureData.Experiment2State = 0x02;
                                    break;
                                case 0x04:
                                    futureData.Experiment2State = 0x03;
                                    break;
                                case 0x07:
                                    futureData.Experiment2State = 0x04;
                                    break;
                                case 0x08:
                                    futureData.Experiment2State = 0x05;
                                    break;
                                case 0x0B:
                                    futureData.Experiment2State = 0x06;
                                    break;
                                case 0x0D:
                                    futureData.Experiment2State = 0x07;
                                    break;
                                default:
                                    futureData.Experiment2State = 0x00;
                                    break;
                            }
                            switch (commandValidData[63])
                            {
                                case 0x01:
                                    futureData.Experiment3State = 0x01;
                                    break;
                                case 0x02:
                                    futureData.Experiment3State = 0x02;
                                    break;
                                case 0x04:
                                    futureData.Experiment3State = 0x03;
                                    break;
                                case 0x07:
                                    futureData.Experiment3State = 0x04;
                                    break;
                                case 0x08:
                                    futureData.Experiment3State = 0x05;
                                    break;
                                case 0x0B:
                                    futureData.Experiment3State = 0x06;
                                    break;
                                case 0x0D:
                                    futureData.Experiment3State = 0x07;
                                    break;
                                default:
                                    futureData.Experiment3State = 0x00;
                                    break;
                            }
                            break;
                        }
                    case GET_MEM_FILE_NUMBER_AND_PROPERITY:
                        {
                            // 240 bytes. The file table uses bytes 6 to 239: three blocks
                            // of 78 bytes, one per experiment, starting at 6, 84 and 162.
                            if (dataLength != LENGTH_RESPONSE_GET_MEM_FILE_NUMBER_AND_PROPERITY) return;
                            //拍摄文件总数
                            futureData.Experiment1PicFileNumber = ((UInt32)commandValidData[0] << 8) | commandValidData[1];
                            // Bytes 0 to 5 hold three big-endian 16-bit file counts, one per
                            // experiment.
                            futureData.Experiment2PicFileNumber = ((UInt32)commandValidData[2] << 8) | commandValidData[3];
                            futureData.Experiment3PicFileNumber = ((UInt32)commandValidData[4] << 8) | commandValidData[5];

                            // Clear is posted before the Adds below, and the dispatcher runs
                            // operations of equal priority in posting order, so the grid is
                            // emptied before the new rows arrive.
                            thisDispatcher.BeginInvoke(new Action(delegate
                            {
                                futureFileNumAndPropertyDataList.Clear();
                            }), null); //OK  

                            // Six rows, each taking the k-th 13-byte record of all three blocks;
                            // the counts above do not limit this, so six rows appear whatever the
                            // counts say.
                            for (int k = 0; k < 6; k++)
                            {
                                FutureFileNumberAndPropertyDisplayStruct dataNode = new FutureFileNumberAndPropertyDisplayStruct { };
                                // Record layout: 2-byte serial number, 4-byte big-endian size,
                                // then seven bytes for the name text; for k = 1 the block-one
                                // record spans bytes 19 to 31.
                                dataNode.Experiment1FileSerialNumberGetFileNumProperty = ((UInt32)commandValidData[(13 * k) + 6] << 8) | commandValidData[(13 * k) + 7];
                                dataNode.Experiment1FileSizeGetFileNumProperty = ((UInt32)commandValidData[(13 * k) + 8] << 24) |
                                                                                 ((UInt32)commandValidData[(13 * k) + 9] << 16) |
                                                                                 ((UInt32)commandValidData[(13 * k) + 10] << 8) |
                                                                                  (UInt32)commandValidData[(13 * k) + 11];
                                // Six bytes print as two digits and the seventh as three, joined
                                // by dashes: 1, 2, 3, 4, 5, 6, 7 gives "01-02-03-04-05-06-007".
                                string dateTimeStr = commandValidData[(13 * k) + 12].ToString("D2") + "-" + commandValidData[(13 * k) + 13].ToString("D2") + "-" +
                                                     commandValidData[(13 * k) + 14].ToString("D2") + "-" + commandValidData[(13 * k) + 15].ToString("D2") + "-" +
                                                     commandValidData[(13 * k) + 16].ToString("D2") + "-" + commandValidData[(13 * k) + 17].ToString("D2") + "-" +
                                                     commandValidData[(13 * k) + 18].ToString("D3");
                                dataNode.Experiment1FileNameInfoGetFileNumProperty = dateTimeStr;


                                // Block two starts at 84, which is 6 + 78.
                                dataNode.Experiment2FileSerialNumberGetFileNumProperty = ((UInt32)commandValidData[(13 * k) + 84] << 8) | commandValidData[(13 * k) + 85];
                                dataNode.Experiment2FileSizeGetFileNumProperty = ((UInt32)commandValidData[(13 * k) + 86] << 24) |
                                                                                 ((UInt32)commandValidData[(13 * k) + 87] << 16) |
                                                                                 ((UInt32)commandValidData[(13 * k) + 88] << 8) |
                                                                                  (UInt32)commandValidData[(13 * k) + 89];
                                dateTimeStr = commandValidData[(13 * k) + 90].ToString("D2") + "-" + commandValidData[(13 * k) + 91].ToString("D2") + "-" +
                                              commandValidData[(13 * k) + 92].ToString("D2") + "-" + commandValidData[(13 * k) + 93].ToString("D2") + "-" +
                                              commandValidData[(13 * k) + 94].ToString("D2") + "-" + commandValidData[(13 * k) + 95].ToString("D2") + "-" +
                                              commandValidData[(13 * k) + 96].ToString("D3");
                                dataNode.Experiment2FileNameInfoGetFileNumProperty = dateTimeStr;


                                // Block three starts at 162, which is 84 + 78; for k = 5 its
                                // record ends at 162 + 65 + 12 = 239, the last payload byte.
                                dataNode.Experiment3FileSerialNumberGetFileNumProperty = ((UInt32)commandValidData[(13 * k) + 162] << 8) | commandValidData[(13 * k) + 163];
                                dataNode.Experiment3FileSizeGetFileNumProperty = ((UInt32)commandValidData[(13 * k) + 164] << 24) |
                                                                                 ((UInt32)commandValidData[(13 * k) + 165] << 16) |
                                                                                 ((UInt32)commandValidData[(13 * k) + 166] << 8) |
                                                                                  (UInt32)commandValidData[(13 * k) + 167];
                                dateTimeStr = commandValidData[(13 * k) + 168].ToString("D2") + "-" + commandValidData[(13 * k) + 169].ToString("D2") + "-" +
                                              commandValidData[(13 * k) + 170].ToString("D2") + "-" + commandValidData[(13 * k) + 171].ToString("D2") + "-" +
                                              commandValidData[(13 * k) + 172].ToString("D2") + "-" + commandValidData[(13 * k) + 173].ToString("D2") + "-" +
                                              commandValidData[(13 * k) + 174].ToString("D3");
                                dataNode.Experiment3FileNameInfoGetFileNumProperty = dateTimeStr;

                                // dataNode is declared inside the loop body, so each posted
                                // delegate captures its own row; the fields are filled here and
                                // only the Add runs on the UI thread.
                                thisDispatcher.BeginInvoke(new Action(delegate
                                {
                                    futureFileNumAndPropertyDataList.Add(dataNode);
                                }), null); //OK  

                            }

                            break;
                        }
                    case GET_MEM_SPECIFY_FILE_PROPERITY:
                        {
                            // 238 bytes: 4 header bytes, then 18 records of 13 bytes,
                            // ending at byte 237.
                            if (dataLength != LENGTH_RESPONSE_GET_MEM_SPECIFY_FILE_PROPERITY) return;
                            // The type codes mirror the request mapping in
                            // Get_SpecifyFilesProperty_Click, with 无效 for any other byte.
                            if (commandValidData[0] == 0xAA) futureData.FileTypeResponse = "实验1图像";
                            else if (commandValidData[0] == 0x55) futureData.FileTypeResponse = "实验2图像";
                            else if (commandValidData[0] == 0xCC) futureData.FileTypeResponse = "实验3图像";
                            else futureData.FileTypeResponse = "无效";

                            // The start number is 16 bits big-endian and the count a single byte,
                            // the same widths the request uses.
                            futureData.FileStartNumberResponse = ((UInt32)commandValidData[1] << 8) | commandValidData[2];
                            futureData.FilesNumberResponse = ((UInt32)commandValidData[3]);

                            // Same clear-then-add ordering as the file table, so an earlier
                            // reply's rows are removed first.
                            thisDispatcher.BeginInvoke(new Action(delegate
                            {
                                futureSpecifyFilePropertyDataList.Clear();
                            }), null); //OK  

                            // Nine rows of two records: row k holds records 2k and 2k + 1, and
                            // record r begins at byte 4 + 13r; row 8 takes records 16 and 17 at
                            // bytes 212 and 225, and the last byte read is 237.
                            for (int k = 0; k < 9; k++)
                            {
                                FutureSpecifyFilePropertyDisplayStruct dataNode = new FutureSpecifyFilePropertyDisplayStruct { };

                                // Each record uses the same 2 + 4 + 7 byte layout as the
                                // file-number table.
                                dataNode.FileSerialNumberGetSpecifyFileProperty1 = ((UInt32)commandValidData[(13 * ((2 * k + 0)) + 4)] << 8) |
                                                                               ((UInt32)commandValidData[(13 * ((2 * k + 0)) + 5)]);
                                dataNode.FileSizeGetSpecifyFileProperty1 = ((UInt32)commandValidData[(13 * ((2 * k + 0)) + 6)] << 24) |
                                                                           ((UInt32)commandValidData[(13 * ((2 * k + 0)) + 7)] << 16) | 
                                                                           ((UInt32)commandValidData[(13 * ((2 * k + 0)) + 8)] << 8) | 
                                                                            (UInt32)commandValidData[(13 * ((2 * k + 0)) + 9)];
                                string dateTimeStr = commandValidData[(13 * ((2 * k + 0)) + 10)].ToString("D2") + "-" + commandValidData[(13 * ((2 * k + 0)) + 11)].ToString("D2") + "-" +
                                                     commandValidData[(13 * ((2 * k + 0)) + 12)].ToString("D2") + "-" + commandValidData[(13 * ((2 * k + 0)) + 13)].ToString("D2") + "-" +
                                                     commandValidData[(13 * ((2 * k + 0)) + 14)].ToString("D2") + "-" + commandValidData[(13 * ((2 * k + 0)) + 15)].ToString("D2") + "-" +
                                                     commandValidData[(13 * ((2 * k + 0)) + 16)].ToString("D3");
                                dataNode.FileNameInfoGetSpecifyFileProperty1 = dateTimeStr;

                                dataNode.FileSerialNumberGetSpecifyFileProperty2 = ((UInt32)commandValidData[(13 * ((2 * k + 1)) + 4)] << 8) |
                                                                                   ((UInt32)commandValidData[(13 * ((2 * k + 1)) + 5)]);
                                dataNode.FileSizeGetSpecifyFileProperty2 = ((UInt32)commandValidData[(13 * ((2 * k + 1)) + 6)] << 24) |
                                                                           ((UInt32)commandValidData[(13 * ((2 * k + 1)) + 7)] << 16) |
                                                                           ((UInt32)commandValidData[(13 * ((2 * k + 1)) + 8)] << 8) |
                                                                            (UInt32)commandValidData[(13 * ((2 * k + 1)) + 9)];
                                dateTimeStr = commandValidData[(13 * ((2 * k + 1)) + 10)].ToString("D2") + "-" + commandValidData[(13 * ((2 * k + 1)) + 11)].ToString("D2") + "-" +
                                              commandValidData[(13 * ((2 * k + 1)) + 12)].ToString("D2") + "-" + commandValidData[(13 * ((2 * k + 1)) + 13)].ToString("D2") + "-" +
                                              commandValidData[(13 * ((2 * k + 1)) + 14)].ToString("D2") + "-" + commandValidData[(13 * ((2 * k + 1)) + 15)].ToString("D2") + "-" +
                                              commandValidData[(13 * ((2 * k + 1)) + 16)].ToString("D3");
                                dataNode.FileNameInfoGetSpecifyFileProperty2 = dateTimeStr;

                                // Only the Add is posted; with the Clear queued earlier, the nine
                                // rows appear in order after it.
                                thisDispatcher.BeginInvoke(new Action(delegate
                                {
                                    futureSpecifyFilePropertyDataList.Add(dataNode);
                                }), null); //OK  
                            }
                            break;
                        }
                    // Codes without a decoder, including the whole 0x80 range, are ignored.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting
                = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                // Like the parser's handler, this shows the dialog on the thread that delivered
                // the data.
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }

        /// <summary>
        /// Classifies by range only: 0x01 to 0x03 are telemetry, 0x80 to 0x8F telecontrol, and
        /// 0x00, 0x04 to 0x7F and 0x90 to 0xFF are UnvalidCommand; it touches no instance state.
        /// </summary>
        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType commandType = CommandType.UnvalidCommand;

            if ((commandCode >= 0x01) && (commandCode <= 0x03))
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if ((commandCode >= 0x80) && (commandCode <= 0x8F))
            {
                commandType = CommandType.TelecontrolCommand;
            }
            return commandType;
        }

        /// <summary>
        /// Returns the display name for each of the 19 defined codes and an empty string for any
        /// other code.
        /// </summary>
        public static string GetCommandNameString(byte commandCodeID)
        {
            string commandName = "";
            switch (commandCodeID)
            {
                case GET_SYSTEM_BASIC_INFO:
                    commandName = "获取系统的基本状态";
                    break;
                case GET_MEM_FILE_NUMBER_AND_PROPERITY:
                    commandName = "获取存储的数据文件的数量和属性";
                    break;
                case GET_MEM_SPECIFY_FILE_PROPERITY:
                    commandName = "获取存储的特定数据文件的属性";
                    break;

                case RESET_SYSTEM:
                    commandName = "重启系统";
                    break;
                case TAKE_EXPERIMENT_1_PIC:
                    commandName = "控制拍摄实验1的照片";
                    break;
                case TAKE_EXPERIMENT_2_PIC:
                    commandName = "控制拍摄实验2的照片";
                    break;
                case TAKE_EXPERIMENT_3_PIC:
                    commandName = "控制拍摄实验3的照片";
                    break;
                case SEND_FILE_DATA:
                    commandName = "发送文件数据内容";
                    break;
                case STOP_SEND_FILE_DATA:
                    commandName = "停止发送文件的数据";
                    break;
                case DELETE_PIC_FILES:
                    commandName = "删除图像数据文件";
                    break;
                case SET_CAMERAS_SWITCH_STATE:
                    commandName = "控制摄像头的开关状态";
                    break;
                case CONTROL_CAMERA_TAKE_PIC:
                    commandName = "控制摄像头拍摄照片";
                    break;
                case SET_CAMERA_PIXEL:
                    commandName = "配置摄像头的像素";
                    break;
                case SET_HEAT_PLATE_SWITCH_STATE:
                    commandName = "控制加热片的开关状态";
                    break;
                case SET_HEAT_PLATE_WORK_TIME:
                    commandName = "控制加热片的工作时间";
                    break;
                case SET_LED_SWITCH_STATE:
                    commandName = "控制LED的开关状态";
                    break;
                case SET_LED_COLOR:
                    commandName = "控制LED的亮度";
                    break;
                case SET_ELECTRODE_SWITCH_STATE:
                    commandName = "设置电极的工作模式";
                    break;
                case SET_ELECTRODE_WORK_TIME:
                    commandName = "设置电极的工作时间";
                    break;


                default:
                    break;
            }
            return commandName;
        }
        #endregion


    }
}
