/*
 * Logs decoded OBC telemetry to an Excel 97 (.xls) workbook through NPOI, with one sheet per
 * quantity and one timestamped row per save. The constructor makes the base folder. The first save
 * of any kind calls SaveOBCDecodeDataFilesInit, which names a new workbook after the current
 * second and writes header rows to seven sheets. Each Save method then reopens that file, finds
 * its sheet, appends a row after the last one, and writes the whole workbook back. All saves share
 * the init flag and the current file path. When any sheet reaches the .xls row limit, the flag is
 * cleared and the same save is retried in a fresh file.
 */
namespace ALMENEX.DataClass
{
    /// <summary>
    /// Each instance has its own lock object and current file, so saves made through different
    /// instances are not serialized against each other.
    /// </summary>
    public class SaveOBCDecodeDataToFile
    {						
        /// <summary>
        /// Computed once from the process's current working directory at construction, so later
        /// changes of the working directory do not move it.
        /// </summary>
        private string SaveDecodeDataFileDirPathName;

        /// <summary>
        /// Full path of the workbook that saves append to; null until the first init and replaced
        /// by every later init.
        /// </summary>
        private string SaveOBCDecodeDataFilePathName;

        /// <summary>
        /// Becomes true only after the header workbook has been written. The save methods test it
        /// under the lock to run init lazily, and a full sheet sets it back to false so the next
        /// init starts a new file.
        /// </summary>
        public bool IsSaveOBCDecodeDataFileInit = false;
        /// <summary>
        /// Guards both the lazy init and each read-append-write cycle. A C# lock can be re-entered
        /// by the thread that holds it, so the retry after a full sheet can call back into a save
        /// method while the lock is still held.
        /// </summary>
        private readonly object saveLock = new object();

        public SaveOBCDecodeDataToFile()
        {
            // The folder is built by string concatenation with backslash separators, giving the
            // working directory followed by SaveData\DecodeData.
            string tempPathName = System.IO.Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = tempPathName + @"\SaveData\DecodeData";
            // CreateDirectory also makes any missing parent folders, so SaveData does not need to
            // exist beforehand.
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName))
            {//如果文件夹不存在则新建文件夹  
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void SaveOBCDecodeDataFilesInit()
        {
            // The name has one-second resolution, so two inits within the same second produce the
            // same path. In that case the File.Exists check below skips creation and the flag
            // stays false.
            SaveOBCDecodeDataFilePathName = SaveDecodeDataFileDirPathName + @"\OBC\" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            // The OBC subfolder is made here rather than in the constructor, so it appears only
            // once init runs.
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName + @"\OBC"))
            {//如果文件夹不存在则新建文件夹  
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName + @"\OBC");
            }
            if(!System.IO.File.Exists(SaveOBCDecodeDataFilePathName))
            {
                // HSSFWorkbook is NPOI's in-memory model of the binary .xls format, which limits
                // each sheet to 65536 rows; the save methods check against that limit.
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook();
                /************* 运行时间 ***************/
                NPOI.SS.UserModel.ISheet sheet0 = wk.CreateSheet("运行时间");
                // Sheets are created in a fixed order, from run time at index 0 through solar
                // deploy state at index 6. The save methods fall back to these indexes when a
                // lookup by name fails, so any reordering here must be matched there.
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("OBC运行时间");
                // SetColumnWidth counts in 1/256 of a character width, so 18 * 256 makes the
                // receive-time column about 18 characters wide.
                sheet0.SetColumnWidth(0, 18 * 256);
                sheet0.SetColumnWidth(1, 20 * 256);

                /*************** RTC时间 ***************/
                NPOI.SS.UserModel.ISheet sheet1 = wk.CreateSheet("RTC时间");
                row = sheet1.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("RTC时间");
                sheet1.SetColumnWidth(0, 18 * 256);
                sheet1.SetColumnWidth(1, 30 * 256);

                 /**************** 功耗 ******************/
                NPOI.SS.UserModel.ISheet sheet2 = wk.CreateSheet("功耗");
                row = sheet2.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("功耗");
                // Only the time column is sized on this sheet; the value column keeps the default
                // width.
                sheet2.SetColumnWidth(0, 18 * 256);


                /*************** 温度 ******************/
                NPOI.SS.UserModel.ISheet sheet3 = wk.CreateSheet("温度");
                row = sheet3.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("温度");
                sheet3.SetColumnWidth(0, 18*256);

                /*************** 软件版本 ***************/
                NPOI.SS.UserModel.ISheet sheet4 = wk.CreateSheet("软件版本");
                row = sheet4.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("软件版本");
                sheet4.SetColumnWidth(0, 18 * 256);
                sheet4.SetColumnWidth(1, 40 * 256);

                /***************** 重启次数 ****************/
                NPOI.SS.UserModel.ISheet sheet5 = wk.CreateSheet("重启次数");
                row = sheet5.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("重启次数");
                sheet5.SetColumnWidth(0, 18*256);


                /********************* 帆板展开状态 *****************/
                NPOI.SS.UserModel.ISheet sheet6 = wk.CreateSheet("帆板展开状态");
                row = sheet6.CreateRow(0);
                row.CreateCell(0).SetCellValue("W0");
                row.CreateCell(1).SetCellValue("W1");
                sheet6.SetColumnWidth(0, 18 * 256);

                // FileMode.Create makes the file, or truncates one already there, and the whole
                // header workbook is serialized in the single Write call.
                System.IO.FileStream fs = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                wk.Write(fs);
                fs.Close();
                // The flag is set only after the header file is on disk. If any step above throws,
                // it stays false and the next save runs init again.
                IsSaveOBCDecodeDataFileInit = true;
            }
        }

        /// <summary>
        /// Appends one row to the run-time sheet, with the receive time in column 0 and
        /// OBCData.RunTime in column 1. The object parameter fits the ParameterizedThreadStart and
        /// WaitCallback delegate shape; it is cast to OBCData after init, so any other type throws
        /// InvalidCastException.
        /// </summary>
        public void SaveRunTimeToFile(object obj)
        {
            lock (saveLock)
            {
                // Init runs in its own lock section, which ends before the append section below
                // begins.
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            OBCData saveData = (OBCData)obj;
            // All saves through this object, and their lazy init, lock one private object. Their
            // read, append and write-back cycles on the one file therefore do not overlap.
            lock (saveLock)
            {
                // FileShare.ReadWrite on this read handle is what lets the write handle below open
                // the same file while this one is still open.
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                // POIFSFileSystem parses the OLE2 container of the .xls, and the workbook is built
                // from it in memory. Edits below change nothing on disk until Write.
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                // The sheet is found by the name given at init; if no sheet has that name, the
                // sheet at creation index 0 is used instead.
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("运行时间") ?? wk.GetSheetAt(0);
                // LastRowNum is the zero-based index of the last row. With only the header row it
                // is 0, so the first data row lands at index 1.
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                // EXCEL97.LastRowIndex is 65535 for the .xls format. For example, when LastRowNum
                // is 65535, rowNum becomes 65536, the test is true, and the record goes to a new
                // file instead.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    // Clearing the flag makes the recursive call run init, which creates a new
                    // timestamped workbook with empty sheets. That workbook becomes the file for
                    // every save kind, not only this one.
                    IsSaveOBCDecodeDataFileInit = false;
                    SaveRunTimeToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                // DateTime.Now is already local time, so ToLocalTime leaves it unchanged. ToString
                // uses the current culture's format, so the text differs between machine settings.
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                // The cell type stored depends on which SetCellValue overload the type of RunTime
                // selects.
                row.CreateCell(1).SetCellValue(saveData.RunTime);
                // The write handle opens the existing file without truncating it. Write then
                // serializes the whole in-memory workbook, including the new row, from the start
                // of the stream.
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                // The workbook object is discarded here, and a fresh copy is loaded from disk on
                // the next save.
                wk.Close();
                FileStreamOUT.Close();
            }
        }

        /// <summary>
        /// Follows the same cycle as SaveRunTimeToFile, but for the RTC time sheet (fallback index
        /// 1) and OBCData.RTCTime.
        /// </summary>
        public void SaveRTCTTimeFile(object obj) 
        {
            lock (saveLock)
            {
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            OBCData saveData = (OBCData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("RTC时间") ?? wk.GetSheetAt(1);
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                // A full RTC sheet starts a new file for all sheets, exactly as in the run-time
                // save.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSaveOBCDecodeDataFileInit = false;
                    SaveRTCTTimeFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                row.CreateCell(1).SetCellValue(saveData.RTCTime);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }
        /// <summary>
        /// Follows the same cycle for the power consumption sheet (fallback index 2), writing
        /// OBCData.Power.
        /// </summary>
        public void SavePowerInfoToFile(object obj) 
        {
            lock (saveLock)
            {
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            OBCData saveData = (OBCData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("功耗") ?? wk.GetSheetAt(2);
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                // Each sheet is checked on its own. Whichever sheet fills first moves every later
                // save to a new file, leaving the other sheets of the old file partly filled.
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSaveOBCDecodeDataFileInit = false;
                    SavePowerInfoToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                row.CreateCell(1).SetCellValue(saveData.Power);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }   
        /// <summary>
        /// Follows the same cycle for the temperature sheet, writing OBCData.Temperature.
        /// </summary>
        public void SaveTemperatureToFile(object obj) 
        {
            lock (saveLock)
            {
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            OBCData saveData = (OBCData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                // The fallback index 3 must match the creation order in
                // SaveOBCDecodeDataFilesInit, where temperature is the fourth sheet.
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("温度") ?? wk.GetSheetAt(3);
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSaveOBCDecodeDataFileInit = false;
                    SaveTemperatureToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                row.CreateCell(1).SetCellValue(saveData.Temperature);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }
        /// <summary>
        /// Follows the same cycle for the software version sheet (fallback index 4), writing
        /// OBCData.SoftwareVersion.
        /// </summary>
        public void SaveSoftwareVersionToFile(object obj) 
        {
            lock (saveLock)
            {
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            // The cast happens between the two lock sections, so a wrong argument type fails
            // before the file is opened, though init has already run.
            OBCData saveData = (OBCData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("软件版本") ?? wk.GetSheetAt(4);
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSaveOBCDecodeDataFileInit = false;
                    SaveSoftwareVersionToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                row.CreateCell(1).SetCellValue(saveData.SoftwareVersion);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }
        /// <summary>
        /// Follows the same cycle for the restart count sheet (fallback index 5), writing
        /// OBCData.RestartNumber.
        /// </summary>
        public void SaveRstartNumberToFile(object obj) 
        {
            lock (saveLock)
            {
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            OBCData saveData = (OBCData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("重启次数") ?? wk.GetSheetAt(5);
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSaveOBCDecodeDataFileInit = false;
                    SaveRstartNumberToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                row.CreateCell(1).SetCellValue(saveData.RestartNumber);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }
        /// <summary>
        /// Follows the same cycle for the solar deploy state sheet, the last one created (fallback
        /// index 6).
        /// </summary>
        public void SaveSolarDeployStateToFile(object obj) 
        {
            lock (saveLock)
            {
                if (!IsSaveOBCDecodeDataFileInit)
                {
                    SaveOBCDecodeDataFilesInit();
                }
            }
            OBCData saveData = (OBCData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("帆板展开状态") ?? wk.GetSheetAt(6);
                int rowNum = sheet0.LastRowNum;
                rowNum++;
                if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSaveOBCDecodeDataFileInit = false;
                    SaveSolarDeployStateToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(rowNum);
                string DateTime;
                DateTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(DateTime);
                // Column 1 is the only value column written, matching the two header cells created
                // at init.
                row.CreateCell(1).SetCellValue(saveData.SolarDeployState);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SaveOBCDecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }
    }
}
