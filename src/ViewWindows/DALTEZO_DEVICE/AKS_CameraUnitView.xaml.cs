/*
 * Drives one camera unit from a WPF control: button handlers build a payload, wrap it in a CAN
 * frame and pass it to CANProcess.Send_CAN_Data, and DataDisplayAndSave decodes replies handed in
 * from outside and saves them on background threads. Each payload is two 0x5E bytes, a fixed byte,
 * a sub-code and parameters, closed by an XOR of everything from index 2.
 * Construct_Send_Command_CAN_Channel then prepends the frame head, a CCSDS length and the command
 * code, and appends an additive checksum. One aks_CameraUnitData instance backs every bound
 * control, so handlers read input from it and decoders write replies into it.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.FlyoutWindows;
using System.Threading;
using ALMENEX.DataClass;
using ALMENEX.DataClass.SaveDatatoFiles;
using ALMENEX.DataClass.IxnoNorDevice;

namespace ALMENEX.ViewWindows.DALTEZO_DEVICE
{
    /// <summary>
    /// AKS_CameraUnitView.xaml 的交互逻辑
    /// </summary>
    public partial class AKS_CameraUnitView : UserControl
    {
        //相机单元设备的数据
        public AKS_CameraUnitData aks_CameraUnitData = new AKS_CameraUnitData();
        //相机单元解析出的所有数据保存文件
        public Save_AKS_CameraUnitDecodeDataToFile SaveAKS_CameraUnitDecodeData;

        #region 相机单元命令代码
        /// <summary>
        /// Query (telemetry) codes. GetCommandType treats the contiguous range 0x90 to 0x93 as
        /// telemetry, so a new query code must stay inside it. DataDisplayAndSave switches on these
        /// same constants to pick a decoder.
        /// </summary>
        public const byte GET_CAMERA_WORK_STATE = (0x90);
        public const byte GET_CAMERA_TEMPERATURE = (0x91);
        public const byte GET_CAMERA_CURRENT_TIME = (0x92);
        public const byte GET_CAMERA_AUXILIARYDATA = (0x93);

        /// <summary>
        /// Control codes. GetCommandType counts only 0x80 and 0x81 as telecontrol, by range.
        /// </summary>
        public const byte SET_CAMERA_PARAMS = (0x80);
        public const byte CONTROL_CAMERA_TAKE_PIC = (0x81);

        /// <summary>
        /// Injection codes. They lie outside both ranges in GetCommandType, so it returns
        /// UnvalidCommand for them; here only GetCommandNameString and the time-injection handler
        /// use them.
        /// </summary>
        public const byte INJECT_CURRENT_STA_TIME = (0xA0);
        public const byte INJECT_AUXILIARY_DATA = (0xA1);
        #endregion
        #region//应答数据长度定义(和场景数据文件中应答文件头数据域里的数据长度保持一致)

        /// <summary>
        /// Expected reply lengths, compared for exact equality with dataLength in
        /// DataDisplayAndSave; a reply of any other length is dropped without decoding or saving.
        /// </summary>
        public const byte WORK_STATE_DATA_RESPONSE_LENGTH = 9;
        public const byte TEMPERATURE_DATA_RESPONSE_LENGTH = 8;
        public const byte CURRENT_TIME_DATA_RESPONSE_LENGTH = 12;
        public const byte AUXILIARYDATA_RESPONSE_LENGTH = 195;

        #endregion

        /// <summary>
        /// Builds the control, prepares the file saver and attaches the shared data object to the
        /// named controls.
        /// </summary>
        public AKS_CameraUnitView()
        {
            // Must run first: the named controls used by DataAndControlBinging_Init are created
            // here and are null before it.
            InitializeComponent();

            // Created before any reply can arrive, since DataDisplayAndSave starts save threads on
            // this instance's methods.
            SaveAKS_CameraUnitDecodeData = new Save_AKS_CameraUnitDecodeDataToFile();

            DataAndControlBinging_Init();
        }
        //数据绑定数据源
        private void DataAndControlBinging_Init()
        {
            //获取工作状态
            FrameHeader_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            // Every control below gets the same instance, so values typed into the parameter and
            // time fields and values written by the decode methods meet in one object that the
            // click handlers read from.
            ControlCode_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            ExposureTime_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            Gain_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            ImageMode_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            ChannelNumber_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            CheckCode_GetWorkStateTextBox.DataContext = aks_CameraUnitData;
            //获取温度数据
            FrameHeader_GetTemperatureTextBox.DataContext = aks_CameraUnitData;
            ControlCode_GetTemperatureTextBox.DataContext = aks_CameraUnitData;
            MeasurePoint3_GetTemperatureTextBox.DataContext = aks_CameraUnitData;
            MeasurePoint4_GetTemperatureTextBox.DataContext = aks_CameraUnitData;
            CheckCode_GetTemperatureTextBox.DataContext = aks_CameraUnitData;
            //获取当前时间
            FrameHeader_GetCurrentTimeTextBox.DataContext = aks_CameraUnitData;
            ControlCode_GetCurrentTimeTextBox.DataContext = aks_CameraUnitData;
            CurrentTime_GetCurrentTimeTextBox.DataContext = aks_CameraUnitData;
            CheckCode_GetCurrentTimeTextBox.DataContext = aks_CameraUnitData;
            //获取注入的辅助数据
            FrameHeader_GetInjectAuxiliaryDataTextBox.DataContext = aks_CameraUnitData;
            ControlCode_GetInjectAuxiliaryDataTextBox.DataContext = aks_CameraUnitData;
            CheckCode_GetInjectAuxiliaryDataTextBox.DataContext = aks_CameraUnitData;
            AuxiliaryDataContent_GetInjectAuxiliaryDataTextBox.DataContext = aks_CameraUnitData;
            //设置相机参数
            ExposureTime_SetParamsTextBox.DataContext = aks_CameraUnitData;
            Gain_SetParamsTextBox.DataContext = aks_CameraUnitData; ;
            //控制相机成像
            ImageModeSelectComboBox.DataContext = aks_CameraUnitData;
            PicturesNumber_TakeImagesTextBox.DataContext = aks_CameraUnitData;
            //注入当前卫星时间
            CurrentSatelliteTime_YearTextBox.DataContext = aks_CameraUnitData;
            CurrentSatelliteTime_MonthTextBox.DataContext = aks_CameraUnitData;
            CurrentSatelliteTime_DayTextBox.DataContext = aks_CameraUnitData;
            CurrentSatelliteTime_HourTextBox.DataContext = aks_CameraUnitData;
            CurrentSatelliteTime_MinuteTextBox.DataContext = aks_CameraUnitData;
            CurrentSatelliteTime_SecondTextBox.DataContext = aks_CameraUnitData;
        }
        //badge数字累次加一
        private void BadgeControl_Count(Badged badgedControl)
        {
            // Treats a missing or empty badge as 0 so the parse below has a number to read; a
            // badge holding any other non-numeric text makes int.Parse throw.
            if (badgedControl.Badge == null || Equals(badgedControl.Badge, ""))
            {
                badgedControl.Badge = 0;
            }

            var num = int.Parse(badgedControl.Badge.ToString()) + 1;
            // Counts up to 99; the step that would show 100 clears the badge instead, so the next
            // call restarts from 0 and shows 1. Example: 99 becomes 100, which is stored as null.
            badgedControl.Badge = num < 100 ? num : null;
        }
        //构建CAN通道相机单元设备命令
        public static UInt32 Construct_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, UInt32 commandDataLength, ref byte[] sendCommandBytes)
        {
            //命令数据 + 帧头(2) + CCSDS包头(2) + 命令代码(1) + 校验和(1)
            UInt32 sendCommandLength = commandDataLength + 2 + 2 + 1 + 1;
            // Total frame length is the data length plus 6: two head bytes, two length bytes, one
            // code byte and one checksum byte, so a 5-byte payload gives 11 bytes. The new array
            // replaces the caller's variable through ref. When the caller passes the same array as
            // commandDataBytes, the copy below still reads the old payload, because that parameter
            // kept its own reference.
            sendCommandBytes = new byte[sendCommandLength];

            //帧头
            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];

            //CCSDS包头
            sendCommandBytes[2] = (byte)((sendCommandLength - 4) >> 8);//数据域长度高字节
            // The length field counts everything after the head and the length bytes themselves,
            // big-endian: for an 11-byte frame it is 7, written as 0x00 then 0x07.
            sendCommandBytes[3] = (byte)((sendCommandLength - 4) & 0xFF);//数据域长度低字节
            //命令代码
            sendCommandBytes[4] = commandCode;
            // The checksum starts from the command code and adds each data byte, wrapping modulo
            // 256 in the byte; the head and length bytes are not included.
            byte checkResult = commandCode;
            //命令数据域
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                // If commandDataBytes is null while commandDataLength is nonzero, the data area
                // stays zero and the checksum is just the command code. An array shorter than
                // commandDataLength throws IndexOutOfRangeException.
                for (uint i = 0; i < commandDataLength; i++)
                {
                    checkResult += commandDataBytes[i];
                    // Data goes from offset 5, right after the command code, up to the byte before
                    // the checksum.
                    sendCommandBytes[i + 5] = commandDataBytes[i];
                }
            }
            //添加校验和
            sendCommandBytes[sendCommandLength - 1] = checkResult;

            // Callers pass this length to Send_CAN_Data together with the rebuilt array.
            return sendCommandLength;
        }
        //计算相机单元设备命令异或校验
        public static byte Calculate_Xor_Result(byte[] data, int index, int length)
        {
            // XORs length bytes starting at index. A length of 0 returns 0, and a range past the
            // array end throws. Example: over 0x03 and 0x01 the result is 0x02.
            byte result = 0;
            for (int i = 0; i < length; i++)
            {
                result = (byte)(result ^ data[i + index]);
            }
            return result;
        }
        #region 获取相机工作状态命令
        //获取相机工作状态命令指令
        private void Get_WorkStateCommand_Click(object sender, RoutedEventArgs e)
        {
            // The click handlers share one pattern: build a payload, wrap it, send it, and show
            // any exception in a message box on the main window; the four query handlers also bump
            // a badge first.
            try
            {
                // Queued with BeginInvoke, so the badge update runs on the UI thread after this
                // handler returns and does not hold up the send.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(GetWorkStateCommandBadge);
                }));

                // Five-byte query payload; byte 3 is the sub-code that tells the four query
                // buttons apart (0x01 to 0x04).
                byte[] getWorkStateData = new byte[5];
                getWorkStateData[0] = 0x5E;
                getWorkStateData[1] = 0x5E;
                getWorkStateData[2] = 0x03;
                getWorkStateData[3] = 0x01;
                // XOR covers bytes 2 and 3 only: 0x03 XOR 0x01 gives 0x02 here.
                getWorkStateData[4] = Calculate_Xor_Result(getWorkStateData, 2, 2);
                // Passing getWorkStateData both as data and as ref replaces it with the full
                // 11-byte frame; the returned length is 11.
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.GET_CAMERA_WORK_STATE, getWorkStateData, (uint)getWorkStateData.Length, ref getWorkStateData);

                // Query commands go out as DownloadModuleCommandToSatellite; the last argument is
                // a text label passed along with the frame.
                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.DownloadModuleCommandToSatellite, CANProcess.SYSTEM_WORKING_MODE_CODE, getWorkStateData, getWorkStartDataLength, "艾可萨-获取相机工作状态");
            }
            catch (Exception ex)
            {
                // Any exception thrown while building or sending ends up here; the message box is
                // raised through the dispatcher on the main window instance.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion
        #region 获取相机温度数据
        //获取相机温度数据命令指令
        private void Get_TemperatureCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(GetTemperatureCommandBadge);
                }));

                byte[] getWorkStateData = new byte[5];
                getWorkStateData[0] = 0x5E;
                getWorkStateData[1] = 0x5E;
                getWorkStateData[2] = 0x03;
                getWorkStateData[3] = 0x02;
                // 0x03 XOR 0x02 gives 0x01 for this query.
                getWorkStateData[4] = Calculate_Xor_Result(getWorkStateData, 2, 2);
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.GET_CAMERA_TEMPERATURE, getWorkStateData, (uint)getWorkStateData.Length, ref getWorkStateData);

                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.DownloadModuleCommandToSatellite, CANProcess.SYSTEM_WORKING_MODE_CODE, getWorkStateData, getWorkStartDataLength, "艾可萨-获取相机温度数据");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion
        #region 获取相机当前时间
        //获取相机当前时间命令指令
        private void Get_CurrentTimeCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(GetCurrentTimeCommandBadge);
                }));

                byte[] getWorkStateData = new byte[5];
                getWorkStateData[0] = 0x5E;
                getWorkStateData[1] = 0x5E;
                getWorkStateData[2] = 0x03;
                getWorkStateData[3] = 0x03;
                // 0x03 XOR 0x03 gives 0x00 for this query.
                getWorkStateData[4] = Calculate_Xor_Result(getWorkStateData, 2, 2);
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.GET_CAMERA_CURRENT_TIME, getWorkStateData, (uint)getWorkStateData.Length, ref getWorkStateData);

                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.DownloadModuleCommandToSatellite, CANProcess.SYSTEM_WORKING_MODE_CODE, getWorkStateData, getWorkStartDataLength, "艾可萨-获取相机当前时间");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion
        #region 获取注入的辅助数据
        //获取注入的辅助数据命令指令
        private void Get_InjectAuxiliaryDataCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(GetInjectAuxiliaryDataCommandBadge);
                }));

                byte[] getWorkStateData = new byte[5];
                getWorkStateData[0] = 0x5E;
                getWorkStateData[1] = 0x5E;
                getWorkStateData[2] = 0x03;
                getWorkStateData[3] = 0x04;
                // 0x03 XOR 0x04 gives 0x07 for this query.
                getWorkStateData[4] = Calculate_Xor_Result(getWorkStateData, 2, 2);
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.GET_CAMERA_AUXILIARYDATA, getWorkStateData, (uint)getWorkStateData.Length, ref getWorkStateData);

                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.DownloadModuleCommandToSatellite, CANProcess.SYSTEM_WORKING_MODE_CODE, getWorkStateData, getWorkStartDataLength, "艾可萨-获取注入的辅助数据");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region 控制相机成像
        //控制相机成像命令指令
        private void Button_TakeImagesCommand_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the query handlers, this and the other control handlers do not update a
            // badge.
            try
            {
                byte[] getWorkStateData = new byte[7];
                getWorkStateData[0] = 0x5E;
                getWorkStateData[1] = 0x5E;
                getWorkStateData[2] = 0x00;
                getWorkStateData[3] = 0x11;
                // Maps the selected mode index to the byte sent: 0 to 0x09, 1 to 0x07, 2 to 0x08,
                // 3 to 0x0A.
                switch (aks_CameraUnitData.ImageModeSelect)
                {
                    case 0:
                        getWorkStateData[4] = 0x09;
                        break;
                    case 1:
                        getWorkStateData[4] = 0x07;
                        break;
                    case 2:
                        getWorkStateData[4] = 0x08;
                        break;
                    case 3:
                        getWorkStateData[4] = 0x0A;
                        break;
                    // Any other value leaves byte 4 at the array default of 0, and the command is
                    // still sent.
                    default:
                        break;
                }
                // The picture count is sent as one byte.
                getWorkStateData[5] = aks_CameraUnitData.PicturesNumber_TakeImages;
                // XOR over bytes 2 to 5: the fixed byte, the sub-code, the mode byte and the
                // count.
                getWorkStateData[6] = Calculate_Xor_Result(getWorkStateData, 2, 4);
                // Seven payload bytes give a 13-byte frame with length field 9.
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.CONTROL_CAMERA_TAKE_PIC, getWorkStateData, (uint)getWorkStateData.Length, ref getWorkStateData);

                // Control commands use RealTimeControlCommand2Module instead of the query send
                // type.
                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.RealTimeControlCommand2Module, CANProcess.SYSTEM_WORKING_MODE_CODE, getWorkStateData, getWorkStartDataLength, "艾可萨-控制相机成像");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        #region 设置相机参数
        //设置相机单元参数指令
        private void Button_SetParamsCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] setWorkStateData = new byte[8];
                setWorkStateData[0] = 0x5E;
                setWorkStateData[1] = 0x5E;
                setWorkStateData[2] = 0x00;
                setWorkStateData[3] = 0x10;
                // Exposure time goes big-endian, high byte first, and only its low 16 bits reach
                // the payload. Example: 1000 (0x03E8) is sent as 0x03 then 0xE8.
                setWorkStateData[4] = (byte)(aks_CameraUnitData.ExposureTime_SetParams >> 8);
                setWorkStateData[5] = (byte)(aks_CameraUnitData.ExposureTime_SetParams);
                // Gain is sent as a single byte.
                setWorkStateData[6] = aks_CameraUnitData.Gain_SetParams;
                // XOR over bytes 2 to 6, so it covers both exposure bytes and the gain.
                setWorkStateData[7] = Calculate_Xor_Result(setWorkStateData, 2, 5);
                // Eight payload bytes give a 14-byte frame whose length field is 10.
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.SET_CAMERA_PARAMS, setWorkStateData, (uint)setWorkStateData.Length, ref setWorkStateData);

                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.RealTimeControlCommand2Module, CANProcess.SYSTEM_WORKING_MODE_CODE, setWorkStateData, getWorkStartDataLength, "艾可萨-设置相机参数");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion
        #region 注入当前卫星时间
        //注入当前卫星时间命令指令
        private void Button_InjectCurrentSatTimeCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] setWorkStateData = new byte[11];
                setWorkStateData[0] = 0x5E;
                setWorkStateData[1] = 0x5E;
                setWorkStateData[2] = 0x06;
                setWorkStateData[3] = 0x20;
                // Each time field is one byte, in year, month, day, hour, minute, second order, so
                // each value must fit 0 to 255.
                setWorkStateData[4] = aks_CameraUnitData.CurrentSatelliteTime_Year;
                setWorkStateData[5] = aks_CameraUnitData.CurrentSatelliteTime_Month;
                setWorkStateData[6] = aks_CameraUnitData.CurrentSatelliteTime_Day;
                setWorkStateData[7] = aks_CameraUnitData.CurrentSatelliteTime_Hour;
                setWorkStateData[8] = aks_CameraUnitData.CurrentSatelliteTime_Minute;
                setWorkStateData[9] = aks_CameraUnitData.CurrentSatelliteTime_Second;
                // XOR over the eight bytes from index 2 through 9: the fixed byte, the sub-code
                // and all six time fields.
                setWorkStateData[10] = Calculate_Xor_Result(setWorkStateData, 2, 8);
                // Eleven payload bytes give a 17-byte frame with length field 13.
                UInt32 getWorkStartDataLength = Construct_Send_Command_CAN_Channel(AKS_CameraUnitView.INJECT_CURRENT_STA_TIME, setWorkStateData, (uint)setWorkStateData.Length, ref setWorkStateData);

                // Time injection is sent as InjectDataToModule.
                CANProcess.Send_CAN_Data((int)CANProcess.SendDataType.InjectDataToModule, CANProcess.SYSTEM_WORKING_MODE_CODE, setWorkStateData, getWorkStartDataLength, "艾可萨-注入当前卫星时间");
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }
        #endregion

        //相机单元设备相关数据的处理
        public void DataDisplayAndSave(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // Entry point for replies: callers pass the command code, the reply data and its
            // length. Only the four query codes are handled, and any other code is ignored.
            switch (commandCodeByte)
            {
                //相机工作状态
                case GET_CAMERA_WORK_STATE:
                    {
                        // The exact-length check keeps short or long replies away from the
                        // decoder; mismatches are dropped silently.
                        if (dataLength == WORK_STATE_DATA_RESPONSE_LENGTH)
                        {
                            // Decoding writes into the shared data object, which is also the
                            // DataContext of the bound controls.
                            aks_CameraUnitData.Calculate_Camera_Workstate(commandValidData);
                            //保存解析文件
                            Thread saveWorkStateDataThread = new Thread(SaveAKS_CameraUnitDecodeData.SaveWorkStateToFile);
                            // A background thread, so a pending save does not keep the application
                            // alive at exit.
                            saveWorkStateDataThread.IsBackground = true;
                            // The thread is given the same shared instance as its argument, not a
                            // snapshot.
                            saveWorkStateDataThread.Start(aks_CameraUnitData);
                        }
                        break;
                    }
                //相机温度数据
                case GET_CAMERA_TEMPERATURE:
                    {
                        if (dataLength == TEMPERATURE_DATA_RESPONSE_LENGTH)
                        {
                            aks_CameraUnitData.Calculate_Camera_Temperature(commandValidData);
                            //保存解析文件
                            Thread saveTemperatureDataThread = new Thread(SaveAKS_CameraUnitDecodeData.SaveTemperatureDataToFile);
                            saveTemperatureDataThread.IsBackground = true;
                            saveTemperatureDataThread.Start(aks_CameraUnitData);
                        }
                        break;
                    }
                //相机当前时间
                case GET_CAMERA_CURRENT_TIME:
                    {
                        // Same decode-then-save sequence as above, checked against the 12-byte
                        // time reply length.
                        if (dataLength == CURRENT_TIME_DATA_RESPONSE_LENGTH)
                        {
                            aks_CameraUnitData.Calculate_Camera_CurrentTime(commandValidData);
                            Thread saveCurrentTimeThread = new Thread(SaveAKS_CameraUnitDecodeData.SaveCurrentTimeToFile);
                            saveCurrentTimeThread.IsBackground = true;
                            saveCurrentTimeThread.Start(aks_CameraUnitData);
                        }
                        break;
                    }
                //注入的辅助数据
                case GET_CAMERA_AUXILIARYDATA:
                    {
                        // Auxiliary replies must be exactly 195 bytes before decoding.
                        if (dataLength == AUXILIARYDATA_RESPONSE_LENGTH)
                        {
                            aks_CameraUnitData.Calculate_Camera_InjectAuxiliaryData(commandValidData);
                            //保存解析文件
                            Thread saveInjectAuxiliaryDataThread = new Thread(SaveAKS_CameraUnitDecodeData.SaveAuxiliaryDataToFile);
                            saveInjectAuxiliaryDataThread.IsBackground = true;
                            saveInjectAuxiliaryDataThread.Start(aks_CameraUnitData);
                        }
                        break;
                    }
                // Unhandled codes, including control and injection codes, produce no decode and no
                // file.
                default:
                    break;
            }

        }
        //获取命令类别（遥控命令or遥测命令）
        public static CommandType GetCommandType(byte commandCode)
        {
            // Defaults to UnvalidCommand for any code outside the two ranges below.
            CommandType commandType = CommandType.UnvalidCommand;

            // This range test relies on 0x90 to 0x93 being contiguous; 0x92, for example, is
            // telemetry.
            if (GET_CAMERA_WORK_STATE <= commandCode && commandCode <= GET_CAMERA_AUXILIARYDATA)
            {
                commandType = CommandType.TelemetryCommand;
            }
            else if (SET_CAMERA_PARAMS <= commandCode && commandCode <= CONTROL_CAMERA_TAKE_PIC)
            {
                // 0x80 and 0x81 are telecontrol; 0xA0 and 0xA1 fall through to UnvalidCommand.
                commandType = CommandType.TelecontrolCommand;
            }

            return commandType;
        }
        //获取命令名称
        public static string GetCommandNameString(byte commandCodeID)
        {
            // Unknown codes return this initial empty value.
            string nameString = "";
            switch (commandCodeID)
            {
                case GET_CAMERA_WORK_STATE:
                    nameString = "获取相机工作状态"; break;
                case GET_CAMERA_TEMPERATURE:
                    nameString = "获取相机温度数据"; break;
                case GET_CAMERA_CURRENT_TIME:
                    nameString = "获取相机当前时间"; break;
                case GET_CAMERA_AUXILIARYDATA:
                    nameString = "获取注入的辅助数据"; break;

                case SET_CAMERA_PARAMS:
                    nameString = "设置相机参数"; break;
                case CONTROL_CAMERA_TAKE_PIC:
                    nameString = "控制相机成像"; break;

                case INJECT_CURRENT_STA_TIME:
                    nameString = "注入当前卫星时间"; break;
                case INJECT_AUXILIARY_DATA:
                    nameString = "注入辅助数据"; break;
                default:
                    break;
            }
            return nameString;
        }
    }
}
