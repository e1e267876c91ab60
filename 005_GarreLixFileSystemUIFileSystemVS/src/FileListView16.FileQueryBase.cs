/*
 * Loads file entries into UI pages in batches and builds the query pieces that sort and filter
 * them. LoadMorePages walks DataSource one page at a time. Each page resumes after the Back entry
 * of the page before it. New ItemGroup pages are created and registered on the dispatcher's
 * thread. AddPage later turns a page's ItemSource into FilterItems; pinned entries reuse one item
 * per label through a static cache that GetItem also fills. The nested query classes turn column
 * names into column reference strings, and EmptyFieldSource builds the ordered, filtered sequence
 * that Enumerate hands back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView16 : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Adds up to maxPages pages, each starting after the previous page's Back entry. Returns
        /// true when a full batch was added while pageList.Count is still below extraPageThreshold,
        /// or at once when Enumerate clears loadAll. Returns false when there is no DataSource,
        /// PageCount pages already exist, the source runs dry or a page comes back short.
        /// </summary>
        private bool LoadMorePages(out bool loadAll)
        {
            // Starts as true so that the early returns below report it unchanged.
            loadAll = true;

            if(DataSource == null)
                return false;

            // Once pageList holds PageCount pages, nothing more is queried.
            if(pageList.Count == PageCount)
                return false;

            IFileEntry p = null;

            // The Back of the last loaded page is its last entry and serves as the cursor; null
            // makes Enumerate start from the beginning.
            if(pageList != null  &&  pageList.Count > 0)
                p = pageList[pageList.Count - 1].Back;

            int i = 0;
            while(i < maxPages)
            {
                int j = 0;
                var page = CreatePage();
                // Each pass re-enumerates from cursor p, which the previous pass moved to its last
                // entry.
                var source = DataSource.Enumerate(p, out loadAll);

                // Returns true as soon as the source clears loadAll; the page created on this pass
                // is never registered.
                if(!loadAll)
                    return true;

                // Caps the page at CurrentPageIndex items: with 50, and 120 entries left, this
                // pass takes 50.
                source = source.Take(CurrentPageIndex);

                // An empty result means the cursor is past the last entry, so the unused page is
                // dropped.
                if(source.FirstOrDefault() == null)
                    return false;

                page.ItemSource = source;

                // Counts the page and leaves p on its last entry, the cursor for the next pass and
                // the next call. The sequence runs again here after FirstOrDefault, and ItemSource
                // keeps it for AddPage to run once more.
                foreach(var d in source)
                {
                    p = d;
                    j++;
                }

                // InitializePage appends the page to pageList, so it counts toward the PageCount
                // check on the next call.
                InitializePage(page);
                page.Back = p;

                i++;

                // A short page ends the batch: with minItemsPerPage 10, a page of 7 items stops
                // here and returns false.
                if(j < minItemsPerPage)
                    return false;
            }

            // With maxPages 3 and three full pages added, returns true only while pageList.Count
            // stays below extraPageThreshold.
            return i == maxPages && pageList.Count < extraPageThreshold;
        }

        /// <summary>
        /// Creates the ItemGroup on the dispatcher's thread; when called from another thread, it
        /// re-invokes itself there synchronously and returns that result.
        /// </summary>
        private ItemGroup CreatePage()
        {
            if(!Dispatcher.CheckAccess())
                return Dispatcher.Invoke(new ItemGroupProvider(CreatePage)) as ItemGroup;
            return new ItemGroup();
        }

        /// <summary>
        /// Marshalled to the dispatcher's thread like CreatePage. PageCount is set to
        /// pageList.Count before the add, so it is the page's index: the first page gets 0, which
        /// AddPage uses to pick the page for pendingItems.
        /// </summary>
        private void InitializePage(ItemGroup page)
        {
            if(!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new GroupAction(InitializePage), page);
                return;
            }

            page.PageCount = pageList.Count;
            page.SortColumn = ColumnCount;
            // ColumnCount serves as both the sort column and the SortDirections index; IsAscending
            // selects the direction stored there.
            page.SortDirections[ColumnCount] = IsAscending ? ItemGroup.SortDirection.Ascending : ItemGroup.SortDirection.Descending;
            page.SortOrder = SortOrder;
            page.Owner = this;
            page.Items = new ObservableCollection<FilterItem>();
            pageList.Add(page);
        }

        /// <summary>
        /// Fills a page's Items from the ItemSource that LoadMorePages set, once per page. The page
        /// must be an ItemGroup.
        /// </summary>
        public void AddPage(IPageSource page)
        {
            if(page.IsLoaded)
                return;
            var group = page as ItemGroup;
            // Marked loaded before the null check, so a page without ItemSource still counts as
            // loaded and is skipped on later calls.
            group.IsLoaded = true;

            var entries = new List<IFileEntry>();
            if(group.ItemSource == null)
                return;

            // Every element must be a FileRecord29, because the foreach cast throws otherwise;
            // copying into the list enumerates ItemSource once more.
            foreach(FileRecord29 d in group.ItemSource)
                entries.Add((IFileEntry)d);

            FilterItem item;

            foreach(var entry in entries)
            {
                // Pinned entries share one FilterItem per label text across pages and across all
                // instances through the static cache, and only its Entry is updated. Unpinned
                // entries get a fresh item on every call.
                if(((RecordBase)entry).IsPinned)
                {
                    if(itemCache2.TryGetValue(entry.Label.ToString(), out item))
                        item.Entry = entry;
                    else
                    {
                        item = CreateItem(entry);
                        itemCache2.Add(entry.Label.ToString(), item);
                    }
                }
                else
                    item = CreateItem(entry);

                // Page and Filter are set even on hidden items, which are then left out of Items.
                item.page = group;
                item.Filter = DataSource;

                if(!item.IsHidden)
                    group.Items.Add(item);
            }

            // FirstItem and LastItem are left untouched on an empty page.
            if(group.Items.Count > 0)
            {
                group.FirstItem = group.Items[0];
                group.LastItem = group.Items[group.Items.Count - 1];
            }

            // Pending items go only onto the page whose PageCount is 0. Hidden ones are skipped,
            // as are ones already present, such as a cached pinned item added just above.
            if(group.PageCount == 0  &&  pendingItems != null)
            {
                group.PendingItems = pendingItems;
                foreach(var section in pendingItems)
                {
                    item = section;
                    if(!item.IsHidden  &&  !group.Items.Contains(item))
                        group.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// FileEntry2 entries get a RemoteItem; every other entry gets a plain FilterItem.
        /// </summary>
        public static FilterItem CreateItem(IFileEntry entry)
        {
            if(entry is FileEntry2)
                return new RemoteItem(entry);
            return new FilterItem(entry);
        }

        /// <summary>
        /// Points an existing item at the record that DataSource finds for the label. When no
        /// record is found, Entry stays as it was but Filter is still set. Does nothing without a
        /// DataSource.
        /// </summary>
        public void BindItem(FilterItem item, string label)
        {
            var filter = DataSource;
            if(filter != null)
            {
                var entry = filter.FindRecord(label);
                if(entry != null)
                    item.Entry = entry;
                item.Filter = filter;
            }
        }

        /// <summary>
        /// Returns the cached item for the found record, creating and caching one whatever its pin
        /// state, with Entry and Filter refreshed. The key is the found record's Label text, not
        /// the label argument. Returns null without a DataSource or when no record matches.
        /// </summary>
        public FilterItem GetItem(string label)
        {
            var filter = DataSource;
            if(filter == null)
                return null;

            var entry = filter.FindRecord(label);

            if(entry != null)
            {
                FilterItem item;
                if(itemCache2.TryGetValue(entry.Label.ToString(), out item))
                    item.Entry = entry;
                else
                {
                    item = CreateItem(entry);
                    itemCache2.Add(entry.Label.ToString(), item);
                }
                item.Filter = filter;
                return item;
            }
            return null;
        }

        /// <summary>
        /// Whatever the value, clears the static item cache shared by every FileListView16.
        /// Afterwards AddPage and GetItem build new FilterItems even for labels seen before.
        /// </summary>
        public void SetAutoSave(bool value)
        {
            itemCache2.Clear();
        }

        public static readonly DependencyProperty TablePrefixProperty = DependencyProperty.Register("TablePrefix", typeof(string), typeof(FileListView16), new UIPropertyMetadata(null));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileListView16), new UIPropertyMetadata(null));
        public static readonly DependencyProperty MessageTextProperty = DependencyProperty.Register("MessageText", typeof(string), typeof(FileListView16), new UIPropertyMetadata(null));
        /// <summary>
        /// The change callback copies each new value into the PageCount member that LoadMorePages
        /// compares with pageList.Count.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileListView16), new UIPropertyMetadata(0, (o, e) => (o as FileListView16).PageCount = (int)e.NewValue));
        /// <summary>
        /// Defaults to true; InitializePage turns it into each new page's sort direction.
        /// </summary>
        public static readonly DependencyProperty IsAscendingProperty = DependencyProperty.Register("IsAscending", typeof(bool), typeof(FileListView16), new UIPropertyMetadata(true));

        public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileListView16));
        public static readonly RoutedCommand SelectAllCommand = new RoutedCommand("SelectAllCommand", typeof(FileListView16));
        public static readonly RoutedCommand ExportCommand = new RoutedCommand("ExportCommand", typeof(FileListView16));
        public static readonly RoutedCommand ClearCommand = new RoutedCommand("ClearCommand", typeof(FileListView16));
        public static readonly RoutedCommand ReloadCommand = new RoutedCommand("ReloadCommand", typeof(FileListView16));

        private static FilterExpression DefaultQuerySource = null;

        /// <summary>
        /// Static, so shared by all instances and keyed by an entry's Label text. AddPage fills it
        /// for pinned entries and GetItem for any entry it finds; SetAutoSave empties it.
        /// </summary>
        private static Dictionary<string, FilterItem> itemCache2 = new Dictionary<string, FilterItem>();

        /// <summary>
        /// A query for a column that forwards matching and clause building to the query of the
        /// column's Target, adding one to num at each forwarding step. CreateNode yields no node.
        /// </summary>
        public class ChildColumnSource : IQueryCopy
        {
            public override string FilterKey { get { return "_312054355"; } }

            public override string FilterLabel { get { return "_312054355"; } }

            public override FilterExpression CreateNode() { return null; }

            private FileNode[] fieldNames = null;

            public ChildColumnSource(FileNode[] nodes)
            {
                this.fieldNames = nodes;
            }

            public override IQueryCopy Clone()
            {
                // The copy shares the same nodes array and keeps ParameterExpr.
                return new ChildColumnSource(fieldNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Without a column there is nothing to forward, so it reports success with an empty
            /// string and still counts one in num.
            /// </summary>
            public override string Match(RecordBase item, string Name, ref int num, ref bool specialcolumn, out bool ret, out bool ok)
            {
                ret = true;
                ok = true;
                num++;
                return "";
            }

            public override string Match(RecordBase item, FileNode column, ref int num, ref bool specialcolumn, out bool ret, out bool ok)
            {
                num++;
                // If num arrives as 2, the Target's query receives 3; a chain of two
                // ChildColumnSource steps adds 2.
                return column.Target.Query.Match(item, column.Target, ref num, ref specialcolumn, out ret, out ok);
            }

            public override string BuildClause(RecordBase item, FileNode column, bool prefix, ref int num, ref bool specialcolumn, out bool ret, out bool ok)
            {
                num++;
                return column.Target.Query.BuildClause(item, column.Target, prefix, ref num, ref specialcolumn, out ret, out ok);
            }
        }

        public abstract partial class FileQueryBase<ItemType> : FileListView10.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            public override string FilterKey { get { return "_312054355"; } }

            public override string FilterLabel { get { return "_312054355"; } }

            public FileQueryBase()
            {
            }

            /// <summary>
            /// Each call returns a new MessageExpression.
            /// </summary>
            public override FilterExpression CreateNode()
            {
                return new MessageExpression();
            }

            /// <summary>
            /// Maps known column names to a column reference made of a fixed qualifier, Path and a
            /// fixed suffix, and sets specialcolumn. For optional fields that are null on the
            /// resolved record, it returns the text null with ret false. The two date columns
            /// return the value as invariant text with milliseconds and " Utc". For these names the
            /// resolved record must be a FileRecord29, or the member access throws.
            /// </summary>
            public override string Match(RecordBase item, string Name, ref int num, ref bool specialcolumn, out bool ret, out bool ok)
            {
                ret = true;
                ok = true;
                // The by-name lookup always resolves with false; BuildClause passes the parent
                // column's IsReference instead.
                var d = ResolveItem(item, false);

                switch(Name)
                {
                    case "FileID":
                        specialcolumn = true;
                        return "_2049591891." + Path + @"__390303800";
                    case "MessageUri":
                        specialcolumn = true;
                        return "_2049591891." + Path + @"__1123658831";
                    case "MsgFromAlias":
                        specialcolumn = true;
                        if((d as FileRecord29).__187430618 != null)
                            return "_2049591891." + Path + @"__187430618";
                        ret = false;
                        return "null";
                    case "MsgFrom":
                        specialcolumn = true;
                        if((d as FileRecord29).__1212549068 != null)
                            return "_2049591891." + Path + @"__1212549068";
                        ret = false;
                        return "null";
                    case "MsgSubject":
                        specialcolumn = true;
                        if((d as FileRecord29).__301142522 != null)
                            return "_2049591891." + Path + @"__301142522";
                        ret = false;
                        return "null";
                    case "ReceivedDateTime":
                        // ret is cleared before the check, so the date cases report false whether
                        // or not a value is present.
                        ret = false;
                        specialcolumn = true;
                        if((d as FileRecord29).__130370852.HasValue)
                            return (d as FileRecord29).__130370852.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
                        ret = false;
                        return "null";
                    case "GroupID":
                        specialcolumn = true;
                        if((d as FileRecord29)._865653210 != null)
                            return "_2049591891." + Path + @"_865653210";
                        ret = false;
                        return "null";
                    case "OriginalMsgID":
                        specialcolumn = true;
                        if((d as FileRecord29)._332149393 != null)
                            return "_2049591891." + Path + @"_332149393";
                        ret = false;
                        return "null";
                    case "ReplyToMsgID":
                        specialcolumn = true;
                        if((d as FileRecord29)._2141031626 != null)
                            return "_2049591891." + Path + @"_2141031626";
                        ret = false;
                        return "null";
                    case "MsgSender":
                        specialcolumn = true;
                        if((d as FileRecord29)._1924989523 != null)
                            return "_2049591891." + Path + @"_1924989523";
                        ret = false;
                        return "null";
                    case "SendDateTime":
                        ret = false;
                        specialcolumn = true;
                        if((d as FileRecord29).__702496624.HasValue)
                            return (d as FileRecord29).__702496624.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
                        ret = false;
                        return "null";
                    default:
                        // Names not listed here go to the inherited mapping.
                        return base.Match(item, Name, ref num, ref specialcolumn, out ret, out ok);
                }
            }

            public override string Match(RecordBase item, FileNode column, ref int num, ref bool specialcolumn, out bool ret, out bool ok)
            {
                // The column overload always uses the prefixed form.
                return BuildClause(item, column, true, ref num, ref specialcolumn, out ret, out ok);
            }

            /// <summary>
            /// Same mapping as the by-name Match, but prefix chooses whether the fixed qualifier
            /// comes before Path: FileID with prefix false returns only Path plus its suffix.
            /// FileID and MessageUri never read the record and never return null text.
            /// </summary>
            public override string BuildClause(RecordBase item, FileNode column, bool prefix, ref int num, ref bool specialcolumn, out bool ret, out bool ok)
            {
                ret = true;
                ok = true;
                // A column under a reference column resolves the record with that flag true;
                // columns without a parent use false.
                var d = ResolveItem(item, column.Parent != null ? column.Parent.IsReference : false);

                switch(column.Name)
                {
                    case "FileID":
                        specialcolumn = true;
                        if(prefix)
                            return "_2049591891." + Path + @"__390303800";
                        return Path + @"__390303800";
                    case "MessageUri":
                        specialcolumn = true;
                        if(!prefix)
                        {
                            return Path + @"__1123658831";
                        }
                        return "_2049591891." + Path + @"__1123658831";
                    case "MsgFromAlias":
                        specialcolumn = true;
                        if((d as FileRecord29).__187430618 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"__187430618";
                            else
                            return Path + @"__187430618";
                        }
                        ret = false;
                        return "null";
                    case "MsgFrom":
                        specialcolumn = true;
                        if((d as FileRecord29).__1212549068 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"__1212549068";
                            else
                            return Path + @"__1212549068";
                        }
                        ret = false;
                        return "null";
                    case "MsgSubject":
                        specialcolumn = true;
                        if((d as FileRecord29).__301142522 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"__301142522";
                            else
                            return Path + @"__301142522";
                        }
                        ret = false;
                        return "null";
                    case "ReceivedDateTime":
                        ret = false;
                        specialcolumn = true;
                        // The date text is the same whether or not prefix is set.
                        if((d as FileRecord29).__130370852.HasValue)
                            return (d as FileRecord29).__130370852.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
                        ret = false;
                        return "null";
                    case "GroupID":
                        specialcolumn = true;
                        if((d as FileRecord29)._865653210 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"_865653210";
                            else
                            return Path + @"_865653210";
                        }
                        ret = false;
                        return "null";
                    case "OriginalMsgID":
                        specialcolumn = true;
                        if((d as FileRecord29)._332149393 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"_332149393";
                            else
                            return Path + @"_332149393";
                        }
                        ret = false;
                        return "null";
                    case "ReplyToMsgID":
                        specialcolumn = true;
                        if((d as FileRecord29)._2141031626 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"_2141031626";
                            else
                            return Path + @"_2141031626";
                        }
                        ret = false;
                        return "null";
                    case "MsgSender":
                        specialcolumn = true;
                        if((d as FileRecord29)._1924989523 != null)
                        {
                            if(prefix)
                                return "_2049591891." + Path + @"_1924989523";
                            else
                            return Path + @"_1924989523";
                        }
                        ret = false;
                        return "null";
                    case "SendDateTime":
                        ret = false;
                        specialcolumn = true;
                        if((d as FileRecord29).__702496624.HasValue)
                            return (d as FileRecord29).__702496624.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " Utc";
                        ret = false;
                        return "null";
                    default:
                        // Column names not listed here go to the inherited clause builder.
                        return base.BuildClause(item, column, prefix, ref num, ref specialcolumn, out ret, out ok);
                }
            }
        }

        /// <summary>
        /// A query whose Enumerate sorts by Label, lets the Target and the listed columns' handlers
        /// reshape the sequence, then filters it.
        /// </summary>
        public class EmptyFieldSource<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of the columns whose handlers Enumerate appends; they are also passed to
            /// BuildPredicate. A null or empty array skips the appending step.
            /// </summary>
            protected string[] FieldNames = null;

            public EmptyFieldSource(string[] names)
            {
                this.FieldNames = names;
            }

            /// <summary>
            /// The copy shares the same names array and keeps ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new EmptyFieldSource<ItemType>(FieldNames) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Order of steps: sort, Target handler, column handlers, then the predicate built from
            /// item and FieldNames, joined with FilterExpression. Any step that clears ret makes it
            /// return null. ret starts true, so a run where nothing fails reports success.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry item, out bool ret)
            {
                ret = true;
                IEnumerable<ItemType> items;

                if(QueryContext.IsAscending)
                {
                    // An IQueryable source stays queryable, so the ordering and the later Where
                    // remain expression trees for its provider; other sources are sorted with LINQ
                    // to Objects.
                    if(this.Source is IQueryable<ItemType>)
                        items = (this.Source as IQueryable<ItemType>).OrderBy(d => (d as FileRecord29).Label);
                    else
                        items = (this.Source as IEnumerable<ItemType>).OrderBy(d => (d as FileRecord29).Label);
                }
                else
                {
                    // The same split for descending order.
                    if(this.Source is IQueryable<ItemType>)
                        items = Queryable.OrderByDescending(this.Source as IQueryable<ItemType>, d => (d as FileRecord29).Label);
                    else
                        items = (this.Source as IEnumerable<ItemType>).OrderByDescending(d => (d as FileRecord29).Label);
                }

                if(QueryContext.Target != null)
                {
                    // The Target's handler may replace items; ret false aborts the whole
                    // enumeration.
                    QueryContext.Target.Handler.Apply<ItemType>(ref items, out ret);
                    if(!ret)
                        return null;
                }

                if(FieldNames != null && FieldNames.Length > 0)
                {
                    var columns = QueryContext.Columns;
                    // Only columns named in FieldNames are considered. Reference columns and their
                    // children are skipped, as are names already in IncludedColumns, compared by
                    // name. Each remaining handler appends to items in the current direction.
                    var matched = columns.Where(d => FieldNames.Contains(d.Name));
                    var includedColumns = this.QueryContext.IncludedColumns;
                    foreach(var column in matched)
                    {
                        if(column.IsReference  ||  column.Parent != null && column.Parent.IsReference)
                            continue;

                        bool found = false;
                        foreach(var t in includedColumns)
                            if(t.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        if(!found)
                        {
                            AppendResult result;
                            column.Handler.Append<ItemType>(ref items, QueryContext.IsAscending, out result, out ret);
                            if(!ret)
                                return null;
                        }
                    }
                }

                var expression = (Expression<Func<ItemType, bool>>)null;
                Func<ItemType, bool> prefilter = null;
                Func<ItemType, bool> combined = null;

                // Uses FilterExpression's parameter, or else a "d" parameter created once and kept
                // on the instance. This way the body from BuildPredicate and FilterExpression's
                // body refer to the same ParameterExpression when joined by AndAlso below.
                var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : this.parameter = this.parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                BuildPredicate(item, FieldNames, parameter, out expression, out prefilter, out ret);
                if(!ret)
                    return null;

                if(FilterExpression != null)
                {
                    if(expression != null)
                    {
                        // The expression tree becomes the AndAlso of both bodies, and the
                        // in-memory delegate requires both prefilter and FilterPredicate to be
                        // true.
                        expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), parameter);
                        combined = d =>
                        {
                            return prefilter(d) && FilterPredicate(d);
                        };
                    }
                    else
                    {
                        // With no predicate of its own, FilterExpression serves as the tree and
                        // FilterPredicate as the delegate.
                        expression = FilterExpression;
                        prefilter = FilterPredicate;
                    }
                }

                if(expression != null)
                {
                    // A queryable sequence gets the expression tree; an in-memory one gets the
                    // combined delegate when it was built, otherwise prefilter. With no expression
                    // at all, items go back unfiltered.
                    if(items is IQueryable<ItemType>)
                        items = (items as IQueryable<ItemType>).Where(expression);
                    else
                        items = items.Where(combined != null ? combined : prefilter);
                }

                return items;
            }
        }

        public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names passed in at construction and carried over by Clone.
            /// </summary>
            protected string[] FieldNames = null;

            public NameSortQuery(string[] names)
            {
                this.FieldNames = names;
            }

            /// <summary>
            /// The copy shares the same names array and keeps ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NameSortQuery<ItemType>(FieldNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
