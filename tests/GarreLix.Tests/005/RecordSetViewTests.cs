using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using Xunit;

namespace GarreLix.Tests
{
   public class RecordSetViewTests
   {
      private class Row : RecordItemBase
      {
	 public string Text;
	 public override string DisplayName { get { return Text; } }
      }

      private class Rows : RecordPage<Row>
      {
      }

      // The page and item kinds are the only parts a relation view gives; the paging is the base's.
      private class RowView : RecordSetView<Rows, Row>
      {
	 protected override Rows CreatePage(int index) { return new Rows { Index = index }; }
	 protected override Row CreateItem(object record, Rows page) { return new Row { Text = (string)record }; }
	 protected override void AddItem(Rows page, Row item) { page.Items.Add(item); }
	 protected override IList<Row> ItemsOf(Rows page) { return page.Items; }
      }

      [Fact]
      public void PagesTheRecordsAndMovesItsWindowOverThem()
      {
	 RowView view = new RowView { ItemsPerPage = 10, PageWindow = 2, PrefetchCount = 1 };
	 view.Source = Enumerable.Range(0, 23).Select(i => "r" + i).ToList();
	 view.Reload();
	 Assert.Equal(3, view.PageCount);
	 Assert.Equal(23, view.ItemCount);

	 IPageSource[] window = view.GetWindowPages();
	 Assert.Equal(new[] { 0, 1 }, window.Cast<Rows>().Select(p => p.Index));
	 Assert.Equal("r10", ((Rows)window[1]).Items[0].Text);
	 Assert.True(view.CanUndo);
	 Assert.False(view.CanRedo);

	 bool loaded;
	 // Only one page is left, so the window moves by one, onto the three last records.
	 Assert.Equal(1, view.ShiftWindowLocked(2, out loaded));
	 Assert.True(loaded);
	 Assert.Equal(new[] { "r20", "r21", "r22" }, view.WindowPages.Single().Items.Select(r => r.Text));
	 Assert.False(view.CanUndo);
	 Assert.True(view.CanRedo);

	 // Back by more than there is: the window stops at the first page and keeps PageWindow pages.
	 Assert.Equal(-2, view.ShiftWindowLocked(-5, out loaded));
	 Assert.Equal(new[] { 0, 1 }, view.WindowPages.Select(p => p.Index));
	 Assert.Equal(Enumerable.Range(0, 23).Select(i => "r" + i), view.GetDocuments().Select(d => d.DisplayName));
      }
   }
}
