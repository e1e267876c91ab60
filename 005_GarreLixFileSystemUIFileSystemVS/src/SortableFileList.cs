/*
 * Holds a list of file entries in items and builds one or two filtered, sorted copies of it on
 * demand for a WPF view. Sort reads SortColumn and a per-column direction, filters items by their
 * marked and flagged flags, orders them by one entry property, and installs the result through
 * SetCollection. SetCollection subscribes OnCollectionChanged to each distinct collection. When a
 * sorted copy is a separate instance, additions and removals made to it are mirrored back into
 * items, while changes to items itself call the entries' OnAdded and OnRemoved hooks. Each
 * instance takes its PageCount from a static counter that Reset sets back to zero.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Threading;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using System.IO;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SortableFileList:DependencyObject, IPageSource
	{
		/// <summary>
		/// Shared by all instances: each constructor stores the current value in PageCount and then
		/// increments it, so the first instance after Reset gets 0, the next 1, and so on.
		/// </summary>
		static int instanceCounter = 0;

		/// <summary>
		/// Raised by OnCollectionChanged when an entry added to a separate sorted copy has been
		/// appended to items.
		/// </summary>
		public WindowResizedHandler ItemAdded = null;

		#region Properties
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register(
			 "PageCount",
			 typeof(Int32),
			 typeof(SortableFileList),
			 new UIPropertyMetadata(
				 0)
			 );
		
		public Int32 PageCount
		{
			get
			{
				// A DependencyObject may only be read on its dispatcher's thread, so calls from
				// other threads are marshalled there with Dispatcher.Invoke.
				DispatcherOperationCallback c =
					new DispatcherOperationCallback(
						delegate { return (Int32)this.GetValue(PageCountProperty); });
				if (!Dispatcher.CheckAccess()) return (Int32)(Dispatcher.Invoke(c, null));
				return (Int32)c(null);
			}
			set { this.SetValue(PageCountProperty, value); }
		}

		/// <summary>
		/// One-based form of PageCount: PageCount 0 displays "1". Assignments are ignored.
		/// </summary>
		public String DisplayIndex { get { return (PageCount + 1).ToString(); } set { } }

		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register(
			"Title",
			typeof(String),
			typeof(SortableFileList),
			new UIPropertyMetadata(
				null)
			);

		public String Title
		{
			get { return (String)this.GetValue(TitleProperty); }
			set { this.SetValue(TitleProperty, value); }
		}

		private bool isLoaded = false;

		public bool IsLoaded
		{
			get { return isLoaded; }
			set { isLoaded = value; }
		}

		private FileListView owner = null;

		public FileListView Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		public FileEntry4 SelectedItem = null;

		/// <summary>
		/// -1 means no column; Sort then makes the sorted view the items collection itself.
		/// </summary>
		public int SortColumn = -1;

		public enum SortDirection
		{
			Ascending = 0,//ASC
			Descending = 1,//DESC
		}

		/// <summary>
		/// Both arrays are indexed by SortColumn, so any column other than -1 must be below 30.
		/// Entries default to Ascending (0). sortDirections holds the direction the next toggling
		/// Sort will use, and PendingSortDirections holds the direction the last toggling Sort
		/// used.
		/// </summary>
		private SortDirection[] sortDirections = new SortDirection[30];
		public SortDirection[] PendingSortDirections = new SortDirection[30];

		public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord> Records = null;
		public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Storage = null;

		private ObservableCollection<FileEntry4> items = null;
		public ObservableCollection<FileEntry4> Items
		{
			get { return items; }
			set { SetCollection(ref items, value); }
		}

		private ObservableCollection<FileEntry4> sortedItems = null;
		public ObservableCollection<FileEntry4> SortedItems
		{
			get { return sortedItems; }
			set { SetCollection(ref sortedItems, value); }
		}

		private ObservableCollection<FileEntry4> sortedItemsSecondary = null;
		public ObservableCollection<FileEntry4> SortedItemsSecondary
		{
			get { return sortedItemsSecondary; }
			set { SetCollection(ref sortedItemsSecondary, value); }
		}

		/// <summary>
		/// Moves collectionChangedHandler from the old collection to the new one, unless another of the
		/// three lists still holds the old one. This keeps each
		/// collection subscribed at most once, and assigning the same instance again changes
		/// nothing.
		/// </summary>
		void SetCollection(ref ObservableCollection<FileEntry4> current, ObservableCollection<FileEntry4> value)
		{
			bool changed = current != value;

			// The sum counts how many of the three fields refer to the old instance, including the
			// field passed by ref. Example: if sortedItems is items and SortedItems gets a new
			// list, the sum is 2, so items keeps its handler.
			if (current != null && changed && (current == items ? 1 : 0) + (current == sortedItems ? 1 : 0) + (current == sortedItemsSecondary ? 1 : 0) == 1)
				current.CollectionChanged -= collectionChangedHandler;
			if (changed)
			{
				current = value;
				if (current != null)
					current.CollectionChanged += collectionChangedHandler;
			}
		}

		NotifyCollectionChangedEventHandler collectionChangedHandler;

		#endregion

		#region Constructors
		public SortableFileList()
		{
			// Must be created before Items is assigned: SetCollection subscribes this delegate,
			// and subscribing a null delegate would leave items without change notifications.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);

			Items = new ObservableCollection<FileEntry4>();
			PageCount = instanceCounter++;
		}
		#endregion

		#region Statics
		public static void Reset()
		{
			instanceCounter = 0;
		}
		#endregion

		#region Method
		void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// When each sorted view is the same instance as items (no column chosen; the secondary
			// one may be unset), nothing is mirrored.
			bool isSeparate = items != sortedItems || (sortedItemsSecondary != null && items != sortedItemsSecondary);
			bool fromItems = sender == items;

			if (e.NewItems != null)
			{
				foreach (Object item in e.NewItems)
				{
					FileEntry4 entry = (FileEntry4)item;

					// Adding to items raises this handler again with sender == items, which calls
					// entry.OnAdded. For an entry added to a sorted copy, OnAdded therefore runs
					// before ItemAdded.
					if (isSeparate && !fromItems)
					{
						items.Add(entry);
						if (ItemAdded != null)
							ItemAdded(this, entry);
					}
					if (fromItems)
						entry.OnAdded();
				}
			}

			if (e.OldItems != null)
			{
				foreach (Object item in e.OldItems)
				{
					FileEntry4 entry = (FileEntry4)item;

					if (isSeparate && !fromItems)
						items.Remove(entry);
					if (fromItems)
						entry.OnRemoved();
				}
			}
		}
		/// <summary>
		/// Determines if to include in the display
		/// </summary>
		/// <param name="state">The state id of the view element</param>
		/// <returns>True if to include the view element, false otherwise</returns>
		public bool IsValidState(int state)
		{
			// Every state passes except 0x08.
			return (state != 0x08);
		}

		public ObservableCollection<FileEntry4> Sort(bool toggle)
		{
			return Sort(toggle, false);
		}

		public ObservableCollection<FileEntry4> Sort(bool toggle, bool isSecondary)
		{
			IEnumerable<FileEntry4> sorted = null;

			if (SortColumn == -1)
			{
				// The view aliases items. Assigning null through the property first unsubscribes
				// the old separate copy. The field is then set directly, so items is not
				// subscribed twice. Sort returns null in this case.
				if (isSecondary == false)
					{ if (sortedItems != items) SortedItems = null; sortedItems = items; }
				else
					{ if (sortedItemsSecondary != items) SortedItemsSecondary = null; sortedItemsSecondary = items; }
			}
			else
			{
				// With toggle, the column's next direction is used. Without it, the direction of
				// the last toggle is repeated. Example for column 1: the first toggle sorts
				// Ascending, stores Ascending as pending, and flips the next direction to
				// Descending. A later Sort(false) sorts Ascending again.
				SortableFileList.SortDirection direction = (toggle == true) ? sortDirections[SortColumn] : PendingSortDirections[SortColumn];

				switch (SortColumn)
				{
					// The primary view keeps entries that are marked or flagged. The secondary
					// view keeps unmarked entries, so an entry that is flagged but not marked
					// appears in both.
					case 0:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.TypeName);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.TypeName);
						break;

					case 1:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Name);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Name);
						break;

					case 2:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Date);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Date);
						break;

					case 3:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Path);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Path);
						break;

					case 4:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Duration);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Duration);
						break;

					case 5:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Count);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Count);
						break;

					case 6:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Owner);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Owner);
						break;

					case 7:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Size);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Size);
						break;
					case 9:
						if (direction == SortableFileList.SortDirection.Ascending)
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderBy(d => d.Extension);
						else
							sorted = items.Where(d => isSecondary == true ? d.IsMarked == false : (d.IsMarked == true || d.IsFlagged == true)).OrderByDescending(d => d.Extension);
						break;
					// Column 8 and any other unlisted column are handled like SortColumn -1: the
					// view aliases items and null is returned.
					default:
						if (isSecondary == false)
							{ if (sortedItems != items) SortedItems = null; sortedItems = items; }
						else
							{ if (sortedItemsSecondary != items) SortedItemsSecondary = null; sortedItemsSecondary = items; }
						break;
				}
			}

			// Runs even when the column fell to the default case, so its direction still flips.
			if (toggle && SortColumn != -1)
			{
				PendingSortDirections[SortColumn] = sortDirections[SortColumn];

				if (sortDirections[SortColumn] == SortableFileList.SortDirection.Ascending)
					sortDirections[SortColumn] = SortableFileList.SortDirection.Descending;
				else
					sortDirections[SortColumn] = SortableFileList.SortDirection.Ascending;
			}

			if (sorted != null)
			{
				if (isSecondary == false)
				{
					// Clearing the aliased field directly lets SetCollection see null, so items is
					// not unsubscribed. The new copy is a snapshot: later changes to items do not
					// reach it, although changes made to it flow back into items.
					if (sortedItems == items) sortedItems = null;
					SortedItems = new ObservableCollection<FileEntry4>(sorted.ToList());
					return sortedItems;
				}
				else
				{
					if (sortedItemsSecondary == items) sortedItemsSecondary = null;
					SortedItemsSecondary = new ObservableCollection<FileEntry4>(sorted.ToList());
					return sortedItemsSecondary;
				}
			}
			else
				return null;
		}

		public void RefreshItems()
		{
			// The sorted copies hold the same entry objects, so refreshing items also covers every
			// entry they show.
			foreach (FileEntry4 d in items)
			{
				d.Refresh();
			}
		}

		public void LoadPages()
		{
			// Clearing raises the collection-changed event with no OldItems, so OnRemoved is
			// called here for the cleared entries.
			foreach (FileEntry4 item in Items) item.OnRemoved();
			Items.Clear();
		}

		/// <summary>
		/// ToArray copies, so later changes to Items do not alter the returned array.
		/// </summary>
		public IDocumentEntity[] GetPages()
		{
			return Items.ToArray();
		}
		#endregion

		#region Fields
		public FileEntry4 AnchorItem = null;
		public FileEntry4 FocusedItem = null;
		#endregion
	}
}
