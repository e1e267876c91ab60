/*
 * Builds sorted and filtered item sequences for a file list view, and the query classes differ
 * mainly in the entry key they sort by first. Each Query orders Source by that key, read through a
 * cast to FileEntry4, in the direction set by QueryContext._566407612. It then lets
 * QueryContext._909329986 act on the sequence and appends sorters for FileNodes named in Names,
 * unless a node of that name is already in QueryContext.__1125584296. Last, a filter built by
 * _147161953 is AND-combined with the stored expression __1510851633 and applied with Where. A
 * step that reports failure ends the call with null; otherwise a deferred sequence is returned,
 * and it stays IQueryable when Source was.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Linq;
using System.Windows;using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView13
    {
        /// <summary>
        /// Query whose first sort key is _685334087 of each item. Names holds the sort column names
        /// that select extra FileNode sorters, and the filter builder also receives them.
        /// </summary>
        public class SecondFlagQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            ///<Summary>Sorting column list...</Summary>
            protected string[] Names = null;
            ///<Summary>Constructor...</Summary>
            public SecondFlagQuery(string[] names) : base()
            { Names = names; }
            /// <summary>
            /// The copy gets the same Names array instance and the same ParameterExpr value, so a
            /// later change to the array's elements shows in both queries.
            /// </summary>
            public override IQueryCopy Clone()
            { return new FileListView13.SecondFlagQuery<ItemType>(Names) { ParameterExpr = ParameterExpr }; }
            ///<Summary>Sorting and filtering items...</Summary>
            public override IEnumerable<ItemType> Query(IFileEntry filterEntity, out bool succeeded)
            {
                // result stays null unless the filter step succeeds. succeeded starts true, so a
                // call in which no step fails reports success.
                IEnumerable<ItemType> result = null;
                // Items are ordered by _685334087: ascending when QueryContext._566407612 is true,
                // descending otherwise. An IQueryable Source uses Queryable.OrderBy, so the
                // ordering stays in the expression tree; any other source uses the in-memory
                // Enumerable operators.
                succeeded = true;
                //.............Applying sorting conditions...
                IEnumerable<ItemType> items = QueryContext._566407612 ? (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._685334087) : Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._685334087)) : (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._685334087) : Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._685334087));
                // When QueryContext._909329986 is set, its _377027632 gets items by ref and may
                // replace the sequence. A false succeeded ends the query with null.
                if (QueryContext._909329986 != null)
                {
                    //...Applying context sorting...
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Only names in Names add sorters. A null or empty array skips this step, so the
                // ordering is just the key sort plus any context sort.
                if (Names != null && Names.Length > 0)
                {
                    //.............Appending FileNodes from sorting condition...
                    IEnumerable<FileNode> sortNodes = QueryContext._976691184.Where(d => Names.Contains(d.Name));
                    // A node whose name already appears in this array is not appended again.
                    // Example: with Names {A, B} and an existing node A, only B's sorter is
                    // appended.
                    FileNode[] existingNodes = QueryContext.__1125584296;
                    // A node is skipped when its own _213761316 is true, or when it has a
                    // _426120368 whose _213761316 is true; a null _426120368 does not block it.
                    foreach (FileNode node in sortNodes)
                        if (!node._213761316 && (node._426120368 == null || !node._426120368._213761316))
                        {
                            //.......Append sorter...
                            bool found = false;
                            foreach (FileNode existing in existingNodes)
                                if (existing.Name == node.Name)
                                {
                                    found = true;
                                    break;
                                }
                            // Append gets the same flag that chose the first key's direction.
                            // items is passed by ref and receives the extended sequence.
                            if (!found)
                            {
                                AppendResult appendResult;
                                node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out succeeded);
                                // A failing Append ends the whole query. Any sorters appended
                                // before it are dropped along with the local items.
                                if (!succeeded)
                                    return null;
                            }
                        }
                }
                //..........Apply filtering...
                Expression
                <Func<ItemType, bool>>
                filterExpr = null;
                Func<ItemType, bool> filterFunc = null;
                // When the stored expression __1510851633 exists, its own parameter is reused, so
                // the new filter body and the stored body share one ParameterExpression. Otherwise
                // a parameter named d is created once and cached in _1860837233 for later calls.
                ParameterExpression parameter = __1510851633 == null ? (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"))) : __1510851633.Parameters[0];
                // _147161953 builds a filter from filterEntity and Names over that parameter, as
                // both an expression and a delegate. filterExpr can come back null, meaning there
                // is no filter of its own.
                _147161953(filterEntity, Names, parameter, out filterExpr, out filterFunc, out succeeded);
                // When the build fails, the method returns null with succeeded false, even though
                // sorting succeeded.
                if (!succeeded)
                    result = null;
                else
                {
                    //....Concatenating filteing conditions...
                    if (__1510851633 != null)
                        if (filterExpr != null)
                        {
                            // The current delegate is copied to a local first. The new lambda
                            // captures the variable, so capturing filterFunc itself would make the
                            // lambda call itself without end.
                            Func<ItemType, bool> previousFunc = filterFunc;
                            filterFunc = new Func<ItemType, bool>(d =>
                                previousFunc.Invoke(d) && __1488656347.Invoke(d)
                            );
                            // Both bodies are joined with AndAlso under the shared parameter,
                            // which mirrors the delegate: an item passes only if the built filter
                            // and __1510851633 both accept it.
                            filterExpr = Expression.Lambda<Func<ItemType, bool>>(
                                Expression.AndAlso(filterExpr.Body, __1510851633.Body), parameter);
                        }
                        else
                        {
                            // With no built filter, the stored expression and its delegate
                            // __1488656347 are used alone.
                            filterExpr = __1510851633;
                            filterFunc = __1488656347;
                        }
                    // When neither kind of filter exists, items stays as sorted.
                    if (filterExpr != null)
                    {
                        // An IQueryable receives the expression, so its provider can translate it.
                        // A plain sequence receives the delegate, which runs in memory when the
                        // sequence is enumerated.
                        items = items is IQueryable<ItemType> ?
                            (items as IQueryable<ItemType>).AsQueryable().Where(filterExpr) :
                                items.Where(filterFunc);
                    }
                    result = items;
                }
                // Nothing has been enumerated yet; the ordering and filtering run when the caller
                // iterates the result.
                return result;
            }
        }
        public partial class FirstFlagQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            ///<Summary>Sorting and filtering items...</Summary>
            public override IEnumerable<ItemType> Query(IFileEntry filterEntity, out bool succeeded)
            {
                // Same pipeline as SecondFlagQuery, with _575200213 as the first sort key instead.
                IEnumerable<ItemType> result = null;
                succeeded = true;
                //.............Applying sorting conditions...
                IEnumerable<ItemType> items = QueryContext._566407612 ? (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._575200213) : Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._575200213)) : (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._575200213) : Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._575200213));
                // The context sorter may replace items through ref. If it fails, the query stops
                // here.
                if (QueryContext._909329986 != null)
                {
                    //...Applying context sorting...
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // A null or empty Names skips sorter appending.
                if (Names != null && Names.Length > 0)
                {
                    //.............Appending FileNodes from sorting condition...
                    IEnumerable<FileNode> sortNodes = QueryContext._976691184.Where(d => Names.Contains(d.Name));
                    FileNode[] existingNodes = QueryContext.__1125584296;
                    // The same skip rule as in SecondFlagQuery applies, using _213761316 on the
                    // node and on its _426120368.
                    foreach (FileNode node in sortNodes)
                        if (!node._213761316 && (node._426120368 == null || !node._426120368._213761316))
                        {
                            //.......Append sorter...
                            bool found = false;
                            foreach (FileNode existing in existingNodes)
                                if (existing.Name == node.Name)
                                {
                                    found = true;
                                    break;
                                }
                            if (!found)
                            {
                                AppendResult appendResult;
                                // The sorter is appended only when no existing node has the same
                                // name.
                                node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }
                //..........Apply filtering...
                Expression
                <Func<ItemType, bool>>
                filterExpr = null;
                Func<ItemType, bool> filterFunc = null;
                // The parameter comes from __1510851633 when that expression exists, so the
                // combined lambda binds a single parameter.
                ParameterExpression parameter = __1510851633 == null ? (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"))) : __1510851633.Parameters[0];
                _147161953(filterEntity, Names, parameter, out filterExpr, out filterFunc, out succeeded);
                if (!succeeded)
                    result = null;
                else
                {
                    //....Concatenating filteing conditions...
                    if (__1510851633 != null)
                        if (filterExpr != null)
                        {
                            // Copying to a local keeps the new delegate from calling itself.
                            Func<ItemType, bool> previousFunc = filterFunc;
                            filterFunc = new Func<ItemType, bool>(d =>
                                previousFunc.Invoke(d) && __1488656347.Invoke(d)
                            );
                            filterExpr = Expression.Lambda<Func<ItemType, bool>>(
                                Expression.AndAlso(filterExpr.Body, __1510851633.Body), parameter);
                        }
                        else
                        {
                            filterExpr = __1510851633;
                            filterFunc = __1488656347;
                        }
                    if (filterExpr != null)
                    {
                        // The expression is used for IQueryable sources and the delegate for
                        // in-memory sequences.
                        items = items is IQueryable<ItemType> ?
                            (items as IQueryable<ItemType>).AsQueryable().Where(filterExpr) :
                                items.Where(filterFunc);
                    }
                    result = items;
                }
                // The result is null on failure, otherwise a sequence that has not yet been
                // enumerated.
                return result;
            }
        }
        /// <summary>
        /// Query with the same Names handling and pipeline, whose first sort key is _258222084.
        /// </summary>
        public class ThirdFlagQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            ///<Summary>Sorting column list...</Summary>
            protected string[] Names = null;
            ///<Summary>Constructor...</Summary>
            public ThirdFlagQuery(string[] names) : base()
            { Names = names; }
            /// <summary>
            /// The copy gets the same Names array and ParameterExpr as the original.
            /// </summary>
            public override IQueryCopy Clone()
            { return new FileListView13.ThirdFlagQuery<ItemType>(Names) { ParameterExpr = ParameterExpr }; }
            ///<Summary>Sorting and filtering items...</Summary>
            public override IEnumerable<ItemType> Query(IFileEntry filterEntity, out bool succeeded)
            {
                IEnumerable<ItemType> result = null;
                succeeded = true;
                //.............Applying sorting conditions...
                IEnumerable<ItemType> items = QueryContext._566407612 ? (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._258222084) : Source.OrderBy(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._258222084)) : (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._258222084) : Source.OrderByDescending(d => ((IFileEntry)(d as Data.FileSystemVShellDB.FileEntry4))._258222084));
                // The context sorting step runs after the key sort and can end the query with
                // null.
                if (QueryContext._909329986 != null)
                {
                    //...Applying context sorting...
                    QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Names selects the FileNodes whose sorters may be appended.
                if (Names != null && Names.Length > 0)
                {
                    //.............Appending FileNodes from sorting condition...
                    IEnumerable<FileNode> sortNodes = QueryContext._976691184.Where(d => Names.Contains(d.Name));
                    FileNode[] existingNodes = QueryContext.__1125584296;
                    foreach (FileNode node in sortNodes)
                        if (!node._213761316 && (node._426120368 == null || !node._426120368._213761316))
                        {
                            //.......Append sorter...
                            bool found = false;
                            // A linear search by name through the existing nodes decides whether a
                            // sorter is appended.
                            foreach (FileNode existing in existingNodes)
                                if (existing.Name == node.Name)
                                {
                                    found = true;
                                    break;
                                }
                            if (!found)
                            {
                                AppendResult appendResult;
                                // A failed Append returns null and drops any earlier appended
                                // sorters.
                                node._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }
                //..........Apply filtering...
                Expression
                <Func<ItemType, bool>>
                filterExpr = null;
                Func<ItemType, bool> filterFunc = null;
                // The parameter is reused from the stored expression, or otherwise the cached
                // _1860837233 is used.
                ParameterExpression parameter = __1510851633 == null ? (_1860837233 ?? (_1860837233 = Expression.Parameter(typeof(ItemType), "d"))) : __1510851633.Parameters[0];
                _147161953(filterEntity, Names, parameter, out filterExpr, out filterFunc, out succeeded);
                if (!succeeded)
                    result = null;
                else
                {
                    //....Concatenating filteing conditions...
                    if (__1510851633 != null)
                        if (filterExpr != null)
                        {
                            Func<ItemType, bool> previousFunc = filterFunc;
                            // The built filter and the stored delegate are AND-combined, with the
                            // built filter evaluated first.
                            filterFunc = new Func<ItemType, bool>(d =>
                                previousFunc.Invoke(d) && __1488656347.Invoke(d)
                            );
                            filterExpr = Expression.Lambda<Func<ItemType, bool>>(
                                Expression.AndAlso(filterExpr.Body, __1510851633.Body), parameter);
                        }
                        else
                        {
                            filterExpr = __1510851633;
                            filterFunc = __1488656347;
                        }
                    if (filterExpr != null)
                    {
                        // The filter form is chosen by whether items is still IQueryable after
                        // sorting.
                        items = items is IQueryable<ItemType> ?
                            (items as IQueryable<ItemType>).AsQueryable().Where(filterExpr) :
                                items.Where(filterFunc);
                    }
                    result = items;
                }
                // The result is deferred, so enumeration runs the sorting and filtering.
                return result;
            }
        }
        public partial class FlagFileQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            ///<Summary>Sorting column list...</Summary>
            protected string[] Names = null;
            ///<Summary>Constructor...</Summary>
            public FlagFileQuery(string[] names) : base()
            { Names = names; }
            /// <summary>
            /// The clone gets the same Names array and ParameterExpr as the original.
            /// </summary>
            public override IQueryCopy Clone()
            { return new FileListView13.FlagFileQuery<ItemType>(Names) { ParameterExpr = ParameterExpr }; }
        }
    }
}
