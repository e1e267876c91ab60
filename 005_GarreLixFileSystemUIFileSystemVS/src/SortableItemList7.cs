/*
 * Holds a list of FileItem2 entries as a page source: the source collection Items plus up to two
 * sorted views built from it by SortItems. The property setters attach a change handler to each
 * collection assigned. Items added to or removed from a separate sorted view are mirrored into
 * Items, and items entering or leaving Items get their insert or delete events. Sorting filters
 * Items into a primary or an alternate set, orders it by the chosen column, and keeps per-column
 * directions that flip on each toggling call. PageCount numbers instances in creation order from a
 * static counter that Reset sets back to zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableItemList7 : DependencyObject, IPageSource
    {
        #region properties
        public int PageCount
        {
            // Off the owning thread the read is marshalled through a blocking Dispatcher.Invoke,
            // whose single null argument the delegate ignores. The setter does no such
            // marshalling, so it must run on the owning thread.
            get
            {
                DispatcherOperationCallback f = delegate
                {
                    return (int)GetValue(PageCountProperty);
                };
                if (!this.Dispatcher.CheckAccess())
                {
                    return (int)this.Dispatcher.Invoke(f, new object[1]);
                }
                else return (int)f(null);
            }
            set
            {
                this.SetValue(PageCountProperty, value);
            }
        }
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("__181858359", typeof(int), typeof(SortableItemList7), new UIPropertyMetadata(0));
        /// <summary>
        /// Next PageCount to hand out; each constructor takes the current value and then increments
        /// it.
        /// </summary>
        private static int _Counter = 0;
        /// <summary>
        /// One-based label: a PageCount of 0 gives "1" and 4 gives "5"; assigning the property has
        /// no effect.
        /// </summary>
        public string IndexLabel
        {
            get
            {
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }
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
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("__888356998", typeof(string), typeof(SortableItemList7), new UIPropertyMetadata(null));
        public bool IsLoaded
        {
            get
            {
                return _IsLoaded;
            }
            set
            {
                _IsLoaded = value;
            }
        }
        public FileSearchQueries ColumnSort
        {
            get
            {
                return _ColumnSort;
            }
            set
            {
                _ColumnSort = value;
            }
        }
        /// <summary>
        /// All three collection setters go through _SetSource, which moves the change handler to
        /// the new collection.
        /// </summary>
        public ObservableCollection<FileItem2> Items
        {
            get { return _Items; }
            set { _SetSource(ref _Items, value); }
        }
        public ObservableCollection<FileItem2> SortedItems
        {
            get { return _Sorted; }
            set { _SetSource(ref _Sorted, value); }
        }
        public ObservableCollection<FileItem2> SortedItemsAlt
        {
            get { return _SortedAlt; }
            set { _SetSource(ref _SortedAlt, value); }
        }
        #endregion

        #region ObservableCollections
        /// <summary>
        /// The handler is moved only when a different instance arrives, so assigning the same
        /// collection again does not subscribe twice. Assigning null just detaches the old
        /// collection.
        /// </summary>
        private void _SetSource(ref ObservableCollection<FileItem2> field, ObservableCollection<FileItem2> value)
        {
            bool isNew = !(field == value);
            if (field != null && isNew) field.CollectionChanged -= _LocalChangedEvent;
            if (isNew)
            {
                field = value;
                if (field != null) field.CollectionChanged += _LocalChangedEvent;
            }
        }
        #endregion
        #region object event handlers
        /// <summary>
        /// Keeps _Items in step with changes made to a separate sorted collection. If the sorted
        /// lists (the alternate one may be unset) and source are the same instance, no mirroring
        /// happens.
        /// </summary>
        private void _LocalChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isSeparate = !(_Items == _Sorted) || (_SortedAlt != null && _Items != _SortedAlt);
            // A change raised by Items itself is never copied, only its item events fired; copying
            // it would feed Items back into itself.
            bool fromItems = sender == _Items;
            FileItem2 item;
            if (e.NewItems != null) foreach (var obj in e.NewItems)
                {
                    item = (FileItem2)obj;
                    // Adding to Items raises this handler again with Items as sender, and that
                    // nested call fires the insert events, so a mirrored item gets them once.
                    if (isSeparate && !fromItems)
                    {
                        _Items.Add(item);
                        if (ItemAdded != null) ItemAdded(this, item);
                    }
                    if (fromItems) item._ItemInsertEvents();
                }
            if (e.OldItems != null) foreach (var obj in e.OldItems)
                {
                    item = (FileItem2)obj;
                    // Removal mirrors the same way: the nested call for Items fires the delete
                    // events.
                    if (isSeparate && !fromItems) _Items.Remove(item);
                    if (fromItems) item._ItemDeleteEvents();
                }
        }
        #endregion
        #region sorting
        public bool IsIndexValid(int index)
        {
            return true;
        }

        public ObservableCollection<FileItem2> SortItems(bool toggle)
        {
            return SortItems(toggle, false);
        }

        public ObservableCollection<FileItem2> SortItems(bool toggle, bool alternate)
        {
            IEnumerable<FileItem2> sorted = null;
            // The main view keeps primary or common items and the alternate keeps non-primary
            // ones, so a common, non-primary item appears in both.
            Func<FileItem2, bool> filter = d => alternate ? !d.IsPrimary : (d.IsPrimary || d.IsCommon);
            // With no sort column the chosen view becomes Items itself and null is returned. The
            // field is set directly because the setter would attach the handler to Items a second
            // time. Setting the view to null first detaches the old separate view.
            if (SortColumn == -1)
            {
                if (!alternate) { if (_Sorted != _Items) SortedItems = null; _Sorted = _Items; } else { if (_SortedAlt != _Items) SortedItemsAlt = null; _SortedAlt = _Items; }
            }
            else
            {
                // Toggling calls use the current direction and then flip it; other calls reuse the
                // direction the last toggle used. From a fresh list, a toggle sorts ascending and
                // the next toggle sorts descending; a following non-toggling call sorts descending
                // again. SortColumn must be -1 or from 0 to 6.
                SortDirection direction = toggle ? _SortDirections[SortColumn] : PreviousSortDirections[SortColumn];
                bool ascending = direction == SortDirection.Ascending;
                switch (SortColumn)
                {
                    case 0:
                        sorted = ascending ? _Items.Where(filter).OrderBy(d => d.AppKey) : _Items.Where(filter).OrderByDescending(d => d.AppKey);
                        break;
                    case 1:
                        sorted = ascending ? _Items.Where(filter).OrderBy(d => d.FileKey) : _Items.Where(filter).OrderByDescending(d => d.FileKey);
                        break;
                    case 2:
                        sorted = ascending ? _Items.Where(filter).OrderBy(d => d.Weight) : _Items.Where(filter).OrderByDescending(d => d.Weight);
                        break;
                    case 3:
                        sorted = ascending ? _Items.Where(filter).OrderBy(d => d.CmdLineParameters) : _Items.Where(filter).OrderByDescending(d => d.CmdLineParameters);
                        break;
                    case 4:
                        sorted = ascending ? _Items.Where(filter).OrderBy(d => d.IsDefault) : _Items.Where(filter).OrderByDescending(d => d.IsDefault);
                        break;
                    // Columns 5 and 6 fall back to Items unsorted, yet a toggle still flips their
                    // stored direction below.
                    default:
                        if (!alternate) { if (_Sorted != _Items) SortedItems = null; _Sorted = _Items; } else { if (_SortedAlt != _Items) SortedItemsAlt = null; _SortedAlt = _Items; }
                        break;
                }
            }
            if (toggle && SortColumn != -1)
            {
                PreviousSortDirections[SortColumn] = _SortDirections[SortColumn];
                _SortDirections[SortColumn] = _SortDirections[SortColumn] == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            }
            if (sorted != null)
            {
                if (!alternate)
                {
                    // When the view aliases Items, the field is cleared first so the setter does
                    // not detach the handler from Items. The new collection is filled by its
                    // constructor, which raises no change events, so nothing is mirrored.
                    if (_Sorted == _Items) _Sorted = null;
                    SortedItems = new ObservableCollection<FileItem2>(sorted.ToList());
                    return _Sorted;
                }
                else
                {
                    if (_SortedAlt == _Items) _SortedAlt = null;
                    SortedItemsAlt = new ObservableCollection<FileItem2>(sorted.ToList());
                    return _SortedAlt;
                }
            }
            else return null;
        }

        /// <summary>
        /// Refreshes the source items; the sorted views hold the same FileItem2 instances, since
        /// they are filled from Items.
        /// </summary>
        public void RefreshAll()
        {
            foreach (FileItem2 item in _Items)
            {
                item.Refresh();
            }
        }
        #endregion
        #region members
        private NotifyCollectionChangedEventHandler _LocalChangedEvent;
        private bool _IsLoaded = false;
        public VerifyHandler ItemAdded = null;
        public FileItem2 SelectedItem = null;
        public int SortColumn = -1;
        private FileSearchQueries _ColumnSort = null;
        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord> DataItems = null;
        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28> DataGroups = null;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.AppEntry DataSource = null;
        /// <summary>
        /// One slot per column index; the zero default is Ascending, so every column first sorts
        /// ascending.
        /// </summary>
        private SortDirection[] _SortDirections = new SortDirection[7];
        public SortDirection[] PreviousSortDirections = new SortDirection[7];
        private ObservableCollection<FileItem2> _Items = null;
        private ObservableCollection<FileItem2> _Sorted = null;
        private ObservableCollection<FileItem2> _SortedAlt = null;
        public FileItem2 FirstItem = null;
        public FileItem2 LastItem = null;
        #endregion
        #region constructors
        public SortableItemList7()
        {
            // The handler must exist before Items is assigned, because _SetSource subscribes this
            // field to the new collection.
            _LocalChangedEvent = new NotifyCollectionChangedEventHandler(_LocalChanged);
            Items = new ObservableCollection<FileItem2>();
            PageCount = _Counter++;
        }
        #endregion
        #region public static void Reset()
        public static void Reset()
        {
            _Counter = 0;
        }
        #endregion
        #region public void LoadPages()
        public void LoadPages()
        {
            // Clear raises a reset with no old items, so the change handler removes nothing: the
            // delete events are fired here first.
            foreach (FileItem2 item in Items) item._ItemDeleteEvents();
            Items.Clear();
        }
        #endregion
        #region public IDocumentEntity[] GetPages()
        /// <summary>
        /// Returns a new array, so later changes to Items do not alter it.
        /// </summary>
        public IDocumentEntity[] GetPages()
        {
            return Items.ToArray();
        }
        #endregion

        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1,
        }
    }
}
