/*
 * Keeps the master list of file items for one results page, plus two derived views, a primary one
 * and a tag one, that are either the master list itself or a filtered, sorted copy of it. One
 * shared handler watches whichever collections are attached: items added to or removed from a
 * separate view are mirrored into the master list, and items entering or leaving the master list
 * have their container state restored or saved. _Items builds the views by column, remembering and
 * toggling a sort direction per column. Each new instance takes its page number from a static
 * counter that Reset rewinds to zero. A small command type alongside it only owns six routed
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using GarreLix.FileSystem;
using GarreLix.FileSystem.Data.FileSystemVShellDB;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Both constructors are private, so no code outside this type can create an instance; the type
    /// only serves as the owner the six routed commands below are registered with.
    /// </summary>
    public class ShellCommands3 : CommandBase<FileItem2>
    {
        private ShellCommands3(EntityHandler<FileItem2> exe, EntityFilter<FileItem2> prob) : base(exe, prob)
        {
        }

        private ShellCommands3(EntityHandler<FileItem2> exe, EntityFilter<FileItem2> prob, EntityMatcher<FileItem2>[] validators) : base(exe, prob, validators)
        {
        }

        public static readonly RoutedCommand ShellCommandOne = new RoutedCommand("ShellCommandOne", typeof(ShellCommands3));
        public static readonly RoutedCommand ShellCommandTwo = new RoutedCommand("ShellCommandTwo", typeof(ShellCommands3));
        public static readonly RoutedCommand ShellCommandThree = new RoutedCommand("ShellCommandThree", typeof(ShellCommands3));
        public static readonly RoutedCommand ShellCommandFour = new RoutedCommand("ShellCommandFour", typeof(ShellCommands3));
        public static readonly RoutedCommand ShellCommandFive = new RoutedCommand("ShellCommandFive", typeof(ShellCommands3));
        public static readonly RoutedCommand ShellCommandSix = new RoutedCommand("ShellCommandSix", typeof(ShellCommands3));
    }

    /// <summary>
    /// Being a DependencyObject, an instance belongs to the thread that created it; PageCount reads
    /// are marshalled to that thread, its writes are not.
    /// </summary>
    public class SortableItemSource : System.Windows.DependencyObject, IPageSource
    {
        bool isLoaded = false;

        public ItemAcceptedHandler ItemAdded = null;
        public FileItem15 SelectedItem = null;

        public IEnumerable<ForeignRecord> FilterSource = null;
        public IEnumerable<FileRecord28> ExtraSource = null;

        FileSystemQuery searchPageControl = null;

        public AppEntry Context = null;
        public int SortColumn = -1;
        /// <summary>
        /// Direction the next refreshing sort will use on each column index 0 to 6; the enum's
        /// default value is Ascending, so every column starts ascending.
        /// </summary>
        SortDirection[] _searchSortOrders = new SortDirection[7];
        /// <summary>
        /// Direction last applied on each column, reused when _Items is called without refreshing
        /// the sort order.
        /// </summary>
        public SortDirection[] PreviousSortDirections = new SortDirection[7];
        public enum SortDirection { Ascending, Descending }
        /// <summary>
        /// Master list; GetPages, LoadPages and RefreshItems all work on it.
        /// </summary>
        private ObservableCollection<FileItem15> items = null;
        /// <summary>
        /// Primary view: either the same reference as items or a separate filtered, sorted copy
        /// built by _Items.
        /// </summary>
        private ObservableCollection<FileItem15> items_Result = null;
        /// <summary>
        /// Tag view, built like the primary one but holding only items not shown as file results;
        /// may stay null until _Items is first asked for it.
        /// </summary>
        private ObservableCollection<FileItem15> items_Tag = null;
        public FileItem15 AnchorItem = null;
        public FileItem15 PivotItem = null;

        /// <summary>
        /// One delegate instance shared by every attached collection, so that -= in SetItems
        /// removes exactly what += added.
        /// </summary>
        NotifyCollectionChangedEventHandler collectionChangedHandler;

        public int PageCount
        {
            get
            {
                // The callback ignores its argument and just reads the dependency property.
                System.Windows.Threading.DispatcherOperationCallback CheckAccessDelegate =
                     delegate
                     {
                         int IntOut = (int)GetValue(PageCountProperty);
                         return IntOut;
                     };

                // Off the owning thread, Invoke runs the read synchronously on the dispatcher
                // thread and returns the boxed int.
                if (!this.Dispatcher.CheckAccess())
                    return (int)this.Dispatcher.Invoke(CheckAccessDelegate, new object[] { null });
                else
                    return (int)CheckAccessDelegate(null);
            }
            // Not marshalled: a write must come from the thread that owns this object.
            set { SetValue(PageCountProperty, value); }
        }
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register(
  "PageCount", typeof(int), typeof(SortableItemSource), new UIPropertyMetadata(default(int)));

        public String DisplayNumber
        {
            // One-based form of PageCount: page 0 shows "1". The setter discards any value.
            get { return (PageCount + 1).ToString(); }
            set
            {
            }
        }

        public String Label
        {
            get { return (String)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
  "Label", typeof(String), typeof(SortableItemSource), new UIPropertyMetadata(default(String)));

        public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
        public FileSystemQuery Owner { get { return searchPageControl; } set { searchPageControl = value; } }



        public ObservableCollection<FileItem15> Items
        {
            get
            {

                return items;
            }
            set
            {
                SetItems(ref items, value);
            }
        }
        public ObservableCollection<FileItem15> PrimarySortedItems
        {
            get
            {

                return items_Result;
            }
            set
            {
                SetItems(ref items_Result, value);
            }
        }
        public ObservableCollection<FileItem15> SecondarySortedItems
        {
            get
            {
                return items_Tag;
            }
            set
            {
                SetItems(ref items_Tag, value);
            }
        }


        void SetItems(ref ObservableCollection<FileItem15> _items, ObservableCollection<FileItem15> _value)
        {
            // Reference comparison: assigning the collection already held changes no subscription.
            bool itemsChanged = _items != _value;

            // Detach from the old collection before replacing it so it stops feeding this source;
            // assigning null only detaches.
            if (_items != null && itemsChanged) _items.CollectionChanged -= collectionChangedHandler;

            if (itemsChanged)
            {
                _items = _value;
                if (_items != null) _items.CollectionChanged += collectionChangedHandler;
            }
        }

        void items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // False while each view still points at the master list itself (the tag view may be unset).
            // Mirroring then would add each item to the list it came from.
            bool SearchResult = items != items_Result || (items_Tag != null && items != items_Tag);
            // True when a change comes from the master list rather than from one of the views.
            bool thisItems = sender == items;

            FileItem15 FileItem;
            if (e.NewItems != null)
            {
                foreach (object FileItemx in e.NewItems)
                {
                    FileItem = (FileItem15)FileItemx;
                    // An item added to a separate view is copied into the master list; that Add
                    // raises this handler again with the master list as sender, which restores its
                    // container state there.
                    if (SearchResult && !thisItems)
                    {
                        items.Add(FileItem);
                        // ItemAdded fires only for items mirrored in from a view, not for items
                        // added to the master list directly.
                        if (ItemAdded != null)
                            ItemAdded(this, FileItem);
                    }

                    // Items entering the master list get their saved container state back.
                    if (thisItems) FileItem.RestoreContainerState();
                }
            }

            if (e.OldItems != null)
            {
                foreach (object FileItemx in e.OldItems)
                {
                    FileItem = (FileItem15)FileItemx;
                    // Removing from a view removes the same item from the master list, whose own
                    // event then saves its container state.
                    if (SearchResult && !thisItems) { items.Remove(FileItem); }
                    if (thisItems) FileItem.SaveContainerState();
                }
            }
        }

        public SortableItemSource()
        {
            // The handler must exist before Items is assigned, since SetItems subscribes it to the
            // new master list.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(items_CollectionChanged);
            Items = new ObservableCollection<FileItem15>();
            // Post-increment: the first instance after Reset gets page 0, the next page 1, and so
            // on.
            PageCount = _ResultIndex_Order_StaticCountEx++;
        }

        public static void Reset()
        {
            // Only numbering of instances created afterwards changes; existing pages keep their
            // PageCount.
            _ResultIndex_Order_StaticCountEx = 0;
        }

        static int _ResultIndex_Order_StaticCountEx = 0;


        public bool CanSelect(int _parentContainerIndex)
        {


            // Every index is accepted; the argument is not read.
            return true;
        }

        /// <summary>
        /// Shorthand for the primary view.
        /// </summary>
        public ObservableCollection<FileItem15> _Items(bool _RefreshSortOrder) { return _Items(_RefreshSortOrder, false); }
        public ObservableCollection<FileItem15> _Items(bool _RefreshSortOrder, bool _AllTagSearches)
        {

            SortDirection _sortOrder;

            IEnumerable<FileItem15> qresults = null;


                    // SortColumn -1 means no sort: the requested view becomes the master list
                    // itself and the method returns null.
                    if (SortColumn == -1)
            { //returns the master list.

                if (!_AllTagSearches)
                    { if (items_Result != items) PrimarySortedItems = null; items_Result = items; }
                else { if (items_Tag != items) SecondarySortedItems = null; items_Tag = items; }

            }
            else
            {

                // Valid columns are -1 to 6, since both direction arrays hold seven entries. A
                // refreshing call sorts by the next direction; otherwise the last applied
                // direction is reused so the view is rebuilt unchanged.
                _sortOrder = (_RefreshSortOrder) ? _searchSortOrders[SortColumn] : PreviousSortDirections[SortColumn];
                switch (SortColumn)
                {
                    // Every case uses the same filter: the primary view keeps items that are shown
                    // as file results or match the path, the tag view keeps items not shown as
                    // file results. Only the sort key differs per column.
                    case 0:
                        if (_sortOrder == SortDirection.Ascending)
                            qresults = from d in items
                                       where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby
                                               d._filename
                                       select d;
                        else
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby
                                                d._filename descending
                                       select d;
                        break;
                    case 1:
                        if (_sortOrder == SortDirection.Ascending)
                            qresults = from d in items
                                       where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby
                                                d.FileType
                                       select d;
                        else
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby
                                                d.FileType descending
                                       select d;
                        break;
                    case 2:
                        if (_sortOrder == SortDirection.Ascending)
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby d._fileSize_Actual select d;
                        else
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby d._fileSize_Actual descending select d;
                        break;
                    case 3:
                        if (_sortOrder == SortDirection.Ascending)
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby d.relativepath select d;
                        else
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby d.relativepath descending select d;
                        break;
                    case 4:
                        if (_sortOrder == SortDirection.Ascending)
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby d._isImage select d;
                        else
                            qresults = from d in items
                            where ( (!_AllTagSearches && d.IsFileResultsShown) ||
                    (!_AllTagSearches && !d.IsFileResultsShown && d.matchPath) ||
                                       (_AllTagSearches && !d.IsFileResultsShown))
                                       orderby d._isImage descending select d;
                        break;
                    // Columns 5 and 6 fall back to the master list like SortColumn -1, and the
                    // method returns null.
                    default:
                        //the master list
                        if (!_AllTagSearches)
                            { if (items_Result != items) PrimarySortedItems = null; items_Result = items; }
                        else { if (items_Tag != items) SecondarySortedItems = null; items_Tag = items; }
                        break;
                }
            }

            // After a refreshing sort the applied direction is recorded and the next one flipped.
            // Example: first refresh on column 2 sorts ascending, stores Ascending as previous and
            // Descending as next; a second refresh sorts descending.
            if (_RefreshSortOrder && SortColumn >= 0)
            {
                PreviousSortDirections[SortColumn] = _searchSortOrders[SortColumn];

                if (_searchSortOrders[SortColumn] == SortDirection.Ascending)
                    _searchSortOrders[SortColumn] = SortDirection.Descending;
                else
                    _searchSortOrders[SortColumn] = SortDirection.Ascending;
            }

            // Only a column sort yields a new collection; both master-list paths return null.
            if (qresults != null)
            {
                if (_AllTagSearches == false)
                {
                    // While the view points at the master list, the property setter would detach
                    // the handler from the master list itself; clearing the field first leaves
                    // that subscription intact.
                    if (items_Result == items) items_Result = null;
                    // The collection is built from a finished list, so its construction raises no
                    // CollectionChanged and nothing is mirrored back into the master list.
                    PrimarySortedItems = new System.Collections.ObjectModel.ObservableCollection<FileItem15>(qresults.ToList());
                    return PrimarySortedItems;
                }
                else
                {
                    if (items_Tag == items) items_Tag = null;
                    SecondarySortedItems = new System.Collections.ObjectModel.ObservableCollection<FileItem15>(qresults.ToList());
                    return SecondarySortedItems;
                }
            }
            else return null;
        }
            
  
        public void RefreshItems()
        {
            // Only master list items are visited; a separate sorted view holds the same item
            // objects, so it reflects the same restored state.
            foreach (FileItem15 iFileItem in items)
            {
                iFileItem.RestoreChildContainerState();
            }
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a copy: later changes to Items do not alter the returned array.
            return Items.ToArray<FileItem15>();
        }

        /// <summary>
        /// Clearing the master list fires no OldItems, so each result saves its container state
        /// here first.
        /// </summary>
        public void LoadPages()
        {
            foreach (FileItem15 item in Items) item.SaveContainerState();
            // Only the master list is emptied; a separate sorted view keeps its own entries until
            // _Items rebuilds it.
            Items.Clear();
        }


    }
}
