using System.Collections;
using Vellalor.digiTICKET.Utilities.Collections;
using Xunit;

namespace Utilities.Tests
{
    public class ObservableListTests
    {
        // Through IList, removing an item the list does not hold leaves the list as it was.
        [Fact]
        public void IListRemoveOfAMissingItemLeavesTheList()
        {
            IList list = new ObservableList(new object[] { "a", "b" });
            list.Remove("c");
            Assert.Equal(new object[] { "a", "b" }, list);
        }
    }
}
