/*
 * Drives a USB-CAN adapter through the native controlcan.dll library, and holds the CAN addresses
 * and command type codes that other code uses. The Open/Close button handler checks the combo
 * boxes and opens the device. It then builds a VCI_INIT_CONFIG from the filter text boxes and the
 * baud timing tables, initializes and starts the chosen channel, and enables a 50 ms timer. Each
 * timer tick reads up to 1000 frames into one shared buffer and passes them, in order, to the main
 * window's display, to Receive_CAN_Data_Process and to the file saver. The open flag, device index
 * and channel index are static, so IsCANDeviceOpen and every instance see the same state. Static
 * helpers map subsystem IDs to CAN addresses, display names and command type codes.
 */
using System.Windows.Controls;
using System.Windows;
using MahApps.Metro.Controls;
using System;
using System.Windows.Threading;
using System.Runtime.InteropServices;
using System.Timers;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.DataClass;
using ALMENEX.GlobalData;
using ALMENEX.FlyoutWindows;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// CANProcess.xaml 的交互逻辑
    /// </summary>
    public partial class CANProcess : Flyout
    {
        // CAN BUS ID 定义
        public const byte EPS_CAN_Address = 0x60;
        public const byte OBC_CAN_Address = 0x01;
        public const byte PLA_CAN_Address = 0x68;
        public const byte UV_CAN_Address = 0x50;
        public const byte CAM_CAN_Address = 0x6B;
        public const byte STAR_CAN_Address = 0x18;

        public const byte D_STAR_CAN_Address = 0x19;
        /// <summary>
        /// Same value as CAM_CAN_Address, so Get_SubSystem_Name_CAN_ID labels a frame from this
        /// address as -CAM.
        /// </summary>
        public const byte BOARDCAST_CAN_Address = 0x6B;
        

        public const byte FW_X_CAN_Address = 0x3D;
        public const byte FW_Y_CAN_Address = 0x3E;
        public const byte FW_Z_CAN_Address = 0x3F;
        public const byte FW_SKEW_CAN_Address = 0x40;

        public const byte XBAND_T_CAN_Address = 0x5C;
        public const byte XBAND_R_CAN_Address = 0x5D;

        public const byte OCCU_REC_CAN_Address = 0x75;//掩星
        public const byte FUTURE_CAN_Address = 0x6C;
        /// <summary>
        /// Same value as XBAND_T_CAN_Address, so Get_SubSystem_Name_CAN_ID labels 0x5C as -XBAND_T.
        /// </summary>
        public const byte UXB_CAN_Address = 0x5C;
        public const byte MTR_CAN_Address = 0x38;

        public const byte GS_CAN_Address = 0x07;

        public const byte AKS_DEVICE_CAN_Address = 0x6F;

        // CAN反馈外设状态信息标识位
        public const byte INFO_FIELD_BYTE = 9;

        // CAN指令类型定义
        public const byte COMMAND_TYPE_TLC = 0x00;
        /// <summary>
        /// GetCommandTypeCANChannel returns only COMMAND_TYPE_TLC or COMMAND_TYPE_TLM, or 0xFF when
        /// neither applies.
        /// </summary>
        public const byte COMMAND_TYPE_TLM = 0x03;
        public const byte COMMAND_TYPE_UPDATE = 0x06;
        public const byte COMMAND_TYPE_RESPONSE = 0x05;

        // 遥控指令帧帧头数据域
        public static byte[] FRAME_HEAD_DATA_FIELD = { 0x5A, 0x47 };
        /// <summary>
        /// Public and writable from anywhere; it starts as the GS address 0x07.
        /// </summary>
        public static byte current_Source_CAN_Address = CANProcess.GS_CAN_Address;

        private static Dispatcher thisDispatcher;

        [DllImport("controlcan.dll")]
        static extern uint VCI_OpenDevice(UInt32 DeviceType, UInt32 DeviceInd, UInt32 Reserved);
        [DllImport("controlcan.dll")]
        static extern uint VCI_CloseDevice(UInt32 DeviceType, UInt32 DeviceInd);
        [DllImport("controlcan.dll")]
        static extern uint VCI_InitCAN(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd, ref VCI_INIT_CONFIG pInitConfig);
        [DllImport("controlcan.dll")]
        static extern uint VCI_ReadBoardInfo(UInt32 DeviceType, UInt32 DeviceInd, ref VCI_BOARD_INFO pInfo);
        [DllImport("controlcan.dll")]
        static extern uint VCI_GetReceiveNum(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd);
        [DllImport("controlcan.dll")]
        static extern uint VCI_ClearBuffer(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd);
        [DllImport("controlcan.dll")]
        static extern uint VCI_StartCAN(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd);
        [DllImport("controlcan.dll")]
        static extern uint VCI_ResetCAN(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd);
        [DllImport("controlcan.dll")]
        static extern uint VCI_Transmit(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd, ref VCI_CAN_OBJ pSend, UInt32 Len);
        [DllImport("controlcan.dll")]
        static extern uint VCI_Receive(UInt32 DeviceType, UInt32 DeviceInd, UInt32 CANInd, ref VCI_CAN_OBJ pReceive, UInt32 Len, Int32 WaitTime);
        [DllImport("controlcan.dll")]
        static extern uint VCI_ConnectDevice(UInt32 DevType, UInt32 DevIndex);
        [DllImport("controlcan.dll")]
        static extern uint VCI_UsbDeviceReset(UInt32 DevType, UInt32 DevIndex, UInt32 Reserved);
        [DllImport("controlcan.dll")]
        static extern uint VCI_FindUsbDevice(ref VCI_BOARD_INFO1 pInfo);

        private const int DEV_USBCAN = 3;
        private const int DEV_USBCAN2 = 4;

        /// <summary>
        /// Always the USBCAN2 type (4), whatever adapter model is attached; DEV_USBCAN is not
        /// read in this file.
        /// </summary>
        private static uint m_devtype = DEV_USBCAN2;// USBCAN2
        /// <summary>
        /// Holds 1 while a channel is open and started, and 0 otherwise. It is static, so
        /// IsCANDeviceOpen can report it without an instance and all CANProcess objects share it.
        /// CANSet_Click and CANReset_Click leave it at 1 when closing fails.
        /// </summary>
        private static uint m_bOpen = 0;
        /// <summary>
        /// The device and channel indices are taken from the combo boxes only when the device is
        /// opened. Every later receive and close call uses them, so changing the selection while
        /// the device is open has no effect until the next Open.
        /// </summary>
        private static uint m_devind = 0;
        private static uint m_canind = 0;
        /// <summary>
        /// Count from the last enumeration that found at least one device. An enumeration that
        /// finds none returns early and leaves the old count in place.
        /// </summary>
        private uint m_CANDeviceNum = 0;
        /// <summary>
        /// Set to 1 after the device-missing message is shown, so a lost USB link gives one message
        /// instead of one per tick. Only a tick that actually receives frames clears it.
        /// </summary>
        private byte isFirstNotReceive = 0;

        /// <summary>
        /// Receive buffer handed to VCI_Receive by its first element. Each tick asks for at most
        /// 1000 frames, and the same array then goes to display, processing and saving, so the next
        /// tick overwrites it.
        /// </summary>
        private VCI_CAN_OBJ[] m_recobj = new VCI_CAN_OBJ[2500];

        /// <summary>
        /// Parallel 14-entry timing tables, read together at CANBuadSelect.SelectedIndex, which
        /// CANSet_Click limits to 0..13. The default index 3 gives Timing0 0x00 and Timing1 0x1C.
        /// </summary>
        public byte[] Value_T0 = { 0x00, 0x00, 0x80, 0x00, 0x80, 0x01, 0x81, 0x03, 0x04, 0x83, 0x09, 0x87, 0x18, 0x31 };
        public byte[] Value_T1 = { 0x14, 0x16, 0xB6, 0x1C, 0xFA, 0x1C, 0xFA, 0x1C, 0x1C, 0xFF, 0x1C, 0xFF, 0x1C, 0x1C };


        /// <summary>
        /// Stays disabled until a channel is opened. CANSet_Click and CANReset_Click set Enabled
        /// from m_bOpen after each toggle.
        /// </summary>
        private System.Timers.Timer timer_Receive_CAN_Data = new System.Timers.Timer();

        private readonly object receiveLock = new object();

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so two ticks can overlap. Monitor.TryEnter
        /// returns false instead of waiting, and the finally block releases the lock even if
        /// Receive_CAN_Data throws.
        /// </summary>
        private void Receive_CAN_Data_Guarded(object o, ElapsedEventArgs e)
        {
            if (!System.Threading.Monitor.TryEnter(receiveLock)) return;
            try { Receive_CAN_Data(o, e); }
            finally { System.Threading.Monitor.Exit(receiveLock); }
        }

        public CANProcess()
        {
            this.InitializeComponent();

            //  查询本机USBCAN设备数量
            if (CANDeviceID_ComboBox_Init()==true)
            {
                //  根据查询到的USBCAN设备数量，初始化CAN设备参数选择框
                CANConfig_Combox_Default();
            }
            
            timer_Receive_CAN_Data.Elapsed += new ElapsedEventHandler(Receive_CAN_Data_Guarded);
            // Polls every 50 ms. The receive call can wait up to 100 ms, so with a
            // System.Timers.Timer a new tick can start before the previous one returns; such a
            // tick is skipped.
            timer_Receive_CAN_Data.Interval = 50;
            timer_Receive_CAN_Data.Enabled = false;

            // Stores the dispatcher of the thread that builds the flyout in a static field, so the
            // last instance constructed wins.
            thisDispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// 查询本机USBCAN设备数量
        /// </summary>
        /// <returns></returns>
        private bool CANDeviceID_ComboBox_Init()
        {
            string str = "SN:";
            // The list is cleared before the device query, so when no adapter is found the combo
            // box stays empty and false is returned.
            CANDeviceID.Items.Clear();

            VCI_BOARD_INFO1 pInfo_Device = new VCI_BOARD_INFO1();
            uint device_Num = VCI_FindUsbDevice(ref pInfo_Device);
            if (device_Num < 1)
            {
                return (false);
            }
            else
            {
                // VCI_FindUsbDevice fills a single VCI_BOARD_INFO1 whose str_Usb_Serial holds 4
                // characters per device. Device i uses bytes i*4 to i*4+3, so device 1 reads bytes
                // 4..7 and becomes an item of "SN:" followed by those four characters.
                for (int i = 0; i < device_Num; i++)
                {
                    for (int j = 0; j < 4; ++j)
                        str = str + Convert.ToChar(pInfo_Device.str_Usb_Serial[i * 4 + j]);
                    CANDeviceID.Items.Add(str);
                    str = "SN:";
                }
                m_CANDeviceNum = device_Num;
            }
            return (true);
        }

        /// <summary>
        /// 初始化可以选择的CAN设备设置参数，默认设备ID为 0，通道1，波特率500K，工作方式和滤波方式均选第一项
        /// </summary>
        private void CANConfig_Combox_Default()
        {
            if (m_CANDeviceNum == 0) return;

            // Called only after a successful enumeration, so index 0 exists. Baud index 3 must
            // stay in step with the order of Value_T0 and Value_T1.
            CANDeviceID.SelectedIndex = 0;
            CANChannelID.SelectedIndex = 0;
            CANBuadSelect.SelectedIndex = 3;
            CANWorkMode.SelectedIndex = 0;
            CANFilterMode.SelectedIndex = 0;
        }

        private void CANSet_Click(object sender, RoutedEventArgs e)
        {
            MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
            {
                AffirmativeButtonText = "OK",
                ColorScheme = MetroDialogColorScheme.Theme
            };

            // Each index is checked against the range that later code relies on: device below
            // m_CANDeviceNum, channel 0 or 1, baud below 14 to stay inside the timing tables, work
            // mode 0..3 and filter 0..2. A failed check shows a message and leaves the device
            // state unchanged.
            if (CANDeviceID.SelectedIndex < 0 || CANDeviceID.SelectedIndex >= m_CANDeviceNum)
            {
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "请选择要打开的CAN设备的设备号！", messageDialogSetting);
                return;
            }
            if (CANChannelID.SelectedIndex < 0 || CANChannelID.SelectedIndex >= 2)
            {
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "请选择要打开的CAN设备的通道！", messageDialogSetting);
                return;
            }
            if (CANBuadSelect.SelectedIndex < 0 || CANBuadSelect.SelectedIndex >= 14)
            {
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "请选择合适的波特率！", messageDialogSetting);
                return;
            }
            if (CANWorkMode.SelectedIndex < 0 || CANWorkMode.SelectedIndex >= 4)
            {
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "请选择CAN设备的工作方式！", messageDialogSetting);
                return;
            }
            if (CANFilterMode.SelectedIndex < 0 || CANFilterMode.SelectedIndex >= 3)
            {
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "请选择CAN设备的滤波方式！", messageDialogSetting);
                return;
            }
            
            // Toggle: when the device is open, only a close is attempted. If VCI_CloseDevice
            // fails, m_bOpen stays 1, so the button keeps saying Close and the timer keeps
            // polling.
            if (m_bOpen == 1)
            {
                m_bOpen = (Close_CAN_Device(m_devtype, m_devind) == true ? (uint)0 : (uint)1);
            }
            else
            {
                // The indices are fixed here for all later receive and close calls.
                m_devind = (uint)CANDeviceID.SelectedIndex;
                m_canind = (uint)CANChannelID.SelectedIndex;
                if (Open_CAN_Device(m_devtype, m_devind) == false)
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "打开设备失败,请检查设备类型和设备索引号是否正确！", messageDialogSetting);
                    return;
                }
                // Set before configuring, so every error path below has to close the device and
                // put the flag back to 0.
                m_bOpen = 1;
                VCI_INIT_CONFIG config = new VCI_INIT_CONFIG();
                // Both text boxes must hold hex digits only. Other input makes Convert.ToUInt32
                // throw; the device is then closed again.
                try
                {
                    config.AccCode = Convert.ToUInt32("0x" + CANFilterAcceptionCode.Text, 16);
                    config.AccMask = Convert.ToUInt32("0x" + CANFilterMaskCode.Text, 16);
                }
                catch (Exception ex)
                {
                    Close_CAN_Device(m_devtype, m_devind);
                    m_bOpen = 0;
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                    return;
                }
                // The same baud index selects the matching entry from both timing tables.
                config.Timing0 = Value_T0[CANBuadSelect.SelectedIndex];
                config.Timing1 = Value_T1[CANBuadSelect.SelectedIndex];
                // Filter combo index 0..2 is sent as 1..3, while the work mode index is sent
                // unchanged as 0..3.
                config.Filter = (byte)(CANFilterMode.SelectedIndex + 1);
                config.Mode = (byte)(CANWorkMode.SelectedIndex);
                // Returns 0 when init fails and -1 when start fails. Either way the device is
                // closed again and m_bOpen is reset to 0, matching the button text and timer.
                int result = Start_CAN_Device(m_devtype, m_devind, m_canind, ref config);
                if (result == 0)
                {
                    Close_CAN_Device(m_devtype, m_devind);
                    m_bOpen = 0;
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "初始化设备失败！", messageDialogSetting);
                    return;
                }
                else if (result == -1)
                {
                    Close_CAN_Device(m_devtype, m_devind);
                    m_bOpen = 0;
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "启动设备失败！", messageDialogSetting);
                    return;
                }
            }
            // Reached after a successful open and after any close attempt; the button text and the
            // timer both follow m_bOpen.
            CANSet.Content = (m_bOpen == 1 ? "Close" : "Open");
            timer_Receive_CAN_Data.Enabled = (m_bOpen == 1);

            // Runs after both open and close, but not after any early return on error.
            MainWindow.thisMainWindow.SaveCANChannelDataToFiles.SaveCANChannelDataFilesInit();
        }

        /// <summary>
        /// USBCAN设备打开函数
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public bool Open_CAN_Device(uint deviceType, uint deviceIndex)
        {
            // True only when VCI_OpenDevice returns STATUS.ERR_SUCCESS; the third argument is
            // always passed as 0.
            return (VCI_OpenDevice(deviceType, deviceIndex, 0) == (uint)STATUS.ERR_SUCCESS);
        }

        /// <summary>
        /// USBCAN设备启动函数
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="deviceIndex"></param>
        /// <param name="canChannelIndex"></param>
        /// <param name="canConfig"></param>
        /// <returns></returns>
        public int Start_CAN_Device(uint deviceType, uint deviceIndex, uint canChannelIndex, ref VCI_INIT_CONFIG canConfig)
        {
            // VCI_InitCAN must succeed before VCI_StartCAN is tried. The method returns 1 on
            // success, 0 when init fails (start is then not attempted) and -1 when start fails.
            if (!(VCI_InitCAN(deviceType, deviceIndex, canChannelIndex, ref canConfig) == (uint)STATUS.ERR_SUCCESS))
            {
                return 0;
            }
            if (!(VCI_StartCAN(deviceType, deviceIndex, canChannelIndex) == (uint)STATUS.ERR_SUCCESS))
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// USBCAN设备关闭函数
        /// </summary>
        /// <param name="deviceType"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public bool Close_CAN_Device(uint deviceType, uint deviceIndex)
        {
            MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
            {
                AffirmativeButtonText = "OK",
                ColorScheme = MetroDialogColorScheme.Theme
            };

            // Shows its own error box on failure, so callers that ignore the result still surface
            // it. Keeping m_bOpen correct is left to the callers.
            if (!(VCI_CloseDevice(deviceType, deviceIndex) == (uint)STATUS.ERR_SUCCESS))
            {
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "关闭设备失败！", messageDialogSetting);
                return (false);
            }
            return true;
        }
        
        private void CANReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //  关闭CAN设备
                if (m_bOpen == 1)
                {
                    // Reset closes an open device, enumerates the adapters again and reapplies the
                    // default selections. If closing fails, m_bOpen stays 1 and the timer keeps
                    // running, even though the lists were rebuilt.
                    m_bOpen = (Close_CAN_Device(m_devtype, m_devind) == true ? (uint)0 : (uint)1);
                }
                //  查询本机USBCAN设备数量
                if(CANDeviceID_ComboBox_Init()==true)
                {
                    //  根据查询到的USBCAN设备数量，初始化CAN设备参数选择框
                    CANConfig_Combox_Default();
                }
                CANSet.Content = (m_bOpen == 1 ? "Close" : "Open");
                timer_Receive_CAN_Data.Enabled = (m_bOpen == 1);
            }
            catch(Exception ex)
            {
                // Any exception from closing, enumerating or selecting ends up in this single
                // message box.
                MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
            }
        }

        /// <summary>
        /// （中断函数）主动接受CAN总线上的数据
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        private void Receive_CAN_Data(object o, ElapsedEventArgs e)
        {
            // Asks for up to 1000 frames into m_recobj. The unsigned result is cast to Int32 so it
            // can be compared with STATUS codes; a positive value is used as the frame count.
            Int32 res = (Int32)VCI_Receive(m_devtype, m_devind, m_canind, ref m_recobj[0], 1000, 100);
            // Device-missing branch: shows the message once, then returns on every tick until
            // frames arrive again.
            if (res == (Int32)STATUS.ERR_DEVICENOTEXIST)
            {
                // 检查USB是否掉线
                if (isFirstNotReceive == 0)
                {
                    isFirstNotReceive = 1;

                    MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = "OK",
                        ColorScheme = MetroDialogColorScheme.Theme
                    };

                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", "USB-CAN设备不存在或USB掉线！", messageDialogSetting);

                }
                // Returns without touching isFirstNotReceive again, so it stays 1 until a later
                // tick receives frames.
                return;
            }

            // 读取USBCAN中每帧数据
            else if (res > 0)
            {
                // One timestamp string is shared by the display and the file, so both record the
                // same time for the batch. A result of 0 frames takes neither branch and does
                // nothing.
                string dataNow = System.DateTime.Now.ToLocalTime().ToString();

                // 显示和存储接收到的数据
                MainWindow.thisMainWindow.canDataDisplayControl.CANDataDisplay_AddData(dataNow,m_canind,0,m_recobj, Convert.ToUInt32(res));
                // Display, processing and file saving each read the first res entries of m_recobj,
                // in that order, before the next tick can overwrite them.
                Receive_CAN_Data_Process(m_recobj, Convert.ToUInt32(res));
                MainWindow.thisMainWindow.SaveCANChannelDataToFiles.SaveCANChannelReceiveDataToFile(dataNow,m_canind, 0, m_recobj, Convert.ToUInt32(res), null);

                // A successful read re-arms the device-missing message for the next outage.
                isFirstNotReceive = 0;
            }
        }

        public static string Get_SubSystem_Name_CAN_ID(byte subSystem_CAN_ID)
        {
            // Builds a label from "0x", two lowercase hex digits and a suffix for known addresses.
            // For example 0x60 gives 0x60-EPS and 0x6B gives 0x6b-CAM; an address with no case,
            // such as 0x38, comes back as 0x38 only.
            string targetSubSys_CAN_ID = "0x" + subSystem_CAN_ID.ToString("x2");
            switch (subSystem_CAN_ID)
            {
                case EPS_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-EPS";
                    break;
                case OBC_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-OBC";
                    break;
                case PLA_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-PLA";
                    break;
                case UV_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-UV";
                    break;
                case CAM_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-CAM";
                    break;
                // Both star tracker addresses, 0x18 and 0x19, get the same -STAR suffix.
                case STAR_CAN_Address:
                case D_STAR_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-STAR";
                    break;
                case FW_X_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-FW_X";
                    break;
                case FW_Y_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-FW_Y";
                    break;
                case FW_Z_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-FW_Z";
                    break;
                case FW_SKEW_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-FW_SKEW";
                    break;
                case XBAND_T_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-XBAND_T";
                    break;
                case XBAND_R_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-XBAND_R";
                    break;
                case GS_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-GS";
                    break;
                case OCCU_REC_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-掩星";
                    break;
                case AKS_DEVICE_CAN_Address:
                    targetSubSys_CAN_ID = targetSubSys_CAN_ID + "-艾可萨";
                    break;
            }

            return ((targetSubSys_CAN_ID));

        }

        public static byte GetDeviceCANAddress(byte subSystemID)
        {
            // A subsystem with no case, such as CAM, UXB or MTR, returns 0, which matches none of
            // the addresses defined above.
            byte canAddress = 0;

            switch (subSystemID)
            {
                case SubSystemDataPackage.EPS_ID:
                    canAddress = CANProcess.EPS_CAN_Address;
                    break;
                case SubSystemDataPackage.OBC_ID:
                    canAddress = CANProcess.OBC_CAN_Address;
                    break;
                case SubSystemDataPackage.PLA_ID:
                    canAddress = CANProcess.PLA_CAN_Address;
                    break;
                case SubSystemDataPackage.UV_ID:
                    canAddress = CANProcess.UV_CAN_Address;
                    break;
                case SubSystemDataPackage.STAR_ID:
                    canAddress = CANProcess.STAR_CAN_Address;
                    break;
                case SubSystemDataPackage.FW_X_ID:
                    canAddress = CANProcess.FW_X_CAN_Address;
                    break;
                case SubSystemDataPackage.FW_Y_ID:
                    canAddress = CANProcess.FW_Y_CAN_Address;
                    break;
                case SubSystemDataPackage.FW_Z_ID:
                    canAddress = CANProcess.FW_Z_CAN_Address;
                    break;
                case SubSystemDataPackage.FW_SKEW_ID:
                    canAddress = CANProcess.FW_SKEW_CAN_Address;
                    break;
                case SubSystemDataPackage.XBAND_T_ID:
                    canAddress = CANProcess.XBAND_T_CAN_Address;
                    break;
                case SubSystemDataPackage.XBAND_R_ID:
                    canAddress = CANProcess.XBAND_R_CAN_Address;
                    break;
            }

            return (canAddress);
        }

        public static byte GetCommandTypeCANChannel(byte subSystemID, byte commandCodeID)
        {
            // The result is 0xFF when the subsystem is not listed or its command type is neither
            // telecontrol nor telemetry. A telecontrol command maps to 0x00 and a telemetry
            // command to 0x03.
            byte commandTypeCANChannel = 0xff;
            CommandType theCommandType = CommandType.UnvalidCommand;

            switch (subSystemID)
            {
                case SubSystemDataPackage.EPS_ID:
                    theCommandType = EPSView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.OBC_ID:
                    theCommandType = OBCView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.PLA_ID:
                    theCommandType = PLAView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.UV_ID:
                    theCommandType = UVView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.CAM_ID:
                    theCommandType = CAMView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.STAR_ID:
                    theCommandType = StarTrackerView.GetCommandType(commandCodeID);
                    break;
                // All four flywheel IDs are classified with StarTrackerView.GetCommandType.
                case SubSystemDataPackage.FW_X_ID:
                case SubSystemDataPackage.FW_Y_ID:
                case SubSystemDataPackage.FW_Z_ID:
                case SubSystemDataPackage.FW_SKEW_ID:
                    theCommandType = StarTrackerView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.XBAND_T_ID:
                    theCommandType = XBandView.GetCommandType_XBAND_T(commandCodeID);
                    break;
                case SubSystemDataPackage.XBAND_R_ID:
                    theCommandType = XBandView.GetCommandType_XBAND_R(commandCodeID);
                    break;
                case SubSystemDataPackage.UXB_ID:
                    theCommandType = UXBView.GetCommandType(commandCodeID);
                    break;
                case SubSystemDataPackage.MTR_ID:
                    theCommandType = MTRView.GetCommandType(commandCodeID);
                    break;
            }

            if (theCommandType == CommandType.TelecontrolCommand)
            {
                commandTypeCANChannel = CANProcess.COMMAND_TYPE_TLC;
            }
            else if (theCommandType == CommandType.TelemetryCommand)
            {
                commandTypeCANChannel = CANProcess.COMMAND_TYPE_TLM;
            }

            return (commandTypeCANChannel);
        }


        /// <summary>
        /// 检验USBCAN设备是否已经打开，如果已经打开，返回true；否则返回false
        /// </summary>
        /// <returns></returns>
        public static bool IsCANDeviceOpen()
        {
            // Reads the shared static flag, so it reflects the last open or close done by any
            // instance.
            return (m_bOpen == 1);
        }
    }
}
