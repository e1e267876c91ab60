/*
 * Keeps a list of ColumnEntry2 entries in Items and builds filtered, ordered copies of it in
 * AscendingItems and DescendingItems, chosen by a column number. One collection-changed handler is
 * attached to each of these collections that is a distinct instance; it copies adds and removes
 * made on a sorted copy back into Items and calls per-entry methods when Items itself changes.
 * SortItems either points a copy at Items, when there is no sort column or the column has no case,
 * or replaces it with a new ordered copy, moving the subscription through the property setters,
 * and flips the per-column direction when asked to toggle. PageCount and Title are WPF dependency
 * properties; PageCount is read through the object's Dispatcher from other threads and starts at a
 * value taken from a static counter that Reset sets back to zero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Windows;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// As a DependencyObject the instance belongs to the Dispatcher of the thread that creates it,
    /// and PageCount reads are routed through that Dispatcher.
    /// </summary>
    public class ItemListModel : DependencyObject, IPageSource
    {

        #region Private and protected Members
        private bool _isLoaded = false;
        #endregion 

        #region Public Events

        /// <summary>
        /// A plain delegate field, not an event; it is raised only when an entry added to a
        /// separate sorted copy is copied into Items, never for entries added to Items directly.
        /// </summary>
        public ItemFlaggedHandler ItemAdded = null;

        #endregion 

        #region Public Members

        public ColumnEntry2 CurrentItem = null;

        /// <summary>
        /// -1 means no sort column; any other value indexes the 13-slot direction arrays, so values
        /// outside -1 to 12 throw IndexOutOfRangeException in SortItems.
        /// </summary>
        public int SortColumn = -1;

        private ColumnCatalog _selection = null;

        public IEnumerable<FileEntry16> FileEntries = null;
        public IEnumerable<FolderEntry3> FolderEntries = null;

        public DataRecord7 ViewOptions = null;

        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;
            }
        }

        public ColumnCatalog Selection
        {
            get
            {
                return _selection;
            }
            set
            {
                _selection = value;
            }
        }

        public ColumnEntry2 HoverItem = null;

        #endregion

        #region Sort

        /// <summary>
        /// The direction the next toggling sort of each column will use; every slot starts as
        /// Ascending because it is the zero value.
        /// </summary>
        SortDirection[] _nextSortStates = new SortDirection[13];
        /// <summary>
        /// The direction last applied to each column, used when SortItems is called without
        /// toggling.
        /// </summary>
        public SortDirection[] SortStates = new SortDirection[13];

        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1
        }

        #endregion 

        #region Overload Members

        #region Items

        private ObservableCollection<ColumnEntry2> _items = null;
        /// <summary>
        /// The setter only moves the change subscription to the new collection; AscendingItems and
        /// DescendingItems are left as they are.
        /// </summary>
        public ObservableCollection<ColumnEntry2> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _SetItems(ref _items, value);
            }
        }
        #endregion
        #region AscendingItems

        private ObservableCollection<ColumnEntry2> _ascendingItems = null;
        public ObservableCollection<ColumnEntry2> AscendingItems
        {
            get
            {
                return _ascendingItems;
            }
            set
            {
                _SetItems(ref _ascendingItems, value);
            }
        }
        #endregion
        #region DescendingItems

        private ObservableCollection<ColumnEntry2> _descendingItems = null;
        public ObservableCollection<ColumnEntry2> DescendingItems
        {
            get
            {
                return _descendingItems;
            }
            set
            {
                _SetItems(ref _descendingItems, value);
            }
        }
        #endregion

        /// <summary>
        /// Shared by all three setters through ref. Assigning the instance already held does
        /// nothing, so the handler is never attached twice to one collection; a null value only
        /// detaches the old one.
        /// </summary>
        private void _SetItems(ref ObservableCollection<ColumnEntry2> target, ObservableCollection<ColumnEntry2> value)
        {
            bool flag = target != value;
            if (target != null && flag)
                target.CollectionChanged -= _itemsChangedHandler;
            if (flag)
            {
                target = value;
                if (target != null)
                    target.CollectionChanged += _itemsChangedHandler;
            }
        }

        /// <summary>
        /// Kept in one field so the same delegate instance can be removed with -=; it must exist
        /// before Items is first assigned in the constructor.
        /// </summary>
        private NotifyCollectionChangedEventHandler _itemsChangedHandler;

        /// <summary>
        /// One handler serves all three collections. The first flag is false while AscendingItems,
        /// and DescendingItems unless unset, is the very Items instance, which happens when no sort
        /// column is set. In that case
        /// nothing is mirrored, because it would add each entry to the list it came from.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isSeparate = _items != _ascendingItems || (_descendingItems != null && _items != _descendingItems);
            // Entries added straight to Items arrive with Items as the sender; entries added to a
            // sorted copy arrive with that copy as the sender.
            bool fromItems = sender == _items;

            if (e.NewItems != null)
                foreach (object obj in e.NewItems)
                {
                    ColumnEntry2 item = (ColumnEntry2)obj;
                    // Adding to Items raises its own notification with Items as the sender, so the
                    // nested call runs _1760415547 on the entry before ItemAdded is raised here.
                    if (isSeparate && !fromItems)
                    {
                        _items.Add(item);
                        if (ItemAdded != null)
                            ItemAdded(this, item);
                    }
                    // Runs only once per entry: for an entry mirrored from a copy it runs in the
                    // nested Items notification, not in the copy's.
                    if (fromItems)
                        item._1760415547();
                }
            if (e.OldItems != null)
                foreach (object obj in e.OldItems)
                {
                    ColumnEntry2 item = (ColumnEntry2)obj;
                    // Removing from Items in turn raises Items' notification, which calls
                    // _1022521303 on the entry.
                    if (isSeparate && !fromItems)
                        _items.Remove(item);
                    // Mirrors the add path: each entry leaving Items gets _1022521303 whether it
                    // was removed directly or through a sorted copy.
                    if (fromItems)
                        item._1022521303();
                }
        }

        #region <Properties.Items>

        public int PageCount
        {
            get
            {
                DispatcherOperationCallback callback = delegate
                {
                    return (int)GetValue(PageCountProperty);
                };
                // From a thread that does not own the Dispatcher the read blocks until the owning
                // thread runs the callback; the one-slot argument array only carries a null the
                // callback ignores.
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(callback, new object[1]);
                else
                    return (int)callback(null);
            }
            set
            {
                // Unlike the getter, the setter is not marshalled, and SetValue requires the
                // owning thread.
                SetValue(PageCountProperty, value);
            }
        }

        /// <summary>
        /// The metadata default of 0 is replaced in the constructor by the counter value.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(ItemListModel), new UIPropertyMetadata(0));

        #endregion

        #region <Properties.Items.Extensions>

        public string DisplayNumber
        {
            get
            {
                // One-based form of PageCount, e.g. PageCount 0 gives "1" and PageCount 4 gives
                // "5"; assigned values are discarded.
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }

        #endregion

        #region <Properties.ItemsExtensions.ChangeItemType>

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

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ItemListModel), new UIPropertyMetadata(null));

        #endregion

        #region Overload Methods

        public bool CanUseIndex(int index)
        {
            // Column 6 is the one index reported as unusable; SortItems has no case for it, so it
            // ends in the default branch.
            return !(index == 6);
        }

        public ObservableCollection<ColumnEntry2> SortItems(bool toggle)
        {
            // Sorts into the ascending list, the one kept in AscendingItems.
            return SortItems(toggle, false);
        }

        /// <summary>
        /// Returns the new sorted collection, or null when the chosen list was pointed at Items
        /// instead. The forDescendingList flag picks both the target list and the filter, not the
        /// order; the order comes from the stored direction of SortColumn.
        /// </summary>
        public ObservableCollection<ColumnEntry2> SortItems(bool toggle, bool forDescendingList)
        {
            IEnumerable<ColumnEntry2> sorted = null;
            SortDirection direction;

            // With no sort column the chosen list becomes Items itself, unfiltered. It is written
            // to the field directly after any previous sorted copy is detached, so Items is not
            // subscribed twice. The method then returns null because nothing was sorted.
            if (SortColumn == -1)
            {
                if (forDescendingList == false)
                {
                    if (_ascendingItems != _items)
                        AscendingItems = null;
                    _ascendingItems = _items;
                }
                else
                {
                    if (_descendingItems != _items)
                        DescendingItems = null;
                    _descendingItems = _items;
                }
            }
            else
            {
                // Example with fresh arrays and SortColumn 2: a toggling call reads
                // _nextSortStates[2], which is Ascending; a non-toggling call reads SortStates[2].
                direction = toggle ? _nextSortStates[SortColumn] : SortStates[SortColumn];
                switch (SortColumn)
                {
                    case 0:
                        {
                            // For the ascending list an entry passes when __1267499714 or
                            // _1103362735 is true; for the descending list only when __1267499714
                            // is false. Cases 0 to 10 differ only in the ordering key.
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._904802850 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._904802850 descending select d;
                            break;
                        }
                    case 1:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._1271614141 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._1271614141 descending select d;
                            break;
                        }
                    case 2:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__203576630 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__203576630 descending select d;
                            break;
                        }
                    case 3:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__538537694 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__538537694 descending select d;
                            break;
                        }
                    case 4:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._1002456835 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._1002456835 descending select d;
                            break;
                        }
                    case 5:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__67752258 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__67752258 descending select d;
                            break;
                        }
                    case 7:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__1615371091 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__1615371091 descending select d;
                            break;
                        }
                    case 8:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__1425929487 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__1425929487 descending select d;
                            break;
                        }
                    case 9:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__1687683897 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d.__1687683897 descending select d;
                            break;
                        }
                    case 10:
                        {
                            sorted = direction == SortDirection.Ascending ?
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._1322469778 select d :
                                           from d in _items where forDescendingList == false ? (d.__1267499714 || d._1103362735) : d.__1267499714 == false orderby d._1322469778 descending select d;
                            break;
                        }
                    // Reached for columns 6, 11 and 12; handled like the no-column path, so sorted
                    // stays null and the method returns null.
                    default:
                        {
                            if (forDescendingList == false)
                            {
                                if (_ascendingItems != _items)
                                    AscendingItems = null;
                                _ascendingItems = _items;
                            }
                            else
                            {
                                if (_descendingItems != _items)
                                    DescendingItems = null;
                                _descendingItems = _items;
                            }
                            break;
                        }
                }
            }

            // Example for column 2 from fresh arrays: the first toggle sets SortStates[2] to
            // Ascending and the next state to Descending; the second toggle sorts Descending and
            // sets the next state back to Ascending. Column 6 is flipped too, though it sorts
            // nothing.
            if (toggle && SortColumn != -1)
            {
                SortStates[SortColumn] = _nextSortStates[SortColumn];
                if (_nextSortStates[SortColumn] == SortDirection.Ascending)
                    _nextSortStates[SortColumn] = SortDirection.Descending;
                else
                    _nextSortStates[SortColumn] = SortDirection.Ascending;
            }

            if (sorted != null)
            {
                if (forDescendingList == false)
                {
                    // Clearing the field first stops the setter from detaching the handler from
                    // Items, which is the instance the field still points at.
                    if (_ascendingItems == _items)
                        _ascendingItems = null;
                    // ToList runs the lazy query over _items now, so the copy holds a snapshot;
                    // later changes reach Items only through the handler, not the other way round.
                    AscendingItems = new ObservableCollection<ColumnEntry2>(sorted.ToList());
                    return _ascendingItems;
                }
                else
                {
                    if (_descendingItems == _items)
                        _descendingItems = null;
                    // Same as the ascending path: the field is cleared first when it shares Items
                    // so Items keeps its subscription.
                    DescendingItems = new ObservableCollection<ColumnEntry2>(sorted.ToList());
                    return _descendingItems;
                }
            }
            else
                return null;
        }

        public void RefreshItems()
        {
            // Visits Items only; entries in the sorted copies came from Items or were copied into
            // it, so they are covered unless removed from Items directly.
            foreach (ColumnEntry2 item in _items)
                item._2118510386();
        }
        #endregion

        #endregion

        public ColumnEntry2 AnchorItem = null;

        /// <summary>
        /// Shared by every instance; each constructor takes the current value and increments it.
        /// </summary>
        private static int _instanceCounter = 0;

        public ItemListModel()
        {
            // Must come before the Items assignment, because the setter subscribes whatever
            // _itemsChangedHandler holds at that moment.
            _itemsChangedHandler = new NotifyCollectionChangedEventHandler(OnItemsChanged);

            Items = new ObservableCollection<ColumnEntry2>();

            // Example: after Reset, the first instance gets PageCount 0 and the second 1, so their
            // DisplayNumber values are "1" and "2".
            PageCount = _instanceCounter++;
        }

        public static void Reset()
        {
            // Only affects instances created afterwards; existing PageCount values are not
            // renumbered.
            _instanceCounter = 0;
        }

        public void LoadPages()
        {
            // Clearing Items raises a reset notification, which carries no NewItems or OldItems.
            // The handler therefore calls nothing per entry, so each entry is released here first;
            // the sorted copies keep their contents.
            foreach (ColumnEntry2 item in _items)
                item._1022521303();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // ToArray yields a ColumnEntry2 array, returned as IDocumentEntity[] through array
            // covariance, so storing any other IDocumentEntity type into it throws
            // ArrayTypeMismatchException.
            return Items.ToArray<ColumnEntry2>();
        }
    }
}
