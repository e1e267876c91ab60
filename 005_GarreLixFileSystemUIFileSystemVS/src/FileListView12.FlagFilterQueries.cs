/*
 * Three nested query classes turn Source into an ordered, filtered sequence of file entries keyed
 * on one nullable flag of FileEntry15, and a fourth only holds a list of names. Each ApplyFilter
 * first sorts by its flag, ascending when QueryContext._566407612 is true and descending
 * otherwise. It then lets QueryContext._909329986 rework the sequence and appends the named nodes
 * from QueryContext._976691184. Last, it applies a Where built by _147161953 and combined with the
 * stored __1510851633 and __1488656347 pair. A failure at any step sets succeeded to false, and
 * the method returns null at once instead of a partial sequence.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;

	public partial class FileListView12 : DependencyObject, IPagedDocument
	{
		public partial class FlagFilterQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsHidden (_226531243).
			protected override string[] SortFields { get { return new[] { "IsHidden" }; } }
			/// <summary>
			/// Each stage reads the result of the one before it, so the order is fixed: sort, hook,
			/// append, filter. For an IQueryable source the stages are built as expression trees a
			/// provider can translate; otherwise delegates run in memory.
			/// </summary>
			public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> result;
				// The same flag is also passed to Append below, so appended rows use the direction
				// chosen here.
				if(QueryContext._566407612)
				{
					if(Source is IQueryable<ItemType>)
					{
						var source = (Source as IQueryable<ItemType>);
						var sortParameter = Expression.Parameter(typeof(ItemType), @"d");
						// The getter is found on IFileEntry by name with an empty parameter list,
						// so it must be a parameterless instance getter returning Nullable<bool>.
						// If no getter is found, Expression.Property throws. If the return type
						// differs, Expression.Lambda throws.
						var sortProperty = Expression.Property(Expression.TypeAs(sortParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod(@"get__226531243", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,new Type[0],null));
						var sortParameters = new[]{ sortParameter};
						result = source.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(sortProperty, sortParameters));
					}
					else
					{
						// In memory, the default comparer puts null keys before false and false
						// before true, and OrderBy is stable, so entries with equal keys keep
						// their Source order.
						result = Source.OrderBy(d => (d as FileEntry15)._226531243);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var source_1 = (Source as IQueryable<ItemType>);
						var descParameter = Expression.Parameter(typeof(ItemType), @"d");
						var descProperty = Expression.Property(Expression.TypeAs(descParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod(@"get__226531243", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,new Type[0],null));
						var descParameters = new[]{ descParameter};
						result = source_1.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(descProperty, descParameters));
					}
					else
					{
						result = Source.OrderByDescending(d => (d as FileEntry15)._226531243);
					}
				}
				// The hook gets result by ref and may replace it; its failure ends the call with
				// null.
				if(null != QueryContext._909329986)
				{
					QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if(!succeeded)
					{
						return null;
					}
				}
				// A null or empty name array skips appending entirely.
				if(FileNames != null && FileNames.Length > 0)
				{
					foreach(var node in QueryContext._976691184.Where(d => FileNames.Contains(d.Name)))
					{
						// A node is skipped when its own _213761316 is set or when its _426120368
						// has it set; only that one level is checked.
						if(node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						// Names already present in __1125584296 are not appended again. Example:
						// with names {"a","b"} and "a" already in that list, Append runs only for
						// node "b".
						if(QueryContext.__1125584296.All(existing => existing.Name != node.Name))
						{
							node._377027632.Append(ref result, QueryContext._566407612, out AppendResult appendResult, out succeeded);
							if(!succeeded)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, Boolean>> filterExpression;
				Func<ItemType, Boolean> combinedFilter = null;
				ParameterExpression parameter;
				// The combined lambda below must use one ParameterExpression for both bodies. So
				// the parameter of __1510851633 is reused when it exists, because a second
				// parameter would leave its body unbound.
				if(__1510851633 != null)
				{
					parameter = __1510851633.Parameters[0];
				}
				else
				{
					if(_1860837233 == null)
					{
						// Created lazily and cached in the field, so later calls build filters
						// over the same parameter object.
						_1860837233 = Expression.Parameter(typeof(ItemType), @"d");
					}
					parameter = _1860837233;
				}
				Func<ItemType, Boolean> filter = null;
				// The filter gets the entry and the names and yields an expression and a matching
				// delegate. A null expression means this step adds no condition.
				_147161953(entry, FileNames, parameter, out filterExpression, out filter, out succeeded);
				if(!succeeded)
				{
					return null;
				}
				if(__1510851633 != null)
				{
					if(filterExpression != null)
					{
						// AndAlso short-circuits, so the stored condition is evaluated only for
						// items that pass this query's own filter.
						var body = Expression.AndAlso(filterExpression.Body, __1510851633.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[]{ parameter});
						// The in-memory twin of the combined expression, kept separate because the
						// expression itself cannot run outside a provider.
						combinedFilter = (ItemType d) => filter(d) && __1488656347(d);
					}
					else
					{
						// With no own condition, the stored expression and delegate are used
						// unchanged.
						filterExpression = __1510851633;
						filter = __1488656347;
					}
				}
				if(filterExpression != null)
				{
					// result was passed by ref to the hook and to Append, so its type is tested
					// again instead of reusing the earlier test on Source.
					if(result is IQueryable<ItemType>)
					{
						var source_2 = (result as IQueryable<ItemType>);
						result = source_2.Where(filterExpression);
					}
					else
					{
						// The combined delegate exists only when both conditions are present;
						// otherwise the single delegate is used.
						result = result.Where(combinedFilter != null ? combinedFilter : filter);
					}
				}
				// Sorting and filtering here use deferred LINQ operators and run when the caller
				// enumerates the sequence.
				return result;
			}
		}
		/// <summary>
		/// Runs the same pipeline as FlagFilterQuery but sorts on __1947635438 and takes its names
		/// from the constructor.
		/// </summary>
		public class ExcludedFlagQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsNormal (__1947635438).
			protected override string[] SortFields { get { return new[] { "IsNormal" }; } }
			/// <summary>
			/// These names select the nodes to append and are also passed to _147161953; null is
			/// allowed and skips appending.
			/// </summary>
			protected String[] FilterNames = null;

			public ExcludedFlagQuery(String[] fileNames) : base()
			{
				FilterNames = fileNames;
			}
			/// <summary>
			/// The clone shares the same names array and carries over ParameterExpr; any state the
			/// constructor does not set starts fresh.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileListView12.ExcludedFlagQuery<ItemType>(FilterNames) {ParameterExpr =  ParameterExpr, };
			}

			/// <summary>
			/// Any step that reports failure returns null with succeeded false.
			/// </summary>
			public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> result;
				if(QueryContext._566407612)
				{
					if(Source is IQueryable<ItemType>)
					{
						var source = (Source as IQueryable<ItemType>);
						var sortParameter = Expression.Parameter(typeof(ItemType), @"d");
						// The getter name must match a parameterless getter on IFileEntry
						// returning Nullable<bool>, or building the tree throws.
						var sortProperty = Expression.Property(Expression.TypeAs(sortParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod(@"get___1947635438", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,new Type[0],null));
						var sortParameters = new[]{ sortParameter};
						result = source.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(sortProperty, sortParameters));
					}
					else
					{
						result = Source.OrderBy(d => (d as FileEntry15).__1947635438);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var source_1 = (Source as IQueryable<ItemType>);
						var descParameter = Expression.Parameter(typeof(ItemType), @"d");
						var descProperty = Expression.Property(Expression.TypeAs(descParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod(@"get___1947635438", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,new Type[0],null));
						var descParameters = new[]{ descParameter};
						result = source_1.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(descProperty, descParameters));
					}
					else
					{
						// Descending here puts true first and null keys last for in-memory
						// sequences.
						result = Source.OrderByDescending(d => (d as FileEntry15).__1947635438);
					}
				}
				if(null != QueryContext._909329986)
				{
					QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if(!succeeded)
					{
						return null;
					}
				}
				if(FilterNames != null && FilterNames.Length > 0)
				{
					// Nodes match by exact, case-sensitive string equality against FilterNames.
					foreach(var node in QueryContext._976691184.Where(d => FilterNames.Contains(d.Name)))
					{
						if(node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						if(QueryContext.__1125584296.All(existing => existing.Name != node.Name))
						{
							node._377027632.Append(ref result, QueryContext._566407612, out AppendResult appendResult, out succeeded);
							if(!succeeded)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, Boolean>> filterExpression;
				Func<ItemType, Boolean> combinedFilter = null;
				ParameterExpression parameter;
				if(__1510851633 != null)
				{
					parameter = __1510851633.Parameters[0];
				}
				else
				{
					if(_1860837233 == null)
					{
						_1860837233 = Expression.Parameter(typeof(ItemType), @"d");
					}
					parameter = _1860837233;
				}
				Func<ItemType, Boolean> filter = null;
				// The same parameter chosen above is passed in, so this expression can be joined
				// with __1510851633.
				_147161953(entry, FilterNames, parameter, out filterExpression, out filter, out succeeded);
				if(!succeeded)
				{
					return null;
				}
				if(__1510851633 != null)
				{
					if(filterExpression != null)
					{
						var body = Expression.AndAlso(filterExpression.Body, __1510851633.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[]{ parameter});
						combinedFilter = (ItemType d) => filter(d) && __1488656347(d);
					}
					else
					{
						filterExpression = __1510851633;
						filter = __1488656347;
					}
				}
				if(filterExpression != null)
				{
					if(result is IQueryable<ItemType>)
					{
						var source_2 = (result as IQueryable<ItemType>);
						result = source_2.Where(filterExpression);
					}
					else
					{
						result = result.Where(combinedFilter != null ? combinedFilter : filter);
					}
				}
				return result;
			}
		}
		/// <summary>
		/// Same pipeline again, keyed on __208263238, with names from the constructor.
		/// </summary>
		public class ArchivedFlagQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			// Its own order, first in a page's continuation: the root's IsNotContentIndexed (__208263238).
			protected override string[] SortFields { get { return new[] { "IsNotContentIndexed" }; } }
			/// <summary>
			/// Null or empty means no nodes are appended.
			/// </summary>
			protected String[] FilterNames = null;

			public ArchivedFlagQuery(String[] fileNames) : base()
			{
				FilterNames = fileNames;
			}
			public override IQueryCopy Clone()
			{
				// Only FilterNames and ParameterExpr are set on the copy.
				return new FileListView12.ArchivedFlagQuery<ItemType>(FilterNames) {ParameterExpr =  ParameterExpr, };
			}

			public override IEnumerable<ItemType> ApplyFilter(IFileEntry entry, out Boolean succeeded)
			{
				IEnumerable<ItemType> result;
				if(QueryContext._566407612)
				{
					if(Source is IQueryable<ItemType>)
					{
						var source = (Source as IQueryable<ItemType>);
						var sortParameter = Expression.Parameter(typeof(ItemType), @"d");
						// Entries that are not FileEntry15 become null through TypeAs before the
						// getter is read.
						var sortProperty = Expression.Property(Expression.TypeAs(sortParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod(@"get___208263238", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,new Type[0],null));
						var sortParameters = new[]{ sortParameter};
						result = source.OrderBy(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(sortProperty, sortParameters));
					}
					else
					{
						result = Source.OrderBy(d => (d as FileEntry15).__208263238);
					}
				}
				else
				{
					if(Source is IQueryable<ItemType>)
					{
						var source_1 = (Source as IQueryable<ItemType>);
						var descParameter = Expression.Parameter(typeof(ItemType), @"d");
						var descProperty = Expression.Property(Expression.TypeAs(descParameter, typeof(FileEntry15)), typeof(IFileEntry).GetMethod(@"get___208263238", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance,null,new Type[0],null));
						var descParameters = new[]{ descParameter};
						result = source_1.OrderByDescending(System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<System.Boolean>>>(descProperty, descParameters));
					}
					else
					{
						// Descending order here reverses the flag order used in the ascending
						// branch.
						result = Source.OrderByDescending(d => (d as FileEntry15).__208263238);
					}
				}
				if(null != QueryContext._909329986)
				{
					QueryContext._909329986._377027632.__1968430632(ref result, out succeeded);
					if(!succeeded)
					{
						return null;
					}
				}
				if(FilterNames != null && FilterNames.Length > 0)
				{
					foreach(var node in QueryContext._976691184.Where(d => FilterNames.Contains(d.Name)))
					{
						if(node._213761316 || (node._426120368 != null && node._426120368._213761316))
						{
							continue;
						}
						if(QueryContext.__1125584296.All(existing => existing.Name != node.Name))
						{
							node._377027632.Append(ref result, QueryContext._566407612, out AppendResult appendResult, out succeeded);
							if(!succeeded)
							{
								return null;
							}
						}
					}
				}
				Expression<Func<ItemType, Boolean>> filterExpression;
				Func<ItemType, Boolean> combinedFilter = null;
				ParameterExpression parameter;
				if(__1510851633 != null)
				{
					parameter = __1510851633.Parameters[0];
				}
				else
				{
					if(_1860837233 == null)
					{
						_1860837233 = Expression.Parameter(typeof(ItemType), @"d");
					}
					parameter = _1860837233;
				}
				Func<ItemType, Boolean> filter = null;
				// A failed filter build returns null before anything is filtered.
				_147161953(entry, FilterNames, parameter, out filterExpression, out filter, out succeeded);
				if(!succeeded)
				{
					return null;
				}
				if(__1510851633 != null)
				{
					if(filterExpression != null)
					{
						var body = Expression.AndAlso(filterExpression.Body, __1510851633.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(body, new[]{ parameter});
						combinedFilter = (ItemType d) => filter(d) && __1488656347(d);
					}
					else
					{
						filterExpression = __1510851633;
						filter = __1488656347;
					}
				}
				if(filterExpression != null)
				{
					if(result is IQueryable<ItemType>)
					{
						var source_2 = (result as IQueryable<ItemType>);
						result = source_2.Where(filterExpression);
					}
					else
					{
						result = result.Where(combinedFilter != null ? combinedFilter : filter);
					}
				}
				return result;
			}
		}
		public partial class PinnedOrderQuery<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : IFileEntry
		{
			/// <summary>
			/// Holds the names given to the constructor; this part of the class only stores them.
			/// </summary>
			protected String[] FileNames = null;

			/// <summary>
			/// The array is kept by reference, not copied.
			/// </summary>
			public PinnedOrderQuery(String[] fileNames) : base()
			{
				FileNames = fileNames;
			}
			public override IQueryCopy Clone()
			{
				// The copy shares FileNames and takes ParameterExpr from this instance.
				return new FileListView12.PinnedOrderQuery<ItemType>(FileNames) {ParameterExpr =  ParameterExpr, };
			}
		}
	}
}
