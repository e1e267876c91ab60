/*
 * Sorts a query's items by one Nullable<bool> key read through FileEntry7, then lets the context
 * extend the ordering, then filters. QueryContext._566407612 picks the direction: OrderBy when
 * true, OrderByDescending when false. Each stage takes the sequence the previous one produced, so
 * the stages run as sort, context step, column appends, filter. An IQueryable source is sorted and
 * filtered with expression trees that a provider can translate, and other sources use delegates.
 * Any failed stage returns null with succeeded false.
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
		public partial class CreateTimeSelector<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> sorted;
				succeeded = true;
				// With a Nullable<bool> key, the LINQ to Objects default comparer puts null first,
				// then false, then true: ascending keys true, null, false come out as null, false,
				// true.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
					{
						var ascendingSource = ((IQueryable<ItemType>)Source).AsQueryable();
						var d = Expression.Parameter(typeof(ItemType), "d");
						// The key lambda reads the getter fetched by name from IFileEntry through
						// a TypeAs cast, so the provider sees the same member that the delegate
						// branch below reads.
						var memberAccess = Expression.Property(Expression.TypeAs(d, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[]{}, null));
						sorted = Queryable.OrderBy<ItemType, Nullable<bool>>(ascendingSource, Expression.Lambda<Func<ItemType, Nullable<bool>>>(memberAccess, new ParameterExpression[] { d }));
					}
					else sorted = Enumerable.OrderBy<ItemType, Nullable<bool>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1216886533);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descendingSource = ((IQueryable<ItemType>)Source).AsQueryable();
						var d = Expression.Parameter(typeof(ItemType), "d");
						var memberAccess = Expression.Property(Expression.TypeAs(d, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[]{}, null));
						sorted = Queryable.OrderByDescending<ItemType, Nullable<bool>>(descendingSource, Expression.Lambda<Func<ItemType, Nullable<bool>>>(memberAccess, new ParameterExpression[] { d }));
					}
					else sorted = Enumerable.OrderByDescending<ItemType, Nullable<bool>>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1216886533);
				}
				// When _909329986 is present, its _377027632 may replace sorted through the ref
				// argument, and a failure there ends the query before any appends.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref sorted, out succeeded);
					if (!succeeded)
						return null;
				}
				// Columns whose Name is in NameFilter are appended to the ordering in the same
				// direction. A column is skipped when _213761316 is set on it or on its non-null
				// _426120368, or when its Name already appears in __1125584296.
				if (NameFilter != null && NameFilter.Length > 0)
				{
					var matchedColumns = QueryContext._976691184.Where<FileNode>((FileNode d) => NameFilter.Contains<string>(d.Name));
					var sortedColumns = QueryContext.__1125584296;
					foreach (var column in matchedColumns)
					{
						if(column._213761316 || (column._426120368 != null && column._426120368._213761316))
							continue;
						var alreadySorted = false;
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
						column._377027632.Append<ItemType>(ref sorted, QueryContext._566407612, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				// Reusing FilterExpression's own parameter lets the two bodies joined with AndAlso
				// below bind to one lambda parameter. Otherwise the cached parameter field is
				// created once and reused.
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
						// The delegate mirrors the joined expression, and && means FilterPredicate
						// is never called for items that filterPredicate rejects.
						combinedPredicate = (ItemType d) => filterPredicate(d) && FilterPredicate(d);
					}
					else 
					{
						filterExpression = FilterExpression;
						filterPredicate = FilterPredicate;
					}
				}
				if(filterExpression != null)
				{
					// If neither BuildPredicate nor FilterExpression yields an expression, sorted
					// is returned unfiltered.
					if(sorted is IQueryable<ItemType>) sorted = Queryable.Where(((IQueryable<ItemType>)sorted).AsQueryable(), filterExpression);
					else sorted = Enumerable.Where(sorted, combinedPredicate ?? filterPredicate);
				}
				return sorted;
			}
		}
	}
}
