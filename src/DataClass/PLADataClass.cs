/*
 * Holds file-query and file-command values for display and editing. The two row classes each carry
 * serial number, size and name for two files side by side. PLAData keeps status values, query
 * parameters, query responses and send, delete and receive settings as properties. Every PLAData
 * setter stores the new value and then raises PropertyChanged with that property's name, so a
 * bound view rereads only that value. The row classes raise no events, so later changes to their
 * properties are not announced. Nothing in the file parses, validates or converts input; values
 * are kept exactly as set.
 */
using System.ComponentModel;

namespace ALMENEX.DataClass

{
    /// <summary>
    /// Flat row with a serial number, size and name for one picture file and one OBC log file. The
    /// auto-properties have no initializers, so the uint fields start at 0 and the string fields
    /// start at null.
    /// </summary>
    public class FileNumberAndPropertyDisplayStruct
    {
        public uint PictureFileSerialNumberGetFileNumProperty { get; set; }
        public uint PictureFileSizeGetFileNumProperty { get; set; }
        public string PictureFileNameInfoGetFileNumProperty { get; set; }
        public uint OBCLogFileSerialNumberGetFileNumProperty { get; set; }
        public uint OBCLogFileSizeGetFileNumProperty { get; set; }
        public string OBCLogFileNameInfoGetFileNumProperty { get; set; }
    }

    /// <summary>
    /// Same layout as the row above, but for two files suffixed 1 and 2 instead of picture and log.
    /// These are also plain auto-properties with no change notification.
    /// </summary>
    public class SpecifyFilePropertyDisplayStruct
    {
        public uint FileSerialNumberGetSpecifyFileProperty1 { get; set; }
        public uint FileSizeGetSpecifyFileProperty1 { get; set; }
        public string FileNameInfoGetSpecifyFileProperty1 { get; set; }
        public uint FileSerialNumberGetSpecifyFileProperty2 { get; set; }
        public uint FileSizeGetSpecifyFileProperty2 { get; set; }
        public string FileNameInfoGetSpecifyFileProperty2 { get; set; }
    }

    /// <summary>
    /// Every property uses one pattern: a private backing field with an initial value, a getter
    /// that returns it, and a setter that assigns first and notifies second. Because of that order,
    /// a handler that reads the property inside PropertyChanged sees the new value. The event fires
    /// on every set, even when the value already held is set again.
    /// </summary>
    public class PLAData : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until a handler subscribes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Starts as an empty string rather than null, so a binding shows blank text before the
        /// first set. Every string field in PLAData follows the same rule.
        /// </summary>
        private string runTime = "";
        /// <summary>
        /// RunTime and SystemTime are plain strings, so any time formatting has to happen before
        /// the value is set.
        /// </summary>
        public string RunTime
        {
            get
            {
                return runTime;
            }
            set
            {
                runTime = value;
                // Checking for null before invoking avoids a NullReferenceException when no
                // handler is attached. When nobody listens, the set simply stores the value.
                if (this.PropertyChanged != null)
                {
                    // The name string must match the property name exactly. If the property is
                    // renamed without changing this literal, bindings to it stop refreshing. The
                    // same holds in every setter below.
                    this.PropertyChanged(this, new PropertyChangedEventArgs("RunTime"));
                }
            }
        }

        private string systemTime = "";
        public string SystemTime
        {
            get
            {
                return systemTime;
            }
            set
            {
                systemTime = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("SystemTime"));
                }
            }
        }

        /// <summary>
        /// This is a uint, so it cannot go negative. It starts at 0 and nothing here increments it;
        /// only outside sets change it.
        /// </summary>
        private uint receiveComandNumber = 0;

        public uint ReceiveComandNumber
        {
            get
            {
                return receiveComandNumber;
            }
            set
            {
                receiveComandNumber = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("ReceiveComandNumber"));
                }
            }
        }

        private string softwareVersion = "";
        public string SoftwareVersion
        {
            get
            {
                return softwareVersion;
            }
            set
            {
                softwareVersion = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("SoftwareVersion"));
                }
            }
        }

        /// <summary>
        /// Both remaining-capacity values are uint and start at 0. They show 0 until something sets
        /// them, and no unit or scaling is applied here.
        /// </summary>
        private uint remainSizeNandflash = 0;//剩余容量NandFlash
        public uint RemainSizeNandflash
        {
            get
            {
                return remainSizeNandflash;
            }
            set
            {
                remainSizeNandflash = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("RemainSizeNandflash"));
                }
            }
        }//剩余容量NandFlash

        private uint remainSizeTFCard = 0;//剩余容量TFCard
        public uint RemainSizeTFCard
        {
            get
            {
                return remainSizeTFCard;
            }
            set
            {
                remainSizeTFCard = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("RemainSizeTFCard"));
                }
            }
        }//剩余容量TFCard

        /// <summary>
        /// Parameter fields like this one are int and start at 0, while the matching Response
        /// fields are strings. A parameter and its response are independent, so setting one never
        /// updates the other.
        /// </summary>
        private int filePositionParameterGetFileNumProperty = 0;
        public int FilePositionParameterGetFileNumProperty
        {
            get
            {
                return filePositionParameterGetFileNumProperty;
            }
            set
            {
                filePositionParameterGetFileNumProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FilePositionParameterGetFileNumProperty"));
                }
            }
        }

        /// <summary>
        /// Response text is stored as given. A numeric reply stays a string, and any parsing must
        /// happen in the code that reads it.
        /// </summary>
        private string filePositionResponseGetFileNumProperty = "";//文件位置
        public string FilePositionResponseGetFileNumProperty
        {
            get
            {
                return filePositionResponseGetFileNumProperty;
            }
            set
            {
                filePositionResponseGetFileNumProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FilePositionResponseGetFileNumProperty"));
                }
            }
        }//文件位置

        /// <summary>
        /// The picture and OBC log counts are separate fields with separate notification names.
        /// Updating one does not refresh views bound to the other.
        /// </summary>
        private string pictureFileNumberGetFileNumProperty = "";//图片文件数量
        public string PictureFileNumberGetFileNumProperty
        {
            get
            {
                return pictureFileNumberGetFileNumProperty;
            }
            set
            {
                pictureFileNumberGetFileNumProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("PictureFileNumberGetFileNumProperty"));
                }
            }
        }//图片文件数量

        private string obcLogFileNumberGetFileNumProperty = "";//日志文件数量
        public string OBCLogFileNumberGetFileNumProperty
        {
            get
            {
                return obcLogFileNumberGetFileNumProperty;
            }
            set
            {
                obcLogFileNumberGetFileNumProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("OBCLogFileNumberGetFileNumProperty"));
                }
            }
        }//OBC日志文件数量

        /// <summary>
        /// The specify-file query has two int parameters (position and type) and two string
        /// parameters (start number and number). They start at 0 or empty.
        /// </summary>
        private int filePositionParameterGetSpecifyFileProperty = 0;//文件位置参数
        public int FilePositionParameterGetSpecifyFileProperty
        {
            get
            {
                return filePositionParameterGetSpecifyFileProperty;
            }
            set
            {
                filePositionParameterGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FilePositionParameterGetSpecifyFileProperty"));
                }
            }
        }//文件位置参数

        private int fileTypeParameterGetSpecifyFileProperty = 0;//文件类型参数
        public int FileTypeParameterGetSpecifyFileProperty
        {
            get
            {
                return fileTypeParameterGetSpecifyFileProperty;
            }
            set
            {
                fileTypeParameterGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FileTypeParameterGetSpecifyFileProperty"));
                }
            }
        }//文件类型参数

        /// <summary>
        /// Start number and number are kept as strings, so leading zeros or non-digit text pass
        /// through unchanged.
        /// </summary>
        private string fileStartNumberGetSpecifyFileProperty = "";//文件起始编号
        public string FileStartNumberGetSpecifyFileProperty
        {
            get
            {
                return fileStartNumberGetSpecifyFileProperty;
            }
            set
            {
                fileStartNumberGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FileStartNumberGetSpecifyFileProperty"));
                }
            }
        }//文件起始编号

        private string fileNumberGetSpecifyFileProperty = "";//文件编号
        public string FileNumberGetSpecifyFileProperty
        {
            get
            {
                return fileNumberGetSpecifyFileProperty;
            }
            set
            {
                fileNumberGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FileNumberGetSpecifyFileProperty"));
                }
            }
        }//文件编号

        /// <summary>
        /// These four Response fields pair one-to-one with the four parameters above. They are all
        /// strings, even where the matching parameter is an int.
        /// </summary>
        private string filePositionResponseGetSpecifyFileProperty = "";//文件位置
        public string FilePositionResponseGetSpecifyFileProperty
        {
            get
            {
                return filePositionResponseGetSpecifyFileProperty;
            }
            set
            {
                filePositionResponseGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FilePositionResponseGetSpecifyFileProperty"));
                }
            }
        }//文件位置

        private string fileTypeResponseGetSpecifyFileProperty = "";//文件类型
        public string FileTypeResponseGetSpecifyFileProperty
        {
            get
            {
                return fileTypeResponseGetSpecifyFileProperty;
            }
            set
            {
                fileTypeResponseGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FileTypeResponseGetSpecifyFileProperty"));
                }
            }
        }//文件类型

        private string fileStartNumberResponseGetSpecifyFileProperty = "";//文件起始编号
        public string FileStartNumberResponseGetSpecifyFileProperty
        {
            get
            {
                return fileStartNumberResponseGetSpecifyFileProperty;
            }
            set
            {
                fileStartNumberResponseGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FileStartNumberResponseGetSpecifyFileProperty"));
                }
            }
        }//文件起始编号

        private string fileNumberResponseGetSpecifyFileProperty = "";//文件编号
        public string FileNumberResponseGetSpecifyFileProperty
        {
            get
            {
                return fileNumberResponseGetSpecifyFileProperty;
            }
            set
            {
                fileNumberResponseGetSpecifyFileProperty = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("FileNumberResponseGetSpecifyFileProperty"));
                }
            }
        }//文件编号

        /// <summary>
        /// Picture files and OBC log files each have their own save-address string. Both start
        /// empty and are notified independently.
        /// </summary>
        private string pictureFileUXBSaveAddress = "";//图片文件UXB存储地址
        public string PictureFileUXBSaveAddress
        {
            get
            {
                return pictureFileUXBSaveAddress;
            }
            set
            {
                pictureFileUXBSaveAddress = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("PictureFileUXBSaveAddress"));
                }
            }
        }//图片文件UXB存储地址

        private string obcLogFileUXBSaveAddress = "";//OBC日志文件UXB存储地址
        public string OBCLogFileUXBSaveAddress
        {
            get
            {
                return obcLogFileUXBSaveAddress;
            }
            set
            {
                obcLogFileUXBSaveAddress = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("OBCLogFileUXBSaveAddress"));
                }
            }
        }//OBC日志文件UXB存储地址

        /// <summary>
        /// The Send_File group repeats the query layout: int position and type, string start serial
        /// number and count. It adds a start-address flag and the address itself.
        /// </summary>
        private int send_File_File_Position = 0;//发送文件文件位置
        public int Send_File_File_Position
        {
            get
            {
                return send_File_File_Position;
            }
            set
            {
                send_File_File_Position = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Send_File_File_Position"));
                }
            }
        }//发送文件文件位置

        private int send_File_File_Type = 0;//发送文件文件类型
        public int Send_File_File_Type
        {
            get
            {
                return send_File_File_Type;
            }
            set
            {
                send_File_File_Type = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Send_File_File_Type"));
                }
            }
        }//发送文件文件类型

        private string send_File_File_Start_Serialnum = "";//发送文件文件起始编号
        public string Send_File_File_Start_Serialnum
        {
            get
            {
                return send_File_File_Start_Serialnum;
            }
            set
            {
                send_File_File_Start_Serialnum = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Send_File_File_Start_Serialnum"));
                }
            }
        }//发送文件文件起始编号

        /// <summary>
        /// The count is kept as text like the other numbers in this class. No check ties it to the
        /// start serial number.
        /// </summary>
        private string send_File_File_Number = "";//发送文件文件个数
        public string Send_File_File_Number
        {
            get
            {
                return send_File_File_Number;
            }
            set
            {
                send_File_File_Number = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Send_File_File_Number"));
                }
            }
        }//发送文件文件个数

        /// <summary>
        /// This is an int rather than a bool, so any integer is accepted. The class does not link
        /// it to Send_File_Start_Addr; the two are set and notified separately.
        /// </summary>
        private int send_File_Is_Set_Start_Addr = 0;//发送文件是否设置起始地址
        public int Send_File_Is_Set_Start_Addr
        {
            get
            {
                return send_File_Is_Set_Start_Addr;
            }
            set
            {
                send_File_Is_Set_Start_Addr = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Send_File_Is_Set_Start_Addr"));
                }
            }
        }//发送文件是否设置起始地址

        private string send_File_Start_Addr = "";//发送文件文件起始地址
        public string Send_File_Start_Addr
        {
            get
            {
                return send_File_Start_Addr;
            }
            set
            {
                send_File_Start_Addr = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Send_File_Start_Addr"));
                }
            }
        }//发送文件文件起始地址

        /// <summary>
        /// The delete settings carry only position and type, with no start number or count.
        /// </summary>
        private int delete_File_File_Position = 0;//删除文件文件位置
        public int Delete_File_File_Position
        {
            get
            {
                return delete_File_File_Position;
            }
            set
            {
                delete_File_File_Position = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Delete_File_File_Position"));
                }
            }
        }//删除文件文件位置

        private int delete_File_File_Type = 0;//删除文件文件类型
        public int Delete_File_File_Type
        {
            get
            {
                return delete_File_File_Type;
            }
            set
            {
                delete_File_File_Type = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Delete_File_File_Type"));
                }
            }
        }//删除文件文件类型

        /// <summary>
        /// Unlike the int position fields of the send and delete groups, this receive position is a
        /// string and starts empty.
        /// </summary>
        private string rec_OBCFile_File_Position = "";//接收OBC存储文件文件位置
        public string Rec_OBCFile_File_Position
        {
            get
            {
                return rec_OBCFile_File_Position;
            }
            set
            {
                rec_OBCFile_File_Position = value;
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs("Rec_OBCFile_File_Position"));
                }
            }
        }//接收OBC存储文件文件位置
    }
}
