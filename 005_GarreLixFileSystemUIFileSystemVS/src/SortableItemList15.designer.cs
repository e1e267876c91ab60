namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Threading;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    
    public class SortableItemList15 : System.Windows.DependencyObject, IPageSource
    {
        
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(SortableItemList15), new UIPropertyMetadata(0));
        
        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(string), typeof(SortableItemList15), new UIPropertyMetadata(null));

        private NotifyCollectionChangedEventHandler CollectionChanged;

        private static int instanceCounter = 0;
        public SortableItemList15()
        {
            CollectionChanged = new NotifyCollectionChangedEventHandler(CollectionChangedEhandler);
            Items = new ObservableCollection<FileEntry10>();
            PageCount = instanceCounter++;
        }

        public static void Reset()
        {
            instanceCounter = 0;
        }


        public int PageCount
        {
            get
            {
                DispatcherOperationCallback cb = delegate
                    {
                        return (int)GetValue(PageCountProperty);
                    };
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(cb, new object[] { null });
                return (int)cb(null);

            }
            set { SetValue(PageCountProperty, value); }
        }

        public string DisplayOrdinal
        {
            get { return (PageCount + 1).ToString(); }
            set { }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        public FileListView15 Owner
        {
            get { return owner; }
            set { owner = value; }
        }
        
        public ObservableCollection<FileEntry10> Items
        {
            get { return items; }
            set { SetCollection(ref items, value); }
        }

        public ObservableCollection<FileEntry10> PrimaryItems
        {
            get { return primaryItems; }
            set { SetCollection(ref primaryItems, value); }
        }

        public ObservableCollection<FileEntry10> SecondaryItems
        {
            get { return secondaryItems; }
            set { SetCollection(ref secondaryItems, value); }
        }

        public void LoadPages()
        {
            foreach (FileEntry10 item in Items) item._1022521303();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            return Items.ToArray();
        }

        private ObservableCollection<FileEntry10> items;
        private ObservableCollection<FileEntry10> primaryItems;
        private ObservableCollection<FileEntry10> secondaryItems;

        private void SetCollection(ref ObservableCollection<FileEntry10> target, ObservableCollection<FileEntry10> value)
        {
            var nds = target != value;
            if (target != null && nds)
            {
                target.CollectionChanged -= CollectionChanged;
            }
            if (nds)
            {
                target = value;
                if (target != null)
                {
                    target.CollectionChanged += CollectionChanged;
                }
            }
        }

        private void CollectionChangedEhandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            var nds = items != primaryItems || (secondaryItems != null && items != secondaryItems);
            var fromItems = sender == items;

            if (e.NewItems != null)
            {
                foreach (FileEntry10 item in e.NewItems)
                {
                    if (nds && !fromItems)
                    {
                        items.Add(item);
                        if (ItemAddedCallback != null) ItemAddedCallback(this, item);
                    }
                    if (fromItems)
                    {
                        item._1760415547();
                    }
                }
            }

            if (e.OldItems != null)
            {
                foreach (FileEntry10 item in e.OldItems)
                {
                    if (nds && !fromItems) items.Remove(item);
                    if (fromItems)
                    {
                        item._1022521303();
                    }
                }
            }
        }

        public CommitHandler ItemAddedCallback = null;

        public bool ValidateOrdinal(int ordinal)
        {
            return true;
        }

        public FileEntry10 SelectedItem = null;
        public int SortIndex = -1;

        private FileListView15 owner = null;

        public IEnumerable<Data.FileSystemVShellDB.FileItem> Records = null;

        public IFileEntry Store = null;

        public enum SortDirection
        {
            Ascending,
            Descending,
        }

        SortableItemList15.SortDirection[] sortDirections = new SortableItemList15.SortDirection[27];
        public SortableItemList15.SortDirection[] lastSortDirections = new SortableItemList15.SortDirection[27];

        public ObservableCollection<FileEntry10> SortItems(bool toggle)
        {
            return SortItemsWithState(toggle, false);
        }

        public ObservableCollection<FileEntry10> SortItemsWithState(bool toggle, bool useSecondary)
        {
            IEnumerable<FileEntry10> sorted = null;

            if (SortIndex == -1)
            {
                if (!useSecondary) { if (primaryItems != items) PrimaryItems = null; primaryItems = items; } else { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
            }
            else
            {
                var direction = toggle ? sortDirections[SortIndex] : lastSortDirections[SortIndex];
                switch (SortIndex)
                {
                    case 0:
                        {
                            if (direction == SortDirection.Ascending)
                            {
                                sorted = (from d in items
                                    where (useSecondary && !d.__1267499714)
                                    || (!useSecondary && (d.__1267499714 || d._1103362735))
                                    orderby d.__390303800 ascending
                                    select d);
                            }
                            else
                            {
                                sorted = (from d in items
                                    where (useSecondary && !d.__1267499714)
                                    || (!useSecondary && (d.__1267499714 || d._1103362735))
                                    orderby d.__390303800 descending
                                    select d);
                            }
                            break;
                        }
                    default:
                        if (!useSecondary) { if (primaryItems != items) PrimaryItems = null; primaryItems = items; } else { if (secondaryItems != items) SecondaryItems = null; secondaryItems = items; }
                        break;
                }
            }
            if (toggle && SortIndex != -1)
            {
                lastSortDirections[SortIndex] = sortDirections[SortIndex];
                if (sortDirections[SortIndex] == SortDirection.Ascending) sortDirections[SortIndex] = SortDirection.Descending;
                else sortDirections[SortIndex] = SortDirection.Ascending;
            }
            if (sorted != null)
            {
                if (!useSecondary)
                {
                    if (primaryItems == items) primaryItems = null;
                    PrimaryItems = new ObservableCollection<FileEntry10>(sorted.ToList());
                    return primaryItems;
                }
                else
                {
                    if (secondaryItems == items) secondaryItems = null;
                    SecondaryItems = new ObservableCollection<FileEntry10>(sorted.ToList());
                    return secondaryItems;
                }
            }
            return null;
        }

        private bool isLoaded = false;
        public void RefreshItems()
        {
            foreach (FileEntry10 d in items)
            {
                d._2118510386();
            }
        }

        public FileEntry10 FocusedItem = null;
        public FileEntry10 DraggedItem = null;
    }
}
