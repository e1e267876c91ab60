/*
 * Builds the sorted and filtered sequences behind a file list. Each query first orders its Source
 * by one key read from AudioRecord, ascending or descending as QueryContext.IsAscending says. It
 * builds an expression tree when Source is IQueryable and uses a delegate otherwise. Enumerate
 * then lets the context's primary sort node apply its chain and appends a secondary sort for each
 * selected node that is not excluded and not yet applied. Finally it merges BuildPredicate's
 * result with any FilterExpression into one Where, and any failing step makes it return null with
 * success false.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using GarreLix.FileSystem.Data;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
public partial class FileListView : DependencyObject,  IPagedDocument {


	public partial class NameSortQuery<ItemType> : FileQueryBase<ItemType>
	where ItemType : IFileEntry	{

		/// <summary>
		/// Orders by a string key, then chains further sorts and filters onto the same deferred
		/// sequence; nothing runs until the caller enumerates the result.
		/// </summary>
		public override IEnumerable<ItemType> Enumerate (IFileEntry entry, out bool success)
		{
			// Set up front so a run with no primary chain, no appended nodes and a succeeding
			// BuildPredicate reports success; later steps can only turn it to false.
			success = true;
			IEnumerable<ItemType> result;
			AppendResult appendResult;
			if (QueryContext.IsAscending) {
				// The expression-tree route keeps the ordering in a form the query provider can
				// translate, while a plain delegate would only work in memory.
				if (Source is IQueryable<ItemType>) {
					// Queryable.AsQueryable hands back the source itself when it already
					// implements IQueryable<ItemType>, so this adds no wrapper.
					var query = ((IQueryable<ItemType>)Source).AsQueryable();
					var itemParam = Expression.Parameter(typeof(ItemType), "d");
					// GetMethod finds the parameterless instance getter, public or not, and
					// Expression.Property accepts that accessor in place of a property; TypeAs
					// mirrors the "as" cast in the delegate branch.
					var keyProperty = Expression.Property(Expression.TypeAs(itemParam, typeof(AudioRecord)), typeof(AudioRecord).GetMethod("get___733666463", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
					result = Queryable.OrderBy<ItemType, string>(query, Expression.Lambda<Func<ItemType, string>>(keyProperty, itemParam));
				}
			else result = Enumerable.OrderBy<ItemType, string>(Source, (ItemType d) => (d as AudioRecord).__733666463);
			} else {
			if (Source is IQueryable<ItemType>) {
					var query = ((IQueryable<ItemType>)Source).AsQueryable();
					var itemParam = Expression.Parameter(typeof(ItemType), "d");
					var keyProperty = Expression.Property(Expression.TypeAs(itemParam, typeof(AudioRecord)), typeof(AudioRecord).GetMethod("get___733666463", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
					result = Queryable.OrderByDescending<ItemType, string>(query, Expression.Lambda<Func<ItemType, string>>(keyProperty, itemParam));
				}
			else result = Enumerable.OrderByDescending<ItemType, string>(Source, (ItemType d) => (d as AudioRecord).__733666463);
			};

			// ApplyChain may replace result through ref; on failure the method stops here and the
			// partly built sequence is dropped.
			if (QueryContext.PrimarySortNode != null) {
				QueryContext.PrimarySortNode.Sorter.ApplyChain<ItemType>(ref result, out success);
				if (!success) return null;
			}

			// With no FilterNames, only the main key and the primary chain decide the order.
			if (FilterNames != null && FilterNames.Length > 0) {
				var sortNodes = QueryContext.SortNodes;
			var selected = sortNodes.Where(d => FilterNames.Contains(d.Name));
				var applied = QueryContext.AppliedSortNodes;
				foreach (var node in selected) {
					// A node is skipped when it or its direct parent is excluded; only one level
					// up is checked.
					if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) continue;
					var found = false;
					// Example: FilterNames {"A","B"} and an applied node named "A" leave only B to
					// append. A node already applied is never appended twice.
					foreach (var existing in applied) {
						if (existing.Name == node.Name) {
							found = true;
							break;
						}
					}

					if (!found) {
						// Each appended sort uses the same direction as the main key, so a
						// descending list sorts its secondary keys descending as well.
						node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out success); if (!success) return null;		
					};
				}
			}

			Expression<Func<ItemType, bool>> predicate = null;
			Func<ItemType, bool> itemFilter = null;
			Func<ItemType, bool> filter = null;

			// When FilterExpression exists, its own parameter is reused so BuildPredicate's body
			// and FilterExpression.Body refer to one parameter, which the merged lambda below
			// needs. Otherwise a parameter is created once, cached in the field and reused on
			// later calls.
			var param = FilterExpression == null ? (parameter == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0];

			// BuildPredicate may leave predicate null, which means no filtering unless
			// FilterExpression supplies one.
			BuildPredicate(entry, FilterNames, param, out predicate, out itemFilter, out success);
			if (!success) return null;
			
			if (FilterExpression != null) {
				if (predicate != null) {
					// Both bodies share param, so the AndAlso lambda is well formed; the delegate
					// pair is combined in step so both routes filter alike.
					var body = Expression.AndAlso(predicate.Body, FilterExpression.Body);
					predicate = Expression.Lambda<Func<ItemType, bool>>(body, param);
					filter = s => itemFilter(s) && FilterPredicate(s);
				} else {
					// With nothing from BuildPredicate, the stored filter is used as is, in
					// expression and delegate form.
					predicate = FilterExpression;
					itemFilter = FilterPredicate;
				};
			};

			if (predicate != null) {
				// The type is tested after the sorts were appended, since they may have changed
				// result; an IQueryable gets the expression and anything else gets the delegate.
				if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).Where(predicate);
				else result = Enumerable.Where(result, filter ?? itemFilter);
			};

			return result;
		}
	}


	public class LabelSortQuery<ItemType> : FileQueryBase<ItemType>
	where ItemType : IFileEntry	{
	
		/// <summary>
		/// Names of sort nodes to append after the main key and to pass to BuildPredicate; null or
		/// empty turns both uses off.
		/// </summary>
		protected string[] FilterNames = null;
	
		public LabelSortQuery(string[] filterNames)
		{
			FilterNames = filterNames;
		}
		
		/// <summary>
		/// The clone shares the same FilterNames array and carries ParameterExpr over; other state
		/// starts fresh.
		/// </summary>
		public override IQueryCopy Clone ()
		{
			return new LabelSortQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
		}
		


		public override IEnumerable<ItemType> Enumerate (IFileEntry entry, out bool success)
		{
			success = true;
			IEnumerable<ItemType> result;
			AppendResult appendResult;
			if (QueryContext.IsAscending) {
				if (Source is IQueryable<ItemType>) {
					var query = ((IQueryable<ItemType>)Source).AsQueryable();
					var itemParam = Expression.Parameter(typeof(ItemType), "d");
					// The same lookup as in NameSortQuery, but for another string member of
					// AudioRecord, giving this query its own primary key.
					var keyProperty = Expression.Property(Expression.TypeAs(itemParam, typeof(AudioRecord)), typeof(AudioRecord).GetMethod("get__588733331", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
					result = Queryable.OrderBy<ItemType, string>(query, Expression.Lambda<Func<ItemType, string>>(keyProperty, itemParam));
				}
			else result = Enumerable.OrderBy<ItemType, string>(Source, (ItemType d) => (d as AudioRecord)._588733331);
			} else {
			if (Source is IQueryable<ItemType>) {
					var query = ((IQueryable<ItemType>)Source).AsQueryable();
					var itemParam = Expression.Parameter(typeof(ItemType), "d");
					var keyProperty = Expression.Property(Expression.TypeAs(itemParam, typeof(AudioRecord)), typeof(AudioRecord).GetMethod("get__588733331", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
					result = Queryable.OrderByDescending<ItemType, string>(query, Expression.Lambda<Func<ItemType, string>>(keyProperty, itemParam));
				}
			else result = Enumerable.OrderByDescending<ItemType, string>(Source, (ItemType d) => (d as AudioRecord)._588733331);
			};

			if (QueryContext.PrimarySortNode != null) {
				QueryContext.PrimarySortNode.Sorter.ApplyChain<ItemType>(ref result, out success);
				if (!success) return null;
			}

			// Each step from here on matches NameSortQuery.Enumerate, so a change to the sort or
			// filter rules must be made in all three.
			if (FilterNames != null && FilterNames.Length > 0) {
				var sortNodes = QueryContext.SortNodes;
			var selected = sortNodes.Where(d => FilterNames.Contains(d.Name));
				var applied = QueryContext.AppliedSortNodes;
				foreach (var node in selected) {
					if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) continue;
					var found = false;
					foreach (var existing in applied) {
						if (existing.Name == node.Name) {
							found = true;
							break;
						}
					}

					if (!found) {
						node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out success); if (!success) return null;		
					};
				}
			}

			Expression<Func<ItemType, bool>> predicate = null;
			Func<ItemType, bool> itemFilter = null;
			Func<ItemType, bool> filter = null;

			// The cached parameter stays on this instance, so repeated calls build predicates over
			// the same ParameterExpression.
			var param = FilterExpression == null ? (parameter == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0];

			BuildPredicate(entry, FilterNames, param, out predicate, out itemFilter, out success);
			if (!success) return null;
			
			if (FilterExpression != null) {
				if (predicate != null) {
					var body = Expression.AndAlso(predicate.Body, FilterExpression.Body);
					predicate = Expression.Lambda<Func<ItemType, bool>>(body, param);
					filter = s => itemFilter(s) && FilterPredicate(s);
				} else {
					predicate = FilterExpression;
					itemFilter = FilterPredicate;
				};
			};

			if (predicate != null) {
				if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).Where(predicate);
				else result = Enumerable.Where(result, filter ?? itemFilter);
			};

			return result;
		}
	}


	/// <summary>
	/// Orders by a nullable TimeSpan key taken from AudioRecord; the rest of Enumerate follows the
	/// other queries.
	/// </summary>
	public class DurationSortQuery<ItemType> : FileQueryBase<ItemType>
	where ItemType : IFileEntry	{
	
		protected string[] FilterNames = null;
	
		public DurationSortQuery(string[] filterNames)
		{
			FilterNames = filterNames;
		}
		
		public override IQueryCopy Clone ()
		{
			return new DurationSortQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
		}
		


		public override IEnumerable<ItemType> Enumerate (IFileEntry entry, out bool success)
		{
			success = true;
			IEnumerable<ItemType> result;
			AppendResult appendResult;
			if (QueryContext.IsAscending) {
				if (Source is IQueryable<ItemType>) {
					var query = ((IQueryable<ItemType>)Source).AsQueryable();
					var itemParam = Expression.Parameter(typeof(ItemType), "d");
					var keyProperty = Expression.Property(Expression.TypeAs(itemParam, typeof(AudioRecord)), typeof(AudioRecord).GetMethod("get___1564892966", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
					// The lambda's return type must match the getter's Nullable<TimeSpan> type
					// exactly, or Expression.Lambda rejects the body.
					result = Queryable.OrderBy<ItemType, Nullable<TimeSpan>>(query, Expression.Lambda<Func<ItemType, Nullable<TimeSpan>>>(keyProperty, itemParam));
				}
			else result = Enumerable.OrderBy<ItemType, Nullable<TimeSpan>>(Source, (ItemType d) => (d as AudioRecord).__1564892966);
			} else {
			if (Source is IQueryable<ItemType>) {
					var query = ((IQueryable<ItemType>)Source).AsQueryable();
					var itemParam = Expression.Parameter(typeof(ItemType), "d");
					var keyProperty = Expression.Property(Expression.TypeAs(itemParam, typeof(AudioRecord)), typeof(AudioRecord).GetMethod("get___1564892966", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
					result = Queryable.OrderByDescending<ItemType, Nullable<TimeSpan>>(query, Expression.Lambda<Func<ItemType, Nullable<TimeSpan>>>(keyProperty, itemParam));
				}
			else result = Enumerable.OrderByDescending<ItemType, Nullable<TimeSpan>>(Source, (ItemType d) => (d as AudioRecord).__1564892966);
			};

			if (QueryContext.PrimarySortNode != null) {
				QueryContext.PrimarySortNode.Sorter.ApplyChain<ItemType>(ref result, out success);
				if (!success) return null;
			}

			if (FilterNames != null && FilterNames.Length > 0) {
				var sortNodes = QueryContext.SortNodes;
			var selected = sortNodes.Where(d => FilterNames.Contains(d.Name));
				var applied = QueryContext.AppliedSortNodes;
				foreach (var node in selected) {
					if (node.IsExcluded || (node.Parent != null && node.Parent.IsExcluded)) continue;
					var found = false;
					foreach (var existing in applied) {
						if (existing.Name == node.Name) {
							found = true;
							break;
						}
					}

					if (!found) {
						node.Sorter.Append<ItemType>(ref result, new bool?(QueryContext.IsAscending), out appendResult, out success); if (!success) return null;		
					};
				}
			}

			Expression<Func<ItemType, bool>> predicate = null;
			Func<ItemType, bool> itemFilter = null;
			Func<ItemType, bool> filter = null;

			var param = FilterExpression == null ? (parameter == null ? parameter = Expression.Parameter(typeof(ItemType), "d") : parameter) : FilterExpression.Parameters[0];

			BuildPredicate(entry, FilterNames, param, out predicate, out itemFilter, out success);
			if (!success) return null;
			
			if (FilterExpression != null) {
				if (predicate != null) {
					var body = Expression.AndAlso(predicate.Body, FilterExpression.Body);
					predicate = Expression.Lambda<Func<ItemType, bool>>(body, param);
					filter = s => itemFilter(s) && FilterPredicate(s);
				} else {
					predicate = FilterExpression;
					itemFilter = FilterPredicate;
				};
			};

			if (predicate != null) {
				if (result is IQueryable<ItemType>) result = ((IQueryable<ItemType>)result).Where(predicate);
				else result = Enumerable.Where(result, filter ?? itemFilter);
			};

			return result;
		}
	}


	public partial class SizeSortQuery<ItemType> : FileQueryBase<ItemType>
	where ItemType : IFileEntry	{
	
		/// <summary>
		/// Only the constructor and Clone sit here; the key and Enumerate logic lie in the rest of
		/// the partial class.
		/// </summary>
		protected string[] FilterNames = null;
	
		public SizeSortQuery(string[] filterNames)
		{
			FilterNames = filterNames;
		}
		
		/// <summary>
		/// As in the other queries, the clone reuses the FilterNames array instead of copying it.
		/// </summary>
		public override IQueryCopy Clone ()
		{
			return new SizeSortQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
		}
		
	}
	

}
}
