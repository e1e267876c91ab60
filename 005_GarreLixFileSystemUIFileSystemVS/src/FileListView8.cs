/*
 * Holds the state behind a paged, filterable file list: paging counters, page collections, a list
 * of column nodes and eight filter criteria that are created on first use. BuildColumns fills
 * columnDefs, and SortedItems calls it on demand. Each criterion getter takes a node from
 * columnDefs by position, so the column list must exist before any criterion, Slots, ApplyFilter
 * or Flush is first used. ApplyFilter joins the active, non-empty criteria with " && ", parses the
 * result through an ExpressionBuilder and, if parsing succeeds, stores the builder in Mode. Flush
 * resets every criterion and clears Mode. Both then raise Changed. FlatRows turns the selected
 * row's PathNodes into a flat list of display nodes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView8 : DependencyObject, IPagedDocument {
        /// <summary>
        /// Reads and writes minItemsPerPage, which starts at 10.
        /// </summary>
        public int CurrentPageIndex {
            get {
                return minItemsPerPage;
            }
            set {
                minItemsPerPage = value;
            }
        }
        private int minItemsPerPage = 10;
        /// <summary>
        /// Reads and writes maxPages, which starts at 3. CanRedo also uses maxPages as a page-count
        /// threshold.
        /// </summary>
        public int CurrentPageIndex5 {
            get {
                return maxPages;
            }
            set {
                maxPages = value;
            }
        }
        private int maxPages = 3;
        /// <summary>
        /// Reads and writes pageLimit, which starts at 3.
        /// </summary>
        public int MinPages {
            get {
                return pageLimit;
            }
            set {
                pageLimit = value;
            }
        }
        private int pageLimit = 3;
        public string Caption {
            get {
                return (string)GetValue(CaptionProperty);
            }
            set {
                SetValue(CaptionProperty, value);
            }
        }
        public string Name {
            get {
                return (string)GetValue(NameProperty);
            }
            set {
                SetValue(NameProperty, value);
            }
        }
        /// <summary>
        /// GetValue on a DependencyObject must run on its dispatcher thread, so reads from other
        /// threads are sent there through Dispatcher.Invoke. The setter does not do this, so it
        /// must be called on the owning thread.
        /// </summary>
        public string Description {
            get {
                DispatcherOperationCallback d = delegate (object v) {
                    return (string)GetValue(__1601966735Property);
                };
                if (!Dispatcher.CheckAccess()) {
                    return (string)Dispatcher.Invoke(d, null);
                }
                return (string)d(null);
            }
            set {
                SetValue(__1601966735Property, value);
            }
        }
        /// <summary>
        /// Returns the one list instance. The setter ignores the value it is given, so callers
        /// change the returned list instead of replacing it.
        /// </summary>
        public List<WeakReference> Observers {
            get {
                return observerList;
            }
            set {
            } 
        }
        private List<WeakReference> observerList = new List<WeakReference>();
        private int totalCount = 0;
        /// <summary>
        /// Read-only count backed by totalCount, which starts at 0.
        /// </summary>
        public int ItemCount {
            get {
                return totalCount;
            } 
        }
        private int maxPages2 = 0;
        /// <summary>
        /// Reads are sent to the dispatcher thread in the same way as Description.
        /// </summary>
        public int PageCount {
            get {
                DispatcherOperationCallback d = delegate (object v) {
                    return (int)GetValue(PageCountProperty);
                };
                if (!Dispatcher.CheckAccess()) {
                    return (int)Dispatcher.Invoke(d, null);
                }
                return (int)d(null);
            }
            set {
                // The dependency property is written only when the value changes, so assigning the
                // same value raises no property change. maxPages2 is updated on every assignment.
                if (PageCount != value)
                    SetValue(PageCountProperty, value);
                maxPages2 = value;
            }
        }
        /// <summary>
        /// The setter discards its value, so this reflects only the dependency property's current
        /// value.
        /// </summary>
        public bool IsDescending {
            get {
                return (bool)GetValue(__711777139Property);
            }
            set {
            }
        }
        /// <summary>
        /// Backed by pages, which the constructor sets to an empty collection.
        /// </summary>
        public ObservableCollection<DocumentPage> PageList {
            get {
                return pages;
            }
            set {
                pages = value;
            }
        }
        private ObservableCollection<DocumentPage> pages = null;
        /// <summary>
        /// Backed by itemList, which stays null until it is assigned. CanRedo and CanUndo check it
        /// for null.
        /// </summary>
        public ObservableCollection<DocumentPage> DisplayPages {
            get {
                return itemList;
            }
            set {
                itemList = value;
            }
        }
        private ObservableCollection<DocumentPage> itemList = null;
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the first test is false when there are no
        /// pages, or when fetching is complete and fewer than maxPages pages exist. Otherwise the
        /// result is true only if the first displayed page's Index is above 0, which means pages
        /// exist before the displayed window. Example: with 5 pages, maxPages 3 and fetching
        /// complete, a first displayed Index of 2 gives true.
        /// </summary>
        public bool CanRedo {
            get {
                if (pages == null || pages.Count == 0 || isFetchComplete && pages.Count < maxPages)
                    return false;
                return itemList != null && itemList.Count != 0 && itemList[0].Index > 0;
            }
        }
        /// <summary>
        /// True while pages and itemList exist and either fetching is still going on or the last
        /// displayed page is not the final page. Example: with 5 pages and a last displayed Index
        /// of 3, 3 differs from 4, so the result is true. If fetching is not complete, an empty
        /// itemList also gives true.
        /// </summary>
        public bool CanUndo {
            get {
                return pages != null && pages.Count != 0
                    && itemList != null && (!isFetchComplete
                        || (itemList.Count != 0 && itemList[itemList.Count - 1].Index != pages.Count - 1));
            }
        }
        /// <summary>
        /// Filled only by BuildColumns. The criterion getters read it by position, so the order it
        /// is built in matters.
        /// </summary>
        private List<FileNode> columnDefs = null;
        /// <summary>
        /// Builds the columns on first use. OrderByDescending is deferred and stable, so nodes with
        /// equal Priority keep the order in which they were built.
        /// </summary>
        public IOrderedEnumerable<FileNode> SortedItems {
            get {
                if (columnDefs == null)
                    BuildColumns();
                return columnDefs.OrderByDescending((FileNode d) => d.Priority);
            }
        }
        public FileNode CurrentItem {
            get {
                return selectedRow;
            }
            set {
                selectedRow = value;
            }
        }
        private FileNode selectedRow = null;
        /// <summary>
        /// Builds display nodes from the selected row's path. d collects the output. e holds group
        /// nodes added since the last committed entry, which a later GroupMarker takes back out. f
        /// is the group node being built up. o is the dotted prefix of the group texts seen so far.
        /// </summary>
        public FileNode[] FlatRows {
            get {
                if (selectedRow == null)
                    return new FileNode[0];
                List<FileNode> d = new List<FileNode>();
                List<FileNode> e = new List<FileNode>();
                FileNode f = null;
                string o = "";
                foreach (FileNode p in selectedRow.PathNodes) {
                    // A GroupMarker removes the uncommitted group nodes, starts a new group node
                    // with empty text and resets the prefix.
                    if (p.Item is GroupMarker)
                    {
                        f = new FileNode();
                        f.Text = "";
                        foreach (FileNode s in e)
                            d.Remove(s);
                        e.Clear();
                        d.Add(f);
                        o = "";
                        continue;
                    }
                    // A plain entry outside any group becomes its own node. Its text is prefixed
                    // with the query path when isLastPageFull is false, and with the group prefix
                    // o when it is true. It also ends the current group.
                    if (!p.IsGroup && (p.Parent == null || !p.Parent.IsGroup))
                    {
                        FileNode t = new FileNode();
                        if (!isLastPageFull)
                            t.Text = p.Query.Path + p.Text;
                        else t.Text = o + p.Text;
                        t.Value = p.Value;
                        d.Add(t);
                        f = null;
                        e.Clear();
                        continue;
                    }
                    // Group entries are merged into one node: the first creates it, a child of a
                    // GroupMarker replaces its text, and later ones append ".name". For example,
                    // entries a, b, c give "a.b.c".
                    if (f == null)
                    {
                        f = new FileNode();
                        f.Text = p.Text;
                        d.Add(f);
                        e.Add(f);
                    }
                    else if (p.Item.Parent is GroupMarker)
                        f.Text = p.Text;
                    else f.Text = f.Text + "." + p.Text;
                    f.Value = p.Value;
                    // A non-group entry commits the merged node by clearing e, so a later
                    // GroupMarker will not remove it. A group entry instead extends the prefix o.
                    if (!p.IsGroup)
                        e.Clear();
                    else o = o + p.Text + ".";
                }
                // Rewrites each dotted text from the right using MemberAccessFmt. For "a.b.c", ar
                // starts as "c", then becomes Format(fmt, "b", "c"), then Format(fmt, "a", that
                // result). Text without dots is left as it is. Only the final node gets IsLast.
                for (int v = 0; v < d.Count; v++) {
                    FileNode p = d[v];
                    string[] x = p.Text.Split('.');
                    if (x.Length > 0)
                    {
                        string ar = x[x.Length - 1];
                        for (int cb = 0; cb < x.Length - 1; cb++) {
                            ar = string.Format(StringResources.MemberAccessFmt, x[(x.Length - 2) - cb], ar);
                        }
                        p.Text = ar;
                    }
                    if (v == d.Count - 1)
                        p.IsLast = true;
                }
                return d.ToArray();
            }
        }
        /// <summary>
        /// Returns 0 when no row is selected.
        /// </summary>
        public int CurrentIndex {
            get {
                if (selectedRow == null)
                    return 0;
                return selectedRow.Index;
            }
        }
        /// <summary>
        /// Uses the selected row's query, or the query of the highest-Priority column when no row
        /// is selected. SortedItems builds the columns if needed. The query must be a
        /// FileQueryBase&lt;FileRecord13&gt;, because the result of the as cast is used directly.
        /// Each read sets Source again, to FileEntries when it is set or otherwise to the data
        /// context's items.
        /// </summary>
        public FileQueryBase<FileRecord13> DataSource {
            get {
                FileQueryBase<FileRecord13> e = selectedRow != null ? selectedRow.Query as FileQueryBase<FileRecord13> : SortedItems.First().Query as FileQueryBase<FileRecord13>;
                if (FileEntries != null)
                    e.Source = FileEntries;
                else {
                    // Keeps only the items that are FileRecord13 and casts them. The query is
                    // deferred, so it is run again each time Source is enumerated.
                    e.Source = FileSystemVShellDataContext.Instance.Items.Where((Data.FileSystemVShellDB.FileSystemItem d) => d is FileRecord13).Select((Data.FileSystemVShellDB.FileSystemItem d) => d as FileRecord13);
                }
                return e;
            }
        }
        public FontHandler Format = null;
        private FilterCriterion addDateField = null;
        /// <summary>
        /// Created on first read and cached, and bound to columnDefs[1]. DateTime criteria use
        /// rangeOperators and text criteria use textOperators. Each criterion reports value changes
        /// to OnFilterChanged.
        /// </summary>
        public FilterCriterion AddDateField {
            get {
                if (addDateField == null) {
                    addDateField = new FilterCriterion(this, "AddDate", QueryParser.GetResourceString("__1976995655", "AddDate"), columnDefs[1]);
                    addDateField.DataType = "DateTime";
                    addDateField.ValueChanged = OnFilterChanged;
                    addDateField.Rules = QueryParser.rangeOperators;
                }
                return addDateField;
            }
        }
        private FilterCriterion contentUrlField = null;
        public FilterCriterion ContentUrlField {
            get {
                if (contentUrlField == null) {
                    contentUrlField = new FilterCriterion(this, "ContentUrl", QueryParser.GetResourceString("_922657072", "ContentUrl"), columnDefs[3]);
                    contentUrlField.DataType = "String";
                    contentUrlField.ValueChanged = OnFilterChanged;
                    contentUrlField.Rules = QueryParser.textOperators;
                }
                return contentUrlField;
            }
        }
        private FilterCriterion linkTitleField = null;
        public FilterCriterion LinkTitleField {
            get {
                if (linkTitleField == null) {
                    linkTitleField = new FilterCriterion(this, "LinkTitle", QueryParser.GetResourceString("_739430690", "LinkTitle"), columnDefs[5]);
                    linkTitleField.DataType = "String";
                    linkTitleField.ValueChanged = OnFilterChanged;
                    linkTitleField.Rules = QueryParser.textOperators;
                }
                return linkTitleField;
            }
        }
        private FilterCriterion nameOfFileField = null;
        public FilterCriterion NameOfFileField {
            get {
                if (nameOfFileField == null) {
                    // columnDefs[6] is the node built with number 7, because BuildColumns skips
                    // number 6. From index 6 onward, position and number differ by one.
                    nameOfFileField = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), columnDefs[6]);
                    nameOfFileField.DataType = "String";
                    nameOfFileField.ValueChanged = OnFilterChanged;
                    nameOfFileField.Rules = QueryParser.textOperators;
                }
                return nameOfFileField;
            }
        }
        private FilterCriterion amountFilter = null;
        public FilterCriterion FileSizeField {
            get {
                if (amountFilter == null) {
                    amountFilter = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), columnDefs[7]);
                    amountFilter.DataType = "Numeric";
                    amountFilter.ValueChanged = OnFilterChanged;
                    amountFilter.Rules = QueryParser.rangeOperators;
                }
                return amountFilter;
            }
        }
        private FilterCriterion fileExtField = null;
        public FilterCriterion FileExtField {
            get {
                if (fileExtField == null) {
                    fileExtField = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), columnDefs[8]);
                    fileExtField.DataType = "String";
                    fileExtField.ValueChanged = OnFilterChanged;
                    fileExtField.Rules = QueryParser.textOperators;
                }
                return fileExtField;
            }
        }
        private FilterCriterion createTimeField = null;
        public FilterCriterion CreateTimeField {
            get {
                if (createTimeField == null) {
                    // columnDefs[11] is the node built with number 12, the DateSortQuery column.
                    createTimeField = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), columnDefs[11]);
                    createTimeField.DataType = "DateTime";
                    createTimeField.ValueChanged = OnFilterChanged;
                    createTimeField.Rules = QueryParser.rangeOperators;
                }
                return createTimeField;
            }
        }
        private FilterCriterion lastWriteField = null;
        public FilterCriterion LastWriteField {
            get {
                if (lastWriteField == null) {
                    // columnDefs[20] is the node built with number 21, the FileIdParentQuery
                    // column.
                    lastWriteField = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), columnDefs[20]);
                    lastWriteField.DataType = "DateTime";
                    lastWriteField.ValueChanged = OnFilterChanged;
                    lastWriteField.Rules = QueryParser.rangeOperators;
                }
                return lastWriteField;
            }
        }
        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsDirty {
            get {
                return true;
            }
        }
        private FilterCriterion[] fieldArray = null;
        /// <summary>
        /// The array is built once, in a fixed order. The first read creates all eight criteria, so
        /// the columns must already be built.
        /// </summary>
        public FilterCriterion[] Slots {
            get {
                if (fieldArray == null)
                    fieldArray = new FilterCriterion[] {
                     AddDateField,
                     ContentUrlField,
                     LinkTitleField,
                     NameOfFileField,
                     FileSizeField,
                     FileExtField,
                     CreateTimeField,
                     LastWriteField    
                    };
                return fieldArray;
            }
        }
        private static string defaultCaption;
        /// <summary>
        /// Columns are not built here, so BuildColumns or SortedItems must run before any criterion
        /// getter. DocumentPage.Reset is a static call made each time an instance is created.
        /// </summary>
        public FileListView8() {
            Caption = "FileSys";
            Name = "FileWebUrlIE " + StringResources.Table;
            Description = "FileWebUrlIE";
            DocumentPage.Reset();
            pages = new ObservableCollection<DocumentPage>();
        }
        private IEnumerable<IFileQuerySource> columnSources = null;
        private IEnumerable<FileRecord13> fileSource = null;
        private ObservableCollection<FolderListingItem> filterPages = null;
        private ObservableCollection<FolderListingItem> filterPagesBackup = null;
        public FilterExpression rootFilter = null;
        /// <summary>
        /// Chooses the text prefix that FlatRows uses for entries outside a group.
        /// </summary>
        private bool isLastPageFull = false;
        private DocumentPage currentPage = null;
        /// <summary>
        /// Each call replaces columnDefs with a new list. Criteria created earlier keep the nodes
        /// from the old list, because they are cached. d holds only the first, empty column node,
        /// and the array column and flat-rows column receive it.
        /// </summary>
        public void BuildColumns(bool includeFlatRows = false) {
            columnDefs = new List<FileNode>();
            List<FileNode> d = new List<FileNode>();
            FileNode e = new FileNode(new EmptyColumnQuery<FileRecord13>(new string[0]), new EmptyColumnOptions<FileRecord13>(false, false, false), 0);
            columnDefs.Add(e);
            d.Add(e);
            e = new FileNode(new DateKeyQuery<FileRecord13>(new string[] { "FileID" }), new FileIdSortableOptions<FileRecord13>(true, true, true), 1);
            columnDefs.Add(e);
            e = new FileNode(new FileIdFilterQuery<FileRecord13>(new string[] { "FileID" }), new FileIdFilterOptions<FileRecord13>(true, false, false), 2);
            columnDefs.Add(e);
            e = new FileNode(new FileIdSearchQuery<FileRecord13>(new string[] { "FileID" }), new EditMenuNode<FileRecord13>(true, false, true), 3);
            columnDefs.Add(e);
            e = new FileNode(new FileIdGroupQuery<FileRecord13>(new string[] { "FileID" }), new FileIdGroupOptions<FileRecord13>(true, false, false), 4);
            columnDefs.Add(e);
            e = new FileNode(new FileIdLinkQuery<FileRecord13>(new string[] { "FileID" }), new FileIdLinkOptions<FileRecord13>(true, false, true), 5);
            columnDefs.Add(e);
            // Number 6 is skipped, so from here on each node's position in columnDefs is one less
            // than the number it is built with.
            e = new FileNode(new DateQuery<FileRecord13>(new string[] { "FileID" }), new ContextMenuNode<FileRecord13>(false, false, true), 7);
            columnDefs.Add(e);
            e = new FileNode(new FileIdExtQuery<FileRecord13>(new string[] { "FileID" }), new FileIdExtOptions<FileRecord13>(false, false, true), 8);
            columnDefs.Add(e);
            e = new FileNode(new FileIdDateQuery<FileRecord13>(new string[] { "FileID" }), new ExtensionMenuNode<FileRecord13>(true, false, true), 9);
            columnDefs.Add(e);
            e = new FileNode(new FileIdTitleQuery<FileRecord13>(new string[] { "FileID" }), new ButtonItem<FileRecord13>(true, true, false), 10, true);
            columnDefs.Add(e);
            e = new FileNode(new FileIdPathQuery<FileRecord13>(new string[] { "FileID" }), new FileIdPathOptions<FileRecord13>(true, false, false), 11);
            columnDefs.Add(e);
            e = new FileNode(new DateSortQuery<FileRecord13>(new string[] { "FileID" }), new FileIdCreateOptions<FileRecord13>(true, true, true), 12);
            columnDefs.Add(e);
            e = new FileNode(new BoolAscendingQuery<FileRecord13>(new string[] { "FileID" }), new FileIdWriteOptions<FileRecord13>(false, false, false), 13, true);
            columnDefs.Add(e);
            e = new FileNode(new FileIdHashQuery<FileRecord13>(new string[] { "FileID" }), new FileIdHashOptions<FileRecord13>(false, false, false), 14, true);
            columnDefs.Add(e);
            e = new FileNode(new FileIdOwnerQuery<FileRecord13>(new string[] { "FileID" }), new FileIdOwnerOptions<FileRecord13>(false, false, false), 15);
            columnDefs.Add(e);
            e = new FileNode(new FileIdVersionQuery<FileRecord13>(new string[] { "FileID" }), new FileIdVersionOptions<FileRecord13>(true, true, false), 16, true);
            columnDefs.Add(e);
            e = new FileNode(new DescriptorQueryTwo<FileRecord13>(new string[] { "FileID" }), new CompactItemSet<FileRecord13>(true, true, false), 17, true);
            columnDefs.Add(e);
            e = new FileNode(new DateSortedQuery<FileRecord13>(new string[] { "FileID" }), new FileIdTagOptions<FileRecord13>(true, true, false), 18);
            columnDefs.Add(e);
            e = new FileNode(new FileIdFolderQuery<FileRecord13>(new string[] { "FileID" }), new FileIdFolderOptions<FileRecord13>(true, true, false), 19);
            columnDefs.Add(e);
            e = new FileNode(new CreatedDateSort<FileRecord13>(new string[] { "FileID" }), new ContextItem<FileRecord13>(true, true, false), 20);
            columnDefs.Add(e);
            e = new FileNode(new FileIdParentQuery<FileRecord13>(new string[] { "FileID" }), new FileIdParentOptions<FileRecord13>(true, true, true), 21);
            columnDefs.Add(e);
            // Always appended, so without the flat-rows column the list has 22 entries, positions
            // 0 to 21.
            columnDefs.Add(new FileNode(new FileIdArrayQuery<FileRecord13>(d.ToArray()), new FileIdArrayOptions<FileRecord13>(false, false, false), 22));
            // Adds a 23rd entry at position 22 only when includeFlatRows is true.
            if (includeFlatRows)
                columnDefs.Add(new FileNode(new FlatRowsQuery(d.ToArray()), new FlatRowsOptions<FileRecord13>(), 23));
        }
        private Action changedHandler;
        /// <summary>
        /// Invoked at the end of ApplyFilter and Flush, when it is set.
        /// </summary>
        public Action Changed {
            get {
                return changedHandler;
            }
            set {
                changedHandler = value;
            }
        }
        /// <summary>
        /// False by default. CanRedo and CanUndo treat false as meaning more pages may still
        /// arrive.
        /// </summary>
        private bool isFetchComplete = false;
        private void ApplyFilter() {
            string d = "";
            // The getter is called first so that the criterion exists before its backing field is
            // read. Example: active criteria with expressions A and B give "A && B && " here.
            if (AddDateField.IsActive && !addDateField.IsEmpty)
                d += addDateField.FilterExpression + " && ";
            if (ContentUrlField.IsActive && !contentUrlField.IsEmpty)
                d += contentUrlField.FilterExpression + " && ";
            if (LinkTitleField.IsActive && !linkTitleField.IsEmpty)
                d += linkTitleField.FilterExpression + " && ";
            if (NameOfFileField.IsActive && !nameOfFileField.IsEmpty)
                d += nameOfFileField.FilterExpression + " && ";
            if (FileSizeField.IsActive && !amountFilter.IsEmpty)
                d += amountFilter.FilterExpression + " && ";
            if (FileExtField.IsActive && !fileExtField.IsEmpty)
                d += fileExtField.FilterExpression + " && ";
            if (CreateTimeField.IsActive && !createTimeField.IsEmpty)
                d += createTimeField.FilterExpression + " && ";
            if (LastWriteField.IsActive && !lastWriteField.IsEmpty)
                d += lastWriteField.FilterExpression + " && ";
            if (!string.IsNullOrWhiteSpace(d)) {
                // Strips the trailing " && ", turning "A && B && " into "A && B". Any trailing
                // spaces or ampersands in the last expression itself are stripped as well.
                d = d.TrimEnd(" &".ToCharArray());
                ExpressionBuilder e = new ExpressionBuilder();
                FilterExpression f = e;
                List<QueryToken> o = new List<QueryToken>();
                List<QueryToken> p = null;
                QueryToken s = new RootToken();
                int t = 0;
                int v = 0;
                // The parse position t starts past the offset that SkipWhitespace reports through
                // v.
                QueryParser.SkipWhitespace(0, d, null, true, ref v);
                t += v;
                // The mode is static, so Strict stays in force for every later parse until it is
                // changed again.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                int x;
                bool ar = false;
                // Parses one step at a time. On success, the tokens are kept, t moves to the last
                // token's Offset plus v, and parsing continues with the first token's Successor. A
                // failure stops the loop and drops the builder. The loop also stops when the input
                // is used up or the Successor is null.
                while (t < d.Length && !ar && f != null) {
                    if (f.ParseToken(t, d, s, out v, out p, out x))
                    {
                        o.AddRange(p);
                        t = p[p.Count - 1].Offset + v;
                        f = !ar ? p[0].Successor : null;
                    }
                    else {
                        ar = true;
                        e = null;
                    }
                }
                // The filter is taken only if parsing did not fail, the chain ended back at the
                // builder and the builder is active. Otherwise the previous Mode stays in place.
                // The old filter is removed from the current DataSource before it is replaced.
                if (e != null && f == e && e.IsActive)
                {
                    if (Mode != null)
                        DataSource.RemoveFilter(Mode);
                    Mode = e;
                }
            }
            else Mode = null;
            if (Changed != null)
                Changed();
        }
        public void Flush() {
            // The static SuppressNotifications flag is set before the resets and cleared after
            // them. Changed is then raised once at the end.
            FilterCriterion.SuppressNotifications = true;
            // Each block calls the getter first so that the criterion exists, then resets its
            // value and rule. IsActive is set to true and IsEmpty to true, so a later ApplyFilter
            // adds nothing until a value is entered.
            AddDateField.FilterValue = "";
            addDateField.SelectedRule = null;
            addDateField.IsActive = true;
            addDateField.IsEmpty = true;
            ContentUrlField.FilterValue = "";
            contentUrlField.SelectedRule = null;
            contentUrlField.IsActive = true;
            contentUrlField.IsEmpty = true;
            LinkTitleField.FilterValue = "";
            linkTitleField.SelectedRule = null;
            linkTitleField.IsActive = true;
            linkTitleField.IsEmpty = true;
            NameOfFileField.FilterValue = "";
            nameOfFileField.SelectedRule = null;
            nameOfFileField.IsActive = true;
            nameOfFileField.IsEmpty = true;
            FileSizeField.FilterValue = "";
            amountFilter.SelectedRule = null;
            amountFilter.IsActive = true;
            amountFilter.IsEmpty = true;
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
            // Clears the parsed filter directly, without calling RemoveFilter on the DataSource.
            Mode = null;
            if (Changed != null)
                Changed();
        }
    }
}
