/*
 * Builds the ordered and filtered sequences behind several nested query classes of FileQueryView.
 * Each Execute follows the same steps: it sorts Source on a nullable boolean member read through
 * FileRecord26, and QueryContext._566407612 decides whether the sort is ascending or descending.
 * It then lets QueryContext._909329986 rewrite the sequence and appends results from named
 * FileNodes. Last, it narrows the sequence with the filter from _147161953, ANDed with
 * __1510851633 when that is set. Every step reports through succeeded, and the first failure ends
 * the call with null. The classes differ only in which member they sort on and which name array
 * they pass along.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using Expression = System.Linq.Expressions.Expression;

    public partial class FileQueryView : DependencyObject, IPagedDocument
    {
        public partial class DefaultFilterQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns a lazy query and does not read Source itself. The only loop that runs now is
            /// the one over QueryContext._976691184. Callers must check succeeded, because a null
            /// result also stands for failure.
            /// </summary>
            public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                succeeded = true;
                // The flag picks the direction. With the default comparer for bool?, ascending
                // order puts null first, then false, then true; descending puts true first and
                // null last.
                if (QueryContext._566407612)
                {
                    // An IQueryable Source gets an expression tree so its provider can translate
                    // the key. Any other sequence gets a compiled delegate that runs in memory.
                    if (Source is IQueryable<ItemType>)
                    {
                        // The key reads the member through a FileRecord26 view of the item. The
                        // IFileEntry cast picks which declaration of __1947635438 is read.
                        Expression<Func<ItemType, bool?>> sortKey = d => ((IFileEntry)(d as FileRecord26)).__1947635438;
                        items = Queryable.OrderBy(Queryable.AsQueryable(Source), sortKey);
                    }
                    else
                    {
                        items = Enumerable.OrderBy(Source, d => ((IFileEntry)(d as FileRecord26)).__1947635438);
                    }
                }
                else
                {
                    // Same key as the branch above, in reverse order.
                    if (Source is IQueryable<ItemType>)
                    {
                        Expression<Func<ItemType, bool?>> sortKey = d => ((IFileEntry)(d as FileRecord26)).__1947635438;
                        items = Queryable.OrderByDescending(Queryable.AsQueryable(Source), sortKey);
                    }
                    else
                    {
                        items = Enumerable.OrderByDescending(Source, d => ((IFileEntry)(d as FileRecord26)).__1947635438);
                    }
                }
                // This step can replace items through the ref argument. A false succeeded stops
                // the pipeline before any appends or filters are added.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // With a null or empty name array, the append step is skipped and only the base
                // sort and filter apply.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Picks nodes by exact name match. Enumerable.Contains on a string array uses
                    // the default string comparer, which is ordinal and case-sensitive. This
                    // sequence stays lazy until the foreach below walks it.
                    IEnumerable<FileNode> selected = Enumerable.Where(QueryContext._976691184, d => FilterNames.Contains(d.Name));
                    // Nodes whose names already appear in this array are not appended again. That
                    // keeps one name from adding its rows twice.
                    FileNode[] existing = QueryContext.__1125584296;
                    foreach (FileNode node in selected)
                    {
                        // A node is skipped when its own _213761316 is set, or when its _426120368
                        // exists and has _213761316 set. The null check keeps the second test from
                        // throwing when _426120368 is absent.
                        if (node._213761316 || node._426120368 != null && node._426120368._213761316)
                        {
                            continue;
                        }
                        bool found = false;
                        // A linear scan by name. With n selected nodes and m existing nodes, this
                        // costs up to n·m string comparisons.
                        foreach (FileNode other in existing)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // Appends into items by ref and passes the same ordering flag as the
                            // base sort. The AppendResult is not read. A failure on any one node
                            // aborts the whole query with null.
                            node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The filter from _147161953 must use the same ParameterExpression as
                // __1510851633. Otherwise the AndAlso below would join two bodies bound to
                // different parameters, and the lambda could not be compiled or translated.
                if (__1510851633 != null)
                {
                    parameter = __1510851633.Parameters[0];
                }
                else
                {
                    // The parameter is created lazily once and cached in _1860837233, so repeated
                    // Execute calls on this instance reuse it.
                    if (_1860837233 == null)
                    {
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = _1860837233;
                }
                // Produces an expression filter and a matching delegate over the chosen parameter.
                // Either may come back null, which means there is no condition to add.
                _147161953(entry, FilterNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                // When __1510851633 is set, its condition is always part of the final filter. It
                // is either ANDed with the one built here or used on its own.
                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        // AndAlso short-circuits, so the second condition is evaluated only for
                        // items that pass the first.
                        BinaryExpression body = Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        // The delegate form of the same conjunction, used when items is not
                        // IQueryable. predicate runs first and __1488656347 only for items it
                        // accepts.
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        // With no filter of its own, __1510851633 and its delegate twin
                        // __1488656347 are used as they are.
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }
                // The filter is checked on items, not Source, because the earlier steps may have
                // changed items from an IQueryable into a plain sequence.
                if (filter != null)
                {
                    // Queryable.Where keeps the filter as an expression for the provider;
                    // Enumerable.Where below runs it item by item.
                    if (items is IQueryable<ItemType>)
                    {
                        items = Queryable.Where(Queryable.AsQueryable(items), filter);
                    }
                    else
                    {
                        // combined is set only when both conditions exist. Otherwise predicate
                        // carries whichever single condition applies.
                        items = Enumerable.Where(items, combined != null ? combined : predicate);
                    }
                }
                // Still lazy here: sorting, rewriting, appends and filtering all run when the
                // caller enumerates the result.
                return items;
            }
        }

        /// <summary>
        /// Same pipeline as DefaultFilterQuery, but it sorts on __208263238 and uses
        /// HiddenFilterNames as its name list.
        /// </summary>
        public class HiddenQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Used both to pick FileNodes to append and as the name argument to _147161953. A null
            /// or empty array skips the append step.
            /// </summary>
            protected string[] HiddenFilterNames = null;
            public HiddenQuery(string[] names)
            {
                HiddenFilterNames = names;
            }
            /// <summary>
            /// The copy gets the same array reference, not a new array, and it also carries
            /// __1768156952. Other instance state, such as the cached _1860837233, is not copied.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileQueryView.HiddenQuery<ItemType>(HiddenFilterNames) { __1768156952 = __1768156952 };
            }
            /// <summary>
            /// Returns null with succeeded false at the first failing step. Otherwise it returns
            /// the lazily built query.
            /// </summary>
            public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // The sort key is __208263238, read through the same FileRecord26 and
                        // IFileEntry casts as in DefaultFilterQuery.
                        Expression<Func<ItemType, bool?>> sortKey = d => ((IFileEntry)(d as FileRecord26)).__208263238;
                        items = Queryable.OrderBy(Queryable.AsQueryable(Source), sortKey);
                    }
                    else
                    {
                        items = Enumerable.OrderBy(Source, d => ((IFileEntry)(d as FileRecord26)).__208263238);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        Expression<Func<ItemType, bool?>> sortKey = d => ((IFileEntry)(d as FileRecord26)).__208263238;
                        items = Queryable.OrderByDescending(Queryable.AsQueryable(Source), sortKey);
                    }
                    else
                    {
                        items = Enumerable.OrderByDescending(Source, d => ((IFileEntry)(d as FileRecord26)).__208263238);
                    }
                }
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // Nodes named in HiddenFilterNames are appended unless they are flagged through
                // _213761316 or already listed in QueryContext.__1125584296.
                if (HiddenFilterNames != null && HiddenFilterNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = Enumerable.Where(QueryContext._976691184, d => HiddenFilterNames.Contains(d.Name));
                    FileNode[] existing = QueryContext.__1125584296;
                    foreach (FileNode node in selected)
                    {
                        if (node._213761316 || node._426120368 != null && node._426120368._213761316)
                        {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode other in existing)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                // The filter is assembled the same way as in DefaultFilterQuery, with the shared
                // parameter keeping both bodies bound to one variable.
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (__1510851633 != null)
                {
                    parameter = __1510851633.Parameters[0];
                }
                else
                {
                    if (_1860837233 == null)
                    {
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = _1860837233;
                }
                // HiddenFilterNames is passed here, so the filter sees the same names that drove
                // the appends.
                _147161953(entry, HiddenFilterNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }
                if (filter != null)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        items = Queryable.Where(Queryable.AsQueryable(items), filter);
                    }
                    else
                    {
                        items = Enumerable.Where(items, combined != null ? combined : predicate);
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Same pipeline again, but it sorts on _575200213 and takes its name list from
        /// ArchiveFilterNames.
        /// </summary>
        public class ArchiveQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Used for node selection and for the _147161953 call. Null or empty means no appends.
            /// </summary>
            protected string[] ArchiveFilterNames = null;
            public ArchiveQuery(string[] names)
            {
                ArchiveFilterNames = names;
            }
            /// <summary>
            /// Shares the name array with the copy and carries __1768156952 across.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileQueryView.ArchiveQuery<ItemType>(ArchiveFilterNames) { __1768156952 = __1768156952 };
            }
            /// <summary>
            /// Step order matters: the sort comes first, so the rewrite and appends work on the
            /// ordered sequence, and the filter wraps everything added before it.
            /// </summary>
            public override IEnumerable<ItemType> Execute(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                succeeded = true;
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // The sort key is _575200213, read through FileRecord26 as an IFileEntry.
                        Expression<Func<ItemType, bool?>> sortKey = d => ((IFileEntry)(d as FileRecord26))._575200213;
                        items = Queryable.OrderBy(Queryable.AsQueryable(Source), sortKey);
                    }
                    else
                    {
                        items = Enumerable.OrderBy(Source, d => ((IFileEntry)(d as FileRecord26))._575200213);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        Expression<Func<ItemType, bool?>> sortKey = d => ((IFileEntry)(d as FileRecord26))._575200213;
                        items = Queryable.OrderByDescending(Queryable.AsQueryable(Source), sortKey);
                    }
                    else
                    {
                        items = Enumerable.OrderByDescending(Source, d => ((IFileEntry)(d as FileRecord26))._575200213);
                    }
                }
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // Only names listed in ArchiveFilterNames can add rows.
                if (ArchiveFilterNames != null && ArchiveFilterNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = Enumerable.Where(QueryContext._976691184, d => ArchiveFilterNames.Contains(d.Name));
                    FileNode[] existing = QueryContext.__1125584296;
                    foreach (FileNode node in selected)
                    {
                        if (node._213761316 || node._426120368 != null && node._426120368._213761316)
                        {
                            continue;
                        }
                        bool found = false;
                        foreach (FileNode other in existing)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // The parameter is reused from __1510851633 when that filter is present, and
                // otherwise taken from the cached _1860837233.
                if (__1510851633 != null)
                {
                    parameter = __1510851633.Parameters[0];
                }
                else
                {
                    if (_1860837233 == null)
                    {
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameter = _1860837233;
                }
                _147161953(entry, ArchiveFilterNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        BinaryExpression body = Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }
                if (filter != null)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        items = Queryable.Where(Queryable.AsQueryable(items), filter);
                    }
                    else
                    {
                        items = Enumerable.Where(items, combined != null ? combined : predicate);
                    }
                }
                return items;
            }
        }

        public partial class CompressedQuery<ItemType> : FileQueryView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the names given to the constructor. Clone hands the same array reference to
            /// the copy.
            /// </summary>
            protected string[] CompressedFilterNames = null;
            public CompressedQuery(string[] names)
            {
                CompressedFilterNames = names;
            }
            /// <summary>
            /// The copy gets the same CompressedFilterNames array and the current __1768156952
            /// value.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileQueryView.CompressedQuery<ItemType>(CompressedFilterNames) { __1768156952 = __1768156952 };
            }
        }
    }
}
