/*
 * Backs a paged, filterable view of folder entries as a WPF DependencyObject: ShortName, Name,
 * Category, PageCount and IsReadOnly live in dependency properties, and the paging flags are
 * derived from groups, pageItems and endReached. Eleven lazily built FilterCriterion objects, each
 * tied to a fixed node in nodeList, report edits to OnFieldChanged, which validates numeric and
 * date input and calls RebuildFilter to join the active criteria with && and parse them into
 * CurrentFilter before raising Changed. Table resolves the query from RootNode or the
 * highest-weight node and points it at SourceRows or the data context's folder entries. Unsaved
 * rows sit in the groups' FilteredItems, itemBuffer and pendingItems until CommitPendingChanges
 * queues inserts and deletes on Table or DiscardPendingChanges drops the unpersisted ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellItemCatalog : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Handler delegates are created once in the constructor and kept in fields so that
        /// UnsubscribeEvents removes exactly the instances SubscribeEvents added to the static
        /// data-context events.
        /// </summary>
        private FileLoader insertHandler;
        private ExportChangedHandler updateHandler;
        private ImportChangedHandler deleteHandler;
        private static string defaultTitle;

        /// <summary>
        /// Sets the dependency-property defaults and wraps OnRecordsChanged, OnRecordsChanging and
        /// OnEntriesChanged in the three handler types; the handlers are not attached until
        /// SubscribeEvents runs.
        /// </summary>
        public ShellItemCatalog()
        {
            ShortName = "FileSys";
            Name = "FileLibrary " + Resources.StringResources.Table;
            Category = "FileLibrary";
            insertHandler = new FileLoader(OnRecordsChanged);
            updateHandler = new ExportChangedHandler(OnRecordsChanging);
            deleteHandler = new ImportChangedHandler(OnEntriesChanged);
            // TreeViewModel.Reset is a static call, so constructing a catalog affects shared
            // TreeViewModel state rather than only this instance.
            TreeViewModel.Reset();
            // Only groups is created here; pageItems stays null until assigned, which the paging
            // properties treat as having no pages.
            groups = new ObservableCollection<TreeViewModel>();
        }

        /// <summary>
        /// Replaces nodeList with a new list holding a single node at weight 0, built over an empty
        /// key array with all three flags false; the same path runs whether reload is true or
        /// false.
        /// </summary>
        public void InitializeNodes(bool reload = false)
        {
            nodeList = new List<FileNode>();
            var node = new FileNode(new KeyedSourceQuery<FolderEntry2>(new string[0]), new BaseItem<FolderEntry2>(false, false, false), 0);
            nodeList.Add(node);
        }

        #region 快速查詢
        /// <summary>
        /// Page size in items, stored in minItemsPerPage with a default of 10.
        /// </summary>
        public int PageSize
        {
            get { return minItemsPerPage; }
            set { minItemsPerPage = value; }
        }
        private int minItemsPerPage = 10;
        /// <summary>
        /// Threshold used by HasPreviousPage once the end of the data has been reached; defaults to
        /// 3.
        /// </summary>
        public int MinItems
        {
            get { return minItems; }
            set { minItems = value; }
        }
        private int minItems = 3;
        public int VisibleCount
        {
            get { return pageLimit; }
            set { pageLimit = value; }
        }
        private int pageLimit = 3;

        #region 快速查詢綁定欄位
        public string ShortName
        {
            get { return (string)GetValue(ShortNameProperty); }
            set { base.SetValue(ShortNameProperty, value); }
        }

        public string Name
        {
            get { return (string)GetValue(NameProperty); }
            set { base.SetValue(NameProperty, value); }
        }

        /// <summary>
        /// GetValue on a DependencyObject must run on the thread that owns its Dispatcher, so calls
        /// from other threads are marshalled through a synchronous Dispatcher.Invoke and the result
        /// is cast back to string.
        /// </summary>
        public string Category
        {
            get 
            {
                var callback = (DispatcherOperationCallback)delegate
                {
                    return (string)this.GetValue(CategoryProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (string)Dispatcher.Invoke(callback);
                else
                    return (string)callback(null);
            }
            set { base.SetValue(CategoryProperty, value); }
        }

        /// <summary>
        /// Assignments are ignored; callers always get the one list instance created with the
        /// catalog.
        /// </summary>
        public List<WeakReference> Subscribers
        {
            get { return subscribers; }
            set { }
        }
        private List<WeakReference> subscribers = new List<WeakReference>();

        public int ChangeCount
        {
            get { return changeCount; }
        }
        private int changeCount = 0;

        private int maxPages = 0;

        /// <summary>
        /// Reads go through the Dispatcher like Category; the stored value is boxed in the
        /// dependency property and unboxed as int.
        /// </summary>
        public int PageCount
        {
            get
            {
                var callback = (DispatcherOperationCallback)delegate
                {
                    return (int)this.GetValue(PageCountProperty);
                };
                if (!Dispatcher.CheckAccess())
                    return (int)Dispatcher.Invoke(callback);
                else
                    return (int)callback(null);
            }
            set
            {
                // The dependency property is written only when the value differs, which avoids
                // raising a change for an equal value, while maxPages is updated on every set.
                if (PageCount != value)
                    base.SetValue(PageCountProperty, value);
                maxPages = value;
            }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { }
        }

        #endregion

        #endregion

        #region 浏览

        public ObservableCollection<TreeViewModel> Groups
        {
            get { return groups; }
            set { groups = value; }
        }
        private ObservableCollection<TreeViewModel> groups;
        public ObservableCollection<TreeViewModel> PageItems
        {
            get { return pageItems; }
            set { pageItems = value; }
        }
        private ObservableCollection<TreeViewModel> pageItems;
        /// <summary>
        /// Evaluates as (any collection null or empty) || (endReached &amp;&amp; groups.Count &lt;
        /// MinItems) because &amp;&amp; binds tighter than ||. Example: with endReached true, 2
        /// groups and MinItems 3 the result is false; otherwise it is true only when the first item
        /// on the page has PageCount above 0.
        /// </summary>
        public bool HasPreviousPage
        {
            get
            {
                if (groups == null || groups.Count == 0 || pageItems == null || pageItems.Count == 0 || endReached && groups.Count < MinItems)
                    return false;
                else
                    return pageItems[0].PageCount > 0;
            }
        }
        /// <summary>
        /// Before the end is reached a next page is reported whenever groups is non-empty and
        /// pageItems exists. After the end is reached it also needs a non-empty page whose last
        /// item's PageCount is not the final group index. Example: with 5 groups and a last item at
        /// PageCount 4 the result is false.
        /// </summary>
        public bool HasNextPage
        {
            get
            {
                return (groups != null && groups.Count != 0 && pageItems != null
                    && (!endReached || pageItems.Count != 0 && !(pageItems[pageItems.Count - 1].PageCount == groups.Count - 1)));
            }
        }

        /// <summary>
        /// Fills nodeList on first use, then sorts by descending Weight; the ordering is deferred,
        /// so it is recomputed on each enumeration and reflects later changes to nodeList.
        /// </summary>
        public IOrderedEnumerable<FileNode> OrderedNodes
        {
            get
            {
                if (nodeList == null)
                    InitializeNodes();
                return nodeList.OrderByDescending(d => d.Weight);
            }
        }

        public FileNode RootNode
        {
            get { return rootNode; }
            set { rootNode = value; }
        }
        #region 管理StructureView
        /// <summary>
        /// Flattens RootNode.PathNodes into display entries; with no root an empty array is
        /// returned.
        /// </summary>
        public FileNode[] FlatNodes
        {
            get
            {
                if (RootNode == null)
                    return new FileNode[] { };
                else
                {
                    var result = new List<FileNode>();
                    // chain holds composite entries started since the last leaf; they are removed
                    // again if a GroupMarker arrives before a leaf completes them.
                    var chain = new List<FileNode>();
                    FileNode current = null;
                    string prefix = "";
                    foreach (var child in RootNode.PathNodes)
                    {
                        var node = child;
                        // A GroupMarker starts a new blank entry, drops the unfinished composite
                        // entries in chain from the result and resets the dotted prefix.
                        if (node.Item is GroupMarker)
                        {
                            current = new FileNode(); current.DisplayName = "";
                            foreach (var chained in chain)
                                result.Remove(chained);
                            chain.Clear();
                            result.Add(current);
                            prefix = "";
                        }
                        else if (!node.IsComposite && (node.Parent == null || !node.Parent.IsComposite))
                        {
                            var entry = new FileNode();
                            // When fitsOnOnePage is false the leaf is labelled with its
                            // SortContext.Path followed by its name; otherwise it gets the dotted
                            // prefix gathered from earlier composite nodes.
                            if (!fitsOnOnePage)
                                entry.DisplayName = node.SortContext.Path + node.DisplayName;
                            else
                                entry.DisplayName = prefix + node.DisplayName;
                            entry.Key = node.Key;
                            result.Add(entry);
                            current = null;
                            chain.Clear();
                        }
                        else
                        {
                            // Composite nodes and children of composites are merged into one
                            // entry: the first starts it, and later ones either replace its name
                            // when their item's parent is a GroupMarker or append ".name".
                            // Example: composite A then leaf B gives "A.B".
                            if (current == null)
                            {
                                current = new FileNode();
                                current.DisplayName = node.DisplayName;
                                result.Add(current);
                                chain.Add(current);
                            }
                            else
                            {
                                if (node.Item.Parent is GroupMarker)
                                    current.DisplayName = node.DisplayName;
                                else
                                    current.DisplayName = current.DisplayName + "." + node.DisplayName;
                            }
                            // The merged entry takes the key of the last node folded into it, so
                            // in the "A.B" example it carries B's key.
                            current.Key = node.Key;
                            // A leaf completes the run, so chain is cleared and the entry survives
                            // a later GroupMarker; current is not reset here, so following nodes
                            // keep appending to the same entry. A composite instead extends the
                            // prefix used for leaf labels.
                            if (!node.IsComposite)
                                chain.Clear();
                            else
                                prefix = prefix + node.DisplayName + ".";
                        }
                    }
                    for (int index = 0; index < result.Count; index++)
                    {
                        FileNode item = result[index];
                        // Split always returns at least one element, so every entry is rebuilt.
                        // The dotted name is wrapped from the inside out with MemberAccessFmt: for
                        // "a.b.c" text starts as "c", becomes Format(fmt, "b", "c"), then
                        // Format(fmt, "a", that result).
                        var parts = item.DisplayName.Split('.');
                        if (parts.Length > 0)
                        {
                            var text = parts[parts.Length - 1];
                            for (int i = 0; i < parts.Length - 1; i++)
                                text = string.Format(Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - i], text);
                            item.DisplayName = text;
                        }
                        // Only the final entry of the array is flagged IsLast.
                        if (index == result.Count - 1)
                            item.IsLast = true;
                    }
                    return result.ToArray();
                }
            }
        }

        /// <summary>
        /// Page count of the root node, or 0 when no root is set.
        /// </summary>
        public int RootNodeCount
        {
            get
            {
                if (RootNode == null)
                    return 0;
                else
                    return RootNode.PageCount;
            }
        }
        #endregion

        /// <summary>
        /// Takes the query from RootNode's SortContext, or from the highest-weight node when no
        /// root is set, using an as cast. The Source of that shared query object is reassigned on
        /// every read: SourceRows when it is set, otherwise the data context's FolderEntries.
        /// </summary>
        public SourceQuery<FolderEntry2> Table
        {
            get
            {
                var query = RootNode != null ? RootNode.SortContext as SourceQuery<FolderEntry2> :
                    OrderedNodes.First().SortContext as SourceQuery<FolderEntry2>;
                if (SourceRows != null)
                    query.Source = SourceRows;
                else
                    query.Source = FileSystemSyncView.DataContext.FolderEntries;
                return query;
            }
        }

        private List<FileNode> nodeList = null;
        private FileNode rootNode = null;
        public FilterAppliedHandler layout = null;
        #endregion

        #region 表格檢視
        #region Query Schema
        /// <summary>
        /// Each criterion is created on first access through its property; the field stays null
        /// until then, which is why RebuildFilter and ResetFields touch the property before the
        /// field.
        /// </summary>
        private FilterCriterion appTitleField = null;
        private FilterCriterion appVersionField = null;
        private FilterCriterion appProducerField = null;
        private FilterCriterion appRuntimeTypeField = null;
        private FilterCriterion appRuntimeVersionField = null;
        private FilterCriterion appTargetFrameworkField = null;
        private FilterCriterion nameOfFileField = null;
        private FilterCriterion fileSizeField = null;
        private FilterCriterion fileExtField = null;
        private FilterCriterion createTimeField = null;
        private FilterCriterion lastWriteField = null;
        private FilterCriterion[] allFields = null;

        /// <summary>
        /// Creates the criterion bound to nodeList[0], labelled through
        /// QueryParser.GetResourceString with a resource key and the field name, typed as String
        /// with text operators, and reporting value changes to OnFieldChanged. nodeList must
        /// already be populated, since this getter indexes it directly without calling
        /// InitializeNodes.
        /// </summary>
        public FilterCriterion AppTitleField
        {
            get
            {
                if (appTitleField == null)
                {
                    appTitleField = new FilterCriterion(this, "AppTitleStr", QueryParser.GetResourceString("__616637907", "AppTitleStr"), nodeList[0]);
                    appTitleField.DataType = "String";
                    appTitleField.ValueChanged = OnFieldChanged;
                    appTitleField.Rules = QueryParser.textOperators;
                }
                return appTitleField;
            }
        }
        /// <summary>
        /// Same pattern as AppTitleField, bound to nodeList[1].
        /// </summary>
        public FilterCriterion AppVersionField
        {
            get
            {
                if (appVersionField == null)
                {
                    appVersionField = new FilterCriterion(this, "AppVersion", QueryParser.GetResourceString("__1507389540", "AppVersion"), nodeList[1]);
                    appVersionField.DataType = "String";
                    appVersionField.ValueChanged = OnFieldChanged;
                    appVersionField.Rules = QueryParser.textOperators;
                }
                return appVersionField;
            }
        }
        /// <summary>
        /// Text criterion bound to nodeList[4].
        /// </summary>
        public FilterCriterion AppProducerField
        {
            get
            {
                if (appProducerField == null)
                {
                    appProducerField = new FilterCriterion(this, "AppProducer", QueryParser.GetResourceString("__1995697734", "AppProducer"), nodeList[4]);
                    appProducerField.DataType = "String";
                    appProducerField.ValueChanged = OnFieldChanged;
                    appProducerField.Rules = QueryParser.textOperators;
                }
                return appProducerField;
            }
        }
        /// <summary>
        /// Text criterion bound to nodeList[5].
        /// </summary>
        public FilterCriterion AppRuntimeTypeField
        {
            get
            {
                if (appRuntimeTypeField == null)
                {
                    appRuntimeTypeField = new FilterCriterion(this, "AppRuntimeType", QueryParser.GetResourceString("_709795905", "AppRuntimeType"), nodeList[5]);
                    appRuntimeTypeField.DataType = "String";
                    appRuntimeTypeField.ValueChanged = OnFieldChanged;
                    appRuntimeTypeField.Rules = QueryParser.textOperators;
                }
                return appRuntimeTypeField;
            }
        }
        /// <summary>
        /// Text criterion bound to nodeList[6].
        /// </summary>
        public FilterCriterion AppRuntimeVersionField
        {
            get
            {
                if (appRuntimeVersionField == null)
                {
                    appRuntimeVersionField = new FilterCriterion(this, "AppRuntimeVersion", QueryParser.GetResourceString("__28005136", "AppRuntimeVersion"), nodeList[6]);
                    appRuntimeVersionField.DataType = "String";
                    appRuntimeVersionField.ValueChanged = OnFieldChanged;
                    appRuntimeVersionField.Rules = QueryParser.textOperators;
                }
                return appRuntimeVersionField;
            }
        }
        /// <summary>
        /// Text criterion bound to nodeList[7].
        /// </summary>
        public FilterCriterion AppTargetFrameworkField
        {
            get
            {
                if (appTargetFrameworkField == null)
                {
                    appTargetFrameworkField = new FilterCriterion(this, "AppTargetFramework", QueryParser.GetResourceString("__577856699", "AppTargetFramework"), nodeList[7]);
                    appTargetFrameworkField.DataType = "String";
                    appTargetFrameworkField.ValueChanged = OnFieldChanged;
                    appTargetFrameworkField.Rules = QueryParser.textOperators;
                }
                return appTargetFrameworkField;
            }
        }
        /// <summary>
        /// Text criterion bound to nodeList[8].
        /// </summary>
        public FilterCriterion NameOfFileField
        {
            get
            {
                if (nameOfFileField == null)
                {
                    nameOfFileField = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodeList[8]);
                    nameOfFileField.DataType = "String";
                    nameOfFileField.ValueChanged = OnFieldChanged;
                    nameOfFileField.Rules = QueryParser.textOperators;
                }
                return nameOfFileField;
            }
        }
        /// <summary>
        /// Bound to nodeList[9] and typed Numeric with range operators; OnFieldChanged checks its
        /// values as long integers before rebuilding the filter.
        /// </summary>
        public FilterCriterion FileSizeField
        {
            get
            {
                if (fileSizeField == null)
                {
                    fileSizeField = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodeList[9]);
                    fileSizeField.DataType = "Numeric";
                    fileSizeField.ValueChanged = OnFieldChanged;
                    fileSizeField.Rules = QueryParser.rangeOperators;
                }
                return fileSizeField;
            }
        }
        /// <summary>
        /// Text criterion bound to nodeList[10].
        /// </summary>
        public FilterCriterion FileExtField
        {
            get
            {
                if (fileExtField == null)
                {
                    fileExtField = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodeList[10]);
                    fileExtField.DataType = "String";
                    fileExtField.ValueChanged = OnFieldChanged;
                    fileExtField.Rules = QueryParser.textOperators;
                }
                return fileExtField;
            }
        }
        /// <summary>
        /// Bound to nodeList[13] and typed DateTime with range operators; OnFieldChanged checks its
        /// values with DateTime.TryParse.
        /// </summary>
        public FilterCriterion CreateTimeField
        {
            get
            {
                if (createTimeField == null)
                {
                    createTimeField = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodeList[13]);
                    createTimeField.DataType = "DateTime";
                    createTimeField.ValueChanged = OnFieldChanged;
                    createTimeField.Rules = QueryParser.rangeOperators;
                }
                return createTimeField;
            }
        }
        /// <summary>
        /// DateTime criterion with range operators bound to nodeList[22], the highest index any
        /// criterion reads.
        /// </summary>
        public FilterCriterion LastWriteField
        {
            get
            {
                if (lastWriteField == null)
                {
                    lastWriteField = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodeList[22]);
                    lastWriteField.DataType = "DateTime";
                    lastWriteField.ValueChanged = OnFieldChanged;
                    lastWriteField.Rules = QueryParser.rangeOperators;
                }
                return lastWriteField;
            }
        }
        public bool CanEdit { get { return true; } }

        /// <summary>
        /// Built once, in a fixed order of eleven criteria; reading it creates every criterion, so
        /// nodeList must hold at least 23 nodes by then.
        /// </summary>
        public FilterCriterion[] AllFields
        {
            get
            {
                if (allFields == null)
                    allFields = new FilterCriterion[] { AppTitleField, AppVersionField, AppProducerField, AppRuntimeTypeField, AppRuntimeVersionField, AppTargetFrameworkField, NameOfFileField, FileSizeField, FileExtField, CreateTimeField, LastWriteField };
                return allFields;
            }
        }

        /// <summary>
        /// Invoked after every RebuildFilter and ResetFields, including when the parse fails and
        /// CurrentFilter keeps its previous value.
        /// </summary>
        public Action Changed { get; set; }
        /// <summary>
        /// Joins the filter expressions of active, non-empty criteria with " &amp;&amp; " in
        /// AllFields order, parses the result and, on success, swaps it in as CurrentFilter.
        /// </summary>
        private void RebuildFilter()
        {
            string expression = "";
            if (AppTitleField.IsActive && !appTitleField.IsEmpty)
                expression = expression + appTitleField.FilterExpression + " && ";
            if (AppVersionField.IsActive && !appVersionField.IsEmpty)
                expression = expression + appVersionField.FilterExpression + " && ";
            if (AppProducerField.IsActive && !appProducerField.IsEmpty)
                expression = expression + appProducerField.FilterExpression + " && ";
            if (AppRuntimeTypeField.IsActive && !appRuntimeTypeField.IsEmpty)
                expression = expression + appRuntimeTypeField.FilterExpression + " && ";
            if (AppRuntimeVersionField.IsActive && !appRuntimeVersionField.IsEmpty)
                expression = expression + appRuntimeVersionField.FilterExpression + " && ";
            if (AppTargetFrameworkField.IsActive && !appTargetFrameworkField.IsEmpty)
                expression = expression + appTargetFrameworkField.FilterExpression + " && ";
            if (NameOfFileField.IsActive && !nameOfFileField.IsEmpty)
                expression = expression + nameOfFileField.FilterExpression + " && ";
            if (FileSizeField.IsActive && !fileSizeField.IsEmpty)
                expression = expression + fileSizeField.FilterExpression + " && ";
            if (FileExtField.IsActive && !fileExtField.IsEmpty)
                expression = expression + fileExtField.FilterExpression + " && ";
            if (CreateTimeField.IsActive && !createTimeField.IsEmpty)
                expression = expression + createTimeField.FilterExpression + " && ";
            if (LastWriteField.IsActive && !lastWriteField.IsEmpty)
                expression = expression + lastWriteField.FilterExpression + " && ";
            // An all-empty set clears CurrentFilter. Otherwise the trailing separator is trimmed:
            // "A && B && " becomes "A && B". TrimEnd removes any run of spaces and ampersands from
            // the end, not just one separator.
            if (!string.IsNullOrWhiteSpace(expression))
            {
                expression = expression.TrimEnd(" &".ToCharArray());
                var root = new MetaFilterNode();
                FilterExpression current = root;
                var tokens = new List<QueryToken>();
                List<QueryToken> parsed = null;

                QueryToken start = new RootToken();

                int position = 0;
                int consumed = 0;
                // Leading whitespace is skipped first; SkipWhitespace reports the count in
                // consumed, which moves position past it.
                QueryParser.SkipWhitespace(0, expression, null, true, ref consumed);
                position += consumed;
                // ParseMode is a static setting on QueryToken, so strict mode stays in force for
                // any later parsing elsewhere.
                QueryToken.Mode = QueryToken.ParseMode.Strict;

                bool failed = false;
                int proceedCount;
                while (position < expression.Length && !failed && current != null)
                {
                    // Each successful step must return at least one token: position moves to the
                    // last token's offset plus consumed, and parsing continues from the first
                    // token's Successor. A failed step nulls root and ends the loop.
                    if (current.ParseToken(position, expression, start, out consumed, out parsed, out proceedCount))
                    {
                        tokens.AddRange(parsed);
                        position = parsed[parsed.Count - 1].Offset + consumed;
                        current = failed ? null : parsed[0].Successor;
                    }
                    else
                    {
                        failed = true;
                        root = null;
                    }
                }
                // The result is accepted only when parsing stopped back at the root node and the
                // root reports itself active; the old filter is removed from Table's cache before
                // it is replaced, and a rejected parse leaves CurrentFilter unchanged.
                if (root != null && current == root && root.IsActive)
                {
                    if (CurrentFilter != null)
                        Table.RemoveCachedFilter(CurrentFilter);
                    CurrentFilter = root;
                }
            }
            else
                CurrentFilter = null;
            if (Changed != null)
                Changed();
        }

        /// <summary>
        /// Returns every criterion to a blank active state: empty value, no rule, IsActive and
        /// IsEmpty true.
        /// </summary>
        public void ResetFields()
        {
            // SuppressNotifications is static, so it applies to every FilterCriterion while the
            // resets run; it is cleared before CurrentFilter is dropped and Changed is raised
            // once.
            FilterCriterion.SuppressNotifications = true;

            AppTitleField.FilterValue = "";
            appTitleField.SelectedRule = null;
            appTitleField.IsActive = true;
            appTitleField.IsEmpty = true;
            AppVersionField.FilterValue = "";
            appVersionField.SelectedRule = null;
            appVersionField.IsActive = true;
            appVersionField.IsEmpty = true;
            AppProducerField.FilterValue = "";
            appProducerField.SelectedRule = null;
            appProducerField.IsActive = true;
            appProducerField.IsEmpty = true;
            AppRuntimeTypeField.FilterValue = "";
            appRuntimeTypeField.SelectedRule = null;
            appRuntimeTypeField.IsActive = true;
            appRuntimeTypeField.IsEmpty = true;
            AppRuntimeVersionField.FilterValue = "";
            appRuntimeVersionField.SelectedRule = null;
            appRuntimeVersionField.IsActive = true;
            appRuntimeVersionField.IsEmpty = true;
            AppTargetFrameworkField.FilterValue = "";
            appTargetFrameworkField.SelectedRule = null;
            appTargetFrameworkField.IsActive = true;
            appTargetFrameworkField.IsEmpty = true;
            NameOfFileField.FilterValue = "";
            nameOfFileField.SelectedRule = null;
            nameOfFileField.IsActive = true;
            nameOfFileField.IsEmpty = true;
            FileSizeField.FilterValue = "";
            fileSizeField.SelectedRule = null;
            fileSizeField.IsActive = true;
            fileSizeField.IsEmpty = true;
            FileExtField.FilterValue = "";
            fileExtField.SelectedRule = null;
            fileExtField.IsActive = true;
            fileExtField.IsEmpty = true;
            CreateTimeField.FilterValue = "";
            createTimeField.SelectedRule = null;
            createTimeField.IsActive = true;
            createTimeField.IsEmpty = true;
            LastWriteField.FilterValue = "";
            lastWriteField.SelectedRule = null;
            lastWriteField.IsActive = true;
            lastWriteField.IsEmpty = true;

            FilterCriterion.SuppressNotifications = false;
            CurrentFilter = null;
            if (Changed != null)
                Changed();
        }

        /// <summary>
        /// Text criteria rebuild the filter straight away. FileSize, CreateTime and LastWrite first
        /// validate their value, set IsActive and the Display error text, then rebuild only when
        /// the criterion is active or empty.
        /// </summary>
        private void OnFieldChanged(FilterCriterion criterion)
        {
            if (criterion == appTitleField)
                RebuildFilter();
            else if (criterion == appVersionField)
                RebuildFilter();
            else if (criterion == appProducerField)
                RebuildFilter();
            else if (criterion == appRuntimeTypeField)
                RebuildFilter();
            else if (criterion == appRuntimeVersionField)
                RebuildFilter();
            else if (criterion == appTargetFrameworkField)
                RebuildFilter();
            else if (criterion == nameOfFileField)
                RebuildFilter();
            else if (criterion == fileSizeField)
            {
                long number;
                // Without a rule whose operator contains "range", a size is valid when blank or
                // parseable as one long; long.TryParse accepts surrounding whitespace, so " 42 "
                // passes.
                if (criterion.SelectedRule == null || !criterion.SelectedRule.Operator.Contains("range"))
                {
                    fileSizeField.IsActive = string.IsNullOrWhiteSpace(fileSizeField.FilterValue) ||
                         long.TryParse(fileSizeField.FilterValue, out number);
                }
                else
                {
                    // A range needs exactly two comma-separated longs. Example: "10,200" or "10,
                    // 200" is active, while "10", "10,x" and "1,2,3" are not; a blank value counts
                    // as active.
                    if (!string.IsNullOrWhiteSpace(fileSizeField.FilterValue))
                    {
                        var texts = fileSizeField.FilterValue.Split(',');
                        if (texts.Length != 2)
                            fileSizeField.IsActive = false;
                        else
                        {
                            bool invalid = false;
                            foreach (var text in texts)
                            {
                                invalid = !long.TryParse(text, out number);
                                if (invalid)
                                    break;
                            }
                            fileSizeField.IsActive = !invalid;
                        }
                    }
                    else
                        fileSizeField.IsActive = true;
                }

                // Invalid input shows the error word and, being inactive and not empty, skips the
                // rebuild, so the previous CurrentFilter stays in effect.
                fileSizeField.Display = fileSizeField.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
                if (criterion.IsActive || criterion.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (criterion == fileExtField)
                RebuildFilter();
            else if (criterion == createTimeField)
            {
                DateTime date;
                // Same checks as FileSize, using DateTime.TryParse, which parses with the current
                // culture; a range needs exactly two comma-separated parseable values.
                if (criterion.SelectedRule == null || !criterion.SelectedRule.Operator.Contains("range"))
                {
                    createTimeField.IsActive = string.IsNullOrWhiteSpace(createTimeField.FilterValue) ||
                         DateTime.TryParse(createTimeField.FilterValue, out date);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(createTimeField.FilterValue))
                    {
                        var texts = createTimeField.FilterValue.Split(',');
                        if (texts.Length != 2)
                            createTimeField.IsActive = false;
                        else
                        {
                            bool invalid = false;
                            foreach (var text in texts)
                            {
                                invalid = !DateTime.TryParse(text, out date);
                                if (invalid)
                                    break;
                            }
                            createTimeField.IsActive = !invalid;
                        }
                    }
                    else
                        createTimeField.IsActive = true;
                }

                // The error word appears only while the value fails to parse; the rebuild runs
                // when the value is valid or the criterion reports empty.
                createTimeField.Display = createTimeField.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
                if (criterion.IsActive || criterion.IsEmpty)
                {
                    RebuildFilter();
                }
            }
            else if (criterion == lastWriteField)
            {
                DateTime date;
                // Same validation as CreateTime, applied to lastWriteField.
                if (criterion.SelectedRule == null || !criterion.SelectedRule.Operator.Contains("range"))
                {
                    lastWriteField.IsActive = string.IsNullOrWhiteSpace(lastWriteField.FilterValue) ||
                         DateTime.TryParse(lastWriteField.FilterValue, out date);
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(lastWriteField.FilterValue))
                    {
                        var texts = lastWriteField.FilterValue.Split(',');
                        if (texts.Length != 2)
                            lastWriteField.IsActive = false;
                        else
                        {
                            bool invalid = false;
                            foreach (var text in texts)
                            {
                                invalid = !DateTime.TryParse(text, out date);
                                if (invalid)
                                    break;
                            }
                            lastWriteField.IsActive = !invalid;
                        }
                    }
                    else
                        lastWriteField.IsActive = true;
                }

                lastWriteField.Display = lastWriteField.IsActive ? null : Resources.StringResources.QueryValueErrorMsgWord;
                if (criterion.IsActive || criterion.IsEmpty)
                {
                    RebuildFilter();
                }
            }
        }
        #endregion

        /// <summary>
        /// Attaches the stored handlers to static events, which then keep this catalog reachable
        /// until UnsubscribeEvents runs; each call adds another subscription, and each unsubscribe
        /// removes one.
        /// </summary>
        public void SubscribeEvents()
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntitiesInserted += insertHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntitiesUpdating += updateHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntitiesDeleted += deleteHandler;
        }
        public void UnsubscribeEvents()
        {
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntitiesInserted -= insertHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntitiesUpdating -= updateHandler;
            GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.EntitiesDeleted -= deleteHandler;
        }
        /// <summary>
        /// When set, Table uses these rows as its query source instead of the data context's
        /// FolderEntries.
        /// </summary>
        public IEnumerable<FolderEntry2> SourceRows
        {
            get { return recordSource; }
            set { recordSource = value; }
        }
        private IEnumerable<FolderEntry2> recordSource = null;
        public IEnumerable<FileRecord23> SourceItems
        {
            get { return secondarySource; }
            set { secondarySource = value; }
        }
        private IEnumerable<FileRecord23> secondarySource = null;

        #endregion

        public FilterExpression document = null;
        /// <summary>
        /// Chooses how FlatNodes labels plain leaves: false gives the full SortContext path, true
        /// gives the dotted composite prefix.
        /// </summary>
        private bool fitsOnOnePage = false;
        private TreeViewModel currentGroup = null;
        /// <summary>
        /// Read by HasPreviousPage and HasNextPage to switch to the end-of-data rules.
        /// </summary>
        private bool endReached = false;

        /// <summary>
        /// Ends the item's edit first so the record holds the latest values, then queues an insert
        /// only for unpersisted items and marks them persisted, so a second commit does not insert
        /// them twice.
        /// </summary>
        private void QueueInsert(TreeItem item)
        {
            item.EndEdit();
            if (!item.IsPersisted)
            {
                var record = item.Data as FolderEntry2;
                Table.InsertOnSubmit(record);
                item.IsPersisted = true;
                item.UpdateResult = ContentMode.Compact;
            }
        }

        /// <summary>
        /// Returns without changing anything when the sync view is initialized but Table is not
        /// writable. Otherwise it queues inserts for every filtered item and buffered item, queues
        /// deletes for persisted pending items, and marks changes as saved.
        /// </summary>
        public void CommitPendingChanges(bool silent)
        {
            if (FileSystemSyncView.IsInitialized && !Table.IsWritable)
                return;
            foreach (var group in groups)
            {
                var model = group;
                if (model.FilteredItems == null || model.FilteredItems.Count == 0)
                    continue;
                foreach (var entry in model.FilteredItems)
                {
                    QueueInsert(entry);
                }
            }
            if (itemBuffer != null)
            {
                foreach (var entry in itemBuffer)
                {
                    QueueInsert(entry);
                }
            }
            // Both collections are set to null after committing, so the next add or delete starts
            // a new one; pending items never persisted are dropped without a delete.
            itemBuffer = null;
            if (pendingItems != null)
            {
                foreach (var item in pendingItems)
                {
                    if (item.IsPersisted)
                        Table.DeleteOnSubmit11(item.Data as FolderEntry2);
                }
                pendingItems = null;
            }
            FileSystemSyncView.ChangesSaved = true;
            TreeItem.HasPendingEdits = false;
        }

        /// <summary>
        /// Empties the buffer but keeps its instance, unlike CommitPendingChanges, which sets it to
        /// null.
        /// </summary>
        public void ClearPendingAdds()
        {
            if (itemBuffer != null)
                itemBuffer.Clear();
        }

        /// <summary>
        /// Clears the buffer, then marks every persisted, not yet removed item in each group's
        /// Items as removed and takes it out; ToArray snapshots the matches because removing from a
        /// collection while enumerating it throws.
        /// </summary>
        public void RemoveDeletedItems()
        {
            if (itemBuffer != null)
                itemBuffer.Clear();
            foreach (var group in groups)
            {
                var model = group;
                foreach (var item in model.Items.Where(d => !d.IsRemoved && d.IsPersisted).ToArray())
                {
                    item.IsRemoved = true;
                    model.Items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Uses the same writability guard as CommitPendingChanges. Pending deletions are cancelled
        /// by clearing IsDeleting, and unpersisted items leave the buffer and every group's
        /// FilteredItems; persisted items stay where they are.
        /// </summary>
        public void DiscardPendingChanges(bool silent)
        {
            if (FileSystemSyncView.IsInitialized && !Table.IsWritable)
                return;
            if (pendingItems != null)
            {
                foreach (var item in pendingItems)
                    item.IsDeleting = false;
                pendingItems = null;
            }
            if (itemBuffer != null)
            {
                foreach (var entry in itemBuffer.Where(d => !d.IsPersisted).ToArray())
                {
                    var item = entry;
                    itemBuffer.Remove(item);
                }
            }
            foreach (var group in groups)
            {
                var model = group;
                if (model.FilteredItems == null || model.FilteredItems.Count == 0)
                    continue;
                foreach (var entry in model.FilteredItems.Where(d => !d.IsPersisted).ToArray())
                {
                    var item = entry;
                    model.FilteredItems.Remove(item);
                }
            }
            TreeItem.HasPendingEdits = false;
        }

        /// <summary>
        /// True when the buffer holds anything or any group has a non-empty FilteredItems, whether
        /// or not those items are persisted; pendingItems is not examined.
        /// </summary>
        public bool HasPendingChanges
        {
            get
            {
                if (itemBuffer != null && itemBuffer.Count > 0)
                    return true;
                else
                {
                    foreach (var group in groups)
                    {
                        var model = group;
                        if (model.FilteredItems == null || model.FilteredItems.Count == 0)
                            continue;
                        else
                            return true;
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// New rows not yet saved; null until assigned, and set back to null after a commit.
        /// </summary>
        private ObservableCollection<TreeItem> itemBuffer = null;
        /// <summary>
        /// Rows scheduled for deletion; null until assigned, and set back to null after a commit or
        /// discard.
        /// </summary>
        private ObservableCollection<TreeItem> pendingItems = null;

        /// <summary>
        /// Collects the filtered items of every group, skipping any also in the buffer, then
        /// appends all buffered items so each appears once with buffered ones last; the Contains
        /// check scans the buffer for every item.
        /// </summary>
        public TreeItem[] GetAllItems()
        {
            var result = new List<TreeItem>();
            foreach (var group in groups)
            {
                var model = group;
                if (model.FilteredItems == null)
                    continue;
                foreach (var entry in model.FilteredItems)
                {
                    var item = entry;
                    if (itemBuffer == null || !itemBuffer.Contains(item))
                        result.Add(item);
                }
            }
            if (itemBuffer != null)
            {
                foreach (var entry in itemBuffer)
                {
                    var item = entry;
                    result.Add(item);
                }
            }
            return result.ToArray();
        }
    }
}
