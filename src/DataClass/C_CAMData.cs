/*
 * Holds the state and settings of the C2 camera as bindable properties, each backed by a private
 * field whose setter stores the value and raises PropertyChanged with the property name. Views
 * bound to an instance therefore update on each assignment. State text, exposure, gain and image
 * size sit in fields separate from the Set-prefixed, capture-mode and Set_CAM frame-size values,
 * and none of them updates another. No setter checks a range or skips an unchanged value.
 */
using System.ComponentModel;
using System.Windows;

namespace ALMENEX.DataClass
{
    //C2摄像头(样片)
    public class C_CAMData : INotifyPropertyChanged
    {
        private string powerState; //电源 开/关/检测中

        public string PowerState
        {
            get { return powerState; }
            set
            {
                powerState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PowerState"));
            }
        }
        private string workState;  //工作 开/关/检测中

        public string WorkState
        {
            get { return workState; }
            set
            {
                workState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WorkState"));
            }
        }

        private uint exposureTime; // EPS自定义:曝光 单位：微秒

        public uint ExposureTime
        {
            get { return exposureTime; }
            set
            {
                exposureTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ExposureTime"));
            }
        }
        private uint gain;  // EPS自定义:增益 单位：无

        public uint Gain
        {
            get { return gain; }
            set
            {
                gain = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Gain"));
            }
        }
        /// <summary>
        /// Height and width are announced separately, so a listener can briefly see a new height
        /// paired with the old width between two assignments.
        /// </summary>
        private uint heightPixel;// EPS自定义:上行图像中像素值
        private uint widthPixel;

        #region binding uint变量修改时需要实时显示，所以采用通知变量改变的Get Set方法

        public uint HeightPixel
        {
            get { return heightPixel; }
            set
            {
                heightPixel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeightPixel"));
            }
        }

        public uint WidthPixel
        {
            get { return widthPixel; }
            set
            {
                widthPixel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WidthPixel"));
            }
        }
        /// <summary>
        /// Any int is stored; codes other than 0, 1 and 2 are not rejected here.
        /// </summary>
        private int control_State_Take_Pic;//指定拍摄状态 0自动    1定次画面拍摄    2定时间隔拍摄
        public int Control_State_Take_Pic
        {
            get { return control_State_Take_Pic; }
            set
            {
                control_State_Take_Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Control_State_Take_Pic"));
            }
        }
        private uint pic_Number_Take_Picture;     //指定拍摄张数
        public uint Pic_Number_Take_Picture
        {
            get { return pic_Number_Take_Picture; }
            set
            {
                pic_Number_Take_Picture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Pic_Number_Take_Picture"));
            }
        }
        /// <summary>
        /// The setter does not enforce the 0–1800 second range; a larger uint is stored and
        /// announced as is.
        /// </summary>
        private uint time_Interval_Take_Picture;  // 时间间隔配置的值，秒为单位0-1800
        public uint Time_Interval_Take_Picture
        {
            get { return time_Interval_Take_Picture; }
            set
            {
                time_Interval_Take_Picture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Time_Interval_Take_Picture"));
            }
        }
        private uint setExposureTime;  // EPS自定义:发送 曝光
        public uint SetExposureTime
        {
            get { return setExposureTime; }
            set
            {
                setExposureTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetExposureTime"));
            }
        }

        private uint setGain;    // EPS自定义:发送 增益
        public uint SetGain
        {
            get { return setGain; }
            set
            {
                setGain = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetGain"));
            }
        }

        /// <summary>
        /// An int with no fixed set of codes in this class, unlike PowerState, which holds text.
        /// </summary>
        private int power_State_Set_Camera;//C2相机电源开关状态
        public int Power_State_Set_Camera
        {
            get { return power_State_Set_Camera; }
            set
            {
                power_State_Set_Camera = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Power_State_Set_Camera"));
            }
        }
        /// <summary>
        /// These frame-size fields are separate from heightPixel and widthPixel, so setting one
        /// pair leaves the other unchanged.
        /// </summary>
        private uint height_Pixel_Value_Set_CAM;  //C2画幅高度
        private uint width_Pixel_Value_Set_CAM;  //C2画幅宽度
        public uint Height_Pixel_Value_Set_CAM
        {
            get { return height_Pixel_Value_Set_CAM; }
            set
            {
                height_Pixel_Value_Set_CAM = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Height_Pixel_Value_Set_CAM"));
            }
        }
        public uint Width_Pixel_Value_Set_CAM
        {
            get { return width_Pixel_Value_Set_CAM; }
            set
            {
                width_Pixel_Value_Set_CAM = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Width_Pixel_Value_Set_CAM"));
            }
        }

        #endregion

        #region 通知变量的改变，通过绑定机制，实现数据实时显示

        /// <summary>
        /// Raised by every setter above; with no subscriber attached, assignments just store the
        /// value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
