using System.Collections.Specialized;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   public class PageHostTests
   {
      [Fact]
      public void KeepsTheItemsItsViewsNotifyItOf()
      {
	 PageHost page = new PageHost();
	 object first = new object(), second = new object();
	 page.UpdateItem(first, true, false);
	 page.ApplyChange(second, true, false);
	 page.AddItem(first, true, false);
	 Assert.Equal(new[] { first, second }, page.Items);

	 NotifyCollectionChangedAction? change = null;
	 page.Items.CollectionChanged += (s, e) => change = e.Action;
	 page.NotifyChange(second, false, true);
	 Assert.Equal(NotifyCollectionChangedAction.Replace, change);

	 page.SelectItem(second);
	 page.ensureItemAtPage(second, false, true);
	 Assert.Equal(new[] { first }, page.Items);
	 Assert.Null(page.SelectedItem);
      }
   }
}
