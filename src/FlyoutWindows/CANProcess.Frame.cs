/*
 * Builds, sends, splits by sender and formats CAN frames. Send_CAN_Frames cuts outgoing data into
 * 8-byte extended frames with IDs from Make_CAN_ID and transmits them under a static lock. It then
 * passes the same frames and one timestamp to the display control and to the file saver.
 * Receive_CAN_Data_Process joins the payload bytes of incoming frames per source address and hands
 * each block to that subsystem's view. Get_CAN_Frame_Display turns one frame into the text columns
 * written in the saved rows.
 */
using System;
using System.Collections.Generic;
using ALMENEX.ViewWindows;

namespace ALMENEX.FlyoutWindows
{
    /// <summary>
    /// 遥测遥控消息的目的地址
    /// </summary>
    public static class MsgIDType
    {
        /// <summary>
        /// The values are CAN addresses themselves, so they can be passed straight to the send
        /// methods as targetAddress.
        /// </summary>
        public const byte OCCU_REC = CANProcess.OCCU_REC_CAN_Address;
        public const byte MTR = CANProcess.MTR_CAN_Address;
    }

    /// <summary>
    /// CAN数据的发送、接收分发、显示与存储
    /// CAN ID（扩展帧，29位）：bit26-28 指令类型，bit16-23 源地址，bit8-15 目的地址，bit0-7 帧序号
    /// </summary>
    public partial class CANProcess
    {
        /// <summary>
        /// USBCAN接口函数返回值：1 成功，-1 设备不存在或USB掉线
        /// </summary>
        public enum STATUS
        {
            ERR_SUCCESS = 1,
            ERR_DEVICENOTEXIST = -1
        }

        // 艾可萨设备的指令类型与地址
        public enum SendCmdSignType { IXDARIA_Clamp = COMMAND_TYPE_TLM }
        public enum CMD_SUB_ADDR { COMMAND = AKS_DEVICE_CAN_Address }
        /// <summary>
        /// Each member carries a command-type constant, so casting it to uint gives the commandType
        /// argument that Make_CAN_ID and the send methods expect.
        /// </summary>
        public enum SendDataType
        {
            RealTimeControlCommand2Module = COMMAND_TYPE_TLC,
            DownloadModuleCommandToSatellite = COMMAND_TYPE_TLM,
            InjectDataToModule = COMMAND_TYPE_UPDATE
        }
        public const byte SYSTEM_WORKING_MODE_CODE = AKS_DEVICE_CAN_Address;

        /// <summary>
        /// commandType is cut to 3 bits and the other fields to 8, so bits 24-25 stay zero and
        /// larger values wrap. Example: type 2, source 0x10, target 0x20, frame 3 gives 0x08000000
        /// | 0x100000 | 0x2000 | 3 = 0x08102003.
        /// </summary>
        public static uint Make_CAN_ID(uint commandType, uint sourceAddress, uint targetAddress, uint frameNumber)
        {
            return ((commandType & 0x07) << 26) | ((sourceAddress & 0xFF) << 16) | ((targetAddress & 0xFF) << 8) | (frameNumber & 0xFF);
        }

        public static byte Get_Source_CAN_Address(uint canID)
        {
            // The byte cast keeps only bits 16-23 and drops the command type above them;
            // 0x08102003 gives 0x10.
            return (byte)(canID >> 16);
        }

        public static byte Get_Target_CAN_Address(uint canID)
        {
            // The byte cast keeps only bits 8-15; 0x08102003 gives 0x20.
            return (byte)(canID >> 8);
        }

        /// <summary>
        /// 发送数据：按8字节分帧，每帧的帧序号递增
        /// </summary>
        public static void Send_CAN_Data(uint commandType, uint targetAddress, byte[] sendData, uint sendLength, string commandName)
        {
            Send_CAN_Frames(commandType, targetAddress, sendData, sendLength, commandName, false);
        }

        /// <summary>
        /// 发送数据：按8字节分帧，各帧使用同一个CAN ID（帧序号由调用者写在每帧首字节）
        /// </summary>
        public static void Send_CAN_Data_Same_ID(uint commandType, uint targetAddress, byte[] sendData, uint sendLength, string commandName)
        {
            Send_CAN_Frames(commandType, targetAddress, sendData, sendLength, commandName, true);
        }

        private static unsafe void Send_CAN_Frames(uint commandType, uint targetAddress, byte[] sendData, uint sendLength, string commandName, bool sameID)
        {
            // Nothing is sent, displayed or saved when the device is closed or the length is zero.
            if (!IsCANDeviceOpen() || sendLength == 0)
            {
                return;
            }
            // Rounds up: 20 bytes give 3 frames carrying 8, 8 and 4 bytes. sendLength must not
            // exceed sendData.Length, or the copy loop throws IndexOutOfRangeException.
            uint frameCount = (sendLength + 7) / 8;
            VCI_CAN_OBJ[] sendObjects = new VCI_CAN_OBJ[frameCount];
            for (uint i = 0; i < frameCount; i++)
            {
                // Without sameID the frame number is the index i, which Make_CAN_ID cuts to 8
                // bits, so numbering restarts at 0 after 256 frames. With sameID, every frame gets
                // number 0.
                sendObjects[i].ID = Make_CAN_ID(commandType, current_Source_CAN_Address, targetAddress, sameID ? 0 : i);
                sendObjects[i].ExternFlag = 1;
                // i is below frameCount, so sendLength - i * 8 is at least 1 and the unsigned
                // subtraction cannot wrap.
                sendObjects[i].DataLen = (byte)Math.Min(8, sendLength - i * 8);
                for (int j = 0; j < sendObjects[i].DataLen; j++)
                {
                    sendObjects[i].Data[j] = sendData[i * 8 + j];
                }
            }
            // 定时器线程与界面线程都会发送，同一时刻只允许一次发送
            lock (sendObjectsLock)
            {
                // The native call gets a reference to the first element plus the frame count, so
                // it reads all frames as one contiguous array.
                VCI_Transmit(m_devtype, m_devind, m_canind, ref sendObjects[0], frameCount);
            }

            // One timestamp string is shared by the display entry and the saved rows, so the two
            // match.
            string dataNow = DateTime.Now.ToLocalTime().ToString();
            MainWindow.thisMainWindow.canDataDisplayControl.CANDataDisplay_AddData(dataNow, m_canind, 1, sendObjects, frameCount);
            MainWindow.thisMainWindow.SaveCANChannelDataToFiles.SaveCANChannelSendDataToFile(dataNow, m_canind, 1, sendObjects, frameCount, commandName);
        }

        /// <summary>
        /// Because the lock object is static, it serializes calls to VCI_Transmit from every thread
        /// and every instance.
        /// </summary>
        private static readonly object sendObjectsLock = new object();

        /// <summary>
        /// 按源地址把接收到的各帧数据（不含CAN帧头）依次拼接，交给该地址的分系统视图
        /// </summary>
        public unsafe void Receive_CAN_Data_Process(VCI_CAN_OBJ[] receiveObjects, uint objectLength)
        {
            // The list records addresses in the order they first appear, so subsystems are served
            // in arrival order, while the dictionary gathers each address's bytes.
            List<byte> sourceAddresses = new List<byte>();
            Dictionary<byte, List<byte>> receiveBytes = new Dictionary<byte, List<byte>>();
            for (uint i = 0; i < objectLength; i++)
            {
                byte sourceAddress = Get_Source_CAN_Address(receiveObjects[i].ID);
                if (!receiveBytes.ContainsKey(sourceAddress))
                {
                    sourceAddresses.Add(sourceAddress);
                    receiveBytes[sourceAddress] = new List<byte>();
                }
                // Bytes are appended in array order and at most 8 per frame even if DataLen says
                // more; the frame number in the ID is not used to reorder them. Two frames from
                // one address with 8 and 3 data bytes give one 11-byte block.
                for (int j = 0; j < receiveObjects[i].DataLen && j < 8; j++)
                {
                    receiveBytes[sourceAddress].Add(receiveObjects[i].Data[j]);
                }
            }

            MainWindow mainWindow = MainWindow.thisMainWindow;
            foreach (byte sourceAddress in sourceAddresses)
            {
                byte[] bytes = receiveBytes[sourceAddress].ToArray();
                uint length = (uint)bytes.Length;
                // Addresses without a case here are dropped without notice.
                switch (sourceAddress)
                {
                    case OBC_CAN_Address:
                        mainWindow.ObcViewControl.Receive_CAN_Data_OBC(bytes, length);
                        break;
                    case EPS_CAN_Address:
                        mainWindow.EpsViewControl.Receive_CAN_Data_EPS(bytes, length);
                        break;
                    case PLA_CAN_Address:
                        mainWindow.PlaViewControl.Receive_CAN_Data_PLA(bytes, length);
                        break;
                    case UV_CAN_Address:
                        mainWindow.UvViewControl.Receive_CAN_Data_UV(bytes, length);
                        break;
                    case STAR_CAN_Address:
                        mainWindow.StarViewControl.Receive_CAN_Data_STAR(bytes, length);
                        break;
                    case D_STAR_CAN_Address:
                        mainWindow.D_StarViewControl.Receive_CAN_Data(bytes, length);
                        break;
                    case CAM_CAN_Address:
                        mainWindow.CAMViewControl.Receive_CAN_Data_CAM(bytes, length);
                        break;
                    case FW_X_CAN_Address:
                        mainWindow.Fw1ViewControl.Receive_CAN_Data_FW(bytes, length);
                        break;
                    case FW_Y_CAN_Address:
                        mainWindow.Fw2ViewControl.Receive_CAN_Data_FW(bytes, length);
                        break;
                    case FW_Z_CAN_Address:
                        mainWindow.Fw3ViewControl.Receive_CAN_Data_FW(bytes, length);
                        break;
                    case FW_SKEW_CAN_Address:
                        mainWindow.Fw4ViewControl.Receive_CAN_Data_FW(bytes, length);
                        break;
                    case XBAND_T_CAN_Address:
                        // UXB与X频段发射机共用0x5C
                        mainWindow.XBandViewControl.Receive_CAN_Data_XBAND(bytes, length, sourceAddress);
                        mainWindow.UXBViewControl.Receive_CAN_Data_UXB(bytes, length);
                        break;
                    case XBAND_R_CAN_Address:
                        mainWindow.XBandViewControl.Receive_CAN_Data_XBAND(bytes, length, sourceAddress);
                        break;
                    case MTR_CAN_Address:
                        mainWindow.MTRViewControl.Receive_CAN_Data_MTR(bytes, length);
                        break;
                    case OCCU_REC_CAN_Address:
                        // OCCU_REC data goes to two views: one held by the MainWindow instance and
                        // one by a static member of MainWindow.
                        mainWindow.OccuRecViewControl.Receive_CAN_Data_Occu_Rec(bytes, length);
                        MainWindow.OccuReceiverViewControl.Receive_CAN_Data_Occu_Rec(bytes, length);
                        break;
                    case FUTURE_CAN_Address:
                        mainWindow.FutureViewControl.Receive_CAN_Data_Future(bytes, length);
                        break;
                    case AKS_DEVICE_CAN_Address:
                        mainWindow.AKS_MemUnit_TelemetryControl.Receive_CAN_Data(bytes, length);
                        break;
                }
            }
        }

        /// <summary>
        /// 复制CAN帧，调用者的接收缓冲区在下一次读取时会被覆盖
        /// </summary>
        public static void Copy_VCI_CAN_Objects(VCI_CAN_OBJ[] sourceObjects, ref VCI_CAN_OBJ[] targetObjects, uint objectLength)
        {
            // A new array of exactly objectLength elements replaces the caller's reference.
            // VCI_CAN_OBJ is a struct, so Array.Copy copies each frame's values and later writes
            // to the source buffer do not reach the copy. A length above the source array's length
            // throws ArgumentException.
            targetObjects = new VCI_CAN_OBJ[objectLength];
            Array.Copy(sourceObjects, targetObjects, objectLength);
        }

        /// <summary>
        /// 一帧CAN数据的显示与存储内容
        /// </summary>
        public static unsafe CANDataDisplayStruct Get_CAN_Frame_Display(VCI_CAN_OBJ canObject)
        {
            // Writes two hex digits per byte, each followed by a space, so bytes 0x01 and 0xA2
            // give "01 A2 " with a trailing space; no more than 8 bytes are shown.
            string frameData = "";
            for (int i = 0; i < canObject.DataLen && i < 8; i++)
            {
                frameData += canObject.Data[i].ToString("X2") + " ";
            }
            // The ID is shown as "0x" plus eight hex digits, for example 0x08102003, and each of
            // the two flags picks one of two labels.
            return new CANDataDisplayStruct
            {
                CANIDNum = "0x" + canObject.ID.ToString("X8"),
                CANFrameType = canObject.RemoteFlag == 0 ? "数据帧" : "远程帧",
                CANFrameFormat = canObject.ExternFlag == 0 ? "标准帧" : "扩展帧",
                CANFrameLength = canObject.DataLen,
                CANFrameData = frameData,
                CANSourceID_SubSystem = Get_SubSystem_Name_CAN_ID(Get_Source_CAN_Address(canObject.ID)),
                CANTargetID_SubSystem = Get_SubSystem_Name_CAN_ID(Get_Target_CAN_Address(canObject.ID))
            };
        }
    }
}
