/*
 * Sorts and filters file entries for a list control by building LINQ pipelines over a query
 * source. It uses expression trees when the source is IQueryable and compiled lambdas otherwise.
 * Each Execute orders the source by one nullable Boolean key read from FileRecord7, then lets the
 * context's key column add its ordering. It then appends orderings for named columns that are
 * neither ignored nor already ordered, and finally joins criteria from BuildCriteria with any
 * filter expression already set on the query. Every step reports through the succeeded out
 * parameter, and the first failure ends the run with null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    public partial class FileListControl
    {
        public partial class FlagSortQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns the ordered and filtered sequence for entity, or null with succeeded false
            /// when a sorter or BuildCriteria fails. The OrderBy and Where calls made here are
            /// deferred and read no items themselves; reading happens when the caller enumerates
            /// the result.
            /// </summary>
            public override  System.Collections.Generic.IEnumerable<ItemType> Execute(IFileEntry entity, out System.Boolean succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                System.Collections.Generic.IEnumerable<FileNode> selectedColumns;
                FileNode[] orderedColumns;
                System.Boolean alreadyOrdered;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression;
                System.Func<ItemType, System.Boolean> combinedPredicate;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Func<FileNode, System.Boolean> nameMatch = null;
                System.Func<ItemType, System.Boolean> combined = null;
                // Starts true. ApplyOrdering, each Append and BuildCriteria each overwrite it, and
                // the first false returned by any of them ends the method.
                succeeded = true;
                // The two branches differ only in OrderBy versus OrderByDescending. The same
                // IsAscending value is later passed to every appended column, so all keys are
                // given one direction.
                if ((QueryContext.IsAscending))
                {
                    // The source is type-tested so that a queryable source gets an expression tree
                    // its provider can translate, while an in-memory sequence gets a plain lambda.
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        System.Linq.IQueryable<ItemType> queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key is a property access whose getter is found by name on
                        // IFileEntry, applied to the parameter after a TypeAs conversion to
                        // FileRecord7; this mirrors the as cast of the in-memory branch. Because
                        // the lambda type is bool?, the property must return a nullable Boolean
                        // for Expression.Lambda to accept the body.
                        System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get__258222084", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        // The lambda binds the very parameter object that the body uses. A new
                        // ParameterExpression with the same name would leave the body unbound and
                        // fail when compiled or translated.
                        items = System.Linq.Queryable.OrderBy(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(keyAccess, parameters));
                    }
                    else
                    {
                        // In memory, each item is cast with as FileRecord7 and read through
                        // IFileEntry, so each item must be a FileRecord7 for the key read to
                        // succeed. With the default comparer for bool?, ascending order puts null
                        // keys first, then false, then true.
                        items = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)(d as FileRecord7))._258222084);
                    }
                }
                else
                {
                    if ((Source is System.Linq.IQueryable<ItemType>))
                    {
                        System.Linq.IQueryable<ItemType> queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get__258222084", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(keyAccess, parameters));
                    }
                    else
                    {
                        // Descending reverses that: true first, then false, then null keys last.
                        // OrderByDescending is stable, so items with equal keys keep their source
                        // order.
                        items = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)(d as FileRecord7))._258222084);
                    }
                }
                // Appending related sequences for local properties (that have not ignored.
                if ((QueryContext.KeyColumn != null))
                {
                    // The key column's sorter receives the already ordered sequence by reference
                    // and may replace it. Its change is applied before any named column's, and a
                    // failure here returns before named columns are considered.
                    QueryContext.KeyColumn.Sorter.ApplyOrdering<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // Named columns are processed only when ColumnNames holds at least one name. A
                // null or empty array goes straight to filtering.
                if (((this.ColumnNames != null) 
                            && (this.ColumnNames.Length > 0)))
                {
                    FileNode[] columns = QueryContext.Columns;
                    if ((nameMatch == null))
                    {
                        // Columns are matched by exact, case-sensitive name, because Contains on a
                        // string array uses default string equality.
                        nameMatch = (FileNode d) => this.ColumnNames.Contains<System.String>(d.Name);
                    }
                    // Columns are visited in the order of QueryContext.Columns, not the order of
                    // names in ColumnNames. For example, with Columns A, B, C and ColumnNames
                    // {"C", "A"}, A is visited before C.
                    selectedColumns = columns.Where<FileNode>(nameMatch);
                    orderedColumns = QueryContext.OrderedColumns;
                    foreach (FileNode column in selectedColumns)
                    {
                        // A column is skipped if it is ignored or its direct parent is ignored.
                        // Only one parent level is checked, so an ignored grandparent alone does
                        // not skip it.
                        if ((column.IsIgnored 
                                    || ((column.Parent != null) 
                                    && column.Parent.IsIgnored)))
                        {
                            continue;
                        }
                        alreadyOrdered = false;
                        // This is a linear scan of OrderedColumns by name, and a match keeps the
                        // column from being appended again. For example, with ColumnNames {"A",
                        // "B"} and OrderedColumns holding B, only A is appended.
                        foreach (FileNode ordered in orderedColumns)
                        {
                            if ((ordered.Name == column.Name))
                            {
                                alreadyOrdered = true;
                                break;
                            }
                        }
                        if (!alreadyOrdered)
                        {
                            // Each appended column gets the sequence by reference and the primary
                            // key's direction, wrapped as a nullable Boolean.
                            column.Sorter.Append<ItemType>(ref items, new System.Nullable<System.Boolean>(QueryContext.IsAscending), out appendResult, out succeeded);
                            // A failing column stops the whole run. Columns after it are not
                            // visited, and the partly built sequence is dropped in favour of null.
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                // Filter building starts from nulls. BuildCriteria fills filterExpression and
                // predicate, and combinedPredicate is set only when both a built expression and
                // the query's own FilterExpression exist.
                filterExpression = null;
                System.Func<ItemType, System.Boolean> predicate = null;
                combinedPredicate = null;
                if ((FilterExpression != null))
                {
                    // When a filter expression is already set, its parameter is reused.
                    // BuildCriteria's body and FilterExpression's body then refer to one
                    // ParameterExpression and can be joined with AndAlso into a single lambda.
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    // Otherwise a parameter is created once and kept in DefaultParameter, so later
                    // calls on the same query hand BuildCriteria the same object.
                    if ((DefaultParameter == null))
                    {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = DefaultParameter;
                }
                // BuildCriteria gets the entity, the same name array used for column ordering, and
                // the chosen parameter. It may return a null expression, which the branches below
                // handle.
                BuildCriteria(entity, this.ColumnNames, parameter, out filterExpression, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if ((FilterExpression != null))
                {
                    // Both present: they are joined with AndAlso. Only FilterExpression present:
                    // it is used alone with FilterFunc. No FilterExpression: whatever
                    // BuildCriteria returned stands, and a null there means no Where is applied.
                    if ((filterExpression != null))
                    {
                        // The built criterion is the left operand, so in-memory evaluation tests
                        // it first and tests FilterExpression's condition only for items that
                        // pass. The delegate below keeps the same order with &&.
                        System.Linq.Expressions.BinaryExpression conjunction = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = parameter;
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(conjunction, parameters);
                        if ((combined == null))
                        {
                            // The delegate captures the local predicate from BuildCriteria, which
                            // is not reassigned after this point, and pairs it with FilterFunc in
                            // the same order as the expression body.
                            combined = (ItemType d) => (predicate(d) && FilterFunc(d));
                        }
                        combinedPredicate = combined;
                    }
                    else
                    {
                        // With no built criterion, the query's own expression and its FilterFunc
                        // delegate become the filter unchanged.
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }                
                // Applying criteria
                if ((filterExpression != null))
                {
                    // items is tested rather than Source because the sorters may have replaced the
                    // sequence. If it is still IQueryable, the expression goes to the provider;
                    // otherwise a delegate runs in memory.
                    if ((items is System.Linq.IQueryable<ItemType>))
                    {
                        items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), filterExpression);
                    }
                    else
                    {
                        // This branch is entered only when filterExpression is non-null, so it
                        // relies on a delegate being present then: combinedPredicate when two
                        // filters were joined, otherwise predicate.
                        items = System.Linq.Enumerable.Where<ItemType>(items, (combinedPredicate ?? predicate));
                    }
                }
                // Where is applied after all orderings. For in-memory sequences Enumerable.Where
                // keeps element order, so the result is both sorted and filtered.
                return items;
            }
        }
        /// <summary>
        /// Runs the same pipeline as FlagSortQuery. Its primary key is read through a different
        /// nullable Boolean property of FileRecord7, and its column names are held in NameFilters.
        /// </summary>
        public class PinSortQuery<TEntity> : FileListControl.QueryBase<TEntity> where TEntity : IFileEntry
        {
            static System.Func<TEntity, System.Nullable<System.Boolean>> PinKeyCache;
            static System.Func<TEntity, System.Nullable<System.Boolean>> PinKeyCacheAlt;
            /// <summary>
            /// These names both pick extra sort columns and are passed to BuildCriteria. Null or
            /// empty means no extra columns are appended, though BuildCriteria still runs.
            /// </summary>
            protected  System.String[] NameFilters = null;
            /// <summary>
            /// Stores the caller's array as given, so later changes to that array are seen by this
            /// query.
            /// </summary>
            public PinSortQuery(System.String[] names)
            {
                this.NameFilters = names;
            }
            /// <summary>
            /// The clone shares the same NameFilters array and copies ParameterExpr. No other state
            /// of the original is set by this initializer.
            /// </summary>
            public override  GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl.PinSortQuery<TEntity>(this.NameFilters)
                            {
                    ParameterExpr = this.ParameterExpr};
            }
            /// <summary>
            /// Returns null with succeeded false at the first failing step; otherwise it returns
            /// the deferred, ordered and filtered sequence.
            /// </summary>
            public override  System.Collections.Generic.IEnumerable<TEntity> Execute(IFileEntry entity, out System.Boolean succeeded)
            {
                System.Collections.Generic.IEnumerable<TEntity> items;
                System.Collections.Generic.IEnumerable<FileNode> selectedColumns;
                FileNode[] orderedColumns;
                System.Boolean alreadyOrdered;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<TEntity, System.Boolean>> filterExpression;
                System.Func<TEntity, System.Boolean> combinedPredicate;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Func<FileNode, System.Boolean> nameMatch = null;
                System.Func<TEntity, System.Boolean> combined = null;
                succeeded = true;
                if ((QueryContext.IsAscending))
                {
                    if ((Source is System.Linq.IQueryable<TEntity>))
                    {
                        System.Linq.IQueryable<TEntity> queryable = System.Linq.Queryable.AsQueryable<TEntity>(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "d");
                        // The getter is looked up on IFileEntry by name with an empty parameter
                        // list, which matches a property getter rather than an indexer.
                        System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get__1349288798", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderBy(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<TEntity, System.Nullable<System.Boolean>>>(keyAccess, parameters));
                    }
                    else
                    {
                        // As in the other queries, the in-memory key read needs each item to be a
                        // FileRecord7. With the default comparer, null keys sort first here.
                        items = System.Linq.Enumerable.OrderBy(Source, (TEntity d) => ((IFileEntry)(d as FileRecord7))._1349288798);
                    }
                }
                else
                {
                    if ((Source is System.Linq.IQueryable<TEntity>))
                    {
                        System.Linq.IQueryable<TEntity> queryable = System.Linq.Queryable.AsQueryable<TEntity>(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "d");
                        System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get__1349288798", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<TEntity, System.Nullable<System.Boolean>>>(keyAccess, parameters));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(Source, (TEntity d) => ((IFileEntry)(d as FileRecord7))._1349288798);
                    }
                }
                // Appending related sequences for local properties (that have not ignored.
                if ((QueryContext.KeyColumn != null))
                {
                    // Key column ordering comes first, then named columns, and both come before
                    // any filtering.
                    QueryContext.KeyColumn.Sorter.ApplyOrdering<TEntity>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                if (((this.NameFilters != null) 
                            && (this.NameFilters.Length > 0)))
                {
                    FileNode[] columns = QueryContext.Columns;
                    if ((nameMatch == null))
                    {
                        nameMatch = (FileNode d) => this.NameFilters.Contains<System.String>(d.Name);
                    }
                    selectedColumns = columns.Where<FileNode>(nameMatch);
                    orderedColumns = QueryContext.OrderedColumns;
                    foreach (FileNode column in selectedColumns)
                    {
                        // The same one-level ignore check applies: a column is skipped when it or
                        // its direct parent is ignored.
                        if ((column.IsIgnored 
                                    || ((column.Parent != null) 
                                    && column.Parent.IsIgnored)))
                        {
                            continue;
                        }
                        alreadyOrdered = false;
                        foreach (FileNode ordered in orderedColumns)
                        {
                            if ((ordered.Name == column.Name))
                            {
                                alreadyOrdered = true;
                                break;
                            }
                        }
                        if (!alreadyOrdered)
                        {
                            // Only columns missing from OrderedColumns reach this call, so a name
                            // already ordered is never appended a second time.
                            column.Sorter.Append<TEntity>(ref items, new System.Nullable<System.Boolean>(QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null;
                System.Func<TEntity, System.Boolean> predicate = null;
                combinedPredicate = null;
                if ((FilterExpression != null))
                {
                    // Reusing FilterExpression's parameter is what lets its body and
                    // BuildCriteria's body share one lambda below.
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if ((DefaultParameter == null))
                    {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "d");
                    }
                    parameter = DefaultParameter;
                }
                BuildCriteria(entity, this.NameFilters, parameter, out filterExpression, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if ((FilterExpression != null))
                {
                    if ((filterExpression != null))
                    {
                        // Built criterion left, FilterExpression right; the same order is kept by
                        // the delegate at the next step.
                        System.Linq.Expressions.BinaryExpression conjunction = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = parameter;
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<TEntity, System.Boolean>>(conjunction, parameters);
                        if ((combined == null))
                        {
                            combined = (TEntity d) => (predicate(d) && FilterFunc(d));
                        }
                        combinedPredicate = combined;
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }                
                // Applying criteria
                if ((filterExpression != null))
                {
                    if ((items is System.Linq.IQueryable<TEntity>))
                    {
                        items = System.Linq.Queryable.Where<TEntity>(System.Linq.Queryable.AsQueryable<TEntity>(items), filterExpression);
                    }
                    else
                    {
                        // Falls back to predicate when no joined delegate was made, which covers
                        // both the BuildCriteria-only case and the FilterFunc-only case.
                        items = System.Linq.Enumerable.Where<TEntity>(items, (combinedPredicate ?? predicate));
                    }
                }
                return items;
            }
        }
        /// <summary>
        /// Runs the same pipeline again, keyed on another nullable Boolean property of FileRecord7,
        /// with extra columns chosen by NameFilters.
        /// </summary>
        public class ReadSortQuery<TEntity> : FileListControl.QueryBase<TEntity> where TEntity : IFileEntry
        {
            static System.Func<TEntity, System.Nullable<System.Boolean>> ReadKeyCache;
            static System.Func<TEntity, System.Nullable<System.Boolean>> ReadKeyCacheAlt;
            /// <summary>
            /// Null until the constructor runs. Execute tests for null and empty before using the
            /// array for column selection.
            /// </summary>
            protected  System.String[] NameFilters = null;
            public ReadSortQuery(System.String[] names)
            {
                this.NameFilters = names;
            }
            /// <summary>
            /// Returns a new ReadSortQuery over the same name array with ParameterExpr copied;
            /// other state of the original is not set here.
            /// </summary>
            public override  GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl.ReadSortQuery<TEntity>(this.NameFilters)
                            {
                    ParameterExpr = this.ParameterExpr};
            }
            /// <summary>
            /// The first failing sorter or BuildCriteria call yields null with succeeded false;
            /// otherwise the sorted, filtered sequence is returned.
            /// </summary>
            public override  System.Collections.Generic.IEnumerable<TEntity> Execute(IFileEntry entity, out System.Boolean succeeded)
            {
                System.Collections.Generic.IEnumerable<TEntity> items;
                System.Collections.Generic.IEnumerable<FileNode> selectedColumns;
                FileNode[] orderedColumns;
                System.Boolean alreadyOrdered;
                AppendResult appendResult;
                System.Linq.Expressions.Expression<System.Func<TEntity, System.Boolean>> filterExpression;
                System.Func<TEntity, System.Boolean> combinedPredicate;
                System.Linq.Expressions.ParameterExpression parameter;
                System.Func<FileNode, System.Boolean> nameMatch = null;
                System.Func<TEntity, System.Boolean> combined = null;
                succeeded = true;
                if ((QueryContext.IsAscending))
                {
                    if ((Source is System.Linq.IQueryable<TEntity>))
                    {
                        System.Linq.IQueryable<TEntity> queryable = System.Linq.Queryable.AsQueryable<TEntity>(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "d");
                        // The same TypeAs and reflected getter pattern as the other queries, so a
                        // queryable provider sees an expression shaped like the in-memory cast.
                        System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get__1614066864", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderBy(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<TEntity, System.Nullable<System.Boolean>>>(keyAccess, parameters));
                    }
                    else
                    {
                        // Ascending with the default comparer: null keys first, then false, then
                        // true, with equal keys left in source order.
                        items = System.Linq.Enumerable.OrderBy(Source, (TEntity d) => ((IFileEntry)(d as FileRecord7))._1614066864);
                    }
                }
                else
                {
                    if ((Source is System.Linq.IQueryable<TEntity>))
                    {
                        System.Linq.IQueryable<TEntity> queryable = System.Linq.Queryable.AsQueryable<TEntity>(Source);
                        System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "d");
                        System.Linq.Expressions.MemberExpression keyAccess = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(FileRecord7)), typeof(IFileEntry).GetMethod("get__1614066864", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = param;
                        items = System.Linq.Queryable.OrderByDescending(queryable, System.Linq.Expressions.Expression.Lambda<System.Func<TEntity, System.Nullable<System.Boolean>>>(keyAccess, parameters));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(Source, (TEntity d) => ((IFileEntry)(d as FileRecord7))._1614066864);
                    }
                }
                // Appending related sequences for local properties (that have not ignored.
                if ((QueryContext.KeyColumn != null))
                {
                    QueryContext.KeyColumn.Sorter.ApplyOrdering<TEntity>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // A null or empty NameFilters skips column ordering but still reaches
                // BuildCriteria, which receives the same array.
                if (((this.NameFilters != null) 
                            && (this.NameFilters.Length > 0)))
                {
                    FileNode[] columns = QueryContext.Columns;
                    if ((nameMatch == null))
                    {
                        nameMatch = (FileNode d) => this.NameFilters.Contains<System.String>(d.Name);
                    }
                    selectedColumns = columns.Where<FileNode>(nameMatch);
                    orderedColumns = QueryContext.OrderedColumns;
                    foreach (FileNode column in selectedColumns)
                    {
                        if ((column.IsIgnored 
                                    || ((column.Parent != null) 
                                    && column.Parent.IsIgnored)))
                        {
                            continue;
                        }
                        alreadyOrdered = false;
                        foreach (FileNode ordered in orderedColumns)
                        {
                            if ((ordered.Name == column.Name))
                            {
                                alreadyOrdered = true;
                                break;
                            }
                        }
                        if (!alreadyOrdered)
                        {
                            // The direction given to each appended column matches the branch taken
                            // for the primary key above.
                            column.Sorter.Append<TEntity>(ref items, new System.Nullable<System.Boolean>(QueryContext.IsAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                filterExpression = null;
                System.Func<TEntity, System.Boolean> predicate = null;
                combinedPredicate = null;
                if ((FilterExpression != null))
                {
                    parameter = FilterExpression.Parameters[0];
                }
                else
                {
                    if ((DefaultParameter == null))
                    {
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(TEntity), "d");
                    }
                    parameter = DefaultParameter;
                }
                // The result of BuildCriteria is checked before any filter joining, so a failure
                // returns null even if ordering succeeded.
                BuildCriteria(entity, this.NameFilters, parameter, out filterExpression, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if ((FilterExpression != null))
                {
                    if ((filterExpression != null))
                    {
                        System.Linq.Expressions.BinaryExpression conjunction = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                        parameters[0] = parameter;
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<TEntity, System.Boolean>>(conjunction, parameters);
                        if ((combined == null))
                        {
                            combined = (TEntity d) => (predicate(d) && FilterFunc(d));
                        }
                        combinedPredicate = combined;
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        predicate = FilterFunc;
                    }
                }                
                // Applying criteria
                if ((filterExpression != null))
                {
                    if ((items is System.Linq.IQueryable<TEntity>))
                    {
                        // The queryable path hands the whole joined expression to the provider; no
                        // delegate is used here.
                        items = System.Linq.Queryable.Where<TEntity>(System.Linq.Queryable.AsQueryable<TEntity>(items), filterExpression);
                    }
                    else
                    {
                        items = System.Linq.Enumerable.Where<TEntity>(items, (combinedPredicate ?? predicate));
                    }
                }
                return items;
            }
        }
        public partial class DateSortQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType : IFileEntry
        {
            static System.Func<ItemType, System.Nullable<System.DateTime>> DateSortKeyCache;
            static System.Func<ItemType, System.Nullable<System.DateTime>> DateSortKeyCacheAlt;
            /// <summary>
            /// Names given at construction; Clone passes this same array to the new instance.
            /// </summary>
            protected  System.String[] NameFilters = null;
            /// <summary>
            /// Keeps the caller's array by reference rather than copying it.
            /// </summary>
            public DateSortQuery(System.String[] names)
            {
                this.NameFilters = names;
            }
            /// <summary>
            /// Copies the name array reference and ParameterExpr into a new DateSortQuery of the
            /// same item type.
            /// </summary>
            public override  GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListControl.DateSortQuery<ItemType>(this.NameFilters)
                            {
                    ParameterExpr = this.ParameterExpr};
            }
        }
    }
}
