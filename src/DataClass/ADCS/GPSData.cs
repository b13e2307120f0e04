/*
 * Decodes one binary GPS/BDS telemetry frame into display strings and numbers that a WPF view can
 * bind to. Calculate_GPS_Telemetry reads fixed offsets from the byte array and assigns each result
 * through its property, so every field raises PropertyChanged as it is decoded. Nothing is
 * buffered: a frame that ends early throws midway, leaving the earlier properties updated and the
 * later ones holding the previous frame's values. SetGPSPower is not written by the decoder and
 * changes only through its own setter.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ALMENEX.DataClass.ADCS
{
	public class GPSData : INotifyPropertyChanged
	{
		#region Field
		private string timeValidFlag;
		private uint weekNum;
		private string secondInWeek;
		private uint starsNumber;
		private ushort pdop;
		private string positionX;
		private string positionY;
		private string positionZ;
		private string velocityX;
		private string velocityY;
		private string velocityZ;
		private string analysisStatePosition;
		private string analysisStateVelocity;
		private string gpsClockError;
		private string gpsClockDrift;
		private string bdsClockError;
		private string bdsClockDrift;
		private int setGPSPower;
		#endregion
		#region NotifyProperty    
		/// <summary>
		/// Stays null until a binding subscribes, which is why each setter checks it before
		/// raising.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

        public GPSData()
        {
            this.secondInWeek= "";//避免本次采集数据比上次short一个字符，仍然显示上次后面的东西
        }

        /// <summary>
        /// Every setter here stores the value and raises PropertyChanged with the property's own
        /// name, even when the value is unchanged, so bindings refresh on every decode.
        /// </summary>
        public string TimeValidFlag
		{
			get
			{
				return timeValidFlag;
			}
			set
			{
				timeValidFlag = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("TimeValidFlag"));
				}
			}
		}
		public uint WeekNum
		{
			get
			{
				return weekNum;
			}
			set
			{
				weekNum = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("WeekNum"));
				}
			}
		}
		/// <summary>
		/// Backed by secondInWeek; the event name matches the property name, not the field name.
		/// </summary>
		public string SecondsInWeek
		{
			get
			{
				return secondInWeek;
			}
			set
			{
				secondInWeek = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("SecondsInWeek"));
				}
			}
		}
		public uint StarsNumber
		{
			get
			{
				return starsNumber;
			}
			set
			{
				starsNumber = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("StarsNumber"));
				}
			}
		}
		public ushort PDOP
		{
			get
			{
				return pdop;
			}
			set
			{
				pdop = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("PDOP"));
				}
			}
		}
		public string PositionX
		{
			get
			{
				return positionX;
			}
			set
			{
				positionX = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("PositionX"));
				}
			}
		}
		public string PositionY
		{
			get
			{
				return positionY;
			}
			set
			{
				positionY = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("PositionY"));
				}
			}
		}
		public string PositionZ
		{
			get
			{
				return positionZ;
			}
			set
			{
				positionZ = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("PositionZ"));
				}
			}
		}
		public string VelocityX
		{
			get
			{
				return velocityX;
			}
			set
			{
				velocityX = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("VelocityX"));
				}
			}
		}
		public string VelocityY
		{
			get
			{
				return velocityY;
			}
			set
			{
				velocityY = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("VelocityY"));
				}
			}
		}
		public string VelocityZ
		{
			get
			{
				return velocityZ;
			}
			set
			{
				velocityZ = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("VelocityZ"));
				}
			}
		}
		public string AnalysisStatePosition
		{
			get
			{
				return analysisStatePosition;
			}
			set
			{
				analysisStatePosition = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("AnalysisStatePosition"));
				}
			}
		}
		public string AnalysisStateVelocity
		{
			get
			{
				return analysisStateVelocity;
			}
			set
			{
				analysisStateVelocity = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("AnalysisStateVelocity"));
				}
			}
		}
		public string GpsClockError
		{
			get
			{
				return gpsClockError;
			}
			set
			{
				gpsClockError = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("GpsClockError"));
				}
			}
		}
		public string GpsClockDrift
		{
			get
			{
				return gpsClockDrift;
			}
			set
			{
				gpsClockDrift = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("GpsClockDrift"));
				}
			}
		}
		public string BdsClockError
		{
			get
			{
				return bdsClockError;
			}
			set
			{
				bdsClockError = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("BdsClockError"));
				}
			}
		}
		public string BdsClockDrift
		{
			get
			{
				return bdsClockDrift;
			}
			set
			{
				bdsClockDrift = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("BdsClockDrift"));
				}
			}
		}
		public int SetGPSPower
		{
			get
			{
				return setGPSPower;
			}
			set
			{
				setGPSPower = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("SetGPSPower"));
				}
			}
		}
		#endregion
        #region 解帧程序
        /// <summary>
        /// Expects at least 79 bytes, since offsets run up to byte 78. Multi-byte integers are read
        /// most significant byte first, while doubles and floats go through BitConverter, which
        /// follows the machine's byte order (little-endian on x86 and x64), so the two kinds are
        /// packed differently in the frame.
        /// </summary>
        public void Calculate_GPS_Telemetry(byte[] dataBytes)
		{
			try
			{
				// Byte 0 maps 1 to valid, 0 to invalid and anything else to other; the next line
				// appends the raw byte in hex, so 0x01 yields "有效0x01".
				TimeValidFlag = dataBytes[0] == 1 ? "有效" : (dataBytes[0] == 0 ? "无效" : "其它");
				TimeValidFlag = TimeValidFlag + "0x" + dataBytes[0].ToString("x2");
				// Bytes 1–2, high byte first: 0x08, 0x5C gives 0x085C = 2140.
				WeekNum = (uint)((dataBytes[1] << 8) | dataBytes[2]);
				// An 8-byte double at bytes 3–10, formatted with eight decimals.
				var tmp_double = BitConverter.ToDouble(dataBytes, 3);
				SecondsInWeek = tmp_double.ToString("F8");
				// StarsNumber is the single byte 11; PDOP is bytes 12–13, high byte first, and is
				// stored raw without scaling.
				StarsNumber = (uint)(dataBytes[11]);
				PDOP = (ushort)((dataBytes[12] << 8) | dataBytes[13]);
				// Position X/Y/Z and velocity X/Y/Z are six consecutive doubles at bytes 14, 22,
				// 30, 38, 46 and 54.
				tmp_double = BitConverter.ToDouble(dataBytes, 14);
				PositionX = tmp_double.ToString("F8");
				tmp_double = BitConverter.ToDouble(dataBytes, 22);
				PositionY = tmp_double.ToString("F8");
				tmp_double = BitConverter.ToDouble(dataBytes, 30);
				PositionZ = tmp_double.ToString("F8");
				tmp_double = BitConverter.ToDouble(dataBytes, 38);
				VelocityX = tmp_double.ToString("F8");
				tmp_double = BitConverter.ToDouble(dataBytes, 46);
				VelocityY = tmp_double.ToString("F8");
				tmp_double = BitConverter.ToDouble(dataBytes, 54);
				VelocityZ = tmp_double.ToString("F8");
				// Clock error and drift are 4-byte floats at bytes 62 and 66 for GPS and 70 and 74
				// for BDS.
				var temp_float = BitConverter.ToSingle(dataBytes, 62);
				GpsClockError = temp_float.ToString("F8");
				temp_float = BitConverter.ToSingle(dataBytes, 66);
				GpsClockDrift = temp_float.ToString("F8");
				temp_float = BitConverter.ToSingle(dataBytes, 70);
				BdsClockError = temp_float.ToString("F8");
				temp_float = BitConverter.ToSingle(dataBytes, 74);
				BdsClockDrift = temp_float.ToString("F8");
				// Byte 78 packs two 2-bit codes: bits 0–1 give the position source and bits 2–3
				// the velocity source, each 0 GPS, 1 BDS, 2 combined, 3 invalid. Masking with 0x03
				// makes every case reachable, so both properties are always assigned. For 0x06,
				// bits 0–1 are 2 (combined position) and bits 2–3 are 1 (BDS velocity); the upper
				// four bits are ignored.
				switch ((dataBytes[78]) & 0x03)
				{
					case 0: AnalysisStatePosition = "GPS定位"; break;
					case 1: AnalysisStatePosition = "BDS定位"; break;
					case 2: AnalysisStatePosition = "联合定位"; break;
					case 3: AnalysisStatePosition = "定位结果无效"; break;
				}
				switch ((dataBytes[78] >> 2) & 0x03)
				{
					case 0: AnalysisStateVelocity = "GPS测速"; break;
					case 1: AnalysisStateVelocity = "BDS测速"; break;
					case 2: AnalysisStateVelocity = "联合测速"; break;
					case 3: AnalysisStateVelocity = "测速结果无效"; break;
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		#endregion
	}
}
