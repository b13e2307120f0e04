/*
 * Appends decoded AKS_MemUnit status data to an Excel 97 (.xls) workbook through NPOI, one row per
 * received message. The constructor makes sure the base output directory exists.
 * SaveDecodeDataFilesInit builds a workbook named by timestamp, with eight sheets that each hold a
 * header row. Each Save...ToFile method reopens that workbook, adds one row to its own sheet and
 * writes the whole workbook back. All of them share the file path and the IsSaveDecodeDataFileInit
 * flag, so the first save of any kind creates the file, and a sheet that reaches the .xls row
 * limit sends the save to a new file.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;
using System.Linq;
using ALMENEX.DataClass.IxnoNorDevice;


namespace ALMENEX.DataClass.SaveDatatoFiles
{
    /// <summary>
    /// Holds one current output file per instance; every save method reads and rewrites that same
    /// file, so the path and flag below must stay in step.
    /// </summary>
    public class Save_AKS_MemUnitDecodeDataToFile
    {
        /// <summary>
        /// Base folder under the working directory; the AKS_MemUnit subfolder and the timestamped
        /// workbook are built beneath it.
        /// </summary>
        private string SaveDecodeDataFileDirPathName;//创建存储解码数据文件存储目录的路径+名称
        /// <summary>
        /// Path of the workbook currently being appended to; set by SaveDecodeDataFilesInit and
        /// read by every save method, so it is null until the first init runs.
        /// </summary>
        private string SaveDecodeDataFilePathName;//最终的存储解码数据文件存储的路径+名称
        /// <summary>
        /// Becomes true only after a workbook has been written to disk; the save methods set it
        /// back to false when a sheet is full, which makes the next init start a new file.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;//创建的解码数据文件保存文件是否创建初始化，false时是未初始化
        /// <summary>
        /// Private lock object that guards the init check and each read-modify-write of the
        /// workbook.
        /// </summary>
        private readonly object saveLock = new object();
                                                     /// <summary>
                                                     /// 构造函数，初始化存储位置
                                                     /// </summary>
        public Save_AKS_MemUnitDecodeDataToFile()
        {
            // GetCurrentDirectory returns the process working directory, which can differ from the
            // folder that holds the executable.
            string exeRunDirPath = Directory.GetCurrentDirectory();//获取程序执行时的目录
            this.SaveDecodeDataFileDirPathName = exeRunDirPath + "\\SaveData\\DecodeData";//DecodeData为解码后数据的存储目录
            if (!(Directory.Exists(SaveDecodeDataFileDirPathName)))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);//创建解码数据存储的文件目录
            }
        }
        /// <summary>
        /// 解码数据保存文件初始化
        /// </summary>
        public void SaveDecodeDataFilesInit()
        {
            ////==========路径及目录文件相关
            //解码数据保存文件最终位置，按时间进行存储
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\AKS_MemUnit\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls"; ;
            // CreateDirectory would also create missing parents, but the base folder already
            // exists from the constructor.
            if (!(Directory.Exists(SaveDecodeDataFileDirPathName + "\\AKS_MemUnit")))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\AKS_MemUnit");//创建AKS_MemUnit上传指令数据的文件目录
            }
            // The name only has one-second resolution, so this check keeps an existing file with
            // the same name from being overwritten; the flag is set only inside this branch.
            if (!(File.Exists(SaveDecodeDataFilePathName)))
            {
                // Sheet order matters: each save method looks up its sheet by name and falls back
                // to the index it was created at here (0 through 7).
                IWorkbook workbook = new HSSFWorkbook();//创建Excel
                //8个sheet,sheet对象
                ISheet sheet0 = workbook.CreateSheet("系统运行时间");
                ISheet sheet1 = workbook.CreateSheet("接收到的指令数");
                ISheet sheet2 = workbook.CreateSheet("固件版本");
                ISheet sheet3 = workbook.CreateSheet("剩余空间");
                ISheet sheet4 = workbook.CreateSheet("系统状态参数");
                ISheet sheet5 = workbook.CreateSheet("当前文件系统信息");
                ISheet sheet6 = workbook.CreateSheet("文件属性信息");
                ISheet sheet7 = workbook.CreateSheet("当前环境参数");
                //row行对象
                IRow row = sheet0.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("系统运行时间");
                // 18 * 256 = 4608 units, about 18 characters, which is wide enough for the
                // receive-time text in column 0.
                sheet0.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet0.SetColumnWidth(1, 20 * 256);
                row = sheet1.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("接收到指令数");
                sheet1.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet1.SetColumnWidth(1, 20 * 256);
                row = sheet2.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("固件版本");
                sheet2.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet2.SetColumnWidth(1, 20 * 256);
                row = sheet3.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("剩余空间");
                sheet3.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet3.SetColumnWidth(1, 20 * 256);
                row = sheet4.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("系统运行状态");
                row.CreateCell(2).SetCellValue("系统异常状态");
                row.CreateCell(3).SetCellValue("正在记录文件号");
                row.CreateCell(4).SetCellValue("正在回放文件号");
                row.CreateCell(5).SetCellValue("正在压缩源文件号");
                row.CreateCell(6).SetCellValue("正在压缩的压缩文件号");
                sheet4.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet4.SetColumnWidth(1, 20 * 256);
                row = sheet5.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("记录文件数量");
                row.CreateCell(2).SetCellValue("压缩文件数量");
                row.CreateCell(3).SetCellValue("接收机数据文件数量");
                sheet5.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet5.SetColumnWidth(1, 20 * 256);
                row = sheet6.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("文件类型");
                row.CreateCell(2).SetCellValue("文件大小");
                row.CreateCell(3).SetCellValue("文件创建时间");
                row.CreateCell(4).SetCellValue("文件结束时间");
                sheet6.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet6.SetColumnWidth(1, 20 * 256);
                row = sheet7.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("系统温度");
                row.CreateCell(2).SetCellValue("系统功耗");
                sheet7.SetColumnWidth(0, 18 * 256);//单位1/256个字符宽
                sheet7.SetColumnWidth(1, 20 * 256);

                // FileMode.Create truncates or creates the file, and the full workbook with all
                // headers is written in one go.
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);//创建文件
                workbook.Write(sw);
                sw.Close();
                // Setting the flag after the write means a failed write leaves it false, so the
                // next save tries init again.
                this.IsSaveDecodeDataFileInit = true;
            }
        }
        /// <summary>
        /// Appends one row with the receive time and the runtime value to the first sheet. The
        /// object parameter lets the method fit delegates that take a single object argument.
        /// </summary>
        public void SaveSystemRuntimeToFile(object obj)
        {
            lock (saveLock)
            {
                // Lazy init: the first save of any kind creates the workbook, and later saves skip
                // this until a full sheet clears the flag.
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            // An argument of any other type throws InvalidCastException here, after init may
            // already have created the file.
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            // Every save method and the init check lock this same private object. That serializes
            // their read, modify and write of the workbook so two rows are not lost to interleaved
            // rewrites.
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                // Looking up the sheet by name, with the creation index as fallback, keeps the
                // method working if the name lookup fails.
                ISheet sheet = workbook.GetSheet("系统运行时间") ?? workbook.GetSheetAt(0);
                // LastRowNum is zero-based; on a sheet that holds only the header it is 0, so the
                // first data row lands at index 1.
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                // EXCEL97.LastRowIndex is 65535, the last row of an .xls sheet. Example:
                // LastRowNum 65535 gives rowCount 65536, which passes the test and starts a new
                // file.
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    // The lock statement is reentrant for the thread that holds it, so this nested
                    // call re-enters both locks, runs init for a fresh timestamped path and writes
                    // the row there.
                    SaveSystemRuntimeToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                // The time is stored as text in the current culture's default format, not as an
                // Excel date value.
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                dataRow.CreateCell(1).SetCellValue(decodedata.SystemRuntime);
                // The workbook is serialized whole over the existing file, so every sheet written
                // earlier is kept and not only the new row.
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                // Write puts out the full workbook loaded from disk plus the new row; Close then
                // releases NPOI's hold on it.
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Same read, append and rewrite cycle as SaveSystemRuntimeToFile, aimed at the
        /// command-count sheet (index 1).
        /// </summary>
        public void SaveReceivedCommandToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                // The index 1 fallback matches the creation order in SaveDecodeDataFilesInit.
                ISheet sheet = workbook.GetSheet("接收到的指令数") ?? workbook.GetSheetAt(1);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveReceivedCommandToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                dataRow.CreateCell(1).SetCellValue(decodedata.ReceivedCommandNumber);
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Appends the receive time and firmware version to the sheet at index 2, starting a new
        /// file once the row limit is reached.
        /// </summary>
        public void SaveSoftwareVersionToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                ISheet sheet = workbook.GetSheet("固件版本") ?? workbook.GetSheetAt(2);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveSoftwareVersionToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                // The double cast picks NPOI's numeric SetCellValue overload, so the version is
                // stored as a number cell.
                dataRow.CreateCell(1).SetCellValue((double)decodedata.SoftwareVersion);
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Appends the receive time and remaining space to the sheet at index 3, with the same
        /// full-sheet rollover as the other save methods.
        /// </summary>
        public void SaveRemainSizeToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                ISheet sheet = workbook.GetSheet("剩余空间") ?? workbook.GetSheetAt(3);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveRemainSizeToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                // Cast to double so the value goes into a numeric cell; a double holds whole
                // numbers exactly up to 2^53.
                dataRow.CreateCell(1).SetCellValue((double)decodedata.RemainSize);
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Writes one row of seven columns to the system-state sheet (index 4), matching the seven
        /// headers created in init.
        /// </summary>
        public void SaveSystemRunStateToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                ISheet sheet = workbook.GetSheet("系统状态参数") ?? workbook.GetSheetAt(4);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveSystemRunStateToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                // The run and exception states go in with no cast, so their cell type follows
                // whichever SetCellValue overload their declared types select.
                dataRow.CreateCell(1).SetCellValue(decodedata.SystemRunState);
                dataRow.CreateCell(2).SetCellValue(decodedata.SystemExceptionState);
                // Columns 3 to 6 take the four file numbers as numeric cells, in the same order as
                // the headers "正在记录文件号" to "正在压缩的压缩文件号".
                dataRow.CreateCell(3).SetCellValue((double)decodedata.RecordingFileNumber);
                dataRow.CreateCell(4).SetCellValue((double)decodedata.ReplayingFileNumber);
                dataRow.CreateCell(5).SetCellValue((double)decodedata.CompressingSourceFileNumber);
                dataRow.CreateCell(6).SetCellValue((double)decodedata.CompresingTargetFileNumber);
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Writes the three file counts into columns 1 to 3, then adds labelled serial-number cells
        /// to the right for record, compress and receiver files from FilesSerialNumberDataList. The
        /// number of columns therefore changes from row to row, unlike on the other sheets.
        /// </summary>
        public void SaveCurrentFileSystemInfoToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                ISheet sheet = workbook.GetSheet("当前文件系统信息") ?? workbook.GetSheetAt(5);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveCurrentFileSystemInfoToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                dataRow.CreateCell(1).SetCellValue((double)decodedata.RecordFileQuantity);
                dataRow.CreateCell(2).SetCellValue((double)decodedata.CompressFileQuantity);
                dataRow.CreateCell(3).SetCellValue((double)decodedata.OccuReceFileQuantity);
                // Counts the serial-number cells already written, so each later loop places its
                // cells to the right of those from the loops before it.
                int CurrentCellOffset = 0;//目前列的偏移值，起始为0，之后根据情况进一步偏移
                // An empty list skips all three loops, and the row then holds only the time and
                // the three counts.
                int FsnCount = decodedata.FilesSerialNumberDataList.Count();//文件序列表长度
                //依次填写记录文件号
                for (int i = 0; i < FsnCount; i++)
                {
                    FilesSerialNumDisplayStruct fsnTemp = decodedata.FilesSerialNumberDataList[i];
                    // break stops at the first 255 entry, so any entries after it are not written
                    // even if they hold valid numbers; each of the three loops stops on its own
                    // field.
                    if (fsnTemp.RecordFileSerialNumber == 255)//当文件序列号到255时，说明为代表未初始化
                    {
                        break;
                    }
                    dataRow.CreateCell(4 + i).SetCellValue("记录文件号:" + fsnTemp.RecordFileSerialNumber);
                    CurrentCellOffset++;
                }
                //依次填写压缩文件号
                for (int i = 0; i < FsnCount; i++)
                {
                    FilesSerialNumDisplayStruct fsnTemp = decodedata.FilesSerialNumberDataList[i];
                    if (fsnTemp.CompressFileSerialNumber == 255)//当文件序列号到255时，说明为代表未初始化
                    {
                        break;
                    }
                    // Adding the offset from the record loop keeps compress cells from overwriting
                    // record cells that start at column 4.
                    dataRow.CreateCell(4 + i + CurrentCellOffset).SetCellValue("压缩文件号:" + fsnTemp.CompressFileSerialNumber);
                    CurrentCellOffset++;
                }
                //依次填写接收机文件号
                for (int i = 0; i < FsnCount; i++)
                {
                    FilesSerialNumDisplayStruct fsnTemp = decodedata.FilesSerialNumberDataList[i];
                    if (fsnTemp.OccuReceFileSerialNumber == 255)//当文件序列号到255时，说明为代表未初始化
                    {
                        break;
                    }
                    dataRow.CreateCell(4 + i + CurrentCellOffset).SetCellValue("接收机文件号:" + fsnTemp.OccuReceFileSerialNumber);
                    CurrentCellOffset++;
                }

                // The write follows the three loops, so the file gets the row only once it is
                // complete.
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Appends the file type, size, creation time and end time to the sheet at index 6, with
        /// the same full-sheet rollover.
        /// </summary>
        public void SaveFilePropertyToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                ISheet sheet = workbook.GetSheet("文件属性信息") ?? workbook.GetSheetAt(6);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveFilePropertyToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                // FileType, FileCreatedTime and FileEndTime go in with no cast, so each cell's
                // type follows the SetCellValue overload their declared types select; only
                // FileSize is forced to a number.
                dataRow.CreateCell(1).SetCellValue(decodedata.FileType);
                dataRow.CreateCell(2).SetCellValue((double)decodedata.FileSize);
                dataRow.CreateCell(3).SetCellValue(decodedata.FileCreatedTime);
                dataRow.CreateCell(4).SetCellValue(decodedata.FileEndTime);
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
        /// <summary>
        /// Appends temperature and power to the last sheet (index 7), using the same lazy init and
        /// row-limit rollover as the other save methods.
        /// </summary>
        public void SaveCurrentEnviromentParamToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveDecodeDataFilesInit();
                }
            }
            AKS_MemUnitData decodedata = (AKS_MemUnitData)obj;
            lock (saveLock)
            {
                FileStream fs1 = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件
                POIFSFileSystem ps1 = new POIFSFileSystem(fs1);
                IWorkbook workbook = new HSSFWorkbook(ps1);
                ISheet sheet = workbook.GetSheet("当前环境参数") ?? workbook.GetSheetAt(7);
                int rowCount = sheet.LastRowNum;//获得最后一行的行号
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs1.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveCurrentEnviromentParamToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowCount); //创建一个行 
                string receivedTime;
                receivedTime = DateTime.Now.ToLocalTime().ToString();//接收到数据的当前本地时间
                dataRow.CreateCell(0).SetCellValue(receivedTime);
                // Temperature and power fill columns 1 and 2 under the headers "系统温度" and "系统功耗"
                // written by init.
                dataRow.CreateCell(1).SetCellValue(decodedata.SystemTemperature);
                dataRow.CreateCell(2).SetCellValue(decodedata.SystemPower);
                // The write and both Close calls stay inside the lock, so no other save can reopen
                // the file until this rewrite has finished.
                FileStream sw = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//打开文件
                sw.Flush();
                workbook.Write(sw);
                workbook.Close();
                sw.Close();
            }
        }
    }
}
