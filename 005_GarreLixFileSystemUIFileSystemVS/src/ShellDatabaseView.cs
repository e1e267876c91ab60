/*
 * Provides a paged, filterable WPF view over file records. Title, name, caption, page count and
 * busy state are dependency properties, and the Caption and PageCount getters move their reads
 * onto the Dispatcher when called from another thread. Ten lazily created FilterCriterion fields
 * report edits to OnFieldChanged, which checks date and size text and then calls BuildFilter.
 * BuildFilter joins the expression of every active, non-empty field with "&&", parses the result
 * token by token into a MessageCriteria2, stores it as CurrentFolder and raises
 * FilterChangedEvent. Edited rows sit in each group's SecondaryView, in pendingItems and in
 * addedItems; SubmitChanges hands them to Cursor for insertion or removal, and DiscardChanges
 * rolls them back.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    
    using _Resources = GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources;
    
    
    public partial class ShellDatabaseView : DependencyObject, IPagedDocument
    {
        #region Private data
        /// <summary>
        /// Backing value for ItemsPerPage, 10 until it is set.
        /// </summary>
        private int pageFillMin = 10;
        /// <summary>
        /// Backing value for MinGroups. CanGoPrevious treats a fully loaded result with fewer
        /// groups than this as entirely on screen.
        /// </summary>
        private int minGroups = 3;
        /// <summary>
        /// Backing value for MaxPages, 3 until it is set.
        /// </summary>
        private int maxPages = 3;
        
        /// <summary>
        /// Weak references let listed observers be garbage collected even though this list still
        /// holds them. Listeners hands out this same list, and its setter ignores any replacement.
        /// </summary>
        private System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();
        /// <summary>
        /// Returned as-is by TotalRecords.
        /// </summary>
        private int totalEntries = 0;
        /// <summary>
        /// Holds the last value given to the PageCount setter, including values equal to the
        /// current one.
        /// </summary>
        private int lastPageCount = 0;
        
        /// <summary>
        /// Created empty by the constructor so the loops in SubmitChanges, DiscardChanges,
        /// HasChanges and GetAllRows have a collection to iterate. The Groups setter can replace
        /// it.
        /// </summary>
        private ObservableCollection<SortableItemList4> allPages;
        /// <summary>
        /// Read by CanGoPrevious and CanGoNext, which compare the PageCount of its first and last
        /// group.
        /// </summary>
        private ObservableCollection<SortableItemList4> extraGroups;
        
        /// <summary>
        /// Stays null until BuildNodes runs. SortedNodes builds it on demand, and every criterion
        /// property indexes into it when it first creates its field.
        /// </summary>
        private List<FileNode> nodes = null;
        private FileNode rootNode = null;
        
        public ShadingHandler Rows = null;
        
        /// <summary>
        /// Criterion caches, each created on the first read of its matching property and reused
        /// after that.
        /// </summary>
        private FilterCriterion toField = null;
        private FilterCriterion fromAliasField = null;
        private FilterCriterion fromField = null;
        private FilterCriterion subjectField = null;
        private FilterCriterion receivedField = null;
        private FilterCriterion fileNameField = null;
        private FilterCriterion sizeField = null;
        private FilterCriterion extensionField = null;
        private FilterCriterion createdField = null;
        private FilterCriterion modifiedField = null;
        /// <summary>
        /// Cache for Fields, filled on the first read in the order the ten properties are listed.
        /// </summary>
        private FilterCriterion[] fieldArray = null;

        
        /// <summary>
        /// When non-null, Cursor binds its Source to this sequence instead of
        /// FileSystemSyncView.DataContext.FileRecords.
        /// </summary>
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3> entrySource = null;
        private System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2> folderSource = null;

        /// <summary>
        /// SubmitChanges saves and then drops these items, DiscardChanges removes the unpersisted
        /// ones, and GetAllRows lists them after the group rows.
        /// </summary>
        private ObservableCollection<Item2> pendingItems = null;
        /// <summary>
        /// SubmitChanges queues the persisted items in this list for removal. DiscardChanges clears
        /// their IsDeleted flag. Both set the list back to null.
        /// </summary>
        private ObservableCollection<Item2> addedItems = null;

        public FilterExpression PendingFilter = null;
        /// <summary>
        /// Chooses how FlatNodes prefixes plain condition paths: with the query path when false, or
        /// with the accumulated relation prefix when true.
        /// </summary>
        private bool allPagesFit = false;
        private SortableItemList4 selectedPage = null;
        /// <summary>
        /// When true, CanGoPrevious and CanGoNext stop assuming that more pages can still be
        /// loaded.
        /// </summary>
        private bool allLoaded = false;
        
        #endregion
        
        public int ItemsPerPage
        {
            get
            {
                return pageFillMin;
            }
            set
            {
                pageFillMin = value;
            }
        }
        
        public int MinGroups
        {
            get
            {
                return minGroups;
            }
            set
            {
                minGroups = value;
            }
        }
        
        public int MaxPages
        {
            get
            {
                return maxPages;
            }
            set
            {
                maxPages = value;
            }
        }
        
        #region Attribute properties
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }
        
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
        
        public string Caption
        {
            get
            {
                // GetValue on a DependencyObject is only allowed on its owning thread, so other
                // threads run the read through a synchronous Dispatcher.Invoke. The callback
                // ignores the single null argument passed in the array.
                if (!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(new DispatcherOperationCallback(v => (string)GetValue(CaptionProperty)), new object[1]);
                else return (string)GetValue(CaptionProperty);
            }
            set
            {
                // SetValue is not marshalled, so this setter must run on the owning thread or the
                // DependencyObject throws.
                SetValue(CaptionProperty, value);
            }
        }
        
        public System.Collections.Generic.List<System.WeakReference> Listeners
        {
            get
            {
                return observers;
            }
            // Assignments are discarded, so callers always get the one list created with the
            // object.
            set { }
        }
        
        public int TotalRecords
        {
            get
            {
                return totalEntries;
            }
        }
        
        public int PageCount
        {
            get
            {
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new DispatcherOperationCallback(v => (int)GetValue(PageCountProperty)), new object[1]);
                else return (int)GetValue(PageCountProperty);
            }
            set
            {
                // The comparison goes through the getter, which may itself invoke the Dispatcher.
                // Equal values skip SetValue and raise no property change, but lastPageCount is
                // updated either way.
                if (PageCount != value) SetValue(PageCountProperty, value);
                lastPageCount = value;
            }
        }
        
        public bool IsBusy
        {
            get
            {
                return (bool)GetValue(IsBusyProperty);
            }
            // Assignments are ignored, so IsBusy only changes through its dependency property.
            set { }
        }
        #endregion
        
        #region Relationship properties
        public ObservableCollection<SortableItemList4> Groups
        {
            get
            {
                return allPages;
            }
            set
            {
                allPages = value;
            }
        }
        
        public ObservableCollection<SortableItemList4> ExtraGroups
        {
            get
            {
                return extraGroups;
            }
            set
            {
                extraGroups = value;
            }
        }
        #endregion
        
        #region Paging properties and methods
        public bool CanGoPrevious
        {
            get
            {
                // With everything loaded and fewer than minGroups groups, the whole result is on
                // screen and there is nothing to go back to. With no group in extraGroups there is
                // no first visible page to read either.
                if (allPages == null || allPages.Count == 0 || extraGroups == null || extraGroups.Count == 0 || (allLoaded && allPages.Count < minGroups)) return false;
                // Going back is possible while the first visible group is not page 0. For example,
                // a first visible group with PageCount 2 gives true, and one with PageCount 0
                // gives false.
                return extraGroups[0].PageCount > 0;
            }
        }
        
        public bool CanGoNext
        {
            get
            {
                // While loading is unfinished, any existing group allows a next step. Once
                // everything is loaded, the answer is true only if the last visible group is not
                // the final page. With 5 groups and a last visible PageCount of 4 this yields
                // false, and an empty extraGroups also yields false.
                return allPages != null && allPages.Count != 0 && extraGroups != null &&
                    (!allLoaded || (extraGroups.Count != 0 && extraGroups[extraGroups.Count - 1].PageCount != allPages.Count - 1));
            }
        }
        #endregion
        
        #region Order properties and methods
        public IOrderedEnumerable<FileNode> SortedNodes
        {
            get
            {
                // The node list is built on the first read if it does not exist yet.
                if (nodes == null) BuildNodes();
                // The highest Rank comes first. OrderByDescending is stable, so equal ranks keep
                // build order, and the ordering is deferred, so the list is sorted again on each
                // enumeration.
                return nodes.OrderByDescending(d => d.Rank);
            }
        }
        #endregion
        
        #region Filter properties and methods
        public FileNode RootNode
        {
            get
            {
                return rootNode;
            }
            set
            {
                rootNode = value;
            }
        }
        
        public FileNode[] FlatNodes
        {
            get
            {
                // Without a root node there are no conditions, so an empty array is returned
                // rather than null.
                if (rootNode == null) return new FileNode[] { };

                // Converts Path filters to condition lines
                List<FileNode> cndFilters = new List<FileNode>();
                // Holds block nodes started by a relation that has not yet reached a plain
                // condition. When a group marker arrives, those blocks are pulled back out of the
                // result.
                List<FileNode> moveQueue = new List<FileNode>();
                FileNode cndBlock = null;
                string preRelation = "";
                FileNode tmpFilter;
                foreach (FileNode cndFilter in rootNode.PathNodes)
                {
                    tmpFilter = cndFilter;
                    // A node owned by a GroupMarker opens a new block with an empty path.
                    // Unfinished relation blocks are discarded and the relation prefix restarts.
                    if (tmpFilter.Owner is GroupMarker) // From relational filter node and path not visible filters
                    {
                        cndBlock = new FileNode();
                        cndBlock.DisplayPath = "";
                        foreach (FileNode movedFilter in moveQueue) cndFilters.Remove(movedFilter);
                        moveQueue.Clear();
                        cndFilters.Add(cndBlock);
                        preRelation = "";
                    }
                    else
                    {
                        // A plain condition outside any relation is copied into a new node, so the
                        // source node's DisplayPath is left untouched. It also closes the current
                        // block.
                        if (!tmpFilter.IsRelation && (tmpFilter.Parent == null || !tmpFilter.Parent.IsRelation))
                        {
                            tmpFilter = new FileNode();
                            if (!allPagesFit) tmpFilter.DisplayPath = cndFilter.Query.Path + cndFilter.DisplayPath;
                            else tmpFilter.DisplayPath = preRelation + cndFilter.DisplayPath;
                            tmpFilter.Condition = cndFilter.Condition;
                            cndFilters.Add(tmpFilter);
                            cndBlock = null;
                            moveQueue.Clear();
                        }
                        else
                        {
                            // The first relation node starts a block, queued for possible removal.
                            // Later relation nodes extend its path with "." unless their owner's
                            // parent is a GroupMarker, which replaces the path.
                            if (cndBlock == null)
                            {
                                cndBlock = new FileNode();
                                cndBlock.DisplayPath = cndFilter.DisplayPath;
                                cndFilters.Add(cndBlock);
                                moveQueue.Add(cndBlock);
                            }
                            else // Handle Path of relational filter nodes
                            {
                                if (cndFilter.Owner.Parent is GroupMarker) cndBlock.DisplayPath = cndFilter.DisplayPath;
                                else cndBlock.DisplayPath = cndBlock.DisplayPath + "." + cndFilter.DisplayPath;
                            }
                            // The block keeps the condition of the most recent node merged into
                            // it.
                            cndBlock.Condition = cndFilter.Condition;
                            // A non-relation child completes the block, so it is no longer
                            // removable. A further relation only adds its path to the prefix used
                            // when allPagesFit is true.
                            if (!cndFilter.IsRelation) moveQueue.Clear();
                            else preRelation = preRelation + cndFilter.DisplayPath + ".";
                        }
                    }
                }

                // The second pass rewrites each dotted path from the innermost member outward
                // using MemberAccessFmt. For "a.b.c", shortenPath starts as "c", then becomes
                // Format(b, "c"), then Format(a, that result).
                for (int index = 0; index < cndFilters.Count; index++)
                {
                    tmpFilter = cndFilters[index];
                    string[] path = tmpFilter.DisplayPath.Split('.');
                    if (path.Length > 0)
                    {
                        string shortenPath = path[path.Length - 1];
                        for (int paction = 0; paction < path.Length - 1; paction++)
                            shortenPath = string.Format(_Resources.MemberAccessFmt, path[path.Length - 2 - paction], shortenPath);
                        tmpFilter.DisplayPath = shortenPath;
                    }

                    // Only the final entry is flagged IsLast.
                    if (index == cndFilters.Count - 1) tmpFilter.IsLast = true;
                }
                return cndFilters.ToArray();
            }
        }
        
        public int RootChildCount
        {
            get
            {
                // A missing root counts as zero children.
                if (rootNode == null) return 0;
                return rootNode.ChildCount;
            }
        }
        
        public global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.EntryCursor<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3> Cursor
        {
            get
            {
                // Uses the root's query, or else the query of the highest-ranked node, building
                // nodes if needed; First throws on an empty sequence. Each read also resets
                // Source, preferring SourceRecords when it is set.
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.EntryCursor<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3> ret =
                    (rootNode != null ? rootNode.Query : SortedNodes.First().Query) as global::GarreLix.FileSystem.UI.FileSystemVShellDB.ShellDatabaseView.EntryCursor<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>;
                if (SourceRecords != null) ret.Source = SourceRecords;
                else ret.Source = FileSystemSyncView.DataContext.FileRecords;
                return ret;
            }
        }
        #endregion
        #region Properties
        #region Event subscriptions
        /// <summary>
        /// A single callback, not a multicast event. BuildFilter and ResetFields call it after
        /// CurrentFolder has been updated.
        /// </summary>
        public Action FilterChangedEvent
        {
            get;set;
        }
        #endregion
        #region Where Fields
        public FilterCriterion ToField
        {
            get
            {
                if (toField == null)
                {
                    // Created on first read and bound to nodes[0], so the node list must already
                    // exist. The label comes from QueryParser.GetResourceString using the column
                    // name as its second argument, and edits go to OnFieldChanged.
                    toField = new FilterCriterion(this, "MsgTo", QueryParser.GetResourceString("_1894252926", "MsgTo"), nodes[0]);
                    toField.DataType = "String";
                    toField.ValueChanged = OnFieldChanged;
                    toField.Rules = QueryParser.textOperators;
                }
                return toField;
            }
        }
        
        public FilterCriterion FromAliasField
        {
            get
            {
                if (fromAliasField == null)
                {
                    // Same pattern as ToField: a text criterion bound to nodes[4] that uses
                    // textOperators.
                    fromAliasField = new FilterCriterion(this, "MsgFromAlias", QueryParser.GetResourceString("__187430618", "MsgFromAlias"), nodes[4]);
                    fromAliasField.DataType = "String";
                    fromAliasField.ValueChanged = OnFieldChanged;
                    fromAliasField.Rules = QueryParser.textOperators;
                }
                return fromAliasField;
            }
        }
        
        public FilterCriterion FromField
        {
            get
            {
                if (fromField == null)
                {
                    fromField = new FilterCriterion(this, "MsgFrom", QueryParser.GetResourceString("__1212549068", "MsgFrom"), nodes[5]);
                    fromField.DataType = "String";
                    fromField.ValueChanged = OnFieldChanged;
                    fromField.Rules = QueryParser.textOperators;
                }
                return fromField;
            }
        }
        
        public FilterCriterion SubjectField
        {
            get
            {
                if (subjectField == null)
                {
                    subjectField = new FilterCriterion(this, "MsgSubject", QueryParser.GetResourceString("__301142522", "MsgSubject"), nodes[6]);
                    subjectField.DataType = "String";
                    subjectField.ValueChanged = OnFieldChanged;
                    subjectField.Rules = QueryParser.textOperators;
                }
                return subjectField;
            }
        }
        
        public FilterCriterion ReceivedField
        {
            get
            {
                if (receivedField == null)
                {
                    // Date criteria use rangeOperators. OnFieldChanged validates their text before
                    // it rebuilds the filter.
                    receivedField = new FilterCriterion(this, "ReceivedDateTime", QueryParser.GetResourceString("__130370852", "ReceivedDateTime"), nodes[7]);
                    receivedField.DataType = "DateTime";
                    receivedField.ValueChanged = OnFieldChanged;
                    receivedField.Rules = QueryParser.rangeOperators;
                }
                return receivedField;
            }
        }
        
        public FilterCriterion FileNameField
        {
            get
            {
                if (fileNameField == null)
                {
                    fileNameField = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodes[12]);
                    fileNameField.DataType = "String";
                    fileNameField.ValueChanged = OnFieldChanged;
                    fileNameField.Rules = QueryParser.textOperators;
                }
                return fileNameField;
            }
        }
        
        public FilterCriterion SizeField
        {
            get
            {
                if (sizeField == null)
                {
                    // The one numeric criterion. OnFieldChanged checks its text with
                    // Int64.TryParse.
                    sizeField = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodes[13]);
                    sizeField.DataType = "Numeric";
                    sizeField.ValueChanged = OnFieldChanged;
                    sizeField.Rules = QueryParser.rangeOperators;
                }
                return sizeField;
            }
        }
        
        public FilterCriterion ExtensionField
        {
            get
            {
                if (extensionField == null)
                {
                    extensionField = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodes[14]);
                    extensionField.DataType = "String";
                    extensionField.ValueChanged = OnFieldChanged;
                    extensionField.Rules = QueryParser.textOperators;
                }
                return extensionField;
            }
        }
        
        public FilterCriterion CreatedField
        {
            get
            {
                if (createdField == null)
                {
                    createdField = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodes[17]);
                    createdField.DataType = "DateTime";
                    createdField.ValueChanged = OnFieldChanged;
                    createdField.Rules = QueryParser.rangeOperators;
                }
                return createdField;
            }
        }
        
        public FilterCriterion ModifiedField
        {
            get
            {
                if (modifiedField == null)
                {
                    modifiedField = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodes[26]);
                    modifiedField.DataType = "DateTime";
                    modifiedField.ValueChanged = OnFieldChanged;
                    modifiedField.Rules = QueryParser.rangeOperators;
                }
                return modifiedField;
            }
        }
        #endregion

        public bool IsFilterable
        {
            get
            {
                return true;
            }
        }

        public FilterCriterion[] Fields
        {
            get
            {
                // Reading each property creates any missing criterion, so the array always holds
                // all ten in a fixed order.
                if (fieldArray == null) fieldArray = new FilterCriterion[] { ToField, FromAliasField, FromField, SubjectField, ReceivedField, FileNameField, SizeField, ExtensionField, CreatedField, ModifiedField };
                return fieldArray;
            }
        }
        #endregion

        #region Operations
        private void BuildFilter()
        {
            #region ToQueryString
            string cndclauses = "";
            // Reading the property first creates the criterion, so the backing field used in the
            // rest of the condition is non-null.
            if (ToField.IsActive && !toField.IsEmpty) cndclauses += toField.FilterExpression + " && ";
            if (FromAliasField.IsActive && !fromAliasField.IsEmpty) cndclauses += fromAliasField.FilterExpression + " && ";
            if (FromField.IsActive && !fromField.IsEmpty) cndclauses += fromField.FilterExpression + " && ";
            if (SubjectField.IsActive && !subjectField.IsEmpty) cndclauses += subjectField.FilterExpression + " && ";
            if (ReceivedField.IsActive && !receivedField.IsEmpty) cndclauses += receivedField.FilterExpression + " && ";
            if (FileNameField.IsActive && !fileNameField.IsEmpty) cndclauses += fileNameField.FilterExpression + " && ";
            if (SizeField.IsActive && !sizeField.IsEmpty) cndclauses += sizeField.FilterExpression + " && ";
            if (ExtensionField.IsActive && !extensionField.IsEmpty) cndclauses += extensionField.FilterExpression + " && ";
            if (CreatedField.IsActive && !createdField.IsEmpty) cndclauses += createdField.FilterExpression + " && ";
            if (ModifiedField.IsActive && !modifiedField.IsEmpty) cndclauses += modifiedField.FilterExpression + " && ";
            
            // When no field contributed a clause, the string is empty and the filter is cleared.
            if (!String.IsNullOrWhiteSpace(cndclauses))
            {
                // Strips any trailing run of spaces and ampersands, which removes the last " && ".
                // For example, "x && y && " becomes "x && y".
                cndclauses = cndclauses.TrimEnd(" &".ToCharArray());
                
                #region Construct query filter
                MessageCriteria2 block = new MessageCriteria2();
                
                FilterExpression cndNode = block;
                List<QueryToken> nodePosList = new List<QueryToken>();
                List<QueryToken> cndLines = null;
                QueryToken state = new RootToken();
                int position = 0;
                int nexpos = 0;
                // Parsing begins at the offset SkipWhitespace reports in nexpos.
                QueryParser.SkipWhitespace(0, cndclauses, null, true, ref nexpos);
                position += nexpos;
                // Mode is static, so strict parsing stays in force for every QueryToken parse
                // after this point.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                
                bool parseError = false; int relation;
                // Each ParseToken call yields a list of tokens. The position moves to the last
                // token's offset plus nexpos, and parsing continues at the first token's
                // Successor. The loop stops at the end of the text, on an error, or when there is
                // no successor.
                while (position < cndclauses.Length && !parseError && cndNode != null)
                    if (!cndNode.ParseToken(position, cndclauses, state, out nexpos, out cndLines, out relation))
                    {
                        parseError = true;
                        // After a parse error the block is discarded, so CurrentFolder keeps its
                        // earlier value.
                        block = null;
                    }
                    else
                    {
                        nodePosList.AddRange(cndLines);
                        position = cndLines[cndLines.Count - 1].Offset + nexpos;
                        cndNode = (!parseError ? cndLines[0].Successor : null);
                    }
                
                // The new criteria are applied only when parsing ended back on the block and the
                // block reports IsActive. The old filter's cached results are removed from Cursor
                // before it is replaced.
                if (block != null && cndNode == block && block.IsActive)
                {
                    if (CurrentFolder != null) Cursor.RemoveCachedFilter(CurrentFolder);
                    CurrentFolder = block;
                }
                #endregion
            }
            else CurrentFolder = null;
            #endregion
            // The callback fires on every path, including a failed parse that left the filter
            // unchanged.
            if (FilterChangedEvent != null) FilterChangedEvent();
        }
        
        public void ResetFields()
        {
            // The static flag is raised around all forty assignments below and lowered before the
            // filter is cleared and the callback raised once.
            FilterCriterion.SuppressNotifications = true;
            // The property form creates a criterion that does not exist yet, and the backing field
            // is then safe to use.
            ToField.FilterValue = "";
            toField.SelectedRule = null;
            toField.IsActive = true;
            toField.IsEmpty = true;
            FromAliasField.FilterValue = "";
            fromAliasField.SelectedRule = null;
            fromAliasField.IsActive = true;
            fromAliasField.IsEmpty = true;
            FromField.FilterValue = "";
            fromField.SelectedRule = null;
            fromField.IsActive = true;
            fromField.IsEmpty = true;
            SubjectField.FilterValue = "";
            subjectField.SelectedRule = null;
            subjectField.IsActive = true;
            subjectField.IsEmpty = true;
            ReceivedField.FilterValue = "";
            receivedField.SelectedRule = null;
            receivedField.IsActive = true;
            receivedField.IsEmpty = true;
            FileNameField.FilterValue = "";
            fileNameField.SelectedRule = null;
            fileNameField.IsActive = true;
            fileNameField.IsEmpty = true;
            SizeField.FilterValue = "";
            sizeField.SelectedRule = null;
            sizeField.IsActive = true;
            sizeField.IsEmpty = true;
            ExtensionField.FilterValue = "";
            extensionField.SelectedRule = null;
            extensionField.IsActive = true;
            extensionField.IsEmpty = true;
            CreatedField.FilterValue = "";
            createdField.SelectedRule = null;
            createdField.IsActive = true;
            createdField.IsEmpty = true;
            ModifiedField.FilterValue = "";
            modifiedField.SelectedRule = null;
            modifiedField.IsActive = true;
            modifiedField.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            // Clears the filter directly, without going through BuildFilter.
            CurrentFolder = null;
            if (FilterChangedEvent != null) FilterChangedEvent();
        }
        
        /// <summary>
        /// Text fields rebuild the filter immediately. Date and size fields first set IsActive from
        /// the validity of their text.
        /// </summary>
        void OnFieldChanged(FilterCriterion field)
        {
            if (field == toField)
            {
                BuildFilter();
            }
            else if (field == fromAliasField)
            {
                BuildFilter();
            }
            else if (field == fromField)
            {
                BuildFilter();
            }
            else if (field == subjectField)
            {
                BuildFilter();
            }
            else if (field == receivedField)
            {
                DateTime fieldValue;
                // Without a range rule, the value is valid when it is blank or parses as a single
                // date. With a range rule, it must be two comma-separated parts that both parse. A
                // blank range value counts as valid.
                if (field.SelectedRule == null || !field.SelectedRule.Name.Contains("range")) receivedField.IsActive = String.IsNullOrWhiteSpace(receivedField.FilterValue) || DateTime.TryParse(receivedField.FilterValue, out fieldValue);
                else if (!String.IsNullOrWhiteSpace(receivedField.FilterValue))
                {
                    string[] fieldParts = receivedField.FilterValue.Split(',');
                    if (fieldParts.Length != 2) receivedField.IsActive = false;
                    else
                    {
                        bool fail = false;
                        foreach (string subfld in fieldParts) { fail = !DateTime.TryParse(subfld, out fieldValue); if (fail) break; }
                        receivedField.IsActive = !fail;
                    }
                }
                else receivedField.IsActive = true;
                // Invalid text shows the error word in Display, and valid text clears it.
                receivedField.Display = receivedField.IsActive ? null : _Resources.QueryValueErrorMsgWord;
                // Invalid, non-empty text does not rebuild the filter, so the previous filter
                // stays in effect.
                if (field.IsActive || field.IsEmpty)
                {
                    BuildFilter();
                }
            }
            else if (field == fileNameField)
            {
                BuildFilter();
            }
            else if (field == sizeField)
            {
                long fieldValue;
                // Int64.TryParse accepts no thousands separators, so "1,000" fails without a range
                // rule. With a range rule, "1,000" splits into "1" and "000", both parse, and the
                // field becomes active. "100" alone under a range rule has one part and is
                // rejected.
                if (field.SelectedRule == null || !field.SelectedRule.Name.Contains("range")) sizeField.IsActive = String.IsNullOrWhiteSpace(sizeField.FilterValue) || Int64.TryParse(sizeField.FilterValue, out fieldValue);
                else if (!String.IsNullOrWhiteSpace(sizeField.FilterValue))
                {
                    string[] fieldParts = sizeField.FilterValue.Split(',');
                    if (fieldParts.Length != 2) sizeField.IsActive = false;
                    else
                    {
                        bool fail = false;
                        foreach (string subfld in fieldParts) { fail = !Int64.TryParse(subfld, out fieldValue); if (fail) break; }
                        sizeField.IsActive = !fail;
                    }
                }
                else sizeField.IsActive = true;
                sizeField.Display = sizeField.IsActive ? null : _Resources.QueryValueErrorMsgWord;
                if (field.IsActive || field.IsEmpty)
                {
                    BuildFilter();
                }
            }
            else if (field == extensionField)
            {
                BuildFilter();
            }
            else if (field == createdField)
            {
                DateTime fieldValue;
                // Same validation as the received date, applied to the created date.
                if (field.SelectedRule == null || !field.SelectedRule.Name.Contains("range")) createdField.IsActive = String.IsNullOrWhiteSpace(createdField.FilterValue) || DateTime.TryParse(createdField.FilterValue, out fieldValue);
                else if (!String.IsNullOrWhiteSpace(createdField.FilterValue))
                {
                    string[] fieldParts = createdField.FilterValue.Split(',');
                    if (fieldParts.Length != 2) createdField.IsActive = false;
                    else
                    {
                        bool fail = false;
                        foreach (string subfld in fieldParts) { fail = !DateTime.TryParse(subfld, out fieldValue); if (fail) break; }
                        createdField.IsActive = !fail;
                    }
                }
                else createdField.IsActive = true;
                createdField.Display = createdField.IsActive ? null : _Resources.QueryValueErrorMsgWord;
                if (field.IsActive || field.IsEmpty)
                {
                    BuildFilter();
                }
            }
            else if (field == modifiedField)
            {
                DateTime fieldValue;
                // Same validation as the received date, applied to the last-write date.
                if (field.SelectedRule == null || !field.SelectedRule.Name.Contains("range")) modifiedField.IsActive = String.IsNullOrWhiteSpace(modifiedField.FilterValue) || DateTime.TryParse(modifiedField.FilterValue, out fieldValue);
                else if (!String.IsNullOrWhiteSpace(modifiedField.FilterValue))
                {
                    string[] fieldParts = modifiedField.FilterValue.Split(',');
                    if (fieldParts.Length != 2) modifiedField.IsActive = false;
                    else
                    {
                        bool fail = false;
                        foreach (string subfld in fieldParts) { fail = !DateTime.TryParse(subfld, out fieldValue); if (fail) break; }
                        modifiedField.IsActive = !fail;
                    }
                }
                else modifiedField.IsActive = true;
                modifiedField.Display = modifiedField.IsActive ? null : _Resources.QueryValueErrorMsgWord;
                if (field.IsActive || field.IsEmpty)
                {
                    BuildFilter();
                }
            }
        }

        /// <summary>
        /// Activation hook required by the page contract; it does nothing here.
        /// </summary>
        public void OnActivated() { }
        
        public void OnDeactivated() { }

        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3> SourceRecords
        {
            get { return entrySource; }
            set
            {
                entrySource = value;
            }
        }

        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2> SourceItems
        {
            get { return folderSource; }
            set
            {
                folderSource = value;
            }
        }
        #endregion
        #region Component management
        /// <summary>
        /// When the sync view is initialized and Cursor has no writable source, nothing is saved
        /// and no flags change.
        /// </summary>
        public void SubmitChanges(bool force)
        {
            if (FileSystemSyncView.IsInitialized && !Cursor.HasWritableSource) return;
            // Each SecondaryView item accepts its changes. Items not yet persisted are queued for
            // insertion, marked persisted and collapsed to Compact. Every Cursor read resolves the
            // query again and rebinds Source.
            foreach (SortableItemList4 mbr in allPages)
            {
                if (mbr.SecondaryView == null || mbr.SecondaryView.Count == 0) continue;
                foreach (Item2 item in mbr.SecondaryView)
                {
                    item.AcceptChanges();
                    if (!item.IsPersisted)
                    {
                        Cursor.InsertOnSubmit(item.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3);
                        item.IsPersisted = true;
                        item.State = ContentMode.Compact;
                    }
                }
            }
            if (pendingItems != null)
            {
                foreach (Item2 item in pendingItems)
                {
                    item.AcceptChanges();
                    if (!item.IsPersisted)
                    {
                        Cursor.InsertOnSubmit(item.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3);
                        item.IsPersisted = true;
                        item.State = ContentMode.Compact;
                    }
                }
            }
            // Pending items, saved the same way above, are dropped. Added items that are already
            // persisted are queued for removal, and others are just forgotten.
            pendingItems = null;
            if (addedItems != null)
            {
                foreach (Item2 item in addedItems)
                {
                    if (item.IsPersisted) Cursor.RemoveOnSubmit(item.Data as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3);
                }
                addedItems = null;
            }
            // Sets the saved flag on the sync view and clears the static modified flag on Item2.
            FileSystemSyncView.ChangesSaved = true;
            Item2.IsModified = false;
        }
        
        /// <summary>
        /// Empties the pending list without saving it. A null list stays null.
        /// </summary>
        public void ClearPending()
        {
            if (pendingItems != null) pendingItems.Clear();
        }
        
        /// <summary>
        /// Flags each persisted, not-yet-removed item as removed and takes it out of its group.
        /// ToArray takes a snapshot first, because removing from a collection while enumerating it
        /// throws.
        /// </summary>
        public void RemoveMarked()
        {
            if (pendingItems != null) pendingItems.Clear();
            foreach (SortableItemList4 mbr in allPages)
            {
                Item2[] removedList = mbr.Items.Where(v => !v.IsRemoved && v.IsPersisted).ToArray();
                foreach (Item2 item in removedList)
                {
                    item.IsRemoved = true;
                    mbr.Items.Remove(item);
                }
            }
        }
        
        /// <summary>
        /// Uses the same write guard as SubmitChanges. Unlike SubmitChanges, it leaves ChangesSaved
        /// untouched.
        /// </summary>
        public void DiscardChanges(bool force)
        {
            if (FileSystemSyncView.IsInitialized && !Cursor.HasWritableSource) return;
            if (addedItems != null)
            {
                foreach (Item2 item in addedItems)
                {
                    item.IsDeleted = false;
                }
                addedItems = null;
            }
            if (pendingItems != null)
            {
                // Only unpersisted pending items are dropped; persisted ones stay in the list.
                Item2[] removedList = pendingItems.Where(v => !v.IsPersisted).ToArray();
                foreach (Item2 item in removedList)
                    pendingItems.Remove(item);
            }
            foreach (SortableItemList4 mbr in allPages)
            {
                if (mbr.SecondaryView == null || mbr.SecondaryView.Count == 0) continue;
                // Rows never saved are removed from each SecondaryView through a snapshot.
                Item2[] removedList = mbr.SecondaryView.Where(v => !v.IsPersisted).ToArray();
                foreach (Item2 item in removedList) mbr.SecondaryView.Remove(item);
            }
            Item2.IsModified = false;
        }
        
        /// <summary>
        /// Reports changes when any pending item exists or any group has a non-empty SecondaryView,
        /// whether or not its items are persisted.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (pendingItems != null && pendingItems.Count > 0) return true;
                foreach (SortableItemList4 mbr in allPages)
                {
                    if (mbr.SecondaryView == null || mbr.SecondaryView.Count == 0) continue;
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Collects SecondaryView rows that are not pending, then appends every pending item, so
        /// each pending item appears once at the end. Contains is a linear scan for each row.
        /// </summary>
        public Item2[] GetAllRows()
        {
            List<Item2> changes = new List<Item2>();
            foreach (SortableItemList4 mbr in allPages) {
                if (mbr.SecondaryView == null) continue;
                foreach (Item2 entry in mbr.SecondaryView)
                    if (pendingItems == null || !pendingItems.Contains(entry)) changes.Add(entry);
            }
            if (pendingItems != null) foreach (Item2 entry in pendingItems) changes.Add(entry);
            return changes.ToArray();
        }
        #endregion
        
        #region TableMetaInfo

        /// <summary>
        /// Sets the dependency properties, resets SortableItemList4's static state through a
        /// type-level call, and starts with no groups. The node list is built later, on demand.
        /// </summary>
        public ShellDatabaseView()
        {
            Title = "FileSys";
            Name = "FileEMail " + _Resources.Table;
            Caption = "FileEMail";
            SortableItemList4.Reset();
            allPages = new System.Collections.ObjectModel.ObservableCollection<SortableItemList4>();
        }
        
        /// <summary>
        /// Each call replaces nodes with a new list of four FileNode entries on the FileID column.
        /// Criteria created earlier keep the node objects they were first given.
        /// </summary>
        public void BuildNodes(bool reload = false)
        {
            nodes = new List<FileNode>
            {
                new FileNode(new FileIdSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(new string[] { "FileID" }), new MsgToSort<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(true, false, true), 0),
                new FileNode(new FileIdOrderSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(new string[] { "FileID" }), new HiddenItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(true, false, false), 1),
                new FileNode(new FileIdKeySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(new string[] { "FileID" }), new ActiveFieldRule<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(true, false, false), 2),
                new FileNode(new FileIdTokenSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(new string[] { "FileID" }), new ElevatedItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(true, true, false), 3),
            };
        }
        #endregion
    }
}
