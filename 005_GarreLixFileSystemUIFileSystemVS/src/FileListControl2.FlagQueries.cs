/*
 * Builds the sorted and filtered item sequence that a file list shows, starting from each query's
 * Source. The three Evaluate bodies run the same pipeline and differ only in the first ordering
 * key: Disabled, Filtered or Starred. After that key, the pipeline applies the primary sort
 * column's sorter, then appends sorters for name-filter columns that are not already sort columns,
 * then adds a predicate from EvaluateSearchQueries, combined with any extra filter. A failing step
 * sets success to false and returns null. Clone copies only the constructor argument and
 * ParameterExpr.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Linq;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using Expression = System.Linq.Expressions.Expression;

    public partial class FileListControl2 : DependencyObject, IPagedDocument
    {
        public partial class FlaggedItemQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Reads QueryContext, Source and the filter members. It returns a deferred sequence:
            /// nothing runs against Source until the caller enumerates the result.
            /// </summary>
            public override IEnumerable<ItemType> Evaluate(IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> unsortedQueryable;

                success = true;
                // The flag ordering is applied before any column sorter, and
                // QueryContext.SortAscending picks its direction. For example, with SortAscending
                // false, false sorts after true, so Disabled items come first.
                if (QueryContext.SortAscending)
                {
                    // When Source is IQueryable, Queryable.OrderBy keeps the key lambda as an
                    // expression tree that the query provider can translate. Otherwise,
                    // Enumerable.OrderBy runs the same key in memory.
                    if (Source is IQueryable<ItemType>)
                        unsortedQueryable = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord23)).Disabled);
                    else
                        unsortedQueryable = Source.OrderBy(d => ((IFileEntry)(d as FileRecord23)).Disabled);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        unsortedQueryable = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).Disabled);
                    else
                        unsortedQueryable = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).Disabled);
                }

                if (QueryContext.PrimarySortColumn != null)
                {
                    // The sequence is passed by ref so the primary sorter can replace it with a
                    // new ordered one. On failure the method stops and returns null; no filter is
                    // added.
                    QueryContext.PrimarySortColumn.Sorter.ApplyTo<ItemType>(ref unsortedQueryable, out success);
                    if (!success)
                        return null;
                }

                // Name-filter columns get extra sorting only when at least one name is given. A
                // null or empty NameFilter skips this whole block.
                if (this.NameFilter != null && this.NameFilter.Length > 0)
                {
                    // A column matches only when its Name equals one of the NameFilter entries
                    // exactly. The Where is deferred, so QueryContext.Columns is read during the
                    // foreach below.
                    var matchingColumns = QueryContext.Columns.Where(d => this.NameFilter.Contains(d.Name));
                    var sortColumns = QueryContext.SortColumns;
                    foreach (var column in matchingColumns)
                    {
                        // A read-only column is skipped, and so is a column whose Parent is
                        // read-only. Neither adds a sort step.
                        if (column.Readonly || (column.Parent != null && column.Parent.Readonly))
                            continue;
                        bool found = false;
                        // This linear scan by name keeps a column that is already a sort column
                        // from being appended a second time. Example: with NameFilter
                        // {"Size","Name"} and SortColumns holding "Name", only the Size sorter is
                        // appended.
                        foreach (var existing in sortColumns)
                            if (existing.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // Each appended sorter uses the same direction as the flag ordering.
                            // The first failing Append aborts the whole evaluation with null.
                            column.Sorter.Append(ref unsortedQueryable, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> whereExpression_p1 = null;
                Func<ItemType, bool> fastDelegateWhereExpression_p1 = null;
                Func<ItemType, bool> combinedDelegate = null;
                ParameterExpression parameterExpression;
                // When an extra filter exists, its own parameter is reused, so its Body and the
                // search predicate's body refer to one ParameterExpression. Joining bodies built
                // on different parameter instances would leave a parameter unbound in the lambda
                // built below.
                if (this.ExtraFilterExpression != null)
                    parameterExpression = this.ExtraFilterExpression.Parameters[0];
                else
                {
                    // Without an extra filter, the parameter is created once and cached in
                    // DefaultParameter. Later Evaluate calls on this instance then reuse the same
                    // parameter object.
                    if (this.DefaultParameter == null)
                        this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = this.DefaultParameter;
                }
                // EvaluateSearchQueries produces both an expression form and a delegate form of
                // the search predicate. Either form may come back null when there is nothing to
                // filter.
                EvaluateSearchQueries(entry, NameFilter, parameterExpression, out whereExpression_p1, out fastDelegateWhereExpression_p1, out success);
                if (!success)
                    return null;

                if (this.ExtraFilterExpression != null)
                {
                    if (whereExpression_p1 != null)
                    {
                        // AndAlso evaluates the extra filter only for items that pass the search
                        // predicate. It is valid here only because both bodies share
                        // parameterExpression.
                        var binaryExpression = Expression.AndAlso(whereExpression_p1.Body, this.ExtraFilterExpression.Body);
                        whereExpression_p1 = Expression.Lambda<Func<ItemType, bool>>(binaryExpression, parameterExpression);
                        // The in-memory version of the same conjunction calls the search delegate
                        // first and then ExtraFilter. It is used only when the sequence is not
                        // IQueryable.
                        combinedDelegate = d => fastDelegateWhereExpression_p1(d) && this.ExtraFilter(d);
                    }
                    else
                    {
                        // With no search predicate, the extra filter alone is used, both as the
                        // expression and as the precompiled CompiledFilter delegate.
                        whereExpression_p1 = this.ExtraFilterExpression;
                        fastDelegateWhereExpression_p1 = this.CompiledFilter;
                    }
                }

                if (whereExpression_p1 != null)
                {
                    // The sorters may have changed the sequence type, so this checks it again. An
                    // IQueryable gets the expression tree; anything else gets combinedDelegate
                    // when both filters apply, or otherwise the single delegate.
                    if (unsortedQueryable is IQueryable<ItemType>)
                        unsortedQueryable = unsortedQueryable.AsQueryable().Where(whereExpression_p1);
                    else
                        unsortedQueryable = Enumerable.Where(unsortedQueryable, combinedDelegate ?? fastDelegateWhereExpression_p1);
                }

                // If no predicate exists, the result is only the ordered sequence, and every item
                // of Source remains.
                return unsortedQueryable;
            }
        }

        public class FilteredItemQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names that the name-filter step in Evaluate matches against
            /// QueryContext.Columns. A null or empty array disables that step.
            /// </summary>
            protected string[] NameFilter = null;

            public FilteredItemQuery(string[] nameFilter)
            {
                // The array is stored as given, not copied, so changing its elements later also
                // changes this query's filtering.
                NameFilter = nameFilter;
            }

            public override IQueryCopy Clone()
            {
                // The clone gets the same NameFilter array and ParameterExpr. This method sets
                // nothing else on it, so Source and QueryContext must be supplied again before the
                // clone is evaluated.
                var queryable = new FilteredItemQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr };
                return queryable;
            }

            public override IEnumerable<ItemType> Evaluate(IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> unsortedQueryable;

                success = true;
                // Same pipeline as FlaggedItemQuery, but the first ordering key is Filtered
                // instead of Disabled.
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        unsortedQueryable = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord23)).Filtered);
                    else
                        unsortedQueryable = Source.OrderBy(d => ((IFileEntry)(d as FileRecord23)).Filtered);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        unsortedQueryable = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).Filtered);
                    else
                        unsortedQueryable = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).Filtered);
                }

                if (QueryContext.PrimarySortColumn != null)
                {
                    // The primary sorter always runs after the Filtered ordering, so its ordering
                    // is applied on top of that flag order.
                    QueryContext.PrimarySortColumn.Sorter.ApplyTo<ItemType>(ref unsortedQueryable, out success);
                    if (!success)
                        return null;
                }

                if (this.NameFilter != null && this.NameFilter.Length > 0)
                {
                    var matchingColumns = QueryContext.Columns.Where(d => this.NameFilter.Contains(d.Name));
                    var sortColumns = QueryContext.SortColumns;
                    foreach (var column in matchingColumns)
                    {
                        if (column.Readonly || (column.Parent != null && column.Parent.Readonly))
                            continue;
                        bool found = false;
                        foreach (var existing in sortColumns)
                            if (existing.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // Columns skipped as read-only or already sorted never reach this
                            // call, so success can only fail here for columns still eligible.
                            column.Sorter.Append(ref unsortedQueryable, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> whereExpression_p1 = null;
                Func<ItemType, bool> fastDelegateWhereExpression_p1 = null;
                Func<ItemType, bool> combinedDelegate = null;
                ParameterExpression parameterExpression;
                if (this.ExtraFilterExpression != null)
                    parameterExpression = this.ExtraFilterExpression.Parameters[0];
                else
                {
                    if (this.DefaultParameter == null)
                        this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = this.DefaultParameter;
                }
                // This uses the constructor-supplied NameFilter, the same array that chose the
                // extra sort columns above.
                EvaluateSearchQueries(entry, NameFilter, parameterExpression, out whereExpression_p1, out fastDelegateWhereExpression_p1, out success);
                if (!success)
                    return null;

                if (this.ExtraFilterExpression != null)
                {
                    if (whereExpression_p1 != null)
                    {
                        var binaryExpression = Expression.AndAlso(whereExpression_p1.Body, this.ExtraFilterExpression.Body);
                        whereExpression_p1 = Expression.Lambda<Func<ItemType, bool>>(binaryExpression, parameterExpression);
                        // Both this closure and the Where below run on each enumeration of the
                        // result, not once at Evaluate time.
                        combinedDelegate = d => fastDelegateWhereExpression_p1(d) && this.ExtraFilter(d);
                    }
                    else
                    {
                        whereExpression_p1 = this.ExtraFilterExpression;
                        fastDelegateWhereExpression_p1 = this.CompiledFilter;
                    }
                }

                if (whereExpression_p1 != null)
                {
                    // Where is added after all ordering, so filtering does not change which column
                    // keys the sort uses.
                    if (unsortedQueryable is IQueryable<ItemType>)
                        unsortedQueryable = unsortedQueryable.AsQueryable().Where(whereExpression_p1);
                    else
                        unsortedQueryable = Enumerable.Where(unsortedQueryable, combinedDelegate ?? fastDelegateWhereExpression_p1);
                }

                return unsortedQueryable;
            }
        }

        public class StarredItemQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names that Evaluate matches exactly against QueryContext.Columns. A null or
            /// empty array adds no column sorters.
            /// </summary>
            protected string[] NameFilter = null;

            public StarredItemQuery(string[] nameFilter)
            {
                NameFilter = nameFilter;
            }

            public override IQueryCopy Clone()
            {
                // Like the other clones, it shares the name array by reference and copies
                // ParameterExpr.
                var queryable = new StarredItemQuery<ItemType>(NameFilter) { ParameterExpr = this.ParameterExpr };
                return queryable;
            }

            public override IEnumerable<ItemType> Evaluate(IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> unsortedQueryable;

                success = true;
                // Same pipeline, with the first ordering key Starred.
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        unsortedQueryable = Source.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord23)).Starred);
                    else
                        unsortedQueryable = Source.OrderBy(d => ((IFileEntry)(d as FileRecord23)).Starred);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        unsortedQueryable = Source.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).Starred);
                    else
                        unsortedQueryable = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord23)).Starred);
                }

                if (QueryContext.PrimarySortColumn != null)
                {
                    // This follows the Starred ordering and is skipped when
                    // QueryContext.PrimarySortColumn is null.
                    QueryContext.PrimarySortColumn.Sorter.ApplyTo<ItemType>(ref unsortedQueryable, out success);
                    if (!success)
                        return null;
                }

                if (this.NameFilter != null && this.NameFilter.Length > 0)
                {
                    var matchingColumns = QueryContext.Columns.Where(d => this.NameFilter.Contains(d.Name));
                    var sortColumns = QueryContext.SortColumns;
                    foreach (var column in matchingColumns)
                    {
                        if (column.Readonly || (column.Parent != null && column.Parent.Readonly))
                            continue;
                        bool found = false;
                        foreach (var existing in sortColumns)
                            if (existing.Name == column.Name)
                            {
                                found = true;
                                break;
                            }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // The direction comes from QueryContext.SortAscending, the same value
                            // that ordered Starred above.
                            column.Sorter.Append(ref unsortedQueryable, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> whereExpression_p1 = null;
                Func<ItemType, bool> fastDelegateWhereExpression_p1 = null;
                Func<ItemType, bool> combinedDelegate = null;
                ParameterExpression parameterExpression;
                // If ExtraFilterExpression is set, its first parameter is the one shared with the
                // search predicate.
                if (this.ExtraFilterExpression != null)
                    parameterExpression = this.ExtraFilterExpression.Parameters[0];
                else
                {
                    if (this.DefaultParameter == null)
                        this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameterExpression = this.DefaultParameter;
                }
                // A null result from this call means Evaluate returns null, and the sorters
                // applied above are discarded.
                EvaluateSearchQueries(entry, NameFilter, parameterExpression, out whereExpression_p1, out fastDelegateWhereExpression_p1, out success);
                if (!success)
                    return null;

                if (this.ExtraFilterExpression != null)
                {
                    if (whereExpression_p1 != null)
                    {
                        // This conjunction is used only when both a search predicate and an extra
                        // filter exist.
                        var binaryExpression = Expression.AndAlso(whereExpression_p1.Body, this.ExtraFilterExpression.Body);
                        whereExpression_p1 = Expression.Lambda<Func<ItemType, bool>>(binaryExpression, parameterExpression);
                        combinedDelegate = d => fastDelegateWhereExpression_p1(d) && this.ExtraFilter(d);
                    }
                    else
                    {
                        whereExpression_p1 = this.ExtraFilterExpression;
                        fastDelegateWhereExpression_p1 = this.CompiledFilter;
                    }
                }

                if (whereExpression_p1 != null)
                {
                    // The IQueryable path takes the whole combined expression, and the other path
                    // takes a delegate.
                    if (unsortedQueryable is IQueryable<ItemType>)
                        unsortedQueryable = unsortedQueryable.AsQueryable().Where(whereExpression_p1);
                    else
                        unsortedQueryable = Enumerable.Where(unsortedQueryable, combinedDelegate ?? fastDelegateWhereExpression_p1);
                }

                return unsortedQueryable;
            }
        }

        public partial class FirstFlagQuery<ItemType> : QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// File names given at construction. Within this code they are read only by Clone,
            /// which passes them on.
            /// </summary>
            protected string[] FileNames = null;

            public FirstFlagQuery(string[] fileNames)
            {
                // The array reference is kept as passed, and a null array is accepted without a
                // check.
                FileNames = fileNames;
            }

            public override IQueryCopy Clone()
            {
                // The clone receives the same FileNames array and the current ParameterExpr value.
                var queryable = new FirstFlagQuery<ItemType>(FileNames) { ParameterExpr = this.ParameterExpr };
                return queryable;
            }
        }
    }
}
