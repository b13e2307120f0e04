/*
 * A WPF window that runs three file jobs on background threads, each picking its input by
 * double-clicking a text box and starting from a button. The first job scans a capture file for
 * packets that begin with a fixed six-byte sync header. It checks each packet's counter and
 * checksum, logs one row per packet to an Excel sheet through a mutex-guarded queue drained by a
 * writer thread, and appends each accepted packet's payload to a .dat file. It then splits that
 * .dat file into image files at five-byte header and trailer markers. The other two jobs repack
 * 10-bit or 12-bit packed raw pixels into 16-bit big-endian values.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using ALMENEX.DataClass.ImageProcess;

namespace ALMENEX.ViewWindows.ImageProcess
{
    /// <summary>
    /// Interaction logic for ImageExtractWindow.xaml
    /// </summary>
    public partial class ImageExtractWindow : MetroWindow
    {
        //图像数据解析并提取
        public string sourceImageDataExtractFilePath;//要解析的文件路径
        bool IsSaveImageExtractDataFileInit = false; //是否建立Excel
        public string saveImageExtractEventDisplayFilePath;//保存Excel文件路径
        /// <summary>
        /// Set by SaveImageExtractDataInit before each extraction run; DecodeImageExtractData
        /// appends payload bytes to it and ExtractImageValidDataToFile later reads it back.
        /// </summary>
        public string saveImageExtractDataFilePath;  //解析提取出来的图像数据保存,原始图像解析数据，用于图像转换
        /// <summary>
        /// Only one writer thread is tracked; SaveImageExtractLogFileInit joins any previous one
        /// before it starts a new one.
        /// </summary>
        Thread saveExtractLogToFileThread;
        /// <summary>
        /// Shared stop signal for the log writer thread; the writer reads it once at the start of
        /// each pass, so a pass already under way finishes before the thread exits.
        /// </summary>
        bool isEndSaveExtractLogThread = false;
        /// <summary>
        /// Filled by DecodeImageExtractData on the extraction thread and drained by
        /// SaveExtractLogToFile on the writer thread; every access goes through
        /// MutexImageExtractLogQueue.
        /// </summary>
        Queue<ImageExtractLogData> imageExtractLogQueue = new Queue<ImageExtractLogData>();//操作队列
        Mutex MutexImageExtractLogQueue = new Mutex();
        bool isSaveExtractLogToFileThreadRunning = false;
        /// <summary>
        /// Set before the extraction thread starts and cleared in that thread's finally block, so a
        /// second click during a run returns at once.
        /// </summary>
        bool isImageExtractRunning = false;
        /// <summary>
        /// Bound to the state text box and the check-mode combo box in the constructor; its
        /// IsCalculateCheck value decides which packets' payloads are written.
        /// </summary>
        ImageProcessState imageProcessState = new ImageProcessState { StateDisplayString = "" };

        //RAW图像数据转换
        public string sourceImageRawSourceFilePath;//要转换的RAW图像数据
        public string sourceImageRawSource12To16FilePath; //要转换的RAW图像数据，12的转换为16bit的图像数据
        //图像有效数据转换
        private string sourceImageValidDataFilePath;//要转换的图像的有效数据提取（图像源文件）
        /// <summary>
        /// Counter of the last decoded packet, compared with the next one for continuity and
        /// repeats. Nothing in this window resets it, so it keeps its value from one extraction run
        /// to the next.
        /// </summary>
        byte lastPacketCounter = 0;
        public ImageExtractWindow()
        {
            InitializeComponent();
            // Both controls bind to the same state object, so text appended by
            // DisplayImageProcessInfo and the combo box selection share one source.
            this.ExtractStateRichTextBox.DataContext = imageProcessState;
            this.IsCalculateCheckExtratImageDataComboBox.DataContext = imageProcessState;
            // 0 means every packet's payload is saved whatever its checksum; 1 saves only packets
            // whose checksum matches.
            imageProcessState.IsCalculateCheck = 0;
        }
        /// <summary>
        /// 显示并保存工况状态数据
        /// </summary>
        /// <param name="infoString"></param>
        private void DisplayImageProcessInfo(string infoString)
        {
            // Appends rather than replaces, so the state box holds the whole history of messages.
            // It is called from the UI thread and from the worker threads alike.
            imageProcessState.StateDisplayString += infoString + Environment.NewLine;
        }
        /// <summary>
        /// 建立工况保存数据文件
        /// </summary>
        private void SaveImageExtractLogFileInit()
        {
            // The log goes under the process's current directory, in
            // SaveData\ImageData\ImageProcessLog, which is created if missing.
            string curDirectory = System.IO.Directory.GetCurrentDirectory();
            string dateString = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            string saveExtractLogDirectory = curDirectory + "\\SaveData\\ImageData\\ImageProcessLog";
            if (!System.IO.Directory.Exists(saveExtractLogDirectory))
            {
                System.IO.Directory.CreateDirectory(saveExtractLogDirectory);
            }
            // The second-resolution timestamp in the name gives each run its own workbook, e.g.
            // Log_ImageExtract followed by the timestamp and ".xlsx".
            saveImageExtractEventDisplayFilePath = saveExtractLogDirectory + "\\Log_ImageExtract" + dateString + ".xlsx";
            //建立Excel文件，写入表头
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("图像提取数据");
            // Row 0 holds the eleven column titles; the writer thread appends data rows after
            // sheet.LastRowNum, so its columns 0 to 10 line up with these headings.
            IRow Stitle = sheet.CreateRow(0);
            Stitle.CreateCell(0).SetCellValue("帧头");
            Stitle.CreateCell(1).SetCellValue("类型");
            Stitle.CreateCell(2).SetCellValue("包计数");
            Stitle.CreateCell(3).SetCellValue("包长度");
            Stitle.CreateCell(4).SetCellValue("保留");
            Stitle.CreateCell(5).SetCellValue("3C帧");
            Stitle.CreateCell(6).SetCellValue("有效数据长度");
            Stitle.CreateCell(7).SetCellValue("包号是否连续");
            Stitle.CreateCell(8).SetCellValue("是否为重复包");
            Stitle.CreateCell(9).SetCellValue("校验和");
            Stitle.CreateCell(10).SetCellValue("校验和是否正确");
            // NPOI widths are in 1/256 of a character, so 18 * 256 makes column 0 about 18
            // characters wide, enough for the six spaced hex bytes of the header.
            sheet.SetColumnWidth(0, 18 * 256);
            sheet.SetColumnWidth(1, 6 * 256);
            sheet.SetColumnWidth(2, 6 * 256);
            sheet.SetColumnWidth(3, 6 * 256);
            sheet.SetColumnWidth(4, 6 * 256);
            sheet.SetColumnWidth(5, 20 * 256);
            sheet.SetColumnWidth(6, 12 * 256);
            sheet.SetColumnWidth(7, 12 * 256);
            sheet.SetColumnWidth(8, 12 * 256);
            sheet.SetColumnWidth(9, 10 * 256);
            sheet.SetColumnWidth(10, 14 * 256);
            // The header-only workbook has to exist on disk before the writer thread starts,
            // because every writer pass opens it with FileMode.Open.
            FileStream fileout = new FileStream(saveImageExtractEventDisplayFilePath, FileMode.Create, FileAccess.Write);
            workbook.Write(fileout);
            fileout.Close();
            IsSaveImageExtractDataFileInit = true;
            // If a writer from an earlier run is still alive, it is told to stop and joined first,
            // so two threads never rewrite the same queue into different files.
            if (isSaveExtractLogToFileThreadRunning)
            {
                isEndSaveExtractLogThread = true;
                saveExtractLogToFileThread.Join();   //等待线程结束
                isSaveExtractLogToFileThreadRunning = false;
            }
            // The stop flag is cleared and leftover entries dropped before the new thread starts;
            // otherwise the new writer would exit after one pass or log rows from the old run.
            isEndSaveExtractLogThread = false;
            imageExtractLogQueue.Clear();
            //开启保存文件线程
            saveExtractLogToFileThread = new Thread(SaveExtractLogToFile);
            // The path is passed as the thread argument, so the writer keeps using this file even
            // if the field changes later.
            saveExtractLogToFileThread.Start(saveImageExtractEventDisplayFilePath);
            isSaveExtractLogToFileThreadRunning = true;
        }
        /// <summary>
        /// 线程保存抽取工况数据到日志文件
        /// </summary>
        /// <param name="obj"></param>
        private void SaveExtractLogToFile(object obj)
        {
            try
            {
                // Throws InvalidCastException if the thread was started without a string argument;
                // the catch below then shows it in a message box.
                string saveExtractLogFilePath = (string)obj;
                // Each pass reopens the workbook, appends all queued rows and rewrites the whole
                // file. This repeats until a pass that began with the end flag set, even when the queue is empty.
                while (true)
                {
                    //检测要保存的队列是否有数据
                    MutexImageExtractLogQueue.WaitOne();
                    // The flag is sampled under the same mutex as the count, so the final pass
                    // covers every entry enqueued before the extraction thread set the flag.
                    bool isLastPass = isEndSaveExtractLogThread;
                    ulong imageExtractLogCount = (ulong)imageExtractLogQueue.Count;
                    MutexImageExtractLogQueue.ReleaseMutex();

                    // The whole workbook is reloaded from disk on each pass, so the rows written
                    // by earlier passes are kept when it is saved again.
                    FileStream file = new FileStream(saveExtractLogFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    IWorkbook workbook = new XSSFWorkbook(file);
                    ISheet sheet = workbook.GetSheet("图像提取数据");
                    // Falls back to the first sheet if no sheet has the expected name.
                    if (sheet == null)
                    {
                        sheet = workbook.GetSheetAt(0);
                    }
                    // LastRowNum is 0 for a sheet that holds only the header row, so the first
                    // appended row lands at row 1.
                    int lastRowNum = sheet.LastRowNum;
                    // The count is refreshed after each dequeue, so entries that arrive during the
                    // pass are also written in this pass, not just the number seen at its start.
                    while (imageExtractLogCount != 0)
                    {
                        MutexImageExtractLogQueue.WaitOne();
                        ImageExtractLogData imageExtractLogData = imageExtractLogQueue.Dequeue();
                        imageExtractLogCount = (ulong)imageExtractLogQueue.Count;
                        MutexImageExtractLogQueue.ReleaseMutex();
                        // Rows are numbered in dequeue order, which is the order
                        // DecodeImageExtractData enqueued them, so the sheet follows packet order
                        // in the source file.
                        lastRowNum++;
                        IRow row3 = sheet.CreateRow(lastRowNum);
                        row3.CreateCell(0).SetCellValue(imageExtractLogData.frameHeaderImageData);
                        row3.CreateCell(1).SetCellValue(imageExtractLogData.frameType);
                        row3.CreateCell(2).SetCellValue(imageExtractLogData.packetCounter);
                        row3.CreateCell(3).SetCellValue(imageExtractLogData.packetLength);
                        row3.CreateCell(4).SetCellValue(imageExtractLogData.reserved);
                        row3.CreateCell(5).SetCellValue(imageExtractLogData.frame3C);
                        row3.CreateCell(6).SetCellValue(imageExtractLogData.validDataLength);//有效数据长度(B)
                        row3.CreateCell(7).SetCellValue(imageExtractLogData.isPacketNumContinued);
                        row3.CreateCell(8).SetCellValue(imageExtractLogData.isRepeatedPacket);
                        row3.CreateCell(9).SetCellValue(imageExtractLogData.packetCheckNum);
                        row3.CreateCell(10).SetCellValue(imageExtractLogData.isCheckCorrect);
                    }
                    //写入新的行数据后保存文件
                    FileStream fileout = new FileStream(saveExtractLogFilePath, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                    // Opening with FileMode.Open and no truncation writes the new workbook over
                    // the old bytes; the whole sheet is rewritten on every pass, even one with no
                    // new rows.
                    fileout.Flush();        //一定要Flush,不然写入Excel打开显示文件被占用错误
                    workbook.Write(fileout);
                    workbook.Close();
                    fileout.Close();
                    // The writer only exits after a pass that began with the stop flag set, which
                    // guarantees at least one full flush after the last entry.
                    if (isLastPass) break;
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as the workbook being locked by another program, ends the
                // writer thread after showing the message; later entries stay in the queue.
                MessageBox.Show(ex.Message, "SaveExtractLog-ERROR");
            }
        }
        /// <summary>
        /// 图像数据保存文件初始化
        /// </summary>
        private void SaveImageExtractDataInit()
        {
            // Payload data goes into SaveData\ImageData\ImageSourceData under the current
            // directory, beside the log folder.
            string curDirectory = System.IO.Directory.GetCurrentDirectory();
            string dateString = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            string saveExtractLogDirectory = curDirectory + "\\SaveData\\ImageData\\ImageSourceData";
            if (!System.IO.Directory.Exists(saveExtractLogDirectory))
            {
                System.IO.Directory.CreateDirectory(saveExtractLogDirectory);
            }
            saveImageExtractDataFilePath = saveExtractLogDirectory + "\\ImageSourceData_" + dateString + ".dat";
            // Creating and closing the stream leaves an empty file, so each run starts with no
            // payload bytes; DecodeImageExtractData then reopens it in Append mode per packet.
            FileStream fileout = new FileStream(saveImageExtractDataFilePath, FileMode.Create, FileAccess.Write);
            fileout.Close();
        }
        /// <summary>
        /// 点击选择图像数据提取的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageSourcePathFileTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                // The path is only stored here; Begin_ImageExtract_Click checks that the file
                // exists and has data.
                sourceImageDataExtractFilePath = openFileDialog.FileName;
                ImageSourcePathFileTextBox.Text = sourceImageDataExtractFilePath;
                DisplayImageProcessInfo("选择的提取文件：" + sourceImageDataExtractFilePath);
            }
        }
        /// <summary>
        /// 按下按钮开始图像数据解析处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Begin_ImageExtract_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns silently while an extraction thread is still running, so only one
                // extraction uses the shared fields at a time.
                if (isImageExtractRunning) return;
                if (sourceImageDataExtractFilePath == "")
                {
                    await DialogManager.ShowMessageAsync(this, "请选择需要提取的图像数据文件！", "Error", MessageDialogStyle.Affirmative);
                    return;
                }
                bool result = IsExistFileAndData(sourceImageDataExtractFilePath);
                if (result == false)
                {
                    await DialogManager.ShowMessageAsync(this, "选择的文件不存在或为空！", "Error", MessageDialogStyle.Affirmative);
                    return;
                }
                // Both output files are created before the worker starts. The worker appends to
                // the .dat file, and the log writer thread is already running by the time the
                // first packet is queued.
                SaveImageExtractDataInit();
                SaveImageExtractLogFileInit();
                Thread imageDataExtractThread = new Thread(ImageDataExtractProcess);
                imageDataExtractThread.IsBackground = true;
                // The flag is set before Start, so a quick second click cannot slip in before the
                // worker runs.
                isImageExtractRunning = true;
                imageDataExtractThread.Start();
            }
            catch (Exception ex)
            {
                await DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative);
            }
        }
        /// <summary>
        /// 判断文件是否存在且数据不为空
        /// </summary>
        /// <param name="filenamePath"></param>
        /// <returns></returns>
        public bool IsExistFileAndData(string filenamePath)
        {
            // False for a path that doesn't exist or for a file of length zero; callers use it to
            // reject inputs before starting a thread.
            if (File.Exists(filenamePath) == false)
            {
                return false;
            }
            else
            {
                FileStream file = new FileStream(filenamePath, FileMode.Open, FileAccess.Read);
                if (file.Length <= 0)
                {
                    return false;
                }
                file.Close();
            }
            return true;
        }
        /// <summary>
        /// 图像数据提取线程
        /// </summary>
        private async void ImageDataExtractProcess()
        {
            try
            {
                //读取原文件数据
                FileStream imageFileStreamFile = new FileStream(sourceImageDataExtractFilePath, FileMode.Open, FileAccess.Read);
                // The length is only used for the progress message; reading stops when Read
                // returns 0.
                long fileLength = imageFileStreamFile.Length;
                // A packet is recognised by this six-byte header, a type byte at index 6 in the
                // range 0 to 2, any counter byte at index 7, and the two length bytes at indexes 8
                // and 9.
                byte[] frameHeaderCodeImageDataExtract = { 0x3F, 0xA5, 0x3F, 0xA5, 0x3F, 0xA5 };
                byte rawImageCode = 0x00;
                byte jpgeImageCode = 0x01;
                byte vedioImageCode = 0x02;
                byte[] packetLength = { 0x04, 0x00 };  //包长度1024dec

                DisplayImageProcessInfo("打开文件: " + sourceImageDataExtractFilePath + ", 文件大小(B): " + fileLength);
                DisplayImageProcessInfo("开始提取文件......");

                // Bytes from each 4096-byte read are queued so that a header split across two
                // reads is still found.
                Queue<byte> sourceFileDataQueue = new Queue<byte>();
                byte[] readSourceFileData = new byte[4096]; //读取的原文件数据缓存
                bool isDetectSyncCode = false;  //是否检测到同步帧
                List<byte> frameDataBytes = new List<byte>();
                // Counts the bytes in frameDataBytes; DecodeImageExtractData uses it as the packet
                // length instead of the list's Count.
                UInt32 frameDataBytesLength = 0;
                while (true)
                {
                    int readSourceFileLength = imageFileStreamFile.Read(readSourceFileData, 0, 4096);
                    if (readSourceFileLength <= 0) break;
                    //创建队列检测帧数据
                    for (int i = 0; i < readSourceFileLength; i++) sourceFileDataQueue.Enqueue(readSourceFileData[i]);
                    // At least 10 bytes are needed to test the header, type and length fields;
                    // fewer than 10 wait for the next read or fall through to the tail handling
                    // after the loop.
                    while (sourceFileDataQueue.Count >= 10)
                    {
                        // A fresh copy of the queue is taken for every byte examined, so only
                        // indexes 0 to 9 of it are ever looked at.
                        byte[] readBytes = sourceFileDataQueue.ToArray();
                        //检测帧头
                        if (readBytes[0] == frameHeaderCodeImageDataExtract[0] && readBytes[1] == frameHeaderCodeImageDataExtract[1] &&
                            readBytes[2] == frameHeaderCodeImageDataExtract[2] && readBytes[3] == frameHeaderCodeImageDataExtract[3] &&
                            readBytes[4] == frameHeaderCodeImageDataExtract[4] && readBytes[5] == frameHeaderCodeImageDataExtract[5] &&
                            (readBytes[6] >= rawImageCode && readBytes[6] <= vedioImageCode) &&
                            (readBytes[8] == packetLength[0] && readBytes[9] == packetLength[1]))
                        {
                            // A new header closes the packet collected so far. It is decoded and
                            // logged before the buffer is cleared, so each packet runs from its
                            // own header up to the start of the next one.
                            isDetectSyncCode = true;
                            //解析提取的图像数据帧并保存
                            DecodeImageExtractData(frameDataBytes, frameDataBytesLength);
                            // The first time a header is seen the buffer is empty with length 0,
                            // and DecodeImageExtractData returns at once without logging.
                            frameDataBytes.Clear();
                            frameDataBytesLength = 0;
                            // Only the six header bytes are moved here; the type, counter and
                            // length bytes after them no longer match a header, so the else branch
                            // appends them one by one.
                            for (int i = 0; i < 6; i++)
                            {
                                frameDataBytes.Add(sourceFileDataQueue.Peek());
                                frameDataBytesLength++;
                                sourceFileDataQueue.Dequeue();
                            }
                        }
                        else
                        {
                            // Bytes before the first header are discarded; after it every byte
                            // that doesn't start a new header belongs to the current packet.
                            if (isDetectSyncCode)
                            {
                                frameDataBytes.Add(sourceFileDataQueue.Peek());
                                frameDataBytesLength++;
                            }
                            // Exactly one byte leaves the queue per pass when no header matches,
                            // so the scan moves forward one byte at a time.
                            sourceFileDataQueue.Dequeue();
                        }
                    }
                }
                //处理剩余的流最后的数据
                if (sourceFileDataQueue.Count > 0)
                {
                    // The last few bytes, fewer than 10, could never be tested as a header, so
                    // they are all counted as the end of the last packet.
                    foreach (byte tempByte in sourceFileDataQueue)
                    {
                        frameDataBytes.Add(tempByte);
                        frameDataBytesLength++;
                    }
                    // The final packet is decoded only if a header was ever found; a file without
                    // any header produces no log rows and an empty .dat file.
                    if (isDetectSyncCode)
                    {
                        DecodeImageExtractData(frameDataBytes, frameDataBytesLength);
                    }
                }
                imageFileStreamFile.Close();
                sourceFileDataQueue.Clear();
                frameDataBytes.Clear();
                readSourceFileData = null;
                DisplayImageProcessInfo("解析图像帧信息完成！");
                // Payload extraction runs on this same thread and finishes before the log writer
                // is stopped, because its try body contains no await.
                DisplayImageProcessInfo("图像有效数据内容保存在文件:" + saveImageExtractDataFilePath);
                //检测完成提取图像数据
                ExtractImageValidDataToFile(saveImageExtractDataFilePath);
                //结束加载并刷新工况事件日志线程
                isEndSaveExtractLogThread = true;
                // Joining makes sure the last log pass has written every queued row before the
                // completion message is shown.
                saveExtractLogToFileThread.Join();   //等待线程结束
                isSaveExtractLogToFileThreadRunning = false;

                DisplayImageProcessInfo("提取图像文件结束！" + Environment.NewLine);
                MessageBox.Show("文件:" + sourceImageDataExtractFilePath + "提取结束！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                // The worker is not the UI thread, so the error dialog is created through
                // Dispatcher.Invoke and the returned task is awaited.
                await Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative));
            }
            finally
            {
                // Cleared on success or failure, so the start button works again after an
                // exception.
                isImageExtractRunning = false;
            }
        }
        /// <summary>
        /// 解析发送的图像数据帧
        /// </summary>
        /// <param name="frameDataBytes">每个数据帧</param>
        /// <param name="frameDataBytesLength">数据长度</param>
        private void DecodeImageExtractData(List<byte> frameDataBytes, UInt32 frameDataBytesLength)
        {
            // Packets shorter than 1024 bytes, including the empty buffer passed on the first
            // header, return before logging and without changing lastPacketCounter.
            ImageExtractLogData imageExtractLogData = new ImageExtractLogData();
            //解析帧数据
            if (frameDataBytesLength < 1024)
            {
                return;
            }
            for (int i = 0; i < 6; i++)
            {
                // Builds the header as uppercase hex pairs separated by spaces with no trailing
                // space, e.g. "3F A5 3F A5 3F A5" for the expected header.
                if (i == 5) imageExtractLogData.frameHeaderImageData += frameDataBytes[i].ToString("X2");
                else imageExtractLogData.frameHeaderImageData = imageExtractLogData.frameHeaderImageData + frameDataBytes[i].ToString("X2") + " ";
            }
            // The type is written in lowercase hex with a 0x prefix, e.g. 0x02 for a type byte of
            // 2.
            imageExtractLogData.frameType = "0x" + frameDataBytes[6].ToString("x2");
            imageExtractLogData.packetCounter = frameDataBytes[7];
            // The length field is big-endian: bytes 0x04 and 0x00 give 0x0400 = 1024. The header
            // test has already required those two byte values, so every logged packet shows 1024.
            imageExtractLogData.packetLength = (UInt16)(((UInt16)frameDataBytes[8] << 8) | (UInt16)frameDataBytes[9]);
            imageExtractLogData.reserved = frameDataBytes[10];
            // Indexes 11 through 91, 81 bytes in all, are logged as one continuous lowercase hex
            // string; the saved payload starts right after them at index 92.
            imageExtractLogData.frame3C = "0x";
            for (int i = 0; i < 81; i++)
            {
                imageExtractLogData.frame3C += frameDataBytes[11+i].ToString("x2");
            }
            // This is the total packet length including header and checksum, not the payload
            // length, e.g. 1100 for a packet that saves 1100 - 92 - 2 = 1006 payload bytes.
            imageExtractLogData.validDataLength = frameDataBytesLength;
            //检测是否连续
            if (imageExtractLogData.packetCounter == (lastPacketCounter + 1))
            {
                // lastPacketCounter + 1 is computed as an int, so after 0xFF it is 256 and can
                // never equal a byte; the next branch treats 0 after 0xFF as continuous so the
                // wrap counts too. With lastPacketCounter still 0 on the first packet, a first
                // counter of 1 counts as continuous.
                imageExtractLogData.isPacketNumContinued = "是";
            }
            else if(imageExtractLogData.packetCounter == 0 && lastPacketCounter==0xFF)
                imageExtractLogData.isPacketNumContinued = "是";
            else {
                imageExtractLogData.isPacketNumContinued = "否";
            }
            //检测重复帧
            if (imageExtractLogData.packetCounter == lastPacketCounter)
            {
                // A counter equal to the previous one marks a repeat; such a packet is also marked
                // not continuous, because both tests use the same previous value.
                imageExtractLogData.isRepeatedPacket = "是";
            }
            else
            {
                imageExtractLogData.isRepeatedPacket = "否";
            }
            // Updated for every packet that reaches this point, whether or not its checksum is
            // correct.
            lastPacketCounter = imageExtractLogData.packetCounter;

            // The last two bytes of the packet are the received checksum, read big-endian.
            UInt16 packetCheckSource = (UInt16)((UInt16)frameDataBytes[(int)frameDataBytesLength - 2] << 8 |
                (UInt16)frameDataBytes[(int)frameDataBytesLength - 1]);
            // X2 sets a minimum of two hex digits, so 0x1A2B prints as 0x1A2B and 0x0005 prints as
            // 0x05.
            imageExtractLogData.packetCheckNum = "0x" + packetCheckSource.ToString("X2");
            //帧数据校验和计算
            UInt32 checksum = 0;
            // The checksum is a 16-bit ones'-complement sum of big-endian byte pairs over
            // everything but the last two bytes, with the carry folded back in once.
            UInt16 currentData = 0;
            int i1 = 0;
            // The sum is kept in 32 bits, which is enough for these lengths: about 500 words of at
            // most 0xFFFF each.
            while (i1 < (frameDataBytesLength - 2))
            {
                currentData = (UInt16)((UInt16)frameDataBytes[i1] << 8 | (UInt16)frameDataBytes[i1 + 1]);
                checksum += currentData;
                i1 += 2;
            }
            // Folding example: a sum of 0x2FFFE gives 0xFFFE + 0x2 = 0x10000; after the complement
            // and mask, 0xFFFEFFFF & 0xFFFF = 0xFFFF.
            currentData = (UInt16)(checksum >> 16);
            checksum = (checksum & 0xffff) + currentData;
            // The complement is masked to 16 bits, so it can be compared directly with the UInt16
            // checksum read from the packet.
            checksum = (~checksum) & 0xffff;
            // The "是"/"否" strings written here are the same ones the save test below compares
            // against.
            imageExtractLogData.isCheckCorrect = checksum == packetCheckSource ? "是" : "否";
            //保存解析的图像数据到文件
            if (imageProcessState.IsCalculateCheck == 0 ||
                (imageProcessState.IsCalculateCheck == 1 && imageExtractLogData.isCheckCorrect == "是"))
            {
                // The file is opened and closed for each packet in Append mode, so payloads pile
                // up in packet order across the whole run.
                FileStream saveImageDataFileStream = new FileStream(saveImageExtractDataFilePath, FileMode.Append, FileAccess.Write);
                // 64 + 28 = 92 skips the 11 fixed header fields and the 81 logged bytes; the loop
                // stops before the two checksum bytes, so a 1024-byte packet writes 930 bytes.
                for (int i = 64 + 28; i < frameDataBytesLength - 2; i++) saveImageDataFileStream.WriteByte(frameDataBytes[i]);
                saveImageDataFileStream.Close();
            }
            //存储图像提取数据
            MutexImageExtractLogQueue.WaitOne();
            // Under the mutex, the entry enqueued here is picked up by the writer thread's next
            // pass.
            imageExtractLogQueue.Enqueue(imageExtractLogData);
            ulong imageExtractLogCount = (ulong)imageExtractLogQueue.Count();
            MutexImageExtractLogQueue.ReleaseMutex();
        }
        /// <summary>
        /// 提取图像有效数据，按帧头帧尾将每幅图像保存为文件
        /// </summary>
        private async void ExtractImageValidDataToFile(object filename)
        {
            try
            {
                // Called from the extraction thread with the new .dat path, or on its own thread
                // from Begin_mageFileExtract_Click with the chosen file.
                DisplayImageProcessInfo("开始提取图像有效数据！");
                string imageValidDataFilePath = (string)filename;
                // An empty or missing file only produces a message here; processing still goes on
                // to open it.
                if (!IsExistFileAndData(imageValidDataFilePath)) DisplayImageProcessInfo("图像有效数据为空！" + imageValidDataFilePath);
                //读取有效图像数据
                FileStream imageFileStreamFile = new FileStream(imageValidDataFilePath, FileMode.Open, FileAccess.Read);
                long fileLength = imageFileStreamFile.Length;
                DisplayImageProcessInfo("打开文件: " + imageValidDataFilePath + ", 文件大小(B): " + fileLength);
                // Index 1 of both marker patterns is never compared. The byte in that position
                // must instead be a type code of 0, 1 or 2, and that code chooses the output
                // file's extension.
                byte[] frameHeaderCode = { 0xAA, 0x00, 0x01, 0xFF, 0xAA };
                byte[] frameEnderCode = { 0x2A, 0x00, 0xFF, 0x00, 0xAA };
                byte rawImageCode = 0x00;
                byte jpgeImageCode = 0x01;
                byte vedioImageCode = 0x02;
              
                Queue<byte> imageFileDataQueue = new Queue<byte>();
                // Data is read in 4096-byte blocks and queued, so a marker split across two reads
                // is still matched.
                byte[] readSourceFileData = new byte[4096]; //读取的原文件数据缓存
                // Collects the bytes of the current image between its header and trailer; it is
                // written out and emptied when the trailer is found.
                Queue<byte> oneImageDataBytesQueue = new Queue<byte>();
                UInt64 oneImageDataBytesLength = 0;
                // Only headers are looked for outside an image and only trailers inside one; a
                // header pattern that appears within an image is kept as image data.
                bool isDetectFrameHeaderCode = false;
                byte imageType = 0xFF;
                // Grows by one for each image saved in this call and becomes part of the file
                // name.
                int imageIndex = 0;
                while (true)
                {
                    int readSourceFileLength = imageFileStreamFile.Read(readSourceFileData, 0, 4096);
                    if (readSourceFileLength <= 0) break;
                    //创建队列检测帧数据
                    for (int i = 0; i < readSourceFileLength; i++) imageFileDataQueue.Enqueue(readSourceFileData[i]);
                    // Five bytes are needed to test a marker; fewer than five left at end of file
                    // are never examined and are dropped.
                    while (imageFileDataQueue.Count >= 5)
                    {
                        // Only indexes 0 to 4 of this copy are used to test for a marker.
                        byte[] readBytes = imageFileDataQueue.ToArray();
                        if (!isDetectFrameHeaderCode)
                        {
                            //检测帧头
                            if (readBytes[0] == frameHeaderCode[0] && readBytes[2] == frameHeaderCode[2] &&
                                readBytes[3] == frameHeaderCode[3] && readBytes[4] == frameHeaderCode[4] &&
                                (readBytes[1] == rawImageCode || readBytes[1] == jpgeImageCode || readBytes[1] == vedioImageCode))
                            {
                                // The header's type byte is remembered and decides the file
                                // extension when the matching trailer arrives.
                                isDetectFrameHeaderCode = true;
                                imageType = readBytes[1];
                                DisplayImageProcessInfo("提取到图像帧头内容！图像类型为：" + (imageType == rawImageCode ? "原图" : (imageType == jpgeImageCode ? "压缩" : "视频")));
                                oneImageDataBytesQueue.Clear();
                                oneImageDataBytesLength = 0;
                                // The continue skips the single-byte dequeue at the bottom of the
                                // loop, because the whole five-byte marker has already been
                                // removed.
                                for (int i = 0; i < 5; i++) imageFileDataQueue.Dequeue();   //删除帧头
                                continue;
                            }
                        }
                        else if (isDetectFrameHeaderCode)
                        {
                            //检测帧尾
                            if (readBytes[0] == frameEnderCode[0] && readBytes[2] == frameEnderCode[2] &&
                                readBytes[3] == frameEnderCode[3] && readBytes[4] == frameEnderCode[4] &&
                                (readBytes[1] == rawImageCode || readBytes[1] == jpgeImageCode || readBytes[1] == vedioImageCode))
                            {
                                // The type reported here is the one from the header, not the
                                // trailer; a different trailer type only adds a mismatch message
                                // and the image is still saved.
                                DisplayImageProcessInfo("提取到图像帧尾内容！图像类型为：" + (imageType == rawImageCode ? "原图" : (imageType == jpgeImageCode ? "压缩" : "视频")));
                                if (readBytes[1] != imageType) DisplayImageProcessInfo("与帧头内容不符！");
                                // File names use second resolution plus an image index, so two
                                // images closed within the same second get different names.
                                string currentDate = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
                                // The image name is based on the input path minus its extension; a
                                // path with no '.' gives -1 here, Substring throws, and the catch
                                // shows the error.
                                int pointPosition = imageValidDataFilePath.LastIndexOf('.');
                                // Example: for "ImageSourceData_T.dat" with time stamp S, the
                                // first image becomes "ImageSourceData_T_S_0" and the next
                                // "ImageSourceData_T_S_1".
                                string imageFilePathName = imageValidDataFilePath.Substring(0, pointPosition) + "_" + currentDate + "_" + (imageIndex++);
                                // Type 0 gives .raw, type 1 gives .jpg, and any other accepted
                                // type gives .h264.
                                imageFilePathName += imageType == rawImageCode ? ".raw" : (imageType == jpgeImageCode ? ".jpg" : ".h264");
                                FileStream saveImageFileStream = new FileStream(imageFilePathName, FileMode.Create, FileAccess.Write);
                                // Draining the queue while writing also empties it for the next
                                // image, so no data carries over.
                                while (oneImageDataBytesQueue.Count>0)
                                {
                                    saveImageFileStream.WriteByte(oneImageDataBytesQueue.Dequeue());
                                }
                                saveImageFileStream.Close();
                                DisplayImageProcessInfo("图像文件保存为" + imageFilePathName + "!");
                                // Back to header search; any bytes between this trailer and the
                                // next header are thrown away.
                                isDetectFrameHeaderCode = false;
                                for (int i = 0; i < 5; i++) imageFileDataQueue.Dequeue();   //删除帧尾
                                continue;
                            }
                            else
                            {
                                //保存一个图像到队列
                                oneImageDataBytesQueue.Enqueue(imageFileDataQueue.Peek());
                                // The byte is only peeked here; the shared dequeue below removes
                                // it, so each byte is handled once.
                                oneImageDataBytesLength++;
                            }
                        }
                        // Reached for a non-marker byte in either state: outside an image it is
                        // discarded, inside one it has just been copied into the image queue.
                        imageFileDataQueue.Dequeue();
                    }
                }
                // An image whose trailer never arrives before end of file is not written.
                imageFileStreamFile.Close();
                DisplayImageProcessInfo("提取图像有效数据到文件结束！");
            }
            catch (Exception ex)
            {
                await Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative));
            }
        }
        
        /// <summary>
        /// 点击选择需要转换的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageRawFileConvertTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "raw files(*.raw)|*.raw|dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                // Only stored here; Begin_RawConvert_Click checks that the file exists and is not
                // empty before starting the thread.
                sourceImageRawSourceFilePath = openFileDialog.FileName;
                ImageRawFileConvertTextBox.Text = sourceImageRawSourceFilePath;
                DisplayImageProcessInfo("选择的转换的RAW文件：" + sourceImageRawSourceFilePath);
            }
        }
        /// <summary>
        /// 转换图片原格式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Begin_RawConvert_Click(object sender, RoutedEventArgs e)
        {
            // No running flag is checked, so each click starts another conversion thread.
            if (sourceImageRawSourceFilePath == "")
            {
                await DialogManager.ShowMessageAsync(this, "请选择需要转换的图像RAW文件！", "Error", MessageDialogStyle.Affirmative);
                return;
            }
            bool result = IsExistFileAndData(sourceImageRawSourceFilePath);
            if (result == false)
            {
                await DialogManager.ShowMessageAsync(this, "选择的文件不存在或为空！", "Error", MessageDialogStyle.Affirmative);
                return;
            }
            try
            {
                //开启图像的原图转换线程
                Thread imageRawFileConvertThread = new Thread(ImageRawFileConvertProcess);
                // A background thread does not keep the process alive once the window's app exits.
                imageRawFileConvertThread.IsBackground = true;
                imageRawFileConvertThread.Start();
            }
            catch (Exception ex)
            {
                await DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative);
            }
        }
        /// <summary>
        /// 图像格式转换线程
        /// </summary>
        private async void ImageRawFileConvertProcess()
        {
            try
            {
                //读取原文件数据
                FileStream imageFileStreamFile = new FileStream(sourceImageRawSourceFilePath, FileMode.Open, FileAccess.Read);
                // Each 5-byte group holds four 10-bit pixels packed with the most significant bit
                // first, and each pixel is written as two big-endian bytes, so 5 input bytes
                // become 8 output bytes.
                long fileLength = imageFileStreamFile.Length;
                DisplayImageProcessInfo("打开文件: " + sourceImageRawSourceFilePath + ", 文件大小(B): " + fileLength);
                DisplayImageProcessInfo("开始转换文件......");
                // Buffers are reused for every group; bit16Data is reset per pixel before its bits
                // are ORed in.
                byte[] readSourceFileData = new byte[5]; //读取的原文件数据缓存
                byte[] bitData = new byte[40]; //一个字节的bytes
                UInt16[] bit16Data = new UInt16[4];//每10bit数据保存
                byte[] writeByte = new byte[8];
                //计算图像转到目标文件路径
                int pointPosition = sourceImageRawSourceFilePath.LastIndexOf('.');
                // The output goes next to the input with "-convert.raw" in place of the extension,
                // e.g. "a.raw" becomes "a-convert.raw"; an existing file of that name is replaced.
                string convertImageRawTargetFilePath = sourceImageRawSourceFilePath.Substring(0, pointPosition) + "-convert.raw";
                FileStream saveConvertImageRawFilestream = new FileStream(convertImageRawTargetFilePath, FileMode.Create, FileAccess.Write);
                while (true)
                {
                    // Reads that return fewer than 5 bytes, such as a short final group, are
                    // skipped without writing anything or logging a message.
                    int readSourceFileLength = imageFileStreamFile.Read(readSourceFileData, 0, 5);
                    //5bytes最后一个数据，最后一个像素，是8bytes的数据
                    if (readSourceFileLength <= 0) break;
                    if (readSourceFileLength == 5)
                    {
                        // The bytes are spread into 40 single-bit entries, with bit 7 of byte 0 at
                        // index 0.
                        for (int i = 0; i < 5; i++)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                bitData[i * 8 + j] = (byte)(readSourceFileData[i] >> (7 - j) & 0x01);
                            }
                        }
                        // Example: input FF C0 00 00 00 gives bits 1111111111 then zeros, so pixel
                        // 0 is 0x3FF and is written as 03 FF; pixels 1 to 3 are 00 00.
                        for (int i = 0; i < 4; i++)
                        {
                            bit16Data[i] = 0;
                            for (int j = 0; j < 10; j++)
                            {
                                // Bit j of the pixel's 10-bit slice goes to position 9 - j, so the
                                // first bit read becomes the highest of the 10.
                                bit16Data[i] = (UInt16)(bit16Data[i] | (bitData[i * 10 + j] << (9 - j)));
                            }
                            // The high byte is written first, so each 16-bit pixel is stored
                            // big-endian with its top six bits zero.
                            writeByte[i * 2] = (byte)((bit16Data[i] >> 8) & 0xFF);
                            writeByte[i * 2 + 1] = (byte)(bit16Data[i] & 0xFF);
                        }
                        //将提取的图像数据保存起文件
                        saveConvertImageRawFilestream.Write(writeByte, 0, 8);
                    }
                }
                // The output is closed before the messages so that the file is complete when the
                // user is told.
                saveConvertImageRawFilestream.Close();
                DisplayImageProcessInfo("转换的图像数据保存在文件:" + convertImageRawTargetFilePath);
                DisplayImageProcessInfo("转换图像文件结束！" + Environment.NewLine);
                MessageBox.Show("文件:" + sourceImageRawSourceFilePath + "转换结束！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                imageFileStreamFile.Close();
            }
            catch (Exception ex)
            {
                await Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative));
            }
        }
        /// <summary>
        /// 点击选择需要转换的图像数据文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageFileExtractTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                // Only stored here; Begin_mageFileExtract_Click checks it before starting the
                // split thread.
                sourceImageValidDataFilePath = openFileDialog.FileName;
                ImageFileExtractTextBox.Text = sourceImageValidDataFilePath;
                DisplayImageProcessInfo("选择的图像有效数据文件：" + sourceImageValidDataFilePath);
            }
        }
        /// <summary>
        /// 按下按钮提取图像数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Begin_mageFileExtract_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // This job runs only the split of ExtractImageValidDataToFile on an existing
                // payload file, without packet decoding or log writing.
                if (sourceImageValidDataFilePath == "")
                {
                    await DialogManager.ShowMessageAsync(this, "请选择需要提取的图像有效数据文件！", "Error", MessageDialogStyle.Affirmative);
                    return;
                }
                bool result = IsExistFileAndData(sourceImageValidDataFilePath);
                if (result == false)
                {
                    await DialogManager.ShowMessageAsync(this, "选择的文件不存在或为空！", "Error", MessageDialogStyle.Affirmative);
                    return;
                }
                Thread imageValidDataToFileThread = new Thread(ExtractImageValidDataToFile);
                imageValidDataToFileThread.IsBackground = true;
                // The path goes through Thread.Start as the object argument that
                // ExtractImageValidDataToFile casts back to a string.
                imageValidDataToFileThread.Start(sourceImageValidDataFilePath);
            }
            catch (Exception ex)
            {
                await DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative);
            }
        }
        /// <summary>
        /// 点击选择需要转换的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImageRawFileConvert12To16TextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "raw files(*.raw)|*.raw|dat files(*.dat)|*.dat|bin files(*.bin)|*.bin|All files(*.*)|*.*";
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == true)
            {
                // Only stored here; Begin_RawConvert12To16_Click checks that the file exists and
                // has data before converting.
                sourceImageRawSource12To16FilePath = openFileDialog.FileName;
                ImageRawFileConvert12To16TextBox.Text = sourceImageRawSource12To16FilePath;
                DisplayImageProcessInfo("选择的转换的RAW文件：" + sourceImageRawSource12To16FilePath);
            }
        }
        /// <summary>
        /// 转换图片原格式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Begin_RawConvert12To16_Click(object sender, RoutedEventArgs e)
        {
            // As with the 10-bit job, there is no running guard, so repeated clicks start more
            // threads.
            if (sourceImageRawSource12To16FilePath == "")
            {
                await DialogManager.ShowMessageAsync(this, "请选择需要转换的图像RAW文件！", "Error", MessageDialogStyle.Affirmative);
                return;
            }
            bool result = IsExistFileAndData(sourceImageRawSource12To16FilePath);
            if (result == false)
            {
                await DialogManager.ShowMessageAsync(this, "选择的文件不存在或为空！", "Error", MessageDialogStyle.Affirmative);
                return;
            }
            try
            {
                //开启图像的原图转换线程
                Thread imageRawFileConvertThread = new Thread(ImageRawFileConvert12To16Process);
                imageRawFileConvertThread.IsBackground = true;
                imageRawFileConvertThread.Start();
            }
            catch (Exception ex)
            {
                await DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative);
            }

        }
        /// <summary>
        /// 图像格式转换线程:12bit的转换为16bit的图像
        /// </summary>
        private async void ImageRawFileConvert12To16Process()
        {
            try
            {
                //读取原文件数据
                FileStream imageFileStreamFile = new FileStream(sourceImageRawSource12To16FilePath, FileMode.Open, FileAccess.Read);
                // Each 3-byte group holds two 12-bit pixels packed with the most significant bit
                // first, each written as two big-endian bytes, so 3 input bytes become 4 output
                // bytes.
                long fileLength = imageFileStreamFile.Length;
                DisplayImageProcessInfo("打开文件: " + sourceImageRawSource12To16FilePath + ", 文件大小(B): " + fileLength);
                DisplayImageProcessInfo("开始转换文件......");
                // The buffers are sized for one 3-byte group and reused on every read.
                byte[] readSourceFileData = new byte[3]; //读取的原文件数据缓存
                byte[] bitData = new byte[24]; //一个字节的bytes
                UInt16[] bit16Data = new UInt16[2];//每12bit数据保存
                byte[] writeByte = new byte[4];
                //计算图像转到目标文件路径
                int pointPosition = sourceImageRawSource12To16FilePath.LastIndexOf('.');
                // It uses the same "-convert.raw" naming as the 10-bit job, so converting the same
                // file with both jobs writes to one output path.
                string convertImageRawTargetFilePath = sourceImageRawSource12To16FilePath.Substring(0, pointPosition) + "-convert.raw";
                FileStream saveConvertImageRawFilestream = new FileStream(convertImageRawTargetFilePath, FileMode.Create, FileAccess.Write);
                while (true)
                {
                    int readSourceFileLength = imageFileStreamFile.Read(readSourceFileData, 0, 3);
                    //3bytes最后一个数据，最后一个像素，是4bytes的数据
                    if (readSourceFileLength <= 0) break;
                    // Unlike the 10-bit job, a short read is reported in the state box, and those
                    // leftover bytes are dropped.
                    if (readSourceFileLength == 3)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                bitData[i * 8 + j] = (byte)(readSourceFileData[i] >> (7 - j) & 0x01);
                            }
                        }
                        // Example: input AB CD EF gives pixel 0 = 0xABC and pixel 1 = 0xDEF,
                        // written as 0A BC 0D EF.
                        for (int i = 0; i < 2; i++)
                        {
                            bit16Data[i] = 0;
                            for (int j = 0; j < 12; j++)
                            {
                                // Bit j of the pixel's 12-bit slice goes to position 11 - j, so
                                // each pixel fills the low 12 bits and its top four bits stay
                                // zero.
                                bit16Data[i] = (UInt16)(bit16Data[i] | (bitData[i * 12 + j] << (11 - j)));
                            }
                            writeByte[i * 2] = (byte)((bit16Data[i] >> 8) & 0xFF);
                            writeByte[i * 2 + 1] = (byte)(bit16Data[i] & 0xFF);
                        }
                        //将提取的图像数据保存起文件
                        saveConvertImageRawFilestream.Write(writeByte, 0, 4);
                    }
                    else
                    {
                        // This message is written once for each short read, which is normally just
                        // the final partial group.
                        DisplayImageProcessInfo("文件尾字节数不足！" + Environment.NewLine);
                    }
                }
                saveConvertImageRawFilestream.Close();
                DisplayImageProcessInfo("转换的图像数据保存在文件:" + convertImageRawTargetFilePath);
                DisplayImageProcessInfo("转换图像文件结束！" + Environment.NewLine);
                MessageBox.Show("文件:" + sourceImageRawSource12To16FilePath + "转换结束！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                imageFileStreamFile.Close();
            }
            catch (Exception ex)
            {
                await Dispatcher.Invoke(() => DialogManager.ShowMessageAsync(this, ex.Message, "Error", MessageDialogStyle.Affirmative));
            }
        }

    }
}
