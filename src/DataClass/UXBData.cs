/*
 * Decodes one raw telemetry frame into display-ready values and publishes each value through
 * change notifications so that a bound view can refresh. Calculate_Telemetry_Date is the entry
 * point that changes the values: it reads fixed byte offsets from index 0 through 36. It scales
 * analog bytes to doubles, splits status bytes into single bits, nibbles and 2-bit fields, and
 * turns flags and codes into label strings. Every value is written through its property setter, so
 * each assignment raises PropertyChanged with that property's name. The object holds the last
 * decoded frame as its state, and a field the frame does not assign keeps its earlier value.
 */
namespace ALMENEX.DataClass
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Holds one snapshot of decoded telemetry. The properties are plain wrappers around backing
    /// fields, and all decoding happens in Calculate_Telemetry_Date or in direct assignment by
    /// callers. Every setter raises PropertyChanged on each assignment, even when the new value
    /// equals the old one. A full decode therefore sends one notification for each property it
    /// assigns.
    /// </summary>
    public class UXBData : INotifyPropertyChanged
    {
        /// <summary>
        /// Each backing field below is read and written through its property. Writing a field
        /// directly would skip the change notification, so the decoding code assigns the properties
        /// instead.
        /// </summary>
        private double workVoltage;
        /// <summary>
        /// Set from byte 0 as byte * 2.5 * 11 / 255, so the value runs from 0.0 at 0x00 to 27.5 at
        /// 0xFF. For example, 0x80 (128) gives 128 * 27.5 / 255 ≈ 13.80. The string passed to the
        /// event must match the property name, or bindings will not update.
        /// </summary>
        public double WorkVoltage
        {
            get { return workVoltage; }
            set
            {
                // The value is stored before the event is raised, so a handler that reads
                // WorkVoltage inside its callback already sees the new value.
                workVoltage = value;

                // The event is raised only when at least one handler is subscribed. With no
                // subscribers, the setter just stores the value.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("WorkVoltage"));
                }
            }
        }

        private double basebandCurrent;
        /// <summary>
        /// Set from byte 1 as byte * 2.5 * 0.45 / 255, which gives 0.0 to 1.125. For example, 0x66
        /// (102) gives 102 * 1.125 / 255 = 0.45.
        /// </summary>
        public double BasebandCurrent
        {
            get { return basebandCurrent; }
            set
            {
                basebandCurrent = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("BasebandCurrent"));
                }
            }
        }

        private double receiveAGC;
        /// <summary>
        /// Holds byte 2 with no scaling, so its range is 0 to 255 even though the type is double.
        /// </summary>
        public double ReceiveAGC
        {
            get { return receiveAGC; }
            set
            {
                receiveAGC = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ReceiveAGC"));
                }
            }
        }

        private double powerAmpCurrent;
        /// <summary>
        /// Uses the same scaling as BasebandCurrent, applied to byte 3, so 0xFF gives 1.125.
        /// Dividing by 255.0 rather than 255 gives the same result, because the product is already
        /// a double.
        /// </summary>
        public double PowerAmpCurrent
        {
            get { return powerAmpCurrent; }
            set
            {
                powerAmpCurrent = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PowerAmpCurrent"));
                }
            }
        }

        private string recFreqSynthLock;
        /// <summary>
        /// Taken from bit 7 of byte 4. A set bit gives the locked label ending in -0x01, and a
        /// clear bit gives the unlocked label ending in -0x00. With byte 4 = 0xA4 (1010 0100), this
        /// bit is set, so the value is locked.
        /// </summary>
        public string RecFreqSynthLock
        {
            get { return recFreqSynthLock; }
            set
            {
                recFreqSynthLock = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RecFreqSynthLock"));
                }
            }
        }

        private string recSignalLock;
        /// <summary>
        /// Taken from bit 6 of byte 4, with the same two labels as RecFreqSynthLock. With 0xA4 the
        /// bit is 0, so the value reads unlocked.
        /// </summary>
        public string RecSignalLock
        {
            get { return recSignalLock; }
            set
            {
                recSignalLock = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("RecSignalLock"));
                }
            }
        }

        private string sendSignalLock;
        /// <summary>
        /// Taken from bit 5 of byte 4, with the lock labels. With 0xA4 the bit is 1, which gives
        /// the locked label.
        /// </summary>
        public string SendSignalLock
        {
            get { return sendSignalLock; }
            set
            {
                sendSignalLock = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SendSignalLock"));
                }
            }
        }

        private string downloadModSwitch;
        /// <summary>
        /// Taken from bit 4 of byte 4. A set bit maps to the on label ending -0x01 and a clear bit
        /// to the off label ending -0x00. With 0xA4 the bit is 0, so the value is off.
        /// </summary>
        public string DownloadModSwitch
        {
            get { return downloadModSwitch; }
            set
            {
                downloadModSwitch = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DownloadModSwitch"));
                }
            }
        }

        private string downloadSendSwitch;
        /// <summary>
        /// Taken from bit 3 of byte 4, with the same on/off labels. Each of the flag bits 7 through
        /// 1 is read by shifting right to bit 0 and masking with 0x01.
        /// </summary>
        public string DownloadSendSwitch
        {
            get { return downloadSendSwitch; }
            set
            {
                downloadSendSwitch = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DownloadSendSwitch"));
                }
            }
        }

        private string workMode;
        /// <summary>
        /// Taken from bit 2 of byte 4. It selects between two mode labels: the one ending -0x01
        /// when the bit is set, the one ending -0x00 when it is clear. With 0xA4 this bit is 1.
        /// </summary>
        public string WorkMode
        {
            get { return workMode; }
            set
            {
                workMode = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("WorkMode"));
                }
            }
        }

        private string dataTransmitSwitch;
        /// <summary>
        /// Taken from bit 1 of byte 4, with the on/off labels. With 0xA4 the bit is 0.
        /// </summary>
        public string DataTransmitSwitch
        {
            get { return dataTransmitSwitch; }
            set
            {
                dataTransmitSwitch = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DataTransmitSwitch"));
                }
            }
        }

        private string channelStateReserved;
        /// <summary>
        /// Bit 0 of byte 4 is formatted as two hex digits after a 0x prefix. Because the mask
        /// leaves only 0 or 1, the text is always 0x00 or 0x01.
        /// </summary>
        public string ChannelStateReserved
        {
            get { return channelStateReserved; }
            set
            {
                channelStateReserved = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ChannelStateReserved"));
                }
            }
        }

        private UInt32 directCMDRecNumber;
        /// <summary>
        /// The high nibble of byte 5, range 0 to 15. For example, byte 5 = 0x3C gives 3 here and 12
        /// for DirectCMDExeNumber. The UInt32 type is wider than the 4 bits that fill it.
        /// </summary>
        public UInt32 DirectCMDRecNumber
        {
            get { return directCMDRecNumber; }
            set
            {
                directCMDRecNumber = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DirectCMDRecNumber"));
                }
            }
        }

        private UInt32 directCMDExeNumber;
        /// <summary>
        /// The low nibble of byte 5. The shift by 0 leaves the byte unchanged, so only the 0x0F
        /// mask selects the bits.
        /// </summary>
        public UInt32 DirectCMDExeNumber
        {
            get { return directCMDExeNumber; }
            set
            {
                directCMDExeNumber = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DirectCMDExeNumber"));
                }
            }
        }

        private UInt32 updataCMDRecNumber;
        /// <summary>
        /// The high nibble of byte 6, range 0 to 15.
        /// </summary>
        public UInt32 UpdataCMDRecNumber
        {
            get { return updataCMDRecNumber; }
            set
            {
                updataCMDRecNumber = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataCMDRecNumber"));
                }
            }
        }

        private UInt32 updataCMDExeNumber;
        /// <summary>
        /// The low nibble of byte 6. This and UpdataCMDRecNumber come from the same byte, so one
        /// frame always updates both together.
        /// </summary>
        public UInt32 UpdataCMDExeNumber
        {
            get { return updataCMDExeNumber; }
            set
            {
                updataCMDExeNumber = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("UpdataCMDExeNumber"));
                }
            }
        }

        private UInt32 busCMDRecNumber;
        /// <summary>
        /// The high nibble of byte 7, range 0 to 15.
        /// </summary>
        public UInt32 BusCMDRecNumber
        {
            get { return busCMDRecNumber; }
            set
            {
                busCMDRecNumber = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("BusCMDRecNumber"));
                }
            }
        }

        private UInt32 busCMDExeNumber;
        /// <summary>
        /// The low nibble of byte 7, read with the same mask as the other execute counts.
        /// </summary>
        public UInt32 BusCMDExeNumber
        {
            get { return busCMDExeNumber; }
            set
            {
                busCMDExeNumber = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("BusCMDExeNumber"));
                }
            }
        }

        private UInt16 sPIRepairableFlipCount;
        /// <summary>
        /// Bits 7–6 of byte 8, range 0 to 3. Byte 8 packs four 2-bit counts from the top down. For
        /// example, 0xE4 (11 10 01 00) gives 3, 2, 1 and 0 for this property,
        /// SPUnrepairableFlipCount, CMDResetCount and Hour12SelfResetCount.
        /// </summary>
        public UInt16 SPIRepairableFlipCount
        {
            get { return sPIRepairableFlipCount; }
            set
            {
                sPIRepairableFlipCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SPIRepairableFlipCount"));
                }
            }
        }

        private UInt16 sPUnrepairableFlipCount;
        /// <summary>
        /// Bits 5–4 of byte 8, range 0 to 3.
        /// </summary>
        public UInt16 SPUnrepairableFlipCount
        {
            get { return sPUnrepairableFlipCount; }
            set
            {
                sPUnrepairableFlipCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SPUnrepairableFlipCount"));
                }
            }
        }

        private UInt16 cMDResetCount;
        /// <summary>
        /// Bits 3–2 of byte 8, range 0 to 3.
        /// </summary>
        public UInt16 CMDResetCount
        {
            get { return cMDResetCount; }
            set
            {
                cMDResetCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CMDResetCount"));
                }
            }
        }

        private UInt16 hour12SelfResetCount;
        /// <summary>
        /// Bits 1–0 of byte 8, range 0 to 3.
        /// </summary>
        public UInt16 Hour12SelfResetCount
        {
            get { return hour12SelfResetCount; }
            set
            {
                hour12SelfResetCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Hour12SelfResetCount"));
                }
            }
        }

        private UInt16 flashRepairableSEU;
        /// <summary>
        /// Bits 7–6 of byte 9, range 0 to 3. Byte 9 also carries FlashUnrepairableSEU in bits 5–4,
        /// ReConfigEnable in bit 3 and the rate code in bits 2–0, so the reads of this byte never
        /// overlap.
        /// </summary>
        public UInt16 FlashRepairableSEU
        {
            get { return flashRepairableSEU; }
            set
            {
                flashRepairableSEU = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FlashRepairableSEU"));
                }
            }
        }

        private UInt16 flashUnrepairableSEU;
        /// <summary>
        /// Bits 5–4 of byte 9, range 0 to 3.
        /// </summary>
        public UInt16 FlashUnrepairableSEU
        {
            get { return flashUnrepairableSEU; }
            set
            {
                flashUnrepairableSEU = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("FlashUnrepairableSEU"));
                }
            }
        }

        private string reConfigEnable;
        /// <summary>
        /// Bit 3 of byte 9, mapped to the on/off labels ending -0x01 and -0x00. This bit lies
        /// outside the 0x07 mask used for the rate code.
        /// </summary>
        public string ReConfigEnable
        {
            get { return reConfigEnable; }
            set
            {
                reConfigEnable = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("ReConfigEnable"));
                }
            }
        }

        private string downloadRate;
        /// <summary>
        /// Holds a rate label. It is assigned only by the switch on bits 2–0 of byte 9, so it stays
        /// null until a frame arrives with a code from 0 to 3.
        /// </summary>
        public string DownloadRate
        {
            get { return downloadRate; }
            set
            {
                downloadRate = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DownloadRate"));
                }
            }
        }

        private string memAddrPoint;
        /// <summary>
        /// Bytes 10 to 13 are joined big-endian and printed as eight hex digits, so 00 01 02 03
        /// gives 0x00010203. The sum is an int, so a top byte of 0x80 or more makes it negative. X8
        /// still prints the full 32-bit pattern, so 80 00 00 00 gives 0x80000000.
        /// </summary>
        public string MemAddrPoint
        {
            get { return memAddrPoint; }
            set
            {
                memAddrPoint = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MemAddrPoint"));
                }
            }
        }

        private string mem1WorkState;
        /// <summary>
        /// Bits 7–6 of byte 14, mapped to one of four work-state labels by code 0 to 3. The same
        /// mapping serves the second memory (bits 5–4), the third (bits 3–2) and the platform area
        /// (bits 1–0). The telemetry area uses bits 7–6 of byte 15.
        /// </summary>
        public string Mem1WorkState
        {
            get { return mem1WorkState; }
            set
            {
                mem1WorkState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Mem1WorkState"));
                }
            }
        }

        private string mem2WorkState;
        /// <summary>
        /// Bits 5–4 of byte 14, using the same four work-state labels.
        /// </summary>
        public string Mem2WorkState
        {
            get { return mem2WorkState; }
            set
            {
                mem2WorkState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Mem2WorkState"));
                }
            }
        }

        private string mem3WorkState;
        /// <summary>
        /// Bits 3–2 of byte 14, using the same four work-state labels.
        /// </summary>
        public string Mem3WorkState
        {
            get { return mem3WorkState; }
            set
            {
                mem3WorkState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Mem3WorkState"));
                }
            }
        }

        private string memPlatformDataWorkState;
        /// <summary>
        /// Bits 1–0 of byte 14, using the same four work-state labels.
        /// </summary>
        public string MemPlatformDataWorkState
        {
            get { return memPlatformDataWorkState; }
            set
            {
                memPlatformDataWorkState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MemPlatformDataWorkState"));
                }
            }
        }

        private string memTelemetryWorkState;
        /// <summary>
        /// Bits 7–6 of byte 15. This is the only work state that does not come from byte 14.
        /// </summary>
        public string MemTelemetryWorkState
        {
            get { return memTelemetryWorkState; }
            set
            {
                memTelemetryWorkState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MemTelemetryWorkState"));
                }
            }
        }

        private string mem1EmptyFullState;
        /// <summary>
        /// Bits 5–4 of byte 15. Code 0 gives the empty label, codes 1 and 2 both give the
        /// partly-filled label, and code 3 gives the full label. For example, byte 15 = 0x4D (01 00
        /// 11 01) gives work-state code 1 for telemetry, empty here, full for Mem2 and partly
        /// filled for Mem3.
        /// </summary>
        public string Mem1EmptyFullState
        {
            get { return mem1EmptyFullState; }
            set
            {
                mem1EmptyFullState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Mem1EmptyFullState"));
                }
            }
        }

        private string mem2EmptyFullState;
        /// <summary>
        /// Bits 3–2 of byte 15, using the same empty, partly-filled and full mapping.
        /// </summary>
        public string Mem2EmptyFullState
        {
            get { return mem2EmptyFullState; }
            set
            {
                mem2EmptyFullState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Mem2EmptyFullState"));
                }
            }
        }

        private string mem3EmptyFullState;
        /// <summary>
        /// Bits 1–0 of byte 15, using the same mapping.
        /// </summary>
        public string Mem3EmptyFullState
        {
            get { return mem3EmptyFullState; }
            set
            {
                mem3EmptyFullState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Mem3EmptyFullState"));
                }
            }
        }

        private string memPlatformDataEmptyFullState;
        /// <summary>
        /// Bits 7–6 of byte 16, using the same empty/full mapping.
        /// </summary>
        public string MemPlatformDataEmptyFullState
        {
            get { return memPlatformDataEmptyFullState; }
            set
            {
                memPlatformDataEmptyFullState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MemPlatformDataEmptyFullState"));
                }
            }
        }

        private string memTelemetryEmptyFullState;
        /// <summary>
        /// Bits 5–4 of byte 16. The low nibble of byte 16 is not part of this field; it feeds
        /// TelemetryCatchRemainSpace instead.
        /// </summary>
        public string MemTelemetryEmptyFullState
        {
            get { return memTelemetryEmptyFullState; }
            set
            {
                memTelemetryEmptyFullState = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MemTelemetryEmptyFullState"));
                }
            }
        }

        private string curReplayAddrPoint;
        /// <summary>
        /// Bytes 28 to 31 are joined big-endian and printed the same way as MemAddrPoint. For
        /// example, 00 00 12 34 gives 0x00001234.
        /// </summary>
        public string CurReplayAddrPoint
        {
            get { return curReplayAddrPoint; }
            set
            {
                curReplayAddrPoint = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("CurReplayAddrPoint"));
                }
            }
        }

        private UInt16 sPIWrongFrameCount;
        /// <summary>
        /// Byte 32 as a count from 0 to 255. It is stored in a UInt16, so the upper byte is always
        /// zero.
        /// </summary>
        public UInt16 SPIWrongFrameCount
        {
            get { return sPIWrongFrameCount; }
            set
            {
                sPIWrongFrameCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SPIWrongFrameCount"));
                }
            }
        }

        private UInt16 sPIRightFrameCount;
        /// <summary>
        /// Byte 33 as a count from 0 to 255.
        /// </summary>
        public UInt16 SPIRightFrameCount
        {
            get { return sPIRightFrameCount; }
            set
            {
                sPIRightFrameCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SPIRightFrameCount"));
                }
            }
        }

        private UInt16 lVDSWrongFrameCount;
        /// <summary>
        /// Byte 34 as a count from 0 to 255.
        /// </summary>
        public UInt16 LVDSWrongFrameCount
        {
            get { return lVDSWrongFrameCount; }
            set
            {
                lVDSWrongFrameCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LVDSWrongFrameCount"));
                }
            }
        }

        private UInt16 lVDSRightFrameCount;
        /// <summary>
        /// Byte 35 as a count from 0 to 255.
        /// </summary>
        public UInt16 LVDSRightFrameCount
        {
            get { return lVDSRightFrameCount; }
            set
            {
                lVDSRightFrameCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("LVDSRightFrameCount"));
                }
            }
        }

        private string softwareVersion;
        /// <summary>
        /// Byte 36 in hex with no padding, so 0x05 gives 0x5 and 0xA3 gives 0xA3, and the text
        /// length varies. Byte 36 is the highest index the decode reads.
        /// </summary>
        public string SoftwareVersion
        {
            get { return softwareVersion; }
            set
            {
                softwareVersion = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SoftwareVersion"));
                }
            }
        }

        private UInt16 telemetryCatchRemainSpace;
        /// <summary>
        /// A 12-bit value: byte 17 supplies the upper 8 bits and the low nibble of byte 16 supplies
        /// the lower 4. Its range is 0 to 4095.
        /// </summary>
        public UInt16 TelemetryCatchRemainSpace
        {
            get { return telemetryCatchRemainSpace; }
            set
            {
                telemetryCatchRemainSpace = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("TelemetryCatchRemainSpace"));
                }
            }
        }

        private UInt16 payloadBank1DataCount;
        /// <summary>
        /// Byte 18 copied as a block count from 0 to 255. Bytes 18 to 22 fill the five data counts
        /// in order.
        /// </summary>
        public UInt16 PayloadBank1DataCount
        {
            get { return payloadBank1DataCount; }
            set
            {
                payloadBank1DataCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PayloadBank1DataCount"));
                }
            }
        }

        private UInt16 payloadBank2DataCount;
        /// <summary>
        /// Byte 19 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 PayloadBank2DataCount
        {
            get { return payloadBank2DataCount; }
            set
            {
                payloadBank2DataCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PayloadBank2DataCount"));
                }
            }
        }

        private UInt16 payloadBank3DataCount;
        /// <summary>
        /// Byte 20 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 PayloadBank3DataCount
        {
            get { return payloadBank3DataCount; }
            set
            {
                payloadBank3DataCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PayloadBank3DataCount"));
                }
            }
        }

        private UInt16 platformAreaDataCount;
        /// <summary>
        /// Byte 21 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 PlatformAreaDataCount
        {
            get { return platformAreaDataCount; }
            set
            {
                platformAreaDataCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PlatformAreaDataCount"));
                }
            }
        }

        private UInt16 satelliteTelemetryDataCount;
        /// <summary>
        /// Byte 22 copied as a count from 0 to 255. This is the last of the five data counts.
        /// </summary>
        public UInt16 SatelliteTelemetryDataCount
        {
            get { return satelliteTelemetryDataCount; }
            set
            {
                satelliteTelemetryDataCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SatelliteTelemetryDataCount"));
                }
            }
        }

        private UInt16 payloadBank1ReplayCount;
        /// <summary>
        /// Byte 23 copied as a replay count from 0 to 255. Bytes 23 to 27 fill the five replay
        /// counts in the same area order as the data counts.
        /// </summary>
        public UInt16 PayloadBank1ReplayCount
        {
            get { return payloadBank1ReplayCount; }
            set
            {
                payloadBank1ReplayCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PayloadBank1ReplayCount"));
                }
            }
        }

        private UInt16 payloadBank2ReplayCount;
        /// <summary>
        /// Byte 24 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 PayloadBank2ReplayCount
        {
            get { return payloadBank2ReplayCount; }
            set
            {
                payloadBank2ReplayCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PayloadBank2ReplayCount"));
                }
            }
        }

        private UInt16 payloadBank3ReplayCount;
        /// <summary>
        /// Byte 25 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 PayloadBank3ReplayCount
        {
            get { return payloadBank3ReplayCount; }
            set
            {
                payloadBank3ReplayCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PayloadBank3ReplayCount"));
                }
            }
        }

        private UInt16 platformReplayDataCount;
        /// <summary>
        /// Byte 26 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 PlatformReplayDataCount
        {
            get { return platformReplayDataCount; }
            set
            {
                platformReplayDataCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("PlatformReplayDataCount"));
                }
            }
        }

        private UInt16 satelliteTelemetryReplayCount;
        /// <summary>
        /// Byte 27 copied as a count from 0 to 255.
        /// </summary>
        public UInt16 SatelliteTelemetryReplayCount
        {
            get { return satelliteTelemetryReplayCount; }
            set
            {
                satelliteTelemetryReplayCount = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SatelliteTelemetryReplayCount"));
                }
            }
        }

        /// <summary>
        /// The array must be non-null and hold at least 37 bytes, because indices 0 to 36 are read,
        /// and any bytes after index 36 are ignored. Properties are assigned roughly in byte order,
        /// and each handler runs synchronously inside its setter. A null array fails before
        /// anything is assigned. A shorter array fails at the first missing index: properties
        /// assigned before that point keep their new values and later ones keep their old values,
        /// so the object can hold parts of two frames.
        /// </summary>
        public void Calculate_Telemetry_Date(byte[] dataBytes)
        {
            // Any exception from the decode, such as an index past the end of the array, is caught
            // and thrown again below, so it still reaches the caller.
            try
            {
                //工作电压,电压值=11*U/255，U为数据转换后的值
                WorkVoltage = dataBytes[0] * 2.5 * 11 / 255;

                //通信基带电流,0.45*U/255，U为遥测数据
                BasebandCurrent = dataBytes[1] * 2.5 * 0.45 / 255;

                //前置放大器AGC电压
                ReceiveAGC = dataBytes[2];

                //通信功放电流,0.45*U/255，其中U为转换后电流的大小。
                PowerAmpCurrent = dataBytes[3] * 2.5 * 0.45 / 255.0;

                //接收频综本振锁定状态指示
                RecFreqSynthLock = (((dataBytes[4] >> 7) & 0x01) == 1) ? "锁定-0x01" : "未锁定-0x00";

                //接收信号锁定状态指示
                RecSignalLock = (((dataBytes[4] >> 6) & 0x01) == 1) ? "锁定-0x01" : "未锁定-0x00";

                //发射信号锁定状态指示
                SendSignalLock = (((dataBytes[4] >> 5) & 0x01) == 1) ? "锁定-0x01" : "未锁定-0x00";

                //下传调制开关状态指示
                DownloadModSwitch = (((dataBytes[4] >> 4) & 0x01) == 1) ? "开-0x01" : "关-0x00";

                //下传发射开关状态指示
                DownloadSendSwitch = (((dataBytes[4] >> 3) & 0x01) == 1) ? "开-0x01" : "关-0x00";

                //工作模式状态指示
                WorkMode = (((dataBytes[4] >> 2) & 0x01) == 1) ? "数传-0x01" : "测控-0x00";

                //数传开关状态指示
                DataTransmitSwitch = (((dataBytes[4] >> 1) & 0x01) == 1) ? "开-0x01" : "关-0x00";

                //通道状态（备用）
                ChannelStateReserved = "0x" + (dataBytes[4] & 0x01).ToString("X2");

                //直接指令接收计数值
                DirectCMDRecNumber = (UInt32)((dataBytes[5] >> 4) & 0x0F);

                //直接指令执行计数值
                DirectCMDExeNumber = (UInt32)((dataBytes[5] >> 0) & 0x0F);

                //注入指令接收计数值
                UpdataCMDRecNumber = (UInt32)((dataBytes[6] >> 4) & 0x0F);

                //注入指令执行计数值
                UpdataCMDExeNumber = (UInt32)((dataBytes[6] >> 0) & 0x0F);

                //总线指令接收计数值
                BusCMDRecNumber = (UInt32)((dataBytes[7] >> 4) & 0x0F);

                //总线指令执行计数值
                BusCMDExeNumber = (UInt32)((dataBytes[7] >> 0) & 0x0F);

                //SPI可修复翻转计数值
                SPIRepairableFlipCount = (UInt16)((dataBytes[8] >> 6) & 0x03);

                //SPI不可修复翻转计数值
                SPUnrepairableFlipCount = (UInt16)((dataBytes[8] >> 4) & 0x03);

                //指令复位计数值
                CMDResetCount = (UInt16)((dataBytes[8] >> 2) & 0x03);

                //12小时自动复位计数值
                Hour12SelfResetCount = (UInt16)((dataBytes[8] >> 0) & 0x03);

                //FLASH可修复SEU计数
                FlashRepairableSEU = (UInt16)((dataBytes[9] >> 6) & 0x03);

                //FLASH不可修复SEU计数
                FlashUnrepairableSEU = (UInt16)((dataBytes[9] >> 4) & 0x03);

                //再构型允许状态
                ReConfigEnable = (((dataBytes[9] >> 3) & 0x01) == 1) ? "开-0x01" : "关-0x00";

                //当前下传速率
                switch (dataBytes[9] & 0x07)
                {
                    // Bits 2–0 of byte 9 select the rate. Code 0 is the lowest, and each step up
                    // to code 3 doubles the rate.
                    case 0x00:
                        DownloadRate = "5Mbps";
                        break;
                    case 0x01:
                        DownloadRate = "10Mbps";
                        break;
                    case 0x02:
                        DownloadRate = "20Mbps";
                        break;
                    case 0x03:
                        DownloadRate = "40Mbps";
                        break;
                    // Codes 4 to 7 reach this branch without assigning, so DownloadRate keeps its
                    // previous text and raises no notification for that frame.
                    default:
                        break;
                }

                //记录当前点数
                MemAddrPoint = "0x" + ((dataBytes[10] << 24) + (dataBytes[11] << 16) + (dataBytes[12] << 8) + dataBytes[13]).ToString("X8");

                //存储器工作方式
                switch ((dataBytes[14] >> 6) & 0x03)
                {
                    // Codes 0 to 3 map to the four work-state labels, in the same order in all
                    // five work-state switches.
                    case 0x00:
                        Mem1WorkState = "待机";
                        break;
                    case 0x01:
                        Mem1WorkState = "记录";
                        break;
                    case 0x02:
                        Mem1WorkState = "回放";
                        break;
                    case 0x03:
                        Mem1WorkState = "擦除";
                        break;
                    default:
                        break;
                }
                // The same mapping applied to bits 5–4 of byte 14.
                switch ((dataBytes[14] >> 4) & 0x03)
                {
                    case 0x00:
                        Mem2WorkState = "待机";
                        break;
                    case 0x01:
                        Mem2WorkState = "记录";
                        break;
                    case 0x02:
                        Mem2WorkState = "回放";
                        break;
                    case 0x03:
                        Mem2WorkState = "擦除";
                        break;
                    default:
                        break;
                }
                // The same mapping applied to bits 3–2 of byte 14.
                switch ((dataBytes[14] >> 2) & 0x03)
                {
                    case 0x00:
                        Mem3WorkState = "待机";
                        break;
                    case 0x01:
                        Mem3WorkState = "记录";
                        break;
                    case 0x02:
                        Mem3WorkState = "回放";
                        break;
                    case 0x03:
                        Mem3WorkState = "擦除";
                        break;
                    default:
                        break;
                }
                // The same mapping applied to bits 1–0 of byte 14. The shift by 0 leaves the byte
                // as it is.
                switch ((dataBytes[14] >> 0) & 0x03)
                {
                    case 0x00:
                        MemPlatformDataWorkState = "待机";
                        break;
                    case 0x01:
                        MemPlatformDataWorkState = "记录";
                        break;
                    case 0x02:
                        MemPlatformDataWorkState = "回放";
                        break;
                    case 0x03:
                        MemPlatformDataWorkState = "擦除";
                        break;
                    default:
                        break;
                }
                // Decoding moves on to byte 15. Its top two bits give the telemetry area state,
                // and its remaining six bits feed the first three empty/full switches below.
                switch ((dataBytes[15] >> 6) & 0x03)
                {
                    case 0x00:
                        MemTelemetryWorkState = "待机";
                        break;
                    case 0x01:
                        MemTelemetryWorkState = "记录";
                        break;
                    case 0x02:
                        MemTelemetryWorkState = "回放";
                        break;
                    case 0x03:
                        MemTelemetryWorkState = "擦除";
                        break;
                    default:
                        break;
                }

                //存储器空满状态
                switch ((dataBytes[15] >> 4) & 0x03)
                {
                    // Codes 1 and 2 share one label, so the resulting text cannot tell them apart;
                    // only codes 0 and 3 give distinct labels. For example, bits 5–4 = 10 give the
                    // partly-filled label.
                    case 0x00:
                        Mem1EmptyFullState = "空";
                        break;
                    case 0x01:
                    case 0x02:
                        Mem1EmptyFullState = "非空非满";
                        break;
                    case 0x03:
                        Mem1EmptyFullState = "满";
                        break;
                    default:
                        break;
                }
                // The same three-label mapping applied to bits 3–2 of byte 15.
                switch ((dataBytes[15] >> 2) & 0x03)
                {
                    case 0x00:
                        Mem2EmptyFullState = "空";
                        break;
                    case 0x01:
                    case 0x02:
                        Mem2EmptyFullState = "非空非满";
                        break;
                    case 0x03:
                        Mem2EmptyFullState = "满";
                        break;
                    default:
                        break;
                }
                // The same mapping applied to bits 1–0 of byte 15.
                switch ((dataBytes[15] >> 0) & 0x03)
                {
                    case 0x00:
                        Mem3EmptyFullState = "空";
                        break;
                    case 0x01:
                    case 0x02:
                        Mem3EmptyFullState = "非空非满";
                        break;
                    case 0x03:
                        Mem3EmptyFullState = "满";
                        break;
                    default:
                        break;
                }
                // The upper bits of byte 16 drive the last two empty/full states. Its low nibble
                // is kept for the remaining-space value computed below.
                switch ((dataBytes[16] >> 6) & 0x03)
                {
                    case 0x00:
                        MemPlatformDataEmptyFullState = "空";
                        break;
                    case 0x01:
                    case 0x02:
                        MemPlatformDataEmptyFullState = "非空非满";
                        break;
                    case 0x03:
                        MemPlatformDataEmptyFullState = "满";
                        break;
                    default:
                        break;
                }
                // The same mapping applied to bits 5–4 of byte 16.
                switch ((dataBytes[16] >> 4) & 0x03)
                {
                    case 0x00:
                        MemTelemetryEmptyFullState = "空";
                        break;
                    case 0x01:
                    case 0x02:
                        MemTelemetryEmptyFullState = "非空非满";
                        break;
                    case 0x03:
                        MemTelemetryEmptyFullState = "满";
                        break;
                    default:
                        break;
                }

                //遥测采集剩余空间
                UInt16 tmp = 0;
                // Byte 17 is shifted left by 4 and the low nibble of byte 16 is added beneath it.
                // For example, byte 17 = 0x12 and byte 16 = 0x5A give 0x120 + 0xA = 0x12A = 298.
                // The largest possible result, 0xFF0 + 0xF = 4095, fits in a UInt16, so the cast
                // loses nothing.
                tmp = (UInt16)((dataBytes[17] << 4) + ((dataBytes[16] >> 0) & 0x0F));
                TelemetryCatchRemainSpace = tmp;

                //载荷任务区1存储数据块数
                PayloadBank1DataCount = (UInt16)dataBytes[18];

                //载荷任务区2存储数据块数
                PayloadBank2DataCount = (UInt16)dataBytes[19];

                //载荷任务区3存储数据块数
                PayloadBank3DataCount = (UInt16)dataBytes[20];

                //平台区存储数据块数
                PlatformAreaDataCount = (UInt16)dataBytes[21];

                //卫星管理遥测信息存储数据块数
                SatelliteTelemetryDataCount = (UInt16)dataBytes[22];

                //载荷任务区1回放计数
                PayloadBank1ReplayCount = (UInt16)dataBytes[23];

                //载荷任务区2回放计数
                PayloadBank2ReplayCount = (UInt16)dataBytes[24];

                //载荷任务区3回放计数
                PayloadBank3ReplayCount = (UInt16)dataBytes[25];

                //平台区回放计数
                PlatformReplayDataCount = (UInt16)dataBytes[26];

                //卫星管理遥测信息存储回放计数
                SatelliteTelemetryReplayCount = (UInt16)dataBytes[27];

                //当前回放点
                CurReplayAddrPoint = "0x" + ((dataBytes[28] << 24) + (dataBytes[29] << 16) + (dataBytes[30] << 8) + dataBytes[31]).ToString("X8");
                //SPI输入错帧计数
                SPIWrongFrameCount = (ushort)dataBytes[32];

                //SPI输入正确帧计数
                SPIRightFrameCount = (ushort)dataBytes[33];

                //LVDS输入错帧计数
                LVDSWrongFrameCount = (ushort)dataBytes[34];

                //LVDS输入正确帧计数
                LVDSRightFrameCount = (ushort)dataBytes[35];

                //BootRoom软件版本号
                SoftwareVersion = "0x" + dataBytes[36].ToString("X");

            }
            catch (Exception ex)
            {
                // The caught exception is passed on to the caller. Properties already set during
                // this call are not restored.
                throw ex;
            }

        }

        /// <summary>
        /// Raised by every setter with the property name as a literal string. If a property is
        /// renamed without updating its string, bound views will keep showing stale values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
