/*
 * Holds one snapshot of star-sensor telemetry and settings as bindable properties. Each setter
 * stores its value and then raises PropertyChanged with its own name, so listeners such as data
 * bindings refresh. No setter compares the new value with the old one, so assigning the same value
 * again still raises the event. Nothing in the class parses bytes or checks ranges: the code that
 * fills it must convert raw frames into these typed values first, and until then the fields hold
 * their defaults (zero or null).
 */
using System.ComponentModel;

namespace ALMENEX.DataClass
{
	/// <summary>
	/// Implements INotifyPropertyChanged so a view bound to an instance sees changes without
	/// polling; the properties are independent of each other and can be set in any order.
	/// </summary>
	public class STARData : INotifyPropertyChanged
	{
		/// <summary>
		/// This is null while no one has subscribed; every setter below checks for that before
		/// raising it, so setting properties on an unbound instance just stores the values.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		//数传遥测
		private ushort dataLength;
		/// <summary>
		/// Every property follows the same shape: write the backing field first, then notify, so a
		/// handler that reads the property inside the event sees the new value.
		/// </summary>
		public ushort DataLength
		{
			get { return this.dataLength; }
			set
			{
				this.dataLength = value;
				// Skipping the call when there are no subscribers avoids invoking a null delegate,
				// which would throw.
				if (this.PropertyChanged != null)
				{
					// The name passed here must equal the property name exactly, because a binding
					// listens by that string; renaming the property without changing the literal
					// leaves the view showing stale values without any error.
					this.PropertyChanged(this, new PropertyChangedEventArgs("DataLength"));
				}
			}
		}

		private ushort dataType;
		public ushort DataType
		{
			get { return this.dataType; }
			set
			{
				this.dataType = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DataType"));
				}
			}
		}

		/// <summary>
		/// The backing field is a byte, so values range from 0 to 255, narrower than the ushort
		/// counters that follow.
		/// </summary>
		private byte telemeteyDateCatalogNum;
		public byte TelemeteyDateCatalogNum
		{
			get { return this.telemeteyDateCatalogNum; }
			set
			{
				this.telemeteyDateCatalogNum = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("TelemeteyDateCatalogNum"));
				}
			}
		}

		private ushort telemetryCommandCounter;
		public ushort TelemetryCommandCounter
		{
			get { return this.telemetryCommandCounter; }
			set
			{
				this.telemetryCommandCounter = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("TelemetryCommandCounter"));
				}
			}
		}

		private ushort rightFrameCounterCAN;
		public ushort RightFrameCounterCAN
		{
			get { return this.rightFrameCounterCAN; }
			set
			{
				this.rightFrameCounterCAN = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("RightFrameCounterCAN"));
				}
			}
		}

		private ushort wrongFrameCounterCAN;
		public ushort WrongFrameCounterCAN
		{
			get { return this.wrongFrameCounterCAN; }
			set
			{
				this.wrongFrameCounterCAN = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("WrongFrameCounterCAN"));
				}
			}
		}

		private ushort lastExecuteCommand;
		public ushort LastExecuteCommand
		{
			get { return this.lastExecuteCommand; }
			set
			{
				this.lastExecuteCommand = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("LastExecuteCommand"));
				}
			}
		}

		/// <summary>
		/// The four quaternion components are kept as signed integers exactly as assigned. No
		/// scaling or normalisation happens here, so any conversion to a unit quaternion belongs to
		/// the code that reads them.
		/// </summary>
		private int quatQ1;
		public int QuatQ1
		{
			get { return this.quatQ1; }
			set
			{
				this.quatQ1 = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("QuatQ1"));
				}
			}
		}

		private int quatQ2;
		public int QuatQ2
		{
			get { return this.quatQ2; }
			set
			{
				this.quatQ2 = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("QuatQ2"));
				}
			}
		}

		private int quatQ3;
		public int QuatQ3
		{
			get { return this.quatQ3; }
			set
			{
				this.quatQ3 = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("QuatQ3"));
				}
			}
		}

		private int quatQ4;
		public int QuatQ4
		{
			get { return this.quatQ4; }
			set
			{
				this.quatQ4 = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("QuatQ4"));
				}
			}
		}

		/// <summary>
		/// This is a double, unlike most of its neighbours, so fractional values survive;
		/// notification works the same way as for the others.
		/// </summary>
		private double starInternelTime;
		public double StarInternelTime
		{
			get { return this.starInternelTime; }
			set
			{
				this.starInternelTime = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("StarInternelTime"));
				}
			}
		}

		/// <summary>
		/// This is a signed short, so negative readings from -32768 to 32767 are representable,
		/// while the unsigned fields around it cannot go below zero.
		/// </summary>
		private short temperature;
		public short Temperature
		{
			get { return this.temperature; }
			set
			{
				this.temperature = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("Temperature"));
				}
			}
		}

		private ushort imageExposureValue;
		public ushort ImageExposureValue
		{
			get { return this.imageExposureValue; }
			set
			{
				this.imageExposureValue = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ImageExposureValue"));
				}
			}
		}

		private ushort imageThreshold;

		public ushort ImageThreshold
		{
			get { return this.imageThreshold; }
			set
			{
				this.imageThreshold = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ImageThreshold"));
				}
			}
		}

		private ushort backgroundValue;
		public ushort BackgroundValue
		{
			get { return this.backgroundValue; }
			set
			{
				this.backgroundValue = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("BackgroundValue"));
				}
			}
		}

		private ushort internelProcessFlag;
		public ushort InternelProcessFlag
		{
			get { return this.internelProcessFlag; }
			set
			{
				this.internelProcessFlag = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("InternelProcessFlag"));
				}
			}
		}

		/// <summary>
		/// String properties store whatever text is given, including null or empty, and raise the
		/// change like any other property; formatting the text is up to the caller.
		/// </summary>
		private string selfcheckResult;
		public string SelfcheckResult
		{
			get { return this.selfcheckResult; }
			set
			{
				this.selfcheckResult = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SelfcheckResult"));
				}
			}
		}

		private string internelParaMonitor;
		public string InternelParaMonitor
		{
			get { return this.internelParaMonitor; }
			set
			{
				this.internelParaMonitor = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("InternelParaMonitor"));
				}
			}
		}

		private ushort imageMode;
		public ushort ImageMode { 
			get { return this.imageMode; }
			set
			{
				this.imageMode = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ImageMode"));
				}
			}
		}

		private ushort externelImageTransferSwitch;
		public ushort ExternelImageTransferSwitch
		{
			get { return this.externelImageTransferSwitch; }
			set
			{
				this.externelImageTransferSwitch = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ExternelImageTransferSwitch"));
				}
			}
		}

		private ushort validNagitiveStarNum;
		public ushort ValidNagitiveStarNum
		{
			get { return this.validNagitiveStarNum; }
			set
			{
				this.validNagitiveStarNum = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ValidNagitiveStarNum"));
				}
			}
		}

		/// <summary>
		/// This is kept as text rather than a number, so the class itself never interprets
		/// validity; comparing it is left to whoever reads it.
		/// </summary>
		private string dataValidFlag;
		public string DataValidFlag
		{
			get { return this.dataValidFlag; }
			set
			{
				this.dataValidFlag = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("DataValidFlag"));
				}
			}
		}

		private string productSerialNum;
		public string ProductSerialNum
		{
			get { return productSerialNum; }
			set
			{
				this.productSerialNum = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ProductSerialNum"));
				}
			}
		}

		private string internelSoftwareVersion;
		public string InternelSoftwareVersion
		{
			get { return internelSoftwareVersion; }
			set
			{
				this.internelSoftwareVersion = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("InternelSoftwareVersion"));
				}
			}
		}

		/// <summary>
		/// This is an unsigned 32-bit value, the widest counter here, ranging up to 4294967295.
		/// </summary>
		private uint imageFrameNum;
		public uint ImageFrameNum
		{
			get { return imageFrameNum; }
			set
			{
				this.imageFrameNum = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("ImageFrameNum"));
				}
			}
		}

		/// <summary>
		/// This reported value is stored separately from SetQuatFileterSwitch below; setting one
		/// never changes or notifies the other.
		/// </summary>
		private ushort quatFilterSwitch;
		public ushort QuatFilterSwitch
		{
			get { return quatFilterSwitch; }
			set
			{
				this.quatFilterSwitch = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("QuatFilterSwitch"));
				}
			}
		}

		private ushort fourStarThreshold;
		public ushort FourStarThreshold
		{
			get { return fourStarThreshold; }
			set
			{
				this.fourStarThreshold = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("FourStarThreshold"));
				}
			}
		}

		private ushort trackThreshold;
		public ushort TrackThreshold
		{
			get { return trackThreshold; }
			set
			{
				this.trackThreshold = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("TrackThreshold"));
				}
			}
		}

		/// <summary>
		/// The checksum is stored as text, and the class never verifies it against any other field.
		/// </summary>
		private string checkSum;
		public string CheckSum
		{
			get { return checkSum; }
			set
			{
				this.checkSum = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("CheckSum"));
				}
			}
		}

		/// <summary>
		/// This is an int with no range check, so any value a caller assigns is accepted and
		/// broadcast.
		/// </summary>
		private int workMode;
		public int WorkMode
		{
			get { return workMode; }
			set
			{
				this.workMode = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("WorkMode"));
				}
			}
		}

		/// <summary>
		/// This is declared int while the matching QuatFilterSwitch is ushort, so it can hold
		/// negative values or values above 65535 that the other cannot.
		/// </summary>
		private int setQuatFileterSwitch;
		public int SetQuatFileterSwitch
		{
			get { return setQuatFileterSwitch; }
			set
			{
				this.setQuatFileterSwitch = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SetQuatFileterSwitch"));
				}
			}
		}

		/// <summary>
		/// The Set-prefixed members from here on are ordinary stored properties like the rest;
		/// nothing in this class sends them anywhere or copies them into the reported fields.
		/// </summary>
		private ushort setValidNegiStarNum;
		public ushort SetValidNegiStarNum
		{
			get { return setValidNegiStarNum; }
			set
			{
				this.setValidNegiStarNum = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SetValidNegiStarNum"));
				}
			}
		}

		private ushort setExposureTime;
		public ushort SetExposureTime
		{
			get { return setExposureTime; }
			set
			{
				this.setExposureTime = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SetExposureTime"));
				}
			}
		}

		private ushort setImageFixedThreshold;
		public ushort SetImageFixedThreshold
		{
			get { return setImageFixedThreshold; }
			set
			{
				this.setImageFixedThreshold = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SetImageFixedThreshold"));
				}
			}
		}

		/// <summary>
		/// This is an unsigned 32-bit value like ImageFrameNum, so a value assigned from a signed
		/// source must be non-negative, or an unchecked cast by the caller will wrap it.
		/// </summary>
		private uint setSecondIntegerCali;
		public uint SetSecondIntegerCali
		{
			get { return setSecondIntegerCali; }
			set
			{
				this.setSecondIntegerCali = value;
				if (this.PropertyChanged != null)
				{
					this.PropertyChanged(this, new PropertyChangedEventArgs("SetSecondIntegerCali"));
				}
			}
		}





	}
}
