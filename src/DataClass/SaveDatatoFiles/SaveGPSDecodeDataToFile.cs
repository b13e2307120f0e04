/*
 * Appends each decoded GPS record as one row of an .xls workbook under SaveData\DecodeData\GPS in
 * the working directory, using NPOI. The first save calls the init method, which picks a file name
 * from the current second, writes a workbook holding only the header row and sets the init flag.
 * Each save then loads the whole workbook from disk, adds a row after the last one and writes the
 * workbook back. Init and append share one private lock per instance. When the sheet reaches the
 * .xls row limit, the flag is cleared and the record goes to a new file.
 */
using System;
using NPOI.HSSF.UserModel;
using System.IO;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using NPOI.SS.UserModel;
using NPOI.POIFS.FileSystem;
using ALMENEX.DataClass.ADCS;

namespace ALMENEX.DataClass.SaveDatatoFiles
{
    public class SaveGPSDecodeDataToFile
    {
        /// <summary>
        /// Fixed at construction from the working directory at that moment, so later changes of the
        /// working directory do not move it.
        /// </summary>
        private string SaveDecodeDataFileDirPathName;      // 用于存储遥测数据解码文件存储目录
        private string SaveDecodeDataFilePathName;      // 用于存储数据解码文件路径和文件名（包含扩展名）

        /// <summary>
        /// While this is false, the next save runs init first and so starts a new, timestamped
        /// file.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;
        private readonly object saveLock = new object();

        public SaveGPSDecodeDataToFile()
        {
            string CurrentPath = Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = CurrentPath + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))     // 文件存储目录不存在在则创建目录
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void SaveDecodeDataFilesInit()
        {
            // The name has one-second resolution, so two inits within the same second produce the
            // same path and the File.Exists check below then finds it present.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\GPS\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";

            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\GPS"))     // 文件存储目录不存在在则创建目录
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\GPS");
            }

            if (!File.Exists(SaveDecodeDataFilePathName))   // 文件不存在，则创建
            {
                HSSFWorkbook WorkbookGPSDecodeData = new HSSFWorkbook();
                // The save method looks this sheet up by this exact name and falls back to the
                // first sheet if the name differs.
                ISheet SheetGPSDecodeData = WorkbookGPSDecodeData.CreateSheet("GPS数据");

                // Row 0 holds the 18 headers, so data rows start at index 1.
                IRow rowTitleForSheet0 = SheetGPSDecodeData.CreateRow(0);
                rowTitleForSheet0.CreateCell(0).SetCellValue("接收时间");
                rowTitleForSheet0.CreateCell(1).SetCellValue("时间有效标志");
                rowTitleForSheet0.CreateCell(2).SetCellValue("星期数");
                rowTitleForSheet0.CreateCell(3).SetCellValue("周内秒");
                rowTitleForSheet0.CreateCell(4).SetCellValue("卫星数");
                rowTitleForSheet0.CreateCell(5).SetCellValue("PDOP");
                rowTitleForSheet0.CreateCell(6).SetCellValue("位置X");
                rowTitleForSheet0.CreateCell(7).SetCellValue("位置Y");
                rowTitleForSheet0.CreateCell(8).SetCellValue("位置Z");
                rowTitleForSheet0.CreateCell(9).SetCellValue("速度X");
                rowTitleForSheet0.CreateCell(10).SetCellValue("速度Y");
                rowTitleForSheet0.CreateCell(11).SetCellValue("速度Z");
                rowTitleForSheet0.CreateCell(12).SetCellValue("解的状态-定位");
                rowTitleForSheet0.CreateCell(13).SetCellValue("解的状态-速度");
                rowTitleForSheet0.CreateCell(14).SetCellValue("GPS钟差");
                rowTitleForSheet0.CreateCell(15).SetCellValue("GPS钟漂");
                rowTitleForSheet0.CreateCell(16).SetCellValue("BDS钟差");
                rowTitleForSheet0.CreateCell(17).SetCellValue("BDS钟漂");

                // Widths are in 1/256 of a character, so 18 * 256 = 4608 makes a column about 18
                // characters wide; only columns 0 to 9 are set, and the rest keep the default
                // width.
                SheetGPSDecodeData.SetColumnWidth(0, 18 * 256);
                SheetGPSDecodeData.SetColumnWidth(1, 20 * 256);
                SheetGPSDecodeData.SetColumnWidth(2, 20 * 256);
                SheetGPSDecodeData.SetColumnWidth(3, 20 * 256);
                SheetGPSDecodeData.SetColumnWidth(4, 20 * 256);
                SheetGPSDecodeData.SetColumnWidth(5, 20 * 256);
                SheetGPSDecodeData.SetColumnWidth(6, 20 * 256);
                SheetGPSDecodeData.SetColumnWidth(7, 30 * 256);
                SheetGPSDecodeData.SetColumnWidth(8, 30 * 256);
                SheetGPSDecodeData.SetColumnWidth(9, 30 * 256);

                FileStream fsWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                WorkbookGPSDecodeData.Write(fsWrite);
                fsWrite.Close();
                // The flag is set only after the file is written, so an exception while writing
                // leaves it false and the next save tries init again.
                IsSaveDecodeDataFileInit = true;
            }
        }

        /// <summary>
        /// obj must be a GPSData, because the cast below throws InvalidCastException for any other
        /// type.
        /// </summary>
        public void SaveTelemetryDataToFile(object obj)
        {
            // Init runs under the same lock as the append, so two threads that both see the flag
            // as false do not each create a file.
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    SaveDecodeDataFilesInit();
                }
            }
            GPSData gpsdata1 = (GPSData)obj;
            // The lock uses a private object as its monitor. The save and init serialize on it, so
            // the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//创建文件流对象
                POIFSFileSystem fileSystem = new POIFSFileSystem(fs);//创建文件管理器
                IWorkbook DecodeData = new HSSFWorkbook(fileSystem);//文件管理器创建工作簿对象
                ISheet sheetGPSData = DecodeData.GetSheet("GPS数据");//获取指定名称的工作表
                if (sheetGPSData == null)
                {
                    sheetGPSData = DecodeData.GetSheetAt(0);
                }

                // LastRowNum is the zero-based index of the last row: after the header and two
                // data rows it is 2, so the new row gets index 3.
                int rownum = sheetGPSData.LastRowNum;
                rownum++;
                // EXCEL97.LastRowIndex is 65535, the last row of an .xls sheet; once row 65535 is
                // filled, rownum becomes 65536 and this branch starts a new file.
                if (rownum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs.Close();
                    IsSaveDecodeDataFileInit = false;
                    // This thread still holds saveLock here, and C# locks are re-entrant for the
                    // owning thread, so the call passes both locks, creates a new file through
                    // init and writes the row there.
                    SaveTelemetryDataToFile(obj);
                    return;
                }
                IRow row0 = sheetGPSData.CreateRow(rownum);

                // DateTime.Now is already local, so the cell gets the current local time as text
                // in the current culture's default format.
                string time = DateTime.Now.ToLocalTime().ToString();
                row0.CreateCell(0).SetCellValue(time);
                row0.CreateCell(1).SetCellValue(gpsdata1.TimeValidFlag);
                // The casts select the double overload of SetCellValue, so these cells are stored
                // as numbers.
                row0.CreateCell(2).SetCellValue((double)gpsdata1.WeekNum);
                row0.CreateCell(3).SetCellValue(gpsdata1.SecondsInWeek);
                row0.CreateCell(4).SetCellValue((double)gpsdata1.StarsNumber);
                row0.CreateCell(5).SetCellValue((double)gpsdata1.PDOP);
                row0.CreateCell(6).SetCellValue(gpsdata1.PositionX);
                row0.CreateCell(7).SetCellValue(gpsdata1.PositionY);
                row0.CreateCell(8).SetCellValue(gpsdata1.PositionZ);
                row0.CreateCell(9).SetCellValue(gpsdata1.VelocityX);
                row0.CreateCell(10).SetCellValue(gpsdata1.VelocityY);
                row0.CreateCell(11).SetCellValue(gpsdata1.VelocityZ);
                row0.CreateCell(12).SetCellValue(gpsdata1.AnalysisStatePosition);
                row0.CreateCell(13).SetCellValue(gpsdata1.AnalysisStateVelocity);
                row0.CreateCell(14).SetCellValue(gpsdata1.GpsClockError);
                row0.CreateCell(15).SetCellValue(gpsdata1.GpsClockDrift);
                row0.CreateCell(16).SetCellValue(gpsdata1.BdsClockError);
                row0.CreateCell(17).SetCellValue(gpsdata1.BdsClockDrift);

                // The whole workbook, with the new row added, is written back over the same path,
                // which is opened with FileMode.Open.
                FileStream fileWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//创建写入文件  
                fileWrite.Flush();
                DecodeData.Write(fileWrite);//将工作簿的内容写入文件流  
                DecodeData.Close();//关闭工作簿
                fileWrite.Close();//关闭文件流
            }

            return;
        }
    }
}
