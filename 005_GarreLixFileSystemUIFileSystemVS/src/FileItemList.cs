/*
 * Keeps the full set of FileItem7 entries in Items and builds sorted, filtered copies of it as
 * PrimaryItems (folders and shortcuts) and SecondaryItems (non-folders). All three collections
 * share one change handler. Items added to or removed from a separate view are mirrored into
 * Items, and only changes to Items attach or detach items. ApplySort reads SortColumn and the
 * per-column direction arrays. It then either replaces the chosen view with a new snapshot or
 * points it back at Items. PageCount is a dependency property seeded from a static counter that
 * Reset rewinds.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	public class FileItemList : DependencyObject, IPageSource {
		public int PageCount {
			get {
				// Off the dispatcher thread the read is marshalled through Invoke, since
				// dependency property values may only be read on the owning thread; the callback
				// ignores its argument.
				DispatcherOperationCallback callback = new DispatcherOperationCallback(v => (int)GetValue(PageCountProperty));
				if (!Dispatcher.CheckAccess())
					return (int)Dispatcher.Invoke(callback, new object[1]);
				else
					return (int)callback(null);
			}
			// Unlike the getter, this doesn't marshal, so it must run on the object's dispatcher
			// thread.
			set {
				this.SetValue(PageCountProperty, value);
			}
		}
		public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register(
			"PageCount", typeof(int), typeof(FileItemList), new UIPropertyMetadata(0));
		public string DisplayNumber {
			get {
				// One-based form of PageCount: the third instance created after Reset has
				// PageCount 2 and shows "3". The setter discards its value.
				return (PageCount + 1).ToString();
			}
			set {
			}
		}
		public string Caption {
			get {
				return (string)GetValue(CaptionProperty);
			}
			set {
				this.SetValue(CaptionProperty, value);
			}
		}
		public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
			"Caption", typeof(string), typeof(FileItemList), new UIPropertyMetadata(null));
		private static int instanceCounter = 0;
		public bool IsLoaded {
			get {
				return isLoaded;
			}
			set {
				isLoaded = value;
			}
		}
		public FileNoteViewModel Document {
			get {
				return document;
			}
			set {
				document = value;
			}
		}
		private NotifyCollectionChangedEventHandler collectionChangedHandler;
		public FileItemList() {
			// The handler must exist before Items is assigned, because SetCollection subscribes it
			// at that moment.
			collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
			Items = new ObservableCollection<FileItem7>();
			PageCount = instanceCounter++;
		}
		public static void Reset() {
			instanceCounter = 0;
		}
		public void LoadPages() {
			// Items are detached by hand because Clear raises a Reset event with no OldItems, so
			// OnCollectionChanged would not detach them.
			foreach (FileItem7 item in Items) item.Detach();
			Items.Clear();
		}
		private bool isLoaded = false;
		public ItemDeclinedHandler ItemAdded = null;
		public FileItem7 SelectedItem = null;
		public int SortColumn = -1;
		private FileNoteViewModel document = null;
		public System.Collections.Generic.IEnumerable<DataRecord6> ShareRecords = null;
		public System.Collections.Generic.IEnumerable<CredentialEntry> ShareEntries = null;
		public FolderEntry4 StorageContext = null;
		private SortDirection[] nextSortStates = new SortDirection[8];
		public SortDirection[] SavedSortStates = new SortDirection[8];
		public enum SortDirection : int {
			Ascending = 0,
			Descending = 1
		}
		public IDocumentEntity[] GetPages() {
			return Items.ToArray();
		}
		private ObservableCollection<FileItem7> items = null;
		public ObservableCollection<FileItem7> Items {
			get {
				return items;
			}
			set {
				SetCollection(ref items, value);
			}
		}
		private ObservableCollection<FileItem7> primaryItems = null;
		public ObservableCollection<FileItem7> PrimaryItems {
			get {
				return primaryItems;
			}
			set {
				SetCollection(ref primaryItems, value);
			}
		}
		private ObservableCollection<FileItem7> secondaryItems = null;

		public ObservableCollection<FileItem7> SecondaryItems {
			get {
				return secondaryItems;
			}
			set {
				SetCollection(ref secondaryItems, value);
			}
		}
		private void SetCollection(ref ObservableCollection<FileItem7> field, ObservableCollection<FileItem7> value) {
			// Reassigning the same instance does nothing, so this path never subscribes a
			// collection twice.
			bool changed = field != value;
			if (field != null && changed)
				field.CollectionChanged -= collectionChangedHandler;
			if (changed) {
				field = value;
				if (field != null)
					field.CollectionChanged += collectionChangedHandler;
			}
		}
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
			// The views count as separate only when PrimaryItems (or SecondaryItems, unless unset) is
			// a different instance from Items, as after a sort builds a new collection.
			var isFiltered = primaryItems != items || (secondaryItems != null && secondaryItems != items);
			var fromItems = sender == items;
			if (e.NewItems != null) {
				foreach (FileItem7 item in e.NewItems) {
					// An item added to a separate view is copied into Items. That Add re-enters
					// this handler with Items as sender, which attaches the item, so the view's
					// own event never attaches.
					if (isFiltered && !fromItems) {
						items.Add(item);
						if (ItemAdded != null)
							ItemAdded(this, item);

					}
					if (fromItems)
						item.Attach();
				}
			}
			if (e.OldItems != null) {
				foreach (FileItem7 item in e.OldItems) {
					// Removals mirror the same way, and the nested event from Items does the
					// detaching.
					if (isFiltered && !fromItems)
						items.Remove(item);
					if (fromItems)
						item.Detach();
				}
			}
		}
		public FileItem7 AnchorItem = null;
		public FileItem7 LastItem = null;

		public bool IsSortableColumn(int column) {
			// Column 4 has no case in ApplySort.
			return column != 4;
		}
		public ObservableCollection<FileItem7> ApplySort(bool toggle) {
			return ApplySort(toggle, false);
		}
		public ObservableCollection<FileItem7> ApplySort(bool toggle, bool isSecondary) {
			System.Collections.Generic.IEnumerable<FileItem7> sorted = null;
			if (SortColumn == -1) {
				// The PrimaryItems setter unsubscribes the old view, then the field is pointed at
				// Items directly so Items isn't subscribed a second time.
				if (!isSecondary)
					{ if (primaryItems != items) PrimaryItems = null; primaryItems = items; }
				else
					{ if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
			} else {
				// SortColumn must be -1 or 0 to 7, as it indexes the eight-entry arrays. Toggling
				// takes the pending direction, while a plain call reuses the saved one and keeps
				// the last order.
				SortDirection direction = toggle ? nextSortStates[SortColumn] : SavedSortStates[SortColumn];
				switch (SortColumn) {
				case 0:
					// Primary views keep folders and shortcuts, secondary views keep non-folders,
					// so a shortcut that isn't a folder lands in both.
					if (direction == SortDirection.Ascending)
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderBy(d => d.Name);
					else
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderByDescending(d => d.Name);
					break;
				case 1:
					if (direction == SortDirection.Ascending)
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderBy(d => d.FileType);
					else
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderByDescending(d => d.FileType);
					break;
				case 2:
					if (direction == SortDirection.Ascending)
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderBy(d => d.CreatedTime);
					else
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderByDescending(d => d.CreatedTime);
					break;
				case 3:
					if (direction == SortDirection.Ascending)
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderBy(d => d.LastModified);
					else
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderByDescending(d => d.LastModified);
					break;
				case 5:
					if (direction == SortDirection.Ascending)
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderBy(d => d.Title);
					else
						sorted = items.Where(d => (isSecondary && !d.IsFolder) || (!isSecondary && (d.IsFolder || d.IsShortcut))).OrderByDescending(d => d.Title);
					break;
				// Columns without a sort key, such as 4, reset the view to Items as SortColumn -1
				// does.
				default:
					if (!isSecondary)
						{ if (primaryItems != items) PrimaryItems = null; primaryItems = items; }
					else
						{ if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
					break;
				}
			}
			// This flips only after the direction was read. On a fresh column the first toggle
			// sorts ascending, the second descending, then ascending again. It also runs for
			// columns that don't sort.
			if (toggle && SortColumn != -1) {
				SavedSortStates[SortColumn] = nextSortStates[SortColumn];
				if (nextSortStates[SortColumn] == SortDirection.Ascending)
					nextSortStates[SortColumn] = SortDirection.Descending;
				else
					nextSortStates[SortColumn] = SortDirection.Ascending;
			}
			// Returns null when no sort was applied and the view is Items itself.
			if (sorted != null) {
				if (!isSecondary) {
					// Clearing the field first keeps the setter from unsubscribing Items, which
					// still needs its handler.
					if (primaryItems == items) primaryItems = null;
					// ToList takes a snapshot, so later changes to Items don't reach the view;
					// only changes made to the view flow back.
					PrimaryItems = new ObservableCollection<FileItem7>(sorted.ToList());
					return primaryItems;
				} else {
					if (secondaryItems == items) secondaryItems = null;
					SecondaryItems = new ObservableCollection<FileItem7>(sorted.ToList());
					return secondaryItems;
				}
			} else
				return null;
		}
		public void RefreshItems() {
			// Walks Items rather than the sorted views.
			foreach (var item in items) {
				item.Refresh();

			}
		}
	}
}
