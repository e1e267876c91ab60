/*
 * Keeps ColumnEntry objects in Items plus two derived views, PrimarySortedItems and
 * SecondarySortedItems, and keeps them in step through one shared CollectionChanged handler. An
 * entry added to or removed from a view that is a separate collection is mirrored into Items, and
 * entries are attached or detached only as they enter or leave Items. GetSortedItems builds a view
 * by filtering and ordering Items, or points the view at Items itself when no supported sort
 * column is chosen, and flips the stored direction when toggled. Each instance takes its PageCount
 * from a static counter that Reset sets back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Globalization;
using System.Collections.Specialized;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class SortableList : DependencyObject, IPageSource
    {

        private NotifyCollectionChangedEventHandler collectionChangedHandler = null;


        public int PageCount
        {
            get
            {

                // The value is read on the object's dispatcher thread, invoking synchronously when
                // the caller is on another thread.
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => (object)(int)this.GetValue(PageCountProperty));

                if (!this.Dispatcher.CheckAccess())
                    return (int)this.Dispatcher.Invoke(getter, new object[] { null });
                else
                    return (int)getter(null);

            }

            set
            {

                this.SetValue(PageCountProperty, value);

            }

        }

        public string DisplayIndex
        {
            get
            {

                // One-based form of PageCount: the first instance made after Reset has PageCount 0
                // and shows "1"; the setter ignores its value.
                return (this.PageCount + 1).ToString();

            }

            set
            {
            }
        }

        public string Title
        {
            get
            {

                return (string)this.GetValue(TitleProperty);


            }

            set
            {

                this.SetValue(TitleProperty, value);

            }
        }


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


        public FileListView7 Parent
        {
            get { return parent; }
            set { parent = value; }
        }


        public ObservableCollection<ColumnEntry> Items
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

        public ObservableCollection<ColumnEntry> PrimarySortedItems
        {
            get
            {
                return primarySorted;
            }

            set
            {
                SetCollection(ref primarySorted, value);
            }
        }

        public ObservableCollection<ColumnEntry> SecondarySortedItems
        {
            get
            {
                return secondarySorted;
            }

            set
            {
                SetCollection(ref secondarySorted, value);
            }
        }


        /// <summary>
        /// Moves the shared handler along with the collection: unhooks it from the old one and
        /// hooks it on the new one. Assigning the same instance does nothing, so the handler is
        /// never added twice; assigning null only unhooks.
        /// </summary>
        private void SetCollection(ref ObservableCollection<ColumnEntry> target, ObservableCollection<ColumnEntry> value)
        {


            bool changed = !(object.ReferenceEquals(target, value));

            if ((target != null)
            &&
            (changed)
            )
                target.CollectionChanged -= collectionChangedHandler;

            if (changed)
            {

                target = value;

                if (target != null)
                    target.CollectionChanged += collectionChangedHandler;
            }

        }


        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {



            // When items and the primary view (and the secondary one, unless unset) are the same
            // instance, changes need no forwarding; entries are still attached and detached as they
            // enter or leave items.
            bool distinct = !(object.ReferenceEquals(items, primarySorted)) || (secondarySorted != null && !object.ReferenceEquals(items, secondarySorted));


            // A mirrored add or remove re-enters this handler with sender equal to items, which is
            // how the echo is told apart from a view's own event.
            bool fromItems = (object.ReferenceEquals(sender, items));


            ColumnEntry entry;






            // A Replace event fills both NewItems and OldItems and so runs both loops; a Reset, as
            // raised by Clear, fills neither, so nothing is attached or detached for it.
            if (e.NewItems != null)
            {

                foreach (object o in e.NewItems)
                {


                    entry = ((ColumnEntry)o);

                    if ((distinct)
                           &&
                           (!fromItems)
                           )
                    {



                        // ItemAdded fires only for entries that arrive through a separate view,
                        // never for entries added to items directly.
                        items.Add(entry);


                        if (ItemAdded != null)
                            ItemAdded(this, entry);

                    }




                    // Attach runs in the items event only, so a view-side add attaches the entry
                    // once, through the echoed items event.
                    if (fromItems)
                        entry.Attach();
                }


            }


            if (e.OldItems != null)
            {

                foreach (object o in e.OldItems)
                {

                    entry = ((ColumnEntry)o);

                    // A removal from a separate view removes the entry from items, whose echoed
                    // event then detaches it.
                    if ((distinct)
                            &&
                            (!fromItems)
                            )
                        items.Remove(entry);




                    if ((fromItems))
                    {

                        entry.Detach();


                    }

                }
            }
        }


        public bool IsIndexValid(int index)
        {




            // Accepts every index.
            return true;
        }


        /// <summary>
        /// Builds or resets the primary view.
        /// </summary>
        public ObservableCollection<ColumnEntry> GetSortedItems(bool toggle)
        {
            return GetSortedItems(toggle, false);
        }



        /// <summary>
        /// The descending flag picks the target, not the order: false builds PrimarySortedItems
        /// from marked or active entries, true builds SecondarySortedItems from unmarked ones. The
        /// order comes from the stored direction for SortIndex. Returns the new view, or null when
        /// the view was only pointed at items.
        /// </summary>
        public ObservableCollection<ColumnEntry> GetSortedItems(bool toggle, bool descending)
        {

            IEnumerable<ColumnEntry> sorted = null;

            // SortIndex must be -1 or 0 to 28, the length of both direction arrays.
            if (SortIndex == -1)
            {

                // Clearing through the property unhooks the handler from a separate view; the
                // field is then set directly so the handler already on items is not added a second
                // time.
                if (!descending)
                    { if (primarySorted != items) PrimarySortedItems = null; primarySorted = items; }
                else
                    { if (secondarySorted != items) SecondarySortedItems = null; secondarySorted = items; }

            }
            else
            {

                // A toggle reads the pending direction, otherwise the last applied one. Both
                // arrays start at Ascending, so a first toggle sorts ascending, a second
                // descending, a third ascending again.
                SortableList.SortDirection direction =
                    toggle ? nextDirections[SortIndex] : SortStates[SortIndex];


                // Only column 0 has a sort; any other index points the view at items as -1 does,
                // though a toggle still flips that index's stored direction.
                switch (SortIndex)
                {
                    case 0:

                        if (direction == SortableList.SortDirection.Ascending)
                        {

                            sorted = items.Where(mn => (descending && !mn.IsMarked) || (!descending && (mn.IsMarked || mn.IsActive))).OrderBy(entryKey => entryKey.SortKey);

                        }
                        else
                        {
                            sorted = items.Where(mn => (descending && !mn.IsMarked) || (!descending && (mn.IsMarked || mn.IsActive))).OrderByDescending(entryKey => entryKey.SortKey);

                        }
                        break;


                    default:

                        if (!descending)
                            { if (primarySorted != items) PrimarySortedItems = null; primarySorted = items; }
                        else
                            { if (secondarySorted != items) SecondarySortedItems = null; secondarySorted = items; }

                        break;

                }

            }



            if (toggle && SortIndex >= 0)
            {

                SortStates[SortIndex] = nextDirections[SortIndex];

                if (nextDirections[SortIndex] == SortableList.SortDirection.Ascending)
                    nextDirections[SortIndex] = SortableList.SortDirection.Descending;
                else
                    nextDirections[SortIndex] = SortableList.SortDirection.Ascending;


            }



            if (sorted != null)
            {


                if (!(descending))
                {

                    // When the view currently is items, the field is cleared first so the setter
                    // does not unhook the handler from items; the new view then gets its own
                    // subscription.
                    if (primarySorted == items) primarySorted = null;
                    PrimarySortedItems = new ObservableCollection<ColumnEntry>(sorted.ToList());

                    return primarySorted;
                }
                else
                {
                    if (secondarySorted == items) secondarySorted = null;
                    SecondarySortedItems = new ObservableCollection<ColumnEntry>(sorted.ToList());

                    return secondarySorted;
                }


            }


            return null;


        }


        /// <summary>
        /// Each entry in items is reset in place; the collections themselves are left unchanged.
        /// </summary>
        public void ResetAll()
        {

            foreach (ColumnEntry c in items)
                c.Reset();

        }


        bool isLoaded = false;
        public ItemCopiedHandler ItemAdded = null;

        public ColumnEntry SelectedItem = null;
        public int SortIndex = -1;

        FileListView7 parent = null;

        public IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3> FilterSource = null;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry DataSource = null;
        /// <summary>
        /// Direction the next toggle applies for each sort index; starts at Ascending because that
        /// is value 0.
        /// </summary>
        SortableList.SortDirection[] nextDirections = new SortableList.SortDirection[29];
        /// <summary>
        /// Direction last applied for each sort index, used when GetSortedItems is called without a
        /// toggle.
        /// </summary>
        public SortableList.SortDirection[] SortStates = new SortableList.SortDirection[29];

        ObservableCollection<ColumnEntry> items = null;
        ObservableCollection<ColumnEntry> primarySorted = null;
        ObservableCollection<ColumnEntry> secondarySorted = null;

        public ColumnEntry PreviousItem = null;
        public ColumnEntry NextItem = null;


        public SortableList()
        {

            // The handler has to exist before Items is assigned, because SetCollection subscribes
            // it to the new collection.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new ObservableCollection<ColumnEntry>();
            // Each new instance takes the counter's current value and then bumps it: 0, 1, 2 and
            // so on until Reset.
            PageCount = instanceCount++;

        }

        public static void Reset()
        {
            instanceCount = 0;
        }


        public void LoadPages()
        {

            // Entries are detached here because Clear raises a Reset event with no OldItems, so
            // the handler would not detach them.
            foreach (ColumnEntry item in Items) item.Detach();
            Items.Clear();

        }

        public IDocumentEntity[] GetPages()
        {

            // Returns a snapshot array; later changes to Items do not show in it.
            return Items.ToArray();

        }


        public static readonly DependencyProperty PageCountProperty =
        DependencyProperty.Register("PageCount", typeof(int), typeof(SortableList), new UIPropertyMetadata(0));

        public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register("Title", typeof(string), typeof(SortableList), new UIPropertyMetadata(null));

        private static int instanceCount = 0;


        public enum SortDirection : int
        {
            Ascending = 0,
            Descending = 1
        }



    }



}
