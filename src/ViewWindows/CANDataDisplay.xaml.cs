/*
 * Shows sent and received CAN frames in a data grid. CANDataDisplay_AddData turns raw frames into
 * rows on the caller's thread, then adds them to an ObservableCollection through the dispatcher
 * and rebinds the grid. All rows share one running number, and the list is emptied once it holds
 * 500 or more entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Timers;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// One grid row; CANProcess.Get_CAN_Frame_Display fills the frame fields, and
    /// CANDataDisplay_AddData sets the number, time, channel and direction.
    /// </summary>
    public class CANDataDisplayStruct
    {
        public uint Number { get; set; }
        public string TimeStamp { get; set; }
        public uint CANChannelNum { get; set; }
        public string CANDirection { get; set; }
        public string CANIDNum { get; set; }
        public string CANFrameType { get; set; }
        public string CANFrameFormat { get; set; }
        public uint CANFrameLength { get; set; }
        public string CANFrameData { get; set; }
        public string CANSourceID_SubSystem { get; set; }
        public string CANTargetID_SubSystem { get; set; }
    }
    /// <summary>
    /// CANDataDisplay.xaml 的交互逻辑
    /// </summary>
    public partial class CANDataDisplay : UserControl
    {
        public ObservableCollection<CANDataDisplayStruct> CANDataList
        = new ObservableCollection<CANDataDisplayStruct>();

        /// <summary>
        /// One counter for both directions; it starts at 0 and grows by one per frame.
        /// </summary>
        public UInt32 receiveCounter = 0;

        public CANDataDisplay()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 显示收发的CAN帧，direction：1 发送，其他 接收。各帧在调用时复制，调用者可重用缓冲区
        /// </summary>
        public void CANDataDisplay_AddData(string sNowDateTime, uint CANChannelNum, uint direction, VCI_CAN_OBJ[] CANDataObject, uint objectLength)
        {
            // Rows are built before dispatching, so only the finished list reaches the UI thread.
            List<CANDataDisplayStruct> rows = new List<CANDataDisplayStruct>();
            for (uint i = 0; i < objectLength; i++)
            {
                CANDataDisplayStruct row = CANProcess.Get_CAN_Frame_Display(CANDataObject[i]);
                row.Number = receiveCounter++;
                row.TimeStamp = sNowDateTime;
                // Channels are shown counting from one: channel 0 is displayed as 1.
                row.CANChannelNum = CANChannelNum + 1;
                row.CANDirection = (direction == 1) ? "发送" : "接收";
                rows.Add(row);
            }

            // The list is cleared before the batch is added, so it can go past 500: 499 rows plus
            // a batch of 10 makes 509, and the next batch clears it.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                //大于500个项目时清理之
                if (CANDataList.Count >= 500)
                    CANDataList.Clear();
                foreach (CANDataDisplayStruct row in rows)
                    CANDataList.Add(row);
                CANDataDisplay_Show_Tick(this, EventArgs.Empty);
            }));
        }

        /// <summary>
        /// Has a timer Elapsed signature and rebinds through Invoke, waiting until the UI thread
        /// has finished.
        /// </summary>
        private void CANDataDisplay_Show(object sender, ElapsedEventArgs e)
        {
            try
            {
                CANDataGrid.Dispatcher.Invoke(new Action(() =>
                {
                    var datagrid = this.FindName("CANDataGrid") as DataGrid;
                    if (datagrid != null)
                    {
                        // Setting null and then the list again makes the grid rebuild from the
                        // whole collection.
                        datagrid.ItemsSource = null;
                        datagrid.ItemsSource = CANDataList;
                    }
                }));

            }
            catch (Exception exp)
            {
                MetroDialogSettings optionsMetroDialog = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme,
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exp.Message, optionsMetroDialog);
            }
        }
        /// <summary>
        /// Changes the grid directly, so it must run on the UI thread, as it does inside the
        /// dispatcher callback of CANDataDisplay_AddData.
        /// </summary>
        private void CANDataDisplay_Show_Tick(object sender, EventArgs e)
        {
            try
            {
                var datagrid = this.FindName("CANDataGrid") as DataGrid;
                if (datagrid != null)
                {
                    datagrid.ItemsSource = null;
                    datagrid.ItemsSource = CANDataList;
                }
            }
            catch (Exception exp)
            {
                MetroDialogSettings optionsMetroDialog = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "OK",
                    ColorScheme = MetroDialogColorScheme.Theme,
                };

                MainWindow.thisMainWindow.ShowMetroMessageBox("错误", exp.Message, optionsMetroDialog);
            }
        }
    }
}
