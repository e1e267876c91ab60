/*
 * Keeps a list of ExportedItemArgs entries that can be sorted by one of several keys into a
 * separate sorted or filtered collection, alongside a set of routed commands. The three
 * collections share one change handler, which AttachCollection moves between instances, and
 * OnItemsCollectionChanged copies additions and removals made to the sorted or filtered
 * collections back into Items. Sort builds a new collection from Items, or makes the derived field
 * the same instance as Items when no column applies, and flips the column's direction when asked.
 * Each instance takes its PageCount from a static counter that Reset sets back to zero.
 */
#pragma warning disable 649, 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Threading;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Collections.Specialized;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.Data;
	using System.Windows.Input;
	using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;



	/// <summary>Commands.</summary>
	public class ShellCommands12 : CommandBase<ListItem2>
	{
		private ShellCommands12(EntityHandler<ListItem2> exe, EntityFilter<ListItem2> prob) : base(exe, prob) {}
		private ShellCommands12(EntityHandler<ListItem2> exe, EntityFilter<ListItem2> prob, EntityMatcher<ListItem2>[] validators) : base(exe, prob, validators) {}
		/// <summary>
		/// Each command is registered with this class as its owner type, so bindings elsewhere
		/// refer to these static instances rather than to any object of the class.
		/// </summary>
		public static readonly RoutedCommand ApplyCommand = new RoutedCommand("ApplyCommand", typeof(ShellCommands12));
		public static readonly RoutedCommand CancelCommand = new RoutedCommand("CancelCommand", typeof(ShellCommands12));
		public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(ShellCommands12));
		public static readonly RoutedCommand ResetCommand = new RoutedCommand("ResetCommand", typeof(ShellCommands12));
		public static readonly RoutedCommand OpenCommand = new RoutedCommand("OpenCommand", typeof(ShellCommands12));
		public static readonly RoutedCommand CloseCommand = new RoutedCommand("CloseCommand", typeof(ShellCommands12));

	}
	public class SortableItemList17 : DependencyObject, IPageSource {
		private static int instanceCounter = 0;
		private bool isLoaded = false;
		public int PageCount {
			get {
				// GetValue may only be called on the object's own thread, so a call from another
				// thread is sent through Dispatcher.Invoke, which blocks until the value is read.
				DispatcherOperationCallback getter = new DispatcherOperationCallback(delegate(object v) {
					return (int)GetValue(PageCountProperty);
				});
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(getter, new object[] { null });
				else
					return (int)getter(null);
			}
			// Unlike the getter, the setter does not marshal and must be called on the owning
			// thread.
			set { SetValue(PageCountProperty, value); }
		}
		
		public string DisplayIndex {
			// One-based form of PageCount: the third instance created after a Reset has PageCount
			// 2 and shows "3". Assigned values are ignored.
			get { return (PageCount + 1).ToString(); }
			set {}
		}
		
		public string Caption {
			get { return (string)GetValue(CaptionProperty); }
			set { SetValue(CaptionProperty, value); }
		}

		/// <summary>Dependency properties.</summary>
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList17), new UIPropertyMetadata(0));
		/// <summary>Dependency properties.</summary>
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableItemList17), new UIPropertyMetadata(null));
		
		public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
		public ItemFilter Filter {
			get { return filter; }
			set {
				filter = value;
			}
		}
		public ItemExportedHandler ItemAdded = null;
		public ExportedItemArgs CurrentItem = null;
		
		/// <summary>
		/// -1 means no sort column; 0 to 4 pick a sort key in Sort, and any other value takes the
		/// default branch.
		/// </summary>
		public int SortColumn = -1;
		
		private ItemFilter filter;
		public IEnumerable<FileRecord24> DataItems = null;
		public IEnumerable<FolderItem> DataRecords = null;
		public FileRecordSource DataSource = null;
		private NotifyCollectionChangedEventHandler collectionChangedHandler;
		/// <summary>
		/// Indexed by SortColumn. Ascending is the enum's first member and so the default, which
		/// makes the first toggled sort of a column ascending.
		/// </summary>
		private SortDirection[] nextSortDirections = new SortDirection[7];
		public SortDirection[] PreviousSortDirections = new SortDirection[7];
		
		public ObservableCollection<ExportedItemArgs> Items {
			get { return items; }
			set { AttachCollection(ref items, value); }
		}
		
		public ObservableCollection<ExportedItemArgs> SortedItems {
			get { return sortedItems; }
			set { AttachCollection(ref sortedItems, value); }
		}
		
		public ObservableCollection<ExportedItemArgs> FilteredItems {
			get { return filteredItems; }
			set { AttachCollection(ref filteredItems, value); }
		}
		
		private ObservableCollection<ExportedItemArgs> items = null;
		private ObservableCollection<ExportedItemArgs> sortedItems = null;
		private ObservableCollection<ExportedItemArgs> filteredItems = null;
		public ExportedItemArgs HighlightedItem = null;
		public ExportedItemArgs ActiveItem = null;
		
		/// <summary>
		/// Moves the shared handler from the old collection to the new one, keeping it on the old
		/// collection while another field still refers to it. Assigning the same
		/// instance again is a no-op, so the handler is never attached twice.
		/// </summary>
		private void AttachCollection(ref ObservableCollection<ExportedItemArgs> target, ObservableCollection<ExportedItemArgs> value) {
			bool changed = target != value;
			// Sort can leave two or three fields pointing at one instance. For example, when items
			// and sortedItems are the same list and SortedItems is given a new one, refs is 2 and
			// the handler stays on the list items still uses.
			int refs = (items == target ? 1 : 0) + (sortedItems == target ? 1 : 0) + (filteredItems == target ? 1 : 0);
			if (target != null && changed && refs <= 1)
				target.CollectionChanged -= collectionChangedHandler;
			if (changed) {
				target = value;
				if (target != null)
					target.CollectionChanged += collectionChangedHandler;
			}
		}
		
		/// <summary>
		/// Keeps items in step with whichever attached collection changed. When the sender is not
		/// items and items is a separate collection from sortedItems (or from filteredItems, unless
		/// unset), additions and removals are copied into items, and only copied additions raise
		/// ItemAdded.
		/// </summary>
		private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// Items and sortedItems (and filteredItems, unless unset) share one instance after
			// unsorted Sort calls. Then x is false and nothing is copied, so an entry is never
			// added to the same list twice.
			bool x = items != sortedItems || (filteredItems != null && items != filteredItems);
			// Copying into items raises this handler again with items as sender. That second pass
			// calls _1760415547 on additions and _1022521303 on removals, so each entry added to
			// the sorted list gets exactly one such call.
			bool not_primary = sender != items;
			ExportedItemArgs _;
			if (e.NewItems != null)
				foreach (object item in e.NewItems) {
					_ = (ExportedItemArgs)item;
					if (x && not_primary) {
						items.Add(_);
						if (ItemAdded != null)
							ItemAdded(this, _);
					}
					if (!not_primary)
						_._1760415547();
				}
			if (e.OldItems != null)
				foreach (object item in e.OldItems) {
					_ = (ExportedItemArgs)item;
					if (x && not_primary)
						items.Remove(_);
					if (!not_primary)
						_._1022521303();
				}
		}
		
		public SortableItemList17() {
			// Must come before Items is set, because AttachCollection subscribes this field and
			// would otherwise subscribe nothing.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
			Items = new ObservableCollection<ExportedItemArgs>();
			// The first instance gets 0, the next 1, and so on; the counter is shared by all
			// instances until Reset.
			PageCount = instanceCounter++;
		}

		public static void Reset() {
			instanceCounter = 0;
		}

		/// <summary>Removes all items.</summary>
		public void LoadPages() {
			// Clear raises a Reset event without OldItems, so the handler would not call
			// _1022521303; the loop makes that call for each entry first.
			foreach (ExportedItemArgs item in Items) item._1022521303();
			Items.Clear();
		}
		
		public IDocumentEntity[] GetPages() {
			// Returns a copy, so later changes to Items do not alter the array.
			return Items.ToArray();
		}

		public bool IsIndexValid(int index) {
			return true;
		}
		
		public ObservableCollection<ExportedItemArgs> Sort(bool toggleDirection) { return Sort(toggleDirection, false); }

		public ObservableCollection<ExportedItemArgs> Sort(bool toggleDirection, bool isSecondary) {
			IEnumerable<ExportedItemArgs> result;
			
			SortDirection dsd;
			result = null;
			if (SortColumn == -1) {
				if (!isSecondary)
					{ if (sortedItems != items) SortedItems = null; sortedItems = items; }
				else
					{ if (filteredItems != items) FilteredItems = null; filteredItems = items; }
			}
			else {
				// A toggled sort uses the next direction and then flips it; an untoggled one
				// repeats the last used direction. For example, the first toggled sort of column 2
				// is ascending and leaves Descending as next, and an untoggled call afterwards is
				// ascending again.
				dsd = toggleDirection ? (nextSortDirections[SortColumn]) : (PreviousSortDirections[SortColumn]);
				switch (SortColumn) {
				case 0:
					if (dsd == SortDirection.Ascending)
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderBy(d => d.__189434894);
					else
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderByDescending(d => d.__189434894);
					break;
				case 1:
					if (dsd == SortDirection.Ascending)
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderBy(d => d.__390303800);
					else
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderByDescending(d => d.__390303800);
					break;
				case 2:
					if (dsd == SortDirection.Ascending)
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderBy(d => d.__1486825202);
					else
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderByDescending(d => d.__1486825202);
					break;
				case 3:
					if (dsd == SortDirection.Ascending)
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderBy(d => d.__433524127);
					else
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderByDescending(d => d.__433524127);
					break;
				case 4:
					if (dsd == SortDirection.Ascending)
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderBy(d => d._889596124);
					else
						result = items.Where(d => (!isSecondary || !d.__1267499714) && (isSecondary || d.__1267499714 || d._1103362735)).OrderByDescending(d => d._889596124);
					break;
				default:
					// Column 5 or 6 ends up here and aliases the list just like -1, yet the toggle
					// below still flips its direction.
					if (!isSecondary)
						{ if (sortedItems != items) SortedItems = null; sortedItems = items; }
					else
						{ if (filteredItems != items) FilteredItems = null; filteredItems = items; }
					break;
				}
			}
			
			// This is skipped when SortColumn is -1. Callers toggle only with SortColumn between
			// 0 and 6.
			if (toggleDirection && SortColumn != -1) {
				PreviousSortDirections[SortColumn] = nextSortDirections[SortColumn];

				if (nextSortDirections[SortColumn] == SortDirection.Ascending)
					nextSortDirections[SortColumn] = SortDirection.Descending;
				else
					nextSortDirections[SortColumn] = SortDirection.Ascending;
			}
			
			if (result != null)
				if (!isSecondary) {
					// ToList takes a snapshot, so entries added to items later appear here only
					// after another Sort. Assigning through the property moves the shared handler
					// onto the new list.
					SortedItems = new ObservableCollection<ExportedItemArgs>(result.ToList());
					return sortedItems;
				}
				else {
					FilteredItems = new ObservableCollection<ExportedItemArgs>(result.ToList());
					return filteredItems;
				}
			else
				return null;
		}


		public void RefreshAll() {
			// Calls _2118510386 on every entry of items, not of the sorted or filtered lists;
			// entries filtered out of those lists are included.
			foreach (ExportedItemArgs _ in items) {
				_._2118510386();
			}
		}
		
		/// <summary>
		/// The member order matters: Ascending, being first, is the default value in both direction
		/// arrays.
		/// </summary>
		public enum SortDirection {
			Ascending, Descending
		}
	}
}

#pragma warning restore 649, 1591
