/*
 * Holds one decoded frame of receiver telemetry as bindable properties, and fills them from a raw
 * byte array. Calculate_Occu_Rec_Telemetry reads fixed offsets 0 to 229 of the array in big-endian
 * order and assigns each decoded value through its property setter. Every setter stores the value
 * and then raises PropertyChanged with the property's name, so bound views refresh field by field
 * while decoding runs. Counters and words stay raw integers. Status bytes become text labels, and
 * multi-byte flag blocks become "0x"-prefixed uppercase hex strings. Each call overwrites the
 * previous frame's values in place on the same instance.
 */
using System;
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// Every property here follows one pattern: a private backing field plus a setter that assigns
    /// and then notifies with a string literal. That literal must match the property name exactly
    /// or bound listeners miss the change, so renaming a property means editing both places.
    /// </summary>
    public class OccuReceiverData : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised synchronously on whichever thread runs the setter, so handlers run on the
        /// decoding thread. The null-conditional Invoke in each setter skips raising when no
        /// handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Text label of the form "system,state" built from telemetry byte 0, not the raw byte.
        /// </summary>
        private string locationStatusAndMark;
        public string LocationStatusAndMark
        {
            get { return locationStatusAndMark; }
            // There is no equality check, so the event fires on every assignment even when the
            // value is unchanged; each decode therefore raises one event per property it assigns.
            set { locationStatusAndMark = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LocationStatusAndMark")); }
        }

        /// <summary>
        /// Declared ushort but filled from the single byte at offset 1, so its range in practice is
        /// 0 to 255.
        /// </summary>
        private ushort availableStarNumber;
        public ushort AvailableStarNumber
        {
            get { return availableStarNumber; }
            set { availableStarNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AvailableStarNumber")); }
        }

        /// <summary>
        /// Big-endian 16-bit value taken from offsets 2 and 3.
        /// </summary>
        private ushort calendarRefWeek;
        public ushort CalendarRefWeek
        {
            get { return calendarRefWeek; }
            set { calendarRefWeek = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CalendarRefWeek")); }
        }

        /// <summary>
        /// Unsigned 32-bit value assembled from offsets 4 to 7, most significant byte first.
        /// </summary>
        private uint utcCumulativeSeconds;
        public uint UTCCumulativeSeconds
        {
            get { return utcCumulativeSeconds; }
            set { utcCumulativeSeconds = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UTCCumulativeSeconds")); }
        }

        /// <summary>
        /// MonitoringState1 through MonitoringState11 each hold one raw byte from offsets 8 to 18,
        /// widened to ushort.
        /// </summary>
        private ushort monitoringState1;
        public ushort MonitoringState1
        {
            get { return monitoringState1; }
            set { monitoringState1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState1")); }
        }

        private ushort monitoringState2;
        public ushort MonitoringState2
        {
            get { return monitoringState2; }
            set { monitoringState2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState2")); }
        }

        private ushort monitoringState3;
        public ushort MonitoringState3
        {
            get { return monitoringState3; }
            set { monitoringState3 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState3")); }
        }

        private ushort monitoringState4;
        public ushort MonitoringState4
        {
            get { return monitoringState4; }
            set { monitoringState4 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState4")); }
        }

        private ushort monitoringState5;
        public ushort MonitoringState5
        {
            get { return monitoringState5; }
            set { monitoringState5 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState5")); }
        }

        private ushort monitoringState6;
        public ushort MonitoringState6
        {
            get { return monitoringState6; }
            set { monitoringState6 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState6")); }
        }

        private ushort monitoringState7;
        public ushort MonitoringState7
        {
            get { return monitoringState7; }
            set { monitoringState7 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState7")); }
        }

        private ushort monitoringState8;
        public ushort MonitoringState8
        {
            get { return monitoringState8; }
            set { monitoringState8 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState8")); }
        }

        private ushort monitoringState9;
        public ushort MonitoringState9
        {
            get { return monitoringState9; }
            set { monitoringState9 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState9")); }
        }

        private ushort monitoringState10;
        public ushort MonitoringState10
        {
            get { return monitoringState10; }
            set { monitoringState10 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState10")); }
        }

        private ushort monitoringState11;
        public ushort MonitoringState11
        {
            get { return monitoringState11; }
            set { monitoringState11 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState11")); }
        }

        /// <summary>
        /// Raw byte at offset 19, stored without interpretation.
        /// </summary>
        private byte reserved1;
        public byte Reserved1
        {
            get { return reserved1; }
            set { reserved1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Reserved1")); }
        }

        /// <summary>
        /// The "1" properties from here through UTCCumulativeSeconds1 repeat the layout of offsets
        /// 0 to 7, read again from offsets 20 to 27.
        /// </summary>
        private string locationStatusAndMark1;
        public string LocationStatusAndMark1
        {
            get { return locationStatusAndMark1; }
            set { locationStatusAndMark1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LocationStatusAndMark1")); }
        }

        private ushort availableStarNumber1;
        public ushort AvailableStarNumber1
        {
            get { return availableStarNumber1; }
            set { availableStarNumber1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AvailableStarNumber1")); }
        }

        private ushort calendarRefWeek1;
        public ushort CalendarRefWeek1
        {
            get { return calendarRefWeek1; }
            set { calendarRefWeek1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CalendarRefWeek1")); }
        }

        private uint utcCumulativeSeconds1;
        public uint UTCCumulativeSeconds1
        {
            get { return utcCumulativeSeconds1; }
            set { utcCumulativeSeconds1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UTCCumulativeSeconds1")); }
        }

        /// <summary>
        /// Unsigned 32-bit counter read from offsets 28 to 31.
        /// </summary>
        private uint ticCounter;
        public uint TicCounter
        {
            get { return ticCounter; }
            set { ticCounter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TicCounter")); }
        }

        /// <summary>
        /// Signed 16-bit value, so raw words from 0x8000 upward are stored as negative numbers.
        /// </summary>
        private short clockCorrection;
        public short ClockCorrection
        {
            get { return clockCorrection; }
            set { clockCorrection = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ClockCorrection")); }
        }

        private short clockDrift;
        public short ClockDrift
        {
            get { return clockDrift; }
            set { clockDrift = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ClockDrift")); }
        }

        /// <summary>
        /// Unsigned 32-bit word read from offsets 36 to 39.
        /// </summary>
        private uint monitoringState12;
        public uint MonitoringState12
        {
            get { return monitoringState12; }
            set { monitoringState12 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState12")); }
        }

        private ushort monitoringState13;
        public ushort MonitoringState13
        {
            get { return monitoringState13; }
            set { monitoringState13 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState13")); }
        }

        /// <summary>
        /// This and the next three counters each come from one byte at offsets 42 to 45, so they
        /// wrap the displayed range at 255.
        /// </summary>
        private ushort userSignalAxisPositionOverCounter;
        public ushort UserSignalAxisPositionOverCounter
        {
            get { return userSignalAxisPositionOverCounter; }
            set { userSignalAxisPositionOverCounter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UserSignalAxisPositionOverCounter")); }
        }

        private ushort userSpeedOverrunCounter;
        public ushort UserSpeedOverrunCounter
        {
            get { return userSpeedOverrunCounter; }
            set { userSpeedOverrunCounter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UserSpeedOverrunCounter")); }
        }

        private ushort gdopGreaterThan1000Counter;
        public ushort GDOPGreaterThan1000Counter
        {
            get { return gdopGreaterThan1000Counter; }
            set { gdopGreaterThan1000Counter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GDOPGreaterThan1000Counter")); }
        }

        private ushort leastSquareAnomalyReturnCount;
        public ushort LeastSquareAnomalyReturnCount
        {
            get { return leastSquareAnomalyReturnCount; }
            set { leastSquareAnomalyReturnCount = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LeastSquareAnomalyReturnCount")); }
        }

        private uint monitoringState14;
        public uint MonitoringState14
        {
            get { return monitoringState14; }
            set { monitoringState14 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState14")); }
        }

        private ushort monitoringState15;
        public ushort MonitoringState15
        {
            get { return monitoringState15; }
            set { monitoringState15 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState15")); }
        }

        private ushort nonlocalizedTimeoutCounter;
        public ushort NonlocalizedTimeoutCounter
        {
            get { return nonlocalizedTimeoutCounter; }
            set { nonlocalizedTimeoutCounter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NonlocalizedTimeoutCounter")); }
        }

        /// <summary>
        /// Kept as the raw byte from offset 53, with no label decoding.
        /// </summary>
        private byte nonLocationReasons;
        public byte NonLocationReasons
        {
            get { return nonLocationReasons; }
            set { nonLocationReasons = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NonLocationReasons")); }
        }

        private ushort gpsTimeOverrunCounter;
        public ushort GPSTimeOverrunCounter
        {
            get { return gpsTimeOverrunCounter; }
            set { gpsTimeOverrunCounter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GPSTimeOverrunCounter")); }
        }

        private ushort leastSquareAnomalyReturnCounter1;
        public ushort LeastSquareAnomalyReturnCounter1
        {
            get { return leastSquareAnomalyReturnCounter1; }
            set { leastSquareAnomalyReturnCounter1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LeastSquareAnomalyReturnCounter1")); }
        }

        /// <summary>
        /// Hex text of the 12 bytes at offsets 56 to 67: "0x" followed by 24 uppercase hex digits.
        /// </summary>
        private string navigation12ChannelsEliminationReasons;
        public string Navigation12ChannelsEliminationReasons
        {
            get { return navigation12ChannelsEliminationReasons; }
            set { navigation12ChannelsEliminationReasons = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Navigation12ChannelsEliminationReasons")); }
        }

        /// <summary>
        /// Unsigned 32-bit value read from offsets 68 to 71.
        /// </summary>
        private uint positionModuleWriteCalendarParameter;
        public uint PositionModuleWriteCalendarParameter
        {
            get { return positionModuleWriteCalendarParameter; }
            set { positionModuleWriteCalendarParameter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PositionModuleWriteCalendarParameter")); }
        }

        /// <summary>
        /// Unsigned 32-bit value read from offsets 72 to 75.
        /// </summary>
        private uint positionModulePredictionAsterisk;
        public uint PositionModulePredictionAsterisk
        {
            get { return positionModulePredictionAsterisk; }
            set { positionModulePredictionAsterisk = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PositionModulePredictionAsterisk")); }
        }

        /// <summary>
        /// Hex text of offsets 76 to 79: "0x" plus 8 hex digits.
        /// </summary>
        private string otherErrorReasons;
        public string OtherErrorReasons
        {
            get { return otherErrorReasons; }
            set { otherErrorReasons = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("OtherErrorReasons")); }
        }

        /// <summary>
        /// Big-endian 16-bit value read from offsets 80 and 81.
        /// </summary>
        private ushort positionModuleInjectionLength;
        public ushort PositionModuleInjectionLength
        {
            get { return positionModuleInjectionLength; }
            set { positionModuleInjectionLength = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PositionModuleInjectionLength")); }
        }

        /// <summary>
        /// Single byte from offset 82, widened to ushort, so it holds 0 to 255.
        /// </summary>
        private ushort versionNumber;
        public ushort VersionNumber
        {
            get { return versionNumber; }
            set { versionNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VersionNumber")); }
        }

        private ushort upperInjectionState;
        public ushort UpperInjectionState
        {
            get { return upperInjectionState; }
            set { upperInjectionState = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UpperInjectionState")); }
        }

        private ushort gdopNumber;
        public ushort GDOPNumber
        {
            get { return gdopNumber; }
            set { gdopNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GDOPNumber")); }
        }

        private ushort maxSNR;
        public ushort MaxSNR
        {
            get { return maxSNR; }
            set { maxSNR = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MaxSNR")); }
        }

        private ushort upperInjectionLable;
        public ushort UpperInjectionLable
        {
            get { return upperInjectionLable; }
            set { upperInjectionLable = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UpperInjectionLable")); }
        }

        /// <summary>
        /// The single bytes at offsets 83 to 91 fill UpperInjectionState through Rerserved3 in
        /// declaration order.
        /// </summary>
        private ushort canCommunStatus;
        public ushort CANCommunStatus
        {
            get { return canCommunStatus; }
            set { canCommunStatus = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CANCommunStatus")); }
        }

        private ushort aBusResetNumber;
        public ushort ABusResetNumber
        {
            get { return aBusResetNumber; }
            set { aBusResetNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ABusResetNumber")); }
        }

        private ushort aBusResetReasons;
        public ushort ABusResetReasons
        {
            get { return aBusResetReasons; }
            set { aBusResetReasons = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ABusResetReasons")); }
        }

        /// <summary>
        /// Raw byte from offset 90, widened; Rerserved3 takes offset 91 the same way.
        /// </summary>
        private ushort rerserved2;
        public ushort Rerserved2
        {
            get { return rerserved2; }
            set { rerserved2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Rerserved2")); }
        }

        private ushort rerserved3;
        public ushort Rerserved3
        {
            get { return rerserved3; }
            set { rerserved3 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Rerserved3")); }
        }

        private ushort monitoringState16;
        public ushort MonitoringState16
        {
            get { return monitoringState16; }
            set { monitoringState16 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState16")); }
        }

        /// <summary>
        /// Filled from only three bytes (94 to 96), so its top byte is always zero and its maximum
        /// is 0xFFFFFF.
        /// </summary>
        private uint monitoringState17;
        public uint MonitoringState17
        {
            get { return monitoringState17; }
            set { monitoringState17 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState17")); }
        }

        /// <summary>
        /// Also three bytes, at offsets 97 to 99, with the same 0xFFFFFF ceiling.
        /// </summary>
        private uint monitoringState18;
        public uint MonitoringState18
        {
            get { return monitoringState18; }
            set { monitoringState18 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState18")); }
        }

        /// <summary>
        /// MonitoringState19 and MonitoringState20 hold 6 bytes each as "0x" plus 12 hex digits.
        /// MonitoringState21 and MonitoringState22 hold 12 bytes each as "0x" plus 24 hex digits.
        /// </summary>
        private string monitoringState19;
        public string MonitoringState19
        {
            get { return monitoringState19; }
            set { monitoringState19 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState19")); }
        }

        private string monitoringState20;
        public string MonitoringState20
        {
            get { return monitoringState20; }
            set { monitoringState20 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState20")); }
        }

        private string monitoringState21;
        public string MonitoringState21
        {
            get { return monitoringState21; }
            set { monitoringState21 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState21")); }
        }

        private string monitoringState22;
        public string MonitoringState22
        {
            get { return monitoringState22; }
            set { monitoringState22 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState22")); }
        }

        private ushort monitoringState23;
        public ushort MonitoringState23
        {
            get { return monitoringState23; }
            set { monitoringState23 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState23")); }
        }

        /// <summary>
        /// Raw byte from offset 137; BDSChannelConfiguration takes offset 138.
        /// </summary>
        private ushort gpsChannelConfiguration;
        public ushort GPSChannelConfiguration
        {
            get { return gpsChannelConfiguration; }
            set { gpsChannelConfiguration = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GPSChannelConfiguration")); }
        }

        private ushort bdsChannelConfiguration;
        public ushort BDSChannelConfiguration
        {
            get { return bdsChannelConfiguration; }
            set { bdsChannelConfiguration = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BDSChannelConfiguration")); }
        }

        private ushort monitoringState24;
        public ushort MonitoringState24
        {
            get { return monitoringState24; }
            set { monitoringState24 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState24")); }
        }

        /// <summary>
        /// Hex text of the 8 bytes at offsets 140 to 147: "0x" plus 16 hex digits.
        /// </summary>
        private string navigationBeidouRemoveReason;
        public string NavigationBeidouRemoveReason
        {
            get { return navigationBeidouRemoveReason; }
            set { navigationBeidouRemoveReason = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NavigationBeidouRemoveReason")); }
        }

        private uint navigationVersionBeidouForecastAsterisk;
        public uint NavigationVersionBeidouForecastAsterisk
        {
            get { return navigationVersionBeidouForecastAsterisk; }
            set { navigationVersionBeidouForecastAsterisk = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NavigationVersionBeidouForecastAsterisk")); }
        }

        /// <summary>
        /// Unsigned 32-bit code read from offsets 152 to 155.
        /// </summary>
        private uint systemErrorCode;
        public uint SystemErrorCode
        {
            get { return systemErrorCode; }
            set { systemErrorCode = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SystemErrorCode")); }
        }

        private ushort dataFlashUpdateFlag;
        public ushort DataFlashUpdateFlag
        {
            get { return dataFlashUpdateFlag; }
            set { dataFlashUpdateFlag = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataFlashUpdateFlag")); }
        }

        private ushort dataFlashUpdateType;
        public ushort DataFlashUpdateType
        {
            get { return dataFlashUpdateType; }
            set { dataFlashUpdateType = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataFlashUpdateType")); }
        }

        /// <summary>
        /// Same "system,state" text shape as LocationStatusAndMark, but decoded from byte 158 with
        /// different nibble codes.
        /// </summary>
        private string locationStatusAndMark2;
        public string LocationStatusAndMark2
        {
            get { return locationStatusAndMark2; }
            set { locationStatusAndMark2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LocationStatusAndMark2")); }
        }

        /// <summary>
        /// Stored as hex text ("0x" plus two digits), not as a decimal count; byte 0x0C reads
        /// "0x0C", not "12".
        /// </summary>
        private string capturedSatelliteNumber;
        public string CapturedSatelliteNumber
        {
            get { return capturedSatelliteNumber; }
            set { capturedSatelliteNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CapturedSatelliteNumber")); }
        }

        private string availableSatelliteNumber;
        public string AvailableSatelliteNumber
        {
            get { return availableSatelliteNumber; }
            set { availableSatelliteNumber = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("AvailableSatelliteNumber")); }
        }

        private byte rerserved4;
        public byte Rerserved4
        {
            get { return rerserved4; }
            set { rerserved4 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Rerserved4")); }
        }

        /// <summary>
        /// Big-endian 16-bit week count from offsets 162 and 163.
        /// </summary>
        private ushort gpsWeek;
        public ushort GPSWeek
        {
            get { return gpsWeek; }
            set { gpsWeek = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GPSWeek")); }
        }

        /// <summary>
        /// Unsigned 32-bit seconds count from offsets 164 to 167.
        /// </summary>
        private uint gpsWeekSeconds;
        public uint GPSWeekSeconds
        {
            get { return gpsWeekSeconds; }
            set { gpsWeekSeconds = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GPSWeekSeconds")); }
        }

        /// <summary>
        /// Signed 16-bit, so a raw word of 0x8000 or higher comes out negative.
        /// </summary>
        private short weekMilliseconds;
        public short WeekMilliseconds
        {
            get { return weekMilliseconds; }
            set { weekMilliseconds = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WeekMilliseconds")); }
        }

        /// <summary>
        /// Two uppercase hex digits with no "0x" prefix, unlike the other hex-text properties;
        /// BDSMaxSNR is the same.
        /// </summary>
        private string gpsMaxSNR;
        public string GPSMaxSNR
        {
            get { return gpsMaxSNR; }
            set { gpsMaxSNR = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GPSMaxSNR")); }
        }

        private string bdsMaxSNR;
        public string BDSMaxSNR
        {
            get { return bdsMaxSNR; }
            set { bdsMaxSNR = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BDSMaxSNR")); }
        }

        private short clockCorrection1;
        public short ClockCorrection1
        {
            get { return clockCorrection1; }
            set { clockCorrection1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ClockCorrection1")); }
        }

        private short clockDrift1;
        public short ClockDrift1
        {
            get { return clockDrift1; }
            set { clockDrift1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ClockDrift1")); }
        }

        /// <summary>
        /// Signed 32-bit coordinates; the decoder builds these in int arithmetic so that negative
        /// values survive.
        /// </summary>
        private int positionX;
        public int PositionX
        {
            get { return positionX; }
            set { positionX = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PositionX")); }
        }

        private int positionY;
        public int PositionY
        {
            get { return positionY; }
            set { positionY = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PositionY")); }
        }

        private int positionZ;
        public int PositionZ
        {
            get { return positionZ; }
            set { positionZ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PositionZ")); }
        }

        /// <summary>
        /// Velocity components are decoded with the same signed int assembly as the positions.
        /// </summary>
        private int speedX;
        public int SpeedX
        {
            get { return speedX; }
            set { speedX = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SpeedX")); }
        }

        private int speedY;
        public int SpeedY
        {
            get { return speedY; }
            set { speedY = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SpeedY")); }
        }

        private int speedZ;
        public int SpeedZ
        {
            get { return speedZ; }
            set { speedZ = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SpeedZ")); }
        }

        /// <summary>
        /// MonitoringState25 to MonitoringState27 are raw bytes from offsets 196 to 198.
        /// </summary>
        private byte monitoringState25;
        public byte MonitoringState25
        {
            get { return monitoringState25; }
            set { monitoringState25 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState25")); }
        }

        private byte monitoringState26;
        public byte MonitoringState26
        {
            get { return monitoringState26; }
            set { monitoringState26 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState26")); }
        }

        private byte monitoringState27;
        public byte MonitoringState27
        {
            get { return monitoringState27; }
            set { monitoringState27 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState27")); }
        }

        /// <summary>
        /// Unsigned 32-bit word from offsets 199 to 202. It starts on an odd offset because three
        /// single bytes precede it.
        /// </summary>
        private uint monitoringState28;
        public uint MonitoringState28
        {
            get { return monitoringState28; }
            set { monitoringState28 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState28")); }
        }

        private byte monitoringState29;
        public byte MonitoringState29
        {
            get { return monitoringState29; }
            set { monitoringState29 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState29")); }
        }

        private byte monitoringState30;
        public byte MonitoringState30
        {
            get { return monitoringState30; }
            set { monitoringState30 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState30")); }
        }

        private ushort monitoringState31;
        public ushort MonitoringState31
        {
            get { return monitoringState31; }
            set { monitoringState31 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState31")); }
        }

        /// <summary>
        /// Unsigned 32-bit value read from offsets 207 to 210.
        /// </summary>
        private uint flashReadDataAddr;
        public uint FlashReadDataAddr
        {
            get { return flashReadDataAddr; }
            set { flashReadDataAddr = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FlashReadDataAddr")); }
        }

        /// <summary>
        /// Kernel0 and Kernel1 codes are consecutive 32-bit words at offsets 211 to 214 and 215 to
        /// 218.
        /// </summary>
        private uint kernel0SystemStateCode;
        public uint Kernel0SystemStateCode
        {
            get { return kernel0SystemStateCode; }
            set { kernel0SystemStateCode = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Kernel0SystemStateCode")); }
        }

        private uint kernel1SystemStateCode;
        public uint Kernel1SystemStateCode
        {
            get { return kernel1SystemStateCode; }
            set { kernel1SystemStateCode = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Kernel1SystemStateCode")); }
        }

        /// <summary>
        /// One byte from offset 219, shown as "0x" plus two hex digits.
        /// </summary>
        private string cmdCounterANDKernelCommunStatus;
        public string CMDCounterANDKernelCommunStatus
        {
            get { return cmdCounterANDKernelCommunStatus; }
            set { cmdCounterANDKernelCommunStatus = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CMDCounterANDKernelCommunStatus")); }
        }

        /// <summary>
        /// Big-endian 16-bit word from offsets 220 and 221; VoltageMonitoringStatus uses 222 and
        /// 223.
        /// </summary>
        private ushort currentMonitoringStatus;
        public ushort CurrentMonitoringStatus
        {
            get { return currentMonitoringStatus; }
            set { currentMonitoringStatus = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CurrentMonitoringStatus")); }
        }

        private ushort voltageMonitoringStatus;
        public ushort VoltageMonitoringStatus
        {
            get { return voltageMonitoringStatus; }
            set { voltageMonitoringStatus = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VoltageMonitoringStatus")); }
        }

        /// <summary>
        /// One byte from offset 224, shown as "0x" plus two hex digits.
        /// </summary>
        private string temperatureMonitoringStatus;
        public string TemperatureMonitoringStatus
        {
            get { return temperatureMonitoringStatus; }
            set { temperatureMonitoringStatus = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TemperatureMonitoringStatus")); }
        }

        /// <summary>
        /// Separate from MonitoringState29: this one takes byte 225, while MonitoringState29 takes
        /// byte 203.
        /// </summary>
        private byte monitoringState29_1;
        public byte MonitoringState29_1
        {
            get { return monitoringState29_1; }
            set { monitoringState29_1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MonitoringState29_1")); }
        }

        private string gpsDirectStarTrackingBitmap;
        public string GPSDirectStarTrackingBitmap
        {
            get { return gpsDirectStarTrackingBitmap; }
            set { gpsDirectStarTrackingBitmap = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("GPSDirectStarTrackingBitmap")); }
        }

        /// <summary>
        /// Hex text of the last four bytes read, offsets 226 to 229, as "0x" plus 8 hex digits.
        /// </summary>
        private string bdsDirectStarTrackingBitmap;
        public string BDSDirectStarTrackingBitmap
        {
            get { return bdsDirectStarTrackingBitmap; }
            set { bdsDirectStarTrackingBitmap = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("BDSDirectStarTrackingBitmap")); }
        }

        private int protocalSelect;
        public int ProtocalSelect
        {
            get { return protocalSelect; }
            set { protocalSelect = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ProtocalSelect")); }
        }

        /// <summary>
        /// 计算注入接收机的遥测状态
        /// </summary>
        /// <param name="dataBytes"></param>
        public void Calculate_Occu_Rec_Telemetry(byte[] dataBytes)
        {
            // The buffer must hold at least 230 bytes, because the highest offset read is 229;
            // bytes beyond that are ignored. A null array fails at the first access. A shorter
            // array throws IndexOutOfRangeException at the first missing offset. By then, the
            // properties assigned earlier already hold new values and have raised their events,
            // while the later ones still show the previous frame.
            try
            {
                #region//遥测数据解析操作
                //0-0,1B Rec_StatuS UINT8 1 4-7,1MSB 无 定位状态字//Rec_StatuS=定位状态字+精度标记，7.8.8节规定
                LocationStatusAndMark = (dataBytes[0] >> 4) == 5 ? "GPS" : "其它";
                // This second assignment appends to the first, so listeners get two notifications
                // for this property: the first carries only the system label, the second the full
                // "system,state" text. For 0x58 the low nibble is 8, which gives "GPS,非定位" (not
                // located).
                LocationStatusAndMark = LocationStatusAndMark + "," + ((dataBytes[0] & 0x0f) == 9 ? "定位" : "非定位");

                // The byte widens implicitly to ushort, with no cast needed.
                AvailableStarNumber = dataBytes[1];
                // Big-endian 16-bit: the high byte is shifted left 8 and ORed with the low byte.
                // Bytes 0x08, 0x1C give 0x081C = 2076. The shift happens in int and then narrows
                // to ushort without loss.
                CalendarRefWeek = (ushort)((dataBytes[2] << 8) | dataBytes[3]);
                // Each byte is cast to uint before shifting so the result stays unsigned when the
                // top byte is 0x80 or more. Bytes 80 00 00 01 give 0x80000001 = 2147483649.
                UTCCumulativeSeconds = ((uint)dataBytes[4] << 24) | ((uint)dataBytes[5] << 16) | ((uint)dataBytes[6] << 8) | dataBytes[7];
                // Single-byte fields through offset 18 are widened one to one, so each value is 0
                // to 255.
                MonitoringState1 = (ushort)(dataBytes[8]);
                MonitoringState2 = (ushort)(dataBytes[9]);
                MonitoringState3 = (ushort)(dataBytes[10]);
                MonitoringState4 = (ushort)(dataBytes[11]);
                MonitoringState5 = (ushort)(dataBytes[12]);
                MonitoringState6 = (ushort)(dataBytes[13]);
                MonitoringState7 = (ushort)(dataBytes[14]);
                MonitoringState8 = (ushort)(dataBytes[15]);
                MonitoringState9 = (ushort)(dataBytes[16]);
                MonitoringState10 = (ushort)(dataBytes[17]);
                MonitoringState11 = (ushort)(dataBytes[18]);
                Reserved1 = dataBytes[19];
                // Byte 20 is decoded exactly like byte 0: high nibble 5 gives "GPS", low nibble 9
                // gives "定位".
                LocationStatusAndMark1 = (dataBytes[20] >> 4) == 5 ? "GPS" : "其它";
                LocationStatusAndMark1 = LocationStatusAndMark1 + "," + ((dataBytes[20] & 0x0f) == 9 ? "定位" : "非定位");
                AvailableStarNumber1 = dataBytes[21];
                // Offsets 21 to 27 mirror offsets 1 to 7 in width and byte order.
                CalendarRefWeek1 = (ushort)((dataBytes[22] << 8) | dataBytes[23]);
                UTCCumulativeSeconds1 = ((uint)dataBytes[24] << 24) | ((uint)dataBytes[25] << 16) | ((uint)dataBytes[26] << 8) | dataBytes[27];
                TicCounter = ((uint)dataBytes[28] << 24) | ((uint)dataBytes[29] << 16) | ((uint)dataBytes[30] << 8) | dataBytes[31];
                // The int result is narrowed to short, which wraps in the default unchecked
                // context: bytes FF FE give 65534, which becomes -2. ClockDrift on the next line
                // follows the same rule.
                ClockCorrection = (short)((dataBytes[32] << 8) | dataBytes[33]);
                ClockDrift = (short)((dataBytes[34] << 8) | dataBytes[35]);
                // Same uint-cast, big-endian 32-bit assembly as UTCCumulativeSeconds, here at
                // offsets 36 to 39.
                MonitoringState12 = ((uint)dataBytes[36] << 24) | ((uint)dataBytes[37] << 16) | ((uint)dataBytes[38] << 8) | dataBytes[39];
                MonitoringState13 = (ushort)((dataBytes[40] << 8) | dataBytes[41]);
                // Offsets 42 to 45 are read as four independent one-byte counters.
                UserSignalAxisPositionOverCounter = (ushort)(dataBytes[42]);
                UserSpeedOverrunCounter = (ushort)(dataBytes[43]);
                GDOPGreaterThan1000Counter = (ushort)(dataBytes[44]);
                LeastSquareAnomalyReturnCount = (ushort)(dataBytes[45]);
                // Big-endian 32-bit word at 46 to 49, followed by a 16-bit word at 50 and 51.
                MonitoringState14 = ((uint)dataBytes[46] << 24) | ((uint)dataBytes[47] << 16) | ((uint)dataBytes[48] << 8) | dataBytes[49];
                MonitoringState15 = (ushort)((dataBytes[50] << 8) | dataBytes[51]);
                // Offsets 52 to 55 are single bytes; NonLocationReasons stays a byte, while the
                // others widen to ushort.
                NonlocalizedTimeoutCounter = (ushort)(dataBytes[52]);
                NonLocationReasons = dataBytes[53];
                GPSTimeOverrunCounter = (ushort)(dataBytes[54]);
                LeastSquareAnomalyReturnCounter1 = (ushort)(dataBytes[55]);
                // The string starts with the prefix and then grows by two characters per byte, so
                // 12 bytes give a 26-character result. Bytes 01 A0 would contribute "01A0"; X2
                // pads to two uppercase digits.
                Navigation12ChannelsEliminationReasons = "0x";
                for (int i = 0; i < 12; i++)
                    Navigation12ChannelsEliminationReasons += dataBytes[56 + i].ToString("X2");
                // Two consecutive 32-bit words at offsets 68 to 71 and 72 to 75.
                PositionModuleWriteCalendarParameter = ((uint)dataBytes[68] << 24) | ((uint)dataBytes[69] << 16) | ((uint)dataBytes[70] << 8) | dataBytes[71];
                PositionModulePredictionAsterisk = ((uint)dataBytes[72] << 24) | ((uint)dataBytes[73] << 16) | ((uint)dataBytes[74] << 8) | dataBytes[75];
                // Four bytes at offsets 76 to 79 give "0x" plus 8 hex digits.
                OtherErrorReasons = "0x";
                for (int i = 0; i < 4; i++)
                    OtherErrorReasons += dataBytes[76 + i].ToString("X2");
                // 16-bit length at offsets 80 and 81, followed by single bytes from 82.
                PositionModuleInjectionLength = (ushort)((dataBytes[80] << 8) | dataBytes[81]);
                VersionNumber = (ushort)(dataBytes[82]);
                UpperInjectionState = (ushort)(dataBytes[83]);
                GDOPNumber = (ushort)(dataBytes[84]);
                MaxSNR = (ushort)(dataBytes[85]);
                UpperInjectionLable = (ushort)(dataBytes[86]);
                CANCommunStatus = (ushort)(dataBytes[87]);
                ABusResetNumber = (ushort)(dataBytes[88]);
                ABusResetReasons = (ushort)(dataBytes[89]);
                Rerserved2 = (ushort)(dataBytes[90]);
                Rerserved3 = (ushort)(dataBytes[91]);
                // A 16-bit word at 92 and 93. The next two fields take three bytes each, so they
                // do not fall on four-byte boundaries.
                MonitoringState16 = (ushort)((dataBytes[92] << 8) | dataBytes[93]);
                // Three-byte big-endian assembly: bytes 01 02 03 give 0x010203 = 66051.
                MonitoringState17 = ((uint)dataBytes[94] << 16) | ((uint)dataBytes[95] << 8) | dataBytes[96];
                MonitoringState18 = ((uint)dataBytes[97] << 16) | ((uint)dataBytes[98] << 8) | dataBytes[99];
                // The four hex blocks follow each other with no gaps: 100 to 105, 106 to 111, 112
                // to 123 and 124 to 135.
                MonitoringState19 = "0x";
                for (int i = 0; i < 6; i++)
                    MonitoringState19 += dataBytes[100 + i].ToString("X2");
                MonitoringState20 = "0x";
                for (int i = 0; i < 6; i++)
                    MonitoringState20 += dataBytes[106 + i].ToString("X2");
                MonitoringState21 = "0x";
                for (int i = 0; i < 12; i++)
                    MonitoringState21 += dataBytes[112 + i].ToString("X2");
                MonitoringState22 = "0x";
                for (int i = 0; i < 12; i++)
                    MonitoringState22 += dataBytes[124 + i].ToString("X2");
                // Offsets 136 to 139 are four single bytes.
                MonitoringState23 = (ushort)(dataBytes[136]);
                GPSChannelConfiguration = (ushort)(dataBytes[137]);
                BDSChannelConfiguration = (ushort)(dataBytes[138]);
                MonitoringState24 = (ushort)(dataBytes[139]);
                // Eight bytes from offset 140 fill positions up to offset 147, where the next
                // 32-bit word begins at 148.
                NavigationBeidouRemoveReason = "0x";
                for (int i = 0; i < 8; i++)
                    NavigationBeidouRemoveReason += dataBytes[140 + i].ToString("X2");
                NavigationVersionBeidouForecastAsterisk = ((uint)dataBytes[148] << 24) | ((uint)dataBytes[149] << 16) | ((uint)dataBytes[150] << 8) | dataBytes[151];
                // Big-endian 32-bit code at offsets 152 to 155, followed by two flag bytes at 156
                // and 157.
                SystemErrorCode = ((uint)dataBytes[152] << 24) | ((uint)dataBytes[153] << 16) | ((uint)dataBytes[154] << 8) | dataBytes[155];
                DataFlashUpdateFlag = (ushort)(dataBytes[156]);
                DataFlashUpdateType = (ushort)(dataBytes[157]);
                // Byte 158 uses different codes from bytes 0 and 20. A high nibble of 0 gives
                // "GPS", 1 gives "BD", and anything else gives "兼容" (compatible). For 0x15 the
                // result is "BD,定位"; for 0x20 it is "兼容,非定位". As with byte 0, the property is
                // assigned twice and notifies twice.
                LocationStatusAndMark2 = (dataBytes[158] >> 4) == 0 ? "GPS" : ((dataBytes[158] >> 4) == 1 ? "BD" : "兼容");
                // Here the low nibble 5, not 9, counts as "定位".
                LocationStatusAndMark2 = LocationStatusAndMark2 + "," + ((dataBytes[158] & 0x0f) == 5 ? "定位" : "非定位");
                // These two counts are kept as hex text, so byte 0x0C shows as "0x0C".
                CapturedSatelliteNumber = "0x" + dataBytes[159].ToString("X2");
                AvailableSatelliteNumber = "0x" + dataBytes[160].ToString("X2");
                Rerserved4 = dataBytes[161];
                GPSWeek = (ushort)((dataBytes[162] << 8) | dataBytes[163]);
                GPSWeekSeconds = ((uint)dataBytes[164] << 24) | ((uint)dataBytes[165] << 16) | ((uint)dataBytes[166] << 8) | dataBytes[167];
                // Narrowed to short: bytes 03 E8 give 1000, while 80 00 gives -32768.
                WeekMilliseconds = (short)((dataBytes[168] << 8) | dataBytes[169]);
                // X2 without a prefix: byte 0x2D gives "2D".
                GPSMaxSNR = dataBytes[170].ToString("X2");
                BDSMaxSNR = dataBytes[171].ToString("X2");
                // The shifts are done in int without a uint cast. A top byte of 0x80 or above
                // therefore sets the sign bit, giving a negative coordinate. For example, FF FF FF
                // 9C gives -100.
                PositionX = (dataBytes[172] << 24) | (dataBytes[173] << 16) | (dataBytes[174] << 8) | dataBytes[175];
                // PositionY and PositionZ, and the speeds below, use the same signed int assembly
                // described above, at consecutive four-byte slots from 176 to 195.
                PositionY = (dataBytes[176] << 24) | (dataBytes[177] << 16) | (dataBytes[178] << 8) | dataBytes[179];
                PositionZ = (dataBytes[180] << 24) | (dataBytes[181] << 16) | (dataBytes[182] << 8) | dataBytes[183];
                SpeedX = (dataBytes[184] << 24) | (dataBytes[185] << 16) | (dataBytes[186] << 8) | dataBytes[187];
                SpeedY = (dataBytes[188] << 24) | (dataBytes[189] << 16) | (dataBytes[190] << 8) | dataBytes[191];
                SpeedZ = (dataBytes[192] << 24) | (dataBytes[193] << 16) | (dataBytes[194] << 8) | dataBytes[195];
                // Raw bytes at 196 to 198, followed by a 32-bit word starting at the odd offset
                // 199.
                MonitoringState25 = dataBytes[196];
                MonitoringState26 = dataBytes[197];
                MonitoringState27 = dataBytes[198];
                MonitoringState28 = ((uint)dataBytes[199] << 24) | ((uint)dataBytes[200] << 16) | ((uint)dataBytes[201] << 8) | dataBytes[202];
                MonitoringState29 = dataBytes[203];
                MonitoringState30 = dataBytes[204];
                // 16-bit word at 205 and 206, followed by three 32-bit words from 207 to 218.
                MonitoringState31 = (ushort)((dataBytes[205] << 8) | dataBytes[206]);
                FlashReadDataAddr = ((uint)dataBytes[207] << 24) | ((uint)dataBytes[208] << 16) | ((uint)dataBytes[209] << 8) | dataBytes[210];
                Kernel0SystemStateCode = ((uint)dataBytes[211] << 24) | ((uint)dataBytes[212] << 16) | ((uint)dataBytes[213] << 8) | dataBytes[214];
                Kernel1SystemStateCode = ((uint)dataBytes[215] << 24) | ((uint)dataBytes[216] << 16) | ((uint)dataBytes[217] << 8) | dataBytes[218];
                // One byte shown as hex text, followed by two 16-bit status words at 220 to 223.
                CMDCounterANDKernelCommunStatus = "0x" + dataBytes[219].ToString("X2");
                CurrentMonitoringStatus = (ushort)((dataBytes[220] << 8) | dataBytes[221]);
                VoltageMonitoringStatus = (ushort)((dataBytes[222] << 8) | dataBytes[223]);
                // One byte shown as hex text; offset 225 then goes into MonitoringState29_1 as a
                // raw byte.
                TemperatureMonitoringStatus = "0x" + dataBytes[224].ToString("X2");
                MonitoringState29_1 = dataBytes[225];
                // The last block read, offsets 226 to 229, gives "0x" plus 8 hex digits; this sets
                // the minimum buffer length of 230.
                BDSDirectStarTrackingBitmap = "0x";
                for (int i = 0; i < 4; i++)
                    BDSDirectStarTrackingBitmap += dataBytes[226 + i].ToString("X2");
                #endregion
            }
            catch (Exception e)
            {
                // The same exception object reaches the caller unchanged in type. Nothing is
                // logged or rolled back, so properties assigned before the failure keep their new
                // values.
                throw e;
            }
        }
    }
}
