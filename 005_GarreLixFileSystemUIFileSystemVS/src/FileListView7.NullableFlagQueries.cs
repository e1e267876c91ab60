/*
 * Builds the ordered, filtered item sequences for three query kinds. The three differ only in the
 * entry property they sort by: a DateTime? key, a Boolean? key and a Boolean key. Each Enumerate
 * first orders Source, ascending when QueryContext._566407612 is true and descending otherwise. It
 * uses an expression tree when Source is IQueryable and a delegate otherwise. The sorted result
 * then goes by ref to QueryContext._909329986 and to each allowed FileNode named in FilterNames,
 * which may extend or replace it. Last, it is filtered by a predicate from _147161953, AND-ed with
 * __1510851633 when that is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView7 : DependencyObject, IPagedDocument
    {
        
        public partial class DateQuery<ItemType> : FileListView7.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns the sequence for entry with success true, or null as soon as any delegated
            /// step reports failure; the OrderBy and Where calls made here are deferred, so they
            /// run only when the caller enumerates the result.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out Boolean success) {
                
                IEnumerable<ItemType> result = null;
                
                // success starts true so that a query with no context hooks, no FilterNames and no
                // failing filter step reports success.
                success = true;
                // _566407612 picks the direction: true sorts ascending, false descending; the same
                // flag is passed to each Append further down.
                if (QueryContext._566407612) {
                    // An IQueryable source gets an expression tree rather than a compiled
                    // delegate, so the sort stays part of the provider's query instead of running
                    // in memory.
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> result_IQ = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        ParameterExpression pe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        // The tree mirrors the delegate in the else branch: d is cast with TypeAs
                        // to FileEntry3, then __1124629653 is read through the getter declared on
                        // IFileEntry.
                        MemberExpression dt = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(pe, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(IFileEntry).GetProperty("__1124629653").GetGetMethod()
                            );
                        // Lambda<Func<ItemType, DateTime?>> requires that getter to return
                        // DateTime?; any other return type makes Expression.Lambda throw instead
                        // of building the key selector.
                        result = result_IQ.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, DateTime?>>(dt, pe));
                    }
                    else {
                        // In memory, each item goes through FileEntry3 and back to IFileEntry, so
                        // the key is always read via the interface property.
                        result = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).__1124629653);
                    }
                }
                else {                        
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> result_IQ = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        ParameterExpression pe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        MemberExpression dt = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(pe, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(IFileEntry).GetProperty("__1124629653").GetGetMethod()
                            );
                        result = result_IQ.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, DateTime?>>(dt, pe));
                    }
                    else {
                        result = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).__1124629653);
                    }
                }
                // When QueryContext._909329986 is set, its _377027632 may rewrite result through
                // the ref parameter; a false success abandons the query and returns null.
                if (QueryContext._909329986 != null) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success) {
                        return null;
                    }
                }
                
                /// <!-- Разрешённые каталоги -->
                if (FilterNames != null && FilterNames.Length > 0) {
                    // Context nodes whose Name appears in FilterNames; Contains on the array uses
                    // the default string comparer, so names must match exactly, case included.
                    var selected = from d in QueryContext._976691184
                                     where FilterNames.Contains<String>(d.Name)
                                     select d;
			        // Any node whose Name is also in this array is never appended, even when
			        // FilterNames lists it.
			        FileNode[] excluded = QueryContext.__1125584296;
                    foreach (FileNode d in selected) {
                        
			            // A node is skipped when its own _213761316 is true, or when its
			            // _426120368 exists and has _213761316 true; only that one parent level is
			            // checked.
			            if (d._213761316 || (d._426120368 != null && d._426120368._213761316)) {
                            continue;
                        }
                        // Linear scan by name, so cost grows with selected times excluded: 3
                        // selected and 4 excluded nodes take at most 12 comparisons.
                        Boolean found = false;
                        foreach (FileNode d1 in excluded) {
                            if (d1.Name == d.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            // Each surviving node adds its items to result through ref, ordered by
                            // the same flag; AppendResult is discarded, and a failure returns null
                            // at once.
                            d._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out success);
                            if (!success) {
                                return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType , Boolean>> predicateExpression = null;
                Func<ItemType , Boolean> combinedPredicate = null;
                
                // The parameter must be the very ParameterExpression that __1510851633 uses,
                // because its Body refers to that object; a lambda joining two bodies bound to
                // different parameters fails when compiled or translated.
                ParameterExpression parameter;
                if (__1510851633 != null) {
                    parameter = __1510851633.Parameters[0];
                } else {
                    // Without __1510851633, one parameter is created on first use and cached in
                    // _1860837233, so later calls hand _147161953 the same object.
                    if (_1860837233 == null) {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType ), "d");
                    }
                    parameter = _1860837233;
                }
                // _147161953 builds the filter for entry and FilterNames in two forms:
                // predicateExpression bound to parameter for queryable results, and predicate for
                // in-memory ones. predicateExpression may come back null, meaning no filter of its
                // own.
                _147161953(entry, FilterNames, parameter, out predicateExpression, out Func<ItemType , bool> predicate, out success);
                if(!success) {
                    return null;
                }
                if (__1510851633 != null) {
                    if (predicateExpression != null) {
                        // AndAlso short-circuits, so __1510851633 is evaluated only for items that
                        // already pass the query's own filter.
                        BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, __1510851633.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType , Boolean>>(andExpression, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        // The delegate form mirrors that AND with __1488656347. It goes into
                        // combinedPredicate so that predicate still holds the _147161953 filter
                        // alone.
                        combinedPredicate = whois => predicate(whois) && __1488656347(whois);
                    }
                    else {
                        // With no filter of its own, the query adopts __1510851633 and
                        // __1488656347 unchanged as its expression and delegate.
                        predicateExpression = __1510851633;
                        predicate = __1488656347;
                    }
                }
                // When neither source gave a predicate, the ordered and appended result is
                // returned unfiltered.
                if (predicateExpression != null) {
                    // The test is on result, not Source: if _909329986 or an Append left a
                    // non-queryable sequence, the delegate path is taken even for a queryable
                    // Source.
                    if (result is IQueryable<ItemType>) {
                        result = System.Linq.Queryable.Where(((IQueryable<ItemType>)result).AsQueryable(), predicateExpression);
                    }
                    else {
                        // combinedPredicate is used when both filters were present; otherwise
                        // predicate holds whichever single filter applies.
                        result = result.Where(combinedPredicate ?? predicate);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Runs the same pipeline as DateQuery, but sorts by __1539410377 through a Boolean? key
        /// and keeps its own FilterNames.
        /// </summary>
        public class FileListByNullableFlagQuery<ItemType> : FileListView7.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            
            /// <summary>
            /// Names of context nodes whose items get appended; null or an empty array skips that
            /// step entirely.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// The array reference is stored, not copied, so later changes the caller makes to it
            /// show up in this query.
            /// </summary>
            public FileListByNullableFlagQuery(string[] filterNames) {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The copy shares the FilterNames array with the original and carries over
            /// __1768156952.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView7.FileListByNullableFlagQuery<ItemType>(FilterNames) {
                    __1768156952 = __1768156952
                };
            }

            /// <summary>
            /// Follows the same order of steps as DateQuery.Enumerate; only the sort key differs.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out Boolean success) {
                
                IEnumerable<ItemType > result = null;
                
                success = true;
                if (QueryContext._566407612) {
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> result_IQ = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        ParameterExpression pe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        MemberExpression dt = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(pe, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(IFileEntry).GetProperty("__1539410377").GetGetMethod()
                            );
                        // The key type here is Boolean?, so the __1539410377 getter must return
                        // Boolean? for Expression.Lambda to accept the body.
                        result = result_IQ.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean?>>(dt, pe));
                    }
                    else {
                        // In memory, Boolean? sorts null before false before true; for example,
                        // keys true, null, false come out null, false, true ascending, and true,
                        // false, null descending.
                        result = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).__1539410377);
                    }
                }
                else {
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> result_IQ = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        ParameterExpression pe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        MemberExpression dt = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(pe, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(IFileEntry).GetProperty("__1539410377").GetGetMethod()
                            );
                        result = result_IQ.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean?>>(dt, pe));
                    }
                    else {
                        result = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3)).__1539410377);
                    }
                }
                // A failure from _909329986 ends the query before any node is appended.
                if (QueryContext._909329986 != null) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success) {
                        return null;
                    }
                }
                
                /// <!-- Разрешённые каталоги -->
                if (FilterNames != null && FilterNames.Length > 0) {
                    // Only nodes from QueryContext._976691184 are candidates; a name in
                    // FilterNames with no matching node adds nothing.
                    var selected = from d in QueryContext._976691184
                                     where FilterNames.Contains<String>(d.Name)
                                     select d;
		            FileNode[] excluded = QueryContext.__1125584296;
                    foreach (FileNode d in selected) {
			            // The same one-level _213761316 test as in DateQuery decides which named
			            // nodes are skipped.
			            if (d._213761316 || (d._426120368 != null && d._426120368._213761316)) {
                            continue;
                        }
                        Boolean found = false;
                        foreach (FileNode d1 in excluded) {
                            if (d1.Name == d.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            // result may already hold rows from _909329986; Append adds to what is
                            // there, in the order the flag selects.
                            d._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out success);
                            if (!success) {
                                return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType , Boolean>> predicateExpression = null;
                Func<ItemType , Boolean> combinedPredicate = null;
                ParameterExpression parameter;
                // Sharing the parameter of __1510851633 is what lets the AndAlso below produce a
                // single valid lambda.
                if (__1510851633 != null) {
                    parameter = __1510851633.Parameters[0];
                } else {
                    if (_1860837233 == null) {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType ), "d");
                    }
                    parameter = _1860837233;
                }
                // A failure while building the filter discards the result and returns null.
                _147161953(entry, FilterNames, parameter, out predicateExpression, out Func<ItemType , bool> predicate, out success);
                if (!success) {
                    return null;
                }
                // Nothing is combined when __1510851633 is null; the query's own predicate, if
                // any, is used alone.
                if (__1510851633 != null) {
                    if (predicateExpression != null) {
                        BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, __1510851633.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType , Boolean>>(andExpression, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combinedPredicate = whois => predicate(whois) && __1488656347(whois);
                    }
                    else {
                        predicateExpression = __1510851633;
                        predicate = __1488656347;
                    }
                }
                if (predicateExpression != null) {
                    if (result is IQueryable<ItemType>) {
                        result = System.Linq.Queryable.Where(((IQueryable<ItemType>)result).AsQueryable(), predicateExpression);
                    }
                    else {
                        // When __1510851633 was set, combinedPredicate holds both filters;
                        // otherwise predicate carries the single one.
                        result = result.Where(combinedPredicate ?? predicate);
                   }
                }
                return result;
            }
        }

        /// <summary>
        /// Runs the same pipeline again, sorting by the non-nullable _1278711427 property.
        /// </summary>
        public class FileListByFlagQuery<ItemType> : FileListView7.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            
            protected string[] FilterNames = null;

            public FileListByFlagQuery(string[] filterNames) {
                FilterNames = filterNames;
            }

            public override IQueryCopy Clone() {
                return new FileListView7.FileListByFlagQuery<ItemType>(FilterNames) {
                    __1768156952 = __1768156952
                };
            }

            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out Boolean success) {
                
                IEnumerable<ItemType> result = null;
                
                success = true;
                if (QueryContext._566407612) {
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> result_IQ = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        ParameterExpression pe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        MemberExpression dt = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(pe, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(IFileEntry).GetProperty("_1278711427").GetGetMethod()
                            );
                        // Here the key is plain Boolean, so the getter must return bool; a
                        // nullable getter would fail to bind.
                        result = result_IQ.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(dt, pe));
                    }
                    else {
                        // LINQ to objects sorts false before true and keeps equal keys in source
                        // order: keys true, false, true give false, true, true ascending.
                        result = Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3))._1278711427);
                    }
                }
                else {
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> result_IQ = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
                        ParameterExpression pe = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        MemberExpression dt = System.Linq.Expressions.Expression.Property(
                            System.Linq.Expressions.Expression.TypeAs(pe, typeof(Data.FileSystemVShellDB.FileEntry3)), typeof(IFileEntry).GetProperty("_1278711427").GetGetMethod()
                            );
                        result = result_IQ.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(dt, pe));
                    }
                    else {
                        result = Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry3))._1278711427);
                    }
                }
                // Same gate as in the other queries: a missing _909329986 skips this step, and a
                // failure ends with null.
                if (QueryContext._909329986 != null) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success) {
                        return null;
                    }
                }

                /// <!-- Разрешённые каталоги -->
                if (FilterNames != null && FilterNames.Length > 0) {
                    // Selection is deferred, so _976691184 is read when the foreach below runs.
                    var selected = from d in QueryContext._976691184
                                     where FilterNames.Contains<String>(d.Name)
                                     select d;
		            FileNode[] excluded = QueryContext.__1125584296;
                    foreach (FileNode d in selected) {
			            // Hidden nodes and nodes under a hidden _426120368 never contribute rows.
			            if (d._213761316 || (d._426120368 != null && d._426120368._213761316)) {
                            continue;
                        }
                        Boolean found = false;
                        foreach (FileNode d1 in excluded) {
                            if (d1.Name == d.Name) {
                                found = true;
                                break;
                            }
                        }
                        if (!found) {
                            // The success flag from Append is checked after each node, so the
                            // first failure stops the loop.
                            d._377027632.Append<ItemType>(ref result, QueryContext._566407612, out AppendResult appendResult, out success);
                            if (!success) {
                                return null;
                            }
                        }
                    }
                }

                Expression<Func<ItemType , Boolean>> predicateExpression = null;
                Func<ItemType , Boolean> combinedPredicate = null;
                ParameterExpression parameter;
                // The parameter chosen here is the one _147161953 must build its expression on.
                if (__1510851633 != null) {
                    parameter = __1510851633.Parameters[0];
                } else {
                    if (_1860837233 == null) {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType ), "d");
                    }
                    parameter = _1860837233;
                }
                // On success, predicateExpression and predicate describe the same filter for the
                // two execution paths.
                _147161953(entry, FilterNames, parameter, out predicateExpression, out Func<ItemType , bool> predicate, out success);
                if (!success) {
                    return null;
                }
                if (__1510851633 != null) {
                    // Both bodies are joined under the shared parameter, and combinedPredicate
                    // mirrors that AND for in-memory results.
                    if (predicateExpression != null) {
                        BinaryExpression andExpression = System.Linq.Expressions.Expression.AndAlso(predicateExpression.Body, __1510851633.Body);
                        predicateExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType , Boolean>>(andExpression, new System.Linq.Expressions.ParameterExpression[] { parameter });
                        combinedPredicate = whois => predicate(whois) && __1488656347(whois);
                    }
                    else {
                        predicateExpression = __1510851633;
                        predicate = __1488656347;
                    }
                }
                // The queryable path filters with the expression tree so the provider can
                // translate it.
                if (predicateExpression != null) {
                    if (result is IQueryable<ItemType>) {
                        result = System.Linq.Queryable.Where(((IQueryable<ItemType>)result).AsQueryable(), predicateExpression);
                    }
                    else {
                        result = result.Where(combinedPredicate ?? predicate);
                    }
                }
                // The returned sequence is ordered and filtered but not yet enumerated.
                return result;
            }
        }

        public partial class FileListFilterOnlyQuery<ItemType> : FileListView7.QueryBase<ItemType>
            where ItemType : IFileEntry
        {
            
            /// <summary>
            /// Holds the names used by this query; the Enumerate logic for it lies outside this
            /// class's shown members.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Stores the caller's array as given, including null.
            /// </summary>
            public FileListFilterOnlyQuery(string[] filterNames) {
                FilterNames = filterNames;
            }

            /// <summary>
            /// As in the other queries, the clone reuses the FilterNames array and copies
            /// __1768156952.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView7.FileListFilterOnlyQuery<ItemType>(FilterNames) {
                    __1768156952 = __1768156952
                };
            }
        }
    }
}
