/*
 * Decodes one transmitter reply and one receiver reply with a single XBandData instance and saves
 * each one right after it is decoded. It then saves a 250-byte data-injection buffer and a
 * 1018-byte program-injection buffer directly as raw bytes. Finally it reads the saved XBAND
 * workbook back from the temporary directory and checks row 1 of four sheets.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    /// <summary>
    /// Shares the working-directory collection so it never runs in parallel with other tests that
    /// change the directory.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class XBandTests
    {
        [Fact]
        public void TransmitterAndReceiverRepliesDecodeAndSave()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveXBandDecodeDataToFile();
                var xband = new XBandData();
                xband.Calculate_Telemetry_XBAND_T(new byte[] { 0x0A, 0x80, 45, 0x3A, 0x70, 0x2B, 0xD8, 0xE4, 0xD8, 1, 2, 3, 4, 5, 6, 7, 8 });
                save.SaveXBand_T_TelemetryDataToFile(xband);
                // Decoding this reply only after the transmitter save means that save sees the
                // instance as the transmitter decode left it.
                xband.Calculate_Telemetry_XBAND_R(new byte[] { 0x82, 0x11, 0x22, 0x85, 6, 7, 8, 9, 10, 11 });
                save.SaveXBand_R_TelemetryDataToFile(xband);
                var inject = new byte[250];
                // Only the two end bytes are set, so the dump check below confirms both the byte
                // order and the full length.
                inject[0] = 0x0A; inject[249] = 0xFF;
                save.SaveXBand_R_InjectDataToFile(inject);
                var program = new byte[1018];
                program[1] = 0x5A;
                save.SaveXBand_R_InjectProgramToFile(program);

                IWorkbook wb = dir.ReadSaved("XBAND");
                IRow t = wb.GetSheet("发射机遥测数据").GetRow(1), r = wb.GetSheet("接收机遥测数据").GetRow(1);
                double[] N(IRow row, int from, int count) =>
                    Enumerable.Range(from, count).Select(c => System.Math.Round(row.GetCell(c).NumericCellValue, 6)).ToArray();
                Assert.Equal("0x0a", t.GetCell(1).StringCellValue);
                Assert.Equal(new[] { 3.3, 45, 3, 10, 7, 2 }, N(t, 2, 6));
                // Status columns 8 to 22 put the hex code first and the label second, the reverse
                // of the UXB sheet's order.
                Assert.Equal(new[] { "0x01:开", "0x03:20M", "0x01:电源开", "0x01:伪码开", "0x00:回放错误", "0x01:正确", "0x02:停止",
                    "0x03:擦除", "0x02:回放", "0x01:记录", "0x00:待机", "0x03:满", "0x01:非空非满", "0x02:非空非满", "0x00:空" },
                    Enumerable.Range(8, 15).Select(c => t.GetCell(c).StringCellValue));
                Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6, 7, 8 }, N(t, 23, 8));
                Assert.Equal(new double[] { 1, 0, 0, 0, 0, 0, 1, 0, 17, 34, 2, 5, 6, 7, 8, 9, 10, 11 }, N(r, 1, 18));
                // Each byte is written as two uppercase hex digits followed by a space, including
                // the last one: 1 + 248 + 1 entries.
                Assert.Equal("0A " + string.Concat(Enumerable.Repeat("00 ", 248)) + "FF ",
                    wb.GetSheet("数据注入指令输出").GetRow(1).GetCell(1).StringCellValue);
                // For the 1018-byte buffer, the two leading entries plus 1016 zeros cover every
                // byte.
                Assert.Equal("00 5A " + string.Concat(Enumerable.Repeat("00 ", 1016)),
                    wb.GetSheet("程序注入指令输出").GetRow(1).GetCell(1).StringCellValue);
            }
        }
    }
}
