/*
 * Turns button clicks into PLA commands sent over CAN. Each handler fills a payload from the bound
 * PLAData fields and passes a command code and that payload to
 * PLAView.Construct_PLA_Send_Command_CAN_Channel, which fills tx_Bytedata through ref and returns
 * its length. The frame then goes to CANProcess.Send_CAN_Data with the fixed arguments 0 and 0x68.
 * A file chosen by double-clicking the path box is streamed in 256-byte blocks by a
 * System.Timers.Timer, one block every 300 ms, and a second click of the same button stops the
 * timer and closes the stream. Parsing and I/O exceptions are shown as message boxes queued on the
 * dispatcher captured in the constructor.
 */
using System;
using System.IO;
using System.Windows;
using System.Timers;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using ALMENEX.ViewWindows;
using ALMENEX.DataClass;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// Interaction logic for PLATelecontrol_Flyout.xaml
    /// </summary>
    public partial class PLATelecontrol_Flyout : Flyout
    {
        /// <summary>
        /// Captured in the constructor so that timer callbacks, which do not run on the flyout's
        /// thread, can queue message boxes back onto the thread that created the flyout.
        /// </summary>
        private Dispatcher thisDispatcher;
        /// <summary>
        /// Set as the DataContext of the whole flyout, so the handlers read the user's input
        /// straight from its properties at click time.
        /// </summary>
        public PLAData plaData = new PLAData();            //构造PLA的数据操作类实例

        /// <summary>
        /// Open only while a streamed transfer is running; each timer tick reads its next block
        /// from here.
        /// </summary>
        private FileStream sendOBCLogFileStreamFile;
        /// <summary>
        /// Toggle for Button_Rec_OBC_Log_File_Click: false means the next click starts a transfer,
        /// true means it stops the running one.
        /// </summary>
        private bool isSendOBCLogFile = false;
        /// <summary>
        /// A new timer is built for each transfer and disposed when that transfer is stopped.
        /// </summary>
        private System.Timers.Timer timer_Send_OBC_Log_File;

        public PLATelecontrol_Flyout()
        {
            InitializeComponent();
            DataContext = plaData;

            thisDispatcher = Dispatcher.CurrentDispatcher;
        }

        #region 重启相关...
        private void Button_Reset_PLA_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[0]; ;
            // Commands 0x80, 0x82, 0x84, 0x86 and 0x87 carry no payload, so null and length 0 are
            // passed and the builder replaces the empty array with the finished frame.
            uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x80, null, 0, ref tx_Bytedata);
            CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-重启PLA");	// 发送数据
        }
        #endregion

        #region 文件操作相关
        private void Button_Send_File_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] sendbuf = new byte[8];
                byte[] tx_Bytedata = new byte[0];

                // Each selector value is encoded as 0 to 0xaa and 1 to 0x55. Any other value, or
                // an empty text field checked below, makes the handler return silently without
                // sending anything.
                if (plaData.Send_File_File_Position == 0)
                    sendbuf[0] = 0xaa;
                else if (plaData.Send_File_File_Position == 1)
                    sendbuf[0] = 0x55;
                else
                    return;

                if (plaData.Send_File_File_Type == 0)
                    sendbuf[1] = 0xaa;
                else if (plaData.Send_File_File_Type == 1)
                    sendbuf[1] = 0x55;
                else
                    return;

                if (plaData.Send_File_File_Start_Serialnum == "")
                    return;
                // Convert.ToUInt16 throws on non-numeric text or values above 65535, and the catch
                // shows that as an error. The number is sent big-endian: 300 = 0x012C gives bytes
                // 0x01, 0x2C.
                UInt16 curserialnum = Convert.ToUInt16(plaData.Send_File_File_Start_Serialnum);
                sendbuf[2] = (byte)(curserialnum >> 8);
                sendbuf[3] = (byte)(curserialnum);

                if (plaData.Send_File_File_Number == "")
                    return;
                UInt16 writefilesnum = Convert.ToUInt16(plaData.Send_File_File_Number);
                // Only the low byte of the file count is kept, so an entry of 300 goes out as
                // 0x2C.
                sendbuf[4] = (byte)(writefilesnum);

                if (plaData.Send_File_Is_Set_Start_Addr == 0)
                    sendbuf[5] = 0xaa;
                else if (plaData.Send_File_Is_Set_Start_Addr == 1)
                    sendbuf[5] = 0x55;
                else
                    return;

                // The address needs at least four hex characters. Only the first four are used, so
                // anything after them is ignored.
                if (plaData.Send_File_Start_Addr == "" || plaData.Send_File_Start_Addr.Length < 4)
                {
                    MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = "OK",
                        ColorScheme = MetroDialogColorScheme.Theme
                    };

                    // The hint dialog is queued rather than shown inline, and the handler returns
                    // without sending the command.
                    thisDispatcher.BeginInvoke(new Action(() =>
                    {
                        MainWindow.thisMainWindow.ShowMetroMessageBox("提示", "请输入有效的存储数据起始地址(16位)！", messageDialogSetting);
                    }), null);

                    return;
                }
                // Each pair of hex digits becomes one address byte: "1A2B" gives 0x1A, then 0x2B.
                // A non-hex character throws and ends in the error dialog.
                UInt16 curStoreDataAddrHigh = UInt16.Parse(plaData.Send_File_Start_Addr.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                UInt16 curStoreDataAddrLow = UInt16.Parse(plaData.Send_File_Start_Addr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                sendbuf[6] = (byte)(curStoreDataAddrHigh);
                sendbuf[7] = (byte)(curStoreDataAddrLow);

                // Command 0x81 carries the 8-byte payload in this order: position, type, start
                // serial number (2 bytes), file count, address flag, start address (2 bytes).
                uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x81, sendbuf, 8, ref tx_Bytedata);
                CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-发送文件数据内容");	// 发送数据
            }
            catch(Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // Shows the exception text through the main window. Every handler in this flyout
                // that has a catch ends with this same pattern.
                thisDispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        private void Button_Stop_Send_File_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[0]; ;
            uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x82, null, 0, ref tx_Bytedata);
            CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-停止发送文件的数据");	// 发送数据
        }

        private void Button_Delete_File_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] tx_Bytedata = new byte[0];
                byte[] sendbuf = new byte[2];

                // Uses the same 0 to 0xaa and 1 to 0x55 mapping as the send command, which gives
                // the 2-byte payload for command 0x83.
                if (plaData.Delete_File_File_Position == 0)
                    sendbuf[0] = 0xaa;
                else if (plaData.Delete_File_File_Position == 1)
                    sendbuf[0] = 0x55;
                else
                    return;

                if (plaData.Delete_File_File_Type == 0)
                    sendbuf[1] = 0xaa;
                else if (plaData.Delete_File_File_Type == 1)
                    sendbuf[1] = 0x55;
                else
                    return;

                uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x83, sendbuf, 2, ref tx_Bytedata);
                CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-删除数据文件");	// 发送数据
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                thisDispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        private void Button_Start_Rec_OBC_Log_File_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[0]; ;
            uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x84, null, 0, ref tx_Bytedata);
            CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-开始接收OBC日志数据");	// 发送数据
        }

        private void Button_Rec_OBC_Log_File_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!isSendOBCLogFile)
                {
                    // Starting needs an open CAN device and an existing file. Otherwise the click
                    // does nothing and the flag stays false.
                    if (CANProcess.IsCANDeviceOpen() == false)
                        return;

                    if (!File.Exists(plaData.Rec_OBCFile_File_Position))
                        return;
                    // Opened read-only. The stream stays open across ticks, so each tick continues
                    // from where the previous one stopped.
                    sendOBCLogFileStreamFile = new FileStream(plaData.Rec_OBCFile_File_Position, FileMode.Open, FileAccess.Read);
                    // 设置定时器
                    timer_Send_OBC_Log_File = new System.Timers.Timer();
                    timer_Send_OBC_Log_File.Elapsed += new ElapsedEventHandler(Send_OBC_Log_File_By_CAN);
                    timer_Send_OBC_Log_File.Interval = 300;
                    // Enabling the timer starts ticks on a thread-pool thread, which is why
                    // Send_OBC_Log_File_By_CAN reports errors through thisDispatcher.
                    timer_Send_OBC_Log_File.Enabled = true;

                    isSendOBCLogFile = true;
                }
                else
                {
                    // Stopping acts only while the timer is still enabled. The disposed timer is
                    // never reused, because the next start builds a new one.
                    if (timer_Send_OBC_Log_File.Enabled)
                    {
                        timer_Send_OBC_Log_File.Stop();
                        timer_Send_OBC_Log_File.Enabled = false;
                        timer_Send_OBC_Log_File.Dispose();

                        sendOBCLogFileStreamFile.Close();

                        isSendOBCLogFile = false;
                    }
                }
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                thisDispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        /// <summary>
        /// Timer tick that reads the next block and sends it as command 0x85. Once Read returns 0
        /// at end of file nothing more is sent, but the timer keeps firing until the user clicks
        /// the button again.
        /// </summary>
        private void Send_OBC_Log_File_By_CAN(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                int num;
                byte[] readbuf = new byte[256];

                if ((num = sendOBCLogFileStreamFile.Read(readbuf, 0, 256)) > 0)
                {
                    // A short final block is padded with 0xaa so every frame is 256 bytes. For
                    // example, reading 100 bytes fills indices 100 to 255 with 0xaa.
                    if (num != 256)
                        for (int i = 0; i < 256 - num; i++)
                        {
                            readbuf[num + i] = 0xaa;
                        }

                    byte[] tx_Bytedata = new byte[0];
                    // The payload length is always readbuf.Length, which is 256, whatever Read
                    // returned.
                    uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x85, readbuf, (uint)readbuf.Length, ref tx_Bytedata);
                    CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-接收OBC日志文件");	// 发送数据
                }
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                // This catch runs on the timer thread, so the message box is queued onto the
                // flyout's dispatcher instead of being shown directly.
                thisDispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }), null);
            }
        }

        private void Button_End_Rec_OBC_Log_File_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[0]; ;
            uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x86, null, 0, ref tx_Bytedata);
            CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-结束接收OBC日志数据");	// 发送数据
        }

        private void Button_Backup_Files_Click(object sender, RoutedEventArgs e)
        {
            byte[] tx_Bytedata = new byte[0]; ;
            uint sendLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(0x87, null, 0, ref tx_Bytedata);
            CANProcess.Send_CAN_Data(0, 0x68, tx_Bytedata, sendLength, "PLA-备份数据文件");	// 发送数据
        }
        #endregion

        #region 文件路径设置相关...
        /// <summary>
        /// Double-clicking the path box picks the file to stream. Cancelling the dialog leaves the
        /// previous path unchanged.
        /// </summary>
        private void RecOBCFile_FilePositionTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = "dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() != true)
                return;

            // The next start of a transfer opens this path.
            plaData.Rec_OBCFile_File_Position = openFileDialog.FileName;
        }
        #endregion
    }
}
