/*
 * Builds sorted and filtered sequences of file entries through query classes nested in
 * FileListFilter, each derived from FileQueryBase. Each Enumerate override first orders Source by
 * one key of the entry. When Source is IQueryable it uses an expression tree so a query provider
 * can translate it; otherwise it uses an in-memory delegate. The context's base order column and
 * any requested, not yet sorted, non-aggregated columns then refine that order. BuildPredicate
 * supplies a filter, which is ANDed with FilterExpression when both exist and applied with Where,
 * and any step that clears __Continue makes Enumerate return null at once.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	
	public partial class FileListFilter : System.Windows.DependencyObject, IPagedDocument
	{
		#region Full-featured file system browser
		public partial class IntKeyQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			#region LinqToObject Sorting
			
			/// <summary>
			/// Orders by the nullable int key __1340673056 read through FileEntry2, with nulls
			/// first in ascending order by the default comparer. FilterNames selects both the extra
			/// sort columns and the filter columns. In the in-memory path an item that is not a
			/// FileEntry2 makes the as cast yield null, so reading the key throws once the sort is
			/// enumerated.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry __Output, out bool __Continue)
			{
				// d carries the sequence from stage to stage; every stage only wraps it lazily, so
				// no item is read until the caller enumerates the result.
				IEnumerable<ItemType> d;
				__Continue = true;
				// apply the base sorting
				if (QueryContext.SortAscending) {
					// A query provider can only translate an expression tree, not a compiled
					// delegate, so the IQueryable case builds the key selector by hand.
					if(Source is IQueryable<ItemType>) {
						var __Queryable=Source.AsQueryable();
						// lambda x => x.get___1340673056
						var __Parameter_x=Expression.Parameter(typeof(ItemType), "d");
						// The getter's MethodInfo is looked up with an empty Type[] so only the
						// parameterless accessor matches, public or not; if GetMethod finds
						// nothing it returns null and Expression.Property throws.
						var __Expression_x_get___1340673056=Expression.Property(
							Expression.TypeAs(__Parameter_x, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2).GetMethod("get___1340673056", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
						// The lambda's result type must equal the property type int?, otherwise
						// Expression.Lambda throws an ArgumentException.
						var __Expression_x_get___1340673056_AsQueryable=
							Expression.Lambda<Func<ItemType, int?>>(
								__Expression_x_get___1340673056,
								new ParameterExpression[]{__Parameter_x});
						// OrderBy here returns an IOrderedQueryable, so the later d is IQueryable
						// test still takes the provider path.
						d=Queryable.OrderBy(__Queryable, __Expression_x_get___1340673056_AsQueryable);
					}
					else {
						// Same key as the tree above, but as a delegate run by LINQ to Objects.
						d=Enumerable.OrderBy(
								Source,
								x => (x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2).__1340673056);
					}
				} else {
					// Mirror of the ascending branch; only OrderByDescending differs.
					if(Source is IQueryable<ItemType>) {
						var __Queryable=Source.AsQueryable();
						// lambda x => x.get___1340673056
						var __Parameter_x=Expression.Parameter(typeof(ItemType), "d");
						var __Expression_x_get___1340673056=Expression.Property(
							Expression.TypeAs(__Parameter_x, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2).GetMethod("get___1340673056", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
						var __Expression_x_get___1340673056_AsQueryable=
							Expression.Lambda<Func<ItemType, int?>>(
								__Expression_x_get___1340673056,
								new ParameterExpression[]{__Parameter_x});
						d=Queryable.OrderByDescending(__Queryable, __Expression_x_get___1340673056_AsQueryable);
					}
					else {
						d=Enumerable.OrderByDescending(
								Source,
								x => (x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2).__1340673056);
					}
				}
				// do the base column sorting, if any ...
				if(QueryContext.BaseOrderColumn != null)
				{
					// ApplySort may replace d through ref; when it clears __Continue the method
					// stops and hands back null rather than a partly built sequence.
					QueryContext.BaseOrderColumn.Sorter.ApplySort<ItemType>(ref d, out __Continue);
					if(!__Continue) return null;
				}
				// do our column sorting, if any ...
				if(FilterNames != null && FilterNames.Length > 0)
				{
					// collect the columns that require sorting
					var __RequiredColumns=
						from __column in QueryContext.Columns
						where
							FilterNames.Contains(__column.Name)/*columns names requested*/
						select __column;
					// collect the columns that are already sorted
					var __PreSortedColumns=QueryContext.PreSortedColumns;
					// those that are not yet sorted;
					foreach(var __UnsortedColumn in
						from __sortme in __RequiredColumns where
							// is not an aggregated column
							!__sortme.IsAggregated && (__sortme.Definition == null || !__sortme.Definition.IsAggregated) &&
							// not yet sorted
							!__PreSortedColumns.Any(__sorted => __sorted.Name == __sortme.Name)
						select __sortme)
					{
						AppendResult __AppendResult;
						// Columns are appended in the order of QueryContext.Columns, not of
						// FilterNames, and in the same direction as the base sort. For example,
						// with FilterNames {Size, Name}, Columns Name, Size, Date and Name already
						// presorted, only Size is appended.
						__UnsortedColumn.Sorter.Append<ItemType>(ref d, QueryContext.SortAscending, out __AppendResult, out __Continue);
						if(!__Continue) return null;
					}
				}
				Expression<Func<ItemType, bool>> __FilterPredicate=null;
				Func<ItemType, bool> __Filter=null;
				Func<ItemType, bool> __CombinedFilter=null;
				ParameterExpression __Parameter_d;
				// Reusing FilterExpression's own parameter lets its body be ANDed with the built
				// predicate under one ParameterExpression; a second parameter object would leave
				// one body's references unbound.
				if(FilterExpression!=null) __Parameter_d=FilterExpression.Parameters[0];
				else {
					// The fallback parameter is created once and kept in the field, so later calls
					// build predicates over the same instance.
					if(parameter==null) parameter=Expression.Parameter(typeof(ItemType), "d");
					__Parameter_d=parameter;
				}
				// ... and apply specific filtering, if any
				BuildPredicate(__Output, FilterNames/*columns names requested*/, __Parameter_d, out __FilterPredicate, out __Filter, out __Continue);
				// A cleared __Continue from BuildPredicate aborts before any filter is applied.
				if(!__Continue) return null;
				// ... and then overlay any composing filter expression
				if(FilterExpression!=null) {
					if(__FilterPredicate!=null) {
						// AndAlso short-circuits, so FilterExpression's body runs only for items
						// the built predicate accepts.
						var __NewBody=Expression.AndAlso(__FilterPredicate.Body,FilterExpression.Body);
						__FilterPredicate=Expression.Lambda<Func<ItemType,bool>>(__NewBody,__Parameter_d);
						// The tree is only used for IQueryable input, so the in-memory path needs
						// this matching delegate pair.
						__CombinedFilter=x => __Filter(x) && this.FilterPredicate(x);
					} else {
						// With no predicate of its own, the composing expression and its delegate
						// are used alone.
						__FilterPredicate=FilterExpression;
						__Filter=FilterPredicate;
					}
				}
				// ... and return the filtered query
				if(__FilterPredicate!=null)
				{
					// The form of d after sorting, not of Source, decides the branch, since a
					// Sorter may have turned a queryable into an in-memory sequence.
					if(d is IQueryable<ItemType>) d=d.AsQueryable().Where(__FilterPredicate);
					else {
						// The combined delegate is preferred; when it is null, __Filter holds
						// either the built filter or FilterPredicate.
						d=Enumerable.Where(d,(__CombinedFilter??__Filter));
					}
				}
				// If neither filter exists, the sorted sequence comes back unfiltered.
				return d;
			}
			#endregion
		}
		#endregion
		#region Full-featured file system browser
		/// <summary>
		/// Orders by the string key __1123658831, read by treating the entry as FileEntry2 and then
		/// FileRecord29; the names given to the constructor pick the extra sort and filter columns.
		/// </summary>
		public class NameOrderedQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Null or an empty array skips the extra column sorting; the array is still passed to
			/// BuildPredicate either way.
			/// </summary>
			protected string[] nameFilter = null;
			
			/// <summary>
			/// Only the array reference is stored, so later changes the caller makes to the array
			/// show up in this query.
			/// </summary>
			public NameOrderedQuery(string[] names)
			{
				nameFilter = names;
			}
			
			/// <summary>
			/// The initializer carries over only the name array, which is shared and not copied,
			/// and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListFilter.NameOrderedQuery<ItemType>(nameFilter){ParameterExpr = ParameterExpr};
			}
			
			#region LinqToObject Sorting
			
			/// <summary>
			/// Same pipeline as IntKeyQuery.Enumerate, with a string base key and nameFilter as the
			/// requested column names.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry __Output, out bool __Continue)
			{
				IEnumerable<ItemType> d;
				__Continue = true;
				// apply the base sorting
				if (QueryContext.SortAscending) {
					if(Source is IQueryable<ItemType>) {
						var __Queryable=Source.AsQueryable();
						// lambda x => x.get___1123658831
						var __Parameter_x=Expression.Parameter(typeof(ItemType), "d");
						// The getter comes from FileRecord29 while the instance expression is
						// typed as FileEntry2, and the lambda result type is string to match that
						// getter.
						var __Expression_x_get___1123658831=Expression.Property(
							Expression.TypeAs(__Parameter_x, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).GetMethod("get___1123658831", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
						var __Expression_x_get___1123658831_AsQueryable=
							Expression.Lambda<Func<ItemType, string>>(
								__Expression_x_get___1123658831,
								new ParameterExpression[]{__Parameter_x});
						d=Queryable.OrderBy(__Queryable, __Expression_x_get___1123658831_AsQueryable);
					}
					else {
						// The explicit cast to FileRecord29 throws if an entry is not one; string
						// keys are ordered by the default string comparer.
						d=Enumerable.OrderBy(
								Source,
								x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__1123658831);
					}
				} else {
					if(Source is IQueryable<ItemType>) {
						var __Queryable=Source.AsQueryable();
						// lambda x => x.get___1123658831
						var __Parameter_x=Expression.Parameter(typeof(ItemType), "d");
						var __Expression_x_get___1123658831=Expression.Property(
							Expression.TypeAs(__Parameter_x, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).GetMethod("get___1123658831", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
						var __Expression_x_get___1123658831_AsQueryable=
							Expression.Lambda<Func<ItemType, string>>(
								__Expression_x_get___1123658831,
								new ParameterExpression[]{__Parameter_x});
						d=Queryable.OrderByDescending(__Queryable, __Expression_x_get___1123658831_AsQueryable);
					}
					else {
						d=Enumerable.OrderByDescending(
								Source,
								x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__1123658831);
					}
				}
				// do the base column sorting, if any ...
				if(QueryContext.BaseOrderColumn != null)
				{
					// A cleared __Continue from the base column sorter ends the call with null.
					QueryContext.BaseOrderColumn.Sorter.ApplySort<ItemType>(ref d, out __Continue);
					if(!__Continue) return null;
				}
				// do our column sorting, if any ...
				if(nameFilter != null && nameFilter.Length > 0)
				{
					// collect the columns that require sorting
					var __RequiredColumns=
						from __column in QueryContext.Columns
						where
							nameFilter.Contains(__column.Name)/*columns names requested*/
						select __column;
					// collect the columns that are already sorted
					var __PreSortedColumns=QueryContext.PreSortedColumns;
					// those that are not yet sorted;
					foreach(var __UnsortedColumn in
						from __sortme in __RequiredColumns where
							// is not an aggregated column
							!__sortme.IsAggregated && (__sortme.Definition == null || !__sortme.Definition.IsAggregated) &&
							// not yet sorted
							!__PreSortedColumns.Any(__sorted => __sorted.Name == __sortme.Name)
						select __sortme)
					{
						AppendResult __AppendResult;
						// Every listed column that is neither aggregated itself nor defined as
						// aggregated, and not already presorted, is appended in the base sort's
						// direction.
						__UnsortedColumn.Sorter.Append<ItemType>(ref d, QueryContext.SortAscending, out __AppendResult, out __Continue);
						if(!__Continue) return null;
					}
				}
				Expression<Func<ItemType, bool>> __FilterPredicate=null;
				Func<ItemType, bool> __Filter=null;
				Func<ItemType, bool> __CombinedFilter=null;
				ParameterExpression __Parameter_d;
				// The composing expression's parameter takes priority so that both predicate
				// bodies share one parameter.
				if(FilterExpression!=null) __Parameter_d=FilterExpression.Parameters[0];
				else {
					if(parameter==null) parameter=Expression.Parameter(typeof(ItemType), "d");
					__Parameter_d=parameter;
				}
				// ... and apply specific filtering, if any
				BuildPredicate(__Output, nameFilter/*columns names requested*/, __Parameter_d, out __FilterPredicate, out __Filter, out __Continue);
				if(!__Continue) return null;
				// ... and then overlay any composing filter expression
				if(FilterExpression!=null) {
					if(__FilterPredicate!=null) {
						var __NewBody=Expression.AndAlso(__FilterPredicate.Body,FilterExpression.Body);
						__FilterPredicate=Expression.Lambda<Func<ItemType,bool>>(__NewBody,__Parameter_d);
						// Used only on the in-memory path; the tree built on the line above serves
						// IQueryable input.
						__CombinedFilter=x => __Filter(x) && this.FilterPredicate(x);
					} else {
						__FilterPredicate=FilterExpression;
						__Filter=FilterPredicate;
					}
				}
				// ... and return the filtered query
				if(__FilterPredicate!=null)
				{
					// A sequence that is still queryable gets the expression tree so the provider
					// can translate the filter.
					if(d is IQueryable<ItemType>) d=d.AsQueryable().Where(__FilterPredicate);
					else {
						d=Enumerable.Where(d,(__CombinedFilter??__Filter));
					}
				}
				return d;
			}
			#endregion
		}
		#endregion
		#region Full-featured file system browser
		/// <summary>
		/// Identical pipeline to NameOrderedQuery except that the base order key is the string
		/// __187430618 read through FileRecord29.
		/// </summary>
		public class AltNameOrderedQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Requested column names; null or empty skips the extra sorting.
			/// </summary>
			protected string[] nameFilter = null;
			
			public AltNameOrderedQuery(string[] names)
			{
				nameFilter = names;
			}
			
			/// <summary>
			/// The clone shares the same name array and copies ParameterExpr; nothing else is set
			/// here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListFilter.AltNameOrderedQuery<ItemType>(nameFilter){ParameterExpr = ParameterExpr};
			}
			
			#region LinqToObject Sorting
			
			/// <summary>
			/// Sorts by __187430618, then applies base column sorting, requested column sorting and
			/// the combined filter in that order.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry __Output, out bool __Continue)
			{
				IEnumerable<ItemType> d;
				__Continue = true;
				// apply the base sorting
				if (QueryContext.SortAscending) {
					if(Source is IQueryable<ItemType>) {
						var __Queryable=Source.AsQueryable();
						// lambda x => x.get___187430618
						var __Parameter_x=Expression.Parameter(typeof(ItemType), "d");
						var __Expression_x_get___187430618=Expression.Property(
							Expression.TypeAs(__Parameter_x, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).GetMethod("get___187430618", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
						var __Expression_x_get___187430618_AsQueryable=
							Expression.Lambda<Func<ItemType, string>>(
								__Expression_x_get___187430618,
								new ParameterExpression[]{__Parameter_x});
						d=Queryable.OrderBy(__Queryable, __Expression_x_get___187430618_AsQueryable);
					}
					else {
						// In-memory key selector; the cast to FileRecord29 throws for entries of
						// any other type.
						d=Enumerable.OrderBy(
								Source,
								x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__187430618);
					}
				} else {
					if(Source is IQueryable<ItemType>) {
						var __Queryable=Source.AsQueryable();
						// lambda x => x.get___187430618
						var __Parameter_x=Expression.Parameter(typeof(ItemType), "d");
						var __Expression_x_get___187430618=Expression.Property(
							Expression.TypeAs(__Parameter_x, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)),
							typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29).GetMethod("get___187430618", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]{}, null));
						var __Expression_x_get___187430618_AsQueryable=
							Expression.Lambda<Func<ItemType, string>>(
								__Expression_x_get___187430618,
								new ParameterExpression[]{__Parameter_x});
						d=Queryable.OrderByDescending(__Queryable, __Expression_x_get___187430618_AsQueryable);
					}
					else {
						d=Enumerable.OrderByDescending(
								Source,
								x => ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)(x as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)).__187430618);
					}
				}
				// do the base column sorting, if any ...
				if(QueryContext.BaseOrderColumn != null)
				{
					// Stops with null as soon as the base sorter reports it cannot continue.
					QueryContext.BaseOrderColumn.Sorter.ApplySort<ItemType>(ref d, out __Continue);
					if(!__Continue) return null;
				}
				// do our column sorting, if any ...
				if(nameFilter != null && nameFilter.Length > 0)
				{
					// collect the columns that require sorting
					var __RequiredColumns=
						from __column in QueryContext.Columns
						where
							nameFilter.Contains(__column.Name)/*columns names requested*/
						select __column;
					// collect the columns that are already sorted
					var __PreSortedColumns=QueryContext.PreSortedColumns;
					// those that are not yet sorted;
					foreach(var __UnsortedColumn in
						from __sortme in __RequiredColumns where
							// is not an aggregated column
							!__sortme.IsAggregated && (__sortme.Definition == null || !__sortme.Definition.IsAggregated) &&
							// not yet sorted
							!__PreSortedColumns.Any(__sorted => __sorted.Name == __sortme.Name)
						select __sortme)
					{
						AppendResult __AppendResult;
						// Each column appended here becomes a further sort level on top of the
						// orderings already applied.
						__UnsortedColumn.Sorter.Append<ItemType>(ref d, QueryContext.SortAscending, out __AppendResult, out __Continue);
						if(!__Continue) return null;
					}
				}
				Expression<Func<ItemType, bool>> __FilterPredicate=null;
				Func<ItemType, bool> __Filter=null;
				Func<ItemType, bool> __CombinedFilter=null;
				ParameterExpression __Parameter_d;
				if(FilterExpression!=null) __Parameter_d=FilterExpression.Parameters[0];
				else {
					// Cached so repeated calls build predicates over the same parameter.
					if(parameter==null) parameter=Expression.Parameter(typeof(ItemType), "d");
					__Parameter_d=parameter;
				}
				// ... and apply specific filtering, if any
				BuildPredicate(__Output, nameFilter/*columns names requested*/, __Parameter_d, out __FilterPredicate, out __Filter, out __Continue);
				if(!__Continue) return null;
				// ... and then overlay any composing filter expression
				if(FilterExpression!=null) {
					if(__FilterPredicate!=null) {
						var __NewBody=Expression.AndAlso(__FilterPredicate.Body,FilterExpression.Body);
						__FilterPredicate=Expression.Lambda<Func<ItemType,bool>>(__NewBody,__Parameter_d);
						__CombinedFilter=x => __Filter(x) && this.FilterPredicate(x);
					} else {
						__FilterPredicate=FilterExpression;
						__Filter=FilterPredicate;
					}
				}
				// ... and return the filtered query
				if(__FilterPredicate!=null)
				{
					if(d is IQueryable<ItemType>) d=d.AsQueryable().Where(__FilterPredicate);
					else {
						// Falls back to __Filter when no combined delegate was built.
						d=Enumerable.Where(d,(__CombinedFilter??__Filter));
					}
				}
				return d;
			}
			#endregion
		}
		#endregion
		#region Full-featured file system browser
		public partial class NameFilterQuery<ItemType> : FileListFilter.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names handed to the constructor; the array is shared, not copied.
			/// </summary>
			protected string[] SelectedNames = null;
			
			public NameFilterQuery(string[] names)
			{
				SelectedNames = names;
			}
			
			/// <summary>
			/// The clone reuses the same names array and ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListFilter.NameFilterQuery<ItemType>(SelectedNames){ParameterExpr = ParameterExpr};
			}
		}
		#endregion
	}
}
#pragma warning restore 1591
