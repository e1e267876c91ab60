/*
 * Static hub of the shell: loads the data layer's root sets, builds the disk, virtual-folder and
 * category lists the views bind to, resolves stored and typed paths to tree nodes, and answers
 * data-layer callbacks installed by the static constructor. Load reads the root sets in a fixed
 * order, pumping the UI dispatcher between steps. Once every disk reports, the root node,
 * categories and plugins load, and RebuildDisplayItems appends domain virtual folders and raises
 * LoadCompleted. Paths flow from ParseComplexPath into ResolvePath or ResolveRelativePath, then
 * ResolveSegment and MatchSegment recurse segment by segment. Callbacks that touch the UI re-enter
 * themselves on UIDispatcher, and static lists and flags hold the shared state.
 */
namespace GarreLix.FileSystem.VShell
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Threading;
    using System.IO;
    using GarreLix.FileSystem.VShell.Models;
    using GarreLix.FileSystem.VShell.Dialogs;
    using GarreLix.FileSystem.VShell.Controls;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Controls;
    using UC = GarreLix.FileSystem.VShell.Controls;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using System.Windows.Controls.Primitives;
    using GarreLix.FileSystem.VShell.PInvokes;
    using GarreLix.FileSystem.VShell.Plugins;
    using System.Security.Principal;
    using System.DirectoryServices.AccountManagement;
    using System.Reflection;
    using System.Diagnostics;
    using GarreLix.FileSystem.VShell.DataProviders;
    using GarreLix.FileSystem.VShell.Indexing;
    using GarreLix.FileSystem.VShell.Properties;
    using GarreLix.FileSystem.VShell.Models.Interfaces;
    // Records this file names as another generation does (the lines name them by these aliases): the
    // record the data providers' delegates hand over under each name (010's VShellDelegates.cs).
    using ComplexPath = GarreLix.FileSystem.Data.FileSystemVShellDB.DataItem;
    using SecurityItemRef = GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityDomain;
    using SecurityDomainRef = GarreLix.FileSystem.Data.FileSystemVShellDB.DomainRecord;
    using AccountDomainRef = GarreLix.FileSystem.Data.FileSystemVShellDB.AccountRecord;
    using SecurityStoreRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage;
    using VolumeEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.DriveEntry;
    // The file record this file reads a node's record as is the shell model's (Models.FileNode, as VShellNode reads it).
    // A node's data record, which this file's generation calls Record, is the node's Item (VShellNode's Record is
    // now its plug-in record, FileSysNodeRecord): the lines read it as Item; a store folder's settings (ShellSettings)
    // are the node's Settings, as ShellItemViewModel reads them.
    using FileNode = GarreLix.FileSystem.VShell.Models.FileNode;

    public partial class VirtualShellManager : FileSystemContextBase
    {
        private static string initialDirectory;
        public static string InitialDirectory
        {
            get { return Settings.Default.InitialDirectory; }
            set
            {
                // The new value is written only when this private field differs from the stored
                // setting and Directory.Exists finds the folder. A missing folder leaves the
                // setting unchanged without any error, and the getter keeps reading
                // Settings.Default.
                if (initialDirectory != Settings.Default.InitialDirectory)
                {
                    if (Directory.Exists(value))
                        Settings.Default.InitialDirectory = value;
                }
            }
        }
        public static bool IsInitialized;
        private static string batchFolder;
        public static string BatchFolder
        {
            get
            {
                // Built lazily on first read from the application base directory plus the
                // Extensions\Batch subfolder; TrimEnd with no arguments strips trailing whitespace
                // only. A value that is set replaces it and is returned from then on.
                if (batchFolder == null)
                    batchFolder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd() + "\\Extensions\\Batch";
                return batchFolder;
            }

            set
            {
                if (value != batchFolder)
                {
                    batchFolder = value;
                }
            }
        }

        public static bool CanUseExtendedShell
        {
            get
            {
                // A major version above 5 means Windows Vista or later. RootData goes through
                // RootNode, so this getter needs Load to have filled RootFolder before it is read.
                return Environment.OSVersion.Version.Major > 5 && RootData.SupportsExtendedShell && !RootData.IsRestricted;
            }
        }

        public static int DefaultPageSize = 25;
        private static string shellTitle;
        public static bool ShellTitleFormatted;
        public static string ShellTitle
        {
            get { return shellTitle; }
            set
            {
                // Parse installs the parsed expression on the title context and reports through
                // ShellTitleFormatted whether the text held an expression. When it did, the stored
                // title is the value placed into a resource format string; otherwise the raw value
                // is kept.
                UI.FileSystemVShellDB.TitleContext.Expression = UI.FileSystemVShellDB.ExpressionEvaluator.Parse(new TitleExpression(), value, out ShellTitleFormatted);
                if (ShellTitleFormatted)
                    shellTitle = string.Format(Properties.Resources.__204262914, value);
                else
                    shellTitle = value;
            }
        }
        private static string secondaryTitle;
        public static bool SecondaryTitleFormatted;
        public static string SecondaryTitle
        {
            get { return secondaryTitle; }
            set
            {
                // Works as ShellTitle does, but feeds the subtitle context and uses its own
                // resource format string and the SecondaryTitleFormatted flag.
                UI.FileSystemVShellDB.SubtitleContext.Expression = UI.FileSystemVShellDB.ExpressionEvaluator.Parse(new SubtitleExpression(), value, out SecondaryTitleFormatted);
                if (SecondaryTitleFormatted)
                    secondaryTitle = string.Format(Properties.Resources.__166530485, value);
                else
                    secondaryTitle = value;
            }
        }

        private static string scopeFilter;
        /// <summary>
        /// Read by Load: when empty, the categories set loads with -1 and no filter; otherwise it
        /// loads with 0 and this text as the filter.
        /// </summary>
        public static string ScopeFilter
        {
            get { return scopeFilter; }
            set { scopeFilter = value; }
        }
        private static string backupFilter;
        /// <summary>
        /// Read by Load in the same way for the disks set: empty means -1 and no filter, otherwise
        /// 0 and this text.
        /// </summary>
        public static string BackupFilter
        {
            get { return backupFilter; }
            set { backupFilter = value; }
        }

        public static string[] BookmarkPaths { get; set; }
        public static string SelectedDomain { get; set; }
        public static Dictionary<NodeKind, ObservableCollection<NodeKind>> ChildrenByKey { get; set; }
        public static Dictionary<NodeKind, Models.PermissionEntry[]> PermissionsByKey { get; set; }
        public static Dictionary<NodeKind, Models.NodeModel> ModelsByKey { get; set; }

        public static System.Windows.Window OwnerWindow;
        public static bool IsAutoLoadEnabled = true;
        /// <summary>
        /// When true, ConfirmPathAction answers yes without asking, a reloadOnly Load raises
        /// LoadCompleted at its end, and Shutdown passes false to SaveConfig.
        /// </summary>
        public static bool SuppressPrompts = false;

        public static Models.VShellNode SelectedNode = null;
        public static Models.BackupStore SelectedItem = null;
        private static Models.VShellNode rootNode;

        public static Models.VShellNode RootNode
        {
            get
            {
                if (rootNode == null)
                {
                    // The search starts from the first item of the root set, so Load must have
                    // filled RootFolder. A single step matches a Root node whose ShellRootData
                    // carries the data context's RootId. A null result is not kept, so the next
                    // read searches again.
                    Models.VShellNode root = RootFolder.Items[0] as Models.VShellNode;
                    var path = new Queue<PathQueryStep>();
                    path.Enqueue(new PathQueryStep(NodeKind.Root, n => ((n.Item as ShellRootData).RootId == DataProviders.DataContext.RootId)));
                    var loaded = false;
                    rootNode = root.FindByPath(path, ref loaded) as Models.VShellNode;
                }
                return rootNode;
            }
        }

        public static ShellRootData RootData
        {
            get
            {
                // Needs RootNode to have been found; the root node's record is read as
                // ShellRootData.
                return RootNode.Item as ShellRootData;
            }
        }

        public static IEnumerable<RootEntry> RootEntries
        {
            get
            {
                return RootData.RootEntrySet.Entries;
            }
        }

        public static IEnumerable<VolumeEntry> VolumeEntries
        {
            get
            {
                // Reads the volume list from the record of the root set's first item, taken as
                // VolumeRootData.
                return (RootFolder.Items[0].Item as VolumeRootData).Volumes.Entries;
            }
        }

        /// <summary>
        /// Cleared by ReloadRootSet and set again by RebuildDisplayItems once the domain virtual
        /// folders are listed.
        /// </summary>
        public static bool IsLoaded = false;
        public static ObservableCollection<Models.VShellNode> PinnedNodes = new ObservableCollection<Models.VShellNode>();
        public static ObservableCollection<Models.VShellNode> FavoriteNodes = new ObservableCollection<Models.VShellNode>();
        public static Models.VShellNode CurrentNode = null;
        public static Models.BackupStore CurrentListItem = null;
        /// <summary>
        /// Handed to the data layer's API as its text indexing provider during Load.
        /// </summary>
        public static TextIndexProvider TextIndexer = new TextIndexProvider();
        public static GarreLix.FileSystem.VShell.Dialogs.ShellDialog ActiveDialog { get; set; }

        private static bool isBusy = false;
        public static bool IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; }
        }

        /// <summary>
        /// These root sets are filled by Load from the data layer's API; RollbackDatabase replaces
        /// DomainFolders with a freshly loaded set.
        /// </summary>
        public static Models.DispatchedOperation SystemFolders = null;
        public static Models.DispatchedOperation RemoteFolders = null;
        public static Models.DispatchedOperation DomainFolders = null;
        public static Models.DispatchedOperation RootFolder = null;
        public static Models.DispatchedOperation UserFolders = null;
        public static Models.DispatchedOperation DiskFolders = null;
        /// <summary>
        /// Picked out by RefreshCategories from the category set by each folder's TypeKey.
        /// </summary>
        public static Models.ShellCategory SpecialFolderCategory = null;
        public static Models.ShellCategory BackupFolderCategory = null;
        public static Models.ShellCategory RemoteDomainCategory = null;
        public static Models.DispatchedOperation CategoryFolders = null;

        private static Models.ShellCategory defaultNode = null;
        public static Models.ShellCategory DefaultNode
        {
            get { return defaultNode; }
        }

        public static Models.ShellItemViewModel ActiveViewModel = null;
        public static Point DragStartPoint;
        public static Action OnLoaded;
        public static bool IsSyncing = false;
        /// <summary>
        /// Stops Load from running twice; Shutdown is what clears it.
        /// </summary>
        private static bool loadStarted = false;
        /// <summary>
        /// Keeps LoadCategories from starting a second round of domain loads while one round is
        /// still counting completions.
        /// </summary>
        private static bool categoriesLoading = false;
        /// <summary>
        /// Counts the virtual folder stores appended to DisplayItems; reset by RebuildDisplayItems
        /// and RollbackDatabase.
        /// </summary>
        public static int ItemCount = 0;

        /// <summary>
        /// Paths currently being resolved by ParseComplexPath. A second request for a path already
        /// held here returns without calling either callback, and the entry is removed when its
        /// resolution reports.
        /// </summary>
        private static Dictionary<ComplexPath, bool> pendingPaths = new Dictionary<ComplexPath, bool>();
        /// <summary>
        /// Maps a panel id to the tree view that was active last for it, which GetPanel returns.
        /// </summary>
        private static Dictionary<int, Controls.FileSystemNodeTreeView> activePanels = new Dictionary<int, Controls.FileSystemNodeTreeView>();
        /// <summary>
        /// Maps a panel id to every tree view SetActivePanel has registered for it; used to clear
        /// the selection in the other views.
        /// </summary>
        private static Dictionary<int, List<Controls.FileSystemNodeTreeView>> panelsById = new Dictionary<int, List<Controls.FileSystemNodeTreeView>>();

        /// <summary>
        /// Points the data layer's static handler slots at this class, so that security changes,
        /// logins, path prompts, process records, set reloads and rollbacks raised below the UI
        /// reach the shell. It runs before any static member of the class is first used.
        /// </summary>
        static VirtualShellManager()
        {
            ShellDataRoot.HostAssembly = Assembly.GetExecutingAssembly();
            FileSystemContextBase.SecurityDomainChanged = new SecurityDomainChangedHandler(OnSecurityDomainChanged);
            FileSystemContextBase.AuthRequest = new AuthenticationRequestHandler(HandleAuthRequest);
            FileSystemContextBase.LoadLoadAccessIdentity = new LoadAccessIdentityHandler(DataProviders.DataContext.GetCurrentAccount);
            FileSystemContextBase.ParseCompltexPath = new ComplexPathParsingHandler(ParseComplexPath);
            FileSystemContextBase.SecurityStorageFind = new ListSecurityStorageHandler(ListSecurityStores);
            FileSystemContextBase.SelectAccessAccountDomain = new SelectAccessAccountDomainHandler(SelectAccountDomain);
            FileSystemContextBase.SelectAccessSecurityDomain = new SelectAccessSecurityDomainHandler(SelectSecurityDomain);
            FileSystemContextBase.ProcessFinished = new FileProcessRecordHandler(ProcessFileRecord);
            // Records reported as started are passed to the plugin processor's Fail method.
            FileSystemContextBase.ProcessStarted = new FileProcessRecordHandler(record =>
            {
                PluginLoader.processor.Fail(record);
            });
            // The set is reloaded through the API. For the root set, the shell's root node is also
            // reset and reloaded, which continues in OnRootReloaded.
            FileSystemContextBase.ReloadRootSet = new ReloadRootSetHandler(kind =>
            {
                View.FileSystemVShellDB.API.ReloadSet((RootSetKind)kind);
                if (kind == RootSetKind.Root)
                    ReloadRootSet(true);
            });
            // Each category whose folder record has the given TypeKey is reset, and the force flag
            // is passed on.
            FileSystemContextBase.RefreshEntryCateg = new RefreshEntryCategHandler((key, force) =>
            {
                foreach (Models.ShellCategory category in Categories)
                {
                    if ((category.Folder.Item as FolderTypeInfo).TypeKey == key)
                        category.Folder.Reset(force, null, false, null, false);
                }
            });
            // Lets the data layer ask for a category refresh; the callback runs once
            // RefreshCategories has finished.
            FileSystemContextBase.LoadVirtualFoldersDel = new Action<AsyncCallback>(callback =>
            {
                LoadVirtualFolders(callback);
            });
            // Routes rollback requests to RollbackDatabase, which acts on the AccessTokens
            // subgraph alone.
            FileSystemContextBase.PartialRollbackDatabase = new PartialRollbackDatabaseHandler(subgraph =>
            {
                RollbackDatabase(subgraph);
            });
            // Path prompts for single sources and for batches come back to the two Confirm methods
            // below.
            FilePathSource.ConfirmHandler = new Data.FileSystemVShellDB.ConfirmPathHandler(ConfirmPathAction);
            Data.FileSystemVShellDB.FilePathBatch.ConfirmHandler = new Data.FileSystemVShellDB.ConfirmBatchHandler(ConfirmPathsAction);
        }

        /// <summary>
        /// Decides whether an action on a path source may go ahead, asking the user only for
        /// sources close to a located folder.
        /// </summary>
        static bool ConfirmPathAction(FilePathSource source)
        {
            // Off the UI thread, the method calls itself through a synchronous Invoke, so the
            // caller still gets the user's answer back.
            if (UIDispatcher.CheckAccess())
            {
                var original = source;
                int depth = 0;
                // Depth counts how many ContainingFolder steps lead to a source that has a
                // Location, and the walk needs such an ancestor to exist. A source with its own
                // Location has depth 0, and its direct child has depth 1.
                while (source.Location == null) { depth++; source = source.ContainingFolder; }
                // Only depths 0 and 1 prompt, and only when prompts are not suppressed. A source
                // two or more steps down, such as a grandchild, is accepted with true at once.
                if (depth < 2 && !SuppressPrompts)
                {
                    var answer = MessageBox.Show(string.Format(Properties.Resources._294589130, FilePathProvider.Path(original)), Properties.Resources.__1075362157, MessageBoxButton.YesNo);
                    return answer == MessageBoxResult.Yes;
                }
                else return true;
            }
            else return (bool)UIDispatcher.Invoke(new Data.FileSystemVShellDB.ConfirmPathHandler(ConfirmPathAction), source);
        }
        /// <summary>
        /// Batch form: one prompt covers the whole batch, and it is shown for the batch's
        /// shallowest source.
        /// </summary>
        static bool ConfirmPathsAction(Data.FileSystemVShellDB.FilePathBatch batch)
        {
            if (UIDispatcher.CheckAccess())
            {
                // Keyed by depth and sorted, so First below gives the smallest depth. With sources
                // at depths 3, 1 and 1, the map holds 1 and 3 and keeps the first source met at
                // depth 1.
                var byDepth = new SortedDictionary<int, FilePathSource>();
                foreach (var source in batch.Sources)
                {
                    var current = source;
                    int depth = 0;
                    while (current.Location == null) { depth++; current = current.ContainingFolder; }
                    if (!byDepth.ContainsKey(depth))
                        byDepth.Add(depth, source);
                }
                // An empty batch is accepted without a prompt.
                if (byDepth.Count == 0) return true;
                var first = byDepth.First();
                // The prompt here depends on depth alone: a shallowest depth of 0 or 1 asks, and
                // anything deeper is accepted without a dialog.
                if (first.Key < 2)
                {
                    var answer = MessageBox.Show(string.Format(Properties.Resources._294589130, FilePathProvider.Path(first.Value)), Properties.Resources.__1075362157, MessageBoxButton.YesNo);
                    return answer == MessageBoxResult.Yes;
                }
                else return true;
            }
            else return (bool)UIDispatcher.Invoke(new Data.FileSystemVShellDB.ConfirmBatchHandler(ConfirmPathsAction), batch);
        }
        static IEnumerable<SecurityStoreRecord> ListSecurityStores()
        {
            // SingleOrDefault expects at most one SecurityStore node among the root item's nodes
            // and throws if there are more. With none, an empty list is returned.
            var storeSet = (RootFolder.Items.First() as Models.VShellNode).AllNodes.Where(d => d.Kind == NodeKind.SecurityStore).SingleOrDefault() as Models.DispatchedOperation;
            return storeSet == null ? new SecurityStoreRecord[0] : (storeSet.Record as StoreKinds).Entries;
        }


        /// <summary>
        /// Finds the node for a security item under the enabled primary store and locks it when the
        /// item is no longer active.
        /// </summary>
        private static void OnSecurityDomainChanged(SecurityItemRef item)
        {
            var loaded = false;
            var path = new Queue<PathQueryStep>();
            // The first step matches the security store that is both enabled and primary; the
            // second matches the item whose SecurityId equals the changed one.
            path.Enqueue(new PathQueryStep(NodeKind.SecurityStore, d => ((d.Item as SecurityStoreRecord).IsEnabled == true && (d.Item as SecurityStoreRecord).IsPrimary)));
            path.Enqueue(new PathQueryStep(NodeKind.SecurityItem, d => ((d.Item as SecurityItemRecord).SecurityId == ((Data.FileSystemVShellDB.SecurityItemState)item).SecurityId), true));
            var node = RootFolder.Items[0].FindByPath(path, ref loaded) as Models.VShellNode;
            // The node must be found here. IsLocked is set to the inverse of the item's IsActive
            // flag.
            node.IsLocked = !((Data.FileSystemVShellDB.SecurityItemState)item).IsActive;
        }

        /// <summary>
        /// Turns the data layer's domain records into tree nodes and lets the user choose one in
        /// DomainSelectDialog. It returns the dialog's result, and selection is filled only when
        /// that result is true.
        /// </summary>
        static System.Nullable<bool> SelectSecurityDomain(List<SecurityDomainRef> domains, out string selection)
        {
            selection = null;
            var found = new List<Models.VShellNode>();
            foreach (var item in domains)
            {
                bool loaded = false;
                var path = new Queue<PathQueryStep>();
                path.Enqueue(new PathQueryStep(NodeKind.SecurityStore, d => ((d.Item as SecurityStoreRecord).IsEnabled == true && (d.Item as SecurityStoreRecord).IsPrimary)));
                // Each record is located by a three-step path: the primary enabled store, then the
                // security item with the record's SecurityId, then the domain matching both
                // SecurityId and DomainId.
                path.Enqueue(new PathQueryStep(NodeKind.SecurityItem, d => ((d.Item as SecurityItemRecord).SecurityId == ((Data.FileSystemVShellDB.SecurityDomainRecord)item).SecurityId), true));
                path.Enqueue(new PathQueryStep(NodeKind.SecurityDomain, d =>
                {
                    var record = d.Item as DomainItemRecord;
                    return record.SecurityId == ((Data.FileSystemVShellDB.SecurityDomainRecord)item).SecurityId && record.DomainId == ((Data.FileSystemVShellDB.SecurityDomainRecord)item).DomainId;
                }));
                var node = RootFolder.Items[0].FindByPath(path, ref loaded) as Models.VShellNode;
                // Records that do not resolve to a node are left out of the dialog's choices
                // without notice.
                if (node != null)
                    found.Add(node);
            }
            var _f = new Dialogs.DomainSelectDialog();
            _f.Choices = found;
            System.Nullable<bool> result = _f.ShowDialog();
            if (result == true) selection = _f.SelectedValue;
            return result;
        }

        /// <summary>
        /// Same as SelectSecurityDomain, but the last step matches AccountDomain nodes on
        /// SecurityId and AccountId.
        /// </summary>
        static Nullable<bool> SelectAccountDomain(List<AccountDomainRef> domains, out string selection)
        {
            selection = null;
            var found = new List<Models.VShellNode>();
            foreach (var item in domains)
            {
                bool loaded = false;
                var path = new Queue<PathQueryStep>();
                path.Enqueue(new PathQueryStep(NodeKind.SecurityStore, d => ((d.Item as SecurityStoreRecord).IsEnabled == true && (d.Item as SecurityStoreRecord).IsPrimary)));
                path.Enqueue(new PathQueryStep(NodeKind.SecurityItem, d => ((d.Item as SecurityItemRecord).SecurityId == ((Data.FileSystemVShellDB.AccountDomainRecord)item).SecurityId), true));
                path.Enqueue(new PathQueryStep(NodeKind.AccountDomain, d =>
                {
                    var record = d.Item as AccountItemRecord;
                    return record.SecurityId == ((Data.FileSystemVShellDB.AccountDomainRecord)item).SecurityId && record.AccountId == ((Data.FileSystemVShellDB.AccountDomainRecord)item).AccountId;
                }));
                var node = RootFolder.Items[0].FindByPath(path, ref loaded) as Models.VShellNode;
                if (node != null)
                    found.Add(node);
            }
            var _f = new Dialogs.DomainSelectDialog();
            _f.Choices = found;
            System.Nullable<bool> result = _f.ShowDialog();
            if (result == true) selection = _f.SelectedValue;
            return result;
        }

        /// <summary>
        /// Records reported as finished go to the plugin processor's Process method.
        /// </summary>
        private static void ProcessFileRecord(FileSysNodeRecord record)
        {
            PluginLoader.processor.Process(record);
        }

        /// <summary>
        /// Hands the connection settings to the data context first, so the providers created by
        /// Load(false) use them.
        /// </summary>
        public static void Load()
        {
            GarreLix.FileSystem.VShell.DataProviders.DataContext.ConnectionSettings = ConnectionSettings;
            Load(false);

        }
        /// <summary>
        /// Builds the data root and the seven root sets, then wraps each disk in a BackupStore.
        /// Disk child loading is asynchronous. The block that runs when the last disk reports fills
        /// DisplayItems and, unless reloadOnly is set, starts the root, category and plugin loads.
        /// </summary>
        public static void Load(bool reloadOnly)
        {
            // A second call returns at once until Shutdown clears loadStarted.
            if (loadStarted) return;
            // PumpDispatcher runs queued UI work between the heavy steps, so the window keeps
            // repainting while Load runs on the UI thread.
            PumpDispatcher();

            loadStarted = true;

            // The data root must exist before the providers are initialized against it and before
            // the root sets are read.
            DataRoot = new ShellDataRoot();
            DataProviders.DataProviderStore.InitializeProviders(DataRoot);

            ShellDataRoot.DefaultOperation = new Models.DispatchedOperation();
            SetUpHub();

            View.FileSystemVShellDB.API.SetTextIndexingProvider(TextIndexer);

            PumpDispatcher();
            // Each root set is read with the arguments 100 and -1 and no filter. Only categories
            // and disks may take a filter instead, as ScopeFilter and BackupFilter decide.
            SystemFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.System, 100, -1, null) as Models.DispatchedOperation;
            PumpDispatcher();
            RemoteFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Remote, 100, -1, null) as Models.DispatchedOperation;
            PumpDispatcher();
            DomainFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Domains, 100, -1, null) as Models.DispatchedOperation;
            PumpDispatcher();
            RootFolder = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Root, 100, -1, null) as Models.DispatchedOperation;
            // The root set's items are Home nodes (the node identity names stop at), so that the shell finds its
            // root node and security stores in their child sets (our choice: the set is read with no kind).
            RootFolder.Kind = NodeKind.Home;
            PumpDispatcher();
            UserFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.User, 100, -1, null) as Models.DispatchedOperation;
            PumpDispatcher();
            if (string.IsNullOrEmpty(ScopeFilter))
                CategoryFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Categories, 100, -1, null) as Models.DispatchedOperation;
            else CategoryFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Categories, 100, 0, ScopeFilter) as Models.DispatchedOperation;
            // A category's node lists its CategoryItems set (ParseComplexPath and MarkAncestorsLoaded read it in
            // its Nodes, which a Root node keeps for its folders), so the set's items are Group nodes (our choice:
            // the set is read with no kind and no line names the kind).
            CategoryFolders.Kind = NodeKind.Group;
            PumpDispatcher();
            if (string.IsNullOrEmpty(BackupFilter))
                DiskFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Disks, 100, -1, null) as Models.DispatchedOperation;
            else DiskFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Disks, 100, 0, BackupFilter) as Models.DispatchedOperation;
            PumpDispatcher();
            // Cleared before the disks are added, so a new Load does not keep stores from an
            // earlier run.
            DisplayItems.Clear();
            // The disks set is read (expanded, as the other root sets are before their items are read) so that
            // its disk nodes are there to be counted.
            DiskFolders.IsExpanded = true;

            // Counts the disks whose child load has reported.
            int _ndisk1 = 0;
            // _total_disk counts DiskFolders.Items, the disk nodes the Entries hold. Each disk counts
            // one completion, and the finishing block runs when the last one is counted.
            int _total_disk = DiskFolders.Items.Count;

            // Local disks and network disks are kept in two lists. Each list is sorted by display
            // name as stores arrive, and the two are joined with the locals first at the end.
            List<Models.BackupStore> _local = new List<Models.BackupStore>();
            List<Models.BackupStore> _oslan = new List<Models.BackupStore>();

            foreach (Models.FolderEntry item in DiskFolders.Entries)
            {
                foreach (Models.VShellNode disk in item.Items)
                {
                    // A failure while wrapping one disk is swallowed, so the remaining disks are
                    // still processed.
                    try
                    {
                        Models.BackupStore model = new Models.BackupStore(disk);
                        PumpDispatcher();
                        model.IsEditable = false;
                        // A name starting with a backslash is treated as a network share; any
                        // other name is local.
                        model.IsLocal = !disk.Name.StartsWith("\\");


                        // Network names lose their leading backslashes and each further backslash
                        // becomes a closing bracket, so \\server\share becomes [server]share.
                        model.DisplayName = model.IsLocal ? disk.Name : "[" + disk.Name.TrimStart(new[] { '\\' }).Replace("\\", "]");

                        disk.Prepare();
                        PumpDispatcher();


                        // A disk without child nodes loads an empty set instead, so it is counted
                        // toward completion too, but not listed.
                        {
                            (disk.Nodes.Count > 0 ? disk.Nodes[0] : new Models.DispatchedOperation()).LoadChildrenAsync(UIDispatcher, result =>
                            {
                                PumpDispatcher();
                                // The async state holds a WeakReference to the set being loaded,
                                // and the set is read back through it.
                                var mod = (result.AsyncState as WeakReference).Target as Models.DispatchedOperation;
                                if (mod.Entries.Count > 0)
                                {
                                    // The first entry is expanded, and its first item becomes the
                                    // store's selected node, renamed to a single backslash so it
                                    // shows as the disk's root. ResolvePath later starts from this
                                    // node.
                                    mod.Entries[0].IsExpanded = true;
                                    if (mod.Entries[0].Items.Count != 0)
                                    {
                                        model.SelectedNodes = new System.Collections.ObjectModel.ObservableCollection<Models.VShellNode>(new Models.VShellNode[] { mod.Entries[0].Items[0] as Models.VShellNode });
                                        model.SelectedNodes[0].Name = "\\";
                                    }
                                    bool _ins = false;


                                    // Insertion keeps each list in case-insensitive name order.
                                    // With locals C: and E:, a new D: compares below E: and goes
                                    // in at position 1.
                                    if (model.IsLocal)
                                    {
                                        for (int i = 0; i < _local.Count; i++)
                                        {
                                            if (String.Compare(_local[i].DisplayName, model.DisplayName, true) > 0)
                                            {
                                                _local.Insert(i, model);
                                                _ins = true;
                                                break;
                                            }

                                        }

                                    }
                                    else
                                    {
                                        for (int i = 0; i < _oslan.Count; i++)
                                        {
                                            if (String.Compare(_oslan[i].DisplayName, model.DisplayName, true) > 0)
                                            {
                                                _oslan.Insert(i, model);
                                                _ins = true;
                                                break;
                                            }

                                        }

                                    }

                                    // No larger name was found, so the store goes at the end of
                                    // its list.
                                    if (!_ins)
                                    {
                                        if (model.IsLocal)
                                            _local.Add(model);
                                        else
                                            _oslan.Add(model);
                                    }

                                }

                                // When the count of reported disks reaches the total, the
                                // finishing block below runs.
                                _ndisk1++;
                                if (_ndisk1 == _total_disk)
                                {
                                    // Depth is numbered across both lists with the locals first,
                                    // so two local disks and one network disk get 0, 1 and 2.
                                    int _index = 0;
                                    for (int i = 0; i < _local.Count; i++)
                                    {
                                        _local[i].Folder.Depth = _index++;
                                        DisplayItems.Add(_local[i]);
                                    }

                                    for (int i = 0; i < _oslan.Count; i++)
                                    {
                                        _oslan[i].Folder.Depth = _index++;
                                        DisplayItems.Add(_oslan[i]);
                                    }



                                    // Remote machines are loaded in the background with no
                                    // completion callback.
                                    RemoteFolders.IsExpanded = true;
                                    foreach (Models.VShellNode mitem in RemoteFolders.Items)
                                    {
                                        mitem.LoadAsync(UIDispatcher, null);
                                    }


                                    // A full load reloads the root node without a reset, then
                                    // refreshes categories and loads plugins when that refresh
                                    // calls back. A reloadOnly load stops here and raises
                                    // ApplicationKeyGroups only when prompts are suppressed.
                                    if (!reloadOnly)
                                    {
                                        ReloadRootSet(false);
                                        RefreshCategories((x) =>
                                        {
                                            PluginLoader.LoadPlugins();
                                        });

                                    }
                                    else
                                    {
                                        if (SuppressPrompts)
                                        {
                                            if (LoadCompleted != null)
                                                LoadCompleted(LoadCompleteKinds.ApplicationKeyGroups);
                                        }
                                    }
                                }
                            });
                        }
                    }
                    catch (Exception)
                    {

                    }

                }

            }

        }



        /// <summary>
        /// Marks the shell as not loaded and reloads the root set's first item; with reset, that
        /// node's loaded state is dropped first. OnRootReloaded continues when the load reports.
        /// </summary>
        public static void ReloadRootSet(bool reset)
        {
            IsLoaded = false;
            RootFolder.IsExpanded = true;
            if (reset)
                (RootFolder.Items[0] as Models.VShellNode).Reset(true, null, false, null, false);
            RootFolder.Items[0].LoadAsync(UIDispatcher, OnRootReloaded);
        }

        /// <summary>
        /// Continues after the root item reloads: it starts the domain loads for categories and
        /// raises LoadCompleted with Descendant on the UI thread.
        /// </summary>
        public static void OnRootReloaded(IAsyncResult result)
        {
            categoriesLoading = false;
            LoadCategories();
            // Off the UI thread, the method re-enters itself through Invoke, which repeats the
            // flag reset and LoadCategories on the UI thread before raising the event.
            if (UIDispatcher.CheckAccess() == false)
            {
                UIDispatcher.Invoke(new AsyncCallback(OnRootReloaded), result);
            }
            else
            {
                if (LoadCompleted != null)
                    LoadCompleted(LoadCompleteKinds.Descendant);
            }
        }

        /// <summary>
        /// Loads each domain node and rebuilds the virtual-folder display items after the last one
        /// reports.
        /// </summary>
        public static void LoadCategories()
        {
            // The flag blocks a second round while one is in flight. It is cleared when the last
            // domain reports, or at once when there are no domains.
            if (categoriesLoading) return;
            categoriesLoading = true;
            DomainFolders.IsExpanded = true;

            if (DomainFolders.Items.Count > 0)
            {
                int _n = 0;

                foreach (Models.VShellNode item in DomainFolders.Items)
                {
                    item.LoadAsync(UIDispatcher, result =>
                    {
                        _n++;
                        // Compared against the live item count, so the rebuild fires when the
                        // number of reported domains equals it; with three domains, it runs on the
                        // third callback.
                        if (_n == DomainFolders.Items.Count)
                        {
                            categoriesLoading = false;
                            RebuildDisplayItems(result);
                        }
                    });
                }
            }
            else
            {
                categoriesLoading = false;
                RebuildDisplayItems(null);
            }
        }

        /// <summary>
        /// Appends a virtual BackupStore for each virtual folder of each domain, then raises
        /// LoadCompleted with VirtualFolders. It does not remove earlier virtual stores, so
        /// RollbackDatabase removes them before calling it again.
        /// </summary>
        public static void RebuildDisplayItems(System.IAsyncResult result)
        {

            // Off the UI thread, the call is handed to UIDispatcher, so DisplayItems is changed
            // there.
            if (!UIDispatcher.CheckAccess())
            {
                UIDispatcher.Invoke(new AsyncCallback(RebuildDisplayItems), result);
            }
            else
            {
                IsLoaded = true;
                ItemCount = 0;

                // Domains are taken in SortKey order and each domain's folders by DisplayTitle, so
                // the virtual stores follow the disks, grouped by domain.
                foreach (Models.VShellNode item in DomainFolders.Items.OrderBy(d => (d.Item as OrderedRecord).SortKey))
                {
                    // Each domain node is expected to have one VirtualFolders set; SingleOrDefault
                    // throws when there are more.
                    var virtualFolders = item.AllNodes.Where(d => d.Kind == NodeKind.VirtualFolders).SingleOrDefault() as Models.DispatchedOperation;

                    foreach (Models.VShellNode folder in virtualFolders.Items.OrderBy(d => d.DisplayTitle))
                    {
                        var store = new Models.BackupStore(folder);
                        store.IsEditable = false;
                        store.IsLocal = false;
                        store.IsVirtual = true;
                        store.DisplayName = folder.DisplayTitle;
                        // The store listens to its folder's ItemChanged, so later changes to the
                        // folder reach the listed store.
                        folder.ItemChanged += store.OnItemChanged;
                        DisplayItems.Add(store);
                        ItemCount++;
                    }
                }

                if (LoadCompleted != null)
                    LoadCompleted(LoadCompleteKinds.VirtualFolders);
            }

        }

        /// <summary>
        /// Handler for NodeChangeArgs: wraps each virtual folder of the node that is not listed yet
        /// and appends it, unsorted.
        /// </summary>
        public static void AddDisplayItemsFromNode(object sender, NodeChangeArgs args)
        {

            if (args.Node != null)
            {
                Models.VShellNode c = args.Node as Models.VShellNode;
                var virtualFolders = c.AllNodes.Where(d => d.Kind == NodeKind.VirtualFolders).SingleOrDefault() as Models.DispatchedOperation;
                foreach (Models.VShellNode folder in virtualFolders.Items)
                {


                    // Duplicates are found by comparing each store's Folder with the folder using
                    // ==.
                    if (DisplayItems.Where(existing => existing.Folder == folder).Count() == 0)
                    {
                        var store = new Models.BackupStore(folder);
                        store.IsEditable = false;
                        store.IsLocal = false;
                        store.IsVirtual = true;
                        store.DisplayName = folder.DisplayTitle;
                        folder.ItemChanged += store.OnItemChanged;
                        DisplayItems.Add(store);
                        ItemCount++;
                    }
                }
            }
        }

        public static void LoadVirtualFolders() { LoadVirtualFolders(null); }

        /// <summary>
        /// Refreshes the category root set in place through UpdateSet, then rebuilds the
        /// categories; the callback runs at the end of RefreshCategories.
        /// </summary>
        public static void LoadVirtualFolders(AsyncCallback callback)
        {
            View.FileSystemVShellDB.API.UpdateSet(RootSetKind.Categories, CategoryFolders, 100, -1, null);
            RefreshCategories(callback);
        }


        /// <summary>
        /// Rebuilds the category label list and each category's store list from the category set.
        /// Existing ShellCategory objects are reused by position and new ones are appended, so
        /// references to existing categories stay valid.
        /// </summary>
        private static void RefreshCategories(AsyncCallback callback)
        {
            // Five labels, keyed by the names of the five EntryKind values, each with its resource
            // text; a new collection replaces the old one on each refresh.
            Models.CategoryLabels.Labels = new ObservableCollection<Models.CategoryLabel>();
            Models.CategoryLabels.Labels.Add(new Models.CategoryLabel(StoreKinds.EntryKind.ApplicationFolder.ToString(), Properties.Resources.__465518722));
            Models.CategoryLabels.Labels.Add(new Models.CategoryLabel(StoreKinds.EntryKind.SpecialFolder.ToString(), Properties.Resources.__130869992));
            Models.CategoryLabels.Labels.Add(new Models.CategoryLabel(StoreKinds.EntryKind.VirtualFolder.ToString(), Properties.Resources._1435854178));
            Models.CategoryLabels.Labels.Add(new Models.CategoryLabel(StoreKinds.EntryKind.DiskPath.ToString(), Properties.Resources._1653972481));
            Models.CategoryLabels.Labels.Add(new Models.CategoryLabel(StoreKinds.EntryKind.Unassigned.ToString(), Properties.Resources.__818317305));

            // Observer lists are emptied before they are refilled below.
            if (SpecialFolderCategory != null)
                SpecialFolderCategory.Observers.Clear();
            if (Categories.Count > 0)
                for (int i = 0; i < Categories.Count; i++)
                    Categories[i].Observers.Clear();

            int _i = 0;
            // The category set is read (expanded, as the other root sets are before their items are read).
            CategoryFolders.IsExpanded = true;
            foreach (Models.VShellNode item in CategoryFolders.Items)
            {
                // Position _i pairs the nth category item with the nth existing category; past the
                // end of the list, a new category is made and appended below.
                Models.ShellCategory category = _i < Categories.Count ? Categories[_i] : new Models.ShellCategory(item);
                category.Observers.Clear();

                try
                {
                    // The category's items are read again, in place, as LoadVirtualFolders has the category set read;
                    // a category whose sets the expansion just makes has them read already.
                    bool read = item.IsPopulated;
                    // Expanding the item creates its child sets, among them the CategoryItems set
                    // read next.
                    item.IsExpanded = true;
                    category.Name = item.Name;

                    var categoryItems = item.AllNodes.Where(d => d.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation;
                    if (read) categoryItems.Update();
                    var stores = new List<Models.BackupStore>();
                    // Each child becomes a BackupStore tied back to this category, and the stores
                    // are added to Observers in Name order.
                    foreach (Models.VShellNode child in categoryItems.Items)
                    {
                        var store = new Models.BackupStore(child, true);
                        store.Category = category;
                        stores.Add(store);
                    }
                    foreach (var ordered in stores.OrderBy(d => d.Name))
                    {
                        var entry = ordered;
                        category.Observers.Add(entry);
                    }

                    // Three categories are remembered by TypeKey for later lookups, such as the
                    // special-folder case of ParseComplexPath.
                    if ((item.Item as FolderTypeInfo).TypeKey == "Special_Folders") SpecialFolderCategory = category;
                    else if ((item.Item as FolderTypeInfo).TypeKey == "Backup_Folders") BackupFolderCategory = category;
                    else if ((item.Item as FolderTypeInfo).TypeKey == "Remote_Domains") RemoteDomainCategory = category;

                    // Only a category built in this pass is appended; a reused one is already in
                    // the list.
                    if (_i == Categories.Count) Categories.Add(category);
                    _i++;
                }
                catch (Exception e)
                {
                    // A failing category is logged to the debug output and skipped. Because _i is
                    // not advanced, the next category item reuses its slot.
                    System.Diagnostics.Debug.WriteLine(e.Message);
                }

            }

            // ApplicationKeyGroups is raised before the callback, so listeners see the new
            // categories before a caller such as Load goes on to load plugins.
            if (LoadCompleted != null)
                LoadCompleted(LoadCompleteKinds.ApplicationKeyGroups);

            if (callback != null)
                callback(null);
        }

        /// <summary>
        /// Expands the chain of same-kind ancestors above n from the top down, so that n's own set
        /// is shown in the tree.
        /// </summary>
        public static void MarkAncestorsLoaded(Models.VShellNode n)
        {

            var path = new Stack<Models.VShellNode>();
            var parent = n.ParentNode as Models.VShellNode;
            // Walks up while the parent has n's kind, pushing each one. On reaching a parent of
            // another kind, that parent's child set of n's kind is expanded. n's parent must
            // exist.
            while (parent.Kind == n.Kind)
            {
                path.Push(parent);
                parent = parent.ParentNode as Models.VShellNode;
                if (parent != null)
                    if (parent.Kind != n.Kind)
                        (parent.Nodes.Where(d => d.Kind == n.Kind).SingleOrDefault() as Models.DispatchedOperation).IsExpanded = true;
            }

            // Popping goes from the top-most same-kind ancestor down. For Root R holding Group G1
            // holding G2 holding n, G1 and G2 are pushed and R's Group set is expanded; then G1
            // and G2 each get their parent set, themselves and their CategoryItems set expanded.
            while (path.Count > 0)
            {
                parent = path.Pop();

                parent.ParentSet.IsExpanded = true;
                parent.IsExpanded = true;

                (parent.Nodes.Where(d => d.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation).IsExpanded = true;

            }

            // Finally n's own set is expanded, so n itself is listed.
            n.ParentSet.IsExpanded = true;

        }

        /// <summary>
        /// Resolves a stored path record to a node's full name and separator according to its entry
        /// kind. onResolved or onFailed is called from callbacks that may run after this method
        /// returns.
        /// </summary>
        public static void ParseComplexPath(ComplexPath path, Action<ComplexPath, string, string> onResolved, Action<ComplexPath> onFailed, bool resolveAsync = true)
        {
            // Off the UI thread, the call is issued again through a synchronous Invoke with the
            // same arguments.
            if (UIDispatcher.CheckAccess() == false)
            {
                UIDispatcher.Invoke(new Action<ComplexPath, System.Action<ComplexPath, string, string>, System.Action<ComplexPath>, bool>(ParseComplexPath), path, onResolved, onFailed, resolveAsync);
            }
            else
            {
                // Deduplicates concurrent requests: a path that is already pending is ignored
                // without a callback, and its entry is removed once its own resolution calls back.
                if (pendingPaths.ContainsKey(path)) return; pendingPaths.Add(path, true);

                var info = (Data.FileSystemVShellDB.ComplexPathInfo)path;
                StoreKinds.EntryKind kind;
                // KindName must name an EntryKind value, and that value decides where the root of
                // the path is looked up.
                if (Enum.TryParse(info.KindName, out kind))
                {
                    switch (kind)
                    {
                        // The application category is found by Name, the item by an AppName equal
                        // to RootName, and the item's PathRoots set gives the starting node.
                        case StoreKinds.EntryKind.ApplicationFolder:
                            var appFolder = Categories.Where(d => d.Name == "Application_Named_Folders").SingleOrDefault().Folder;
                            var appItems = (appFolder.Nodes.Where(x => x.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation).Items;
                            var appNode = appItems.Where(d => (d.Item as NamedItemInfo).AppName == info.RootName).SingleOrDefault() as Models.VShellNode;
                            // EnsureLoaded creates the item's child sets, so the PathRoots set can
                            // be found.
                            appNode.EnsureLoaded();

                            var appRoots = appNode.AllNodes.Where(d => d.Kind == NodeKind.PathRoots).SingleOrDefault() as Models.DispatchedOperation;
                            AsyncCallback appLoaded = (a) =>
                            {
                                // The first path root is the base. An empty or blank relative path
                                // resolves directly to that root, with the root's own separator.
                                var root = appRoots.Items[0] as Models.VShellNode;
                                if (info.RelativePath == null || info.RelativePath.Trim() == "")
                                {
                                    var rootSep = FilePathProvider.GetSeparator((root.Item as FilePathTag).PathSource as FilePathSource);
                                    onResolved(path, root.FullName, rootSep);
                                    pendingPaths.Remove(path);
                                }
                                else
                                {
                                    // Otherwise, the relative path is walked from that root, and
                                    // the separator comes from the matched node's path source.
                                    ResolveRelativePath(new Models.PathResolveState() { last = root }, info.RelativePath, rep =>
                                    {
                                        if (rep.Succeeded)
                                        {
                                            var sep = FilePathProvider.GetSeparator((rep.last.Item as FilePathTag).PathSource as FilePathSource);
                                            onResolved(path, rep.last.FullName, sep);
                                        }
                                        else if (onFailed != null)
                                        {
                                            onFailed(path);
                                        }
                                        pendingPaths.Remove(path);
                                    }, resolveAsync);
                                }
                            };
                            // Roots that are already loaded run the continuation straight away on
                            // this thread; otherwise it runs when the asynchronous load reports.
                            if (appRoots.ChildrenLoaded == false)
                                appRoots.LoadChildrenAsync(UIDispatcher, appLoaded);
                            else appLoaded(null);

                            break;
                        // Works like the application case but uses SpecialFolderCategory, which
                        // RefreshCategories must have set.
                        case StoreKinds.EntryKind.SpecialFolder:
                            var specialFolder = SpecialFolderCategory.Folder;
                            var specialItems = (specialFolder.Nodes.Where(x => x.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation).Items;
                            var specialNode = specialItems.Where(d => (d.Item as NamedItemInfo).AppName == info.RootName).SingleOrDefault() as Models.VShellNode;
                            specialNode.EnsureLoaded();

                            var specialRoots = specialNode.AllNodes.Where(d => d.Kind == NodeKind.PathRoots).SingleOrDefault() as Models.DispatchedOperation;
                            AsyncCallback specialLoaded = (a) =>
                            {
                                var root = specialRoots.Items[0] as Models.VShellNode;
                                if (info.RelativePath == null || info.RelativePath.Trim() == "")
                                {
                                    var rootSep = FilePathProvider.GetSeparator((root.Item as FilePathTag).PathSource as FilePathSource);
                                    onResolved(path, root.FullName, rootSep);
                                    pendingPaths.Remove(path);
                                }
                                else
                                {
                                    ResolveRelativePath(new Models.PathResolveState() { last = root }, info.RelativePath, rep =>
                                    {
                                        if (rep.Succeeded)
                                        {
                                            var sep = FilePathProvider.GetSeparator((rep.last.Item as FilePathTag).PathSource as FilePathSource);
                                            onResolved(path, rep.last.FullName, sep);
                                        }
                                        else if (onFailed != null)
                                        {
                                            onFailed(path);
                                        }
                                        pendingPaths.Remove(path);
                                    }, resolveAsync);
                                }
                            };
                            if (specialRoots.ChildrenLoaded == false)
                                specialRoots.LoadChildrenAsync(UIDispatcher, specialLoaded);
                            else specialLoaded(null);

                            break;
                        case StoreKinds.EntryKind.VirtualFolder:
                            // Without a category whose TypeKey is Virtual_Folders, the request
                            // returns here.
                            if (!Categories.Where(d => (d.Folder.Item as FolderTypeInfo).TypeKey == "Virtual_Folders").Any()) return;
                            var virtualFolder = Categories.Where(d => (d.Folder.Item as FolderTypeInfo).TypeKey == "Virtual_Folders").SingleOrDefault().Folder;

                            var virtualSet = virtualFolder.Nodes.Where(x => x.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation;

                            // For virtual folders, RootName is compared with the item's ItemId
                            // rather than with an application name.
                            var virtualNode = virtualSet.Items.Where(d => (d.Item as NamedItemInfo).ItemId == info.RootName).SingleOrDefault() as Models.VShellNode;
                            if (virtualNode == null) return;
                            virtualNode.EnsureLoaded();

                            var virtualRoots = virtualNode.AllNodes.Where(d => d.Kind == NodeKind.PathRoots).SingleOrDefault() as Models.DispatchedOperation;

                            AsyncCallback virtualLoaded = (a) =>
                            {
                                Models.VShellNode root;
                                // With a single root, that root is used; with several, the root
                                // whose SourceId equals the record's SourceId is picked.
                                if (virtualRoots.Items.Count == 1)
                                    root = virtualRoots.Items[0] as Models.VShellNode;
                                else root = virtualRoots.Items.Where(d => (d.Item as FilePathTag).SourceId == info.SourceId).SingleOrDefault() as Models.VShellNode;

                                if (root != null)
                                {
                                    if (info.RelativePath == null || info.RelativePath.Trim() == "")
                                    {
                                        var rootSep = FilePathProvider.GetSeparator((root.Item as FilePathTag).PathSource as FilePathSource);
                                        onResolved(path, root.FullName, rootSep);
                                        pendingPaths.Remove(path);
                                    }
                                    else
                                    {
                                        ResolveRelativePath(new Models.PathResolveState() { last = root }, info.RelativePath, rep =>
                                        {
                                            if (rep.Succeeded)
                                            {
                                                var sep = FilePathProvider.GetSeparator((rep.last.Item as FilePathTag).PathSource as FilePathSource);
                                                onResolved(path, rep.last.FullName, sep);
                                                // Writes the first root's full name to the trace
                                                // listeners after a successful resolve.
                                                System.Diagnostics.Trace.WriteLine("--> " + (virtualRoots.Items[0] as Models.VShellNode).FullName);
                                            }
                                            else if (onFailed != null)
                                            {
                                                onFailed(path);
                                            }
                                            pendingPaths.Remove(path);
                                        }, resolveAsync);
                                    }
                                }
                            };
                            if (virtualRoots.ChildrenLoaded == false)
                                virtualRoots.LoadChildrenAsync(UIDispatcher, virtualLoaded);
                            else virtualLoaded(null);
                            break;

                        // A disk path starts from the listed store whose Name equals RootName
                        // exactly; the first such store is taken.
                        case StoreKinds.EntryKind.DiskPath:

                            Models.BackupStore disk = null;
                            int i = 0;
                            for (; i < DisplayItems.Count; i++)
                            {
                                if (DisplayItems[i].Name == info.RootName)
                                {
                                    disk = DisplayItems[i];
                                    break;
                                }
                            }

                            // The separator comes from the store folder's settings and is added
                            // between root and relative path unless the root already ends with it,
                            // so C:\ or C: joined with Users\a both give C:\Users\a.
                            var separator = (disk.Folder.Settings as ShellSettings).PathSeparator;
                            var fullPath = info.RootName + (info.RootName.EndsWith(separator) ? "" : separator) + info.RelativePath;

                            // The joined path then goes through the same resolution as a typed
                            // path.
                            ResolvePath(fullPath, (rep) =>
                            {
                                if (rep.Succeeded)
                                    onResolved(path, rep.last.FullName, separator);
                                else if (onFailed != null)
                                    onFailed(path);
                                pendingPaths.Remove(path);
                            }, resolveAsync);
                            break;
                        // Unassigned and unknown kinds have no root to search, so only the pending
                        // mark is removed.
                        case StoreKinds.EntryKind.Unassigned:
                            pendingPaths.Remove(path);
                            break;
                        default:
                            pendingPaths.Remove(path);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves an absolute path, matching folders only.
        /// </summary>
        public static void ResolvePath(string path, Models.PathResolveCallback callback, bool resolveAsync = true)
        {
            ResolvePath(path, false, callback, resolveAsync);
        }

        /// <summary>
        /// Finds the display store that owns the path, then walks the remaining segments from the
        /// store's root node. An empty path, or one with no owning store, returns without calling
        /// the callback.
        /// </summary>
        public static void ResolvePath(string path, bool matchFiles, Models.PathResolveCallback callback, bool resolveAsync = true)
        {
            var state = new Models.PathResolveState();
            if (string.IsNullOrEmpty(path)) return;

            var isUnc = path.StartsWith(@"\\");
            string[] segments;
            if (isUnc)
            {
                // For a UNC path, the store whose name is a prefix of the path, ignoring case, is
                // used, and the longest such name wins: of two matching names 5 and 10 characters
                // long, the 10-character one is taken.
                state.Store = DisplayItems.Where(d => path.ToLower().StartsWith(d.Name.ToLower())).OrderByDescending(d => d.Name.Length).FirstOrDefault();
                if (state.Store == null) return;
                var parts = new List<string>();
                parts.Add(state.Store.Name);
                // The rest after the store name and one separator is split on backslashes, so a
                // 10-character name followed by \docs\a.txt gives the segments name, docs and
                // a.txt. A path no longer than the name plus one gets a single empty segment after
                // the name.
                if (path.Length > state.Store.Name.Length + 1)
                {
                    path = path.Substring(state.Store.Name.Length + 1);
                    parts.AddRange(path.Split('\\'));
                }
                else parts.Add("");
                segments = parts.ToArray();
            }
            else
            {
                Data.FileSystemVShellDB.DriveEntry drive = null;
                // For a local path, the data context splits the path and reports which drive holds
                // it. The store is then matched by DriveId, and SingleOrDefault throws if two
                // stores share that id.
                segments = DataProviders.DataContext.ResolveVolumePath(path, out drive);

                if (drive != null)
                    state.Store = DisplayItems.Where(d => ((d.Folder.Settings as ShellSettings).DriveId == drive.DriveId)).SingleOrDefault();

            }

            if (state.Store != null)
            {
                // The store is activated if it was not active yet.
                var activated = state.Store.IsActivated;
                if (activated == false) state.Store.IsActivated = true;
                // Resolution starts at the store's first selected node, the root node Load picks
                // for disks, which is expanded so that its child sets exist.
                state.last = state.Store.SelectedNodes[0];

                if (state.last.IsExpanded == false) state.last.IsExpanded = true;

                // Matching starts at index 1, past the first segment, which for a UNC path is the
                // store name.
                ResolveSegment(1, segments, matchFiles, state, callback, resolveAsync);
            }
        }

        /// <summary>
        /// Resolves relative to state.last, matching folders only.
        /// </summary>
        public static void ResolveRelativePath(Models.PathResolveState state, string path, Models.PathResolveCallback callback, bool resolveAsync = true)
        {
            ResolveRelativePath(state, path, false, callback, resolveAsync);
        }

        /// <summary>
        /// Walks a path below the node in state.last, split on the separator of that node's path
        /// source.
        /// </summary>
        public static void ResolveRelativePath(Models.PathResolveState state, string path, bool matchFiles, Models.PathResolveCallback callback, bool resolveAsync = true)
        {
            FilePathSource source = (state.last.Item as FilePathTag).PathSource as FilePathSource;
            var ss = FilePathProvider.GetSeparator(source);
            // Leading and trailing separators are trimmed, so \a\b\ and a\b give the same
            // segments.
            path = path.Trim(ss.ToCharArray());

            // An empty or separator-only path succeeds at once, with state.last unchanged.
            if (string.IsNullOrEmpty(path))
            {
                state.Succeeded = true;
                callback(state);
            }
            else
            {
                var segments = path.Split(ss.ToCharArray());
                ResolveSegment(0, segments, matchFiles, state, callback, resolveAsync);
            }
        }

        /// <summary>
        /// Matches segments[index] among the File and Folder child sets of state.last and recurses
        /// through MatchSegment for the next segment. Success is reported when index passes the
        /// last segment, failure when no set holds a match.
        /// </summary>
        private static void ResolveSegment(int index, string[] segments, bool matchFiles, Models.PathResolveState state, Models.PathResolveCallback callback, bool resolveAsync)
        {
            if (index == segments.Length)
            {
                state.Succeeded = true;
                callback(state);
            }
            else
            {
                // Blank segments, such as the one between doubled separators, are skipped without
                // moving state.last.
                if (segments[index].Trim() == "")
                {
                    ResolveSegment(index + 1, segments, matchFiles, state, callback, resolveAsync);
                }
                else
                {
                    // The node is expanded with auto-expand briefly allowed, and the flag is then
                    // put back, so that its child sets exist for the search.
                    if (!state.last.IsExpanded)
                    {
                        bool autoExpand = state.last.AllowAutoExpand;
                        state.last.AllowAutoExpand = true;
                        state.last.IsExpanded = true;
                        state.last.AllowAutoExpand = autoExpand;
                    }
                    // Only child sets of kind File or Folder are searched; _total is their count,
                    // and _done counts the sets checked so far.
                    var sets = state.last.Nodes.Where(d => d.Kind == (NodeKind.File) || d.Kind == (NodeKind.Folder));
                    int _total = sets.Count();
                    var _done = 0;

                    var founds = new List<bool>();

                    foreach (Models.DispatchedOperation f in sets)
                    {
                        if (f.ChildrenLoaded == false)
                        {
                            // Unloaded sets are searched when their load reports if resolveAsync
                            // is set. A match recurses from inside that callback, and failure is
                            // reported once every set has reported and none matched.
                            if (resolveAsync)
                                f.LoadChildrenAsync(UIDispatcher, a =>
                                {
                                    var _mod = (a.AsyncState as WeakReference).Target as Models.DispatchedOperation;
                                    var _found = MatchSegment(_mod, false, index, segments, matchFiles, state, callback, resolveAsync);
                                    founds.Add(_found);
                                    _done++;
                                    if (_done == _total)
                                        if (founds.Where(x => x).Count() == 0)
                                        {
                                            state.Succeeded = false;
                                            callback(state);
                                        }
                                });
                            else
                            {
                                // Synchronous mode loads the set in place and stops at the first
                                // set that matches; each miss counts toward the failure report.
                                f.EnsureLoaded();

                                if (MatchSegment(f, true, index, segments, matchFiles, state, callback, resolveAsync))
                                {
                                    break;
                                }
                                else
                                {
                                    _done++;
                                    if (_done == _total)
                                    {
                                        state.Succeeded = false;
                                        callback(state);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Loaded sets are searched directly, and their current expansion is
                            // passed so that MatchSegment can restore it.
                            if (MatchSegment(f, f.IsExpanded, index, segments, matchFiles, state, callback, resolveAsync))
                            {
                                break;
                            }
                            else
                            {
                                _done++;
                                if (_done == _total)
                                {
                                    state.Succeeded = false;
                                    callback(state);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches one child set for a folder or file named like segments[index], ignoring case.
        /// On a match it recurses for the next segment before collapsing the set, and it returns
        /// whether a match was found.
        /// </summary>
        private static bool MatchSegment(Models.DispatchedOperation f, bool keepExpanded, int index, string[] segments, bool matchFiles, Models.PathResolveState state, Models.PathResolveCallback callback, bool resolveAsync)
        {
            // The set is expanded so that its entries and items exist for the search.
            f.IsExpanded = true;

            bool _found = false;
            Models.VShellNode match = null;

            foreach (Models.FolderEntry g in f.Entries)
            {
                // Each entry is expanded for the search and returned to its earlier state if it
                // held no match; the entry holding a match stays expanded.
                var wasExpanded = g.IsExpanded;

                if (wasExpanded == false) g.IsExpanded = true;

                foreach (Models.VShellNode k in g.Items)
                {
                    if (k.Kind == NodeKind.Folder)
                    {
                        // Folders match on Name, compared in lower case.
                        if (k.Name.ToLower() == segments[index].ToLower())
                        {
                            _found = true;
                            match = k;
                            break;
                        }
                    }
                    else if (k.Kind == NodeKind.File)
                    {

                        // Files match on base name plus extension, with a null extension counting
                        // as empty: report and .txt give report.txt, which matches Report.TXT.
                        var fileName = (k.Item as FileNode).BaseName + (((k.Item as FileNode).Extension) == null ? "" : (k.Item as FileNode).Extension);
                        if (fileName.ToLower() == segments[index].ToLower())
                        {
                            _found = true;
                            match = k;
                            break;
                        }
                    }
                }

                if (_found)
                {
                    break;
                }

                if (wasExpanded != g.IsExpanded) g.IsExpanded = wasExpanded;
            }

            if (_found)
            {
                // state.last advances to folders, and to files only when matchFiles is set;
                // otherwise a file match leaves state.last on the containing folder while the next
                // segment is resolved.
                if (match.Kind == NodeKind.Folder || matchFiles)
                    state.last = match;
                // The next segment is resolved before this set is collapsed, so the deeper search
                // runs with this set still expanded.
                ResolveSegment(index + 1, segments, matchFiles, state, callback, resolveAsync);
            }

            // Unless the Setting32 option is on, the set's expansion is put back to keepExpanded
            // after the search.
            if (Settings.Default.Setting32 == false)
                f.IsExpanded = keepExpanded;
            return _found;
        }

        /// <summary>
        /// Walks a virtual folder's id chain down from the category's stores, loading each store's
        /// children before matching the next id.
        /// </summary>
        public static void LoadChildrenByPath(Models.ShellCategory category, string id, Models.ChildResolveCallback callback)
        {
            var state = new Models.ChildResolveState();

            // The provider turns the id into the chain of ids leading to it; an empty chain
            // succeeds at once with no store set.
            var ids = DataProviders.DataProviderStore.GetVirtualFolderIdChain(id);
            LoadChildrenStep(0, ids, category.Observers, state, callback);
        }

        private static void LoadChildrenStep(int index, string[] ids, ObservableCollection<Models.BackupStore> stores, Models.ChildResolveState state, Models.ChildResolveCallback callback)
        {
            if (index == ids.Length)
            {
                state.Succeeded = true;
                callback(state);
            }
            else
            {
                string segment = ids[index];
                bool _found = false;

                // Stores are matched on their folder record's ItemId. The matching store becomes
                // state.Store, and its children are searched for the next id once LoadChildren
                // calls back.
                foreach (var store in stores)
                {
                    if ((store.Folder.Item as NamedItemInfo).ItemId == segment)
                    {
                        _found = true;
                        state.Store = store;
                        store.LoadChildren(a =>
                        {
                            LoadChildrenStep(index + 1, ids, store.Children, state, callback);
                        }, false);
                        break;
                    }
                }

                // No store with the id means failure, with state.Store left at the last matched
                // level.
                if (!_found)
                {
                    state.Succeeded = false;
                    callback(state);
                }


            }
        }

        /// <summary>
        /// Makes view the active one for panelId and clears the tree selection in each other view
        /// registered under an active panel id.
        /// </summary>
        public static void SetActivePanel(int panelId, Controls.FileSystemNodeTreeView view)
        {

            foreach (var item in activePanels)
            {
                var _n = panelsById[item.Key];
                foreach (var watcher in _n)
                {
                    if (watcher != view)
                    {
                        // The selection is cleared through the selected object's own IsSelected,
                        // whichever of the three model types it is.
                        if (watcher.NodeTree.SelectedItem != null)
                        {
                            if (watcher.NodeTree.SelectedItem is Models.VShellNode)
                            {
                                (watcher.NodeTree.SelectedItem as Models.VShellNode).IsSelected = false;
                            }
                            else if (watcher.NodeTree.SelectedItem is Models.FolderEntry)
                            {
                                (watcher.NodeTree.SelectedItem as Models.FolderEntry).IsSelected = false;
                            }
                            else if (watcher.NodeTree.SelectedItem is Models.DispatchedOperation)
                            {
                                (watcher.NodeTree.SelectedItem as Models.DispatchedOperation).IsSelected = false;
                            }

                        }
                    }
                }
            }

            List<Controls.FileSystemNodeTreeView> views;
            // The first call for a panel id creates its view list, and a view is added to that
            // list once.
            if (panelsById.TryGetValue(panelId, out views) == false)
            {
                views = new List<UC.FileSystemNodeTreeView>();
                panelsById.Add(panelId, views);
            }
            if (!views.Contains(view))
                views.Add(view);

            // Stores the last active view for the id, which GetPanel returns.
            activePanels[panelId] = view;
        }

        public static GarreLix.FileSystem.VShell.Controls.FileSystemNodeTreeView GetPanel(int panelId)
        {
            Controls.FileSystemNodeTreeView panel;
            if (activePanels.TryGetValue(panelId, out panel))
                return panel;
            else return null;
        }

        /// <summary>
        /// Tells whether set s can show node n. The same kind is compatible with no reload; a few
        /// cross-kind pairs are compatible but still set requiresReload; any other pair marks the
        /// set stale and returns false.
        /// </summary>
        public static bool ShouldReloadNode(Models.DispatchedOperation s, Models.VShellNode n, ref bool requiresReload)
        {

            if (s.Kind == n.Kind)
            {
                requiresReload = false;
                s.IsCompatible = true;
                s.IsStale = false;
                return true;
            }
            else
            {
                requiresReload = true;
                switch (s.Kind)
                {
                    // The accepted pairs are an AccountDomain or ShareSet set with a Machine node,
                    // and a SecurityDomain set with a Domain or DomainGroup node.
                    case NodeKind.AccountDomain: if (n.Kind == NodeKind.Machine) { s.IsCompatible = true; s.IsStale = false; return true; } break;
                    case NodeKind.SecurityDomain: if (n.Kind == NodeKind.Domain || n.Kind == NodeKind.DomainGroup) { s.IsCompatible = true; s.IsStale = false; return true; } break;
                    case NodeKind.ShareSet: if (n.Kind == NodeKind.Machine) { s.IsCompatible = true; s.IsStale = false; return true; } break;
                    default: break;
                }


                s.IsCompatible = false;
                s.IsStale = true;

                return false;
            }
        }

        /// <summary>
        /// Shows the credentials dialog for a request from the data layer and writes the outcome
        /// back into the request.
        /// </summary>
        public static void HandleAuthRequest(AuthRequest request)
        {
            // A synchronous Invoke is used, so the request already carries its status when the
            // calling thread continues.
            if (UIDispatcher.CheckAccess() == false)
            {
                UIDispatcher.Invoke(new AuthenticationRequestHandler(HandleAuthRequest), request);
            }
            else
            {
                var _f = new CredentialsDialog();
                _f.RequestContext = request.RequestContext;
                _f.UserName = request.UserName;

                Nullable<bool> result = _f.ShowDialog();
                // Only a true result copies the user name and password and sets AuthSuccess; any
                // other result, false or null, gives UserCancel.
                if (result == true)
                {
                    request.UserName = _f.UserName;
                    request.Password = _f.Password;
                    request.Status = AuthStatus.AuthSuccess;
                }
                else request.Status = AuthStatus.UserCancel;
            }

        }

        /// <summary>
        /// Discards and reloads the access-token part of the shell's tree and lists; other
        /// subgraphs fall through without any action.
        /// </summary>
        public static void RollbackDatabase(DBRollbackSubgraph subgraph)
        {

            switch (subgraph)
            {
                case DBRollbackSubgraph.AccessTokens:

                    {
                        // Token and remote-domain categories drop their loaded items and their
                        // folder's child sets, so later reads create them again.
                        for (int _i = 0, _count = Categories.Count; _i < _count; _i++)
                            if ((Categories[_i].Folder.Item as FolderTypeInfo).TypeKey == "AccessToken_Folders" ||
                                (Categories[_i].Folder.Item as FolderTypeInfo).TypeKey == "Remote_Domains"
                                )
                            {

                                var itemSet = Categories[_i].Folder.AllNodes.Where(d => d.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation;
                                if (itemSet.ChildrenLoaded)
                                {
                                    foreach (Models.VShellNode child in itemSet.Items)
                                        child.Unload();
                                }
                                Categories[_i].Folder.Reset(false, null, false, null, true);
                                // The category folder's cached child sets are dropped (Unload), so that they are made again.
                                Categories[_i].Folder.Unload();
                            }
                        // The root item and each domain node are unloaded, and the domain set is
                        // reset and marked as not loaded.
                        RootFolder.Items.First().Unload();
                        foreach (var item in DomainFolders.Items)
                        {
                            var domainNode = item as Models.VShellNode;
                            domainNode.Unload();
                        }

                        DomainFolders.ResetItems();
                        DomainFolders.Record.SetLoaded(false);
                        // The provider caches and the registry store's initialized flag are
                        // cleared, so the next reads go back to the data source.
                        DataProviders.RegistryDataStore.IsInitialized = false;
                        DataProviders.DataContext.Cache.Clear();
                        DataProviders.IdentityProviders.Cache.Clear();



                        // Virtual stores are removed in place, and _pos moves only past the items
                        // that are kept. For disk, virtual, virtual, disk, the two virtual ones
                        // are removed and _pos ends at 2.
                        int _pos = 0;
                        for (int _i = 0, _count = DisplayItems.Count; _i < _count; _i++)
                        {
                            if (DisplayItems[_pos].IsVirtual)
                                DisplayItems.RemoveAt(_pos);
                            else _pos++;
                        }
                        ItemCount = 0;


                        DataProviders.DataProviderStore.ReloadMobileAccounts(subgraph);
                        Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.IsSynchronized = false;


                        // The category set is refreshed, and a freshly loaded Domains set replaces
                        // DomainFolders before the domains are loaded again.
                        View.FileSystemVShellDB.API.UpdateSet(RootSetKind.Categories, CategoryFolders, 100, -1, null);

                        DomainFolders = View.FileSystemVShellDB.API.LoadSet(RootSetKind.Domains, 100, -1, null) as Models.DispatchedOperation;

                        // The root item reloads with an empty callback; nothing waits for it.
                        RootFolder.Items.First().LoadAsync(UIDispatcher, a =>
                        {

                        });

                        int _loaded = 0;
                        foreach (var item in DomainFolders.Items)
                        {
                            var domainNode = item as Models.VShellNode;
                            domainNode.LoadAsync(UIDispatcher, result =>
                            {
                                _loaded++;

                                // When the last domain reports, each category folder is loaded,
                                // the token category's tokens are loaded as well, and the display
                                // items are rebuilt.
                                if (_loaded == DomainFolders.Items.Count)
                                {
                                    var _count = Categories.Count;
                                    for (int i = 0; i < _count; i++)
                                    {
                                        var category = Categories[i];
                                        category.Folder.EnsureLoaded();

                                        if ((category.Folder.Item as FolderTypeInfo).TypeKey == "AccessToken_Folders")
                                        {
                                            category.Folder.EnsureLoaded();
                                            var tokenSet = category.Folder.AllNodes.Where(d => d.Kind == NodeKind.CategoryItems).SingleOrDefault() as Models.DispatchedOperation;
                                            foreach (Models.VShellNode token in tokenSet.Items)
                                            {
                                                token.EnsureLoaded();
                                                token.LoadAsync(UIDispatcher, x =>
                                                {

                                                });
                                            }
                                        }
                                    }

                                    RebuildDisplayItems(result);
                                }
                            });
                        }
                    }
                    break;
                default: break;
            }


        }

        /// <summary>
        /// Closes the open dialog if there is one, clears the display list, saves settings and
        /// provider config, shuts plugins down, and clears loadStarted so that Load can run again.
        /// </summary>
        public static void Shutdown()
        {
            ActiveDialog?.CloseDialog();

            DisplayItems.Clear();
            Settings.Default.Save();
            // SaveConfig receives the inverse of SuppressPrompts.
            DataProviders.DataProviderStore.SaveConfig(!SuppressPrompts);

            PluginLoader.Shutdown();

            loadStarted = false;
        }

        /// <summary>
        /// Icons by key: the lower-case full path for .exe and .dll files, whose icons differ per
        /// file, and the lower-case extension for other files. Failed lookups are not stored.
        /// </summary>
        private static Dictionary<string, BitmapSource> iconCache = new Dictionary<string, BitmapSource>();

        private static ObservableCollection<Models.BackupStore> displayItems;
        /// <summary>
        /// Created on first read. After Load, it holds local disks, then network disks, then
        /// virtual folders in domain order.
        /// </summary>
        public static ObservableCollection<Models.BackupStore> DisplayItems
        {
            get
            {
                if (displayItems == null)
                    displayItems = new ObservableCollection<Models.BackupStore>();
                return displayItems;
            }
        }

        private static ObservableCollection<Models.ShellCategory> categories;

        /// <summary>
        /// Created on first read; RefreshCategories fills it in the order of the category set.
        /// </summary>
        public static ObservableCollection<Models.ShellCategory> Categories
        {
            get
            {
                if (categories == null)
                    categories = new ObservableCollection<Models.ShellCategory>();
                return categories;
            }
        }


        public static ObservableCollection<Models.BackupStore> SpecialFolderItems
        {
            get
            {
                // Null until RefreshCategories has found the Special_Folders category.
                return SpecialFolderCategory == null ? null : SpecialFolderCategory.Observers;
            }

        }

        public static ObservableCollection<Models.BackupStore> VirtualFolderItems
        {
            get
            {
                // Returns the Observers of the Virtual_Folders category, or null when there is
                // none; SingleOrDefault throws if there are two.
                if (Categories == null) return null;
                return Categories
                .Where(d => ((d.Folder.Item as FolderTypeInfo).TypeKey == "Virtual_Folders"))
                .Select(d => d.Observers).SingleOrDefault();
            }
        }

        /// <summary>
        /// Sets a node's thumbnail once, from the shell icon of its file; folders and other kinds
        /// get nothing.
        /// </summary>
        public static void LoadIcon(Models.VShellNode node)
        {
            if (node.IconLoaded) return;

            // Files, file links and file versions take icons, and their records are read as
            // FileNode.
            if (node.Kind == NodeKind.File || node.Kind == NodeKind.FileLink || node.Kind == NodeKind.FileVersion)
            {

                if (string.IsNullOrEmpty((node.Item as FileNode).Extension))
                {
                    // Files without an extension share one default icon, fetched from the first
                    // such file. If fetching fails, the field stays null, the node gets no
                    // thumbnail, and the next such node tries again.
                    if (defaultFileIcon == null)
                    {
                        try
                        {
                            System.Drawing.Icon icon = ShellIconHelper.GetFileIcon(node.FullName, true);

                            if (icon != null)
                            {
                                // The GDI icon goes through a PNG in memory into a WPF decoder,
                                // whose first frame is a BitmapSource the UI can show.
                                System.Drawing.Bitmap bitmap = icon.ToBitmap();
                                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                stream.Seek(0, System.IO.SeekOrigin.Begin);
                                System.Windows.Media.Imaging.PngBitmapDecoder decoder = new System.Windows.Media.Imaging.PngBitmapDecoder(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
                                defaultFileIcon = decoder.Frames[0];
                            }
                        }
                        catch
                        {
                        }

                    }

                    // IconLoaded is set even when the icon is null, so this node is not tried
                    // again.
                    node.Thumbnail = defaultFileIcon;
                    node.IconLoaded = true;
                }
                else
                {
                    BitmapSource image = null;
                    string extension = (node.Item as FileNode).Extension.ToLower();
                    // Executables carry their own icons, so they are keyed by full path; other
                    // files share the icon of their extension.
                    bool isExecutable = extension == ".exe" || extension == ".dll";
                    string key = isExecutable ? node.FullName.ToLower() : extension;

                    if (iconCache.TryGetValue(key, out image) == false)
                    {

                        try
                        {

                            // ExtractAssociatedIcon reads the icon from the executable itself,
                            // while other files ask the shell for the icon of their type.
                            System.Drawing.Icon icon = isExecutable ? System.Drawing.Icon.ExtractAssociatedIcon(key) : ShellIconHelper.GetFileIcon(node.FullName, true);

                            if (icon != null)
                            {
                                System.Drawing.Bitmap bitmap = icon.ToBitmap();
                                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                stream.Seek(0, System.IO.SeekOrigin.Begin);
                                System.Windows.Media.Imaging.PngBitmapDecoder decoder = new System.Windows.Media.Imaging.PngBitmapDecoder(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
                                image = decoder.Frames[0];


                                iconCache.Add(key, image);


                            }
                        }
                        catch
                        {
                        }
                    }

                    node.Thumbnail = image;
                    node.IconLoaded = true;
                }

            }
            else if (node.Kind == NodeKind.Folder)
            {
            }

        }

        /// <summary>
        /// Returns the icon of the file at key, cached under the lower-cased key, and assigns it to
        /// node when one is given. A node that already has its icon gets null back and is left
        /// unchanged.
        /// </summary>
        public static BitmapSource LoadIcon(string key, Models.VShellNode node, bool useCache = true)
        {
            if (node != null && node.IconLoaded) return null;

            BitmapSource image = null;

            key = key.ToLower();
            if (iconCache.TryGetValue(key, out image) == false)
            {
                try
                {
                    // The key is used as a file path; a failing extraction leaves image null and
                    // caches nothing.
                    System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(key);
                    if (icon != null)
                    {
                        System.Drawing.Bitmap bitmap = icon.ToBitmap();
                        System.IO.MemoryStream stream = new System.IO.MemoryStream();
                        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                        stream.Seek(0, System.IO.SeekOrigin.Begin);
                        System.Windows.Media.Imaging.PngBitmapDecoder decoder = new System.Windows.Media.Imaging.PngBitmapDecoder(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.Default);
                        image = decoder.Frames[0];


                        iconCache.Add(key, image);


                    }
                }
                catch
                {
                }
            }

            // When a node is given, the result is stored as its thumbnail and the node is marked
            // loaded, even when the result is null.
            if (node != null)
            {
                node.Thumbnail = image;
                node.IconLoaded = true;
            }
            return image;
        }

        private static BitmapSource defaultFileIcon = null;

        public static UC.ToggleState ViewController = new Controls.ToggleState();


        /// <summary>
        /// Runs the UI dispatcher's queued work of higher priority than Background, then returns.
        /// It does this by pushing a nested frame that ends when a Background item queued first
        /// gets its turn, so it must be called on UIDispatcher's thread.
        /// </summary>
        public static void PumpDispatcher()
        {
            DispatcherFrame _f = new DispatcherFrame();
            var async = UIDispatcher.BeginInvoke(DispatcherPriority.Background, exitFrameCallback, _f);
            Dispatcher.PushFrame(_f);
            // If the frame ended before the queued item ran, the item is aborted so that it is not
            // left in the queue.
            if (async.Status != DispatcherOperationStatus.Completed)
            {
                async.Abort();
            }
        }

        /// <summary>
        /// Setting Continue to false ends the nested frame that PumpDispatcher pushed.
        /// </summary>
        private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback((object frame) =>
        {
            DispatcherFrame dispatcherFrame = frame as DispatcherFrame;
            dispatcherFrame.Continue = false;
            return null;
        });

    }
}
