/*
 * Holds the entries of one page in an observable list and derives filtered, sorted result lists
 * from it. Setting Items, PrimaryResults or SecondaryResults moves one shared change handler onto
 * the new list. That handler attaches or detaches entries as they enter or leave Items, and copies
 * additions and removals made on a separate result list back into Items. SortItems either makes a
 * result list the same instance as Items, or builds a new list of filtered entries ordered by the
 * column's key, flipping the stored direction when toggled. Each new instance takes the next page
 * number from a static counter that Reset restarts.
 */
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
	public class SortableItemCollection : DependencyObject, IPageSource
	{
		public enum SortDirection
		{
			Ascending = 0,
			Descending = 1
		}

		/// <summary>
		/// One delegate instance is kept so that the -= in SwapCollection removes exactly the
		/// handler that += added.
		/// </summary>
		private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler;

		bool isLoaded = false;
		public PropertyHandler ItemAdded = null;

		public EntryWrapper SelectedItem = null;

		public int SortColumn = -1;
		private FileLibraryViewModel filter = null;

		public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> columnDescriptors = null;
		public System.Collections.Generic.IEnumerable<AuditRecord> filterDescriptors = null;
		public GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11 viewState = null;

		/// <summary>
		/// Indexed by SortColumn, and every entry starts as Ascending, the enum's zero value. With
		/// seven slots, a SortColumn above 6 throws an index error in SortItems.
		/// </summary>
		SortDirection[] nextDirections = new SortDirection[7];
		/// <summary>
		/// Direction used by an untoggled sort; each toggled sort stores here the direction it just
		/// applied.
		/// </summary>
		public SortDirection[] defaultDirections = new SortDirection[7];

		private ObservableCollection<EntryWrapper> items = null;
		private ObservableCollection<EntryWrapper> primaryResults = null;
		private ObservableCollection<EntryWrapper> secondaryResults = null;

		public EntryWrapper HoveredItem = null;
		public EntryWrapper FocusedItem = null;

		public int PageCount
		{
			get
			{
				// A dependency property can only be read on its dispatcher's thread, so callers on
				// other threads are marshalled there with a blocking Invoke.
				DispatcherOperationCallback callback = delegate(object v)
					{ return (int)GetValue(PageCountProperty); };
				return this.Dispatcher.CheckAccess()
					? (int)callback.Invoke(null)
					: (int)this.Dispatcher.Invoke(callback, new object[] { null });
			}
			set { SetValue(PageCountProperty, value); }
		}

		/// <summary>
		/// Shows the zero-based page number as one-based, so page 0 displays "1"; the setter
		/// ignores its input.
		/// </summary>
		public string DisplayNumber { get { return (PageCount+1).ToString();} set { } }

		public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }

		public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }

		public FileLibraryViewModel Filter { get { return filter; } set { filter = value; } }

		public ObservableCollection<EntryWrapper> Items
		{
			get { return items; }
			set { SwapCollection(ref items, value); }
		}

		public ObservableCollection<EntryWrapper> PrimaryResults
		{
			get { return primaryResults; }
			set { SwapCollection(ref primaryResults, value); }
		}

		public ObservableCollection<EntryWrapper> SecondaryResults
		{
			get { return secondaryResults; }
			set { SwapCollection(ref secondaryResults, value); }
		}
		
		private static int instanceCounter = 0;
		
		public SortableItemCollection() : base()
		{
			collectionChangedHandler= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);

			Items = new System.Collections.ObjectModel.ObservableCollection<EntryWrapper>();

			// The counter is static and shared, so the first instance after Reset gets 0, the next
			// gets 1, and so on.
			PageCount = instanceCounter++;
		}

		public static void Reset() { instanceCounter = 0; }

		/// <summary>
		/// Entries are detached here first because Clear raises a Reset event whose OldItems is
		/// null, so the change handler would not detach them.
		/// </summary>
		public void LoadPages() { foreach (EntryWrapper item in Items) item.Detach(); Items.Clear(); }

		/// <summary>
		/// Returns a snapshot array; later changes to Items do not appear in it.
		/// </summary>
		public IDocumentEntity[] GetPages() { return Items.ToArray(); }
		public bool CanSelect(int index) { return true; }
		private void SwapCollection(ref ObservableCollection<EntryWrapper> field,
			ObservableCollection<EntryWrapper> value)
		{

			bool changed = field != value;
			// Assigning the same list again does nothing, which keeps the handler from being added
			// to it twice.
			if (field != null && changed) field.CollectionChanged -= collectionChangedHandler;
			if (changed)
			{
				field = value;
				if (field != null) field.CollectionChanged += collectionChangedHandler;
			}
		}


		private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
				// When each results list is the same instance as items (the secondary one may be
				// unset), edits to it are edits to items, so nothing is mirrored. Attach runs for
				// every entry that enters items, as Detach runs for every entry that leaves it.
				bool changed = items != primaryResults || (secondaryResults != null && items != secondaryResults);
				// A change made on a result list reaches items through the mirrored Add or Remove
				// below, which runs this handler again with items as sender.
				bool fromItems = sender == items;

				if (e.NewItems != null)
					foreach (EntryWrapper i in e.NewItems)
					{
						if (changed && !fromItems)
						{
							items.Add(i);
							// ItemAdded fires only for entries added through a separate result
							// list, not for entries added straight to Items.
							if (ItemAdded != null) ItemAdded(this, i);
						}
						if (fromItems) i.Attach();
					}
				if (e.OldItems != null)
					foreach (EntryWrapper i in e.OldItems)
					{
						if (changed && !fromItems)
						{
							items.Remove(i);
						}

						if (fromItems) i.Detach();
					}
		}

		public ObservableCollection<EntryWrapper> SortItems(bool toggle) { return SortItems(toggle, false); }

		public ObservableCollection<EntryWrapper> SortItems(bool toggle,bool secondary)
		{
			IEnumerable<EntryWrapper> e = null;
			SortDirection r;
			// Without a sort column, a separate result list is first unhooked through its
			// property. The field is then set to items directly, so the handler is not added to
			// items a second time.
			if (SortColumn == -1) { if (!secondary) { if (primaryResults != items) PrimaryResults = null; primaryResults = items; } else { if (secondaryResults != items) SecondaryResults = null; secondaryResults = items; } }
			else
			{
				// Example on a fresh column: toggled calls give Ascending, then Descending, then
				// Ascending, while an untoggled call repeats the last direction applied.
				r = toggle ? nextDirections[SortColumn] : defaultDirections[SortColumn];
				// For every column, the primary list keeps entries that are marked or shown, and
				// the secondary list keeps only unmarked entries.
				switch (SortColumn)
				{
					case 0:  //Image
						if (r == SortDirection.Ascending)
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderBy(d => d.ImageKey);
						else
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderByDescending(d => d.ImageKey);
						break;
					case 1:  //Name
						if (r == SortDirection.Ascending)
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderBy(d => d.Name);
						else
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderByDescending(d => d.Name);
						break;
					case 2:  //size
						if (r == SortDirection.Ascending)
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderBy(d => d.Size);
						else
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderByDescending(d => d.Size);
						break;

					case 3:   //ext
						if (r == SortDirection.Ascending)
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderBy(d => d.Extension);
						else
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderByDescending(d => d.Extension);
						break;
					case 4:   //direc
						// false orders before true, so an ascending sort puts non-directories
						// before directories.
						if (r == SortDirection.Ascending)
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderBy(d => d.IsDirectory);
						else
							e = items.Where(d => secondary && !d.IsMarked || !secondary && (d.IsMarked || d.IsShown))
									.OrderByDescending(d => d.IsDirectory);
						break;

					default:
							// Columns 5 and 6 have no sort key and are handled like SortColumn -1.
							// Here e stays null, so the method returns null.
							if (!secondary) { if (primaryResults != items) PrimaryResults = null; primaryResults = items; } else { if (secondaryResults != items) SecondaryResults = null; secondaryResults = items; }
							break;
				}
				if (toggle)
				{
					defaultDirections[SortColumn] = nextDirections[SortColumn];
					if (nextDirections[SortColumn] == SortDirection.Ascending) nextDirections[SortColumn] = SortDirection.Descending;
					else nextDirections[SortColumn] = SortDirection.Ascending;
				}
			}

			if (e != null)
			{
				if (!secondary) {
					// When the result list is the same instance as items, the field is cleared
					// directly. Going through the setter would remove the handler from items and
					// stop its Attach and Detach calls.
					if (primaryResults == items) primaryResults = null;
					// ToList runs the deferred query once, so the new list holds a fixed copy in
					// sorted order.
					PrimaryResults = new ObservableCollection<EntryWrapper>(e.ToList());
					return primaryResults;
				}
				if (secondaryResults == items) secondaryResults = null;
				SecondaryResults = new ObservableCollection<EntryWrapper>(e.ToList());
				return secondaryResults;
			}
			// Null tells the caller that the result list is now items itself rather than a new
			// sorted copy.
			return null;
		}

		public void RefreshItems()
		{foreach (EntryWrapper i in items)		{ i.Refresh(); } 
		}

		#region Dependency properties

		/// <summary>
		/// Defaults to 0 until the constructor assigns the instance number.
		/// </summary>
		public static readonly DependencyProperty PageCountProperty =
			DependencyProperty.Register(
				"PageCount",
				typeof(int),
				typeof(SortableItemCollection),
				new UIPropertyMetadata(0)
			);
		public static readonly DependencyProperty CaptionProperty =
			DependencyProperty.Register(
				"Caption",
				typeof(string),
				typeof(SortableItemCollection),
				new UIPropertyMetadata(null)
			);
		#endregion Dependency properties
	}
}
