/*
 * Holds a main observable list of ListItem objects and two sorted views of it, and keeps them in
 * step through one shared CollectionChanged handler. GetSortedItems filters the main list by each
 * item's active state, orders it by the column in SortColumnIndex in a stored direction, and
 * installs the result as a new primary or secondary view. Items added to or removed from a
 * separate view are mirrored into the main list, and changes to the main list call each item's
 * AddToOther or OnMyRemove. A static counter numbers instances through PageCount until Reset sets
 * it back to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableItemList2 : DependencyObject, IPageSource
    {
        public int PageCount
        {
            get
            {
                // A DependencyObject value may only be read on its dispatcher's thread, so a call
                // from another thread is marshalled through a synchronous Dispatcher.Invoke and
                // the boxed int is unboxed on return.
                System.Windows.Threading.DispatcherOperationCallback grbg = new System.Windows.Threading.DispatcherOperationCallback(delegate { return (int)GetValue(PageCountProperty); });
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(grbg, new object[1]);
                else return (int)grbg.Invoke(null);
            }
            set
            {
                SetValue(PageCountProperty, value);
            }
        }
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList2), new UIPropertyMetadata(0));
        /// <summary>
        /// One-based text of PageCount, so the first instance (0) shows "1". Values assigned to
        /// this property are discarded.
        /// </summary>
        public string DisplayIndex { get { return (PageCount + 1).ToString(); } set { } }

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
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(SortableItemList2), new UIPropertyMetadata(null));

        private Boolean isLoaded = false;
        public Boolean IsLoaded { get { return isLoaded; } set { isLoaded = value; } }

        /// <summary>
        /// Raised only when an item added to a separate sorted view is copied into the main list.
        /// </summary>
        public FormatHandler ItemAdded = null;
        public ListItem CurrentItem = null;

        private AudioColumns activeFilter = null;
        public AudioColumns ActiveFilter { get { return activeFilter; } set { activeFilter = value; } }

        /// <summary>
        /// -1 means no sort column, and GetSortedItems then takes its default branch and returns
        /// null. With toggle set, values must stay within -1..9 because the direction arrays have
        /// ten slots.
        /// </summary>
        public int SortColumnIndex = -1;
        public IEnumerable<AudioRecordAlt> SourceRecords = null;
        public FileRecord22 Source = null;

        /// <summary>
        /// A single delegate instance is kept so that -= removes exactly the subscription that +=
        /// added. The constructor creates it before assigning Items, because SetCollection
        /// subscribes it.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        public System.Collections.ObjectModel.ObservableCollection<ListItem> Items
        {
            get { return items; }
            set { SetCollection(ref items, value); }
        }
        private System.Collections.ObjectModel.ObservableCollection<ListItem> items = null;

        public System.Collections.ObjectModel.ObservableCollection<ListItem> PrimarySortedItems
        {
            get { return primarySortedItems; }
            set { SetCollection(ref primarySortedItems, value); }
        }
        private System.Collections.ObjectModel.ObservableCollection<ListItem> primarySortedItems = null;

        public System.Collections.ObjectModel.ObservableCollection<ListItem> SecondarySortedItems
        {
            get { return secondarySortedItems; }
            set { SetCollection(ref secondarySortedItems, value); }
        }
        private System.Collections.ObjectModel.ObservableCollection<ListItem> secondarySortedItems = null;

        /// <summary>
        /// Swaps a backing field and moves the shared subscription with it. Passing the same
        /// reference does nothing, so a collection is not subscribed twice through this path.
        /// Passing null only detaches the old collection.
        /// </summary>
        private void SetCollection(ref System.Collections.ObjectModel.ObservableCollection<ListItem> field,
            System.Collections.ObjectModel.ObservableCollection<ListItem> newValue)
        {
            bool grbg = !ReferenceEquals(field, newValue);
            if (field != null && grbg) field.CollectionChanged -= collectionChangedHandler;
            if (grbg)
            {
                field = newValue;
                if (field != null) field.CollectionChanged += collectionChangedHandler;
            }
        }

        public enum SortDirection { Ascending, Descending }
        /// <summary>
        /// One direction per column index; unset slots default to Ascending because it is the
        /// enum's zero value.
        /// </summary>
        private SortDirection[] sortOrders = new SortDirection[10];
        /// <summary>
        /// Holds the direction applied by the most recent toggle on each column. It is read when
        /// GetSortedItems is called without toggle, so a re-sort repeats the last applied order.
        /// </summary>
        public SortDirection[] previousSortOrders = new SortDirection[10]; 

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When each copy is the main list itself (the default sort case; the secondary one may
            // be unset), nothing is mirrored, which avoids adding each item to items a second time.
            bool isSeparate = !ReferenceEquals(items, primarySortedItems) || (secondarySortedItems != null && !ReferenceEquals(items, secondarySortedItems));
            // True when the change happened in the main list itself rather than in a sorted view.
            bool fromItems = ReferenceEquals(sender, items);
            ListItem item;
            if (e.NewItems != null)
            {
                foreach (object oo in e.NewItems)
                {
                    item = (ListItem)oo;
                    if (isSeparate && !fromItems)
                    {
                        // Adding to items raises items' own CollectionChanged, which re-enters
                        // this handler with fromItems true and calls AddToOther on the same item.
                        items.Add(item);
                        if (ItemAdded != null) ItemAdded(this, item);
                    }
                    if (fromItems) item.AddToOther();
                }
            }
            if (e.OldItems != null) 
            {
                foreach (object oo in e.OldItems)
                {
                    item = (ListItem)oo; 
                    // Removing from items likewise re-enters this handler with fromItems true,
                    // which calls OnMyRemove.
                    if (isSeparate && !fromItems) items.Remove(item); 
                    if (fromItems) item.OnMyRemove();
                }
            }
        }

        public SortableItemList2()
        {
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new System.Collections.ObjectModel.ObservableCollection<ListItem>();
            // Takes the counter and then increments it, so instances get 0, 1, 2 and so on in
            // creation order.
            PageCount = instanceCounter++;
        }
        private static int instanceCounter = 0;
        /// <summary>
        /// Only instances built afterwards start again from 0; existing ones keep their PageCount.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }

        public ListItem FocusedItem = null;
        public ListItem LastSelectedItem = null;

        public Boolean IsRegularSortColumn(int columnIndex)
        {
            // Column 8 is the one index GetSortedItems has no case for, so sorting on it falls to
            // the unsorted default branch.
            return columnIndex != 8;
        }

        public void LoadPages()
        {
            // OnMyRemove is called by hand because ObservableCollection.Clear raises a Reset event
            // with OldItems null, so the handler would not notify the items itself.
            foreach (ListItem item in Items) item.OnMyRemove();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // The ListItem[] is returned as IDocumentEntity[] through array covariance, so storing
            // any other entity type into the returned array fails at run time.
            return Items.ToArray();
        }

        /// <summary>
        /// Builds the primary (active) view.
        /// </summary>
        public ObservableCollection<ListItem> GetSortedItems(bool toggle) { return GetSortedItems(toggle, false); }
        /// <summary>
        /// The primary view keeps items that are active or cancelling, and the secondary view keeps
        /// inactive items. An item that is inactive but cancelling therefore lands in both; for
        /// example, IsActive false with Cancelling true passes both filters.
        /// </summary>
        public ObservableCollection<ListItem> GetSortedItems(bool toggle, bool secondary)
        {
            IEnumerable<ListItem> grbg;
            SortDirection like;
            switch (SortColumnIndex)
            {
                case 0:
                    // With toggle, the current direction is used and then flipped below. Without
                    // toggle, the previously applied direction is reused. Example: toggling column
                    // 2 returns an ascending list and stores Descending, and a later call without
                    // toggle reads Ascending again.
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column0Value); 
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column0Value); 
                    }
                    break;
                case 1:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column1Value);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column1Value);
                    }
                    break;
                case 2:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column2Value);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column2Value);
                    }
                    break;
                case 3:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column3Value);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column3Value);
                    }
                    break;
                case 4:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column4Duration);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column4Duration);
                    }
                    break;
                case 5:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column5Number);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column5Number);
                    }
                    break;
                case 6:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column6Value); 
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column6Value); 
                    }
                    break;
                case 7:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column7Number);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column7Number);
                    }
                    break;
                case 9:
                    like = toggle ? sortOrders[SortColumnIndex] : previousSortOrders[SortColumnIndex];
                    if (like == SortDirection.Ascending)
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderBy(d => d.Column9Value);
                    }
                    else
                    {
                        grbg = items.Where(d => (secondary && !d.IsActive) || (!secondary && (d.IsActive || d.Cancelling))).OrderByDescending(d => d.Column9Value);
                    }
                    break;
                default:
                    // Assigning null through the property first detaches a distinct old view. The
                    // raw field is then pointed at items without subscribing, because items
                    // already carries the handler and a second subscription would run the handler
                    // twice for every change.
                    if (!secondary) { if (primarySortedItems != items) PrimarySortedItems = null; primarySortedItems = items; }
                    else { if (secondarySortedItems != items) SecondarySortedItems = null; secondarySortedItems = items; }
                    grbg = null;
                    break; 
            }

            // The flip runs after the query is built, so the direction read above is the one
            // applied. Example: stored Ascending gives an ascending list now, then stores
            // Descending and remembers Ascending as previous. With SortColumnIndex at -1 nothing
            // is flipped.
            if(toggle && SortColumnIndex != -1)
            {
                previousSortOrders[SortColumnIndex] = sortOrders[SortColumnIndex];
                if (sortOrders[SortColumnIndex] == SortDirection.Ascending) sortOrders[SortColumnIndex] = SortDirection.Descending;
                else sortOrders[SortColumnIndex] = SortDirection.Ascending;
            }

            if (grbg != null)
            {
                if(!secondary)
                {
                    // The alias is cleared on the raw field so the setter does not unsubscribe the
                    // shared handler from items. Without this step, the main list would stop being
                    // observed.
                    if (primarySortedItems == items) primarySortedItems = null;
                    // The query is run here, giving a snapshot. Later additions to items do not
                    // reach this view until it is sorted again.
                    PrimarySortedItems = new ObservableCollection<ListItem>(grbg.ToList());
                    return primarySortedItems;
                }
                else
                {
                    if (secondarySortedItems == items) secondarySortedItems = null;
                    SecondarySortedItems = new ObservableCollection<ListItem>(grbg.ToList());
                    return secondarySortedItems;
                }
            }
            else return null; 
        }

        public void RefreshItems()
        {
            // Each item in the main list refreshes itself. Changing items during this loop throws
            // InvalidOperationException from the enumerator.
            foreach (ListItem keyValuePair in items)
            {
                keyValuePair.Refresh();
            }
        }
    }
}
