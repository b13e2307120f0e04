namespace ALMENEX.DataClass.IxnoNorDevice
{
    /// <summary>
    /// Plain holder of three 16-bit serial numbers. It raises no change notifications, so bound
    /// views do not see later edits.
    /// </summary>
    public class FilesSerialNumDisplayStruct
    {
        /// <summary>
        /// 录像文件序列号
        /// </summary>
        public ushort RecordFileSerialNumber { get; set; }

        /// <summary>
        /// 压缩文件序列号
        /// </summary>
        public ushort CompressFileSerialNumber { get; set; }

        /// <summary>
        /// 发射文件序列号
        /// </summary>
        public ushort OccuReceFileSerialNumber { get; set; }
    }
}
