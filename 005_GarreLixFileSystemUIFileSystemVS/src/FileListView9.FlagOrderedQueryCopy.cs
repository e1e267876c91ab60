/*
 * Orders file entries by a Nullable<bool> key read through FileEntry7, then applies a context
 * step, per-column appends and a combined filter. QueryContext._566407612 gives the direction:
 * true means OrderBy and false means OrderByDescending. CloneQuery builds a fresh instance from
 * the same NameFilter array and ParameterExpr. Enumerate returns null with succeeded false as soon
 * as any stage fails.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB 
{
	public partial class FileListView9: DependencyObject, IPagedDocument
	{
		public class FlagOrderedQueryCopy<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] NameFilter = null;
			/// <summary>
			/// The array reference is kept as given, and a null or empty array disables the
			/// column-append stage in Enumerate.
			/// </summary>
			public FlagOrderedQueryCopy(string[] names)
			{
				NameFilter = names;
			}

			/// <summary>
			/// The copy shares the NameFilter array, so editing its elements affects both queries.
			/// </summary>
			public override IQueryCopy CloneQuery()
			{
				return new FileListView9.FlagOrderedQueryCopy<ItemType>(NameFilter){ ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> sorted;
				succeeded = true;
				if (QueryContext._566407612)
				{
					// An IQueryable source gets an expression-tree key so the provider can
					// translate the ordering. The lambda body reads the getter fetched by name
					// through a TypeAs cast to FileEntry7.
					if (Source is IQueryable<ItemType>)
					{
						var ascendingSource = ((IQueryable<ItemType>)Source).AsQueryable();
						var d = Expression.Parameter(typeof(ItemType), "d");
						var memberAccess = Expression.Property(Expression.TypeAs(d, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[]{}, null));
						sorted = Queryable.OrderBy<ItemType, Nullable<bool>>(ascendingSource, Expression.Lambda<Func<ItemType, Nullable<bool>>>(memberAccess, new ParameterExpression[] { d }));
					}
					else sorted = Enumerable.OrderBy<ItemType, Nullable<bool>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__945901087);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descendingSource = ((IQueryable<ItemType>)Source).AsQueryable();
						var d = Expression.Parameter(typeof(ItemType), "d");
						var memberAccess = Expression.Property(Expression.TypeAs(d, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[]{}, null));
						sorted = Queryable.OrderByDescending<ItemType, Nullable<bool>>(descendingSource, Expression.Lambda<Func<ItemType, Nullable<bool>>>(memberAccess, new ParameterExpression[] { d }));
					}
					else sorted = Enumerable.OrderByDescending<ItemType, Nullable<bool>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)).__945901087);
				}
				// A failure in the context step returns null at once, which skips the appends and
				// the filtering.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref sorted, out succeeded);
					if (!succeeded)
						return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					var matchedColumns = QueryContext._976691184.Where<FileNode>((FileNode d) => NameFilter.Contains<string>(d.Name));
					var sortedColumns = QueryContext.__1125584296;
					foreach (var column in matchedColumns)
					{
						// A column flagged by _213761316, either directly or through a non-null
						// _426120368, adds nothing to the ordering.
						if(column._213761316 || (column._426120368 != null && column._426120368._213761316))
							continue;
						var alreadySorted = false;
						// A linear scan by Name over __1125584296 skips columns already listed
						// there. With 3 matched columns and 4 listed ones, that is at most 12 name
						// comparisons.
						foreach (var sortedColumn in sortedColumns)
						{
							if (sortedColumn.Name == column.Name)
							{
								alreadySorted = true;
								break;
							}
						}
						if (alreadySorted) continue;
						AppendResult appendResult;
						// Each Append call gets the current sequence by ref and the same direction
						// flag as the primary sort.
						column._377027632.Append<ItemType>(ref sorted, QueryContext._566407612, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				// FilterExpression's parameter is passed on so that, after AndAlso, both bodies
				// bind to the single parameter of the new lambda.
				if (FilterExpression != null) parameterExpression = FilterExpression.Parameters[0];
				else parameterExpression = parameter = parameter ?? Expression.Parameter(typeof(ItemType), "d");
				BuildPredicate(entry, NameFilter, parameterExpression, out filterExpression, out filterPredicate, out succeeded);
				if (!succeeded) return null;
				if (FilterExpression != null)
				{
					if (filterExpression != null)
					{
						var combinedBody = Expression.AndAlso(filterExpression.Body, FilterExpression.Body);
						filterExpression = Expression.Lambda<Func<ItemType, bool>>(combinedBody, new ParameterExpression[]{parameterExpression});
						combinedPredicate = (ItemType d) => filterPredicate(d) && FilterPredicate(d);
					}
					else 
					{
						// When BuildPredicate gives no expression, the external filter is used
						// alone, and its delegate serves the Enumerable path.
						filterExpression = FilterExpression;
						filterPredicate = FilterPredicate;
					}
				}
				if(filterExpression != null)
				{
					// combinedPredicate is set only in the joined case; otherwise filterPredicate
					// holds whichever single predicate applies.
					if(sorted is IQueryable<ItemType>) sorted = Queryable.Where(((IQueryable<ItemType>)sorted).AsQueryable(), filterExpression);
					else sorted = Enumerable.Where(sorted, combinedPredicate ?? filterPredicate);
				}
				return sorted;
			}
		}
	}
}
