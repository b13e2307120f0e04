/*
 * Appends logged CAN frames to .xls workbooks on worker threads, one row per frame. The two thread
 * entry points differ only in the file path property and the sheet name they pass to
 * SaveCANChannelDataToFile. That method reopens the whole workbook, appends rows after the last
 * used row and writes the workbook back. When a sheet would pass the .xls row limit, it calls
 * SaveCANChannelDataFilesInit and retries with whatever path the property then holds.
 */
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using ALMENEX.FlyoutWindows;
using ALMENEX.ViewWindows;

namespace ALMENEX.DataClass
{
    public partial class SaveCANChannelDataToFiles
    {
        /// <summary>
        /// 发送数据存储线程：每帧一行追加到SendData工作页。obj必须是SaveCANChannelDataStruct
        /// </summary>
        public void SaveCANChannelSendDataToFile_Thread(object obj)
        {
            // The object parameter matches the ParameterizedThreadStart signature; an argument of
            // any other type makes this cast throw InvalidCastException.
            SaveCANChannelDataToFile((SaveCANChannelDataStruct)obj, SaveSendDataFilePathName_CAN, "SendData");
        }

        /// <summary>
        /// 接收数据存储线程：每帧一行追加到ReceiveData工作页。obj必须是SaveCANChannelDataStruct
        /// </summary>
        public void SaveCANChannelReceiveDataToFile_Thread(object obj)
        {
            SaveCANChannelDataToFile((SaveCANChannelDataStruct)obj, SaveReceiveDataFilePathName_CAN, "ReceiveData");
        }

        private void SaveCANChannelDataToFile(SaveCANChannelDataStruct saveData, string filePathName, string sheetName)
        {
            // 存储文件在打开CAN设备时创建
            if (filePathName == null)
            {
                // Returns without saving when no file path is set yet, so frames passed here
                // before the files exist are not recorded.
                return;
            }
            // The read, append and write below all run under a lock on the path string, so two
            // threads writing the same file do not interleave and lose each other's rows.
            lock (filePathName)
            {
                FileStream fileStreamIN = new FileStream(filePathName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                IWorkbook workbook = new HSSFWorkbook(fileStreamIN);
                fileStreamIN.Close();
                // Falls back to the first sheet when the workbook has no sheet with the expected
                // name.
                ISheet sheet = workbook.GetSheet(sheetName) ?? workbook.GetSheetAt(0);
                int rowNumber = sheet.LastRowNum;
                // EXCEL97.LastRowIndex is 65535. With LastRowNum 65530 and 10 frames, 65540
                // exceeds it, so the whole batch goes to a new file rather than being split across
                // two.
                if (rowNumber + saveData.ObjectLength > NPOI.SS.SpreadsheetVersion.EXCEL97.LastRowIndex)
                {
                    // 工作表行数已满，另建新文件继续记录；别的线程已另建时直接写入新文件
                    string currentFilePathName = sheetName == "SendData" ? SaveSendDataFilePathName_CAN : SaveReceiveDataFilePathName_CAN;
                    if (currentFilePathName == filePathName)
                    {
                        SaveCANChannelDataFilesInit();
                    }
                    // The property is read again after the init call, so the retry targets the new
                    // file; the retry runs while this call still holds the lock on the old path.
                    SaveCANChannelDataToFile(saveData, sheetName == "SendData" ? SaveSendDataFilePathName_CAN : SaveReceiveDataFilePathName_CAN, sheetName);
                    return;
                }
                for (uint i = 0; i < saveData.ObjectLength; i++)
                {
                    CANDataDisplayStruct frame = CANProcess.Get_CAN_Frame_Display(saveData.CANDataObject[i]);
                    // The pre-increment puts the first frame on the row after LastRowNum, leaving
                    // existing rows and any header row untouched.
                    IRow row = sheet.CreateRow(++rowNumber);
                    row.CreateCell(0).SetCellValue(saveData.NowDataTimeString);
                    row.CreateCell(1).SetCellValue(saveData.SendCommandName);
                    row.CreateCell(2).SetCellValue(saveData.CANChannelNum);
                    row.CreateCell(3).SetCellValue(saveData.Direction);
                    row.CreateCell(4).SetCellValue(frame.CANIDNum);
                    row.CreateCell(5).SetCellValue(frame.CANFrameType);
                    row.CreateCell(6).SetCellValue(frame.CANFrameFormat);
                    row.CreateCell(7).SetCellValue(frame.CANFrameLength);
                    row.CreateCell(8).SetCellValue(frame.CANFrameData);
                    row.CreateCell(9).SetCellValue(frame.CANSourceID_SubSystem);
                    row.CreateCell(10).SetCellValue(frame.CANTargetID_SubSystem);
                }
                // The input stream was closed before this point, so the file can be reopened for
                // writing; the whole workbook, old rows included, is written back on every call.
                FileStream fileStreamOUT = new FileStream(filePathName, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                workbook.Write(fileStreamOUT);
                workbook.Close();
                fileStreamOUT.Close();
            }
        }
    }
}
