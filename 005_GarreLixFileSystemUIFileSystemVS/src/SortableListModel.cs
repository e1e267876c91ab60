/*
 * Keeps a page of ChangeItem2 entries in an observable Items collection and builds filtered,
 * ordered copies of it as AscendingItems or DescendingItems. One change handler, moved between
 * collections by SetCollection, attaches or detaches entries as they enter or leave Items. It also
 * copies additions and removals made in a sorted copy back into Items. SortItems reads SortColumn
 * and the two direction arrays, builds a copy, and flips that column's direction when asked to
 * toggle. Each instance takes a sequence number from a static counter that Reset restarts at zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableListModel : DependencyObject, IPageSource
    {
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableListModel), new UIPropertyMetadata(0));
        public int PageCount
        {
            get
            {
                DispatcherOperationCallback d = (object v) =>
                {
                    return this.GetValue(PageCountProperty);
                };
                // A DependencyObject's value may only be read on the thread that owns it, so reads
                // from any other thread are sent through Dispatcher.Invoke. On the owning thread
                // the delegate runs directly.
                if (this.Dispatcher.CheckAccess() == false)
                    return (int)this.Dispatcher.Invoke(d, new object[] { null });
                return (int)d(null);

            }
            set
            {
                SetValue(PageCountProperty, value);
            }
        }


        /// <summary>
        /// Shared by all instances. The constructor hands out its value and then increments it, so
        /// instances created after Reset are numbered 0, 1, 2 and so on.
        /// </summary>
        private static int instanceCounter = 0;

        public string DisplayIndex
        {
            get
            {
                // This is the one-based form of PageCount: the first instance after Reset has
                // PageCount 0 and shows "1". The setter discards whatever is assigned.
                return (PageCount + 1).ToString();
            }
            set { }
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableListModel), new UIPropertyMetadata(null));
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

        private bool isLoaded = false;
        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        /// <summary>
        /// Invoked only when an entry added to a separate sorted copy is mirrored into Items, with
        /// this model and that entry as arguments.
        /// </summary>
        public ItemApprovedHandler ItemAdded = null;
        public ChangeItem2 SelectedItem = null;
        /// <summary>
        /// -1 means no sort column. SortItems indexes the seven-entry direction arrays with any
        /// other value, so it must lie from 0 to 6.
        /// </summary>
        public int SortColumn = -1;

        private FileSystemShellView selectionState;
        public FileSystemShellView SelectionState
        {
            get { return selectionState; }
            set { selectionState = value; }
        }

        public IEnumerable<ArchiveRecord> RecordSource = null;
        public IEnumerable<DataRecord3> EntrySource = null;
        public DataRecord Settings = null;
        /// <summary>
        /// For each column, this holds the direction the next toggling sort uses. defaultDirections
        /// holds the direction a non-toggling sort uses, and each toggle sets it to the direction
        /// just applied.
        /// </summary>
        private SortDirection[] currentDirections = new SortDirection[7] { SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending };
        public SortDirection[] defaultDirections = new SortDirection[7] { SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending, SortDirection.Ascending };


        public enum SortDirection
        {
            Ascending = 0,
            Descending = 1,
        }

        private ObservableCollection<ChangeItem2> items = null;
        private ObservableCollection<ChangeItem2> ascendingItems = null;
        private ObservableCollection<ChangeItem2> descendingItems = null;
        public ChangeItem2 AnchorItem = null;
        public ChangeItem2 ActiveItem = null;


        public SortableListModel()
        {
            // A single delegate is shared by all three collection properties, so each of them
            // subscribes and unsubscribes the same handler.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);

            Items = new ObservableCollection<ChangeItem2>();
            // The constructor assigns PageCount through the property, so this value replaces the
            // registered default of 0.
            PageCount = instanceCounter++;
        }

        public static void Reset() { instanceCounter = 0; }

        public void LoadPages()
        {
            // Clear raises a Reset notification that carries no OldItems, so OnCollectionChanged
            // would detach nothing. That is why entries are detached here before the clear.
            foreach (ChangeItem2 item in Items) item.Detach();
            Items.Clear();
        }

        public  IDocumentEntity[] GetPages()
        {
            return Items.ToArray();
        }

        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        public ObservableCollection<ChangeItem2> Items {
            get { return items; }
            set { SetCollection(ref items, value); }
        }

        public ObservableCollection<ChangeItem2> AscendingItems {
            get { return ascendingItems; }
            set { SetCollection(ref ascendingItems, value); }
        }

        public ObservableCollection<ChangeItem2> DescendingItems {
            get { return descendingItems; }
            set { SetCollection(ref descendingItems, value); }
        }

        /// <summary>
        /// Swaps the stored collection and moves the handler with it: the old collection is
        /// unsubscribed and the new one subscribed. Assigning the collection already stored does
        /// nothing, so one property never subscribes a collection twice.
        /// </summary>
        private void SetCollection(ref ObservableCollection<ChangeItem2> storage, ObservableCollection<ChangeItem2> value)
        {
            bool changed = (storage != value);
            if (storage != null && changed)
                storage.CollectionChanged -= collectionChangedHandler;
            if (changed)
            {
                storage = value;

                if (storage != null)
                    storage.CollectionChanged += collectionChangedHandler;
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items differs from AscendingItems (or DescendingItems, unless unset) only after a
            // sort has built a new view. Until then all three fields may point to one collection,
            // and nothing is mirrored.
            bool separateView = (items != ascendingItems) || (descendingItems != null && items != descendingItems);
            bool fromItems = (sender == items);

            if (e.NewItems != null)
                foreach (object entry in e.NewItems)
                {
                    ChangeItem2 item = (ChangeItem2) entry;

                    // An entry added to a sorted copy is also added to Items. That Add raises this
                    // handler again with Items as sender, and the second pass attaches the entry,
                    // so it is attached once.
                    if (separateView && fromItems == false)
                    {
                        items.Add(item);

                        if(ItemAdded != null)
                            ItemAdded( this, item);
                    } 
                    if (fromItems)
                        item.Attach();
                }
            if (e.OldItems != null)
                foreach (object entry in e.OldItems)
                {
                    ChangeItem2 item = (ChangeItem2) entry;

                    // Removing the entry from Items re-enters this handler with Items as sender,
                    // which is where the entry gets detached.
                    if (separateView && fromItems == false)
                        items.Remove(item);
                    
                    if (fromItems == true)
                        item.Detach();
                }
        }

        public bool CanSelectIndex(int index) 
        {
            return true;
        }

        public ObservableCollection<ChangeItem2> SortItems(bool toggle)
        {
            return SortItems(toggle, false);
        }

        public ObservableCollection<ChangeItem2> SortItems(bool toggle, bool descending)
        {
            IEnumerable<ChangeItem2> orderByEnumerable = null;

            // With no sort column, the chosen view becomes Items itself. A separate earlier view
            // is released through the property first, which drops its handler. The field is then
            // set directly, because the property would subscribe Items a second time.
            if (SortColumn == -1 && descending == false)
                { if (ascendingItems != items) AscendingItems = null; ascendingItems = items; }
            else if (SortColumn == -1 && descending == true)
                { if (descendingItems != items) DescendingItems = null; descendingItems = items; }
            else
            {
                // A toggling call uses the pending direction, and any other call repeats the last
                // direction a toggle applied.
                SortDirection sorted = toggle ? currentDirections[SortColumn] : defaultDirections[SortColumn];

                switch (SortColumn)
                {
                    case 0:
                        // The descending flag picks the subset, not the order. False keeps entries
                        // that are visible or included, true keeps those that are not visible, and
                        // sorted decides the order.
                        orderByEnumerable = sorted == SortDirection.Ascending
                                            ? items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderBy(d => d.Key)
                                            : items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderByDescending(d => d.Key);
                        break;
                    case 1:
                        orderByEnumerable = sorted == SortDirection.Ascending
                                            ? items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderBy(d => d.Label)
                                            : items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderByDescending(d => d.Label);
                        break;
                    case 2:
                        orderByEnumerable = sorted == SortDirection.Ascending
                                            ? items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderBy(d => d.Size)
                                            : items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderByDescending(d => d.Size);
                        break;
                    case 3:
                        orderByEnumerable = sorted == SortDirection.Ascending
                                            ? items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderBy(d => d.Category)
                                            : items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderByDescending(d => d.Category);
                        break;
                    case 4:
                        orderByEnumerable = sorted == SortDirection.Ascending
                                            ? items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderBy(d => d.IsChecked)
                                            : items.Where(d => descending == false ? d.IsVisible || d.IsIncluded == true : d.IsVisible == false)
                                                        .OrderByDescending(d => d.IsChecked);
                        break;
                    // Columns 5 and 6 have direction entries but no key. They behave like -1 and
                    // produce no new view.
                    default:
                        if (descending == false)
                            { if (ascendingItems != items) AscendingItems = null; ascendingItems = items; }
                        else { if (descendingItems != items) DescendingItems = null; descendingItems = items; }
                        break;
                }
            }
            if (toggle && SortColumn >= 0)
            {
                // Example: both arrays start Ascending for a column. The first toggle sorts
                // ascending, then sets default to Ascending and current to Descending. The next
                // toggle sorts descending and leaves default Descending, current Ascending.
                // Columns 5 and 6 flip too, although nothing is sorted.
                defaultDirections[SortColumn] = currentDirections[SortColumn];

                currentDirections[SortColumn] = defaultDirections[SortColumn] == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
            }
            if (orderByEnumerable != null)
            {
                if (descending == false)
                {
                    // If the view still aliases Items, the field is cleared directly. Going
                    // through the property would unsubscribe the handler that Items still needs.
                    if (ascendingItems == items) ascendingItems = null;
                    // ToList runs the query once, so the new view is a fixed snapshot. Later
                    // changes to Items reach it only through the handler.
                    AscendingItems = new ObservableCollection<ChangeItem2>(orderByEnumerable.ToList());

                    return ascendingItems;
                }
                else
                {
                    if (descendingItems == items) descendingItems = null;
                    DescendingItems = new ObservableCollection<ChangeItem2>(orderByEnumerable.ToList());

                    return descendingItems;
                }
            }
            // Null means no new view was built; the requested view now aliases Items.
            return null;
        }

        public void RefreshItems()
        {
            // Walks only Items, the full collection, not the filtered views.
            foreach (ChangeItem2 ghs in items)
            {
                ghs.Refresh();
            }
        }
    }
}
