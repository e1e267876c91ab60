/*
 * Builds a lazy sequence of file entries for a list view, ordered by NameKey and then narrowed by
 * column sorters and filter predicates. Enumerate orders Source in the direction set by
 * QueryContext.IsAscending. It then lets the context's sort column and the named filter columns
 * refine that order, and finally attaches the predicate from BuildPredicate, joined with
 * FilterExpression when one is set. If any step fails, the method returns null and success is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView17
    {
        public partial class NameListFilter<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Функции

            /// <summary>
            /// Returns a deferred query; the standard LINQ operators used here run only when the
            /// caller enumerates the result.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> result;

                // Starts true because both sorting steps below may be skipped; BuildPredicate sets
                // the final value.
                success = true;
                IEnumerable<ItemType> oEnumerable;
                if (QueryContext.IsAscending)
                {
                    // For an IQueryable source, the order stays an expression tree that a query
                    // provider can translate; any other source is ordered in memory.
                    if (Source is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)Source).
        AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).NameKey);
                    else
                        oEnumerable = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).NameKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)Source).
        AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).NameKey);
                    else
                        oEnumerable = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).NameKey);
                }

                if (QueryContext.SortColumn != null)
                {
                    // The sorter receives the sequence by reference and may replace it; if it
                    // fails, the whole query is abandoned.
                    QueryContext.SortColumn.Sorter.ApplySort<ItemType>(ref oEnumerable, out success);
                    if (!success)
                    {
                        result = null;
                        return result;
                    }
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Columns are matched to filter names by exact Name, so a name that matches no
                    // column is ignored.
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in columns)
                    {
                        // A column hidden directly, or through its parent, adds no sort key.
                        if (column.IsExcluded || column.Parent != null && column.Parent.IsExcluded)
                            continue;
                        Boolean alreadySorted = false;
                        // A column already in SortedColumns is not appended again; for example,
                        // with filter names Size and Date and Size already sorted, only Date is
                        // appended.
                        foreach (FileNode sortedColumn in sortedColumns)
                        {
                            if (sortedColumn.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            // Each appended key uses the same direction as the NameKey order.
                            column.Sorter.Append<ItemType>(ref oEnumerable, QueryContext.IsAscending, out appendResult, out success);
                            if (!success)
                            {
                                result = null;
                                return result;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> expression = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameterExpression;
                // Reusing FilterExpression's own parameter lets both bodies share one lambda
                // later; otherwise a parameter named d is created once, cached and reused on later
                // calls.
                if (FilterExpression != null)
                    parameterExpression = FilterExpression.Parameters[0];
                else
                {
                    if (parameter == null)
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = parameter;
                }
                BuildPredicate(entry, FilterNames, parameterExpression, out expression, out predicate, out success);
                if (!success)
                {
                    result = null; return result;
                }
                if (FilterExpression != null)
                {
                    if (expression != null)
                    {
                        // AndAlso is valid only because both bodies refer to the
                        // ParameterExpression chosen above; the name predicate is tested first.
                        BinaryExpression combinedBody = Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameterExpression);

                        combinedPredicate = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // With no predicate from the names, the external filter is used alone, in
                        // both its expression and delegate forms.
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // If neither source yields an expression, the ordered sequence is returned without
                // filtering.
                if (expression != null)
                {
                    if (oEnumerable is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)oEnumerable).AsQueryable().Where(expression);
                    else
                        oEnumerable = oEnumerable.Where(combinedPredicate != null ? combinedPredicate : predicate);
                }

                result = oEnumerable;
                return result;
            }
        }
    
                #endregion
    }
}
