/*
 * Holds one page's list of file entries and keeps it in step with sorted, filtered copies built
 * from it. Items is the master collection. GetSortedItems filters it on the active/pending state,
 * orders it by name or date text, and stores the result as VisibleItems or ArchivedItems. One
 * shared CollectionChanged handler is subscribed to each list assigned through those properties;
 * it replays adds and removes made on a copy into Items, and attaches or detaches entries as Items
 * changes. Each instance takes its page number from a static counter that Reset sets back to zero.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    public class FilterableItemList : DependencyObject, IPageSource
    {
        /// <summary>
        /// Shared by all instances; each constructor takes the current value as its PageCount and
        /// then increments it.
        /// </summary>
        private static int instanceCounter;
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FilterableItemList), new UIPropertyMetadata(0));
        private bool isLoaded;
        private PagedRecordView viewState;
        private ObservableCollection<FileEntry9> items;
        private ObservableCollection<FileEntry9> visibleItems;
        private ObservableCollection<FileEntry9> archivedItems;
        /// <summary>
        /// Holds one direction per sortable column (indexes 0 to 2). The current entry is the
        /// direction the next toggling sort will use, and the entry is flipped after that sort.
        /// </summary>
        private SortDirection[] sortDirections;
        public ItemRejectedHandler ItemAdded;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.StorageContext StorageContext;
        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRoleRecord> StoredFiles;
        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.LegacyAccessRoleRecord> StoredFolders;
        public SortDirection[] PreviousSortDirections;
        public FileEntry9 SelectedItem;
        public FileEntry9 AnchorItem;
        public int SortColumn;
        public FileEntry9 FocusedItem;
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FilterableItemList), new UIPropertyMetadata(null));
        /// <summary>
        /// A single delegate instance, so that a later -= in AttachCollection removes exactly the
        /// subscription an earlier += added.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        public FilterableItemList()
        {
            // Created first because the Items assignment below subscribes this handler through
            // AttachCollection.
            this.collectionChangedHandler = new NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
            this.isLoaded = false;
            this.ItemAdded = null;
            this.viewState = null;
            this.SelectedItem = null;
            // -1 means no sort column, and GetSortedItems then makes the visible view the master
            // list itself.
            this.SortColumn = -1;
            this.StoredFiles = null;
            this.StoredFolders = null;
            this.StorageContext = null;
            // New enum arrays start at the first value, so every column starts as Ascending.
            this.sortDirections = new SortDirection[3];
            this.PreviousSortDirections = new SortDirection[3];
            this.items = null;
            this.visibleItems = null;
            this.archivedItems = null;
            this.AnchorItem = null;
            this.FocusedItem = null;
            // Assigned through the property so the new list gets the CollectionChanged
            // subscription.
            this.Items = new ObservableCollection<FileEntry9>();
            // Post-increment: the first instance after Reset gets 0, the next gets 1, and so on.
            this.PageCount = instanceCounter++;
        }

        /// <summary>
        /// Only later instances are affected; existing instances keep the PageCount they already
        /// took.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }

        public bool IsValidIndex(int index) => 
            true;

        /// <summary>
        /// Walks the master list only. If Items has been set to null, the foreach throws.
        /// </summary>
        public void RefreshAll()
        {
            foreach (FileEntry9 item in this.items)
            {
                item.Refresh();
            }
        }

        /// <summary>
        /// Moves the shared CollectionChanged handler to the new collection and removes it from
        /// the old one once no other list field still holds it, so exactly one subscription exists
        /// per assigned list. Assigning the same instance again is a no-op, which avoids a double
        /// subscription.
        /// </summary>
        private void AttachCollection(ref ObservableCollection<FileEntry9> target, ObservableCollection<FileEntry9> value)
        {
            if ((target != value) && (target != null) && (this.CountReferences(target) == 1))
            {
                target.CollectionChanged -= this.collectionChangedHandler;
            }
            if (target != value)
            {
                target = value;
                if (target != null)
                {
                    target.CollectionChanged += this.collectionChangedHandler;
                }
            }
        }

        /// <summary>
        /// For example, while visibleItems is the same instance as items, CountReferences(items) is
        /// 2. Assigning a new copy to VisibleItems then leaves the handler on Items, because Items
        /// still needs it.
        /// </summary>
        private int CountReferences(ObservableCollection<FileEntry9> list) =>
            ((this.items == list) ? 1 : 0) + ((this.visibleItems == list) ? 1 : 0) + ((this.archivedItems == list) ? 1 : 0);

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // flag is false when Items raised the change while the visible view is the same
            // instance as Items, such as after an unsorted call. In that case nothing is mirrored,
            // because the change already happened in Items.
            bool flag = (sender != this.items) || (this.items != this.visibleItems);
            // True when the event comes from the master list itself; only these events attach or
            // detach entries.
            bool fromItems = sender == this.items;
            if (e.NewItems != null)
            {
                foreach (FileEntry9 item in e.NewItems)
                {
                    // A change raised by a copy is replayed on Items. That raises this handler
                    // again with sender == items, so fromItems stops a second copy of the item.
                    if (flag && !fromItems)
                    {
                        // This nested add raises the handler again for Items, which attaches the
                        // entry. ItemAdded therefore runs after the entry is attached.
                        this.items.Add(item);
                        if (this.ItemAdded != null)
                        {
                            this.ItemAdded(this, item);
                        }
                    }
                    // Attach runs once for any add: for the Items event, which a copy's add raises
                    // through the mirrored Items.Add.
                    if (fromItems)
                    {
                        item.Attach();
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (FileEntry9 oldItem in e.OldItems)
                {
                    if (flag && !fromItems)
                    {
                        // The nested removal raises the Items event, which detaches the entry.
                        this.items.Remove(oldItem);
                    }
                    if (fromItems)
                    {
                        oldItem.Detach();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the non-archived view.
        /// </summary>
        public ObservableCollection<FileEntry9> GetSortedItems(bool toggle) => 
            this.GetSortedItems(toggle, false);

        public ObservableCollection<FileEntry9> GetSortedItems(bool toggle, bool includeArchived)
        {
            IEnumerable<FileEntry9> source = null;
            // Carries the archived flag into the filter predicates used by the LINQ queries below.
            FilterState state = new FilterState();
            state.IncludeArchived = includeArchived;
            // With no sort column, the view becomes the master list and source stays null. The
            // method then returns null, and the caller reads the view through VisibleItems or
            // ArchivedItems instead.
            if (this.SortColumn == -1)
            {
                if (!state.IncludeArchived)
                {
                    { if (this.visibleItems != this.items) this.VisibleItems = null; this.visibleItems = this.items; }
                }
                else
                {
                    { if (this.archivedItems != this.items) this.ArchivedItems = null; this.archivedItems = this.items; }
                }
            }
            else
            {
                // Toggling uses the current direction. A non-toggling call repeats the last
                // applied one. Example on a fresh instance with column 0: the first toggling call
                // sorts ascending, the second sorts descending, and a non-toggling call after the
                // first also sorts ascending.
                SortDirection direction = toggle ? this.sortDirections[this.SortColumn] : this.PreviousSortDirections[this.SortColumn];
                switch (this.SortColumn)
                {
                    case 0:
                        if (direction != SortDirection.Ascending)
                        {
                            // Both name branches use predicates with the same test, so only the
                            // order differs between them.
                            source = this.items.Where<FileEntry9>(state.MatchesFolder).OrderByDescending<FileEntry9, string>(d => d.Name);
                        }
                        else
                        {
                            source = this.items.Where<FileEntry9>(state.MatchesSearch).OrderBy<FileEntry9, string>(d => d.Name);
                        }
                        break;

                    case 1:
                        if (direction != SortDirection.Ascending)
                        {
                            // DateText is a string, so entries are ordered by their text, not by a
                            // parsed date.
                            source = this.items.Where<FileEntry9>(state.MatchesShared).OrderByDescending<FileEntry9, string>(d => d.DateText);
                        }
                        else
                        {
                            source = this.items.Where<FileEntry9>(state.MatchesRecent).OrderBy<FileEntry9, string>(d => d.DateText);
                        }
                        break;

                    default:
                        // Any other column index is handled like no sort: the master list is used
                        // unsorted and null is returned.
                        if (!state.IncludeArchived)
                        {
                            { if (this.visibleItems != this.items) this.VisibleItems = null; this.visibleItems = this.items; }
                        }
                        else
                        {
                            { if (this.archivedItems != this.items) this.ArchivedItems = null; this.archivedItems = this.items; }
                        }
                        break;
                }
            }
            // Toggling is skipped when SortColumn is -1.
            // Columns above 2 fall outside the 3-slot arrays.
            if (toggle && (this.SortColumn != -1))
            {
                // Records the direction just used before flipping it, for the next non-toggling
                // call.
                this.PreviousSortDirections[this.SortColumn] = this.sortDirections[this.SortColumn];
                if (this.sortDirections[this.SortColumn] == SortDirection.Ascending)
                {
                    this.sortDirections[this.SortColumn] = SortDirection.Descending;
                }
                else
                {
                    this.sortDirections[this.SortColumn] = SortDirection.Ascending;
                }
            }
            // The result is materialised into a new collection. Assigning it through the property
            // subscribes the handler, so edits to the copy flow back into Items.
            if (source != null)
            {
                if (!state.IncludeArchived)
                {
                    this.VisibleItems = new ObservableCollection<FileEntry9>(source.ToList<FileEntry9>());
                    return this.visibleItems;
                }
                this.ArchivedItems = new ObservableCollection<FileEntry9>(source.ToList<FileEntry9>());
                return this.archivedItems;
            }
            return null;
        }

        public void LoadPages()
        {
            // Clearing raises a Reset event with null NewItems and OldItems, so the cleared
            // entries are detached here first.
            foreach (FileEntry9 item in this.Items) item.Detach();
            this.Items.Clear();
        }

        /// <summary>
        /// Returns a snapshot: adding to or removing from the returned array does not change Items.
        /// </summary>
        public IDocumentEntity[] GetPages() => 
            this.Items.ToArray<FileEntry9>();

        public int PageCount
        {
            get
            {
                // GetValue has to run on the object's dispatcher thread, so calls from other
                // threads are sent to that thread through Invoke.
                DispatcherOperationCallback callback = new DispatcherOperationCallback(v => (int) this.GetValue(PageCountProperty));
                if (!base.Dispatcher.CheckAccess())
                {
                    // The array passes one null argument, which the callback ignores.
                    return (int) base.Dispatcher.Invoke(callback, new object[1]);
                }
                return (int) callback(null);
            }
            set
            {
                this.SetValue(PageCountProperty, value);
            }
        }

        public string DisplayIndex
        {
            // One-based form of PageCount; for example, PageCount 2 shows as "3".
            get => 
                (this.PageCount + 1).ToString();
            // Assignments are ignored; the value is always derived from PageCount.
            set
            {
            }
        }

        public string Caption
        {
            get => 
                (string) this.GetValue(CaptionProperty);
            set
            {
                this.SetValue(CaptionProperty, value);
            }
        }

        public bool IsLoaded
        {
            get => 
                this.isLoaded;
            set
            {
                this.isLoaded = value;
            }
        }

        public PagedRecordView ViewState
        {
            get => 
                this.viewState;
            set
            {
                this.viewState = value;
            }
        }

        public ObservableCollection<FileEntry9> Items
        {
            get => 
                this.items;
            set
            {
                // Goes through AttachCollection so the old list is unsubscribed only when no other
                // view still references it.
                this.AttachCollection(ref this.items, value);
            }
        }

        public ObservableCollection<FileEntry9> VisibleItems
        {
            get => 
                this.visibleItems;
            set
            {
                this.AttachCollection(ref this.visibleItems, value);
            }
        }

        public ObservableCollection<FileEntry9> ArchivedItems
        {
            get => 
                this.archivedItems;
            set
            {
                this.AttachCollection(ref this.archivedItems, value);
            }
        }

        /// <summary>
        /// Captures the archived flag for the LINQ predicates. Each predicate applies the same
        /// test.
        /// </summary>
        private sealed class FilterState
        {
            public bool IncludeArchived;

            /// <summary>
            /// When archived entries are included, only inactive entries match. Otherwise active or
            /// pending entries match, so an entry that is neither active nor pending appears only
            /// in the archived view.
            /// </summary>
            public bool MatchesSearch(FileEntry9 d) => 
                (this.IncludeArchived && !d.IsActive) || (!this.IncludeArchived && (d.IsActive || d.IsPending));

            public bool MatchesFolder(FileEntry9 d) => 
                (this.IncludeArchived && !d.IsActive) || (!this.IncludeArchived && (d.IsActive || d.IsPending));

            public bool MatchesRecent(FileEntry9 d) => 
                (this.IncludeArchived && !d.IsActive) || (!this.IncludeArchived && (d.IsActive || d.IsPending));

            public bool MatchesShared(FileEntry9 d) => 
                (this.IncludeArchived && !d.IsActive) || (!this.IncludeArchived && (d.IsActive || d.IsPending));
        }

        public enum SortDirection
        {
            Ascending,
            Descending
        }
    }
}
