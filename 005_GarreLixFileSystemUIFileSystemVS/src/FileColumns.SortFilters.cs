/*
 * Builds sortable, filterable queries over file entries for a paged file-column view. Each
 * BuildQuery works in a fixed order. It first orders the source by one property of the entry. It
 * then applies the context's current sort column. Next it appends sorters for named, visible
 * columns that are not already sorted. Last, it builds and combines a filter and applies it with
 * Where. When the source is an IQueryable, the steps use expression trees so a LINQ provider can
 * translate them; otherwise they use in-memory delegates. Any failing step returns null with
 * succeeded set to false, so callers must check the flag before using the result.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime.Remoting;
using System.Collections;


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileColumns : DependencyObject, IPagedDocument
	{
		public partial class FlagFilterQuery<ItemType> : FileColumns.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Orders by __1539410377, then applies the column sort, the name-driven sorters and
			/// the combined filter, in that order. Each later ordering step works on the sequence
			/// the earlier step produced.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> e;
				succeeded = true;
				// Both branches build the same key selector and differ only in OrderBy versus
				// OrderByDescending.
				if (this.QueryContext.SortAscending)
				{
					// A non-null source1 means the source is a provider-backed query, so the
					// ordering must be an expression tree rather than a compiled delegate.
					var source1 = Source as IQueryable<ItemType>;
					var source2 = Source;
					var p = Expression.Parameter(typeof(ItemType), "d");
					// The getter is looked up by reflection on IFileEntry. If no such method
					// exists, GetMethod returns null and Expression.Property below throws.
					MethodInfo getter = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
					// Items are expected to be FileRecord31. The as-cast yields null for any other
					// type, and the in-memory path would then throw when it reads the property.
					MemberExpression keyProperty = Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), getter);
					// The delegate type declares bool? as the return type, so the property type
					// must be bool? exactly. Otherwise Expression.Lambda throws an
					// ArgumentException.
					var keySelector = Expression.Lambda<Func<ItemType, bool?>>(keyProperty, new ParameterExpression[] { p });
					
					// Queryable.OrderBy keeps the query translatable by its provider.
					// Enumerable.OrderBy runs the equivalent lambda in memory.
					if (source1 != null)
						e = Queryable.OrderBy(source1.AsQueryable(), keySelector);
					else
						e = Enumerable.OrderBy(source2, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1539410377);
				}
				else
				{
					var source1 = Source as IQueryable<ItemType>;
					var source2 = Source;
					var p = Expression.Parameter(typeof(ItemType), "d");
					MethodInfo getter = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1539410377", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
					MemberExpression keyProperty = Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), getter);
					var keySelector = Expression.Lambda<Func<ItemType, bool?>>(keyProperty, new ParameterExpression[] { p });
					
					// Mirrors the ascending branch with descending order.
					if (source1 != null)
						e = Queryable.OrderByDescending(source1.AsQueryable(), keySelector);
					else
						e = Enumerable.OrderByDescending(source2, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).__1539410377);
				}
				
				
				// Apply may replace e through the ref parameter. A failure stops the whole build
				// at this point, before any name sorters or filters are added.
				if (this.QueryContext.SortColumn != null)
				{
						this.QueryContext.SortColumn.Sorter.Apply(ref e, out succeeded);
						if (!succeeded)
							return null;
				}
				
				
				// A null or empty name array skips the extra sorters entirely.
				if (this.NameFilter != null && this.NameFilter.Length > 0)
				{
				    var allColumns = QueryContext.AllColumns;
				    // Where is deferred, so the Contains test runs as the foreach walks
				    // AllColumns. Contains is a linear scan of the name array for each column.
				    var matchingColumns = allColumns.Where((FileNode d) => this.NameFilter.Contains<string>(d.Name));
				    // The explicit cast requires SortedColumns to hold a FileNode[] at run time;
				    // any other type throws InvalidCastException.
				    var sortedColumns = (FileNode[])QueryContext.SortedColumns;
				    foreach (var column in matchingColumns)
				    {
				        // A column is skipped if it is hidden or if its direct parent is hidden.
				        // Only one parent level is checked.
				        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden))
				            continue;
				            
				        var alreadySorted = false;
				        // Columns are matched by Name, so nothing is sorted twice. For example,
				        // with names {"Size","Date"} and "Size" already in SortedColumns, only
				        // "Date" gets a sorter appended.
				        foreach (var sorted in sortedColumns)
				        {
				            if (sorted.Name == column.Name)
				            {
				                alreadySorted = true;
				                break;
				            }
				        }
				        
				        if (!alreadySorted)
				        {
				            AppendResult appendResult;
				            // Append uses the same direction as the primary sort. The appendResult
				            // value is never read here; only succeeded decides whether the build
				            // continues.
				            column.Sorter.Append<ItemType>( ref e, this.QueryContext.SortAscending,out appendResult, out succeeded);
						    if (!succeeded)
							    return null;
				        }
				    }
				}
				
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;

				// The combined lambda must use one ParameterExpression object. If it reuses
				// FilterExpression's parameter, both bodies refer to the same variable; a
				// different parameter would be unbound when the tree is compiled or translated.
				// DefaultParameter is created once and cached on the instance, so repeated builds
				// reuse it.
				ParameterExpression p1 = (this.FilterExpression != null) ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d"));
				// BuildFilter returns two forms of the same filter: an expression for queryable
				// sources and a delegate for in-memory ones.
				this.BuildFilter(entry, this.NameFilter, p1, out filterExpression, out filterPredicate, out succeeded);
				if (!succeeded)
					return null;
				
				
				if (this.FilterExpression != null)
				{
					if (filterExpression != null)
					{
						 // AndAlso short-circuits, so the built filter is tested before the stored
						 // FilterExpression.
						 BinaryExpression combinedBody = Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
						 filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, new ParameterExpression[] { p1 });
						// The current delegate is copied into a separate local before the lambda
						// captures it. If the lambda captured filterPredicate directly, it would
						// see the reassigned value and call itself without end.
						var basePredicate = filterPredicate;
						filterPredicate = (ItemType d) => basePredicate(d) && this.FilterPredicate(d);
					}
					else
					{
						// With no built filter, the stored filter and its delegate are used as
						// they are.
						filterExpression = this.FilterExpression;
						filterPredicate = this.FilterPredicate;
					}
				}
				
				if (filterExpression != null)
				{
					// The choice follows the runtime type of e after all sorting steps, not the
					// original source. A sorter that returned an in-memory sequence forces the
					// delegate path.
					if (e is IQueryable<ItemType>)
						e = ((IQueryable<ItemType>)e).Where(filterExpression);
					else
						e = e.Where(filterPredicate);
				}
				
				// The OrderBy and Where steps here are deferred. The filter and sort run only when
				// the caller enumerates the result.
				return e;
			}
		}

		/// <summary>
		/// Runs the same pipeline as FlagFilterQuery, but the primary key is the non-nullable
		/// _1278711427 property, and the names come from the constructor.
		/// </summary>
		public class BoolSortFilter<ItemType> : FileColumns.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			/// <summary>
			/// Names of columns that receive extra sorters and that are passed to BuildFilter. The
			/// array reference is stored as given, not copied.
			/// </summary>
			protected string[] SelectedNames = null;
			public BoolSortFilter(string[] names)
			{
				this.SelectedNames = names;
			}
			public override IQueryCopy CloneCriteria
			(
)
			{
				// The clone shares the same names array, so a change to its elements shows in both
				// instances. The initializer copies ParameterExpr.
				return (new BoolSortFilter<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr});
			}
			/// <summary>
			/// Same order of steps as FlagFilterQuery.BuildQuery: primary ordering, column sort,
			/// name sorters, then the combined filter.
			/// </summary>
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> e;
				succeeded = true;
				if (this.QueryContext.SortAscending)
				{
					var source1 = Source as IQueryable<ItemType>;
					var source2 = Source;
					var p = Expression.Parameter(typeof(ItemType), "d");
					// Looks up get__1278711427 on IFileEntry. A missing getter makes
					// Expression.Property throw.
					MethodInfo getter = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
					MemberExpression keyProperty = Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), getter);
					// The key is declared bool, so the property must be a plain bool, unlike the
					// bool? key in FlagFilterQuery.
					var keySelector = Expression.Lambda<Func<ItemType, bool>>(keyProperty, new ParameterExpression[] { p });
					
					if (source1 != null)
						e = Queryable.OrderBy(source1.AsQueryable(), keySelector);
					else
						e = Enumerable.OrderBy(source2, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1278711427);
				}
				else
				{
					var source1 = Source as IQueryable<ItemType>;
					var source2 = Source;
					var p = Expression.Parameter(typeof(ItemType), "d");
					MethodInfo getter = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1278711427", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
					MemberExpression keyProperty = Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), getter);
					var keySelector = Expression.Lambda<Func<ItemType, bool>>(keyProperty, new ParameterExpression[] { p });
					
					if (source1 != null)
						e = Queryable.OrderByDescending(source1.AsQueryable(), keySelector);
					else
						e = Enumerable.OrderByDescending(source2, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31))._1278711427);
				}
				
				
				if (this.QueryContext.SortColumn != null)
				{
						this.QueryContext.SortColumn.Sorter.Apply(ref e, out succeeded);
						if (!succeeded)
							return null;
				}
				
				
				// SelectedNames drives both the extra sorters here and the filter built below.
				// Null or empty skips the sorters, but BuildFilter still runs.
				if (this.SelectedNames != null && this.SelectedNames.Length > 0)
				{
				    var allColumns = QueryContext.AllColumns;
				    var matchingColumns = allColumns.Where((FileNode d) => this.SelectedNames.Contains<string>(d.Name));
				    var sortedColumns = (FileNode[])QueryContext.SortedColumns;
				    foreach (var column in matchingColumns)
				    {
				        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden))
				            continue;
				            
				        var alreadySorted = false;
				        foreach (var sorted in sortedColumns)
				        {
				            if (sorted.Name == column.Name)
				            {
				                alreadySorted = true;
				                break;
				            }
				        }
				        
				        if (!alreadySorted)
				        {
				            AppendResult appendResult;
				            column.Sorter.Append<ItemType>( ref e, this.QueryContext.SortAscending,out appendResult, out succeeded);
						    if (!succeeded)
							    return null;
				        }
				    }
				}
				
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;

				// The parameter is shared with FilterExpression so the AndAlso body below stays
				// bound to a single parameter.
				ParameterExpression p1 = (this.FilterExpression != null) ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d"));
				this.BuildFilter(entry, this.SelectedNames, p1, out filterExpression, out filterPredicate, out succeeded);
				if (!succeeded)
					return null;
				
				
				if (this.FilterExpression != null)
				{
					if (filterExpression != null)
					{
						 BinaryExpression combinedBody = Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
						 filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, new ParameterExpression[] { p1 });
						var basePredicate = filterPredicate;
						filterPredicate = (ItemType d) => basePredicate(d) && this.FilterPredicate(d);
					}
					else
					{
						filterExpression = this.FilterExpression;
						filterPredicate = this.FilterPredicate;
					}
				}
				
				if (filterExpression != null)
				{
					if (e is IQueryable<ItemType>)
						e = ((IQueryable<ItemType>)e).Where(filterExpression);
					else
						e = e.Where(filterPredicate);
				}
				
				return e;
			}
		}

		/// <summary>
		/// Same pipeline again, with IsReadOnly as the primary sort key. In ascending order, false
		/// sorts before true.
		/// </summary>
		public class ReadOnlySortFilter<ItemType> : FileColumns.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			protected string[] SelectedNames = null;
			public ReadOnlySortFilter(string[] names)
			{
				this.SelectedNames = names;
			}
			public override IQueryCopy CloneCriteria
			(
)
			{
				// Shares the names array and copies ParameterExpr, as in BoolSortFilter.
				return (new ReadOnlySortFilter<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr});
			}
			public override IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> e;
				succeeded = true;
				if (this.QueryContext.SortAscending)
				{
					var source1 = Source as IQueryable<ItemType>;
					var source2 = Source;
					var p = Expression.Parameter(typeof(ItemType), "d");
					// The key is read through IFileEntry's IsReadOnly getter on the
					// FileRecord31-typed value.
					MethodInfo getter = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
					MemberExpression keyProperty = Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), getter);
					// IsReadOnly must be a plain bool for this delegate type.
					var keySelector = Expression.Lambda<Func<ItemType, bool>>(keyProperty, new ParameterExpression[] { p });
					
					if (source1 != null)
						e = Queryable.OrderBy(source1.AsQueryable(), keySelector);
					else
						e = Enumerable.OrderBy(source2, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).IsReadOnly);
				}
				else
				{
					var source1 = Source as IQueryable<ItemType>;
					var source2 = Source;
					var p = Expression.Parameter(typeof(ItemType), "d");
					MethodInfo getter = typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_IsReadOnly", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null);
					MemberExpression keyProperty = Expression.Property(Expression.TypeAs(p, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)), getter);
					var keySelector = Expression.Lambda<Func<ItemType, bool>>(keyProperty, new ParameterExpression[] { p });
					
					if (source1 != null)
						e = Queryable.OrderByDescending(source1.AsQueryable(), keySelector);
					else
						e = Enumerable.OrderByDescending(source2, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31)).IsReadOnly);
				}
				
				
				if (this.QueryContext.SortColumn != null)
				{
						this.QueryContext.SortColumn.Sorter.Apply(ref e, out succeeded);
						if (!succeeded)
							return null;
				}
				
				
				// Hidden columns, and columns with a hidden parent, are skipped. Columns already
				// present in SortedColumns are also not re-appended.
				if (this.SelectedNames != null && this.SelectedNames.Length > 0)
				{
				    var allColumns = QueryContext.AllColumns;
				    var matchingColumns = allColumns.Where((FileNode d) => this.SelectedNames.Contains<string>(d.Name));
				    var sortedColumns = (FileNode[])QueryContext.SortedColumns;
				    foreach (var column in matchingColumns)
				    {
				        if (column.IsHidden || (column.Parent != null && column.Parent.IsHidden))
				            continue;
				            
				        var alreadySorted = false;
				        foreach (var sorted in sortedColumns)
				        {
				            if (sorted.Name == column.Name)
				            {
				                alreadySorted = true;
				                break;
				            }
				        }
				        
				        if (!alreadySorted)
				        {
				            AppendResult appendResult;
				            column.Sorter.Append<ItemType>( ref e, this.QueryContext.SortAscending,out appendResult, out succeeded);
						    if (!succeeded)
							    return null;
				        }
				    }
				}
				
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;

				// When FilterExpression is null, the cached DefaultParameter is passed to
				// BuildFilter so the built expression is bound to it.
				ParameterExpression p1 = (this.FilterExpression != null) ? this.FilterExpression.Parameters[0] : this.DefaultParameter ?? (this.DefaultParameter = Expression.Parameter(typeof(ItemType), "d"));
				this.BuildFilter(entry, this.SelectedNames, p1, out filterExpression, out filterPredicate, out succeeded);
				if (!succeeded)
					return null;
				
				
				if (this.FilterExpression != null)
				{
					if (filterExpression != null)
					{
						 BinaryExpression combinedBody = Expression.AndAlso(filterExpression.Body, this.FilterExpression.Body);
						 filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, new ParameterExpression[] { p1 });
						var basePredicate = filterPredicate;
						filterPredicate = (ItemType d) => basePredicate(d) && this.FilterPredicate(d);
					}
					else
					{
						filterExpression = this.FilterExpression;
						filterPredicate = this.FilterPredicate;
					}
				}
				
				if (filterExpression != null)
				{
					if (e is IQueryable<ItemType>)
						e = ((IQueryable<ItemType>)e).Where(filterExpression);
					else
						e = e.Where(filterPredicate);
				}
				
				return e;
			}
		}

		public partial class IntKeyQuery<ItemType> : FileColumns.QueryBase<ItemType> where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			
			/// <summary>
			/// Names passed in at construction and carried into clones. The array reference is
			/// stored as given.
			/// </summary>
			protected string[] FilterNames = null;
			public IntKeyQuery(string[] names)
			{
				this.FilterNames = names;
			}
			public override IQueryCopy CloneCriteria
			(
)
			{
				// The clone shares FilterNames with this instance and copies ParameterExpr.
				return (new IntKeyQuery<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr});
			}
		}

	}
}
