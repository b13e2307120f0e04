/*
 * Records CAN frames in .xls workbooks, one for sent and one for received traffic, under
 * SaveData\SendData\CAN and SaveData\ReceiveData\CAN in the working directory. The constructor
 * creates the two root folders. SaveCANChannelDataFilesInit creates both workbooks under the same
 * timestamp name with identical header columns; the path fields stay null until it runs. Each save
 * method packs its arguments into a SaveCANChannelDataStruct. It then hands the struct to
 * SaveCANChannelSendDataToFile_Thread or SaveCANChannelReceiveDataToFile_Thread on a new
 * background thread.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.IO;
using System.Threading;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.DataClass
{
    public partial class SaveCANChannelDataToFiles
    {
        private string SaveSendDataFileDirPathName;
        private string SaveReceiveDataFileDirPathName;
        private string SaveSendDataFilePathName_CAN;
        private string SaveReceiveDataFilePathName_CAN;

        public SaveCANChannelDataToFiles()
        {
            string currentDirPath = Directory.GetCurrentDirectory();
            SaveSendDataFileDirPathName = currentDirPath + @"\SaveData\SendData";//根据当前执行路径构造发送数据存储根目录路径
            SaveReceiveDataFileDirPathName = currentDirPath + @"\SaveData\ReceiveData";//根据当前执行路径构造接收数据存储根目录路径

            if (!Directory.Exists(SaveSendDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveSendDataFileDirPathName);//创建发送数据存储根目录
            }

            if (!Directory.Exists(SaveReceiveDataFileDirPathName))
            {
                Directory.CreateDirectory(SaveReceiveDataFileDirPathName);//创建接收数据存储根目录
            }
        }

        public void SaveCANChannelDataFilesInit()
        {
            string nowDateTime = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");//生成以年-月-日-时-分-秒为格式的时间：2017-01-01-09-00-00
            // The send and receive files share one timestamp, so files created by the same init
            // can be matched by name.
            SaveSendDataFilePathName_CAN = SaveSendDataFileDirPathName + @"\CAN\" + nowDateTime + ".xls";//构造发送数据存储文件路径名称
            SaveReceiveDataFilePathName_CAN = SaveReceiveDataFileDirPathName + @"\CAN\" + nowDateTime + ".xls";//构造接收数据存储文件路径名称

            if (!Directory.Exists(SaveSendDataFileDirPathName + @"\CAN"))
            {
                Directory.CreateDirectory(SaveSendDataFileDirPathName + @"\CAN");//创建CAN数据工作目录
            }

            if (!Directory.Exists(SaveReceiveDataFileDirPathName + @"\CAN"))
            {
                Directory.CreateDirectory(SaveReceiveDataFileDirPathName + @"\CAN");//创建CAN数据工作目录
            }

            // If init runs twice within the same second, the name already exists and the existing
            // workbook is kept.
            if (!File.Exists(SaveSendDataFilePathName_CAN))
            {
                IWorkbook workbook = new HSSFWorkbook();//创建工作簿
                // The send and receive sheets differ only in sheet name and column widths; the
                // header cells are the same.
                ISheet sheetCAN = workbook.CreateSheet("SendData");//创建工作页

                IRow sheetRow0_CAN = sheetCAN.CreateRow(0);//创建Sheet的第一行，该行设置为列名
                sheetRow0_CAN.CreateCell(0).SetCellValue("时间");
                sheetRow0_CAN.CreateCell(1).SetCellValue("指令名称");
                sheetRow0_CAN.CreateCell(2).SetCellValue("CAN通道");
                sheetRow0_CAN.CreateCell(3).SetCellValue("传输方向");
                sheetRow0_CAN.CreateCell(4).SetCellValue("CAN ID");
                sheetRow0_CAN.CreateCell(5).SetCellValue("帧类型");
                sheetRow0_CAN.CreateCell(6).SetCellValue("帧格式");
                sheetRow0_CAN.CreateCell(7).SetCellValue("长度");
                sheetRow0_CAN.CreateCell(8).SetCellValue("数据内容");
                sheetRow0_CAN.CreateCell(9).SetCellValue("源地址");
                sheetRow0_CAN.CreateCell(10).SetCellValue("目的地址");

                sheetCAN.SetColumnWidth(0, 9 * 512);
                // The send sheet also widens column 1, the command name, to 34 characters. The
                // receive sheet leaves that column at the default width.
                sheetCAN.SetColumnWidth(1, 17 * 512);
                sheetCAN.SetColumnWidth(8, 12 * 512);

                FileStream fileStream_CAN = new FileStream(SaveSendDataFilePathName_CAN, FileMode.Create, FileAccess.Write);
                workbook.Write(fileStream_CAN);
                fileStream_CAN.Close();
            }

            if (!File.Exists(SaveReceiveDataFilePathName_CAN))
            {
                IWorkbook workbook = new HSSFWorkbook();//创建工作簿
                ISheet sheetCAN = workbook.CreateSheet("ReceiveData");//创建工作页

                IRow sheetRow0_CAN = sheetCAN.CreateRow(0);//创建Sheet的第一行，该行设置为列名
                sheetRow0_CAN.CreateCell(0).SetCellValue("时间");
                sheetRow0_CAN.CreateCell(1).SetCellValue("指令名称");
                sheetRow0_CAN.CreateCell(2).SetCellValue("CAN通道");
                sheetRow0_CAN.CreateCell(3).SetCellValue("传输方向");
                sheetRow0_CAN.CreateCell(4).SetCellValue("CAN ID");
                sheetRow0_CAN.CreateCell(5).SetCellValue("帧类型");
                sheetRow0_CAN.CreateCell(6).SetCellValue("帧格式");
                sheetRow0_CAN.CreateCell(7).SetCellValue("长度");
                sheetRow0_CAN.CreateCell(8).SetCellValue("数据内容");
                sheetRow0_CAN.CreateCell(9).SetCellValue("源地址");
                sheetRow0_CAN.CreateCell(10).SetCellValue("目的地址");

                sheetCAN.SetColumnWidth(0, 9 * 512);
                sheetCAN.SetColumnWidth(8, 12 * 512);

                FileStream fileStream_CAN = new FileStream(SaveReceiveDataFilePathName_CAN, FileMode.Create, FileAccess.Write);
                workbook.Write(fileStream_CAN);
                fileStream_CAN.Close();
            }
        }

        /// <summary>
        /// Both save methods build the same struct. Which worker gets it depends on the method
        /// called, not on direction: a direction of 0 passed here is labelled 接收 but still goes to
        /// SaveCANChannelSendDataToFile_Thread.
        /// </summary>
        public void SaveCANChannelSendDataToFile(string sNowDateTime, uint CANChannelNum, uint direction, VCI_CAN_OBJ[] CANDataObject, uint objectLength, string sendCommandName)
        {
            SaveCANChannelDataStruct data = new SaveCANChannelDataStruct();
            data.NowDataTimeString = sNowDateTime;
            // Channel numbers are stored one-based, so channel 0 is recorded as 1.
            data.CANChannelNum = CANChannelNum + 1;
            // Only 1 maps to 发送 (send); 0 and every other value map to 接收 (receive).
            if (direction == 1)
            {
                data.Direction = "发送";
            }
            else
            {
                data.Direction = "接收";
            }
            data.ObjectLength = objectLength;
            // A null command name becomes an empty string, so this field of the struct never holds
            // null.
            if (sendCommandName != null)
            {
                data.SendCommandName = sendCommandName;
            }
            else
            {
                data.SendCommandName = "";
            }
            // The frames and objectLength are passed to CANProcess.Copy_VCI_CAN_Objects before the
            // thread starts. data.CANDataObject is passed by ref, so that method can assign the
            // array.
            CANProcess.Copy_VCI_CAN_Objects(CANDataObject, ref data.CANDataObject, objectLength);

            // Start returns at once, so the caller does not wait on file I/O. IsBackground lets
            // the process exit without waiting for this thread. Nothing here orders the threads,
            // so frames from rapid calls may be handled in any order.
            Thread SaveCANChannelSendDataToFile_Thread1 = new Thread(SaveCANChannelSendDataToFile_Thread) { IsBackground = true };
            SaveCANChannelSendDataToFile_Thread1.Start(data);
        }

        public void SaveCANChannelReceiveDataToFile(string sNowDateTime, uint CANChannelNum, uint direction, VCI_CAN_OBJ[] CANDataObject, uint objectLength, string sendCommandName)
        {
            SaveCANChannelDataStruct data = new SaveCANChannelDataStruct();
            data.NowDataTimeString = sNowDateTime;
            data.CANChannelNum = CANChannelNum + 1;
            if (direction == 1)
            {
                data.Direction = "发送";
            }
            else
            {
                data.Direction = "接收";
            }
            data.ObjectLength = objectLength;
            if (sendCommandName != null)
            {
                data.SendCommandName = sendCommandName;
            }
            else
            {
                data.SendCommandName = "";
            }
            CANProcess.Copy_VCI_CAN_Objects(CANDataObject, ref data.CANDataObject, objectLength);

            Thread SaveCANChannelReceiveDataToFile_Thread1 = new Thread(SaveCANChannelReceiveDataToFile_Thread) { IsBackground = true };
            SaveCANChannelReceiveDataToFile_Thread1.Start(data);
        }
    }
}
