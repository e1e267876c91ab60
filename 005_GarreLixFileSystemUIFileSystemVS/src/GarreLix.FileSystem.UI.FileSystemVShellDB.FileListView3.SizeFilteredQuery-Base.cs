/*
 * Produces list items ordered by the long key __446967716, ascending when QueryContext._566407612
 * is true and descending otherwise. Execute then passes the ordered sequence through
 * QueryContext._909329986 when it is set, appends results for selected nodes not yet listed, and
 * applies the predicate from _147161953 combined with __1510851633. Any stage that sets ok to
 * false makes Execute return null.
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
		public class SizeFilteredQuery<ItemType> : QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
		{
			/// <summary>
			/// Name list fixed at construction. Execute reads it to choose nodes to append and
			/// hands it to _147161953.
			/// </summary>
			protected string[] SelectedNames = null;

			public SizeFilteredQuery(string[] names)
			{
				SelectedNames = names;
			}

			public override IQueryCopy Clone()
			{
				// The clone shares this SelectedNames array rather than copying it, and takes over
				// ParameterExpr.
				return new FileListView3.SizeFilteredQuery<ItemType>(SelectedNames) { ParameterExpr = ParameterExpr };
			}

			public override IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok)
			{
				IEnumerable<ItemType> q;
				if (QueryContext._566407612)
				{
					// For an IQueryable source the selector is an expression tree returning long:
					// d as FileEntry13, then the IFileEntry getter for __446967716 located by
					// reflection. The delegate branch casts each item the same way, so items must
					// be FileEntry13 for the key to be read.
					if(Source is IQueryable<ItemType>) {
						var Source1 = Source.AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___446967716", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
						q = Source1.OrderBy(Expression.Lambda<Func<ItemType, long>>(property, new ParameterExpression[] { param }));
					} else
						q = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry) (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).__446967716);

				} else
				{
					if(Source is IQueryable<ItemType>) {
						var Source1 = Source.AsQueryable();
						var param = Expression.Parameter(typeof(ItemType), "d");
						var property = Expression.Property(Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___446967716", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new Type[] { }, null));
						q = Source1.OrderByDescending(Expression.Lambda<Func<ItemType, long>>(property, new ParameterExpression[] { param }));
					} else
						q = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry) (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry13)).__446967716);
				}
				if (QueryContext._909329986 != null)
				{
					// The call may swap q for a new sequence through ref, and a false ok stops the
					// query at this point.
					QueryContext._909329986._377027632.__1968430632(ref q, out ok);
					if (!ok)
						return null;
				}

				if (SelectedNames != null && SelectedNames.Length > 0)
				{
					// Props filters QueryContext._976691184 by Name membership in SelectedNames.
					// For example, names {"p","q"} against nodes p, q and r leave p and q. Each is
					// appended only if no node in __1125584296 has the same Name.
					var Props = QueryContext._976691184.Where(d => SelectedNames.Contains(d.Name));

					var tt = QueryContext.__1125584296;
					foreach (FileNode d1 in Props)
					{
						// Read as _213761316 || (_426120368 != null && _426120368._213761316). A
						// flagged node, or one whose _426120368 is flagged, is never appended.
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
				// Both filter bodies are merged into one lambda, which is valid only if they share
				// a single ParameterExpression. xp is therefore __1510851633's own parameter when
				// present, otherwise the parameter cached in _1860837233.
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
					// An IQueryable q receives the expression so the provider can evaluate it. An
					// in-memory q receives combinedFunc when both predicates existed, else
					// filterFunc.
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
