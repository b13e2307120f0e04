/*
 * Decodes a raw telemetry byte array into bindable properties. Calculate_Telemetry_Date reads
 * bytes 0 through 10 in order: it scales the first few into doubles, splits later bytes into
 * single-bit flags, nibbles and two-bit counters, and maps a three-bit code to an interval label.
 * Each assignment goes through a property setter that stores the value and raises PropertyChanged
 * with the property's name, so a view bound to an instance refreshes field by field while decoding
 * runs. Each new frame needs a new call; between calls the object keeps only the last values
 * written.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass
{
	public class UVData : INotifyPropertyChanged
	{
		/// <summary>
		/// This is null until something subscribes; each setter checks it before raising, so
		/// decoding works on an instance nobody is bound to.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#region 属性

		/// <summary>
		/// 工作电压
		/// </summary>
		private double workVoltage;

		/// <summary>
		/// Like every property here, the setter writes the field before notifying and never
		/// compares old and new values, so each decode raises the event for every assigned property
		/// even when the value is unchanged.
		/// </summary>
		public double WorkVoltage
		{
			get { return this.workVoltage; }
			set
			{
				this.workVoltage = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("WorkVoltage"));
				}
			}
		}

		/// <summary>
		/// 基带电流
		/// </summary>
		private double basebandCurrent;

		public double BasebandCurrent
		{
			get { return this.basebandCurrent; }
			set
			{
				this.basebandCurrent = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("BasebandCurrent"));
				}
			}
		}


		/// <summary>
		/// 接收AGC
		/// </summary>
		private double receiveAGC;

		public double ReceiveAGC
		{
			get { return this.receiveAGC; }
			set
			{
				this.receiveAGC = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ReceiveAGC"));
				}
			}
		}


		/// <summary>
		/// 功放电流
		/// </summary>
		private double powerAmpCurrent;

		public double PowerAmpCurrent
		{
			get { return this.powerAmpCurrent; }
			set
			{
				this.powerAmpCurrent = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("PowerAmpCurrent"));
				}
			}
		}


		/// <summary>
		/// 接收频综锁定
		/// </summary>
		private byte recFreqSynthLock;

		public byte RecFreqSynthLock
		{
			get { return this.recFreqSynthLock; }
			set
			{
				this.recFreqSynthLock = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("RecFreqSynthLock"));
				}
			}
		}


		/// <summary>
		/// 接收载波锁定
		/// </summary>
		private byte recSignalLock;

		public byte RecSignalLock
		{
			get { return this.recSignalLock; }
			set
			{
				this.recSignalLock = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("RecSignalLock"));
				}
			}
		}

		/// <summary>
		/// 发射频综锁定
		/// </summary>
		private byte sendSignalLock;

		public byte SendSignalLock
		{
			get { return this.sendSignalLock; }
			set
			{
				this.sendSignalLock = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SendSignalLock"));
				}
			}
		}

		/// <summary>
		/// 下传调幅开关
		/// </summary>
		private byte downloadModSwitch;

		public byte DownloadModSwitch
		{
			get { return this.downloadModSwitch; }
			set
			{
				this.downloadModSwitch = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DownloadModSwitch"));
				}
			}
		}

		/// <summary>
		/// 下传发送开关
		/// </summary>
		private byte downloadSendSwitch;

		public byte DownloadSendSwitch
		{
			get { return this.downloadSendSwitch; }
			set
			{
				this.downloadSendSwitch = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DownloadSendSwitch"));
				}
			}
		}

		/// <summary>
		/// 直接指令接收计数
		/// </summary>
		private uint directCMDRecNumber;

		public uint DirectCMDRecNumber
		{
			get { return this.directCMDRecNumber; }
			set
			{
				this.directCMDRecNumber = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DirectCMDRecNumber"));
				}
			}
		}

		/// <summary>
		/// 直接指令执行计数
		/// </summary>
		private uint directCMDExeNumber;

		public uint DirectCMDExeNumber
		{
			get { return this.directCMDExeNumber; }
			set
			{
				this.directCMDExeNumber = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DirectCMDExeNumber"));
				}
			}
		}

		/// <summary>
		/// 分系统指令接收计数
		/// </summary>
		private uint updataCMDRecNumber;

		public uint UpdataCMDRecNumber
		{
			get { return this.updataCMDRecNumber; }
			set
			{
				this.updataCMDRecNumber = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("UpdataCMDRecNumber"));
				}
			}
		}
		/// <summary>
		/// 分系统指令执行计数
		/// </summary>
		private uint updataCMDExeNumber;

		public uint UpdataCMDExeNumber
		{
			get { return this.updataCMDExeNumber; }
			set
			{
				this.updataCMDExeNumber = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("UpdataCMDExeNumber"));
				}
			}
		}

		/// <summary>
		/// 总线指令接收计数
		/// </summary>
		private uint busCMDRecNumber;

		public uint BusCMDRecNumber
		{
			get { return this.busCMDRecNumber; }
			set
			{
				this.busCMDRecNumber = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("BusCMDRecNumber"));
				}
			}
		}
		/// <summary>
		/// 总线指令执行计数
		/// </summary>
		private uint busCMDExeNumber;

		public uint BusCMDExeNumber
		{
			get { return this.busCMDExeNumber; }
			set
			{
				this.busCMDExeNumber = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("BusCMDExeNumber"));
				}
			}
		}

		/// <summary>
		/// SRAM可修复翻转计数
		/// </summary>
		private ushort sPIRepairableFlipCount;

		public ushort SPIRepairableFlipCount
		{
			get { return this.sPIRepairableFlipCount; }
			set
			{
				this.sPIRepairableFlipCount = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SPIRepairableFlipCount"));
				}
			}
		}

		/// <summary>
		/// SRAM不可修复翻转计数
		/// </summary>
		private ushort sPUnrepairableFlipCount;

		public ushort SPUnrepairableFlipCount
		{
			get { return this.sPUnrepairableFlipCount; }
			set
			{
				this.sPUnrepairableFlipCount = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SPUnrepairableFlipCount"));
				}
			}
		}

		/// <summary>
		/// 分系统复位计数
		/// </summary>
		private ushort cMDResetCount;

		public ushort CMDResetCount
		{
			get { return this.cMDResetCount; }
			set
			{
				this.cMDResetCount = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("CMDResetCount"));
				}
			}
		}

		/// <summary>
		/// 12小时自动复位计数
		/// </summary>
		private ushort hour12SelfResetCount;

		public ushort Hour12SelfResetCount
		{
			get { return this.hour12SelfResetCount; }
			set
			{
				this.hour12SelfResetCount = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Hour12SelfResetCount"));
				}
			}
		}

		/// <summary>
		/// Flash可修复翻转计数
		/// </summary>
		private ushort flashRepairableSEU;

		public ushort FlashRepairableSEU
		{
			get { return this.flashRepairableSEU; }
			set
			{
				this.flashRepairableSEU = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("FlashRepairableSEU"));
				}
			}
		}

		/// <summary>
		/// Flash不可修复翻转计数
		/// </summary>
		private ushort flashUnrepairableSEU;

		public ushort FlashUnrepairableSEU
		{
			get { return this.flashUnrepairableSEU; }
			set
			{
				this.flashUnrepairableSEU = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("FlashUnrepairableSEU"));
				}
			}
		}
		/// <summary>
		/// 重构允许计数
		/// </summary>
		private byte reConfigEnable;

		public byte ReConfigEnable
		{
			get { return this.reConfigEnable; }
			set
			{
				this.reConfigEnable = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ReConfigEnable"));
				}
			}
		}

		/// <summary>
		/// 信标机当前信标时间间隔
		/// </summary>
		private string currentBeaconTimeSpan;

		/// <summary>
		/// Unlike the other properties, this one is not assigned by every decode; see the default
		/// branch of the switch.
		/// </summary>
		public string CurrentBeaconTimeSpan
		{
			get { return this.currentBeaconTimeSpan; }
			set
			{
				this.currentBeaconTimeSpan = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentBeaconTimeSpan"));
				}
			}
		}

		/// <summary>
		/// 软件版本号
		/// </summary>
		private string softwareVersion;

		public string SoftwareVersion
		{
			get { return this.softwareVersion; }
			set
			{
				this.softwareVersion = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SoftwareVersion"));
				}
			}
		}

		/// <summary>
		/// 下传数传模式
		/// </summary>
		private string downloadDataMode;

		public string DownloadDataMode
		{
			get { return this.downloadDataMode; }
			set
			{
				this.downloadDataMode = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DownloadDataMode"));
				}
			}
		}

		#endregion

		/// <summary>
		/// Expects at least 11 bytes, since indexes 0 through 10 are read. A shorter array throws
		/// at the first missing index, and a null array throws before anything is set. Properties
		/// assigned before a failure keep their new values, so an instance can be left partly
		/// updated from a bad frame.
		/// </summary>
		public void Calculate_Telemetry_Date(byte[] dataBytes)
		{
			try
			{
				// The byte is scaled linearly: 0 gives 0.0, 102 gives 102 × 2.5 × 11 / 255 = 11.0,
				// and 255 gives 27.5. Because 2.5 is a double, the arithmetic runs in floating
				// point rather than integer division.
				WorkVoltage = dataBytes[0] * 2.5 * 11.0 / 255;
				// PowerAmpCurrent uses the same linear form with factor 0.45: 204 gives 204 × 2.5
				// × 0.45 / 255 = 0.9, and 255 gives 1.125.
				BasebandCurrent = dataBytes[1] * 2.5 * 0.45 / 255;
				// The raw byte value is stored with no scaling, converted implicitly to double.
				ReceiveAGC = dataBytes[2];
				PowerAmpCurrent = dataBytes[3] * 2.5 * 0.45 / 255;

				// Byte 4 carries one flag per bit, read from the top down. Shifting a byte right
				// by 7 already leaves only 0 or 1, so this line needs no mask while the others do.
				// For 0xA4 (1010 0100): RecFreqSynthLock is 1, RecSignalLock 0, SendSignalLock 1,
				// both download switches 0, and the set bit 2 selects the first mode label. Bits 1
				// and 0 are not read.
				RecFreqSynthLock = (byte)(dataBytes[4] >> 7);
				RecSignalLock = (byte)((dataBytes[4] >> 6) & 1);
				SendSignalLock = (byte)((dataBytes[4] >> 5) & 1);
				DownloadModSwitch = (byte)((dataBytes[4] >> 4) & 1);
				DownloadSendSwitch = (byte)((dataBytes[4] >> 3) & 1);
				DownloadDataMode = ((dataBytes[4] >> 2) & 1) == 1 ? "突发" : "长发";

				// Bytes 5, 6 and 7 each hold a received count in the high nibble and an executed
				// count in the low nibble, so each count ranges from 0 to 15; 0x3C gives 3
				// received and 12 executed.
				DirectCMDRecNumber = (uint)((dataBytes[5] >> 4) & 0xF);
				DirectCMDExeNumber = (uint)(dataBytes[5] & 0xF);

				UpdataCMDRecNumber = (uint)((dataBytes[6] >> 4) & 0xF);
				UpdataCMDExeNumber = (uint)(dataBytes[6] & 0xF);

				BusCMDRecNumber = (uint)((dataBytes[7] >> 4) & 0xF);
				BusCMDExeNumber = (uint)(dataBytes[7] & 0xF);

				// Byte 8 packs four two-bit counters from the top, each 0 to 3; 0xB4 (1011 0100)
				// gives 2, 3, 1 and 0 in the order assigned here.
				SPIRepairableFlipCount = (ushort)((dataBytes[8] >> 6) & 0x3);
				SPUnrepairableFlipCount = (ushort)((dataBytes[8] >> 4) & 0x3);
				CMDResetCount = (ushort)((dataBytes[8] >> 2) & 0x3);
				Hour12SelfResetCount = (ushort)(dataBytes[8] & 0x3);

				// Byte 9 is split four ways: two two-bit counters in bits 7–4, one flag in bit 3,
				// and a three-bit interval code in bits 2–0. For 0x5B (0101 1011) this gives
				// counters 1 and 1, flag 1 and code 3, which selects the 20-second label.
				FlashRepairableSEU = (ushort)((dataBytes[9] >> 6) & 0x3);
				FlashUnrepairableSEU = (ushort)((dataBytes[9] >> 4) & 0x3);
				ReConfigEnable = (byte)((dataBytes[9] >> 3) & 0x1);
				// Masking with 0x7 limits the code to 0–7, so the switch covers every value except
				// 7.
				int v = (dataBytes[9] & 0x7);
				switch (v)
				{
					case 0:
						CurrentBeaconTimeSpan = "4秒";
						break;
					case 1:
						CurrentBeaconTimeSpan = "10秒";
						break;
					case 2:
						CurrentBeaconTimeSpan = "15秒";
						break;
					case 3:
						CurrentBeaconTimeSpan = "20秒";
						break;
					case 4:
						CurrentBeaconTimeSpan = "30秒";
						break;
					case 5:
						CurrentBeaconTimeSpan = "45秒";
						break;
					case 6:
						CurrentBeaconTimeSpan = "60秒";
						break;
					// Code 7 matches no label, so CurrentBeaconTimeSpan keeps whatever the
					// previous frame set (null if none), and no change is raised for it.
					default:
						break;
				}

				// Formats the byte as uppercase hexadecimal without zero padding: 0x0A becomes
				// "0xA" and 0x1F becomes "0x1F".
				SoftwareVersion = "0x" + dataBytes[10].ToString("X");
			}
			catch (Exception e)
			{
               // Any failure, such as an index past the end of a short array, is passed on to the
               // caller rather than handled here, and properties already set stay as they are.
               throw e;
			}
		}


	}
}
