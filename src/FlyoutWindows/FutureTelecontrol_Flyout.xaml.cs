/*
 * Builds command payloads from user input in a flyout and sends them through
 * CANProcess.Send_CAN_Data. The constructor points the input controls at one shared FutureData
 * instance, so the values the user picks or types land in that object, and each button handler
 * reads them back from it when clicked. A handler maps the selected indexes to fixed code bytes
 * and packs numbers high byte first into a small array. It passes a command code and that array to
 * FutureView.Construct_Future_Send_Command_CAN_Channel, then sends the returned buffer and length
 * with a description of the command. An index outside the handled values, a zero count or a
 * too-short hex string makes the handler return without sending; exceptions in the guarded
 * handlers are shown in a dialog on the main window.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ALMENEX.DataClass;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// FutureTelecontrol_Flyout.xaml 的交互逻辑
    /// </summary>
    public partial class FutureTelecontrol_Flyout : MahApps.Metro.Controls.Flyout
    {
        /// <summary>
        /// Future的遥控数据
        /// </summary>
        public FutureData futureData = new FutureData();

        /// <summary>
        /// 初始化FutureTelecontrol_Flyout
        /// </summary>
        public FutureTelecontrol_Flyout()
        {
            // InitializeComponent creates the named controls from the XAML, so it must run before
            // the DataContext assignments below, which would otherwise dereference null control
            // fields.
            InitializeComponent();

            //拍摄实验1照片
            ControlStateTakeExp1PicComboBox.DataContext = futureData;
            // The count and interval boxes share the same FutureData as the state combo box, and
            // Button_Take_Experiment1_Pic_Click reads all three from it at click time, so the
            // flyout keeps no copy of its own.
            PictureNumberTakeExp1PicTextBox.DataContext = futureData;
            TimeIntervalTakeExp1PicTextBox.DataContext = futureData;

            //拍摄实验2照片
            ControlStateTakeExp2PicComboBox.DataContext = futureData;
            // Same pattern for experiment 2; Button_Take_Experiment2_Pic_Click reads these three
            // values when clicked.
            PictureNumberTakeExp2PicTextBox.DataContext = futureData;
            TimeIntervalTakeExp2PicTextBox.DataContext = futureData;

            //拍摄实验3照片
            ControlStateTakeExp3PicComboBox.DataContext = futureData;
            // Experiment 3 adds electrode and heat-plate settings; these seven controls together
            // feed the 10-byte payload built in Button_Take_Experiment3_Pic_Click.
            PictureNumberTakeExp3PicTextBox.DataContext = futureData;
            TimeIntervalTakeExp3PicTextBox.DataContext = futureData;
            ElectrodeStateTakeExp3PicComboBox.DataContext = futureData;
            HeatPlateStateTakeExp3PicComboBox.DataContext = futureData;
            ElectrodeWorkTimeTakeExp3PicTextBox.DataContext = futureData;
            HeatPlateWorkTimeTakeExp3PicTextBox.DataContext = futureData;

            //发送文件的数据内容
            FileTypeSendFileDataComboBox.DataContext = futureData;
            // These controls feed Button_Send_File_Data_Click. The length of the address text is
            // checked only when that button is pressed, not while the user types.
            SetMemAddUXBSendFileDataComboBox.DataContext = futureData;
            FileStartNumberSendFileDataTextBox.DataContext = futureData;
            FileNumberSendFileDataTextBox.DataContext = futureData;
            StartMemAddrUXBSendFileDataTextBox.DataContext = futureData;

            //删除图像数据文件
            FlieTypeDeleteFileDataComboBox.DataContext = futureData;

            //控制摄像头的开关状态
            CameraNumberControlCamPowerSwitchComboBox.DataContext = futureData;
            // Camera number and on/off state are separate selections, and the power-switch handler
            // maps each index to its own code byte.
            CameraStateControlCamPowerSwitchComboBox.DataContext = futureData;

            //控制摄像头拍摄照片
            CameraSelectControlCamTakePicComboBox.DataContext = futureData;

            //配置摄像头的像素
            CameraNumberConfigCameraPixelComboBox.DataContext = futureData;
            // Unlike the camera number, the pixel selection is sent without any mapping, so its
            // numeric value goes straight into the payload.
            PixelSelectConfigCameraPixelComboBox.DataContext = futureData;

            //控制加热片的开关状态
            StateControlHeatPlatePowerSwitchComboBox.DataContext = futureData;

            //设置加热片的工作时间
            WorkTimeSetHeatPlateTextBox.DataContext = futureData;

            //设置电极的工作模式
            WorkModeSetElectrodeComboBox.DataContext = futureData;

            //设置电极的工作时间
            WorkTimeSetElectrodeTextBox.DataContext = futureData;

            //设置LED灯的开关状态
            PowerStateSetLEDComboBox.DataContext = futureData;

            //设置LED灯的亮度
            LED1GreenSetLEDColorTextBox.DataContext = futureData;
            // There are three colour text boxes for each of seven LEDs, green, red and blue, and
            // Button_Set_LED_Color_Click packs them into its payload in exactly that order.
            LED1RedSetLEDColorTextBox.DataContext = futureData;
            LED1BlueSetLEDColorTextBox.DataContext = futureData;
            LED2GreenSetLEDColorTextBox.DataContext = futureData;
            LED2RedSetLEDColorTextBox.DataContext = futureData;
            LED2BlueSetLEDColorTextBox.DataContext = futureData;
            LED3GreenSetLEDColorTextBox.DataContext = futureData;
            LED3RedSetLEDColorTextBox.DataContext = futureData;
            LED3BlueSetLEDColorTextBox.DataContext = futureData;
            LED4GreenSetLEDColorTextBox.DataContext = futureData;
            LED4RedSetLEDColorTextBox.DataContext = futureData;
            LED4BlueSetLEDColorTextBox.DataContext = futureData;
            LED5GreenSetLEDColorTextBox.DataContext = futureData;
            LED5RedSetLEDColorTextBox.DataContext = futureData;
            LED5BlueSetLEDColorTextBox.DataContext = futureData;
            LED6GreenSetLEDColorTextBox.DataContext = futureData;
            LED6RedSetLEDColorTextBox.DataContext = futureData;
            LED6BlueSetLEDColorTextBox.DataContext = futureData;
            LED7GreenSetLEDColorTextBox.DataContext = futureData;
            LED7RedSetLEDColorTextBox.DataContext = futureData;
            LED7BlueSetLEDColorTextBox.DataContext = futureData;
        }

        /// <summary>
        /// 重启系统
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Reset_Future_Click(object sender, RoutedEventArgs e)
        {
            // Starts as an empty array and is passed by ref so the builder can hand back the
            // framed buffer; the builder's return value is the length that gets sent.
            byte[] CAN_SendBuffer = new byte[0];
            // Command code 0x80 with a null payload and a length of 0, so no FutureData value is
            // read and there is nothing to validate first.
            uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x80, null, 0, ref CAN_SendBuffer);

            // Every handler passes the same first two arguments, 0 and 0x6C; only the buffer, its
            // length and the description text change between commands.
            CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-重启系统");
        }

        /// <summary>
        /// 控制拍摄实验1照片
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Take_Experiment1_Pic_Click(object sender, RoutedEventArgs e)
        {
            // Any exception raised inside this block, whether from the builder or the sender, is
            // caught below and shown in a dialog instead of escaping the click event.
            try
            {
                // Four-byte payload: byte 0 is the state code, byte 1 the picture count, bytes 2
                // and 3 the time interval, high byte first.
                byte[] dataBuffer = new byte[4];
                // Replaced through ref by the builder call further down.
                byte[] CAN_SendBuffer = new byte[0];

                //拍照状态
                if (futureData.ControlStateTakeExp1Pic == 0)
                {
                    // State 0 maps to 0xAA and also needs a non-zero picture count; state 1 maps
                    // to 0x55 and is sent even with a count of 0; any other state sends nothing.
                    dataBuffer[0] = 0xAA;
                    //拍照数量为0的时候，返回
                    if (futureData.PictureNumberTakeExp1Pic == 0)
                        return;
                }
                else if (futureData.ControlStateTakeExp1Pic == 1)
                    dataBuffer[0] = 0x55;
                else
                    return;

                // Only the low 8 bits of the count are kept, so a count of 300 would go out as 44
                // (0x2C).
                dataBuffer[1] = (byte)futureData.PictureNumberTakeExp1Pic;
                // The interval is split high byte first: 300 is 0x012C, giving byte 2 = 0x01 and
                // byte 3 = 0x2C. Bits above the lowest 16 are dropped.
                dataBuffer[2] = (byte)(futureData.TimeIntervalTakeExp1Pic >> 8);
                dataBuffer[3] = (byte)futureData.TimeIntervalTakeExp1Pic;

                // Command code 0x81; the length argument 4 must match the number of payload bytes
                // filled above.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x81, dataBuffer, 4, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-控制拍摄实验1照片");
            }
            catch (Exception ex)
            {
                // The error dialog gets a single OK button and the current theme colours.
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                // BeginInvoke queues the dialog on the flyout's dispatcher and returns at once, so
                // the click handler finishes before the dialog appears; the lambda captures ex so
                // its message is still available when the dialog runs.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The message box is raised on the main window instance held in
                    // MainWindow.thisMainWindow, not on the flyout.
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 控制拍摄实验2照片
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Take_Experiment2_Pic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same four-byte layout as experiment 1, filled from the experiment 2 fields.
                byte[] dataBuffer = new byte[4];
                byte[] CAN_SendBuffer = new byte[0];

                //拍照状态
                if (futureData.ControlStateTakeExp2Pic == 0)
                {
                    // Same state rules as experiment 1: 0 gives 0xAA and needs a non-zero count, 1
                    // gives 0x55, anything else returns.
                    dataBuffer[0] = 0xAA;
                    //拍照数量为0的时候，返回
                    if (futureData.PictureNumberTakeExp2Pic == 0)
                        return;
                }
                else if (futureData.ControlStateTakeExp2Pic == 1)
                    dataBuffer[0] = 0x55;
                else
                    return;

                // Count truncated to its low byte; interval split high byte first, as in
                // experiment 1.
                dataBuffer[1] = (byte)futureData.PictureNumberTakeExp2Pic;
                dataBuffer[2] = (byte)(futureData.TimeIntervalTakeExp2Pic >> 8);
                dataBuffer[3] = (byte)futureData.TimeIntervalTakeExp2Pic;

                // Only the command code, 0x82, tells this request apart from the experiment 1
                // request with the same layout.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x82, dataBuffer, 4, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-控制拍摄实验2照片");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                // Errors are reported the same way as in every other guarded handler.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 控制拍摄实验3照片
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Take_Experiment3_Pic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ten-byte payload: bytes 0 to 3 as in experiments 1 and 2, byte 4 the electrode
                // code, bytes 5 and 6 the electrode work time, byte 7 the heat-plate code, bytes 8
                // and 9 the heat-plate work time, both times high byte first.
                byte[] dataBuffer = new byte[10];
                byte[] CAN_SendBuffer = new byte[0];

                //拍照状态
                if (futureData.ControlStateTakeExp3Pic == 0)
                {
                    // Same state rules: 0 gives 0xAA and needs a non-zero count, 1 gives 0x55, any
                    // other value returns.
                    dataBuffer[0] = 0xAA;
                    //拍照数量为0的时候，返回
                    if (futureData.PictureNumberTakeExp3Pic == 0)
                        return;
                }
                else if (futureData.ControlStateTakeExp3Pic == 1)
                    dataBuffer[0] = 0x55;
                else
                    return;

                dataBuffer[1] = (byte)futureData.PictureNumberTakeExp3Pic;
                dataBuffer[2] = (byte)(futureData.TimeIntervalTakeExp3Pic >> 8);
                dataBuffer[3] = (byte)futureData.TimeIntervalTakeExp3Pic;

                // Electrode state 0, 1 and 2 map to 0xCC, 0xA7 and 0x5B; any other value returns
                // without sending, even though bytes 0 to 3 are already filled. This order differs
                // from Button_Set_Electrode_Work_Mode_Click, where index 0 gives 0xA7.
                if (futureData.ElectrodeStateTakeExp3Pic == 0)
                    dataBuffer[4] = 0xCC;
                else if (futureData.ElectrodeStateTakeExp3Pic == 1)
                    dataBuffer[4] = 0xA7;
                else if (futureData.ElectrodeStateTakeExp3Pic == 2)
                    dataBuffer[4] = 0x5B;
                else
                    return;

                // Electrode work time high byte first: 1000 is 0x03E8, giving byte 5 = 0x03 and
                // byte 6 = 0xE8.
                dataBuffer[5] = (byte)(futureData.ElectrodeWorkTimeTakeExp3Pic >> 8);
                dataBuffer[6] = (byte)futureData.ElectrodeWorkTimeTakeExp3Pic;

                // Heat-plate state 0 gives 0x55 and 1 gives 0xAA, the reverse of the mapping used
                // for the state byte at index 0 and for the heat-plate power switch command.
                if (futureData.HeatPlateStateTakeExp3Pic == 0)
                    dataBuffer[7] = 0x55;
                else if (futureData.HeatPlateStateTakeExp3Pic == 1)
                    dataBuffer[7] = 0xAA;
                else
                    return;

                // Heat-plate work time high byte first: 60 is 0x003C, giving byte 8 = 0x00 and
                // byte 9 = 0x3C.
                dataBuffer[8] = (byte)(futureData.HeatPlateWorkTimeTakeExp3Pic >> 8);
                dataBuffer[9] = (byte)futureData.HeatPlateWorkTimeTakeExp3Pic;

                // Command code 0x83 with length 10; the length argument has to be kept equal to
                // the array size if the layout is changed.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x83, dataBuffer, 10, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-控制拍摄实验3照片");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 发送文件的数据内容
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Send_File_Data_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Seven-byte payload: byte 0 the file type code, bytes 1 and 2 the start number
                // high byte first, byte 3 the file count, byte 4 the code for the
                // SetMemAddUXBSendFileData selection, bytes 5 and 6 two bytes parsed from the
                // address text.
                byte[] dataBuffer = new byte[7];
                byte[] CAN_SendBuffer = new byte[0];

                // File type 0, 1 and 2 map to 0xAA, 0x55 and 0xCC; any other value sends nothing.
                if (futureData.FileTypeSendFileData == 0)
                    dataBuffer[0] = 0xAA;
                else if (futureData.FileTypeSendFileData == 1)
                    dataBuffer[0] = 0x55;
                else if (futureData.FileTypeSendFileData == 2)
                    dataBuffer[0] = 0xCC;
                else
                    return;

                //文件数量为0的时候，返回
                if (futureData.FileNumberSendFileData == 0)
                    return;

                // Start number high byte first: 258 is 0x0102, giving byte 1 = 0x01 and byte 2 =
                // 0x02.
                dataBuffer[1] = (byte)(futureData.FileStartNumberSendFileData >> 8);
                dataBuffer[2] = (byte)futureData.FileStartNumberSendFileData;
                // Only the low byte of the file count is kept.
                dataBuffer[3] = (byte)futureData.FileNumberSendFileData;

                // Selection 0 maps to 0x55 and 1 to 0xAA; any other value sends nothing.
                if (futureData.SetMemAddUXBSendFileData == 0)
                    dataBuffer[4] = 0x55;
                else if (futureData.SetMemAddUXBSendFileData == 1)
                    dataBuffer[4] = 0xAA;
                else
                    return;
                
                // The address text needs at least four characters and only the first four are
                // used, so "1A2B3C" sends the same bytes as "1A2B". A null value passes the
                // empty-string comparison and throws at Length, which the catch below reports.
                if (futureData.StartMemAddrUXBSendFileData == "" || futureData.StartMemAddrUXBSendFileData.Length < 4)
                    return;

                // Each pair of characters is parsed as hex: "1A2B" gives tempUXB = 0x1A and tempUX
                // = 0x2B. A pair with a non-hex character throws FormatException, which the catch
                // shows as a dialog.
                ushort tempUXB = ushort.Parse(futureData.StartMemAddrUXBSendFileData.Substring(0, 2), NumberStyles.HexNumber);
                ushort tempUX = ushort.Parse(futureData.StartMemAddrUXBSendFileData.Substring(2, 2), NumberStyles.HexNumber);
                // Two hex digits can never exceed 0xFF, so casting the parsed values to byte loses
                // nothing.
                dataBuffer[5] = (byte)tempUXB;
                dataBuffer[6] = (byte)tempUX;

                // Command code 0x84 with length 7, matching the seven bytes filled above.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x84, dataBuffer, 7, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-发送文件数据内容");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 停止发送文件的数据
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Stop_Send_File_Data_Click(object sender, RoutedEventArgs e)
        {
            // Empty start buffer, replaced through ref by the builder.
            byte[] CAN_SendBuffer = new byte[0];
            // Command code 0x85 with no payload, like the reset command; no FutureData value is
            // read.
            uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x85, null, 0, ref CAN_SendBuffer);

            // Sent with the same first two arguments as every other command.
            CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-停止发送文件的数据");
        }

        /// <summary>
        /// 删除图像数据文件
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Delete_File_Data_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Two-byte payload in which both bytes carry the same code.
                byte[] dataBuffer = new byte[2];
                byte[] CAN_SendBuffer = new byte[0];

                // File type 0, 1, 2 and 3 map to the repeated pairs 0xAA, 0x55, 0xCC and 0xFF; any
                // other value sends nothing.
                if (futureData.FlieTypeDeleteFileData == 0)
                {
                    dataBuffer[0] = 0xAA;
                    dataBuffer[1] = 0xAA;
                }
                else if (futureData.FlieTypeDeleteFileData == 1)
                {
                    dataBuffer[0] = 0x55;
                    dataBuffer[1] = 0x55;
                }
                else if (futureData.FlieTypeDeleteFileData == 2)
                {
                    dataBuffer[0] = 0xCC;
                    dataBuffer[1] = 0xCC;
                }
                else if (futureData.FlieTypeDeleteFileData == 3)
                {
                    dataBuffer[0] = 0xFF;
                    dataBuffer[1] = 0xFF;
                }
                else
                    return;

                // Command code 0x86 with length 2.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x86, dataBuffer, 2, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-删除图像数据文件");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 控制摄像头的开关状态
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Control_Camera_Power_Switch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Byte 0 selects the camera, byte 1 the on or off state.
                byte[] dataBuffer = new byte[2];
                byte[] CAN_SendBuffer = new byte[0];

                // Camera 0, 1 and 2 map to 0xAA, 0x55 and 0xCC; any other value returns.
                if (futureData.CameraNumberControlCamPowerSwitch == 0)
                {
                    dataBuffer[0] = 0xAA;
                }
                else if (futureData.CameraNumberControlCamPowerSwitch  == 1)
                {
                    dataBuffer[0] = 0x55;
                }
                else if (futureData.CameraNumberControlCamPowerSwitch  == 2)
                {
                    dataBuffer[0] = 0xCC;
                }
                else
                    return;

                // State 0 maps to 0xAA and 1 to 0x55. An unhandled state returns after byte 0 is
                // already set, but since nothing is sent no partial command goes out.
                if (futureData.CameraStateControlCamPowerSwitch == 0)
                {
                    dataBuffer[1] = 0xAA;
                }
                else if (futureData.CameraStateControlCamPowerSwitch == 1)
                {
                    dataBuffer[1] = 0x55;
                }
                else
                    return;

                // Command code 0x87 with length 2.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x87, dataBuffer, 2, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-控制摄像头开关状态");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 控制摄像头拍摄照片
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Control_Camera_Take_Picture_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A single byte carries the camera code.
                byte[] dataBuffer = new byte[1];
                byte[] CAN_SendBuffer = new byte[0];

                // Same camera mapping as the power switch: 0, 1 and 2 give 0xAA, 0x55 and 0xCC.
                if (futureData.CameraSelectControlCamTakePic  == 0)
                {
                    dataBuffer[0] = 0xAA;
                }
                else if (futureData.CameraSelectControlCamTakePic  == 1)
                {
                    dataBuffer[0] = 0x55;
                }
                else if (futureData.CameraSelectControlCamTakePic == 2)
                {
                    dataBuffer[0] = 0xCC;
                }
                else
                    return;

                // Command code 0x88 with length 1.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x88, dataBuffer, 1, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-控制摄像头拍摄照片");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 配置摄像头的像素
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Config_Camera_Pixel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Byte 0 selects the camera, byte 1 carries the pixel selection.
                byte[] dataBuffer = new byte[2];
                byte[] CAN_SendBuffer = new byte[0];

                // Same camera mapping as the other camera commands.
                if (futureData.CameraNumberConfigCameraPixel == 0)
                {
                    dataBuffer[0] = 0xAA;
                }
                else if (futureData.CameraNumberConfigCameraPixel == 1)
                {
                    dataBuffer[0] = 0x55;
                }
                else if (futureData.CameraNumberConfigCameraPixel == 2)
                {
                    dataBuffer[0] = 0xCC;
                }
                else
                    return;

                // The selection is cast straight to a byte with no range check, so for example a
                // selection of 2 is sent as 0x02.
                dataBuffer[1] = (byte)futureData.PixelSelectConfigCameraPixel;

                // Command code 0x89 with length 2.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x89, dataBuffer, 2, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-配置摄像头的像素");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 控制加热片的开关状态
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Control_Heat_Plate_Power_Switch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] dataBuffer = new byte[1];
                byte[] CAN_SendBuffer = new byte[0];

                // State 0 maps to 0xAA and 1 to 0x55; any other value sends nothing.
                if (futureData.StateControlHeatPlatePowerSwitch == 0)
                {
                    dataBuffer[0] = 0xAA;
                }
                else if (futureData.StateControlHeatPlatePowerSwitch == 1)
                {
                    dataBuffer[0] = 0x55;
                }
                else
                    return;

                // Command code 0x8A with length 1.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x8A, dataBuffer, 1, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-控制加热片的开关状态");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 设置加热片的工作时间
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Set_Heat_Plate_Work_Time_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Two-byte work time with no validation, so any value, including 0, is sent.
                byte[] dataBuffer = new byte[2];
                byte[] CAN_SendBuffer = new byte[0];

                // High byte first: 600 is 0x0258, giving 0x02 then 0x58; bits above the lowest 16
                // are lost.
                dataBuffer[0] = (byte)(futureData.WorkTimeSetHeatPlate >> 8);
                dataBuffer[1] = (byte)futureData.WorkTimeSetHeatPlate;

                // Command code 0x8B with length 2.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x8B, dataBuffer, 2, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-设置加热片的工作时间");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 设置电极的工作模式
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Set_Electrode_Work_Mode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] dataBuffer = new byte[1];
                byte[] CAN_SendBuffer = new byte[0];

                // Mode 0, 1 and 2 map to 0xA7, 0x5B and 0xCC.
                if (futureData.WorkModeSetElectrode == 0)
                    dataBuffer[0] = 0xA7;
                else if (futureData.WorkModeSetElectrode == 1)
                    dataBuffer[0] = 0x5B;
                else if (futureData.WorkModeSetElectrode == 2)
                    dataBuffer[0] = 0xCC;

                // Command code 0x8E. Codes do not follow the order of the handlers: 0x8C and 0x8D
                // belong to the two LED handlers further down.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x8E, dataBuffer, 1, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-设置电极的工作模式");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 设置电极的工作时间
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Set_Electrode_Work_Time_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] dataBuffer = new byte[2];
                byte[] CAN_SendBuffer = new byte[0];

                // High byte first: 90 is 0x005A, giving 0x00 then 0x5A.
                dataBuffer[0] = (byte)(futureData.WorkTimeSetElectrode >> 8);
                dataBuffer[1] = (byte)futureData.WorkTimeSetElectrode;

                // Command code 0x8F with length 2.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x8F, dataBuffer, 2, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-设置电极的工作时间");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 设置LED灯的开关状态
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Set_LED_Power_Switch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] dataBuffer = new byte[1];
                byte[] CAN_SendBuffer = new byte[0];

                // State 0 maps to 0xAA and 1 to 0x55; any other value sends nothing.
                if (futureData.PowerStateSetLED == 0)
                {
                    dataBuffer[0] = 0xAA;
                }
                else if (futureData.PowerStateSetLED == 1)
                {
                    dataBuffer[0] = 0x55;
                }
                else
                    return;

                // Command code 0x8C with length 1.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x8C, dataBuffer, 1, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-设置LED灯的开关状态");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// 设置LED灯的亮度
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件参数</param>
        private void Button_Set_LED_Color_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 21-byte payload of seven LEDs by three channels, laid out LED1 green, red, blue,
                // then LED2, and so on, up to LED7 blue at index 20. LED n green sits at 3(n−1),
                // red at 3(n−1)+1 and blue at 3(n−1)+2.
                byte[] dataBuffer = new byte[21];
                byte[] CAN_SendBuffer = new byte[0];

                // Each box must hold at least two characters and only the first two are parsed, so
                // "7F" and "7F9" both give 0x7F. The first failing check returns from the whole
                // handler, so a partial colour set is never sent.
                if (futureData.LED1GreenSetLEDColor == "" || futureData.LED1GreenSetLEDColor.Length < 2)
                    return;
                // byte.Parse with HexNumber reads two hex digits; text such as "G1" throws
                // FormatException, which the catch shows as a dialog.
                dataBuffer[0] = byte.Parse(futureData.LED1GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED1RedSetLEDColor == "" || futureData.LED1RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[1] = byte.Parse(futureData.LED1RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED1BlueSetLEDColor == "" || futureData.LED1BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[2] = byte.Parse(futureData.LED1BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED2GreenSetLEDColor == "" || futureData.LED2GreenSetLEDColor.Length < 2)
                    return;
                // LED2 starts at index 3, matching 3(n−1) for n = 2.
                dataBuffer[3] = byte.Parse(futureData.LED2GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED2RedSetLEDColor == "" || futureData.LED2RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[4] = byte.Parse(futureData.LED2RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED2BlueSetLEDColor == "" || futureData.LED2BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[5] = byte.Parse(futureData.LED2BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED3GreenSetLEDColor == "" || futureData.LED3GreenSetLEDColor.Length < 2)
                    return;
                dataBuffer[6] = byte.Parse(futureData.LED3GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED3RedSetLEDColor == "" || futureData.LED3RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[7] = byte.Parse(futureData.LED3RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED3BlueSetLEDColor == "" || futureData.LED3BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[8] = byte.Parse(futureData.LED3BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED4GreenSetLEDColor == "" || futureData.LED4GreenSetLEDColor.Length < 2)
                    return;
                // LED4 green is at index 9, matching 3(n−1) for n = 4.
                dataBuffer[9] = byte.Parse(futureData.LED4GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED4RedSetLEDColor == "" || futureData.LED4RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[10] = byte.Parse(futureData.LED4RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED4BlueSetLEDColor == "" || futureData.LED4BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[11] = byte.Parse(futureData.LED4BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED5GreenSetLEDColor == "" || futureData.LED5GreenSetLEDColor.Length < 2)
                    return;
                dataBuffer[12] = byte.Parse(futureData.LED5GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED5RedSetLEDColor == "" || futureData.LED5RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[13] = byte.Parse(futureData.LED5RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED5BlueSetLEDColor == "" || futureData.LED5BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[14] = byte.Parse(futureData.LED5BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED6GreenSetLEDColor == "" || futureData.LED6GreenSetLEDColor.Length < 2)
                    return;
                dataBuffer[15] = byte.Parse(futureData.LED6GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED6RedSetLEDColor == "" || futureData.LED6RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[16] = byte.Parse(futureData.LED6RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED6BlueSetLEDColor == "" || futureData.LED6BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[17] = byte.Parse(futureData.LED6BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED7GreenSetLEDColor == "" || futureData.LED7GreenSetLEDColor.Length < 2)
                    return;
                // LED7 green is at index 18, and blue at index 20 fills the last byte.
                dataBuffer[18] = byte.Parse(futureData.LED7GreenSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED7RedSetLEDColor == "" || futureData.LED7RedSetLEDColor.Length < 2)
                    return;
                dataBuffer[19] = byte.Parse(futureData.LED7RedSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                if (futureData.LED7BlueSetLEDColor == "" || futureData.LED7BlueSetLEDColor.Length < 2)
                    return;
                dataBuffer[20] = byte.Parse(futureData.LED7BlueSetLEDColor.Substring(0, 2), NumberStyles.HexNumber);

                // Command code 0x8D with length 21, matching the full array filled above.
                uint CAN_SendBufferLength = FutureView.Construct_Future_Send_Command_CAN_Channel(0x8D, dataBuffer, 21, ref CAN_SendBuffer);
                CANProcess.Send_CAN_Data(0, 0x6C, CAN_SendBuffer, CAN_SendBufferLength, "未来号-设置LED灯的亮度");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };
                // The dialog is queued on the dispatcher, so the handler returns before it
                // appears.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }
    }
}
