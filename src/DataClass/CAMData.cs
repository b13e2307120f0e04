/*
 * Holds camera report values and camera settings as bindable properties, each backed by a private
 * field, so a data-bound view refreshes when a value is assigned. Every setter stores the value
 * and then raises PropertyChanged with the property's name as a string literal. The event fires
 * even when the new value equals the old one, and is skipped when no handler is attached. Nothing
 * here parses, range-checks or converts values; callers fill the object and bindings read it.
 */
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// Status members and Set-prefixed members live in separate fields, so assigning a Set member
    /// never changes its status counterpart, nor the reverse.
    /// </summary>
    public class CAMData : INotifyPropertyChanged
    {
        #region ATP报告数据

       

        /// <summary>
        /// Temperature points take any double, NaN included, with no unit or range fixed here.
        /// </summary>
        private double temperaturePoint1;

        public double TemperaturePoint1
        {
            get { return temperaturePoint1; }
            set
            {
                temperaturePoint1 = value;
                // The string must match the property name exactly; renaming the property without
                // this literal would stop bound views from refreshing.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint1"));
            }
        }

        private double temperaturePoint2;

        public double TemperaturePoint2
        {
            get { return temperaturePoint2; }
            set
            {
                temperaturePoint2 = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint2"));
            }
        }

        private double temperaturePoint3;

        public double TemperaturePoint3
        {
            get { return temperaturePoint3; }
            set
            {
                temperaturePoint3 = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint3"));
            }
        }

        /// <summary>
        /// ExplosureTime and Gain are uint, while SetExposureTime and SetGain below are ushort,
        /// limited to 0–65535.
        /// </summary>
        private uint explosureTime;

        public uint ExplosureTime
        {
            get { return explosureTime; }
            set
            {
                explosureTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ExplosureTime"));
            }
        }

        private uint gain;

        public uint Gain
        {
            get { return gain; }
            set
            {
                gain = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Gain"));
            }
        }

        private string workmode;

        public string Workmode
        {
            get { return workmode; }
            set
            {
                workmode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Workmode"));
            }
        }


        /// <summary>
        /// These flags are text rather than bool, so the shown wording comes from whoever assigns
        /// them; null is stored and announced like any other value.
        /// </summary>
        private string isOpenTransfer;

        public string IsOpenTransfer
        {
            get { return isOpenTransfer; }
            set
            {
                isOpenTransfer = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsOpenTransfer"));
            }
        }

        private string isWorkNormal;

        public string IsWorkNormal
        {
            get { return isWorkNormal; }
            set
            {
                isWorkNormal = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsWorkNormal"));
            }
        }

        private string isAutoExposure;

        public string IsAutoExposure
        {
            get { return isAutoExposure; }
            set
            {
                isAutoExposure = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsAutoExposure"));
            }
        }


        private uint continueSaveFrame;

        public uint ContinueSaveFrame
        {
            get { return continueSaveFrame; }
            set
            {
                continueSaveFrame = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ContinueSaveFrame"));
            }
        }

        //EPS自定义
        private ushort setExposureTime;

        /// <summary>
        /// A uint value must be cast before assignment, and an unchecked cast keeps only the low 16
        /// bits, e.g. 70000 becomes 4464.
        /// </summary>
        public ushort SetExposureTime
        {
            get { return setExposureTime; }
            set
            {
                setExposureTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetExposureTime"));
            }
        }

        private ushort setGain;

        public ushort SetGain
        {
            get { return setGain; }
            set
            {
                setGain = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetGain"));
            }
        }

        //工作模式   1--单拍模式 2--自主模式 3--连拍模式
        private int setCAMMode;

        /// <summary>
        /// Any int is stored; values outside the 1–3 codes are not rejected.
        /// </summary>
        public int SetCAMMode
        {
            get { return setCAMMode; }
            set
            {
                setCAMMode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetCAMMode"));
            }
        }
        //传输开关状态选项    1--关闭图像回传 2--开启图像回传
        private int setIsOpenTransfer;

        public int SetIsOpenTransfer
        {
            get { return setIsOpenTransfer; }
            set
            {
                setIsOpenTransfer = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetIsOpenTransfer"));
            }
        }

        /// <summary>
        /// Int here but string in IsAutoExposure, so copying between the two sides needs a
        /// conversion.
        /// </summary>
        private int setIsAutoExposure;

        public int SetIsAutoExposure
        {
            get { return setIsAutoExposure; }
            set
            {
                setIsAutoExposure = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetIsAutoExposure"));
            }
        }

        private int setContinueSaveFrame;

        public int SetContinueSaveFrame
        {
            get { return setContinueSaveFrame; }
            set
            {
                setContinueSaveFrame = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetContinueSaveFrame"));
            }
        }

        private string filePathGPSInfo;
        public string FilePathGPSInfo
        {
            get { return filePathGPSInfo; }
            set
            {
                filePathGPSInfo = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FilePathGPSInfo"));
            }
        }

        #endregion

        #region 通知变量的改变，通过绑定机制，实现数据实时显示

        /// <summary>
        /// A single event serves every property; subscribers tell changes apart by
        /// PropertyChangedEventArgs.PropertyName.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        
    }
}
