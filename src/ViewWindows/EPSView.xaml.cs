/*
 * Runs the EPS panel. Buttons build query frames and send them over CAN. Returned bytes are
 * buffered, cut into frames, checked and decoded into one shared EPSData that the bound controls
 * show. Each query handler bumps a badge counter, frames its command code with
 * Construct_EPS_Send_Command_CAN_Channel and passes the bytes to CANProcess.Send_CAN_Data.
 * Receive_CAN_Data_EPS appends incoming bytes to a queue under a mutex and then calls
 * CAN_Data_Process_EPS, which finds the two head bytes, waits for a complete frame, checks its
 * byte checksum and hands the payload to DataDisplayAndSave_EPS. That method checks the payload
 * length for the command code, decodes the payload into epsData and starts a background thread to
 * write it to a file; static helpers classify command codes and name them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// EPSView.xaml
    /// </summary>
    public partial class EPSView : UserControl
    {
       
        /// <summary>
        /// The mutex is static, so every EPSView instance waits on this one lock even though each
        /// instance has its own queue. It guards each read and change of receive_Queue_CAN_Data_EPS
        /// between the receive path and the parser.
        /// </summary>
        private static Mutex mutex_CAN_Data_Receive = new Mutex();
        /// <summary>
        /// Created in the constructor. Its save methods are the thread entry points started in
        /// DataDisplayAndSave_EPS, and each is handed epsData as the thread argument.
        /// </summary>
        public SaveEPSDecodeDataToFile SaveEpsDecodeData;
        /// <summary>
        /// Single data object behind the whole panel. It is the DataContext of every control set in
        /// DataAndControlBinging_Init and is also what each save thread receives, so one decoded
        /// reply feeds both the display and the saved record.
        /// </summary>
        public EPSData epsData = new EPSData();

        #region 设备指令单端口指令码
        /// <summary>
        /// Query codes run without gaps from 0x01 to 0x0A. GetCommandType relies on that range to
        /// call a code telemetry, so a new query code placed outside it would be classed as
        /// invalid.
        /// </summary>
        public const byte GET_RUN_TIME = 0x01;         //EPS运行时间
        public const byte GET_POWER_INFO = 0x02;
        public const byte GET_BATTERY_INFO = 0x03;
        public const byte GET_ON_CHIP_INFO = 0x04;
        public const byte GET_POWER_SWITCH = 0x05;
        public const byte GET_SOLAR_PANELS_INFO = 0x06;
        public const byte GET_TEMP_MEASURE = 0x07;
        public const byte GET_BCRS_INFO = 0x08;
        public const byte GET_RECEIVE_COMMAND_NUMBER = 0x09;
        public const byte GET_CURRENT_CONTROL_MACHINE = 0x0A;

        /// <summary>
        /// Codes 0x81 to 0x84 form the telecontrol range in GetCommandType. DataDisplayAndSave_EPS
        /// has no case for them, so replies carrying these codes are framed and checked but then
        /// dropped without effect.
        /// </summary>
        public const byte RESET_SYSTEM = 0x81;
        public const byte SET_SWITCH_STATE_5V = 0x82;
        public const byte SET_SWITCH_STATE_12V_HEAT = 0x83;
        public const byte SET_CURRENT_CONTROL_MACHINE = 0x84;
        #endregion
        #region EPS返回数据长度
        /// <summary>
        /// Exact payload sizes in bytes, counting only the data between the command code and the
        /// checksum. DataDisplayAndSave_EPS drops a reply whose payload differs from its size here
        /// by even one byte.
        /// </summary>
        public const byte RUN_TIME_RESPONSE_LENGTH = 4;
        public const byte POWER_INFO_RESPONSE_LENGTH = 84;
        public const byte BATTERY_INFO_RESPONSE_LENGTH = 6;
        public const byte ON_CHIP_INFO_RESPONSE_LENGTH = 4;
        public const byte POWER_SWITCH_RESPONSE_LENGTH = 2;
        public const byte SOLAR_PANELS_INFO_LENGTH = 12;
        public const byte TEMP_MEASURE_LENGTH = 4;
        public const byte BCRS_INFO_RESPONSE_LENGTH = 16;
        public const byte RECEIVE_COMMAND_RESPONSE_LENGTH = 4;
        public const byte CURRENT_CONTROL_MACHINE_RESPONSE_LENGTH = 2;
        #endregion

        /// <summary>
        /// Byte buffer between receiving and parsing. Bytes of a partial frame stay here across
        /// calls until the rest arrives, and the queue is only touched while mutex_CAN_Data_Receive
        /// is held.
        /// </summary>
        Queue<byte> receive_Queue_CAN_Data_EPS = new Queue<byte>();
        #region 构造函数及生成绑定数据
        public EPSView()
        {
            InitializeComponent();
            SaveEpsDecodeData = new SaveEPSDecodeDataToFile();
            DataAndControlBinging_Init();

            // EPSProtocalSelectComboBox takes epsData as its DataContext, so its binding starts
            // from this value.
            epsData.ProtocalSelect = 0x00;
        }

        /// <summary>
        /// Points each listed display control at epsData so that the binding paths declared in the
        /// XAML resolve against it. A control added to the XAML without a line here resolves
        /// against whatever DataContext it inherits instead.
        /// </summary>
        private void DataAndControlBinging_Init()
        {

            EPSRuntimeTextBox.DataContext = epsData;
            //channel
            Voltage5V1_TextBox.DataContext = epsData;
            Current5V1_TextBox.DataContext = epsData;
            Temperature5V1_TextBox.DataContext = epsData;
            Voltage5V2_TextBox.DataContext = epsData;
            Current5V2_TextBox.DataContext = epsData;
            Temperature5V2_TextBox.DataContext = epsData;
            Voltage5V3_TextBox.DataContext = epsData;
            Current5V3_TextBox.DataContext = epsData;
            Temperature5V3_TextBox.DataContext = epsData;
            Voltage5V4_TextBox.DataContext = epsData;
            Current5V4_TextBox.DataContext = epsData;
            Temperature5V4_TextBox.DataContext = epsData;
            Voltage5V5_TextBox.DataContext = epsData;
            Current5V5_TextBox.DataContext = epsData;
            Temperature5V5_TextBox.DataContext = epsData;
            Voltage5V6_TextBox.DataContext = epsData;
            Current5V6_TextBox.DataContext = epsData;
            Temperature5V6_TextBox.DataContext = epsData;
            Voltage5VHeat_TextBox.DataContext = epsData;
            Current5VHeat_TextBox.DataContext = epsData;
            Temperature5VHeat_TextBox.DataContext = epsData;
            Voltage5V4A_1_TextBox.DataContext = epsData;
            Current5V4A_1_TextBox.DataContext = epsData;
            Temperature5V4A_1_TextBox.DataContext = epsData;
            Voltage5V4A_2_TextBox.DataContext = epsData;
            Current5V4A_2_TextBox.DataContext = epsData;
            Temperature5V4A_2_TextBox.DataContext = epsData;
            Voltage12V1_TextBox.DataContext = epsData;
            Current12V1_TextBox.DataContext = epsData;
            Temperature12V1_TextBox.DataContext = epsData;
            Voltage12V2_TextBox.DataContext = epsData;
            Current12V2_TextBox.DataContext = epsData;
            Temperature12V2_TextBox.DataContext = epsData;
            Voltage12V3_TextBox.DataContext = epsData;
            Current12V3_TextBox.DataContext = epsData;
            Temperature12V3_TextBox.DataContext = epsData;
            Voltage12V4_TextBox.DataContext = epsData;
            Current12V4_TextBox.DataContext = epsData;
            Temperature12V4_TextBox.DataContext = epsData;
            VoltageVBUS_TextBox.DataContext = epsData;
            CurrentVBUS_TextBox.DataContext = epsData;
            TemperatureVBUS_TextBox.DataContext = epsData;
            //battery
            VoltageHigh_TextBox.DataContext = epsData;
            VoltageLow_TextBox.DataContext = epsData;
            CurrentBattery_TextBox.DataContext = epsData;
            TemperatureBattery_TextBox.DataContext = epsData;
            //onchip
            VoltageONChip_TextBox.DataContext = epsData;
            TemperatureOnChip_TextBox.DataContext = epsData;
            //switchstate
            SwitchState_5V1.DataContext = epsData;
            SwitchState_5V3.DataContext = epsData;
            SwitchState_5V4.DataContext = epsData;
            SwitchState_5V5.DataContext = epsData;
            SwitchState_5V2.DataContext = epsData;
            SwitchState_5V6.DataContext = epsData;
            SwitchState_12V1.DataContext = epsData;
            SwitchState_12V2.DataContext = epsData;
            SwitchState_12V3.DataContext = epsData;
            SwitchState_12V4.DataContext = epsData;
            SwitchState_5VHeat.DataContext = epsData;
            SwitchState_VBUS.DataContext = epsData;
            SwitchState_5V4A_1.DataContext = epsData;
            SwitchState_5V4A_2.DataContext = epsData;
            //solarpanel
            VoltageSolarPanel1_TextBox.DataContext = epsData;
            CurrentSolarPanel1_TextBox.DataContext = epsData;
            TemperatureSolarPanel1_TextBox.DataContext = epsData;
            VoltageSolarPanel2_TextBox.DataContext = epsData;
            CurrentSolarPanel2_TextBox.DataContext = epsData;
            TemperatureSolarPanel2_TextBox.DataContext = epsData;
            //tempmeasure
            Temperature_Mear1_TextBox.DataContext = epsData;
            Temperature_Mear2_TextBox.DataContext = epsData;
            //receivestatenumber
            Telemetry_CMD_Number_TextBox.DataContext = epsData;
            Telecontrol_CMD_Number_TextBox.DataContext = epsData;
            //current_control_state
            Current_Control_State_TextBox.DataContext=epsData;
            //bcrs
            VoltageBCRA_TextBox.DataContext = epsData;
            CurrentBCRA_TextBox.DataContext = epsData;
            TemperatureBCRA_TextBox.DataContext = epsData;
            WorkmodeBCRA_TextBox.DataContext = epsData;
            VoltageConfigBCRA_TextBox.DataContext = epsData;

            VoltageBCRB_TextBox.DataContext = epsData;
            CurrentBCRB_TextBox.DataContext = epsData;
            TemperatureBCRB_TextBox.DataContext = epsData;
            WorkmodeBCRB_TextBox.DataContext = epsData;
            VoltageConfigBCRB_TextBox.DataContext = epsData;
            EPSProtocalSelectComboBox.DataContext = epsData;
        }
        #endregion End
        /// <summary>
        /// Counts sends on a badge. A null or empty badge counts as 0, and any other value must
        /// parse as an integer or int.Parse throws. Values 1 to 99 are shown; reaching 100 stores
        /// null instead, so the count restarts. Example: badge 99 becomes null, then the next call
        /// turns null into 0 and shows 1.
        /// </summary>
        private void BadgeControl_Count(MahApps.Metro.Controls.Badged badgedControl)
        {
            if (badgedControl.Badge == null || Equals(badgedControl.Badge, "")) badgedControl.Badge = 0;

            var len = int.Parse(badgedControl.Badge.ToString()) + 1;
            badgedControl.Badge = ((len < 100) ? len : (object)null);
        }

        #region 获得数据
        #region 获取EPS运行时间
        /// <summary>
        /// 获取EPS运行时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_RunTime_Click(object sender, RoutedEventArgs e)
        {
            // Only this handler queues its badge update to the dispatcher with BeginInvoke. The
            // update runs later, so the frame below may go out before the badge changes; the other
            // handlers update their badge directly.
            this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    BadgeControl_Count(this.RunTimeBadge);
                }));


            // Placeholder only; the construct call replaces it with a new array of the frame's
            // exact size.
            byte[] sendCommandData = new byte[] { };
            // With no payload the frame is 6 bytes: two head bytes, length field 0x00 0x02, code
            // 0x01, and checksum 0x01, which is the code alone.
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_RUN_TIME, null, 0, ref sendCommandData);

            // Every EPS request goes out through Send_CAN_Data with the same two leading
            // arguments; the last argument is the descriptive label sent with the frame.
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取运行时间");
        }
        #endregion
        #region 获取电源通道信息
        /// <summary>
        /// 获取电源通道信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_ChannelPower_Click(object sender, RoutedEventArgs e)
        {
            // From here on, handlers update their badge on the calling thread and send the same
            // data-less 6-byte frame, differing only in code, badge and label.
            BadgeControl_Count(this.Power_Channel_Badge);

            byte[] sendCommandData = new byte[] { };
            // A reply to this query must carry 84 payload bytes, which makes its length field 86
            // and the whole frame 90 bytes.
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_POWER_INFO, null, 0, ref sendCommandData);

            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取电源通道信息");
        }
        #endregion
        #region 获取电池组信息
        /// <summary>
        /// 获取电池组信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_BatteryPower_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Power_Battery_Badge);
            byte[] sendCommandData = new byte[] { };
            // A battery reply must carry 6 payload bytes, giving a length field of 8 and a 12-byte
            // frame.
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_BATTERY_INFO, null, 0, ref sendCommandData);

            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取电池组信息");
        }
        #endregion
        #region 获取片内信息
        /// <summary>
        /// 获取片内信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Get_ONChipPower_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Power_OnChip_Badge);

            byte[] sendCommandData = new byte[] { };
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_ON_CHIP_INFO, null, 0, ref sendCommandData);

            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取片内信息");
        }
        #endregion
        #region 获取帆板组信息
        private void Get_SolarPanelPower_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Power_SolarPanel_Badge);
            byte[] sendCommandData = new byte[] { };
            // A solar panel reply must carry 12 payload bytes, giving a length field of 14 and an
            // 18-byte frame.
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_SOLAR_PANELS_INFO, null, 0, ref sendCommandData);
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取帆板组信息");
        }
        #endregion
        #region 获取测温节点信息
        private void Get_MeasureTemp_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Power_MeasureTemp_Badge);
            byte[] sendCommandData = new byte[] { };
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_TEMP_MEASURE, null, 0, ref sendCommandData);
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取测温节点信息");
        }
        #endregion
        #region 获取电源开关信息
        private void Get_SwtichState_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.SwtichState_Badge);
            byte[] sendCommandData = new byte[] { };
            // A switch state reply carries only 2 payload bytes, giving a length field of 4 and an
            // 8-byte frame.
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_POWER_SWITCH, null, 0, ref sendCommandData);
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取电源开关信息");
        }

        #endregion
        #region 获取接收到的指令数
        private void Get_Receive_CMD_Number_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Receive_Command_Number_Badge);
            byte[] sendCommandData = new byte[] { };
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_RECEIVE_COMMAND_NUMBER, null, 0, ref sendCommandData);
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取接收到的指令数");
        }

        private void Get_Current_Control_State_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Current_Control_State_Badge);
            var sendCommandData = new byte[] { };
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_CURRENT_CONTROL_MACHINE, null, 0, ref sendCommandData);
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取当前控制机状态");
        }

        #endregion
        #region 获取BCRS工作配置信息
        private void Get_BCRs_Info_Click(object sender, RoutedEventArgs e)
        {
            BadgeControl_Count(this.Get_BCRs_Info_Badge);
            byte[] sendCommandData = new byte[] { };
            // A BCRS reply must carry 16 payload bytes, giving a length field of 18 and a 22-byte
            // frame.
            uint commandLength = Construct_EPS_Send_Command_CAN_Channel(GET_BCRS_INFO, null, 0, ref sendCommandData);
            CANProcess.Send_CAN_Data(0x03, 0x60, sendCommandData, commandLength, "EPS-获取BCRS信息");
        }
        #endregion
        #endregion End
        /// <summary>
        /// 符合通用CAN总线协议的指令包，含起始符，数据域长度、指令码，校验和
        /// </summary>
        /// <param name="commandCode"></param>
        /// <param name="commandDataBytes"></param>
        /// <param name="commandDataLength"></param>
        /// <param name="sendCommandBytes"></param>
        /// <returns></returns>
        public static uint Construct_EPS_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes, uint commandDataLength, ref byte[] sendCommandBytes)
        {
            // Frame size is the payload plus 6: two head bytes, two length bytes, one command code
            // and one checksum byte. Example: 3 data bytes give 9 bytes in total.
            uint commandLength = commandDataLength + 2 + 2 + 1 + 1;
            sendCommandBytes = new byte[commandLength];

            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];

            // The length field counts what follows it, namely code, payload and checksum, and is
            // written high byte first; the parser reads it back the same way. For 3 data bytes,
            // commandLength 9 gives 0x00 0x05.
            sendCommandBytes[2] = (byte)((commandLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((commandLength - 4) & 0xFF);

            sendCommandBytes[4] = commandCode;

            // The sum is held in a byte, so the running total of code and data wraps modulo 256.
            // Example: code 0x84 plus data 0x90 gives 0x14.
            var calculateCheckNumber = commandCode;
            // The payload is copied after the code, starting at offset 5, and summed in the same
            // pass; with no data the checksum equals the command code.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (var i = 0; i < commandDataLength; i++)
                {
                    calculateCheckNumber += commandDataBytes[i];
                    sendCommandBytes[5 + i] = commandDataBytes[i];
                }
            }
            // The checksum always takes the last byte, right after the payload.
            sendCommandBytes[commandLength - 1] = calculateCheckNumber;
            return commandLength;
        }


        #region 接收数据
        /// <summary>
        /// 可用来处理 Ethernet 数据，串口数据  等
        /// </summary>
        /// <param name="receiveBytes">总线返回数据包</param>
        /// <param name="receiveLength"></param>
        public void Receive_CAN_Data_EPS(byte[] receiveBytes, uint receiveLength)
        {
            // The lock is held for the whole enqueue loop, so a snapshot taken by the parser
            // contains either none or all of this chunk.
            mutex_CAN_Data_Receive.WaitOne();
            for (var i = 0; i < receiveLength; i++)
            {
                receive_Queue_CAN_Data_EPS.Enqueue(receiveBytes[i]);
            }
            mutex_CAN_Data_Receive.ReleaseMutex();

            // Parsing runs on the caller's thread after the lock is released. CANProcess skips a
            // receive tick while the previous one runs, so one parse runs at a time.
            CAN_Data_Process_EPS();
        }

        /// <summary>
        /// 解析总线返回的数据包，转为常规格式数据 ， 存储至文件，显示到界面上
        /// </summary>
        public void CAN_Data_Process_EPS()
        {
            // Works on a copy of the queue and removes bytes from the live queue as it decides on
            // them. It loops until fewer than 6 bytes remain or the frame at the front is still
            // incomplete. An exception ends this pass and its message is shown in a dialog.
            try
            {
                uint queue_EPS_Length = 0;
                mutex_CAN_Data_Receive.WaitOne();
                queue_EPS_Length = (uint)receive_Queue_CAN_Data_EPS.Count;
                mutex_CAN_Data_Receive.ReleaseMutex();

                // Six bytes is the smallest frame, with head, length, code and checksum but no
                // payload, so fewer bytes cannot hold a complete frame.
                while (queue_EPS_Length >= 4 + 2)
                {
                    mutex_CAN_Data_Receive.WaitOne();
                    // Parsing reads this copy while removals go to the live queue, which keeps
                    // each lock short. The copy is retaken on every iteration so that it starts at
                    // the current front of the queue.
                    byte[] queue_to_array = receive_Queue_CAN_Data_EPS.ToArray();
                    mutex_CAN_Data_Receive.ReleaseMutex();

                    // Search for a head: a byte that cannot begin one is dropped, one per
                    // iteration, until the front matches the first head byte.
                    if (queue_to_array[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                    {
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data_EPS.Dequeue();
                        queue_EPS_Length = (uint)receive_Queue_CAN_Data_EPS.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else if (queue_to_array[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
                    {
                        // First byte matched but the second did not, so the first is dropped, and
                        // the second too unless it can start a head.
                        mutex_CAN_Data_Receive.WaitOne();
                        receive_Queue_CAN_Data_EPS.Dequeue();
                        if (queue_to_array[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
                            receive_Queue_CAN_Data_EPS.Dequeue();

                        queue_EPS_Length = (uint)receive_Queue_CAN_Data_EPS.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }
                    else
                    {
                        // The length field is read big-endian, as
                        // Construct_EPS_Send_Command_CAN_Channel writes it, and counts code,
                        // payload and checksum.
                        var validLength = ((uint)queue_to_array[2] << 8) | queue_to_array[3];
                        // A length under 2 cannot cover even the code and checksum. Only the first
                        // head byte is dropped, so the scan restarts at the next byte in case a
                        // real head follows.
                        if (validLength < 2)
                        {
                            mutex_CAN_Data_Receive.WaitOne();
                            receive_Queue_CAN_Data_EPS.Dequeue();
                            queue_EPS_Length = (uint)receive_Queue_CAN_Data_EPS.Count;
                            mutex_CAN_Data_Receive.ReleaseMutex();
                            continue;
                        }
                        // The frame is not fully buffered yet, so the loop stops and leaves every
                        // byte queued; the next call resumes at this same head. Example: a length
                        // field of 6 needs 10 bytes in the queue.
                        if (validLength + 4 > queue_EPS_Length)
                        {
                            break;
                        }

                        // The code sits right after the head and length field, at offset 4, and
                        // the payload follows from offset 5.
                        var commandCodeByte = queue_to_array[4];

                        var calculateCheckNumber = commandCodeByte;
                        // Sum is kept in a byte, so it wraps modulo 256 to match the single
                        // checksum byte written by Construct_EPS_Send_Command_CAN_Channel. A
                        // validLength below 2 was already skipped above.
                        for (int i = 0; i < validLength - 2; i++) calculateCheckNumber += queue_to_array[5 + i];

                        // The checksum lies at offset validLength + 3, the frame's last byte.
                        // Example: a length field of 6 puts the payload at offsets 5 to 8 and the
                        // checksum at 9, which is the 10-byte frame of a run-time reply.
                        if (calculateCheckNumber == queue_to_array[validLength + 3])
                        {
                            // The payload leaves out code and checksum, so its size is validLength
                            // - 2. A length of exactly 2 gives an empty payload, which every case
                            // in DataDisplayAndSave_EPS then rejects on length.
                            var commandValidDataByte = new byte[validLength - 2];
                            Array.Copy(queue_to_array, 5, commandValidDataByte, 0, validLength - 2);
                            DataDisplayAndSave_EPS(commandCodeByte, commandValidDataByte, validLength - 2);
                        }

                        // The whole frame is removed whether or not the checksum matched. A frame
                        // that fails the checksum is discarded without notice, and parsing
                        // continues with the bytes after it.
                        mutex_CAN_Data_Receive.WaitOne();
                        for (int i = 0; i < validLength + 4; i++) receive_Queue_CAN_Data_EPS.Dequeue();
                        queue_EPS_Length = (uint)receive_Queue_CAN_Data_EPS.Count;
                        mutex_CAN_Data_Receive.ReleaseMutex();
                    }

                }
            }
            catch (Exception err)
            {
                // The dialog has an OK button and uses the app theme. It is opened through the
                // static MainWindow.thisMainWindow, so that instance must exist when parsing
                // fails.
                var settings = new MetroDialogSettings() { AffirmativeButtonText = "OK", ColorScheme = MetroDialogColorScheme.Theme };
                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", err.Message, settings);
            }

        }
        #endregion
        /// <summary>
        /// 获取数据，在界面上显示，存储至文件
        /// </summary>
        /// <param name="commandCodeByte"></param>
        /// <param name="commandValidData"></param>
        /// <param name="dataLength"></param>
        private void DataDisplayAndSave_EPS(byte commandCodeByte, byte[] commandValidData, uint dataLength)
        {
            // Each case first requires the payload to be exactly its expected size and returns
            // otherwise, so a reply of the wrong size changes neither the display nor the file.
            // Codes with no case, including the telecontrol codes 0x81 to 0x84, fall through with
            // no effect.
            switch (commandCodeByte)
            {
                #region EPS遥测数据返回
                case GET_RUN_TIME:
                    if (!(dataLength == RUN_TIME_RESPONSE_LENGTH)) return;
                    //非法时间没法提示

                    var timeString = (uint)commandValidData[0] + "天" + (uint)commandValidData[1] + "时";
                    // Together with the line above, the four payload bytes are read as days,
                    // hours, minutes and seconds, each printed as its plain decimal value.
                    // Example: bytes 1, 2, 3, 4 give 1天2时3分4秒.
                    timeString += (uint)commandValidData[2] + "分" + (uint)commandValidData[3] + "秒";
                    epsData.RunTime = timeString;

                    // IsBackground lets the process exit without waiting for this thread. A new
                    // save thread is started for every accepted reply, with epsData as its
                    // argument.
                    var SaveEPS_DataToFile_Thread = new Thread(SaveEpsDecodeData.SaveEPSRunTimeToFile) { IsBackground = true };
                    SaveEPS_DataToFile_Thread.Start(epsData);
                    break;

                case GET_POWER_INFO:
                    if (!(dataLength == POWER_INFO_RESPONSE_LENGTH)) return;

                    // Turning the 84 bytes into channel fields is done inside EPSData; this method
                    // only guards the length and starts the save.
                    epsData.Calculate_AllChannel_Info(commandValidData);

                    var SaveEPS_AllChannelToFile = new Thread(SaveEpsDecodeData.SaveEPSAllChannelToFile) { IsBackground = true };
                    SaveEPS_AllChannelToFile.Start(epsData);

                    break;

                case GET_BATTERY_INFO:
                    if (!(dataLength == BATTERY_INFO_RESPONSE_LENGTH)) return;

                    epsData.Calculate_Battery_Info(commandValidData);

                    var SaveEPS_BatteryInfoToFile = new Thread(SaveEpsDecodeData.SaveEPSBatteryInfoToFile) { IsBackground = true };
                    SaveEPS_BatteryInfoToFile.Start(epsData);

                    break;

                case GET_ON_CHIP_INFO:
                    if (!(dataLength == ON_CHIP_INFO_RESPONSE_LENGTH)) return;

                    epsData.Calculate_ONChip_Info(commandValidData);
                    var SaveEPS_OnChipInfoToFile = new Thread(SaveEpsDecodeData.SaveEPSOnChipToFile) { IsBackground = true };
                    SaveEPS_OnChipInfoToFile.Start(epsData);
                    break;

                case GET_POWER_SWITCH:
                    if (!(dataLength == POWER_SWITCH_RESPONSE_LENGTH)) return;
                    // Switch states follow the same pattern: exact length check, decode into
                    // epsData, then save on a background thread.
                    epsData.Calculate_Power_Switch_Info(commandValidData);

                    var SaveEPS_PowerSwitchStateToFile = new Thread(SaveEpsDecodeData.SaveEPSPowerSwitchStateToFile) { IsBackground = true };
                    SaveEPS_PowerSwitchStateToFile.Start(epsData);
                    break;

                case GET_SOLAR_PANELS_INFO:
                    if (!(dataLength == SOLAR_PANELS_INFO_LENGTH)) return;

                    epsData.Calculate_Solar_Panels_Info(commandValidData);
                    var SaveEPS_SolarPanalToFile = new Thread(SaveEpsDecodeData.SaveEPSSolarPanalToFile) { IsBackground = true };
                    SaveEPS_SolarPanalToFile.Start(epsData);
                    break;

                case GET_TEMP_MEASURE:
                    if (!(dataLength == TEMP_MEASURE_LENGTH)) return;

                    epsData.Calculate_Temp_Measure_Info(commandValidData);
                    var SaveEPS_TempMeasureToFile = new Thread(SaveEpsDecodeData.SaveEPSMeasureTempToFile) { IsBackground = true };
                    SaveEPS_TempMeasureToFile.Start(epsData);
                    break;

                case GET_RECEIVE_COMMAND_NUMBER:
                    if (!(dataLength == RECEIVE_COMMAND_RESPONSE_LENGTH)) return;
                    epsData.Calculate_Receive_Command_Number(commandValidData);

                    var SaveEPS_ReceiveCommandNumberToFile = new Thread(SaveEpsDecodeData.SaveEPSReceiveCommandNumberToFile) { IsBackground = true };
                    SaveEPS_ReceiveCommandNumberToFile.Start(epsData);
                    break;

                case GET_CURRENT_CONTROL_MACHINE:
                    if (!(dataLength == CURRENT_CONTROL_MACHINE_RESPONSE_LENGTH)) return;

                    // A control machine reply sets the state shown in
                    // Current_Control_State_TextBox through epsData before its save thread starts.
                    epsData.Calculate_Current_Control_State(commandValidData);

                    var SaveEPS_CurrentControlStateToFile = new Thread(SaveEpsDecodeData.SaveEPSCurrentControlStateToFile) { IsBackground = true };
                    SaveEPS_CurrentControlStateToFile.Start(epsData);
                    break;

                case GET_BCRS_INFO:
                    if (!(dataLength == BCRS_INFO_RESPONSE_LENGTH)) return;
                    epsData.Calculate_BCRS_Info(commandValidData);

                    var SaveEPS_BcrsToFile = new Thread(SaveEpsDecodeData.SaveBCRsInfoToFile) { IsBackground = true };
                    SaveEPS_BcrsToFile.Start(epsData);
                    break;
                    #endregion
            }

        }

        /// <summary>
        /// 查询设备指令类型
        /// </summary>
        /// <param name="commandCode"></param>
        /// <returns></returns>
        public static CommandType GetCommandType(byte commandCode)
        {
            // The default is UnvalidCommand, which is what 0x00, 0x0B to 0x80, and 0x85 upward
            // return. Example: 0x08 is telemetry, 0x83 is telecontrol, and 0x0B is invalid.
            var queryCommandType = CommandType.UnvalidCommand;

            //判断指令类型
            if (commandCode >= GET_RUN_TIME && commandCode <= GET_CURRENT_CONTROL_MACHINE)
            {
                queryCommandType = CommandType.TelemetryCommand;
            }
            else if (commandCode >= RESET_SYSTEM && commandCode <= SET_CURRENT_CONTROL_MACHINE)
            {
                queryCommandType = CommandType.TelecontrolCommand;
            }
            return queryCommandType;
        }

        /// <summary>
        /// Returns the display name for a code, or an empty string for any code not listed. All 14
        /// command codes defined above have a case.
        /// </summary>
        public static string GetEPSCommandNameString(byte commandCodeID)
        {
            var commandCodeString = "";
            switch (commandCodeID)
            {
                case GET_RUN_TIME:
                    commandCodeString = "获取EPS运行时间";
                    break;
                case GET_POWER_INFO:
                    commandCodeString = "获取电源通道信息";
                    break;
                case GET_BATTERY_INFO:
                    commandCodeString = "获取电池组信息";
                    break;
                case GET_ON_CHIP_INFO:
                    commandCodeString = "获取片内信息";
                    break;
                case GET_POWER_SWITCH:
                    commandCodeString = "获取电源开关信息";
                    break;
                case GET_SOLAR_PANELS_INFO:
                    commandCodeString = "获取帆板组信息";
                    break;
                case GET_TEMP_MEASURE:
                    commandCodeString = "获取测温节点信息";
                    break;
                case GET_BCRS_INFO:
                    commandCodeString = "获取BCRs信息";
                    break;
                case GET_RECEIVE_COMMAND_NUMBER:
                    commandCodeString = "获取接收到的指令数";
                    break;
                case GET_CURRENT_CONTROL_MACHINE:
                    commandCodeString = "获取当前的控制状态";
                    break;
                case RESET_SYSTEM:
                    commandCodeString = "复位EPS";
                    break;
                case SET_SWITCH_STATE_5V:
                    commandCodeString = "设置5V通道开关状态";
                    break;
                case SET_SWITCH_STATE_12V_HEAT:
                    commandCodeString = "设置12V及加热通道开关状态";
                    break;
                case SET_CURRENT_CONTROL_MACHINE:
                    commandCodeString = "设置当前的控制主机";
                    break;
                default:
                    break;
            }
            return commandCodeString;
        }
    }
}
