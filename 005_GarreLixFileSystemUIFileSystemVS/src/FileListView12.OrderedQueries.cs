/*
 * Builds the ordered and filtered entry sequence for a paged file list. Three nested query classes
 * each order Source by one entry property (Rank, Size or Label) in the direction QueryContext
 * gives. Each then lets the active sort column's sorter rework that order, and appends sorters for
 * the named columns that are neither excluded nor already sorted. Last, it asks BuildFilter for a
 * name filter, ANDs it with any extra filter, and applies the expression form to IQueryable
 * sources and the delegate form to in-memory ones. Any failing step sets succeeded to false and
 * returns null, so no later step runs.
 */
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region FileListView12
	public partial class FileListView12 : DependencyObject, IPagedDocument
	{
		#region LabelOrderedQuery
		public partial class LabelOrderedQuery<ItemType> :
		FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The names array is stored as the caller passed it, so the caller and every clone
			/// share one array and see each other's changes.
			/// </summary>
			protected string[] selectedNames = null;
			public LabelOrderedQuery(string[] names)
			{
				selectedNames = names;
			}

			/// <summary>
			/// Besides the shared names array, only ParameterExpr is carried into the copy;
			/// anything else set on this instance starts fresh in the clone.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new LabelOrderedQuery<ItemType>(selectedNames)
				{
					ParameterExpr = ParameterExpr};
				}
			}
		#endregion
		#region RankOrderedQuery
		public class RankOrderedQuery<ItemType> :
		FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: its Rank, the root's ImageRating (_424662796).
			protected override string[] SortFields { get { return new[] { "ImageRating" }; } }
			/// <summary>
			/// Column names whose sorters are appended after the primary order, also passed to
			/// BuildFilter; null or empty skips the appending.
			/// </summary>
			protected string[] FileNames = null;
			public RankOrderedQuery(string[] names)
			{
				FileNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new RankOrderedQuery<ItemType>(FileNames)
				{
					ParameterExpr = ParameterExpr};
				}

				/// <summary>
				/// Returns null when the sort column's sorter, an appended sorter or BuildFilter
				/// fails. Because succeeded starts true, a run with no sort column, no names and no
				/// filter returns just the Rank-ordered Source.
				/// </summary>
				public override IEnumerable<ItemType> ApplyFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
				{
					succeeded = true;
					IEnumerable<ItemType> e;
					if (QueryContext.IsAscending)
					{
						// An IQueryable source keeps OrderBy in its expression tree so its
						// provider runs the sort; any other source gets in-memory
						// Enumerable.OrderBy. The cast goes to IEnumerable so both branches yield
						// one type.
						e = (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Rank) : Source.OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Rank));
					}
					else
					{
						e = (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Rank) : Source.OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Rank));
					}
					// The sorter receives e by ref, so it may replace the Rank-ordered sequence
					// outright; on failure the method stops before any filter is built.
					if (QueryContext.SortColumn != null)
					{
						QueryContext.SortColumn.Sorter.ApplySort<ItemType>(ref e, out succeeded);
						if (!succeeded)
							return null;
					}
					if (FileNames != null && FileNames.Length > 0)
					{
						IEnumerable<FileNode> ftp =
						QueryContext.AllColumns;
						// Where keeps AllColumns order, so sorters are appended in column order
						// rather than in the order of FileNames.
						ftp = ftp.Where(d => FileNames.Contains(d.Name));
						var o = QueryContext.SortedColumns;
						foreach (var p in ftp)
						{
							// Only the column itself and its direct parent are checked for
							// exclusion; a column excluded higher up is still appended.
							if (p.IsExcluded || p.Parent != null && p.Parent.IsExcluded)
								continue;
							var s = false;
							// Linear name match against SortedColumns. For example, with FileNames
							// {"Size","Date"} and Size already sorted, only Date's sorter is
							// appended.
							foreach (var q in o)
							{
								if (q.Name == p.Name)
								{
									s = true;
									break;
								}
							}
							if (!s)
							{
								AppendResult v;
								// Appended sorters take the same IsAscending flag, so all keys run
								// in one direction; the AppendResult is not read here.
								p.Sorter.Append<ItemType>(ref e, QueryContext.IsAscending, out v, out succeeded);
								if (!succeeded)
									return null;
							}
						}
					}
					System.Linq.Expressions.Expression < Func < ItemType, System.Boolean >> li =
					null;
					Func < ItemType, System.Boolean > aa =
					null;
					Func < ItemType, System.Boolean > nameFilter =
					null;
					// When an extra filter exists, its own parameter is borrowed so both lambda
					// bodies refer to one ParameterExpression once joined. Otherwise a parameter
					// named d is created on first use, kept in ParameterCache, and reused on later
					// calls.
					System.Linq.Expressions.ParameterExpression pa;
					if (ExtraFilterExpression != null)
					{
						pa = ExtraFilterExpression.Parameters[0];
					}
					else
					{
						if (ParameterCache == null)
						{
							ParameterCache = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						}
						pa = ParameterCache;
					}
					// BuildFilter fills two forms of the same filter: li as an expression tree for
					// query providers and nameFilter as a delegate for in-memory sequences.
					BuildFilter(entry,FileNames,
					pa,
					out li, out nameFilter,out succeeded);
					if (!succeeded)
						return null;
					if (ExtraFilterExpression != null)
					{
						if (li != null)
						{
							// AndAlso over two bodies only yields a callable lambda because pa is
							// the extra filter's own parameter. The delegate side joins the same
							// two conditions with short-circuit &&, so ExtraFilterFunc runs only
							// where nameFilter passes.
							li = System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Boolean>>(
							System.Linq.Expressions.Expression.AndAlso(li.Body, ExtraFilterExpression.Body),pa);
							aa = d => nameFilter(d)&&   ExtraFilterFunc(d);
						}
						else
						{
							// With no name filter, the extra filter stands alone in both forms,
							// and aa stays null.
							li = ExtraFilterExpression;
							nameFilter = ExtraFilterFunc;
						}
					}
					if (li != null)
					{
						// A queryable e gets the expression; an in-memory e gets aa when both
						// filters were joined, otherwise nameFilter. When li is null no Where is
						// added, so every ordered entry is returned.
						e = (e is IQueryable<ItemType> ? ((IQueryable<ItemType>)e).AsQueryable().Where(li) : e.Where(aa != null ? aa : nameFilter));
					}
					return e;
				}
			}
		#endregion
		#region SizeOrderedQuery
		/// <summary>
		/// Follows the same steps as RankOrderedQuery, but orders first by Size, so the two must be
		/// changed together to stay consistent.
		/// </summary>
		public class SizeOrderedQuery<ItemType> :
		FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: its Size, the root's FileSize (__446967716).
			protected override string[] SortFields { get { return new[] { "FileSize" }; } }
			protected string[] FileNames = null;
			public SizeOrderedQuery(string[] names)
			{
				FileNames = names;
			}

			public override IQueryCopy Clone()
			{
				return new SizeOrderedQuery<ItemType>(FileNames)
				{
					ParameterExpr = ParameterExpr};
				}

				public override IEnumerable<ItemType> ApplyFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
				{
					succeeded = true;
					IEnumerable<ItemType> e;
					if (QueryContext.IsAscending)
					{
						// Size is read through the same FileEntry15 and FileEntry9 casts used for
						// Rank; only the key differs.
						e = (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Size) : Source.OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Size));
					}
					else
					{
						e = (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Size) : Source.OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Size));
					}
					if (QueryContext.SortColumn != null)
					{
						// As with Rank, a failing sort column sorter returns null before any name
						// column is appended.
						QueryContext.SortColumn.Sorter.ApplySort<ItemType>(ref e, out succeeded);
						if (!succeeded)
							return null;
					}
					if (FileNames != null && FileNames.Length > 0)
					{
						IEnumerable<FileNode> ftp =
						QueryContext.AllColumns;
						ftp = ftp.Where(d => FileNames.Contains(d.Name));
						var o = QueryContext.SortedColumns;
						foreach (var p in ftp)
						{
							// Excluded columns, or columns under an excluded parent, add no sorter
							// even when named in FileNames.
							if (p.IsExcluded || p.Parent != null && p.Parent.IsExcluded)
								continue;
							var s = false;
							foreach (var q in o)
							{
								if (q.Name == p.Name)
								{
									s = true;
									break;
								}
							}
							if (!s)
							{
								AppendResult v;
								// Already sorted columns were skipped above, so a named column is
								// never ordered twice in one pass.
								p.Sorter.Append<ItemType>(ref e, QueryContext.IsAscending, out v, out succeeded);
								if (!succeeded)
									return null;
							}
						}
					}
					System.Linq.Expressions.Expression < Func < ItemType, System.Boolean >> li =
					null;
					Func < ItemType, System.Boolean > aa =
					null;
					Func < ItemType, System.Boolean > nameFilter =
					null;
					System.Linq.Expressions.ParameterExpression pa;
					if (ExtraFilterExpression != null)
					{
						// The extra filter's parameter wins over ParameterCache, because the
						// joined body must use a single parameter.
						pa = ExtraFilterExpression.Parameters[0];
					}
					else
					{
						if (ParameterCache == null)
						{
							ParameterCache = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						}
						pa = ParameterCache;
					}
					BuildFilter(entry,FileNames,
					pa,
					out li, out nameFilter,out succeeded);
					if (!succeeded)
						return null;
					if (ExtraFilterExpression != null)
					{
						if (li != null)
						{
							// The joined lambda is what an IQueryable source sees; aa is the same
							// condition for in-memory use.
							li = System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Boolean>>(
							System.Linq.Expressions.Expression.AndAlso(li.Body, ExtraFilterExpression.Body),pa);
							aa = d => nameFilter(d)&&   ExtraFilterFunc(d);
						}
						else
						{
							li = ExtraFilterExpression;
							nameFilter = ExtraFilterFunc;
						}
					}
					if (li != null)
					{
						// Filtering after ordering keeps the chosen order, since Where preserves
						// sequence order in both LINQ forms.
						e = (e is IQueryable<ItemType> ? ((IQueryable<ItemType>)e).AsQueryable().Where(li) : e.Where(aa != null ? aa : nameFilter));
					}
					return e;
				}
			}
		#endregion
		#region LabelSortedQuery
		public partial class LabelSortedQuery<ItemType> :
		FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			// Its own order, first in a page's continuation: its Label, the root's NameOfFile (__1325259344).
			protected override string[] SortFields { get { return new[] { "NameOfFile" }; } }
			/// <summary>
			/// Same pipeline as the Rank and Size queries, with Label as the primary key; for
			/// strings, OrderBy uses the default comparer in memory.
			/// </summary>
			public override IEnumerable<ItemType> ApplyFilter(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> e;
				if (QueryContext.IsAscending)
				{
					e = (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Label) : Source.OrderBy(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Label));
				}
				else
				{
					e = (Source is IQueryable<ItemType> ? (IEnumerable<ItemType>)((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Label) : Source.OrderByDescending(d => ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).Label));
				}
				if (QueryContext.SortColumn != null)
				{
					// The sort column's sorter may replace the Label order passed in by ref.
					QueryContext.SortColumn.Sorter.ApplySort<ItemType>(ref e, out succeeded);
					if (!succeeded)
						return null;
				}
				if (FileNames != null && FileNames.Length > 0)
				{
					IEnumerable<FileNode> ftp =
						 QueryContext.AllColumns;
					                // Keeps only named columns, in AllColumns order, for the
					                // exclusion and already-sorted checks below.
					                ftp = ftp.Where(d => FileNames.Contains(d.Name));
					var o = QueryContext.SortedColumns;
					foreach (var p in ftp)
					{
						if (p.IsExcluded || p.Parent != null && p.Parent.IsExcluded)
							continue;
						var s = false;
						foreach (var q in o)
						{
							if (q.Name == p.Name)
							{
								s = true;
								break;
							}
						}
						if (!s)
						{
							AppendResult v;
							// A failing append leaves succeeded false and returns null, and no
							// filter is built.
							p.Sorter.Append<ItemType>(ref e, QueryContext.IsAscending, out v, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				System.Linq.Expressions.Expression<Func<ItemType, System.Boolean>> li =
					  null;
								Func<ItemType, System.Boolean> aa =
					 null;
								Func<ItemType, System.Boolean> nameFilter =
					  null;
				System.Linq.Expressions.ParameterExpression pa;
				// Parameter choice matches the other queries, so the expression join below stays
				// valid.
				if (ExtraFilterExpression != null)
				{
					pa = ExtraFilterExpression.Parameters[0];
				}
				else
				{
					if(ParameterCache == null)
					{ ParameterCache =
						System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
					}
					pa =
					ParameterCache;
				}
				BuildFilter(entry,FileNames,
				pa,
				out li, out nameFilter,out succeeded);
				if (!succeeded)
					return null;
				if (ExtraFilterExpression != null)
				{
					if (li != null)
					{
						li = System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Boolean>>(
						System.Linq.Expressions.Expression.AndAlso(li.Body, ExtraFilterExpression.Body),
						pa);
						// The delegate mirrors the joined expression, and ExtraFilterFunc runs
						// only when nameFilter passes.
						aa = d => nameFilter(d) && ExtraFilterFunc(d);
					}
					else
					{
						li = ExtraFilterExpression;
						nameFilter = ExtraFilterFunc;
					}
				}
				if (li != null)
				{
					// With no filter at all, e stays the ordered sequence and is returned
					// unchanged.
					e = e is IQueryable<ItemType> ? ((IQueryable<ItemType>)e).AsQueryable().Where(li) :
					e.Where(aa != null ? aa : nameFilter);
				}
				return e;
			}
		}
		#endregion
	}
	#endregion
}
