/*
 * Three nested query types build a deferred LINQ pipeline over Source. Each sorts by one FileItem
 * field, ascending when QueryContext._566407612 is true and descending otherwise.
 * QueryContext._909329986 and then selected FileNode entries from QueryContext._976691184 may
 * rewrite the sorted sequence through ref arguments. A filter from _147161953, joined with
 * __1510851633 when that is set, is applied last. Any step that reports failure through ok makes
 * ApplyQuery return null at once. IQueryable data keeps receiving expression trees, and plain
 * sequences get delegates.
 */
using System;
using System.Security;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region " CUSTOMIZE_FILESYSTEMVSHELLDB_280520151 On UI only "

    public partial class FileListView15 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class NameSortQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's MimeType (_1826570197).
            protected override string[] SortFields { get { return new[] { "MimeType" }; } }
            /// <summary>
            /// Returns the rewritten sequence with ok true, or null with ok false as soon as
            /// _909329986, an Append call or _147161953 reports failure; criteria is used only by
            /// _147161953.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery( IFileEntry criteria, out bool ok )
            {
                IEnumerable< ItemType > items ;
                ok = true ;

                // The same _566407612 flag is also handed to every Append call below, so the sort
                // direction and the append step read one setting.
                if ( QueryContext._566407612 )
                {
                    // The cast matters: without it the Enumerable overload would be bound, and the
                    // sort would run in memory instead of being translated by the query provider
                    // together with the later steps.
                    if ( Source is IQueryable< ItemType > )
                    {
                        // Every item must be a FileItem, because the as cast gives null for any
                        // other type. In the in-memory branch, reading the key then throws
                        // NullReferenceException once the sequence is enumerated. In memory,
                        // string keys compare with the current culture, and null names sort first
                        // when ascending.
                        items = ((IQueryable< ItemType >) Source).OrderBy( d => (d as Data.FileSystemVShellDB.FileItem)._1826570197 );
                    }
                    else
                    { items = Source.OrderBy< ItemType, System.String >( d => (d as Data.FileSystemVShellDB.FileItem)._1826570197 ); }
                }
                else
                {
                    if ( Source is IQueryable< ItemType > )
                    {
                        items = ((IQueryable< ItemType >) Source).OrderByDescending( d => (d as Data.FileSystemVShellDB.FileItem)._1826570197 );
                    }
                    else
                    { items = Source.OrderByDescending< ItemType, System.String >( d => (d as Data.FileSystemVShellDB.FileItem)._1826570197 ); }
                }

                // _909329986 may replace items through the ref argument before the name-based
                // appends run, so those appends see its result.
                if ( QueryContext._909329986 != null )
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>( ref items, out ok );
                    if ( !ok )
                    { return null; }
                }

                // Worked example: FilterNames is {"a","b"}, _976691184 holds nodes a, b and c, and
                // __1125584296 already has a node named b. Then only a reaches Append, provided
                // neither a nor its non-null _426120368 has _213761316 set. A null or empty
                // FilterNames skips this whole step.
                if ( FilterNames != null &&
                    FilterNames.Length > 0 )
                {
                    FileNode[] ordered = QueryContext.__1125584296;
                    foreach ( var ftp in
                        from d in QueryContext._976691184
                        where FilterNames.Contains( d.Name )
                        select d )
                    {
                        // A set _213761316 on the node or on its _426120368 skips the node; a null
                        // _426120368 counts as not set.
                        if ( ftp._213761316 ||
                            (ftp._426120368 != null && ftp._426120368._213761316) )
                        { continue; }

                        bool found = false;
                        // Linear scan by Name using string ==, which is ordinal and
                        // case-sensitive, so "A" and "a" do not match.
                        foreach ( var existing in ordered )
                        {
                            if ( existing.Name == ftp.Name )
                            { found = true; break; }
                        }

                        if ( found )
                        { continue; }

                        AppendResult appended;
                        // Append may replace items through ref; the appended out value is not read
                        // here.
                        ftp._377027632.Append<ItemType>( ref items, QueryContext._566407612, out appended, out ok );
                        if ( !ok )
                        { return null; }
                    }
                }

                Expression< Func< ItemType, System.Boolean > > expression = null;
                Func< ItemType, System.Boolean > filter = null;
                Func< ItemType, System.Boolean > combined = null;
                ParameterExpression parameter;

                // Reusing the parameter of __1510851633 is required. Its Body refers to that exact
                // ParameterExpression, and the AndAlso below puts both bodies under one lambda.
                // That lambda fails to compile or translate if the two bodies use different
                // parameter objects.
                if ( __1510851633 != null )
                { parameter = __1510851633.Parameters[0]; }
                else
                {
                    // Without __1510851633, a parameter named d is created once and cached in
                    // _1860837233, so every later call builds over the same object.
                    if ( _1860837233 == null )
                    { _1860837233 = Expression.Parameter( typeof( ItemType ), "d" ); }
                    parameter = _1860837233;
                }

                // _147161953 receives the shared parameter and yields an expression tree for
                // queryable data plus a delegate for in-memory data.
                _147161953( criteria, FilterNames, parameter, out expression, out filter, out ok );
                if ( !ok )
                { return null; }

                // There are three outcomes. If both parts are present, the result is an AndAlso
                // tree plus a delegate that runs filter first and then __1488656347. If only
                // __1510851633 is present, it is used together with __1488656347. If only
                // _147161953's result is present, expression and filter are left as they are.
                if ( __1510851633 != null )
                {
                    if ( expression != null )
                    {
                        expression = Expression.Lambda< Func< ItemType, System.Boolean > >( 
                            Expression.AndAlso( expression.Body, __1510851633.Body ), 
                                parameter 
                        );
                        combined = d => filter( d ) && __1488656347( d );
                    }
                    else
                    {
                        expression = __1510851633;
                        filter = __1488656347;
                    }
                }

                // A null expression means no Where at all. items is tested again instead of
                // reusing the Source check, because _909329986 or Append may have swapped in a
                // plain sequence. combined is non-null only when both filters were joined, so ??
                // prefers it over filter.
                if ( expression != null )
                {
                    if ( items is IQueryable< ItemType > )
                    { items = ((IQueryable< ItemType >) items).Where( expression ); }
                    else
                    { items = items.Where( combined ?? filter ); }
                }

                // The OrderBy and Where added in this method are deferred; they run when the
                // caller enumerates.
                return items;
            }

        }
    }

    #endregion " CUSTOMIZE_FILESYSTEMVSHELLDB_280520151 On UI only "

    #region " CUSTOMIZE_FILESYSTEMVSHELLDB_170320151 On UI only "

    public partial class FileListView15
    {
        /// <summary>
        /// Same pipeline as NameSortQuery, keyed on __1124629653, with the name list kept in its
        /// own Names field.
        /// </summary>
        public class DateSortQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's CreateTime (__1124629653).
            protected override string[] SortFields { get { return new[] { "CreateTime" }; } }
            /// <summary>
            /// Names picks which _976691184 nodes may be appended and is also passed to _147161953;
            /// a null or empty array skips the append step.
            /// </summary>
            protected string[] Names = null;

            /// <summary>
            /// Stores the array reference, not a copy, so later edits to the caller's array are
            /// seen here.
            /// </summary>
            public DateSortQuery( string[] names ) { Names = names; }
            /// <summary>
            /// The copy shares this instance's Names array and takes its ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone(  ) { return new DateSortQuery<ItemType>(Names){ ParameterExpr = ParameterExpr }; }

            public override IEnumerable<ItemType> ApplyQuery( IFileEntry criteria, out bool ok )
            {
                IEnumerable< ItemType > items ;
                ok = true ;

                if ( QueryContext._566407612 )
                {
                    if ( Source is IQueryable< ItemType > )
                    {
                        // In memory, nullable DateTime keys put null before every date when
                        // ascending, so null, earlier, later; descending gives later, earlier,
                        // null.
                        items = ((IQueryable< ItemType >) Source).OrderBy( d => (d as Data.FileSystemVShellDB.FileItem).__1124629653 );
                    }
                    else
                    { items = Source.OrderBy< ItemType, System.Nullable< System.DateTime > >( d => (d as Data.FileSystemVShellDB.FileItem).__1124629653 ); }
                }
                else
                {
                    if ( Source is IQueryable< ItemType > )
                    {
                        items = ((IQueryable< ItemType >) Source).OrderByDescending( d => (d as Data.FileSystemVShellDB.FileItem).__1124629653 );
                    }
                    else
                    { items = Source.OrderByDescending< ItemType, System.Nullable< System.DateTime > >( d => (d as Data.FileSystemVShellDB.FileItem).__1124629653 ); }
                }


                if ( QueryContext._909329986 != null )
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>( ref items, out ok );
                    if ( !ok )
                    { return null; }
                }

                if ( Names != null &&
                    Names.Length > 0 )
                {
                    FileNode[] ordered = QueryContext.__1125584296;
                    foreach ( var ftp in
                        from d in QueryContext._976691184
                        where Names.Contains( d.Name )
                        select d )
                    {
                        if ( ftp._213761316 ||
                            (ftp._426120368 != null && ftp._426120368._213761316) )
                        { continue; }

                        bool found = false;
                        foreach ( var existing in ordered )
                        {
                            if ( existing.Name == ftp.Name )
                            { found = true; break; }
                        }

                        if ( found )
                        { continue; }

                        AppendResult appended;
                        ftp._377027632.Append<ItemType>( ref items, QueryContext._566407612, out appended, out ok );
                        if ( !ok )
                        { return null; }
                    }
                }

                Expression< Func< ItemType, System.Boolean > > expression = null;
                Func< ItemType, System.Boolean > filter = null;
                Func< ItemType, System.Boolean > combined = null;
                ParameterExpression parameter;

                if ( __1510851633 != null )
                { parameter = __1510851633.Parameters[0]; }
                else
                {
                    if ( _1860837233 == null )
                    { _1860837233 = Expression.Parameter( typeof( ItemType ), "d" ); }
                    parameter = _1860837233;
                }

                // Names, the list given to the constructor, is what reaches _147161953 here.
                _147161953( criteria, Names, parameter, out expression, out filter, out ok );
                if ( !ok )
                { return null; }

                if ( __1510851633 != null )
                {
                    if ( expression != null )
                    {
                        expression = Expression.Lambda< Func< ItemType, System.Boolean > >( 
                            Expression.AndAlso( expression.Body, __1510851633.Body ), 
                                parameter 
                        );
                        combined = d => filter( d ) && __1488656347( d );
                    }
                    else
                    {
                        expression = __1510851633;
                        filter = __1488656347;
                    }
                }

                if ( expression != null )
                {
                    if ( items is IQueryable< ItemType > )
                    { items = ((IQueryable< ItemType >) items).Where( expression ); }
                    else
                    { items = items.Where( combined ?? filter ); }
                }

                return items;
            }

        }
    }

    #endregion " CUSTOMIZE_FILESYSTEMVSHELLDB_170320151 On UI only "

    #region " CUSTOMIZE_FILESYSTEMVSHELLDB_180320151 On UI only "

    public partial class FileListView15
    {
        /// <summary>
        /// Same pipeline again, keyed on the nullable bool __1539410377.
        /// </summary>
        public class FlagSortQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsDirectory (__1539410377).
            protected override string[] SortFields { get { return new[] { "IsDirectory" }; } }
            protected string[] Names = null;

            /// <summary>
            /// Keeps the caller's array reference, as in DateSortQuery.
            /// </summary>
            public FlagSortQuery( string[] names ) { Names = names; }
            public override IQueryCopy Clone(  ) { return new FlagSortQuery<ItemType>(Names){ ParameterExpr = ParameterExpr }; }

            public override IEnumerable<ItemType> ApplyQuery( IFileEntry criteria, out bool ok )
            {
                IEnumerable< ItemType > items ;
                ok = true ;

                if ( QueryContext._566407612 )
                {
                    if ( Source is IQueryable< ItemType > )
                    {
                        // In memory, nullable bool keys order null, false, true when ascending.
                        // With _566407612 false they order true, false, null, so items with a true
                        // key lead.
                        items = ((IQueryable< ItemType >) Source).OrderBy( d => (d as Data.FileSystemVShellDB.FileItem).__1539410377 );
                    }
                    else
                    { items = Source.OrderBy< ItemType, System.Nullable< System.Boolean > >( d => (d as Data.FileSystemVShellDB.FileItem).__1539410377 ); }
                }
                else
                {
                    if ( Source is IQueryable< ItemType > )
                    {
                        items = ((IQueryable< ItemType >) Source).OrderByDescending( d => (d as Data.FileSystemVShellDB.FileItem).__1539410377 );
                    }
                    else
                    { items = Source.OrderByDescending< ItemType, System.Nullable< System.Boolean > >( d => (d as Data.FileSystemVShellDB.FileItem).__1539410377 ); }
                }


                if ( QueryContext._909329986 != null )
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>( ref items, out ok );
                    if ( !ok )
                    { return null; }
                }

                if ( Names != null &&
                    Names.Length > 0 )
                {
                    FileNode[] ordered = QueryContext.__1125584296;
                    foreach ( var ftp in
                        from d in QueryContext._976691184
                        where Names.Contains( d.Name )
                        select d )
                    {
                        if ( ftp._213761316 ||
                            (ftp._426120368 != null && ftp._426120368._213761316) )
                        { continue; }

                        bool found = false;
                        foreach ( var existing in ordered )
                        {
                            if ( existing.Name == ftp.Name )
                            { found = true; break; }
                        }

                        if ( found )
                        { continue; }

                        AppendResult appended;
                        ftp._377027632.Append<ItemType>( ref items, QueryContext._566407612, out appended, out ok );
                        if ( !ok )
                        { return null; }
                    }
                }

                Expression< Func< ItemType, System.Boolean > > expression = null;
                Func< ItemType, System.Boolean > filter = null;
                Func< ItemType, System.Boolean > combined = null;
                ParameterExpression parameter;

                if ( __1510851633 != null )
                { parameter = __1510851633.Parameters[0]; }
                else
                {
                    if ( _1860837233 == null )
                    { _1860837233 = Expression.Parameter( typeof( ItemType ), "d" ); }
                    parameter = _1860837233;
                }

                _147161953( criteria, Names, parameter, out expression, out filter, out ok );
                if ( !ok )
                { return null; }

                if ( __1510851633 != null )
                {
                    if ( expression != null )
                    {
                        expression = Expression.Lambda< Func< ItemType, System.Boolean > >( 
                            Expression.AndAlso( expression.Body, __1510851633.Body ), 
                                parameter 
                        );
                        combined = d => filter( d ) && __1488656347( d );
                    }
                    else
                    {
                        expression = __1510851633;
                        filter = __1488656347;
                    }
                }

                if ( expression != null )
                {
                    if ( items is IQueryable< ItemType > )
                    { items = ((IQueryable< ItemType >) items).Where( expression ); }
                    else
                    { items = items.Where( combined ?? filter ); }
                }

                return items;
            }

        }
    }

    #endregion " CUSTOMIZE_FILESYSTEMVSHELLDB_180320151 On UI only "
}
