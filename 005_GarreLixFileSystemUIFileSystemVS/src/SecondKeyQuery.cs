/*
 * Builds a lazy sequence of file entries ordered by SecondKey, then refined by extra sorters and
 * filtered by predicates. Enumerate orders Source ascending or descending per
 * QueryContext.IsAscending. It then applies the context's sort column, appends sorters for the
 * named columns not yet sorted, and finally filters with the BuildPredicate result, ANDed with
 * FilterExpression when that is set. A failure at any stage returns null with success false.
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
        public class SecondKeyQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Поля

            /// <summary>
            /// Names of columns whose sorters may be appended and which are passed to
            /// BuildPredicate; null or empty skips the column sorting loop.
            /// </summary>
            protected String[] FilterNames = null;

            #endregion

            #region Конструкторы и деструкторы

            public SecondKeyQuery(String[] filterNames)
            {
                FilterNames = filterNames;
            }

            #endregion

            /// <summary>
            /// The copy shares this FilterNames array rather than duplicating it.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new  SecondKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            #region Функции

            /// <summary>
            /// Nothing is evaluated here; the returned sequence is a deferred LINQ chain.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> result;

                // Set first because the sorting stages can be skipped entirely, while
                // BuildPredicate always assigns it.
                success = true;
                IEnumerable<ItemType> oEnumerable;
                if (QueryContext.IsAscending)
                {
                    // An IQueryable source keeps the SecondKey order as an expression for its
                    // provider; other sources are sorted in memory by delegate.
                    if (Source is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)Source).
        AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).SecondKey);
                    else
                        oEnumerable = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).SecondKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)Source).
        AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).SecondKey);
                    else
                        oEnumerable = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).SecondKey);
                }

                if (QueryContext.SortColumn != null)
                {
                    // ApplySort may swap in a new sequence through the ref argument; a failure
                    // ends the query.
                    QueryContext.SortColumn.Sorter.ApplySort<ItemType>(ref oEnumerable, out success);
                    if (!success)
                    {
                        result = null;
                        return result;
                    }
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Filter names are compared to column names with exact string equality.
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in columns)
                    {
                        if (column.IsExcluded || column.Parent != null && column.Parent.IsExcluded)
                            continue;
                        Boolean alreadySorted = false;
                        // A match by Name in SortedColumns prevents a duplicate sort key; with
                        // names A and B and A already sorted, only B is appended.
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
                            // Appended keys follow the same ascending or descending setting as the
                            // SecondKey order.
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
                // Taking FilterExpression's parameter lets the built predicate and the external
                // filter be merged into one lambda; without it, the cached field parameter is
                // used.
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
                        // Merging the bodies works only because both use the same parameter; the
                        // built predicate is evaluated before the external one.
                        BinaryExpression combinedBody = Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameterExpression);

                        combinedPredicate = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // When BuildPredicate yields nothing, the external filter is applied by
                        // itself.
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // If no expression was produced, the ordered sequence is returned unfiltered.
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
