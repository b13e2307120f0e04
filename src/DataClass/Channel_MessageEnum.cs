namespace ALMENEX.DataClass
{
    //信道类型
    //CAN总线
    //422通路
    //以太网通路
	public enum Channel
    {
        /// <summary>
        /// Numbering starts at 1, so default(Channel), which is 0, matches no named member.
        /// </summary>
        CANChannel = 1, SeriportChannel, EthnetChannel
    }
    //指令数据种类
    //非法指令
    //遥测指令
    //遥控指令
	public enum CommandType
    {
        /// <summary>
        /// UnvalidCommand is 0, so an unset CommandType reads as invalid.
        /// </summary>
        UnvalidCommand = 0, TelemetryCommand, TelecontrolCommand
    }
}
