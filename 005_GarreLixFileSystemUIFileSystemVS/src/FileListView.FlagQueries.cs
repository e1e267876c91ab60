/*
 * Builds the ordered, filtered sequences of file entries that FileListView asks its query objects
 * for. Each Enumerate shown here runs the same pipeline, differing only in the nullable boolean
 * member it sorts by and in the name array it reads. It orders Source by that member of each entry
 * cast to AudioRecord, lets the current column's sorter chain rework the result, and appends
 * sorters for named nodes not already in QueryContext.OrderedNodes. It then applies a predicate
 * from BuildPredicate, ANDed with FilterExpression when one exists. The sorter and predicate steps
 * report failure through ok, and Enumerate then returns null. An IQueryable Source is kept as an
 * expression tree so a LINQ provider can translate it; any other Source is handled with in-memory
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView : System.Windows.DependencyObject, IPagedDocument {
        public partial class FlagOneQuery<ItemType>: FileListView.FileQueryBase<ItemType>
            where ItemType: IFileEntry {

            /// <summary>
            /// Returns null with ok false as soon as a step fails. Otherwise the OrderBy and Where
            /// calls built here are deferred, so they run only when the caller enumerates the
            /// result.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                var result = (IEnumerable<ItemType>)null;
                var predicateExpr = (Expression<Func<ItemType, bool>>)null;
                var param = (ParameterExpression)null;
                ok = true;
                var matchedNodes = (IEnumerable<FileNode>)null;
                var orderedNodes = (FileNode[])null;
                var found = false;
                AppendResult appendResult;
                // The runtime type of Source picks the branch. Queryable.OrderBy needs an
                // expression tree, while a plain sequence takes a compiled lambda.
                if(Source is IQueryable<ItemType>) {
                    param = Expression.Parameter(typeof(ItemType), "d");
                    // Builds d => (d as AudioRecord)._685334087 as a tree, fetching the getter
                    // from IFileEntry by reflection, with bool? as the key type.
                    var key = Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(param, typeof(AudioRecord)),
                        typeof(IFileEntry).GetMethod("get__685334087", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null)),
                        new ParameterExpression[] { param });
                    if(QueryContext.IsAscending)
                        result = Queryable.OrderBy(Queryable.AsQueryable(Source), key);
                    else
                        result = Queryable.OrderByDescending(Queryable.AsQueryable(Source), key);
                } else {
                    // Comparer<bool?>.Default ranks null below false below true, so keys true,
                    // null, false come out as null, false, true when ascending and as true, false,
                    // null when descending. OrderBy is stable, so entries with equal keys keep
                    // their Source order.
                    if(QueryContext.IsAscending)
                        result = Enumerable.OrderBy(Source, d => ((IFileEntry)((object)d as AudioRecord))._685334087);
                    else
                        result = Enumerable.OrderByDescending(Source, d => ((IFileEntry)((object)d as AudioRecord))._685334087);
                }

                // When a column is selected, its sorter may replace result through the ref
                // argument. If it reports ok false, the method stops here and returns null.
                if(QueryContext.CurrentColumn != null) {
                    QueryContext.CurrentColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if(!ok)
                        return null;
                }

                // A null or empty name array skips the node sorting step entirely.
                if(FileNames != null && FileNames.Length > 0) {
                    // Nodes are matched by exact Name equality. Each node is yielded at most once
                    // even if its name appears twice in the array.
                    matchedNodes = QueryContext.Nodes.Where(d => FileNames.Contains(d.Name));
                    orderedNodes = QueryContext.OrderedNodes;
                    foreach(var node in matchedNodes) {
                        // A node is skipped when it or its direct parent is excluded. Ancestors
                        // further up are not checked.
                        if(node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
                            continue;
                        found = false;
                        // A linear scan by name treats a node already present in OrderedNodes as
                        // ordered, so its sorter is not appended a second time. Example: names
                        // {"a","b"} with OrderedNodes holding "a" appends only b's sorter.
                        foreach(var ordered in orderedNodes)
                            if(ordered.Name == node.Name) {
                                found = true;
                                break;
                            }
                        if(!found) {
                            // Append receives the current sort direction and may replace result.
                            // If it sets ok false, the method stops and returns null.
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
                            if(!ok)
                                return null;
                        }
                    }
                }

                predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                // When FilterExpression exists, its own parameter is reused so the built body and
                // the filter body refer to one ParameterExpression. A lambda whose body uses a
                // different, unbound parameter could not be compiled or translated. Otherwise the
                // parameter field is created on the first call and reused on later calls.
                param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d"));
                // BuildPredicate yields an expression and a delegate for the same test. The
                // expression may come back null, which means there is no test; ok false aborts the
                // method.
                BuildPredicate(entry, FileNames, param, out predicateExpr, out predicate, out ok);
                if(!ok)
                    return null;
                if(FilterExpression != null) {
                    if(predicateExpr != null) {
                        // When both tests exist, their bodies are joined with a short-circuit
                        // AndAlso under the shared parameter. A matching delegate ANDs the two
                        // functions for the in-memory path.
                        predicateExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicateExpr.Body, FilterExpression.Body),
                            new ParameterExpression[] { param });
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        // When only the filter exists, its expression and delegate are used as
                        // they are.
                        predicateExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // With no predicate, result stays unfiltered. The Where flavour follows result's
                // current runtime type, which the sorter steps may have changed. The in-memory
                // path prefers the combined delegate when one was built.
                if(predicateExpr != null)
                    result = result is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(result), predicateExpr) :
                        Enumerable.Where(result, combined ?? predicate);

                // Depending on Source and the sorter steps, the caller receives either a queryable
                // or an in-memory sequence behind the same IEnumerable type.
                return result;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FlagOneQuery.Enumerate, but sorts by the _258222084 member and
        /// takes its names from the constructor rather than from FileNames.
        /// </summary>
        public class FlagTwoQuery<ItemType>: FileListView.FileQueryBase<ItemType>
            where ItemType: IFileEntry {
            /// <summary>
            /// Selects the nodes whose sorters get appended and is also passed to BuildPredicate. A
            /// null or empty array skips the node step.
            /// </summary>
            protected string[] nameFilter = null;

            public FlagTwoQuery(string[] names) {
                nameFilter = names;
            }

            /// <summary>
            /// The clone receives the same array reference, so later changes to the array's
            /// elements affect both queries. ParameterExpr is carried over through the initializer.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView.FlagTwoQuery<ItemType>(nameFilter) {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Each step matches FlagOneQuery.Enumerate; only the ordering key and the name field
            /// differ.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                var result = (IEnumerable<ItemType>)null;
                var predicateExpr = (Expression<Func<ItemType, bool>>)null;
                var param = (ParameterExpression)null;
                ok = true;
                var matchedNodes = (IEnumerable<FileNode>)null;
                var orderedNodes = (FileNode[])null;
                var found = false;
                AppendResult appendResult;
                if(Source is IQueryable<ItemType>) {
                    param = Expression.Parameter(typeof(ItemType), "d");
                    // This key lambda reads _258222084 through its getter on IFileEntry, again
                    // with bool? as the key type.
                    var key = Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(param, typeof(AudioRecord)),
                        typeof(IFileEntry).GetMethod("get__258222084", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null)),
                        new ParameterExpression[] { param });
                    if(QueryContext.IsAscending)
                        result = Queryable.OrderBy(Queryable.AsQueryable(Source), key);
                    else
                        result = Queryable.OrderByDescending(Queryable.AsQueryable(Source), key);
                } else {
                    if(QueryContext.IsAscending)
                        result = Enumerable.OrderBy(Source, d => ((IFileEntry)((object)d as AudioRecord))._258222084);
                    else
                        result = Enumerable.OrderByDescending(Source, d => ((IFileEntry)((object)d as AudioRecord))._258222084);
                }

                if(QueryContext.CurrentColumn != null) {
                    QueryContext.CurrentColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if(!ok)
                        return null;
                }

                if(nameFilter != null && nameFilter.Length > 0) {
                    matchedNodes = QueryContext.Nodes.Where(d => nameFilter.Contains(d.Name));
                    orderedNodes = QueryContext.OrderedNodes;
                    foreach(var node in matchedNodes) {
                        if(node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
                            continue;
                        found = false;
                        foreach(var ordered in orderedNodes)
                            if(ordered.Name == node.Name) {
                                found = true;
                                break;
                            }
                        if(!found) {
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
                            if(!ok)
                                return null;
                        }
                    }
                }

                predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d"));
                // The constructor's names, not FileNames, are passed to the predicate builder.
                BuildPredicate(entry, nameFilter, param, out predicateExpr, out predicate, out ok);
                if(!ok)
                    return null;
                if(FilterExpression != null) {
                    if(predicateExpr != null) {
                        predicateExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicateExpr.Body, FilterExpression.Body),
                            new ParameterExpression[] { param });
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        predicateExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if(predicateExpr != null)
                    result = result is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(result), predicateExpr) :
                        Enumerable.Where(result, combined ?? predicate);

                return result;
            }
        }

        /// <summary>
        /// A third variant of the same pipeline, sorting by the _1349288798 member and reading
        /// names from its own constructor argument.
        /// </summary>
        public class FlagThreeQuery<ItemType>: FileListView.FileQueryBase<ItemType>
            where ItemType: IFileEntry {
            protected string[] nameFilter = null;

            /// <summary>
            /// Stores the reference as given. A null array only makes Enumerate skip the node
            /// sorting step.
            /// </summary>
            public FlagThreeQuery(string[] names) {
                nameFilter = names;
            }

            /// <summary>
            /// Makes the same shallow copy as FlagTwoQuery.Clone: a shared name array plus
            /// ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView.FlagThreeQuery<ItemType>(nameFilter) {
                    ParameterExpr = ParameterExpr
                };
            }

            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool ok) {
                var result = (IEnumerable<ItemType>)null;
                var predicateExpr = (Expression<Func<ItemType, bool>>)null;
                var param = (ParameterExpression)null;
                ok = true;
                var matchedNodes = (IEnumerable<FileNode>)null;
                var orderedNodes = (FileNode[])null;
                var found = false;
                AppendResult appendResult;
                if(Source is IQueryable<ItemType>) {
                    param = Expression.Parameter(typeof(ItemType), "d");
                    // This key lambda reads _1349288798 through its getter on IFileEntry.
                    var key = Expression.Lambda<Func<ItemType, bool?>>(Expression.Property(Expression.TypeAs(param, typeof(AudioRecord)),
                        typeof(IFileEntry).GetMethod("get__1349288798", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[0], null)),
                        new ParameterExpression[] { param });
                    if(QueryContext.IsAscending)
                        result = Queryable.OrderBy(Queryable.AsQueryable(Source), key);
                    else
                        result = Queryable.OrderByDescending(Queryable.AsQueryable(Source), key);
                } else {
                    if(QueryContext.IsAscending)
                        result = Enumerable.OrderBy(Source, d => ((IFileEntry)((object)d as AudioRecord))._1349288798);
                    else
                        result = Enumerable.OrderByDescending(Source, d => ((IFileEntry)((object)d as AudioRecord))._1349288798);
                }

                if(QueryContext.CurrentColumn != null) {
                    QueryContext.CurrentColumn.Sorter.ApplyChain<ItemType>(ref result, out ok);
                    if(!ok)
                        return null;
                }

                if(nameFilter != null && nameFilter.Length > 0) {
                    matchedNodes = QueryContext.Nodes.Where(d => nameFilter.Contains(d.Name));
                    orderedNodes = QueryContext.OrderedNodes;
                    foreach(var node in matchedNodes) {
                        if(node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded))
                            continue;
                        found = false;
                        foreach(var ordered in orderedNodes)
                            if(ordered.Name == node.Name) {
                                found = true;
                                break;
                            }
                        if(!found) {
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out ok);
                            if(!ok)
                                return null;
                        }
                    }
                }

                predicateExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d"));
                BuildPredicate(entry, nameFilter, param, out predicateExpr, out predicate, out ok);
                if(!ok)
                    return null;
                if(FilterExpression != null) {
                    if(predicateExpr != null) {
                        predicateExpr = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicateExpr.Body, FilterExpression.Body),
                            new ParameterExpression[] { param });
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        predicateExpr = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if(predicateExpr != null)
                    result = result is IQueryable<ItemType> ? Queryable.Where(Queryable.AsQueryable(result), predicateExpr) :
                        Enumerable.Where(result, combined ?? predicate);

                return result;
            }
        }

        public partial class FlagSortedQuery2<ItemType>: FileListView.FileQueryBase<ItemType>
            where ItemType: IFileEntry {
            /// <summary>
            /// Name array for this query; Clone hands the same reference to the copy.
            /// </summary>
            protected string[] nameFilter = null;

            public FlagSortedQuery2(string[] names) {
                nameFilter = names;
            }

            /// <summary>
            /// Produces a FlagSortedQuery2 with the same names and ParameterExpr, returned as
            /// IQueryCopy.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView.FlagSortedQuery2<ItemType>(nameFilter) {
                    ParameterExpr = ParameterExpr
                };
            }
        }
    }
}
