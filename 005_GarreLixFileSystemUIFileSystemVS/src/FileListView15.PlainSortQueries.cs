/*
 * Builds ordered and filtered item sequences for the file list view. Three query classes each
 * order Source by one FileItem flag (primary, secondary or tertiary), in the direction set by
 * QueryContext.SortAscending. Each then lets the current sort node apply its ordering and appends
 * orderings for the named property nodes not yet applied. Last, a filter built from the entry is
 * joined with any FilterExpression and applied through Where: as an expression tree when the
 * sequence is IQueryable, and as a delegate otherwise. A failing step makes BuildQuery return null
 * with succeeded false. BaseNameQuery keeps the selected names and copies them into its clones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region public partial class FileListView15: DependencyObject, IPagedDocument
	public  partial class FileListView15: DependencyObject, IPagedDocument
	{
		#region public partial class PlainQuery<TItem>: QueryBase<TItem> where TItem: IFileEntry
		public partial class PlainQuery<ItemType>: QueryBase<ItemType> where
		ItemType: IFileEntry
		{
			/// <summary>
			/// Returns null whenever succeeded ends false, so callers must check the flag before
			/// using the sequence. Steps run in a fixed order: flag sort, sort node ordering,
			/// appended orderings, then filter. Each step builds on the sequence produced by the
			/// step before it.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> ps;
				succeeded = true;
				#region Sort by the direct search property.
				// The flag sort comes first, so it is the leading key. The sort node and appended
				// property orderings receive the already ordered sequence.
				if (QueryContext.SortAscending)
				{
					// An IQueryable source goes through Queryable.OrderBy, so the key lambda
					// becomes part of an expression tree for the provider. Any other source is
					// ordered in memory. The in-memory key selector casts each item to FileItem
					// with as, so a non-FileItem item would give null there.
					if (Source is IQueryable<ItemType>)
						ps = (Source as IQueryable<ItemType>)
							.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).PrimaryFlag);
					else
						ps = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).PrimaryFlag);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
						ps = (Source as IQueryable<ItemType>)
							.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).PrimaryFlag);
					else
						ps = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).PrimaryFlag);
				}
				#region Apply the ordering of the current sort node.
				// Apply gets ps by ref and may replace it with a new ordered sequence. It also
				// sets succeeded, overwriting the true set above.
				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Ordering.Apply<ItemType>(
						ref ps, out succeeded);
					// Stops early, so no further orderings or filters are built on a failed sort.
					if (!succeeded)
						return null;
				}
				#endregion
				#endregion
				#region Append the orderings of the indirect search properties.
				// A null or empty names array skips the appended orderings entirely. The sequence
				// then keeps only the flag and sort node orderings.
				if ((SelectedNames != null) && (SelectedNames.Length > 0))
				{
					var store = QueryContext.PropertyNodes;
					// Keeps the order of PropertyNodes, not of SelectedNames, so appended keys
					// follow the store's order. For example, names {"Size","Name"} with store
					// order Name, Size append Name first.
					var dps = store.Where(d => SelectedNames.Contains(d.Name));
					var set = QueryContext.AppliedNodes;
					foreach (var prop in dps)
					{
						// A node is skipped when it is excluded itself or when its direct parent
						// is excluded. Only one parent level is checked.
						if ((prop.IsExcluded) ||
							(prop.Parent != null) && prop.Parent.IsExcluded)
							continue;
						bool found = false;
						// Matching is by Name only. Any applied node with the same name blocks the
						// append, even if it is a different node object.
						foreach (var property in set)
						{
							if (property.Name == prop.Name)
							{
								found = true;
								break;
							}
						}
						// Appended orderings use the same direction as the flag sort. The
						// AppendResult output is not read here.
						if (!found)
						{
							prop.Ordering.Append<ItemType>(ref ps, QueryContext.SortAscending,
								out AppendResult result, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				#endregion
				#region Filter the search text to get retrieval node list.
				Expression<Func<ItemType, bool>> filter = null;
				Func<ItemType, bool> filterDelegate = null;
				Func<ItemType, bool> combinedDelegate = null;
				// The filter parameter must match FilterExpression's own parameter, so that both
				// bodies can share one lambda after AndAlso. Without a FilterExpression, one
				// parameter named d is created once and cached in DefaultParameter for later
				// calls.
				var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : DefaultParameter != null ? DefaultParameter : DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
				BuildFilter(entry,
					SelectedNames, parameter, out filter, out filterDelegate, out succeeded);
				if (!succeeded)
					return null;
				// Four outcomes follow. With both filters, the bodies are joined. With only
				// FilterExpression, it is used alone. With only the built filter, it passes
				// through unchanged. With neither, no Where is added.
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						// AndAlso short-circuits, so FilterExpression is only evaluated for items
						// that pass the built filter.
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
						// The delegate mirrors the combined expression for in-memory sequences,
						// with the same left-to-right short-circuit.
						combinedDelegate = d => filterDelegate(d) && FilterDelegate(d);
					}
					else
					{
						filter = FilterExpression;
						filterDelegate = FilterDelegate;
					}
				}
				if (filter != null)
				{
					// The IQueryable check is on ps, not Source. Orderings from Apply or Append
					// therefore decide which Where overload is used.
					if (ps is IQueryable<ItemType>)
						ps = (ps as IQueryable<ItemType>).Where(filter);
					else
						ps = ps.Where(combinedDelegate != null ?
							combinedDelegate : filterDelegate);
				}
				// The sequence is deferred; sorting and filtering run only when the caller
				// enumerates it.
				return ps;
				#endregion
			}
		}
		#endregion
		#region public class SecondarySortQuery<TItem>: QueryBase<TItem> where TItem: IFileEntry
		/// <summary>
		/// Same pipeline as PlainQuery, except that SecondaryFlag is the leading key and the names
		/// come from filterNames.
		/// </summary>
		public class SecondarySortQuery<TItem>: QueryBase<TItem> where
		TItem: IFileEntry
		{
			#region protected string[] filterNames = null;
			/// <summary>
			/// May be null; BuildQuery then skips appended orderings, and BuildFilter receives
			/// null.
			/// </summary>
			protected string[] filterNames = null;
			#endregion
			#region public SecondarySortQuery(string[] names)
			public  SecondarySortQuery(string[] names)
			{
				filterNames = names;
			}
			#endregion
			/// <summary>
			/// The clone shares the same names array reference, so changes to the array's elements
			/// show in both queries. ParameterExpr is copied over as well.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SecondarySortQuery<TItem>(filterNames) { ParameterExpr = ParameterExpr };
			}
			public override IEnumerable<TItem> BuildQuery(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<TItem> ps;
				succeeded = true;
				#region Sort by the direct search property.
				// SecondaryFlag is ordered in the current direction. For example, with
				// SortAscending false, items with the higher flag value come first.
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<TItem>)
						ps = (Source as IQueryable<TItem>)
							.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).SecondaryFlag);
					else
						ps = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).SecondaryFlag);
				}
				else
				{
					if (Source is IQueryable<TItem>)
						ps = (Source as IQueryable<TItem>)
							.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).SecondaryFlag);
					else
						ps = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).SecondaryFlag);
				}
				#region Apply the ordering of the current sort node.
				// Only a non-null SortNode is applied; otherwise the flag order stands alone
				// before any appended keys.
				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Ordering.Apply<TItem>(
						ref ps, out succeeded);
					if (!succeeded)
						return null;
				}
				#endregion
				#endregion
				#region Append the orderings of the indirect search properties.
				// Names are matched exactly against node names through Contains on the array.
				if ((filterNames != null) && (filterNames.Length > 0))
				{
					var store = QueryContext.PropertyNodes;
					var dps = store.Where(d => filterNames.Contains(d.Name));
					var set = QueryContext.AppliedNodes;
					foreach (var prop in dps)
					{
						if ((prop.IsExcluded) ||
							(prop.Parent != null) && prop.Parent.IsExcluded)
							continue;
						bool found = false;
						foreach (var property in set)
						{
							if (property.Name == prop.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							prop.Ordering.Append<TItem>(ref ps, QueryContext.SortAscending,
								out AppendResult result, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				#endregion
				#region Filter the search text to get retrieval node list.
				Expression<Func<TItem, bool>> filter = null;
				Func<TItem, bool> filterDelegate = null;
				Func<TItem, bool> combinedDelegate = null;
				// The same shared-parameter rule as in PlainQuery applies. DefaultParameter is
				// cached on first use, when no FilterExpression is present.
				var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : DefaultParameter != null ? DefaultParameter : DefaultParameter = Expression.Parameter(typeof(TItem), "d");
				BuildFilter(entry,
					filterNames, parameter, out filter, out filterDelegate, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter = Expression.Lambda<Func<TItem, bool>>(body, parameter);
						combinedDelegate = d => filterDelegate(d) && FilterDelegate(d);
					}
					else
					{
						filter = FilterExpression;
						filterDelegate = FilterDelegate;
					}
				}
				if (filter != null)
				{
					if (ps is IQueryable<TItem>)
						ps = (ps as IQueryable<TItem>).Where(filter);
					else
						ps = ps.Where(combinedDelegate != null ?
							combinedDelegate : filterDelegate);
				}
				return ps;
				#endregion
			}
		}
		#endregion
		#region public class TertiarySortQuery<TItem>: QueryBase<TItem> where TItem: IFileEntry
		/// <summary>
		/// Identical pipeline, with TertiaryFlag as the leading key.
		/// </summary>
		public class TertiarySortQuery<TItem>: QueryBase<TItem> where
		TItem: IFileEntry
		{
			#region protected string[] filterNames = null;
			protected string[] filterNames = null;
			#endregion
			#region public TertiarySortQuery(string[] names)
			public  TertiarySortQuery(string[] names)
			{
				filterNames = names;
			}
			#endregion
			public override IQueryCopy Clone()
			{
				return new TertiarySortQuery<TItem>(filterNames) { ParameterExpr = ParameterExpr };
			}
			/// <summary>
			/// Returns null with succeeded false on any failed step. Otherwise it returns the
			/// deferred, ordered and possibly filtered sequence.
			/// </summary>
			public override IEnumerable<TItem> BuildQuery(IFileEntry entry, out bool succeeded)
			{
				IEnumerable<TItem> ps;
				succeeded = true;
				#region Sort by the direct search property.
				// An IQueryable source keeps the TertiaryFlag key inside the expression tree.
				// Other sources sort in memory.
				if (QueryContext.SortAscending)
				{
					if (Source is IQueryable<TItem>)
						ps = (Source as IQueryable<TItem>)
							.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).TertiaryFlag);
					else
						ps = Source.OrderBy(d => (d as Data.FileSystemVShellDB.FileItem).TertiaryFlag);
				}
				else
				{
					if (Source is IQueryable<TItem>)
						ps = (Source as IQueryable<TItem>)
							.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).TertiaryFlag);
					else
						ps = Source.OrderByDescending(d => (d as Data.FileSystemVShellDB.FileItem).TertiaryFlag);
				}
				#region Apply the ordering of the current sort node.
				if (QueryContext.SortNode != null)
				{
					QueryContext.SortNode.Ordering.Apply<TItem>(
						ref ps, out succeeded);
					if (!succeeded)
						return null;
				}
				#endregion
				#endregion
				#region Append the orderings of the indirect search properties.
				// Excluded nodes and nodes already in AppliedNodes are skipped, so each remaining
				// name adds at most one ordering.
				if ((filterNames != null) && (filterNames.Length > 0))
				{
					var store = QueryContext.PropertyNodes;
					var dps = store.Where(d => filterNames.Contains(d.Name));
					var set = QueryContext.AppliedNodes;
					foreach (var prop in dps)
					{
						if ((prop.IsExcluded) ||
							(prop.Parent != null) && prop.Parent.IsExcluded)
							continue;
						bool found = false;
						foreach (var property in set)
						{
							if (property.Name == prop.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							prop.Ordering.Append<TItem>(ref ps, QueryContext.SortAscending,
								out AppendResult result, out succeeded);
							if (!succeeded)
								return null;
						}
					}
				}
				#endregion
				#region Filter the search text to get retrieval node list.
				Expression<Func<TItem, bool>> filter = null;
				Func<TItem, bool> filterDelegate = null;
				Func<TItem, bool> combinedDelegate = null;
				// Reusing FilterExpression's parameter keeps the combined lambda valid; a fresh
				// parameter here would leave the joined body referring to an unbound parameter.
				var parameter = FilterExpression != null ? FilterExpression.Parameters[0] : DefaultParameter != null ? DefaultParameter : DefaultParameter = Expression.Parameter(typeof(TItem), "d");
				BuildFilter(entry,
					filterNames, parameter, out filter, out filterDelegate, out succeeded);
				if (!succeeded)
					return null;
				if (FilterExpression != null)
				{
					if (filter != null)
					{
						var body = Expression.AndAlso(filter.Body, FilterExpression.Body);
						filter = Expression.Lambda<Func<TItem, bool>>(body, parameter);
						combinedDelegate = d => filterDelegate(d) && FilterDelegate(d);
					}
					else
					{
						filter = FilterExpression;
						filterDelegate = FilterDelegate;
					}
				}
				if (filter != null)
				{
					if (ps is IQueryable<TItem>)
						ps = (ps as IQueryable<TItem>).Where(filter);
					else
						ps = ps.Where(combinedDelegate != null ?
							combinedDelegate : filterDelegate);
				}
				return ps;
				#endregion
			}
		}
		#endregion
		#region public partial class BaseNameQuery<TItem>: QueryBase<TItem> where TItem: IFileEntry
		public partial class BaseNameQuery<ItemType>: QueryBase<ItemType> where
		ItemType: IFileEntry
		{
			#region protected string[] SelectedNames = null;
			/// <summary>
			/// Holds the names passed to the constructor. A null value is kept as is.
			/// </summary>
			protected string[] SelectedNames = null;
			#endregion
			#region public BaseNameQuery(string[] names)
			public  BaseNameQuery(string[] names)
			{
				SelectedNames = names;
			}
			#endregion
			/// <summary>
			/// The clone receives the same array reference and the current ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new BaseNameQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}
		}
		#endregion
	}
	#endregion
}
