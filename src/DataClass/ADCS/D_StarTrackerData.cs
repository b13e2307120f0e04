/*
 * Holds the star tracker's latest decoded readings as bindable properties and fills them from raw
 * byte frames. One parser reads a 50-byte telemetry frame with command counters, quaternion, star
 * counts and timing words. The other reads a shorter 35-byte self-test frame that starts at the
 * recognition status byte and leaves out several fields. Both assign through the public
 * properties, so each decoded value raises PropertyChanged in frame order, and values a frame does
 * not carry keep what was there before. Integer words are mostly built most-significant byte first
 * by shifting, while the floats and the last two signed values go through BitConverter in the
 * machine's byte order.
 */
using MahApps.Metro.Controls;
using NPOI.OpenXmlFormats.Vml.Spreadsheet;
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass.ADCS
{
    /// <summary>
    /// Every setter stores and then notifies without comparing to the old value, so bound views get
    /// one event per decoded field on every frame, even when the value is unchanged.
    /// </summary>
    public class D_StarTrackerData : INotifyPropertyChanged
    {
        /// <summary>
        /// TS0遥测命令计数
        /// </summary>
        private UInt16 tS0TelemetryCMDCount;
        /// <summary>
        /// TS1正确命令计数
        /// </summary>
        private UInt16 tS1CorrectCMDCount;
        /// <summary>
        /// TS2错误命令计数
        /// </summary>
        private UInt16 tS2WrongCMDCount;
        /// <summary>
        /// 最近执行的命令
        /// </summary>
        private Byte recentExeCMD;
        /// <summary>
        /// ID码编组
        /// </summary>
        private Byte iDCodeNumber;
        /// <summary>
        /// 识星成功状态字
        /// </summary>
        private string star_Success;
        /// <summary>
        /// 星敏姿态四元数
        /// </summary>
        private float quatQ1;
        /// <summary>
        /// Together with quatQ1 these are four consecutive 4-byte floats; no normalisation or check
        /// on their values is done here.
        /// </summary>
        private float quatQ2;
        private float quatQ3;
        private float quatQ4;
        /// <summary>
        /// 内部数据，测试用
        /// </summary>
        private Byte internal_1;
        /// <summary>
        /// Stored as the raw byte, next to internal_1, with no interpretation.
        /// </summary>
        private Byte internal_2;
        /// <summary>
        /// 识别星的总颗数
        /// </summary>
        private UInt16 star_Number;
        /// <summary>
        /// 与导航星表中某颗星匹配上的星星颗数
        /// </summary>
        private UInt16 mat_Number;
        /// <summary>
        /// 图像帧序号
        /// </summary>
        private UInt16 sequence_Num;
        /// <summary>
        /// 图像传输时间？
        /// </summary>
        private UInt32 time_tran;
        /// <summary>
        /// PPS计时值
        /// </summary>
        private UInt32 time_pps;
        /// <summary>
        /// 图像有效信号时间？
        /// </summary>
        private UInt32 time_Valid;
        /// <summary>
        /// 曝光时间
        /// </summary>
        private UInt32 time_expo;
        /// <summary>
        /// 星敏内部数据，测试用
        /// </summary>
        private UInt16 internal_3;
        /// <summary>
        /// Signed, unlike internal_3, because it is read with BitConverter.ToInt16 rather than
        /// shifted together.
        /// </summary>
        private Int16 internal_4;
        /// <summary>
        /// PCB板温度
        /// </summary>
        private Int16 pCB_Tempature;

        /// <summary>
        /// Raised by each setter with that property's own name; it is null when nothing has
        /// subscribed, which is why every setter checks before invoking.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// All numeric fields start at zero and Star_Success at null until a frame is parsed.
        /// </summary>
        public D_StarTrackerData() { }

        /// <summary>
        /// The parsers only ever store 0-255 here, because the counter comes from a single byte
        /// widened to UInt16; the same holds for the other two counters.
        /// </summary>
        public UInt16 TS0TelemetryCMDCount
        {
            get { return tS0TelemetryCMDCount; }
            set
            {
                tS0TelemetryCMDCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(TS0TelemetryCMDCount)));
                }
            }
        }

        public UInt16 TS1CorrectCMDCount
        {
            get { return tS1CorrectCMDCount; }
            set
            {
                tS1CorrectCMDCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(TS1CorrectCMDCount)));
                }
            }
        }

        public UInt16 TS2WrongCMDCount
        {
            get { return tS2WrongCMDCount; }
            set
            {
                tS2WrongCMDCount = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(TS2WrongCMDCount)));
                }
            }
        }

        public Byte RecentExeCMD
        {
            get { return recentExeCMD; }
            set
            {
                recentExeCMD = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(RecentExeCMD)));
                }
            }
        }

        public Byte IDCodeNumber
        {
            get { return iDCodeNumber; }
            set
            {
                iDCodeNumber = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(IDCodeNumber)));
                }
            }
        }

        /// <summary>
        /// Holds hex text such as 0x0A rather than the byte itself, so consumers see a string; null
        /// before the first frame.
        /// </summary>
        public string Star_Success
        {
            get { return star_Success; }
            set
            {
                star_Success = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Star_Success)));
                }
            }
        }

        /// <summary>
        /// Written by both parsers: from offset 6 in telemetry frames and offset 1 in self-test
        /// frames.
        /// </summary>
        public float QuatQ1
        {
            get { return quatQ1; }
            set
            {
                quatQ1 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(QuatQ1)));
                }
            }
        }

        public float QuatQ2
        {
            get { return quatQ2; }
            set
            {
                quatQ2 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(QuatQ2)));
                }
            }
        }

        public float QuatQ3
        {
            get { return quatQ3; }
            set
            {
                quatQ3 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(QuatQ3)));
                }
            }
        }

        public float QuatQ4
        {
            get { return quatQ4; }
            set
            {
                quatQ4 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(QuatQ4)));
                }
            }
        }

        public Byte Internal_1
        {
            get { return internal_1; }
            set
            {
                internal_1 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Internal_1)));
                }
            }
        }
        public Byte Internal_2
        {
            get { return internal_2; }
            set
            {
                internal_2 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Internal_2)));
                }
            }
        }
        /// <summary>
        /// Filled from one byte, so at most 255, as is Mat_Number.
        /// </summary>
        public UInt16 Star_Number
        {
            get { return star_Number; }
            set
            {
                star_Number = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Star_Number)));
                }
            }
        }
        public UInt16 Mat_Number
        {
            get { return mat_Number; }
            set
            {
                mat_Number = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Mat_Number)));
                }
            }
        }

        /// <summary>
        /// Only the telemetry parser sets this, so after a self-test decode it still shows the last
        /// telemetry frame's number.
        /// </summary>
        public UInt16 Sequence_Num
        {
            get { return sequence_Num; }
            set
            {
                sequence_Num = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Sequence_Num)));
                }
            }
        }

        public UInt32 Time_tran
        {
            get { return time_tran; }
            set
            {
                time_tran = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Time_tran)));
                }
            }
        }

        public UInt32 Time_pps
        {
            get { return time_pps; }
            set
            {
                time_pps = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Time_pps)));
                }
            }
        }
        /// <summary>
        /// Telemetry only, like Time_expo; self-test frames leave it unchanged.
        /// </summary>
        public UInt32 Time_Valid
        {
            get { return time_Valid; }
            set
            {
                time_Valid = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Time_Valid)));
                }
            }
        }

        public UInt32 Time_expo
        {
            get { return time_expo; }
            set
            {
                time_expo = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Time_expo)));
                }
            }
        }

        public UInt16 Internal_3
        {
            get { return internal_3; }
            set
            {
                internal_3 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Internal_3)));
                }
            }
        }

        public Int16 Internal_4
        {
            get { return internal_4; }
            set
            {
                internal_4 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(Internal_4)));
                }
            }
        }

        /// <summary>
        /// Raw signed count with no scaling applied; offset 48 in telemetry frames, 33 in self-test
        /// frames.
        /// </summary>
        public Int16 PCB_Tempature
        {
            get { return pCB_Tempature; }
            set
            {
                pCB_Tempature = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(PCB_Tempature)));
                }
            }
        }

        /// <summary>
        /// 计算星敏遥测数据
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Star_Tracker_Telemetry(byte[] dataBytes)
        {
            // Needs at least 50 bytes, since the last read, ToInt16 at 48, uses bytes 48 and 49. A
            // shorter array throws partway through, after earlier properties were already assigned
            // and notified, so the object can hold a mix of old and new values.
            try
            {
                TS0TelemetryCMDCount = (UInt16)(dataBytes[0]);
                TS1CorrectCMDCount = (UInt16)(dataBytes[1]);
                TS2WrongCMDCount = (UInt16)(dataBytes[2]);
                RecentExeCMD = dataBytes[3];
                IDCodeNumber = dataBytes[4];
                // X2 keeps two hex digits, so a status byte of 10 becomes 0x0A.
                Star_Success = "0x" + dataBytes[5].ToString("X2");
                // Each component is four bytes in the machine's byte order; bytes 00 00 80 3F give
                // 1.0 on a little-endian host.
                QuatQ1 = BitConverter.ToSingle(dataBytes, 6);
                QuatQ2 = BitConverter.ToSingle(dataBytes, 10);
                QuatQ3 = BitConverter.ToSingle(dataBytes, 14);
                QuatQ4 = BitConverter.ToSingle(dataBytes, 18);
                Internal_1 = dataBytes[22];
                Internal_2 = dataBytes[23];
                Star_Number = (UInt16)(dataBytes[24]);
                Mat_Number = (UInt16)(dataBytes[25]);
                // Big-endian pair: bytes 0x01, 0x02 give 0x0102 = 258.
                Sequence_Num = (UInt16)((dataBytes[26] << 8) | dataBytes[27]);
                // The shifts happen in int, so a top byte of 0x80 or more yields a negative int;
                // in the default unchecked context the cast keeps the same bits, so bytes 80 00 00
                // 01 give 2147483649.
                Time_tran = (UInt32)((dataBytes[28] << 24) | (dataBytes[29] << 16) | (dataBytes[30] << 8) | dataBytes[31]);
                Time_pps = (UInt32)((dataBytes[32] << 24) | (dataBytes[33] << 16) | (dataBytes[34] << 8) | dataBytes[35]);
                Time_Valid = (UInt32)((dataBytes[36] << 24) | (dataBytes[37] << 16) | (dataBytes[38] << 8) | dataBytes[39]);
                Time_expo = (UInt32)((dataBytes[40] << 24) | (dataBytes[41] << 16) | (dataBytes[42] << 8) | dataBytes[43]);
                Internal_3 = (UInt16)((dataBytes[44] << 8) | dataBytes[45]);
                // Unlike Internal_3 and the timing words, these two signed values use host byte
                // order.
                Internal_4 = BitConverter.ToInt16(dataBytes, 46);
                PCB_Tempature = BitConverter.ToInt16(dataBytes, 48);
            }
            catch (Exception e)
            {
                // Any failure, such as IndexOutOfRangeException or an ArgumentException from
                // BitConverter on a short array, reaches the caller.
                throw e;
            }
        }

        /// <summary>
        /// 计算星敏自检结果
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Star_Tracker_Selftest_Data(byte[] dataBytes)
        {
            // Needs at least 35 bytes, ending with the temperature at 33-34. This layout has no
            // command counters, ID code, frame number or valid and exposure times, so those
            // properties keep whatever the last telemetry frame set.
            try
            {
                // Offsets are the telemetry offsets minus 5 up to Mat_Number, minus 7 for the two
                // timing words because Sequence_Num is absent, and minus 15 for the last three
                // fields because Time_Valid and Time_expo are absent too.
                Star_Success = "0x" + dataBytes[0].ToString("X2");
                QuatQ1 = BitConverter.ToSingle(dataBytes, 1);
                QuatQ2 = BitConverter.ToSingle(dataBytes, 5);
                QuatQ3 = BitConverter.ToSingle(dataBytes, 9);
                QuatQ4 = BitConverter.ToSingle(dataBytes, 13);
                Internal_1 = dataBytes[17];
                Internal_2 = dataBytes[18];
                Star_Number = (UInt16)(dataBytes[19]);
                Mat_Number = (UInt16)(dataBytes[20]);
                // Same big-endian assembly as in telemetry frames, at bytes 21-24 and 25-28.
                Time_tran = (UInt32)((dataBytes[21] << 24) | (dataBytes[22] << 16) | (dataBytes[23] << 8) | dataBytes[24]);
                Time_pps = (UInt32)((dataBytes[25] << 24) | (dataBytes[26] << 16) | (dataBytes[27] << 8) | dataBytes[28]);
                Internal_3 = (UInt16)((dataBytes[29] << 8) | dataBytes[30]);
                // Host byte order again, bytes 31-32, then 33-34 for the temperature.
                Internal_4 = BitConverter.ToInt16(dataBytes, 31);
                PCB_Tempature = BitConverter.ToInt16(dataBytes, 33);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
