/*
 * Sets FWData fields directly and checks that SaveFWDecodeDataToFile writes the work state and the
 * system telemetry to their two sheets. Both land in the FW2 folder, which takes its number from
 * the constructor argument.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    /// <summary>
    /// FWView decodes the replies itself, so only the saving of the values it sets is tested here.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class FWTests
    {
        [Fact]
        public void WorkStateAndSystemDataSaveInTheFlywheelsFolder()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SaveFWDecodeDataToFile(2);
                var fw = new FWData { Workmode = "电流模式1", Current = 10, Momnent = 1.5, Speed = 3000, Temperature = -63.9 };
                save.SaveFWWorkStateToFile(fw);
                // These fields are set after the work-state row is already written, so they only
                // reach the 系统遥测 sheet.
                fw.SerialNum = 0x123456; fw.ProductTime = "2018.5"; fw.StartNum = 258; fw.Worktime = 65536;
                save.SaveFWSystemDataToFile(fw);

                IWorkbook wb = dir.ReadSaved("FW2");
                IRow state = wb.GetSheet("工作状态").GetRow(1), system = wb.GetSheet("系统遥测").GetRow(1);
                Assert.Equal("电流模式1", state.GetCell(1).StringCellValue);
                Assert.Equal(new[] { 10, 1.5, 3000, -63.9 }, Enumerable.Range(2, 4).Select(c => state.GetCell(c).NumericCellValue));
                Assert.Equal(0x123456, system.GetCell(1).NumericCellValue);
                Assert.Equal("2018.5", system.GetCell(2).StringCellValue);
                Assert.Equal(new double[] { 258, 65536 }, new[] { system.GetCell(3).NumericCellValue, system.GetCell(4).NumericCellValue });
            }
        }
    }
}
