/*
 * Holds one page of file-list entries as a WPF dependency object and builds sorted or filtered
 * views of them. Items is the master list; SortItems builds a new collection from a LINQ query
 * over it and swaps it in through a setter that moves one shared CollectionChanged handler from
 * the old collection to the new one. That handler copies adds and removes made in a view back into
 * Items, and calls OnAttached or OnDetached for entries that enter or leave Items. A static
 * counter numbers instances in creation order, and Reset restarts it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class SortableFileList3 : DependencyObject, IPageSource
    {
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(SortableFileList3), new UIPropertyMetadata(0));
        /// <summary>
        /// Reads from another thread go through Dispatcher.Invoke so they run on the owner thread.
        /// The setter does not do this, so it must be called on the owner thread.
        /// </summary>
        public int PageCount { get { if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new Func<object, object>((v) => GetValue(PageCountProperty)), new object[] { null }); else return (int)GetValue(PageCountProperty);  } set { SetValue(PageCountProperty, value); } }
        /// <summary>
        /// Shared by all instances. Each constructor takes the current value as its PageCount and
        /// then increments it, so the first instance after Reset gets 0, the next 1, and so on.
        /// </summary>
        private static int instanceCounter = 0;
        /// <summary>
        /// One-based text form of PageCount, for example PageCount 0 gives "1". Values assigned to
        /// the setter are discarded.
        /// </summary>
        public string DisplayNumber { get { return (PageCount + 1).ToString(); } set { } }

        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(SortableFileList3), new UIPropertyMetadata(null));
        public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        private bool isLoaded = false;
        public bool IsLoaded { get { return isLoaded; } set { isLoaded = value; } }
        public LinkHandler ItemAdded = null;
        public FileItem11 SelectedItem = null;
        /// <summary>
        /// -1 means no sort column. SortItems then points the view at Items instead of building a
        /// copy.
        /// </summary>
        public int SortColumn = -1;
        private LogPager state = null;
        public LogPager State { get { return state; } set { state = value; } }
        public IEnumerable<FileRecord5> FileRecords = null;
        public IEnumerable<FolderRecord3> FolderRecords = null;
        public FileFilter Filter = null;
        #region SORTING
        public enum SortDirection
        {
            Ascending,
            Descending,
        }
        /// <summary>
        /// Holds, per column, the direction the next toggling sort will use. Both arrays start at
        /// Ascending because it is the enum's zero value.
        /// </summary>
        private SortDirection[] nextSortDirections = new SortDirection[7];
        public SortDirection[] SortDirections = new SortDirection[7];
        #region ITEMS
        private ObservableCollection<FileItem11> items = null;
        public ObservableCollection<FileItem11> Items { get { return items; } set { SetCollection(ref items, value); } }
        private ObservableCollection<FileItem11> sortedItems = null;
        public ObservableCollection<FileItem11> SortedItems { get { return sortedItems; } set { SetCollection(ref sortedItems, value); } }
        private ObservableCollection<FileItem11> filteredItems = null;
        public ObservableCollection<FileItem11> FilteredItems { get { return filteredItems; } set { SetCollection(ref filteredItems, value); } }
        #endregion

        #region SELECTED ITEM
        /// <summary>
        /// A single delegate instance, so the -= in SetCollection removes exactly the delegate that
        /// += added.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler = null;
        public FileItem11 FocusedItem = null;
        public FileItem11 PreviousItem = null;
        /// <summary>
        /// Moves the handler subscription from the old collection to the new one only when the
        /// reference actually changes. Reassigning the same instance therefore does not subscribe
        /// it twice, and assigning null just unsubscribes the old collection.
        /// </summary>
        private void SetCollection(ref ObservableCollection<FileItem11> field, ObservableCollection<FileItem11> value)
        {
            bool changed = field != value;

            if (field != null && changed)
                field.CollectionChanged -= collectionChangedHandler;

            if (changed)
            {


                field = value;

                if (field != null)
                    field.CollectionChanged += collectionChangedHandler;
            }
        }
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When items and sortedItems (and filteredItems, unless unset) are the same instance,
            // the views are not separate, so no mirroring happens; OnAttached still runs for every
            // entry that enters items.
            bool changed = items != sortedItems || (filteredItems != null && items != filteredItems);
            // Decides the direction of work: events from Items only attach or detach entries,
            // while events from a view are mirrored into Items.
            bool fromItems = sender == items;

            if (e.NewItems != null)
                foreach (FileItem11 _lcv in e.NewItems)
                {
                    if (changed && !fromItems)
                    {
                        // Adding to Items raises Items' own CollectionChanged, which re-enters
                        // this handler with fromItems true and calls OnAttached. As a result, a
                        // mirrored entry is already attached when ItemAdded fires.
                        items.Add(_lcv);

                        if (ItemAdded != null)
                            ItemAdded(this, _lcv);
                    }

                    if (fromItems)
                        _lcv.OnAttached();
                }

            if (e.OldItems != null)
                foreach (FileItem11 _lcv in e.OldItems)
                {
                    // Removes by equality. If the entry is not in Items, Remove returns false and
                    // nothing else happens.
                    if (changed && !fromItems)
                        items.Remove(_lcv);

                    if (fromItems)
                        _lcv.OnDetached();
                }
        }
        #endregion

        public SortableFileList3()
        {
            // Must be created before Items is assigned. Otherwise SetCollection would subscribe a
            // null handler and Items changes would never reach OnCollectionChanged.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new ObservableCollection<FileItem11>();
            PageCount = instanceCounter++;
        }

        public static void Reset()
        {
            instanceCounter = 0;
        }

        public void LoadPages()
        {
            // Clear raises a Reset notification whose OldItems is null, so OnCollectionChanged
            // cannot detach anything. That is why each entry is detached explicitly before the
            // clear. Existing view copies keep their entries.
            foreach (FileItem11 item in Items) item.OnDetached();
            Items.Clear();
        }

        public bool IsSortableColumn(int column)
        {
            // Returns false only for column 4. Columns 5 and 6 also count as sortable, even though
            // SortItems gives them no ordering.
            return column != 4;
        }

        public ObservableCollection<FileItem11> SortItems(bool toggle)
        {
            return SortItems(toggle, false);
        }

        public ObservableCollection<FileItem11> SortItems(bool toggle, bool filtered)
        {
            IEnumerable<FileItem11> e = null;
            if (SortColumn == -1)
            {
                // The view is set to Items itself. A separate old view is first set to null
                // through the property so its handler is dropped. The field is then assigned
                // directly so Items is not subscribed twice. Because e stays null, the method
                // returns null here.
                if (!filtered)
                    { if (sortedItems != items) SortedItems = null; sortedItems = items; }
                else
                    { if (filteredItems != items) FilteredItems = null; filteredItems = items; }
            }
            else
            {
                // toggle picks the pending direction for the column, while a non-toggle call
                // reuses the direction last applied to it.
                SortDirection direction = toggle ? nextSortDirections[SortColumn] : SortDirections[SortColumn];

                switch (SortColumn)
                {
                    case 0:
                        if (direction == SortDirection.Ascending)
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.Name select d;
                        else
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.Name descending select d;
                        break;
                    case 1:
                        if (direction == SortDirection.Ascending)
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.ItemType select d;
                        else
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.ItemType descending select d;
                        break;
                    case 2:
                        if (direction == SortDirection.Ascending)
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.LastModified select d;
                        else
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.LastModified descending select d;
                        break;
                    case 3:
                        if (direction == SortDirection.Ascending)
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.Size select d;
                        else
                            e = from d in items where filtered && !d.IsFolder || !filtered && (d.IsFolder || d.IsIncluded) orderby d.Size descending select d;
                        break;
                    // Any other column gets no ordering and falls back to the same behaviour as
                    // SortColumn -1, returning null.
                    default:
                        if (!filtered)
                            { if (sortedItems != items) SortedItems = null; sortedItems = items; }
                        else
                            { if (filteredItems != items) FilteredItems = null; filteredItems = items; }

                        break;
                }
            }

            // Skipped when SortColumn is -1. Only columns 0 to 6 fit the seven-slot
            // direction arrays.
            if (toggle && SortColumn != -1)
            {
                SortDirections[SortColumn] = nextSortDirections[SortColumn];

                // Example of toggling one column: the first toggle sorts Ascending and queues
                // Descending, the second sorts Descending and queues Ascending, and the third
                // sorts Ascending again. This flip also happens for columns 5 and 6, even though
                // they produce no sort.
                if (nextSortDirections[SortColumn] == SortDirection.Ascending)
                    nextSortDirections[SortColumn] = SortDirection.Descending;
                else
                    nextSortDirections[SortColumn] = SortDirection.Ascending;
            }

            if (e != null)
            {
                if (!filtered)
                {
                    // Goes through the property setter so the old view's handler is removed and
                    // the new one attached; a view that is the main list itself is cleared from
                    // the field first, so the main list keeps its handler.
                    if (sortedItems == items) sortedItems = null;
                    // ToList takes a snapshot, so the view is a separate copy. Later changes to
                    // Items do not reach it; only changes made in the view flow back to Items.
                    SortedItems = new ObservableCollection<FileItem11>(e.ToList());
                    return sortedItems;
                }
                else
                {
                    if (filteredItems == items) filteredItems = null;
                    FilteredItems = new ObservableCollection<FileItem11>(e.ToList());
                    return filteredItems;
                }
            }

            // Null tells the caller that no new view was built, and the view field now refers to
            // Items.
            return null;
        }

        public void RefreshAll()
        {
            // Runs only over Items. Views hold references to the same entry objects, so they see
            // the refreshed state too.
            foreach (FileItem11 tvm in items)
                tvm.Refresh();
        }
        #endregion

        public IDocumentEntity[] GetPages()
        {
            // Returns a FileItem11 array typed as IDocumentEntity[] through array covariance, so
            // storing any other IDocumentEntity type into it throws ArrayTypeMismatchException.
            // The array is a snapshot detached from Items.
            return Items.ToArray();
        }
    }
}
