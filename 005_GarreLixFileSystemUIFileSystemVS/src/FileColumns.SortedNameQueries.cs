/*
 * Defines query types nested in FileColumns that turn their Source into an ordered, filtered
 * sequence of file entries. The three QueryItems methods share one pipeline. They sort by a fixed
 * key of each item cast to FileRecord31, in the direction set by QueryContext._566407612. They
 * then let QueryContext._909329986 adjust the sequence, append each requested column not already
 * in QueryContext.__1125584296, and apply a filter from _147161953 joined with __1510851633. They
 * differ only in sort key and in whether FilterNames or Names lists the columns, and any failing
 * step sets succeeded to false and returns null.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Data;
	using System.Linq.Expressions;
	using System.Windows;
	using Expression = System.Linq.Expressions.Expression;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	#region FileColumns
	public partial class FileColumns : DependencyObject, IPagedDocument
	{
		public partial class HiddenOrderedQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Returns null with succeeded false as soon as a step reports failure; otherwise
			/// succeeded stays true and the ordered, appended and filtered items are returned.
			/// </summary>
			public override IEnumerable<ItemType> QueryItems(IFileEntry? entry, out bool succeeded)
			{
				IEnumerable<ItemType> source ;
				succeeded = true;
				IEnumerable<ItemType>? ordered ;
				source = this.Source;
				// True selects ascending order and false descending; the same flag is passed to
				// every Append below, so appended columns follow the primary direction.
				if(QueryContext._566407612 == true)
				
				{
					{
						// Queryable.OrderBy hands the key to the provider as an expression tree,
						// while Enumerable.OrderBy runs it in memory; the key selector assumes
						// every item is a FileRecord31, since as yields null for anything else.
						var queryable = source as IQueryable<ItemType>;
						if(queryable != null)
						
						{
							ordered = queryable.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord31)).__1947635438);
						}
						else
						{
							ordered = source.OrderBy(d => ((IFileEntry)(d as FileRecord31)).__1947635438);
						}
					}
				}
				else
				
				{
					{
						var queryable = source as IQueryable<ItemType>;
						if(queryable != null)
						
						{
							ordered = queryable.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).__1947635438);
						}
						else
						{
							ordered = source.OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).__1947635438);
						}
					}
				}
				// The null-forgiving operator holds because every branch above assigns ordered.
				IEnumerable<ItemType> items = ordered!;
				// When QueryContext._909329986 is set, its _377027632 may replace items through
				// the ref parameter, so later steps work on that result.
				if(QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
					if(succeeded == false)
					return null;
				}
				// A null or empty FilterNames skips column appending entirely.
				if(this.FilterNames != null && this.FilterNames.Length > 0)
				{
					FileNode[] allColumns = QueryContext._976691184;
					
					// Contains on a string array uses default string equality, which is ordinal
					// and case-sensitive.
					IEnumerable<FileNode> requestedColumns = allColumns.Where(d => (FilterNames.Contains(d.Name)));
					FileNode[] includedColumns = QueryContext.__1125584296;
					foreach(var column in requestedColumns)
					{
						// && binds tighter than ||, so a column is skipped when its own _213761316
						// is true, or when it has a _426120368 whose _213761316 is true.
						if(column._213761316 == true || column._426120368 != null && column._426120368._213761316 == true)
						continue;
						// Linear name match against the included columns; for example, with
						// FilterNames A and B and a column A already included, only B reaches
						// Append.
						bool alreadyIncluded = false;
						foreach(var included in includedColumns)
						{
							if(included.Name == column.Name)
							{
								alreadyIncluded = true;
								break;
							}
						}
						if(alreadyIncluded == false)
						{
							// Append takes items by ref and may replace it, so each appended
							// column builds on the previous result.
							column._377027632.Append(ref items, QueryContext._566407612, out AppendResult appendResult, out succeeded);
							if(succeeded == false)
							return null;
						}
					}
				}
				Expression<Func<ItemType, bool>>? filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				// Reusing the parameter of __1510851633 gives the filter from _147161953 and that
				// expression one shared ParameterExpression, which the AndAlso join below needs to
				// form a valid lambda; otherwise _1860837233 lazily caches a single parameter
				// named d for later calls.
				ParameterExpression parameter = __1510851633?.Parameters[0] ?? (_1860837233 ??= Expression.Parameter(typeof(ItemType), "d"));;
				_147161953(entry, FilterNames, parameter, out filterExpression, out filterPredicate, out succeeded);
				if(succeeded == false)
				return null;
				if(__1510851633 != null)
				{
					if(filterExpression != null)
					{
						var basePredicate = filterPredicate;
						// The tree and the delegate are combined side by side so the filter can
						// run either through an IQueryable provider or in memory.
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), parameter);
						// basePredicate captures the current delegate first; referencing
						// filterPredicate inside the lambda would capture the variable being
						// reassigned and make the delegate call itself.
						filterPredicate = d => basePredicate.Invoke(d) && __1488656347.Invoke(d);
					}
					else
					{
						// With no filter from _147161953, the __1510851633 and __1488656347 pair
						// is used unchanged.
						filterExpression = __1510851633;
						filterPredicate = __1488656347;
					}
				}
				if(filterExpression != null)
				items = items is IQueryable<ItemType> ? (items as IQueryable<ItemType>)!.Where(filterExpression) : items.Where(filterPredicate);
				return items;
			}
		}
		/// <summary>
		/// Runs the same pipeline as HiddenOrderedQuery, sorting by __208263238 and taking the
		/// appended columns and filter names from its own Names array.
		/// </summary>
		public class SortedNameQueryB<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[]? Names = null;
			public SortedNameQueryB(string[] names)
			{
				this.Names = names;
			}
			/// <summary>
			/// The clone shares the same Names array rather than copying it and carries over
			/// __1768156952; the initializer sets no other member.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SortedNameQueryB<ItemType>(Names)
				{
					__1768156952 = this.__1768156952,
				};
			}
			public override IEnumerable<ItemType> QueryItems(IFileEntry? entry, out bool succeeded)
			{
				IEnumerable<ItemType> source ;
				succeeded = true;
				IEnumerable<ItemType>? ordered ;
				source = this.Source;
				if(QueryContext._566407612 == true)
				
				{
					{
						var queryable = source as IQueryable<ItemType>;
						if(queryable != null)
						
						{
							// Only the key __208263238 differs here; the rest of the method
							// matches HiddenOrderedQuery.QueryItems step for step.
							ordered = queryable.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord31)).__208263238);
						}
						else
						{
							ordered = source.OrderBy(d => ((IFileEntry)(d as FileRecord31)).__208263238);
						}
					}
				}
				else
				
				{
					{
						var queryable = source as IQueryable<ItemType>;
						if(queryable != null)
						
						{
							ordered = queryable.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).__208263238);
						}
						else
						{
							ordered = source.OrderByDescending(d => ((IFileEntry)(d as FileRecord31)).__208263238);
						}
					}
				}
				IEnumerable<ItemType> items = ordered!;
				if(QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
					if(succeeded == false)
					return null;
				}
				// Names drives both the columns appended here and the filter built by _147161953
				// below.
				if(this.Names != null && this.Names.Length > 0)
				{
					FileNode[] allColumns = QueryContext._976691184;
					
					IEnumerable<FileNode> requestedColumns = allColumns.Where(d => (Names.Contains(d.Name)));
					FileNode[] includedColumns = QueryContext.__1125584296;
					foreach(var column in requestedColumns)
					{
						if(column._213761316 == true || column._426120368 != null && column._426120368._213761316 == true)
						continue;
						bool alreadyIncluded = false;
						foreach(var included in includedColumns)
						{
							if(included.Name == column.Name)
							{
								alreadyIncluded = true;
								break;
							}
						}
						if(alreadyIncluded == false)
						{
							column._377027632.Append(ref items, QueryContext._566407612, out AppendResult appendResult, out succeeded);
							if(succeeded == false)
							return null;
						}
					}
				}
				Expression<Func<ItemType, bool>>? filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				ParameterExpression parameter = __1510851633?.Parameters[0] ?? (_1860837233 ??= Expression.Parameter(typeof(ItemType), "d"));;
				_147161953(entry, Names, parameter, out filterExpression, out filterPredicate, out succeeded);
				if(succeeded == false)
				return null;
				if(__1510851633 != null)
				{
					if(filterExpression != null)
					{
						var basePredicate = filterPredicate;
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), parameter);
						filterPredicate = d => basePredicate.Invoke(d) && __1488656347.Invoke(d);
					}
					else
					{
						filterExpression = __1510851633;
						filterPredicate = __1488656347;
					}
				}
				if(filterExpression != null)
				items = items is IQueryable<ItemType> ? (items as IQueryable<ItemType>)!.Where(filterExpression) : items.Where(filterPredicate);
				return items;
			}
		}
		/// <summary>
		/// Same pipeline again, with _575200213 as the sort key and Names listing the columns and
		/// filter names.
		/// </summary>
		public class SortedNameQueryC<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			protected string[]? Names = null;
			public SortedNameQueryC(string[] names)
			{
				this.Names = names;
			}
			/// <summary>
			/// Like the other clones, shares the Names array and copies __1768156952.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new SortedNameQueryC<ItemType>(Names)
				{
					__1768156952 = this.__1768156952,
				};
			}
			public override IEnumerable<ItemType> QueryItems(IFileEntry? entry, out bool succeeded)
			{
				IEnumerable<ItemType> source ;
				succeeded = true;
				IEnumerable<ItemType>? ordered ;
				source = this.Source;
				// The direction flag is read once here and again for each Append, so it must not
				// change during a call.
				if(QueryContext._566407612 == true)
				
				{
					{
						var queryable = source as IQueryable<ItemType>;
						if(queryable != null)
						
						{
							ordered = queryable.AsQueryable().OrderBy(d => ((IFileEntry)(d as FileRecord31))._575200213);
						}
						else
						{
							ordered = source.OrderBy(d => ((IFileEntry)(d as FileRecord31))._575200213);
						}
					}
				}
				else
				
				{
					{
						var queryable = source as IQueryable<ItemType>;
						if(queryable != null)
						
						{
							ordered = queryable.AsQueryable().OrderByDescending(d => ((IFileEntry)(d as FileRecord31))._575200213);
						}
						else
						{
							ordered = source.OrderByDescending(d => ((IFileEntry)(d as FileRecord31))._575200213);
						}
					}
				}
				IEnumerable<ItemType> items = ordered!;
				if(QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632(ref items, out succeeded);
					if(succeeded == false)
					return null;
				}
				if(this.Names != null && this.Names.Length > 0)
				{
					FileNode[] allColumns = QueryContext._976691184;
					
					IEnumerable<FileNode> requestedColumns = allColumns.Where(d => (Names.Contains(d.Name)));
					FileNode[] includedColumns = QueryContext.__1125584296;
					foreach(var column in requestedColumns)
					{
						if(column._213761316 == true || column._426120368 != null && column._426120368._213761316 == true)
						continue;
						bool alreadyIncluded = false;
						foreach(var included in includedColumns)
						{
							if(included.Name == column.Name)
							{
								alreadyIncluded = true;
								break;
							}
						}
						if(alreadyIncluded == false)
						{
							column._377027632.Append(ref items, QueryContext._566407612, out AppendResult appendResult, out succeeded);
							if(succeeded == false)
							return null;
						}
					}
				}
				Expression<Func<ItemType, bool>>? filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				ParameterExpression parameter = __1510851633?.Parameters[0] ?? (_1860837233 ??= Expression.Parameter(typeof(ItemType), "d"));;
				// A failure from _147161953 returns before any Where is applied, so no partial
				// filter reaches the caller.
				_147161953(entry, Names, parameter, out filterExpression, out filterPredicate, out succeeded);
				if(succeeded == false)
				return null;
				if(__1510851633 != null)
				{
					if(filterExpression != null)
					{
						var basePredicate = filterPredicate;
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), parameter);
						filterPredicate = d => basePredicate.Invoke(d) && __1488656347.Invoke(d);
					}
					else
					{
						filterExpression = __1510851633;
						filterPredicate = __1488656347;
					}
				}
				if(filterExpression != null)
				items = items is IQueryable<ItemType> ? (items as IQueryable<ItemType>)!.Where(filterExpression) : items.Where(filterPredicate);
				return items;
			}
		}
		public partial class PrimaryFilter<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// PrimaryFilter stores Names the same way as the sorted queries.
			/// </summary>
			protected string[]? Names = null;
			public PrimaryFilter(string[] names)
			{
				this.Names = names;
			}
			/// <summary>
			/// Shares the Names array with the clone and copies __1768156952, matching the other
			/// Clone methods.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new PrimaryFilter<ItemType>(Names)
				{
					__1768156952 = this.__1768156952,
				};
			}
		}
	}
	#endregion
}
#pragma warning restore 1591
