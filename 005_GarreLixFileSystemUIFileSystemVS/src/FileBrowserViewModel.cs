/*
 * Holds the browsing state for a file-entry view as a WPF DependencyObject: the page groups, the
 * selected pages, a list of FileNode objects whose root query serves as DataTable, and five filter
 * columns. Each change to a filter column is checked and then joined into one expression string.
 * That string is parsed into a FileQueryNode, stored through Mode and applied with ApplyFilter;
 * Changed is raised afterwards. Edits are kept in three places until CommitChanges queues them on
 * DataTable or RevertChanges drops them: staged new items in cachedItems, per-group AlternateView
 * items, and pendingRemovals. Incoming records go through LoadRecords and UpdateItems into
 * itemCache, and each live ChildView held by weak reference in Observers is notified.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Xml.Linq;
    
    
    public partial class FileBrowserViewModel : 
            System.Windows.DependencyObject, 
            GarreLix.FileSystem.UI.FileSystemVShellDB.IPagedDocument {
        
        // 建構函式
        public FileBrowserViewModel() {
            // Sets the Title, Name and Label dependency properties, then calls the static
            // TreeNode.Reset and creates an empty group collection. sortedGroups is left null, so
            // CanRedo and CanUndo report false until SelectedPages is assigned.
            this.Title6 = "FileSys";
            this.Name = ("FileBrowseable " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table);
            string label = "FileBrowseable";
            this.Label = label;
            GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode.Reset();
            groupItems = new ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode>();

        }
        
        // 成員 CurrentPageIndex
        public int CurrentPageIndex {
            get {
                // Returns the minRecordsPerPage field, which starts at 10; the setter writes the
                // same field.
                return this.minRecordsPerPage;
            }
            set {
                this.minRecordsPerPage = value;
            }
        }
        
        // 成員 BlockSize
        public int BlockSize {
            get {
                return this.blockSize;
            }
            set {
                this.blockSize = value;
            }
        }
        
        // 成員 Title6
        public string Title6 {
            get {
                // GetValue and SetValue on a DependencyObject must run on the thread that owns it,
                // so this getter and setter, unlike Label and PageCount, have to be called from
                // the dispatcher thread.
                return ((string)(this.GetValue(TitleProperty)));
            }
            set {
                this.SetValue(TitleProperty, value);
            }
        }
        // 成員 Name
        public string Name {
            get {
                return ((string)(this.GetValue(NameProperty)));
            }
            set {
                this.SetValue(NameProperty, value);
            }
        }
        
        // 成員 Label
        public string Label {
            get {
                // When called from another thread, the read is marshalled synchronously onto the
                // owning dispatcher with Invoke, because GetValue may only run on that thread; the
                // one-element argument array is ignored by the callback.
                System.Windows.Threading.DispatcherOperationCallback getValue = (object arg) => {
                    return ((string)(this.GetValue(LabelProperty)));
                };
                if (!this.Dispatcher.CheckAccess()) {
                    return ((string)(this.Dispatcher.Invoke(getValue, new object[1])));
                }
                else {
                    return ((string)(getValue(null)));
                }
            }
            set {
                this.SetValue(LabelProperty, value);
            }
        }
        
        // 成員 PageCount
        public int PageCount {
            get {
                // Uses the same dispatcher marshalling as Label, so PageCount can be read from a
                // worker thread; the result is unboxed to int.
                System.Windows.Threading.DispatcherOperationCallback getValue = (object arg) => {
                    return ((int)(this.GetValue(PageCountProperty)));
                };
                if (!this.Dispatcher.CheckAccess()) {
                    return ((int)(this.Dispatcher.Invoke(getValue, new object[1])));
                }
                else {
                    return ((int)(getValue(null)));
                }
            }
            set {
                // The dependency property is written only when the value differs, which avoids a
                // needless change notification; the getter call may itself marshal to the
                // dispatcher. The pageCount field copy is updated on every set, whether or not the
                // value changed.
                if ((this.PageCount != value)) {
                    this.SetValue(PageCountProperty, value);
                }
                this.pageCount = value;
            }
        }
        // 成員 Observers
        public System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                // Returns the live list of weak references that UpdateItems walks to notify
                // ChildView instances; callers register a view by adding to this list.
                return this.subscribers;
            }
            set {
            }
        }
        
        // 成員 ItemCount
        public int ItemCount {
            get {
                return this.totalCount;
            }
        }
        
        // 成員 CanRedo
        public bool CanRedo {
            get {
                // Redo needs at least one group. When paged, the group count must also reach
                // blockSize (3 by default). A first selected page must exist and have a positive
                // PageCount.
                return (((null != this.groupItems)
                            && ((0 != this.groupItems.Count)
                                && (!(this.isPaged)
                                        || (this.groupItems.Count >= this.blockSize)))) 
                            && (null != this.sortedGroups) && (0 != this.sortedGroups.Count) && (0 < this.sortedGroups[0].PageCount));
            }
        }
        
        // 成員 Groups
        public System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode> Groups {
            get {
                return this.groupItems;
            }
            set {
                this.groupItems = value;
            }
        }

        // 成員 IsAscending
        public bool IsAscending {
            get {
                return ((bool)(this.GetValue(IsAscendingProperty)));
            }
            set {
            }
        }
        
        // 成員 SelectedPages
        public System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode> SelectedPages {
            get {
                return this.sortedGroups;
            }
            set {
                this.sortedGroups = value;
            }
        }

        // 成員 CanUndo
        public bool CanUndo {
            get {
                // Undo needs a non-empty group list and a non-null SelectedPages. When paged, at
                // least one page must be selected, and the last selected page's PageCount must
                // differ from the last group index. Example: with 4 groups and a last selected
                // PageCount of 3, CanUndo is false; with PageCount 2 it is true.
                return (((null != this.groupItems)
                            && (0 != this.groupItems.Count)) 
                            && ((null != this.sortedGroups) 
                            && (!(this.isPaged) 
                            || ((0 != this.sortedGroups.Count) 
                            && !(this.sortedGroups[(this.sortedGroups.Count - 1)].PageCount == (this.groupItems.Count - 1))))));
            }
        }
        
        // 成員 SortedItems
        public System.Linq.IOrderedEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>
         SortedItems {
            get {
                // Builds allNodes on first use, so reading SortedItems, or DataTable when no
                // CurrentItem is set, is enough to create the root node.
                if ((null == this.allNodes)) {
                    this.InitializeNodes(false);
                }
                // OrderByDescending is deferred and stable: the sort runs each time the result is
                // enumerated, highest Priority comes first, and nodes with equal Priority keep
                // their list order.
                return System.Linq.Enumerable.OrderByDescending<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode, long>(this.allNodes, ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) => d.Priority));
            }
        }

        // 成員 CurrentItem
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode CurrentItem {
            get {
                return this.rootNode;
            }
            set {
                this.rootNode = value;
            }
        }
        
        // 成員 FieldPaths
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] FieldPaths {
            get {
                // With no current node, an empty array is returned instead of null, so callers can
                // always enumerate the result.
                if ((null == this.rootNode)) {
                    return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[0];
                }
                // paths collects the output entries. pending holds entries that were started by
                // composite nodes and not yet closed by a non-composite node; such entries are
                // removed from paths if a group marker arrives first. prefix accumulates the
                // dotted names of composite nodes for leaf naming.
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> paths = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> pending = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode current = null;
                string prefix = "";
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode child in 
                        this.rootNode.PathNodes) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node = child;
                    // A node owned by a GroupMarker starts a new unnamed entry. Unfinished
                    // composite entries from before the marker are discarded, and prefix resets so
                    // later leaves are not named after the previous group.
                    if ((node.Owner is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)) {
                        current = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode();
                        current.DisplayName = "";
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode stale in 
                                pending) {
                            paths.Remove(stale);
                        }
                        pending.Clear();
                        paths.Add(current);
                        prefix = "";
                        continue;
                    }
                    // A non-composite node with no composite parent becomes its own entry. Its
                    // name is built from either the query path or the accumulated composite
                    // prefix, chosen by hasMorePages. Any open composite entry is closed by
                    // setting current to null.
                    if ((!node.IsComposite 
                                && ((null == node.Parent) 
                                || !node.Parent.IsComposite))) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode leaf = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode();
                        // Example: with hasMorePages true, prefix "a.b." and node name "c", the
                        // leaf is named "a.b.c"; with it false, the node's Query.Path is used in
                        // place of prefix.
                        if (!this.hasMorePages) {
                            leaf.DisplayName = (node.Query.Path
                                        + node.DisplayName);
                        }
                        else {
                            leaf.DisplayName = (prefix 
                                        + node.DisplayName);
                        }
                        leaf.Tag = node.Tag;
                        paths.Add(leaf);
                        current = null;
                        pending.Clear();
                        continue;
                    }
                    // A composite node, or a child of one, either opens a new entry (recorded in
                    // pending until closed) or extends the open one. A child whose owner's parent
                    // is a GroupMarker replaces the name; any other child appends ".name".
                    // Example: composite "a" then child "b" gives "a.b".
                    if ((null == current)) {
                        current = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode();
                        current.DisplayName = node.DisplayName;
                        paths.Add(current);
                        pending.Add(current);
                    }
                    else {
                        if ((node.Owner.Parent is GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)) {
                            current.DisplayName = node.DisplayName;
                        }
                        else {
                            current.DisplayName = (current.DisplayName + ("." + node.DisplayName));
                        }
                    }
                    current.Tag = node.Tag;
                    // Reaching a non-composite node completes the chain, so the open entry is no
                    // longer pending and survives a later group marker. A composite node instead
                    // extends prefix for any leaves that follow.
                    if ((!node.IsComposite)) {
                        pending.Clear();
                    }
                    else {
                        prefix = (prefix + (node.DisplayName + "."));
                    }
                }
                for (int i = 0; (i < paths.Count); i = (i + 1)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode path = paths[i];
                    // Each dotted name is rebuilt from the innermost part outward with
                    // MemberAccessFmt. Example: "a.b.c" starts as "c", then becomes Format(fmt,
                    // "b", "c"), then Format(fmt, "a", that result). A name without dots is left
                    // as its single part.
                    string[] parts = path.DisplayName.Split(new char[] {
                                '.'});
                    if ((parts.Length > 0)) {
                        string text = parts[(parts.Length - 1)];
                        for (int j = 0; (j < (parts.Length - 1)); j = (j + 1)) {
                            text = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, 
                                    parts[((parts.Length - 2) 
                                                - j)], 
                                    text);
                        }
                        path.DisplayName = text;
                    }
                    // Only the final entry in the returned array is flagged IsLast.
                    if ((i == (paths.Count - 1))) {
                        path.IsLast = true;
                    }
                }
                return paths.ToArray();
            }
        }
        
        // 成員 PageNumber
        public int PageNumber {
            get {
                // Returns 0 when no current node is set; otherwise returns that node's PageCount.
                if ((null == this.rootNode)) {
                    return 0;
                }
                return this.rootNode.PageCount;
            }
        }
        
        // 成員 DataTable
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.EntityQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18>
         DataTable {
            get {
                // Takes the current node's query, or, when no node is current, the query of the
                // highest-priority node from SortedItems. Either way it is read through an `as`
                // cast to EntityQuery of FileEntry18.
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.EntityQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18> query = ((this.rootNode != null) 
                            ? (this.rootNode.Query as GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.EntityQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18>) 
                            : (System.Linq.Enumerable.First<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>(this.SortedItems).Query as GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.EntityQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18>));
                // Each read of DataTable reassigns the query's Source: to DataSource when one was
                // given, else to the shared FileSystemSyncView.DataContext.FileEntries. Title,
                // CommitChanges, AddItems and others therefore all reset the source every time
                // they touch DataTable.
                if ((null != this.dataSource)) {
                    query.Source = this.dataSource;
                }
                else {
                    query.Source = GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.DataContext.FileEntries;
                }
                return query;
            }
        }
        
        

        // 成員 PrefetchCount
        public int PrefetchCount {
            get {
                return this.pagesToLoad;
            }
            set {
                this.pagesToLoad = value;
            }
        }
        
        // 變數 Groups
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode> groupItems;
        // 變數 SelectedPages
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode> sortedGroups;
        // 變數 CurrentPageIndex
        private int minRecordsPerPage = 10;
        // 變數 BlockSize
        private int blockSize = 3;
        // 變數 PrefetchCount
        private int pagesToLoad = 3;
        // 變數 Observers
        private System.Collections.Generic.List<System.WeakReference> subscribers = new System.Collections.Generic.List<System.WeakReference>();

        // 變數 ItemCount
        private int totalCount = 0;
        // 變數 PageCount
        private int pageCount = 0;
        // 變數 allNodes
        private System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> allNodes = null;
        // 變數 CurrentItem
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode rootNode = null;
        // 變數 CurrentQuery
        public GarreLix.FileSystem.UI.FileSystemVShellDB.ItemResetHandler CurrentQuery = null;
        // 變數 NameColumn
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion nameColumn = null;
        // 變數 SizeColumn
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion sizeColumn = null;
        // 變數 ExtColumn
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion extColumn = null;
        // 變數 CreateTimeColumn
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion createTimeColumn = null;
        // 變數 LastWriteColumn
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion lastWriteColumn = null;
        // 變數 Slots
        private GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion[] columns = null;
        // 變數 DataSource
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18> dataSource = null;
        // 變數 MetaSource
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31> metaSource = null;
        // 變數 cachedItems
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord> cachedItems = null;
        private System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord> pendingRemovals = null;
        
        // 變數 Mode
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression Filter2 = null;
        
        // 變數 hasMorePages
        private bool hasMorePages = false;
        // 變數 currentPage
        private GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode currentPage = null;
        // 變數 isPaged
        private bool isPaged = false;
        
        // 方法 InitializeNodes
        public void InitializeNodes(bool reload = false) {
            // Replaces allNodes with a new list holding one root node. That node has an empty path
            // query and a FileIdSort with all three flags false. The reload argument is not read
            // here.
            this.allNodes = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode>();
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode root = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode(new GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.PathQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18>(new string[] {}), new GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FileIdSort<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18>(false, false, false), 0);
            this.allNodes.Add(root);
        }

        // property NameColumn
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion NameColumn {
            get {
                // The column is created lazily on first read and wired to OnColumnChanged; its
                // display text comes from QueryParser.GetResourceString. It reads allNodes[0]
                // directly, so allNodes must already be filled, for example through SortedItems or
                // InitializeNodes; otherwise the indexer throws.
                if ((null == this.nameColumn)) {
                    this.nameColumn = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion(this, "NameOfFile", GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("__1325259344", "NameOfFile"), allNodes[0]);
                    this.nameColumn.DataType = "String";
                    this.nameColumn.ValueChanged = this.OnColumnChanged;
                    this.nameColumn.Rules = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.textOperators;
                }
                return this.nameColumn;
            }
        }
        
        
        // property SizeColumn
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion SizeColumn {
            get {
                if ((null == this.sizeColumn)) {
                    // Like the other columns, this getter indexes allNodes directly, here at
                    // position 1. The size, extension, creation-time and last-write columns need
                    // allNodes to hold at least 2, 3, 6 and 15 entries respectively, or
                    // ArgumentOutOfRangeException is thrown.
                    this.sizeColumn = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion(this, "FileSize", GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("__446967716", "FileSize"), allNodes[1]);
                    this.sizeColumn.DataType = "Numeric";
                    this.sizeColumn.ValueChanged = this.OnColumnChanged;
                    this.sizeColumn.Rules = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.rangeOperators;
                }
                return this.sizeColumn;
            }
        }
        
        
        // property ExtColumn
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion ExtColumn {
            get {
                if ((null == this.extColumn)) {
                    this.extColumn = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion(this, "FileExt", GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("__1301504490", "FileExt"), allNodes[2]);
                    this.extColumn.DataType = "String";
                    this.extColumn.ValueChanged = this.OnColumnChanged;
                    this.extColumn.Rules = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.textOperators;
                }
                return this.extColumn;
            }
        }
        
        
        // property CreateTimeColumn
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion CreateTimeColumn {
            get {
                if ((null == this.createTimeColumn)) {
                    this.createTimeColumn = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion(this, "CreateTime", GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("__1124629653", "CreateTime"), allNodes[5]);
                    this.createTimeColumn.DataType = "DateTime";
                    this.createTimeColumn.ValueChanged = this.OnColumnChanged;
                    this.createTimeColumn.Rules = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.rangeOperators;
                }
                return this.createTimeColumn;
            }
        }
        
        
        // property LastWriteColumn
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion LastWriteColumn {
            get {
                if ((null == this.lastWriteColumn)) {
                    this.lastWriteColumn = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion(this, "LastWrite", GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.GetResourceString("_1879829469", "LastWrite"), allNodes[14]);
                    this.lastWriteColumn.DataType = "DateTime";
                    this.lastWriteColumn.ValueChanged = this.OnColumnChanged;
                    this.lastWriteColumn.Rules = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.rangeOperators;
                }
                return this.lastWriteColumn;
            }
        }
        
        
        // property IsDirty
        public bool IsDirty {
            get {
                // Reports true on every read.
                return true;
            }
        }
        
        // property Slots
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion[] Slots {
            get {
                // Built once in a fixed order: name, size, extension, creation time, last write.
                // Reading it creates all five columns, so the allNodes preconditions of every
                // column getter apply.
                if ((null == this.columns)) {
                    this.columns = new GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion[] {
                            this.NameColumn,
                            this.SizeColumn,
                            this.ExtColumn,
                            this.CreateTimeColumn,
                            this.LastWriteColumn};
                }
                return this.columns;
            }
        }
        
        // 方法 RebuildFilter
        private void RebuildFilter() {
            // Joins the FilterExpression of every column that is both active and non-empty, each
            // followed by " && ". A column that failed validation in OnColumnChanged is inactive
            // and therefore left out of the query.
            string expression = "";
            if ((this.NameColumn.IsActive 
                        && !this.nameColumn.IsEmpty)) {
                expression = ((expression 
                            + this.nameColumn.FilterExpression) + " && ");
            }
            if ((this.SizeColumn.IsActive 
                        && !this.sizeColumn.IsEmpty)) {
                expression = ((expression 
                            + this.sizeColumn.FilterExpression) + " && ");
            }
            if ((this.ExtColumn.IsActive 
                        && !this.extColumn.IsEmpty)) {
                expression = ((expression 
                            + this.extColumn.FilterExpression) + " && ");
            }
            if ((this.CreateTimeColumn.IsActive 
                        && !this.createTimeColumn.IsEmpty)) {
                expression = ((expression 
                            + this.createTimeColumn.FilterExpression) + " && ");
            }
            if ((this.LastWriteColumn.IsActive 
                        && !this.lastWriteColumn.IsEmpty)) {
                expression = ((expression 
                            + this.lastWriteColumn.FilterExpression) + " && ");
            }
            // Example: name "N" and size "S" give "N && S && "; TrimEnd then strips every trailing
            // space or ampersand character, leaving "N && S".
            if (!string.IsNullOrWhiteSpace(expression)) {
                expression = expression.TrimEnd(" &".ToCharArray());
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryNode queryNode = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryNode();
                GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression node = queryNode;
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken> tokens = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken>();
                System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken> parsed = null;
                GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken start = new GarreLix.FileSystem.UI.FileSystemVShellDB.RootToken();
                int position = 0;
                int skipped = 0;
                // Skips leading whitespace so parsing starts at the first real character. skipped
                // receives the count and is reused as the out parameter of ParseToken.
                GarreLix.FileSystem.UI.FileSystemVShellDB.QueryParser.SkipWhitespace(0, expression, null, true, ref skipped);
                position = (position + skipped);
                // QueryToken.Mode is static, so switching to Strict here affects every parse that
                // runs afterwards, not just this one.
                GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken.Mode = GarreLix.FileSystem.UI.FileSystemVShellDB.QueryToken.ParseMode.Strict;
                int errorPosition;
                bool failed = false;
                // Each step asks the current expression node to parse at the current position. On
                // success the produced tokens are kept, the position moves to the last token's
                // Offset plus the skipped count, and parsing continues with the first token's
                // Successor. The first failure stops the loop and clears queryNode.
                while (((position < expression.Length) 
                            && (!failed && (null != node)))) {
                    if (node.ParseToken(position, expression, 
                                start, out skipped, 
                                out parsed, out errorPosition)) {
                        tokens.AddRange(parsed);
                        position = (parsed[(parsed.Count - 1)].Offset 
                                    + skipped);
                        node = (failed ? null : parsed[0].Successor);
                    }
                    else {
                        failed = true;
                        queryNode = null;
                    }
                }
                // The result is accepted only if parsing did not fail, control returned to the
                // root query node, and that node reports itself active. Otherwise Mode keeps its
                // previous filter.
                if ((((null != queryNode) && (node == queryNode)) 
                            && queryNode.IsActive)) {
                    // The previous filter's cached result is removed from DataTable before the new
                    // filter replaces it.
                    if ((null != this.Mode)) {
                        this.DataTable.RemoveCached(this.Mode);
                    }
                    this.Mode = queryNode;
                }
            }
            else {
                // No usable column leaves an empty expression; setting Mode to null clears the
                // applied filter and also resets Title.
                this.Mode = null;
            }
            // Changed is raised after every rebuild, including when parsing failed and Mode was
            // left unchanged.
            if ((null != this.Changed)) {
                this.Changed();
            }
        }
        
        // 方法 Flush
        public void Flush() {
            // SuppressNotifications is static and is raised around the resets, so the property
            // changes below do not each trigger notifications. It must be set back to false
            // afterwards, or every column stays silent.
            GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion.SuppressNotifications = true;
            this.NameColumn.FilterValue = "";
            this.nameColumn.SelectedRule = null;
            this.nameColumn.IsActive = true;
            this.nameColumn.IsEmpty = true;
            this.SizeColumn.FilterValue = "";
            this.sizeColumn.SelectedRule = null;
            this.sizeColumn.IsActive = true;
            this.sizeColumn.IsEmpty = true;
            this.ExtColumn.FilterValue = "";
            this.extColumn.SelectedRule = null;
            this.extColumn.IsActive = true;
            this.extColumn.IsEmpty = true;
            this.CreateTimeColumn.FilterValue = "";
            this.createTimeColumn.SelectedRule = null;
            this.createTimeColumn.IsActive = true;
            this.createTimeColumn.IsEmpty = true;
            this.LastWriteColumn.FilterValue = "";
            this.lastWriteColumn.SelectedRule = null;
            this.lastWriteColumn.IsActive = true;
            this.lastWriteColumn.IsEmpty = true;
            GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion.SuppressNotifications = false;
            // After all columns are reset, clearing Mode removes the applied filter and Title, and
            // Changed is then raised once for the whole reset.
            this.Mode = null;
            if ((this.Changed != null)) {
                this.Changed();
            }
        }
        
        // 方法 OnColumnChanged
        private void OnColumnChanged(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterCriterion criterion) {
            // Name and extension changes rebuild the filter straight away. Size and the two date
            // columns are validated first; a column that fails validation is marked inactive and
            // shown the error text.
            if ((criterion == this.nameColumn)) {
                this.RebuildFilter();
            }
            else {
                if ((criterion == this.sizeColumn)) {
                    long number;
                    // Without a rule whose name contains "range" (an ordinal, case-sensitive
                    // test), the value must be blank or a whole long. Example: "1024" is active
                    // and "1k" is inactive.
                    if (((null == criterion.SelectedRule) 
                                || !criterion.SelectedRule.Name.Contains("range"))) {
                        this.sizeColumn.IsActive = (string.IsNullOrWhiteSpace(this.sizeColumn.FilterValue) 
                                    || long.TryParse(this.sizeColumn.FilterValue, out number));
                    }
                    else {
                        if (!string.IsNullOrWhiteSpace(this.sizeColumn.FilterValue)) {
                            // A range value must split on ',' into exactly two parts, each parsing
                            // as long. Example: "10,200" is active, while "10" and "1,2,3" are
                            // inactive. A blank range value counts as active.
                            string[] bounds = this.sizeColumn.FilterValue.Split(new char[] {
                                        ','});
                            if ((bounds.Length != 2)) {
                                this.sizeColumn.IsActive = false;
                            }
                            else {
                                bool invalid = false;
                                string[] values = bounds;
                                // Stops at the first part that fails to parse, so invalid holds
                                // the result for that part and the column is marked inactive.
                                for (int i = 0; (i < values.Length); i = (i + 1)) {
                                    string value = values[i];
                                    invalid = !long.TryParse(value, out number);
                                    if (invalid) {
                                        break;
                                    }
                                }
                                this.sizeColumn.IsActive = !invalid;
                            }
                        }
                        else {
                            this.sizeColumn.IsActive = true;
                        }
                    }
                    // A null Display clears the error text; an inactive column shows
                    // QueryValueErrorMsgWord.
                    this.sizeColumn.Display = (this.sizeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
                    // The filter is rebuilt only for an active or empty column, so an invalid
                    // entry leaves the previous filter in force instead of dropping the column
                    // from it.
                    if ((criterion.IsActive || criterion.IsEmpty)) {
                        this.RebuildFilter();
                    }
                }
                else {
                    if ((criterion == this.extColumn)) {
                        this.RebuildFilter();
                    }
                    else {
                        if ((criterion == this.createTimeColumn)) {
                            System.DateTime date;
                            // Same checks as the size column, with DateTime.TryParse in place of
                            // long. Parsing follows the current culture, and a date text that
                            // itself contains a comma splits into extra parts and fails a range
                            // check.
                            if (((null == criterion.SelectedRule) 
                                        || !criterion.SelectedRule.Name.Contains("range"))) {
                                this.createTimeColumn.IsActive = (string.IsNullOrWhiteSpace(this.createTimeColumn.FilterValue) 
                                            || System.DateTime.TryParse(this.createTimeColumn.FilterValue, out date));
                            }
                            else {
                                if (!string.IsNullOrWhiteSpace(this.createTimeColumn.FilterValue)) {
                                    string[] bounds = this.createTimeColumn.FilterValue.Split(new char[] {
                                                ','});
                                    if ((bounds.Length != 2)) {
                                        this.createTimeColumn.IsActive = false;
                                    }
                                    else {
                                        bool invalid = false;
                                        string[] values = bounds;
                                        for (int i = 0; (i < values.Length); i = (i + 1)) {
                                            string value = values[i];
                                            invalid = !System.DateTime.TryParse(value, out date);
                                            if (invalid) {
                                                break;
                                            }
                                        }
                                        this.createTimeColumn.IsActive = !invalid;
                                    }
                                }
                                else {
                                    this.createTimeColumn.IsActive = true;
                                }
                            }
                            this.createTimeColumn.Display = (this.createTimeColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
                            if ((criterion.IsActive || criterion.IsEmpty)) {
                                this.RebuildFilter();
                            }
                        }
                        else {
                            if ((criterion == this.lastWriteColumn)) {
                                System.DateTime date;
                                // Last-write validation mirrors the creation-time logic: a single
                                // value must be blank or a date, and a range value must be two
                                // comma-separated dates.
                                if (((null == criterion.SelectedRule) 
                                            || !criterion.SelectedRule.Name.Contains("range"))) {
                                    this.lastWriteColumn.IsActive = (string.IsNullOrWhiteSpace(this.lastWriteColumn.FilterValue) 
                                                || System.DateTime.TryParse(this.lastWriteColumn.FilterValue, out date));
                                }
                                else {
                                    if (!string.IsNullOrWhiteSpace(this.lastWriteColumn.FilterValue)) {
                                        string[] bounds = this.lastWriteColumn.FilterValue.Split(new char[] {
                                                    ','});
                                        if ((bounds.Length != 2)) {
                                            this.lastWriteColumn.IsActive = false;
                                        }
                                        else {
                                            bool invalid = false;
                                            string[] values = bounds;
                                            for (int i = 0; (i < values.Length); i = (i + 1)) {
                                                string value = values[i];
                                                invalid = !System.DateTime.TryParse(value, out date);
                                                if (invalid) {
                                                    break;
                                                }
                                            }
                                            this.lastWriteColumn.IsActive = !invalid;
                                        }
                                    }
                                    else {
                                        this.lastWriteColumn.IsActive = true;
                                    }
                                }
                                // As with the other validated columns, the error text is cleared
                                // or set from IsActive, and the rebuild follows only when the
                                // column is active or empty.
                                this.lastWriteColumn.Display = (this.lastWriteColumn.IsActive ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
                                if ((criterion.IsActive || criterion.IsEmpty)) {
                                    this.RebuildFilter();
                                }
                            }
                        }
                    }
                }
            }
        }
        
        // property Changed
        public System.Action Changed {
            // Callback raised at the end of RebuildFilter and Flush so that listeners can refresh
            // after the filter changes.
            get;
            set;
        }
        
        // 方法 OnLoaded
        public void OnLoaded() {
        }
        
        // 方法 OnUnloaded
        public void OnUnloaded() {
        }
        
        // 成員 DataSource
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18> DataSource {
            get {
                return this.dataSource;
            }
            set {
                this.dataSource = value;
            }
        }
        
        // 成員 MetaSource
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31> MetaSource {
            get {
                return this.metaSource;
            }
            set {
                this.metaSource = value;
            }
        }
        
        // 方法 CommitChanges
        public void CommitChanges(bool force) {
            // When the sync view is initialized and DataTable reports it cannot be queried,
            // nothing is committed and every pending collection stays as it is.
            if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized && !this.DataTable.IsQueryable)) {
                return;
            }
            // Every AlternateView item gets its file id saved. Items not yet shown are queued for
            // insert on DataTable and then marked shown with compact view mode. The IsShown mark
            // keeps an item that is also staged in cachedItems from being inserted a second time
            // below.
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode group in groupItems) {
                if (((group.AlternateView == null) 
                            || (0 == group.AlternateView.Count))) {
                    
                }
                else {
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord entry in 
                                group.AlternateView) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item = entry;
                        item.SaveFileId();
                        if (!item.IsShown) {
                            this.DataTable.InsertOnSubmit(item.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18);
                            item.IsShown = true;
                            item.ViewModeValue = GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Compact;
                        }
                    }
                }
            }
            // Staged items follow the same insert-once rule as the group items.
            if (this.cachedItems != null) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item in this.cachedItems) {
                    item.SaveFileId();
                    if (!item.IsShown) {
                        this.DataTable.InsertOnSubmit(item.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18);
                        item.IsShown = true;
                        item.ViewModeValue = GarreLix.FileSystem.UI.FileSystemVShellDB.ContentMode.Compact;
                    }
                }
            }
            // Staged items were inserted the same way above and are dropped here.
            this.cachedItems = null;
            // Only removals that were shown are queued for delete. Removals never shown had no
            // inserted entity and are simply dropped with the list.
            if ((this.pendingRemovals != null)) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord removal in 
                            this.pendingRemovals) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item = removal;
                    if (item.IsShown) {
                        this.DataTable.DeleteOnSubmit4(item.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18);
                    }
                }
                this.pendingRemovals = null;
            }
            // Sets the static saved and modified flags once everything is queued, so other views
            // see the commit.
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.ChangesSaved = true;
            GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord.GlobalModified = false;
        }
        
        // 方法 ClearStagedItems
        public void ClearStagedItems() {
            // Empties the staged collection but keeps its instance, unlike CommitChanges, which
            // sets it to null.
            if ((this.cachedItems != null)) {
                this.cachedItems.Clear();
            }
        }
        
        // 方法 RemoveDeletedItems
        public void RemoveDeletedItems() {
            // Drops all staged items, then removes from each group the items that are shown but
            // not entity-backed; each is flagged entity-backed as it is removed.
            if ((this.cachedItems != null)) {
                this.cachedItems.Clear();
            }
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode group in groupItems) {
                // The matches are copied with ToArray before removal, because removing from an
                // ObservableCollection while it is being enumerated throws
                // InvalidOperationException.
                GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord[] stale = System.Linq.Enumerable.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(group.Items, ((GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord d) => (!d.IsEntityBacked && d.IsShown))));
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item in stale) {
                    item.IsEntityBacked = true;
                    group.Items.Remove(item);
                }
            }
        }
        
        // 方法 RevertChanges
        public void RevertChanges(bool force) {
            // Uses the same guard as CommitChanges: when the sync view is initialized and
            // DataTable cannot be queried, nothing is reverted.
            if ((GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized && !this.DataTable.IsQueryable)) {
                return;
            }
            // Every pending removal gets IsDeleted set back to false, whether or not it was shown,
            // and the removal list is dropped.
            if ((null != this.pendingRemovals)) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord removal in 
                            this.pendingRemovals) {
                    removal.IsDeleted = false;
                }
                this.pendingRemovals = null;
            }
            if ((null != this.cachedItems)) {
                // Only items never shown, meaning never committed, are taken out of the staged
                // list. Items already inserted stay. The snapshot through ToArray allows removing
                // while iterating.
                GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord[] added = System.Linq.Enumerable.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(this.cachedItems, ((GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord d) => !d.IsShown)));
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item in added) {
                    this.cachedItems.Remove(item);
                }
            }
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode group in groupItems) {
                if (((null == group.AlternateView) 
                            || (0 == group.AlternateView.Count))) {
                    
                }
                else {
                    // Each group's AlternateView loses its uncommitted items in the same way;
                    // committed items stay in place.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord[] added = System.Linq.Enumerable.ToArray<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(group.AlternateView, ((GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord d) => !d.IsShown)));
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item in added) {
                        group.AlternateView.Remove(item);
                    }
                }
            }
            // Clears the static modified flag once all uncommitted additions and deletions are
            // undone.
            GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord.GlobalModified = false;
        }
        
        // 成員 HasPendingItems
        public bool HasPendingItems {
            get {
                // True when anything is staged or any group has a non-empty AlternateView. Pending
                // removals are not counted here; HasPendingRemovals reports them.
                if (((null != this.cachedItems) 
                            && (0 < this.cachedItems.Count))) {
                    return true;
                }
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode group in groupItems) {
                    if (((null == group.AlternateView) 
                                || (0 == group.AlternateView.Count))) {
                        
                    }
                    else {
                        return true;
                    }
                }
                return false;
            }
        }
        
        
        // 方法 GetAllItems
        public GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord[] GetAllItems() {
            // Collects the AlternateView items of every group, leaving out any that are also
            // staged, and then appends all staged items. Each staged item therefore appears once,
            // at the end. Groups with a null AlternateView are skipped.
            System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord> result = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>();
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.TreeNode group in groupItems) {
                if ((null == group.AlternateView)) {
                    
                }
                else {
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord entry in 
                                group.AlternateView) {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item = entry;
                        // Contains is a linear search, so this check costs time proportional to
                        // the staged count for each group item.
                        if (((null == this.cachedItems) 
                                    || !this.cachedItems.Contains(item))) {
                            result.Add(item);
                        }
                    }
                }
            }
            if ((this.cachedItems != null)) {
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord staged in 
                            this.cachedItems) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item = staged;
                    result.Add(item);
                }
            }
            return result.ToArray();
        }
        
        // 方法 AddItems
        public void AddItems(GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord[] items) {
            // With no active group, items are staged in cachedItems; otherwise they go into the
            // active group's Items. In both branches a detached item is merged through itemCache
            // instead of the target list.
            if ((null == this.ActiveGroup)) {
                System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord, bool> sameKey = null;
                // One match object is reused for every item, and the sameKey delegate is bound to
                // it once. Because match.item is updated each iteration, the delegate always tests
                // against the current item.
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.KeyMatchOne match = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.KeyMatchOne();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord entry in 
                            items) {
                    match.item = entry;
                    if ((this.cachedItems == null)) {
                        // The staged collection is created on the first item, even if that item
                        // ends up only in itemCache.
                        this.cachedItems = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>();
                    }
                    if (!match.item.IsDetached) {
                        System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord> staged = this.cachedItems;
                        if ((sameKey == null)) {
                            sameKey = new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord, bool>(match.IsSameKey);
                        }
                        // An attached item is added only when no staged entry has the same key
                        // according to IsSameKey. It is given DataTable as its Table first, so
                        // duplicates passed in are ignored.
                        if ((0 == System.Linq.Enumerable.Count<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(staged, sameKey)))) {
                            match.item.Table = this.DataTable;
                            this.cachedItems.Add(match.item);
                        }
                    }
                    else {
                        // A detached item is keyed by Key.ToString(). A new key is only registered
                        // in itemCache and is not staged. An existing key keeps the cached item
                        // and copies the new item's Data into its Entity.
                        GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord cached;
                        if (!itemCache.TryGetValue(match.item.Key.ToString(), out cached)) {
                            itemCache.Add(match.item.Key.ToString(), match.item);
                        }
                        else {
                            cached.Entity = match.item.Data;
                        }
                    }
                }
            }
            else {
                System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord, bool> sameKey = null;
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.KeyMatchTwo match = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.KeyMatchTwo();
                foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord entry in 
                            items) {
                    match.item = entry;
                    // The active group's item list is created on demand before the first item is
                    // checked.
                    if ((this.ActiveGroup.Items == null)) {
                        this.ActiveGroup.Items = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>();
                    }
                    if (!match.item.IsDetached) {
                        System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord> groupEntries = this.ActiveGroup.Items;
                        if ((sameKey == null)) {
                            sameKey = new System.Func<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord, bool>(match.IsSameKey);
                        }
                        if ((0 == System.Linq.Enumerable.Count<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(System.Linq.Enumerable.Where<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>(groupEntries, sameKey)))) {
                            match.item.Table = this.DataTable;
                            this.ActiveGroup.Items.Add(match.item);
                        }
                    }
                    else {
                        GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord cached;
                        // Unlike the unstaged branch, a detached item with a new key is both
                        // cached and added to the active group's Items. An existing key only
                        // refreshes the cached entity.
                        if (!itemCache.TryGetValue(match.item.Key.ToString(), out cached)) {
                            itemCache.Add(match.item.Key.ToString(), match.item);
                            this.ActiveGroup.Items.Add(match.item);
                        }
                        else {
                            cached.Entity = match.item.Data;
                        }
                    }
                }
            }
        }
        
        // 方法 UpdateItems
        public void UpdateItems(GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord[] items) {
            foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord entry in 
                        items) {
                // Each entry is upserted into itemCache under its entity key's string and pointed
                // at DataTable, so later lookups in LoadRecords and AddItems find this instance.
                GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB data = entry.Entity;
                if (itemCache.ContainsKey(data.Key.ToString())) {
                    itemCache[data.Key.ToString()] = entry;
                }
                else {
                    itemCache.Add(data.Key.ToString(), entry);
                }
                entry.Repository = this.DataTable;
                // The entity's change kind decides the notification: Added or Modified updates
                // views, Deleted removes the entry from them, and any other kind notifies nobody.
                bool added = (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entry.Entity).Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added);
                bool modified = (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entry.Entity).Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Modified);
                bool deleted = (((GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)entry.Entity).Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Deleted);
                if ((((added || modified) 
                            || deleted))) {
                    foreach (System.WeakReference reference in this.Observers) {
                        // Weak references let views be collected while still listed. Dead or empty
                        // references are skipped but stay in the list.
                        if ((!reference.IsAlive 
                                    || (null == reference.Target))) {
                            continue;
                        }
                        GarreLix.FileSystem.UI.FileSystemVShellDB.ChildView view = reference.Target as GarreLix.FileSystem.UI.FileSystemVShellDB.ChildView;
                        if (((null != view) 
                                    && view.IsLoaded)) {
                            // Added or modified entries reach only views that are loaded and whose
                            // active group is also loaded. Deleted entries are removed from any
                            // loaded view, whatever its active group's state.
                            if ((added || modified)) {
                                if (((null != view.ActiveGroup) 
                                            && view.ActiveGroup.IsLoaded)) {
                                    view.ActiveGroup.ApplyItemChange(entry, added, modified);
                                }
                            }
                            else {
                                view.RemoveItem(entry);
                            }
                        }
                    }
                }
            }
        }
        
        // 成員 HasPendingRemovals
        public bool HasPendingRemovals {
            get {
                return ((null != this.pendingRemovals) 
                            && (0 < this.pendingRemovals.Count));
            }
        }
        
        // 方法 MarkForRemoval
        public void MarkForRemoval(GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord Item) {
            // Only shown, that is committed, items are flagged IsDeleted. Every item is appended
            // to pendingRemovals, and calling this twice with one item adds it twice.
            if (Item.IsShown) 
                Item.IsDeleted = true;

            if ((this.pendingRemovals == null)) {
                this.pendingRemovals = new System.Collections.ObjectModel.ObservableCollection<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>();
            }
            this.pendingRemovals.Add(Item);
        }
        
        // 方法 LoadRecords
        public void LoadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records) {
            // When called off the UI thread, the method re-invokes itself synchronously on the
            // dispatcher and returns, so all work below runs on the owning thread.
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke(new System.Action<GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[]>(this.LoadRecords), new object[] {
                            records});
                return;
            }
            System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord> loaded = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord>();
            foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase record in 
                        records) {
                // The direct cast throws InvalidCastException for any record that is not a
                // FileEntry18.
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18 entry = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18)(record));
                GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord item;
                // Added records get a new item. Any other record must already be in itemCache. If
                // one is missing, only that record is skipped; the others still reach UpdateItems.
                if ((entry.Kind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added)) {
                    item = CreateItem(entry);
                }
                else {
                    if (!itemCache.TryGetValue(((GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB)entry).Key.ToString(), out item)) {
                        continue;
                    }
                }
                // Each loaded item is flagged modified, and the static GlobalModified flag is
                // raised so the pending change is visible before UpdateItems notifies the views.
                item.IsModified = true;
                GarreLix.FileSystem.UI.FileSystemVShellDB.ShareEntryChangeRecord.GlobalModified = true;
                loaded.Add(item);
            }
            this.UpdateItems(loaded.ToArray());
        }
        
        // property Title
        public string Title {
            get {
                // Reads and writes CriteriaKey on the query returned by DataTable; each access
                // also resets that query's Source.
                return this.DataTable.CriteriaKey;
            }
            set {
                this.DataTable.CriteriaKey = value;
            }
        }
        
        // 成員 Mode
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression Mode {
            get {
                return this.Filter2;
            }
            set {
                // Stores the filter in Filter2 and applies it. Clearing it applies a null filter
                // and also empties Title, which is the query's CriteriaKey.
                this.Filter2 = value;
                if ((value != null)) {
                    this.ApplyFilter(this.Filter2);
                }
                else {
                    this.ApplyFilter(null);
                    this.Title = "";
                }
            }
        }
        
        // 成員 ActiveFilter
        public static GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression ActiveFilter {
            get {
                // currentFilter is static, so this value is shared by all instances.
                return GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.currentFilter;
            }
            set {
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.currentFilter = value;
                string summary = null;
                summary = GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.EntityQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry18>.RebuildFilter(value);
                // The first summary is stored as it is; each later set combines the old
                // FormatString and the new summary with AndOperator.Format. Example: after setting
                // A then B, FormatString holds A and B joined by that format. This setter never
                // resets the accumulated text.
                if (string.IsNullOrEmpty(GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FormatString)) {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FormatString = summary;
                }
                else {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator andOperator = new GarreLix.FileSystem.UI.FileSystemVShellDB.AndOperator();
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FormatString = string.Format(andOperator.Format, GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FormatString, summary);
                }
            }
        }

        public static string FormatString {
            get;
            set;
        }
        
        // 方法 GetKeyFor
        public string GetKeyFor(GarreLix.FileSystem.UI.FileSystemVShellDB.FilterExpression filter) {
            // Works through the static ActiveFilter, so it changes shared state and returns the
            // accumulated FormatString, not a key for this filter alone. Two calls with A and then
            // B return the combination of A and B.
            GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.ActiveFilter = filter;
            return GarreLix.FileSystem.UI.FileSystemVShellDB.FileBrowserViewModel.FormatString;
        }
        
        // 方法 FindItem
        public GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode FindItem(string key) {
            // Returns null for every key, so callers must handle a null result.
            return null;
        }

        // 方法 Reload
        public void Reload() {
            // Reapplies Filter2 directly instead of going through the Mode setter, so Title keeps
            // its value even when Filter2 is null.
            this.ApplyFilter(this.Filter2);
        }

    }
}
