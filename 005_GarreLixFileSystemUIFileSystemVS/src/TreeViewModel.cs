/*
 * Keeps a page's list of tree items in one collection, `Items`, and lets two more collections,
 * `VisibleItems` and `FilteredItems`, either point at that same list or feed their own changes
 * into it. Every collection swap goes through `NewOrExistentCollection`, which moves the one
 * change handler from the old collection to the new one. `ItemsChanged` then loads properties for
 * items entering `Items`, unloads them for items leaving it, and copies additions and removals
 * from the other two collections into `Items`. Each new instance takes its `PageCount` from a
 * shared static counter, and `ApplySort` toggles the sort state at `ToggleIndex`.
 */
using System.Linq;
using System.Data.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Both constructors are private, so callers use the static routed commands rather than
    /// instances of this class.
    /// </summary>
    public class FileSystemCommands6 : CommandBase<FileRecord3>

    {
        private FileSystemCommands6(EntityHandler<FileRecord3> exe, EntityFilter<FileRecord3> prob) : base(exe, prob) { }
        private FileSystemCommands6(EntityHandler<FileRecord3> exe, EntityFilter<FileRecord3> prob, EntityMatcher<FileRecord3>[] validators) : base(exe, prob, validators) { }
        /// <summary>
        /// Each command is named with nameof and owned by this type; WPF command bindings match on
        /// these exact static instances.
        /// </summary>
        public static readonly RoutedCommand Close = new RoutedCommand(nameof(Close), typeof(FileSystemCommands6));
        public static readonly RoutedCommand Help = new RoutedCommand(nameof(Help), typeof(FileSystemCommands6));
        public static readonly RoutedCommand Minimize = new RoutedCommand(nameof(Minimize), typeof(FileSystemCommands6));
        public static readonly RoutedCommand New = new RoutedCommand(nameof(New), typeof(FileSystemCommands6));
        public static readonly RoutedCommand Open = new RoutedCommand(nameof(Open), typeof(FileSystemCommands6));
        public static readonly RoutedCommand Save = new RoutedCommand(nameof(Save), typeof(FileSystemCommands6));
        public static readonly RoutedCommand SaveAs = new RoutedCommand(nameof(SaveAs), typeof(FileSystemCommands6));

    }
    /// <summary>
    /// Deriving from DependencyObject ties the instance to the dispatcher thread that created it,
    /// which is why `PageCount` reads are marshalled.
    /// </summary>
    public class TreeViewModel : DependencyObject, IPageSource
    {
        /// <summary>
        /// One delegate instance is created in the constructor and used for both += and -=, so
        /// unsubscribing removes exactly what was subscribed.
        /// </summary>
        NotifyCollectionChangedEventHandler OnNodeItemsChanged;
        bool IsNodeLoaded = false;

        public FilterAppliedHandler ItemAdded = null;

        public int PageCount
        {
            get
            {
                // GetValue must run on the owning dispatcher thread, so the read is wrapped in a
                // callback that can be invoked there; the setter does no marshalling, so it must
                // be called on that thread.
                DispatcherOperationCallback getter = new DispatcherOperationCallback((v) => { return (int)GetValue(PageCountProperty); });

                // Invoke blocks until the read has run on the dispatcher thread; the one-element
                // array passes a single null, which the callback ignores.
                if (!this.Dispatcher.CheckAccess())
                    return (int)this.Dispatcher.Invoke(getter, new object[1]);
                else
                    return (int)getter(null);
            }

            set
            {
                SetValue(PageCountProperty, value);
            }
        }

        public string DisplayNumber
        {
            get 
            {
                // The display is one-based: a `PageCount` of 0 shows "1".
                return (PageCount + 1).ToString();
            }
            set { }
        }

        public string NodeIdName
        {
            get { return (string)GetValue(NodeIdNameProperty); }
            set { SetValue(NodeIdNameProperty, value); }
        }

        /// <summary>
        /// The default `new int()` is 0.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
        DependencyProperty.Register("PageCount", typeof(int), typeof(TreeViewModel),
            new UIPropertyMetadata(new int()));

        public static readonly DependencyProperty NodeIdNameProperty =
        DependencyProperty.Register("NodeIdName", typeof(string), typeof(TreeViewModel),
            new UIPropertyMetadata((string)null));

        public bool IsLoaded
        {
            get
            {
                return IsNodeLoaded;

            }
            set
            {
                IsNodeLoaded = value;
            }
        }

        public ShellItemCatalog Owner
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

        public ObservableCollection<TreeItem> Items
        {
            get { return NodeItems; }
            // All three collection setters go through `NewOrExistentCollection`, so the change
            // handler follows whichever collection is assigned.
            set { NewOrExistentCollection(ref NodeItems, value); }
        }

        public ObservableCollection<TreeItem> VisibleItems
        {
            get { return NonFilterNodeItems; }
            set { NewOrExistentCollection(ref NonFilterNodeItems, value); }
        }

        public ObservableCollection<TreeItem> FilteredItems
        {
            get { return FilterNodeItems; }
            set { NewOrExistentCollection(ref FilterNodeItems, value); }
        }

        /// <summary>
        /// The handler is moved only when the reference changes, so assigning the same collection
        /// twice does not subscribe twice; assigning null just detaches the old one. The ref
        /// parameter writes the result back into the backing field.
        /// </summary>
        void NewOrExistentCollection(ref ObservableCollection<TreeItem> ItemsCollection, ObservableCollection<TreeItem> Value)
        {
            bool IsNewCollection = ItemsCollection != Value;

            if (ItemsCollection != null && IsNewCollection)
                ItemsCollection.CollectionChanged -= OnNodeItemsChanged;

            if (IsNewCollection)
            {
                ItemsCollection = Value;

                if (ItemsCollection != null)
                    ItemsCollection.CollectionChanged += OnNodeItemsChanged;
            }
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // True when `VisibleItems` differs from `Items`, or `FilteredItems` is set and differs
            // from it. Example: right after `ApplySort(false)` with `FilteredItems` null, both
            // sides are false, so nothing is mirrored.
            bool IsCollectionSet = NodeItems != NonFilterNodeItems || (FilterNodeItems != null && NodeItems != FilterNodeItems);
            // All three collections share one handler, so the sender tells changes to `Items`
            // itself apart from changes to the other two.
            bool sendeIsEqual = sender == NodeItems;

            TreeItem n;

            if (e.NewItems != null)
                foreach (TreeItem n2 in e.NewItems)
                {
                    n = n2;

                    if (IsCollectionSet && !sendeIsEqual)
                    {
                        // Adding to `Items` re-enters this handler synchronously with sender equal
                        // to `Items`, which reads the item's properties before `ItemAdded` fires.
                        NodeItems.Add(n);
                        if (ItemAdded != null)
                            ItemAdded(this, n);
                    }

                    // Properties are read for every item that enters Items, as they are unloaded
                    // for every item that leaves it.
                    if (sendeIsEqual)
                        n.ReadProperties();
                }

            if (e.OldItems != null)
                foreach (TreeItem n2 in e.OldItems)
                {
                    n = n2;

                    if (IsCollectionSet && !sendeIsEqual)
                    {
                        // Removing re-enters the handler in the same way and unloads the item's
                        // properties; an item not in `Items` raises no event.
                        NodeItems.Remove(n);
                    }

                    if (sendeIsEqual)
                    {
                        n.UnloadProperties();
                    }
                }
        }

        /// <summary>
        /// Any nonzero value gives true, including negatives.
        /// </summary>
        public bool ToBool(int Sort)
        {
            return Sort != 0;
        }

        public ObservableCollection<TreeItem> ApplySort(bool nodeFilterPressed)
        {
            return ApplySort(nodeFilterPressed, false);
        }

        /// <summary>
        /// The flag chooses the target: false resets `VisibleItems`, true resets `FilteredItems`.
        /// When the target differs from `Items`, the property setter with null detaches the handler
        /// first. The field is then assigned directly, because going through the setter would
        /// subscribe the handler to `Items` a second time.
        /// </summary>
        public ObservableCollection<TreeItem> ApplySort(bool nodeFilterPressed, bool skipInitializeOriginalCollectionNonFilter)
        {
            IEnumerable<TreeItem> tmpFilterNodeItems = null;

            // `SortDir` and `previousStates` have one element each, so -1 (no level) and 0 are the
            // only indexes that can be used here.
            if (ToggleIndex == -1)
            {
                if (!skipInitializeOriginalCollectionNonFilter)
                    { if (NonFilterNodeItems != NodeItems) VisibleItems = null; NonFilterNodeItems = NodeItems; }
                else
                    { if (FilterNodeItems != NodeItems) FilteredItems = null; FilterNodeItems = NodeItems; }
            }
            else
            {
                ExpandState tmp = nodeFilterPressed ? SortDir[ToggleIndex] : previousStates[ToggleIndex];

                if (!skipInitializeOriginalCollectionNonFilter)
                    { if (NonFilterNodeItems != NodeItems) VisibleItems = null; NonFilterNodeItems = NodeItems; }
                else
                    { if (FilterNodeItems != NodeItems) FilteredItems = null; FilterNodeItems = NodeItems; }
            }

            // The old state is saved and then flipped. Example: with `SortDir[0]` Collapsed,
            // `previousStates[0]` becomes Collapsed and `SortDir[0]` becomes Expanded.
            if (nodeFilterPressed && ToggleIndex != -1)
            {
                previousStates[ToggleIndex] = SortDir[ToggleIndex];

                if (SortDir[ToggleIndex] == ExpandState.Collapsed)
                    SortDir[ToggleIndex] = ExpandState.Expanded;
                else
                    SortDir[ToggleIndex] = ExpandState.Collapsed;
            }

            if (tmpFilterNodeItems != null)
            {
                if (!skipInitializeOriginalCollectionNonFilter)
                {
                    if (NonFilterNodeItems == NodeItems) NonFilterNodeItems = null;
                    VisibleItems = new ObservableCollection<TreeItem>(tmpFilterNodeItems.ToList());
                    return NonFilterNodeItems;
                }
                else
                {
                    if (FilterNodeItems == NodeItems) FilterNodeItems = null;
                    FilteredItems = new ObservableCollection<TreeItem>(tmpFilterNodeItems.ToList());
                    return FilterNodeItems;
                }
            }

            return null;
        }

        /// <summary>
        /// Each item is disposed but stays in `Items`, and the collection raises no change, so
        /// properties are not unloaded here.
        /// </summary>
        public void RefreshItems()
        {
            foreach (TreeItem n in NodeItems)
                n.Dispose();
        }

        /// <summary>
        /// `Ascending` and `Descending` share the values of `Collapsed` and `Expanded`, so they
        /// compare equal to them.
        /// </summary>
        public enum ExpandState
        {
            Collapsed = 0,
            Expanded = 1,
            // The pages keep their sort direction per level in the same states (as TreeNode.ExpandState).
            Ascending = Collapsed,
            Descending = Expanded,
        }

        public void LoadPages()
        {
            // Clear raises a Reset notification whose OldItems is null, so ItemsChanged does not
            // call UnloadProperties: it is called here for the cleared items.
            foreach (TreeItem item in Items) item.UnloadProperties();
            Items.Clear();
        }

        /// <summary>
        /// The array is a copy; later changes to `Items` do not show in it.
        /// </summary>
        public IDocumentEntity[] GetPages()
        {
            return Items.ToArray();
        }

        public TreeViewModel()
        {
            // The handler must exist before `Items` is assigned, because the setter subscribes
            // `OnNodeItemsChanged`. A null delegate would subscribe nothing, and items would never
            // have their properties loaded.
            OnNodeItemsChanged = new NotifyCollectionChangedEventHandler(ItemsChanged);

            Items = new ObservableCollection<TreeItem>();
            // Instances built after `Reset` get 0, 1, 2 and so on, shown as "1", "2", "3"; the
            // setter runs on the constructing thread.
            PageCount = NumberVar++;
        }

        /// <summary>
        /// Only the next instance built after this call starts again at `PageCount` 0; existing
        /// instances keep their numbers.
        /// </summary>
        public static void Reset()
        {
            NumberVar = 0;
        }

        static int NumberVar = 0;

        public TreeItem SelectedItem = null;
        public int ToggleIndex = -1;

        ShellItemCatalog owner = null;

        public System.Collections.Generic.IEnumerable<FolderEntry2> Records = null;
        public GarreLix.FileSystem.Data.FileSystemVShellDB.LinkEntity ViewState = null;

        /// <summary>
        /// Both arrays start at 0, which is Collapsed, or equally Ascending.
        /// </summary>
        ExpandState[] SortDir = new ExpandState[1];
        public ExpandState[] previousStates = new ExpandState[1];

        /// <summary>
        /// Backs `Items`; the fields for `VisibleItems` and `FilteredItems` may point at this same
        /// collection.
        /// </summary>
        ObservableCollection<TreeItem> NodeItems = null;

        ObservableCollection<TreeItem> NonFilterNodeItems = null;
        ObservableCollection<TreeItem> FilterNodeItems = null;

        public TreeItem PreviousItem = null;
        public TreeItem AnchorItem = null;
    }
}
