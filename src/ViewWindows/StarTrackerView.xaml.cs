/*
 * Sends a telemetry request to a star tracker over CAN, then turns the reply bytes into values
 * shown in this control and saved to file. Get_Telemetry_Data_Click builds a frame with
 * Construct_STAR_Send_Command_CAN_Channel and hands it to CANProcess.Send_CAN_Data. Incoming bytes
 * enter through Receive_CAN_Data_STAR, which appends them to a per-instance queue under a static
 * mutex. CAN_Data_Process_STAR then cuts complete, checksum-valid frames out of that queue and
 * passes them to DataDisplayAndSave_STAR. That method decodes the 48-byte telemetry block, writes
 * it into starData on the dispatcher thread and starts a background thread to save it.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using ALMENEX.FlyoutWindows;
using ALMENEX.DataClass;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// StarTrackerView.xaml 的交互逻辑
    /// </summary>
    public partial class StarTrackerView : UserControl
    {
        /// <summary>
        /// Command codes. Only GET_STAR_TELEMETRY_DATA is decoded on receive. STAR_TELECOMMAND is
        /// recognised only by GetCommandType, and the SET_ and RESET_ values are only named by
        /// GetSTARCommandNameString.
        /// </summary>
        public const byte GET_STAR_TELEMETRY_DATA = 0x00; //0/获取遥测数据
        /// <summary>
        /// Exact payload length, meaning the frame length field minus the code and checksum bytes,
        /// that a telemetry reply must have before it is decoded; replies of any other length are
        /// ignored.
        /// </summary>
        public const byte TELEMETRY_DATA_RESPONSE_LENGTH = 48;
        public const byte STAR_TELECOMMAND = 0x05;
        public const byte SET_WORK_MODE = 0x20; //参数20/
        public const byte SET_QUAT_FILTER_SWITCH = 0x0C; //参数0C/
        public const byte SET_VALID_NEGI_STAR_NUM = 0x01; //参数01/
        public const byte SET_EXPOSURE_TIME = 0x02; //参数02/
        public const byte SET_IMAGE_FIXED_THRESHOLD = 0x03; //参数03/
        public const byte SET_SECOND_INTEGER_CALI = 0x0A; //0A/
        public const byte RESET_STAR = 0x10; //参数10/


        /// <summary>
        /// Single object that every telemetry TextBox reads through its DataContext; its properties
        /// are assigned only inside the Dispatcher callback in DataDisplayAndSave_STAR.
        /// </summary>
        public STARData starData = new STARData();
        /// <summary>
        /// Static, so one lock is shared by every instance of this view even though each has its
        /// own queue; each WaitOne is paired with ReleaseMutex on the same thread, as a Mutex
        /// requires.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Holds raw received bytes, including partial frames, until CAN_Data_Process_STAR consumes
        /// a whole frame or discards bytes that cannot start one.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        public StarTrackerView()
        {
            InitializeComponent();

            // Every display box binds to the same starData instance, so one assignment in
            // DataDisplayAndSave_STAR feeds the matching box.
            STARTelemetryDataLengthTextBox.DataContext = starData;
            STARTelemetryDataTypeTextBox.DataContext = starData;
            STARTelemetryDataCatalogNumTextBox.DataContext = starData;
            STARTelemetryCommandCounterTextBox.DataContext = starData;
            STARCANRightFrameCounterTextBox.DataContext = starData;
            STARCANWrongFrameCounterTextBox.DataContext = starData;
            STARLastExecuteCommandTextBox.DataContext = starData;
            STARQuaternionicQ1TextBox.DataContext = starData;
            STARQuaternionicQ2TextBox.DataContext = starData;
            STARQuaternionicQ3TextBox.DataContext = starData;
            STARQuaternionicQ4TextBox.DataContext = starData;
            STARInternelTimeTextBox.DataContext = starData;
            STARTemperatureTextBox.DataContext = starData;
            STARExposureValueTextBox.DataContext = starData;
            STARImageThresholdTextBox.DataContext = starData;
            STARBackgroundValueTextBox.DataContext = starData;
            STARInternelProcessFlagTextBox.DataContext = starData;
            STARInternelProcessSelfCheckResultTextBox.DataContext = starData;
            STARInternelParaMonitorTextBox.DataContext = starData;
            STARImageModeTextBox.DataContext = starData;
            STARExternelImageTransferSwitchTextBox.DataContext = starData;
            STARValidNagitiveStarNumTextBox.DataContext = starData;
            STARDataValidFlagTextBox.DataContext = starData;
            STARProductSerialNumTextBox.DataContext = starData;
            STARInternelSoftwareVersionTextBox.DataContext = starData;
            STARImageFrameNumTextBox.DataContext = starData;
            STARQuatFilterSwitchTextBox.DataContext = starData;
            STARFourStarThresholdTextBox.DataContext = starData;
            STARTrackThresholdTextBox.DataContext = starData;
            STARCheckSumTextBox.DataContext = starData;
        }

        /// <summary>
        /// 遥测徽章个数计数
        /// </summary>
        /// <param name="badgedControl"></param>
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            //若Badge==null，或者是取到的值为""时
            if (badgedControl.Badge == null || Object.Equals(badgedControl.Badge, ""))
            {
                // A null or empty badge is reset to 0 so that the int.Parse below gets a number;
                // any other non-numeric badge would make int.Parse throw.
                badgedControl.Badge = 0;
            }
            int NumberCount = int.Parse(badgedControl.Badge.ToString()) + 1;
            // Counts from 1 to 99, then clears. For example, 99 gives 100, which fails the test,
            // so the badge becomes null, and the next click treats null as 0 and shows 1.
            if (NumberCount < 100)
            {
                badgedControl.Badge = NumberCount;
            }
            else
            {
                badgedControl.Badge = null;
            }
        }

/// <summary>
/// 获取遥测数据
/// </summary>
/// <param name="sender"></param>
/// <param name="e"></param>
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // The badge update is queued on the UI thread without waiting, so the request frame is
            // sent right away.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                BadgeControl_Count(STARTelemetryBadge);
            }));
            // One payload byte 0xFF gives a 7-byte frame: two head bytes, length 0x00 0x03, code
            // 0x00, data 0xFF and checksum 0x00+0xFF = 0xFF.
            byte[] commandDataBytes = { 0xff };
            // Placeholder only; the builder replaces it through ref with an array sized to the
            // frame.
            byte[] commandSendBytes = { };
            uint commandSendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(GET_STAR_TELEMETRY_DATA, commandDataBytes, (uint)commandDataBytes.Length, ref commandSendBytes);
            CANProcess.Send_CAN_Data(3, 0x18, commandSendBytes, commandSendLength, "STAR-获取星敏的遥测数据");
        }

        /// <summary>
        /// 构造发送的数据
        /// </summary>
        /// <param name="commandCode"></param>
        /// <param name="commandDataBytes"></param>
        /// <param name="commandDataLength"></param>
        /// <param name="sendCommandBytes"></param>
        /// <returns></returns>
        public static uint Construct_STAR_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Layout is two head bytes, a two-byte big-endian length, the command code, the
            // payload and one checksum byte. The length field is totalLength - 4, which counts the
            // code, payload and checksum.
            uint totalLength = commandDataLength + 2 + 2 + 1 + 1;
            sendCommandBytes = new byte[totalLength];
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            sendCommandBytes[2] = (byte)((totalLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((totalLength - 4) & 0xFF);
            sendCommandBytes[4] = commandCode;
            // The checksum is an 8-bit sum of the code and payload bytes that wraps modulo 256.
            // For example, code 0x05 with data {0xFF} gives 0x104, stored as 0x04.
            byte check = commandCode;
            // With a null or empty payload the frame is 6 bytes and the checksum equals the code.
            // commandDataLength must not exceed the array length, or the copy indexes past its
            // end.
            if ((commandDataLength > 0) && (commandDataBytes != null))
            {
                for (int i = 0; i < commandDataLength; i++)
                {
                    check += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            sendCommandBytes[totalLength - 1] = check;
            return totalLength;
        }
        /// <summary>
        /// 接收到CAN数据做初步处理 
        /// 1-帧头判断
        /// 2-长度判断
        /// 3-异或校验
        /// </summary>
        /// <param name="receiveBytes"></param>
        /// <param name="receiveLength"></param>
        public void Receive_CAN_Data_STAR(byte[] receiveBytes, uint receiveLength) /*字符串数组传进的字符数组*/
        {
            // The lock is held only while appending. Parsing runs right after and takes the lock
            // again for each step, so other threads can append bytes between steps.
            mutex_CAN_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            // Parsing runs on whichever thread delivers the CAN bytes; all UI changes below go
            // through the Dispatcher.
            CAN_Data_Process_STAR();

        }

        /// <summary>
        /// 进一步进行解码处理
        /// </summary>
        public void CAN_Data_Process_STAR()
        {
            try
            {
                uint receive_Queue_CAN_Data_Length = 0;
                mutex_CAN_Data_Receive.WaitOne();
                receive_Queue_CAN_Data_Length = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();

                // Six bytes is the shortest possible frame (head 2, length 2, code 1, checksum 1),
                // so fewer bytes cannot hold a frame and are left for later.
                while (receive_Queue_CAN_Data_Length >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // All checks below read this copied snapshot; the queue itself changes only
                    // under the mutex.
                    byte[] allDataReceiveBytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // Resynchronise: a byte that cannot be the first head byte is dropped and the
                    // scan starts again one byte later.
                    if (allDataReceiveBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_CAN_Data_Length = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else if (allDataReceiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // The first head byte matched but the second did not, so drop the first.
                        // Drop the second too unless it equals the first head byte and could start
                        // a real frame. With head A,B and bytes A A B, one A is dropped and the
                        // next pass finds A B.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (allDataReceiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_CAN_Data_Length = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }

                    // Big-endian length of code, payload and checksum; the whole frame is this
                    // value plus 4 bytes.
                    uint dataLength = ((uint)allDataReceiveBytes[2] << 8) | ((uint)allDataReceiveBytes[3]);

                    // A length under 2 cannot hold both the code and the checksum, so the
                    // candidate head is dropped one byte at a time.
                    if (dataLength < 2)
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_CAN_Data_Length = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }

                    // The frame is not complete yet, so stop and keep the bytes queued until a
                    // later Receive_CAN_Data_STAR call adds the rest.
                    if ((dataLength + 4) > receive_Queue_CAN_Data_Length)
                    {
                        break;
                    }

                    byte commandCodeByte = allDataReceiveBytes[4];
                    byte actualCheck = commandCodeByte;
                    // Recomputes the 8-bit sum over the code and the dataLength-2 payload bytes.
                    // The received checksum is the frame's last byte, at index dataLength+3. For a
                    // 48-byte payload, dataLength is 50, the frame is 54 bytes and the checksum is
                    // at index 53.
                    for (int i = 0; i < dataLength - 2; i++) actualCheck += allDataReceiveBytes[5 + i];

                    // A frame whose checksum does not match is dropped without notice, because the
                    // dequeue below runs either way.
                    if (actualCheck == allDataReceiveBytes[dataLength + 3])
                    {
                        byte[] commandValidData = new byte[dataLength - 2];
                        Array.Copy(allDataReceiveBytes, 5, commandValidData, 0, dataLength - 2);

                        //进一步对协议进行判断，显示协议
                        DataDisplayAndSave_STAR(commandCodeByte, commandValidData, dataLength - 2);
                    }

                    // The whole frame is removed, whether it was valid or not; the length check
                    // above guarantees the queue holds at least dataLength+4 bytes.
                    mutex_CAN_Data_Receive.WaitOne();
                    for (int i = 0; i < (dataLength + 4); i++) receive_Queue_CAN_Data.Dequeue();
                    receive_Queue_CAN_Data_Length = (uint)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }
            }
            catch (Exception exc)
            {
                // Any exception from parsing or decoding is shown in a message box. The queue is
                // not cleared, so leftover bytes are parsed again on the next call.
                MetroDialogSettings commandMessageBoxSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exc.Message, commandMessageBoxSetting);
            }
        }

        /// <summary>
        /// 命令枚举
        /// </summary>
        /// <param name="commandCodeByte"></param>
        /// <param name="commandValidData"></param>
        /// <param name="dataLength"></param>
        private void DataDisplayAndSave_STAR(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {

            // Dispatches on the command code; codes other than telemetry fall through and are
            // ignored.
            switch (commandCodeByte)
            {
                case GET_STAR_TELEMETRY_DATA:
                    {
                        if (dataLength != TELEMETRY_DATA_RESPONSE_LENGTH)
                        {
                            // Leaves the switch for any payload other than 48 bytes, so the fixed
                            // indexes 0 to 47 below always stay in range.
                            break;
                        }
                        string selfcheckResult = "";
                        string internelParaMonitor = "";
                        string dataValidFlag = "";
                        string productSerialNum = "";
                        string internelSoftwareVersion = "";
                        //【0-1】对象数据长度
                        ushort dataLengthTelemetry = (ushort)((commandValidData[0] << 8) | commandValidData[1]);
                        //【2】对象数据类型
                        ushort dataType = (ushort)commandValidData[2];
                        //【3】遥测数据块编号
                        byte telemeteyDateCatalogNum = commandValidData[3];
                        //【4】上传的遥测命令计数
                        ushort telemetryCommandCounter = (ushort)commandValidData[4];
                        //【5】CAN接收合法帧计数
                        ushort rightFrameCounterCAN = (ushort)commandValidData[5];
                        //【6】CAN接收非法帧计数
                        ushort wrongFrameCounterCAN = (ushort)commandValidData[6];
                        //【7】最后一条执行的遥控命令
                        ushort lastExecuteCommand = (ushort)commandValidData[7];
                        //【8-11】四元素的Q1分量
                        int quatQ1 = (commandValidData[8] << 24) | (commandValidData[9] << 16) | (commandValidData[10] << 8) | (commandValidData[11]);
                        //【12-15】四元素的Q2分量
                        int quatQ2 = (commandValidData[12] << 24) | (commandValidData[13] << 16) | (commandValidData[14] << 8) | (commandValidData[15]);
                        //【16-19】四元素的Q3分量
                        int quatQ3 = (commandValidData[16] << 24) | (commandValidData[17] << 16) | (commandValidData[18] << 8) | (commandValidData[19]);
                        //【20-23】四元素的Q4分量
                        int quatQ4 = (commandValidData[20] << 24) | (commandValidData[21] << 16) | (commandValidData[22] << 8) | (commandValidData[23]);
                        //【24-27】内部时间-秒
                        int starSecond = (commandValidData[24] << 24) | (commandValidData[25] << 16) | (commandValidData[26] << 8) | (commandValidData[27]);
                        //【28-30】内部时间计数
                        int starCounter = (commandValidData[28] << 16) | (commandValidData[29] << 8) | (commandValidData[30]);
                        //计算实际内部时间
                        double starInternelTime = starSecond + starCounter * 0.000040960;
                        //【31】当前采样温度
                        short temperature = (short)commandValidData[31];
                        //【32】星敏当前测量的曝光值
                        ushort imageExposureValue = (ushort)commandValidData[32];
                        //【33】图像阈值-当前使用的图像阈值（自适应阈值）
                        ushort imageThreshold = (ushort)commandValidData[33];
                        //【34】背景值-Q19.0格式的背景辐射强度数值，表示星图背景值
                        ushort backgroundValue = (ushort)commandValidData[34];
                        //【35】-D0～D3是计算过程标记-D4是CMOS校验结果-D5是FPGA状态
                        ushort internelProcessFlag = (ushort)(commandValidData[35] & 0x0F);
                        // The values above are raw: each quaternion component is a big-endian
                        // 32-bit int whose sign comes from the top bit of its first byte. The time
                        // is seconds plus counter × 40.96 µs, so counter 25000 adds 1.024 s. Here
                        // bits 4 and 5 of byte 35 become text; 0x10 gives CMOS error, FPGA normal
                        // and process flag 0.
                        if (((commandValidData[35] >> 4) & 0x01) == 1)
                        {
                            selfcheckResult += "CMOS检验" + "错误" + ",";
                        }
                        else
                        {
                            selfcheckResult += "CMOS检验" + "正常" + ",";
                        }
                        // The FPGA phrase ends the self-check text, so it has no trailing comma.
                        if (((commandValidData[35] >> 5) & 0x01) == 1)
                        {
                            selfcheckResult += "FPGA" + "错误";
                        }
                        else
                        {
                            selfcheckResult += "FPGA" + "正常";
                        }
                        //【36】-D0～D5是当前星数-D6～D7为当前工作模式
                        //当前星数
                        internelParaMonitor = "星数：" + (commandValidData[36] & 0x3F) + ",";
                        //工作模式
                        internelParaMonitor += "工作模式：" + (((commandValidData[36] >> 6) & 0x03));
                        //【37】-D1～D4图像判断结果-D0是图像传输开关
                        //图像判断结果
                        ushort imageMode = (ushort)((commandValidData[37] >> 1) & 0x0F);
                        // Bit 0 of byte 37 is the transfer switch, bits 1 to 4 are the image mode
                        // and bits 5 to 7 are the star count. For 0xA3 these give switch 1, mode 1
                        // and count 5.
                        ushort externelImageTransferSwitch = (ushort)(commandValidData[37] & 0x01);
                        ushort validNagitiveStarNum = (ushort)((commandValidData[37] >> 5) & 0x07);
                        //【38】-D0是姿态数据有效性标记-D1～D7是星数
                        if ((commandValidData[38] & 0x01) == 1)
                        {
                            // Bit 0 of byte 38 marks the attitude data valid or invalid, and the
                            // other seven bits are a star count. For example, 0x0B reads as valid
                            // with 5 stars.
                            dataValidFlag += "姿态数据" + "有效" + ",";
                        }
                        else
                        {
                            dataValidFlag += "姿态数据" + "无效" + ",";
                        }
                        dataValidFlag += "星数:" + ((commandValidData[38] >> 1) & 0x7F);

                        //【39】-低4位是产品序列号-高4位是内部软件的版本
                        //产品序列号内部软件版本
                        productSerialNum = (commandValidData[39] & 0x0F).ToString("X");
                        // Each nibble of byte 39 is formatted as one hex digit; 0x3A gives serial
                        // "A" and version "3".
                        internelSoftwareVersion = ((commandValidData[39] >> 4) & 0x0F).ToString("X");
                        //【40-43】当前图像的帧编号
                        uint imageFrameNum = (((uint)commandValidData[40] << 24) | ((uint)commandValidData[41] << 16) | ((uint)commandValidData[42] << 8) | ((uint)commandValidData[43]));
                        //【44】四元素滤波开关
                        ushort quatFilterSwitch = (ushort)commandValidData[44];
                        //【45】内部参数－四星识别的阈值
                        ushort fourStarThreshold = (ushort)commandValidData[45];
                        //【46】内部参数－跟踪阈值
                        ushort trackThreshold = (ushort)commandValidData[46];
                        //【47】异或和
                        string checkSum = "0x" + commandValidData[47].ToString("X");

                        // All decoding happens on the receiving thread. Only the property
                        // assignments and the save start run on the UI thread, and the closure
                        // captures this frame's local values.
                        this.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            starData.DataLength = dataLengthTelemetry;
                            starData.DataType = dataType;
                            starData.TelemeteyDateCatalogNum = telemeteyDateCatalogNum;
                            starData.TelemetryCommandCounter = telemetryCommandCounter;
                            starData.RightFrameCounterCAN = rightFrameCounterCAN;
                            starData.WrongFrameCounterCAN = wrongFrameCounterCAN;
                            starData.LastExecuteCommand = lastExecuteCommand;
                            starData.QuatQ1 = quatQ1;
                            starData.QuatQ2 = quatQ2;
                            starData.QuatQ3 = quatQ3;
                            starData.QuatQ4 = quatQ4;
                            starData.StarInternelTime = starInternelTime;
                            starData.Temperature = temperature;
                            starData.ImageExposureValue = imageExposureValue;
                            starData.ImageThreshold = imageThreshold;
                            starData.BackgroundValue = backgroundValue;
                            starData.InternelProcessFlag = internelProcessFlag;
                            starData.SelfcheckResult = selfcheckResult;
                            starData.InternelParaMonitor = internelParaMonitor;
                            starData.ImageMode = imageMode;
                            starData.ExternelImageTransferSwitch = externelImageTransferSwitch;
                            starData.ValidNagitiveStarNum = validNagitiveStarNum;
                            starData.DataValidFlag = dataValidFlag;
                            starData.ProductSerialNum = productSerialNum;
                            starData.InternelSoftwareVersion = internelSoftwareVersion;
                            starData.ImageFrameNum = imageFrameNum;
                            starData.QuatFilterSwitch = quatFilterSwitch;
                            starData.FourStarThreshold = fourStarThreshold;
                            starData.TrackThreshold = trackThreshold;
                            starData.CheckSum = checkSum;

                            // The save thread receives the shared starData object once the values
                            // above have been applied.
                            Thread SaveSTARTelemetryDataThread = new Thread(new ParameterizedThreadStart(MainWindow.thisMainWindow.SaveSTARDecodeData.SaveSTARTelemetryToFile))
                            {
                                IsBackground = true
                            };
                            // A background thread does not keep the process alive when the
                            // application exits.
                            SaveSTARTelemetryDataThread.Start(starData);
                        }));

                        break;
                    }
            }
        }



        /// <summary>
        /// 获取遥控命令类型
        /// </summary>
        /// <param name="commandCode"></param>
        /// <returns></returns>
        public static CommandType GetCommandType(byte commandCode)
        {
            // Any code other than the telemetry and telecommand codes is reported as
            // UnvalidCommand.
            CommandType ct = CommandType.UnvalidCommand;
            if (commandCode == GET_STAR_TELEMETRY_DATA)
            {
                ct = CommandType.TelemetryCommand;
            }
            else if (commandCode == STAR_TELECOMMAND)
            {
                ct = CommandType.TelecontrolCommand;
            }
            return ct;
        }

        /// <summary>
        /// 解码命令枚举
        /// </summary>
        /// <param name="commandCodeID"></param>
        /// <returns></returns>
        public static string GetSTARCommandNameString(byte commandCodeID)
        {
            // Codes not listed return an empty string, not null.
            string starCommandNameStr = "";
            switch (commandCodeID)
            {
                case GET_STAR_TELEMETRY_DATA:
                    {
                        starCommandNameStr = "获取星敏遥测数据"; break;
                    }
                case SET_WORK_MODE:
                    {
                        starCommandNameStr = "设置星敏工作模式"; break;
                    }
                case SET_QUAT_FILTER_SWITCH:
                    {
                        starCommandNameStr = "设置四元素滤波"; break;
                    }
                case SET_VALID_NEGI_STAR_NUM:
                    {
                        starCommandNameStr = "设置有效导航星数"; break;
                    }
                case SET_EXPOSURE_TIME:
                    {
                        starCommandNameStr = "设置曝光时间"; break;
                    }
                case SET_IMAGE_FIXED_THRESHOLD:
                    {
                        starCommandNameStr = "指定图像固定阈值"; break;
                    }
                case SET_SECOND_INTEGER_CALI:
                    {
                        starCommandNameStr = "秒整数校准"; break;
                    }
                case RESET_STAR:
                    {
                        starCommandNameStr = "系统复位"; break;
                    }
            }
            return starCommandNameStr;
        }

    }
}
