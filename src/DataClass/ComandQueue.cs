/*
 * Represents one row of a command queue as bindable properties, each setter storing its value and
 * raising PropertyChanged. CopyCommandListData fills the row from a CommandList node, taking only
 * that node's name, subsystem ID and command code.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    public class ComandQueue : INotifyPropertyChanged
    {
        private uint number;
        private string commandName;
        private byte subSystemID;
        private byte commandCode_SubSystem;
        private string subSystemName;
        /// <summary>
        /// Null until assigned; a notification is raised only when the list reference is replaced,
        /// not when items are added to or removed from the list.
        /// </summary>
        private List<string> pollCircleList;
        private int pollCircleSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CopyCommandListData leaves Number untouched.
        /// </summary>
        public uint Number
        {
            get { return number; }
            set
            {
                number = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Number"));
            }
        }
        public string CommandName
        {
            get { return commandName; }
            set
            {
                commandName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CommandName"));
            }
        }
        public byte SubSystemID
        {
            get { return subSystemID; }
            set
            {
                subSystemID = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SubSystemID"));
            }
        }
        public byte CommandCode_SubSystem
        {
            get { return commandCode_SubSystem; }
            set
            {
                commandCode_SubSystem = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CommandCode_SubSystem"));
            }
        }
        public string SubSystemName
        {
            get { return subSystemName; }
            set
            {
                subSystemName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SubSystemName"));
            }
        }

        /// <summary>
        /// 轮询周期的列表
        /// </summary>
        public List<string> PollCircleList
        {
            get { return pollCircleList; }
            set
            {
                pollCircleList = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PollCircleList"));
            }
        }
        /// <summary>
        /// 型号轮询周期选择项
        /// </summary>
        public int PollCircleSelected
        {
            get { return pollCircleSelected; }
            set
            {
                pollCircleSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PollCircleSelected"));
            }
        }

        /// <summary>
        /// 复制命令数据
        /// </summary>
        /// <param name="commandListData"></param>
        /// <returns></returns>
        public bool CopyCommandListData(CommandList commandListData)
        {
            // A null source returns false and leaves every property as it was.
            if (commandListData == null)
                return false;

            // Each assignment goes through its setter, so a successful copy raises three
            // PropertyChanged events. Number, SubSystemName and the poll-cycle members keep their
            // old values, and the source's child nodes are not copied.
            CommandName = commandListData.Name;
            SubSystemID = commandListData.SubSystemID;
            CommandCode_SubSystem = commandListData.CommandCode_SubSystem;
            // True only means the three fields were copied; it doesn't say whether the source was
            // a root or a leaf.
            return true;
        }
    }
}
