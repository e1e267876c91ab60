using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class FileStreamViewModel: DependencyObject, IPagedDocument
{
    private ObservableCollection<FileSystemItem> groups;
    private ObservableCollection<FileSystemItem> selectedGroups;
    private Action stateChanged;
    private static string summaryText;
    private int batchSize = 10;
    private int keepCount = 3;
    private int pagePadding = 3;
    /// <summary>
    /// A list of weak references to the controls that are interested on this table.
    /// </summary>
    private List<WeakReference> listenerRefs = new List<WeakReference>();
    private int activeCount = 0;
    /// <summary>
    /// The page count that was last set.
    /// </summary>
    private int lastPageCount = 0;
    private List<FileNode> columns = null;
    private FileNode rootNode = null;
    public ThumbnailHandler Query = null;
    /// <summary>
    /// Filter criteria for all fields, to maintain state
    /// </summary>

    // generated for VideoTitle
    private FilterCriterion titleField = null;
    // generated for NameOfFile
    private FilterCriterion fileNameField = null;
    // generated for FileSize
    private FilterCriterion sizeField = null;
    // generated for FileExt
    private FilterCriterion extField = null;
    // generated for CreateTime
    private FilterCriterion createdField = null;
    // generated for LastWrite
    private FilterCriterion modifiedField = null;
    private FilterCriterion[] columnArray = null;
    private IEnumerable<CertificateEntry> sourceItems = null;
    private IEnumerable<FileEntry10> sourceExtras = null;
    private ObservableCollection<ChangeItem> pendingAdds = null;
    private ObservableCollection<ChangeItem> pendingRemovals = null;
    public FilterExpression CurrentNode = null;
    private bool hasMorePages = false;
    private FileSystemItem currentPage = null;
    private bool endReached = false;

    public FileStreamViewModel()
    {
        Category = "FileSys";
        Name = "FileVideoStream " + FileSystemVShellDB.Resources.StringResources.Table;
        Title = "FileVideoStream";
        FileSystemItem.Reset();
        groups = new ObservableCollection<FileSystemItem>();
    }

    public int ItemsPerPage
    {
        get
        {
            return batchSize;
        }

        set
        {
            batchSize = value;
        }

    }
    public int PageOffset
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
    public int PagePadding
    {
        get
        {
            return pagePadding;
        }

        set
        {
            pagePadding = value;
        }

    }
    public string Category
    {
        get
        {
            return (string)GetValue(CategoryProperty);
        }

        set
        {
            SetValue(CategoryProperty, value);
        }

    }
            
    /// <summary>
    /// A unique name for this instance.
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
    /// What kind of object this is.
    /// </summary>
    public string Title
    {
        get
        {
            // GetValue must run on the object's dispatcher thread, so calls made from other
            // threads are marshalled through Dispatcher.Invoke.
            var callback = new DispatcherOperationCallback((v) => {
                return (string)GetValue(__1601966735Property);
            });
            if (!Dispatcher.CheckAccess())
            {
                return (string)Dispatcher.Invoke(callback, new object[] {null});
            }
            else 
            {
                return (string)callback(null);
            }
            
        }

        set
        {
            SetValue(__1601966735Property, value);
        }

    }
            
    /// <summary>
    /// WeakReferences to the hosts that are interested in changes of this table.
    /// </summary>
    public List<WeakReference> Listeners
    {
        get
        {
            return listenerRefs;
        }

        set
        {
			
        }

    }
    public int ActiveCount
    {
        get
        {
            return activeCount;
        }
    }
            
    public int PageCount
    {
        get
        {
            var callback = new DispatcherOperationCallback((v) => {
                return (int)GetValue(PageCountProperty);
            });
            if (!Dispatcher.CheckAccess())
            {
                return (int)Dispatcher.Invoke(callback, new object[] {null});
            }
            else 
            {
                return (int)callback(null);
            }
            
        }

        set
        {
            // The dependency property is written only when the value changes, which avoids
            // redundant change notifications. lastPageCount is recorded on every call.
            if ((PageCount != value))
            {
                SetValue(PageCountProperty, value);
            }
            
            lastPageCount = value;
        }

    }
            
    public bool IsLoading
    {
        get
        {
            return (bool)GetValue(__711777139Property);
        }

        set
        {
			
        }

    }
    public ObservableCollection<FileSystemItem> Groups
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
    public ObservableCollection<FileSystemItem> LoadedPages
    {
        get
        {
            return selectedGroups;
        }

        set
        {
            selectedGroups = value;
        }

    }
    public bool HasPrevious
    {
        get
        {
            // There is no previous page when nothing is loaded, or when the end was reached with
            // fewer groups than keepCount. Otherwise the answer depends on the PageCount of the
            // first loaded page.
            if ((this.groups == null || (this.groups.Count == 0 || (this.endReached && this.groups.Count < this.keepCount))) || this.selectedGroups == null || this.selectedGroups.Count == 0)
            {
                return false;
            }
            
            return (this.selectedGroups[0].PageCount > 0);
        }
    }
    /// <summary>
    /// returns true if the last page for the last executed query hasn't been reached.
    /// </summary>
    public bool HasNext
    {
        get
        {
            // The result is true when groups and loaded pages exist and either the end has not
            // been reached, or the last loaded page is not the final group index (groups.Count -
            // 1).
            return ((this.groups != null && (this.groups.Count != 0 && (this.selectedGroups != null && (!this.endReached || this.selectedGroups.Count != 0 && !(this.selectedGroups[(this.selectedGroups.Count - 1)].PageCount == (this.groups.Count - 1)))))));
        }
    }
    /// <summary>
    /// The sort columns, in descending order.
    /// </summary>
    public IOrderedEnumerable<FileNode> SortedItems
    {
        get
        {
            // The columns are built lazily on first access.
            if (columns == null)
            {
                BuildColumns(false);
            }
            
            // Columns are ordered by a per-node value, highest first. Resolver falls back to the
            // first of these when there is no root node.
            return Enumerable.OrderByDescending<FileNode, long>(columns, (d) => d._647177344);
        }
    }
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
            if (rootNode == null)
            {
                return new FileNode[] {};
            }
            else 
            {
                var nodes = new List<FileNode>();
                var pendingNodes = new List<FileNode>();
                FileNode group = null;
                string prefix = "";
                // Members are walked in order. A GroupMarker starts a fresh, unnamed group and
                // drops the nodes still pending. A plain member becomes its own node. Consecutive
                // nested members are merged into one group whose name is joined with dots.
                foreach (FileNode member in rootNode.__1125584296)
                {
                    if ((member._377027632 is GroupMarker))
                    {
                        group = new FileNode();
                        group._1537474387 = "";
                        // Nodes that were added for a nested chain that never reached a plain
                        // member are removed again when the next group starts.
                        foreach (FileNode pendingNode in pendingNodes)
                        {
                            nodes.Remove(pendingNode);
                        }
                        
                        pendingNodes.Clear();
                        nodes.Add(group);
                        prefix = "";
                    }
                    else 
                    {
                        if ((!member._213761316 && (member._426120368 == null || !member._426120368._213761316)))
                        {
                            var node = new FileNode();
                            // When hasMorePages is false, the name is the query's Path followed by
                            // the member name. Otherwise it is the dotted prefix built up from the
                            // enclosing nested members.
                            if (!this.hasMorePages)
                            {
                                node._1537474387 = (member.__1131323166.Path + member._1537474387);
                            }
                            else 
                            {
                                node._1537474387 = (prefix + member._1537474387);
                            }
                            
                            node.__437998305 = member.__437998305;
                            nodes.Add(node);
                            group = null;
                            pendingNodes.Clear();
                        }
                        else 
                        {
                            if ((group == null))
                            {
                                group = new FileNode();
                                group._1537474387 = member._1537474387;
                                nodes.Add(group);
                                pendingNodes.Add(group);
                            }
                            else 
                            {
                                // If the member's parent sits directly under a GroupMarker, the
                                // group name is replaced. Otherwise the member name is appended
                                // after a dot.
                                if ((member._377027632._426120368 is GroupMarker))
                                {
                                    group._1537474387 = member._1537474387;
                                }
                                else 
                                {
                                    group._1537474387 = (group._1537474387 + ("." + member._1537474387));
                                }
                                
                            }
                            
                            group.__437998305 = member.__437998305;
                            if ((!member._213761316))
                            {
                                pendingNodes.Clear();
                            }
                            else 
                            {
                                // The prefix keeps growing with each nested member, for example
                                // "a." and then "a.b.", until a GroupMarker resets it.
                                prefix = (prefix + (member._1537474387 + "."));
                            }
                            
                        }
                        
                    }
                    
                }
                
                // Each dotted name is rewritten from the innermost part outwards using
                // MemberAccessFmt. For "a.b.c", the path starts as "c", becomes the format applied
                // to ("b", "c"), and then the format applied to ("a", that result). The last node
                // in the list is flagged.
                for (int index = 0; (index < nodes.Count); index++)
                {
                    var node = nodes[index];
                    var parts = node._1537474387.Split(new char[] {'.'});
                    if ((parts.Length > 0))
                    {
                        string path = parts[(parts.Length - 1)];
                        for (int level = 0; (level < (parts.Length - 1)); level++)
                        {
                            path = String.Format(FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[((parts.Length - 2) - level)], path);
                        }
                        
                        node._1537474387 = path;
                    }
                    
                    if ((index == (nodes.Count - 1)))
                    {
                        node._1303951256 = true;
                    }
                    
                }
                
                return nodes.ToArray();
            }
            
        }
    }
    public int PageSlot
    {
        get
        {
            if (rootNode == null)
            {
                return 0;
            }
            else 
            {
                return rootNode.__181858359;
            }
            
        }
    }
        
    public FileQueryBase<CertificateEntry> Resolver
    {
        get
        {
            // This uses the query of the root node when one is set, and otherwise the first sorted
            // column. The source is reassigned on every read: Source4 takes precedence over the
            // data context's source.
            var query = ((rootNode != null) ? (rootNode.__1131323166 as FileQueryBase<CertificateEntry>) : (Enumerable.First<FileNode>(SortedItems).__1131323166 as FileQueryBase<CertificateEntry>));
            if (Source4 != null)
            {
                query.Source = Source4;
            }
            else 
            {
                query.Source = FileSystemSyncView.DataContext._145915533;
            }
            
            return query;
        }

    }
    /// <summary>
    /// Columns are added in a fixed order, and the column properties below look them up by
    /// position. Reordering or inserting columns changes which node each filter binds to. The first
    /// node is built but never added to columns.
    /// </summary>
    public void BuildColumns(bool rebuild = false)
    {
        columns = new List<FileNode>();
        var unused = new List<FileNode>();
        var node = new FileNode(new CombinedFilterQuery<CertificateEntry>(new string[0]), new DefaultColumnSet<CertificateEntry>(false, false, false), 0);
        unused.Add(node);
        node = new FileNode(new NameSortQuery<CertificateEntry>(new string[] {"FileID"}), new VideoTitleSortStep<CertificateEntry>(true, false, true), 0);
        columns.Add(node);
        node = new FileNode(new TimeSpanSortQuery<CertificateEntry>(new string[] {"FileID"}), new VideoLengthSortStep<CertificateEntry>(true, true, false), 1);
        columns.Add(node);
        node = new FileNode(new IntSortQuery<CertificateEntry>(new string[] {"FileID"}), new VideoDataRateSortStep<CertificateEntry>(true, true, false), 2);
        columns.Add(node);
        node = new FileNode(new BasicFileQuery<CertificateEntry>(new string[] {"FileID"}), new ColumnSortStep20<CertificateEntry>(true, true, false), 3);
        columns.Add(node);
        node = new FileNode(new SecondaryKeyOrderFilter<CertificateEntry>(new string[] {"FileID"}), new ColumnSortStep21<CertificateEntry>(true, true, false), 4);
        columns.Add(node);
        node = new FileNode(new TertiaryKeyOrderFilter<CertificateEntry>(new string[] {"FileID"}), new ColumnSortStep22<CertificateEntry>(true, true, false), 5);
        columns.Add(node);
    }
    public FilterCriterion TitleColumn
    {
        get
        {
            if (titleField == null)
            {
                if (columns == null) BuildColumns(false);
                titleField = new FilterCriterion(this, "VideoTitle", QueryParser.GetResourceString("_773793236", "VideoTitle"), columns[0]);
                titleField.DataType = "String";
                titleField.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                titleField.Rules = QueryParser.textOperators;
            }
            
            return titleField;
        }
    }
    public FilterCriterion FileNameColumn
    {
        get
        {
            if (fileNameField == null)
            {
                if (columns == null) BuildColumns(false);
                fileNameField = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), columns[9]);
                fileNameField.DataType = "String";
                fileNameField.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                fileNameField.Rules = QueryParser.textOperators;
            }
            
            return fileNameField;
        }
    }
    public FilterCriterion SizeColumn
    {
        get
        {
            if (sizeField == null)
            {
                if (columns == null) BuildColumns(false);
                sizeField = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), columns[10]);
                sizeField.DataType = "Numeric";
                sizeField.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                sizeField.Rules = QueryParser.rangeOperators;
            }
            
            return sizeField;
        }
    }
    public FilterCriterion ExtColumn
    {
        get
        {
            if (extField == null)
            {
                if (columns == null) BuildColumns(false);
                extField = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), columns[11]);
                extField.DataType = "String";
                extField.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                extField.Rules = QueryParser.textOperators;
            }
            
            return extField;
        }
    }
    public FilterCriterion CreatedColumn
    {
        get
        {
            if (createdField == null)
            {
                if (columns == null) BuildColumns(false);
                createdField = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), columns[14]);
                createdField.DataType = "DateTime";
                createdField.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                createdField.Rules = QueryParser.rangeOperators;
            }
            
            return createdField;
        }
    }
    public FilterCriterion ModifiedColumn
    {
        get
        {
            if (modifiedField == null)
            {
                if (columns == null) BuildColumns(false);
                modifiedField = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), columns[23]);
                modifiedField.DataType = "DateTime";
                modifiedField.ValueChanged = new Action<FilterCriterion>(OnColumnChanged);
                modifiedField.Rules = QueryParser.rangeOperators;
            }
            
            return modifiedField;
        }
    }
    /// <summary>
    /// true if this instance is ready to save - all records pass validation.
    /// </summary>
    public bool IsDirty
    {
        get
        {
            return true;
        }
    }
    public FilterCriterion[] Columns
    {
        get
        {
            if (columnArray == null)
            {
                // The order of this array is also the order in which UpdateFilterExpression joins
                // the column filters.
                columnArray = new FilterCriterion[] {TitleColumn, FileNameColumn, SizeColumn, ExtColumn, CreatedColumn, ModifiedColumn};
            }
            
            return columnArray;
        }
    }
    public Action StateChanged
    {
        get
        {
            return stateChanged;
        }

        set
        {
            stateChanged = value;
        }

    }
    private void UpdateFilterExpression()
    {
        // This joins the expressions of every active, non-empty column with " && ", in the same
        // fixed order as Columns. If no column contributes, the filter is cleared instead of
        // parsed.
        string expression = "";
        if (TitleColumn.IsActive && !titleField.IsEmpty)
        {
            expression = expression + titleField.FilterExpression + " && ";
        }
        
        if (FileNameColumn.IsActive && !fileNameField.IsEmpty)
        {
            expression = expression + fileNameField.FilterExpression + " && ";
        }
        
        if (SizeColumn.IsActive && !sizeField.IsEmpty)
        {
            expression = expression + sizeField.FilterExpression + " && ";
        }
        
        if (ExtColumn.IsActive && !extField.IsEmpty)
        {
            expression = expression + extField.FilterExpression + " && ";
        }
        
        if (CreatedColumn.IsActive && !createdField.IsEmpty)
        {
            expression = expression + createdField.FilterExpression + " && ";
        }
        
        if (ModifiedColumn.IsActive && !modifiedField.IsEmpty)
        {
            expression = expression + modifiedField.FilterExpression + " && ";
        }
        
        if (!string.IsNullOrWhiteSpace(expression))
        {
            // This drops the trailing " && " left by the last active column, and any other
            // trailing spaces or ampersands. For example, "A && B && " becomes "A && B".
            expression = expression.TrimEnd(" &".ToCharArray());
            var root = new VideoFilter();
            FilterExpression current = root;
            var tokens = new List<QueryToken>();
            List<QueryToken> parsed = null;
            QueryToken previous = new RootToken();
            int position = 0;
            int consumed = 0;
            QueryParser.SkipWhitespace(0, expression, null, true, ref consumed);
            position += consumed;
            // Strict mode is set on the static QueryToken before any parsing, so it affects every
            // parse that follows, not just this one.
            QueryToken.Mode = QueryToken.ParseMode.Strict;
            int errorPosition;
            bool failed = false;
            // Each pass parses one or more tokens starting at the current position, then resumes
            // just after the last token returned (its offset plus the characters it consumed). The
            // loop ends at the end of the text, on the first parse failure, or when no successor
            // expression is left.
            while (position < expression.Length && !failed && current != null)
            {
                if (current.ParseToken(position, expression, previous, out consumed, out parsed, out errorPosition))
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
            
            // The new filter is installed only if parsing finished back at the root and the root
            // is active. The previous filter is removed from the query first so that the two are
            // never applied together.
            if (root != null && current == root && root.IsActive)
            {
                if (Filter != null)
                {
                    Resolver.RemoveFilter(Filter);
                }
                
                Filter = root;
            }
            
        }
        else 
        {
            Filter = null;
        }
        
        // Listeners are notified whether the filter was replaced, cleared or left as it was after
        // a failed parse.
        if (StateChanged != null)
        {
            StateChanged();
        }
        
    }
    public void ClearFilters()
    {
        // Notifications are suppressed while all six columns are reset, so that each assignment
        // does not rebuild the filter on its own. One StateChanged call is raised at the end
        // instead.
        FilterCriterion.SuppressNotifications = true;
        // The property is read first because it creates the field on first use. The lines below
        // then use the backing field directly.
        TitleColumn.FilterValue = "";
        titleField.SelectedRule = null;
        titleField.IsActive = true;
        titleField.IsEmpty = true;
        FileNameColumn.FilterValue = "";
        fileNameField.SelectedRule = null;
        fileNameField.IsActive = true;
        fileNameField.IsEmpty = true;
        SizeColumn.FilterValue = "";
        sizeField.SelectedRule = null;
        sizeField.IsActive = true;
        sizeField.IsEmpty = true;
        ExtColumn.FilterValue = "";
        extField.SelectedRule = null;
        extField.IsActive = true;
        extField.IsEmpty = true;
        CreatedColumn.FilterValue = "";
        createdField.SelectedRule = null;
        createdField.IsActive = true;
        createdField.IsEmpty = true;
        ModifiedColumn.FilterValue = "";
        modifiedField.SelectedRule = null;
        modifiedField.IsActive = true;
        modifiedField.IsEmpty = true;
        FilterCriterion.SuppressNotifications = false;
        // The filter is cleared directly here and is not passed through UpdateFilterExpression.
        Filter = null;
        if (StateChanged != null)
        {
            StateChanged();
        }
        
    }
    /// <summary>
    /// A column with no rule, or with a rule that is not a range, is active when its value is blank
    /// or parses as a whole. A range rule needs exactly two comma-separated values, and each must
    /// parse. For example, "10,20" passes, while "10" and "10,20,30" fail. A blank value is always
    /// active. An inactive column shows the error word in Display, and an active one clears
    /// Display.
    /// </summary>
    private static void ValidateColumn(FilterCriterion column, Func<string, bool> canParse)
    {
        if (column.SelectedRule == null || !column.SelectedRule.__849864887.Contains("range"))
        {
            column.IsActive = string.IsNullOrWhiteSpace(column.FilterValue) || canParse(column.FilterValue);
        }
        else if (!string.IsNullOrWhiteSpace(column.FilterValue))
        {
            string[] parts = column.FilterValue.Split(new char[] {','});
            if (parts.Length != 2)
            {
                column.IsActive = false;
            }
            else 
            {
                bool invalid = false;
                // The check stops at the first part that fails, so invalid keeps the result of
                // that part.
                foreach (string part in parts)
                {
                    invalid = !canParse(part);
                    if (invalid)
                    {
                        break;
                    }
                    
                }
                
                column.IsActive = !invalid;
            }
            
        }
        else 
        {
            column.IsActive = true;
        }
        
        column.Display = column.IsActive ? null : FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord;
    }
    private static bool CanParseLong(string value)
    {
        long result;
        return long.TryParse(value, out result);
    }
    private static bool CanParseDate(string value)
    {
        DateTime result;
        return DateTime.TryParse(value, out result);
    }
    /// <summary>
    /// Numeric and date columns are validated before the expression is rebuilt. Invalid input that
    /// is not empty leaves the previous filter in force. Text columns rebuild without validation.
    /// </summary>
    private void OnColumnChanged(FilterCriterion column)
    {
        if (column == titleField)
        {
            UpdateFilterExpression();
        }
        else if (column == fileNameField)
        {
            UpdateFilterExpression();
        }
        else if (column == sizeField)
        {
            ValidateColumn(sizeField, CanParseLong);
            if (column.IsActive || column.IsEmpty)
            {
                UpdateFilterExpression();
            }
            
        }
        else if (column == extField)
        {
            UpdateFilterExpression();
        }
        else if (column == createdField)
        {
            ValidateColumn(createdField, CanParseDate);
            if (column.IsActive || column.IsEmpty)
            {
                UpdateFilterExpression();
            }
            
        }
        else if (column == modifiedField)
        {
            ValidateColumn(modifiedField, CanParseDate);
            if (column.IsActive || column.IsEmpty)
            {
                UpdateFilterExpression();
            }
            
        }
        
    }
    public void OnLoaded()
    {
    }
    public void OnUnloaded()
    {
    }
    public System.Collections.Generic.IEnumerable<CertificateEntry> Source4
    {
        get
        {
            return this.sourceItems;
        }

        set
        {
            this.sourceItems = value;
        }

    }
    public System.Collections.Generic.IEnumerable<FileEntry10> Extras
    {
        get
        {
            return this.sourceExtras;
        }

        set
        {
            this.sourceExtras = value;
        }

    }
    /// <summary>
    /// Submits all new records and deletes the records that await deletion.
    /// </summary>
    public void CommitChanges(bool processDeletes)
    {
        // Nothing is committed when the view is initialized but the query cannot be modified.
        if ((FileSystemSyncView.IsInitialized && !Resolver.CanModify))
        {
            return ;
        }
        
        foreach (FileSystemItem group in groups)
        {
            if ((group.SecondaryView == null || group.SecondaryView.Count == 0))
            {
                continue;
            }
            
            // Each item is queued for insertion only once. Its flag is set right after it is
            // queued, so a second commit does not insert it again.
            foreach (ChangeItem item in group.SecondaryView)
            {
                item._2118510386();
                if (!item.__1267499714)
                {
                    Resolver.InsertOnSubmit((item._960416491 as CertificateEntry));
                    item.__1267499714 = true;
                    item._1657455573 = ContentMode.Compact;
                }
                
            }
            
        }
        
        // Pending adds are dropped here, whether or not they were inserted, and are not queued for
        // insertion.
        pendingAdds = null;
        if ((pendingRemovals != null))
        {
            foreach (ChangeItem removed in pendingRemovals)
            {
                // Only removals whose flag is set are queued for deletion. Unflagged ones are
                // simply forgotten when the list is cleared.
                if (removed.__1267499714)
                {
                    Resolver.DeleteOnSubmit7((removed._960416491 as CertificateEntry));
                }
                
            }
            
            pendingRemovals = null;
        }
        
        // The static ChangeItem flag is reset last, after all inserts and deletes have been
        // queued. It is shared by every instance.
        FileSystemSyncView.ChangesSaved = true;
        ChangeItem.__917398025 = false;
    }
    public void ClearPendingAdds()
    {
        if ((pendingAdds != null))
        {
            pendingAdds.Clear();
        }
        
    }
    /// <summary>
    /// The items are snapshot with ToArray before removal so that the collection is not modified
    /// while it is being enumerated. Each removed item is marked before it leaves its page.
    /// </summary>
    public void PurgeRemoved()
    {
        if ((pendingAdds != null))
        {
            pendingAdds.Clear();
        }
        
        foreach (FileSystemItem group in groups)
        {
            var purged = Enumerable.ToArray<ChangeItem>(Enumerable.Where<ChangeItem>(group.Items, (d) => !d._1103362735 && d.__1267499714));
            foreach (ChangeItem item in purged)
            {
                item._1103362735 = true;
                group.Items.Remove(item);
            }
            
        }
        
    }
    public void DiscardChanges(bool processDeletes)
    {
        // The same guard as CommitChanges applies here: nothing is discarded when the query cannot
        // be modified.
        if ((FileSystemSyncView.IsInitialized && !Resolver.CanModify))
        {
            return ;
        }
        
        if ((pendingRemovals != null))
        {
            // Marked removals are unmarked and the list is dropped, so the records stay in place.
            foreach (ChangeItem removed in pendingRemovals)
            {
                removed._52993035 = false;
            }
            
            pendingRemovals = null;
        }
        
        if ((pendingAdds != null))
        {
            // Only unflagged items are removed. Items that were already submitted stay. The
            // snapshot avoids changing the collection while it is being enumerated.
            var unsaved = Enumerable.ToArray<ChangeItem>(Enumerable.Where<ChangeItem>(pendingAdds, (d) => !d.__1267499714));
            foreach (ChangeItem item in unsaved)
            {
                pendingAdds.Remove(item);
            }
            
        }
        
        foreach (FileSystemItem group in groups)
        {
            if ((group.SecondaryView == null || group.SecondaryView.Count == 0))
            {
                continue;
            }
            
            var unsaved = Enumerable.ToArray<ChangeItem>(Enumerable.Where<ChangeItem>(group.SecondaryView, (d) => !d.__1267499714));
            foreach (ChangeItem item in unsaved)
            {
                group.SecondaryView.Remove(item);
            }
            
        }
        
        ChangeItem.__917398025 = false;
    }
    /// <summary>
    /// Any group with a non-empty secondary view counts as a change, even if every item in it is
    /// already submitted.
    /// </summary>
    public bool HasChanges
    {
        get
        {
            if ((this.pendingAdds != null && this.pendingAdds.Count > 0))
            {
                return true;
            }
            
            foreach (FileSystemItem group in groups)
            {
                if ((group.SecondaryView == null || group.SecondaryView.Count == 0))
                {
                    continue;
                }
                
                return true;
            }
            
            return false;
        }
    }
    public ChangeItem[] GetAllItems()
    {
        var items = new List<ChangeItem>();
        foreach (FileSystemItem group in groups)
        {
            if ((group.SecondaryView == null))
            {
                continue;
            }
            
            foreach (ChangeItem item in group.SecondaryView)
            {
                // Items that are also pending adds are skipped here and appended once below. This
                // keeps each of them in the result exactly once, after the group items.
                if ((this.pendingAdds == null || !this.pendingAdds.Contains(item)))
                {
                    items.Add(item);
                }
                
            }
            
        }
        
        if ((pendingAdds != null))
        {
            foreach (ChangeItem added in pendingAdds)
            {
                items.Add(added);
            }
            
        }
        
        return items.ToArray();
    }
    /// <summary>
    /// With no active page, unflagged items go to pendingAdds and are skipped when an item with a
    /// matching key is already present. Flagged items are recorded in entriesByKey, and an existing
    /// entry with the same key takes the new record. With an active page, its Items play the role
    /// of pendingAdds, and newly keyed flagged items are also shown on the page.
    /// </summary>
    public void AddItems(ChangeItem[] items)
    {
        ChangeItem existing;
        if ((this.ActivePage == null))
        {
            Func<ChangeItem, bool> matches = null;
            var filter = new FirstItemFilter();
            foreach (ChangeItem item in items)
            {
                filter.ExpectedItem = item;
                if ((this.pendingAdds == null))
                {
                    this.pendingAdds = new ObservableCollection<ChangeItem>();
                }
                
                if ((!filter.ExpectedItem._1103362735))
                {
                    if (matches == null)
                    {
                        matches = new Func<ChangeItem, bool>(filter.MatchesItemKey);
                    }
                    
                    // The match delegate is created once and reused. The filter's ExpectedItem
                    // changes on each pass, so the delegate always compares against the current
                    // item.
                    if ((Enumerable.Count<ChangeItem>(Enumerable.Where<ChangeItem>(this.pendingAdds, matches)) == 0))
                    {
                        filter.ExpectedItem.__175856770 = this.Resolver;
                        this.pendingAdds.Add(filter.ExpectedItem);
                    }
                    
                }
                else 
                {
                    if (!entriesByKey.TryGetValue(filter.ExpectedItem.__390303800.ToString(), out existing))
                    {
                        entriesByKey.Add(filter.ExpectedItem.__390303800.ToString(), filter.ExpectedItem);
                    }
                    else 
                    {
                        existing._960416491 = filter.ExpectedItem._960416491;
                    }
                    
                }
                
            }
            
        }
        else 
        {
            Func<ChangeItem, bool> matches = null;
            var filter = new ItemKeyFilterB();
            foreach (ChangeItem item in items)
            {
                filter.ExpectedItem = item;
                if ((this.ActivePage.Items == null))
                {
                    this.ActivePage.Items = new ObservableCollection<ChangeItem>();
                }
                
                if ((!filter.ExpectedItem._1103362735))
                {
                    if (matches == null)
                    {
                        matches = new Func<ChangeItem, bool>(filter.MatchesItemKey);
                    }
                    
                    if ((Enumerable.Count<ChangeItem>(Enumerable.Where<ChangeItem>(this.ActivePage.Items, matches)) == 0))
                    {
                        filter.ExpectedItem.__175856770 = this.Resolver;
                        this.ActivePage.Items.Add(filter.ExpectedItem);
                    }
                    
                }
                else 
                {
                    if (!entriesByKey.TryGetValue(filter.ExpectedItem.__390303800.ToString(), out existing))
                    {
                        entriesByKey.Add(filter.ExpectedItem.__390303800.ToString(), filter.ExpectedItem);
                        this.ActivePage.Items.Add(filter.ExpectedItem);
                    }
                    else 
                    {
                        existing._960416491 = filter.ExpectedItem._960416491;
                    }
                    
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Each item is inserted or replaced in entriesByKey under its key string, so the latest item
    /// wins. Only items whose record is Added, Modified or Deleted are forwarded to listeners.
    /// </summary>
    public void RegisterItems(ChangeItem[] items)
    {
        foreach (ChangeItem item in items)
        {
            CertificateRecord record = item._960416491;
            if (entriesByKey.ContainsKey(record.__390303800.ToString()))
            {
                entriesByKey[record.__390303800.ToString()] = item;
            }
            else 
            {
                entriesByKey.Add(record.__390303800.ToString(), item);
            }
            
            item.__175856770 = Resolver;
            bool isAdded = (item._960416491._1309817139 == ChangeKind.Added);
            bool isModified = (item._960416491._1309817139 == ChangeKind.Modified);
            bool isDeleted = (item._960416491._1309817139 == ChangeKind.Deleted);
            if (((isAdded || isModified) || isDeleted))
            {
                foreach (WeakReference reference in this.Listeners)
                {
                    // Listeners that have been collected are skipped. The list is not pruned here.
                    if ((!reference.IsAlive || reference.Target == null))
                    {
                        continue;
                    }
                    
                    var host = (reference.Target as PageHost);
                    if (((host != null) && host.__1753194499))
                    {
                        // Adds and modifications go to the host's child only when that child's
                        // flag is set. Deletions go to the host itself.
                        if ((isAdded || isModified))
                        {
                            if ((host._188929966 != null && host._188929966.__1753194499))
                            {
                                host._188929966._738477377(item, isAdded, isModified);
                            }
                            
                        }
                        else 
                        {
                            host._1890302938(item);
                        }
                        
                    }
                    
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// true if there are any records awaiting deletion.
    /// </summary>
    public bool HasPendingRemovals
    {
        get
        {
            return (pendingRemovals != null && pendingRemovals.Count > 0);
        }
    }
    /// <summary>
    /// mark the passed record as awaiting deletion, and add to the pending removals.
    /// </summary>
    public void MarkForRemoval(ChangeItem Item)
    {
        // Only flagged items are marked. Every item is still appended to the list, and adding the
        // same item twice keeps both entries.
        if (Item.__1267499714)
        {
            Item._52993035 = true;
        }
        
        if (pendingRemovals == null)
        {
            pendingRemovals = new ObservableCollection<ChangeItem>();
        }
        
        pendingRemovals.Add(Item);
    }

    FileNode IPagedDocument.CurrentItem
    {
        get
        {
            return RootNode;
        }

        set
        {
            RootNode = value;
        }

    }
    void IPagedDocument.Flush()
    {
        ClearFilters();
    }
#if false // Repeated member: FileStreamViewModel.Paging.cs holds the same implementation.
    FilterExpression IPagedDocument.Mode
    {
        get
        {
            return Filter;
        }

        set
        {
            Filter = value;
        }

    }
#endif
    bool IPagedDocument.CanUndo
    {
        get
        {
            return HasNext;
        }
    }
    List<WeakReference> IPagedDocument.Observers
    {
        get
        {
            return Listeners;
        }

        set
        {
            Listeners = value;
        }

    }
    FilterCriterion[] IPagedDocument.Slots
    {
        get
        {
            return Columns;
        }
    }
    bool IPagedDocument.CanRedo
    {
        get
        {
            return HasPrevious;
        }
    }
#if false // Repeated member: FileStreamViewModel.Paging.cs holds the same implementation.
    int IPagedDocument.CurrentPageIndex
    {
        get
        {
            return ItemsPerPage;
        }

        set
        {
            ItemsPerPage = value;
        }

    }
#endif
    Action IPagedDocument.Changed
    {
        get
        {
            return StateChanged;
        }

        set
        {
            StateChanged = value;
        }

    }
    int IPagedDocument.ItemCount
    {
        get
        {
            return ActiveCount;
        }
    }
}
}
