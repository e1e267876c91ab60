/*
 * Orders file entries by a string key read through FileEntry7, ascending when
 * QueryContext._566407612 is true and descending otherwise. The context may then rewrite the
 * sequence, matching columns append further ordering, and a combined filter is applied last.
 * CloneQuery yields a fresh query with the same NameFilter array and ParameterExpr. A failed stage
 * makes Enumerate return null with succeeded false, so callers must check succeeded before using
 * the result.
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
		public class TextOrderedQuery<ItemType> : FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			protected string[] NameFilter = null;
			/// <summary>
			/// A null or empty names array turns off the column-append stage; the array is stored
			/// by reference.
			/// </summary>
			public TextOrderedQuery(string[] names)
			{
				NameFilter = names;
			}

			/// <summary>
			/// The new query shares the NameFilter array and copies only ParameterExpr in its
			/// initializer.
			/// </summary>
			public override IQueryCopy CloneQuery()
			{
				return new FileListView9.TextOrderedQuery<ItemType>(NameFilter){ ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
			{
				IEnumerable<ItemType> sorted;
				succeeded = true;
				// In LINQ to Objects a null string key sorts before any text: keys "b", null, "a"
				// come out as null, "a", "b" ascending and as "b", "a", null descending.
				if (QueryContext._566407612)
				{
					if (Source is IQueryable<ItemType>)
					{
						var ascendingSource = ((IQueryable<ItemType>)Source).AsQueryable();
						var d = Expression.Parameter(typeof(ItemType), "d");
						// The getter is looked up by name on IFileEntry with no parameters, and
						// Expression.Property turns it into a property access on d cast with
						// TypeAs.
						var memberAccess = Expression.Property(Expression.TypeAs(d, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[]{}, null));
						sorted = Queryable.OrderBy<ItemType, string>(ascendingSource, Expression.Lambda<Func<ItemType, string>>(memberAccess, new ParameterExpression[] { d }));
					}
					else sorted = Enumerable.OrderBy<ItemType, string>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1826570197);
				}
				else
				{
					if (Source is IQueryable<ItemType>)
					{
						var descendingSource = ((IQueryable<ItemType>)Source).AsQueryable();
						var d = Expression.Parameter(typeof(ItemType), "d");
						var memberAccess = Expression.Property(Expression.TypeAs(d, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public, null, new Type[]{}, null));
						sorted = Queryable.OrderByDescending<ItemType, string>(descendingSource, Expression.Lambda<Func<ItemType, string>>(memberAccess, new ParameterExpression[] { d }));
					}
					else sorted = Enumerable.OrderByDescending<ItemType, string>(Source, (ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry7))._1826570197);
				}
				// The context step may replace sorted through ref, and its failure ends the query
				// at once.
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref sorted, out succeeded);
					if (!succeeded)
						return null;
				}
				if (NameFilter != null && NameFilter.Length > 0)
				{
					// Only FileNode columns whose Name is listed in NameFilter are considered for
					// extra ordering.
					var matchedColumns = QueryContext._976691184.Where<FileNode>((FileNode d) => NameFilter.Contains<string>(d.Name));
					var sortedColumns = QueryContext.__1125584296;
					foreach (var column in matchedColumns)
					{
						// A column flagged by _213761316, or whose non-null _426120368 is flagged,
						// is passed over.
						if(column._213761316 || (column._426120368 != null && column._426120368._213761316))
							continue;
						var alreadySorted = false;
						// A column whose Name already appears in __1125584296 is not appended.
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
						// Append extends sorted in place using the primary sort's direction flag.
						column._377027632.Append<ItemType>(ref sorted, QueryContext._566407612, out appendResult, out succeeded);
						if (!succeeded) return null;
					}
				}
				Expression<Func<ItemType, bool>> filterExpression = null;
				Func<ItemType, bool> filterPredicate = null;
				Func<ItemType, bool> combinedPredicate = null;
				ParameterExpression parameterExpression;
				// Sharing FilterExpression's parameter keeps the AndAlso body valid under the
				// single-parameter lambda built below.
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
						// Both predicates must hold, and FilterPredicate runs only for items that
						// filterPredicate accepts.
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
					// Queryable sources take the expression so filtering can be translated, while
					// others take the joined delegate or, failing that, the single one.
					if(sorted is IQueryable<ItemType>) sorted = Queryable.Where(((IQueryable<ItemType>)sorted).AsQueryable(), filterExpression);
					else sorted = Enumerable.Where(sorted, combinedPredicate ?? filterPredicate);
				}
				return sorted;
			}
		}
	}
}
