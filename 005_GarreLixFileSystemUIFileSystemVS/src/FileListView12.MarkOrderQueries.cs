/*
 * Nested query classes of FileListView12 that order file entries first by one boolean flag
 * (IsPinned, IsStarred or IsArchived) and then narrow the result. BuildQuery takes ascending or
 * descending order from QueryContext.SortAscending and stays on the provider's IQueryable path
 * when Source is one. It then lets the context's primary sort node continue the order, appends the
 * sorters of the named nodes, and applies a filter from BuildFilter joined with ExtraFilter. Any
 * step that reports failure makes BuildQuery set ok to false and return null. CloneQuery copies
 * carry the FileNames array and ParameterExpr into a new instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView12 : DependencyObject, IPagedDocument
    {
        public partial class PinnedOrderQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsDevice (_1906627346).
            protected override string[] SortFields { get { return new[] { "IsDevice" }; } }
            /// <summary>
            /// Returns the ordered, filtered sequence for entry. On success ok is true and a
            /// sequence comes back; when the primary sorter, an appended sorter or BuildFilter
            /// fails, ok is false and the result is null. Each later sort step receives the
            /// sequence the earlier one produced, so the steps cannot be reordered freely.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> items = default(IEnumerable<ItemType>);
                // ok starts true, so a run with no primary node, no names and no filter failure
                // reports success.
                ok = true;
                // Ordering on a bool key puts false before true. Ascending therefore lists
                // unpinned entries before pinned ones, and descending lists pinned ones first;
                // e.g. flags [true,false,true] ascending give [false,true,true].
                if (QueryContext.SortAscending)
                {
                    // When Source is IQueryable, the lambda becomes an expression tree for the
                    // provider. Otherwise it runs in memory, where each item has to be a
                    // FileEntry15: the as-cast yields null for any other type, and reading
                    // IsPinned on null throws.
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsPinned);
                    else
                        items = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsPinned);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsPinned);
                    else
                        items = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsPinned);
                }
                // With no primary sort node, the flag order alone reaches the next step.
                if (QueryContext.PrimarySortNode != null)
                {
                    // The sorter receives items by ref and may replace it. If it reports ok false,
                    // the whole query is abandoned with null instead of being returned
                    // half-ordered.
                    QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref items, out ok);
                    if (false == ok) { return null; }
                }
                // A null or empty FileNames skips appending any extra sorters.
                if (FileNames != null && FileNames.Length > 0)
                {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] allNodes = QueryContext.SortNodes;
                    // Where keeps the order of QueryContext.SortNodes, not of FileNames, so
                    // sorters are appended in node order. A name matches only by exact,
                    // case-sensitive string equality.
                    IEnumerable<FileNode> selectedNodes = allNodes.Where(d => FileNames.Contains(d.Name));
                    AppendResult appendResult = default(AppendResult);
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] fixedNodes = QueryContext.FixedSortNodes;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in selectedNodes)
                    {
                        // Because && binds tighter than ||, a node is skipped when it is disabled
                        // itself or when it has a disabled parent. A node without a parent is
                        // checked only on its own flag.
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled) continue;
                        bool found = false;
                        // Nodes whose name also appears among the fixed sort nodes are left out;
                        // e.g. FileNames {"Size","Date"} with a fixed node "Date" appends only the
                        // Size sorter, provided that node is enabled.
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fixedNode in fixedNodes)
                        {
                            if (fixedNode.Name == node.Name) { found = true; break; }
                        }
                        if (false == found)
                        {
                            // Each appended sorter gets the same direction as the flag order, and
                            // the first failing Append ends the query with null.
                            node.Sorter.Append<ItemType>(ref items, (true == QueryContext.SortAscending), out appendResult, out ok);
                            if (false == ok) { return null; }
                        }
                    }
                }
                // filterExpr serves IQueryable sequences and filter serves in-memory ones.
                // combinedFilter is set only when both BuildFilter and ExtraFilter yield a
                // condition.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                System.Func<ItemType, bool> filter = null;
                System.Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // When ExtraFilter exists, its own parameter is passed to BuildFilter. Both lambda
                // bodies then refer to the same ParameterExpression and can be joined by AndAlso
                // below without rewriting either tree.
                if (ExtraFilter != null) parameter = ExtraFilter.Parameters[0];
                else
                {
                    // Without ExtraFilter, a parameter named d is created on first need and reused
                    // on later calls while DefaultParameter stays set.
                    if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter supplies the condition for entry and FileNames both as an expression
                // and as a delegate, and ok false stops the query. The code below treats a null
                // filterExpr as no condition from it.
                BuildFilter(entry, FileNames, parameter, out filterExpr, out filter, out ok);
                if (false == ok) return null;
                if (ExtraFilter != null)
                {
                    if (filterExpr != null)
                    {
                        // Both bodies share parameter, so the new lambda accepts an item only when
                        // both conditions hold; e.g. an item that passes BuildFilter but fails
                        // ExtraFilter is dropped.
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, ExtraFilter.Body), parameter);
                        // The in-memory counterpart joins the two delegates with short-circuit &&,
                        // so ExtraFilterFunc is not called for items that filter already rejects.
                        combinedFilter = (d => filter(d) && ExtraFilterFunc(d));
                    }
                    else
                    {
                        // With no condition from BuildFilter, ExtraFilter and its delegate stand
                        // alone.
                        filterExpr = ExtraFilter;
                        filter = ExtraFilterFunc;
                    }
                }
                // The test is on the current items, which after the sort steps may differ from
                // Source. Queryable sequences get the expression; others get combinedFilter when
                // present, else filter. When filterExpr is null, the ordered sequence is returned
                // unfiltered.
                if (filterExpr != null) items = (items is IQueryable<ItemType> ? items.AsQueryable().Where(filterExpr) : items.Where(combinedFilter != null ? combinedFilter : filter));
                return items;
            }
        }
        /// <summary>
        /// Follows the same steps as the pinned query, keyed on IsStarred, with the names that
        /// select extra sorters fixed at construction.
        /// </summary>
        public class StarredOrderQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected string[] FileNames = null;
            /// <summary>
            /// The array is kept by reference, so later changes the caller makes to it affect this
            /// query and its clones.
            /// </summary>
            public StarredOrderQuery(string[] fileNames) { FileNames = fileNames; }
            public override IQueryCopy CloneQuery()
            {
                // The copy shares the FileNames array and takes the same ParameterExpr. Its other
                // fields keep the values construction gives them.
                var copy = new FileListView12.StarredOrderQuery<ItemType>(FileNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> items = default(IEnumerable<ItemType>);
                ok = true;
                // Descending puts starred entries ahead of unstarred ones, since true orders after
                // false.
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsStarred);
                    else
                        items = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsStarred);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsStarred);
                    else
                        items = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsStarred);
                }
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref items, out ok);
                    if (false == ok) { return null; }
                }
                if (FileNames != null && FileNames.Length > 0)
                {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] allNodes = QueryContext.SortNodes;
                    IEnumerable<FileNode> selectedNodes = allNodes.Where(d => FileNames.Contains(d.Name));
                    AppendResult appendResult = default(AppendResult);
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] fixedNodes = QueryContext.FixedSortNodes;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in selectedNodes)
                    {
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled) continue;
                        bool found = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fixedNode in fixedNodes)
                        {
                            if (fixedNode.Name == node.Name) { found = true; break; }
                        }
                        if (false == found)
                        {
                            // Appending happens after ContinueSort, so appended sorters work on
                            // the sequence the primary node produced.
                            node.Sorter.Append<ItemType>(ref items, (true == QueryContext.SortAscending), out appendResult, out ok);
                            if (false == ok) { return null; }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                System.Func<ItemType, bool> filter = null;
                System.Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (ExtraFilter != null) parameter = ExtraFilter.Parameters[0];
                else
                {
                    if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildFilter(entry, FileNames, parameter, out filterExpr, out filter, out ok);
                if (false == ok) return null;
                if (ExtraFilter != null)
                {
                    if (filterExpr != null)
                    {
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, ExtraFilter.Body), parameter);
                        combinedFilter = (d => filter(d) && ExtraFilterFunc(d));
                    }
                    else
                    {
                        filterExpr = ExtraFilter;
                        filter = ExtraFilterFunc;
                    }
                }
                // Filtering comes last and applies to the fully ordered sequence. The result keeps
                // that order, because Where does not reorder.
                if (filterExpr != null) items = (items is IQueryable<ItemType> ? items.AsQueryable().Where(filterExpr) : items.Where(combinedFilter != null ? combinedFilter : filter));
                return items;
            }
        }
        /// <summary>
        /// Orders by IsArchived, then runs the same later steps as the other flag queries.
        /// </summary>
        public class ArchivedOrderQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsUptodate (__945901087).
            protected override string[] SortFields { get { return new[] { "IsUptodate" }; } }
            protected string[] FileNames = null;
            public ArchivedOrderQuery(string[] fileNames) { FileNames = fileNames; }
            public override IQueryCopy CloneQuery()
            {
                // As in the other clones, only FileNames and ParameterExpr are carried over
                // explicitly.
                var copy = new FileListView12.ArchivedOrderQuery<ItemType>(FileNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }
            public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> items = default(IEnumerable<ItemType>);
                ok = true;
                // Ascending puts entries with IsArchived false first; e.g. flags [true,false]
                // become [false,true].
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsArchived);
                    else
                        items = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsArchived);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsArchived);
                    else
                        items = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).IsArchived);
                }
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref items, out ok);
                    // Each null return in this method comes with ok set to false.
                    if (false == ok) { return null; }
                }
                if (FileNames != null && FileNames.Length > 0)
                {
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] allNodes = QueryContext.SortNodes;
                    IEnumerable<FileNode> selectedNodes = allNodes.Where(d => FileNames.Contains(d.Name));
                    AppendResult appendResult = default(AppendResult);
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] fixedNodes = QueryContext.FixedSortNodes;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in selectedNodes)
                    {
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled) continue;
                        bool found = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode fixedNode in fixedNodes)
                        {
                            if (fixedNode.Name == node.Name) { found = true; break; }
                        }
                        // found stays false when fixedNodes is empty, so every enabled selected
                        // node then gets its sorter appended.
                        if (false == found)
                        {
                            node.Sorter.Append<ItemType>(ref items, (true == QueryContext.SortAscending), out appendResult, out ok);
                            if (false == ok) { return null; }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpr = null;
                System.Func<ItemType, bool> filter = null;
                System.Func<ItemType, bool> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (ExtraFilter != null) parameter = ExtraFilter.Parameters[0];
                else
                {
                    // The created parameter has the ItemType type, matching the Func<ItemType,
                    // bool> lambdas it is used in.
                    if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildFilter(entry, FileNames, parameter, out filterExpr, out filter, out ok);
                if (false == ok) return null;
                if (ExtraFilter != null)
                {
                    if (filterExpr != null)
                    {
                        filterExpr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, ExtraFilter.Body), parameter);
                        combinedFilter = (d => filter(d) && ExtraFilterFunc(d));
                    }
                    else
                    {
                        filterExpr = ExtraFilter;
                        filter = ExtraFilterFunc;
                    }
                }
                if (filterExpr != null) items = (items is IQueryable<ItemType> ? items.AsQueryable().Where(filterExpr) : items.Where(combinedFilter != null ? combinedFilter : filter));
                return items;
            }
        }
        public partial class FlagSortedView<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names given at construction, passed on unchanged to each clone.
            /// </summary>
            protected string[] FileNames = null;
            public FlagSortedView(string[] fileNames) { FileNames = fileNames; }
            public override IQueryCopy CloneQuery()
            {
                // The copy has the same generic ItemType and shares the FileNames array and
                // ParameterExpr with this instance.
                var copy = new FileListView12.FlagSortedView<ItemType>(FileNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }
        }
    }
}
