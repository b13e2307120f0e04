/*
 * Appends decoded telemetry records, one row per call, to legacy binary Excel (.xls) workbooks
 * through NPOI. There are three writer classes, for STAR, UV and UXB data, and they differ only in
 * sub-folder, sheet name and columns. Each constructor creates the shared SaveData\DecodeData
 * folder under the working directory. The init method creates a timestamped file in the writer's
 * sub-folder that holds only a header row, then sets the public ready flag. Each save call runs
 * init while that flag is false. Under a per-instance lock it then loads the whole workbook, adds
 * a row after the last one and writes the workbook back over the same file; when the sheet is out
 * of row indexes it clears the flag and calls itself again.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS;
using NPOI.SS.UserModel;
using System;
using System.IO;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// 将解析后的遥测数据保存到excel文件中
    /// </summary>
    public class SaveSTARDecodeDataToFile
    {
        /// <summary>
        /// 存储解析后数据的目录
        /// </summary>
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// 指定存储解析后的本地遥测的文件名
        /// </summary>
        private string SaveSTARDecodeDataFilePathName;
        /// <summary>
        /// 判断数据存储文件是否已经初始化
        /// </summary>
        public bool IsSaveSTARDecodeDataFileInit = false; // 保存数据文件路径是否存在
        /// <summary>
        /// Per-instance monitor shared by the init check and the load-append-write block of the
        /// save method, so threads saving through the same object take turns; every instance, even
        /// of the same class, has its own lock.
        /// </summary>
        private readonly object saveLock = new object();
                                                          /// <summary>
                                                          /// 类的构造函数，初始化数据目录
                                                          /// </summary>
        public SaveSTARDecodeDataToFile()
        {
            //创建存储解析后的遥测数据的目录
            string tmpDirPathName = Directory.GetCurrentDirectory();
            // The full path is fixed when the object is built, so a later change of the working
            // directory does not move where this instance writes; the backslash separators are
            // part of the string as written.
            SaveDecodeDataFileDirPathName = tmpDirPathName + "\\SaveData\\DecodeData";
            // Directory.CreateDirectory also creates a missing parent such as SaveData and does
            // nothing if the folder exists, so this check only saves a call.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }
        /// <summary>
        /// 创建并初始化星敏解析数据表头
        /// </summary>
        public void SaveSTARDecodeDataFilesInit()
        {
            //初始化保存数据的文件路径
            SaveSTARDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\STAR\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            // The STAR sub-folder is checked on every init rather than in the constructor, so it
            // is made again if it disappears while the program runs.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\STAR"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\STAR");
            }
            // The file name has only second resolution, so an init in the same second as an
            // earlier one finds the file already there; then no header is written and the ready
            // flag stays false.
            if (!File.Exists(SaveSTARDecodeDataFilePathName))
            {
                // 创建存储解析后的遥测数据的表格
                IWorkbook tmpWorkBook = new HSSFWorkbook(); //创建一个excel工作簿
                // The save method looks this sheet name up first and only falls back to the first
                // sheet when it is missing.
                ISheet tmpSheet = tmpWorkBook.CreateSheet("星敏遥测数据");  //创建工作簿的第一个工作表，设置表名
                // Row 0 is the header, so LastRowNum is 0 right after init and the first record
                // lands in row 1.
                IRow row = tmpSheet.CreateRow(0);  //创建第一行
                // Header cells 0 to 30 must stay in the same order as the cells filled in
                // SaveSTARTelemetryToFile; a new column has to be added at the same index in both
                // places.
                row.CreateCell(0).SetCellValue("接收时间");//本地遥测数据的表头
                row.CreateCell(1).SetCellValue("数据长度");
                row.CreateCell(2).SetCellValue("数据类型");
                row.CreateCell(3).SetCellValue("遥测数据分类号");
                row.CreateCell(4).SetCellValue("遥测指令计数");
                row.CreateCell(5).SetCellValue("CAN正确帧计数");
                row.CreateCell(6).SetCellValue("CAN错误帧计数");
                row.CreateCell(7).SetCellValue("最近执行命令码");
                row.CreateCell(8).SetCellValue("姿态四元素Q1");
                row.CreateCell(9).SetCellValue("姿态四元素Q2");
                row.CreateCell(10).SetCellValue("姿态四元素Q3");
                row.CreateCell(11).SetCellValue("姿态四元素Q4");
                row.CreateCell(12).SetCellValue("星敏内部时间");
                row.CreateCell(13).SetCellValue("温度");
                row.CreateCell(14).SetCellValue("图像曝光值");
                row.CreateCell(15).SetCellValue("图像阈值");
                row.CreateCell(16).SetCellValue("背景值");
                row.CreateCell(17).SetCellValue("内部进程标志");
                row.CreateCell(18).SetCellValue("内部进程自检结果");
                row.CreateCell(19).SetCellValue("内部参数监测");
                row.CreateCell(20).SetCellValue("成像模式");
                row.CreateCell(21).SetCellValue("外部图像传输开关");
                row.CreateCell(22).SetCellValue("四元素有效导航星");
                row.CreateCell(23).SetCellValue("数据有效标志");
                row.CreateCell(24).SetCellValue("产品设备编号");
                row.CreateCell(25).SetCellValue("内部软件版本号");
                row.CreateCell(26).SetCellValue("图像帧号");
                row.CreateCell(27).SetCellValue("四元素滤波开关");
                row.CreateCell(28).SetCellValue("四星寻找阈值");
                row.CreateCell(29).SetCellValue("跟踪阈值");
                row.CreateCell(30).SetCellValue("校验和");
                // NPOI widths are in 1/256 of a character, so 18 * 256 makes the receive-time
                // column about 18 characters wide; only columns 0 to 9 get a width, the rest keep
                // the sheet default.
                tmpSheet.SetColumnWidth(0, 18 * 256);
                tmpSheet.SetColumnWidth(1, 20 * 256);
                tmpSheet.SetColumnWidth(2, 20 * 256);
                tmpSheet.SetColumnWidth(3, 20 * 256);
                tmpSheet.SetColumnWidth(4, 20 * 256);
                tmpSheet.SetColumnWidth(5, 20 * 256);
                tmpSheet.SetColumnWidth(6, 20 * 256);
                tmpSheet.SetColumnWidth(7, 30 * 256);
                tmpSheet.SetColumnWidth(8, 30 * 256);
                tmpSheet.SetColumnWidth(9, 30 * 256);
                // 写入到文件
                FileStream tmpFileStream = new FileStream(SaveSTARDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                // The header-only workbook is written through a FileMode.Create stream, which
                // empties any file at this path first.
                tmpWorkBook.Write(tmpFileStream);
                // The stream is closed before the flag is set so that the save method can open the
                // file itself.
                tmpFileStream.Close();
                // The flag becomes true only here, after the header file is on disk; until then
                // every save call runs init again.
                IsSaveSTARDecodeDataFileInit = true;
            }
        }
        /// <summary>
        /// 保存星敏解析后的数据，点击启动记录按钮后才会调用本函数
        /// </summary>
        /// <param name="obj"></param>
        public void SaveSTARTelemetryToFile(object obj)
        {
            // This lock covers only the check and the init, so two threads that both see a false
            // flag cannot both start a file; it is released before the cast and taken again below.
            lock (saveLock)
            {
                if (!IsSaveSTARDecodeDataFileInit)
                {
                    // Init names the file from the current time, so each time the flag is false a
                    // new file is started instead of the last one being reopened.
                    SaveSTARDecodeDataFilesInit();
                }
            }
            // The cast throws InvalidCastException for anything other than a STARData, before the
            // file is opened.
            STARData data = (STARData)obj;
            // The lock uses a private object as its monitor. The Save method and init serialize on
            // it, so the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                // FileShare.ReadWrite lets the write stream below open the same file while this
                // read stream is still open; the whole workbook is loaded on every call, so each
                // save costs more as the file grows.
                FileStream tmpFileStream = new FileStream(SaveSTARDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // POIFSFileSystem reads the OLE2 container that the .xls format is stored in, and
                // HSSFWorkbook parses the workbook inside it.
                POIFSFileSystem tmpFileSystem = new POIFSFileSystem(tmpFileStream);
                IWorkbook tmpWorkBook = new HSSFWorkbook(tmpFileSystem);
                // Falling back to sheet 0 means a file whose sheet was renamed still gets rows
                // appended to its first sheet.
                ISheet tmpSheet = tmpWorkBook.GetSheet("星敏遥测数据") ?? tmpWorkBook.GetSheetAt(0);
                int rowCount = tmpSheet.LastRowNum; //获取数据表最后一行的序号
                // LastRowNum is the zero-based index of the last row, so adding 1 gives the next
                // free row: with only the header it is 0 and the record goes to row 1, after 10
                // records it is 10 and the record goes to row 11.
                rowCount++;     //将新的一行数据写入到下一行
                // The .xls format allows 65536 rows, so the last index is 65535; when LastRowNum
                // is already 65535, rowCount becomes 65536 and the record goes to a new file,
                // giving at most 65535 data rows under the header.
                if (rowCount > SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    tmpFileStream.Close();
                    // Clearing the flag makes the nested call below run init and so switch to a
                    // newly named file.
                    IsSaveSTARDecodeDataFileInit = false;
                    // The nested call runs while this thread still holds saveLock; C# monitors are
                    // reentrant, so its own lock statements succeed instead of waiting on this
                    // call.
                    SaveSTARTelemetryToFile(obj);
                    // Returning here keeps this call from also writing the record into the full
                    // file.
                    return;
                }
                IRow tmpIRow = tmpSheet.CreateRow(rowCount); //创建新的一行
                // DateTime.Now is already local time, and ToString with no format follows the
                // current culture, so column 0 holds text in that culture's date and time layout
                // rather than an Excel date value.
                var tmpStrReceiveTime = DateTime.Now.ToLocalTime().ToString();  //将数据保存到表格中
                // Cell indexes follow the header order set in init; a mismatch puts a value under
                // the wrong title without any error.
                tmpIRow.CreateCell(0).SetCellValue(tmpStrReceiveTime);
                tmpIRow.CreateCell(1).SetCellValue(data.DataLength);
                tmpIRow.CreateCell(2).SetCellValue(data.DataType);
                tmpIRow.CreateCell(3).SetCellValue(data.TelemeteyDateCatalogNum);
                tmpIRow.CreateCell(4).SetCellValue(data.TelemetryCommandCounter);
                tmpIRow.CreateCell(5).SetCellValue(data.RightFrameCounterCAN);
                tmpIRow.CreateCell(6).SetCellValue(data.WrongFrameCounterCAN);
                tmpIRow.CreateCell(7).SetCellValue(data.LastExecuteCommand);
                tmpIRow.CreateCell(8).SetCellValue(data.QuatQ1);
                tmpIRow.CreateCell(9).SetCellValue(data.QuatQ2);
                tmpIRow.CreateCell(10).SetCellValue(data.QuatQ3);
                tmpIRow.CreateCell(11).SetCellValue(data.QuatQ4);
                tmpIRow.CreateCell(12).SetCellValue(data.StarInternelTime);
                tmpIRow.CreateCell(13).SetCellValue(data.Temperature);
                tmpIRow.CreateCell(14).SetCellValue(data.ImageExposureValue);
                tmpIRow.CreateCell(15).SetCellValue(data.ImageThreshold);
                tmpIRow.CreateCell(16).SetCellValue(data.BackgroundValue);
                tmpIRow.CreateCell(17).SetCellValue(data.InternelProcessFlag);
                tmpIRow.CreateCell(18).SetCellValue(data.SelfcheckResult);
                tmpIRow.CreateCell(19).SetCellValue(data.InternelParaMonitor);
                tmpIRow.CreateCell(20).SetCellValue(data.ImageMode);
                tmpIRow.CreateCell(21).SetCellValue(data.ExternelImageTransferSwitch);
                tmpIRow.CreateCell(22).SetCellValue(data.ValidNagitiveStarNum);
                tmpIRow.CreateCell(23).SetCellValue(data.DataValidFlag);
                tmpIRow.CreateCell(24).SetCellValue(data.ProductSerialNum);
                tmpIRow.CreateCell(25).SetCellValue(data.InternelSoftwareVersion);
                tmpIRow.CreateCell(26).SetCellValue(data.ImageFrameNum);
                tmpIRow.CreateCell(27).SetCellValue(data.QuatFilterSwitch);
                tmpIRow.CreateCell(28).SetCellValue(data.FourStarThreshold);
                tmpIRow.CreateCell(29).SetCellValue(data.TrackThreshold);
                tmpIRow.CreateCell(30).SetCellValue(data.CheckSum);
                // FileMode.Open with FileAccess.Write starts at offset 0 of the existing file, so
                // the workbook bytes are written over the old ones from the beginning.
                FileStream tmpFileStreamToSave = new FileStream(SaveSTARDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                tmpFileStreamToSave.Flush();
                // The workbook written here is the one just loaded plus the new row; load and
                // write both happen inside the lock, so another save on this instance never reads
                // a half-written file.
                tmpWorkBook.Write(tmpFileStreamToSave);
                tmpWorkBook.Close();
                // Closing this stream releases the write handle taken on the file for this call.
                tmpFileStreamToSave.Close();
            }
        }
    }

    /// <summary>
    /// 将解析后的遥测数据保存到excel文件中
    /// </summary>
    public class SaveUVDecodeDataToFile
    {
        /// <summary>
        /// 存储解析后数据的目录
        /// </summary>
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// 指定存储解析后的本地遥测的文件名
        /// </summary>
        private string SaveUVDecodeDataFilePathName;
        /// <summary>
        /// 判断数据存储文件是否已经初始化
        /// </summary>
        public bool IsSaveUVDecodeDataFileInit = false; // 保存数据文件路径是否存在
        /// <summary>
        /// Same role as the lock in the STAR writer: it serialises init and the load-append-write
        /// cycle for this instance only.
        /// </summary>
        private readonly object saveLock = new object();
        /// <summary>
        /// 类的构造函数，初始化数据目录
        /// </summary>
        public SaveUVDecodeDataToFile()
        {
            //创建存储解析后的遥测数据的目录
            string tmpDirPathName = Directory.GetCurrentDirectory();
            // UV files go under the same SaveData\DecodeData root as the other writers, each in
            // its own sub-folder.
            SaveDecodeDataFileDirPathName = tmpDirPathName + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }
        /// <summary>
        /// 创建并初始化本地数据解析数据表头
        /// </summary>
        public void SaveUVDecodeDataFilesInit()
        {
            //初始化保存数据的文件路径
            SaveUVDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\UV\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            // The UV sub-folder is checked on every init, so it is made again if it is removed
            // while recording.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\UV"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\UV");
            }
            // A second init within the same second produces the same name, finds the file, writes
            // no header and leaves the flag false.
            if (!File.Exists(SaveUVDecodeDataFilePathName))
            {
                // 创建存储解析后的遥测数据的表格
                IWorkbook tmpWorkBook = new HSSFWorkbook(); //创建一个excel工作簿
                // The UXB writer uses this same sheet name; the files stay apart only because of
                // their different sub-folders.
                ISheet tmpSheet = tmpWorkBook.CreateSheet("本地遥测");  //创建工作簿的第一个工作表，设置表名
                IRow row = tmpSheet.CreateRow(0);  //创建第一行
                // Header cells 0 to 24 must match, index for index, the cells filled in
                // SaveTelemetryDateToFile of this class.
                row.CreateCell(0).SetCellValue("接收时间");//本地遥测数据的表头
                row.CreateCell(1).SetCellValue("工作电压");
                row.CreateCell(2).SetCellValue("基带电流");
                row.CreateCell(3).SetCellValue("接收AGC");
                row.CreateCell(4).SetCellValue("功放电流");
                row.CreateCell(5).SetCellValue("接收综频锁定");
                row.CreateCell(6).SetCellValue("接收信号锁定");
                row.CreateCell(7).SetCellValue("发射综频锁定");
                row.CreateCell(8).SetCellValue("下行调制开关");
                row.CreateCell(9).SetCellValue("下次发射开关");
                row.CreateCell(10).SetCellValue("遥控直接指令接收计数");
                row.CreateCell(11).SetCellValue("遥控直接指令执行计数");
                row.CreateCell(12).SetCellValue("遥控上注指令接收计数");
                row.CreateCell(13).SetCellValue("遥控上注指令执行计数");
                row.CreateCell(14).SetCellValue("总线指令接收计数");
                row.CreateCell(15).SetCellValue("总线指令执行计数");
                row.CreateCell(16).SetCellValue("SPI可修复翻转计数");
                row.CreateCell(17).SetCellValue("SPI不可修复翻转计数");
                row.CreateCell(18).SetCellValue("指令复位计数");
                row.CreateCell(19).SetCellValue("12h自主复位计数");
                row.CreateCell(20).SetCellValue("FLASH可修复SEU");
                row.CreateCell(21).SetCellValue("FLASH不可修复SEU");
                row.CreateCell(22).SetCellValue("重配置使能");
                row.CreateCell(23).SetCellValue("当前信标时间间隔");
                row.CreateCell(24).SetCellValue("软件版本号");
                // Only columns 0 to 8 get an explicit width; 30 * 256 is about 30 characters.
                tmpSheet.SetColumnWidth(0, 18 * 256);
                tmpSheet.SetColumnWidth(1, 20 * 256);
                tmpSheet.SetColumnWidth(2, 20 * 256);
                tmpSheet.SetColumnWidth(3, 20 * 256);
                tmpSheet.SetColumnWidth(4, 20 * 256);
                tmpSheet.SetColumnWidth(5, 20 * 256);
                tmpSheet.SetColumnWidth(6, 20 * 256);
                tmpSheet.SetColumnWidth(7, 30 * 256);
                tmpSheet.SetColumnWidth(8, 30 * 256);
                // 写入到文件
                FileStream tmpFileStream = new FileStream(SaveUVDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                // The file is created with the header only, and later saves append to it by
                // rewriting the whole workbook.
                tmpWorkBook.Write(tmpFileStream);
                tmpFileStream.Close();
                // This is the only place the flag turns true, so a failed or skipped file creation
                // makes the next save try init again.
                IsSaveUVDecodeDataFileInit = true;
            }
        }
        /// <summary>
        /// 保存本地解析后的数据，点击启动记录按钮后才会调用本函数
        /// </summary>
        /// <param name="obj"></param>
        public void SaveTelemetryDateToFile(object obj)
        {
            // The first lock only guards the check and the call to init; the lock is released
            // before the cast and taken again below.
            lock (saveLock)
            {
                if (!IsSaveUVDecodeDataFileInit)
                {
                    SaveUVDecodeDataFilesInit();
                }
            }
            // Any argument other than a UVData throws InvalidCastException here, before the file
            // is touched.
            UVData data = (UVData)obj;
            // The second lock keeps the whole load, append and write sequence atomic with respect
            // to other saves on this instance.
            lock (saveLock)
            {
                FileStream tmpFileStream = new FileStream(SaveUVDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem tmpFileSystem = new POIFSFileSystem(tmpFileStream);
                IWorkbook tmpWorkBook = new HSSFWorkbook(tmpFileSystem);
                // The sheet is found by the name set in init, with the first sheet used when no
                // sheet has that name.
                ISheet tmpSheet = tmpWorkBook.GetSheet("本地遥测") ?? tmpWorkBook.GetSheetAt(0);
                int rowCount = tmpSheet.LastRowNum; //获取数据表最后一行的序号
                rowCount++;     //将新的一行数据写入到下一行
                // With the header in row 0, a file rolls over when 65535 data rows are already
                // present and LastRowNum equals the last index of 65535.
                if (rowCount > SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    tmpFileStream.Close();
                    IsSaveUVDecodeDataFileInit = false;
                    // The nested call re-enters the same monitor, sees the cleared flag, creates a
                    // new timestamped file and writes the record there.
                    SaveTelemetryDateToFile(obj);
                    return;
                }
                IRow tmpIRow = tmpSheet.CreateRow(rowCount); //创建新的一行
                // The receive time is the moment of the save, taken as text in the current
                // culture, not a time carried in the UVData record.
                var tmpStrReceiveTime = DateTime.Now.ToLocalTime().ToString();  //将数据保存到表格中
                tmpIRow.CreateCell(0).SetCellValue(tmpStrReceiveTime);
                // The order of the UVData properties written here must follow the header row built
                // in SaveUVDecodeDataFilesInit.
                tmpIRow.CreateCell(1).SetCellValue(data.WorkVoltage);
                tmpIRow.CreateCell(2).SetCellValue(data.BasebandCurrent);
                tmpIRow.CreateCell(3).SetCellValue(data.ReceiveAGC);
                tmpIRow.CreateCell(4).SetCellValue(data.PowerAmpCurrent);
                tmpIRow.CreateCell(5).SetCellValue(data.RecFreqSynthLock);
                tmpIRow.CreateCell(6).SetCellValue(data.RecSignalLock);
                tmpIRow.CreateCell(7).SetCellValue(data.SendSignalLock);
                tmpIRow.CreateCell(8).SetCellValue(data.DownloadModSwitch);
                tmpIRow.CreateCell(9).SetCellValue(data.DownloadSendSwitch);
                tmpIRow.CreateCell(10).SetCellValue(data.DirectCMDRecNumber);
                tmpIRow.CreateCell(11).SetCellValue(data.DirectCMDExeNumber);
                tmpIRow.CreateCell(12).SetCellValue(data.UpdataCMDRecNumber);
                tmpIRow.CreateCell(13).SetCellValue(data.UpdataCMDExeNumber);
                tmpIRow.CreateCell(14).SetCellValue(data.BusCMDRecNumber);
                tmpIRow.CreateCell(15).SetCellValue(data.BusCMDExeNumber);
                tmpIRow.CreateCell(16).SetCellValue(data.SPIRepairableFlipCount);
                tmpIRow.CreateCell(17).SetCellValue(data.SPUnrepairableFlipCount);
                tmpIRow.CreateCell(18).SetCellValue(data.CMDResetCount);
                tmpIRow.CreateCell(19).SetCellValue(data.Hour12SelfResetCount);
                tmpIRow.CreateCell(20).SetCellValue(data.FlashRepairableSEU);
                tmpIRow.CreateCell(21).SetCellValue(data.FlashUnrepairableSEU);
                tmpIRow.CreateCell(22).SetCellValue(data.ReConfigEnable);
                tmpIRow.CreateCell(23).SetCellValue(data.CurrentBeaconTimeSpan);
                tmpIRow.CreateCell(24).SetCellValue(data.SoftwareVersion);
                // This second stream opens the file for writing while the read stream above may
                // still be open, which FileShare.ReadWrite on both allows.
                FileStream tmpFileStreamToSave = new FileStream(SaveUVDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                tmpFileStreamToSave.Flush();
                // Write serialises the whole in-memory workbook, header and all rows, over the
                // start of the file.
                tmpWorkBook.Write(tmpFileStreamToSave);
                tmpWorkBook.Close();
                // The write stream is closed last, after the workbook, releasing the write handle
                // for this call.
                tmpFileStreamToSave.Close();
            }
        }
    }
    /// <summary>
    /// 将UXB接收到的解码后的数据保存到Excel文档中
    /// </summary>
    public class SaveUXBDecodeDataToFile
    {
        /// <summary>
        /// 存储解析后数据的目录
        /// </summary>
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// 指定存储UXB解析后的本地遥测的文件名
        /// </summary>
        private string SaveDecodeDataFilePathName;
        /// <summary>
        /// 判断数据存储文件是否已经初始化
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false; // 保存数据文件路径是否存在
        /// <summary>
        /// Same per-instance lock pattern as the other two writers; UXB saves on different
        /// instances do not wait for each other.
        /// </summary>
        private readonly object saveLock = new object();
        /// <summary>
        /// 类的构造函数，初始化数据目录
        /// </summary>
        public SaveUXBDecodeDataToFile()
        {
            //创建存储解析后的遥测数据的目录
            string tmpDirPathName = Directory.GetCurrentDirectory();
            // The root folder is computed once from the working directory at construction time.
            SaveDecodeDataFileDirPathName = tmpDirPathName + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }
        /// <summary>
        /// 创建并初始化本地数据解析数据表头
        /// </summary>
        public void SaveUXBDecodeDataFilesInit()
        {
            //初始化保存数据的文件路径
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\UXB\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            // UXB files have their own sub-folder, which keeps them apart from UV files that use
            // the same sheet name.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\UXB"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\UXB");
            }
            // File names repeat only within the same second; in that case the header step is
            // skipped and the ready flag stays false.
            if (!File.Exists(SaveDecodeDataFilePathName))
            {
                // 创建存储解析后的遥测数据的表格
                IWorkbook tmpWorkBook = new HSSFWorkbook(); //创建一个excel工作簿
                // The save method looks this name up first and falls back to the first sheet when
                // it is not found.
                ISheet tmpSheet = tmpWorkBook.CreateSheet("本地遥测");  //创建工作簿的第一个工作表，设置表名
                IRow row = tmpSheet.CreateRow(0);  //创建第一行
                // Header cells run from 0 to 54, and each index has to match the cell the save
                // method fills for the same property.
                row.CreateCell(0).SetCellValue("接收时间");//本地遥测数据的表头
                row.CreateCell(1).SetCellValue("工作电压");
                row.CreateCell(2).SetCellValue("基带电流");
                row.CreateCell(3).SetCellValue("接收AGC");
                row.CreateCell(4).SetCellValue("功放电流");
                row.CreateCell(5).SetCellValue("接收综频锁定");
                row.CreateCell(6).SetCellValue("接收信号锁定");
                row.CreateCell(7).SetCellValue("发射综频锁定");
                row.CreateCell(8).SetCellValue("下行调制开关");
                row.CreateCell(9).SetCellValue("下次发射开关");
                row.CreateCell(10).SetCellValue("工作模式");
                row.CreateCell(11).SetCellValue("数传开关");
                // Column 12 is kept in the header so the later columns line up with the
                // ChannelStateReserved cell written at index 12.
                row.CreateCell(12).SetCellValue("保留");
                row.CreateCell(13).SetCellValue("遥控直接指令接收计数");
                row.CreateCell(14).SetCellValue("遥控直接指令执行计数");
                row.CreateCell(15).SetCellValue("遥控上注指令接收计数");
                row.CreateCell(16).SetCellValue("遥控上注指令执行计数");
                row.CreateCell(17).SetCellValue("总线指令接收计数");
                row.CreateCell(18).SetCellValue("总线指令执行计数");
                row.CreateCell(19).SetCellValue("SPI可修复翻转计数");
                row.CreateCell(20).SetCellValue("SPI不可修复翻转计数");
                row.CreateCell(21).SetCellValue("指令复位计数");
                row.CreateCell(22).SetCellValue("12h自主复位计数");
                row.CreateCell(23).SetCellValue("FLASH可修复SEU");
                row.CreateCell(24).SetCellValue("FLASH不可修复SEU");
                row.CreateCell(25).SetCellValue("重配置使能");
                row.CreateCell(26).SetCellValue("下行速率");
                row.CreateCell(27).SetCellValue("存储地址指针");
                row.CreateCell(28).SetCellValue("载荷1区状态");
                row.CreateCell(29).SetCellValue("载荷2区状态");
                row.CreateCell(30).SetCellValue("载荷3区状态");
                row.CreateCell(31).SetCellValue("平台数据区状态");
                row.CreateCell(32).SetCellValue("整星遥测区状态");
                row.CreateCell(33).SetCellValue("载荷1区空满");
                row.CreateCell(34).SetCellValue("载荷2区空满");
                row.CreateCell(35).SetCellValue("载荷3区空满");
                row.CreateCell(36).SetCellValue("平台数据区空满");
                row.CreateCell(37).SetCellValue("整星遥测区空满");
                row.CreateCell(38).SetCellValue("当前回放地址指针");
                row.CreateCell(39).SetCellValue("SPI错误帧计数");
                row.CreateCell(40).SetCellValue("SPI正确帧计数");
                row.CreateCell(41).SetCellValue("LVDS错误帧计数");
                row.CreateCell(42).SetCellValue("LVDS正确帧计数");
                row.CreateCell(43).SetCellValue("软件版本号");
                row.CreateCell(44).SetCellValue("遥测缓存剩余空间");
                row.CreateCell(45).SetCellValue("载荷1区记录数据量计数");
                row.CreateCell(46).SetCellValue("载荷2区记录数据量计数");
                row.CreateCell(47).SetCellValue("载荷3区记录数据量计数");
                row.CreateCell(48).SetCellValue("平台数据区记录数据量计数");
                row.CreateCell(49).SetCellValue("整星遥测区记录数据量计数");
                row.CreateCell(50).SetCellValue("载荷1区回放数据量计数");
                row.CreateCell(51).SetCellValue("载荷2区回放数据量计数");
                row.CreateCell(52).SetCellValue("载荷3区回放数据量计数");
                row.CreateCell(53).SetCellValue("平台数据区回放数据量计数");
                row.CreateCell(54).SetCellValue("整星遥测区回放数据量计数");
                // Only columns 0 to 8 are sized; columns 9 to 54 keep the default width.
                tmpSheet.SetColumnWidth(0, 18 * 256);
                tmpSheet.SetColumnWidth(1, 20 * 256);
                tmpSheet.SetColumnWidth(2, 20 * 256);
                tmpSheet.SetColumnWidth(3, 20 * 256);
                tmpSheet.SetColumnWidth(4, 20 * 256);
                tmpSheet.SetColumnWidth(5, 20 * 256);
                tmpSheet.SetColumnWidth(6, 20 * 256);
                tmpSheet.SetColumnWidth(7, 30 * 256);
                tmpSheet.SetColumnWidth(8, 30 * 256);
                // 写入到文件
                FileStream tmpFileStream = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                // FileMode.Create gives a file holding just the header row, which the save method
                // later reopens and extends.
                tmpWorkBook.Write(tmpFileStream);
                tmpFileStream.Close();
                // Setting the flag after the write means save calls only skip init once the header
                // file exists.
                IsSaveDecodeDataFileInit = true;
            }
        }
        /// <summary>
        /// 保存UXB本地解析后的数据，点击启动记录按钮后才会调用本函数
        /// </summary>
        /// <param name="obj"></param>
        public void SaveTelemetryDateToFile(object obj)
        {
            // The check-and-init step is locked separately, so it finishes before the cast and the
            // file work below.
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    SaveUXBDecodeDataFilesInit();
                }
            }
            // An argument of any other type throws InvalidCastException here and nothing is
            // written.
            UXBData data = (UXBData)obj;
            // The lock uses a private object as its monitor. The Save method and init serialize on
            // it, so the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                // The read stream allows shared read and write access so that the write stream
                // opened later in this call can coexist with it.
                FileStream tmpFileStream = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem tmpFileSystem = new POIFSFileSystem(tmpFileStream);
                IWorkbook tmpWorkBook = new HSSFWorkbook(tmpFileSystem);
                // Sheet lookup by name falls back to index 0 when the file's sheet has another
                // name.
                ISheet tmpSheet = tmpWorkBook.GetSheet("本地遥测") ?? tmpWorkBook.GetSheetAt(0);
                int rowCount = tmpSheet.LastRowNum; //获取数据表最后一行的序号
                rowCount++;     //将新的一行数据写入到下一行
                // Example: LastRowNum 65535 gives rowCount 65536, which exceeds the .xls last row
                // index of 65535 and starts a new file.
                if (rowCount > SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    tmpFileStream.Close();
                    IsSaveDecodeDataFileInit = false;
                    // The nested call holds the same reentrant monitor, runs init because the flag
                    // is now false and stores the record in the new file.
                    SaveTelemetryDateToFile(obj);
                    return;
                }
                // The new row goes directly after the current last row, so any gap left in the
                // sheet is kept, not filled.
                IRow tmpIRow = tmpSheet.CreateRow(rowCount); //创建新的一行
                var tmpStrReceiveTime = DateTime.Now.ToLocalTime().ToString();  //将数据保存到表格中
                tmpIRow.CreateCell(0).SetCellValue(tmpStrReceiveTime);
                tmpIRow.CreateCell(1).SetCellValue(data.WorkVoltage);
                tmpIRow.CreateCell(2).SetCellValue(data.BasebandCurrent);
                tmpIRow.CreateCell(3).SetCellValue(data.ReceiveAGC);
                tmpIRow.CreateCell(4).SetCellValue(data.PowerAmpCurrent);
                tmpIRow.CreateCell(5).SetCellValue(data.RecFreqSynthLock);
                tmpIRow.CreateCell(6).SetCellValue(data.RecSignalLock);
                tmpIRow.CreateCell(7).SetCellValue(data.SendSignalLock);
                tmpIRow.CreateCell(8).SetCellValue(data.DownloadModSwitch);
                tmpIRow.CreateCell(9).SetCellValue(data.DownloadSendSwitch);
                tmpIRow.CreateCell(10).SetCellValue(data.WorkMode);
                tmpIRow.CreateCell(11).SetCellValue(data.DataTransmitSwitch);
                tmpIRow.CreateCell(12).SetCellValue(data.ChannelStateReserved);
                tmpIRow.CreateCell(13).SetCellValue(data.DirectCMDRecNumber);
                tmpIRow.CreateCell(14).SetCellValue(data.DirectCMDExeNumber);
                tmpIRow.CreateCell(15).SetCellValue(data.UpdataCMDRecNumber);
                tmpIRow.CreateCell(16).SetCellValue(data.UpdataCMDExeNumber);
                tmpIRow.CreateCell(17).SetCellValue(data.BusCMDRecNumber);
                tmpIRow.CreateCell(18).SetCellValue(data.BusCMDExeNumber);
                tmpIRow.CreateCell(19).SetCellValue(data.SPIRepairableFlipCount);
                tmpIRow.CreateCell(20).SetCellValue(data.SPUnrepairableFlipCount);
                tmpIRow.CreateCell(21).SetCellValue(data.CMDResetCount);
                tmpIRow.CreateCell(22).SetCellValue(data.Hour12SelfResetCount);
                tmpIRow.CreateCell(23).SetCellValue(data.FlashRepairableSEU);
                tmpIRow.CreateCell(24).SetCellValue(data.FlashUnrepairableSEU);
                tmpIRow.CreateCell(25).SetCellValue(data.ReConfigEnable);
                tmpIRow.CreateCell(26).SetCellValue(data.DownloadRate);
                tmpIRow.CreateCell(27).SetCellValue(data.MemAddrPoint);
                tmpIRow.CreateCell(28).SetCellValue(data.Mem1WorkState);
                tmpIRow.CreateCell(29).SetCellValue(data.Mem2WorkState);
                tmpIRow.CreateCell(30).SetCellValue(data.Mem3WorkState);
                tmpIRow.CreateCell(31).SetCellValue(data.MemPlatformDataWorkState);
                tmpIRow.CreateCell(32).SetCellValue(data.MemTelemetryWorkState);
                tmpIRow.CreateCell(33).SetCellValue(data.Mem1EmptyFullState);
                tmpIRow.CreateCell(34).SetCellValue(data.Mem2EmptyFullState);
                tmpIRow.CreateCell(35).SetCellValue(data.Mem3EmptyFullState);
                tmpIRow.CreateCell(36).SetCellValue(data.MemPlatformDataEmptyFullState);
                tmpIRow.CreateCell(37).SetCellValue(data.MemTelemetryEmptyFullState);
                tmpIRow.CreateCell(38).SetCellValue(data.CurReplayAddrPoint);
                tmpIRow.CreateCell(39).SetCellValue(data.SPIWrongFrameCount);
                tmpIRow.CreateCell(40).SetCellValue(data.SPIRightFrameCount);
                tmpIRow.CreateCell(41).SetCellValue(data.LVDSWrongFrameCount);
                tmpIRow.CreateCell(42).SetCellValue(data.LVDSRightFrameCount);
                tmpIRow.CreateCell(43).SetCellValue(data.SoftwareVersion);
                tmpIRow.CreateCell(44).SetCellValue(data.TelemetryCatchRemainSpace);//遥测缓存剩余空间
                tmpIRow.CreateCell(45).SetCellValue(data.PayloadBank1DataCount);    //载荷1区记录数据量计数
                tmpIRow.CreateCell(46).SetCellValue(data.PayloadBank2DataCount);    //载荷2区记录数据量计数
                tmpIRow.CreateCell(47).SetCellValue(data.PayloadBank3DataCount);    //载荷3区记录数据量计数
                tmpIRow.CreateCell(48).SetCellValue(data.PlatformAreaDataCount);    //平台数据区记录数据量计数
                tmpIRow.CreateCell(49).SetCellValue(data.SatelliteTelemetryDataCount);  //整星遥测区记录数据量计数
                tmpIRow.CreateCell(50).SetCellValue(data.PayloadBank1ReplayCount);      //载荷1区回放数据量计数
                tmpIRow.CreateCell(51).SetCellValue(data.PayloadBank2ReplayCount);      //载荷2区回放数据量计数
                tmpIRow.CreateCell(52).SetCellValue(data.PayloadBank3ReplayCount);      //载荷3区回放数据量计数
                tmpIRow.CreateCell(53).SetCellValue(data.PlatformReplayDataCount);      //平台数据区回放数据量计数
                tmpIRow.CreateCell(54).SetCellValue(data.SatelliteTelemetryReplayCount);    //整星遥测区回放数据量计数
                // FileMode.Open keeps the existing file and writes from its beginning, replacing
                // the old workbook bytes with the new ones.
                FileStream tmpFileStreamToSave = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                tmpFileStreamToSave.Flush();
                // The workbook written here holds every earlier row plus the one just added, so
                // each save rewrites the entire file.
                tmpWorkBook.Write(tmpFileStreamToSave);
                tmpWorkBook.Close();
                // The write handle is released only after the workbook is closed, at the end of
                // the locked block.
                tmpFileStreamToSave.Close();
            }
        }
    }
}
