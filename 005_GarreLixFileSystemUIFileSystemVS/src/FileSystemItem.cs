/*
 * Keeps a page's master list of ChangeItem objects and builds filtered, sorted copies of it for
 * two views. Items is the master collection. PrimaryView and SecondaryView either refer to Items
 * itself or hold a sorted copy, and the private SetValue attaches one shared handler to each
 * distinct collection. Adding to or removing from a copied view is mirrored into Items, and
 * changes to Items call MyIndexAssign or MyDelete on the affected items. GetSortedItems reads
 * SortColumn and two six-entry direction arrays, and can flip the direction for the next call.
 * Each instance takes its PageCount from a static counter that Reset sets back to zero.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.Data;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileSystemItem : DependencyObject, IPageSource
    {
        public FileSystemItem()
        {
            // The handler is created before Items is assigned, because the Items setter attaches
            // CollectionChanged and would attach nothing while it is still null.
            CollectionChanged = new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            this.Items = new ObservableCollection<ChangeItem>();
            // Takes the counter value and then increments it, so after Reset the next three
            // instances get 0, 1 and 2.
            PageCount = InstanceCount++;
        }

        /// <summary>
        /// Shared by all instances; the constructor increments it and only Reset sets it back.
        /// </summary>
        static int InstanceCount = 0;
        private bool _IsLoaded = false;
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
        /// <summary>
        /// Existing instances keep their PageCount, and only items created afterwards are numbered
        /// from 0 again, so old and new items can share a number.
        /// </summary>
        public static void Reset()
        {
            InstanceCount = 0;
        }
        public readonly static DependencyProperty PageCountProperty =
           DependencyProperty.Register("PageCount", typeof(int), typeof(FileSystemItem), new UIPropertyMetadata(0));

        public int PageCount
        {
            get
            {
                // GetValue must run on the object's dispatcher thread, so a call from another
                // thread is sent there with a blocking Dispatcher.Invoke and the boxed result is
                // unboxed. The setter does no such switch and has to be called on that thread.
                var _operation_callback = new DispatcherOperationCallback(delegate
                {
                    return (int)GetValue(PageCountProperty);
                });
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(_operation_callback, null);
                else
                    return (int)_operation_callback(null);
            }
            set
            {
                SetValue(PageCountProperty, value);
            }
        }

        /// <summary>
        /// One-based label for display: a PageCount of 4 gives "5". Assignments are ignored.
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                return (PageCount + 1).ToString();
            }
            set { }
        }

        public readonly static DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(FileSystemItem), new UIPropertyMetadata(null));

        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }
        private FileStreamViewModel _Owner = null;
        public FileStreamViewModel Owner
        {
            get
            {
                return _Owner;
            }
            set
            {
                _Owner = value;
            }
        }
        /// <summary>
        /// Called with this item and the ChangeItem only when an item added to a copied view is
        /// mirrored into Items; items added to Items directly do not raise it.
        /// </summary>
        public ThumbnailHandler ItemAdded = null;
        public ChangeItem SelectedItem = null;
        /// <summary>
        /// Only clears the list; removals raise Items_CollectionChanged with sender == _Items. A
        /// Reset notification from Clear carries no OldItems, so MyDelete is called here for the
        /// cleared items.
        /// </summary>
        public void LoadPages()
        {
            foreach (ChangeItem item in this.Items) item.MyDelete();
            this.Items.Clear();
        }


        /// <summary>
        /// Returns a snapshot, so the array does not follow later changes to Items.
        /// </summary>
        public IDocumentEntity[] GetPages()
        {
            return this.Items.ToArray();
        }

        /// <summary>
        /// Accepts every index, including negative ones.
        /// </summary>
        public bool IsValidIndex(int index)
        {
            return true;
        }

        private ObservableCollection<ChangeItem> _Items;
        private NotifyCollectionChangedEventHandler CollectionChanged;

        public ObservableCollection<ChangeItem> Items
        {
            get
            {
                return _Items;
            }
            set
            {
                SetValue(ref _Items, value);
            }
        }
        public ChangeItem FirstItem = null;
        public ChangeItem LastItem = null;
        public CertificateRecord SourceContext = null;
        public IEnumerable<CertificateEntry> SourceEntries = null;
        /// <summary>
        /// One entry per sortable column 0 to 5, holding the direction last applied to that column.
        /// GetSortedItems reuses it when called with _sorting false.
        /// </summary>
        public SortDirection[] SavedSortStates = new SortDirection[6];
        public ObservableCollection<ChangeItem> PrimaryView
        {
            get { return _PrimaryView; }
            set { SetValue(ref _PrimaryView, value); }
        }
        private ObservableCollection<ChangeItem> _PrimaryView;
        public ObservableCollection<ChangeItem> SecondaryView
        {
            get { return _SecondaryView; }
            set { SetValue(ref _SecondaryView, value); }
        }
        private ObservableCollection<ChangeItem> _SecondaryView;
        /// <summary>
        /// Compares by reference. The shared handler is detached from the old collection and
        /// attached to the new one only when they differ, so assigning the same collection again
        /// does not subscribe twice. Fields assigned directly elsewhere bypass this bookkeeping.
        /// </summary>
        private void SetValue(ref  ObservableCollection<ChangeItem> _Collection, ObservableCollection<ChangeItem> value)
        {

            bool isDifferent = !(_Collection == value);
            if (_Collection != null && isDifferent)
                _Collection.CollectionChanged -= CollectionChanged;
            if (isDifferent)
            {
                _Collection = value;
                if (_Collection != null)
                    _Collection.CollectionChanged += CollectionChanged;
            }
        }
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // True when Items is not the primary view (including when PrimaryView is null), or
            // when a secondary view exists and is not Items. Example: PrimaryView is a sorted
            // copy, so an item added to it here is also added to Items.
            var isSeparateView = _Items != _PrimaryView || (_SecondaryView != null && _Items != _SecondaryView);
            bool isThisItems = sender == _Items;
            if (e.NewItems != null)
            {
                foreach (ChangeItem item in e.NewItems)
                {
                    // Adding to Items raises this handler again with sender == _Items, and that
                    // nested call runs MyIndexAssign for the item.
                    if (isSeparateView && !isThisItems)
                    {
                        _Items.Add(item);
                        if (ItemAdded != null)
                            ItemAdded(this, item);
                    }
                    if (isThisItems)
                        item.MyIndexAssign();
                }
            }
            if (e.OldItems != null)
            {
                foreach (ChangeItem item in e.OldItems)
                {

                    // Removing from Items re-enters this handler in the Items case, which calls
                    // MyDelete. Items added to Items are not copied into the views.
                    if (isSeparateView && !isThisItems)
                        _Items.Remove(item);
                    if (isThisItems)
                        item.MyDelete();
                }
            }
        }
        public ObservableCollection<ChangeItem> GetSortedItems(bool _sorting)
        {
            return GetSortedItems(_sorting, false);
        }
        public ObservableCollection<ChangeItem> GetSortedItems(bool _sorting, bool folderDisplay)
        {


            IEnumerable<ChangeItem> items = null;
            SortDirection sorting;
            // With no sort column, the view field is made to refer to Items itself. Any old copy
            // is first released through the property so that its handler is detached. The field is
            // then set directly, so the handler already on Items is not attached a second time.
            // Here items stays null, so the method returns null.
            if (SortColumn == -1)
            {
                if (!folderDisplay)
                {
                    if (this._PrimaryView != this._Items)
                        this.PrimaryView = null;
                    this._PrimaryView = this._Items;
                }
                else
                {
                    if (this._SecondaryView != this._Items)
                        this.SecondaryView = null;
                    this._SecondaryView = this._Items;
                }

            }
            else
            {
                // SortColumn must be 0 to 5 here, since both arrays hold six entries; any other
                // value except -1 throws IndexOutOfRangeException. With _sorting true the pending
                // direction in sorting_ is used, otherwise the direction last saved.
                sorting = (_sorting) ? sorting_[SortColumn] : this.SavedSortStates[SortColumn];

                // Columns 0 to 5 sort by Name, LastAccessTime, FolderCount, KindType, View_Order
                // and SafetyFlag, and every case applies the same filter.
                switch (SortColumn)
                {
                    case 0:
                        // folderDisplay true keeps entries that are not Deleted. False keeps
                        // Deleted entries and directories, so a non-deleted directory appears in
                        // both views. The query is deferred and runs at ToList below.
                        if (sorting == SortDirection.Ascending)
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.Name
                                    select d;
                        else
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.Name descending
                                    select d;
                        break;
                    case 1:
                        if (sorting == SortDirection.Ascending)
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.LastAccessTime
                                    select d;
                        else
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.LastAccessTime descending
                                    select d;
                        break;
                    case 2:
                        if (sorting == SortDirection.Ascending)
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.FolderCount
                                    select d;
                        else
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.FolderCount descending
                                    select d;
                        break;
                    case 3:

                        if (sorting == SortDirection.Ascending)
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.KindType

                                    select d;
                        else
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.KindType descending
                                    select d;
                        break;
                    case 4:
                        if (sorting == SortDirection.Ascending)
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.View_Order
                                    select d;
                        else
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.View_Order descending
                                    select d;
                        break;
                    case 5:
                        if (sorting == SortDirection.Ascending)
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.SafetyFlag
                                    select d;
                        else
                            items = from d in this.Items
                                    where (folderDisplay == true && d.Deleted == false || folderDisplay == false && (d.Deleted == true || d.Directory == true))
                                    orderby d.SafetyFlag descending
                                    select d;
                        break;
                    default:
                        if (!folderDisplay)
                            this._PrimaryView = this._Items;
                        else
                            this._SecondaryView = this._Items;
                        break;
                }
            }
            // With no sort column (-1) there is no direction to toggle, and the unsorted result
            // is returned.
            if (_sorting && SortColumn != -1)
            {
                // Trace for column 1 with both arrays at their default Ascending: the first
                // toggling call sorts ascending, saves Ascending and leaves Descending pending.
                // The next toggling call sorts descending. A later call with _sorting false
                // repeats descending from SavedSortStates.
                SavedSortStates[SortColumn] = this.sorting_[SortColumn];
                if (this.sorting_[SortColumn] == SortDirection.Ascending)
                    this.sorting_[SortColumn] = SortDirection.Descending;
                else
                    this.sorting_[SortColumn] = SortDirection.Ascending;
            }
            if (items != null)
            {
                if (!folderDisplay)
                {
                    // If the view currently is Items, the field is nulled first so that the setter
                    // does not detach the shared handler from Items. The new copy then receives
                    // the handler, so edits made to it are mirrored into Items.
                    if (this._PrimaryView == this._Items)
                        this._PrimaryView = null;
                    this.PrimaryView = new ObservableCollection<ChangeItem>(items.ToList());
                    return _PrimaryView;
                }
                else
                {
                    if (this._SecondaryView == this._Items)
                        this._SecondaryView = null;
                    this.SecondaryView = new ObservableCollection<ChangeItem>(items.ToList());
                    return _SecondaryView;
                }
            }
            return null;
        }
        public void RefreshAll()
        {
            // Calls lastupdatecount on every entry of Items; the view collections are not walked.
            foreach (ChangeItem item in this._Items)
            {
                item.lastupdatecount();
            }
        }
        public enum SortDirection
        {
            Ascending = 0,
            Descending = 1
        };
        /// <summary>
        /// -1 means unsorted; 0 to 5 select a column in GetSortedItems.
        /// </summary>
        public int SortColumn = -1;
        /// <summary>
        /// Holds the direction that the next toggling GetSortedItems call applies to each column.
        /// It is flipped after every such call.
        /// </summary>
        SortDirection[] sorting_ = new SortDirection[6];

    }
}
