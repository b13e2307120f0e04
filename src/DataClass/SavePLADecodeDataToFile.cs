/*
 * Logs decoded PLA telemetry to an .xls workbook through NPOI. It uses the same lazy-init, append
 * and rollover cycle as the OBC logger, but with its own folder, file and lock. The first save
 * creates a workbook named after the current second under the PLA subfolder, with header rows on
 * five sheets. Each save method reopens that file, finds its sheet by name or by creation index,
 * appends one timestamped row after the last row, and writes the whole workbook back. When a sheet
 * passes the .xls row limit, the init flag is cleared and that save reruns against a new file.
 */
namespace ALMENEX.DataClass
{
    /// <summary>
    /// Each instance has its own lock and current file path, so separate instances are not
    /// serialized against each other.
    /// </summary>
    public class SavePLADecodeDataToFile
    {
        /// <summary>
        /// Set once by the constructor from the current working directory.
        /// </summary>
        private string SaveDecodeDataFileDirPathName;

        /// <summary>
        /// Path of the current workbook; null until the first init and replaced at each rollover.
        /// </summary>
        private string SavePLADecodeDataFilePathName;

        /// <summary>
        /// True once the header workbook exists on disk; cleared when a sheet fills, so the next
        /// save creates a new file.
        /// </summary>
        public bool IsSavePLADecodeDataFileInit = false;
        /// <summary>
        /// Guards the lazy init and every read-append-write cycle. Because it can be re-entered by
        /// the thread holding it, the rollover retry can call back in while it is held.
        /// </summary>
        private readonly object saveLock = new object();

        public SavePLADecodeDataToFile()
        {
            string tempPathName = System.IO.Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = tempPathName + @"\SaveData\DecodeData";
            // CreateDirectory also creates missing parents, so SaveData is made along with
            // DecodeData.
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName))
            {//如果文件夹不存在则新建文件夹  
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void SavePLADecodeDataFilesInit()
        {
            // The name has one-second resolution. If a file with this name already exists, the
            // block below is skipped and the flag stays false.
            SavePLADecodeDataFilePathName = SaveDecodeDataFileDirPathName + @"\PLA\" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            if (!System.IO.Directory.Exists(SaveDecodeDataFileDirPathName + @"\PLA"))
            {//如果文件夹不存在则新建文件夹  
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName + @"\PLA");
            }
            if (!System.IO.File.Exists(SavePLADecodeDataFilePathName))
            {
                // Sheets are created in the order run time (0), system time (1), received command
                // count (2), software version (3), remaining storage (4). The save methods use
                // these indexes when a lookup by name fails.
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook();
                /************* 运行时间 ***************/
                NPOI.SS.UserModel.ISheet sheet0 = wk.CreateSheet("运行时间");
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("EPS运行时间");
                sheet0.SetColumnWidth(0, 18 * 256);
                sheet0.SetColumnWidth(1, 20 * 256);

                /*************** 系统时间 ***************/
                NPOI.SS.UserModel.ISheet sheet1 = wk.CreateSheet("系统时间");
                row = sheet1.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("系统时间");
                sheet1.SetColumnWidth(0, 18 * 256);

                /**************** 接收到的指令数 ******************/
                NPOI.SS.UserModel.ISheet sheet2 = wk.CreateSheet("接收到的指令数");
                row = sheet2.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("接收指令数");
                sheet2.SetColumnWidth(0, 18 * 256);


                /**************** 软件版本 ******************/
                NPOI.SS.UserModel.ISheet sheet3 = wk.CreateSheet("软件版本");
                row = sheet3.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("软件版本");
                sheet3.SetColumnWidth(0, 18 * 256);

                /*************** 存储空间剩余大小 ******************/
                NPOI.SS.UserModel.ISheet sheet4 = wk.CreateSheet("存储空间剩余大小");
                // Remaining storage is the one sheet with two value columns: Nand Flash in column
                // 1 and TF Card in column 2, both filled by SavePLARemainSizeToFile.
                row = sheet4.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("Nand Flash");
                row.CreateCell(2).SetCellValue("TF Card");
                // NPOI widths count 1/256 of a character, so each of these three columns is about
                // 18 characters wide.
                sheet4.SetColumnWidth(0, 18 * 256);
                sheet4.SetColumnWidth(1, 18 * 256);
                sheet4.SetColumnWidth(2, 18 * 256);
                // The header workbook is written in one call; the flag is set only after that
                // succeeds.
                System.IO.FileStream fs = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                wk.Write(fs);
                fs.Close();
                IsSavePLADecodeDataFileInit = true;
            }
        }
        /// <summary>
        /// Appends the receive time and PLAData.RunTime to the run-time sheet. The object parameter
        /// is cast to PLAData after init, so any other type throws InvalidCastException.
        /// </summary>
        public void SavePLARunTimeToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSavePLADecodeDataFileInit)
                {
                    SavePLADecodeDataFilesInit();
                }
            }
            PLAData saveData = (PLAData)obj;
            // All saves through this object, and their lazy init, lock one private object, so
            // their read, append and write-back cycles do not overlap.
            lock (saveLock)
            {
                // The read handle shares ReadWrite so that the write handle further down can open
                // the file while this one is still open.
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("运行时间") ?? wk.GetSheetAt(0);
                // NumRstic is the index for the new row: LastRowNum plus one, so 1 when only the
                // header row exists.
                int NumRstic = sheet0.LastRowNum;
                NumRstic++;
                // LastRowIndex for EXCEL97 is 65535. A sheet whose last row is 65535 gives 65536
                // here, which triggers a new file.
                if (NumRstic > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSavePLADecodeDataFileInit = false;
                    // Because the flag is now false, the retry runs init and appends at row 1 of
                    // the new file's empty sheet. The lock is re-entered on the same thread.
                    SavePLARunTimeToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(NumRstic);
                string tempdataTime;
                // Now is already local, so ToLocalTime changes nothing; the string follows the
                // current culture's format.
                tempdataTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(tempdataTime);
                row.CreateCell(1).SetCellValue(saveData.RunTime);
                // The file is opened without truncation. Write serializes the whole in-memory
                // workbook, new row included, from the start of the file.
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }

        /// <summary>
        /// Follows the same cycle for the system time sheet (fallback index 1), writing
        /// PLAData.SystemTime.
        /// </summary>
        public void SavePLASystemTimeToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSavePLADecodeDataFileInit)
                {
                    SavePLADecodeDataFilesInit();
                }
            }
            PLAData saveData = (PLAData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("系统时间") ?? wk.GetSheetAt(1);
                int NumRstic = sheet0.LastRowNum;
                NumRstic++;
                if (NumRstic > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSavePLADecodeDataFileInit = false;
                    SavePLASystemTimeToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(NumRstic);
                string tempdataTime;
                tempdataTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(tempdataTime);
                row.CreateCell(1).SetCellValue(saveData.SystemTime);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }

        /// <summary>
        /// Follows the same cycle for the received command count sheet (fallback index 2), writing
        /// PLAData.ReceiveComandNumber.
        /// </summary>
        public void SavePLAReceiveCommandToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSavePLADecodeDataFileInit)
                {
                    SavePLADecodeDataFilesInit();
                }
            }
            PLAData saveData = (PLAData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("接收到的指令数") ?? wk.GetSheetAt(2);
                int NumRstic = sheet0.LastRowNum;
                NumRstic++;
                if (NumRstic > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSavePLADecodeDataFileInit = false;
                    SavePLAReceiveCommandToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(NumRstic);
                string tempdataTime;
                tempdataTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(tempdataTime);
                row.CreateCell(1).SetCellValue(saveData.ReceiveComandNumber);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }

        /// <summary>
        /// Follows the same cycle for the software version sheet (fallback index 3), writing
        /// PLAData.SoftwareVersion.
        /// </summary>
        public void SavePLASoftwareVersionToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSavePLADecodeDataFileInit)
                {
                    SavePLADecodeDataFilesInit();
                }
            }
            PLAData saveData = (PLAData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("软件版本") ?? wk.GetSheetAt(3);
                int NumRstic = sheet0.LastRowNum;
                NumRstic++;
                if (NumRstic > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSavePLADecodeDataFileInit = false;
                    SavePLASoftwareVersionToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(NumRstic);
                string tempdataTime;
                tempdataTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(tempdataTime);
                row.CreateCell(1).SetCellValue(saveData.SoftwareVersion);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }

        /// <summary>
        /// Follows the same cycle for the remaining storage sheet (fallback index 4), but writes
        /// two values in one row.
        /// </summary>
        public void SavePLARemainSizeToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSavePLADecodeDataFileInit)
                {
                    SavePLADecodeDataFilesInit();
                }
            }
            PLAData saveData = (PLAData)obj;
            lock (saveLock)
            {
                System.IO.FileStream FileStreamIN = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                NPOI.POIFS.FileSystem.POIFSFileSystem pFileIN = new NPOI.POIFS.FileSystem.POIFSFileSystem(FileStreamIN);
                NPOI.SS.UserModel.IWorkbook wk = new NPOI.HSSF.UserModel.HSSFWorkbook(pFileIN);
                NPOI.SS.UserModel.ISheet sheet0 = wk.GetSheet("存储空间剩余大小") ?? wk.GetSheetAt(4);
                int NumRstic = sheet0.LastRowNum;
                NumRstic++;
                // A full storage sheet moves all PLA saves to a new file, not only this one.
                if (NumRstic > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    FileStreamIN.Close();
                    IsSavePLADecodeDataFileInit = false;
                    SavePLARemainSizeToFile(obj);
                    return;
                }
                NPOI.SS.UserModel.IRow row = sheet0.CreateRow(NumRstic);
                string tempdataTime;
                tempdataTime = System.DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(tempdataTime);
                // Both sizes are read from the same PLAData object, so the two value columns of a
                // row come from one record.
                row.CreateCell(1).SetCellValue(saveData.RemainSizeNandflash);
                row.CreateCell(2).SetCellValue(saveData.RemainSizeTFCard);
                System.IO.FileStream FileStreamOUT = new System.IO.FileStream(SavePLADecodeDataFilePathName, System.IO.FileMode.Open,
                   System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                FileStreamOUT.Flush();
                wk.Write(FileStreamOUT);
                wk.Close();
                FileStreamOUT.Close();
            }
        }
    }
}
