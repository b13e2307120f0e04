/*
 * Provides a flyout panel of buttons that each send one fixed X-band command over CAN, plus a
 * toggle that streams a chosen file out as telemetry frames. Each command handler builds a
 * two-byte message, has XBandView.Construct_XBand_Send_Command_CAN_Channel wrap it with a numeric
 * code into a frame, and passes that frame to CANProcess.Send_CAN_Data with a text label.
 * Streaming needs three steps in order: double-clicking the text box stores a path, the toggle
 * button opens that file and starts a 300 ms timer, and each timer tick reads the next 64 bytes
 * and sends them as one frame. The path, the open stream, the timer and the on/off flag are fields
 * shared by these three methods, and pressing the toggle again stops the timer and closes the
 * file.
 */
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// XBandTelecontrol_Flyout.xaml 的交互逻辑
    /// </summary>
    public partial class XBandTelecontrol_Flyout : Flyout
    {
        /// <summary>
        /// Set only by the text box double-click handler and read by the toggle button when
        /// streaming starts; changing it while a stream is running has no effect until the stream
        /// is stopped and started again.
        /// </summary>
        private string enginerTelemetryFilePath = "";
        /// <summary>
        /// Opened when streaming starts and closed when it stops; timer ticks read from it in turn,
        /// so its position carries the progress through the file between ticks.
        /// </summary>
        private FileStream enginerTelemetryFileStreamFile;

        public XBandTelecontrol_Flyout()
        {
            InitializeComponent();
        }

        //发射机开
        private void Button_Open_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            // Every command in this panel uses the same byte twice as its message, e.g. { 0xC1,
            // 0xC1 } here.
            byte[] sendMsg = new byte[2]{0xc1,0xc1};
            byte[] sendData = new byte[0];
            // sendData starts empty and is passed by ref so the builder can supply the framed
            // bytes; the returned count is what gets sent. In every handler, the first argument
            // equals the command byte minus 0xC0, e.g. 0xC1 gives 1 here and 0xCA gives 10 further
            // down, so keep the two in step when adding a command.
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(1, sendMsg, (uint)sendMsg.Length, ref sendData);
            // The first two arguments are the same for every command in this panel except the four
            // at the end, which pass 93 instead of 92; the last argument is the Chinese label for
            // the command.
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-发射机开");
        }

        //发射机关
        private void Button_Close_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xc2, 0xc2 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(2, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-发射机关");
        }

        //发射机复位
        private void Button_Reset_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xc3, 0xc3 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(3, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-发射机复位");
        }

        //固存1记录
        private void Button_Memory_1_Record_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xc4, 0xc4 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(4, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存1记录");
        }

        //固存2记录
        private void Button_Memory_2_Record_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xc5, 0xc5 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(5, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存2记录");
        }

        //固存3记录
        private void Button_Memory_3_Record_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xc6, 0xc6 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(6, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存3记录");
        }

        //固存4记录
        private void Button_Memory_4_Record_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xc7, 0xc7 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(7, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存4记录");
        }

        //固存1回放
        private void Button_Memory_1_Replay_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            // Codes run on from the record commands at 9 rather than 8, because 0xC8 and code 8
            // belong to the memory 1/2 stop command further down.
            byte[] sendMsg = new byte[2] { 0xc9, 0xc9 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(9, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存1回放");
        }

        //固存2回放
        private void Button_Memory_2_Replay_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xca, 0xca };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(10, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存2回放");
        }

        //固存3回放
        private void Button_Memory_3_Replay_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xcb, 0xcb };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(11, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存3回放");
        }

        //固存4回放
        private void Button_Memory_4_Replay_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xcc, 0xcc };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(12, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存4回放");
        }

        //固存1删除
        private void Button_Memory_1_Delete_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xcd, 0xcd };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(13, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存1删除");
        }

        //固存2删除
        private void Button_Memory_2_Delete_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xce, 0xce };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(14, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存2删除");
        }

        //固存3删除
        private void Button_Memory_3_Delete_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xcf, 0xcf };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(15, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存3删除");
        }

        //固存4删除
        private void Button_Memory_4_Delete_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd0, 0xd0 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(16, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存4删除");
        }

        //固存1、2停止
        private void Button_Memory_1_2_Stop_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            // Uses byte 0xC8 and code 8, which fill the gap between the record and replay
            // commands.
            byte[] sendMsg = new byte[2] { 0xc8, 0xc8 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(8, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存1、2停止");
        }

        //固存3、4停止
        private void Button_Memory_3_4_Stop_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            // 0xD9 and code 25 follow the 0xC0 offset rule like the rest; 0xD8 and code 24 are
            // used by the telemetry frames sent from the timer.
            byte[] sendMsg = new byte[2] { 0xd9, 0xd9 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(25, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-固存3、4停止");
        }

        //伪码开
        private void Button_Pseudo_Code_Open_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd1, 0xd1 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(17, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-伪码开");
        }

        //伪码关
        private void Button_Pseudo_Code_Close_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd2, 0xd2 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(18, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-伪码关");
        }

        //设置2M
        private void Button_Set_Speed_2M_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd3, 0xd3 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(19, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-设置2M");
        }

        //设置5M
        private void Button_Set_Speed_5M_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd4, 0xd4 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(20, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-设置5M");
        }

        //设置10M
        private void Button_Set_Speed_10M_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd5, 0xd5 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(21, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-设置10M");
        }

        //设置20M
        private void Button_Set_Speed_20M_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xd6, 0xd6 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(22, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-设置20M");
        }

        //发射机固存开
        private void Button_Set_Solid_Open_R_XBand_Click(object sender, RoutedEventArgs e)
        {
            // This command and the three after it send with 93 as the second Send_CAN_Data
            // argument, not 92, while still using the 0xC0 offset rule (0xE0 gives 32).
            byte[] sendMsg = new byte[2] { 0xe0, 0xe0 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(32, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 93, sendData, sendLen, "X数传-发射机固存开");
        }

        //发射机固存关
        private void Button_Set_Solid_Close_R_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xe1, 0xe1 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(33, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 93, sendData, sendLen, "X数传-发射机固存关");
        }

        //数据注入指令存储区清空
        private void Button_Clear_Mem_Data_Inject_R_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xe2, 0xe2 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(34, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 93, sendData, sendLen, "X数传-数据注入指令存储区清空");
        }

        //程序注入指令存储区清空
        private void Button_Clear_Mem_Program_Inject_R_XBand_Click(object sender, RoutedEventArgs e)
        {
            byte[] sendMsg = new byte[2] { 0xe3, 0xe3 };
            byte[] sendData = new byte[0];
            uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(35, sendMsg, (uint)sendMsg.Length, ref sendData);
            CANProcess.Send_CAN_Data(0, 93, sendData, sendLen, "X数传-程序注入指令存储区清空");
        }

        /// <summary>
        /// Tracks whether a telemetry stream is running; the toggle button reads it to decide
        /// between the start and stop paths.
        /// </summary>
        private bool isSendEnginerTelemetry = false;
        /// <summary>
        /// A new timer is created on each start and disposed on each stop, so this holds the
        /// current run's timer only.
        /// </summary>
        private Timer timer_Send_Enginer_Tlemetry_Data;
        private void Button_Enginer_Telemetry_T_XBand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Starting requires an open CAN device and an existing file at the stored path; if
                // either check fails the click returns without changing any state, so the next
                // click tries to start again.
                if (!isSendEnginerTelemetry)
                {
                    if (!CANProcess.IsCANDeviceOpen()) return;
                    if (!File.Exists(enginerTelemetryFilePath)) return;
                    // The stream is opened read-only and stays open across timer ticks; it is
                    // closed only on the stop path.
                    enginerTelemetryFileStreamFile = new FileStream(enginerTelemetryFilePath, FileMode.Open, FileAccess.Read);
                    timer_Send_Enginer_Tlemetry_Data = new Timer();                      //CAN转发定时器     
                    timer_Send_Enginer_Tlemetry_Data.Elapsed += new ElapsedEventHandler(Send_Enginer_Telemetry_By_CAN);
                    // System.Timers.Timer repeats by default, so Send_Enginer_Telemetry_By_CAN
                    // runs about every 300 ms on a thread pool thread until the timer is stopped;
                    // a 640-byte file therefore takes about ten ticks, roughly 3 s.
                    timer_Send_Enginer_Tlemetry_Data.Interval = 300;
                    timer_Send_Enginer_Tlemetry_Data.Enabled = true;
                    isSendEnginerTelemetry = true;
                }
                else
                {
                    // The stop path acts only while the timer is enabled; it stops and disposes
                    // the timer before closing the file and clearing the flag, so the next click
                    // starts a fresh run from the start of the file.
                    if (timer_Send_Enginer_Tlemetry_Data.Enabled)
                    {
                        timer_Send_Enginer_Tlemetry_Data.Stop();
                        timer_Send_Enginer_Tlemetry_Data.Enabled = false;
                        timer_Send_Enginer_Tlemetry_Data.Dispose();
                        enginerTelemetryFileStreamFile.Close();
                        isSendEnginerTelemetry = false;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends one chunk of the open file per tick as a 66-byte command message: two 0xD8 header
        /// bytes followed by 64 data bytes. Once the file is used up, Read returns 0 and nothing is
        /// sent, but the timer keeps ticking until the toggle button stops it.
        /// </summary>
        private void Send_Enginer_Telemetry_By_CAN(object sender, ElapsedEventArgs e)
        {
            try
            {
                int readLen;
                byte[] sendtrueMsg = new byte[64];
                // Read may return fewer than 64 bytes only at the end of the file; a zero count
                // skips sending altogether.
                if ((readLen = enginerTelemetryFileStreamFile.Read(sendtrueMsg, 0, 64)) > 0)
                {
                    if (readLen != 64)
                    {
                        // Pads a short last chunk with 0xAA so every frame carries 64 bytes; e.g.
                        // for a 150-byte file, ticks send 64, 64, then 22 file bytes followed by
                        // 42 bytes of 0xAA.
                        for (int i = 0; i < (64 - readLen); i++)
                        {
                            sendtrueMsg[readLen + i] = 0xaa;
                        }
                    }
                    // Layout is two copies of 0xD8 at indexes 0 and 1, then the 64-byte chunk
                    // copied to indexes 2 to 65.
                    byte[] sendMsg = new byte[66];
                    sendMsg[0] = 0xd8;
                    sendMsg[1] = 0xd8;
                    Array.Copy(sendtrueMsg, 0, sendMsg, 2, 64);
                    byte[] sendData = new byte[0];
                    // Code 24 matches the 0xD8 header under the same 0xC0 offset rule used by the
                    // button commands.
                    uint sendLen = XBandView.Construct_XBand_Send_Command_CAN_Channel(24, sendMsg, (uint)sendMsg.Length, ref sendData);
                    // Uses 92 like the transmitter commands, with a label marking the frame as
                    // telemetry input.
                    CANProcess.Send_CAN_Data(0, 92, sendData, sendLen, "X数传-工程遥测输入");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lets the user choose the file that the toggle button streams; the filter lists .dat and
        /// .bin files first and also offers all files.
        /// </summary>
        private void Enginer_Telemetry_T_XBand_Textbox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            // ShowDialog returns a nullable bool, so comparing against true treats both cancel and
            // a null result as no choice and leaves the stored path unchanged.
            if (openFileDialog.ShowDialog() != true)
                return;
            // The path is stored and also shown in the text box; it is only checked for existence
            // when streaming starts.
            enginerTelemetryFilePath = openFileDialog.FileName;
            Enginer_Telemetry_T_XBand_Textbox.Text = enginerTelemetryFilePath;
        }
    }
}
