/*
 * Builds sorted and filtered sequences of file entries, using expression trees when the source is
 * an IQueryable and delegates when it is an in-memory sequence. Each Execute first orders Source
 * by a string member of FileRecord26. It then lets the context's primary sort node rework the
 * sequence and appends sorts for requested nodes that are enabled and not already sorted. Finally
 * it ANDs the name filter from BuildFilter with any extra filter expression. A failing step sets
 * succeeded to false and returns null, so callers must check the flag before using the result. The
 * three Execute bodies differ only in which FileRecord26 member serves as the first sort key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileQueryView : DependencyObject, IPagedDocument {
        public partial class SortedEntryQuery<T> : FileQueryBase<T> where T : IFileEntry {
            /// <summary>
            /// Runs the whole pipeline in a fixed order: base ordering, then the primary sort, then
            /// appended sorts, then filtering. The later sort steps receive the already ordered
            /// sequence through ref, so moving the base ordering after them would change what they
            /// start from.
            /// </summary>
            public override IEnumerable<T> Execute(IFileEntry entry, out bool succeeded) {
                IEnumerable<T> result;
                succeeded = true;
                // SortAscending picks OrderBy or OrderByDescending. Both branches build the same
                // key, and the same flag is later passed to each appended sort.
                if (QueryContext.SortAscending) {
                    // A queryable source gets an expression tree so its provider can translate the
                    // ordering. Any other source gets a compiled lambda over the same member.
                    if (Source is IQueryable<T>) {
                        IQueryable<T> query = Queryable.AsQueryable<T>(Source);
                        ParameterExpression item = Expression.Parameter(typeof(T), "d");
                        // The key is built as (d as FileRecord26) followed by the getter's
                        // MethodInfo. Expression.Property accepts a property accessor and yields a
                        // property access node. NonPublic is included in the binding flags so a
                        // non-public getter is also found.
                        MemberExpression key = Expression.Property(Expression.TypeAs(item, typeof(FileRecord26)), typeof(FileRecord26).GetMethod("get___616637907", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {}, null));
                        // The lambda is bound to the same item parameter that the key body refers
                        // to. A different ParameterExpression here would leave the body's
                        // parameter unbound.
                        result = Queryable.OrderBy<T, string>(query, Expression.Lambda<Func<T, string>>(key, item));
                    } else result = Enumerable.OrderBy<T, string>(Source, (T d) => ((object)d as FileRecord26).__616637907);
                } else {
                    if (Source is IQueryable<T>) {
                        IQueryable<T> query = Queryable.AsQueryable<T>(Source);
                        ParameterExpression item = Expression.Parameter(typeof(T), "d");
                        MemberExpression key = Expression.Property(Expression.TypeAs(item, typeof(FileRecord26)), typeof(FileRecord26).GetMethod("get___616637907", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {}, null));
                        result = Queryable.OrderByDescending<T, string>(query, Expression.Lambda<Func<T, string>>(key, item));
                    } else result = Enumerable.OrderByDescending<T, string>(Source, (T d) => ((object)d as FileRecord26).__616637907);
                }
                // ApplySort may replace result through ref. On failure the method returns null at
                // once, and no appended sorts or filters run.
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.Sorter.ApplySort<T>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty name list skips the appended sorts entirely, though BuildFilter
                // below still receives it.
                if (FilterNames != null && FilterNames.Length > 0) {
                    FileNode[] candidates = QueryContext.SortableNodes;
                    // Only sortable nodes whose Name appears in FilterNames are visited, and the
                    // Where is evaluated lazily by the foreach. A requested name with no matching
                    // node is ignored.
                    IEnumerable<FileNode> requested = Enumerable.Where<FileNode>(candidates, (FileNode d) => Enumerable.Contains<string>(FilterNames, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in requested) {
                        // A node is skipped if it or its direct parent is disabled. Only one
                        // parent level is checked.
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
                            continue;
                        // Linear search by name. For example, with FilterNames {"a","b"}, sortable
                        // nodes a, b, c and sorted nodes {b}, only a reaches Append.
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // The ascending flag is wrapped as a nullable bool. appendResult is
                            // received but not read afterwards. Each Append may replace result, so
                            // the next node works on the updated sequence.
                            node.Sorter.Append<T>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<T, bool>> filterExpression = null;
                Func<T, bool> filter = null;
                Func<T, bool> combinedFilter = null;
                ParameterExpression parameter;
                // The name filter is built on the extra filter's own parameter so that both bodies
                // refer to one ParameterExpression. Only then can AndAlso combine them into a
                // single valid lambda.
                if (ExtraFilterExpression != null) parameter = ExtraFilterExpression.Parameters[0]; else {
                    // Created once and cached, so repeated Execute calls without an extra filter
                    // reuse the same parameter object.
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(T), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter can leave filterExpression null, which means there is no name
                // condition. A failure here discards the sorted result and returns null.
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                    return null;
                if (ExtraFilterExpression != null) {
                    if (filterExpression != null) {
                        // AndAlso short-circuits, so the extra condition is evaluated only for
                        // items that pass the name filter.
                        BinaryExpression both = Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<T, bool>>(both, parameter);
                        // For in-memory lists, the same condition is evaluated by chaining the two
                        // delegates. filter is checked first, and CompiledFilter runs only when
                        // filter returns true.
                        combinedFilter = (T d) => filter(d) && CompiledFilter(d);
                    } else {
                        // With no name condition, the extra filter alone is used, in both its
                        // expression form and its compiled form.
                        filterExpression = ExtraFilterExpression;
                        filter = CompiledFilter;
                    }
                }
                // When neither filter exists, the sorted sequence is returned without a Where.
                if (filterExpression != null) {
                    // A query source keeps the expression so the filter becomes SQL. Any other
                    // source uses the delegate form. When the extra filter is present but the name
                    // filter is not, filter now holds CompiledFilter, so the delegate is never null
                    // here.
                    if (result is IQueryable<T>) result = Queryable.Where<T>(Queryable.AsQueryable<T>(result), filterExpression); else result = Enumerable.Where<T>(result, combinedFilter != null ? combinedFilter : filter);
                }
                // The sequence is returned as built, and the caller enumerates it.
                return result;
            }
        }
        /// <summary>
        /// Same pipeline as SortedEntryQuery, except that the first ordering uses
        /// FileRecord26.__1507389540 and the name list comes from the constructor.
        /// </summary>
        public class NameFilteredQuery<T> : FileQueryBase<T> where T : IFileEntry {
            /// <summary>
            /// Names that select nodes for appended sorts and that are passed to BuildFilter. A
            /// null or empty array skips the appended sorts.
            /// </summary>
            protected string[] FilterNames = null;
            public NameFilteredQuery(string[] filterNames) : base() {
                // The array is stored by reference, so later changes to the caller's array affect
                // this query.
                this.FilterNames = filterNames;
            }
            /// <summary>
            /// The copy shares the same FilterNames array and receives ParameterExpr. Other state
            /// is whatever the base constructor sets.
            /// </summary>
            public override IQueryCopy Clone() {
                NameFilteredQuery<T> copy = new NameFilteredQuery<T>(this.FilterNames);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
            /// <summary>
            /// On any failed step succeeded is false and the return value is null. Otherwise
            /// succeeded stays true.
            /// </summary>
            public override IEnumerable<T> Execute(IFileEntry entry, out bool succeeded) {
                IEnumerable<T> result;
                succeeded = true;
                // The direction flag chooses between ascending and descending ordering on the
                // __1507389540 key.
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<T>) {
                        IQueryable<T> query = Queryable.AsQueryable<T>(Source);
                        ParameterExpression item = Expression.Parameter(typeof(T), "d");
                        // Builds (d as FileRecord26).__1507389540 from the getter's MethodInfo,
                        // including non-public getters, for the provider to translate.
                        MemberExpression key = Expression.Property(Expression.TypeAs(item, typeof(FileRecord26)), typeof(FileRecord26).GetMethod("get___1507389540", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {}, null));
                        result = Queryable.OrderBy<T, string>(query, Expression.Lambda<Func<T, string>>(key, item));
                    } else result = Enumerable.OrderBy<T, string>(Source, (T d) => ((object)d as FileRecord26).__1507389540);
                } else {
                    if (Source is IQueryable<T>) {
                        IQueryable<T> query = Queryable.AsQueryable<T>(Source);
                        ParameterExpression item = Expression.Parameter(typeof(T), "d");
                        MemberExpression key = Expression.Property(Expression.TypeAs(item, typeof(FileRecord26)), typeof(FileRecord26).GetMethod("get___1507389540", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {}, null));
                        result = Queryable.OrderByDescending<T, string>(query, Expression.Lambda<Func<T, string>>(key, item));
                    } else result = Enumerable.OrderByDescending<T, string>(Source, (T d) => ((object)d as FileRecord26).__1507389540);
                }
                // The primary sort node reworks the ordered sequence in place through ref. A
                // failure stops the method before any filtering.
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.Sorter.ApplySort<T>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Appended sorts apply only to names in FilterNames that match sortable nodes.
                if (FilterNames != null && FilterNames.Length > 0) {
                    FileNode[] candidates = QueryContext.SortableNodes;
                    IEnumerable<FileNode> requested = Enumerable.Where<FileNode>(candidates, (FileNode d) => Enumerable.Contains<string>(FilterNames, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in requested) {
                        // Disabled nodes and nodes with a disabled direct parent are left out of
                        // the appended sorts.
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
                            continue;
                        // Skips a node whose name already appears among SortedNodes, so no node is
                        // appended twice.
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // Uses the same direction as the base ordering. A failed append
                            // returns null.
                            node.Sorter.Append<T>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<T, bool>> filterExpression = null;
                Func<T, bool> filter = null;
                Func<T, bool> combinedFilter = null;
                ParameterExpression parameter;
                // Shares the extra filter's parameter so the two lambda bodies can be joined.
                if (ExtraFilterExpression != null) parameter = ExtraFilterExpression.Parameters[0]; else {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(T), "d");
                    parameter = DefaultParameter;
                }
                // BuildFilter fills both the expression form and the delegate form of the name
                // filter.
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                    return null;
                if (ExtraFilterExpression != null) {
                    // When both filters exist, the expression is their AndAlso and the delegate
                    // chains the two checks.
                    if (filterExpression != null) {
                        BinaryExpression both = Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<T, bool>>(both, parameter);
                        combinedFilter = (T d) => filter(d) && CompiledFilter(d);
                    } else {
                        // When only the extra filter exists, it is used alone.
                        filterExpression = ExtraFilterExpression;
                        filter = CompiledFilter;
                    }
                }
                if (filterExpression != null) {
                    // A queryable result receives the expression, and an in-memory result receives
                    // the delegate.
                    if (result is IQueryable<T>) result = Queryable.Where<T>(Queryable.AsQueryable<T>(result), filterExpression); else result = Enumerable.Where<T>(result, combinedFilter != null ? combinedFilter : filter);
                }
                return result;
            }
        }
        /// <summary>
        /// Same pipeline again, with FileRecord26.__285682996 as the first sort key.
        /// </summary>
        public class PathFilteredQuery<T> : FileQueryBase<T> where T : IFileEntry {
            /// <summary>
            /// The name list drives both the appended sorts and BuildFilter, as in the other
            /// queries.
            /// </summary>
            protected string[] FilterNames = null;
            public PathFilteredQuery(string[] filterNames) : base() {
                this.FilterNames = filterNames;
            }
            /// <summary>
            /// The copy shares the FilterNames array reference and takes ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() {
                PathFilteredQuery<T> copy = new PathFilteredQuery<T>(this.FilterNames);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
            /// <summary>
            /// Returns null with succeeded false if ApplySort, any Append or BuildFilter fails.
            /// </summary>
            public override IEnumerable<T> Execute(IFileEntry entry, out bool succeeded) {
                IEnumerable<T> result;
                succeeded = true;
                // Orders by __285682996 in the direction given by SortAscending.
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<T>) {
                        IQueryable<T> query = Queryable.AsQueryable<T>(Source);
                        ParameterExpression item = Expression.Parameter(typeof(T), "d");
                        // The key expression is a property access built from the getter, so a
                        // queryable provider can translate it.
                        MemberExpression key = Expression.Property(Expression.TypeAs(item, typeof(FileRecord26)), typeof(FileRecord26).GetMethod("get___285682996", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {}, null));
                        result = Queryable.OrderBy<T, string>(query, Expression.Lambda<Func<T, string>>(key, item));
                    } else result = Enumerable.OrderBy<T, string>(Source, (T d) => ((object)d as FileRecord26).__285682996);
                } else {
                    if (Source is IQueryable<T>) {
                        IQueryable<T> query = Queryable.AsQueryable<T>(Source);
                        ParameterExpression item = Expression.Parameter(typeof(T), "d");
                        MemberExpression key = Expression.Property(Expression.TypeAs(item, typeof(FileRecord26)), typeof(FileRecord26).GetMethod("get___285682996", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {}, null));
                        result = Queryable.OrderByDescending<T, string>(query, Expression.Lambda<Func<T, string>>(key, item));
                    } else result = Enumerable.OrderByDescending<T, string>(Source, (T d) => ((object)d as FileRecord26).__285682996);
                }
                // The primary sort runs before the appended sorts, which then work on its output.
                if (QueryContext.PrimarySortNode != null) {
                    QueryContext.PrimarySortNode.Sorter.ApplySort<T>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // This step is skipped when there are no names.
                if (FilterNames != null && FilterNames.Length > 0) {
                    FileNode[] candidates = QueryContext.SortableNodes;
                    IEnumerable<FileNode> requested = Enumerable.Where<FileNode>(candidates, (FileNode d) => Enumerable.Contains<string>(FilterNames, d.Name));
                    FileNode[] sortedNodes = QueryContext.SortedNodes;
                    foreach (FileNode node in requested) {
                        // Disabled nodes and nodes under a disabled direct parent are not
                        // appended.
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
                            continue;
                        // Nodes already present in SortedNodes by name are not appended again.
                        bool alreadySorted = false;
                        foreach (FileNode sorted in sortedNodes) {
                            if (sorted.Name == node.Name) {
                                alreadySorted = true;
                                break;
                            }
                        }
                        if (!alreadySorted) {
                            AppendResult appendResult;
                            // The direction is passed as a nullable bool. The append result is not
                            // used.
                            node.Sorter.Append<T>(ref result, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                Expression<Func<T, bool>> filterExpression = null;
                Func<T, bool> filter = null;
                Func<T, bool> combinedFilter = null;
                ParameterExpression parameter;
                // Without an extra filter, the cached DefaultParameter is used.
                if (ExtraFilterExpression != null) parameter = ExtraFilterExpression.Parameters[0]; else {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(T), "d");
                    parameter = DefaultParameter;
                }
                // A null filterExpression after this call means there is no name condition.
                BuildFilter(entry, FilterNames, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                    return null;
                if (ExtraFilterExpression != null) {
                    if (filterExpression != null) {
                        // Both bodies share the parameter, so the combined lambda is well formed.
                        BinaryExpression both = Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                        filterExpression = Expression.Lambda<Func<T, bool>>(both, parameter);
                        combinedFilter = (T d) => filter(d) && CompiledFilter(d);
                    } else {
                        // The extra filter stands alone, and CompiledFilter serves as its
                        // delegate.
                        filterExpression = ExtraFilterExpression;
                        filter = CompiledFilter;
                    }
                }
                if (filterExpression != null) {
                    // The combined delegate is preferred whenever it was built.
                    if (result is IQueryable<T>) result = Queryable.Where<T>(Queryable.AsQueryable<T>(result), filterExpression); else result = Enumerable.Where<T>(result, combinedFilter != null ? combinedFilter : filter);
                }
                return result;
            }
        }
        public partial class ExcludedEntryQuery<TItem> : FileQueryBase<TItem> where TItem : IFileEntry {
            /// <summary>
            /// Names handed in at construction. Clone shares this array.
            /// </summary>
            protected string[] FilterNames = null;
            public ExcludedEntryQuery(string[] filterNames) : base() {
                this.FilterNames = filterNames;
            }
            /// <summary>
            /// The copy keeps the same FilterNames reference and ParameterExpr, matching the other
            /// queries' Clone.
            /// </summary>
            public override IQueryCopy Clone() {
                ExcludedEntryQuery<TItem> copy = new ExcludedEntryQuery<TItem>(this.FilterNames);
                copy.ParameterExpr = this.ParameterExpr;
                return copy;
            }
        }
    }
}
