/*
 * Sends a command to a subsystem over a chosen channel, with one process-wide mutex serializing
 * the calls; only the CAN channel sends anything. A constructor picked by subsystem ID builds the
 * command bytes. A text label of subsystem and command name goes with them to
 * CANProcess.Send_CAN_Data.
 */
using System.Threading;
using ALMENEX.FlyoutWindows;
using ALMENEX.ViewWindows;

namespace ALMENEX.DataClass
{
    public class SendDataChannels
    {
        /// <summary>
        /// The mutex is static, so every caller in the process shares it. A Mutex must be released
        /// by the thread that acquired it; here WaitOne and ReleaseMutex run in the same method.
        /// </summary>
        private static Mutex mutex_CAN_Channel =new Mutex();
        public static bool SendCommandSingalChannel(Channel selectChannel,byte subSystemID, byte commandCodeID, byte[] commandDataBytes, uint commandDataLength)
        {
            mutex_CAN_Channel.WaitOne();
            switch (selectChannel)
            {
                
                case Channel.CANChannel:
                    {
                        byte[] sendCommandBytes = new byte[0];
                        // A returned length of 0 means no bytes were built, and nothing is sent.
                        // This is the case for every subsystem ID other than 0x04 and 0x05.
                        uint sendCommandBytesLength = Construct_Send_Command_CAN_Channel(subSystemID,commandCodeID,commandDataBytes,commandDataLength,  ref sendCommandBytes);
                        if(sendCommandBytesLength != 0)
                        {
                            byte dataType = CANProcess.GetCommandTypeCANChannel(subSystemID, commandCodeID);
                            byte targetAddress = CANProcess.GetDeviceCANAddress(subSystemID);
                            // The label has the form "subsystem-command". For IDs with no name
                            // lookup, the part after the hyphen is empty.
                            string commandTypeStr = CommandList.GetSubSystemName(subSystemID) + "-" + GetCommandNameString(subSystemID,commandCodeID);
                            CANProcess.Send_CAN_Data(dataType,targetAddress, sendCommandBytes, sendCommandBytesLength,commandTypeStr);
                        } 
                        break;
                    }
                // The serial and Ethernet cases send nothing.
                case Channel.SeriportChannel:
                    break;
                case Channel.EthnetChannel:
                    break;
            }
            mutex_CAN_Channel.ReleaseMutex();
            // Returns false for every channel, so callers cannot tell from the result whether data
            // was sent.
            return false;
        }

        /// <summary>
        /// Dispatches on subsystem ID. The chosen view fills sendCommandBytes through ref and
        /// returns its length; IDs not handled here leave the length at 0.
        /// </summary>
        private static uint Construct_Send_Command_CAN_Channel(byte subSystemID, byte commandCode,byte[] commandDataBytes,uint commandDataLength,ref byte[] sendCommandBytes)
        {
            uint sendCmdLength = 0;
            switch (subSystemID)
            {
                case 0x04:
                    sendCmdLength = EPSView.Construct_EPS_Send_Command_CAN_Channel(commandCode, commandDataBytes, commandDataLength, ref sendCommandBytes);
                    break;
                case 0x00:
                    break;
                case 0x01:
                    break;
                case 0x02:
                    break;
                case 0x03:
                    break;
                case 0x05:
                    sendCmdLength = PLAView.Construct_PLA_Send_Command_CAN_Channel(commandCode,commandDataBytes,commandDataLength,ref sendCommandBytes);
                    break;
                case 0x06:
                    break;
                case 0x07:
                    break;
                case 0x08:
                    break;
            }
            return sendCmdLength;
        }

        /// <summary>
        /// Only IDs 0x04 and 0x05 have name lookups; any other ID returns an empty string.
        /// </summary>
        public static string GetCommandNameString(byte subSystemID, byte commandCodeID)
        {
            string commandNameStr = "";
            switch (subSystemID)
            {
                case 0x04:
                    commandNameStr = EPSView.GetEPSCommandNameString(commandCodeID);
                    break;
                case 0x00:
                    break;
                case 0x01:
                    break;
                case 0x02:
                    break;
                case 0x03:
                    break;
                case 0x05:
                    commandNameStr = PLAView.GetPLACommandNameString(commandCodeID);
                    break;
                case 0x06:
                    break;
                case 0x07:
                    break;
                case 0x08:
                    break;
            }
            return commandNameStr;
        }
    }
}
