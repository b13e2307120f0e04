/*
 * A bindable data holder for device telemetry and for the parameters and responses of commands,
 * exposed as properties that raise change notifications. Each public property wraps one private
 * field, and its setter stores the value and then raises PropertyChanged with that property's
 * name. Data comes in from outside: other code assigns the properties, and any subscriber such as
 * a data-binding view reads them back when notified. No method here parses, checks or converts
 * values, so all formatting and range rules belong to whoever assigns them.
 */
using System.ComponentModel;

namespace ALMENEX.DataClass
{
    /// <summary>
    /// The class declares no constructor and no initialisers, so a new instance starts with every
    /// string property null and every int or uint property 0. Until the first assignment, a bound
    /// view shows empty text or 0, and that 0 looks the same as a 0 that was assigned.
    /// </summary>
    public class FutureData : INotifyPropertyChanged
    {
        // 用于实现INotifyPropertyChanged接口
        public event PropertyChangedEventHandler PropertyChanged;

        // 1 遥测信息
        private string runTime;
        /// <summary>
        /// Text properties such as this one keep whatever string they are given, including null or
        /// empty, with no trimming or format check. Callers must pass text that is already
        /// formatted for display.
        /// </summary>
        public string RunTime  // 运行时间
        {
            // The getter only returns the field and raises nothing, so reading a property never
            // notifies subscribers.
            get { return this.runTime; }
            set
            {
                // The field is written before the event is raised, so a handler that reads RunTime
                // inside its callback already sees the new value. If the two lines were swapped,
                // handlers would read the old value.
                this.runTime = value;
                // The null-conditional call reads the delegate once, so with no subscribers
                // nothing is raised and no NullReferenceException occurs. Handlers run
                // synchronously on the thread that called the setter, before the setter returns.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RunTime"));
            }
        }

        private string systemTime;
        /// <summary>
        /// Like every setter in this class, this one raises the event on each assignment, even when
        /// the new value equals the old one. Writing the same time twice therefore refreshes bound
        /// views twice.
        /// </summary>
        public string SystemTime  // 系统时间
        {
            get { return this.systemTime; }
            set
            {
                this.systemTime = value;
                // The name passed to PropertyChangedEventArgs is a string literal. It must match
                // the property name exactly, or subscribers that filter by name will not refresh
                // when the value changes.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SystemTime"));
            }
        }
        private string receiveCMDNumber;
        /// <summary>
        /// The command count is kept as a string, so this class cannot increment or compare it. Any
        /// arithmetic must happen before the value is assigned, or after it is read and parsed.
        /// </summary>
        public string ReceiveCMDNumber  // 接收指令数
        {
            get { return this.receiveCMDNumber; }
            set
            {
                this.receiveCMDNumber = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ReceiveCMDNumber"));
            }
        }
        private string sofywareVersion;
        /// <summary>
        /// The event argument uses the same spelling, "SofywareVersion", as the property. Binding
        /// paths and name checks must use that spelling too, or they will never match this
        /// notification.
        /// </summary>
        public string SofywareVersion  // 软件版本号
        {
            get { return this.sofywareVersion; }            
            set 
            {
                this.sofywareVersion = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SofywareVersion"));
            }
        }
        private string nandFlashRemainSize;        
        /// <summary>
        /// The remaining size is stored as text, and no unit or number format is enforced. Whatever
        /// unit the assigning code writes into the string is what a view displays.
        /// </summary>
        public string NandFlashRemainSize  // NandFlash剩余容量
        {
            get { return this.nandFlashRemainSize; }
            set
            {
                this.nandFlashRemainSize = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("NandFlashRemainSize"));
            }
        }
        private string tFCardRemainSize;
        /// <summary>
        /// This works the same way as NandFlashRemainSize: a string stored as given, with its own
        /// notification name, so the two capacities refresh independently.
        /// </summary>
        public string TFCardRemainSize  // TF卡剩余容量
        {
            get { return this.tFCardRemainSize; }
            set
            {
                this.tFCardRemainSize = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TFCardRemainSize"));
            }
        }

        private string temperaturePoint1;
        /// <summary>
        /// The temperature is a string, so sorting or threshold checks on it need parsing first.
        /// The class does no numeric conversion of its own.
        /// </summary>
        public string TemperaturePoint1  // 温度测量点1
        {
            get { return this.temperaturePoint1; }
            set
            {
                this.temperaturePoint1 = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint1"));
            }
        }
        private string temperaturePoint2;
        /// <summary>
        /// The second measuring point is held in its own field and raises its own name, so updating
        /// one point never notifies subscribers of the other.
        /// </summary>
        public string TemperaturePoint2  // 温度测量点2
        {
            get { return this.temperaturePoint2; }
            set
            {
                this.temperaturePoint2 = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TemperaturePoint2"));
            }
        }
        private int camera1WorkState;          
        /// <summary>
        /// The camera state is an int with no range check. A view that maps codes to text must
        /// handle any int, including the default 0 that is present before the first telemetry
        /// assignment.
        /// </summary>
        public int Camera1WorkState  // 相机1工作状态
        {
            get { return this.camera1WorkState; }
            set
            {
                this.camera1WorkState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Camera1WorkState"));
            }
        }
        private int camera2WorkState;
        /// <summary>
        /// The same int pattern as Camera1WorkState, kept in a separate field. The three camera
        /// state properties share no storage, so each must be assigned on its own.
        /// </summary>
        public int Camera2WorkState  // 相机2工作状态
        {
            get { return this.camera2WorkState; }                
            set
            {
                this.camera2WorkState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Camera2WorkState"));
            }
        }
        private int camera3WorkState;
        /// <summary>
        /// Assigning Camera3WorkState changes only this field and raises only "Camera3WorkState".
        /// No other property here is derived from or tied to it.
        /// </summary>
        public int Camera3WorkState  // 相机3工作状态
        {
            get { return this.camera3WorkState; }
            set
            {
                this.camera3WorkState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Camera3WorkState"));
            }
        }
        private int camera1PixelSelect;
        /// <summary>
        /// The resolution choice is stored as a plain int, with no list of allowed values in this
        /// class. Any int, negative ones included, is accepted.
        /// </summary>
        public int Camera1PixelSelect  // 相机1分辨率选择
        {
            get { return this.camera1PixelSelect; }
            set
            {
                this.camera1PixelSelect = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Camera1PixelSelect"));
            }
        }
        private int camera2PixelSelect;
        /// <summary>
        /// This has the same meaning and behaviour as Camera1PixelSelect, but for the second
        /// camera, with its own notification name.
        /// </summary>
        public int Camera2PixelSelect  // 相机2分辨率选择
        {
            get { return this.camera2PixelSelect; }
            set
            {
                this.camera2PixelSelect = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Camera2PixelSelect"));
            }
        }
        private int camera3PixelSelect;
        /// <summary>
        /// This is the third camera's resolution selection, stored and notified independently of
        /// the other two.
        /// </summary>
        public int Camera3PixelSelect  // 相机3分辨率选择
        {
            get { return this.camera3PixelSelect; }
            set
            {
                this.camera3PixelSelect = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Camera3PixelSelect"));
            }
        }
        private string ledPowerSwitch;
        /// <summary>
        /// The LED power switch reported by telemetry is a string. The matching command value,
        /// PowerStateSetLED, is an int, so the two cannot be compared directly without converting
        /// one of them.
        /// </summary>
        public string LEDPowerSwitch  // LED光源电源开关
        {
            get { return this.ledPowerSwitch; }
            set
            {
                this.ledPowerSwitch = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LEDPowerSwitch"));
            }
        }            
        private string led1Color;        
        /// <summary>
        /// The reported colour of each LED is a single string. The command side further down splits
        /// each LED into separate green, red and blue strings, so mapping between the two forms
        /// happens outside this class.
        /// </summary>
        public string LED1Color  // 1#LED光源颜色
        {
            get { return this.led1Color; }
            set
            {
                this.led1Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED1Color"));
            }
        }
        private string led2Color;        
        /// <summary>
        /// This is the second LED's reported colour, set and notified on its own. Assigning it does
        /// not touch any of the SetLEDColor command properties.
        /// </summary>
        public string LED2Color  // 2#LED光源颜色
        {
            get { return this.led2Color; }
            set
            {
                this.led2Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED2Color"));
            }
        }
        private string led3Color;
        /// <summary>
        /// The third LED's reported colour works the same way: a string stored as given, with a
        /// name-specific notification.
        /// </summary>
        public string LED3Color  // 3#LED光源颜色
        {
            get { return this.led3Color; }
            set
            {
                this.led3Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED3Color"));
            }
        }
        private string led4Color;
        /// <summary>
        /// The fourth LED's colour string. Seven such properties exist, numbered 1 to 7, each with
        /// its own backing field.
        /// </summary>
        public string LED4Color  // 4#LED光源颜色
        {
            get { return this.led4Color; }
            set
            {
                this.led4Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED4Color"));
            }
        }
        private string led5Color;
        /// <summary>
        /// The fifth LED's colour string, stored unchanged, with no validation of colour format.
        /// </summary>
        public string LED5Color  // 5#LED光源颜色
        {
            get { return this.led5Color; }
            set
            {
                this.led5Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED5Color"));
            }
        }
        private string led6Color;        
        /// <summary>
        /// The sixth LED's colour string. A null assignment is kept and then shown as empty by
        /// typical bindings.
        /// </summary>
        public string LED6Color  // 6#LED光源颜色
        {
            get { return this.led6Color; }
            set
            {
                this.led6Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED6Color"));
            }
        }
        private string led7Color;
        /// <summary>
        /// The seventh and last reported LED colour, the highest LED number this class models.
        /// </summary>
        public string LED7Color  // 7#LED光源颜色
        {
            get { return this.led7Color; }
            set
            {
                this.led7Color = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED7Color"));
            }
        }
        private string heatPlateWorkState;
        /// <summary>
        /// The reported heating-plate state is a string. The command-side state properties, such as
        /// HeatPlateStateTakeExp3Pic and StateControlHeatPlatePowerSwitch, are ints.
        /// </summary>
        public string HeatPlateWorkState  // 加热片工作状态
        {
            get { return this.heatPlateWorkState; }
            set
            {
                this.heatPlateWorkState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeatPlateWorkState"));
            }
        }
        private string heatPlateWorkTime;        
        /// <summary>
        /// The heating-plate working time is kept as text here, while the command-side times such
        /// as WorkTimeSetHeatPlate are uint. The two need conversion before they can be compared.
        /// </summary>
        public string HeatPlateWorkTime  // 加热片工作时间
        {
            get { return this.heatPlateWorkTime; }
            set
            {
                this.heatPlateWorkTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeatPlateWorkTime"));
            }
        }
        private string electrodeWorkState;        
        /// <summary>
        /// The reported electrode state is a string. This contrasts with ElectrodeStateTakeExp3Pic
        /// and WorkModeSetElectrode, which hold ints.
        /// </summary>
        public string ElectrodeWorkState  // 电极工作状态
        {
            get { return this.electrodeWorkState; }
            set
            {
                this.electrodeWorkState = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ElectrodeWorkState"));
            }
        }
        private string electrodeWorkTime;
        /// <summary>
        /// The reported electrode working time is a string, independent of the uint
        /// WorkTimeSetElectrode command value. Setting one never updates the other.
        /// </summary>
        public string ElectrodeWorkTime  // 电极工作时间
        {
            get { return this.electrodeWorkTime; }
            set
            {
                this.electrodeWorkTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ElectrodeWorkTime"));
            }
        }
        private int electrodePolarity;
        /// <summary>
        /// Polarity is an int with no restriction to two values. Any int assigned is stored and
        /// notified.
        /// </summary>
        public int ElectrodePolarity  // 电极正负极选择
        {
            get { return this.electrodePolarity; }
            set
            {
                this.electrodePolarity = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ElectrodePolarity"));
            }
        }
        private int experiment1State; 
        /// <summary>
        /// The experiment state is an int code. The three experiment state properties are separate,
        /// so a view showing all three needs three bindings or handlers.
        /// </summary>
        public int Experiment1State  // 1#实验状态
        {
            get { return this.experiment1State; }
            set
            {
                this.experiment1State = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Experiment1State"));
            }
        }
        private int experiment2State;
        /// <summary>
        /// The second experiment's state, stored and raised on its own.
        /// </summary>
        public int Experiment2State  // 2#实验状态
        {
            get { return this.experiment2State; }
            set
            {
                this.experiment2State = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Experiment2State"));
            }
        }
        private int experiment3State;
        /// <summary>
        /// The third experiment's state. It is independent of the extra experiment-3 command fields
        /// further down.
        /// </summary>
        public int Experiment3State  // 3#实验状态
        {
            get { return this.experiment3State; }
            set
            {
                this.experiment3State = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Experiment3State"));
            }
        }
        private string dataMemUXBSaveAddr;
        /// <summary>
        /// The start address is kept as a string, so this class does no hex or decimal
        /// interpretation. Any address arithmetic must parse it first.
        /// </summary>
        public string DataMemUXBSaveAddr  // 词窗口存储起始地址
        {
            get { return this.dataMemUXBSaveAddr; }
            set
            {
                this.dataMemUXBSaveAddr = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DataMemUXBSaveAddr"));
            }
        }
        private uint experiment1PicFileNumber;
        /// <summary>
        /// The file numbers are uint, so they cannot be negative and go up to 4294967295. Assigning
        /// from an int needs a cast: in an unchecked context, (uint)(-1) becomes 4294967295, while
        /// a checked context throws OverflowException.
        /// </summary>
        public uint Experiment1PicFileNumber  // 1#实验图片文件编号
        {
            get { return this.experiment1PicFileNumber; }
            set
            {
                this.experiment1PicFileNumber = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Experiment1PicFileNumber"));
            }
        }
        private uint experiment2PicFileNumber;
        /// <summary>
        /// The second experiment's picture file number follows the same uint rules as the first.
        /// </summary>
        public uint Experiment2PicFileNumber  // 2#实验图片文件编号
        {
            get { return this.experiment2PicFileNumber; }
            set
            {
                this.experiment2PicFileNumber = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Experiment2PicFileNumber"));
            }
        }
        private uint experiment3PicFileNumber;
        /// <summary>
        /// The third experiment's picture file number is a uint. Its default is 0 until telemetry
        /// assigns it.
        /// </summary>
        public uint Experiment3PicFileNumber  // 3#实验图片文件编号
        {
            get { return this.experiment3PicFileNumber; }
            set
            {
                this.experiment3PicFileNumber = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Experiment3PicFileNumber"));
            }
        }
        // 2 参数指令响应
        private int fileTypeParameter;
        /// <summary>
        /// The file type of the parameter command is an int. FileTypeResponse below holds the
        /// corresponding response as a string, so what was sent and what came back are kept apart
        /// and can differ.
        /// </summary>
        public int FileTypeParameter  // 文件类型
        {
            get { return this.fileTypeParameter; }
            set
            {
                this.fileTypeParameter = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileTypeParameter"));
            }
        }
        private uint fileStartNumberParameter;
        /// <summary>
        /// The uint start number for the parameter command. Together with FilesNumberParameter it
        /// describes a range, but nothing here checks that start plus count stays within the uint
        /// range.
        /// </summary>
        public uint FileStartNumberParameter  // 文件起始编号
        {
            get { return this.fileStartNumberParameter; }
            set
            {
                this.fileStartNumberParameter = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileStartNumberParameter"));
            }
        }
        private uint filesNumberParameter;
        /// <summary>
        /// The file count of the parameter command. A value of 0 is accepted and stored like any
        /// other.
        /// </summary>
        public uint FilesNumberParameter  // 文件个数
        {
            get { return this.filesNumberParameter; }
            set
            {
                this.filesNumberParameter = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FilesNumberParameter"));
            }
        }
        private string fileTypeResponse;
        /// <summary>
        /// The response file type is a string, unlike the int parameter above. Comparing the two
        /// needs conversion by the caller.
        /// </summary>
        public string FileTypeResponse  // 文件类型
        {
            get { return this.fileTypeResponse; }
            set
            {
                this.fileTypeResponse = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileTypeResponse"));
            }
        }
        private uint fileStartNumberResponse;        
        /// <summary>
        /// The start number from the response, held separately from FileStartNumberParameter.
        /// Assigning one never changes the other.
        /// </summary>
        public uint FileStartNumberResponse  // 文件起始编号
        {
            get { return this.fileStartNumberResponse; }
            set
            {
                this.fileStartNumberResponse = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileStartNumberResponse"));
            }
        }
        private uint filesNumberResponse;        
        /// <summary>
        /// The file count from the response. It is set independently, so a mismatch with
        /// FilesNumberParameter is visible to views but not acted on here.
        /// </summary>
        public uint FilesNumberResponse  // 文件个数
        {
            get { return this.filesNumberResponse; }
            set
            {
                this.filesNumberResponse = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FilesNumberResponse"));
            }
        }
        private int controlStateTakeExp1Pic;              
        /// <summary>
        /// The control state for taking experiment 1 pictures is an int. Its three settings (state,
        /// picture number and interval) are separate properties, each notified on its own.
        /// </summary>
        public int ControlStateTakeExp1Pic  // 1#实验拍照控制状态
        {
            get { return this.controlStateTakeExp1Pic; }
            set
            {
                this.controlStateTakeExp1Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ControlStateTakeExp1Pic"));
            }
        }
        private uint pictureNumberTakeExp1Pic;
        /// <summary>
        /// The uint picture number for experiment 1. As with the other uint properties, negative
        /// values cannot be stored.
        /// </summary>
        public uint PictureNumberTakeExp1Pic  // 1#实验图片编号
        {
            get { return this.pictureNumberTakeExp1Pic; }
            set
            {
                this.pictureNumberTakeExp1Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PictureNumberTakeExp1Pic"));
            }
        }
        private uint timeIntervalTakeExp1Pic;
        /// <summary>
        /// The photo interval is a uint, and no unit is fixed by this class. A value of 0 is stored
        /// without complaint.
        /// </summary>
        public uint TimeIntervalTakeExp1Pic  // 1#实验拍照时间间隔
        {
            get { return this.timeIntervalTakeExp1Pic; }
            set
            {
                this.timeIntervalTakeExp1Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TimeIntervalTakeExp1Pic"));
            }
        }
        private int controlStateTakeExp2Pic;
        /// <summary>
        /// The same trio of settings as for experiment 1, now for experiment 2. Here is the control
        /// state as an int.
        /// </summary>
        public int ControlStateTakeExp2Pic  // 2#实验拍照控制状态
        {
            get { return this.controlStateTakeExp2Pic; }
            set
            {
                this.controlStateTakeExp2Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ControlStateTakeExp2Pic"));
            }
        }
        private uint pictureNumberTakeExp2Pic;
        /// <summary>
        /// The picture number for experiment 2, a uint with a default of 0.
        /// </summary>
        public uint PictureNumberTakeExp2Pic  // 2#实验图片编号
        {
            get { return this.pictureNumberTakeExp2Pic; }
            set
            {
                this.pictureNumberTakeExp2Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PictureNumberTakeExp2Pic"));
            }
        }
        private uint timeIntervalTakeExp2Pic;
        /// <summary>
        /// The interval for experiment 2, stored independently of the intervals of experiments 1
        /// and 3.
        /// </summary>
        public uint TimeIntervalTakeExp2Pic  // 2#实验拍照时间间隔
        {
            get { return this.timeIntervalTakeExp2Pic; }
            set
            {
                this.timeIntervalTakeExp2Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TimeIntervalTakeExp2Pic"));
            }
        }
        private int controlStateTakeExp3Pic;
        /// <summary>
        /// The control state for experiment 3's photos. Experiment 3 also has four more electrode
        /// and heating-plate settings below that the other experiments lack.
        /// </summary>
        public int ControlStateTakeExp3Pic  // 3#实验拍照控制状态
        {
            get { return this.controlStateTakeExp3Pic; }
            set
            {
                this.controlStateTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ControlStateTakeExp3Pic"));
            }
        }
        private uint pictureNumberTakeExp3Pic;
        /// <summary>
        /// The picture number for experiment 3, a uint stored as given.
        /// </summary>
        public uint PictureNumberTakeExp3Pic  // 3#实验图片编号
        {
            get { return this.pictureNumberTakeExp3Pic; }
            set
            {
                this.pictureNumberTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PictureNumberTakeExp3Pic"));
            }
        }
        private uint timeIntervalTakeExp3Pic;
        /// <summary>
        /// The photo interval for experiment 3, a uint without range checks.
        /// </summary>
        public uint TimeIntervalTakeExp3Pic  // 3#实验拍照时间间隔
        {
            get { return this.timeIntervalTakeExp3Pic; }
            set
            {
                this.timeIntervalTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TimeIntervalTakeExp3Pic"));
            }
        }
        private int electrodeStateTakeExp3Pic;
        /// <summary>
        /// This electrode state belongs to the experiment 3 photo command. It is an int, separate
        /// from the string ElectrodeWorkState reported by telemetry.
        /// </summary>
        public int ElectrodeStateTakeExp3Pic  // 电极状态
        {
            get { return this.electrodeStateTakeExp3Pic; }
            set
            {
                this.electrodeStateTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ElectrodeStateTakeExp3Pic"));
            }
        }
        private int heatPlateStateTakeExp3Pic;        
        /// <summary>
        /// The heating-plate state for the experiment 3 command, kept as an int apart from the
        /// telemetry string HeatPlateWorkState.
        /// </summary>
        public int HeatPlateStateTakeExp3Pic  // 加热片状态
        {
            get { return this.heatPlateStateTakeExp3Pic; }
            set
            {
                this.heatPlateStateTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeatPlateStateTakeExp3Pic"));
            }
        }
        private uint electrodeWorkTimeTakeExp3Pic;        
        /// <summary>
        /// The electrode working time for the experiment 3 command, a uint. It is not linked to
        /// WorkTimeSetElectrode or to the telemetry ElectrodeWorkTime.
        /// </summary>
        public uint ElectrodeWorkTimeTakeExp3Pic  // 电极工作时间
        {
            get { return this.electrodeWorkTimeTakeExp3Pic; }
            set
            {
                this.electrodeWorkTimeTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ElectrodeWorkTimeTakeExp3Pic"));
            }
        }
        private uint heatPlateWorkTimeTakeExp3Pic;
        /// <summary>
        /// The heating-plate working time for the experiment 3 command, a uint held separately from
        /// WorkTimeSetHeatPlate.
        /// </summary>
        public uint HeatPlateWorkTimeTakeExp3Pic  // 加热片工作时间
        {
            get { return this.heatPlateWorkTimeTakeExp3Pic; }
            set
            {
                this.heatPlateWorkTimeTakeExp3Pic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HeatPlateWorkTimeTakeExp3Pic"));
            }
        }
        private int fileTypeSendFileData;        
        /// <summary>
        /// The file type for the send-file-data command is an int. It is independent of
        /// FileTypeParameter and FlieTypeDeleteFileData, so each command keeps its own selection.
        /// </summary>
        public int FileTypeSendFileData  // 文件类型
        {
            get { return this.fileTypeSendFileData; }
            set
            {
                this.fileTypeSendFileData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileTypeSendFileData"));
            }
        }
        private int setMemAddUXBSendFileData;        
        /// <summary>
        /// This value is an int, while StartMemAddrUXBSendFileData below holds an address as a
        /// string. The two are stored and notified separately, and nothing here keeps them
        /// consistent.
        /// </summary>
        public int SetMemAddUXBSendFileData  // 词窗口
        {
            get { return this.setMemAddUXBSendFileData; }
            set
            {
                this.setMemAddUXBSendFileData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("SetMemAddUXBSendFileData"));
            }
        }
        private uint fileStartNumberSendFileData;
        /// <summary>
        /// The start file number for sending data, a uint that defaults to 0.
        /// </summary>
        public uint FileStartNumberSendFileData  // 文件起始编号
        {
            get { return this.fileStartNumberSendFileData; }
            set
            {
                this.fileStartNumberSendFileData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileStartNumberSendFileData"));
            }
        }
        private uint fileNumberSendFileData;
        /// <summary>
        /// The number of files to send. With FileStartNumberSendFileData it forms a range that this
        /// class does not validate.
        /// </summary>
        public uint FileNumberSendFileData  // 文件个数
        {
            get { return this.fileNumberSendFileData; }
            set
            {
                this.fileNumberSendFileData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FileNumberSendFileData"));
            }
        }
        private string startMemAddrUXBSendFileData;
        /// <summary>
        /// The start address for sending data, kept as a string with no parsing or format
        /// enforcement.
        /// </summary>
        public string StartMemAddrUXBSendFileData  // 词窗口起始地址
        {
            get { return this.startMemAddrUXBSendFileData; }
            set
            {
                this.startMemAddrUXBSendFileData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StartMemAddrUXBSendFileData"));
            }
        }
        private int flieTypeDeleteFileData;
        /// <summary>
        /// The event name repeats the spelling "FlieTypeDeleteFileData", so bindings must use that
        /// exact spelling to refresh.
        /// </summary>
        public int FlieTypeDeleteFileData  // 文件类型
        {
            get { return this.flieTypeDeleteFileData; }
            set
            {
                this.flieTypeDeleteFileData = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("FlieTypeDeleteFileData"));
            }
        }
        private int cameraNumberControlCamPowerSwitch;        
        /// <summary>
        /// The camera number for the power-switch command is an int. It is not limited to the three
        /// cameras whose states are reported above.
        /// </summary>
        public int CameraNumberControlCamPowerSwitch  // 相机编号
        {
            get { return this.cameraNumberControlCamPowerSwitch; }
            set
            {
                this.cameraNumberControlCamPowerSwitch = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CameraNumberControlCamPowerSwitch"));
            }
        }
        private int cameraStateControlCamPowerSwitch;
        /// <summary>
        /// The requested camera power state for that command, an int stored as given.
        /// </summary>
        public int CameraStateControlCamPowerSwitch  // 相机状态
        {
            get { return this.cameraStateControlCamPowerSwitch; }
            set
            {
                this.cameraStateControlCamPowerSwitch = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CameraStateControlCamPowerSwitch"));
            }
        }
        private int cameraSelectControlCamTakePic;
        /// <summary>
        /// The camera selection for the take-picture command, an int with no bounds check.
        /// </summary>
        public int CameraSelectControlCamTakePic  // 相机选择
        {
            get { return this.cameraSelectControlCamTakePic; }
            set
            {
                this.cameraSelectControlCamTakePic = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CameraSelectControlCamTakePic"));
            }
        }
        private int cameraNumberConfigCameraPixel;        
        /// <summary>
        /// The camera number for the resolution-configuration command. It is separate from the
        /// per-camera CameraNPixelSelect telemetry properties.
        /// </summary>
        public int CameraNumberConfigCameraPixel  // 相机编号
        {
            get { return this.cameraNumberConfigCameraPixel; }
            set
            {
                this.cameraNumberConfigCameraPixel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CameraNumberConfigCameraPixel"));
            }
        }
        private int pixelSelectConfigCameraPixel;
        /// <summary>
        /// The resolution value for that configuration command. Assigning it does not update
        /// Camera1PixelSelect, Camera2PixelSelect or Camera3PixelSelect.
        /// </summary>
        public int PixelSelectConfigCameraPixel  // 分辨率选择
        {
            get { return this.pixelSelectConfigCameraPixel; }
            set
            {
                this.pixelSelectConfigCameraPixel = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PixelSelectConfigCameraPixel"));
            }
        }
        private int stateControlHeatPlatePowerSwitch;
        /// <summary>
        /// The heating-plate on/off command state is an int. It is separate from the telemetry
        /// string HeatPlateWorkState.
        /// </summary>
        public int StateControlHeatPlatePowerSwitch  // 加热片开关状态
        {
            get { return this.stateControlHeatPlatePowerSwitch; }
            set
            {
                this.stateControlHeatPlatePowerSwitch = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StateControlHeatPlatePowerSwitch"));
            }
        }
        private uint workTimeSetHeatPlate;
        /// <summary>
        /// The heating-plate working time to set, a uint. A value of 0 is accepted.
        /// </summary>
        public uint WorkTimeSetHeatPlate  // 加热片工作时间
        {
            get { return this.workTimeSetHeatPlate; }
            set
            {
                this.workTimeSetHeatPlate = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WorkTimeSetHeatPlate"));
            }
        }
        private int workModeSetElectrode;
        /// <summary>
        /// The electrode working mode is an int. It is not tied to ElectrodePolarity, although both
        /// are electrode settings.
        /// </summary>
        public int WorkModeSetElectrode  // 电极工作模式
        {
            get { return this.workModeSetElectrode; }
            set
            {
                this.workModeSetElectrode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WorkModeSetElectrode"));
            }
        }
        private uint workTimeSetElectrode;
        /// <summary>
        /// The electrode working time to set, a uint held apart from the telemetry string
        /// ElectrodeWorkTime.
        /// </summary>
        public uint WorkTimeSetElectrode  // 电极工作时间
        {
            get { return this.workTimeSetElectrode; }
            set
            {
                this.workTimeSetElectrode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("WorkTimeSetElectrode"));
            }
        }
        private int powerStateSetLED;
        /// <summary>
        /// The LED power command state is an int, while the reported LEDPowerSwitch is a string.
        /// </summary>
        public int PowerStateSetLED  // LED光源电源状态
        {
            get { return this.powerStateSetLED; }
            set
            {
                this.powerStateSetLED = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PowerStateSetLED"));
            }
        }
        private string led1GreenSetLEDColor;
        /// <summary>
        /// The colour command splits each of the seven LEDs into green, red and blue strings,
        /// declared in that order, making 21 properties in all. Each one is stored and notified on
        /// its own, so setting one channel never raises events for the others.
        /// </summary>
        public string LED1GreenSetLEDColor  // 1#LED光源绿光
        {
            get { return this.led1GreenSetLEDColor; }
            set
            {
                this.led1GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED1GreenSetLEDColor"));
            }
        }
        private string led1RedSetLEDColor;
        /// <summary>
        /// The red channel of LED 1, a string stored unchanged. The class does not check that it
        /// holds a number.
        /// </summary>
        public string LED1RedSetLEDColor  // 1#LED光源红光
        {
            get { return this.led1RedSetLEDColor; }
            set
            {
                this.led1RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED1RedSetLEDColor"));
            }
        }
        private string led1BlueSetLEDColor;
        /// <summary>
        /// The blue channel of LED 1. Setting all three channels raises three separate
        /// notifications.
        /// </summary>
        public string LED1BlueSetLEDColor  // 1#LED光源蓝光
        {
            get { return this.led1BlueSetLEDColor; }
            set
            {
                this.led1BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED1BlueSetLEDColor"));
            }
        }            
        private string led2GreenSetLEDColor;        
        /// <summary>
        /// The green channel of LED 2, independent of the reported LED2Color.
        /// </summary>
        public string LED2GreenSetLEDColor  // 2#LED光源绿光
        {
            get { return this.led2GreenSetLEDColor; }
            set
            {
                this.led2GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED2GreenSetLEDColor"));
            }
        }
        private string led2RedSetLEDColor;
        /// <summary>
        /// The red channel of LED 2, stored as given, including null.
        /// </summary>
        public string LED2RedSetLEDColor  // 2#LED光源红光
        {
            get { return this.led2RedSetLEDColor; }
            set
            {
                this.led2RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED2RedSetLEDColor"));
            }
        }
        private string led2BlueSetLEDColor;
        /// <summary>
        /// The blue channel of LED 2, with its own backing field and notification name.
        /// </summary>
        public string LED2BlueSetLEDColor  // 2#LED光源蓝光
        {
            get { return this.led2BlueSetLEDColor; }
            set
            {
                this.led2BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED2BlueSetLEDColor"));
            }
        }
        private string led3GreenSetLEDColor;        
        /// <summary>
        /// The green channel of LED 3. The pattern repeats for each LED up to 7.
        /// </summary>
        public string LED3GreenSetLEDColor  // 3#LED光源绿光
        {
            get { return this.led3GreenSetLEDColor; }
            set
            {
                this.led3GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED3GreenSetLEDColor"));
            }
        }
        private string led3RedSetLEDColor;
        /// <summary>
        /// The red channel of LED 3, a string without validation.
        /// </summary>
        public string LED3RedSetLEDColor  // 3#LED光源红光
        {
            get { return this.led3RedSetLEDColor; }
            set
            {
                this.led3RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED3RedSetLEDColor"));
            }
        }
        private string led3BlueSetLEDColor;
        /// <summary>
        /// The blue channel of LED 3, notified as "LED3BlueSetLEDColor".
        /// </summary>
        public string LED3BlueSetLEDColor  // 3#LED光源蓝光
        {
            get { return this.led3BlueSetLEDColor; }
            set
            {
                this.led3BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED3BlueSetLEDColor"));
            }
        }
        private string led4GreenSetLEDColor;         
        /// <summary>
        /// The green channel of LED 4, separate from the reported LED4Color string.
        /// </summary>
        public string LED4GreenSetLEDColor  // 4#LED光源绿光
        {
            get { return this.led4GreenSetLEDColor; }
            set
            {
                this.led4GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED4GreenSetLEDColor"));
            }
        }
        private string led4RedSetLEDColor;        
        /// <summary>
        /// The red channel of LED 4, stored as given.
        /// </summary>
        public string LED4RedSetLEDColor  // 4#LED光源红光
        {
            get { return this.led4RedSetLEDColor; }
            set
            {
                this.led4RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED4RedSetLEDColor"));
            }
        }
        private string led4BlueSetLEDColor;
        /// <summary>
        /// The blue channel of LED 4, raising only its own property name.
        /// </summary>
        public string LED4BlueSetLEDColor  // 4#LED光源蓝光
        {
            get { return this.led4BlueSetLEDColor; }
            set
            {
                this.led4BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED4BlueSetLEDColor"));
            }
        }
        private string led5GreenSetLEDColor;
        /// <summary>
        /// The green channel of LED 5, a string that is null until first assigned.
        /// </summary>
        public string LED5GreenSetLEDColor  // 5#LED光源绿光
        {
            get { return this.led5GreenSetLEDColor; }
            set
            {
                this.led5GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED5GreenSetLEDColor"));
            }
        }
        private string led5RedSetLEDColor;        
        /// <summary>
        /// The red channel of LED 5, independent of the other channels.
        /// </summary>
        public string LED5RedSetLEDColor  // 5#LED光源红光
        {
            get { return this.led5RedSetLEDColor; }
            set
            {
                this.led5RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED5RedSetLEDColor"));
            }
        }
        private string led5BlueSetLEDColor;
        /// <summary>
        /// The blue channel of LED 5, with no format check.
        /// </summary>
        public string LED5BlueSetLEDColor  // 5#LED光源蓝光
        {
            get { return this.led5BlueSetLEDColor; }
            set
            {
                this.led5BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED5BlueSetLEDColor"));
            }
        }
        private string led6GreenSetLEDColor;
        /// <summary>
        /// The green channel of LED 6, stored and notified on its own.
        /// </summary>
        public string LED6GreenSetLEDColor  // 6#LED光源绿光
        {
            get { return this.led6GreenSetLEDColor; }
            set
            {
                this.led6GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED6GreenSetLEDColor"));
            }
        }
        private string led6RedSetLEDColor;
        /// <summary>
        /// The red channel of LED 6, a string kept exactly as assigned.
        /// </summary>
        public string LED6RedSetLEDColor  // 6#LED光源红光
        {
            get { return this.led6RedSetLEDColor; }
            set
            {
                this.led6RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED6RedSetLEDColor"));
            }
        }
        private string led6BlueSetLEDColor;        
        /// <summary>
        /// The blue channel of LED 6, unrelated to the reported LED6Color.
        /// </summary>
        public string LED6BlueSetLEDColor  // 6#LED光源蓝光
        {
            get { return this.led6BlueSetLEDColor; }
            set
            {
                this.led6BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED6BlueSetLEDColor"));
            }
        }
        private string led7GreenSetLEDColor;
        /// <summary>
        /// The green channel of LED 7, the last LED in the colour command set.
        /// </summary>
        public string LED7GreenSetLEDColor  // 7#LED光源绿光
        {
            get { return this.led7GreenSetLEDColor; }
            set
            {
                this.led7GreenSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED7GreenSetLEDColor"));
            }
        }
        private string led7RedSetLEDColor;        
        /// <summary>
        /// The red channel of LED 7, stored as given, including null or empty.
        /// </summary>
        public string LED7RedSetLEDColor  // 7#LED光源红光
        {
            get { return this.led7RedSetLEDColor; }
            set
            {
                this.led7RedSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED7RedSetLEDColor"));
            }
        }
        private string led7BlueSetLEDColor;
        /// <summary>
        /// The blue channel of LED 7 and the last property of the class. Like the rest, its setter
        /// stores the value and then raises the event with its exact name.
        /// </summary>
        public string LED7BlueSetLEDColor  // 7#LED光源蓝光
        {
            get { return this.led7BlueSetLEDColor; }
            set
            {
                this.led7BlueSetLEDColor = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LED7BlueSetLEDColor"));
            }
        }
    }       
}
