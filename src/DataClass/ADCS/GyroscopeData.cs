/*
 * Converts a 12-byte gyroscope frame into three angular-rate values and publishes each through a
 * property that raises PropertyChanged, so bound views update axis by axis. Each axis is a signed
 * 32-bit integer, high byte first, at bytes 0, 4 and 8, scaled by 0.00625 / 2^16.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ALMENEX.DataClass.ADCS
{
    public class GyroscopeData : INotifyPropertyChanged
	{
		#region Field
		private double angelRateX;
		private double angelRateY;
		private double angelRateZ;
		#endregion
		#region NotifyProperty
		public event PropertyChangedEventHandler PropertyChanged;
		public double AngelRateX
		{
			get
			{
				return angelRateX;
			}
			set
			{
				angelRateX = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("AngelRateX"));
				}
			}
		}
		public double AngelRateY
		{
			get
			{
				return angelRateY;
			}
			set
			{
				angelRateY = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("AngelRateY"));
				}
			}
		}
		public double AngelRateZ
		{
			get
			{
				return angelRateZ;
			}
			set
			{
				angelRateZ = value;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("AngelRateZ"));
				}
			}
		}
		#endregion
		public void Calculate_Gyroscope_Telemetry(byte[] dataBytes)
		{
			try
			{
				int data;
				// Shifting byte 0 into bits 24–31 puts its top bit in the int sign bit, so
				// 0xFFFF0000 reads as -65536.
				data = dataBytes[0] << 24 | dataBytes[1] << 16 | dataBytes[2] << 8 | dataBytes[3];
				// Raw 65536 (0x00010000) gives 65536 × 0.00625 / 65536 = 0.00625; -65536 gives
				// -0.00625.
				double Gyro_temp = (double)data * (0.00625) / Math.Pow(2, 16);
				AngelRateX = Gyro_temp;
				data = dataBytes[4] << 24 | dataBytes[5] << 16 | dataBytes[6] << 8 | dataBytes[7];
				Gyro_temp = (double)data * (0.00625) / Math.Pow(2, 16);
				AngelRateY = Gyro_temp;
				data = dataBytes[8] << 24 | dataBytes[9] << 16 | dataBytes[10] << 8 | dataBytes[11];
				Gyro_temp = (double)data * (0.00625) / Math.Pow(2, 16);
				AngelRateZ = Gyro_temp;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

	}
}
