/*
 * Records decoded sun sensor telemetry into an Excel 97-2003 workbook, one row per call holding
 * the receive time, the two sun angle coordinates and the error code. The workbook is created
 * lazily under SaveData\DecodeData\Sunsensor beneath the working directory. Each save reopens the
 * file, appends a row and rewrites it, switching to a new timestamped file when the sheet reaches
 * the 65,536-row limit.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;
using System.Windows;
using ALMENEX.DataClass.ADCS;

namespace ALMENEX.DataClass.SaveDatatoFiles
{
    public class SaveSunSensorDecodeDataToFile
    {
        private string SaveDecodeDataFileDirPathName;
        private string SaveDecodeDataFilePathName;

        public bool IsSaveDecodeDataFileInit = false;
        private readonly object saveLock = new object();
        public SaveSunSensorDecodeDataToFile()
        {
            string ExePath = Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = ExePath + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }
        public void SaveSunSensorDecodeDataFilesInit()
        {
            // The file is timestamped to the second, like the receiver log, but sits in its own
            // Sunsensor subfolder.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\Sunsensor\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\Sunsensor"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\Sunsensor");
            }
            if (!System.IO.File.Exists(SaveDecodeDataFilePathName))
            {
                //创建Excel文件的对象
                IWorkbook workbook = new HSSFWorkbook();
                //添加一个sheet
                ISheet sheet1 = workbook.CreateSheet("遥测数据");
                //给sheet1添加第一行的头部标题
                IRow row1 = sheet1.CreateRow(0);
                //添加首行字符串
                row1.CreateCell(0).SetCellValue("接收时间");
                row1.CreateCell(1).SetCellValue("太阳角坐标α");
                row1.CreateCell(2).SetCellValue("太阳角坐标β");
                row1.CreateCell(3).SetCellValue("错误解算码");
                // Column 0 holds the receive time and column 1 the α coordinate. Widths are in
                // units of 1/256 of a character, so these are about 18 and 20 characters.
                sheet1.SetColumnWidth(0, 18 * 256);
                sheet1.SetColumnWidth(1, 20 * 256);
                //向excel中写入数据并保存
                FileStream fileStream = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                workbook.Write(fileStream);
                fileStream.Close();

                IsSaveDecodeDataFileInit = true;
            }

        }
        /// <summary>
        /// Unlike the receiver logger, init, the cast and the file update all run inside a single
        /// saveLock block. obj must be a SunSensorData, or the cast throws InvalidCastException.
        /// </summary>
        public void SaveSunsensorTelemetryToFile(object obj)
        {
            lock (saveLock)
            {
            if (!IsSaveDecodeDataFileInit)
            {
                SaveSunSensorDecodeDataFilesInit();
            }

            SunSensorData data = (SunSensorData)obj;

            lock (SaveDecodeDataFilePathName)
            {
                FileStream Readfs = new FileStream(SaveDecodeDataFilePathName,
                                                       FileMode.Open, FileAccess.Read
                                                       , FileShare.ReadWrite);
                POIFSFileSystem Readfile = new POIFSFileSystem(Readfs);
                IWorkbook workbook = new HSSFWorkbook(Readfile);

                ISheet sheet1 = workbook.GetSheet("遥测数据") ?? workbook.GetSheetAt(0);
                // LastRowNum is 0 when only the header exists, so data rows start at index 1.
                int rowNumber = sheet1.LastRowNum;
                rowNumber++;
                // EXCEL97 LastRowIndex is 65535, so a sheet already holding rows 0 to 65535
                // triggers rollover. The recursive call re-enters the locks on the same thread,
                // runs init for a new path and saves this record there.
                if (rowNumber > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    Readfs.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveSunsensorTelemetryToFile(obj);
                    return;
                }
                IRow newRow = sheet1.CreateRow(rowNumber);
                string time;
                // DateTime.Now is already local, so this is the local time in the current
                // culture's default format.
                time = DateTime.Now.ToLocalTime().ToString();
                newRow.CreateCell(0).SetCellValue(time);
                newRow.CreateCell(1).SetCellValue(data.SunAngelArf);
                newRow.CreateCell(2).SetCellValue(data.SunAngelBet);
                newRow.CreateCell(3).SetCellValue(data.ErrorCode);

                // The whole workbook, old rows plus the new one, is written from the start of the
                // existing file, and then the workbook and stream are closed.
                FileStream fileStream = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fileStream.Flush();
                workbook.Write(fileStream);
                workbook.Close();
                fileStream.Close();
            }
            }
        }
    }
}
