/*
 * Shows one root FileNode in a WPF view: a node list, a detail panel with view-mode options and a
 * recursive toggle, a saved-filter combo box, and two side dialogs. Setting DataContext (or
 * calling ShowNode) goes to OpenNode, which climbs to the root and calls LoadNode; LoadNode's load
 * callback binds the list, sets CurrentNode and calls UpdateView to sync the option box, filter
 * box, texts and feed state. Flags such as handleViewEvents, restoringState, updatingFilterBox,
 * clearingFilter and settingContext are shared between these steps. While one step changes a
 * control from code, they keep the matching event handler from reacting. Saved filters are edited
 * through API.EditFilter and stored through NodeDataProvider history. Routed commands cover select
 * all/none/invert, refresh, cancel, feed toggling and the dialogs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.View.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Dialogs;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.RoutedEvents;
using GarreLix.UIControls;
using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;
using TreeItem = GarreLix.FileSystem.VShell.Models.TreeItem;

namespace GarreLix.FileSystem.VShell.Controls
{
    /// <summary>
    /// Interaction logic for FileSysNodeSetView.xaml
    /// </summary>
    public partial class FileSystemNodeView : UserControl
    {
        public FileSystemNodeView()
        {
            InitializeComponent();
            // OptionChanged is a routed event that bubbles up from the node list; OnOptionChanged
            // marks it handled, so it stops at this control.
            this.AddHandler(NodeListControl.OptionChangedEvent, new RoutedItemHandler(OnOptionChanged));
            // OnNodeSetChanged reads CurrentData without a null check, so the list must only
            // report a new set while a node is current.
            List.NodeSetChanged += new SetValueHandler(OnNodeSetChanged);
        }

        #region public properties & variables
        /// <summary>
        /// Has no storage of its own; reads and writes go straight to the node list's
        /// SelectTemplate.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                return List.SelectTemplate;
            }
            set
            {
                List.SelectTemplate = value;
            }
        }

        /// <summary>
        /// Reads DataContext as a FileNode, so a DataContext of any other type reads as null.
        /// Assigning it raises OnDataContextChanged unless settingContext is set. For _hdd, _ftp
        /// and _hosts nodes it also records the kind and the full name of the root in
        /// PluginPaths.CurrentLocation. Root must be a TreeItem for that. Assigning null forgets
        /// shownNode, so a later LoadNode of the same node is not skipped.
        /// </summary>
        public FileNode CurrentNode
        {
            get
            {
                return DataContext as FileNode;
            }
            set
            {
                DataContext = value;
                if (value != null)
                {
                    switch (value.Kind)
                    {
                        case ElementKind._hdd:
                        case ElementKind._ftp:
                        case ElementKind._hosts:
                            PluginPaths.CurrentLocation.Kind = value.Kind;
                            PluginPaths.CurrentLocation.Path = (value.Root as TreeItem).FullName;
                            break;
                        case ElementKind._favorite:
                            break;
                    }
                }
                else
                    shownNode = null;
            }
        }

        /// <summary>
        /// Raised by OnEditFilterClicked after every run of the edit dialog: with the FilterEdit
        /// when accepted, with a null Filter when cancelled.
        /// </summary>
        public static readonly RoutedEvent FilterEditedEvent = EventManager.RegisterRoutedEvent("FilterEdited", RoutingStrategy.Bubble, typeof(ClosingHandler), typeof(FileSystemNodeView));
        #endregion

        #region private variables & properties
        /// <summary>
        /// Null whenever there is no current node, so callers that touch CurrentData must check it
        /// first or know a node is loaded.
        /// </summary>
        private NodeData CurrentData
        {
            get
            {
                return CurrentNode != null ? CurrentNode.Data : null;
            }
        }
        /// <summary>
        /// Loaded can fire again each time the control re-enters the visual tree; this keeps
        /// OnLoaded's setup to the first time.
        /// </summary>
        private bool loadedOnce = false;
        /// <summary>
        /// True only while UpdateView restores the recursive check box from a saved NodeViewState;
        /// the view-mode and recursive handlers skip Refresh while it is set.
        /// </summary>
        private bool restoringState = false;
        /// <summary>
        /// True while LoadNode assigns CurrentNode itself, so OnDataContextChanged does not reopen
        /// the node and re-enter OpenNode and LoadNode.
        /// </summary>
        private bool settingContext = false;
        /// <summary>
        /// Set around CurrentData.ClearFilter in the filter handlers, so any Changed callback
        /// during the clear is ignored by OnNodeDataChanged.
        /// </summary>
        private bool clearingFilter = false;
        /// <summary>
        /// Node whose load callback last ran; LoadNode's callback returns early when asked to show
        /// it again.
        /// </summary>
        private FileNode shownNode = null;
        /// <summary>
        /// The timer, its handler, its tick counter and the saved drop-down height are used only by
        /// UpdateView and OnDropDownTimerTick.
        /// </summary>
        private DispatcherTimer dropDownTimer = null;
        private EventHandler dropDownTickHandler = null;
        private int dropDownTicks = 0;
        private double maxDropDownHeight = 0;
        /// <summary>
        /// While false, OnViewModeSelectionChanged and OnRecursiveClicked ignore changes that code
        /// makes to the combo box or check box.
        /// </summary>
        private bool handleViewEvents = true;
        /// <summary>
        /// Mirrors the recursive check box: true maps each option's Value to Values[0], false to
        /// Values[1].
        /// </summary>
        private bool isRecursive = true;
        /// <summary>
        /// Looked up again by reflection on every OnNodeSetChanged.
        /// </summary>
        private System.Reflection.PropertyInfo descriptionProperty = null;
        /// <summary>
        /// Set by SelectOption and cleared about a second later; OnSelectOptionExecuted ignores
        /// commands in that window.
        /// </summary>
        private bool optionBusy = false;
        /// <summary>
        /// Result of the last accepted edit dialog that is not yet saved; read and written through
        /// PendingFilter.
        /// </summary>
        private FilterEdit pendingFilter = null;
        /// <summary>
        /// Saved filter picked in the box; editableFilter is the same entry but only when it has a
        /// Filter, and typing in the box renames it.
        /// </summary>
        private SavedFilter selectedFilter = null;
        private SavedFilter editableFilter = null;
        /// <summary>
        /// Whether the filter box holds text for the editable saved filter; the deselection branch
        /// of OnFilterSelectionChanged reads it.
        /// </summary>
        private bool hasFilterText = false;
        /// <summary>
        /// While true, OnFilterSelectionChanged returns at once, so selection changes made by code
        /// do not apply or clear filters.
        /// </summary>
        private bool updatingFilterBox = false;
        /// <summary>
        /// Set when text is typed while a pending filter exists; the next selection change in the
        /// box is then undone instead of applied.
        /// </summary>
        private bool filterTextEdited = false;
        /// <summary>
        /// Set by OnEditFilterClicked when the edit starts from a saved filter that has a Filter;
        /// PendingFilter's setter reads it.
        /// </summary>
        private bool editingSavedFilter = false;
        /// <summary>
        /// Only one item dialog exists at a time; itemDialogShown is cleared only through its
        /// ClosedCallback.
        /// </summary>
        private ItemDialog itemDialog = null;
        private bool itemDialogShown = false;

        /// <summary>
        /// The setter runs with updatingFilterBox set, so writing the name into the box does not
        /// count as a user selection. A null or unnamed edit hides the save button. A non-null edit
        /// outside a saved-filter edit detaches the box from any saved entry.
        /// </summary>
        private FilterEdit PendingFilter
        {
            get
            {
                return pendingFilter;
            }
            set
            {
                updatingFilterBox = true;
                pendingFilter = value;
                if (value != null && !string.IsNullOrEmpty(value.Name))
                {
                    FilterBox.Text = value.Name;
                }
                else
                {
                    SaveFilterButton.Visibility = Visibility.Collapsed;
                }
                if (value != null && !editingSavedFilter)
                {
                    if (FilterBox.SelectedIndex != -1)
                        FilterBox.SelectedIndex = -1;
                    selectedFilter = null;
                    editableFilter = null;
                }
                updatingFilterBox = false;
            }
        }
        #endregion

        #region UI Events

        #region Basic UI Events
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!loadedOnce)
            {
                loadedOnce = true;
                if (PluginPaths.HideFilterButton)
                    FilterButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Does nothing when LoadNode itself set the context. Otherwise it removes the Changed
        /// callback from the old node's data, so that data no longer refreshes this view. It then
        /// opens the new node and attaches the callback to that node's data.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (settingContext)
                return;
            var oldNode = e.OldValue as FileNode;
            if (oldNode != null && oldNode.Data != null)
                oldNode.Data.Changed = null;
            var node = e.NewValue as FileNode;
            if (node != null)
            {
                OpenNode(node);
                if (node.Data != null)
                    node.Data.Changed = new Action(OnNodeDataChanged);
            }
        }

        /// <summary>
        /// When the node's data reports a change, the saved-filter selection no longer describes
        /// the active filter, so it is dropped. The view is then refreshed without Reset.
        /// updatingFilterBox keeps the deselection from reaching OnFilterSelectionChanged, which
        /// would otherwise clear ActiveFilter.
        /// </summary>
        private void OnNodeDataChanged()
        {
            if (clearingFilter)
                return;
            updatingFilterBox = true;
            if (FilterBox.SelectedIndex != -1)
            {
                FilterBox.SelectedIndex = -1;
                selectedFilter = null;
            }
            Refresh(false);
            updatingFilterBox = false;
        }

        /// <summary>
        /// Retargets the open dialogs when the shown item changes. The item dialog follows only
        /// while it is shown. The filter dialog gets the item's NodeRecord TypeName when
        /// SupportsFilterDialog allows the item; otherwise it is hidden but kept for reuse by
        /// OnShowFilterDialogExecuted.
        /// </summary>
        public void SetDialogItem(TreeItem n)
        {
            if (itemDialogShown)
                itemDialog.Item = n;
            if (ActiveFilterDialog != null)
            {
                if (SupportsFilterDialog(n))
                    ActiveFilterDialog.SearchText = (n.Data as NodeRecord).TypeName;
                else if (IsFilterDialogShown)
                {
                    ActiveFilterDialog.Hide();
                    IsFilterDialogShown = false;
                    ActiveFilterDialog.ClosedCallback = null;
                }
            }
        }

        /// <summary>
        /// Public entry that opens a node without going through DataContext; LoadNode then makes it
        /// the CurrentNode itself.
        /// </summary>
        public void ShowNode(FileNode s)
        {
            OpenNode(s);
        }

        /// <summary>
        /// Always works on the root of the node passed in. A _hosts root in series mode is not
        /// loaded here. The list shows its members as a series, and a member picked there is
        /// climbed to its own root and loaded. The UpdateView call meanwhile redraws for whatever
        /// node is still current.
        /// </summary>
        private void OpenNode(FileNode s)
        {
            FindRoot(ref s);
            if (s.Kind != ElementKind._hosts || !PluginPaths.Settings.ConnectionsSeriesMode)
            {
                LoadNode(s);
            }
            else
            {
                NodeListControl t = List;
                t.SetSeriesHandler(delegate(FileNode member)
                {
                    FindRoot(ref member);
                    LoadNode(member);
                });
                handleViewEvents = false;
                UpdateView();
                List.ShowSeries(s.Members, s);
            }
        }

        /// <summary>
        /// Walks Parent links up to the top and replaces s with it; a node without a parent is left
        /// as it is. Example: an item under a folder under a root ends as that root. Each parent
        /// must be a FileNode, or the as-cast yields null and the next Parent read throws.
        /// </summary>
        private void FindRoot(ref FileNode s)
        {
            if (s.Parent == null)
                return;
            var root = s.Parent as FileNode;
            while (root.Parent != null)
            {
                root = root.Parent as FileNode;
            }
            s = root;
        }

        /// <summary>
        /// The showing is done in one callback. It runs at once for a loaded node, or after
        /// BeginLoad finishes, with the list disabled until then. Because of the shownNode check,
        /// loading the node already shown changes nothing; Refresh is the way to redraw it.
        /// </summary>
        private void LoadNode(FileNode s)
        {
            AsyncCallback onLoaded = result =>
            {
                if (s == shownNode)
                    return;
                s.Data.Changed = new Action(OnNodeDataChanged);
                shownNode = s;
                List.Node = s;
                s.IsActive = true;
                NodeItemsHostView.ItemsSource = s.HostItems;
                if (s != CurrentNode)
                {
                    // settingContext stops OnDataContextChanged from opening the node a second
                    // time.
                    settingContext = true;
                    CurrentNode = s;
                    settingContext = false;
                }
                if (!List.IsEnabled)
                    List.IsEnabled = true;
                UpdateView();
                // _hosts nodes also get their members shown as a series once the view is updated.
                if (s.Kind == ElementKind._hosts)
                    List.ShowSeries(s.Members, s);
                s.HostView = this;
            };
            if (!s.IsLoaded)
            {
                List.IsEnabled = false;
                s.BeginLoad(onLoaded);
            }
            else
                onLoaded(null);
        }

        /// <summary>
        /// Runs with handleViewEvents off except where a step turns it on on purpose, and turns it
        /// back on at the end. First it picks the view option in one of three ways. With no current
        /// option it restores a saved NodeViewState for the node's Id. With a current option it
        /// finds that option's index. With neither it falls back to the first option. It then fills
        /// the filter box, the open button, the title and description, and restarts the drop-down
        /// timer.
        /// </summary>
        private void UpdateView()
        {
            handleViewEvents = false;
            DetailPanel.DataContext = CurrentData;
            if (CurrentNode != null && CurrentData != null)
            {
                bool optionSelected = false;
                NodeViewState state;
                if (CurrentData.CurrentOption == null)
                {
                    state = null;
                    if (PluginPaths.ViewStates != null && PluginPaths.ViewStates.TryGetValue(CurrentNode.Id, out state))
                    {
                        restoringState = true;
                        DetailPanel.DataContext = CurrentData;
                        isRecursive = state.IsRecursive;
                        RecursiveCheckBox.IsChecked = isRecursive;
                        restoringState = false;
                        // A restored non-recursive state sets every option to Values[1], the same
                        // mapping OnRecursiveClicked uses, so each option needs at least two
                        // Values.
                        if (!isRecursive)
                        {
                            foreach (var option in CurrentData.Options)
                                option.Value = option.Values[1];
                        }
                        // The flag is on before SelectedIndex is set, so a changed index reaches
                        // OnViewModeSelectionChanged. With no current option yet, that handler
                        // makes the option current and refreshes. The explicit assignment below
                        // covers an index that did not change.
                        handleViewEvents = true;
                        ViewModeBox.SelectedIndex = state.SelectedIndex;
                        CurrentData.CurrentOption = CurrentData.Options.ElementAt(state.SelectedIndex);
                        optionSelected = true;
                    }
                }
                else
                {
                    // Finds the current option's index by reference; e.g. when it is the third
                    // option, i is 2 and the combo box shows index 2. Recursive is derived from
                    // whether its Value equals Values[0].
                    int i = 0;
                    foreach (var option in CurrentData.Options)
                    {
                        if (option == CurrentData.CurrentOption)
                        {
                            isRecursive = option.Value == option.Values[0];
                            RecursiveCheckBox.IsChecked = isRecursive;
                            handleViewEvents = true;
                            ViewModeBox.SelectedIndex = i;
                            CurrentData.CurrentOption = CurrentData.Options.ElementAt(i);
                            optionSelected = true;
                            break;
                        }
                        i++;
                    }
                }
                // Options must not be empty here, since ElementAt(0) throws on an empty sequence.
                if (!optionSelected)
                {
                    handleViewEvents = true;
                    CurrentData.CurrentOption = CurrentData.Options.ElementAt(0);
                    ViewModeBox.SelectedIndex = 0;
                }

                //==========================
                FilterPanel.Visibility = Visibility.Visible;
                hasFilterText = true;
                FilterBox.Text = "";
                var savedFilters = CurrentNode.SavedFilters;
                FilterBox.ItemsSource = savedFilters;
                if (CurrentData.ActiveFilter != null)
                {
                    // Looks for the saved entry whose Filter is the active filter object
                    // (reference comparison) and selects it with updatingFilterBox set.
                    // OnFilterSelectionChanged therefore does not count it as a use or apply it
                    // again.
                    bool isSet = false;
                    for (var i = 0; i < savedFilters.Count; i++)
                    {
                        if (savedFilters[i].Filter == CurrentData.ActiveFilter)
                        {
                            if (FilterBox.SelectedIndex != i)
                            {
                                updatingFilterBox = true;
                                FilterBox.SelectedIndex = i;
                                updatingFilterBox = false;
                                isSet = true;
                            }
                            break;
                        }
                    }
                    // isSet is true only when the loop just moved the selection; in every other
                    // case any selection is cleared, again with the selection handler held off.
                    // With no active filter the box selection is left as it is.
                    if (!isSet && FilterBox.SelectedIndex != -1)
                    {
                        updatingFilterBox = true;
                        FilterBox.SelectedIndex = -1;
                        updatingFilterBox = false;
                    }
                }
                hasFilterText = false;

                //==========================
                if (CurrentNode.Kind == ElementKind._hdd || CurrentNode.Kind == ElementKind._ftp || CurrentNode.Kind == ElementKind._hosts)
                {
                    OpenButton.Visibility = Visibility.Visible;
                    OpenButton.DataContext = CurrentNode;
                    UpdateFeed(CurrentNode);
                }
                else
                    OpenButton.Visibility = Visibility.Collapsed;

                ItemList.DataContext = CurrentData;
                TitleText.Text = CurrentData.Title;
                // Custom or folder description settings in PluginPaths override the default
                // labels; kinds not listed get an empty description.
                if (CurrentNode.Kind == ElementKind._hdd || CurrentNode.Kind == ElementKind._ftp || CurrentNode.Kind == ElementKind._hosts)
                    DescriptionText.Text = PluginPaths.HasCustomDescription ? PluginPaths.CustomDescription : NodeKindLabels._1784405684;
                else if (CurrentNode.Kind == ElementKind._folder)
                    DescriptionText.Text = PluginPaths.HasFolderDescription ? PluginPaths.FolderDescription : FolderKindLabels._1784405684;
                else if (CurrentNode.Kind == ElementKind._library)
                    DescriptionText.Text = LibraryKindLabels._1784405684;
                else if (CurrentNode.Kind == ElementKind._file)
                    DescriptionText.Text = NodeKindLabels._1784405684;
                else
                    DescriptionText.Text = "";

                // The handler is created and the designed MaxDropDownHeight saved only on the
                // first run. Later runs start while the height is already 0 and would otherwise
                // save 0.
                if (dropDownTickHandler == null)
                {
                    dropDownTickHandler = new EventHandler(OnDropDownTimerTick);
                    maxDropDownHeight = ViewModeBox.MaxDropDownHeight;
                }
                // A sequence still running is stopped and unhooked, so a quick second update
                // restarts the sequence instead of running two timers.
                if (dropDownTimer != null)
                {
                    dropDownTimer.Stop();
                    dropDownTimer.Tick -= dropDownTickHandler;
                }
                // With the height at 0, the drop-down that the timer opens and closes shows
                // nothing.
                ViewModeBox.MaxDropDownHeight = 0;
                dropDownTicks = 0;
                dropDownTimer = new DispatcherTimer();
                dropDownTimer.Interval = TimeSpan.FromMilliseconds(2);
                dropDownTimer.Tick += dropDownTickHandler;
                dropDownTimer.Start();
            }
            else
            {
                FilterPanel.Visibility = Visibility.Collapsed;
                FilterBox.ItemsSource = null;
                ItemList.DataContext = null;
                OpenButton.Visibility = Visibility.Collapsed;
                TitleText.Text = "";
                DescriptionText.Text = "";
            }
            if (CurrentNode == null)
                DetailPanel.Visibility = Visibility.Collapsed;
            else
                DetailPanel.Visibility = Visibility.Visible;
            handleViewEvents = true;
        }

        /// <summary>
        /// Counts ticks of the 2 ms dispatcher timer. Tick 0 opens the view-mode drop-down, tick 5
        /// closes it, and tick 15 restores the saved height, stops the timer and calls
        /// DropDownInitialized. So 16 ticks run in all. PluginPaths.IsInitializingDropDown is true
        /// from the first tick to the last.
        /// </summary>
        private void OnDropDownTimerTick(object sender, EventArgs args)
        {
            if (dropDownTicks == 0)
            {
                PluginPaths.IsInitializingDropDown = true;
                ViewModeBox.IsDropDownOpen = true;
            }
            else if (dropDownTicks == 5)
                ViewModeBox.IsDropDownOpen = false;
            else if (dropDownTicks == 15)
            {
                ViewModeBox.MaxDropDownHeight = maxDropDownHeight;
                dropDownTimer.Stop();
                if (PluginPaths.DropDownInitialized != null)
                    PluginPaths.DropDownInitialized();
                PluginPaths.IsInitializingDropDown = false;
            }
            dropDownTicks++;
        }

        /// <summary>
        /// Makes sure an option is current, defaulting to the first, then forces that option's
        /// Value to match isRecursive. A refresh happens only when the value had to change. This
        /// needs CurrentData and at least one option, otherwise CurrentOption stays null and the
        /// next lines throw. The description comes from a property found by name on CurrentData's
        /// runtime type and read with a null target, that is, as a static property. PluginPaths'
        /// custom description overrides it.
        /// </summary>
        private void OnNodeSetChanged(object sender, FileNode set)
        {
            if (CurrentData.Options.Count() > 0 && CurrentData.CurrentOption == null)
                CurrentData.CurrentOption = CurrentData.Options.First();
            RecursiveCheckBox.IsChecked = isRecursive;
            if (isRecursive)
            {
                if (CurrentData.CurrentOption.Value != CurrentData.CurrentOption.Values[0])
                {
                    CurrentData.CurrentOption.Value = CurrentData.CurrentOption.Values[0];
                    Refresh(true);
                }
            }
            else
            {
                if (CurrentData.CurrentOption.Value != CurrentData.CurrentOption.Values[1])
                {
                    CurrentData.CurrentOption.Value = CurrentData.CurrentOption.Values[1];
                    Refresh(true);
                }
            }
            ItemList.DataContext = CurrentData;
            descriptionProperty = CurrentData.GetType().GetProperty("_1784405684");
            TitleText.Text = CurrentData.Title;
            DescriptionText.Text = PluginPaths.HasCustomDescription ? PluginPaths.CustomDescription : descriptionProperty.GetValue(null, null) as string;
        }

        /// <summary>
        /// With reset, CurrentData.Reset runs first. The node is then marked unloaded, collapsed
        /// and expanded again with ItemsChanged detached, so its subscribers are not called during
        /// the toggle, and the handler is put back after. Setting List.Node to null and back, or
        /// showing the series again for _hosts, makes the list take the same node anew. ItemList's
        /// DataContext is cycled the same way.
        /// </summary>
        private void Refresh(bool reset = true)
        {
            if (CurrentNode == null)
                return;
            if (reset)
                CurrentData.Reset();
            var handler = CurrentNode.ItemsChanged;
            CurrentNode.ItemsChanged = null;
            CurrentNode.IsLoaded = false;
            CurrentNode.IsExpanded = false;
            CurrentNode.IsExpanded = true;
            CurrentNode.ItemsChanged = handler;
            if (CurrentNode.Kind != ElementKind._hosts)
            {
                List.Node = null;
                List.Node = CurrentNode;
            }
            else
            {
                List.ShowSeries(CurrentNode.Members, CurrentNode);
            }
            ItemList.DataContext = null;
            ItemList.DataContext = CurrentData;
            TitleText.Text = CurrentData.Title;
        }
        #endregion //Basic UI events

        /// <summary>
        /// Depth-first search of the logical tree below parent; returns the first TreeView it
        /// meets, at any depth, or null if there is none.
        /// </summary>
        protected TreeView FindTreeView(DependencyObject parent)
        {
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is TreeView)
                    return child as TreeView;
                var treeView = FindTreeView(child);
                if (treeView != null)
                    return treeView;
            }
            return null;
        }

        /// <summary>
        /// The parameter carries the selection change; the first added item is loaded as a
        /// FileNode. The command is marked handled even when nothing was added.
        /// </summary>
        private void OnSelectNodeExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            var selector = args.Parameter as NodeSelector;
            if (selector != null && selector.SelectionArgs.AddedItems != null && selector.SelectionArgs.AddedItems.Count > 0)
            {
                var node = selector.SelectionArgs.AddedItems[0] as FileNode;
                LoadNode(node);
                node.HostView = this;
            }
            args.Handled = true;
        }

        private void CanSelectNode(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The whole control is disabled and the cursor set to wait until BeginRefresh calls back.
        /// CanRefreshNode guarantees a FileNode parameter.
        /// </summary>
        private void OnRefreshNodeExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            var node = args.Parameter as FileNode;
            Mouse.OverrideCursor = Cursors.Wait;
            this.IsEnabled = false;
            node.BeginRefresh(result =>
            {
                this.IsEnabled = true;
                Mouse.OverrideCursor = null;
            });
        }

        private void CanRefreshNode(object sender, CanExecuteRoutedEventArgs e)
        {
            var node = e.Parameter as FileNode;
            e.CanExecute = node != null && node.CanRefresh;
        }

        private void OnCancelNodeExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            var node = args.Parameter as FileNode;
            node.Cancel();
        }

        private void CanCancelNode(object sender, CanExecuteRoutedEventArgs e)
        {
            var node = e.Parameter as FileNode;
            e.CanExecute = node != null && node.CanCancel;
        }

        /// <summary>
        /// Two cases. If another option is reported, its index is set on the combo box while
        /// handleViewEvents is still on, so OnViewModeSelectionChanged makes it current and
        /// refreshes. The flag is then off only while the check box is synced. If the current
        /// option is reported again, its value flips: a Values[0] value becomes Values[1], the
        /// check box is cleared, and a full refresh follows.
        /// </summary>
        private void OnOptionChanged(object sender, NodeChangedArgs e)
        {
            if (CurrentData.CurrentOption != e.Option)
            {
                int i = 0;
                foreach (var option in CurrentData.Options)
                {
                    if (option == e.Option)
                    {
                        ViewModeBox.SelectedIndex = i;
                        handleViewEvents = false;
                        bool recursive = e.Option.Value == e.Option.Values[0];
                        RecursiveCheckBox.IsChecked = recursive;
                        isRecursive = recursive;
                        CurrentData.CurrentOption = option;
                        handleViewEvents = true;
                    }
                    i++;
                }
            }
            else
            {
                handleViewEvents = false;
                bool recursive = e.Option.Value == e.Option.Values[0];
                e.Option.Value = e.Option.Values[recursive ? 1 : 0];
                RecursiveCheckBox.IsChecked = !recursive;
                isRecursive = !recursive;
                handleViewEvents = true;
                Refresh(true);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Ignored with no node or while code drives the combo box. It applies when the selected
        /// option differs from the current one by reference or by Value. Refresh is skipped during
        /// restoringState.
        /// </summary>
        private void OnViewModeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CurrentNode == null || !handleViewEvents)
                return;
            var option = ViewModeBox.SelectedItem as FilterOption;
            if (CurrentData.CurrentOption == null || option != CurrentData.CurrentOption || option.Value != CurrentData.CurrentOption.Value)
            {
                CurrentData.CurrentOption = option;
                if (!restoringState)
                    Refresh(true);
            }
        }

        /// <summary>
        /// Click routes up from any element, so only clicks coming from a check box count.
        /// IsChecked != false treats an indeterminate box as checked. Every option's Value is
        /// switched, not just the current one's.
        /// </summary>
        private void OnRecursiveClicked(object sender, RoutedEventArgs e)
        {
            if (e.Source is CheckBox && handleViewEvents)
            {
                isRecursive = RecursiveCheckBox.IsChecked != false;
                foreach (var option in CurrentData.Options)
                    option.Value = isRecursive ? option.Values[0] : option.Values[1];
                if (!restoringState)
                    Refresh(true);
            }
        }

        /// <summary>
        /// Takes three parameter shapes. A TreeView uses its selected FilterOption. Any other
        /// element is searched for a NodeTreeView below it, and that tree's selected item container
        /// is deselected after being read. A FilterOption is used directly and counts as a command,
        /// so ApplyOption always refreshes for it.
        /// </summary>
        private void OnSelectOptionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (optionBusy)
                return;
            if (e.Parameter is TreeView)
            {
                var treeView = e.Parameter as TreeView;
                if (treeView.SelectedItem != null)
                {
                    var node = treeView.SelectedItem as FilterOption;
                    if (node == null)
                        return;
                    SelectOption(node, false);
                }
            }
            else if (e.Parameter is DependencyObject)
            {
                // The as-cast gives null when the tree found is a plain TreeView rather than a
                // NodeTreeView, and the command then does nothing.
                var treeView = FindTreeView(e.Parameter as DependencyObject) as NodeTreeView;
                if (treeView != null && treeView.SelectedItem != null)
                {
                    var node = treeView.SelectedItem as FilterOption;
                    if (node == null)
                        return;
                    TreeViewItem treeViewItem = treeView.ContainerFromItem(treeView.SelectedItem);
                    treeViewItem.IsSelected = false;
                    SelectOption(node, false);
                }
            }
            else if (e.Parameter is FilterOption)
            {
                SelectOption(e.Parameter as FilterOption, true);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Climbs Parent links to the top-level option, e.g. two steps for an option nested two
        /// deep, and applies it. Then optionBusy is set and cleared by a delegate that sleeps one
        /// second on a thread-pool thread via BeginInvoke. The flag is set only after ApplyOption,
        /// so it does not block anything ApplyOption itself triggers.
        /// </summary>
        private void SelectOption(FilterOption node, bool isOperate = false)
        {
            var rootOption = node;
            while (rootOption.Parent != null)
            {
                rootOption = rootOption.Parent;
            }
            ApplyOption(rootOption, node, isOperate);
            optionBusy = true;
            var release = new Action(() =>
            {
                System.Threading.Thread.Sleep(1000);
                optionBusy = false;
            });
            release.BeginInvoke(null, null);
        }

        private void CanSelectOption(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The ModeSelector's DataContext must be a FilterOption; its Value takes the string form
        /// of SelectedValue, which must not be null. The change is then applied as a command, so it
        /// refreshes whenever the option's root is the current view option.
        /// </summary>
        private void OnOptionValueExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            var selector = args.Parameter as ModeSelector;
            if (selector == null)
                return;
            var node = selector.DataContext as FilterOption;
            if (node == null)
                return;
            node.Value = selector.SelectedValue.ToString();
            var rootOption = node;
            while (rootOption.Parent != null)
            {
                rootOption = rootOption.Parent;
            }
            ApplyOption(rootOption, node, true);
        }

        private void CanSetOptionValue(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// apply is worked out before IsTouched is set: a command, or the root is current and the
        /// option is untouched or has an Argument. For example, clicking an untouched option
        /// without Argument under the current root refreshes once, and a second click does nothing.
        /// A root that is not current is only selected in the combo box, and
        /// OnViewModeSelectionChanged then makes it current and refreshes.
        /// </summary>
        private void ApplyOption(FilterOption rootOption, FilterOption option, bool isMenuCmd = false)
        {
            var apply = isMenuCmd || rootOption == CurrentData.CurrentOption && (!option.IsTouched || option.Argument != null);
            option.IsTouched = true;
            if (rootOption != CurrentData.CurrentOption)
            {
                var i = 0;
                foreach (var set in CurrentData.Options)
                {
                    if (rootOption == set)
                    {
                        ViewModeBox.SelectedIndex = i;
                        break;
                    }
                    i++;
                }
            }
            else
            {
                if (apply)
                {
                    Refresh(true);
                }
            }
        }

        private void OnEditFilterClicked(object sender, RoutedEventArgs args)
        {
            if (CurrentNode == null)
                return;
            bool isCancel = false;
            FilterEdit edit = new FilterEdit();
            editingSavedFilter = selectedFilter != null && selectedFilter.Filter != null;
            string expression = editingSavedFilter ? selectedFilter.Expression : "";
            string name = editingSavedFilter ? selectedFilter.Name : null;
            var oldName = name;
            // Editing starts from the selected saved filter when it has a Filter, otherwise from
            // an empty expression with no name.
            // API.EditFilter takes the kind of the set's members and gives back the text and the
            // cancel flag as out arguments.
            edit.Result = API.EditFilter(CurrentNode.MemberKind, expression, PickPath, ref name, out edit.Expression, out isCancel);
            // On accept, the old filter is cleared with clearingFilter set and the new result
            // becomes ActiveFilter. The view is refreshed without Reset, the edit is kept as
            // PendingFilter and FilterEdited is raised.
            if (!isCancel)
            {
                clearingFilter = true;
                CurrentData.ClearFilter();
                clearingFilter = false;
                CurrentData.ActiveFilter = edit.Result;
                edit.Name = name;
                Refresh(false);
                PendingFilter = edit;
                var editedArgs = new FilterEditedArgs(FilterEditedEvent);
                editedArgs.Filter = edit;
                RaiseEvent(editedArgs);
                // A new or changed name saves the edit as a new entry through OnSaveFilterClicked.
                // The same name on an edited saved filter whose expression changed updates that
                // entry in place. PendingFilter's setter left selectedFilter alone while
                // editingSavedFilter was true, so it is still reachable here.
                if (!string.IsNullOrEmpty(edit.Name))
                {
                    if (edit.Name != oldName)
                        OnSaveFilterClicked(this, args);
                    else if (editingSavedFilter && selectedFilter.Expression != edit.Expression)
                    {
                        selectedFilter.Filter = edit.Result;
                        selectedFilter.Expression = edit.Expression;
                        NodeDataProvider.UpdateConnectionPropertyBagHistory((FilterContainer)CurrentNode, selectedFilter);
                    }
                }
            }
            else
            {
                // Cancelling drops any pending edit, which also hides the save button, and reports
                // a null filter through FilterEdited.
                PendingFilter = null;
                var editedArgs = new FilterEditedArgs(FilterEditedEvent);
                editedArgs.Filter = null;
                RaiseEvent(editedArgs);
            }
        }

        /// <summary>
        /// Given to API.EditFilter as its path callback; the value passed in is not used, and a
        /// closed or cancelled picker returns an empty string.
        /// </summary>
        private string PickPath(string value)
        {
            var picker = new PathPicker();
            bool? result = picker.ShowDialog();
            if (result == true)
                return picker.SelectedPath;
            else
                return "";
        }

        /// <summary>
        /// Runs the same editor with no starting expression, name or path picker. The result only
        /// feeds DescribeFilter for the description text; ActiveFilter is not set here before the
        /// full refresh.
        /// </summary>
        private void OnFilterButtonClicked(object sender, RoutedEventArgs args)
        {
            if (CurrentNode == null)
                return;
            string expression = null;
            bool isCancel = false;
            string name = null;
            string value = null;
            var result = API.EditFilter(CurrentNode.MemberKind, value, null, ref name, out expression, out isCancel);
            if (!isCancel)
            {
                DescriptionText.Text = CurrentData.DescribeFilter(result);
                Refresh(true);
            }
        }

        private void OnToggleSidePanel(object sender, RoutedEventArgs args)
        {
            if (SidePanel.Visibility == Visibility.Collapsed)
                SidePanel.Visibility = Visibility.Visible;
            else
                SidePanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Ignored while code drives the box. Three branches follow. After typing on a pending
        /// filter, a new selection is undone. Picking a saved filter different from the active one
        /// applies it, records usage and stores it when it has a Filter. Plain deselection clears
        /// the active filter when the box text is empty or hasFilterText is false.
        /// </summary>
        private void OnFilterSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (updatingFilterBox)
                return;
            if (filterTextEdited)
            {
                // Setting the index to -1 re-enters this handler while filterTextEdited is still
                // set, so that removal is absorbed here and does not clear the active filter.
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                    FilterBox.SelectedIndex = -1;
                filterTextEdited = false;
            }
            else if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                var filter = e.AddedItems[0] as SavedFilter;
                // A saved entry may have a null Filter; applying it then leaves no active filter
                // and nothing is written to history.
                if (CurrentData.ActiveFilter != filter.Filter)
                {
                    clearingFilter = true;
                    CurrentData.ClearFilter();
                    clearingFilter = false;
                    CurrentData.ActiveFilter = filter.Filter;
                    Refresh(false);
                    selectedFilter = filter;
                    editableFilter = filter.Filter != null ? filter : null;
                    filter.LastUsed = DateTime.Now;
                    filter.UseCount += 1;
                    SaveFilterButton.Visibility = Visibility.Collapsed;
                    PendingFilter = null;
                    if (filter.Filter != null)
                        NodeDataProvider.UpdateConnectionPropertyBagHistory((FilterContainer)CurrentNode, filter);
                    hasFilterText = false;
                }
            }
            else if (e.RemovedItems != null && e.RemovedItems.Count > 0)
            {
                if ((string.IsNullOrEmpty(FilterBox.Text) || !hasFilterText) && CurrentData.ActiveFilter != null)
                {
                    CurrentData.ActiveFilter = null;
                    Refresh(false);
                }
                selectedFilter = null;
            }
        }

        /// <summary>
        /// A pending edit becomes a new SavedFilter named by the box text, with a new Guid,
        /// UseCount 1 and the current time. Without one, the editable saved filter is written
        /// again. After storing, the box is rebound to the fresh history. The entry matching
        /// ActiveFilter is reselected only when a pending edit was saved; otherwise the selection
        /// is cleared. sender and args are not used, which lets OnEditFilterClicked call it
        /// directly.
        /// </summary>
        private void OnSaveFilterClicked(object sender, RoutedEventArgs args)
        {
            SavedFilter filter = null;
            if (PendingFilter != null)
            {
                filter = new SavedFilter();
                filter.Id = Guid.NewGuid().ToString();
                filter.Name = FilterBox.Text;
                filter.Filter = PendingFilter.Result;
                filter.Expression = PendingFilter.Expression;
                filter.UseCount = 1;
                filter.LastUsed = DateTime.Now;
            }
            else if (editableFilter != null)
                filter = editableFilter;
            if (filter != null)
            {
                NodeDataProvider.UpdateConnectionPropertyBagHistory((FilterContainer)CurrentNode, filter);
                SavedFilter[] filters = NodeDataProvider.GetConnectionPropertyBagHistory((FilterContainer)CurrentNode);
                FilterBox.ItemsSource = filters;
                hasFilterText = false;
                if (CurrentData.ActiveFilter != null && PendingFilter != null)
                {
                    for (int i = 0; i < filters.Length; i++)
                    {
                        if (filters[i].Filter == CurrentData.ActiveFilter)
                        {
                            FilterBox.SelectedIndex = i;
                            break;
                        }
                    }
                }
                else
                    FilterBox.SelectedIndex = -1;
            }
            filterTextEdited = false;
        }

        /// <summary>
        /// The delete button sits inside a box item, so sender must be a Button whose DataContext
        /// is that item's SavedFilter; the box is then rebound to the history as it stands after
        /// removal.
        /// </summary>
        private void OnDeleteFilterClicked(object sender, RoutedEventArgs args)
        {
            var filter = (sender as Button).DataContext as SavedFilter;
            if (filter != null)
            {
                NodeDataProvider.RemoveConnectionPropertyBagHistory((FilterContainer)CurrentNode, filter);
                FilterBox.ItemsSource = NodeDataProvider.GetConnectionPropertyBagHistory((FilterContainer)CurrentNode);
            }
        }

        /// <summary>
        /// With a pending edit, typing only sets filterTextEdited. With an editable saved filter,
        /// each change renames it and stores it. Emptying the box instead drops the active filter
        /// and forgets the editable entry. The save button is hidden in both of those branches but
        /// not in the pending one.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs args)
        {
            if (PendingFilter != null)
            {
                filterTextEdited = true;
            }
            else if (editableFilter != null && CurrentData != null)
            {
                hasFilterText = !string.IsNullOrEmpty(FilterBox.Text);
                if (!hasFilterText)
                {
                    CurrentData.ActiveFilter = null;
                    editableFilter = null;
                    Refresh(false);
                }
                else
                {
                    editableFilter.Name = FilterBox.Text;
                    NodeDataProvider.UpdateConnectionPropertyBagHistory((FilterContainer)CurrentNode, editableFilter);
                }
                SaveFilterButton.Visibility = Visibility.Collapsed;
            }
            else
                SaveFilterButton.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The box is deselected with updatingFilterBox set, so the selection handler does not run.
        /// clearingFilter is not set, so any Changed callback the clear raises goes through
        /// OnNodeDataChanged and refreshes the view.
        /// </summary>
        private void OnClearFilterClicked(object sender, RoutedEventArgs args)
        {
            if (CurrentData != null)
            {
                updatingFilterBox = true;
                FilterBox.SelectedIndex = -1;
                CurrentData.ClearFilter();
                updatingFilterBox = false;
            }
        }

        /// <summary>
        /// For an unloaded node, loading runs first and the selecting happens in the load callback.
        /// Each folder there is expanded if needed to get its items, and all folders end collapsed.
        /// For a loaded node, each folder's expansion is restored afterward. Example: a collapsed,
        /// unloaded folder is expanded, its items selected, then collapsed again. Folders must be
        /// FolderNode2 and items TreeItem, or the foreach casts throw.
        /// </summary>
        private void OnSelectAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;
            if (e.Parameter is FileNode)
            {
                var node = e.Parameter as FileNode;
                if (!node.IsLoaded)
                {
                    node.BeginLoad(result =>
                    {
                        node.IsExpanded = true;
                        foreach (FolderNode2 folder in node.Folders)
                        {
                            if (!folder.IsLoaded)
                                folder.IsExpanded = true;
                            foreach (TreeItem item in folder.Items)
                                item.IsSelected = true;
                            folder.IsExpanded = false;
                        }
                    });
                }
                else
                {
                    node.IsExpanded = true;
                    foreach (FolderNode2 folder in node.Folders)
                    {
                        bool wasExpanded = folder.IsExpanded;
                        if (!folder.IsLoaded)
                            folder.IsExpanded = true;
                        foreach (TreeItem item in folder.Items)
                            item.IsSelected = true;
                        if (wasExpanded != folder.IsExpanded)
                            folder.IsExpanded = wasExpanded;
                    }
                }
            }
            else if (e.Parameter is FolderNode2)
            {
                // A single folder is expanded if unloaded so its items exist, and it is left
                // expanded.
                var folder = e.Parameter as FolderNode2;
                if (!folder.IsLoaded)
                    folder.IsExpanded = true;
                foreach (TreeItem item in folder.Items)
                    item.IsSelected = true;
            }
        }

        /// <summary>
        /// PluginPaths.AllowsSelection gates select all, select none and invert alike.
        /// </summary>
        private void CanSelectAll(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PluginPaths.AllowsSelection;
        }

        /// <summary>
        /// Unlike select all, an unloaded node is only expanded and its Folders are walked at once,
        /// not after a load callback. Folders expanded to reach their items stay expanded.
        /// </summary>
        private void OnSelectNoneExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;
            if (e.Parameter is FileNode)
            {
                var node = e.Parameter as FileNode;
                if (!node.IsLoaded)
                    node.IsExpanded = true;
                foreach (FolderNode2 folder in node.Folders)
                {
                    if (!folder.IsLoaded)
                        folder.IsExpanded = true;
                    foreach (TreeItem item in folder.Items)
                        item.IsSelected = false;
                }
            }
            else if (e.Parameter is FolderNode2)
            {
                var folder = e.Parameter as FolderNode2;
                if (!folder.IsLoaded)
                    folder.IsExpanded = true;
                foreach (TreeItem item in folder.Items)
                    item.IsSelected = false;
            }
        }

        private void CanSelectNone(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PluginPaths.AllowsSelection;
        }

        /// <summary>
        /// Same walk as select none, but each item's IsSelected is flipped instead of cleared.
        /// </summary>
        private void OnInvertSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return;
            if (e.Parameter is FileNode)
            {
                var node = e.Parameter as FileNode;
                if (!node.IsLoaded)
                    node.IsExpanded = true;
                foreach (FolderNode2 folder in node.Folders)
                {
                    if (!folder.IsLoaded)
                        folder.IsExpanded = true;
                    foreach (TreeItem item in folder.Items)
                        item.IsSelected = !item.IsSelected;
                }
            }
            else if (e.Parameter is FolderNode2)
            {
                var folder = e.Parameter as FolderNode2;
                if (!folder.IsLoaded)
                    folder.IsExpanded = true;
                foreach (TreeItem item in folder.Items)
                    item.IsSelected = !item.IsSelected;
            }
        }

        private void CanInvertSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = PluginPaths.AllowsSelection;
        }

        /// <summary>
        /// CanToggleFeed ensures a FileNode of a kind that has a feed before this runs.
        /// </summary>
        private void OnToggleFeedExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var node = e.Parameter as FileNode;
            node.IsFeedEnabled = !node.IsFeedEnabled;
            UpdateFeed(node);
        }

        /// <summary>
        /// Sends the subscription state to NodeDataProvider: with false as the flag for _hdd and
        /// true for _ftp and _hosts. Other kinds send nothing but still get the icon. The icon is
        /// loaded from the application's packed image resources and shows whether the feed is on.
        /// </summary>
        private void UpdateFeed(FileNode s)
        {
            switch (s.Kind)
            {
                case ElementKind._hdd:
                    NodeDataProvider.SetFeedSubscription((FilterContainer)s, false, s.IsFeedEnabled);
                    break;
                case ElementKind._ftp:
                case ElementKind._hosts:
                    NodeDataProvider.SetFeedSubscription((FilterContainer)s, true, s.IsFeedEnabled);
                    break;
                case ElementKind._favorite:
                    break;
            }
            BitmapImage image;
            if (s.IsFeedEnabled)
            {
                image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri("pack://application:,,,/FileSystemVShell;component/Images/feed_plus.png");
                image.EndInit();
                FeedIcon.Source = image;
            }
            else
            {
                image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri("pack://application:,,,/FileSystemVShell;component/Images/bullet_feed.png");
                image.EndInit();
                FeedIcon.Source = image;
            }
        }

        private void CanToggleFeed(object sender, CanExecuteRoutedEventArgs e)
        {
            var node = e.Parameter as FileNode;
            e.CanExecute = node != null && (node.Kind == ElementKind._hdd || node.Kind == ElementKind._ftp || node.Kind == ElementKind._hosts);
        }
        #endregion

        #region Sub-pages local form display

        /// <summary>
        /// The dialog and its shown flag live in PluginPaths rather than in this control, so every
        /// view that uses them works with the same filter dialog.
        /// </summary>
        private FilterDialog ActiveFilterDialog
        {
            get
            {
                return PluginPaths.ActiveFilterDialog;
            }
            set
            {
                PluginPaths.ActiveFilterDialog = value;
            }
        }

        private bool IsFilterDialogShown
        {
            get
            {
                return PluginPaths.IsFilterDialogShown;
            }
            set
            {
                PluginPaths.IsFilterDialogShown = value;
            }
        }

        /// <summary>
        /// No dialog yet: one is created, owned by the main window, seeded with the item's
        /// lower-cased TypeName and shown. A hidden dialog is reseeded and shown again. A shown,
        /// minimized one is restored. The closed callback resets the shown flag and removes itself,
        /// so it is attached anew on each show.
        /// </summary>
        private void OnShowFilterDialogExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as TreeItem;
            if (ActiveFilterDialog == null)
            {
                ActiveFilterDialog = new FilterDialog();
                ActiveFilterDialog.Owner = PluginPaths.MainWindow;
                ActiveFilterDialog.SearchText = (item.Data as NodeRecord).TypeName.ToLower();
                ActiveFilterDialog.Show();
                IsFilterDialogShown = true;
                ActiveFilterDialog.ClosedCallback = () => { IsFilterDialogShown = false; ActiveFilterDialog.ClosedCallback = null; };
            }
            else if (!IsFilterDialogShown)
            {
                ActiveFilterDialog.SearchText = (item.Data as NodeRecord).TypeName.ToLower();
                ActiveFilterDialog.Show();
                IsFilterDialogShown = true;
                ActiveFilterDialog.ClosedCallback = () => { IsFilterDialogShown = false; ActiveFilterDialog.ClosedCallback = null; };
            }
            else if (ActiveFilterDialog.WindowState == WindowState.Minimized)
                ActiveFilterDialog.WindowState = WindowState.Normal;
        }

        /// <summary>
        /// Uses the same rule as SetDialogItem, so the command is off for exactly the items for
        /// which an open dialog would be hidden.
        /// </summary>
        private void CanShowFilterDialog(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = SupportsFilterDialog(e.Parameter as TreeItem);
        }

        /// <summary>
        /// Only _hdd items qualify, and their Data must be a NodeRecord. Network and extension
        /// descriptors are refused unless they are also access-tool descriptors. A descriptor that
        /// is not a DiskSpaceRightApplicationType becomes null and passes. Example: a network
        /// descriptor that is not an access tool gives false.
        /// </summary>
        private bool SupportsFilterDialog(TreeItem n)
        {
            if (n == null || n.Kind != ElementKind._hdd)
                return false;
            var descriptor = (n.Data as NodeRecord).Descriptor as DiskSpaceRightApplicationType;
            return !(descriptor is NetworkApplicationType || descriptor is ExtensionApplicationType) || descriptor is AccessToolApplicationType;
        }

        /// <summary>
        /// Runs only while no item dialog is shown; later executes do nothing, and SetDialogItem
        /// retargets the open dialog. OriginalSource must be a ListViewItem whose DataContext is
        /// the item.
        /// </summary>
        private void OnShowItemDialogExecuted(object sender, ExecutedRoutedEventArgs args)
        {
            if (!itemDialogShown)
            {
                itemDialog = new ItemDialog();
                itemDialog.Owner = PluginPaths.MainWindow;
                itemDialog.Item = (args.OriginalSource as ListViewItem).DataContext as TreeItem;
                itemDialog.ClosedCallback = () => { itemDialog.ClosedCallback = null; itemDialogShown = false; };
                itemDialog.Show();
                itemDialogShown = true;
            }
        }

        private void CanShowItemDialog(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Hiding the control closes the item dialog but leaves the shared filter dialog open.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue)
            {
                if (itemDialogShown)
                    itemDialog.Close();
            }
        }

        #endregion

    }
}
