/*
 * Two sensor panels, one for the magnetometer and one for the sun sensor, follow the same pattern.
 * A button handler builds a command frame with the class's static frame builder and passes it to
 * CANProcess.Send_CAN_Data. Replies come back through the DataDisplayAndSave method, which decodes
 * the payload into the panel's data object and writes it to file on a background thread. That data
 * object is the DataContext of the value text boxes, so decoding into it is what changes the
 * display. The static GetCommandType and GetCommandNameString classify and label command codes
 * without needing a view instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;

using ALMENEX.FlyoutWindows;
using ALMENEX.DataClass;
using ALMENEX.DataClass.ADCS;
using ALMENEX.DataClass.SaveDatatoFiles;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ControlzEx;

namespace ALMENEX.ViewWindows.ADCS
{
    public partial class MagnetometerView : UserControl
    {
        /// <summary>
        /// One instance serves as the text boxes' DataContext, is decoded into, and is handed to
        /// each save thread, so display and file output read the same object.
        /// </summary>
        public MagnetometerData magnetometerData = new MagnetometerData();
        public SaveMagnetometerDecodeDataToFile SaveMagnetometerDecodeData;

        /// <summary>
        /// The telemetry request code, followed by three telecontrol codes. These must stay
        /// consecutive, because GetCommandType recognises telecontrol codes by the range
        /// POWER_ON..RESET.
        /// </summary>
        public const Byte GET_TELEMETRY_DATA = 0x31;
        public const Byte POWER_ON = 0x90;
        public const Byte POWER_OFF = 0x91;
        public const Byte RESET = 0x92;
        /// <summary>
        /// A telemetry reply must carry exactly this many payload bytes, or
        /// DataDisplayAndSave_Magnetometer ignores it.
        /// </summary>
        public const Byte TELEMETRY_DATA_RESPONSE_LENGTH = 6;

        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        private Queue<Byte> receive_Queue_CAN_Data = new Queue<byte>();

        public MagnetometerView()
        {
            InitializeComponent();

            SaveMagnetometerDecodeData = new SaveMagnetometerDecodeDataToFile();

            // Runs after InitializeComponent, because the named text boxes it assigns do not exist
            // before that call.
            DataAndControlBinging_Init();
        }

        private void DataAndControlBinging_Init()
        {
            // Setting the DataContext lets each box's bindings read from magnetometerData, so no
            // code here copies values into the controls.
            MagneticValueAxisXTextBox.DataContext = magnetometerData;
            MagneticValueAxisYTextBox.DataContext = magnetometerData;
            MagneticValueAxisZTextBox.DataContext = magnetometerData;
        }

        /// <summary>
        /// Increments a click counter shown on a Badged control. An empty or null badge is treated
        /// as 0.
        /// </summary>
        private void BadgeControl_Count(Badged badgedControl)
        {
            if (badgedControl.Badge == null || object.Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }

            // The badge is stored as an object, so it is parsed back from its string form. This
            // throws if the badge holds non-numeric text.
            int countValue = int.Parse(badgedControl.Badge.ToString()) + 1;

            // The badge counts 1..99 and then clears. For example, a badge at 99 gives countValue
            // 100, which is not below 100, so the badge becomes null and the next click shows 1
            // again.
            badgedControl.Badge = (countValue < 100) ? (object)countValue : null;
        }

        /// <summary>
        /// Builds a frame laid out as head[2], length[2], code, data[n], checksum, writes it into
        /// sendCommandBytes, and returns the total byte count. For example, GET_TELEMETRY_DATA with
        /// no data gives 6 bytes: head0, head1, 0x00, 0x02, 0x31, 0x31.
        /// </summary>
        public static UInt32 Construct_Magne_Send_Command_CAN_Channel(Byte commandCode, Byte[] commandDataBytes, UInt32 commandDataLength, ref Byte[] sendCommandBytes)
        {
            // The frame is the data length plus 2 head bytes, 2 length bytes, 1 code byte and 1
            // checksum byte.
            UInt32 commandFrameLength = commandDataLength + 2 + 2 + 1 + 1;

            sendCommandBytes = new byte[commandFrameLength];


            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // The length field is big-endian and counts everything after the first four bytes,
            // which is code, data and checksum. With 3 data bytes the frame is 9 bytes and the
            // field holds 0x0005.
            sendCommandBytes[2] = (byte)((commandFrameLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((commandFrameLength - 4) & 0x00FF);
            sendCommandBytes[4] = commandCode;

            // The checksum is the byte sum of the code and the data, with Byte arithmetic wrapping
            // modulo 256. For example, code 0x90 plus data 0x80 gives 0x10. Head and length bytes
            // are not included.
            Byte checkSum = commandCode;
            // If a length is given with a null array, the data slots stay zero and the checksum
            // covers only the code. An array shorter than commandDataLength throws
            // IndexOutOfRangeException.
            if ((commandDataLength > 0) && (commandDataBytes != null))
            {
                for (int index = 0; index < commandDataLength; index++)
                {
                    checkSum += commandDataBytes[index];
                    sendCommandBytes[(5 + index)] = commandDataBytes[index];
                }
            }

            // The checksum is always the last byte, whatever the data length.
            sendCommandBytes[(commandFrameLength - 1)] = checkSum;

            return commandFrameLength;
        }

        private void Get_MagneticValue_Click(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the badge update on the UI dispatcher, so it runs after this
            // handler returns, not before the send.
            this.Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(MagneticValueBadge); }), null);

            byte[] byteSend = { };

            // No payload, so this is the 6-byte frame whose checksum equals the code.
            uint numSend = Construct_Magne_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, null, (uint)0x00, ref byteSend);
            CANProcess.Send_CAN_Data(3, 1, byteSend, numSend, "OBC-获取磁强计遥测数据");
        }

        private void Button_Power_On_Magnetometer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] byteSend = { };
                uint numSend = Construct_Magne_Send_Command_CAN_Channel(POWER_ON, null, (uint)0x00, ref byteSend);
                CANProcess.Send_CAN_Data(0, 1, byteSend, numSend, "OBC-控制磁强计加电");
            }
            catch (Exception ex)
            {
                // An exception from building or sending the frame is shown as a dialog through the
                // main window. The call is posted through the Dispatcher rather than run inline.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() => { MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting); }), null);
            }
        }

        private void Button_Power_Off_Magnetometer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] byteSend = { };
                uint numSend = Construct_Magne_Send_Command_CAN_Channel(POWER_OFF, null, (uint)0x00, ref byteSend);
                CANProcess.Send_CAN_Data(0, 1, byteSend, numSend, "OBC-控制磁强计下电");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() => { MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting); }), null);
            }
        }

        private void Button_Reset_Magnetometer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] byteSend = { };
                uint numSend = Construct_Magne_Send_Command_CAN_Channel(RESET, null, (uint)0x00, ref byteSend);
                CANProcess.Send_CAN_Data(0, 1, byteSend, numSend, "OBC-控制磁强计重启");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() => { MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting); }), null);
            }
        }

        /// <summary>
        /// Handles a decoded reply: commandCodeByte chooses the handler and commandValidData holds
        /// dataLength payload bytes. Only the telemetry code is handled, and other codes fall
        /// through without effect.
        /// </summary>
        public void DataDisplayAndSave_Magnetometer(Byte commandCodeByte, Byte[] commandValidData, UInt32 dataLength)
        {
            Byte telemetryCode = commandCodeByte;

            switch (telemetryCode)
            {
                case GET_TELEMETRY_DATA:
                    {
                        // A reply of the wrong length is dropped silently, and the displayed
                        // values keep their previous state.
                        if (dataLength == TELEMETRY_DATA_RESPONSE_LENGTH)
                        {
                            // Decodes into the bound instance, so the text boxes pick up the new
                            // values through their bindings.
                            magnetometerData.Calculate_Magnetometer_Telemetry(commandValidData);

                            // The save runs on its own thread, with magnetometerData passed as the
                            // thread's start parameter. IsBackground stops a pending save from
                            // keeping the process alive at shutdown.
                            Thread savetoFile = new Thread(SaveMagnetometerDecodeData.SaveMagnetometerTelemetryToFile) { IsBackground = true };
                            savetoFile.Start(magnetometerData);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Sorts a code into three groups: the telemetry request, any code from POWER_ON to RESET
        /// inclusive (0x90–0x92) as telecontrol, and everything else as UnvalidCommand.
        /// </summary>
        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType commandType = CommandType.UnvalidCommand;

            if (commandCode == GET_TELEMETRY_DATA)
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if ((commandCode >= POWER_ON) && (commandCode <= RESET))
            {
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }

        /// <summary>
        /// Returns the display label for a known code, or an empty string for any other code.
        /// </summary>
        public static string GetCommandNameString(byte commandCodeID)
        {
            string commandName = "";

            switch (commandCodeID)
            {
                case GET_TELEMETRY_DATA:
                    commandName = "获取磁强计遥测数据";
                    break;

                case POWER_ON:
                    commandName = "控制磁强计上电";
                    break;

                case POWER_OFF:
                    commandName = "控制磁强计下电";
                    break;

                case RESET:
                    commandName = "控制磁强计重启";
                    break;
            }

            return commandName;
        }
    }

    public partial class SunSensorView : UserControl
    {
        /// <summary>
        /// Plays the same role as magnetometerData: it is the DataContext of the angle and
        /// error-code boxes, the decode target, and the save-thread argument.
        /// </summary>
        public SunSensorData sunsensorData = new SunSensorData();
        public SaveSunSensorDecodeDataToFile SaveSunSensorDecodeData;

        /// <summary>
        /// This panel uses its own code set. GET_TELEMETRY_DATA is 0x21, and the telecontrol codes
        /// 0xE0–0xE2 must stay consecutive for GetCommandType's range check.
        /// </summary>
        public const Byte GET_TELEMETRY_DATA = 0x21;
        public const Byte POWER_ON = 0xE0;
        public const Byte POWER_OFF = 0xE1;
        public const Byte RESET = 0xE2;
        /// <summary>
        /// Sun-sensor telemetry replies must carry exactly 9 payload bytes, compared with 6 for the
        /// magnetometer.
        /// </summary>
        public const Byte TELEMETRY_DATA_RESPONSE_LENGTH = 9;

        public SunSensorView()
        {
            InitializeComponent();

            SaveSunSensorDecodeData = new SaveSunSensorDecodeDataToFile();

            // The binding setup has to follow InitializeComponent, as in MagnetometerView.
            DataAndControlBinging_Init();
        }

        private void DataAndControlBinging_Init()
        {
            SunAngelArfTextBox.DataContext = sunsensorData;
            SunAngelBetTextBox.DataContext = sunsensorData;
            ErrorCodeTextBox.DataContext = sunsensorData;
        }

        /// <summary>
        /// Counts clicks exactly as in MagnetometerView: from an empty badge it shows 1..99, and
        /// the increment to 100 clears it.
        /// </summary>
        private void BadgeControl_Count(Badged badgedControl)
        {
            if (badgedControl.Badge == null || object.Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }

            int countValue = int.Parse(badgedControl.Badge.ToString()) + 1;

            badgedControl.Badge = (countValue < 100) ? (object)countValue : null;
        }

        /// <summary>
        /// Uses the same frame layout and checksum rule as
        /// Construct_Magne_Send_Command_CAN_Channel. With no data, the RESET command 0xE2 becomes
        /// head0, head1, 0x00, 0x02, 0xE2, 0xE2.
        /// </summary>
        public static UInt32 Construct_Sunsensor_Send_Command_CAN_Channel(Byte commandCode, Byte[] commandDataBytes, UInt32 commandDataLength, ref Byte[] sendCommandBytes)
        {
            UInt32 commandFrameLength = commandDataLength + 2 + 2 + 1 + 1;

            sendCommandBytes = new byte[commandFrameLength];


            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            sendCommandBytes[2] = (byte)((commandFrameLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((commandFrameLength - 4) & 0x00FF);
            sendCommandBytes[4] = commandCode;

            Byte checkSum = commandCode;
            if ((commandDataLength > 0) && (commandDataBytes != null))
            {
                for (int index = 0; index < commandDataLength; index++)
                {
                    checkSum += commandDataBytes[index];
                    sendCommandBytes[(5 + index)] = commandDataBytes[index];
                }
            }

            sendCommandBytes[(commandFrameLength - 1)] = checkSum;

            return commandFrameLength;
        }

        private void Get_SunSensorTelemetry_Click(object sender, RoutedEventArgs e)
        {
            // The badge increment is queued on the dispatcher, so the send below goes out before
            // the counter changes on screen.
            this.Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(SunSensorTelemetryBadge); }), null);

            byte[] byteSend = { };

            uint numSend = Construct_Sunsensor_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, null, (uint)0x00, ref byteSend);
            CANProcess.Send_CAN_Data(3, 1, byteSend, numSend, "OBC-获取太敏遥测数据");
        }

        private void Button_Power_On_Sun_Sensor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] byteSend = { };
                uint numSend = Construct_Sunsensor_Send_Command_CAN_Channel(POWER_ON, null, (uint)0x00, ref byteSend);
                // The power, reset and telemetry handlers differ only in the code, the first
                // argument to Send_CAN_Data, and the log text.
                CANProcess.Send_CAN_Data(0, 1, byteSend, numSend, "OBC-控制太敏加电");
            }
            catch (Exception ex)
            {
                // A build or send failure becomes a main-window dialog, posted through the
                // Dispatcher.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() => { MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting); }), null);
            }
        }

        private void Button_Power_Off_Sun_Sensor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] byteSend = { };
                uint numSend = Construct_Sunsensor_Send_Command_CAN_Channel(POWER_OFF, null, (uint)0x00, ref byteSend);
                CANProcess.Send_CAN_Data(0, 1, byteSend, numSend, "OBC-控制太敏下电");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() => { MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting); }), null);
            }
        }

        private void Button_Reset_Sun_Sensor_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] byteSend = { };
                uint numSend = Construct_Sunsensor_Send_Command_CAN_Channel(RESET, null, (uint)0x00, ref byteSend);
                CANProcess.Send_CAN_Data(0, 1, byteSend, numSend, "OBC-控制太敏重启");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() => { MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting); }), null);
            }
        }

        /// <summary>
        /// Mirrors DataDisplayAndSave_Magnetometer: only GET_TELEMETRY_DATA replies are handled,
        /// and any other code is ignored.
        /// </summary>
        public void DataDisplayAndSave_Sunsensor(Byte commandCodeByte, Byte[] commandValidData, UInt32 dataLength)
        {
            Byte telemetryCode = commandCodeByte;

            switch (telemetryCode)
            {
                case GET_TELEMETRY_DATA:
                    {
                        // A reply that is not exactly 9 bytes leaves sunsensorData unchanged, and
                        // no file write starts.
                        if (dataLength == TELEMETRY_DATA_RESPONSE_LENGTH)
                        {
                            sunsensorData.Calculate_Sun_Sensor_Telemetry(commandValidData);

                            // Each accepted reply starts a new background thread that receives the
                            // shared sunsensorData instance.
                            System.Threading.Thread savetoFile = new System.Threading.Thread(SaveSunSensorDecodeData.SaveSunsensorTelemetryToFile) { IsBackground = true };
                            savetoFile.Start(sunsensorData);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Telemetry code 0x21 returns TelemetryCommand, codes 0xE0–0xE2 inclusive return
        /// TelecontrolCommand, and anything else returns UnvalidCommand.
        /// </summary>
        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType commandType = CommandType.UnvalidCommand;

            if (commandCode == GET_TELEMETRY_DATA)
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if ((commandCode >= POWER_ON) && (commandCode <= RESET))
            {
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }

        /// <summary>
        /// Returns a label for the four known codes, or an empty string otherwise.
        /// </summary>
        public static string GetCommandNameString(byte commandCodeID)
        {
            string commandName = "";

            switch (commandCodeID)
            {
                case GET_TELEMETRY_DATA:
                    commandName = "获取太敏遥测数据";
                    break;

                case POWER_ON:
                    commandName = "控制太敏上电";
                    break;

                case POWER_OFF:
                    commandName = "控制太敏下电";
                    break;

                case RESET:
                    commandName = "控制太敏重启";
                    break;
            }

            return commandName;
        }
    }
}
