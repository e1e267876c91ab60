/*
 * Builds sorted and filtered views of file entries for the list. Each nested query first orders
 * Source by one FileRecord13 value: flag, date or size, in the direction QueryContext.IsAscending
 * gives. The primary sort node then extends that order, and sorters are appended for requested
 * columns that are not yet sorted. Last, the filter from BuildFilter is applied, ANDed with
 * ExtraFilterExpr or ExtraFilterFunc when set. Work stays on IQueryable when Source is one, so a
 * provider can translate it; otherwise LINQ to Objects runs with delegates. Any step that reports
 * failure through ok ends the build with a null result.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView8 : DependencyObject, IPagedDocument
	{
		public partial class FlagSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType:IFileEntry
		{
			/// <summary>
			/// Returns the ordered, filtered sequence. When the primary sort chain, an appended
			/// sorter or BuildFilter fails, ok is false and the result is null, so callers must
			/// check ok before using the result.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean ok)
            {
                ok = true;
                IEnumerable<ItemType> src;
                // The base order is by FlagValue. In the IQueryable branch the lambda becomes an
                // expression tree, so the ordering stays with the query provider instead of being
                // done in memory.
                if (QueryContext.IsAscending)//Ascending
                    if (Source is IQueryable<ItemType>)
                        src = (Source as IQueryable<ItemType>).OrderBy((ItemType d)=>(d as FileRecord13).FlagValue);
                    else
                        src = Source.OrderBy((ItemType d) => (d as FileRecord13).FlagValue);
                else
                    if (Source is IQueryable<ItemType>)
                        src = (Source as IQueryable<ItemType>).OrderByDescending((ItemType d) => (d as FileRecord13).FlagValue);
                    else
                        src = Source.OrderByDescending((ItemType d) => (d as FileRecord13).FlagValue);
                if (QueryContext.PrimarySortNode != null)
                {
                    // src is passed by reference so the primary sorter can replace it with a
                    // sequence that carries its own chained ordering on top of the FlagValue
                    // order.
                    QueryContext.PrimarySortNode.Sorter.ApplyChain<ItemType>(ref src, out ok);
                    if (!ok) return null;
                }
                // Extra sort keys come only from columns named in FileNames; a null or empty array
                // skips this step.
                if (FileNames != null && FileNames.Length>0)
                {
                    var names = QueryContext.AllColumns.Where((FileNode d) => FileNames.Contains(d.Name));
                    var keys = QueryContext.SortedColumns;
                    foreach (var n in names)
                    {
                        // A column marked ignored, or one whose parent is ignored, never adds a
                        // sort key.
                        if (n.IsIgnored || n.Parent != null && n.Parent.IsIgnored) continue;
                        // r records whether the column already appears in SortedColumns by exact
                        // name. For example, with FileNames {"Name","Size"} and "Size" already
                        // sorted, only the "Name" sorter is appended, so no column is ordered
                        // twice.
                        bool r = false;
                        foreach (var k in keys)
                        {
                            if (k.Name == n.Name)
                            {
                                r = true;
                                break;
                            }
                        }
                        if (!r)
                        {
                            AppendResult result;
                            // Append uses the same direction as the base ordering; the
                            // AppendResult it gives back is not read here.
                            n.Sorter.Append<ItemType>(ref src, QueryContext.IsAscending, out result, out ok);
                            if (!ok) return null;
                        }
                    }
                }

                // filter is the expression form used for IQueryable sources and filDel the
                // delegate form for in-memory ones. combined is the delegate used when both
                // BuildFilter's test and the extra filter apply.
                Expression<Func<ItemType, Boolean>> filter = null;
                Func<ItemType, Boolean> filDel = null;
                Func<ItemType, Boolean> combined = null;
                // The parameter comes from ExtraFilterExpr when present, so BuildFilter's body and
                // the extra body refer to the same ParameterExpression. Otherwise one "d"
                // parameter is created once and cached in FilterParameter for later builds.
                var par = ExtraFilterExpr != null ? ExtraFilterExpr.Parameters[0] : FilterParameter != null ? FilterParameter : FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                BuildFilter(entry, FileNames, par, out filter, out filDel, out ok);
                // A failing BuildFilter aborts the build after sorting has been set up, returning
                // null with ok false.
                if (!ok)return null;
                if (ExtraFilterExpr != null)
                {
                    if (filter != null)
                    {
                        // AndAlso merges both bodies into one lambda over par. This works only
                        // because both bodies were built against that same parameter; otherwise
                        // the lambda would reference an unbound parameter.
                        var body = Expression.AndAlso(filter.Body, ExtraFilterExpr.Body);
                        filter = Expression.Lambda<Func<ItemType, Boolean>>(body, par);
                        // The delegate form mirrors the expression: BuildFilter's test runs first,
                        // and ExtraFilterFunc runs only when that test passes.
                        combined = (ItemType d) => filDel(d) && ExtraFilterFunc(d);
                    }
                    else
                    {
                        // With no filter from BuildFilter, the extra filter is used alone in both
                        // its expression and delegate forms.
                        filter = ExtraFilterExpr;
                        filDel = ExtraFilterFunc;
                    }
                }
                // When there is no filter at all, the ordered sequence is returned unchanged. For
                // in-memory sources, Where keeps the order set above.
                if (filter != null)
                    if (src is IQueryable<ItemType>)
                        src = (src as IQueryable<ItemType>).Where(filter);
                    else
                        src = src.Where(combined != null ? combined : filDel);
                // The OrderBy and Where operators applied here are deferred, so they run when the
                // caller enumerates the result.
                return src;
            }
		}
		 /// <summary>
		 /// Follows the same pipeline as FlagSortedQuery, but the base order is by DateValue.
		 /// </summary>
		 public class DateSortedQuery<ItemType> : FileQueryBase<ItemType> where ItemType:IFileEntry
		{
			/// <summary>
			/// Holds the column names that pick extra sort keys and that are passed to BuildFilter;
			/// null is allowed and skips the extra sort keys.
			/// </summary>
			protected String[] FileNames = null;
			public DateSortedQuery(String[] fileNames)
			{
				FileNames = fileNames;
			}
			/// <summary>
			/// The copy shares the same FileNames array and carries over ParameterExpr; only those
			/// two are set here.
			/// </summary>
			public override IQueryCopy CloneQuery()
			{
				var tmp = new DateSortedQuery<ItemType>(FileNames);
				tmp.ParameterExpr = ParameterExpr;
				return tmp;
			}
			/// <summary>
			/// Steps match FlagSortedQuery.BuildQuery: base order, primary chain, appended column
			/// sorters, then the combined filter. Any failure returns null with ok false.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean ok)
            {
                ok = true;
                IEnumerable<ItemType> src;
                // The base key is DateValue, kept as an expression tree when Source is IQueryable.
                if (QueryContext.IsAscending)//Ascending
                    if (Source is IQueryable<ItemType>)
                        src = (Source as IQueryable<ItemType>).OrderBy((ItemType d)=>(d as FileRecord13).DateValue);
                    else
                        src = Source.OrderBy((ItemType d) => (d as FileRecord13).DateValue);
                else
                    if (Source is IQueryable<ItemType>)
                        src = (Source as IQueryable<ItemType>).OrderByDescending((ItemType d) => (d as FileRecord13).DateValue);
                    else
                        src = Source.OrderByDescending((ItemType d) => (d as FileRecord13).DateValue);
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyChain<ItemType>(ref src, out ok);
                    if (!ok) return null;
                }
                if (FileNames != null && FileNames.Length>0)
                {
                    var names = QueryContext.AllColumns.Where((FileNode d) => FileNames.Contains(d.Name));
                    var keys = QueryContext.SortedColumns;
                    foreach (var n in names)
                    {
                        // Ignored columns, or children of an ignored parent, are skipped before
                        // the duplicate-name check.
                        if (n.IsIgnored || n.Parent != null && n.Parent.IsIgnored) continue;
                        bool r = false;
                        foreach (var k in keys)
                        {
                            if (k.Name == n.Name)
                            {
                                r = true;
                                break;
                            }
                        }
                        if (!r)
                        {
                            AppendResult result;
                            n.Sorter.Append<ItemType>(ref src, QueryContext.IsAscending, out result, out ok);
                            if (!ok) return null;
                        }
                    }
                }

                Expression<Func<ItemType, Boolean>> filter = null;
                Func<ItemType, Boolean> filDel = null;
                Func<ItemType, Boolean> combined = null;
                // The same parameter sharing as in FlagSortedQuery keeps the merged filter lambda
                // bound to one parameter.
                var par = ExtraFilterExpr != null ? ExtraFilterExpr.Parameters[0] : FilterParameter != null ? FilterParameter : FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                BuildFilter(entry, FileNames, par, out filter, out filDel, out ok);
                if (!ok)return null;
                if (ExtraFilterExpr != null)
                {
                    if (filter != null)
                    {
                        var body = Expression.AndAlso(filter.Body, ExtraFilterExpr.Body);
                        filter = Expression.Lambda<Func<ItemType, Boolean>>(body, par);
                        combined = (ItemType d) => filDel(d) && ExtraFilterFunc(d);
                    }
                    else
                    {
                        filter = ExtraFilterExpr;
                        filDel = ExtraFilterFunc;
                    }
                }
                if (filter != null)
                    if (src is IQueryable<ItemType>)
                        src = (src as IQueryable<ItemType>).Where(filter);
                    else
                        src = src.Where(combined != null ? combined : filDel);
                return src;
            }
		}
		 /// <summary>
		 /// Orders by SizeValue before the shared primary-chain, column-sorter and filter steps.
		 /// </summary>
		 public class FileIdFolderQuery<ItemType> : FileQueryBase<ItemType> where ItemType:IFileEntry
		{
			protected String[] FileNames = null;
			public FileIdFolderQuery(String[] fileNames)
			{
				FileNames = fileNames;
			}
			public override IQueryCopy CloneQuery()
			{
				var tmp = new FileIdFolderQuery<ItemType>(FileNames);
				// As with the other queries, the clone shares the FileNames array and copies
				// ParameterExpr.
				tmp.ParameterExpr = ParameterExpr;
				return tmp;
			}
			public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out Boolean ok)
            {
                ok = true;
                IEnumerable<ItemType> src;
                // The base key here is SizeValue, in either direction.
                if (QueryContext.IsAscending)//Ascending
                    if (Source is IQueryable<ItemType>)
                        src = (Source as IQueryable<ItemType>).OrderBy((ItemType d)=>(d as FileRecord13).SizeValue);
                    else
                        src = Source.OrderBy((ItemType d) => (d as FileRecord13).SizeValue);
                else
                    if (Source is IQueryable<ItemType>)
                        src = (Source as IQueryable<ItemType>).OrderByDescending((ItemType d) => (d as FileRecord13).SizeValue);
                    else
                        src = Source.OrderByDescending((ItemType d) => (d as FileRecord13).SizeValue);
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.Sorter.ApplyChain<ItemType>(ref src, out ok);
                    if (!ok) return null;
                }
                if (FileNames != null && FileNames.Length>0)
                {
                    var names = QueryContext.AllColumns.Where((FileNode d) => FileNames.Contains(d.Name));
                    var keys = QueryContext.SortedColumns;
                    foreach (var n in names)
                    {
                        if (n.IsIgnored || n.Parent != null && n.Parent.IsIgnored) continue;
                        bool r = false;
                        foreach (var k in keys)
                        {
                            if (k.Name == n.Name)
                            {
                                r = true;
                                break;
                            }
                        }
                        if (!r)
                        {
                            AppendResult result;
                            // Each appended sorter can fail on its own; the first failure stops
                            // the loop and the build.
                            n.Sorter.Append<ItemType>(ref src, QueryContext.IsAscending, out result, out ok);
                            if (!ok) return null;
                        }
                    }
                }

                Expression<Func<ItemType, Boolean>> filter = null;
                Func<ItemType, Boolean> filDel = null;
                Func<ItemType, Boolean> combined = null;
                var par = ExtraFilterExpr != null ? ExtraFilterExpr.Parameters[0] : FilterParameter != null ? FilterParameter : FilterParameter = Expression.Parameter(typeof(ItemType), "d");
                // BuildFilter receives the entry, the column names and the shared parameter, and
                // fills both filter forms.
                BuildFilter(entry, FileNames, par, out filter, out filDel, out ok);
                if (!ok)return null;
                if (ExtraFilterExpr != null)
                {
                    if (filter != null)
                    {
                        var body = Expression.AndAlso(filter.Body, ExtraFilterExpr.Body);
                        filter = Expression.Lambda<Func<ItemType, Boolean>>(body, par);
                        // The captured filDel and ExtraFilterFunc are read when the sequence is
                        // enumerated, not when the lambda is made.
                        combined = (ItemType d) => filDel(d) && ExtraFilterFunc(d);
                    }
                    else
                    {
                        filter = ExtraFilterExpr;
                        filDel = ExtraFilterFunc;
                    }
                }
                if (filter != null)
                    if (src is IQueryable<ItemType>)
                        src = (src as IQueryable<ItemType>).Where(filter);
                    else
                        src = src.Where(combined != null ? combined : filDel);
                return src;
            }
		}
		 public partial class CreatedDateSort<ItemType> : FileQueryBase<ItemType> where ItemType:IFileEntry
		{
			/// <summary>
			/// Holds the column names this query was created with; CloneQuery passes the same array
			/// to the copy.
			/// </summary>
			protected String[] FileNames = null;
			public CreatedDateSort(String[] fileNames)
			{
				FileNames = fileNames;
			}
			public override IQueryCopy CloneQuery()
			{
				// The clone is built from the same FileNames array, and ParameterExpr is copied
				// after construction.
				var tmp = new CreatedDateSort<ItemType>(FileNames);
				tmp.ParameterExpr = ParameterExpr;
				return tmp;
			}
		}
	}
}
