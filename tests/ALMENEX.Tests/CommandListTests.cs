using ALMENEX.DataClass;
using Xunit;

namespace ALMENEX.Tests
{
    public class CommandListTests
    {
        [Fact]
        public void SubSystemNameFollowsCode()
        {
            Assert.Equal("EPS", CommandList.GetSubSystemName(CommandList.SubSystemCodeEPS));
        }
    }
}
