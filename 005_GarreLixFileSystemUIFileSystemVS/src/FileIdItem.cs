using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// A page of BackupPageView: its NodeUpdate rows (Items), the rows added to it (AddedItems, on
	/// page 0 the view's pending rows) and the changed ones (ChangedItems), the records it was read
	/// from (EntryChanges before the sync view is initialized, Entries after) and the keyset bounds
	/// the next page starts after (FirstItem, LastItem, LastRecord).
	/// </summary>
	public class FileIdItem : DependencyObject, IPageSource
	{
		public enum SortDirection : int
		{
			Ascending = 0,
			Descending = 1
		}

		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileIdItem), new UIPropertyMetadata(0));

		private static int instanceCounter = 0;

		/// <summary>
		/// Numbers the pages made afterwards from 0 again.
		/// </summary>
		public static void Reset()
		{
			instanceCounter = 0;
		}

		private ObservableCollection<NodeUpdate> items = null;
		private ObservableCollection<NodeUpdate> addedItems = null;
		private ObservableCollection<NodeUpdate> changedItems = null;
		private readonly NotifyCollectionChangedEventHandler collectionChanged;

		public FileIdItem()
		{
			collectionChanged = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
			Items = new ObservableCollection<NodeUpdate>();
			PageCount = instanceCounter++;
		}

		/// <summary>
		/// The page's index.
		/// </summary>
		public int PageCount
		{
			get
			{
				if (!CheckAccess()) return (int)Dispatcher.Invoke((DispatcherOperationCallback)(v => GetValue(PageCountProperty)), new object[] { null });
				return (int)GetValue(PageCountProperty);
			}
			set { SetValue(PageCountProperty, value); }
		}

		public bool IsLoaded { get; set; }

		/// <summary>
		/// The column the page is sorted on (the index of the view's sort node, 0 to 8), with the
		/// direction of each column.
		/// </summary>
		public int RootIndex { get; set; }

		public SortDirection[] SortDirections = new SortDirection[9];

		/// <summary>
		/// Told of every row that comes onto the page through AddedItems.
		/// </summary>
		public PasteHandler PasteHandler = null;

		public BackupPageView Owner { get; set; }

		public NodeUpdate FirstItem { get; set; }

		public NodeUpdate LastItem { get; set; }

		public ItemInfo LastRecord { get; set; }

		public IEnumerable<EntryChangeArgs> EntryChanges { get; set; }

		public IEnumerable<Data.FileSystemVShellDB.ItemEntry> Entries { get; set; }

		public ObservableCollection<NodeUpdate> Items
		{
			get { return items; }
			set { items = value; }
		}

		/// <summary>
		/// Rows added to the page; each one that is not on the page yet is listed in Items too.
		/// </summary>
		public ObservableCollection<NodeUpdate> AddedItems
		{
			get { return addedItems; }
			set { SetCollection(ref addedItems, value); }
		}

		public ObservableCollection<NodeUpdate> ChangedItems
		{
			get { return changedItems; }
			set { changedItems = value; }
		}

		private void SetCollection(ref ObservableCollection<NodeUpdate> field, ObservableCollection<NodeUpdate> value)
		{
			if (field == value) return;
			if (field != null) field.CollectionChanged -= collectionChanged;
			field = value;
			if (field != null) field.CollectionChanged += collectionChanged;
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.NewItems == null || items == null) return;
			foreach (NodeUpdate item in e.NewItems)
			{
				if (item.IsDeleted || items.Contains(item)) continue;
				items.Add(item);
				if (PasteHandler != null) PasteHandler(this, item);
			}
		}

		public void LoadPages()
		{
			if (items != null) items.Clear();
		}

		/// <summary>
		/// A snapshot of the page's rows.
		/// </summary>
		public IDocumentEntity[] GetPages()
		{
			return items == null ? new IDocumentEntity[0] : items.ToArray();
		}
	}
}
