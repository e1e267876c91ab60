/*
 * Holds one page of file entries as a master Items collection plus filtered or sorted copies, and
 * keeps the copies and Items in step. Every non-null collection set through a property is hooked
 * to ItemsCollectionChanged. That handler mirrors adds and removals made in a copy back into
 * Items, and reloads or flushes entries entering or leaving Items. BuildView filters Items by edit
 * state, orders them by FileId and publishes the result as FilteredItems or SortedItems, flipping
 * a stored direction on each toggle. Instances take sequential page numbers from a static counter
 * that Reset zeroes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Controls;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FilterableItemList2 : DependencyObject, IPageSource
    {
        private NotifyCollectionChangedEventHandler _collectionChangedHandler;

        public FilterableItemList2()
        {
            // Created before Items is set on the next line, because SetCollection subscribes this
            // one delegate instance and later unsubscribes it by reference.
            _collectionChangedHandler = new NotifyCollectionChangedEventHandler(ItemsCollectionChanged);
            Items = new ObservableCollection<FileEntryViewModel3>();
            // After Reset, the first list gets PageCount 0, the next gets 1, and so on.
            PageCount = _nextId++;
        }

        public static void Reset() { _nextId = 0; }
        /// <summary>
        /// Each item is flushed before the clear, because Clear raises a Reset notification with no
        /// OldItems, so the change handler would flush nothing.
        /// </summary>
        public void LoadPages() { foreach (FileEntryViewModel3 item in Items) item.Flush(); Items.Clear(); }
        public IDocumentEntity[] GetPages() { return Items.ToArray(); }

        // New properties (Dependency Property):
        public int PageCount
        {
            get
            {
                // GetValue must run on the object's dispatcher thread, so a read from another
                // thread is sent there with Invoke, which blocks until the value comes back.
                DispatcherOperationCallback callback = new DispatcherOperationCallback(delegate(object v) { return (int)GetValue(PageCountProperty); });
                if (!this.Dispatcher.CheckAccess()) return (int)this.Dispatcher.Invoke(callback, new object[1]);
                else return (int)callback(null);
            }
            set { SetValue(PageCountProperty, value); }
        }
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FilterableItemList2), new UIPropertyMetadata(0));
        public string FullName { get { return (string)GetValue(FullNameProperty); } set { SetValue(FullNameProperty, value); } }
        public static readonly DependencyProperty FullNameProperty = DependencyProperty.Register("FullName", typeof(string), typeof(FilterableItemList2), new UIPropertyMetadata(null));

        public string DisplayIndex { get { return (PageCount + 1).ToString(); } set { } }

        public bool IsLoaded { get { return _isLoaded; } set { _isLoaded = value; } }

        public IPagedDocument Parent { get { return _parent; } set { _parent = value; } }

        public ObservableCollection<FileEntryViewModel3> Items { get { return _items; } set { SetCollection(ref _items, value); } }
        public ObservableCollection<FileEntryViewModel3> FilteredItems { get { return _filteredItems; } set { SetCollection(ref _filteredItems, value); } }
        public ObservableCollection<FileEntryViewModel3> SortedItems { get { return _sortedItems; } set { SetCollection(ref _sortedItems, value); } }

        /// <summary>
        /// The old collection is unhooked only once none of the three fields still refers to it,
        /// since the copies may share Items; a non-null new collection is hooked.
        /// </summary>
        private void SetCollection(ref ObservableCollection<FileEntryViewModel3> field, ObservableCollection<FileEntryViewModel3> value)
        {
            bool isChanged = field != value;
            ObservableCollection<FileEntryViewModel3> old = field;
            if (isChanged)
            {
                field = value;
                if (old != null && old != _items && old != _filteredItems && old != _sortedItems) old.CollectionChanged -= _collectionChangedHandler;
                if (field != null) field.CollectionChanged += _collectionChangedHandler;
            }
        }

        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Since sender != _items already makes this true, the add and remove tests below
            // reduce to whether the change came from a copy rather than from Items.
            bool isSeparateView = _items != _filteredItems || sender != _items;
            bool isFromItems = sender == _items;
            FileEntryViewModel3 item;
            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    item = (FileEntryViewModel3)newItem;
                    if (isSeparateView && !isFromItems)
                    {
                        // Adding to Items raises this handler again with Items as sender, so the
                        // mirrored entry is then reloaded there.
                        _items.Add(item);
                        if (itemAdded != null) itemAdded(this, item);
                    }
                    if (isFromItems) item.Reload();
                }
            }
            // For a Replace made in Items, both lists are filled, so the new entry is reloaded and
            // the old one flushed.
            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                {
                    item = (FileEntryViewModel3)oldItem;
                    if (isSeparateView && !isFromItems) _items.Remove(item);
                    if (isFromItems) item.Flush();
                }
            }
        }

        public bool CanSelect(int index) { return true; }

        public ObservableCollection<FileEntryViewModel3> BuildView(bool toggleSort)
        {
            return BuildView(toggleSort, false);
        }

        public ObservableCollection<FileEntryViewModel3> BuildView(bool toggleSort, bool showAll)
        {
            IEnumerable<FileEntryViewModel3> view = null;
            FilterState state = new FilterState();
            state.showAll = showAll;
            // SortIndex -1 means no sort. The view field is pointed straight at Items, bypassing
            // the setter, and the method returns null. toggleSort then changes no direction.
            if (SortIndex == -1)
            {
                // Setting the property to null first detaches the old copy's handler where no
                // other field holds it; the direct field write then adds no second subscription to
                // Items.
                if (!state.showAll) { if (_filteredItems != _items) FilteredItems = null; _filteredItems = _items; } else { if (_sortedItems != _items) SortedItems = null; _sortedItems = _items; }
            }
            else
            {
                // With toggleSort the pending direction is used; without it, the direction last
                // applied is repeated.
                SortDirection direction = toggleSort ? _sortDirections[SortIndex] : defaultSortDirections[SortIndex];
                switch (SortIndex)
                {
                    case 0:
                        // Both predicates keep entries that cannot be edited when showAll is set,
                        // and otherwise entries that can be edited or saved. For example, an entry
                        // with CanEdit false and CanSave true passes only without showAll.
                        if (direction == SortDirection.Ascending)
                            view = _items.Where(state.MatchesPrimary).OrderBy(d => d.FileId);
                        else
                            view = _items.Where(state.MatchesSecondary).OrderByDescending(d => d.FileId);
                        break;
                    default:
                        if (!state.showAll) { if (_filteredItems != _items) FilteredItems = null; _filteredItems = _items; } else { if (_sortedItems != _items) SortedItems = null; _sortedItems = _items; }
                        break;
                }
            }
            // Trace for SortIndex 0, with both arrays starting at Ascending: BuildView(true) sorts
            // ascending, records Ascending as the default and flips the pending direction to
            // Descending. A second BuildView(true) sorts descending and flips it back. A following
            // BuildView(false) then reuses Descending.
            if (toggleSort && SortIndex >= 0)
            {
                defaultSortDirections[SortIndex] = _sortDirections[SortIndex];
                if (_sortDirections[SortIndex] == SortDirection.Ascending) _sortDirections[SortIndex] = SortDirection.Descending;
                else _sortDirections[SortIndex] = SortDirection.Ascending;
            }
            if (view != null)
            {
                if (!state.showAll)
                {
                    // The result is a snapshot, so later changes to Items don't reach it, but adds
                    // and removals made in it flow back to Items through its subscription.
                    FilteredItems = new ObservableCollection<FileEntryViewModel3>(view.ToList());
                    return _filteredItems;
                }
                else
                {
                    SortedItems = new ObservableCollection<FileEntryViewModel3>(view.ToList());
                    return _sortedItems;
                }
            }
            else return null;
        }

        public void RefreshAll()
        {
            foreach (FileEntryViewModel3 item in _items)
            {
                item.ApplyFileId();
            }
        }

        private bool _isLoaded = false;
        public ErrorRaisedHandler itemAdded = null;
        public FileEntryViewModel3 CurrentItem = null;
        public int SortIndex = -1;
        private IPagedDocument _parent = null;
        public IEnumerable<IFileQuerySource> Source = null;
        public FileEntity3 LookupData = null;
        /// <summary>
        /// Each array has one slot, so only SortIndex 0 has a stored direction; the slot starts at
        /// Ascending, the enum's zero value.
        /// </summary>
        private SortDirection[] _sortDirections = new SortDirection[1];
        public SortDirection[] defaultSortDirections = new SortDirection[1];
        private ObservableCollection<FileEntryViewModel3> _items = null;
        private ObservableCollection<FileEntryViewModel3> _filteredItems = null;
        private ObservableCollection<FileEntryViewModel3> _sortedItems = null;
        public FileEntryViewModel3 AnchorItem = null;
        public FileEntryViewModel3 PendingItem = null;
        private static int _nextId = 0;

        private sealed class FilterState
        {
            public bool showAll;

            public bool MatchesPrimary(FileEntryViewModel3 d)
            {
                return (showAll && !d.CanEdit) || (!showAll && (d.CanEdit || d.CanSave));
            }

            public bool MatchesSecondary(FileEntryViewModel3 d)
            {
                return (showAll && !d.CanEdit) || (!showAll && (d.CanEdit || d.CanSave));
            }
        }

        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1,
        }
    }
}
