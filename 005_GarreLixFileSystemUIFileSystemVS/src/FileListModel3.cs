/*
 * Keeps a master list of file items for one numbered page, plus a filtered and ordered copy of it
 * that stays in step with the master. Items is the master collection. ApplySort builds a new copy
 * into FilteredItems or SortedItems, or points that field back at Items when no column is chosen.
 * One CollectionChanged handler is attached through AttachCollection to each collection, so adds
 * and removes on a copy are repeated on Items. Each item entering or leaving Items gets its
 * per-item call. PageCount comes from a static counter that the constructor advances and Reset
 * restarts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    public class FileListModel3 : DependencyObject, IPageSource
    {
        #region Properties

        /// <summary>
        /// Shared by every instance: after Reset, the next three models built get PageCount 0, 1
        /// and 2.
        /// </summary>
        static int instanceCount = 0;

        public static void Reset() { instanceCount = 0; }

        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListModel3), new UIPropertyMetadata(0));

        public int PageCount
        {
            get
            {
                // Reads are marshalled: off the dispatcher thread, the same read runs through
                // Dispatcher.Invoke, which blocks until the owning thread returns the value.
                DispatcherOperationCallback __destcb = delegate { return (int)GetValue(PageCountProperty); };
                if (!Dispatcher.CheckAccess())
                {
                    return (int)Dispatcher.Invoke(__destcb, new object[] { null });
                }
                else
                    return (int)__destcb(null);
            }
            // The setter calls SetValue directly, and a DependencyObject throws when set from a
            // thread other than its own, so this must be set on the owning thread.
            set { SetValue(PageCountProperty, value); }
        }

        public String DisplayLabel
        {
            // Turns the zero-based PageCount into a one-based label, so PageCount 0 shows "1".
            // Values given to the setter are dropped.
            get { return (PageCount + 1).ToString(); }
            set { }
        }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileListModel3), new UIPropertyMetadata(null));

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        bool isLoaded = false;

        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        CustomImageHandler viewContext = null;

        public CustomImageHandler ViewContext
        {
            get { return viewContext; }
            set { viewContext = value; }
        }

        public LogHandler ItemAdded = null;

        public FileItem6 selectedItem = null;

        public FileItem6 FocusedItem = null;

        public FileItem6 AnchorItem = null;

        /// <summary>
        /// Sorting: -1=Default(Natural), 0=Name, 1=Type, 2=Size, 3=Location, 4=Selected.
        /// </summary>
        public int sortColumn = -1;

        /// <summary>
        /// Direction the next toggled sort of each column will use. The array has 7 slots, so a
        /// sortColumn above 6 or below -1 throws in ApplySort. Every slot starts Ascending, the
        /// enum's zero value.
        /// </summary>
        private FileListModel3.SortDirection[] sortDirections = new FileListModel3.SortDirection[7];

        /// <summary>
        /// Sorting: -1=Default(Natural), 0=Name, 1=Type, 2=Size, 3=Location, 4=Selected.
        /// </summary>
        public FileListModel3.SortDirection[] PreviousSortDirections = new FileListModel3.SortDirection[7] { FileListModel3.SortDirection.Ascending, FileListModel3.SortDirection.Ascending, FileListModel3.SortDirection.Ascending, FileListModel3.SortDirection.Ascending, FileListModel3.SortDirection.Ascending, FileListModel3.SortDirection.Ascending, FileListModel3.SortDirection.Ascending };

        public IEnumerable<FileEntry14> Records = null;

        public IEnumerable<FolderEntry> FolderRecords = null;

        public FileRecord2 DataSource = null;

        ObservableCollection<FileItem6> items = null;

        public ObservableCollection<FileItem6> Items
        {
            get { return items; }
            // Swaps the handler subscription from the old collection to the new one. An unchanged
            // reference leaves it as it is.
            set { AttachCollection(ref items, value); }
        }

        /// <summary>
        /// Clear raises a Reset event with no NewItems or OldItems, so the per-item removal call is
        /// made here before the clear; the copies are not touched.
        /// </summary>
        public void LoadPages() { foreach (FileItem6 item in Items) item._1022521303(); Items.Clear(); }

        /// <summary>
        /// A snapshot of Items. Array covariance lets the FileItem6 array be returned as
        /// IDocumentEntity[], and storing any other element type into it throws.
        /// </summary>
        public IDocumentEntity[] GetPages() { return Items.ToArray(); }

        /// <summary>
        /// One delegate instance is kept so that -= removes exactly the subscription that += added.
        /// </summary>
        NotifyCollectionChangedEventHandler collectionChangedHandler;
        ObservableCollection<FileItem6> filteredItems = null;

        /// <summary>
        /// Stores filtered+sorted items (when isAlternate=false).
        /// </summary>
        public ObservableCollection<FileItem6> FilteredItems
        {
            get { return filteredItems; }
            set { AttachCollection(ref filteredItems, value); }
        }

        ObservableCollection<FileItem6> sortedItems = null;

        /// <summary>
        /// Stores filtered+sorted items (when isAlternate=true).
        /// </summary>
        public ObservableCollection<FileItem6> SortedItems
        {
            get { return sortedItems; }
            set { AttachCollection(ref sortedItems, value); }
        }

        /// <summary>
        /// Several fields may hold the same collection; after sortColumn -1, FilteredItems can be
        /// Items itself. That collection carries one subscription, so it is only unsubscribed when
        /// no other field still holds it.
        /// </summary>
        void AttachCollection(ref ObservableCollection<FileItem6> target, ObservableCollection<FileItem6> value)
        {
            bool isNull = target == null;

            bool changed = target != value;

            // The target always matches its own field, so the count is at least 1. A count above 1
            // means another field holds the same instance.
            bool shared = (target == items ? 1 : 0) + (target == filteredItems ? 1 : 0) + (target == sortedItems ? 1 : 0) > 1;

            if ((!isNull) && (changed) && (!shared)) target.CollectionChanged -= collectionChangedHandler;

            if (changed)
            {
                target = value;

                if (target != null) target.CollectionChanged += collectionChangedHandler;
            }
        }


        /// <summary>
        /// Copies and the master all report here. Changes made on a copy are repeated on Items, and
        /// only events raised by Items trigger the per-item calls. Reset events carry no item lists
        /// and do nothing here.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var isSeparate = filteredItems != items || sender != items;

            var fromItems = sender == items;

            if (e.NewItems != null)
                foreach (var newEntry in e.NewItems)
                {
                    var newItem = (FileItem6)newEntry;

                    if (isSeparate) if (!fromItems)
                        {
                            // This add raises Items' own event, which re-enters this handler with
                            // fromItems true, and that nested pass makes the per-item call.
                            // ItemAdded fires only for items added through a copy.
                            items.Add(newItem);

                            if (ItemAdded != null) ItemAdded.Invoke(this, newItem);
                        }

                    // Every new item is handled this way once, when it reaches Items, as every
                    // removed item is when it leaves Items.
                    if (fromItems) newItem._1760415547();
                }

            if (e.OldItems != null)
                foreach (var oldEntry in e.OldItems)
                {
                    var oldItem = (FileItem6)oldEntry;

                    // Remove drops only the first matching occurrence. Its nested Items event
                    // makes the removal call, and an item not in Items raises no event.
                    if (isSeparate && !fromItems) items.Remove(oldItem);

                    if (fromItems) oldItem._1022521303();
                }
        }

        #endregion Properties
        #region Methods

        public FileListModel3()
        {
            // Must precede the Items assignment, or AttachCollection would subscribe a null
            // handler and Items changes would go unhandled.
            collectionChangedHandler = OnCollectionChanged;
            Items = new ObservableCollection<FileItem6>();
            // Numbering: the current counter value is taken, then the counter is incremented.
            PageCount = instanceCount++;
        }

        /// <summary>
        /// Accepts any index, including negative or out-of-range ones.
        /// </summary>
        public bool CanSelectIndex(int index)
        {
            return true;
        }


        /// <summary>
        /// Sorting: -1=Default(Natural), 0=Name, 1=Type, 2=Size, 3=Location, 4=Selected.
        /// </summary>
        public ObservableCollection<FileItem6> ApplySort(bool toggle)
        {
            // The one-argument form always fills FilteredItems.
            return ApplySort(toggle, false);
        }

        /// <summary>
        /// Sorting: -1=Default(Natural), 0=Name, 1=Type, 2=Size, 3=Location, 4=Selected.
        /// </summary>
        public ObservableCollection<FileItem6> ApplySort(bool toggle, bool isAlternate)
        {
            // Stays null for column -1 and unknown columns, which makes the method return null.
            IEnumerable<FileItem6> sorted = null;

            // No sort: a separate copy is first detached through the property setter, then the
            // field is set directly to Items, so Items keeps its single subscription. The first
            // else belongs to the isAlternate test, the second to the sortColumn test.
            if (sortColumn == -1) if (!isAlternate) { if (filteredItems != items) FilteredItems = null; filteredItems = items; } else { if (sortedItems != items) SortedItems = null; sortedItems = items; }
            else
            {
                // A toggled call uses the pending direction, and a plain call repeats the last
                // applied one. Example: both arrays start Ascending; toggle sorts ascending and
                // leaves Descending pending; another toggle sorts descending; a plain call then
                // reuses Descending.
                FileListModel3.SortDirection direction = toggle ? sortDirections[sortColumn] : PreviousSortDirections[sortColumn];

                switch (sortColumn)
                {
                    case 0: //Name

                        // The alternate list keeps items whose __1267499714 is not true. The main
                        // list keeps items where it or _1103362735 is true, so an item can appear
                        // in both. OrderBy is stable, so ties keep their order in Items.
                        if (direction == FileListModel3.SortDirection.Ascending) sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderBy(d => d.__189434894); else sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderByDescending(d => d.__189434894);

                        break;
                    case 1: //Type

                        if (direction == FileListModel3.SortDirection.Ascending) sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderBy(d => d.__390303800); else sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderByDescending(d => d.__390303800);

                        break;
                    case 2: //Size

                        if (direction == FileListModel3.SortDirection.Ascending) sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderBy(d => d.__1486825202); else sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderByDescending(d => d.__1486825202);

                        break;
                    case 3: //Location

                        if (direction == FileListModel3.SortDirection.Ascending) sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderBy(d => d.__433524127); else sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderByDescending(d => d.__433524127);

                        break;
                    case 4: //Selected

                        if (direction == FileListModel3.SortDirection.Ascending) sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderBy(d => d._889596124); else sorted = items.Where(item => (isAlternate && item.__1267499714 != true) || (!isAlternate && (item.__1267499714 == true || item._1103362735 == true))).OrderByDescending(d => d._889596124);

                        break;

                    // Columns 5 and 6 land here: the field is reset to Items, yet the toggle below
                    // still flips their direction.
                    default: if (!isAlternate) { if (filteredItems != items) FilteredItems = null; filteredItems = items; } else { if (sortedItems != items) SortedItems = null; sortedItems = items; } break;
                }
            }

            if (toggle && sortColumn >= 0)
            {
                // Records the direction just applied, which plain calls will reuse, before
                // flipping the pending one.
                PreviousSortDirections[sortColumn] = sortDirections[sortColumn];

                if (sortDirections[sortColumn] == FileListModel3.SortDirection.Ascending) sortDirections[sortColumn] = FileListModel3.SortDirection.Descending; else sortDirections[sortColumn] = FileListModel3.SortDirection.Ascending;
            }

            if (sorted != null)
            {
                // ToList runs the deferred query only now, after the flip, but the branch already
                // fixed the order. The new collection goes through the property setter, so edits
                // on it reach Items.
                if (!isAlternate) { FilteredItems = new ObservableCollection<FileItem6>(sorted.ToList()); return filteredItems; } else { SortedItems = new ObservableCollection<FileItem6>(sorted.ToList()); return sortedItems; }
            }
            else return null;
        }


        public void RefreshAll()
        {
            // Only the master list is walked.
            foreach (var item in items) item._2118510386();
        }


        #endregion Methods

        public enum SortDirection
        {
            /// <summary>
            /// Being zero, Ascending is what new SortDirection arrays hold by default.
            /// </summary>
            Ascending = 0,
            Descending = 1
        }
    }
}
