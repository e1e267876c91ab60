/*
 * Holds one page's list of DeclinedItemArgs entries for a WPF view and derives filtered and sorted
 * copies of it. Items is the master collection. GetSortedItems either builds FilteredItems or
 * SortedItems as new snapshot collections, or points them at Items itself when no sort column
 * applies. Every collection assigned through SetCollection shares one CollectionChanged handler,
 * so additions and removals made in a derived collection are pushed back into Items, and entries
 * entering or leaving Items are attached or detached. Each new instance takes its page number from
 * a static counter that Reset sets back to zero.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
	public class SortableItemViewModel : System.Windows.DependencyObject, IPageSource
	{
			public int PageCount
			{
				// Reads the dependency property on the dispatcher thread: directly when the caller
				// already has access, otherwise through a synchronous Dispatcher.Invoke, so other
				// threads can read it too.
				get
				{
					System.Windows.Threading.DispatcherOperationCallback St = delegate { return (int)GetValue(PageCountProperty); };
					if(Dispatcher.CheckAccess())
						return (int)St(null);
					else
						return (int)this.Dispatcher.Invoke(St, new object[1]);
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
				// One-based label from the zero-based PageCount, e.g. PageCount 0 shows "1"; the
				// setter discards any value.
				return (PageCount + 1).ToString();
			}
			set
			{
			}
		}

		public string DisplayText
		{
			get
			{
				return (string)GetValue(DisplayTextProperty);
			}
			set
			{
				SetValue(DisplayTextProperty, value);
			}
		}
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemViewModel),
				new UIPropertyMetadata(0));
		public static readonly DependencyProperty DisplayTextProperty =
			DependencyProperty.Register("DisplayText", typeof(string), typeof(SortableItemViewModel),
				new UIPropertyMetadata(null));
		int isLoaded = 0;
		public bool IsLoaded { get { return isLoaded != 0; } set { isLoaded = value ? 1 : 0; } }
		static int instanceCount = 0;
		/// <summary>
		/// Only affects instances created afterwards; existing ones keep their PageCount.
		/// </summary>
		public static void Reset() { instanceCount = 0; }

		public SortableItemViewModel()
		{
			// Created before Items is assigned, because the Items setter subscribes this handler.
			collectionChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
			Items = new System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs>();
			// The first instance after Reset gets 0, the next gets 1, and so on.
			PageCount = instanceCount++;
		}
		public ItemFlushedHandler ItemAdded = null;
		/// <summary>
		/// Clear raises a Reset notification without OldItems, so OnCollectionChanged would detach
		/// nothing; each entry is detached explicitly first.
		/// </summary>
		public void LoadPages() { foreach (DeclinedItemArgs item in Items) item.Detach(); Items.Clear(); }
		public DeclinedItemArgs SelectedItem = null;
		public int sortColumn = -1;
		FileGridView document = null;
		public FileGridView Document { get { return document; } set { document = value; ; } }
		public IDocumentEntity[] GetPages() { return Items.ToArray(); }
		public System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> Items { get { return items; } set { SetCollection(ref items, value); } }
		public System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> FilteredItems { get { return filteredItems; } set { SetCollection(ref filteredItems, value); } }
		public System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> SortedItems { get { return sortedItems; } set { SetCollection(ref sortedItems, value); } }

		System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler;
		/// <summary>
		/// Unsubscribes the shared handler from the old collection and subscribes it to the new
		/// one. Assigning the same instance changes nothing, and assigning null leaves the field
		/// with no subscription.
		/// </summary>
		void SetCollection(ref System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> target, System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> value)
		{
			bool changed = (target != value)	;
			if ((target != null) && changed)
				target.CollectionChanged -= collectionChangedHandler;
			if ((changed))
			{
				target = value;
				if (target != null)
					target.CollectionChanged += collectionChangedHandler;
			}
		}
		void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// When FilteredItems (and SortedItems, unless unset) is the same instance as Items, no
			// mirroring takes place; Attach and Detach still run for items that enter or leave
			// Items.
			bool changed = (Items != filteredItems) || (sortedItems != null && Items != sortedItems)	;
			bool fromItems = sender == Items	;
			if (e.NewItems != null)
			{
				foreach (var item in e.NewItems)
				{
					var entry = item as DeclinedItemArgs;
					if ((changed) && !fromItems)
					{
						// Adding to Items re-enters this handler with Items as sender, which
						// attaches the entry before ItemAdded fires.
						Items.Add(entry);
						if (ItemAdded != null) ItemAdded(this, entry);
					}
					if (fromItems)
						entry.Attach();
				}
			}
			if (e.OldItems != null)
			{
				foreach (var item in e.OldItems)
				{
					var entry = item as DeclinedItemArgs;
					if ((changed) && !fromItems)
						Items.Remove(entry);
					if (fromItems)
						entry.Detach();
				}
			}
		}
		/// <summary>
		/// Accepts every index.
		/// </summary>
		public bool IsIndexValid(int index) { return true; }
		public DeclinedItemArgs AnchorItem = null;
		public DeclinedItemArgs HoveredItem = null;
		public System.Collections.Generic.IEnumerable<DataRecord4> Records = null;
		public FileRecord Options = null;
		public enum SortDirection { Ascending, Descending }
		SortDirection[] nextSortDirections = new SortDirection[] { SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending };
		public SortDirection[] sortDirections = new SortDirection[] { SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending };
        public System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> GetSortedItems(bool toggle) { return GetSortedItems(toggle, false); }
		System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> items = null;
		System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> filteredItems = null;
		System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> sortedItems = null;
		/// <summary>
		/// The descending flag picks the target and the filter, not the sort order: false keeps
		/// entries that are included or marked and stores them in FilteredItems; true keeps entries
		/// that are not included and stores them in SortedItems. Columns 0, 1 and 2 sort by Name,
		/// Path and Size.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs> GetSortedItems(bool toggle, bool descending)
		{
			System.Collections.Generic.IEnumerable<DeclinedItemArgs> linqData;
			linqData = null;
			if (sortColumn == -1) {
				// Setting the property to null unsubscribes the previous derived collection; the
				// field is then pointed at Items directly, so the handler is not subscribed to
				// Items a second time. This case returns null.
				if (!(descending)) { if (filteredItems != Items) FilteredItems = null; filteredItems = Items; }
				else { if (sortedItems != Items) SortedItems = null; sortedItems = Items; }
			}
			else
			{
				// With toggle the pending direction is used; otherwise the last applied one.
				SortDirection order = (toggle ? nextSortDirections : sortDirections)[sortColumn];
				if ((sortColumn == 0))
					linqData = ((order == SortDirection.Ascending)
						? from item in Items
						  where (@descending && item.IsIncluded == false) || (@descending == false && (item.IsIncluded || item.IsMarked))
						  orderby item.Name
						  select item
						: from item in Items
						  where (@descending && item.IsIncluded == false) || (@descending == false && (item.IsIncluded || item.IsMarked))
						  orderby item.Name descending
						  select item);
				else if ((sortColumn == 1))
					linqData = ((order == SortDirection.Ascending)
						? from item in Items
						  where (@descending && item.IsIncluded == false) || (@descending == false && (item.IsIncluded || item.IsMarked))
						  orderby item.Path
						  select item
						: from item in Items
						  where (@descending && item.IsIncluded == false) || (@descending == false && (item.IsIncluded || item.IsMarked))
						  orderby item.Path descending
						  select item);
				else if ((sortColumn == 2))
					linqData = ((order == SortDirection.Ascending)
						? from item in Items
						  where (@descending && item.IsIncluded == false) || (@descending == false && (item.IsIncluded || item.IsMarked))
						  orderby item.Size
						  select item
						: from item in Items
						  where (@descending && item.IsIncluded == false) || (@descending == false && (item.IsIncluded || item.IsMarked))
						  orderby item.Size descending
						  select item);
				else
				{
					if (!(descending)) { if (filteredItems != Items) FilteredItems = null; filteredItems = Items; }
					else { if (sortedItems != Items) SortedItems = null; sortedItems = Items; }
				}
			}
			if (toggle && sortColumn != -1)
			{
				// Trace for column 1: the first toggle sorts ascending, records Ascending and
				// flips the pending direction to Descending; the second toggle sorts descending
				// and flips it back.
				sortDirections[sortColumn] = nextSortDirections[sortColumn];
				if (nextSortDirections[sortColumn] == SortDirection.Ascending)
					nextSortDirections[sortColumn] = SortDirection.Descending;
				else
					nextSortDirections[sortColumn] = SortDirection.Ascending;
			}
			if (linqData == null) return null;
			// Clearing an aliased field directly keeps the setter from unsubscribing the handler
			// from Items itself, which would stop Attach and Detach for Items.
			if (!descending && filteredItems == Items) filteredItems = null;
			if (descending && sortedItems == Items) sortedItems = null;
			// The result is a snapshot list; the setter subscribes it, so later edits to it are
			// mirrored into Items.
			if (!descending) return FilteredItems = new System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs>(linqData.ToList());
			else return SortedItems = new System.Collections.ObjectModel.ObservableCollection<DeclinedItemArgs>(linqData.ToList());
		}

		public void RefreshAll()
		{
			// Derived collections hold the same entry objects taken from Items, so they see the
			// refresh too.
			foreach (var item in Items)
			{
				item.Refresh();
			}
		}
	}
}
