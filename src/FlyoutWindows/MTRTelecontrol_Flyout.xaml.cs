/*
 * Reads three axis set-points and a work time from text boxes, packs them into an eight-byte
 * big-endian payload and sends it as an MTR command over CAN. Each of the three click handlers
 * follows the same path. It checks that all four boxes are non-empty, scales each axis by 0.1 into
 * a signed 16-bit word and truncates the work time to an unsigned 16-bit word. It then wraps the
 * payload with MTRView.Construct_MTR_Send_Command_CAN_Channel and hands the wrapped bytes and
 * their length to CANProcess.Send_CAN_Data. The handlers differ only in which boxes they read, the
 * command code (5, 6 or 7) and the label string.
 */
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using ALMENEX.ViewWindows;
using MahApps.Metro.Controls.Dialogs;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// MTRTelecontrol Flyout交互逻辑
    /// </summary>
    public partial class MTRTelecontrol_Flyout : Flyout
    {
        /// <summary>
        /// Builds the controls declared in XAML, including the text boxes the handlers read; no
        /// fields are kept, so each click works only from the boxes' current contents.
        /// </summary>
        public MTRTelecontrol_Flyout()
        {
            InitializeComponent();
        }
        
#region >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> 磁力矩器 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
        /// <summary>
        /// Sends command code 5 with this layout: bytes 0-1 hold X, 2-3 Y and 4-5 Z as 0.1-step
        /// signed words, and bytes 6-7 hold the work time as an unsigned word, each high byte
        /// first.
        /// </summary>
        private void Button_Magnetic_Control_Current_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fixed at eight bytes, the most a classic CAN data frame carries; this length is
                // passed on to the construct call below.
                byte[] Temp_CAN_DataSegment = new byte[8];
                // Passed by ref so the construct call can hand back the wrapped bytes; the
                // returned length says how many of them are sent.
                byte[] Temp_SendOut_Data = new byte[0];
                if ((CurrentAxisX_Textbox.Text != "") &&
                    (CurrentAxisY_Textbox.Text != "") &&
                    (CurrentAxisZ_Textbox.Text != "") &&
                    (Current_WorkTime_Textbox.Text != ""))
                {
                    double temp_CurrentAxisX_Temp;
                    short temp_CurrentAxisX;
                    double temp_CurrentAxisY_Temp;
                    short temp_CurrentAxisY;
                    double temp_CurrentAxisZ_Temp;
                    short temp_CurrentAxisZ;
                    double temp_WorkTime_Temp;
                    ushort temp_WorkTime;
                    temp_CurrentAxisX_Temp = Convert.ToDouble(CurrentAxisX_Textbox.Text);
                    // Scales to 0.1 units and rounds to the nearest step. For example, 12.34 / 0.1 =
                    // 123.4 becomes 123 (0x007B). Binary rounding can land just below a whole
                    // number: 0.3 / 0.1 = 2.9999999999999996 becomes 3.
                    temp_CurrentAxisX = (short)Math.Round(temp_CurrentAxisX_Temp / 0.1);
                    // A signed 16-bit word holds inputs from -3276.8 to 3276.7. Shifting a short
                    // is arithmetic, so negatives go out in two's complement: -12.3 becomes -123,
                    // giving a high byte of 0xFF and a low byte of 0x85.
                    Temp_CAN_DataSegment[0] = (byte)(temp_CurrentAxisX >> 8);
                    Temp_CAN_DataSegment[1] = (byte)(temp_CurrentAxisX & 0xFF);
                    // Y goes through the same scaling and rounding into bytes 2 and 3.
                    temp_CurrentAxisY_Temp = Convert.ToDouble(CurrentAxisY_Textbox.Text);
                    temp_CurrentAxisY = (short)Math.Round(temp_CurrentAxisY_Temp / 0.1);
                    Temp_CAN_DataSegment[2] = (byte)(temp_CurrentAxisY >> 8);
                    Temp_CAN_DataSegment[3] = (byte)(temp_CurrentAxisY & 0xFF);

                    // Z fills bytes 4 and 5 the same way.
                    temp_CurrentAxisZ_Temp = Convert.ToDouble(CurrentAxisZ_Textbox.Text);
                    temp_CurrentAxisZ = (short)Math.Round(temp_CurrentAxisZ_Temp / 0.1);
                    Temp_CAN_DataSegment[4] = (byte)(temp_CurrentAxisZ >> 8);
                    Temp_CAN_DataSegment[5] = (byte)(temp_CurrentAxisZ & 0xFF);
                    // The work time is parsed as a double but is not scaled.
                    temp_WorkTime_Temp = Convert.ToDouble(Current_WorkTime_Textbox.Text);
                    // The cast truncates toward zero rather than rounding as the axes do, so 2.9
                    // sends 2.
                    temp_WorkTime = (ushort)temp_WorkTime_Temp;
                    // For example, 300 becomes 0x012C and is sent as 0x01 then 0x2C.
                    Temp_CAN_DataSegment[6] = (byte)(temp_WorkTime >> 8);
                    Temp_CAN_DataSegment[7] = (byte)(temp_WorkTime & 0xFF);
                    // Command code 5 picks this handler's mode among the three; the data length
                    // passed is always 8.
                    uint sendLength = MTRView.Construct_MTR_Send_Command_CAN_Channel(5, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
                    // Sends the wrapped frame with message type MTR; the first argument is 0 in
                    // every handler of both flyouts, and the last is this command's label string.
                    CANProcess.Send_CAN_Data(0, MsgIDType.MTR, Temp_SendOut_Data, sendLength, "MTR-磁矩控制(电流型)");
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing, wrapping or sending ends here; the dialog shows only
                // ex.Message under the title 错误 with a single OK button.
                MetroDialogSettings MetroShowMessageBox_Setting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, MetroShowMessageBox_Setting);
                return;
            }
        }

        /// <summary>
        /// Same checks, scaling and layout as the current handler, but reads the Magnetic boxes and
        /// sends command code 6.
        /// </summary>
        private void Button_Magnetic_Control_Magnetic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] Temp_CAN_DataSegment = new byte[8];
                byte[] Temp_SendOut_Data = new byte[0];

                if ((MagneticAxisX_Textbox.Text != "") &&
                    (MagneticAxisY_Textbox.Text != "") &&
                    (MagneticAxisZ_Textbox.Text != "") &&
                    (Magnetic_WorkTime_Textbox.Text != ""))
                {
                    double temp_MagneticAxisX_Temp;
                    short temp_MagneticAxisX;
                    double temp_MagneticAxisY_Temp;
                    short temp_MagneticAxisY;
                    double temp_MagneticAxisZ_Temp;
                    short temp_MagneticAxisZ;
                    double temp_WorkTime_Temp;
                    ushort temp_WorkTime;
                    temp_MagneticAxisX_Temp = Convert.ToDouble(MagneticAxisX_Textbox.Text);
                    // The 0.1 step also applies here, so each magnetic axis keeps one decimal
                    // place of resolution.
                    temp_MagneticAxisX = (short)Math.Round(temp_MagneticAxisX_Temp / 0.1);
                    Temp_CAN_DataSegment[0] = (byte)(temp_MagneticAxisX >> 8);
                    Temp_CAN_DataSegment[1] = (byte)(temp_MagneticAxisX & 0xFF);
                    temp_MagneticAxisY_Temp = Convert.ToDouble(MagneticAxisY_Textbox.Text);
                    temp_MagneticAxisY = (short)Math.Round(temp_MagneticAxisY_Temp / 0.1);
                    Temp_CAN_DataSegment[2] = (byte)(temp_MagneticAxisY >> 8);
                    Temp_CAN_DataSegment[3] = (byte)(temp_MagneticAxisY & 0xFF);

                    temp_MagneticAxisZ_Temp = Convert.ToDouble(MagneticAxisZ_Textbox.Text);
                    temp_MagneticAxisZ = (short)Math.Round(temp_MagneticAxisZ_Temp / 0.1);
                    Temp_CAN_DataSegment[4] = (byte)(temp_MagneticAxisZ >> 8);
                    Temp_CAN_DataSegment[5] = (byte)(temp_MagneticAxisZ & 0xFF);
                    // As in the current handler, the work time is truncated toward zero and not
                    // rounded.
                    temp_WorkTime_Temp = Convert.ToDouble(Magnetic_WorkTime_Textbox.Text);
                    temp_WorkTime = (ushort)temp_WorkTime_Temp;
                    Temp_CAN_DataSegment[6] = (byte)(temp_WorkTime >> 8);
                    Temp_CAN_DataSegment[7] = (byte)(temp_WorkTime & 0xFF);
                    // Command code 6 distinguishes this frame from the current and PWM ones, which
                    // carry the same layout.
                    uint sendLength = MTRView.Construct_MTR_Send_Command_CAN_Channel(6, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
                    CANProcess.Send_CAN_Data(0, MsgIDType.MTR, Temp_SendOut_Data, sendLength, "MTR-磁矩控制(磁矩型)");
                }
            }
            catch (Exception ex)
            {
                // Reports failures exactly as the other two handlers do.
                MetroDialogSettings MetroShowMessageBox_Setting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, MetroShowMessageBox_Setting);
                return;
            }
        }

        /// <summary>
        /// Same checks, scaling and layout again, reading the PWM boxes and sending command code 7.
        /// </summary>
        private void Button_Magnetic_Control_PWM_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] Temp_CAN_DataSegment = new byte[8];
                byte[] Temp_SendOut_Data = new byte[0];

                if ((PWMAxisX_Textbox.Text != "") &&
                    (PWMAxisY_Textbox.Text != "") &&
                    (PWMAxisZ_Textbox.Text != "") &&
                    (PWM_WorkTime_Textbox.Text != ""))
                {
                    double temp_PWMAxisX_Temp;
                    short temp_PWMAxisX;
                    double temp_PWMAxisY_Temp;
                    short temp_PWMAxisY;
                    double temp_PWMAxisZ_Temp;
                    short temp_PWMAxisZ;
                    double temp_WorkTime_Temp;
                    ushort temp_WorkTime;
                    temp_PWMAxisX_Temp = Convert.ToDouble(PWMAxisX_Textbox.Text);
                    // PWM values use the 0.1 step too: 50 gives 500, which is sent as 0x01 then
                    // 0xF4.
                    temp_PWMAxisX = (short)Math.Round(temp_PWMAxisX_Temp / 0.1);
                    Temp_CAN_DataSegment[0] = (byte)(temp_PWMAxisX >> 8);
                    Temp_CAN_DataSegment[1] = (byte)(temp_PWMAxisX & 0xFF);
                    temp_PWMAxisY_Temp = Convert.ToDouble(PWMAxisY_Textbox.Text);
                    temp_PWMAxisY = (short)Math.Round(temp_PWMAxisY_Temp / 0.1);
                    Temp_CAN_DataSegment[2] = (byte)(temp_PWMAxisY >> 8);
                    Temp_CAN_DataSegment[3] = (byte)(temp_PWMAxisY & 0xFF);

                    temp_PWMAxisZ_Temp = Convert.ToDouble(PWMAxisZ_Textbox.Text);
                    temp_PWMAxisZ = (short)Math.Round(temp_PWMAxisZ_Temp / 0.1);
                    Temp_CAN_DataSegment[4] = (byte)(temp_PWMAxisZ >> 8);
                    Temp_CAN_DataSegment[5] = (byte)(temp_PWMAxisZ & 0xFF);
                    temp_WorkTime_Temp = Convert.ToDouble(PWM_WorkTime_Textbox.Text);
                    // The fraction is dropped here as well.
                    temp_WorkTime = (ushort)temp_WorkTime_Temp;
                    Temp_CAN_DataSegment[6] = (byte)(temp_WorkTime >> 8);
                    Temp_CAN_DataSegment[7] = (byte)(temp_WorkTime & 0xFF);
                    // Command code 7 is the last of the three codes used in this flyout.
                    uint sendLength = MTRView.Construct_MTR_Send_Command_CAN_Channel(7, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
                    CANProcess.Send_CAN_Data(0, MsgIDType.MTR, Temp_SendOut_Data, sendLength, "MTR-磁矩控制(PWM型)");
                }
            }
            catch (Exception ex)
            {
                // The error dialog is identical to the other two handlers.
                MetroDialogSettings MetroShowMessageBox_Setting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, MetroShowMessageBox_Setting);
                return;
            }
        }
        #endregion
    }
}
