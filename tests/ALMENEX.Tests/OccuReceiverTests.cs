/*
 * Decodes a 230-byte occultation-receiver telemetry reply with OccuReceiverData and checks that
 * the save spreads it over three sheets of one OccuRec workbook. One test fills a sheet up to the
 * last .xls row to show that the next save starts a new file. Another checks the separate coding
 * of the third location status byte.
 */
using System.IO;
using System.Linq;
using System.Threading;
using ALMENEX.DataClass;
using ALMENEX.DataClass.SaveDatatoFiles;
using NPOI.SS;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    [Collection("WorkingDirectory")]
    public class OccuReceiverTests
    {
        private static ISheet SavedSheet(TempWorkingDirectory dir, int sheet) =>
            dir.ReadSaved("OccuRec").GetSheetAt(sheet);

        [Fact]
        public void TelemetryReplyIsDecodedAndSavedOnThreeSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveOccuRecDecodeDataToFile();
                byte[] p = new byte[230];
                // Bytes 0, 20 and 158 carry location status: 0x59 at byte 0 reads as GPS,定位, while
                // 0x43 at byte 20 reads as 其它,非定位.
                p[0] = 0x59; p[2] = 0x08; p[3] = 0x1F; p[4] = 0x80; p[7] = 0x01;
                p[20] = 0x43; p[32] = 0xFF; p[33] = 0xFE; p[56] = 0xAB; p[78] = 0x01; p[79] = 0xA0;
                p[94] = 0x12; p[95] = 0x34; p[96] = 0x56;
                p[158] = 0x15; p[159] = 0x0C; p[168] = 0x80; p[170] = 0x2D;
                p[172] = 0xFF; p[173] = 0xFF; p[174] = 0xFF; p[175] = 0x9C;
                p[201] = 0x01; p[203] = 3; p[225] = 5; p[226] = 0xDE; p[227] = 0xAD; p[228] = 0xBE; p[229] = 0xEF;
                var data = new OccuReceiverData();
                // Sheet 0 gets 0x081F = 2079 and 0x80000001 = 2147483649. Sheet 1 gets 0xFFFE =
                // -2, the 12 bytes from byte 56 as hex, and 0x123456 = 1193046. Sheet 2 gets
                // 0x8000 = -32768, 0xFFFFFF9C = -100, 0x0100 = 256, and bytes 226-229 as hex.
                data.Calculate_Occu_Rec_Telemetry(p);
                save.SaveTelemetryToFile(data);

                IRow row = SavedSheet(dir, 0).GetRow(1);
                Assert.Equal("GPS,定位", row.GetCell(1).StringCellValue);
                Assert.Equal(new double[] { 2079, 2147483649 }, new[] { 3, 4 }.Select(c => row.GetCell(c).NumericCellValue));
                row = SavedSheet(dir, 1).GetRow(1);
                Assert.Equal(new[] { "其它,非定位", "0xAB0000000000000000000000", "0x000001A0" },
                    new[] { 1, 20, 23 }.Select(c => row.GetCell(c).StringCellValue));
                Assert.Equal(new double[] { -2, 1193046 }, new[] { 6, 37 }.Select(c => row.GetCell(c).NumericCellValue));
                row = SavedSheet(dir, 2).GetRow(1);
                // Byte 170 is written as bare hex, 2D, without the 0x prefix that byte 159's text
                // carries.
                Assert.Equal(new[] { "BD,定位", "0x0C", "2D", "0xDEADBEEF" },
                    new[] { 1, 2, 8, 31 }.Select(c => row.GetCell(c).StringCellValue));
                Assert.Equal(new double[] { -32768, -100, 256, 3, 5 }, new[] { 7, 10, 19, 20, 30 }.Select(c => row.GetCell(c).NumericCellValue));
            }
        }

        [Fact]
        public void FullSheetContinuesInANewFile()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveOccuRecDecodeDataToFile();
                var data = new OccuReceiverData();
                data.Calculate_Occu_Rec_Telemetry(new byte[230]);
                save.SaveTelemetryToFile(data);
                // Saved files lie beside the temporary folder under names starting with its name,
                // so they are found from the parent folder, as ReadSaved does.
                string pattern = Path.GetFileName(dir.Path) + @"\SaveData\DecodeData\OccuRec\*.xls";
                string first = Directory.GetFiles(Path.GetDirectoryName(dir.Path), pattern).Single();
                // 把第一个工作表填到 .xls 的最后一行
                IWorkbook book = TempWorkingDirectory.ReadWorkbook(first);
                // Creating row 65535, the last .xls row, leaves the sheet no room for the next
                // save.
                book.GetSheetAt(0).CreateRow(SpreadsheetVersion.EXCEL97.LastRowIndex);
                using (FileStream stream = File.Create(first))
                {
                    book.Write(stream);
                }
                // 文件名精确到秒，新文件须晚一秒才不同名
                Thread.Sleep(1000);
                save.SaveTelemetryToFile(data);

                string[] files = Directory.GetFiles(Path.GetDirectoryName(dir.Path), pattern).OrderBy(f => f).ToArray();
                Assert.Equal(first, files[0]);
                // The new file's first sheet holds data only up to row 1, and the full file keeps
                // first place in sorted order.
                Assert.Equal(1, TempWorkingDirectory.ReadWorkbook(files[1]).GetSheetAt(0).LastRowNum);
            }
        }

        [Fact]
        public void ThirdLocationWordHasItsOwnCoding()
        {
            // 字节 158：高半字节 0/1/其它 = GPS/BD/兼容，低半字节 5 才是定位
            byte[] p = new byte[230];
            p[158] = 0x29;
            var data = new OccuReceiverData();
            data.Calculate_Occu_Rec_Telemetry(p);
            Assert.Equal("兼容,非定位", data.LocationStatusAndMark2);
        }
    }
}
