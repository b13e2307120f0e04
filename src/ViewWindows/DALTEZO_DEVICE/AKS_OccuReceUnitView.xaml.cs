/*
 * A WPF user control that sends start and stop SPI data recording commands as CAN frames and shows
 * the one-byte reply to each. Each button handler builds a frame with
 * Construct_Send_Command_CAN_Channel and hands it to CANProcess.Send_CAN_Data. Any exception
 * raised while doing so is shown in a message box queued through the dispatcher.
 * DataDisplayAndSave stores a reply byte in the response object that the matching text box is
 * bound to, and the static helpers map a command code to a category and a display name.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using ALMENEX.DataClass;
using ALMENEX.DataClass.IxnoNorDevice;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows.DALTEZO_DEVICE
{
    /// <summary>
    /// AKS_OccuReceUnitView.xaml 的交互逻辑
    /// </summary>
    public partial class AKS_OccuReceUnitView : UserControl
    {
        #region 内部部件指令字
        /// <summary>
        /// 终端启动SPI数据记录
        /// </summary>
        public const byte START_SPI_DATA_RECORD = 0xC0;

        /// <summary>
        /// 终端停止SPI数据记录
        /// </summary>
        public const byte STOP_SPI_DATA_RECORD = 0xC1;
        #endregion

        #region 内部部件响应内容
        /// <summary>
        /// 终端启动SPI数据记录响应
        /// </summary>
        public CommandResponseContent StartSPIDataRecordCommand_Response_Content = new CommandResponseContent();

        /// <summary>
        /// 终端停止SPI数据记录响应
        /// </summary>
        public CommandResponseContent StopSPIDataRecordCommand_Response_Content = new CommandResponseContent();

        #endregion

        #region 初始化

        public AKS_OccuReceUnitView()
        {
            InitializeComponent();
                      
            // The text boxes are bound to these exact instances in DataAndControlBinging_Init, so
            // they must be created before that call; a later replacement would leave each text box
            // showing the old object.
            StartSPIDataRecordCommand_Response_Content = new CommandResponseContent();
            StopSPIDataRecordCommand_Response_Content = new CommandResponseContent();
           
            DataAndControlBinging_Init();
        }
        #endregion


        #region 数据接口和控件绑定
        /// <summary>
        /// 数据接口和控件绑定
        /// </summary>
        private void DataAndControlBinging_Init()
        {           
            // DataDisplayAndSave writes into these same objects, which is how a received reply
            // reaches the screen.
            StartSPIDataRecordCommandResonseTextBox.DataContext = StartSPIDataRecordCommand_Response_Content;
            StopSPIDataRecordCommandResonseTextBox.DataContext = StopSPIDataRecordCommand_Response_Content;
        }
        #endregion

        #region 响应解析和指令发送
        /// <summary>
        /// 构造通道设置命令条帧字节（CAN）
        /// </summary>
        public static UInt32 Construct_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, UInt32 commandDataLength, ref byte[] sendCommandBytes)
        {
            //帧长度:帧头+长度字+命令字+数据+校验和
            UInt32 sendFrameLengthSum = commandDataLength + 2 + 2 + 1 + 1;
            // The frame is the data length plus six bytes: two header bytes, two length bytes, one
            // command byte and one checksum byte. With one data byte the frame is 7 bytes: head at
            // 0–1, length at 2–3, command at 4, data at 5 and checksum at 6.
            sendCommandBytes = new byte[sendFrameLengthSum];

            //帧头标识
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];

            //帧数据长度
            sendCommandBytes[2] = (byte)((sendFrameLengthSum - 4) >> 8);
            // The length field counts everything after the header and the length bytes themselves,
            // big-endian; for the 7-byte frame it is 7 - 4 = 3, written as 0x00 0x03.
            sendCommandBytes[3] = (byte)((sendFrameLengthSum - 4) & 0xFF);

            //命令字
            sendCommandBytes[4] = commandCode;

            //校验和与命令数据段
            byte sumCheck = commandCode;

            //命令数据段
            if ((commandDataLength > 0) && (commandDataBytes != null))
            {
                // The loop runs to commandDataLength, not the array length, so a shorter array
                // throws IndexOutOfRangeException. A null array with a positive length skips the
                // loop and leaves the data bytes zero.
                for (int i = 0; i < commandDataLength; i++)
                {
                    // The checksum is the byte sum of the command code and data only, wrapping at
                    // 256; for example 0xC0 + 0x50 = 0x110 is stored as 0x10.
                    sumCheck += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            //校验和           
            sendCommandBytes[sendFrameLengthSum - 1] = sumCheck;

            return sendFrameLengthSum;
        }

        /// <summary>
        /// 终端启动SPI数据记录
        /// </summary>
        private void Button_StartSPIDataRecordCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same local is both the data input and, through ref, the output. The builder
                // keeps reading the original one-byte array through its data parameter after the
                // ref variable is pointed at the new frame.
                byte[] sendCommandArray = new byte[1];
                //命令字节
                byte commandCode = START_SPI_DATA_RECORD;

                // Convert.ToByte accepts a decimal 0–255; other text throws FormatException or
                // OverflowException, which the catch below reports.
                sendCommandArray[0] = Convert.ToByte(StartSPIDataRecordCommandTextBox.Text);

                //信道发送用
                UInt32 totalSendLength = Construct_Send_Command_CAN_Channel(commandCode, sendCommandArray, (UInt32)sendCommandArray.Length, ref sendCommandArray);          
                
                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandArray, totalSendLength, "艾可萨-启动SPI数据");
            }
            catch (Exception exception)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // BeginInvoke queues the dialog on the UI thread and returns at once, so the
                // handler finishes before the message box appears.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 终端停止SPI数据记录
        /// </summary>
        private void Button_StopSPIDataRecordCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This array is replaced through ref by a 6-byte frame with no data: length field
                // 0x00 0x02 and checksum equal to the command code 0xC1.
                byte[] sendCommandArray = new byte[1];

                //命令字节
                byte commandCode = STOP_SPI_DATA_RECORD;

                //信道发送用
                UInt32 totalSendLength = Construct_Send_Command_CAN_Channel(commandCode, null, 0, ref sendCommandArray);

                CANProcess.Send_CAN_Data(0, 0x6F, sendCommandArray, totalSendLength, "艾可萨-停止SPI数据");
            }
            catch (Exception exception)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exception.Message, messageDialogSetting);
                }), null);
            }
        }
        #endregion

        #region 指令响应数据存储和显示
        /// <summary>
        /// 指令响应数据存储和显示
        /// </summary>
        public void DataDisplayAndSave(byte commandCodeByte, byte[] commandValidData, UInt32 dataLength)
        {
            // Codes other than the two commands, and replies whose length is not exactly 1, are
            // ignored, so the text box keeps its previous value.
            switch (commandCodeByte)
            {
                case START_SPI_DATA_RECORD:
                    if (dataLength == 1)
                    {
                        StartSPIDataRecordCommand_Response_Content.CommandResponseByte = commandValidData[0];
                    }
                    break;
                case STOP_SPI_DATA_RECORD:
                    if (dataLength == 1)
                    {
                        StopSPIDataRecordCommand_Response_Content.CommandResponseByte = commandValidData[0];
                    }
                    break;
            }
        }
        #endregion

        #region 指令映射获取
        /// <summary>
        /// 根据指令代码获取对应的分类
        /// </summary>
        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType resultType = CommandType.UnvalidCommand;

            // The range 0xC0–0xC1 covers exactly the start and stop codes; every other code stays
            // UnvalidCommand.
            if ((commandCode >= 0xC0) && (commandCode <= 0xC1))
            {
                resultType = CommandType.TelecontrolCommand;
            }

            return resultType;
        }

        /// <summary>
        /// 根据指令代码获取对应的名称字符串
        /// </summary>
        public static string GetCommandNameString(byte commandCodeID)
        {
            // Codes other than the two handled below return this initial value unchanged.
            string commandNameString = "";

            switch (commandCodeID)
            {
                case START_SPI_DATA_RECORD:
                    commandNameString = "启动SPI数据";
                    break;
                case STOP_SPI_DATA_RECORD:
                    commandNameString = "停止SPI数据";
                    break;
            }

            return commandNameString;
        }
        #endregion
    }
}
