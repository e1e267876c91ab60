/*
 * Builds the ordered and filtered row sequences for the view's file list, with one nested query
 * class for each primary sort key. Each BuildQuery first orders Source by the class's own key, in
 * the direction QueryContext.SortAscending gives, then runs the current sort column's sorter
 * chain, then appends sorters for named columns not yet applied, and last adds a Where built from
 * the filter entry and RowStaticFilter. When Source is an IQueryable, the query is built from
 * expression trees that a LINQ provider can translate; otherwise compiled delegates run in memory.
 * Any failing step returns null with succeeded false, so callers must check the flag before using
 * the result.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Data.Linq;
	using System.Linq.Expressions;
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.Data;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using Expression = System.Linq.Expressions.Expression;
	
	public partial class FileSystemVShellView : DependencyObject, IPagedDocument
	{
		
		public partial class NameSortedQuery2<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's AudioAlbumAuthor (__1968144817).
			protected override string[] SortFields { get { return new[] { "AudioAlbumAuthor" }; } }
			/// <summary>
			/// As in PathSource: Clone passes this same array instance on.
			/// </summary>
			protected string[] FilterNames = null;

			/// <summary>
			/// filterNames may be null or empty; BuildQuery then skips the appended column sorters
			/// and still passes the same array to BuildFilterExpression.
			/// </summary>
			public NameSortedQuery2(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// Only FilterNames and ParameterExpr are set on the copy here; DefaultParameter, which
			/// BuildQuery caches, is not, so the copy creates its own on first use.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.NameSortedQuery2<ItemType>(FilterNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// succeeded starts true and each sub-step may overwrite it; every early return of null
			/// comes with succeeded false.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
			{
				IEnumerable<ItemType> ordered = null;
				succeeded = true;
				// Both directions build the same key selector; only OrderBy versus
				// OrderByDescending differs.
				if (QueryContext.SortAscending)
				{
					// The runtime type of Source decides the path: an expression lambda that an
					// IQueryable provider can translate, or a plain delegate that
					// Enumerable.OrderBy evaluates in memory.
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
						// Builds d => (d as FileEntry12).<getter> by hand. The getter is fetched
						// from AudioRecord by its accessor name, with public and non-public
						// instance flags and an empty parameter list, and Expression.Property
						// wraps that MethodInfo.
						MemberExpression property = Expression.Property(Expression.TypeAs(parameter, typeof(FileEntry12)), typeof(AudioRecord).GetMethod("get___1968144817", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] {}, null));
						// The lambda is typed Func<ItemType, string> to match the getter's return
						// type; Expression.Lambda throws if the body's type does not fit.
						ordered = queryable.OrderBy(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { parameter }));
					}
					else
						ordered = Source.OrderBy(d => ((AudioRecord)(d as FileEntry12)).__1968144817);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression property = Expression.Property(Expression.TypeAs(parameter, typeof(FileEntry12)), typeof(AudioRecord).GetMethod("get___1968144817", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] {}, null));
						ordered = queryable.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { parameter }));
					}
					else
						ordered = Source.OrderByDescending(d => ((AudioRecord)(d as FileEntry12)).__1968144817);
				}
				// The user-chosen sort column is applied after the class's own key; ordered is
				// passed by ref so the sorter can replace it with the extended sequence.
				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref ordered, out succeeded);
					if (succeeded == false)
						return null;
				}
				// Columns named in FilterNames also contribute sorters after the sort column's
				// chain, unless they are excluded or already applied.
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					// Matching is by Name against AllColumns; a name in FilterNames with no
					// matching column is simply ignored.
					IEnumerable<FileNode> columns = QueryContext.AllColumns.Where(d => (FilterNames.Contains(d.Name) == true));
					FileNode[] appliedColumns = QueryContext.AppliedColumns;
					foreach (FileNode column in columns)
					{
						// A column is skipped when it or its direct parent is excluded; only one
						// parent level is checked.
						if ((column.IsExcluded == true) || ((column.Parent != null) && (column.Parent.IsExcluded == true)))
							continue;
						bool found = false;
						// This name check against AppliedColumns keeps a column from being sorted
						// twice. For example, FilterNames {"A","B"} with "A" already applied
						// appends only B's sorter.
						foreach (FileNode applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (found == false)
						{
							AppendResult appendResult;
							// Appended sorters take QueryContext.SortAscending, so they follow the
							// primary key's direction.
							column.Sorter.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
							if (succeeded == false)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression filterParameter;
				// The filter must use the very ParameterExpression inside RowStaticFilter, because
				// its body is later joined with the new filter's body under one lambda. A
				// different parameter object would leave the joined tree with an unbound
				// parameter.
				if (RowStaticFilter != null)
					filterParameter = RowStaticFilter.Parameters[0];
				else
				{
					// DefaultParameter is created once and kept on the instance, so later builds
					// reuse the same parameter object.
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = DefaultParameter;
				}
				// BuildFilterExpression yields both a tree and a delegate for filterEntry and
				// FilterNames; a null filterExpression is treated below as no entry filter.
				BuildFilterExpression(filterEntry, FilterNames, filterParameter, out filterExpression, out filter, out succeeded);
				if (succeeded == false)
					return null;
				if (RowStaticFilter != null)
				{
					if (filterExpression != null)
					{
						// AndAlso tests the entry filter before the static row filter, and the
						// shared filterParameter keeps the single lambda valid.
						BinaryExpression both = Expression.AndAlso(filterExpression.Body, RowStaticFilter.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(both, new ParameterExpression[] { filterParameter });
						// The delegate mirrors the tree: filter first, then RowFilter, stopping at
						// the first false.
						combinedFilter = d => filter(d) && RowFilter(d);
					}
					else
					{
						// With no entry filter, only the static row filter applies, in both its
						// expression form and its delegate form RowFilter.
						filterExpression = RowStaticFilter;
						filter = RowFilter;
					}
				}
				if (filterExpression != null)
				{
					// The test is on ordered, not Source, because the sorter steps may have
					// replaced the sequence. An IQueryable gets the tree; anything else gets the
					// delegate, with the combined one preferred when both filters exist.
					if (ordered is IQueryable<ItemType>)
						ordered = (ordered as IQueryable<ItemType>).Where(filterExpression);
					else
						ordered = ordered.Where(combinedFilter ?? filter);
				}
				return ordered;
			}
		}

		public class PathSource<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's AudioBitRate (__2001715417).
			protected override string[] SortFields { get { return new[] { "AudioBitRate" }; } }
			
			/// <summary>
			/// Selects the columns whose sorters are appended and whose values feed
			/// BuildFilterExpression; null or empty skips the sorter loop.
			/// </summary>
			protected string[] FilterNames = null;

			public PathSource(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// Passes FilterNames by reference and copies ParameterExpr; DefaultParameter is
			/// created anew on the copy's first BuildQuery.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.PathSource<ItemType>(FilterNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// Runs the same pipeline as NameSortedQuery2.BuildQuery; only the primary key differs,
			/// a nullable int read through FileEntry12 as AudioRecord.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
			{
				IEnumerable<ItemType> ordered = null;
				succeeded = true;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression property = Expression.Property(Expression.TypeAs(parameter, typeof(FileEntry12)), typeof(AudioRecord).GetMethod("get___2001715417", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] {}, null));
						// The lambda is typed int? to match the getter's nullable return type.
						ordered = queryable.OrderBy(Expression.Lambda<Func<ItemType, int?>>(property, new ParameterExpression[] { parameter }));
					}
					else
						ordered = Source.OrderBy(d => ((AudioRecord)(d as FileEntry12)).__2001715417);
				}
				else
				{
					// In memory, null keys sort before every value in ascending order, so this
					// descending branch puts them last.
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression property = Expression.Property(Expression.TypeAs(parameter, typeof(FileEntry12)), typeof(AudioRecord).GetMethod("get___2001715417", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] {}, null));
						ordered = queryable.OrderByDescending(Expression.Lambda<Func<ItemType, int?>>(property, new ParameterExpression[] { parameter }));
					}
					else
						ordered = Source.OrderByDescending(d => ((AudioRecord)(d as FileEntry12)).__2001715417);
				}
				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref ordered, out succeeded);
					if (succeeded == false)
						return null;
				}
				// These sorters are appended after the sort column's chain.
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					IEnumerable<FileNode> columns = QueryContext.AllColumns.Where(d => (FilterNames.Contains(d.Name) == true));
					FileNode[] appliedColumns = QueryContext.AppliedColumns;
					foreach (FileNode column in columns)
					{
						if ((column.IsExcluded == true) || ((column.Parent != null) && (column.Parent.IsExcluded == true)))
							continue;
						bool found = false;
						foreach (FileNode applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (found == false)
						{
							AppendResult appendResult;
							// A failing Append aborts the whole build with null, even when earlier
							// sorters succeeded.
							column.Sorter.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
							if (succeeded == false)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression filterParameter;
				// RowStaticFilter's own parameter is reused when present, so the two bodies can be
				// merged into one lambda.
				if (RowStaticFilter != null)
					filterParameter = RowStaticFilter.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = DefaultParameter;
				}
				BuildFilterExpression(filterEntry, FilterNames, filterParameter, out filterExpression, out filter, out succeeded);
				if (succeeded == false)
					return null;
				if (RowStaticFilter != null)
				{
					if (filterExpression != null)
					{
						BinaryExpression both = Expression.AndAlso(filterExpression.Body, RowStaticFilter.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(both, new ParameterExpression[] { filterParameter });
						combinedFilter = d => filter(d) && RowFilter(d);
					}
					else
					{
						filterExpression = RowStaticFilter;
						filter = RowFilter;
					}
				}
				// Filtering is the last step, after all ordering.
				if (filterExpression != null)
				{
					if (ordered is IQueryable<ItemType>)
						ordered = (ordered as IQueryable<ItemType>).Where(filterExpression);
					else
						ordered = ordered.Where(combinedFilter ?? filter);
				}
				return ordered;
			}
		}

		public class KindSortedQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's AudioYear (_1879619971).
			protected override string[] SortFields { get { return new[] { "AudioYear" }; } }
			
			/// <summary>
			/// Names of the columns whose sorters and filter values this query adds.
			/// </summary>
			protected string[] FilterNames = null;

			public KindSortedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.KindSortedQuery<ItemType>(FilterNames)
				{
					ParameterExpr = ParameterExpr
				};
			}

			/// <summary>
			/// Same steps as the other queries; only the primary key differs, a string fetched
			/// through get__1879619971.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry filterEntry, out bool succeeded)
			{
				IEnumerable<ItemType> ordered = null;
				succeeded = true;
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression property = Expression.Property(Expression.TypeAs(parameter, typeof(FileEntry12)), typeof(AudioRecord).GetMethod("get__1879619971", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] {}, null));
						// The key is a string, so values compare as text: in memory, "999" sorts
						// after "2005".
						ordered = queryable.OrderBy(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { parameter }));
					}
					else
						ordered = Source.OrderBy(d => ((AudioRecord)(d as FileEntry12))._1879619971);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						IQueryable<ItemType> queryable = (Source as IQueryable<ItemType>).AsQueryable();
						ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
						MemberExpression property = Expression.Property(Expression.TypeAs(parameter, typeof(FileEntry12)), typeof(AudioRecord).GetMethod("get__1879619971", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[] {}, null));
						ordered = queryable.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { parameter }));
					}
					else
						ordered = Source.OrderByDescending(d => ((AudioRecord)(d as FileEntry12))._1879619971);
				}
				if (QueryContext.SortColumn != null)
				{
					QueryContext.SortColumn.Sorter.ApplyChain<ItemType>(ref ordered, out succeeded);
					if (succeeded == false)
						return null;
				}
				if ((FilterNames != null) && (FilterNames.Length > 0))
				{
					IEnumerable<FileNode> columns = QueryContext.AllColumns.Where(d => (FilterNames.Contains(d.Name) == true));
					FileNode[] appliedColumns = QueryContext.AppliedColumns;
					foreach (FileNode column in columns)
					{
						// Excluding a parent also keeps its child columns out of the appended
						// sorters.
						if ((column.IsExcluded == true) || ((column.Parent != null) && (column.Parent.IsExcluded == true)))
							continue;
						bool found = false;
						foreach (FileNode applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (found == false)
						{
							AppendResult appendResult;
							column.Sorter.Append<ItemType>(ref ordered, QueryContext.SortAscending, out appendResult, out succeeded);
							if (succeeded == false)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filter = null;
				Func<ItemType, bool> combinedFilter = null;
				ParameterExpression filterParameter;
				if (RowStaticFilter != null)
					filterParameter = RowStaticFilter.Parameters[0];
				else
				{
					if (DefaultParameter == null)
						DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
					filterParameter = DefaultParameter;
				}
				BuildFilterExpression(filterEntry, FilterNames, filterParameter, out filterExpression, out filter, out succeeded);
				if (succeeded == false)
					return null;
				if (RowStaticFilter != null)
				{
					if (filterExpression != null)
					{
						// The combined tree keeps filterParameter as its only parameter.
						BinaryExpression both = Expression.AndAlso(filterExpression.Body, RowStaticFilter.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(both, new ParameterExpression[] { filterParameter });
						combinedFilter = d => filter(d) && RowFilter(d);
					}
					else
					{
						filterExpression = RowStaticFilter;
						filter = RowFilter;
					}
				}
				if (filterExpression != null)
				{
					if (ordered is IQueryable<ItemType>)
						ordered = (ordered as IQueryable<ItemType>).Where(filterExpression);
					else
						ordered = ordered.Where(combinedFilter ?? filter);
				}
				// Ordering has been applied first and filtering last.
				return ordered;
			}
		}

		public partial class NameSortedQuery<ItemType> : FileSystemVShellView.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			
			protected string[] FilterNames = null;

			/// <summary>
			/// Stores filterNames as given; a null array stays null.
			/// </summary>
			public NameSortedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}

			/// <summary>
			/// The copy shares the same FilterNames array and ParameterExpr, so changes to the
			/// array's elements show in both instances.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileSystemVShellView.NameSortedQuery<ItemType>(FilterNames)
				{
					ParameterExpr = ParameterExpr
				};
			}
		}
	}
}
