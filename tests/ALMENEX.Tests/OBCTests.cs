/*
 * Runs each OBC reply through OBCData, saves it to its sheet of the OBC workbook, and checks cell
 * 1 of row 1 on each sheet.
 */
using System.IO;
using System.Linq;
using System.Text;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    [Collection("WorkingDirectory")]
    public class OBCTests
    {
        [Fact]
        public void RepliesDecodeAndSaveToTheirSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveOBCDecodeDataToFile();
                var obc = new OBCData { RunTime = "1天2时3分4秒" };
                save.SaveRunTimeToFile(obc);
                // The year byte 0x18 = 24 appears as 2024; the other bytes appear as plain
                // numbers.
                obc.Calculate_RTC_Time(new byte[] { 0x18, 5, 1, 13, 7, 42 });
                save.SaveRTCTTimeFile(obc);
                // Raw 0x1000 = 4096 is expected to save as 8250.
                obc.Calculate_Power_Info(new byte[] { 0x10, 0x00 });
                save.SavePowerInfoToFile(obc);
                // 0xFF00 is expected to save as -2.0.
                obc.Calculate_Temperature_Info(new byte[] { 0xFF, 0x00 });
                save.SaveTemperatureToFile(obc);
                obc.Calculate_Software_Version_Info(Encoding.ASCII.GetBytes("OBC-SW-V1.02-20200501"));
                save.SaveSoftwareVersionToFile(obc);
                // Big-endian and unsigned: 0xFFFE gives 65534.
                obc.Calculate_Rstart_Number_Info(new byte[] { 0xFF, 0xFE });
                save.SaveRstartNumberToFile(obc);
                obc.Calculate_Solar_Deploy_State_Info(new byte[] { 1, 1 });
                Assert.Equal("W0:展开;W1:展开", obc.SolarDeployState);
                // This call replaces SolarDeployState, so only the {2, 0} result is saved; the {1,
                // 1} text was checked before it.
                obc.Calculate_Solar_Deploy_State_Info(new byte[] { 2, 0 });
                save.SaveSolarDeployStateToFile(obc);

                IWorkbook wb = dir.ReadSaved("OBC");
                ICell C(string sheet) => wb.GetSheet(sheet).GetRow(1).GetCell(1);
                Assert.Equal("1天2时3分4秒", C("运行时间").StringCellValue);
                Assert.Equal("2024年5月1日13时7分42秒", C("RTC时间").StringCellValue);
                Assert.Equal(8250, C("功耗").NumericCellValue, 6);
                Assert.Equal(-2.0, C("温度").NumericCellValue, 6);
                Assert.Equal("OBC-SW-V1.02-20200501", C("软件版本").StringCellValue);
                Assert.Equal(65534, C("重启次数").NumericCellValue);
                Assert.Equal("W0:未展开;W1:无效", C("帆板展开状态").StringCellValue);
            }
        }
    }
}
