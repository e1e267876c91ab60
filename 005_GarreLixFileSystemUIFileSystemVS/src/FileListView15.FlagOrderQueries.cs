/*
 * Three query classes here build a LINQ pipeline over a source of file entries, and a fourth class
 * here, DateCreatedQuery, only holds filter names and copies itself. Each BuildQuery first sorts
 * the source by one flag of the entry, read through a cast to FileItem, ascending or descending
 * according to QueryContext._566407612. It then lets QueryContext._909329986 rework the sequence
 * and lets selected FileNodes append to it. Finally it narrows the sequence with a Where filter
 * made from _147161953 and the inherited __1510851633/__1488656347 pair. Any step that reports
 * failure ends the build with a null result and ok set to false.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class FileListView15 : System.Windows.DependencyObject, IPagedDocument {
        
        /// <summary>
        /// OrderByNullableBool
        /// </summary>
        public partial class PrimaryFlagOrderQuery<ItemType> : QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsSparseFile (_258222084).
            protected override string[] SortFields { get { return new[] { "IsSparseFile" }; } }

            /// <summary>
            /// Builds the query in four stages: sort, the _909329986 step, name-driven appends,
            /// then the filter. Callers must check ok before using the result, because every
            /// failure path returns null. Nothing is enumerated here: OrderBy and Where are
            /// deferred, so the key selectors and predicates run only when the caller iterates the
            /// returned sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> results;
                AppendResult appendResult;
                ok = true;
                // True sorts ascending and false sorts descending. The same flag is also handed to
                // each Append call below.
                if (QueryContext.@_566407612) {
                    // When the source is an IQueryable, the Queryable overload keeps the key
                    // lambda as an expression tree that a LINQ provider can translate. The
                    // Enumerable overload in the else branch compiles it to a delegate and sorts
                    // in memory.
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        results = ((System.Linq.IQueryable<ItemType>)(this.Source)).OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_258222084);
                    }
                    else {
                        results = this.Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_258222084);
                    }
                }
                else {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        results = ((System.Linq.IQueryable<ItemType>)(this.Source)).OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_258222084);
                    }
                    else {
                        results = this.Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_258222084);
                    }
                }
                // The call receives results by ref and may replace the sequence, so later stages
                // work on whatever it leaves behind. If it sets ok to false, the sorted sequence
                // is dropped and null is returned.
                if (QueryContext.@_909329986 != null) {
                    QueryContext.@_909329986.@_377027632.@__1968430632<ItemType>(ref results, out ok);
                    if (!ok) {
                        return null;
                    }
                }
                // A null or empty FilterNames skips all appends. The same FilterNames is still
                // passed to _147161953 further down.
                if (FilterNames != null && FilterNames.Length > 0) {
                    // Nodes are picked from _976691184 whose Name appears in FilterNames, visited
                    // in _976691184's own order. For example, with FilterNames {"A","B"} and nodes
                    // A, B and C, only A and B are visited. Two nodes that share a selected name
                    // are both visited.
                    foreach (FileNode node in QueryContext.@_976691184.Where(d => FilterNames.Contains(d.@Name))) {
                        // Because && binds tighter than ||, this reads as node._213761316 ||
                        // (parent not null && parent._213761316). A null _426120368 therefore
                        // never causes a skip by itself.
                        if (node.@_213761316 || node.@_426120368 != null && node.@_426120368.@_213761316) {
                            continue;
                        }
                        bool excluded = false;
                        // This is a linear, case-sensitive name match against __1125584296. For
                        // example, if that list holds a node named "B", node B is skipped while A
                        // is still appended.
                        foreach (FileNode other in QueryContext.@__1125584296) {
                            if (other.@Name == node.@Name) {
                                excluded = true;
                                break;
                            }
                        }
                        if (!excluded) {
                            // Each append may replace results by ref, so later appends build on
                            // earlier ones. The appendResult output is not read afterwards.
                            node.@_377027632.Append<ItemType>(ref results, QueryContext.@_566407612, out appendResult, out ok);
                            // A failed append abandons the whole query, including the appends that
                            // already succeeded.
                            if (!ok) {
                                return null;
                            }
                        }
                    }
                }
                
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                
                System.Func<ItemType, bool> filterPredicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                
                System.Linq.Expressions.ParameterExpression parameter;
                // The filter that _147161953 builds must use the same ParameterExpression as
                // __1510851633 when the two bodies are merged with AndAlso below. A lambda whose
                // body refers to a foreign parameter would fail when compiled or translated.
                if (__1510851633 != null)
                    parameter = __1510851633.Parameters[0];
                else {
                    // The fallback parameter is created once and cached in _1860837233, so
                    // repeated builds reuse one instance.
                    if (_1860837233 == null)
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), @"d");
                    parameter = _1860837233;
                }
                // Produces the same filter in two forms: an expression for IQueryable results and
                // a delegate for in-memory results. Both may come back null, and a false ok aborts
                // the build.
                _147161953(entry, FilterNames, parameter, out filterExpression, out filterPredicate, out ok);
                if (!ok) {
                    return null;
                }
                if (__1510851633 != null) {
                    if (filterExpression != null) {
                        // Both filters are required. AndAlso short-circuits, so the __1510851633
                        // body is checked only when the first body is true.
                        System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, parameter);
                        // This is the in-memory twin of the merged expression. It keeps the same
                        // order and short-circuit as the expression.
                        combinedPredicate = new System.Func<ItemType, bool>(d => filterPredicate(d) && __1488656347(d));
                    }
                    else {
                        // With no filter from _147161953, the inherited pair is used unchanged as
                        // both the expression and the delegate.
                        filterExpression = __1510851633;
                        filterPredicate = __1488656347;
                    }
                }
                // With no filter at all, the sorted and appended sequence is returned as it is.
                if (filterExpression != null) {
                    // The Where form follows what results is now, not what Source was, because the
                    // earlier steps may have replaced it. The merged delegate takes precedence
                    // over filterPredicate when it exists.
                    if (results is System.Linq.IQueryable<ItemType>)
                        results = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(results)), filterExpression);
                    else
                        results = System.Linq.Enumerable.Where<ItemType>(results, combinedPredicate != null ? combinedPredicate : filterPredicate);
                }
                
                // On success, ok is still true from its initial assignment.
                return results;
            }
        }
        
        /// <summary>
        /// OrderByNullableBool
        /// </summary>
        public class SecondaryFlagOrderQuery<ItemType> : QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsSystem (_1349288798).
            protected override string[] SortFields { get { return new[] { "IsSystem" }; } }
            
            /// <summary>
            /// When this is null or empty, no node appends are made. The value is also passed to
            /// _147161953 when the filter is built.
            /// </summary>
            protected string[] FilterNames = null;
            
            /// <summary>
            /// Stores the caller's array reference without copying it, so later changes to that
            /// array affect this query.
            /// </summary>
            public SecondaryFlagOrderQuery(string[] filterNames)  {
                this.FilterNames = filterNames;
            }

            /// <summary>
            /// Only FilterNames and __1768156952 are set explicitly on the copy. The copy and the
            /// original share the same FilterNames array.
            /// </summary>
            public override IQueryCopy Clone()  {
                return new SecondaryFlagOrderQuery<ItemType>(this.FilterNames) {
                        __1768156952 = this.__1768156952
                    };
            }
            
            /// <summary>
            /// Runs the same four-stage pipeline as PrimaryFlagOrderQuery.BuildQuery, with
            /// _1349288798 as the sort key and the same null-on-failure contract.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> results;
                AppendResult appendResult;
                ok = true;
                // This direction flag is read again at the Append call, so the sort and the
                // appends see the same value.
                if (QueryContext.@_566407612) {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        results = ((System.Linq.IQueryable<ItemType>)(this.Source)).OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1349288798);
                    }
                    else {
                        results = this.Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1349288798);
                    }
                }
                else {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        results = ((System.Linq.IQueryable<ItemType>)(this.Source)).OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1349288798);
                    }
                    else {
                        results = this.Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1349288798);
                    }
                }
                // If this step fails, null is returned before any node appends are made.
                if (QueryContext.@_909329986 != null) {
                    QueryContext.@_909329986.@_377027632.@__1968430632<ItemType>(ref results, out ok);
                    if (!ok) {
                        return null;
                    }
                }
                if (FilterNames != null && FilterNames.Length > 0) {
                    foreach (FileNode node in QueryContext.@_976691184.Where(d => FilterNames.Contains(d.@Name))) {
                        // A node is skipped when its own _213761316 is set or when a non-null
                        // _426120368 has it set.
                        if (node.@_213761316 || node.@_426120368 != null && node.@_426120368.@_213761316) {
                            continue;
                        }
                        bool excluded = false;
                        foreach (FileNode other in QueryContext.@__1125584296) {
                            if (other.@Name == node.@Name) {
                                excluded = true;
                                break;
                            }
                        }
                        if (!excluded) {
                            // Append works by ref, so each successful append builds on the
                            // sequence left by the previous one.
                            node.@_377027632.Append<ItemType>(ref results, QueryContext.@_566407612, out appendResult, out ok);
                            if (!ok) {
                                return null;
                            }
                        }
                    }
                }
                
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                
                System.Func<ItemType, bool> filterPredicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                
                System.Linq.Expressions.ParameterExpression parameter;
                // The parameter is shared with __1510851633 so that the AndAlso merge below stays
                // bound to one parameter.
                if (__1510851633 != null)
                    parameter = __1510851633.Parameters[0];
                else {
                    if (_1860837233 == null)
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), @"d");
                    parameter = _1860837233;
                }
                _147161953(entry, FilterNames, parameter, out filterExpression, out filterPredicate, out ok);
                if (!ok) {
                    return null;
                }
                // When __1510851633 is null, only the filter from _147161953 applies, and
                // combinedPredicate stays null.
                if (__1510851633 != null) {
                    if (filterExpression != null) {
                        System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, parameter);
                        combinedPredicate = new System.Func<ItemType, bool>(d => filterPredicate(d) && __1488656347(d));
                    }
                    else {
                        filterExpression = __1510851633;
                        filterPredicate = __1488656347;
                    }
                }
                // An IQueryable result gets the expression and anything else gets the delegate, so
                // the filter matches the sorting path taken above.
                if (filterExpression != null) {
                    if (results is System.Linq.IQueryable<ItemType>)
                        results = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(results)), filterExpression);
                    else
                        results = System.Linq.Enumerable.Where<ItemType>(results, combinedPredicate != null ? combinedPredicate : filterPredicate);
                }
                
                return results;
            }
        }
        
        /// <summary>
        /// OrderByNullableBool
        /// </summary>
        public class TertiaryFlagOrderQuery<ItemType> : QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsTemporary (_1614066864).
            protected override string[] SortFields { get { return new[] { "IsTemporary" }; } }
            
            /// <summary>
            /// A null or empty array turns off name-driven appends. It is also passed to
            /// _147161953.
            /// </summary>
            protected string[] FilterNames = null;
            
            /// <summary>
            /// Keeps a reference to the caller's array and does not copy it.
            /// </summary>
            public TertiaryFlagOrderQuery(string[] filterNames)  {
                this.FilterNames = filterNames;
            }

            /// <summary>
            /// The copy reuses the FilterNames array and carries __1768156952 across.
            /// </summary>
            public override IQueryCopy Clone()  {
                return new TertiaryFlagOrderQuery<ItemType>(this.FilterNames) {
                        __1768156952 = this.__1768156952
                    };
            }
            
            /// <summary>
            /// Uses the same pipeline again, with _1614066864 as the sort key. Any step that fails
            /// returns null with ok false.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> results;
                AppendResult appendResult;
                ok = true;
                // Flag true means OrderBy and false means OrderByDescending. The same flag goes to
                // Append.
                if (QueryContext.@_566407612) {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        results = ((System.Linq.IQueryable<ItemType>)(this.Source)).OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1614066864);
                    }
                    else {
                        results = this.Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1614066864);
                    }
                }
                else {
                    if (this.Source is System.Linq.IQueryable<ItemType>) {
                        results = ((System.Linq.IQueryable<ItemType>)(this.Source)).OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1614066864);
                    }
                    else {
                        results = this.Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).@_1614066864);
                    }
                }
                if (QueryContext.@_909329986 != null) {
                    QueryContext.@_909329986.@_377027632.@__1968430632<ItemType>(ref results, out ok);
                    if (!ok) {
                        return null;
                    }
                }
                // With names given, only nodes in _976691184 whose Name is listed are considered.
                // Skip checks on _213761316 and on __1125584296 names apply first.
                if (FilterNames != null && FilterNames.Length > 0) {
                    foreach (FileNode node in QueryContext.@_976691184.Where(d => FilterNames.Contains(d.@Name))) {
                        if (node.@_213761316 || node.@_426120368 != null && node.@_426120368.@_213761316) {
                            continue;
                        }
                        bool excluded = false;
                        foreach (FileNode other in QueryContext.@__1125584296) {
                            if (other.@Name == node.@Name) {
                                excluded = true;
                                break;
                            }
                        }
                        if (!excluded) {
                            node.@_377027632.Append<ItemType>(ref results, QueryContext.@_566407612, out appendResult, out ok);
                            if (!ok) {
                                return null;
                            }
                        }
                    }
                }
                
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                
                System.Func<ItemType, bool> filterPredicate = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                
                System.Linq.Expressions.ParameterExpression parameter;
                // Either the parameter of __1510851633 or the cached fallback is used, so both
                // filter bodies refer to one parameter.
                if (__1510851633 != null)
                    parameter = __1510851633.Parameters[0];
                else {
                    if (_1860837233 == null)
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), @"d");
                    parameter = _1860837233;
                }
                _147161953(entry, FilterNames, parameter, out filterExpression, out filterPredicate, out ok);
                if (!ok) {
                    return null;
                }
                if (__1510851633 != null) {
                    if (filterExpression != null) {
                        System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, __1510851633.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, parameter);
                        combinedPredicate = new System.Func<ItemType, bool>(d => filterPredicate(d) && __1488656347(d));
                    }
                    else {
                        filterExpression = __1510851633;
                        filterPredicate = __1488656347;
                    }
                }
                // Expression and delegate forms are kept in step so that either kind of result
                // sequence gets the same filter.
                if (filterExpression != null) {
                    if (results is System.Linq.IQueryable<ItemType>)
                        results = System.Linq.Queryable.Where<ItemType>(((System.Linq.IQueryable<ItemType>)(results)), filterExpression);
                    else
                        results = System.Linq.Enumerable.Where<ItemType>(results, combinedPredicate != null ? combinedPredicate : filterPredicate);
                }
                
                // The returned sequence is deferred: sorting, appended parts and the filter all
                // take effect on enumeration.
                return results;
            }
        }
        
        /// <summary>
        /// OrderByNullableDateTime
        /// </summary>
        public partial class DateCreatedQuery<ItemType> : QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// Holds the names given to the constructor. Null is allowed.
            /// </summary>
            protected string[] FilterNames = null;
            
            /// <summary>
            /// The array is stored by reference, so the caller and this query share it.
            /// </summary>
            public DateCreatedQuery(string[] filterNames)  {
                this.FilterNames = filterNames;
            }

            /// <summary>
            /// The copy gets the same FilterNames reference and the value of __1768156952.
            /// </summary>
            public override IQueryCopy Clone()  {
                return new DateCreatedQuery<ItemType>(this.FilterNames) {
                        __1768156952 = this.__1768156952
                    };
            }
        }
    }
}
