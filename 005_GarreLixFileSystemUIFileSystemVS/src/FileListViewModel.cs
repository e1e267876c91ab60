/*
 * Keeps a master list of MailNode entries and builds filtered, sorted copies of it for a primary
 * and a secondary view. Any non-null collection assigned through Items, PrimaryView or
 * SecondaryView is hooked to one shared handler. That handler copies additions and removals made
 * in a view into Items, and calls per-entry hooks on entries that enter or leave Items. GetView
 * either points a view at Items itself or replaces the view with a new sorted collection, and can
 * flip the sort direction for the column. PageCount numbers instances from a static counter that
 * Reset rewinds.
 */
using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Windows.Media.Animation;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class FileListViewModel : DependencyObject, IPageSource
    {
        #region VARIABLE
        private bool isLoaded = false;
        /// <summary>
        /// One delegate instance is reused so that SetCollection can detach exactly the handler it
        /// attached.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;
        public ItemPrintedHandler ItemAdded = null;
        public MailNode SelectedItem = null;
        public int SortColumn = -1;
        public enum SortDirection { Ascending, Descending };
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListViewModel), new UIPropertyMetadata(0));
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileListViewModel), new UIPropertyMetadata(null));
        /// <summary>
        /// One slot per sort column, four in all; every slot starts at Ascending, the enum's
        /// default value.
        /// </summary>
        private SortDirection[] nextSortDirections = new SortDirection[4];
        private PagedFileView4 context = null;
        public SortDirection[] PreviousSortDirections = new SortDirection[4];
        public IEnumerable<AppEntryRecord> SourceRecords = null;
        public System.Collections.Generic.IEnumerable<AppEntryLegacyRecord> SourceFolders = null;
        public MailRecord SourceShares = null;
        private ObservableCollection<MailNode> items = null;
        private ObservableCollection<MailNode> primaryView = null;
        private ObservableCollection<MailNode> secondaryView = null;
        /// <summary>
        /// Shared by all instances: the first instance after Reset gets PageCount 0, the next gets
        /// 1, and so on.
        /// </summary>
        private static int instanceCounter = 0;
        public MailNode AnchorItem = null;
        public MailNode FocusedItem = null;
        #endregion VARIABLE
        #region PROPERTIES
        #region P_PROPERTY
        public int PageCount
        {
            get
            {
                DispatcherOperationCallback d = (DispatcherOperationCallback)delegate(object param) { return (int)GetValue(PageCountProperty); };
                // Reads from another thread are marshalled synchronously onto the object's
                // dispatcher thread, because a DependencyObject's values may only be read on that
                // thread.
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(d, new object[1]);
                else return (int)d(null);
            }
            set
            {
                SetValue(PageCountProperty, value);
            }
        }
        public string DisplayNumber
        {
            // PageCount 0 displays as "1"; assignments to this property are ignored.
            get { return (PageCount + 1).ToString(); }
            set { }
        }
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }
        public PagedFileView4 Context
        {
            get { return context; }
            set { context = value; }
        }
        public ObservableCollection<MailNode> Items
        {
            get { return items; }
            set { SetCollection(ref items, value); }
        }
        public ObservableCollection<MailNode> PrimaryView
        {
            get { return primaryView; }
            set { SetCollection(ref primaryView, value); }
        }
        public ObservableCollection<MailNode> SecondaryView
        {
            get { return secondaryView; }
            set { SetCollection(ref secondaryView, value); }
        }
        private void SetCollection(ref ObservableCollection<MailNode> field, ObservableCollection<MailNode> value)
        {
            // Reassigning the same collection does nothing, so the handler is never attached twice
            // to one collection.
            bool d = !(field == value);
            if (field != null && d) field.CollectionChanged -= collectionChangedHandler;
            if (d)
            {
                field = value;
                if (field != null) field.CollectionChanged += collectionChangedHandler;
            }
        }
        /// <summary>
        /// A change raised by a view, rather than by Items itself, is copied into Items, and each
        /// added entry is announced through ItemAdded. No copying happens while Items and
        /// PrimaryView (and SecondaryView, unless unset) are the same collection, so an entry is
        /// never added twice.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            bool isSeparate = !(items == primaryView) || (secondaryView != null && items != secondaryView);
            bool fromItems = sender == items;
            MailNode item;
            if (e.NewItems != null)
            {
                foreach (object obj in e.NewItems)
                {
                    item = (MailNode)obj;
                    if (isSeparate && !fromItems)
                    {
                        // Adding to items raises items' own CollectionChanged, which re-enters
                        // this handler with sender == items, so the copied entry also gets
                        // _1760415547 called on it.
                        items.Add(item);
                        if (ItemAdded != null) ItemAdded(this, item);
                    }
                    // Entries added directly to Items, or copied in from a view, get _1760415547;
                    // entries leaving Items get _1022521303 below.
                    if (fromItems) item._1760415547();
                }
            }
            if (e.OldItems != null)
            {
                foreach (object obj in e.OldItems)
                {
                    item = (MailNode)obj;
                    if (isSeparate && !fromItems) items.Remove(item);
                    if (fromItems) item._1022521303();
                }
            }
        }
        #endregion P_PROPERTY
        #endregion PROPERTIES
        #region CONSTRUCTOR
        public FileListViewModel()
        {
            // Must be created before Items is assigned, since SetCollection subscribes this
            // handler.
            collectionChangedHandler = new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            Items = new ObservableCollection<MailNode>();
            // Post-increment: this instance takes the current counter value, and the counter moves
            // on by one.
            PageCount = instanceCounter++;
        }
        #endregion CONSTRUCTOR
        #region METHOD
        #region P_METHOD
        public static void Reset()
        {
            instanceCounter = 0;
        }
        public void LoadPages()
        {
            // Clear raises a Reset change that carries no OldItems, so the handler would not call
            // _1022521303; it is called here for each entry first.
            foreach (MailNode item in Items) item._1022521303();
            Items.Clear();
        }
        public bool CanSelectIndex(int index)
        {
            // Every index is accepted.
            return true;
        }
        public IDocumentEntity[] GetPages()
        {
            return Items.ToArray();
        }
        public ObservableCollection<MailNode> GetView(bool sortToggle)
        {
            return GetView(sortToggle, false);
        }
        public ObservableCollection<MailNode> GetView(bool sortToggle, bool useSecondary)
        {
            IEnumerable<MailNode> e = null;
            if (SortColumn == -1)
            {
                // An unsorted view is Items itself. A distinct old view is first detached through
                // the setter, and the field is then set directly so the handler is not added to
                // Items a second time. In this case e stays null and the method returns null.
                if (!useSecondary) { if (primaryView != items) PrimaryView = null; primaryView = items; }
                else { if (secondaryView != items) SecondaryView = null; secondaryView = items; }
            }
            else
            {
                // sortToggle uses the pending direction for the column, and otherwise reapplies
                // the last one used. SortColumn must be -1 or 0 to 3, since these arrays hold four
                // entries.
                SortDirection f = sortToggle ? nextSortDirections[SortColumn] : PreviousSortDirections[SortColumn];
                switch (SortColumn)
                {
                    case 0:
                        // The secondary view keeps entries whose __1267499714 is false. The
                        // primary view keeps those whose __1267499714 or _1103362735 is true. Only
                        // the sort key differs between columns 0, 1 and 2.
                        if (f == SortDirection.Ascending) e = from d in items where ((useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))) orderby d._1354540479 select d;
                        else e = from d in items where ((useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))) orderby d._1354540479 descending select d;
                        break;
                    case 1:
                        if (f == SortDirection.Ascending) e = from d in items where ((useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))) orderby d._854037631 select d;
                        else e = from d in items where ((useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))) orderby d._854037631 descending select d;
                        break;
                    case 2:
                        if (f == SortDirection.Ascending) e = from d in items where ((useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))) orderby d.__1930203297 select d;
                        else e = from d in items where ((useSecondary && !d.__1267499714) || (!useSecondary && (d.__1267499714 || d._1103362735))) orderby d.__1930203297 descending select d;
                        break;
                    default:
                        // Column 3 is not sorted and falls back to the unsorted case.
                        if (!useSecondary) { if (primaryView != items) PrimaryView = null; primaryView = items; }
                        else { if (secondaryView != items) SecondaryView = null; secondaryView = items; }
                        break;
                }
            }
            // Trace for column 1: the first toggle sorts ascending, records Ascending as previous
            // and makes Descending pending. The second toggle sorts descending, and the one after
            // that ascending again.
            if (sortToggle && SortColumn >= 0)
            {
                PreviousSortDirections[SortColumn] = nextSortDirections[SortColumn];
                if (nextSortDirections[SortColumn] == SortDirection.Ascending) nextSortDirections[SortColumn] = SortDirection.Descending;
                else nextSortDirections[SortColumn] = SortDirection.Ascending;
            }
            if (e != null)
            {
                if (!useSecondary)
                {
                    // If the view still aliases Items, its field is cleared directly so the setter
                    // does not detach the handler from Items. The new view then gets its own
                    // subscription, and its changes are copied back into Items.
                    if (primaryView == items) primaryView = null;
                    PrimaryView = new ObservableCollection<MailNode>(e.ToList());
                    return primaryView;
                }
                else
                {
                    if (secondaryView == items) secondaryView = null;
                    SecondaryView = new ObservableCollection<MailNode>(e.ToList());
                    return secondaryView;
                }
            }
            // Reached whenever the view was pointed at Items rather than rebuilt.
            return null;
        }
        public void RefreshItems()
        {
            // Only the master list is walked; entries reach the views through Items.
            foreach (MailNode d in items)
            {
                d._2118510386();
            }
        }
        #endregion P_METHOD
        #endregion METHOD
    }
}
