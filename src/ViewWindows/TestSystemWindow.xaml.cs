/*
 * Lets a user queue commands from two command trees, give each a repeat period, and send them over
 * a chosen channel on a 20 ms tick. Double-clicking the tree fills CommandQueueObsCol. Starting a
 * test from the toggle or the menu first builds a timeline of eight 2580 ms slots with
 * ConstructCommandSendSequenceQueue. It then checks the channel and the optional begin and end
 * times, and StartTesting creates the timer. Each tick of TimerTest_Elapsed1 advances a counter,
 * sends the entry whose time matches, wraps the timeline and stops once the end time passes. The
 * timeline, counter, position and started flag are fields shared by the UI thread and the timer
 * thread.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Timers;
using ALMENEX.DataClass;
using Microsoft.Win32;
using ALMENEX.FlyoutWindows;
using MahApps.Metro.Controls.Dialogs;
using System.Threading;

namespace ALMENEX.ViewWindows
{
    /// <summary>
    /// TestSystemWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TestSystemWindow : MetroWindow
    {
        /// <summary>
        /// Rows shown in commandListDataGrid; the double-click handler adds to it and caps it at
        /// 80, and ConstructCommandSendSequenceQueue reads each row's period index.
        /// </summary>
        public ObservableCollection<ComandQueue> CommandQueueObsCol = new ObservableCollection<ComandQueue>();
        /// <summary>
        /// Milliseconds per timer tick, and the gap between consecutive sends inside one slot. The
        /// cycle rewind of 2580 * 8 / 20 = 1032 ticks is a whole number only because 20 divides
        /// 2580.
        /// </summary>
        private const uint TimeSpanBetweenCommand = 20; 
        /// <summary>
        /// Running number given to each new row; it only grows, so numbers are not reused after
        /// rows are cleared.
        /// </summary>
        private uint commandsTotalNumber = 0;
        /// <summary>
        /// Period choices copied into each row; the index kept in PollCircleSelected (0 for 4s
        /// through 4 for the last entry) is what the slot switch reads, so reordering this list
        /// changes scheduling.
        /// </summary>
        private List<string> ConstPollCircleList = new List<string>() { "4s", "8s", "16s", "32s", "关闭" };
        /// <summary>
        /// Timeline rebuilt before each test: slot 1 entries first, then slot 2, up to slot 8, each
        /// with a send time in ms from the cycle start. The tick handler walks it in this order.
        /// </summary>
        private List<CommandSendTimeSequence> CommandSendSequenceList = new List<CommandSendTimeSequence>();
        
        /// <summary>
        /// Created anew by each StartTesting and stopped and disposed by StopTesting.
        /// </summary>
        private System.Timers.Timer TimerTest1 = null;
        /// <summary>
        /// Keeps StartTesting from running twice and StopTesting from acting when idle.
        /// </summary>
        private bool IsTestStarted = false;
        /// <summary>
        /// Ticks counted since the begin time was reached; times 20 it gives the cycle position in
        /// ms, and it is moved back one cycle at the end of slot 8.
        /// </summary>
        private uint CounterTestingTimer = 0;
        /// <summary>
        /// Index of the next timeline entry to send; wraps to 0 after the last one.
        /// </summary>
        private uint CurrentCommandPositionAtList = 0;
        /// <summary>
        /// Width in ms of each timeline slot; slot k (1 to 8) starts at 2580 * k ms, e.g. slot 3 at
        /// 7740.
        /// </summary>
        private const int ActualValue4S = 2580;

        /// <summary>
        /// Null means the test starts counting at once; set by SetTestBeginAndEndTime.
        /// </summary>
        private DateTime? BeginTestDateTime = null;
        /// <summary>
        /// Null means the test runs until stopped by hand.
        /// </summary>
        private DateTime? EndTestDateTime = null;

        /// <summary>
        /// Holds a Channel value cast to int; written only by the three channel menu items and
        /// checked against them before a test starts.
        /// </summary>
        private int ChannelSeletedSendCommand;

        /// <summary>
        /// Status log shown in TestStateRichTextBox; start, stop and each send write lines into its
        /// text.
        /// </summary>
        private TestState TestStateDisplay = new TestState() { TestStateString = "" };
       
        public TestSystemWindow()
        {
            InitializeComponent();
            // XAML bindings resolve against this window's own public members.
            this.DataContext = this;
            
            // Two root nodes, one per subsystem command list, feed the tree.
            List<CommandList> CLL = new List<CommandList>();
            CLL.Add(CommandList.ConstructEPSCommandList());
            CLL.Add(CommandList.ConstructPLACommandList());
            CommandListTree.ItemsSource = CLL;

            commandListDataGrid.ItemsSource = CommandQueueObsCol;
            
            // The status box gets its own data context so it binds to TestStateDisplay rather than
            // to the window.
            TestStateRichTextBox.DataContext = TestStateDisplay;
        }

        private void CommandListTree_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Anything selected that is not a CommandList node is ignored.
            var TreeNode = CommandListTree.SelectedItem as CommandList;
            if (TreeNode != null)
            {
                // A nonzero subsystem command code marks a single command; zero marks a group node
                // whose children are added instead.
                if (TreeNode.CommandCode_SubSystem != 0)
                {
                    // The 80-row cap keeps one slot's sends, 20 ms apart, inside its 2580 ms
                    // width: 80 entries end at offset 79 * 20 = 1580 ms.
                    if (CommandQueueObsCol.Count >= 80)
                    {
                        ShowMessageDialog("警告", "发送的指令队列已达最大值，无法继续添加！");
                        return;
                    }
                    commandsTotalNumber++;
                    ComandQueue NewComand = new ComandQueue();
                    NewComand.Number = commandsTotalNumber;
                    NewComand.CopyCommandListData(TreeNode);
                    NewComand.SubSystemName = TreeNode.GetSubSystemName();
                    // Each row gets its own copy of the period list, so rows do not share one list
                    // object.
                    NewComand.PollCircleList = new List<string>(ConstPollCircleList);
                    // A single command defaults to index 0, the 4s period, which places it in all
                    // eight slots.
                    NewComand.PollCircleSelected = 0;
                    CommandQueueObsCol.Add(NewComand);
                }
                else
                {
                    if (TreeNode.Childern_Node != null)
                    {
                        foreach (var cltree in TreeNode.Childern_Node)
                        {
                            // The cap is rechecked per child; when it is hit midway, the children
                            // added so far stay in the queue.
                            if (CommandQueueObsCol.Count >= 80)
                            {
                                ShowMessageDialog("警告", "发送的指令队列已达最大值，无法继续添加！");
                                return;
                            }
                            commandsTotalNumber++;
                            ComandQueue NewComand = new ComandQueue();
                            NewComand.Number = commandsTotalNumber;
                            NewComand.CopyCommandListData(cltree);
                            NewComand.SubSystemName = cltree.GetSubSystemName();
                            NewComand.PollCircleList = new List<string>(ConstPollCircleList);
                            // Group members default to index 2, which puts them in slots 4 and 8
                            // only.
                            NewComand.PollCircleSelected = 2; // 16s
                            CommandQueueObsCol.Add(NewComand);
                        }
                    }
                }
            }
        }

        private void StartTestButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                 #region 开启测试发送指令
                 // The toggle has already flipped when Click runs, so checked means start and
                 // unchecked means stop; IsChecked is nullable, hence the null test.
                 if ( StartTestButton.IsChecked != null && StartTestButton.IsChecked.Value == true)
                 {
                     // 进行测试发给设备的需要发送的指令列表queue的构造 
                     if (!ConstructCommandSendSequenceQueue())
                     {
                         ShowMessageDialog("警告", "需要发送的指令队列为空！");
                         // Each failed check unchecks the toggle again so its state keeps matching
                         // whether a test is running.
                         this.StartTestButton.IsChecked = false;
                         return;
                     }
                     // 未选择指令要发送的通道
                     if (ChannelSeletedSendCommand != (int)Channel.CANChannel &&
                         ChannelSeletedSendCommand != (int)Channel.SeriportChannel &&
                         ChannelSeletedSendCommand != (int)Channel.EthnetChannel)
                     {
                         ShowMessageDialog("警告", "请选择要指令发送的通道！");
                         this.StartTestButton.IsChecked = false;
                         return;
                     }
                     // 选择的指令发送通道未打开
                     if (!IsChannelSelectedOpen((Channel)ChannelSeletedSendCommand))
                     {
                         ShowMessageDialog("警告", "未打开选择的通道！");
                         this.StartTestButton.IsChecked = false;
                         return;
                     }
                     // 设置测试的开始和结束时间
                     if (!SetTestBeginAndEndTime())
                     {
                         // SetTestBeginAndEndTime shows its own message, so none is shown here.
                         this.StartTestButton.IsChecked = false;
                         return;
                     }
                     // StartTesting refuses only when a test is already running.
                     if (!StartTesting())
                     {
                         ShowMessageDialog("提示", "已经开启测试！");
                         this.StartTestButton.IsChecked = false;
                         return;
                     }
                     //测试在进行指水平进度条可见
                     this.TestProcessBar.Visibility = Visibility.Visible;
                     this.StartTestButton.ToolTip = "结束测试";
                 }
                 #endregion
                 #region 结束测试
                 else
                 {
                     // StopTesting fails when no test is running or no timer exists; the toggle is
                     // left unchecked either way.
                     if (!StopTesting())
                     {
                         ShowMessageDialog("错误", "停止测试失败！");
                         this.StartTestButton.IsChecked = false;
                         return;
                     }
                     this.TestProcessBar.Visibility = Visibility.Collapsed;
                     this.StartTestButton.ToolTip = "开始测试";
                 }
                #endregion
            }
            catch (Exception ee)
            {
                // Any exception from the steps above is shown in a dialog instead of escaping the
                // handler.
                ShowMessageDialog("异常", ee.Message);
            }
           
           
        }

        /// <summary>
        /// async void: callers return at once without waiting for the dialog to close, so code
        /// after a call keeps running while the message is up.
        /// </summary>
        private async void ShowMessageDialog(string title, string content)
        {
            await DialogManager.ShowMessageAsync(this, title, content);
        }



        /// <summary>
        /// The result starts false, and only the CAN case replaces it, with the device's open state
        /// from CANProcess.
        /// </summary>
        private bool IsChannelSelectedOpen(Channel selectedChannel)
        {
            bool bOpen = false;
            switch (selectedChannel)
            {
                case Channel.CANChannel:
                    bOpen = CANProcess.IsCANDeviceOpen();
                    break;
                case Channel.SeriportChannel:
                    break;
                case Channel.EthnetChannel:
                    break;
                default:
                    break;
            }
            return bOpen;
        } 


        /// <summary>
        /// Turns each row into timeline entries by its period index, then stamps send times slot by
        /// slot. Index 0 puts a row in all eight slots, 1 in slots 2, 4, 6 and 8, 2 in slots 4 and
        /// 8, 3 in slot 8 only, and 4 in none; per cycle the row is stamped 8, 4, 2, 1 or 0 times.
        /// </summary>
        private bool ConstructCommandSendSequenceQueue()
        {
            // An empty queue, or one whose periods are all off, returns false, and the start
            // handlers turn that into the "queue is empty" warning.
            if (CommandQueueObsCol.Count == 0)
                return false;
            // These eight queues are slots 1 to 8 in that order; the multiplier applied to each
            // below is its slot number.
            Queue<CommandSendTimeSequence> EPP4S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> EPP8S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> EPP16S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> EPP32S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> PLA4S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> PLA8S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> PLA16S = new Queue<CommandSendTimeSequence>();
            Queue<CommandSendTimeSequence> PLA32S = new Queue<CommandSendTimeSequence>();

            foreach (var command in CommandQueueObsCol)
            {

                // An entry carries only the subsystem ID and command code; its send time is filled
                // in when its slot is drained into the timeline.
                CommandSendTimeSequence temp1_q = new CommandSendTimeSequence();
                temp1_q.subSystemID = command.SubSystemID;
                temp1_q.commandCode_SubSystem = command.CommandCode_SubSystem;
                // Rows keep their grid order inside each slot, since each queue is drained first
                // in, first out.
                switch (command.PollCircleSelected)
                {
                    case 0:
                        EPP4S.Enqueue(temp1_q);
                        EPP8S.Enqueue(temp1_q);
                        EPP16S.Enqueue(temp1_q);
                        EPP32S.Enqueue(temp1_q);
                        PLA4S.Enqueue(temp1_q);
                        PLA8S.Enqueue(temp1_q);
                        PLA16S.Enqueue(temp1_q);
                        PLA32S.Enqueue(temp1_q);
                        break;
                    case 1:
                        EPP8S.Enqueue(temp1_q);
                        EPP32S.Enqueue(temp1_q);
                        PLA8S.Enqueue(temp1_q);
                        PLA32S.Enqueue(temp1_q);
                        break;
                    case 2:
                        EPP32S.Enqueue(temp1_q);
                        PLA32S.Enqueue(temp1_q);
                        break;
                    case 3:
                        PLA32S.Enqueue(temp1_q);
                        break;
                    default:
                        break;
                }
            }
            // Cleared here, not in StartTesting, so the timeline is rebuilt from the current rows
            // on every start.
            CommandSendSequenceList.Clear();
            
            int tempCount = EPP4S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = EPP4S.Dequeue();
                // Slot 1: entry i goes at 2580 + 20 * i ms, e.g. the third entry (i = 2) at 2620.
                tempCST.sendTime = (uint)(ActualValue4S * 1 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = EPP8S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = EPP8S.Dequeue();
                // Slot 2 begins one slot width later, at 5160 ms.
                tempCST.sendTime = (uint)(ActualValue4S * 2 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = EPP16S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = EPP16S.Dequeue();
                tempCST.sendTime = (uint)(ActualValue4S * 3 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = EPP32S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = EPP32S.Dequeue();
                tempCST.sendTime = (uint)(ActualValue4S * 4 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = PLA4S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = PLA4S.Dequeue();
                tempCST.sendTime = (uint)(ActualValue4S * 5 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = PLA8S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = PLA8S.Dequeue();
                tempCST.sendTime = (uint)(ActualValue4S * 6 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = PLA16S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = PLA16S.Dequeue();
                tempCST.sendTime = (uint)(ActualValue4S * 7 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }
            tempCount = PLA32S.Count;
            for (int i = 0; i < tempCount; i++)
            {
                CommandSendTimeSequence tempCST = PLA32S.Dequeue();
                // Slot 8 starts at 20640 ms; with 80 rows its last entry is at 22220, below the
                // 23200 ms rewind point in the tick handler.
                tempCST.sendTime = (uint)(ActualValue4S * 8 + TimeSpanBetweenCommand * i);
                CommandSendSequenceList.Add(tempCST);
            }          
            // False also when every row's period is index 4, even though the grid is not empty.
            return CommandSendSequenceList.Count > 0;
        }

        /// <summary>
        /// Resets counter and position so each run starts at cycle position 0 ms, then starts a
        /// repeating 20 ms timer; returns false with nothing changed when a test is already
        /// running. The timeline must already be built, because the tick handler indexes it
        /// directly.
        /// </summary>
        public bool StartTesting()
        {
            if (IsTestStarted)
                return false;
            CounterTestingTimer = 0;
            CurrentCommandPositionAtList = 0;

            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why the tick
            // handler goes through the Dispatcher for UI work.
            TimerTest1 = new System.Timers.Timer();
            // AutoReset keeps the timer firing every 20 ms until StopTesting.
            TimerTest1.AutoReset = true;
            TimerTest1.Interval = TimeSpanBetweenCommand;
            TimerTest1.Enabled = true;
            TimerTest1.Elapsed += TimerTest_Elapsed1;
            TimerTest1.Start();
            
            IsTestStarted = true;
            // The status text is replaced, not appended, so each run starts a fresh log.
            TestStateDisplay.TestStateString = "*待测指令数目:" + CommandQueueObsCol.Count + Environment.NewLine;
            TestStateDisplay.TestStateString += "*开始测试时间:" + (BeginTestDateTime == null ? "未选" : BeginTestDateTime.ToString()) + Environment.NewLine;
            TestStateDisplay.TestStateString += "*结束测试时间:" + (EndTestDateTime == null ? "未选" : EndTestDateTime.ToString()) + Environment.NewLine;
            TestStateDisplay.TestStateString += "*开始测试......" + Environment.NewLine;
            return true;
        }

        /// <summary>
        /// Runs every 20 ms off the UI thread. Before the begin time it returns without counting,
        /// so the cycle clock starts only once that time is reached. The counter counts ticks, not
        /// wall time, so send times follow the timer's actual rate.
        /// </summary>
        private void TimerTest_Elapsed1(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (!IsReachTestBeginTime())
                    return;
                uint currentValue = CounterTestingTimer * TimeSpanBetweenCommand;
                // Sends only on an exact match with the next entry, so entries go out strictly in
                // timeline order; e.g. counter 131 gives 2620 ms, the third entry of slot 1.
                if (currentValue == CommandSendSequenceList[(int)CurrentCommandPositionAtList].sendTime)
                {
                    byte subSystemID = CommandSendSequenceList[(int)CurrentCommandPositionAtList].subSystemID;
                    byte commandCodeSubSystem = CommandSendSequenceList[(int)CurrentCommandPositionAtList].commandCode_SubSystem;
                    SendDataChannels.
                        SendCommandSingalChannel((ALMENEX.DataClass.Channel)ChannelSeletedSendCommand, subSystemID, commandCodeSubSystem, null, 0);
                    // Each send appends a line naming the subsystem and command to the status log.
                    TestStateDisplay.TestStateString += "*正在发送指令：" + CommandList.GetSubSystemName(subSystemID) + "-" +
                                SendDataChannels.GetCommandNameString(subSystemID, commandCodeSubSystem) + Environment.NewLine;
                    CurrentCommandPositionAtList++;
                    // After the last entry the position returns to the first, matching the
                    // counter's rewind to slot 1.
                    if (CurrentCommandPositionAtList >= (uint)CommandSendSequenceList.Count)
                    {
                        CurrentCommandPositionAtList = 0;
                    }
                }
                // 2580 * 9 - 20 = 23200 ms, the last tick before a ninth slot would start, so all
                // 80 entries that slot 8 can hold (20640 to 22220) are reached.
                const double testTime_4_5s = (ActualValue4S * 9.0) - TimeSpanBetweenCommand;
                if (currentValue >= testTime_4_5s)
                {
                    // Going back one cycle (8 slots, 1032 ticks) and then incrementing makes the
                    // next tick compare 2580 ms, the start of slot 1.
                    CounterTestingTimer -= ActualValue4S * 8 / TimeSpanBetweenCommand;
                }
                CounterTestingTimer++;

                // Checked after the send step, so the tick that reaches the end time can still
                // send one command.
                if (IsReachTestEndTime())
                {
                    // StopTesting runs on the timer thread; the dialog and control updates are
                    // passed to the UI thread with Dispatcher.Invoke.
                    if (!StopTesting())
                    {
                        base.Dispatcher.Invoke(() => ShowMessageDialog("错误", "停止测试失败！"));
                    }
                    base.Dispatcher.Invoke(() =>
                    {
                        // Resets the toggle, progress bar and tooltip the same way the stop paths
                        // of the UI handlers do.
                        this.StartTestButton.IsChecked = false;
                        this.TestProcessBar.Visibility = Visibility.Collapsed;
                        this.StartTestButton.ToolTip = "开始测试";
                    });
                }
            }
            catch (Exception ee)
            {
                // An exception on the timer thread is shown through the UI thread; the timer keeps
                // running and the next tick tries again.
                base.Dispatcher.Invoke(() => ShowMessageDialog("错误", ee.Message));
            }
        }
        #region 废弃
        private void TimerTest_Elapsed(object state)
        {
            uint currentValue = CounterTestingTimer * TimeSpanBetweenCommand;
            if (currentValue == CommandSendSequenceList[(int)CurrentCommandPositionAtList].sendTime)
            {

                SendDataChannels.
                    SendCommandSingalChannel((ALMENEX.DataClass.Channel)ChannelSeletedSendCommand, 
                    CommandSendSequenceList[(int)CurrentCommandPositionAtList].subSystemID,
                    CommandSendSequenceList[(int)CurrentCommandPositionAtList].commandCode_SubSystem, null, 0);
                CurrentCommandPositionAtList++;
                if (CurrentCommandPositionAtList >= (uint)CommandSendSequenceList.Count)
                {
                    CurrentCommandPositionAtList = 0;
                }
            }
            if (currentValue >= 20640)
            {
                CounterTestingTimer = 0;
            }
            CounterTestingTimer++;
        }

        private void TestingTimerTick(Object sender, EventArgs e)
        {
            uint currentValue = CounterTestingTimer * TimeSpanBetweenCommand;
            if (currentValue == CommandSendSequenceList[(int)CurrentCommandPositionAtList].sendTime)
            {
                Thread t1 = new Thread(new ThreadStart(() =>
                {
                    SendDataChannels.
                    SendCommandSingalChannel((ALMENEX.DataClass.Channel)ChannelSeletedSendCommand,
                    CommandSendSequenceList[(int)CurrentCommandPositionAtList].subSystemID,
                    CommandSendSequenceList[(int)CurrentCommandPositionAtList].commandCode_SubSystem, null, 0);
                }));
                t1.Start();
                CurrentCommandPositionAtList++;
                if (CurrentCommandPositionAtList >= (uint)CommandSendSequenceList.Count)
                {
                    CurrentCommandPositionAtList = 0;
                }
            }
            if (currentValue >= 20640)
            {
                CounterTestingTimer = 0;
            }
            CounterTestingTimer++;
        }
        #endregion
        /// <summary>
        /// Stops and disposes the timer and clears the started flag; returns false when no test is
        /// running. The field keeps the disposed timer, but the IsTestStarted check stops a second
        /// call before it reaches the timer.
        /// </summary>
        public bool StopTesting()
        {
            if (!IsTestStarted)
                return false;

            if (TimerTest1 == null)
                return false;
            TimerTest1.Stop();
            TimerTest1.Dispose();
            IsTestStarted = false;
            TestStateDisplay.TestStateString += "*结束测试！" + Environment.NewLine;
            return true;
        }

        #region 菜单
        /// <summary>
        /// The three channel items act as one choice: each checks itself, unchecks the other two
        /// and stores its Channel value.
        /// </summary>
        private void CANChannelSelect_Click(object sender, RoutedEventArgs e)
        {
            CANChannelSelect.IsChecked = true;
            SerialPortSelect.IsChecked = false;
            EthnetChannelSelect.IsChecked = false;
            ChannelSeletedSendCommand = (int)Channel.CANChannel;
        }

        private void SerialPortSelect_Click(object sender, RoutedEventArgs e)
        {
            CANChannelSelect.IsChecked = false;
            SerialPortSelect.IsChecked = true;
            EthnetChannelSelect.IsChecked = false;
            ChannelSeletedSendCommand = (int)Channel.SeriportChannel;
        }

        private void EthnetChannelSelect_Click(object sender, RoutedEventArgs e)
        {
            CANChannelSelect.IsChecked = false;
            SerialPortSelect.IsChecked = false;
            EthnetChannelSelect.IsChecked = true;
            ChannelSeletedSendCommand = (int)Channel.EthnetChannel;
        }
        /// <summary>
        /// Runs the same checks in the same order as the toggle's start path, then checks the
        /// toggle itself on success so toggle and menu show the same state.
        /// </summary>
        private void StartTestMenuItem_Click(object sender, RoutedEventArgs e)
        {
            #region 开启测试发送指令
            if (!ConstructCommandSendSequenceQueue())
            {
                ShowMessageDialog("警告", "需要发送的指令队列为空！");
                this.StartTestButton.IsChecked = false;
                return;
            }
            // 未选择指令要发送的通道
            if (ChannelSeletedSendCommand != (int)Channel.CANChannel &&
                ChannelSeletedSendCommand != (int)Channel.SeriportChannel &&
                ChannelSeletedSendCommand != (int)Channel.EthnetChannel)
            {
                ShowMessageDialog("警告", "请选择要指令发送的通道！");
                this.StartTestButton.IsChecked = false;
                return;
            }
            // 选择的指令发送通道未打开
            if (!IsChannelSelectedOpen((Channel)ChannelSeletedSendCommand))
            {
                ShowMessageDialog("警告", "未打开选择的通道！");
                this.StartTestButton.IsChecked = false;
                return;
            }
            if (!SetTestBeginAndEndTime())
            {
                this.StartTestButton.IsChecked = false;
                return;
            }
            if (!StartTesting())
            {
                // A refusal here leaves the toggle unchanged.
                ShowMessageDialog("提示", "开启测试失败！请检查是否正在进行测试！");
                return;
            }
            this.StartTestButton.IsChecked = true;
            this.TestProcessBar.Visibility = Visibility.Visible;
            this.StartTestButton.ToolTip = "结束测试";
            #endregion
        }
        /// <summary>
        /// On failure only a message is shown; on success the toggle, bar and tooltip are reset as
        /// in the toggle's stop path.
        /// </summary>
        private void StopTestMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (!StopTesting())
            {
                ShowMessageDialog("错误", "停止测试失败！请检查是否已经开启了测试！");
            }
            else
            {
                this.StartTestButton.IsChecked = false;
                this.TestProcessBar.Visibility = Visibility.Collapsed;
                this.StartTestButton.ToolTip = "开始测试";
            }
        }
        /// <summary>
        /// Stops a running test, resets the controls and empties the rows; the row counter is kept,
        /// so new rows continue numbering after the last one.
        /// </summary>
        private void RestartTestMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (IsTestStarted)
                StopTesting();
            this.StartTestButton.IsChecked = false;
            this.TestProcessBar.Visibility = Visibility.Collapsed;
            this.StartTestButton.ToolTip = "开始测试";
            CommandQueueObsCol.Clear();
        }
        #endregion

        #region 时间选择
        /// <summary>
        /// A begin date before today is replaced by today; the time part is checked by the
        /// time-changed handler.
        /// </summary>
        private void BeginTestDataTimerPick_SelectedDateChanged(object sender, TimePickerBaseSelectionChangedEventArgs<DateTime?> e)
        {
            if(this.BeginTestDataTimerPick.SelectedDate == null)
            {
                ShowMessageDialog("错误", "选择的日期为空！");
                return;
            }
            var timeNow = this.BeginTestDataTimerPick.SelectedDate.Value;
            if (DateTime.Compare(timeNow.Date, DateTime.Now.Date) < 0)
            {
                ShowMessageDialog("提示", "选择的测试开始时间的日期过早，请重新选择！");
                this.BeginTestDataTimerPick.SelectedDate = DateTime.Now.Date;
                return;
            }
        }

        /// <summary>
        /// Only a time on today's date is compared with the clock; a later date accepts any time,
        /// and an earlier date is already corrected by the date handler.
        /// </summary>
        private void BeginTestDataTimerPick_SelectedTimeChanged(object sender, TimePickerBaseSelectionChangedEventArgs<TimeSpan?> e)
        {
            try
            {
                if (this.BeginTestDataTimerPick.SelectedTime == null)
                {
                    ShowMessageDialog("错误", "选择的时间为空！");
                    return;
                }
                DateTime timeNow = DateTime.Now;
                // Built from hours, minutes and seconds only, so the comparison ignores
                // milliseconds.
                TimeSpan timeNowTime = new TimeSpan(timeNow.Hour, timeNow.Minute, timeNow.Second);
                if (this.BeginTestDataTimerPick.SelectedDate == null)
                {
                    // A time chosen without a date is taken as today.
                    this.BeginTestDataTimerPick.SelectedDate = timeNow.Date;
                }
                DateTime myDate = this.BeginTestDataTimerPick.SelectedDate.Value;
                TimeSpan myTime = this.BeginTestDataTimerPick.SelectedTime.Value;
                if (DateTime.Compare(myDate.Date, timeNow.Date) == 0)
                {
                    if (TimeSpan.Compare(myTime, timeNowTime) < 0)
                    {
                        ShowMessageDialog("提示", "选择的测试开始时间的早于当前时间，请重新选择！");
                        // A time earlier than now today is replaced by the current time, e.g.
                        // choosing 09:00 at 10:15:30 sets 10:15:30.
                        this.BeginTestDataTimerPick.SelectedTime = timeNowTime;
                        return;
                    }
                }
            }
            catch (Exception ee)
            {
                ShowMessageDialog("异常", ee.Message);
            }
        }

        /// <summary>
        /// Same rule as for the begin date: a date before today is replaced by today.
        /// </summary>
        private void EndTestDataPickTimer_SelectedDateChanged(object sender, TimePickerBaseSelectionChangedEventArgs<DateTime?> e)
        {
            if (this.EndTestDataPickTimer.SelectedDate == null)
            {
                ShowMessageDialog("错误", "选择的日期为空！");
                return;
            }
            var timeNow = this.EndTestDataPickTimer.SelectedDate.Value;
            if (DateTime.Compare(timeNow.Date, DateTime.Now.Date) < 0)
            {
                ShowMessageDialog("提示", "选择的测试结束时间的日期过早，请重新选择！");
                this.EndTestDataPickTimer.SelectedDate = DateTime.Now.Date;
                return;
            }
        }

        /// <summary>
        /// Mirrors the begin-time handler for the end picker: no date means today, and a time
        /// before now today is raised to now.
        /// </summary>
        private void EndTestDataPickTimer_SelectedTimeChanged(object sender, TimePickerBaseSelectionChangedEventArgs<TimeSpan?> e)
        {
            try
            {
                if (this.EndTestDataPickTimer.SelectedTime == null)
                {
                    ShowMessageDialog("错误", "选择的时间为空！");
                    return;
                }
                DateTime timeNow = DateTime.Now;
                TimeSpan timeNowTime = new TimeSpan(timeNow.Hour, timeNow.Minute, timeNow.Second);
                if (this.EndTestDataPickTimer.SelectedDate == null)
                {
                    this.EndTestDataPickTimer.SelectedDate = timeNow.Date;
                }
                DateTime myDate = EndTestDataPickTimer.SelectedDate.Value;
                TimeSpan myTime = EndTestDataPickTimer.SelectedTime.Value;
                if (DateTime.Compare(myDate.Date, timeNow.Date) == 0)
                {
                    if (TimeSpan.Compare(myTime, timeNowTime) < 0)
                    {
                        ShowMessageDialog("提示", "选择的测试结束时间早于当前时间，请重新选择！");
                        this.EndTestDataPickTimer.SelectedTime = timeNowTime;
                        return;
                    }
                }
            }
            catch (Exception ee)
            {
                ShowMessageDialog("异常", ee.Message);
            }
        }

        /// <summary>
        /// Gives a value only when both date and time are set, joining the date's year, month and
        /// day with the time's hours, minutes and seconds; a null picker or a missing part gives
        /// null. E.g. time 14:30:05 yields that date at 14:30:05 with no milliseconds.
        /// </summary>
        private DateTime? GetDateTime_DataPickTimer(MahApps.Metro.Controls.DateTimePicker controlDateTimePicker)
        {
            DateTime? myDate = null;
            if (controlDateTimePicker != null)
            {
                if (controlDateTimePicker.SelectedDate != null &&
                    controlDateTimePicker.SelectedTime != null)
                {
                    DateTime mdate = controlDateTimePicker.SelectedDate.Value;
                    TimeSpan mtime = controlDateTimePicker.SelectedTime.Value;
                    myDate = new DateTime(mdate.Year, mdate.Month, mdate.Day, mtime.Hours, mtime.Minutes, mtime.Seconds);
                }
            }
            return myDate;
        }

        /// <summary>
        /// A begin time in the past is moved up to now, while an end time in the past is rejected.
        /// Setting only a begin time is refused until an end time is chosen. A cleared or half-set
        /// picker leaves no time, so nothing stored from an earlier run carries over.
        /// </summary>
        private bool SetTestBeginAndEndTime()
        {
            try
            {
                // With both pickers blank the method keeps both null and returns true, so the test
                // starts at once and runs until stopped.
                BeginTestDateTime = null;
                EndTestDateTime = null;
                // Entered when either part of the begin picker is set, though
                // GetDateTime_DataPickTimer still needs both parts to produce a time.
                if (BeginTestDataTimerPick.SelectedDate != null ||
                    BeginTestDataTimerPick.SelectedTime != null)
                {
                    DateTime? dt = GetDateTime_DataPickTimer(BeginTestDataTimerPick);
                    if (dt != null)
                    {
                        // Replacing a past begin time with now lets IsReachTestBeginTime pass on
                        // the first tick.
                        if (DateTime.Compare(dt.Value, DateTime.Now) < 0)
                            dt = DateTime.Now;
                        BeginTestDateTime = dt;
                    }
                    // A begin picker in use requires at least one part of the end picker to be set
                    // as well.
                    if (this.EndTestDataPickTimer.SelectedTime == null &&
                        this.EndTestDataPickTimer.SelectedDate == null)
                    {
                        ShowMessageDialog("提示", "请选择测试结束时间！");
                        return false;
                    }

                }
                if (EndTestDataPickTimer.SelectedDate != null ||
                    EndTestDataPickTimer.SelectedTime != null)
                {
                    DateTime? dt = GetDateTime_DataPickTimer(EndTestDataPickTimer);
                    if (dt != null)
                    {
                        // Compared with the clock at start, so an end time that has passed since
                        // it was picked fails here even though the picker handler accepted it.
                        if (DateTime.Compare(dt.Value, DateTime.Now) < 0)
                        {
                            ShowMessageDialog("提示", "当前选择的测试结束时间不正确！");
                            return false;
                        }                           
                        EndTestDateTime = dt;
                    }
                }
                return true;
            }
            catch (Exception ee)
            {
                ShowMessageDialog("错误", ee.Message);
                return false;
            }
        }

        /// <summary>
        /// A null begin time counts as reached, so counting begins on the first tick.
        /// </summary>
        private bool IsReachTestBeginTime()
        {
            bool reach = false;
            if (BeginTestDateTime != null)
            {
                if (DateTime.Compare(DateTime.Now, BeginTestDateTime.Value) >= 0)
                {
                    reach = true;
                }
            }
            else
            {
                reach = true;
            }
            return reach;
        }
        /// <summary>
        /// A null end time is never reached; the test then runs until stopped by hand.
        /// </summary>
        private bool IsReachTestEndTime()
        {
            bool reach = false;
            if (EndTestDateTime != null)
            {
                if (DateTime.Compare(DateTime.Now, EndTestDateTime.Value) >= 0)
                {
                    reach = true;
                }
            }
            return reach;
        }
        #endregion
    }
}
