/*
 * Backs a paged, filterable file listing as a WPF DependencyObject, holding the loaded pages, five
 * column filter criteria and the lists of pending inserts and removals. Editing a column runs
 * OnColumnChanged, which checks numeric and date input and calls RebuildFilter; that joins the
 * usable criteria with " && ", parses them into a FileInfoFilter and assigns it to Mode, which
 * reloads. Item changes flow through AddItems and MarkRemoved into addedItems, page pending lists
 * and removedItems, and CommitChanges or RevertChanges hands them to Query or discards the unsaved
 * ones. Record updates from any thread enter through LoadRecords, which moves onto the dispatcher
 * and lets NotifyItems register items by key and push them to weakly referenced page hosts. Query
 * picks the current sort node's FilteredQuery and rebinds its source on every read, while the
 * static CurrentFilter and Title5 build up a title shared by all instances.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    
    
    public partial class ColumnLayouts : System.Windows.DependencyObject, IPagedDocument
    {
        
        /// <summary>
        /// Callback behind Changed. RebuildFilter and Flush invoke it once they finish, and both
        /// skip it when it is null.
        /// </summary>
        private System.Action stateChanged;
        
        /// <summary>
        /// Static, so every instance shares one accumulated title. It starts null, which the
        /// IsNullOrEmpty check in CurrentFilter treats the same as an empty title.
        /// </summary>
        private static string title;
        
        /// <summary>
        /// All loaded pages. The constructor creates the collection empty. CommitChanges,
        /// RevertChanges, RemoveDeleted, HasChanges and GetAllItems enumerate it without a null
        /// check, so it must be non-null when they run.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DataPage> groups;
        
        /// <summary>
        /// The pages in view, exposed as FilteredPages and null until that setter runs. CanRedo and
        /// CanUndo compare the Index of its first and last pages against the number of pages in
        /// groups.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DataPage> pageGroups;
        
        /// <summary>
        /// Starts at 10 and is read and written only through CurrentPageIndex.
        /// </summary>
        private int loadBatchSize = 10;
        
        /// <summary>
        /// Starts at 3 and is exposed as Offset. Once loading is exhausted, CanRedo compares the
        /// number of loaded pages against it.
        /// </summary>
        private int maxWindowSize = 3;
        
        private int pageGap = 3;
        
        /// <summary>
        /// Weak references let a registered page host be collected. NotifyItems skips dead entries
        /// but leaves them in the list.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
        
        /// <summary>
        /// Backing value for ItemCount, starting at 0.
        /// </summary>
        private int changeCount = 0;
        
        /// <summary>
        /// Receives every value written to PageCount, even when the dependency property already
        /// holds that value.
        /// </summary>
        private int pageCountLimit = 0;
        
        public ItemRestoredHandler Context = null;
        
        /// <summary>
        /// The five criteria are created lazily by their matching properties, which also connect
        /// each one to OnColumnChanged.
        /// </summary>
        private FilterCriterion nameColumn = null;
        
        private FilterCriterion sizeColumn = null;
        
        private FilterCriterion extensionColumn = null;
        
        private FilterCriterion createdColumn = null;
        
        private FilterCriterion modifiedColumn = null;
        
        /// <summary>
        /// Cached by Slots in a fixed order: name, size, extension, created, modified.
        /// </summary>
        private FilterCriterion[] columnArray = null;
        
        /// <summary>
        /// Set through SourceItems. When it is non-null, the Query getter binds it as the query
        /// source in place of the shared data context's Files.
        /// </summary>
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5> primaryRecords = null;
        
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3> secondaryRecords = null;
        
        /// <summary>
        /// Items added while no page is current. It stays null until AddItems first needs it and is
        /// set back to null by CommitChanges. ClearAdded and RemoveDeleted only empty it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PageItem> addedItems = null;
        
        /// <summary>
        /// Items passed to MarkRemoved, null until the first call. CommitChanges deletes the
        /// persisted ones and RevertChanges unmarks them, and both then drop the list.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PageItem> removedItems = null;
        
        /// <summary>
        /// Backing store of Mode. Writing this field directly skips the reload that the Mode setter
        /// performs.
        /// </summary>
        public FilterExpression Filter = null;
        
        /// <summary>
        /// Chooses the label form in DisplayNodes. When false, a plain node gets its sort context's
        /// path in front of its name. When true, it gets the accumulated qualifier prefix instead.
        /// </summary>
        private bool hasMorePages = false;
        
        private DataPage currentPage = null;
        
        /// <summary>
        /// When true, CanRedo turns false if fewer than maxWindowSize pages are loaded. CanUndo
        /// then also requires the last page in view to come before the final loaded page.
        /// </summary>
        private bool exhausted = false;
        
        /// <summary>
        /// Like any DependencyObject, the instance is bound to the dispatcher of the thread that
        /// creates it. KeyName and PageCount marshal their reads to that thread, so the
        /// constructing thread must be the one that runs the UI.
        /// </summary>
        public ColumnLayouts()
        {
            this.FieldName = "FileSys";
            // The display name is the literal prefix followed by the localized table word from the
            // string resources.
            this.Name = "FileVectorGraphics " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
            this.KeyName = "FileVectorGraphic";
            // Called through the type, so it acts on DataPage as a whole and not on any page of
            // this instance. It runs before this instance's page collection is created.
            DataPage.Reset();
            this.groups = new System.Collections.ObjectModel.ObservableCollection<DataPage>();
        }
        
        /// <summary>
        /// Reads and writes loadBatchSize (default 10), with no range check on the value.
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                return this.loadBatchSize;
            }
            set
            {
                this.loadBatchSize = value;
            }
        }
        
        /// <summary>
        /// Backed by maxWindowSize (default 3), the threshold CanRedo uses once loading is
        /// exhausted.
        /// </summary>
        public int Offset
        {
            get
            {
                return this.maxWindowSize;
            }
            set
            {
                this.maxWindowSize = value;
            }
        }
        
        /// <summary>
        /// Plain stored value with a default of 3 and no validation.
        /// </summary>
        public int PageGap
        {
            get
            {
                return this.pageGap;
            }
            set
            {
                this.pageGap = value;
            }
        }
        
        /// <summary>
        /// Reads and writes its dependency property directly. Because a DependencyObject checks
        /// thread access, calling it from a thread other than the owner fails with
        /// InvalidOperationException.
        /// </summary>
        public string FieldName
        {
            get
            {
                return ((string)(this.GetValue(FieldNameProperty)));
            }
            set
            {
                this.SetValue(FieldNameProperty, value);
            }
        }
        
        public string Name
        {
            get
            {
                return ((string)(this.GetValue(NameProperty)));
            }
            set
            {
                this.SetValue(NameProperty, value);
            }
        }
        
        public string KeyName
        {
            get
            {
                // The read is wrapped in a callback so the same code can run either inline or
                // through Dispatcher.Invoke.
                System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback(arg => this.GetValue(__1601966735Property));
                // From a worker thread the read is marshalled synchronously onto the owning
                // dispatcher, and the caller waits for it to return. On the owning thread the
                // callback runs inline.
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((string)(this.Dispatcher.Invoke(callback, new object[] { null })));
                }
                else
                {
                    return ((string)(callback(null)));
                }
            }
            set
            {
                // The setter calls SetValue directly, so writes must come from the owning thread.
                this.SetValue(__1601966735Property, value);
            }
        }
        
        /// <summary>
        /// Returns the same list instance on every read, so a host is registered by adding a
        /// WeakReference to it.
        /// </summary>
        public System.Collections.Generic.List<System.WeakReference> Observers
        {
            get
            {
                return this.observers;
            }
            set
            {
            }
        }
        
        public int ItemCount
        {
            get
            {
                return this.changeCount;
            }
        }
        
        public int PageCount
        {
            get
            {
                // Same marshalling pattern as KeyName: a worker thread waits on Dispatcher.Invoke,
                // and the owning thread reads inline.
                System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback(arg => this.GetValue(PageCountProperty));
                if ((this.Dispatcher.CheckAccess() == false))
                {
                    return ((int)(this.Dispatcher.Invoke(callback, new object[] { null })));
                }
                else
                {
                    return ((int)(callback(null)));
                }
            }
            set
            {
                // Comparing first avoids a redundant SetValue. The comparison itself reads through
                // the getter, so it marshals when needed.
                if ((this.PageCount != value))
                {
                    this.SetValue(PageCountProperty, value);
                }
                // Stored even when the value is unchanged, so pageCountLimit always holds the last
                // value written.
                this.pageCountLimit = value;
            }
        }
        
        /// <summary>
        /// Reads its dependency property directly, without the dispatcher check that KeyName and
        /// PageCount make.
        /// </summary>
        public bool IsAscending
        {
            get
            {
                return ((bool)(this.GetValue(__711777139Property)));
            }
            set
            {
            }
        }
        
        public System.Collections.ObjectModel.ObservableCollection<DataPage> Groups
        {
            get
            {
                return this.groups;
            }
            set
            {
                this.groups = value;
            }
        }
        
        public System.Collections.ObjectModel.ObservableCollection<DataPage> FilteredPages
        {
            get
            {
                return this.pageGroups;
            }
            set
            {
                this.pageGroups = value;
            }
        }
        
        public bool CanRedo
        {
            get
            {
                // With no pages at all, or with loading exhausted and fewer pages than the window
                // size (3 by default), the result is false.
                if (((this.groups == null) 
                            || ((this.groups.Count == 0) 
                            || (this.exhausted && (this.groups.Count < this.maxWindowSize)))))
                {
                    return false;
                }
                // Without any page in view the position is unknown, so the result is false.
                if (((this.pageGroups == null) 
                            || (this.pageGroups.Count == 0)))
                {
                    return false;
                }
                // True when the first page in view is not page 0. For example, with pages 2 to 4
                // in view, Index 2 > 0 gives true.
                return (this.pageGroups[0].Index > 0);
            }
        }
        
        public bool CanUndo
        {
            get
            {
                // While loading is not exhausted, the result is true as soon as both collections
                // exist and groups is non-empty, even if nothing is in view. Once loading is
                // exhausted, the last page in view must come before the final loaded page. With 5
                // loaded pages, a view ending at Index 4 gives false and a view ending at Index 3
                // gives true.
                return ((this.groups != null) 
                            && ((this.groups.Count != 0) 
                            && ((this.pageGroups != null) 
                            && ((this.exhausted == false) 
                            || ((this.pageGroups.Count != 0) 
                            && (this.pageGroups[(this.pageGroups.Count - 1)].Index != (this.groups.Count - 1)))))));
            }
        }
        
        public System.Linq.IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // The node list is built on first use only. Later reads reuse it until
                // InitializeNodes replaces it.
                if ((this.allNodes == null))
                {
                    this.InitializeNodes(false);
                }
                // OrderByDescending is deferred and keeps ties in list order. The ordering is
                // therefore computed each time the result is enumerated, over the list this call
                // captured.
                return System.Linq.Enumerable.OrderByDescending(this.allNodes, new System.Func<FileNode, long>(node => node.Weight));
            }
        }
        
        /// <summary>
        /// Drives DisplayNodes and CurrentNodeCount, and decides which query Query uses. Setting it
        /// raises no change notification.
        /// </summary>
        public FileNode CurrentItem
        {
            get
            {
                return this.currentNode;
            }
            set
            {
                this.currentNode = value;
            }
        }
        
        public FileNode[] DisplayNodes
        {
            get
            {
                // No selected node gives an empty array, not null.
                if ((this.currentNode == null))
                {
                    return new FileNode[0];
                }
                // nodes is the output. pending holds composites not yet closed by a non-qualifier,
                // which may still be thrown away. composite is the label being extended, and
                // prefix is the dotted run of qualifier names.
                System.Collections.Generic.List<FileNode> nodes = new System.Collections.Generic.List<FileNode>();
                System.Collections.Generic.List<FileNode> pending = new System.Collections.Generic.List<FileNode>();
                FileNode composite = null;
                string prefix = "";
                foreach (FileNode node in this.currentNode.PathItems)
                {
                    // A group marker opens a new composite with an empty name. Any still-pending
                    // composites are first removed from the output, and the qualifier prefix
                    // restarts.
                    if ((node.Term is GroupMarker))
                    {
                        composite = new FileNode();
                        composite.DisplayName = "";
                        foreach (FileNode stale in pending)
                        {
                            nodes.Remove(stale);
                        }
                        pending.Clear();
                        nodes.Add(composite);
                        prefix = "";
                    }
                    else
                    {
                        // A plain node, whose parent is absent or not a qualifier, becomes its own
                        // label and closes any composite being built.
                        if (((node.IsQualifier == false) 
                                    && ((node.Parent == null) 
                                    || (node.Parent.IsQualifier == false))))
                        {
                            FileNode simple = new FileNode();
                            // Example: with hasMorePages false, a node named Size whose sort
                            // context path is 'Dir.' gives 'Dir.Size'. With it true and prefix
                            // 'A.', the same node gives 'A.Size'.
                            if ((this.hasMorePages == false))
                            {
                                simple.DisplayName = (node.SortContext.Path + node.DisplayName);
                            }
                            else
                            {
                                simple.DisplayName = (prefix + node.DisplayName);
                            }
                            simple.Value = node.Value;
                            nodes.Add(simple);
                            // Resetting composite makes the next qualifier start a new label. The
                            // prefix is kept until the next group marker.
                            composite = null;
                            pending.Clear();
                        }
                        else
                        {
                            // A qualifier, or the child of a qualifier, joins the composite. The
                            // first one creates the composite and marks it pending.
                            if ((composite == null))
                            {
                                composite = new FileNode();
                                composite.DisplayName = node.DisplayName;
                                nodes.Add(composite);
                                pending.Add(composite);
                            }
                            else
                            {
                                // Directly under a group marker, the name replaces the composite's
                                // text. Otherwise it is appended after a dot, so 'Owner' followed
                                // by 'Name' gives 'Owner.Name'.
                                if ((node.Term.Parent is GroupMarker))
                                {
                                    composite.DisplayName = node.DisplayName;
                                }
                                else
                                {
                                    composite.DisplayName = (composite.DisplayName + "." + node.DisplayName);
                                }
                            }
                            // Each step overwrites Value, so the composite carries the value of
                            // its last path node.
                            composite.Value = node.Value;
                            // A non-qualifier ends the chain and keeps the composite in the
                            // output. A qualifier leaves it pending and adds its name and a dot to
                            // prefix.
                            if ((node.IsQualifier == false))
                            {
                                pending.Clear();
                            }
                            else
                            {
                                prefix = (prefix + node.DisplayName + ".");
                            }
                        }
                    }
                }
                // This second pass refolds each dotted name through the MemberAccessFmt resource
                // from the right, with the outer part as argument 0 and the text built so far as
                // argument 1. For 'a.b.c', text starts as 'c', becomes Format(fmt, 'b', 'c'), then
                // Format(fmt, 'a', that result).
                for (int index = 0; (index < nodes.Count); index++)
                {
                    FileNode node = nodes[index];
                    string[] parts = node.DisplayName.Split('.');
                    // Split returns at least one element, so a name without dots passes through
                    // the loop unchanged.
                    if ((parts.Length > 0))
                    {
                        string text = parts[(parts.Length - 1)];
                        for (int level = 0; (level < (parts.Length - 1)); level++)
                        {
                            text = System.String.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[((parts.Length - 2) - level)], text);
                        }
                        node.DisplayName = text;
                    }
                    // Only the final label is flagged IsLast. Earlier labels keep whatever IsLast
                    // a new FileNode starts with.
                    if ((index == (nodes.Count - 1)))
                    {
                        node.IsLast = true;
                    }
                }
                return nodes.ToArray();
            }
        }
        
        public int CurrentNodeCount
        {
            get
            {
                // Returns 0 with no selection, so 0 can mean either no node or a node whose Index
                // is 0.
                if ((this.currentNode == null))
                {
                    return 0;
                }
                return this.currentNode.Index;
            }
        }
        
        public FilteredQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5> Query
        {
            get
            {
                // With no current node, the node of highest weight supplies the query. The 'as'
                // cast yields null when the sort context is a different query type.
                FilteredQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5> query = (this.currentNode != null) ? (this.currentNode.SortContext as FilteredQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>) : (System.Linq.Enumerable.First(this.SortedItems).SortContext as FilteredQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>);
                // Each read rebinds Source, so any code that reads Query also switches the source
                // to SourceItems when it is set, or else to the data context's Files. That
                // includes Title, CommitChanges and AddItems.
                if ((this.SourceItems != null))
                {
                    query.Source = this.SourceItems;
                }
                else
                {
                    query.Source = FileSystemSyncView.DataContext.Files;
                }
                return query;
            }
        }
        
        public void InitializeNodes(bool reset = false)
        {
            // Replaces the node list outright. Enumerables already returned by SortedItems keep
            // reading the list they captured.
            this.allNodes = new System.Collections.Generic.List<FileNode>();
            FileNode node = new FileNode(new ColumnKeys<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>(new string[0]), new EmptyQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>(false, false, false), 0);
            // The list ends up holding this single node, which is keyed on FileID with an
            // ascending sort and a value of 0.
            node = new FileNode(new AltKeyOrderedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>(new string[] {
                            "FileID"}), new AscendingSort<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>(true, false, false), 0);
            this.allNodes.Add(node);
        }
        
        /// <summary>
        /// Created on first read and cached. It takes the node at index 9 of allNodes, so that list
        /// must already hold at least ten nodes. The criterion is text-typed, offers the text
        /// operators and reports edits to OnColumnChanged.
        /// </summary>
        public FilterCriterion NameColumn
        {
            get
            {
                if ((this.nameColumn == null))
                {
                    this.nameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), this.allNodes[9]);
                    this.nameColumn.DataType = "String";
                    this.nameColumn.ValueChanged = new System.Action<FilterCriterion>(this.OnColumnChanged);
                    this.nameColumn.Rules = QueryParser.textOperators;
                }
                return this.nameColumn;
            }
        }
        
        /// <summary>
        /// Same lazy pattern, using node index 10 and the numeric type with range operators.
        /// OnColumnChanged checks its value as one or two Int64 numbers.
        /// </summary>
        public FilterCriterion SizeColumn
        {
            get
            {
                if ((this.sizeColumn == null))
                {
                    this.sizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), this.allNodes[10]);
                    this.sizeColumn.DataType = "Numeric";
                    this.sizeColumn.ValueChanged = new System.Action<FilterCriterion>(this.OnColumnChanged);
                    this.sizeColumn.Rules = QueryParser.rangeOperators;
                }
                return this.sizeColumn;
            }
        }
        
        /// <summary>
        /// Same lazy pattern, using node index 11 and the text type with text operators.
        /// OnColumnChanged rebuilds the filter on any edit without checking the value.
        /// </summary>
        public FilterCriterion ExtensionColumn
        {
            get
            {
                if ((this.extensionColumn == null))
                {
                    this.extensionColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), this.allNodes[11]);
                    this.extensionColumn.DataType = "String";
                    this.extensionColumn.ValueChanged = new System.Action<FilterCriterion>(this.OnColumnChanged);
                    this.extensionColumn.Rules = QueryParser.textOperators;
                }
                return this.extensionColumn;
            }
        }
        
        /// <summary>
        /// Same lazy pattern, using node index 14 and the DateTime type with range operators.
        /// OnColumnChanged checks its value with DateTime.TryParse.
        /// </summary>
        public FilterCriterion CreatedColumn
        {
            get
            {
                if ((this.createdColumn == null))
                {
                    this.createdColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), this.allNodes[14]);
                    this.createdColumn.DataType = "DateTime";
                    this.createdColumn.ValueChanged = new System.Action<FilterCriterion>(this.OnColumnChanged);
                    this.createdColumn.Rules = QueryParser.rangeOperators;
                }
                return this.createdColumn;
            }
        }
        
        /// <summary>
        /// Same lazy pattern, using node index 23 and DateTime values checked the same way as the
        /// creation time.
        /// </summary>
        public FilterCriterion ModifiedColumn
        {
            get
            {
                if ((this.modifiedColumn == null))
                {
                    this.modifiedColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), this.allNodes[23]);
                    this.modifiedColumn.DataType = "DateTime";
                    this.modifiedColumn.ValueChanged = new System.Action<FilterCriterion>(this.OnColumnChanged);
                    this.modifiedColumn.Rules = QueryParser.rangeOperators;
                }
                return this.modifiedColumn;
            }
        }
        
        public bool IsDirty
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// The first read forces all five lazy columns into existence, so allNodes must then hold
        /// at least 24 nodes, since the highest index used is 23. Later reads return the same
        /// array, so changing one of its elements changes what every later reader sees.
        /// </summary>
        public FilterCriterion[] Slots
        {
            get
            {
                if ((this.columnArray == null))
                {
                    this.columnArray = new FilterCriterion[] {
                            this.NameColumn,
                            this.SizeColumn,
                            this.ExtensionColumn,
                            this.CreatedColumn,
                            this.ModifiedColumn};
                }
                return this.columnArray;
            }
        }
        
        public System.Action Changed
        {
            get
            {
                return this.stateChanged;
            }
            set
            {
                this.stateChanged = value;
            }
        }
        
        
        /// <summary>
        /// Joins each usable column's expression into one string, parses it and installs the result
        /// through Mode. The Changed callback runs whatever the outcome.
        /// </summary>
        private void RebuildFilter()
        {
            string ctstr = "";
            // The property is read before the field so that the criterion exists. A column counts
            // only if it passed validation and holds a value, and the order of these checks fixes
            // the order of terms in the joined string.
            if (((NameColumn.IsActive && (nameColumn.IsEmpty == false)) ))
            {
                ctstr = (ctstr + (nameColumn.FilterExpression + " && "));
            }
            if (((SizeColumn.IsActive && (sizeColumn.IsEmpty == false)) ))
            {
                ctstr = (ctstr + (sizeColumn.FilterExpression + " && "));
            }
            if (((ExtensionColumn.IsActive && (extensionColumn.IsEmpty == false)) ))
            {
                ctstr = (ctstr + (extensionColumn.FilterExpression + " && "));
            }
            if (((CreatedColumn.IsActive && (createdColumn.IsEmpty == false)) ))
            {
                ctstr = (ctstr + (createdColumn.FilterExpression + " && "));
            }
            if (((ModifiedColumn.IsActive && (modifiedColumn.IsEmpty == false)) ))
            {
                ctstr = (ctstr + (modifiedColumn.FilterExpression + " && "));
            }
            // Example: with name and size usable, the string is 'N && S && ', which TrimEnd turns
            // into 'N && S'. When no column is usable the string stays empty and the else branch
            // clears the filter.
            if ((System.String.IsNullOrWhiteSpace(ctstr) == false))
            {
                ctstr = ctstr.TrimEnd(" &".ToCharArray());
                FileInfoFilter filter = new FileInfoFilter();
                FilterExpression cur_root = filter;
                // all_exprs collects every parsed token. last_conj starts as a RootToken, which is
                // the context handed to ParseToken.
                System.Collections.Generic.List<QueryToken> all_exprs = new System.Collections.Generic.List<QueryToken>();
                System.Collections.Generic.List<QueryToken> last_term_list = null;
                QueryToken last_conj = new RootToken();
                int parsed_length = 0;
                int cur_parsed_length = 0;
                // Leading whitespace is counted before the loop, so parsing starts at the first
                // non-blank character.
                QueryParser.SkipWhitespace(0, ctstr, null, true, ref cur_parsed_length);
                parsed_length = (parsed_length + cur_parsed_length);
                // Assigned through the type, so the Strict mode is shared state and not specific
                // to this parse.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int next_term_index = 0;
                bool parse_failed = false;
                // Each pass parses from the current offset with the current root. It then moves
                // the offset to the last returned token's Offset plus the length just consumed,
                // and moves the root to the first token's Successor. The loop ends at the end of
                // the string, on a failed parse, or when the successor is null.
                for (
                ; ((parsed_length < ctstr.Length) 
                            && ((parse_failed == false) 
                            && (cur_root != null))); 
                )
                {
                    bool parsed = cur_root.ParseToken(parsed_length, ctstr, last_conj, out cur_parsed_length, out last_term_list, out next_term_index);
                    if ((parsed == true))
                    {
                        all_exprs.AddRange(last_term_list);
                        parsed_length = (last_term_list[(last_term_list.Count - 1)].Offset + cur_parsed_length);
                        cur_root = (parse_failed == false) ? last_term_list[0].Successor : null;
                            }
                    else
                    {
                        // On failure, filter is nulled so the check below cannot install a partly
                        // parsed expression. The previous Mode stays in force.
                        parse_failed = true;
                        filter = null;
                    }
                }
                // The filter is installed only if parsing ran to completion back at the root
                // filter and the filter reports itself active.
                if (((filter != null) 
                            && ((cur_root == filter) 
                            && (filter.IsActive == true))))
                {
                    // The old filter's cached results are removed from the query first. Assigning
                    // Mode then triggers the reload with the new filter.
                    if ((Mode != null))
                    {
                        Query.RemoveCached(Mode);
                    }
                    Mode = filter;
                }
            }
            else
            {
                // No usable column: clearing Mode reloads without a filter and empties the query's
                // filter text.
                Mode = null;
            }
            // Runs after every rebuild, including one whose parse failed.
            if ((this.Changed != null))
            {
                this.Changed();
            }
        }
        
        /// <summary>
        /// Puts all five columns back to an empty, active state with no operator, then clears the
        /// filter once.
        /// </summary>
        public void Flush()
        {
            // The static suppression flag brackets all the assignments, and Mode is cleared only
            // after the flag is lowered. The reload and the Changed callback therefore run after
            // the reset is complete. Each column's property is read before its field so that the
            // criterion exists.
            FilterCriterion.SuppressNotifications = true;
            NameColumn.FilterValue = "";
            nameColumn.SelectedRule = null;
            nameColumn.IsActive = true;
            nameColumn.IsEmpty = true;
            SizeColumn.FilterValue = "";
            sizeColumn.SelectedRule = null;
            sizeColumn.IsActive = true;
            sizeColumn.IsEmpty = true;
            ExtensionColumn.FilterValue = "";
            extensionColumn.SelectedRule = null;
            extensionColumn.IsActive = true;
            extensionColumn.IsEmpty = true;
            CreatedColumn.FilterValue = "";
            createdColumn.SelectedRule = null;
            createdColumn.IsActive = true;
            createdColumn.IsEmpty = true;
            ModifiedColumn.FilterValue = "";
            modifiedColumn.SelectedRule = null;
            modifiedColumn.IsActive = true;
            modifiedColumn.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if ((this.Changed != null))
            {
                this.Changed();
            }
        }
        
        /// <summary>
        /// Checks the edited column and rebuilds the filter when the column is usable or blank. For
        /// size and both dates, an operator whose key contains 'range' needs exactly two
        /// comma-separated values, and any other operator needs a single value. A blank value is
        /// accepted in both cases.
        /// </summary>
        private void OnColumnChanged(FilterCriterion column)
        {
            // Name values are not checked, so every name edit rebuilds.
            if ((column == nameColumn))
            {
                RebuildFilter();
            }
            else
            {
                bool invalid = false;
                long number = 0;
                string[] parts;
                if ((column == sizeColumn))
                {
                    // Example with a range operator: '10,200' parses both parts as Int64 and the
                    // column stays active. '10' has one part and '10,x' fails to parse, so both
                    // make the column inactive.
                    if (((column.SelectedRule != null) 
                                && column.SelectedRule.OperatorKey.Contains("range")))
                    {
                        if ((System.String.IsNullOrWhiteSpace(sizeColumn.FilterValue) == false))
                        {
                            parts = sizeColumn.FilterValue.Split(',');
                            if ((parts.Length != 2))
                            {
                                sizeColumn.IsActive = false;
                            }
                            else
                            {
                                invalid = false;
                                // The loop stops at the first part that fails, so invalid ends
                                // true if either bound is not a number.
                                foreach (string part in parts)
                                {
                                    invalid = (System.Int64.TryParse(part, out number) == false);
                                    if ((invalid == true))
                                    {
                                        break;
                                    }
                                }
                                sizeColumn.IsActive = (invalid == false);
                            }
                        }
                        else
                        {
                            sizeColumn.IsActive = true;
                        }
                    }
                    else
                    {
                        // Single-value operators accept a blank value or any text Int64.TryParse
                        // accepts, such as '-5'. '1.5' and '1,000' both fail.
                        sizeColumn.IsActive = (System.String.IsNullOrWhiteSpace(sizeColumn.FilterValue) 
                                    || System.Int64.TryParse(sizeColumn.FilterValue, out number));
                    }
                    // An inactive column shows the localized error word, and a valid one clears
                    // the message.
                    sizeColumn.Display = (sizeColumn.IsActive == true) ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
                    // Invalid input does not rebuild, so the filter last built stays in effect
                    // until the value becomes valid or blank.
                    if (((column.IsActive == true) 
                                || (column.IsEmpty == true)))
                    {
                        RebuildFilter();
                    }
                }
                else
                {
                    // Extension edits rebuild without any check. A criterion that matches none of
                    // the five columns falls through the branches below without a rebuild.
                    if ((column == extensionColumn))
                    {
                        RebuildFilter();
                    }
                    else
                    {
                        // Dates are parsed with DateTime.TryParse and so follow the current
                        // culture. A date whose own text contains a comma splits into more than
                        // two parts, which makes a range inactive.
                        System.DateTime date = new System.DateTime();
                        if ((column == createdColumn))
                        {
                            if (((column.SelectedRule != null) 
                                        && column.SelectedRule.OperatorKey.Contains("range")))
                            {
                                if ((System.String.IsNullOrWhiteSpace(createdColumn.FilterValue) == false))
                                {
                                    parts = createdColumn.FilterValue.Split(',');
                                    if ((parts.Length != 2))
                                    {
                                        createdColumn.IsActive = false;
                                    }
                                    else
                                    {
                                        invalid = false;
                                        foreach (string part in parts)
                                        {
                                            invalid = (System.DateTime.TryParse(part, out date) == false);
                                            if ((invalid == true))
                                            {
                                                break;
                                            }
                                        }
                                        createdColumn.IsActive = (invalid == false);
                                    }
                                }
                                else
                                {
                                    createdColumn.IsActive = true;
                                }
                            }
                            else
                            {
                                // A single date value is accepted when blank or when it parses as
                                // one DateTime.
                                createdColumn.IsActive = (System.String.IsNullOrWhiteSpace(createdColumn.FilterValue) 
                                            || System.DateTime.TryParse(createdColumn.FilterValue, out date));
                            }
                            createdColumn.Display = (createdColumn.IsActive == true) ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
                            // As with size, an inactive, non-blank value leaves the previous
                            // filter in place.
                            if (((column.IsActive == true) 
                                        || (column.IsEmpty == true)))
                            {
                                RebuildFilter();
                            }
                        }
                        else
                        {
                            // The modified time follows the same rules as the creation time: two
                            // parsable dates for a range, one otherwise, or blank.
                            if ((column == modifiedColumn))
                            {
                                if (((column.SelectedRule != null) 
                                            && column.SelectedRule.OperatorKey.Contains("range")))
                                {
                                    if ((System.String.IsNullOrWhiteSpace(modifiedColumn.FilterValue) == false))
                                    {
                                        parts = modifiedColumn.FilterValue.Split(',');
                                        if ((parts.Length != 2))
                                        {
                                            modifiedColumn.IsActive = false;
                                        }
                                        else
                                        {
                                            invalid = false;
                                            foreach (string lvalue in parts)
                                            {
                                                invalid = (System.DateTime.TryParse(lvalue, out date) == false);
                                                if ((invalid == true))
                                                {
                                                    break;
                                                }
                                            }
                                            modifiedColumn.IsActive = (invalid == false);
                                        }
                                    }
                                    else
                                    {
                                        modifiedColumn.IsActive = true;
                                    }
                                }
                                else
                                {
                                    modifiedColumn.IsActive = (System.String.IsNullOrWhiteSpace(modifiedColumn.FilterValue) 
                                                || System.DateTime.TryParse(modifiedColumn.FilterValue, out date));
                                }
                                modifiedColumn.Display = (modifiedColumn.IsActive == true) ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
                                if (((column.IsActive == true) 
                                            || (column.IsEmpty == true)))
                                {
                                    RebuildFilter();
                                }
                            }
                        }
                    }
                }
            }
        }
        
        public void Refresh()
        {
        }
        
        public void Reload2()
        {
        }
        
        /// <summary>
        /// Read on every Query access. Setting it to null switches the query back to the data
        /// context's Files on the next read.
        /// </summary>
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5> SourceItems
        {
            get
            {
                return this.primaryRecords;
            }
            set
            {
                this.primaryRecords = value;
            }
        }
        
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3> SourceRecords
        {
            get
            {
                return this.secondaryRecords;
            }
            set
            {
                this.secondaryRecords = value;
            }
        }
        
        /// <summary>
        /// Applies pending edits to every item, but only an unpersisted item's entity is handed to
        /// InsertOnSubmit. Marking the item persisted right after means a second call for the same
        /// item does not insert it again. The 'as' cast passes null when the entity is not a
        /// DataRecord5.
        /// </summary>
        private void QueueInsert(PageItem item)
        {
            item.ApplyEdits();
            if ((item.IsPersisted == false))
            {
                this.Query.InsertOnSubmit((item.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5));
                item.IsPersisted = true;
                item.State = ContentMode.Compact;
            }
        }
        
        /// <summary>
        /// Hands pending inserts and deletes to the query in a fixed order: page pending items,
        /// then items added without a page, then removals. The pages' pending lists are not cleared
        /// here.
        /// </summary>
        public void CommitChanges(bool force)
        {
            // When the sync view is initialized but the query cannot be queried, nothing is handed
            // over and the saved flags are left unchanged.
            if (((FileSystemSyncView.IsInitialized == true) 
                        && (this.Query.IsQueryable == false)))
            {
                return;
            }
            foreach (DataPage page in this.groups)
            {
                if (((page.PendingItems == null) 
                            || (page.PendingItems.Count == 0)))
                {
                    continue;
                }
                foreach (PageItem pending in page.PendingItems)
                {
                    this.QueueInsert(pending);
                }
            }
            if (this.addedItems != null)
            {
                foreach (PageItem pending in this.addedItems)
                {
                    this.QueueInsert(pending);
                }
            }
            // Dropping addedItems means the next AddItems without a current page starts a new
            // collection.
            this.addedItems = null;
            // Only persisted removals reach DeleteOnSubmit2. Removed items that were never saved
            // are forgotten along with the list.
            if ((this.removedItems != null))
            {
                foreach (PageItem removed in this.removedItems)
                {
                    PageItem item = removed;
                    if ((item.IsPersisted == true))
                    {
                        this.Query.DeleteOnSubmit2((item.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5));
                    }
                }
                this.removedItems = null;
            }
            // Both flags are static, so they are shared by every instance.
            FileSystemSyncView.ChangesSaved = true;
            PageItem.AnyModified = false;
        }
        
        public void ClearAdded()
        {
            if ((this.addedItems != null))
            {
                this.addedItems.Clear();
            }
        }
        
        /// <summary>
        /// Empties the additions made without a page, then takes every attached, persisted item out
        /// of each page, marking it detached first.
        /// </summary>
        public void RemoveDeleted()
        {
            if ((this.addedItems != null))
            {
                this.addedItems.Clear();
            }
            foreach (DataPage page in this.groups)
            {
                // ToArray takes a snapshot, because removing from page.Items while the Where query
                // is still reading it would throw InvalidOperationException.
                PageItem[] deleted = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(page.Items, new System.Func< PageItem, bool >(item => ((item.IsDetached == false) 
                                && (item.IsPersisted == true)))));
                foreach (PageItem entry in deleted)
                {
                    PageItem item = entry;
                    item.IsDetached = true;
                    page.Items.Remove(item);
                }
            }
        }
        
        /// <summary>
        /// Undoes pending work without touching the query. Removals are unmarked, unsaved additions
        /// are dropped, and persisted additions stay in addedItems.
        /// </summary>
        public void RevertChanges(bool force)
        {
            // Same guard as CommitChanges: with an initialized sync view and a query that cannot
            // be queried, nothing is reverted.
            if (((FileSystemSyncView.IsInitialized == true) 
                        && (this.Query.IsQueryable == false)))
            {
                return;
            }
            if ((this.removedItems != null))
            {
                foreach (PageItem removed in this.removedItems)
                {
                    PageItem item = removed;
                    item.IsMarkedForDeletion = false;
                }
                this.removedItems = null;
            }
            if ((this.addedItems != null))
            {
                // A snapshot again, so that addedItems can be changed while the matching items are
                // walked.
                PageItem[] unsaved = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(this.addedItems, new System.Func< PageItem, bool >(item => (item.IsPersisted == false))));
                foreach (PageItem entry in unsaved)
                {
                    PageItem n = entry;
                    this.addedItems.Remove(n);
                }
            }
            foreach (DataPage page in this.groups)
            {
                if (((page.PendingItems == null) 
                            || (page.PendingItems.Count == 0)))
                {
                    continue;
                }
                // Only unsaved pending items are removed from each page. Persisted ones stay
                // pending.
                PageItem[] unsaved = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(page.PendingItems, new System.Func< PageItem, bool >(item => (item.IsPersisted == false))));
                foreach (PageItem entry in unsaved)
                {
                    PageItem o = entry;
                    page.PendingItems.Remove(o);
                }
            }
            PageItem.AnyModified = false;
        }
        
        public bool HasChanges
        {
            get
            {
                // Counts only additions, either page-less items or any page with pending items.
                // Removals are reported separately by HasPendingChanges.
                if (((this.addedItems != null) 
                            && (0 < this.addedItems.Count)))
                {
                    return true;
                }
                foreach (DataPage page in this.groups)
                {
                    if (((page.PendingItems == null) 
                                || (page.PendingItems.Count == 0)))
                    {
                        continue;
                    }
                    return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// Pending items from every page come first, except those also held in addedItems. All of
        /// addedItems follow, so an item held in both appears once, at the end. Contains uses the
        /// collection's equality for PageItem.
        /// </summary>
        public PageItem[] GetAllItems()
        {
            System.Collections.Generic.List<PageItem> result = new System.Collections.Generic.List<PageItem>();
            foreach (DataPage page in this.groups)
            {
                if ((page.PendingItems == null))
                {
                    continue;
                }
                foreach (PageItem pending in page.PendingItems)
                {
                    PageItem item = pending;
                    if ((this.addedItems == null))
                    {
                        result.Add(item);
                    }
                    else
                    {
                        if ((this.addedItems.Contains(item) == false))
                        {
                            result.Add(item);
                        }
                    }
                }
            }
            if ((this.addedItems != null))
            {
                foreach (PageItem added in this.addedItems)
                {
                    PageItem item = added;
                    result.Add(item);
                }
            }
            return result.ToArray();
        }
        
        public void AddItems(PageItem[] items)
        {
            // With no current page, items collect in addedItems. Otherwise they go into the
            // current page's Items, which is created if missing. An empty array changes nothing
            // and leaves addedItems null if it was null.
            if ((this.CurrentPage == null))
            {
                foreach (PageItem item in items)
                {
                    if ((this.addedItems == null))
                    {
                        this.addedItems = new System.Collections.ObjectModel.ObservableCollection<PageItem>();
                    }
                    // Attached items are added only if no entry already has an equal Key under ==.
                    // That count scans the whole collection for each incoming item.
                    if ((item.IsDetached == false))
                    {
                        if ((System.Linq.Enumerable.Count(System.Linq.Enumerable.Where(this.addedItems, new System.Func< PageItem, bool >(existing => (item.Key == existing.Key)))) == 0))
                        {
                            item.Query = this.Query;
                            this.addedItems.Add(item);
                        }
                    }
                    else
                    {
                        // Detached items are tracked by the string form of their key. For a known
                        // key, the registered item stays and only takes over the new entity.
                        PageItem known;
                        if ((itemsByKey.TryGetValue(item.Key.ToString(), out known) == false))
                        {
                            itemsByKey.Add(item.Key.ToString(), item);
                        }
                        else
                        {
                            known.Entity = item.Entity;
                        }
                    }
                }
            }
            else
            {
                foreach (PageItem item in items)
                {
                    if ((this.CurrentPage.Items == null))
                    {
                        this.CurrentPage.Items = new System.Collections.ObjectModel.ObservableCollection<PageItem>();
                    }
                    if ((item.IsDetached == false))
                    {
                        if ((System.Linq.Enumerable.Count(System.Linq.Enumerable.Where(this.CurrentPage.Items, new System.Func< PageItem, bool >(existing => (item.Key == existing.Key)))) == 0))
                        {
                            item.Query = this.Query;
                            this.CurrentPage.Items.Add(item);
                        }
                    }
                    else
                    {
                        // In page mode a newly registered detached item is also added to the page.
                        // In the page-less branch above it is only registered.
                        PageItem known;
                        if ((itemsByKey.TryGetValue(item.Key.ToString(), out known) == false))
                        {
                            itemsByKey.Add(item.Key.ToString(), item);
                            this.CurrentPage.Items.Add(item);
                        }
                        else
                        {
                            known.Entity = item.Entity;
                        }
                    }
                }
            }
        }
        
        public void NotifyItems(PageItem[] items)
        {
            // Each item is registered under its entity key string, replacing any earlier item with
            // that key, and bound to the current Query.
            foreach (PageItem item in items)
            {
                GarreLix.FileSystem.Data.FileSystemVShellDB.DataEntry entry = item.Entity;
                if (itemsByKey.ContainsKey(entry.Key.ToString()))
                {
                    itemsByKey[entry.Key.ToString()] = item;
                }
                else
                {
                    itemsByKey.Add(entry.Key.ToString(), item);
                }
                item.Query = this.Query;
                bool added = (item.Entity.UpdateKind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added);
                bool updated = (item.Entity.UpdateKind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Updated);
                bool deleted = (item.Entity.UpdateKind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Deleted);
                // Only added, updated or deleted entities are pushed to hosts. An entity of any
                // other kind is registered but not broadcast.
                if (((added == true) 
                            || ((updated == true) 
                            || (deleted == true))))
                {
                    foreach (System.WeakReference reference in this.Observers)
                    {
                        // A reference whose target was collected is skipped. The 'as' cast below
                        // also turns a target collected after this check, or one that is not a
                        // PageHost, into null, which the next test skips.
                        if (((reference.IsAlive == false) 
                                    || (reference.Target == null)))
                        {
                            continue;
                        }
                        PageHost host = (reference.Target as PageHost);
                        if (((host != null) 
                                    && (host.IsAttached == true)))
                        {
                            // Adds and updates go to the host's current page when that page is
                            // attached, with both flags passed through. Deletions go to the host
                            // itself.
                            if (((added == true) 
                                        || (updated == true)))
                            {
                                if (((host.CurrentPage != null) 
                                            && (host.CurrentPage.IsAttached == true)))
                                {
                                    host.CurrentPage.UpdateItem(item, added, updated);
                                }
                            }
                            else
                            {
                                host.RemoveItem(item);
                            }
                        }
                    }
                }
            }
        }
        
        public bool HasPendingChanges
        {
            get
            {
                // True only for removals awaiting commit.
                return ((this.removedItems != null) 
                            && (0 < this.removedItems.Count));
            }
        }
        
        public void MarkRemoved(PageItem Item)
        {
            // Every item is listed, but only a persisted one is flagged for deletion. There is no
            // duplicate check, so marking the same item twice lists it twice.
            if ((Item.IsPersisted == true))
            {
                Item.IsMarkedForDeletion = true;
            }
            if ((this.removedItems == null))
            {
                this.removedItems = new System.Collections.ObjectModel.ObservableCollection<PageItem>();
            }
            this.removedItems.Add(Item);
        }
        
        /// <summary>
        /// Marshals itself onto the UI thread when called from elsewhere. An added record gets a
        /// new item, and any other record must already be registered by key. A record with an
        /// unknown key is skipped; the other items are still notified.
        /// </summary>
        public void LoadRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] records)
        {
            if ((this.Dispatcher.CheckAccess() == false))
            {
                // Dispatcher.Invoke is synchronous, so a worker thread calling this waits until
                // the UI thread has processed the records.
                this.Dispatcher.Invoke(new System.Action< GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase[] >(this.LoadRecords), new object[] { records });
            }
            else
            {
                System.Collections.Generic.List<PageItem> loaded = new System.Collections.Generic.List<PageItem>();
                PageItem item;
                foreach (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase record in records)
                {
                    // A record that is not a DataRecord5 makes this cast throw
                    // InvalidCastException, which stops the whole batch.
                    GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5 current2 = (GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5)(record);
                    if ((current2.UpdateKind == GarreLix.FileSystem.Data.FileSystemVShellDB.ChangeKind.Added))
                    {
                        item = new PageItem(current2);
                    }
                    else
                    {
                        if ((itemsByKey.TryGetValue(current2.Key.ToString(), out item) == false))
                        {
                            continue;
                        }
                    }
                    // Every item kept is flagged refreshed and sets the static AnyModified flag.
                    item.IsRefreshed = true;
                    PageItem.AnyModified = true;
                    loaded.Add(item);
                }
                // NotifyItems then registers each item by key, so a new item for an added record
                // replaces any earlier entry with the same key.
                this.NotifyItems(loaded.ToArray());
            }
        }
        
        public string Title
        {
            get
            {
                // Each access goes through Query, so reading or writing the title also rebinds the
                // query's source.
                return this.Query.FilterText;
            }
            set
            {
                this.Query.FilterText = value;
            }
        }
        
        /// <summary>
        /// The selected node. While it is null, DisplayNodes is empty, CurrentNodeCount is 0 and
        /// Query falls back to the node of highest weight.
        /// </summary>
        private FileNode currentNode = null;
        /// <summary>
        /// Built lazily by SortedItems through InitializeNodes. The column properties index into
        /// it.
        /// </summary>
        private System.Collections.Generic.List<FileNode> allNodes = null;
        
        /// <summary>
        /// Setting a filter always reloads, which clears the pages first. Setting null also empties
        /// the query's filter text.
        /// </summary>
        public FilterExpression Mode
        {
            get
            {
                return this.Filter;
            }
            set
            {
                // There is no equality check, so assigning the same filter again still reloads.
                this.Filter = value;
                if ((value != null))
                {
                    this.Reload(this.Filter);
                }
                else
                {
                    this.Reload(null);
                    this.Title = "";
                }
            }
        }
        
        public static FilterExpression CurrentFilter
        {
            get
            {
                return ColumnLayouts.currentFilter;
            }
            set
            {
                // Static: each set registers the expression globally and appends its criteria text
                // to the shared Title5.
                ColumnLayouts.currentFilter = value;
                string criteria = null;
                criteria = FilteredQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord5>.SetGlobalCriteria(value);
                // With an empty title the criteria text becomes the title. Otherwise the old title
                // and the new text fill arguments 0 and 1 of the AND operator's Format. The title
                // therefore grows with every set, and nothing here shortens it.
                if ((System.String.IsNullOrEmpty(ColumnLayouts.Title5) == true))
                {
                    ColumnLayouts.Title5 = criteria;
                }
                else
                {
                    AndOperator conjunction = new AndOperator();
                    ColumnLayouts.Title5 = System.String.Format(conjunction.Format, ColumnLayouts.Title5, criteria);
                }
            }
        }
        
        public static string Title5
        {
            get
            {
                return ColumnLayouts.title;
            }
            set
            {
                ColumnLayouts.title = value;
            }
        }
        
        public string GetKeyFor(FilterExpression expression)
        {
            // Changes the static filter and title for every instance. Calling it twice with the
            // same expression combines the title with the criteria again, so the second result
            // differs from the first.
            CurrentFilter = expression;
            return Title5;
        }
        
        public FileNode FindItem(string name)
        {
            return null;
        }
    }
}
