/*
 * Provides a flyout panel for sending EPS power commands over CAN. The constructor binds each
 * channel's label and slider to its own switch-state object. Each button handler reads the
 * selected positions at click time, packs them into a payload and calls
 * EPSView.Construct_EPS_Send_Command_CAN_Channel with a command code (0x81 to 0x84). It then
 * passes the returned length and filled buffer to CANProcess.Send_CAN_Data. The handlers share no
 * state apart from the switch objects, and they can be clicked in any order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Net.Sockets;
using ALMENEX.ViewWindows;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Behaviours;
using System.Xml.Serialization;

/**
 * EPS遥控面板类，用于设置EPS参数
 * 
 **/
namespace ALMENEX.FlyoutWindows
{
	/// <summary>
	/// EPSTelecontrol_Flyout.xaml 的交互逻辑
	/// </summary>
	public partial class EPSTelecontrol_Flyout : Flyout
	{
		public EPSTelecontrol_Flyout()
		{
			// This must run before the DataContext assignments below, because it creates the named
			// labels and sliders they use; before it runs, those fields are still null.
			InitializeComponent();
            // Each label and slider pair shares one EPS_Power_Switch_Control, so the label shows
            // the text for the slider's current position through the Power_State_Display binding. A pair left
            // without a DataContext would have nothing to bind to.
            LabelPower_5V1.DataContext = switchControl_5V1;
            SliderPower_5V1.DataContext= switchControl_5V1;
            LabelPower_5V2.DataContext = switchControl_5V2;
            SliderPower_5V2.DataContext = switchControl_5V2;
            LabelPower_5V3.DataContext = switchControl_5V3;
            SliderPower_5V3.DataContext = switchControl_5V3;
            LabelPower_5V4.DataContext = switchControl_5V4;
            SliderPower_5V4.DataContext = switchControl_5V4;
            LabelPower_5V5.DataContext = switchControl_5V5;
            SliderPower_5V5.DataContext = switchControl_5V5;
            LabelPower_5V6.DataContext = switchControl_5V6;
            SliderPower_5V6.DataContext = switchControl_5V6;

            LabelPower_12V1.DataContext = switchControl_12V1;
            SliderPower_12V1.DataContext = switchControl_12V1;
            LabelPower_12V2.DataContext = switchControl_12V2;
            SliderPower_12V2.DataContext = switchControl_12V2;
            LabelPower_12V3.DataContext = switchControl_12V3;
            SliderPower_12V3.DataContext = switchControl_12V3;
            LabelPower_12V4.DataContext = switchControl_12V4;
            SliderPower_12V4.DataContext = switchControl_12V4;
            LabelPower_5VHEAT.DataContext = switchControl_5VHEAT;
            SliderPower_5VHEAT.DataContext = switchControl_5VHEAT;
            LabelPower_VBUS.DataContext = switchControl_VBUS;
            SliderPower_VBUS.DataContext = switchControl_VBUS;

            LabelPower_5V4A_1.DataContext = switchControl_5V4A_1;
            SliderPower_5V4A_1.DataContext = switchControl_5V4A_1;
            LabelPower_5V4A_2.DataContext = switchControl_5V4A_2;
            SliderPower_5V4A_2.DataContext = switchControl_5V4A_2;
        }

        // 电源开关控制状态
        private EPS_Power_Switch_Control switchControl_5V1 = new EPS_Power_Switch_Control();
        /// <summary>
        /// Field initializers run before the constructor body, so every switch object already
        /// exists when it is assigned as a DataContext. Each object lives as long as the flyout, so
        /// a slider position persists between clicks.
        /// </summary>
        private EPS_Power_Switch_Control switchControl_5V2 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_5V3 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_5V4 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_5V5 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_5V6 = new EPS_Power_Switch_Control();

        /// <summary>
        /// The 12V, heater and bus channels are read only by the 12V/HEAT handler, while the 5V
        /// objects above are read only by the 5V handler.
        /// </summary>
        private EPS_Power_Switch_Control switchControl_12V1 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_12V2 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_12V3 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_12V4 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_5VHEAT = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_VBUS = new EPS_Power_Switch_Control();

        /// <summary>
        /// The two 5V4A channels have no command of their own; they take the low four bits of the
        /// second 5V byte.
        /// </summary>
        private EPS_Power_Switch_Control switchControl_5V4A_1 = new EPS_Power_Switch_Control();
        private EPS_Power_Switch_Control switchControl_5V4A_2 = new EPS_Power_Switch_Control();


        // "复位EPS" 按钮沿下按钮
        private void Button_Reset_EPS_Click(object sender, RoutedEventArgs e)
        {
            // 参数81用于指示复位EPS
            byte[] UploadData = new byte[0]; // 无上传数据
            // Reset carries no payload, so it passes null with length 0. The builder fills
            // UploadData through ref and returns the length that is handed to the send call.
            uint sendLength = EPSView.Construct_EPS_Send_Command_CAN_Channel(0x81, null, 0, ref UploadData);
            // Every command in this panel is sent with the same first two arguments, 0 and 0x60,
            // plus a text label naming the action.
            CANProcess.Send_CAN_Data(0, 0x60, UploadData, sendLength, "复位EPS");
        }


        /// <summary>
        /// Maps a slider position to a two-bit field. Position 0 gives 0 (off), position 2 gives 1
        /// (on), and any other position, including the middle one at 1, gives 3. So a slider left
        /// in the middle sends 3 for that channel.
        /// </summary>
        private byte Get_Power_State_Command_Byte( double powerStateSelected )
        {
            byte powerState = 3;    // 中状态，不指示

            // The uint cast truncates the double, so only the integer part decides: 0.6 counts as
            // 0, 1.9 as 1 (giving 3), and 2.4 as 2.
            if( (uint)powerStateSelected == 0 )   // 下状态，OFF
            {
                powerState = 0;
            }
            else if ( (uint)powerStateSelected == 2 )    // 上状态，ON
            {
                powerState = 1;
            }

            return powerState;
        }

        // "设置5V通道开关状态"按钮单击
        private void Button_Set_5V_Channel_Power_State_Click(object sender, RoutedEventArgs e)
        {
            // Both bytes start at zero, so the OR steps below only ever set bits. Each channel
            // owns a distinct two-bit field, so none overwrites another.
            byte[] CommandData = new byte[2];
            byte[] UploadData = new byte[0];

            //bit7~bit6：5V1通道开关状态；
            //bit5~bit4：5V2通道开关状态；
            //bit3~bit2：5V3通道开关状态；
            //bit1~bit0：5V4通道开关状态；
            byte powerState = Get_Power_State_Command_Byte(switchControl_5V1.Power_State_Select);
            // Example: 5V1 on (1), 5V2 off (0), 5V3 and 5V4 in the middle (3). Byte 0 becomes 0x40
            // | 0x00 | 0x0C | 0x03 = 0x4F.
            CommandData[0] |= (byte)( (powerState&0x3)  <<6 );

            powerState = Get_Power_State_Command_Byte(switchControl_5V2.Power_State_Select);
            // The 0x3 mask keeps any value above 3 from spilling into the neighbouring field; the
            // helper itself returns only 0, 1 or 3.
            CommandData[0] |= (byte)( (powerState&0x3) <<4 );

            powerState = Get_Power_State_Command_Byte(switchControl_5V3.Power_State_Select);
            CommandData[0] |= (byte)((powerState & 0x3) <<2 );

            powerState = Get_Power_State_Command_Byte(switchControl_5V4.Power_State_Select);
            CommandData[0] |= (byte)((powerState & 0x3) <<0 );



            //bit7~bit6：5V5通道开关状态；
            //bit5~bit4：5V6通道开关状态；
            //bit3~bit2：5V4A1通道开关状态；
            //bit1~bit0：5V4A2通道开关状态；
            powerState = Get_Power_State_Command_Byte(switchControl_5V5.Power_State_Select);
            // The second byte uses the same layout as the first: 5V5 in bits 7-6, down to 5V4A_2
            // in bits 1-0.
            CommandData[1] |= (byte)((powerState & 0x3) << 6);

            powerState = Get_Power_State_Command_Byte(switchControl_5V6.Power_State_Select);
            CommandData[1] |= (byte)((powerState & 0x3) << 4);

            powerState = Get_Power_State_Command_Byte( switchControl_5V4A_1.Power_State_Select);
            CommandData[1] |= (byte)((powerState & 0x3) << 2);

            powerState = Get_Power_State_Command_Byte( switchControl_5V4A_2.Power_State_Select);
            CommandData[1] |= (byte)((powerState & 0x3) << 0);

            // 参数82用来指示设置5V通道开关状态。
            uint sendLength = EPSView.Construct_EPS_Send_Command_CAN_Channel( 0x82, CommandData,  2, ref UploadData);
            // The length from the builder, not the size of CommandData, is what is passed to the
            // send.
            CANProcess.Send_CAN_Data(0, 0x60, UploadData, sendLength, "设置5V通道开关状态");
        }

        // "设置12V及加热通道开关状态"按钮按下
        private void Button_Set_12V_HEAT_Channel_Power_State_Click(object sender, RoutedEventArgs e)
        {
            // Only six channels are packed here, so the low four bits of CommandData[1] stay zero.
            byte[] CommandData = new byte[2];
            byte[] UploadData = new byte[0];

            //bit7~bit6：12V1通道开关状态；
            //bit5~bit4：12V2通道开关状态；
            //bit3~bit2：12V3通道开关状态；
            //bit1~bit0：12V4通道开关状态；
            byte powerState = Get_Power_State_Command_Byte(switchControl_12V1.Power_State_Select);
            CommandData[0] |= (byte)((powerState & 0x3) << 6);

            powerState = Get_Power_State_Command_Byte(switchControl_12V2.Power_State_Select);
            CommandData[0] |= (byte)((powerState & 0x3) << 4);

            powerState = Get_Power_State_Command_Byte(switchControl_12V3.Power_State_Select);
            CommandData[0] |= (byte)((powerState & 0x3) << 2);

            powerState = Get_Power_State_Command_Byte(switchControl_12V4.Power_State_Select);
            CommandData[0] |= (byte)((powerState & 0x3) << 0);



            //bit7~bit6：5VHEAT通道开关状态；
            //bit5~bit4：VBUS通道开关状态；
            powerState = Get_Power_State_Command_Byte(switchControl_5VHEAT.Power_State_Select);
            // Example: heater on (1) and VBUS off (0) gives byte 1 = 0x40 | 0x00 = 0x40. With both
            // in the middle it gives 0xC0 | 0x30 = 0xF0.
            CommandData[1] |= (byte)((powerState & 0x3) << 6);

            powerState = Get_Power_State_Command_Byte(switchControl_VBUS.Power_State_Select);
            CommandData[1] |= (byte)((powerState & 0x3) << 4);

            // 参数83用于指示设置12V、HEAT通道开关状态
            uint sendLength = EPSView.Construct_EPS_Send_Command_CAN_Channel(0x83, CommandData, 2, ref UploadData);
            // This goes through the same builder and send path as the 5V command, with code 0x83.
            CANProcess.Send_CAN_Data(0, 0x60, UploadData, sendLength, "设置12V及加热通道开关状态");
        }

        // "设置当前的控制主机"按钮单击
        private void Button_Set_Current_Control_State_Click(object sender, RoutedEventArgs e)
        {
            byte[] CommandData = new byte[2];
            byte[] UploadData = new byte[0];

            // This stays 0 when no item is selected (SelectedIndex is -1) or the index is above 2,
            // so 0x00 is sent in both bytes in that case.
            byte curState = 0;

            // Each choice maps to a fixed pattern, 0x0F, 0xF0 or 0x55, rather than to its index.
            if (SetCurrentControlStateComboBox.SelectedIndex == 0)  // 星务主机
            {
                curState = 0x0F; // 0000 1111
            }
            else if (SetCurrentControlStateComboBox.SelectedIndex == 1)     // 遥控
            {
                curState = 0xF0; // 1111 0000
            }
            else if (SetCurrentControlStateComboBox.SelectedIndex == 2)     // 自主
            {
                curState = 0x55; // 0101 0101
            }

            // Both payload bytes get the same value, so choosing remote control (index 1) sends F0
            // F0.
            CommandData[0] = CommandData[1] = curState;

            // 参数84用于设置当前的控制主机
            uint sendLength = EPSView.Construct_EPS_Send_Command_CAN_Channel(0x84, CommandData, 2, ref UploadData);
            // This uses the same send arguments as the other commands; only the builder's code
            // 0x84 marks it as the control-host command.
            CANProcess.Send_CAN_Data(0, 0x60, UploadData, sendLength, "设置当前的控制主机");
        }
    }
}
