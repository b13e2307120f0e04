/*
 * Records decoded X-band telemetry and inject-command output in timestamped Excel 97 (.xls)
 * workbooks under the process's working directory, using NPOI's HSSF model. The constructor only
 * makes sure the base folder exists. SaveXBandDecodeDataFilesInit creates a workbook with four
 * sheets and their header rows. Each Save method runs that init lazily, reloads the whole
 * workbook, appends one row to its own sheet and writes the workbook back. All file access happens
 * under saveLock, which a C# lock lets the same thread re-enter, so init and the overflow
 * recursion can run while it is held.
 */
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.IO;

namespace ALMENEX.DataClass
{
    public class SaveXBandDecodeDataToFile
    {
        /// <summary>
        /// Base folder, fixed once in the constructor; the XBAND subfolder and each workbook path
        /// are built from it.
        /// </summary>
        string SaveDecodeDataFileDirPathName;
        /// <summary>
        /// Set only by init and read by all four Save methods, so every row goes into whichever
        /// file init created most recently.
        /// </summary>
        string SaveXBandDecodeDataFilePathName;//保存到文件路径
        /// <summary>
        /// Set by init once a new workbook is written, and cleared by a Save method when a sheet is
        /// full, which makes the next init start a new file. It is public, so outside code can also
        /// clear it to force a new file.
        /// </summary>
        public bool IsSaveXBandDecodeDataFileInit = false; //Excel文件是否初始化
        /// <summary>
        /// Guards the path, the flag and the file itself; init and every Save method lock this same
        /// object.
        /// </summary>
        private readonly object saveLock = new object();
        public SaveXBandDecodeDataToFile()
        {
            // GetCurrentDirectory returns the process working directory, so the save folder
            // depends on where the process was started from.
            string procDir = Directory.GetCurrentDirectory();//当前exe的路径
            SaveDecodeDataFileDirPathName = procDir + "\\SaveData\\DecodeData";//设定存储时的目录
            // CreateDirectory also creates any missing parent folders, so the SaveData level needs
            // no separate check.
            if (!Directory.Exists(SaveDecodeDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName);
            }
        }
        public void SaveXBandDecodeDataFilesInit()//Excel文件初始化
        {
            lock (saveLock)
            {
            // The name has one-second resolution, so two inits within the same second produce the
            // same path.
            SaveXBandDecodeDataFilePathName = SaveDecodeDataFileDirPathName + "\\XBAND\\" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xls";
            if (!Directory.Exists(SaveDecodeDataFileDirPathName + "\\XBAND"))
            {
                Directory.CreateDirectory(SaveDecodeDataFileDirPathName + "\\XBAND");
            }
            // If a file with this name already exists, nothing is written and the flag stays
            // false. The calling Save method then appends to the existing file, and every later
            // call runs init again.
            if (!File.Exists(SaveXBandDecodeDataFilePathName))//文件不存在
            {
                // HSSFWorkbook produces the binary Excel 97 format. That is why the file ends in
                // .xls and why the Save methods check rows against the EXCEL97 limit.
                IWorkbook workbook = new HSSFWorkbook();
                //发射机返回的遥测数据
                ISheet sheetT = workbook.CreateSheet("发射机遥测数据");
                // Row 0 of each sheet holds the headers, so data rows start at index 1. This sheet
                // has 31 columns (0 to 30), and their order must match the cells written in
                // SaveXBand_T_TelemetryDataToFile.
                IRow headerRowT = sheetT.CreateRow(0);
                headerRowT.CreateCell(0).SetCellValue("接收时间");
                headerRowT.CreateCell(1).SetCellValue("本振锁定遥测");
                headerRowT.CreateCell(2).SetCellValue("功率遥测");
                headerRowT.CreateCell(3).SetCellValue("温度遥测");
                headerRowT.CreateCell(4).SetCellValue("下位机看门狗定时计数");
                headerRowT.CreateCell(5).SetCellValue("下位机复位计数");
                headerRowT.CreateCell(6).SetCellValue("下位机CAN总线复位计数");
                headerRowT.CreateCell(7).SetCellValue("下位机间接指令计数");
                headerRowT.CreateCell(8).SetCellValue("数传发射机开关遥测");
                headerRowT.CreateCell(9).SetCellValue("数传码速率遥测");
                headerRowT.CreateCell(10).SetCellValue("电源遥测");
                headerRowT.CreateCell(11).SetCellValue("伪码状态");
                headerRowT.CreateCell(12).SetCellValue("回放正确状态遥测");
                headerRowT.CreateCell(13).SetCellValue("记录数据帧头遥测");
                headerRowT.CreateCell(14).SetCellValue("数传工作模式");
                headerRowT.CreateCell(15).SetCellValue("存储器1区状态遥测");
                headerRowT.CreateCell(16).SetCellValue("存储器2区状态遥测");
                headerRowT.CreateCell(17).SetCellValue("存储器3区状态遥测");
                headerRowT.CreateCell(18).SetCellValue("存储器4区状态遥测");
                headerRowT.CreateCell(19).SetCellValue("存储器1区空满遥测");
                headerRowT.CreateCell(20).SetCellValue("存储器2区空满遥测");
                headerRowT.CreateCell(21).SetCellValue("存储器3区空满遥测");
                headerRowT.CreateCell(22).SetCellValue("存储器4区空满遥测");
                headerRowT.CreateCell(23).SetCellValue("存储器1区记录数据量计数");
                headerRowT.CreateCell(24).SetCellValue("存储器2区记录数据量计数");
                headerRowT.CreateCell(25).SetCellValue("存储器3区记录数据量计数");
                headerRowT.CreateCell(26).SetCellValue("存储器4区记录数据量计数");
                headerRowT.CreateCell(27).SetCellValue("存储器1区回放数据量计数");
                headerRowT.CreateCell(28).SetCellValue("存储器2区回放数据量计数");
                headerRowT.CreateCell(29).SetCellValue("存储器3区回放数据量计数");
                headerRowT.CreateCell(30).SetCellValue("存储器4区回放数据量计数");
                // SetColumnWidth takes units of 1/256 of a character, so 18 * 256 makes the column
                // about 18 characters wide, which fits the receive-time text.
                sheetT.SetColumnWidth(0, 18 * 256);
                sheetT.SetColumnWidth(1, 20 * 256);
                //接收机返回的遥测数据
                ISheet sheetR = workbook.CreateSheet("接收机遥测数据");
                // This sheet has 19 columns (0 to 18), matching the cells written in
                // SaveXBand_R_TelemetryDataToFile.
                IRow headerRowR = sheetR.CreateRow(0);
                headerRowR.CreateCell(0).SetCellValue("接收时间");
                headerRowR.CreateCell(1).SetCellValue("载波锁定指示");
                headerRowR.CreateCell(2).SetCellValue("伪码锁定指示");
                headerRowR.CreateCell(3).SetCellValue("位同步指示");
                headerRowR.CreateCell(4).SetCellValue("帧同步指示");
                headerRowR.CreateCell(5).SetCellValue("解扰状态");
                headerRowR.CreateCell(6).SetCellValue("CRC校验");
                headerRowR.CreateCell(7).SetCellValue("程序注入指令存储区状态");
                headerRowR.CreateCell(8).SetCellValue("固存开关状态");
                headerRowR.CreateCell(9).SetCellValue("帧头符合计数");
                headerRowR.CreateCell(10).SetCellValue("直接指令计数");
                headerRowR.CreateCell(11).SetCellValue("数据注入指令存储区状态");
                headerRowR.CreateCell(12).SetCellValue("数据注入指令存储区指令数计数");
                headerRowR.CreateCell(13).SetCellValue("注入指令数传计数");
                headerRowR.CreateCell(14).SetCellValue("CAN总线帧计数");
                headerRowR.CreateCell(15).SetCellValue("电源遥测");
                headerRowR.CreateCell(16).SetCellValue("AGC遥测");
                headerRowR.CreateCell(17).SetCellValue("SNR遥测");
                headerRowR.CreateCell(18).SetCellValue("载波频偏");
                sheetR.SetColumnWidth(0, 18 * 256);
                //数据注入指令输出
                ISheet sheetIDataOutput = workbook.CreateSheet("数据注入指令输出");
                IRow headerRowIDataOutput = sheetIDataOutput.CreateRow(0);
                headerRowIDataOutput.CreateCell(0).SetCellValue("接收时间");
                headerRowIDataOutput.CreateCell(1).SetCellValue("注入的数据");
                sheetIDataOutput.SetColumnWidth(0, 18 * 256);
                // 0xFF * 256 sets a width of 255 characters, the widest column Excel allows, to
                // fit long hex strings of inject bytes.
                sheetIDataOutput.SetColumnWidth(1, 0xFF * 256);
                //程序注入指令输出
                ISheet sheetIProgramOutput = workbook.CreateSheet("程序注入指令输出");
                IRow headerRowIProgramOutput = sheetIProgramOutput.CreateRow(0);
                headerRowIProgramOutput.CreateCell(0).SetCellValue("接收时间");
                headerRowIProgramOutput.CreateCell(1).SetCellValue("注入的程序");
                sheetIProgramOutput.SetColumnWidth(0, 18 * 256);
                sheetIProgramOutput.SetColumnWidth(1, 0xFF * 256);
                // FileMode.Create replaces any file at the path. The flag is set only after the
                // write and close complete, so an exception here leaves it false.
                FileStream fileWrite = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Create, FileAccess.Write);
                workbook.Write(fileWrite);
                fileWrite.Close();
                IsSaveXBandDecodeDataFileInit = true;
            }
            }
        }
        //Xband发射机返回的遥测数据
        public void SaveXBand_T_TelemetryDataToFile(object obj)
        {
            // This first lock only makes the check-and-init step atomic. Init locks saveLock
            // again, which the same thread may do.
            lock (saveLock)
            {
                if (!IsSaveXBandDecodeDataFileInit)
                {
                    SaveXBandDecodeDataFilesInit();
                }
            }
            // The argument is typed object, and this cast throws if it is not an XBandData. The
            // throw can happen after init has already created the file.
            XBandData xBandData = (XBandData)obj;
            // The lock uses a private object as its monitor. All four Save methods and init
            // serialize on it, so the load-modify-save cycles do not interleave.
            lock (saveLock)
            {
                // The whole workbook is loaded from disk on every call, so each save costs more as
                // the file grows. FileShare.ReadWrite lets the write stream below open the same
                // path while this stream is still open.
                FileStream fileR = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem file = new POIFSFileSystem(fileR);
                IWorkbook workbook = new HSSFWorkbook(file);
                // Looks the sheet up by name first and falls back to position 0, where init
                // created it.
                ISheet sheet = workbook.GetSheet("发射机遥测数据") ?? workbook.GetSheetAt(0);
                // LastRowNum is the zero-based index of the last row. On a fresh file it is 0 (the
                // header row), so the first data row goes to index 1.
                int rowCount = sheet.LastRowNum;
                rowCount++;
                // EXCEL97.LastRowIndex is 65535, the last of the 65536 rows an .xls sheet holds.
                // When the last used row is 65535, rowCount becomes 65536 and the call rolls over
                // to a new file.
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fileR.Close();
                    // After the flag is cleared, the recursive call runs init, which creates a new
                    // timestamped file whose sheet holds only the header. The row is then written
                    // at index 1 of that file, still under the re-entered lock.
                    IsSaveXBandDecodeDataFileInit = false;
                    SaveXBand_T_TelemetryDataToFile(obj);
                    return;
                }
                // Cell indexes must match the header columns created in init. A new field needs a
                // header cell at the same index there.
                IRow row = sheet.CreateRow(rowCount);
                // DateTime.Now is already local time, so ToLocalTime returns it unchanged.
                // ToString uses the current culture, so the stored text depends on the machine's
                // regional settings.
                string receiveTime = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(receiveTime);
                row.CreateCell(1).SetCellValue(xBandData.OscillatorLock_XBand_T);
                row.CreateCell(2).SetCellValue(xBandData.PowerTelemetry_XBand_T);
                row.CreateCell(3).SetCellValue(xBandData.TemperatureTelemetry_XBand_T);
                row.CreateCell(4).SetCellValue(xBandData.WatchdogCounter_XBand_T);
                row.CreateCell(5).SetCellValue(xBandData.ResetCounter_XBand_T);
                row.CreateCell(6).SetCellValue(xBandData.CANResetCounter_XBand_T);
                row.CreateCell(7).SetCellValue(xBandData.IndirectCommand_XBand_T);
                row.CreateCell(8).SetCellValue(xBandData.SwithTelemetry_XBand_T);
                row.CreateCell(9).SetCellValue(xBandData.CodeRate_XBand_T);
                row.CreateCell(10).SetCellValue(xBandData.PowerSupplyTelemetry_XBand_T);
                row.CreateCell(11).SetCellValue(xBandData.PseudoCodeState_XBand_T);
                row.CreateCell(12).SetCellValue(xBandData.PlayBackState_XBand_T);
                row.CreateCell(13).SetCellValue(xBandData.RecodeDataFrameHeader_XBand_T);
                row.CreateCell(14).SetCellValue(xBandData.Workmode_XBand_T);
                row.CreateCell(15).SetCellValue(xBandData.Memory1State_XBand_T);
                row.CreateCell(16).SetCellValue(xBandData.Memory2State_XBand_T);
                row.CreateCell(17).SetCellValue(xBandData.Memory3State_XBand_T);
                row.CreateCell(18).SetCellValue(xBandData.Memory4State_XBand_T);
                row.CreateCell(19).SetCellValue(xBandData.Memory1EmptyORFullState_XBand_T);
                row.CreateCell(20).SetCellValue(xBandData.Memory2EmptyORFullState_XBand_T);
                row.CreateCell(21).SetCellValue(xBandData.Memory3EmptyORFullState_XBand_T);
                row.CreateCell(22).SetCellValue(xBandData.Memory4EmptyORFullState_XBand_T);
                row.CreateCell(23).SetCellValue(xBandData.Memory1RecordDataCounter_XBand_T);
                row.CreateCell(24).SetCellValue(xBandData.Memory2RecordDataCounter_XBand_T);
                row.CreateCell(25).SetCellValue(xBandData.Memory3RecordDataCounter_XBand_T);
                row.CreateCell(26).SetCellValue(xBandData.Memory4RecordDataCounter_XBand_T);
                row.CreateCell(27).SetCellValue(xBandData.Memory1ReplayDataCounter_XBand_T);
                row.CreateCell(28).SetCellValue(xBandData.Memory2ReplayDataCounter_XBand_T);
                row.CreateCell(29).SetCellValue(xBandData.Memory3ReplayDataCounter_XBand_T);
                row.CreateCell(30).SetCellValue(xBandData.Memory4ReplayDataCounter_XBand_T);
                // Write serializes the entire in-memory workbook, including the header and all
                // earlier rows, starting at the beginning of the existing file.
                FileStream fileWrite = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fileWrite.Flush();
                workbook.Write(fileWrite);
                // Closing the workbook after writing ends its use; the next call builds a fresh
                // one from disk.
                workbook.Close();
                fileWrite.Close();
            }
        }
        //Xband接收机返回的遥测数据
        public void SaveXBand_R_TelemetryDataToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveXBandDecodeDataFileInit)
                {
                    SaveXBandDecodeDataFilesInit();
                }
            }
            XBandData xBandData = (XBandData)obj;
            lock (saveLock)
            {
                FileStream fileR = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem file = new POIFSFileSystem(fileR);
                IWorkbook workbook = new HSSFWorkbook(file);
                // Looks the sheet up by name and falls back to index 1, the receiver sheet's
                // position in init.
                ISheet sheet = workbook.GetSheet("接收机遥测数据") ?? workbook.GetSheetAt(1);
                int rowCount = sheet.LastRowNum;
                rowCount++;
                // Same Excel 97 rollover as the transmitter method: a row index of 65536 clears
                // the flag and repeats the call on a new file.
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fileR.Close();
                    IsSaveXBandDecodeDataFileInit = false;
                    SaveXBand_R_TelemetryDataToFile(obj);
                    return;
                }
                // Cells 0 to 18 must stay aligned with the 19 receiver headers created in init.
                IRow row = sheet.CreateRow(rowCount);
                string receiveTime = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(receiveTime);
                row.CreateCell(1).SetCellValue(xBandData.CarrierLock_XBAND_R);
                row.CreateCell(2).SetCellValue(xBandData.PseudoCodeLock_XBAND_R);
                row.CreateCell(3).SetCellValue(xBandData.BitSync_XBAND_R);
                row.CreateCell(4).SetCellValue(xBandData.FrameSync_XBAND_R);
                row.CreateCell(5).SetCellValue(xBandData.DescrambleState_XBAND_R);
                row.CreateCell(6).SetCellValue(xBandData.CrcCheck_XBAND_R);
                row.CreateCell(7).SetCellValue(xBandData.ProgramUpdataMemoryState_XBAND_R);
                row.CreateCell(8).SetCellValue(xBandData.SequestrationSwitchState_XBAND_R);
                row.CreateCell(9).SetCellValue(xBandData.FrameHeaderCoincidence_XBAND_R);
                row.CreateCell(10).SetCellValue(xBandData.DirectCommandCounter_XBAND_R);
                row.CreateCell(11).SetCellValue(xBandData.DataInjectCommandMemState_XBAND_R);
                row.CreateCell(12).SetCellValue(xBandData.DateInjectCommandCounter_XBAND_R);
                row.CreateCell(13).SetCellValue(xBandData.InjectCommandOutputCounter_XBAND_R);
                row.CreateCell(14).SetCellValue(xBandData.CANFrameCounter_XBAND_R);
                row.CreateCell(15).SetCellValue(xBandData.PowerTelemetry_XBAND_R);
                row.CreateCell(16).SetCellValue(xBandData.AGCTelemetry_XBAND_R);
                row.CreateCell(17).SetCellValue(xBandData.SNRTelemetry_XBAND_R);
                row.CreateCell(18).SetCellValue(xBandData.CarrierFreqOffset_XBAND_R);
                FileStream fileWrite = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fileWrite.Flush();
                workbook.Write(fileWrite);
                workbook.Close();
                fileWrite.Close();
            }
        }
        //Xband接收机数据注入指令输出
        public void SaveXBand_R_InjectDataToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveXBandDecodeDataFileInit)
                {
                    SaveXBandDecodeDataFilesInit();
                }
            }
            // The argument must be a byte[]; the cast throws for any other type.
            byte[] inputData = (byte[])obj;
            lock (saveLock)
            {
                FileStream fileR = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem file = new POIFSFileSystem(fileR);
                IWorkbook workbook = new HSSFWorkbook(file);
                // Looks the sheet up by name and falls back to index 2, the data-inject sheet.
                ISheet sheet = workbook.GetSheet("数据注入指令输出") ?? workbook.GetSheetAt(2);
                int rowCount = sheet.LastRowNum;
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fileR.Close();
                    IsSaveXBandDecodeDataFileInit = false;
                    SaveXBand_R_InjectDataToFile(obj);
                    return;
                }
                IRow row = sheet.CreateRow(rowCount);
                string receiveTime = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(receiveTime);
                // Each byte becomes two uppercase hex digits and a space, so {0x0A, 0xFF} gives
                // "0A FF ". An empty array leaves the cell text empty.
                string byteValue = "";
                foreach (byte item in inputData)
                {
                    byteValue += item.ToString("X2") + " ";
                }
                row.CreateCell(1).SetCellValue(byteValue);
                FileStream fileWrite = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fileWrite.Flush();
                workbook.Write(fileWrite);
                workbook.Close();
                fileWrite.Close();
            }
        }
        //Xband接收机程序注入指令输出
        public void SaveXBand_R_InjectProgramToFile(object obj)
        {
            lock (saveLock)
            {
                if (!IsSaveXBandDecodeDataFileInit)
                {
                    SaveXBandDecodeDataFilesInit();
                }
            }
            // The argument must be a byte[]; the cast throws for any other type.
            byte[] inputData = (byte[])obj;
            lock (saveLock)
            {
                FileStream fileR = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                POIFSFileSystem file = new POIFSFileSystem(fileR);
                IWorkbook workbook = new HSSFWorkbook(file);
                // Looks the sheet up by name and falls back to index 3, the program-inject sheet.
                ISheet sheet = workbook.GetSheet("程序注入指令输出") ?? workbook.GetSheetAt(3);
                int rowCount = sheet.LastRowNum;
                rowCount++;
                if (rowCount > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录
                    fileR.Close();
                    IsSaveXBandDecodeDataFileInit = false;
                    SaveXBand_R_InjectProgramToFile(obj);
                    return;
                }
                IRow row = sheet.CreateRow(rowCount);
                string receiveTime = DateTime.Now.ToLocalTime().ToString();
                row.CreateCell(0).SetCellValue(receiveTime);
                // Formats the bytes the same way as the data-inject method, writing the whole
                // program payload into a single cell.
                string byteValue = "";
                foreach (byte item in inputData)
                {
                    byteValue += item.ToString("X2") + " ";
                }
                row.CreateCell(1).SetCellValue(byteValue);
                FileStream fileWrite = new FileStream(SaveXBandDecodeDataFilePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                fileWrite.Flush();
                workbook.Write(fileWrite);
                workbook.Close();
                fileWrite.Close();
            }
        }
    }
}
