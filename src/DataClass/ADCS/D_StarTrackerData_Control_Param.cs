/*
 * Decodes a 70-byte star tracker control-parameter frame into 27 hex strings exposed as bindable
 * properties. The parser, Calculate_Star_Tracker_Control_Param, reads the first 19 values as
 * 16-bit words from consecutive byte pairs (bytes 0-37) and the last eight as 32-bit words (bytes
 * 38-69), all most-significant byte first. Each value is assigned through its property, so one
 * PropertyChanged event fires per field in frame order. Values are kept only as display text such
 * as 0x00FF, with no numeric form stored, and all are null until a frame is parsed.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass.ADCS
{
    /// <summary>
    /// Setters store and notify without comparing to the old value, so decoding an identical frame
    /// again still raises all 27 events.
    /// </summary>
    public class D_StarTrackerData_Control_Param : INotifyPropertyChanged
    {
        /// <summary>
        /// First four 16-bit words, from bytes 0-7, each held as hex text.
        /// </summary>
        private String cp_Centroiding_method;
        private String cp_ROI;
        private String cp_Thresh_ifadapt;
        private String cp_Threshold_lit;

        /// <summary>
        /// 16-bit words from bytes 8-15.
        /// </summary>
        private String cp_Interval_grow;
        private String cp_Internal_Reg1;
        private String cp_Internal_Reg2;
        private String cp_Internal_Reg3;

        /// <summary>
        /// 16-bit words from bytes 16-23.
        /// </summary>
        private String cp_Internal_Reg4;
        private String cp_Internal_Reg5;
        private String cp_Internal_Reg6;
        private String cp_Internal_Reg7;

        /// <summary>
        /// cp_Internal_Reg8 and cp_Internal_Reg9 come from bytes 24-27; the two exposure words come
        /// from bytes 28-31.
        /// </summary>
        private String cp_Internal_Reg8;
        private String cp_Internal_Reg9;
        private String cp_Exposure_time;
        private String cp_Exposure_gap;

        /// <summary>
        /// The three named words come from bytes 32-37; cp_Internal_Reg10 is the first 32-bit
        /// value, bytes 38-41.
        /// </summary>
        private String cp_Analog_offset;
        private String cp_Clamp_param;
        private String cp_Roi_param;
        private String cp_Internal_Reg10;

        /// <summary>
        /// 32-bit values from bytes 42-57, four bytes each.
        /// </summary>
        private String cp_Internal_Reg11;
        private String cp_Internal_Reg12;
        private String cp_Internal_Reg13;
        private String cp_Internal_Reg14;

        /// <summary>
        /// Last three 32-bit values, bytes 58-69; the final byte of cp_Internal_Reg17, index 69,
        /// sets the 70-byte minimum.
        /// </summary>
        private String cp_Internal_Reg15;
        private String cp_Internal_Reg16;
        private String cp_Internal_Reg17;

        /// <summary>
        /// Raised by each setter with the property's own name; null when nothing has subscribed,
        /// which the setters check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every string field stays null until Calculate_Star_Tracker_Control_Param runs.
        /// </summary>
        public D_StarTrackerData_Control_Param() { }

        /// <summary>
        /// Text of bytes 0-1; bytes 00 02 give 0x0002.
        /// </summary>
        public String CP_Centroiding_method
        {
            get { return cp_Centroiding_method; }
            set
            {
                cp_Centroiding_method = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Centroiding_method)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 2-3, always six characters once set.
        /// </summary>
        public String CP_ROI
        {
            get { return cp_ROI; }
            set
            {
                cp_ROI = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_ROI)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 4-5.
        /// </summary>
        public String CP_Thresh_ifadapt
        {
            get { return cp_Thresh_ifadapt; }
            set
            {
                cp_Thresh_ifadapt = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Thresh_ifadapt)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 6-7.
        /// </summary>
        public String CP_Threshold_lit
        {
            get { return cp_Threshold_lit; }
            set
            {
                cp_Threshold_lit = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Threshold_lit)));
                }
            }
        }


        /// <summary>
        /// Text of bytes 8-9.
        /// </summary>
        public String CP_Interval_grow
        {
            get { return cp_Interval_grow; }
            set
            {
                cp_Interval_grow = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Interval_grow)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 10-11.
        /// </summary>
        public String CP_Internal_Reg1
        {
            get { return cp_Internal_Reg1; }
            set
            {
                cp_Internal_Reg1 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg1)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 12-13.
        /// </summary>
        public String CP_Internal_Reg2
        {
            get { return cp_Internal_Reg2; }
            set
            {
                cp_Internal_Reg2 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg2)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 14-15.
        /// </summary>
        public String CP_Internal_Reg3
        {
            get { return cp_Internal_Reg3; }
            set
            {
                cp_Internal_Reg3 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg3)));
                }
            }
        }


        /// <summary>
        /// Text of bytes 16-17.
        /// </summary>
        public String CP_Internal_Reg4
        {
            get { return cp_Internal_Reg4; }
            set
            {
                cp_Internal_Reg4 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg4)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 18-19.
        /// </summary>
        public String CP_Internal_Reg5
        {
            get { return cp_Internal_Reg5; }
            set
            {
                cp_Internal_Reg5 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg5)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 20-21.
        /// </summary>
        public String CP_Internal_Reg6
        {
            get { return cp_Internal_Reg6; }
            set
            {
                cp_Internal_Reg6 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg6)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 22-23.
        /// </summary>
        public String CP_Internal_Reg7
        {
            get { return cp_Internal_Reg7; }
            set
            {
                cp_Internal_Reg7 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg7)));
                }
            }
        }


        /// <summary>
        /// Text of bytes 24-25.
        /// </summary>
        public String CP_Internal_Reg8
        {
            get { return cp_Internal_Reg8; }
            set
            {
                cp_Internal_Reg8 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg8)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 26-27.
        /// </summary>
        public String CP_Internal_Reg9
        {
            get { return cp_Internal_Reg9; }
            set
            {
                cp_Internal_Reg9 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg9)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 28-29, shown as a hex word and not converted to any time unit.
        /// </summary>
        public String CP_Exposure_time
        {
            get { return cp_Exposure_time; }
            set
            {
                cp_Exposure_time = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Exposure_time)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 30-31, also left as a raw hex word.
        /// </summary>
        public String CP_Exposure_gap
        {
            get { return cp_Exposure_gap; }
            set
            {
                cp_Exposure_gap = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Exposure_gap)));
                }
            }
        }


        /// <summary>
        /// Text of bytes 32-33.
        /// </summary>
        public String CP_Analog_offset
        {
            get { return cp_Analog_offset; }
            set
            {
                cp_Analog_offset = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Analog_offset)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 34-35.
        /// </summary>
        public String CP_Clamp_param
        {
            get { return cp_Clamp_param; }
            set
            {
                cp_Clamp_param = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Clamp_param)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 36-37, the last 16-bit word in the frame.
        /// </summary>
        public String CP_Roi_param
        {
            get { return cp_Roi_param; }
            set
            {
                cp_Roi_param = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Roi_param)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 38-41, eight hex digits once set, as for all later properties.
        /// </summary>
        public String CP_Internal_Reg10
        {
            get { return cp_Internal_Reg10; }
            set
            {
                cp_Internal_Reg10 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg10)));
                }
            }
        }

        /// <summary>
        /// Text of bytes 42-45.
        /// </summary>
        public String CP_Internal_Reg11
        {
            get { return cp_Internal_Reg11; }
            set
            {
                cp_Internal_Reg11 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg11)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 46-49.
        /// </summary>
        public String CP_Internal_Reg12
        {
            get { return cp_Internal_Reg12; }
            set
            {
                cp_Internal_Reg12 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg12)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 50-53.
        /// </summary>
        public String CP_Internal_Reg13
        {
            get { return cp_Internal_Reg13; }
            set
            {
                cp_Internal_Reg13 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg13)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 54-57.
        /// </summary>
        public String CP_Internal_Reg14
        {
            get { return cp_Internal_Reg14; }
            set
            {
                cp_Internal_Reg14 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg14)));
                }
            }
        }

        /// <summary>
        /// Text of bytes 58-61.
        /// </summary>
        public String CP_Internal_Reg15
        {
            get { return cp_Internal_Reg15; }
            set
            {
                cp_Internal_Reg15 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg15)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 62-65.
        /// </summary>
        public String CP_Internal_Reg16
        {
            get { return cp_Internal_Reg16; }
            set
            {
                cp_Internal_Reg16 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg16)));
                }
            }
        }
        /// <summary>
        /// Text of bytes 66-69.
        /// </summary>
        public String CP_Internal_Reg17
        {
            get { return cp_Internal_Reg17; }
            set
            {
                cp_Internal_Reg17 = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(CP_Internal_Reg17)));
                }
            }
        }
        /// <summary>
        /// Needs at least 70 bytes. A shorter array throws IndexOutOfRangeException at the first
        /// missing index, after the earlier properties have already been assigned and notified, so
        /// the object can hold values from two different frames.
        /// </summary>
        public void Calculate_Star_Tracker_Control_Param(byte[] dataBytes)
        {
            try
            {
                // Bytes are promoted to int before shifting, so (0x12 << 8) | 0x34 = 0x1234, and
                // X04 pads with zeros: bytes 00 05 give 0x0005.
                CP_Centroiding_method = "0x" + ((dataBytes[0] << 8) | dataBytes[1]).ToString("X04");
                CP_ROI = "0x" + ((dataBytes[2] << 8) | dataBytes[3]).ToString("X04");
                CP_Thresh_ifadapt = "0x" + ((dataBytes[4] << 8) | dataBytes[5]).ToString("X04");
                CP_Threshold_lit = "0x" + ((dataBytes[6] << 8) | dataBytes[7]).ToString("X04");
                CP_Interval_grow = "0x" + ((dataBytes[8] << 8) | dataBytes[9]).ToString("X04");
                CP_Internal_Reg1 = "0x" + ((dataBytes[10] << 8) | dataBytes[11]).ToString("X04");
                CP_Internal_Reg2 = "0x" + ((dataBytes[12] << 8) | dataBytes[13]).ToString("X04");
                CP_Internal_Reg3 = "0x" + ((dataBytes[14] << 8) | dataBytes[15]).ToString("X04");
                CP_Internal_Reg4 = "0x" + ((dataBytes[16] << 8) | dataBytes[17]).ToString("X04");
                CP_Internal_Reg5 = "0x" + ((dataBytes[18] << 8) | dataBytes[19]).ToString("X04");
                CP_Internal_Reg6 = "0x" + ((dataBytes[20] << 8) | dataBytes[21]).ToString("X04");
                CP_Internal_Reg7 = "0x" + ((dataBytes[22] << 8) | dataBytes[23]).ToString("X04");
                CP_Internal_Reg8 = "0x" + ((dataBytes[24] << 8) | dataBytes[25]).ToString("X04");
                CP_Internal_Reg9 = "0x" + ((dataBytes[26] << 8) | dataBytes[27]).ToString("X04");
                // Formatted like every other word here; no scaling is applied.
                CP_Exposure_time = "0x" + ((dataBytes[28] << 8) | dataBytes[29]).ToString("X04");
                CP_Exposure_gap = "0x" + ((dataBytes[30] << 8) | dataBytes[31]).ToString("X04");
                CP_Analog_offset = "0x" + ((dataBytes[32] << 8) | dataBytes[33]).ToString("X04");
                CP_Clamp_param = "0x" + ((dataBytes[34] << 8) | dataBytes[35]).ToString("X04");
                CP_Roi_param = "0x" + ((dataBytes[36] << 8) | dataBytes[37]).ToString("X04");
                // When the top byte is 0x80 or more the int is negative, and hex formatting prints
                // its two's-complement bits, so bytes 80 00 00 01 give 0x80000001 with no minus
                // sign.
                CP_Internal_Reg10 = "0x" + ((dataBytes[38] << 24) | (dataBytes[39] << 16) | (dataBytes[40] << 8) | dataBytes[41]).ToString("X08");
                CP_Internal_Reg11 = "0x" + ((dataBytes[42] << 24) | (dataBytes[43] << 16) | (dataBytes[44] << 8) | dataBytes[45]).ToString("X08");
                CP_Internal_Reg12 = "0x" + ((dataBytes[46] << 24) | (dataBytes[47] << 16) | (dataBytes[48] << 8) | dataBytes[49]).ToString("X08");
                CP_Internal_Reg13 = "0x" + ((dataBytes[50] << 24) | (dataBytes[51] << 16) | (dataBytes[52] << 8) | dataBytes[53]).ToString("X08");
                CP_Internal_Reg14 = "0x" + ((dataBytes[54] << 24) | (dataBytes[55] << 16) | (dataBytes[56] << 8) | dataBytes[57]).ToString("X08");
                CP_Internal_Reg15 = "0x" + ((dataBytes[58] << 24) | (dataBytes[59] << 16) | (dataBytes[60] << 8) | dataBytes[61]).ToString("X08");
                CP_Internal_Reg16 = "0x" + ((dataBytes[62] << 24) | (dataBytes[63] << 16) | (dataBytes[64] << 8) | dataBytes[65]).ToString("X08");
                CP_Internal_Reg17 = "0x" + ((dataBytes[66] << 24) | (dataBytes[67] << 16) | (dataBytes[68] << 8) | dataBytes[69]).ToString("X08");
            }
            catch (Exception o)
            {
                // The exception reaches the caller, and no property is reset to its earlier value.
                throw o;
            }
        }
    }
}
