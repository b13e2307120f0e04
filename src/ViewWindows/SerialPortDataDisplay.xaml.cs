/*
 * Shows a rolling hex log of serial-port traffic in a DataGrid. Each chunk passed to
 * SerialPortDataDisplay_AddData is formatted into a numbered row on the calling thread, and the
 * list update is posted to the control's dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// One grid row: Number comes from receiveCounter and ReceiveData holds the bytes as spaced
    /// hex.
    /// </summary>
    public class SerialPortDataDisplayStruct
    {
        public UInt32 Number { get; set; }
        public String ReceiveTime { get; set; }
        public String Direction { get; set; }
        public UInt32 ReceiveLength { get; set; }
        public String ReceiveData { get; set; }
    }

    /// <summary>
    /// 用于串口接收字节数组的显示
    /// </summary>
    public partial class SerialPortDataDisplay : UserControl
    {
        #region 构造函数
        public ObservableCollection<SerialPortDataDisplayStruct> SerialPortDataList = 
            new ObservableCollection<SerialPortDataDisplayStruct>();
        /// <summary>
        /// Running row number starting at 0. It keeps counting when the visible list is cleared,
        /// and it is changed on the calling thread without a lock.
        /// </summary>
        public UInt32 receiveCounter = 0;

        //构造函数
        public SerialPortDataDisplay()
        {
            InitializeComponent();
            SerialPortDataList.Clear();
        }
        #endregion 构造函数

        /// <summary>
        /// 外部直接访问的Serial Port Receive数据按钮函数
        /// </summary>
        /// <param name="sNowDateTime">系统时间字符串</param>
        /// <param name="direction">接收/发送方向</param>
        /// <param name="receiveData">接收数据内容</param>
        /// <param name="receiveLength">接收数据长度</param>
        /// <returns>正常返回</returns>
        public Boolean SerialPortDataDisplay_AddData(String sNowDateTime, String direction, 
            Byte[] receiveData, UInt32 receiveLength)
        {
            try
            {
                SerialPortDataDisplayStruct temp = new SerialPortDataDisplayStruct();

                temp.Number = receiveCounter;
                temp.ReceiveTime = sNowDateTime;
                temp.Direction = direction;
                temp.ReceiveLength = receiveLength;

                string s = "";
                // Each byte becomes two upper-case hex digits plus a space, so 0x0A, 0xFF gives
                // "0A FF ". Only the first receiveLength bytes are used.
                for (int i = 0; i < receiveLength; i++)
                {
                    s += receiveData[i].ToString("X2") + " ";
                }
                temp.ReceiveData = s;

                receiveCounter++;

                this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            //大于25个项目时清理之
                            if (SerialPortDataList.Count >= 25)
                                SerialPortDataList.Clear();
                            SerialPortDataList.Add(temp);
                            //解决DataGrid不刷新问题
                            SerialPortDataGrid.ItemsSource = null;
                            //将最新数据显示出来
                            SerialPortDataGrid.ItemsSource = SerialPortDataList;
                        }));
                // true only means the row was queued; it is added when the dispatcher runs the
                // posted action.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
