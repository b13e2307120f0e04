/*
 * Turns button clicks in a flyout panel into UXB-channel remote-control commands sent over CAN.
 * Each handler fills a two-byte payload and gets the encoded command and its byte count from
 * UXBView.Construct_UXB_Send_Command_CAN_Channel. It passes both to CANProcess.Send_CAN_Data with
 * identifier 0x5C and a label. Most handlers send fixed bytes; the rate handlers vary the first
 * byte under a single code. The storage and replay handlers read a bank index from a combo box or
 * a four-digit hex address from a text box. An invalid selection or text makes the handler return
 * before building anything, so nothing is sent, and no state carries over between clicks.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// UXBTelecontrol_Flyout.xaml 的交互逻辑
    /// </summary>
    public partial class UXBTelecontrol_Flyout : Flyout
    {
        /// <summary>
        /// InitializeComponent creates the combo boxes and text boxes from the matching XAML; the
        /// storage and replay handlers read them, so it must run first.
        /// </summary>
        public UXBTelecontrol_Flyout()
        {
            InitializeComponent();
        }

        private void Button_Open_UXB_Send_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB通道发射机开遥控指令
            {
                // The fixed payload is two 0xAA bytes; the command code alone distinguishes this
                // command.
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                // Passed by ref as an empty array so the builder can assign the built command; num
                // from the same call is the length actually sent.
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(2, contents, length, ref command);
                // Every handler in this panel uses first argument 0 and identifier 0x5C; only the
                // command, its length and the label differ.
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-发射机开");
            }
        }

        private void Button_Close_UXB_Send_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB通道发射机关遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Code 3 is the off counterpart of code 2.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(3, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-发射机关");
            }
        }

        private void Button_Modulation_Open_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB通道调制开遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Codes 4 and 5 are the modulation on/off pair; codes 6 and 7 below are the
                // timed-reset pair.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(4, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-调制开");
            }
        }

        private void Button_Modulation_Close_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB通道调制关遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(5, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-调制关");
            }
        }

        private void Button_Time_Reset_Open_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB通道定时复位开遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(6, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-定时复位开");
            }
        }

        //发送UXB通道定时复位关遥控指令
        private void Button_Time_Reset_Close_Click(object sender, RoutedEventArgs e)
        {
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(7, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-定时复位关");
            }
        }

        private void Button_FPGA_Reset_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB通道FPGA复位遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Code 8 requests the FPGA reset.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(8, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-FPGA复位");
            }
        }

        private void Button_Switch_Telecontrol_Mode_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB切换到测控模式遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Codes 9 and 10 select between the two working modes; each is a separate command
                // with no payload input.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(9, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-切换到测控模式");
            }
        }

        private void Button_Switch_DataTrans_Mode_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB切换到数传模式遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(10, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-切换到数传模式");
            }
        }

        private void Button_Set_Speed_5M_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB设置速率为5Mbps遥控指令
            {
                // All four rate buttons send code 11 and differ only in the first byte: 0x11,
                // 0x22, 0x33 or 0x44 for 5, 10, 20 and 40 Mbps. The second byte stays 0xAA.
                byte[] contents = { 0x11, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(11, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-设置速率为5Mbps");
            }
        }

        private void Button_Set_Speed_10M_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB设置速率为10Mbps遥控指令
            {
                byte[] contents = { 0x22, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(11, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-设置速率为10Mbps");
            }
        }

        private void Button_Set_Speed_20M_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB设置速率为20Mbps遥控指令
            {
                byte[] contents = { 0x33, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(11, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-设置速率为20Mbps");
            }
        }

        private void Button_Set_Speed_40M_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB设置速率为40Mbps遥控指令
            {
                byte[] contents = { 0x44, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(11, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-设置速率为40Mbps");
            }
        }

        private void Button_Break_Point_Storage_Mem_Start_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB断电续存开始遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];
                // The bank index goes in the second byte while the first stays 0xAA.
                int menBankSelect;

                menBankSelect = Break_Point_Storage_Mem_Select_ComboBox.SelectedIndex;
                // Rejects no selection (-1) and any index above 4, returning without sending.
                // Index 3, for example, passes and is sent as byte 0x03.
                if (menBankSelect < 0 || menBankSelect > 4)
                {
                    return;
                }

                contents[1] = (byte)(menBankSelect);

                // Code 13 starts storage into the selected bank.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(13, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-断点续存开始");
            }
        }

        private void Button_Storage_Mem_Stop_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB固存存储停止遥控指令
            {
                // The stop command sends a fixed first byte of 0x33 under code 14; the replay-stop
                // handler below uses the same bytes under code 17.
                byte[] contents = { 0x33, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(14, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-固存存储停止");
            }
        }

        private void Button_Replay_Special_Addr_Start_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB控制回放地址遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                // Only the first four characters are used, so "12345" sends the same bytes as
                // "1234". Shorter text returns without sending.
                if (Replay_Special_Addr_Start_Textbox.Text == "" || Replay_Special_Addr_Start_Textbox.Text.Length < 4)
                {
                    return;
                }

                // The first two hex digits become the first byte and the last two the second:
                // "1234" sends 0x12 0x34. Non-hex text makes the handler return without sending.
                if (!byte.TryParse(Replay_Special_Addr_Start_Textbox.Text.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out contents[0])
                    || !byte.TryParse(Replay_Special_Addr_Start_Textbox.Text.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out contents[1]))
                {
                    return;
                }

                // Code 15 carries the parsed address bytes.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(15, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-控制回放地址");
            }
        }

        private void Button_Replay_Squential_Start_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB顺序回放开始遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];
                int menBankSelect;

                // Same 0..4 bank check as the storage start; the index goes in the second byte
                // under code 16.
                menBankSelect = Replay_Squential_Select_ComboBox.SelectedIndex;
                if (menBankSelect < 0 || menBankSelect > 4)
                {
                    return;
                }

                contents[1] = (byte)(menBankSelect);

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(16, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-顺序回放开始");
            }
        }

        private void Button_Replay_Storage_Stop_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB固存回放停止遥控指令
            {
                byte[] contents = { 0x33, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];

                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(17, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-固存回放停止");
            }
        }

        private void Button_Delete_Storage_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB固存擦除遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];
                int menBank;

                // Bank indexes 0 to 4 are accepted; anything else, including no selection, returns
                // before any command is built.
                menBank = Delete_Storage_Bank_Select_ComboBox.SelectedIndex;
                if (menBank < 0 || menBank > 4)
                {
                    return;
                }
                else
                {
                    contents[1] = (byte)(menBank);//选择擦除存储体
                }

                // Code 18 sends 0xAA followed by the bank index; for bank 2 the payload is 0xAA
                // 0x02.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(18, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-固存擦除");
            }
        }

        private void Button_Specify_Addr_Storage_Mem_Start_Click(object sender, RoutedEventArgs e)
        {
            //发送UXB指定地址存储开始遥控指令
            {
                byte[] contents = { 0xAA, 0xAA };
                uint length = (uint)contents.Length;
                byte[] command = new byte[0];
                int menBank;

                // The text is checked before the bank selection, but either failing returns
                // without sending, so the order only decides which check ends the handler.
                if (Storage_Mem_Start_Addr_Textbox.Text == "" || Storage_Mem_Start_Addr_Textbox.Text.Length < 4)
                {
                    return;
                }

                menBank = Storage_Mem_Select_ComboBox.SelectedIndex;
                if (menBank < 0 || menBank > 4)
                {
                    return;
                }

                // The 4 hex digits split into two bytes: "12A7" gives 0x12 and 0xA7. A non-hex
                // digit makes the handler return without sending.
                if (!byte.TryParse(Storage_Mem_Start_Addr_Textbox.Text.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out contents[0])
                    || !byte.TryParse(Storage_Mem_Start_Addr_Textbox.Text.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.CurrentCulture, out contents[1]))
                {
                    return;
                }
                // The low four bits of the second address byte are overwritten with the bank
                // index. With "12A7" and bank 3: 0xA7 & 0xF0 gives 0xA0, then | 0x03 gives 0xA3,
                // so the payload is 0x12 0xA3.
                contents[1] &= 0xF0;
                // The bank is already limited to 0..4, so the 0x0F mask never changes it and it
                // fits the cleared low nibble.
                contents[1] |= (byte)((menBank) & 0x0F);

                // Code 12 carries the address high byte and the combined address-and-bank byte.
                uint num = UXBView.Construct_UXB_Send_Command_CAN_Channel(12, contents, length, ref command);
                CANProcess.Send_CAN_Data(0, 0x5C, command, num, @"UXB-指定地址存储开始");
            }
        }
    }
}
