/*
 * A WPF view model that pages folder groups of rows, builds the column descriptors for one of two
 * item types, flattens a path tree into display rows and stages row inserts and removals until
 * they are submitted. Every call site reads FileSystemSyncView.IsInitialized to choose between
 * FolderItem2 rows reached through DataSource and Data.FileSystemVShellDB.FileItem2 rows reached
 * through PolicyDataSource. Rows added through AddItems go into pendingItems or the current
 * group's Items, and MarkForRemoval fills removedItems. SubmitChanges queues these on the chosen
 * provider and DiscardPending rolls back what was never inserted. Data-context events reach the
 * instance only between SubscribeContextEvents and UnsubscribeContextEvents, and UpdateItems
 * forwards row changes to the weakly held listeners that are still live.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class AccessSecurityViewModel : System.Windows.DependencyObject, IPagedDocument {
        
        /// <summary>
        /// All loaded pages. CanGoNext compares the last windowed page's Index with Count - 1, so a
        /// page's Index is treated as its position in this collection.
        /// </summary>
        private ObservableCollection<FolderGroup> groups;
        
        /// <summary>
        /// Pages currently on screen, exposed as SubGroups. It stays null until assigned, and while
        /// it is null both CanGoPrevious and CanGoNext are false.
        /// </summary>
        private ObservableCollection<FolderGroup> pageWindow;
        
        /// <summary>
        /// The delegate instances are created once in the constructor and kept in fields, so
        /// UnsubscribeContextEvents removes exactly the instances that SubscribeContextEvents
        /// added.
        /// </summary>
        private SourceItemsChangedHandler itemsChangedHandler;
        
        private SourceItemsChangingHandler itemsChangingHandler;
        
        private MixedItemsChangedHandler mixedItemsChangedHandler;
        
        private SourcePagesChangedHandler pagesChangedHandler;
        
        private SourcePagesChangingHandler pagesChangingHandler;
        
        private RefreshPagesHandler refreshPagesHandler;
        
        /// <summary>
        /// Callback raised at the end of ParseFilter and ResetCurrent. When it is null, nobody is
        /// notified.
        /// </summary>
        private System.Action refreshAction;
        
        private static string selectionTextValue;
        
        /// <summary>
        /// Backs ItemsPerPage and, through the interface, IPagedDocument.CurrentPageIndex.
        /// </summary>
        private int minRowsPerPage = 10;
        
        /// <summary>
        /// Backs PageWindow. Once endReached is set, CanGoPrevious treats fewer loaded groups than
        /// this value as a single window with nothing before it.
        /// </summary>
        private int windowCapacity = 3;
        
        private int pagesPerFetch = 3;
        
        /// <summary>
        /// Observers are held weakly so they can be collected. UpdateItems skips dead references
        /// and targets that are not PageHost instances.
        /// </summary>
        private List<System.WeakReference> listeners = new List<System.WeakReference>();
        
        /// <summary>
        /// Returned by TotalRows and by IPagedDocument.ItemCount.
        /// </summary>
        private int totalCount = 0;
        
        /// <summary>
        /// Written by the PageCount setter on every assignment, even when the dependency property
        /// already holds the same value.
        /// </summary>
        private int maxLoadedPages = 0;
        
        /// <summary>
        /// Column descriptors. The list is null until BuildColumns runs, and OrderedNodes triggers
        /// that run lazily on first read.
        /// </summary>
        private List<FileNode> nodes = null;
        
        /// <summary>
        /// When set, FlatNodes, GroupLevel and both provider properties use this node in place of
        /// the highest-weight column.
        /// </summary>
        private FileNode rootNode = null;
        
        public UnzipHandler Source5 = null;
        
        /// <summary>
        /// Replaced by an empty array on the first read of Actions.
        /// </summary>
        private FilterCriterion[] columns = null;
        
        /// <summary>
        /// Backs CurrentRecords. When it is null, PolicyDataSource falls back to
        /// FileSystemSyncView.DataContext.FileItems.
        /// </summary>
        private IEnumerable<Data.FileSystemVShellDB.FileItem2> standardItems = null;
        
        /// <summary>
        /// Backs CurrentEntities. When it is null, DataSource falls back to the default context's
        /// FolderItems.
        /// </summary>
        private IEnumerable<FolderItem2> foreignItems = null;
        
        /// <summary>
        /// Rows added while no group is current. The collection is created by the first such
        /// AddItems call and set to null by SubmitChanges.
        /// </summary>
        private ObservableCollection<FolderNode> pendingItems = null;
        
        /// <summary>
        /// Rows passed to MarkForRemoval. SubmitChanges and DiscardPending each consume it and then
        /// set it back to null.
        /// </summary>
        private ObservableCollection<FolderNode> removedItems = null;
        
        public FilterExpression currentSelection = null;
        
        /// <summary>
        /// Chooses the prefix for leaf names in FlatNodes. False uses the node's DataSource.Path,
        /// and true uses the dotted path of the compound parents seen so far.
        /// </summary>
        private bool fitsInOnePage = false;
        
        private FolderGroup currentPage = null;
        
        /// <summary>
        /// While this is false, CanGoNext is true whenever groups is non-empty and pageWindow
        /// exists, because more pages may still arrive.
        /// </summary>
        private bool endReached = false;
        
        /// <summary>
        /// Sets the display strings, creates the six handler delegates, resets FolderGroup and
        /// starts with an empty groups collection. pageWindow is left null, so no navigation is
        /// possible until it is assigned.
        /// </summary>
        public AccessSecurityViewModel() {
            Title = "Access";
            Name = "AccessSecurity " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
            Caption = "AccessSecurity";
            itemsChangedHandler = new SourceItemsChangedHandler(OnSourceItemsChanged);
            itemsChangingHandler = new SourceItemsChangingHandler(OnSourceItemsChanging);
            mixedItemsChangedHandler = new MixedItemsChangedHandler(OnMixedItemsChanged);
            pagesChangedHandler = new SourcePagesChangedHandler(OnSourcePagesChanged);
            pagesChangingHandler = new SourcePagesChangingHandler(OnSourcePagesChanging);
            refreshPagesHandler = new RefreshPagesHandler(RefreshPages);
            FolderGroup.Reset();
            groups = new ObservableCollection<FolderGroup>();
        }
        
        public int ItemsPerPage {
            get {
                return this.minRowsPerPage;
            }
            set {
                this.minRowsPerPage = value;
            }
        }
        
        public int PageWindow {
            get {
                return this.windowCapacity;
            }
            set {
                this.windowCapacity = value;
            }
        }
        
        public int PageStep {
            get {
                return this.pagesPerFetch;
            }
            set {
                this.pagesPerFetch = value;
            }
        }
        
        public string Title {
            get {
                return ((string)(GetValue(TitleProperty)));
            }
            set {
                SetValue(TitleProperty, value);
            }
        }
        
        public string Name {
            get {
                return ((string)(GetValue(NameProperty)));
            }
            set {
                SetValue(NameProperty, value);
            }
        }
        
        public string Caption {
            get {
                // DependencyObject values may only be read on their owning thread. A caller on
                // another thread therefore runs the getter synchronously on the dispatcher through
                // Invoke, and the owning thread reads the value directly.
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => GetValue(CaptionProperty));
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(getter, new object[] { null })));
                }
                return ((string)(getter(null)));
            }
            set {
                SetValue(CaptionProperty, value);
            }
        }
        
        public List<System.WeakReference> Listeners {
            get {
                return this.listeners;
            }
            set {
            }
        }
        
        public int TotalRows {
            get {
                return this.totalCount;
            }
        }
        
        public int PageCount {
            get {
                // Uses the same dispatcher marshalling as Caption, and the int is unboxed from the
                // property value on the dispatcher thread.
                DispatcherOperationCallback getter = new DispatcherOperationCallback(v => ((int)(GetValue(PageCountProperty))));
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((int)(this.Dispatcher.Invoke(getter, new object[] { null })));
                }
                return ((int)(getter(null)));
            }
            set {
                // The dependency property is written only when the value changes, which avoids a
                // redundant property change. maxLoadedPages is updated in either case.
                if ((this.PageCount != value)) {
                    SetValue(PageCountProperty, value);
                }
                maxLoadedPages = value;
            }
        }
        
        public bool IsAscending {
            get {
                return ((bool)(GetValue(IsAscendingProperty)));
            }
            set {
            }
        }
        
        public ObservableCollection<FolderGroup> Groups {
            get {
                return this.groups;
            }
            set {
                this.groups = value;
            }
        }
        
        public ObservableCollection<FolderGroup> SubGroups {
            get {
                return this.pageWindow;
            }
            set {
                this.pageWindow = value;
            }
        }
        
        public bool CanGoPrevious {
            get {
                // No earlier page exists when nothing is loaded, or when the end was reached and
                // fewer groups than the window capacity were loaded, or while the window holds no
                // page. Otherwise the first windowed page's Index decides.
                if ((((this.groups == null) 
                            || (this.groups.Count == 0)) 
                            || ((this.pageWindow == null) 
                            || (this.pageWindow.Count == 0)) 
                            || ((this.endReached == true) 
                            && (this.groups.Count < this.windowCapacity)))) {
                    return false;
                }
                // Example: a window holding pages with Index 2, 3 and 4 gives true, and a window
                // starting at Index 0 gives false.
                return (this.pageWindow[0].Index > 0);
            }
        }
        
        public bool CanGoNext {
            get {
                // Once the end is reached, this is true only if the window is non-empty and its
                // last page is not the last loaded group. Example: with 5 groups, a window ending
                // at Index 3 gives true and one ending at Index 4 gives false.
                return ((this.groups != null) 
                            && ((this.groups.Count != 0) 
                            && ((this.pageWindow != null) 
                            && ((this.endReached == false) 
                            || ((this.pageWindow.Count != 0) 
                            && (this.pageWindow[(this.pageWindow.Count - 1)].Index != (this.groups.Count - 1)))))));
            }
        }
        
        public IOrderedEnumerable<FileNode> OrderedNodes {
            get {
                // The first read builds the columns without the summary column. The sort is
                // descending by Weight, so higher weights come first, and because it is deferred
                // it is re-evaluated on each enumeration.
                if ((this.nodes == null)) {
                    this.BuildColumns(false);
                }
                return this.nodes.OrderByDescending<FileNode, long>((FileNode d) => d.Weight);
            }
        }
        
        public FileNode RootNode {
            get {
                return this.rootNode;
            }
            set {
                this.rootNode = value;
            }
        }
        
        public FileNode[] FlatNodes {
            get {
                // With no root node the result is an empty array, not null.
                if ((this.rootNode == null)) {
                    return new FileNode[0];
                }
                // resultNodes collects the display rows. openNodes holds a compound row that is
                // still being built, so it can be withdrawn if a group marker arrives before a
                // leaf completes it. parentPath accumulates compound names, each followed by a
                // dot.
                List<FileNode> resultNodes = new List<FileNode>();
                List<FileNode> openNodes = new List<FileNode>();
                FileNode current = null;
                string parentPath = "";
                foreach (FileNode node in this.rootNode.PathNodes) {
                    // A GroupMarker target starts a new section. Any unfinished compound row is
                    // removed, an empty-named separator row is added and becomes current, and the
                    // accumulated path is reset. The next compound node therefore renames or
                    // extends that separator instead of adding a row.
                    if ((node.Target is GroupMarker)) {
                        current = new FileNode();
                        current.DisplayName = "";
                        foreach (FileNode item in openNodes) {
                            resultNodes.Remove(item);
                        }
                        openNodes.Clear();
                        resultNodes.Add(current);
                        parentPath = "";
                        continue;
                    }
                    // A plain node, one that is not compound and whose parent is not compound,
                    // becomes its own row and closes any open chain. Example: with fitsInOnePage
                    // true and parentPath "Owner.", the node "Name" becomes "Owner.Name".
                    if (((node.IsCompound == false) && ((node.Parent == null) || (node.Parent.IsCompound == false)))) {
                        FileNode item = new FileNode();
                        if ((this.fitsInOnePage == false)) {
                            item.DisplayName = (node.DataSource.Path + node.DisplayName);
                        }
                        else {
                            item.DisplayName = (parentPath + node.DisplayName);
                        }
                        item.Span = node.Span;
                        resultNodes.Add(item);
                        current = null;
                        openNodes.Clear();
                    }
                    else {
                        // Compound nodes and their children merge into one row. The first node
                        // starts the row. Later nodes replace its name when the target sits
                        // directly under a group marker, and otherwise append "." plus their name.
                        // Example: "Owner" followed by "Name" gives "Owner.Name". The row takes
                        // the Span of the latest node merged into it.
                        if ((current == null)) {
                            current = new FileNode();
                            current.DisplayName = node.DisplayName;
                            resultNodes.Add(current);
                            openNodes.Add(current);
                        }
                        else {
                            if ((node.Target.Parent is GroupMarker)) {
                                current.DisplayName = node.DisplayName;
                            }
                            else {
                                current.DisplayName = (current.DisplayName + ("." + node.DisplayName));
                            }
                        }
                        current.Span = node.Span;
                        // A non-compound child completes the chain, so the row can no longer be
                        // withdrawn by a group marker. A compound node instead extends parentPath
                        // for the leaves that follow.
                        if ((node.IsCompound == false)) {
                            openNodes.Clear();
                        }
                        else {
                            parentPath = (parentPath + (node.DisplayName + "."));
                        }
                    }
                }
                // Second pass: each dotted name is rebuilt through MemberAccessFmt from the last
                // segment outward. Example: "A.B.C" first formats (B, C) and then formats (A, that
                // result).
                int itCounter = 0;
                for (; (itCounter < resultNodes.Count); itCounter = (itCounter + 1)) {
                    FileNode item = resultNodes[itCounter];
                    string[] splits = item.DisplayName.Split(new char[] {
                                '.'});
                    if ((splits.Length > 0)) {
                        string name = splits[(splits.Length - 1)];
                        int count = 0;
                        for (; (count < (splits.Length - 1)); count = (count + 1)) {
                            name = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, splits[((splits.Length - 2) 
                                            - count)], name);
                        }
                        item.DisplayName = name;
                    }
                    // Only the final row gets IsLast.
                    if ((itCounter == (resultNodes.Count - 1))) {
                        item.IsLast = true;
                    }
                }
                return resultNodes.ToArray();
            }
        }
        
        public int GroupLevel {
            get {
                // Returns 0 when there is no root node, and otherwise the root node's Index.
                if ((this.rootNode == null)) {
                    return 0;
                }
                return this.rootNode.Index;
            }
        }
        
        public AccessSecurityViewModel.DataProvider<FolderItem2> DataSource {
            get {
                // The provider comes from the root node, or else from the highest-weight column,
                // building the columns if needed. Its DataSource must be a FolderItem2 provider,
                // because the cast result is used directly.
                AccessSecurityViewModel.DataProvider<FolderItem2> provider = ((this.rootNode != null) 
                            ? (this.rootNode.DataSource as AccessSecurityViewModel.DataProvider<FolderItem2>) 
                            : (this.OrderedNodes.First().DataSource as AccessSecurityViewModel.DataProvider<FolderItem2>));
                // Every read reassigns Source on the shared provider instance. It uses
                // CurrentEntities when set, and otherwise the default context's FolderItems, so
                // each read also refreshes that provider.
                if ((this.CurrentEntities != null)) {
                    provider.Source = this.CurrentEntities;
                }
                else {
                    provider.Source = FileSystemVShellDataContext.Default.FolderItems;
                }
                return provider;
            }
        }
        
        public AccessSecurityViewModel.DataProvider<Data.FileSystemVShellDB.FileItem2> PolicyDataSource {
            get {
                AccessSecurityViewModel.DataProvider<Data.FileSystemVShellDB.FileItem2> provider = ((this.rootNode != null) 
                            ? (this.rootNode.DataSource as AccessSecurityViewModel.DataProvider<Data.FileSystemVShellDB.FileItem2>) 
                            : (this.OrderedNodes.First().DataSource as AccessSecurityViewModel.DataProvider<Data.FileSystemVShellDB.FileItem2>));
                // Follows the same rule for the other item type: CurrentRecords when set,
                // otherwise FileSystemSyncView.DataContext.FileItems.
                if ((this.CurrentRecords != null)) {
                    provider.Source = this.CurrentRecords;
                }
                else {
                    provider.Source = FileSystemSyncView.DataContext.FileItems;
                }
                return provider;
            }
        }
        
        public void BuildColumns(bool includeSummary = false) {
            // FileSystemSyncView.IsInitialized picks the item type: FolderItem2 columns when it is
            // true, Data.FileSystemVShellDB.FileItem2 columns when it is false. The same flag picks DataSource or
            // PolicyDataSource everywhere else. The last constructor argument is the column's
            // Weight, so the ID column (4) sorts after the others. The Data.FileSystemVShellDB.FileItem2 branch never adds
            // the group, role, scope, right or summary columns, so includeSummary has no effect
            // there.
            nodes = new List<FileNode>();
            // defaultNodes holds only the NoneSource placeholder. It never enters nodes itself and
            // serves as the input array for the group, role, scope, right and summary sources.
            List<FileNode> defaultNodes = new List<FileNode>();
            FileNode node;
            if (FileSystemSyncView.IsInitialized) {
                node = new FileNode(new AccessSecurityViewModel.NoneSource<FolderItem2>(new string[0]), new AccessSecurityViewModel.DefaultColumn<FolderItem2>(false, false, false), 0);
                defaultNodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessIdSource<FolderItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessIdVisual<FolderItem2>(false, false, false), 4);
                nodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessNameSource<FolderItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessNameVisual<FolderItem2>(false, false, false), 5, true);
                nodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessLevelSource<FolderItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessLevelVisual<FolderItem2>(false, false, false), 6);
                nodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessOwnerSource<FolderItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessOwnerVisual<FolderItem2>(true, false, false), 8);
                nodes.Add(node);
                nodes.Add(new FileNode(new AccessSecurityViewModel.AccessGroupSource<FolderItem2>(defaultNodes.ToArray()), new AccessSecurityViewModel.AccessGroupVisual<FolderItem2>(true, false, false), 10));
                nodes.Add(new FileNode(new AccessSecurityViewModel.AccessRoleSource<FolderItem2>(defaultNodes.ToArray()), new AccessSecurityViewModel.AccessRoleVisual<FolderItem2>(true, false, false), 11));
                nodes.Add(new FileNode(new AccessSecurityViewModel.AccessScopeSource<FolderItem2>(defaultNodes.ToArray()), new AccessSecurityViewModel.AccessScopeVisual<FolderItem2>(true, false, false), 12));
                nodes.Add(new FileNode(new AccessSecurityViewModel.AccessRightSource<FolderItem2>(defaultNodes.ToArray()), new AccessSecurityViewModel.AccessRightVisual<FolderItem2>(false, false, false), 13));
                if (includeSummary) {
                    nodes.Add(new FileNode(new AccessSecurityViewModel.AccessSummarySource(defaultNodes.ToArray()), new AccessSecurityViewModel.AccessSummaryVisual<FolderItem2>(), 14));
                }
            }
            else {
                node = new FileNode(new AccessSecurityViewModel.NoneSource<Data.FileSystemVShellDB.FileItem2>(new string[0]), new AccessSecurityViewModel.DefaultColumn<Data.FileSystemVShellDB.FileItem2>(false, false, false), 0);
                defaultNodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessIdSource<Data.FileSystemVShellDB.FileItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessIdVisual<Data.FileSystemVShellDB.FileItem2>(false, false, false), 4);
                nodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessNameSource<Data.FileSystemVShellDB.FileItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessNameVisual<Data.FileSystemVShellDB.FileItem2>(false, false, false), 5, true);
                nodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessLevelSource<Data.FileSystemVShellDB.FileItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessLevelVisual<Data.FileSystemVShellDB.FileItem2>(false, false, false), 6);
                nodes.Add(node);
                node = new FileNode(new AccessSecurityViewModel.AccessOwnerSource<Data.FileSystemVShellDB.FileItem2>(new string[] {
                                    "AccessID"}), new AccessSecurityViewModel.AccessOwnerVisual<Data.FileSystemVShellDB.FileItem2>(true, false, false), 8);
                nodes.Add(node);
            }
        }
        
        public bool IsReadOnly {
            get {
                return false;
            }
        }
        
        public FilterCriterion[] Actions {
            get {
                // The array is created once and that same instance is returned afterwards, so
                // callers never receive null.
                if ((this.columns == null)) {
                    this.columns = new FilterCriterion[0];
                }
                return this.columns;
            }
        }
        
        public System.Action RefreshRequested {
            get => refreshAction;
            set => refreshAction = value;
        }
        
        private void ParseFilter() {
            string text = "";
            if ((string.IsNullOrWhiteSpace(text) == false)) {
                // Trailing spaces and ampersands are trimmed, so a dangling conjunction does not
                // leave an incomplete token.
                text = text.TrimEnd(" &".ToCharArray());
                AccessFilter p = new AccessFilter();
                FilterExpression c = p;
                List<QueryToken> matches = new List<QueryToken>();
                List<QueryToken> matchOut = null;
                QueryToken args = new RootToken();
                int currentPos = 0;
                int matchCounts = 0;
                // Leading whitespace is skipped first. matchCounts reports how many characters
                // were consumed, and that count advances currentPos.
                QueryParser.SkipWhitespace(0, text, null, true, ref matchCounts);
                currentPos = (currentPos + matchCounts);
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                bool stopProcessing = false;
                int whileLoopCount;
                // Each step asks the current expression to parse at currentPos. On success the
                // tokens are kept, the position moves to the last token's Offset plus the matched
                // length, and the first token's Successor parses next. Any failure ends the loop
                // and discards the filter by setting p to null.
                while (((currentPos < text.Length) 
                            && ((stopProcessing == false) 
                            && (c != null)))) {
                    if (c.ParseToken(currentPos, text, args, out matchCounts, out matchOut, out whileLoopCount) == true) {
                        matches.AddRange(matchOut);
                        currentPos = (matchOut[(matchOut.Count - 1)].Offset + matchCounts);
                        c = (stopProcessing ? null : matchOut[0].Successor);
                        continue;
                    }
                    stopProcessing = true;
                    p = null;
                }
                // The filter is adopted only when no step failed, c is p itself and p is active.
                // Before the old filter is replaced, its cached results are removed from whichever
                // provider is selected.
                if (((p != null) 
                            && ((c == p) 
                            && p.IsActive))) {
                    if ((CurrentFilter != null)) {
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            PolicyDataSource.RemoveCachedFilter(CurrentFilter);
                        }
                        else {
                            DataSource.RemoveCachedFilter(CurrentFilter);
                        }
                    }
                    CurrentFilter = p;
                }
            }
            else {
                CurrentFilter = null;
            }
            // The refresh callback runs in both branches, even when the filter was not replaced.
            if ((this.RefreshRequested != null)) {
                this.RefreshRequested();
            }
        }
        
        /// <summary>
        /// Clears the current filter and raises RefreshRequested. Unlike ParseFilter, it does not
        /// remove the old filter from the provider cache.
        /// </summary>
        public void ResetCurrent() {
            FilterCriterion.SuppressNotifications = true;
            FilterCriterion.SuppressNotifications = false;
            CurrentFilter = null;
            if ((this.RefreshRequested != null)) {
                this.RefreshRequested();
            }
        }
        
        /// <summary>
        /// Attaches the six cached delegates to the data context's events, which are reached
        /// through the type name. Subscribing twice makes each handler run twice per event, so
        /// calls must pair one to one with UnsubscribeContextEvents.
        /// </summary>
        public void SubscribeContextEvents() {
            FileSystemVShellDataContext.ItemsChanged += this.itemsChangedHandler;
            FileSystemVShellDataContext.ItemsChanging += this.itemsChangingHandler;
            FileSystemVShellDataContext.MixedItemsChanged += this.mixedItemsChangedHandler;
            FileSystemVShellDataContext.PagesChanged += this.pagesChangedHandler;
            FileSystemVShellDataContext.PagesChanging += this.pagesChangingHandler;
            FileSystemVShellDataContext.PagesRefresh += this.refreshPagesHandler;
        }
        
        /// <summary>
        /// Detaches the same delegate instances. Each call removes one subscription, matching one
        /// earlier SubscribeContextEvents call.
        /// </summary>
        public void UnsubscribeContextEvents() {
            FileSystemVShellDataContext.ItemsChanged -= this.itemsChangedHandler;
            FileSystemVShellDataContext.ItemsChanging -= this.itemsChangingHandler;
            FileSystemVShellDataContext.MixedItemsChanged -= this.mixedItemsChangedHandler;
            FileSystemVShellDataContext.PagesChanged -= this.pagesChangedHandler;
            FileSystemVShellDataContext.PagesChanging -= this.pagesChangingHandler;
            FileSystemVShellDataContext.PagesRefresh -= this.refreshPagesHandler;
        }
        
        /// <summary>
        /// Gets or sets the current data source.
        /// </summary>
        public IEnumerable<Data.FileSystemVShellDB.FileItem2> CurrentRecords {
            get {
                return this.standardItems;
            }
            set {
                this.standardItems = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the current data source.
        /// </summary>
        public IEnumerable<FolderItem2> CurrentEntities {
            get {
                return this.foreignItems;
            }
            set {
                this.foreignItems = value;
            }
        }
        
        /// <summary>
        /// Always copies the row's values into its entity. A row that is not yet allowed is also
        /// queued for insert on the selected provider and marked allowed and compact, so a later
        /// submit does not insert it again.
        /// </summary>
        private void QueueInsert(FolderNode item) {
            item.SaveToEntity();
            if ((item.IsAllowed == false)) {
                if ((FileSystemSyncView.IsInitialized == false)) {
                    this.PolicyDataSource.InsertOnSubmit((item.Entity as Data.FileSystemVShellDB.FileItem2));
                }
                else {
                    this.DataSource.InsertOnSubmit((item.Entity as FolderItem2));
                }
                item.IsAllowed = true;
                item.Kind = ContentMode.Compact;
            }
        }
        
        public void SubmitChanges(bool lightweightMode) {
            // Returns without changing anything when the selected provider cannot be modified. In
            // that case the staged lists and flags are kept.
            if ((((FileSystemSyncView.IsInitialized == true) 
                        && (this.DataSource.CanModify == false)) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && (this.PolicyDataSource.CanModify == false)))) {
                return;
            }
            // Queues each page's Changes first and then pendingItems. The Changes lists are not
            // cleared here, but rows that were already allowed only have their entity refreshed on
            // later submits.
            foreach (FolderGroup page in this.groups) {
                if (((page.Changes == null) 
                            || (page.Changes.Count == 0))) {
                    continue;
                }
                foreach (FolderNode change in page.Changes) {
                    this.QueueInsert(change);
                }
            }
            if ((this.pendingItems != null)) {
                foreach (FolderNode item in this.pendingItems) {
                    this.QueueInsert(item);
                }
            }
            this.pendingItems = null;
            if ((this.removedItems != null)) {
                // Queues a delete only for allowed rows. A removed row that was never inserted is
                // just dropped with the list. The list has no duplicate check, so a row listed
                // twice is queued twice.
                foreach (FolderNode removed in this.removedItems) {
                    FolderNode item = removed;
                    if ((item.IsAllowed == true)) {
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            this.PolicyDataSource.DeleteOnSubmit8((item.Entity as Data.FileSystemVShellDB.FileItem2));
                        }
                        else {
                            this.DataSource.DeleteOnSubmit8((item.Entity as FolderItem2));
                        }
                    }
                }
                this.removedItems = null;
            }
            // Setting these static flags marks the staged work as handed to the provider, for
            // every user of those types.
            FileSystemSyncView.ChangesSaved = true;
            FolderNode.AnyChangePending = false;
        }
        
        /// <summary>
        /// Empties pendingItems but keeps the collection, whereas SubmitChanges sets it to null.
        /// </summary>
        public void ClearPending() {
            if ((this.pendingItems != null)) {
                this.pendingItems.Clear();
            }
        }
        
        public void RemoveSubmitted() {
            if ((this.pendingItems != null)) {
                this.pendingItems.Clear();
            }
            // Removes from every page each row that is allowed and not deleted, and marks it
            // deleted. The rows are first copied to an array, because removing from an
            // ObservableCollection while enumerating it throws.
            foreach (FolderGroup page in this.groups) {
                FolderNode[] submittedRows = System.Linq.Enumerable.ToArray<FolderNode>(System.Linq.Enumerable.Where<FolderNode>(page.Items, (FolderNode i) => ((i.IsDeleted == false) 
                                && (i.IsAllowed == true))));
                foreach (FolderNode item in submittedRows) {
                    item.IsDeleted = true;
                    page.Items.Remove(item);
                }
            }
        }
        
        public void DiscardPending(bool lightweightMode) {
            // Uses the same guard as SubmitChanges: nothing is discarded when the selected
            // provider cannot be modified.
            if ((((FileSystemSyncView.IsInitialized == true) 
                        && (this.DataSource.CanModify == false)) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && (this.PolicyDataSource.CanModify == false)))) {
                return;
            }
            // Rows marked for removal are restored by clearing IsDeleted, and the removal list is
            // dropped.
            if ((this.removedItems != null)) {
                foreach (FolderNode item in this.removedItems) {
                    item.IsDeleted = false;
                }
                this.removedItems = null;
            }
            FolderNode[] cleanedRows;
            // From pendingItems and from each page's Changes, only rows that were never allowed
            // are removed, so rows already inserted stay. Each list is copied to an array first so
            // it can be modified safely during the loop.
            if ((this.pendingItems != null)) {
                cleanedRows = System.Linq.Enumerable.ToArray<FolderNode>(System.Linq.Enumerable.Where<FolderNode>(this.pendingItems, (FolderNode i) => (i.IsAllowed == false)));
                foreach (FolderNode item in cleanedRows) {
                    this.pendingItems.Remove(item);
                }
            }
            foreach (FolderGroup page in this.groups) {
                if (((page.Changes == null) 
                            || (page.Changes.Count == 0))) {
                    continue;
                }
                cleanedRows = System.Linq.Enumerable.ToArray<FolderNode>(System.Linq.Enumerable.Where<FolderNode>(page.Changes, (FolderNode i) => (i.IsAllowed == false)));
                foreach (FolderNode item in cleanedRows) {
                    page.Changes.Remove(item);
                }
            }
            FolderNode.AnyChangePending = false;
        }
        
        public bool HasPendingChanges {
            get {
                // Returns true when pendingItems or any page's Changes is non-empty. Staged
                // removals are not counted here; HasRemovals reports them.
                if (((this.pendingItems != null) 
                            && (this.pendingItems.Count > 0))) {
                    return true;
                }
                foreach (FolderGroup page in this.groups) {
                    if (((page.Changes == null) 
                                || (page.Changes.Count == 0))) {
                        continue;
                    }
                    return true;
                }
                return false;
            }
        }
        
        public FolderNode[] GetAllItems() {
            List<FolderNode> retVal = new List<FolderNode>();
            // A row that is in both a page's Changes and pendingItems appears once, from the
            // pendingItems pass. Example: pendingItems {A} and Changes {A, B} give B then A.
            foreach (FolderGroup page in this.groups) {
                if ((page.Changes == null)) {
                    continue;
                }
                foreach (FolderNode item in page.Changes) {
                    if (((this.pendingItems == null) 
                                || (this.pendingItems.Contains(item) == false))) {
                        retVal.Add(item);
                    }
                }
            }
            if ((this.pendingItems != null)) {
                foreach (FolderNode item in this.pendingItems) {
                    retVal.Add(item);
                }
            }
            return retVal.ToArray();
        }
        
        public void AddItems(FolderNode[] items) {
            FolderNode old;
            // With no current group, rows go to pendingItems. Otherwise they go to the current
            // group's Items, which is created when null. A live row is added only if no row with
            // the same Name is already in the target list, and it gets the selected provider as
            // ContextReference.
            if ((this.CurrentGroup == null)) {
                foreach (FolderNode newValue in items) {
                    if ((this.pendingItems == null)) {
                        this.pendingItems = new ObservableCollection<FolderNode>();
                    }
                    if ((newValue.IsDeleted == false)) {
                        ObservableCollection<FolderNode> currentPageList = this.pendingItems;
                        // The duplicate check scans the whole list for each incoming row, so
                        // adding n rows to m existing rows costs on the order of n times (m + n)
                        // comparisons.
                        if ((System.Linq.Enumerable.Count<FolderNode>(System.Linq.Enumerable.Where<FolderNode>(currentPageList, i => (i.Name == newValue.Name))) == 0)) {
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                newValue.ContextReference = this.PolicyDataSource;
                            }
                            else {
                                newValue.ContextReference = this.DataSource;
                            }
                            this.pendingItems.Add(newValue);
                        }
                    }
                    else {
                        // Deleted rows are cached under Name.ToString(). A repeated name only
                        // replaces the cached row's Entity, and a deleted row is not added to
                        // pendingItems.
                        if ((filterCache.TryGetValue(newValue.Name.ToString(), out old) == false)) {
                            filterCache.Add(newValue.Name.ToString(), newValue);
                        }
                        else {
                            old.Entity = newValue.Entity;
                        }
                    }
                }
            }
            else {
                foreach (FolderNode newValue in items) {
                    if ((this.CurrentGroup.Items == null)) {
                        this.CurrentGroup.Items = new ObservableCollection<FolderNode>();
                    }
                    if ((newValue.IsDeleted == false)) {
                        ObservableCollection<FolderNode> currentPageList = this.CurrentGroup.Items;
                        if ((System.Linq.Enumerable.Count<FolderNode>(System.Linq.Enumerable.Where<FolderNode>(currentPageList, i => (i.Name == newValue.Name))) == 0)) {
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                newValue.ContextReference = this.PolicyDataSource;
                            }
                            else {
                                newValue.ContextReference = this.DataSource;
                            }
                            this.CurrentGroup.Items.Add(newValue);
                        }
                    }
                    else {
                        // In the group branch, a deleted row that is newly cached is also added to
                        // the group's Items, unlike in the pending branch.
                        if ((filterCache.TryGetValue(newValue.Name.ToString(), out old) == false)) {
                            filterCache.Add(newValue.Name.ToString(), newValue);
                            this.CurrentGroup.Items.Add(newValue);
                        }
                        else {
                            old.Entity = newValue.Entity;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Updates the cached rows from the given added, deleted or changed rows and notifies the live views.
        /// </summary>
        public void UpdateItems(FolderNode[] items) {
            // Each row is cached under its entity's Key string, overwriting any earlier entry for
            // that key, and is bound to the selected provider.
            foreach (FolderNode item in items) {
                DataRecord8 key = item.Entity;
                if ((filterCache.ContainsKey(key.Key.ToString()) == true)) {
                    filterCache[key.Key.ToString()] = item;
                }
                else {
                    filterCache.Add(key.Key.ToString(), item);
                }
                if ((FileSystemSyncView.IsInitialized == false)) {
                    item.ContextReference = this.PolicyDataSource;
                }
                else {
                    item.ContextReference = this.DataSource;
                }
                // Entity must be a RecordBase for these casts. Only Added, Deleted or Modified
                // rows are forwarded to listeners.
                bool insChg = ((RecordBase)(item.Entity)).ChangeType 
                            == ChangeKind.Added;
                bool delChg = ((RecordBase)(item.Entity)).ChangeType 
                            == ChangeKind.Deleted;
                bool updChg = ((RecordBase)(item.Entity)).ChangeType 
                            == ChangeKind.Modified;
                if (((insChg 
                            || (delChg || updChg)) 
                            == true)) {
                    // Dead references are skipped but not removed, so the list keeps them. For
                    // each live PageHost, inserts and deletes go to its live ActivePage through
                    // ApplyChange, and modifications go to UpdateItem.
                    foreach (System.WeakReference aliveObj in this.Listeners) {
                        if (((aliveObj.IsAlive == false) 
                                    || (aliveObj.Target == null))) {
                            continue;
                        }
                        PageHost t = aliveObj.Target as PageHost;
                        if (((t != null) 
                                    && (t.IsLive == true))) {
                            if (((insChg == true) 
                                        || (delChg == true))) {
                                if (((t.ActivePage != null) 
                                            && (t.ActivePage.IsLive == true))) {
                                    t.ActivePage.ApplyChange(item, insChg, delChg);
                                }
                            }
                            else {
                                t.UpdateItem(item);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Determines if there are removed rows waiting to be applied to the DataContext.
        /// </summary>
        public bool HasRemovals {
            get {
                return ((this.removedItems != null) 
                            && (this.removedItems.Count > 0));
            }
        }
        
        /// <summary>
        /// Always appends the row to removedItems but sets IsDeleted only for allowed rows. A row
        /// that was never inserted is therefore just dropped by SubmitChanges.
        /// </summary>
        public void MarkForRemoval(FolderNode item) {
            if (item.IsAllowed) {
                item.IsDeleted = true;
            }
            if ((this.removedItems == null)) {
                this.removedItems = new ObservableCollection<FolderNode>();
            }
            this.removedItems.Add(item);
        }
        
        /// <summary>
        /// The explicit IPagedDocument members forward one to one to the public members, so their
        /// behaviour is that of the target member, whatever the interface name suggests.
        /// </summary>
        List<System.WeakReference> IPagedDocument.Observers {
            get {
                return Listeners;
            }
            set {
                Listeners = value;
            }
        }
        
        int IPagedDocument.CurrentPageIndex {
            get {
                return ItemsPerPage;
            }
            set {
                ItemsPerPage = value;
            }
        }
        
        int IPagedDocument.ItemCount {
            get {
                return TotalRows;
            }
        }
        
        bool IPagedDocument.CanUndo {
            get {
                return CanGoNext;
            }
        }
        
        bool IPagedDocument.CanRedo {
            get {
                return CanGoPrevious;
            }
        }
        
        FileNode IPagedDocument.CurrentItem {
            get {
                return RootNode;
            }
            set {
                RootNode = value;
            }
        }
        
        IOrderedEnumerable<FileNode> IPagedDocument.SortedItems {
            get {
                return OrderedNodes;
            }
        }
        
        bool IPagedDocument.IsDirty {
            get {
                return IsReadOnly;
            }
        }
        
        FilterCriterion[] IPagedDocument.Slots {
            get {
                return Actions;
            }
        }
        
        FilterExpression IPagedDocument.Mode {
            get {
                return CurrentFilter;
            }
            set {
                CurrentFilter = value;
            }
        }
        
        string IPagedDocument.GetKeyFor(FilterExpression filter) {
            return SelectAndGetText(filter);
        }
        
        System.Action IPagedDocument.Changed {
            get {
                return RefreshRequested;
            }
            set {
                RefreshRequested = value;
            }
        }
        
        FileNode IPagedDocument.FindItem(string key) {
            return GetPageByKey(key);
        }
        
        void IPagedDocument.Reload() {
            RefreshPages();
        }
        
        void IPagedDocument.AddPage(IPageSource page) {
            LoadPageItems(page);
        }
        
        void IPagedDocument.Flush() {
            ResetCurrent();
        }
        
        IDocumentEntity[] IPagedDocument.GetDocuments() {
            return GetLoadedItems();
        }
        
        IPageSource[] IPagedDocument.GetAllPages() {
            return GetPages();
        }
        
        IPageSource IPagedDocument.LastPage {
            get {
                return ActivePage;
            }
        }
        
        void IPagedDocument.LoadRecords(RecordBase[] records) {
            ApplyItems(records);
        }
        
        void IPagedDocument.SetAutoSave(bool enabled) {
            Reset(enabled);
        }
    }
}
