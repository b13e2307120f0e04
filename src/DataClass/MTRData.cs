/*
 * Decodes three kinds of raw byte blocks into bindable telemetry properties; the field comments
 * tie these blocks to key values 3, 4 and 5. Each Calculate method reads big-endian 16-bit pairs
 * from the start of its array, scales some of them by 0.1, and assigns the results through the
 * setters. The setters raise PropertyChanged one property at a time. The methods share no state
 * besides these properties, so they can be called in any order, and each one overwrites only its
 * own group. A too-short array throws part way through, leaving the earlier properties of that
 * group updated and the later ones unchanged.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// Calculate methods write through the public properties rather than the fields, so listeners
    /// are told about every decoded value.
    /// </summary>
    public class MTRData : INotifyPropertyChanged
    {
        /// <summary>
        /// The three CurTele fields are filled by Calculate_Current_Telemetry_Date from unsigned
        /// words times 0.1, so they are never negative.
        /// </summary>
        private double currentAxisX_CurTele;//键值3  x轴磁通器控制电流
        private double currentAxisY_CurTele;//键值3  y轴磁通器控制电流
        private double currentAxisZ_CurTele;//键值3  z轴磁通器控制电流
        /// <summary>
        /// The MagTorTele fields come from Calculate_Magnetic_Torque_Telemetry_Date from signed
        /// words, so unlike the CurTele values they can be negative.
        /// </summary>
        private double axisX_MagTorTele;//键值4   X轴磁力矩控制电流输出遥测值
        private double axisY_MagTorTele;//键值4   Y轴磁力矩控制电流输出遥测值
        private double axisZ_MagTorTele;//键值4  Z轴磁力矩控制电流输出遥测值
        /// <summary>
        /// Both voltages hold the raw 16-bit words with no scaling, unlike the currents decoded
        /// beside them.
        /// </summary>
        private UInt16 digitalVoltage;//键值5  数字地模拟地隔离后的供电电压 
        private UInt16 analogVoltage;//键值5   数字供电电压 
        private double digitalCurrent;//键值5  数字电流 
        private double analogCurrent;//键值5  模拟电流 
        private double currentAxisX_AllPara;//键值5   X轴磁通器电流遥测值 
        private double currentAxisY_AllPara;//键值5   Y轴磁通器电流遥测值 
        private double currentAxisZ_AllPara;//键值5   Z轴磁通器电流遥测值 
        /// <summary>
        /// Temperatures hold the raw signed word itself, with no scale applied.
        /// </summary>
        private Int16 tempAxisX_AllPara;//键值5  X轴磁通器自带温度
        private Int16 tempAxisY_AllPara;//键值5 Y轴磁通器自带温度
        private Int16 tempAxisZ_AllPara;//键值5 Z轴磁通器自带温度
        private Int16 tempMCP_AllPara;//键值5   磁力矩控制装置温度

        /// <summary>
        /// Null while nothing is subscribed; each setter checks it before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        //遥测
        public double CurrentAxisX_CurTele
        {
            get
            {
                return currentAxisX_CurTele;
            }
            set
            {
                currentAxisX_CurTele = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentAxisX_CurTele"));
                }
            }
        }

        public double CurrentAxisY_CurTele
        {
            get
            {
                return currentAxisY_CurTele;
            }
            set
            {
                currentAxisY_CurTele = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentAxisY_CurTele"));
                }
            }
        }

        public double CurrentAxisZ_CurTele
        {
            get
            {
                return currentAxisZ_CurTele;
            }
            set
            {
                currentAxisZ_CurTele = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentAxisZ_CurTele"));
                }
            }
        }

        public double AxisX_MagTorTele
        {
            get
            {
                return axisX_MagTorTele;
            }
            set
            {
                axisX_MagTorTele = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("AxisX_MagTorTele"));
                }
            }
        }

        public double AxisY_MagTorTele
        {
            get
            {
                return axisY_MagTorTele;
            }
            set
            {
                axisY_MagTorTele = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("AxisY_MagTorTele"));
                }
            }
        }

        public double AxisZ_MagTorTele
        {
            get
            {
                return axisZ_MagTorTele;
            }
            set
            {
                axisZ_MagTorTele = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("AxisZ_MagTorTele"));
                }
            }
        }

        public UInt16 DigitalVoltage
        {
            get
            {
                return digitalVoltage;
            }
            set
            {
                digitalVoltage = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DigitalVoltage"));
                }
            }
        }

        public UInt16 AnalogVoltage
        {
            get
            {
                return analogVoltage;
            }
            set
            {
                analogVoltage = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("AnalogVoltage"));
                }
            }
        }

        public double DigitalCurrent
        {
            get
            {
                return digitalCurrent;
            }
            set
            {
                digitalCurrent = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DigitalCurrent"));
                }
            }
        }

        public double AnalogCurrent
        {
            get
            {
                return analogCurrent;
            }
            set
            {
                analogCurrent = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("AnalogCurrent"));
                }
            }
        }

        public double CurrentAxisX_AllPara
        {
            get
            {
                return currentAxisX_AllPara;
            }
            set
            {
                currentAxisX_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentAxisX_AllPara"));
                }
            }
        }

        public double CurrentAxisY_AllPara
        {
            get
            {
                return currentAxisY_AllPara;
            }
            set
            {
                currentAxisY_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentAxisY_AllPara"));
                }
            }
        }

        public double CurrentAxisZ_AllPara
        {
            get
            {
                return currentAxisZ_AllPara;
            }
            set
            {
                currentAxisZ_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurrentAxisZ_AllPara"));
                }
            }
        }

        public Int16 TempAxisX_AllPara
        {
            get
            {
                return tempAxisX_AllPara;
            }
            set
            {
                tempAxisX_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TempAxisX_AllPara"));
                }
            }
        } 

        public Int16 TempAxisY_AllPara
        {
            get
            {
                return tempAxisY_AllPara;
            }
            set
            {
                tempAxisY_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TempAxisY_AllPara"));
                }
            }
        }  

        public Int16 TempAxisZ_AllPara
        {
            get
            {
                return tempAxisZ_AllPara;
            }
            set
            {
                tempAxisZ_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TempAxisZ_AllPara"));
                }
            }
        }  

        public Int16 TempMCP_AllPara
        {
            get
            {
                return tempMCP_AllPara;
            }
            set
            {
                tempMCP_AllPara = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TempMCP_AllPara"));
                }
            }
        }

        /// <summary>
        /// *******************处理函数检测份********************************
        /// </summary>
        public void Calculate_Current_Telemetry_Date(byte[] dataBytes)//当前数据段的计算方法
        {
            // Reads only bytes 0 to 5, so extra bytes in a longer array are ignored. An array
            // shorter than six bytes throws IndexOutOfRangeException after the axes before the
            // missing byte are already set.
            try
            {
                // The pair is combined as an int, not cast to a signed type, so the value is
                // 0..65535 before scaling. Bytes 0x01,0x2C give 300 and so 30.0, and 0xFF,0xFF
                // gives 6553.5 rather than a negative value.
                CurrentAxisX_CurTele = ((dataBytes[0] << 8) | dataBytes[1]) * 0.1;
                CurrentAxisY_CurTele = ((dataBytes[2] << 8) | dataBytes[3]) * 0.1;
                CurrentAxisZ_CurTele = ((dataBytes[4] << 8) | dataBytes[5]) * 0.1;
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object, so callers receive the original exception
                // type. A null array surfaces as NullReferenceException.
                throw ex;
            }
        }
        public void Calculate_Magnetic_Torque_Telemetry_Date(byte[] dataBytes)//当前数据段的计算方法
        {
            try
            {
                Int16  tempData;
                // Casting the shifted high byte to Int16 moves its top bit into the sign: 0xFF
                // becomes 0xFF00, which is -256.
                tempData = (Int16)(dataBytes[0] << 8);
                // Int16 | byte is computed as a sign-kept int and then narrowed again. For
                // example, -256 | 0x38 is -200, so bytes 0xFF,0x38 give -20.0 here, where the
                // unsigned decoding above would give 6533.6.
                tempData = (Int16)(tempData | dataBytes[1]);
                AxisX_MagTorTele = tempData * 0.1;

                tempData = (Int16)(dataBytes[2] << 8);
                tempData = (Int16)(tempData | dataBytes[3]);
                AxisY_MagTorTele = tempData * 0.1;

                tempData = (Int16)(dataBytes[4] << 8);
                tempData = (Int16)(tempData | dataBytes[5]);
                AxisZ_MagTorTele = tempData * 0.1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Expects at least 22 bytes read as eleven big-endian words: two voltages, two unsigned
        /// currents, three signed axis currents and four signed temperatures.
        /// </summary>
        public void Calculate_All_Parameter_Telemetry_Date(byte[] dataBytes)
        {
            try
            {
                UInt16 temp;
                Int16 tempData;

                // Voltages are the plain unsigned words, so 0x0C,0xE4 is stored as 3300.
                DigitalVoltage = (UInt16)((dataBytes[0] << 8) | dataBytes[1]);
                AnalogVoltage = (UInt16)((dataBytes[2] << 8) | dataBytes[3]);
                // Unsigned word times 0.1, so 0x03,0xE8 (1000) becomes 100.0 and the value cannot
                // go below zero.
                temp = (UInt16)((dataBytes[4] << 8) | dataBytes[5]);
                DigitalCurrent = temp * 0.1;

                temp = (UInt16)((dataBytes[6] << 8) | dataBytes[7]);
                AnalogCurrent = temp * 0.1;

                // The Int16 cast turns words above 0x7FFF negative, so the axis currents can be
                // negative while the digital and analog currents cannot. For example, 0xFF,0x9C is
                // -100, which gives -10.0.
                tempData = (Int16)((dataBytes[8] << 8) | dataBytes[9]);
                CurrentAxisX_AllPara = tempData * 0.1;

                tempData = (Int16)((dataBytes[10] << 8) | dataBytes[11]);
                CurrentAxisY_AllPara = tempData * 0.1;

                tempData = (Int16)((dataBytes[12] << 8) | dataBytes[13]);
                CurrentAxisZ_AllPara = tempData * 0.1;

                // Stored as the signed word itself, so 0xFF,0xF6 gives -10 and 0x00,0x19 gives 25.
                TempAxisX_AllPara = (Int16)((dataBytes[14] << 8) | dataBytes[15]);
                TempAxisY_AllPara = (Int16)((dataBytes[16] << 8) | dataBytes[17]);
                TempAxisZ_AllPara = (Int16)((dataBytes[18] << 8) | dataBytes[19]);
                TempMCP_AllPara = (Int16)((dataBytes[20] << 8) | dataBytes[21]);
            }
            catch (Exception ex)
            {
                // If the array ends early, for example at 12 bytes, the X and Y axis currents are
                // already updated when reading byte 12 throws. The Z current and all four
                // temperatures then keep their previous values.
                throw ex;
            }
        }
    }
}
