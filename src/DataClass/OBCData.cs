/*
 * Holds on-board computer status as bindable properties and decodes raw byte blocks into them. Six
 * clock bytes become a formatted text, a 16-bit word becomes power, a signed word becomes
 * temperature, ASCII bytes become a version string, a word becomes a restart count, and two bytes
 * become a deployment state text. Each Calculate method reads from index 0 of its own array and
 * assigns through a setter that raises PropertyChanged. The UpdataRTCTime and
 * ControlFiringUnfoldLine properties are only stored and announced here; no method in this class
 * reads or fills them.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace ALMENEX.DataClass
{
    public class OBCData : INotifyPropertyChanged
    {
        /// <summary>
        /// Kept as text. No method here fills it, so it changes only when outside code assigns
        /// RunTime.
        /// </summary>
        private string runTime;//运行时间,s
        private string rtcTime;//rtc时间
        private double power;//电源功率，W
        private string softwareVersion;//软件版本
        private double temperature;//计算机平台温度，℃
        /// <summary>
        /// Declared as an int, but Calculate_Rstart_Number_Info fills it from an unsigned 16-bit
        /// word, so it holds 0..65535 when set that way.
        /// </summary>
        private int restartNumber;//平台重启次数
        private string solarDeployState;//太阳翼展开状态
        //OBC发送数据
        private uint updataRTCTimeYear;//年
        private uint updataRTCTimeMonth;//月
        private uint updataRTCTimeDay;//日
        private uint updataRTCTimeHour;//时
        private uint updataRTCTimeMinute;//分
        private uint updataRTCTimeSecond;//秒

        /// <summary>
        /// Explicitly 0, which is the same as the default for an int.
        /// </summary>
        private int controlFiringUnfoldLine_Channel = 0;//火工品解锁火工品单元通道
        private uint controlFiringUnfoldLine_Time;//解锁时间
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All fields start at their defaults, so the string properties stay null until they are
        /// assigned or decoded.
        /// </summary>
        public OBCData()
        {
        }
        public string RunTime
        {
            get
            {
                return runTime;
            }
            set
            {
                runTime = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RunTime"));
                }
            }
        }
        public string RTCTime
        {
            get
            {
                return rtcTime;
            }
            set
            {
                rtcTime = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RTCTime"));
                }
            }
        }
        public double Power
        {
            get
            {
                return power;
            }
            set
            {
                power = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Power"));
                }
            }
        }
        public string SoftwareVersion
        {
            get
            {
                return softwareVersion;
            }
            set
            {
                softwareVersion = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SoftwareVersion"));
                }
            }
        }
        public double Temperature
        {
            get
            {
                return temperature;
            }
            set
            {
                temperature = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Temperature"));
                }
            }
        }
        public int RestartNumber
        {
            get
            {
                return restartNumber;
            }
            set
            {
                restartNumber = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RestartNumber"));
                }
            }
        }
        public string SolarDeployState
        {
            get
            {
                return solarDeployState;
            }
            set
            {
                solarDeployState = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SolarDeployState"));
                }
            }
        }
        public uint UpdataRTCTimeYear
        {
            get
            {
                return updataRTCTimeYear;
            }
            set
            {
                updataRTCTimeYear = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataRTCTimeYear"));
                }
            }
        }
        public uint UpdataRTCTimeMonth
        {
            get
            {
                return updataRTCTimeMonth;
            }
            set
            {
                updataRTCTimeMonth = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataRTCTimeMonth"));
                }
            }
        }
        public uint UpdataRTCTimeDay
        {
            get
            {
                return updataRTCTimeDay;
            }
            set
            {
                updataRTCTimeDay = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataRTCTimeDay"));
                }
            }
        }
        public uint UpdataRTCTimeHour
        {
            get
            {
                return updataRTCTimeHour;
            }
            set
            {
                updataRTCTimeHour = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataRTCTimeHour"));
                }
            }
        }
        public uint UpdataRTCTimeMinute
        {
            get
            {
                return updataRTCTimeMinute;
            }
            set
            {
                updataRTCTimeMinute = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataRTCTimeMinute"));
                }
            }
        }
        public uint UpdataRTCTimeSecond
        {
            get
            {
                return updataRTCTimeSecond;
            }
            set
            {
                updataRTCTimeSecond = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataRTCTimeSecond"));
                }
            }
        }
        public int ControlFiringUnfoldLine_Channel
        {
            get
            {
                return controlFiringUnfoldLine_Channel;
            }
            set
            {
                controlFiringUnfoldLine_Channel = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlFiringUnfoldLine_Channel"));
                }
            }
        }
        public uint ControlFiringUnfoldLine_Time
        {
            get
            {
                return controlFiringUnfoldLine_Time;
            }
            set
            {
                controlFiringUnfoldLine_Time = value;
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ControlFiringUnfoldLine_Time"));
                }
            }
        }
        public void Calculate_RTC_Time(byte[] dataBytes)
        {
            try
            {
                string tempRTCTime = string.Empty;
                // Byte 0 is an offset from 2000, so byte values 0..255 map to years 2000..2255.
                // Bytes 1 to 5 are printed as plain decimals with no zero padding, so a minute
                // byte of 5 appears as 5分, not 05分.
                tempRTCTime = ((uint)dataBytes[0] + (uint)2000).ToString() + "年" + ((uint)dataBytes[1]).ToString() + "月";
                tempRTCTime += ((uint)dataBytes[2]).ToString() + "日" + ((uint)dataBytes[3]).ToString()+"时";
                tempRTCTime += ((uint)dataBytes[4]).ToString() + "分" + ((uint)dataBytes[5]).ToString()+"秒";
                // The whole text is built first and assigned once, so listeners see a single
                // change per call. A short array throws before any assignment, leaving RTCTime
                // unchanged.
                RTCTime = tempRTCTime;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Calculate_Power_Info(byte[] dataBytes)
        {
            try
            {
                UInt16 tempData;       
                // Unsigned, so the decoded power is never negative.
                tempData = (UInt16)((dataBytes[0] << 8) | dataBytes[1]);
                // The raw word is multiplied by 5 × 3.3 / 4096, then by 1000, then halved. A raw
                // 2048 gives 2048 × 16.5 / 4096 = 8.25, × 1000 = 8250, / 2 = 4125; the maximum
                // 65535 gives about 131998.
                double tempValue = (double)tempData * 5 * 3.3 / 4096 * 1000/2;
                Power = tempValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Calculate_Temperature_Info(byte[] dataBytes)
        {
            try
            {
                Int16 tempData;  
                // The Int16 cast makes words above 0x7FFF negative, so readings below zero come
                // out with a minus sign.
                tempData = (Int16)((dataBytes[0] << 8) | dataBytes[1]);
                // Dividing by 128.0 keeps the fraction, at 1/128 per step. For example, 0x0C,0x80
                // is 3200, giving 25.0, and 0xFF,0x80 is -128, giving -1.0. Integer division by
                // 128 would drop the fraction.
                double tempValue = tempData / 128.0;
                Temperature= tempValue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Calculate_Software_Version_Info(byte[] dataBytes)
        {
            try
            {
                string result = "";
                // Decodes the whole array, so padding bytes such as zeros become characters in the
                // string, and bytes above 0x7F become '?'. An empty array gives an empty string.
                result = System.Text.Encoding.ASCII.GetString(dataBytes);
                SoftwareVersion = result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public void Calculate_Rstart_Number_Info(byte[] dataBytes)
        {
            {
                try
                {
                    // Unsigned 16-bit, so the count runs 0..65535 and widens into the int property
                    // without loss.
                    UInt16 data = (UInt16)((dataBytes[0] << 8) | dataBytes[1]);
                    RestartNumber = data;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        public void Calculate_Solar_Deploy_State_Info(byte[] dataBytes)
        {
            try
            {
                // A byte value of 1 maps to 展开, 2 maps to 未展开, and anything else, including 0,
                // maps to 无效.
                SolarDeployState = "W0:" + ((dataBytes[0] == 1) ? "展开" : ((dataBytes[0] == 2) ? "未展开" : "无效")) + ";";
                // The property is set twice, so listeners first see only the W0 part ending in ';'
                // and then the full text. With a one-byte array, the W0-only text remains when
                // reading byte 1 throws.
                SolarDeployState += "W1:" + ((dataBytes[1] == 1) ? "展开" : ((dataBytes[1] == 2) ? "未展开" : "无效"));
            }
            catch (Exception ex)
            {
                // Rethrows the same exception object, so a short array reaches the caller as
                // IndexOutOfRangeException.
                throw ex;
            }
        }
    }
}
