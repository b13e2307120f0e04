/*
 * Builds command frames for the UV transceiver and sends them to CAN node 0x50 on channel 3. It
 * also reassembles the reply frames handed to Receive_CAN_Data_UV into telemetry shown in the
 * view. Every frame has the same layout: two fixed header bytes, a big-endian length that counts
 * the command code, data and checksum, then the command code, the data and an additive checksum
 * byte. Construct_UV_Send_Command_CAN_Channel writes that layout, and CAN_Data_Process_UV parses
 * it back out of a byte queue that Receive_CAN_Data_UV fills under a static mutex. Checked
 * telemetry replies go to DataDisplayAndSave_UV, which updates the uvData object that every text
 * box uses as DataContext and then saves it on a background thread.
 */
namespace ALMENEX.ViewWindows
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Collections.Generic;

    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;

    using ALMENEX.DataClass;
    using ALMENEX.FlyoutWindows;

    public partial class UVView
    {

        #region UV命令定义

        /// <summary>
        ///  读取本地遥测字节
        /// </summary>
        public const byte GET_TELEMETRY_DATA = 0x00;                    // 查询本地遥测数据命令码

        /// <summary>
        /// 卫通机控制指令
        /// </summary>
        public const byte SEND_OPEN = 0x2;                              // 卫通机开命令码
        public const byte SEND_CLOSE = 0x3;                             // 卫通机关命令码
        public const byte MODULATION_OPEN = 0x4;                        // 调制开命令码
        public const byte MODULATION_CLOSE = 0x5;                       // 调制关命令码
        public const byte TIME_RESET_OPEN = 0x6;                        // 定时复位开命令码
        public const byte TIME_RESET_CLOSE = 0x7;                       // 定时复位关命令码
        public const byte FPGA_RESET = 0x8;                             // FPGA复位命令码
        public const byte BRUST_MODE_OPEN = 0x9;                        // 突发模式开命令码
        public const byte BRUST_MODE_CLOSE = 0xa;                       // 突发模式关命令码
        public const byte SET_BEACON_TIMESPAN = 0xE;                    // 信标间隔时间命令码
        public const byte FPGA_SELF_RESET_ENABLE = 0xD;                 // FPGA自复位使能开
        public const byte FPGA_SELF_RESET_DISABLE = 0xF;                // FPGA自复位使能关

        /// <summary>
        /// 在线遥测数据回令字节数定义
        /// </summary>
        public const byte TELEMETRY_DATA_RESPONSE_LENGTH = 11;

        #endregion UV命令定义

        /// <summary>
        /// Writer handed to a new background thread for each accepted telemetry reply; it is
        /// created once in the constructor.
        /// </summary>
        public SaveUVDecodeDataToFile SaveUVDecodeData;

        /// <summary>
        /// Gets or sets uvData.
        /// </summary>
        public UVData uvData = new UVData();

        /// <summary>
        /// Static, so one lock is shared by every UVView instance even though each instance has its
        /// own queue; every read or change of the queue below sits between WaitOne and
        /// ReleaseMutex.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Holds received bytes not yet consumed as frames; a partial frame stays here between
        /// calls to Receive_CAN_Data_UV.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UVView"/> class.
        /// </summary>
        public UVView()
        {
            this.InitializeComponent();
            this.SaveUVDecodeData = new SaveUVDecodeDataToFile();
            // Runs after InitializeComponent because the text boxes it touches are created there.
            this.DataAndControlBinging_Init();
        }

        /// <summary>
        /// 将遥测参数与界面文本框绑定
        /// </summary>
        private void DataAndControlBinging_Init()
        {
            // Each text box gets the same uvData reference, so bindings on them resolve against
            // it; assigning a new UVData object to uvData later would leave the boxes on the old
            // one.
            this.UVWorkVoltageTextbox.DataContext = this.uvData;
            this.UVBasebandCurrentTextbox.DataContext = this.uvData;
            this.UVReceiveAGCTextbox.DataContext = this.uvData;
            this.UVPowerAmpCurrentTextbox.DataContext = this.uvData;
            this.UVRecFreqSynthLockTextbox.DataContext = this.uvData;
            this.UVRecSignalLockTextbox.DataContext = this.uvData;
            this.UVSendSignalLockTextbox.DataContext = this.uvData;
            this.UVDownloadModSwitchTextbox.DataContext = this.uvData;
            this.UVDownloadSendSwitchTextbox.DataContext = this.uvData;
            this.UVDirectCMDRecNumberTextbox.DataContext = this.uvData;
            this.UVDirectCMDExeNumberTextbox.DataContext = this.uvData;
            this.UVUpdataCMDRecNumberTextbox.DataContext = this.uvData;
            this.UVUpdataCMDExeNumberTextbox.DataContext = this.uvData;
            this.UVBusCMDRecNumberTextbox.DataContext = this.uvData;
            this.UVBusCMDExeNumberTextbox.DataContext = this.uvData;
            this.UVSPIRepairableFlipCountTextbox.DataContext = this.uvData;
            this.UVSPUnrepairableFlipCountTextbox.DataContext = this.uvData;
            this.UVCMDResetCountTextbox.DataContext = this.uvData;
            this.UV12HourSelfResetCountTextbox.DataContext = this.uvData;
            this.UVFlashRepairableSEUTextbox.DataContext = this.uvData;
            this.UVFlashUnrepairableSEUTextbox.DataContext = this.uvData;
            this.UVReConfigEnableTextbox.DataContext = this.uvData;
            this.UVCurrentBeaconTimeSpanTextbox.DataContext = this.uvData;
            this.UVSoftwareVersionTextbox.DataContext = this.uvData;
            this.UVDownloadDataModeTextbox.DataContext = this.uvData;
        }

        /// <summary>
        /// 数据计数
        /// </summary>
        private void BadgeControl_Count(Badged badgedControl)
        {
            // A missing or empty badge counts as zero so the parse below has a number to work
            // with.
            if (badgedControl.Badge == null || "".Equals(badgedControl.Badge))
            {
                badgedControl.Badge = 0;    
            }

            int badgeValue = int.Parse(badgedControl.Badge.ToString()) + 1;
            // Counts are shown up to 99; reaching 100 clears the badge to null, and the next call
            // restarts from 1 (99 becomes 100 and is cleared, then null becomes 0 and is
            // incremented to 1).
            badgedControl.Badge = badgeValue < 100 ? badgeValue : (object)(null);
        }

        /// <summary>
        /// 查询本地遥测
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // 遥测数目计数
            Dispatcher.BeginInvoke((Action)(() =>
            {
                // BeginInvoke queues the badge update on the UI thread without waiting, so the
                // frame below may be sent before the badge changes.
                BadgeControl_Count(UVTelemetryBadge);
            }));

            // CAN帧构造
            byte[] itemBytes = new byte[] { 0x10, 0x01 };

            byte[] sendCommandBytes = new byte[] { };
            // With these two data bytes the result is an 8-byte frame: header, header, 0x00, 0x04,
            // 0x00, 0x10, 0x01, and checksum 0x11 (0x00 + 0x10 + 0x01).
            uint sendLength = Construct_UV_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, itemBytes, (uint)itemBytes.Length, ref sendCommandBytes);
            uint CANNodeId = 0x50;                                  // UV节点号为80，故节点号0x50
            uint CANChannel = 0x03;                                 // UV的CAN数据通道为3

            // send can command 
            CANProcess.Send_CAN_Data(CANChannel, CANNodeId, sendCommandBytes, sendLength, "UV-获取本地遥测数据");
        }

        /// <summary>
        /// 构造UV的CAN数据，对应CAN数据通道3
        /// </summary>
        /// <param name="commandCode">命令码</param>
        /// <param name="commandDataBytes">命令数据</param>
        /// <param name="commandDataLength">数据长度</param>
        /// <param name="sendCommandBytes">发送命令字节</param>
        /// <returns>发送Bytes长度</returns>
        public static uint Construct_UV_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // For n data bytes the frame is n + 6 bytes long, and the length field written below
            // is n + 2, covering the command code, data and checksum but not the header or the
            // length bytes themselves.
            uint sendLength = commandDataLength + 2 + 2 + 1 + 1;        // 两个固定帧头字节，两个长度字节，一个命令码字节，一个和校验字节

            sendCommandBytes = new byte[sendLength];
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];                          // 固定帧头
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // The length is stored high byte first, which is how CAN_Data_Process_UV reads it
            // back.
            sendCommandBytes[2] = (byte)(((sendLength - 4) >> 8) & 0x00FF);
            sendCommandBytes[3] = (byte)((sendLength - 4) & 0x00FF);
            sendCommandBytes[4] = commandCode;
            // The checksum is the byte sum of the command code and every data byte; byte addition
            // wraps modulo 256, so a carry is simply dropped (0xF0 + 0x20 gives 0x10).
            byte checkByte = commandCode;

            // With no data the loop is skipped, the checksum equals the command code, and the
            // frame is 6 bytes.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int i = 0; i < commandDataLength; i++)
                {
                    checkByte += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }

            sendCommandBytes[sendLength - 1] = checkByte;
            return sendLength;
        }

        #region CAN数据接收及处理

        /// <summary>
        /// 接收CAN数据，对应CAN数据通道3
        /// </summary>
        /// <param name="receiveBytes">接收数据</param>
        /// <param name="receiveLength">接收长度</param>
        public void Receive_CAN_Data_UV(byte[] receiveBytes, uint receiveLength)
        {
            // 进行数据排队进行分析处理
            mutex_CAN_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }

            mutex_CAN_Data_Receive.ReleaseMutex();
            // Parsing runs on the caller's thread right after queuing; the lock is released in
            // between, so another receive may add bytes first.
            CAN_Data_Process_UV();
        }

        /// <summary>
        /// CAN通道处理
        /// </summary>
        public void CAN_Data_Process_UV()
        {
            try
            {
                uint sourceDataLength = 0;
                mutex_CAN_Data_Receive.WaitOne();
                sourceDataLength = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();

                // Six bytes is the smallest complete frame (two header bytes, two length bytes,
                // command code, checksum); below that the loop stops and waits for more data.
                while (sourceDataLength >= (2 + 2 + 1 + 1))
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // Works on a snapshot copy so the frame can be inspected without holding the
                    // lock during the checks.
                    byte[] sourceArray = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    if (sourceArray[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])      // 先判断是否为帧头
                    {   
                        // 第一个字节不是帧头，则舍去此字节
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        sourceDataLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (sourceArray[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // 第二个字节不是帧头，则舍去第一个字节，第二个字节不能作帧头开头时一并舍去
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        // For example, if the queue starts with the first header byte twice and
                        // this branch is taken, only one byte is dropped and the next pass tests
                        // the second byte as a frame start.
                        if (sourceArray[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        sourceDataLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else
                    {
                        // 满足帧头的条件，看长度是否满足，长度字段高字节在前
                        uint fieldLength = ((uint)(sourceArray[2]) << 8) | sourceArray[3];
                        // fieldLength counts from the command code through the checksum, so the
                        // whole frame needs fieldLength + 4 bytes; an incomplete frame stays
                        // queued until a later call.
                        if (fieldLength + 4 > sourceDataLength)
                        {
                            // 一条命令数据还没接收完，要继续等待接收。
                            break;
                        }

                        // 满足了长度条件，看是否满足和校验，是则数据正确，否则丢弃该帧
                        byte commandCodeByte = sourceArray[4];
                        byte checkSumByte = commandCodeByte;
                        // The sum covers the fieldLength - 2 data bytes after the command code;
                        // for a telemetry reply, fieldLength 13 means a 17-byte frame with 11 data
                        // bytes at indexes 5 to 15 and the checksum at 16.
                        for (int i = 0; i + 2 < fieldLength; i++)
                            checkSumByte += sourceArray[5 + i];
                        // The fieldLength >= 2 test keeps fieldLength - 2 from wrapping as an
                        // unsigned value; frames shorter than that, or with a wrong checksum, are
                        // not processed but are still removed below.
                        if (fieldLength >= 2 && checkSumByte == sourceArray[fieldLength + 3])
                        {
                            // 数据检验正确，进入数据处理程序
                            byte[] commandValidDataArray = new byte[fieldLength - 2];
                            Array.Copy(sourceArray, 5, commandValidDataArray, 0, fieldLength - 2);
                            DataDisplayAndSave_UV(commandCodeByte, commandValidDataArray, fieldLength - 2);
                        }

                        // 对当前条数据进行处理完毕后，清除已经处理完的命令数据
                        mutex_CAN_Data_Receive.WaitOne();
                        // Removes exactly one frame of fieldLength + 4 bytes whether or not it
                        // passed the checksum, then refreshes the count for the next loop pass.
                        for (int i = 0; i < fieldLength + 4; i++)
                            receive_Queue_CAN_Data.Dequeue();
                        sourceDataLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception exceptionCAN)
            {
                // Any exception ends the parsing loop for this call and is reported in a message
                // box on the main window; bytes still queued wait for the next receive.
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox(
                    "错误",
                    exceptionCAN.Message,
                    mySettings);
            }
        }

        /// <summary>
        /// 在线数据显示和保存
        /// </summary>
        /// <param name="commandCodeByte"></param>
        /// <param name="commandValidData"></param>
        /// <param name="dataLength"></param>
        private void DataDisplayAndSave_UV(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            switch (commandCodeByte)
            {
                case GET_TELEMETRY_DATA:
                    // Only a reply with exactly TELEMETRY_DATA_RESPONSE_LENGTH (11) data bytes is
                    // decoded; other lengths, and every other command code, are ignored.
                    if (dataLength == TELEMETRY_DATA_RESPONSE_LENGTH)
                    {
                        uvData.Calculate_Telemetry_Date(commandValidData);

                        // 后台线程保存遥测数据到文件
                        System.Threading.Thread saveTelemetryDataThreadID = new System.Threading.Thread(SaveUVDecodeData.SaveTelemetryDateToFile) { IsBackground = true };
                        // Each accepted reply starts its own thread so the file write does not
                        // hold up parsing, and IsBackground lets the process exit without waiting
                        // for it.
                        saveTelemetryDataThreadID.Start(uvData);
                    }
                    break;
            }
        }

        #endregion CAN数据接收及处理  

        #region 命令处理

        /// <summary>
        /// 获取命令种类
        /// </summary>
        /// <param name="commandCode"></param>
        /// <returns></returns>
        public static CommandType GetCommandType(byte commandCode)
        {
            // 0x00 is telemetry and every value from 0x02 to 0x0F is telecontrol, including 0x0B
            // and 0x0C, which have no named constant here; 0x01 and anything above 0x0F stay
            // UnvalidCommand.
            CommandType tempType = CommandType.UnvalidCommand;

            if (commandCode == GET_TELEMETRY_DATA)
            {
                tempType = CommandType.TelemetryCommand;        // 遥测命令
            }
            else if ((commandCode >= SEND_OPEN) && (commandCode <= FPGA_SELF_RESET_DISABLE))    // 遥控命令
            {
                tempType = CommandType.TelecontrolCommand;
            }

            return tempType;
        }

        /// <summary>
        /// Returns the display name for a command code, or an empty string for any code not listed,
        /// including 0x01, 0x0B and 0x0C.
        /// </summary>
        public static string GetUVCommandNameString(byte commandCodeID)
        {
            string commandName = "";
            switch (commandCodeID)
            {
                // 遥测命令
                case GET_TELEMETRY_DATA:  
                    commandName = "获取UV收发机本地遥测数据";
                    break;
                case SEND_OPEN:
                    commandName = "发射机开";
                    break;
                case SEND_CLOSE:
                    commandName = "发射机关";
                    break;
                case MODULATION_OPEN:
                    commandName = "调制开";
                    break;
                case MODULATION_CLOSE:
                    commandName = "调制关";
                    break;
                case TIME_RESET_OPEN:
                    commandName = "定时复位开";
                    break;
                case TIME_RESET_CLOSE:
                    commandName = "定时复位关";
                    break;
                case FPGA_RESET:
                    commandName = "FPGA复位";
                    break;
                case BRUST_MODE_OPEN:
                    commandName = "突发模式开";
                    break;
                case BRUST_MODE_CLOSE:
                    commandName = "突发模式关";
                    break;
                case SET_BEACON_TIMESPAN:
                    commandName = "设置信标间隔时间";
                    break;
                case FPGA_SELF_RESET_ENABLE:
                    commandName = "FPGA自复位使能开";
                    break;
                case FPGA_SELF_RESET_DISABLE:
                    commandName = "FPGA自复位使能关";
                    break;
            }

            return commandName;
        }

        #endregion 命令处理
    }
}
