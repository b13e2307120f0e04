/*
 * Runs the camera decoder on hand-built reply frames and checks the decoded strings and the rows
 * written by Save_AKS_CameraUnitDecodeDataToFile. Saving tests work in a TempWorkingDirectory and
 * read the saved AKS_CameraUnit workbook back. Sheet 0 holds the work state, sheet 1 the
 * temperature, sheet 2 the current time and sheet 3 the auxiliary data, with the first saved row
 * at index 1. The last two tests check decoding only and write no file.
 */
using System;
using System.IO;
using System.Linq;
using ALMENEX.DataClass.IxnoNorDevice;
using ALMENEX.DataClass.SaveDatatoFiles;
using NPOI.SS.UserModel;
using Xunit;

namespace ALMENEX.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, so these tests do not overlap with
    /// other tests in the WorkingDirectory collection.
    /// </summary>
    [Collection("WorkingDirectory")]
    public class AKSCameraUnitTests
    {
        private static IRow SavedRow(TempWorkingDirectory dir, int sheet) =>
            dir.ReadSaved("AKS_CameraUnit").GetSheetAt(sheet).GetRow(1);

        [Fact]
        public void WorkStateReplyIsDecodedAndSaved()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new Save_AKS_CameraUnitDecodeDataToFile();
                var data = new AKS_CameraUnitData();
                // 校验码 = 字节 2..7 异或 = 0xBF
                data.Calculate_Camera_Workstate(Convert.FromHexString("EB909001F41008C2BF"));
                save.SaveWorkStateToFile(data);

                // The check code is shown as lowercase hex followed by -正确 when it matches.
                Assert.Equal("0xbf-正确", data.CheckCode_GetWorkState);
                IRow row = SavedRow(dir, 0);
                Assert.Equal(new double[] { 500, 16 }, new[] { 1, 2 }.Select(c => row.GetCell(c).NumericCellValue));
                Assert.Equal(new[] { "单拍模式(0x08)", "彩色(0xC2)" }, new[] { 3, 4 }.Select(c => row.GetCell(c).StringCellValue));
            }
        }

        [Fact]
        public void TemperatureTimeAndAuxiliaryRepliesGoToTheirOwnSheets()
        {
            using (var dir = new TempWorkingDirectory())
            {
                var save = new Save_AKS_CameraUnitDecodeDataToFile();
                var data = new AKS_CameraUnitData();
                data.Calculate_Camera_Temperature(Convert.FromHexString("EB9091FFF6001981"));
                save.SaveTemperatureDataToFile(data);
                data.Calculate_Camera_CurrentTime(Convert.FromHexString("EB9092180501" + "0D140501F467"));
                save.SaveCurrentTimeToFile(data);
                byte[] aux = new byte[195];
                // 0x93 XOR 0xAB is 0x38, the value placed in checksum byte 194, and the assertion
                // below expects it to be marked correct.
                aux[2] = 0x93; aux[3] = 0xAB; aux[194] = 0x38;
                data.Calculate_Camera_InjectAuxiliaryData(aux);
                save.SaveAuxiliaryDataToFile(data);

                Assert.Equal(new[] { "0x81-正确", "0x67-正确", "0x38-正确" },
                    new[] { data.CheckCode_GetTemperature, data.CheckCode_GetCurrentTime, data.CheckCode_GetInjectAuxiliaryData });
                IRow row = SavedRow(dir, 1);
                Assert.Equal(new[] { -10.0, 25.0 }, new[] { 1, 2 }.Select(c => row.GetCell(c).NumericCellValue));
                Assert.Equal("2024年5月1日13时20分5秒500毫秒", SavedRow(dir, 2).GetCell(1).StringCellValue);
                // The saved text starts at byte index 3 and covers 191 bytes (AB plus 190 zeros),
                // ending just before the checksum byte.
                Assert.Equal("HEX:AB," + string.Concat(Enumerable.Repeat("00,", 190)), SavedRow(dir, 3).GetCell(1).StringCellValue);
            }
        }

        [Fact]
        public void InvalidModeChannelAndWrongChecksumAreMarked()
        {
            var data = new AKS_CameraUnitData();
            // 字节 2..7 异或为 0x7E，帧里是 0x00
            data.Calculate_Camera_Workstate(Convert.FromHexString("EB909001F4100B0000"));
            // The unknown mode value keeps its hex in the text, while the invalid channel is shown
            // without one.
            Assert.Equal(new[] { "无效(0B)", "无效", "0x00-错误" },
                new[] { data.ImageMode_GetWorkState, data.ChannelNumber_GetWorkState, data.CheckCode_GetWorkState });
        }

        [Fact]
        public void UnknownResponseCodeIsInvalidContent()
        {
            var response = new CommandResponseContent();
            // A response byte with no known meaning gives the fixed invalid-content text rather
            // than throwing.
            response.CommandResponseByte = 0x04;
            Assert.Equal("无效响应内容", response.CommandResonse);
        }
    }
}
