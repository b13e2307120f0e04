/*
 * Decodes three magnetorquer replies with one MTRData and saves each to its own sheet of the MTR
 * workbook. It reads row 1 back, rounded to six places.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    [Collection("WorkingDirectory")]
    public class MTRTests
    {
        [Fact]
        public void RepliesDecodeAndSaveToTheirSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveMTRDecodeDataToFile();
                var mtr = new MTRData();
                // Unsigned big-endian words divided by 10: 0x012C = 300 gives 30, and 0xFFFF gives
                // 6553.5.
                mtr.Calculate_Current_Telemetry_Date(new byte[] { 0x01, 0x2C, 0xFF, 0xFF, 0, 0 });
                save.SaveCurrentTelemetryDateToFile(mtr);
                // These are signed: 0xFF9C = -100 gives -10, and 0x8000 = -32768 gives -3276.8.
                mtr.Calculate_Magnetic_Torque_Telemetry_Date(new byte[] { 0xFF, 0x9C, 0x00, 0x64, 0x80, 0x00 });
                save.SaveMagneticTelemetryDateToFile(mtr);
                // Scaling varies by field: 0x0CE4 and 0x1388 stay 3300 and 5000 and 0x0064 gives
                // 10, but 0xFFF6 at bytes 14-15 stays -10 and 0x0100 is 256.
                mtr.Calculate_All_Parameter_Telemetry_Date(new byte[] { 0x0C, 0xE4, 0x13, 0x88, 0x00, 0x64, 0xFF, 0xFF,
                    0xFF, 0x9C, 0x00, 0x64, 0, 0, 0xFF, 0xF6, 0x00, 0x19, 0, 0, 0x01, 0x00 });
                save.SaveAllParameterTelemetryDateToFile(mtr);

                IWorkbook wb = dir.ReadSaved("MTR");
                double[] Row(string sheet, int cols) =>
                    Enumerable.Range(1, cols).Select(c => System.Math.Round(wb.GetSheet(sheet).GetRow(1).GetCell(c).NumericCellValue, 6)).ToArray();
                Assert.Equal(new[] { 30, 6553.5, 0 }, Row("电流遥测", 3));
                Assert.Equal(new[] { -10, 10, -3276.8 }, Row("磁矩遥测", 3));
                Assert.Equal(new double[] { 3300, 5000, 10, 6553.5, -10, 10, 0, -10, 25, 0, 256 }, Row("各参数遥测", 11));
            }
        }
    }
}
