/*
 * Builds an ordered, then filtered, sequence of FileEntity2-derived items for paged queries. Each
 * nested query class orders its Source by one FileEntity2 property, ascending or descending
 * according to QueryContext.SortAscending. It then lets QueryContext.SortColumn's sorter, and the
 * sorters of nodes matching FilterNames, extend that result. Last, it applies a Where that merges
 * the filter from BuildFilter with the instance's own FilterExpression and FilterPredicate. An
 * IQueryable source is ordered through an expression tree built by reflection, so its provider can
 * translate it; any other source is ordered in memory with a cached static delegate. Whenever a
 * step reports failure, BuildQuery returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemListView : DependencyObject, IPagedDocument
    {
        public partial class NameOrderedQuery<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2
        {
            /// <summary>
            /// Callers must test succeeded before using the return value. Every step that sets
            /// succeeded to false is followed by an immediate return of null, so a returned
            /// sequence always comes with succeeded true.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(FileEntity2 entity, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                // scope carries the in-memory predicate produced by BuildFilter and a reference
                // back to this query. Its Evaluate method can then AND that predicate with this
                // instance's FilterPredicate.
                FilterClosure scope = new FilterClosure();
                scope.Owner = this;
                succeeded = true;
                // The direction is read here, and the same flag is handed to every appended node
                // sorter below, so the primary key and appended keys follow one direction.
                if (QueryContext.SortAscending)
                {
                    // An IQueryable source is ordered through an expression tree, so its provider
                    // can translate the ordering instead of the sort running in memory.
                    if (Source is IQueryable<ItemType>)
                    {
                        // AsQueryable returns the source itself when it already implements
                        // IQueryable<ItemType>, so this is a typed view, not a copy.
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Finds the parameterless getter get___841572702 on FileEntity2, public or
                        // not, and Expression.Property turns that accessor into a property access
                        // on d. If no such getter exists, GetMethod yields null and
                        // Expression.Property throws instead of setting succeeded.
                        MemberExpression nameProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get___841572702", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        // With a query source, where null keys are placed is left to the provider.
                        result = Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(nameProperty, itemParameter));
                    }
                    else
                    {
                        // The delegate is created once and kept in a static field. Static fields
                        // of a generic class exist once per ItemType, so each element type gets
                        // its own cached delegate.
                        if (nameSelectorAsc == null)
                            nameSelectorAsc = new Func<ItemType, string>(GetName);
                        // In memory, OrderBy uses the default string comparer, which places null
                        // first: keys "b", null, "a" come out as null, "a", "b".
                        result = Enumerable.OrderBy(Source, nameSelectorAsc);
                    }
                }
                else
                {
                    // Mirrors the ascending branch with OrderByDescending only, so a change to the
                    // key property must be made in both branches.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression nameProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get___841572702", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(nameProperty, itemParameter));
                    }
                    else
                    {
                        if (nameSelectorDesc == null)
                            nameSelectorDesc = new Func<ItemType, string>(GetNameDescending);
                        // GetNameDescending returns the same value as GetName, so the direction
                        // comes solely from OrderByDescending: keys "b", null, "a" come out as
                        // "b", "a", null.
                        result = Enumerable.OrderByDescending(Source, nameSelectorDesc);
                    }
                }
                // This runs after the primary ordering and receives result by ref, so the column's
                // sorter works on the already ordered sequence and may replace it.
                if (QueryContext.SortColumn != null) {
                    QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }
                // A null or empty FilterNames skips node sorters entirely.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Where is deferred; AllNodes is walked once, by the foreach below, through
                    // MatchesFilterName.
                    IEnumerable<FileNode> matchingNodes = Enumerable.Where(QueryContext.AllNodes, new Func<FileNode, bool>(MatchesFilterName));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes)
                    {
                        // A node is skipped when it or its direct parent is excluded; ancestors
                        // above the parent are not checked here.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;

                        bool alreadySorted = false;

                        // Linear scan by exact, case-sensitive name. For example, with FilterNames
                        // {"a","b"}, AllNodes named a, b, c and SortedNodes {b}: c does not match,
                        // b is already sorted, so only a is appended. Two unsorted nodes with the
                        // same name would both be appended, since only SortedNodes is checked.
                        foreach (FileNode sortedNode in sortedNodes)
                        {
                            if (sortedNode.Name == node.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            // The current direction is passed as a bool?, and result may be
                            // replaced by ref. appendResult is not read afterwards.
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                filterExpression = null;
                scope.Predicate = null;
                // Taking FilterExpression's own parameter lets BuildFilter build its body on that
                // same ParameterExpression. The AndAlso below needs this, because both bodies must
                // share one parameter object to sit under a single lambda.
                if (this.FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // Otherwise a parameter named "d" is created on first use and reused from
                    // DefaultParameter on later calls.
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                // BuildFilter supplies both forms of the filter: filterExpression for query
                // sources and, written straight into the closure field, the delegate for in-memory
                // sequences.
                BuildFilter(entity, FilterNames, parameter, out filterExpression, out scope.Predicate, out succeeded);
                if (!succeeded) return null;

                // There are three outcomes. With no FilterExpression, BuildFilter's output is used
                // as it is. With both filters, they are ANDed. With only FilterExpression, it
                // stands alone.
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // AndAlso short-circuits, so the built condition is tested before the
                        // instance's own condition.
                        BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(bothConditions, new ParameterExpression[] { parameter });
                        // Evaluate applies the same two conditions in the same order for the
                        // in-memory path.
                        combinedPredicate = new Func<ItemType, bool>(scope.Evaluate);
                    }
                    else
                    {
                        // BuildFilter produced no expression, so the instance's own expression is
                        // used. Its delegate goes into scope.Predicate, where the final Where
                        // picks it up.
                        filterExpression = FilterExpression;
                        scope.Predicate = FilterPredicate;
                    }
                }

                // When this is still null, the result is returned ordered but unfiltered.
                if (filterExpression != null)
                {
                    // The test is on result rather than on Source, because the sorters above can
                    // replace the sequence passed to them by ref.
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where(Queryable.AsQueryable(result), filterExpression);
                    else
                        result = Enumerable.Where(result, combinedPredicate != null ? combinedPredicate : scope.Predicate);
                }
                // The Queryable and Enumerable operators used here are deferred, so ordering and
                // filtering run when the caller enumerates the result.
                return result;
            }

            /// <summary>
            /// Key selector for in-memory ascending order: it reads __841572702 directly instead of
            /// going through reflection.
            /// </summary>
            private static string GetName(ItemType d)
            {
                string name = d.__841572702;
                return name;
            }

            private static string GetNameDescending(ItemType d)
            {
                string name = d.__841572702;
                return name;
            }

            /// <summary>
            /// Contains uses default string equality, an exact, case-sensitive match: FilterNames
            /// {"Docs"} matches a node named "Docs" but not one named "docs".
            /// </summary>
            private bool MatchesFilterName(FileNode d)
            {
                return Enumerable.Contains(FilterNames, d.Name);
            }

            /// <summary>
            /// Holds state for the combined in-memory filter. Predicate is filled through
            /// BuildFilter's out parameter and Owner is set at creation.
            /// </summary>
            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public NameOrderedQuery<ItemType> Owner;

                public bool Evaluate(ItemType d)
                {
                    // Owner.FilterPredicate is read on every call, not captured, so the delegate
                    // it holds at enumeration time is the one applied. If Predicate returns false,
                    // FilterPredicate is not invoked.
                    return Predicate.Invoke(d) && Owner.FilterPredicate.Invoke(d);
                }
            }
         }
        /// <summary>
        /// Same pipeline as NameOrderedQuery, but the primary key is the nullable long _1828660823,
        /// reached through the getter get__1828660823.
        /// </summary>
        public class SizeOrderedQuery<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2
        {
            /// <summary>
            /// Cached once per ItemType and created lazily on the first in-memory sort in each
            /// direction.
            /// </summary>
            private static Func<ItemType, long?> sizeSelectorAsc;
            private static Func<ItemType, long?> sizeSelectorDesc;
            /// <summary>
            /// Also read by BuildQuery to pick the node sorters and passed to BuildFilter.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Stores the given array reference without copying it; null is allowed and BuildQuery
            /// treats it like an empty array.
            /// </summary>
            public SizeOrderedQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The clone shares the same FilterNames array and takes this ParameterExpr; the
            /// initializer sets no other state.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new SizeOrderedQuery<ItemType>(FilterNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            public override IEnumerable<ItemType> BuildQuery(FileEntity2 entity, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                FilterClosure scope = new FilterClosure();
                scope.Owner = this;
                succeeded = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The lambda's key type is long?, matching the nullable getter.
                        MemberExpression sizeProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get__1828660823", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, long?>>(sizeProperty, itemParameter));
                    }
                    else
                    {
                        if (sizeSelectorAsc == null)
                            sizeSelectorAsc = new Func<ItemType, long?>(GetSize);
                        // Comparer<long?>.Default places null before any value: sizes 5, null, 2
                        // come out as null, 2, 5.
                        result = Enumerable.OrderBy(Source, sizeSelectorAsc);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression sizeProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get__1828660823", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, long?>>(sizeProperty, itemParameter));
                    }
                    else
                    {
                        if (sizeSelectorDesc == null)
                            sizeSelectorDesc = new Func<ItemType, long?>(GetSizeDescending);
                        // Descending reverses that completely: 5, 2, null.
                        result = Enumerable.OrderByDescending(Source, sizeSelectorDesc);
                    }
                }
                // The same column sorter and failure rule as in the other query classes apply
                // after the size ordering.
                if (QueryContext.SortColumn != null) {
                    QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> matchingNodes = Enumerable.Where(QueryContext.AllNodes, new Func<FileNode, bool>(MatchesFilterName));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes)
                    {
                        // Only the node and its direct parent are tested for exclusion.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;

                        bool alreadySorted = false;

                        foreach (FileNode sortedNode in sortedNodes)
                        {
                            if (sortedNode.Name == node.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            // Each appended sorter receives the size direction chosen above.
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                filterExpression = null;
                scope.Predicate = null;
                if (this.FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                // Parameter choice and filter merging follow NameOrderedQuery, so both bodies
                // share one ParameterExpression.
                BuildFilter(entity, FilterNames, parameter, out filterExpression, out scope.Predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(bothConditions, new ParameterExpression[] { parameter });
                        // The in-memory counterpart of the AndAlso: scope's predicate first, then
                        // Owner.FilterPredicate.
                        combinedPredicate = new Func<ItemType, bool>(scope.Evaluate);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        scope.Predicate = FilterPredicate;
                    }
                }

                if (filterExpression != null)
                {
                    // Result is checked again because the sorters may have replaced the sequence.
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where(Queryable.AsQueryable(result), filterExpression);
                    else
                        result = Enumerable.Where(result, combinedPredicate != null ? combinedPredicate : scope.Predicate);
                }
                return result;
            }

            /// <summary>
            /// In-memory key selector; a null value keeps its place at the low end of the order.
            /// </summary>
            private static long? GetSize(ItemType d)
            {
                long? size = d._1828660823;
                return size;
            }

            /// <summary>
            /// Returns the same value as GetSize; only OrderByDescending reverses the order.
            /// </summary>
            private static long? GetSizeDescending(ItemType d)
            {
                long? size = d._1828660823;
                return size;
            }

            /// <summary>
            /// Exact, case-sensitive membership test against FilterNames.
            /// </summary>
            private bool MatchesFilterName(FileNode d)
            {
                return Enumerable.Contains(FilterNames, d.Name);
            }

            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public SizeOrderedQuery<ItemType> Owner;

                public bool Evaluate(ItemType d)
                {
                    // Short-circuits, reading Owner.FilterPredicate at each call.
                    return Predicate.Invoke(d) && Owner.FilterPredicate.Invoke(d);
                }
            }
         }
        /// <summary>
        /// Same pipeline again, with the primary key being the nullable bool __1722053398, reached
        /// through get___1722053398.
        /// </summary>
        public class FlagOrderedQuery<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2
        {
            /// <summary>
            /// Lazily cached per ItemType, like the other selector fields.
            /// </summary>
            private static Func<ItemType, bool?> flagSelectorAsc;
            private static Func<ItemType, bool?> flagSelectorDesc;
            protected string[] FilterNames = null;

            /// <summary>
            /// Keeps the caller's array; null disables the node sorters.
            /// </summary>
            public FlagOrderedQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// Shares FilterNames and ParameterExpr with the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FlagOrderedQuery<ItemType>(FilterNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            public override IEnumerable<ItemType> BuildQuery(FileEntity2 entity, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                FilterClosure scope = new FilterClosure();
                scope.Owner = this;
                succeeded = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key type is bool?, so the lambda is built as Func<ItemType, bool?>.
                        MemberExpression flagProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get___1722053398", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool?>>(flagProperty, itemParameter));
                    }
                    else
                    {
                        if (flagSelectorAsc == null)
                            flagSelectorAsc = new Func<ItemType, bool?>(GetFlag);
                        // With Comparer<bool?>.Default, null sorts before false and false before
                        // true: true, null, false comes out as null, false, true.
                        result = Enumerable.OrderBy(Source, flagSelectorAsc);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression flagProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get___1722053398", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool?>>(flagProperty, itemParameter));
                    }
                    else
                    {
                        if (flagSelectorDesc == null)
                            flagSelectorDesc = new Func<ItemType, bool?>(GetFlagDescending);
                        // Descending gives true, false, null.
                        result = Enumerable.OrderByDescending(Source, flagSelectorDesc);
                    }
                }
                if (QueryContext.SortColumn != null) {
                    QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    IEnumerable<FileNode> matchingNodes = Enumerable.Where(QueryContext.AllNodes, new Func<FileNode, bool>(MatchesFilterName));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes)
                    {
                        // Excluded nodes, and children of an excluded parent, are never appended.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;

                        bool alreadySorted = false;

                        foreach (FileNode sortedNode in sortedNodes)
                        {
                            if (sortedNode.Name == node.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            // A failed append stops the whole query with null.
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                filterExpression = null;
                scope.Predicate = null;
                if (this.FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                // The out write goes into scope.Predicate so Evaluate can read it later.
                BuildFilter(entity, FilterNames, parameter, out filterExpression, out scope.Predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(bothConditions, new ParameterExpression[] { parameter });
                        // Used only when both BuildFilter and FilterExpression supplied
                        // conditions.
                        combinedPredicate = new Func<ItemType, bool>(scope.Evaluate);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        scope.Predicate = FilterPredicate;
                    }
                }

                if (filterExpression != null)
                {
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where(Queryable.AsQueryable(result), filterExpression);
                    else
                        result = Enumerable.Where(result, combinedPredicate != null ? combinedPredicate : scope.Predicate);
                }
                return result;
            }

            /// <summary>
            /// In-memory key selector for ascending order.
            /// </summary>
            private static bool? GetFlag(ItemType d)
            {
                bool? flag = d.__1722053398;
                return flag;
            }

            /// <summary>
            /// Same value as GetFlag; the direction comes from the operator.
            /// </summary>
            private static bool? GetFlagDescending(ItemType d)
            {
                bool? flag = d.__1722053398;
                return flag;
            }

            /// <summary>
            /// Default string equality, so matching is case-sensitive.
            /// </summary>
            private bool MatchesFilterName(FileNode d)
            {
                return Enumerable.Contains(FilterNames, d.Name);
            }

            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public FlagOrderedQuery<ItemType> Owner;

                public bool Evaluate(ItemType d)
                {
                    // Both checks must pass; the second runs only when the first is true.
                    return Predicate.Invoke(d) && Owner.FilterPredicate.Invoke(d);
                }
            }
         }
        public partial class NameFilter<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2
        {
            /// <summary>
            /// Per-ItemType delegate caches for ordering by _1002456835 in memory.
            /// </summary>
            private static Func<ItemType, string> pathSelectorAsc;
            private static Func<ItemType, string> pathSelectorDesc;
            protected string[] FilterNames = null;

            /// <summary>
            /// The array reference is shared with the caller and with any clone.
            /// </summary>
            public NameFilter(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// Copies FilterNames and ParameterExpr only.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NameFilter<ItemType>(FilterNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            public override IEnumerable<ItemType> BuildQuery(FileEntity2 entity, out bool succeeded)
            {
                IEnumerable<ItemType> result;
                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                FilterClosure scope = new FilterClosure();
                scope.Owner = this;
                succeeded = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Orders by the string property behind get__1002456835, looked up on
                        // FileEntity2 with public and non-public instance binding.
                        MemberExpression pathProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get__1002456835", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(pathProperty, itemParameter));
                    }
                    else
                    {
                        if (pathSelectorAsc == null)
                            pathSelectorAsc = new Func<ItemType, string>(GetPath);
                        // Default string ordering places null first: "b", null, "a" comes out as
                        // null, "a", "b".
                        result = Enumerable.OrderBy(Source, pathSelectorAsc);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression itemParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression pathProperty = System.Linq.Expressions.Expression.Property(itemParameter, typeof(FileEntity2).GetMethod("get__1002456835", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        result = Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(pathProperty, itemParameter));
                    }
                    else
                    {
                        if (pathSelectorDesc == null)
                            pathSelectorDesc = new Func<ItemType, string>(GetPathDescending);
                        // Descending gives "b", "a", null; GetPathDescending returns the same
                        // value as GetPath.
                        result = Enumerable.OrderByDescending(Source, pathSelectorDesc);
                    }
                }
                if (QueryContext.SortColumn != null) {
                    QueryContext.SortColumn.Sorter.ApplyTo<ItemType>(ref result, out succeeded);
                    if (!succeeded) return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Nodes are selected with MatchesName here instead of MatchesFilterName.
                    IEnumerable<FileNode> matchingNodes = Enumerable.Where(QueryContext.AllNodes, new Func<FileNode, bool>(MatchesName));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in matchingNodes)
                    {
                        // A node is skipped when it or its direct parent is excluded.
                        if (node.IsExcluded || node.Parent != null && node.Parent.IsExcluded)
                            continue;

                        bool alreadySorted = false;

                        foreach (FileNode sortedNode in sortedNodes)
                        {
                            if (sortedNode.Name == node.Name)
                            {
                                alreadySorted = true;
                                break;
                            }
                        }

                        if (!alreadySorted)
                        {
                            AppendResult appendResult;
                            // Appended sorters receive the same direction flag as the primary
                            // ordering.
                            node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                filterExpression = null;
                scope.Predicate = null;
                if (this.FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }

                BuildFilter(entity, FilterNames, parameter, out filterExpression, out scope.Predicate, out succeeded);
                if (!succeeded) return null;

                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        BinaryExpression bothConditions = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
                        filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(bothConditions, new ParameterExpression[] { parameter });
                        // The combined in-memory delegate comes from scope.Matches here, not from
                        // Evaluate.
                        combinedPredicate = new Func<ItemType, bool>(scope.Matches);
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        scope.Predicate = FilterPredicate;
                    }
                }

                if (filterExpression != null)
                {
                    // Query sources get the expression form and in-memory sequences get the
                    // delegate form.
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where(Queryable.AsQueryable(result), filterExpression);
                    else
                        result = Enumerable.Where(result, combinedPredicate != null ? combinedPredicate : scope.Predicate);
                }
                // The result is deferred, like the other BuildQuery results, so nothing runs until
                // the caller enumerates it.
                return result;
            }

            /// <summary>
            /// Reads _1002456835 directly for in-memory ordering.
            /// </summary>
            private static string GetPath(ItemType d)
            {
                string path = d._1002456835;
                return path;
            }

            /// <summary>
            /// Identical to GetPath; OrderByDescending alone reverses the order.
            /// </summary>
            private static string GetPathDescending(ItemType d)
            {
                string path = d._1002456835;
                return path;
            }
         }
    }
}
