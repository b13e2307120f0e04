/*
 * Provides the GPS panel: it binds its text boxes and power selector to one GPSData instance,
 * builds command frames for the telemetry request and for power control, and decodes telemetry
 * replies. Each button handler builds a frame with Construct_GPS_Send_Command_CAN_Channel and
 * passes it to CANProcess.Send_CAN_Data. Replies arrive through DataDisplayAndSave_GPS, which
 * fills gpsData and then hands that same object to a background thread that writes it to a file.
 * GetCommandType and GetCommandNameString map the two command codes to a category and a display
 * title.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ALMENEX.DataClass.ADCS;
using ALMENEX.DataClass.SaveDatatoFiles;
using ALMENEX.FlyoutWindows;
using System.Threading;

namespace ALMENEX.ViewWindows.ADCS {
    /// <summary>
    /// GPSView.xaml 的交互逻辑
    /// </summary>
    public partial class GPSView : UserControl {
        /// <summary>
        /// Single data object used by every bound control, the decoder and the file-saving thread;
        /// assigning a new instance to this field would not change the DataContext values set in
        /// the constructor.
        /// </summary>
        public GPSData gpsData = new GPSData();

        //保存GPS遥测数据
        public SaveGPSDecodeDataToFile SaveGPSDecodeData;

        public GPSView() {
            InitializeComponent();

            SaveGPSDecodeData = new SaveGPSDecodeDataToFile();

            // Must run after InitializeComponent, because the named controls it binds exist only
            // once the XAML has been loaded.
            DataAndControlBinging_Init();
        }

        //GPS数据显示框的数据绑定和控件绑定初始化
        void DataAndControlBinging_Init() {
            //数据绑定
            TimeValidFlagTextBox.DataContext = gpsData;
            WeekNumTextBox.DataContext = gpsData;
            SecondsInWeekTextBox.DataContext = gpsData;
            StarsNumberTextBox.DataContext = gpsData;
            PDOPTextBox.DataContext = gpsData;
            PositionXTextBox.DataContext = gpsData;
            PositionYTextBox.DataContext = gpsData;
            PositionZTextBox.DataContext = gpsData;
            VelocityXTextBox.DataContext = gpsData;
            VelocityYTextBox.DataContext = gpsData;
            VelocityZTextBox.DataContext = gpsData;
            AnalysisStatePositionTextBox.DataContext = gpsData;
            AnalysisStateVelocityTextBox.DataContext = gpsData;
            GPSClockErrorTextBox.DataContext = gpsData;
            GPSClockDriftTextBox.DataContext = gpsData;
            BDSClockErrorTextBox.DataContext = gpsData;
            BDSClockDriftTextBox.DataContext = gpsData;
            //控制绑定
            GPSPowerSelectComboBox.DataContext = gpsData;
        }

        //对badge计数 +1
        void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl) {
            if (badgedControl.Badge == null || badgedControl.Badge.Equals("")) {
                badgedControl.Badge = 0;
            }
            // An empty badge counts as zero; otherwise the badge content must parse as an integer.
            // The count rises by one and is cleared to null when it would reach 100, so a click at
            // 99 blanks the badge and the next click shows 1.
            int numberCountValue = int.Parse(badgedControl.Badge.ToString()) + 1;
            badgedControl.Badge = (numberCountValue < 100 ? numberCountValue : null);
        }

        // 构建发送指令帧
        public const byte GET_TELEMETRY_DATA = 0x71;     //获取GPS遥测数据
        /// <summary>
        /// Frame layout: two head bytes, a big-endian 16-bit length covering code, data and check
        /// byte (total minus 4), the command code, the data, then a check byte equal to the sum of
        /// the code and data bytes truncated to eight bits. The new array is returned through
        /// sendCommandBytes and its size as the result.
        /// </summary>
        public static UInt32 Construct_GPS_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, UInt32 commandDataLength, ref byte[] sendCommandBytes) {
            UInt32 sendCommandBytesLength = 0;

            // With no data the frame is 6 bytes: for 0x71 the length field is 00 02 and the check
            // byte is 0x71. Code 0xD0 with data byte 0x55 gives 7 bytes, length 00 03, check (0xD0
            // + 0x55) & 0xFF = 0x25.
            sendCommandBytesLength = (commandDataLength + 2 + 2 + 1 + 1);
            sendCommandBytes = new byte[sendCommandBytesLength];

            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            sendCommandBytes[2] = (byte)((sendCommandBytesLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((sendCommandBytesLength - 4) & 0xFF);
            sendCommandBytes[4] = commandCode;
            byte checkCode = commandCode;

            // A null data array with a nonzero length leaves the data positions at zero and the
            // check byte equal to the code.
            if (commandDataLength > 0 && commandDataBytes != null) {
                for (int i = 0; i < commandDataLength; ++i) {
                    checkCode += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            sendCommandBytes[sendCommandBytesLength - 1] = checkCode;

            return sendCommandBytesLength;
        }

        //获取GPS遥测数据
        private void Get_GPS_TelemetryData_Click(object sender, RoutedEventArgs e) {
            // The badge update is queued on the UI dispatcher; the frame is sent without waiting
            // for it.
            this.Dispatcher.BeginInvoke(new Action(() => {
                BadgeControl_Count(GPSTelemetryDataBadge);
            }));
            byte[] sendData = new byte[0];
            UInt32 sendDataLen = Construct_GPS_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, null, 0, ref sendData);
            CANProcess.Send_CAN_Data(3, 1,
                sendData, sendDataLen, "OBC-获取GPS遥测数据");
        }

        //GPS 控制
        public const byte POWER_CONTROL = 0xD0;      //GPS设置指令
        private void Button_Set_GPS_Power_Click(object sender, RoutedEventArgs e) {
            try {
                byte[] sendData = new byte[1];
                // Selector value 0 sends 0x55 and 1 sends 0xAA; any other value returns without
                // sending.
                if (gpsData.SetGPSPower == 0) {
                    sendData[0] = 0x55;
                }
                else if (gpsData.SetGPSPower == 1) {
                    sendData[0] = 0xAA;
                }
                else {
                    return;
                }
                // sendData is both the payload and the output; the builder reads the payload
                // through its by-value parameter, which still refers to the one-byte array after
                // the ref argument is reassigned to the new frame.
                UInt32 sendDataLen = Construct_GPS_Send_Command_CAN_Channel(POWER_CONTROL, sendData, 1, ref sendData);
                CANProcess.Send_CAN_Data(0, 1,
                    sendData, sendDataLen, "OBC-控制gps");
            }
            catch (Exception ex) {
                // Errors from building or sending are shown in a dialog queued on the UI
                // dispatcher.
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        //解析GPS遥测数据
        public const byte TELEMETRY_DATA_RESPONSE_LENGTH = 79;
        public void DataDisplayAndSave_GPS(byte commandCodeByte, byte[] commandValidData, uint dataLength) {
            switch (commandCodeByte) {
                case GET_TELEMETRY_DATA:
                    // Only a telemetry reply with exactly 79 data bytes is decoded; other lengths
                    // and other command codes are ignored.
                    if (dataLength == TELEMETRY_DATA_RESPONSE_LENGTH) {
                        gpsData.Calculate_GPS_Telemetry(commandValidData);
                        // Saving runs on a background thread so file writing does not block the
                        // caller and does not keep the process alive at exit; the thread receives
                        // the gpsData field itself.
                        Thread thread_SaveDecodeDataToFile = new Thread(new ParameterizedThreadStart(SaveGPSDecodeData.SaveTelemetryDataToFile));
                        thread_SaveDecodeDataToFile.IsBackground = true;
                        thread_SaveDecodeDataToFile.Start(gpsData);
                    }
                    break;
            }
        }


        //验证指令是否合法
        public static DataClass.CommandType GetCommandType(byte commandCode) {
            // Codes other than 0x71 and 0xD0 yield UnvalidCommand.
            DataClass.CommandType commandType = DataClass.CommandType.UnvalidCommand;
            switch (commandCode) {
                case GET_TELEMETRY_DATA:
                    commandType = DataClass.CommandType.TelemetryCommand;
                    break;
                case POWER_CONTROL:
                    commandType = DataClass.CommandType.TelecontrolCommand;
                    break;
                default:
                    commandType = DataClass.CommandType.UnvalidCommand;
                    break;
            }
            return commandType;
        }

        //获取指令码对应的字符串
        public static string GetCommandNameString(byte commandCodeID) {
            // Unknown codes yield an empty title.
            string progressTitleString = "";
            switch (commandCodeID) {
                case GET_TELEMETRY_DATA:
                    progressTitleString = "获取GPS遥测数据";
                    break;
                case POWER_CONTROL:
                    progressTitleString = "控制GPS指令";
                    break;
            }
            return progressTitleString;
        }
    }
}
