/*
 * Builds ordered and filtered sequences of file entries for FileColumns. Each BuildQuery runs the
 * same pipeline. It orders Source by one key read through FileRecord31, lets the context's request
 * manager filter the result, appends rows from named tables not already included recursively, and
 * applies a where clause merged from ExtendExpression and ExpressionWhere. Every stage reports
 * through the out success flag, and a false flag makes the method return null at once. Sources
 * that are IQueryable get expression trees so their provider can translate them, while plain
 * enumerables get delegates; the sort classes differ only in the key member and its type.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using System.Windows;
    using Expression = System.Linq.Expressions.Expression;

    public partial class FileColumns : DependencyObject, IPagedDocument {
        
        public partial class SizeSortedQuery<T> : QueryBase<T> where T : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry{

            /// <summary>
            /// Returns null with success false as soon as any stage fails; otherwise returns the
            /// ordered, extended and filtered sequence. The entry argument is used only by
            /// ExtendExpression.
            /// </summary>
            public 
            override 
            IEnumerable<T> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
        // Starts true so that a run in which no stage reports failure ends with success true.
        success = true;
        IEnumerable<T> result;
        // QueryContext.OrderByDescending picks between OrderBy and OrderByDescending; both
        // branches build the same key, so a change to the key must be made in all four places.
        if (QueryContext.OrderByDescending) {
            // Building a tree rather than a delegate lets the provider translate the ordering;
            // calling Enumerable.OrderBy on a queryable would instead run it in memory.
            if (Source is IQueryable<T>) {
                var query = (Source as IQueryable<T>).AsQueryable();
                var d = Expression.Parameter(typeof(T), "d");
                // The key is TypeAs to FileRecord31 followed by the interface getter found by
                // reflection; NonPublic is included so the getter is found even when it is not
                // public. If GetMethod finds nothing, Expression.Property throws
                // ArgumentNullException here, before any query runs.
                var keyProperty = Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___446967716", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null));
                // The lambda must be given the same ParameterExpression instance d used inside
                // keyProperty, or the body refers to an unbound variable and the lambda fails when
                // compiled or translated.
                result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<T, long>>(keyProperty, new ParameterExpression[]{d}));
            }
            else result = Source.OrderBy(d=>((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__446967716);
        } else {
            if (Source is IQueryable<T>) {
                var query = (Source as IQueryable<T>).AsQueryable();
                var d = Expression.Parameter(typeof(T), "d");
                var keyProperty = Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___446967716", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null));
                result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<T, long>>(keyProperty, new ParameterExpression[]{d}));
            }
            else result = Source.OrderByDescending(d=>((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__446967716);
        }
        // Filter may replace result through ref; returning null on failure keeps a partly filtered
        // sequence from reaching the later stages.
        if (QueryContext.QueryRequestManager != null) {
            QueryContext.QueryRequestManager.QueryIDUnsafe.Filter<T>(ref result, out success);
            if (!success) return null;
        }
        // A null or empty FileNames skips the table-append step entirely.
        if (FileNames != null && FileNames.Length > 0) {
            // Example: FileNames {"a","b"} with tables a, b and c selects a and b; if
            // IncludedTablesRecursive already holds b, only a is appended, provided neither a nor
            // its mapped table is a system table.
            var includedTableIDs = global::System.Linq.Enumerable.Where(QueryContext.Tables, d=> FileNames.Contains( d.Name ));
            var includedTablesRecursive = QueryContext.IncludedTablesRecursive;
            foreach (var tableID in includedTableIDs) {
                // A system table, or one whose Mapped table is a system table, is never appended.
                if (tableID.IsSystem || (tableID.Mapped!= null &&tableID.Mapped.IsSystem)) {
                continue;}
                bool tableIDIsIncludedInTablesRecursive = false;
                // Linear match by Name, so the cost grows with the number of selected tables times
                // the number of recursive tables.
                foreach (var tableInRecursive in includedTablesRecursive) {
                
                    if (tableInRecursive.Name == tableID.Name)
                    {
                        tableIDIsIncludedInTablesRecursive = true;
                        break;
                    }
                }
                if (tableIDIsIncludedInTablesRecursive == false) {
                    AppendResult discoveredTable;
                    // Append may wrap result through ref and receives the current ordering flag as
                    // a nullable bool; the first failed append aborts the whole build.
                    tableID.QueryIDUnsafe.Append(ref result, new bool?(QueryContext.OrderByDescending), out discoveredTable, out success);
                    if (!success) return null;
                }
            }
        }
        Expression<Func<T, bool>> expr = null;
        Func<T, bool> localExpr = null;
        Func<T, bool> combinedExpr = null;
        ParameterExpression pe;
        // Reusing ExpressionWhere's own parameter lets ExtendExpression build on the same
        // variable, so the two bodies can later be joined into one lambda.
        if (ExpressionWhere != null) pe = ExpressionWhere.Parameters[0];
        else {
            // Created once and cached, so later calls without ExpressionWhere share one parameter
            // instance.
            if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(T), "d");
            pe = DefaultParameter;
        }
        // Produces a tree (expr) and a delegate (localExpr) for the same condition; either may
        // come back null.
        ExtendExpression(entry, FileNames, pe, out expr, out localExpr, out success);
        if (!success) return null;
        
        if (ExpressionWhere != null){
            if (expr != null) {
                // AndAlso places ExtendExpression's condition first, so ExpressionWhere is
                // evaluated only for rows that pass it.
                var andAlso = Expression.AndAlso(expr.Body, ExpressionWhere.Body);
                expr = Expression.Lambda<Func<T, bool>>(andAlso, pe);
                // Delegate counterpart of the joined tree, with the same left-to-right
                // short-circuit order.
                combinedExpr = d=> localExpr(d) && LocalExpressionWhere(d);
            }
            else {
                // When ExtendExpression adds no condition, ExpressionWhere and its delegate are
                // used unchanged.
                expr = ExpressionWhere;
                localExpr = LocalExpressionWhere;
            }
        }
        
        // Only expr decides whether any filter is applied. The check is on result rather than
        // Source because Filter and Append may have changed its type; the in-memory path prefers
        // combinedExpr over localExpr.
        if (expr != null) {
            if (result is IQueryable<T>) result = (result as IQueryable<T>).Where(expr);
            else result = result.Where(combinedExpr != null ? combinedExpr : localExpr);
        }
        // LINQ operators are deferred, so the ordering, appends and filters run, and key-access
        // exceptions surface, only when the caller enumerates the result.
        return result;
            }
        }
        
        /// <summary>
        /// Same pipeline as the long-keyed query above, ordered by the string member __1301504490.
        /// </summary>
        public class NameSortedQuery<T> : QueryBase<T> where T : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry{
            
            /// <summary>
            /// Names of tables whose rows may be appended; null or empty disables that step.
            /// </summary>
            protected string[] FileNames  = null;
            
            /// <summary>
            /// Stores the caller's array reference, so later changes to the array are seen by this
            /// query and by its clones.
            /// </summary>
            public NameSortedQuery(string[] fileNames) : base() {
                this.FileNames = fileNames;
            }
            
            public 
            override 
            IQueryCopy Clone() {
        // The clone shares the same FileNames array and ParameterExpr. Only these two are carried over
        // into the new instance.
        return new NameSortedQuery<T>(FileNames){
                        ParameterExpr = ParameterExpr
                        };
            }
            /// <summary>
            /// Stages, failure handling and return value match the BuildQuery of the long-keyed
            /// query.
            /// </summary>
            public 
            override 
            IEnumerable<T> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
        success = true;
        IEnumerable<T> result;
        if (QueryContext.OrderByDescending) {
            if (Source is IQueryable<T>) {
                var query = (Source as IQueryable<T>).AsQueryable();
                var d = Expression.Parameter(typeof(T), "d");
                var keyProperty = Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1301504490", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null));
                // The key type here is string; in the delegate path Enumerable ordering uses the
                // default string comparer, which places null keys before all other strings in
                // ascending order.
                result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(keyProperty, new ParameterExpression[]{d}));
            }
            else result = Source.OrderBy(d=>((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1301504490);
        } else {
            if (Source is IQueryable<T>) {
                var query = (Source as IQueryable<T>).AsQueryable();
                var d = Expression.Parameter(typeof(T), "d");
                var keyProperty = Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1301504490", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null));
                result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(keyProperty, new ParameterExpression[]{d}));
            }
            else result = Source.OrderByDescending(d=>((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1301504490);
        }
        // The request manager filter runs after ordering; failure returns null.
        if (QueryContext.QueryRequestManager != null) {
            QueryContext.QueryRequestManager.QueryIDUnsafe.Filter<T>(ref result, out success);
            if (!success) return null;
        }
        // Same table selection as above: named, non-system tables not already present by name in
        // IncludedTablesRecursive are appended.
        if (FileNames != null && FileNames.Length > 0) {
            var includedTableIDs = global::System.Linq.Enumerable.Where(QueryContext.Tables, d=> FileNames.Contains( d.Name ));
            var includedTablesRecursive = QueryContext.IncludedTablesRecursive;
            foreach (var tableID in includedTableIDs) {
                if (tableID.IsSystem || (tableID.Mapped!= null &&tableID.Mapped.IsSystem)) {
                continue;}
                bool tableIDIsIncludedInTablesRecursive = false;
                foreach (var tableInRecursive in includedTablesRecursive) {
                
                    if (tableInRecursive.Name == tableID.Name)
                    {
                        tableIDIsIncludedInTablesRecursive = true;
                        break;
                    }
                }
                if (tableIDIsIncludedInTablesRecursive == false) {
                    AppendResult discoveredTable;
                    tableID.QueryIDUnsafe.Append(ref result, new bool?(QueryContext.OrderByDescending), out discoveredTable, out success);
                    if (!success) return null;
                }
            }
        }
        Expression<Func<T, bool>> expr = null;
        Func<T, bool> localExpr = null;
        Func<T, bool> combinedExpr = null;
        ParameterExpression pe;
        // The parameter comes from ExpressionWhere when one exists, so the joined body below stays
        // bound to a single variable.
        if (ExpressionWhere != null) pe = ExpressionWhere.Parameters[0];
        else {
            if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(T), "d");
            pe = DefaultParameter;
        }
        // A false success from ExtendExpression discards the ordered and appended result.
        ExtendExpression(entry, FileNames, pe, out expr, out localExpr, out success);
        if (!success) return null;
        
        if (ExpressionWhere != null){
            if (expr != null) {
                var andAlso = Expression.AndAlso(expr.Body, ExpressionWhere.Body);
                expr = Expression.Lambda<Func<T, bool>>(andAlso, pe);
                combinedExpr = d=> localExpr(d) && LocalExpressionWhere(d);
            }
            else {
                expr = ExpressionWhere;
                localExpr = LocalExpressionWhere;
            }
        }
        
        // IQueryable results get the tree; other results get combinedExpr when both parts exist,
        // else localExpr.
        if (expr != null) {
            if (result is IQueryable<T>) result = (result as IQueryable<T>).Where(expr);
            else result = result.Where(combinedExpr != null ? combinedExpr : localExpr);
        }
        // Execution is deferred until the caller enumerates the result.
        return result;
            }
        }
        
        /// <summary>
        /// Same pipeline again, ordered by the nullable bool member _1216886533.
        /// </summary>
        public class FlagSortedQuery<T> : QueryBase<T> where T : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry{
            
            /// <summary>
            /// Table names used for appending; null or empty skips that step.
            /// </summary>
            protected string[] FileNames  = null;
            
            /// <summary>
            /// Keeps the given array reference without copying it.
            /// </summary>
            public FlagSortedQuery(string[] fileNames) : base() {
                this.FileNames = fileNames;
            }
            
            public 
            override 
            IQueryCopy Clone() {
        // As with the other queries, the clone shares FileNames and ParameterExpr with the original.
        return new FlagSortedQuery<T>(FileNames){
                        ParameterExpr = ParameterExpr
                        };
            }
            /// <summary>
            /// Stages and failure handling are as in the other BuildQuery methods; only the key
            /// member and its type differ.
            /// </summary>
            public 
            override 
            IEnumerable<T> BuildQuery(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success) {
        success = true;
        IEnumerable<T> result;
        if (QueryContext.OrderByDescending) {
            if (Source is IQueryable<T>) {
                var query = (Source as IQueryable<T>).AsQueryable();
                var d = Expression.Parameter(typeof(T), "d");
                var keyProperty = Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null));
                // For in-memory ordering of bool? the default comparer ranks null below false and
                // false below true, so in ascending order null keys come first.
                result = query.OrderBy(System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(keyProperty, new ParameterExpression[]{d}));
            }
            else result = Source.OrderBy(d=>((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1216886533);
        } else {
            if (Source is IQueryable<T>) {
                var query = (Source as IQueryable<T>).AsQueryable();
                var d = Expression.Parameter(typeof(T), "d");
                var keyProperty = Expression.Property(Expression.TypeAs(d, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.Public | global::System.Reflection.BindingFlags.NonPublic, null, new Type[] { }, null));
                result = query.OrderByDescending(System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(keyProperty, new ParameterExpression[]{d}));
            }
            else result = Source.OrderByDescending(d=>((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1216886533);
        }
        // Failure in the request manager filter returns null before any table is appended.
        if (QueryContext.QueryRequestManager != null) {
            QueryContext.QueryRequestManager.QueryIDUnsafe.Filter<T>(ref result, out success);
            if (!success) return null;
        }
        if (FileNames != null && FileNames.Length > 0) {
            var includedTableIDs = global::System.Linq.Enumerable.Where(QueryContext.Tables, d=> FileNames.Contains( d.Name ));
            var includedTablesRecursive = QueryContext.IncludedTablesRecursive;
            foreach (var tableID in includedTableIDs) {
                if (tableID.IsSystem || (tableID.Mapped!= null &&tableID.Mapped.IsSystem)) {
                continue;}
                bool tableIDIsIncludedInTablesRecursive = false;
                foreach (var tableInRecursive in includedTablesRecursive) {
                
                    if (tableInRecursive.Name == tableID.Name)
                    {
                        tableIDIsIncludedInTablesRecursive = true;
                        break;
                    }
                }
                if (tableIDIsIncludedInTablesRecursive == false) {
                    AppendResult discoveredTable;
                    // Each qualifying table is appended in the order QueryContext.Tables yields
                    // it.
                    tableID.QueryIDUnsafe.Append(ref result, new bool?(QueryContext.OrderByDescending), out discoveredTable, out success);
                    if (!success) return null;
                }
            }
        }
        Expression<Func<T, bool>> expr = null;
        Func<T, bool> localExpr = null;
        Func<T, bool> combinedExpr = null;
        ParameterExpression pe;
        if (ExpressionWhere != null) pe = ExpressionWhere.Parameters[0];
        else {
            if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(T), "d");
            pe = DefaultParameter;
        }
        // The where condition is built against pe, which shares its parameter with ExpressionWhere
        // when one is set.
        ExtendExpression(entry, FileNames, pe, out expr, out localExpr, out success);
        if (!success) return null;
        
        if (ExpressionWhere != null){
            if (expr != null) {
                var andAlso = Expression.AndAlso(expr.Body, ExpressionWhere.Body);
                expr = Expression.Lambda<Func<T, bool>>(andAlso, pe);
                combinedExpr = d=> localExpr(d) && LocalExpressionWhere(d);
            }
            else {
                expr = ExpressionWhere;
                localExpr = LocalExpressionWhere;
            }
        }
        
        if (expr != null) {
            // The filter is chosen from the runtime type of result, which may differ from Source
            // after Filter and Append.
            if (result is IQueryable<T>) result = (result as IQueryable<T>).Where(expr);
            else result = result.Where(combinedExpr != null ? combinedExpr : localExpr);
        }
        // The sequence is deferred; nothing is read from Source until it is enumerated.
        return result;
            }
        }
        
        public partial class FlagSortQuery<ItemType> : QueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry{
            
            /// <summary>
            /// Table names handed to clones by reference.
            /// </summary>
            protected string[] FileNames  = null;
            
            /// <summary>
            /// Stores the array reference as given.
            /// </summary>
            public FlagSortQuery(string[] fileNames) : base() {
                this.FileNames = fileNames;
            }
            
            /// <summary>
            /// The new instance starts without the remaining per-instance state of the original.
            /// </summary>
            public 
            override 
            IQueryCopy Clone() {
        // The clone copies only FileNames and ParameterExpr into the new instance.
        return new FlagSortQuery<ItemType>(FileNames){
                        ParameterExpr = ParameterExpr
                        };
            }
        }
    }
}
