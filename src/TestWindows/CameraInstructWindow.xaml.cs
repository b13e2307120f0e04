/*
 * Drives a camera unit over a serial link. The window sends fixed command frames that start with
 * 0x5E 0x5E and end with an XOR checksum, and it parses the reply frames that arrive through
 * Receive_SerialPort_Data. Incoming bytes pile up in a queue guarded by a static mutex. The parser
 * finds the 0xEB 0x90 header, picks the frame length from the type byte, passes the queue snapshot
 * to the matching cameraUnitData method, and then removes that frame. The controls and the
 * outgoing command fields all use the one cameraUnitData object as their DataContext.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Threading;
using System.Windows;
using System.Collections.Generic;

namespace ALMENEX.TestWindows
{
    /// <summary>
    /// CameraInstructWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CameraInstructWindow : MetroWindow
    {
        /// <summary>
        /// Holds received bytes that are not yet parsed, in arrival order; the head is always the
        /// next candidate frame start. It is read and changed only while the mutex is held.
        /// </summary>
        readonly Queue<Byte> receive_Queue_SerialPort_Data = new Queue<byte>();
        /// <summary>
        /// One object is both the binding source for every control and the target of the reply
        /// parsers, so parsed values and user-entered command fields live side by side in it.
        /// </summary>
        public DataClass.IxnoNorDevice.AKS_CameraUnitData cameraUnitData = new DataClass.IxnoNorDevice.AKS_CameraUnitData();
        public CameraInstructWindow()
        {
            // InitializeComponent creates the named controls, so it must run before the binding
            // setup that references them.
            InitializeComponent();
            DataAndControlBinging_Init();
        }
        private void DataAndControlBinging_Init()
        {
            // Each control gets the same object as DataContext, so the bindings declared in XAML
            // resolve against cameraUnitData without needing a window-level DataContext.
            FrameHeader_GetWorkStateTextBox.DataContext = cameraUnitData;
            ControlCode_GetWorkStateTextBox.DataContext = cameraUnitData;
            ExposureTime_GetWorkStateTextBox.DataContext = cameraUnitData;
            Gain_GetWorkStateTextBox.DataContext = cameraUnitData;
            ImageMode_GetWorkStateTextBox.DataContext = cameraUnitData;
            ChannelNumber_GetWorkStateTextBox.DataContext = cameraUnitData;
            CheckCode_GetWorkStateTextBox.DataContext = cameraUnitData;


            FrameHeader_GetTemperatureTextBox.DataContext = cameraUnitData;
            ControlCode_GetTemperatureTextBox.DataContext = cameraUnitData;
            MeasurePoint3_GetTemperatureTextBox.DataContext = cameraUnitData;
            MeasurePoint4_GetTemperatureTextBox.DataContext = cameraUnitData;
            CheckCode_GetTemperatureTextBox.DataContext = cameraUnitData;

            FrameHeader_GetCurrentTimeTextBox.DataContext = cameraUnitData;
            ControlCode_GetCurrentTimeTextBox.DataContext = cameraUnitData;
            CurrentTime_GetCurrentTimeTextBox.DataContext = cameraUnitData;
            CheckCode_GetCurrentTimeTextBox.DataContext = cameraUnitData;

            FrameHeader_GetInjectAuxiliaryDataTextBox.DataContext = cameraUnitData;
            ControlCode_GetInjectAuxiliaryDataTextBox.DataContext = cameraUnitData;
            CheckCode_GetInjectAuxiliaryDataTextBox.DataContext = cameraUnitData;
            AuxiliaryDataContent_GetInjectAuxiliaryDataTextBox.DataContext = cameraUnitData;

            ExposureTime_SetParamsTextBox.DataContext = cameraUnitData;
            Gain_SetParamsTextBox.DataContext = cameraUnitData;

            ImageModeSelectComboBox.DataContext = cameraUnitData;
            PicturesNumber_TakeImagesTextBox.DataContext = cameraUnitData;

            CurrentSatelliteTime_YearTextBox.DataContext = cameraUnitData;
            CurrentSatelliteTime_MonthTextBox.DataContext = cameraUnitData;
            CurrentSatelliteTime_DayTextBox.DataContext = cameraUnitData;
            CurrentSatelliteTime_HourTextBox.DataContext = cameraUnitData;
            CurrentSatelliteTime_MinuteTextBox.DataContext = cameraUnitData;
            CurrentSatelliteTime_SecondTextBox.DataContext = cameraUnitData;

        }

        /// <summary>
        /// Static, so one mutex is shared by every instance of this window. Each WaitOne here is
        /// paired with a ReleaseMutex in the same method on the same thread, which a Mutex requires
        /// because it has thread affinity.
        /// </summary>
        private static Mutex mutex_SerialPort_Data_Receive = new Mutex();//串口接收数据

        //存储接收到的串口数据
        public void Receive_SerialPort_Data(byte[] receiveBytes, uint receiveLength)
        {
            // receiveLength, not receiveBytes.Length, bounds the copy, so a larger reusable buffer
            // can be passed. A length beyond the array throws IndexOutOfRangeException.
            mutex_SerialPort_Data_Receive.WaitOne();
            for (int i = 0; i < receiveLength; i++)
            {
                receive_Queue_SerialPort_Data.Enqueue(receiveBytes[i]);
            }
            mutex_SerialPort_Data_Receive.ReleaseMutex();

            // Parsing runs at once on the calling thread, after the mutex is released, so the
            // parser can take the mutex again itself.
            SerialPort_Data_Process_Camera();
        }

        //接收数据处理
        public void SerialPort_Data_Process_Camera()
        {
            try
            {
                uint receive_Queue_SerialPort_Data_Count = 0; //接收缓存队列的数据个数
                uint thisPackagelength = 0;//当前正在解析的数据包的长度

                mutex_SerialPort_Data_Receive.WaitOne();
                // The count is read under the lock and refreshed after every dequeue below, so the
                // loop condition follows the queue as bytes are removed.
                receive_Queue_SerialPort_Data_Count = (uint)receive_Queue_SerialPort_Data.Count;
                mutex_SerialPort_Data_Receive.ReleaseMutex();


                while (true)
                {
                    // At least 4 bytes are required before indices 0 to 2 of the snapshot are
                    // read. With fewer, the loop ends and the bytes wait for the next call.
                    if (receive_Queue_SerialPort_Data_Count >= 4)
                    {
                        mutex_SerialPort_Data_Receive.WaitOne();
                        // This copy lets the header and type checks read the bytes without holding
                        // the lock. Index 0 is the queue head.
                        byte[] receive_Queue_SerialPort_Data_Temp = receive_Queue_SerialPort_Data.ToArray();
                        mutex_SerialPort_Data_Receive.ReleaseMutex();

                        //Header1 Header2 包类型
                        //0xEB    0x90

                        if (receive_Queue_SerialPort_Data_Temp[0] != 0xEB)
                        {
                            //去除一个直到获取到帧头
                            mutex_SerialPort_Data_Receive.WaitOne();
                            // Only one byte is dropped per pass, so a run of junk bytes is skipped
                            // one at a time until a 0xEB reaches the head.
                            receive_Queue_SerialPort_Data.Dequeue();
                            receive_Queue_SerialPort_Data_Count = (uint)receive_Queue_SerialPort_Data.Count;
                            mutex_SerialPort_Data_Receive.ReleaseMutex();
                            continue;
                        }

                        // When the first byte is 0xEB but the second is not 0x90, the first byte is
                        // dropped, and the second too unless it can start a header.
                        if (receive_Queue_SerialPort_Data_Temp[1] != 0x90)
                        {
                            mutex_SerialPort_Data_Receive.WaitOne();
                            receive_Queue_SerialPort_Data.Dequeue();
                            if (receive_Queue_SerialPort_Data_Temp[1] != 0xEB)
                                receive_Queue_SerialPort_Data.Dequeue();
                            receive_Queue_SerialPort_Data_Count = (uint)receive_Queue_SerialPort_Data.Count;
                            mutex_SerialPort_Data_Receive.ReleaseMutex();
                            continue;
                        }

                        //接收到的数据正确//根据包类型进行处理和保存原始数据（队列中的数据可以不出列，因为后面所有的队列数据加一起计算组合）

                        if (receive_Queue_SerialPort_Data_Temp[2] == 0x01)//状态反馈
                        {
                            // A short frame returns with its bytes left in the queue, and the next
                            // call parses again from the header. For example, 6 bytes of a
                            // type-0x01 frame wait until 3 more arrive and the count reaches 9.
                            if (receive_Queue_SerialPort_Data_Count < 9) return;
                            // The whole snapshot is passed and may hold bytes of later frames
                            // after the first 9. The frame itself always starts at index 0.
                            DataDisplayAndSave_WorkState(receive_Queue_SerialPort_Data_Temp);
                            thisPackagelength = 9;

                        }
                        else if (receive_Queue_SerialPort_Data_Temp[2] == 0x02)//温度反馈
                        {
                            if (receive_Queue_SerialPort_Data_Count < 8) return;
                            DataDisplayAndSave_Temperature(receive_Queue_SerialPort_Data_Temp);
                            thisPackagelength = 8;
                        }
                        else if (receive_Queue_SerialPort_Data_Temp[2] == 0x03)//获取当前时间反馈
                        {
                            if (receive_Queue_SerialPort_Data_Count < 12) return;
                            DataDisplayAndSave_CurrentTime(receive_Queue_SerialPort_Data_Temp);
                            thisPackagelength = 12;
                        }
                        else if (receive_Queue_SerialPort_Data_Temp[2] == 0x04)//注入辅助数据反馈
                        {
                            // Type 0x04 replies are 195 bytes long, so they are handled only once
                            // the whole frame is queued, even if it arrives over several reads.
                            if (receive_Queue_SerialPort_Data_Count < 195) return;
                            DataDisplayAndSave_InjectAuxiliaryData(receive_Queue_SerialPort_Data_Temp);
                            thisPackagelength = 195;
                        }
                        else//未知类型（清除数据）
                        {

                            // An unknown type drops 3 bytes, the two header bytes and the type
                            // byte, and resynchronisation then starts from the fourth byte.
                            mutex_SerialPort_Data_Receive.WaitOne();
                            //包类型未知, 丢弃帧头和包类型共3个字节
                            receive_Queue_SerialPort_Data.Dequeue();
                            receive_Queue_SerialPort_Data.Dequeue();
                            receive_Queue_SerialPort_Data.Dequeue();
                            receive_Queue_SerialPort_Data_Count = (uint)receive_Queue_SerialPort_Data.Count;
                            mutex_SerialPort_Data_Receive.ReleaseMutex();

                            continue;
                        }
                        // Exactly the handled frame length is removed, so the next pass begins at
                        // the first byte after that frame.
                        mutex_SerialPort_Data_Receive.WaitOne();
                        for (int i = 0; i < thisPackagelength; i++)
                            receive_Queue_SerialPort_Data.Dequeue();
                        receive_Queue_SerialPort_Data_Count = (uint)receive_Queue_SerialPort_Data.Count;
                        mutex_SerialPort_Data_Receive.ReleaseMutex();
                    }
                    else//剩余数据不足4个字节 退出解析
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends parsing for this call and is reported in a dialog; bytes
                // still queued stay there for the next call.
                ShowMetroMessageBox_OK("错误", ex.Message);
            }

        }







        //数据显示和原始数据进入界面进行保存
        private void DataDisplayAndSave_InjectAuxiliaryData(Byte[] receiveBytesBuffer)
        {
            // Each of these four handlers ignores a null buffer and otherwise hands the raw frame
            // to the matching cameraUnitData method, which decodes it into its own properties.
            if (receiveBytesBuffer == null) return;
            cameraUnitData.Calculate_Camera_InjectAuxiliaryData(receiveBytesBuffer);
        }

        private void DataDisplayAndSave_CurrentTime(Byte[] receiveBytesBuffer)
        {
            if (receiveBytesBuffer == null) return;
            cameraUnitData.Calculate_Camera_CurrentTime(receiveBytesBuffer);
        }

        private void DataDisplayAndSave_Temperature(Byte[] receiveBytesBuffer)
        {
            if (receiveBytesBuffer == null) return;
            cameraUnitData.Calculate_Camera_Temperature(receiveBytesBuffer);
        }

        private void DataDisplayAndSave_WorkState(Byte[] receiveBytesBuffer)
        {
            if (receiveBytesBuffer == null) return;
            cameraUnitData.Calculate_Camera_Workstate(receiveBytesBuffer);
        }


        //展示MetroMessageBox，title为消息对话框的标题，content为正文
        public void ShowMetroMessageBox_OK(String title, String content)
        {
            // The dialog has only an OK button and takes its colours from the current theme.
            MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
            {
                AffirmativeButtonText = "OK",

                ColorScheme = MetroDialogColorScheme.Theme
            };
            // Dispatcher.Invoke lets serial-data threads show the dialog on the UI thread. Because
            // the lambda is async, Invoke returns at its first await, so the caller does not wait
            // for the user to press OK.
            Dispatcher.Invoke(async () =>
            {
                await DialogManager.ShowMessageAsync(this, title, content, MessageDialogStyle.Affirmative, messageDialogSetting);
            });
        }


        //消息计数
        private void BadgeControl_Count(Badged badgedControl)
        {
            // A badge that is missing or is an empty string counts as 0.
            if (badgedControl.Badge == null || Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }

            // The badge value is parsed from its string form, so anything other than an integer
            // makes int.Parse throw.
            int num = int.Parse(badgedControl.Badge.ToString()) + 1;
            // A count that reaches 100 clears the badge instead of showing it. For example, 99
            // becomes null, and the next click restarts from 0 and shows 1.
            badgedControl.Badge = num < 100 ? (object)num : null;
        }


        //计算校验结果
        public static Byte Calculate_Xor_Result(Byte[] data, int index, int length)
        {
            // The result is the XOR of length bytes starting at data[index]; a length of 0 gives
            // 0. A range past the end of the array throws.
            Byte result = 0;
            var i = 0;

            for (i = 0; i < length; i++)
            {
                result ^= (data[i + index]);
            }

            return result;
        }

        private void Get_WorkStateCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // BeginInvoke queues the badge update and does not run it at once, so it happens
                // after this handler returns, even when the send fails.
                Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(GetWorkStateCommandBadge); }));//消息计数
                // Query frame: two 0x5E sync bytes, 0x03, a query code from 0x01 to 0x04 (one per
                // handler), and a checksum placeholder.
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                            0x5E,
                                                            0x03,
                                                            0x01,
                                                            0x00};
                // The checksum covers bytes 2 and 3, so 0x03 ^ 0x01 = 0x02 and the frame sent is
                // 5E 5E 03 01 02.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 2);//计算校验和
                // The send goes through the main window's serial configuration flyout, and a false
                // result is reported to the user below.
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }

        private void Get_TemperatureCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(GetTemperatureCommandBadge); }));//消息计数
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                    0x5E,
                                                    0x03,
                                                    0x02,
                                                    0x00};
                // 0x03 ^ 0x02 = 0x01, so the frame sent is 5E 5E 03 02 01.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 2);//计算校验和
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }

        private void Get_CurrentTimeCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(GetCurrentTimeCommandBadge); }));//消息计数
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                    0x5E,
                                                    0x03,
                                                    0x03,
                                                    0x00};
                // 0x03 ^ 0x03 = 0x00, so the checksum byte here is zero and the frame is 5E 5E 03
                // 03 00.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 2);//计算校验和
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }

        private void Get_InjectAuxiliaryDataCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() => { BadgeControl_Count(GetInjectAuxiliaryDataCommandBadge); }));//消息计数
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                    0x5E,
                                                    0x03,
                                                    0x04,
                                                    0x00};
                // 0x03 ^ 0x04 = 0x07, giving 5E 5E 03 04 07.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 2);//计算校验和
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }

        private void Button_SetParamsCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The exposure time is sent high byte first, so only its low 16 bits travel. For
                // example, 0x1234 becomes 0x12 then 0x34, followed by the one-byte gain.
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                    0x5E,
                                                    0x00,
                                                    0x10,
                                                    (byte)(cameraUnitData.ExposureTime_SetParams>>8),
                                                    (byte)(cameraUnitData.ExposureTime_SetParams),
                                                    cameraUnitData.Gain_SetParams,
                                                    0x00};
                // The checksum covers bytes 2 to 6. With exposure 0x0100 and gain 0x05 it is 0x00
                // ^ 0x10 ^ 0x01 ^ 0x00 ^ 0x05 = 0x14.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 5);//计算校验和
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }

        private void Button_TakeImagesCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Byte 4 is a placeholder for the mode code set by the switch below, and byte 5
                // carries the picture count.
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                    0x5E,
                                                    0x00,
                                                    0x11,
                                                    0x00,
                                                    cameraUnitData.PicturesNumber_TakeImages,
                                                    0x00};
                // The combo index maps to a device code: 0 gives 0x09, 1 gives 0x07, 2 gives 0x08
                // and 3 gives 0x0A. Any other index leaves byte 4 at 0x00.
                switch(cameraUnitData.ImageModeSelect)
                {
                    case 0:sendBytesBuffer[4] = 0x09;break;
                    case 1:sendBytesBuffer[4] = 0x07;break;
                    case 2:sendBytesBuffer[4] = 0x08;break;
                    case 3:sendBytesBuffer[4] = 0x0A;break;
                }
                // The checksum covers bytes 2 to 5. With mode index 1 and 3 pictures it is 0x00 ^
                // 0x11 ^ 0x07 ^ 0x03 = 0x15.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 4);//计算校验和
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }

        private void Button_InjectCurrentSatTimeCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each of the six time fields goes out as a single byte in the order year, month,
                // day, hour, minute and second.
                Byte[] sendBytesBuffer = new byte[] { 0x5E,
                                                    0x5E,
                                                    0x06,
                                                    0x20,
                                                    cameraUnitData.CurrentSatelliteTime_Year,
                                                    cameraUnitData.CurrentSatelliteTime_Month,
                                                    cameraUnitData.CurrentSatelliteTime_Day,
                                                    cameraUnitData.CurrentSatelliteTime_Hour,
                                                    cameraUnitData.CurrentSatelliteTime_Minute,
                                                    cameraUnitData.CurrentSatelliteTime_Second,
                                                    0x00};
                // The checksum covers the two command bytes 0x06 and 0x20 plus all six time bytes,
                // that is, every byte between the sync pair and the checksum.
                sendBytesBuffer[sendBytesBuffer.Length - 1] = Calculate_Xor_Result(sendBytesBuffer, 2, 8);//计算校验和
                bool sendResult = MainWindow.thisMainWindow.serialPortConfigFlyout.SendBytesData_SerialPort(sendBytesBuffer, sendBytesBuffer.Length);

                if (sendResult == false)
                {
                    ShowMetroMessageBox_OK("提示", "发送失败!!! 通信配置不正确或者线缆连接有误!!!");
                }
            }
            catch (Exception ex)
            {
                ShowMetroMessageBox_OK("错误", ex.Message);
            }
        }
    }
}
