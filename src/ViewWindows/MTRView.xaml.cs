/*
 * Code-behind for a WPF user control that asks a magnetic torque rod for telemetry over CAN and
 * decodes its replies. Each button handler increments a badge counter, builds a frame with
 * Construct_MTR_Send_Command_CAN_Channel and passes it to CANProcess.Send_CAN_Data. Incoming bytes
 * enter through Receive_CAN_Data_MTR, are queued under a mutex and scanned by CAN_Data_Process_MTR
 * for head, length and checksum. Each valid payload goes to DataDisplayAndSave_MTR, which updates
 * the shared mtrData object used as the text boxes' DataContext and starts a background thread to
 * save it. Static helpers classify command codes and give their display names.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Threading; // 多线程所需命名库
using System.Collections; // 队列所需命名库
using ALMENEX.FlyoutWindows;
using System.IO.Ports; // 串口通信所需命名库
using ALMENEX.DataClass;
using Microsoft.Win32;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// Interaction logic for MTRView.xaml
    /// </summary>
    public partial class MTRView : UserControl
    {
        #region 磁力矩器遥测命令类
        // 创建 MTRData 类，用于解析磁力矩器遥测指令，并以公开字段属性的形式绑定磁力矩器遥测指令各参数值
        public MTRData mtrData = new MTRData();
        #endregion

        #region 数据保存队列
        // 创建公开的保存磁力矩器解析数据的保存队列类
        public SaveMTRDecodeDataToFile SaveMTRDecodeData;
        #endregion

        #region CAN数据协议包 - 公开字段类 - MTR磁力矩器部分(Magnetic Torque Rod)
        /// <summary>
        /// Telemetry request codes; replies are dispatched in DataDisplayAndSave_MTR on these same
        /// codes, so a reply is expected to carry the code of the request it answers.
        /// </summary>
        public const byte GET_CURRENT_TELEMETRY_DATA = 0x44; // 获取磁力矩器电流遥测
        public const byte GET_MAGNETIC_TELEMETRY_DATA = 0x46; // 获取磁力矩器磁矩遥测
        public const byte GET_ALL_PARAMETER_TELEMETRY_DATA = 0x4A; // 获取磁力矩器各参数遥测

        // 产生磁力矩器的三种模式
        public const byte MAGNETIC_TORQUE_CURRENT = 0x05; // 电流模式
        public const byte MAGNETIC_TORQUE_MAGNETIC = 0x06; // 磁矩模式
        public const byte MAGNETIC_TORQUE_PWM = 0x07; // PWM模式

        /// <summary>
        /// Expected payload sizes, counting only the bytes between the command byte and the
        /// checksum byte; a reply whose payload has any other length is ignored.
        /// </summary>
        public const byte CURRENT_TELEMETRY_DATA_RESPONSE_LENGTH = 6; // 磁力矩器电流遥测回应数据域长度
        public const byte MAGNETIC_TELEMETRY_DATA_RESPONSE_LENGTH = 6; // 磁力矩器磁矩遥测回应数据域长度
        public const byte ALL_PARAMETER_TELEMETRY_DATA_RESPONSE_LENGTH = 22; // 磁力矩器各参数遥测回应数据域长度
        #endregion

        // 构造函数
        public MTRView()
        {
            // Must run before DataAndControlBinging_Init, because the text boxes it touches are
            // created here.
            InitializeComponent();
            // Created before any reply can be decoded, since DataDisplayAndSave_MTR starts save
            // threads on this object.
            SaveMTRDecodeData = new SaveMTRDecodeDataToFile(); // 初始化数据保存队列类
            DataAndControlBinging_Init(); // 初始化绑定数据与显示控件
        }
        /// <summary>
        /// Points every telemetry text box at the one mtrData instance, so their XAML bindings
        /// resolve against the object that the decoders fill in.
        /// </summary>
        private void DataAndControlBinging_Init()
        {
            #region 磁力矩器数据显示
            // 数据绑定控件与数据源
            this.MTRCurrentAxisX_CurTeleTextbox.DataContext = mtrData;
            this.MTRCurrentAxisY_CurTeleTextbox.DataContext = mtrData;
            this.MTRCurrentAxisZ_CurTeleTextbox.DataContext = mtrData;
            this.MTRAxisX_MagTorTeleTextbox.DataContext = mtrData;
            this.MTRAxisY_MagTorTeleTextbox.DataContext = mtrData;
            this.MTRAxisZ_MagTorTeleTextbox.DataContext = mtrData;
            this.MTRDigitalVoltageTextbox.DataContext = mtrData;
            this.MTRAnalogVoltageTextbox.DataContext = mtrData;
            this.MTRDigitalCurrentTextbox.DataContext = mtrData;
            this.MTRAnalogCurrentTextbox.DataContext = mtrData;
            this.MTRCurrentAxisX_AllParaTextbox.DataContext = mtrData;
            this.MTRCurrentAxisY_AllParaTextbox.DataContext = mtrData;
            this.MTRCurrentAxisZ_AllParaTextbox.DataContext = mtrData;
            this.MTRTempAxisX_AllParaTextbox.DataContext = mtrData;
            this.MTRTempAxisY_AllParaTextbox.DataContext = mtrData;
            this.MTRTempAxisZ_AllParaTextbox.DataContext = mtrData;
            this.MTRTempMCP_AllParaTextbox.DataContext = mtrData;
            #endregion
        }

        #region Badge控件计数功能
        // 附加属性即 加入 递增数字值 功能
        // 公共函数 - 函数指定的MahApps.Metro.Controls.Badged的计数标签的内容在原有基础上自动加一，两种写法都行
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            // A badge that is null or empty counts as 0, so the first click shows 1.
            if (badgedControl.Badge == null || object.Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }
            int badgeValue;
            // int.Parse throws if the badge holds anything other than an integer string.
            badgeValue = int.Parse(badgedControl.Badge.ToString()) + 1; // 读取当前页码，并自增1
            // The count wraps instead of growing: a badge of 99 gives 100, which clears it to
            // null, and the next click starts again at 1.
            if (badgeValue < 100)
                badgedControl.Badge = badgeValue;
            else
                badgedControl.Badge = null;
        }
        #endregion

        #region 9.磁力矩器遥测相关功能函数

        #region 将命令内容加标识字与校验和字打包构造成指令方式发出至底层 - 公共方法 - MTR
        // 定制化组装生成发送的CAN指令数据包 - 公共方法 - MTR
        public static uint Construct_MTR_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Frame layout: two head bytes, a two-byte data field length, the command byte, the
            // payload, then one checksum byte.
            const
            int frame_head_length = 2, data_field_length = 2, command_length = 1, check_sum_length = 1;

            // With no payload this is 2 + 2 + 1 + 0 + 1 = 6 bytes, the smallest frame the receive
            // side accepts.
            uint sendCommandLength =
                (uint)(frame_head_length + data_field_length + command_length + commandDataLength + check_sum_length); // 构建发送指令的总长度
            sendCommandBytes = new byte[sendCommandLength]; // 依据发送的数据大小分配内存空间
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1]; // 赋值最前面的帧头
            // The data field length excludes the head and the length bytes, so it counts command,
            // payload and checksum; it is written high byte first, giving 00 02 for a 6-byte
            // frame.
            sendCommandBytes[2] = (byte)((sendCommandLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((sendCommandLength - 4) & 0xFF); // 赋值所发送的数据域长度
            sendCommandBytes[4] = commandCode; // 赋值所发送的使用命令

            // The checksum is the sum of the command byte and the payload bytes, wrapping modulo
            // 256 in the byte; the receive side checks replies the same way.
            byte checkSumByte = commandCode;
            // If a length is given with a null array, the payload slots stay zero and only the
            // command byte enters the checksum.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int position = 0; position < commandDataLength; position++)
                {
                    checkSumByte += commandDataBytes[position];
                    sendCommandBytes[position + 5] = commandDataBytes[position];
                }
            }

            // The checksum always occupies the final byte, whose index is the total length minus
            // one.
            sendCommandBytes[sendCommandLength - 1] = checkSumByte; // 赋值校验和

            return sendCommandLength;
        }
        #endregion

        #region 获取磁力矩器遥测
        /// <summary>
        /// Requests current telemetry; the reply arrives separately through Receive_CAN_Data_MTR,
        /// not in this handler.
        /// </summary>
        private void Get_Current_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            #region 成功发送命令的计数
            // 函数指定的Badge控件的计数标签的内容在原有基础上自动加一
            this.Dispatcher.BeginInvoke(new Action(() => {  // 异步方式通知UI更新控件的值
                // Queued through BeginInvoke, so the badge changes after the handler has passed
                // the frame on, not before.
                BadgeControl_Count(this.MTRCurrentTelemetryBadge);
            }), null);
            #endregion

            #region 组装数据并发送
            byte[] sendCommandBytes = new byte[] { };
            // No payload, so the result is the 6-byte minimum frame.
            uint sendCommandLength = Construct_MTR_Send_Command_CAN_Channel(GET_CURRENT_TELEMETRY_DATA, null, 0, ref sendCommandBytes);
            // The first two arguments are the same in all three request handlers; the text is
            // passed along with the frame.
            CANProcess.Send_CAN_Data(3, 56,
                sendCommandBytes, sendCommandLength, "MTR-磁力矩器电流遥测"); // CAN方式发送数据
            #endregion
        }

        /// <summary>
        /// Same flow as the current request, with the magnetic moment code and its own badge.
        /// </summary>
        private void Get_Magnetic_Torque_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            #region 成功发送命令的计数
            // 函数指定的Badge控件的计数标签的内容在原有基础上自动加一
            this.Dispatcher.BeginInvoke(new Action(() => {  // 异步方式通知UI更新控件的值
                BadgeControl_Count(this.MTRMagneticTorqueTelemetryBadge);
            }), null);
            #endregion

            #region 组装数据并发送
            byte[] sendCommandBytes = new byte[] { };
            uint sendCommandLength = Construct_MTR_Send_Command_CAN_Channel(GET_MAGNETIC_TELEMETRY_DATA, null, 0, ref sendCommandBytes);
            CANProcess.Send_CAN_Data(3, 56,
                sendCommandBytes, sendCommandLength, "MTR-磁矩遥测"); // CAN方式发送数据
            #endregion
        }

        /// <summary>
        /// Same flow again, using the code whose reply carries the 22-byte all-parameter payload.
        /// </summary>
        private void Get_All_Parameter_Data_Click(object sender, RoutedEventArgs e)
        {
            #region 成功发送命令的计数
            // 函数指定的Badge控件的计数标签的内容在原有基础上自动加一
            this.Dispatcher.BeginInvoke(new Action(() => {  // 异步方式通知UI更新控件的值
                BadgeControl_Count(this.MTRAllParameterBadge);
            }), null);
            #endregion

            #region 30.获取磁力矩器各参数遥测
            byte[] sendCommandBytes = new byte[] { };
            uint sendCommandLength = Construct_MTR_Send_Command_CAN_Channel(GET_ALL_PARAMETER_TELEMETRY_DATA, null, 0, ref sendCommandBytes);

            CANProcess.Send_CAN_Data(3, 56,
                sendCommandBytes, sendCommandLength, "MTR-各参数指令遥测"); // CAN方式发送数据
            #endregion
        }
        #endregion

        #region 接收CAN数据处理功能
        /// <summary>
        /// Static, so one mutex serializes queue access across all MTRView instances, while each
        /// instance has its own queue.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex(); // 数据互斥访问
        /// <summary>
        /// Holds received bytes across calls, so a frame split over several CAN receptions is
        /// rebuilt here.
        /// </summary>
        private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>(); // 队列-暂存接收到的数据

        // 公开的CAN接收数据解析与处理函数 -　磁力矩器模块(MTR)
        public void Receive_CAN_Data_MTR(byte[] receiveBytes, uint receiveLength)
        {
            #region 入列收到的CAN数据
            // All receiveLength bytes are enqueued under the lock; receiveLength must not exceed
            // the array's length.
            mutex_CAN_Data_Receive.WaitOne();
            for (int count = 0; count < receiveLength; count++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[count]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();
            #endregion

            // Parsing runs right away on the calling thread, over everything queued so far.
            CAN_Data_Process_MTR();
        }

        public void CAN_Data_Process_MTR()
        {
            try
            {
                // The count is read under the lock and refreshed after every dequeue, so the loop
                // condition matches the queue.
                uint queueCount = 0;
                mutex_CAN_Data_Receive.WaitOne();
                queueCount = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex(); // 先判断总长度是否满足指令的最小长度要求
                // Six bytes is the smallest complete frame: head 2, length 2, command 1, checksum
                // 1.
                while (queueCount >= 6)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // Parsing works on a snapshot copy; bytes are then removed from the real queue
                    // by count, so the lock is not held during checks.
                    byte[] receiveData = receive_Queue_CAN_Data.ToArray(); // 暂存队列数据
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // Resynchronizes one byte at a time until the first head byte is at the front.
                    if (receiveData[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue(); // 第一位非包头帧，出列，重新比较
                        queueCount = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }

                    // The first byte is dropped here, since the first head byte is known not to
                    // start a frame at this position; the second too unless it can start a head.
                    if (receiveData[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (receiveData[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue(); // 第一位包头帧完整，第二位非包头帧且非包头帧首字节，再出列一个，重新比较
                        queueCount = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }

                    // The length field is big-endian: bytes 00 08 give 8.
                    uint dataFieldLength = (uint)(receiveData[2] * 0x100 + receiveData[3]);
                    // A data field below 2 cannot hold the command and checksum, so both head
                    // bytes are dropped and the scan resumes.
                    if (dataFieldLength < 2)
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receive_Queue_CAN_Data.Dequeue(); // 数据域长度不足，丢弃包头帧，重新比较
                        queueCount = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                        continue;
                    }
                    // A frame needs dataFieldLength + 4 bytes in all; if fewer are queued the loop
                    // stops and the partial frame stays queued for the next call.
                    if ((dataFieldLength + 4) > queueCount)
                    {
                        break; // 如果数据域+校验码还不足
                    }

                    // Example: a current reply with length field 8 spans 12 bytes, has a 6-byte
                    // payload at indexes 5 to 10 and its checksum at index 11.
                    byte commandCode = receiveData[4];
                    byte sumCheckByte = commandCode;
                    // Frames declaring a length below 2 were dropped above, so dataFieldLength - 2
                    // does not wrap around here.
                    for (int checkByteCount = 0; checkByteCount < dataFieldLength - 2; checkByteCount++) // 数据域长度(dataFieldLength)包含指令字长度(1个字节)与校验和字长度(1个字节)
                        sumCheckByte += receiveData[5 + checkByteCount];
                    // 完整帧格式解析:包头帧+数据域长度字+指令字+数据段部分+校验和字
                    if (sumCheckByte == receiveData[dataFieldLength + 3])
                    {
                        // The payload is copied out so the decoders get exactly dataFieldLength -
                        // 2 bytes, without head, command or checksum.
                        byte[] receiveCommandData = new byte[dataFieldLength - 2];
                        Array.Copy(receiveData, 5, receiveCommandData, 0, dataFieldLength - 2);
                        DataDisplayAndSave_MTR(commandCode, receiveCommandData, dataFieldLength - 2);
                    }

                    // The whole frame is removed whether or not the checksum matched, so a bad
                    // frame is dropped without notice.
                    mutex_CAN_Data_Receive.WaitOne();
                    for (int count = 0; count < (dataFieldLength + 4); count++)
                        receive_Queue_CAN_Data.Dequeue();
                    queueCount = (uint)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the scan and is shown in a dialog; bytes still queued wait
                // for the next call.
                MetroDialogSettings metroDialogSettings = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, metroDialogSettings);
            }
        }

        /// <summary>
        /// Selects the decoder by command code, checks the payload length, then starts a save of
        /// the updated data.
        /// </summary>
        private void DataDisplayAndSave_MTR(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            switch (commandCodeByte)
            {
                case GET_CURRENT_TELEMETRY_DATA:
                    {
                        // A wrong length returns before mtrData is changed, so displayed values
                        // keep their last good state.
                        if (dataLength != CURRENT_TELEMETRY_DATA_RESPONSE_LENGTH) return; // 长度不对就取消
                        //数据正常展示
                        mtrData.Calculate_Current_Telemetry_Date(commandValidData);
                        // Each reply starts a new background thread, passed the shared mtrData, so
                        // the process can exit without waiting for the save.
                        System.Threading.Thread saveMTRDecodeData_Thread_1 = new System.Threading.Thread(SaveMTRDecodeData.SaveCurrentTelemetryDateToFile) { IsBackground = true };
                        saveMTRDecodeData_Thread_1.Start(mtrData);
                    } break;
                // Same pattern for magnetic moment replies, with their own decoder and save
                // method.
                case GET_MAGNETIC_TELEMETRY_DATA:
                    {
                        if (dataLength != MAGNETIC_TELEMETRY_DATA_RESPONSE_LENGTH) return; // 长度不对就取消
                        //数据正常展示
                        mtrData.Calculate_Magnetic_Torque_Telemetry_Date(commandValidData);
                        System.Threading.Thread saveMTRDecodeData_Thread_2 = new System.Threading.Thread(SaveMTRDecodeData.SaveMagneticTelemetryDateToFile) { IsBackground = true };
                        saveMTRDecodeData_Thread_2.Start(mtrData);
                    } break;
                // Same pattern for the all-parameter reply, which must carry exactly 22 payload
                // bytes.
                case GET_ALL_PARAMETER_TELEMETRY_DATA:
                    {
                        if (dataLength != ALL_PARAMETER_TELEMETRY_DATA_RESPONSE_LENGTH) return; // 长度不对就取消
                        //数据正常展示
                        mtrData.Calculate_All_Parameter_Telemetry_Date(commandValidData);
                        System.Threading.Thread saveMTRDecodeData_Thread_3 = new System.Threading.Thread(SaveMTRDecodeData.SaveAllParameterTelemetryDateToFile) { IsBackground = true };
                        saveMTRDecodeData_Thread_3.Start(mtrData);
                    } break;
                default: break;
            }
        }
        #endregion

        #region 命令类型 - 磁力矩器
        // 获取命令类型 - 公共方法 - MTR
        public static CommandType GetCommandType(byte commandCode)
        {
            // Any code not listed below stays UnvalidCommand.
            CommandType type = CommandType.UnvalidCommand;
            if (commandCode == GET_CURRENT_TELEMETRY_DATA || commandCode == GET_MAGNETIC_TELEMETRY_DATA || commandCode == GET_ALL_PARAMETER_TELEMETRY_DATA)
            {
                type = CommandType.TelemetryCommand;
            }
            else if (commandCode == MAGNETIC_TORQUE_CURRENT || commandCode == MAGNETIC_TORQUE_MAGNETIC || commandCode == MAGNETIC_TORQUE_PWM)
            {
                type = CommandType.TelecontrolCommand;
            }
            return type;
        }

        // 获取MTR的命令内容 - MTR
        public static string GetMTRCommandNameString(byte commandCodeID)
        {
            // Codes not matched by the switch fall through and return this initial value.
            string retName = "";
            switch (commandCodeID)
            {
                case GET_CURRENT_TELEMETRY_DATA:
                    retName = "获取磁力矩器电流遥测"; break;
                case GET_MAGNETIC_TELEMETRY_DATA:
                    retName = "获取磁力矩器磁矩遥测"; break;
                case GET_ALL_PARAMETER_TELEMETRY_DATA:
                    retName = "获取磁力矩器各参数遥测"; break;
                case MAGNETIC_TORQUE_CURRENT:
                    retName = "电流控制"; break;
                case MAGNETIC_TORQUE_MAGNETIC:
                    retName = "磁矩控制"; break;
                case MAGNETIC_TORQUE_PWM:
                    retName = "PWM控制"; break;
                default: break;
            }
            return retName;
        }
        #endregion
        #endregion
    }
}
