/*
 * Orders a source sequence of file entries, optionally extends the ordering, and filters the
 * result for FileListView12. The Primary, Secondary and Tertiary classes each sort Source by one
 * string member declared on FileEntry9, read from the item after an 'as' cast to FileEntry15. The
 * direction comes from QueryContext._566407612. They then run the same stages in the same order:
 * an optional QueryContext._909329986 step, one Append call per selected field of
 * QueryContext._976691184, and a filter built by _147161953 and joined with the stored
 * __1510851633 and __1488656347. Each stage may replace the sequence, and a failing stage makes
 * QueryItems return null with succeeded false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView12 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class PrimarySortCriteria<ItemType>
            : FileListView12.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's ImageTitle (__1473732534).
            protected override string[] SortFields { get { return new[] { "ImageTitle" }; } }
            /// <summary>
            /// Builds the query lazily: the sorting, appending and filtering set up here run only
            /// when the caller enumerates the returned sequence. Every null return in this method
            /// follows a false succeeded, so callers should check the flag rather than the return
            /// value alone.
            /// </summary>
            public override IEnumerable<ItemType> QueryItems(
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry filterEntry, out bool succeeded)
            {
                // Starts true so that a run with no optional stages reports success; each later
                // stage overwrites it through its out parameter.
                succeeded = true;
                IEnumerable<ItemType> items;
                // True selects OrderBy and false selects OrderByDescending. The same flag is
                // passed to every Append call below, so appended fields use the main direction.
                bool ascending = QueryContext._566407612;
                // A provider-backed source gets an expression tree it can translate; any other
                // source gets an in-memory delegate.
                if (Source is IQueryable<ItemType>)
                {
                    var p = Expression.Parameter(typeof(ItemType), "d");
                    // GetMethod also finds non-public instance getters. If none matches, it
                    // returns null and Expression.Property throws while the tree is being built,
                    // before any query runs.
                    var keySelector = Expression.Lambda<Func<ItemType, string>>(
                        Expression.Property(
                            Expression.TypeAs(p, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)),
                            typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)
                            .GetMethod("get___1473732534",
                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                                null,
                                new Type[0],
                                null)), p);
                    if (ascending)
                        items = Source.AsQueryable().OrderBy(keySelector);
                    else
                        items = Source.AsQueryable().OrderByDescending(keySelector);
                }
                else
                {
                    // An item that is not a FileEntry15 becomes null through 'as'. Reading the
                    // member then throws NullReferenceException, which happens during enumeration
                    // rather than here.
                    Func<ItemType, string> key = d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)
                        ((object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).__1473732534;
                    if (ascending)
                        items = Source.OrderBy(key);
                    else
                        items = Source.OrderByDescending(key);
                }

                // An optional stage that may replace items through ref. If it reports failure, the
                // partly built sequence is discarded.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Runs only when column names are present; a null or empty FilterNames skips every
                // Append call.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Append calls follow the order of QueryContext._976691184, not of
                    // FilterNames. With FilterNames {"B","A"} and fields listed A then B, A is
                    // appended first. Names match by exact, case-sensitive equality.
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var relationFields = QueryContext.__1125584296;
                    foreach (var f in fields)
                    {
                        // A field is skipped if its own _213761316 is true, or if it has a
                        // non-null _426120368 whose _213761316 is true.
                        if (f._213761316 || (f._426120368 != null && f._426120368._213761316))
                            continue;
                        var isRelation = false;
                        // A linear scan by Name that stops at the first match, so a field whose
                        // name appears in __1125584296 is never appended.
                        foreach (var r in relationFields)
                        {
                            if (r.Name == f.Name)
                            {
                                isRelation = true;
                                break;
                            }
                        }
                        if (!isRelation)
                        {
                            AppendResult appendResult;
                            // Each Append may wrap items again, so each later field builds on the
                            // sequence produced by the earlier ones. A failure stops the loop and
                            // the method.
                            f._377027632.Append<ItemType>(ref items, ascending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<ItemType, bool>> filterExpr = null;
                Func<ItemType, bool> predicate = null;
                Func<ItemType, bool> combined = null;
                ParameterExpression param;
                // The parameter of __1510851633 is reused because expression trees bind parameters
                // by object identity. Joining two bodies built over different ParameterExpression
                // objects, even if both are named d, would fail when the lambda is compiled or
                // translated.
                if (__1510851633 != null)
                    param = __1510851633.Parameters[0];
                else
                {
                    // Created once and cached in _1860837233, so repeated calls pass _147161953
                    // the same parameter object.
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    param = _1860837233;
                }

                // Builds both an expression and a delegate over param from filterEntry and the
                // column names. A null filterExpr means this source adds no filter.
                _147161953(filterEntry, FilterNames, param, out filterExpr, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                // Three cases. If both filters exist, they are joined with AND. If only the stored
                // one exists, it is used as it is. Without a stored one, the result of _147161953
                // stands alone, or no filter is applied if that result is null.
                if (__1510851633 != null)
                {
                    if (filterExpr != null)
                    {
                        filterExpr = Expression.Lambda<Func<ItemType, bool>>(
                            Expression.AndAlso(filterExpr.Body, __1510851633.Body), param);
                        // && short-circuits, so __1488656347 runs only for items that predicate
                        // accepts.
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filterExpr = __1510851633;
                        predicate = __1488656347;
                    }
                }
                if (filterExpr != null)
                {
                    // Tested on items rather than Source because the earlier stages may have
                    // replaced a queryable with a plain enumerable. In that case the delegate path
                    // is taken, with combined preferred when it was built.
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(filterExpr);
                    else
                        items = items.Where(combined ?? predicate);
                }
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline as PrimarySortCriteria, keyed on the member read by
        /// get___2032496829. It keeps its own FilterNames array, which is filled by the
        /// constructor.
        /// </summary>
        public class SecondarySortCriteria<TItem>
            : FileListView12.FileQueryBase<TItem> where TItem : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's ImageSubject (__2032496829).
            protected override string[] SortFields { get { return new[] { "ImageSubject" }; } }
            /// <summary>
            /// Null by default, which means no Append calls run and _147161953 receives null column
            /// names.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Stores the array reference as given, so later changes to the caller's array show up
            /// here and in every clone.
            /// </summary>
            public SecondarySortCriteria(string[] columns)
            {
                FilterNames = columns;
            }

            /// <summary>
            /// The copy receives the same FilterNames array and __1768156952. This initializer sets
            /// no other fields, such as the cached parameter _1860837233.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var l = new FileListView12.SecondarySortCriteria<TItem>(FilterNames)
                {
                    __1768156952 = __1768156952
                };
                return l;
            }

            /// <summary>
            /// Runs the same stages with the same failure rules as the primary QueryItems; only the
            /// sort key differs.
            /// </summary>
            public override IEnumerable<TItem> QueryItems(
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry filterEntry, out bool succeeded)
            {
                succeeded = true;
                IEnumerable<TItem> items;
                bool ascending = QueryContext._566407612;
                if (Source is IQueryable<TItem>)
                {
                    var p = Expression.Parameter(typeof(TItem), "d");
                    // The key tree uses the getter get___2032496829. If that getter is missing,
                    // Expression.Property throws at this point.
                    var keySelector = Expression.Lambda<Func<TItem, string>>(
                        Expression.Property(
                            Expression.TypeAs(p, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)),
                            typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)
                            .GetMethod("get___2032496829",
                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                                null,
                                new Type[0],
                                null)), p);
                    if (ascending)
                        items = Source.AsQueryable().OrderBy(keySelector);
                    else
                        items = Source.AsQueryable().OrderByDescending(keySelector);
                }
                else
                {
                    // A non-FileEntry15 item turns into null and throws when the sorted sequence
                    // is enumerated.
                    Func<TItem, string> key = d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)
                        ((object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)).__2032496829;
                    if (ascending)
                        items = Source.OrderBy(key);
                    else
                        items = Source.OrderByDescending(key);
                }

                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<TItem>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var relationFields = QueryContext.__1125584296;
                    foreach (var f in fields)
                    {
                        // Uses the same skip rule on _213761316, checked on the field itself and
                        // on its _426120368.
                        if (f._213761316 || (f._426120368 != null && f._426120368._213761316))
                            continue;
                        var isRelation = false;
                        foreach (var r in relationFields)
                        {
                            if (r.Name == f.Name)
                            {
                                isRelation = true;
                                break;
                            }
                        }
                        if (!isRelation)
                        {
                            AppendResult appendResult;
                            // The direction flag is passed on, so appended fields follow the main
                            // ascending or descending choice.
                            f._377027632.Append<TItem>(ref items, ascending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<TItem, bool>> filterExpr = null;
                Func<TItem, bool> predicate = null;
                Func<TItem, bool> combined = null;
                ParameterExpression param;
                // The stored parameter is taken first so that the AndAlso below joins bodies over
                // a single parameter object.
                if (__1510851633 != null)
                    param = __1510851633.Parameters[0];
                else
                {
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(TItem), "d");
                    param = _1860837233;
                }

                _147161953(filterEntry, FilterNames, param, out filterExpr, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                if (__1510851633 != null)
                {
                    if (filterExpr != null)
                    {
                        filterExpr = Expression.Lambda<Func<TItem, bool>>(
                            Expression.AndAlso(filterExpr.Body, __1510851633.Body), param);
                        // combined is used only on the in-memory path; the queryable path uses the
                        // joined expression.
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filterExpr = __1510851633;
                        predicate = __1488656347;
                    }
                }
                if (filterExpr != null)
                {
                    // Re-checked after the Append stages, which may have changed the sequence
                    // type.
                    if (items is IQueryable<TItem>)
                        items = items.AsQueryable().Where(filterExpr);
                    else
                        items = items.Where(combined ?? predicate);
                }
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline keyed on the member read by get__1588596689, with its own
        /// FilterNames and constructor.
        /// </summary>
        public class TertiarySortCriteria<TItem>
            : FileListView12.FileQueryBase<TItem> where TItem : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's ImageTakenOn (_1588596689).
            protected override string[] SortFields { get { return new[] { "ImageTakenOn" }; } }
            protected string[] FilterNames = null;

            /// <summary>
            /// Keeps the caller's array itself rather than a copy.
            /// </summary>
            public TertiarySortCriteria(string[] columns)
            {
                FilterNames = columns;
            }

            /// <summary>
            /// Like the other Clone methods, it shares the column array and copies only
            /// __1768156952 in the initializer.
            /// </summary>
            public override IQueryCopy Clone()
            {
                var l = new FileListView12.TertiarySortCriteria<TItem>(FilterNames)
                {
                    __1768156952 = __1768156952
                };
                return l;
            }

            public override IEnumerable<TItem> QueryItems(
                global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry filterEntry, out bool succeeded)
            {
                succeeded = true;
                IEnumerable<TItem> items;
                bool ascending = QueryContext._566407612;
                if (Source is IQueryable<TItem>)
                {
                    var p = Expression.Parameter(typeof(TItem), "d");
                    // The key tree uses get__1588596689 on FileEntry9, applied to the item after a
                    // TypeAs cast to FileEntry15.
                    var keySelector = Expression.Lambda<Func<TItem, string>>(
                        Expression.Property(
                            Expression.TypeAs(p, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)),
                            typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)
                            .GetMethod("get__1588596689",
                                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance,
                                null,
                                new Type[0],
                                null)), p);
                    if (ascending)
                        items = Source.AsQueryable().OrderBy(keySelector);
                    else
                        items = Source.AsQueryable().OrderByDescending(keySelector);
                }
                else
                {
                    // The in-memory key uses the same cast and fails at enumeration for items of
                    // other types.
                    Func<TItem, string> key = d => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)
                        ((object)d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15))._1588596689;
                    if (ascending)
                        items = Source.OrderBy(key);
                    else
                        items = Source.OrderByDescending(key);
                }

                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<TItem>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty FilterNames skips every Append call.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var relationFields = QueryContext.__1125584296;
                    foreach (var f in fields)
                    {
                        if (f._213761316 || (f._426120368 != null && f._426120368._213761316))
                            continue;
                        var isRelation = false;
                        foreach (var r in relationFields)
                        {
                            if (r.Name == f.Name)
                            {
                                isRelation = true;
                                break;
                            }
                        }
                        if (!isRelation)
                        {
                            AppendResult appendResult;
                            f._377027632.Append<TItem>(ref items, ascending, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }
                }

                Expression<Func<TItem, bool>> filterExpr = null;
                Func<TItem, bool> predicate = null;
                Func<TItem, bool> combined = null;
                ParameterExpression param;
                // The parameter comes from __1510851633 when that expression exists; otherwise the
                // cached _1860837233 is used.
                if (__1510851633 != null)
                    param = __1510851633.Parameters[0];
                else
                {
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(TItem), "d");
                    param = _1860837233;
                }

                _147161953(filterEntry, FilterNames, param, out filterExpr, out predicate, out succeeded);
                if (!succeeded)
                    return null;
                // If _147161953 produced a filter, it is joined with the stored one; otherwise the
                // stored expression and delegate are used alone.
                if (__1510851633 != null)
                {
                    if (filterExpr != null)
                    {
                        filterExpr = Expression.Lambda<Func<TItem, bool>>(
                            Expression.AndAlso(filterExpr.Body, __1510851633.Body), param);
                        combined = d => predicate(d) && __1488656347(d);
                    }
                    else
                    {
                        filterExpr = __1510851633;
                        predicate = __1488656347;
                    }
                }
                if (filterExpr != null)
                {
                    // The expression is used while the sequence is still queryable; otherwise
                    // combined is used, or predicate when combined was not built.
                    if (items is IQueryable<TItem>)
                        items = items.AsQueryable().Where(filterExpr);
                    else
                        items = items.Where(combined ?? predicate);
                }
                return items;
            }
        }

        public partial class SizeSortCriteria<ItemType>
            : FileListView12.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Set only by the constructor, and passed on by reference through Clone.
            /// </summary>
            protected string[] FileNames = null;

            public SizeSortCriteria(string[] columns)
            {
                FileNames = columns;
            }

            public override IQueryCopy Clone()
            {
                // Apart from the column array passed to the constructor, only __1768156952 is
                // carried over to the copy.
                var l = new FileListView12.SizeSortCriteria<ItemType>(FileNames)
                {
                    __1768156952 = __1768156952
                };
                return l;
            }
        }
    }
}
