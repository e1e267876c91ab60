/*
 * Builds ordered, filtered sequences of file entries for the file list, with one query class for
 * each leading sort key: the read-only flag, the integer SortKey, or the nullable ArchiveProperty.
 * Each Enumerate runs the same pipeline on Source. It orders by its key in the direction of
 * QueryContext.SortAscending, lets the primary sort node continue that order, appends sorters for
 * named sort nodes not yet applied, then applies a Where built from BuildPredicate and any
 * FilterExpression. IQueryable sources stay on Queryable so their provider can translate the
 * trees, while other sources use Enumerable with delegates. A failing step returns null with
 * succeeded false, and no stage shown here enumerates the data.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FileListFilterOnlyQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Builds the query over Source without running it. A null result comes with succeeded
            /// false, so callers check the flag before using the sequence. template reaches only
            /// BuildPredicate.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry template, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> requested;
                FileNode[] applied;
                bool found;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression;
                System.Func<ItemType, bool> combinedFilter;
                System.Linq.Expressions.ParameterExpression param;
                // Starts true so a path that skips every fallible step reports success. Each
                // fallible step below overwrites it and returns null when it fails.
                succeeded = true;
                // IsReadOnly is the leading key. Ascending puts false before true, so writable
                // entries come first, and descending reverses that.
                if ((QueryContext.SortAscending))
                {
                    // Queryable keeps the lambda as an expression tree that the source's provider
                    // can translate. The Enumerable branch compiles it into a delegate that runs
                    // in memory.
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.OrderBy<ItemType, bool>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).IsReadOnly);
                    }
                    else
                    {
                        // The key is read through the FileEntry3 type, so in memory each element
                        // must be a FileEntry3 for the as cast to yield an entry.
                        items = System.Linq.Enumerable.OrderBy<ItemType, bool>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).IsReadOnly);
                    }
                }
                else
                {
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.OrderByDescending<ItemType, bool>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).IsReadOnly);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending<ItemType, bool>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).IsReadOnly);
                    }
                }
                // ContinueSort receives items by reference and may replace it. The leading key is
                // already in place when it runs.
                if ((QueryContext.PrimarySortNode != null))
                {
                    QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref items, out succeeded);
                    if ((succeeded == false))
                    {
                        return null;
                    }
                }
                // A null or empty FilterNames skips this block, so no secondary sorter is
                // appended.
                if (((this.FilterNames != null) && (this.FilterNames.Length > 0)))
                {
                    // This is a deferred Where over SortNodes, so nodes are visited in SortNodes
                    // order, not FilterNames order. With FilterNames {"Size","Name"} and SortNodes
                    // [Name, Size, Date], Name is appended before Size and Date is dropped.
                    // Contains matches names exactly and case-sensitively.
                    requested = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains<string>(this.FilterNames, d.Name));
                    // This snapshot of applied sorts is read once. Nodes appended in this loop are
                    // not added to it, so two requested nodes sharing one name would both be
                    // appended.
                    applied = QueryContext.AppliedSortNodes;
                    foreach (FileNode node in requested)
                    {
                        // A node is dropped when it or its direct parent is excluded. Only one
                        // level of parent is checked.
                        if (((node.IsExcluded || ((node.Parent != null) && node.Parent.IsExcluded))))
                        {
                            continue;
                        }
                        found = false;
                        // A node counts as applied when any applied node has the same name under
                        // ordinal string equality.
                        foreach (FileNode appliedNode in applied)
                        {
                            if ((appliedNode.Name == node.Name))
                            {
                                found = true;
                                break;
                            }
                        }
                        if ((found == false))
                        {
                            // Append also takes ref items and the current direction, so each
                            // secondary key follows the same ascending or descending choice as the
                            // leading key.
                            node.Sorter.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
                            if ((succeeded == false))
                            {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null;
                System.Func<ItemType, bool> firstFilter = null;
                combinedFilter = null;
                // The join below puts both bodies under one lambda, so BuildPredicate must build
                // over the same ParameterExpression object that the FilterExpression body refers
                // to. Any other parameter would leave the combined tree referring to an unbound
                // parameter.
                if ((this.FilterExpression != null))
                {
                    param = this.FilterExpression.Parameters[0];
                }
                else
                {
                    // Without a FilterExpression, one parameter named d is created on first use
                    // and cached on the instance, so later calls hand BuildPredicate the same
                    // object.
                    if ((this.parameter == null))
                    {
                        this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    param = this.parameter;
                }
                // BuildPredicate returns an expression tree and a delegate built from template and
                // FilterNames over param. A null filterExpression from it is treated below as no
                // condition from this source.
                this.BuildPredicate(template, this.FilterNames, param, out filterExpression, out firstFilter, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                // There are four cases. With both conditions, their AND is used. With only
                // FilterExpression, it is used alone. With only BuildPredicate's result, that
                // stands as is. With neither, items stays unfiltered.
                if ((this.FilterExpression != null))
                {
                    if ((filterExpression != null))
                    {
                        // AndAlso short-circuits, so FilterExpression's body is evaluated only for
                        // items that pass BuildPredicate's condition.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[1] { param });
                        // This is the delegate form of the combined tree, used by the in-memory
                        // branch. It captures firstFilter, which this path does not reassign
                        // afterwards.
                        combinedFilter = (d => (firstFilter(d) && this.FilterPredicate(d)));
                    }
                    else
                    {
                        filterExpression = this.FilterExpression;
                        // Sets the tree and the delegate together so that both branches below
                        // apply the same condition.
                        firstFilter = this.FilterPredicate;
                    }
                }
                // A null filterExpression means no condition, and items is returned ordered but
                // unfiltered.
                if ((filterExpression != null))
                {
                    // The test is on items, not Source, because the sorters above may have
                    // replaced the sequence. The filter follows whatever kind of sequence they
                    // left.
                    if ((items is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                    }
                    else
                    {
                        // combinedFilter is set only when both conditions exist. Otherwise
                        // firstFilter holds the single condition.
                        items = System.Linq.Enumerable.Where<ItemType>(items, (combinedFilter != null) ? combinedFilter : firstFilter);
                    }
                }
                // The result is still deferred: sorting and filtering run when the caller
                // enumerates it.
                return items;
            }
        }
        /// <summary>
        /// This query's leading key is the integer SortKey.
        /// </summary>
        public class PriorityOrderedQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names of sort nodes to append after the leading key, also handed to BuildPredicate.
            /// Null or empty means no nodes are appended.
            /// </summary>
            protected string[] FilterNames = null;
            public PriorityOrderedQuery(string[] filterNames)
            {
                this.FilterNames = filterNames;
            }
            /// <summary>
            /// Carries FilterNames and ParameterExpr into a new instance. The array is shared
            /// rather than copied, and the cached parameter is not copied here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new PriorityOrderedQuery<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
            }
            /// <summary>
            /// Runs the same pipeline as the read-only query, with SortKey as the leading key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry template, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> requested;
                FileNode[] applied;
                bool found;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression;
                System.Func<ItemType, bool> combinedFilter;
                System.Linq.Expressions.ParameterExpression param;
                succeeded = true;
                // Ascending orders SortKey from smallest to largest: keys 3, -1, 2 come out as -1,
                // 2, 3, and descending gives 3, 2, -1. Equal keys keep their source order in the
                // Enumerable branch, because Enumerable.OrderBy is stable.
                if ((QueryContext.SortAscending))
                {
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.OrderBy<ItemType, int>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).SortKey);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderBy<ItemType, int>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).SortKey);
                    }
                }
                else
                {
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.OrderByDescending<ItemType, int>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).SortKey);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending<ItemType, int>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).SortKey);
                    }
                }
                // The SortKey order must exist before ContinueSort runs, since it builds on items
                // passed by reference.
                if ((QueryContext.PrimarySortNode != null))
                {
                    QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref items, out succeeded);
                    if ((succeeded == false))
                    {
                        return null;
                    }
                }
                // Null or empty FilterNames again means no secondary sorters.
                if (((this.FilterNames != null) && (this.FilterNames.Length > 0)))
                {
                    requested = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains<string>(this.FilterNames, d.Name));
                    applied = QueryContext.AppliedSortNodes;
                    foreach (FileNode node in requested)
                    {
                        // The same exclusion rule applies: the node is dropped if it or its direct
                        // parent is excluded.
                        if (((node.IsExcluded || ((node.Parent != null) && node.Parent.IsExcluded))))
                        {
                            continue;
                        }
                        found = false;
                        foreach (FileNode appliedNode in applied)
                        {
                            if ((appliedNode.Name == node.Name))
                            {
                                found = true;
                                break;
                            }
                        }
                        if ((found == false))
                        {
                            // A failed append stops the whole query, and the sorters appended
                            // before it are discarded along with items.
                            node.Sorter.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
                            if ((succeeded == false))
                            {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null;
                System.Func<ItemType, bool> firstFilter = null;
                combinedFilter = null;
                // Reuses FilterExpression's own parameter so that the AndAlso join below stays
                // bound to one parameter.
                if ((this.FilterExpression != null))
                {
                    param = this.FilterExpression.Parameters[0];
                }
                else
                {
                    if ((this.parameter == null))
                    {
                        this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    param = this.parameter;
                }
                // Any failure inside BuildPredicate discards all of the ordering built above.
                this.BuildPredicate(template, this.FilterNames, param, out filterExpression, out firstFilter, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                // The rules for combining the two conditions match the read-only query's.
                if ((this.FilterExpression != null))
                {
                    if ((filterExpression != null))
                    {
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[1] { param });
                        combinedFilter = (d => (firstFilter(d) && this.FilterPredicate(d)));
                    }
                    else
                    {
                        filterExpression = this.FilterExpression;
                        firstFilter = this.FilterPredicate;
                    }
                }
                if ((filterExpression != null))
                {
                    // Queryable Where takes the tree and Enumerable Where takes the delegate. Both
                    // encode the same condition.
                    if ((items is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.Where<ItemType>(items, (combinedFilter != null) ? combinedFilter : firstFilter);
                    }
                }
                return items;
            }
        }
        /// <summary>
        /// This query's leading key is the nullable ArchiveProperty, so entries fall into three
        /// groups: null, false and true.
        /// </summary>
        public class TriStateOrderedQuery<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected string[] FilterNames = null;
            public TriStateOrderedQuery(string[] filterNames)
            {
                this.FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // Like the other Clone methods, this shares the FilterNames array with the
                // instance it copies.
                return new TriStateOrderedQuery<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
            }
            /// <summary>
            /// Runs the same pipeline with ArchiveProperty as a Nullable&lt;bool&gt; leading key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry template, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> requested;
                FileNode[] applied;
                bool found;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression;
                System.Func<ItemType, bool> combinedFilter;
                System.Linq.Expressions.ParameterExpression param;
                succeeded = true;
                // With the default comparer for Nullable<bool>, null sorts lowest. Values true,
                // null, false come out as null, false, true ascending and as true, false, null
                // descending.
                if ((QueryContext.SortAscending))
                {
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        // On the Queryable branch, where nulls land depends on how the provider
                        // translates the tree.
                        items = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).ArchiveProperty);
                    }
                    else
                    {
                        // The in-memory key is read through FileEntry3, just as in the other two
                        // queries.
                        items = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).ArchiveProperty);
                    }
                }
                else
                {
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(System.Linq.Queryable.AsQueryable<ItemType>(Source), d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).ArchiveProperty);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).ArchiveProperty);
                    }
                }
                // ContinueSort builds on the ArchiveProperty order already in items.
                if ((QueryContext.PrimarySortNode != null))
                {
                    QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref items, out succeeded);
                    if ((succeeded == false))
                    {
                        return null;
                    }
                }
                if (((this.FilterNames != null) && (this.FilterNames.Length > 0)))
                {
                    // Requested nodes are visited in SortNodes order, and names are matched
                    // exactly.
                    requested = System.Linq.Enumerable.Where<FileNode>(QueryContext.SortNodes, d => System.Linq.Enumerable.Contains<string>(this.FilterNames, d.Name));
                    applied = QueryContext.AppliedSortNodes;
                    foreach (FileNode node in requested)
                    {
                        // An excluded node, or one whose direct parent is excluded, is never
                        // appended.
                        if (((node.IsExcluded || ((node.Parent != null) && node.Parent.IsExcluded))))
                        {
                            continue;
                        }
                        found = false;
                        // A linear scan of the applied snapshot. The first name match is enough to
                        // skip the node.
                        foreach (FileNode appliedNode in applied)
                        {
                            if ((appliedNode.Name == node.Name))
                            {
                                found = true;
                                break;
                            }
                        }
                        if ((found == false))
                        {
                            // The secondary key takes the same direction as the ArchiveProperty
                            // order.
                            node.Sorter.Append<ItemType>(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
                            if ((succeeded == false))
                            {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null;
                System.Func<ItemType, bool> firstFilter = null;
                combinedFilter = null;
                if ((this.FilterExpression != null))
                {
                    param = this.FilterExpression.Parameters[0];
                }
                else
                {
                    // The parameter is created once per instance and reused on later calls.
                    if ((this.parameter == null))
                    {
                        this.parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    param = this.parameter;
                }
                // BuildPredicate works over the same param that any FilterExpression body refers
                // to.
                this.BuildPredicate(template, this.FilterNames, param, out filterExpression, out firstFilter, out succeeded);
                if ((succeeded == false))
                {
                    return null;
                }
                if ((this.FilterExpression != null))
                {
                    if ((filterExpression != null))
                    {
                        // The combined tree reuses param so that both bodies share one bound
                        // parameter.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[1] { param });
                        combinedFilter = (d => (firstFilter(d) && this.FilterPredicate(d)));
                    }
                    else
                    {
                        filterExpression = this.FilterExpression;
                        firstFilter = this.FilterPredicate;
                    }
                }
                // Without any condition, the ordered sequence is returned as is.
                if ((filterExpression != null))
                {
                    if ((items is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                    }
                    else
                    {
                        // In memory, the combined delegate is used when both conditions exist, and
                        // the single one otherwise.
                        items = System.Linq.Enumerable.Where<ItemType>(items, (combinedFilter != null) ? combinedFilter : firstFilter);
                    }
                }
                // Execution stays deferred until the caller enumerates the result.
                return items;
            }
        }
        public partial class ActiveFilter<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Starts null, then takes whatever the constructor receives, null included.
            /// </summary>
            protected string[] FilterNames = null;
            public ActiveFilter(string[] filterNames)
            {
                this.FilterNames = filterNames;
            }
            /// <summary>
            /// Only FilterNames and ParameterExpr are set on the copy, and the filter-name array is
            /// shared with the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ActiveFilter<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
            }
        }
    }
}
