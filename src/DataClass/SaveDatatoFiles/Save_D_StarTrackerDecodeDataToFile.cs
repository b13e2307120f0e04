/*
 * Appends decoded star tracker records as rows of an .xls workbook kept under the working
 * directory's SaveData\DecodeData\StarTracker folder. The workbook is created lazily by the first
 * save after construction, or after IsSaveDecodeDataFileInit is cleared. It is named by the
 * current time to the second and starts with three header-only sheets: telemetry, self-test and
 * internal parameters. Each save method loads the whole workbook, adds one row at the end of its
 * sheet and writes the workbook back, all while holding saveLock. When a sheet reaches the .xls
 * row limit, the method clears the init flag and calls itself, which starts a fresh timestamped
 * workbook.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;
using ALMENEX.DataClass.ADCS;

namespace ALMENEX.DataClass.SaveDatatoFiles
{
    /// <summary>
    /// Each instance has its own lock and file path, so serialisation covers only saves made
    /// through the same instance.
    /// </summary>
    public class Save_D_StarTrackerDecodeDataToFile
    {
        /// <summary>
        /// Base folder fixed at construction; the init method adds the StarTracker subfolder and
        /// the file name.
        /// </summary>
        private string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// Full path of the current workbook. Each init sets it and all three save methods read it.
        /// </summary>
        private string SaveDecodeDataFilePathName;
        /// <summary>
        /// Public, so callers can force a new workbook; the save methods also clear it when a sheet
        /// is full. Init sets it true only after writing a new file.
        /// </summary>
        public bool IsSaveDecodeDataFileInit = false;
        private readonly object saveLock = new object();
        /// <summary>
        /// The folder is relative to Directory.GetCurrentDirectory() at construction time, so it
        /// follows the process's working directory, not the executable's location.
        /// </summary>
        public Save_D_StarTrackerDecodeDataToFile()
        {
            string filepath = Directory.GetCurrentDirectory();
            SaveDecodeDataFileDirPathName = filepath + @"\SaveData\DecodeData";
            if (Directory.Exists(SaveDecodeDataFileDirPathName) == false)
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }

        public void Save_D_StarTrackerDecodeDataFilesInit()
        {

            // The timestamp has one-second resolution, so two inits within the same second produce
            // the same path.
            SaveDecodeDataFilePathName = SaveDecodeDataFileDirPathName + @"\StarTracker\" + (DateTime.Now).ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";

            //如果星敏数据目录不存在
            if (Directory.Exists(SaveDecodeDataFileDirPathName + @"\StarTracker") == false)
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + @"\StarTracker");
            }

            //如果星敏数据存储文件不存在
            if (File.Exists(SaveDecodeDataFilePathName) == false)
            {

                // HSSFWorkbook produces the binary .xls format. That is why the save methods read
                // it back through POIFSFileSystem and are bound by its 65536-row limit.
                IWorkbook wbSavaFile = new HSSFWorkbook();
                // Sheet creation order fixes the indexes 0, 1 and 2 that the save methods fall
                // back to when a name lookup fails, so reordering these sheets changes where rows
                // land.
                ISheet sheetTelemetry = wbSavaFile.CreateSheet("遥测数据");
                // Row 0 holds the headers. Each header's column index must match the cell index
                // the telemetry save writes, 0 through 22.
                IRow row_Telemetry_firstRow = sheetTelemetry.CreateRow(0);
                row_Telemetry_firstRow.CreateCell(0).SetCellValue("接收时间");
                row_Telemetry_firstRow.CreateCell(1).SetCellValue("TS0遥测指令计数");
                row_Telemetry_firstRow.CreateCell(2).SetCellValue("TS1正确指令计数");
                row_Telemetry_firstRow.CreateCell(3).SetCellValue("TS2错误指令计数");
                row_Telemetry_firstRow.CreateCell(4).SetCellValue("最近执行指令码");
                row_Telemetry_firstRow.CreateCell(5).SetCellValue("星敏代号");
                row_Telemetry_firstRow.CreateCell(6).SetCellValue("Star Success");  //解星是否成功指示
                row_Telemetry_firstRow.CreateCell(7).SetCellValue("姿态四元素Q1");
                row_Telemetry_firstRow.CreateCell(8).SetCellValue("姿态四元素Q2");
                row_Telemetry_firstRow.CreateCell(9).SetCellValue("姿态四元素Q3");
                row_Telemetry_firstRow.CreateCell(10).SetCellValue("姿态四元素Q4");
                row_Telemetry_firstRow.CreateCell(11).SetCellValue("Internal_1");  //X轴光轴指向与地心方向(赤道赤经)的夹角
                row_Telemetry_firstRow.CreateCell(12).SetCellValue("Internal_2");  //X轴光轴指向与地心方向（赤道赤纬）的夹角
                row_Telemetry_firstRow.CreateCell(13).SetCellValue("Star Number"); //解星的总颗数
                row_Telemetry_firstRow.CreateCell(14).SetCellValue("Mat Number"); //匹配的星数
                row_Telemetry_firstRow.CreateCell(15).SetCellValue("Sequence Num");//序列号                   
                row_Telemetry_firstRow.CreateCell(16).SetCellValue("Time_tran");  //传输时间
                row_Telemetry_firstRow.CreateCell(17).SetCellValue("Time_pps");  //授时时间
                row_Telemetry_firstRow.CreateCell(18).SetCellValue("Time_Valid");  //出姿态时间
                row_Telemetry_firstRow.CreateCell(19).SetCellValue("Time_expo");  //曝光时间
                row_Telemetry_firstRow.CreateCell(20).SetCellValue("Internal_3");  //OBS功能类型码
                row_Telemetry_firstRow.CreateCell(21).SetCellValue("Internal_4");  //OBS站Id
                row_Telemetry_firstRow.CreateCell(22).SetCellValue("PCB_Tempature");  //温度遥测信息信息
                // Widths are in 1/256 of a character: 4608 gives 18 characters for the time column
                // and 5120 gives 20 for the next one.
                sheetTelemetry.SetColumnWidth(0, 4608);
                sheetTelemetry.SetColumnWidth(1, 5120);

                // Self-test headers, columns 0 through 14, matching the cells written by
                // Save_D_StarTrackerSelftestDataToFile.
                ISheet sheetSeftTest = wbSavaFile.CreateSheet("自检指令数据");
                IRow row_Seftest_firstRow = sheetSeftTest.CreateRow(0);
                row_Seftest_firstRow.CreateCell(0).SetCellValue("接收时间");
                row_Seftest_firstRow.CreateCell(1).SetCellValue("Star Success");  //解星是否成功指示
                row_Seftest_firstRow.CreateCell(2).SetCellValue("姿态四元素Q1");
                row_Seftest_firstRow.CreateCell(3).SetCellValue("姿态四元素Q2");
                row_Seftest_firstRow.CreateCell(4).SetCellValue("姿态四元素Q3");
                row_Seftest_firstRow.CreateCell(5).SetCellValue("姿态四元素Q4");
                row_Seftest_firstRow.CreateCell(6).SetCellValue("Internal_1");  //X轴光轴指向与地心方向(赤道赤经)的夹角
                row_Seftest_firstRow.CreateCell(7).SetCellValue("Internal_2");  //X轴光轴指向与地心方向（赤道赤纬）的夹角
                row_Seftest_firstRow.CreateCell(8).SetCellValue("Star Number"); //解星的总颗数
                row_Seftest_firstRow.CreateCell(9).SetCellValue("Mat Number"); //匹配的星数
                row_Seftest_firstRow.CreateCell(10).SetCellValue("Time_tran");  //传输时间
                row_Seftest_firstRow.CreateCell(11).SetCellValue("Time_pps");  //授时时间
                row_Seftest_firstRow.CreateCell(12).SetCellValue("Internal_3");  //OBS功能类型码
                row_Seftest_firstRow.CreateCell(13).SetCellValue("Internal_4");  //OBS站Id
                row_Seftest_firstRow.CreateCell(14).SetCellValue("PCB_Tempature");  //温度遥测信息信息
                sheetSeftTest.SetColumnWidth(0, 4608);
                sheetSeftTest.SetColumnWidth(1, 5120);

                // Parameter headers, columns 0 through 27, matching the cells written by
                // Save_D_StarTrackerControlParamDataToFile.
                ISheet sheetParam = wbSavaFile.CreateSheet("内部参数数据");
                IRow row_param_firstRow = sheetParam.CreateRow(0);
                row_param_firstRow.CreateCell(0).SetCellValue("接收时间");
                row_param_firstRow.CreateCell(1).SetCellValue("Centroiding_method");//质心计算方法
                row_param_firstRow.CreateCell(2).SetCellValue("ROI");
                row_param_firstRow.CreateCell(3).SetCellValue("Thresh_ifadapt");
                row_param_firstRow.CreateCell(4).SetCellValue("Threshold_lit");
                row_param_firstRow.CreateCell(5).SetCellValue("Interval_grow");
                row_param_firstRow.CreateCell(6).SetCellValue("Internal_Reg1");
                row_param_firstRow.CreateCell(7).SetCellValue("Internal_Reg2");
                row_param_firstRow.CreateCell(8).SetCellValue("Internal_Reg3");
                row_param_firstRow.CreateCell(9).SetCellValue("Internal_Reg4");
                row_param_firstRow.CreateCell(10).SetCellValue("Internal_Reg5");
                row_param_firstRow.CreateCell(11).SetCellValue("Internal_Reg6");
                row_param_firstRow.CreateCell(12).SetCellValue("Internal_Reg7");
                row_param_firstRow.CreateCell(13).SetCellValue("Internal_Reg8");
                row_param_firstRow.CreateCell(14).SetCellValue("Internal_Reg9");                
                row_param_firstRow.CreateCell(15).SetCellValue("Exposure_time");//曝光时间 单位：1/8us
                row_param_firstRow.CreateCell(16).SetCellValue("Exposure_gap");//曝光间隔  单位：毫秒
                row_param_firstRow.CreateCell(17).SetCellValue("Analog_offset");//模拟补偿
                row_param_firstRow.CreateCell(18).SetCellValue("Clamp_param");//钳位参数
                row_param_firstRow.CreateCell(19).SetCellValue("Roi_param");//ROI区域参数
                row_param_firstRow.CreateCell(20).SetCellValue("Internal_Reg10");
                row_param_firstRow.CreateCell(21).SetCellValue("Internal_Reg11");
                row_param_firstRow.CreateCell(22).SetCellValue("Internal_Reg12");
                row_param_firstRow.CreateCell(23).SetCellValue("Internal_Reg13");
                row_param_firstRow.CreateCell(24).SetCellValue("Internal_Reg14");
                row_param_firstRow.CreateCell(25).SetCellValue("Internal_Reg15");
                row_param_firstRow.CreateCell(26).SetCellValue("Internal_Reg16");
                row_param_firstRow.CreateCell(27).SetCellValue("Internal_Reg17");
                sheetParam.SetColumnWidth(0, 4608);
                sheetParam.SetColumnWidth(1, 5120);
                // FileMode.Create would replace an existing file, but this branch runs only when
                // none exists.
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                wbSavaFile.Write(fs);
                fs.Close();
                IsSaveDecodeDataFileInit = true;
            }
        }

        /// <summary>
        /// Appends one telemetry row built from obj, which must be a D_StarTrackerData. Any other
        /// type throws InvalidCastException at the cast, after the workbook file may already have
        /// been created.
        /// </summary>
        public void Save_D_StarTrackerTelemetryToFile(object obj)
        {
            // Creating the workbook under saveLock keeps two threads from both seeing the flag
            // false and initialising at once.
            lock (saveLock)
            {
                if (IsSaveDecodeDataFileInit == false)
                {
                    Save_D_StarTrackerDecodeDataFilesInit();
                }
            }

            D_StarTrackerData _D_StarTrackerDecodeDataTelemetry = (D_StarTrackerData)obj;

            // The lock uses a private object as its monitor. All three save methods and init
            // serialise on it, so the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                // The whole workbook is reloaded on each call. FileShare.ReadWrite lets the write
                // stream below open the same path while this one is open.
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                {
                    POIFSFileSystem ps = new POIFSFileSystem(fs);
                    IWorkbook wbOpen = new HSSFWorkbook(ps);

                    // Looks up the sheet by its header name and falls back to index 0 if the name
                    // is not found.
                    ISheet sheet = wbOpen.GetSheet("遥测数据");
                    if (sheet == null)
                    {
                        sheet = wbOpen.GetSheetAt(0);
                    }
                    // LastRowNum is the zero-based index of the last row. With only the header it
                    // is 0, so the first data row goes to index 1.
                    int rowNum = sheet.LastRowNum;
                    rowNum = rowNum + 1;
                    // EXCEL97.LastRowIndex is 65535. When the last used row is 65535, rowNum 65536
                    // exceeds it and the record goes to a new workbook instead.
                    if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        fs.Close();
                        IsSaveDecodeDataFileInit = false;
                        // The recursive call runs on the same thread while saveLock is held.
                        // Monitor locks are reentrant, so it reacquires saveLock, runs init to
                        // create a new timestamped file and writes the row there.
                        Save_D_StarTrackerTelemetryToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowNum);
                    // Arrival time is stored as text formatted by the current culture, not as a
                    // spreadsheet date value.
                    string ArrivalTimeString = DateTime.Now.ToLocalTime().ToString();
                    row.CreateCell(0).SetCellValue(ArrivalTimeString);
                    // Values go in the same column order as the telemetry header row, columns 1
                    // through 22.
                    row.CreateCell(1).SetCellValue(_D_StarTrackerDecodeDataTelemetry.TS0TelemetryCMDCount);
                    row.CreateCell(2).SetCellValue(_D_StarTrackerDecodeDataTelemetry.TS1CorrectCMDCount);
                    row.CreateCell(3).SetCellValue(_D_StarTrackerDecodeDataTelemetry.TS2WrongCMDCount);
                    row.CreateCell(4).SetCellValue(_D_StarTrackerDecodeDataTelemetry.RecentExeCMD);
                    row.CreateCell(5).SetCellValue(_D_StarTrackerDecodeDataTelemetry.IDCodeNumber);
                    row.CreateCell(6).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Star_Success);
                    row.CreateCell(7).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ1);
                    row.CreateCell(8).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ2);
                    row.CreateCell(9).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ3);
                    row.CreateCell(10).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ4);
                    row.CreateCell(11).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_1);
                    row.CreateCell(12).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_2);
                    row.CreateCell(13).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Star_Number);
                    row.CreateCell(14).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Mat_Number);
                    row.CreateCell(15).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Sequence_Num);
                    row.CreateCell(16).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Time_tran);
                    row.CreateCell(17).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Time_pps);
                    row.CreateCell(18).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Time_Valid);
                    row.CreateCell(19).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Time_expo);
                    row.CreateCell(20).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_3);
                    row.CreateCell(21).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_4);
                    row.CreateCell(22).SetCellValue(_D_StarTrackerDecodeDataTelemetry.PCB_Tempature);
                    // The updated workbook is serialised over the existing file through a second
                    // stream opened for writing on the same path.
                    FileStream fsWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                    fsWrite.Flush();
                    wbOpen.Write(fsWrite);
                    wbOpen.Close();
                    fsWrite.Close();
                }
            }
        }


        /// <summary>
        /// Same load-append-save pattern as the telemetry method, writing a 15-column self-test row
        /// from a D_StarTrackerData. Command counts, ID code, sequence number, Time_Valid and
        /// Time_expo are left out.
        /// </summary>
        public void Save_D_StarTrackerSelftestDataToFile(object obj)
        {
            lock (saveLock)
            {
                if (IsSaveDecodeDataFileInit == false)
                {
                    Save_D_StarTrackerDecodeDataFilesInit();
                }
            }

            D_StarTrackerData _D_StarTrackerDecodeDataTelemetry = (D_StarTrackerData)obj;

            lock (saveLock)
            {
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                {
                    POIFSFileSystem ps = new POIFSFileSystem(fs);
                    IWorkbook wbOpen = new HSSFWorkbook(ps);

                    // Falls back to sheet index 1, the second sheet created by init.
                    ISheet sheet = wbOpen.GetSheet("自检指令数据");
                    if (sheet == null)
                    {
                        sheet = wbOpen.GetSheetAt(1);
                    }
                    int rowNum = sheet.LastRowNum;
                    rowNum = rowNum + 1;
                    // Same rollover as the telemetry method. Because all save methods share the
                    // file path, later saves of every kind also go to the new workbook.
                    if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        fs.Close();
                        IsSaveDecodeDataFileInit = false;
                        Save_D_StarTrackerSelftestDataToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowNum);
                    string ArrivalTimeString = DateTime.Now.ToLocalTime().ToString();
                    
                    // Cells 0-14 line up with the self-test header row written by init.
                    row.CreateCell(0).SetCellValue(ArrivalTimeString);
                    row.CreateCell(1).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Star_Success);
                    row.CreateCell(2).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ1);
                    row.CreateCell(3).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ2);
                    row.CreateCell(4).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ3);
                    row.CreateCell(5).SetCellValue(_D_StarTrackerDecodeDataTelemetry.QuatQ4);
                    row.CreateCell(6).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_1);
                    row.CreateCell(7).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_2);
                    row.CreateCell(8).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Star_Number);
                    row.CreateCell(9).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Mat_Number);
                    row.CreateCell(10).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Time_tran);
                    row.CreateCell(11).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Time_pps);
                    row.CreateCell(12).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_3);
                    row.CreateCell(13).SetCellValue(_D_StarTrackerDecodeDataTelemetry.Internal_4);
                    row.CreateCell(14).SetCellValue(_D_StarTrackerDecodeDataTelemetry.PCB_Tempature);
                   
                    FileStream fsWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                    fsWrite.Flush();
                    wbOpen.Write(fsWrite);
                    wbOpen.Close();
                    fsWrite.Close();
                }
            }
        }


        /// <summary>
        /// Appends one row of internal parameter values. obj must be a
        /// D_StarTrackerData_Control_Param, not the D_StarTrackerData the other two save methods
        /// take.
        /// </summary>
        public void Save_D_StarTrackerControlParamDataToFile(object obj)
        {
            lock (saveLock)
            {
                if (IsSaveDecodeDataFileInit == false)
                {
                    Save_D_StarTrackerDecodeDataFilesInit();
                }
            }

            D_StarTrackerData_Control_Param CPObj = (D_StarTrackerData_Control_Param)obj;

            lock (saveLock)
            {
                FileStream fs = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                {
                    POIFSFileSystem ps = new POIFSFileSystem(fs);
                    IWorkbook wbOpen = new HSSFWorkbook(ps);

                    // Falls back to index 2, the third sheet created by init.
                    ISheet sheet = wbOpen.GetSheet("内部参数数据");
                    if (sheet == null)
                    {
                        sheet = wbOpen.GetSheetAt(2);
                    }
                    int rowNum = sheet.LastRowNum;
                    rowNum = rowNum + 1;
                    if (rowNum > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                    {
                        // 工作表行数已满，另建新文件继续记录
                        fs.Close();
                        IsSaveDecodeDataFileInit = false;
                        Save_D_StarTrackerControlParamDataToFile(obj);
                        return;
                    }
                    IRow row = sheet.CreateRow(rowNum);
                    string ArrivalTimeString = DateTime.Now.ToLocalTime().ToString();

                    // Cells 0-27 line up with the parameter header row. The five named settings
                    // sit in columns 15-19, between Internal_Reg9 and Internal_Reg10, as in the
                    // header.
                    row.CreateCell(0).SetCellValue(ArrivalTimeString);
                    row.CreateCell(1).SetCellValue(CPObj.CP_Centroiding_method);
                    row.CreateCell(2).SetCellValue(CPObj.CP_ROI);
                    row.CreateCell(3).SetCellValue(CPObj.CP_Thresh_ifadapt);
                    row.CreateCell(4).SetCellValue(CPObj.CP_Threshold_lit);
                    row.CreateCell(5).SetCellValue(CPObj.CP_Interval_grow);
                    row.CreateCell(6).SetCellValue(CPObj.CP_Internal_Reg1);
                    row.CreateCell(7).SetCellValue(CPObj.CP_Internal_Reg2);
                    row.CreateCell(8).SetCellValue(CPObj.CP_Internal_Reg3);
                    row.CreateCell(9).SetCellValue(CPObj.CP_Internal_Reg4);
                    row.CreateCell(10).SetCellValue(CPObj.CP_Internal_Reg5);
                    row.CreateCell(11).SetCellValue(CPObj.CP_Internal_Reg6);
                    row.CreateCell(12).SetCellValue(CPObj.CP_Internal_Reg7);
                    row.CreateCell(13).SetCellValue(CPObj.CP_Internal_Reg8);
                    row.CreateCell(14).SetCellValue(CPObj.CP_Internal_Reg9);                   
                    row.CreateCell(15).SetCellValue(CPObj.CP_Exposure_time);
                    row.CreateCell(16).SetCellValue(CPObj.CP_Exposure_gap);
                    row.CreateCell(17).SetCellValue(CPObj.CP_Analog_offset);
                    row.CreateCell(18).SetCellValue(CPObj.CP_Clamp_param);
                    row.CreateCell(19).SetCellValue(CPObj.CP_Roi_param);
                    row.CreateCell(20).SetCellValue(CPObj.CP_Internal_Reg10);
                    row.CreateCell(21).SetCellValue(CPObj.CP_Internal_Reg11);
                    row.CreateCell(22).SetCellValue(CPObj.CP_Internal_Reg12);
                    row.CreateCell(23).SetCellValue(CPObj.CP_Internal_Reg13);
                    row.CreateCell(24).SetCellValue(CPObj.CP_Internal_Reg14);
                    row.CreateCell(25).SetCellValue(CPObj.CP_Internal_Reg15);
                    row.CreateCell(26).SetCellValue(CPObj.CP_Internal_Reg16);
                    row.CreateCell(27).SetCellValue(CPObj.CP_Internal_Reg17);

                    // Write-back as in the other save methods. saveLock is released only after the
                    // workbook has been written and both the workbook and the write stream are
                    // closed.
                    FileStream fsWrite = new FileStream(SaveDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                    fsWrite.Flush();
                    wbOpen.Write(fsWrite);
                    wbOpen.Close();
                    fsWrite.Close();
                }
            }
        }


    }
}
