/*
 * Builds star tracker query frames for the CAN channel and decodes the replies into bound display
 * objects. Each button handler bumps its badge counter, builds a frame with
 * Construct_Star_Tracker_Send_Command_CAN_Channel and hands it to CANProcess.Send_CAN_Data.
 * Incoming bytes go through Receive_CAN_Data into a mutex-guarded byte queue, and
 * CAN_Data_Process_Star_Tracker then finds the frame head, waits for a full frame and checks its
 * checksum. It passes the payload to DataDisplayAndSave_StarTracker, which decodes it into one of
 * three data objects bound in DataAndControlBinging_Init and saves that object on a background
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;


using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;
using System.Windows.Interop;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Windows.Threading;
using ALMENEX.DataClass.SaveDatatoFiles;
using ALMENEX.DataClass.ADCS;

namespace ALMENEX.ViewWindows.ADCS
{
    /// <summary>
    /// D_StarTrackerView.xaml 的交互逻辑
    /// </summary>
    public partial class D_StarTrackerView : UserControl
    {
        
        //多线程代码
        public Save_D_StarTrackerDecodeDataToFile Save_D_StarTrackerDecodeData;
        /// <summary>
        /// These three instances are given to the text boxes as DataContext once, at construction.
        /// Assigning a new object to one of these fields later would leave the boxes bound to the
        /// old one, so decoding always fills the existing instance instead.
        /// </summary>
        public D_StarTrackerData starData = new D_StarTrackerData();
        public D_StarTrackerData starData_selftest = new D_StarTrackerData();
        public D_StarTrackerData_Control_Param starData_ControlParam = new D_StarTrackerData_Control_Param();
        /// <summary>
        /// Command codes sent in byte 4 of a frame. GetCommandType relies on SELFTEST through
        /// GET_SATELLITE_POINT_DATA being the contiguous range 3 to 5, and on SWITCH_WORK_MODE to
        /// INTERNAL_PARAM_MODIFY being 1 to 2.
        /// </summary>
        public const Byte GET_TELEMETRY_DATA = 0xFF;//获取星敏遥测数据
        public const Byte SELFTEST = 0x03;
        public const Byte GET_CONTROL_PARA = 0x04;
        public const Byte GET_SATELLITE_POINT_DATA = 0x05;
        public const Byte SWITCH_WORK_MODE = 0x01;
        public const Byte INTERNAL_PARAM_MODIFY = 0x02;
        /// <summary>
        /// Expected payload sizes of replies, counting only the bytes between the command code and
        /// the checksum, which is frame_DataLength minus 2. DataDisplayAndSave_StarTracker drops
        /// any reply whose payload differs from its code's size.
        /// </summary>
        public const UInt16 TELEMETRY_DATA_RESPONSE_LENGTH = 50;
        public const UInt16 SELFTEST_RESPONSE_LENGTH = 35;
        public const UInt16 CONTROL_PARA_RESPONSE_LENGTH = 70;
        public const UInt16 SATELLITE_POINT_DATA_RESPONSE_LENGTH = 447;
        /// <summary>
        ///  CAN数据接收队列
        /// </summary>
        static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Holds received bytes not yet consumed as a frame. Every read or write of it happens
        /// under mutex_CAN_Data_Receive, which is static and so shared by all instances of this
        /// control.
        /// </summary>
        Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();


        public D_StarTrackerView()
        {
            InitializeComponent();
            this.Save_D_StarTrackerDecodeData = new Save_D_StarTrackerDecodeDataToFile();
            // Must run after InitializeComponent, because the named text boxes exist only once the
            // XAML has been loaded.
            this.DataAndControlBinging_Init();
        }


        /// <summary>
        /// 初始化，绑定显示控件的数据context
        /// </summary>
        private void DataAndControlBinging_Init()
        {
            // 数据上下文设置
            STAR_TS0TelemetryCMDCountTextBox.DataContext = starData;
            STAR_TS1CorrectCMDCountTextBox.DataContext = starData;
            STAR_TS2WrongCMDCountTextBox.DataContext = starData;
            STARRecentExeCMDTextBox.DataContext = starData;
            STARIDCodeNumberTextBox.DataContext = starData;
            STAR_Star_SuccessTextBox.DataContext = starData;
            STARQuaternionicQ1TextBox.DataContext = starData;
            STARQuaternionicQ2TextBox.DataContext = starData;
            STARQuaternionicQ3TextBox.DataContext = starData;
            STARQuaternionicQ4TextBox.DataContext = starData;
            STARInternal_1TextBox.DataContext = starData;
            STARInternal_2TextBox.DataContext = starData;
            STAR_Star_NumberTextBox.DataContext = starData;
            STAR_Mat_NumberTextBox.DataContext = starData;
            STAR_Sequence_NumTextBox.DataContext = starData;
            STAR_Time_tranTextBox.DataContext = starData;
            STAR_Time_ppsTextBox.DataContext = starData;
            STAR_Time_ValidTextBox.DataContext = starData;
            STAR_Time_expoTextBox.DataContext = starData;
            STAR_Internal_3TextBox.DataContext = starData;
            STAR_Internal_4TextBox.DataContext = starData;
            STAR_PCB_TempatureTextBox.DataContext = starData;
            //自检指令应答
            STAR_SelfTest_Star_SuccessTextBox.DataContext = starData_selftest;
            STAR_SelfTest_QuaternionicQ1TextBox.DataContext = starData_selftest;
            STAR_SelfTest_QuaternionicQ2TextBox.DataContext = starData_selftest;
            STAR_SelfTest_QuaternionicQ3TextBox.DataContext = starData_selftest;
            STAR_SelfTest_QuaternionicQ4TextBox.DataContext = starData_selftest;
            STAR_SelfTest_Internal_1TextBox.DataContext = starData_selftest;
            STAR_SelfTest_Internal_2TextBox.DataContext = starData_selftest;
            STAR_SelfTest_Star_NumberTextBox.DataContext = starData_selftest;
            STAR_SelfTest_Mat_NumberTextBox.DataContext = starData_selftest;
            STAR_SelfTest_Time_tranTextBox.DataContext = starData_selftest;
            STAR_SelfTest_Time_ppsTextBox.DataContext = starData_selftest;
            STAR_SelfTest_Internal_3TextBox.DataContext = starData_selftest;
            STAR_SelfTest_Internal_4TextBox.DataContext = starData_selftest;
            STAR_SelfTest_PCB_TempatureTextBox.DataContext = starData_selftest;
            //获取控制参数
            STAR_CP_Centroiding_methodTextBox.DataContext = starData_ControlParam;
            STAR_CP_ROI_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Thresh_ifadapt_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Threshold_lit_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Interval_grow_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg1_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg2_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg3_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg4_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg5_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg6_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg7_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg8_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg9_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Exposure_time_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Exposure_gap_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Analog_offset_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Clamp_param_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Roi_param_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg10_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg11_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg12_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg13_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg14_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg15_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg16_TextBox.DataContext = starData_ControlParam;
            STAR_CP_Internal_Reg17_TextBox.DataContext = starData_ControlParam;
        }
        /// <summary>
        /// 控件计数
        /// </summary>
        /// <param name="badgedControl"></param>
        private void BadgeControl_Count(Badged badgedControl)
        {
            // A missing or empty badge is reset to 0 so that int.Parse below gets a number.
            if (badgedControl.Badge == null || badgedControl.Badge.Equals(""))
            {
                badgedControl.Badge = 0;
            }
            // The badge counts 1 to 99 and then clears. For example, at 99 the count becomes 100
            // and the badge is set to null. The next call resets it to 0 and shows 1.
            int count = int.Parse(badgedControl.Badge.ToString()) + 1;
            if (count < 100)
                badgedControl.Badge = count;
            else
                badgedControl.Badge = null;
        }
        /// <summary>
        /// 星敏命令帧数据，通过CAN通道发送出去 帧头 + 数据长度 +命令码 +命令内容域+校验和
        /// </summary>
        /// <param name="commandCode"></param>
        /// <param name="commandDataBytes"></param>
        /// <param name="commandDataLength"></param>
        /// <param name="sendCommandBytes"></param>
        public static uint Construct_Star_Tracker_Send_Command_CAN_Channel(Byte commandCode, Byte[] commandDataBytes, UInt32 commandDataLength, ref byte[] sendCommandBytes)
        {
            // Total frame size is the payload plus 2 head bytes, 2 length bytes, 1 command code
            // and 1 checksum. With no payload it is 6 bytes, and the length field written below is
            // length minus 4, which is 2: the code plus the checksum.
            UInt32 length = commandDataLength + 2 + 2 + 1 + 1;
            sendCommandBytes = new byte[length];
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // The length field is big-endian, with the high byte first.
            sendCommandBytes[2] = (Byte)((length - 4) >> 8);
            sendCommandBytes[3] = (Byte)((length - 4) & 0xFF);
            sendCommandBytes[4] = commandCode;
            // 累计校验和
            byte sum = commandCode;
            // The payload is copied only when a length is given and the array is non-null.
            // Otherwise the frame carries just the code and checksum.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int index = 0; index < commandDataLength; index++)
                {
                    // The checksum is the byte-wise sum of the command code and the payload,
                    // wrapping modulo 256. It does not include the head or the length bytes. For
                    // example, code 0x03 with payload 0xFE 0x02 gives 0x03.
                    sum += commandDataBytes[index];
                    sendCommandBytes[5 + index] = commandDataBytes[index];
                }
            }
            // 校验和赋值
            sendCommandBytes[length - 1] = sum;
            // The caller uses the returned size as the byte count to send.
            return length;
        }
        /// <summary>
        /// 获取星敏工作状态数据
        /// </summary>
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            // The badge update is queued on the UI dispatcher, while the frame is built and sent
            // right away on the current thread.
            this.Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(STARTelemetryBadge); }), null);
            Byte[] sendCommandBytes = new Byte[0];
            // Telemetry queries carry no payload, so this yields the 6-byte frame with length
            // field 2.
            UInt32 length = Construct_Star_Tracker_Send_Command_CAN_Channel(GET_TELEMETRY_DATA, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 0x19, sendCommandBytes, length, "星敏-查询姿态数据");
        }
        /// <summary>
        /// 接收到CAN的数据。将数据添加到队列中
        /// </summary>
        /// <param name="receiveBytes"></param>
        /// <param name="receiveLength"></param>
        public void Receive_CAN_Data(Byte[] receiveBytes, UInt32 receiveLength)
        {
            // The lock is held only while appending, and parsing then takes it again for each
            // short step. Parsing runs on the thread that delivered the bytes.
            mutex_CAN_Data_Receive.WaitOne();
            for (int index = 0; index < receiveLength; index++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[index]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            CAN_Data_Process_Star_Tracker();
        }

        public void CAN_Data_Process_Star_Tracker()
        {
            #region Try
            try
            {
                UInt32 queue_Count = 0;
                // The count is a snapshot. Bytes added by another caller after this point are
                // picked up as the loop refreshes queue_Count after each dequeue.
                mutex_CAN_Data_Receive.WaitOne();
                queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();
                // 判断队列是否含有一帧的数据长度
                while (queue_Count >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // The queue is copied so the frame can be inspected without holding the lock.
                    // The copy is rebuilt on each pass, after bytes have been removed.
                    Byte[] receive_CAN_Data_Bytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();
                    // Resynchronisation: bytes are discarded one at a time until the first byte
                    // matches the first head byte.
                    if (receive_CAN_Data_Bytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        // 帧头判断，第一个字节数据出队
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    else if (receive_CAN_Data_Bytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // 第一个字节数据出队，第二个字节不能作帧头开头时也出队
                        mutex_CAN_Data_Receive.WaitOne();
                        // The first byte is always dropped here. The second is dropped too unless
                        // it equals the first head byte and could start a frame. For example,
                        // head0 head0 head1 loses only its first byte, and the next pass sees
                        // head0 head1.
                        receive_Queue_CAN_Data.Dequeue();
                        if (receive_CAN_Data_Bytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    // 数据长度  = 数据内容域(2 命令码+数据内容长度) + 校验和(1)
                    UInt32 frame_DataLength = ((UInt32)(receive_CAN_Data_Bytes[2] << 8 | receive_CAN_Data_Bytes[3]));
                    // A length under 2 cannot hold a code and a checksum, so the first byte is
                    // discarded and the search for a head continues.
                    if (frame_DataLength < 2)
                    {
                        // 数据长度不足命令码与校验和，第一个字节数据出队
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    // The whole frame is not here yet. For example, a telemetry reply with length
                    // 52 needs 56 queued bytes. The bytes stay queued and are parsed when a later
                    // Receive_CAN_Data call brings more.
                    if ((frame_DataLength + 4) > queue_Count)
                    {
                        break;  // 队列中数据长度不足，不能够判断是否为一帧数据
                    }
                    // 判断校验和是否正确.校验和 = 命令 + 协议的所有数据内容
                    byte command_Code_Byte = receive_CAN_Data_Bytes[4];
                    byte sum = command_Code_Byte;
                    // The sum covers the code and the frame_DataLength minus 2 payload bytes at
                    // offset 5, and is compared with the last byte at index frame_DataLength plus
                    // 3. For length 2 there is no payload, and the checksum sits at index 5.
                    for (int i = 0; i < (frame_DataLength - 2); i++)
                        sum += receive_CAN_Data_Bytes[5 + i];
                    if (sum == receive_CAN_Data_Bytes[frame_DataLength + 3])
                    {
                        // Only the payload, without the code and checksum, is passed on, along
                        // with its length.
                        Byte[] commandValidData = new byte[frame_DataLength - 2];
                        Array.Copy(receive_CAN_Data_Bytes, 5, commandValidData, 0, frame_DataLength - 2);
                        DataDisplayAndSave_StarTracker(command_Code_Byte, commandValidData, frame_DataLength - 2);
                    }
                    // The whole frame is removed whether or not the checksum matched. A bad frame
                    // is therefore skipped as a block, not searched byte by byte for a new head.
                    mutex_CAN_Data_Receive.WaitOne();
                    // 循环完毕移除掉读取过的一帧数据
                    for (int i = 0; i < (frame_DataLength + 4); i++)
                        receive_Queue_CAN_Data.Dequeue();
                    queue_Count = (UInt32)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }
            }
            #endregion
            #region Catch
            catch (Exception ex)
            {
                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // Any exception while parsing is reported in a message box with its message, and
                // the method returns. Whatever is left in the queue is handled on the next call.
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, mySettings);
            }
            #endregion
        }

        /// <summary>
        /// 将解析后的星敏数据写入对应的界面，并保存到对应文件中
        /// </summary>
        public void DataDisplayAndSave_StarTracker(Byte commandCodeByte, Byte[] commandValidData, UInt32 dataLength)
        {
            // Only the three query replies that this view displays are decoded. Each first checks
            // the payload size against its constant.
            switch (commandCodeByte)
            {
                case GET_TELEMETRY_DATA:
                    if (dataLength != TELEMETRY_DATA_RESPONSE_LENGTH) return;
                    {
                        // The payload is decoded into the instance the text boxes are bound to,
                        // which is how the display updates.
                        starData.Calculate_Star_Tracker_Telemetry(commandValidData);
                        //单线程，保存数据
                        Thread savestarTell = new Thread(Save_D_StarTrackerDecodeData.Save_D_StarTrackerTelemetryToFile) { IsBackground = true };
                        savestarTell.Start(starData);
                    }
                    break;
                case SELFTEST:
                    if (dataLength != SELFTEST_RESPONSE_LENGTH) return;
                    {
                        starData_selftest.Calculate_Star_Tracker_Selftest_Data(commandValidData);
                        //单线程，保存数据
                        Thread savestarselfTell = new Thread(Save_D_StarTrackerDecodeData.Save_D_StarTrackerSelftestDataToFile) { IsBackground = true };
                        savestarselfTell.Start(starData_selftest);
                    }
                    break;
                case GET_CONTROL_PARA:
                    if (dataLength != CONTROL_PARA_RESPONSE_LENGTH) return;
                    {
                        starData_ControlParam.Calculate_Star_Tracker_Control_Param(commandValidData);
                        //单线程，保存数据
                        Thread saveControlPara = new Thread(Save_D_StarTrackerDecodeData.Save_D_StarTrackerControlParamDataToFile) { IsBackground = true };
                        saveControlPara.Start(starData_ControlParam);
                    }
                    break;
                // Other codes, such as satellite point data or the work-mode and parameter
                // commands, are accepted as frames but not displayed or saved.
                default:
                    break;
            }
        }

        /// <summary>
        /// 根据指令码，判断是什么指令
        /// </summary>
        /// <param name="commandCode"></param>
        /// <returns></returns>
        public static CommandType GetCommandType(Byte commandCode)
        {
            // 0xFF and codes 3 to 5 are classed as telemetry, and 1 to 2 as telecontrol. Every
            // other value, including 0 and 6 to 0xFE, stays UnvalidCommand.
            CommandType commandType = CommandType.UnvalidCommand;
            if (commandCode == GET_TELEMETRY_DATA || (commandCode >= SELFTEST && commandCode <= GET_SATELLITE_POINT_DATA))
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (commandCode >= SWITCH_WORK_MODE && commandCode <= INTERNAL_PARAM_MODIFY)
            {
                commandType = CommandType.TelecontrolCommand;
            }
            return commandType;
        }

        public static string GetCommandNameString(Byte commandCodeID)
        {
            // Unknown codes return an empty string.
            string commandName = "";
            switch (commandCodeID)
            {
                case GET_TELEMETRY_DATA:
                    commandName = "查询姿态数据";
                    break;
                case SELFTEST:
                    commandName = "自检指令";
                    break;
                case GET_CONTROL_PARA:
                    commandName = "获取控制参数";
                    break;
                case GET_SATELLITE_POINT_DATA:
                    commandName = "获取星点像数据";
                    break;
                case SWITCH_WORK_MODE:
                    commandName = "切换工作模式";
                    break;
                case INTERNAL_PARAM_MODIFY:
                    commandName = "内部参数修改";
                    break;
                default:
                    break;
            }
            return commandName;
        }

        /// <summary>
        /// 自检指令应答
        /// </summary>
        private void Get_Selftest_Data_Click(object sender, RoutedEventArgs e)
        {
            // Same send sequence as the telemetry query, with the self-test badge and code. The
            // reply is decoded into starData_selftest.
            this.Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(STAR_Selftest_Badge); }), null);
            Byte[] sendCommandBytes = new Byte[0];
            UInt32 length = Construct_Star_Tracker_Send_Command_CAN_Channel(SELFTEST, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 0x19, sendCommandBytes, length, "星敏-自检指令");
        }
        /// <summary>
        /// 获取控制参数
        /// </summary>
        private void Get_Control_Param_Data_Click(object sender, RoutedEventArgs e)
        {
            // Same send sequence again, with the control-parameter code. The reply fills
            // starData_ControlParam.
            this.Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(STAR_Control_Param_Badge); }), null);
            Byte[] sendCommandBytes = new Byte[0];
            UInt32 length = Construct_Star_Tracker_Send_Command_CAN_Channel(GET_CONTROL_PARA, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 0x19, sendCommandBytes, length, "星敏-控制参数获取");
        }
    }
}
