/*
 * Writes hand-built compressed image files to a temporary folder and runs ImageDecompressProcess
 * on them. It then checks the status text the process accumulates and the first-row and tile files
 * it writes under the output directory. The cases cover a good tile, a run of faulty tiles, a
 * short first row and a missing input file.
 */
using System;
using System.IO;
using System.Linq;
using ALMENEX.DataClass.ImageProcess;
using Xunit;

namespace ALMENEX.Tests
{
    public class ImageDecompressTests
    {
        private static readonly string NL = Environment.NewLine;

        // 首行 11868 字节 = 同步头 0E B0 90 + 11865 字节；其后是分块：FF FF FF F1 + 12 字节块头 + 4×长度 字节
        private static readonly byte[] FirstRow = new byte[] { 0x0E, 0xB0, 0x90 }.Concat(Enumerable.Repeat((byte)0x11, 11865)).ToArray();

        /// <summary>
        /// A zero byte, the FF FF FF F1 marker, index 1, format 0x01 and length 2, so 4 × 2 = 8
        /// content bytes follow.
        /// </summary>
        private const string GoodTile = "00FFFFFFF1" + "00000001" + "01000000" + "00000002" + "0102030405060708";

        // 把输入写进新文件，像窗口那样调用 ImageDecompressProcess；outDir 是代码拼接文件名用的目录串
        private static ImageDecompress Decompress(byte[] input, out string outDir)
        {
            string root = Directory.CreateTempSubdirectory("almenex").FullName;
            outDir = Path.Combine(root, "out");
            File.WriteAllBytes(Path.Combine(root, "in.bin"), input);
            var image = new ImageDecompress { CompressedImageFilePath = Path.Combine(root, "in.bin"), DecompressedImageFilesDirectory = outDir };
            image.ImageDecompressProcess();
            return image;
        }

        /// <summary>
        /// The 0x00 0x0E before FirstRow holds a lone 0x0E, so the header search has to pass over a
        /// partial match to reach 0E B0 90.
        /// </summary>
        private static byte[] Image(string tail) => new byte[] { 0x00, 0x0E }.Concat(FirstRow).Concat(Convert.FromHexString(tail)).ToArray();

        [Fact]
        public void FirstRowAndTileAreWrittenToFiles()
        {
            var image = Decompress(Image(GoodTile), out string outDir);
            // After the one tile no bytes are left, so reading the next block header reports the
            // shortage and ends; the tile file is numbered 0 although its index is 1.
            Assert.Equal("查找到图像帧头！" + NL + "1:文件大小不足-ADV202 Header！结束解压！" + NL + "解压完成！" + NL, image.StateDisplayString);
            Assert.Equal(FirstRow, File.ReadAllBytes(outDir + "\\image0-firstRow.bin"));
            Assert.Equal(Convert.FromHexString("0102030405060708"), File.ReadAllBytes(outDir + "\\image0-0.j2c"));
        }

        [Fact]
        public void IndexGapWrongFormatAndShortTileAreReported()
        {
            // 第二块序号 3（应为 2）、格式 0x02、长度 4 但只剩 5 字节
            var image = Decompress(Image(GoodTile + "FFFFFFF1" + "00000003" + "02000000" + "00000004" + "AABBCCDDEE"), out string outDir);
            Assert.Equal("查找到图像帧头！" + NL + "1:Compressed image index is not continous!cur:3,last:1" + NL +
                "1:格式不为J2C格式-ADV202 Header Content！" + NL + "1:文件大小不足-J2C Content！结束解压！" + NL + "解压完成！" + NL,
                image.StateDisplayString);
            // The second file is numbered 1 despite index 3, and it holds all five remaining bytes
            // although the length asks for 16.
            Assert.Equal(Convert.FromHexString("AABBCCDDEE"), File.ReadAllBytes(outDir + "\\image0-1.j2c"));
        }

        [Fact]
        public void ShortFirstRowAndMissingFileAreReported()
        {
            var image = Decompress(FirstRow.Take(100).ToArray(), out string outDir);
            Assert.Equal("查找到图像帧头！" + NL + "图像第一行数据不足！" + NL + "解压完成！" + NL, image.StateDisplayString);
            Assert.False(File.Exists(outDir + "\\image0-firstRow.bin"));
            image = new ImageDecompress { CompressedImageFilePath = outDir + ".missing" };
            image.ImageDecompressProcess();
            Assert.Equal("压缩的图像数据文件不存在或为空！" + NL, image.StateDisplayString);
        }
    }
}
