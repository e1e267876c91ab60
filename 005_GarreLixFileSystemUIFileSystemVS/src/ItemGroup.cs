using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A page of FileListView16: its items, the items added to it or removed from it before they are saved, and where it stands in the view.
	/// </summary>
	public class ItemGroup : DependencyObject, IPageSource
	{
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ItemGroup), new UIPropertyMetadata(0));

		/// <summary>
		/// The page's place among the view's pages: a new page takes the next value of a counter that
		/// Reset restarts, and the view sets it when it adds the page. Read on the dispatcher thread.
		/// </summary>
		public int PageCount
		{
			get
			{
				DispatcherOperationCallback read = v => (int)GetValue(PageCountProperty);
				return Dispatcher.CheckAccess() ? (int)read(null) : (int)Dispatcher.Invoke(read, new object[1]);
			}
			set { SetValue(PageCountProperty, value); }
		}

		/// <summary>
		/// The view reads the page's place under this name too.
		/// </summary>
		public int Index { get { return PageCount; } }

		public bool IsLoaded { get; set; }

		public FileListView16 Document { get; set; }
		public ObservableCollection<FilterItem> Items { get; set; }
		public ObservableCollection<FilterItem> AddedItems { get; set; }
		public ObservableCollection<FilterItem> RemovedItems { get; set; }
		public ObservableCollection<FilterItem> PendingItems { get; set; }

		public FilterItem FirstItem { get; set; }
		public FilterItem LastItem { get; set; }

		/// <summary>
		/// The records the view keeps for a page whose items are made only when it is shown (AddPage).
		/// </summary>
		public IEnumerable<FileRecord29> ItemSource { get; set; }

		public FileListView16 Owner { get { return Document; } set { Document = value; } }

		/// <summary>
		/// The record the next page's records start after; the loader sets it as LastRecord.
		/// </summary>
		public IFileEntry Back { get; set; }

		public IFileEntry LastRecord { get { return Back; } set { Back = value; } }

		/// <summary>
		/// The view's sort column when the page was made.
		/// </summary>
		public int SortColumn { get; set; }

		public MarkHandler SortOrder { get; set; }

		public enum SortDirection
		{
			Ascending, Descending
		}

		/// <summary>
		/// The direction per column index that the view sets for its sort column.
		/// </summary>
		public SortDirection[] SortDirections = new SortDirection[7];

		private static int instanceCount = 0;

		public ItemGroup()
		{
			Items = new ObservableCollection<FilterItem>();
			PageCount = instanceCount++;
		}

		/// <summary>
		/// The view calls this before it builds its pages anew, so that their numbering starts at 0.
		/// </summary>
		public static void Reset() { instanceCount = 0; }

		public void LoadPages()
		{
			Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			return Items.ToArray();
		}
	}
}
