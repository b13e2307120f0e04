/*
 * Holds the state shown for compression commands. Three CommandResponseContent fields, one each
 * for write-back start, stop and mode selection, are created with the object and exposed as plain
 * public fields, so replacing one raises no notification. The mode selection and two file counters
 * are properties that store the value and raise PropertyChanged with a literal name on every
 * assignment.
 */
using System.ComponentModel;

namespace ALMENEX.DataClass.IxnoNorDevice
{
    public class AKS_CompressUnitData : INotifyPropertyChanged
    {
        #region 压缩 开启压缩回写
        public CommandResponseContent CompressWriteBackCommandResonseContent = new CommandResponseContent();
        #endregion

        #region 压缩 停止压缩
        public CommandResponseContent StopCompressCommandResonseContent = new CommandResponseContent();
        #endregion

        #region 压缩 压缩模式选择
        public CommandResponseContent CompressModeSelectCommandResonseContent = new CommandResponseContent();

        /// <summary>
        /// An int with no range check; nothing in this class maps it to particular compression
        /// modes.
        /// </summary>
        private int compressModeSelect;
        /// <summary>
        /// 压缩模式选择
        /// </summary>
        public int CompressModeSelect
        {
            get { return compressModeSelect; }
            set
            {
                this.compressModeSelect = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("CompressModeSelect"));
                }
            }
        }
        #endregion

        //自定义事件
        public event PropertyChangedEventHandler PropertyChanged;



        #region 属性
        /// <summary>
        /// Both counters are bytes holding 0–255, and no code in this class updates or compares
        /// them.
        /// </summary>
        private byte originalFileNumberToCompress;
        /// <summary>
        /// 待压缩原始文件个数
        /// </summary>
        public byte OriginalFileNumberToCompress
        {
            get { return originalFileNumberToCompress; }
            set
            {
                this.originalFileNumberToCompress = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("OriginalFileNumberToCompress"));
                }
            }
        }

        private byte generatedFileNumberCompressed;
        /// <summary>
        /// 已生成压缩文件数量
        /// </summary>
        public byte GeneratedFileNumberCompressed
        {
            get { return generatedFileNumberCompressed; }
            set
            {
                this.generatedFileNumberCompressed = value;
                if (this.PropertyChanged != null)
                {
                    //通知属性发生改变
                    this.PropertyChanged(this, new PropertyChangedEventArgs("GeneratedFileNumberCompressed"));
                }
            }
        }
        #endregion
    }
}
