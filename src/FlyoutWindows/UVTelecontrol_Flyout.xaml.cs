/*
 * Turns button clicks in a flyout panel into UV-channel remote-control commands sent over CAN.
 * Each handler builds a two-byte payload and passes it to
 * UVView.Construct_UV_Send_Command_CAN_Channel with a numeric command code. It then hands the
 * returned array and byte count to CANProcess.Send_CAN_Data, along with a label naming the
 * command. Handlers share no state: every click starts from fresh local arrays, so the order of
 * clicks does not matter to this class. Only the beacon-interval handler reads a control; every
 * other handler sends a fixed payload.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// UVTelecontrol_Flyout.xaml 的交互逻辑
    /// </summary>
    public partial class UVTelecontrol_Flyout : Flyout
    {
        /// <summary>
        /// InitializeComponent creates the controls from the matching XAML, including
        /// BeaconTimespanComboBox, so it must run before any handler reads them.
        /// </summary>
        public UVTelecontrol_Flyout()
        {
            InitializeComponent();
        }
        #region UV遥控指令按键点击事件

        private void Button_Send_Open_Click(object sender, RoutedEventArgs e)
        {
            //发送UV通道发射机开遥控指令
            {
                // Both payload bytes are fixed at 0xAA; for this command nothing in the payload
                // varies, only the command code does.
                byte[] contents = { 0xAA, 0xAA };
                // Length comes from the array rather than a literal, so it stays correct (2 here)
                // if the payload is ever resized.
                uint length = (uint)contents.Length;
                // Starts empty and is passed by ref so the builder can assign the built command to
                // it; its contents mean nothing until that call returns.
                byte[] command = new byte[0];

                // Code 2 selects transmitter-on; num is the count returned by this same call and
                // is passed on as the send length, so command and num must come from one build.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(2, contents, length, ref command);
                // The first argument 0 and identifier 0x50 are the same in every handler of this
                // panel; only the built command, its length and the label change.
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-发射机开");
            }
        }

        private void Button_Send_Close_Click(object sender, RoutedEventArgs e)
        {
            //发送UV通道发射机关遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Code 3 is the off counterpart of code 2, with the same payload and send target.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(3, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-发射机关");
            }
        }

        private void Button_Modulation_Open_Click(object sender, RoutedEventArgs e)
        {
            //发送UV通道调制开遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Codes 4 and 5 form the modulation on/off pair.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(4, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-调制开");
            }
        }

        private void Button_Modulation_Close_Click(object sender, RoutedEventArgs e)
        {
            //发送UV通道调制关遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(5, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-调制关");
            }
        }

        private void Button_Time_Reset_Open_Click(object sender, RoutedEventArgs e)
        {
            //发送UV通道定时复位开遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Codes 6 and 7 form the timed-reset on/off pair.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(6, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-定时复位开");
            }
        }

        //发送UV通道定时复位关遥控指令
        private void Button_Time_Reset_Close_Click(object sender, RoutedEventArgs e)
        {
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(7, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-定时复位关");
            }
        }

        private void Button_FPGA_Reset_Click(object sender, RoutedEventArgs e)
        {
            //发送UV通道FPGA复位遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Code 8 requests the FPGA reset, again with the fixed 0xAA payload.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(8, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-FPGA复位");
            }
        }

        private void Button_Beacon_Timespan_Click(object sender, RoutedEventArgs e)
        {
            //发送UV信标发送时间间隔修改遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // The interval choice goes in the first byte as SelectedIndex + 1. Index 0 sends 1
                // and index 2 sends 3. There is no range check, so with no selection (-1) the byte
                // sent is 0; the second byte stays 0xAA.
                contents[0] = (byte)(BeaconTimespanComboBox.SelectedIndex + 1);
                // Code 14 is the only UV command here whose payload depends on user input.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(14, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-信标发送时间间隔");
            }
        }

        #endregion
        #region UV遥控指令按键点击事件

        private void Button_Brust_Mode_Open_Click(object sender, RoutedEventArgs e)
        {
            //发送UV突发模式开遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Codes 9 and 10 form the burst-mode on/off pair.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(9, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-突发模式开");
            }
        }

        private void Button_Brust_Mode_Close_Click(object sender, RoutedEventArgs e)
        {
            //发送UV突发模式关遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(10, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-突发模式关");
            }
        }

        private void Button_Fpga_Self_Reset_Enable_Click(object sender, RoutedEventArgs e)
        {
            //发送UV FPGA自复位开遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Code 13 enables FPGA self-reset; its disable counterpart uses code 15 rather
                // than the next number.
                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(13, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-FPGA自复位使能开");
            }
        }

        private void Button_Fpga_Self_Reset_Disable_Click(object sender, RoutedEventArgs e)
        {
            //发送UV FPGA自复位关遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UVView.Construct_UV_Send_Command_CAN_Channel(15, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x50, command, num, @"UV-FPGA自复位使能关");
            }
        }

        #endregion
    }
}
