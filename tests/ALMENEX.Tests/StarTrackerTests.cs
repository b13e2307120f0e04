/*
 * Feeds D_StarTrackerData a telemetry reply and a selftest reply, and
 * D_StarTrackerData_Control_Param a control-parameter reply. It then checks the saved StarTracker
 * workbook: telemetry on sheet 0, selftest on sheet 1, control parameters on sheet 2.
 */
using System;
using System.IO;
using System.Linq;
using ALMENEX.DataClass.ADCS;
using ALMENEX.DataClass.SaveDatatoFiles;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    [Collection("WorkingDirectory")]
    public class StarTrackerTests
    {
        private static ISheet SavedSheet(TempWorkingDirectory dir, string folder, int sheet) =>
            dir.ReadSaved(folder).GetSheetAt(sheet);

        [Fact]
        public void TelemetryReplyIsDecodedAndSaved()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new Save_D_StarTrackerDecodeDataToFile();
                var data = new D_StarTrackerData();
                // 四元数与 Internal_4、温度按小端读，其余多字节字段按大端读
                data.Calculate_Star_Tracker_Telemetry(Convert.FromHexString("030201FF0905" +
                    "0000803F000000BF0000803E00000040" + "07080C0A0102" +
                    "8000000100000100" + "000100000000002A" + "FFFEFEFF1900"));
                // Traced: 03 02 01 FF 09 are single bytes and 05 is saved as text; the floats are
                // 1.0, -0.5, 0.25 and 2.0; 0x0102 = 258; big-endian words give 2147483649, 256,
                // 65536 and 42; 0xFFFE = 65534, then FE FF = -2 and 19 00 = 25 little-endian.
                save.Save_D_StarTrackerTelemetryToFile(data);

                IRow row = SavedSheet(dir, "StarTracker", 0).GetRow(1);
                Assert.Equal("0x05", row.GetCell(6).StringCellValue);
                double[] expected = { 3, 2, 1, 255, 9, 1.0, -0.5, 0.25, 2.0, 7, 8, 12, 10, 258,
                    2147483649, 256, 65536, 42, 65534, -2, 25 };
                // Column 6 is skipped because it holds the 0x05 text.
                Assert.Equal(expected, Enumerable.Range(1, 22).Where(c => c != 6).Select(c => row.GetCell(c).NumericCellValue));
            }
        }

        [Fact]
        public void SelftestAndControlParamRepliesGoToTheirOwnSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new Save_D_StarTrackerDecodeDataToFile();
                var selftest = new D_StarTrackerData();
                // 自检布局：无计数字节、无序号和后两个时间，四元数从偏移 1 开始
                selftest.Calculate_Star_Tracker_Selftest_Data(Convert.FromHexString("A5" +
                    "0000803F000000BF0000803E00000040" + "07080C0A" + "8000000100000100" + "FFFEFEFF1900"));
                save.Save_D_StarTrackerSelftestDataToFile(selftest);
                byte[] cp = new byte[70];
                // Big-endian words at bytes 0-1, 36-37, 38-41 and 66-69 are saved as zero-padded
                // hex: 0x001A, 0xABCD, 0x80000001 and 0x000000FF.
                cp[1] = 0x1A; cp[36] = 0xAB; cp[37] = 0xCD; cp[38] = 0x80; cp[41] = 0x01; cp[69] = 0xFF;
                var param = new D_StarTrackerData_Control_Param();
                param.Calculate_Star_Tracker_Control_Param(cp);
                save.Save_D_StarTrackerControlParamDataToFile(param);

                IRow row = SavedSheet(dir, "StarTracker", 1).GetRow(1);
                Assert.Equal("0xA5", row.GetCell(1).StringCellValue);
                double[] expected = { 1.0, -0.5, 0.25, 2.0, 7, 8, 12, 10, 2147483649, 256, 65534, -2, 25 };
                // These are the telemetry values without 258, 65536 and 42, so the later ones move
                // to lower columns.
                Assert.Equal(expected, Enumerable.Range(2, 13).Select(c => row.GetCell(c).NumericCellValue));
                row = SavedSheet(dir, "StarTracker", 2).GetRow(1);
                Assert.Equal(new[] { "0x001A", "0xABCD", "0x80000001", "0x000000FF" },
                    new[] { 1, 19, 20, 27 }.Select(c => row.GetCell(c).StringCellValue));
            }
        }
    }
}
