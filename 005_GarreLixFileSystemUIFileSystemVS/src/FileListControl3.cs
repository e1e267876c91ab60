/*
 * Holds a list of file items and keeps up to two sorted views of it, SortedItems and
 * AlternateSortedItems, linked back to it. The three collections share one change handler. Items
 * added to or removed from a view are copied into Items, and each add or remove seen on Items
 * attaches or detaches that item. GetSortedItems builds a view from SortColumn and the per-column
 * directions, filtering by primary status, and installs it through the same property setters so
 * the subscriptions move with it. Each instance also takes a sequence number from a static counter
 * as its PageCount, and Reset restarts that counter.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileListControl3 : DependencyObject, IPageSource
    {
        /// <summary>
        /// Shared by all instances: each constructor takes the current value and increments it, and
        /// Reset sets it back to 0.
        /// </summary>
        static int instanceCount = 0;
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListControl3), new UIPropertyMetadata(0));
        public int PageCount
        {
            get
            {
                // On the dispatcher's thread the value is read directly; from any other thread the
                // read is marshalled through Dispatcher.Invoke, which blocks until the UI thread
                // returns it.
                return Dispatcher.CheckAccess() ? (int)GetValue(PageCountProperty) : (int)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback(delegate { return (int)GetValue(PageCountProperty); }), new object[1]);
            }
            set { SetValue(PageCountProperty, value); }
        }

        public string InstanceLabel
        {
            // One-based form of PageCount: after Reset, the first instance built gets "1" and the
            // second "2".
            get
            {
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileListControl3), new UIPropertyMetadata(null));
        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set { SetValue(CaptionProperty, value); }
        }

        bool isLoaded = false;
        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }
        /// <summary>
        /// Invoked with this list and the item whenever an item added to a sorted view is copied
        /// into Items, but not for items added to Items directly.
        /// </summary>
        public ItemUnlockedHandler ItemAdded = null;

        public FileItem3 CurrentItem = null;
        public int SortColumn = -1;

        public FileItem3 HoveredItem = null;
        public FileItem3 PendingItem = null;

        public enum SortDirection
        {
            Ascending,
            Descending
        }

        ViewState state = null;
        public ViewState State
        {
            get { return state; }
            set { state = value; }
        }
        NotifyCollectionChangedEventHandler itemsChangedHandler;
        public FileListControl3()
        {
            // The handler must exist before Items is assigned on the next line, because the setter
            // subscribes it; SetCollection reuses this one delegate for every add and remove.
            itemsChangedHandler = new NotifyCollectionChangedEventHandler(OnItemsChanged);
            Items = new ObservableCollection<FileItem3>();
            // PageCount takes the counter's value before the increment, so the first instance
            // after Reset gets 0.
            PageCount = instanceCount++;
        }

        public static void Reset()
        {
            instanceCount = 0;
        }

        public void LoadPages()
        {
            // Clearing raises a Reset event, and that event carries no OldItems, so the items are
            // detached here first.
            foreach (FileItem3 item in Items) item.Detach();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // A snapshot: later changes to Items do not alter the returned array.
            return Items.ToArray();
        }

        public System.Collections.Generic.IEnumerable<FileRecord6> Assignments = null;
        public System.Collections.Generic.IEnumerable<ShellRow> Tags = null;
        public FolderInfo Folder = null;
        /// <summary>
        /// Holds the direction the next toggled sort uses for each column, indexed by SortColumn,
        /// so SortColumn must be -1 or 0 to 5. All entries start Ascending, the enum's zero value.
        /// </summary>
        private readonly SortDirection[] sortDirections = new SortDirection[6];
        /// <summary>
        /// Holds the direction a non-toggled sort uses; each toggle writes the direction it just
        /// applied here.
        /// </summary>
        public SortDirection[] DefaultSortDirections = new SortDirection[6];
        ObservableCollection<FileItem3> items = null;
        public ObservableCollection<FileItem3> Items
        {
            get { return items; }
            set { SetCollection(ref items, value); }
        }

        /// <summary>
        /// Moves the shared handler from the old collection to the new one. Assigning the same
        /// instance again does nothing, so the handler is never subscribed twice. A collection
        /// still used by another of the lists keeps its single subscription.
        /// </summary>
        private void SetCollection(ref ObservableCollection<FileItem3> field, ObservableCollection<FileItem3> value)
        {
            bool changed = (field != value);
            // CountUses runs before the field changes, so a count of 1 means only this property
            // holds the old collection and it can be unsubscribed. With 2 or 3, another property
            // still shares that collection and still needs the handler.
            if (field != null && changed && CountUses(field) == 1)
                field.CollectionChanged -= itemsChangedHandler;
            if (changed)
            {
                field = value;
                // After the assignment, a count of 1 means no other property already watched this
                // collection. If one did, for example when SortedItems is set to Items, the
                // existing subscription serves both, so the handler never runs twice per change.
                if (field != null && CountUses(field) == 1)
                    field.CollectionChanged += itemsChangedHandler;
            }
        }

        /// <summary>
        /// Compares references rather than contents and returns 0 to 3.
        /// </summary>
        private int CountUses(ObservableCollection<FileItem3> list)
        {
            int n = 0;
            if (items == list) n++;
            if (sortedItems == list) n++;
            if (alternateSortedItems == list) n++;
            return n;
        }

        ObservableCollection<FileItem3> sortedItems = null;
        public ObservableCollection<FileItem3> SortedItems
        {
            get { return sortedItems; }
            set { SetCollection(ref sortedItems, value); }
        }

        ObservableCollection<FileItem3> alternateSortedItems = null;
        public ObservableCollection<FileItem3> AlternateSortedItems
        {
            get { return alternateSortedItems; }
            set { SetCollection(ref alternateSortedItems, value); }
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // False for changes raised by Items itself. Those count as made on Items only, and
            // nothing is copied back.
            bool isSeparate = (sender != items);
            bool fromItems = sender == items;

            FileItem3 item;
            if (e.NewItems != null)
            {
                foreach (var added in e.NewItems)
                {
                    item = (FileItem3)added;
                    if (isSeparate)
                    {
                        if (!fromItems)
                        {
                            // items.Add raises Items' own CollectionChanged, which re-enters this
                            // handler with sender equal to items and attaches the item there.
                            // Removal below detaches through the same path.
                            items.Add(item);
                            if (ItemAdded != null)
                                ItemAdded(this, item);
                        }
                    }
                    if (fromItems)
                        item.Attach();
                }
            }
            if (e.OldItems != null)
            {
                foreach (var removed in e.OldItems)
                {
                    item = (FileItem3)removed;
                    if (isSeparate)
                    {
                        if (!fromItems)
                            items.Remove(item);
                    }
                    if (fromItems)
                        item.Detach();
                }
            }
        }

        /// <summary>
        /// Returns false only for column 3.
        /// </summary>
        public bool IsNotFlagged(int column)
        {
            return !(column == 3);
        }

        public ObservableCollection<FileItem3> GetSortedItems(bool toggle)
        {
            return GetSortedItems(toggle, false);
        }

        public ObservableCollection<FileItem3> GetSortedItems(bool toggle, bool useSecondary)
        {
            IEnumerable<FileItem3> e = null;

            // A SortColumn of -1 means no sort: no view is built, and the chosen view is pointed
            // at Items itself.
            if (SortColumn != -1)
            {
                // A toggled sort uses the pending direction; a non-toggled one repeats whichever
                // direction the last toggle applied.
                SortDirection direction = toggle ? sortDirections[SortColumn] : DefaultSortDirections[SortColumn];
                switch (SortColumn)
                {
                    case 0:
                        switch (direction)
                        {
                            // Any direction value other than Descending sorts ascending.
                            default:
                            case SortDirection.Ascending:
                                // The secondary view keeps items that are not primary; the main
                                // view keeps items that are primary or force-primary. An item that
                                // is force-primary but not primary therefore appears in both.
                                e = items.Where(d => useSecondary && !d.IsPrimary || !useSecondary && (d.IsPrimary || d.ForcePrimary)).OrderBy(d => d.Name);
                                break;

                            case SortDirection.Descending:
                                e = items.Where(d => useSecondary && !d.IsPrimary || !useSecondary && (d.IsPrimary || d.ForcePrimary)).OrderByDescending(d => d.Name);
                                break;
                        }
                        break;

                    case 1:
                        switch (direction)
                        {
                            default:
                            case SortDirection.Ascending:
                                e = items.Where(d => useSecondary && !d.IsPrimary || !useSecondary && (d.IsPrimary || d.ForcePrimary)).OrderBy(d => d.TypeName);
                                break;

                            case SortDirection.Descending:
                                e = items.Where(d => useSecondary && !d.IsPrimary || !useSecondary && (d.IsPrimary || d.ForcePrimary)).OrderByDescending(d => d.TypeName);
                                break;
                        }
                        break;

                    case 2:
                        switch (direction)
                        {
                            default:
                            case SortDirection.Ascending:
                                e = items.Where(d => useSecondary && !d.IsPrimary || !useSecondary && (d.IsPrimary || d.ForcePrimary)).OrderBy(d => d.SizeText);
                                break;

                            case SortDirection.Descending:
                                e = items.Where(d => useSecondary && !d.IsPrimary || !useSecondary && (d.IsPrimary || d.ForcePrimary)).OrderByDescending(d => d.SizeText);
                                break;
                        }
                        break;

                    // Columns other than 0 to 2 reuse Items unsorted, and the method returns null.
                    default:
                        if (!useSecondary)
                            SortedItems = items;
                        else
                            AlternateSortedItems = items;
                        break;
                }
                // Example for column 0 from the start: the first toggled call sorts ascending,
                // stores Ascending as the default and sets the pending direction to Descending.
                // The second toggled call sorts descending and stores Descending. A following
                // non-toggled call then sorts descending again.
                if (toggle)
                {
                    DefaultSortDirections[SortColumn] = sortDirections[SortColumn];
                    if (sortDirections[SortColumn] == SortDirection.Ascending)
                        sortDirections[SortColumn] = SortDirection.Descending;
                    else
                        sortDirections[SortColumn] = SortDirection.Ascending;
                }

                if (e != null)
                {
                    if (!useSecondary)
                    {
                        // ToList fixes the filtered order now, so the new view does not follow
                        // later changes to Items. Adds and removes made on the view still flow
                        // back to Items once the setter subscribes it.
                        SortedItems = new ObservableCollection<FileItem3>(e.ToList());
                        return sortedItems;
                    }
                    else
                    {
                        AlternateSortedItems = new ObservableCollection<FileItem3>(e.ToList());
                        return alternateSortedItems;
                    }
                }
                else
                    return null;
            }
            else
            {
                // The view now shares the Items instance, so null is returned and callers read the
                // property instead.
                if (!useSecondary)
                    SortedItems = items;
                else
                    AlternateSortedItems = items;
                return null;
            }
        }
        public void RefreshItems()
        {
            // Only Items is walked; the sorted views hold references to these same item objects.
            foreach (FileItem3 item in items)
            {
                item.Refresh();
            }
        }
    }
}
