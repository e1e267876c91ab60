using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListFilter
	{
		public partial class SizeSortQuery<ItemType>
		{
			/// <summary>
			/// The pipeline of DateSortQuery with the file size (__446967716, read through IFileEntry as the
			/// other views' size queries read it) as the first key: then the primary column's chain, the named
			/// columns not sorted yet and the key filter with FilterExpression. Returns null on failure.
			/// </summary>
			public override IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
			{
				succeeded = true;
				IEnumerable<ItemType> e;
				if (QueryContext._566407612)
					e = Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).OrderBy(d => ((IFileEntry)d).__446967716) : Source.OrderBy(d => ((IFileEntry)d).__446967716);
				else
					e = Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).OrderByDescending(d => ((IFileEntry)d).__446967716) : Source.OrderByDescending(d => ((IFileEntry)d).__446967716);
				if (QueryContext._909329986 != null)
				{
					QueryContext._909329986._377027632.__1968430632<ItemType>(ref e, out succeeded);
					if (succeeded == false) return null;
				}
				if (FilterNames != null && FilterNames.Length > 0)
				{
					foreach (FileNode o in QueryContext._976691184.Where(d => FilterNames.Contains(d.Name)))
					{
						if (o._213761316 || (o._426120368 != null && o._426120368._213761316)) continue;
						if (QueryContext.__1125584296.Any(table => table.Name == o.Name)) continue;
						AppendResult result;
						o._377027632.Append<ItemType>(ref e, QueryContext._566407612, out result, out succeeded);
						if (succeeded == false) return null;
					}
				}
				Expression<Func<ItemType, bool>> expression = null;
				Func<ItemType, bool> predicate = null;
				Func<ItemType, bool> combined = null;
				ParameterExpression param = FilterExpression != null ? FilterExpression.Parameters[0] : parameter = (parameter != null ? parameter : Expression.Parameter(typeof(ItemType), "d"));
				BuildPredicate(entry, FilterNames, param, out expression, out predicate, out succeeded);
				if (succeeded == false) return null;
				if (FilterExpression != null)
				{
					if (expression != null)
					{
						expression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(expression.Body, FilterExpression.Body), param);
						combined = d => predicate(d) && FilterPredicate(d);
					}
					else
					{
						expression = FilterExpression;
						predicate = FilterPredicate;
					}
				}
				if (expression != null)
					e = e is IQueryable<ItemType> ? ((IQueryable<ItemType>)e).Where(expression) : e.Where(combined != null ? combined : predicate);
				return e;
			}
		}
	}
}
