/*
 * Backs a table view of FileEntry12 records as a WPF DependencyObject, keeping its title, table
 * name, page count and load flag in dependency properties, and its row and group collections in
 * plain fields. BuildNodes fills a fixed, index-addressed list of FileNode objects. The lazily
 * built filter columns and SourceTemplate read from that list, so BuildNodes has to run before any
 * column is first read. DisplayNodes flattens the children of the current root node into display
 * entries with composed names. CanRedo and CanUndo are computed from the current rows, groups and
 * paging settings.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    /// <summary>
    /// Type used to bind with a user control template from a database table record.
    /// </summary>
#pragma warning disable 1591
    public partial class FileSystemVShellView : System.Windows.DependencyObject, IPagedDocument {

        /// <summary>
        /// Storage for CurrentPageIndex, which reads and writes this field directly; it starts at
        /// 10.
        /// </summary>
        int pageSize = 10;
        public int CurrentPageIndex {
            get {
                return pageSize;
            }
            set {
                pageSize = value;
            }
        }

        /// <summary>
        /// Only consulted by CanRedo, and only while isPaged is true.
        /// </summary>
        int minimumRows = 3;
        public int MinimumRows {
            get {
                return minimumRows;
            }
            set {
                minimumRows = value;
            }
        }

        int visibleCount = 3;
        public int VisibleCount {
            get {
                return visibleCount;
            }
            set {
                visibleCount = value;
            }
        }

        /// <summary>
        /// The constructor replaces this with an empty collection, while groups stays null until
        /// Groups is assigned, so CanRedo and CanUndo are false right after construction.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<SortableListControl> rows = null;

        System.Collections.ObjectModel.ObservableCollection<SortableListControl> groups = null;

        /// <summary>
        /// These three delegates are bound to private handlers in the constructor.
        /// </summary>
        private GarreLix.FileSystem.Data.FileSystemVShellDB.ContextInsertHandler fileRepository;

        private GarreLix.FileSystem.Data.FileSystemVShellDB.ContextDeleteHandler auditLog;

        private GarreLix.FileSystem.Data.FileSystemVShellDB.ContextRefreshHandler cacheIndex;

        public string Prefix {
            get {
                return (string)GetValue(PrefixProperty);
            }
            set {
                SetValue(PrefixProperty, value);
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

        public string TableName {
            get {
                // Reads from another thread are marshalled through Dispatcher.Invoke so the
                // dependency property is read on its owning thread. The setter is not marshalled,
                // so writes must happen on the dispatcher thread.
                if (!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((value) => { return (string)GetValue(__1601966735Property); }), new object[] { null }); else return (string)GetValue(__1601966735Property);
            }
            set {
                SetValue(__1601966735Property, value);
            }
        }

        /// <summary>
        /// Evaluated left to right. When groups is null or holds no entry, the result is false
        /// before groups[0] is read.
        /// </summary>
        public bool CanRedo {
            get {
                // Example: with isPaged true, minimumRows 3 and 2 rows, the result is false even
                // when the first group has pages. With 4 rows, the first group's PageCount decides
                // it.
                return rows != null && rows.Count != 0 && !(isPaged && rows.Count < minimumRows) && groups != null && groups.Count != 0 && groups[0].PageCount > 0;
            }
        }

        public bool CanUndo {
            get {
                // When isPaged is false, any non-null groups collection passes, even an empty one.
                // When paging, the last group's PageCount must differ from rows.Count - 1. For
                // example, 5 rows and a last PageCount of 4 give false.
                return rows != null && rows.Count != 0 && groups != null && (!isPaged || (groups.Count != 0 && !(groups[groups.Count - 1].PageCount == rows.Count - 1)));
            }
        }

        System.Collections.Generic.List<System.WeakReference> weakReferences = new System.Collections.Generic.List<System.WeakReference>();

        /// <summary>
        /// Assignments are discarded, and reads always return the same list instance, so observers
        /// are added to or removed from that returned list.
        /// </summary>
        public System.Collections.Generic.List<System.WeakReference> Observers {
            get {
                return weakReferences;
            }
            set {
            }
        }

        int currentPage = 0;

        /// <summary>
        /// Returns the currentPage field, which starts at 0.
        /// </summary>
        public int ItemCount {
            get {
                return currentPage;
            }
        }

        int lastPageCount = 0;

        public int PageCount {
            get {
                if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(new System.Windows.Threading.DispatcherOperationCallback((value) => { return (int)GetValue(PageCountProperty); }), new object[] { null }); else return (int)GetValue(PageCountProperty);
            }
            set {
                // The getter may marshal to the dispatcher, and SetValue runs only when the value
                // differs. The lastPageCount assignment sits outside the if, so it happens on
                // every set.
                if (PageCount != value) SetValue(PageCountProperty, value); lastPageCount = value;
            }
        }

        public System.Linq.IOrderedEnumerable<FileNode> SortedItems {
            get {
                // The node list is built on first use, without the summary node.
                if (nodes == null) BuildNodes();
                // The ordering is deferred, so it is computed again on each enumeration, over
                // whatever list nodes holds at that moment.
                return System.Linq.Enumerable.OrderByDescending(nodes, (FileNode d) => d._647177344);
            }
        }

        System.Collections.Generic.List<FileNode> nodes = null;

        FileNode rootNode = null;

        public FileNode CurrentItem {
            get {
                return rootNode;
            }
            set {
                rootNode = value;
            }
        }

        public FileNode[] DisplayNodes {
            get {
                // Each read builds new FileNode objects; nothing is cached between calls. With no
                // root node, the result is an empty array.
                if (rootNode == null) return new FileNode[] { }; else {
                    System.Collections.Generic.List<FileNode> result = new System.Collections.Generic.List<FileNode>();
                    // pending holds merged entries added to result that a later GroupMarker child
                    // can still take back out.
                    System.Collections.Generic.List<FileNode> pending = new System.Collections.Generic.List<FileNode>();
                    FileNode current = null;
                    string prefix = "";
                    // Each child falls into one of three cases: a group marker, a standalone
                    // entry, or a part merged into the entry currently being built.
                    foreach (var child in rootNode.__1125584296) {
                        var item = child;
                        // A GroupMarker starts a new entry with an empty name and withdraws
                        // uncommitted merged entries. The new entry is not put in pending, so a
                        // later marker cannot remove it.
                        if (item._377027632 is GroupMarker) {
                            current = new FileNode();
                            current._1537474387 = "";
                            foreach (var stale in pending) result.Remove(stale);
                            pending.Clear();
                            result.Add(current);
                            prefix = "";
                        } else if (!item._213761316 && (item._426120368 == null || !item._426120368._213761316)) {
                            var entry = new FileNode();
                            // With useParentPath false, the name is prefixed with the Path of the
                            // child's __1131323166. Otherwise it is prefixed with the dotted
                            // prefix built up in the merge branch.
                            if (!useParentPath) entry._1537474387 = item.__1131323166.Path + item._1537474387; else entry._1537474387 = prefix + item._1537474387;
                            entry.__437998305 = item.__437998305;
                            result.Add(entry);
                            current = null;
                            pending.Clear();
                        } else {
                            // Merge case: the first such child opens an entry and marks it
                            // pending, and later ones rename or extend it.
                            if (current == null) {
                                current = new FileNode();
                                current._1537474387 = item._1537474387;
                                result.Add(current);
                                pending.Add(current);
                            } else if (item._377027632._426120368 is GroupMarker) current._1537474387 = item._1537474387; else current._1537474387 = current._1537474387 + "." + item._1537474387;
                            current.__437998305 = item.__437998305;
                            // A child without _213761316 commits the open entry by clearing
                            // pending. A child with it set adds its name and a dot to prefix, for
                            // later standalone entries.
                            if (!item._213761316) pending.Clear(); else prefix = prefix + item._1537474387 + ".";
                        }
                    }
                    // Second pass: each dotted name is rebuilt from the right using the
                    // MemberAccessFmt resource, and the last entry is flagged.
                    for (int i = 0; i < result.Count; i++) {
                        var item = result[i];
                        var parts = item._1537474387.Split(new char[] { '.' });
                        if (parts.Length > 0) {
                            var text = parts[parts.Length - 1];
                            // For "a.b.c", text starts as "c", then becomes Format(fmt, "b", "c"),
                            // then Format(fmt, "a", that result). A name without dots runs zero
                            // iterations and stays as it is.
                            for (int j = 0; j < parts.Length - 1; j++) text = string.Format(GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
                            item._1537474387 = text;
                        }
                        // Only the final element of the result gets _1303951256 set to true.
                        if (i == result.Count - 1) item._1303951256 = true;
                    }
                    return result.ToArray();
                }
            }
        }

        public int RootCount {
            get {
                // Returns 0 when no root node is set; otherwise it returns the root's __181858359
                // count.
                if (rootNode == null) return 0; else return rootNode.__181858359;
            }
        }

        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity> extraItems = null;

        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12> filteredItems = null;

        public SessionEndedHandler Sorter = null;

        System.Collections.ObjectModel.ObservableCollection<DirectoryItem> pendingRows = null;

        System.Collections.ObjectModel.ObservableCollection<DirectoryItem> pendingGroups = null;

        public FilterExpression ScrollState = null;

        public FileQueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12> SourceTemplate {
            get {
                // Without a root node, the query comes from the node with the highest _647177344,
                // which reaches BuildNodes through SortedItems.
                var query = rootNode != null ? rootNode.__1131323166 as FileQueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12> : System.Linq.Enumerable.First(SortedItems).__1131323166 as FileQueryBase<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>;
                // The query object is shared, and its Source is reassigned on every read.
                // ItemSource is used when set; otherwise the data context's static collection is
                // filtered to FileEntry12 items and cast.
                if (ItemSource != null) query.Source = ItemSource; else query.Source = System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemVShellDataContext.__399426139._477664875, (GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12), (GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem d) => d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12);
                return query;
            }
        }

        SortableListControl selectedRow = null;

        /// <summary>
        /// Chooses how DisplayNodes prefixes standalone entries: by source path when false, by the
        /// accumulated dotted prefix when true.
        /// </summary>
        bool useParentPath = false;

        System.Action refreshAction = null;

        /// <summary>
        /// Switches CanRedo and CanUndo into their stricter paged checks.
        /// </summary>
        bool isPaged = false;

        public bool IsLoaded {
            get {
                // The value comes only from the dependency property, and assignments through this
                // setter are ignored.
                return (bool)GetValue(__711777139Property);
            }
            set {
            }
        }

        static string defaultTitle = null;

        private FilterCriterion audioTitleColumn = null;

        public FilterCriterion AudioTitleColumn {
            get {
                // Each column is created once and then cached. It reads nodes by position, so
                // BuildNodes must already have run, or nodes is null here.
                if (audioTitleColumn == null) {
                    audioTitleColumn = new FilterCriterion(this, "AudioTitle", QueryParser.GetResourceString("__2101080005", "AudioTitle"), nodes[1]);
                    audioTitleColumn.DataType = "String";
                    audioTitleColumn.ValueChanged = _2131482015;
                    audioTitleColumn.Rules = QueryParser.textOperators;
                }
                return audioTitleColumn;
            }
        }

        private FilterCriterion audioAlbumColumn = null;

        public FilterCriterion AudioAlbumColumn {
            get {
                if (audioAlbumColumn == null) {
                    audioAlbumColumn = new FilterCriterion(this, "AudioAlbum", QueryParser.GetResourceString("__41956771", "AudioAlbum"), nodes[2]);
                    audioAlbumColumn.DataType = "String";
                    audioAlbumColumn.ValueChanged = _2131482015;
                    audioAlbumColumn.Rules = QueryParser.textOperators;
                }
                return audioAlbumColumn;
            }
        }

        private FilterCriterion audioGenreColumn = null;

        public FilterCriterion AudioGenreColumn {
            get {
                if (audioGenreColumn == null) {
                    audioGenreColumn = new FilterCriterion(this, "AudioGenre", QueryParser.GetResourceString("__733666463", "AudioGenre"), nodes[3]);
                    audioGenreColumn.DataType = "String";
                    audioGenreColumn.ValueChanged = _2131482015;
                    audioGenreColumn.Rules = QueryParser.textOperators;
                }
                return audioGenreColumn;
            }
        }

        private FilterCriterion audioAuthorColumn = null;

        public FilterCriterion AudioAuthorColumn {
            get {
                if (audioAuthorColumn == null) {
                    audioAuthorColumn = new FilterCriterion(this, "AudioAuthor", QueryParser.GetResourceString("_588733331", "AudioAuthor"), nodes[4]);
                    audioAuthorColumn.DataType = "String";
                    audioAuthorColumn.ValueChanged = _2131482015;
                    audioAuthorColumn.Rules = QueryParser.textOperators;
                }
                return audioAuthorColumn;
            }
        }

        private FilterCriterion audioLengthColumn = null;

        public FilterCriterion AudioLengthColumn {
            get {
                if (audioLengthColumn == null) {
                    audioLengthColumn = new FilterCriterion(this, "AudioLength", QueryParser.GetResourceString("__1564892966", "AudioLength"), nodes[5]);
                    audioLengthColumn.DataType = "Numeric";
                    audioLengthColumn.ValueChanged = _2131482015;
                    // Numeric and DateTime columns get rangeOperators, while String columns get
                    // textOperators.
                    audioLengthColumn.Rules = QueryParser.rangeOperators;
                }
                return audioLengthColumn;
            }
        }

        private FilterCriterion audioYearColumn = null;

        public FilterCriterion AudioYearColumn {
            get {
                if (audioYearColumn == null) {
                    // List positions and the node number passed to FileNode differ from index 9
                    // onward. BuildNodes skips 9, so nodes[9] is the node created with 10.
                    audioYearColumn = new FilterCriterion(this, "AudioYear", QueryParser.GetResourceString("_1879619971", "AudioYear"), nodes[9]);
                    audioYearColumn.DataType = "String";
                    audioYearColumn.ValueChanged = _2131482015;
                    audioYearColumn.Rules = QueryParser.textOperators;
                }
                return audioYearColumn;
            }
        }

        private FilterCriterion nameOfFileColumn = null;

        public FilterCriterion NameOfFileColumn {
            get {
                if (nameOfFileColumn == null) {
                    // 14 is also skipped, so nodes[13] holds the node created with 15.
                    nameOfFileColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), nodes[13]);
                    nameOfFileColumn.DataType = "String";
                    nameOfFileColumn.ValueChanged = _2131482015;
                    nameOfFileColumn.Rules = QueryParser.textOperators;
                }
                return nameOfFileColumn;
            }
        }

        private FilterCriterion fileSizeColumn = null;

        public FilterCriterion FileSizeColumn {
            get {
                if (fileSizeColumn == null) {
                    fileSizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), nodes[14]);
                    fileSizeColumn.DataType = "Numeric";
                    fileSizeColumn.ValueChanged = _2131482015;
                    fileSizeColumn.Rules = QueryParser.rangeOperators;
                }
                return fileSizeColumn;
            }
        }

        private FilterCriterion fileExtColumn = null;

        public FilterCriterion FileExtColumn {
            get {
                if (fileExtColumn == null) {
                    fileExtColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), nodes[15]);
                    fileExtColumn.DataType = "String";
                    fileExtColumn.ValueChanged = _2131482015;
                    fileExtColumn.Rules = QueryParser.textOperators;
                }
                return fileExtColumn;
            }
        }

        private FilterCriterion createTimeColumn = null;

        public FilterCriterion CreateTimeColumn {
            get {
                if (createTimeColumn == null) {
                    createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), nodes[18]);
                    createTimeColumn.DataType = "DateTime";
                    createTimeColumn.ValueChanged = _2131482015;
                    createTimeColumn.Rules = QueryParser.rangeOperators;
                }
                return createTimeColumn;
            }
        }

        private FilterCriterion lastWriteColumn = null;

        public FilterCriterion LastWriteColumn {
            get {
                if (lastWriteColumn == null) {
                    // nodes[27] is the node created with 29; this is the highest index any column
                    // uses, so the list needs at least 28 entries.
                    lastWriteColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), nodes[27]);
                    lastWriteColumn.DataType = "DateTime";
                    lastWriteColumn.ValueChanged = _2131482015;
                    lastWriteColumn.Rules = QueryParser.rangeOperators;
                }
                return lastWriteColumn;
            }
        }

        public bool IsDirty {
            get {
                // Reports true unconditionally.
                return true;
            }
        }

        private FilterCriterion[] allColumns = null;

        public FilterCriterion[] Slots {
            get {
                // The first read forces all eleven column getters in this fixed order and then
                // reuses the cached array, so nodes must already be built.
                if (allColumns == null) allColumns = new FilterCriterion[] { AudioTitleColumn, AudioAlbumColumn, AudioGenreColumn, AudioAuthorColumn, AudioLengthColumn, AudioYearColumn, NameOfFileColumn, FileSizeColumn, FileExtColumn, CreateTimeColumn, LastWriteColumn };
                return allColumns;
            }
        }

        /// <summary>
        /// Leaves nodes unbuilt and groups null, so BuildNodes and a Groups assignment are still
        /// needed before the columns and the Can checks are usable.
        /// </summary>
        public FileSystemVShellView() {
            Prefix = "FileSys";
            // The display name is the table name followed by the localized Table resource string.
            Name = "FileCustomAudioStream " + GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
            TableName = "FileCustomAudioStream";
            fileRepository = new GarreLix.FileSystem.Data.FileSystemVShellDB.ContextInsertHandler(__132225506);
            auditLog = new GarreLix.FileSystem.Data.FileSystemVShellDB.ContextDeleteHandler(_696958505);
            cacheIndex = new GarreLix.FileSystem.Data.FileSystemVShellDB.ContextRefreshHandler(__1472927421);
            // Calls the static Reset on SortableListControl before the row collection is created.
            SortableListControl.Reset();
            rows = new System.Collections.ObjectModel.ObservableCollection<SortableListControl>();
        }

        /// <summary>
        /// Replaces nodes with a new list of 29 entries, or 30 when withSummary is true. Columns
        /// already cached keep the nodes they were given from the earlier list and are not rebuilt.
        /// </summary>
        public void BuildNodes(bool withSummary = false) {
            nodes = new System.Collections.Generic.List<FileNode>();
            System.Collections.Generic.List<FileNode> rootNodes = new System.Collections.Generic.List<FileNode>();
            // Only this first node is put in rootNodes, so the selection node and the summary node
            // below each get a one-element array.
            var node = new FileNode(new EmptySource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[0]), new BasicMenuItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, false), 0);
            nodes.Add(node);
            rootNodes.Add(node);
            node = new FileNode(new TitleSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new NewMenuEntry<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, true), 1);
            nodes.Add(node);
            node = new FileNode(new ColumnSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ColumnLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, true), 2);
            nodes.Add(node);
            node = new FileNode(new SizeSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new FileMenuEntry<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, true), 3);
            nodes.Add(node);
            node = new FileNode(new DateSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new DateLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, true), 4);
            nodes.Add(node);
            node = new FileNode(new TypeSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new TypeLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, true), 5);
            nodes.Add(node);
            node = new FileNode(new LengthSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new LengthLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 6);
            nodes.Add(node);
            node = new FileNode(new NameSortedQuery2<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new HelpMenuEntry<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, false), 7);
            nodes.Add(node);
            node = new FileNode(new PathSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new PathLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 8);
            nodes.Add(node);
            // From here the constructor number runs one ahead of the list index, because 9 is
            // skipped; later 14 is skipped as well.
            node = new FileNode(new KindSortedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ModeLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, true), 10);
            nodes.Add(node);
            node = new FileNode(new AttrSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new AttrLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, false), 11);
            nodes.Add(node);
            node = new FileNode(new HashSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ActionMenuItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, false), 12);
            nodes.Add(node);
            node = new FileNode(new NumericSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ComboColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 13);
            nodes.Add(node);
            node = new FileNode(new CommentSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ArchiveShellItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, true), 15);
            nodes.Add(node);
            node = new FileNode(new LongSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ContextMenuItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, true), 16);
            nodes.Add(node);
            node = new FileNode(new NameSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new CheckedMenuItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, true), 17);
            nodes.Add(node);
            node = new FileNode(new ComposerSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new CompactShellRules<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 18, true);
            nodes.Add(node);
            node = new FileNode(new BitrateSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new BitrateLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, false, false), 19);
            nodes.Add(node);
            node = new FileNode(new ChannelSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ChannelLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, true), 20);
            nodes.Add(node);
            node = new FileNode(new FilterOnlyQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ExportMenuEntry<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, false), 21, true);
            nodes.Add(node);
            node = new FileNode(new CodecSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new CodecLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, false), 22, true);
            nodes.Add(node);
            node = new FileNode(new IndexOrderedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ArchiveMenuEntry<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, false), 23);
            nodes.Add(node);
            node = new FileNode(new ProductSource<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new DeferredShellItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 24, true);
            nodes.Add(node);
            node = new FileNode(new PrimarySortedFilter<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new CompactShellView<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 25, true);
            nodes.Add(node);
            node = new FileNode(new DateQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ExtendedColumnLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 26);
            nodes.Add(node);
            node = new FileNode(new SizeSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new CompactColumnLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 27);
            nodes.Add(node);
            node = new FileNode(new AltDateSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new DiscLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, false), 28);
            nodes.Add(node);
            node = new FileNode(new FilteredQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(new string[] { "FileID" }), new ExtendedShellItem<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(true, true, true), 29);
            nodes.Add(node);
            // The selection node is always appended, at index 28, after all the column nodes.
            nodes.Add(new FileNode(new FileSelectionQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(rootNodes.ToArray()), new GroupLayout<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(false, false, false), 30));
            // The summary node is only appended when requested, at index 29.
            if (withSummary) nodes.Add(new FileNode(new SummarySource(rootNodes.ToArray()), new CurrentTableColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12>(), 31));
        }

        public System.Action Changed {
            // Exposes refreshAction; a null value is stored as given.
            get => refreshAction;
            set => refreshAction = value;
        }

        public System.Collections.ObjectModel.ObservableCollection<SortableListControl> Rows {
            get {
                return rows;
            }
            set {
                // Assigning a new collection changes the inputs of CanRedo and CanUndo
                // immediately.
                rows = value;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<SortableListControl> Groups {
            get {
                return groups;
            }
            set {
                // Until this is set to a non-null collection, both CanRedo and CanUndo return
                // false.
                groups = value;
            }
        }
    }
#pragma warning restore 1591
}
