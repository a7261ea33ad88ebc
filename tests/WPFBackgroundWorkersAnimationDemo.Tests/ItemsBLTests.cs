/*
 * Checks that ItemsBL.LoadItems returns 49 entries whose Item and Description strings follow a
 * pattern built from each entry's one-based number.
 */
using WPFBackgroundWorkerAnimationDemo;
using Xunit;

namespace WPFBackgroundWorkersAnimationDemo.Tests
{
    public class ItemsBLTests
    {
        [Fact]
        public void LoadItemsReturnsItems1To49WithTheirDescriptions()
        {
            // Waits the full two minutes that LoadItems sleeps.
            var items = new ItemsBL().LoadItems();

            Assert.Equal(49, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                // Position 0 must read "Item 1", so i + 1 gives one-based numbering.
                Assert.Equal("Item " + (i + 1), items[i].Item);
                Assert.Equal("Description for Item " + (i + 1), items[i].Description);
            }
        }
    }
}
