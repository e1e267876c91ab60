/*
 * Nested query classes that sort a source of file entries and then filter it. Each Enumerate
 * orders entries by one boolean mark (flagged, pinned or archived), then applies the primary
 * column's sorter, then appends sorts for the named filter columns that are not already sorted. It
 * then filters with a condition from BuildPredicate, joined with FilterExpression when one is set.
 * IQueryable sources are handled through expression trees and plain sequences through delegates.
 * Every step reports through the out success flag, and a failed step makes Enumerate return null.
 * Clone copies the filter names and ParameterExpr into a new instance.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView9 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FlagQueryClone<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Builds a deferred, sorted and filtered view of Source, keyed first on IsFlagged. It
            /// returns null with success false as soon as the primary sorter, a column append or
            /// BuildPredicate fails.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                success = true;
                System.Collections.Generic.IEnumerable<ItemType> result = null;
                // Ascending order puts false before true, so unflagged entries come first. For
                // example, entries A (flagged) and B (unflagged) yield B, A, and descending yields
                // A, B.
                if (QueryContext.SortAscending)
                {
                    // An IQueryable source keeps the key as an expression tree, so its provider
                    // can translate the ordering. Any other sequence falls back to Enumerable
                    // ordering with the same lambda compiled to a delegate.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsFlagged);
                    else
                        result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsFlagged);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsFlagged);
                    else
                        result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsFlagged);
                }
                // The primary column sorter receives result by ref and may replace it, typically
                // layering its key after the flag ordering. Without a primary column, success
                // keeps the true set above.
                if (QueryContext.PrimaryColumn != null)
                    QueryContext.PrimaryColumn.Sorter.ApplyTo<ItemType>(ref result, out success);
                if (!success)
                    return null;
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // This Where is deferred. FilterNames is read when the foreach below runs, and
                    // columns come back in AllColumns order, not FilterNames order.
                    System.Collections.Generic.IEnumerable<FileNode> columns = QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name));
                    foreach (FileNode column in columns)
                    {
                        // A column is skipped if it is disabled itself or if its direct parent is
                        // disabled. Only one parent level is checked.
                        if (column.IsDisabled || (column.Parent != null && column.Parent.IsDisabled))
                            continue;
                        // Names are compared against SortedColumns so a column that already drives
                        // the sort is not appended a second time. A column named in both lists
                        // keeps only its existing place in the ordering.
                        bool alreadySorted = false;
                        foreach (FileNode sorted in QueryContext.SortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            // Each appended column uses the same direction as the flag key, and
                            // appended columns stack in the order they were visited.
                            column.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out AppendResult appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                // AndAlso below may merge both lambda bodies only if they share one
                // ParameterExpression object. So FilterExpression's own parameter is preferred;
                // otherwise a cached parameter named d is created once and reused on later calls.
                System.Linq.Expressions.ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter != null ? parameter : (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                // BuildPredicate returns the same test in two forms: an expression for IQueryable
                // results and a delegate for in-memory ones. Either may come back null when there
                // is nothing to test.
                BuildPredicate(entry, FilterNames, param, out condition, out predicate, out success);
                if (!success)
                    return null;
                if (FilterExpression != null)
                {
                    if (condition != null)
                    {
                        // The built condition comes first and short-circuits, so
                        // FilterExpression's body is evaluated only for entries that pass it.
                        System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body);
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, param);
                        // The delegate mirrors the combined expression for sequences that are not
                        // queryable, in the same order.
                        combinedPredicate = new System.Func<ItemType, bool>(d => predicate.Invoke(d) && this.FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        // With no built condition, FilterExpression and FilterPredicate are used
                        // alone as the filter.
                        condition = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // When neither a built nor an external condition exists, the sorted sequence is
                // returned unfiltered.
                if (condition != null)
                {
                    // The check is made on result rather than Source because the sorters may have
                    // replaced it with a different sequence type.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(condition);
                    else
                        result = result.Where(combinedPredicate != null ? combinedPredicate : predicate);
                }
                // The LINQ operators applied in this method are deferred, so nothing runs against
                // Source until the caller enumerates the result.
                return result;
            }
        }

        /// <summary>
        /// Query that sorts entries on IsPinned, then applies the primary sorter and appends sorts
        /// for named columns. It then filters with BuildPredicate's condition, ANDed with
        /// FilterExpression when set, and takes the expression path for IQueryable results or the
        /// delegate path otherwise.
        /// </summary>
        public class PinnedFilter<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// These are the column names passed to BuildPredicate and used to pick columns for
            /// extra sorting. Null or empty means no columns are appended.
            /// </summary>
            protected string[] FilterNames = null;
            public PinnedFilter(string[] filterNames)
            {
                // The array reference is stored as given, so later changes to the caller's array
                // show up in this query.
                this.FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // The copy shares the same FilterNames array and ParameterExpr, but Source,
                // QueryContext and filter settings are not set here.
                IQueryCopy copy = new PinnedFilter<ItemType>(FilterNames);
                ((PinnedFilter<ItemType>)copy).ParameterExpr = ParameterExpr;
                return copy;
            }
            /// <summary>
            /// Follows the same pipeline as the flagged query, with IsPinned as the leading key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                success = true;
                System.Collections.Generic.IEnumerable<ItemType> result = null;
                // In ascending order, unpinned entries (false) come before pinned ones; descending
                // reverses this.
                if (QueryContext.SortAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsPinned);
                    else
                        result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsPinned);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsPinned);
                    else
                        result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsPinned);
                }
                if (QueryContext.PrimaryColumn != null)
                    QueryContext.PrimaryColumn.Sorter.ApplyTo<ItemType>(ref result, out success);
                if (!success)
                    return null;
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Columns are matched by exact Name through Contains, and duplicate names in
                    // FilterNames do not produce duplicate columns.
                    System.Collections.Generic.IEnumerable<FileNode> columns = QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name));
                    foreach (FileNode column in columns)
                    {
                        if (column.IsDisabled || (column.Parent != null && column.Parent.IsDisabled))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in QueryContext.SortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            // Failure of any single append abandons the whole query with a null
                            // result.
                            column.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out AppendResult appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                // The parameter is reused so the bodies joined by AndAlso refer to one parameter
                // object. Two separately created parameters named d would still be different
                // objects.
                System.Linq.Expressions.ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter != null ? parameter : (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                BuildPredicate(entry, FilterNames, param, out condition, out predicate, out success);
                if (!success)
                    return null;
                if (FilterExpression != null)
                {
                    if (condition != null)
                    {
                        System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body);
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, param);
                        // The lambda captures predicate and reads this.FilterPredicate each time
                        // it runs, not once when it is created.
                        combinedPredicate = new System.Func<ItemType, bool>(d => predicate.Invoke(d) && this.FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        condition = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // Queryable results get the expression form, and other sequences get the combined
                // delegate when one exists, or else the single predicate.
                if (condition != null)
                {
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(condition);
                    else
                        result = result.Where(combinedPredicate != null ? combinedPredicate : predicate);
                }
                return result;
            }
        }

        /// <summary>
        /// Query that orders entries by IsArchived before applying the primary sorter, appending
        /// sorts for named filter columns, and filtering with the built condition, which is joined
        /// with FilterExpression when both exist.
        /// </summary>
        public class ArchivedFilter<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected string[] FilterNames = null;
            public ArchivedFilter(string[] filterNames)
            {
                // Stores the caller's array by reference; null here turns off column appends.
                this.FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // The copy reuses FilterNames and ParameterExpr and nothing else from this
                // instance.
                IQueryCopy copy = new ArchivedFilter<ItemType>(FilterNames);
                ((ArchivedFilter<ItemType>)copy).ParameterExpr = ParameterExpr;
                return copy;
            }
            /// <summary>
            /// Same pipeline as the pinned and flagged queries, with IsArchived as the first sort
            /// key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                success = true;
                System.Collections.Generic.IEnumerable<ItemType> result = null;
                // Ascending order lists non-archived entries before archived ones.
                if (QueryContext.SortAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsArchived);
                    else
                        result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsArchived);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsArchived);
                    else
                        result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).IsArchived);
                }
                if (QueryContext.PrimaryColumn != null)
                    QueryContext.PrimaryColumn.Sorter.ApplyTo<ItemType>(ref result, out success);
                if (!success)
                    return null;
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode> columns = QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name));
                    foreach (FileNode column in columns)
                    {
                        if (column.IsDisabled || (column.Parent != null && column.Parent.IsDisabled))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in QueryContext.SortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            column.Sorter.Append<ItemType>(ref result, QueryContext.SortAscending, out AppendResult appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                // The chosen parameter is also the one passed to BuildPredicate, so the built
                // condition and FilterExpression can be combined over a single parameter.
                System.Linq.Expressions.ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (parameter != null ? parameter : (parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                BuildPredicate(entry, FilterNames, param, out condition, out predicate, out success);
                if (!success)
                    return null;
                if (FilterExpression != null)
                {
                    if (condition != null)
                    {
                        System.Linq.Expressions.BinaryExpression combined = System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body);
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combined, param);
                        combinedPredicate = new System.Func<ItemType, bool>(d => predicate.Invoke(d) && this.FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        condition = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // Filtering is added after all ordering, so the sort keys stay in force on the
                // filtered result.
                if (condition != null)
                {
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(condition);
                    else
                        result = result.Where(combinedPredicate != null ? combinedPredicate : predicate);
                }
                return result;
            }
        }

        public partial class FirstKeyQuery<ItemType> : FileListView9.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names of the columns this query works with, set only through the constructor.
            /// </summary>
            protected string[] FilterNames = null;
            public FirstKeyQuery(string[] filterNames)
            {
                this.FilterNames = filterNames;
            }
            public override IQueryCopy Clone()
            {
                // Like the other Clone methods, this shares FilterNames and ParameterExpr with the
                // new instance.
                IQueryCopy copy = new FirstKeyQuery<ItemType>(FilterNames);
                ((FirstKeyQuery<ItemType>)copy).ParameterExpr = ParameterExpr;
                return copy;
            }
        }
    }
}
