/*
 * Backs a filterable, paged grid of audio file records and tracks unsaved edits to those records.
 * Eleven column criteria are created lazily from the node list and report edits to
 * OnColumnChanged. That method checks the length, size and date inputs and then calls
 * RebuildFilter, which joins the column expressions, parses them into a filter stored in Mode and
 * raises Changed. Edited rows live in groups, insertedItems and deletedItems; SubmitChanges queues
 * them on RecordProvider and RevertChanges drops the unsaved ones. The node list must be populated
 * before any column getter or Slots is read, and AttachContextHandlers should be paired with
 * DetachContextHandlers.
 */
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class AudioStreamViewModel : DependencyObject, IPagedDocument {
        /// <summary>
        /// Row groups that SubmitChanges, RevertChanges, RemoveDeleted and HasPendingChanges walk;
        /// the constructor creates it empty, so those loops never see null unless Groups is set to
        /// null.
        /// </summary>
        private ObservableCollection<SortableItemList10> groups;
        /// <summary>
        /// Left null by the constructor; CanRedo and CanUndo report false until a non-empty list is
        /// assigned through Sections.
        /// </summary>
        private ObservableCollection<SortableItemList10> sections;
        /// <summary>
        /// Delegates are kept in fields so DetachContextHandlers can remove the exact instances
        /// AttachContextHandlers added.
        /// </summary>
        private ContextInsertHandler dataChangedHandler;
        private ContextDeleteHandler dataDeletedHandler;
        private ContextRefreshHandler dataRefreshedHandler;
        private System.Action changedAction=null;
public System.Action Changed {
            get {
            return this.changedAction;
            }
            set {
            this.changedAction=value;
            }
}
/// <summary>
/// Concatenates the expression of every column that is active and non-empty, in the same order as
/// Slots, joined by " &amp;&amp; ". For example, title and size filled gives "T &amp;&amp; S
/// &amp;&amp; ", and the trailing separator is then trimmed to "T &amp;&amp; S". Invalid columns
/// have IsActive false and are left out, and an empty result clears Mode.
/// </summary>
private void RebuildFilter() {
            string query = "";
            if (AudioTitle.IsActive && !audioTitleColumn.IsEmpty) query += audioTitleColumn.FilterExpression + " && ";
            if (AudioAlbum.IsActive && !audioAlbumColumn.IsEmpty) query += audioAlbumColumn.FilterExpression + " && ";
            if (AudioGenre.IsActive && !audioGenreColumn.IsEmpty) query += audioGenreColumn.FilterExpression + " && ";
            if (AudioAuthor.IsActive && !audioAuthorColumn.IsEmpty) query += audioAuthorColumn.FilterExpression + " && ";
            if (AudioLength.IsActive && !audioLengthColumn.IsEmpty) query += audioLengthColumn.FilterExpression + " && ";
            if (AudioYear.IsActive && !audioYearColumn.IsEmpty) query += audioYearColumn.FilterExpression + " && ";
            if (NameOfFile.IsActive && !fileNameColumn.IsEmpty) query += fileNameColumn.FilterExpression + " && ";
            if (FileSize.IsActive && !fileSizeColumn.IsEmpty) query += fileSizeColumn.FilterExpression + " && ";
            if (FileExt.IsActive && !fileExtColumn.IsEmpty) query += fileExtColumn.FilterExpression + " && ";
            if (CreateTime.IsActive && !createTimeColumn.IsEmpty) query += createTimeColumn.FilterExpression + " && ";
            if (LastWrite.IsActive && !lastWriteColumn.IsEmpty) query += lastWriteColumn.FilterExpression + " && ";
            // A whitespace-only result means no column contributes, which falls through to
            // clearing the filter.
            if (!String.IsNullOrWhiteSpace(query)) {
            // TrimEnd removes any trailing run of spaces and ampersands, which strips the final "
            // && " separator.
            query = query.TrimEnd(" &".ToCharArray());
            VShellDbFileFilter filter = new VShellDbFileFilter();
            FilterExpression current = filter;
            List<QueryToken> tokens = new List<QueryToken>();
            List<QueryToken> parsed = null;
            QueryToken root = new RootToken();
            int position = 0;
            int consumed = 0;
            // Leading whitespace is skipped before the first token so the parse starts on real
            // text.
            QueryParser.SkipWhitespace(0, query, null, true, ref consumed);
            position += consumed;
            // The parse mode is static, so this setting is shared by every parser that runs after
            // it.
            QueryToken.Mode = QueryToken.ParseMode.Strict;
            int errorIndex;
            bool failed = false;
            // Each pass lets the current expression node parse from the current position, then
            // advances to the successor named by the first parsed token; the loop ends at the end
            // of the text, on a failure, or when there is no successor.
            while (position < query.Length && !failed && current != null) {
            if (current.ParseToken(position, query, root, out consumed, 
                    out parsed, out errorIndex)) {
            tokens.AddRange(parsed);
            // The next position is the offset of the last token plus the characters it consumed.
            position = parsed[parsed.Count - 1].Offset + consumed;
            current = (failed ? null : parsed[0].Successor);
            }
            else {
            // Any parse failure discards the whole filter, so Mode keeps its previous value rather
            // than taking a partial one.
            failed = true;
            filter = null;
            }
            }
            // The new filter replaces Mode only if parsing succeeded, the chain ended back on the
            // filter object itself, and the filter reports itself active; the old filter's key is
            // removed from the provider first.
            if (filter != null && current == filter && filter.IsActive) {
            if (Mode != null) RecordProvider.RemoveKey(Mode);
            Mode = filter;
            }
            }
            else
            {
            Mode = null;
            }
            // Changed fires on every rebuild, including a failed parse that left Mode untouched.
            if (Changed != null) {
            Changed();
            }
        }

        /// <summary>
        /// Resets all eleven columns to an empty, active state with no selected rule, then clears
        /// the filter and raises Changed once.
        /// </summary>
        public void Flush() {
             // The static suppression flag is switched on around the resets and off afterwards, so
             // it is shared with every FilterCriterion.
             FilterCriterion.SuppressNotifications = true;
            // Each filter value is set through the public getter first, which creates the column
            // if needed; the field-based lines after it depend on that.
            AudioTitle.FilterValue = "";
            audioTitleColumn.SelectedRule = null;
            audioTitleColumn.IsActive = true;
            audioTitleColumn.IsEmpty = true;
            AudioAlbum.FilterValue = "";
            audioAlbumColumn.SelectedRule = null;
            audioAlbumColumn.IsActive = true;
            audioAlbumColumn.IsEmpty = true;
            AudioGenre.FilterValue = "";
            audioGenreColumn.SelectedRule = null;
            audioGenreColumn.IsActive = true;
            audioGenreColumn.IsEmpty = true;
            AudioAuthor.FilterValue = "";
            audioAuthorColumn.SelectedRule = null;
            audioAuthorColumn.IsActive = true;
            audioAuthorColumn.IsEmpty = true;
            AudioLength.FilterValue = "";
            audioLengthColumn.SelectedRule = null;
            audioLengthColumn.IsActive = true;
            audioLengthColumn.IsEmpty = true;
            AudioYear.FilterValue = "";
            audioYearColumn.SelectedRule = null;
            audioYearColumn.IsActive = true;
            audioYearColumn.IsEmpty = true;
            NameOfFile.FilterValue = "";
            fileNameColumn.SelectedRule = null;
            fileNameColumn.IsActive = true;
            fileNameColumn.IsEmpty = true;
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
            if (Changed != null) {
            Changed();
            }
        }
/// <summary>
/// Routes a column edit by identity. Text columns rebuild straight away, while the length, size and
/// two date columns are checked first and rebuild only when valid or empty, so a bad entry keeps
/// the last working filter.
/// </summary>
private void OnColumnChanged(FilterCriterion column) {
            TimeSpan timeValue;
            long longValue;
            DateTime dateValue;
            if (column == audioTitleColumn) {
            RebuildFilter();
            }
            else if (column == audioAlbumColumn) {
            RebuildFilter();
            }
            else if (column == audioGenreColumn) {
            RebuildFilter();
            }
            else if (column == audioAuthorColumn) {
            RebuildFilter();
            }
            else if (column == audioLengthColumn) {
            // Without a rule, or with a rule whose operator text does not contain "range", the
            // value must be blank or parse as one TimeSpan.
            if (column.SelectedRule == null || !column.SelectedRule.Operator.Contains("range")) {
                audioLengthColumn.IsActive = (string.IsNullOrWhiteSpace(audioLengthColumn.FilterValue) || TimeSpan.TryParse(audioLengthColumn.FilterValue, out timeValue));
            }
            else if (!string.IsNullOrWhiteSpace(audioLengthColumn.FilterValue)) {
            // A range needs exactly two comma-separated parts, each parsing as a TimeSpan. For
            // example, "0:01,0:05" is accepted, while "0:01" or "0:01,0:02,0:03" marks the column
            // inactive.
            String[] rangeParts = audioLengthColumn.FilterValue.Split(",".ToCharArray());
            if (rangeParts.Length != 2)
            audioLengthColumn.IsActive = false;
            else {
            bool invalid = false;
            foreach (string part in rangeParts) {
            invalid = !TimeSpan.TryParse(part, out timeValue);
            if (invalid) break;
            }
            audioLengthColumn.IsActive = !invalid;
            }
            }
            else
            {
            // A range rule with a blank value is treated as valid.
            audioLengthColumn.IsActive = true;
            }
            // Invalid input shows the error word from the resources; valid input clears the
            // display to null.
            audioLengthColumn.Display = audioLengthColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;

            // Rebuilding is skipped for an invalid column, so the current Mode stays in force
            // until the input is corrected or emptied.
            if (column.IsActive || column.IsEmpty) {
            RebuildFilter();
            }
            }
            else if (column == audioYearColumn) {
            RebuildFilter();
            }
            else if (column == fileNameColumn) {
            RebuildFilter();
            }
            else if (column == fileSizeColumn) {
            // Same check as the length column, but parts are parsed as Int64. For example,
            // "100,2048" is accepted as a range and "abc" is rejected.
            if (column.SelectedRule == null || !column.SelectedRule.Operator.Contains("range")) {
                fileSizeColumn.IsActive = (string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue) || Int64.TryParse(fileSizeColumn.FilterValue, out longValue));
            }
            else if (!string.IsNullOrWhiteSpace(fileSizeColumn.FilterValue)) {
            String[] rangeParts = fileSizeColumn.FilterValue.Split(",".ToCharArray());
            if (rangeParts.Length != 2)
            fileSizeColumn.IsActive = false;
            else {
            bool invalid = false;
            foreach (string part in rangeParts) {
            invalid = !Int64.TryParse(part, out longValue);
            if (invalid) break;
            }
            fileSizeColumn.IsActive = !invalid;
            }
            }
            else
            {
            fileSizeColumn.IsActive = true;
            }
            fileSizeColumn.Display = fileSizeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;

            if (column.IsActive || column.IsEmpty) {
            RebuildFilter();
            }
            }
            else if (column == fileExtColumn) {
            RebuildFilter();
            }
            else if (column == createTimeColumn) {
            // Creation time follows the same single-or-two-part rule with DateTime parsing, which
            // uses the current culture.
            if (column.SelectedRule == null || !column.SelectedRule.Operator.Contains("range")) {
                createTimeColumn.IsActive = (string.IsNullOrWhiteSpace(createTimeColumn.FilterValue) || DateTime.TryParse(createTimeColumn.FilterValue, out dateValue));
            }
            else if (!string.IsNullOrWhiteSpace(createTimeColumn.FilterValue)) {
            String[] rangeParts = createTimeColumn.FilterValue.Split(",".ToCharArray());
            if (rangeParts.Length != 2)
            createTimeColumn.IsActive = false;
            else {
            bool invalid = false;
            foreach (string part in rangeParts) {
            invalid = !DateTime.TryParse(part, out dateValue);
            if (invalid) break;
            }
            createTimeColumn.IsActive = !invalid;
            }
            }
            else
            {
            createTimeColumn.IsActive = true;
            }
            createTimeColumn.Display = createTimeColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;

            if (column.IsActive || column.IsEmpty) {
            RebuildFilter();
            }
            }
            else if (column == lastWriteColumn) {
            // Last-write time uses the same DateTime validation as creation time.
            if (column.SelectedRule == null || !column.SelectedRule.Operator.Contains("range")) {
                lastWriteColumn.IsActive = (string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue) || DateTime.TryParse(lastWriteColumn.FilterValue, out dateValue));
            }
            else if (!string.IsNullOrWhiteSpace(lastWriteColumn.FilterValue)) {
            String[] rangeParts = lastWriteColumn.FilterValue.Split(",".ToCharArray());
            if (rangeParts.Length != 2)
            lastWriteColumn.IsActive = false;
            else {
            bool invalid = false;
            foreach (string part in rangeParts) {
            invalid = !DateTime.TryParse(part, out dateValue);
            if (invalid) break;
            }
            lastWriteColumn.IsActive = !invalid;
            }
            }
            else
            {
            lastWriteColumn.IsActive = true;
            }
            lastWriteColumn.Display = lastWriteColumn.IsActive ? null : StringResources.QueryValueErrorMsgWord;

            if (column.IsActive || column.IsEmpty) {
            RebuildFilter();
            }
            }
        }
        /// <summary>
        /// Subscribes to the static data-context events; because those events are static, they keep
        /// this instance reachable until DetachContextHandlers runs.
        /// </summary>
        public void AttachContextHandlers() {
            FileSystemVShellDataContext.RecordsInserted += dataChangedHandler;
            FileSystemVShellDataContext.RecordsDeleted += dataDeletedHandler;
            FileSystemVShellDataContext.RecordsRefreshed += dataRefreshedHandler;
        }

        /// <summary>
        /// Removes the same delegate instances that were added, which only matches because they are
        /// kept in fields rather than created anew.
        /// </summary>
        public void DetachContextHandlers() {
             FileSystemVShellDataContext.RecordsInserted -= dataChangedHandler;
            FileSystemVShellDataContext.RecordsDeleted -= dataDeletedHandler;
            FileSystemVShellDataContext.RecordsRefreshed -= dataRefreshedHandler;
        }
        private static string defaultTitle=null;

        public String Caption {
            get {
            return ((string)GetValue(CaptionProperty));
            }
            set {
            SetValue(CaptionProperty, value);
            }
        }

        public String Name {
            get {
            return ((string)GetValue(NameProperty));
            }
            set {
            SetValue(NameProperty, value);
            }
        }

        public String Category {
            get {
            // Reads through the dispatcher when called from another thread, because dependency
            // property values can only be read on the owner's thread.
            DispatcherOperationCallback read = new DispatcherOperationCallback(v => GetValue(__1601966735Property));
            if (!Dispatcher.CheckAccess()) return (string)Dispatcher.Invoke(read, new object[1]);
            return (string)read(null);
            }
            set {
            SetValue(__1601966735Property, value);
            }
        }

        /// <summary>
        /// Backed by batchSize, which starts at 10.
        /// </summary>
        public int CurrentPageIndex {
            get {
            return batchSize;
            }
            set {
            batchSize = value;
            }
        }
/// <summary>
/// Backed by cacheLimit, which starts at 3 and is also the threshold that CanRedo compares against
/// groups.Count.
/// </summary>
public int PageWindow {
            get {
            return cacheLimit;
            }
            set {
            cacheLimit = value;
            }
        }
public int PageLimit {
            get {
            return pageLimit;
            }
            set {
            pageLimit = value;
            }
        }
        public List<WeakReference> Observers {
            get {
            return weakReferences;
            }
            set {
            }
        }
        public int ItemCount {
            get {
            return loadedCount;
            }
        }

        /// <summary>
        /// The getter is marshalled to the dispatcher thread in the same way as Category.
        /// </summary>
        public int PageCount {
            get {
            DispatcherOperationCallback read = new DispatcherOperationCallback(v => (int)GetValue(PageCountProperty));
            if (!Dispatcher.CheckAccess()) return (int)Dispatcher.Invoke(read, new object[1]);
            return (int)read(null);
            }
            set {
            // The dependency property is written only when the value changes, avoiding a redundant
            // change notification; maxPages is updated on every set.
            if (PageCount != value)
            SetValue(PageCountProperty, value);
            maxPages = value;
            }
        }
        public bool IsBusy {
            get {
            return (bool)GetValue(__711777139Property);
            }
            set {
            }
        }
        private int batchSize = 10;
        private int cacheLimit = 3;
        private int pageLimit = 3;
        private List<WeakReference> weakReferences = new List<WeakReference>();
        private int loadedCount = 0;
        private int maxPages = 0;
        /// <summary>
        /// Stays null until InitializeNodes runs; SortedItems runs it on demand, and the column
        /// getters index into this list.
        /// </summary>
        private List<FileNode> flatItems = null;
        /// <summary>
        /// Current node; VisibleNodes, PageSlot and RecordProvider read it first when it is set.
        /// </summary>
        private FileNode rootItem = null;
        public GridHandler Owner = null;
        private FilterCriterion audioTitleColumn = null;
        private FilterCriterion audioAlbumColumn = null;
        private FilterCriterion audioGenreColumn = null;
        private FilterCriterion audioAuthorColumn = null;
        private FilterCriterion audioLengthColumn = null;
        private FilterCriterion audioYearColumn = null;
        private FilterCriterion fileNameColumn = null;
        private FilterCriterion fileSizeColumn = null;
        private FilterCriterion fileExtColumn = null;
        private FilterCriterion createTimeColumn = null;
        private FilterCriterion lastWriteColumn = null;
        /// <summary>
        /// Cache for Slots, built once on first read.
        /// </summary>
        private FilterCriterion[] columnArray = null;
        private IEnumerable<AudioEntity> sourceEntries = null;
        private IEnumerable<FileEntry12> selectedItems = null;
        private ObservableCollection<FileItemDto> insertedItems = null;
        private ObservableCollection<FileItemDto> deletedItems = null;
        public FilterExpression PendingNode = null;
        private bool hasMorePages = false;
        private SortableItemList10 activePage = null;
        /// <summary>
        /// Marks that no further pages remain; CanRedo and CanUndo combine it with the group and
        /// section counts.
        /// </summary>
        private bool exhausted = false;
        /// <summary>
        /// Sets the display values, builds the three context handlers for later attachment, resets
        /// the shared SortableItemList10 state and starts with an empty group list.
        /// </summary>
        public AudioStreamViewModel() {
            Caption = "FileSys";
            Name = "FileCustomAudioStream " + StringResources.Table;
            Category = "FileCustomAudioStream";
            dataChangedHandler = new ContextInsertHandler(OnRecordsChanged);
            dataDeletedHandler = new ContextDeleteHandler(OnRecordsChanging);
            dataRefreshedHandler = new ContextRefreshHandler(OnFilesChanged);
            SortableItemList10.Reset();
            groups = new ObservableCollection<SortableItemList10>();
        }

        /// <summary>
        /// Replaces flatItems with a new list whose first entry is a root node built with an empty
        /// column query and a default rule.
        /// </summary>
        public void InitializeNodes(bool reset = false) {
            flatItems = new List<FileNode>();
            List<FileNode> levelItems = new List<FileNode>();
            FileNode root = new FileNode(new ColumnQuery<AudioEntity>(new string[0]), new DefaultRule<AudioEntity>(false, false, false), 0);
            flatItems.Add(root);
            levelItems.Add(root);
        }

        /// <summary>
        /// Created on first read and cached, bound to the node at index 1 of flatItems, so that
        /// list must already hold that index. It uses text operators, and its edits go to
        /// OnColumnChanged.
        /// </summary>
        public FilterCriterion AudioTitle {
            get {
            if (audioTitleColumn == null) {
            audioTitleColumn = new FilterCriterion(this, "AudioTitle", QueryParser.GetResourceString("__2101080005", "AudioTitle"), flatItems[1]);
            audioTitleColumn.DataType = "String";
            audioTitleColumn.ValueChanged = OnColumnChanged;
            audioTitleColumn.Rules = QueryParser.textOperators;
            }

            return audioTitleColumn;
            }
        }
        /// <summary>
        /// Lazily created like AudioTitle, bound to node index 2 with text operators.
        /// </summary>
        public FilterCriterion AudioAlbum {
            get {
            if (audioAlbumColumn == null) {
            audioAlbumColumn = new FilterCriterion(this, "AudioAlbum", QueryParser.GetResourceString("__41956771", "AudioAlbum"), flatItems[2]);
            audioAlbumColumn.DataType = "String";
            audioAlbumColumn.ValueChanged = OnColumnChanged;
            audioAlbumColumn.Rules = QueryParser.textOperators;
            }

            return audioAlbumColumn;
            }
        }
        /// <summary>
        /// Lazily created, bound to node index 3 with text operators.
        /// </summary>
        public FilterCriterion AudioGenre {
            get {
            if (audioGenreColumn == null) {
            audioGenreColumn = new FilterCriterion(this, "AudioGenre", QueryParser.GetResourceString("__733666463", "AudioGenre"), flatItems[3]);
            audioGenreColumn.DataType = "String";
            audioGenreColumn.ValueChanged = OnColumnChanged;
            audioGenreColumn.Rules = QueryParser.textOperators;
            }

            return audioGenreColumn;
            }
        }
        /// <summary>
        /// Lazily created, bound to node index 4 with text operators.
        /// </summary>
        public FilterCriterion AudioAuthor {
            get {
            if (audioAuthorColumn == null) {
            audioAuthorColumn = new FilterCriterion(this, "AudioAuthor", QueryParser.GetResourceString("_588733331", "AudioAuthor"), flatItems[4]);
            audioAuthorColumn.DataType = "String";
            audioAuthorColumn.ValueChanged = OnColumnChanged;
            audioAuthorColumn.Rules = QueryParser.textOperators;
            }

            return audioAuthorColumn;
            }
        }

        /// <summary>
        /// Uses range operators, so OnColumnChanged checks its values as TimeSpan even though its
        /// data type is labelled Numeric; bound to node index 5.
        /// </summary>
        public FilterCriterion AudioLength {
            get {
           if (audioLengthColumn == null) {
            audioLengthColumn = new FilterCriterion(this, "AudioLength", QueryParser.GetResourceString("__1564892966", "AudioLength"), flatItems[5]);
            audioLengthColumn.DataType = "Numeric";
            audioLengthColumn.ValueChanged = OnColumnChanged;
            audioLengthColumn.Rules = QueryParser.rangeOperators;
            }

            return audioLengthColumn;
            }
        }
        /// <summary>
        /// Bound to node index 9; it uses text operators, so OnColumnChanged applies no validation
        /// to it.
        /// </summary>
        public FilterCriterion AudioYear {
            get {
            if (audioYearColumn == null) {
            audioYearColumn = new FilterCriterion(this, "AudioYear", QueryParser.GetResourceString("_1879619971", "AudioYear"), flatItems[9]);
            audioYearColumn.DataType = "String";
            audioYearColumn.ValueChanged = OnColumnChanged;
            audioYearColumn.Rules = QueryParser.textOperators;
            }

            return audioYearColumn;
            }
        }

        /// <summary>
        /// Bound to node index 13 with text operators.
        /// </summary>
        public FilterCriterion NameOfFile {
            get {
            if (fileNameColumn == null)
            {
            fileNameColumn = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), flatItems[13]);
            fileNameColumn.DataType = "String";
            fileNameColumn.ValueChanged = OnColumnChanged;
            fileNameColumn.Rules = QueryParser.textOperators;
            }

            return fileNameColumn;
            }
        }
        /// <summary>
        /// Bound to node index 14; range operators mean its values are checked as Int64.
        /// </summary>
        public FilterCriterion FileSize {
            get {
            if (fileSizeColumn == null) {
            fileSizeColumn = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), flatItems[14]);
            fileSizeColumn.DataType = "Numeric";
            fileSizeColumn.ValueChanged = OnColumnChanged;
            fileSizeColumn.Rules = QueryParser.rangeOperators;
            }

            return fileSizeColumn;
            }
        }

        /// <summary>
        /// Bound to node index 15 with text operators.
        /// </summary>
        public FilterCriterion FileExt {
            get {
            if (fileExtColumn == null) {
            fileExtColumn = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), flatItems[15]);
            fileExtColumn.DataType = "String";
            fileExtColumn.ValueChanged = OnColumnChanged;
            fileExtColumn.Rules = QueryParser.textOperators;
            }

            return fileExtColumn;
            }
        }
        /// <summary>
        /// Bound to node index 18; range operators mean its values are checked as DateTime.
        /// </summary>
        public FilterCriterion CreateTime {
            get {
            if (createTimeColumn == null) {
            createTimeColumn = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), flatItems[18]);
            createTimeColumn.DataType = "DateTime";
            createTimeColumn.ValueChanged = OnColumnChanged;
            createTimeColumn.Rules = QueryParser.rangeOperators;
            }

            return createTimeColumn;
            }
        }
        /// <summary>
        /// Bound to node index 27; range operators mean its values are checked as DateTime.
        /// </summary>
        public FilterCriterion LastWrite {
            get {
            if (lastWriteColumn == null) {
            lastWriteColumn = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), flatItems[27]);
            lastWriteColumn.DataType = "DateTime";
            lastWriteColumn.ValueChanged = OnColumnChanged;
            lastWriteColumn.Rules = QueryParser.rangeOperators;
            }

            return lastWriteColumn;
            }
        }
        /// <summary>
        /// Always reports true, whatever the edit state.
        /// </summary>
        public bool IsDirty {
            get {
            return true;
            }
        }
        /// <summary>
        /// Reading this property creates all eleven columns through their getters. The order
        /// matches RebuildFilter, so expressions join in slot order.
        /// </summary>
        public FilterCriterion[] Slots {
            get {
            if (columnArray == null) columnArray = new FilterCriterion[] {
                        AudioTitle,
                        AudioAlbum,
                        AudioGenre,
                        AudioAuthor,
                        AudioLength,
                        AudioYear,
                        NameOfFile,
                        FileSize,
                        FileExt,
                        CreateTime,
                        LastWrite};
            return columnArray;
            }
        }
        public ObservableCollection<SortableItemList10> Sections {
            get {
            return sections;
            }
            set {
            sections = value;
            }
        }
        public ObservableCollection<SortableItemList10> Groups {
            get {
            return groups;
            }
            set {
            groups = value;
            }
        }
        /// <summary>
        /// 标示是否有前一页
        /// </summary>
        public bool CanRedo {
            // True only when groups is non-empty, sections is non-empty, the first section has a
            // positive page count, and the list is not both exhausted and shorter than cacheLimit.
            // For example, exhausted with 2 groups and a limit of 3 gives false.
            get {
            return !(groups == null
                    || groups.Count == 0
                    || (exhausted && groups.Count < cacheLimit)) && sections != null && sections.Count != 0 && sections[0].PageCount > 0;
            }
        }

        /// <summary>
        /// 标示是否有下一页
        /// </summary>
        public bool CanUndo {
            // False when there are no groups or sections is null. Once exhausted, it is also false
            // if sections is empty or the last section's page count equals groups.Count minus 1.
            // For example, exhausted with 4 groups and a last page count of 3 gives false.
            get {
            return !(groups == null
                    || groups.Count == 0
                    || sections == null
                    || ((exhausted)
                        && (sections.Count == 0
                            || sections[sections.Count - 1].PageCount == groups.Count - 1)));
            }
        }
        public IOrderedEnumerable<FileNode> SortedItems {
            get {
            if (flatItems == null) InitializeNodes();
            // Returns a deferred query, so the order by descending SortKey is recomputed on each
            // enumeration; RecordProvider takes the first item when no current node is set.
            return flatItems.OrderByDescending(d => d.SortKey);
            }
        }
        public FileNode CurrentItem {
            get {
            return rootItem;
            }
            set {
            rootItem = value;
            }
        }
        /// <summary>
        /// Flattens the current node's children into display rows. A group marker starts a new
        /// blank row and drops any unfinished composite rows. A plain leaf becomes its own row, and
        /// composite chains are joined with dots until a leaf ends them.
        /// </summary>
        public FileNode[] VisibleNodes {
            get {
            if (rootItem == null) return new FileNode[0];
            List<FileNode> nodes = new List<FileNode>();
            List<FileNode> openNodes = new List<FileNode>();
            FileNode current = null;
            string prefix = "";
            foreach (FileNode child in rootItem.Children) {
            if (child.Element is GroupMarker) {
            current = new FileNode();
            current.Text = "";
            // Composite rows still open when a marker arrives were never finished by a leaf, so
            // they are removed from the output.
            foreach (FileNode open in openNodes) nodes.Remove(open);
            openNodes.Clear();
            nodes.Add(current);
            prefix = "";
            }
            else if (!child.IsComposite && (child.Parent == null || !child.Parent.IsComposite)) {
            FileNode node = new FileNode();
            // With more pages pending, the accumulated composite prefix is used; otherwise the row
            // is prefixed with its context path.
            node.Text = hasMorePages ? prefix + child.Text : child.SortContext.Path + child.Text;
            node.Data = child.Data;
            nodes.Add(node);
            current = null;
            openNodes.Clear();
            }
            else {
            if (current == null) {
            current = new FileNode();
            current.Text = child.Text;
            nodes.Add(current);
            openNodes.Add(current);
            }
            else if (child.Element.Parent is GroupMarker) current.Text = child.Text;
            else current.Text = current.Text + "." + child.Text;
            current.Data = child.Data;
            // A leaf closes the chain, so the row stays in the output; a composite element instead
            // extends the prefix for later leaves.
            if (!child.IsComposite) openNodes.Clear();
            else prefix = prefix + child.Text + ".";
            }
            }
            // Folds each dotted path from the right with the member-access format. For "a.b.c" the
            // first step formats "b" with "c", and the second formats "a" with that result. The
            // final row is flagged IsLast.
            for (int i = 0; i < nodes.Count; i++) {
            FileNode node = nodes[i];
            string[] parts = node.Text.Split('.');
            // Split always returns at least one element, so this branch runs for every row.
            if (parts.Length > 0) {
            string text = parts[parts.Length - 1];
            for (int j = 0; j < parts.Length - 1; j++)
            text = string.Format(StringResources.MemberAccessFmt, parts[parts.Length - 2 - j], text);
            node.Text = text;
            }
            if (i == nodes.Count - 1) node.IsLast = true;
            }
            return nodes.ToArray();
            }
        }

        /// <summary>
        /// 标示本异步对象集的数据数量
        /// </summary>
        public int PageSlot {
            get {
            // Zero when no current node is set.
            return rootItem == null ? 0 : rootItem.PageCount;
            }

        }

        /// <summary>
        /// 获取上下文中的可查询元素集
        /// </summary>
        public Provider<AudioEntity> RecordProvider {
            // Uses the current node's sort context, or else that of the highest-SortKey node, as
            // the provider.
            get {
            Provider<AudioEntity> provider =  rootItem != null ?
                    rootItem.SortContext as Provider<AudioEntity>:
                    SortedItems.First().SortContext as Provider<AudioEntity>;
           // Every read reassigns the source, preferring an explicitly set DataSource over the
           // sync view's audio entity set, so callers always get the current source.
           if (DataSource != null) provider.Source = DataSource;
            else  provider.Source = FileSystemSyncView.DataContext.AudioEntities;
            return provider;
            }
        }
        public IEnumerable<AudioEntity> DataSource {
            get {
            return sourceEntries;
            }
            set {
            sourceEntries = value;
            }
        }
        public IEnumerable<FileEntry12> SelectedItems {
            get {
            return selectedItems;
            }
            set {
            selectedItems = value;
            }
        }

        /// <summary>
        /// Refreshes the entity from the row first. Only rows not yet persisted are queued for
        /// insert, and they are flagged persisted right away, so repeated submits do not queue a
        /// row twice.
        /// </summary>
        private void QueueInsert(FileItemDto item) {
            item.UpdateEntity();
            if (!item.IsPersisted) {
            RecordProvider.InsertOnSubmit(item.Entity as AudioEntity);
            item.IsPersisted = true;
            item.DisplayMode = ContentMode.Compact;
            }
        }

        public void SubmitChanges(bool refresh) {
            // Returns without changes when the sync view is initialized but the provider's source
            // is not writable.
            if (FileSystemSyncView.IsInitialized && !RecordProvider.IsWritableSource) return;
            // Queues rows from non-empty groups first, then the separately tracked inserts.
            foreach (SortableItemList10 group in groups) {
            if (group.SortedItems == null || group.SortedItems.Count == 0) continue;
            foreach (FileItemDto entry in group.SortedItems) {
            QueueInsert(entry);
            }
            }
            if (insertedItems != null) {
            foreach (FileItemDto entry in insertedItems) {
            QueueInsert(entry);
            }
            }
            // Inserted rows are dropped after queuing so a later submit does not revisit them.
            insertedItems = null;
            if (deletedItems != null) {
            foreach ( FileItemDto deleted in deletedItems) {
            FileItemDto item = deleted;
            // Only rows already persisted are queued for deletion; rows that were never inserted
            // just vanish with the list.
            if (item.IsPersisted) RecordProvider.DeleteOnSubmit18(item.Entity as AudioEntity);
            }

            deletedItems = null;
            }
            // Marks the save in the shared sync view and clears the static modified flag that is
            // shared by all rows.
            FileSystemSyncView.ChangesSaved = true;
            FileItemDto.IsModified = false;
        }
        public void ClearInserted() {
            if (insertedItems != null) insertedItems.Clear();
        }

        /// <summary>
        /// Clears pending inserts and removes every persisted, not-yet-removed row from each group,
        /// marking each as removed.
        /// </summary>
        public void RemoveDeleted() {
             if (insertedItems != null) insertedItems.Clear();
            foreach (SortableItemList10 group in groups) {
            // The matches are copied to an array first so removing them does not alter the
            // sequence being enumerated.
            FileItemDto[] removable = group.Items.Where(d => !d.IsRemoved && d.IsPersisted).ToArray();
            foreach (FileItemDto entry in removable) {
            entry.IsRemoved = true;
            group.Items.Remove(entry);
            }
            }
        }

        /// <summary>
        /// Undoes unsaved work under the same writability guard as SubmitChanges: rows marked
        /// deleted are restored, and rows never persisted are dropped from the insert list and from
        /// every group.
        /// </summary>
        public void RevertChanges(bool refresh) {
                if (FileSystemSyncView.IsInitialized && !RecordProvider.IsWritableSource) return;
            if (deletedItems != null) {
                       foreach (FileItemDto entry in deletedItems) {
            entry.IsDeleted = false;
            }

            deletedItems = null;
            }
            if (insertedItems != null) {
                 // Unlike SubmitChanges, the insert list itself is kept; only its unpersisted rows
                 // are removed, again from a snapshot.
                 FileItemDto[] unsaved = insertedItems.Where(d => !d.IsPersisted ).ToArray();
            foreach (FileItemDto pending in unsaved) {
            FileItemDto item = pending;
            insertedItems.Remove(item);
            }

            }
            foreach (SortableItemList10 group in groups) {
            if (group.SortedItems == null || group.SortedItems.Count == 0) continue;
                FileItemDto[] unsavedInGroup = group.SortedItems.Where( d => !d.IsPersisted ).ToArray();
            foreach (FileItemDto pending in unsavedInGroup) {
            FileItemDto item = pending;
            group.SortedItems.Remove(item);
            }
            }
            FileItemDto.IsModified = false;
            }
        /// <summary>
        /// True when there are pending inserts or any group has a non-empty sorted list, whether or
        /// not those rows are already persisted.
        /// </summary>
        public bool HasPendingChanges {
            get {
            if (insertedItems != null && insertedItems.Count > 0) return true;
            foreach (SortableItemList10 group in groups) {
            if (group. SortedItems == null || group.SortedItems.Count == 0) continue;
            return true;
            }

            return false;
            }

        }
    }
}
