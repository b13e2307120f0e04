/*
 * Drives the PLA device panel over CAN. The Get buttons build request frames and send them;
 * incoming bytes are buffered, split into frames and decoded into the bound PLAData object and two
 * row collections. A frame is two head bytes, a big-endian 16-bit length, one command code, the
 * data field and a one-byte additive checksum; the length counts the code, the data and the
 * checksum. Construct_PLA_Send_Command_CAN_Channel writes this layout and CAN_Data_Process_PLA
 * reads it back. Receive_CAN_Data_PLA must be called with each received chunk: it appends to a
 * queue guarded by a static mutex, then runs the parser on the caller's thread, and the parser
 * hands each checked frame to DataDisplayAndSave_PLA. Decoded values go to plaData, collection
 * rows are posted through the dispatcher captured at construction, and five of the reply types
 * also start a background thread that saves plaData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;
using System.Threading;
using MahApps.Metro.Controls.Dialogs;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// PLAView.xaml 的交互逻辑
    /// </summary>
    public partial class PLAView : UserControl
    {
        #region 指令代码
        //遥测指令
        public const Byte GET_RUN_TIME = 1;
        public const Byte GET_SYSTEM_TIME = 2;
        public const Byte GET_RECEIVED_COMMAND_NUM = 3;
        public const Byte GET_SOFTWARE_VERSION = 4;
        public const Byte GET_REMAIN_SIZE = 5;
        public const Byte GET_MEM_FILE_NUM_AND_PROPERTY = 6;
        public const Byte GET_MEM_SPECIFY_FILE_PROPERTY = 7;
        /// <summary>
        /// GET_RUN_TIME through GET_DATA_UXB_SAVE_ADDRESS form the contiguous range 1 to 8 that
        /// GetCommandType treats as telemetry. A new telemetry code must stay inside that range, or
        /// the range check must change with it.
        /// </summary>
        public const Byte GET_DATA_UXB_SAVE_ADDRESS = 8;
        //遥控指令
        public const Byte RESET_SYSTEM = 128;
        public const Byte SEND_FILE_DATA = 129;
        public const Byte STOP_SEND_FILE_DATA = 130;
        public const Byte DELETE_FILES = 131;
        public const Byte START_REC_OBC_LOG_FILE = 132;
        public const Byte REC_OBC_LOG_FILE = 133;
        public const Byte END_REC_OBC_LOG_FILE = 134;
        /// <summary>
        /// RESET_SYSTEM to BACKUP_FILES are the contiguous range 128 to 135 that GetCommandType
        /// classifies as telecontrol. None of these codes has a decoding case in
        /// DataDisplayAndSave_PLA.
        /// </summary>
        public const Byte BACKUP_FILES = 135;
        //响应数据域长度
        public const Byte RUN_TIME_RESPONSE_LENGTH = 4;
        public const Byte SYSTEM_TIME_RESPONSE_LENGTH = 6;
        public const Byte RECEIVED_COMMAND_RESPONSE_LENGTH = 2;
        public const Byte SOFTWARE_VERSION_RESPONSE_LENGTH = 2;
        public const Byte REMAIN_SIZE_RESPONSE_LENGTH = 4;
        /// <summary>
        /// These are exact data-field sizes, excluding the code and the checksum;
        /// DataDisplayAndSave_PLA ignores a reply whose field length differs. 245 is 5 header bytes
        /// plus 20 records of 12 bytes, and 239 is 5 header bytes plus 18 records of 13 bytes.
        /// </summary>
        public const int MEM_FILE_NUM_AND_PROPERTY_RESPONSE_LENGTH = 245;
        public const int MEM_SPECIFY_FILE_PROPERTY_RESPONSE_LENGTH = 239;
        public const int DATA_UXB_SAVE_ADDRESS_RESPONSE_LENGTH = 8;
        #endregion 指令代码

        #region 构造函数
        //公共变量
        public PLAData plaData = new PLAData();

        /// <summary>
        /// Byte buffer shared by Receive_CAN_Data_PLA and CAN_Data_Process_PLA, and every access
        /// goes through mutex_CAN_Data_Receive. Bytes stay here until they form a whole frame or
        /// are dropped while the parser hunts for a frame head.
        /// </summary>
        Queue<byte> receive_Queue_CAN_Data_PLA = new Queue<byte>();

        /// <summary>
        /// Rows for the file-count reply: ten rows, each pairing one picture record with one OBC
        /// log record. The list is cleared and refilled on the dispatcher for every accepted reply.
        /// </summary>
        public ObservableCollection<FileNumberAndPropertyDisplayStruct> FileNumAndPropertyDataList =
            new ObservableCollection<FileNumberAndPropertyDisplayStruct>();
        /// <summary>
        /// Rows for the specify-file reply: nine rows, each holding two consecutive file records.
        /// </summary>
        public ObservableCollection<SpecifyFilePropertyDisplayStruct> SpecifyFilePropertyDataList =
            new ObservableCollection<SpecifyFilePropertyDisplayStruct>();

        /// <summary>
        /// Dispatcher of the thread that constructs the view. The decoder runs on whatever thread
        /// delivers CAN data, so it posts collection changes through this dispatcher.
        /// </summary>
        Dispatcher thisDispatcher = Dispatcher.CurrentDispatcher;

        public PLAView()
        {
            InitializeComponent();

            // All six text boxes use the same plaData instance as their data context, so the
            // decoder only has to set its properties.
            PLARuntimeTextBox.DataContext = plaData;
            PLASystemtimeTextBox.DataContext = plaData;
            PLAReceivedCommandTextBox.DataContext = plaData;
            PLASoftwareVersionTextBox.DataContext = plaData;
            PLARemainSizeNandflashTextBox.DataContext = plaData;
            PLARemainSizeTFCardTextBox.DataContext = plaData;
        }
        #endregion 构造函数

        #region 页面函数

        /// <summary>
        /// 徽章+1
        /// </summary>
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            // A missing or empty badge counts as zero.
            if (badgedControl.Badge == null || Object.Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }
            Int32 count = Int32.Parse(badgedControl.Badge.ToString()) + 1;
            // The count climbs to 99. The click that would make it 100 clears the badge instead,
            // and the next click starts again at 1: 99 + 1 = 100 fails count < 100, so Badge
            // becomes null.
            badgedControl.Badge = count < 100 ? count : null;
        }
        
        private void Get_RunTime_Click(object sender, RoutedEventArgs e)
        {
            // The badge change is posted with BeginInvoke and so runs after the handler returns.
            // The frame is built and sent straight away on the click thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(RunTimeBadge);
                }));

            // The empty array is replaced through the ref parameter. With no data field the frame
            // is 6 bytes: the head, the length 0x00 0x02, the code, and a checksum equal to the
            // code.
            Byte[] sendPlaCommandBytes = new Byte[0];
            UInt32 sendPlaCommandLength = Construct_PLA_Send_Command_CAN_Channel(
                GET_RUN_TIME, null, 0, ref sendPlaCommandBytes);

            // Every Get handler in this view passes the same first two arguments; only the frame
            // and the final text differ.
            CANProcess.Send_CAN_Data(3, 104,
                sendPlaCommandBytes, sendPlaCommandLength, "PLA-获取运行时间");
        }

        /// <summary>
        /// Same pattern as Get_RunTime_Click with GET_SYSTEM_TIME; the reply is decoded in the
        /// GET_SYSTEM_TIME case of DataDisplayAndSave_PLA.
        /// </summary>
        private void Get_SystemTime_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(SystemTimeBadge);
            }));

            Byte[] sendPlaCommandBytes = new Byte[0];
            UInt32 sendPlaCommandLength = Construct_PLA_Send_Command_CAN_Channel(
                GET_SYSTEM_TIME, null, 0, ref sendPlaCommandBytes);

            CANProcess.Send_CAN_Data(3, 104,
                sendPlaCommandBytes, sendPlaCommandLength, "PLA-获取系统时间");
        }

        /// <summary>
        /// Same pattern with GET_RECEIVED_COMMAND_NUM; the reply is a 2-byte count.
        /// </summary>
        private void Get_ReceivedCommand_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(ReceivedCommandBadge);
            }));

            Byte[] sendPlaCommandBytes = new Byte[0];
            UInt32 sendPlaCommandLength = Construct_PLA_Send_Command_CAN_Channel(
                GET_RECEIVED_COMMAND_NUM, null, 0, ref sendPlaCommandBytes);

            CANProcess.Send_CAN_Data(3, 104,
                sendPlaCommandBytes, sendPlaCommandLength, "PLA-获取接收到的指令数");
        }

        /// <summary>
        /// Same pattern with GET_SOFTWARE_VERSION; the reply is shown as four hex digits.
        /// </summary>
        private void Get_SoftwareVersion_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(SoftwareVersionBadge);
            }));

            Byte[] sendPlaCommandBytes = new Byte[0];
            UInt32 sendPlaCommandLength = Construct_PLA_Send_Command_CAN_Channel(
                GET_SOFTWARE_VERSION, null, 0, ref sendPlaCommandBytes);

            CANProcess.Send_CAN_Data(3, 104,
                sendPlaCommandBytes, sendPlaCommandLength, "PLA-获取软件版本");
        }

        /// <summary>
        /// Same pattern with GET_REMAIN_SIZE; the reply carries two 16-bit sizes.
        /// </summary>
        private void Get_RemainSize_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(RemainSizeBadge);
            }));

            Byte[] sendPlaCommandBytes = new Byte[0];
            UInt32 sendPlaCommandLength = Construct_PLA_Send_Command_CAN_Channel(
                GET_REMAIN_SIZE, null, 0, ref sendPlaCommandBytes);

            CANProcess.Send_CAN_Data(3, 104,
                sendPlaCommandBytes, sendPlaCommandLength, "PLA-获取存储空间剩余大小");
        }

        #endregion 页面函数

        #region 指令构造函数
        /// <summary>
        /// PLACAN通道下设备指令构造函数
        /// 作用：根据所给指令代码、指令数据域内容，构造标准格式的PLA指令，写入字节数组
        /// </summary>
        /// <param name="commandCode">指令代码</param>
        /// <param name="commandDataBytes">指令数据内容，字节数组，若无数据域则可置为null</param>
        /// <param name="commandDataLength">指令数据长度，若无数据域则置为0</param>
        /// <param name="sendCommandBytes">发送指令字节数组的引用</param>
        /// <returns>整个发送指令的长度</returns>
        public static UInt32 Construct_PLA_Send_Command_CAN_Channel(Byte commandCode, Byte[] commandDataBytes,
            UInt32 commandDataLength, ref Byte[] sendCommandBytes)
        {
            //帧长度 = 指令数据内容域长度+2个字节的帧头+2个字节的帧长+1个字节的指令代码+1个字节的校验和
            UInt32 frameLength = commandDataLength + 2 + 2 + 1 + 1;

            // Worked example for a 3-byte data field: frameLength is 9 and the length field holds
            // 5 (0x00, 0x05). The data go to indexes 5 to 7 and the checksum to index 8.
            sendCommandBytes = new Byte[frameLength];

            //赋值指令前两个字节：帧头
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];

            //赋值指令第3和第4个字节，为帧长，第3个字节为帧长高字节，第4个字节为帧长低字节
            sendCommandBytes[2] = (Byte)((frameLength - 4) >> 8);
            // The length field leaves out the four head and length bytes. The receiver relies on
            // the same rule when it waits for dataLength + 4 bytes.
            sendCommandBytes[3] = (Byte)((frameLength - 4) & 0xFF);

            //赋值指令代码，第5个字节
            sendCommandBytes[4] = commandCode;
            // The checksum starts with the code and adds each data byte as a Byte, so it wraps
            // modulo 256. Example: code 0x81 plus data byte 0x90 gives 0x11.
            Byte checkSumByte = commandCode;

            //如果指令数据长度大于0 并且指令数据内容不为null，则赋值指令数据数组
            if ((commandDataLength > 0) && (commandDataBytes != null))
            {
                // If commandDataBytes is null while commandDataLength is non-zero, the data
                // positions stay zero and the checksum covers only the code. A non-null array
                // shorter than commandDataLength throws IndexOutOfRangeException.
                for (int i = 0; i < commandDataLength; i++)
                {
                    checkSumByte += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }

            //赋值指令校验和，为指令代码到数据域的和
            sendCommandBytes[frameLength - 1] = checkSumByte;

            // The returned length equals sendCommandBytes.Length, and it is what the click
            // handlers pass to the sender.
            return frameLength;
        }
        #endregion 指令构造函数

        #region CAN通信函数
        /// <summary>
        /// The mutex is static, so one lock is shared by every PLAView instance. It is held only
        /// around each queue access, not for a whole parsing pass.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// 数据接收函数，用于存储转移数据
        /// </summary>
        public void Receive_CAN_Data_PLA(Byte[] receiveBytes, UInt32 receiveLength)
        {
            //为了确保存储数据的连续性，使用互斥量
            mutex_CAN_Data_Receive.WaitOne();
            //数据装队
            for (int i = 0; i < receiveLength; i++)
            {
                // Only the first receiveLength bytes of receiveBytes are queued.
                receive_Queue_CAN_Data_PLA.Enqueue(receiveBytes[i]);
            }
            // The mutex is released before parsing, so more bytes can be queued while the parser
            // runs; the parser reads the queue again under the lock.
            mutex_CAN_Data_Receive.ReleaseMutex();

            //安排数据处理函数
            CAN_Data_Process_PLA();
        }

        /// <summary>
        /// CAN信号发送的数据处理函数
        /// </summary>
        private void CAN_Data_Process_PLA()
        {
            // Any exception from parsing ends this pass and is shown in a message box. Bytes not
            // yet dequeued stay in the queue for the next call.
            try {
            //当前接收队列中的长度
            UInt32 receiveCANLength = 0;
            //为了确保存储数据的连续性，使用互斥量
            mutex_CAN_Data_Receive.WaitOne();
            // Six bytes is the smallest possible frame (an empty data field), so the loop runs
            // only while at least that many bytes are buffered. Fewer bytes wait for a later call.
            receiveCANLength = (UInt32)receive_Queue_CAN_Data_PLA.Count;
            mutex_CAN_Data_Receive.ReleaseMutex();
            //在队列长度少于6时退出
            while (receiveCANLength >= 6)
            {
                //拷贝出完整队列
                mutex_CAN_Data_Receive.WaitOne();
                // The parser works on a snapshot so it can index by position, while all removals
                // are made on the live queue. Bytes enqueued after this copy are seen on a later
                // pass of the loop.
                Byte[] tempReceiveBytes = receive_Queue_CAN_Data_PLA.ToArray();
                mutex_CAN_Data_Receive.ReleaseMutex();
                //如果当前帧头第一个字节不是符合帧头，从队列中取走一个
                if (tempReceiveBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                {
                    //为了确保存储数据的连续性，使用互斥量
                    mutex_CAN_Data_Receive.WaitOne();
                    // Resynchronise one byte at a time until the first byte matches the first head
                    // byte.
                    receive_Queue_CAN_Data_PLA.Dequeue();
                    receiveCANLength = (UInt32)receive_Queue_CAN_Data_PLA.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }//如果当前帧头第二个字节不是帧头，取走1个，第二个字节不能作帧头开头时取走2个
                else if (tempReceiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                {
                    //为了确保存储数据的连续性，使用互斥量
                    mutex_CAN_Data_Receive.WaitOne();
                    receive_Queue_CAN_Data_PLA.Dequeue();
                    // After the first byte is dropped, the old second byte is kept only if it
                    // equals the first head byte, because it could begin the next frame; otherwise
                    // it is dropped too. Example: with head bytes H0 H1, input H0 H0 H1 drops one
                    // byte and finds the frame on the next pass.
                    if (tempReceiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                        receive_Queue_CAN_Data_PLA.Dequeue();
                    receiveCANLength = (UInt32)receive_Queue_CAN_Data_PLA.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }//如果帧头合格
                else
                {
                    //指令数据数组长度为帧长
                    UInt32 dataLength = ((UInt32)tempReceiveBytes[2] << 8) | ((UInt32)tempReceiveBytes[3]);
                    //帧长不足以容纳指令代码和校验和，取走一个字节重新寻找帧头
                    if (dataLength < 2)
                    {
                        //为了确保存储数据的连续性，使用互斥量
                        mutex_CAN_Data_Receive.WaitOne();
                        // A length below 2 cannot hold both the code and the checksum, so the head
                        // is treated as false. Only one byte is dropped, so the search resumes at
                        // the very next byte.
                        receive_Queue_CAN_Data_PLA.Dequeue();
                        receiveCANLength = (UInt32)receive_Queue_CAN_Data_PLA.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    //如果长度不够完整帧长，退出
                    if ((dataLength + 4) > receiveCANLength)
                    {
                        // The frame is still incomplete, so the loop stops and keeps everything
                        // buffered. The next Receive_CAN_Data_PLA call reruns the parser from the
                        // same head. A frame occupies dataLength + 4 queue bytes.
                        break;
                    }
                    //指令代码字节
                    Byte commandCodeByte = tempReceiveBytes[4];
                    //计算校验和
                    Byte checkSumByte = commandCodeByte;
                    // The checksum covers the code at index 4 and the dataLength - 2 data bytes
                    // from index 5 onward, wrapping as in the sender; the received checksum sits
                    // at index dataLength + 3. Example: a run-time reply has dataLength 6 and 10
                    // bytes in all, with data at 5 to 8 and the checksum at 9.
                    for (int i = 0; i < (dataLength - 2); i++)
                        checkSumByte += tempReceiveBytes[5 + i];

                    //校验和通过，转储和处理数据
                    if (checkSumByte == tempReceiveBytes[dataLength + 3])
                    {
                        //指令数据数组
                        Byte[] commandValidData = new Byte[dataLength - 2]; ;
                        // Only the data field is passed on, so the decoders index from 0 and never
                        // see the head, length, code or checksum.
                        Array.Copy(tempReceiveBytes, 5, commandValidData, 0, (dataLength - 2));

                        //检测到PLA数据，进行数据显示和保存
                        DataDisplayAndSave_PLA(commandCodeByte, commandValidData, 
                            (dataLength - 2));
                    }
                    //为了确保存储数据的连续性，使用互斥量
                    mutex_CAN_Data_Receive.WaitOne();
                    //取走队列中的数据
                    for (int i = 0; i < dataLength + 4; i++)
                        receive_Queue_CAN_Data_PLA.Dequeue();

                    // By this point the whole frame has been removed, dataLength + 4 bytes at
                    // once, whether its checksum passed or not. A frame with a bad checksum is
                    // never decoded, and the search for the next head starts right after it.
                    receiveCANLength = (UInt32)receive_Queue_CAN_Data_PLA.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }
            }//If while
            //当发生异常时报错
            }  
            catch (Exception ex)
            {
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                ALMENEX.MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, mySettings);
            }
        }

        /// <summary>
        /// PLA指令形成的帧数据的显示与保存
        /// </summary>
        /// <param name="commandCodeByte">指令代码字节</param>
        /// <param name="commandValidData">指令数据域数组</param>
        /// <param name="dataLength">指令数据域长度</param>
        private void DataDisplayAndSave_PLA(Byte commandCodeByte, Byte[] commandValidData, UInt32 dataLength)
        {
            //数据的显示与保存
            try
            {
                // Each case accepts only its exact data-field length and otherwise ignores the
                // frame. Codes without a case, including all telecontrol codes, are ignored too.
                switch (commandCodeByte)
                {
                    case GET_RUN_TIME:
                        {
                            if (dataLength != RUN_TIME_RESPONSE_LENGTH)
                                break;
                            //系统运行时间响应帧数据显示
                            string sRunTime = "" + commandValidData[0] + "天" + commandValidData[1] + "时";
                            // The four bytes are read as days, hours, minutes and seconds in
                            // decimal: data 1, 2, 3, 4 gives 1天2时3分4秒.
                            sRunTime += commandValidData[2] + "分" + commandValidData[3] + "秒";

                            // After plaData is updated, a new background thread runs the matching
                            // save method of the main window's SavePlaDecodeData, with plaData as
                            // its argument. One thread is started per accepted reply, and the next
                            // four cases follow the same pattern.
                            plaData.RunTime = sRunTime;

                            //系统运行时间响应帧数据存储
                            System.Threading.Thread SaveDataThread = new System.Threading.Thread(MainWindow.thisMainWindow.SavePlaDecodeData.SavePLARunTimeToFile)
                            { IsBackground = true };
                            //开启数据保存线程
                            SaveDataThread.Start(plaData);
                            break;
                        }
                    case GET_SYSTEM_TIME:
                        {
                            if (dataLength != SYSTEM_TIME_RESPONSE_LENGTH)
                                break;
                            //显示系统时间，KB-byte[0];MM-byte[1]
                            string sSystemTime = "" + commandValidData[5] + "年" + commandValidData[4] + "月" + commandValidData[3] + "日";
                            // The bytes are read in reverse: index 5 is the year, 4 the month, 3
                            // the day, 2 the hour, 1 the minute and 0 the second, each printed in
                            // decimal without padding.
                            sSystemTime += commandValidData[2] + "时" +commandValidData[1]+"分"+ commandValidData[0]+"秒";

                            plaData.SystemTime = sSystemTime;
                            System.Threading.Thread SaveDataThread = new System.Threading.Thread(MainWindow.thisMainWindow.SavePlaDecodeData.SavePLASystemTimeToFile)
                            { IsBackground = true };
                            //开启数据保存线程
                            SaveDataThread.Start(plaData);
                            break;
                        }
                    case GET_RECEIVED_COMMAND_NUM:
                        {
                            if (dataLength != RECEIVED_COMMAND_RESPONSE_LENGTH)
                                break;
                            //接收的指令数的响应帧数据显示
                            UInt32 iReceivedCommand = (UInt32)(commandValidData[0] << 8) | commandValidData[1];

                            // The count is a big-endian 16-bit value: data 0x01, 0x2C gives 300.
                            plaData.ReceiveComandNumber = iReceivedCommand;
                            System.Threading.Thread SaveDataThread = new System.Threading.Thread(MainWindow.thisMainWindow.SavePlaDecodeData.SavePLAReceiveCommandToFile)
                            { IsBackground = true };
                            //开启数据保存线程
                            SaveDataThread.Start(plaData);
                            break;
                        }
                    case GET_SOFTWARE_VERSION:
                        {
                            if (dataLength != SOFTWARE_VERSION_RESPONSE_LENGTH)
                                break;
                            //软件版本号的响应帧数据显示
                            UInt32 iSwVersion = (UInt32)(commandValidData[0] << 8) | commandValidData[1];

                            // The version is a big-endian 16-bit value shown as four upper-case
                            // hex digits: 0x01, 0x23 gives 0123.
                            plaData.SoftwareVersion = iSwVersion.ToString("X4");
                            System.Threading.Thread SaveDataThread = new System.Threading.Thread(MainWindow.thisMainWindow.SavePlaDecodeData.SavePLASoftwareVersionToFile)
                            { IsBackground = true };
                            //开启数据保存线程
                            SaveDataThread.Start(plaData);
                            break;
                        }
                    case GET_REMAIN_SIZE:
                        {
                            if (dataLength != REMAIN_SIZE_RESPONSE_LENGTH)
                                break;
                            //存储空间剩余大小的响应帧数据显示
                            UInt32 iRemainSize_Nandflash = (UInt32)(commandValidData[0] << 8) | commandValidData[1];
                            // The field holds two big-endian 16-bit values: bytes 0 and 1 give the
                            // Nand Flash figure and bytes 2 and 3 the TF card figure.
                            UInt32 iRemainSize_TFCard = (UInt32)(commandValidData[2] << 8) | commandValidData[3];

                            plaData.RemainSizeNandflash = iRemainSize_Nandflash;
                            plaData.RemainSizeTFCard = iRemainSize_TFCard;
                            System.Threading.Thread SaveDataThread = new System.Threading.Thread(MainWindow.thisMainWindow.SavePlaDecodeData.SavePLARemainSizeToFile)
                            { IsBackground = true };
                            //开启数据保存线程
                            SaveDataThread.Start(plaData);
                            break;
                        }
                    case GET_MEM_FILE_NUM_AND_PROPERTY:
                        {
                            if (dataLength != MEM_FILE_NUM_AND_PROPERTY_RESPONSE_LENGTH)
                                break;
                            // Byte 0 gives the location: 0xAA shows Nand Flash, 0x55 shows TF Card
                            // and any other value shows 无效. Bytes 1-2 and 3-4 are the big-endian
                            // picture and OBC log file counts.
                            if (commandValidData[0] == 0xAA)
                                plaData.FilePositionResponseGetFileNumProperty = "Nand Flash";
                            else if (commandValidData[0] == 0x55)
                                plaData.FilePositionResponseGetFileNumProperty = "TF Card";
                            else
                                plaData.FilePositionResponseGetFileNumProperty = "无效";

                            plaData.PictureFileNumberGetFileNumProperty = 
                                ((commandValidData[1] << 8) | commandValidData[2]).ToString();
                            plaData.OBCLogFileNumberGetFileNumProperty =
                                ((commandValidData[3] << 8) | commandValidData[4]).ToString();

                            // The Clear and the later Adds are all posted to the same dispatcher
                            // at the same priority, so they run in posting order. The list is
                            // therefore cleared before the new rows arrive.
                            thisDispatcher.BeginInvoke(new Action(() =>
                                {
                                    FileNumAndPropertyDataList.Clear();
                                }));

                            //照片文件信息
                            for (int i = 0; i < 10; i++)
                            {
                                // Ten 12-byte picture records start at index 5 and ten 12-byte OBC
                                // log records start at 125. Row i reads picture bytes 12i+5 to
                                // 12i+16 and log bytes 12i+125 to 12i+136; for i = 9 the last
                                // index is 244, the end of the 245-byte field. Each record is a
                                // serial byte, a big-endian 32-bit size and seven name bytes.
                                FileNumberAndPropertyDisplayStruct temp = new FileNumberAndPropertyDisplayStruct();
                                //照片文件序号
                                temp.PictureFileSerialNumberGetFileNumProperty = commandValidData[12 * i + 5];
                                //照片文件大小
                                temp.PictureFileSizeGetFileNumProperty = ((UInt32)commandValidData[12 * i + 6] << 24) |
                                    ((UInt32)commandValidData[12 * i + 7] << 16) |
                                    ((UInt32)commandValidData[12 * i + 8] << 8) | commandValidData[12 * i + 9];
                                //照片文件名、路径
                                string fileNameInfo = commandValidData[12 * i + 10].ToString("D2") + "-" +
                                    commandValidData[12 * i + 11].ToString("D2") + "-" +
                                    commandValidData[12 * i + 12].ToString("D2") + "-" +
                                    commandValidData[12 * i + 13].ToString("D2") + "-" +
                                    commandValidData[12 * i + 14].ToString("D2") + "-" +
                                    commandValidData[12 * i + 15].ToString("D2") + "-" +
                                    commandValidData[12 * i + 16].ToString("D3");
                                // The seven name bytes are joined with hyphens, the first six as
                                // two-digit and the last as three-digit decimal: 24, 1, 5, 13, 45,
                                // 30, 7 gives 24-01-05-13-45-30-007.
                                temp.PictureFileNameInfoGetFileNumProperty = fileNameInfo;

                                //OBC Log文件序号
                                temp.OBCLogFileSerialNumberGetFileNumProperty = commandValidData[12 * i + 125];
                                //OBC Log文件大小
                                temp.OBCLogFileSizeGetFileNumProperty = ((UInt32)commandValidData[12 * i + 126] << 24) |
                                    ((UInt32)commandValidData[12 * i + 127] << 16) |
                                    ((UInt32)commandValidData[12 * i + 128] << 8) | commandValidData[12 * i + 129];
                                //OBC Log文件名、路径
                                fileNameInfo = commandValidData[12 * i + 130].ToString("D2") + "-" +
                                    commandValidData[12 * i + 131].ToString("D2") + "-" +
                                    commandValidData[12 * i + 132].ToString("D2") + "-" +
                                    commandValidData[12 * i + 133].ToString("D2") + "-" +
                                    commandValidData[12 * i + 134].ToString("D2") + "-" +
                                    commandValidData[12 * i + 135].ToString("D2") + "-" +
                                    commandValidData[12 * i + 136].ToString("D3");
                                temp.OBCLogFileNameInfoGetFileNumProperty = fileNameInfo;

                                // temp is declared inside the loop body, so each posted Add
                                // captures its own row object. This case starts no save thread.
                                thisDispatcher.BeginInvoke(new Action(() =>
                                    {
                                        FileNumAndPropertyDataList.Add(temp);
                                    }));
                            }//for

                            break;
                        }
                    case GET_MEM_SPECIFY_FILE_PROPERTY:
                        {
                            if (dataLength != MEM_SPECIFY_FILE_PROPERTY_RESPONSE_LENGTH)
                                break;
                            // Byte 0 is the location and byte 1 the file type (0xAA picture, 0x55
                            // OBC log, otherwise 无效). Bytes 2-3 are a big-endian start number and
                            // byte 4 is a file count.
                            if (commandValidData[0] == 0xAA)
                                plaData.FilePositionResponseGetSpecifyFileProperty = "Nand Flash";
                            else if (commandValidData[0] == 0x55)
                                plaData.FilePositionResponseGetSpecifyFileProperty = "TF Card";
                            else
                                plaData.FilePositionResponseGetSpecifyFileProperty = "无效";

                            if (commandValidData[1] == 0xAA)
                                plaData.FileTypeResponseGetSpecifyFileProperty = "照片文件";
                            else if (commandValidData[1] == 0x55)
                                plaData.FileTypeResponseGetSpecifyFileProperty = "OBC日志文件";
                            else 
                                plaData.FileTypeResponseGetSpecifyFileProperty = "无效";

                            plaData.FileStartNumberResponseGetSpecifyFileProperty =
                                ((commandValidData[2] << 8) | commandValidData[3]).ToString();
                            plaData.FileNumberResponseGetSpecifyFileProperty = commandValidData[4].ToString();

                            // Same clear-then-add ordering through the dispatcher as the
                            // file-count case, and again no save thread is started.
                            thisDispatcher.BeginInvoke(new Action(() =>
                            {
                                SpecifyFilePropertyDataList.Clear();
                            }));

                            //照片文件信息
                            for (int i = 0; i < 9; i++)
                            {
                                // Eighteen 13-byte records start at index 5 (5 + 18 × 13 = 239),
                                // and each row takes two consecutive ones. Record k occupies 13k+5
                                // to 13k+17: a big-endian 16-bit serial at 13k+5, a big-endian
                                // 32-bit size at 13k+7 and seven name bytes at 13k+11. Row i holds
                                // records 2i and 2i+1, so row 8 ends at index 238.
                                SpecifyFilePropertyDisplayStruct temp = new SpecifyFilePropertyDisplayStruct();
                                //文件序号
                                temp.FileSerialNumberGetSpecifyFileProperty1 = (UInt32)((commandValidData[13 * 2 * i + 5] << 8) |
                                    commandValidData[13 * 2 * i  + 6]);
                                //文件大小
                                temp.FileSizeGetSpecifyFileProperty1 = ((UInt32)commandValidData[13 * 2 * i + 7] << 24) |
                                    ((UInt32)commandValidData[13 * 2 * i + 8] << 16) |
                                    ((UInt32)commandValidData[13 * 2 * i + 9] << 8) | commandValidData[13 * 2 * i + 10];
                                //文件名、路径
                                string fileNameInfo = commandValidData[13 * 2 * i + 11].ToString("D2") + "-" +
                                    commandValidData[13 * 2 * i + 12].ToString("D2") + "-" +
                                    commandValidData[13 * 2 * i + 13].ToString("D2") + "-" +
                                    commandValidData[13 * 2 * i + 14].ToString("D2") + "-" +
                                    commandValidData[13 * 2 * i + 15].ToString("D2") + "-" +
                                    commandValidData[13 * 2 * i + 16].ToString("D2") + "-" +
                                    commandValidData[13 * 2 * i + 17].ToString("D3");
                                temp.FileNameInfoGetSpecifyFileProperty1 = fileNameInfo;

                                //文件序号
                                temp.FileSerialNumberGetSpecifyFileProperty2 = (UInt32)((commandValidData[13 * (2 * i + 1) + 5] << 8) |
                                    commandValidData[13 * (2 * i + 1) + 6]);
                                //文件大小
                                temp.FileSizeGetSpecifyFileProperty2 = ((UInt32)commandValidData[13 * (2 * i + 1) + 7] << 24) |
                                    ((UInt32)commandValidData[13 * (2 * i + 1) + 8] << 16) |
                                    ((UInt32)commandValidData[13 * (2 * i + 1) + 9] << 8) | commandValidData[13 * (2 * i + 1) + 10];
                                //文件名、路径
                                fileNameInfo = commandValidData[13 * (2 * i + 1) + 11].ToString("D2") + "-" +
                                    commandValidData[13 * (2 * i + 1) + 12].ToString("D2") + "-" +
                                    commandValidData[13 * (2 * i + 1) + 13].ToString("D2") + "-" +
                                    commandValidData[13 * (2 * i + 1) + 14].ToString("D2") + "-" +
                                    commandValidData[13 * (2 * i + 1) + 15].ToString("D2") + "-" +
                                    commandValidData[13 * (2 * i + 1) + 16].ToString("D2") + "-" +
                                    commandValidData[13 * (2 * i + 1) + 17].ToString("D3");
                                temp.FileNameInfoGetSpecifyFileProperty2 = fileNameInfo;

                                thisDispatcher.BeginInvoke(new Action(() =>
                                {
                                    SpecifyFilePropertyDataList.Add(temp);
                                }));
                            }//for

                            break;
                        }
                    case GET_DATA_UXB_SAVE_ADDRESS:
                        {
                            if (dataLength != DATA_UXB_SAVE_ADDRESS_RESPONSE_LENGTH)
                                break;

                            // The field holds two big-endian 32-bit addresses, picture then OBC
                            // log, each shown as 0x plus eight hex digits. The value is built as
                            // an int, and X8 still prints eight digits when the top byte is 0x80
                            // or more: 0xFF, 0, 0, 1 gives 0xFF000001. These values are only
                            // displayed, not saved.
                            plaData.PictureFileUXBSaveAddress = "0x" + ((commandValidData[0] << 24) | (commandValidData[1] << 16) |
                                (commandValidData[2] << 8) | (commandValidData[3])).ToString("X8");

                            plaData.OBCLogFileUXBSaveAddress = "0x" + ((commandValidData[4] << 24) | (commandValidData[5] << 16) |
                                (commandValidData[6] << 8) | (commandValidData[7])).ToString("X8");

                            break;
                        }//case
                    // Code 42 lies outside both PLA command ranges. Its data field is handed
                    // unchanged to the static C_CAMView.DataDisplayAndSave_CAM.
                    case 42:
                        {
                            //相机操作的响应交由CAM页面处理
                            ViewWindows.C_CAMView.DataDisplayAndSave_CAM(commandCodeByte, commandValidData, dataLength);
                            break;
                        }
                    default:
                        break;
                }
            }//If数据保存解析
            catch (Exception ex)
            {
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                // Exceptions are caught here, so a decoding failure does not stop
                // CAN_Data_Process_PLA, which still removes the frame and carries on.
                ALMENEX.MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, mySettings);
            }
        }

        /// <summary>
        /// 该函数为获取PLA指令类型的静态函数
        /// </summary>
        /// <param name="commandCode">指令代码</param>
        /// <returns>指令类型</returns>
        public static CommandType GetCommandType(Byte commandCode)
        {
            // Codes 1-8 are telemetry and 128-135 telecontrol. The ranges do not overlap, so at
            // most one assignment applies; any other code, such as 0, 9, 42 or 136, stays
            // UnvalidCommand.
            CommandType iCommandType = CommandType.UnvalidCommand;

            if (commandCode >= GET_RUN_TIME && (commandCode <= GET_DATA_UXB_SAVE_ADDRESS))
            {
                iCommandType = CommandType.TelemetryCommand;
            }

            if ((commandCode >= RESET_SYSTEM) && (commandCode <= BACKUP_FILES))
            {
                iCommandType = CommandType.TelecontrolCommand;
            }

            return iCommandType;
        }

        /// <summary>
        /// 该函数转换指令代码为指令字符串
        /// </summary>
        /// <param name="commandCodeID">指令代码</param>
        /// <returns>指令字符串</returns>
        public static string GetPLACommandNameString(Byte commandCodeID)
        {
            // A code without a case, such as 42, returns the empty string.
            string pla_CommandNameString = "";
            switch (commandCodeID)
            {
                #region 遥测指令+对应转储数据
                case GET_RUN_TIME:
                    pla_CommandNameString = "获取运行时间";
                    break;
                case GET_SYSTEM_TIME:
                    pla_CommandNameString = "获取系统时间";
                    break;
                case GET_RECEIVED_COMMAND_NUM:
                    pla_CommandNameString = "获取接收到的指令数";
                    break;
                case GET_SOFTWARE_VERSION:
                    pla_CommandNameString = "获取软件版本";
                    break;
                case GET_REMAIN_SIZE:
                    pla_CommandNameString = "获取存储空间剩余大小";
                    break;
                case GET_MEM_FILE_NUM_AND_PROPERTY:
                    pla_CommandNameString = "获取存储的数据文件的数量和属性";
                    break;
                case GET_MEM_SPECIFY_FILE_PROPERTY:
                    pla_CommandNameString = "获取存储的特定数据文件的属性";
                    break;
                case GET_DATA_UXB_SAVE_ADDRESS:
                    pla_CommandNameString = "获取数据存入UXB的地址";
                    break;
                #endregion 遥测指令
                #region 遥控指令
                case RESET_SYSTEM:
                    pla_CommandNameString = "重启PLA";
                    break;
                case SEND_FILE_DATA:
                    pla_CommandNameString = "发送文件数据内容";
                    break;
                case STOP_SEND_FILE_DATA:
                    pla_CommandNameString = "停止发送文件的数据";
                    break;
                case DELETE_FILES:
                    pla_CommandNameString = "删除数据文件";
                    break;
                case START_REC_OBC_LOG_FILE:
                    pla_CommandNameString = "开始接收OBC日志数据";
                    break;
                case REC_OBC_LOG_FILE:
                    pla_CommandNameString = "接收OBC日志数据";
                    break;
                case END_REC_OBC_LOG_FILE:
                    pla_CommandNameString = "结束接收OBC日志数据";
                    break;
                case BACKUP_FILES:
                    pla_CommandNameString = "备份数据文件";
                    break;
                    #endregion 遥控指令
            }

            return pla_CommandNameString;
        }
        #endregion CAN通信函数
    }
}
