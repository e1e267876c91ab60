/*
 * Builds ordered, filtered sequences of file entries for the list view. Each key query orders its
 * Source by one key of FileEntry15 (PrimaryKey, SecondaryKey or TertiaryKey) and lets the current
 * sort column continue that order. It then appends sorters for named filter columns that are not
 * yet applied, and filters by a name predicate joined with the instance's FilterExpression.
 * IQueryable sources are composed with Queryable operators as expression trees, and other sources
 * go through Enumerable with delegates. Every step reads the shared QueryContext, and a failed
 * step sets succeeded to false and makes Apply return null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Data.Linq;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using Expression = System.Linq.Expressions.Expression;

    public partial class FileListView12 : DependencyObject, IPagedDocument
    {
		public partial class FolderListQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
		{
            // Its own order, first in a page's continuation: its PrimaryKey, the root's CameraModel (__1907284182).
            protected override string[] SortFields { get { return new[] { "CameraModel" }; } }

            /// <summary>
            /// Runs four stages in a fixed order: key order, sort-column continuation, appended
            /// filter-column sorts, then the Where clause. The order step must come first, because
            /// the later sort calls receive the already ordered sequence by ref and build on it.
            /// The result is deferred, so nothing runs until the caller enumerates it.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded)
			{                
				IEnumerable<ItemType> result;
                IEnumerable<FileNode> FKs;     
                FileNode[] AFKs;
				Expression<Func<ItemType, bool>> predicate;
                Func<ItemType, bool> extraPredicate;
                Func<ItemType, bool> compiledPredicate;
                ParameterExpression p;

                Func<ItemType, bool> combinedPredicate = null;
                // Starts as true so that a call with no sort column, no filter names and no filter
                // returns the ordered Source as a success.
                succeeded = true;                
				#region 排序字段
                if (QueryContext.IsAscending)
                {
                    // The as-cast picks the operator family: Queryable keeps the key selector as
                    // an expression that the LINQ provider translates, while Enumerable runs it in
                    // memory. On the in-memory path every item must be a FileEntry15, or the cast
                    // yields null and reading PrimaryKey throws.
                    if (null != ((Object)Source as IQueryable<ItemType>))
                        result = Queryable.OrderBy(Source.AsQueryable<ItemType>(), (ItemType y) => ((Object)y as FileEntry15).PrimaryKey);
                    else
                        result = Enumerable.OrderBy(Source, (ItemType d) => ((Object)d as FileEntry15).PrimaryKey);
                }
                else
                {
                    if (null != ((Object)Source as IQueryable<ItemType>))
                        result = Queryable.OrderByDescending(Source.AsQueryable<ItemType>(), (ItemType y) => ((Object)y as FileEntry15).PrimaryKey);
                    else
                        result = Enumerable.OrderByDescending(Source, (ItemType d) => ((Object)d as FileEntry15).PrimaryKey);
                }
				#endregion
                // With no current sort column, the key order stands alone and the continuation
                // step is skipped.
                if (null != QueryContext.CurrentSortColumn)
                {
                    // The sequence is passed by ref, so the sorter may replace it; a false
                    // succeeded ends Apply at once with null, and no filter is built.
                    QueryContext.CurrentSortColumn.Sorter.ContinueSort<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }				
                #region 关联字段排序
                System.Boolean flag;
                AppendResult appendResult;
                // Null or empty filter names skip all appended sorting, and the code goes straight
                // to the predicate step.
                if (null != FilterNames
                    && FilterNames.Length > 0)
                {
                    // This is a deferred query over AllColumns, so the loop below visits columns
                    // in AllColumns order, not FilterNames order. Duplicate names in FilterNames
                    // still match each column only once.
                    FKs = from d in QueryContext.AllColumns
                          where FilterNames.Contains(d.Name)
                          select d;
                    // Columns already applied in the context are collected here so that their
                    // sorters are not appended a second time.
                    AFKs = QueryContext.AppliedColumns;
                    foreach (var FK in FKs)
                    {
                        // && binds tighter than ||, so a column is skipped when it is ignored
                        // itself or has a non-null Parent that is ignored.
                        if (FK.IsIgnored
                            || null != FK.Parent
                            && FK.Parent.IsIgnored)
                            continue;

                        flag = false;
                        // Linear name match. For example, with FilterNames {"A","B"} and
                        // AppliedColumns containing "B", only A's sorter is appended, provided
                        // neither column is ignored.
                        foreach (var AFK in AFKs)
                        {
                            if (AFK.Name == FK.Name)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            // The direction follows QueryContext.IsAscending, so appended sorts
                            // agree with the key order; appendResult is received but not read
                            // here.
                            FK.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                #endregion

                #region 构建 Contains 子句

                predicate = null;
                extraPredicate = null;
                compiledPredicate = null;
                // The name predicate must use the same ParameterExpression as FilterExpression, so
                // that their bodies can later be joined under one lambda. A body that referred to
                // a different parameter would be out of scope when the lambda is built.
                if (null != this.FilterExpression)
                    p = this.FilterExpression.Parameters[0];
                else
                {
                    // Created lazily and cached on the instance, so repeated Apply calls without a
                    // filter reuse one parameter named "d".
                    if (null == this.DefaultParameter)
                        this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    p = this.DefaultParameter;
                }
                // Yields both an expression form for query providers and a delegate form for
                // in-memory filtering, built over parameter p; failure aborts with null.
                BuildNamePredicate(entry, FilterNames
                    ,p
                    , out predicate, out extraPredicate
                    , out succeeded);
                if (!succeeded)
                    return null;

                // Without a FilterExpression, only the name predicate, if any, is applied below.
                if (null != this.FilterExpression)
                {
                    if (null != predicate)
                    {                        
                        // Joins the two bodies with a short-circuit AND. This is valid only
                        // because both were built over p, which the new lambda declares again.
                        var exp = Expression.AndAlso(predicate.Body, this.FilterExpression.Body);
                        predicate = Expression.Lambda<System.Func<ItemType, bool>>(exp, p);
                        // The delegate mirrors the expression for the in-memory path. It captures
                        // extraPredicate and FilterFunc and calls both per item as the result is
                        // enumerated.
                        if (null == combinedPredicate)
                            combinedPredicate = d => extraPredicate(d) && this.FilterFunc(d);
                        compiledPredicate = combinedPredicate;
                    }
                    else
                    {
                        // No name predicate was produced, so the filter alone is used: its
                        // expression for providers and FilterFunc for in-memory sequences.
                        predicate = this.FilterExpression;
                        extraPredicate = this.FilterFunc;
                    }
                }                 
                
                // When neither a name predicate nor a filter exists, the sorted sequence is
                // returned unfiltered.
                if (null != predicate)
                {
                    // Checked again instead of reusing the Source test, because ContinueSort or
                    // Append may have replaced result with a sequence of the other kind.
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where<ItemType>(result.AsQueryable<ItemType>(), predicate);
                    else
                        result = Enumerable.Where<ItemType>(result, compiledPredicate ?? extraPredicate);
                }
                #endregion


                // Returns the composed, still unexecuted query; on the queryable path, ordering
                // and filtering reach the provider as one expression.
                return result;				
			}

        }


		/// <summary>
		/// Same pipeline as FolderListQuery, but the leading order is by SecondaryKey; the filter
		/// names are held in this class.
		/// </summary>
		public class SecondaryKeyQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
		{
            // Its own order, first in a page's continuation: its SecondaryKey, the root's CameraManufacturer (__1572714342).
            protected override string[] SortFields { get { return new[] { "CameraManufacturer" }; } }

            /// <summary>
            /// Names of columns whose sorters get appended and which BuildNamePredicate receives;
            /// null or empty disables the appended sorts.
            /// </summary>
            protected string[] FilterNames = null;


            /// <summary>
            /// Stores the array reference as given; later changes to that array by the caller are
            /// seen by this query.
            /// </summary>
            public SecondaryKeyQuery(String[] filterNames)
            {
                this.FilterNames = filterNames;
            }
			/// <summary>
			/// 克隆当前实例,不包括数据内容
			/// </summary>
			/// <returns></returns>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
                // The clone shares the FilterNames array and carries over ParameterExpr;
                // DefaultParameter is not set, so the clone creates its own on its first Apply
                // without a filter.
                return new SecondaryKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}


            /// <summary>
            /// Source is ordered by SecondaryKey, then refined by the sort column and the appended
            /// sorters, then filtered; any step that fails returns null with succeeded false.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded)
			{                
				IEnumerable<ItemType> result;
                IEnumerable<FileNode> FKs;     
                FileNode[] AFKs;
				Expression<Func<ItemType, bool>> predicate;
                Func<ItemType, bool> extraPredicate;
                Func<ItemType, bool> compiledPredicate;
                ParameterExpression p;

                Func<ItemType, bool> combinedPredicate = null;
                succeeded = true;                
				#region 排序字段
                if (QueryContext.IsAscending)
                {
                    // Items on the in-memory path must be FileEntry15 for SecondaryKey to be read;
                    // the queryable path leaves the cast to the provider.
                    if (null != ((Object)Source as IQueryable<ItemType>))
                        result = Queryable.OrderBy(Source.AsQueryable<ItemType>(), (ItemType y) => ((Object)y as FileEntry15).SecondaryKey);
                    else
                        result = Enumerable.OrderBy(Source, (ItemType d) => ((Object)d as FileEntry15).SecondaryKey);
                }
                else
                {
                    if (null != ((Object)Source as IQueryable<ItemType>))
                        result = Queryable.OrderByDescending(Source.AsQueryable<ItemType>(), (ItemType y) => ((Object)y as FileEntry15).SecondaryKey);
                    else
                        result = Enumerable.OrderByDescending(Source, (ItemType d) => ((Object)d as FileEntry15).SecondaryKey);
                }
				#endregion
                if (null != QueryContext.CurrentSortColumn)
                {
                    // A failed continuation stops the query before any sorters are appended or
                    // filters are built.
                    QueryContext.CurrentSortColumn.Sorter.ContinueSort<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }				
                #region 关联字段排序
                System.Boolean flag;
                AppendResult appendResult;
                if (null != FilterNames
                    && FilterNames.Length > 0)
                {
                    // As in the primary query, the columns come in AllColumns order and must match
                    // a filter name exactly.
                    FKs = from d in QueryContext.AllColumns
                          where FilterNames.Contains(d.Name)
                          select d;
                    AFKs = QueryContext.AppliedColumns;
                    foreach (var FK in FKs)
                    {
                        if (FK.IsIgnored
                            || null != FK.Parent
                            && FK.Parent.IsIgnored)
                            continue;

                        flag = false;
                        foreach (var AFK in AFKs)
                        {
                            if (AFK.Name == FK.Name)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            // Appended only for columns that no applied column matches by name, in
                            // the shared ascending or descending direction.
                            FK.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                #endregion

                #region 构建 Contains 子句

                predicate = null;
                extraPredicate = null;
                compiledPredicate = null;
                // Parameter choice ties the name predicate to the filter's own parameter, so the
                // AndAlso below forms a valid single lambda.
                if (null != this.FilterExpression)
                    p = this.FilterExpression.Parameters[0];
                else
                {
                    if (null == this.DefaultParameter)
                        this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    p = this.DefaultParameter;
                }
                BuildNamePredicate(entry, FilterNames
                    ,p
                    , out predicate, out extraPredicate
                    , out succeeded);
                if (!succeeded)
                    return null;

                if (null != this.FilterExpression)
                {
                    if (null != predicate)
                    {                        
                        // Combined expression for providers; the matching delegate below serves
                        // the in-memory path.
                        var exp = Expression.AndAlso(predicate.Body, this.FilterExpression.Body);
                        predicate = Expression.Lambda<System.Func<ItemType, bool>>(exp, p);
                        if (null == combinedPredicate)
                            combinedPredicate = d => extraPredicate(d) && this.FilterFunc(d);
                        compiledPredicate = combinedPredicate;
                    }
                    else
                    {
                        predicate = this.FilterExpression;
                        extraPredicate = this.FilterFunc;
                    }
                }                 
                
                if (null != predicate)
                {
                    // The sequence type after sorting decides between expression and delegate
                    // filtering.
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where<ItemType>(result.AsQueryable<ItemType>(), predicate);
                    else
                        result = Enumerable.Where<ItemType>(result, compiledPredicate ?? extraPredicate);
                }
                #endregion


                return result;				
			}

        }


		/// <summary>
		/// Same pipeline again, with TertiaryKey as the leading order.
		/// </summary>
		public class TertiaryKeyQuery<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
		{
            // Its own order, first in a page's continuation: its TertiaryKey, the root's GPSAltitude (_1335598681).
            protected override string[] SortFields { get { return new[] { "GPSAltitude" }; } }

            /// <summary>
            /// Column names for appended sorts and the name predicate; null or empty leaves only
            /// key ordering and FilterExpression.
            /// </summary>
            protected string[] FilterNames = null;


            /// <summary>
            /// Keeps the caller's array without copying it.
            /// </summary>
            public TertiaryKeyQuery(String[] filterNames)
            {
                this.FilterNames = filterNames;
            }
			/// <summary>
			/// 克隆当前实例,不包括数据内容
			/// </summary>
			/// <returns></returns>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
                // Clones share the FilterNames array and ParameterExpr, and each builds its own
                // DefaultParameter when first needed.
                return new TertiaryKeyQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}


            /// <summary>
            /// Orders by TertiaryKey, continues with the current sort column, appends unapplied
            /// filter-column sorts, then applies the joined predicate; failure returns null.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry entry, out bool succeeded)
			{                
				IEnumerable<ItemType> result;
                IEnumerable<FileNode> FKs;     
                FileNode[] AFKs;
				Expression<Func<ItemType, bool>> predicate;
                Func<ItemType, bool> extraPredicate;
                Func<ItemType, bool> compiledPredicate;
                ParameterExpression p;

                Func<ItemType, bool> combinedPredicate = null;
                succeeded = true;                
				#region 排序字段
                if (QueryContext.IsAscending)
                {
                    // On the in-memory path, items that are not FileEntry15 make the key selector
                    // throw when the sequence is sorted.
                    if (null != ((Object)Source as IQueryable<ItemType>))
                        result = Queryable.OrderBy(Source.AsQueryable<ItemType>(), (ItemType y) => ((Object)y as FileEntry15).TertiaryKey);
                    else
                        result = Enumerable.OrderBy(Source, (ItemType d) => ((Object)d as FileEntry15).TertiaryKey);
                }
                else
                {
                    if (null != ((Object)Source as IQueryable<ItemType>))
                        result = Queryable.OrderByDescending(Source.AsQueryable<ItemType>(), (ItemType y) => ((Object)y as FileEntry15).TertiaryKey);
                    else
                        result = Enumerable.OrderByDescending(Source, (ItemType d) => ((Object)d as FileEntry15).TertiaryKey);
                }
				#endregion
                if (null != QueryContext.CurrentSortColumn)
                {
                    // Passed by ref because the sorter may wrap or replace the ordered sequence.
                    QueryContext.CurrentSortColumn.Sorter.ContinueSort<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                        return null;
                }				
                #region 关联字段排序
                System.Boolean flag;
                AppendResult appendResult;
                if (null != FilterNames
                    && FilterNames.Length > 0)
                {
                    FKs = from d in QueryContext.AllColumns
                          where FilterNames.Contains(d.Name)
                          select d;
                    AFKs = QueryContext.AppliedColumns;
                    foreach (var FK in FKs)
                    {
                        // Ignored columns, and columns whose parent is ignored, add no sort.
                        if (FK.IsIgnored
                            || null != FK.Parent
                            && FK.Parent.IsIgnored)
                            continue;

                        flag = false;
                        foreach (var AFK in AFKs)
                        {
                            if (AFK.Name == FK.Name)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            // A false succeeded from any appended sorter abandons the query, even
                            // if earlier sorters were already appended.
                            FK.Sorter.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }
                #endregion

                #region 构建 Contains 子句

                predicate = null;
                extraPredicate = null;
                compiledPredicate = null;
                if (null != this.FilterExpression)
                    p = this.FilterExpression.Parameters[0];
                else
                {
                    // Lazily created once per instance when no filter expression supplies a
                    // parameter.
                    if (null == this.DefaultParameter)
                        this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    p = this.DefaultParameter;
                }
                BuildNamePredicate(entry, FilterNames
                    ,p
                    , out predicate, out extraPredicate
                    , out succeeded);
                if (!succeeded)
                    return null;

                if (null != this.FilterExpression)
                {
                    if (null != predicate)
                    {                        
                        // Both bodies share p, so the AndAlso result can be wrapped in a lambda
                        // over p without rebinding.
                        var exp = Expression.AndAlso(predicate.Body, this.FilterExpression.Body);
                        predicate = Expression.Lambda<System.Func<ItemType, bool>>(exp, p);
                        if (null == combinedPredicate)
                            combinedPredicate = d => extraPredicate(d) && this.FilterFunc(d);
                        compiledPredicate = combinedPredicate;
                    }
                    else
                    {
                        predicate = this.FilterExpression;
                        // With only the filter present, FilterFunc filters in-memory sequences,
                        // and the Where below receives it through the ?? fallback.
                        extraPredicate = this.FilterFunc;
                    }
                }                 
                
                if (null != predicate)
                {
                    // The provider receives predicate as an expression; otherwise the combined
                    // delegate is preferred and extraPredicate is the fallback.
                    if (result is IQueryable<ItemType>)
                        result = Queryable.Where<ItemType>(result.AsQueryable<ItemType>(), predicate);
                    else
                        result = Enumerable.Where<ItemType>(result, compiledPredicate ?? extraPredicate);
                }
                #endregion


                return result;				
			}

        }


		public partial class NameSortedFilter<ItemType> : FileQueryBase<ItemType>
            where ItemType : IFileEntry
		{

            /// <summary>
            /// Names of columns for this filter to use; this class stores the names and clones
            /// itself, with no ordering logic of its own.
            /// </summary>
            protected string[] FilterNames = null;


            /// <summary>
            /// Stores the given array as is; a null array is kept as null.
            /// </summary>
            public NameSortedFilter(String[] filterNames)
            {
                this.FilterNames = filterNames;
            }
			/// <summary>
			/// 克隆当前实例,不包括数据内容
			/// </summary>
			/// <returns></returns>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
			{
                // The clone shares the same FilterNames array and ParameterExpr as this instance.
                return new NameSortedFilter<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}

		}

	}
}
