/*
 * A view that sends telemetry queries to a memory unit over CAN and turns the replies into bound
 * display values and saved records. Each query button builds a request frame with
 * Construct_Send_Command_CAN_Channel and hands it to CANProcess.Send_CAN_Data. Incoming bytes
 * arrive through Receive_CAN_Data, which appends them to a queue guarded by a mutex and then runs
 * CAN_Data_Process to cut out frames by header, length field and checksum. DataDisplayAndSave
 * decodes telemetry replies into memUnitData, which every display control is bound to, and starts
 * a background thread to save each result. Reply codes that belong to other panels are forwarded
 * to those views through MainWindow.thisMainWindow.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.DataClass;
using ALMENEX.DataClass.IxnoNorDevice;
using ALMENEX.DataClass.SaveDatatoFiles;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows.DALTEZO_DEVICE
{
    /// <summary>
    /// AKS_MemUnit_TelemetryView.xaml 的交互逻辑
    /// </summary>
    public partial class AKS_MemUnit_TelemetryView : UserControl
    {
        /// <summary>
        /// Receives the decoded data object on background threads started in DataDisplayAndSave,
        /// one thread per accepted telemetry reply.
        /// </summary>
        public Save_AKS_MemUnitDecodeDataToFile SaveDecodeData;
        /// <summary>
        /// Single shared data object: the constructor binds every display control to it, and each
        /// decoded reply is written into it, so a new instance would break those bindings.
        /// </summary>
        public AKS_MemUnitData memUnitData = new AKS_MemUnitData();
      

        public AKS_MemUnit_TelemetryView()
        {
            InitializeComponent();
            // The saver is created before the bindings are set up, so it exists before any reply
            // can be decoded.
            SaveDecodeData = new Save_AKS_MemUnitDecodeDataToFile();
            // Bindings are attached once, after InitializeComponent has created the named controls
            // they refer to.
            DataAndControlBinging_Init();
        }

        private void DataAndControlBinging_Init()
        {
            // Each text box gets memUnitData as its DataContext, so the binding paths declared in
            // XAML resolve against that one object.
            SystemRuntimeTextBox.DataContext = memUnitData;
            ReceivedCommandTextBox.DataContext = memUnitData;
            SoftwareVersionTextBox.DataContext = memUnitData;
            RemainSizeTextBox.DataContext = memUnitData;
            SystemRunStateTextBox.DataContext = memUnitData;
            SystemExceptionStateTextBox.DataContext = memUnitData;
            RecordingFileNumberTextBox.DataContext= memUnitData;
            ReplayingFileNumberTextBox.DataContext = memUnitData;
            CompressingSourceFileNumberTextBox.DataContext = memUnitData;
            CompresingTargetFileNumberTextBox.DataContext = memUnitData;
            RecordFileQuantityTextBox.DataContext = memUnitData;
            CompressFileQuantityTextBox.DataContext = memUnitData;
            OccuReceFileQuantityTextBox.DataContext = memUnitData;
            // The grid is bound to the list object itself rather than through a DataContext, so
            // replacing FilesSerialNumberDataList with a new list would leave the grid showing the
            // old one.
            FilesSerialNumberDataGrid.ItemsSource = memUnitData.FilesSerialNumberDataList;
            // The requested file number typed here is the value that Get_FilePropertyInfo_Click
            // later reads from memUnitData.NeededFileSerialNumber.
            NeededFileSerialNumberTextBox.DataContext = memUnitData;
            FileTypeTextBox.DataContext = memUnitData;
            FileSizeTextBox.DataContext = memUnitData;
            FileCreatedTimeTextBox.DataContext = memUnitData;
            FileEndTimeTextBox.DataContext = memUnitData;
            SystemTemperatureTextBox.DataContext = memUnitData;
            SystemPowerTextBox.DataContext = memUnitData;
        }
       

        /// <summary>
        /// 徽标控件+1-数据更新，当count大于99时不显示
        /// </summary>
        /// <param name="badgedControl"></param>
        private void BadgeControl_Count(Badged badgedControl)
        {
            // Increments the counter shown on a badge after each button press. A null or empty
            // badge is treated as zero first, so the first press shows 1.
            if (badgedControl.Badge == null || badgedControl.Badge.Equals(""))
            {
                badgedControl.Badge = 0;
            }
            // The badge is parsed from its string form, so it has to hold an integer text or have
            // been reset to 0 by the step above.
            int number = int.Parse(badgedControl.Badge.ToString()) + 1;
            // At 100 the badge is cleared instead of shown: 99 becomes null, and the next press
            // starts again from 0 and shows 1.
            badgedControl.Badge = number < 100 ? number : null;
        }

        //遥测命令按键点击按键判断
        #region //遥测命令 0x00 2.1
       

        #region //构建遥测命令发送数据

        //遥测指令的指令数据内容是根据上传指令内容完成情况上传
        public const byte GET_SYSTEM_RUNTIME = 0x01;
        /// <summary>
        /// Command codes run contiguously from 0x01 to 0x08. GetCommandType depends on this,
        /// because it classifies by range and not by listing the codes.
        /// </summary>
        public const byte GET_REC_COMMAND = 0x02;
        public const byte GET_SOFTWARE_VERSION = 0x03;
        public const byte GET_REMAIN_SIZE = 0x04;
        public const byte GET_SYSTEM_STATE_PARAM = 0x05;
        public const byte GET_CURRENT_FILE_SYSTEM_INFO = 0x06;
        public const byte GET_FILE_PROPERTY_INFO = 0x07;
        public const byte GET_CURRENT_ENVI_PARAM = 0x08;

        //遥测指令应答数据长度
        public const byte SYSTEM_RUNTIME_DATA_RESPONSE_LENGTH = 6;
        public const byte REC_COMMAND_DATA_RESPONSE_LENGTH = 8;
        public const byte SOFTWARE_VERSION_DATA_RESPONSE_LENGTH = 2;
        public const byte REMAIN_SIZE_DATA_RESPONSE_LENGTH = 4;
        public const byte SYSTEM_STATE_PARAM_DATA_RESPONSE_LENGTH = 10;
        public const byte FILE_PROPERTY_INFO_DATA_RESPONSE_LENGTH = 17;
        public const byte CURRENT_ENVI_PARAM_DATA_RESPONSE_LENGTH = 8;

        /// <summary>
        /// 构建单个遥测指令，并获得遥测指令的总长度
        /// </summary>
        /// <param name="commandCode">构建遥测单个指令数据集合</param>
        /// <param name="commandDataBytes">构建遥测单个指令中纯数据</param>
        /// <param name="commandDataLength">构建遥测单个指令时中纯数据的长度</param>
        /// <param name="sendCommandBytes">回传构建的遥测单个指令数据集合</param>
        /// <returns>构建之后的遥测单个指令的长度</returns>
        public static uint Construct_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Frame layout is two header bytes, a two-byte length, the command code, the payload
            // and a one-byte checksum, so six bytes are added to the payload length.
            uint retLength = commandDataLength + 2u + 2u + 1u + 1u;
            sendCommandBytes = new byte[retLength];
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // 上一个帧头+该帧头到CS之间除了CS校验和的长度
            sendCommandBytes[2] = (byte)((retLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((retLength - 4) & 0xff);
            // 帧头之后内容为指令码
            sendCommandBytes[4] = commandCode;
            // 后面是指令数据内容
            byte tempSum = commandCode;
            // With no payload, the frame holds only the header, length, code and checksum. For
            // GET_REC_COMMAND this gives six bytes: header, 0x00 0x02, 0x02, 0x02.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                // Reads commandDataLength entries, so commandDataBytes must be at least that long.
                for (int i = 0; i < commandDataLength; i++)
                {
                    tempSum += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            // 添加CS校验字段段
            sendCommandBytes[retLength - 1] = tempSum;
            // The caller passes this length to Send_CAN_Data together with the array that was
            // filled through the ref parameter.
            return retLength;
        }
        #endregion

       
        

        #region //遥测数据
        /// <summary>
        /// 获取到的接收到的指令数数目
        /// </summary>
        private void Get_ReceivedCommand_Click(object sender, RoutedEventArgs e)
        {
            // Each query handler follows the same sequence: queue a badge increment, build a frame
            // with no payload, then send it. Any exception from building or sending is reported in
            // a dialog instead of being allowed to leave the click handler.
            try
            {
                // The badge update is queued through the dispatcher, so it runs after this handler
                // returns and does not wait for the send to finish.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(ReceivedCommandBadge);
                }), null);
                // This placeholder array is replaced by the ref parameter of
                // Construct_Send_Command_CAN_Channel.
                byte[] sendCommandBytes = new byte[0] ;
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_REC_COMMAND, null, 0, ref sendCommandBytes);
                // The frame goes out with the clamp sign type and the COMMAND sub-address. The
                // final string is a readable label passed along with the data.
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取接收到指令数");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                // The error dialog is queued on the UI dispatcher and uses the main window's
                // message box helper.
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }

        }
        /// <summary>
        /// 获取到的存储空间剩余大小
        /// </summary>
        private void Get_RemainSize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as the other query handlers, with the remaining-size command code.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(RemainSizeBadge);
                }), null);
                byte[] sendCommandBytes = new byte[0];
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_REMAIN_SIZE, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取剩余大小");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }

        }
        /// <summary>
        /// 获取到的系统运行时间
        /// </summary>
        private void Get_SystemRuntime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as the other query handlers, with the system runtime command code.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(SystemRuntimeBadge);
                }), null);
                byte[] sendCommandBytes = new byte[0];
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_SYSTEM_RUNTIME, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取系统运行时间");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }

        }
        /// <summary>
        /// 获取到的软件版本
        /// </summary>
        private void Get_SoftwareVersion_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as the other query handlers, with the software version command
                // code.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(SoftwareVersionBadge);
                }), null);
                byte[] sendCommandBytes = new byte[0];
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_SOFTWARE_VERSION, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取软件版本");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }

        }
        /// <summary>
        /// 获取到的系统状态参数
        /// </summary>
        private void Get_SystemStateParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as the other query handlers, with the system state command code.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(SystemStateParamBadge);
                }), null);
                byte[] sendCommandBytes = new byte[0];
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_SYSTEM_STATE_PARAM, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取系统状态参数");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }

        }
        /// <summary>
        /// 获取到的当前文件系统信息
        /// </summary>
        private void Get_CurrentFileSystemInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as the other query handlers, with the file system info command
                // code.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(CurrentFileSystemInfoBadge);
                }), null);
                byte[] sendCommandBytes = new byte[0];
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_CURRENT_FILE_SYSTEM_INFO, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取当前文件系统信息");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }
        /// <summary>
        /// 获取到的文件属性信息
        /// </summary>
        private void Get_FilePropertyInfo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The only query that carries a payload: one byte holding the file number the user
                // entered, which is checked before anything is sent.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(FilePropertyInfoBadge);
                }), null);
                byte[] commandDataBytes = new byte[1];
                byte[] sendCommandBytes = new byte[0];
                // Takes the current bound value, so whatever the file number box holds at click
                // time is sent.
                commandDataBytes[0] = memUnitData.NeededFileSerialNumber;

                // The number is a byte, so 0 is the only value below the range and 241 to 255 are
                // above it. Both cases show a message and send nothing.
                if (commandDataBytes[0] < 1 || commandDataBytes[0] > 240)
                {
                    //错误信息提示
                    MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                    {
                        AffirmativeButtonText = "OK",
                        ColorScheme = MetroDialogColorScheme.Theme
                    };
                    Dispatcher.BeginInvoke(new Action(() => {
                        MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "需要获取的文件号不在参数范围内!(1~240)", messageDialogSetting);
                    }), null);
                    // Returning here skips sending, but the badge increment queued above still
                    // runs.
                    return;
                }
                // With a one-byte payload the frame is 7 bytes long. For file 5 the checksum is
                // 0x07 + 0x05 = 0x0C.
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_FILE_PROPERTY_INFO, commandDataBytes, 1, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取文件属性信息");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }

        }
        /// <summary>
        /// 获取到的当前环境参数
        /// </summary>
        private void Get_CurrentEnviromentParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same sequence as the other query handlers, with the environment parameter
                // command code.
                Dispatcher.BeginInvoke(new Action(() => {
                    BadgeControl_Count(CurrentEnviromentParamBadge);
                }), null);
                byte[] sendCommandBytes = new byte[0];
                uint sendCommandLength = Construct_Send_Command_CAN_Channel(GET_CURRENT_ENVI_PARAM, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.SendCmdSignType.IXDARIA_Clamp,
                                        (byte)ALMENEX.FlyoutWindows.CANProcess.CMD_SUB_ADDR.COMMAND, //命令注入地址子地址
                                        sendCommandBytes, sendCommandLength, "艾可萨-获取当前环境参数");

            }
            catch (Exception ex)
            {
                //错误信息提示
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() => {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }
        #endregion

        #endregion

       

        #region Sub_SendReceived_CAN_Data_Process  接收CAN分控数据解析处理

        //数据管理
        private static Mutex mutex_CAN_Data_Receive = new Mutex(); //CAN FIFO数据锁
        /// <summary>
        /// Holds raw received bytes that may contain partial frames or stray bytes. They stay here
        /// until CAN_Data_Process takes out a complete frame or discards bytes while looking for a
        /// header.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();  //CAN通道接收分控数据队列

        /// <summary>
        /// 接收到的当前数据放入队列（接收数据）
        /// </summary>
        /// <param name="receiveBytes"></param>
        /// <param name="receiveLength"></param>
        public void Receive_CAN_Data(byte[] receiveBytes, uint receiveLength)
        {
            // Bytes are appended under the lock, one at a time, in arrival order. The first
            // receiveLength entries of receiveBytes are used.
            mutex_CAN_Data_Receive.WaitOne();
            for(int i = 0;i<receiveLength;i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            // Parsing runs straight after enqueuing, on the caller's thread and outside the lock.
            // Bytes of a frame that is still incomplete stay queued until a later call brings the
            // rest.
            CAN_Data_Process();
        }

        /// <summary>
        /// 当前位置的CAN数据处理（解析数据）
        /// </summary>
        public void CAN_Data_Process()
        {
            // Repeatedly takes a snapshot of the queue and either discards leading bytes until a
            // header is found, or decodes one complete frame and removes it. It stops when fewer
            // than six bytes remain or the frame at the front is still incomplete.
            try
            {
                uint tempQueueCount = 0;//CAN队列中数据数量
                mutex_CAN_Data_Receive.WaitOne();
                tempQueueCount = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();
                // Six bytes is the smallest complete frame (header, length, code, checksum), and
                // it is also the minimum needed to read indices 0 to 5 of the snapshot safely.
                while (tempQueueCount >= 6) //CAN队列中至少有6组数据时解析数据
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // The queue is copied so that bytes can be inspected without holding the lock.
                    // The copy is taken again on each pass because the queue changes after every
                    // removal.
                    byte[] receiveBytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();
                    //小于6个Byte时，使其在此循环，不满足条件的接收数据，掉入下次数据处理返回
                    //如果不是帧头直接移除数据队列数据
                    if (receiveBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0]) //帧头FIELD0
                    {
                        // A byte that cannot start a header is dropped on its own, which moves the
                        // search forward one byte at a time.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        tempQueueCount = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])//帧头FIELD1
                    {
                        // When the first head byte matches but the second does not, the first
                        // byte is dropped, and the second too unless it can start a header.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        tempQueueCount = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else
                    {
                        uint dataLength = 0;

                        // Rebuilds the big-endian length field, which counts code, payload and
                        // checksum. A value of 8 means a 6-byte payload and a 12-byte frame in
                        // total.
                        dataLength = ((uint)receiveBytes[2] << 8) | receiveBytes[3];
                        //长度字段至少包含指令码与CS校验和，否则视为无效帧头并移除
                        if (dataLength < 2u)
                        {
                            // Only the first header byte is removed, so the search can find a
                            // header that starts one byte further along.
                            mutex_CAN_Data_Receive.WaitOne();
                            receive_Queue_CAN_Data.Dequeue();
                            tempQueueCount = (uint)receive_Queue_CAN_Data.Count;
                            mutex_CAN_Data_Receive.ReleaseMutex();
                            continue;
                        }
                        //当数据长度大于Queue数量时跳出循环
                        if (dataLength + 4u > tempQueueCount)
                        {
                            // The frame is incomplete. Its bytes remain queued and are parsed
                            // again when more data arrives through Receive_CAN_Data.
                            break;
                        }
                        byte commandCode = receiveBytes[4];
                        // Recomputes the sender's checksum: the code plus every payload byte,
                        // modulo 256, over dataLength - 2 payload bytes starting at index 5.
                        byte tempSum = commandCode;
                        for (int i = 0; i < dataLength - 2; i++)
                            tempSum += receiveBytes[5 + i];
                        // The checksum sits at index dataLength + 3. For a length of 8, the
                        // payload occupies indices 5 to 10 and the checksum is at 11.
                        if (tempSum == receiveBytes[dataLength + 3])
                        {
                            // The payload is copied out of the snapshot so the decoder gets an
                            // array that holds only the data bytes.
                            byte[] commandValidData = new byte[dataLength - 2];
                            Array.Copy(receiveBytes,5,commandValidData,0,dataLength - 2);       
                            DataDisplayAndSave(commandCode, commandValidData, dataLength - 2);
                        }
                        //解析完成后返回的数据，移除出队列
                        mutex_CAN_Data_Receive.WaitOne();
                        // The whole frame, dataLength + 4 bytes, is removed whether or not the
                        // checksum matched. A frame that fails the check is therefore dropped
                        // without being decoded or reported.
                        for(int i=0;i<dataLength+4;i++)
                            receive_Queue_CAN_Data.Dequeue();
                        tempQueueCount = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during parsing ends this pass and is shown to the user. Bytes
                // still in the queue are examined again on the next call.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }

        /// <summary>
        /// 数据显示与保存
        /// </summary>
        /// <param name="commandCodeByte"></param>
        /// <param name="commandValidData"></param>
        /// <param name="dataLength"></param>
        public void DataDisplayAndSave(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // Dispatches on the reply code. Telemetry codes are length-checked, decoded into
            // memUnitData and saved on a new background thread. Codes from other panels are passed
            // unchanged to the view that owns them. Any other code is ignored.
            switch (commandCodeByte)
            {
                //遥测命令 0x00 2.1
                #region //遥测数据解析显示

                #region //遥测数据解析
                case GET_SYSTEM_RUNTIME:
                    {
                        // A wrong payload length returns without decoding or saving, so the bound
                        // values keep what they showed before.
                        if (dataLength != SYSTEM_RUNTIME_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_SystemRuntime(commandValidData);

                        //数据保存
                        Thread saveSingal1 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveSystemRuntimeToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal1.Start(memUnitData);
                    }
                    break;
                case GET_REC_COMMAND:
                    {
                        // A received-command reply must carry exactly 8 bytes before it is
                        // decoded.
                        if (dataLength != REC_COMMAND_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_ReceivedCommand(commandValidData);

                        //数据保存
                        Thread saveSingal2 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveReceivedCommandToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal2.Start(memUnitData);
                    }
                    break;
                case GET_SOFTWARE_VERSION:
                    {
                        // A software version reply must carry exactly 2 bytes before it is
                        // decoded.
                        if (dataLength != SOFTWARE_VERSION_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_SoftwareVersion(commandValidData);

                        //数据保存
                        Thread saveSingal3 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveSoftwareVersionToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal3.Start(memUnitData);
                    }
                    break;
                case GET_REMAIN_SIZE:
                    {
                        // A remaining-size reply must carry exactly 4 bytes before it is decoded.
                        if (dataLength != REMAIN_SIZE_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_RemainSize(commandValidData);

                        //数据保存
                        Thread saveSingal3 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveRemainSizeToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal3.Start(memUnitData);
                    }
                    break;
                case GET_SYSTEM_STATE_PARAM:
                    {
                        // A system state reply must carry exactly 10 bytes before it is decoded.
                        if (dataLength != SYSTEM_STATE_PARAM_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_SystemRunState(commandValidData);

                        //数据保存
                        Thread saveSingal3 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveSystemRunStateToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal3.Start(memUnitData);
                    }
                    break;
                case GET_CURRENT_FILE_SYSTEM_INFO:
                    {
                        // The file system info reply has variable length, so only a minimum of 3
                        // bytes is enforced before decoding.
                        if (dataLength < 3) return;
                        memUnitData.Calculate_CurrentFileSystemInfo(commandValidData);

                        //数据保存
                        Thread saveSingal3 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveCurrentFileSystemInfoToFile))
                        {
                            IsBackground = true
                        };
                        // Started through the dispatcher, so it runs after the list updates queued
                        // above.
                        Dispatcher.BeginInvoke(new Action(() => saveSingal3.Start(memUnitData)));
                    }
                    break;
                case GET_FILE_PROPERTY_INFO:
                    {
                        // A file property reply must carry exactly 17 bytes before it is decoded.
                        if (dataLength != FILE_PROPERTY_INFO_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_FileProperty(commandValidData);

                        //数据保存
                        Thread saveSingal3 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveFilePropertyToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal3.Start(memUnitData);
                    }
                    break;
                case GET_CURRENT_ENVI_PARAM:
                    {
                        // An environment reply must carry exactly 8 bytes before it is decoded.
                        if (dataLength != CURRENT_ENVI_PARAM_DATA_RESPONSE_LENGTH) return;
                        memUnitData.Calculate_CurrentEnviromentParam(commandValidData);

                        //数据保存
                        Thread saveSingal3 = new Thread(new ParameterizedThreadStart(SaveDecodeData.SaveCurrentEnviromentParamToFile))
                        {
                            IsBackground = true
                        };
                        saveSingal3.Start(memUnitData);
                    }
                    break;
                #endregion

                #region //遥控数据解析
                // Codes 0x11 to 0x20 and 0x31 belong to the telecontrol panel. The payload is handed over
                // unchanged.
                case 0x11:
                case 0x12:
                case 0x13:
                case 0x14:
                case 0x15:
                case 0x16:
                case 0x17:
                case 0x18:
                case 0x19:
                case 0x1A:
                case 0x1B:
                case 0x1C:
                case 0x1D:
                case 0x1E:
                case 0x1F:
                case 0x20:
                case 0x31:
                    {
                        // Forwarded unchanged to the telecontrol view, which checks the length and
                        // decodes the data itself.
                        MainWindow.thisMainWindow.AKS_MemUnit_TelecontrolControl.DataDisplayAndSave(commandCodeByte, commandValidData, dataLength);
                    }
                    break;
                #endregion

                #region //探测数据解析
                // Codes 0xC0 and 0xC1 are passed unchanged to the OccuRece view.
                case 0xC0:
                case 0xC1:
                    {
                        MainWindow.thisMainWindow.AKS_OccuReceViewControl.DataDisplayAndSave(commandCodeByte, commandValidData, dataLength);
                    }
                    break;
                #endregion  

                #region //文件读取解析
                // Codes 0x90 to 0x93 are passed unchanged to the camera unit view.
                case 0x90:
                case 0x91:
                case 0x92:
                case 0x93:
                    {
                        MainWindow.thisMainWindow.AKS_CameraUnitViewControl.DataDisplayAndSave(commandCodeByte, commandValidData, dataLength);
                    }
                    break;
                #endregion

                #region //压缩单元解析
                // These case labels are constants declared on AKS_CompressUnitView. Their values
                // must differ from every other label in this switch, or it will not compile.
                case AKS_CompressUnitView.COMPRESS_WRITE_BACK:
                case AKS_CompressUnitView.STOP_COMPRESS:
                case AKS_CompressUnitView.COMPRESS_MODE_SELECT:
                    {
                        MainWindow.thisMainWindow.AKS_CompressUnitViewControl.DataDisplayAndSave(commandCodeByte, commandValidData, dataLength);
                    }
                    break;
                #endregion
                #endregion
            }
        }

        /// <summary>
        /// 获取艾可萨相应指令的类型
        /// </summary>
        /// <param name="commandCode">艾可萨指令的指令码</param>
        /// <returns></returns>
        public static CommandType GetCommandType(byte commandCode)
        {
            //根据指令码取得的指令码类型
            CommandType comType = CommandType.UnvalidCommand;
            // Any code from 0x01 to 0x08 counts as telemetry. Everything else, including the codes
            // this view forwards to other panels such as 0x11 or 0xC0, is reported as
            // UnvalidCommand.
            if ((commandCode >= GET_SYSTEM_RUNTIME && commandCode <= GET_CURRENT_ENVI_PARAM))          //遥测信号的指令码
            {
                comType = CommandType.TelemetryCommand;
            }
            return comType;
        }

        /// <summary>
        /// 根据指令码获取指令名称
        /// </summary>
        /// <param name="commandCodeID">指令码</param>
        /// <returns></returns>
        public static string GetCommandNameString(byte commandCodeID)
        {
            // Maps each telemetry command code to its display name. A code outside 0x01 to 0x08
            // matches no case and gets back this initial value.
            string str = "";
            switch (commandCodeID)
            {
                //--记忆合金存储单元
                //查询命令
                case GET_SYSTEM_RUNTIME: //获取系统运行时间
                    str = "获取系统运行时间";
                    break;
                case GET_REC_COMMAND: //获取指令集
                    str = "获取接收到的指令数";
                    break;
                case GET_SOFTWARE_VERSION: //固件版本信息
                    str = "获取固件版本";
                    break;
                case GET_REMAIN_SIZE: //获取存储空间剩余量
                    str = "获取存储空间剩余大小";
                    break;
                case GET_SYSTEM_STATE_PARAM: //获取系统状态参数
                    str = "获取系统状态参数";//获取系统存储空间大小和可用空间大小，以及系统的工作状态
                    break;
                case GET_CURRENT_FILE_SYSTEM_INFO: //获取当前文件系统信息
                    str = "获取当前文件系统信息";//正在保存和重播的文件信息以及文件数量
                    break;
                case GET_FILE_PROPERTY_INFO: //获取文件属性
                    str = "获取文件属性信息";//根据文件序号获取对应文件的属性信息
                    break;
                case GET_CURRENT_ENVI_PARAM: //获取当前环境参数
                    str = "获取当前环境参数";//获取当前记忆合金设备的平台供电电流和温度
                    break;
                //--记忆合金存储单元
            }
            // Only the eight telemetry codes have names here. The forwarded codes handled in
            // DataDisplayAndSave are not covered.
            return str;
        }

        #endregion
    }
}
