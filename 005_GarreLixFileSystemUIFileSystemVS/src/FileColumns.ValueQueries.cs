/*
 * BoolQuery, DateQuery and LongQuery share one ApplyQuery pipeline that turns Source into an
 * ordered, filtered sequence of file entries. It sorts by one member of FileRecord31 in the
 * direction QueryContext.SortAscending gives, then lets the active node's column reshape the
 * result. Next it appends the columns of requested nodes that are neither disabled nor excluded,
 * and finally narrows the result with the predicate from BuildPredicate ANDed with any
 * FilterExpression. A failure at any step is reported through succeeded and returns null rather
 * than a partial sequence. IQueryable sources keep expression trees throughout, while plain
 * enumerables get delegates.
 */
#pragma warning disable 0169,0219,0414,1591

using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{

    public partial class FileColumns : global::System.Windows.DependencyObject, IPagedDocument
    {

        public partial class BoolQuery<ItemType> : QueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Sorts on _1614066864; entry is used only by BuildPredicate, and every other step
            /// works from Source, QueryContext and the filter members.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                // Starts as true so that a call which skips both the active-node step and the
                // append step still reports success.
                succeeded = true;
                // Queryable.OrderBy is chosen for IQueryable sources so the key selector stays an
                // expression tree for the provider; otherwise Enumerable.OrderBy runs the lambda
                // in memory. The in-memory path reads the key through an as cast, so each item
                // must be a FileRecord31 or the read throws on enumeration. Both paths are
                // deferred and nothing is sorted yet.
                global::System.Collections.Generic.IEnumerable<ItemType> result = (
                QueryContext.SortAscending ?
                (Source is global::System.Linq.IQueryable<ItemType> ?
                  ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(
                  (d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1614066864)
                : (
                  Source.OrderBy((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1614066864)))
                : (
                (Source is global::System.Linq.IQueryable<ItemType> ?
                 (global::System.Collections.Generic.IEnumerable<ItemType>)((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(
                 (d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1614066864)
                : (
                 Source.OrderByDescending((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1614066864)))
                ));
                // Apply may replace result through ref, for example with a narrower or re-sorted
                // sequence. A failure abandons the whole query before any names are appended.
                if (QueryContext.ActiveNode != null)
                {
                    QueryContext.ActiveNode.Column.Apply(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // For each node in QueryContext.Nodes whose Name is in requestedNames, the node is
                // skipped if it or its direct parent is disabled, or if any ExcludedNodes entry
                // has the same Name; otherwise its column appends to result in the current sort
                // direction. Example: names {A, B}, nodes A, B and C, with B excluded, so only A
                // appends. A skipped node leaves succeeded true, because any earlier false has
                // already returned.
                if (requestedNames != null && requestedNames.Length > 0)
                { global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult; foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in QueryContext.Nodes.Where((d) => requestedNames.Contains(d.Name))) { if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;bool excluded = false;global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] excludedNodes = QueryContext.ExcludedNodes;foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode other in excludedNodes) { if (other.Name == node.Name) {excluded = true;break;} }if (!excluded) node.Column.Append(ref result, QueryContext.SortAscending, out appendResult, out succeeded);if (!succeeded)return null; } 
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType      , bool>> expression = null;
                global::System.Func<ItemType , bool> predicate = null;
                global::System.Func<ItemType , bool> combined = null;
                // Reusing FilterExpression's own parameter lets its body be joined with the built
                // body under one ParameterExpression. Without a filter, defaultParameter is
                // created once as "d" and cached for later calls. BuildPredicate then fills
                // expression and predicate from entry and the names, and its failure returns null.
                global::System.Linq.Expressions.ParameterExpression parameter = ( this.FilterExpression != null ? FilterExpression.Parameters[0] : (defaultParameter ?? (defaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) );                this.BuildPredicate(entry, requestedNames, parameter, out expression, out predicate, out succeeded);if (!succeeded)return null;
                if (this.FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // AndAlso needs both bodies to refer to the same parameter, which the
                        // shared parameter above ensures. The delegate twin short-circuits the
                        // same way, so FilterPredicate runs only for items predicate accepts.
                        expression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType , bool>>(global::System.Linq.Expressions.Expression.AndAlso(expression.Body, this.FilterExpression.Body), new[]{parameter});
                        combined = (ItemType d) => (predicate(d) && this.FilterPredicate(d));
                    }
                    else
                    { expression = this.FilterExpression; predicate = this.FilterPredicate; }
                }
                // With no expression from either source, the sorted and appended result is
                // returned unfiltered. IQueryable results take the expression tree. Enumerable
                // results take combined when both parts exist, or else the single predicate.
                if (expression != null)
                    if (result is global::System.Linq.IQueryable<ItemType>)
                        result = ((global::System.Linq.IQueryable<ItemType>)result).Where(expression);
                    else
                        result = result.Where((combined ?? predicate));
                // Still lazy: the sorting, appending and filtering all run when the caller
                // enumerates.
                return result;
            }
        }

        /// <summary>
        /// Runs the same pipeline as BoolQuery but sorts on __2089201813, and stores the names it
        /// was built with for both the append step and BuildPredicate.
        /// </summary>
        public class DateQuery<ItemType> : QueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names are matched against FileNode.Name; null or empty skips the append step
            /// entirely.
            /// </summary>
            protected string[] requestedNames = null;

            /// <summary>
            /// Keeps the caller's array itself, so later changes to that array are seen by this
            /// query.
            /// </summary>
            public DateQuery(string[] names) { this.requestedNames = names; }

            public override IQueryCopy Clone()
            {
                // The copy shares the same names array and carries over ParameterExpr. No other
                // state is set by this initializer, so Source and the filter members start at the
                // defaults of a new instance.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.DateQuery<ItemType>(this.requestedNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// Same sequence as BoolQuery.ApplyQuery: sort, active-node Apply, append, then filter,
            /// with null returned on any failure.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                succeeded = true;
                // The sort key is __2089201813; an IQueryable source gets Queryable.OrderBy or
                // OrderByDescending with an expression tree, and any other source gets the
                // in-memory form.
                global::System.Collections.Generic.IEnumerable<ItemType> result = (
                QueryContext.SortAscending ?
                (Source is global::System.Linq.IQueryable<ItemType> ?
                  ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(
                  (d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__2089201813)
                : (
                  Source.OrderBy((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__2089201813)))
                : (
                (Source is global::System.Linq.IQueryable<ItemType> ?
                 (global::System.Collections.Generic.IEnumerable<ItemType>)((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(
                 (d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__2089201813)
                : (
                 Source.OrderByDescending((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__2089201813)))
                ));
                if (QueryContext.ActiveNode != null)
                {
                    QueryContext.ActiveNode.Column.Apply(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Disabled nodes, nodes with a disabled direct parent, and names listed in
                // ExcludedNodes are passed over; each remaining match appends, and any failed
                // append stops the query.
                if (requestedNames != null && requestedNames.Length > 0)
                { global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult; foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in QueryContext.Nodes.Where((d) => requestedNames.Contains(d.Name))) { if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;bool excluded = false;global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] excludedNodes = QueryContext.ExcludedNodes;foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode other in excludedNodes) { if (other.Name == node.Name) {excluded = true;break;} }if (!excluded) node.Column.Append(ref result, QueryContext.SortAscending, out appendResult, out succeeded);if (!succeeded)return null; } 
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType      , bool>> expression = null;
                global::System.Func<ItemType , bool> predicate = null;
                global::System.Func<ItemType , bool> combined = null;
                // The parameter is taken from FilterExpression when one exists, so the later
                // AndAlso stays valid; otherwise the cached "d" parameter is used.
                global::System.Linq.Expressions.ParameterExpression parameter = ( this.FilterExpression != null ? FilterExpression.Parameters[0] : (defaultParameter ?? (defaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) );                this.BuildPredicate(entry, requestedNames, parameter, out expression, out predicate, out succeeded);if (!succeeded)return null;
                if (this.FilterExpression != null)
                {
                    if (expression != null)
                    {
                        expression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType , bool>>(global::System.Linq.Expressions.Expression.AndAlso(expression.Body, this.FilterExpression.Body), new[]{parameter});
                        combined = (ItemType d) => (predicate(d) && this.FilterPredicate(d));
                    }
                    else
                    { expression = this.FilterExpression; predicate = this.FilterPredicate; }
                }
                // IQueryable results are filtered by the expression tree, and other results by
                // combined or predicate.
                if (expression != null)
                    if (result is global::System.Linq.IQueryable<ItemType>)
                        result = ((global::System.Linq.IQueryable<ItemType>)result).Where(expression);
                    else
                        result = result.Where((combined ?? predicate));
                return result;
            }
        }

        /// <summary>
        /// Runs the same pipeline again with __1918805074 as the sort key, keeping its own
        /// requested names.
        /// </summary>
        public class LongQuery<ItemType> : QueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Null or empty means no node columns are appended; otherwise each name selects nodes
            /// by exact Name match.
            /// </summary>
            protected string[] requestedNames = null;

            /// <summary>
            /// Stores the array reference without copying it.
            /// </summary>
            public LongQuery(string[] names) { this.requestedNames = names; }

            public override IQueryCopy Clone()
            {
                // Names are shared with the original and ParameterExpr is copied; nothing else is
                // carried over here.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.LongQuery<ItemType>(this.requestedNames) { ParameterExpr = this.ParameterExpr };
            }

            public override global::System.Collections.Generic.IEnumerable<ItemType> ApplyQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                succeeded = true;
                // Ascending or descending order on __1918805074 follows
                // QueryContext.SortAscending, read once here and again when columns append.
                global::System.Collections.Generic.IEnumerable<ItemType> result = (
                QueryContext.SortAscending ?
                (Source is global::System.Linq.IQueryable<ItemType> ?
                  ((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(
                  (d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1918805074)
                : (
                  Source.OrderBy((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1918805074)))
                : (
                (Source is global::System.Linq.IQueryable<ItemType> ?
                 (global::System.Collections.Generic.IEnumerable<ItemType>)((global::System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(
                 (d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1918805074)
                : (
                 Source.OrderByDescending((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1918805074)))
                ));
                if (QueryContext.ActiveNode != null)
                {
                    QueryContext.ActiveNode.Column.Apply(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Example: names {A} and node A whose parent is disabled, so nothing appends and
                // the sorted result goes on to filtering unchanged.
                if (requestedNames != null && requestedNames.Length > 0)
                { global::GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult appendResult; foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode node in QueryContext.Nodes.Where((d) => requestedNames.Contains(d.Name))) { if (node.IsDisabled || (node.Parent != null && node.Parent.IsDisabled)) continue;bool excluded = false;global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] excludedNodes = QueryContext.ExcludedNodes;foreach (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode other in excludedNodes) { if (other.Name == node.Name) {excluded = true;break;} }if (!excluded) node.Column.Append(ref result, QueryContext.SortAscending, out appendResult, out succeeded);if (!succeeded)return null; } 
                }
                global::System.Linq.Expressions.Expression<global::System.Func<ItemType      , bool>> expression = null;
                global::System.Func<ItemType , bool> predicate = null;
                global::System.Func<ItemType , bool> combined = null;
                // BuildPredicate receives the shared parameter so any expression it returns can be
                // joined with FilterExpression's body.
                global::System.Linq.Expressions.ParameterExpression parameter = ( this.FilterExpression != null ? FilterExpression.Parameters[0] : (defaultParameter ?? (defaultParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) );                this.BuildPredicate(entry, requestedNames, parameter, out expression, out predicate, out succeeded);if (!succeeded)return null;
                if (this.FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // Both conditions must hold; the tree form serves IQueryable results and
                        // combined serves in-memory ones.
                        expression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType , bool>>(global::System.Linq.Expressions.Expression.AndAlso(expression.Body, this.FilterExpression.Body), new[]{parameter});
                        combined = (ItemType d) => (predicate(d) && this.FilterPredicate(d));
                    }
                    else
                    { expression = this.FilterExpression; predicate = this.FilterPredicate; }
                }
                // No filter at all leaves result exactly as sorting and appending produced it.
                if (expression != null)
                    if (result is global::System.Linq.IQueryable<ItemType>)
                        result = ((global::System.Linq.IQueryable<ItemType>)result).Where(expression);
                    else
                        result = result.Where((combined ?? predicate));
                return result;
            }
        }

        public partial class DateSortQuery2<ItemType> : QueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Holds the column names handed to the constructor, stored as given.
            /// </summary>
            protected string[] ColumnNames = null;

            /// <summary>
            /// The names array is kept by reference.
            /// </summary>
            public DateSortQuery2(string[] names) { this.ColumnNames = names; }

            public override IQueryCopy Clone()
            {
                // The copy reuses ColumnNames and ParameterExpr; no other state is set by this
                // initializer.
                return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns.DateSortQuery2<ItemType>(this.ColumnNames) { ParameterExpr = this.ParameterExpr };
            }
        }

    }

}
