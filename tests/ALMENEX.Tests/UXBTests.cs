/*
 * Feeds one fixed telemetry reply through UXBData decoding, saves the decoded instance with
 * SaveUXBDecodeDataToFile inside a temporary working directory, then reads the saved UXB workbook
 * back and checks row 1 of the 本地遥测 sheet cell by cell. Decoding must come before the save call,
 * because the saver is handed the same instance.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so tests that change the working
    /// directory cannot interfere with each other.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class UXBTests
    {
        [Fact]
        public void TelemetryReplyDecodesAndSaves()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveUXBDecodeDataToFile();
                var uxb = new UXBData();
                uxb.Calculate_Telemetry_Date(new byte[] { 255, 0, 0x40, 0, 0xA6, 0x53, 0, 0, 0xE4, 0x9A, 0x12, 0x34, 0x56, 0x78,
                    0x9C, 0x78, 0x35, 0xAB, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 0x80, 0, 0, 1, 11, 12, 13, 14, 0x0A });
                save.SaveTelemetryDateToFile(uxb);

                IRow row = dir.ReadSaved("UXB").GetSheet("本地遥测").GetRow(1);
                string S(int col) => row.GetCell(col).StringCellValue;
                // Numeric cells are rounded to six decimals so that scaled floating-point results
                // compare exactly with literals such as 27.5.
                double N(int col) => System.Math.Round(row.GetCell(col).NumericCellValue, 6);
                Assert.Equal(27.5, N(1));
                Assert.Equal(64, N(3));
                // Columns 5 to 12 hold status text, each a label joined to its raw value in hex.
                Assert.Equal(new[] { "锁定-0x01", "未锁定-0x00", "锁定-0x01", "关-0x00", "关-0x00", "数传-0x01", "开-0x01", "0x00" },
                    Enumerable.Range(5, 8).Select(S));
                Assert.Equal(new double[] { 5, 3, 0, 0, 0, 0, 3, 2, 1, 0, 2, 1 }, Enumerable.Range(13, 12).Select(N));
                Assert.Equal(new[] { "开-0x01", "20Mbps", "0x12345678", "回放", "记录", "擦除", "待机", "记录", "满", "非空非满", "空",
                    "空", "满", "0x80000001" }, Enumerable.Range(25, 14).Select(S));
                Assert.Equal(new double[] { 11, 12, 13, 14 }, Enumerable.Range(39, 4).Select(N));
                Assert.Equal("0xA", S(43));
                Assert.Equal(new double[] { 2741, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 }, Enumerable.Range(44, 11).Select(N));
            }
        }
    }
}
