/*
 * Holds one page of TempItem objects and builds filtered, sorted copies of it as a primary and a
 * secondary view. Each instance takes the next number of a static counter as its PageCount. Items
 * and both sort results share one collection-changed handler, which COE moves between collections.
 * As a result, changes made to a separate sorted view are mirrored into Items. GetSortedItems
 * keeps per-column directions that flip on each toggling call.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public class SortableItemList6 : DependencyObject, IPageSource
	{
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList6), new UIPropertyMetadata(0));
		public int PageCount
		{
			get
			{
				// Off the dispatcher's thread the read is marshalled through Dispatcher.Invoke and
				// blocks until done; the callback ignores its argument.
				DispatcherOperationCallback callback = new DispatcherOperationCallback(v => { return (int)GetValue(PageCountProperty); });
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(callback, new object[1]);
				else
					return (int)callback.Invoke(null);
			}
			set
			{
				SetValue(PageCountProperty, value);
			}
		}

		public string DisplayNumber
		{
			get
			{
				// One-based form of the page number, so PageCount 0 shows as "1". Assigned values
				// are discarded.
				return (PageCount + 1).ToString();
			}
			set
			{
			}
		}
		public static readonly DependencyProperty TitleProperty =
			DependencyProperty.Register("Title", typeof(string), typeof(SortableItemList6), new UIPropertyMetadata(null));
		public string Title
		{
			get
			{
				return (string)GetValue(TitleProperty);
			}
			set
			{
				SetValue(TitleProperty, value);
			}
		}

		bool isLoaded = false;
		public bool IsLoaded
		{
			get
			{
				return isLoaded;
			}
			set
			{
				isLoaded = value;
			}
		}

		public EncryptHandler ItemAddedHandler = null;
		public TempItem SelectedItem = null;

		/// <summary>
		/// Shared by all instances. Each constructor takes the current value and then increments
		/// it, so pages are numbered 0, 1, 2 in creation order until Reset.
		/// </summary>
		static int instanceCounter = 0;

		public static void Reset()
		{
			instanceCounter = 0;
		}

		public int sortColumnIndex = -1;

		public enum SortDirection : int
		{
			Ascending = 0,
			Descending = 1
		}

		FileListView9 parent = null;
		public FileListView9 Parent
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		public IEnumerable<FileEntry7> DataRows = null;
		public IFileEntry DataSource = null;
		/// <summary>
		/// One direction per column, all Ascending by default. sortColumnIndex must stay between -1
		/// and 19, because both arrays are indexed with it whenever it is not -1.
		/// </summary>
		SortDirection[] sortDirections = new SortableItemList6.SortDirection[20];

		/// <summary>
		/// Direction used by the last toggling sort of each column, replayed when GetSortedItems is
		/// called without toggling.
		/// </summary>
		public SortDirection[] sortDirectionsSaved = new SortableItemList6.SortDirection[20];

		ObservableCollection<TempItem> items = null;
		public ObservableCollection<TempItem> Items
		{
			get
			{
				return items;
			}
			set
			{
				COE(ref items, value);
			}
		}

		ObservableCollection<TempItem> primarySortResult = null;
		public ObservableCollection<TempItem> PrimarySortResult
		{
			get
			{
				return primarySortResult;
			}
			set
			{
				COE(ref primarySortResult, value);
			}
		}

		ObservableCollection<TempItem> secondarySortResult = null;
		public ObservableCollection<TempItem> SecondarySortResult
		{
			get
			{
				return secondarySortResult;
			}
			set
			{
				COE(ref secondarySortResult, value);
			}
		}
		/// <summary>
		/// Moves the shared handler from the old collection to the new one. Passing the same
		/// instance does nothing, and a null on either side just skips the matching unsubscribe or
		/// subscribe.
		/// </summary>
		void COE(ref ObservableCollection<TempItem> target, ObservableCollection<TempItem> newValue)
		{
			bool changed = !(target == newValue);
			if (!(target == null || !changed))
				target.CollectionChanged -= collectionChangedHandler;
			if (changed)
			{
				target = newValue;
				if (target != null)
					target.CollectionChanged += collectionChangedHandler;
			}
		}
		NotifyCollectionChangedEventHandler collectionChangedHandler;
		/// <summary>
		/// Only mirrors when primarySortResult (or secondarySortResult, unless unset) is a
		/// different collection from items. Items added to or removed from another watched
		/// collection are mirrored into items. The mirrored items.Remove raises this handler again
		/// with sender == items, and that nested call is the one that calls NotifyRemoved.
		/// </summary>
		void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Example: after a sort, PrimarySortResult is a new collection, so an item added there
			// is copied into Items. That nested Add reaches this handler with sender Items, which
			// calls NotifyAdded.
			bool isSeparateView = !(items == primarySortResult) || (secondarySortResult != null && items != secondarySortResult);
			bool fromItems = sender == items;
			// A Replace change carries both NewItems and OldItems and so runs both loops. A Reset
			// raised by Clear carries neither, so no item is notified.
			if (e.NewItems != null)
			{
				foreach (TempItem item in e.NewItems)
				{
					if (isSeparateView && !fromItems)
					{
						items.Add(item);
						if (ItemAddedHandler != null)
							ItemAddedHandler.Invoke(this, item);
					}
					if (fromItems)
						item.NotifyAdded();
				}
			}
			if (e.OldItems != null)
			{
				foreach (TempItem item in e.OldItems)
				{
					if (isSeparateView && !fromItems)
						items.Remove(item);
					if (fromItems)
						item.NotifyRemoved();
				}
			}
		}
		public SortableItemList6()
		{
			// The handler must exist before Items is assigned, because COE subscribes whatever the
			// field holds; subscribing null would leave Items unwatched.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
			Items = new ObservableCollection<TempItem>();
			PageCount = instanceCounter++;
		}

		public void LoadPages()
		{
			// Clear raises only a Reset event without OldItems, so each item is told of its
			// removal here before the collection empties.
			foreach (TempItem item in Items) item.NotifyRemoved();
			Items.Clear();
		}

		public IDocumentEntity[] GetPages()
		{
			// Returns a copied array, so later changes to Items do not appear in it.
			return Items.ToArray();
		}

		public bool IsValidIndex(int index)
		{
			return true;
		}

		public ObservableCollection<TempItem> GetSortedItems(bool toggleDirection)
		{
			return GetSortedItems(toggleDirection, false);
		}
		/// <summary>
		/// Returns the new sorted collection, or null for index -1 or an index without a sort case.
		/// In those two cases the chosen result slot is pointed at Items itself.
		/// </summary>
		public ObservableCollection<TempItem> GetSortedItems(bool toggleDirection, bool isSecondary)
		{
			IEnumerable<TempItem> sorted = null;
			if (sortColumnIndex == -1)
			{
				if (!isSecondary)
					{ if (primarySortResult != items) PrimarySortResult = null; primarySortResult = items; }
				else
					{ if (secondarySortResult != items) SecondarySortResult = null; secondarySortResult = items; }
			}
			else
			{
				// Toggling calls sort by the current direction; other calls replay the saved one.
				// Example: column 1 starts Ascending. A toggling call sorts ascending, saves
				// Ascending and flips the current direction to Descending. The next toggling call
				// sorts descending, and a following non-toggling call sorts descending again.
				SortDirection direction =
					toggleDirection ? sortDirections[sortColumnIndex] : sortDirectionsSaved[sortColumnIndex];

				switch (sortColumnIndex)
				{
					case 0:
						if (direction == SortDirection.Ascending)
						{
							// The primary view keeps items that are hidden or checked, while the
							// secondary view keeps items that are not hidden. Columns 0, 1 and 2
							// order by Name, Path and Score.
							sorted = from d in items
										  where (!isSecondary)
												? d.IsHidden || d.IsChecked
												: !d.IsHidden
										  orderby d.Name ascending
										  select d;
						}
						else
						{
							sorted = from d in items
										  where (!isSecondary)
												? d.IsHidden || d.IsChecked
												: !d.IsHidden
										  orderby d.Name descending
										  select d;
						}
						break;
					case 1:
						if (direction == SortDirection.Ascending)
						{
							sorted = from d in items
										  where (!isSecondary)
												? d.IsHidden || d.IsChecked
												: !d.IsHidden
										  orderby d.Path ascending
										  select d;
						}
						else
						{
							sorted = from d in items
										  where (!isSecondary)
												? d.IsHidden || d.IsChecked
												: !d.IsHidden
										  orderby d.Path descending
										  select d;
						}
						break;
					case 2:
						if (direction == SortDirection.Ascending)
						{
							sorted = from d in items
										  where (!isSecondary)
												? d.IsHidden || d.IsChecked
												: !d.IsHidden
										  orderby d.Score ascending
										  select d;
						}
						else
						{
							sorted = from d in items
										  where (!isSecondary)
												? d.IsHidden || d.IsChecked
												: !d.IsHidden
										  orderby d.Score descending
										  select d;
						}
						break;
					// Any other index from 3 to 19 falls back to Items like -1, but its direction
					// is still flipped below when toggling.
					default:
						if (!isSecondary)
							{ if (primarySortResult != items) PrimarySortResult = null; primarySortResult = items; }
						else
							{ if (secondarySortResult != items) SecondarySortResult = null; secondarySortResult = items; }
						break;
				}
			}
			if (toggleDirection && sortColumnIndex != -1)
			{
				sortDirectionsSaved[sortColumnIndex] = sortDirections[sortColumnIndex];
				if (sortDirections[sortColumnIndex] == SortDirection.Ascending)
					sortDirections[sortColumnIndex] = SortDirection.Descending;
				else
					sortDirections[sortColumnIndex] = SortDirection.Ascending;
			}

			if (sorted != null)
			{
				if (!isSecondary)
				{
					// Clearing the field first stops COE from unsubscribing the handler from Items
					// while the slot still points at Items.
					if (primarySortResult == items) primarySortResult = null;
					// ToList runs the query now, so the result is a snapshot that does not follow
					// later changes to Items.
					PrimarySortResult = new ObservableCollection<TempItem>(sorted.ToList());
					return primarySortResult;
				}
				else
				{
					if (secondarySortResult == items) secondarySortResult = null;
					SecondarySortResult = new ObservableCollection<TempItem>(sorted.ToList());
					return secondarySortResult;
				}
			}
			else
				return null;

		}

		public TempItem FirstItem = null;
		public TempItem LastItem = null;
		public void ResetItems()
		{
			// Asks every current item to refresh itself; the collection itself is left unchanged.
			foreach (TempItem item in Items)
			{
				item.Refresh();
			}
		}

	}
}
