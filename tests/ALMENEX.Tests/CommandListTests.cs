/*
 * Checks that CommandList's static lookup and its instance method give the same name for each
 * subsystem code from 0x00 to 0x11.
 */
using System.Linq;
using ALMENEX.DataClass;
using Xunit;

namespace ALMENEX.Tests
{
    public class CommandListTests
    {
        [Fact]
        public void SubSystemNameFollowsCode()
        {
            // 测试序列按代码 0x00-0x11 发送并记录名称；队列行的名称取自节点的实例方法。UXB、MTR 无名称
            string[] expected = { "OBC", "UV", "ADCS", "PPT", "EPS", "PLA", "CAM", "XBAND", "SBAND", "StarTracker",
                "FW_X", "FW_Y", "FW_Z", "FW_SKEW", "XBAND_T", "XBAND_R", "", "" };
            // The cast turns 0-17 into the 18 codes in order, so they line up with expected
            // element by element.
            byte[] codes = Enumerable.Range(0, 18).Select(c => (byte)c).ToArray();
            Assert.Equal(expected, codes.Select(CommandList.GetSubSystemName));
            Assert.Equal(expected, codes.Select(c => new CommandList { SubSystemID = c }.GetSubSystemName()));
        }
    }
}
