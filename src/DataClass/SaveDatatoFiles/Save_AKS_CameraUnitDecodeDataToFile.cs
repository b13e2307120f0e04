/*
 * Appends decoded camera-unit readings as rows to an .xls workbook in
 * SaveData\DecodeData\AKS_CameraUnit under the working directory, using NPOI's HSSF (Excel 97)
 * format. The constructor only creates the base folder. The first save call creates a timestamped
 * workbook with four sheets that hold only header rows: work state, temperature, current time and
 * auxiliary data. Each save method then opens the file, reloads the whole workbook, adds one row
 * to its own sheet and writes the workbook back, all under one shared lock. When a sheet reaches
 * the Excel 97 row limit, the init flag is cleared and the row goes into a newly created file.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.IO;
using System.Windows;
using ALMENEX.DataClass.IxnoNorDevice;

namespace ALMENEX.DataClass.SaveDatatoFiles
{
    public class Save_AKS_CameraUnitDecodeDataToFile
    {
        /// <summary>
        /// Base folder built in the constructor; SaveDecodeDataFilesInit appends the per-unit
        /// subfolder and the file name to it.
        /// </summary>
        private string SaveDecodeDataFileDirPathName = null;
        /// <summary>
        /// Full path of the workbook currently being appended to; null until
        /// SaveDecodeDataFilesInit runs, and replaced each time a new file is started.
        /// </summary>
        private string SaveDecodeDataFilePathName = null;
        private readonly object saveLock = new object();

        /// <summary>
        /// Set true only after a new workbook has been written to disk; the save methods read it
        /// before taking the lock and clear it to roll over to a new file.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;

        public Save_AKS_CameraUnitDecodeDataToFile()
        {
            string currentdirectoryPath = Directory.GetCurrentDirectory();
            // The path is relative to the process working directory, so it follows any change of
            // that directory made before construction.
            SaveDecodeDataFileDirPathName = currentdirectoryPath + @"\SaveData\DecodeData";

            if (Directory.Exists(SaveDecodeDataFileDirPathName) == false)
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }


        /// <summary>
        /// Re-checks the flag under saveLock, so two threads that both saw it false before locking
        /// create only one workbook.
        /// </summary>
        private void EnsureSaveDecodeDataFilesInit()
        {
            lock (saveLock)
            {
                if (IsSaveDecodeDataFileInit == false)
                {
                    SaveDecodeDataFilesInit();
                }
            }
        }


        /// <summary>
        /// Builds the new file path, creates the AKS_CameraUnit subfolder if needed and writes a
        /// workbook whose sheets contain only header rows.
        /// </summary>
        public void SaveDecodeDataFilesInit()
        {
            // The file name is the current local time to the second, so two inits within the same
            // second produce the same path.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + @"\AKS_CameraUnit" + @"\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";

            if (Directory.Exists(SaveDecodeDataFileDirPathName + @"\AKS_CameraUnit") == false)
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + @"\AKS_CameraUnit");
            }

            // Only when no file exists at that path is a new workbook written and the flag set;
            // otherwise the flag is left unchanged.
            if (File.Exists(SaveDecodeDataFilePathName) == false)
            {
                // The sheet order here matters: when a sheet is not found by name, the save
                // methods fall back to GetSheetAt(0) through GetSheetAt(3) in this same order.
                IWorkbook workbook = new HSSFWorkbook();
                ISheet sheet = workbook.CreateSheet("相机工作状态");
                IRow row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("曝光时间");
                row.CreateCell(2).SetCellValue("增益");
                row.CreateCell(3).SetCellValue("成像模式");
                row.CreateCell(4).SetCellValue("通道号");
                // NPOI column widths are in units of 1/256 of a character width, so 18 * 256 is
                // about 18 characters.
                sheet.SetColumnWidth(0, 18 * 256);
                sheet.SetColumnWidth(1, 20 * 256);

                sheet = workbook.CreateSheet("相机温度数据");
                row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("测温点3温度");
                row.CreateCell(2).SetCellValue("测温点4温度");
                sheet.SetColumnWidth(0, 18 * 256);
                sheet.SetColumnWidth(1, 20 * 256);

                sheet = workbook.CreateSheet("相机当前时间");
                row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("当前时间");
                sheet.SetColumnWidth(0, 18 * 256);
                sheet.SetColumnWidth(1, 20 * 256);

                sheet = workbook.CreateSheet("相机辅助数据");
                row = sheet.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("辅助数据");
                sheet.SetColumnWidth(0, 18 * 256);
                // 100 * 512 is 51200 units, roughly 200 characters, which leaves room for long
                // auxiliary data text.
                sheet.SetColumnWidth(1, 100 * 512);

                // FileMode.Create truncates any existing file, but this step only runs after the
                // existence check above.
                using (var fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(fs);
                    fs.Close();
                }

                IsSaveDecodeDataFileInit = true;
            }
        }


        public void SaveWorkStateToFile(object obj)
        {
            // Fast check without the lock; EnsureSaveDecodeDataFilesInit repeats it under the
            // lock.
            if (IsSaveDecodeDataFileInit == false)
            {
                EnsureSaveDecodeDataFilesInit();
            }

            // Throws InvalidCastException if obj is not an AKS_CameraUnitData; the cast happens
            // before the lock is taken.
            AKS_CameraUnitData decodeDataFromAKSCameraUnit = (AKS_CameraUnitData)obj;
            // All four save methods and init lock saveLock, so appends from
            // different threads within this process run one at a time. Each append reads the
            // whole workbook and writes it back, so an unserialized pair could drop a row.
            lock (saveLock)
            {
                // FileShare.ReadWrite lets the write stream below open the same file while this
                // read stream is still open, because the write happens inside this using block.
                using (var fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var POIfs = new NPOI.POIFS.FileSystem.POIFSFileSystem(fs);
                    IWorkbook workbook = new HSSFWorkbook(POIfs);
                    ISheet sheet = workbook.GetSheet("相机工作状态");
                    sheet = sheet ?? workbook.GetSheetAt(0);
                    // LastRowNum is the zero-based index of the last row, which is 0 for a sheet
                    // with only a header, so the first data row goes to index 1.
                    int rowCount = sheet.LastRowNum;
                    rowCount++;
                    // EXCEL97.LastRowIndex is 65535, so once the sheet already holds row 65535,
                    // rowCount becomes 65536 and the row is written to a new file.
                    if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        IsSaveDecodeDataFileInit = false;
                        // The recursive call re-enters saveLock, which a Monitor-based lock allows
                        // for the same thread. It finds the flag false, creates a new workbook and
                        // appends there, while this method's read stream stays open until it
                        // returns.
                        SaveWorkStateToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowCount);
                    // The receipt time is stored as text in the current culture's date format, not
                    // as an Excel date value.
                    row.CreateCell(0).SetCellValue(DateTime.Now.ToLocalTime().ToString());
                    row.CreateCell(1).SetCellValue(decodeDataFromAKSCameraUnit.ExposureTime_GetWorkState);
                    row.CreateCell(2).SetCellValue(decodeDataFromAKSCameraUnit.Gain_GetWorkState);
                    row.CreateCell(3).SetCellValue(decodeDataFromAKSCameraUnit.ImageMode_GetWorkState);
                    row.CreateCell(4).SetCellValue(decodeDataFromAKSCameraUnit.ChannelNumber_GetWorkState);

                    // FileMode.Open does not truncate, so the reloaded workbook, holding every
                    // previous row plus the new one, is written from the start of the existing
                    // file.
                    using (var fswr = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fswr.Flush();
                        workbook.Write(fswr);
                        workbook.Close();
                        fswr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same read, append and rewrite cycle as SaveWorkStateToFile, writing the two
        /// measure-point temperatures to the second sheet.
        /// </summary>
        public void SaveTemperatureDataToFile(object obj)
        {
            if (IsSaveDecodeDataFileInit == false)
            {
                EnsureSaveDecodeDataFilesInit();
            }

            AKS_CameraUnitData decodeDataFromAKSCameraUnit = (AKS_CameraUnitData)obj;
            lock (saveLock)
            {
                using (var fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var POIfs = new NPOI.POIFS.FileSystem.POIFSFileSystem(fs);
                    IWorkbook workbook = new HSSFWorkbook(POIfs);
                    ISheet sheet = workbook.GetSheet("相机温度数据");
                    // Index 1 matches the second sheet created in SaveDecodeDataFilesInit.
                    sheet = sheet ?? workbook.GetSheetAt(1);
                    int rowCount = sheet.LastRowNum;
                    rowCount++;
                    if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        IsSaveDecodeDataFileInit = false;
                        SaveTemperatureDataToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowCount);
                    row.CreateCell(0).SetCellValue(DateTime.Now.ToLocalTime().ToString());
                    row.CreateCell(1).SetCellValue(decodeDataFromAKSCameraUnit.MeasurePoint3_GetTemperature);
                    row.CreateCell(2).SetCellValue(decodeDataFromAKSCameraUnit.MeasurePoint4_GetTemperature);

                    using (var fswr = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fswr.Flush();
                        workbook.Write(fswr);
                        workbook.Close();
                        fswr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same cycle, writing the camera-reported current time to the third sheet beside
        /// the receipt time.
        /// </summary>
        public void SaveCurrentTimeToFile(object obj)
        {
            if (IsSaveDecodeDataFileInit == false)
            {
                EnsureSaveDecodeDataFilesInit();
            }

            AKS_CameraUnitData decodeDataFromAKSCameraUnit = (AKS_CameraUnitData)obj;
            lock (saveLock)
            {
                using (var fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var POIfs = new NPOI.POIFS.FileSystem.POIFSFileSystem(fs);
                    IWorkbook workbook = new HSSFWorkbook(POIfs);
                    ISheet sheet = workbook.GetSheet("相机当前时间");
                    // Index 2 matches the third sheet created in SaveDecodeDataFilesInit.
                    sheet = sheet ?? workbook.GetSheetAt(2);
                    int rowCount = sheet.LastRowNum;
                    rowCount++;
                    if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        IsSaveDecodeDataFileInit = false;
                        SaveCurrentTimeToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowCount);
                    row.CreateCell(0).SetCellValue(DateTime.Now.ToLocalTime().ToString());
                    row.CreateCell(1).SetCellValue(decodeDataFromAKSCameraUnit.CurrentTime_GetCurrentTime);

                    using (var fswr = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fswr.Flush();
                        workbook.Write(fswr);
                        workbook.Close();
                        fswr.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same cycle, writing the auxiliary data content to the fourth sheet, whose wide
        /// second column is set in SaveDecodeDataFilesInit.
        /// </summary>
        public void SaveAuxiliaryDataToFile(object obj)
        {
            if (IsSaveDecodeDataFileInit == false)
            {
                EnsureSaveDecodeDataFilesInit();
            }

            AKS_CameraUnitData decodeDataFromAKSCameraUnit = (AKS_CameraUnitData)obj;
            lock (saveLock)
            {
                using (var fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var POIfs = new NPOI.POIFS.FileSystem.POIFSFileSystem(fs);
                    IWorkbook workbook = new HSSFWorkbook(POIfs);
                    ISheet sheet = workbook.GetSheet("相机辅助数据");
                    // Index 3 matches the fourth sheet created in SaveDecodeDataFilesInit.
                    sheet = sheet ?? workbook.GetSheetAt(3);
                    int rowCount = sheet.LastRowNum;
                    rowCount++;
                    if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        IsSaveDecodeDataFileInit = false;
                        SaveAuxiliaryDataToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowCount);
                    row.CreateCell(0).SetCellValue(DateTime.Now.ToLocalTime().ToString());
                    row.CreateCell(1).SetCellValue(decodeDataFromAKSCameraUnit.InjectAuxiliaryDataContent);

                    using (var fswr = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    {
                        fswr.Flush();
                        workbook.Write(fswr);
                        workbook.Close();
                        fswr.Close();
                    }
                }
            }
        }
    }
}
