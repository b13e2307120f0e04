/*
 * Declares the data layouts exchanged with a CAN interface library through interop, plus a record
 * type for logging CAN traffic. The VCI_ structs use C#'s default sequential layout, so field
 * order and sizes must match the native side and must not be reordered or resized.
 */
using System.Runtime.InteropServices;

public struct VCI_BOARD_INFO
{
	public ushort hw_Version;
	public ushort fw_Version;
	public ushort dr_Version;
	public ushort in_Version;
	public ushort irq_Num;
	public byte can_Num;
	/// <summary>
	/// ByValArray with SizeConst makes the marshaler copy exactly this many bytes inline instead of
	/// passing a pointer.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
	public byte[] str_Serial_Num;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
	public byte[] str_hw_Type;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public byte[] Reserved;
}
/// <summary>
/// Fixed buffers keep Data and Reserved inline in the struct, so it can be copied to native memory
/// as a block, but the project must allow unsafe code.
/// </summary>
public unsafe struct VCI_CAN_OBJ
{
	public uint ID;
	public uint TimeStamp;
	public byte TimeFlag;
	public byte SendType;
	public byte RemoteFlag;
	public byte ExternFlag;
	public byte DataLen;
	public fixed byte Data[8];
	public fixed byte Reserved[3];
}

public struct VCI_INIT_CONFIG
{
	public uint AccCode;
	public uint AccMask;
	public uint Reserved;
	public byte Filter;
	public byte Timing0;
	public byte Timing1;
	public byte Mode;
}
public struct SaveCANChannelDataStruct
{
	public string NowDataTimeString;
	public uint CANChannelNum;
	public string Direction;
	public VCI_CAN_OBJ[] CANDataObject;
	public uint ObjectLength;
	public string SendCommandName;
}

/// <summary>
/// Filled by VCI_FindUsbDevice. str_Usb_Serial holds 4 characters for each of up to 4 devices.
/// </summary>
public struct VCI_BOARD_INFO1
{
	public ushort hw_Version;
	public ushort fw_Version;
	public ushort dr_Version;
	public ushort in_Version;
	public ushort irq_Num;
	public byte can_Num;
	public byte Reserved;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
	public byte[] str_Serial_Num;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public byte[] str_hw_Type;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
	public byte[] str_Usb_Serial;
}
