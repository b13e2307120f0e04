/*
 * Writes each decoded gyroscope sample, made of three axis angular rates, as one row of an .xls
 * workbook under SaveData\DecodeData\Gyroscope in the working directory. The first save runs init,
 * which names a file after the current second, writes the header row and sets the flag. Each save
 * then loads the whole workbook, appends a row after the last one and writes it back, under one
 * private lock per instance. A full sheet clears the flag so that the row goes to a new file.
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
    public class SaveGyroDecodeDataToFile
    {
        private string SaveDecodeDataFileDirPathName;      // 用于存储遥测数据解码文件存储目录
        private string SaveDecodeDataFilePathName;      // 用于存储数据解码文件路径和文件名（包含扩展名）

        /// <summary>
        /// False sends the next save through init, which starts a new file.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;
        private readonly object saveLock = new object();

        public SaveGyroDecodeDataToFile()
        {
            string CurrentPath = Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = CurrentPath + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))     // 文件存储目录不存在在则创建目录
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void SaveGyroDecodeDataFilesInit()
        {
            // With one-second resolution, two inits within the same second produce the same path.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\Gyroscope\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";

            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\Gyroscope"))     // 陀螺仪存储目录不存在在则创建目录
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\Gyroscope");
            }

            if (!File.Exists(SaveDecodeDataFilePathName))   // 文件不存在，则创建
            {

                HSSFWorkbook WorkbookGyroDecodeData = new HSSFWorkbook();
                // The save method looks the sheet up by this name and uses the first sheet if the
                // name is not found.
                ISheet SheetGyroDecodeData = WorkbookGyroDecodeData.CreateSheet("遥测数据");

                IRow rowTitleForSheet0 = SheetGyroDecodeData.CreateRow(0);
                rowTitleForSheet0.CreateCell(0).SetCellValue("接收时间");
                rowTitleForSheet0.CreateCell(1).SetCellValue("X轴角速度");
                rowTitleForSheet0.CreateCell(2).SetCellValue("Y轴角速度");
                rowTitleForSheet0.CreateCell(3).SetCellValue("Z轴角速度");
                // 20 * 256 = 5120 units of 1/256 character gives about 20 characters; only columns
                // 0 and 1 are widened.
                SheetGyroDecodeData.SetColumnWidth(0, 18 * 256);
                SheetGyroDecodeData.SetColumnWidth(1, 20 * 256);

                FileStream fsWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                WorkbookGyroDecodeData.Write(fsWrite);
                fsWrite.Close();
                // The flag is set only once the header file is on disk, so a failed write leaves
                // it false.
                IsSaveDecodeDataFileInit = true;
            }
        }


        public void SaveGyroTelemetryToFile(object obj)
        {
            lock (saveLock)
            {
                // The flag check and init share the append's lock, so concurrent first calls
                // create only one file.
                if (!IsSaveDecodeDataFileInit)
                {
                    SaveGyroDecodeDataFilesInit();
                }
            }
            // Any object other than GyroscopeData makes this cast throw InvalidCastException.
            GyroscopeData gyroData1 = (GyroscopeData)obj;
            // The lock uses a private object as its monitor. The save and init serialize on it, so
            // the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//创建文件流对象
                POIFSFileSystem fileSystem = new POIFSFileSystem(fs);//创建文件管理器
                IWorkbook DecodeData = new HSSFWorkbook(fileSystem);//文件管理器创建工作簿对象
                ISheet sheetGyroData = DecodeData.GetSheet("遥测数据");//获取指定名称的工作表
                if (sheetGyroData == null)
                {
                    sheetGyroData = DecodeData.GetSheetAt(0);
                }

                // With only the header present, LastRowNum is 0 and the sample goes to row 1.
                int rownum = sheetGyroData.LastRowNum;
                rownum++;
                // Past index 65535, the .xls limit, the sample goes to a new file; the recursive
                // call re-enters saveLock, which this thread already holds, and runs init again.
                if (rownum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveGyroTelemetryToFile(obj);
                    return;
                }
                IRow row0 = sheetGyroData.CreateRow(rownum);

                string time = DateTime.Now.ToLocalTime().ToString();
                row0.CreateCell(0).SetCellValue(time);
                // The cell order matches the header columns 1 to 3 written by init.
                row0.CreateCell(1).SetCellValue(gyroData1.AngelRateX);
                row0.CreateCell(2).SetCellValue(gyroData1.AngelRateY);
                row0.CreateCell(3).SetCellValue(gyroData1.AngelRateZ);

                FileStream fileWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//创建写入文件  
                fileWrite.Flush();
                DecodeData.Write(fileWrite);//将工作簿的内容写入文件流  
                DecodeData.Close();//关闭工作簿
                fileWrite.Close();//关闭文件流
            }
        }
    }
}
