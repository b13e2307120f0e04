/*
 * Builds UXB command frames for the CAN channel and parses the UXB's replies into a UXBData object
 * that the panel's text boxes display. Outgoing and incoming frames share one layout: two head
 * bytes, a two-byte big-endian length counting every byte after the length field, the command
 * code, the data bytes, and a one-byte additive checksum. Incoming bytes are appended to an
 * instance queue under a static mutex, and CAN_Data_Process_UXB then scans that queue,
 * resynchronising on the head bytes and checking length and checksum. Each good frame's payload
 * goes to DataDisplayAndSave_UXB, which decodes telemetry replies of the expected size into
 * uxbData and archives them on a background thread. The static helpers classify command codes and
 * map them to display names.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;
using MahApps.Metro.Controls;
using ControlzEx;
using MahApps.Metro.Controls.Dialogs;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// UXBView.xaml的交互逻辑
    /// </summary>
    public partial class UXBView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These values are the command codes placed at byte 4 of each frame; GetCommandType and
        /// GetUXBCommandNameString repeat the same 0x00 and 0x02 to 0x12 ranges, so new codes must
        /// be added in all three places.
        /// </summary>
        public const byte GET_TELEMETRY_DATA = 0x00;
        public const byte SEND_OPEN = 0x02;
        public const byte SEND_CLOSE = 0x03;
        public const byte MODULATION_OPEN = 0x04;
        public const byte MODULATION_CLOSE = 0x05;
        public const byte TIME_RESET_OPEN = 0x06;
        public const byte TIME_RESET_CLOSE = 0x07;
        public const byte FPGA_RESET = 0x08;
        public const byte SWITCH_TELECONTROL_MODE = 0x09;
        public const byte SWITCH_DATA_TRANSMIT_MODE = 0x0a;
        public const byte SET_SPEED = 0x0b;
        public const byte SPECIFY_ADDR_STORAGE_MEM_START = 0x0c;
        public const byte BREAK_POINT_STORAGE_MEM_START = 0x0d;
        public const byte STORAGE_MEM_CLOSE = 0x0e;
        public const byte SET_REPLAY_ADDR = 0x0f;
        public const byte REPLAY_SEQUENTIAL_START = 0x10;
        public const byte REPLAY_STOP = 0x11;
        public const byte MEM_DELETE = 0x12;
        // 此处为返回遥测数据回复的长度判定
        public const byte TELEMETRY_DATA_RESPONSE_LENGTH = 0x25;

        /// <summary>
        /// Created in the constructor; its SaveTelemetryDateToFile method is used as the start
        /// routine of the archive thread, with uxbData passed in as the thread argument.
        /// </summary>
        public SaveUXBDecodeDataToFile SaveUXBDecodeData;

        /// <summary>
        /// A single instance that every bound text box reads from, that telemetry decoding writes
        /// into, and that is handed to the archive thread after each decode.
        /// </summary>
        public UXBData uxbData = new UXBData();
        /// <summary>
        /// CAN数据队列接收，用于指令单帧响应、多帧返回
        /// </summary>
        Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        /// <summary>
        /// Constructor - 构造函数
        /// </summary>
        public UXBView()
        {
            // Must run before DataAndControlBinging_Init, because the text boxes it assigns
            // DataContext on are created here.
            InitializeComponent();

            // Created before binding, so it exists before any telemetry frame can be archived.
            SaveUXBDecodeData = new SaveUXBDecodeDataToFile();
            
            DataAndControlBinging_Init();
        }

        /// <summary>
        /// Software initial - 软件初始化，信号与槽的绑定，初始化
        /// </summary>
        private void DataAndControlBinging_Init()
        {
            //UXB键
            UXBWorkVoltageTextbox.DataContext = uxbData;
            // Every box gets the same uxbData object, so whatever bindings the markup declares on
            // these boxes all resolve against the one object updated by Calculate_Telemetry_Date.
            UXBBasebandCurrentTextbox.DataContext = uxbData;
            UXBReceiveAGCTextbox.DataContext = uxbData;
            UXBPowerAmpCurrentTextbox.DataContext = uxbData;
            UXBRecFreqSynthLockTextbox.DataContext = uxbData;
            UXBRecSignalLockTextbox.DataContext = uxbData;
            UXBSendSignalLockTextbox.DataContext = uxbData;
            UXBDownloadModSwitchTextbox.DataContext = uxbData;
            UXBDownloadSendSwitchTextbox.DataContext = uxbData;
            UXBWorkModeTextbox.DataContext = uxbData;
            UXBDataTransmitSwitchTextbox.DataContext = uxbData;
            UXBChannelStateReservedTextbox.DataContext = uxbData;
            UXBDirectCMDRecNumberTextbox.DataContext = uxbData;
            UXBDirectCMDExeNumberTextbox.DataContext = uxbData;
            UXBUpdataCMDRecNumberTextbox.DataContext = uxbData;
            UXBUpdataCMDExeNumberTextbox.DataContext = uxbData;
            UXBBusCMDRecNumberTextbox.DataContext = uxbData;
            UXBBusCMDExeNumberTextbox.DataContext = uxbData;
            UXBSPIRepairableFlipCountTextbox.DataContext = uxbData;
            UXBSPUnrepairableFlipCountTextbox.DataContext = uxbData;
            UXBCMDResetCountTextbox.DataContext = uxbData;
            UXB12HourSelfResetCountTextbox.DataContext = uxbData;
            UXBFlashRepairableSEUTextbox.DataContext = uxbData;
            UXBFlashUnrepairableSEUTextbox.DataContext = uxbData;
            UXBReConfigEnableTextbox.DataContext = uxbData;
            UXBDownloadRateTextbox.DataContext = uxbData;
            UXBMemAddrPointTextbox.DataContext = uxbData;
            UXBMem1WorkStateTextbox.DataContext = uxbData;
            UXBMem2WorkStateTextbox.DataContext = uxbData;
            UXBMem3WorkStateTextbox.DataContext = uxbData;
            UXBMemPlatformDataWorkStateTextbox.DataContext = uxbData;
            UXBMemTelemetryWorkStateTextbox.DataContext = uxbData;
            UXBMem1EmptyFullStateTextbox.DataContext = uxbData;
            UXBMem2EmptyFullStateTextbox.DataContext = uxbData;
            UXBMem3EmptyFullStateTextbox.DataContext = uxbData;
            UXBMemPlatformDataEmptyFullStateTextbox.DataContext = uxbData;
            UXBMemTelemetryEmptyFullStateTextbox.DataContext = uxbData;
            UXBCurReplayAddrPointTextbox.DataContext = uxbData;
            UXBSPIWrongFrameCountTextbox.DataContext = uxbData;
            UXBSPIRightFrameCountTextbox.DataContext = uxbData;
            UXBLVDSWrongFrameCountTextbox.DataContext = uxbData;
            UXBLVDSRightFrameCountTextbox.DataContext = uxbData;
            UXBSoftwareVersionTextbox.DataContext = uxbData;
            UXBTelemetryCatchRemainSpaceTextbox.DataContext = uxbData;
            UXBPayloadBank1DataCountTextbox.DataContext = uxbData;
            UXBPayloadBank2DataCountTextbox.DataContext = uxbData;
            UXBPayloadBank3DataCountTextbox.DataContext = uxbData;
            UXBPlatformAreaDataCountTextbox.DataContext = uxbData;
            UXBSatelliteTelemetryDataCountTextbox.DataContext = uxbData;
            UXBPayloadBank1ReplayCountTextbox.DataContext = uxbData;
            UXBPayloadBank2ReplayCountTextbox.DataContext = uxbData;
            UXBPayloadBank3ReplayCountTextbox.DataContext = uxbData;
            UXBPlatformReplayDataCountTextbox.DataContext = uxbData;
            UXBSatelliteTelemetryReplayCountTextbox.DataContext = uxbData;
        }

        /// <summary>
        /// 单击显示数目++
        /// </summary>
        /// <param name="badgedControl"></param>
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            // A missing or empty badge counts as zero, so the first click shows 1.
            if (badgedControl.Badge == null || badgedControl.Badge.Equals(""))
            {
                badgedControl.Badge = 0;
            }
            // The badge is parsed through its string form, so an int left by an earlier click
            // round-trips. A badge holding non-numeric text would make int.Parse throw a
            // FormatException.
            int num_Badge = int.Parse(badgedControl.Badge.ToString()) + 1;
            // Counting wraps at 100. For example, 99 plus 1 gives 100, which clears the badge. The
            // next click then sees null, resets to 0 and shows 1.
            if (num_Badge >= 100)
            {
                badgedControl.Badge = null;
            }
            else
            {
                badgedControl.Badge = num_Badge;
            }
        }

        /////////////////////////////////////////////////
        // UXB数据交互接口编写
        private static Mutex mutex_CAN_Data_Receive = new Mutex();

        /// <summary>
        /// 获取UXB遥测数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // The badge update is queued on the control's dispatcher rather than applied inline,
            // so it runs after this handler finishes building and sending the frame.
            this.Dispatcher.BeginInvoke(new Action(delegate
            {
                BadgeControl_Count(UXBTelemetryBadge);
            }), null);

            // Two data bytes give an 8-byte frame whose length field is 4: the code, two data
            // bytes and the checksum.
            byte[] commandDataBytes = { 0x10, 0x01 };
            byte[] sendCommandBytes = new byte[0];
            // The builder allocates a new array into sendCommandBytes, so the empty array above is
            // only a placeholder for the ref argument.
            uint sendLength = Construct_UXB_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, commandDataBytes, (uint)commandDataBytes.Length, ref sendCommandBytes);
            // The length returned by the builder is passed with the frame, so the call sends
            // exactly the bytes of the frame.
            CANProcess.Send_CAN_Data(3, 0x5c, sendCommandBytes, sendLength, "UXB-获取本地遥测数据");
        }

        /// <summary>
        /// 构建UXB指令命令帧
        /// </summary>
        /// <param name="commandCode">指令码</param>
        /// <param name="commandDataBytes">指令数据</param>
        /// <param name="commandDataLength">指令数据长度</param>
        /// <param name="sendCommandBytes">待发送数据内存地址</param>
        /// <returns></returns>
        public static uint Construct_UXB_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Adds two head bytes, two length bytes, one command code byte and one checksum byte
            // to the data length. For example, 2 data bytes give 8 bytes in total.
            uint sendCommandLength = commandDataLength + 2 + 2 + 1 + 1;
            sendCommandBytes = new byte[sendCommandLength];

            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // The length field is big-endian and excludes the head and the field itself. In the
            // 8-byte example it holds 8 minus 4, so the high byte is 0 and the low byte is 4.
            sendCommandBytes[2] = (byte)((sendCommandLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((sendCommandLength - 4) & 0xff); ;
            sendCommandBytes[4] = commandCode;
            // The checksum starts with the command code and adds each data byte. The byte addition
            // wraps modulo 256, and the head and length bytes are not included, which matches the
            // check in CAN_Data_Process_UXB.
            byte sum = commandCode;
            // With no data, or a null array, the frame is just head, length 2, code and a checksum
            // equal to the code. A data array shorter than commandDataLength would throw
            // IndexOutOfRangeException in the loop.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int i = 0; i < commandDataLength; i++)
                {
                    sum += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            // The checksum always lands in the final byte, right after the data.
            sendCommandBytes[sendCommandLength - 1] = sum;

            return sendCommandLength;
        }

        /// <summary>
        /// 测控单机指令响应数据处理
        /// </summary>
        /// <param name="receiveBytes"></param>
        /// <param name="receiveLength"></param>
        public void Receive_CAN_Data_UXB(byte[] receiveBytes, uint receiveLength)
        {
            // Mutex is owned by the thread that waits on it, so each WaitOne here is released on
            // the same thread before processing begins.
            mutex_CAN_Data_Receive.WaitOne();
            for (int index = 0; index < receiveLength; index++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[index]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();

            // Parsing runs on the caller's thread straight after the bytes are queued. A frame
            // that has only partly arrived stays queued until a later call supplies the rest.
            CAN_Data_Process_UXB();
        }

        /// <summary>
        /// 测控单机CAN数据队列处理
        /// </summary>
        public void CAN_Data_Process_UXB()
        {
            try
            {
                uint receiveQueueCANDataLength = 0;
                mutex_CAN_Data_Receive.WaitOne();
                receiveQueueCANDataLength = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();
                // Six bytes is the smallest possible frame, one with no data, so a shorter queue
                // cannot hold anything to decode yet.
                while (receiveQueueCANDataLength >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // The copy lets the head, length and checksum be read by index, while every
                    // removal is still applied to the live queue.
                    byte[] dataReceived = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();
                    // Any byte that cannot start a head is dropped one at a time until the queue
                    // begins with the first head byte.
                    if (dataReceived[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receiveQueueCANDataLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else if (dataReceived[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // Here the first head byte matched but the second did not, so the first
                        // byte is discarded, and the second too unless it can start a head.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (dataReceived[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        receiveQueueCANDataLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    // The length field is read big-endian, the same way the builder writes it.
                    uint receiveDataLength = (uint)((dataReceived[2] << 8) | dataReceived[3]);
                    // A length below 2 cannot hold a code and a checksum, so this must be a false
                    // head. Only its first byte is dropped, so the scan moves on by one.
                    if (receiveDataLength < 2)
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receiveQueueCANDataLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    // Waits for the whole frame, which is length plus 4 bytes. For example, a
                    // length of 39 needs 43 queued bytes; if fewer are queued, the loop stops and
                    // leaves the bytes for the next call.
                    if (receiveDataLength + 4 > receiveQueueCANDataLength) break;

                    byte receivedCommandCodeByte = dataReceived[4];
                    byte sum = receivedCommandCodeByte;
                    // The length covers the code, the data and the checksum, so the data count is
                    // the length minus 2.
                    for (int index = 0; index < receiveDataLength - 2; index++)
                        sum += dataReceived[5 + index];

                    // The checksum is at index length plus 3, the last byte of the frame. For a
                    // length of 4 that is index 7 of an 8-byte frame.
                    if (sum == dataReceived[receiveDataLength + 3])
                    {
                        // Only the data bytes are copied, leaving out the code and the checksum.
                        byte[] commandValidData = new byte[receiveDataLength - 2];
                        System.Array.Copy(dataReceived, 5, commandValidData, 0, receiveDataLength - 2);

                        DataDisplayAndSave_UXB(receivedCommandCodeByte, commandValidData, receiveDataLength - 2);
                    }

                    //当一条判断语句完成后将这个缓存区的数据出队列
                    mutex_CAN_Data_Receive.WaitOne();
                    // The whole frame is removed whether or not its checksum matched, so a
                    // corrupted frame is discarded rather than scanned again byte by byte.
                    for (int index = 0; index < receiveDataLength + 4; index++)
                        receive_Queue_CAN_Data.Dequeue();
                    receiveQueueCANDataLength = (uint)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the scan and is shown in a dialog on the main window, and the
                // unprocessed bytes stay in the queue.
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, metroDialogSettings);
            }
        }

        /// <summary>
        /// UXB数据遥测解析显示，归档
        /// </summary>
        /// <param name="commandCodeByte"></param>
        /// <param name="commandValidData"></param>
        /// <param name="dataLength"></param>
        private void DataDisplayAndSave_UXB(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // Only telemetry replies are decoded here. Frames with any other code pass the
            // checksum and are then ignored.
            switch (commandCodeByte)
            {
                case GET_TELEMETRY_DATA:
                    // The 0x25-byte payload implies a length field of 0x27 and a frame of 0x2B
                    // bytes. A telemetry frame of any other size is ignored.
                    if (dataLength != TELEMETRY_DATA_RESPONSE_LENGTH) break;
                    // Fills uxbData in place, which is the object the text boxes are bound to.
                    uxbData.Calculate_Telemetry_Date(commandValidData);

                    //此处异步保存数据到文件
                    Thread threadInsertTelemetryData = new Thread(SaveUXBDecodeData.SaveTelemetryDateToFile)
                    {
                        IsBackground = true
                    };
                    // Start passes uxbData as the thread's single object argument, and the save
                    // routine receives it.
                    threadInsertTelemetryData.Start(uxbData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 指令码判断，遥控遥测（searching）
        /// </summary>
        /// <param name="commandCode"></param>
        /// <returns></returns>
        public static CommandType GetCommandType(byte commandCode)
        {
            // Codes that match neither branch, such as 0x01 or anything above 0x12, stay
            // UnvalidCommand.
            CommandType commandType = CommandType.UnvalidCommand;

            if (commandCode == GET_TELEMETRY_DATA)
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (commandCode >= SEND_OPEN && commandCode <= MEM_DELETE)
            {
                // Relies on the remote-control codes being contiguous from 0x02 to 0x12.
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }

        /// <summary>
        /// 根据指令码获得指令名
        /// </summary>
        /// <param name="commandCodeID"></param>
        /// <returns></returns>
        public static string GetUXBCommandNameString(byte commandCodeID)
        {
            // Codes with no case, such as 0x01, return this empty string rather than null.
            string strCommandName = "";

            switch (commandCodeID)
            {
                case GET_TELEMETRY_DATA:
                    strCommandName = "获取UXB本地遥测数据";
                    break;
                case SEND_OPEN:
                    strCommandName = "发射机开";
                    break;
                case SEND_CLOSE:
                    strCommandName = "发射机关";
                    break;
                case MODULATION_OPEN:
                    strCommandName = "调制开";
                    break;
                case MODULATION_CLOSE:
                    strCommandName = "调制关";
                    break;
                case TIME_RESET_OPEN:
                    strCommandName = "定时复位开";
                    break;
                case TIME_RESET_CLOSE:
                    strCommandName = "定时复位关";
                    break;
                case FPGA_RESET:
                    strCommandName = "FPGA复位";
                    break;
                case SWITCH_TELECONTROL_MODE:
                    strCommandName = "切换到测控模式";
                    break;
                case SWITCH_DATA_TRANSMIT_MODE:
                    strCommandName = "切换到数传模式";
                    break;
                case SET_SPEED:
                    strCommandName = "设置数传速率";
                    break;
                case SPECIFY_ADDR_STORAGE_MEM_START:
                    strCommandName = "指定地址存储开始";
                    break;
                case BREAK_POINT_STORAGE_MEM_START:
                    strCommandName = "断点续存开始";
                    break;
                case STORAGE_MEM_CLOSE:
                    strCommandName = "固存存储停止";
                    break;
                case SET_REPLAY_ADDR:
                    strCommandName = "控制回放地址";
                    break;
                case REPLAY_SEQUENTIAL_START:
                    strCommandName = "顺序回放开始";
                    break;
                case REPLAY_STOP:
                    strCommandName = "固存回放停止";
                    break;
                case MEM_DELETE:
                    strCommandName = "固存擦除";
                    break;
                default:
                    break;
            }

            return strCommandName;
        }

    }
}
