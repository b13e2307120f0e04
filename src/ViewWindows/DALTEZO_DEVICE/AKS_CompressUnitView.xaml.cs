/*
 * Builds three compression-unit commands, sends them over CAN, and shows the device's one-byte
 * replies in a WPF user control. Each button handler reads values from the bound data object and
 * frames them with Construct_Send_Command_CAN_Channel. The frame holds a head, a length, the
 * command code, the data and a checksum, and is handed to CANProcess.Send_CAN_Data. Any exception
 * is shown in a message box through the dispatcher. Replies arrive through DataDisplayAndSave,
 * which stores the response byte in the matching response object that a text box is bound to. The
 * static helpers classify and name the command codes.
 */
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Xml.Schema;

using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

using ALMENEX.DataClass;
using ALMENEX.DataClass.IxnoNorDevice;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows.DALTEZO_DEVICE
{
    /// <summary>
    /// AKS_CompressUnitView.xaml 的交互逻辑
    /// </summary>
    public partial class AKS_CompressUnitView : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// The controls receive this instance, or its nested response objects, as DataContext once
        /// at construction. Assigning a new instance to the field later would leave the controls
        /// bound to the old one.
        /// </summary>
        public AKS_CompressUnitData aks_CompressUnitData = new AKS_CompressUnitData();

        /// <summary>
        /// GetCommandType treats these codes as one inclusive range, so they must stay contiguous
        /// from COMPRESS_WRITE_BACK to COMPRESS_MODE_SELECT.
        /// </summary>
        public const byte COMPRESS_WRITE_BACK = 0x41;
        public const byte STOP_COMPRESS = 0x42;
        public const byte COMPRESS_MODE_SELECT = 0x43;

        public AKS_CompressUnitView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the named controls it uses are created
            // there.
            DataAndControlBinging_Init();
        }

        private void DataAndControlBinging_Init()
        {
            OriginalFileNumberToCompressTextBox.DataContext = aks_CompressUnitData;
            GeneratedFileNumberCompressedTextBox.DataContext = aks_CompressUnitData;
            // Response text boxes get the nested response objects rather than the whole data
            // object, so their bindings resolve against those objects' members.
            CompressWriteBackCommandResonseTextBox.DataContext = aks_CompressUnitData.CompressWriteBackCommandResonseContent;


            StopCompressCommandResonseTextBox.DataContext = aks_CompressUnitData.StopCompressCommandResonseContent;
            CompressModeSelectComboBox.DataContext = aks_CompressUnitData;
            CompressModeSelectCommandResonseTextBox.DataContext = aks_CompressUnitData.CompressModeSelectCommandResonseContent;



        }

        #region 压缩组件发送指令部分

        //指令子帧构建函数-CAN协议
        public static uint Construct_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes,
            uint commandDataLength, ref byte[] sendCommandBytes)
        {
            uint sendCommandByteLength = 0;

            // Layout is 2 head bytes, 2 length bytes, 1 code byte, the data, then 1 checksum byte;
            // with 2 data bytes the frame is 8 bytes long.
            sendCommandByteLength = 2 + 2 + 1 + commandDataLength + 1;

            sendCommandBytes = new byte[sendCommandByteLength];

            sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
            sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];

            // Big-endian length that excludes the head and the length field itself, so it covers
            // the code, the data and the checksum; an 8-byte frame gives 0x00 0x04.
            sendCommandBytes[2] = (byte)((sendCommandByteLength - 4) >> 8);
            sendCommandBytes[3] = (byte)((sendCommandByteLength - 4) & 0xFF);
            sendCommandBytes[4] = commandCode;
            // The checksum is the byte sum of the code and every data byte, wrapping modulo 256;
            // for example 0x41 + 0x01 + 0x02 gives 0x44.
            byte sendCheckCode = commandCode;

            // With no data the frame is 6 bytes: the length field is 0x0002 and the checksum
            // equals the code. If commandDataLength exceeds commandDataBytes.Length, the loop
            // throws an index exception.
            if (commandDataLength > 0 && commandDataBytes != null)
            {
                for (int dataByteNum = 0; dataByteNum < commandDataLength; dataByteNum++)
                {
                    sendCheckCode += commandDataBytes[dataByteNum];
                    sendCommandBytes[5 + dataByteNum] = commandDataBytes[dataByteNum];
                }
            }

            sendCommandBytes[sendCommandByteLength - 1] = sendCheckCode;

            return sendCommandByteLength;
        }

        private void Button_CompressWriteBackCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] sendCommandDataArea = new byte[2];

                sendCommandDataArea[0] = aks_CompressUnitData.OriginalFileNumberToCompress;
                sendCommandDataArea[1] = aks_CompressUnitData.GeneratedFileNumberCompressed;

                // The same array goes in as data and as the ref output. This works because
                // commandDataBytes still holds the original reference after the method replaces
                // the caller's variable with the frame, so the caller ends up holding the frame.
                uint commandByteLength = Construct_Send_Command_CAN_Channel(COMPRESS_WRITE_BACK, sendCommandDataArea,
                    2, ref sendCommandDataArea);

                // Only commandByteLength bytes of the frame are passed on, which equals the frame
                // array's length.
                CANProcess.Send_CAN_Data(0, 111, sendCommandDataArea,
                    commandByteLength, "汇岚-压缩回写");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };

                // The dialog is queued on the control's dispatcher instead of being shown inside
                // the catch block.
                Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        private void Button_StopCompressCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This one-byte array is never sent; the ref argument replaces it with the 6-byte
                // frame that has no data.
                byte[] sendCommandDataArea = new byte[1];

             
                uint commandByteLength = Construct_Send_Command_CAN_Channel(STOP_COMPRESS, null,
                    0, ref sendCommandDataArea);

                CANProcess.Send_CAN_Data(0, 111, sendCommandDataArea,
                    commandByteLength, "汇岚-停止压缩");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };

                Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        private void Button_CompressModeSelectCommand_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                byte[] sendCommandDataArea = new byte[1];

                // The cast keeps only the low byte of the selected mode, so the device receives a
                // single mode byte.
                sendCommandDataArea[0] = (byte)aks_CompressUnitData.CompressModeSelect;

                uint commandByteLength = Construct_Send_Command_CAN_Channel(COMPRESS_MODE_SELECT, sendCommandDataArea,
                    1, ref sendCommandDataArea);

                CANProcess.Send_CAN_Data(0, 111, sendCommandDataArea,
                    commandByteLength, "汇岚-压缩模式设置");
            }
            catch (Exception ex)
            {
                var messageDialogSetting = new MetroDialogSettings
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MahApps.Metro.Controls.Dialogs.MetroDialogColorScheme.Theme
                };

                Dispatcher.BeginInvoke(new Action(
                () =>
                {
                    MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, messageDialogSetting);
                }));
            }
        }

        #endregion

        #region 返回指令数据显示部分

        //接收返回指令数据function
        public void DataDisplayAndSave(byte commandCodeByte, byte[] commandValidData,
           uint dataLength)
        {
            // Only a reply carrying exactly one data byte updates the view; any other length, or
            // an unknown code, leaves every response unchanged. commandValidData must hold at
            // least dataLength bytes.
            switch (commandCodeByte)
            {
                case COMPRESS_WRITE_BACK:
                    {
                        if (dataLength != 1) return;

                        // Setting CommandResponseByte on the bound response object is what updates
                        // the matching text box.
                        aks_CompressUnitData.CompressWriteBackCommandResonseContent.CommandResponseByte
                       = commandValidData[0];

                        break;
                    }

                case STOP_COMPRESS:
                    {
                        if (dataLength != 1) return;

                        aks_CompressUnitData.StopCompressCommandResonseContent.CommandResponseByte
                       = commandValidData[0];

                        break;
                    }

                case COMPRESS_MODE_SELECT:
                    {
                        if (dataLength != 1) return;

                        aks_CompressUnitData.CompressModeSelectCommandResonseContent.CommandResponseByte
                        = commandValidData[0];

                        break;
                    }

                default: break;
            }
        }

        public static CommandType GetCommandType(byte commandCode)
        {
            CommandType commandtype = CommandType.UnvalidCommand;

            // Codes 0x41 through 0x43 inclusive count as telecontrol commands; every other code
            // stays UnvalidCommand.
            if (commandCode >= COMPRESS_WRITE_BACK && commandCode <= COMPRESS_MODE_SELECT)
            {
                commandtype = CommandType.TelecontrolCommand;
            }

            return commandtype;
        }

        public static String GetCommandNameString(byte commandCodeID)
        {
            String commandCodeString = "";

            // An unknown code returns an empty string rather than null.
            switch (commandCodeID)
            {
                case COMPRESS_WRITE_BACK: commandCodeString = "压缩回写"; break;
                case STOP_COMPRESS: commandCodeString = "停止压缩"; break;
                case COMPRESS_MODE_SELECT: commandCodeString = "压缩模式设置"; break;

                default: break;
            }

            return commandCodeString;
        }

        #endregion
    }
}
