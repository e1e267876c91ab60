/*
 * Builds ordered and filtered sequences of file entries for a file list view. Three query classes
 * each order their Source by one FileEntry7 property (display name, path or size) in the direction
 * given by QueryContext.SortAscending. They then let the current node's sorter refine that order,
 * append sorters for requested visible columns not yet applied, and finally apply a filter.
 * Ordering and filtering stay on IQueryable when the source is one, so its provider can translate
 * them; otherwise in-memory LINQ is used. Any step that reports failure makes Enumerate return
 * null with success set to false.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Data.Linq;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region Colecciones Ordenables
	public partial class
		FileListView9 : DependencyObject, IPagedDocument
	{
		/// <summary>
		/// Organizar Orden<see cref="FileSystemVShellDB"/> con ordenamiento por DisplayName.
		/// </summary>
		public partial class ChainedFilter<ItemType> :
			FileQueryBase<ItemType>
				where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Runs the full pipeline: primary order by DisplayName, node sorter, extra column
			/// sorters, then the filter. On success, the result is a deferred query, not a
			/// materialized list. Callers must check success, because null is returned whenever a
			/// step fails.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(
				GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out bool success)
			{
				IEnumerable<ItemType>
					result = null;
				success = true;
					// The IQueryable check keeps the order as an expression tree so a database
					// provider can translate it. A plain enumerable is sorted in memory instead.
					if (QueryContext.SortAscending)
					{
						if (Source is IQueryable<ItemType>)
						{
							result = (Source as IQueryable<ItemType
								>).AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).DisplayName);
						}
						else
						{
							result = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).DisplayName);
						}
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).DisplayName);
						}
						else
						{
							result = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).DisplayName);
						}
					}
				// The node's sorter receives the result by ref and may replace it with a further
				// ordered sequence. A failure stops the pipeline here.
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.
						Apply(ref result, out success);
					if (success == false)
						return null;
				}
				// Extra sorting only happens when filter names were given. A null or empty array
				// skips this block and keeps the current order.
				if (this.FilterNames != null && this.FilterNames.Length > 0)
				{
					var columns = QueryContext.
						SortColumns.
						Where(d =>
							this.FilterNames.Contains(d.Name));
					var appliedColumns = QueryContext.AppliedColumns;
					foreach (var column in columns)
					{
						// A column is skipped if it or its parent is hidden, so hidden columns
						// never add sort keys.
						if (column.IsHidden ||
							(
								 column.
									Parent != null
								 && column.
									Parent.
									  IsHidden
							))
							continue;
						// Linear scan by Name. A column already listed in AppliedColumns is not
						// appended again, so the same key is not sorted twice.
						bool found = false;
						foreach (var applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (found == false)
						{
							// Example: with FilterNames = {"Size"}, a visible Size column that is
							// absent from AppliedColumns is appended here, using the same
							// direction as the primary order.
							column.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out success);
							if (success == false)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool>
					predicate = null;
				Func<ItemType, bool> combined = null;
				// The parameter must be the same ParameterExpression that FilterExpression uses.
				// Otherwise the AndAlso body built below would reference a parameter the new
				// lambda does not bind. Without a FilterExpression, a cached parameter is created
				// once and reused on later calls.
				var param = FilterExpression
					!= null ? FilterExpression
						.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				// Produces both an expression form and a compiled delegate of the entry-specific
				// filter. Expressions are used for IQueryable sources and delegates for in-memory
				// ones.
				BuildPredicate(entry, FilterNames, param, out filter, out predicate, out success);
				if (success == false) return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						// Both filters are merged into one lambda, so a queryable source receives
						// a single Where clause.
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter =	Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
						// The delegate counterpart of the merged expression, used only on the
						// in-memory path. It relies on && short-circuiting, so FilterPredicate
						// runs only for items that pass predicate.
						combined = (d => (predicate(d)) && FilterPredicate(d));
					}
					else
					{
						// With only the external filter present, its expression and delegate are
						// used as they are.
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				// When neither filter exists, the ordered result is returned unfiltered.
				if (filter != null)
				{
					// The filter is applied after all ordering, so it narrows an already ordered
					// query.
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).AsQueryable().Where<ItemType>(filter);
					else
						result = result.Where(combined ?? predicate);
				}
				return result;
			}
		}
		/// <summary>
		/// Organizar Orden<see cref="FileSystemVShellDB"/> con ordenamiento por Path.
		/// </summary>
		public class FileIdOrderSelector<ItemType> :
			FileQueryBase<ItemType>
				where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// The column names whose sorters Enumerate may append, and that also go to
			/// BuildPredicate.
			/// </summary>
			protected string[] FilterNames = null;
			public FileIdOrderSelector(string[] filterNames)
			{
				this.FilterNames = filterNames;
			}
			/// <summary>
			/// The copy shares the same FilterNames array reference and parameter expression as
			/// this instance.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileIdOrderSelector<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
			}
			/// <summary>
			/// Same pipeline as ChainedFilter.Enumerate, but the primary key is Path. Entries with
			/// equal Path values are then ordered by the node sorter and the appended column
			/// sorters.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(
				GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out bool success)
			{
				IEnumerable<ItemType>
					result = null;
				success = true;
					if (QueryContext.SortAscending)
					{
						if (Source is IQueryable<ItemType>)
						{
							result = (Source as IQueryable<ItemType
								>).AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Path);
						}
						else
						{
							result = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Path);
						}
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Path);
						}
						else
						{
							result = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Path);
						}
					}
				// This runs after the Path ordering, so whatever the sorter adds refines that
				// order.
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.
						Apply(ref result, out success);
					if (success == false)
						return null;
				}
				if (this.FilterNames != null && this.FilterNames.Length > 0)
				{
					var columns = QueryContext.
						SortColumns.
						Where(d =>
							this.FilterNames.Contains(d.Name));
					var appliedColumns = QueryContext.AppliedColumns;
					foreach (var column in columns)
					{
						if (column.IsHidden ||
							(
								 column.
									Parent != null
								 && column.
									Parent.
									  IsHidden
							))
							continue;
						// This keeps a column that has already been applied from adding a second,
						// duplicate sort key.
						bool found = false;
						foreach (var applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (found == false)
						{
							column.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out success);
							if (success == false)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool>
					predicate = null;
				Func<ItemType, bool> combined = null;
				// This reuses FilterExpression's parameter so the merged lambda binds the same
				// parameter as both bodies.
				var param = FilterExpression
					!= null ? FilterExpression
						.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, FilterNames, param, out filter, out predicate, out success);
				if (success == false) return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter =	Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
						combined = (d => (predicate(d)) && FilterPredicate(d));
					}
					else
					{
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (filter != null)
				{
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).AsQueryable().Where<ItemType>(filter);
					else
						result = result.Where(combined ?? predicate);
				}
				return result;
			}
		}
		/// <summary>
		/// Organizar Orden<see cref="FileSystemVShellDB"/> con ordenamiento por Size.
		/// </summary>
		public class FileIdGroupSelector<ItemType> :
			FileQueryBase<ItemType>
				where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// These names choose which sort columns may be appended, and they are passed on to
			/// BuildPredicate.
			/// </summary>
			protected string[] FilterNames = null;
			public FileIdGroupSelector(string[] filterNames)
			{
				this.FilterNames = filterNames;
			}
			public override IQueryCopy Clone()
			{
				// The clone shares the filter name array and ParameterExpr with the original.
				return new FileIdGroupSelector<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
			}
			/// <summary>
			/// Same pipeline as the other Enumerate methods, with Size as the primary key. Example:
			/// with SortAscending false, an entry of size 10 comes before one of size 2.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(
				GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry,
				out bool success)
			{
				IEnumerable<ItemType>
					result = null;
				success = true;
					if (QueryContext.SortAscending)
					{
						if (Source is IQueryable<ItemType>)
						{
							result = (Source as IQueryable<ItemType
								>).AsQueryable().OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Size);
						}
						else
						{
							result = Source.OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Size);
						}
					}
					else
					{
						if (Source is IQueryable<ItemType>)
						{
							result = (Source as IQueryable<ItemType>).AsQueryable().OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Size);
						}
						else
						{
							result = Source.OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7).Size);
						}
					}
				if (QueryContext.CurrentNode != null)
				{
					QueryContext.CurrentNode.Sorter.
						Apply(ref result, out success);
					if (success == false)
						return null;
				}
				if (this.FilterNames != null && this.FilterNames.Length > 0)
				{
					var columns = QueryContext.
						SortColumns.
						Where(d =>
							this.FilterNames.Contains(d.Name));
					var appliedColumns = QueryContext.AppliedColumns;
					foreach (var column in columns)
					{
						if (column.IsHidden ||
							(
								 column.
									Parent != null
								 && column.
									Parent.
									  IsHidden
							))
							continue;
						bool found = false;
						foreach (var applied in appliedColumns)
						{
							if (applied.Name == column.Name)
							{
								found = true;
								break;
							}
						}
						if (found == false)
						{
							// Appended sorters follow QueryContext.SortAscending, so every sort
							// key runs in the same direction as the Size order.
							column.Sorter.Append(ref result, QueryContext.SortAscending, out AppendResult appendResult, out success);
							if (success == false)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool>
					predicate = null;
				Func<ItemType, bool> combined = null;
				// The shared parameter keeps the combined AndAlso lambda valid when
				// FilterExpression is present.
				var param = FilterExpression
					!= null ? FilterExpression
						.Parameters[0] : (parameter ?? (parameter = Expression.Parameter(typeof(ItemType), "d")));
				BuildPredicate(entry, FilterNames, param, out filter, out predicate, out success);
				if (success == false) return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter =	Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { param });
						// Used only when the result is not queryable and both filters exist.
						combined = (d => (predicate(d)) && FilterPredicate(d));
					}
					else
					{
						filter = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (filter != null)
				{
					if (result is IQueryable<ItemType>)
						result = (result as IQueryable<ItemType>).AsQueryable().Where<ItemType>(filter);
					else
						result = result.Where(combined ?? predicate);
				}
				return result;
			}
		}
		public partial class ClonableFilterQuery<ItemType> :
			FileQueryBase<ItemType>
				where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// These names are handed to the clone, so a copy filters on the same columns.
			/// </summary>
			protected string[] FilterNames = null;
			public ClonableFilterQuery(string[] filterNames)
			{
				this.FilterNames = filterNames;
			}
			/// <summary>
			/// Copies the filter names and parameter expression into a new instance of the same
			/// generic type.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new ClonableFilterQuery<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
			}
		}
	}
	#endregion
}
