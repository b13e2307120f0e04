/*
 * Logs decoded EPS telemetry into a legacy Excel (.xls) workbook built with NPOI, one file per
 * logging session. The first save lazily creates a file named by the current time under
 * SaveData\DecodeData\EPS below the working directory. That file has ten sheets, and their header
 * rows fix the column layout. Each save method casts its object argument to EPSData, reloads the
 * whole workbook from disk, appends one row stamped with the local receive time to its sheet, and
 * writes the workbook back, all under one shared lock. When a sheet reaches the .xls row limit,
 * the method clears the init flag and calls itself, so that row and all later saves go into a
 * newly created file.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;
using System.Windows.Controls;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// Holds the current output path and the init flag, which every save method shares; the
    /// instance keeps writing to one file until the flag is cleared, which the row-limit rollover
    /// does.
    /// </summary>
    public class SaveEPSDecodeDataToFile
    {
        /// <summary>
        /// Set true by SaveEPSDecodeDataFilesInit only after the empty workbook is on disk, and
        /// cleared by each rollover path; since it is public, outside code can also clear it to
        /// make the next save start a new file.
        /// </summary>
        public bool IsSaveEPSDecodeDataFileInit = false;
        /// <summary>
        /// Shared by the lazy init and by every append; Monitor locks are reentrant, which the
        /// rollover recursion relies on because it calls back into a save method while this lock is
        /// still held.
        /// </summary>
        private readonly object saveLock = new object();
        /// <summary>
        /// Base folder, fixed once in the constructor from the working directory at that moment.
        /// </summary>
        string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// Path of the workbook currently being appended to; null until the first init, then
        /// replaced by every init that creates a new file.
        /// </summary>
        string SaveEPSDecodeDataFilePathName;
        /// <summary>
        /// Only prepares the base folder; the EPS subfolder and the workbook are created later, by
        /// the first save that finds the flag false.
        /// </summary>
        public SaveEPSDecodeDataToFile()
        {
            //获取当前路径
            string dirpath = Directory.GetCurrentDirectory();
            // Built from Directory.GetCurrentDirectory(), not from the executable's location, so a
            // different working directory sends the files elsewhere.
            SaveDecodeDataFileDirPathName = dirpath + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }

        }

        /// <summary>
        /// Builds the empty ten-sheet workbook and marks the logger initialized. The save methods
        /// call it while holding saveLock, so it takes no lock itself. Their GetSheetAt fallback
        /// indexes depend on the order in which the sheets are created here.
        /// </summary>
        public void SaveEPSDecodeDataFilesInit()
        {

            // The time stamp has one-second resolution, so two inits within the same second
            // compute the same path.
            SaveEPSDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\EPS\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            // The EPS subfolder is checked on every init rather than in the constructor, so it is
            // recreated if it was removed in between.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName+"\\EPS"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\EPS");
            }
            // The workbook is created and the flag set only when no file with this name exists
            // yet; if one does, the method returns and leaves the flag as it was.
            if (!File.Exists(SaveEPSDecodeDataFilePathName))
            {
                //HSSFWorkbook 03版excel XSSFWorkbook 07版excel
                IWorkbook workbook = new HSSFWorkbook();
                // Created first, so it is index 0, the fallback used by SaveEPSRunTimeToFile.
                ISheet RuntimeSheet = workbook.CreateSheet("运行时间");//创建工作表
                // Row 0 holds the headers, so LastRowNum starts at 0 and the first data row any
                // save method adds is row 1.
                IRow rowheader = RuntimeSheet.CreateRow(0);//第一行为标题行 
                // Column 0 of every sheet holds the receive-time text that the save methods write.
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("EPS运行时间");
                // Widths are in 1/256 of a character: 24 * 192 = 4608 gives about 18 characters
                // for the time column, and 32 * 160 = 5120 gives 20.
                RuntimeSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                RuntimeSheet.SetColumnWidth(1, 32 * 160);//设置列宽

                // Index 1, the sheet that the 5V, 5V5&5V6, 12V and all-channel save methods all
                // write into. Each of the 14 channels takes three adjacent columns (voltage,
                // current, temperature) starting at column 1, so channel k (from 0) uses columns
                // 3k+1 to 3k+3; 12V1 is k = 9, giving 28 to 30.
                ISheet Channel5VSheet = workbook.CreateSheet("电源通道");//创建工作表
                rowheader = Channel5VSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("5V1电压");
                rowheader.CreateCell(2).SetCellValue("5V1电流");
                rowheader.CreateCell(3).SetCellValue("5V1温度");
                rowheader.CreateCell(4).SetCellValue("5V2电压");
                rowheader.CreateCell(5).SetCellValue("5V2电流");
                rowheader.CreateCell(6).SetCellValue("5V2温度");
                rowheader.CreateCell(7).SetCellValue("5V3电压");
                rowheader.CreateCell(8).SetCellValue("5V3电流");
                rowheader.CreateCell(9).SetCellValue("5V3温度");
                rowheader.CreateCell(10).SetCellValue("5V4电压");
                rowheader.CreateCell(11).SetCellValue("5V4电流");
                rowheader.CreateCell(12).SetCellValue("5V4温度");
                rowheader.CreateCell(13).SetCellValue("5V5电压");
                rowheader.CreateCell(14).SetCellValue("5V5电流");
                rowheader.CreateCell(15).SetCellValue("5V5温度");
                rowheader.CreateCell(16).SetCellValue("5V6电压");
                rowheader.CreateCell(17).SetCellValue("5V6电流");
                rowheader.CreateCell(18).SetCellValue("5V6温度");
                rowheader.CreateCell(19).SetCellValue("5VHeat电压");
                rowheader.CreateCell(20).SetCellValue("5VHeat电流");
                rowheader.CreateCell(21).SetCellValue("5VHeat温度");
                rowheader.CreateCell(22).SetCellValue("5V4A_1电压");
                rowheader.CreateCell(23).SetCellValue("5V4A_1电流");
                rowheader.CreateCell(24).SetCellValue("5V4A_1温度");
                rowheader.CreateCell(25).SetCellValue("5V4A_2电压");
                rowheader.CreateCell(26).SetCellValue("5V4A_2电流");
                rowheader.CreateCell(27).SetCellValue("5V4A_2温度");
                rowheader.CreateCell(28).SetCellValue("12V1电压");
                rowheader.CreateCell(29).SetCellValue("12V1电流");
                rowheader.CreateCell(30).SetCellValue("12V1温度");
                rowheader.CreateCell(31).SetCellValue("12V2电压");
                rowheader.CreateCell(32).SetCellValue("12V2电流");
                rowheader.CreateCell(33).SetCellValue("12V2温度");
                rowheader.CreateCell(34).SetCellValue("12V3电压");
                rowheader.CreateCell(35).SetCellValue("12V3电流");
                rowheader.CreateCell(36).SetCellValue("12V3温度");
                rowheader.CreateCell(37).SetCellValue("12V4电压");
                rowheader.CreateCell(38).SetCellValue("12V4电流");
                rowheader.CreateCell(39).SetCellValue("12V4温度");
                rowheader.CreateCell(40).SetCellValue("VBUS电压");
                rowheader.CreateCell(41).SetCellValue("VBUS电流");
                rowheader.CreateCell(42).SetCellValue("VBUS温度");
                // Only the time column is widened; the 42 data columns keep the default width.
                Channel5VSheet.SetColumnWidth(0, 24 * 192);//设置列宽


                // Index 2: two half-pack voltages, then current and temperature.
                ISheet BatteryInfoSheet = workbook.CreateSheet("电池组");//创建工作表
                rowheader = BatteryInfoSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("高半区电压");
                rowheader.CreateCell(2).SetCellValue("低半区电压");
                rowheader.CreateCell(3).SetCellValue("电流");
                rowheader.CreateCell(4).SetCellValue("温度");
                BatteryInfoSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                // 24 * 128 = 3072, about 12 characters.
                BatteryInfoSheet.SetColumnWidth(1, 24 * 128);//设置列宽
                BatteryInfoSheet.SetColumnWidth(2, 24 * 128);//设置列宽

                // Index 3: on-chip voltage and temperature.
                ISheet OnchipInfoSheet = workbook.CreateSheet("片内信息");//创建工作表
                rowheader = OnchipInfoSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("片内电压");
                rowheader.CreateCell(2).SetCellValue("片内温度");
                OnchipInfoSheet.SetColumnWidth(0, 24 * 192);//设置列宽

                // Index 4. The order of the switch columns differs from the channel sheet: 5VHEAT
                // and VBUS come right after 12V4, then the two 5V4A outputs.
                // SaveEPSPowerSwitchStateToFile writes in this same order.
                ISheet PowerSwitchStateSheet = workbook.CreateSheet("电源开关");//创建工作表
                rowheader = PowerSwitchStateSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("5V1");
                rowheader.CreateCell(2).SetCellValue("5V2");
                rowheader.CreateCell(3).SetCellValue("5V3");
                rowheader.CreateCell(4).SetCellValue("5V4");
                rowheader.CreateCell(5).SetCellValue("5V5");
                rowheader.CreateCell(6).SetCellValue("5V6");
                rowheader.CreateCell(7).SetCellValue("12V1");
                rowheader.CreateCell(8).SetCellValue("12V2");
                rowheader.CreateCell(9).SetCellValue("12V3");
                rowheader.CreateCell(10).SetCellValue("12V4");
                rowheader.CreateCell(11).SetCellValue("5VHEAT");
                rowheader.CreateCell(12).SetCellValue("VBUS");
                rowheader.CreateCell(13).SetCellValue("5V4A_1");
                rowheader.CreateCell(14).SetCellValue("5V4A_2");
                PowerSwitchStateSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                // Only columns 10 to 12 get the 12-character width; columns 1 to 9, 13 and 14 stay
                // at the default.
                PowerSwitchStateSheet.SetColumnWidth(10, 24 * 128);//设置列宽
                PowerSwitchStateSheet.SetColumnWidth(11, 24 * 128);//设置列宽
                PowerSwitchStateSheet.SetColumnWidth(12, 24 * 128);//设置列宽

                // Index 5: two solar panel groups, each with voltage, current and temperature.
                ISheet SolarPanelInfoSheet = workbook.CreateSheet("帆板组信息");//创建工作表
                rowheader = SolarPanelInfoSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("帆板组1电压");
                rowheader.CreateCell(2).SetCellValue("帆板组1电流");
                rowheader.CreateCell(3).SetCellValue("帆板组1温度");
                rowheader.CreateCell(4).SetCellValue("帆板组2电压");
                rowheader.CreateCell(5).SetCellValue("帆板组2电流");
                rowheader.CreateCell(6).SetCellValue("帆板组2温度");
                SolarPanelInfoSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                SolarPanelInfoSheet.SetColumnWidth(1, 24 * 128);//设置列宽
                SolarPanelInfoSheet.SetColumnWidth(2, 24 * 128);//设置列宽
                SolarPanelInfoSheet.SetColumnWidth(3, 24 * 128);//设置列宽
                SolarPanelInfoSheet.SetColumnWidth(4, 24 * 128);//设置列宽
                SolarPanelInfoSheet.SetColumnWidth(5, 24 * 128);//设置列宽
                SolarPanelInfoSheet.SetColumnWidth(6, 24 * 128);//设置列宽

                // Index 6: two temperature measurement nodes.
                ISheet MeasureTempInfoSheet = workbook.CreateSheet("测温节点");//创建工作表
                rowheader = MeasureTempInfoSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("测温节点1温度");
                rowheader.CreateCell(2).SetCellValue("测温节点2温度");
                MeasureTempInfoSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                // 32 * 128 = 4096, about 16 characters.
                MeasureTempInfoSheet.SetColumnWidth(1, 32 * 128);//设置列宽
                MeasureTempInfoSheet.SetColumnWidth(2, 32 * 128);//设置列宽

                // Index 7: telemetry and telecontrol command counts.
                ISheet ReceiveCommandNumberSheet = workbook.CreateSheet("接收到的指令数");//创建工作表
                rowheader = ReceiveCommandNumberSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("遥测指令数");
                rowheader.CreateCell(2).SetCellValue("遥控指令数");
                ReceiveCommandNumberSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                // 160 * 32 is the same 5120 units, 20 characters, used in the run-time sheet.
                ReceiveCommandNumberSheet.SetColumnWidth(1,  160*32);//设置列宽
                ReceiveCommandNumberSheet.SetColumnWidth(2, 160*32);//设置列宽

                // Index 8: a single data column for the controlling host.
                ISheet CurrentControlStateSheet = workbook.CreateSheet("当前的控制主机");//创建工作表
                rowheader = CurrentControlStateSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("当前的控制主机");
                CurrentControlStateSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                CurrentControlStateSheet.SetColumnWidth(1, 160*32);//设置列宽

                // Index 9, the last sheet: BCRA and BCRB, each with voltage, current, temperature,
                // work mode and voltage setting level.
                ISheet BCRsInfoSheet = workbook.CreateSheet("BCRs信息");//创建工作表
                rowheader = BCRsInfoSheet.CreateRow(0);//第一行为标题行
                rowheader.CreateCell(0).SetCellValue("接收时间");
                rowheader.CreateCell(1).SetCellValue("BCRA电压");
                rowheader.CreateCell(2).SetCellValue("BCRA电流");
                rowheader.CreateCell(3).SetCellValue("BCRA温度");
                rowheader.CreateCell(4).SetCellValue("BCRA工作模式");
                rowheader.CreateCell(5).SetCellValue("BCRA电压设置档");
                rowheader.CreateCell(6).SetCellValue("BCRB电压");
                rowheader.CreateCell(7).SetCellValue("BCRB电流");
                rowheader.CreateCell(8).SetCellValue("BCRB温度");
                rowheader.CreateCell(9).SetCellValue("BCRB工作模式");
                rowheader.CreateCell(10).SetCellValue("BCRB电压设置档");
                BCRsInfoSheet.SetColumnWidth(0, 24 * 192);//设置列宽
                BCRsInfoSheet.SetColumnWidth(1, 160 * 32);//设置列宽

                // FileMode.Create would overwrite an existing file, but it is only reached after
                // File.Exists returned false for this path.
                FileStream fs = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                workbook.Write(fs);
                // The stream is closed here so that the append methods can open the file with
                // their own streams.
                fs.Close();
                // Set only after the file has been written, so an exception while writing leaves
                // the flag false and the next save runs init again.
                IsSaveEPSDecodeDataFileInit = true;
            }


        }

        /// <summary>
        /// Appends one run-time row to sheet 0. Like every save method it works in two locked
        /// phases. The first makes sure a workbook exists. The second reads the whole file, adds
        /// the row and rewrites the whole file, so each call costs time in proportion to the size
        /// of the entire workbook, not only of this sheet.
        /// </summary>
        public void SaveEPSRunTimeToFile(object obj)
        {
            // The check and the init share one lock, so two first calls that arrive together
            // create only one file.
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            // The argument must be an EPSData; any other type throws InvalidCastException after
            // init but before the file is read.
            EPSData runtimedata = (EPSData)obj;
            // The lock uses a private object as its monitor. All save methods and their lazy init
            // serialize on it, so the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                // Both this stream and the write stream below use FileShare.ReadWrite, which lets
                // the write handle open while this read handle on the same file is still open.
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // POIFSFileSystem reads the OLE2 container that wraps the .xls data, and
                // HSSFWorkbook parses the sheets from it, so the whole workbook is in memory
                // before the row is added.
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // GetSheet returns null when no sheet has that name, and ?? then falls back to the
                // position set by the init order.
                ISheet RuntimeSheet = workbook.GetSheet("运行时间") ?? workbook.GetSheetAt(0);//获取工作表 
                // LastRowNum is the zero-based index of the last row; with only the header row it
                // is 0, so the new row is 1.
                int rowCount = RuntimeSheet.LastRowNum;
                rowCount += 1;
                // EXCEL97.LastRowIndex is 65535, the last row of a 65536-row .xls sheet. When
                // LastRowNum is already 65535, rowCount becomes 65536 and exceeds it, so this row
                // goes to a new file instead.
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    // Clearing the flag makes the recursive call run init again, which picks a new
                    // time-stamped path; the nested lock is taken again by the same thread, which
                    // Monitor allows.
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSRunTimeToFile(obj);
                    // Returning here skips the write below, so the copy loaded from the full file
                    // is dropped and that file stays as it was.
                    return;
                }
                // Each sheet grows on its own, so rows with the same index in different sheets do
                // not belong to the same reading.
                IRow row = RuntimeSheet.CreateRow(rowCount); //创建新的一行
                // DateTime.Now is already local, so ToLocalTime leaves it unchanged; ToString uses
                // the current culture, so the text in column 0 depends on the machine's regional
                // settings.
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                row.CreateCell(1).SetCellValue(runtimedata.RunTime);
                // FileMode.Open writes over the existing bytes from the start of the file without
                // truncating it first; the whole workbook, old rows plus the new one, is written
                // from offset 0.
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                // Releases the in-memory workbook after it has been written out.
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends the first four 5V channels, columns 1 to 12 plus the time, as a new row of the
        /// power-channel sheet; columns 13 to 42 of that row stay empty.
        /// </summary>
        public void SaveEPS5VChannelToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // Init creates no sheet named 5V通道, so the lookup returns null and the row goes to
                // index 1, the 电源通道 sheet.
                ISheet Channel5VSheet = workbook.GetSheet("5V通道") ?? workbook.GetSheetAt(1);//获取工作表 
                int rowCount = Channel5VSheet.LastRowNum;
                rowCount += 1;
                // The rollover only looks at this one sheet, so other sheets in the old file may
                // still have room.
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    // Only this method is retried, so only this row moves to the new file; later
                    // calls from the other methods also go there, because they share the path
                    // field.
                    SaveEPS5VChannelToFile(obj);
                    return;
                }
                IRow row = Channel5VSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                // Columns follow the header's 3k+1 layout: 5V1 in columns 1 to 3 up to 5V4 in 10
                // to 12.
                row.CreateCell(1).SetCellValue(epsdata.Voltage5V1);
                row.CreateCell(2).SetCellValue(epsdata.Current5V1);
                row.CreateCell(3).SetCellValue(epsdata.Temperature5V1);

                row.CreateCell(4).SetCellValue(epsdata.Voltage5V2);
                row.CreateCell(5).SetCellValue(epsdata.Current5V2);
                row.CreateCell(6).SetCellValue(epsdata.Temperature5V2);

                row.CreateCell(7).SetCellValue(epsdata.Voltage5V3);
                row.CreateCell(8).SetCellValue(epsdata.Current5V3);
                row.CreateCell(9).SetCellValue(epsdata.Temperature5V3);

                row.CreateCell(10).SetCellValue(epsdata.Voltage5V4);
                row.CreateCell(11).SetCellValue(epsdata.Current5V4);
                row.CreateCell(12).SetCellValue(epsdata.Temperature5V4);

                //写入保存

                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends the 5V5 and 5V6 readings as a row of their own in the power-channel sheet, with
        /// only the time and columns 13 to 18 filled.
        /// </summary>
        public void SaveEPS5V5_5v6ChannelToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // Init creates no sheet named 5V5&5V6通道 either, so this also resolves to index 1.
                ISheet Channel5V5_6VSheet = workbook.GetSheet("5V5&5V6通道") ?? workbook.GetSheetAt(1);//获取工作表 
                int rowCount = Channel5V5_6VSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPS5V5_5v6ChannelToFile(obj);
                    return;
                }
                // This row is separate from the one SaveEPS5VChannelToFile adds, so a reading
                // saved through both methods ends up as two partly empty rows.
                IRow row = Channel5V5_6VSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                // Columns 13 to 18 are channels k = 4 and 5 of the header's three-column layout.
                row.CreateCell(13).SetCellValue(epsdata.Voltage5V5);
                row.CreateCell(14).SetCellValue(epsdata.Current5V5);
                row.CreateCell(15).SetCellValue(epsdata.Temperature5V5);


                row.CreateCell(16).SetCellValue(epsdata.Voltage5V6);
                row.CreateCell(17).SetCellValue(epsdata.Current5V6);
                row.CreateCell(18).SetCellValue(epsdata.Temperature5V6);


                //写入保存



                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends the four 12V channels as a row of their own in the power-channel sheet, filling
        /// the time and columns 28 to 39.
        /// </summary>
        public void SaveEPS12VToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // Init creates no sheet named 12V通道, so index 1 is used.
                ISheet Channel12VSheet = workbook.GetSheet("12V通道") ?? workbook.GetSheetAt(1);//获取工作表 
                int rowCount = Channel12VSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    // If the sheet is full, only this 12V row goes into the new file; 5V rows of
                    // the same reading saved earlier stay in the old one.
                    SaveEPS12VToFile(obj);
                    return;
                }
                IRow row = Channel12VSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                // 12V1 is channel k = 9, so 3 * 9 + 1 = 28 to 30; 12V4 is k = 12 and ends at
                // column 39.
                row.CreateCell(28).SetCellValue(epsdata.Voltage12V1);
                row.CreateCell(29).SetCellValue(epsdata.Current12V1);
                row.CreateCell(30).SetCellValue(epsdata.Temperature12V1);

                row.CreateCell(31).SetCellValue(epsdata.Voltage12V2);
                row.CreateCell(32).SetCellValue(epsdata.Current12V2);
                row.CreateCell(33).SetCellValue(epsdata.Temperature12V2);

                row.CreateCell(34).SetCellValue(epsdata.Voltage12V3);
                row.CreateCell(35).SetCellValue(epsdata.Current12V3);
                row.CreateCell(36).SetCellValue(epsdata.Temperature12V3);

                row.CreateCell(37).SetCellValue(epsdata.Voltage12V4);
                row.CreateCell(38).SetCellValue(epsdata.Current12V4);
                row.CreateCell(39).SetCellValue(epsdata.Temperature12V4);


                //写入保存

                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流
            }
        }

        /// <summary>
        /// Appends one complete power-channel row, all 14 channels in columns 1 to 42; it is the
        /// only method here that writes the 5VHeat, 5V4A_1, 5V4A_2 and VBUS readings.
        /// </summary>
        public void SaveEPSAllChannelToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // This name matches sheet index 1 exactly, so the fallback is used only if that
                // sheet was renamed.
                ISheet Channel5VSheet = workbook.GetSheet("电源通道") ?? workbook.GetSheetAt(1);//获取工作表 
                int rowCount = Channel5VSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSAllChannelToFile(obj);
                    return;
                }
                IRow row = Channel5VSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                row.CreateCell(1).SetCellValue(epsdata.Voltage5V1);
                row.CreateCell(2).SetCellValue(epsdata.Current5V1);
                row.CreateCell(3).SetCellValue(epsdata.Temperature5V1);

                row.CreateCell(4).SetCellValue(epsdata.Voltage5V2);
                row.CreateCell(5).SetCellValue(epsdata.Current5V2);
                row.CreateCell(6).SetCellValue(epsdata.Temperature5V2);

                row.CreateCell(7).SetCellValue(epsdata.Voltage5V3);
                row.CreateCell(8).SetCellValue(epsdata.Current5V3);
                row.CreateCell(9).SetCellValue(epsdata.Temperature5V3);

                row.CreateCell(10).SetCellValue(epsdata.Voltage5V4);
                row.CreateCell(11).SetCellValue(epsdata.Current5V4);
                row.CreateCell(12).SetCellValue(epsdata.Temperature5V4);

                row.CreateCell(13).SetCellValue(epsdata.Voltage5V5);
                row.CreateCell(14).SetCellValue(epsdata.Current5V5);
                row.CreateCell(15).SetCellValue(epsdata.Temperature5V5);


                row.CreateCell(16).SetCellValue(epsdata.Voltage5V6);
                row.CreateCell(17).SetCellValue(epsdata.Current5V6);
                row.CreateCell(18).SetCellValue(epsdata.Temperature5V6);

                // 5VHeat, 5V4A_1 and 5V4A_2 sit between 5V6 and 12V1 here (k = 6 to 8, columns 19
                // to 27), unlike the switch sheet, where they follow 12V4.
                row.CreateCell(19).SetCellValue(epsdata.Voltage5VHeat);
                row.CreateCell(20).SetCellValue(epsdata.Current5VHeat);
                row.CreateCell(21).SetCellValue(epsdata.Temperature5VHeat);

                row.CreateCell(22).SetCellValue(epsdata.Voltage5V4A_1);
                row.CreateCell(23).SetCellValue(epsdata.Current5V4A_1);
                row.CreateCell(24).SetCellValue(epsdata.Temperature5V4A_1);

                row.CreateCell(25).SetCellValue(epsdata.Voltage5V4A_2);
                row.CreateCell(26).SetCellValue(epsdata.Current5V4A_2);
                row.CreateCell(27).SetCellValue(epsdata.Temperature5V4A_2);
                row.CreateCell(28).SetCellValue(epsdata.Voltage12V1);
                row.CreateCell(29).SetCellValue(epsdata.Current12V1);
                row.CreateCell(30).SetCellValue(epsdata.Temperature12V1);


                row.CreateCell(31).SetCellValue(epsdata.Voltage12V2);
                row.CreateCell(32).SetCellValue(epsdata.Current12V2);
                row.CreateCell(33).SetCellValue(epsdata.Temperature12V2);

                row.CreateCell(34).SetCellValue(epsdata.Voltage12V3);
                row.CreateCell(35).SetCellValue(epsdata.Current12V3);
                row.CreateCell(36).SetCellValue(epsdata.Temperature12V3);

                row.CreateCell(37).SetCellValue(epsdata.Voltage12V4);
                row.CreateCell(38).SetCellValue(epsdata.Current12V4);
                row.CreateCell(39).SetCellValue(epsdata.Temperature12V4);
                // VBUS is the last channel, k = 13, giving columns 40 to 42, the last header
                // columns.
                row.CreateCell(40).SetCellValue(epsdata.VoltageVBUS);
                row.CreateCell(41).SetCellValue(epsdata.CurrentVBUS);
                row.CreateCell(42).SetCellValue(epsdata.TemperatureVBUS);


                //写入保存

                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends one battery row to sheet 2, with the two half-pack voltages, current and
        /// temperature in columns 1 to 4.
        /// </summary>
        public void SaveEPSBatteryInfoToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // The name matches the sheet init creates, and the fallback index 2 is its
                // position.
                ISheet Battery_Sheet = workbook.GetSheet("电池组") ?? workbook.GetSheetAt(2);//获取工作表 
                int rowCount = Battery_Sheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSBatteryInfoToFile(obj);
                    return;
                }
                IRow row = Battery_Sheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                // The high half goes in column 1 and the low half in column 2, matching the
                // header.
                row.CreateCell(1).SetCellValue(epsdata.VoltageBattery_High);
                row.CreateCell(2).SetCellValue(epsdata.VoltageBattery_Low);
                row.CreateCell(3).SetCellValue(epsdata.CurrentBattery);
                row.CreateCell(4).SetCellValue(epsdata.TemperatureBattery);
                //写入保存


                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends on-chip voltage and temperature to sheet 3, columns 1 and 2.
        /// </summary>
        public void SaveEPSOnChipToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                // The fallback index 3 is the position of 片内信息 in the init order.
                ISheet OnchipInfoSheet = workbook.GetSheet("片内信息") ?? workbook.GetSheetAt(3);//获取工作表 
                int rowCount = OnchipInfoSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSOnChipToFile(obj);
                    return;
                }
                IRow row = OnchipInfoSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);

                row.CreateCell(1).SetCellValue(epsdata.VoltageONChip);
                row.CreateCell(2).SetCellValue(epsdata.TemperatureONChip);
                //写入保存



                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends the state of all 14 switched outputs to sheet 4, one column per output in the
        /// header's order.
        /// </summary>
        public void SaveEPSPowerSwitchStateToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                ISheet PowerSwitchStateSheet = workbook.GetSheet("电源开关") ?? workbook.GetSheetAt(4);//获取工作表 
                int rowCount = PowerSwitchStateSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSPowerSwitchStateToFile(obj);
                    return;
                }
                IRow row = PowerSwitchStateSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                // Columns 1 to 6 are 5V1 to 5V6 and columns 7 to 10 are 12V1 to 12V4; 11 to 14
                // hold 5VHeat, VBUS, 5V4A_1 and 5V4A_2, so this sheet's column numbers do not
                // match the channel sheet's.
                row.CreateCell(1).SetCellValue(epsdata.PowerState_5V1);
                row.CreateCell(2).SetCellValue(epsdata.PowerState_5V2);
                row.CreateCell(3).SetCellValue(epsdata.PowerState_5V3);
                row.CreateCell(4).SetCellValue(epsdata.PowerState_5V4);
                row.CreateCell(5).SetCellValue(epsdata.PowerState_5V5);
                row.CreateCell(6).SetCellValue(epsdata.PowerState_5V6);
                row.CreateCell(7).SetCellValue(epsdata.PowerState_12V1);
                row.CreateCell(8).SetCellValue(epsdata.PowerState_12V2);
                row.CreateCell(9).SetCellValue(epsdata.PowerState_12V3);
                row.CreateCell(10).SetCellValue(epsdata.PowerState_12V4);
                row.CreateCell(11).SetCellValue(epsdata.PowerState_5VHeat);
                row.CreateCell(12).SetCellValue(epsdata.PowerState_VBUS);
                row.CreateCell(13).SetCellValue(epsdata.PowerState_5V4A_1);
                row.CreateCell(14).SetCellValue(epsdata.PowerState_5V4A_2);

                //写入保存
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流
            }
        }

        /// <summary>
        /// Appends both solar panel groups to sheet 5, with group 1 in columns 1 to 3 and group 2
        /// in columns 4 to 6, each as voltage, current and temperature.
        /// </summary>
        public void SaveEPSSolarPanalToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                ISheet SolarPanelInfoSheet = workbook.GetSheet("帆板组信息") ?? workbook.GetSheetAt(5);//获取工作表 
                int rowCount = SolarPanelInfoSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSSolarPanalToFile(obj);
                    return;
                }
                IRow row = SolarPanelInfoSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);

                row.CreateCell(1).SetCellValue(epsdata.VoltageSolarPanel1);
                row.CreateCell(2).SetCellValue(epsdata.CurrentSolarPanel1);
                row.CreateCell(3).SetCellValue(epsdata.TemperatureSolarPanel1);

                row.CreateCell(4).SetCellValue(epsdata.VoltageSolarPanel2);
                row.CreateCell(5).SetCellValue(epsdata.CurrentSolarPanel2);
                row.CreateCell(6).SetCellValue(epsdata.TemperatureSolarPanel2);

                //写入保存
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();
                fsWrite.Close();//关闭打开的文本文件流
            }
        }

        /// <summary>
        /// Appends the two temperature node readings to sheet 6, columns 1 and 2.
        /// </summary>
        public void SaveEPSMeasureTempToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                ISheet MeasureTempInfoSheet = workbook.GetSheet("测温节点") ?? workbook.GetSheetAt(6);//获取工作表 
                int rowCount = MeasureTempInfoSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSMeasureTempToFile(obj);
                    return;
                }
                IRow row = MeasureTempInfoSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                row.CreateCell(1).SetCellValue(epsdata.TemperaturePoint1);
                row.CreateCell(2).SetCellValue(epsdata.TemperaturePoint2);
                //写入保存
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends the telemetry and telecontrol command counts to sheet 7; one row per call builds
        /// a time series keyed by the receive time in column 0.
        /// </summary>
        public void SaveEPSReceiveCommandNumberToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                ISheet ReceiveCommandNumberSheet = workbook.GetSheet("接收到的指令数") ?? workbook.GetSheetAt(7);//获取工作表 
                int rowCount = ReceiveCommandNumberSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSReceiveCommandNumberToFile(obj);
                    return;
                }
                IRow row = ReceiveCommandNumberSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                // Column 1 is the telemetry count and column 2 the telecontrol count, as in the
                // header.
                row.CreateCell(1).SetCellValue(epsdata.Receive_Telemetry_CMD_Number);
                row.CreateCell(2).SetCellValue(epsdata.Receive_Telecontrol_CMD_Number);  
                //写入保存
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流

            }
        }

        /// <summary>
        /// Appends the current controlling-host value to sheet 8, its only data column.
        /// </summary>
        public void SaveEPSCurrentControlStateToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);

                // The fallback index 8 matches the ninth sheet that init creates.
                ISheet CurrentControlStateSheet = workbook.GetSheet("当前的控制主机") ?? workbook.GetSheetAt(8);//获取工作表 
                int rowCount = CurrentControlStateSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveEPSCurrentControlStateToFile(obj);
                    return;
                }
                IRow row = CurrentControlStateSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);
                row.CreateCell(1).SetCellValue(epsdata.Current_Conrol_State);

                //写入保存
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流
            }
        }

        /// <summary>
        /// Appends both BCR blocks to sheet 9, the last sheet init creates.
        /// </summary>
        public void SaveBCRsInfoToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveEPSDecodeDataFileInit)
                {
                    SaveEPSDecodeDataFilesInit();
                }
            }
            EPSData epsdata = (EPSData)obj;
            lock (saveLock)
            {
                FileStream fsread = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem fs = new POIFSFileSystem(fsread);
                IWorkbook workbook = new HSSFWorkbook(fs);
                ISheet BCRsInfoSheet = workbook.GetSheet("BCRs信息") ?? workbook.GetSheetAt(9);//获取工作表 
                int rowCount = BCRsInfoSheet.LastRowNum;
                rowCount += 1;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fsread.Close();
                    IsSaveEPSDecodeDataFileInit = false;
                    SaveBCRsInfoToFile(obj);
                    return;
                }
                IRow row = BCRsInfoSheet.CreateRow(rowCount); //创建新的一行
                string timenowstr = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(timenowstr);

                // BCRA fills columns 1 to 5 and BCRB columns 6 to 10, each block in the order
                // voltage, current, temperature, work mode, voltage setting level.
                row.CreateCell(1).SetCellValue(epsdata.VoltageBCRA);
                row.CreateCell(2).SetCellValue(epsdata.CurrentBCRA);
                row.CreateCell(3).SetCellValue(epsdata.TemperatureBCRA);
                row.CreateCell(4).SetCellValue(epsdata.WorkmodeBCRA);
                row.CreateCell(5).SetCellValue(epsdata.VolConfigBCRA);

                row.CreateCell(6).SetCellValue(epsdata.VoltageBCRB);
                row.CreateCell(7).SetCellValue(epsdata.CurrentBCRB);
                row.CreateCell(8).SetCellValue(epsdata.TemperatureBCRB);
                row.CreateCell(9).SetCellValue(epsdata.WorkmodeBCRB);
                row.CreateCell(10).SetCellValue(epsdata.VolConfigBCRB);
                //写入保存
                FileStream fsWrite = new FileStream(SaveEPSDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fsWrite.Flush();
                workbook.Write(fsWrite);//写入Excel   
                workbook.Close();//关闭Excel工作薄对象
                fsWrite.Close();//关闭打开的文本文件流
            }
        }

    }
}
