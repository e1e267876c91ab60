/*
 * Defines query classes nested in FileListView3 that turn a Source sequence of file entries into
 * an ordered and filtered result. Each Query first orders Source by one nullable bool key read
 * through an "as FileEntry13" cast. When Source is IQueryable it builds that key as an expression
 * tree, so the provider receives it; otherwise it uses a delegate. It then lets
 * QueryContext.SortNode's sorter refine the order and appends the sorters of named nodes from
 * QueryContext.AllNodes. Last, it filters with the BuildPredicate result joined to
 * FilterExpression, and any failing step sets succeeded false and returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView3 : DependencyObject, IPagedDocument
    {
        public partial class NameFilterQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Orders by CompressedProperty, then sorts, appends and filters in that fixed order;
            /// each later step works on the result of the one before.
            /// </summary>
            public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
            {
                IEnumerable<ItemType> dt;
                IEnumerable<ItemType> result;
                // Starts true so that, with no SortNode and no names to append, only
                // BuildPredicate can turn it false.
                succeeded = true;
                // In the in-memory branch Comparer<bool?>.Default ranks null before false before
                // true, so ascending yields null, false, true and descending yields true, false,
                // null.
                if (QueryContext.IsAscending)
                {
                    // Source's runtime type picks the path: an expression tree lets a query
                    // provider translate the ordering, while the delegate overload on an
                    // IQueryable would pull every item into memory.
                    if (Source is IQueryable<ItemType>)
                    {
                        var aa = Source.AsQueryable();
                        ParameterExpression xx = Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry13).CompressedProperty by hand, taking the
                        // getter from IFileEntry by reflection with an empty parameter list; the
                        // lambda below is typed Func<ItemType, bool?>, so the getter must return
                        // bool? or Lambda throws.
                        MemberExpression yy = Expression.Property(Expression.TypeAs(xx, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get_CompressedProperty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        ParameterExpression[] aaa = new ParameterExpression[] {xx};
                        result = System.Linq.Queryable.OrderBy(aa, Expression.Lambda<Func<ItemType, bool?>>(yy, aaa));
                    }
                    else
                        result = Source.OrderBy(d => (d as FileEntry13).CompressedProperty);
                }
                else
                {
                    // Mirrors the ascending branch, with OrderByDescending in both the expression
                    // and the delegate path.
                    if (Source is IQueryable<ItemType>)
                    {
                        var aa = Source.AsQueryable();
                        ParameterExpression xx = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression yy = Expression.Property(Expression.TypeAs(xx, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get_CompressedProperty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        ParameterExpression[] aaa = new ParameterExpression[] {xx};
                        result = System.Linq.Queryable.OrderByDescending(aa, Expression.Lambda<Func<ItemType, bool?>>(yy, aaa));
                    }
                    else
                        result = Source.OrderByDescending(d => (d as FileEntry13).CompressedProperty);
                }

                // SortNode's sorter reorders the already ordered result through ref and may
                // replace it; on failure the whole query returns null instead of a partly sorted
                // sequence.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                // Null or empty Names skips appending, leaving just the base and SortNode
                // ordering.
                if (Names != null && Names.Length > 0)
                {
                    FileNode[] ftp = QueryContext.AllNodes;
                    // Contains on the string array uses default string equality, so names match
                    // exactly and case-sensitively.
                    foreach (FileNode p in ftp.Where((d) => Names.Contains(d.Name)))
                    {
                        // && binds tighter than ||, so a node is skipped when it or its direct
                        // parent is excluded; grandparents are not checked.
                        if (p.IsExcluded || p.Parent != null && p.Parent.IsExcluded)
                            continue;
                        bool found = false;
                        // A node whose name already appears in AppliedNodes is not appended again.
                        // Example: Names {"a","b"} with "a" in AppliedNodes appends only the
                        // sorter of the node named "b".
                        foreach (FileNode p1 in QueryContext.AppliedNodes)
                            if (p1.Name == p.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!found)
                        {
                            AppendResult appended;
                            // The node's sorter extends result through ref in the current
                            // direction, passed as a bool?; one failing sorter ends the loop and
                            // the query.
                            p.Sorter.Append(ref result, new bool?(QueryContext.IsAscending), out appended, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> pp = null;
                Func<ItemType, bool> pp1 = null;
                Func<ItemType, bool> callback = null;
                // BuildPredicate must use FilterExpression's own parameter, because AndAlso below
                // merges both bodies under a single lambda parameter; without FilterExpression a
                // parameter is made once and kept in FilterParameter for later calls.
                ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d")));
                BuildPredicate(entity, Names, param, out pp, out callback, out succeeded);

                // A failed predicate build discards the sorted result and returns null.
                if (!succeeded)
                    return null;

                // The predicate is kept in two forms, an expression for providers and a delegate
                // for in-memory sequences, so whichever path runs applies the same condition.
                if (FilterExpression != null)
                {
                    if (pp != null)
                    {
                        // Joins both conditions with AND in each form; && short-circuits, so
                        // FilterFunc runs only for items the name predicate already accepts.
                        pp = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(pp.Body, FilterExpression.Body), param);
                        pp1 = d => callback(d) && FilterFunc(d);
                    }
                    else
                    {
                        // With no name predicate, FilterExpression and FilterFunc alone make up
                        // the filter.
                        pp = FilterExpression;
                        callback = FilterFunc;
                    }
                }

                // result is tested instead of Source because the sorters may have replaced it;
                // IQueryable gets the expression, anything else gets the joined delegate when one
                // was built and callback otherwise.
                if (pp != null)
                    if (result is IQueryable<ItemType>)
                        result = result.AsQueryable().Where(pp);
                    else
                        result = result.Where(pp1 != null ? pp1 : callback);
                dt = result;

                return dt;
            }
        }
        /// <summary>
        /// Runs the same pipeline as NameFilterQuery, but orders by DeviceProperty and takes its
        /// names from the constructor.
        /// </summary>
        public class ActiveNamesQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Feeds both the node-appending loop and BuildPredicate; null or empty means no
            /// sorters are appended.
            /// </summary>
            protected string[] Names = null;
            public ActiveNamesQuery(string[] names)
            {
                Names = names;
            }
            /// <summary>
            /// The copy shares the same Names array and carries over ParameterExpr; only these two
            /// values are passed on here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new ActiveNamesQuery<ItemType>(Names){ParameterExpr = ParameterExpr};
            }
            /// <summary>
            /// Follows NameFilterQuery.Query step for step; only the base key, DeviceProperty,
            /// differs.
            /// </summary>
            public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
            {
                IEnumerable<ItemType> dt;
                IEnumerable<ItemType> result;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var aa = Source.AsQueryable();
                        ParameterExpression xx = Expression.Parameter(typeof(ItemType), "d");
                        // Hand-built form of d => (d as FileEntry13).DeviceProperty; the getter
                        // comes from IFileEntry and must return bool? to fit the lambda type.
                        MemberExpression yy = Expression.Property(Expression.TypeAs(xx, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get_DeviceProperty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        ParameterExpression[] aaa = new ParameterExpression[] {xx};
                        result = System.Linq.Queryable.OrderBy(aa, Expression.Lambda<Func<ItemType, bool?>>(yy, aaa));
                    }
                    else
                        result = Source.OrderBy(d => (d as FileEntry13).DeviceProperty);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var aa = Source.AsQueryable();
                        ParameterExpression xx = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression yy = Expression.Property(Expression.TypeAs(xx, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get_DeviceProperty", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        ParameterExpression[] aaa = new ParameterExpression[] {xx};
                        result = System.Linq.Queryable.OrderByDescending(aa, Expression.Lambda<Func<ItemType, bool?>>(yy, aaa));
                    }
                    else
                        result = Source.OrderByDescending(d => (d as FileEntry13).DeviceProperty);
                }

                // Same SortNode refinement as above; a failure returns null.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (Names != null && Names.Length > 0)
                {
                    FileNode[] ftp = QueryContext.AllNodes;
                    // Matches node names exactly against Names; excluded nodes, nodes under an
                    // excluded parent and names already in AppliedNodes are skipped.
                    foreach (FileNode p in ftp.Where((d) => Names.Contains(d.Name)))
                    {
                        if (p.IsExcluded || p.Parent != null && p.Parent.IsExcluded)
                            continue;
                        bool found = false;
                        foreach (FileNode p1 in QueryContext.AppliedNodes)
                            if (p1.Name == p.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!found)
                        {
                            AppendResult appended;
                            p.Sorter.Append(ref result, new bool?(QueryContext.IsAscending), out appended, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> pp = null;
                Func<ItemType, bool> pp1 = null;
                Func<ItemType, bool> callback = null;
                // Reuses FilterExpression's parameter so the AND of both bodies binds to one
                // parameter.
                ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d")));
                BuildPredicate(entity, Names, param, out pp, out callback, out succeeded);

                if (!succeeded)
                    return null;

                if (FilterExpression != null)
                {
                    if (pp != null)
                    {
                        pp = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(pp.Body, FilterExpression.Body), param);
                        pp1 = d => callback(d) && FilterFunc(d);
                    }
                    else
                    {
                        pp = FilterExpression;
                        callback = FilterFunc;
                    }
                }

                // Filters with the expression for IQueryable results and with a delegate
                // otherwise.
                if (pp != null)
                    if (result is IQueryable<ItemType>)
                        result = result.AsQueryable().Where(pp);
                    else
                        result = result.Where(pp1 != null ? pp1 : callback);
                dt = result;

                return dt;
            }
        }
        /// <summary>
        /// Runs the same pipeline again, with FileEntry13's __1455719150 member as the base
        /// ordering key.
        /// </summary>
        public class MarkedNamesQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Null or empty leaves the order without appended node sorters.
            /// </summary>
            protected string[] Names = null;
            public MarkedNamesQuery(string[] names)
            {
                Names = names;
            }
            /// <summary>
            /// Shares the Names array and ParameterExpr with the copy.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new MarkedNamesQuery<ItemType>(Names){ParameterExpr = ParameterExpr};
            }
            /// <summary>
            /// Same steps as the other Query methods; only the reflected getter and the delegate
            /// key name the __1455719150 member.
            /// </summary>
            public override IEnumerable<ItemType> Query(IFileEntry entity, out bool succeeded)
            {
                IEnumerable<ItemType> dt;
                IEnumerable<ItemType> result;
                succeeded = true;
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var aa = Source.AsQueryable();
                        ParameterExpression xx = Expression.Parameter(typeof(ItemType), "d");
                        // The getter is looked up on IFileEntry by its accessor name; the lambda
                        // type again requires a bool? result.
                        MemberExpression yy = Expression.Property(Expression.TypeAs(xx, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get___1455719150", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        ParameterExpression[] aaa = new ParameterExpression[] {xx};
                        result = System.Linq.Queryable.OrderBy(aa, Expression.Lambda<Func<ItemType, bool?>>(yy, aaa));
                    }
                    else
                        result = Source.OrderBy(d => (d as FileEntry13).__1455719150);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var aa = Source.AsQueryable();
                        ParameterExpression xx = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression yy = Expression.Property(Expression.TypeAs(xx, typeof(FileEntry13)), typeof(IFileEntry).GetMethod("get___1455719150", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                        ParameterExpression[] aaa = new ParameterExpression[] {xx};
                        result = System.Linq.Queryable.OrderByDescending(aa, Expression.Lambda<Func<ItemType, bool?>>(yy, aaa));
                    }
                    else
                        result = Source.OrderByDescending(d => (d as FileEntry13).__1455719150);
                }

                // SortNode refinement, with the same null return on failure.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.Apply<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (Names != null && Names.Length > 0)
                {
                    FileNode[] ftp = QueryContext.AllNodes;
                    // Exact, case-sensitive name matching against Names.
                    foreach (FileNode p in ftp.Where((d) => Names.Contains(d.Name)))
                    {
                        // A node is skipped when it or its direct parent is excluded.
                        if (p.IsExcluded || p.Parent != null && p.Parent.IsExcluded)
                            continue;
                        bool found = false;
                        foreach (FileNode p1 in QueryContext.AppliedNodes)
                            if (p1.Name == p.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!found)
                        {
                            AppendResult appended;
                            p.Sorter.Append(ref result, new bool?(QueryContext.IsAscending), out appended, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> pp = null;
                Func<ItemType, bool> pp1 = null;
                Func<ItemType, bool> callback = null;
                // One shared parameter keeps the combined filter lambda bound correctly.
                ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : (FilterParameter ?? (FilterParameter = Expression.Parameter(typeof(ItemType), "d")));
                BuildPredicate(entity, Names, param, out pp, out callback, out succeeded);

                if (!succeeded)
                    return null;

                if (FilterExpression != null)
                {
                    if (pp != null)
                    {
                        pp = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(pp.Body, FilterExpression.Body), param);
                        pp1 = d => callback(d) && FilterFunc(d);
                    }
                    else
                    {
                        pp = FilterExpression;
                        callback = FilterFunc;
                    }
                }

                // The expression filter goes to IQueryable results and the delegate to in-memory
                // ones.
                if (pp != null)
                    if (result is IQueryable<ItemType>)
                        result = result.AsQueryable().Where(pp);
                    else
                        result = result.Where(pp1 != null ? pp1 : callback);
                dt = result;

                return dt;
            }
        }
        public partial class FlagAOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Set only by the constructor and handed on by Clone.
            /// </summary>
            protected string[] FilterNames = null;
            public FlagAOrderedQuery(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// Shares the FilterNames array with the copy and keeps ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FlagAOrderedQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
            }
        }
    }
}
