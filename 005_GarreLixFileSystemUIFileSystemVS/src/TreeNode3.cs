/*
 * A dependency object that keeps a list of FileRecord3 items in Items, plus filtered and sorted
 * views that either share the Items instance or are separate collections. Each node takes its
 * PageCount from a static counter when it is constructed, and Label shows that number one-based.
 * SetCollection attaches one shared change handler to whichever collections are assigned.
 * OnCollectionChanged copies adds and removes from a separate view into Items and runs per-record
 * hooks when Items itself changes. Toggle flips per-column sort states and points the chosen view
 * back at Items, releasing the previous view's handler.
 */
using System.Windows;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.Data;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public class TreeNode3 : DependencyObject, IPageSource
    {
        /// <summary>
        /// Shared by every instance: each constructor takes the current value and then increments
        /// it, so three nodes built after Reset get 0, 1 and 2.
        /// </summary>
        private static int nextIndex = 0;

        /// <summary>
        /// Used for determining indexes for TreeViewVirtualFileExplorerNode
        /// </summary>
        public int PageCount
        {
            get
            {
                int _receivedResult = 0;
                DispatcherOperationCallback _delegate = delegate(object _object)
                {
                    return GetValue(PageCountProperty);
                };
                // A DependencyObject may only be read on its owning thread, so reads from other
                // threads are marshalled synchronously through Invoke.
                if (!this.Dispatcher.CheckAccess())
                {
                    _receivedResult = (int)Dispatcher.Invoke(_delegate, new object[] { null });
                }
                else
                {
                    _receivedResult = (int)_delegate(null);
                }
                return _receivedResult;
            }
            set { SetValue(PageCountProperty, value); }
        }

        // Using a DependencyProperty as the backing store for PageCount.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register("PageCount", typeof(int), typeof(TreeNode3), new UIPropertyMetadata(0));

        /// <summary>
        /// Determining numeric order written on the left hand of the folder item. This property modifies and returns
        /// data by one more than PageCount property.
        /// </summary>
        public string Label
        {
            get
            {
                // Derived on each read, so PageCount 0 gives "1"; the setter below discards
                // whatever is assigned.
                return (PageCount + 1).ToString();
            }
            set
            {
            }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Title.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(TreeNode3), new UIPropertyMetadata(null));

        private bool isLoaded = false;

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

        /// <summary>
        /// Called with this node and each item copied into Items from a separate filtered or sorted
        /// view.
        /// </summary>
        public SplitHandler SelectionChanged = null;

        public FileRecord3 SelectedItem = null;

        /// <summary>
        /// -1 means no column is chosen, and Toggle then only resets a view; any other value
        /// indexes the 26-entry state arrays, so it must lie in 0..25.
        /// </summary>
        public int ToggleIndex = -1;

        private FileListControl2 settings = null;

        /// <summary>
        /// This property determines parent TreeViewVirtualFileExplorer control.
        /// </summary>
        public FileListControl2 Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        public IEnumerable<FileRecord23> Records = null;
        public IFileEntry Shell = null;

        /// <summary>
        /// Ascending and Descending are aliases that share their values with Off and On, so either
        /// pair can be used on the same arrays.
        /// </summary>
        public enum ToggleState
        {
            Off = 0,
            On = 1,
            // The page lists' sort directions: a toggled (On) column sorts descending.
            Ascending = Off,
            Descending = On,
        }

        /// <summary>
        /// Current toggle state per column; SecondaryStates keeps each column's state from before
        /// its last flip.
        /// </summary>
        private ToggleState[] currentStates = new ToggleState[26];

        public ToggleState[] SecondaryStates = new ToggleState[26];

        private ObservableCollection<FileRecord3> items = null;
        private ObservableCollection<FileRecord3> filteredItems = null;
        private ObservableCollection<FileRecord3> sortedItems = null;

        /// <summary>
        /// Stored once, so that -= removes exactly the delegate instance that += attached.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChangedHandler;

        public FileRecord3 PreviousItem = null;
        public FileRecord3 NextItem = null;

        public TreeNode3()
        {

            // This must come before the Items assignment because SetCollection subscribes this
            // field, and a null handler would leave Items unobserved.
            collectionChangedHandler = OnCollectionChanged;
            this.Items = new ObservableCollection<FileRecord3>();
            // Takes the counter value and then advances it for the next node.
            this.PageCount = nextIndex++;
        }

        public static void Reset()
        {
            nextIndex = 0;
        }

        public ObservableCollection<FileRecord3> Items
        {
            get { return items; }
            set
            {
                SetCollection(ref items, value);
            }
        }

        public ObservableCollection<FileRecord3> FilteredItems
        {
            get { return filteredItems; }
            set
            {
                SetCollection(ref filteredItems, value);
            }
        }

        public ObservableCollection<FileRecord3> SortedItems
        {
            get { return sortedItems; }
            set
            {
                SetCollection(ref sortedItems, value);
            }
        }

        private void SetCollection(ref ObservableCollection<FileRecord3> field, ObservableCollection<FileRecord3> value)
        {
            // Reference comparison: assigning the same collection again does nothing, so a handler
            // is never attached twice to one instance.
            bool _isCollectionChanged = (field != value);
            if ((field != null) && _isCollectionChanged)
                field.CollectionChanged -= collectionChangedHandler;

            if (_isCollectionChanged)
            {
                field = value;
                if (field != null)
                    field.CollectionChanged += collectionChangedHandler;

            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // False while FilteredItems (and SortedItems, unless unset) is the very same instance
            // as Items, which is what Toggle sets up; then no copying happens.
            bool _isFirstCollection = (this.Items != filteredItems) || (sortedItems != null && this.Items != sortedItems);
            // Tells changes raised by Items apart from changes raised by a separate view; when a
            // view shares Items, its single subscription fires once with Items as the sender.
            bool _isSecondCollection = (sender == this.Items);

            FileRecord3 _viewModel = null;
            if (e.NewItems != null)
            {
                foreach (object _newItem in e.NewItems)
                {
                    _viewModel = (FileRecord3)_newItem;

                    if (_isFirstCollection && (!_isSecondCollection))
                    {
                        this.Items.Add(_viewModel);

                        if (SelectionChanged != null)
                            SelectionChanged.Invoke(this, _viewModel);
                    }

                    // Runs for every add into Items, including the copied add, so an item added
                    // elsewhere has this called once.
                    if (_isSecondCollection)
                        _viewModel._1760415547();
                }
            }

            if (e.OldItems != null)
            {
                foreach (object _newItem in e.OldItems)
                {
                    _viewModel = (FileRecord3)_newItem;
                    // Removing from Items raises the event again with Items as the sender, and
                    // that pass runs the removal hook below.
                    if (_isFirstCollection && (!_isSecondCollection))
                        this.Items.Remove(_viewModel);

                    if (_isSecondCollection)
                        _viewModel._1022521303();
                }

            }
        }

        public bool ToBool(int value)
        {
            // Any non-zero value, negatives included, maps to true.
            return value != 0 ? true : false;
        }

        public ObservableCollection<FileRecord3> Toggle(bool toggle)
        {
            return Toggle(toggle, false);
        }

        public ObservableCollection<FileRecord3> Toggle(bool toggle, bool sorted)
        {
            IEnumerable<FileRecord3> _sortExpression = null;
            // With no column chosen, only the requested view is pointed back at Items, and no
            // states change.
            if (ToggleIndex == -1)
            {
                if (!sorted)
                    { if (filteredItems != Items) FilteredItems = null; filteredItems = Items; }
                else
                    { if (sortedItems != Items) SortedItems = null; sortedItems = Items; }

                return null;
            }
            // This state is read before the flip below, so it is the column's pre-toggle state
            // when toggle is true and its previous state otherwise.
            ToggleState _sortState = (toggle ? currentStates[ToggleIndex] : SecondaryStates[ToggleIndex]);

            // The old view's handler is released and the field then shares Items, bypassing
            // SetCollection, so no handler is attached to Items a second time.
            if (!sorted)
                { if (filteredItems != Items) FilteredItems = null; filteredItems = Items; }
            else
                { if (sortedItems != Items) SortedItems = null; sortedItems = Items; }

            if (toggle)
            {
                // The old state is saved and then inverted, so a column at Off gets
                // SecondaryStates Off and currentStates On.
                SecondaryStates[ToggleIndex] = currentStates[ToggleIndex];
                currentStates[ToggleIndex] = (currentStates[ToggleIndex] == ToggleState.Off) ? currentStates[ToggleIndex] = ToggleState.On : currentStates[ToggleIndex] = ToggleState.Off;
            }

            if (_sortExpression != null)
            {
                if (!sorted)
                {
                    // The field is cleared directly first because it still holds Items; going
                    // through SetCollection would detach the shared handler from Items itself.
                    if (filteredItems == Items) filteredItems = null;
                    FilteredItems = new ObservableCollection<FileRecord3>(_sortExpression.ToList());
                    return filteredItems;
                }
                else
                {
                    if (sortedItems == Items) sortedItems = null;
                    SortedItems = new ObservableCollection<FileRecord3>(_sortExpression.ToList());
                    return sortedItems;
                }
            }
            return null;

        }

        /// <summary>
        /// Runs the record hook on each item of Items only; separate views are not visited.
        /// </summary>
        public void RefreshAll()
        {
            foreach (FileRecord3 _data in Items)
            {
                _data._2118510386();
            }
        }

        /// <summary>
        /// Removes all items from Items collection.
        /// </summary>
        public void LoadPages()
        {
            // The hook runs per item before Clear because Clear raises a Reset event with no
            // OldItems, so OnCollectionChanged would not run the removal hook.
            foreach (FileRecord3 item in Items) item._1022521303();
            Items.Clear();
        }

        public IDocumentEntity[] GetPages()
        {
            // A snapshot: later changes to Items do not reach the returned array, which is the
            // FileRecord3 array seen as IDocumentEntity[] through array covariance.
            return Items.ToArray();
        }
    }
}
