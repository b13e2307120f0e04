/*
 * Binds the view's telemetry and control fields to one static C_CAMData shared by every instance,
 * builds framed camera commands and sends them over the CAN bus through CANProcess. A frame has
 * two frame-head bytes, a 16-bit big-endian length, a command code, optional data and an 8-bit
 * additive checksum. Incoming CAN bytes are appended to a queue under a mutex and then parsed: the
 * parser resynchronises on the frame head, waits until a whole frame has arrived, checks the
 * checksum and passes the payload to DataDisplayAndSave_CAM, which updates c_camData from
 * telemetry replies. Static helpers classify command codes and map them to display names.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Collections;

using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Behaviours;



using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows
{
    public partial class C_CAMView : UserControl
    {
        #region C 舱相机
        // C 舱相机命令代号定义
        public const byte GET_CAM_TELEMETRY = 0x2A;
        /// <summary>
        /// The telecontrol codes 0xF0 to 0xF4 are contiguous, and GetCommandType relies on that by
        /// testing a range, so a new control code must stay inside it or the range test must
        /// change.
        /// </summary>
        public const byte CONTROL_CAM_TAKE_PIC = 0xF0;
        public const byte SET_EXPOSURE_TIME = 0xF1;
        public const byte SET_GAIN = 0xF2;
        public const byte CONTROL_POWER_SWITCH = 0xF3;
        public const byte SET_PIXEL_VALUE = 0xF4;

        // C 舱相机遥测数据字节总数
        public const byte TELEMETRY_CAM_RESPONSE_LENGTH = 9;

        // C 舱相机数据实例
        public static C_CAMData c_camData = new C_CAMData();

        // 数据接收缓冲队列
        Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

        // 数据接收队列线程锁
        private static Mutex mutex_CAN_Data_Receive = new Mutex();

        // C 舱相机构造函数
        public C_CAMView()
        {
            // The named controls only exist after InitializeComponent runs, so every DataContext
            // assignment below must come after it.
            InitializeComponent();
            
            // C 舱相机遥测参数数据上下文
            C_CAMPowerStateTextbox.DataContext = c_camData;
            // All displays and inputs share the static c_camData, so values set from one view
            // instance show up in every other.
            C_CAMWorkStateTextbox.DataContext = c_camData;
            C_CAMExposureTimeTextbox.DataContext = c_camData;
            C_CAMGainTextbox.DataContext = c_camData;
            C_CAMHeightPixelValueTextbox.DataContext = c_camData;
            C_CAMWidthPixelValueTextbox.DataContext = c_camData;
            
            // C 舱相机控制参数数据上下文
            ControlState_TakePicComboBox.DataContext = c_camData;
            PicNumberTakePictureTextbox.DataContext = c_camData;
            TimeIntervalTakePictureTextbox.DataContext = c_camData;
            
            // CAM 设置曝光时间
            CAMSetExplosureTimeTextbox.DataContext = c_camData;
            
            // CAM 设置增益
            CAMSetGainTextbox.DataContext = c_camData;

            // C 舱相机开关状态控制
            PowerState_SetCameraComboBox.DataContext = c_camData;

            // C 舱相机转储图像像素行列数
            HeightPixelValue_SetCAMTextbox.DataContext = c_camData;
            WidthPixelValue_SetCAMTextbox.DataContext = c_camData;

            // C 舱相机拍摄状态
            c_camData.Control_State_Take_Pic = 0;

            // C 舱相机开关状态
            c_camData.Power_State_Set_Camera = 0;
        }

        // 构造发送命令格式
        public static uint Construct_C_CAM_Send_Command_CAN_Channel(
            byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // 命令数据域总长度
            uint commandBytesLength = commandDataLength + 2 + 2 + 1 + 1;

            // 命令数据
            sendCommandBytes = new byte[commandBytesLength];
            // Frame layout: [0..1] frame head, [2..3] length, [4] command code, [5..] data, [last]
            // checksum; total size is data length plus 6.
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];
            // The length field counts everything after itself (code, data and checksum), i.e.
            // total minus 4; for 4 data bytes the total is 10, so bytes 2 and 3 are 0x00 and 0x06.
            sendCommandBytes[2] = (byte)((commandBytesLength - 4) >> 8 & 0xff);
            sendCommandBytes[3] = (byte)((commandBytesLength - 4) & 0xff);
            sendCommandBytes[4] = commandCode;

            // 计算命令校验和
            byte sendChecksumByte = commandCode;

            // With null data or zero length, the frame is 6 bytes and the checksum equals the
            // command code.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int i = 0; i < commandDataLength; i++)
                {
                    // The checksum is the byte sum of the code and all data bytes, wrapping modulo
                    // 256 in the default unchecked context; e.g. code 0xF2 with gain 0x20 gives
                    // 0x112, stored as 0x12.
                    sendChecksumByte += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }

            // Callers pass their data array and the same variable as the ref output; the data is
            // still read through commandDataBytes, which keeps the old array, so replacing the
            // caller's variable does not lose it.
            sendCommandBytes[commandBytesLength - 1] = sendChecksumByte; 
            
            return commandBytesLength;
        }

        // 消息计数(未接收到回复命令次数, 小于 100)
        private void BadgeControl_Count(Badged badgedControl)
        {
            // A missing or empty badge is treated as a count of 0 before incrementing.
            if (Object.Equals(badgedControl.Badge, null) || Object.Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }

            // The badge is read back through its string form, so it must hold a value that
            // int.Parse accepts.
            int number = int.Parse(badgedControl.Badge.ToString()) + 1;

            // When the count reaches 100 the badge is cleared to null; e.g. 99 becomes null, and
            // the next call restarts it at 0 and shows 1.
            badgedControl.Badge = (number < 100) ? (object)number : (object)null;
        }

        // C 舱相机遥测数据获取
        private void Get_Telemetry_Data_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The badge is updated through the dispatcher so the UI change runs on the UI
                // thread; it counts each telemetry request sent.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(CAMTelemetryBadge);
                }), null);
                
                // 构建命令发送格式
                byte[] commandBytes = new byte[0];
                // A telemetry request has no data: a 6-byte frame with length 0x0002 and both code
                // and checksum equal to 0x2A.
                uint commandLength = Construct_C_CAM_Send_Command_CAN_Channel(GET_CAM_TELEMETRY, null, 0, ref commandBytes);

                // CAN 总线发送
                CANProcess.Send_CAN_Data(0x00000003, 0x68 /*104*/, commandBytes, commandLength, "C_CAM-获取相机的遥测数据");
            }
            catch (Exception ex)
            {
                // Any failure while building or sending is shown to the user in a dialog on the
                // main window, posted to the UI thread; no retry is made.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // UI描述
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        // C 舱相机拍摄图片
        private void Button_Take_Picture_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 构建命令发送格式
                byte[] commandBytes = new byte[4];

                // 按钮状态
                if (c_camData.Control_State_Take_Pic == 0)
                {
                    // Control_State_Take_Pic 0 sends 0xAA and 1 sends 0x55 as the first data byte.
                    commandBytes[0] = 0xAA;
                }
                else if (c_camData.Control_State_Take_Pic == 1)
                {
                    commandBytes[0] = 0x55;
                }
                else
                {
                    // Any other state value sends nothing and returns without a message.
                    return;
                }

                // Only the low byte of the picture count is sent; the interval goes as 16 bits
                // big-endian, so higher bits of either value are dropped.
                commandBytes[1] = (byte)(c_camData.Pic_Number_Take_Picture);
                commandBytes[2] = (byte)((c_camData.Time_Interval_Take_Picture >> 8));
                commandBytes[3] = (byte)(c_camData.Time_Interval_Take_Picture);
                // Four data bytes produce a 10-byte frame; commandBytes is replaced by the full
                // frame that is then sent.
                uint commandLength = Construct_C_CAM_Send_Command_CAN_Channel(CONTROL_CAM_TAKE_PIC, commandBytes, 4, ref commandBytes);
                
                // CAN 总线发送
                CANProcess.Send_CAN_Data(0x00000000, 0x68 /*104*/, commandBytes, commandLength, "C_CAM-控制相机拍摄照片");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // UI描述
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        // C 舱相机设置曝光时间
        private void Button_Set_Explosure_Time_CAM_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 构建命令发送格式
                byte[] commandBytes = new byte[2];
                // The exposure time is sent as a 16-bit big-endian value; bits above 16 are
                // dropped.
                commandBytes[0] = (byte)(c_camData.SetExposureTime >> 8);
                commandBytes[1] = (byte)(c_camData.SetExposureTime);
                uint commandLength = Construct_C_CAM_Send_Command_CAN_Channel(SET_EXPOSURE_TIME, commandBytes, 2, ref commandBytes);
                
                // CAN 总线发送
                CANProcess.Send_CAN_Data(0x00000000, 0x68 /*104*/, commandBytes, commandLength, "C_CAM-设置相机的曝光时间");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // UI描述
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        // C 舱相机设置增益
        private void Button_Set_Gain_CAM_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 构建命令发送格式
                byte[] commandBytes = new byte[1];
                // Only the low 8 bits of the gain are sent.
                commandBytes[0] = (byte)(c_camData.SetGain);
                uint commandLength = Construct_C_CAM_Send_Command_CAN_Channel(SET_GAIN, commandBytes, 1, ref commandBytes);
                
                // CAN 总线发送
                CANProcess.Send_CAN_Data(0x00000000, 0x68 /*104*/, commandBytes, commandLength, "C_CAM-设置相机的增益");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // UI描述
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        // C 舱相机开关状态控制
        private void Button_Set_Camera_Power_State_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 构建命令发送格式
                byte[] commandBytes = new byte[1];

                // 设置开相机
                if (c_camData.Power_State_Set_Camera == 0)
                {
                    // 0xAA and 0x55 are the same power codes that telemetry decoding reads back as
                    // powered and unpowered.
                    commandBytes[0] = 0xAA;
                }
                else if (c_camData.Power_State_Set_Camera == 1)
                {
                    commandBytes[0] = 0x55;
                }
                else
                {
                    // Power states other than 0 or 1 send nothing.
                    return;
                }

                uint commandLength = Construct_C_CAM_Send_Command_CAN_Channel(CONTROL_POWER_SWITCH, commandBytes, 1, ref commandBytes);
                
                // CAN 总线发送
                CANProcess.Send_CAN_Data(0x00000000, 0x68 /*104*/, commandBytes, commandLength, "C_CAM-控制相机的开关状态");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // UI描述
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        // C 舱相机设置像素值
        private void Button_Set_Pixel_Value_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 构建命令发送格式
                byte[] commandBytes = new byte[4];
                // Height then width, each as 16-bit big-endian, form a 4-byte payload and a
                // 10-byte frame.
                commandBytes[0] = (byte)(c_camData.Height_Pixel_Value_Set_CAM >> 8);
                commandBytes[1] = (byte)(c_camData.Height_Pixel_Value_Set_CAM);
                commandBytes[2] = (byte)(c_camData.Width_Pixel_Value_Set_CAM >> 8);
                commandBytes[3] = (byte)(c_camData.Width_Pixel_Value_Set_CAM);
                uint commandLength = Construct_C_CAM_Send_Command_CAN_Channel(SET_PIXEL_VALUE, commandBytes, 4, ref commandBytes);
                
                // CAN 总线发送
                CANProcess.Send_CAN_Data(0x00000000, 0x68 /*104*/, commandBytes, commandLength, "C_CAM-设置相机的像素值");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // UI描述
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        // C 舱相机数据接收进队列
        public void Receive_CAN_Data_CAM(byte[] receiveBytes, uint receiveLength)
        {
            // 加互斥锁
            mutex_CAN_Data_Receive.WaitOne();

            // Exactly receiveLength bytes are appended in arrival order; receiveLength must not
            // exceed the array length.
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data.Enqueue(receiveBytes[i]);
            }

            // 释放互斥锁
            mutex_CAN_Data_Receive.ReleaseMutex();

            // 数据处理
            CAN_Data_Process_CAM();
        }

        // C 舱相机数据处理
        private void CAN_Data_Process_CAM()
        {
            try
            {
                // 当前命令数据域的字节总数
                uint receiveQueueLength = 0;

                // The count is read under the mutex because receiving code may enqueue at the same
                // time.
                mutex_CAN_Data_Receive.WaitOne();
                receiveQueueLength = (uint)receive_Queue_CAN_Data.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();

                // 最小包长
                while (receiveQueueLength >= 6)
                {
                    // Each pass works on a snapshot of the whole queue; 6 bytes is the smallest
                    // frame (head 2, length 2, code 1, checksum 1).
                    mutex_CAN_Data_Receive.WaitOne();
                    byte[] receiveBytes = receive_Queue_CAN_Data.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // 帧头第一个字节
                    if (receiveBytes[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        // A byte that cannot start a frame is dropped one at a time until the
                        // first head byte lines up.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receiveQueueLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();

                        continue;
                    }

                    // 帧头第二个字节
                    if (receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // The first byte is always dropped; the second is dropped too unless it
                        // equals the first head byte, since it could then begin a new frame, e.g.
                        // H0 H0 H1 drops one byte and the next pass finds H0 H1.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        if (receiveBytes[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data.Dequeue();
                        receiveQueueLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();

                        continue;

                    }

                    // 数据域的字节总数
                    uint receiveCommandLengthByte = (((uint)receiveBytes[2]) << 8 | ((uint)receiveBytes[3]));

                    // 长度不足以容纳命令代号和校验和, 丢弃帧头
                    if (receiveCommandLengthByte < 2)
                    {
                        // A length below 2 cannot hold the code and checksum, so only one byte is
                        // dropped and scanning resumes from the next byte.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data.Dequeue();
                        receiveQueueLength = (uint)receive_Queue_CAN_Data.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();

                        continue;
                    }

                    // 没接收完整则退出解析, 等待剩余数据
                    if (receiveCommandLengthByte + 4 > receiveQueueLength)
                    {
                        // A whole frame is length + 4 bytes; e.g. telemetry with length 11 needs
                        // 15 queued bytes, and fewer leaves the queue intact until more data
                        // arrives.
                        break;
                    }

                    // 命令代号
                    byte commandCodeByte = receiveBytes[4];

                    // 计算校验和
                    byte checksumByte = commandCodeByte;
                    // The sum covers the code and the length - 2 data bytes, matching the way
                    // outgoing frames are built; the received checksum sits at index length + 3.
                    for (int i = 0; i < receiveCommandLengthByte - 2; i++)
                        checksumByte += receiveBytes[5 + i];

                    // 校验和正常处理命令包
                    if (checksumByte == receiveBytes[receiveCommandLengthByte + 3])
                    {
                        // 数据解析保存
                        byte[] receiveCommandValidBytes = new byte[receiveCommandLengthByte - 2];
                        // The payload excludes the code and checksum, so its size is length - 2.
                        Array.Copy(receiveBytes, 5, receiveCommandValidBytes, 0, receiveCommandLengthByte - 2);
                        DataDisplayAndSave_CAM(commandCodeByte, receiveCommandValidBytes, receiveCommandLengthByte - 2);
                    }

                    // 释放空间
                    mutex_CAN_Data_Receive.WaitOne();
                    // The whole frame is removed whether or not its checksum matched, so a corrupt
                    // frame is skipped at once rather than rescanned byte by byte.
                    for (int i = 0; i < receiveCommandLengthByte + 4; i++)
                        receive_Queue_CAN_Data.Dequeue();
                    receiveQueueLength = (uint)receive_Queue_CAN_Data.Count;
                    mutex_CAN_Data_Receive.ReleaseMutex();
                }
            }
            catch (Exception ex)
            {
                // Parsing errors reach the user as a dialog; the queue keeps whatever bytes were
                // not yet removed.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }

        // C 舱相机数据解析保存
        public static void DataDisplayAndSave_CAM(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // 各种遥测数据
            switch (commandCodeByte)
            {
                // 获取相机的遥测数据
                case GET_CAM_TELEMETRY:
                    // 检验
                    if (dataLength != TELEMETRY_CAM_RESPONSE_LENGTH)
                        break;

                    // 相机开关状态
                    if (commandValidData[0] == 0xAA)
                        c_camData.PowerState = "相机加电";
                    else if (commandValidData[0] == 0x55)
                        c_camData.PowerState = "相机断电";
                    else
                        c_camData.PowerState = "无效";

                    // 相机工作状态
                    if (commandValidData[1] == 1)
                        c_camData.WorkState = "空闲";
                    else if (commandValidData[1] == 2)
                        c_camData.WorkState = "开启相机";
                    else if (commandValidData[1] == 4)
                        c_camData.WorkState = "配置相机";
                    else if (commandValidData[1] == 7)
                        c_camData.WorkState = "开始拍摄";
                    else if (commandValidData[1] == 8)
                        c_camData.WorkState = "结束拍摄";
                    else
                        c_camData.WorkState = "无效";

                    // 相机曝光时间
                    c_camData.ExposureTime = (((uint)commandValidData[2]) << 8 | ((uint)commandValidData[3]));

                    // 相机增益
                    c_camData.Gain = commandValidData[4];

                    // 相机转储图像行列数
                    c_camData.HeightPixel = (((uint)commandValidData[5]) << 8 | ((uint)commandValidData[6]));
                    // The telemetry payload is 9 bytes: power, work state, exposure (2), gain,
                    // height (2), width (2); multi-byte fields are big-endian.
                    c_camData.WidthPixel = (((uint)commandValidData[7]) << 8 | ((uint)commandValidData[8]));

                    break;
                // Replies to telecontrol codes, or codes not listed above, change no data.
                default:
                    break;
            }
        }

        // C 舱相机命令获取
        public static CommandType GetCommandType(byte commandCode)
        {
            // Codes that are neither telemetry nor telecontrol stay UnvalidCommand.
            CommandType commandType = CommandType.UnvalidCommand;

            if (commandCode == GET_CAM_TELEMETRY)
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (commandCode >= CONTROL_CAM_TAKE_PIC && commandCode <= SET_PIXEL_VALUE)
            {
                // The inclusive range covers 0xF0 to 0xF4; e.g. 0xF3 is telecontrol, while 0xF5
                // stays UnvalidCommand.
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }

        // C 舱相机命令代号获取
        public static string GetCAMCommandNameString(byte commandCodeID)
        {
            // Unknown codes return the empty string.
            string commandNameString = "";

            switch (commandCodeID)
            {
                # region CAM

                case C_CAMView.GET_CAM_TELEMETRY:
                    commandNameString = "获取相机的遥测数据";
                    break;

                case C_CAMView.CONTROL_CAM_TAKE_PIC:
                    commandNameString = "控制相机拍摄照片";
                    break;

                case C_CAMView.SET_EXPOSURE_TIME:
                    commandNameString = "设置相机的曝光时间";
                    break;

                case C_CAMView.SET_GAIN:
                    commandNameString = "设置相机增益";
                    break;

                case C_CAMView.CONTROL_POWER_SWITCH:
                    commandNameString = "控制相机的开关状态";
                    break;

                case C_CAMView.SET_PIXEL_VALUE:
                    commandNameString = "设置相机的像素值";
                    break;
                #endregion

                default:
                    break;
            }

            return commandNameString;
        }

        #endregion
    }
}
