/*
 * Builds filtered and sorted sequences of file entries for the list view. Each Enumerate override
 * runs the same steps in order. It orders Source by one property, then lets the parent node's
 * sorter extend that order. It then appends a sorter for each requested foreign key that is
 * neither suppressed nor already loaded. Last, it applies the predicate from BuildPredicate, ANDed
 * with FilterExpression when one is set. Any failing step sets succeeded to false and returns
 * null. Queryable sources keep expression trees so a LINQ provider can translate them, while other
 * sources get compiled delegates.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System;
    
    public partial class FileListView7 : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class ActiveFilter<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {

            /// <summary>
            /// Returns a deferred sequence, so nothing runs until the caller enumerates it. The
            /// first ordering is by CompressedProperty, read through a FileEntry3 cast. In the
            /// in-memory branch each item must therefore be a FileEntry3, because `as` yields null
            /// for any other type.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                System.Collections.Generic.IEnumerable<ItemType> Result;
                if (QueryContext.SortAscending) {
                    // AsQueryable keeps the ordering as an expression tree for the query provider.
                    // The plain branch orders in memory with a delegate. Both branches use the
                    // same key and differ only in where the comparison runs.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        Result = Source.AsQueryable().OrderBy(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).CompressedProperty);
                    else
                        Result = Source.OrderBy(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).CompressedProperty);
                } else {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        Result = Source.AsQueryable().OrderByDescending(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).CompressedProperty);
                    else
                        Result = Source.OrderByDescending(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).CompressedProperty);
                }
                
                // Set before the parent step so that a context without a parent node reports
                // success.
                succeeded = true;
                if (QueryContext.ParentNode != null) {
                    // Passed by ref so the parent sorter can swap Result for a sequence with
                    // further ordering. On failure the method stops here and later sort or filter
                    // steps never run.
                    QueryContext.ParentNode.Sorter.ContinueSort<ItemType>(ref Result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                
                // A null or empty name list skips the foreign-key stage entirely and goes straight
                // to filtering.
                if (FilterNames != null && FilterNames.Length > 0) {
                    // Picks the context's foreign keys whose Name is in FilterNames, using a
                    // linear Contains over the array for each key.
                    var SourceForeignKeys = QueryContext.ForeignKeys.Where(d => FilterNames.Contains(d.Name));
                    var SourceLoaded = QueryContext.LoadedKeys;
                    foreach (var foreignKey in SourceForeignKeys) {
                        // && binds tighter than ||, so a key is skipped when it is suppressed
                        // itself, or when it has a parent that is suppressed.
                        if (foreignKey.IsSuppressed || foreignKey.Parent != null && foreignKey.Parent.IsSuppressed)
                            continue;
                        var HasLoaded = false;
                        // A key is treated as loaded when any entry in LoadedKeys has the same
                        // Name. For example, with loaded names {"A"}, key "A" is skipped and key
                        // "B" is appended.
                        foreach (var loadOption in SourceLoaded) {
                            if (loadOption.Name == foreignKey.Name) {
                                HasLoaded = true;
                                break;
                            }
                        }
                        
                        if (!HasLoaded) {
                            AppendResult Value;
                            // Adds this key's ordering to Result in the same direction as the
                            // primary sort, passed as a nullable bool.
                            foreignKey.Sorter.Append<ItemType>(ref Result, new System.Nullable<bool>(QueryContext.SortAscending), out Value, out succeeded);
                            
                            // One failing key aborts the whole call, which discards the orderings
                            // already appended.
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                
                // The filter is kept in two forms: an expression for queryable results and a
                // delegate for in-memory ones. CombinedFilter is set only when both the built
                // predicate and FilterExpression exist.
                Expression<Func<ItemType, bool>> Filter = null;
                Func<ItemType, bool> OuterFilter = null;
                Func<ItemType, bool> CombinedFilter = null;
                
                // Reusing FilterExpression's own parameter lets the built predicate and
                // FilterExpression.Body refer to the same ParameterExpression. Without it, the
                // lambda made from AndAlso would reference a parameter that is not in scope.
                // Otherwise a cached parameter named "d" is created once and reused on later
                // calls.
                var Parameter = ((FilterExpression != null) ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
                // Fills both forms of the predicate for these names and this entry. A failure here
                // returns null before any filtering is applied.
                BuildPredicate(entry, FilterNames, Parameter, out Filter, out OuterFilter, out succeeded);
                if (!succeeded) return null;
                
                if (FilterExpression != null) {
                    if (Filter != null) {
                        // AndAlso short-circuits, so FilterExpression's body is evaluated only for
                        // items that pass the built predicate.
                        var Body = Expression.AndAlso(Filter.Body, FilterExpression.Body);
                        Filter = Expression.Lambda<Func<ItemType, bool>>(Body, Parameter);
                        // Delegate twin of the combined expression, used in the in-memory branch.
                        // The lambda captures OuterFilter as a variable, so it uses whatever value
                        // that local holds when the predicate runs.
                        CombinedFilter = d => (OuterFilter(d) && FilterPredicate(d));
                    } else {
                        // With no built predicate, FilterExpression alone acts as the filter in
                        // both forms.
                        Filter = FilterExpression;
                        OuterFilter = FilterPredicate;
                    }
                }
                // When neither predicate exists, the ordered sequence is returned unfiltered.
                if (Filter != null) {
                    // A queryable result gets the expression form. Otherwise CombinedFilter is
                    // used when both filters exist, and OuterFilter when only one of them does.
                    if (Result is System.Linq.IQueryable<ItemType>)
                        Result = Result.AsQueryable().Where(Filter);
                    else
                        Result = Result.Where(CombinedFilter ?? OuterFilter);
                }
                
                return Result;
            }
        }
        
        /// <summary>
        /// Same pipeline as ActiveFilter, but the primary order is by DeviceProperty and the
        /// foreign-key names come from the constructor.
        /// </summary>
        public class ArchivedFilter<T> : FileListView7.QueryBase<T> where T : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names that select which foreign keys get appended sorters and are passed on to
            /// BuildPredicate. Null or empty skips the foreign-key stage.
            /// </summary>
            protected string[] RequestedNames = null;
            
            public ArchivedFilter(string[] names) {
                this.RequestedNames = names;
            }
            
            /// <summary>
            /// The copy shares the same names array reference and carries over ParameterExpr, so
            /// the clone builds the same predicate on the same parameter.
            /// </summary>
            public override IQueryCopy Clone() {
                return new ArchivedFilter<T>(this.RequestedNames) {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Orders by DeviceProperty through the FileEntry3 cast, then runs the parent,
            /// foreign-key and filter steps. Each failure yields null with succeeded false.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<T> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                System.Collections.Generic.IEnumerable<T> Result;
                if (QueryContext.SortAscending) {
                    if (Source is System.Linq.IQueryable<T>)
                        Result = Source.AsQueryable().OrderBy(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeviceProperty);
                    else
                        Result = Source.OrderBy(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeviceProperty);
                } else {
                    if (Source is System.Linq.IQueryable<T>)
                        Result = Source.AsQueryable().OrderByDescending(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeviceProperty);
                    else
                        Result = Source.OrderByDescending(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeviceProperty);
                }
                
                succeeded = true;
                if (QueryContext.ParentNode != null) {
                    // The parent sorter can replace Result through ref. Its failure ends the call
                    // before any foreign-key work.
                    QueryContext.ParentNode.Sorter.ContinueSort<T>(ref Result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (RequestedNames != null && RequestedNames.Length > 0) {
                    var SourceForeignKeys = QueryContext.ForeignKeys.Where(d => RequestedNames.Contains(d.Name));
                    var SourceLoaded = QueryContext.LoadedKeys;
                    foreach (var foreignKey in SourceForeignKeys) {
                        // Skips a key that is suppressed itself or whose parent is suppressed.
                        if (foreignKey.IsSuppressed || foreignKey.Parent != null && foreignKey.Parent.IsSuppressed)
                            continue;
                        var HasLoaded = false;
                        foreach (var loadOption in SourceLoaded) {
                            if (loadOption.Name == foreignKey.Name) {
                                HasLoaded = true;
                                break;
                            }
                        }
                        
                        if (!HasLoaded) {
                            AppendResult Value;
                            // The appended ordering follows QueryContext.SortAscending, the same
                            // direction as the DeviceProperty sort.
                            foreignKey.Sorter.Append<T>(ref Result, new System.Nullable<bool>(QueryContext.SortAscending), out Value, out succeeded);
                            
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<T, bool>> Filter = null;
                Func<T, bool> OuterFilter = null;
                Func<T, bool> CombinedFilter = null;
                
                // Shares FilterExpression's parameter when one exists, so the AndAlso body below
                // has a single parameter in scope. Otherwise the cached "d" parameter is used.
                var Parameter = ((FilterExpression != null) ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(T), "d")));
                BuildPredicate(entry, RequestedNames, Parameter, out Filter, out OuterFilter, out succeeded);
                if (!succeeded) return null;
                
                if (FilterExpression != null) {
                    if (Filter != null) {
                        // BuildPredicate's condition comes first, so FilterExpression's body is
                        // checked only for items that pass it.
                        var Body = Expression.AndAlso(Filter.Body, FilterExpression.Body);
                        Filter = Expression.Lambda<Func<T, bool>>(Body, Parameter);
                        CombinedFilter = d => (OuterFilter(d) && FilterPredicate(d));
                    } else {
                        Filter = FilterExpression;
                        OuterFilter = FilterPredicate;
                    }
                }
                if (Filter != null) {
                    // The expression form goes to queryable results and the delegate form to
                    // in-memory results.
                    if (Result is System.Linq.IQueryable<T>)
                        Result = Result.AsQueryable().Where(Filter);
                    else
                        Result = Result.Where(CombinedFilter ?? OuterFilter);
                }
                
                return Result;
            }
        }
        
        /// <summary>
        /// Same pipeline again, with DeletedProperty as the primary sort key.
        /// </summary>
        public class DeletedFilter<T> : FileListView7.QueryBase<T> where T : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            protected string[] RequestedNames = null;
            
            /// <summary>
            /// The array is stored by reference, so later changes to it by the caller affect what
            /// this filter appends and filters on.
            /// </summary>
            public DeletedFilter(string[] names) {
                this.RequestedNames = names;
            }
            
            public override IQueryCopy Clone() {
                return new DeletedFilter<T>(this.RequestedNames) {
                    ParameterExpr = ParameterExpr
                };
            }
            
            /// <summary>
            /// Orders by DeletedProperty first. The in-memory branch needs every item to be a
            /// FileEntry3 for the key to be read.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<T> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                System.Collections.Generic.IEnumerable<T> Result;
                if (QueryContext.SortAscending) {
                    if (Source is System.Linq.IQueryable<T>)
                        Result = Source.AsQueryable().OrderBy(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeletedProperty);
                    else
                        Result = Source.OrderBy(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeletedProperty);
                } else {
                    if (Source is System.Linq.IQueryable<T>)
                        Result = Source.AsQueryable().OrderByDescending(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeletedProperty);
                    else
                        Result = Source.OrderByDescending(x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3)).DeletedProperty);
                }
                
                succeeded = true;
                if (QueryContext.ParentNode != null) {
                    // Parent ordering must succeed before foreign keys are appended. Otherwise the
                    // call returns null.
                    QueryContext.ParentNode.Sorter.ContinueSort<T>(ref Result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                
                if (RequestedNames != null && RequestedNames.Length > 0) {
                    var SourceForeignKeys = QueryContext.ForeignKeys.Where(d => RequestedNames.Contains(d.Name));
                    var SourceLoaded = QueryContext.LoadedKeys;
                    foreach (var foreignKey in SourceForeignKeys) {
                        // Skipped keys get neither a sorter nor a failure, and the loop moves on
                        // to the next requested key.
                        if (foreignKey.IsSuppressed || foreignKey.Parent != null && foreignKey.Parent.IsSuppressed)
                            continue;
                        var HasLoaded = false;
                        foreach (var loadOption in SourceLoaded) {
                            if (loadOption.Name == foreignKey.Name) {
                                HasLoaded = true;
                                break;
                            }
                        }
                        
                        if (!HasLoaded) {
                            AppendResult Value;
                            // Append may replace Result through ref with an ordering extended by
                            // this key.
                            foreignKey.Sorter.Append<T>(ref Result, new System.Nullable<bool>(QueryContext.SortAscending), out Value, out succeeded);
                            
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                
                Expression<Func<T, bool>> Filter = null;
                Func<T, bool> OuterFilter = null;
                Func<T, bool> CombinedFilter = null;
                
                // The same parameter object must appear in both bodies that AndAlso joins, which
                // is why FilterExpression's own parameter is preferred.
                var Parameter = ((FilterExpression != null) ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(T), "d")));
                BuildPredicate(entry, RequestedNames, Parameter, out Filter, out OuterFilter, out succeeded);
                if (!succeeded) return null;
                
                if (FilterExpression != null) {
                    if (Filter != null) {
                        var Body = Expression.AndAlso(Filter.Body, FilterExpression.Body);
                        Filter = Expression.Lambda<Func<T, bool>>(Body, Parameter);
                        // The delegate form runs OuterFilter first and FilterPredicate second,
                        // matching the order in the combined expression.
                        CombinedFilter = d => (OuterFilter(d) && FilterPredicate(d));
                    } else {
                        Filter = FilterExpression;
                        OuterFilter = FilterPredicate;
                    }
                }
                if (Filter != null) {
                    if (Result is System.Linq.IQueryable<T>)
                        Result = Result.AsQueryable().Where(Filter);
                    else
                        Result = Result.Where(CombinedFilter ?? OuterFilter);
                }
                
                // Still deferred. Sorting and filtering happen only when the caller enumerates the
                // result.
                return Result;
            }
        }
        
        public partial class PlainFilter<ItemType> : FileListView7.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names held for the shared query logic, copied by reference into clones.
            /// </summary>
            protected string[] FileNames = null;
            
            public PlainFilter(string[] names) {
                this.FileNames = names;
            }
            
            /// <summary>
            /// Produces a copy with the same names array and ParameterExpr, matching the cloning
            /// done by the other filters.
            /// </summary>
            public override IQueryCopy Clone() {
                return new PlainFilter<ItemType>(this.FileNames) {
                    ParameterExpr = ParameterExpr
                };
            }
        }
    }
}
