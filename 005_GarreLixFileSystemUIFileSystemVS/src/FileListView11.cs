/*
 * Holds one page of file-system view models for a WPF view. It keeps a master items collection and
 * a filtered and a sorted collection derived from it, and numbers each page from a static counter.
 * SetValue keeps one shared CollectionChanged handler on each distinct collection held by the
 * three fields. OnItemsCollectionChanged copies adds and removes made in a derived collection back
 * into items, and runs per-item calls when items itself gains or loses an entry. SortItems builds
 * a new filtered or sorted collection from items by column index and direction, then stores it
 * through the same setters so the handler moves with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView11 : DependencyObject, IPageSource
    {
        /// <summary>
        /// The default value of this enum is Ascending, so every column starts out ascending in the
        /// direction arrays below.
        /// </summary>
        public enum SortDirection { Ascending, Descending };

        bool isLoaded = false;
        /// <summary>
        /// Invoked only for items copied into items from a filtered or sorted collection; adding
        /// straight to items does not raise it.
        /// </summary>
        public OutdentHandler ItemAdded = null;
        public FileSystemViewModel SelectedItem = null;
        /// <summary>
        /// -1 means no sort column, and SortItems then uses items itself. Any other value must lie
        /// in 0 to 13, the length of the direction arrays, or SortItems throws when it reads the
        /// direction.
        /// </summary>
        public int SortColumnIndex = -1;
        EntryQueryView currentFolder = null;
        public IEnumerable<CacheItem> Filters = null;
        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord25> Sorters = null;
        public DataSource Context = null;
        /// <summary>
        /// nextSortDirections holds the direction a toggled sort will use for each column, while
        /// lastSortDirections holds the direction last applied, which an untoggled sort repeats.
        /// </summary>
        SortDirection[] nextSortDirections = new SortDirection[14];
        public SortDirection[] lastSortDirections = new SortDirection[14];
        ObservableCollection<FileSystemViewModel> items = null;
        ObservableCollection<FileSystemViewModel> filteredItems = null;
        ObservableCollection<FileSystemViewModel> sortedItems = null;
        public FileSystemViewModel FocusedItem = null;
        public FileSystemViewModel AnchorItem = null;

        /// <summary>
        /// Shared across all instances; each constructor takes the current value as its PageCount
        /// and then advances it.
        /// </summary>
        static int pageCounter = 0;

        public FileListView11()
        {
            // The handler must exist before Items is assigned, because the Items setter attaches
            // it to the new collection.
            collectionChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);
            Items = new ObservableCollection<FileSystemViewModel>();
            // With the counter at 0, the first page gets PageCount 0, the second gets 1, and so on
            // until Reset.
            PageCount = pageCounter++;
        }
        
        public static void Reset()
        {
            // Only pages constructed after this call are numbered from zero again; existing pages
            // keep their PageCount.
            pageCounter = 0;
        }
        
        System.Collections.Specialized.NotifyCollectionChangedEventHandler collectionChangedHandler;
        
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(Int32), typeof(FileListView11), new UIPropertyMetadata(0));
        
        public Int32 PageCount
        {
            set { SetValue(PageCountProperty, value); }
            get
            {
                // GetValue works only on the object's dispatcher thread, so a read from another
                // thread is marshalled there with a blocking Invoke. The setter has no such step
                // and must be called on that thread.
                System.Windows.Threading.DispatcherOperationCallback getter = new System.Windows.Threading.DispatcherOperationCallback(
                    delegate
                    {
                        return (Int32)GetValue(PageCountProperty);
                    });
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getter, new object[] { null });
                else
                    return (int)getter(null);
            }
        }
        /// <summary>
        /// One-based text form of PageCount, so PageCount 0 shows as "1"; assigned values are
        /// discarded.
        /// </summary>
        public String DisplayIndex
        {
            set { }
            get { return (PageCount + 1).ToString(); }
        }
        
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(String), typeof(FileListView11), new UIPropertyMetadata(null));
        
        public String Caption
        {
            set { SetValue(CaptionProperty, value); }
            // Unlike PageCount, neither accessor marshals to the dispatcher, so both must run on
            // the owning thread.
            get { return (String)GetValue(CaptionProperty); }
        }
        
        public void LoadPages()
        {
            // Removes one item at a time from the end instead of clearing. Each removal raises a
            // Remove change carrying its item, so the handler runs the per-item removal call;
            // Clear raises Reset with no OldItems and would skip it.
            while (Items.Count > 0)
                Items.RemoveAt(Items.Count - 1);
        }
        public IDocumentEntity[] GetPages()
        {
            // Copies the current items into a new array, so later changes to Items do not show in
            // the result.
            return Items.ToArray();
        }
        public Boolean IsLoaded
        {
            get { return this.isLoaded; }
            set { this.isLoaded = value; }
        }
        
        public EntryQueryView CurrentFolder
        {
            get { return this.currentFolder; }
            set { this.currentFolder = value; }
        }
        
        public ObservableCollection<FileSystemViewModel> Items
        {
            get { return this.items; }
            set
            {
                // Assigning through SetValue rather than the field moves the handler off the
                // replaced collection and onto the new one.
                SetValue(ref this.items, value);
            }
        }
        public ObservableCollection<FileSystemViewModel> FilteredItems
        {
            get { return this.filteredItems; }
            set
            {
                SetValue(ref this.filteredItems, value);
            }
        }
        public ObservableCollection<FileSystemViewModel> SortedItems
        {
            get { return this.sortedItems; }
            set
            {
                SetValue(ref this.sortedItems, value);
            }
        }
        /// <summary>
        /// Moves the shared handler from the old collection to the new one, so a replaced
        /// collection stops feeding changes into this page. Assigning the same instance again does
        /// nothing, which keeps the handler from being attached twice. A collection held by more
        /// than one of the three fields carries a single handler.
        /// </summary>
        void SetValue(ref ObservableCollection<FileSystemViewModel> OldValue, ObservableCollection<FileSystemViewModel> NewValue)
        {
            bool IsNotEqual = (OldValue != NewValue);
            // FieldRefs counts this field too, so a result below 2 means no other field still
            // holds the old collection and its handler can be removed.
            if (OldValue != null && IsNotEqual && FieldRefs(OldValue) < 2)
                OldValue.CollectionChanged -= collectionChangedHandler;
            if (IsNotEqual)
            {
                OldValue = NewValue;
                // After the assignment FieldRefs includes this field; 2 or more means another
                // field already held this collection, so its handler is already attached.
                if (OldValue != null && FieldRefs(OldValue) < 2)
                    OldValue.CollectionChanged += collectionChangedHandler;
            }
        }
        int FieldRefs(ObservableCollection<FileSystemViewModel> c)
        {
            // Yields 0 to 3, the number of the three fields that hold this exact instance.
            return (c == items ? 1 : 0) + (c == filteredItems ? 1 : 0) + (c == sortedItems ? 1 : 0);
        }
        /// <summary>
        /// Runs for every collection attached through SetValue, so sender tells which one changed.
        /// When FilteredItems (and SortedItems, unless unset) is the same instance as Items,
        /// nothing is mirrored, because adding to items here would raise this handler again on the
        /// same list.
        /// </summary>
        void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Example: after SortItems builds a new FilteredItems, filteredItems differs from
            // items, so IsNotT1 is true. Adding to filteredItems then appends the item to items,
            // which raises this handler again with sender equal to items and runs the per-item add
            // call.
            Boolean IsNotT1 = (items != filteredItems) || (sortedItems != null && items != sortedItems);
            Boolean IsThis = (sender == items);

            FileSystemViewModel IT;
            // Reset changes, such as those from Clear, carry no NewItems or OldItems, so they
            // mirror nothing and run no per-item calls.
            if (e.NewItems != null)
                foreach (object item in e.NewItems)
                {
                    IT = (FileSystemViewModel)item;
                    if (IsNotT1 && !IsThis)
                    {
                        items.Add(IT);
                        if (ItemAdded != null)
                            ItemAdded(this, IT);
                    }
                    // This runs once per add, when the item reaches items itself, as the removal
                    // call runs when it leaves items.
                    if (IsThis)
                        IT._1760415547();
                }
            if (e.OldItems != null)
                foreach (object item in e.OldItems)
                {
                    IT = (FileSystemViewModel)item;
                    // Remove does nothing and raises no event when the item is absent from items,
                    // so the removal call below runs only for items that were really there.
                    if (IsNotT1 && !IsThis)
                        items.Remove(IT);
                    if (IsThis)
                        IT._1022521303();
                }
        }
        public bool IsIndexValid(int index)
        {
            // Accepts every index, including negative ones.
            return true;
        }
        public ObservableCollection<FileSystemViewModel> SortItems(Boolean toggleDirection)
        {
            // Passes useSortedView as false, so the result goes to FilteredItems.
            return SortItems(toggleDirection, false);
        }
        public ObservableCollection<FileSystemViewModel> SortItems(Boolean toggleDirection, Boolean useSortedView)
        {
            IEnumerable<FileSystemViewModel> IE = null;
            SortDirection IT;
            // With no sort column the chosen view becomes items itself rather than a copy. These
            // branches assign through the setters, which keep a single handler on items, and null
            // is returned.
            if (SortColumnIndex == -1)
            {
                if (useSortedView == false) FilteredItems = items;
                else SortedItems = items;
            }
            else
            {
                // A toggled call uses the pending direction; otherwise the last applied one is
                // used. Example for column 3 from defaults: a first toggled call sorts ascending
                // and sets next to Descending, a second toggled call sorts descending, and an
                // untoggled call after that repeats descending.
                IT = toggleDirection ? nextSortDirections[SortColumnIndex] : lastSortDirections[SortColumnIndex];
                switch (SortColumnIndex)
                {
                    // Every case applies the same filter and differs only in the ordering key. The
                    // sorted view keeps items where __1267499714 is false; the filtered view keeps
                    // items where __1267499714 or _1103362735 is true.
                    case 0:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Path select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Path descending select d;
                        break;
                    case 1:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Owner select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Owner descending select d;
                        break;
                    case 2:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Description2 select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Description2 descending select d;
                        break;
                    case 3:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Caption select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Caption descending select d;
                        break;
                    case 4:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Comment select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Comment descending select d;
                        break;
                    case 5:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Rank select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Rank descending select d;
                        break;
                    case 6:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Modified select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Modified descending select d;
                        break;
                    case 7:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Score select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Score descending select d;
                        break;
                    case 8:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Length select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.Length descending select d;
                        break;
                    case 9:
                        if (IT == SortDirection.Ascending)
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.AllocatedSize select d;
                        else
                            IE = from d in items where (useSortedView ? !d.__1267499714 : (d.__1267499714 || d._1103362735)) orderby d.AllocatedSize descending select d;
                        break;
                    // Columns 10 to 13 fit the direction arrays but have no key, so they fall back
                    // to items as in the unsorted case, and SortItems returns null.
                    default:
                        if (useSortedView == false) FilteredItems = items;
                        else SortedItems = items;
                        break;
                }
            }
            // Runs for every non-negative column, including the unkeyed ones, so a toggled call on
            // those still flips the stored direction.
            if (toggleDirection && SortColumnIndex >= 0)
            {
                lastSortDirections[SortColumnIndex] = nextSortDirections[SortColumnIndex];
                if (nextSortDirections[SortColumnIndex] == SortDirection.Ascending)
                    nextSortDirections[SortColumnIndex] = SortDirection.Descending;
                else
                    nextSortDirections[SortColumnIndex] = SortDirection.Ascending;
            }
            // IE stays null only in the fallback branches, which have already pointed the chosen
            // view at items.
            if (IE != null)
            {
                if (useSortedView == false)
                {
                    // The query is deferred; ToList runs it here against the current items, so the
                    // new collection is a fixed snapshot that later changes to items do not
                    // re-sort.
                    FilteredItems = new ObservableCollection<FileSystemViewModel>(IE.ToList());
                    // Returns the field, which now holds the new collection with the handler
                    // attached by the setter.
                    return filteredItems;
                }
                else
                {
                    SortedItems = new ObservableCollection<FileSystemViewModel>(IE.ToList());
                    return sortedItems;
                }
            }
            else return null;
        }
        public void RefreshAll()
        {
            // Walks items only; the filtered and sorted collections are built from items, and adds
            // to them are mirrored into items, so their entries are reached here too.
            foreach (FileSystemViewModel It in items)
            {
                It._2118510386();
            }
        }
    }
}
