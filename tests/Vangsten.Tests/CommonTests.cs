/*
 * Checks how ScrollViewHandler snaps on a fake strip view that implements IScrollView.
 */
using Global;
using Global.Contracts;
using Xunit;

namespace Vangsten.Tests
{
    public class CommonTests
    {
        // four items of 100 px side by side; item 1 is shown at scroll 0
        class Strip : IScrollView
        {
            public int ChildCount => 4;
            public int TotalWidth => 400;
            public int ScrollX { get; set; }
            public int CurrentItem { get; set; }
        }

        [Fact]
        public void ScrollSnapsToTheNearestItem()
        {
            var strip = new Strip();
            var handler = new ScrollViewHandler(strip);
            handler.Center(0);
            Assert.Equal((1, 0), (strip.CurrentItem, strip.ScrollX));
            // Center snaps to the nearest multiple of 100: 160 is 40 from 200 but 60 from 100, so
            // it lands on 200, which is item 1 + 200/100 = 3. A value of 200 is already on an edge
            // and stays.
            handler.Center(160);
            Assert.Equal((3, 200), (strip.CurrentItem, strip.ScrollX));
            handler.Center(200);
            Assert.Equal((3, 200), (strip.CurrentItem, strip.ScrollX));
        }
    }
}
