/*
 * Builds the sorted, filtered query behind a page of file entries in the shell view, through
 * nested query classes derived from FileQueryBase. The three BuildQuery methods run the same
 * pipeline and differ only in their primary key. First they order the source by that key, in the
 * direction given by QueryContext.SortAscending. Then they let the context's sort column and each
 * usable filter column add their sorters, build a predicate, optionally AND it with the base
 * filter, and apply it with Where. Any step that reports ok as false makes BuildQuery return null
 * with ok false. NumericSortQuery here only stores column names and clones itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace  GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemVShellView : DependencyObject, IPagedDocument
    {
        public partial class NameSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: its FileName, the root's FileID (__390303800).
            protected override string[] SortFields { get { return new[] { "FileID" }; } }
            #region Methods

            /// <summary>
            /// Orders by FileName, then chains column sorters and the filter; the result stays an
            /// IQueryable only if Source was one, which decides later whether the expression or the
            /// delegate filter is used.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> query;
                IEnumerable<FileNode> cnProperties;
                FileNode[] _ncProperties;
                bool _nIsExcepted;
                AppendResult _nExceptionDescription;
                // itemFilter is left unassigned here because BuildPredicate always sets it through
                // its out parameter; combinedFilter stays null unless both a predicate and a base
                // filter exist.
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> itemFilter;
                Func<ItemType, bool> combinedFilter = null;
                ok = true;
                // Both directions branch on the source kind: query syntax over AsQueryable builds
                // an expression tree that a provider can translate, while OrderBy on a plain
                // sequence sorts in memory.
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        // The key is read through an as-cast to FileEntry12, so the ordering
                        // relies on items actually being FileEntry12.
                        query = (from d in Source.AsQueryable<ItemType>() orderby (d as FileEntry12).FileName select d);
                    }
                    else
                    {
                        query = Source.OrderBy<ItemType, string>(d => (d as FileEntry12).FileName);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        query = (from d in Source.AsQueryable<ItemType>() orderby (d as FileEntry12).FileName descending select d);
                    }
                    else
                    {
                        query = Source.OrderByDescending<ItemType, string>(d => (d as FileEntry12).FileName);
                    }
                }
                // ApplyTo takes the query by ref, so the sort column's sorter may replace the
                // whole query; a failure stops the build before any filter columns are touched.
                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Sorter.ApplyTo(ref query, out ok);
                    if (!ok)
                    {
                        return null;
                    }
                }
                // With null or empty FilterNames no column sorters are appended, but
                // BuildPredicate below still receives FilterNames.
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Deferred query whose order follows QueryContext.Columns, not FilterNames:
                    // with FilterNames {"Size","Name"} and columns listed Name then Size, Name's
                    // sorter is appended first.
                    cnProperties = from d in QueryContext.Columns where FilterNames.Contains(d.Name) select d;
                    _ncProperties = QueryContext.ExcludedColumns;
                    foreach (var cnProperty in cnProperties)
                    {
                        // A column is skipped when it or its direct parent is hidden; only one
                        // parent level is checked.
                        if (cnProperty.IsHidden)
                        {
                            continue;
                        }
                        else if (cnProperty.Parent != null && cnProperty.Parent.IsHidden)
                        {
                            continue;
                        }
                        // Linear scan of ExcludedColumns by name; a column whose name matches an
                        // excluded one contributes no sorter.
                        _nIsExcepted = false;
                        foreach (var _ncProperty in _ncProperties)
                        {
                            if (_ncProperty.Name == cnProperty.Name)
                            {
                                _nIsExcepted = true;
                                break;
                            }
                        }
                        if (_nIsExcepted)
                        {
                            continue;
                        }
                        // Each appended sorter gets the same direction as the primary key and may
                        // replace the query through ref; the returned AppendResult is not read
                        // here.
                        cnProperty.Sorter.Append(ref query, QueryContext.SortAscending, out _nExceptionDescription, out ok);
                        if (!ok)
                        {
                            return null;
                        }
                    }
                }
                predicate = null;
                // When a base filter exists its own parameter is reused, because AndAlso joins two
                // bodies under one lambda and both must refer to the same ParameterExpression
                // object. Otherwise a parameter named "d" is created once and cached in
                // DefaultParameter for later calls.
                ParameterExpression parameter = BaseFilterExpression == null ? (DefaultParameter == null ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d") : DefaultParameter) : BaseFilterExpression.Parameters[0];
                // BuildPredicate yields the same condition twice, as an expression for IQueryable
                // sources and as a delegate for in-memory ones; it can also leave predicate null
                // when there is nothing to filter.
                BuildPredicate(entry, FilterNames, parameter, out predicate, out itemFilter, out ok);
                if (!ok)
                {
                    return null;
                }
                if (BaseFilterExpression != null)
                {
                    if (predicate != null)
                    {
                        // Combines the bodies, not the lambdas, so the new lambda below can bind
                        // them to the shared parameter.
                        BinaryExpression binaryExpression = Expression.AndAlso(predicate.Body, BaseFilterExpression.Body);
                        predicate = Expression.Lambda<Func<ItemType, bool>>(binaryExpression, parameter);
                        // The delegate form is combined separately so in-memory sources apply both
                        // conditions; && skips BaseFilterFunc for items the column filter already
                        // rejects.
                        combinedFilter = d => itemFilter(d) && BaseFilterFunc(d);
                    }
                    else
                    {
                        // With no column predicate, the base filter alone supplies both the
                        // expression and the delegate form.
                        predicate = BaseFilterExpression;
                        itemFilter = BaseFilterFunc;
                    }
                }
                // When neither a column predicate nor a base filter exists, the sorted query is
                // returned without a Where.
                if (predicate != null)
                {
                    // The expression is used only when the query is still IQueryable; otherwise
                    // combinedFilter wins when set, falling back to itemFilter.
                    query = query is IQueryable<ItemType>
                        ? (query as IQueryable<ItemType>).Where(predicate)
                        : query.Where(combinedFilter ?? itemFilter);
                }
                // The LINQ operators added here are deferred, so sorting and filtering run only
                // when the caller enumerates the result.
                return query;
            }
            #endregion
        }

        /// <summary>
        /// Same query pipeline as NameSortedQuery, with AttributeText as the primary key and column
        /// names taken from NameFilter.
        /// </summary>
        public class AttrSource<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: its AttributeText, the root's MediaCopyright (__147452562).
            protected override string[] SortFields { get { return new[] { "MediaCopyright" }; } }
            #region Fields

            /// <summary>
            /// Names of the columns whose sorters are appended and which are passed to
            /// BuildPredicate; null or empty means no column sorters.
            /// </summary>
            protected string[] NameFilter = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Stores the caller's array as given, so later changes to that array affect this
            /// query; null is accepted.
            /// </summary>
            public AttrSource(string[] names)
            {
                NameFilter = names;
            }

            #endregion

            #region Methods

            /// <summary>
            /// The clone shares the same NameFilter array reference and the same ParameterExpr as
            /// this instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                AttrSource<ItemType> _ncontrol = new AttrSource<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
                return _ncontrol;
            }

            /// <summary>
            /// Orders by AttributeText, then follows the same steps as NameSortedQuery.BuildQuery:
            /// sort column, visible non-excluded NameFilter columns, predicate, base filter, Where.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> query;
                IEnumerable<FileNode> cnProperties;
                FileNode[] _ncProperties;
                bool _nIsExcepted;
                AppendResult _nExceptionDescription;
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> itemFilter;
                Func<ItemType, bool> combinedFilter = null;
                ok = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        query = (from d in Source.AsQueryable<ItemType>() orderby (d as FileEntry12).AttributeText select d);
                    }
                    else
                    {
                        query = Source.OrderBy<ItemType, string>(d => (d as FileEntry12).AttributeText);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        query = (from d in Source.AsQueryable<ItemType>() orderby (d as FileEntry12).AttributeText descending select d);
                    }
                    else
                    {
                        query = Source.OrderByDescending<ItemType, string>(d => (d as FileEntry12).AttributeText);
                    }
                }
                // A failing sort column sorter returns null before any NameFilter column is
                // considered.
                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Sorter.ApplyTo(ref query, out ok);
                    if (!ok)
                    {
                        return null;
                    }
                }
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    // Appending follows QueryContext.Columns order; duplicate names in NameFilter
                    // do not add a column twice, since each column is tested once.
                    cnProperties = from d in QueryContext.Columns where NameFilter.Contains(d.Name) select d;
                    _ncProperties = QueryContext.ExcludedColumns;
                    foreach (var cnProperty in cnProperties)
                    {
                        // Hidden columns, and columns whose direct parent is hidden, add no
                        // sorter.
                        if (cnProperty.IsHidden)
                        {
                            continue;
                        }
                        else if (cnProperty.Parent != null && cnProperty.Parent.IsHidden)
                        {
                            continue;
                        }
                        _nIsExcepted = false;
                        foreach (var _ncProperty in _ncProperties)
                        {
                            if (_ncProperty.Name == cnProperty.Name)
                            {
                                _nIsExcepted = true;
                                break;
                            }
                        }
                        if (_nIsExcepted)
                        {
                            continue;
                        }
                        // The sorter gets the primary sort direction; ok false from any column
                        // aborts the whole build with null.
                        cnProperty.Sorter.Append(ref query, QueryContext.SortAscending, out _nExceptionDescription, out ok);
                        if (!ok)
                        {
                            return null;
                        }
                    }
                }
                predicate = null;
                // Reusing the base filter's parameter keeps both bodies bound to one
                // ParameterExpression when they are joined with AndAlso.
                ParameterExpression parameter = BaseFilterExpression == null ? (DefaultParameter == null ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d") : DefaultParameter) : BaseFilterExpression.Parameters[0];
                BuildPredicate(entry, NameFilter, parameter, out predicate, out itemFilter, out ok);
                if (!ok)
                {
                    return null;
                }
                if (BaseFilterExpression != null)
                {
                    if (predicate != null)
                    {
                        BinaryExpression binaryExpression = Expression.AndAlso(predicate.Body, BaseFilterExpression.Body);
                        predicate = Expression.Lambda<Func<ItemType, bool>>(binaryExpression, parameter);
                        // The in-memory form evaluates the column filter first and BaseFilterFunc
                        // only for items that pass it.
                        combinedFilter = d => itemFilter(d) && BaseFilterFunc(d);
                    }
                    else
                    {
                        predicate = BaseFilterExpression;
                        itemFilter = BaseFilterFunc;
                    }
                }
                if (predicate != null)
                {
                    // IQueryable sources get the expression tree, while other sequences get the
                    // delegate form.
                    query = query is IQueryable<ItemType>
                        ? (query as IQueryable<ItemType>).Where(predicate)
                        : query.Where(combinedFilter ?? itemFilter);
                }
                return query;
            }
            #endregion
        }

        /// <summary>
        /// Same pipeline again, with HashValue as the primary key and column names from NameFilter.
        /// </summary>
        public class HashSource<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: its HashValue, the root's MediaDescription (_1679200658).
            protected override string[] SortFields { get { return new[] { "MediaDescription" }; } }
            #region Fields

            /// <summary>
            /// Column names used both for appending sorters and for BuildPredicate; null skips the
            /// column loop.
            /// </summary>
            protected string[] NameFilter = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Keeps the caller's array by reference, without copying it.
            /// </summary>
            public HashSource(string[] names)
            {
                NameFilter = names;
            }

            #endregion

            #region Methods

            /// <summary>
            /// The clone carries over the NameFilter reference and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                HashSource<ItemType> _ncontrol = new HashSource<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
                return _ncontrol;
            }

            /// <summary>
            /// Orders by HashValue, then applies the sort column, the NameFilter columns, and the
            /// combined filter in the same order as the other BuildQuery methods.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool ok)
            {
                IEnumerable<ItemType> query;
                IEnumerable<FileNode> cnProperties;
                FileNode[] _ncProperties;
                bool _nIsExcepted;
                AppendResult _nExceptionDescription;
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> itemFilter;
                Func<ItemType, bool> combinedFilter = null;
                ok = true;
                if (QueryContext.SortAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        query = (from d in Source.AsQueryable<ItemType>() orderby (d as FileEntry12).HashValue select d);
                    }
                    else
                    {
                        query = Source.OrderBy<ItemType, string>(d => (d as FileEntry12).HashValue);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        query = (from d in Source.AsQueryable<ItemType>() orderby (d as FileEntry12).HashValue descending select d);
                    }
                    else
                    {
                        query = Source.OrderByDescending<ItemType, string>(d => (d as FileEntry12).HashValue);
                    }
                }
                // Runs before the column loop, so the sort column's ordering is applied ahead of
                // any NameFilter column sorter.
                if (QueryContext.SortColumn != null)
                {
                    QueryContext.SortColumn.Sorter.ApplyTo(ref query, out ok);
                    if (!ok)
                    {
                        return null;
                    }
                }
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    // Only columns present in both QueryContext.Columns and NameFilter take part;
                    // a name with no matching column is silently ignored.
                    cnProperties = from d in QueryContext.Columns where NameFilter.Contains(d.Name) select d;
                    _ncProperties = QueryContext.ExcludedColumns;
                    foreach (var cnProperty in cnProperties)
                    {
                        if (cnProperty.IsHidden)
                        {
                            continue;
                        }
                        else if (cnProperty.Parent != null && cnProperty.Parent.IsHidden)
                        {
                            continue;
                        }
                        _nIsExcepted = false;
                        foreach (var _ncProperty in _ncProperties)
                        {
                            if (_ncProperty.Name == cnProperty.Name)
                            {
                                _nIsExcepted = true;
                                break;
                            }
                        }
                        if (_nIsExcepted)
                        {
                            continue;
                        }
                        // Passes the same direction as the HashValue ordering to each appended
                        // sorter.
                        cnProperty.Sorter.Append(ref query, QueryContext.SortAscending, out _nExceptionDescription, out ok);
                        if (!ok)
                        {
                            return null;
                        }
                    }
                }
                predicate = null;
                // The parameter comes from the base filter when one exists, otherwise from the
                // cached DefaultParameter, so the merged lambda has a single bound parameter.
                ParameterExpression parameter = BaseFilterExpression == null ? (DefaultParameter == null ? DefaultParameter = Expression.Parameter(typeof(ItemType), "d") : DefaultParameter) : BaseFilterExpression.Parameters[0];
                BuildPredicate(entry, NameFilter, parameter, out predicate, out itemFilter, out ok);
                if (!ok)
                {
                    return null;
                }
                if (BaseFilterExpression != null)
                {
                    if (predicate != null)
                    {
                        BinaryExpression binaryExpression = Expression.AndAlso(predicate.Body, BaseFilterExpression.Body);
                        predicate = Expression.Lambda<Func<ItemType, bool>>(binaryExpression, parameter);
                        // Both delegate filters must pass for an item to be kept in memory.
                        combinedFilter = d => itemFilter(d) && BaseFilterFunc(d);
                    }
                    else
                    {
                        predicate = BaseFilterExpression;
                        itemFilter = BaseFilterFunc;
                    }
                }
                if (predicate != null)
                {
                    // The choice between expression and delegate rests on the query's runtime type
                    // after all the sorters have run.
                    query = query is IQueryable<ItemType>
                        ? (query as IQueryable<ItemType>).Where(predicate)
                        : query.Where(combinedFilter ?? itemFilter);
                }
                return query;
            }
            #endregion
        }

        public partial class NumericSortQuery<ItemType> : FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            #region Fields

            /// <summary>
            /// Column names kept for this query and handed unchanged to clones.
            /// </summary>
            protected string[] NameFilter = null;

            #endregion

            #region Constructors

            /// <summary>
            /// Stores the array reference as passed; null is allowed.
            /// </summary>
            public NumericSortQuery(string[] names)
            {
                NameFilter = names;
            }

            #endregion

            #region Methods

            /// <summary>
            /// The clone shares NameFilter and ParameterExpr with this instance.
            /// </summary>
            public override IQueryCopy Clone()
            {
                NumericSortQuery<ItemType> _ncontrol = new NumericSortQuery<ItemType>(NameFilter) { ParameterExpr = ParameterExpr };
                return _ncontrol;
            }

            #endregion
        }
    }
}
