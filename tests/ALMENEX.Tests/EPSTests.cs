/*
 * Feeds EPSData each kind of EPS reply and saves every result to its own sheet of one EPS
 * workbook. It then reads row 1 of each sheet back. The one data object is reused, so each
 * Calculate call must run before the save that writes its fields. Two theories check the
 * control-owner text, and how ProtocalSelect changes the 5V bus scaling, without saving.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    [Collection("WorkingDirectory")]
    public class EPSTests
    {
        [Fact]
        public void RepliesDecodeAndSaveToTheirSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveEPSDecodeDataToFile();
                var eps = new EPSData { RunTime = "1天2时3分4秒" };
                save.SaveEPSRunTimeToFile(eps);
                var power = new byte[84];
                power[0] = 0x40; power[2] = 0xFC; power[3] = 0x18;   // 5V_1: 16384, -1000
                power[44] = 0x03; power[45] = 0xE8;                   // 5V_4A_1 电流 1000
                power[54] = 0x40; power[82] = 0x19;                   // 12V_1 电压 16384, VBUS 温度 6400
                // Fields are big-endian words: 0x4000 = 16384 gives 3.752448 in column 1, 0xFC18 =
                // -1000 gives -74.994 in column 2, 1000 gives 144.6759 in column 23, and 0x1900 =
                // 6400 gives 25.0 in column 42.
                eps.Calculate_AllChannel_Info(power);
                save.SaveEPSAllChannelToFile(eps);
                // Voltage 16384 gives 2.501632 and current 1000 gives 312.5; 0xFF00 read signed is
                // -256, which over 256 gives -1.0; column 1 reads 0.
                eps.Calculate_Battery_Info(new byte[] { 0x40, 0x00, 0x03, 0xE8, 0xFF, 0x00 });
                save.SaveEPSBatteryInfoToFile(eps);
                eps.Calculate_ONChip_Info(new byte[] { 0x03, 0x20, 0x03, 0x20 });
                save.SaveEPSOnChipToFile(eps);
                // The 14 switch columns follow the bits of 0xA014 from bit 15 down, 1010 0000 0001
                // 01, so columns 1, 3, 12 and 14 are true.
                eps.Calculate_Power_Switch_Info(new byte[] { 0xA0, 0x14 });
                save.SaveEPSPowerSwitchStateToFile(eps);
                eps.Calculate_Solar_Panels_Info(new byte[] { 0x40, 0x00, 0x03, 0xE8, 0x19, 0x00, 0, 0, 0, 0, 0, 0 });
                save.SaveEPSSolarPanalToFile(eps);
                // This reply is little-endian: 0x0190 = 400 and 0xFFF0 = -16, each divided by 16,
                // give 25.0 and -1.0.
                eps.Calculate_Temp_Measure_Info(new byte[] { 0x90, 0x01, 0xF0, 0xFF });
                save.SaveEPSMeasureTempToFile(eps);
                // 0x0102 is 258, and 0xFFFF stays unsigned as 65535.
                eps.Calculate_Receive_Command_Number(new byte[] { 0x01, 0x02, 0xFF, 0xFF });
                save.SaveEPSReceiveCommandNumberToFile(eps);
                eps.Calculate_Current_Control_State(new byte[] { 0x0F, 0x0F });
                save.SaveEPSCurrentControlStateToFile(eps);
                // Two 8-byte groups fill five columns each: 16384, 1000 and 0x1900 give 10.006528,
                // 312.5 and 25.0, and bytes 6-7 become 限流(01) and 0x0A; the second group's zero
                // voltage lands in column 6 and its bytes 14-15 in columns 9 and 10.
                eps.Calculate_BCRS_Info(new byte[] { 0x40, 0x00, 0x03, 0xE8, 0x19, 0x00, 0x01, 0x0A, 0, 0, 0, 0, 0, 0, 0x05, 0xFF });
                save.SaveBCRsInfoToFile(eps);

                IWorkbook wb = dir.ReadSaved("EPS");
                ICell C(string sheet, int col) => wb.GetSheet(sheet).GetRow(1).GetCell(col);
                double N(string sheet, int col) => C(sheet, col).NumericCellValue;
                Assert.Equal("1天2时3分4秒", C("运行时间", 1).StringCellValue);
                Assert.Equal(3.752448, N("电源通道", 1), 6);
                Assert.Equal(-74.994, N("电源通道", 2), 3);
                Assert.Equal(144.6759, N("电源通道", 23), 4);
                Assert.Equal(7.504896, N("电源通道", 28), 6);
                Assert.Equal(25.0, N("电源通道", 42), 6);
                Assert.Equal(new[] { 0, 2.501632, 312.5, -1.0 }, Enumerable.Range(1, 4).Select(c => System.Math.Round(N("电池组", c), 6)));
                Assert.Equal(917.2, N("片内信息", 1), 6);
                Assert.Equal(18.3784, N("片内信息", 2), 4);
                Assert.Equal(new[] { true, false, true, false, false, false, false, false, false, false, false, true, false, true },
                    Enumerable.Range(1, 14).Select(c => C("电源开关", c).BooleanCellValue));
                Assert.Equal(12.693531, N("帆板组信息", 1), 6);
                Assert.Equal(156.25, N("帆板组信息", 2), 6);
                Assert.Equal(25.0, N("帆板组信息", 3), 6);
                Assert.Equal(25.0, N("测温节点", 1), 6);
                Assert.Equal(-1.0, N("测温节点", 2), 6);
                Assert.Equal(258, N("接收到的指令数", 1));
                Assert.Equal(65535, N("接收到的指令数", 2));
                Assert.Equal("OBC,0xF0F", C("当前的控制主机", 1).StringCellValue);
                Assert.Equal(10.006528, N("BCRs信息", 1), 6);
                Assert.Equal(312.5, N("BCRs信息", 2), 6);
                Assert.Equal(25.0, N("BCRs信息", 3), 6);
                Assert.Equal(new[] { "限流(01)", "0x0A" }, new[] { C("BCRs信息", 4).StringCellValue, C("BCRs信息", 5).StringCellValue });
                Assert.Equal(0, N("BCRs信息", 6));
                Assert.Equal(new[] { "无效(05)", "0xFF" }, new[] { C("BCRs信息", 9).StringCellValue, C("BCRs信息", 10).StringCellValue });
            }
        }

        /// <summary>
        /// The big-endian word is printed with at least two hex digits, so 0x0F0F shows as 0xF0F
        /// and 0 as 0x00; 0x0F0F, 0xF0F0 and 0x5555 name OBC, PLA and EPS.
        /// </summary>
        [Theory]
        [InlineData(0xF0, 0xF0, "PLA,0xF0F0")]
        [InlineData(0x55, 0x55, "EPS,0x5555")]
        [InlineData(0x00, 0x00, "无效,0x00")]
        public void ControlStateOtherThanTheThreeOwnersIsInvalid(byte high, byte low, string expected)
        {
            var eps = new EPSData();
            eps.Calculate_Current_Control_State(new[] { high, low });
            Assert.Equal(expected, eps.Current_Conrol_State);
        }

        [Theory]
        [InlineData(0, 6.610690048, 100.0, 4.980629504, 11.3)]
        [InlineData(1, 10.119168, 28.125, 9.9692544, 10.0)]
        public void BusChannelScalingFollowsProtocol(int protocol, double v1, double i1, double v2, double i2)
        {
            var eps = new EPSData { ProtocalSelect = protocol };
            // The same raw words, 16384 for each voltage and 270 and 113 for the currents, scale
            // differently depending on ProtocalSelect.
            eps.Calculate_5VBUSChannel_Info(new byte[] { 0x40, 0x00, 0x01, 0x0E, 0, 0, 0x40, 0x00, 0x00, 0x71, 0, 0 });
            Assert.Equal(v1, eps.Voltage5VBUS1, 6);
            Assert.Equal(i1, eps.Current5VBUS1, 6);
            Assert.Equal(v2, eps.Voltage5VBUS2, 6);
            Assert.Equal(i2, eps.Current5VBUS2, 6);
        }
    }
}
