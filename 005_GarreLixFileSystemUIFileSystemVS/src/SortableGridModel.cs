/*
 * Keeps a grid's entries in one master observable list, Items, and builds filtered, column-sorted
 * copies of it as a primary and a secondary view. One CollectionChanged handler is shared by the
 * three lists. SetCollection moves that handler between instances, and OnCollectionChanged copies
 * entries added to or removed from a separate view back into Items, attaching or detaching entries
 * as Items changes. GetSortedItems picks a column and a direction from SortColumn and two
 * per-column direction arrays, and flips the stored direction when asked to toggle. Each new model
 * takes the next value of a static counter as its PageCount, and Reset sets that counter back to
 * zero.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
// The grid's page items are ItemEntry (its page is this model); DocumentItem is their name here.
using DocumentItem = GarreLix.FileSystem.UI.FileSystemVShellDB.ItemEntry;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableGridModel : DependencyObject, IPageSource
    {
        /// <summary>
        /// A single delegate instance is created in the constructor, so the += and -= in
        /// SetCollection always refer to the same handler and unsubscribing removes exactly what
        /// was added.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(Int32), typeof(SortableGridModel),
            new UIPropertyMetadata(0));
        public Int32 PageCount
        {
            get
            {
                // GetValue on a DependencyObject must run on the thread that owns its Dispatcher.
                // The read is therefore wrapped in a delegate that either runs directly or is
                // marshalled with Dispatcher.Invoke, which blocks until the owning thread has run
                // it.
                DispatcherOperationCallback d = delegate(object v) { return (Int32)GetValue(PageCountProperty); };
                if (!Dispatcher.CheckAccess())
                {
                    return (Int32)Dispatcher.Invoke(d, new object[] { null });
                }
                else
                    return (Int32)d(null);
            }
            set
            {
                // Unlike the getter, this is not marshalled, so it has to be called on the
                // dispatcher thread.
                SetValue(PageCountProperty, value);
            }
        }
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(String), typeof(SortableGridModel),
            new UIPropertyMetadata((String)null));
        public String DisplayIndex
        {
            get
            {
                // One-based text of PageCount: the first model created after Reset has PageCount 0
                // and shows "1". The setter discards its value.
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }
        public String Caption
        {
            get
            {
                return (String)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }
        /// <summary>
        /// Shared by every instance. The constructor reads it and then increments it, so models
        /// created after Reset get PageCount 0, 1, 2 and so on.
        /// </summary>
        private static Int32 instanceCounter = 0;
        private Boolean isLoaded = false;
        public Boolean IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
        public UndoHandler ItemAdded = null;
        public DocumentItem SelectedItem = null;
        /// <summary>
        /// A value of -1 means natural order, where a view is Items itself, and 0 to 7 pick a
        /// column key. Values from 8 to 24 also fall back to natural order. Any other value makes
        /// the direction-array lookup in GetSortedItems throw.
        /// </summary>
        public Int32 SortColumn = -1;
        private FileQueryView viewState = null;
        public FileQueryView ViewState { get { return viewState; } set { viewState = value; } }
        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26> ColumnDefinitions = null;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry Configuration = null;
        /// <summary>
        /// Direction that the next toggled sort of each column will use, indexed by column. All
        /// entries start as Ascending, the enum's default value.
        /// </summary>
        private SortDirection[] sortDirections = new SortDirection[25];
        /// <summary>
        /// Direction of the last toggled sort of each column, which a call with toggle false reuses
        /// to rebuild the same order.
        /// </summary>
        public SortDirection[] PreviousSortDirections = new SortDirection[25];
        private ObservableCollection<DocumentItem> items = null;
        public ObservableCollection<DocumentItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                SetCollection(ref items, value);
            }
        }
        private ObservableCollection<DocumentItem> primarySortedItems = null;
        public ObservableCollection<DocumentItem> PrimarySortedItems
        {
            get
            {
                return primarySortedItems;
            }
            set
            {
                SetCollection(ref primarySortedItems, value);
            }
        }
        private ObservableCollection<DocumentItem> secondarySortedItems = null;
        public ObservableCollection<DocumentItem> SecondarySortedItems
        {
            get
            {
                return secondarySortedItems;
            }
            set
            {
                SetCollection(ref secondarySortedItems, value);
            }
        }
        /// <summary>
        /// Moves the shared CollectionChanged handler from the old collection to the new one; the old
        /// one keeps it while another of the three lists still holds it (natural order shares items).
        /// Assigning the same instance again is a no-op, so the handler is never subscribed twice
        /// to one collection.
        /// </summary>
        private void SetCollection(ref ObservableCollection<DocumentItem> field, ObservableCollection<DocumentItem> newValue)
        {
            // Because field aliases one of the three fields, the old instance counts itself once;
            // a total of 2 or 3 means another property still points at it.
            Boolean changed = !(field == newValue);
            if (field != null && changed && (field == items ? 1 : 0) + (field == primarySortedItems ? 1 : 0) + (field == secondarySortedItems ? 1 : 0) == 1)
                field.CollectionChanged -= collectionChangedHandler;
            if (changed)
            {
                field = newValue;
                if (field != null)
                    field.CollectionChanged += collectionChangedHandler;
            }
        }
        public enum SortDirection : Int32
        {
            Ascending,
            Descending,
        }
        public SortableGridModel()
        {
            // This has to come before Items is set, since the Items setter subscribes this
            // delegate and adding a null handler would subscribe nothing.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new ObservableCollection<DocumentItem>();
            PageCount = instanceCounter++;
        }
        /// <summary>
        /// Only models created afterwards are affected; existing ones keep their PageCount.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }
        private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // When a sorted view is a separate collection from items, additions and removals made
            // to it are mirrored into items, so items stays the master list; when each view is the
            // same instance (the secondary one may be unset) nothing is copied.
            Boolean isSeparate = !(items == primarySortedItems) || (secondarySortedItems != null && items != secondarySortedItems);
            Boolean fromItems = sender == items;
            if (e.NewItems != null)
            {
                foreach (var entry in e.NewItems)
                {
                    DocumentItem item;
                    item = (DocumentItem)entry;
                    // Adding an entry to a separate view adds it to items, which raises items' own
                    // CollectionChanged. That nested call has sender items and attaches the entry
                    // before ItemAdded runs. Entries added directly to items are neither copied
                    // anywhere nor reported through ItemAdded.
                    if (isSeparate && !fromItems)
                    {
                        items.Add(item);
                        if (ItemAdded != null)
                            ItemAdded(this, item);
                    }
                    // Attach and Detach run only for changes to items, so an entry that reaches
                    // items through a view is attached once, by the nested event.
                    if (fromItems)
                        item.Attach();
                }
            }
            // A Replace carries both NewItems and OldItems, so the new entry is handled by the
            // loop above before the old one is handled here.
            if (e.OldItems != null)
            {
                foreach (var entry in e.OldItems)
                {
                    DocumentItem item;
                    item = (DocumentItem)entry;
                    // Remove takes out the first matching entry from items, and items' own event
                    // then detaches it.
                    if (isSeparate && !fromItems) items.Remove(item);
                    if (fromItems) item.Detach();
                }
            }
        }
        public void LoadPages()
        {
            // Clearing raises a Reset event with no NewItems or OldItems, so the cleared entries
            // are detached here, not by OnCollectionChanged.
            foreach (DocumentItem item in Items) item.Detach();
            // Only Items is emptied; a view that is a separate collection keeps its entries until
            // GetSortedItems rebuilds it.
            Items.Clear();
        }
        public Boolean IsValidIndex(Int32 index)
        {
            // Every index is accepted, including negative ones.
            return true;
        }
        public ObservableCollection<DocumentItem> GetSortedItems(Boolean toggle) { return GetSortedItems(toggle, false); }
        public ObservableCollection<DocumentItem> GetSortedItems(Boolean toggle, Boolean useSecondary)
        {
            IEnumerable<DocumentItem> Result = null;
            SortDirection direction;
            if (SortColumn == -1)
            {
                // In natural order the view becomes Items itself. A separate view is first dropped
                // through the setter, which unsubscribes it if no other list holds it. The field
                // is then set directly, because going through the setter would subscribe the
                // handler to items a second time. Result stays null, so null is returned.
                if (useSecondary) { if (secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
                else { if (primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
            }
            else
            {
                // A toggled call uses the stored next direction, and an untoggled one repeats the
                // last toggled sort. Fresh model, column 2: the first toggled call sorts
                // ascending, a following untoggled call sorts ascending again, and the next
                // toggled call sorts descending.
                direction = toggle ? sortDirections[SortColumn] : PreviousSortDirections[SortColumn];
                // Cases 0 to 7 differ only in which ColumnNText property is the key; LINQ orderby
                // is stable, so equal keys keep their order in items.
                switch (SortColumn)
                {
                    case 0:
                        // The primary view takes entries marked primary or shared, and the
                        // secondary view takes entries not marked primary. An entry that is shared
                        // but not primary appears in both views, and one that is neither appears
                        // only in the secondary view.
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column0Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column0Text descending
                                     select d;
                        break;
                    case 1:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column1Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column1Text descending
                                     select d;
                        break;
                    case 2:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column2Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column2Text descending
                                     select d;
                        break;
                    case 3:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column3Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column3Text descending
                                     select d;
                        break;
                    case 4:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column4Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column4Text descending
                                     select d;
                        break;
                    case 5:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column5Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column5Text descending
                                     select d;
                        break;
                    case 6:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column6Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column6Text descending
                                     select d;
                        break;
                    case 7:
                        if (direction == SortDirection.Ascending)
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column7Text
                                     select d;
                        else
                            Result = from d in items
                                     where (useSecondary && !d.IsPrimaryItem) || (!useSecondary && (d.IsPrimaryItem || d.IsSharedItem))
                                     orderby d.Column7Text descending
                                     select d;
                        break;
                    default:
                        // Same handling as SortColumn -1, and the stored direction below still
                        // flips for these columns.
                        if (useSecondary) { if (secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
                        else { if (primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
                        break;
                }
            }
            // This is skipped when SortColumn is -1, where there is no column to flip.
            if (toggle && SortColumn != -1)
            {
                // The current direction is saved before it is flipped, so a later untoggled call
                // reproduces this sort.
                PreviousSortDirections[SortColumn] = sortDirections[SortColumn];
                if (sortDirections[SortColumn] == SortDirection.Ascending) sortDirections[SortColumn] = SortDirection.Descending;
                else sortDirections[SortColumn] = SortDirection.Ascending;
            }
            if (Result != null)
            {
                if (useSecondary)
                {
                    // Clearing the field directly when it is Items means the setter sees null and
                    // only subscribes the new list, leaving items as it was.
                    if (secondarySortedItems == items) secondarySortedItems = null;
                    // ToList runs the deferred query now, so the view is a snapshot of items at
                    // this call. Later changes to items do not reach it, while changes made to it
                    // are copied into items.
                    SecondarySortedItems = new ObservableCollection<DocumentItem>(Result.ToList());
                    return secondarySortedItems;
                }
                else
                {
                    if (primarySortedItems == items) primarySortedItems = null;
                    PrimarySortedItems = new ObservableCollection<DocumentItem>(Result.ToList());
                    return primarySortedItems;
                }
            }
            else
                return null;
        }
        public DocumentItem FocusedItem = null;
        public DocumentItem AnchorItem = null;
        public void RefreshAll()
        {
            // Only items is walked; the views hold the same entry instances, so they see the
            // refresh too.
            foreach (DocumentItem item in items)
            {
                item.Refresh();
            }
        }
        public IDocumentEntity[] GetPages()
        {
            // ToArray copies the entries into a new DocumentItem array, returned as
            // IDocumentEntity[] through array covariance; later changes to Items do not show in
            // it.
            return Items.ToArray();
        }

    }
}
