/*
 * Turns CAN traffic to and from an X-Band transmitter and receiver into on-screen telemetry, saved
 * files and outgoing command frames. Bytes arriving at CAN address 92 go into the transmitter
 * queue and bytes at 93 into the receiver queue, and each queue is then parsed at once on the
 * calling thread. The parser finds a header, reads the length, checks a one-byte additive checksum
 * and hands good frames to a dispatcher. That dispatcher updates the shared xbandData object and
 * starts background threads to save the results. Button handlers go the other way: they build a
 * frame with the same layout and send it through CANProcess.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Shapes = System.Windows.Shapes;

using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;

using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ControlzEx;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// XBandView.xaml 的交互逻辑
    /// </summary>
    public partial class XBandView : UserControl
    {
        #region X-Band数传参数
        /// <summary>
        /// One instance shared by every bound text box and by the save threads. The receive path
        /// updates it and then hands it to the file writers.
        /// </summary>
        public XBandData xbandData = new XBandData();                                       //X-Band数传自定义数据类型变量
        /// <summary>
        /// Static, so one lock serves both queues and every instance of this view. It guards each
        /// enqueue, snapshot and dequeue, and it is released between those steps rather than held
        /// for a whole parse.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();                          //互斥变量，CAN接收消息队列采用互斥变量，目的是确保入队出队时的数据一致性
        /// <summary>
        /// Raw bytes from address 92, which may hold partial or several frames. Bytes stay here
        /// across calls until a complete frame can be parsed or a bad one is discarded.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data_XBAND_T = new Queue<byte>();             //X-Band数传发射机的CAN接收消息队列
        /// <summary>
        /// Raw bytes from address 93, parsed the same way as the transmitter queue but dispatched
        /// to the receiver handler.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data_XBAND_R = new Queue<byte>();             //X-Band数传接收机的CAN接收消息队列      
        #endregion
        #region X-Band数传遥迥和遥控指令定义
        /// <summary>
        /// Shares the value 0x00 with the receiver telemetry code. The two are told apart only by
        /// CAN address and by which queue and dispatcher handle the frame.
        /// </summary>
        public const byte   GET_TELEMETRY_DATA_XBAND_T            = 0x00;                                   //获取遥测遥测数据
        /// <summary>
        /// Counts only the data field, without the code and checksum bytes. A valid reply therefore
        /// carries 19 in its length field and is 23 bytes on the wire.
        /// </summary>
        public const byte   TELEMETRY_DATA_XBAND_T_RESPONSE_LENGTH = 17;                                     //回读遥测指令长度，17字节
        public const byte   GET_TELEMETRY_DATA_XBAND_R            = 0x00;                                   //获取遥测遥测数据
        /// <summary>
        /// Decimal 36 is 0x24, which sits just past the receiver telecontrol range 0x20–0x23. This
        /// keeps it a telemetry code in GetCommandType_XBAND_R.
        /// </summary>
        public const byte   GET_INJECT_DATA_XBAND_R               = 36;                                     //数据注入指令输出
        public const byte   GET_INJECT_PROGRAM_DATA_XBAND_R       = 37;                                     //程序注入指令输出
        /// <summary>
        /// A 10-byte data field means a length field of 12 and a 16-byte frame in total.
        /// </summary>
        public const byte   TELEMETRY_DATA_XBAND_R_RESPONSE_LENGTH = 10;                                     //回读遥测指令长度，10字节
        /// <summary>
        /// Declared as uint like the next constant, which needs more than a byte to hold 1018. A
        /// 250-byte field gives a length of 252 and a 256-byte frame.
        /// </summary>
        public const uint   INJECT_DATA_XBAND_R_RESPONSE_LENGTH   = 250;                                     //数据注入指令输出长度，250字节
        /// <summary>
        /// A 1018-byte field gives a length field of 1020 and a 1024-byte frame. The two-byte
        /// length field can hold this, the one-byte constants above cannot.
        /// </summary>
        public const uint   INJECT_PROGRAM_XBAND_R_RESPONSE_LENGTH = 1018;                                    //程序注入指令输出长度，1018字节
        /// <summary>
        /// The transmitter telecontrol codes run without gaps from here to MEMORY_3_4_STOP_XBAND_T
        /// (0x19). GetCommandType_XBAND_T relies on that, since it classifies by range rather than
        /// by each value.
        /// </summary>
        public const byte   POWER_ON_XBAND_T                      = 0x01;                                 //X-Band数传发射机开启指令编码
        public const byte   POWER_OFF_XBAND_T                     = 0x02;                                 //X-Band数传发射机关闭指令编码
        public const byte   MEMORY_RESET_XBAND_T                  = 0x03;                                 //X-Band数传发射机固存复位指令编码
        public const byte   MEMORY_1_RECORD_XBAND_T               = 0x04;                                 //X-Band数传发射机固存中1号区域记录指令编码
        public const byte   MEMORY_2_RECORD_XBAND_T               = 0x05;                                 //X-Band数传发射机固存中2号区域记录指令编码
        public const byte   MEMORY_3_RECORD_XBAND_T               = 0x06;                                 //X-Band数传发射机固存中3号区域记录指令编码
        public const byte   MEMORY_4_RECORD_XBAND_T               = 0x07;                                 //X-Band数传发射机固存中4号区域记录指令编码
        public const byte   MEMORY_1_2_STOP_XBAND_T               = 0x08;                                 //X-Band数传发射机固存中1、2号区域停止指令编码
        public const byte   MEMORY_1_REPLAY_XBAND_T               = 0x09;                                 //X-Band数传发射机固存中1号区域回放指令编码
        public const byte   MEMORY_2_REPLAY_XBAND_T               = 0x0A;                                 //X-Band数传发射机固存中2号区域回放指令编码
        public const byte   MEMORY_3_REPLAY_XBAND_T               = 0x0B;                                 //X-Band数传发射机固存中3号区域回放指令编码
        public const byte   MEMORY_4_REPLAY_XBAND_T               = 0x0C;                                 //X-Band数传发射机固存中4号区域回放指令编码
        public const byte   MEMORY_1_DELETE_XBAND_T               = 0x0D;                                 //X-Band数传发射机固存中1号区域删除指令编码
        public const byte   MEMORY_2_DELETE_XBAND_T               = 0x0E;                                 //X-Band数传发射机固存中2号区域删除指令编码
        public const byte   MEMORY_3_DELETE_XBAND_T               = 0x0F;                                 //X-Band数传发射机固存中3号区域删除指令编码
        public const byte   MEMORY_4_DELETE_XBAND_T               = 0x10;                                 //X-Band数传发射机固存中4号区域删除指令编码
        public const byte   PSEUDO_CODE_OPEN_XBAND_T              = 0x11;                                 //X-Band数传发射机伪码开编码
        public const byte   PSEUDO_CODE_CLOSE_XBAND_T             = 0x12;                                 //X-Band数传发射机伪码关编码
        public const byte   SPEED_2M_XBAND_T                      = 0x13;                                 //X-Band数传发射机调制速率2Mbps
        public const byte   SPEED_4M_XBAND_T                      = 0x14;                                 //X-Band数传发射机调制速率4Mbps
        public const byte   SPEED_8M_XBAND_T                      = 0x15;                                 //X-Band数传发射机调制速率8Mbps
        public const byte   SPEED_16M_XBAND_T                     = 0x16;                                 //X-Band数传发射机调制速率16Mbps
        public const byte   SPEED_32M_XBAND_T                     = 0x17;                                 //X-Band数传发射机调制速率32Mbps
        public const byte   ENGINEERING_TELEMETRY_INPUT_XBAND_T    = 0x18;                                // X-Band数传发射机工程遥测输入指令编码
        /// <summary>
        /// This code sits last in the transmitter block, after 0x18, so it is the upper bound of
        /// the telecontrol range check.
        /// </summary>
        public const byte   MEMORY_3_4_STOP_XBAND_T               = 0x19;                                 // X-Band数传发射机固存中3、4号区域停止指令编码
        /// <summary>
        /// The receiver telecontrol codes 0x20–0x23 are contiguous and checked as a range in
        /// GetCommandType_XBAND_R.
        /// </summary>
        public const byte   MEMORY_OPEN_XBAND_R                   = 0x20;                                // X-Band数传接收机固存开编码
        public const byte   MEMORY_CLOSE_XBAND_R                  = 0x21;                                // X-Band数传接收机固存关编码
        public const byte   CLEAR_DATA_INJECT_MEMORY_XBAND_R      = 0x22;                                // 数据注入指令存储区清空
        public const byte   CLEAR_PROGRAM_INJECT_MEMORY_XBAND_R   = 0x23;                                // 程序注入指令存储区清空
        #endregion

        public XBandView()
        {
            // Must run first, because the named text boxes below only exist once the XAML has been
            // loaded.
            InitializeComponent();
            // Every listed box gets the same xbandData as its DataContext. Bindings in those boxes
            // that have no explicit source therefore read from this one object, and a newly added
            // display box needs the same assignment here unless it inherits the context.
            XBAND_T_OscillatorLockTextBox.DataContext = xbandData;
            XBAND_T_PowerTelemetryTextBox.DataContext = xbandData;
            XBAND_T_TemperatureTelemetryTextBox.DataContext = xbandData;
            XBAND_T_WatchdogCounterTextBox.DataContext = xbandData;
            XBAND_T_ResetCounterTextBox.DataContext = xbandData;
            XBAND_T_CANResetCounterTextBox.DataContext = xbandData;
            XBAND_T_IndirectCommandTextBox.DataContext = xbandData;
            XBAND_T_SwithTelemetryTextBox.DataContext = xbandData;
            XBAND_T_CodeRateTextBox.DataContext = xbandData;
            XBAND_T_PowerSupplyTelemetryTextBox.DataContext = xbandData;
            XBAND_T_PseudoCodeStateTextBox.DataContext = xbandData;
            XBAND_T_PlayBackStateTextBox.DataContext = xbandData;
            XBAND_T_RecodeDataFrameHeaderTextBox.DataContext = xbandData;
            XBAND_T_WorkmodeTextBox.DataContext = xbandData;
            XBAND_T_Memory1StateTextBox.DataContext = xbandData;
            XBAND_T_Memory2StateTextBox.DataContext = xbandData;
            XBAND_T_Memory3StateTextBox.DataContext = xbandData;
            XBAND_T_Memory4StateTextBox.DataContext = xbandData;
            XBAND_T_Memory1EmptyORFullStateTextBox.DataContext = xbandData;
            XBAND_T_Memory2EmptyORFullStateTextBox.DataContext = xbandData;
            XBAND_T_Memory3EmptyORFullStateTextBox.DataContext = xbandData;
            XBAND_T_Memory4EmptyORFullStateTextBox.DataContext = xbandData;
            XBAND_T_Memory1RecordDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory2RecordDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory3RecordDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory4RecordDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory1ReplayDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory2ReplayDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory3ReplayDataCounterTextBox.DataContext = xbandData;
            XBAND_T_Memory4ReplayDataCounterTextBox.DataContext = xbandData;
            XBAND_R_CarrierLockTextBox.DataContext = xbandData;
            XBAND_R_PseudoCodeLockTextBox.DataContext = xbandData;
            XBAND_R_BitSyncTextBox.DataContext = xbandData;
            XBAND_R_FrameSyncTextBox.DataContext = xbandData;
            XBAND_R_DescrambleStateTextBox.DataContext = xbandData;
            XBAND_R_CrcCheckTextBox.DataContext = xbandData;
            XBAND_R_SequestrationSwitchStateTextBox.DataContext = xbandData;
            XBAND_R_ProgramUpdataMemoryStateTextBox.DataContext = xbandData;
            XBAND_R_FrameHeaderCoincidenceTextBox.DataContext = xbandData;
            XBAND_R_DirectCommandCounterTextBox.DataContext = xbandData;
            XBAND_R_DateInjectCommandCounterTextBox.DataContext = xbandData;
            XBAND_R_DataInjectCommandMemStateTextBox.DataContext = xbandData;
            XBAND_R_InjectCommandOutputCounterTextBox.DataContext = xbandData;
            XBAND_R_CANFrameCounterTextBox.DataContext = xbandData;
            XBAND_R_PowerTelemetryTextBox.DataContext = xbandData;
            XBAND_R_AGCTelemetryTextBox.DataContext = xbandData;
            XBAND_R_SNRTelemetryTextBox.DataContext = xbandData;
            XBAND_R_CarrierFreqOffsetTextBox.DataContext = xbandData;
            XBAND_R_InjectDataOutputTextBox.DataContext = xbandData;
            XBAND_R_InjectProgramOutputTextBox.DataContext = xbandData;
        }

        #region X-Band数传相关函数
        /// <summary>
        /// 构造X（20DL_TX、19UL_RX、19DL_RX）-Band数传发送指令的CAN通道封装数据
        /// </summary>
        /// <param name="commandCode">要封装的指令代号</param>
        /// <param name="commandDataBytes">指令数据域字节数组</param>
        /// <param name="commandDataLength">指令数据域字节长度</param>
        /// <param name="sendCommandBytes">封装后的返回的指令数据</param>
        /// <returns>返回封装后CAN数据消息总长度</returns>
        public static uint Construct_XBand_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Frame layout: two header bytes, a two-byte big-endian length, one code byte, the
            // data field, then one checksum byte. With two data bytes, for example, totalLength is
            // 2 + 6 = 8.
            uint totalLength = commandDataLength + 2 + 2 + 1 + 1;       //总消息长度等于数据域长度、帧头2B、帧长2B、指令码1B和检验码1B的和
            // Replaces whatever array the caller passed in, so callers can hand in an empty
            // placeholder.
            sendCommandBytes = new byte[totalLength];                                                       //实例化存储返回数组
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];             //帧头第一字节
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];             //帧头第二字节
            // The length field counts everything after itself: code, data and checksum, which is
            // totalLength - 4. For an 8-byte frame it is 4, sent as 0x00 then 0x04.
            sendCommandBytes[2] = (byte)((totalLength - 4) >> 8);                 //帧长度高字节
            sendCommandBytes[3] = (byte)((totalLength - 4) & 0xFF);               //帧长度低字节
            sendCommandBytes[4] = commandCode;                                      //指令码
            // The checksum is the byte sum of the code and every data byte, wrapping modulo 256
            // because cksum is a byte. For code 0x24 with data 0xE4, 0xE4 the sum is 36 + 228 +
            // 228 = 492, which stores as 236 (0xEC).
            byte cksum = commandCode;                                               //总检验和，指令码加入检验和
            // With null data or zero length, the frame is just header, length 0x0002, code and a
            // checksum equal to the code. That is 6 bytes in all.
            if (commandDataLength > 0 && commandDataBytes != null)                     //存在数据域数据
            {
                // Reads commandDataLength bytes from commandDataBytes, so that array must be at
                // least that long.
                for (int i = 0; i < commandDataLength; i++)
                {
                    cksum += commandDataBytes[i];
                    sendCommandBytes[i + 5] = commandDataBytes[i];
                }
            }
            // The checksum always takes the last slot, whatever the data length.
            sendCommandBytes[totalLength - 1] = cksum;                              //检验码                    
            return totalLength;
        }

        /// <summary>
        /// X-Band数传收到CAN消息处理程序
        /// </summary>
        /// <param name="receiveBytes">收到的字节数组</param>
        /// <param name="receiveLength">收到的字节数组长度</param>
        /// <param name="canAddress">收到的CAN地址</param>
        public void Receive_CAN_Data_XBAND(byte[] receiveBytes, uint receiveLength, byte canAddress)
        {
            // Any address other than 92 or 93 is ignored, and its bytes are dropped.
            if (canAddress == 92)                                  //地址为92，X-Band数传发射机CAN消息
            {
                // The lock is held only while appending. Parsing then takes it again for each
                // step, so other threads can append between steps.
                mutex_CAN_Data_Receive.WaitOne();
                // Copies exactly receiveLength bytes, so receiveBytes must hold at least that
                // many.
                for (int i = 0; i < receiveLength; i++)
                    receive_Queue_CAN_Data_XBAND_T.Enqueue(receiveBytes[i]);                         //将收到的数据添加到接收消息队列
                mutex_CAN_Data_Receive.ReleaseMutex();
                // Parsing runs on the thread that delivered the bytes. Any complete frames are
                // therefore dispatched before this call returns.
                CAN_Data_Process_XBAND_T();                                                        //解析队列中的CAN消息
            }
            else if (canAddress == 93)                             //XBand地址为93，X-Band数传接收机CAN消息
            {
                mutex_CAN_Data_Receive.WaitOne();
                for (int i = 0; i < receiveLength; i++)
                    receive_Queue_CAN_Data_XBAND_R.Enqueue(receiveBytes[i]);                         //将收到的数据添加到接收消息队列
                mutex_CAN_Data_Receive.ReleaseMutex();
                // Mirrors the transmitter path, but targets the receiver queue and its parser.
                CAN_Data_Process_XBAND_R();                                                        //解析队列中的CAN消息
            }
        }

        /// <summary>
        /// X-Band数传CAN消息完整性和正确性校验解析函数
        /// </summary>
        private void CAN_Data_Process_XBAND_T()
        {
            try
            {
                // Loops while at least 6 bytes remain, the size of the shortest frame: header 2,
                // length 2, code 1 and checksum 1. Each pass drops garbage, stops for more data,
                // or consumes one frame.
                uint receive_Queue_Length = 0;
                mutex_CAN_Data_Receive.WaitOne();
                receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_T.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();
                while (receive_Queue_Length >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // Takes a snapshot under the lock so the bytes can be indexed like an array.
                    // Any dequeue afterwards changes only the queue, so each pass takes a fresh
                    // snapshot.
                    byte[] receiveCommandBytes = receive_Queue_CAN_Data_XBAND_T.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();
                    // The queue is scanned one byte at a time until its front matches the first
                    // header byte.
                    if (receiveCommandBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])      //帧头不全
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data_XBAND_T.Dequeue();                            //去除队头字节判断，接着判断
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_T.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (receiveCommandBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])   //帧头不全
                    {
                        // The first header byte matched but the second did not, so the first byte
                        // is discarded, and the second too unless it can start a header.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data_XBAND_T.Dequeue();                            //去除队头字节判断，接着判断
                        // A second byte equal to the first header byte is left in the queue,
                        // because it may begin a real header on the next pass.
                        if (receiveCommandBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data_XBAND_T.Dequeue();                            //去除第二个字节判断，接着判断
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_T.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else                                                                    //帧头正常
                    {
                        // Big-endian: bytes 0x00, 0x13 give 19, which covers the code, 17 data
                        // bytes and the checksum.
                        uint command_Valid_Data_Length = (uint)(receiveCommandBytes[2] << 8 | receiveCommandBytes[3]);          //解析有效数据长度，包括指令码（1B）、数据域和校验和（1B）
                        // An incomplete frame stays queued untouched. The next
                        // Receive_CAN_Data_XBAND call appends more bytes and parsing restarts from
                        // this header.
                        if (command_Valid_Data_Length + 4 > receive_Queue_Length)     //数据不完整，等待数据接收
                        {
                            break;
                        }
                        byte commandCodeByte = receiveCommandBytes[4];                                                      //获取指令编码                                            
                        byte commandSumCheck = commandCodeByte;                                                             //总检验和，首先加入指令码
                        // A length below 2 cannot hold the code and the checksum, so one header
                        // byte is dropped and the search for the next header starts again.
                        if (command_Valid_Data_Length < 2)
                        {
                            mutex_CAN_Data_Receive.WaitOne();
                            receive_Queue_CAN_Data_XBAND_T.Dequeue();                            //去除队头字节判断，接着判断
                            receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_T.Count;
                            mutex_CAN_Data_Receive.ReleaseMutex();
                            continue;
                        }
                        // The length is uint, so without the check above a value of 0 or 1 would
                        // make length - 2 wrap to about 4.29 billion.
                        for (int i = 0; i < command_Valid_Data_Length - 2; i++)
                            commandSumCheck += receiveCommandBytes[i + 5];                                                  //将后面的数加入到检验和中
                        // The checksum sits at index length + 3. With a length of 4, data is at
                        // indices 5 and 6 and the checksum is at 7.
                        if (commandSumCheck == receiveCommandBytes[command_Valid_Data_Length + 4 - 1])   //检验和正确
                        {
                            // A new array is made for each frame, so any thread started on this
                            // data gets its own copy, apart from the snapshot and from later
                            // frames.
                            byte[] commandValidData = new byte[command_Valid_Data_Length - 2];                               //new一个给有效数据
                            Array.Copy(receiveCommandBytes, 5, commandValidData, 0, command_Valid_Data_Length - 2);            //拷贝数据，实际数据域的数据
                            DataDisplayAndSave_XBAND_T(commandCodeByte, commandValidData, command_Valid_Data_Length - 2);  //解析数据
                        }
                        // The whole frame, length + 4 bytes, is removed even when the checksum
                        // failed. A bad frame is dropped at once rather than rescanned byte by
                        // byte.
                        mutex_CAN_Data_Receive.WaitOne();
                        for (int i = 0; i < command_Valid_Data_Length + 4; i++)
                            receive_Queue_CAN_Data_XBAND_T.Dequeue();                                                       //出队指令，不论正确与否 
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_T.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the loop and shows its message in a dialog on the main
                // window. Bytes still queued wait until the next receive call triggers another
                // parse.
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", e.Message, mySettings);               //显示错误信息 
            }
        }
        /// <summary>
        /// Follows the transmitter parser step for step, using the receiver queue and
        /// DataDisplayAndSave_XBAND_R. A change to the framing rules has to be made in both
        /// methods.
        /// </summary>
        private void CAN_Data_Process_XBAND_R()
        {
            try
            {
                uint receive_Queue_Length = 0;
                mutex_CAN_Data_Receive.WaitOne();
                receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_R.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();
                // Same 6-byte minimum as the transmitter parser: header, length, code and checksum
                // with no data.
                while (receive_Queue_Length >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    byte[] receiveCommandBytes = receive_Queue_CAN_Data_XBAND_R.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();
                    if (receiveCommandBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])      //帧头不全
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data_XBAND_R.Dequeue();                            //去除队头字节判断，接着判断
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_R.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (receiveCommandBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])  //帧头不全
                    {
                        // As on the transmitter side, the first byte is always dropped. The second
                        // is dropped too unless it matches the first header byte and could start a
                        // new frame.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data_XBAND_R.Dequeue();                            //去除队头字节判断，接着判断
                        if (receiveCommandBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data_XBAND_R.Dequeue();                            //去除第二个字节判断，接着判断
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_R.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else        //帧头正常
                    {
                        uint command_Valid_Data_Length = (uint)(receiveCommandBytes[2] << 8 | receiveCommandBytes[3]);          //解析有效数据长度，包括指令码（1B）、数据域和校验和（1B）
                        // A frame still arriving, such as the 1024-byte program-inject reply,
                        // waits here across many calls until every byte is queued.
                        if (command_Valid_Data_Length + 4 > receive_Queue_Length)     //数据不完整，等待数据接收
                        {
                            break;
                        }
                        byte commandCodeByte = receiveCommandBytes[4];                                                      //获取指令编码                                            
                        byte commandSumCheck = commandCodeByte;                                                             //总检验和，首先加入指令码
                        // A length of 0 or 1 cannot cover the code and checksum. Only one byte is
                        // dropped, so the scan resumes right after the false header instead of
                        // trusting its length.
                        if (command_Valid_Data_Length < 2)
                        {
                            mutex_CAN_Data_Receive.WaitOne();
                            receive_Queue_CAN_Data_XBAND_R.Dequeue();                            //去除队头字节判断，接着判断
                            receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_R.Count;
                            mutex_CAN_Data_Receive.ReleaseMutex();
                            continue;
                        }
                        for (int i = 0; i < command_Valid_Data_Length - 2; i++)
                            commandSumCheck += receiveCommandBytes[i + 5];                                                  //将后面的数加入到检验和中
                        // The same modulo-256 sum check as the transmitter path. The checksum byte
                        // is the last byte of the frame.
                        if (commandSumCheck == receiveCommandBytes[command_Valid_Data_Length + 4 - 1])    //检验和正确
                        {
                            byte[] commandValidData = new byte[command_Valid_Data_Length - 2];                               //new一个给有效数据
                            Array.Copy(receiveCommandBytes, 5, commandValidData, 0, command_Valid_Data_Length - 2);            //拷贝数据，实际数据域的数据
                            DataDisplayAndSave_XBAND_R(commandCodeByte, commandValidData, command_Valid_Data_Length - 2);  //解析数据
                        }
                        mutex_CAN_Data_Receive.WaitOne();
                        // The frame is consumed whether or not the checksum matched, which keeps
                        // the queue aligned to the next header.
                        for (int i = 0; i < command_Valid_Data_Length + 4; i++)
                            receive_Queue_CAN_Data_XBAND_R.Dequeue();                                                       //出队指令，不论正确与否  
                        receive_Queue_Length = (uint)receive_Queue_CAN_Data_XBAND_R.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception e)
            {
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", e.Message, mySettings);               //显示错误信息 
            }
        }

        /// <summary>
        /// X-Band数传解析数据至视图显示区，并保存文件
        /// </summary>
        /// <param name="commandCodeByte">指令编码</param>
        /// <param name="commandValidData">有效数据字节数组</param>
        /// <param name="dataLength">有效数据字节数组长度</param>
        private void DataDisplayAndSave_XBAND_T(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // Only the telemetry reply is acted on. Any other code, including valid telecontrol
            // codes, passes the checksum and is consumed silently.
            switch (commandCodeByte)
            {
                case GET_TELEMETRY_DATA_XBAND_T:                                         //X-Band数传发射机回读遥测指令
                    // The length check protects Calculate_Telemetry_XBAND_T from short or long
                    // data. A reply without exactly 17 data bytes is consumed but never displayed
                    // or saved.
                    if (dataLength != TELEMETRY_DATA_XBAND_T_RESPONSE_LENGTH)            //回读遥测数据长度不正确，返回
                        return;
                    // xbandData is updated before the save thread starts, so the thread is handed
                    // the object after this frame's values are applied.
                    xbandData.Calculate_Telemetry_XBAND_T(commandValidData);             //关键数据内存字典更新
                    Thread ff_TelemetryCommand_XBAND_T = new Thread(new ParameterizedThreadStart(MainWindow.thisMainWindow.SaveXBANDDecodeData.SaveXBand_T_TelemetryDataToFile));
                    // A background thread does not keep the process alive at shutdown, so a save
                    // still running when the application exits may be cut short.
                    ff_TelemetryCommand_XBAND_T.IsBackground = true;
                    ff_TelemetryCommand_XBAND_T.Start(xbandData);                        //解析遥测数据保存到文件
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles the receiver's three telemetry-type replies, each with its own exact data
        /// length. A reply of the wrong length, or with any other code, is consumed and ignored.
        /// </summary>
        private void DataDisplayAndSave_XBAND_R(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            switch (commandCodeByte)
            {
                case GET_TELEMETRY_DATA_XBAND_R:                                         //X-Band数传接收机回读遥测指令
                    if (dataLength != TELEMETRY_DATA_XBAND_R_RESPONSE_LENGTH)            //回读遥测数据长度不正确，返回
                        return;
                    // Passes the 10 data bytes to xbandData before the save thread receives the
                    // same object.
                    xbandData.Calculate_Telemetry_XBAND_R(commandValidData);             //关键数据内存字典更新
                    Thread ff_TelemetryCommand = new Thread(new ParameterizedThreadStart(MainWindow.thisMainWindow.SaveXBANDDecodeData.SaveXBand_R_TelemetryDataToFile));     //解析遥测数据保存到文件
                    ff_TelemetryCommand.IsBackground = true;
                    ff_TelemetryCommand.Start(xbandData);                               //解析遥测数据保存到文件
                    break;
                case GET_INJECT_DATA_XBAND_R:                                            //X-Band数传接收机数据注入指令输出
                    if (dataLength != INJECT_DATA_XBAND_R_RESPONSE_LENGTH)               //数据数据长度不正确，返回
                        return;
                    // Only a status string on xbandData is set for an inject reply. The 250 data
                    // bytes themselves go to the save thread, not to xbandData.
                    xbandData.IsReceieveInjetcData = "收到数据注入指令";
                    Thread ff_DataInjectCommand = new Thread(new ParameterizedThreadStart(MainWindow.thisMainWindow.SaveXBANDDecodeData.SaveXBand_R_InjectDataToFile));        //解析数据保存到文件
                    ff_DataInjectCommand.IsBackground = true;
                    // The thread receives the byte array freshly made for this frame by the
                    // parser, so a later frame cannot reuse it.
                    ff_DataInjectCommand.Start(commandValidData);                         //解析数据保存到文件
                    break;
                case GET_INJECT_PROGRAM_DATA_XBAND_R:                                    //X-Band数传接收机程序注入指令输出
                    if (dataLength != INJECT_PROGRAM_XBAND_R_RESPONSE_LENGTH)            //数据数据长度不正确，返回
                        return;
                    // Like the data-inject case, but for the 1018-byte program reply and its own
                    // status string and save method.
                    xbandData.IsReceieveInjetcProgram = "收到程序注入指令";
                    Thread ff_ProgramInjectCommand = new Thread(new ParameterizedThreadStart(MainWindow.thisMainWindow.SaveXBANDDecodeData.SaveXBand_R_InjectProgramToFile));    //解析数据保存到文件
                    ff_ProgramInjectCommand.IsBackground = true;
                    ff_ProgramInjectCommand.Start(commandValidData);                              //解析数据保存到文件
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// X-Band数传获取CAN消息指令类型函数
        /// </summary>
        /// <param name="commandCode">指令码</param>
        /// <returns>返回X-Band数传指令类型</returns>
        public static CommandType GetCommandType_XBAND_T(byte commandCode)
        {
            // Code 0x00 is telemetry and 0x01–0x19 is telecontrol. Anything else, such as 0x1A or
            // the receiver's 0x20, is UnvalidCommand.
            CommandType commandType = CommandType.UnvalidCommand;
            if (commandCode == GET_TELEMETRY_DATA_XBAND_T)                                           //X-Band数传发射机获取遥迥数据
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (commandCode >= POWER_ON_XBAND_T && commandCode <= MEMORY_3_4_STOP_XBAND_T)                //X-Band数传发射机遥控数据
            {
                commandType = CommandType.TelecontrolCommand;
            }
            else
            {
                commandType = CommandType.UnvalidCommand;
            }
            return commandType;
        }
        public static CommandType GetCommandType_XBAND_R(byte commandCode)
        {
            CommandType commandType = CommandType.UnvalidCommand;
            // The receiver's telemetry set is not contiguous: 0x00, 36 and 37. Each value is
            // therefore compared on its own rather than by range.
            if (commandCode == GET_TELEMETRY_DATA_XBAND_R || commandCode == GET_INJECT_DATA_XBAND_R || commandCode == GET_INJECT_PROGRAM_DATA_XBAND_R)   //X-Band数传接收机遥迥数据
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (commandCode >= MEMORY_OPEN_XBAND_R && commandCode <= CLEAR_PROGRAM_INJECT_MEMORY_XBAND_R)  //X-Band数传接收机遥控数据
            {
                commandType = CommandType.TelecontrolCommand;
            }
            else
            {
                commandType = CommandType.UnvalidCommand;
            }
            return commandType;
        }

        /// <summary>
        /// X-Band数传指令名称解析，从指令代码解析到指令的名称
        /// </summary>
        /// <param name="commandCodeID">指令代码</param>
        /// <returns>返回解析后的字符串名称</returns>
        public static String GetCommandNameString_XBAND_T(byte commandCodeID)
        {
            // Unknown codes return an empty string rather than null. Every code
            // GetCommandType_XBAND_T accepts, 0x00 through 0x19, has a name here.
            String commandNameString = "";
            switch (commandCodeID)
            {
                case GET_TELEMETRY_DATA_XBAND_T:
                    commandNameString = "获取X数传发射机的遥测数据";
                    break;
                case POWER_ON_XBAND_T:
                    commandNameString = "X数传发射机开";
                    break;
                case POWER_OFF_XBAND_T:
                    commandNameString = "X数传发射机关";
                    break;
                case MEMORY_RESET_XBAND_T:
                    commandNameString = "X数传固存复位";
                    break;
                case MEMORY_1_RECORD_XBAND_T:
                    commandNameString = "X数传固存1区记录";
                    break;
                case MEMORY_2_RECORD_XBAND_T:
                    commandNameString = "X数传固存2区记录";
                    break;
                case MEMORY_3_RECORD_XBAND_T:
                    commandNameString = "X数传固存3区记录";
                    break;
                case MEMORY_4_RECORD_XBAND_T:
                    commandNameString = "X数传固存4区记录";
                    break;
                case MEMORY_1_2_STOP_XBAND_T:
                    commandNameString = "X数传固存1、2区停止";
                    break;
                case MEMORY_1_REPLAY_XBAND_T:
                    commandNameString = "X数传固存1区回放";
                    break;
                case MEMORY_2_REPLAY_XBAND_T:
                    commandNameString = "X数传固存2区回放";
                    break;
                case MEMORY_3_REPLAY_XBAND_T:
                    commandNameString = "X数传固存3区回放";
                    break;
                case MEMORY_4_REPLAY_XBAND_T:
                    commandNameString = "X数传固存4区回放";
                    break;
                case MEMORY_1_DELETE_XBAND_T:
                    commandNameString = "X数传固存1区删除";
                    break;
                case MEMORY_2_DELETE_XBAND_T:
                    commandNameString = "X数传固存2区删除";
                    break;
                case MEMORY_3_DELETE_XBAND_T:
                    commandNameString = "X数传固存3区删除";
                    break;
                case MEMORY_4_DELETE_XBAND_T:
                    commandNameString = "X数传固存4区删除";
                    break;
                case PSEUDO_CODE_OPEN_XBAND_T:
                    commandNameString = "X数传伪码开";
                    break;
                case PSEUDO_CODE_CLOSE_XBAND_T:
                    commandNameString = "X数传伪码关";
                    break;
                case SPEED_2M_XBAND_T:
                    commandNameString = "X数传2Mbps";
                    break;
                case SPEED_4M_XBAND_T:
                    commandNameString = "X数传4Mbps";
                    break;
                case SPEED_8M_XBAND_T:
                    commandNameString = "X数传8Mbps";
                    break;
                case SPEED_16M_XBAND_T:
                    commandNameString = "X数传16Mbps";
                    break;
                case SPEED_32M_XBAND_T:
                    commandNameString = "X数传32Mbps";
                    break;
                case ENGINEERING_TELEMETRY_INPUT_XBAND_T:
                    commandNameString = "工程遥测输入";
                    break;
                case MEMORY_3_4_STOP_XBAND_T:
                    commandNameString = "数传固存3、4区停止";                
                    break;
                default:
                    break;
            }
            return commandNameString;
        }
        public static String GetCommandNameString_XBAND_R(byte commandCodeID)
        {
            // Covers exactly the seven codes GetCommandType_XBAND_R accepts. Any other value
            // yields an empty string.
            String commandNameString = "";
            switch (commandCodeID)
            {
                case GET_TELEMETRY_DATA_XBAND_R:
                    commandNameString = "获取X数传接收机的遥测数据";
                    break;
                case GET_INJECT_DATA_XBAND_R:
                    commandNameString = "数据注入指令输出";
                    break;
                case GET_INJECT_PROGRAM_DATA_XBAND_R:
                    commandNameString = "程序注入指令输出";
                    break;
                case MEMORY_OPEN_XBAND_R:
                    commandNameString = "X数传接收机固存开";
                    break;
                case MEMORY_CLOSE_XBAND_R:
                    commandNameString = "X数传接收机固存关";
                    break;
                case CLEAR_DATA_INJECT_MEMORY_XBAND_R:
                    commandNameString = "数据注入指令存储区清空";
                    break;
                case CLEAR_PROGRAM_INJECT_MEMORY_XBAND_R:
                    commandNameString = "程序注入指令存储区清空";
                    break;
                default:
                    break;
            }
            return commandNameString;
        }

        /// <summary>
        /// 按钮单击，更新Channel1闪烁图标数值
        /// </summary>
        /// <param name="badgedControl">闪烁图标</param>
        private void BadgeControl_Count(Badged badgedControl)
        {
            // An unset or empty badge counts from 0, so the first click shows 1.
            if (badgedControl.Badge == null || badgedControl.Badge.Equals(""))
            {
                badgedControl.Badge = 0;
            }
            // Goes through ToString so that both an int badge and a numeric string parse. A badge
            // holding non-numeric text would make Parse throw.
            int count = System.Int32.Parse(badgedControl.Badge.ToString());
            ++count;
            // The count is shown only from 1 to 99. Reaching 100 clears the badge, and the next
            // click starts again at 1.
            badgedControl.Badge = count < 100 ? count : null;
        }

        /// <summary>
        /// 回读X数传发射机遥测数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_XBAND_T_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // BeginInvoke queues the badge update on the dispatcher without waiting. Because a
            // click handler already runs on the UI thread, the update happens after this handler
            // returns, once the frame has been sent.
            this.Dispatcher.BeginInvoke(                                                               //回读遥测按钮，以工作线程的形式更新
                                        new Action(() =>
                                        {
                                            BadgeControl_Count(this.XBAND_T_TelemetryBadge);       //闪烁图标次数加一
                                        }
                                        ), null);
            // A placeholder only; Construct_XBand_Send_Command_CAN_Channel replaces it through
            // ref.
            byte[] commandBytes = new byte[0];                                                         //发射机回读遥测指令无指令参数
            // No data field, so the frame is 6 bytes: header, length 0x0002, code 0x00 and
            // checksum 0x00.
            uint totalLength = Construct_XBand_Send_Command_CAN_Channel(GET_TELEMETRY_DATA_XBAND_T, null, 0, ref commandBytes);
            // Address 92 is the same address the receive path routes to the transmitter queue, so
            // the reply is parsed by CAN_Data_Process_XBAND_T.
            CANProcess.Send_CAN_Data(3, 92, commandBytes, totalLength, "XBAND-获取X数传发射机遥测数据");
        }

        /// <summary>
        /// 回读X数传接收机遥测数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_XBAND_R_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(                                                               //回读遥测按钮，以工作线程的形式更新
                                        new Action(() =>
                                        {
                                            BadgeControl_Count(this.XBAND_R_TelemetryBadge);       //闪烁图标次数加一
                                        }
                                        ), null);
            // Two zero bytes form the data field, giving an 8-byte frame with length field 4 and a
            // checksum of 0. The code and data all sum to zero.
            byte[] commandDataBytes = new byte[2];
            byte[] commandBytes = new byte[0];
            uint totalLength = Construct_XBand_Send_Command_CAN_Channel(GET_TELEMETRY_DATA_XBAND_R, commandDataBytes, (uint)commandDataBytes.Length, ref commandBytes);
            // Sent to address 93, so the reply lands in the receiver queue and is handled by
            // DataDisplayAndSave_XBAND_R.
            CANProcess.Send_CAN_Data(3, 93, commandBytes, totalLength, "XBAND-获取X数传接收机遥测数据");
        }

        /// <summary>
        /// 回读X数传接收机数据注入指令输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_XBAND_R_InjectDataOutput_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(                                                               //回读遥测按钮，以工作线程的形式更新
                                        new Action(() =>
                                        {
                                            BadgeControl_Count(this.XBAND_R_InjectDataOutputBadge);       //闪烁图标次数加一
                                        }
                                        ), null);
            // With code 36 the checksum is 36 + 228 + 228 = 492, stored as 236 (0xEC). The frame
            // is 8 bytes long.
            byte[] commandDataBytes = new byte[2] { 0xE4, 0xE4 };
            byte[] commandBytes = new byte[0];                                                         
            uint totalLength = Construct_XBand_Send_Command_CAN_Channel(GET_INJECT_DATA_XBAND_R, commandDataBytes, (uint)commandDataBytes.Length, ref commandBytes);
            // The matching reply must carry exactly 250 data bytes, or the receiver handler
            // discards it.
            CANProcess.Send_CAN_Data(3, 93, commandBytes, totalLength, "XBAND-X数传接收机数据注入指令输出");
        }

        /// <summary>
        /// 回读X数传接收机程序注入指令输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_XBAND_R_InjectProgramOutput_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(                                                               //回读遥测按钮，以工作线程的形式更新
                                        new Action(() =>
                                        {
                                            BadgeControl_Count(this.XBAND_R_InjectProgramOutputBadge);       //闪烁图标次数加一
                                        }
                                        ), null);
            // With code 37 the checksum is 37 + 229 + 229 = 495, stored as 239 (0xEF).
            byte[] commandDataBytes = new byte[2] { 0xE5, 0xE5 };
            byte[] commandBytes = new byte[0];
            uint totalLength = Construct_XBand_Send_Command_CAN_Channel(GET_INJECT_PROGRAM_DATA_XBAND_R, commandDataBytes, (uint)commandDataBytes.Length, ref commandBytes);
            // The reply is a 1024-byte frame that builds up in the receiver queue over several
            // calls before it is parsed.
            CANProcess.Send_CAN_Data(3, 93, commandBytes, totalLength, "XBAND-X数传接收机程序注入指令输出");
        }
        #endregion
    }
}
