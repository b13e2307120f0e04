using System;

namespace ALMENEX.DataClass.ImageProcess
{
    /// <summary>
    /// 图像遥测参数解压
    /// </summary>
    public class ImageExtractLogData
    {
        #region 所有参数定义
        /// <summary>
        /// 数传包IPI前两字节(帧头图像数据)
        /// </summary>
        public string frameHeaderImageData = "";
        /// <summary>
        /// 帧类型
        /// </summary>
        public string frameType = "";
        /// <summary>
        /// 包计数器
        /// </summary>
        public byte packetCounter = 0;
        /// <summary>
        /// 包长度
        /// </summary>
        public UInt16 packetLength = 0;
        /// <summary>
        /// 保留(压缩图像为图像数据顶层目录块标志（TOP）)
        /// </summary>
        public byte reserved = 0;
        /// <summary>
        /// 原包第三字节固定值3C
        /// </summary>
        public string frame3C = "";
        /// <summary>
        /// 包数据长度
        /// </summary>
        public uint validDataLength = 0;
        /// <summary>
        /// 是否连包标识
        /// </summary>
        public string isPacketNumContinued = "";
        /// <summary>
        /// 是否重发包
        /// </summary>
        public string isRepeatedPacket = "";
        /// <summary>
        /// 包校验码
        /// </summary>
        public string packetCheckNum = "";
        /// <summary>
        /// 计算校验值是否正确
        /// </summary>
        public string isCheckCorrect = "";
        #endregion
    }
}
