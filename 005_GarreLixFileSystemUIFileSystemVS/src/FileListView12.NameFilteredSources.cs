/*
 * Builds the ordered, filtered item sequences behind paged file lists, in three query classes that
 * run the same pipeline and differ in the flag each one sorts by. Each BuildFileQuery orders
 * Source by a nullable boolean read through FileEntry15, in the direction
 * QueryContext.SortAscending gives, then lets the active node's handler reshape the sequence, then
 * appends the handlers of named nodes, and finally narrows the result with BuildFilter's condition
 * joined to any FilterExpression. A queryable source stays queryable at each stage so its provider
 * can translate the whole chain; otherwise LINQ to Objects is used. Any failing stage ends the
 * build with null and succeeded false. FlagFilterQuery here only stores names and clones itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView12 : System.Windows.DependencyObject, IPagedDocument {
        public partial class DefaultQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry {
            // Its own order, first in a page's continuation: the root's IsCompressed (__1149270320).
            protected override string[] SortFields { get { return new[] { "IsCompressed" }; } }
            /// <summary>
            /// Stages run in a fixed order: sort, active node, named nodes, filter. Each stage
            /// receives through items the sequence the previous one produced. Callers must check
            /// succeeded before using the result, since every failure returns null.
            /// </summary>
            public override IEnumerable<ItemType> BuildFileQuery(IFileEntry entry, out bool succeeded) {
                IEnumerable<ItemType> items;
                Expression<Func<ItemType, bool>> filter;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // Starts true so that with no active node, no names and a succeeding BuildFilter
                // the method reports success; ApplyTo, Append and BuildFilter each overwrite it.
                succeeded = true;
                // The two branches mirror each other and differ only in OrderBy versus
                // OrderByDescending. The key is bool?, so in memory an ascending sort puts null
                // before false before true: keys true, null, false come out as null, false, true.
                if (QueryContext.SortAscending) {
                    // A queryable Source gets an expression-tree key, so the ordering stays part
                    // of the query its provider translates.
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry15).__1149270320 by hand. The getter is
                        // looked up by name on IFileEntry with no parameters; if the name were
                        // wrong, GetMethod would return null and Expression.Property would throw
                        // here.
                        MemberExpression key = Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1149270320", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = Queryable.OrderBy(query, Expression.Lambda<Func<ItemType, bool?>>(key, keyParameter));
                    } else
                        items = Enumerable.OrderBy(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry15)).__1149270320);
                } else {
                    if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> query = Queryable.AsQueryable(Source);
                        ParameterExpression keyParameter = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression key = Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1149270320", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = Queryable.OrderByDescending(query, Expression.Lambda<Func<ItemType, bool?>>(key, keyParameter));
                    } else
                        items = Enumerable.OrderByDescending(Source, (ItemType d) => ((IFileEntry)((object)d as FileEntry15)).__1149270320);
                }
                // Runs only when a node is active. Its handler rewrites items in place through
                // ref, and a false succeeded stops the build before any named node is added.
                if (QueryContext.ActiveNode != null) {
                    QueryContext.ActiveNode.Handler.ApplyTo<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty FileNames skips this whole stage, leaving only the active node
                // and the filter to shape the result.
                if (FileNames != null && FileNames.Length > 0) {
                    // Matches node names with default string equality, which is case-sensitive.
                    // Nodes are visited in AllNodes order, not FileNames order.
                    IEnumerable<FileNode> selected = Enumerable.Where(QueryContext.AllNodes, (FileNode d) => Enumerable.Contains(FileNames, d.Name));
                    FileNode[] applied = QueryContext.AppliedNodes;
                    foreach (FileNode node in selected) {
                        // Skips a node when it or its direct parent is disabled; only one parent
                        // level is checked. && binds tighter than ||, so a null Parent is never
                        // dereferenced.
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
                            continue;
                        bool alreadyApplied = false;
                        // Compares by Name only against AppliedNodes, read once before the loop.
                        // Nodes appended in this loop are not added to it, so two nodes in
                        // AllNodes sharing a name are both appended. Example: FileNames {"a","b"},
                        // AllNodes a, b, c, AppliedNodes a: only b is appended.
                        foreach (FileNode other in applied) {
                            if (other.Name == node.Name) {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if (!alreadyApplied) {
                            AppendResult appendResult;
                            // Passes the current sort direction to the handler; appendResult is
                            // received but not read here.
                            node.Handler.Append<ItemType>(ref items, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                // The filter must share FilterExpression's parameter: AndAlso below places both
                // bodies under one lambda, and a body referring to a different ParameterExpression
                // would leave that parameter unbound.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else {
                    // Created once and cached in FilterParameter, so later builds reuse the same
                    // parameter object.
                    if (FilterParameter == null)
                        FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = FilterParameter;
                }
                // BuildFilter may return a null filter, meaning it adds no condition of its own.
                BuildFilter(entry, FileNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                // Four cases: both conditions present are joined with AndAlso; only
                // FilterExpression uses it with FilterPredicate; only BuildFilter's result is used
                // as it stands; neither leaves items unfiltered.
                if (FilterExpression != null) {
                    if (filter != null) {
                        filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        // Mirrors the joined expression for the in-memory path. Because &&
                        // short-circuits, FilterPredicate is not called for items that predicate
                        // rejects.
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                // The delegate is applied only when an expression exists, so a predicate without a
                // matching filter expression is never used.
                if (filter != null) {
                    // Tests items rather than Source because ApplyTo or Append may have replaced
                    // the sequence. A queryable result gets the expression; anything else gets the
                    // delegate, with combined preferred whenever both conditions were joined.
                    if (items is IQueryable<ItemType>)
                        items = Queryable.Where(Queryable.AsQueryable(items), filter);
                    else
                        items = Enumerable.Where(items, combined ?? predicate);
                }
                return items;
            }
        }
        /// <summary>
        /// Runs the same pipeline as DefaultQuery, keyed on _1906627346, and holds its own name
        /// list.
        /// </summary>
        public class NameFilteredFileSourceB<TItem> : FileQueryBase<TItem> where TItem : IFileEntry {
            // Its own order, first in a page's continuation: the root's IsDevice (_1906627346).
            protected override string[] SortFields { get { return new[] { "IsDevice" }; } }
            /// <summary>
            /// Names of the nodes whose handlers BuildFileQuery appends; null or empty means none
            /// are appended.
            /// </summary>
            protected string[] FileNames = null;
            public NameFilteredFileSourceB( string[] fileNames )
                    : base() {
                FileNames = fileNames;
            }
            /// <summary>
            /// The clone receives the same FileNames array instance, not a copy, plus
            /// ParameterExpr; nothing else is passed on here.
            /// </summary>
            public override IQueryCopy CloneSource() {
                return new NameFilteredFileSourceB<TItem>(this.FileNames) { ParameterExpr = this.ParameterExpr };
            }
            /// <summary>
            /// Same steps and failure handling as DefaultQuery.BuildFileQuery; the three copies are
            /// kept in step, so a change to one belongs in all.
            /// </summary>
            public override IEnumerable<TItem> BuildFileQuery(IFileEntry entry, out bool succeeded) {
                IEnumerable<TItem> items;
                Expression<Func<TItem, bool>> filter;
                Func<TItem, bool> predicate;
                Func<TItem, bool> combined = null;
                ParameterExpression parameter;
                succeeded = true;
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<TItem>) {
                        IQueryable<TItem> query = Queryable.AsQueryable(Source);
                        ParameterExpression keyParameter = Expression.Parameter(typeof(TItem), "d");
                        // The getter is found by its name on IFileEntry; the resulting key is
                        // bool?, matching the lambda type below.
                        MemberExpression key = Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__1906627346", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = Queryable.OrderBy(query, Expression.Lambda<Func<TItem, bool?>>(key, keyParameter));
                    } else
                        items = Enumerable.OrderBy(Source, (TItem d) => ((IFileEntry)((object)d as FileEntry15))._1906627346);
                } else {
                    if (Source is IQueryable<TItem>) {
                        IQueryable<TItem> query = Queryable.AsQueryable(Source);
                        ParameterExpression keyParameter = Expression.Parameter(typeof(TItem), "d");
                        MemberExpression key = Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__1906627346", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = Queryable.OrderByDescending(query, Expression.Lambda<Func<TItem, bool?>>(key, keyParameter));
                    } else
                        items = Enumerable.OrderByDescending(Source, (TItem d) => ((IFileEntry)((object)d as FileEntry15))._1906627346);
                }
                if (QueryContext.ActiveNode != null) {
                    // A failed ApplyTo returns null before the named-node stage runs.
                    QueryContext.ActiveNode.Handler.ApplyTo<TItem>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (FileNames != null && FileNames.Length > 0) {
                    IEnumerable<FileNode> selected = Enumerable.Where(QueryContext.AllNodes, (FileNode d) => Enumerable.Contains(FileNames, d.Name));
                    FileNode[] applied = QueryContext.AppliedNodes;
                    foreach (FileNode node in selected) {
                        // Same skip rule: the node itself or its direct parent being disabled
                        // excludes it.
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
                            continue;
                        bool alreadyApplied = false;
                        foreach (FileNode other in applied) {
                            if (other.Name == node.Name) {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if (!alreadyApplied) {
                            AppendResult appendResult;
                            // Append may replace items; a failure discards everything built so far
                            // and returns null.
                            node.Handler.Append<TItem>(ref items, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                // Parameter sharing keeps the AndAlso below bound to a single lambda parameter.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else {
                    if (FilterParameter == null)
                        FilterParameter = Expression.Parameter(typeof(TItem), "d");
                    parameter = FilterParameter;
                }
                BuildFilter(entry, FileNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null) {
                    if (filter != null) {
                        filter = Expression.Lambda<Func<TItem, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null) {
                    // The shape of items after the append stage decides between expression and
                    // delegate.
                    if (items is IQueryable<TItem>)
                        items = Queryable.Where(Queryable.AsQueryable(items), filter);
                    else
                        items = Enumerable.Where(items, combined ?? predicate);
                }
                return items;
            }
        }
        /// <summary>
        /// Third copy of the pipeline, keyed on __1455719150 and again holding its own name list.
        /// </summary>
        public class NameFilteredFileSourceC<TItem> : FileQueryBase<TItem> where TItem : IFileEntry {
            // Its own order, first in a page's continuation: the root's IsEncrypted (__1455719150).
            protected override string[] SortFields { get { return new[] { "IsEncrypted" }; } }
            protected string[] FileNames = null;
            public NameFilteredFileSourceC( string[] fileNames )
                    : base() {
                FileNames = fileNames;
            }
            public override IQueryCopy CloneSource() {
                // Shares the FileNames array with the original and copies ParameterExpr only.
                return new NameFilteredFileSourceC<TItem>(this.FileNames) { ParameterExpr = this.ParameterExpr };
            }
            public override IEnumerable<TItem> BuildFileQuery(IFileEntry entry, out bool succeeded) {
                IEnumerable<TItem> items;
                Expression<Func<TItem, bool>> filter;
                Func<TItem, bool> predicate;
                Func<TItem, bool> combined = null;
                ParameterExpression parameter;
                succeeded = true;
                if (QueryContext.SortAscending) {
                    if (Source is IQueryable<TItem>) {
                        IQueryable<TItem> query = Queryable.AsQueryable(Source);
                        ParameterExpression keyParameter = Expression.Parameter(typeof(TItem), "d");
                        // Same hand-built key as the other classes, read through the getter named
                        // here.
                        MemberExpression key = Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1455719150", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = Queryable.OrderBy(query, Expression.Lambda<Func<TItem, bool?>>(key, keyParameter));
                    } else
                        items = Enumerable.OrderBy(Source, (TItem d) => ((IFileEntry)((object)d as FileEntry15)).__1455719150);
                } else {
                    if (Source is IQueryable<TItem>) {
                        IQueryable<TItem> query = Queryable.AsQueryable(Source);
                        ParameterExpression keyParameter = Expression.Parameter(typeof(TItem), "d");
                        MemberExpression key = Expression.Property(Expression.TypeAs(keyParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1455719150", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        items = Queryable.OrderByDescending(query, Expression.Lambda<Func<TItem, bool?>>(key, keyParameter));
                    } else
                        items = Enumerable.OrderByDescending(Source, (TItem d) => ((IFileEntry)((object)d as FileEntry15)).__1455719150);
                }
                if (QueryContext.ActiveNode != null) {
                    QueryContext.ActiveNode.Handler.ApplyTo<TItem>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (FileNames != null && FileNames.Length > 0) {
                    // Only nodes whose names appear in FileNames are considered, in AllNodes
                    // order.
                    IEnumerable<FileNode> selected = Enumerable.Where(QueryContext.AllNodes, (FileNode d) => Enumerable.Contains(FileNames, d.Name));
                    FileNode[] applied = QueryContext.AppliedNodes;
                    foreach (FileNode node in selected) {
                        if (node.IsDisabled || node.Parent != null && node.Parent.IsDisabled)
                            continue;
                        bool alreadyApplied = false;
                        foreach (FileNode other in applied) {
                            if (other.Name == node.Name) {
                                alreadyApplied = true;
                                break;
                            }
                        }
                        if (!alreadyApplied) {
                            AppendResult appendResult;
                            node.Handler.Append<TItem>(ref items, new bool?(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else {
                    if (FilterParameter == null)
                        FilterParameter = Expression.Parameter(typeof(TItem), "d");
                    parameter = FilterParameter;
                }
                // Receives FileNames so the filter can use the same list that selected the
                // appended nodes.
                BuildFilter(entry, FileNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null) {
                    if (filter != null) {
                        filter = Expression.Lambda<Func<TItem, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
                        combined = d => predicate(d) && FilterPredicate(d);
                    } else {
                        filter = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }
                if (filter != null) {
                    if (items is IQueryable<TItem>)
                        items = Queryable.Where(Queryable.AsQueryable(items), filter);
                    else
                        items = Enumerable.Where(items, combined ?? predicate);
                }
                return items;
            }
        }
        public partial class FlagFilterQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry {
            /// <summary>
            /// Stored as given, null included; a null or empty array makes the named-node stage do
            /// nothing.
            /// </summary>
            protected string[] FileNames = null;
            public FlagFilterQuery( string[] fileNames )
                    : base() {
                FileNames = fileNames;
            }
            /// <summary>
            /// Like the other clones, the copy shares the FileNames array and carries over
            /// ParameterExpr only.
            /// </summary>
            public override IQueryCopy CloneSource() {
                return new FlagFilterQuery<ItemType>(this.FileNames) { ParameterExpr = this.ParameterExpr };
            }
        }
    }
}
