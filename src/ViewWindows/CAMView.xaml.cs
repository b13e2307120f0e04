/*
 * Runs the camera control panel. The button handlers build 6-byte commands from the Set* values
 * bound in camData, or a 67-byte GPS block read from a file, and pass them to CANProcess. Incoming
 * CAN bytes are added to a queue by Receive_CAN_Data_CAM, and CAN_Data_Process_CAM cuts that queue
 * into checksummed frames. Only telemetry replies are decoded: DataDisplayAndSave_CAM turns their
 * 16 payload bytes into display values, writes them into camData on the UI thread and starts a
 * background save. The queue is read and changed only while the static mutex is held. Static
 * helpers classify command codes and give each one a name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;


namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// CAMView.xaml 的交互逻辑
    /// </summary>
    public partial class CAMView : UserControl
    {
        /// <summary>
        /// Static, so every CAMView instance shares this one lock; it is held around each read or
        /// change of receive_Queue_CAN_Data during both enqueuing and parsing.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Holds received bytes that no complete frame has consumed yet; an incomplete frame stays
        /// here until a later call brings the rest.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        /// <summary>
        /// The same instance backs every bound control, so the Set* values read by the send
        /// handlers come from the UI, and the telemetry values written later appear in it.
        /// </summary>
        public CAMData camData = new CAMData();
        private string sourcceGPSInjectFilePath;

        public CAMView()
        {
            InitializeComponent();

            // Every bound text box and combo box is pointed at the one camData instance.
            CAMTemperaturePoint1Textbox.DataContext = camData;
            CAMTemperaturePoint2Textbox.DataContext = camData;
            CAMTemperaturePoint3Textbox.DataContext = camData;
            CAMExposureTimeTextbox.DataContext = camData;
            CAMGainTextbox.DataContext = camData;
            CAMWorkmodeTextbox.DataContext = camData;
            CAMIsOpenTransferDataTextbox.DataContext = camData;
            CAMIsWorkRightTextbox.DataContext = camData;
            CAMIsAutoExplosureTextbox.DataContext = camData;
            CAMSetExplosureTimeTextbox.DataContext = camData;
            CAMSetGainTextbox.DataContext = camData;
            CAMGPSInfoFileTextbox.DataContext = camData;

            CAMPhotoModeComboBox.DataContext = camData;
            CAMIsOpenTransferComboBox.DataContext = camData;
            CAMIsAutoExplosureComboBox.DataContext = camData;
            ContinueSaveFrameTextbox.DataContext = camData;
            CAMSetContinueSaveFrameTextbox.DataContext = camData;

            // Mode, transfer, auto-exposure and save-frame selectors start at 0, which passes the
            // range check in each of their send handlers.
            camData.SetCAMMode = 0;
            camData.SetIsOpenTransfer = 0;
            camData.SetIsAutoExposure = 0;
            camData.SetContinueSaveFrame = 0;
        }

        /// <summary>
        /// 遥测查询-遥控命令
        /// </summary>
        public const byte GET_CAM_TELEMETRY = 0x01;
        public const byte RESET_CAM = 0x7E;
        /// <summary>
        /// SET_EXPOSURE_TIME through SET_CONTINUE_SAVE_FRAME_NUMBER form the continuous range 0x06
        /// to 0x0A that GetCommandType treats as telecontrol codes.
        /// </summary>
        public const byte SET_EXPOSURE_TIME = 0x06;
        public const byte SET_GAIN = 0x07;
        public const byte SET_WORK_MODE = 0x08;
        public const byte INJECT_GPS_INFO = 0x09;
        public const byte SET_CONTINUE_SAVE_FRAME_NUMBER = 0x0A;
       

        /// <summary>
        /// 遥测查询包测定
        /// </summary>
        public const byte TELEMETRY_CAM_RESPONSE_LENGTH = 16;

        /// <summary>
        /// Adds one to the number on a badge, treating null or empty as 0; when the count would
        /// reach 100 the badge is cleared to null, so the next call shows 1 again. Example: 99
        /// becomes 100 and the badge is set to null. Any other badge content must parse as an int.
        /// </summary>
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            if ((badgedControl.Badge == null) || (Equals(badgedControl.Badge, "")))
            {
                badgedControl.Badge = 0;
            }
            int i = int.Parse(badgedControl.Badge.ToString()) + 1;

            badgedControl.Badge = (i < 100) ? i : (object)null;
        }
        /// <summary>
        /// 获取相机遥测数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // The badge update is queued with BeginInvoke, so the command below is sent without
            // waiting for the UI.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(CAMTelemetryBadge);
            }), null);

            // Fixed payload, passed with 3 as the first argument of Send_CAN_Data, where the other
            // commands pass 0.
            byte[] commandValidData = { 0x5A, 0x47, 0x00, 0x02, 0x01, 0x01 };
            CANProcess.Send_CAN_Data(3, 0x6B, commandValidData, 6, "CAM-获取相机遥测数据");
        }
        
        /// <summary>
        /// 复位相机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Reset_CAM_Click(object sender, RoutedEventArgs e)
        {
            // The reset button also increments the telemetry badge.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(CAMTelemetryBadge);
            }), null);
            // Only the lead byte and the reset code; the four value bytes are zero.
            byte[] commandValidData = { 0x5A, RESET_CAM, 0x00, 0x00, 0x00, 0x00 };
            CANProcess.Send_CAN_Data(0, 0x6B, commandValidData, 6, "CAM-复位相机");
        }
        
        /// <summary>
        /// 设置相机曝光时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Set_Explosure_Time_CAM_Click(object sender, RoutedEventArgs e)
        {
            // Layout of the 6-byte commands in this class: byte 0 is 0x5A, byte 1 the command
            // code, byte 2 0x01, bytes 3 to 5 the value, most significant first.
            byte[] commandValidData = new byte[6];

            commandValidData[0] = 0x5A;
            commandValidData[1] = SET_EXPOSURE_TIME;
            commandValidData[2] = 0x01;

            // A value outside 50 to 40000 returns silently and nothing is sent.
            if ((camData.SetExposureTime < 50) || (camData.SetExposureTime > 40000))
                return;
            // Multiplies by 20 (divide by 0.005, then by 10), subtracts 919, divides by 258, adds
            // 1 and truncates. Example: 50 gives (1000 − 919) / 258 + 1 = 1.31, so 1; 40000 gives
            // (800000 − 919) / 258 + 1 ≈ 3098.2, so 3098, which the telemetry decoding maps back
            // to 39997.
            uint exposureTime6Byte = (uint)((((camData.SetExposureTime / 0.005 / 10.0 - 919.0) / 258.0) + 1));

            // Written big-endian; for the largest accepted value, 3098, byte 3 is 0.
            commandValidData[3] = (byte)(exposureTime6Byte >> 16);
            commandValidData[4] = (byte)(exposureTime6Byte >> 8);
            commandValidData[5] = (byte)(exposureTime6Byte >> 0);
            CANProcess.Send_CAN_Data(0, 0x6B, commandValidData, 6, "CAM-设置相机曝光时间");
        }
        /// <summary>
        /// 设置相机增益
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Set_Gain_CAM_Click(object sender, RoutedEventArgs e)
        {
            byte[] commandValidData = new byte[6];

            commandValidData[0] = 0x5A;
            commandValidData[1] = SET_GAIN;
            commandValidData[2] = 0x01;
            commandValidData[3] = 0x00;
            commandValidData[4] = 0x00;

            // Only an upper bound is checked; 0, 1 or 2 is placed in the last byte.
            if (camData.SetGain > 2)
                return;
            commandValidData[5] = (byte)camData.SetGain;
            CANProcess.Send_CAN_Data(0, 0x6B, commandValidData, 6, "CAM-设置相机增益");
        }

        private void Button_Set_Workmode_CAM_Click(object sender, RoutedEventArgs e)
        {
            // The single | evaluates all three tests; any out-of-range selector aborts without
            // sending.
            if ((camData.SetCAMMode > 2) | (camData.SetIsOpenTransfer > 1) | (camData.SetIsAutoExposure > 1))
                return;

            byte[] commandValidData = new byte[6];
            commandValidData[0] = 0x5A;
            commandValidData[1] = SET_WORK_MODE;
            commandValidData[2] = 0x01;
            // Value bytes in order: transfer flag, then work mode, then auto-exposure flag.
            commandValidData[3] = (byte)camData.SetIsOpenTransfer;
            commandValidData[4] = (byte)camData.SetCAMMode;
            commandValidData[5] = (byte)camData.SetIsAutoExposure;
            CANProcess.Send_CAN_Data(0, 0x6B, commandValidData, 6, "CAM-设置相机工作模式");
        }

        /// <summary>
        /// Sends the first 56 bytes of the chosen file as one 67-byte block made of 8-byte pieces.
        /// Each piece starts with a sequence byte: 1 at index 0, then 2 to 9 at indices 8, 16, and
        /// so on up to 64.
        /// </summary>
        private void Button_Inject_GPS_Info_Click(object sender, RoutedEventArgs e)
        {
            // Returns silently when no file is chosen or the file no longer exists.
            if (camData.FilePathGPSInfo == "")
                return;
            if (!File.Exists(camData.FilePathGPSInfo))
                return;

            // 67 bytes = 9 sequence bytes + 2 header bytes (indices 1 and 2) + 56 file bytes.
            byte[] commandValidData = new byte[7 * 9 + 4];
            byte[] commandValidData56 = new byte[56];

            // The first sequence byte, 0x01, takes the place of the 0x5A lead byte the other
            // commands use.
            commandValidData[0] = 0x01;
            commandValidData[1] = INJECT_GPS_INFO;
            commandValidData[2] = 0x00;
            FileStream fs1 = new FileStream(camData.FilePathGPSInfo, FileMode.Open, FileAccess.Read);
            // One Read of up to 56 bytes; positions it leaves unfilled are set to 0xAA below, and
            // file content past 56 bytes is ignored.
            int count1 = fs1.Read(commandValidData56, 0, 56);
            fs1.Close();
            if (count1 < 56)
            {
                for (int i = 0; i < (56 - count1); ++i)
                {
                    commandValidData56[count1 + i] = 0xaa;
                }
            }
            // The first piece carries file bytes 0 to 4 after the three header bytes.
            Array.Copy(commandValidData56, 0, commandValidData, 3, 5);
            // Piece i (0 to 6) starts at index 8i + 8 with sequence byte i + 2, followed by file
            // bytes 5 + 7i to 11 + 7i. Example: for i = 6, sequence 8 goes to index 56 and file
            // bytes 47 to 53 go to indices 57 to 63.
            for (int i = 0; i < 7; ++i)
            {
                commandValidData[8 * i + 8] = (byte)(i + 2);
                Array.Copy(commandValidData56, 5 + 7 * i, commandValidData, 8 * i + 9, 7);
            }
            // The last, 3-byte piece holds sequence 9 and file bytes 54 and 55.
            commandValidData[64] = 0x09;
            commandValidData[65] = commandValidData56[54];
            commandValidData[66] = commandValidData56[55];
            // The whole 67-byte block goes to Send_CAN_Data_Same_ID with 7 as the first argument.
            CANProcess.Send_CAN_Data_Same_ID(7, 0x6B, commandValidData, 7 * 9 + 4, "CAM-GPS时间及定位信息广播指令");
        }
        private void Button_Set_Continue_Save_Frame_CAM_Click(object sender, RoutedEventArgs e)
        {
            byte[] commandValidData = new byte[6];

            commandValidData[0] = 0x5A;
            commandValidData[1] = SET_CONTINUE_SAVE_FRAME_NUMBER;
            commandValidData[2] = 0x01;
            commandValidData[3] = 0x00;
            commandValidData[4] = 0x00;

            // Only 0 to 6 frames are accepted; other values return without sending.
            if (camData.SetContinueSaveFrame > 6 || camData.SetContinueSaveFrame < 0)
                return;
            commandValidData[5] = (byte)camData.SetContinueSaveFrame;
            CANProcess.Send_CAN_Data(0, 0x6B, commandValidData, 6, "CAM-设置相机连续存储帧数");
        }
        /// <summary>
        /// Queues the first receiveLength bytes under the lock, then parses at once on the calling
        /// thread, so any frame these bytes complete is handled before returning.
        /// </summary>
        public void Receive_CAN_Data_CAM(byte[] receiveBytes, uint receiveLength)
        {
            mutex_CAN_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; ++i)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }

            mutex_CAN_Data_Receive.ReleaseMutex();
            /*-----数据解包 ----------------*/

            CAN_Data_Process_CAM();
        }

        /// <summary>
        /// Frame layout: two header bytes matching CANProcess.FRAME_HEAD_DATA_FIELD, a 2-byte
        /// big-endian length, a command byte, length − 2 payload bytes and a checksum byte, so
        /// length + 4 bytes in total. Example: a telemetry reply has length 18 and takes 22 bytes.
        /// </summary>
        private void CAN_Data_Process_CAM()
        {
            try
            {
                UInt32 remainLength = 0;
                mutex_CAN_Data_Receive.WaitOne();
                // Takes the queue length under the lock; the loop below updates it after each
                // dequeue.
                remainLength = (UInt32)(receive_Queue_CAN_Data.Count);
                mutex_CAN_Data_Receive.ReleaseMutex();

                // Six bytes is the smallest frame: header 2, length 2, command 1, checksum 1.
                while (remainLength >= 6) //头（2byte）+ 长度（2byte）+ 指令（1byte）+ 校验（1byte）
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // Parsing reads an array copy taken under the lock, so the lock is released
                    // while the checksum is computed.
                    byte[] _receiveBytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // First byte is not a header byte: drop one byte and look again.
                    if (_receiveBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        remainLength = (UInt32)(receive_Queue_CAN_Data.Count);
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (_receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // Second header byte wrong: drop the first byte, and also drop the second
                        // unless it equals the first header byte, because it may start the next
                        // frame.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (_receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        remainLength = (UInt32)(receive_Queue_CAN_Data.Count);
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else
                    {
                        // The length counts the command, payload and checksum bytes but not the
                        // header or the length field.
                        UInt32 frameLength = (UInt32)((_receiveBytes[2] << 8) | (_receiveBytes[3]));

                        // Incomplete frame: stop and keep the bytes for the next call.
                        if ((frameLength + 4) > remainLength) //判断一帧数据是否接收完整
                        {
                            break;
                        }

                        byte commandCodeByte = _receiveBytes[4];

                        byte checkSumByte
                         = commandCodeByte;
                            // Checksum is the byte sum, wrapping at 256, of the command and
                            // payload bytes; with a length under 2 the loop does not run.
                            for (Int32 j = 0; j < (Int32)frameLength - 2; ++j) checkSumByte
                         += _receiveBytes[(5 + j)];


                        // The length test comes first, so a length under 2 never reaches the
                        // checksum index; frames that fail are dropped below without notice.
                        if (frameLength >= 2 && checkSumByte == _receiveBytes[(Int32)frameLength + 3])
                        {
                            // Payload only, without the command and checksum bytes.
                            byte[] commandValidData = new byte[(int)frameLength - 2];

                            Array.Copy(_receiveBytes, 5, commandValidData, 0, frameLength - 2);

                            DataDisplayAndSave_CAM(commandCodeByte, commandValidData, frameLength - 2);
                        }
                        // The whole frame, valid or not, is removed: length + 4 bytes.
                        mutex_CAN_Data_Receive.WaitOne();
                        for (int i = 0; i < frameLength + 4; ++i)
                            receive_Queue_CAN_Data.Dequeue();
                        remainLength = (UInt32)(receive_Queue_CAN_Data.Count);
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception exception)
            {
                // The error text is shown in a dialog; the bytes still queued are parsed again on
                // the next call.
                MetroDialogSettings optionsMetroDialog = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme,
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, optionsMetroDialog);
            }
        }
        /// <summary>
        /// Only telemetry replies are handled; every other command code is ignored.
        /// </summary>
        private void DataDisplayAndSave_CAM(byte commandCodeByte, byte[] commandValidData, UInt32 dataLength)
        {
            switch (commandCodeByte)
            {
                case GET_CAM_TELEMETRY:
                    {
                        // Exactly 16 payload bytes, that is a frame length of 18.
                        if (dataLength != TELEMETRY_CAM_RESPONSE_LENGTH)
                            return;
                        //1.温度数据
                        Int16 signal = (Int16)(((commandValidData[0] & 0xf8) != 0) ? -1 : 1);
                        // Any of the top five bits of the first byte makes the value negative. The
                        // magnitude is a 7-bit whole part (low 3 bits of byte 0, high nibble of
                        // byte 1) plus the low nibble × 0.0625. Example: 0x01, 0x94 gives 25 +
                        // 0.25 = 25.25, and 0xF9, 0x94 gives −25.25.
                        double temperaturePoint1 = (signal * ((((commandValidData[0] & 0x07) << 4) | (commandValidData[1] >> 4)) + ((commandValidData[1] & 0x0f) * 0.0625)));

                        signal = (Int16)(((commandValidData[2] & 0xf8) != 0) ? -1 : 1);
                        double temperaturePoint2 = (signal * ((((commandValidData[2] & 0x07) << 4) | (commandValidData[3] >> 4)) + ((commandValidData[3] & 0x0f) * 0.0625)));

                        // A 16-bit big-endian raw value × 0.59 − 296.214; a raw value of 600 gives
                        // 57.786.
                        double temperaturePoint3 = (((commandValidData[4] << 8) | commandValidData[5]) * 0.59 - 296.214);


                        // 24-bit big-endian exposure count from bytes 6 to 8.
                        UInt32 t1 = (uint)((commandValidData[6] << 16) | (commandValidData[7] << 8) | (commandValidData[8] << 0));

                        // Reverses the encoding in the exposure handler: ((t1 − 1) × 258 + 919) ×
                        // 0.05, truncated; t1 = 3098 gives 39997.
                        uint exposureTime = (uint)(((t1 - 1) * 258 + 1 + 918) * 0.005 * 10);

                        uint gain = commandValidData[9];

                        string workmode;
                        if (commandValidData[10] == 0)
                            workmode = "高清";
                        else if (commandValidData[10] == 1)
                            workmode = "连拍";
                        else if (commandValidData[10] == 2)
                            workmode = "视频";
                        else
                            workmode = "";
                        // Each status text is a label followed by the raw byte as two hex digits;
                        // unknown values give the hex only, so mode 1 shows "连拍01" and mode 5
                        // shows "05".
                        workmode += commandValidData[10].ToString("X2");

                        string isOpenTransfer;
                        if (commandValidData[11] == 0)
                            isOpenTransfer = "关闭";
                        else if (commandValidData[11] == 1)
                            isOpenTransfer = "开启";
                        else
                            isOpenTransfer = "";
                        isOpenTransfer += commandValidData[11].ToString("X2");

                        string isWorkNormal;
                        if (commandValidData[12] == 0)
                            isWorkNormal = "异常";
                        else if (commandValidData[12] == 1)
                            isWorkNormal = "正常";
                        else
                            isWorkNormal = "";
                        isWorkNormal += commandValidData[12].ToString("X2");

                        string isAutoExposure;
                        if (commandValidData[13] == 0)
                            isAutoExposure = "关闭";
                        else if (commandValidData[13] == 1)
                            isAutoExposure = "开启";
                        else
                            isAutoExposure = "";
                        isAutoExposure += commandValidData[13].ToString("X2");

                        // Byte 14 is the save-frame count; byte 15 is not read.
                        uint continueSaveFrame = commandValidData[14];

                        // Bound properties must be set on the UI thread; the save thread is
                        // started in the same callback, after all assignments.
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            camData.TemperaturePoint1 = temperaturePoint1;
                            camData.TemperaturePoint2 = temperaturePoint2;
                            camData.TemperaturePoint3 = temperaturePoint3;
                            camData.ExplosureTime = exposureTime;
                            camData.Gain = gain;
                            camData.Workmode = workmode;
                            camData.IsOpenTransfer = isOpenTransfer;
                            camData.IsWorkNormal = isWorkNormal;
                            camData.IsAutoExposure = isAutoExposure;
                            camData.ContinueSaveFrame = continueSaveFrame;

                            // The file save runs on a background thread and is handed the shared
                            // camData once the values above have been applied.
                            Thread saveCAMThread = new Thread(MainWindow.thisMainWindow.SaveCAMDecodeData.SaveCAMTelemetryToFile)
                            {
                                IsBackground = true
                            };
                            // The thread receives the same camData object the UI is bound to, not
                            // a snapshot.
                            saveCAMThread.Start(camData);
                        }), null);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 0x01 is a telemetry command; 0x7E and 0x06 to 0x0A, including GPS injection 0x09, are
        /// telecontrol commands; every other code is UnvalidCommand.
        /// </summary>
        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType commandType = CommandType.UnvalidCommand;

            if (commandCode == GET_CAM_TELEMETRY)
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (commandCode == RESET_CAM || (commandCode >= SET_EXPOSURE_TIME && commandCode <= SET_CONTINUE_SAVE_FRAME_NUMBER))
            {
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }

        /// <summary>
        /// Returns an empty string for codes not listed.
        /// </summary>
        public static string GetCAMCommandNameString(byte commandCodeID)
        {
            string commandNameString = "";

            switch (commandCodeID)
            {
                case GET_CAM_TELEMETRY:
                    commandNameString = "获取相机的遥测数据";
                    break;
                case RESET_CAM:
                    commandNameString = "复位相机";
                    break;
                case SET_EXPOSURE_TIME:
                    commandNameString = "设置相机的曝光时间";
                    break;
                case SET_GAIN:
                    commandNameString = "设置相机增益";
                    break;
                case SET_WORK_MODE:
                    commandNameString = "设置相机工作模式";
                    break;
                case INJECT_GPS_INFO:
                    commandNameString = "注入GPS定位信息";
                    break;
                case SET_CONTINUE_SAVE_FRAME_NUMBER:
                    commandNameString = "设置连续存储帧数";
                    break;
                default:
                    break;
            }

            return commandNameString;
        }

        /// <summary>
        /// Double-clicking opens a file picker; the chosen path goes into camData, where the GPS
        /// injection handler reads it.
        /// </summary>
        private void CAMGPSInfoFileTextbox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = "dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            fileDialog.RestoreDirectory = true;
            // ShowDialog returns a nullable bool; cancel or close leaves the previous path
            // unchanged.
            if (fileDialog.ShowDialog() != true)
                return;
            camData.FilePathGPSInfo = fileDialog.FileName;
            return;
        }
    }
}
