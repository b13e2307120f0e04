/*
 * View model for one EPS power switch, with change notification for data binding. A numeric
 * selection of 0, 1 or 2 drives a text label of 关闭, 不控 or 开启, and it starts at 1 with 不控.
 */
using System.ComponentModel;

namespace ALMENEX.FlyoutWindows
{
    public class EPS_Power_Switch_Control : INotifyPropertyChanged
    {
        private string power_State_Display;
        private double power_State_Select;

        public event PropertyChangedEventHandler PropertyChanged;

        public EPS_Power_Switch_Control()
        {
            Power_State_Display = "不控";
            Power_State_Select = 1;
        }

        public string Power_State_Display
        {
            get
            {
                return (power_State_Display);
            }
            set
            {
                // Raises PropertyChanged on every set, even when the text is unchanged.
                power_State_Display = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Power_State_Display"));
                }
            }
        }

        public double Power_State_Select
        {
            get
            {
                return (power_State_Select);
            }
            set
            {
                power_State_Select = value;
                // The double is truncated by the uint cast, so 1.9 counts as 1 and shows 不控. A
                // value such as 3 matches no branch and leaves the label as it was. When a branch
                // matches, the label's notification fires before the Power_State_Select
                // notification.
                if ((uint)power_State_Select == 0)
                    Power_State_Display = "关闭";
                else if ((uint)power_State_Select == 1)
                    Power_State_Display = "不控";
                else if ((uint)power_State_Select == 2)
                    Power_State_Display = "开启";

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Power_State_Select"));
                }
            }
        }
    }
}
