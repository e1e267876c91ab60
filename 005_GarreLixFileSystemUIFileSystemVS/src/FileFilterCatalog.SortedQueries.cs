/*
 * Defines query helpers nested in FileFilterCatalog that turn Source, a sequence of
 * FileRecord18-derived items, into a sorted and filtered result. Each EnumerateSource override
 * first orders Source by one fixed property: an int for FolderIdLinkSource, and a nullable bool
 * for BoolSortedQuery and FlagSortedQuery. It then lets the shared QueryContext's current sort
 * node and any filter columns not yet sorted add further ordering. Last, it applies the filter
 * from BuildExpression, combined with FilterExpression when one is set. If any step reports
 * failure, the call ends with null and succeeded false; PlainQuery here only holds filter names
 * and copies itself.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Control Helper.
	/// </summary>
	partial class FileFilterCatalog
	{
		/// <summary>
		/// Query helper that orders the source by the integer column <c>__1911286021</c> of <see cref="FileRecord18" />.
		/// </summary>
		public class FolderIdLinkSource<ItemType> : FileFilterCatalog.DataSource<ItemType>  where ItemType : FileRecord18
		{
			/// <summary>
			/// Names of the QueryContext columns whose filter values and extra sort levels apply to
			/// this query; null or an empty array skips the appended sorts in EnumerateSource.
			/// </summary>
			protected string[] FilterNames = null;

			/// <summary>
			/// Stores the array reference as given, so later changes the caller makes to its
			/// elements are seen here and in every copy made by CreateCopy.
			/// </summary>
			public FolderIdLinkSource(string[] filterNames)
			{
				FilterNames = filterNames;
			}
			
			#region Public Override methods
			
			/// <summary>
			/// Creates a copy of this <see cref="FolderIdLinkSource&lt;ItemType&gt;" />.
			/// </summary>
			/// <returns>A new instance with the same filter names and parameter expression.</returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy is built from the same FilterNames array and takes over ParameterExpr
				// through the object initializer.
				return new FileFilterCatalog.FolderIdLinkSource<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
			}
			
			/// <summary>
			/// Orders the Source by the column, applies the current sort chain and the filter.
			/// </summary>
			/// <param name="filterRecord">
			/// The record that holds the filter values.
			/// </param>
			/// <param name="succeeded">
			/// <c>false</c> if this operation failed, <c>true</c> if it succeeded.
			/// </param>
			/// <returns>
			/// The sorted and filtered items, or <c>null</c> on failure.
			/// </returns>
			public override IEnumerable<ItemType> EnumerateSource(FileRecord18 filterRecord, out bool succeeded)
			{
				IEnumerable<ItemType> items;
				
				// The out value must be assigned before any return; it stays true unless a sort
				// handler or BuildExpression below reports a failure.
				succeeded = true;
				
				System.Linq.Expressions.ParameterExpression parameter;
				System.Linq.Expressions.ParameterExpression[] parameters;
				// QueryContext.SortAscending sets the direction of the primary key, and the same
				// flag is later passed to each appended column sort, so every level sorts the same
				// way.
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
					{
						// For a queryable source the key selector is built as an expression tree
						// rather than a compiled lambda, so the LINQ provider can translate the
						// ordering instead of running it in memory.
						var queryable = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
						// The property is reached through its getter, found by reflection on
						// FileRecord18 with public and non-public instance binding;
						// Expression.Property accepts that accessor MethodInfo and yields an
						// int-typed member access that matches Func<ItemType, int>. If GetMethod
						// found no getter it would return null, and Expression.Property would
						// throw.
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18).GetMethod("get___1911286021",
							System.Reflection.BindingFlags.Public | 
							System.Reflection.BindingFlags.NonPublic |
							System.Reflection.BindingFlags.Instance,
							null, System.Type.EmptyTypes, null));
							parameters = new System.Linq.Expressions.ParameterExpression[]{parameter};
							// ItemType is constrained to FileRecord18, so a parameter of type
							// ItemType can read the base-class property without a cast.
							items = queryable.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, int>>(member, parameters));
					}
						else
					{
						// A plain enumerable is ordered in memory with a compiled lambda; OrderBy
						// is deferred, so Source is not read until the result is enumerated.
						items = Source.OrderBy(ddd => ddd.__1911286021);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var queryable = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18).GetMethod("get___1911286021",
							System.Reflection.BindingFlags.Public | 
							System.Reflection.BindingFlags.NonPublic |
							System.Reflection.BindingFlags.Instance,
							null, System.Type.EmptyTypes, null));
							parameters = new System.Linq.Expressions.ParameterExpression[]{parameter};
							// Same tree as the ascending branch, only passed to OrderByDescending.
							items = queryable.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, int>>(member, parameters));
					}
						else
					{
						items = Source.OrderByDescending(ddd => ddd.__1911286021);
					}
				}

				// The current sort node's handler runs after the primary ordering and may replace
				// items through the ref parameter; on failure the method returns null and
				// succeeded stays false.
				if(QueryContext.CurrentSortNode != null)
				{
					QueryContext.CurrentSortNode.SortHandler.ApplyTo(ref items, out succeeded);
					if(succeeded == false) return default(IEnumerable<ItemType>);
				}
				// Each filter column gets its own sort level unless it is excluded, its linked
				// node is excluded, or a column of the same name is already in SortColumns. For
				// example, with FilterNames {"A", "B"} and SortColumns holding "A", only B is
				// appended.
				if(FilterNames!=null &&  FilterNames.Length > 0)
				{
					// Columns are visited in QueryContext.Columns order, not FilterNames order,
					// and Contains on a string array matches names exactly, with case sensitivity.
					var values = QueryContext.Columns.Where(ddd => FilterNames.Contains(ddd.Name));
					var sortColumns = QueryContext.SortColumns;
					foreach(var column in values)
					{
						// A null LinkedNode counts as not excluded, so only the column's own flag
						// decides in that case.
						if( column.IsExcluded == true || (column.LinkedNode != null && column.LinkedNode.IsExcluded == true)) continue;
						// This scan by name stops a column from being sorted twice when it already
						// takes part in the sort chain.
						bool alreadySorted = false;
						foreach(var col in sortColumns)
						{
							if(col.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if(!alreadySorted)
						{
							AppendResult appendResult;
							// The handler receives the sequence by ref and may replace it; a
							// failure ends the method at once with null.
							column.SortHandler.Append(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
							if(succeeded == false) return default(IEnumerable<ItemType>);
						}
					}
				}
				
				
				Expression<Func<ItemType,bool>> expression = null;
				Func<ItemType,bool> predicate = null;
				Func<ItemType,bool> combined = null;

				System.Linq.Expressions.ParameterExpression filterParameter;
				if(FilterExpression != null)
				{
					// Reusing the parameter of FilterExpression makes BuildExpression produce a
					// body over the same ParameterExpression object. That is what lets the two
					// bodies be joined with AndAlso under one lambda below; bodies over different
					// parameter objects would not bind to the lambda's parameter.
					filterParameter = FilterExpression.Parameters[0];
				}
				else
				{
					// Without a FilterExpression, the parameter is created once and cached in
					// parameterExpression, so later calls build filters over the same parameter
					// object.
					if(parameterExpression == null) parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
					filterParameter = parameterExpression;
				}
				// BuildExpression fills both a tree and a compiled predicate from the filter
				// record and FilterNames; a null expression afterwards means no Where is applied
				// at all.
				BuildExpression(filterRecord, FilterNames, filterParameter, out expression, out predicate, out succeeded);
				if(succeeded == false) return null;
				
				if(FilterExpression != null)
				{
					if(expression != null)
					{
						// Both conditions must hold. The joined tree is used for queryable items,
						// and the delegate, which checks predicate first and calls CompiledFilter
						// only when it passes, is used for in-memory items.
						expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), filterParameter);
						combined = item => predicate(item) && CompiledFilter(item);
					}
					else
					{
						// With no condition from BuildExpression, only the external
						// FilterExpression and its compiled counterpart are applied.
						expression = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if(expression != null)
				{
					// items is tested again because a sort handler may have replaced a queryable
					// sequence with an in-memory one. The queryable path takes the tree; otherwise
					// combined is preferred over predicate. Where applied after the ordering keeps
					// the sorted order.
					items = (items is IQueryable<ItemType>)? ((IQueryable<ItemType>)items).AsQueryable().Where(expression) : items.Where(combined != null? combined : predicate);
				}
				
				return items;
			}
			#endregion
		}
	}
	/// <summary>
	/// Control Helper.
	/// </summary>
	partial class FileFilterCatalog
	{
		/// <summary>
		/// Query helper that orders the source by the nullable boolean column <c>__834638788</c> of <see cref="FileRecord18" />.
		/// </summary>
		public class BoolSortedQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>  where ItemType : FileRecord18
		{
			/// <summary>
			/// Names of the columns used for filtering and extra sort levels; null or empty skips
			/// the appended sorts.
			/// </summary>
			protected string[] FilterNames = null;

			/// <summary>
			/// Keeps the caller's array reference as given, without copying it.
			/// </summary>
			public BoolSortedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}
			
			#region Public Override methods
			
			/// <summary>
			/// Creates a copy of this <see cref="BoolSortedQuery&lt;ItemType&gt;" />.
			/// </summary>
			/// <returns>A new instance with the same filter names and parameter expression.</returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy shares the FilterNames array and takes over ParameterExpr.
				return new FileFilterCatalog.BoolSortedQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
			}
			
			/// <summary>
			/// Orders the Source by the column, applies the current sort chain and the filter.
			/// </summary>
			/// <param name="filterRecord">
			/// The record that holds the filter values.
			/// </param>
			/// <param name="succeeded">
			/// <c>false</c> if this operation failed, <c>true</c> if it succeeded.
			/// </param>
			/// <returns>
			/// The sorted and filtered items, or <c>null</c> on failure.
			/// </returns>
			public override IEnumerable<ItemType> EnumerateSource(FileRecord18 filterRecord, out bool succeeded)
			{
				IEnumerable<ItemType> items;
				
				succeeded = true;
				
				System.Linq.Expressions.ParameterExpression parameter;
				System.Linq.Expressions.ParameterExpression[] parameters;
				// The flow matches FolderIdLinkSource.EnumerateSource, except that the primary key
				// is the nullable boolean property.
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
					{
						var queryable = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18).GetMethod("get___834638788",
							System.Reflection.BindingFlags.Public | 
							System.Reflection.BindingFlags.NonPublic |
							System.Reflection.BindingFlags.Instance,
							null, System.Type.EmptyTypes, null));
							parameters = new System.Linq.Expressions.ParameterExpression[]{parameter};
							// The key is Nullable<bool>, so the lambda must be typed
							// Func<ItemType, bool?>; Expression.Lambda checks that the body type
							// matches the delegate's return type.
							items = queryable.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.Boolean>>>(member, parameters));
					}
						else
					{
						// In memory, Comparer<bool?>.Default ranks null below false and false
						// below true, so ascending gives null, false, true, and descending
						// reverses that; for a queryable source the provider decides where nulls
						// go.
						items = Source.OrderBy(ddd => ddd.__834638788);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var queryable = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18).GetMethod("get___834638788",
							System.Reflection.BindingFlags.Public | 
							System.Reflection.BindingFlags.NonPublic |
							System.Reflection.BindingFlags.Instance,
							null, System.Type.EmptyTypes, null));
							parameters = new System.Linq.Expressions.ParameterExpression[]{parameter};
							items = queryable.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.Boolean>>>(member, parameters));
					}
						else
					{
						items = Source.OrderByDescending(ddd => ddd.__834638788);
					}
				}

				// Sort node first, then filter columns, then the filter: the same order and the
				// same null-on-failure exits as the int-keyed query.
				if(QueryContext.CurrentSortNode != null)
				{
					QueryContext.CurrentSortNode.SortHandler.ApplyTo(ref items, out succeeded);
					if(succeeded == false) return default(IEnumerable<ItemType>);
				}
				if(FilterNames!=null &&  FilterNames.Length > 0)
				{
					var values = QueryContext.Columns.Where(ddd => FilterNames.Contains(ddd.Name));
					var sortColumns = QueryContext.SortColumns;
					foreach(var column in values)
					{
						if( column.IsExcluded == true || (column.LinkedNode != null && column.LinkedNode.IsExcluded == true)) continue;
						bool alreadySorted = false;
						foreach(var col in sortColumns)
						{
							if(col.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if(!alreadySorted)
						{
							AppendResult appendResult;
							column.SortHandler.Append(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
							if(succeeded == false) return default(IEnumerable<ItemType>);
						}
					}
				}
				
				
				Expression<Func<ItemType,bool>> expression = null;
				Func<ItemType,bool> predicate = null;
				Func<ItemType,bool> combined = null;

				System.Linq.Expressions.ParameterExpression filterParameter;
				if(FilterExpression != null)
				{
					filterParameter = FilterExpression.Parameters[0];
				}
				else
				{
					if(parameterExpression == null) parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
					filterParameter = parameterExpression;
				}
				BuildExpression(filterRecord, FilterNames, filterParameter, out expression, out predicate, out succeeded);
				if(succeeded == false) return null;
				
				if(FilterExpression != null)
				{
					if(expression != null)
					{
						// FilterExpression's own parameter was passed to BuildExpression above, so
						// both bodies share filterParameter and can be joined here.
						expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), filterParameter);
						combined = item => predicate(item) && CompiledFilter(item);
					}
					else
					{
						expression = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if(expression != null)
				{
					// The type is checked again because the sort handlers may have turned the
					// queryable sequence into an in-memory one.
					items = (items is IQueryable<ItemType>)? ((IQueryable<ItemType>)items).AsQueryable().Where(expression) : items.Where(combined != null? combined : predicate);
				}
				
				return items;
			}
			#endregion
		}
	}
	/// <summary>
	/// Control Helper.
	/// </summary>
	partial class FileFilterCatalog
	{
		/// <summary>
		/// Query helper that orders the source by the nullable boolean column <c>__1149270320</c> of <see cref="FileRecord18" />.
		/// </summary>
		public class FlagSortedQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>  where ItemType : FileRecord18
		{
			/// <summary>
			/// Names of the columns used for filtering and extra sort levels; null or empty skips
			/// the appended sorts.
			/// </summary>
			protected string[] FilterNames = null;

			/// <summary>
			/// Keeps the caller's array reference as given.
			/// </summary>
			public FlagSortedQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}
			
			#region Public Override methods
			
			/// <summary>
			/// Creates a copy of this <see cref="FlagSortedQuery&lt;ItemType&gt;" />.
			/// </summary>
			/// <returns>A new instance with the same filter names and parameter expression.</returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy shares the FilterNames array and takes over ParameterExpr.
				return new FileFilterCatalog.FlagSortedQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
			}
			
			/// <summary>
			/// Orders the Source by the column, applies the current sort chain and the filter.
			/// </summary>
			/// <param name="filterRecord">
			/// The record that holds the filter values.
			/// </param>
			/// <param name="succeeded">
			/// <c>false</c> if this operation failed, <c>true</c> if it succeeded.
			/// </param>
			/// <returns>
			/// The sorted and filtered items, or <c>null</c> on failure.
			/// </returns>
			public override IEnumerable<ItemType> EnumerateSource(FileRecord18 filterRecord, out bool succeeded)
			{
				IEnumerable<ItemType> items;
				
				succeeded = true;
				
				System.Linq.Expressions.ParameterExpression parameter;
				System.Linq.Expressions.ParameterExpression[] parameters;
				// Same flow as BoolSortedQuery, keyed on a different nullable boolean property of
				// FileRecord18.
				if(QueryContext.SortAscending)
				{
					if(Source is IQueryable<ItemType>)
					{
						var queryable = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
						// The getter name must match a parameterless instance getter on
						// FileRecord18 whose type is bool?, or building the lambda below fails.
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18).GetMethod("get___1149270320",
							System.Reflection.BindingFlags.Public | 
							System.Reflection.BindingFlags.NonPublic |
							System.Reflection.BindingFlags.Instance,
							null, System.Type.EmptyTypes, null));
							parameters = new System.Linq.Expressions.ParameterExpression[]{parameter};
							items = queryable.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.Boolean>>>(member, parameters));
					}
						else
					{
						// LINQ to Objects puts null first when ascending and last when descending
						// for this key.
						items = Source.OrderBy(ddd => ddd.__1149270320);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var queryable = ((IQueryable<ItemType>)Source).AsQueryable<ItemType>();
						parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter,typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord18).GetMethod("get___1149270320",
							System.Reflection.BindingFlags.Public | 
							System.Reflection.BindingFlags.NonPublic |
							System.Reflection.BindingFlags.Instance,
							null, System.Type.EmptyTypes, null));
							parameters = new System.Linq.Expressions.ParameterExpression[]{parameter};
							items = queryable.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, System.Nullable<System.Boolean>>>(member, parameters));
					}
						else
					{
						items = Source.OrderByDescending(ddd => ddd.__1149270320);
					}
				}

				if(QueryContext.CurrentSortNode != null)
				{
					QueryContext.CurrentSortNode.SortHandler.ApplyTo(ref items, out succeeded);
					if(succeeded == false) return default(IEnumerable<ItemType>);
				}
				if(FilterNames!=null &&  FilterNames.Length > 0)
				{
					var values = QueryContext.Columns.Where(ddd => FilterNames.Contains(ddd.Name));
					var sortColumns = QueryContext.SortColumns;
					foreach(var column in values)
					{
						if( column.IsExcluded == true || (column.LinkedNode != null && column.LinkedNode.IsExcluded == true)) continue;
						bool alreadySorted = false;
						foreach(var col in sortColumns)
						{
							if(col.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if(!alreadySorted)
						{
							AppendResult appendResult;
							column.SortHandler.Append(ref items, QueryContext.SortAscending, out appendResult, out succeeded);
							if(succeeded == false) return default(IEnumerable<ItemType>);
						}
					}
				}
				
				
				Expression<Func<ItemType,bool>> expression = null;
				Func<ItemType,bool> predicate = null;
				Func<ItemType,bool> combined = null;

				System.Linq.Expressions.ParameterExpression filterParameter;
				if(FilterExpression != null)
				{
					filterParameter = FilterExpression.Parameters[0];
				}
				else
				{
					if(parameterExpression == null) parameterExpression = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
					filterParameter = parameterExpression;
				}
				BuildExpression(filterRecord, FilterNames, filterParameter, out expression, out predicate, out succeeded);
				// Any failure from BuildExpression ends the call with null, before any filter is
				// attached.
				if(succeeded == false) return null;
				
				if(FilterExpression != null)
				{
					if(expression != null)
					{
						expression = System.Linq.Expressions.Expression.Lambda<Func<ItemType,bool>>(System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body), filterParameter);
						combined = item => predicate(item) && CompiledFilter(item);
					}
					else
					{
						expression = FilterExpression;
						predicate = CompiledFilter;
					}
				}
				if(expression != null)
				{
					// The tree goes to queryable items and the delegate to in-memory ones, so both
					// forms apply the same conditions.
					items = (items is IQueryable<ItemType>)? ((IQueryable<ItemType>)items).AsQueryable().Where(expression) : items.Where(combined != null? combined : predicate);
				}
				
				return items;
			}
			#endregion
		}
	}
	/// <summary>
	/// Control Helper.
	/// </summary>
	partial class FileFilterCatalog
	{
		/// <summary>
		/// Query helper over <see cref="FileRecord18" /> items with a set of filter names.
		/// </summary>
		public partial class PlainQuery<ItemType> : FileFilterCatalog.DataSource<ItemType>  where ItemType : FileRecord18
		{
			/// <summary>
			/// Filter names kept for the base query logic; this part of the class holds no sorting
			/// of its own.
			/// </summary>
			protected string[] FilterNames = null;

			/// <summary>
			/// Stores the caller's array reference without copying it.
			/// </summary>
			public PlainQuery(string[] filterNames)
			{
				FilterNames = filterNames;
			}
			
			#region Public Override methods
			
			/// <summary>
			/// Creates a copy of this <see cref="PlainQuery&lt;ItemType&gt;" />.
			/// </summary>
			/// <returns>A new instance with the same filter names and parameter expression.</returns>
			public override IQueryCopy CreateCopy()
			{
				// The copy shares the FilterNames array and takes over ParameterExpr.
				return new FileFilterCatalog.PlainQuery<ItemType>(FilterNames){ParameterExpr = ParameterExpr};
			}
			#endregion
		}
	}
}
