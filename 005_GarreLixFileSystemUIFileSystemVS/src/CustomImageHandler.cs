/*
 * Acts as a WPF DependencyObject document for a paged file list. It holds groups of FileItem6
 * entries, buffers of pending inserts and deletes, and a registry keyed by "Name2:Label", and it
 * pushes their changes into a QuerySource. Every query-facing member checks
 * FileSystemSyncView.IsInitialized and then works on either DatabaseQuery (FileEntry14 rows) or
 * FileSystemQuery (FolderEntry rows), so buffered items are committed through whichever query the
 * flag selects at commit time. Incoming records pass through LoadRecords into NotifyItemsChanged,
 * which registers them and forwards them to attached PageHost observers. Edits gather through
 * AddItems and QueueDelete and are pushed by CommitPendingItems or dropped by
 * RollbackPendingItems.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Linq;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Linq;
    using System.Data.Linq;
    using System.Windows;
    using System;
    using System.Data.Linq.Mapping;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.UI.FileSystemVShellDB;
    using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
    
    
    public partial class CustomImageHandler : DependencyObject, IPagedDocument {
        
        /// <summary>
        /// Groups whose SortedItems are walked by CommitPendingItems, RollbackPendingItems,
        /// HasPendingChanges and GetAllItems. The constructor creates it empty, and the Groups
        /// setter can replace it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3> groups;
        
        /// <summary>
        /// Stays null until SelectedGroups is assigned, and while it is null both CanRedo and
        /// CanUndo return false.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3> selectedGroups;
        
        /// <summary>
        /// When true, FlatColumns prefixes a standalone leaf with the dotted path built from the
        /// preceding composite members instead of the Path of its query.
        /// </summary>
        private bool useGroupPath = false;
        
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3 lastGroup = null;
        
        /// <summary>
        /// Turns on the extra paging checks in CanRedo and CanUndo. While it is false, CanUndo
        /// needs only a non-empty groups collection and a non-null SelectedGroups.
        /// </summary>
        private bool pagingLimited = false;
        
        #region Public fields
    
        /// <summary>
        /// Backing store for Changed. ApplyFilterText and Flush invoke it at their end when it is
        /// set.
        /// </summary>
        private System.Action changed;
        
        #endregion Public fields
        
        /// <summary>
        /// Sets the three display properties through their dependency properties and calls the
        /// static FileListModel3.Reset before it creates the empty group collection. SelectedGroups
        /// stays null, so the redo and undo checks start out false.
        /// </summary>
        public CustomImageHandler() {
            this.Prefix = "FileSys";
            this.Name = ("FileCustomImageHandler " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table);
            this.Caption = "FileCustomImageHandler";
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3.Reset();
            this.groups = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3>();
        }
        
        #region Public Properties
        
        private int currentPageIndex = 10;
        
        public int CurrentPageIndex {
            get {
                return this.currentPageIndex;
            }
            set {
                this.currentPageIndex = value;
            }
        }
        
        /// <summary>
        /// CanRedo uses this as the minimum number of groups while pagingLimited is true. With the
        /// default of 3 and pagingLimited set, two groups make CanRedo false.
        /// </summary>
        private int prefetchCount = 3;
        
        public int PrefetchCount {
            get {
                return this.prefetchCount;
            }
            set {
                this.prefetchCount = value;
            }
        }
        
        private int cacheSize = 3;
        
        public int CacheSize {
            get {
                return this.cacheSize;
            }
            set {
                this.cacheSize = value;
            }
        }
        
        /// <summary>
        /// Prefix and Name call GetValue directly, so unlike Caption and PageCount they have to be
        /// read on the Dispatcher thread of the object, as WPF requires for dependency properties.
        /// </summary>
        public string Prefix {
            get {
                return ((string)(this.GetValue(PrefixProperty)));
            }
            set {
                this.SetValue(PrefixProperty, value);
            }
        }
        
        public string Name {
            get {
                return ((string)(this.GetValue(NameProperty)));
            }
            set {
                this.SetValue(NameProperty, value);
            }
        }
        
        public string Caption {
            get {
                // The read is wrapped in a callback so that a caller on a worker thread can run it
                // synchronously on the Dispatcher thread through Invoke and get the string back.
                System.Windows.Threading.DispatcherOperationCallback work = delegate(object value)
                {
                    return ((string)(this.GetValue(__1601966735Property)));
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((string)(this.Dispatcher.Invoke(work, new object[] {
                                    null})));
                }
                else {
                    return ((string)(work(null)));
                }
            }
            // The setter does not hop to the Dispatcher, so Caption can only be written on the
            // owning thread.
            set {
                this.SetValue(__1601966735Property, value);
            }
        }
        
        /// <summary>
        /// Observers are held through WeakReference, so registering here does not keep a view
        /// alive. NotifyItemsChanged skips references whose target has been collected and ignores
        /// any target that is not a PageHost.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
        
        public System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                return observers;
            }
            set {
            
            }
        }
        
        private int itemCount = 0;
        
        public int ItemCount {
            get {
                return this.itemCount;
            }
        }
        
        private int pageCount = 0;
        
        public int PageCount {
            get {
                System.Windows.Threading.DispatcherOperationCallback work = delegate(object value)
                {
                    return ((int)(this.GetValue(PageCountProperty)));
                };
                if ((this.Dispatcher.CheckAccess() == false)) {
                    return ((int)(this.Dispatcher.Invoke(work, new object[] {
                                    null})));
                }
                else {
                    return ((int)(work(null)));
                }
            }
            // The comparison goes through the getter, which may marshal to the Dispatcher. The
            // dependency property is written only when the value differs, while the pageCount
            // field is updated on every set.
            set {
                if ((PageCount != value)) {
                    this.SetValue(PageCountProperty, value);
                }
                this.pageCount = value;
            }
        }
        
        public bool IsLoading {
            get {
                return ((bool)(this.GetValue(__711777139Property)));
            }
            set {
        
            }
        }
        
        /// <summary>
        /// Replacing Groups swaps the collection that commit, rollback, HasPendingChanges and
        /// GetAllItems walk.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3> Groups {
            get {
                return this.groups;
            }
            set {
                this.groups = value;
            }
        }
        
        public System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3> SelectedGroups {
            get {
                return this.selectedGroups;
            }
            set {
                this.selectedGroups = value;
            }
        }
        
        /// <summary>
        /// False while groups or selectedGroups holds no page, or when the paging check fails.
        /// </summary>
        public bool CanRedo {
            get {
                if (((groups == null) 
                            || ((groups.Count == 0) 
                            || (selectedGroups == null) 
                            || (selectedGroups.Count == 0) 
                            || (((pagingLimited == true) 
                            && (groups.Count < this.prefetchCount)))))) {
                    return false;
                }
                // Once every guard has passed, the answer depends only on the first selected
                // group: a PageCount of 0 gives false and any positive count gives true.
                return (this.selectedGroups[0].PageCount > 0);
            }
        }
        
        /// <summary>
        /// True when groups is non-empty and SelectedGroups is set. If pagingLimited is true,
        /// SelectedGroups must also be non-empty and its last group's PageCount must differ from
        /// the last group index. Example with pagingLimited true and 4 groups: a last PageCount of
        /// 3 gives false and 2 gives true.
        /// </summary>
        public bool CanUndo {
            get {
                return (((groups != null) 
                            && ((groups.Count != 0) 
                            && ((this.selectedGroups != null) 
                            && ((pagingLimited == false) 
                            || ((this.selectedGroups.Count != 0) 
                            && (this.selectedGroups[(this.selectedGroups.Count - 1)].PageCount != (groups.Count - 1))))))));
            }
        }
        
        /// <summary>
        /// Null until BuildColumns first runs. SortedItems builds it on demand.
        /// </summary>
        private List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> sortedItems = null;
        
        public System.Linq.IOrderedEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> SortedItems {
            get {
                // The columns are built only if none exist yet, with includeExport false. The
                // result is a deferred query sorted by Order, highest first, so after that default
                // build the Order 6 column comes first when the view is initialized and the Order
                // 4 column otherwise. DatabaseQuery and FileSystemQuery take First() of it when no
                // CurrentItem is set.
                if ((sortedItems == null)) {
                    BuildColumns();
                }
                return from d in sortedItems
                       orderby d.Order descending
                       select d;
            }
        }
        
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode currentItem = null;
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode CurrentItem {
            get {
                return this.currentItem;
            }
            set {
                this.currentItem = value;
            }
        }
        
        /// <summary>
        /// Flattens the children of CurrentItem into display columns. A group marker starts a blank
        /// entry, a plain leaf becomes its own entry, and a run of composite members collapses into
        /// one entry whose dotted name is rewritten at the end. New FileNode objects and a new
        /// array are built on every read.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] FlatColumns {
            get {
                if ((this.currentItem == null)) {
                    return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[0];
                }
                List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> list = new List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
                // Holds the header entry created for the current composite run. If a group marker
                // arrives before a leaf closes that run, the header is taken out of the list
                // again.
                List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> derivedForeignKey = new List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode root = null;
                string rootPath = "";
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode item in this.currentItem.Children) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode outerItem = item;
                    // A group marker discards any unfinished composite header, adds an empty-named
                    // root that later composite children of the group rename, and resets the
                    // dotted prefix.
                    if ((outerItem.Container is GroupMarker)) {
                        root = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode();
                        root.DisplayName = "";
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode nestedQueryRemove in derivedForeignKey) {
                            list.Remove(nestedQueryRemove);
                        }
                        derivedForeignKey.Clear();
                        list.Add(root);
                        rootPath = "";
                    }
                    else {
                        // A leaf whose parent is not composite stands alone. Its name gets the
                        // Path of its query, or rootPath when useGroupPath is set, its binding is
                        // copied, and any open composite run is closed by clearing root.
                        if (((outerItem.IsComposite == false) 
                                    && ((outerItem.Parent == null) || (outerItem.Parent.IsComposite == false)))) {
                            GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode standard = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode();
                            if ((useGroupPath == false)) {
                                standard.DisplayName = (outerItem.DatabaseQuery.Path + outerItem.DisplayName);
                            }
                            else {
                                standard.DisplayName = (rootPath + outerItem.DisplayName);
                            }
                            standard.ColumnBinding = outerItem.ColumnBinding;
                            list.Add(standard);
                            root = null;
                            derivedForeignKey.Clear();
                        }
                        else {
                            // Composite members share one root. The first member creates it and
                            // marks it removable. A later member replaces the name when its
                            // container sits directly under a group marker and otherwise appends
                            // ".name", so members Address then City give "Address.City".
                            if ((root == null)) {
                                root = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode();
                                root.DisplayName = outerItem.DisplayName;
                                list.Add(root);
                                derivedForeignKey.Add(root);
                            }
                            else {
                                if ((outerItem.Container.Parent is GroupMarker)) {
                                    root.DisplayName = outerItem.DisplayName;
                                }
                                else {
                                    root.DisplayName = (root.DisplayName + ("." + outerItem.DisplayName));
                                }
                            }
                            // The root always carries the binding of the latest member. A leaf
                            // member ends the run, so its header is kept. A composite member
                            // extends rootPath by its name plus a dot.
                            root.ColumnBinding = outerItem.ColumnBinding;
                            if ((outerItem.IsComposite == false)) {
                                derivedForeignKey.Clear();
                            }
                            else {
                                rootPath = (rootPath + (outerItem.DisplayName + "."));
                            }
                        }
                    }
                }
                // The second pass rewrites each dotted name from the innermost part outwards with
                // the MemberAccessFmt resource, passing the outer part as argument 0 and the text
                // built so far as argument 1. For "a.b.c" it starts with "c", then Format(fmt,
                // "b", "c"), then Format(fmt, "a", that result). A name without a dot is left as
                // it is.
                for (int j = 0; (j < list.Count); j = (j + 1)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode item = list[j];
                    string[] nameParts = item.DisplayName.Split('.');
                    if ((nameParts.Length > 0)) {
                        string modifiedName = nameParts[(nameParts.Length - 1)];
                        for (int l = 0; (l < (nameParts.Length - 1)); l = (l + 1)) {
                            modifiedName = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, nameParts[((nameParts.Length - 2) 
                                            - l)], modifiedName);
                        }
                        item.DisplayName = modifiedName;
                    }
                    // Only the final entry of the flattened list is flagged IsLast.
                    if ((j == (list.Count - 1))) {
                        item.IsLast = true;
                    }
                }
                return list.ToArray();
            }
        }
        
        /// <summary>
        /// Reports the PageCount of CurrentItem, or 0 when no CurrentItem is set.
        /// </summary>
        public int ColumnCount {
            get {
                if ((this.currentItem == null)) {
                    return 0;
                }
                return this.currentItem.PageCount;
            }
        }
        
        public QuerySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> DatabaseQuery {
            get {
                // Takes the query of CurrentItem, or of the first column of SortedItems when none
                // is set, and rebinds its Source on every read: to FileEntries when assigned,
                // otherwise to the PendingRecords of the data context. Each read therefore changes
                // state, and Title, AddItems, commit and rollback all go through it.
                QuerySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> source = ((this.currentItem != null) 
                            ? (this.currentItem.DatabaseQuery as QuerySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>) 
                            : (this.SortedItems.First().DatabaseQuery as QuerySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>));
                if ((FileEntries != null)) {
                    source.Source = FileEntries;
                }
                else {
                    source.Source = GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.Instance.PendingRecords;
                }
                return source;
            }
        }
        
        public QuerySource<FolderEntry> FileSystemQuery {
            get {
                // Uses the same selection as DatabaseQuery for FolderEntry rows. Source becomes
                // FileRecords when it is assigned, otherwise
                // FileSystemSyncView.DataContext.FolderEntries.
                QuerySource<FolderEntry> source = ((this.currentItem != null) 
                            ? (this.currentItem.DatabaseQuery as QuerySource<FolderEntry>) 
                            : (this.SortedItems.First().DatabaseQuery as QuerySource<FolderEntry>));
                if ((FileRecords != null)) {
                    source.Source = FileRecords;
                }
                else {
                    source.Source = FileSystemSyncView.DataContext.FolderEntries;
                }
                return source;
            }
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.LogHandler Context = null;
        
        /// <summary>
        /// Fills the column list, adding the child and export columns when the synchronized view is initialized.
        /// </summary>
        public void BuildColumns(bool includeExport = false) {
            // Each call replaces the previous column list completely.
            this.sortedItems = new List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
            // Collects the Order 0 and Order 1 columns so the child-binding columns can receive
            // them as their key columns.
            List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> keyColumns = new List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode column;
            if ((FileSystemSyncView.IsInitialized == true)) {
                // This branch uses Orders 0 to 6, or 0 to 7 with includeExport, giving 7 or 8
                // columns. Only the Order 4 column gets the extra true argument.
                column = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new FileIdPathBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(new string[] { "FileID" }), new ApplicationIdSort<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(false, false, false), 0);
                this.sortedItems.Add(column);
                keyColumns.Add(column);
                column = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new ApplicationPathBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(new string[] { "ApplicationID" }), new FileIdSort<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(false, false, false), 1);
                this.sortedItems.Add(column);
                keyColumns.Add(column);
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new CompositeKeyBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(new string[] { "ApplicationID", "FileID" }), new AssocWeightCriterion<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(true, true, false), 2));
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new CompositeKeyLookupBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(new string[] { "ApplicationID", "FileID" }), new CmdLineParametersCriterion<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(true, false, false), 3));
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new CompositeKeyGroupBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(new string[] { "ApplicationID", "FileID" }), new CompositeStep<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(true, true, false), 4, true));
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new ChildrenBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(keyColumns.ToArray()), new ApplicationRefStep<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(false, false, false), 5));
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new ChildrenListBinding<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(keyColumns.ToArray()), new ChildListOptions<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(false, false, false), 6));
                if ((includeExport == true)) {
                    this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new ArrayProvider(keyColumns.ToArray()), new CurrentTableStep<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(), 7));
                }
            }
            else {
                // Without the synchronized view the same first five columns are built over
                // FolderEntry with Orders 0 to 4, and includeExport has no effect here.
                column = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new FileIdPathBinding<FolderEntry>(new string[] { "FileID" }), new ApplicationIdSort<FolderEntry>(false, false, false), 0);
                this.sortedItems.Add(column);
                keyColumns.Add(column);
                column = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new ApplicationPathBinding<FolderEntry>(new string[] { "ApplicationID" }), new FileIdSort<FolderEntry>(false, false, false), 1);
                this.sortedItems.Add(column);
                keyColumns.Add(column);
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new CompositeKeyBinding<FolderEntry>(new string[] { "ApplicationID", "FileID" }), new AssocWeightCriterion<FolderEntry>(true, true, false), 2));
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new CompositeKeyLookupBinding<FolderEntry>(new string[] { "ApplicationID", "FileID" }), new CmdLineParametersCriterion<FolderEntry>(true, false, false), 3));
                this.sortedItems.Add(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new CompositeKeyGroupBinding<FolderEntry>(new string[] { "ApplicationID", "FileID" }), new CompositeStep<FolderEntry>(true, true, false), 4, true));
            }
        }
        
        public bool IsDirty {
            get {
                return false;
            }
        }
        
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion[] slots = null;
        
        /// <summary>
        /// The empty array is created on first read, so Slots never returns null.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion[] Slots {
            get {
                if ((this.slots == null)) {
                    this.slots = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion[0];
                }
                return this.slots;
            }
        }
        #endregion Public Properties
        
        #region Internal & Private Methods
        
        public System.Action Changed {
            get => changed;
            set => changed = value;
        }
        
        /// <summary>
        /// Parses filter text into a FilterParserState and installs it as Mode. Blank text clears
        /// Mode instead. Changed is raised afterwards in both cases.
        /// </summary>
        private void ApplyFilterText() {
            string application = "";
            if ((string.IsNullOrWhiteSpace(application) == false)) {
                // Trailing spaces and "&" characters are trimmed before parsing.
                application = application.TrimEnd(" &".ToCharArray());
                GarreLix.FileSystem.UI.FileSystemVShellDB.FilterParserState parser = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterParserState();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression current = parser;
                List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken> tokens = new List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken>();
                List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken> newTokens = null;
                GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken rootToken = new GarreLix.FileSystem.UI.FileSystemVShellDB.RootToken();
                int startCharIndex = 0;
                int inc = 0;
                // SkipWhitespace reports through inc how many leading characters to skip, and
                // parsing starts after them.
                GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.SkipWhitespace(0, application, null, true, ref inc);
                startCharIndex = (startCharIndex + inc);
                // The parse mode is set on the static QueryToken.Mode, so the setting is shared
                // beyond this call.
                GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken.Mode = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken.ParseMode.Strict;
                int r;
                bool charsParsed = false;
                // Each successful ParseToken appends its tokens, moves startCharIndex to the
                // Offset of the last new token plus inc, and continues with the Successor of the
                // first new token. The first failure sets charsParsed and drops parser, which ends
                // the loop and stops the result from being installed.
                while (((startCharIndex < application.Length) 
                            && ((charsParsed == false) && (current != null)))) {
                    if (current.ParseToken(startCharIndex, application, rootToken, out inc, out newTokens, out r)) {
                        tokens.AddRange(newTokens);
                        startCharIndex = ((newTokens[(newTokens.Count - 1)].Offset + inc));
                        current = ((charsParsed != true) 
                                    ? newTokens[0].Successor
                                    : null);
                        continue;
                    }
                    charsParsed = true;
                    parser = null;
                }
                // The parse is accepted only if the walk came back to the parser itself and the
                // parser reports IsActive. The previous Mode is then removed from the cache of the
                // current query before the new one replaces it.
                if (((parser != null) 
                            && ((current == parser) 
                            && parser.IsActive))) {
                    if ((this.Mode != null)) {
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            this.FileSystemQuery.RemoveFromCache(this.Mode);
                        }
                        else {
                            this.DatabaseQuery.RemoveFromCache(this.Mode);
                        }
                    }
                    this.Mode = parser;
                }
            }
            else {
                this.Mode = null;
            }
            if ((this.Changed != null)) {
                this.Changed();
            }
        }
        
        /// <summary>
        /// Clears the filter through Mode and then raises Changed when it is set.
        /// </summary>
        public void Flush() {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion.SuppressNotifications = true;
            GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion.SuppressNotifications = false;
            this.Mode = null;
            if ((this.Changed != null)) {
                this.Changed();
            }
        }
        
        #endregion
        
    #region Insert, Update, and Delete Methods
        
        public void OnInitialized() {
        }
        
        public void OnDetached() {
        }
        
        /// <summary>
        /// When set, FileSystemQuery binds to this sequence instead of
        /// FileSystemSyncView.DataContext.FolderEntries.
        /// </summary>
        private System.Collections.Generic.IEnumerable<FolderEntry> fileRecords = null;
        
        public System.Collections.Generic.IEnumerable<FolderEntry> FileRecords {
            get {
                return this.fileRecords;
            }
            set {
                this.fileRecords = value;
            }
        }
        
        /// <summary>
        /// When set, DatabaseQuery binds to this sequence instead of the PendingRecords of the data
        /// context.
        /// </summary>
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> fileEntries = null;
        
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> FileEntries {
            get {
                return this.fileEntries;
            }
            set {
                this.fileEntries = value;
            }
        }
        
        /// <summary>
        /// Holds items added while no ActiveGroup is set. AddItems creates it on first use,
        /// ClearPendingInserts and RemoveDeletedItems empty it, and CommitPendingItems sets it to
        /// null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6> pendingInserts = null;
        
        /// <summary>
        /// Holds items passed to QueueDelete. CommitPendingItems and RollbackPendingItems consume
        /// it and set it to null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6> pendingDeletes = null;
        
        /// <summary>
        /// Prepares the item, then hands it to the current query only if it is unsaved. Setting
        /// IsSaved afterwards means a second call for the same item queues nothing, so
        /// CommitPendingItems can run over both group items and pendingInserts without inserting
        /// anything twice.
        /// </summary>
        private void QueueInsert(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 d) {
            d.Prepare();
            if ((d.IsSaved == false)) {
                if ((FileSystemSyncView.IsInitialized == false)) {
                    this.FileSystemQuery.InsertOnSubmit((d.Record as FolderEntry));
                }
                else {
                    this.DatabaseQuery.InsertOnSubmit((d.Record as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14));
                }
                d.IsSaved = true;
                d.Status = ContentMode.Compact;
            }
        }
        
        /// <summary>
        /// Queues every group item and pending insert for insertion and every saved pending delete
        /// for removal on the current query, then marks the view as saved and clears
        /// FileItem6.HasChanges. If that query cannot write, it returns before touching any buffer
        /// or flag.
        /// </summary>
        public void CommitPendingItems(bool refresh) {
            if ((((FileSystemSyncView.IsInitialized == true) 
                        && (this.DatabaseQuery.CanWrite == false)) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && (this.FileSystemQuery.CanWrite == false)))) {
                return;
            }
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 d;
#region Buffer query inserts
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3 w in this.groups) {
                if (((w.SortedItems == null) 
                            || (w.SortedItems.Count == 0))) {
                    continue;
                }
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 j in w.SortedItems) {
                    this.QueueInsert(j);
                }
            }
            if (pendingInserts != null) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 j in pendingInserts) {
                    this.QueueInsert(j);
                }
            }
#endregion Buffer query inserts
            // The pendingInserts buffer, queued the same way above, is released here.
            pendingInserts = null;
#region Buffer query deletes
            // Only items that are already saved are passed to RemoveOnSubmit. Unsaved ones are
            // dropped along with the buffer.
            if ((pendingDeletes != null)) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 g in pendingDeletes) {
                    d = g;
                    if ((d.IsSaved == true)) {
                        if ((FileSystemSyncView.IsInitialized == false)) {
                            this.FileSystemQuery.RemoveOnSubmit((d.Record as FolderEntry));
                        }
                        else {
                            this.DatabaseQuery.RemoveOnSubmit((d.Record as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14));
                        }
                    }
                }
                pendingDeletes = null;
            }
#endregion Buffer query deletes
            // These flags are set even when no buffer held anything.
            FileSystemSyncView.ChangesSaved = true;
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6.HasChanges = false;
        }
        
        /// <summary>
        /// Empties pendingInserts but keeps the collection, whereas CommitPendingItems sets it to
        /// null.
        /// </summary>
        public void ClearPendingInserts() {
            if ((this.pendingInserts != null)) {
                this.pendingInserts.Clear();
            }
        }
        
        /// <summary>
        /// Empties pendingInserts, then flags and removes, in each group's Items, the entries that
        /// are saved and not yet flagged deleted. The matches are copied to an array first so the
        /// collection is not changed while it is being enumerated.
        /// </summary>
        public void RemoveDeletedItems() {
            if ((pendingInserts != null)) {
                this.pendingInserts.Clear();
            }
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3 group in this.groups) {
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6[] deleted = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(group.Items, (d => ((d.IsDeleted == false) 
                                        && (d.IsSaved == true)))));
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 d in deleted) {
                    d.IsDeleted = true;
                    group.Items.Remove(d);
                }
            }
        }
        
        /// <summary>
        /// Undoes buffered edits, returning early without any change if the current query cannot
        /// write. Pending deletes lose their IsPendingDelete flag and that buffer is dropped.
        /// Unsaved items are removed from pendingInserts and from each group's SortedItems, while
        /// saved items stay where they are.
        /// </summary>
        public void RollbackPendingItems(bool refresh) {
            if ((((FileSystemSyncView.IsInitialized == true) 
                        && (this.DatabaseQuery.CanWrite == false)) 
                        || ((FileSystemSyncView.IsInitialized == false) 
                        && (this.FileSystemQuery.CanWrite == false)))) {
                return;
            }
            // Cancel all pending deletes
            if ((pendingDeletes != null)) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 d in pendingDeletes) {
                    d.IsPendingDelete = false;
                }
                this.pendingDeletes = null;
            }
            // Remove all recently inserted records
            if ((pendingInserts != null)) {
                // Unsaved items are copied to an array first, because removing entries while
                // enumerating the collection would throw.
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6[] deleted = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(pendingInserts, (d => (d.IsSaved == false))));
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 j in deleted) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 outerItem = j;
                    this.pendingInserts.Remove(outerItem);
                }
            }
            // Remove all recently inserted records from all queries
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3 w in this.groups) {
                if (((w.SortedItems == null) 
                            || (w.SortedItems.Count == 0))) {
                    continue;
                }
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6[] deleted = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(w.SortedItems, (d => (d.IsSaved == false))));
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 g in deleted) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 outerItem = g;
                    w.SortedItems.Remove(outerItem);
                }
            }
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6.HasChanges = false;
        }
        
        // If operation is pending returns true, otherwise returns false.
        public bool HasPendingChanges {
            get {
                // Only pendingInserts and group SortedItems are counted. Any group with a
                // non-empty SortedItems makes this true whether or not its items are saved.
                // Pending deletes are reported separately by HasPendingDeletes.
                if (((this.pendingInserts != null) 
                            && (this.pendingInserts.Count > 0))) {
                    return true;
                }
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3 x in this.groups) {
                    if (((x.SortedItems == null) 
                                || (x.SortedItems.Count == 0))) {
                        continue;
                    }
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// Retrieves an array of all the items of the groups together with the pending inserts.
        /// </summary>
        /// <returns>An array of the group items and the pending inserts.</returns>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6[] GetAllItems() {
            System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6> results = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 d;
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3 x in this.Groups) {
                if ((x.SortedItems == null)) {
                    continue;
                }
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 k in x.SortedItems) {
                    d = k;
                    // A group item that is also in pendingInserts is skipped here and added once
                    // from pendingInserts below, so it appears after all group-only items.
                    // Contains is a linear search, so the cost grows with the number of group
                    // items times the number of pending inserts.
                    if (((this.pendingInserts == null) 
                                || (this.pendingInserts.Contains(d) == false))) {
                        results.Add(d);
                    }
                }
            }
            if ((pendingInserts != null)) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 vv in pendingInserts) {
                    d = vv;
                    results.Add(d);
                }
            }
            return results.ToArray();
        }
        
        /// <summary>
        /// Sends items into pendingInserts when no ActiveGroup is set and into ActiveGroup.Items
        /// otherwise, creating either collection on first use. A non-deleted item is added only if
        /// no existing entry satisfies matcher.Matches with that item as Target, and its Parent is
        /// set to the current query. A deleted item is registered in _880834329 under
        /// "Name2:Label", so Name2 42 and Label Docs give "42:Docs". If the key already exists, the
        /// registered item only takes the new Entity.
        /// </summary>
        public void AddItems(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6[] items) {
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 existingItem;
            if ((this.ActiveGroup == null)) {
                FirstKeyMatchContext matcher = new FirstKeyMatchContext();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 item in items) {
                    matcher.Target = item;
                    if ((this.pendingInserts == null)) {
                        this.pendingInserts = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();
                    }
                    if ((item.IsDeleted == false)) {
                        if ((this.pendingInserts.Where(matcher.Matches).Count() == 0)) {
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                item.Parent = this.FileSystemQuery;
                            }
                            else {
                                item.Parent = this.DatabaseQuery;
                            }
                            this.pendingInserts.Add(item);
                        }
                    }
                    else {
                        if ((_880834329.TryGetValue((item.Name2.ToString() + (":" + item.Label.ToString())), out existingItem) == false)) {
                            _880834329.Add((item.Name2.ToString() + (":" + item.Label.ToString())), item);
                        }
                        else {
                            existingItem.Entity = item.Entity;
                        }
                    }
                }
            }
            else {
                GroupMatcher matcher = new GroupMatcher();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 v in items) {
                    matcher.Target = v;
                    if ((this.ActiveGroup.Items == null)) {
                        this.ActiveGroup.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();
                    }
                    if ((v.IsDeleted == false)) {
                        if ((this.ActiveGroup.Items.Where(matcher.Matches).Count() == 0)) {
                            if ((FileSystemSyncView.IsInitialized == false)) {
                                v.Parent = this.FileSystemQuery;
                            }
                            else {
                                v.Parent = this.DatabaseQuery;
                            }
                            this.ActiveGroup.Items.Add(v);
                        }
                    }
                    else {
                        // In the ActiveGroup path a newly registered deleted item is also added to
                        // ActiveGroup.Items, which the pendingInserts path does not do.
                        if ((_880834329.TryGetValue((v.Name2.ToString() + (":" + v.Label.ToString())), out existingItem) == false)) {
                            _880834329.Add((v.Name2.ToString() + (":" + v.Label.ToString())), v);
                            this.ActiveGroup.Items.Add(v);
                        }
                        else {
                            existingItem.Entity = v.Entity;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Registers each item under the Name2:Label key of its Entity, replacing any earlier
        /// entry, and sets its Parent to the current query. Added and Updated records go to
        /// ActiveGroup.UpdateItem on each live, attached PageHost, and Deleted records go to its
        /// RemoveItem. Records with any other Change value are registered but not forwarded.
        /// </summary>
        public void NotifyItemsChanged(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6[] items) {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2 storedItem;
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 j in items) {
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 item = j;
                storedItem = item.Entity;
                if (_880834329.ContainsKey((storedItem.Name2.ToString() + (":" + storedItem.Label.ToString())))) {
                    _880834329[(storedItem.Name2.ToString() + (":" + storedItem.Label.ToString()))] = item;
                }
                else {
                    _880834329.Add((storedItem.Name2.ToString() + (":" + storedItem.Label.ToString())), item);
                }
                if ((FileSystemSyncView.IsInitialized == false)) {
                    item.Parent = this.FileSystemQuery;
                }
                else {
                    item.Parent = this.DatabaseQuery;
                }
                bool NeedsInsert = (item.Record.Change == ChangeKind.Added);
                bool NeedsUpdate = (item.Record.Change == ChangeKind.Updated);
                bool NeedsDelete = (item.Record.Change == ChangeKind.Deleted);
                if (((NeedsInsert == true) 
                            || ((NeedsUpdate == true) 
                            || (NeedsDelete == true)))) {
                    foreach (System.WeakReference k in this.Observers) {
                        if (((k.IsAlive == false) 
                                    || (k.Target == null))) {
                            continue;
                        }
                        GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost target = (k.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.PageHost);
                        if (((target != null) 
                                    && (target.IsAttached == true))) {
                            // Inserts and updates need an attached ActiveGroup on the host, while
                            // a delete goes to the host itself even without one.
                            if (((NeedsInsert == true) 
                                        || (NeedsUpdate == true))) {
                                if (((target.ActiveGroup != null) 
                                            && (target.ActiveGroup.IsAttached == true))) {
                                    target.ActiveGroup.UpdateItem(item, NeedsInsert, NeedsUpdate);
                                }
                            }
                            else {
                                target.RemoveItem(item);
                            }
                        }
                    }
                }
            }
        }
        
        public bool HasPendingDeletes {
            get {
                return ((pendingDeletes != null) 
                            && (pendingDeletes.Count > 0));
            }
        }
        
        /// <summary>
        /// Every item is buffered, but only saved ones are flagged IsPendingDelete, and only those
        /// reach RemoveOnSubmit at commit. There is no duplicate check, so queuing an item twice
        /// adds it twice.
        /// </summary>
        public void QueueDelete(GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 Item) {
            if ((Item.IsSaved == true)) {
                Item.IsPendingDelete = true;
            }
            if ((pendingDeletes == null)) {
                pendingDeletes = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();
            }
            pendingDeletes.Add(Item);
        }
        
        /// <summary>
        /// Can be called from any thread: off the Dispatcher thread it re-invokes itself
        /// synchronously there and returns. An Added record gets a fresh FileItem6, and any other
        /// record must already be registered. Each tracked item is marked changed,
        /// FileItem6.HasChanges is set, and the whole batch then goes to NotifyItemsChanged in
        /// input order.
        /// </summary>
        public void LoadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records) {
            if ((this.Dispatcher.CheckAccess() == false)) {
                System.Action<GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]> del = LoadRecords;
                this.Dispatcher.Invoke(del, args: new object[] {
                            records});
                return;
            }
            System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6> results = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14 source;
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6 tracked;
            // The foreach casts each RecordBase to FileEntry14, so a record of another type throws
            // InvalidCastException and stops the batch before NotifyItemsChanged runs.
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14 item in records) {
                source = item;
                if ((source.Change == ChangeKind.Added)) {
                    tracked = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6(source);
                }
                else {
                    if ((_880834329.TryGetValue((source.Name2.ToString() + (":" + source.Label.ToString())), out tracked) == false)) {
                        // A record whose Change is not Added must already be registered under
                        // "Name2:Label". A record with an unknown key is skipped; the other items
                        // of the batch still reach NotifyItemsChanged.
                        continue;
                    }
                }
                tracked.IsChanged = true;
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6.HasChanges = true;
                results.Add(tracked);
            }
            this.NotifyItemsChanged(results.ToArray());
        }
        
        #endregion
        
        #region Public properties
        
        /// <summary>
        /// Reads and writes the FilterPath of the current mode's query (FileSystemQuery before the
        /// synchronized view is initialized, DatabaseQuery after), so each access also rebinds
        /// that query's source.
        /// </summary>
        public string Title {
            get {
                if ((FileSystemSyncView.IsInitialized == false)) {
                    return this.FileSystemQuery.FilterPath;
                }
                return this.DatabaseQuery.FilterPath;
            }
            set {
                if ((FileSystemSyncView.IsInitialized == false)) {
                    this.FileSystemQuery.FilterPath = value;
                }
                else {
                    this.DatabaseQuery.FilterPath = value;
                }
            }
        }

        /// <summary>
        /// Backing store of Mode, which Reload reapplies. Assigning the field directly skips the
        /// SetQuery call that the Mode setter makes.
        /// </summary>
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression FilterRoot = null;
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression Mode {
            get {
                return this.FilterRoot;
            }
            set {
                // Setting Mode always rebinds the query and resets paging. Clearing it also
                // empties Title, which goes through the current mode's query and so rebinds its
                // source.
                this.FilterRoot = value;
                if ((value != null)) {
                    this.SetQuery(this.FilterRoot);
                }
                else {
                    this.SetQuery(null);
                    this.Title = "";
                }
            }
        }
        #endregion
        
        #region Converter
        
        /// <summary>
        /// A static filter: the setter stores the value in __1339079389, gets a string from
        /// ResetCache on the QuerySource type of the current mode, and folds that string into the
        /// static Title3. The first string is taken as it is. Later ones are combined through the
        /// AndOperator Format, with the old Title3 as argument 0 and the new string as argument 1,
        /// so "A" then "B" give Format(fmt, "A", "B").
        /// </summary>
        public static GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression CurrentFilter {
            get {
                return CustomImageHandler.__1339079389;
            }
            set {
                CustomImageHandler.__1339079389 = value;
                string newVal = null;
                if ((FileSystemSyncView.IsInitialized == false)) {
                    newVal = QuerySource<FolderEntry>.ResetCache(value);
                }
                else {
                    newVal = QuerySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>.ResetCache(value);
                }
                if ((string.IsNullOrEmpty(Title3) == true)) {
                    Title3 = newVal;
                }
                else {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator formatHolder = new GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator();
                    Title3 = string.Format(formatHolder.Format, Title3, newVal);
                }
            }
        }

        /// <summary>
        /// Shared by all instances and changed only through the Title3 setter, so the combined text
        /// grows with each CurrentFilter write until it is assigned directly.
        /// </summary>
        private static string title3;
        
        public static string Title3 {
            get => title3;
            set => title3 = value;
        }
        
        /// <summary>
        /// Returns the accumulated Title3 after adding this filter, so consecutive calls return
        /// longer combined keys unless Title3 is cleared in between.
        /// </summary>
        public string GetKeyFor(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression filter) {
            CurrentFilter = filter;
            return Title3;
        }
        
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode FindItem(string column) {
            return null;
        }
        
        /// <summary>
        /// Reapplies the current FilterRoot through SetQuery without changing Title or raising
        /// Changed.
        /// </summary>
        public void Reload() {
            this.SetQuery(this.FilterRoot);
        }
        #endregion
    }
}

#pragma warning restore 1591
