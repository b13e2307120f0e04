/*
 * Sends fixed, parameterless commands over CAN, one per button. Each handler builds a two-byte
 * all-zero payload and wraps it with OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel
 * under its own command code. It then passes the result to CANProcess.Send_CAN_Data as message
 * type OCCU_REC. The seventeen handlers use the consecutive codes 3 through 19, one each, and
 * otherwise differ only in their label strings. No input is read and no state is kept between
 * clicks, so as far as this code goes the buttons can be pressed in any order.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// OccuRec_Telecontrol Flyout交互逻辑
    /// </summary>
    public partial class OccuRec_Telecontrol_Flyout : Flyout
    {
        /// <summary>
        /// Builds the buttons declared in XAML, whose click events are wired to the handlers below.
        /// </summary>
        public OccuRec_Telecontrol_Flyout()
        {
            InitializeComponent();
        }       

        #region >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> POD-57 掩星接收机 <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<
        /// <summary>
        /// Command code 3. Unlike the MTR flyout, no try/catch wraps these handlers, so an
        /// exception from wrapping or sending is not turned into a dialog here.
        /// </summary>
        private void Button_OccuRec_Reset_Click(object sender, RoutedEventArgs e)
        {
            // new byte[2] is zero-filled, so every handler sends the same two zero bytes and only
            // the command code varies.
            byte[] Temp_CAN_DataSegment = new byte[2];
            // Starts empty and is passed by ref; the construct call hands back the wrapped bytes,
            // and the returned length says how many to send.
            byte[] Temp_SendOut_Data = new byte[0];

            // The data length passed is always 2 in this flyout.
            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(3, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-复位");
        }

        /// <summary>
        /// Command code 4; the matching close handler below uses the next code, 5.
        /// </summary>
        private void Button_Orbit_Determin_Open_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(4, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-定轨开启");
        }

        /// <summary>
        /// Command code 5, the partner of code 4 above.
        /// </summary>
        private void Button_Orbit_Determin_Close_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(5, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-定轨关闭");
        }

        /// <summary>
        /// Command code 6; its close counterpart sends 7.
        /// </summary>
        private void Button_Orginal_Telemetry_Mem_Open_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(6, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-原始观测量存储开始");
        }

        /// <summary>
        /// Command code 7.
        /// </summary>
        private void Button_Orginal_Telemetry_Mem_Close_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(7, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-原始观测量存储关闭");
        }

        /// <summary>
        /// Command code 8; codes 8 to 11 form two open/close pairs, GPS first and then BDS.
        /// </summary>
        private void Button_GPS_Atmo_Open_Loop_Channel_Open_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(8, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-GPS大气开环通道开启");
        }

        /// <summary>
        /// Command code 9, closing what code 8 opens.
        /// </summary>
        private void Button_GPS_Atmo_Open_Loop_Channel_Close_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(9, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-GPS大气开环通道关闭");
        }

        /// <summary>
        /// Command code 10.
        /// </summary>
        private void Button_BDS_Atmo_Open_Loop_Channel_Open_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(10, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-BDS大气开环通道开启");
        }

        /// <summary>
        /// Command code 11, the last of the open/close pairs.
        /// </summary>
        private void Button_BDS_Atmo_Open_Loop_Channel_Close_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(11, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-BDS大气开环通道关闭");
        }

        /// <summary>
        /// Command code 12. Its label string is the same one the forced handler sends with code 16,
        /// so only the code tells the two frames apart.
        /// </summary>
        private void Button_Switch_Normal_Workmode_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(12, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-切换正常工作模式");
        }

        /// <summary>
        /// Command code 13; the forced variant below uses 17.
        /// </summary>
        private void Button_Switch_Data_Transfer_Workmode_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(13, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-切换数据传输模式");
        }

        /// <summary>
        /// Command code 14. It is sent on a single click, and this method has no confirmation step.
        /// </summary>
        private void Button_Flash_Data_Delete_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(14, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-FLASH数据擦除");
        }

        /// <summary>
        /// Command code 15.
        /// </summary>
        private void Button_Flash_Bad_Bank_Update_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(15, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-FLASH坏块更新");
        }

        /// <summary>
        /// Command code 16; it shares its label with code 12.
        /// </summary>
        private void Button_Force_Switch_Normal_Workmode_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(16, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-切换正常工作模式");
        }

        /// <summary>
        /// Command code 17, the forced counterpart of code 13, with its own label string.
        /// </summary>
        private void Button_Force_Switch_Data_Transfer_Workmode_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(17, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-切换数据传输工作模式");
        }

        /// <summary>
        /// Command code 18.
        /// </summary>
        private void Button_Data_Transfer_End_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(18, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-数据传输终止");
        }

        /// <summary>
        /// Command code 19, the highest code used; it is built and sent exactly like the others.
        /// </summary>
        private void Button_Reserved_Click(object sender, RoutedEventArgs e)
        {
            byte[] Temp_CAN_DataSegment = new byte[2];
            byte[] Temp_SendOut_Data = new byte[0];

            uint sendLength = OccuReceiverView.Construct_Occu_Rec_Send_Command_CAN_Channel(19, Temp_CAN_DataSegment, (uint)Temp_CAN_DataSegment.Length, ref Temp_SendOut_Data);
            CANProcess.Send_CAN_Data(0, MsgIDType.OCCU_REC, Temp_SendOut_Data, sendLength, "掩星-保留");
        }
        #endregion
}
}
