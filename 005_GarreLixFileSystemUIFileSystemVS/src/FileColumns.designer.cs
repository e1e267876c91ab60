using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB{
    
    
    public partial class FileColumns : DependencyObject, IPagedDocument
    {
        public partial class IntKeyQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> result;
                if (QueryContext.SortAscending) 
                {
                    var ascendingQuery = Source as System.Linq.IQueryable<ItemType>;
                    System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                    result = (ascendingQuery != null) ? ascendingQuery.AsQueryable().OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, int>>(Expression.Property(Expression.TypeAs(param, typeof(FileRecord31)), typeof(IFileEntry).GetMethod("get_" + "SortKey", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)),  param)) as System.Collections.Generic.IEnumerable<ItemType> : Source.OrderBy(d => ((IFileEntry)(d as FileRecord31)).SortKey);
                }
                else
                {
                    var descendingQuery = Source as System.Linq.IQueryable<ItemType>;
                    System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                    result = (descendingQuery != null) ? descendingQuery.AsQueryable().OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, int>>(Expression.Property(Expression.TypeAs(param, typeof(FileRecord31)), typeof(IFileEntry).GetMethod("get_" + "SortKey", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)),  param)) as System.Collections.Generic.IEnumerable<ItemType> : Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).SortKey);
                }
                if (QueryContext.SortColumn != null){ 
                    QueryContext.SortColumn.Column.Apply<ItemType>(ref result, out succeeded); 
                    if (!succeeded) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0) {
                    var requested = QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name));
                    var existing = QueryContext.SortedColumns;
                    foreach (var column in requested) {
                        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden)) continue;
                        bool found = false;
                        foreach (var other in existing) {
                            if (other.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult appendResult;
                            column.Column.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (FilterExpression != null) 
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else 
                {
                    if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildPredicate(entry, FilterNames, parameter, out expression, out predicate, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (FilterExpression != null) {
                    if (expression != null) {
                        var body = System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,  bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combinedPredicate = (expression != null) ? (x => predicate(x) && FilterPredicate(x)) : (System.Func<ItemType,  bool>)null;
                    }
                    else 
                    {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (expression != null){ 
                    result = result is System.Linq.IQueryable<ItemType> ? (result as System.Linq.IQueryable<ItemType>).AsQueryable().Where(expression) : result.Where((combinedPredicate == null) ? ((Func<ItemType, System.Boolean>)predicate) : ((Func<ItemType, System.Boolean>)combinedPredicate)); 
                }
                return result;
            }
        }
        
        public class NullableBoolKeyQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FilterNames = null;
            public NullableBoolKeyQuery(string[] names)
            {
                FilterNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new FileColumns.NullableBoolKeyQuery<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr                };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> result;
                if (QueryContext.SortAscending) 
                {
                    var ascendingQuery = Source as System.Linq.IQueryable<ItemType>;
                    System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                    result = (ascendingQuery != null) ? ascendingQuery.AsQueryable().OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(Expression.Property(Expression.TypeAs(param, typeof(FileRecord31)), typeof(IFileEntry).GetMethod("get_" + "ArchiveProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)),  param)) as System.Collections.Generic.IEnumerable<ItemType> : Source.OrderBy(d => ((IFileEntry)(d as FileRecord31)).ArchiveProperty);
                }
                else
                {
                    var descendingQuery = Source as System.Linq.IQueryable<ItemType>;
                    System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                    result = (descendingQuery != null) ? descendingQuery.AsQueryable().OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(Expression.Property(Expression.TypeAs(param, typeof(FileRecord31)), typeof(IFileEntry).GetMethod("get_" + "ArchiveProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)),  param)) as System.Collections.Generic.IEnumerable<ItemType> : Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).ArchiveProperty);
                }
                if (QueryContext.SortColumn != null){ 
                    QueryContext.SortColumn.Column.Apply<ItemType>(ref result, out succeeded); 
                    if (!succeeded) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0) {
                    var requested = QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name));
                    var existing = QueryContext.SortedColumns;
                    foreach (var column in requested) {
                        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden)) continue;
                        bool found = false;
                        foreach (var other in existing) {
                            if (other.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult appendResult;
                            column.Column.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (FilterExpression != null) 
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else 
                {
                    if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildPredicate(entry, FilterNames, parameter, out expression, out predicate, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (FilterExpression != null) {
                    if (expression != null) {
                        var body = System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,  bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combinedPredicate = (expression != null) ? (x => predicate(x) && FilterPredicate(x)) : (System.Func<ItemType,  bool>)null;
                    }
                    else 
                    {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (expression != null){ 
                    result = result is System.Linq.IQueryable<ItemType> ? (result as System.Linq.IQueryable<ItemType>).AsQueryable().Where(expression) : result.Where((combinedPredicate == null) ? ((Func<ItemType, System.Boolean>)predicate) : ((Func<ItemType, System.Boolean>)combinedPredicate)); 
                }
                return result;
            }
        }
        
        public class NullableBoolAltKeyQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FilterNames = null;
            public NullableBoolAltKeyQuery(string[] names)
            {
                FilterNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new FileColumns.NullableBoolAltKeyQuery<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr                };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool succeeded) {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> result;
                if (QueryContext.SortAscending) 
                {
                    var ascendingQuery = Source as System.Linq.IQueryable<ItemType>;
                    System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                    result = (ascendingQuery != null) ? ascendingQuery.AsQueryable().OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(Expression.Property(Expression.TypeAs(param, typeof(FileRecord31)), typeof(IFileEntry).GetMethod("get_" + "CompressedProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)),  param)) as System.Collections.Generic.IEnumerable<ItemType> : Source.OrderBy(d => ((IFileEntry)(d as FileRecord31)).CompressedProperty);
                }
                else
                {
                    var descendingQuery = Source as System.Linq.IQueryable<ItemType>;
                    System.Linq.Expressions.ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                    result = (descendingQuery != null) ? descendingQuery.AsQueryable().OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(Expression.Property(Expression.TypeAs(param, typeof(FileRecord31)), typeof(IFileEntry).GetMethod("get_" + "CompressedProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null)),  param)) as System.Collections.Generic.IEnumerable<ItemType> : Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).CompressedProperty);
                }
                if (QueryContext.SortColumn != null){ 
                    QueryContext.SortColumn.Column.Apply<ItemType>(ref result, out succeeded); 
                    if (!succeeded) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0) {
                    var requested = QueryContext.AllColumns.Where(d => FilterNames.Contains(d.Name));
                    var existing = QueryContext.SortedColumns;
                    foreach (var column in requested) {
                        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden)) continue;
                        bool found = false;
                        foreach (var other in existing) {
                            if (other.Name == column.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            AppendResult appendResult;
                            column.Column.Append<ItemType>(ref result, QueryContext.SortAscending, out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                if (FilterExpression != null) 
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else 
                {
                    if (DefaultParameter == null) DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildPredicate(entry, FilterNames, parameter, out expression, out predicate, out succeeded);
                if (!succeeded) {
                    return null;
                }
                if (FilterExpression != null) {
                    if (expression != null) {
                        var body = System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body);
                        expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType,  bool>>(body, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combinedPredicate = (expression != null) ? (x => predicate(x) && FilterPredicate(x)) : (System.Func<ItemType,  bool>)null;
                    }
                    else 
                    {
                        expression = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (expression != null){ 
                    result = result is System.Linq.IQueryable<ItemType> ? (result as System.Linq.IQueryable<ItemType>).AsQueryable().Where(expression) : result.Where((combinedPredicate == null) ? ((Func<ItemType, System.Boolean>)predicate) : ((Func<ItemType, System.Boolean>)combinedPredicate)); 
                }
                return result;
            }
        }
        
        
        
        public partial class NamedFilterQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] FilterNames = null;
            public NamedFilterQuery(string[] names)
            {
                FilterNames = names;
            }
            public override IQueryCopy Clone()
            {
                return new FileColumns.NamedFilterQuery<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr                };
            }
        }
    }
}
