/*
 * Keeps a panel's list of file item views in step with up to two sorted, filtered views of it.
 * Items, PrimarySorted and SecondarySorted share one CollectionChanged handler. Entries added to
 * or removed from a separate sorted view are mirrored into Items, and entries entering or leaving
 * Items are attached or detached. GetSortedItems builds each sorted view from Items by column
 * index and direction, either pointing the view at Items itself or replacing it with a fresh copy.
 * Each new panel takes its PageCount from a static counter that Reset sets back to zero.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Serves Items as pages through GetPages, and IsIndexValid accepts every index.
	/// </summary>
	public class ShellItemsPanel : DependencyObject,IPageSource
		{
			/// <summary>
			/// Built before any collection is assigned. SetCollection subscribes and unsubscribes
			/// this one delegate on all three collections.
			/// </summary>
			private System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler;
			public static readonly System.Windows.DependencyProperty PageCountProperty =
			System.Windows.DependencyProperty.Register("PageCount", typeof(int), typeof(ShellItemsPanel), new System.Windows.UIPropertyMetadata(0));
			public int PageCount
			{
				get
				{
					// Reads the value on the object's dispatcher thread: directly when already on
					// it, otherwise through a blocking Dispatcher.Invoke. The setter does not
					// marshal, so it must run on the dispatcher thread.
					System.Windows.Threading.DispatcherOperationCallback del = delegate { return (int) GetValue(PageCountProperty); };
					return Dispatcher.CheckAccess() ? (int) del(null)
						: (int) Dispatcher.Invoke(del, new Object[1]);
				}
				set { SetValue(PageCountProperty, value); }
			}
			public string DisplayIndex
			{
				// One-based form of PageCount, e.g. PageCount 0 gives "1". The setter ignores its
				// value.
				get { return (PageCount + 1).ToString(); }
				set
				{
				}
			}
			public static readonly System.Windows.DependencyProperty TitleProperty =
			System.Windows.DependencyProperty.Register("Title", typeof(string), typeof(ShellItemsPanel), new System.Windows.UIPropertyMetadata(null));
			public string Title
			{
				get { return (string) GetValue(TitleProperty); }
				set { SetValue(TitleProperty, value); }
			}
			private bool isLoaded = false;
			public bool IsLoaded
			{
				get { return isLoaded; }
				set { isLoaded = value; }
			}
			public ShapeHandler ItemAdded = null;
			public FileItemView SelectedItem = null;
			/// <summary>
			/// Column index for GetSortedItems. -1 means unsorted and 0 to 15 pick a key. 16 falls
			/// to the unsorted default, and anything above 16 throws IndexOutOfRangeException on
			/// the 17-slot direction arrays.
			/// </summary>
			public int SortColumn = -1;
			private FileListView10 activeFilter = null;
			public FileListView10 ActiveFilter
			{
				get { return activeFilter; }
				set { activeFilter = value; }
			}

			public System.Collections.Generic.IEnumerable<FileSystemItem> Sources = null;
			public System.Collections.Generic.IEnumerable<AccessKeyEntry> Targets = null;
			public IFileEntry CurrentView = null;
			/// <summary>
			/// Live per-column directions that toggled sorts read and then flip. All slots start
			/// Ascending, the enum's zero value.
			/// </summary>
			private SortDirection[] sortDirections = new SortDirection[17];
			/// <summary>
			/// Directions read by untoggled sorts. A toggled sort stores the direction it just used
			/// here.
			/// </summary>
			public SortDirection[] DefaultSortDirections = new SortDirection[17];
			private System.Collections.ObjectModel.ObservableCollection<FileItemView> items = null;
			public System.Collections.ObjectModel.ObservableCollection<FileItemView> Items
			{
				get
				{
					return items;
				}
				set
				{
					// Goes through SetCollection so the shared handler moves from the old
					// collection to the new one.
					SetCollection(ref items, value);
				}
			}
			private System.Collections.ObjectModel.ObservableCollection<FileItemView> primarySorted = null;
			public System.Collections.ObjectModel.ObservableCollection<FileItemView> PrimarySorted
			{
				get
				{
					return primarySorted;
				}
				set
				{
					SetCollection(ref primarySorted, value);
				}
			}
			private System.Collections.ObjectModel.ObservableCollection<FileItemView> secondarySorted = null;
			public System.Collections.ObjectModel.ObservableCollection<FileItemView> SecondarySorted
			{
				get
				{
					return secondarySorted;
				}
				set
				{
					SetCollection(ref secondarySorted, value);
				}
			}
			/// <summary>
			/// Takes the backing field by ref so the unsubscribe, assignment and subscribe all act
			/// on the real field. Assigning the same reference does nothing. Swapping list A for
			/// list B unsubscribes A, stores B and subscribes B, while assigning null only
			/// unsubscribes.
			/// </summary>
			private void SetCollection(ref System.Collections.ObjectModel.ObservableCollection<FileItemView> field, System.Collections.ObjectModel.ObservableCollection<FileItemView> newValue)
			{
				bool changed = !(field==newValue);
				if( !(field==null ||!changed))
					field.CollectionChanged -= collectionChangedHandler;
				if(changed)
				{
					field = newValue;
					if(field != null)
						field.CollectionChanged += collectionChangedHandler;
				}
			}
			private void OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
			{
				// When items and primarySorted (and secondarySorted, unless unset) are the same
				// collection there is nothing to mirror, so additions are not copied back into items.
				// OnAttached runs for every entry that enters items, as OnDetached runs for every
				// entry that leaves it.
				bool isSeparate = !(items==primarySorted) || (secondarySorted!=null && items!=secondarySorted);
				// Only Items' own notifications attach or detach entries. A sorted view's change
				// gets there by re-entering this handler through the Add or Remove it performs on
				// items.
				bool fromItems = (sender==items);
				FileItemView item;
				if(e.NewItems != null)
					foreach(var obj in e.NewItems)
					{
						item = (FileItemView)obj;
						if(isSeparate && !fromItems)
						{
							// Adding to items raises items' CollectionChanged, which re-enters
							// this handler with fromItems true and calls OnAttached. ItemAdded
							// therefore fires after the entry is attached.
							items.Add(item);
						if(ItemAdded != null)
							ItemAdded(this,item);
						}
						if(fromItems)
						item.OnAttached();
					}
				if(e.OldItems != null)
					foreach(var obj in e.OldItems)
					{
						item = (FileItemView)obj;
					// Remove re-enters the handler from items, which detaches the entry. An entry
					// not in items changes nothing.
					if(isSeparate && !fromItems)
					items.Remove(item);
					if(fromItems)
					item.OnDetached();
				}
		}
		public bool IsIndexValid(int index)
		{
			// Every index is reported valid.
			return true;
		}
		public enum SortDirection
		{
			Ascending,
			Descending
		}
		public ObservableCollection<FileItemView> GetSortedItems(bool toggle)
		{
			// Builds the primary view.
			return GetSortedItems(toggle,false);
		}
		/// <summary>
		/// Rebuilds the primary view (negate false) or the secondary view (negate true) from items.
		/// The primary view keeps entries that are primary or shared, and the secondary keeps
		/// non-primary ones, so an entry that is shared but not primary lands in both. Returns the
		/// new copy, or null when the view was pointed at items itself.
		/// </summary>
		public ObservableCollection<FileItemView> GetSortedItems(bool toggle, bool negate)
		{
			System.Collections.Generic.IEnumerable<FileItemView> query = null;
			if(SortColumn == -1)
			{
				// These assignments release the previous view's handler and then write the fields
				// directly, skipping SetCollection, so no handler is attached to Items twice.
				if(!negate)
				{ if (primarySorted != items) PrimarySorted = null; primarySorted = items; }
				else
				{ if (secondarySorted != items) SecondarySorted = null; secondarySorted = items; }
			}
			else
			{
				// A toggled call uses the live direction; an untoggled call uses the stored
				// default.
				SortDirection direction = toggle ? sortDirections[SortColumn] : DefaultSortDirections[SortColumn];
				switch(SortColumn)
				{
					// Each case orders by a single key. OrderBy and OrderByDescending are stable,
					// so entries with equal keys keep their order from items.
					case 0:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Description select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Description descending select d;
					break;
					case 1:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Path select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Path descending select d;
					break;
					case 2:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Size select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Size descending select d;
					break;
					case 3:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Owner select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Owner descending select d;
					break;
					case 4:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.IsReadOnly3 select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.IsReadOnly3 descending select d;
					break;
					case 5:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Checksum select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Checksum descending select d;
					break;
					case 6:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.ModifiedDate select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.ModifiedDate descending select d;
					break;
					case 7:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.IsFolder select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.IsFolder descending select d;
					break;
					case 8:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.IsReadOnly select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.IsReadOnly descending select d;
					break;
					case 9:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Rank select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.Rank descending select d;
					break;
					case 10:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.FlagTwo select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.FlagTwo descending select d;
					break;
					case 11:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.FlagThree select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.FlagThree descending select d;
					break;
					case 12:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.AccessedOn select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.AccessedOn descending select d;
					break;
					case 13:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.TotalSize select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.TotalSize descending select d;
					break;
					case 14:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.CreatedOn select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.CreatedOn descending select d;
					break;
					case 15:
					if(direction==SortDirection.Ascending)
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.UpdatedOn select d;
					else
					query = from d in items where (negate&&!d.IsPrimary) || (!negate&&(d.IsPrimary||d.IsShared)) orderby d.UpdatedOn descending select d;
					break;
					// Column 16, the last slot of the direction arrays, has no key and is handled
					// like -1.
					default:
					if(!negate)
					{ if (primarySorted != items) PrimarySorted = null; primarySorted = items; }
					else
					{ if (secondarySorted != items) SecondarySorted = null; secondarySorted = items; }
					break;
				}
			}
			// Toggling saves the direction just used as the default, then flips the live one; e.g.
			// Ascending is used now, stored as default, and the next toggled call sorts
			// Descending. With SortColumn -1 nothing is flipped.
			if(toggle && SortColumn != -1)
			{
				DefaultSortDirections[SortColumn] = sortDirections[SortColumn];
				if(sortDirections[SortColumn] == SortDirection.Ascending)
				sortDirections[SortColumn] = SortDirection.Descending;
				else
				sortDirections[SortColumn] = SortDirection.Ascending;
			}
			if(query!=null)
			{
				if(!negate)
				{
					// Clearing the field directly when it holds items stops the setter from
					// unsubscribing the handler from items, which still needs it.
					if (primarySorted == items)
						primarySorted = null;
					// ToList materializes the filtered query into a new collection. The handler is
					// subscribed only after construction, so building the copy raises no add
					// notifications and nothing is mirrored back into items.
					PrimarySorted = new ObservableCollection<FileItemView>(query.ToList());
					return primarySorted;
				}
				else
				{
					if (secondarySorted == items)
						secondarySorted = null;
					SecondarySorted = new ObservableCollection<FileItemView>(query.ToList());
					return secondarySorted;
				}
			}
			// Reached for SortColumn -1 and for the default case, after the view was pointed at
			// items.
			return null;
		}
		public void RefreshAll()
		{
			// Needs Items to be non-null; after Items is set to null this throws.
			foreach(var item in items)
				item.Refresh();
		}
		public FileItemView FocusedItem = null;
		public FileItemView AnchorItem = null;
		public ShellItemsPanel()
		{
			// Must come before Items is assigned, because SetCollection subscribes this field and
			// a null handler would leave Items unwatched.
			collectionChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged);
			Items = new ObservableCollection<FileItemView>();
			// The first panel gets 0, the next 1, and so on until Reset.
			PageCount = instanceCounter++;
		}
		private static int instanceCounter = 0;
		public static void Reset()
		{
			// Only panels created afterwards are affected; existing panels keep their PageCount.
			instanceCounter = 0;
		}
		public void LoadPages()
		{
			// Clearing raises a Reset notification whose NewItems and OldItems are null, so
			// cleared entries get OnDetached here before the clear.
			foreach (FileItemView item in Items) item.OnDetached();
			Items.Clear();
		}
		public IDocumentEntity[] GetPages()
		{
			// Returns a new array, so later changes to Items do not alter it.
			return Items.ToArray();
		}
	}
	}
