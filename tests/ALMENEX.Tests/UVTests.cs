/*
 * Decodes an 11-byte UV telemetry reply and checks the download-mode text. It then saves the reply
 * and reads the 24 columns of the 本地遥测 sheet back.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    [Collection("WorkingDirectory")]
    public class UVTests
    {
        [Fact]
        public void TelemetryReplyDecodesAndSaves()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveUVDecodeDataToFile();
                var uv = new UVData();
                uv.Calculate_Telemetry_Date(new byte[] { 255, 255, 0x80, 100, 0xFC, 0x53, 0x21, 0x10, 0xE4, 0x9D, 0x1F });
                Assert.Equal("突发", uv.DownloadDataMode);
                save.SaveTelemetryDateToFile(uv);

                IRow row = dir.ReadSaved("UV").GetSheet("本地遥测").GetRow(1);
                var expected = new[] { 27.5, 1.125, 128, 0.441176, 1, 1, 1, 1, 1, 5, 3, 2, 1, 1, 0, 3, 2, 1, 0, 2, 1, 1 };
                // Values are rounded to six places, so 0.441176 stands for a longer fraction;
                // columns 23 and 24 hold text.
                Assert.Equal(expected, Enumerable.Range(1, 22).Select(c => System.Math.Round(row.GetCell(c).NumericCellValue, 6)));
                Assert.Equal("45秒", row.GetCell(23).StringCellValue);
                // The last byte, 0x1F, is saved back as hex text.
                Assert.Equal("0x1F", row.GetCell(24).StringCellValue);
            }
        }
    }
}
