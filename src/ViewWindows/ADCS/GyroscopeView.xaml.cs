/*
 * Provides the gyroscope panel: it binds three angular-rate boxes to a GyroscopeData instance,
 * sends telemetry, power-on, power-off and reset commands, and reassembles reply frames from raw
 * CAN bytes. Outgoing frames are built by Construct_Gyro_Send_Command_CAN_Channel in the same
 * layout the parser expects. Incoming bytes are appended to a per-instance queue by
 * Receive_CAN_Data_Gyroscope, which then calls CAN_Data_Process_Gyroscope to find frame heads,
 * wait for complete frames, check the sum byte and pass each valid payload to
 * DataDisplayAndSave_Gyroscope. That method decodes telemetry into gyroData and saves it on a
 * background thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ALMENEX.FlyoutWindows;
using ALMENEX.DataClass;
using System.Threading;
using ALMENEX.DataClass.ADCS;
using ALMENEX.DataClass.SaveDatatoFiles;

namespace ALMENEX.ViewWindows.ADCS {
    /// <summary>
    /// GyroscopeView.xaml 的交互逻辑
    /// </summary>
    public partial class GyroscopeView : UserControl {
        //保存陀螺遥测数据
        public SaveGyroDecodeDataToFile SaveGyroDecodeData;

        /// <summary>
        /// Shared by the bound boxes, the decoder and the save thread; the bindings hold this
        /// instance, so replacing the field would leave them on the old one.
        /// </summary>
        public GyroscopeData gyroData = new GyroscopeData();

        //CAN返回数据队列
        Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        public GyroscopeView() {
            InitializeComponent();
            SaveGyroDecodeData = new SaveGyroDecodeDataToFile();

            // Runs after InitializeComponent, because the named text boxes exist only once the
            // XAML has been loaded.
            DataAndControlBinging_Init();
        }

        //陀螺数据显示框的数据绑定和控件绑定初始化
        void DataAndControlBinging_Init() {
            //数据绑定
            AngelRateXTextBox.DataContext = gyroData;
            AngelRateYTextBox.DataContext = gyroData;
            AngelRateZTextBox.DataContext = gyroData;
        }

        //对badge计数 +1
        void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl) {
            if (badgedControl.Badge == null || badgedControl.Badge.Equals("")) {
                badgedControl.Badge = 0;
            }
            // Empty counts as zero and the count clears to null when it would reach 100, so a
            // click at 99 blanks the badge and the next click shows 1.
            int numberCountValue = int.Parse(badgedControl.Badge.ToString()) + 1;
            badgedControl.Badge = (numberCountValue < 100 ? numberCountValue : null);
        }

        // 构建发送指令帧
        public const byte GET_TELEMETRY_DATA = 0x11;     //获取陀螺仪遥测数据
        /// <summary>
        /// Frame layout matches the parser below: two head bytes, big-endian length equal to total
        /// minus 4, command code, data, then a check byte that is the eight-bit sum of code and
        /// data.
        /// </summary>
        public static UInt32 Construct_Gyro_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, UInt32 commandDataLength, ref byte[] sendCommandBytes) {
            UInt32 sendCommandBytesLength = 0;

            // Every call in this panel passes no data, so each frame is 6 bytes: head, length 00
            // 02, code, and a check byte equal to the code; telemetry ends with 0x11, 0x11.
            sendCommandBytesLength = (commandDataLength + 2 + 2 + 1 + 1);
            sendCommandBytes = new byte[sendCommandBytesLength];

            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            sendCommandBytes[2] = (byte)((sendCommandBytesLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((sendCommandBytesLength - 4) & 0xFF);
            sendCommandBytes[4] = commandCode;
            byte checkCode = commandCode;

            if (commandDataLength > 0 && commandDataBytes != null) {
                for (int i = 0; i < commandDataLength; ++i) {
                    checkCode += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            sendCommandBytes[sendCommandBytesLength - 1] = checkCode;

            return sendCommandBytesLength;
        }

        //点击获取陀螺遥测
        private void Get_AngelRate_Click(object sender, RoutedEventArgs e) {
            // The badge update is queued on the UI dispatcher while the frame is sent right away.
            this.Dispatcher.BeginInvoke(new Action(() => {
                BadgeControl_Count(AngelRateBadge);
            }));
            byte[] sendData = new byte[0];
            UInt32 sendDataLen = Construct_Gyro_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, null, 0, ref sendData);
            CANProcess.Send_CAN_Data(3, 1,
                sendData, sendDataLen, "OBC-获取陀螺遥测数据");
        }

        //控制陀螺上电
        public const byte POWER_ON = 0xF0;      //控制陀螺上电
        /// <summary>
        /// Power-on, power-off and reset each send an empty-payload frame; failures appear in a
        /// dialog queued on the UI dispatcher.
        /// </summary>
        private void Button_Power_On_Gyro_Click(object sender, RoutedEventArgs e) {
            try {
                byte[] sendData = new byte[0];
                UInt32 sendDataLen = Construct_Gyro_Send_Command_CAN_Channel(POWER_ON, null, 0, ref sendData);
                CANProcess.Send_CAN_Data(0, 1,
                    sendData, sendDataLen, "OBC-控制陀螺加电");
            }
            catch (Exception ex) {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        //控制陀螺下电
        public const byte POWER_OFF = 0xF1;      //控制陀螺下电
        /// <summary>
        /// Differs from power-on only in code 0xF1 and the log text.
        /// </summary>
        private void Button_Power_Off_Gyro_Click(object sender, RoutedEventArgs e) {
            try {
                byte[] sendData = new byte[0];
                UInt32 sendDataLen = Construct_Gyro_Send_Command_CAN_Channel(POWER_OFF, null, 0, ref sendData);
                CANProcess.Send_CAN_Data(0, 1,
                    sendData, sendDataLen, "OBC-控制陀螺下电");
            }
            catch (Exception ex) {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        //控制陀螺重启
        public const byte RESET = 0xF2;      //控制陀螺重启
        /// <summary>
        /// Differs from power-on only in code 0xF2 and the log text.
        /// </summary>
        private void Button_Reset_Gyro_Click(object sender, RoutedEventArgs e) {
            try {
                byte[] sendData = new byte[0];
                UInt32 sendDataLen = Construct_Gyro_Send_Command_CAN_Channel(RESET, null, 0, ref sendData);
                CANProcess.Send_CAN_Data(0, 1,
                    sendData, sendDataLen, "OBC-控制陀螺重启");
            }
            catch (Exception ex) {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        //实时数据接收处理
        static Mutex mutex_CAN_Data_Receive = new Mutex();
        //CAN指令接收处理
        public void Receive_CAN_Data_Gyroscope(byte[] receiveBytes, UInt32 receiveLength) {
            // The mutex is static, so it serializes queue access across all GyroscopeView
            // instances even though each has its own queue; it is held only while bytes are
            // appended and released before processing starts.
            mutex_CAN_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; ++i) {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            // Parsing runs after every append, so a frame split across several CAN deliveries is
            // handled once its last bytes have arrived.
            CAN_Data_Process_Gyroscope();
        }
        /// <summary>
        /// Parses from a snapshot array taken under the mutex and dequeues only under the mutex, so
        /// bytes appended meanwhile stay queued for a later pass. The loop runs while at least six
        /// bytes, the smallest frame, remain.
        /// </summary>
        public void CAN_Data_Process_Gyroscope() {
            try {
                UInt32 receive_Queue_Count = 0;
                mutex_CAN_Data_Receive.WaitOne();
                receive_Queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();

                while (receive_Queue_Count >= (2 + 2 + 1 + 1)) {
                    mutex_CAN_Data_Receive.WaitOne();
                    byte[] receive_Queue_CAN_Data_Array = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // A byte that is not the first head byte is discarded one at a time until the
                    // queue starts on a head.
                    if (receive_Queue_CAN_Data_Array[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0]) {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (receive_Queue_CAN_Data_Array[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1]) {
                        // When the second head byte does not match, the first byte is dropped, and
                        // the second too unless it can start a head.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (receive_Queue_CAN_Data_Array[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else {
                        // The length covers code, data and check byte, so the whole frame is
                        // dataLength + 4 bytes.
                        UInt32 dataLength = ((UInt32)receive_Queue_CAN_Data_Array[2] << 8)
                                            | (UInt32)(receive_Queue_CAN_Data_Array[3]);
                        // An incomplete frame stays queued and the loop exits; the next receive
                        // call resumes from the same head.
                        if (dataLength + 4 > receive_Queue_Count) {
                            break;
                        }
                        //校验数据
                        byte commandCodeByte = receive_Queue_CAN_Data_Array[4];
                        byte packCheckCode = commandCodeByte;
                        // The sum covers the code and dataLength - 2 data bytes and wraps at eight
                        // bits; the check byte is the last frame byte, at index dataLength + 3.
                        // For a 12-byte telemetry reply dataLength is 14, data sits at indices 5
                        // to 16 and the check byte at 17.
                        for (int i = 0; i + 2 < dataLength; ++i)
                            packCheckCode += receive_Queue_CAN_Data_Array[5 + i];
                        // A length below 2 cannot hold code and check byte, so such a frame is not
                        // decoded; a frame whose sum does not match is not decoded either.
                        if (dataLength >= 2 && packCheckCode == receive_Queue_CAN_Data_Array[dataLength + 3]) {
                            //依据commd_type获取指令种类
                            byte[] commandValidData = new byte[dataLength - 2];
                            Array.Copy(receive_Queue_CAN_Data_Array, 5, commandValidData, 0, dataLength - 2);

                            DataDisplayAndSave_Gyroscope(commandCodeByte, commandValidData, (dataLength - 2));
                        }
                        //从缓存移除当前帧数据
                        mutex_CAN_Data_Receive.WaitOne();
                        // The frame is removed whether or not it passed the check, so a frame with
                        // a wrong sum is dropped as one unit instead of being rescanned byte by
                        // byte.
                        for (int i = 0; i < dataLength + 4; ++i)
                            receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex) {
                // Any exception ends this pass and is reported in a dialog, called here directly
                // rather than through the dispatcher.
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings messageDialogSetting = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings() {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }



        //解析并保存陀螺遥测数据
        public const byte TELEMETRY_DATA_RESPONSE_LENGTH = 12;
        public void DataDisplayAndSave_Gyroscope(byte commandCodeByte, byte[] commandValidData, uint dataLength) {
            switch (commandCodeByte) {
                case GET_TELEMETRY_DATA:
                    // Only a telemetry reply with exactly 12 data bytes is decoded; other codes,
                    // including 0xF0, 0xF1 and 0xF2, and other lengths are ignored here.
                    if (dataLength == TELEMETRY_DATA_RESPONSE_LENGTH) {
                        gyroData.Calculate_Gyroscope_Telemetry(commandValidData);
                        // The save runs on a background thread so file writing does not block
                        // parsing or keep the process alive at exit; the thread receives the
                        // gyroData field itself.
                        Thread thread_SaveDecodeDataToFile = new Thread(new ParameterizedThreadStart(SaveGyroDecodeData.SaveGyroTelemetryToFile));
                        thread_SaveDecodeDataToFile.IsBackground = true;
                        thread_SaveDecodeDataToFile.Start(gyroData);
                    }
                    break;
            }
        }

        //验证指令是否合法
        public static CommandType GetCommandType(byte commandCode) {
            CommandType commandType = CommandType.UnvalidCommand;
            switch (commandCode) {
                case GET_TELEMETRY_DATA:
                    commandType = CommandType.TelemetryCommand;
                    break;
                // Power-on, power-off and reset all count as telecontrol; any other code except
                // 0x11 yields UnvalidCommand.
                case POWER_ON: case POWER_OFF: case RESET:
                    commandType = CommandType.TelecontrolCommand;
                    break;
                default:
                    commandType = CommandType.UnvalidCommand;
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
                    progressTitleString = "获取陀螺遥测数据";
                    break;
                case POWER_ON:
                    progressTitleString = "控制陀螺上电";
                    break;
                case POWER_OFF:
                    progressTitleString = "控制陀螺下电";
                    break;
                case RESET:
                    progressTitleString = "控制陀螺重启";
                    break;
            }
            return progressTitleString;
        }


    }
}
