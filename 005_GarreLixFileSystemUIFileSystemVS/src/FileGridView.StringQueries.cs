using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileGridView : DependencyObject, IPagedDocument
    {
        public partial class AscendingFirstStringQuery<ItemType> : ExpressionQueryProvider<ItemType>
            where ItemType : FileRecord
        {
            public override IEnumerable<ItemType> Execute(FileRecord record, out bool success)
            {
                IEnumerable<ItemType> result;
                Func<ItemType, bool> combinedFilter = null;
                AscendingFirstStringClosure closure = new AscendingFirstStringClosure();
                closure.Owner = this;
                success = true;

                IQueryable<ItemType> sourceQuery = Source as IQueryable<ItemType>;
                if (sourceQuery != null)
                {
                    ParameterExpression item = Expression.Parameter(typeof(ItemType), "d");
                    MemberExpression key = Expression.Property(item, typeof(FileRecord).GetMethod("get___1393520307", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, string>> keySelector = Expression.Lambda<Func<ItemType, string>>(key, item);
                    result = QueryContext.SortAscending ? sourceQuery.OrderBy(keySelector) : sourceQuery.OrderByDescending(keySelector);
                }
                else if (QueryContext.SortAscending)
                {
                    if (AscendingKeySelector == null)
                        AscendingKeySelector = new Func<ItemType, string>(SelectAscendingKey);
                    result = Enumerable.OrderBy(Source, AscendingKeySelector);
                }
                else
                {
                    if (DescendingKeySelector == null)
                        DescendingKeySelector = new Func<ItemType, string>(SelectDescendingKey);
                    result = Enumerable.OrderByDescending(Source, DescendingKeySelector);
                }

                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.SortRule.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }

                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    IEnumerable<FileNode> requestedColumns = QueryContext.Columns.Where(new Func<FileNode, bool>(MatchesRequestedName));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in requestedColumns)
                    {
                        if (column.IsIgnore || (column.ForeignKeyRelativeObject != null && column.ForeignKeyRelativeObject.IsIgnore))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            column.SortRule.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpr == null)
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpr;
                }
                BuildFilter(record, ColumnNames, parameter, out filter, out closure.Predicate, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combinedFilter = new Func<ItemType, bool>(closure.MatchesFilter);
                    }
                    else
                    {
                        filter = FilterExpression;
                        closure.Predicate = CompiledFilter;
                    }
                }
                if (filter != null)
                {
                    IQueryable<ItemType> resultQuery = result as IQueryable<ItemType>;
                    if (resultQuery != null)
                        result = resultQuery.Where(filter);
                    else
                        result = result.Where(combinedFilter ?? closure.Predicate);
                }
                return result;
            }

            private static string SelectAscendingKey(ItemType d)
            {
                return d.__1393520307;
            }

            private static string SelectDescendingKey(ItemType d)
            {
                return d.__1393520307;
            }

            private bool MatchesRequestedName(FileNode d)
            {
                return ColumnNames.Contains(d.Name);
            }

            internal sealed class AscendingFirstStringClosure
            {
                public Func<ItemType, bool> Predicate;
                public AscendingFirstStringQuery<ItemType> Owner;

                public bool MatchesFilter(ItemType d)
                {
                    return Predicate(d) && Owner.CompiledFilter(d);
                }
            }
        }

        public class AscendingSecondStringQuery<ItemType> : ExpressionQueryProvider<ItemType>
            where ItemType : FileRecord
        {
            private static Func<ItemType, string> ascendingKeySelector;
            private static Func<ItemType, string> descendingKeySelector;
            protected string[] FilterNames = null;

            public AscendingSecondStringQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new AscendingSecondStringQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Execute(FileRecord record, out bool success)
            {
                IEnumerable<ItemType> result;
                Func<ItemType, bool> combinedFilter = null;
                AscendingSecondStringClosure closure = new AscendingSecondStringClosure();
                closure.Owner = this;
                success = true;

                IQueryable<ItemType> sourceQuery = Source as IQueryable<ItemType>;
                if (sourceQuery != null)
                {
                    ParameterExpression item = Expression.Parameter(typeof(ItemType), "d");
                    MemberExpression key = Expression.Property(item, typeof(FileRecord).GetMethod("get___147452562", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, string>> keySelector = Expression.Lambda<Func<ItemType, string>>(key, item);
                    result = QueryContext.SortAscending ? sourceQuery.OrderBy(keySelector) : sourceQuery.OrderByDescending(keySelector);
                }
                else if (QueryContext.SortAscending)
                {
                    if (ascendingKeySelector == null)
                        ascendingKeySelector = new Func<ItemType, string>(SelectAscendingKey);
                    result = Enumerable.OrderBy(Source, ascendingKeySelector);
                }
                else
                {
                    if (descendingKeySelector == null)
                        descendingKeySelector = new Func<ItemType, string>(SelectDescendingKey);
                    result = Enumerable.OrderByDescending(Source, descendingKeySelector);
                }

                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.SortRule.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }

                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> requestedColumns = QueryContext.Columns.Where(new Func<FileNode, bool>(MatchesRequestedName));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in requestedColumns)
                    {
                        if (column.IsIgnore || (column.ForeignKeyRelativeObject != null && column.ForeignKeyRelativeObject.IsIgnore))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            column.SortRule.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpr == null)
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpr;
                }
                BuildFilter(record, FilterNames, parameter, out filter, out closure.Predicate, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combinedFilter = new Func<ItemType, bool>(closure.MatchesFilter);
                    }
                    else
                    {
                        filter = FilterExpression;
                        closure.Predicate = CompiledFilter;
                    }
                }
                if (filter != null)
                {
                    IQueryable<ItemType> resultQuery = result as IQueryable<ItemType>;
                    if (resultQuery != null)
                        result = resultQuery.Where(filter);
                    else
                        result = result.Where(combinedFilter ?? closure.Predicate);
                }
                return result;
            }

            private static string SelectAscendingKey(ItemType d)
            {
                return d.__147452562;
            }

            private static string SelectDescendingKey(ItemType d)
            {
                return d.__147452562;
            }

            private bool MatchesRequestedName(FileNode d)
            {
                return FilterNames.Contains(d.Name);
            }

            internal sealed class AscendingSecondStringClosure
            {
                public Func<ItemType, bool> Predicate;
                public AscendingSecondStringQuery<ItemType> Owner;

                public bool MatchesFilter(ItemType d)
                {
                    return Predicate(d) && Owner.CompiledFilter(d);
                }
            }
        }

        public class AscendingThirdStringQuery<ItemType> : ExpressionQueryProvider<ItemType>
            where ItemType : FileRecord
        {
            private static Func<ItemType, string> ascendingKeySelector;
            private static Func<ItemType, string> descendingKeySelector;
            protected string[] FilterNames = null;

            public AscendingThirdStringQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new AscendingThirdStringQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Execute(FileRecord record, out bool success)
            {
                IEnumerable<ItemType> result;
                Func<ItemType, bool> combinedFilter = null;
                AscendingThirdStringClosure closure = new AscendingThirdStringClosure();
                closure.Owner = this;
                success = true;

                IQueryable<ItemType> sourceQuery = Source as IQueryable<ItemType>;
                if (sourceQuery != null)
                {
                    ParameterExpression item = Expression.Parameter(typeof(ItemType), "d");
                    MemberExpression key = Expression.Property(item, typeof(FileRecord).GetMethod("get__1679200658", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, string>> keySelector = Expression.Lambda<Func<ItemType, string>>(key, item);
                    result = QueryContext.SortAscending ? sourceQuery.OrderBy(keySelector) : sourceQuery.OrderByDescending(keySelector);
                }
                else if (QueryContext.SortAscending)
                {
                    if (ascendingKeySelector == null)
                        ascendingKeySelector = new Func<ItemType, string>(SelectAscendingKey);
                    result = Enumerable.OrderBy(Source, ascendingKeySelector);
                }
                else
                {
                    if (descendingKeySelector == null)
                        descendingKeySelector = new Func<ItemType, string>(SelectDescendingKey);
                    result = Enumerable.OrderByDescending(Source, descendingKeySelector);
                }

                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.SortRule.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }

                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> requestedColumns = QueryContext.Columns.Where(new Func<FileNode, bool>(MatchesRequestedName));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in requestedColumns)
                    {
                        if (column.IsIgnore || (column.ForeignKeyRelativeObject != null && column.ForeignKeyRelativeObject.IsIgnore))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            column.SortRule.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpr == null)
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpr;
                }
                BuildFilter(record, FilterNames, parameter, out filter, out closure.Predicate, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combinedFilter = new Func<ItemType, bool>(closure.MatchesFilter);
                    }
                    else
                    {
                        filter = FilterExpression;
                        closure.Predicate = CompiledFilter;
                    }
                }
                if (filter != null)
                {
                    IQueryable<ItemType> resultQuery = result as IQueryable<ItemType>;
                    if (resultQuery != null)
                        result = resultQuery.Where(filter);
                    else
                        result = result.Where(combinedFilter ?? closure.Predicate);
                }
                return result;
            }

            private static string SelectAscendingKey(ItemType d)
            {
                return d._1679200658;
            }

            private static string SelectDescendingKey(ItemType d)
            {
                return d._1679200658;
            }

            private bool MatchesRequestedName(FileNode d)
            {
                return FilterNames.Contains(d.Name);
            }

            internal sealed class AscendingThirdStringClosure
            {
                public Func<ItemType, bool> Predicate;
                public AscendingThirdStringQuery<ItemType> Owner;

                public bool MatchesFilter(ItemType d)
                {
                    return Predicate(d) && Owner.CompiledFilter(d);
                }
            }
        }

        public partial class NullableDoubleSortQuery<ItemType> : ExpressionQueryProvider<ItemType>
            where ItemType : FileRecord
        {
            private static Func<ItemType, double?> ascendingKeySelector;
            private static Func<ItemType, double?> descendingKeySelector;
            protected string[] FilterNames = null;

            public NullableDoubleSortQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new NullableDoubleSortQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Execute(FileRecord record, out bool success)
            {
                IEnumerable<ItemType> result;
                Func<ItemType, bool> combinedFilter = null;
                FilterPredicate closure = new FilterPredicate();
                closure.Owner = this;
                success = true;

                IQueryable<ItemType> sourceQuery = Source as IQueryable<ItemType>;
                if (sourceQuery != null)
                {
                    ParameterExpression item = Expression.Parameter(typeof(ItemType), "d");
                    MemberExpression key = Expression.Property(item, typeof(FileRecord).GetMethod("get___592675569", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null));
                    Expression<Func<ItemType, double?>> keySelector = Expression.Lambda<Func<ItemType, double?>>(key, item);
                    result = QueryContext.SortAscending ? sourceQuery.OrderBy(keySelector) : sourceQuery.OrderByDescending(keySelector);
                }
                else if (QueryContext.SortAscending)
                {
                    if (ascendingKeySelector == null)
                        ascendingKeySelector = new Func<ItemType, double?>(SelectAscendingKey);
                    result = Enumerable.OrderBy(Source, ascendingKeySelector);
                }
                else
                {
                    if (descendingKeySelector == null)
                        descendingKeySelector = new Func<ItemType, double?>(SelectDescendingKey);
                    result = Enumerable.OrderByDescending(Source, descendingKeySelector);
                }

                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.SortRule.ApplySort<ItemType>(ref result, out success);
                    if (!success)
                        return null;
                }

                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> requestedColumns = QueryContext.Columns.Where(new Func<FileNode, bool>(MatchesRequestedName));
                    FileNode[] sortedColumns = QueryContext.SortedColumns;
                    foreach (FileNode column in requestedColumns)
                    {
                        if (column.IsIgnore || (column.ForeignKeyRelativeObject != null && column.ForeignKeyRelativeObject.IsIgnore))
                            continue;
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedColumns)
                        {
                            if (sorted.Name == column.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            column.SortRule.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out success);
                            if (!success)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filter;
                ParameterExpression parameter;
                if (FilterExpression != null)
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameterExpr == null)
                        parameterExpr = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpr;
                }
                BuildFilter(record, FilterNames, parameter, out filter, out closure.Predicate, out success);
                if (!success)
                    return null;

                if (FilterExpression != null)
                {
                    if (filter != null)
                    {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combinedFilter = new Func<ItemType, bool>(closure.Matches);
                    }
                    else
                    {
                        filter = FilterExpression;
                        closure.Predicate = CompiledFilter;
                    }
                }
                if (filter != null)
                {
                    IQueryable<ItemType> resultQuery = result as IQueryable<ItemType>;
                    if (resultQuery != null)
                        result = resultQuery.Where(filter);
                    else
                        result = result.Where(combinedFilter ?? closure.Predicate);
                }
                return result;
            }

            private static double? SelectAscendingKey(ItemType d)
            {
                return d.__592675569;
            }

            private static double? SelectDescendingKey(ItemType d)
            {
                return d.__592675569;
            }

            private bool MatchesRequestedName(FileNode d)
            {
                return FilterNames.Contains(d.Name);
            }

            internal sealed partial class FilterPredicate
            {
                public Func<ItemType, bool> Predicate;
                public NullableDoubleSortQuery<ItemType> Owner;
            }
        }
    }
}
