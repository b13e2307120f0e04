/*
 * Telecontrol flyout for the star tracker at D_STAR_CAN_Address. Each button reads its controls
 * and builds a short payload. D_StarTrackerView.Construct_Star_Tracker_Send_Command_CAN_Channel
 * then wraps the payload under a command code, and the framed buffer and its length go to
 * CANProcess.Send_CAN_Data with a label. An out-of-range selection or bad text returns without
 * sending anything.
 */
using System.Windows;
using System.Windows.Controls;
using ALMENEX.DataClass;
using ALMENEX.ViewWindows.ADCS;



namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// D_StarTracker_Telecontrol_Flyout.xaml 的交互逻辑
    /// </summary>
    public partial class D_StarTracker_Telecontrol_Flyout : MahApps.Metro.Controls.Flyout
    {
        public D_StarTracker_Telecontrol_Flyout()
        {
            this.InitializeComponent();
        }

        private void Button_Set_Workmode_STAR_Click(object sender, RoutedEventArgs e)
        {
            byte[] SendBytes = new byte[1];
            byte[] SendBuff = new byte[0];
            int selectIndex = WorkModeComboBox.SelectedIndex;
            if (selectIndex < 0 || selectIndex > 1)
            {
                return;
            }
            // Index 0 sends 0x00 and index 1 sends 0xFF as the single payload byte.
            if (selectIndex == 0)
            {
                SendBytes[0] = 0;
            }
            else
            {
                SendBytes[0] = 255;
            }

            // SendBuff starts empty and is passed by ref so the builder can supply the framed
            // packet; the builder's return value is the length that gets sent. Command code 1 sets
            // the work mode.
            uint packLen = D_StarTrackerView.Construct_Star_Tracker_Send_Command_CAN_Channel(1, SendBytes, (uint)(SendBytes.Length), ref SendBuff);
            CANProcess.Send_CAN_Data(0, CANProcess.D_STAR_CAN_Address, SendBuff, packLen, "星敏-设置工作模式");
        }

        private void Button_Modify_Internal_Reg_Click(object sender, RoutedEventArgs e)
        {
            byte[] SendBytes = new byte[5];
            byte[] SendBuff = new byte[0];
            int selectIDIndex = Internal_Reg_Select_ComboBox.SelectedIndex;
            if (selectIDIndex < 0 || selectIDIndex > 26)
            {
                return;
            }
            // The text must be exactly 8 hex digits, split into 4 bytes in text order. For
            // example, "0A0B0C0D" becomes 0A 0B 0C 0D. Non-hex text is rejected.
            if (Internal_Rag_Value_Textbox.Text == "" || Internal_Rag_Value_Textbox.Text.Length < 8)
            {
                return;
            }
            // The register index 0..26 becomes payload byte 0.
            SendBytes[0] = (byte)selectIDIndex;
            // Only the first 8 characters are parsed, two per byte, and any later characters are
            // ignored. If any pair fails, nothing is sent.
            if (!byte.TryParse(Internal_Rag_Value_Textbox.Text.Substring(0, 2), System.Globalization.NumberStyles.HexNumber, null, out SendBytes[1])
                || !byte.TryParse(Internal_Rag_Value_Textbox.Text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber, null, out SendBytes[2])
                || !byte.TryParse(Internal_Rag_Value_Textbox.Text.Substring(4, 2), System.Globalization.NumberStyles.HexNumber, null, out SendBytes[3])
                || !byte.TryParse(Internal_Rag_Value_Textbox.Text.Substring(6, 2), System.Globalization.NumberStyles.HexNumber, null, out SendBytes[4]))
            {
                return;
            }

            // Command code 2 carries the 5-byte payload: the register index, then the four value
            // bytes.
            uint packLen = D_StarTrackerView.Construct_Star_Tracker_Send_Command_CAN_Channel(2, SendBytes, (uint)(SendBytes.Length), ref SendBuff);
            CANProcess.Send_CAN_Data(0, CANProcess.D_STAR_CAN_Address, SendBuff, packLen, "星敏-调整内部参数");
        }
    }
}
