/*
 * Fills PLAData fields directly and checks that each PLA save method writes them to row 1 of its
 * sheet in the PLA workbook.
 */
using System.IO;
using System.Linq;
using ALMENEX.DataClass;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    /// <summary>
    /// PLAView decodes the replies itself, so only the saving of the values it sets is tested here.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class PLATests
    {
        [Fact]
        public void RepliesSaveToTheirSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new SavePLADecodeDataToFile();
                var pla = new PLAData { RunTime = "1天2时3分4秒", SystemTime = "20年5月1日13时7分42秒", ReceiveComandNumber = 258,
                    SoftwareVersion = "0123", RemainSizeNandflash = 1000, RemainSizeTFCard = 2000 };
                save.SavePLARunTimeToFile(pla);
                save.SavePLASystemTimeToFile(pla);
                save.SavePLAReceiveCommandToFile(pla);
                save.SavePLASoftwareVersionToFile(pla);
                // This one call writes both sizes, Nandflash in column 1 and TF card in column 2
                // of the same sheet.
                save.SavePLARemainSizeToFile(pla);

                IWorkbook wb = dir.ReadSaved("PLA");
                ICell C(string sheet, int col = 1) => wb.GetSheet(sheet).GetRow(1).GetCell(col);
                Assert.Equal("1天2时3分4秒", C("运行时间").StringCellValue);
                Assert.Equal("20年5月1日13时7分42秒", C("系统时间").StringCellValue);
                // The command count is read back as a numeric cell, not text.
                Assert.Equal(258, C("接收到的指令数").NumericCellValue);
                Assert.Equal("0123", C("软件版本").StringCellValue);
                Assert.Equal(1000, C("存储空间剩余大小").NumericCellValue);
                Assert.Equal(2000, C("存储空间剩余大小", 2).NumericCellValue);
            }
        }
    }
}
