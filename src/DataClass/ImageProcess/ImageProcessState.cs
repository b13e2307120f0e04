/*
 * Holds the running-status text and the checksum checkbox value for data binding, and raises
 * PropertyChanged with the property's name whenever either one is set so bound controls refresh.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass.ImageProcess
{
    /// <summary>
    /// 工作状态
    /// </summary>
    public class ImageProcessState : INotifyPropertyChanged
    {
        /// <summary>
        /// 运行状态字符串变量
        /// </summary>
        private string stateDisplayString;
        /// <summary>
        /// 计算校验值是否正确复选框的状态
        /// </summary>
        private int isCalculateCheck;
        //-----------------------------
        public string StateDisplayString
        {
            get { return stateDisplayString; }
            set
            {
                stateDisplayString = value;
                // Null is stored and announced as it is; only non-null text is length-checked.
                if (stateDisplayString != null)
                {
                    // At 500 characters or more the text is replaced, not trimmed: appending to
                    // 490 characters to reach 520 leaves only the fixed extracting line plus a
                    // newline.
                    if (stateDisplayString.Length >= 500)
                    {
                        stateDisplayString = "* 正在提取....." + Environment.NewLine;
                    }
                }

                // Raised after any reset, so listeners read the stored value.
                if (PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("StateDisplayString"));
                }
            }
        }
        //-----------------------------------
        public int IsCalculateCheck
        {
            get { return isCalculateCheck; }
            set
            {
                isCalculateCheck = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("IsCalculateCheck"));
                }
            }
        }
        //--------------------------------------
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
