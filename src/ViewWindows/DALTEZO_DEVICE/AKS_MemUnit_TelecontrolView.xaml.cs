/*
 * A WPF user control that sends telecontrol commands to a storage unit over the CAN bus and shows
 * the status byte each command returns. Button handlers read operator-entered values from the
 * shared aks_MemUnitData_Telecontrol object, which the input boxes use as their DataContext. They
 * pack those values into a frame with Construct_Send_Command_CAN_Channel (frame head, big-endian
 * length, command code, payload, additive checksum) and pass the frame to
 * CANProcess.Send_CAN_Data. Replies arrive through DataDisplayAndSave, which writes the single
 * status byte into the response object that the matching response box is bound to. Two static
 * helpers map a command code to a category and to a display name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.DataClass;
using ALMENEX.DataClass.IxnoNorDevice;
using ALMENEX.FlyoutWindows;
using System.Windows.Automation;
using MahApps.Metro.Controls;




namespace ALMENEX.ViewWindows.DALTEZO_DEVICE
{
    /// <summary>
    /// AKS_MemUnit_TelecontrolView.xaml 的交互逻辑
    /// </summary>
    public partial class AKS_MemUnit_TelecontrolView : UserControl
    {

#region  遥控指令数据 
        /// <summary>
        /// The one data object shared by the whole view. Input boxes write into it through
        /// bindings, click handlers read command parameters from it, and DataDisplayAndSave writes
        /// reply bytes into its per-command response sub-objects. It is created once, in the
        /// constructor, before any binding is set up.
        /// </summary>
        public AKS_MemUnitData_Telecontrol aks_MemUnitData_Telecontrol;

        #region  遥控指令代号常量 定义


        /// <summary>
        /// These codes go into byte 4 of every outgoing frame, and DataDisplayAndSave and
        /// GetCommandNameString switch on them. The block 0x11 to 0x1F is contiguous, and
        /// GetCommandType tests for exactly that range.
        /// </summary>
        public const byte RESET_SYSTEM = 0x11;
        public const byte SERIAL_RECORD = 0x12;
        public const byte SERIAL_REPLAY_ENABLE_BREAK_POINT = 0x13;
        public const byte SERIAL_REPLAY_DISABLE_BREAK_POINT = 0x14;
        public const byte SEQUENCE_REPLAY_ENABLE_BREAK_POINT = 0x15;
        public const byte SEQUENCE_REPLAY_DISABLE_BREAK_POINT = 0x16;
        public const byte TIME_REPLAY = 0x17;
        public const byte SERIAL_NUMBER_DELETE_FILE = 0x18;
        public const byte ALL_DELETE_FILES = 0x19;
        public const byte STOP_RECORDING = 0x1A;
        public const byte STOP_REPLAYING = 0x1B;
        public const byte STOP_ALL_WORK = 0x1C;
        public const byte LOW_LEVEL_FORMAT = 0x1D;
        public const byte PRE_SHUTDOWN = 0x1E;
        public const byte FUNCTION_SELFTEST = 0x1F;

        
        /// <summary>
        /// This code lies outside the 0x11 to 0x1F range, so GetCommandType reports it as
        /// UnvalidCommand even though DataDisplayAndSave handles its reply.
        /// </summary>
        public const byte IMAGE_DATA_CHANNEL_SELECT = 0x20;

        /// <summary>
        /// Like IMAGE_DATA_CHANNEL_SELECT, this code falls outside the range GetCommandType
        /// accepts, and GetCommandNameString has no name for it, so it gets an empty string.
        /// </summary>
        public const byte TIMESERVICE = 0x31;
        #endregion
#endregion

        #region  初始化
        public AKS_MemUnit_TelecontrolView()
        {
            // Must run first, because the named controls used by DataAndControlBinging_Init only
            // exist after the XAML has loaded.
            InitializeComponent();
            // The data object has to exist before DataAndControlBinging_Init, which reads its
            // response sub-objects to use as DataContexts.
            aks_MemUnitData_Telecontrol = new AKS_MemUnitData_Telecontrol();
            DataAndControlBinging_Init();
        }

        /// <summary>
        /// 界面控件与数据绑定初始化
        /// </summary>
        private void DataAndControlBinging_Init()
        {
            // Response boxes get their own command's response object, so each one shows only the
            // byte DataDisplayAndSave stores for that command code.
            Reset_System_ResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.Reset_System_Response_Content;
            // Input boxes get the whole data object instead, so their bindings write into the
            // properties the click handlers later read, here SerialRecordCommand.
            SerialRecordCommandTextBox.DataContext = aks_MemUnitData_Telecontrol;
            SerialRecordCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.SerialRecordCommandResonseContent;
            SerialReplayEnableBreakPointCommandTextBox.DataContext = aks_MemUnitData_Telecontrol;
            SerialReplayEnableBreakPointCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.SerialReplayEnableBreakPointCommandResonseContent;
            SerialReplayDisableBreakPointCommandTextBox.DataContext = aks_MemUnitData_Telecontrol;
            SerialReplayDisableBreakPointCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.SerialReplayDisableBreakPointCommandResonseContent;
            // The sequence-replay commands carry no parameter, so only their response boxes are
            // bound, with no matching input box.
            SequenceReplayEnableBreakPointCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.SequenceReplayEnableBreakPointCommandResonseContent;
            SequenceReplayDisableBreakPointCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.SequenceReplayDisableBreakPointCommandResonseContent;
            // The twelve time-replay boxes all share the data object, so
            // Button_TimeReplayCommand_Click can read start and end fields directly from it.
            TimeReplay_StartTime_YearTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_StartTime_MonthTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_StartTime_DayTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_StartTime_HourTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_StartTime_MinuteTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_StartTime_SecondTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_EndTime_YearTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_EndTime_MonthTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_EndTime_DayTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_EndTime_HourTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_EndTime_MinuteTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplay_EndTime_SecondTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeReplayCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.TimeReplayCommandResonseContent;
            SrialNumberDeletFileCommandTextBox.DataContext = aks_MemUnitData_Telecontrol;
            SrialNumberDeletFileCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.SrialNumberDeletFileCommandResonseContent;
            AllDeleteFilesCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.AllDeleteFilesCommandResonseContent;
            StopRecordingCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.StopRecordingCommandResonseContent;
            StopReplayingCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.StopReplayingCommandResonseContent;
            StopAllWorkCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.StopAllWorkCommandResonseContent;
            LowLevelFormatCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.LowLevelFormatCommandResonseContent;
            PreShutdownCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.PreShutdownCommandResonseContent;
            FunctionSelftestCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.FunctionSelftestCommandResonseContent;
            // The combo box is bound to the data object, but
            // Button_ImageDataChannelSelectCommand_Click reads the control's SelectedIndex
            // directly rather than a data property.
            ImageDataChannelSelectComboBox.DataContext = aks_MemUnitData_Telecontrol;
            ImageDataChannelSelectCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.ImageDataChannelSelectCommandResonseContent;
            // The time-service boxes fill the six TimeService_* fields that
            // Button_TimeServiceCommand_Click packs into its payload.
            TimeService_YearTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeService_MonthTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeService_DayTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeService_HourTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeService_MinuteTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeService_SecondTextBox.DataContext = aks_MemUnitData_Telecontrol;
            TimeServiceCommandResonseTextBox.DataContext = aks_MemUnitData_Telecontrol.TimeServiceCommandResonseContent;
        }

        /// <summary>
        /// 角标计数：每次加1，达到100时清空
        /// </summary>
        private void BadgeControl_Count(Badged badgedControl)
        {
            // Treats both a missing badge and an empty string as a count of zero, so the first
            // call shows 1.
            if (badgedControl.Badge == null || Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }
            // The badge is parsed from its text, so a badge holding anything that is not an
            // integer makes int.Parse throw FormatException.
            int badgeCount = int.Parse(badgedControl.Badge.ToString()) + 1;
            // Example: a badge showing 99 becomes 100, which is not below 100, so it is set to
            // null. The next call then sees null, restarts at 0 and shows 1.
            badgedControl.Badge = badgeCount < 100 ? (object)badgeCount : null;
        }
        #endregion

        #region  遥控指令封装
        /// <summary>
        /// 遥控指令封装
        /// </summary>
        /// <param name="commandCode"></param>
        /// <param name="commandDataBytes"></param>
        /// <param name="commandDataLength"></param>
        /// <param name="sendCommandBytes"></param>
        /// <returns> 返回所构建的指令长度（字节数）</returns>
        public static uint Construct_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Adds six bytes of framing to the payload: 2 for the frame head, 2 for the length, 1
            // for the command code and 1 for the checksum. For one data byte the frame is 7 bytes;
            // for none it is 6.
            uint sendCommandTotalLength = commandDataLength + 2 + 2 + 1 + 1;   
            // The caller's array is replaced here and handed back through ref, which is why
            // callers only pass a one-byte placeholder.
            sendCommandBytes = new byte[sendCommandTotalLength];    // 动态生成指令字节数组
            /// 帧头：
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];  //
            // Both head bytes come from CANProcess, so any change to the frame head there applies
            // to every frame built here.
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            /// 帧长度：2个字节，高字节在前，低字节在后。不包含帧头的2个字节，也不包含帧长度的2个字节。
            sendCommandBytes[2] = (byte)((sendCommandTotalLength - 4) >> 8);                //高字节
            sendCommandBytes[3] = (byte)((sendCommandTotalLength - 4) & 0x00FF);            //低字节
            /// 数据域： 
            sendCommandBytes[4] = commandCode;
            // The checksum starts from the command code and adds each data byte. The frame head
            // and length bytes are not included.
            byte sumCheckByte = commandCode;

            #region //指令数据域
            // When the length is zero or the data array is null, the loop is skipped. The payload
            // region then stays zero and the checksum equals the command code alone. When it runs,
            // commandDataBytes must hold at least commandDataLength bytes, or indexing throws.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int i = 0; i < commandDataLength; ++i)
                {
                    // Byte addition wraps modulo 256 in C#'s default unchecked context. Example:
                    // code 0x12 plus data 0xF0 gives 0x102, stored as 0x02.
                    sumCheckByte += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            #endregion
            // The checksum always sits in the last byte, directly after the payload. This is index
            // 5 + commandDataLength.
            sendCommandBytes[sendCommandTotalLength - 1] = sumCheckByte;

            // Callers pass this total to Send_CAN_Data as valid_len. It always equals the length
            // of the new array.
            return sendCommandTotalLength;
        }

        #endregion



        #region  构建发送指令 并发送指令
        /// <summary>
        /// 构建CAN指令 并通过CAN总线发送 
        /// </summary>
        /// 
        #region //1、序号记录指令
        private void Button_SerialRecordCommand_Click(object sender, RoutedEventArgs e)
        {
            // Any exception from building or sending is caught and shown as a dialog rather than
            // escaping the click handler.
            try
            {
                ///构建并发送指令
                uint commandDataLength=1;
                byte[] sendCommandData = new byte[commandDataLength];
                // The single payload byte is the value the operator entered in
                // SerialRecordCommandTextBox through its binding. The resulting frame is 7 bytes,
                // with length field 3.
                sendCommandData[0] = aks_MemUnitData_Telecontrol.SerialRecordCommand;

                // Placeholder only; Construct_Send_Command_CAN_Channel allocates the real frame
                // and returns it through ref.
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(SERIAL_RECORD, sendCommandData, commandDataLength, ref sendCommandBytes);
                // All handlers except the time-service one pass 0 as the first argument and 0x6F
                // as the second. The label names the command being sent.
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-序号记录");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                // The dialog shows the exception message with a single OK button in the current
                // theme colours.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                // BeginInvoke queues the dialog on this control's dispatcher, so it opens after
                // the click handler has returned rather than inside the catch block.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The dialog is shown through the static MainWindow.thisMainWindow instance,
                    // so it belongs to the main window rather than to this control.
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //2、控制序号回放启用断点指令 
        private void Button_SerialReplayEnableBreakPointCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 1;
                byte[] sendCommandData = new byte[commandDataLength];
                // Payload is the serial number the operator entered in
                // SerialReplayEnableBreakPointCommandTextBox. The disable-breakpoint handler below
                // sends the same shape with a different code.
                sendCommandData[0] = aks_MemUnitData_Telecontrol.ReplaySerialNumber_EnableBreakPointCommand;

                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(SERIAL_REPLAY_ENABLE_BREAK_POINT, sendCommandData, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-序号回放启用断点");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //1、控制重启指令
        private void Button_Reset_System_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // No payload is sent, so null is passed for the data. The frame is 6 bytes: head,
                // length 0x00 0x02, code 0x11 and a checksum equal to 0x11.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(RESET_SYSTEM, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-重启指令");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //3、控制序号回放不启用断点指令 
        private void Button_SerialReplayDisableBreakPointCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 1;
                byte[] sendCommandData = new byte[commandDataLength];
                // One byte taken from SerialReplayDisableBreakPointCommandTextBox. Apart from the
                // code 0x14 and the source field, this frame matches the enable-breakpoint one.
                sendCommandData[0] = aks_MemUnitData_Telecontrol.ReplaySerialNumber_DisableBreakPointCommand;

                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(SERIAL_REPLAY_DISABLE_BREAK_POINT, sendCommandData, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-序号回放不启用断点");
            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion


        #region //4、控制顺序回放启用断点指令 
        private void Button_SequenceReplayEnableBreakPointCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; 
                // Unlike the serial-replay variants, sequence replay carries no parameter. The
                // frame is the 6-byte form and its checksum is just 0x15.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(SEQUENCE_REPLAY_ENABLE_BREAK_POINT, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-顺序回放启用断点");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion


        #region //5、控制顺序回放不启用断点指令 
        private void Button_SequenceReplayDisableBreakPointCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; 
                // Same 6-byte form as the enable variant; only the command code 0x16, and
                // therefore the checksum, differs.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(SEQUENCE_REPLAY_DISABLE_BREAK_POINT, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-顺序回放不启用断点");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //6、单次时间回放指令 
        private void Button_TimeReplayCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 12;
                byte[] sendCommandData = new byte[commandDataLength];
                // The payload is six start-time fields followed by six end-time fields, one byte
                // each in year, month, day, hour, minute, second order. Together they give an
                // 18-byte frame with length field 14.
                sendCommandData[0] = aks_MemUnitData_Telecontrol.TimeReplay_StartTime_Year; //起始时间
                sendCommandData[1] = aks_MemUnitData_Telecontrol.TimeReplay_StartTime_Month;
                sendCommandData[2] = aks_MemUnitData_Telecontrol.TimeReplay_StartTime_Day;
                sendCommandData[3] = aks_MemUnitData_Telecontrol.TimeReplay_StartTime_Hour;
                sendCommandData[4] = aks_MemUnitData_Telecontrol.TimeReplay_StartTime_Minute;
                sendCommandData[5] = aks_MemUnitData_Telecontrol.TimeReplay_StartTime_Second;
                sendCommandData[6] = aks_MemUnitData_Telecontrol.TimeReplay_EndTime_Year; //截止时间
                sendCommandData[7] = aks_MemUnitData_Telecontrol.TimeReplay_EndTime_Month;
                sendCommandData[8] = aks_MemUnitData_Telecontrol.TimeReplay_EndTime_Day;
                sendCommandData[9] = aks_MemUnitData_Telecontrol.TimeReplay_EndTime_Hour;
                sendCommandData[10] = aks_MemUnitData_Telecontrol.TimeReplay_EndTime_Minute;
                sendCommandData[11] = aks_MemUnitData_Telecontrol.TimeReplay_EndTime_Second;

                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // The checksum covers the code and all twelve time bytes, so changing any field
                // changes the last byte of the frame.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(TIME_REPLAY, sendCommandData, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-按时间回放");
            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //7、序号擦除文件指令
        private void Button_SrialNumberDeletFileCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 1;
                byte[] sendCommandData = new byte[commandDataLength];
                // The single byte is the file number entered in
                // SrialNumberDeletFileCommandTextBox.
                sendCommandData[0] = aks_MemUnitData_Telecontrol.FileSrialNumber_DeletFileCommand;

                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(SERIAL_NUMBER_DELETE_FILE, sendCommandData, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-序号擦除文件");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //6、全部擦除指令

        private void Button_AllDeleteFilesCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Carries no payload, so the frame is 6 bytes and its checksum equals 0x19.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(ALL_DELETE_FILES, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-全部删除");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //8、停止记录指令 
        private void Button_StopRecordingCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Zero-payload frame whose checksum is 0x1A.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(STOP_RECORDING, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-停止记录");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //9、停止回放指令 
        private void Button_StopReplayingCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Zero-payload frame whose checksum is 0x1B.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(STOP_REPLAYING, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-停止回放");
            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //10、停止全部指令 
        private void Button_StopAllWorkCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Zero-payload frame whose checksum is 0x1C.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(STOP_ALL_WORK, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-全部停止");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //11、低级格式化指令 
        private void Button_LowLevelFormatCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1];
                // Zero-payload frame whose checksum is 0x1D. It is sent as soon as the button is
                // clicked, with no confirmation step in this handler.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(LOW_LEVEL_FORMAT, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-低级格式化");
            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion


        #region //12、预关机
        private void Button_PreShutdownCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Zero-payload frame whose checksum is 0x1E.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(PRE_SHUTDOWN, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-预关机");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region //13、功能自检指令 
        private void Button_FunctionSelftestCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                uint commandDataLength = 0;
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Zero-payload frame whose checksum is 0x1F.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(FUNCTION_SELFTEST, null, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-功能自检");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion



        #region 14、图像通道选择指令
        private void Button_ImageDataChannelSelectCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 1;
                byte[] sendCommandData = new byte[commandDataLength];
                // SelectedIndex is -1 when nothing is selected. That case, like any index above 1,
                // takes the default branch: the handler returns without sending and without
                // showing an error.
                switch (ImageDataChannelSelectComboBox.SelectedIndex)
                {
                    case 0:
                        sendCommandData[0] = 0xAA; break; //FE_8866
                    case 1:
                        sendCommandData[0] = 0x55; break; //SWDD
                    default:
                        return;
                }
                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // The frame is 7 bytes. Its checksum is 0x20 plus the chosen byte, wrapped to 8
                // bits: 0xCA for 0xAA and 0x75 for 0x55.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(IMAGE_DATA_CHANNEL_SELECT, sendCommandData, commandDataLength, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandBytes, valid_len, "艾可萨-图像通道选择");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }
        #endregion


        #region 15、系统授时指令
        private void Button_TimeServiceCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ///构建并发送指令
                uint commandDataLength = 12;
                byte[] sendCommandData = new byte[commandDataLength];
                sendCommandData[0] = aks_MemUnitData_Telecontrol.TimeService_Year; //时间
                sendCommandData[1] = aks_MemUnitData_Telecontrol.TimeService_Month;
                sendCommandData[2] = aks_MemUnitData_Telecontrol.TimeService_Day;
                sendCommandData[3] = aks_MemUnitData_Telecontrol.TimeService_Hour;
                sendCommandData[4] = aks_MemUnitData_Telecontrol.TimeService_Minute;
                sendCommandData[5] = aks_MemUnitData_Telecontrol.TimeService_Second;

                // These six zero bytes never reach the frame, because the builder copies only
                // send_data_num bytes from the array.
                sendCommandData[6] = 0x00;
                sendCommandData[7] = 0x00;
                sendCommandData[8] = 0x00;
                sendCommandData[9] = 0x00;
                sendCommandData[10] = 0x00;
                sendCommandData[11] = 0x00;

                uint send_data_num = 6; //实际发送有效日期数据量：年(1字节)、月(1字节)、日(1字节)、时(1字节)、分(1字节)、秒(1字节)

                byte[] sendCommandBytes = new byte[1]; // 构建CAN指令
                // Passing 6 rather than commandDataLength makes the frame 12 bytes long with
                // length field 8, and the checksum covers the code and the six time fields only.
                uint valid_len = AKS_MemUnit_TelecontrolView.Construct_Send_Command_CAN_Channel(TIMESERVICE, sendCommandData, send_data_num, ref sendCommandBytes);
                // This handler passes 6 as the first argument, where every other handler in this
                // class passes 0.
                CANProcess.Send_CAN_Data(6, 0x6F, sendCommandBytes, valid_len, "艾可萨-系统授时");

            }
            catch (Exception exception)    /// 窗体提示框
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }));
            }
        }

        #endregion

        #endregion



        #region   数据界面显示（解析后的遥控指令响应数据显示）

        /// <summary>
        /// ALMENEX界面整体数据显示
        /// </summary>
        public void DataDisplayAndSave(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // Each reply is accepted only when it carries exactly one data byte; any other length
            // is dropped without updating the display.
            switch (commandCodeByte) //（转态响应信息）
            {
                // Every case follows the same pattern. The length is checked before
                // commandValidData[0] is read, so a call with dataLength 1 needs an array of at
                // least one element.
                case RESET_SYSTEM:
                    if (dataLength != 1) return;
                    // Writing CommandResponseByte updates the response object that
                    // Reset_System_ResonseTextBox uses as its DataContext.
                    aks_MemUnitData_Telecontrol.Reset_System_Response_Content.CommandResponseByte = commandValidData[0];
                    break;
                case SERIAL_RECORD:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.SerialRecordCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case SERIAL_REPLAY_ENABLE_BREAK_POINT:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.SerialReplayEnableBreakPointCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;

                case SERIAL_REPLAY_DISABLE_BREAK_POINT:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.SerialReplayDisableBreakPointCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case SEQUENCE_REPLAY_ENABLE_BREAK_POINT:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.SequenceReplayEnableBreakPointCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case SEQUENCE_REPLAY_DISABLE_BREAK_POINT:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.SequenceReplayDisableBreakPointCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case TIME_REPLAY:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.TimeReplayCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case SERIAL_NUMBER_DELETE_FILE:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.SrialNumberDeletFileCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case ALL_DELETE_FILES:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.AllDeleteFilesCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case STOP_RECORDING:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.StopRecordingCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case STOP_REPLAYING:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.StopReplayingCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case STOP_ALL_WORK:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.StopAllWorkCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case LOW_LEVEL_FORMAT:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.LowLevelFormatCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case PRE_SHUTDOWN:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.PreShutdownCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                case FUNCTION_SELFTEST:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.FunctionSelftestCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
            


                // This reply is handled here even though GetCommandType classes code 0x20 as
                // UnvalidCommand.
                case IMAGE_DATA_CHANNEL_SELECT:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.ImageDataChannelSelectCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                // A time-service reply is stored like the others, as a single byte, although the
                // command itself sent six.
                case TIMESERVICE:
                    if (dataLength != 1) return;
                    aks_MemUnitData_Telecontrol.TimeServiceCommandResonseContent.CommandResponseByte = commandValidData[0];
                    break;
                // Codes not listed here are ignored and nothing in the display changes.
                default:
                    break;
            }

        }

        /// <summary>
        /// Returns TelecontrolCommand for codes 0x11 to 0x1F inclusive and UnvalidCommand for every
        /// other byte. Example: 0x1C gives TelecontrolCommand; 0x20 and 0x31 give UnvalidCommand.
        /// </summary>
        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType commandType = CommandType.UnvalidCommand;
            // Both bounds are inclusive, so 0x11 (RESET_SYSTEM) and 0x1F (FUNCTION_SELFTEST) are
            // inside the range.
            if ((commandCode >= 0x11) && (commandCode <= 0x1F))
            {
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }

        /// <summary>
        /// Maps each code from 0x11 to 0x1F to a fixed display name. Any other code, including
        /// IMAGE_DATA_CHANNEL_SELECT and TIMESERVICE, falls to the default branch.
        /// </summary>
        public static string GetCommandNameString(byte commandCodeID)
        {
            // This initial value is what the method returns for any code the switch does not list.
            string commandCodeName = "";

            switch (commandCodeID)
            {
                case RESET_SYSTEM:
                    commandCodeName = "控制重启";
                    break;
                case SERIAL_RECORD:
                    commandCodeName = "序号记录指令";
                    break;
                case SERIAL_REPLAY_ENABLE_BREAK_POINT:
                    commandCodeName = "序号回放启用断点";
                    break;
                case SERIAL_REPLAY_DISABLE_BREAK_POINT:
                    commandCodeName = "序号回放不启用断点";
                    break;
                case SEQUENCE_REPLAY_ENABLE_BREAK_POINT:
                    commandCodeName = "顺序回放启用断点";
                    break;
                case SEQUENCE_REPLAY_DISABLE_BREAK_POINT:
                    commandCodeName = "顺序回放不启用断点";
                    break;
                case TIME_REPLAY:
                    commandCodeName = "按时间回放";
                    break;
                case SERIAL_NUMBER_DELETE_FILE:
                    commandCodeName = "序号擦除文件";
                    break;
                case ALL_DELETE_FILES:
                    commandCodeName = "全部擦除";
                    break;
                case STOP_RECORDING:
                    commandCodeName = "停止记录";
                    break;
                case STOP_REPLAYING:
                    commandCodeName = "停止回放";
                    break;
                case STOP_ALL_WORK:
                    commandCodeName = "全部停止";
                    break;
                case LOW_LEVEL_FORMAT:
                    commandCodeName = "低级格式化";
                    break;
                case PRE_SHUTDOWN:
                    commandCodeName = "预关机";
                    break;
                case FUNCTION_SELFTEST:
                    commandCodeName = "功能自检";
                    break;
                default: break;
            }
            // There is a single exit point, so the caller receives either a name from the switch
            // or the initial empty string.
            return commandCodeName;
        }
        #endregion       


    }


}
