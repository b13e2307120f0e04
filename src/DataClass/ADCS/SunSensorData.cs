/*
 * Decodes a 9-byte sun sensor frame into two angle strings and an error description, each set
 * through a property that raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ALMENEX.DataClass.ADCS
{
	public class SunSensorData : INotifyPropertyChanged
	{
		#region Field
		private string sunAngelArf;
		private string sunAngelBet;
		private string errorCode;
		#endregion
		#region NotifyProperty
		public event PropertyChangedEventHandler PropertyChanged;
		public string SunAngelArf
		{
			get
			{
				return sunAngelArf;
			}
			set
			{
				sunAngelArf = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("SunAngelArf"));
				}
			}
		}
		public string SunAngelBet
		{
			get
			{
				return sunAngelBet;
			}
			set
			{
				sunAngelBet = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("SunAngelBet"));
				}
			}
		}
		public string ErrorCode
		{
			get
			{
				return errorCode;
			}
			set
			{
				errorCode = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("ErrorCode"));
				}
			}
		}
		#endregion
        #region 解帧情况
        public void Calculate_Sun_Sensor_Telemetry(byte[] dataBytes)
		{
			try
			{
				// Both angles are 4-byte floats at bytes 0 and 4, read in the machine's byte order
				// by BitConverter and formatted with eight decimals.
				var sunDataArf = BitConverter.ToSingle(dataBytes, 0);
				SunAngelArf = sunDataArf.ToString("F8");
				var sunDataBet = BitConverter.ToSingle(dataBytes, 4);
				SunAngelBet = sunDataBet.ToString("F8");
				// Byte 8 is a status code: 0x00 means normal, 0x11 earth reflection in the field
				// of view, 0x12 sun and earth in the field of view; every other value falls to a
				// single catch-all text.
				switch (dataBytes[8])
				{
					case 0x00: ErrorCode = "正常"; break;
					case 0x11: ErrorCode = "地球反光进入视场"; break;
					case 0x12: ErrorCode = "太阳和地球进入视场"; break;
					default: ErrorCode = "产品内"; break;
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
