/*
 * Builds sorted and filtered sequences of file entries for FileListView3 through nested query
 * classes derived from QueryBase. Each Execute first orders the source by one string key read
 * through FileEntry13: an IQueryable source gets an expression tree so its provider can translate
 * it, and any other source gets a lambda. QueryContext.DefaultSort and any named columns not yet
 * in ExistingColumns may then add their own sorting. Next, BuildFilter supplies a filter over a
 * shared parameter, which is merged with the query's own FilterExpr and FilterFunc and applied
 * with Where. Any failing step ends Execute early, returning null with succeeded false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Reflection;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    #region From FilterViewByPropertyName
    public partial class FileListView3
    {
        public partial class FilterOnlyQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region Function
            /// <summary>
            /// Runs sort, then extra column sorts, then filter, in that order; the entry argument
            /// is used only by BuildFilter. The base sort key is __285682996, and FileNames picks
            /// the extra columns and is also passed to BuildFilter.
            /// </summary>
            public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                // Stays null until the final assignment, so every goto to END_SEGMENT returns null
                // together with succeeded set to false.
                IEnumerable<ItemType> result = null;
                // Starts true so a run with no DefaultSort, no appended columns and a successful
                // BuildFilter reports success; each later out call overwrites it.
                succeeded = true;
                {
                    IEnumerable<ItemType> Source = default(IEnumerable<ItemType>);
                    IEnumerable<FileNode> columnsList = default(IEnumerable<FileNode>);
                    FileNode[] existsColumns = default(FileNode[]);
                    Boolean found = default;
                    AppendResult appendResult = default(AppendResult);
                    Expression<Func< ItemType
                    , bool>> whereExpr = default(Expression<Func< ItemType
                    , bool>>);
                    Func< ItemType
                    , bool> whereFunc = default(Func< ItemType
                    , bool>);
                    ParameterExpression paramExpr = default(ParameterExpression);

                    {
                        // QueryContext.Ascending sets the base key's direction and is passed on to
                        // each appended column sorter, so all keys added here share one direction.
                        if (QueryContext.Ascending)
                        {
                            // A provider-backed source needs an expression tree rather than a
                            // delegate, or the ordering could not be translated by that provider.
                            if (this.Source is IQueryable<ItemType>)
                            {
                                #region readonly
                                IQueryable<ItemType> qSource = this.Source.AsQueryable();
                                #endregion
                                // Builds d => (d as FileEntry13).<getter> by hand: TypeAs casts
                                // the parameter, and get___285682996 is found on FileRecord26 with
                                // public, non-public and instance flags and no arguments. The
                                // lambda is typed Func<ItemType, String>, so the getter must
                                // return String.
                                ParameterExpression dExpr = Expression.Parameter(typeof( ItemType
                                ), "d");
                                Source = qSource.OrderBy(Expression.Lambda<Func< ItemType, String>>(Expression.Property(Expression.TypeAs(dExpr, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___285682996", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] {}, null)), new ParameterExpression[] { dExpr }));
                            }
                            else
                            Source = this.Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).__285682996);
                        }
                        else
                        {
                            // Mirror of the ascending branch using OrderByDescending with the same
                            // key and the same IQueryable test.
                            if (this.Source is IQueryable<ItemType>)
                            {
                                #region readonly
                                IQueryable<ItemType> qSource = this.Source.AsQueryable();
                                #endregion
                                ParameterExpression dExpr = Expression.Parameter(typeof( ItemType
                                ), "d");
                                Source = qSource.OrderByDescending(Expression.Lambda<Func< ItemType, String>>(Expression.Property(Expression.TypeAs(dExpr, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___285682996", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] {}, null)), new ParameterExpression[] { dExpr }));
                            }
                            else
                            Source = this.Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).__285682996);
                        }
                        // The default sorter receives the already ordered Source by ref and may
                        // replace it, which is why Source is re-tested for IQueryable before
                        // filtering.
                        if (QueryContext.DefaultSort != null)
                        {
                            QueryContext.DefaultSort.Sorter.ApplySort( ref Source, out succeeded );
                            if( ! succeeded ) goto END_SEGMENT;
                        }
                        // A null or empty FileNames array skips extra column sorting entirely.
                        if (FileNames != null && FileNames.Length > 0)
                        {
                            // Example: FileNames {"Size","Date"}, Columns named Size, Date and
                            // Kind, ExistingColumns containing Date. Kind is not named and Date
                            // already exists, so only Size reaches Sorter.Append.
                            columnsList = QueryContext.Columns.Where(d => FileNames.Contains(d.Name));
                            existsColumns = QueryContext.ExistingColumns;
                            foreach (var column in columnsList)
                            {
                                // Skips a column that is excluded itself or whose direct parent is
                                // excluded; only one parent level is checked.
                                if (column.Excluded || column.Parent != null && column.Parent.Excluded)
                                continue;
                                found = false;
                                // Linear search by name. A column already listed in
                                // ExistingColumns gets no extra sorter.
                                foreach (var dbColumn in existsColumns)
                                {
                                    if (dbColumn.Name == column.Name)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    // Appends this column's sorting in the query's direction.
                                    // Source is passed by ref so the sorter can swap the sequence,
                                    // and a failure abandons the whole query.
                                    column.Sorter.Append( ref Source, QueryContext.Ascending, out appendResult, out succeeded );
                                    if ( ! succeeded ) goto END_SEGMENT; else {}
                                }
                            }
                        }
                    }

                    // Cleared before filtering; localFilter is declared at this scope so the
                    // combining lambda below can capture it.
                    whereExpr = null;
                    Func< ItemType
                , bool> localFilter = null;
                    Func< ItemType
                    , bool> whereExpFunc = null;

                    {
                        // The parameter must be the one FilterExpr already uses, because
                        // BuildFilter's body is later joined with FilterExpr.Body under a single
                        // lambda parameter. With no FilterExpr, DefaultParameter is created once
                        // on first need and then reused.
                        if (FilterExpr != null)
                        paramExpr = FilterExpr.Parameters[0]; else { if( DefaultParameter == null ) DefaultParameter = Expression.Parameter(typeof(ItemType), "d" ); paramExpr = DefaultParameter; };
                        // BuildFilter returns an expression form for IQueryable sources and a
                        // delegate form for in-memory ones. whereExpr may come back null, which
                        // the code below handles.
                        BuildFilter(entry, FileNames, paramExpr, out whereExpr, out localFilter, out succeeded );
                        if( ! succeeded ) goto END_SEGMENT;
                    }

                    // Only runs when the query carries its own filter; otherwise BuildFilter's
                    // output is used alone.
                    if (FilterExpr != null)
                    {

                        if (whereExpr != null)
                        {
                            // AndAlso joins the two bodies. The resulting lambda is valid only
                            // because both bodies reference paramExpr.
                            var lexpr = Expression.AndAlso(whereExpr.Body, FilterExpr.Body);
                            var lambdaExpr = Expression.Lambda<Func< ItemType
                    , bool>>(lexpr, paramExpr);
                            whereExpr = lambdaExpr;

                            // The delegate form mirrors the expression form. localFilter is
                            // checked first, and FilterFunc runs only when it passes.
                            whereExpFunc = d => localFilter(d) && FilterFunc(d);
                            whereFunc = whereExpFunc;
                        }
                        else
                        {
                            // Nothing came from BuildFilter, so the query's own filter is used
                            // alone in both its expression and delegate forms.
                            whereExpr = FilterExpr;
                            localFilter = FilterFunc;
                        }
                    }
                    // With no expression from either side, no Where is applied and Source comes
                    // back sorted only.
                    if (whereExpr != null)
                    {
                        // Re-tested because a sorter may have replaced Source. whereFunc is set
                        // only when two filters were combined; otherwise localFilter holds the
                        // single delegate.
                        if (Source is IQueryable<ItemType>)
                        Source = ((IQueryable<ItemType>)Source).Where(whereExpr); else
                        Source = Source.Where(whereFunc ?? localFilter);
                    }
                    result = Source;
                }
                // Shared exit, reached either normally with the final sequence or by goto with
                // result still null.
                END_SEGMENT:
                return result;
            } //Execute
            #endregion
        }
    }
    #endregion
    #region From FilterViewByPropertyName
    public partial class FileListView3
    {
        /// <summary>
        /// Query whose base sort key is _22386139 read through FileEntry13. Titles names extra
        /// columns to sort by and is handed to BuildFilter.
        /// </summary>
        public class TitleOrderedQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region ComponentParameters
            /// <summary>
            /// Set by the constructor; null or empty means no extra column sorters are appended.
            /// </summary>
            protected String[] Titles = null
            #endregion

            #region ComponentCtor
              ;
            /// <summary>
            /// Keeps the caller's array reference, so later changes to that array are seen by this
            /// query.
            /// </summary>
            public TitleOrderedQuery(String[] titles)
            {
                Titles = titles;
            }
            #endregion
            #region ComponentDupFun
            /// <summary>
            /// The clone shares the same Titles array and copies ParameterExpr; no other member is
            /// set on the new instance here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new TitleOrderedQuery< ItemType>(Titles) { ParameterExpr = this.ParameterExpr,  };
            }
            #endregion
            #region Function
            /// <summary>
            /// Same pipeline as the other Execute methods here: base sort, default sort, extra
            /// column sorts, then filter. Only the _22386139 key and the Titles array differ.
            /// </summary>
            public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                // Null until the end; any early exit returns null with succeeded false.
                IEnumerable<ItemType> result = null;
                succeeded = true;
                {
                    IEnumerable<ItemType> Source = default(IEnumerable<ItemType>);
                    IEnumerable<FileNode> columnsList = default(IEnumerable<FileNode>);
                    FileNode[] existsColumns = default(FileNode[]);
                    Boolean found = default;
                    AppendResult appendResult = default(AppendResult);
                    Expression<Func< ItemType
                    , bool>> whereExpr = default(Expression<Func< ItemType
                    , bool>>);
                    Func< ItemType
                    , bool> whereFunc = default(Func< ItemType
                    , bool>);
                    ParameterExpression paramExpr = default(ParameterExpression);

                    {
                        // One direction flag drives both the base ordering and any column sorters
                        // appended below.
                        if (QueryContext.Ascending)
                        {
                            if (this.Source is IQueryable<ItemType>)
                            {
                                #region readonly
                                IQueryable<ItemType> qSource = this.Source.AsQueryable();
                                #endregion
                                // Expression-tree form of the _22386139 key, so an IQueryable
                                // provider receives an ordering it can translate; get__22386139 is
                                // resolved on FileRecord26 by reflection.
                                ParameterExpression dExpr = Expression.Parameter(typeof( ItemType
                                ), "d");
                                Source = qSource.OrderBy(Expression.Lambda<Func< ItemType, String>>(Expression.Property(Expression.TypeAs(dExpr, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get__22386139", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] {}, null)), new ParameterExpression[] { dExpr }));
                            }
                            else
                            Source = this.Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)._22386139);
                        }
                        else
                        {
                            // Descending counterpart of the branch above, with the same key and
                            // source test.
                            if (this.Source is IQueryable<ItemType>)
                            {
                                #region readonly
                                IQueryable<ItemType> qSource = this.Source.AsQueryable();
                                #endregion
                                ParameterExpression dExpr = Expression.Parameter(typeof( ItemType
                                ), "d");
                                Source = qSource.OrderByDescending(Expression.Lambda<Func< ItemType, String>>(Expression.Property(Expression.TypeAs(dExpr, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get__22386139", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] {}, null)), new ParameterExpression[] { dExpr }));
                            }
                            else
                            Source = this.Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)._22386139);
                        }
                        // Applied after the base ordering, so the default sorter works on and may
                        // replace the ordered sequence.
                        if (QueryContext.DefaultSort != null)
                        {
                            QueryContext.DefaultSort.Sorter.ApplySort( ref Source, out succeeded );
                            if( ! succeeded ) goto END_SEGMENT;
                        }
                        // Without titles, no column-driven sorting is added and filtering follows
                        // directly.
                        if (Titles != null && Titles.Length > 0)
                        {
                            // Only columns whose Name appears in Titles are considered; names with
                            // no matching column are ignored.
                            columnsList = QueryContext.Columns.Where(d => Titles.Contains(d.Name));
                            existsColumns = QueryContext.ExistingColumns;
                            foreach (var column in columnsList)
                            {
                                // A column or its direct parent marked Excluded adds no sorting.
                                if (column.Excluded || column.Parent != null && column.Parent.Excluded)
                                continue;
                                found = false;
                                foreach (var dbColumn in existsColumns)
                                {
                                    if (dbColumn.Name == column.Name)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    // Runs only for columns missing from ExistingColumns; a
                                    // failing append stops the query and returns null.
                                    column.Sorter.Append( ref Source, QueryContext.Ascending, out appendResult, out succeeded );
                                    if ( ! succeeded ) goto END_SEGMENT; else {}
                                }
                            }
                        }
                    }

                    whereExpr = null;
                    Func< ItemType
                , bool> localFilter = null;
                    Func< ItemType
                    , bool> whereExpFunc = null;

                    {
                        // Reuses FilterExpr's parameter so expressions can later be merged;
                        // otherwise DefaultParameter is created once and kept for later calls.
                        if (FilterExpr != null)
                        paramExpr = FilterExpr.Parameters[0]; else { if( DefaultParameter == null ) DefaultParameter = Expression.Parameter(typeof(ItemType), "d" ); paramExpr = DefaultParameter; };
                        // Titles is passed to BuildFilter as well, so the same names drive both
                        // the extra sorting and the filter.
                        BuildFilter(entry, Titles, paramExpr, out whereExpr, out localFilter, out succeeded );
                        if( ! succeeded ) goto END_SEGMENT;
                    }

                    if (FilterExpr != null)
                    {

                        if (whereExpr != null)
                        {
                            // Both bodies share paramExpr, which makes this single-parameter
                            // lambda well formed.
                            var lexpr = Expression.AndAlso(whereExpr.Body, FilterExpr.Body);
                            var lambdaExpr = Expression.Lambda<Func< ItemType
                    , bool>>(lexpr, paramExpr);
                            whereExpr = lambdaExpr;

                            // Delegate equivalent of the combined expression, used when Source is
                            // not IQueryable.
                            whereExpFunc = d => localFilter(d) && FilterFunc(d);
                            whereFunc = whereExpFunc;
                        }
                        else
                        {
                            whereExpr = FilterExpr;
                            localFilter = FilterFunc;
                        }
                    }
                    if (whereExpr != null)
                    {
                        // Expression form for providers, delegate form otherwise; whereFunc is
                        // non-null only after combining, so localFilter is the fallback.
                        if (Source is IQueryable<ItemType>)
                        Source = ((IQueryable<ItemType>)Source).Where(whereExpr); else
                        Source = Source.Where(whereFunc ?? localFilter);
                    }
                    result = Source;
                }
                // Common exit for success and for any failed step.
                END_SEGMENT:
                return result;
            } //Execute
            #endregion
        }
    }
    #endregion
    #region From FilterViewByPropertyName
    public partial class FileListView3
    {
        /// <summary>
        /// Query whose base sort key is __1995697734 read through FileEntry13. Paths names extra
        /// columns to sort by and is handed to BuildFilter.
        /// </summary>
        public class PathOrderedQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region ComponentParameters
            /// <summary>
            /// Set by the constructor; null or empty skips column sorting.
            /// </summary>
            protected String[] Paths = null
            #endregion

            #region ComponentCtor
              ;
            /// <summary>
            /// Stores the array reference as given; the array is not copied.
            /// </summary>
            public PathOrderedQuery(String[] paths)
            {
                Paths = paths;
            }
            #endregion
            #region ComponentDupFun
            /// <summary>
            /// The new instance shares Paths and copies ParameterExpr, nothing else.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new PathOrderedQuery< ItemType>(Paths) { ParameterExpr = this.ParameterExpr,  };
            }
            #endregion
            #region Function
            /// <summary>
            /// Same steps as the Execute methods above, using the __1995697734 key and the Paths
            /// array.
            /// </summary>
            public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                // Returned as null whenever a step fails, since it is assigned only after
                // filtering.
                IEnumerable<ItemType> result = null;
                succeeded = true;
                {
                    IEnumerable<ItemType> Source = default(IEnumerable<ItemType>);
                    IEnumerable<FileNode> columnsList = default(IEnumerable<FileNode>);
                    FileNode[] existsColumns = default(FileNode[]);
                    Boolean found = default;
                    AppendResult appendResult = default(AppendResult);
                    Expression<Func< ItemType
                    , bool>> whereExpr = default(Expression<Func< ItemType
                    , bool>>);
                    Func< ItemType
                    , bool> whereFunc = default(Func< ItemType
                    , bool>);
                    ParameterExpression paramExpr = default(ParameterExpression);

                    {
                        // The chosen direction is reused for every appended column sorter below.
                        if (QueryContext.Ascending)
                        {
                            if (this.Source is IQueryable<ItemType>)
                            {
                                #region readonly
                                IQueryable<ItemType> qSource = this.Source.AsQueryable();
                                #endregion
                                // Hand-built key selector: the parameter is cast with TypeAs to
                                // FileEntry13 and read through get___1995697734, resolved on
                                // FileRecord26 with public and non-public instance binding.
                                ParameterExpression dExpr = Expression.Parameter(typeof( ItemType
                                ), "d");
                                Source = qSource.OrderBy(Expression.Lambda<Func< ItemType, String>>(Expression.Property(Expression.TypeAs(dExpr, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___1995697734", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] {}, null)), new ParameterExpression[] { dExpr }));
                            }
                            else
                            Source = this.Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).__1995697734);
                        }
                        else
                        {
                            // Descending variant of the same key.
                            if (this.Source is IQueryable<ItemType>)
                            {
                                #region readonly
                                IQueryable<ItemType> qSource = this.Source.AsQueryable();
                                #endregion
                                ParameterExpression dExpr = Expression.Parameter(typeof( ItemType
                                ), "d");
                                Source = qSource.OrderByDescending(Expression.Lambda<Func< ItemType, String>>(Expression.Property(Expression.TypeAs(dExpr, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26).GetMethod("get___1995697734", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] {}, null)), new ParameterExpression[] { dExpr }));
                            }
                            else
                            Source = this.Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13).__1995697734);
                        }
                        // Any failure from the default sorter abandons the query before filtering.
                        if (QueryContext.DefaultSort != null)
                        {
                            QueryContext.DefaultSort.Sorter.ApplySort( ref Source, out succeeded );
                            if( ! succeeded ) goto END_SEGMENT;
                        }
                        // Column sorting happens only when Paths holds at least one name.
                        if (Paths != null && Paths.Length > 0)
                        {
                            columnsList = QueryContext.Columns.Where(d => Paths.Contains(d.Name));
                            existsColumns = QueryContext.ExistingColumns;
                            foreach (var column in columnsList)
                            {
                                // Excluded columns, and those with an excluded direct parent, are
                                // passed over.
                                if (column.Excluded || column.Parent != null && column.Parent.Excluded)
                                continue;
                                found = false;
                                // A name already present among ExistingColumns suppresses the
                                // extra sorter for that column.
                                foreach (var dbColumn in existsColumns)
                                {
                                    if (dbColumn.Name == column.Name)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    // The sorter may replace Source through the ref argument;
                                    // failure jumps to the exit.
                                    column.Sorter.Append( ref Source, QueryContext.Ascending, out appendResult, out succeeded );
                                    if ( ! succeeded ) goto END_SEGMENT; else {}
                                }
                            }
                        }
                    }

                    whereExpr = null;
                    Func< ItemType
                , bool> localFilter = null;
                    Func< ItemType
                    , bool> whereExpFunc = null;

                    {
                        // FilterExpr's own parameter takes precedence so that the merged lambda
                        // uses one parameter throughout.
                        if (FilterExpr != null)
                        paramExpr = FilterExpr.Parameters[0]; else { if( DefaultParameter == null ) DefaultParameter = Expression.Parameter(typeof(ItemType), "d" ); paramExpr = DefaultParameter; };
                        // Paths feeds the filter too; a failed build ends Execute with a null
                        // result.
                        BuildFilter(entry, Paths, paramExpr, out whereExpr, out localFilter, out succeeded );
                        if( ! succeeded ) goto END_SEGMENT;
                    }

                    if (FilterExpr != null)
                    {

                        if (whereExpr != null)
                        {
                            // Joins BuildFilter's body and FilterExpr's body with a short-circuit
                            // AND.
                            var lexpr = Expression.AndAlso(whereExpr.Body, FilterExpr.Body);
                            var lambdaExpr = Expression.Lambda<Func< ItemType
                    , bool>>(lexpr, paramExpr);
                            whereExpr = lambdaExpr;

                            // In-memory version of the same AND, checking localFilter before
                            // FilterFunc.
                            whereExpFunc = d => localFilter(d) && FilterFunc(d);
                            whereFunc = whereExpFunc;
                        }
                        else
                        {
                            // With no expression from BuildFilter, the query's own filter pair is
                            // used as is.
                            whereExpr = FilterExpr;
                            localFilter = FilterFunc;
                        }
                    }
                    if (whereExpr != null)
                    {
                        // Source may no longer be IQueryable after the sorters ran, so the type is
                        // checked here rather than reused from earlier.
                        if (Source is IQueryable<ItemType>)
                        Source = ((IQueryable<ItemType>)Source).Where(whereExpr); else
                        Source = Source.Where(whereFunc ?? localFilter);
                    }
                    result = Source;
                }
                // Single return point; result is non-null only when every step succeeded.
                END_SEGMENT:
                return result;
            } //Execute
            #endregion
        }
    }
    #endregion

    #region From FilterViewByPropertyName
    public partial class FileListView3
    {
        public partial class NameSortQuery<ItemType> : FileListView3.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            #region ComponentParameters
            /// <summary>
            /// Paths for this query, set by the constructor and shared with clones.
            /// </summary>
            protected String[] Paths = null
            #endregion

            #region ComponentCtor
              ;
            /// <summary>
            /// Keeps the given array reference without copying it.
            /// </summary>
            public NameSortQuery(String[] paths)
            {
                Paths = paths;
            }
            #endregion
            #region ComponentDupFun
            /// <summary>
            /// The clone receives the same Paths array and ParameterExpr and nothing else.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NameSortQuery< ItemType>(Paths) { ParameterExpr = this.ParameterExpr,  };
            }
            #endregion
        }
    }
    #endregion
}
