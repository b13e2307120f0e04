/*
 * Code-behind for a window that collects a compressed image data file and an output folder, then
 * runs decompression on a background thread. All three bound controls share one ImageDecompress
 * instance. File and folder picks made by double-clicking the text boxes are stored in its
 * properties, and the start button reads them back through its existence checks. Status lines are
 * appended through the dispatcher, and errors are shown in a Metro dialog that can be raised from
 * any thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ALMENEX.DataClass.ImageProcess;

using System.Threading;//多线程时使用
using MahApps.Metro.Controls.Dialogs;//弹出MessageBox时使用

namespace ALMENEX.ViewWindows.ImageProcess
{
    /// <summary>
    /// ImageDecompressWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ImageDecompressWindow
    {
        /// <summary>
        /// 存放运行状态信息
        /// </summary>
        ImageDecompress imageDecompress = new ImageDecompress();

        //--------------------------------------------------------------------
        public ImageDecompressWindow()
        {
            InitializeComponent();

            // Must follow InitializeComponent, since the named controls are created there.
            DataAndControlBinging_Init();
        }

        /// <summary>
        /// 控件绑定数据初始化
        /// </summary>
        private void DataAndControlBinging_Init()
        {
            //数据绑定
            ProcessStateRichTextBox.DataContext = imageDecompress;
            CompressedImageFileTextBox.DataContext = imageDecompress;
            DecompressedImageFilesDirectoryTextBox.DataContext = imageDecompress;
        }

        /// <summary>
        /// 在主界面上实时显示分析信息
        /// </summary>
        /// <param name="infoString"></param>
        private void DisplayImageProcessInfo(string infoString)
        {
            // BeginInvoke queues the update on the UI thread without blocking, so callers may be
            // on any thread, and updates apply in queued order.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Past 4000 characters the log restarts with just the new message rather than
                // dropping old lines, so at 4100 characters the next message becomes the whole
                // text.
                if (imageDecompress.StateDisplayString.Length > 4000)
                {
                    imageDecompress.StateDisplayString = infoString + Environment.NewLine;
                }
                else
                {
                    imageDecompress.StateDisplayString = imageDecompress.StateDisplayString + infoString + Environment.NewLine;
                }
            }));
        }

        /// <summary>
        /// 选择待解压的图像数据文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompressedImageFileTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // Offers .dat files first, with an all-files fallback.
                ofd.Filter = "dat files(*.dat)|*.dat|All files(*.*)|*.*";
                // Restores the process's current directory after the dialog closes.
                ofd.RestoreDirectory = true;
                // Cancelling keeps the previously chosen path and logs nothing.
                if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;

                imageDecompress.CompressedImageFilePath = ofd.FileName;

                //在状态界面显示选择的文件路径
                DisplayImageProcessInfo("选择的压缩图像数据文件：" + imageDecompress.CompressedImageFilePath);
            }
            catch(Exception EX)
            {
                ShowMetroMessageBox_OK(EX.Message, "错误");
            }
        }

        /// <summary>
        /// 选择解压后的图像的保存路径
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DecompressedImageFilesDirectoryTextBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog dialog1 = new System.Windows.Forms.FolderBrowserDialog();
                dialog1.Description = "请选择解压后的文件所保存的目录";
                if (dialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;

                imageDecompress.DecompressedImageFilesDirectory = dialog1.SelectedPath;
                //在状态界面显示选择的路径
                DisplayImageProcessInfo("选择的解压后文件保存的路径：" + imageDecompress.DecompressedImageFilesDirectory);
            }
            catch(Exception EX)
            {
                ShowMetroMessageBox_OK(EX.Message, "错误");
            }
        }

        /// <summary>
        /// 开始进行图像数据文件的解压
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Begin_ImageFileDecompress_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //判断压缩的图像文件是否存在
                if (!imageDecompress.Judge_Compressed_Image_File_Exist())
                {
                    // Either check returning false abandons the start before any thread is
                    // created.
                    return;
                }
                //判读输出路径是否存在
                if (!imageDecompress.Judge_Decompressed_Image_Files_Directory_Exist())
                {
                    return;
                }

                // A new thread is created on each click and runs the work off the UI thread, so
                // the window stays responsive.
                Thread thread1 = new Thread(imageDecompress.ImageDecompressProcess);//调用方法执行代码
                // As a background thread it will not keep the process alive once all foreground
                // threads end.
                thread1.IsBackground = true;
                thread1.Start();
            }
            catch(Exception ex)
            {
                ShowMetroMessageBox_OK(ex.Message, "Error");
            }
        }

        //------------------------------------------------------------
        public void ShowMetroMessageBox_OK(string content, string title)
        {
            MetroDialogSettings messageDialogSetting = new MetroDialogSettings()
            {
                AffirmativeButtonText = "OK",
                ColorScheme = MetroDialogColorScheme.Theme
            };
            // Dispatcher.Invoke lets worker threads call this method. Because the lambda is async,
            // Invoke returns at the first await, so the caller does not wait for OK to be clicked.
            this.Dispatcher.Invoke(new Action(async () =>
            {
                await this.ShowMessageAsync(title, content, MessageDialogStyle.Affirmative, messageDialogSetting);
            }));
        }
    }
}
