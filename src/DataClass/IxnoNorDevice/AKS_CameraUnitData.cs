/*
 * Decodes fixed-layout camera reply frames into notifying properties and holds camera command
 * settings for binding. Each Calculate_ method reads a byte array laid out as a two-byte
 * big-endian frame header, one control code byte, a payload and one trailing check byte. It writes
 * each field through its property setter, so listeners get PropertyChanged per assignment. The
 * check byte is compared with the XOR of the control code and payload, never the header. The
 * decoders share no state and each overwrites only its own property group, so call order does not
 * matter.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass.IxnoNorDevice
{
    /// <summary>
    /// Each setter below stores the value and then raises PropertyChanged with a hard-coded name
    /// that has to match the property name exactly, or bound views stop updating. The event is
    /// raised on every assignment, including one that repeats the current value, so each decode
    /// refreshes all its bindings.
    /// </summary>
    public class AKS_CameraUnitData : INotifyPropertyChanged
    {
        #region 相机 获取工作状态
        /// <summary>
        /// The _GetWorkState fields are written only by Calculate_Camera_Workstate. Header, control
        /// code and check code are kept as display strings rather than numbers, so a caller that
        /// needs the raw bytes has to read them from the frame itself.
        /// </summary>
        private string frameHeader_GetWorkState;
        /// <summary>
        /// 帧头
        /// </summary>
        public string FrameHeader_GetWorkState
        {
            get { return frameHeader_GetWorkState; }
            set
            {
                this.frameHeader_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FrameHeader_GetWorkState"));
                }
            }
        }

        private string controlCode_GetWorkState;
        /// <summary>
        /// 控制码
        /// </summary>
        public string ControlCode_GetWorkState
        {
            get { return controlCode_GetWorkState; }
            set
            {
                this.controlCode_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ControlCode_GetWorkState"));
                }
            }
        }

        /// <summary>
        /// Filled from bytes 3 and 4 read big-endian, e.g. 0x01 and 0x2C give 0x012C = 300; the
        /// full ushort range 0–65535 can arrive.
        /// </summary>
        private ushort exposureTime_GetWorkState;
        /// <summary>
        /// 曝光时间
        /// </summary>
        public ushort ExposureTime_GetWorkState
        {
            get { return exposureTime_GetWorkState; }
            set
            {
                this.exposureTime_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ExposureTime_GetWorkState"));
                }
            }
        }

        /// <summary>
        /// Typed ushort but filled from the single byte 5, so a decoded value lies in 0–255.
        /// </summary>
        private ushort gain_GetWorkState;
        /// <summary>
        /// 增益
        /// </summary>
        public ushort Gain_GetWorkState
        {
            get { return gain_GetWorkState; }
            set
            {
                this.gain_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Gain_GetWorkState"));
                }
            }
        }

        /// <summary>
        /// Holds a label with the code in brackets, such as 单拍模式(0x08) for byte 0x08. An unknown
        /// code becomes 无效 plus the bare hex, e.g. 0x0B gives 无效(0B).
        /// </summary>
        private string imageMode_GetWorkState;
        /// <summary>
        /// 成像模式
        /// </summary>
        public string ImageMode_GetWorkState
        {
            get { return imageMode_GetWorkState; }
            set
            {
                this.imageMode_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ImageMode_GetWorkState"));
                }
            }
        }

        /// <summary>
        /// Only 0xC1 and 0xC2 get labels; any other byte yields plain 无效 with no code attached.
        /// </summary>
        private string channelNumber_GetWorkState;
        /// <summary>
        /// 通道数
        /// </summary>
        public string ChannelNumber_GetWorkState
        {
            get { return channelNumber_GetWorkState; }
            set
            {
                this.channelNumber_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ChannelNumber_GetWorkState"));
                }
            }
        }

        /// <summary>
        /// Format is 0x, the received check byte in lowercase hex, a dash, then 正确 if it equals the
        /// computed XOR or 错误 otherwise, e.g. 0x3a-正确.
        /// </summary>
        private string checkCode_GetWorkState;
        /// <summary>
        /// 校验码
        /// </summary>
        public string CheckCode_GetWorkState
        {
            get { return checkCode_GetWorkState; }
            set
            {
                this.checkCode_GetWorkState = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CheckCode_GetWorkState"));
                }
            }
        }
        #endregion

        #region 相机遥测
        /// <summary>
        /// Written only by Calculate_Camera_Temperature, which reads an eight-byte frame.
        /// </summary>
        private string frameHeader_GetTemperature;
        /// <summary>
        /// 帧头
        /// </summary>
        public string FrameHeader_GetTemperature
        {
            get { return frameHeader_GetTemperature; }
            set
            {
                this.frameHeader_GetTemperature = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FrameHeader_GetTemperature"));
                }
            }
        }

        private string controlCode_GetTemperature;
        /// <summary>
        /// 控制码
        /// </summary>
        public string ControlCode_GetTemperature
        {
            get { return controlCode_GetTemperature; }
            set
            {
                this.controlCode_GetTemperature = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ControlCode_GetTemperature"));
                }
            }
        }

        /// <summary>
        /// Comes from bytes 3–4 read big-endian and cast to a signed short before widening, so
        /// values above 0x7FFF turn negative: 0xFF, 0xF6 gives -10 and then -10.0. No scale factor
        /// is applied.
        /// </summary>
        private double measurePoint3_GetTemperature;
        /// <summary>
        /// 测量点3：成像电路温度
        /// </summary>
        public double MeasurePoint3_GetTemperature
        {
            get { return measurePoint3_GetTemperature; }
            set
            {
                this.measurePoint3_GetTemperature = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("MeasurePoint3_GetTemperature"));
                }
            }
        }

        /// <summary>
        /// Decoded the same way as point 3, from bytes 5 and 6.
        /// </summary>
        private double measurePoint4_GetTemperature;
        /// <summary>
        /// 测量点4：图像处理电路温度
        /// </summary>
        public double MeasurePoint4_GetTemperature
        {
            get { return measurePoint4_GetTemperature; }
            set
            {
                this.measurePoint4_GetTemperature = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("MeasurePoint4_GetTemperature"));
                }
            }
        }

        private string checkCode_GetTemperature;
        /// <summary>
        /// 校验码
        /// </summary>
        public string CheckCode_GetTemperature
        {
            get { return checkCode_GetTemperature; }
            set
            {
                this.checkCode_GetTemperature = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CheckCode_GetTemperature"));
                }
            }
        }
        #endregion

        #region 相机 获取当前时间
        /// <summary>
        /// Written only by Calculate_Camera_CurrentTime, which needs at least twelve bytes.
        /// </summary>
        private string frameHeader_GetCurrentTime;
        /// <summary>
        /// 帧头
        /// </summary>
        public string FrameHeader_GetCurrentTime
        {
            get { return frameHeader_GetCurrentTime; }
            set
            {
                this.frameHeader_GetCurrentTime = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FrameHeader_GetCurrentTime"));
                }
            }
        }

        private string controlCode_GetCurrentTime;
        /// <summary>
        /// 控制码
        /// </summary>
        public string ControlCode_GetCurrentTime
        {
            get { return controlCode_GetCurrentTime; }
            set
            {
                this.controlCode_GetCurrentTime = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ControlCode_GetCurrentTime"));
                }
            }
        }

        /// <summary>
        /// Built as one text string. The year is shown as byte 3 plus 2000, then month, day, hour,
        /// minute and second each come from one byte, and milliseconds from bytes 9–10 big-endian.
        /// Nothing checks ranges, so a month byte of 99 appears as-is.
        /// </summary>
        private string currentTime_GetCurrentTime;
        /// <summary>
        /// 当前准确时间
        /// </summary>
        public string CurrentTime_GetCurrentTime
        {
            get { return currentTime_GetCurrentTime; }
            set
            {
                this.currentTime_GetCurrentTime = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentTime_GetCurrentTime"));
                }
            }
        }

        private string checkCode_GetCurrentTime;
        /// <summary>
        /// 校验码
        /// </summary>
        public string CheckCode_GetCurrentTime
        {
            get { return checkCode_GetCurrentTime; }
            set
            {
                this.checkCode_GetCurrentTime = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CheckCode_GetCurrentTime"));
                }
            }
        }
        #endregion

        #region 相机 注入辅助数据
        /// <summary>
        /// Holds HEX: followed by 191 payload bytes, each as two uppercase hex digits with a comma
        /// after every one, including the last.
        /// </summary>
        private string injectAuxiliaryDataContent;
        /// <summary>
        /// 注入成功
        /// </summary>
        public string InjectAuxiliaryDataContent
        {
            get { return injectAuxiliaryDataContent; }
            set
            {
                this.injectAuxiliaryDataContent = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("InjectAuxiliaryDataContent"));
                }
            }
        }

        private string frameHeader_GetInjectAuxiliaryData;
        /// <summary>
        /// 帧头
        /// </summary>
        public string FrameHeader_GetInjectAuxiliaryData
        {
            get { return frameHeader_GetInjectAuxiliaryData; }
            set
            {
                this.frameHeader_GetInjectAuxiliaryData = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FrameHeader_GetInjectAuxiliaryData"));
                }
            }
        }

        private string controlCode_GetInjectAuxiliaryData;
        /// <summary>
        /// 控制码
        /// </summary>
        public string ControlCode_GetInjectAuxiliaryData
        {
            get { return controlCode_GetInjectAuxiliaryData; }
            set
            {
                this.controlCode_GetInjectAuxiliaryData = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ControlCode_GetInjectAuxiliaryData"));
                }
            }
        }

        private string checkCode_GetInjectAuxiliaryData;
        /// <summary>
        /// 校验码
        /// </summary>
        public string CheckCode_GetInjectAuxiliaryData
        {
            get { return checkCode_GetInjectAuxiliaryData; }
            set
            {
                this.checkCode_GetInjectAuxiliaryData = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CheckCode_GetInjectAuxiliaryData"));
                }
            }
        }
        #endregion

        #region 相机 参数设置成功
        /// <summary>
        /// The _SetParams values, ImageModeSelect and the later regions are not filled by any
        /// decoder in this class; they are plain storage set from outside that still raises
        /// PropertyChanged.
        /// </summary>
        private ushort exposureTime_SetParams;
        /// <summary>
        /// 曝光时间
        /// </summary>
        public ushort ExposureTime_SetParams
        {
            get { return exposureTime_SetParams; }
            set
            {
                this.exposureTime_SetParams = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ExposureTime_SetParams"));
                }
            }
        }

        /// <summary>
        /// Kept as a byte, unlike Gain_GetWorkState, so it can only hold 0–255.
        /// </summary>
        private byte gain_SetParams;
        /// <summary>
        /// 增益
        /// </summary>
        public byte Gain_SetParams
        {
            get { return gain_SetParams; }
            set
            {
                this.gain_SetParams = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Gain_SetParams"));
                }
            }
        }

        /// <summary>
        /// An int with no range check here; this class does not tie it to AKS_CameraImageMode_Enum.
        /// </summary>
        private int imageModeSelect;
        /// <summary>
        /// 成像模式选择
        /// </summary>
        public int ImageModeSelect
        {
            get { return imageModeSelect; }
            set
            {
                this.imageModeSelect = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ImageModeSelect"));
                }
            }
        }
        #endregion

        #region 相机 连拍拍照 单拍拍照
        /// <summary>
        /// A single byte, so the count held here is at most 255.
        /// </summary>
        private byte picturesNumber_TakeImages;
        /// <summary>
        /// 拍图张数
        /// </summary>
        public byte PicturesNumber_TakeImages
        {
            get { return picturesNumber_TakeImages; }
            set
            {
                this.picturesNumber_TakeImages = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("PicturesNumber_TakeImages"));
                }
            }
        }
        #endregion

        #region 图像上注/卫星对时
        /// <summary>
        /// Each time part is one byte (0–255) with no calendar check, and nothing in this class
        /// combines them into one value.
        /// </summary>
        private byte currentSatelliteTime_Year;
        /// <summary>
        /// 年
        /// </summary>
        public byte CurrentSatelliteTime_Year
        {
            get { return currentSatelliteTime_Year; }
            set
            {
                this.currentSatelliteTime_Year = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentSatelliteTime_Year"));
                }
            }
        }

        private byte currentSatelliteTime_Month;
        /// <summary>
        /// 月
        /// </summary>
        public byte CurrentSatelliteTime_Month
        {
            get { return currentSatelliteTime_Month; }
            set
            {
                this.currentSatelliteTime_Month = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentSatelliteTime_Month"));
                }
            }
        }

        private byte currentSatelliteTime_Day;
        /// <summary>
        /// 日
        /// </summary>
        public byte CurrentSatelliteTime_Day
        {
            get { return currentSatelliteTime_Day; }
            set
            {
                this.currentSatelliteTime_Day = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentSatelliteTime_Day"));
                }
            }
        }

        private byte currentSatelliteTime_Hour;
        /// <summary>
        /// 时
        /// </summary>
        public byte CurrentSatelliteTime_Hour
        {
            get { return currentSatelliteTime_Hour; }
            set
            {
                this.currentSatelliteTime_Hour = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentSatelliteTime_Hour"));
                }
            }
        }

        private byte currentSatelliteTime_Minute;
        /// <summary>
        /// 分
        /// </summary>
        public byte CurrentSatelliteTime_Minute
        {
            get { return currentSatelliteTime_Minute; }
            set
            {
                this.currentSatelliteTime_Minute = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentSatelliteTime_Minute"));
                }
            }
        }

        private byte currentSatelliteTime_Second;
        /// <summary>
        /// 秒
        /// </summary>
        public byte CurrentSatelliteTime_Second
        {
            get { return currentSatelliteTime_Second; }
            set
            {
                this.currentSatelliteTime_Second = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CurrentSatelliteTime_Second"));
                }
            }
        }
        #endregion

        //自定义事件
        public event PropertyChangedEventHandler PropertyChanged;

        #region 函数
        /// <summary>
        /// 计算相机获取工作状态
        /// </summary>
        public void Calculate_Camera_Workstate(byte[] dataBytes)
        {
            // Needs dataBytes of at least nine bytes: 0–1 header, 2 control code, 3–4 exposure, 5
            // gain, 6 mode, 7 channel, 8 check. A shorter array throws IndexOutOfRangeException
            // and null throws NullReferenceException. The catch rethrows, and properties assigned
            // before the failing index keep their new values and have already raised their events.
            // The header combines bytes 0 and 1, e.g. 0x12 and 0x34 give 0x1234.
            try
            {
                //帧头
                this.FrameHeader_GetWorkState = "0x" + (((int)dataBytes[0] << 8) | ((int)dataBytes[1])).ToString("X4");
                //控制码
                this.ControlCode_GetWorkState = "0x" + dataBytes[2].ToString("x2");
                //曝光时间
                this.ExposureTime_GetWorkState = (ushort)(((int)dataBytes[3] << 8) | ((int)dataBytes[4]));
                //增益
                this.Gain_GetWorkState = (ushort)dataBytes[5];
                //成像模式
                switch (dataBytes[6])
                {
                    // Cases compare against the enum values cast to byte, so a mode added to
                    // AKS_CameraImageMode_Enum needs a matching case here to get a label.
                    case (byte)AKS_CameraImageMode_Enum.连拍模式:
                        this.ImageMode_GetWorkState = "连拍模式(0x07)";
                        break;
                    case (byte)AKS_CameraImageMode_Enum.单拍模式:
                        this.ImageMode_GetWorkState = "单拍模式(0x08)";
                        break;
                    case (byte)AKS_CameraImageMode_Enum.待机模式:
                        this.ImageMode_GetWorkState = "待机模式(0x09)";
                        break;
                    case (byte)AKS_CameraImageMode_Enum.测试模式:
                        this.ImageMode_GetWorkState = "测试模式(0x0A)";
                        break;
                    default:
                        this.ImageMode_GetWorkState = "无效(" + dataBytes[6].ToString("X2") + ")";
                        break;
                }
                //通道数
                switch (dataBytes[7])
                {
                    case (byte)AKS_CameraChannelNumber_Enum.全色:
                        this.ChannelNumber_GetWorkState = "全色(0xC1)";
                        break;
                    case (byte)AKS_CameraChannelNumber_Enum.彩色:
                        this.ChannelNumber_GetWorkState = "彩色(0xC2)";
                        break;
                    default:
                        this.ChannelNumber_GetWorkState = "无效";
                        break;
                }
                //校验码
                this.CheckCode_GetWorkState = "0x" + dataBytes[8].ToString("x2") + "-";
                // The XOR runs over the six bytes 2–7, from control code through channel,
                // excluding the header and the check byte itself. Example: 0x01, 0x00, 0x10, 0x02,
                // 0x07, 0xC1 give 0x01, 0x01, 0x11, 0x13, 0x14, then 0xD5, so byte 8 must be 0xD5.
                byte xorCheck = 0x00;
                for (int i = 0; i < 6; i++)
                    xorCheck = (byte)(xorCheck ^ dataBytes[(2 + i)]);
                // The verdict is appended with +=, so the setter fires twice: once with the bare
                // hex and dash, then again with the result added.
                this.CheckCode_GetWorkState += (dataBytes[8] != xorCheck) ? "错误" : "正确";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 计算相机遥测
        /// </summary>
        public void Calculate_Camera_Temperature(byte[] dataBytes)
        {
            // Needs at least eight bytes: header 0–1, control code 2, point 3 at 3–4, point 4 at
            // 5–6, check at 7. Short or null input is rethrown after any earlier properties were
            // already updated.
            try
            {
                //帧头
                this.FrameHeader_GetTemperature = "0x" + (((int)dataBytes[0] << 8) | ((int)dataBytes[1])).ToString("X4");
                //控制码
                this.ControlCode_GetTemperature = "0x" + dataBytes[2].ToString("x2");
                //温度3
                short temperature = (short)(((int)dataBytes[3] << 8) | ((int)dataBytes[4]));
                // Multiplying by 1.0 only widens the short to double; the raw count is stored
                // unscaled.
                this.MeasurePoint3_GetTemperature = temperature * 1.0;
                //温度4
                temperature = (short)(((int)dataBytes[5] << 8) | ((int)dataBytes[6]));
                this.MeasurePoint4_GetTemperature = temperature * 1.0;
                //校验码
                this.CheckCode_GetTemperature = "0x" + dataBytes[7].ToString("x2") + "-";
                // The XOR covers the five bytes 2–6, leaving out the header and the check byte.
                // E.g. 0x05 followed by four zero bytes gives 0x05, so byte 7 must be 0x05.
                byte xorCheck = 0x00;
                for (int i = 0; i < 5; i++)
                    xorCheck = (byte)(xorCheck ^ dataBytes[(2 + i)]);
                this.CheckCode_GetTemperature += (dataBytes[7] != xorCheck) ? "错误" : "正确";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 计算相机当前时间
        /// </summary>
        public void Calculate_Camera_CurrentTime(byte[] dataBytes)
        {
            // Needs at least twelve bytes: 3–8 are year offset, month, day, hour, minute and
            // second, 9–10 are milliseconds, and 11 is the check. Short or null input is rethrown
            // after partial updates.
            try
            {
                //帧头
                this.FrameHeader_GetCurrentTime = "0x" + (((int)dataBytes[0] << 8) | ((int)dataBytes[1])).ToString("X4");
                //控制码
                this.ControlCode_GetCurrentTime = "0x" + dataBytes[2].ToString("x2");
                //当前准确时间
                this.CurrentTime_GetCurrentTime = (((int)dataBytes[3] + 2000)).ToString() + "年";
                // Each += goes through the setter, so listeners see the string grow over seven
                // PropertyChanged events, and only the last one holds the full time.
                this.CurrentTime_GetCurrentTime += ((int)dataBytes[4]).ToString() + "月";
                this.CurrentTime_GetCurrentTime += ((int)dataBytes[5]).ToString() + "日";
                this.CurrentTime_GetCurrentTime += ((int)dataBytes[6]).ToString() + "时";
                this.CurrentTime_GetCurrentTime += ((int)dataBytes[7]).ToString() + "分";
                this.CurrentTime_GetCurrentTime += ((int)dataBytes[8]).ToString() + "秒";
                // Milliseconds are big-endian, e.g. 0x03 and 0xE7 give 999; values up to 65535 can
                // appear since nothing checks the range.
                this.CurrentTime_GetCurrentTime += (((int)(dataBytes[9]) << 8) | ((int)dataBytes[10])).ToString() + "毫秒";
                //校验码
                this.CheckCode_GetCurrentTime = "0x" + dataBytes[11].ToString("x2") +"-";
                // The XOR covers the nine bytes 2–10, from control code through milliseconds; byte
                // 11 holds the expected value.
                byte xorCheck = 0x00;
                for (int i = 0; i < 9; i++)
                    xorCheck = (byte)(xorCheck ^ dataBytes[(2 + i)]);
                this.CheckCode_GetCurrentTime += (dataBytes[11] != xorCheck) ? "错误" : "正确";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 计算相机注入辅助数据
        /// </summary>
        public void Calculate_Camera_InjectAuxiliaryData(byte[] dataBytes)
        {
            // Needs at least 195 bytes: header 0–1, control code 2, payload 3–193 (191 bytes),
            // check 194. Short or null input is rethrown after partial updates.
            try
            {
                //帧头
                this.FrameHeader_GetInjectAuxiliaryData = "0x" + (((int)dataBytes[0] << 8) | ((int)dataBytes[1])).ToString("X4");
                //控制码
                this.ControlCode_GetInjectAuxiliaryData = "0x" + dataBytes[2].ToString("x2");
                //注入成功
                this.InjectAuxiliaryDataContent = "HEX:";
                // Each pass appends through the setter, so one call raises 192 PropertyChanged
                // events for InjectAuxiliaryDataContent: one for the HEX: prefix and one per byte.
                // The string is rebuilt each time.
                for (int i = 0; i < 191; i++)
                {
                    this.InjectAuxiliaryDataContent += dataBytes[3 + i].ToString("X2") + ",";
                }
                //校验码
                this.CheckCode_GetInjectAuxiliaryData = "0x" + dataBytes[194].ToString("x2") + "-";
                // The XOR covers bytes 2–193, the control code plus all 191 payload bytes, which
                // is why this loop counts to 192 rather than 191.
                byte xorCheck = 0x00;
                for (int i = 0; i < 192; i++)
                    xorCheck = (byte)(xorCheck ^ dataBytes[(2 + i)]);
                this.CheckCode_GetInjectAuxiliaryData += (dataBytes[194] != xorCheck) ? "错误" : "正确";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
    /// <summary>
    /// 相机成像模式
    /// </summary>
    public enum AKS_CameraImageMode_Enum : byte
    {
        /// <summary>
        /// These byte values are matched directly against frame byte 6 in
        /// Calculate_Camera_Workstate, so changing one changes how received frames are labelled.
        /// </summary>
        连拍模式 = 0x07,
        单拍模式 = 0x08,
        待机模式 = 0x09,
        测试模式 = 0x0A
    }

    /// <summary>
    /// 相机通道数
    /// </summary>
    public enum AKS_CameraChannelNumber_Enum : byte
    {
        /// <summary>
        /// Matched against frame byte 7; any other value is labelled 无效.
        /// </summary>
        全色 = 0xC1,
        彩色 = 0xC2
    }
}
