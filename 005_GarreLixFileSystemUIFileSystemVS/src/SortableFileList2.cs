/*
 * Keeps a master list of TagEntryDto entries and up to two sorted views of it, on a WPF dependency
 * object that also numbers each instance as a page. SortItems builds a filtered, ordered snapshot
 * of Items into PrimarySortedItems or SecondarySortedItems, or points that view at Items itself
 * when no column applies. One collection-changed handler watches all three collections. Entries
 * added to or removed from a separate sorted view are mirrored into Items, and changes to Items
 * call per-entry hooks. Sort direction is kept per column and flips on each toggling call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.Specialized;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Collections.ObjectModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableFileList2 : DependencyObject, IPageSource
    {
        /// <summary>
        /// The descending flag of SortItems is separate from this enum: the flag picks the target
        /// view and filter, while the direction comes from these per-column values.
        /// </summary>
        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1,
        }
        private bool isLoaded = false;
        public GrammarHandler ItemAdded = null;
        public TagEntryDto SelectedItem = null;
        /// <summary>
        /// -1 means no column; SortItems then makes the chosen view the Items instance itself.
        /// </summary>
        public int SortColumn = -1;
        /// <summary>
        /// Indexed by SortColumn, so sortable columns are 0 through 5. A fresh element is Ascending
        /// because that member is 0. nextDirections holds the direction the next toggling SortItems
        /// call applies, and PreviousDirections holds the one last applied.
        /// </summary>
        private SortDirection[] nextDirections = new SortDirection[6];
        public SortDirection[] PreviousDirections = new SortDirection[6];
        /// <summary>
        /// One handler instance, attached by AttachCollection to whichever of the three collections
        /// are set.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;
        private ObservableCollection<TagEntryDto> items = null;
        private ObservableCollection<TagEntryDto> primarySortedItems = null;
        private ObservableCollection<TagEntryDto> secondarySortedItems = null;
        private DataFeedAgent state = null;
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord> Contents = null;
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole> Links = null;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.StorageContext2 Context = null;
        public TagEntryDto FocusedItem = null;
        public TagEntryDto AnchorItem = null;
        public int PageCount
        {
            get
            {
                // Reads the dependency property on the dispatcher's thread; a caller on another
                // thread waits until Invoke returns the value.
                var accessor = new DispatcherOperationCallback((v) =>
                {
                    return (int)GetValue(PageCountProperty);
                });
                if (!this.Dispatcher.CheckAccess())
                {
                    // The one-element array supplies the callback's single argument, a null that
                    // the callback ignores.
                    return (int)this.Dispatcher.Invoke(
                        accessor,
                        new object[1]
                        );
                }
                else
                    return (int)accessor(null);
            }
            set { SetValue(PageCountProperty, value); }
        }
        /// <summary>
        /// Defaults to 0; the constructor overwrites it with the instance counter.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int),
            typeof(SortableFileList2), new UIPropertyMetadata(0));
        /// <summary>
        /// Shows PageCount one-based: the first instance built after Reset has PageCount 0 and
        /// displays "1". Assigned values are discarded.
        /// </summary>
        public string DisplayNumber
        {
            get
            {
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string),
            typeof(SortableFileList2), new UIPropertyMetadata(null));
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        public bool IsLoaded
        {
            get { return isLoaded; }
            set
            {
                isLoaded = value;
            }
        }
        public DataFeedAgent State
        {
            get { return state; }
            set
            {
                state = value;
            }
        }
        public SortableFileList2()
        {
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(
                OnCollectionChanged);
            // Assigned through the property so the handler gets attached to the new collection.
            Items = new ObservableCollection<TagEntryDto>();
            // Each new instance takes the next counter value, so instances built in order after
            // Reset get 0, 1, 2 and so on.
            PageCount = instanceCounter++;
        }
        /// <summary>
        /// Shared across all instances of the class.
        /// </summary>
        private static int instanceCounter = 0;
        /// <summary>
        /// Restarts numbering so the next instance built gets PageCount 0; existing instances keep
        /// theirs.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }
        /// <summary>
        /// Clearing raises a Reset with no OldItems, so each entry gets _1022521303 called here
        /// before the clear.
        /// </summary>
        public void LoadPages()
        {
            foreach (TagEntryDto item in Items) item._1022521303();
            // Only Items is cleared; a sorted view that is a separate collection keeps its
            // entries.
            Items.Clear();
        }
        public ObservableCollection<TagEntryDto> Items
        {
            get { return items; }
            set { AttachCollection(ref items, value); }
        }
        public ObservableCollection<TagEntryDto> PrimarySortedItems
        {
            get { return primarySortedItems; }
            set { AttachCollection(ref primarySortedItems, value); }
        }
        public ObservableCollection<TagEntryDto> SecondarySortedItems
        {
            get { return secondarySortedItems; }
            set { AttachCollection(ref secondarySortedItems, value); }
        }
        /// <summary>
        /// Moves the handler along with the field: the old collection is unsubscribed and the new
        /// one subscribed. Assigning the same instance does nothing, so a collection is never
        /// subscribed twice through this path.
        /// </summary>
        private void AttachCollection(ref ObservableCollection<TagEntryDto> field,
            ObservableCollection<TagEntryDto> value)
        {
            bool changed = field != value;
            if (field != null && changed)
                field.CollectionChanged -= collectionChangedHandler;
            if (changed)
                field = value;
            if (field != null && changed)
                field.CollectionChanged += collectionChangedHandler;
        }
        /// <summary>
        /// Assigning to Items from here raises Items' own event, which re-enters this handler with
        /// sender equal to items. So an entry added through a sorted view has _1760415547 called
        /// once, in that nested call, and a removed one has _1022521303 called once.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items counts as sorted once PrimarySortedItems (or SecondarySortedItems, unless
            // unset) is a different instance from Items; while they are the same instance,
            // additions and removals are never mirrored.
            var isSorted = items != primarySortedItems || (secondarySortedItems != null && items != secondarySortedItems);
            var fromItems = sender == items;
            if (e.NewItems != null)
            {
                foreach (TagEntryDto o in e.NewItems)
                {
                    // Changes made to Items are never copied into the sorted views, which stay
                    // snapshots.
                    if (isSorted && !fromItems)
                    {
                        items.Add(o);
                        if (ItemAdded != null)
                            ItemAdded(this, o);
                    }
                    if (fromItems)
                        o._1760415547();
                }
            }
            // Reset events carry no OldItems, so clearing a sorted view leaves Items as it was.
            if (e.OldItems != null)
            {
                foreach (TagEntryDto o in e.OldItems)
                {

                    if (isSorted && !fromItems)
                        items.Remove(o);
                    if (fromItems)
                        o._1022521303();
                }
            }
        }
        /// <summary>
        /// Accepts every column number, including those that SortItems sends to its default branch.
        /// </summary>
        public bool CanSort(int column)
        {
            return true;
        }
        /// <summary>
        /// Runs only over Items; entries in a sorted view are reached only if they are also in
        /// Items.
        /// </summary>
        public void RefreshAll()
        {
            foreach (TagEntryDto o in items)
            {
                o._2118510386();
            }
        }
        /// <summary>
        /// Shorthand that targets PrimarySortedItems and its filter.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TagEntryDto>
            SortItems
            (bool toggle)
        {
            return SortItems(toggle, false);
        }
        /// <summary>
        /// Sorts by SortColumn into the view picked by descending: false fills PrimarySortedItems
        /// and true fills SecondarySortedItems. Returns the new view. It returns null when
        /// SortColumn is -1, 4 or 5, and in that case the view becomes Items itself.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TagEntryDto>
            SortItems
            (bool toggle, bool descending)
        {
            IEnumerable<TagEntryDto> sorted = null;
            if (SortColumn == -1)
            {
                // Nulling through the property detaches the handler from the old view. The field
                // is then set directly, so the Items instance, already watched as Items, is not
                // subscribed a second time.
                if (!descending)
                    { if (primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
                else
                    { if (secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
            }
            else
            {
                // With toggle the pending direction is applied; without it the last applied one is
                // reused. Example: with fresh arrays, two toggling calls give Ascending then
                // Descending, and a later non-toggling call gives Descending again.
                var direction =
                    toggle ? nextDirections[SortColumn] :
                    PreviousDirections[SortColumn];
                switch (SortColumn)
                {
                    case 0:
                        if (direction == SortDirection.Ascending)
                        {
                            // && binds tighter than ||, so the filter is (descending &&
                            // !__1267499714) || (!descending && (__1267499714 || _1103362735));
                            // the two views can therefore hold different subsets of Items.
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderBy(d => d._1309277598);
                        }
                        else
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderByDescending(d => d._1309277598);
                        }
                        break;
                    case 1:
                        if (direction == SortDirection.Ascending)
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderBy(d => d._935924381);
                        }
                        else
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderByDescending(d => d._935924381);
                        }
                        break;
                    case 2:
                        if (direction == SortDirection.Ascending)
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderBy(d => d.__163144513);
                        }
                        else
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderByDescending(d => d.__163144513);
                        }
                        break;
                    case 3:
                        if (direction == SortDirection.Ascending)
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderBy(d => d._509432520);
                        }
                        else
                        {
                            sorted = items.Where(
                                d => descending && !d.__1267499714 || 
                                !descending && (d.__1267499714 || d._1103362735))
                                .OrderByDescending(d => d._509432520);
                        }
                        break;
                    // Columns 4 and 5 are valid indexes but have no key, so they act like -1. A
                    // SortColumn above 5 or below -1 throws when the arrays are indexed.
                    default:
                        if (!descending)
                            { if (primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
                        else
                            { if (secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
                        break;
                }
            }
            // Toggling also flips the state for columns 4 and 5, even though nothing was sorted.
            if (toggle && SortColumn != -1)
            {
                PreviousDirections[SortColumn] = nextDirections[SortColumn];
                if (nextDirections[SortColumn] == SortDirection.Ascending)
                    nextDirections[SortColumn] = SortDirection.Descending;
                else
                    nextDirections[SortColumn] = SortDirection.Ascending;
            }
            if (sorted != null)
            {
                if (!descending)
                {
                    // Clearing the field directly first stops the property setter from detaching
                    // the handler from Items when the view shared that instance.
                    if (primarySortedItems == items) primarySortedItems = null;
                    // ToList takes a snapshot, so later edits to Items neither reorder nor refill
                    // this view.
                    PrimarySortedItems =
                        new ObservableCollection<TagEntryDto>(sorted.ToList());
                    return primarySortedItems;
                }
                else
                {
                    if (secondarySortedItems == items) secondarySortedItems = null;
                    SecondarySortedItems =
                        new ObservableCollection<TagEntryDto>(sorted.ToList());
                    return secondarySortedItems;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns a copy of Items in its current order; the sorted views are not consulted.
        /// </summary>
        public IDocumentEntity[] GetPages()
        {
            return Items.ToArray();
        }
    }
}
