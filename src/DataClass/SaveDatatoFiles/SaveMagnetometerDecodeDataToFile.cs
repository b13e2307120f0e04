/*
 * Records each decoded magnetometer sample, holding the field value on three axes, as one row of
 * an .xls workbook under SaveData\DecodeData\Magnetometer in the working directory. Init picks a
 * file name from the current second, writes a header-only workbook and sets the flag, and the save
 * method calls it whenever the flag is false. Every save reads the full workbook back from disk,
 * adds one row below the last one and rewrites the file. Both steps take the same per-instance
 * lock, and a sheet at the .xls row limit sends the sample on to a fresh file.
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
    public class SaveMagnetometerDecodeDataToFile
    {
        private string SaveDecodeDataFileDirPathName;      // 用于存储遥测数据解码文件存储目录
        private string SaveDecodeDataFilePathName;      // 用于存储数据解码文件路径和文件名（包含扩展名）

        /// <summary>
        /// Clearing this makes the next save open a new file through init.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;
        private readonly object saveLock = new object();

        public SaveMagnetometerDecodeDataToFile()
        {
            string CurrentPath = Directory.GetCurrentDirectory();
            // Taken from the working directory once, when the object is built.
            SaveDecodeDataFileDirPathName = CurrentPath + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))     // 文件存储目录不存在在则创建目录
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void SaveMagnetometerDecodeDataFilesInit()
        {
            // Two inits within the same second produce this same path.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\Magnetometer\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";

            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\Magnetometer"))     // 磁强计目录不存在在则创建目录
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\Magnetometer");
            }

            if (!File.Exists(SaveDecodeDataFilePathName))   // 文件不存在，则创建
            {

                HSSFWorkbook WorkbookMagnetometerDecodeData = new HSSFWorkbook();
                // This must match the name the save method looks up; if it does not, the save
                // falls back to sheet index 0.
                ISheet SheetMagnetometerDecodeData = WorkbookMagnetometerDecodeData.CreateSheet("遥测数据");

                IRow rowTitleForSheet0 = SheetMagnetometerDecodeData.CreateRow(0);
                rowTitleForSheet0.CreateCell(0).SetCellValue("接收时间");
                rowTitleForSheet0.CreateCell(1).SetCellValue("X轴磁强值");
                rowTitleForSheet0.CreateCell(2).SetCellValue("Y轴磁强值");
                rowTitleForSheet0.CreateCell(3).SetCellValue("Z轴磁强值");
                // Column 0 is 18 * 256 = 4608 units of 1/256 character, about 18 characters;
                // columns 2 and 3 keep the default width.
                SheetMagnetometerDecodeData.SetColumnWidth(0, 18 * 256);
                SheetMagnetometerDecodeData.SetColumnWidth(1, 20 * 256);

                FileStream fsWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                WorkbookMagnetometerDecodeData.Write(fsWrite);
                fsWrite.Close();
                // The flag is raised only after a successful write, so a write that throws leaves
                // init to run again.
                IsSaveDecodeDataFileInit = true;
            }
        }


        public void SaveMagnetometerTelemetryToFile(object obj)
        {
            lock (saveLock)
            {
                // Checking and initializing under the lock keeps two concurrent first saves from
                // each creating a file.
                if (!IsSaveDecodeDataFileInit)
                {
                    SaveMagnetometerDecodeDataFilesInit();
                }
            }
            // The cast throws InvalidCastException unless obj is a MagnetometerData.
            MagnetometerData magnetoData1 = (MagnetometerData)obj;
            // A private object is the lock, which serializes the save and init on this instance.
            lock (saveLock)
            {
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//创建文件流对象
                POIFSFileSystem fileSystem = new POIFSFileSystem(fs);//创建文件管理器
                IWorkbook DecodeData = new HSSFWorkbook(fileSystem);//文件管理器创建工作簿对象
                ISheet sheetMagnetometerData = DecodeData.GetSheet("遥测数据");//获取指定名称的工作表
                if (sheetMagnetometerData == null)
                {
                    sheetMagnetometerData = DecodeData.GetSheetAt(0);
                }

                // After the header and one sample, LastRowNum is 1, so this sample is written to
                // index 2.
                int rownum = sheetMagnetometerData.LastRowNum;
                rownum++;
                // The .xls format ends at row index 65535; at 65536 the sample is redirected, and
                // the recursive call re-acquires saveLock on the same thread and runs init for a
                // new file.
                if (rownum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs.Close();
                    IsSaveDecodeDataFileInit = false;
                    SaveMagnetometerTelemetryToFile(obj);
                    return;
                }
                IRow row0 = sheetMagnetometerData.CreateRow(rownum);

                string time = DateTime.Now.ToLocalTime().ToString();
                row0.CreateCell(0).SetCellValue(time);
                // These three cells follow the X, Y and Z header columns written by init.
                row0.CreateCell(1).SetCellValue(magnetoData1.MagneticValueAxisX);
                row0.CreateCell(2).SetCellValue(magnetoData1.MagneticValueAxisY);
                row0.CreateCell(3).SetCellValue(magnetoData1.MagneticValueAxisZ);

                // The updated workbook is written back over the file it was read from.
                FileStream fileWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);//创建写入文件  
                fileWrite.Flush();
                DecodeData.Write(fileWrite);//将工作簿的内容写入文件流  
                DecodeData.Close();//关闭工作簿
                fileWrite.Close();//关闭文件流
            }
        }
    }
}
