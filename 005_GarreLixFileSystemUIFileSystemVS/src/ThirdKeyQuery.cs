/*
 * Builds a lazy sequence of file entries ordered by ThirdKey, with further sort keys and a filter
 * layered on top. Enumerate sorts Source in the direction from QueryContext.IsAscending. It then
 * hands the sequence to the context's sort column, appends sorters for named columns that are not
 * already sorted, and filters it with the predicate from BuildPredicate combined with
 * FilterExpression if present. Each failing stage returns null and leaves success false.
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
        public class ThirdKeyQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Поля

            /// <summary>
            /// Column names used both to pick sorters to append and to build the predicate; when
            /// null or empty, no column sorters are appended.
            /// </summary>
            protected String[] FilterNames = null;

            #endregion

            #region Конструкторы и деструкторы

            public ThirdKeyQuery(String[] filterNames)
            {
                FilterNames = filterNames;
            }

            #endregion

            /// <summary>
            /// The clone is built over the same FilterNames array instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ThirdKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            #region Функции

            /// <summary>
            /// The result is a deferred LINQ sequence; no items are read during this call.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> result;

                // Initialised here since both sorting stages may not run, while BuildPredicate
                // always assigns it.
                success = true;
                IEnumerable<ItemType> oEnumerable;
                if (QueryContext.IsAscending)
                {
                    // With an IQueryable source, the ThirdKey order remains a translatable
                    // expression; otherwise ordering happens in memory.
                    if (Source is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)Source).
        AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).ThirdKey);
                    else
                        oEnumerable = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).ThirdKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        oEnumerable = ((IQueryable<ItemType>)Source).
        AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).ThirdKey);
                    else
                        oEnumerable = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).ThirdKey);
                }

                if (QueryContext.SortColumn != null)
                {
                    // The sort column's sorter can replace the sequence via ref; if it fails,
                    // nothing is returned.
                    QueryContext.SortColumn.Sorter.ApplySort<ItemType>(ref oEnumerable, out success);
                    if (!success)
                    {
                        result = null;
                        return result;
                    }
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Only columns whose Name exactly equals one of the filter names are
                    // considered.
                    IEnumerable<FileNode> columns = QueryContext.Columns.Where(d => FilterNames.Contains(d.Name));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in columns)
                    {
                        if (column.IsExcluded || column.Parent != null && column.Parent.IsExcluded)
                            continue;
                        Boolean alreadySorted = false;
                        // Skips any column already in SortedColumns; if the names are X and Y and
                        // X is already sorted, only Y gets a sorter appended.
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
                            // The appended sorter uses the same direction as the primary ThirdKey
                            // order.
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
                // Sharing FilterExpression's parameter allows the two predicates to be joined into
                // one lambda; otherwise the field parameter is created once and reused.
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
                        // Joining the bodies requires that they reference the same
                        // ParameterExpression; the built predicate runs first.
                        BinaryExpression combinedBody = Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, parameterExpression);

                        combinedPredicate = d => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // Without a built predicate, the external filter alone supplies both the
                        // expression and the delegate.
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // No expression means the sequence is returned with ordering only.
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
