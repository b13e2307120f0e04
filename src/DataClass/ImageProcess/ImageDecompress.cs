/*
 * Extracts image data from a compressed capture file into separate output files, and reports
 * progress and errors by appending lines to StateDisplayString, whose setter raises
 * PropertyChanged so a bound view sees each update. The caller sets CompressedImageFilePath and
 * DecompressedImageFilesDirectory, can check them with the two Judge methods, and then calls
 * ImageDecompressProcess. Extraction scans the input byte by byte for a three-byte frame marker
 * and saves a fixed-size first-row block that starts at that marker. It then looks for four-byte
 * block markers, each followed by a 12-byte header and a payload written as a .j2c file. Frame and
 * block counters number the output files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace ALMENEX.DataClass.ImageProcess
{
   public class ImageDecompress:INotifyPropertyChanged
   {
        /// <summary>
        /// Running log text. Every method here appends a message plus Environment.NewLine through
        /// the property instead of replacing it, so earlier messages stay visible.
        /// </summary>
        private string stateDisplayString;
        private string compressedImageFilePath;
        private string decompressedImageFilesDirectory;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All three strings start empty, and the Judge methods report an empty path as not yet
        /// selected.
        /// </summary>
        public ImageDecompress()
       {
            stateDisplayString = "";
            compressedImageFilePath = "";
            decompressedImageFilesDirectory = "";
       }


        public string StateDisplayString
        {
            get{ return stateDisplayString; }
            // Each setter stores the value and then raises PropertyChanged with the property's
            // name as a literal, so renaming a property means changing that string too or bindings
            // stop updating.
            set {
                stateDisplayString = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StateDisplayString"));
            }
        }

        public string CompressedImageFilePath
        {
            get { return compressedImageFilePath; }
            set {
                compressedImageFilePath = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CompressedImageFilePath"));
            }
        }

        public string DecompressedImageFilesDirectory
        {
            get { return decompressedImageFilesDirectory; }
            set {
                decompressedImageFilesDirectory = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DecompressedImageFilesDirectory"));
            }
        }

        //判断解压图像目录是否存在
        public bool Judge_Decompressed_Image_Files_Directory_Exist()
        {
            // Returns true only when a directory path has been set and exists on disk. Each
            // failing case appends its own message and returns false.
            if (decompressedImageFilesDirectory == "")
            {
                StateDisplayString = StateDisplayString + "请选择需要保存解压图像文件的目录！" + Environment.NewLine;
                return false;
            }
            else
            {
                //判断到达目录是否存在
                if (Directory.Exists(decompressedImageFilesDirectory) == false)
                {
                    StateDisplayString = StateDisplayString + "选择的文件目录不存在！" + Environment.NewLine;
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Returns true only when the file exists and its length is above zero. It opens the file
        /// read-only just to read its Length.
        /// </summary>
        public bool IsExistFileAndData(string filenamePath)
        {
            bool retValue = false;

            if (File.Exists(filenamePath) == false)
            {
                return retValue;
            }

            //如果文件大小大于0
            FileStream fs = new FileStream(filenamePath, FileMode.Open, FileAccess.Read);
            if (fs.Length <= 0)
            {
                return retValue;
            }

            fs.Close();
            retValue = true;

            return retValue;
        }

        //判断压缩的图像数据文件是否存在
        public bool Judge_Compressed_Image_File_Exist()
        {
            // Same pattern as the directory check: an empty path and a missing or zero-length file
            // produce different messages, and true means the file is ready to read.
            if (compressedImageFilePath == "")
            {
                StateDisplayString = StateDisplayString + "请选择需要解压的图像数据文件！" + Environment.NewLine;
                return false;
            }
            else
            {
                if (IsExistFileAndData(compressedImageFilePath) == false)
                {
                    StateDisplayString = StateDisplayString + "选择的图像数据文件不存在！" + Environment.NewLine;
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        /// <summary>
        /// Entry point for extraction. It does not call the Judge methods itself, and the only
        /// precondition it rechecks is that the compressed file exists and is non-empty. Any
        /// exception escaping the extraction is logged, not rethrown.
        /// </summary>
        public void ImageDecompressProcess()
        {
            try
            {
                RxtractImageHeaderAndJ2CFile();
            }
            catch (Exception ex)
            {
                StateDisplayString = StateDisplayString + ex.Message + Environment.NewLine;
            }      
        }

        /// <summary>
        /// Parses the compressed file in one pass. For each frame n it writes
        /// image{n}-firstRow.bin, plus image{n}-{k}.j2c for each block k, into
        /// DecompressedImageFilesDirectory, overwriting files of the same name.
        /// </summary>
        public void RxtractImageHeaderAndJ2CFile()
        {
            try
            {
                // Size of the saved first-row block, counting the marker that begins it: 3 bytes
                // from the window plus 11865 read after it.
                const int FIRSTROW_SIZE = 11868;
                byte[] frist_buf = new byte[FIRSTROW_SIZE];
                // Sliding window over the most recently read bytes. It is three bytes long while
                // hunting for a frame marker and four long while hunting for a block marker.
                Queue<byte>  fromonestart = new Queue<byte>();
                int firsrow_count = 0;
                int j2c_count = 0;
                bool is_break = false;
                string filename;                
                // Starts at 0, so the first block is expected to carry index 1. It is not reset
                // per frame, so index continuity is checked across the whole file.
                uint last_index = 0;
                uint cur_index = 0;
                byte[] first = new byte[FIRSTROW_SIZE];

                //判断压缩图像文件是否存在
                if (IsExistFileAndData(compressedImageFilePath) == false)
                {
                    StateDisplayString = StateDisplayString + "压缩的图像数据文件不存在或为空！" + Environment.NewLine;
                    return;
                }


                    using (FileStream fs0 = new FileStream(compressedImageFilePath, FileMode.Open, FileAccess.Read))
                    {
                        int readcount;
                        long length = fs0.Length;

                        // Reads one byte per call so the window advances exactly one byte at a
                        // time. readcount is 0 only at end of file, which ends the scan normally.
                        while ((readcount = fs0.Read(frist_buf, 0, 1)) > 0)
                        {
                            for (int i = 0; i < readcount; i++) fromonestart.Enqueue(frist_buf[i]);
                            if (fromonestart.Count < 3) continue;
                            byte[] read3bytes = fromonestart.ToArray();//为了方便判断，只能用ToArray将队列内的数字转换成Array型来操作了。
                            // On a mismatch only the oldest byte is dropped, so a marker at any
                            // offset is found. For example, window 0x00 0x0E 0xB0 fails, drops
                            // 0x00, and then matches once 0x90 arrives.
                            if (read3bytes[0] != 0x0E || read3bytes[1] != 0xB0 || read3bytes[2] != 0x90)
                            {
                                fromonestart.Dequeue();
                            }
                            else
                            {
                                // Clearing the window stops the marker bytes from being reused,
                                // while read3bytes still holds them for the copy into the
                                // first-row block.
                                fromonestart.Clear(); //check success
                                j2c_count = 0;

                                StateDisplayString = StateDisplayString + "查找到图像帧头！" + Environment.NewLine;


                                // 保存SPC数据第一行头信息—前3字节
                                if ((readcount = fs0.Read(frist_buf, 0, FIRSTROW_SIZE - 3)) != FIRSTROW_SIZE - 3)     //Buf不够长，读入的数与帧头预期长度不匹配
                                {
                                    StateDisplayString = StateDisplayString + "图像第一行数据不足！" + Environment.NewLine;
                                    break;                                                                            //跳出当前读取循环
                                }
                                // The saved block is the three marker bytes followed by the next
                                // 11865 bytes, 11868 bytes in all.
                                Array.Copy(read3bytes, 0, first, 0, 3);
                                Array.Copy(frist_buf, 0, first, 3, FIRSTROW_SIZE - 3);
                                filename = "image" + firsrow_count + "-firstRow.bin";
                                SaveDatatoFiles(first, FIRSTROW_SIZE, filename);


                                // Counts blocks for this frame from 0 through 192, so a frame ends
                                // after 193 blocks have been written. The frame marker is not
                                // searched for until then.
                                while (j2c_count <= 192)
                                {
                                    if ((readcount = fs0.Read(frist_buf, 0, 1)) != 1)
                                    {
                                        StateDisplayString = StateDisplayString + j2c_count + ":文件大小不足-ADV202 Header！结束解压！" + Environment.NewLine;
                                        is_break = true;                                        
                                        break;
                                    }
                                    fromonestart.Enqueue(frist_buf[0]);
                                    // No comparison is made until four bytes have accumulated.
                                    // After that the window holds exactly four bytes, because a
                                    // mismatch removes one byte and a match clears it.
                                    if (fromonestart.Count < 4) continue;
                                    read3bytes = fromonestart.ToArray();
                                    if (read3bytes[0] == 0xFF && read3bytes[1] == 0xFF && read3bytes[2] == 0xFF && read3bytes[3] == 0xF1)
                                    {                                 
                                        fromonestart.Clear();
                                        // The 12-byte header: bytes 0-3 are a big-endian block
                                        // index, byte 4 is a format code checked against 0x01, and
                                        // bytes 8-11 are a big-endian payload length. Bytes 5-7
                                        // are not read.
                                        if ((readcount = fs0.Read(frist_buf, 0, 12)) != 12)     //读入12字节
                                        {
                                            StateDisplayString = StateDisplayString +  j2c_count + ":文件大小不足-ADV202 Header Content！结束解压！" + Environment.NewLine;
                                            is_break = true;                                            
                                            break;                                       
                                        }
                                        // Big-endian assembly: header bytes 0x00 0x00 0x01 0x2C
                                        // give 300. If last_index is 299 nothing is logged;
                                        // otherwise a discontinuity line is appended and
                                        // extraction goes on.
                                        cur_index = (((uint)frist_buf[0]) << 24) | (((uint)frist_buf[1]) << 16) | (((uint)frist_buf[2]) << 8) | (((uint)frist_buf[3]) << 0);
                                        if (cur_index != last_index + 1) StateDisplayString = StateDisplayString + j2c_count + ":Compressed image index is not continous!cur:" + cur_index + ",last:" + last_index + Environment.NewLine;
                                        last_index = cur_index;
                                        if (frist_buf[4] != 0x01) StateDisplayString = StateDisplayString + j2c_count + ":格式不为J2C格式-ADV202 Header Content！" + Environment.NewLine;
                                        // Payload length in bytes, assembled the same way. For
                                        // example, 0x00 0x00 0x10 0x00 gives 4096, which is used
                                        // as both the buffer size and the read count.
                                        uint len = (((uint)frist_buf[8]) << 24) | (((uint)frist_buf[9]) << 16) | (((uint)frist_buf[10]) << 8) | (((uint)frist_buf[11]) << 0);

                                        // The output name joins the frame counter and the block
                                        // counter, so the third block of the first frame becomes
                                        // image0-2.j2c.
                                        filename = decompressedImageFilesDirectory + "\\image" + firsrow_count + "-" + j2c_count + ".j2c"; 

                                        using (FileStream fs1 = new FileStream(filename, FileMode.Create, FileAccess.Write))
                                        {
                                            byte[] j2c = new byte[len];
                                            // Reads and writes len bytes four times in a row, so
                                            // the .j2c file receives up to 4 × len bytes; with len
                                            // 4096 that is 16384 bytes. Bytes actually read are
                                            // written before the short-read check, so a truncated
                                            // block is kept in part.
                                            for (int i = 0; i < 4; i++)
                                            {
                                                readcount = fs0.Read(j2c, 0, (int)len);
                                                fs1.Write(j2c, 0, readcount);
                                                if (readcount != len)
                                                {
                                                    StateDisplayString = StateDisplayString +  j2c_count + ":文件大小不足-J2C Content！结束解压！" + Environment.NewLine;
                                                    is_break = true;
                                                    break;                                                  
                                                }
                                            }
                                            fs1.Close();
                                        }

                                        // A short payload read sets is_break. This check and the
                                        // one after the block loop carry it out of both loops, so
                                        // scanning stops entirely.
                                        if (is_break == true)
                                        {
                                            break;                                            
                                        }

                                        j2c_count++;
                                    }
                                    else
                                    {
                                        fromonestart.Dequeue();
                                    }
                                }
                                if (is_break == true) break;
                                // Reached only after all 193 blocks of a frame were extracted, so
                                // the next frame's files get the next number.
                                firsrow_count++;
                            }
                        }
                        fs0.Close();


                    }//end using 

                    // Appended whenever no exception occurred, including after a short read
                    // stopped the scan, so the messages before it show whether extraction was
                    // complete.
                    StateDisplayString = StateDisplayString + "解压完成！" + Environment.NewLine;



            }
            catch (Exception e)
            {
                StateDisplayString = StateDisplayString + e.Message + Environment.NewLine;
            }

        }

        /// <summary>
        /// Writes the first datalength bytes of data to filename inside
        /// DecompressedImageFilesDirectory, creating or overwriting it.
        /// </summary>
        private void SaveDatatoFiles(byte[] data, int datalength, string filename)
        {
            try
            {
                string _filepath = DecompressedImageFilesDirectory + "\\" + filename;
                FileStream fileObj = new FileStream(_filepath, FileMode.Create, FileAccess.Write);
                fileObj.Write(data, 0, datalength);
                fileObj.Close();
            }
            catch (Exception ex)
            {
                // The exception propagates to RxtractImageHeaderAndJ2CFile's catch, which appends
                // its message and stops extraction.
                throw ex;
            }
        }
    }
}
