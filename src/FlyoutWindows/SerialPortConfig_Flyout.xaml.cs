/*
 * Lets the user pick port settings and open or close one SerialPort shared through a static field.
 * It then shows received bytes and forwards them on, and it offers a public send method that
 * writes bytes and logs them. serialPortInitial fills the port list and the default selections.
 * SerialPortSet_Click either applies those selections and opens the port, locking the combo boxes,
 * or closes the port and unlocks them. Incoming data arrives through MyComPort_DataReceived and
 * goes to the main window's display and, when it exists, to its camera instruction window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.IO.Ports;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Threading;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// Interaction logic for SerialPortConfig_Flyout.xaml
    /// </summary>
    public partial class SerialPortConfig_Flyout : Flyout
    {
        // 定义串口
        public static SerialPort myComPort = new SerialPort();

        /// <summary>
        /// The port list is filled once here, and SerialPortReset_Click refills it later.
        /// </summary>
        public SerialPortConfig_Flyout()
        {
            InitializeComponent();

            // 串口初始化
            serialPortInitial();
        }

        #region 串口操作相关...
        // 串口初始化
        private void serialPortInitial()
        {
            //串口通知   
            string[] serialports = SerialPort.GetPortNames();   //检查系统串口，返回String[]   
            // Clearing first lets a reset rebuild the list without duplicates after ports have
            // been added or removed.
            SerialPortNumberCombox.Items.Clear();
            for (int i = 0; i < serialports.Length; i++)//将可用的串口加入combox   
            {
                SerialPortNumberCombox.Items.Add(serialports[i]);
            }
            // These default indices point into item lists defined in the XAML, so they depend on
            // the order of those items.
            SerialPortNumberCombox.SelectedIndex = 0;
            BuadratesCombox.SelectedIndex = 6;      // 默认波特率115200
            DatabitsCombox.SelectedIndex = 3;       // 默认8数据位
            StopbitsCombox.SelectedIndex = 0;       // 默认1停止位
            CheckbitsCombox.SelectedIndex = 0;      // 默认无校验
        }

        private void SerialPortSet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The same button toggles the port: an open port is closed, and a closed one is
                // configured and opened.
                if (myComPort.IsOpen)
                {
                    // Pending output and input are discarded before closing, so no queued bytes
                    // are still sent or left to read.
                    myComPort.DiscardOutBuffer();
                    myComPort.DiscardInBuffer();
                    myComPort.Close();
                    SerialPortSet.Content = "Open";

                    SerialPortNumberCombox.IsEnabled = true;
                    BuadratesCombox.IsEnabled = true;
                    DatabitsCombox.IsEnabled = true;
                    StopbitsCombox.IsEnabled = true;
                    CheckbitsCombox.IsEnabled = true;
                }
                else
                {
                    // An empty port name, as when no ports were found, shows a hint and stops
                    // before anything is configured.
                    if (SerialPortNumberCombox.Text == "")
                    {
                        MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = "OK",
                            ColorScheme = MetroDialogColorScheme.Theme
                        };

                        MainWindow.thisMainWindow.ShowMetroMessageBox("提示", "请选择需要打开的串口！", messageDialogSetting);
                        return;
                    }
                    myComPort.PortName = SerialPortNumberCombox.Text;
                    // Convert.ToInt32 throws on non-numeric text, and the catch below reports it.
                    myComPort.BaudRate = Convert.ToInt32(BuadratesCombox.Text);
                    myComPort.DataBits = Convert.ToInt32(DatabitsCombox.Text);
                    // An index outside 0 to 2 keeps whatever StopBits or Parity the port already
                    // had from a previous open.
                    switch (StopbitsCombox.SelectedIndex)
                    {
                        case 0: myComPort.StopBits = StopBits.One; break;
                        case 1: myComPort.StopBits = StopBits.OnePointFive; break;
                        case 2: myComPort.StopBits = StopBits.Two; break;
                        default: break;
                    }
                    switch (CheckbitsCombox.SelectedIndex)
                    {
                        case 0: myComPort.Parity = Parity.None; break;
                        case 1: myComPort.Parity = Parity.Odd; break;
                        case 2: myComPort.Parity = Parity.Even; break;
                        default: break;
                    }
                    // Any write that cannot finish within 10000 ms throws a TimeoutException to
                    // whoever called Write.
                    myComPort.WriteTimeout = 10000;
                    // Open throws if the port does not exist or is already in use, and that
                    // exception lands in the catch below.
                    myComPort.Open();

                    if (!myComPort.IsOpen)
                    {
                        MessageBox.Show("打开串口失败! 请重试!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    else
                    {
                        SerialPortSet.Content = "Close";
                        SerialPortNumberCombox.IsEnabled = false;
                        BuadratesCombox.IsEnabled = false;
                        DatabitsCombox.IsEnabled = false;
                        StopbitsCombox.IsEnabled = false;
                        CheckbitsCombox.IsEnabled = false;

                        // Removing the handler before adding it keeps exactly one attached,
                        // however many times the port is opened and closed.
                        myComPort.DataReceived -= new SerialDataReceivedEventHandler(MyComPort_DataReceived);
                        myComPort.DataReceived += new SerialDataReceivedEventHandler(MyComPort_DataReceived);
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

                MainWindow.thisMainWindow.ShowMetroMessageBox("异常", ex.Message, messageDialogSetting);
            }
        }

        private void SerialPortReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 如果打开了串口, 则先关闭
                if (myComPort.IsOpen)
                {
                    // Unlike the toggle button, this path closes the port without discarding its
                    // buffers first.
                    myComPort.Close();
                    SerialPortSet.Content = "Open";
                    SerialPortNumberCombox.IsEnabled = true;
                    BuadratesCombox.IsEnabled = true;
                    DatabitsCombox.IsEnabled = true;
                    StopbitsCombox.IsEnabled = true;
                    CheckbitsCombox.IsEnabled = true;
                }
                // 串口初始化
                serialPortInitial();
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("异常", ex.Message, messageDialogSetting);
            }
        }

        /// <summary>
        /// SerialPort raises this event on a thread other than the UI thread. The 100 ms sleep lets
        /// more bytes of a burst arrive, so that one event reads them together.
        /// </summary>
        private void MyComPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // 单片机与串口之间的波特率不是太高时,可适当延时,保证数据完整性
            Thread.Sleep(100);

            try
            {
                // The port can be closed from the UI between the event and this check. BytesToRead
                // then throws InvalidOperationException, which ends the handler quietly.
                if (!myComPort.IsOpen || myComPort.BytesToRead == 0)
                    return;
            }
            catch (InvalidOperationException)
            {
                return;
            }

            try
            {
                int num = myComPort.BytesToRead;
                byte[] recBuff = new byte[num];
                // The timestamp is taken once and shown alongside the received bytes.
                String strNow = DateTime.Now.ToLocalTime().ToString();  //获取时间

                // Only the count taken above is read, and bytes arriving meanwhile stay for the
                // next event. The same buffer goes to the display and, when it is open, to the
                // command window.
                myComPort.Read(recBuff, 0, num);        //从串口进入接收饿缓冲区中读取相应数量（num）的数据到readBuff数组中

                //向接收文本框中输出饿数据和接收数据时间
                MainWindow.thisMainWindow.serialPortDataDisplay.SerialPortDataDisplay_AddData(strNow, "收", recBuff, (uint)num);

                // 转MainWindow下键控程序指令。
                MainWindow.thisMainWindow.cameraInstructWindow?.Receive_SerialPort_Data(recBuff, (uint)num);
            }
            catch (Exception ex)
            {
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("异常", ex.Message, messageDialogSetting);
            }
        }

        // 通过当前串口向外发送数据
        public bool SendBytesData_SerialPort(byte[] databytes, int datalength)
        {
            // Returns false only when the port is closed or the array is null, and nothing is
            // logged in that case.
            if (myComPort.IsOpen == false || databytes == null)
            {
                return false;
            }

            // A zero or negative length writes and logs nothing, yet still returns true.
            if (datalength > 0)
            {
                // Write blocks until it finishes or the 10000 ms write timeout expires. Its
                // exceptions are not caught here, so they reach the caller.
                myComPort.Write(databytes, 0, datalength);     //向串口发送数据

                String strNow = DateTime.Now.ToLocalTime().ToString();  //获取时间

                // The display entry is added only after Write returns, so a write that throws is
                // never logged as sent.
                MainWindow.thisMainWindow.serialPortDataDisplay.SerialPortDataDisplay_AddData(strNow, "发", databytes, (uint)datalength);
            }

            return true;
        }
        #endregion
    }
}
