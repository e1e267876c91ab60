/*
 * Keeps one page of file items in an observable main list plus two views, a primary and a
 * secondary one. Each view is either the main list itself or a sorted snapshot built from it. One
 * collection-changed handler is attached to each distinct collection. Additions and removals made
 * in a view are copied into the main list, and items entering or leaving the main list get
 * per-item calls. SortItems picks a key by SortColumn, filters on two item flags, and keeps
 * per-column ascending/descending state that flips on each toggling sort. Each instance takes a
 * page number from a static counter, and PageCount reads are marshalled onto the dispatcher
 * thread.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Threading;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    /// <summary>A paged list of file items with filtered and secondary sorted views.</summary>
    public class FileListViewModel2 : DependencyObject, IPageSource {
        #region Private Fields
        private bool isLoaded = false;
        /// <summary>
        /// Called with this model and the item whenever an addition made in a view is copied into
        /// the main list; it may be null.
        /// </summary>
        public ItemUnpinnedHandler ItemAdded = null;
        public FileItem17 SelectedItem = null;
        /// <summary>
        /// -1 means unsorted. SortItems indexes both direction arrays with this value, so values
        /// below -1 or above 6 throw IndexOutOfRangeException, while 5 and 6 take the unsorted
        /// path.
        /// </summary>
        public int SortColumn = -1;
        private FileSystemDataView settings = null;
        public IEnumerable<FileRecord16> ItemTags = null;
        public IEnumerable<ApplicationEntry> ItemGroups = null;
        public DataRecord2 Selection = null;
        /// <summary>
        /// Direction the next toggling sort uses for each column 0 to 6; each toggling sort flips
        /// its column's entry.
        /// </summary>
        private SortDirection[] sortDirections = new SortDirection[(7)];
        /// <summary>
        /// Direction that non-toggling sorts use. Each toggling sort copies into it the direction
        /// it just applied, so a plain re-sort repeats the last order shown.
        /// </summary>
        public SortDirection[] DefaultSortDirections = new SortDirection[(7)];
        /// <summary>
        /// Main list; the two views below either share this instance or hold snapshots built from
        /// it by SortItems.
        /// </summary>
        private ObservableCollection<FileItem17> items = null;
        private ObservableCollection<FileItem17> filteredItems = null;
        private ObservableCollection<FileItem17> secondaryItems = null;
        public FileItem17 ParentItem = null;
        public FileItem17 RootItem = null;
        #endregion

        /// <summary>
        /// The handler is created before Items is set so AttachCollection can subscribe it.
        /// PageCount takes the counter's current value and then advances it, so instances made
        /// after Reset get 0, 1, 2 and so on.
        /// </summary>
        public FileListViewModel2() {
            this.collectionChangedHandler = new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.OnCollectionChanged);
            this.Items = new ObservableCollection<FileItem17>();
            this.PageCount = instanceCounter++;
        }

        #region Split Method  
        /// <summary>
        /// Affects only instances created afterwards; existing ones keep their PageCount.
        /// </summary>
        public static void Reset()
        {
            instanceCounter = 0;
        }

        /// <summary>
        /// Throws if Items was set to null.
        /// </summary>
        public void UpdateAllItems()
        {
            foreach (FileItem17 dr in items)
                dr._2118510386();
        }

        public void LoadPages()
        {
            // Clearing raises a Reset with no OldItems, so the per-item removal call in
            // OnCollectionChanged does not run: it is made here for each entry.
            foreach (FileItem17 item in this.Items) item._1022521303();
            // Views built by SortItems are separate collections and keep their entries after this
            // clear.
            this.Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a copy, so later changes to Items do not show in the array.
            return this.Items.ToArray();
        }

        #endregion

        #region DependencyProperties

        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register(
       "PageCount",
       typeof(int),
       typeof(FileListViewModel2),
       new UIPropertyMetadata(0));

        public int PageCount
        {
            // If the PageCount property is accessed from a secondary
            // thread, use the dispatcher object to marshal the call onto the
            // user interface thread.
            get
            {
                Func<object, object> getValue = delegate(object o)
                {
                    return (int)GetValue(PageCountProperty);
                };

                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(getValue, new object[1]);
                else
                    // Otherwise, process like normal.
                    return (int)getValue(null);
            }

            // Unlike the getter, the setter calls SetValue on the calling thread, which must be
            // the dispatcher's thread.
            set { SetValue(PageCountProperty, value); }
        }
        #endregion

        #region CustomerDependencyPropertiesComeHere

        /// <summary>
        /// Default null, so Title returns null until it is set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
       "Title",
       typeof(string),
       typeof(FileListViewModel2),
       new UIPropertyMetadata(null));

        #endregion

        /// <summary>
        /// Ascending is the zero value, so newly allocated direction arrays start out ascending.
        /// </summary>
        public enum SortDirection
        {
            Ascending,
            Descending
        }

        #region ListProperties

        /// <summary>
        /// One-based text form of PageCount; for example, PageCount 0 gives "1". Assignments are
        /// ignored.
        /// </summary>
        public String DisplayIndex
        {
            get
            {
                return (PageCount + 1).ToString();
            }

            set
            { }
        }

        public String Title
        {
            get { return (String)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        public FileSystemDataView Settings
        {
            get
            {
                return this.settings;
            }
            set
            {
                this.settings = value;
            }
        }

        /// <summary>
        /// Assigning moves the collection-changed subscription from the old list to the new one;
        /// assigning the same instance changes nothing.
        /// </summary>
        public ObservableCollection<FileItem17> Items
        {
            get
            {
                return this.items;
            }
            set
            {
                this.AttachCollection(ref this.items, value);
            }
        }

        public ObservableCollection<FileItem17> FilteredItems
        {
            get
            {
                return this.filteredItems;
            }
            set
            {
                this.AttachCollection(ref this.filteredItems, value);
            }
        }

        public ObservableCollection<FileItem17> SecondaryItems
        {
            get
            {
                return this.secondaryItems;
            }
            set
            {
                this.AttachCollection(ref this.secondaryItems, value);
            }
        }


        /// <summary>
        /// Moves the shared handler only when target and value are different instances, so
        /// reassigning the same collection never adds a second subscription, and a null value only
        /// detaches. Because the check runs against the field's current value, SortItems clears a
        /// field that aliases items before calling a setter. That keeps the subscription on items
        /// intact.
        /// </summary>
        private void AttachCollection(ref ObservableCollection<FileItem17> target, ObservableCollection<FileItem17> value)
        {
            bool BoundToExternalCollection;
            BoundToExternalCollection = !Object.ReferenceEquals(target, value);

            if (null != target && BoundToExternalCollection)
                target.CollectionChanged -= collectionChangedHandler;

            if (BoundToExternalCollection)
            {
                target = value;

                if (target != null)
                    target.CollectionChanged += collectionChangedHandler;
            }
        }

        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        /// <summary>
        /// Handles events from the main list and from both views. A change in a view is mirrored
        /// into items, and the nested event from items, whose sender is items, then makes the
        /// per-item call. Replace events carry both NewItems and OldItems and run both branches;
        /// Reset events carry neither and do nothing here.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool BoundToExternalCollection;
            // When the filtered view (and the secondary one, unless unset) is the same instance as
            // items, additions and removals are not copied back into items.
            BoundToExternalCollection = !Object.ReferenceEquals(items, filteredItems) || (secondaryItems != null && !Object.ReferenceEquals(items, secondaryItems));
            bool IsInternal = Object.ReferenceEquals(sender, items);

            if (e.NewItems != null)
            {
                FileItem17 dr;
                foreach (Object item in e.NewItems)
                {
                    dr = (FileItem17)item;
                    // Example: with FilteredItems a sorted snapshot, adding X to it copies X into
                    // items and raises ItemAdded, and the event from items then calls
                    // X._1760415547(). Adding X to items directly only makes that call.
                    if (BoundToExternalCollection && !IsInternal)
                    {
                        items.Add(dr);
                        if (ItemAdded != null)
                            ItemAdded.Invoke(this, dr);
                    }

                    if (IsInternal)
                        dr._1760415547();
                }
            }

            if (e.OldItems != null)
            {
                FileItem17 dr;
                foreach (Object item in e.OldItems)
                {
                    dr = (FileItem17)item;
                    // Remove drops only the first equal entry from items.
                    if (BoundToExternalCollection && !IsInternal)
                        items.Remove(dr);

                    if (IsInternal)
                        dr._1022521303();
                }
            }
        }

        /// <summary>
        /// Accepts every index, negative or past the end, without checking Items.
        /// </summary>
        public bool IsValidIndex(int index)
        {
            return true;
        }

        public ObservableCollection<FileItem17> SortItems(bool toggleDirection)
        {
            return SortItems(toggleDirection, false);
        }


        /// <summary>
        /// Rebuilds the primary view or, with isSecondary, the secondary view from items. It
        /// returns the new sorted collection, or null when SortColumn is -1, 5 or 6, in which case
        /// the view field points at items itself. The primary view keeps items where __1267499714
        /// or _1103362735 is true; the secondary view keeps those where __1267499714 is false. So
        /// an item with only _1103362735 set lands in both.
        /// </summary>
        public ObservableCollection<FileItem17> SortItems(bool toggleDirection, bool isSecondary)
        {
            IEnumerable<FileItem17> OrderedByCollection = null;

            if (SortColumn == -1)
            {
                // Setting the property to null detaches the handler from the old snapshot. The
                // field is then set to items directly, so items does not get a second
                // subscription.
                if (!isSecondary)
                    { if (filteredItems != items) FilteredItems = null; filteredItems = items; }
                else
                    { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
            }
            else
            {
                SortDirection SortOrderDirection;

                // Toggling sorts use the pending direction; plain sorts repeat the last direction
                // applied.
                if (toggleDirection)
                    SortOrderDirection = sortDirections[SortColumn];
                else
                    SortOrderDirection = DefaultSortDirections[SortColumn];

                switch (SortColumn)
                {
                    case (0):
                        if (SortOrderDirection == SortDirection.Ascending)
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__189434894 select d;
                        else
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__189434894 descending select d;
                        break;

                    case (1):
                        if (SortOrderDirection == SortDirection.Ascending)
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__390303800 select d;
                        else
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__390303800 descending select d;
                        break;

                    case (2):
                        if (SortOrderDirection == SortDirection.Ascending)
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__1486825202 select d;
                        else
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__1486825202 descending select d;
                        break;

                    case (3):
                        if (SortOrderDirection == SortDirection.Ascending)
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__433524127 select d;
                        else
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d.__433524127 descending select d;
                        break;

                    case (4):
                        if (SortOrderDirection == SortDirection.Ascending)
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d._889596124 select d;
                        else
                            OrderedByCollection = from d in items where ((isSecondary && !d.__1267499714) || (!isSecondary && (d.__1267499714 || d._1103362735))) orderby d._889596124 descending select d;
                        break;

                    default:
                        if (!isSecondary)
                            { if (filteredItems != items) FilteredItems = null; filteredItems = items; }
                        else
                            { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
                        break;
                }
            }

            // Example: column 2 starts Ascending in both arrays. The first toggling call sorts
            // ascending, stores Ascending as the default and flips the pending direction to
            // Descending. The next toggling call sorts descending and flips it back, and a plain
            // call in between repeats the last order. Columns 5 and 6 also flip here, although
            // nothing is sorted.
            if (toggleDirection && SortColumn >= 0)
            {
                DefaultSortDirections[SortColumn] = sortDirections[SortColumn];
                if (sortDirections[SortColumn] == SortDirection.Ascending)
                    sortDirections[SortColumn] = SortDirection.Descending;
                else
                    sortDirections[SortColumn] = SortDirection.Ascending;
            }

            if (OrderedByCollection != null)
            {
                if (!isSecondary)
                {
                    // Clearing an aliasing field first stops the setter from detaching the handler
                    // from items.
                    if (Object.ReferenceEquals(filteredItems, items))
                        filteredItems = null;
                    // The view is a snapshot: later changes to items do not reach it, while
                    // changes made to it are copied into items by OnCollectionChanged.
                    FilteredItems = new ObservableCollection<FileItem17>(OrderedByCollection.ToList());
                    return filteredItems;
                }
                else
                {
                    if (Object.ReferenceEquals(secondaryItems, items))
                        secondaryItems = null;
                    SecondaryItems = new ObservableCollection<FileItem17>(OrderedByCollection.ToList());
                    return secondaryItems;
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Shared by all instances; the constructor reads it and increments it.
        /// </summary>
        private static int instanceCounter = 0;

    }
}
