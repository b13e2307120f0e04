/*
 * Builds and sends a telemetry request to the receiver over CAN, and turns the byte stream that
 * comes back into decoded values shown in the bound text boxes. The button handler frames a
 * command with Construct_Occu_Rec_Send_Command_CAN_Channel and hands it to
 * CANProcess.Send_CAN_Data on channel 3. Incoming bytes arrive through Receive_CAN_Data_Occu_Rec,
 * which appends them to a queue under a mutex and then runs CAN_Data_Process_Occu_Rec. That parser
 * looks for frames laid out as a two-byte header, a big-endian length, a command code, a payload
 * and an additive checksum. Each valid frame goes to DataDisplayAndSave_Occu_Rec, which decodes a
 * 230-byte telemetry payload into occuRecData and writes it to a file on a background thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using ALMENEX.DataClass.SaveDatatoFiles;
using SaveDatatoFiles = ALMENEX.DataClass.SaveDatatoFiles;
using ALMENEX.DataClass;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.FlyoutWindows;


namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// OccuReceiverView.xaml 的交互逻辑
    /// </summary>
    public partial class OccuReceiverView : UserControl
    {
        /// <summary>
        /// Single data object that every display control below uses as its DataContext; decoding a
        /// telemetry frame writes into it, and the same field is handed to the file-saving thread.
        /// </summary>
        public OccuReceiverData occuRecData = new OccuReceiverData();

        // 数据保存
        public SaveDatatoFiles.SaveOccuRecDecodeDataToFile SaveOccuRecDecodeData;

        // CAN 协议指令
        #region 
        /// <summary> 获取掩星接收机遥测数据 </summary>
        public const byte GET_OCCU_RECEIVER_TELEMETRY_DATA = 0x01;
        /// <summary> 掩星接收机复位 </summary>
        public const byte RECEIVER_RESET = 0x03;
        /// <summary> 轨道确定块测量通道循环开启 </summary>
        public const byte ORBIT_DETERMING_OPEN = 0x04;
        /// <summary> 轨道确定块测量通道循环关闭 </summary>
        public const byte ORBIT_DETERMING_CLOSE = 0x05;
        /// <summary> 原始遥测数据上传开启 </summary>
        public const byte ORIGINAL_TELEMETRY_MEM_START = 0x06;
        /// <summary> 原始遥测数据上传关闭 </summary>
        public const byte ORIGINAL_TELEMETRY_MEM_END = 0x07;
        /// <summary> GPS大气开环测量通道码跟踪锁上 </summary>
        public const byte GPS_ATMO_OPEN_LOOP_CHANNEL_OPEN = 0x08;
        /// <summary> GPS大气开环测量通道码跟踪锁丢失 </summary>
        public const byte GPS_ATMO_OPEN_LOOP_CHANNEL_CLOSE = 0x09;
        /// <summary> 北斗大气开环测量通道码跟踪锁上 </summary>
        public const byte BDS_ATMO_OPEN_LOOP_CHANNEL_OPEN = 0x0A;
        /// <summary> 北斗大气开环测量通道码跟踪锁丢失 </summary>
        public const byte BDS_ATMO_OPEN_LOOP_CHANNEL_CLOSE = 0x0B;
        /// <summary> 正常工作模式 </summary>
        public const byte SWITCH_NORMAL_WORKMODE = 0x0C;
        /// <summary> 数据传输工作模式 </summary>
        public const byte SWITCH_DATA_TRANSFER_WORKMODE = 0x0D;
        /// <summary> 删除FLASH前4MB数据 </summary>
        public const byte FLASH_DATA_DELETE = 0x0E;
        /// <summary> 其它注入标志强制从正常转为数传模式 </summary>
        public const byte FLASH_BAD_BANK_UPDATE = 0x0F;
        /// <summary> 强制正常工作模式 </summary>
        public const byte FORCE_SWITCH_NORMAL_WORKMODE = 0x10;
        /// <summary> 强制数据传输工作模式 </summary>
        public const byte FORCE_SWITCH_DATA_TRANSFER_WORKMODE = 0x11;
        /// <summary> 数传终止 </summary>
        public const byte DATA_TRANSFER_END = 0x12;
        /// <summary> 预留 </summary>
        public const byte RESERVED = 0x13;
        #endregion

        /// <summary>
        /// Exact payload size, with command code and checksum already stripped, that a telemetry
        /// reply must have to be decoded; a payload of any other size is dropped without notice.
        /// </summary>
        public const UInt16 TELEMETRY_DATA_RESPONSE_LENGTH = 230;
        // 掩星接收机主页面构造函数 
        public OccuReceiverView()
        {
            // Must run before the DataContext assignments below, because it creates the named
            // controls; before this call those fields are still null.
            InitializeComponent();

            //界面数据绑定的时候是绑定值0 给0的时候还是以430处理 
            //920数据则绑定值1 给1协议以920通信
            occuRecData.ProtocalSelect = 1;

            // Created once and reused for every telemetry frame saved by
            // DataDisplayAndSave_Occu_Rec.
            SaveOccuRecDecodeData = new SaveDatatoFiles.SaveOccuRecDecodeDataToFile();

            // 从掩星接收机数据读取数据
            OccuRecLocationStatusAndMarkTextBox.DataContext = this.occuRecData;
            // Each control gets its DataContext set one by one, and this code sets no DataContext
            // on the UserControl itself, so a control added to the XAML with a binding to this
            // data needs its own line here too.
            OccuRecAvailableStarNumberTextBox.DataContext = this.occuRecData;
            OccuRecCalendarRefWeekTextBox.DataContext = this.occuRecData;
            OccuRecUTCCumulativeSecondsTextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState1TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState2TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState3TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState4TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState5TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState6TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState7TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState8TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState9TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState10TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState11TextBox.DataContext = this.occuRecData;
            OccuRecReserved1TextBox.DataContext = this.occuRecData;
            OccuRecLocationStatusAndMark1TextBox.DataContext = this.occuRecData;
            OccuRecAvailableStarNumber1TextBox.DataContext = this.occuRecData;
            OccuRecCalendarRefWeek1TextBox.DataContext = this.occuRecData;
            OccuRecUTCCumulativeSeconds1TextBox.DataContext = this.occuRecData;
            OccuRecTicCounterTextBox.DataContext = this.occuRecData;
            OccuRecClockCorrectionTextBox.DataContext = this.occuRecData;
            OccuRecClockDriftTextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState12TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState13TextBox.DataContext = this.occuRecData;
            OccuRecUserSignalAxisPositionOverCounterTextBox.DataContext = this.occuRecData;
            OccuRecUserSpeedOverrunCounterTextBox.DataContext = this.occuRecData;
            OccuRecGDOPGreaterThan1000CounterTextBox.DataContext = this.occuRecData;
            OccuRecLeastSquareAnomalyReturnCountTextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState14TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState15TextBox.DataContext = this.occuRecData;
            OccuRecNonlocalizedTimeoutCounterTextBox.DataContext = this.occuRecData;
            OccuRecNonLocationReasonsTextBox.DataContext = this.occuRecData;
            OccuRecGPSTimeOverrunCounterTextBox.DataContext = this.occuRecData;
            OccuRecLeastSquareAnomalyReturnCounter1TextBox.DataContext = this.occuRecData;
            OccuRecNavigation12ChannelsEliminationReasonsTextBox.DataContext = this.occuRecData;
            OccuRecPositionModuleWriteCalendarParameterTextBox.DataContext = this.occuRecData;
            OccuRecPositionModulePredictionAsteriskTextBox.DataContext = this.occuRecData;
            OccuRecOtherErrorReasonsTextBox.DataContext = this.occuRecData;
            OccuRecPositionModuleInjectionLengthTextBox.DataContext = this.occuRecData;
            OccuRecVersionNumberTextBox.DataContext = this.occuRecData;
            OccuRecUpperInjectionStateTextBox.DataContext = this.occuRecData;
            OccuRecGDOPNumberTextBox.DataContext = this.occuRecData;
            OccuRecMaxSNRTextBox.DataContext = this.occuRecData;
            OccuRecUpperInjectionLableTextBox.DataContext = this.occuRecData;
            OccuRecCANCommunStatusBox.DataContext = this.occuRecData;
            OccuRecABusResetNumberTextBox.DataContext = this.occuRecData;
            OccuRecABusResetReasonsTextBox.DataContext = this.occuRecData;
            OccuRecRerserved2TextBox.DataContext = this.occuRecData;
            OccuRecRerserved3TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState16TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState17TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState18TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState19TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState20TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState21TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState22TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState23TextBox.DataContext = this.occuRecData;
            OccuRecGPSChannelConfigurationTextBox.DataContext = this.occuRecData;
            OccuRecBDSChannelConfigurationTextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState24TextBox.DataContext = this.occuRecData;
            OccuRecNavigationBeidouRemoveReasonTextBox.DataContext = this.occuRecData;
            OccuRecNavigationVersionBeidouForecastAsteriskTextBox.DataContext = this.occuRecData;
            OccuRecSystemErrorCodeTextBox.DataContext = this.occuRecData;
            OccuRecDataFlashUpdateFlagTextBox.DataContext = this.occuRecData;
            OccuRecDataFlashUpdateTypeTextBox.DataContext = this.occuRecData;
            OccuRecLocationStatusAndMark2TextBox.DataContext = this.occuRecData;
            OccuRecCapturedSatelliteNumberTextBox.DataContext = this.occuRecData;
            OccuRecAvailableSatelliteNumberTextBox.DataContext = this.occuRecData;
            OccuRecRerserved4TextBox.DataContext = this.occuRecData;
            OccuRecGPSWeekTextBox.DataContext = this.occuRecData;
            OccuRecGPSWeekSecondsTextBox.DataContext = this.occuRecData;
            OccuRecWeekMillisecondsTextBox.DataContext = this.occuRecData;
            OccuRecGPSMaxSNRTextBox.DataContext = this.occuRecData;
            OccuRecBDSMaxSNRTextBox.DataContext = this.occuRecData;
            OccuRecClockCorrection1TextBox.DataContext = this.occuRecData;
            OccuRecClockDrift1TextBox.DataContext = this.occuRecData;
            OccuRecPositionXTextBox.DataContext = this.occuRecData;
            OccuRecPositionYTextBox.DataContext = this.occuRecData;
            OccuRecPositionZTextBox.DataContext = this.occuRecData;
            OccuRecSpeedXTextBox.DataContext = this.occuRecData;
            OccuRecSpeedYTextBox.DataContext = this.occuRecData;
            OccuRecSpeedZTextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState25TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState26TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState27TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState28TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState29TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState30TextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState31TextBox.DataContext = this.occuRecData;
            OccuRecFlashReadDataAddrTextBox.DataContext = this.occuRecData;
            OccuRecKernel0SystemStateCodeTextBox.DataContext = this.occuRecData;
            OccuRecKernel1SystemStateCodeTextBox.DataContext = this.occuRecData;
            OccuRecCMDCounterANDKernelCommunStatusTextBox.DataContext = this.occuRecData;
            OccuRecCurrentMonitoringStatusTextBox.DataContext = this.occuRecData;
            OccuRecVoltageMonitoringStatusTextBox.DataContext = this.occuRecData;
            OccuRecTemperatureMonitoringStatusTextBox.DataContext = this.occuRecData;
            OccuRecMonitoringState29_1TextBox.DataContext = this.occuRecData;
            OccuRecGPSDirectStarTrackingBitmapTextBox.DataContext = this.occuRecData;
            OccuRecBDSDirectStarTrackingBitmapTextBox.DataContext = this.occuRecData;
            // The protocol combo box is bound to the same object, so changing it changes
            // ProtocalSelect, which picks the command code and message ID used by
            // Get_Telemetry_Data_Click.
            OccuRecProtocalSelectComboBox.DataContext = this.occuRecData;

        }

        // Badge加一
        void BadgeControl_Count(Badged badgedControl)
        {
            // A missing or empty badge counts as 0, so the first click shows 1.
            if (badgedControl.Badge == null
                || badgedControl.Badge.Equals(""))
            {
                badgedControl.Badge = 0;
            }
            // int.Parse throws if the badge holds text that is not a whole number.
            int temp = int.Parse(badgedControl.Badge.ToString()) + 1;
            // The count runs from 1 to 99. At 99 the next click gives 100, so the badge is cleared
            // to null, and the click after that starts again at 1.
            badgedControl.Badge = (temp < 100) ? temp : (object)null;
        }
        // 获取遥测数据的按键
        #region
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the badge update on the UI thread and returns at once, so the
            // update may run after the CAN send below.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(this.OccuRecTelemetryBadge);
            }));

            // Send CAN Data
            byte[] send_CAN_Data = new byte[1];
            // The request has no payload. The one-byte buffer is never read because the length
            // passed is 0, and the built frame is 6 bytes long.
            byte[] commandAllBytes = new byte[0];
            uint send_CAN_Data_Length = 0;
            uint command_Send_Length = 0;

            send_CAN_Data_Length = 0;
            byte commandCode = 0x00;
            byte messageID = 0x00;

            // A ProtocalSelect of 0 sends code 0x77 with message ID 'h'. Any other value sends
            // 0x01 with 'u'. DataDisplayAndSave_Occu_Rec decodes only replies whose command code
            // is 0x01.
            if (occuRecData.ProtocalSelect == 0)
            {
                commandCode = 0x77;
                messageID = (byte)'h';
            }
            else
            {
                commandCode = GET_OCCU_RECEIVER_TELEMETRY_DATA;
                messageID = (byte)'u';
            }


            // The frame is built first so that its exact length can be passed to the send call
            // along with the bytes.
            command_Send_Length = Construct_Occu_Rec_Send_Command_CAN_Channel(commandCode, send_CAN_Data, send_CAN_Data_Length, ref commandAllBytes);
            // Channel 3 and the message ID travel beside the framed bytes. The text is a label
            // passed to CANProcess.Send_CAN_Data.
            CANProcess.Send_CAN_Data(3, messageID, commandAllBytes, command_Send_Length, "OCCU-获取掩星的遥测数据");

        }
        #endregion

        // CAN 协议构建函数
        public static UInt32 Construct_Occu_Rec_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, UInt32 commandDataLength, ref byte[] sendCommandBytes)
        {
            // 可发送的命令总长度 = 帧头所占的长度(2字节) + 长度位所占的长度(2字节) + 命令码所占的长度(1字节) + 和校验所占的长度(1字节) + 载荷包数据的长度
            UInt32 sendCommandLength = 2 + 2 + 1 + 1 + commandDataLength;
            // 构建可发送的命令
            sendCommandBytes = new byte[sendCommandLength];

            // 存储帧头
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            // Both header bytes come from CANProcess.FRAME_HEAD_DATA_FIELD, the same pair the
            // receive parser checks for.
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // 存储长度位
            sendCommandBytes[2] = (byte)((sendCommandLength - 4) >> 8);
            // The length field counts the bytes after itself: command code, payload and checksum.
            // It is written big-endian. With an empty payload the total is 6 bytes and the field
            // is 00 02.
            sendCommandBytes[3] = (byte)((sendCommandLength - 4) & 0xFF);
            // 存储命令码
            sendCommandBytes[4] = commandCode;
            // 计算方式
            byte validCodeTemp = commandCode;

            // With no payload the checksum is just the command code. Code 0x01 therefore gives the
            // frame header, 00 02, 01, 01.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (UInt16 i = 0; i < commandDataLength; i++)
                {
                    // 计算和校验码的方式
                    validCodeTemp = (byte)(validCodeTemp + commandDataBytes[i]);
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            // 存储和校验码
            sendCommandBytes[sendCommandLength - 1] = validCodeTemp;

            // Equals the length of the array just allocated, so the caller can use either one.
            return sendCommandLength;
        }

        /// <summary>
        /// 接收到CAN数据的响应函数
        /// 存放到CAN数据队列
        /// 调用CAN数据处理函数
        /// </summary>
        #region CAN_data_receive and process
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Holds raw bytes between calls, so that a frame split over several CAN deliveries can be
        /// put back together. The mutex guarding it is static, so all instances share it, while
        /// each instance has its own queue.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();
        // 接收到CAN数据的响应函数
        /***************************类型转换*********************************/
        /**** receiveBytes byte数组****/
        /**** receiveLength UInt32 ****/
        /**uint 适用后续涉及到数组操作时的效率优化**/
        public void Receive_CAN_Data_Occu_Rec(byte[] receiveBytes, UInt32 receiveLength)
        {
            // Only the enqueue runs under the mutex. Parsing runs afterwards on the caller's
            // thread and takes the mutex again for each step that touches the queue.
            mutex_CAN_Data_Receive.WaitOne();

            // CAN数据入队列
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }

            mutex_CAN_Data_Receive.ReleaseMutex();
            // 调用CAN数据处理函数
            CAN_Data_Process_Occu_Rec();
        }

        /// <summary>
        /// Scans the queue from the front, one frame at a time. It drops bytes until a header lines
        /// up, waits when a frame is incomplete, and removes each complete frame once it has been
        /// checked.
        /// </summary>
        public void CAN_Data_Process_Occu_Rec()
        {
            // Byte count snapshot that drives the loop. It is refreshed after each removal from
            // the queue.
            UInt32 QueueTemp_1 = 0;

            mutex_CAN_Data_Receive.WaitOne();
            // Six bytes is the smallest possible frame: header, length, code and checksum.
            QueueTemp_1 = (UInt32)receive_Queue_CAN_Data.Count;
            mutex_CAN_Data_Receive.ReleaseMutex();

            try
            {
                // 当队列中至少有一包CAN数据没被解析 //循环处理队列里的多个CAN数据包
                while (QueueTemp_1 >= (2 + 2 + 1 + 1)) // 消息结构体，包头(2byte), 载荷长度(2byte), 包数据, 检验和(1byte)
                {
                    // The whole queue is copied each time round, so the checks below read a stable
                    // array while other calls may keep adding to the queue.
                    mutex_CAN_Data_Receive.WaitOne();
                    // 将队列数据拷贝进数组 //不直接用这个队列打包原因是方便后续sendback数据处理和其他分解函数调用
                    byte[] queue_to_Byte_Temp = new byte[receive_Queue_CAN_Data.Count];
                    queue_to_Byte_Temp = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // 确保开头是正确的帧头 0x55 0xAA
                    if (queue_to_Byte_Temp[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        // If the first byte cannot start a header, one byte is discarded and the
                        // scan retries, so the stream resynchronises one byte at a time.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();  // 同时释放对应的资源
                        QueueTemp_1 = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    if (queue_to_Byte_Temp[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // When the first header byte matches but the second does not, the first
                        // byte is dropped, and the second too unless it can start a header.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();  // 同时释放对应的资源
                        if (queue_to_Byte_Temp[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();  // 同时释放对应的资源
                        QueueTemp_1 = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }

                    // Big-endian content length. A telemetry reply carries 00 E8, which is 232:
                    // 230 payload bytes plus the code and checksum bytes.
                    UInt32 contentLength = (UInt32)((queue_to_Byte_Temp[2] << 8) | (queue_to_Byte_Temp[3]));

                    // 长度至少包含命令码和校验码 否则丢弃帧头继续查找
                    if (contentLength < 2)
                    {
                        // Only the first header byte is dropped. The next pass then sees the old
                        // second header byte at the front and resynchronises from there.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        QueueTemp_1 = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }

                    // 如果可以解析的一包数据长度不够 停下判断等到余下的数据添加进队列
                    if (contentLength + 4 > QueueTemp_1) //为（dataLength + 两帧头 + 2size + 和校验）
                    {
                        // The frame is incomplete. It needs contentLength + 4 bytes, which is 236
                        // for telemetry. Nothing is removed, and the next call to
                        // Receive_CAN_Data_Occu_Rec parses it again from the header.
                        break;
                    }
                    // The command code sits right after the length field and starts the checksum
                    // sum, the same way as in Construct_Occu_Rec_Send_Command_CAN_Channel.
                    byte commandCode = queue_to_Byte_Temp[4];

                    byte validVerify = commandCode;
                    // Sums the contentLength - 2 payload bytes. The byte compared against the sum,
                    // at index contentLength + 3, is the last byte of the frame.
                    for (int i = 0; i < contentLength - 2; i++)//解析和校验码应该由第二个字节开始 
                        validVerify = (byte)(validVerify + queue_to_Byte_Temp[5 + i]);

                    // 若校验成功 进行帧处理
                    if (validVerify == queue_to_Byte_Temp[contentLength + 3])
                    {
                        // The copied payload leaves out the command code and checksum, so its
                        // length is what DataDisplayAndSave_Occu_Rec compares with 230.
                        byte[] commandValidData = new byte[contentLength - 2];
                        Array.Copy(queue_to_Byte_Temp, 5, commandValidData, 0, contentLength - 2);
                        // Decoding runs on this same thread, before the frame is taken off the
                        // queue.
                        DataDisplayAndSave_Occu_Rec(commandCode, commandValidData, contentLength - 2);

                    }

                    // 处理了一包CAN数据后 从接收CAN数据队列中删除处理过的 4+SIZE 为一包CAN数据 
                    mutex_CAN_Data_Receive.WaitOne();
                    // The whole frame is removed whether or not the checksum matched. A frame with
                    // a bad checksum is thrown away in one step instead of being searched byte by
                    // byte for a header.
                    for (UInt32 i = 0; i < contentLength + 4; i++)
                        receive_Queue_CAN_Data.Dequeue();
                    QueueTemp_1 = (UInt32)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }
            }
            catch (Exception Error)
            {
                // Any exception while parsing or decoding ends the loop and shows its message in a
                // dialog on the main window. Bytes still in the queue stay there for the next
                // call.
                MetroDialogSettings midalNoteToUser = new MetroDialogSettings();
                midalNoteToUser.AffirmativeButtonText = "OK";

                midalNoteToUser.ColorScheme = MetroDialogColorScheme.Theme;

                (MainWindow.thisMainWindow as MainWindow).ShowMetroMessageBox("错误", Error.Message, midalNoteToUser);

            }
        }

        // 数据解析
        public void DataDisplayAndSave_Occu_Rec(byte commandCodeByte, byte[] commandValidData, UInt32 dataLength)
        {
            // Only the telemetry command code is handled. Frames with any other code pass the
            // checksum and are then ignored.
            switch (commandCodeByte)
            {
                case GET_OCCU_RECEIVER_TELEMETRY_DATA:
                    // The payload must be exactly TELEMETRY_DATA_RESPONSE_LENGTH bytes; a shorter
                    // or longer one is skipped without decoding or saving.
                    if (dataLength == TELEMETRY_DATA_RESPONSE_LENGTH)
                    {
                        // Fills the bound data object from the payload, which is what the text
                        // boxes display.
                        occuRecData.Calculate_Occu_Rec_Telemetry(commandValidData);

                        // A new thread for each frame writes the file, so the parsing loop does
                        // not wait on the disk.
                        Thread saveRecTelemetrythreads = new Thread(SaveOccuRecDecodeData.SaveTelemetryToFile);
                        // A background thread does not keep the process alive when the application
                        // exits.
                        saveRecTelemetrythreads.IsBackground = true;
                        // The data object is passed as the thread's start parameter, which is how
                        // SaveTelemetryToFile gets the values it writes.
                        saveRecTelemetrythreads.Start(this.occuRecData);
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion

    }
}
