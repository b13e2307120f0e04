/*
 * Decodes big-endian telemetry sub-frames from a storage and replay unit into display text and
 * numbers, and holds the parameters and response texts for commands sent to that unit.
 * AKS_MemUnitData has one Calculate_ method per sub-frame, each taking that sub-frame's byte
 * array. Each method joins multi-byte fields with the first byte as the most significant, maps
 * status codes to Chinese text, and writes every result through a property setter that raises
 * PropertyChanged for binding. The file-list method also rebuilds an ObservableCollection by
 * queuing its changes on the Dispatcher captured when the object was built. CommandResponseContent
 * turns one response code byte into text, and AKS_MemUnitData_Telecontrol pairs editable command
 * parameters with one CommandResponseContent per command.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Threading;


namespace ALMENEX.DataClass.IxnoNorDevice
{
    /// <summary>
    /// 爱科莎存储回放单元遥测数据
    /// </summary>
    public class AKS_MemUnitData : INotifyPropertyChanged
    {
        #region 各字段成员
        //系统运行时间 year,month,day,hour,minute,second，6个字节
        private string systemRuntime;
        //收到的正确和错误指令数 ，8字节 (32位唯一)
        private string receivedCommandNumber;
        //软件版本号，2字节 (高字节.低字节)
        private UInt16 softwareVersion;
        //剩余的存储总数，4字节
        private UInt32 remainSize;
        //系统工作状态 (1字节)，系统异常状态 (1字节)，当前记录的文件数，当前压缩的文件数，当前回放的文件数
        private string systemRunState;
        /// <summary>
        /// Text for the second byte of the run state sub-frame, filled by Calculate_SystemRunState.
        /// </summary>
        private string systemExceptionState;
        /// <summary>
        /// Each of these four counters comes from a big-endian byte pair in the run state
        /// sub-frame, so each ranges from 0 to 65535.
        /// </summary>
        private UInt16 recordingFileNumber;
        private UInt16 replayingFileNumber;
        private UInt16 compressingSourceFileNumber;
        private UInt16 compresingTargetFileNumber;
        //当前文件个数 1字节
        private UInt16 recordFileQuantity;
        //当前压缩文件个数 1字节
        private UInt16 compressFileQuantity;
        //当前发生文件个数 1字节
        private UInt16 occuReceFileQuantity;
        //三种文件的序号信息 1字节
        public ObservableCollection<FilesSerialNumDisplayStruct> FilesSerialNumberDataList;
        //需要查询的文件序号
        private byte neededFileSerialNumber;
        //要查询的文件属性信息
        private string fileType;
        /// <summary>
        /// Built from four big-endian bytes of the file property sub-frame, so the full 32-bit
        /// range is possible.
        /// </summary>
        private UInt32 fileSize;
        /// <summary>
        /// Creation and end times are kept as ready-made display text, not as DateTime values, so
        /// nothing checks that month, day or hour are in range.
        /// </summary>
        private string fileCreatedTime;
        private string fileEndTime;
        //系统工作温度和总功耗
        private double systemTemperature;
        /// <summary>
        /// Temperature and power are each an integer part plus a thousandths part, combined in
        /// Calculate_CurrentEnviromentParam.
        /// </summary>
        private double systemPower;
        #endregion

        #region 属性改变通知&数据扭转时的线程调度器声明
        //属性改变事件声明
        public event PropertyChangedEventHandler PropertyChanged;
        //数据扭转时的线程调度器声明
        private Dispatcher thisDispatcher = Dispatcher.CurrentDispatcher;
        #endregion

        #region 各属性定义
        /// <summary>
        /// The dispatcher field initialiser runs before this body and captures
        /// Dispatcher.CurrentDispatcher of the constructing thread, so the list changes queued by
        /// Calculate_CurrentFileSystemInfo run on that thread whatever thread calls the parse
        /// method.
        /// </summary>
        public AKS_MemUnitData()
        {
            FilesSerialNumberDataList = new ObservableCollection<FilesSerialNumDisplayStruct>();
        }

        /// <summary>
        /// Like every property in this class, the setter stores the value and raises
        /// PropertyChanged with the property name as a literal string, even when the value is
        /// unchanged. Renaming a property means changing that string too, or bindings stop
        /// updating. The event is raised on whatever thread called the setter.
        /// </summary>
        public string SystemRuntime
        {
            get { return systemRuntime; }
            set
            {
                systemRuntime = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SystemRuntime"));
                }
            }
        }

        /// <summary>
        /// Holds text of the form "正确:n;错误:m;" built by Calculate_ReceivedCommand.
        /// </summary>
        public string ReceivedCommandNumber
        {
            get { return receivedCommandNumber; }
            set
            {
                receivedCommandNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ReceivedCommandNumber"));
                }
            }
        }

        /// <summary>
        /// Packed version number: the high byte is the major part and the low byte the minor part,
        /// so bytes 0x01, 0x02 give 258.
        /// </summary>
        public UInt16 SoftwareVersion
        {
            get { return softwareVersion; }
            set
            {
                softwareVersion = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SoftwareVersion"));
                }
            }
        }

        /// <summary>
        /// Count read from a four-byte big-endian field; its unit is not given by the frame
        /// decoding here.
        /// </summary>
        public UInt32 RemainSize
        {
            get { return remainSize; }
            set
            {
                remainSize = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RemainSize"));
                }
            }
        }

        /// <summary>
        /// Text for the first byte of the run state sub-frame; an unknown code leaves the previous
        /// text in place.
        /// </summary>
        public string SystemRunState
        {
            get { return systemRunState; }
            set
            {
                systemRunState = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SystemRunState"));
                }
            }
        }

        public string SystemExceptionState
        {
            get { return systemExceptionState; }
            set
            {
                systemExceptionState = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SystemExceptionState"));
                }
            }
        }

        public UInt16 RecordingFileNumber
        {
            get { return recordingFileNumber; }
            set
            {
                recordingFileNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RecordingFileNumber"));
                }
            }
        }

        public UInt16 ReplayingFileNumber
        {
            get { return replayingFileNumber; }
            set
            {
                replayingFileNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ReplayingFileNumber"));
                }
            }
        }

        public UInt16 CompressingSourceFileNumber
        {
            get { return compressingSourceFileNumber; }
            set
            {
                compressingSourceFileNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CompressingSourceFileNumber"));
                }
            }
        }

        public UInt16 CompresingTargetFileNumber
        {
            get { return compresingTargetFileNumber; }
            set
            {
                compresingTargetFileNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CompresingTargetFileNumber"));
                }
            }
        }

        public UInt16 RecordFileQuantity
        {
            get { return recordFileQuantity; }
            set
            {
                recordFileQuantity = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RecordFileQuantity"));
                }
            }
        }

        public UInt16 CompressFileQuantity
        {
            get { return compressFileQuantity; }
            set
            {
                compressFileQuantity = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CompressFileQuantity"));
                }
            }
        }

        public UInt16 OccuReceFileQuantity
        {
            get { return occuReceFileQuantity; }
            set
            {
                occuReceFileQuantity = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("OccuReceFileQuantity"));
                }
            }
        }

        /// <summary>
        /// No Calculate_ method in this class writes this value; it changes only through its
        /// setter.
        /// </summary>
        public byte NeededFileSerialNumber
        {
            get { return neededFileSerialNumber; }
            set
            {
                neededFileSerialNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("NeededFileSerialNumber"));
                }
            }
        }

        /// <summary>
        /// Text for the first byte of the file property sub-frame, or the previous text when the
        /// code is unknown.
        /// </summary>
        public string FileType
        {
            get { return fileType; }
            set
            {
                fileType = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FileType"));
                }
            }
        }

        public UInt32 FileSize
        {
            get { return fileSize; }
            set
            {
                fileSize = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FileSize"));
                }
            }
        }

        public string FileCreatedTime
        {
            get { return fileCreatedTime; }
            set
            {
                fileCreatedTime = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FileCreatedTime"));
                }
            }
        }

        public string FileEndTime
        {
            get { return fileEndTime; }
            set
            {
                fileEndTime = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FileEndTime"));
                }
            }
        }

        /// <summary>
        /// Value is integer part plus thousandths, for example 25 and 500 give 25.5.
        /// </summary>
        public double SystemTemperature
        {
            get { return systemTemperature; }
            set
            {
                systemTemperature = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SystemTemperature"));
                }
            }
        }

        public double SystemPower
        {
            get { return systemPower; }
            set
            {
                systemPower = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SystemPower"));
                }
            }
        }
        #endregion

        #region 各子帧结算
        /// <summary>
        /// Expects at least six bytes: year offset from 2000, month, day, hour, minute, second.
        /// Bytes 24, 5, 1, 13, 7, 9 give "2024年5月1日13时7分9秒"; numbers are not zero-padded. The
        /// property is reassigned after each part, so listeners receive six notifications, the
        /// first five with partial text.
        /// </summary>
        public void Calculate_SystemRuntime(Byte[] dataBytes)
        {
            try
            {
                // Adding 2000 to a byte gives 2000 to 2255, which fits UInt16; later parts reuse
                // the same variable for values 0 to 255.
                UInt16 tempData = (UInt16)(dataBytes[0] + 2000);
                SystemRuntime = tempData + "年";
                tempData = dataBytes[1];
                SystemRuntime = SystemRuntime + tempData + "月";
                tempData = dataBytes[2];
                SystemRuntime = SystemRuntime + tempData + "日";
                tempData = dataBytes[3];
                SystemRuntime = SystemRuntime + tempData + "时";
                tempData = dataBytes[4];
                SystemRuntime = SystemRuntime + tempData + "分";
                tempData = dataBytes[5];
                SystemRuntime = SystemRuntime + tempData + "秒";
            }
            catch (Exception ex)
            {
                // Any exception, such as an index error from an array shorter than six bytes, goes
                // to the caller; the partial text already written stays in SystemRuntime.
                throw ex;
            }
        }

        /// <summary>
        /// Reads two big-endian 32-bit counters from bytes 0 to 3 and 4 to 7. Bytes 00 00 01 00 and
        /// 00 00 00 03 give "正确:256;错误:3;". An array shorter than eight bytes throws after the
        /// first half may already be stored.
        /// </summary>
        public void Calculate_ReceivedCommand(Byte[] dataBytes)
        {
            try
            {
                // Each byte is promoted to int before shifting, so the four shifted values occupy
                // separate bit ranges and OR into one Int32.
                Int32 tempData = (dataBytes[0] << 24) | (dataBytes[1] << 16) | (dataBytes[2] << 8) | dataBytes[3];
                ReceivedCommandNumber = "正确:" + tempData + ";";

                tempData = (dataBytes[4] << 24) | (dataBytes[5] << 16) | (dataBytes[6] << 8) | dataBytes[7];
                ReceivedCommandNumber = ReceivedCommandNumber + "错误:" + tempData + ";";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Needs two bytes; the first becomes the high byte of the version.
        /// </summary>
        public void Calculate_SoftwareVersion(Byte[] dataBytes)
        {
            try
            {
                SoftwareVersion = (UInt16)((dataBytes[0] << 8) | (dataBytes[1]));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Four big-endian bytes; 00 01 00 00 gives 65536. The int built by the shifts is cast to
        /// UInt32, keeping the same bit pattern.
        /// </summary>
        public void Calculate_RemainSize(Byte[] dataBytes)
        {
            try
            {
                RemainSize = (UInt32)((dataBytes[0] << 24) | (dataBytes[1] << 16) | (dataBytes[2] << 8) | dataBytes[3]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Expects ten bytes: byte 0 work state code, byte 1 exception code, then four big-endian
        /// UInt16 counters in bytes 2 to 9. If the array is short, the texts and any counters
        /// before the missing byte are already updated when the exception propagates.
        /// </summary>
        public void Calculate_SystemRunState(Byte[] dataBytes)
        {
            try
            {
                // Codes 0 to 9 are mapped; any other value matches no case, so SystemRunState
                // keeps its old text and no notification is raised.
                switch (dataBytes[0])
                {
                    case 0:
                        SystemRunState = "待机(正常)"; break;
                    case 1:
                        SystemRunState = "正在记录文件"; break;
                    case 2:
                        SystemRunState = "正在回放文件"; break;
                    case 3:
                        SystemRunState = "正在擦除文件"; break;
                    case 4:
                        SystemRunState = "正在压缩文件"; break;
                    case 5:
                        SystemRunState = "正在功能自检"; break;
                    case 6:
                        SystemRunState = "正在系统预关机"; break;
                    case 7:
                        SystemRunState = "正在复位"; break;
                    case 8:
                        SystemRunState = "正在低级格式化"; break;
                    case 9:
                        SystemRunState = "系统异常"; break;
                }

                // Exception codes 0 to 8 are mapped; any other value leaves SystemExceptionState
                // unchanged.
                switch (dataBytes[1])
                {
                    case 0:
                        SystemExceptionState = "默认"; break;
                    case 1:
                        SystemExceptionState = "文件记录异常"; break;
                    case 2:
                        SystemExceptionState = "文件回放异常"; break;
                    case 3:
                        SystemExceptionState = "文件压缩异常"; break;
                    case 4:
                        SystemExceptionState = "功能自检异常"; break;
                    case 5:
                        SystemExceptionState = "擦除文件异常"; break;
                    case 6:
                        SystemExceptionState = "系统预关机异常"; break;
                    case 7:
                        SystemExceptionState = "系统复位异常"; break;
                    case 8:
                        SystemExceptionState = "低级格式化异常"; break;
                }

                // Bytes 0x01 and 0x2C give 300; the same high-then-low order holds for the next
                // three counters.
                RecordingFileNumber = (UInt16)((dataBytes[2] << 8) | dataBytes[3]);
                ReplayingFileNumber = (UInt16)((dataBytes[4] << 8) | dataBytes[5]);
                CompressingSourceFileNumber = (UInt16)((dataBytes[6] << 8) | dataBytes[7]);
                CompresingTargetFileNumber = (UInt16)((dataBytes[8] << 8) | dataBytes[9]);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Layout: bytes 0, 1 and 2 hold the record, compress and third file counts, followed by
        /// that many record serial numbers, then the compress serial numbers, then the third list.
        /// The lists are zipped into rows, one per index up to the largest count, with 0xFF in any
        /// column whose list is shorter. Counts 2, 1, 3 read record serials at 3 and 4, compress at
        /// 5, the third list at 6 to 8, and give three rows.
        /// </summary>
        public void Calculate_CurrentFileSystemInfo(Byte[] dataBytes)
        {
            try
            {
                // Each count is a single byte, so it lies between 0 and 255 even though the
                // property is UInt16.
                RecordFileQuantity =  dataBytes[0];
               
                CompressFileQuantity = dataBytes[1];
                OccuReceFileQuantity = dataBytes[2];

                // BeginInvoke only queues the Clear on the captured dispatcher and returns at
                // once, so the list is not yet empty when the loop below runs.
                thisDispatcher.BeginInvoke(new Action(() =>
                {
                    FilesSerialNumberDataList.Clear();
                }));

                // The number of rows is the largest of the three counts; when all three are zero
                // only the Clear is queued and the list ends up empty.
                UInt16 maxFileQuantity = Math.Max(RecordFileQuantity, CompressFileQuantity);
                maxFileQuantity = Math.Max(maxFileQuantity, OccuReceFileQuantity);

                // The counts are read back through the properties set above, so they are the
                // values of this frame.
                for (Int32 i = 0; i < maxFileQuantity; i++)
                {
                    FilesSerialNumDisplayStruct filesSerialNumDisplayStruct = new FilesSerialNumDisplayStruct();

                    // Indices past a list's own count get 0xFF in that column.
                    if (i < RecordFileQuantity)
                        filesSerialNumDisplayStruct.RecordFileSerialNumber = dataBytes[3 + i];
                    else
                        filesSerialNumDisplayStruct.RecordFileSerialNumber = 0xFF;

                    // Compress serial numbers start after the record serial numbers, at offset 3
                    // plus the record count.
                    if (i < CompressFileQuantity)
                        filesSerialNumDisplayStruct.CompressFileSerialNumber = dataBytes[3 + RecordFileQuantity + i];
                    else
                        filesSerialNumDisplayStruct.CompressFileSerialNumber = 0xFF;

                    // The third list starts after both earlier lists, at offset 3 plus the record
                    // and compress counts.
                    if (i < OccuReceFileQuantity)
                        filesSerialNumDisplayStruct.OccuReceFileSerialNumber = dataBytes[3 + RecordFileQuantity + CompressFileQuantity + i];
                    else
                        filesSerialNumDisplayStruct.OccuReceFileSerialNumber = 0xFF;

                    // Each Add is queued at the same default priority and on the same dispatcher
                    // as the Clear, so they run after it in loop order. The row variable is
                    // declared inside the loop, so each lambda captures its own row. If a later
                    // index is past the end of the array, the Clear and the rows queued so far
                    // still run, leaving a partial list.
                    thisDispatcher.BeginInvoke(new Action(() =>
                    {
                        FilesSerialNumberDataList.Add(filesSerialNumDisplayStruct);
                    }));
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Expects seventeen bytes: type code, four-byte big-endian size, six creation time bytes
        /// from index 5, and six end time bytes from index 11. Both times use the same
        /// year-from-2000 text format as Calculate_SystemRuntime.
        /// </summary>
        public void Calculate_FileProperty(Byte[] dataBytes)
        {
            try
            {
                // Type codes 0 to 3 are mapped; any other code leaves FileType as it was.
                switch (dataBytes[0])
                {
                    case 0:
                        FileType = "空文件"; break;
                    case 1:
                        FileType = "相机数据文件"; break;
                    case 2:
                        FileType = "压缩文件"; break;
                    case 3:
                        FileType = "接收机数据文件"; break;
                }

                // Bytes 1 to 4, most significant first; 00 00 10 00 gives 4096.
                FileSize = (UInt32)((dataBytes[1] << 24) | (dataBytes[2] << 16) | (dataBytes[3] << 8) | dataBytes[4]);

                // Creation time: bytes 5 to 10; byte 5 value 24 becomes year 2024. Each step
                // reassigns FileCreatedTime, so listeners see the text grow part by part.
                UInt16 tempTime = (UInt16)(dataBytes[5] + 2000);
                FileCreatedTime = tempTime + "年";
                tempTime = dataBytes[6];
                FileCreatedTime = FileCreatedTime + tempTime + "月";
                tempTime = dataBytes[7];
                FileCreatedTime = FileCreatedTime + tempTime + "日";
                tempTime = dataBytes[8];
                FileCreatedTime = FileCreatedTime + tempTime + "时";
                tempTime = dataBytes[9];
                FileCreatedTime = FileCreatedTime + tempTime + "分";
                tempTime = dataBytes[10];
                FileCreatedTime = FileCreatedTime + tempTime + "秒";

                // End time: bytes 11 to 16, decoded in the same order as the creation time.
                tempTime = (UInt16)(dataBytes[11] + 2000);
                FileEndTime = tempTime + "年";
                tempTime = dataBytes[12];
                FileEndTime = FileEndTime + tempTime + "月";
                tempTime = dataBytes[13];
                FileEndTime = FileEndTime + tempTime + "日";
                tempTime = dataBytes[14];
                FileEndTime = FileEndTime + tempTime + "时";
                tempTime = dataBytes[15];
                FileEndTime = FileEndTime + tempTime + "分";
                tempTime = dataBytes[16];
                FileEndTime = FileEndTime + tempTime + "秒";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Expects eight bytes: temperature integer and thousandths as two big-endian UInt16
        /// values, then power in the same form.
        /// </summary>
        public void Calculate_CurrentEnviromentParam(Byte[] dataBytes)
        {
            try
            {
                UInt16 integerValue_Temperature = (UInt16)((dataBytes[0] << 8) | dataBytes[1]);
                UInt16 decimalValue_Temperature = (UInt16)((dataBytes[2] << 8) | dataBytes[3]);

                // Bytes 00 19 01 F4 give 25 + 500 × 0.001 = 25.5.
                SystemTemperature = integerValue_Temperature + decimalValue_Temperature * 0.001;

                UInt16 integerValue_Power = (UInt16)((dataBytes[4] << 8) | dataBytes[5]);
                UInt16 decimalValue_Power = (UInt16)((dataBytes[6] << 8) | dataBytes[7]);

                // Bytes 00 0C 00 64 give 12 + 100 × 0.001 = 12.1.
                SystemPower = integerValue_Power + decimalValue_Power * 0.001;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    #endregion

    /// <summary>
    /// 指令应答
    /// </summary>
    public class CommandResponseContent : INotifyPropertyChanged
    {
        #region 成员
        /// <summary>
        /// The text field is derived from the code byte by the CommandResponseByte setter.
        /// </summary>
        private string commandResonse;
        private byte commandResponseByte;
        #endregion

        #region 属性修改通知类
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region 定义
        /// <summary>
        /// Setting the fields directly raises no notifications; the text stays empty until
        /// CommandResponseByte is first assigned, even though code 0 maps to "正常执行".
        /// </summary>
        public CommandResponseContent()
        {
            commandResonse = "";
            commandResponseByte = 0x00;
        }

        /// <summary>
        /// Normally written by the CommandResponseByte setter, though it has a public setter of its
        /// own.
        /// </summary>
        public string CommandResonse
        {
            get { return commandResonse; }
            set
            {
                commandResonse = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CommandResonse"));
                }
            }
        }

        /// <summary>
        /// Maps the response code to text before notifying: 0 to 3 have fixed texts and every other
        /// value gives "无效响应内容". Listeners receive two notifications per assignment, first
        /// CommandResonse, then CommandResponseByte.
        /// </summary>
        public byte CommandResponseByte
        {
            get { return commandResponseByte; }
            set
            {
                commandResponseByte = value;

                // For example 0x02 gives "文件名已被使用" and 0x07 falls through to "无效响应内容".
                if (commandResponseByte == 0x00)
                    CommandResonse = "正常执行";
                else if (commandResponseByte == 0x01)
                    CommandResonse = "当前状态不能执行";
                else if (commandResponseByte == 0x02)
                    CommandResonse = "文件名已被使用";
                else if (commandResponseByte == 0x03)
                    CommandResonse = "文件号不存在";
                else
                    CommandResonse = "无效响应内容";

                // Raised after the text update, so a handler for this property already sees the
                // matching text.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CommandResponseByte"));
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the values the user enters for each command together with one CommandResponseContent
    /// per command that shows the unit's reply. The class only stores values and raises
    /// PropertyChanged; it does not build or send command frames.
    /// </summary>
    public class AKS_MemUnitData_Telecontrol : INotifyPropertyChanged
    {
        #region 监控对象声明
        /// <summary>
        /// Reply holder for the system reset command; it is created once with the object and is a
        /// public field.
        /// </summary>
        public CommandResponseContent Reset_System_Response_Content = new CommandResponseContent();
        #endregion

        #region 定义
        /// <summary>
        /// Single-byte command parameters; each setter notifies under a name that matches the
        /// property.
        /// </summary>
        private byte serialRecordCommand;
        private byte replaySerialNumber_EnableBreakPointCommand;
        private byte replaySerialNumber_DisableBreakPointCommand;
        private byte sequenceReplay_EnableBreakPointCommand;
        private byte sequenceReplay_DisableBreakPointCommand;
        /// <summary>
        /// Start and end times for time-based replay are kept as six separate bytes each, one per
        /// field from year to second, with no range checks.
        /// </summary>
        private byte timeReplay_StartTime_Year;
        private byte timeReplay_StartTime_Month;
        private byte timeReplay_StartTime_Day;
        private byte timeReplay_StartTime_Hour;
        private byte timeReplay_StartTime_Minute;
        private byte timeReplay_StartTime_Second;
        private byte timeReplay_EndTime_Year;
        private byte timeReplay_EndTime_Month;
        private byte timeReplay_EndTime_Day;
        private byte timeReplay_EndTime_Hour;
        private byte timeReplay_EndTime_Minute;
        private byte timeReplay_EndTime_Second;
        private byte fileSrialNumber_DeletFileCommand;

        /// <summary>
        /// These reply holders are public fields, not properties, so replacing an instance raises
        /// no PropertyChanged; reply updates go through each instance's CommandResponseByte
        /// instead.
        /// </summary>
        public CommandResponseContent SerialRecordCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent SerialReplayEnableBreakPointCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent SerialReplayDisableBreakPointCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent SequenceReplayEnableBreakPointCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent SequenceReplayDisableBreakPointCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent TimeReplayCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent SrialNumberDeletFileCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent AllDeleteFilesCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent StopRecordingCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent StopReplayingCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent StopAllWorkCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent LowLevelFormatCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent PreShutdownCommandResonseContent = new CommandResponseContent();
        public CommandResponseContent FunctionSelftestCommandResonseContent = new CommandResponseContent();

        /// <summary>
        /// Unlike the other parameters this is an int, starting at 0.
        /// </summary>
        private int imageDataChannelSelect = 0;
        public CommandResponseContent ImageDataChannelSelectCommandResonseContent = new CommandResponseContent();

        /// <summary>
        /// Date and time values for the time service command, one byte per field, with no range
        /// checks in the setters.
        /// </summary>
        private Byte timeService_Year;
        private Byte timeService_Month;
        private Byte timeService_Day;
        private Byte timeService_Hour;
        private Byte timeService_Minute;
        private Byte timeService_Second;
        public CommandResponseContent TimeServiceCommandResonseContent = new CommandResponseContent();

        #endregion

        #region 属性修改通知类
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region 属性定义
        /// <summary>
        /// Stores the parameter and always notifies, even when the new value equals the old one;
        /// the same holds for every property below.
        /// </summary>
        public byte SerialRecordCommand
        {
            get { return serialRecordCommand; }
            set
            {
                serialRecordCommand = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SerialRecordCommand"));
                }
            }
        }

        public byte ReplaySerialNumber_EnableBreakPointCommand
        {
            get { return replaySerialNumber_EnableBreakPointCommand; }
            set
            {
                replaySerialNumber_EnableBreakPointCommand = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ReplaySerialNumber_EnableBreakPointCommand"));
                }
            }
        }

        public byte ReplaySerialNumber_DisableBreakPointCommand
        {
            get { return replaySerialNumber_DisableBreakPointCommand; }
            set
            {
                replaySerialNumber_DisableBreakPointCommand = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ReplaySerialNumber_DisableBreakPointCommand"));
                }
            }
        }

        public byte SequenceReplay_EnableBreakPointCommand
        {
            get { return sequenceReplay_EnableBreakPointCommand; }
            set
            {
                sequenceReplay_EnableBreakPointCommand = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SequenceReplay_EnableBreakPointCommand"));
                }
            }
        }

        public byte SequenceReplay_DisableBreakPointCommand
        {
            get { return sequenceReplay_DisableBreakPointCommand; }
            set
            {
                sequenceReplay_DisableBreakPointCommand = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SequenceReplay_DisableBreakPointCommand"));
                }
            }
        }

        /// <summary>
        /// The year is held as one byte; this class does not add any offset to it.
        /// </summary>
        public byte TimeReplay_StartTime_Year
        {
            get { return timeReplay_StartTime_Year; }
            set
            {
                timeReplay_StartTime_Year = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_StartTime_Year"));
                }
            }
        }

        public byte TimeReplay_StartTime_Month
        {
            get { return timeReplay_StartTime_Month; }
            set
            {
                timeReplay_StartTime_Month = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_StartTime_Month"));
                }
            }
        }

        public byte TimeReplay_StartTime_Day
        {
            get { return timeReplay_StartTime_Day; }
            set
            {
                timeReplay_StartTime_Day = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_StartTime_Day"));
                }
            }
        }

        public byte TimeReplay_StartTime_Hour
        {
            get { return timeReplay_StartTime_Hour; }
            set
            {
                timeReplay_StartTime_Hour = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_StartTime_Hour"));
                }
            }
        }

        public byte TimeReplay_StartTime_Minute
        {
            get { return timeReplay_StartTime_Minute; }
            set
            {
                timeReplay_StartTime_Minute = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_StartTime_Minute"));
                }
            }
        }

        public byte TimeReplay_StartTime_Second
        {
            get { return timeReplay_StartTime_Second; }
            set
            {
                timeReplay_StartTime_Second = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_StartTime_Second"));
                }
            }
        }

        public byte TimeReplay_EndTime_Year
        {
            get { return timeReplay_EndTime_Year; }
            set
            {
                timeReplay_EndTime_Year = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_EndTime_Year"));
                }
            }
        }

        public byte TimeReplay_EndTime_Month
        {
            get { return timeReplay_EndTime_Month; }
            set
            {
                timeReplay_EndTime_Month = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_EndTime_Month"));
                }
            }
        }

        public byte TimeReplay_EndTime_Day
        {
            get { return timeReplay_EndTime_Day; }
            set
            {
                timeReplay_EndTime_Day = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_EndTime_Day"));
                }
            }
        }

        public byte TimeReplay_EndTime_Hour
        {
            get { return timeReplay_EndTime_Hour; }
            set
            {
                timeReplay_EndTime_Hour = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_EndTime_Hour"));
                }
            }
        }

        public byte TimeReplay_EndTime_Minute
        {
            get { return timeReplay_EndTime_Minute; }
            set
            {
                timeReplay_EndTime_Minute = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_EndTime_Minute"));
                }
            }
        }

        public byte TimeReplay_EndTime_Second
        {
            get { return timeReplay_EndTime_Second; }
            set
            {
                timeReplay_EndTime_Second = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeReplay_EndTime_Second"));
                }
            }
        }

        /// <summary>
        /// Serial number of the file to delete; no check is made that it exists in the file list.
        /// </summary>
        public byte FileSrialNumber_DeletFileCommand
        {
            get { return fileSrialNumber_DeletFileCommand; }
            set
            {
                fileSrialNumber_DeletFileCommand = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FileSrialNumber_DeletFileCommand"));
                }
            }
        }

        

        /// <summary>
        /// An Int32 channel selector, so values beyond a byte are accepted without checks.
        /// </summary>
        public Int32 ImageDataChannelSelect
        {
            get { return imageDataChannelSelect; }
            set
            {
                imageDataChannelSelect = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ImageDataChannelSelect"));
                }
            }
        }

        /// <summary>
        /// The same one-byte year form as the time replay fields; the setter stores it unchanged.
        /// </summary>
        public Byte TimeService_Year
        {
            get { return timeService_Year; }
            set
            {
                timeService_Year = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeService_Year"));
                }
            }
        }

        public Byte TimeService_Month
        {
            get { return timeService_Month; }
            set
            {
                timeService_Month = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeService_Month"));
                }
            }
        }

        public Byte TimeService_Day
        {
            get { return timeService_Day; }
            set
            {
                timeService_Day = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeService_Day"));
                }
            }
        }

        public Byte TimeService_Hour
        {
            get { return timeService_Hour; }
            set
            {
                timeService_Hour = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeService_Hour"));
                }
            }
        }

        public Byte TimeService_Minute
        {
            get { return timeService_Minute; }
            set
            {
                timeService_Minute = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeService_Minute"));
                }
            }
        }

        public Byte TimeService_Second
        {
            get { return timeService_Second; }
            set
            {
                timeService_Second = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TimeService_Second"));
                }
            }
        }
        #endregion
    }
}
