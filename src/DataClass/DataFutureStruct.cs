namespace ALMENEX.DataClass
{
    /// <summary>
    /// 获取文件个数及属性 界面显示
    /// </summary>
    public class FutureFileNumberAndPropertyDisplayStruct
    {
        /// <summary>
        /// 实验10 热部件及热工业数据实验 文件标识
        /// </summary>
        public uint Experiment1FileSerialNumberGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验10 热部件及热工业数据实验 文件大小，也就是包含的参数个数，这里用文件大小来代替
        /// </summary>
        public uint Experiment1FileSizeGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验10 热部件及热工业数据实验 文件名称信息
        /// </summary>
        public string Experiment1FileNameInfoGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验11 温度循环下结构系统响应实验 文件标识
        /// </summary>
        public uint Experiment2FileSerialNumberGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验11 温度循环下结构系统响应实验 文件大小，也就是包含的参数个数，这里用文件大小来代替
        /// </summary>
        public uint Experiment2FileSizeGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验11 温度循环下结构系统响应实验 文件名称信息
        /// </summary>
        public string Experiment2FileNameInfoGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验12 高温光学数据及在轨虚焦自主识别及调整重调焦实验、遥控光学指向及视轴指向测量实验 文件标识
        /// </summary>
        public uint Experiment3FileSerialNumberGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验12 高温光学数据及在轨虚焦自主识别及调整重调焦实验、遥控光学指向及视轴指向测量实验 文件大小，也就是包含的参数个数，这里用文件大小来代替
        /// </summary>
        public uint Experiment3FileSizeGetFileNumProperty { get; set; }

        /// <summary>
        /// 实验12 高温光学数据及在轨虚焦自主识别及调整重调焦实验、遥控光学指向及视轴指向测量实验 文件名称信息
        /// </summary>
        public string Experiment3FileNameInfoGetFileNumProperty { get; set; }
    }

    /// <summary>
    /// 获取指定文件属性 界面显示
    /// </summary>
    public class FutureSpecifyFilePropertyDisplayStruct
    {
        /// <summary>
        /// 文件标识1
        /// </summary>
        public uint FileSerialNumberGetSpecifyFileProperty1 { get; set; }

        /// <summary>
        /// 文件大小1，也就是包含的参数个数，这里用文件大小来代替
        /// </summary>
        public uint FileSizeGetSpecifyFileProperty1 { get; set; }

        /// <summary>
        /// 文件名称信息
        /// </summary>
        public string FileNameInfoGetSpecifyFileProperty1 { get; set; }

        /// <summary>
        /// 文件标识2
        /// </summary>
        public uint FileSerialNumberGetSpecifyFileProperty2 { get; set; }

        /// <summary>
        /// 文件大小2，也就是包含的参数个数，这里用文件大小来代替
        /// </summary>
        public uint FileSizeGetSpecifyFileProperty2 { get; set; }

        /// <summary>
        /// 文件名称信息
        /// </summary>
        public string FileNameInfoGetSpecifyFileProperty2 { get; set; }
    }
}
