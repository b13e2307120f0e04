/*
 * Records decoded telemetry into .xls workbooks under the process working directory's
 * SaveData\DecodeData folder. The FW class handles one attitude-control computer per instance, and
 * the MTR class handles magnetorquer data. Each constructor prepares folders, and an init method
 * writes a new workbook whose name comes from the current time, with a header row on every sheet.
 * Each save method first runs the init if the flag says no file is ready. Under the same lock it
 * then reopens the workbook, appends one row stamped with the current local time to a single
 * sheet, and writes the whole workbook back to the same path. When that sheet reaches the .xls row
 * limit, the method clears the flag and calls itself again so the row goes into a fresh file.
 */
using System;
using System.IO;

using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;

namespace ALMENEX.DataClass
{
    // 保存姿控计算机解码数据到文件
    public class SaveFWDecodeDataToFile
    {
        #region 变量
        /// <summary>
        /// Set to true only by SaveFWDecodeDataFileInit, after it has written a new workbook. Every
        /// save method reads it to decide whether to create a file first, and sets it back to false
        /// when its sheet is full.
        /// </summary>
        public bool IsSaveFWDecodeDataFileInit = false;
        /// <summary>
        /// Serialises the flag check, changes to the path and each read-modify-write of the
        /// workbook, so saves from several threads on one instance append one row at a time. A C#
        /// lock is reentrant, so a save method can call itself while still holding it.
        /// </summary>
        private readonly object saveLock = new object();

        // 文件名
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// After construction this holds only the FW folder. SaveFWDecodeDataFileInit appends the
        /// workbook file name to it, and a save method whose sheet is full cuts it back to the
        /// folder.
        /// </summary>
        private string SaveFWDecodeDataFilePathName;
        #endregion

        /// <summary>
        /// Directory.GetCurrentDirectory returns the process working directory, so the data folder
        /// follows wherever the process was started from. For example, fwNumber 3 gives a folder
        /// path ending in SaveData\DecodeData\FW3.
        /// </summary>
        public SaveFWDecodeDataToFile(Int32 fwNumber)
        {
            // 获取程序所在路径 
            string current_dir = System.IO.Directory.GetCurrentDirectory();
            // Separators are written as backslashes, so every path here takes the Windows form.
            SaveDecodeDataFileDirPathName = current_dir + "\\SaveData\\DecodeData";
            // 创建文件夹
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                // CreateDirectory also creates any missing parent folders, such as SaveData.
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
            // 姿控计算机解码数据文件
            SaveFWDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\FW" + fwNumber;
            // 创建文件夹
            if (!System.IO.Directory.Exists(SaveFWDecodeDataFilePathName))
            {
                // Each unit number gets its own subfolder, so instances for different numbers
                // never write to the same workbook.
                System.IO.Directory.CreateDirectory(SaveFWDecodeDataFilePathName);
            }
        }

        /// <summary>
        /// Expects the path to hold only the FW folder, because it appends the file name to
        /// whatever the path currently holds. Calling it twice without cutting the path back would
        /// place the second name after the first file name.
        /// </summary>
        public void SaveFWDecodeDataFileInit()
        {
            // The name is the current time formatted as yyyy-MM-dd-HH-mm-ss plus .xls, so names
            // are only unique down to the second.
            SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName + "\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            // 首次创建电流压力遥测、输出力矩遥测、转速遥测、温度、
            // 工作状态遥测数据文件
            if (!File.Exists(SaveFWDecodeDataFilePathName))    // 文件不存在
            {
                // HSSF produces the legacy .xls format, which limits each sheet to 65536 rows,
                // header included. When a sheet is full, the save methods continue in a new file.
                IWorkbook workbook = new HSSFWorkbook();
                //// 创建表头信息
                // 姿控计算机工作模式
                ISheet sheet = workbook.CreateSheet("工作模式");
                // Row 0 of every sheet is the header. The save methods take the next row after
                // LastRowNum, so the first data row gets index 1.
                IRow dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("工作模式");
                // NPOI widths are in 1/256 of a character. 36*128 = 4608 is about 18 characters
                // for the time text, and 40*128 = 5120 is about 20 for the value.
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 姿控计算机电流大小
                sheet = workbook.CreateSheet("电流大小");
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("电流大小");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 姿控计算机输出力矩大小
                sheet = workbook.CreateSheet("输出力矩");
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("力矩大小");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 姿控计算机转速大小
                sheet = workbook.CreateSheet("转速大小");
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("转速大小");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 姿控计算机温度大小
                sheet = workbook.CreateSheet("温度");
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("温度");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 工作状态
                sheet = workbook.CreateSheet("工作状态");
                // These six header cells follow the order of the six values that
                // SaveFWWorkStateToFile writes.
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("工作模式");
                dataRow.CreateCell(2).SetCellValue("电流");
                dataRow.CreateCell(3).SetCellValue("力矩");
                dataRow.CreateCell(4).SetCellValue("转速");
                dataRow.CreateCell(5).SetCellValue("温度");
                // Only the first two columns get a width; the other columns keep the default.
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 系统遥测
                sheet = workbook.CreateSheet("系统遥测");
                // These five header cells follow the order of the five values that
                // SaveFWSystemDataToFile writes.
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("序列号");
                dataRow.CreateCell(2).SetCellValue("生成时间");
                dataRow.CreateCell(3).SetCellValue("启动次数");
                dataRow.CreateCell(4).SetCellValue("启动时长");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                // 写入数据
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Create, System.IO.FileAccess.Write);
                workbook.Write(file);
                file.Close();

                // Set only after the workbook is on disk, so an exception while writing leaves the
                // flag false.
                IsSaveFWDecodeDataFileInit = true;
            }
        }

        // 姿控计算机保存工作模式到文件
        public void SaveFWWorkmodeToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // The first lock only makes sure a file exists. The append below takes the same
                // lock a second time.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            // The cast throws InvalidCastException for anything that is not FWData, after the file
            // has been created but before any row is added.
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                // FileShare.ReadWrite lets the write stream below open the same file while this
                // read stream is still open.
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // GetSheet returns null when no sheet has this name. The code then uses index 0,
                // the first sheet the init creates.
                ISheet sheet = workbook.GetSheet("工作模式");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(0);
                }
                // LastRowNum is the zero-based index of the last row. With only the header it is
                // 0, so the new row goes to index 1.
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // EXCEL97.LastRowIndex is 65535. When LastRowNum is already 65535, rowNum becomes
                // 65536, and the method starts a new file instead of creating the row.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Removes the file name from the path, so ...\FW3\name.xls becomes ...\FW3,
                    // which the init needs before it can append a new name.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    // The recursive call runs inside the held lock. It creates the new workbook
                    // and writes obj there as row 1, and this call then returns without writing
                    // anything itself.
                    SaveFWWorkmodeToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                // DateTime.Now is already local time, so ToLocalTime leaves it unchanged. ToString
                // uses the current culture's format, so the cell holds text, not an Excel date.
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                dataRow.CreateCell(1).SetCellValue(fw_data.Workmode);
                // FileMode.Open starts writing at the beginning of the existing file. The whole
                // workbook, including every earlier row, is rewritten on each save, so the cost
                // grows with the number of rows.
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                // The workbook is closed after writing, and the output stream after that.
                workbook.Close();
                fileOut.Close();
            }
        }

        // 姿控计算机保存电流大小到文件
        public void SaveFWCurrentToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // Same first step as the other save methods: create the workbook on first use.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                // Reads the current file fresh on every call, so rows added by the other save
                // methods of this instance are kept when the workbook is written back.
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 1, the second sheet the init creates.
                ISheet sheet = workbook.GetSheet("电流大小");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(1);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Same row check as the other save methods: a sheet holding the header plus 65535
                // data rows triggers a new file.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // All seven sheets move to the new file together, because the path is shared.
                    // The other save methods continue there even though their own sheets were not
                    // full.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    // The new workbook has all headers again, so the value lands in row 1 of 电流大小.
                    SaveFWCurrentToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // Column 1 matches the 电流大小 header written by the init.
                dataRow.CreateCell(1).SetCellValue(fw_data.Current);
                // Opened only after the row is built in memory. If anything above throws, the file
                // on disk keeps its previous content.
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 姿控计算机保存力矩大小到文件
        public void SaveFWMomentToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // Creates the workbook on first use, as in the other FW save methods.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 2; the sheet's header labels the value column 力矩大小.
                ISheet sheet = workbook.GetSheet("输出力矩");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(2);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // A full sheet here resets the path and flag for the whole instance.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Cuts the path back to the FW folder before the recursive call re-runs the
                    // init.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    SaveFWMomentToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // The Momnent value goes under the 力矩大小 header.
                dataRow.CreateCell(1).SetCellValue(fw_data.Momnent);
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 姿控计算机保存转速大小到文件
        public void SaveFWSpeedToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // First-use initialisation, shared through the flag with every other save method
                // of this instance.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 3.
                ISheet sheet = workbook.GetSheet("转速大小");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(3);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Row index 65536 would exceed the .xls limit, so the method switches files at
                // that point.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Cuts the path back to the FW folder for the init.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    SaveFWSpeedToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // The Speed value goes under the 转速大小 header.
                dataRow.CreateCell(1).SetCellValue(fw_data.Speed);
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 姿控计算机保存温度大小到文件
        public void SaveFWTemperatureToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // First-use initialisation, as above.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 4.
                ISheet sheet = workbook.GetSheet("温度");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(4);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Full-sheet check, as in the other save methods.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Cuts the path back to the FW folder for the init.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    SaveFWTemperatureToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // The Temperature value goes under the 温度 header.
                dataRow.CreateCell(1).SetCellValue(fw_data.Temperature);
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 姿控计算机保存工作状态到文件
        public void SaveFWWorkStateToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // First-use initialisation, as above.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 5, the combined state sheet.
                ISheet sheet = workbook.GetSheet("工作状态");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(5);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Full-sheet check, as in the other save methods.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Cuts the path back to the FW folder for the init.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    SaveFWWorkStateToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // Writes five fields of one FWData into a single row, in header order: mode,
                // current, moment, speed, temperature. Each field also has its own sheet, filled
                // by the single-value methods.
                dataRow.CreateCell(1).SetCellValue(fw_data.Workmode);
                dataRow.CreateCell(2).SetCellValue(fw_data.Current);
                dataRow.CreateCell(3).SetCellValue(fw_data.Momnent);
                dataRow.CreateCell(4).SetCellValue(fw_data.Speed);
                dataRow.CreateCell(5).SetCellValue(fw_data.Temperature);
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 姿控计算机保存系统遥测到文件
        public void SaveFWSystemDataToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // First-use initialisation, as above.
                if (!IsSaveFWDecodeDataFileInit)
                {
                    this.SaveFWDecodeDataFileInit();
                }
            }
            FWData fw_data = (FWData)obj;
            // 写入Excle文件

            lock (saveLock)
            {
                FileStream file = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 6, the last sheet the init creates.
                ISheet sheet = workbook.GetSheet("系统遥测");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(6);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Full-sheet check, as in the other save methods.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Cuts the path back to the FW folder for the init.
                    SaveFWDecodeDataFilePathName = SaveFWDecodeDataFilePathName.Substring(0, SaveFWDecodeDataFilePathName.LastIndexOf('\\'));
                    IsSaveFWDecodeDataFileInit = false;
                    SaveFWSystemDataToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // Column order matches the header: serial number, production time, start count,
                // working time.
                dataRow.CreateCell(1).SetCellValue(fw_data.SerialNum);
                dataRow.CreateCell(2).SetCellValue(fw_data.ProductTime);
                dataRow.CreateCell(3).SetCellValue(fw_data.StartNum);
                dataRow.CreateCell(4).SetCellValue(fw_data.Worktime);
                FileStream fileOut = new FileStream(SaveFWDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }
    }

    // 保存磁力矩器解码数据到文件
    public class SaveMTRDecodeDataToFile
    {
        #region 变量
        /// <summary>
        /// Set to true only after SaveMTRDecodeDataFilesInit writes a new workbook. The three save
        /// methods clear it when their sheet is full.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;
        /// <summary>
        /// Serialises initialisation and each workbook rewrite for this instance. It is reentrant,
        /// so the recursive calls after a full sheet do not block.
        /// </summary>
        private readonly object saveLock = new object();

        // 文件名
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// Null until SaveMTRDecodeDataFilesInit runs.
        /// </summary>
        private string SaveDecodeDataFilePathName;
        #endregion

        /// <summary>
        /// Creates only the shared DecodeData folder. The MTR subfolder is created by the init.
        /// </summary>
        public SaveMTRDecodeDataToFile()
        {
            // 获取程序所在路径 
            string current_dir = System.IO.Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = current_dir + "\\SaveData\\DecodeData";
            // 创建文件夹
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        /// <summary>
        /// Rebuilds the full file path from the DecodeData folder each time, so the save methods do
        /// not need to cut the old name off before calling it again. Every instance of this class
        /// writes into the same MTR folder.
        /// </summary>
        public void SaveMTRDecodeDataFilesInit()
        {
            // The file name is the current time formatted as yyyy-MM-dd-HH-mm-ss plus .xls, inside
            // DecodeData\MTR.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\MTR\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName + "\\MTR"))
            {
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\MTR");
            }
            // 首次创建电流遥测、磁矩遥测、各参数遥测数据文件
            if (!File.Exists(SaveDecodeDataFilePathName))    // 文件不存在
            {
                // Three sheets are created in order: 电流遥测 at 0, 磁矩遥测 at 1 and 各参数遥测 at 2. The save
                // methods fall back to these positions when a name lookup fails.
                IWorkbook workbook = new HSSFWorkbook();
                //// 创建表头信息
                // 电流遥测
                ISheet sheet = workbook.CreateSheet("电流遥测");
                IRow dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("X轴工作电流(mA)");
                dataRow.CreateCell(2).SetCellValue("Y轴工作电流(mA)");
                dataRow.CreateCell(3).SetCellValue("Z轴工作电流(mA)");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                sheet.SetColumnWidth(2, 40 * 128);
                sheet.SetColumnWidth(3, 40 * 128);
                // 磁矩遥测
                sheet = workbook.CreateSheet("磁矩遥测");
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("X轴磁矩(mA.m2)");
                dataRow.CreateCell(2).SetCellValue("Y轴磁矩(mA.m2)");
                dataRow.CreateCell(3).SetCellValue("Z轴磁矩(mA.m2)");
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                sheet.SetColumnWidth(2, 40 * 128);
                sheet.SetColumnWidth(3, 40 * 128);
                // 各参数遥测
                sheet = workbook.CreateSheet("各参数遥测");
                // Twelve header columns follow the order of the twelve values that
                // SaveAllParameterTelemetryDateToFile writes.
                dataRow = sheet.CreateRow(0);
                dataRow.CreateCell(0).SetCellValue("接收时间");
                dataRow.CreateCell(1).SetCellValue("数字电压(mV)");
                dataRow.CreateCell(2).SetCellValue("模拟电压(mV)");
                dataRow.CreateCell(3).SetCellValue("数字电流(mA)");
                dataRow.CreateCell(4).SetCellValue("模拟电流(mA)");
                dataRow.CreateCell(5).SetCellValue("X轴工作电流(mA)");
                dataRow.CreateCell(6).SetCellValue("Y轴工作电流(mA)");
                dataRow.CreateCell(7).SetCellValue("Z轴工作电流(mA)");
                dataRow.CreateCell(8).SetCellValue("X轴工作温度");
                dataRow.CreateCell(9).SetCellValue("Y轴工作温度");
                dataRow.CreateCell(10).SetCellValue("Z轴工作温度");
                dataRow.CreateCell(11).SetCellValue("MCP工作温度");
                // Only columns 0 to 3 are widened; columns 4 to 11 keep the default width.
                sheet.SetColumnWidth(0, 36 * 128);
                sheet.SetColumnWidth(1, 40 * 128);
                sheet.SetColumnWidth(2, 40 * 128);
                sheet.SetColumnWidth(3, 40 * 128);

                // 写入数据
                FileStream file = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, System.IO.FileAccess.Write);
                workbook.Write(file);
                file.Close();

                // Set after the write finishes, so a failed write leaves the flag false.
                IsSaveDecodeDataFileInit = true;
            }
        }

        // 保存电流遥测数据到文件
        public void SaveCurrentTelemetryDateToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // Creates the MTR workbook on first use.
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveMTRDecodeDataFilesInit();
                }     
            }
            // The cast throws for anything that is not MTRData.
            MTRData mtr_data = (MTRData)obj;
            // 写入Excle文件
            lock (saveLock)
            {
                 // Read stream on the current file; FileShare.ReadWrite lets the later write
                 // stream open the same path.
                 FileStream file = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 0 when the name is not found.
                ISheet sheet = workbook.GetSheet("电流遥测");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(0);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // With LastRowNum at 65535, rowNum reaches 65536 and exceeds EXCEL97.LastRowIndex.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Clearing the flag is enough here, because the init builds a new path from
                    // the folder.
                    IsSaveDecodeDataFileInit = false;
                    // Runs the init again and writes this record to row 1 of the new workbook. The
                    // other two save methods then follow the new path as well.
                    SaveCurrentTelemetryDateToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // The three axis currents fill columns 1 to 3 under the mA headers.
                dataRow.CreateCell(1).SetCellValue(mtr_data.CurrentAxisX_CurTele);
                dataRow.CreateCell(2).SetCellValue(mtr_data.CurrentAxisY_CurTele);
                dataRow.CreateCell(3).SetCellValue(mtr_data.CurrentAxisZ_CurTele);
                // Rewrites the entire workbook over the existing file from its first byte.
                FileStream fileOut = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 保存磁矩遥测数据到文件
        public void SaveMagneticTelemetryDateToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // First-use initialisation, shared with the other MTR save methods.
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveMTRDecodeDataFilesInit();
                }
            }
            MTRData mtr_data = (MTRData)obj;
            // 写入Excle文件
            lock (saveLock)
            {
                FileStream file = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 1.
                ISheet sheet = workbook.GetSheet("磁矩遥测");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(1);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Full-sheet check, as in the other save methods.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Clearing the flag makes the recursive call create a fresh workbook.
                    IsSaveDecodeDataFileInit = false;
                    SaveMagneticTelemetryDateToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // The three axis magnetic moments fill columns 1 to 3 under the mA.m2 headers.
                dataRow.CreateCell(1).SetCellValue(mtr_data.AxisX_MagTorTele);
                dataRow.CreateCell(2).SetCellValue(mtr_data.AxisY_MagTorTele);
                dataRow.CreateCell(3).SetCellValue(mtr_data.AxisZ_MagTorTele);
                FileStream fileOut = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }

        // 保存各参数遥测数据到文件
        public void SaveAllParameterTelemetryDateToFile(object obj)
        {
            // 先初始化解码数据文件
            lock (saveLock)
            {
                // First-use initialisation, as above.
                if (!IsSaveDecodeDataFileInit)
                {
                    this.SaveMTRDecodeDataFilesInit();
                }
            }
            MTRData mtr_data = (MTRData)obj;
            // 写入Excle文件
            lock (saveLock)
            {
                FileStream file = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem ps = new POIFSFileSystem(file);
                //文件输出流
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to index 2, the parameter sheet.
                ISheet sheet = workbook.GetSheet("各参数遥测");
                if (sheet == null)
                {
                    sheet = workbook.GetSheetAt(2);
                }
                int rowNum = sheet.LastRowNum;
                rowNum = rowNum + 1;
                // Full-sheet check, as in the other save methods.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    file.Close();
                    // Clearing the flag makes the recursive call create a fresh workbook.
                    IsSaveDecodeDataFileInit = false;
                    SaveAllParameterTelemetryDateToFile(obj);
                    return;
                }
                IRow dataRow = sheet.CreateRow(rowNum);
                string nowTime = DateTime.Now.ToLocalTime().ToString();
                dataRow.CreateCell(0).SetCellValue(nowTime);
                // Eleven values follow the time in header order: digital and analog voltage,
                // digital and analog current, X/Y/Z currents, X/Y/Z temperatures and the MCP
                // temperature.
                dataRow.CreateCell(1).SetCellValue(mtr_data.DigitalVoltage);
                dataRow.CreateCell(2).SetCellValue(mtr_data.AnalogVoltage);
                dataRow.CreateCell(3).SetCellValue(mtr_data.DigitalCurrent);
                dataRow.CreateCell(4).SetCellValue(mtr_data.AnalogCurrent);
                dataRow.CreateCell(5).SetCellValue(mtr_data.CurrentAxisX_AllPara);
                dataRow.CreateCell(6).SetCellValue(mtr_data.CurrentAxisY_AllPara);
                dataRow.CreateCell(7).SetCellValue(mtr_data.CurrentAxisZ_AllPara);
                dataRow.CreateCell(8).SetCellValue(mtr_data.TempAxisX_AllPara);
                dataRow.CreateCell(9).SetCellValue(mtr_data.TempAxisY_AllPara);
                dataRow.CreateCell(10).SetCellValue(mtr_data.TempAxisZ_AllPara);
                dataRow.CreateCell(11).SetCellValue(mtr_data.TempMCP_AllPara);
                // Opened only after the row is built. An exception before this line leaves the
                // file as it was.
                FileStream fileOut = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, System.IO.FileAccess.Write, FileShare.ReadWrite);
                fileOut.Flush();//清空缓存区
                workbook.Write(fileOut);
                workbook.Close();
                fileOut.Close();
            }
        }
    }
}
