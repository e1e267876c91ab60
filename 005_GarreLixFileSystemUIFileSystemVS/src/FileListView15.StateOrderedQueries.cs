/*
 * Builds ordered and filtered item queries for the file list's nested query classes.
 * NameFilterQuery, StateOrderedQuery and FlagOrderedQuery each run the same BuildQuery steps.
 * First Source is ordered by one entry property, in the direction set by QueryContext._566407612.
 * Then QueryContext._909329986 may extend that ordering, and keys are appended for the named
 * columns of QueryContext._976691184 that are not skipped or listed in QueryContext.__1125584296.
 * Finally one filter is applied, built from parentEntry and optionally joined with __1510851633.
 * The three bodies differ only in the first sort property and in the name array that picks the
 * columns.
 */
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView15 : DependencyObject, IPagedDocument
    {

        #region sort
        /// <summary>
        /// 内部使用的二级表排序类.
        /// </summary>
        /// <typeparam name="ItemType">二级表的类型</typeparam>
        public partial class NameFilterQuery<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsArchive (__834638788).
            protected override string[] SortFields { get { return new[] { "IsArchive" }; } }

            /// <summary>
            /// 运行时对一个数据源执行查询排序
            /// </summary>
            /// <param name="parentEntry">一级表的附加查询条件,也就是二级表的父表,实现为从一级表无限级到二级表最后一级的一个父子关系表达式.</param>
            /// <param name="succeeded">执行是否成功.</param>
            /// <returns>排序好了的一个二级表查询.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry parentEntry, out bool succeeded)
            {
                // result holds the query as it grows; each later step replaces it with a new query
                // and never changes Source itself.
                System.Collections.Generic.IEnumerable<ItemType> result;
                AppendResult appendResult;
                // Starts true so that a build with no failing step reports success; any step that
                // sets succeeded to false ends the method with null.
                succeeded = true;

                // 按ArchiveProperty排序
                if (QueryContext._566407612)
                {
                    // When _566407612 is true the order on ArchiveProperty is ascending, otherwise
                    // descending; the same flag goes to every appended column below, so all keys
                    // share one direction. An IQueryable source gets Queryable.OrderBy with an
                    // expression tree a provider can translate, while any other source gets the
                    // delegate form.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).ArchiveProperty);
                    }
                    else
                        result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).ArchiveProperty);
                }
                else
                {
                    // The same source-type choice as above, for the descending case.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).ArchiveProperty);
                    }
                    else
                        result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).ArchiveProperty);
                }

                // 动态排序
                if (QueryContext._909329986 != null)
                {
                    // result is passed by ref, so the call may replace it with a further-ordered
                    // query; its out flag overwrites succeeded, and false stops the build before
                    // any column or filter is applied.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                //先固定排序后,剩下的就是没写固定排序的其他一级表的全部字段了.
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    // Columns come in the order of QueryContext._976691184, not the order of
                    // NameFilter. Example: NameFilter {"Size","Name"} with context columns Name,
                    // Size, Date appends Name before Size, and Date adds nothing.
                    var columns = QueryContext._976691184
                        .Where(d => NameFilter.Contains(d.Name));
                    // Any column whose Name exactly matches a name in this collection is left out
                    // of the appended keys.
                    var fixedColumns = QueryContext.__1125584296;

                    #region 循环实现的字段的排序.

                    foreach (var column in columns)
                    {
                        // A column adds no key when its own _213761316 is true, or when its
                        // _426120368 is set and has _213761316 true.
                        if (column._213761316)
                            continue;
                        if (column._426120368 != null && column._426120368._213761316)
                            continue;
                        bool isFixed = false;
                        // A linear scan: n candidate columns against m entries costs at most n×m
                        // string comparisons, and break stops at the first match, so duplicate
                        // entries change nothing.
                        foreach (var fixedColumn in fixedColumns)
                        {
                            if (fixedColumn.Name == column.Name)
                            {
                                isFixed = true;
                                break;
                            }
                        }

                        if (!isFixed)
                        {
                            // Append gets result by ref together with the shared direction flag,
                            // so each accepted column can extend the ordering built so far. A
                            // failure returns null and the partly built query is dropped.
                            column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }

                    #endregion
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                // The filter parameter is the one from __1510851633 when it exists, otherwise a
                // single cached parameter named d, created once and reused on later builds.
                // AndAlso below joins two bodies under one lambda, and that works only when both
                // bodies refer to this same parameter.
                var parameter = __1510851633?.Parameters[0] ?? (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                // _147161953 is given the shared parameter and fills both forms of the filter for
                // parentEntry and the names: filter as an expression and predicate as a delegate.
                // Failure returns null.
                _147161953(parentEntry, NameFilter, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;

                // __1510851633 and __1488656347 work as a pair. The expression is used when the
                // result is IQueryable and the delegate is used otherwise.
                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        // Both filters present: the expression bodies are joined with AndAlso, and
                        // combined does the same for delegates, with short-circuit evaluation so
                        // __1488656347 runs only on items predicate accepts.
                        var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
                        combined = d => (predicate(d) && __1488656347(d));
                    }
                    else
                    {
                        // No filter came from _147161953, so the stored pair is used as it is.
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }

                // When neither source gave a filter, the ordered result is returned without
                // filtering.
                if (filter != null)
                {
                    // The filter is added after ordering. On IQueryable it is added as an
                    // expression so the provider receives one query; in LINQ to Objects, Where
                    // keeps the element order already set.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(filter);
                    else
                        result = result.Where(combined ?? predicate);
                }

                return result;
            }
        }



        /// <summary>
        /// 内部使用的排序类.
        /// </summary>
        /// <typeparam name="ItemType">二级表的类型</typeparam>
        public class StateOrderedQuery<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsCompressed (__1149270320).
            protected override string[] SortFields { get { return new[] { "IsCompressed" }; } }

            /// <summary>
            /// Declared with new, so this field shadows any inherited member named SelectedNames.
            /// Code in the base class that reads that name does not see the value set here.
            /// </summary>
            protected new string[] SelectedNames = null;

            /// <summary>
            /// Stores the array reference as given; a null or empty array skips the column step in
            /// BuildQuery.
            /// </summary>
            public StateOrderedQuery(string[] selectedNames)
            {
                this.SelectedNames = selectedNames;
            }

            /// <summary>
            /// The copy carries only SelectedNames and ParameterExpr through this initializer. The
            /// array reference is shared, so changing its elements affects both instances.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new StateOrderedQuery<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// 运行时对一个数据源执行查询排序
            /// </summary>
            /// <param name="parentEntry">一级表的附加查询条件,也就是二级表的父表,实现为从一级表无限级到二级表最后一级的一个父子关系表达式.</param>
            /// <param name="succeeded">执行是否成功.</param>
            /// <returns>排序好了的一个二级表查询.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry parentEntry, out bool succeeded)
            {
                // Follows the same steps as NameFilterQuery.BuildQuery, with CompressedProperty as
                // the first key and SelectedNames as the column names.
                System.Collections.Generic.IEnumerable<ItemType> result;
                AppendResult appendResult;
                succeeded = true;

                // 按CompressedProperty排序
                if (QueryContext._566407612)
                {
                    // _566407612 true means ascending on CompressedProperty and false means
                    // descending. The source-type test again chooses between the expression form
                    // and the delegate form.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).CompressedProperty);
                    }
                    else
                        result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).CompressedProperty);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).CompressedProperty);
                    }
                    else
                        result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).CompressedProperty);
                }

                // 动态排序
                if (QueryContext._909329986 != null)
                {
                    // Same ref call as in the other queries; a false succeeded ends the build with
                    // null.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                //先固定排序后,剩下的就是没写固定排序的其他一级表的全部字段了.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    // Columns come in context order, filtered by SelectedNames; names with no
                    // matching column are ignored.
                    var columns = QueryContext._976691184
                        .Where(d => SelectedNames.Contains(d.Name));
                    var fixedColumns = QueryContext.__1125584296;

                    #region 循环实现的字段的排序.

                    foreach (var column in columns)
                    {
                        if (column._213761316)
                            continue;
                        // Same skip rule as above: the column's own flag or its _426120368's flag
                        // excludes it.
                        if (column._426120368 != null && column._426120368._213761316)
                            continue;
                        bool isFixed = false;
                        foreach (var fixedColumn in fixedColumns)
                        {
                            if (fixedColumn.Name == column.Name)
                            {
                                isFixed = true;
                                break;
                            }
                        }

                        if (!isFixed)
                        {
                            // Each unfixed column can extend the order with the shared direction
                            // flag; failure returns null.
                            column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }

                    #endregion
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                var parameter = __1510851633?.Parameters[0] ?? (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                // SelectedNames, not an inherited name array, is what goes to _147161953 here.
                _147161953(parentEntry, SelectedNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;

                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
                        // combined is set only in this branch; in every other case the delegate
                        // filter is predicate alone.
                        combined = d => (predicate(d) && __1488656347(d));
                    }
                    else
                    {
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }

                if (filter != null)
                {
                    // IQueryable results take the expression filter and other results take the
                    // delegate.
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(filter);
                    else
                        result = result.Where(combined ?? predicate);
                }

                return result;
            }
        }



        /// <summary>
        /// 内部使用的排序类.
        /// </summary>
        /// <typeparam name="ItemType">二级表的类型</typeparam>
        public class FlagOrderedQuery<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsDevice (_1906627346).
            protected override string[] SortFields { get { return new[] { "IsDevice" }; } }

            /// <summary>
            /// Shadows any inherited SelectedNames in the same way as StateOrderedQuery's field.
            /// </summary>
            protected new string[] SelectedNames = null;

            /// <summary>
            /// The reference is kept as given; null or empty skips the column step.
            /// </summary>
            public FlagOrderedQuery(string[] selectedNames)
            {
                this.SelectedNames = selectedNames;
            }

            public override IQueryCopy Clone()
            {
                // Only SelectedNames and ParameterExpr are copied by this initializer, and the
                // array is shared.
                return new FlagOrderedQuery<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// 运行时对一个数据源执行查询排序
            /// </summary>
            /// <param name="parentEntry">一级表的附加查询条件,也就是二级表的父表,实现为从一级表无限级到二级表最后一级的一个父子关系表达式.</param>
            /// <param name="succeeded">执行是否成功.</param>
            /// <returns>排序好了的一个二级表查询.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry parentEntry, out bool succeeded)
            {
                // Follows the same steps as the other BuildQuery methods, with DeviceProperty as
                // the first key.
                System.Collections.Generic.IEnumerable<ItemType> result;
                AppendResult appendResult;
                succeeded = true;

                // 按DeviceProperty排序
                if (QueryContext._566407612)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        // Ascending on DeviceProperty when _566407612 is true; the same flag later
                        // sets the direction for appended columns.
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).DeviceProperty);
                    }
                    else
                        result = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).DeviceProperty);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).DeviceProperty);
                    }
                    else
                        result = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).DeviceProperty);
                }

                // 动态排序
                if (QueryContext._909329986 != null)
                {
                    // May replace result by ref; a false succeeded returns null before any column
                    // is appended.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }

                //先固定排序后,剩下的就是没写固定排序的其他一级表的全部字段了.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    // Column order follows QueryContext._976691184; SelectedNames only decides
                    // which columns are included.
                    var columns = QueryContext._976691184
                        .Where(d => SelectedNames.Contains(d.Name));
                    var fixedColumns = QueryContext.__1125584296;

                    #region 循环实现的字段的排序.

                    foreach (var column in columns)
                    {
                        if (column._213761316)
                            continue;
                        if (column._426120368 != null && column._426120368._213761316)
                            continue;
                        bool isFixed = false;
                        foreach (var fixedColumn in fixedColumns)
                        {
                            if (fixedColumn.Name == column.Name)
                            {
                                isFixed = true;
                                break;
                            }
                        }

                        if (!isFixed)
                        {
                            // Each column that is not excluded and not fixed can add a key in the
                            // shared direction; failure stops the build.
                            column._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out succeeded);
                            if (!succeeded)
                                return null;
                        }
                    }

                    #endregion
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filter = null;
                System.Func<ItemType, bool> predicate = null;
                System.Func<ItemType, bool> combined = null;
                // Reuses __1510851633's parameter or the cached one, so the two expression bodies
                // can be joined.
                var parameter = __1510851633?.Parameters[0] ?? (_1860837233 ?? (_1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                _147161953(parentEntry, SelectedNames, parameter, out filter, out predicate, out succeeded);
                if (!succeeded)
                    return null;

                if (__1510851633 != null)
                {
                    if (filter != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(filter.Body, __1510851633.Body);
                        filter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameter);
                        combined = d => (predicate(d) && __1488656347(d));
                    }
                    else
                    {
                        filter = __1510851633;
                        predicate = __1488656347;
                    }
                }

                // Without any filter, the ordered query is returned as it is.
                if (filter != null)
                {
                    if (result is System.Linq.IQueryable<ItemType>)
                        result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(filter);
                    else
                        result = result.Where(combined ?? predicate);
                }

                // The value returned is whatever the ordering, column and filter steps left in
                // result.
                return result;
            }
        }



        /// <summary>
        /// 内部使用的排序类.
        /// </summary>
        /// <typeparam name="ItemType">二级表的类型</typeparam>
        public partial class PlainQuery<ItemType> : QueryBase<ItemType>
            where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {

            /// <summary>
            /// Shadows any inherited SelectedNames, like the fields in the other query classes.
            /// </summary>
            protected new string[] SelectedNames = null;

            /// <summary>
            /// Only stores the name array; unlike the other classes, this one declares no
            /// SortFields of its own.
            /// </summary>
            public PlainQuery(string[] selectedNames)
            {
                this.SelectedNames = selectedNames;
            }

            /// <summary>
            /// Builds the copy from the same SelectedNames array and ParameterExpr, so both
            /// instances share one array.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new PlainQuery<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr };
            }
        }
        #endregion
    }
}
