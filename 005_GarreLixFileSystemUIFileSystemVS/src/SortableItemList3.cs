/*
 * Keeps a main list of FileChangeRecord items and two derived views, a filtered one and an
 * alternate one, each built by a LINQ query and sorted on one of eight columns. Each column keeps
 * its own sort direction, which flips on every refreshing sort. All three collections share one
 * change handler. Items added to or removed from a derived view are copied into or out of the main
 * list. Items entering or leaving the main list are attached or detached. Each instance takes its
 * page number from a static counter, and reads of that number are sent to the dispatcher thread
 * when needed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using CGL = GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableItemList3 : DependencyObject, IPageSource
    {
        #region Event
        /// <summary>
        /// Called with this list and the item each time an item added to a derived view is copied
        /// into the main list; when null, no callback is made.
        /// </summary>
        public ItemRenamedHandler ItemAddedHandler = null;
        #endregion Event

        public enum SortOrder
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// The handler delegate must exist before Items is assigned, because the Items setter
        /// subscribes it; assigning first would subscribe null, and the main list would go
        /// unwatched. PageCount takes the counter's current value and then increments it, so the
        /// first instance gets 0 and the second gets 1.
        /// </summary>
        public SortableItemList3() 
        {
            _CollectionChangedHandler =
                new System.Collections.Specialized.NotifyCollectionChangedEventHandler(
                    _CollectionItems_CollectionChanged
                );
            Items = new System.Collections.ObjectModel.ObservableCollection<FileChangeRecord>();
            PageCount = _SequenceNr++;
        }

        public void LoadPages()
        {
            // Clear raises a Reset notification with no OldItems, so the change handler would not
            // detach anything; each item is therefore detached here before the list is emptied.
            foreach (FileChangeRecord item in Items) item.Detach();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a copy as an array, so later changes to Items do not show up in it.
            return Items.ToArray();
        }

        public static void Reset() 
        { 
            // Only instances created after this call start again from page 0; existing instances
            // keep their numbers.
            _SequenceNr = 0;
        }

        /// <summary>
        /// Shared by all instances; each constructor reads it and then increments it.
        /// </summary>
        private static int _SequenceNr = 0;
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register(
            "PageCount", typeof(int), typeof(SortableItemList3), new UIPropertyMetadata(0));
        public int PageCount 
        { 
            // WPF only allows GetValue on the thread that owns the object, so from any other
            // thread the read runs synchronously through Dispatcher.Invoke. The setter does no
            // such marshalling and must be called on the owning thread.
            get
            {
                DispatcherOperationCallback getter = new DispatcherOperationCallback(
                    v => (object)(int)GetValue(PageCountProperty));
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getter, new object[] { null });
                else
                    return (int)getter(null);
            }
            set { SetValue(PageCountProperty, value); }
        }
        public string DisplayNumber
        {
            // One-based: a PageCount of 0 displays as "1". The setter discards any value assigned
            // to it.
            get { return (PageCount + 1).ToString(); }
            set { }
        }
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string)
        , typeof(SortableItemList3), new UIPropertyMetadata(null)
        );
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        
        private bool _IsLoaded = false;
        public bool IsLoaded
        {
            get { return _IsLoaded; }
            set { _IsLoaded = value; }
        }

        private AppInfoGrid _CurrentSession = null;
        public AppInfoGrid CurrentSession
        {
            get { return _CurrentSession;}
            set { _CurrentSession = value; }
        }

        public FileChangeRecord SelectedItem = null;
        /// <summary>
        /// -1 means unsorted; 0 to 7 pick a column in GetSortedItems. The value indexes the
        /// eight-entry direction arrays before the switch, so any other value throws.
        /// </summary>
        public int SortColumn = -1;

        #region for Linq 
        public IEnumerable<CGL.ApplicationRecordAlt> Records = null;
        public CGL.FileRecord15 Context = null;
        #endregion for Linq

        /// <summary>
        /// Direction the next refreshing sort will use for each column; it flips after each use.
        /// Every entry starts as Ascending, the enum's default.
        /// </summary>
        private SortOrder[] EnvDictionary = new SortOrder[8];
        /// <summary>
        /// Direction used by the last refreshing sort for each column, reused by non-refreshing
        /// calls so the order stays the same.
        /// </summary>
        public SortOrder[] lastSortDirections = new SortOrder[8];

        public FileChangeRecord PrimaryItem = null;
        public FileChangeRecord SecondaryItem = null;

        private ObservableCollection<FileChangeRecord> _Items = null;
        public ObservableCollection<FileChangeRecord> Items
        {
            get { return _Items; }
            set { __SetObservableCollection(ref _Items, value); }
        }

        private ObservableCollection<FileChangeRecord> _FilterItems = null;
        public ObservableCollection<FileChangeRecord> FilteredItems
        {
            get { return _FilterItems; }
            set { __SetObservableCollection(ref _FilterItems, value); }
        }
        private ObservableCollection<FileChangeRecord> _SortFilterItems = null;
        public ObservableCollection<FileChangeRecord> AlternateItems
        {
            get { return _SortFilterItems; }
            set { __SetObservableCollection(ref _SortFilterItems, value); }
        }

        /// <summary>
        /// Moves the shared handler from the old collection to the new one, but only when the
        /// reference changes, so assigning the same collection twice never subscribes it twice.
        /// Assigning null only unsubscribes.
        /// </summary>
        private void __SetObservableCollection(ref ObservableCollection<FileChangeRecord> collection
        , ObservableCollection<FileChangeRecord> newCollection
        )
        {
            bool changed = (collection != newCollection);
            if (collection != null && changed) collection.CollectionChanged -= _CollectionChangedHandler;
            if (changed)
            {
                collection = newCollection;
                if (collection != null)
                {
                    collection.CollectionChanged += _CollectionChangedHandler;
                }
            }
        }

        private System.Collections.Specialized.NotifyCollectionChangedEventHandler
        _CollectionChangedHandler = null;

        private void _CollectionItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // When the filtered view (and the alternate view, unless unset) is the main list itself,
            // nothing is copied back, since that would add each item to the list it came from.
            bool changed = (_Items != _FilterItems) || (_SortFilterItems != null && _Items != _SortFilterItems);
            // Trace: adding an item to a separate FilteredItems copies it into _Items. That Add
            // raises this handler again with _Items as the sender, and that second call attaches
            // the item. Removing an item from a derived view removes it from the main list in the
            // same way, and the nested call detaches it. Changes made directly to _Items are never
            // copied anywhere.
            bool isItems = (sender == _Items);
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    FileChangeRecord item = (FileChangeRecord)newItem;
                    if (changed && !isItems)
                    {
                        _Items.Add(item);
                        if (ItemAddedHandler != null) ItemAddedHandler(this, item);
                    }
                    if (isItems) item.Attach();
                }
            }
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    FileChangeRecord item = (FileChangeRecord)oldItem;
                    if (changed && !isItems) _Items.Remove(item);
                    if (isItems) item.Detach();
                }
            }
        }

        /// <summary>
        /// Returns true for any index without checking it against the list.
        /// </summary>
        public bool IsValidIndex(int index)
        {
            return true;
        }

        public System.Collections.ObjectModel.ObservableCollection<FileChangeRecord>
            GetSortedItems(bool Refresh)
        {
            // Builds or refreshes the filtered view rather than the alternate one.
            return GetSortedItems(Refresh, false);
        }

        /// <summary>
        /// With IsSort false, the result keeps items that match or are empty and is stored in
        /// FilteredItems; with IsSort true, it keeps items that do not match and is stored in
        /// AlternateItems. With Refresh true, the column's next direction is used and then flipped.
        /// Example for column 2: the first refreshing call sorts by FKColumn ascending, a
        /// non-refreshing call after it repeats ascending, and the next refreshing call sorts
        /// descending. Returns the new view, or null when no query was built.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<FileChangeRecord>
            GetSortedItems(bool Refresh, bool IsSort)
        {
            System.Collections.Generic.IEnumerable<FileChangeRecord> query = null;
            if (SortColumn == -1)
            {
                // When unsorted, the view becomes the main list itself, unfiltered. The setter
                // call unsubscribes any separate old view. The field is then set directly, because
                // _Items is already subscribed through the Items setter and a second subscription
                // would fire the handler twice.
                if (!IsSort) { if (_FilterItems != _Items) FilteredItems = null; _FilterItems = _Items; }
                else { if (_SortFilterItems != _Items) AlternateItems = null; _SortFilterItems = _Items; }
            }
            else
            {
                // The direction is read before the switch, so SortColumn must be 0 to 7 here.
                SortOrder direction = Refresh ? EnvDictionary[SortColumn] : lastSortDirections[SortColumn];
                // Columns 0 to 7 map in order to FKTable, FKTableId, FKColumn, RefDB, RefTable,
                // RefTableId, RefColumn and RefCardinality. Every case uses the same where clause
                // and differs only in the key and its direction.
                switch (SortColumn)
                {
                    case 0:
                        if (direction == SortOrder.Ascending)
                        {
                            // Worked cases: a record with IsMatch false and IsEmpty true lands in
                            // both views; one with IsMatch true lands only in the filtered view;
                            // one with neither flag lands only in the alternate view. The query is
                            // deferred and runs when ToList is called below.
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.FKTable
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.FKTable descending
                                    select d;
                        }
                        break;
                    case 1:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.FKTableId
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.FKTableId descending
                                    select d;
                        }
                        break;
                    case 2:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.FKColumn
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.FKColumn descending
                                    select d;
                        }
                        break;
                    case 3:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefDB
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefDB descending
                                    select d;
                        }
                        break;
                    case 4:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefTable
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefTable descending
                                    select d;
                        }
                        break;
                    case 5:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefTableId
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefTableId descending
                                    select d;
                        }
                        break;
                    case 6:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefColumn
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefColumn descending
                                    select d;
                        }
                        break;
                    case 7:
                        if (direction == SortOrder.Ascending)
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefCardinality
                                    select d;
                        }
                        else
                        {
                            query = from d in _Items
                                    where
                                        (!IsSort && (d.IsMatch || d.IsEmpty)) ||
                                (IsSort && !d.IsMatch)
                                    orderby d.RefCardinality descending
                                    select d;
                        }
                        break;
                    default:
                        if (!IsSort) { if (_FilterItems != _Items) FilteredItems = null; _FilterItems = _Items; }
                        else { if (_SortFilterItems != _Items) AlternateItems = null; _SortFilterItems = _Items; }
                        break;
                }
            }
            // The flip happens after the direction was read, so this call uses the old value and
            // the next refreshing call gets the opposite one.
            if (Refresh && SortColumn != -1)
            {
                lastSortDirections[SortColumn] = EnvDictionary[SortColumn];
                if (EnvDictionary[SortColumn] == SortOrder.Ascending)
                {
                    EnvDictionary[SortColumn] = SortOrder.Descending;
                }
                else
                {
                    EnvDictionary[SortColumn] = SortOrder.Ascending;
                }
            }
            
            if (query != null)
            {
                if (!IsSort)
                {
                    // If the view is currently the main list, the field is cleared directly so
                    // that the setter does not unsubscribe the shared handler from _Items.
                    if (_FilterItems == _Items) _FilterItems = null;
                    // The collection constructor raises no CollectionChanged, so the copied items
                    // are not added to the main list again. Later edits to the new view do flow
                    // back through the handler, because the setter subscribes it.
                    this.FilteredItems
                     = new ObservableCollection<FileChangeRecord>(query.ToList());
                    
                    return _FilterItems;
                }
                else
                {
                    if (_SortFilterItems == _Items) _SortFilterItems = null;
                    this.AlternateItems 
                    = new ObservableCollection<FileChangeRecord>(query.ToList());

                    return _SortFilterItems;
                }
            }
            // Reached when SortColumn is -1 and the view was reset to the main list.
            return null;
        }

        public void RefreshItems()
        {
            // The views select the same item instances as the main list, so refreshing them here
            // also updates what the filtered and alternate views show.
            foreach (var d in _Items)
            {
                d.Refresh();
            }
        }
    }
}
