/*
 * Holds a root list of FileEntryModel items and builds up to two sorted, filtered copies from it:
 * a primary copy of visible or bound items and a secondary copy of hidden ones. One
 * collection-changed handler is attached to the root and to each copy. Additions or removals made
 * on a copy are mirrored into the root, and the root reloads items that enter it and flushes items
 * that leave it. GetSortedItems builds the copies for the column in SortColumnIndex and toggles
 * that column's direction on each update. Each instance also takes the next value of a static
 * counter as its PageCount, and Reset sets that counter back to zero.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public class SortedItemList : DependencyObject, IPageSource
    {

        /// <summary>
        /// 기본 생성자입니다.
        /// </summary>
        public SortedItemList()
        {
            // The handler must exist before Items is assigned, because the Items setter attaches
            // it to the new list; adding a null handler would leave the root list unwatched.
            myCollectionChangedEvent = new NotifyCollectionChangedEventHandler(SortedItemList_CollectionChanged);
            Items = new ObservableCollection<FileEntryModel>();

            // Instances are numbered in creation order, so the first gets PageCount 0 and the
            // second gets 1, until Reset restarts the count.
            PageCount = InstanceCount;
            InstanceCount++;
        }

        public static readonly DependencyProperty PageCountProperty =
         DependencyProperty.Register("PageCount", typeof(int), typeof(SortedItemList), new UIPropertyMetadata(0));

        public static readonly DependencyProperty srcXMLProperty =
            DependencyProperty.Register("srcXML", typeof(string), typeof(SortedItemList), new UIPropertyMetadata(null));

        private static int InstanceCount = 0;
        public int PageCount
        {
            get
            {

                DispatcherOperationCallback checker = delegate(object target)
                {
                    return GetValue(PageCountProperty);
                };

                // GetValue may only run on the object's dispatcher thread, so a read from another
                // thread is marshalled there with Invoke, which waits for the result.
                if (Dispatcher.CheckAccess() == false)
                {
                    return (int)Dispatcher.Invoke(checker, new object[] { null });
                }
                else
                {
                    return (int)checker(null);
                }
            }

            set
            {
                SetValue(PageCountProperty, value);
            }
        }

        public string DisplayIndex
        {
            get
            {
                // One-based text for display, so PageCount 0 gives "1". The setter discards any
                // value.
                return (PageCount + 1).ToString();
            }

            set
            {

            }
        }

        public string srcXML
        {
            get
            {
                return (string)GetValue(srcXMLProperty);
            }

            set
            {
                SetValue(srcXMLProperty, value);
            }
        }

        private bool _IsLoaded = false;
        public bool IsLoaded
        {
            get { return _IsLoaded; }
            set { _IsLoaded = value; }
        }

        private ItemStatus _status = null;
        public ItemStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public ObservableCollection<FileEntryModel> Items
        {
            get
            {
                return innerItems;
            }

            set
            {
                SetListAndEventHandler(ref innerItems, value);
            }

        }

        public ObservableCollection<FileEntryModel> SortedPrimary
        {
            get
            {
                return primaryItems;
            }

            set
            {
                SetListAndEventHandler(ref primaryItems, value);
            }
        }
        public ObservableCollection<FileEntryModel> SortedSecondary
        {
            get
            {
                return secondaryItems;
            }

            set
            {
                SetListAndEventHandler(ref secondaryItems, value);
            }
        }

        /// <summary>
        /// Moves the shared handler from the old list to the new one. Passing the list already held
        /// does nothing, so the handler is never attached twice; passing null detaches it and
        /// leaves the field null.
        /// </summary>
        private void SetListAndEventHandler(ref ObservableCollection<FileEntryModel> targetItemList, ObservableCollection<FileEntryModel> newItemList)
        {
            bool IsDifferentItemCollection = targetItemList != newItemList;
            if (targetItemList != null && IsDifferentItemCollection == true)
            {
                targetItemList.CollectionChanged -= myCollectionChangedEvent;
            }
            if (IsDifferentItemCollection == true)
            {
                targetItemList = newItemList;
                if (targetItemList != null)
                {
                    targetItemList.CollectionChanged += myCollectionChangedEvent;
                }
            }
        }

        private void SortedItemList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When no sort has been applied, primaryItems (and secondaryItems, unless unset) is the
            // root list itself, so nothing is mirrored, which avoids adding each item twice.
            bool IsDifferentItemCollection = innerItems != primaryItems || (secondaryItems != null && innerItems != secondaryItems);
            // Changes on a sorted copy are copied into the root, while changes on the root itself
            // load or release the items.
            bool IsRootCollection = sender == innerItems;

            if (e.NewItems != null)
            {
                foreach (object newItem in e.NewItems)
                {
                    FileEntryModel item = (FileEntryModel)newItem;
                    if (IsDifferentItemCollection == true && IsRootCollection == false)
                    {
                        // Adding to the root raises this handler again with the root as sender, so
                        // the mirrored item is reloaded there. ItemAdded fires only for items
                        // arriving this way, not for items added to the root directly.
                        innerItems.Add(item);
                        if (ItemAdded != null)
                        {
                            this.ItemAdded(this, item);
                        }
                    }
                    if (IsRootCollection)
                        item.Reload();
                }
            }

            if (e.OldItems != null)
            {
                foreach (object oldItem in e.OldItems)
                {
                    FileEntryModel item = (FileEntryModel)oldItem;
                    if (IsDifferentItemCollection
                        && IsRootCollection == false) innerItems.Remove(item);
                    // A removal from a copy is mirrored into the root above, and the root's own
                    // event then flushes the item.
                    if (IsRootCollection) item.Flush();
                }
            }
        }

        /// <summary>
        /// Every index is accepted.
        /// </summary>
        public bool CanSelect(int CurrentIndex)
        {
            return true;
        }

        /// <summary>
        ///     내부적으로 이벤트 핸들러를 첨부하고, 정렬된 리스트 원본을 유지하며, 정렬된 상태를 리턴합니다.
        /// </summary>
        public ObservableCollection<FileEntryModel> GetSortedItems(bool IsUpdated)
        {
            return GetSortedItems(IsUpdated, false);
        }

        /// <summary>
        /// Returns the newly built sorted copy. It returns null when no sort applies, which happens
        /// when SortColumnIndex is -1, 5 or 6, and the copy then points at the root list itself.
        /// Indexes outside -1 to 6 throw when the direction arrays are read.
        /// </summary>
        public ObservableCollection<FileEntryModel> GetSortedItems(bool IsUpdated, bool useSecondary)
        {
            IEnumerable<FileEntryModel> sortedItems = null;
            SortDirection curMode;

            if (this.SortColumnIndex == -1)
            {
                // The copy is cleared through its setter to detach the handler, then the field is
                // pointed at the root directly, so the root, which is already subscribed, does not
                // gain a second subscription.
                if (useSecondary == false)
                    { if (primaryItems != this.innerItems) SortedPrimary = null; primaryItems = this.innerItems; }
                else
                    { if (secondaryItems != this.innerItems) SortedSecondary = null; secondaryItems = this.innerItems; }
                return null;
            }
            else
            {
                // An update uses the column's pending direction, while a plain refresh reuses the
                // direction last applied. With both arrays starting at Ascending, the first update
                // sorts ascending and the second sorts descending, and refreshes between them stay
                // ascending.
                curMode = IsUpdated ? DescAscPropertyArray[SortColumnIndex] : DefaultSortDirections[SortColumnIndex];

                switch (this.SortColumnIndex)
                {
                    case 0:
                        if (curMode == SortDirection.Ascending)
                        {
                            // The primary copy keeps visible items plus bound ones, and the
                            // secondary keeps only hidden items, so a hidden bound item appears in
                            // both. The query is deferred and only runs in ToList below.
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Name2
                                          select d;
                        }
                        else
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Name2 descending
                                          select d;
                        }


                        break;

                    case 1:
                        if (curMode == SortDirection.Ascending)
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Label
                                          select d;
                        }
                        else
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Label descending
                                          select d;
                        }
                        break;

                    case 2:
                        if (curMode == SortDirection.Ascending)
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Size
                                          select d;
                        }
                        else
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Size descending
                                          select d;
                        }
                        break;
                    case 3:
                        if (curMode == SortDirection.Ascending)
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Path2
                                          select d;
                        }
                        else
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.Path2 descending
                                          select d;

                        }
                        break;
                    case 4:
                        if (curMode == SortDirection.Ascending)
                        {
                            // In ascending order, false sorts before true.
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.IsSelected
                                          select d;
                        }
                        else
                        {
                            sortedItems = from d in innerItems
                                          where (useSecondary && !d.IsVisible) || (!useSecondary && (d.IsVisible || d.IsBound))
                                          orderby d.IsSelected descending
                                          select d;
                        }
                        break;
                    default:
                        if (useSecondary == false)
                            { if (primaryItems != this.innerItems) SortedPrimary = null; primaryItems = this.innerItems; }
                        else
                            { if (secondaryItems != this.innerItems) SortedSecondary = null; secondaryItems = this.innerItems; }
                        break;
                }
            }

            if (IsUpdated)
            {
                // Records the direction just applied and flips the pending one, so the next update
                // reverses the order. This also runs for columns 5 and 6, although they sort
                // nothing.
                DefaultSortDirections[SortColumnIndex] = DescAscPropertyArray[SortColumnIndex];
                if (DescAscPropertyArray[SortColumnIndex] == SortDirection.Ascending)
                    DescAscPropertyArray[SortColumnIndex] = SortDirection.Descending;
                else
                    DescAscPropertyArray[SortColumnIndex] = SortDirection.Ascending;
            }

            if (sortedItems == null)
                return null;

            // CollectionChanged 이벤트 헨들러 처리
            if (useSecondary == false)
            {
                // When the field still holds the root, it is cleared directly so the setter below
                // does not detach the handler from the root list; the setter then attaches the
                // handler to the new copy.
                if (primaryItems == this.innerItems) primaryItems = null;
                // The copy is a snapshot. Later changes to the root do not reach it; only changes
                // made to the copy travel back to the root.
                SortedPrimary = new ObservableCollection<FileEntryModel>(sortedItems.ToList<FileEntryModel>());
                return primaryItems;
            }
            else
            {
                if (secondaryItems == this.innerItems) secondaryItems = null;
                SortedSecondary = new ObservableCollection<FileEntryModel>(sortedItems.ToList<FileEntryModel>());
                return secondaryItems;
            }
        }
        public void RefreshItems()
        {
            foreach (FileEntryModel row in innerItems)
            {
                // Works on every item of the root list, regardless of what the sorted copies
                // contain.
                row.ResetByPropertyChangedEvent();
            }
        }

        public ZoomHandler ItemAdded = null;
        public FileEntryModel SelectedItem = null;
        /// <summary>
        /// -1 means unsorted. Values 0 to 4 select Name2, Label, Size, Path2 and IsSelected, while
        /// 5 and 6 only have direction slots.
        /// </summary>
        public int SortColumnIndex = -1;

        public IEnumerable<FileRecord16> Records = null;
        public IEnumerable<ApplicationEntry> Entries = null;
        public DataRecord2 Kind = null;

        /// <summary>
        /// Holds the pending direction for each column index 0 to 6, applied on the next update;
        /// DefaultSortDirections holds the last applied one. Both start at Ascending, the enum's
        /// zero value.
        /// </summary>
        private SortDirection[] DescAscPropertyArray = new SortDirection[7];
        public SortDirection[] DefaultSortDirections = new SortDirection[7];

        private ObservableCollection<FileEntryModel> innerItems = null;
        private ObservableCollection<FileEntryModel> primaryItems = null;
        private ObservableCollection<FileEntryModel> secondaryItems = null;
        public FileEntryModel ActiveItem = null;
        public FileEntryModel PendingItem = null;

        NotifyCollectionChangedEventHandler myCollectionChangedEvent = null;

        public enum SortDirection
        {
            Ascending = 0,
            Descending = 1
        }
        /// <summary>
        /// Only affects instances created afterwards; existing ones keep their PageCount.
        /// </summary>
        public static void Reset()
        {
            SortedItemList.InstanceCount = 0;
        }

        public void LoadPages()
        {
            // Items are flushed first because Clear reports a reset that carries no old items, so
            // the change handler would not flush them.
            foreach (FileEntryModel item in this.Items) item.Flush();
            this.Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // Returns a snapshot of the root list, with the FileEntryModel items typed as
            // IDocumentEntity entries.
            return this.Items.ToArray();
        }
    }
}
