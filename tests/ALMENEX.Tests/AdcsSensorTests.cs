/*
 * Drives each ADCS sensor decoder (gyroscope, magnetometer, sun sensor, GPS) with a hand-built
 * reply, as the views do. It then saves the result through the matching save class inside a
 * temporary working directory and reads the saved workbook back to check the scaled or formatted
 * values. The save reads the properties the decode call filled, so it runs after the decode. Two
 * tests skip saving and check only the decoded text for codes outside the usual ones.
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
    // 陀螺、磁强计、太敏和 GPS：像视图那样先解析应答数据再保存，读回写入的那一行
    [Collection("WorkingDirectory")]
    public class AdcsSensorTests
    {
        /// <summary>
        /// A test's single save is expected in row 1 of the first sheet; ReadSaved fails unless
        /// exactly one workbook exists in the folder.
        /// </summary>
        private static IRow SavedRow(TempWorkingDirectory dir, string folder) =>
            dir.ReadSaved(folder).GetSheetAt(0).GetRow(1);

        /// <summary>
        /// Each listed cell must exist and hold a number, or the read throws; Texts below does the
        /// same for string cells.
        /// </summary>
        private static double[] Numbers(IRow row, params int[] cells) => cells.Select(c => row.GetCell(c).NumericCellValue).ToArray();

        private static string[] Texts(IRow row, params int[] cells) => cells.Select(c => row.GetCell(c).StringCellValue).ToArray();

        [Fact]
        public void GyroscopeTelemetryIsScaledAndSaved()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveGyroDecodeDataToFile();
                var data = new GyroscopeData();
                // 有符号大端 32 位 × 0.00625 / 65536
                data.Calculate_Gyroscope_Telemetry(Convert.FromHexString("00010000FFFF000000080000"));
                save.SaveGyroTelemetryToFile(data);
                Assert.Equal(new[] { 0.00625, -0.00625, 0.05 }, Numbers(SavedRow(dir, "Gyroscope"), 1, 2, 3));
            }
        }

        [Fact]
        public void MagnetometerTelemetryIsScaledAndSaved()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveMagnetometerDecodeDataToFile();
                var data = new MagnetometerData();
                // 有符号大端 16 位 × 100 / 15
                data.Calculate_Magnetometer_Telemetry(Convert.FromHexString("FFF100030096"));
                save.SaveMagnetometerTelemetryToFile(data);
                Assert.Equal(new[] { -100.0, 20.0, 1000.0 }, Numbers(SavedRow(dir, "Magnetometer"), 1, 2, 3));
            }
        }

        [Fact]
        public void SunSensorTelemetryIsDecodedAndSaved()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveSunSensorDecodeDataToFile();
                var data = new SunSensorData();
                // Two little-endian floats, 0x3FC00000 = 1.5 and 0xBE800000 = -0.25, then the code
                // byte 0x11; all three are saved as text, the floats with eight decimals.
                data.Calculate_Sun_Sensor_Telemetry(Convert.FromHexString("0000C03F000080BE11"));
                save.SaveSunsensorTelemetryToFile(data);
                Assert.Equal(new[] { "1.50000000", "-0.25000000", "地球反光进入视场" }, Texts(SavedRow(dir, "Sunsensor"), 1, 2, 3));
            }
        }

        [Fact]
        public void SunSensorUnknownErrorCodeShowsDefaultText()
        {
            var data = new SunSensorData();
            // 0x13 is not among the codes the decoder names, so the expected text is the one it
            // falls back to.
            data.Calculate_Sun_Sensor_Telemetry(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 0x13 });
            Assert.Equal("产品内", data.ErrorCode);
        }

        [Fact]
        public void GpsTelemetryIsDecodedAndSaved()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveGPSDecodeDataToFile();
                var data = new GPSData();
                // 双精度、单精度按小端读；字节 78 的低两位是定位来源，第 2、3 位是测速来源
                data.Calculate_GPS_Telemetry(Convert.FromHexString("01082A" + "000000000000F83F" + "09012C" +
                    "00000000000000C0" + "0000000000000000" + "000000000000D03F" +
                    "0000000000000000" + "0000000000000000" + "0000000000001040" +
                    "0000003F" + "00000000" + "00000000" + "000080BF" + "06"));
                // Traced offsets: byte 0 is the flag, bytes 1-2 are 0x082A = 2090, then a double
                // 1.5, then 9 and 0x012C = 300, six doubles from byte 14, four floats from byte
                // 62, and byte 78 = 0x06, whose low bits 10 give 联合定位 and bits 2-3 = 01 give
                // BDS测速.
                save.SaveTelemetryDataToFile(data);
                IRow row = SavedRow(dir, "GPS");
                // The two source texts sit in columns 12 and 13, between the doubles (3 and 6-11)
                // and the floats (14-17).
                Assert.Equal(new double[] { 2090, 9, 300 }, Numbers(row, 2, 4, 5));
                Assert.Equal(new[] { "有效0x01", "1.50000000", "-2.00000000", "0.25000000", "4.00000000",
                    "联合定位", "BDS测速", "0.50000000", "-1.00000000" }, Texts(row, 1, 3, 6, 8, 11, 12, 13, 14, 17));
            }
        }

        [Fact]
        public void GpsOtherFlagAndInvalidSolutionStates()
        {
            byte[] p = new byte[79];
            p[0] = 5;
            // 0xFF puts 3 in both two-bit fields, which decodes as invalid for position and
            // velocity alike; byte 0 = 5 falls under 其它 with its hex value appended.
            p[78] = 0xFF;
            var data = new GPSData();
            data.Calculate_GPS_Telemetry(p);
            Assert.Equal(new[] { "其它0x05", "定位结果无效", "测速结果无效" },
                new[] { data.TimeValidFlag, data.AnalysisStatePosition, data.AnalysisStateVelocity });
        }
    }
}
