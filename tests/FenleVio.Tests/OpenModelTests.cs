/*
 * Checks that opening a sample model lists its floors by show id, after an extra SQL update
 * reverses that order.
 */
using System.Linq;
using Xunit;

namespace FenleVio.Tests
{
    // 打开模型文件, 读取楼层
    public class OpenModelTests
    {
        [Fact]
        public void SetDataBasePath_ReadsFloorsInShowOrder()
        {
            // With show ids 1 and 2, the update 3 - showid swaps them to 2 and 1.
            TestModel.Open(TestModel.BuildSample("UPDATE floor SET showid = 3 - showid;"));
            var floorArr = CBIMDataInterface.Instance().FloorInfoArr;
            Assert.Equal(new[] { "2~3", "1" }, floorArr.Select(f => f.LCMC).ToArray());
            Assert.Equal(3000, CBIMDataInterface.Instance().GetFloorCG(1));
            Assert.Equal(3000, floorArr[0].Ldmbg);
        }
    }
}
