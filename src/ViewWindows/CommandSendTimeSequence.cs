namespace ALMENEX.ViewWindows
{
    //command send time sequence data structure
	public struct CommandSendTimeSequence
	{
		/// <summary>
		/// This is a value type, so changing a copy taken from a collection leaves the stored entry
		/// unchanged.
		/// </summary>
		public byte subSystemID;
		public byte commandCode_SubSystem;
		public uint sendTime;
	}
}
