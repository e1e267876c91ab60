/*
 * Produces list items ordered by the string key __1301504490. The order is ascending when
 * QueryContext._566407612 is true and descending otherwise. Execute runs fixed stages in order:
 * ordering, an optional rework by QueryContext._909329986, appending the results of selected
 * FileNodes, then filtering. Every stage reports through ok, and one failure ends the query with
 * null.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView3
	{
		public class LabelFilteredQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Names passed to the constructor. Execute uses them both to pick nodes to append and
			/// as input to _147161953.
			/// </summary>
			protected string[] SelectedNames = null;

			public LabelFilteredQuery(string[] names)
			{
				SelectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				// The clone gets the same SelectedNames array reference and the same
				// ParameterExpr.
				return new FileListView3.LabelFilteredQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> q;
				if (QueryContext._566407612)
				{
					// An IQueryable source gets an expression-tree selector: d as FileEntry13,
					// then the IFileEntry getter for __1301504490 found by reflection. This keeps
					// the ordering translatable by the query provider. The delegate branch instead
					// requires every item to be a FileEntry13 for its cast to yield a key.
					if(Source is IQueryable<ItemType>) {
						var Source1 = Source.AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1301504490", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
						q = Source1.OrderBy(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { param }));
					} else
						q = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry) (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).__1301504490);

				} else
				{
					if(Source is IQueryable<ItemType>) {
						var Source1 = Source.AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1301504490", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
						q = Source1.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { param }));
					} else
						q = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry) (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).__1301504490);
				}
				if (QueryContext._909329986 != null)
				{
					// q is passed by ref, so __1968430632 may replace it, and a false ok aborts
					// everything after.
					QueryContext._909329986._377027632.__1968430632(ref q, out ok);
					if (!ok)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					// Only nodes of QueryContext._976691184 whose Name appears in SelectedNames
					// are considered. With SelectedNames {"x"}, a node named x is appended unless
					// it is flagged or __1125584296 already holds a node named x.
					var Props = QueryContext._976691184.Where(d => SelectedNames.Contains(d.Name));

					var tt = QueryContext.__1125584296;
					foreach (FileNode d1 in Props)
					{
						// The node is skipped if its _213761316 is set, or if its _426120368
						// exists with _213761316 set, because && groups before ||.
						if (d1._213761316 || d1._426120368 != null && d1._426120368._213761316)
							continue;
						bool found = false;
						foreach (FileNode d2 in tt)
						{
							if (d2.Name == d1.Name)
							{
								found = true;
								break;
							}
						}
						if (!found)
						{
							AppendResult v;
							d1._377027632.Append(ref q, QueryContext._566407612,out v, out ok);
							if (!ok)
								return null;
						}
					}
				}
				Expression<Func<ItemType, bool>> filterExpr = null;
				Func<ItemType, bool> filterFunc = null;
				Func<ItemType, bool> combinedFunc = null;
				// The new filter body and __1510851633.Body are joined with AndAlso, so both must
				// refer to one parameter. That is why xp reuses __1510851633.Parameters[0], or
				// else a parameter cached in _1860837233 that is created only on first need.
				var xp = __1510851633 != null ? __1510851633.Parameters[0] : _1860837233 != null ? _1860837233 : _1860837233 = Expression.Parameter(typeof(ItemType), "d");
				_147161953(entry, SelectedNames, xp, out filterExpr, out filterFunc, out ok);
				if (!ok)
					return null;
				if (__1510851633 != null)
				{
					if (filterExpr != null)
					{
						var body = Expression.AndAlso(filterExpr.Body, __1510851633.Body);
						filterExpr = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { xp });
						combinedFunc = d => filterFunc(d) && __1488656347(d);
					}
					else
					{
						filterExpr = __1510851633;
						filterFunc = __1488656347;
					}
				}
				if (filterExpr != null)
				{
					// A queryable q takes the merged expression. Otherwise the compiled
					// combinedFunc is used when both predicates were present, else filterFunc,
					// which holds the single existing one.
					if(q is IQueryable<ItemType>)
						q = (q as IQueryable<ItemType>).Where(filterExpr);
					else
						q = q.Where(combinedFunc != null ? combinedFunc : filterFunc);
				}
				return q;
			}
		}

	}
}
