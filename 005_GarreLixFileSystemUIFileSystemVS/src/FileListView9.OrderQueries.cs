/*
 * Builds the item sequence for a file list. Each query sorts its Source on one entry property,
 * ascending or descending as the shared QueryContext says, then applies further steps in a fixed
 * order: the current group's designation filter, then the Sorter of each named, non-excluded node
 * not already in QueryContext.AppliedNodes, and last a Where built from BuildPredicate joined with
 * any FilterExpression. Whether Source is an IQueryable decides the path: provider-backed sources
 * get expression trees and in-memory ones get delegates. Any failing step ends Enumerate with null
 * and succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView9 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class GroupSelector<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// The primary key is IsReadOnly, read after casting each item to FileEntry7; the
            /// direction comes from QueryContext.IsAscending.
            /// </summary>
            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> s;
                if (QueryContext.IsAscending)
                {
                    // The queryable branch keeps s typed as IQueryable, so the final filter step
                    // can still choose Queryable.Where and hand the whole query to the provider as
                    // one expression tree; the other branch builds an in-memory ordered sequence.
                    if (Source is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry7)).IsReadOnly);
                    else
                        s = Source.OrderBy(d => ((IFileEntry)(d as FileEntry7)).IsReadOnly);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).IsReadOnly);
                    else
                        s = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).IsReadOnly);
                }
                // Set before the optional steps so every return path assigns the out parameter;
                // each later step overwrites it with its own result.
                succeeded = true;
                // The designation filter may replace s through the ref argument. It runs before
                // the extra sorters and the predicate, so those act on the already filtered
                // sequence.
                if (QueryContext.CurrentGroup != null)
                {
                    QueryContext.CurrentGroup.Query.ApplyDesignationFilter(ref s, out succeeded);
                    if (false == succeeded)
                        return null;
                }
                // A null or empty name list skips the extra sorters altogether.
                if (null != FileNames &&
                    0 < FileNames.Length)
                {
                    // A node is picked once however many times its name is listed, and the order
                    // of AllNodes decides the order in which sorters are appended.
                    IEnumerable<FileNode> l = QueryContext.AllNodes.Where(d => FileNames.Contains(d.Name));
                    foreach (FileNode g in l)
                    {
                        // Only the node itself and its direct parent are checked, so a node under
                        // an excluded grandparent is still used.
                        if (g.IsExcluded == true || (null != g.Parent && g.Parent.IsExcluded == true))
                            continue;
                        bool r = false;
                        // Matching is by name only. A different FileNode object with the same name
                        // as an applied node still counts as applied. Example: names {"Size"} with
                        // a node named "Size" already in AppliedNodes appends nothing.
                        foreach (FileNode i in QueryContext.AppliedNodes)
                        {
                            if (i.Name == g.Name)
                            {
                                r = true;
                                break;
                            }
                        }
                        if (false == r)
                        {
                            // Each appended Sorter gets the same direction as the primary sort and
                            // may replace s; the AppendResult out value is not read here.
                            g.Sorter.Append(ref s, QueryContext.IsAscending, out AppendResult b, out succeeded);
                            if (false == succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> x = null;
                Func<ItemType, bool> c = null;
                Func<ItemType, bool> a = null;
                System.Linq.Expressions.ParameterExpression e = null;
                {
                    // The built predicate must share FilterExpression's ParameterExpression,
                    // because both bodies are later joined under one lambda, and a body that
                    // refers to another parameter object would be unbound. With no
                    // FilterExpression, a parameter named d is created once and cached in the
                    // parameter field for later calls.
                    e = null != FilterExpression ? FilterExpression.Parameters[0] : (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter);
                    // BuildPredicate gives the predicate for entry and the names in two forms: x
                    // as an expression tree and c as a delegate. A null x means there is no built
                    // predicate.
                    BuildPredicate(entry, FileNames, e, out x, out c, out succeeded);
                    if (false == succeeded)
                        return null;
                }
                // Three outcomes: with no FilterExpression the built predicate stands alone; with
                // both present they are joined with AND; with only FilterExpression it becomes the
                // whole filter.
                if (null != FilterExpression)
                {
                    if (null != x)
                    {
                        // AndAlso short-circuits, so FilterExpression's body is evaluated only for
                        // items that pass the built predicate.
                        System.Linq.Expressions.BinaryExpression f = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(f, new System.Linq.Expressions.ParameterExpression[] { e });
                        // The delegate twin of the joined expression, with the same evaluation
                        // order, used only on the in-memory path.
                        a = (d => c(d) && FilterPredicate(d));
                    }
                    else
                    {
                        // From here the in-memory path filters with FilterPredicate and the
                        // queryable path with FilterExpression, so the two paths give the same
                        // items only if these two agree.
                        x = FilterExpression;
                        c = FilterPredicate;
                    }
                }
                // With no predicate of either kind, the sorted and designation-filtered sequence
                // is returned unfiltered.
                if (null != x)
                {
                    // The queryable path filters with the expression tree x; the enumerable path
                    // uses the joined delegate a when it exists, otherwise c.
                    if (s is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)s).Where(x);
                    else
                        s = s.Where(null != a ? a : c);
                }
                // The OrderBy and Where calls here are deferred, so Source is read only when the
                // caller iterates the result.
                return s;
            }
        }

        /// <summary>
        /// Runs the same pipeline as GroupSelector, with SortKey as the primary key and the names
        /// taken from FilterNames given at construction.
        /// </summary>
        public class NumberOrderQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of FileNode entries whose sorters are appended; also passed to BuildPredicate.
            /// Null or empty means no extra sorters.
            /// </summary>
            protected string[] FilterNames = null;

            public NumberOrderQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The clone shares the same FilterNames array rather than a copy, and carries over
            /// ParameterExpr. Changing an array element through either query shows in both.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NumberOrderQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> s;
                // For in-memory sources, items with equal SortKey keep their Source order, since
                // Enumerable.OrderBy is a stable sort.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry7)).SortKey);
                    else
                        s = Source.OrderBy(d => ((IFileEntry)(d as FileEntry7)).SortKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).SortKey);
                    else
                        s = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).SortKey);
                }
                succeeded = true;
                if (QueryContext.CurrentGroup != null)
                {
                    // As in GroupSelector, a failed designation filter returns null with succeeded
                    // false before any sorter is appended.
                    QueryContext.CurrentGroup.Query.ApplyDesignationFilter(ref s, out succeeded);
                    if (false == succeeded)
                        return null;
                }
                if (null != FilterNames &&
                    0 < FilterNames.Length)
                {
                    IEnumerable<FileNode> l = QueryContext.AllNodes.Where(d => FilterNames.Contains(d.Name));
                    foreach (FileNode g in l)
                    {
                        if (g.IsExcluded == true || (null != g.Parent && g.Parent.IsExcluded == true))
                            continue;
                        // Skips nodes whose name is already among QueryContext.AppliedNodes.
                        bool r = false;
                        foreach (FileNode i in QueryContext.AppliedNodes)
                        {
                            if (i.Name == g.Name)
                            {
                                r = true;
                                break;
                            }
                        }
                        if (false == r)
                        {
                            g.Sorter.Append(ref s, QueryContext.IsAscending, out AppendResult b, out succeeded);
                            if (false == succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> x = null;
                Func<ItemType, bool> c = null;
                Func<ItemType, bool> a = null;
                System.Linq.Expressions.ParameterExpression e = null;
                {
                    // Reuses FilterExpression's parameter or the cached one, so the joined lambda
                    // has a single bound parameter.
                    e = null != FilterExpression ? FilterExpression.Parameters[0] : (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter);
                    BuildPredicate(entry, FilterNames, e, out x, out c, out succeeded);
                    if (false == succeeded)
                        return null;
                }
                if (null != FilterExpression)
                {
                    if (null != x)
                    {
                        System.Linq.Expressions.BinaryExpression f = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(f, new System.Linq.Expressions.ParameterExpression[] { e });
                        // Evaluates c before FilterPredicate, matching the AndAlso order of the
                        // expression path.
                        a = (d => c(d) && FilterPredicate(d));
                    }
                    else
                    {
                        x = FilterExpression;
                        c = FilterPredicate;
                    }
                }
                if (null != x)
                {
                    // The provider path uses the joined tree, the in-memory path the matching
                    // delegate.
                    if (s is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)s).Where(x);
                    else
                        s = s.Where(null != a ? a : c);
                }
                return s;
            }
        }

        /// <summary>
        /// Runs the same pipeline again, with ArchiveProperty, read through a FileEntry7 cast, as
        /// the primary key.
        /// </summary>
        public class NullableBoolOrderQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Same role as in NumberOrderQuery: drives the appended sorters and is passed to
            /// BuildPredicate.
            /// </summary>
            protected string[] FilterNames = null;

            public NullableBoolOrderQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// Shares the FilterNames array with the original and copies ParameterExpr, as
            /// NumberOrderQuery.Clone does.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NullableBoolOrderQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }

            public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> s;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as FileEntry7)).ArchiveProperty);
                    else
                        s = Source.OrderBy(d => ((IFileEntry)(d as FileEntry7)).ArchiveProperty);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).ArchiveProperty);
                    else
                        s = Source.OrderByDescending(d => ((IFileEntry)(d as FileEntry7)).ArchiveProperty);
                }
                succeeded = true;
                if (QueryContext.CurrentGroup != null)
                {
                    QueryContext.CurrentGroup.Query.ApplyDesignationFilter(ref s, out succeeded);
                    // Returns null at the first failing step, so later steps never see a partly
                    // built sequence.
                    if (false == succeeded)
                        return null;
                }
                if (null != FilterNames &&
                    0 < FilterNames.Length)
                {
                    IEnumerable<FileNode> l = QueryContext.AllNodes.Where(d => FilterNames.Contains(d.Name));
                    foreach (FileNode g in l)
                    {
                        if (g.IsExcluded == true || (null != g.Parent && g.Parent.IsExcluded == true))
                            continue;
                        bool r = false;
                        foreach (FileNode i in QueryContext.AppliedNodes)
                        {
                            if (i.Name == g.Name)
                            {
                                r = true;
                                break;
                            }
                        }
                        if (false == r)
                        {
                            g.Sorter.Append(ref s, QueryContext.IsAscending, out AppendResult b, out succeeded);
                            // A failing Sorter stops the loop at once; sorters appended before it
                            // are dropped along with s.
                            if (false == succeeded)
                                return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, bool>> x = null;
                Func<ItemType, bool> c = null;
                Func<ItemType, bool> a = null;
                System.Linq.Expressions.ParameterExpression e = null;
                {
                    e = null != FilterExpression ? FilterExpression.Parameters[0] : (parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter);
                    BuildPredicate(entry, FilterNames, e, out x, out c, out succeeded);
                    if (false == succeeded)
                        return null;
                }
                if (null != FilterExpression)
                {
                    if (null != x)
                    {
                        System.Linq.Expressions.BinaryExpression f = System.Linq.Expressions.Expression.AndAlso(x.Body, FilterExpression.Body);
                        x = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(f, new System.Linq.Expressions.ParameterExpression[] { e });
                        a = (d => c(d) && FilterPredicate(d));
                    }
                    else
                    {
                        x = FilterExpression;
                        c = FilterPredicate;
                    }
                }
                // Queryable sources filter through the tree, enumerable ones through a or c.
                if (null != x)
                {
                    if (s is IQueryable<ItemType>)
                        s = ((IQueryable<ItemType>)s).Where(x);
                    else
                        s = s.Where(null != a ? a : c);
                }
                return s;
            }
        }

        public partial class NullableBoolSortedQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Names held for this query; null and an empty array are both accepted by the
            /// constructor.
            /// </summary>
            protected string[] FilterNames = null;

            public NullableBoolSortedQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }

            /// <summary>
            /// The copy shares this instance's FilterNames array and takes its ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NullableBoolSortedQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
