/*
 * Converts a 6-byte magnetometer frame into three axis values, each raising PropertyChanged when
 * set. Every axis is a signed 16-bit value, high byte first, at bytes 0, 2 and 4, multiplied by
 * 100/15.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ALMENEX.DataClass.ADCS
{
	public class MagnetometerData : INotifyPropertyChanged
	{
		#region Field
		private double magneticValueAxisX;
		private double magneticValueAxisY;
		private double magneticValueAxisZ;
		#endregion
		#region NotifyProperty
		public event PropertyChangedEventHandler PropertyChanged;
		public double MagneticValueAxisX
		{
			get
			{
				return magneticValueAxisX;
			}
			set
			{
				magneticValueAxisX = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("MagneticValueAxisX"));
				}
			}
		}
		public double MagneticValueAxisY
		{
			get
			{
				return magneticValueAxisY;
			}
			set
			{
				magneticValueAxisY = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("MagneticValueAxisY"));
				}
			}
		}
		public double MagneticValueAxisZ
		{
			get
			{
				return magneticValueAxisZ;
			}
			set
			{
				magneticValueAxisZ = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("MagneticValueAxisZ"));
				}
			}
		}
		#endregion
		public void Calculate_Magnetometer_Telemetry(byte[] dataBytes)
		{
			try
			{
				// The short cast keeps the sign: bytes 0xFF, 0xF1 become -15 rather than 65521.
				var data_1 = (short)(dataBytes[0] << 8 | dataBytes[1]);
				// The arithmetic is done in double: raw 15 gives 1500 / 15 = 100, raw -15 gives
				// -100, and raw 3 gives 20.
				double Mag_temp = (double)data_1 * 100 / 15;
				MagneticValueAxisX = Mag_temp;
				data_1 = (short)(dataBytes[2] << 8 | dataBytes[3]);
				Mag_temp = (double)data_1 * 100 / 15;
				MagneticValueAxisY = Mag_temp;
				data_1 = (short)(dataBytes[4] << 8 | dataBytes[5]);
				Mag_temp = (double)data_1 * 100 / 15;
				MagneticValueAxisZ = Mag_temp;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
