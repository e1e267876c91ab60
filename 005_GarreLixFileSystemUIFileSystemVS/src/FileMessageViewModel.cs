/*
 * Backs a WPF view of file-message entries: it holds display metadata in dependency properties,
 * nine lazily created filter columns, and the pages of items that are edited, committed or rolled
 * back. When a column's value changes, its ValueChanged callback runs OnColumnChanged, which
 * validates date and numeric input before calling RebuildFilter. RebuildFilter joins the
 * FilterExpression of each active, non-empty column with " && ", parses the text into a
 * MessageExpression, stores it in Mode and then calls the Changed callback. SubmitChanges,
 * RollbackChanges and PurgeSubmitted walk the pages in Groups plus the addedItems and pendingItems
 * lists, sending inserts and deletes through Provider. Groups must be non-null before those
 * methods or HasChanges run, which the constructor ensures by assigning an empty collection.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;

    public partial class FileMessageViewModel : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Loaded pages of items. SubmitChanges, RollbackChanges, PurgeSubmitted, HasChanges and
        /// GetAllItems iterate it without a null check.
        /// </summary>
        private ObservableCollection<VirtualPage> groups;
        /// <summary>
        /// Page ranges read by CanRedo and CanUndo, which look only at the Index of the first and
        /// last entries.
        /// </summary>
        private ObservableCollection<VirtualPage> pageRanges;
        /// <summary>
        /// Backing store for Changed. RebuildFilter and Flush invoke it at their end so a listener
        /// can react to the new filter state.
        /// </summary>
        private Action updateCallback;
        private static string summaryText;
        /// <summary>
        /// Reads and writes minPageFill, which starts at 10. No range check is made, so zero or
        /// negative values are stored as given.
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                return minPageFill;
            }
            set
            {
                minPageFill = value;
            }
        }
        /// <summary>
        /// Reads and writes keepCount, which starts at 3. CanRedo compares this value with
        /// groups.Count once endReached is set.
        /// </summary>
        public int CurrentPageIndex4
        {
            get
            {
                return keepCount;
            }
            set
            {
                keepCount = value;
            }
        }
        /// <summary>
        /// Reads and writes maxIterations, which starts at 3, without validation.
        /// </summary>
        public int PageStep
        {
            get
            {
                return maxIterations;
            }
            set
            {
                maxIterations = value;
            }
        }
        /// <summary>
        /// Stored in the _77376029Property dependency property. The constructor sets it to
        /// "FileSys".
        /// </summary>
        public string ModuleCode
        {
            get
            {
                return (string)GetValue(_77376029Property);
            }
            set
            {
                SetValue(_77376029Property, value);
            }
        }
        /// <summary>
        /// The constructor sets this to "FileMessage " followed by the localized Table resource
        /// string.
        /// </summary>
        public string Name
        {
            get
            {
                return (string)GetValue(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }
        /// <summary>
        /// The getter marshals the read to the dispatcher thread that owns this DependencyObject,
        /// because GetValue is only allowed on that thread. The setter does not marshal, so it must
        /// be called on the owning thread.
        /// </summary>
        public string Description
        {
            get
            {
                DispatcherOperationCallback method = delegate (object v)
                {
                    return GetValue(__1601966735Property);
                };
                // CheckAccess is true on the owning thread, where the callback runs directly.
                // Otherwise Dispatcher.Invoke blocks until the callback has run there, and the
                // one-element array passes null as its unused argument.
                if (Dispatcher.CheckAccess()) return (string)method.Invoke(null); else return (string)Dispatcher.Invoke(method, new object[1]);
            }
            set
            {
                SetValue(__1601966735Property, value);
            }
        }
        /// <summary>
        /// Returns the subscribers list itself. The setter discards the assigned value, so callers
        /// can only change the list in place.
        /// </summary>
        public List<WeakReference> Observers
        {
            get
            {
                return subscribers;
            }
            set
            {
            }
        }
        /// <summary>
        /// Read-only view of resultCount, which starts at 0.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return resultCount;
            }
        }
        /// <summary>
        /// The getter marshals across threads in the same way as Description. The setter reads
        /// PageCount through that marshalled getter and calls SetValue only when the value differs.
        /// It then writes the value to maxPageCount in both cases. When a write happens, it must
        /// run on the owning thread.
        /// </summary>
        public int PageCount
        {
            get
            {
                DispatcherOperationCallback method = delegate (object v)
                {
                    return GetValue(PageCountProperty);
                };
                if (Dispatcher.CheckAccess()) return (int)method.Invoke(null); else return (int)Dispatcher.Invoke(method, new object[1]);
            }
            set
            {
                if (PageCount != value) SetValue(PageCountProperty, value);
                maxPageCount = value;
            }
        }
        /// <summary>
        /// Reads the __711777139Property dependency property. The setter ignores its value, so this
        /// property's setter cannot change the flag.
        /// </summary>
        public bool IsReady
        {
            get
            {
                return (bool)GetValue(__711777139Property);
            }
            set
            {
            }
        }
        /// <summary>
        /// Plain accessor. The constructor assigns an empty collection, so the commit and rollback
        /// loops have something to iterate before any page is loaded.
        /// </summary>
        public ObservableCollection<VirtualPage> Groups
        {
            get
            {
                return groups;
            }
            set
            {
                groups = value;
            }
        }
        public ObservableCollection<VirtualPage> PageRanges
        {
            get
            {
                return pageRanges;
            }
            set
            {
                pageRanges = value;
            }
        }
        /// <summary>
        /// Example: with keepCount 3, endReached set and two groups loaded, the result is false
        /// even if pageRanges[0].Index is 5. With endReached clear, only that first Index decides.
        /// </summary>
        public bool CanRedo
        {
            get
            {
                // Returns false with no groups or no page range, or when the end is reached and
                // fewer groups than keepCount are loaded; otherwise true only when the first page
                // range does not start at index 0.
                if (groups == null || groups.Count == 0 || pageRanges == null || pageRanges.Count == 0 || endReached && groups.Count < keepCount) return false; else return pageRanges[0].Index > 0;
            }
        }
        public bool CanUndo
        {
            get
            {
                // With endReached clear, the result is true as soon as groups is non-empty and
                // pageRanges is non-null, even if pageRanges is empty. With endReached set, it
                // compares the last range's Index with the last group index. Example: four groups
                // and a last Index of 3 give false, while a last Index of 2 gives true.
                return groups != null && groups.Count != 0 && pageRanges != null && (!endReached || pageRanges.Count != 0 && !(pageRanges[pageRanges.Count - 1].Index == groups.Count - 1));
            }
        }
        public IOrderedEnumerable<FileNode> SortedItems
        {
            get
            {
                // Builds the node list on first read. OrderByDescending is deferred, so the sort
                // runs over the list instance captured here each time the result is enumerated.
                if (allItems == null) BuildColumnDefinitions(false);
                return allItems.OrderByDescending(d => d.Order);
            }
        }
        public FileNode CurrentItem
        {
            get
            {
                return currentItem;
            }
            set
            {
                currentItem = value;
            }
        }
        /// <summary>
        /// Flattens currentItem.PathNodes into one display node per resolved member. Group markers
        /// start a fresh node. Plain top-level members become standalone nodes. Nested members are
        /// chained into the current node with dots. A second pass rewrites each dotted path with
        /// MemberAccessFmt and marks the final node IsLast.
        /// </summary>
        public FileNode[] ItemTree
        {
            get
            {
                // Without a current item the tree is empty, so callers always get an array and
                // never null.
                if (currentItem == null) return new FileNode[0]; else
                {
                    List<FileNode> added = new List<FileNode>();
                    // Holds nodes that belong to a nested chain which is not finished yet. If a
                    // group marker arrives before the chain ends, those nodes are removed from
                    // added.
                    List<FileNode> resolvedMembers = new List<FileNode>();
                    FileNode curNode = null;
                    // Accumulates the prefix of nested members seen so far, e.g. "a." and then
                    // "a.b.". When hasMorePages is set, it is prepended to the next plain
                    // top-level member.
                    string curResolvedMember = "";
                    foreach (FileNode builder in currentItem.PathNodes)
                    {
                        FileNode node = builder;
                        // A group marker closes any partial chain by removing its nodes. It then
                        // opens an empty node that the following nested members fill in, and
                        // resets the accumulated prefix.
                        if (node.Accessor is GroupMarker)
                        {
                            curNode = new FileNode();
                            curNode.DisplayPath = "";
                            foreach (FileNode item in resolvedMembers) added.Remove(item);
                            resolvedMembers.Clear();
                            added.Add(curNode);
                            curResolvedMember = "";
                        }
                        else if (!node.IsNested && (node.Parent == null || !node.Parent.IsNested))
                        {
                            // A top-level member outside any nesting gets its own node. Its path
                            // is prefixed by the sort context's path when hasMorePages is false,
                            // and by the accumulated nested prefix otherwise. Clearing curNode
                            // forces the next nested member to start a new node.
                            FileNode newNode = new FileNode();
                            if (!hasMorePages) newNode.DisplayPath = node.SortContext.Path + node.DisplayPath; else newNode.DisplayPath = curResolvedMember + node.DisplayPath;
                            newNode.Value = node.Value;
                            added.Add(newNode);
                            curNode = null;
                            resolvedMembers.Clear();
                        }
                        else
                        {
                            // The first nested member after a reset starts a node that is tracked
                            // as unfinished. Later members either replace its path (when their
                            // accessor's parent is a group marker) or append ".member" to it.
                            if (curNode == null)
                            {
                                curNode = new FileNode();
                                curNode.DisplayPath = node.DisplayPath;
                                added.Add(curNode);
                                resolvedMembers.Add(curNode);
                            }
                            else if (node.Accessor.Parent is GroupMarker) curNode.DisplayPath = node.DisplayPath; else curNode.DisplayPath = curNode.DisplayPath + "." + node.DisplayPath;
                            curNode.Value = node.Value;
                            // A member that is not nested ends the chain, so clearing
                            // resolvedMembers keeps the node when a later group marker arrives. A
                            // nested member extends the prefix instead.
                            if (!node.IsNested) resolvedMembers.Clear(); else curResolvedMember = curResolvedMember + node.DisplayPath + ".";
                        }
                    }
                    // Second pass: rewrites each collected path and flags the final entry, so a
                    // view can treat the last node differently.
                    for (int i = 0; i < added.Count; i++)
                    {
                        FileNode node = added[i];
                        // Split always returns at least one element. A path without a dot
                        // therefore stays as it is, because the inner loop runs zero times.
                        string[] members = node.DisplayPath.Split('.');
                        if (members.Length > 0)
                        {
                            string lastResolved = members[members.Length - 1];
                            // Folds the path from right to left. Example: "a.b.c" starts as "c",
                            // becomes Format(fmt, "b", "c"), then Format(fmt, "a", that result),
                            // so the leftmost member ends up outermost.
                            for (int j = 0; j < members.Length - 1; j++) lastResolved = string.Format(StringResources.MemberAccessFmt, members[members.Length - 2 - j], lastResolved);
                            node.DisplayPath = lastResolved;
                        }
                        // Only the last node in added gets IsLast set. Earlier nodes keep whatever
                        // value their constructor gave them.
                        if (i == added.Count - 1) node.IsLast = true;
                    }
                    return added.ToArray();
                }
            }
        }
        public int ItemCount3
        {
            get
            {
                // Returns the current item's Index, or 0 when nothing is selected.
                if (currentItem == null) return 0; else return currentItem.Index;
            }
        }
        public CachedQuery<Data.FileSystemVShellDB.FileEntry6> Provider
        {
            get
            {
                // Uses the current item's SortContext. With no current item, it uses the
                // SortContext of the first entry in SortedItems, which is the node with the
                // largest Order. The cast yields null for contexts that are not CachedQuery of
                // FileEntry6.
                CachedQuery<Data.FileSystemVShellDB.FileEntry6> provider = currentItem != null ? currentItem.SortContext as CachedQuery<Data.FileSystemVShellDB.FileEntry6> : SortedItems.First().SortContext as CachedQuery<Data.FileSystemVShellDB.FileEntry6>;
                // Every read re-resolves the query and reassigns its Source. A new Source6
                // therefore takes effect on the next access, and a null Source6 falls back to
                // FileSystemSyncView.DataContext.FileEntries.
                if (Source6 != null) provider.Source = Source6; else provider.Source = FileSystemSyncView.DataContext.FileEntries;
                return provider;
            }
        }
        private int minPageFill = 10;
        private int keepCount = 3;
        private int maxIterations = 3;
        private List<WeakReference> subscribers = new List<WeakReference>();
        private int resultCount = 0;
        private int maxPageCount = 0;
        /// <summary>
        /// Null until BuildColumnDefinitions runs. The SortedItems getter triggers that on its
        /// first read.
        /// </summary>
        private List<FileNode> allItems = null;
        private FileNode currentItem = null;
        public SelectHandler Loader = null;
        /// <summary>
        /// Each column field stays null until its property getter first runs. RebuildFilter, Flush
        /// and OnColumnChanged read the property before touching the field, or act only on a column
        /// that already exists.
        /// </summary>
        private FilterCriterion msgFromAliasColumn = null;
        private FilterCriterion msgFromColumn = null;
        private FilterCriterion msgSubjectColumn = null;
        private FilterCriterion receivedDateTimeColumn = null;
        private FilterCriterion nameOfFileColumn = null;
        private FilterCriterion fileSizeColumn = null;
        private FilterCriterion fileExtColumn = null;
        private FilterCriterion createTimeColumn = null;
        private FilterCriterion lastWriteColumn = null;
        /// <summary>
        /// Cached array of the nine columns, filled on the first read of Slots.
        /// </summary>
        private FilterCriterion[] columns = null;
        private IEnumerable<Data.FileSystemVShellDB.FileEntry6> entrySource = null;
        private IEnumerable<FileRecord29> extraEntrySource = null;
        /// <summary>
        /// Items created outside the loaded pages. SubmitChanges inserts the inactive ones and then
        /// sets this to null, and null and empty are treated alike by every reader.
        /// </summary>
        private ObservableCollection<FileItem4> addedItems = null;
        /// <summary>
        /// Items marked for deletion. SubmitChanges deletes the active ones, RollbackChanges clears
        /// their IsDeleted flag, and both methods then set the list to null.
        /// </summary>
        private ObservableCollection<FileItem4> pendingItems = null;
        public FilterExpression CurrentSource = null;
        /// <summary>
        /// Read by ItemTree to choose the prefix for top-level member paths: the accumulated nested
        /// prefix when true, the sort context's path when false.
        /// </summary>
        private bool hasMorePages = false;
        private VirtualPage currentPage = null;
        /// <summary>
        /// Read by CanRedo and CanUndo to change how they treat the loaded groups and ranges.
        /// </summary>
        private bool endReached = false;
        public FileMessageViewModel()
        {
            ModuleCode = "FileSys";
            Name = "FileMessage " + StringResources.Table;
            Description = "FileMessage";
            VirtualPage.Reset();
            Groups = new ObservableCollection<VirtualPage>();
        }
        /// <summary>
        /// Creates a new allItems list on every call, dropping any earlier one. It fills the list
        /// with eight FileID-based nodes whose last constructor argument runs from 0 to 7. Callers
        /// holding the previous list or a SortedItems result keep seeing the old nodes.
        /// </summary>
        public void BuildColumnDefinitions(bool refresh = false)
        {
            allItems = new List<FileNode>();
            List<FileNode> collectionVirtMemberAccessTable = new List<FileNode>();
            FileNode madc = new FileNode(new EmptySelector<Data.FileSystemVShellDB.FileEntry6>(new string[0]), new NoOperator<Data.FileSystemVShellDB.FileEntry6>(false, false, false), 0);
            collectionVirtMemberAccessTable.Add(madc);
            madc = new FileNode(new FileIdSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdEqualsOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, true), 0);
            allItems.Add(madc);
            madc = new FileNode(new FileIdNestedSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdNestedOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, true), 1);
            allItems.Add(madc);
            madc = new FileNode(new FileIdGroupSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdGroupOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, true), 2);
            allItems.Add(madc);
            madc = new FileNode(new FileIdFlagSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdFlagOperator<Data.FileSystemVShellDB.FileEntry6>(true, true, true), 3);
            allItems.Add(madc);
            madc = new FileNode(new FileIdRangeSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdRangeOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, false), 4);
            allItems.Add(madc);
            madc = new FileNode(new FileIdSortSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdSortOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, false), 5);
            allItems.Add(madc);
            madc = new FileNode(new FileIdCountSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdCountOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, false), 6);
            allItems.Add(madc);
            madc = new FileNode(new FileIdLastSelector<Data.FileSystemVShellDB.FileEntry6>(new string[] { "FileID" }), new FileIdLastOperator<Data.FileSystemVShellDB.FileEntry6>(true, false, false), 7);
            allItems.Add(madc);
        }
        public FilterCriterion MsgFromAlias
        {
            get
            {
                if (msgFromAliasColumn == null)
                {
                    // Each column is created once on first access and bound to a fixed index in
                    // allItems (ColumnNode builds the list first; an index past it gives no node).
                    msgFromAliasColumn = new FilterCriterion(this, "MsgFromAlias", QueryParser.GetResourceString("__187430618", "MsgFromAlias"), ColumnNode(0));
                    msgFromAliasColumn.DataType = "String";
                    // Every edit of this column is routed into OnColumnChanged. For text columns
                    // that means an immediate filter rebuild.
                    msgFromAliasColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    // Text columns get textOperators. Date and numeric columns get rangeOperators,
                    // and OnColumnChanged expects two comma-separated values when the chosen
                    // rule's OperatorName contains "range".
                    msgFromAliasColumn.Rules = QueryParser.textOperators;
                }
                return msgFromAliasColumn;
            }
        }
        public FilterCriterion MsgFrom
        {
            get
            {
                if (msgFromColumn == null)
                {
                    msgFromColumn = new FilterCriterion(this, "MsgFrom", QueryParser.GetResourceString("__1212549068", "MsgFrom"), ColumnNode(1));
                    msgFromColumn.DataType = "String";
                    msgFromColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    msgFromColumn.Rules = QueryParser.textOperators;
                }
                return msgFromColumn;
            }
        }
        public FilterCriterion MsgSubject
        {
            get
            {
                if (msgSubjectColumn == null)
                {
                    msgSubjectColumn = new FilterCriterion(this, "MsgSubject", QueryParser.GetResourceString("__301142522", "MsgSubject"), ColumnNode(2));
                    msgSubjectColumn.DataType = "String";
                    msgSubjectColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    msgSubjectColumn.Rules = QueryParser.textOperators;
                }
                return msgSubjectColumn;
            }
        }
        public FilterCriterion ReceivedDateTime
        {
            get
            {
                if (receivedDateTimeColumn == null)
                {
                    // Uses the DateTime data type and range operators. OnColumnChanged checks its
                    // value with DateTime.TryParse before it may affect the filter.
                    receivedDateTimeColumn = new FilterCriterion(this, "ReceivedDateTime", QueryParser.GetResourceString("__130370852", "ReceivedDateTime"), ColumnNode(3));
                    receivedDateTimeColumn.DataType = "DateTime";
                    receivedDateTimeColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    receivedDateTimeColumn.Rules = QueryParser.rangeOperators;
                }
                return receivedDateTimeColumn;
            }
        }
        public FilterCriterion NameOfFile
        {
            get
            {
                if (nameOfFileColumn == null)
                {
                    // The index passed to ColumnNode here is 8. These indexes do not follow the
                    // column's position in Slots, where this column is fifth.
                    nameOfFileColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), ColumnNode(8));
                    nameOfFileColumn.DataType = "String";
                    nameOfFileColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    nameOfFileColumn.Rules = QueryParser.textOperators;
                }
                return nameOfFileColumn;
            }
        }
        public FilterCriterion FileSize
        {
            get
            {
                if (fileSizeColumn == null)
                {
                    // Uses the Numeric data type. OnColumnChanged validates the value with
                    // long.TryParse, so fractional sizes are rejected.
                    fileSizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), ColumnNode(9));
                    fileSizeColumn.DataType = "Numeric";
                    fileSizeColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    fileSizeColumn.Rules = QueryParser.rangeOperators;
                }
                return fileSizeColumn;
            }
        }
        public FilterCriterion FileExt
        {
            get
            {
                if (fileExtColumn == null)
                {
                    fileExtColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), ColumnNode(10));
                    fileExtColumn.DataType = "String";
                    fileExtColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    fileExtColumn.Rules = QueryParser.textOperators;
                }
                return fileExtColumn;
            }
        }
        public FilterCriterion CreateTime
        {
            get
            {
                if (createTimeColumn == null)
                {
                    createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), ColumnNode(13));
                    createTimeColumn.DataType = "DateTime";
                    createTimeColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    createTimeColumn.Rules = QueryParser.rangeOperators;
                }
                return createTimeColumn;
            }
        }
        public FilterCriterion LastWrite
        {
            get
            {
                if (lastWriteColumn == null)
                {
                    // Uses index 22 for ColumnNode and the same DateTime validation as the other
                    // date columns.
                    lastWriteColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), ColumnNode(22));
                    lastWriteColumn.DataType = "DateTime";
                    lastWriteColumn.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                    lastWriteColumn.Rules = QueryParser.rangeOperators;
                }
                return lastWriteColumn;
            }
        }
        public bool IsDirty
        {
            get
            {
                return true;
            }
        }
        public FilterCriterion[] Slots
        {
            get
            {
                // Reading the nine properties creates any column not yet built. The order matches
                // the order in which RebuildFilter joins their expressions.
                if (columns == null) columns = new FilterCriterion[] { MsgFromAlias, MsgFrom, MsgSubject, ReceivedDateTime, NameOfFile, FileSize, FileExt, CreateTime, LastWrite };
                return columns;
            }
        }
        public Action Changed
        {
            get => updateCallback;
            set => updateCallback = value;
        }
        private void RebuildFilter()
        {
            string query = "";
            // Reading the property first guarantees the column exists before its field is used.
            // Each contributing column appends its expression plus " && ". Example: active,
            // non-empty MsgFrom and FileSize with expressions A and B give "A && B && ", which the
            // trim below reduces to "A && B".
            if (MsgFromAlias.IsActive && !msgFromAliasColumn.IsEmpty) query = query + msgFromAliasColumn.FilterExpression + " && ";
            if (MsgFrom.IsActive && !msgFromColumn.IsEmpty) query = query + msgFromColumn.FilterExpression + " && ";
            if (MsgSubject.IsActive && !msgSubjectColumn.IsEmpty) query = query + msgSubjectColumn.FilterExpression + " && ";
            if (ReceivedDateTime.IsActive && !receivedDateTimeColumn.IsEmpty) query = query + receivedDateTimeColumn.FilterExpression + " && ";
            if (NameOfFile.IsActive && !nameOfFileColumn.IsEmpty) query = query + nameOfFileColumn.FilterExpression + " && ";
            if (FileSize.IsActive && !fileSizeColumn.IsEmpty) query = query + fileSizeColumn.FilterExpression + " && ";
            if (FileExt.IsActive && !fileExtColumn.IsEmpty) query = query + fileExtColumn.FilterExpression + " && ";
            if (CreateTime.IsActive && !createTimeColumn.IsEmpty) query = query + createTimeColumn.FilterExpression + " && ";
            if (LastWrite.IsActive && !lastWriteColumn.IsEmpty) query = query + lastWriteColumn.FilterExpression + " && ";
            // When no column contributes, the else branch clears Mode so no filter applies.
            if (!string.IsNullOrWhiteSpace(query))
            {
                query = query.TrimEnd(" &".ToCharArray());
                MessageExpression addedNode = new MessageExpression();
                FilterExpression workernode = addedNode;
                List<QueryToken> tree = new List<QueryToken>();
                List<QueryToken> added = null;
                QueryToken messageQueryNode = new RootToken();
                int trimmed = 0;
                int leftTrimCount = 0;
                // Parsing starts at offset trimmed, which begins as the leftTrimCount that
                // SkipWhitespace reports for position 0.
                QueryParser.SkipWhitespace(0, query, null, true, ref leftTrimCount);
                trimmed += leftTrimCount;
                // QueryToken.Mode is static, so Strict stays in effect for any later parse, not
                // just this one.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int i;
                bool defaultValueSyntax = false;
                // On each pass the current expression node parses from offset trimmed. The loop
                // stops at the end of the text, after a failed parse, or when a successor is null.
                while (trimmed < query.Length && !defaultValueSyntax && workernode != null)
                {
                    if (workernode.ParseToken(trimmed, query, messageQueryNode, out leftTrimCount, out added, out i))
                    {
                        // On success the new tokens are appended. The offset moves to the last
                        // token's Offset plus the whitespace count returned, and parsing continues
                        // with the first token's Successor.
                        tree.AddRange(added);
                        trimmed = added[added.Count - 1].Offset + leftTrimCount;
                        workernode = defaultValueSyntax ? null : added[0].Successor;
                    }
                    else
                    {
                        // A failed parse abandons the whole expression by nulling addedNode. The
                        // check below then leaves Mode unchanged, and the previous filter stays in
                        // place.
                        defaultValueSyntax = true;
                        addedNode = null;
                    }
                }
                // The parsed expression replaces Mode only when parsing succeeded, the loop ended
                // back on the root MessageExpression, and that expression reports IsActive. Any
                // earlier expression is removed from Provider first.
                if (addedNode != null && workernode == addedNode && addedNode.IsActive)
                {
                    if (Mode != null) Provider.RemoveFilter(Mode);
                    Mode = addedNode;
                }
            }
            else Mode = null;
            // Changed fires on every rebuild, including ones where Mode stayed the same after a
            // parse failure.
            if (Changed != null) Changed.Invoke();
        }
        /// <summary>
        /// Resets every column to an empty value, no rule, IsActive true and IsEmpty true. The
        /// static SuppressNotifications flag is raised around the resets and lowered before Mode is
        /// cleared and Changed fires once.
        /// </summary>
        public void Flush()
        {
            FilterCriterion.SuppressNotifications = true;
            // Each column is first touched through its property, so a column that was never
            // created is built before its field is written.
            MsgFromAlias.FilterValue = "";
            msgFromAliasColumn.SelectedRule = null;
            msgFromAliasColumn.IsActive = true;
            msgFromAliasColumn.IsEmpty = true;
            MsgFrom.FilterValue = "";
            msgFromColumn.SelectedRule = null;
            msgFromColumn.IsActive = true;
            msgFromColumn.IsEmpty = true;
            MsgSubject.FilterValue = "";
            msgSubjectColumn.SelectedRule = null;
            msgSubjectColumn.IsActive = true;
            msgSubjectColumn.IsEmpty = true;
            ReceivedDateTime.FilterValue = "";
            receivedDateTimeColumn.SelectedRule = null;
            receivedDateTimeColumn.IsActive = true;
            receivedDateTimeColumn.IsEmpty = true;
            NameOfFile.FilterValue = "";
            nameOfFileColumn.SelectedRule = null;
            nameOfFileColumn.IsActive = true;
            nameOfFileColumn.IsEmpty = true;
            FileSize.FilterValue = "";
            fileSizeColumn.SelectedRule = null;
            fileSizeColumn.IsActive = true;
            fileSizeColumn.IsEmpty = true;
            FileExt.FilterValue = "";
            fileExtColumn.SelectedRule = null;
            fileExtColumn.IsActive = true;
            fileExtColumn.IsEmpty = true;
            CreateTime.FilterValue = "";
            createTimeColumn.SelectedRule = null;
            createTimeColumn.IsActive = true;
            createTimeColumn.IsEmpty = true;
            LastWrite.FilterValue = "";
            lastWriteColumn.SelectedRule = null;
            lastWriteColumn.IsActive = true;
            lastWriteColumn.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            Mode = null;
            if (Changed != null) Changed.Invoke();
        }
        /// <summary>
        /// Text columns rebuild the filter at once. Date and numeric columns first set IsActive
        /// from the validity of FilterValue and show an error word through Display when the value
        /// is invalid.
        /// </summary>
        private void OnColumnChanged(FilterCriterion column)
        {
            if (column == msgFromAliasColumn)
            {
                RebuildFilter();
            }
            else if (column == msgFromColumn)
            {
                RebuildFilter();
            }
            else if (column == msgSubjectColumn)
            {
                RebuildFilter();
            }
            else if (column == receivedDateTimeColumn)
            {
                DateTime x;
                // With no rule, or with a rule whose OperatorName lacks the case-sensitive
                // substring "range", a blank value or any value DateTime.TryParse accepts in the
                // current culture is valid.
                if (column.SelectedRule == null || !column.SelectedRule.OperatorName.Contains("range"))
                {
                    receivedDateTimeColumn.IsActive = string.IsNullOrWhiteSpace(receivedDateTimeColumn.FilterValue) || DateTime.TryParse(receivedDateTimeColumn.FilterValue, out x);
                }
                else if (!string.IsNullOrWhiteSpace(receivedDateTimeColumn.FilterValue))
                {
                    // Range rules need exactly two comma-separated parts, and each part must
                    // parse. One part or three parts make the column inactive.
                    string[] ss = receivedDateTimeColumn.FilterValue.Split(new char[] { ',' });
                    if (ss.Length != 2) receivedDateTimeColumn.IsActive = false; else
                    {
                        bool valFailure = false;
                        foreach (string s in ss)
                        {
                            // The loop stops at the first part that fails, so valFailure holds the
                            // result for that part, and true there marks the column inactive.
                            valFailure = !DateTime.TryParse(s, out x);
                            if (valFailure) break;
                        }
                        receivedDateTimeColumn.IsActive = !valFailure;
                    }
                }
                else receivedDateTimeColumn.IsActive = true;
                // Valid input clears Display. Invalid input shows QueryValueErrorMsgWord there.
                receivedDateTimeColumn.Display = receivedDateTimeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                // A rebuild runs when the value is valid or the column is empty. An invalid,
                // non-empty value leaves the previous Mode in force.
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == nameOfFileColumn)
            {
                RebuildFilter();
            }
            else if (column == fileSizeColumn)
            {
                long x;
                if (column.SelectedRule == null || !column.SelectedRule.OperatorName.Contains("range"))
                {
                    // long.TryParse with default styles allows a sign and surrounding whitespace
                    // but rejects decimals, group separators and values beyond the long range.
                    fileSizeColumn.IsActive = string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue) || long.TryParse(fileSizeColumn.FilterValue, out x);
                }
                else if (!string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue))
                {
                    // Example: "10,500" and "10, 500" are valid because whitespace around each
                    // part is allowed. "10", "1,2,3" and "10,x" all make the column inactive.
                    string[] ss = fileSizeColumn.FilterValue.Split(new char[] { ',' });
                    if (ss.Length != 2) fileSizeColumn.IsActive = false; else
                    {
                        bool valFailure = false;
                        foreach (string s in ss)
                        {
                            valFailure = !long.TryParse(s, out x);
                            if (valFailure) break;
                        }
                        fileSizeColumn.IsActive = !valFailure;
                    }
                }
                else fileSizeColumn.IsActive = true;
                fileSizeColumn.Display = fileSizeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == fileExtColumn)
            {
                RebuildFilter();
            }
            else if (column == createTimeColumn)
            {
                // Same validation path as ReceivedDateTime, applied to the creation time column.
                DateTime x;
                if (column.SelectedRule == null || !column.SelectedRule.OperatorName.Contains("range"))
                {
                    createTimeColumn.IsActive = string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out x);
                }
                else if (!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue))
                {
                    string[] ss = createTimeColumn.FilterValue.Split(new char[] { ',' });
                    if (ss.Length != 2) createTimeColumn.IsActive = false; else
                    {
                        bool valFailure = false;
                        foreach (string s in ss)
                        {
                            valFailure = !DateTime.TryParse(s, out x);
                            if (valFailure) break;
                        }
                        createTimeColumn.IsActive = !valFailure;
                    }
                }
                else createTimeColumn.IsActive = true;
                createTimeColumn.Display = createTimeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (column == lastWriteColumn)
            {
                // Same validation path as ReceivedDateTime, applied to the last-write column.
                DateTime x;
                if (column.SelectedRule == null || !column.SelectedRule.OperatorName.Contains("range"))
                {
                    lastWriteColumn.IsActive = string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) || DateTime.TryParse(lastWriteColumn.FilterValue, out x);
                }
                else if (!string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue))
                {
                    string[] ss = lastWriteColumn.FilterValue.Split(new char[] { ',' });
                    if (ss.Length != 2) lastWriteColumn.IsActive = false; else
                    {
                        bool valFailure = false;
                        foreach (string s in ss)
                        {
                            valFailure = !DateTime.TryParse(s, out x);
                            if (valFailure) break;
                        }
                        lastWriteColumn.IsActive = !valFailure;
                    }
                }
                else lastWriteColumn.IsActive = true;
                lastWriteColumn.Display = lastWriteColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;
                if (column.IsActive || column.IsEmpty)
                {
                    RebuildFilter();
                }
            }
        }
        public void Load()
        {
        }
        public void Unload()
        {
        }
        /// <summary>
        /// Provider reads this on each access. When it is null, Provider falls back to
        /// FileSystemSyncView's FileEntries.
        /// </summary>
        public IEnumerable<Data.FileSystemVShellDB.FileEntry6> Source6
        {
            get
            {
                return entrySource;
            }
            set
            {
                entrySource = value;
            }
        }
        public IEnumerable<FileRecord29> ExtraSources
        {
            get
            {
                return extraEntrySource;
            }
            set
            {
                extraEntrySource = value;
            }
        }
        public void SubmitChanges(bool force)
        {
            // When FileSystemSyncView is initialized but Provider is not queryable, nothing is
            // submitted and both save flags stay unchanged.
            if (FileSystemSyncView.IsInitialized && !Provider.IsQueryable) return;
            // Each page item is copied to its entity. Items not yet active are queued for
            // insertion, then marked active and switched to the compact view, so a second submit
            // does not insert them again.
            foreach (VirtualPage item in groups)
            {
                if (item.PageItems == null || item.PageItems.Count == 0) continue;
                foreach (FileItem4 e in item.PageItems)
                {
                    e.CopyToEntity();
                    if (!e.IsActive)
                    {
                        // Each Provider read runs its getter again, re-resolving the query and
                        // resetting its Source before the insert is queued.
                        Provider.InsertOnSubmit(e.Entity as Data.FileSystemVShellDB.FileEntry6);
                        e.IsActive = true;
                        e.ViewMode = ContentMode.Compact;
                    }
                }
            }
            // Added items follow the same copy-and-insert rule. The list is then set to null, so
            // HasChanges and GetAllItems stop counting it.
            if (addedItems != null)
            {
                foreach (FileItem4 e in addedItems)
                {
                    e.CopyToEntity();
                    if (!e.IsActive)
                    {
                        Provider.InsertOnSubmit(e.Entity as Data.FileSystemVShellDB.FileEntry6);
                        e.IsActive = true;
                        e.ViewMode = ContentMode.Compact;
                    }
                }
            }
            addedItems = null;
            // Only active pending items are queued for deletion. Inactive ones are dropped with
            // the list and no delete is queued for them.
            if (pendingItems != null)
            {
                foreach (FileItem4 item in pendingItems)
                {
                    FileItem4 e = item;
                    if (e.IsActive) Provider.DeleteOnSubmit10(e.Entity as Data.FileSystemVShellDB.FileEntry6);
                }
                pendingItems = null;
            }
            // The save is recorded on the shared view and the static FileItem4 flag, and these
            // flags apply beyond this instance.
            FileSystemSyncView.ChangesSaved = true;
            FileItem4.SaveRequested = false;
        }
        public void ClearAddedItems()
        {
            // Clears in place and keeps the collection instance, whereas SubmitChanges replaces
            // the list with null.
            if (addedItems != null) addedItems.Clear();
        }
        public void PurgeSubmitted()
        {
            if (addedItems != null) addedItems.Clear();
            FileItem4[] itemsToRemove;
            foreach (VirtualPage item in groups)
            {
                // Matches are items in each page's Items that are active and not cached. ToArray
                // snapshots them, because removing from an ObservableCollection while enumerating
                // a query over it throws.
                itemsToRemove = item.Items.Where(d => !d.UseCache && d.IsActive).ToArray();
                foreach (FileItem4 queryTableItem in itemsToRemove)
                {
                    // UseCache is set before removal, so a removed item no longer matches this
                    // filter if it is seen again.
                    queryTableItem.UseCache = true;
                    item.Items.Remove(queryTableItem);
                }
            }
        }
        public void RollbackChanges(bool force)
        {
            if (FileSystemSyncView.IsInitialized && !Provider.IsQueryable) return;
            // Pending deletions are undone by clearing IsDeleted on each item and dropping the
            // list.
            if (pendingItems != null)
            {
                foreach (FileItem4 item in pendingItems)
                {
                    item.IsDeleted = false;
                }
                pendingItems = null;
            }
            FileItem4[] itemsToRemove;
            FileItem4 ir;
            if (addedItems != null)
            {
                // New items that were never activated are removed from addedItems. Active ones,
                // already queued for insertion, stay. The snapshot allows removal while the query
                // is being read.
                itemsToRemove = addedItems.Where(d => !d.IsActive).ToArray();
                foreach (FileItem4 queryTableItem in itemsToRemove)
                {
                    ir = queryTableItem;
                    addedItems.Remove(ir);
                }
            }
            foreach (VirtualPage item in groups)
            {
                if (item.PageItems == null || item.PageItems.Count == 0) continue;
                // Pages drop their inactive items in the same way, while items that were submitted
                // remain.
                itemsToRemove = item.PageItems.Where(d => !d.IsActive).ToArray();
                foreach (FileItem4 queryTableItem in itemsToRemove)
                {
                    ir = queryTableItem;
                    item.PageItems.Remove(ir);
                }
            }
            // Only SaveRequested is cleared. FileSystemSyncView.ChangesSaved is left as it was.
            FileItem4.SaveRequested = false;
        }
        public bool HasChanges
        {
            get
            {
                // True when addedItems has entries or any page has at least one PageItems entry.
                // IsActive is not checked, so a page holding only submitted items still counts.
                if (addedItems != null && addedItems.Count > 0) return true; else
                {
                    foreach (VirtualPage item in groups)
                    {
                        if (item.PageItems == null || item.PageItems.Count == 0) continue; else return true;
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// Page items come first, in page order, skipping any that are also in addedItems. All
        /// added items follow, so an item in both lists appears once, at the end. Contains is a
        /// linear search, so cost grows with page items times added items.
        /// </summary>
        public FileItem4[] GetAllItems()
        {
            List<FileItem4> list = new List<FileItem4>();
            foreach (VirtualPage item in groups)
            {
                if (item.PageItems == null) continue;
                FileItem4 e;
                foreach (FileItem4 queryTableItem in item.PageItems)
                {
                    e = queryTableItem;
                    if (addedItems == null || !addedItems.Contains(e)) list.Add(e);
                }
            }
            if (addedItems != null)
            {
                foreach (FileItem4 ir in addedItems)
                {
                    FileItem4 queryTableItem = ir;
                    list.Add(queryTableItem);
                }
            }
            return list.ToArray();
        }
    } // класс
} // пространство имен
