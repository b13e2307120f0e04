/*
 * Hosts the application's subsystem views as closable tabs in a MahApps.Metro window, toggles
 * flyout panels declared in XAML, and opens separate tool windows. Every view is created once and
 * kept in a field. A tile handler searches ViewWindowTabControl for a tab with a fixed Name. If it
 * finds one it selects that tab; otherwise it calls DetachView to free the view from any tab that
 * last held it, wraps the view in a new MetroTabItem, and appends and selects that tab. The
 * constructor must run InitializeComponent first, then set the static thisMainWindow and open the
 * first tab, and only then create the remaining views and save objects. Tool windows are built on
 * first click, then toggled between shown and hidden, and their fields are reset to null when they
 * close.
 */
namespace ALMENEX
{
    using ViewWindows;
    using System;
    using MahApps.Metro;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;
    using System.Windows;
    using System.Windows.Controls;
    using DataClass;

    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// Field initializers run before the constructor body, so these views exist before
        /// InitializeComponent is called. Each handler puts the same instance back into a new tab,
        /// so a view's state survives closing and reopening its tab.
        /// </summary>
        public ViewWindows.OBCView ObcViewControl = new ViewWindows.OBCView();
        public ViewWindows.EPSView EpsViewControl = new ViewWindows.EPSView();
        public ViewWindows.PLAView PlaViewControl = new ViewWindows.PLAView();
        public ViewWindows.UVView UvViewControl = new ViewWindows.UVView();
        public ViewWindows.C_CAMView CamViewControl = new C_CAMView();
        /// <summary>
        /// StarTrackerTile_Click shows this view under the tab Name StarTrackerTabItem.
        /// StarViewControl below is a separate instance shown under STARTabItem, so both can be
        /// open at the same time.
        /// </summary>
        public ViewWindows.ADCS.D_StarTrackerView D_StarViewControl = new ViewWindows.ADCS.D_StarTrackerView();
        public ViewWindows.UXBView UXBViewControl = new ViewWindows.UXBView();
        public ViewWindows.FutureView FutureViewControl = new ViewWindows.FutureView();
        public ViewWindows.StarTrackerView StarViewControl = new ViewWindows.StarTrackerView();
        public ViewWindows.CAMView CAMViewControl = new ViewWindows.CAMView();
        /// <summary>
        /// The four FWView fields stay null until the constructor body assigns them. The FW tile
        /// handlers read these fields, so they are only valid after construction has finished.
        /// </summary>
        public ViewWindows.FWView Fw1ViewControl;
        public ViewWindows.FWView Fw2ViewControl;
        public ViewWindows.FWView Fw3ViewControl;
        public ViewWindows.FWView Fw4ViewControl;
        public ViewWindows.MTRView MTRViewControl = new ViewWindows.MTRView();
        /// <summary>
        /// Also assigned in the constructor rather than here. XBandTile_Click hands this field to
        /// ShowViewTab, which passes it straight into DetachView.
        /// </summary>
        public ViewWindows.XBandView XBandViewControl;
        public ViewWindows.ADCS.GyroscopeView GyroscopeViewControl = new ViewWindows.ADCS.GyroscopeView();
        public ViewWindows.ADCS.SunSensorView SunSensorViewControl = new ViewWindows.ADCS.SunSensorView();
        public ViewWindows.ADCS.MagnetometerView MagnetometerViewControl = new ViewWindows.ADCS.MagnetometerView();
        public ViewWindows.ADCS.GPSView GPSViewControl = new ViewWindows.ADCS.GPSView();
        /// <summary>
        /// FW and XBand are the only views not created inline. This instance belongs to the tab
        /// Name OccuRecTabItem. The static OccuReceiverViewControl below is a different instance
        /// used by OccuReceiverTabItem, and both tabs carry the same header text.
        /// </summary>
        public ViewWindows.OccuReceiverView OccuRecViewControl = new ViewWindows.OccuReceiverView();
        /// <summary>
        /// Assigned in the constructor. ShowMetroMessageBox shows its dialog on this instance
        /// rather than on this. Because the field is static and public, the window can be reached
        /// without a reference to it, and if a second MainWindow were built it would point at the
        /// newest one.
        /// </summary>
        public static MainWindow thisMainWindow;

        //定义视图控件
        public static ViewWindows.OccuReceiverView OccuReceiverViewControl = new ViewWindows.OccuReceiverView();
        /// <summary>
        /// The memory-unit telemetry and telecontrol views are separate instances opened under
        /// separate tab Names, so both can be open at once.
        /// </summary>
        public ViewWindows.DALTEZO_DEVICE.AKS_MemUnit_TelemetryView AKS_MemUnit_TelemetryControl = new ViewWindows.DALTEZO_DEVICE.AKS_MemUnit_TelemetryView();
        public ViewWindows.DALTEZO_DEVICE.AKS_MemUnit_TelecontrolView AKS_MemUnit_TelecontrolControl = new ViewWindows.DALTEZO_DEVICE.AKS_MemUnit_TelecontrolView();
        public ViewWindows.DALTEZO_DEVICE.AKS_CompressUnitView AKS_CompressUnitViewControl = new ViewWindows.DALTEZO_DEVICE.AKS_CompressUnitView();
        public ViewWindows.DALTEZO_DEVICE.AKS_CameraUnitView AKS_CameraUnitViewControl = new ViewWindows.DALTEZO_DEVICE.AKS_CameraUnitView();
        public ViewWindows.DALTEZO_DEVICE.AKS_OccuReceUnitView AKS_OccuReceViewControl = new ViewWindows.DALTEZO_DEVICE.AKS_OccuReceUnitView();

        //CAN视图控件
        public ViewWindows.CANDataDisplay canDataDisplayControl = new ViewWindows.CANDataDisplay();

        //SerialPort视图控件
        public ViewWindows.SerialPortDataDisplay serialPortDataDisplay = new ViewWindows.SerialPortDataDisplay();

        /// <summary>
        /// These save objects are only constructed and stored here. Nothing in this class calls
        /// them after that, so any use comes through the public fields.
        /// </summary>
        public SaveCANChannelDataToFiles SaveCANChannelDataToFiles;
        public SavePLADecodeDataToFile SavePlaDecodeData;
        public SaveCAMDecodeDataToFiles SaveCAMDecodeData;
        public SaveSTARDecodeDataToFile SaveSTARDecodeData;
        /// <summary>
        /// The four FW save objects share one type and differ only in the number from 1 to 4 passed
        /// to their constructors. That number matches the one given to the corresponding FWView.
        /// </summary>
        public SaveFWDecodeDataToFile SaveFW1DecodeData;
        public SaveFWDecodeDataToFile SaveFW2DecodeData;
        public SaveFWDecodeDataToFile SaveFW3DecodeData;
        public SaveFWDecodeDataToFile SaveFW4DecodeData;
        public SaveXBandDecodeDataToFile SaveXBANDDecodeData;


        //增加测试窗口
        public ViewWindows.TestSystemWindow testSystemWindow;
        public ViewWindows.ImageProcess.ImageExtractWindow imageExtractWindow;
        public ViewWindows.ImageProcess.ImageDecompressWindow imageDecompressWindow;
        public TestWindows.CameraInstructWindow cameraInstructWindow;

        #region 系统配置界面
        /// <summary>
        /// The order of these steps matters. InitializeComponent builds the named XAML elements,
        /// such as ViewWindowTabControl and the two display tab items, and every later step reads
        /// one of them.
        /// </summary>
        public MainWindow()
        {
            //初始化
            this.InitializeComponent();

            //本界面实例
            thisMainWindow = this;

            //创建遥测遥控视图控件
            OBCTile_Click(null, null);

            //加载CAN数据表格界面
            this.CANDataDisplayTabItem.Content = this.canDataDisplayControl;

            // Each FWView gets its number from 1 to 4. Creating them after the OBC tab has opened
            // is harmless, because the OBC handler does not touch these fields.
            this.Fw1ViewControl = new FWView(1);
            this.Fw2ViewControl = new FWView(2);
            this.Fw3ViewControl = new FWView(3);
            this.Fw4ViewControl = new FWView(4);
            this.XBandViewControl = new XBandView();

            // Assigned after the FW views, but independent of them. It only fills the XAML tab
            // item with its display control.
            this.SerialPortDataDisplayTabItem.Content = this.serialPortDataDisplay;

            //数据保存工具
            this.SaveCANChannelDataToFiles = new SaveCANChannelDataToFiles();

            // The save tools are created last, and none of the earlier steps depend on them.
            this.SavePlaDecodeData = new SavePLADecodeDataToFile();
            this.SaveCAMDecodeData = new SaveCAMDecodeDataToFiles();
            this.SaveSTARDecodeData = new SaveSTARDecodeDataToFile();
            // Each FW save object gets the same number as the FWView created above, from 1 for the
            // first up to 4.
            this.SaveFW1DecodeData = new DataClass.SaveFWDecodeDataToFile(1);
            this.SaveFW2DecodeData = new DataClass.SaveFWDecodeDataToFile(2);
            this.SaveFW3DecodeData = new DataClass.SaveFWDecodeDataToFile(3);
            this.SaveFW4DecodeData = new DataClass.SaveFWDecodeDataToFile(4);
            this.SaveXBANDDecodeData = new SaveXBandDecodeDataToFile();
        }
        #endregion

        #region 显示对话框
        /// <summary>
        /// Posts an async lambda to the dispatcher and awaits the operation. Because the lambda is
        /// an Action, the operation counts as finished once the lambda reaches its first await. So
        /// this handler completes while the input dialog is still open.
        /// </summary>
        private async void button_Click(object sender, RoutedEventArgs e)
        {
            //初始化对话框设置
            await this.Dispatcher.BeginInvoke(new Action(async () =>
            {
                var result = await this.ShowInputAsync("This is the title", "Some message");
            }));
        }
        #endregion

        #region 标签按钮
        //OBC标签
        private async void OBCTile_Click(object sender, RoutedEventArgs e)
        {
            // Opens the OBC view in a tab, or brings its tab forward if it is already open. The
            // method is async void so the catch block can await the error dialog. Any exception
            // from the lookup or from building the tab is shown there instead of leaving the event
            // handler.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                // selectIndex is incremented before the Name is tested, so on a match it holds the
                // 1-based position of the tab. Example: with tabs OBCTabItem, EPSTabItem and
                // UVTabItem open, a search for UVTabItem counts 1, 2, 3, stops at 3, and the else
                // branch then selects index 2.
                int selectIndex = 0;

                // foreach casts every entry of Items to TabItem. All tabs added by these handlers
                // are MetroTabItem, which derives from TabItem. An entry of any other type would
                // raise InvalidCastException, which the catch below reports.
                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    // Tabs are matched only by Name, not by header or content. The literal here
                    // must equal the Name assigned when the tab is created, or every click would
                    // add another copy.
                    if (item.Name != "OBCTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                // If the loop ends without a match, selectIndex equals the number of tabs and is
                // not used. The new tab is appended instead.
                if (!isExist)
                {
                    // CloseButtonEnabled lets the user close the tab. The view is still held by
                    // its field, so the next click reuses the same instance.
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "星务分系统",
                        Name = "OBCTabItem",
                        CloseButtonEnabled = true,
                    };
                    // Sets header font size 15 through the ControlsHelper attached property, the
                    // same size every tab in this window uses.
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Must come before Content is assigned. A tab closed earlier may still hold
                    // this view as its logical child, and WPF throws if an element is given a
                    // second logical parent.
                    DetachView(this.ObcViewControl);
                    tabItem.Content = this.ObcViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    // The new tab is always the last item, so Count - 1 selects it. With three
                    // tabs already open, the new tab sits at index 3.
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    // Turns the 1-based count back into the zero-based index that SelectedIndex
                    // expects.
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                // ShowMessageAsync takes the title first and the message second. So the exception
                // text appears as the title and the word Error as the body.
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //EPS标签
        private async void EPSTile_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same lookup as OBCTile_Click for EPSTabItem. The only difference is in the
            // creation path.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "EPSTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    // The tab is built inside a delegate queued with Dispatcher.BeginInvoke, and
                    // this method awaits that operation. So the new tab is added in a later
                    // dispatcher pass rather than inline. The select-existing branch below still
                    // runs immediately.
                    await this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MetroTabItem tabItem = new MetroTabItem()
                        {
                            Header = "EPS分系统",
                            Name = "EPSTabItem",
                            CloseButtonEnabled = true,
                        };
                        ControlsHelper.SetHeaderFontSize(tabItem, 15);
                        // Frees EpsViewControl from any tab that was closed earlier, for the same
                        // logical-parent reason as in the OBC handler.
                        DetachView(this.EpsViewControl);
                        tabItem.Content = this.EpsViewControl;

                        this.ViewWindowTabControl.Items.Add(tabItem);
                        this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;

                    }));
                }
                else
                {
                    // Zero-based index of the EPS tab that was already open.
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //UV标签
        private async void UVTile_Click(object sender, RoutedEventArgs e)
        {
            // The inline form of the pattern for UvViewControl. It matches the OBC handler apart
            // from the Name, header and view.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    // UVTabItem must match the Name assigned below, or the UV view would be
                    // wrapped in a new tab on every click.
                    if (item.Name != "UVTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "UV分系统",
                        Name = "UVTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Clears UvViewControl from its previous tab, if any, so the Content
                    // assignment below succeeds.
                    DetachView(this.UvViewControl);
                    tabItem.Content = this.UvViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        private async void StarTrackerTile_Click(object sender, RoutedEventArgs e)
        {
            // Under the Name StarTrackerTabItem this handler opens D_StarViewControl, not
            // StarViewControl. Renaming this tab Name only affects the lookup for this view.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "StarTrackerTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "星敏分系统",
                        Name = "StarTrackerTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches D_StarViewControl. StarViewControl is moved only by STARTile_Click
                    // through ShowViewTab.
                    DetachView(this.D_StarViewControl);
                    tabItem.Content = this.D_StarViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //FW1标签
        private async void FW1Tile_Click(object sender, RoutedEventArgs e)
        {
            // The four flywheel handlers differ only in their tab Name, header and FWView field.
            // Fw1ViewControl is assigned in the constructor, so this handler relies on
            // construction having completed.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    // Fw1TabItem is unique among the four FW tabs, which lets each wheel's view
                    // have its own tab.
                    if (item.Name != "Fw1TabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "X轴飞轮",
                        Name = "Fw1TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the view built with number 1 before it goes into the new tab.
                    DetachView(this.Fw1ViewControl);
                    tabItem.Content = this.Fw1ViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //FW2标签
        private async void FW2Tile_Click(object sender, RoutedEventArgs e)
        {
            // The same steps for Fw2TabItem and Fw2ViewControl, the FWView built with number 2.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "Fw2TabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "Y轴飞轮",
                        Name = "Fw2TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Clears Fw2ViewControl from a previously closed tab, if one still holds it.
                    DetachView(this.Fw2ViewControl);
                    tabItem.Content = this.Fw2ViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //FW3标签
        private async void FW3Tile_Click(object sender, RoutedEventArgs e)
        {
            // The same steps for Fw3TabItem and Fw3ViewControl, the FWView built with number 3.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "Fw3TabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "Z轴飞轮",
                        Name = "Fw3TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches Fw3ViewControl so it can be placed in the new tab.
                    DetachView(this.Fw3ViewControl);
                    tabItem.Content = this.Fw3ViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //FW4标签
        private async void FW4Tile_Click(object sender, RoutedEventArgs e)
        {
            // The same steps for Fw4TabItem and Fw4ViewControl, the FWView built with number 4.
            // Only the header text departs from the wording of the other three.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "Fw4TabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "斜装飞轮",
                        Name = "Fw4TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches Fw4ViewControl before it is placed in the new tab.
                    DetachView(this.Fw4ViewControl);
                    tabItem.Content = this.Fw4ViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                   this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //掩星接收机标签
        private async void OccuReceiverTile_Click(object sender, RoutedEventArgs e)
        {
            // Uses the static OccuReceiverViewControl under the Name OccuReceiverTabItem. The
            // missing this qualifiers make no difference, because they resolve to the same
            // members.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "OccuReceiverTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "掩星接收机",
                        Name = "OccuReceiverTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Because this view is static, its old parent may be a tab in any MainWindow
                    // instance. Detaching clears whichever ContentControl last held it.
                    DetachView(OccuReceiverViewControl);
                    tabItem.Content = OccuReceiverViewControl;

                    ViewWindowTabControl.Items.Add(tabItem);
                    ViewWindowTabControl.SelectedIndex = ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Each click flips IsOpen on the XAML flyout, so a second click closes what the first one
        /// opened.
        /// </summary>
        private void CANConfig_Click(object sender, RoutedEventArgs e)
        {
            canProcess.IsOpen = !canProcess.IsOpen;
        }

        /// <summary>
        /// Toggles the serial port configuration flyout the same way. Its open or closed state is
        /// kept between clicks because the flyout is never recreated.
        /// </summary>
        private void SerialPortConfig_Click(object sender, RoutedEventArgs e)
        {
            this.serialPortConfigFlyout.IsOpen = !this.serialPortConfigFlyout.IsOpen;
        }

        /// <summary>
        /// Can be called from any thread, because Dispatcher.Invoke runs the lambda on the UI
        /// thread. The lambda is async, so Invoke returns as soon as the lambda reaches its await.
        /// The caller continues while the dialog is still showing and cannot find out how it was
        /// dismissed.
        /// </summary>
        public void ShowMetroMessageBox(string title, string content, MetroDialogSettings setting)
        {
            this.Dispatcher.Invoke(new Action(async () =>
            {
                // MessageDialogStyle.Affirmative gives a single confirm button. The caller's
                // settings are passed through unchanged and may be null.
                await thisMainWindow.ShowMessageAsync(title, content, MessageDialogStyle.Affirmative, setting);
            }));
        }

        /// <summary>
        /// Toggles the EPS telecontrol flyout, following the same IsOpen flip as the other flyouts.
        /// </summary>
        private void EPSTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.EpsTelecontrolFlyout.IsOpen = !this.EpsTelecontrolFlyout.IsOpen;
        }

        //UXB标签
        private async void UXBTile_Click(object sender, RoutedEventArgs e)
        {
            // Follows the queued form used by EPSTile_Click. UXBTabItem is looked up inline, and
            // creation is deferred through the dispatcher.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "UXBTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    // Awaits the queued creation. The method resumes only after the delegate has
                    // added and selected the UXB tab.
                    await this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        MetroTabItem tabItem = new MetroTabItem()
                        {
                            Header = "UXB分系统",
                            Name = "UXBTabItem",
                            CloseButtonEnabled = true,
                        };
                        ControlsHelper.SetHeaderFontSize(tabItem, 15);
                        DetachView(this.UXBViewControl);
                        tabItem.Content = this.UXBViewControl;

                        this.ViewWindowTabControl.Items.Add(tabItem);
                        this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                    }));
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //MTR标签
        private async void MTRTile_Click(object sender, RoutedEventArgs e)
        {
            // The inline pattern for MTRViewControl under the Name MTRTabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "MTRTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "MTR磁力矩器",
                        Name = "MTRTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches MTRViewControl before it is placed in the new tab.
                    DetachView(this.MTRViewControl);
                    tabItem.Content = this.MTRViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Flips the UXB telecontrol flyout. Telecontrol views in this window live in flyouts
        /// rather than tabs.
        /// </summary>
        private void UXBTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.UXBTelecontrolFlyout.IsOpen = !this.UXBTelecontrolFlyout.IsOpen;
        }

        /// <summary>
        /// Flips the MTR telecontrol flyout. Its state persists because the flyout is declared once
        /// in XAML.
        /// </summary>
        private void MTRTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.MTRTelecontrolFlyout.IsOpen = !this.MTRTelecontrolFlyout.IsOpen;
        }

        //陀螺标签
        private async void GyroscopeTile_Click(object sender, RoutedEventArgs e)
        {
            // The inline pattern for GyroscopeViewControl under the Name GyroscopeTabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "GyroscopeTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "陀螺",
                        Name = "GyroscopeTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Frees the gyroscope view from a previously closed tab.
                    DetachView(this.GyroscopeViewControl);
                    tabItem.Content = this.GyroscopeViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //太敏
        private async void SunsensorTile_Click(object sender, RoutedEventArgs e)
        {
            // The inline pattern for SunSensorViewControl. The Name SunsensorTabItem uses a
            // lowercase s, and the test below must match it exactly because string inequality is
            // case-sensitive.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "SunsensorTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "太敏",
                        Name = "SunsensorTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    DetachView(this.SunSensorViewControl);
                    tabItem.Content = this.SunSensorViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //磁强计
        private async void MagnetometerTile_Click(object sender, RoutedEventArgs e)
        {
            // The inline pattern for MagnetometerViewControl under the Name MagnetometerTabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "MagnetometerTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "磁强计",
                        Name = "MagnetometerTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the magnetometer view before the Content assignment.
                    DetachView(this.MagnetometerViewControl);
                    tabItem.Content = this.MagnetometerViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //GPS
        private async void GPSTile_Click(object sender, RoutedEventArgs e)
        {
            // The inline pattern for GPSViewControl under the Name GPSTabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "GPSTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "GPS",
                        Name = "GPSTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches GPSViewControl so it can be reparented into the new tab.
                    DetachView(this.GPSViewControl);
                    tabItem.Content = this.GPSViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //PLA
        private async void PLATile_Click(object sender, RoutedEventArgs e)
        {
            // The inline pattern for PlaViewControl under the Name PLATabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "PLATabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }

                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "PLA",
                        Name = "PLATabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches PlaViewControl before it is placed in the new tab.
                    DetachView(this.PlaViewControl);
                    tabItem.Content = this.PlaViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Toggles the PLA telecontrol flyout open or closed on each click.
        /// </summary>
        private void PLATelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.PlaTelecontrolFlyout.IsOpen = !this.PlaTelecontrolFlyout.IsOpen;
        }

        //掩星接接收机标签
        private async void OccuRecTile_Click(object sender, RoutedEventArgs e)
        {
            // Opens the instance field OccuRecViewControl under the Name OccuRecTabItem. Because
            // this Name differs from OccuReceiverTabItem, this tab and the one from
            // OccuReceiverTile_Click can both be open, each showing its own view.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "OccuRecTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "掩星接收机",
                        Name = "OccuRecTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the instance view. The static view used by OccuReceiverTile_Click
                    // is not affected.
                    DetachView(this.OccuRecViewControl);
                    tabItem.Content = this.OccuRecViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Toggles the occultation receiver telecontrol flyout on each click.
        /// </summary>
        private void OccuRecTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.OccuRecTelecontrolFlyout.IsOpen = !this.OccuRecTelecontrolFlyout.IsOpen;
        }

        //AIKSA存储单元
        private async void AKS_MemUnitTile_Click(object sender, RoutedEventArgs e)
        {
            // Opens the AKS memory-unit telemetry view under the Name AKS_MemUnitTabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "AKS_MemUnitTabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "艾可萨-存储单元遥测",
                        Name = "AKS_MemUnitTabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the telemetry view before it is placed in the new tab.
                    DetachView(this.AKS_MemUnit_TelemetryControl);
                    tabItem.Content = this.AKS_MemUnit_TelemetryControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //艾可萨遥控
        private async void AKS_MemUnit_Telecontrol_Tile_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other telecontrol controls, which are flyouts, this telecontrol view
            // opens as a tab. It uses the Name AKS_MemUnit_Telecontrol_TabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "AKS_MemUnit_Telecontrol_TabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "艾可萨-存储单元遥控",
                        Name = "AKS_MemUnit_Telecontrol_TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the AKS telecontrol view before the Content assignment.
                    DetachView(this.AKS_MemUnit_TelecontrolControl);
                    tabItem.Content = this.AKS_MemUnit_TelecontrolControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //AKS压缩单元
        private async void AKS_CompressUnit_Tile_Click(object sender, RoutedEventArgs e)
        {
            // Opens the AKS compression-unit view under the Name AKS_CompressUnit_TabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "AKS_CompressUnit_TabItem")
                    {
                        continue;
                    }
                    isExist = true;

                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "艾可萨-压缩单元",
                        Name = "AKS_CompressUnit_TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Frees the compression-unit view from any earlier tab.
                    DetachView(this.AKS_CompressUnitViewControl);
                    tabItem.Content = this.AKS_CompressUnitViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //AKS相机单元
        private async void AKS_CameraUnit_Tile_Click(object sender, RoutedEventArgs e)
        {
            // Opens the AKS camera-unit view under the Name AKS_CameraUnit_TabItem.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "AKS_CameraUnit_TabItem")
                    {
                        continue;
                    }
                    isExist = true;

                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "艾可萨-相机单元",
                        Name = "AKS_CameraUnit_TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the camera-unit view before it is placed in the new tab.
                    DetachView(this.AKS_CameraUnitViewControl);
                    tabItem.Content = this.AKS_CameraUnitViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //AKS接收机单元
        private async void AKS_OccurReceUnit_Tile_Click(object sender, RoutedEventArgs e)
        {
            // Opens AKS_OccuReceViewControl under the Name AKS_OccurReceUnit_TabItem. The Name is
            // spelled differently from the field, and only the Name is used for the lookup.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    if (item.Name != "AKS_OccurReceUnit_TabItem")
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = "艾可萨-接收机单元",
                        Name = "AKS_OccurReceUnit_TabItem",
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the AKS receiver-unit view before the Content assignment.
                    DetachView(this.AKS_OccuReceViewControl);
                    tabItem.Content = this.AKS_OccuReceViewControl;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        //C舱相机标签
        private void CAMTile_Click(object sender, RoutedEventArgs e)
        {
            // Delegates to ShowViewTab, which runs the same lookup-or-create steps with the
            // header, Name and view passed in.
            ShowViewTab("C舱相机", "CAMTabItem", this.CamViewControl);
        }

        //未来号标签
        private void FutureTile_Click(object sender, RoutedEventArgs e)
        {
            // Opens FutureViewControl through the shared helper under the Name FutureTabItem.
            ShowViewTab("未来号", "FutureTabItem", this.FutureViewControl);
        }

        //X数传标签
        private void XBandTile_Click(object sender, RoutedEventArgs e)
        {
            // XBandViewControl is assigned in the constructor, so by the time a click arrives it
            // holds the XBandView built there.
            ShowViewTab("X数传", "XBandTabItem", this.XBandViewControl);
        }

        //星敏(0x18)标签
        private void STARTile_Click(object sender, RoutedEventArgs e)
        {
            // Opens StarViewControl under the Name STARTabItem, separate from the
            // D_StarViewControl tab.
            ShowViewTab("星敏(0x18)", "STARTabItem", this.StarViewControl);
        }

        //相机(0x6B)标签
        private void CAMViewTile_Click(object sender, RoutedEventArgs e)
        {
            // Opens CAMViewControl under CAMViewTabItem. This Name differs from CAMTabItem, so the
            // two camera views get separate tabs.
            ShowViewTab("相机(0x6B)", "CAMViewTabItem", this.CAMViewControl);
        }

        // 视图仍是已关闭标签的逻辑子元素时先断开，才能放入新标签
        private static void DetachView(object view)
        {
            // GetParent returns the view's logical parent. Content is cleared only when that
            // parent is a ContentControl, such as a TabItem left over from a closed tab. A view
            // with no parent, or with a parent of another type, is left untouched.
            if (LogicalTreeHelper.GetParent(view as DependencyObject) is ContentControl oldTab) oldTab.Content = null;
        }

        /// <summary>
        /// 打开分系统视图标签，已加入则选中
        /// </summary>
        private async void ShowViewTab(string header, string name, object view)
        {
            // The shared form of the tile pattern. Since it is async void, callers cannot await
            // it. On the normal path it finishes synchronously, and errors appear only through the
            // dialog in its catch block.
            try
            {
                //第一步：检测当前标签是否已经加入，如果已经加入则选中
                bool isExist = false;
                int selectIndex = 0;

                foreach (TabItem item in this.ViewWindowTabControl.Items)
                {
                    selectIndex++;
                    // Exact, case-sensitive comparison with the Name passed in. Each caller must
                    // pass a Name that no other tab uses, or two views would share one tab slot.
                    if (item.Name != name)
                    {
                        continue;
                    }
                    isExist = true;
                    break;
                }
                if (!isExist)
                {
                    MetroTabItem tabItem = new MetroTabItem()
                    {
                        Header = header,
                        Name = name,
                        CloseButtonEnabled = true,
                    };
                    ControlsHelper.SetHeaderFontSize(tabItem, 15);
                    // Detaches the passed view first, so reopening a closed tab does not fail on
                    // the logical-parent check.
                    DetachView(view);
                    tabItem.Content = view;

                    this.ViewWindowTabControl.Items.Add(tabItem);
                    this.ViewWindowTabControl.SelectedIndex = this.ViewWindowTabControl.Items.Count - 1;
                }
                else
                {
                    // Example: if the named tab is the fourth item, the loop stops at 4 and the
                    // tab control selects index 3.
                    this.ViewWindowTabControl.SelectedIndex = selectIndex - 1;
                }
            }
            catch (Exception ex)
            {
                await this.ShowMessageAsync(ex.Message, "Error");
            }
        }

        /// <summary>
        /// Toggles the X-band telecontrol flyout on each click.
        /// </summary>
        private void XBANDTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.XBandTelecontrolFlyout.IsOpen = !this.XBandTelecontrolFlyout.IsOpen;
        }

        /// <summary>
        /// Each click toggles the Future telecontrol flyout.
        /// </summary>
        private void FutureTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            this.FutureTelecontrolFlyout.IsOpen = !this.FutureTelecontrolFlyout.IsOpen;
        }
        #endregion

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Hands the address to the operating system shell so the default handler opens it. A
            // URL cannot be started as an executable, which is why UseShellExecute is set to true.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.groundstation-vendor.example") { UseShellExecute = true });
        }


        #region 菜单栏消息选项
        //菜单栏-测试系统
        private void TestSystem_Click(object sender, RoutedEventArgs e)
        {
            // Creates the test window only when none exists. Later clicks reuse the same window
            // and toggle whether it is visible.
            if (this.testSystemWindow == null)
            {
                this.testSystemWindow = new TestSystemWindow();
                // A WPF Window cannot be shown again after it has closed. Clearing the field on
                // Closed makes the next click build a fresh window, while Hide keeps the window
                // and its contents alive.
                this.testSystemWindow.Closed += new EventHandler((object o, EventArgs args) => this.testSystemWindow = null);
            }
            // A window that is visible gets hidden. One that was just created, or hidden earlier,
            // gets shown.
            if (this.testSystemWindow.IsVisible)
            {
                this.testSystemWindow.Hide();
            }
            else
            {
                this.testSystemWindow.Show();
            }
        }

        //菜单栏-相机加载咒语
        private void CameraInstructSystem_Click(object sender, RoutedEventArgs e)
        {
            // The same lazy-create and toggle steps for the camera instruction window.
            if (this.cameraInstructWindow == null)
            {
                this.cameraInstructWindow = new TestWindows.CameraInstructWindow();
                // Resets the field on close, so a closed window is never shown again.
                this.cameraInstructWindow.Closed += new EventHandler((object o, EventArgs args) => this.cameraInstructWindow = null);
            }
            if (this.cameraInstructWindow.IsVisible)
            {
                this.cameraInstructWindow.Hide();
            }
            else
            {
                this.cameraInstructWindow.Show();
            }
        }

        //菜单栏-UV遥控
        private void UVTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the UV telecontrol flyout.
            this.UVTelecontrolFlyout.IsOpen = !this.UVTelecontrolFlyout.IsOpen;
        }

        //菜单栏-D-STAR遥控
        private void STARTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the flyout paired with the D_StarViewControl tab.
            this.STARTelecontrolFlyout.IsOpen = !this.STARTelecontrolFlyout.IsOpen;
        }

        //菜单栏-STAR(0x18)遥控
        private void StarTrackerTelecontrol_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the flyout paired with the STARTabItem view.
            this.StarTrackerTelecontrolFlyout.IsOpen = !this.StarTrackerTelecontrolFlyout.IsOpen;
        }

        //图像提取
        private void ImageExtractView_Click(object sender, RoutedEventArgs e)
        {
            // The image extract window follows the same lazy-create and toggle rule as the test
            // window.
            if (this.imageExtractWindow == null)
            {
                this.imageExtractWindow = new ViewWindows.ImageProcess.ImageExtractWindow();
                // Clearing the field on Closed avoids calling Show on a closed window.
                this.imageExtractWindow.Closed += new EventHandler((object o, EventArgs args) => this.imageExtractWindow = null);
            }
            // Hides the window when it is visible and shows it otherwise. The window object is
            // kept alive between toggles.
            if (this.imageExtractWindow.IsVisible){
                this.imageExtractWindow.Hide();
            }else{
                this.imageExtractWindow.Show();
            }
        }

        /// <summary>
        /// The image decompress window uses the same lazy-create and toggle steps.
        /// </summary>
        private void ImageDecompressView_Click(object sender, RoutedEventArgs e)
        {
            if (this.imageDecompressWindow == null)
            {
                this.imageDecompressWindow = new ViewWindows.ImageProcess.ImageDecompressWindow();
                // Resets the field when the window closes, so the next click constructs a new one.
                this.imageDecompressWindow.Closed += new EventHandler((object o, EventArgs args) => this.imageDecompressWindow = null);
            }
            if (this.imageDecompressWindow.IsVisible)
            {
                this.imageDecompressWindow.Hide();
            }
            else
            {
                this.imageDecompressWindow.Show();
            }
        }
        #endregion

    }
}
