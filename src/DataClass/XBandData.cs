/*
 * Decodes two kinds of raw X-band telemetry byte buffers into observable properties that a bound
 * view can display. Calculate_Telemetry_XBAND_T reads indexes 0 to 16, so it needs at least 17
 * bytes, and fills the _XBand_T group. Calculate_Telemetry_XBAND_R reads indexes 0 to 9, so it
 * needs at least 10 bytes, and fills the _XBAND_R group. Both methods shift and mask bit fields
 * and write them through the public setters, and every setter raises PropertyChanged, so listeners
 * see each field change in turn during a decode. Many T fields become strings made of "0x", two
 * lowercase hex digits, a colon and a Chinese label picked by a switch. The methods share only the
 * event, so they may be called in any order and any number of times.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    //XBAND数据通用解析类
    public class XBandData : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by every setter in the class after the new value is stored, with the property
        /// name passed as a literal string. It also fires when the new value equals the old one.
        /// Each setter checks for null first, so nothing is raised while there are no subscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #region XBAND遥测显示7F
        //XBAND通用解析属性
        private string oscillatorLock_XBand_T; //10000 本振锁定
        /// <summary>
        /// Set from byte 0 of the T buffer as "0x" plus two lowercase hex digits, with no bit
        /// decoding; 0x05 gives "0x05" and 0xA0 gives "0xa0". In this and every other setter, the
        /// name string must match the property name exactly, or bindings stop refreshing after a
        /// rename.
        /// </summary>
        public string OscillatorLock_XBand_T
        {
            get => oscillatorLock_XBand_T;
            set
            {
                oscillatorLock_XBand_T = value;
                if(null!=PropertyChanged)
                {
                    PropertyChanged.Invoke(this,new PropertyChangedEventArgs("OscillatorLock_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Scaled from byte 1 as raw * 3.3 * 2 / 256 in double arithmetic, so the range runs from 0
        /// to about 6.574. For example, 128 gives 128 * 6.6 / 256 = 3.3, and 255 gives 6.57421875.
        /// </summary>
        private double powerTelemetry_XBand_T; //10007 电源遥测
        public double PowerTelemetry_XBand_T
        {
            get => powerTelemetry_XBand_T;
            set
            {
                powerTelemetry_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerTelemetry_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Byte 2 copied as a number with no scale or offset, so it is always a whole value from 0
        /// to 255.
        /// </summary>
        private double temperatureTelemetry_XBand_T; //10008 测试设备Ⅱ温度遥测
        public double TemperatureTelemetry_XBand_T
        {
            get => temperatureTelemetry_XBand_T;
            set
            {
                temperatureTelemetry_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("TemperatureTelemetry_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Holds the upper four bits of byte 3, so it stays within 0 to 15 even though the type is
        /// ushort.
        /// </summary>
        private ushort watchdogCounter_XBand_T; //10009 看门狗复位计数
        public ushort WatchdogCounter_XBand_T
        {
            get => watchdogCounter_XBand_T;
            set
            {
                watchdogCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("WatchdogCounter_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Holds the lower four bits of byte 3, also 0 to 15, sharing that byte with the watchdog
        /// count.
        /// </summary>
        private ushort resetCounter_XBand_T; //1000A 上电复位计数
        public ushort ResetCounter_XBand_T
        {
            get => resetCounter_XBand_T;
            set
            {
                resetCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("ResetCounter_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Holds the upper four bits of byte 4, 0 to 15. The decoder never reads the lower four
        /// bits of byte 4.
        /// </summary>
        private ushort canResetCounter_XBand_T; //1000B CAN电复位计数
        public ushort CANResetCounter_XBand_T
        {
            get => canResetCounter_XBand_T;
            set
            {
                canResetCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CANResetCounter_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Holds the upper four bits of byte 5, 0 to 15. The rest of byte 5 holds the write-protect
        /// switch in bit 3 and the code rate in bits 2 to 0.
        /// </summary>
        private ushort indirectCommand_XBand_T; //1000C 间接指令计数
        public ushort IndirectCommand_XBand_T
        {
            get => indirectCommand_XBand_T;
            set
            {
                indirectCommand_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IndirectCommand_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from bit 3 of byte 5: "0x00:" followed by the off label or "0x01:" followed by the
        /// on label.
        /// </summary>
        private string swithTelemetry_XBand_T; //1000D 写保护开关遥测
        public string SwithTelemetry_XBand_T
        {
            get => swithTelemetry_XBand_T;
            set
            {
                swithTelemetry_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SwithTelemetry_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from the low three bits of byte 5, so the raw value is 0 to 7. Values 0 to 3 map
        /// to 2M, 5M, 10M and 20M, and 4 to 7 get the invalid label.
        /// </summary>
        private string codeRate_XBand_T; //1000E 码速率
        public string CodeRate_XBand_T
        {
            get => codeRate_XBand_T;
            set
            {
                codeRate_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CodeRate_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from bit 7 of byte 6: 0 shows the power-off label and 1 the power-on label.
        /// </summary>
        private string powerSupplyTelemetry_XBand_T; //1000F 电源开关遥测
        public string PowerSupplyTelemetry_XBand_T
        {
            get => powerSupplyTelemetry_XBand_T;
            set
            {
                powerSupplyTelemetry_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerSupplyTelemetry_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from bit 6 of byte 6: 0 shows the pseudo-code-off label and 1 the pseudo-code-on
        /// label.
        /// </summary>
        private string pseudoCodeState_XBand_T; //10010 伪码状态
        public string PseudoCodeState_XBand_T
        {
            get => pseudoCodeState_XBand_T;
            set
            {
                pseudoCodeState_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PseudoCodeState_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from bit 5 of byte 6: 0 shows the playback-error label and 1 the playback-correct
        /// label.
        /// </summary>
        private string playBackState_XBand_T; //10011 回放状态
        public string PlayBackState_XBand_T
        {
            get => playBackState_XBand_T;
            set
            {
                playBackState_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PlayBackState_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from bit 4 of byte 6: 0 shows the wrong label and 1 the correct label.
        /// </summary>
        private string recodeDataFrameHeader_XBand_T; //10012 记录数据帧头鉴别
        public string RecodeDataFrameHeader_XBand_T
        {
            get => recodeDataFrameHeader_XBand_T;
            set
            {
                recodeDataFrameHeader_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("RecodeDataFrameHeader_XBand_T"));
                }
            }
        }

        /// <summary>
        /// Built from bits 3 and 2 of byte 6: 0 is record, 1 and 2 both show stop, and 3 is replay.
        /// </summary>
        private string workmode_XBand_T; //10013 工作模式
        public string Workmode_XBand_T
        {
            get => workmode_XBand_T;
            set
            {
                workmode_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Workmode_XBand_T"));
                }
            }
        }

        #region 存储器状态
        private string memory1State_XBand_T; //10014 存储器1状态
        /// <summary>
        /// Byte 7 holds four 2-bit memory states. Memory 1 sits in bits 7-6, memory 2 in bits 5-4,
        /// memory 3 in bits 3-2 and memory 4 in bits 1-0.
        /// </summary>
        public string Memory1State_XBand_T
        {
            get => memory1State_XBand_T;
            set
            {
                memory1State_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory1State_XBand_T"));
                }
            }
        }

        private string memory2State_XBand_T; //10015 存储器2状态
        /// <summary>
        /// Built from bits 5-4 of byte 7, with the same four labels as memory 1.
        /// </summary>
        public string Memory2State_XBand_T
        {
            get => memory2State_XBand_T;
            set
            {
                memory2State_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory2State_XBand_T"));
                }
            }
        }

        private string memory3State_XBand_T; //10016 存储器3状态
        /// <summary>
        /// Built from bits 3-2 of byte 7, with the same four labels as memory 1.
        /// </summary>
        public string Memory3State_XBand_T
        {
            get => memory3State_XBand_T;
            set
            {
                memory3State_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory3State_XBand_T"));
                }
            }
        }

        private string memory4State_XBand_T; //10017 存储器4状态
        /// <summary>
        /// Built from bits 1-0 of byte 7, read with no shift.
        /// </summary>
        public string Memory4State_XBand_T
        {
            get => memory4State_XBand_T;
            set
            {
                memory4State_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory4State_XBand_T"));
                }
            }
        }
        #endregion

        #region 存储器空满状态
        private string memory1EmptyORFullState_XBand_T; //10018 存储器1空满状态
        /// <summary>
        /// Byte 8 holds four 2-bit empty/full codes in the same order as byte 7, with memory 1 in
        /// the top two bits.
        /// </summary>
        public string Memory1EmptyORFullState_XBand_T
        {
            get => memory1EmptyORFullState_XBand_T;
            set
            {
                memory1EmptyORFullState_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory1EmptyORFullState_XBand_T"));
                }
            }
        }

        private string memory2EmptyORFullState_XBand_T; //10019 存储器2空满状态
        /// <summary>
        /// Built from bits 5-4 of byte 8.
        /// </summary>
        public string Memory2EmptyORFullState_XBand_T
        {
            get => memory2EmptyORFullState_XBand_T;
            set
            {
                memory2EmptyORFullState_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory2EmptyORFullState_XBand_T"));
                }
            }
        }

        private string memory3EmptyORFullState_XBand_T; //1001A 存储器3空满状态
        /// <summary>
        /// Built from bits 3-2 of byte 8.
        /// </summary>
        public string Memory3EmptyORFullState_XBand_T
        {
            get => memory3EmptyORFullState_XBand_T;
            set
            {
                memory3EmptyORFullState_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory3EmptyORFullState_XBand_T"));
                }
            }
        }

        private string memory4EmptyORFullState_XBand_T; //1001B 存储器4空满状态
        /// <summary>
        /// Built from bits 1-0 of byte 8.
        /// </summary>
        public string Memory4EmptyORFullState_XBand_T
        {
            get => memory4EmptyORFullState_XBand_T;
            set
            {
                memory4EmptyORFullState_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory4EmptyORFullState_XBand_T"));
                }
            }
        }
        #endregion

        #region 存储器记录/回放计数
        private byte memory1RecordDataCounter_XBand_T; //1001C 存储器1记录数据计数
        /// <summary>
        /// Bytes 9 to 12 fill the record counters of memories 1 to 4 in order. Each is the whole
        /// byte, 0 to 255, with no scaling.
        /// </summary>
        public byte Memory1RecordDataCounter_XBand_T
        {
            get => memory1RecordDataCounter_XBand_T;
            set
            {
                memory1RecordDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory1RecordDataCounter_XBand_T"));
                }
            }
        }

        private byte memory2RecordDataCounter_XBand_T; //1001D 存储器2记录数据计数
        /// <summary>
        /// Taken from byte 10 as a plain 0 to 255 count.
        /// </summary>
        public byte Memory2RecordDataCounter_XBand_T
        {
            get => memory2RecordDataCounter_XBand_T;
            set
            {
                memory2RecordDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory2RecordDataCounter_XBand_T"));
                }
            }
        }

        private byte memory3RecordDataCounter_XBand_T; //1001E 存储器3记录数据计数
        /// <summary>
        /// Taken from byte 11 as a plain 0 to 255 count.
        /// </summary>
        public byte Memory3RecordDataCounter_XBand_T
        {
            get => memory3RecordDataCounter_XBand_T;
            set
            {
                memory3RecordDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory3RecordDataCounter_XBand_T"));
                }
            }
        }

        private byte memory4RecordDataCounter_XBand_T; //1001F 存储器4记录数据计数
        /// <summary>
        /// Taken from byte 12 as a plain 0 to 255 count.
        /// </summary>
        public byte Memory4RecordDataCounter_XBand_T
        {
            get => memory4RecordDataCounter_XBand_T;
            set
            {
                memory4RecordDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory4RecordDataCounter_XBand_T"));
                }
            }
        }

        private byte memory1ReplayDataCounter_XBand_T; //10020 存储器1回放数据计数
        /// <summary>
        /// Bytes 13 to 16 fill the replay counters of memories 1 to 4 in order. Byte 16 is the last
        /// index the T decoder reads, which is why the buffer needs at least 17 bytes.
        /// </summary>
        public byte Memory1ReplayDataCounter_XBand_T
        {
            get => memory1ReplayDataCounter_XBand_T;
            set
            {
                memory1ReplayDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory1ReplayDataCounter_XBand_T"));
                }
            }
        }

        private byte memory2ReplayDataCounter_XBand_T; //10021 存储器2回放数据计数
        /// <summary>
        /// Taken from byte 14 as a plain 0 to 255 count.
        /// </summary>
        public byte Memory2ReplayDataCounter_XBand_T
        {
            get => memory2ReplayDataCounter_XBand_T;
            set
            {
                memory2ReplayDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory2ReplayDataCounter_XBand_T"));
                }
            }
        }

        private byte memory3ReplayDataCounter_XBand_T; //10022 存储器3回放数据计数
        /// <summary>
        /// Taken from byte 15 as a plain 0 to 255 count.
        /// </summary>
        public byte Memory3ReplayDataCounter_XBand_T
        {
            get => memory3ReplayDataCounter_XBand_T;
            set
            {
                memory3ReplayDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory3ReplayDataCounter_XBand_T"));
                }
            }
        }

        private byte memory4ReplayDataCounter_XBand_T; //10023 存储器4回放数据计数
        /// <summary>
        /// Taken from byte 16, the highest index read from the T buffer.
        /// </summary>
        public byte Memory4ReplayDataCounter_XBand_T
        {
            get => memory4ReplayDataCounter_XBand_T;
            set
            {
                memory4ReplayDataCounter_XBand_T = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("Memory4ReplayDataCounter_XBand_T"));
                }
            }
        }
        #endregion
        #endregion

        #region XBAND遥测显示81
        //XBAND通用解析属性
        private byte carrierLock_XBAND_R; //载波锁定状态
        /// <summary>
        /// Bit 7 of byte 0 of the R buffer, kept as the number 0 or 1 with no text label. Unlike
        /// the T group, no R flag is turned into a string.
        /// </summary>
        public byte CarrierLock_XBAND_R
        {
            get => carrierLock_XBAND_R;
            set
            {
                carrierLock_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CarrierLock_XBAND_R"));
                }
            }
        }

        private byte pseudoCodeLock_XBAND_R; //伪码锁定状态
        /// <summary>
        /// Bit 6 of byte 0, 0 or 1.
        /// </summary>
        public byte PseudoCodeLock_XBAND_R
        {
            get => pseudoCodeLock_XBAND_R;
            set
            {
                pseudoCodeLock_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PseudoCodeLock_XBAND_R"));
                }
            }
        }

        private byte bitSync_XBAND_R; //位同步状态
        /// <summary>
        /// Bit 5 of byte 0, 0 or 1.
        /// </summary>
        public byte BitSync_XBAND_R
        {
            get => bitSync_XBAND_R;
            set
            {
                bitSync_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("BitSync_XBAND_R"));
                }
            }
        }

        private byte frameSync_XBAND_R; //帧同步状态
        /// <summary>
        /// Bit 4 of byte 0, 0 or 1.
        /// </summary>
        public byte FrameSync_XBAND_R
        {
            get => frameSync_XBAND_R;
            set
            {
                frameSync_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("FrameSync_XBAND_R"));
                }
            }
        }

        private byte descrambleState_XBAND_R; //解扰状态
        /// <summary>
        /// Bit 3 of byte 0, 0 or 1.
        /// </summary>
        public byte DescrambleState_XBAND_R
        {
            get => descrambleState_XBAND_R;
            set
            {
                descrambleState_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DescrambleState_XBAND_R"));
                }
            }
        }

        private byte crcCheck_XBAND_R; //CRC校验状态
        /// <summary>
        /// Bit 2 of byte 0, 0 or 1.
        /// </summary>
        public byte CrcCheck_XBAND_R
        {
            get => crcCheck_XBAND_R;
            set
            {
                crcCheck_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CrcCheck_XBAND_R"));
                }
            }
        }

        private byte sequestrationSwitchState_XBAND_R; //测控设备锁定状态
        /// <summary>
        /// Bit 0 of byte 0, read with no shift. In the decoder it is assigned before the bit 1
        /// flag, so its change notification comes first.
        /// </summary>
        public byte SequestrationSwitchState_XBAND_R
        {
            get => sequestrationSwitchState_XBAND_R;
            set
            {
                sequestrationSwitchState_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SequestrationSwitchState_XBAND_R"));
                }
            }
        }

        private byte programUpdataMemoryState_XBAND_R; //程序装订LOAD信号
        /// <summary>
        /// Bit 1 of byte 0, 0 or 1.
        /// </summary>
        public byte ProgramUpdataMemoryState_XBAND_R
        {
            get => programUpdataMemoryState_XBAND_R;
            set
            {
                programUpdataMemoryState_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("ProgramUpdataMemoryState_XBAND_R"));
                }
            }
        }

        private byte frameHeaderCoincidence_XBAND_R; //帧头重合数
        /// <summary>
        /// The whole of byte 1, 0 to 255.
        /// </summary>
        public byte FrameHeaderCoincidence_XBAND_R
        {
            get => frameHeaderCoincidence_XBAND_R;
            set
            {
                frameHeaderCoincidence_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("FrameHeaderCoincidence_XBAND_R"));
                }
            }
        }

        private byte directCommandCounter_XBAND_R; //直接指令计数
        /// <summary>
        /// The whole of byte 2, 0 to 255.
        /// </summary>
        public byte DirectCommandCounter_XBAND_R
        {
            get => directCommandCounter_XBAND_R;
            set
            {
                directCommandCounter_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DirectCommandCounter_XBAND_R"));
                }
            }
        }

        private byte dateInjectCommandCounter_XBAND_R; //注入数据计数
        /// <summary>
        /// The low six bits of byte 3, so the count stays within 0 to 63. For byte 3 = 0xC5 = 1100
        /// 0101 this is 5.
        /// </summary>
        public byte DateInjectCommandCounter_XBAND_R
        {
            get => dateInjectCommandCounter_XBAND_R;
            set
            {
                dateInjectCommandCounter_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DateInjectCommandCounter_XBAND_R"));
                }
            }
        }

        private byte dataInjectCommandMemState_XBAND_R; //数据注入存储器状态
        /// <summary>
        /// The top two bits of byte 3, 0 to 3. For 0xC5 this is 3, and the same byte also supplies
        /// the injected-data count.
        /// </summary>
        public byte DataInjectCommandMemState_XBAND_R
        {
            get => dataInjectCommandMemState_XBAND_R;
            set
            {
                dataInjectCommandMemState_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("DataInjectCommandMemState_XBAND_R"));
                }
            }
        }

        private byte injectCommandOutputCounter_XBAND_R; //间接指令和注入数据输出计数
        /// <summary>
        /// The whole of byte 4, 0 to 255.
        /// </summary>
        public byte InjectCommandOutputCounter_XBAND_R
        {
            get => injectCommandOutputCounter_XBAND_R;
            set
            {
                injectCommandOutputCounter_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("InjectCommandOutputCounter_XBAND_R"));
                }
            }
        }

        private byte canFrameCounter_XBAND_R; //CAN帧计数
        /// <summary>
        /// The whole of byte 5, 0 to 255.
        /// </summary>
        public byte CANFrameCounter_XBAND_R
        {
            get => canFrameCounter_XBAND_R;
            set
            {
                canFrameCounter_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CANFrameCounter_XBAND_R"));
                }
            }
        }

        private byte powerTelemetry_XBAND_R; //下行功率
        /// <summary>
        /// The whole of byte 6, used as a raw number with no scaling to a power unit.
        /// </summary>
        public byte PowerTelemetry_XBAND_R
        {
            get => powerTelemetry_XBAND_R;
            set
            {
                powerTelemetry_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("PowerTelemetry_XBAND_R"));
                }
            }
        }

        private byte agcTelemetry_XBAND_R; //AGC电平
        /// <summary>
        /// The whole of byte 7, 0 to 255, unscaled.
        /// </summary>
        public byte AGCTelemetry_XBAND_R
        {
            get => agcTelemetry_XBAND_R;
            set
            {
                agcTelemetry_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("AGCTelemetry_XBAND_R"));
                }
            }
        }

        private byte snrTelemetry_XBAND_R;//SNR电平
        /// <summary>
        /// The whole of byte 8, 0 to 255, unscaled.
        /// </summary>
        public byte SNRTelemetry_XBAND_R
        {
            get => snrTelemetry_XBAND_R;
            set
            {
                snrTelemetry_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("SNRTelemetry_XBAND_R"));
                }
            }
        }

        private double carrierFreqOffset_XBAND_R;//载波频偏
        /// <summary>
        /// Declared as double but filled from byte 9 through a byte cast, so it always holds a
        /// whole number from 0 to 255 and never a negative value.
        /// </summary>
        public double CarrierFreqOffset_XBAND_R
        {
            get => carrierFreqOffset_XBAND_R;
            set
            {
                carrierFreqOffset_XBAND_R = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("CarrierFreqOffset_XBAND_R"));
                }
            }
        }

        private string isReceieveInjetcData; //是否有注入数据已发出
        /// <summary>
        /// Neither decode method writes this property. It starts as null and keeps whatever a
        /// caller last assigned through the setter.
        /// </summary>
        public string IsReceieveInjetcData
        {
            get => isReceieveInjetcData;
            set
            {
                isReceieveInjetcData = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsReceieveInjetcData"));
                }
            }
        }

        private string isReceieveInjetcProgram; //是否有注入程序已发出
        /// <summary>
        /// Like the injected-data flag above, it is untouched by both decoders and starts as null.
        /// </summary>
        public string IsReceieveInjetcProgram
        {
            get => isReceieveInjetcProgram;
            set
            {
                isReceieveInjetcProgram = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged.Invoke(this, new PropertyChangedEventArgs("IsReceieveInjetcProgram"));
                }
            }
        }
        #endregion

        /// <summary>
        /// 解析XBAND通用遥测参数
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Telemetry_XBAND_T(byte[] dataBytes)
        {
            // An exception from a short buffer (IndexOutOfRangeException) or a null buffer
            // (NullReferenceException) is caught below and thrown again to the caller. Properties
            // assigned before the failing index keep their new values, so a short buffer leaves
            // the T group partly updated.
            try
            {
                // Fields are decoded in byte order. Listeners receive one notification per plain
                // property, and two per labelled string property.
                OscillatorLock_XBand_T = "0x" + dataBytes[0].ToString("x2"); //本振锁定

                // The multiplication runs in double because 3.3 is a double, so the byte value is
                // not truncated before the division by 256.
                PowerTelemetry_XBand_T = (double)(dataBytes[1] * 3.3 * 2 / 256); //电源遥测

                TemperatureTelemetry_XBand_T = (double)dataBytes[2]; //测试设备Ⅱ温度遥测

                // Worked example for byte 3 = 0x3A: (0x3A >> 4) & 0x0F = 3 becomes the watchdog
                // count here, and 0x3A & 0x0F = 10 becomes the power-on reset count on the next
                // assignment.
                WatchdogCounter_XBand_T = (ushort)((dataBytes[3] >> 4) & 0x0f); //看门狗计数

                ResetCounter_XBand_T = (ushort)(dataBytes[3] & 0x0f); //上电复位计数

                // Only the upper nibble of byte 4 is used. For 0x7C this gives 7.
                CANResetCounter_XBand_T = (ushort)((dataBytes[4] >> 4) & 0x0f); //CAN电源复位

                // Byte 5 carries three fields. For 0x5B = 0101 1011, the upper nibble gives 5
                // here, bit 3 gives 1 for the switch and the low three bits give 3 for the code
                // rate, so the two strings become "0x01:开" and "0x03:20M".
                IndirectCommand_XBand_T = (ushort)((dataBytes[5] >> 4) & 0x0f); //间接指令计数

                //写保护开关遥测
                var swithTelemetry = (byte)((dataBytes[5] >> 3) & 0x01);
                // The hex prefix is assigned first and the label is appended with += inside the
                // switch. Each string property therefore raises PropertyChanged twice per decode:
                // first with the bare prefix such as "0x01:", then with the full text. Every
                // labelled field below follows the same pattern.
                SwithTelemetry_XBand_T = "0x" + swithTelemetry.ToString("x2") + ":";
                switch (swithTelemetry)
                {
                    case 0x00:
                        SwithTelemetry_XBand_T += "关";
                        break;
                    case 0x01:
                        SwithTelemetry_XBand_T += "开";
                        break;
                    default:
                        SwithTelemetry_XBand_T += "无效";
                        break;
                }

                //码速率选择
                var codeRate = (byte)(dataBytes[5] & 0x07);
                CodeRate_XBand_T = "0x" + codeRate.ToString("x2") + ":";
                // A three-bit value can reach 4 to 7. For example, byte 5 = 0x0E gives 6, which
                // falls to the invalid label.
                switch (codeRate)
                {
                    case 0x00:
                        CodeRate_XBand_T += "2M";
                        break;
                    case 0x01:
                        CodeRate_XBand_T += "5M";
                        break;
                    case 0x02:
                        CodeRate_XBand_T += "10M";
                        break;
                    case 0x03:
                        CodeRate_XBand_T += "20M";
                        break;
                    default:
                        CodeRate_XBand_T += "无效";
                        break;
                }

                //电源开关遥测
                var powerTelemetry = (byte)((dataBytes[6] >> 7) & 0x01);//电源开关遥测
                // Byte 6 holds single-bit flags in bits 7 to 4 and the work mode in bits 3-2; bits
                // 1 and 0 are not read. For 0xB4 = 1011 0100 this yields power on, pseudo code
                // off, playback correct, frame header correct and work mode 1.
                PowerSupplyTelemetry_XBand_T = "0x" + powerTelemetry.ToString("x2") + ":";
                switch (powerTelemetry)
                {
                    case 0x00:
                        PowerSupplyTelemetry_XBand_T += "电源断";
                        break;
                    case 0x01:
                        PowerSupplyTelemetry_XBand_T += "电源开";
                        break;
                    default:
                        PowerSupplyTelemetry_XBand_T += "无效";
                        break;
                }

                //伪码状态
                var pseudoCodeState = (byte)((dataBytes[6] >> 6) & 0x01);
                // Bit 6 of byte 6: for 0xB4 it is 0, so the string reads "0x00:伪码关".
                PseudoCodeState_XBand_T = "0x" + pseudoCodeState.ToString("x2") + ":";
                switch (pseudoCodeState)
                {
                    case 0x00:
                        PseudoCodeState_XBand_T += "伪码关";
                        break;
                    case 0x01:
                        PseudoCodeState_XBand_T += "伪码开";
                        break;
                    default:
                        PseudoCodeState_XBand_T += "无效";
                        break;
                }

                //回放状态
                var playBackState = (byte)((dataBytes[6] >> 5) & 0x01);
                // Bit 5 of byte 6: for 0xB4 it is 1, giving "0x01:回放正确".
                PlayBackState_XBand_T = "0x" + playBackState.ToString("x2") + ":";
                switch (playBackState)
                {
                    case 0x00:
                        PlayBackState_XBand_T += "回放错误";
                        break;
                    case 0x01:
                        PlayBackState_XBand_T += "回放正确";
                        break;
                    default:
                        PlayBackState_XBand_T += "无效";
                        break;
                }

                //记录数据帧头鉴别
                var frameHeader = (byte)((dataBytes[6] >> 4) & 0x01);
                // Bit 4 of byte 6, labelled with the same 0-wrong, 1-correct rule as the playback
                // bit.
                RecodeDataFrameHeader_XBand_T = "0x" + frameHeader.ToString("x2") + ":";
                switch (frameHeader)
                {
                    case 0x00:
                        RecodeDataFrameHeader_XBand_T += "错误";
                        break;
                    case 0x01:
                        RecodeDataFrameHeader_XBand_T += "正确";
                        break;
                    default:
                        RecodeDataFrameHeader_XBand_T += "无效";
                        break;
                }

                //工作模式
                var workmode = (byte)((dataBytes[6] >> 2) & 0x03);
                // For byte 6 = 0xB4 the work mode is (0xB4 >> 2) & 0x03 = 0x2D & 0x03 = 1, so the
                // string becomes "0x01:停止".
                Workmode_XBand_T = "0x" + workmode.ToString("x2") + ":";
                switch (workmode)
                {
                    case 0x00:
                        Workmode_XBand_T += "记录";
                        break;
                    case 0x01:
                    // Codes 1 and 2 share one label, so only the hex prefix shows which raw code
                    // arrived.
                    case 0x02:
                        Workmode_XBand_T += "停止";
                        break;
                    case 0x03:
                        Workmode_XBand_T += "回放";
                        break;
                    default:
                        Workmode_XBand_T += "无效";
                        break;
                }

                //存储器1状态
                var memory1State = (byte)((dataBytes[7] >> 6) & 0x03);
                // All four memory-state fields use the same code table: 0 standby, 1 record, 2
                // replay, 3 erase. For byte 7 = 0x1B = 0001 1011, memories 1 to 4 read 0, 1, 2 and
                // 3.
                Memory1State_XBand_T = "0x" + memory1State.ToString("x2") + ":";
                switch (memory1State)
                {
                    case 0x00:
                        Memory1State_XBand_T += "待机";
                        break;
                    case 0x01:
                        Memory1State_XBand_T += "记录";
                        break;
                    case 0x02:
                        Memory1State_XBand_T += "回放";
                        break;
                    case 0x03:
                        Memory1State_XBand_T += "擦除";
                        break;
                    default:
                        Memory1State_XBand_T += "无效";
                        break;
                }

                //存储器2状态
                var memory2State = (byte)((dataBytes[7] >> 4) & 0x03);
                // Bits 5-4 of byte 7: for 0x1B, (0x1B >> 4) & 3 = 1, so memory 2 shows record.
                Memory2State_XBand_T = "0x" + memory2State.ToString("x2") + ":";
                switch (memory2State)
                {
                    case 0x00:
                        Memory2State_XBand_T += "待机";
                        break;
                    case 0x01:
                        Memory2State_XBand_T += "记录";
                        break;
                    case 0x02:
                        Memory2State_XBand_T += "回放";
                        break;
                    case 0x03:
                        Memory2State_XBand_T += "擦除";
                        break;
                    default:
                        Memory2State_XBand_T += "无效";
                        break;
                }

                //存储器3状态
                var memory3State = (byte)((dataBytes[7] >> 2) & 0x03);
                // Bits 3-2 of byte 7: for 0x1B, (0x1B >> 2) = 6 and 6 & 3 = 2, so memory 3 shows
                // replay.
                Memory3State_XBand_T = "0x" + memory3State.ToString("x2") + ":";
                switch (memory3State)
                {
                    case 0x00:
                        Memory3State_XBand_T += "待机";
                        break;
                    case 0x01:
                        Memory3State_XBand_T += "记录";
                        break;
                    case 0x02:
                        Memory3State_XBand_T += "回放";
                        break;
                    case 0x03:
                        Memory3State_XBand_T += "擦除";
                        break;
                    default:
                        Memory3State_XBand_T += "无效";
                        break;
                }

                //存储器4状态
                var memory4State = (byte)((dataBytes[7]) & 0x03);
                // Bits 1-0 of byte 7 need no shift: for 0x1B, 0x1B & 3 = 3, so memory 4 shows
                // erase.
                Memory4State_XBand_T = "0x" + memory4State.ToString("x2") + ":";
                switch (memory4State)
                {
                    case 0x00:
                        Memory4State_XBand_T += "待机";
                        break;
                    case 0x01:
                        Memory4State_XBand_T += "记录";
                        break;
                    case 0x02:
                        Memory4State_XBand_T += "回放";
                        break;
                    case 0x03:
                        Memory4State_XBand_T += "擦除";
                        break;
                    default:
                        Memory4State_XBand_T += "无效";
                        break;
                }

                //存储器1空满状态
                var memory1EmptyOrfullState = (byte)((dataBytes[8] >> 6) & 0x03);
                // Byte 8 uses the same 2-bit positions as byte 7, with 0 empty, 1 or 2 neither
                // empty nor full, and 3 full. For 0xE4 = 1110 0100, memories 1 to 4 read 3, 2, 1
                // and 0, that is full, partial, partial and empty.
                Memory1EmptyORFullState_XBand_T = "0x" + memory1EmptyOrfullState.ToString("x2") + ":";
                switch (memory1EmptyOrfullState)
                {
                    case 0x00:
                        Memory1EmptyORFullState_XBand_T += "空";
                        break;
                    case 0x01:
                    // Both middle codes map to one label, as in the work-mode switch. The hex
                    // prefix still tells 1 and 2 apart.
                    case 0x02:
                        Memory1EmptyORFullState_XBand_T += "非空非满";
                        break;
                    case 0x03:
                        Memory1EmptyORFullState_XBand_T += "满";
                        break;
                    default:
                        Memory1EmptyORFullState_XBand_T += "无效";
                        break;
                }

                //存储器2空满状态
                var memory2EmptyOrfullState = (byte)((dataBytes[8] >> 4) & 0x03);
                // Bits 5-4 of byte 8: for 0xE4, 0x0E & 3 = 2, which shows the partial label.
                Memory2EmptyORFullState_XBand_T = "0x" + memory2EmptyOrfullState.ToString("x2") + ":";
                switch (memory2EmptyOrfullState)
                {
                    case 0x00:
                        Memory2EmptyORFullState_XBand_T += "空";
                        break;
                    case 0x01:
                    case 0x02:
                        Memory2EmptyORFullState_XBand_T += "非空非满";
                        break;
                    case 0x03:
                        Memory2EmptyORFullState_XBand_T += "满";
                        break;
                    default:
                        Memory2EmptyORFullState_XBand_T += "无效";
                        break;
                }

                //存储器3空满状态
                var memory3EmptyOrfullState = (byte)((dataBytes[8] >> 2) & 0x03);
                // Bits 3-2 of byte 8: for 0xE4, 0x39 & 3 = 1, which also shows the partial label.
                Memory3EmptyORFullState_XBand_T = "0x" + memory3EmptyOrfullState.ToString("x2") + ":";
                switch (memory3EmptyOrfullState)
                {
                    case 0x00:
                        Memory3EmptyORFullState_XBand_T += "空";
                        break;
                    case 0x01:
                    case 0x02:
                        Memory3EmptyORFullState_XBand_T += "非空非满";
                        break;
                    case 0x03:
                        Memory3EmptyORFullState_XBand_T += "满";
                        break;
                    default:
                        Memory3EmptyORFullState_XBand_T += "无效";
                        break;
                }

                //存储器4空满状态
                var memory4EmptyOrfullState = (byte)((dataBytes[8]) & 0x03);
                // Bits 1-0 of byte 8: for 0xE4 the value is 0, which shows empty.
                Memory4EmptyORFullState_XBand_T = "0x" + memory4EmptyOrfullState.ToString("x2") + ":";
                switch (memory4EmptyOrfullState)
                {
                    case 0x00:
                        Memory4EmptyORFullState_XBand_T += "空";
                        break;
                    case 0x01:
                    case 0x02:
                        Memory4EmptyORFullState_XBand_T += "非空非满";
                        break;
                    case 0x03:
                        Memory4EmptyORFullState_XBand_T += "满";
                        break;
                    default:
                        Memory4EmptyORFullState_XBand_T += "无效";
                        break;
                }


                //存储器1记录数据计数
                Memory1RecordDataCounter_XBand_T = (byte)(dataBytes[9] & 0xff);

                //存储器2记录数据计数
                Memory2RecordDataCounter_XBand_T = (byte)(dataBytes[10] & 0xff);

                //存储器3记录数据计数
                Memory3RecordDataCounter_XBand_T = (byte)(dataBytes[11] & 0xff);

                //存储器4记录数据计数
                Memory4RecordDataCounter_XBand_T = (byte)(dataBytes[12] & 0xff);

                //存储器1回放数据计数
                Memory1ReplayDataCounter_XBand_T = (byte)(dataBytes[13] & 0xff);

                //存储器2回放数据计数
                Memory2ReplayDataCounter_XBand_T = (byte)(dataBytes[14] & 0xff);

                //存储器3回放数据计数
                Memory3ReplayDataCounter_XBand_T = (byte)(dataBytes[15] & 0xff);

                //存储器4回放数据计数
                Memory4ReplayDataCounter_XBand_T = (byte)(dataBytes[16] & 0xff);

            }
            catch (Exception ex)
            {
                // The same exception object reaches the caller. Nothing restores earlier values,
                // so a buffer of, say, 12 bytes leaves everything through the memory 3 record
                // counter updated before index 12 fails.
                throw ex;
            }

        }

        /// <summary>
        /// 解析XBAND专用遥测参数
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Telemetry_XBAND_R(byte[] dataBytes)
        {
            // R buffer layout: byte 0 holds eight flags, from bit 7 down to bit 0 being carrier
            // lock, pseudo-code lock, bit sync, frame sync, descramble, CRC, program LOAD and
            // equipment lock. Byte 3 splits into a 2-bit memory state and a 6-bit counter, and
            // bytes 1, 2 and 4 to 9 are whole-byte values. Index 9 is the last read, so at least
            // 10 bytes are needed. For byte 0 = 0xF5 = 1111 0101 the flags read 1, 1, 1, 1, 0, 1,
            // 0, 1.
            try
            {
                //载波锁定状态
                CarrierLock_XBAND_R = (byte)((dataBytes[0] >> 7) & 0x01);
                //伪码锁定状态
                PseudoCodeLock_XBAND_R = (byte)((dataBytes[0] >> 6) & 0x01);
                //位同步状态
                BitSync_XBAND_R = (byte)((dataBytes[0] >> 5) & 0x01);
                //帧同步状态
                FrameSync_XBAND_R = (byte)((dataBytes[0] >> 4) & 0x01);
                //解扰状态
                DescrambleState_XBAND_R = (byte)((dataBytes[0] >> 3) & 0x01);
                //CRC校验状态
                CrcCheck_XBAND_R = (byte)((dataBytes[0] >> 2) & 0x01);
                //测控设备锁定状态
                SequestrationSwitchState_XBAND_R = (byte)((dataBytes[0]) & 0x01);
                //程序装订LOAD信号
                ProgramUpdataMemoryState_XBAND_R = (byte)((dataBytes[0] >> 1) & 0x01);
                //帧头重合数
                FrameHeaderCoincidence_XBAND_R = (byte)((dataBytes[1]) & 0xff);
                //直接指令计数
                DirectCommandCounter_XBAND_R = (byte)((dataBytes[2]) & 0xff);
                //数据注入存储器状态
                DataInjectCommandMemState_XBAND_R = (byte)((dataBytes[3] >> 6) & 0x03);
                //注入数据计数
                DateInjectCommandCounter_XBAND_R = (byte)((dataBytes[3] & 0x3f) & 0xff);
                //间接指令和注入数据输出计数
                InjectCommandOutputCounter_XBAND_R = (byte)((dataBytes[4]) & 0xff);
                //CAN帧计数
                CANFrameCounter_XBAND_R = (byte)((dataBytes[5]) & 0xff);
                //下行功率
                PowerTelemetry_XBAND_R = (byte)((dataBytes[6]) & 0xff);
                //AGC电平
                AGCTelemetry_XBAND_R = (byte)((dataBytes[7]) & 0xff);
                //SNR电平
                SNRTelemetry_XBAND_R = (byte)((dataBytes[8]) & 0xff);
                //载波频偏
                CarrierFreqOffset_XBAND_R = (byte)((dataBytes[9]) & 0xff);
            }
            catch (Exception ex)
            {
                // As in the T decoder, the exception goes to the caller, and the R properties
                // decoded before the failing index keep their new values.
                throw ex;
            }
        }
    }
}
