/*
 * Keeps a page of PrinterNode entries in an observable list and builds filtered, sorted copies of
 * it for display. Each new instance is numbered from a shared static counter. Items, SortedItems
 * and AlternateSortedItems are all wired through SetCollection to one change handler. That handler
 * attaches entries that enter Items, detaches those that leave, and copies additions and removals
 * made on a separate sorted copy back into Items. GetSortedItems either points a view back at
 * Items or replaces it with a fresh sorted copy, flipping the stored direction on each toggling
 * call.
 */
using System.Windows;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Security.Cryptography;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableItemList18 : DependencyObject, IPageSource
    {
        /// <summary>
        /// The default 0 is replaced in the constructor by the instance's sequence number, so the
        /// first instance created after Reset reads 0.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty
            = DependencyProperty.Register
            (
                "PageCount",
                typeof(int),
                typeof(SortableItemList18),
                new UIPropertyMetadata(0)
            );

        public int PageCount
        {
            get 
            {
                // GetValue may only run on the thread that owns this DependencyObject, so off that
                // thread Dispatcher.Invoke runs the read on the UI thread and blocks the caller
                // until it returns.
                return
                    Dispatcher.CheckAccess()
                ?
                    (int)GetValue(PageCountProperty)
                :
                    (int)Dispatcher.Invoke((DispatcherOperationCallback)delegate
                    {
                        return
                            (int)GetValue(PageCountProperty);
                    },
                    null);
            }
            set
            {
                // Unlike the getter, this does no marshalling, so the setter must be called on the
                // owning thread or WPF throws InvalidOperationException.
                SetValue(PageCountProperty, value);
            }
        }

        public static readonly DependencyProperty CaptionProperty
            = DependencyProperty.Register
            (
                "Caption",
                typeof(string),
                typeof(SortableItemList18),
                new UIPropertyMetadata(null)
            );

        /// <summary>
        /// A one-based label derived from PageCount, so PageCount 2 gives "3"; the setter discards
        /// whatever it is given.
        /// </summary>
        public string IndexText
        {
            get
            {
                return(PageCount + 1).ToString();
            }
            set
            {
                ;
            }
        }

        public string Caption
        {
            get
            {
                return this.GetValue(CaptionProperty) as string;
            }
            set
            {
                this.SetValue(CaptionProperty, value);
            }
        }

        bool isLoaded = false;
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            set
            {
                isLoaded = value;
            }
        }

        ApplContextCollection owner = null;
        public ApplContextCollection Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        /// <summary>
        /// Invoked with this list and the entry only when an entry added to a separate sorted view
        /// is copied into Items; direct additions to Items do not raise it.
        /// </summary>
        public ScrollHandler ItemAdded = null;

        NotifyCollectionChangedEventHandler collectionChangedHandler;
        ObservableCollection<PrinterNode> items = null;
        public ObservableCollection<PrinterNode> Items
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
        ObservableCollection<PrinterNode> sortedItems = null;
        public ObservableCollection<PrinterNode> SortedItems
        {
            get
            {
                return sortedItems;
            }
            set
            {
                SetCollection(ref sortedItems, value);
            }
        }
        ObservableCollection<PrinterNode> alternateSortedItems = null;
        public ObservableCollection<PrinterNode> AlternateSortedItems
        {
            get
            {
                return alternateSortedItems;
            }
            set
            {
                SetCollection(ref alternateSortedItems, value);
            }
        }

        public PrinterNode SelectedItem = null;

        private void SetCollection(ref ObservableCollection<PrinterNode> field, ObservableCollection<PrinterNode> value)
        {
            // The old list is unhooked (unless another of the three lists still holds it) and the
            // new one hooked only when the reference really
            // changes. Setting the same list again leaves exactly one subscription, and null is
            // never hooked.
            bool changed = field != value;
            // The sum counts how many of the three slots hold the old list, and field is itself
            // one of them, so 1 means no other slot shares it. With sortedItems == items,
            // replacing SortedItems therefore leaves the subscription of Items in place.
            if (!(field == null || !changed) && (field == items ? 1 : 0) + (field == sortedItems ? 1 : 0) + (field == alternateSortedItems ? 1 : 0) == 1)
            {
                field.CollectionChanged -= collectionChangedHandler;
            }
            if (changed)
            {
                field = value;

                if (field != null)
                {
                    field.CollectionChanged += collectionChangedHandler;
                }
            }
        }

        void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The handler is shared by Items, SortedItems and AlternateSortedItems. Changes are
            // mirrored back into Items only while a sorted view is a separate collection. If each
            // view is Items itself (the alternate one may be unset), mirroring would add each entry
            // a second time.
            bool isSeparate = sortedItems != items || (alternateSortedItems != null && alternateSortedItems != items);
            // Changes on Items drive Attach and Detach, while changes on a view drive the copy
            // into Items.
            bool fromItems = sender == items;

            if (e.NewItems != null)
            {
                foreach (var v in e.NewItems)
                {
                    var item = (PrinterNode)v;

                    if (isSeparate && !fromItems)
                    {
                        // Adding to Items raises this handler again with sender Items, and that
                        // second pass is where the entry gets attached.
                        items.Add(item);

                        if (ItemAdded != null)
                            ItemAdded(this, item);
                    }

                    // Attach runs once for every new entry, when it reaches Items, as Detach runs for
                    // every entry that leaves Items.
                    if (fromItems)
                        item.Attach();
                }
            }
            if (e.OldItems != null)
            {
                foreach (var v in e.OldItems)
                {
                    var item = (PrinterNode)v;

                    if (isSeparate && !fromItems)
                    {
                        // Removing the entry from Items raises the handler again from Items, and
                        // that pass detaches it.
                        items.Remove(item);
                    }
                    if (fromItems)
                    {
                        item.Detach();
                    }
                }
            }
        }

        public SortableItemList18()
        {
            // Created before Items is set, because SetCollection subscribes this delegate and a
            // null one would leave the new Items unhooked.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnItemsCollectionChanged);

            Items = new ObservableCollection<PrinterNode>();

            // Each instance takes the next counter value, so instances numbered 0, 1 and 2 show
            // IndexText "1", "2" and "3".
            PageCount =
                instanceCounter++;
        }

        private static int instanceCounter = 0;
        /// <summary>
        /// Only instances constructed afterwards restart at 0; existing instances keep their
        /// PageCount.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }

        /// <summary>
        /// -1 means unsorted, and GetSortedItems then points the view back at Items.
        /// </summary>
        public int SortColumn = -1;
        public enum SortDirection { Ascending, Descending}
        /// <summary>
        /// There is one slot per sortable column, so only column 0 can index these arrays.
        /// nextSortDirections holds the direction the next toggling call applies, and
        /// PreviousSortDirections the last one applied.
        /// </summary>
        SortDirection[] nextSortDirections = new SortDirection[1] { SortDirection.Ascending };
        public SortDirection[] PreviousSortDirections = new SortDirection[1] { SortDirection.Ascending };
        public bool IsIndexValid(int index)
        {
            return true;
        }
        public ObservableCollection<PrinterNode> GetSortedItems(bool toggle)
        {
            return GetSortedItems(toggle, false);
        }
        /// <summary>
        /// Builds the primary view, or the alternate one when useAlternate is set. Returns the new
        /// sorted copy, or null when the view was pointed back at Items instead.
        /// </summary>
        public ObservableCollection<PrinterNode> GetSortedItems(bool toggle, bool useAlternate)
        {
            IEnumerable<PrinterNode> sorted = null;
            if (SortColumn == -1)
            {
                // Setting SortedItems to null runs SetCollection to unhook a separate sorted copy.
                // The field is then set directly so that Items is not subscribed to the shared
                // handler a second time.
                if (!useAlternate)
                    { if (sortedItems != items) SortedItems = null; sortedItems =
                        items; }
                else
                    { if (alternateSortedItems != items) AlternateSortedItems = null; alternateSortedItems = items; }
            }
            else
            {
                // A toggling call applies the pending direction and a plain call repeats the last
                // applied one. From the initial Ascending/Ascending, a toggle sorts Ascending, a
                // following plain call sorts Ascending again, and the next toggle sorts
                // Descending.
                var direction = (toggle) ? nextSortDirections[SortColumn] : PreviousSortDirections[SortColumn];

                switch (SortColumn)
                {
                    default:

                        if (!useAlternate)
                            { if (sortedItems != items) SortedItems = null; sortedItems =
                                    items; }
                        else
                            { if (alternateSortedItems != items) AlternateSortedItems = null; alternateSortedItems = items; }
                        break;
                    case 0:

                        // The primary view keeps entries with IsPrimaryMatch or IsSecondaryMatch;
                        // the alternate view keeps every entry without IsPrimaryMatch. An entry
                        // that matches only secondarily therefore appears in both. The query is
                        // lazy and is read by ToList below.
                        if (direction == SortDirection.Ascending)
                            sorted = items.Where(item => (useAlternate && !item.IsPrimaryMatch) || (!useAlternate && (item.IsPrimaryMatch || item.IsSecondaryMatch)))
                                .OrderBy(item => item.SortKey);
                        else
                            sorted = items.Where(item => (useAlternate && !item.IsPrimaryMatch) || (!useAlternate && (item.IsPrimaryMatch || item.IsSecondaryMatch))).OrderByDescending(item => item.SortKey);

                        break;
                }

                // The flip happens after the direction was read, so it affects only the next
                // toggling call.
                if (toggle)
                {
                    PreviousSortDirections[SortColumn] =
                        nextSortDirections[SortColumn];

                    if (nextSortDirections[SortColumn] == SortDirection.Ascending)
                        nextSortDirections[SortColumn] = SortDirection.Descending;
                    else
                        nextSortDirections[SortColumn] = SortDirection.Ascending;
                }
            }

            if (sorted != null)
            {
                if (!useAlternate)
                {
                    // Clearing a reference shared with Items straight on the field keeps the
                    // setter from unhooking Items; the setter then only hooks the new copy.
                    if (sortedItems == items) sortedItems = null;
                    // The copy is a snapshot, so later changes to Items do not reach it, while
                    // changes made to the copy are mirrored into Items by the shared handler.
                    SortedItems = new ObservableCollection<PrinterNode>(sorted.ToList<PrinterNode>());
                    return sortedItems;
                }
                else
                {
                    if (alternateSortedItems == items) alternateSortedItems = null;
                    AlternateSortedItems = new ObservableCollection<PrinterNode>(sorted.ToList<PrinterNode>());
                    return alternateSortedItems;
                }
            }
            else
                return null;
        }

        public void RefreshAll()
        {
            // Sorted copies hold the same PrinterNode objects as Items, so refreshing Items covers
            // their entries too.
            foreach (var item in this.Items)
            {
                item.Refresh();
            }
        }

        public PrinterNode FocusedItem = null;
        public PrinterNode AnchorItem = null;

        /// <summary>
        /// Clearing Items raises a Reset event, which carries no NewItems or OldItems, so each entry
        /// is detached here before the clear.
        /// </summary>
        public void LoadPages()
        {
            foreach (PrinterNode item in this.Items) item.Detach();
            // Separate sorted views keep their entries; only Items is emptied.
            this.Items.Clear();
        }

        public IEnumerable<FileRecord19> FileRecords = null;
        public IEnumerable<FolderRecord> FolderRecords = null;
        public PrinterRecord Config = null;

        public IDocumentEntity[] GetPages()
        {
            // Returns a snapshot array, handing PrinterNode[] out as IDocumentEntity[] through
            // array covariance.
            return Items.ToArray<PrinterNode>();
        }
    }
}
