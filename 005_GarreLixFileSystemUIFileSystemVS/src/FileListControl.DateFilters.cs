/*
 * Nested query classes here turn a source sequence into an ordered, filtered result through one
 * shared pipeline in ApplyFilter. The pipeline orders Source by a FileRecord7 member, ascending
 * when __223378760._566407612 is true. It then lets __223378760._909329986 rewrite the sequence
 * and appends entries from __223378760._976691184 picked by name. Last, it applies a predicate
 * built by _147161953, joined with the __1510851633 / __1488656347 pair when that is set. Any step
 * that reports failure stops the pipeline with a null result. DateSortQuery, SizeFilter and
 * CreatedDateFilter differ only in the sort member and where the name list comes from, while
 * AccessedDateFilter here only stores its names and clones itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq.Mapping;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Windows.Controls.Primitives;
using System.Linq.Expressions;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl : DependencyObject, IPagedDocument
    {
        public partial class DateSortQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns null with succeeded false as soon as any step fails. Otherwise it returns
            /// the composed sequence, whose OrderBy and Where stages are deferred and run only when
            /// the result is enumerated.
            /// </summary>
            public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> dt;
                // Starts at true so that a run in which no step reports anything counts as a
                // success. Each later step overwrites this value.
                succeeded = true;
                IEnumerable<ItemType> e;

                // The same flag picks OrderBy versus OrderByDescending here and is passed to each
                // Append call below.
                if (__223378760._566407612)
                {
                    // An IQueryable source stays on Queryable.OrderBy, so the key lambda becomes
                    // an expression tree a provider can translate; any other source is sorted in
                    // memory by Enumerable.OrderBy. Items must be FileRecord7, because the as-cast
                    // otherwise yields null and reading the key throws on the in-memory path.
                    if (this.Source as System.Linq.IQueryable<ItemType> != null)
                        e = (this.Source as System.Linq.IQueryable<ItemType>).AsQueryable().OrderBy(d => (d as FileRecord7).__2089201813);
                    else
                        e = this.Source.OrderBy(d => (d as FileRecord7).__2089201813);
                }
                else
                {
                    if (this.Source as System.Linq.IQueryable<ItemType> != null)
                        e = (this.Source as System.Linq.IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as FileRecord7).__2089201813);
                    else
                        e = this.Source.OrderByDescending(d => (d as FileRecord7).__2089201813);
                }

                // This step may replace e through ref, so every later stage builds on whatever it
                // produces.
                if (__223378760._909329986 != null)
                {
                    __223378760._909329986._377027632.__1968430632(ref e, out succeeded);
                    if (!succeeded)
                    {
                        // A failure discards everything built so far, and the jump skips all
                        // remaining stages.
                        dt = null;
                        goto done;
                    }
                }

                // When NameFilters is null or empty, the whole append stage is skipped.
                if (NameFilters != null && NameFilters.Length > 0)
                {
                    // The match is exact string equality against each Name. Because the query
                    // walks _976691184 rather than the name list, a name listed twice in
                    // NameFilters still selects each entry only once.
                    var l = from d in this.__223378760._976691184
                            where NameFilters.Contains(d.Name)
                            select d;
                    var dt1 = this.__223378760.__1125584296;
                    foreach (var d in l)
                    {
                        // An entry is passed over when its own _213761316 flag is set, or when it
                        // has a _426120368 whose _213761316 flag is set.
                        if (d._213761316 ||
                                (d._426120368 != null && d._426120368._213761316)
                            )
                            continue;
                        // A linear scan of __1125584296 skips any entry whose name is already
                        // there. For example, with names {"a","b"} and "b" already in that list,
                        // only "a" is appended.
                        bool skip = false;
                        foreach (var dx1 in dt1)
                        {
                            if (dx1.Name == d.Name)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (skip)
                            continue;

                        AppendResult result;
                        // e is passed by ref, so each Append extends the result of the previous
                        // one, and the order of entries in l sets the order of the appends. The
                        // AppendResult is received but not read here.
                        d._377027632.Append<ItemType>(ref e, 
                            __223378760._566407612
                            , out result
                            , out succeeded);
                        // The first failing Append ends the loop, and because dt is null, the
                        // appends that already ran are dropped as well.
                        if (!succeeded)
                        {
                            dt = null;
                            goto done;
                        }                        
                    }
                }

                Expression<Func<ItemType, bool>> f;
                Func<ItemType, bool> g;
                Func<ItemType, bool> h = null;
                // When __1510851633 exists, its own parameter is reused, so the AndAlso body below
                // refers to a single ParameterExpression; mixing two parameter objects would leave
                // one unbound when the lambda is compiled or translated. Otherwise one parameter
                // is created once and cached in _1860837233 for later calls.
                ParameterExpression p = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                // Yields an expression f for the queryable path and a delegate g for the in-memory
                // path, both built over p, and can report failure.
                _147161953(entry, NameFilters, p, out f, out g, out succeeded);
                if (!succeeded)
                {
                    dt = null;
                    goto done;
                }

                // Merges the extra pair into whatever _147161953 produced. Filtering below depends
                // on f alone, so a g produced without an f is not applied.
                if (__1510851633 != null)
                {
                    if (f != null)
                    {
                        // The bodies can be joined directly only because both use the same p
                        // chosen above.
                        BinaryExpression b = System.Linq.Expressions.Expression.AndAlso(f.Body, __1510851633.Body);
                        f = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(b, p);

                        // && short-circuits, so __1488656347 runs only for items that g accepts,
                        // matching the AndAlso order of the expression form.
                        h = d => g(d) && __1488656347(d);
                    }
                    else
                    {
                        // With no predicate from _147161953, the extra expression and delegate are
                        // used on their own.
                        f = __1510851633;
                        g = __1488656347;
                    }
                }
                if (f != null)
                {
                    // Picks the expression or the delegate to match the sequence kind; h is
                    // preferred when both predicates were combined. When f is null, e keeps only
                    // its ordering and appends.
                    if (e as System.Linq.IQueryable<ItemType> != null)
                        e = (e as System.Linq.IQueryable<ItemType>).AsQueryable().Where(f);
                    else
                        e = e.Where(h ?? g);
                }

                dt = e;

            done:

                return dt;
            }
        }

        /// <summary>
        /// Runs the same pipeline as DateSortQuery.ApplyFilter but orders by __1918805074 and takes
        /// its name list from the constructor.
        /// </summary>
        public class SizeFilter<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// A null or empty array disables the append stage in ApplyFilter.
            /// </summary>
            protected string[] nameFilter = null;

            /// <summary>
            /// The array is stored by reference, so later changes made by the caller to its
            /// elements are seen by this filter.
            /// </summary>
            public SizeFilter(string[] names)
            {
                nameFilter = names;
            }

            /// <summary>
            /// The clone shares the same names array and carries over only __1768156952; any other
            /// state starts at its defaults in the new instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new SizeFilter<ItemType>(nameFilter) { __1768156952 = this.__1768156952 };
            }

            /// <summary>
            /// Identical in order and failure handling to the pipeline above; only the sort key and
            /// the use of nameFilter differ.
            /// </summary>
            public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> dt;
                succeeded = true;
                IEnumerable<ItemType> e;

                // true gives ascending order by __1918805074, false gives descending.
                if (__223378760._566407612)
                {
                    if (this.Source as System.Linq.IQueryable<ItemType> != null)
                        e = (this.Source as System.Linq.IQueryable<ItemType>).AsQueryable().OrderBy(d => (d as FileRecord7).__1918805074);
                    else
                        e = this.Source.OrderBy(d => (d as FileRecord7).__1918805074);
                }
                else
                {
                    if (this.Source as System.Linq.IQueryable<ItemType> != null)
                        e = (this.Source as System.Linq.IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as FileRecord7).__1918805074);
                    else
                        e = this.Source.OrderByDescending(d => (d as FileRecord7).__1918805074);
                }

                if (__223378760._909329986 != null)
                {
                    __223378760._909329986._377027632.__1968430632(ref e, out succeeded);
                    if (!succeeded)
                    {
                        dt = null;
                        goto done;
                    }
                }

                // Entries are selected from _976691184 by exact name match against the
                // constructor's array.
                if (nameFilter != null && nameFilter.Length > 0)
                {
                    var l = from d in this.__223378760._976691184
                            where nameFilter.Contains(d.Name)
                            select d;
                    var dt1 = this.__223378760.__1125584296;
                    foreach (var d in l)
                    {
                        if (d._213761316 ||
                                (d._426120368 != null && d._426120368._213761316)
                            )
                            continue;
                        bool skip = false;
                        foreach (var dx1 in dt1)
                        {
                            if (dx1.Name == d.Name)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (skip)
                            continue;

                        AppendResult result;
                        d._377027632.Append<ItemType>(ref e, 
                            __223378760._566407612
                            , out result
                            , out succeeded);
                        if (!succeeded)
                        {
                            dt = null;
                            goto done;
                        }                        
                    }
                }

                Expression<Func<ItemType, bool>> f;
                Func<ItemType, bool> g;
                Func<ItemType, bool> h = null;
                // The parameter is shared with __1510851633 when that is present, for the same
                // reason as in the first pipeline.
                ParameterExpression p = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                _147161953(entry, nameFilter, p, out f, out g, out succeeded);
                if (!succeeded)
                {
                    dt = null;
                    goto done;
                }

                if (__1510851633 != null)
                {
                    if (f != null)
                    {
                        BinaryExpression b = System.Linq.Expressions.Expression.AndAlso(f.Body, __1510851633.Body);
                        f = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(b, p);

                        h = d => g(d) && __1488656347(d);
                    }
                    else
                    {
                        f = __1510851633;
                        g = __1488656347;
                    }
                }
                if (f != null)
                {
                    if (e as System.Linq.IQueryable<ItemType> != null)
                        e = (e as System.Linq.IQueryable<ItemType>).AsQueryable().Where(f);
                    else
                        e = e.Where(h ?? g);
                }

                dt = e;

            done:

                return dt;
            }
        }

        /// <summary>
        /// Runs the same pipeline again, ordering by _380215588 and using the names given to the
        /// constructor.
        /// </summary>
        public class CreatedDateFilter<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            protected string[] nameFilter = null;

            /// <summary>
            /// A null array is accepted and simply skips the append stage.
            /// </summary>
            public CreatedDateFilter(string[] names)
            {
                nameFilter = names;
            }

            public override IQueryCopy Clone()
            {
                // As with SizeFilter, the clone shares the names array and copies only
                // __1768156952.
                return new CreatedDateFilter<ItemType>(nameFilter) { __1768156952 = this.__1768156952 };
            }

            public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> dt;
                succeeded = true;
                IEnumerable<ItemType> e;

                // true orders by _380215588 ascending, false descending.
                if (__223378760._566407612)
                {
                    if (this.Source as System.Linq.IQueryable<ItemType> != null)
                        e = (this.Source as System.Linq.IQueryable<ItemType>).AsQueryable().OrderBy(d => (d as FileRecord7)._380215588);
                    else
                        e = this.Source.OrderBy(d => (d as FileRecord7)._380215588);
                }
                else
                {
                    if (this.Source as System.Linq.IQueryable<ItemType> != null)
                        e = (this.Source as System.Linq.IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as FileRecord7)._380215588);
                    else
                        e = this.Source.OrderByDescending(d => (d as FileRecord7)._380215588);
                }

                if (__223378760._909329986 != null)
                {
                    __223378760._909329986._377027632.__1968430632(ref e, out succeeded);
                    if (!succeeded)
                    {
                        dt = null;
                        goto done;
                    }
                }

                if (nameFilter != null && nameFilter.Length > 0)
                {
                    var l = from d in this.__223378760._976691184
                            where nameFilter.Contains(d.Name)
                            select d;
                    var dt1 = this.__223378760.__1125584296;
                    foreach (var d in l)
                    {
                        if (d._213761316 ||
                                (d._426120368 != null && d._426120368._213761316)
                            )
                            continue;
                        bool skip = false;
                        foreach (var dx1 in dt1)
                        {
                            if (dx1.Name == d.Name)
                            {
                                skip = true;
                                break;
                            }
                        }
                        if (skip)
                            continue;

                        AppendResult result;
                        d._377027632.Append<ItemType>(ref e, 
                            __223378760._566407612
                            , out result
                            , out succeeded);
                        if (!succeeded)
                        {
                            dt = null;
                            goto done;
                        }                        
                    }
                }

                Expression<Func<ItemType, bool>> f;
                Func<ItemType, bool> g;
                Func<ItemType, bool> h = null;
                ParameterExpression p = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                // Failure here returns null even when earlier appends succeeded.
                _147161953(entry, nameFilter, p, out f, out g, out succeeded);
                if (!succeeded)
                {
                    dt = null;
                    goto done;
                }

                if (__1510851633 != null)
                {
                    if (f != null)
                    {
                        BinaryExpression b = System.Linq.Expressions.Expression.AndAlso(f.Body, __1510851633.Body);
                        f = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(b, p);

                        h = d => g(d) && __1488656347(d);
                    }
                    else
                    {
                        f = __1510851633;
                        g = __1488656347;
                    }
                }
                if (f != null)
                {
                    if (e as System.Linq.IQueryable<ItemType> != null)
                        e = (e as System.Linq.IQueryable<ItemType>).AsQueryable().Where(f);
                    else
                        e = e.Where(h ?? g);
                }

                dt = e;

            done:

                return dt;
            }
        }

        public partial class AccessedDateFilter<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Holds the names passed to the constructor, which Clone hands to the new instance
            /// unchanged.
            /// </summary>
            protected string[] fileNames = null;

            public AccessedDateFilter(string[] names)
            {
                fileNames = names;
            }

            /// <summary>
            /// Returns a new filter sharing the same fileNames array, with __1768156952 carried
            /// over.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new AccessedDateFilter<ItemType>(fileNames) { __1768156952 = this.__1768156952 };
            }
        }
    }
}
