/*
 * Logs decoded camera telemetry rows to an .xls workbook under SaveData\DecodeData\CAM in the
 * working directory. The constructor creates the root folder. SaveCAMDecodeDataFilesInit creates a
 * timestamp-named workbook with a header row and column widths, then sets
 * IsSaveCAMDecodeDataFileInit. SaveCAMTelemetryToFile creates the file on first use, then reopens
 * it, appends one row and writes the whole workbook back. When the sheet has no room for another
 * row, it clears the flag and continues in a new file.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;

namespace ALMENEX.DataClass
{
    public class SaveCAMDecodeDataToFiles
    {
        private string SaveDecodeDataFileDirPathName;
        private string SaveCAMDecodeDataFilePathName;

        /// <summary>
        /// While this is false, the next save builds a new file before appending. Rollover clears
        /// it again.
        /// </summary>
        public bool IsSaveCAMDecodeDataFileInit = false;
        private readonly object saveLock = new object();

        public SaveCAMDecodeDataToFiles()
        {
            string currentDirPath = System.IO.Directory.GetCurrentDirectory();
            // Paths are joined with backslashes, which matches Windows path syntax.
            SaveDecodeDataFileDirPathName = currentDirPath + @"\SaveData\DecodeData";//保存解码数据根目录
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void SaveCAMDecodeDataFilesInit()
        {
            // The name changes once per second, so an init in a new second gets a fresh file.
            SaveCAMDecodeDataFilePathName = SaveDecodeDataFileDirPathName + @"\CAM\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";//构造CAM保存解码数据文件路径名称

            if (!Directory.Exists(SaveDecodeDataFileDirPathName + @"\CAM"))
            {
                System.IO.Directory.CreateDirectory(SaveDecodeDataFileDirPathName + @"\CAM");//创建相机CAM文件工作目录
            }

            if (!File.Exists(SaveCAMDecodeDataFilePathName))
            {
                IWorkbook workbook = new HSSFWorkbook();//创建工作簿
                ISheet sheet = workbook.CreateSheet("相机遥测数据");//创建CAM文件工作页

                IRow sheetRow0 = sheet.CreateRow(0);//创建Sheet的第一行，该行设置为列名
                sheetRow0.CreateCell(0).SetCellValue("接收时间");
                sheetRow0.CreateCell(1).SetCellValue("测温点1温度");
                sheetRow0.CreateCell(2).SetCellValue("测温点2温度");
                sheetRow0.CreateCell(3).SetCellValue("测温点3温度");
                sheetRow0.CreateCell(4).SetCellValue("积分时间");
                sheetRow0.CreateCell(5).SetCellValue("增益");
                sheetRow0.CreateCell(6).SetCellValue("工作模式");
                sheetRow0.CreateCell(7).SetCellValue("是否开启传输");
                sheetRow0.CreateCell(8).SetCellValue("是否正常工作");
                sheetRow0.CreateCell(9).SetCellValue("是否自动曝光");
                sheetRow0.CreateCell(10).SetCellValue("连续存储帧数");

                // NPOI widths are in 1/256 of a character, so 9 * 512 gives 18 characters and 15 *
                // 512 gives 30.
                sheet.SetColumnWidth(0, 9 * 512);
                sheet.SetColumnWidth(1, 10 * 512);
                sheet.SetColumnWidth(2, 10 * 512);
                sheet.SetColumnWidth(3, 10 * 512);
                sheet.SetColumnWidth(4, 10 * 512);
                sheet.SetColumnWidth(5, 10 * 512);
                sheet.SetColumnWidth(6, 10 * 512);
                sheet.SetColumnWidth(7, 15 * 512);
                sheet.SetColumnWidth(8, 15 * 512);
                sheet.SetColumnWidth(9, 15 * 512);
                sheet.SetColumnWidth(10, 15 * 512);

                // FileMode.Create would overwrite an existing file, but the File.Exists check
                // above limits this to a new name.
                FileStream fileStream = new FileStream(SaveCAMDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                workbook.Write(fileStream);
                fileStream.Close();

                IsSaveCAMDecodeDataFileInit = true;//标志位置位
            }
        }

        /// <summary>
        /// obj must be a CAMData, or the cast below throws InvalidCastException. The Object
        /// parameter lets the method be passed as a ParameterizedThreadStart.
        /// </summary>
        public void SaveCAMTelemetryToFile(Object obj)
        {
            lock (saveLock)
            {
                // First use creates the file under the same lock as appends. A second caller
                // waiting here therefore sees the flag already set and skips init.
                if (IsSaveCAMDecodeDataFileInit == false)
                {
                    SaveCAMDecodeDataFilesInit();
                }
            }

            CAMData data = (CAMData)obj;
            // The lock uses a private object as its monitor. The Save method and init serialize on
            // it, so the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                FileStream fs = new FileStream(SaveCAMDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);//打开文件流准备读内容
                POIFSFileSystem ps = new POIFSFileSystem(fs);//读取文件中所有的Sheet内容
                IWorkbook workbook = new HSSFWorkbook(ps);
                // Falls back to the first sheet when no sheet has the header name.
                ISheet ss = workbook.GetSheet(@"相机遥测数据");
                if (ss == null)
                {
                    ss = workbook.GetSheetAt(0);
                }

                //得到Excel工作表最后一行
                int rowCount = ss.LastRowNum;
                rowCount++;//在当前行添加
                // The XLS format's LastRowIndex is 65535. With LastRowNum at 65535, rowCount
                // becomes 65536, so the flag is cleared. The recursive call then creates a new
                // file and writes the row there; it can re-enter saveLock because C# locks are
                // reentrant on the same thread.
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fs.Close();
                    IsSaveCAMDecodeDataFileInit = false;
                    SaveCAMTelemetryToFile(obj);
                    return;
                }

                //创建Excel工作表的新行
                IRow newRow = ss.CreateRow(rowCount);
                // The timestamp uses the current culture's default date and time format.
                string nowDateTime = DateTime.Now.ToLocalTime().ToString();//获取本地时间，转换为字符串用于显示

                newRow.CreateCell(0).SetCellValue(nowDateTime);

                newRow.CreateCell(1).SetCellValue(data.TemperaturePoint1);
                newRow.CreateCell(2).SetCellValue(data.TemperaturePoint2);
                newRow.CreateCell(3).SetCellValue(data.TemperaturePoint3);
                newRow.CreateCell(4).SetCellValue(data.ExplosureTime);
                newRow.CreateCell(5).SetCellValue(data.Gain);
                newRow.CreateCell(6).SetCellValue(data.Workmode);
                newRow.CreateCell(7).SetCellValue(data.IsOpenTransfer);
                newRow.CreateCell(8).SetCellValue(data.IsWorkNormal);
                newRow.CreateCell(9).SetCellValue(data.IsAutoExposure);
                newRow.CreateCell(10).SetCellValue(data.ContinueSaveFrame);


                // The whole workbook is rewritten to the same path, so each append reads and
                // writes the full file.
                FileStream outFile = new FileStream(SaveCAMDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                outFile.Flush();
                //写入新行Excel文件
                workbook.Write(outFile);

                workbook.Close();

                outFile.Close();
            }
        }
    }
}
