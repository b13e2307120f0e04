/*
 * Keeps the latest decoded power-subsystem telemetry as bindable properties and turns raw byte
 * frames into those values. Each Calculate_ method takes one byte array and reads fixed offsets.
 * It joins byte pairs into 16-bit words, which are big-endian everywhere except
 * Calculate_Temp_Measure_Info, which reads them little-endian. It scales each word with
 * per-channel constants and assigns the result through a property setter, which stores it and
 * raises PropertyChanged under that property's name. The methods share only this object's state.
 * Calculate_5VBUSChannel_Info reads ProtocalSelect to pick its coefficients, so set that first.
 * The 5V, 5V5/5V6, 12V and all-channel decoders write overlapping properties, so the last decoder
 * called wins.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// INotifyPropertyChanged is implemented by hand with no shared helper, so every property
    /// repeats the store-then-notify pattern. Nothing here takes a lock, and notifications are
    /// raised on whichever thread runs the setter or the Calculate_ method.
    /// </summary>
    public class EPSData : INotifyPropertyChanged
    {
        #region Field_private

        /// <summary>
        /// No Calculate_ method assigns this. It holds whatever a caller puts into RunTime and
        /// stays null until then.
        /// </summary>
        private string runTime;
        /// <summary>
        /// Two decoders write these voltage fields with different scale factors. They are
        /// Calculate_5VChannel_Info (or Calculate_5V5_5V6_Channel_Info for 5V5/5V6) and
        /// Calculate_AllChannel_Info. The stored value therefore depends on which of them ran last.
        /// </summary>
        private double voltage5V1;
        private double voltage5V2;
        private double voltage5V3;
        private double voltage5V4;
        private double voltage5V5;
        private double voltage5V6;
        /// <summary>
        /// The 5V4A voltage, current and temperature fields are filled only by
        /// Calculate_AllChannel_Info, from byte offsets 42 to 53.
        /// </summary>
        private double voltage5V4A_1;
        private double voltage5V4A_2;

        /// <summary>
        /// Current fields come from signed 16-bit words. They go negative whenever the top bit of
        /// the high byte is set, for example 0xFF9C gives -100 before scaling.
        /// </summary>
        private double current5V1;
        private double current5V2;
        private double current5V3;
        private double current5V4;
        private double current5V5;
        private double current5V6;
        private double current5V4A_1;
        private double current5V4A_2;

        /// <summary>
        /// Every temperature field except the on-chip and measuring-point ones uses the same rule,
        /// signed word * 0.125 / 32 (the same as dividing by 256). For example, 0x1900 = 6400 gives
        /// 6400 * 0.125 / 32 = 25.0.
        /// </summary>
        private double temperature5V1;
        private double temperature5V2;
        private double temperature5V3;
        private double temperature5V4;
        private double temperature5V5;
        private double temperature5V6;
        private double temperature5V4A_1;
        private double temperature5V4A_2;

        /// <summary>
        /// The 5VBUS channel 1 and 2 values are decoded by Calculate_5VBUSChannel_Info, whose
        /// voltage and current coefficients depend on protocalSelect. Channel 3 is not decoded
        /// there.
        /// </summary>
        private double voltage5VBUS1;
        private double voltage5VBUS2;
        private double voltage5VBUS3;

        private double current5VBUS1;
        private double current5VBUS2;
        private double current5VBUS3;

        private double temperature5VBUS1;
        private double temperature5VBUS2;
        private double temperature5VBUS3;

        /// <summary>
        /// Two decoders write the 12V fields. Calculate_12VChannel_Info reads offsets 0 to 23, and
        /// Calculate_AllChannel_Info reads offsets 54 to 77 with different factors.
        /// </summary>
        private double voltage12V1;
        private double voltage12V2;
        private double voltage12V3;
        private double voltage12V4;

        private double current12V1;
        private double current12V2;
        private double current12V3;
        private double current12V4;

        private double temperature12V1;
        private double temperature12V2;
        private double temperature12V3;
        private double temperature12V4;

        /// <summary>
        /// Calculate_Battery_Info fills voltageBattery_Low, currentBattery and temperatureBattery
        /// from a single 6-byte block.
        /// </summary>
        private double voltageBattery_High;
        private double voltageBattery_Low;
        private double currentBattery;
        private double temperatureBattery;

        /// <summary>
        /// The on-chip values use unsigned words, a 1.1465 multiplier and, for temperature, an
        /// offset. They do not follow the 0.125 / 32 rule of the other temperatures.
        /// </summary>
        private double voltageONChip;
        private double temperatureONChip;

        /// <summary>
        /// The solar panel fields are filled by Calculate_Solar_Panels_Info from two 6-byte blocks,
        /// with panel 1 at offset 0 and panel 2 at offset 6.
        /// </summary>
        private double voltageSolarPanel1;
        private double voltageSolarPanel2;
        private double currentSolarPanel1;
        private double currentSolarPanel2;
        private double temperatureSolarPanel1;
        private double temperatureSolarPanel2;

        /// <summary>
        /// Calculate_AllChannel_Info fills the 5V heat triple from offsets 36 to 41 and the VBUS
        /// triple from offsets 78 to 83.
        /// </summary>
        private double voltage5VHeat;
        private double voltageVBATHeat;
        private double voltageVBUS;
        private double current5VHeat;
        private double currentVBATHeat;
        private double currentVBUS;
        private double temperature5VHeat;
        private double temperatureVBATHeat;
        private double temperatureVBUS;

        /// <summary>
        /// The measuring-point temperatures are the only words decoded low byte first, and they are
        /// scaled by 1/16 instead of 0.125/32.
        /// </summary>
        private double temperaturePoint1;
        private double temperaturePoint2;

        /// <summary>
        /// Each flag is true when its bit in the switch bytes is 1. Calculate_Power_Switch_Info
        /// sets 14 of them: 5V1 to 5V6, 12V1 to 12V4, 5VHeat, VBUS, 5V4A_1 and 5V4A_2. The 5VBUS,
        /// VBAT heat and CAM heat flags change only through their setters.
        /// </summary>
        private bool powerState_5V1;
        private bool powerState_5V2;
        private bool powerState_5V3;
        private bool powerState_5V4;
        private bool powerState_5V5;
        private bool powerState_5V6;
        private bool powerState_5VBUS1;
        private bool powerState_5VBUS2;
        private bool powerState_5VBUS3;
        private bool powerState_5V4A_1;
        private bool powerState_5V4A_2;
        private bool powerState_12V1;
        private bool powerState_12V2;
        private bool powerState_12V3;
        private bool powerState_12V4;
        private bool powerState_VBAT_Heat1;
        private bool powerState_VBAT_Heat2;
        private bool powerState_CAM_Heat1;
        private bool powerState_CAM_Heat2;
        private bool powerState_VBUS;
        private bool powerState_5VHeat;

        /// <summary>
        /// Both counters come from unsigned 16-bit words, so after decoding they range from 0 to
        /// 65535 even though the field type is int.
        /// </summary>
        private int receive_Telemetry_CMD_Number;
        private int receive_Telecontrol_CMD_Number;
        /// <summary>
        /// After Calculate_Current_Control_State runs, this holds a label, a comma and the word in
        /// hex, for example "OBC,0x0F0F". It is null before the first decode.
        /// </summary>
        private string current_Conrol_State;
        /// <summary>
        /// Only the values 0 and 1 select a coefficient set in Calculate_5VBUSChannel_Info. It
        /// defaults to 0, so the first coefficient set applies until something assigns
        /// ProtocalSelect.
        /// </summary>
        private int protocalSelect;

        /// <summary>
        /// The two BCR blocks share one layout, decoded by Calculate_BCRS_Info from bytes 0 to 7
        /// for A and bytes 8 to 15 for B.
        /// </summary>
        private double voltageBCRA;
        private double voltageBCRB;
        private double currentBCRA;
        private double currentBCRB;
        private double temperatureBCRA;
        private double temperatureBCRB;
        /// <summary>
        /// These hold display text built from single status bytes, such as a mode label with the
        /// byte in parentheses, or "0x" followed by two hex digits.
        /// </summary>
        private string workmodeBCRA;
        private string workmodeBCRB;
        private string volConfigBCRA;
        private string volConfigBCRB;
        /// <summary>
        /// This is a plain int holder set only through Select_Current_Control_State, with no range
        /// check applied.
        /// </summary>
        private int select_Current_Control_State;
        #endregion

        /// <summary>
        /// Each setter raises this with its property name as a string literal, after the new value
        /// is stored. Listeners therefore read the updated value when they query the property from
        /// the handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The constructor does nothing, so numbers start at 0, flags at false and strings at null
        /// until a decoder or caller assigns them.
        /// </summary>
        public EPSData()
        {
        }

        #region 属性表

        /// <summary>
        /// This setter stores the reference as given, null included, with no conversion. It
        /// notifies even when the same string is assigned again.
        /// </summary>
        public string RunTime
        {
            get { return this.runTime; }
            set
            {
                this.runTime = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("RunTime"));
                }
            }
        }

        /// <summary>
        /// Calculate_5VChannel_Info and Calculate_AllChannel_Info both read this from bytes 0 and
        /// 1, with factors 4.88 * 1.997 and 4.886 * 1.50 respectively.
        /// </summary>
        public double Voltage5V1
        {
            get { return this.voltage5V1; }
            set
            {
                this.voltage5V1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    // The literal must match the property name exactly. If the property is renamed
                    // and this string is not, bindings keyed on the name stop receiving updates.
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V1"));
                }
            }
        }

        /// <summary>
        /// Both 5V decoders read this from bytes 6 and 7. Calculate_5VChannel_Info uses 4.88 *
        /// 1.993, and Calculate_AllChannel_Info uses 4.886 * 1.50.
        /// </summary>
        public double Voltage5V2
        {
            get { return this.voltage5V2; }
            set
            {
                this.voltage5V2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V2"));
                }
            }
        }

        public double Voltage5V3
        {
            get { return this.voltage5V3; }
            set
            {
                this.voltage5V3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V3"));
                }
            }
        }

        public double Voltage5V4
        {
            get { return this.voltage5V4; }
            set
            {
                this.voltage5V4 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V4"));
                }
            }
        }

        /// <summary>
        /// The two decoders read this from different offsets. Calculate_5V5_5V6_Channel_Info uses
        /// bytes 0 and 1 (factor 1.99), and Calculate_AllChannel_Info uses bytes 24 and 25.
        /// </summary>
        public double Voltage5V5
        {
            get { return this.voltage5V5; }
            set
            {
                this.voltage5V5 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V5"));
                }
            }
        }

        /// <summary>
        /// Calculate_5V5_5V6_Channel_Info reads this from bytes 6 and 7, while
        /// Calculate_AllChannel_Info reads it from bytes 30 and 31.
        /// </summary>
        public double Voltage5V6
        {
            get { return this.voltage5V6; }
            set
            {
                this.voltage5V6 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V6"));
                }
            }
        }

        /// <summary>
        /// Both decoders read this from bytes 2 and 3. For a word of -100, Calculate_5VChannel_Info
        /// gives -100 / 16.46 ≈ -6.075, while Calculate_AllChannel_Info gives -100 * 1.5625 / 5 /
        /// 4.167 ≈ -7.499.
        /// </summary>
        public double Current5V1
        {
            get { return this.current5V1; }
            set
            {
                this.current5V1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V1"));
                }
            }
        }

        public double Current5V2
        {
            get { return this.current5V2; }
            set
            {
                this.current5V2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V2"));
                }
            }
        }

        public double Current5V3
        {
            get { return this.current5V3; }
            set
            {
                this.current5V3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V3"));
                }
            }
        }

        public double Current5V4
        {
            get { return this.current5V4; }
            set
            {
                this.current5V4 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V4"));
                }
            }
        }

        public double Current5V5
        {
            get { return this.current5V5; }
            set
            {
                this.current5V5 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V5"));
                }
            }
        }

        public double Current5V6
        {
            get { return this.current5V6; }
            set
            {
                this.current5V6 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V6"));
                }
            }
        }

        /// <summary>
        /// This is read from bytes 4 and 5 by both decoders with the same 0.125 / 32 rule. For
        /// example, 0xFF00 = -256 gives -1.0.
        /// </summary>
        public double Temperature5V1
        {
            get { return this.temperature5V1; }
            set
            {
                this.temperature5V1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V1"));
                }
            }
        }

        public double Temperature5V2
        {
            get { return this.temperature5V2; }
            set
            {
                this.temperature5V2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V2"));
                }
            }
        }

        public double Temperature5V3
        {
            get { return this.temperature5V3; }
            set
            {
                this.temperature5V3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V3"));
                }
            }
        }

        public double Temperature5V4
        {
            get { return this.temperature5V4; }
            set
            {
                this.temperature5V4 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V4"));
                }
            }
        }

        public double Temperature5V5
        {
            get { return this.temperature5V5; }
            set
            {
                this.temperature5V5 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V5"));
                }
            }
        }

        public double Temperature5V6
        {
            get { return this.temperature5V6; }
            set
            {
                this.temperature5V6 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V6"));
                }
            }
        }

        /// <summary>
        /// Calculate_5VBUSChannel_Info reads this from bytes 0 and 1. If ProtocalSelect is neither
        /// 0 nor 1, the setter is not called and the previous value stays.
        /// </summary>
        public double Voltage5VBUS1
        {
            get { return this.voltage5VBUS1; }
            set
            {
                this.voltage5VBUS1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5VBUS1"));
                }
            }
        }

        public double Voltage5VBUS2
        {
            get { return this.voltage5VBUS2; }
            set
            {
                this.voltage5VBUS2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5VBUS2"));
                }
            }
        }

        /// <summary>
        /// Calculate_5VBUSChannel_Info decodes only channels 1 and 2. This value and the other
        /// channel-3 values change only when a caller assigns them.
        /// </summary>
        public double Voltage5VBUS3
        {
            get { return this.voltage5VBUS3; }
            set
            {
                this.voltage5VBUS3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5VBUS3"));
                }
            }
        }

        /// <summary>
        /// This is read from bytes 2 and 3 and divided by 2.70 when ProtocalSelect is 0, or by 9.6
        /// when it is 1.
        /// </summary>
        public double Current5VBUS1
        {
            get { return this.current5VBUS1; }
            set
            {
                this.current5VBUS1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5VBUS1"));
                }
            }
        }

        public double Current5VBUS2
        {
            get { return this.current5VBUS2; }
            set
            {
                this.current5VBUS2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5VBUS2"));
                }
            }
        }

        public double Current5VBUS3
        {
            get { return this.current5VBUS3; }
            set
            {
                this.current5VBUS3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5VBUS3"));
                }
            }
        }

        /// <summary>
        /// This temperature is read from bytes 4 and 5 and is set whatever ProtocalSelect holds.
        /// </summary>
        public double Temperature5VBUS1
        {
            get { return this.temperature5VBUS1; }
            set
            {
                this.temperature5VBUS1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5VBUS1"));
                }
            }
        }

        public double Temperature5VBUS2
        {
            get { return this.temperature5VBUS2; }
            set
            {
                this.temperature5VBUS2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5VBUS2"));
                }
            }
        }

        public double Temperature5VBUS3
        {
            get { return this.temperature5VBUS3; }
            set
            {
                this.temperature5VBUS3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5VBUS3"));
                }
            }
        }

        /// <summary>
        /// Calculate_12VChannel_Info reads this from bytes 0 and 1 with 4.88 * 4.365.
        /// Calculate_AllChannel_Info reads it from bytes 54 and 55 with 4.886 * 3.0.
        /// </summary>
        public double Voltage12V1
        {
            get { return this.voltage12V1; }
            set
            {
                this.voltage12V1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage12V1"));
                }
            }
        }

        public double Voltage12V2
        {
            get { return this.voltage12V2; }
            set
            {
                this.voltage12V2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage12V2"));
                }
            }
        }

        public double Voltage12V3
        {
            get { return this.voltage12V3; }
            set
            {
                this.voltage12V3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage12V3"));
                }
            }
        }

        public double Voltage12V4
        {
            get { return this.voltage12V4; }
            set
            {
                this.voltage12V4 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage12V4"));
                }
            }
        }

        /// <summary>
        /// For a word of 960, Calculate_12VChannel_Info gives 960 / 19.20 = 50.0.
        /// Calculate_AllChannel_Info gives 960 * 1.5625 / 5 / 5.5 ≈ 54.55.
        /// </summary>
        public double Current12V1
        {
            get { return this.current12V1; }
            set
            {
                this.current12V1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current12V1"));
                }
            }
        }

        public double Current12V2
        {
            get { return this.current12V2; }
            set
            {
                this.current12V2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current12V2"));
                }
            }
        }

        public double Current12V3
        {
            get { return this.current12V3; }
            set
            {
                this.current12V3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current12V3"));
                }
            }
        }

        public double Current12V4
        {
            get { return this.current12V4; }
            set
            {
                this.current12V4 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current12V4"));
                }
            }
        }

        public double Temperature12V1
        {
            get { return this.temperature12V1; }
            set
            {
                this.temperature12V1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature12V1"));
                }
            }
        }

        public double Temperature12V2
        {
            get { return this.temperature12V2; }
            set
            {
                this.temperature12V2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature12V2"));
                }
            }
        }

        public double Temperature12V3
        {
            get { return this.temperature12V3; }
            set
            {
                this.temperature12V3 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature12V3"));
                }
            }
        }

        public double Temperature12V4
        {
            get { return this.temperature12V4; }
            set
            {
                this.temperature12V4 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature12V4"));
                }
            }
        }

        public double VoltageBattery_High
        {
            get { return this.voltageBattery_High; }
            set
            {
                this.voltageBattery_High = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageBattery_High"));
                }
            }
        }

        /// <summary>
        /// Calculate_Battery_Info fills this from bytes 0 and 1 with a factor of 1.00. For example,
        /// 8192 gives 8192 * 4.886 / 32 / 1000 ≈ 1.2508.
        /// </summary>
        public double VoltageBattery_Low
        {
            get { return this.voltageBattery_Low; }
            set
            {
                this.voltageBattery_Low = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageBattery_Low"));
                }
            }
        }

        /// <summary>
        /// This is the signed word from bytes 2 and 3 times 1.5625 / 5, with no further divisor. A
        /// word of 1000 gives 312.5.
        /// </summary>
        public double CurrentBattery
        {
            get { return this.currentBattery; }
            set
            {
                this.currentBattery = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentBattery"));
                }
            }
        }

        public double TemperatureBattery
        {
            get { return this.temperatureBattery; }
            set
            {
                this.temperatureBattery = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureBattery"));
                }
            }
        }

        /// <summary>
        /// Unlike the other voltages, this one is not divided by 32 or 1000. A word of 1000 becomes
        /// 1146.5.
        /// </summary>
        public double VoltageONChip
        {
            get { return this.voltageONChip; }
            set
            {
                this.voltageONChip = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageONChip"));
                }
            }
        }

        public double TemperatureONChip
        {
            get { return this.temperatureONChip; }
            set
            {
                this.temperatureONChip = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureONChip"));
                }
            }
        }
        /// <summary>
        /// Panel 1 voltage is read from bytes 0 and 1 with factor 4.886 * 5.0741. Panel 2 uses the
        /// same formula on bytes 6 and 7.
        /// </summary>
        public double VoltageSolarPanel1
        {
            get { return this.voltageSolarPanel1; }
            set
            {
                this.voltageSolarPanel1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageSolarPanel1"));
                }
            }
        }

        public double VoltageSolarPanel2
        {
            get { return this.voltageSolarPanel2; }
            set
            {
                this.voltageSolarPanel2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageSolarPanel2"));
                }
            }
        }

        public double CurrentSolarPanel1
        {
            get { return this.currentSolarPanel1; }
            set
            {
                this.currentSolarPanel1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentSolarPanel1"));
                }
            }
        }

        public double CurrentSolarPanel2
        {
            get { return this.currentSolarPanel2; }
            set
            {
                this.currentSolarPanel2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentSolarPanel2"));
                }
            }
        }

        public double TemperatureSolarPanel1
        {
            get { return this.temperatureSolarPanel1; }
            set
            {
                this.temperatureSolarPanel1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureSolarPanel1"));
                }
            }
        }

        public double TemperatureSolarPanel2
        {
            get { return this.temperatureSolarPanel2; }
            set
            {
                this.temperatureSolarPanel2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureSolarPanel2"));
                }
            }
        }

        /// <summary>
        /// Only Calculate_AllChannel_Info writes this, from bytes 36 and 37 with the 5V-group
        /// factor 1.50.
        /// </summary>
        public double Voltage5VHeat
        {
            get { return this.voltage5VHeat; }
            set
            {
                this.voltage5VHeat = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5VHeat"));
                }
            }
        }

        public double VoltageVBATHeat
        {
            get { return this.voltageVBATHeat; }
            set
            {
                this.voltageVBATHeat = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageVBATHeat"));
                }
            }
        }

        /// <summary>
        /// Calculate_AllChannel_Info writes this from bytes 78 and 79 with factor 3.0, the same
        /// factor as the 12V channels.
        /// </summary>
        public double VoltageVBUS
        {
            get { return this.voltageVBUS; }
            set
            {
                this.voltageVBUS = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageVBUS"));
                }
            }
        }

        public double Current5VHeat
        {
            get { return this.current5VHeat; }
            set
            {
                this.current5VHeat = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5VHeat"));
                }
            }
        }

        public double CurrentVBATHeat
        {
            get { return this.currentVBATHeat; }
            set
            {
                this.currentVBATHeat = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentVBATHeat"));
                }
            }
        }

        public double CurrentVBUS
        {
            get { return this.currentVBUS; }
            set
            {
                this.currentVBUS = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentVBUS"));
                }
            }
        }

        public double Temperature5VHeat
        {
            get { return this.temperature5VHeat; }
            set
            {
                this.temperature5VHeat = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5VHeat"));
                }
            }
        }

        public double TemperatureVBATHeat
        {
            get { return this.temperatureVBATHeat; }
            set
            {
                this.temperatureVBATHeat = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureVBATHeat"));
                }
            }
        }

        public double TemperatureVBUS
        {
            get { return this.temperatureVBUS; }
            set
            {
                this.temperatureVBUS = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureVBUS"));
                }
            }
        }

        /// <summary>
        /// Calculate_Temp_Measure_Info fills this from bytes 0 and 1 read low byte first, with the
        /// signed word divided by 16.
        /// </summary>
        public double TemperaturePoint1
        {
            get { return this.temperaturePoint1; }
            set
            {
                this.temperaturePoint1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint1"));
                }
            }
        }

        public double TemperaturePoint2
        {
            get { return this.temperaturePoint2; }
            set
            {
                this.temperaturePoint2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint2"));
                }
            }
        }

        /// <summary>
        /// Convert.ToBoolean on a bool returns it unchanged. The value comes from bit 7 (the most
        /// significant bit) of byte 0 in Calculate_Power_Switch_Info.
        /// </summary>
        public bool PowerState_5V1
        {
            get { return this.powerState_5V1; }
            set
            {
                this.powerState_5V1 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V1"));
                }
            }
        }

        public bool PowerState_5V2
        {
            get { return this.powerState_5V2; }
            set
            {
                this.powerState_5V2 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V2"));
                }
            }
        }

        public bool PowerState_5V3
        {
            get { return this.powerState_5V3; }
            set
            {
                this.powerState_5V3 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V3"));
                }
            }
        }

        public bool PowerState_5V4
        {
            get { return this.powerState_5V4; }
            set
            {
                this.powerState_5V4 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V4"));
                }
            }
        }

        public bool PowerState_5V5
        {
            get { return this.powerState_5V5; }
            set
            {
                this.powerState_5V5 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V5"));
                }
            }
        }

        public bool PowerState_5V6
        {
            get { return this.powerState_5V6; }
            set
            {
                this.powerState_5V6 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V6"));
                }
            }
        }

        public bool PowerState_5VBUS1
        {
            get { return this.powerState_5VBUS1; }
            set
            {
                this.powerState_5VBUS1 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5VBUS1"));
                }
            }
        }

        public bool PowerState_5VBUS2
        {
            get { return this.powerState_5VBUS2; }
            set
            {
                this.powerState_5VBUS2 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5VBUS2"));
                }
            }
        }

        public bool PowerState_5VBUS3
        {
            get { return this.powerState_5VBUS3; }
            set
            {
                this.powerState_5VBUS3 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5VBUS3"));
                }
            }
        }

        public bool PowerState_12V1
        {
            get { return this.powerState_12V1; }
            set
            {
                this.powerState_12V1 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_12V1"));
                }
            }
        }

        /// <summary>
        /// This comes from bit 0 of byte 0, the last flag packed into the first switch byte.
        /// </summary>
        public bool PowerState_12V2
        {
            get { return this.powerState_12V2; }
            set
            {
                this.powerState_12V2 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_12V2"));
                }
            }
        }

        /// <summary>
        /// This comes from bit 7 of byte 1. The second switch byte starts again at its most
        /// significant bit.
        /// </summary>
        public bool PowerState_12V3
        {
            get { return this.powerState_12V3; }
            set
            {
                this.powerState_12V3 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_12V3"));
                }
            }
        }

        public bool PowerState_12V4
        {
            get { return this.powerState_12V4; }
            set
            {
                this.powerState_12V4 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_12V4"));
                }
            }
        }

        /// <summary>
        /// Calculate_Power_Switch_Info does not read this flag or the other heater and 5VBUS flags,
        /// so they keep whatever a caller last assigned.
        /// </summary>
        public bool PowerState_VBAT_Heat1
        {
            get { return this.powerState_VBAT_Heat1; }
            set
            {
                this.powerState_VBAT_Heat1 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_VBAT_Heat1"));
                }
            }
        }

        public bool PowerState_VBAT_Heat2
        {
            get { return this.powerState_VBAT_Heat2; }
            set
            {
                this.powerState_VBAT_Heat2 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_VBAT_Heat2"));
                }
            }
        }

        public bool PowerState_CAM_Heat1
        {
            get { return this.powerState_CAM_Heat1; }
            set
            {
                this.powerState_CAM_Heat1 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_CAM_Heat1"));
                }
            }
        }

        public bool PowerState_CAM_Heat2
        {
            get { return this.powerState_CAM_Heat2; }
            set
            {
                this.powerState_CAM_Heat2 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_CAM_Heat2"));
                }
            }
        }

        public bool PowerState_VBUS
        {
            get { return this.powerState_VBUS; }
            set
            {
                this.powerState_VBUS = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_VBUS"));
                }
            }
        }

        public bool PowerState_5VHeat
        {
            get { return this.powerState_5VHeat; }
            set
            {
                this.powerState_5VHeat = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5VHeat"));
                }
            }
        }

        /// <summary>
        /// Assigning this does not re-decode anything. Values already stored keep the old
        /// coefficients until Calculate_5VBUSChannel_Info runs again.
        /// </summary>
        public int ProtocalSelect
        {
            get { return this.protocalSelect; }
            set
            {
                this.protocalSelect = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("ProtocalSelect"));
                }
            }
        }

        /// <summary>
        /// This is set from the unsigned word in bytes 0 and 1 of the command-count frame, so it is
        /// never negative after decoding.
        /// </summary>
        public int Receive_Telemetry_CMD_Number
        {
            get { return this.receive_Telemetry_CMD_Number; }
            set
            {
                this.receive_Telemetry_CMD_Number = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Receive_Telemetry_CMD_Number"));
                }
            }
        }

        public int Receive_Telecontrol_CMD_Number
        {
            get { return this.receive_Telecontrol_CMD_Number; }
            set
            {
                this.receive_Telecontrol_CMD_Number = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Receive_Telecontrol_CMD_Number"));
                }
            }
        }

        /// <summary>
        /// Calculate_Current_Control_State is the only method in this class that writes this. The
        /// text combines a label with the raw word in hex.
        /// </summary>
        public string Current_Conrol_State
        {
            get { return this.current_Conrol_State; }
            set
            {
                this.current_Conrol_State = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current_Conrol_State"));
                }
            }
        }
        public int Select_Current_Control_State
        {
            get { return this.select_Current_Control_State; }
            set
            {
                this.select_Current_Control_State = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Select_Current_Control_State"));
                }
            }
        }

        /// <summary>
        /// This is read from bytes 0 and 1 as word * 4.886 * 4.0 / 32 / 1000. For example, 8192
        /// gives ≈ 5.0033.
        /// </summary>
        public double VoltageBCRA
        {
            get { return this.voltageBCRA; }
            set
            {
                this.voltageBCRA = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageBCRA"));
                }
            }
        }

        public double VoltageBCRB
        {
            get { return this.voltageBCRB; }
            set
            {
                this.voltageBCRB = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VoltageBCRB"));
                }
            }
        }

        public double CurrentBCRA
        {
            get { return this.currentBCRA; }
            set
            {
                this.currentBCRA = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentBCRA"));
                }
            }
        }

        public double CurrentBCRB
        {
            get { return this.currentBCRB; }
            set
            {
                this.currentBCRB = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CurrentBCRB"));
                }
            }
        }

        public double TemperatureBCRA
        {
            get { return this.temperatureBCRA; }
            set
            {
                this.temperatureBCRA = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureBCRA"));
                }
            }
        }

        public double TemperatureBCRB
        {
            get { return this.temperatureBCRB; }
            set
            {
                this.temperatureBCRB = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureBCRB"));
                }
            }
        }

        /// <summary>
        /// This is 0 mapped to one label, 1 to another, and any other byte to a fallback label,
        /// each followed by the byte in hex inside parentheses.
        /// </summary>
        public string WorkmodeBCRA
        {
            get { return this.workmodeBCRA; }
            set
            {
                this.workmodeBCRA = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("WorkmodeBCRA"));
                }
            }
        }

        public string WorkmodeBCRB
        {
            get { return this.workmodeBCRB; }
            set
            {
                this.workmodeBCRB = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("WorkmodeBCRB"));
                }
            }
        }

        /// <summary>
        /// This is the raw byte 7 of the BCR frame shown as "0x" plus two uppercase hex digits. It
        /// is not interpreted further.
        /// </summary>
        public string VolConfigBCRA
        {
            get { return this.volConfigBCRA; }
            set
            {
                this.volConfigBCRA = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VolConfigBCRA"));
                }
            }
        }

        public string VolConfigBCRB
        {
            get { return this.volConfigBCRB; }
            set
            {
                this.volConfigBCRB = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("VolConfigBCRB"));
                }
            }
        }

        public double Voltage5V4A_1
        {
            get { return this.voltage5V4A_1; }
            set
            {
                this.voltage5V4A_1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Voltage5V4A_1"));
                }
            }
        }

        public double Voltage5V4A_2
        {
            get { return this.voltage5V4A_2; }
            set
            {
                this.voltage5V4A_2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged!=null)
                {
                    // Calling the delegate directly behaves the same as the Invoke form used by
                    // the other setters.
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Voltage5V4A_2"));
                }
            }
        }

        /// <summary>
        /// Calculate_AllChannel_Info sets this from bytes 44 and 45 as word * 1.5625 / 10.8. This
        /// differs from the /5 / 4.167 divisor of the other 5V currents.
        /// </summary>
        public double Current5V4A_1
        {
            get { return this.current5V4A_1; }
            set
            {
                this.current5V4A_1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V4A_1"));
                }
            }
        }

        public double Current5V4A_2
        {
            get { return this.current5V4A_2; }
            set
            {
                this.current5V4A_2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Current5V4A_2"));
                }
            }
        }

        public double Temperature5V4A_1
        {
            get { return this.temperature5V4A_1; }
            set
            {
                this.temperature5V4A_1 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V4A_1"));
                }
            }
        }

        public double Temperature5V4A_2
        {
            get { return this.temperature5V4A_2; }
            set
            {
                this.temperature5V4A_2 = System.Convert.ToDouble(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Temperature5V4A_2"));
                }
            }
        }

        /// <summary>
        /// This comes from bit 3 of byte 1 in Calculate_Power_Switch_Info, and PowerState_5V4A_2
        /// comes from bit 2.
        /// </summary>
        public bool PowerState_5V4A_1
        {
            get { return this.powerState_5V4A_1; }
            set
            {
                this.powerState_5V4A_1 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V4A_1"));
                }
            }
        }

        public bool PowerState_5V4A_2
        {
            get { return this.powerState_5V4A_2; }
            set
            {
                this.powerState_5V4A_2 = System.Convert.ToBoolean(value);
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerState_5V4A_2"));
                }
            }
        }

        #endregion

        #region 方法

        /// <summary>
        /// 计算5V电源组通道信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_5VChannel_Info(byte[] dataBytes)
        {
            // The method needs at least 24 bytes: four channels of six bytes each, holding an
            // unsigned voltage word, a signed current word and a signed temperature word, all high
            // byte first. A shorter array throws IndexOutOfRangeException partway through, after
            // earlier channels have already been assigned and notified.
            try
            {
                // Voltage words are read unsigned. Convert.ToUInt16 cannot overflow here, because
                // a byte shifted left by 8 and ORed with a byte is at most 0xFFFF.
                UInt16 hex = 0;
                // The explicit (Int16) cast on the int result wraps 0x8000 to 0xFFFF into negative
                // values in the default unchecked context. For example, 0xFFF0 becomes -16.
                Int16 sign = 0;
                //5V_1
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // Worked example: with hex = 8192, 8192 / 32 = 256, 256 * 4.88 = 1249.28, times
                // 1.997 gives ≈ 2494.81, and dividing by 1000 gives ≈ 2.4948.
                this.Voltage5V1 = (hex * 4.88 * 1.997 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // Each channel has its own current divisor. A word of 256 gives 256 / 16.46 ≈
                // 15.55 here.
                this.Current5V1 = (sign) / 16.46;
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                // A word of 0x0C80 = 3200 gives 3200 * 0.125 / 32 = 12.5.
                this.Temperature5V1 = ((sign) * 0.125) / 32.0;

                //5V_2
                hex = System.Convert.ToUInt16(dataBytes[6] << 8 | dataBytes[7]);
                // Channels 2 and 3 share the voltage factor 1.993 but use different current
                // divisors, 16.89 and 14.67.
                this.Voltage5V2 = (hex * 4.88 * 1.993 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[8] << 8 | dataBytes[9]);
                this.Current5V2 = (sign) / 16.89;
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.Temperature5V2 = ((sign) * 0.125) / 32.0;

                //5V_3
                hex = System.Convert.ToUInt16(dataBytes[12] << 8 | dataBytes[13]);
                this.Voltage5V3 = (hex * 4.88 * 1.993 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[14] << 8 | dataBytes[15]);
                this.Current5V3 = (sign) / 14.67;
                sign = (Int16)(dataBytes[16] << 8 | dataBytes[17]);
                this.Temperature5V3 = ((sign) * 0.125) / 32.0;

                //5V_4
                hex = System.Convert.ToUInt16(dataBytes[18] << 8 | dataBytes[19]);
                // With factor 2.0, hex 8192 gives 256 * 4.88 * 2 / 1000 = 2.49856.
                this.Voltage5V4 = (hex * 4.88 * 2.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[20] << 8 | dataBytes[21]);
                this.Current5V4 = (sign) / 15.13;
                sign = (Int16)(dataBytes[22] << 8 | dataBytes[23]);
                this.Temperature5V4 = ((sign) * 0.125) / 32.0;
            }

            catch (Exception e)
            {
                // The catch passes any exception on to the caller. Properties assigned before the
                // failure keep their new values.
                throw e;
            }
        }

        /// <summary>
        /// 计算5VBUS通道信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_5VBUSChannel_Info(byte[] dataBytes)
        {
            // The method needs at least 12 bytes: channel 1 at offsets 0 to 5 and channel 2 at
            // offsets 6 to 11, each holding voltage, current and temperature words.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                //电压通道1
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192, ProtocalSelect 0 gives 1249.28 * 2.0 * 1.3229 / 1000 ≈ 3.3053,
                // and ProtocalSelect 1 gives 1249.28 * 4.05 / 1000 ≈ 5.0596. Any other value skips
                // the assignment.
                if (this.ProtocalSelect == 0)
                    this.Voltage5VBUS1 = (hex * 4.88 * 2.0 * 1.3229 / 32.0) / 1000.0;
                else if (this.ProtocalSelect == 1)
                    this.Voltage5VBUS1 = (hex * 4.88 * 4.05 / 32.0) / 1000.0;
                //电流通道1
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // A current word of 270 gives 270 / 2.70 = 100.0 under ProtocalSelect 0, and 270 /
                // 9.6 = 28.125 under ProtocalSelect 1.
                if (this.ProtocalSelect == 0)
                    this.Current5VBUS1 = (sign) / 2.70;
                else if (this.ProtocalSelect == 1)
                    this.Current5VBUS1 = (sign) / 9.6;
                //温度通道1
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                // This temperature is set unconditionally, so it updates even when ProtocalSelect
                // is outside 0 and 1.
                this.Temperature5VBUS1 = ((sign) * 0.125) / 32.0;

                //电压通道2
                hex = System.Convert.ToUInt16(dataBytes[6] << 8 | dataBytes[7]);
                // Channel 2 uses 1.9934 under ProtocalSelect 0 and 3.99 under ProtocalSelect 1,
                // which differ from channel 1's factors.
                if (this.ProtocalSelect == 0)
                    this.Voltage5VBUS2 = (hex * 4.88 * 1.9934 / 32.0) / 1000.0;
                else if (this.ProtocalSelect == 1)
                    this.Voltage5VBUS2 = (hex * 4.88 * 3.99 / 32.0) / 1000.0;
                //电流通道2
                sign = (Int16)(dataBytes[8] << 8 | dataBytes[9]);
                // A word of 113 gives 11.3 under ProtocalSelect 0 and 10.0 under ProtocalSelect 1.
                if (this.ProtocalSelect == 0)
                    this.Current5VBUS2 = (sign) / 10.0;
                else if (this.ProtocalSelect == 1)
                    this.Current5VBUS2 = (sign) / 11.3;
                //温度通道2
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.Temperature5VBUS2 = ((sign) * 0.125) / 32.0;
            }

            catch (Exception e)
            {
                // The exception is rethrown to the caller. Channel 1 values may already have been
                // replaced.
                throw e;
            }
        }
        /// <summary>
        /// 计算5.0V_5,5.0V_6通道信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_5V5_5V6_Channel_Info(byte[] dataBytes)
        {
            // The method needs at least 12 bytes: 5V5 at offsets 0 to 5 and 5V6 at offsets 6 to
            // 11.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                //5V_5
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192: 1249.28 * 1.99 / 1000 ≈ 2.4861.
                this.Voltage5V5 = (hex * 4.88 * 1.99 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // Current divisors differ per channel: 15.05 for 5V5 and 15.25 for 5V6.
                this.Current5V5 = (sign) / 15.05;
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                this.Temperature5V5 = ((sign) * 0.125) / 32.0;
                //5V_6
                hex = System.Convert.ToUInt16(dataBytes[6] << 8 | dataBytes[7]);
                // The factors appear in a different order, but the result equals hex * 4.88 * 2.0
                // / 32 / 1000. For example, 8192 gives 2.49856.
                this.Voltage5V6 = (hex * 2.0 * 4.88 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[8] << 8 | dataBytes[9]);
                this.Current5V6 = (sign) / 15.25;
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.Temperature5V6 = ((sign) * 0.125) / 32.0;
            }

            catch (Exception e)
            {
                // A short or null array surfaces here as the caller's exception. 5V5 may already
                // be updated.
                throw e;
            }
        }

        /// <summary>
        /// 计算12V电源组通道信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_12VChannel_Info(byte[] dataBytes)
        {
            // The method needs at least 24 bytes: four 6-byte channel blocks, 12V1 to 12V4, at
            // offsets 0, 6, 12 and 18.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                //12V_1
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192: 1249.28 * 4.365 / 1000 ≈ 5.4531.
                this.Voltage12V1 = (hex * 4.88 * 4.365 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // All four 12V currents here share the divisor 19.20. Only the voltage factors
                // differ per channel.
                this.Current12V1 = (sign) / 19.20;
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                this.Temperature12V1 = ((sign) * 0.125) / 32.0;
                //12V_2
                hex = System.Convert.ToUInt16(dataBytes[6] << 8 | dataBytes[7]);
                // The channel voltage factors are 4.306, 4.315 and 4.314 for 12V2 to 12V4.
                this.Voltage12V2 = (hex * 4.88 * 4.306 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[8] << 8 | dataBytes[9]);
                this.Current12V2 = (sign) / 19.20;
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.Temperature12V2 = ((sign) * 0.125) / 32.0;
                //12V_3
                hex = System.Convert.ToUInt16(dataBytes[12] << 8 | dataBytes[13]);
                this.Voltage12V3 = (hex * 4.88 * 4.315 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[14] << 8 | dataBytes[15]);
                this.Current12V3 = (sign) / 19.20;
                sign = (Int16)(dataBytes[16] << 8 | dataBytes[17]);
                this.Temperature12V3 = ((sign) * 0.125) / 32.0;
                //12V_4
                hex = System.Convert.ToUInt16(dataBytes[18] << 8 | dataBytes[19]);
                this.Voltage12V4 = (hex * 4.88 * 4.314 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[20] << 8 | dataBytes[21]);
                this.Current12V4 = (sign) / 19.20;
                sign = (Int16)(dataBytes[22] << 8 | dataBytes[23]);
                this.Temperature12V4 = ((sign) * 0.125) / 32.0;
            }

            catch (Exception e)
            {
                // The exception is rethrown. Channels decoded before a short array ran out keep
                // their new values.
                throw e;
            }
        }

        /// <summary>
        /// 计算电源通道信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_AllChannel_Info(byte[] dataBytes)
        {
            // The method needs at least 84 bytes: fourteen 6-byte groups in the order 5V1 to 5V6,
            // 5VHeat, 5V4A_1, 5V4A_2, 12V1 to 12V4 and VBUS. Group k starts at byte 6k. Every
            // voltage here uses 4.886 instead of 4.88.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                //5V_1
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192: 256 * 4.886 = 1250.816, times 1.50 is 1876.224, and dividing by
                // 1000 gives ≈ 1.8762.
                this.Voltage5V1 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // A word of 1000 gives 1000 * 1.5625 = 1562.5, then / 5 = 312.5, then / 4.167 ≈
                // 74.99.
                this.Current5V1 = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                this.Temperature5V1 = ((sign) * 0.125) / 32.0;
                //5V_2
                hex = System.Convert.ToUInt16(dataBytes[6] << 8 | dataBytes[7]);
                this.Voltage5V2 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[8] << 8 | dataBytes[9]);
                this.Current5V2 = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.Temperature5V2 = ((sign) * 0.125) / 32.0;
                //5V_3
                hex = System.Convert.ToUInt16(dataBytes[12] << 8 | dataBytes[13]);
                this.Voltage5V3 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[14] << 8 | dataBytes[15]);
                this.Current5V3 = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[16] << 8 | dataBytes[17]);
                this.Temperature5V3 = ((sign) * 0.125) / 32.0;
                //5V_4
                hex = System.Convert.ToUInt16(dataBytes[18] << 8 | dataBytes[19]);
                this.Voltage5V4 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[20] << 8 | dataBytes[21]);
                this.Current5V4 = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[22] << 8 | dataBytes[23]);
                this.Temperature5V4 = ((sign) * 0.125) / 32.0;
                //5V_5
                hex = System.Convert.ToUInt16(dataBytes[24] << 8 | dataBytes[25]);
                this.Voltage5V5 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[26] << 8 | dataBytes[27]);
                this.Current5V5 = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[28] << 8 | dataBytes[29]);
                this.Temperature5V5 = ((sign) * 0.125) / 32.0;
                //5V_6
                hex = System.Convert.ToUInt16(dataBytes[30] << 8 | dataBytes[31]);
                this.Voltage5V6 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[32] << 8 | dataBytes[33]);
                this.Current5V6 = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[34] << 8 | dataBytes[35]);
                this.Temperature5V6 = ((sign) * 0.125) / 32.0;
                //5V_Heat
                hex = System.Convert.ToUInt16(dataBytes[36] << 8 | dataBytes[37]);
                // The 5V heat group follows the same voltage and current rules as 5V1 to 5V6.
                this.Voltage5VHeat = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[38] << 8 | dataBytes[39]);
                this.Current5VHeat = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[40] << 8 | dataBytes[41]);
                this.Temperature5VHeat = ((sign) * 0.125) / 32.0;
                //5V_4A_1
                hex = System.Convert.ToUInt16(dataBytes[42] << 8 | dataBytes[43]);
                // The 5V4A voltages use the same 1.50 factor as the other 5V channels.
                this.Voltage5V4A_1 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[44] << 8 | dataBytes[45]);
                // The 4A currents skip the division by 5. A word of 1000 gives 1562.5 / 10.8 ≈
                // 144.68.
                this.Current5V4A_1 = (sign * 1.5625) / 10.8;
                sign = (Int16)(dataBytes[46] << 8 | dataBytes[47]);
                this.Temperature5V4A_1 = ((sign) * 0.125) / 32.0;
                //5V_4A_2
                hex = System.Convert.ToUInt16(dataBytes[48] << 8 | dataBytes[49]);
                this.Voltage5V4A_2 = (hex * 4.886 * 1.50 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[50] << 8 | dataBytes[51]);
                this.Current5V4A_2 = (sign * 1.5625) / 10.8;
                sign = (Int16)(dataBytes[52] << 8 | dataBytes[53]);
                this.Temperature5V4A_2 = ((sign) * 0.125) / 32.0;
                //12V_1
                hex = System.Convert.ToUInt16(dataBytes[54] << 8 | dataBytes[55]);
                // The 12V voltages use a factor of 3.0. For example, 8192 gives 1250.816 * 3 /
                // 1000 ≈ 3.7524.
                this.Voltage12V1 = (hex * 4.886 * 3.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[56] << 8 | dataBytes[57]);
                // A word of 1000 gives 1562.5 / 5 / 5.5 ≈ 56.82.
                this.Current12V1 = (sign * 1.5625) / 5.0 / 5.5;
                sign = (Int16)(dataBytes[58] << 8 | dataBytes[59]);
                this.Temperature12V1 = ((sign) * 0.125) / 32.0;
                //12V_2
                hex = System.Convert.ToUInt16(dataBytes[60] << 8 | dataBytes[61]);
                this.Voltage12V2 = (hex * 4.886 * 3.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[62] << 8 | dataBytes[63]);
                this.Current12V2 = (sign * 1.5625) / 5.0 / 5.5;
                sign = (Int16)(dataBytes[64] << 8 | dataBytes[65]);
                this.Temperature12V2 = ((sign) * 0.125) / 32.0;
                //12V_3
                hex = System.Convert.ToUInt16(dataBytes[66] << 8 | dataBytes[67]);
                this.Voltage12V3 = (hex * 4.886 * 3.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[68] << 8 | dataBytes[69]);
                this.Current12V3 = (sign * 1.5625) / 5.0 / 5.5;
                sign = (Int16)(dataBytes[70] << 8 | dataBytes[71]);
                this.Temperature12V3 = ((sign) * 0.125) / 32.0;
                //12V_4
                hex = System.Convert.ToUInt16(dataBytes[72] << 8 | dataBytes[73]);
                this.Voltage12V4 = (hex * 4.886 * 3.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[74] << 8 | dataBytes[75]);
                this.Current12V4 = (sign * 1.5625) / 5.0 / 5.5;
                sign = (Int16)(dataBytes[76] << 8 | dataBytes[77]);
                this.Temperature12V4 = ((sign) * 0.125) / 32.0;

                //VBUS
                hex = System.Convert.ToUInt16(dataBytes[78] << 8 | dataBytes[79]);
                // VBUS uses the 12V voltage factor 3.0, but its current (next lines) uses the 5V
                // divisor 4.167.
                this.VoltageVBUS = (hex * 4.886 * 3.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[80] << 8 | dataBytes[81]);
                this.CurrentVBUS = (sign * 1.5625) / 5.0 / 4.167;
                sign = (Int16)(dataBytes[82] << 8 | dataBytes[83]);
                this.TemperatureVBUS = ((sign) * 0.125) / 32.0;
            }

            catch (Exception e)
            {
                // Any failure is passed on after the properties already decoded have been updated
                // and announced.
                throw e;
            }
        }

        /// <summary>
        /// 计算蓄电池组信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Battery_Info(byte[] dataBytes)
        {
            // The method needs at least 6 bytes: a voltage word, a current word and a temperature
            // word.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                //取消了电池组A和B之分
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192 and factor 1.00, the result is 1250.816 / 1000 ≈ 1.2508.
                this.VoltageBattery_Low = (hex * 4.886 * 1.00 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // A signed word of -1000 gives -1562.5 / 5 = -312.5. Negative words give negative
                // results.
                this.CurrentBattery = (sign * 1.5625) / 5.0;
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                // The temperature uses the shared 0.125 / 32 rule. For example, 0x1900 gives 25.0.
                this.TemperatureBattery = ((sign) * 0.125) / 32.0;
            }

            catch(Exception e)
            {
                // The exception is rethrown to the caller.
                throw e;
            }
        }

        /// <summary>
        /// 计算片上温度传感器信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_ONChip_Info(byte[] dataBytes)
        {
            // The method needs at least 4 bytes, and both words are read as unsigned.
            try
            {
                UInt16 hex = 0;
                //电压测量
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // The voltage is a plain product. For example, 1000 gives 1146.5.
                this.VoltageONChip = hex * 1.1465;
                //片上温度测量
                hex = System.Convert.ToUInt16(dataBytes[2] << 8 | dataBytes[3]);
                // For example, 800 gives 800 * 1.1465 = 917.2, minus 856 is 61.2, and / 3.33 ≈
                // 18.38. Any word of 746 or below gives a negative result.
                this.TemperatureONChip = ((hex * 1.1465) - 856.0) / 3.33;
            }

            catch (Exception e)
            {
                // The exception is rethrown. The voltage may already be updated.
                throw e;
            }
        }

        /// <summary>
        /// 计算开关量状态信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Power_Switch_Info(byte[] dataBytes)
        {
            // The method needs at least 2 bytes. Byte 0 packs eight flags from the most
            // significant bit down, and byte 1 packs six more.
            try
            {
                // Shifting then masking with 0x1 leaves 0 or 1, so the equality test below is a
                // single-bit check.
                UInt16 hex = 0;
                //Byte1
                //5V1
                hex = System.Convert.ToUInt16((dataBytes[0] >> 7) & 0x1);
                // For example, byte 0 = 0xA4 (1010 0100) turns on 5V1, 5V3 and 5V6 and turns off
                // the other five flags from this byte.
                this.PowerState_5V1 = (hex == 0x1);

                //5V2
                hex = System.Convert.ToUInt16((dataBytes[0] >> 6) & 0x1);
                this.PowerState_5V2 = (hex == 0x1);

                //5V3
                hex = System.Convert.ToUInt16((dataBytes[0] >> 5) & 0x1);
                this.PowerState_5V3 = (hex == 0x1);

                //5V4
                hex = System.Convert.ToUInt16((dataBytes[0] >> 4) & 0x1);
                this.PowerState_5V4 = (hex == 0x1);

                //5V5
                hex = System.Convert.ToUInt16((dataBytes[0] >> 3) & 0x1);
                this.PowerState_5V5 = (hex == 0x1);

                //5V6
                hex = System.Convert.ToUInt16((dataBytes[0] >> 2) & 0x1);
                this.PowerState_5V6 = (hex == 0x1);

                //12V1
                hex = System.Convert.ToUInt16((dataBytes[0] >> 1) & 0x1);
                this.PowerState_12V1 = (hex == 0x1);

                //12V2
                hex = System.Convert.ToUInt16((dataBytes[0]) & 0x1);
                this.PowerState_12V2 = (hex == 0x1);

                //Byte2
                //12V3
                hex = System.Convert.ToUInt16((dataBytes[1] >> 7) & 0x1);
                // Byte 1 restarts at bit 7 with 12V3, followed by 12V4, 5VHeat, VBUS and the two
                // 5V4A flags.
                this.PowerState_12V3 = (hex == 0x1);

                //12V4
                hex = System.Convert.ToUInt16((dataBytes[1] >> 6) & 0x1);
                this.PowerState_12V4 = (hex == 0x1);

                //5V_Heat
                hex = System.Convert.ToUInt16((dataBytes[1] >> 5) & 0x1);
                this.PowerState_5VHeat = (hex == 0x1);

                //VBUS
                hex = System.Convert.ToUInt16((dataBytes[1] >> 4) & 0x1);
                this.PowerState_VBUS = (hex == 0x1);

                //5V_4A_1
                hex = System.Convert.ToUInt16((dataBytes[1] >> 3) & 0x1);
                this.PowerState_5V4A_1 = (hex == 0x1);

                //5V_4A_2
                hex = System.Convert.ToUInt16((dataBytes[1] >> 2) & 0x1);
                // Bits 1 and 0 of byte 1 are not read, so their values do not affect any flag.
                this.PowerState_5V4A_2 = (hex == 0x1);
            }

            catch (Exception e)
            {
                // The exception is rethrown. A one-byte array fails only after all eight byte-0
                // flags are set.
                throw e;
            }
        }

        /// <summary>
        /// 计算太阳翼遥测
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Solar_Panels_Info(byte[] dataBytes)
        {
            // The method needs at least 12 bytes: one 6-byte block per panel, each holding
            // voltage, current and temperature words.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                //太阳翼1
                //电压测量
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192: 1250.816 * 5.0741 / 1000 ≈ 6.3468.
                this.VoltageSolarPanel1 = (hex * 4.886*5.0741 / 32.0) / 1000.0;
                //电流测量
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // A word of 1000 gives 1562.5 / 10 = 156.25.
                this.CurrentSolarPanel1 = (sign * 1.5625) / 10.0;
                //温度测量
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                this.TemperatureSolarPanel1 = ((sign) * 0.125) / 32.0;

                //太阳翼2
                //电压测量
                hex = System.Convert.ToUInt16(dataBytes[6] << 8 | dataBytes[7]);
                // Panel 2 uses the same factor on bytes 6 and 7.
                this.VoltageSolarPanel2 = (hex * 4.886*5.0741 / 32.0) / 1000.0;
                //电流测量
                sign = (Int16)(dataBytes[8] << 8 | dataBytes[9]);
                this.CurrentSolarPanel2 = (sign * 1.5625) / 10.0;
                //温度测量
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.TemperatureSolarPanel2 = ((sign) * 0.125) / 32.0;
            }

            catch (Exception e)
            {
                // The exception is rethrown. Panel 1 may already be updated.
                throw e;
            }
        }
         
        /// <summary>
        /// 计算温度测点信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Temp_Measure_Info(byte[] dataBytes)
        {                        
            // The method needs at least 4 bytes. Each word is read low byte first, unlike every
            // other decoder here.
            try
            {
                // Only signed words are needed here, since both values are temperatures.
                Int16 sign = 0;
                //1#测点温度
                sign = (Int16)(dataBytes[1] << 8 | dataBytes[0]);
                // For example, bytes {0x90, 0x01} form 0x0190 = 400, which gives 400 / 16 = 25.0.
                // Bytes {0x70, 0xFE} form 0xFE70 = -400, which gives -25.0.
                this.TemperaturePoint1 = ((sign) / 16.0);

                //2#测点温度
                sign = (Int16)(dataBytes[3] << 8 | dataBytes[2]);
                // The second point is read from bytes 2 and 3 in the same low-first order.
                this.TemperaturePoint2 = ((sign) / 16.0);
            }

            catch (Exception e)
            {
                // The exception is rethrown to the caller.
                throw e;
            }
        }
         
        /// <summary>
        /// 计算遥测/遥控指令接收统计
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Receive_Command_Number(byte[] dataBytes)
        {            
            // The method needs at least 4 bytes: telemetry count in bytes 0 and 1, telecontrol
            // count in bytes 2 and 3, each high byte first.
            try
            {
                UInt16 hex = 0;
                // The unsigned word converts to int without sign change. For example, bytes {0x01,
                // 0x2C} give 300.
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                this.Receive_Telemetry_CMD_Number = hex;
                hex = System.Convert.ToUInt16(dataBytes[2] << 8 | dataBytes[3]);
                // This is assigned only after the telemetry count, so a 2- or 3-byte array updates
                // the first counter before failing.
                this.Receive_Telecontrol_CMD_Number = hex;
            }

            catch(Exception e)
            {
                // The exception is rethrown. The first counter may already be updated.
                throw e;
            }
        }
        /// <summary>
        /// 计算当前控制权归属
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Current_Control_State(byte[] dataBytes)
        {
            // The method needs at least 2 bytes, read as one unsigned big-endian word.
            try
            {
                // The bytes are combined the same way as the other unsigned words. For example,
                // {0x0F, 0x0F} gives 0x0F0F.
                UInt16 hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // Only the exact words 0x0F0F, 0xF0F0 and 0x5555 get a named label, and every
                // other value falls through to the last branch. X2 pads to at least two digits, so
                // 0x0005 is written as "0x05" while the matched words show four digits.
                if (hex == 0x0F0F)
                {
                    //OBC控制权
                    this.Current_Conrol_State = "OBC,0x" + hex.ToString("X2");
                }
                else if (hex == 0xF0F0)
                {
                    //PLA控制权
                    this.Current_Conrol_State = "PLA,0x" + hex.ToString("X2");
                }
                else if (hex == 0x5555)
                {
                    //EPS控制权
                    this.Current_Conrol_State = "EPS,0x" + hex.ToString("X2");
                }
                else
                {
                    //无效控制权
                    this.Current_Conrol_State = "无效,0x" + hex.ToString("X2");
                }
            }

            catch (Exception e)
            {
                // The exception is rethrown. No property changes if the array is too short.
                throw(e);
            }
        }

        /// <summary>
        /// 计算BCRS电压、电流、温度、工作模式、配置信息
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_BCRS_Info(byte[] dataBytes)
        {
            // The method needs at least 16 bytes: BCR A at offsets 0 to 7 and BCR B at offsets 8
            // to 15. Each block holds a voltage word, a current word, a temperature word, a mode
            // byte and a configuration byte.
            try
            {
                UInt16 hex = 0;
                Int16 sign = 0;
                hex = System.Convert.ToUInt16(dataBytes[0] << 8 | dataBytes[1]);
                // With hex 8192: 1250.816 * 4.0 / 1000 ≈ 5.0033.
                this.VoltageBCRA = (hex * 4.886 * 4.0 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[2] << 8 | dataBytes[3]);
                // A word of 1000 gives 1562.5 / 5 = 312.5.
                this.CurrentBCRA = (sign * 1.5625) / 5.00;
                sign = (Int16)(dataBytes[4] << 8 | dataBytes[5]);
                this.TemperatureBCRA = ((sign) * 0.125) / 32.0;

                // Convert.ToByte on a byte returns the same value, so this simply copies byte 6.
                Byte me = Convert.ToByte(dataBytes[6]);
                // Mode 0 and mode 1 each get a label. Any other byte gets the fallback label, with
                // the byte in hex in parentheses, for example 7 becomes "(07)".
                if (me == 0)
                    this.WorkmodeBCRA = "调压(" + me.ToString("X2") + ")";
                else if (me == 1)
                    this.WorkmodeBCRA = "限流(" + me.ToString("X2") + ")";
                else
                    this.WorkmodeBCRA = "无效(" + me.ToString("X2") + ")";

                // Byte 7 is shown raw. For example, 0x3C becomes "0x3C".
                this.VolConfigBCRA = "0x" + dataBytes[7].ToString("X2");

                // Block B repeats the A layout, shifted by 8 bytes.
                hex = System.Convert.ToUInt16(dataBytes[8] << 8 | dataBytes[9]);
                this.VoltageBCRB = (hex * 4.886 * 4.00 / 32.0) / 1000.0;
                sign = (Int16)(dataBytes[10] << 8 | dataBytes[11]);
                this.CurrentBCRB = (sign * 1.5625) / 5.00;
                sign = (Int16)(dataBytes[12] << 8 | dataBytes[13]);
                this.TemperatureBCRB = ((sign) * 0.125) / 32.0;

                // Byte 14 is mapped with the same three-way rule as byte 6.
                me = Convert.ToByte(dataBytes[14]);
                if (me == 0)
                    this.WorkmodeBCRB = "调压(" + me.ToString("X2") + ")";
                else if (me == 1)
                    this.WorkmodeBCRB = "限流(" + me.ToString("X2") + ")";
                else
                    this.WorkmodeBCRB = "无效(" + me.ToString("X2") + ")";

                // Byte 15 is shown raw, the same way as byte 7.
                this.VolConfigBCRB = "0x" + dataBytes[15].ToString("X2");
            }

            catch (Exception e)
            {
                // The exception is rethrown. With an 8- to 15-byte array, block A is fully updated
                // while block B is not.
                throw e;
            }
        }
        #endregion
    }
}
