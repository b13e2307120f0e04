/*
 * Sends star-tracker settings over CAN from button clicks. Each handler builds a short payload
 * whose first byte selects the setting and whose remaining bytes come from STARData. It passes
 * that payload with command code 0x05 to StarTrackerView.Construct_STAR_Send_Command_CAN_Channel,
 * then sends the built frame through CANProcess.Send_CAN_Data with the fixed arguments 0 and 0x18.
 * Values are read from starData when the button is clicked, so whatever the bound controls hold at
 * that moment is what gets sent.
 */
using System.Windows;
using MahApps.Metro.Controls;
using ALMENEX.DataClass;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// Interaction logic for STARTelecontrol_Flyout.xaml
    /// </summary>
    public partial class STARTelecontrol_Flyout : Flyout
    {
        /// <summary>
        /// Holds the values edited in the bound controls, and the handlers read it directly.
        /// </summary>
        public STARData starData = new STARData();

        public STARTelecontrol_Flyout()
        {
            InitializeComponent();

            // Only these six controls get starData as their data context, not the whole flyout.
            CAMPhotoModeComboBox.DataContext = starData;
            QuatFilterSwitchComboBox.DataContext = starData;
            STARSetValidNegitiveStarNumTextBox.DataContext = starData;
            STARSetExposureTimeTextBox.DataContext = starData;
            STARSetImageFixedThresholdTextBox.DataContext = starData;
            STARSetSecondIntegerCaliTextBox.DataContext = starData;
        }

        #region 设置相关...
        private void Button_Set_Workmode_STAR_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[2];
            // In this file tx_Bytedata is the payload and sendbuf receives the built frame through
            // ref, which is the reverse of how the names are used in the PLA flyout.
            byte[] sendbuf = new byte[0];

            tx_Bytedata[0] = 0x00;
            // The cast keeps only the low 8 bits, so a WorkMode of 256 would go out as 0. The same
            // applies to the other one-byte settings below.
            tx_Bytedata[1] = (byte)starData.WorkMode;

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "设置工作模式");	// 发送数据
        }

        private void Button_SetQuatFilterSwitchSTAR_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[2];
            byte[] sendbuf = new byte[0];

            tx_Bytedata[0] = 0x0C;
            // Sub-code 0x0C selects the quaternion filter switch. Like the other setters, it
            // shares command 0x05 and differs only in this first byte.
            tx_Bytedata[1] = (byte)starData.SetQuatFileterSwitch;

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "设置四元素滤波开关");	// 发送数据
        }

        private void Button_SetValidNegitiveSTAR_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[2];
            byte[] sendbuf = new byte[0];

            tx_Bytedata[0] = 0x01;
            tx_Bytedata[1] = (byte)starData.SetValidNegiStarNum;

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "设置有效导航星数");	// 发送数据
        }

        private void Button_SetExposureTime_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[2];
            byte[] sendbuf = new byte[0];

            tx_Bytedata[0] = 0x02;
            tx_Bytedata[1] = (byte)starData.SetExposureTime;

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "指定曝光时间");	// 发送数据
        }

        private void Button_SetImageFixedThreshold_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[2];
            byte[] sendbuf = new byte[0];

            tx_Bytedata[0] = 0x03;
            tx_Bytedata[1] = (byte)starData.SetImageFixedThreshold;

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "指定图像固定阈值");	// 发送数据
        }

        private void Button_SetSecondIntegerCali_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[5];
            byte[] sendbuf = new byte[0];

            tx_Bytedata[0] = 0x0A;
            // The 32-bit value follows sub-code 0x0A in big-endian order: 0x12345678 gives bytes
            // 0x12, 0x34, 0x56, 0x78, for a 5-byte payload.
            tx_Bytedata[1] = (byte)(starData.SetSecondIntegerCali >> 24);
            tx_Bytedata[2] = (byte)(starData.SetSecondIntegerCali >> 16);
            tx_Bytedata[3] = (byte)(starData.SetSecondIntegerCali >> 8);
            tx_Bytedata[4] = (byte)(starData.SetSecondIntegerCali);

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "秒整数校准");	// 发送数据
        }

        private void Button_Reset_STAR_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[1];
            byte[] sendbuf = new byte[0];

            // Reset sends only sub-code 0x10 as a one-byte payload, with no value after it.
            tx_Bytedata[0] = 0x10;

            uint sendLength = StarTrackerView.Construct_STAR_Send_Command_CAN_Channel(0x05, tx_Bytedata, (uint)tx_Bytedata.Length, ref sendbuf);
            CANProcess.Send_CAN_Data(0, 0x18, sendbuf, sendLength, "系统复位");	// 发送数据
        }
        #endregion
    }
}
