/*
 * Records decoded receiver telemetry into Excel 97-2003 workbooks, adding one row to each of three
 * sheets per call. The constructor only makes sure the base output folder exists. The workbook is
 * created lazily by the init method on the first save, and its path is kept in a field that every
 * later save reuses. Each save reopens the file, parses the whole workbook, appends a row with a
 * shared receive time to each sheet and writes the whole workbook back, all under one private
 * lock. When the first sheet reaches the format's row limit, the init flag is cleared and the same
 * record is saved into a newly created, freshly timestamped file.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;
using System.Windows;

namespace ALMENEX.DataClass.SaveDatatoFiles
{
    /// <summary>
    /// Holds only per-instance state. Two instances each create their own file and have separate
    /// locks, so calls are serialized only among calls on the same instance.
    /// </summary>
    public class SaveOccuRecDecodeDataToFile
    {
        /// <summary>
        /// Base folder, set once in the constructor as the working directory plus
        /// SaveData\DecodeData. Init appends the OccuRec subfolder to it.
        /// </summary>
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// Full path of the workbook currently being appended to. It is null until init runs, and
        /// it gets a new timestamped name each time init runs again.
        /// </summary>
        private string SaveDecodeDataFilePathName;

        /// <summary>
        /// Public shared state. Save reads it to decide whether to create a workbook, and the
        /// row-limit branch clears it to force a new file. Init sets it only when it actually
        /// created a file.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;
        /// <summary>
        /// Private monitor shared by the lazy-init check and the load-append-save block of this
        /// instance.
        /// </summary>
        private readonly object saveLock = new object();
        public SaveOccuRecDecodeDataToFile()
        {
            // Directory.GetCurrentDirectory returns the process working directory, which is not
            // necessarily the executable's folder, so output lands wherever the process was
            // started from.
            string ExePath = Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = ExePath + "\\SaveData\\DecodeData";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }
        public void SaveOccuRecDecodeDataFilesInit()
        {
            // The file name is the local time formatted to the second as yyyy-MM-dd-HH-mm-ss, so
            // inits at different seconds get distinct files. The .xls extension matches the binary
            // HSSF format written below.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\OccuRec\\" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            
            // The subfolder is created here rather than in the constructor, so it appears only
            // once a workbook is actually started.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\OccuRec"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\OccuRec");
            }
            // If a file with this exact name already exists, nothing is written and the init flag
            // keeps its current value.
            if (!System.IO.File.Exists(SaveDecodeDataFilePathName))
            {
                // HSSFWorkbook writes the binary Excel 97-2003 format, whose sheets hold at most
                // 65,536 rows. Save relies on that limit for rollover.
                IWorkbook workbook = new HSSFWorkbook();
                // Save looks sheets up by these names and falls back to positions 0, 1 and 2, so
                // renaming here shifts save to its positional fallback.
                ISheet sheet1 = workbook.CreateSheet("遥测1");
                // Row 0 is the header. Save appends after LastRowNum, so the first data row lands
                // at index 1.
                IRow row = sheet1.CreateRow(0);
                //添加首行字符串
                row.CreateCell(0).SetCellValue("接收时间");
                // Header positions must match the cell indexes written in save. The first sheet
                // has 17 columns, 0 to 16.
                row.CreateCell(1).SetCellValue("定位状态和定位标志");
                row.CreateCell(2).SetCellValue("GPS可用星数");
                row.CreateCell(3).SetCellValue("历数参考周");
                row.CreateCell(4).SetCellValue("UTC累计秒");

                row.CreateCell(5).SetCellValue("监控状态1");
                row.CreateCell(6).SetCellValue("监控状态2");
                row.CreateCell(7).SetCellValue("监控状态3");
                row.CreateCell(8).SetCellValue("监控状态4");
                row.CreateCell(9).SetCellValue("监控状态5");
                row.CreateCell(10).SetCellValue("监控状态6");
                row.CreateCell(11).SetCellValue("监控状态7");
                row.CreateCell(12).SetCellValue("监控状态8");
                row.CreateCell(13).SetCellValue("监控状态9");
                row.CreateCell(14).SetCellValue("监控状态10");
                row.CreateCell(15).SetCellValue("监控状态11");
                row.CreateCell(16).SetCellValue("保留1");
                
                // Header of the second sheet, with columns 0 to 51 matching one-to-one the cells
                // save writes into this sheet.
                ISheet sheet2 = workbook.CreateSheet("遥测2");
                row = sheet2.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("定位状态和定位标志");
                row.CreateCell(2).SetCellValue("GPS可用星数");
                row.CreateCell(3).SetCellValue("历数参考周");
                row.CreateCell(4).SetCellValue("UTC累计秒");
                
                row.CreateCell(5).SetCellValue("Tic计数");
                row.CreateCell(6).SetCellValue("钟差");
                row.CreateCell(7).SetCellValue("钟漂");
                
                row.CreateCell(8).SetCellValue("监控状态12");
                row.CreateCell(9).SetCellValue("监控状态13");
                row.CreateCell(10).SetCellValue("用户单轴超差计数");
                row.CreateCell(11).SetCellValue("用户速度超差计数");
                row.CreateCell(12).SetCellValue("GDOP大于1000计数");
                row.CreateCell(13).SetCellValue("最小二乘异常返回计数");
                row.CreateCell(14).SetCellValue("监控状态14");
                row.CreateCell(15).SetCellValue("监控状态15");
                row.CreateCell(16).SetCellValue("非定位超时计数");
                row.CreateCell(17).SetCellValue("非定位原因");
                row.CreateCell(18).SetCellValue("GPS时间超差计数");
                row.CreateCell(19).SetCellValue("最小二乘异常返回计数");
                row.CreateCell(20).SetCellValue("导航版12通道剔除原因");
                row.CreateCell(21).SetCellValue("定位模块写历数参数");
                row.CreateCell(22).SetCellValue("定位模块预报星号");
                row.CreateCell(23).SetCellValue("其他出错原因");
                row.CreateCell(24).SetCellValue("定位模块上注长度");
                row.CreateCell(25).SetCellValue("其他出错原因");
                row.CreateCell(26).SetCellValue("版本号");
                row.CreateCell(27).SetCellValue("上注状态");
                row.CreateCell(28).SetCellValue("GDOP");
                row.CreateCell(29).SetCellValue("最高信噪比");
                row.CreateCell(30).SetCellValue("上注标记");
                row.CreateCell(31).SetCellValue("Can通信状态");
                row.CreateCell(32).SetCellValue("A总线复位次数");
                row.CreateCell(33).SetCellValue("A总线复位原因");
                row.CreateCell(34).SetCellValue("保留");
                row.CreateCell(35).SetCellValue("保留");
                row.CreateCell(36).SetCellValue("监控状态16");
                row.CreateCell(37).SetCellValue("监控状态17");
                row.CreateCell(38).SetCellValue("监控状态18");
                row.CreateCell(39).SetCellValue("监控状态19");
                row.CreateCell(40).SetCellValue("监控状态20");
                row.CreateCell(41).SetCellValue("监控状态21");
                row.CreateCell(42).SetCellValue("监控状态22");
                row.CreateCell(43).SetCellValue("监控状态23");
                row.CreateCell(44).SetCellValue("GPS通道配置");
                row.CreateCell(45).SetCellValue("BD通道配置");
                row.CreateCell(46).SetCellValue("监控状态24");
                row.CreateCell(47).SetCellValue("导航北斗剔除原因");
                row.CreateCell(48).SetCellValue("导航版北斗预报星号");
                row.CreateCell(49).SetCellValue("系统出错码");
                row.CreateCell(50).SetCellValue("数据flash更新标志");
                row.CreateCell(51).SetCellValue("数据flash更新类型");

                // SetColumnWidth takes units of 1/256 of a character, so 18 * 256 is about 18
                // characters, enough for the receive-time string in column 0. Only the second and
                // third sheets are widened.
                sheet2.SetColumnWidth(0, 18 * 256);
                sheet2.SetColumnWidth(1, 20 * 256);
                
                // Header of the third sheet, with columns 0 to 31 matching the cells save writes
                // there.
                ISheet sheet3 = workbook.CreateSheet("遥测3");
                row = sheet3.CreateRow(0);
                row.CreateCell(0).SetCellValue("接收时间");
                row.CreateCell(1).SetCellValue("定位状态和定位标志");
                row.CreateCell(2).SetCellValue("捕获星数");
                row.CreateCell(3).SetCellValue("可用星数");
                row.CreateCell(4).SetCellValue("保留");
                row.CreateCell(5).SetCellValue("GPS周");
                row.CreateCell(6).SetCellValue("GPS周内秒");
                row.CreateCell(7).SetCellValue("GPS周内秒毫秒");
                row.CreateCell(8).SetCellValue("GPS最高信噪比");
                row.CreateCell(9).SetCellValue("BD最高信噪比");
                row.CreateCell(10).SetCellValue("位置X");
                row.CreateCell(11).SetCellValue("位置Y");
                row.CreateCell(12).SetCellValue("位置Z");
                row.CreateCell(13).SetCellValue("速度X");
                row.CreateCell(14).SetCellValue("速度Y");
                row.CreateCell(15).SetCellValue("速度Z");
                row.CreateCell(16).SetCellValue("监控状态25");
                row.CreateCell(17).SetCellValue("监控状态26");
                row.CreateCell(18).SetCellValue("监控状态27");
                row.CreateCell(19).SetCellValue("监控状态28");
                row.CreateCell(20).SetCellValue("监控状态29");
                row.CreateCell(21).SetCellValue("监控状态30");
                row.CreateCell(22).SetCellValue("监控状态31");
                row.CreateCell(23).SetCellValue("FLASH读取地址");
                row.CreateCell(24).SetCellValue("核0系统状态码");
                row.CreateCell(25).SetCellValue("核1系统状态码");
                row.CreateCell(26).SetCellValue("指令计数/核间通信状态");
                row.CreateCell(27).SetCellValue("电流监控状态");
                row.CreateCell(28).SetCellValue("电压监控状态");
                row.CreateCell(29).SetCellValue("温度监控状态");
                row.CreateCell(30).SetCellValue("监控状态29");
                row.CreateCell(31).SetCellValue("BD直达星跟踪位图");

                sheet3.SetColumnWidth(0, 18 * 256);
                sheet3.SetColumnWidth(1, 20 * 256);

                //向excel中写入数据并保存
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                // Write serializes the whole header-only workbook. This file is what every later
                // save reopens and parses.
                workbook.Write(fs);
                fs.Close();

                // The flag is set only after the file is written, so an exception before this
                // point leaves it false and the next save tries init again.
                IsSaveDecodeDataFileInit = true;
            }

        }
        /// <summary>
        /// Appends one record. obj is cast to OccuReceiverData, so a value of another type throws
        /// InvalidCastException. The first lock guards only lazy creation, and the second performs
        /// the read, append and rewrite.
        /// </summary>
        public void SaveTelemetryToFile(object obj)
        {
            // Checking and creating under the lock keeps two concurrent first calls from both
            // running init.
            lock (saveLock)
            {
                if (!IsSaveDecodeDataFileInit)
                {
                    SaveOccuRecDecodeDataFilesInit();
                }
            }

            // The cast sits between the two locks, so init has already run even if the cast then
            // fails.
            OccuReceiverData data = (OccuReceiverData)obj;

            // The lock uses a private object as its monitor. The save and init serialize on it, so
            // the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                // Opens the current file for reading. FileShare.ReadWrite lets the write stream
                // opened below coexist with this one on the same file.
                FileStream Readfs = new FileStream(SaveDecodeDataFilePathName,
                                                       FileMode.Open, FileAccess.Read
                                                       , FileShare.ReadWrite);
                POIFSFileSystem Readfile = new POIFSFileSystem(Readfs);
                // The whole workbook is parsed into memory on every call, so the cost of each save
                // grows with the number of rows already stored.
                IWorkbook workbook = new HSSFWorkbook(Readfile);

                // Name lookup with a positional fallback, matching the order in which init created
                // the sheets.
                ISheet sheet1 = workbook.GetSheet("遥测1")??workbook.GetSheetAt(0);
                // LastRowNum is the index of the last row, which is 0 when only the header exists,
                // so the next free index is one more.
                int rowNumber = sheet1.LastRowNum;
                rowNumber++;
                // EXCEL97 LastRowIndex is 65535. When the first sheet holds rows 0 to 65535,
                // rowNumber becomes 65536 and the record goes to a new file instead. Only the
                // first sheet is checked. Each save adds exactly one row to every sheet, so in a
                // file made by init the other sheets have the same length.
                if (rowNumber > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    Readfs.Close();
                    // Clearing the flag makes the recursive call run init, which picks a new
                    // timestamped path.
                    IsSaveDecodeDataFileInit = false;
                    // The recursive call re-enters saveLock on the same thread, which a C# lock
                    // allows because Monitor is reentrant. It then saves this same record into the
                    // new file.
                    SaveTelemetryToFile(obj);
                    return;
                }
                IRow newRow = sheet1.CreateRow(rowNumber);
                string time;
                // DateTime.Now is already local time, so this yields the current local time in the
                // current culture's default format. The same string goes into column 0 of all
                // three sheets so their rows can be matched.
                time = DateTime.Now.ToLocalTime().ToString();
                newRow.CreateCell(0).SetCellValue(time);
                newRow.CreateCell(1).SetCellValue(data.LocationStatusAndMark);
                newRow.CreateCell(2).SetCellValue(data.AvailableStarNumber);
                newRow.CreateCell(3).SetCellValue(data.CalendarRefWeek);
                newRow.CreateCell(4).SetCellValue(data.UTCCumulativeSeconds);
                
                newRow.CreateCell(5).SetCellValue(data.MonitoringState1);
                newRow.CreateCell(6).SetCellValue(data.MonitoringState2);
                newRow.CreateCell(7).SetCellValue(data.MonitoringState3);
                newRow.CreateCell(8).SetCellValue(data.MonitoringState4);
                newRow.CreateCell(9).SetCellValue(data.MonitoringState5);
                newRow.CreateCell(10).SetCellValue(data.MonitoringState6);
                newRow.CreateCell(11).SetCellValue(data.MonitoringState7);
                newRow.CreateCell(12).SetCellValue(data.MonitoringState8);
                newRow.CreateCell(13).SetCellValue(data.MonitoringState9);
                newRow.CreateCell(14).SetCellValue(data.MonitoringState10);
                newRow.CreateCell(15).SetCellValue(data.MonitoringState11);
                newRow.CreateCell(16).SetCellValue(data.Reserved1);

                // The second sheet gets the same append step without its own row-limit check.
                ISheet sheet2 = workbook.GetSheet("遥测2") ?? workbook.GetSheetAt(1);
                rowNumber = sheet2.LastRowNum;
                rowNumber++;
                newRow = sheet2.CreateRow(rowNumber);
                newRow.CreateCell(0).SetCellValue(time);
                newRow.CreateCell(1).SetCellValue(data.LocationStatusAndMark1);
                newRow.CreateCell(2).SetCellValue(data.AvailableStarNumber1);
                newRow.CreateCell(3).SetCellValue(data.CalendarRefWeek1);
                newRow.CreateCell(4).SetCellValue(data.UTCCumulativeSeconds1);
                
                newRow.CreateCell(5).SetCellValue(data.TicCounter);
                newRow.CreateCell(6).SetCellValue(data.ClockCorrection);
                newRow.CreateCell(7).SetCellValue(data.ClockDrift);
                
                newRow.CreateCell(8).SetCellValue(data.MonitoringState12);
                newRow.CreateCell(9).SetCellValue(data.MonitoringState13);
                newRow.CreateCell(10).SetCellValue(data.UserSignalAxisPositionOverCounter);
                newRow.CreateCell(11).SetCellValue(data.UserSpeedOverrunCounter);
                newRow.CreateCell(12).SetCellValue(data.GDOPGreaterThan1000Counter);
                newRow.CreateCell(13).SetCellValue(data.LeastSquareAnomalyReturnCount);
                newRow.CreateCell(14).SetCellValue(data.MonitoringState14);
                newRow.CreateCell(15).SetCellValue(data.MonitoringState15);
                newRow.CreateCell(16).SetCellValue(data.NonlocalizedTimeoutCounter);
                newRow.CreateCell(17).SetCellValue(data.NonLocationReasons);
                newRow.CreateCell(18).SetCellValue(data.GPSTimeOverrunCounter);
                newRow.CreateCell(19).SetCellValue(data.LeastSquareAnomalyReturnCounter1);
                newRow.CreateCell(20).SetCellValue(data.Navigation12ChannelsEliminationReasons);
                newRow.CreateCell(21).SetCellValue(data.PositionModuleWriteCalendarParameter);
                newRow.CreateCell(22).SetCellValue(data.PositionModulePredictionAsterisk);
                newRow.CreateCell(23).SetCellValue(data.OtherErrorReasons);
                newRow.CreateCell(24).SetCellValue(data.PositionModuleInjectionLength);
                newRow.CreateCell(25).SetCellValue(data.OtherErrorReasons);
                newRow.CreateCell(26).SetCellValue(data.VersionNumber);
                newRow.CreateCell(27).SetCellValue(data.UpperInjectionState);
                newRow.CreateCell(28).SetCellValue(data.GDOPNumber);
                newRow.CreateCell(29).SetCellValue(data.MaxSNR);
                newRow.CreateCell(30).SetCellValue(data.UpperInjectionLable);
                newRow.CreateCell(31).SetCellValue(data.CANCommunStatus);
                newRow.CreateCell(32).SetCellValue(data.ABusResetNumber);
                newRow.CreateCell(33).SetCellValue(data.ABusResetReasons);
                newRow.CreateCell(34).SetCellValue(data.Rerserved2);
                newRow.CreateCell(35).SetCellValue(data.Rerserved3);
                newRow.CreateCell(36).SetCellValue(data.MonitoringState16);
                newRow.CreateCell(37).SetCellValue(data.MonitoringState17);
                newRow.CreateCell(38).SetCellValue(data.MonitoringState18);
                newRow.CreateCell(39).SetCellValue(data.MonitoringState19);
                newRow.CreateCell(40).SetCellValue(data.MonitoringState20);
                newRow.CreateCell(41).SetCellValue(data.MonitoringState21);
                newRow.CreateCell(42).SetCellValue(data.MonitoringState22);
                newRow.CreateCell(43).SetCellValue(data.MonitoringState23);
                newRow.CreateCell(44).SetCellValue(data.GPSChannelConfiguration);
                newRow.CreateCell(45).SetCellValue(data.BDSChannelConfiguration);
                newRow.CreateCell(46).SetCellValue(data.MonitoringState24);
                newRow.CreateCell(47).SetCellValue(data.NavigationBeidouRemoveReason);
                newRow.CreateCell(48).SetCellValue(data.NavigationVersionBeidouForecastAsterisk);
                newRow.CreateCell(49).SetCellValue(data.SystemErrorCode);
                newRow.CreateCell(50).SetCellValue(data.DataFlashUpdateFlag);
                newRow.CreateCell(51).SetCellValue(data.DataFlashUpdateType);

                // The third sheet likewise gets the append step without a limit check.
                ISheet sheet3 = workbook.GetSheet("遥测3") ?? workbook.GetSheetAt(2);
                rowNumber = sheet3.LastRowNum;
                rowNumber++;
                newRow = sheet3.CreateRow(rowNumber);
                newRow.CreateCell(0).SetCellValue(time);
                newRow.CreateCell(1).SetCellValue(data.LocationStatusAndMark2);
                newRow.CreateCell(2).SetCellValue(data.CapturedSatelliteNumber);
                newRow.CreateCell(3).SetCellValue(data.AvailableSatelliteNumber);
                newRow.CreateCell(4).SetCellValue(data.Rerserved4);
                newRow.CreateCell(5).SetCellValue(data.GPSWeek);
                newRow.CreateCell(6).SetCellValue(data.GPSWeekSeconds);
                newRow.CreateCell(7).SetCellValue(data.WeekMilliseconds);
                newRow.CreateCell(8).SetCellValue(data.GPSMaxSNR);
                newRow.CreateCell(9).SetCellValue(data.BDSMaxSNR);
                newRow.CreateCell(10).SetCellValue(data.PositionX);
                newRow.CreateCell(11).SetCellValue(data.PositionY);
                newRow.CreateCell(12).SetCellValue(data.PositionZ);
                newRow.CreateCell(13).SetCellValue(data.SpeedX);
                newRow.CreateCell(14).SetCellValue(data.SpeedY);
                newRow.CreateCell(15).SetCellValue(data.SpeedZ);
                newRow.CreateCell(16).SetCellValue(data.MonitoringState25);
                newRow.CreateCell(17).SetCellValue(data.MonitoringState26);
                newRow.CreateCell(18).SetCellValue(data.MonitoringState27);
                newRow.CreateCell(19).SetCellValue(data.MonitoringState28);
                newRow.CreateCell(20).SetCellValue(data.MonitoringState29);
                newRow.CreateCell(21).SetCellValue(data.MonitoringState30);
                newRow.CreateCell(22).SetCellValue(data.MonitoringState31);
                newRow.CreateCell(23).SetCellValue(data.FlashReadDataAddr);
                newRow.CreateCell(24).SetCellValue(data.Kernel0SystemStateCode);
                newRow.CreateCell(25).SetCellValue(data.Kernel1SystemStateCode);
                newRow.CreateCell(26).SetCellValue(data.CMDCounterANDKernelCommunStatus);
                newRow.CreateCell(27).SetCellValue(data.CurrentMonitoringStatus);
                newRow.CreateCell(28).SetCellValue(data.VoltageMonitoringStatus);
                newRow.CreateCell(29).SetCellValue(data.TemperatureMonitoringStatus);
                newRow.CreateCell(30).SetCellValue(data.MonitoringState29_1);
                newRow.CreateCell(31).SetCellValue(data.BDSDirectStarTrackingBitmap);

                // FileMode.Open with write access reuses the existing file and writes from its
                // start. The workbook written includes every earlier row plus the new ones.
                FileStream fileStream = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fileStream.Flush();
                workbook.Write(fileStream);
                // The workbook is closed after writing, and then the stream is closed so the data
                // is handed to the file before the lock is released.
                workbook.Close();
                fileStream.Close();
            }
        }
    }
}
