/*
 * Builds sorted, filtered sequences of FileRecord15-derived items for AppInfoGrid through four
 * nested EntryCursor subclasses whose Fetch bodies match except for the member they sort on. Fetch
 * first orders Source by that member, in the direction set by QueryContext._566407612. It then
 * lets QueryContext._909329986 rework the sequence and has each unflagged selected field that is
 * not already listed in QueryContext.__1125584296 append to it. Last, it narrows the result with
 * the predicate from BuildPredicate, joined to any PredicateExpression. If a step reports failure,
 * Fetch returns null with succeeded false. The IQueryable checks keep the chain a query when
 * Source is one, and use LINQ to Objects otherwise.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class AppInfoGrid : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Sorts on d._22386139. The other three cursors in this file repeat this Fetch body with a
        /// different sort member.
        /// </summary>
        public class FileIdTotalSource<ItemType> : EntryCursor<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15
        {
            /// <summary>
            /// Names of the fields that take part in the append step, also handed to
            /// BuildPredicate. Null or an empty array skips the append loop entirely.
            /// </summary>
            protected string[] FilterNames = null;


            /// <summary>
            /// Stores the caller's array itself, not a copy, so later changes to that array are
            /// seen by this cursor and by its clones.
            /// </summary>
            public FileIdTotalSource(string[] filterNames)
            {
                FilterNames = filterNames;
            }


            /// <summary>
            /// The clone shares the same FilterNames array and takes this ParameterExpr. Any other
            /// state it holds comes from the constructors, not from this instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileIdTotalSource<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }


            /// <summary>
            /// Returns a deferred sequence, or null when a step reports failure. The record
            /// argument is used only by BuildPredicate.
            /// </summary>
            public override IEnumerable<ItemType> Fetch(FileRecord15 record, out bool succeeded)
            {
                // Testing for IQueryable first selects Queryable.OrderBy, which keeps the key
                // lambda as an expression tree for the query provider. Otherwise
                // Enumerable.OrderBy sorts in memory. A true QueryContext._566407612 sorts
                // ascending and false sorts descending. The as string cast yields a null key for
                // any value that is not a string.
                IEnumerable<ItemType> items = (Source as IQueryable<ItemType>) != null
                    ? (IEnumerable<ItemType>)(QueryContext._566407612 != default(bool /* = false */)
                        ? (Source as IQueryable<ItemType>).OrderBy(d => d._22386139 as string)
                        : (Source as IQueryable<ItemType>).OrderByDescending(d => d._22386139 as string))
                    : (QueryContext._566407612 != default(bool /* = false */)
                        ? Source.OrderBy(d => d._22386139 as string)
                        : Source.OrderByDescending(d => d._22386139 as string));
                // The out parameter must be assigned before the optional steps below. Each of
                // those steps, and BuildPredicate, overwrites it with its own outcome.
                succeeded = true;

                // When this is null the sorted sequence passes on unchanged. The call can replace
                // items through the ref argument, and a false succeeded ends Fetch with null.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (FilterNames != null &&
                    FilterNames.Length > 0)
                {
                    // Picks the context's fields whose Name appears in FilterNames. They come in
                    // the order of QueryContext._976691184, not of FilterNames, and a name with no
                    // matching field is simply ignored.
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var fields_sort = QueryContext.__1125584296;

                    // A field is skipped when its own _213761316 is true, or when its _426120368
                    // is non-null and has _213761316 true.
                    foreach (var f in fields)
                        if (f._213761316 ||
                            (f._426120368 != null &&
                            f._426120368._213761316))
                            continue;
                        else
                        {
                            // Linear scan of __1125584296 by Name. Example: with FilterNames
                            // {"A","B"}, neither flagged, and B already listed there, only A
                            // reaches Append.
                            bool f_exists = false;
                            foreach (var fs in fields_sort)
                                if (fs.Name == f.Name)
                                {
                                    f_exists = true; break;
                                }
                            if (!f_exists)
                            {
                                AppendResult f_res;

                                // Append receives the same direction flag as the sort and can
                                // replace items. The first field that fails stops the loop and the
                                // method.
                                f._377027632.Append(ref items, QueryContext._566407612, out f_res, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }


                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;

                // When PredicateExpression exists, its own parameter is passed, so a filter built
                // over it can share one parameter object with PredicateExpression.Body in the
                // AndAlso below. Otherwise a parameter named "d" is created once, stored in
                // RootParameter and reused on later calls.
                BuildPredicate(record, FilterNames, PredicateExpression != null ? PredicateExpression.Parameters[0] : (RootParameter ?? (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))), out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                else
                {
                    // There are three outcomes: both filters are joined, only PredicateExpression
                    // is used, or neither exists, filterExpression stays null and no Where is
                    // added.
                    if (PredicateExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            // AndAlso short-circuits, so PredicateExpression.Body is evaluated
                            // only for items the BuildPredicate filter accepts. The new lambda
                            // declares filterExpression's parameter, which is why both bodies must
                            // refer to that same object.
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterExpression.Parameters[0]);
                            // Delegate form of the same conjunction for the in-memory path. It
                            // captures filterFunc, which is not reassigned after this point.
                            combinedFilter = (d) => filterFunc(d) && PredicateDelegate(d);
                        }
                        else
                        {
                            // With no filter from BuildPredicate, the caller's predicate is used
                            // alone, in both expression and delegate form.
                            filterExpression = PredicateExpression;
                            filterFunc = PredicateDelegate;
                        }
                    }

                    if (filterExpression != null)
                    {
                        // A queryable sequence gets the expression form. An in-memory one gets
                        // combinedFilter when both filters exist, and filterFunc otherwise.
                        items = (items as IQueryable<ItemType>) != null
                            ? (items as IQueryable<ItemType>).Where(filterExpression)
                            : (combinedFilter != null ? items.Where(combinedFilter) : items.Where(filterFunc));
                    }
                    // The ordering and Where added in this method are deferred, so they run when
                    // the caller iterates the result.
                    return items;
                }
            }
        }
        /// <summary>
        /// Same steps as FileIdTotalSource, but sorts on d.__1995697734.
        /// </summary>
        public class FileIdSizeSource<ItemType> : EntryCursor<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15
        {
            /// <summary>
            /// Selects the fields for the append step and is passed to BuildPredicate. Null or
            /// empty skips the append loop.
            /// </summary>
            protected string[] FilterNames = null;


            public FileIdSizeSource(string[] filterNames)
            {
                FilterNames = filterNames;
            }


            /// <summary>
            /// The clone shares this instance's FilterNames array and copies only ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileIdSizeSource<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }


            public override IEnumerable<ItemType> Fetch(FileRecord15 record, out bool succeeded)
            {
                // Queryable or Enumerable ordering on d.__1995697734, ascending when
                // QueryContext._566407612 is true.
                IEnumerable<ItemType> items = (Source as IQueryable<ItemType>) != null
                    ? (IEnumerable<ItemType>)(QueryContext._566407612 != default(bool /* = false */)
                        ? (Source as IQueryable<ItemType>).OrderBy(d => d.__1995697734 as string)
                        : (Source as IQueryable<ItemType>).OrderByDescending(d => d.__1995697734 as string))
                    : (QueryContext._566407612 != default(bool /* = false */)
                        ? Source.OrderBy(d => d.__1995697734 as string)
                        : Source.OrderByDescending(d => d.__1995697734 as string));
                succeeded = true;

                // Optional rework of the sorted sequence through the ref argument. Failure returns
                // null.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (FilterNames != null &&
                    FilterNames.Length > 0)
                {
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var fields_sort = QueryContext.__1125584296;

                    // Same skip rule and duplicate check as in FileIdTotalSource. A field already
                    // named in __1125584296 is not appended a second time.
                    foreach (var f in fields)
                        if (f._213761316 ||
                            (f._426120368 != null &&
                            f._426120368._213761316))
                            continue;
                        else
                        {
                            bool f_exists = false;
                            foreach (var fs in fields_sort)
                                if (fs.Name == f.Name)
                                {
                                    f_exists = true; break;
                                }
                            if (!f_exists)
                            {
                                AppendResult f_res;

                                f._377027632.Append(ref items, QueryContext._566407612, out f_res, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }


                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;

                // Reuses PredicateExpression's parameter when present, or the cached
                // RootParameter, so the bodies joined below share one parameter.
                BuildPredicate(record, FilterNames, PredicateExpression != null ? PredicateExpression.Parameters[0] : (RootParameter ?? (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))), out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                else
                {
                    if (PredicateExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterExpression.Parameters[0]);
                            // In-memory counterpart of the joined expression, used only when both
                            // filters exist.
                            combinedFilter = (d) => filterFunc(d) && PredicateDelegate(d);
                        }
                        else
                        {
                            filterExpression = PredicateExpression;
                            filterFunc = PredicateDelegate;
                        }
                    }

                    if (filterExpression != null)
                    {
                        // Expression filter for queries, delegate filter for in-memory sequences.
                        // Without any filter the sequence is returned as sorted and appended.
                        items = (items as IQueryable<ItemType>) != null
                            ? (items as IQueryable<ItemType>).Where(filterExpression)
                            : (combinedFilter != null ? items.Where(combinedFilter) : items.Where(filterFunc));
                    }
                    return items;
                }
            }
        }
        /// <summary>
        /// Same steps as FileIdTotalSource, but sorts on d._709795905.
        /// </summary>
        public class FileIdDateSource<ItemType> : EntryCursor<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15
        {
            /// <summary>
            /// Field names for the append step and for BuildPredicate. Null or empty skips the
            /// append loop.
            /// </summary>
            protected string[] FilterNames = null;


            public FileIdDateSource(string[] filterNames)
            {
                FilterNames = filterNames;
            }


            /// <summary>
            /// The clone gets the same FilterNames array reference and this ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileIdDateSource<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }


            public override IEnumerable<ItemType> Fetch(FileRecord15 record, out bool succeeded)
            {
                // Orders on d._709795905 in the direction from QueryContext._566407612, keeping
                // the query form when Source is IQueryable.
                IEnumerable<ItemType> items = (Source as IQueryable<ItemType>) != null
                    ? (IEnumerable<ItemType>)(QueryContext._566407612 != default(bool /* = false */)
                        ? (Source as IQueryable<ItemType>).OrderBy(d => d._709795905 as string)
                        : (Source as IQueryable<ItemType>).OrderByDescending(d => d._709795905 as string))
                    : (QueryContext._566407612 != default(bool /* = false */)
                        ? Source.OrderBy(d => d._709795905 as string)
                        : Source.OrderByDescending(d => d._709795905 as string));
                succeeded = true;

                if (QueryContext._909329986 != null)
                {
                    // Optional rework step. A false succeeded makes Fetch return null rather than
                    // an empty sequence.
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (FilterNames != null &&
                    FilterNames.Length > 0)
                {
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var fields_sort = QueryContext.__1125584296;

                    // Flagged fields are skipped. The remaining ones are appended unless
                    // __1125584296 already holds a field with the same Name.
                    foreach (var f in fields)
                        if (f._213761316 ||
                            (f._426120368 != null &&
                            f._426120368._213761316))
                            continue;
                        else
                        {
                            bool f_exists = false;
                            foreach (var fs in fields_sort)
                                if (fs.Name == f.Name)
                                {
                                    f_exists = true; break;
                                }
                            if (!f_exists)
                            {
                                AppendResult f_res;

                                f._377027632.Append(ref items, QueryContext._566407612, out f_res, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }


                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;

                // On failure nothing is filtered and null is returned. On success filterExpression
                // may still be null when BuildPredicate produced no filter.
                BuildPredicate(record, FilterNames, PredicateExpression != null ? PredicateExpression.Parameters[0] : (RootParameter ?? (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))), out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                else
                {
                    if (PredicateExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterExpression.Parameters[0]);
                            // Captured delegate pairing filterFunc with PredicateDelegate for the
                            // in-memory path.
                            combinedFilter = (d) => filterFunc(d) && PredicateDelegate(d);
                        }
                        else
                        {
                            filterExpression = PredicateExpression;
                            filterFunc = PredicateDelegate;
                        }
                    }

                    if (filterExpression != null)
                    {
                        // Chooses Where by sequence kind. A sequence with no filter is returned
                        // untouched.
                        items = (items as IQueryable<ItemType>) != null
                            ? (items as IQueryable<ItemType>).Where(filterExpression)
                            : (combinedFilter != null ? items.Where(combinedFilter) : items.Where(filterFunc));
                    }
                    return items;
                }
            }
        }
        public partial class FileIdNameSource<ItemType> : EntryCursor<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15
        {
            /// <summary>
            /// Field names used by the append loop and by BuildPredicate. Null or empty skips the
            /// loop.
            /// </summary>
            protected string[] FilterNames = null;


            /// <summary>
            /// Keeps the caller's array reference without copying it.
            /// </summary>
            public FileIdNameSource(string[] filterNames)
            {
                FilterNames = filterNames;
            }


            /// <summary>
            /// Copies FilterNames by reference and carries ParameterExpr over to the new cursor.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileIdNameSource<ItemType>(FilterNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }


            public override IEnumerable<ItemType> Fetch(FileRecord15 record, out bool succeeded)
            {
                // Sorts on d.__28005136. The as string cast gives a null key for any value that is
                // not a string.
                IEnumerable<ItemType> items = (Source as IQueryable<ItemType>) != null
                    ? (IEnumerable<ItemType>)(QueryContext._566407612 != default(bool /* = false */)
                        ? (Source as IQueryable<ItemType>).OrderBy(d => d.__28005136 as string)
                        : (Source as IQueryable<ItemType>).OrderByDescending(d => d.__28005136 as string))
                    : (QueryContext._566407612 != default(bool /* = false */)
                        ? Source.OrderBy(d => d.__28005136 as string)
                        : Source.OrderByDescending(d => d.__28005136 as string));
                succeeded = true;

                if (QueryContext._909329986 != null)
                {
                    // Lets QueryContext._909329986 replace the sorted sequence through the ref
                    // argument, returning null if it fails.
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }

                if (FilterNames != null &&
                    FilterNames.Length > 0)
                {
                    var fields = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));
                    var fields_sort = QueryContext.__1125584296;

                    // Appends each unflagged selected field not already named in __1125584296. The
                    // first failure ends Fetch with null.
                    foreach (var f in fields)
                        if (f._213761316 ||
                            (f._426120368 != null &&
                            f._426120368._213761316))
                            continue;
                        else
                        {
                            bool f_exists = false;
                            foreach (var fs in fields_sort)
                                if (fs.Name == f.Name)
                                {
                                    f_exists = true; break;
                                }
                            if (!f_exists)
                            {
                                AppendResult f_res;

                                f._377027632.Append(ref items, QueryContext._566407612, out f_res, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }


                System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                Func<ItemType, bool> filterFunc = null;
                Func<ItemType, bool> combinedFilter = null;

                // Parameter choice as in the other cursors. RootParameter is created on the first
                // call without a PredicateExpression and cached afterwards.
                BuildPredicate(record, FilterNames, PredicateExpression != null ? PredicateExpression.Parameters[0] : (RootParameter ?? (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))), out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                    return null;
                else
                {
                    if (PredicateExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            var combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, PredicateExpression.Body);
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(combinedBody, filterExpression.Parameters[0]);
                            combinedFilter = (d) => filterFunc(d) && PredicateDelegate(d);
                        }
                        else
                        {
                            filterExpression = PredicateExpression;
                            filterFunc = PredicateDelegate;
                        }
                    }

                    if (filterExpression != null)
                    {
                        // Query form uses the combined expression. In-memory form uses
                        // combinedFilter or filterFunc.
                        items = (items as IQueryable<ItemType>) != null
                            ? (items as IQueryable<ItemType>).Where(filterExpression)
                            : (combinedFilter != null ? items.Where(combinedFilter) : items.Where(filterFunc));
                    }
                    // Returns a lazily evaluated sequence built from Source.
                    return items;
                }
            }
        }
    }
}
