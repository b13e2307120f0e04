/*
 * Drives the on-board computer (OBC) panel. Button handlers build framed commands and send them
 * through CANProcess. Incoming CAN bytes are queued under a mutex, cut into frames and checked.
 * Each valid frame is routed by command code, either into obcData (shown through data binding and
 * saved to file on background threads) or to the gyroscope, sun sensor, magnetometer or GPS views.
 * The static GetCommandType and GetOBCCommandNameString helpers classify and name codes by
 * checking this class first and then those views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;
using ALMENEX.ViewWindows.ADCS;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// OBCView.xaml 的交互逻辑
    /// </summary>
    public partial class OBCView : UserControl
    {

        //OBC遥测、遥控指令编码
        public const byte GET_RUN_TIME = 0x01;
        /// <summary>
        /// Request codes sit below 0x80; received frames carry the same codes, so
        /// DataDisplayAndSave_OBC switches on these constants to decode replies.
        /// </summary>
        public const byte GET_RTC_TIME = 0x02;
        public const byte GET_POWER = 0x03;
        public const byte GET_TEMPERATURE = 0x04;
        public const byte GET_SOFTWARE_VERSION = 0x05;
        public const byte GET_RESTART_NUMBER = 0x06;
        public const byte GET_SOLAR_DEPLOY_STATE = 0x07;
        /// <summary>
        /// Command codes from 0x81 up are sent by the try/catch button handlers, which use first
        /// argument 0 to Send_CAN_Data instead of 3.
        /// </summary>
        public const byte RESET_SYSTEM = 0x81;
        public const byte UPDATA_RTC_TIME = 0x82;
        public const byte CLEAR_RESTART_NUMBER = 0x83;
        public const byte CONTROL_FIRE_UNFOLD_LINE = 0x84;

        //OBC遥测各遥测包长度
        public const byte RUN_TIME_RESPONSE_LENGTH = 0x04;
        /// <summary>
        /// Expected data-field lengths of replies, not counting the command code and checksum.
        /// DataDisplayAndSave_OBC drops any reply whose data length differs; the software version
        /// reply must be 0x15 (21) bytes.
        /// </summary>
        public const byte RTC_TIME_RESPONSE_LENGTH = 0x06;
        public const byte POWER_RESPONSE_LENGTH = 0x02;
        public const byte TEMPERATURE_RESPONSE_LENGTH = 0x02;
        public const byte SOFTWARE_VERSION_RESPONSE_LENGTH = 0x15;
        public const byte RESTART_NUMBER_RESPONSE_LENGTH = 0x02;
        public const byte SOLAR_DEPLOY_STATE_RESPONSE_LENGTH = 0x02;

        //定义OBC各种数据结构
        public OBCData obcData = new OBCData();

        /// <summary>
        /// Created in the constructor and used only as the target of the save threads that
        /// DataDisplayAndSave_OBC starts.
        /// </summary>
        public SaveOBCDecodeDataToFile SaveOBCDecodeData;

        /// <summary>
        /// Static, so one lock is shared by every OBCView instance. It guards every read and change
        /// of receive_Queue_CAN_Data.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();                                    //can通道数据接收互斥量
        /// <summary>
        /// Holds raw bytes across calls, so a frame split over several CAN deliveries stays here
        /// until its last byte arrives.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();              //CAN数据接收队列（缓存）

        /// <summary>
        /// The saver is created before the bindings are set up. Both exist before any button
        /// handler or receive call can use them.
        /// </summary>
        public OBCView()
        {
            InitializeComponent();
            SaveOBCDecodeData = new SaveOBCDecodeDataToFile();
            DataAndControlBinging_Init();
        }

        //初始化数据绑定
        private void DataAndControlBinging_Init()
        {
            //遥测实时数据绑定
            OBCRuntimeTextBox.DataContext = obcData;
            // All display boxes share the single obcData instance, so values written by the
            // Calculate_* methods and RunTime show up through their bindings.
            OBCRTCtimeTextBox.DataContext = obcData;
            OBCPowerTextBwerox.DataContext = obcData;
            OBCSoftwareVersionTextBox.DataContext = obcData;
            OBCTemperatureTextBox.DataContext = obcData;
            OBCRestartNumberTextBox.DataContext = obcData;
            OBCSolarDeployStateTextBox.DataContext = obcData;

            //遥控数据绑定
            OBCUpdataRTCTimeYear_TextBox.DataContext = obcData;
            // The command input boxes also bind to obcData. The RTC update and wire burn handlers
            // read their values from those properties rather than from the controls.
            OBCUpdataRTCTimeMonth_TextBox.DataContext = obcData;
            OBCUpdataRTCTimeDay_TextBox.DataContext = obcData;
            OBCUpdataRTCTimeHour_TextBox.DataContext = obcData;
            OBCUpdataRTCTimeMinute_TextBox.DataContext = obcData;
            OBCUpdataRTCTimeSecond_TextBox.DataContext = obcData;
            ControlFiringUnfoldLine_ChannelComboBox.DataContext = obcData;
            ControlFiringUnfoldLine_TimeTextbox.DataContext = obcData;
        }

        /// <summary>
        /// Counts clicks on a request button in its badge. It treats a null or empty badge as 0,
        /// adds one and clears the badge once the count reaches 100.
        /// </summary>
        private void BadgeControl_Count(Badged badgedControl)
        {
            // An empty badge starts at 0, so the first click shows 1.
            if (badgedControl.Badge == null || Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }
            // Reads the current badge back as text. This works because only integers or null are
            // ever stored here.
            int temp = int.Parse(badgedControl.Badge.ToString()) + 1;
            // Example: a badge at 99 becomes 100, which fails the test and is cleared to null. The
            // next click restarts it at 0 and then shows 1.
            badgedControl.Badge = temp < 100 ? temp : (Object)null;
        }


        /// <summary>
        /// 构造组件发送通道CAN指令函数
        /// </summary>
        /// <param name="commandCode">指令码字节</param>
        /// <param name="commandDataBytes">指令数据</param>
        /// <param name="commandDataLength">指令数据长度</param>
        /// <param name="sendCommandBytes">带指令帧头的数据包</param>
        /// <returns>返回发送数据长度</returns>
        public static UInt32 Construct_OBC_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Total frame size is the data plus 2 head bytes, 2 length bytes, 1 code byte and 1
            // checksum byte. With no data this gives 6; the RTC update with 6 data bytes gives 12.
            UInt32 dataFieldLength = commandDataLength + 2 + 2 + 1 + 1;              //指令数据域、帧头、长度、指令码和校验字节的长度之和
            sendCommandBytes = new byte[dataFieldLength];
            //设置包头
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            //设置长度
            sendCommandBytes[2] = (byte)((dataFieldLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((dataFieldLength - 4) & 0xFF);
            //设置指令代码编码段
            sendCommandBytes[4] = commandCode;
            // The checksum is the byte-wide sum of the code and all data bytes, wrapping modulo
            // 256. CAN_Data_Process_OBC checks received frames with the same rule.
            byte numSum = commandCode;
            //设置指令数据域
            if ((commandDataLength > 0) && (commandDataBytes != null))
            {
                for (int i = 0; i < commandDataLength; i++)
                {
                    numSum += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            //设置校验字节
            sendCommandBytes[dataFieldLength - 1] = numSum;
            return dataFieldLength;
        }

        //获取OBC运行时间
        private void Get_RunTime_Click(object sender, RoutedEventArgs e)
        {
            // The badge update is posted to the dispatcher, so the send below happens first on
            // this thread without waiting for the badge.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(RunTimeBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_RUN_TIME, null, 0, ref sendCommandBytes);
            // Every request handler in this group passes 3 as the first argument to Send_CAN_Data,
            // and each differs only in code, badge and log text.
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取运行时间");
        }
        //获取OBC RTC时间
        private void Get_RTCTime_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as Get_RunTime_Click, with the RTC request code and badge.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(RTCTimeBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_RTC_TIME, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取rtc时间");
        }
        //获取OBC功耗
        private void Get_Power_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(PowerBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_POWER, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取功耗");
        }
        //获取OBC软件版本
        private void Get_SoftwareVersion_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(SoftwareVersionBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_SOFTWARE_VERSION, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取软件版本");
        }
        //获取OBC温度
        private void Get_Temperature_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(TemperatureBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_TEMPERATURE, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取温度");
        }
        //获取OBC重启次数
        private void Get_RestartNumber_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(RestartNumberBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_RESTART_NUMBER, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取重启次数");
        }
        //获取OBC帆板展开状态
        private void Get_SolarDeployState_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern again. The reply to this code is decoded by the GET_SOLAR_DEPLOY_STATE
            // case in DataDisplayAndSave_OBC.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                BadgeControl_Count(SolarDeployStateBadge);
            }));
            byte[] sendCommandBytes = new byte[0];
            UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(GET_SOLAR_DEPLOY_STATE, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 1, sendCommandBytes, sendLength, "OBC-获取帆板展开状态");
        }
        //复位OBC
        private void Button_Reset_OBC_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the requests, the command handlers catch any exception from building or
            // sending and show it in a dialog.
            try
            {
                byte[] sendCommandBytes = new byte[0];
                UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(RESET_SYSTEM, null, 0, ref sendCommandBytes);
                // The reset command carries no data, so its frame is the same 6-byte shape as a
                // request.
                CANProcess.Send_CAN_Data(0, 1, sendCommandBytes, sendLength, "OBC-重新启动");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                // The message box is posted through the dispatcher so that it is shown on the UI
                // thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        //清空OBC重启计数
        private void Button_Clear_RestartNumber_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] sendCommandBytes = new byte[0];
                UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(CLEAR_RESTART_NUMBER, null, 0, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 1, sendCommandBytes, sendLength, "OBC-清空重启计数");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        //上注更新OBC RTC时间
        private void ButtonUpdataRTCTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Data order is year, month, day, hour, minute, second. Each value is cast to a
                // single byte before sending.
                byte[] commandDataBytes = new byte[6];               //指令数据域
                commandDataBytes[0] = (byte)obcData.UpdataRTCTimeYear;
                commandDataBytes[1] = (byte)obcData.UpdataRTCTimeMonth;
                commandDataBytes[2] = (byte)obcData.UpdataRTCTimeDay;
                commandDataBytes[3] = (byte)obcData.UpdataRTCTimeHour;
                commandDataBytes[4] = (byte)obcData.UpdataRTCTimeMinute;
                commandDataBytes[5] = (byte)obcData.UpdataRTCTimeSecond;

                byte[] sendCommandBytes = new byte[0];
                // Six data bytes give a 12-byte frame whose length field is 8.
                UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(UPDATA_RTC_TIME, commandDataBytes, 6, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 1, sendCommandBytes, sendLength, "OBC-上注更新RTC时间");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        //控制展开烧线操作
        private void ButtonControlFiringUnfoldLine_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] commandDataBytes = new byte[2];               //指令数据域
                // The value sent is one more than the stored channel value, so a stored 0 goes out
                // as channel 1. The burn time follows as a single byte.
                commandDataBytes[0] = (byte)(obcData.ControlFiringUnfoldLine_Channel + 1); //通道选项
                commandDataBytes[1] = (byte)obcData.ControlFiringUnfoldLine_Time;          //烧线时间

                byte[] sendCommandBytes = new byte[0];
                UInt32 sendLength = Construct_OBC_Send_Command_CAN_Channel(CONTROL_FIRE_UNFOLD_LINE, commandDataBytes, 2, ref sendCommandBytes);
                CANProcess.Send_CAN_Data(0, 1, sendCommandBytes, sendLength, "OBC-控制展开烧线操作");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        /// <summary>
        /// OBC接收CAN数据接收处理函数（外部CAN通道调用）
        /// </summary>
        /// <param name="receiveBytes"></param>
        /// <param name="receiveLength"></param>
        public void Receive_CAN_Data_OBC(byte[] receiveBytes, UInt32 receiveLength)
        {
            // Receive entry point: appends the first receiveLength bytes to the shared queue under
            // the mutex. It then parses on the caller's thread.
            mutex_CAN_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            // Parsing runs after the lock is released, and CAN_Data_Process_OBC takes the lock
            // again for each step.
            CAN_Data_Process_OBC();
        }
        //OBC接收CAN数据处理函数
        public void CAN_Data_Process_OBC()
        {
            try
            {
                UInt32 Count;
                while (true)
                {
                    // Each pass reads the queue length first and stops parsing while fewer than 6
                    // bytes are waiting, since 6 is the smallest possible frame.
                    mutex_CAN_Data_Receive.WaitOne();                               //临界区（可精简）-查询队列剩余数据量
                    Count = (UInt32)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();                          //临界区（可精简）-查询队列剩余数据量
                    if (Count < 6)                                               //数据包有效性检查 
                        break;
                    mutex_CAN_Data_Receive.WaitOne();                               //临界区-复制队列数据
                    // Works on a copy of the queue, so checks and decoding run without the lock.
                    // Bytes are removed later under the lock, once the frame is settled.
                    byte[] validCommandBytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();                          //临界区-复制队列数据
                    // Resynchronises on the two-byte head: a wrong first byte is dropped one at a
                    // time until a head byte leads the queue.
                    if (validCommandBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else if (validCommandBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // The first byte is a valid head start but the second is wrong, so the
                        // first byte is dropped.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        // The second byte is dropped too unless it equals the first head byte,
                        // because then it may start the next frame.
                        if (validCommandBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else
                    {
                        // Big-endian length of code, data and checksum. For example, bytes 0x00
                        // 0x06 mean 4 data bytes, and the whole frame is 10 bytes.
                        UInt32 Package_Content_Length = ((uint)validCommandBytes[2] << 8) + validCommandBytes[3];
                        // A length below 2 cannot hold a code and checksum, so one byte is dropped
                        // and the search for a head goes on.
                        if (Package_Content_Length < 2)
                        {
                            mutex_CAN_Data_Receive.WaitOne();
                            receive_Queue_CAN_Data.Dequeue();
                            Count = (UInt32)receive_Queue_CAN_Data.Count;
                            mutex_CAN_Data_Receive.ReleaseMutex();
                            continue;
                        }
                        // The frame needs length + 4 bytes in total. If fewer are queued, parsing
                        // stops, and the tail waits for the next Receive_CAN_Data_OBC call.
                        if ((Package_Content_Length + 4) > Count)//数据帧长度是否接收完整
                        {
                            break;
                        }
                        else
                        {
                            Byte Command_Code = validCommandBytes[4];
                            Byte Num_Sum = Command_Code;
                            // Rebuilds the checksum over the code and its length - 2 data bytes,
                            // matching Construct_OBC_Send_Command_CAN_Channel.
                            for (int i = 0; i < Package_Content_Length - 2; i++)//检验和计算
                                Num_Sum += validCommandBytes[5 + i];
                            // The checksum sits at index length + 3, the last byte of the frame.
                            // For a length of 6 that is index 9.
                            if (Num_Sum == validCommandBytes[Package_Content_Length + 3])
                            {
                                // Only the data bytes, without head, length, code or checksum, are
                                // passed on for decoding.
                                Byte[] validDataBytes = new Byte[Package_Content_Length - 2];
                                Array.Copy(validCommandBytes, 5, validDataBytes, 0, Package_Content_Length - 2);
                                DataDisplayAndSave_OBC(Command_Code, validDataBytes, Package_Content_Length - 2);
                            }
                            // The whole frame (length + 4 bytes) is removed whether or not the
                            // checksum matched, so a bad frame is dropped rather than rescanned.
                            mutex_CAN_Data_Receive.WaitOne();
                            for (int i = 0; i < Package_Content_Length + 4; i++)
                                receive_Queue_CAN_Data.Dequeue();
                            Count = (uint)receive_Queue_CAN_Data.Count;
                            mutex_CAN_Data_Receive.ReleaseMutex();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends parsing for this call. The error dialog is shown by a direct
                // call rather than through the dispatcher.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }
        //OBC结构体显示和保存
        private void DataDisplayAndSave_OBC(byte commandCodeByte, byte[] commandValidData, UInt32 dataLength)
        {

            // Routes a checked data field by command code. OBC replies update obcData, and
            // attitude sensor codes go to the matching view on the main window.
            switch (commandCodeByte)
            {
                case GET_RUN_TIME://OBC运行时间
                    // Each OBC case first checks the data length against its *_RESPONSE_LENGTH
                    // constant. A mismatch returns without changing obcData or saving.
                    if (dataLength != RUN_TIME_RESPONSE_LENGTH)
                        return;
                    // Formats the four bytes as days, hours, minutes and seconds. For example,
                    // bytes 1, 2, 3, 4 give "1天2时3分4秒".
                    string runTime = "" + commandValidData[0] + "天" + commandValidData[1] + "时";
                    runTime += commandValidData[2] + "分" + commandValidData[3] + "秒";
                    obcData.RunTime = runTime;

                    // Each save runs on a new background thread that gets the shared obcData, so
                    // this method does not wait on file writing. Background threads also do not
                    // keep the process alive.
                    Thread saveRunTimeThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SaveRunTimeToFile));
                    saveRunTimeThread.IsBackground = true;
                    saveRunTimeThread.Start(obcData);
                    break;

                case GET_RTC_TIME://rtc时间
                    if (dataLength != RTC_TIME_RESPONSE_LENGTH)
                        return;
                    // Decoding is left to obcData, which also updates the bound display. The same
                    // applies to the power, temperature, software version, restart count and solar
                    // deploy cases below.
                    obcData.Calculate_RTC_Time(commandValidData);
                    Thread saveRTCTimeThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SaveRTCTTimeFile));
                    saveRTCTimeThread.IsBackground = true;
                    saveRTCTimeThread.Start(obcData);
                    break;

                case GET_POWER:                   //功耗参数
                    if (dataLength != POWER_RESPONSE_LENGTH)
                        return;
                    obcData.Calculate_Power_Info(commandValidData);
                    Thread saveOBCPowerThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SavePowerInfoToFile));
                    saveOBCPowerThread.IsBackground = true;
                    saveOBCPowerThread.Start(obcData);
                    break;

                case GET_TEMPERATURE:           //温度参数
                    if (dataLength != TEMPERATURE_RESPONSE_LENGTH)
                        return;
                    obcData.Calculate_Temperature_Info(commandValidData);
                    Thread saveOBCTemperatureThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SaveTemperatureToFile));
                    saveOBCTemperatureThread.IsBackground = true;
                    saveOBCTemperatureThread.Start(obcData);
                    break;

                case GET_SOFTWARE_VERSION:          //软件版本参数
                    if (dataLength != SOFTWARE_VERSION_RESPONSE_LENGTH)
                        return;
                    obcData.Calculate_Software_Version_Info(commandValidData);
                    Thread saveOBCSoftwareVersionThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SaveSoftwareVersionToFile));
                    saveOBCSoftwareVersionThread.IsBackground = true;
                    saveOBCSoftwareVersionThread.Start(obcData);
                    break;

                case GET_RESTART_NUMBER:                  //重启次数参数
                    if (dataLength != RESTART_NUMBER_RESPONSE_LENGTH)
                        return;
                    obcData.Calculate_Rstart_Number_Info(commandValidData);
                    Thread saveOBCRstartNumberThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SaveRstartNumberToFile));
                    saveOBCRstartNumberThread.IsBackground = true;
                    saveOBCRstartNumberThread.Start(obcData);
                    break;

                case GET_SOLAR_DEPLOY_STATE://帆板展开状态
                    if (dataLength != SOLAR_DEPLOY_STATE_RESPONSE_LENGTH)
                        return;
                    obcData.Calculate_Solar_Deploy_State_Info(commandValidData);
                    Thread saveSolarDeployStateThread = new Thread(new ParameterizedThreadStart(SaveOBCDecodeData.SaveSolarDeployStateToFile));
                    saveSolarDeployStateThread.IsBackground = true;
                    saveSolarDeployStateThread.Start(obcData);
                    break;

                //姿态反馈及遥测
                case 0x11://陀螺仪解析
                    // Sensor codes are forwarded unchanged with their code, data and length. Any
                    // length check is up to the receiving view.
                    MainWindow.thisMainWindow.GyroscopeViewControl.DataDisplayAndSave_Gyroscope(commandCodeByte, commandValidData, dataLength);
                    break;

                case 0x21://太阳敏感器解析
                    MainWindow.thisMainWindow.SunSensorViewControl.DataDisplayAndSave_Sunsensor(commandCodeByte, commandValidData, dataLength);
                    break;

                case 0x31://磁强计解析
                    MainWindow.thisMainWindow.MagnetometerViewControl.DataDisplayAndSave_Magnetometer(commandCodeByte, commandValidData, dataLength);
                    break;

                case 0x71://GPS解析
                    MainWindow.thisMainWindow.GPSViewControl.DataDisplayAndSave_GPS(commandCodeByte, commandValidData, dataLength);
                    break;
                // Codes not listed here are ignored, and their frame has already been removed from
                // the queue.
                default:
                    break;
            }
        }


        /// <summary>
        /// 根据指令编码判断指令类型
        /// </summary>
        /// <param name="commandCode">指令编码</param>
        /// <returns>指令类型</returns>
        public static CommandType GetCommandType(byte commandCode)
        {
            // Starts as UnvalidCommand so that a code matched nowhere comes back as invalid.
            CommandType tempCommandType = CommandType.UnvalidCommand;
            // The request codes from GET_RUN_TIME through GET_RESTART_NUMBER (0x01 to 0x06) count
            // as telemetry.
            if ((commandCode >= GET_RUN_TIME) && (commandCode <= GET_RESTART_NUMBER))
            {
                tempCommandType = CommandType.TelemetryCommand;
            }
            else if ((commandCode >= RESET_SYSTEM) && (commandCode <= CONTROL_FIRE_UNFOLD_LINE))
            {
                // Codes from RESET_SYSTEM through CONTROL_FIRE_UNFOLD_LINE (0x81 to 0x84) count as
                // telecontrol.
                tempCommandType = CommandType.TelecontrolCommand;
            }
            else if ((tempCommandType = GyroscopeView.GetCommandType(commandCode)) != CommandType.UnvalidCommand)
            {

            }
            else if ((tempCommandType = SunSensorView.GetCommandType(commandCode)) != CommandType.UnvalidCommand)
            {

            }
            else if ((tempCommandType = MagnetometerView.GetCommandType(commandCode)) != CommandType.UnvalidCommand)
            {

            }
            else if ((tempCommandType = GPSView.GetCommandType(commandCode)) != CommandType.UnvalidCommand)
            {

            }
            // For other codes, the assignments inside the else-if conditions ask the gyroscope,
            // sun sensor, magnetometer and GPS views in that order. The first non-invalid answer
            // is kept; if none answers, GPSView's UnvalidCommand remains.
            return tempCommandType;
        }

        /// <summary>
        /// 指令编码转字符串说明
        /// </summary>
        /// <param name="commandCodeID">指令编码</param>
        /// <returns>指令说明</returns>
        public static String GetOBCCommandNameString(byte commandCodeID)
        {
            // An empty string means no name, both here and in the view lookups below.
            String commandNameString = "";
            switch (commandCodeID)
            {
                case GET_RUN_TIME:
                    commandNameString = "获取OBC运行时间";
                    break;
                case GET_RTC_TIME:
                    commandNameString = "获取RTC时间";
                    break;
                case GET_POWER:
                    commandNameString = "获取OBC功耗";
                    break;
                case GET_TEMPERATURE:
                    commandNameString = "获取OBC温度";
                    break;
                case GET_SOFTWARE_VERSION:
                    commandNameString = "获取OBC软件版本";
                    break;
                case GET_RESTART_NUMBER:
                    commandNameString = "获取OBC重启次数";
                    break;
                case RESET_SYSTEM:
                    commandNameString = "复位OBC";
                    break;
                case UPDATA_RTC_TIME:
                    commandNameString = "上注OBC RTC时间";
                    break;
                case CLEAR_RESTART_NUMBER:
                    commandNameString = "清空OBC重启计数";
                    break;
                case CONTROL_FIRE_UNFOLD_LINE:
                    commandNameString = "控制OBC展开烧线操作";
                    break;
                default:
                    break;
            }
            // If the switch found a name, the chain stops. Otherwise the views are asked in the
            // same order as in GetCommandType, and the first non-empty name is kept.
            if (commandNameString != "") { }
            else if ((commandNameString = GyroscopeView.GetCommandNameString(commandCodeID)) != "") { }
            else if ((commandNameString = SunSensorView.GetCommandNameString(commandCodeID)) != "") { }
            else if ((commandNameString = MagnetometerView.GetCommandNameString(commandCodeID)) != "") { }
            else if ((commandNameString = GPSView.GetCommandNameString(commandCodeID)) != "") { }
            // Returns the name found, or an empty string when neither this class nor any view
            // knows the code.
            return commandNameString;
        }
    }
}
