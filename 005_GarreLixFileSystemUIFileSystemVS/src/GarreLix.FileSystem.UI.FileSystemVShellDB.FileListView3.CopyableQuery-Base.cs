/*
 * Builds the item sequence for a list query in stages. Source is ordered by the string key
 * __1325259344, ascending when QueryContext._566407612 is true and descending otherwise.
 * QueryContext._909329986 may then rework the sequence, each selected FileNode not yet listed is
 * appended, and a predicate is applied last. The first stage that sets ok to false makes Execute
 * return null instead of a partial sequence.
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
		public partial class CopyableQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> q;
				if (QueryContext._566407612)
				{
					// An IQueryable source gets an expression-tree key selector so its provider
					// can translate it: d as FileEntry13, then the IFileEntry getter for
					// __1325259344 found by reflection with no parameter types. The delegate
					// branch reads the same key through a cast, so each item must be a
					// FileEntry13.
					if(Source is IQueryable<ItemType>) {
						var Source1 = Source.AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1325259344", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
						q = Source1.OrderBy(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { param }));
					} else
						q = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry) (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).__1325259344);

				} else
				{
					if(Source is IQueryable<ItemType>) {
						var Source1 = Source.AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___1325259344", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
						q = Source1.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(property, new ParameterExpression[] { param }));
					} else
						q = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry) (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).__1325259344);
				}
				if (QueryContext._909329986 != null)
				{
					// __1968430632 can replace q through the ref argument.
					QueryContext._909329986._377027632.__1968430632(ref q, out ok);
					if (!ok)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					var Props = QueryContext._976691184.Where(d => SelectedNames.Contains(d.Name));

					var tt = QueryContext.__1125584296;
					// Props keeps the nodes of QueryContext._976691184 whose Name is in
					// SelectedNames. For example, with SelectedNames {"a","b"} and nodes a, b and
					// c, Props holds a and b. If __1125584296 already has a node named a, only b
					// reaches Append.
					foreach (FileNode d1 in Props)
					{
						// && binds tighter than ||, so a node is skipped when its own _213761316
						// is set, or when it has a _426120368 whose _213761316 is set.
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
				// xp is taken from __1510851633 when that lambda exists, because its Body is
				// joined below with the new filter body and both must use the same
				// ParameterExpression. Otherwise one parameter is created and cached in
				// _1860837233.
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
					// A sequence that is still an IQueryable gets the merged expression. Otherwise
					// combinedFunc is used when both predicates existed, and filterFunc when only
					// one did.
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
