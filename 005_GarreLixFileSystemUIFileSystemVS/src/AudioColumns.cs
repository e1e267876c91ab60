/*
 * Holds the column model, the filter criteria and the pending edits behind a paged view of audio
 * file records, and keeps its display state in WPF dependency properties. BuildColumns fills
 * columnNodes, and each FilterCriterion property binds lazily to one of those nodes. Edits to a
 * criterion come back through OnFilterChanged, which checks numeric and date input before calling
 * BuildFilter. BuildFilter joins the active criteria into one expression, parses it into an
 * AudioCriteria kept in Mode, and fires Changed; Flush resets every criterion and clears Mode in
 * the same way. Submit walks the loaded groups and the pending lists to insert and remove records
 * through DataQuery, whose Source is re-pointed on every read.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Linq;
    using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;

    public partial class AudioColumns : System.Windows.DependencyObject, IPagedDocument {
        /// <summary>
        /// Created empty by the constructor; Submit and RemovePendingDeletes walk it to find edited
        /// and flagged items, and CanRedo and CanUndo read its count.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SortableItemList2> groups;
        /// <summary>
        /// Starts null and is only set through MatchGroups, so until then CanRedo and CanUndo both
        /// report false.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SortableItemList2> matchGroups;
        private System.Action changed;
        private static string emptyText;

        /// <summary>
        /// Backs CurrentPageIndex, which reads and writes this field directly, so the index starts
        /// at 10.
        /// </summary>
        private int maxPageCount = 10;
        /// <summary>
        /// Backs PageSize; once the source has ended, CanRedo compares the group count against it.
        /// </summary>
        private int pageSize = 3;
        /// <summary>
        /// Backs PageWindow, which reads and writes it directly; starts at 3.
        /// </summary>
        private int maxPageLoads = 3;

        public int CurrentPageIndex { get => maxPageCount; set => maxPageCount = value; }
        public int PageSize { get => pageSize; set => pageSize = value; }
        public int PageWindow { get => maxPageLoads; set => maxPageLoads = value; }

        /// <summary>
        /// Observers are kept through WeakReference, so being listed here does not keep them alive;
        /// the Observers setter discards its value, so this list instance is the one always
        /// returned.
        /// </summary>
        System.Collections.Generic.List<System.WeakReference> observers = new System.Collections.Generic.List<System.WeakReference>();

        int totalCount = 0;
        /// <summary>
        /// Updated on every PageCount write, even when the dependency property itself is left
        /// unchanged.
        /// </summary>
        int expectedTotal = 0;
        /// <summary>
        /// Null until BuildColumns runs. SortedItems builds it on demand, but the filter properties
        /// index into it directly.
        /// </summary>
        private System.Collections.Generic.List<FileNode> columnNodes = null;

        public string Title2 {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        public string Name {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }
        public string Caption {
            get {
                // GetValue has to run on the dispatcher thread that owns this DependencyObject, so
                // a read from another thread is marshalled through Dispatcher.Invoke and blocks
                // until it returns. The setter is not marshalled and must be called on the owning
                // thread.
                var read = new System.Windows.Threading.DispatcherOperationCallback(v => GetValue(__1601966735Property));
                if(!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(read, new object[1]);
                return (string)read(null);
            }
            set => SetValue(__1601966735Property, value);
        }
        public System.Collections.Generic.List<System.WeakReference> Observers { get => observers; set { } }
        public int ItemCount => totalCount;
        public int PageCount {
            get {
                // Marshalled the same way as Caption, so PageCount can be read from a worker
                // thread.
                var read = new System.Windows.Threading.DispatcherOperationCallback(v => (int)GetValue(PageCountProperty));
                if(!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(read, new object[1]);
                return (int)read(null);
            }
            set {
                // The comparison goes through the marshalling getter, and SetValue runs only on a
                // real change, so writing the same value raises no property change.
                if(PageCount != value) SetValue(PageCountProperty, value);
                expectedTotal = value;
            }
        }
        /// <summary>
        /// The setter ignores its value; the busy state comes only from the dependency property.
        /// </summary>
        public bool IsBusy { get => (bool)GetValue(__711777139Property); set { } }

        public System.Collections.ObjectModel.ObservableCollection<SortableItemList2> Groups { get => groups; set => groups = value; }
        public System.Collections.ObjectModel.ObservableCollection<SortableItemList2> MatchGroups { get => matchGroups; set => matchGroups = value; }
        /// <summary>
        /// False when nothing is loaded or there is no match group, or when the source has ended
        /// and the last load was shorter than one page. Otherwise it depends on the first match
        /// group having pages.
        /// </summary>
        public bool CanRedo => groups == null || groups.Count == 0 || matchGroups == null || matchGroups.Count == 0 || (endOfSource && groups.Count < pageSize) ? false : matchGroups[0].PageCount > 0;
        /// <summary>
        /// True unless nothing is loaded, matchGroups is null, or the source has ended and either
        /// there are no match groups or the last one's PageCount equals groups.Count - 1. Example:
        /// after endOfSource, with 4 groups and a last match group whose PageCount is 3, this is
        /// false; with PageCount 2 it is true.
        /// </summary>
        public bool CanUndo => groups == null || groups.Count == 0 || matchGroups == null || (endOfSource && (matchGroups.Count == 0 || (matchGroups[matchGroups.Count - 1].PageCount == groups.Count - 1))) ? false : true;

        private FileNode root = null;
        public FormatHandler Options = null;

        public System.Linq.IOrderedEnumerable<FileNode> SortedItems{
            get{
                // The columns are built on first read. OrderByDescending is deferred, so the order
                // by _647177344, highest first, is worked out again on each enumeration of the
                // list captured here.
                if(columnNodes == null) BuildColumns();
                return columnNodes.OrderByDescending(d => d._647177344);
            }
        }

        public FileNode CurrentItem { get => root; set => root = value; }
        public FileNode[] FieldPaths {
            get {
                // Without a current item there is nothing to walk, so an empty array is returned,
                // not null.
                if(root == null) return new FileNode[0]; 

                System.Collections.Generic.List<FileNode> nf = new System.Collections.Generic.List<FileNode>();
                System.Collections.Generic.List<FileNode> fs = new System.Collections.Generic.List<FileNode>();
                // nf collects the output entries. s is the entry being built from a run of linked
                // children. fs holds entries of a run that are still open and may be dropped.
                // prefix collects dotted text for plain entries while hasMorePages is set.
                FileNode s = null;
                string prefix = "";
                foreach(FileNode f in root.__1125584296) {
                    // A group marker starts a new blank entry and discards every entry of a
                    // still-open run. Such a run is one whose last child still had _213761316 set,
                    // so it never got closed.
                    if(f._377027632 is GroupMarker) {
                        s = new FileNode();
                        s._1537474387 = "";
                        foreach(var x in fs) 
                            nf.Remove(x);
                        fs.Clear();
                        nf.Add(s);
                        prefix = "";
                    } else if(!f._213761316 && (f._426120368 == null || !f._426120368._213761316)) {
                        FileNode q = new FileNode();
                        // Without more pages the entry text is the record's Path followed by the
                        // child's text; otherwise it is the dotted prefix gathered so far followed
                        // by that text.
                        if(!hasMorePages) q._1537474387 = f.__1131323166.Path + f._1537474387;
                        else q._1537474387 = prefix + f._1537474387;
                        q.__437998305 = f.__437998305;
                        nf.Add(q);
                        s = null;
                        fs.Clear();
                    } else {
                        // The first child of a run starts a new entry. Later children replace its
                        // text when their _377027632 parent is a group marker; otherwise they
                        // append "." and their own text, so children "a", then "b", give "a.b".
                        if(s == null) {
                            s = new FileNode();
                            s._1537474387 = f._1537474387;
                            nf.Add(s);
                            fs.Add(s);
                        } else if(f._377027632._426120368 is GroupMarker) s._1537474387 = f._1537474387;
                        else s._1537474387 = s._1537474387 + "." + f._1537474387;
                        s.__437998305 = f.__437998305;
                        // A child without the flag closes the run, so its entry survives a later
                        // group marker. A flagged child keeps the run open and extends prefix, for
                        // example to "a.".
                        if(!f._213761316) fs.Clear();
                        else prefix = prefix + f._1537474387 + ".";
                    }
                }
                // Each dotted text is folded right to left through MemberAccessFmt. For "a.b.c",
                // ss starts as "c", then becomes Format(fmt, "b", "c"), then Format(fmt, "a", that
                // result). A text without dots is left as it is.
                for(var i = 0; i < nf.Count; i++) {
                    var entry = nf[i];
                    var items = entry._1537474387.Split(new char[]{'.'});
                    // Split on a non-null string always returns at least one item, so this branch
                    // runs for every entry whose text is set.
                    if(items.Length > 0) {
                       var ss = items[items.Length - 1];
                       for(var j = 0; j < items.Length - 1; j++) ss = string.Format(Resources.StringResources.MemberAccessFmt, items[items.Length - 2 - j], ss);
                       entry._1537474387 = ss;
                    }
                    // Only the final entry gets _1303951256 set; a single-entry result has that
                    // flag on its only entry.
                    if(i == nf.Count - 1) entry._1303951256 = true;
                }
                return nf.ToArray();
            }
        }
        /// <summary>
        /// Taken from the current item's __181858359, and 0 when there is no current item.
        /// </summary>
        public int ColumnIndex => root == null ? 0 : root.__181858359;

        public AudioColumns.ItemKeyHelper<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt> DataQuery {
            get{
                // The helper comes from the current item, or, when there is none, from the first
                // column in SortedItems order. Reading SortedItems builds the columns if needed.
                var d = (root != null ? root.__1131323166 : SortedItems.First().__1131323166) as AudioColumns.ItemKeyHelper<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>;
                // Every read of DataQuery sets Source again: to Source8 when one is given,
                // otherwise to the shared sync-view data context. A later change to Source8
                // therefore takes effect on the next read.
                if(Source8 != null) d.Source = Source8;
                else d.Source = FileSystemSyncView.DataContext.__2058703425;
                return d;
            }
        }

        public FilterCriterion TitleFilter { 
            get {
                if(titleFilter == null) {
                    // Each criterion is created on first read and bound to a fixed index of
                    // columnNodes. That list is read without calling BuildColumns, so BuildColumns
                    // or SortedItems has to run first. Later reads return the cached instance.
                    titleFilter = new FilterCriterion(this, "AudioTitle", QueryParser.GetResourceString("__2101080005", "AudioTitle"), columnNodes[0]);
                    titleFilter.DataType = "String"; 
                    titleFilter.ValueChanged = OnFilterChanged; 
                    titleFilter.Rules = QueryParser.textOperators;
                }
                return titleFilter;
            }
        }
        public FilterCriterion AlbumFilter { 
            get {
                if(albumFilter == null) {
                    albumFilter = new FilterCriterion(this, "AudioAlbum", QueryParser.GetResourceString("__41956771", "AudioAlbum"), columnNodes[1]);
                    albumFilter.DataType = "String"; 
                    albumFilter.ValueChanged = OnFilterChanged; 
                    albumFilter.Rules = QueryParser.textOperators;
                }
                return albumFilter;
            }
        }
        public FilterCriterion GenreFilter { 
            get {
                if(genreFilter == null) {
                    genreFilter = new FilterCriterion(this, "AudioGenre", QueryParser.GetResourceString("__733666463", "AudioGenre"), columnNodes[2]);
                    genreFilter.DataType = "String"; 
                    genreFilter.ValueChanged = OnFilterChanged; 
                    genreFilter.Rules = QueryParser.textOperators;
                }
                return genreFilter;
            }
        }
        public FilterCriterion AuthorFilter { 
            get {
                if(authorFilter == null) {
                    authorFilter = new FilterCriterion(this, "AudioAuthor", QueryParser.GetResourceString("_588733331", "AudioAuthor"), columnNodes[3]);
                    authorFilter.DataType = "String"; 
                    authorFilter.ValueChanged = OnFilterChanged; 
                    authorFilter.Rules = QueryParser.textOperators;
                }
                return authorFilter;
            }
        }
        public FilterCriterion LengthFilter { 
            get {
                if(lengthFilter == null) {
                    lengthFilter = new FilterCriterion(this, "AudioLength", QueryParser.GetResourceString("__1564892966", "AudioLength"), columnNodes[4]);
                    // Numeric criteria get the range operators, and OnFilterChanged checks their
                    // values before they reach BuildFilter.
                    lengthFilter.DataType = "Numeric"; 
                    lengthFilter.ValueChanged = OnFilterChanged; 
                    lengthFilter.Rules = QueryParser.rangeOperators;
                }
                return lengthFilter;
            }
        }
        public FilterCriterion YearFilter { 
            get {
                if(yearFilter == null) {
                    // Although it is a year, this criterion is typed as String with text
                    // operators, so OnFilterChanged passes it to BuildFilter without any parse
                    // check.
                    yearFilter = new FilterCriterion(this, "AudioYear", QueryParser.GetResourceString("_1879619971", "AudioYear"), columnNodes[8]);
                    yearFilter.DataType = "String"; 
                    yearFilter.ValueChanged = OnFilterChanged; 
                    yearFilter.Rules = QueryParser.textOperators;
                }
                return yearFilter;
            }
        }
        public FilterCriterion NameOfFileFilter { 
            get {
                if(nameOfFileFilter == null) {
                    nameOfFileFilter = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), columnNodes[12]);
                    nameOfFileFilter.DataType = "String"; 
                    nameOfFileFilter.ValueChanged = OnFilterChanged; 
                    nameOfFileFilter.Rules = QueryParser.textOperators;
                }
                return nameOfFileFilter;
            }
        }
        public FilterCriterion FileSizeFilter { 
            get {
                if(fileSizeFilter == null) {
                    fileSizeFilter = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), columnNodes[13]);
                    fileSizeFilter.DataType = "Numeric"; 
                    fileSizeFilter.ValueChanged = OnFilterChanged; 
                    fileSizeFilter.Rules = QueryParser.rangeOperators;
                }
                return fileSizeFilter;
            }
        }
        public FilterCriterion FileExtFilter { 
            get {
                if(fileExtFilter == null) {
                    fileExtFilter = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), columnNodes[14]);
                    fileExtFilter.DataType = "String"; 
                    fileExtFilter.ValueChanged = OnFilterChanged; 
                    fileExtFilter.Rules = QueryParser.textOperators;
                }
                return fileExtFilter;
            }
        }
        public FilterCriterion CreateTimeFilter { 
            get {
                if(createTimeFilter == null) {
                    createTimeFilter = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), columnNodes[17]);
                    // DateTime criteria use the range operators too, and OnFilterChanged checks
                    // them with DateTime.TryParse.
                    createTimeFilter.DataType = "DateTime"; 
                    createTimeFilter.ValueChanged = OnFilterChanged; 
                    createTimeFilter.Rules = QueryParser.rangeOperators;
                }
                return createTimeFilter;
            }
        }
        public FilterCriterion LastWriteFilter { 
            get {
                if(lastWriteFilter == null) {
                    lastWriteFilter = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), columnNodes[26]);
                    lastWriteFilter.DataType = "DateTime"; 
                    lastWriteFilter.ValueChanged = OnFilterChanged; 
                    lastWriteFilter.Rules = QueryParser.rangeOperators;
                }
                return lastWriteFilter;
            }
        }

        /// <summary>
        /// Always reports dirty, whatever was submitted.
        /// </summary>
        public bool IsDirty  => true;

        FilterCriterion titleFilter = null;
        FilterCriterion albumFilter = null;
        FilterCriterion genreFilter = null;
        FilterCriterion authorFilter = null;
        FilterCriterion lengthFilter = null;
        FilterCriterion yearFilter = null;
        FilterCriterion nameOfFileFilter = null;
        FilterCriterion fileSizeFilter = null;
        FilterCriterion fileExtFilter = null;
        FilterCriterion createTimeFilter = null;
        FilterCriterion lastWriteFilter = null;
        private FilterCriterion[] allFilters = null;

        /// <summary>
        /// Added items not held by any group page. Submit inserts them and then sets the field to
        /// null, while ClearPendingAdds and RemovePendingDeletes only empty it.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ListItem> pendingAdds = null;
        /// <summary>
        /// Items queued for removal. Submit removes only those whose __1267499714 flag is set, then
        /// sets the field to null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<ListItem> pendingItems = null;
        public FilterExpression CurrentFolder = null;
        /// <summary>
        /// Decides how FieldPaths builds the text of plain entries: with the record Path when
        /// false, and with the accumulated dotted prefix when true.
        /// </summary>
        private bool hasMorePages = false;
        private SortableItemList2 currentGroup = null;
        /// <summary>
        /// Read by CanRedo and CanUndo to tell a short final load from a page that is still in
        /// progress.
        /// </summary>
        private bool endOfSource = false;

        /// <summary>
        /// Built once on first read and cached. Reading it creates all eleven criteria in this
        /// fixed order, so columnNodes must be built by then.
        /// </summary>
        public FilterCriterion[] Slots => allFilters == null ? allFilters = new FilterCriterion[]{TitleFilter, AlbumFilter, GenreFilter, AuthorFilter, LengthFilter, YearFilter, NameOfFileFilter, FileSizeFilter, FileExtFilter, CreateTimeFilter, LastWriteFilter } : allFilters;

        /// <summary>
        /// Sets the three text properties through their dependency properties. matchGroups is left
        /// null, so the undo and redo checks start out false.
        /// </summary>
        public AudioColumns() {
            this.Title2 = "FileSys";
            this.Name = "FileAudioStream " + StringResources.Table;
            this.Caption = "FileAudioStream";
            // Called on the type itself, so it acts on shared SortableItemList2 state and not on
            // this instance's groups.
            SortableItemList2.Reset();
            groups = new System.Collections.ObjectModel.ObservableCollection<SortableItemList2>();
        }

        public System.Action Changed {
            get => changed;
            set => changed = value;
        }

        /// <summary>
        /// Every active, non-empty criterion adds its expression followed by " &amp;&amp; ". Going
        /// through the properties also creates any criterion not yet built.
        /// </summary>
        private void BuildFilter() {
            var d = "";
            if((TitleFilter.IsActive) && !titleFilter.IsEmpty) d = d +  titleFilter.FilterExpression + " && ";
            if((AlbumFilter.IsActive) && !albumFilter.IsEmpty) d = d +  albumFilter.FilterExpression + " && ";
            if((GenreFilter.IsActive) && !genreFilter.IsEmpty) d = d +  genreFilter.FilterExpression + " && ";
            if((AuthorFilter.IsActive) && !authorFilter.IsEmpty) d = d +  authorFilter.FilterExpression + " && ";
            if((LengthFilter.IsActive) && !lengthFilter.IsEmpty) d = d +  lengthFilter.FilterExpression + " && ";
            if((YearFilter.IsActive) && !yearFilter.IsEmpty) d = d +  yearFilter.FilterExpression + " && ";
            if((NameOfFileFilter.IsActive) && !nameOfFileFilter.IsEmpty) d = d +  nameOfFileFilter.FilterExpression + " && ";
            if((FileSizeFilter.IsActive) && !fileSizeFilter.IsEmpty) d = d +  fileSizeFilter.FilterExpression + " && ";
            if((FileExtFilter.IsActive) && !fileExtFilter.IsEmpty) d = d +  fileExtFilter.FilterExpression + " && ";
            if((CreateTimeFilter.IsActive) && !createTimeFilter.IsEmpty) d = d +  createTimeFilter.FilterExpression + " && ";
            if((LastWriteFilter.IsActive) && !lastWriteFilter.IsEmpty) d = d +  lastWriteFilter.FilterExpression + " && ";
            // When no criterion contributes, Mode is cleared. Otherwise the joined expression is
            // parsed token by token into an AudioCriteria.
            if(!string.IsNullOrWhiteSpace(d)) {
                // Removes the trailing joiner: "T && L && " becomes "T && L". Any spaces or
                // ampersands at the end of the last expression are trimmed as well.
                d = d.TrimEnd(" &".ToCharArray()); 
                AudioCriteria c = new AudioCriteria();
                FilterExpression f = c;
                System.Collections.Generic.List<QueryToken> d1 = new System.Collections.Generic.List<QueryToken>();
                System.Collections.Generic.List<QueryToken> o = null;
                QueryToken p = new RootToken();
                int cb = 0;
                int v = 0;
                // Parsing starts after the offset that SkipWhitespace returns in v.
                QueryParser.SkipWhitespace(0, d, null, true, ref v);
                cb += v;
                // QueryToken.Mode is static, so switching to strict parsing here affects every
                // later parse, not only this one.
                QueryToken.Mode = QueryToken.ParseMode.Strict;
                bool s = false;
                int x;
                // The loop ends when the text is used up, when a parse fails, or when the chain of
                // successors runs out.
                while(cb < d.Length && !s && f != null) {
                    if(f.ParseToken(cb, d, p, out v, out o, out x)) {
                        d1.AddRange(o);
                        // The next parse starts at the last token's Offset plus the length
                        // reported in v.
                        cb = o[o.Count - 1].Offset + v;
                        // s is still false at this point, so f always becomes the first token's
                        // Successor; a null successor ends the loop.
                        f = s ? null : o[0].Successor;
                    } else { 
                        // A failed parse drops the criteria object, so Mode keeps its earlier
                        // value.
                        s = true;
                        c = null;
                    }
                }
                // The result is taken only if parsing ended back on the AudioCriteria itself and
                // it reports active. The old Mode's cached term is taken out of DataQuery before
                // the new one replaces it.
                if(c != null && f == c && c.IsActive) {
                    if(Mode != null) DataQuery.RemoveCachedTerm(Mode);
                    Mode = c;
                }
            } else Mode = null;
            // Changed fires on every call, including when parsing failed and Mode did not change.
            if(Changed != null) Changed();
        }

        public void Flush() {
            // While suppressed, the assignments below do not each trigger OnFilterChanged and
            // BuildFilter; one Changed call at the end stands for the whole reset.
            FilterCriterion.SuppressNotifications = true;
            // The property is read first so the criterion is created if needed; the field is safe
            // to use after that.
            TitleFilter.FilterValue=  "";
            titleFilter.SelectedRule = null;
            titleFilter.IsActive = true;
            titleFilter.IsEmpty = true;
            AlbumFilter.FilterValue=  "";
            albumFilter.SelectedRule = null;
            albumFilter.IsActive = true;
            albumFilter.IsEmpty = true;
            GenreFilter.FilterValue=  "";
            genreFilter.SelectedRule = null;
            genreFilter.IsActive = true;
            genreFilter.IsEmpty = true;
            AuthorFilter.FilterValue=  "";
            authorFilter.SelectedRule = null;
            authorFilter.IsActive = true;
            authorFilter.IsEmpty = true;
            LengthFilter.FilterValue=  "";
            lengthFilter.SelectedRule = null;
            lengthFilter.IsActive = true;
            lengthFilter.IsEmpty = true;
            YearFilter.FilterValue=  "";
            yearFilter.SelectedRule = null;
            yearFilter.IsActive = true;
            yearFilter.IsEmpty = true;
            NameOfFileFilter.FilterValue=  "";
            nameOfFileFilter.SelectedRule = null;
            nameOfFileFilter.IsActive = true;
            nameOfFileFilter.IsEmpty = true;
            FileSizeFilter.FilterValue=  "";
            fileSizeFilter.SelectedRule = null;
            fileSizeFilter.IsActive = true;
            fileSizeFilter.IsEmpty = true;
            FileExtFilter.FilterValue=  "";
            fileExtFilter.SelectedRule = null;
            fileExtFilter.IsActive = true;
            fileExtFilter.IsEmpty = true;
            CreateTimeFilter.FilterValue=  "";
            createTimeFilter.SelectedRule = null;
            createTimeFilter.IsActive = true;
            createTimeFilter.IsEmpty = true;
            LastWriteFilter.FilterValue=  "";
            lastWriteFilter.SelectedRule = null;
            lastWriteFilter.IsActive = true;
            lastWriteFilter.IsEmpty = true;
            FilterCriterion.SuppressNotifications = false;
            // With every criterion empty, BuildFilter would also clear Mode, so it is set directly
            // here and no parse is run.
            Mode = null;
            if(Changed != null) Changed();
        }

        public void BuildColumns(bool reload = false) {
            // Each call replaces the list. Criteria already created are not rebuilt, so they keep
            // the nodes they were given from the earlier list.
            columnNodes = new System.Collections.Generic.List<FileNode>();
            System.Collections.Generic.List<FileNode> extraNodes = new System.Collections.Generic.List<FileNode>();
            
            // This first node goes into extraNodes, a local list, so it is never part of
            // columnNodes or SortedItems.
            var node = new FileNode(new OrderedFilterQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(), new ColumnKindA<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(false, false, false), 0);
          extraNodes.Add(node);
          
          node = new FileNode(new SecondaryOrderedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new AlbumSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, false, true), 0);
          columnNodes.Add(node);
          
          node = new FileNode(new TertiaryOrderedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new AudioAlbumColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, false, true), 1);
          columnNodes.Add(node);
          
          node = new FileNode(new CloneOnlyQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new AudioGenreColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, false, true), 2);
          columnNodes.Add(node);
          
          node = new FileNode(new CodeSortedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new AuthorSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, false, true), 3);
          columnNodes.Add(node);
          
          node = new FileNode(new TimeSpanSortedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new LengthSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, true, true), 4);// 音频的长度
          columnNodes.Add(node);
          
          node = new FileNode(new CountSortedQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new NumericSortRule<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, true, false), 5);
          columnNodes.Add(node);
          
          node = new FileNode(new NameSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new AlbumAuthorSortRule<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, false, false), 6);
          columnNodes.Add(node);
          
          node = new FileNode(new NullableIntSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new BitRateSortRule<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, true, false), 7);
          columnNodes.Add(node);
          
          node = new FileNode(new TextSortQuery<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>("FileID"), new FileSizeSortColumn<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt>(true, false, true), 9);//文件的长度
          columnNodes.Add(node);
        }

        /// <summary>
        /// Text criteria go straight to BuildFilter. Length, file size, creation time and last
        /// write are checked first, and each sets its own IsActive and Display.
        /// </summary>
        void OnFilterChanged(FilterCriterion criterion) {
            if(criterion == titleFilter) {
                BuildFilter();
            } else if(criterion == albumFilter) {
                BuildFilter();
            } else if(criterion == genreFilter) {
                BuildFilter();
            } else if(criterion == authorFilter) {
                BuildFilter();
            } else if(criterion == lengthFilter) {
                // With no rule, or a rule whose __849864887 lacks "range", one value is expected;
                // a blank value also counts as active.
                if(criterion.SelectedRule == null || !criterion.SelectedRule.__849864887.Contains("range")) {
                    // TimeSpan.TryParse reads a bare number as days, so "12" is accepted as twelve
                    // days, while "abc" makes the criterion inactive.
                    lengthFilter.IsActive = (string.IsNullOrWhiteSpace(lengthFilter.FilterValue) || System.TimeSpan.TryParse(lengthFilter.FilterValue, out System.TimeSpan te));
                } else if(!string.IsNullOrWhiteSpace(lengthFilter.FilterValue)) { // 形如：12,20  范围
                    // A range needs exactly two comma-separated parts that both parse. "1:00,2:30"
                    // is active; "1:00" has one part and "1:00,x" fails on its second part, so
                    // both are inactive.
                    var items = lengthFilter.FilterValue.Split(new char[] { ',' });
                    if(items.Length != 2) lengthFilter.IsActive = false;
                    else {
                        var ff = false;
                        foreach(var item in items) {
                            ff = !System.TimeSpan.TryParse(item, out System.TimeSpan dt); // 有一个解析失败
                            if(ff) break; // 失败了就不再解析了
                        }
                        lengthFilter.IsActive = !ff;
                    }
                } else {
                    lengthFilter.IsActive = true; // 形如：范围 empty
                }
                // Inactive criteria show the error word; valid ones clear Display.
                lengthFilter.Display = lengthFilter.IsActive ? null:StringResources.QueryValueErrorMsgWord;
                // An invalid, non-empty value skips BuildFilter, so the last good filter stays in
                // Mode.
                if(criterion.IsActive || criterion.IsEmpty)  {
                    BuildFilter();
                }
            } else if(criterion == yearFilter) {
                BuildFilter();
            } else if(criterion == nameOfFileFilter) {
                BuildFilter();
            } else if(criterion == fileSizeFilter) {
                if(criterion.SelectedRule == null || !criterion.SelectedRule.__849864887.Contains("range")) {
                    // long.TryParse with default styles rejects group separators, so "1024" is
                    // active and "1,024" is not. Under a range rule, "100,2048" is active.
                    fileSizeFilter.IsActive = (string.IsNullOrWhiteSpace(fileSizeFilter.FilterValue) || long.TryParse(fileSizeFilter.FilterValue, out long rs));
                } else if(!string.IsNullOrWhiteSpace(fileSizeFilter.FilterValue)) { // 形如：12,20  范围
                    var items = fileSizeFilter.FilterValue.Split(new char[] { ',' });
                    if(items.Length != 2) fileSizeFilter.IsActive = false;
                    else {
                        var ff = false;
                        foreach(var item in items) {
                            ff = !long.TryParse(item, out long dt); // 有一个解析失败
                            if(ff) break; // 失败了就不再解析了
                        }
                        fileSizeFilter.IsActive = !ff;
                    }
                } else {
                    fileSizeFilter.IsActive = true; // 形如：范围 empty
                }
                fileSizeFilter.Display = fileSizeFilter.IsActive ? null:StringResources.QueryValueErrorMsgWord;
                if(criterion.IsActive || criterion.IsEmpty)  {
                    BuildFilter();
                }
            } else if(criterion == fileExtFilter) {
                BuildFilter();
            } else if(criterion == createTimeFilter) {
                if(criterion.SelectedRule == null || !criterion.SelectedRule.__849864887.Contains("range")) {
                    // DateTime.TryParse uses the current culture, so which date strings are
                    // accepted depends on the user's locale.
                    createTimeFilter.IsActive = (string.IsNullOrWhiteSpace(createTimeFilter.FilterValue) || System.DateTime.TryParse(createTimeFilter.FilterValue, out System.DateTime d));
                } else if(!string.IsNullOrWhiteSpace(createTimeFilter.FilterValue)) { // 形如：12,20  范围
                    var items = createTimeFilter.FilterValue.Split(new char[] { ',' });
                    if(items.Length != 2) createTimeFilter.IsActive = false;
                    else {
                        var ff = false;
                        foreach(var item in items) {
                            ff = !System.DateTime.TryParse(item, out System.DateTime dt); // 有一个解析失败
                            if(ff) break; // 失败了就不再解析了
                        }
                        createTimeFilter.IsActive = !ff;
                    }
                } else {
                    createTimeFilter.IsActive = true; // 形如：范围 empty
                }
                createTimeFilter.Display = createTimeFilter.IsActive ? null:StringResources.QueryValueErrorMsgWord;
                if(criterion.IsActive || criterion.IsEmpty)  {
                    BuildFilter();
                }
            } else if(criterion == lastWriteFilter) {
                if(criterion.SelectedRule == null || !criterion.SelectedRule.__849864887.Contains("range")) {
                    lastWriteFilter.IsActive = (string.IsNullOrWhiteSpace(lastWriteFilter.FilterValue) || System.DateTime.TryParse(lastWriteFilter.FilterValue, out System.DateTime d));
                } else if(!string.IsNullOrWhiteSpace(lastWriteFilter.FilterValue)) { // 形如：12,20  范围
                    var items = lastWriteFilter.FilterValue.Split(new char[] { ',' });
                    if(items.Length != 2) lastWriteFilter.IsActive = false;
                    else {
                        var ff = false;
                        foreach(var item in items) {
                            ff = !System.DateTime.TryParse(item, out System.DateTime dt); // 有一个解析失败
                            if(ff) break; // 失败了就不再解析了
                        }
                        lastWriteFilter.IsActive = !ff;
                    }
                } else {
                    lastWriteFilter.IsActive = true; // 形如：范围 empty
                }
                lastWriteFilter.Display = lastWriteFilter.IsActive ? null:StringResources.QueryValueErrorMsgWord;
                if(criterion.IsActive || criterion.IsEmpty)  {
                    BuildFilter();
                }
            }
        }

        public void Initialize() {    }
        public void Shutdown() {    }

        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt> source = null;

        /// <summary>
        /// When set, DataQuery uses this sequence as its Source instead of the shared data context.
        /// </summary>
        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt> Source8 { get => source; set => source = value; }

        System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord> recordItems = null;

        public System.Collections.Generic.IEnumerable<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord> RecordItems { get => recordItems; set => recordItems = value; }

        public void Submit(bool force) {     // 保存
            // With syncing enabled and no backing source, nothing is written and ChangesSaved is
            // left as it was.
            if(FileSystemSyncView.IsEnabled && !DataQuery.HasBackingSource) return;
            foreach(var vd in groups) {
                // Groups without secondary sorted items add nothing and are skipped.
                if(vd.SecondarySortedItems == null || vd.SecondarySortedItems.Count == 0) continue;
                foreach(var g in vd.SecondarySortedItems) {
                    var d = g;
                    // Runs on every item before the flag check, including items inserted by an
                    // earlier Submit.
                    d._2118510386();
                    // The flag marks a record as already inserted, so calling Submit again does
                    // not insert it twice.
                    if(!d.__1267499714) {
                        DataQuery.InsertOnSubmit(d._960416491 as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt);
                        d.__1267499714 = true;
                        d._1657455573 =  ContentMode.Inserted;
                    }
                }
            }
            // Pending additions that no page holds are inserted the same way, then dropped.
            // Removals come after the inserts.
            if(pendingAdds != null) {
                foreach(var d in pendingAdds) {
                    d._2118510386();
                    if(!d.__1267499714) {
                        DataQuery.InsertOnSubmit(d._960416491 as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt);
                        d.__1267499714 = true;
                        d._1657455573 =  ContentMode.Inserted;
                    }
                }
            }
            // Set to null rather than emptied, unlike ClearPendingAdds.
            pendingAdds = null;
            if(pendingItems != null) {
                foreach(var g in pendingItems) {
                    var d = g;
                    // Only items whose flag is set are removed, meaning records already inserted;
                    // unflagged ones are simply dropped with the list.
                    if(d.__1267499714) DataQuery.RemoveOnSubmit(d._960416491 as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecordAlt);
                }
                pendingItems = null;
            }
            // Reached only after all inserts and removals have been queued; the static ListItem
            // flag is cleared for all instances.
            FileSystemSyncView.ChangesSaved = true;
            ListItem.__917398025 = false;
        }

        public void ClearPendingAdds() {
            // Empties the collection in place; the instance is kept, unlike in Submit.
            if(pendingAdds != null) pendingAdds.Clear();
        }

        public void RemovePendingDeletes() {
            if(pendingAdds != null) pendingAdds.Clear();
            foreach(var df in groups) {
                // The matches are copied with ToArray first, because removing from Items while the
                // Where query enumerates it would throw InvalidOperationException.
                foreach(var d in df.Items.Where(i => !i._1103362735 && i.__1267499714).ToArray() as ListItem[]) {
                    // Setting _1103362735 before the removal keeps the item from matching the
                    // filter again if it is seen once more.
                    d._1103362735 = true;
                    df.Items.Remove(d);
                }
            }
        }
    }
}
