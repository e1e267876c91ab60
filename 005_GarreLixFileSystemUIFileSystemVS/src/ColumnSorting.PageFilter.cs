/*
 * Maps record property names to SQL column references for one paged filter type, builds and caches
 * LINQ filter predicates, and forwards counts, inserts, deletes and key lookups to whatever
 * collection Source holds. GetSqlValue finds the row object by walking Path with reflection, then
 * returns a column reference, the literal "null" with hasValue false when the value is absent, or
 * recurses into a child node's FileSource with a longer Path for reference columns. Bind joins a
 * per-instance filter with sharedExpression, which ExtendFilter builds up across calls, and caches
 * the result in filterCache. These static fields exist once per closed ItemType and are shared by
 * all its instances, and ExtendFilter clears the cache so later Bind calls rebuild their entries
 * against the new shared predicate.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using GarreLix.FileSystem.UI;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnSorting : DependencyObject, IPagedDocument
	{
		public abstract partial class PageFilter<ItemType> : ColumnSorting.ProviderBase
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord
		{
			/// <summary>
			/// Resolves the row with the full Path walk, then maps a column name to "_2049591891."
			/// + Path + stored column. Example: Path "A." and Name "FileID" give
			/// "_2049591891.A.Label". An empty nullable field gives "null" with hasValue false, and
			/// an unknown name gives "" with isMapped false.
			/// </summary>
			public override string GetSqlValue(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref Int32 level, ref Boolean isColumn, out Boolean hasValue, out Boolean isMapped)
			{
				hasValue = true;
				isMapped = true;
				// d is read only by the AssocWeight, CmdLineParameters and RunAsAdmin cases, to
				// decide whether the column holds a value.
				ItemType d = ResolveItem(item, false);
				switch (Name)
				{
				case "ApplicationID":
					isColumn = true;
					return "_2049591891." + Path + "Name2";
				case "FileID":
					isColumn = true;
					return "_2049591891." + Path + "Label";
				case "AssocWeight":
					isColumn = true;
					if (!d.Size.HasValue)
					{
						hasValue = false;
						return "null";
					}
					return "_2049591891." + Path + "Size";
				case "CmdLineParameters":
					isColumn = true;
					if (d.Path2 == null)
					{
						hasValue = false;
						return "null";
					}
					return "_2049591891." + Path + "Path2";
				case "RunAsAdmin":
					isColumn = true;
					if (!d.IsSelected.HasValue)
					{
						hasValue = false;
						return "null";
					}
					return "_2049591891." + Path + "IsSelected";
				}
				isMapped = false;
				return "";
			}
			/// <summary>
			/// Node-based entry point that always prepends the alias by passing Prefix true.
			/// </summary>
			public override string GetSqlValue(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref Int32 level, ref Boolean isColumn, out Boolean hasValue, out Boolean isMapped)
			{
				return GetSqlValue(item, node, true, ref level, ref isColumn, out hasValue, out isMapped);
			}
			/// <summary>
			/// Maps names the same way as the name-keyed overload, but Prefix chooses whether the
			/// alias is prepended, and two reference names descend into node.Child. When the parent
			/// node is marked IsLast, ResolveItem reads only the final Path segment instead of the
			/// whole chain.
			/// </summary>
			public override string GetSqlValue(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref Int32 level, ref Boolean isColumn, out Boolean hasValue, out Boolean isMapped)
			{
				hasValue = true;
				isMapped = true;
				ItemType d = ResolveItem(item, node.Parent != null ? node.Parent.IsLast : false);
				switch (node.Name)
				{
				case "ApplicationID":
					isColumn = true;
					return Prefix ?
						"_2049591891." + Path + "Name2" :
						Path + "Name2";
				case "FileID":
					isColumn = true;
					return Prefix ?
						"_2049591891." + Path + "Label" :
						Path + "Label";
				case "AssocWeight":
					isColumn = true;
					if (!d.Size.HasValue)
					{
						hasValue = false;
						return "null";
					}
					return Prefix ?
						"_2049591891." + Path + "Size" :
						Path + "Size";
				case "CmdLineParameters":
					isColumn = true;
					if (d.Path2 == null)
					{
						hasValue = false;
						return "null";
					}
					return Prefix ?
						"_2049591891." + Path + "Path2" :
						Path + "Path2";
				case "RunAsAdmin":
					isColumn = true;
					if (!d.IsSelected.HasValue)
					{
						hasValue = false;
						return "null";
					}
					return Prefix ?
						"_2049591891." + Path + "IsSelected" :
						Path + "IsSelected";
				// With no child node the reference is unmapped and null is returned. Otherwise
				// level counts one more nesting step, and the child maps its own node with Prefix
				// false, so the alias appears only at the outermost call. Example: Path "" and a
				// child node "FileID" with Prefix true give "_2049591891.__1933373991.Label".
				case "DataProcApplicationRef":
					if (node.Child == null)
					{
						isMapped = false;
						return null;
					}
					level++;
					String previousPath = node.Child.FileSource.Path;
					// The child source's Path is changed in place, so its own ResolveItem and
					// column names both carry this segment.
					node.Child.FileSource.Path = Path + "__1933373991.";
					String sqlValue;
					if (FileSystemSyncView.IsInitialized)
					{
						sqlValue = Prefix ?
							"_2049591891." + node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped) :
							node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped);
					}
					else
					{
						sqlValue = Prefix ?
							"_2049591891." + node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped) :
							node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped);
					}
					// An unmapped child name comes back as null here, not as the "" the default
					// case returns.
					if (!isMapped)
						return null;
					return sqlValue;
				// Same descent as the reference above, with a different path segment appended for
				// the child.
				case "FileCustomAudioStreamRef":
					if (node.Child == null)
					{
						isMapped = false;
						return null;
					}
					level++;
					previousPath = node.Child.FileSource.Path;
					node.Child.FileSource.Path = Path + "__1485211145.";
					if (FileSystemSyncView.IsInitialized)
					{
						sqlValue = Prefix ?
							"_2049591891." + node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped) :
							node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped);
					}
					else
					{
						sqlValue = Prefix ?
							"_2049591891." + node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped) :
							node.Child.FileSource.GetSqlValue(d, node.Child, false, ref level, ref isColumn, out hasValue, out isMapped);
					}
					if (!isMapped)
						return null;
					return sqlValue;
				}
				// Names not listed are reported unmapped with an empty string.
				isMapped = false;
				return "";
			}
			
			/// <summary>
			/// An empty or whitespace Path means item is already the row. Otherwise "A.B." is
			/// trimmed and split into ["A","B"]: with last false each segment is read in turn
			/// (item.A.B), with last true only B is read directly from item. A name with no
			/// matching property leaves property null, so GetValue throws; a result of another type
			/// becomes null through the as cast.
			/// </summary>
			protected ItemType ResolveItem(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, Boolean last)
			{
				if (Path.Trim() == "") return item as ItemType;

				String[] d = Path.TrimEnd('.').Split('.');
				object t = item;
				if (last)
				{
					PropertyInfo property = t.GetType().GetProperty(d[d.Length - 1]);
					t = property.GetValue(t, null);
				}
				else
				{
					for (Int32 i = 0; i < d.Length; i++)
					{
						PropertyInfo property = t.GetType().GetProperty(d[i]);
						t = property.GetValue(t, null);
					}
				}
				return t as ItemType;
			}

            /// <summary>
            /// Binds without forcing a rebuild, so a cached entry for the filter is reused.
            /// </summary>
            public void Bind(FilterExpression filter)
            {
                Bind(filter, false);
            }
            /// <summary>
            /// Sets filterExpression, whereClause and compiledFilter for the given filter, reusing
            /// the cached entry unless refresh is true or the key is missing. A null filter is
            /// cached under DefaultKey.
            /// </summary>
            public void Bind(FilterExpression filter, Boolean refresh)
            {
                currentKey = filter;
                System.Collections.ArrayList entry;
                FilterExpression key = filter == null ? DefaultKey : filter;
                if (refresh || !filterCache.TryGetValue(key, out entry))
                {
                    entry = new System.Collections.ArrayList();
                    Expression<Func<ItemType, Boolean>> t;
					if (filter != null)
					{
						// The shared predicate's parameter is reused because expression bodies
						// joined with AndAlso must refer to the same ParameterExpression, or
						// Compile fails on an unbound variable.
						var d = sharedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : sharedExpression.Parameters[0];
						var body = filter.ToExpression(d, out whereClause);
						t = Expression.Lambda<Func<ItemType, Boolean>>(body, d);
					}
					else
						t = null;
                    // Without a shared predicate the instance filter stands alone; a null filter
                    // leaves both filterExpression and compiledFilter null.
                    if (sharedExpression == null)
                    {
                        this.filterExpression = t;
                        compiledFilter = filterExpression == null ?
                            null : filterExpression.Compile();
                    }
                    else if (t != null)
                    {
                        var d = sharedExpression.Parameters[0];
                        var notHidden = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
                        var visible = Expression.OrElse(notHidden, sharedExpression.Body);
                        this.filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(Expression.AndAlso(visible, t.Body), d);
                        compiledFilter = filterExpression.Compile();
                    }
                    else
                    {
                        // No instance filter, so only the hidden-row rule applies.
                        var d = sharedExpression.Parameters[0];
                        var notHidden = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
                        var visible = Expression.OrElse(notHidden, sharedExpression.Body);
                        this.filterExpression = Expression.Lambda<Func<ItemType, Boolean>>(visible, d);
                        compiledFilter = filterExpression.Compile();
                    }
                    // Entry order is expression, where text, delegate; the cache-hit branch reads
                    // them back by these indexes.
                    entry.Add(filterExpression);
                    entry.Add(whereClause);
                    entry.Add(compiledFilter);
                    // On refresh an existing key is overwritten; otherwise Add is used because the
                    // lookup just missed.
                    if (!refresh || !filterCache.ContainsKey(key))
                        filterCache.Add(key, entry);
                    else filterCache[key] = entry;
                }
                else
                {
                    filterExpression = entry[0] as Expression<Func<ItemType, Boolean>>;
                    whereClause = entry[1] as String;
                    compiledFilter = entry[2] as Func<ItemType, Boolean>;
                }
                // Records the filter as passed, null included, not the DefaultKey used for
                // caching.
                lastKey = filter;
            }

            /// <summary>
            /// A null filter drops the shared predicate and returns "". Otherwise the filter is
            /// ANDed onto sharedExpression over the same parameter and recompiled, so calls with F1
            /// then F2 leave F1 &amp;&amp; F2. The cache is cleared in both cases because its
            /// entries were compiled against the previous shared predicate. Returns the text that
            /// ToExpression produces.
            /// </summary>
            public static String ExtendFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (filterCache != null)
                        filterCache.Clear();
                    sharedExpression = null;
                    sharedFilter = null;
                    return "";
                }

                if (filterCache != null)
                    filterCache.Clear();

				String strFilter;
				if (sharedExpression == null)
				{
					var d = Expression.Parameter(typeof(ItemType), "d");
					var body = filter.ToExpression(d, true, out strFilter);
					sharedExpression = Expression.Lambda<Func<ItemType, Boolean>>(body, d);

                    sharedFilter = sharedExpression.Compile();
                }
				else
				{
					var d = sharedExpression.Parameters[0];
					var body = filter.ToExpression(d, true, out strFilter);
					var combined = Expression.AndAlso(sharedExpression.Body, body);
					sharedExpression = Expression.Lambda<Func<ItemType, Boolean>>(combined, d);

					sharedFilter = sharedExpression.Compile();
				}
				return strFilter;
            }
			
			/// <summary>
			/// Drops one entry so the next Bind with that key rebuilds it.
			/// </summary>
			public void RemoveCachedFilter(FilterExpression key)
			{
				filterCache.Remove(key);
			}
			
			/// <summary>
			/// IQueryable sources receive the expression tree so the provider can run it; other
			/// sources use the compiled delegate. Any exception is shown in a message box and the
			/// count is reported as 0.
			/// </summary>
			public Int32 GetCount()
			{
				try
				{
					if (filterExpression == null)
						return Source is IQueryable<ItemType> ? Queryable.AsQueryable(Source).Select(d => d).Count() : Enumerable.Select(Source, d => d).Count();
					else return Source is IQueryable<ItemType> ? Queryable.AsQueryable(Source).Select(d => d).Where(filterExpression).Count() : Enumerable.Select(Source, d => d).Where(compiledFilter).Count();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return 0;
				}
			}

			/// <summary>
			/// Only acts when CanModify: a LINQ to SQL Table queues the insert until changes are
			/// submitted, a List adds at once, and any other source is left unchanged.
			/// </summary>
			public void InsertOnSubmit(ItemType entity)
			{
				if (CanModify)
				{
					if (Source is System.Data.Linq.Table<ItemType>)
						((Source as System.Data.Linq.Table<ItemType>)).InsertOnSubmit(entity);
					else if (Source is System.Collections.Generic.List<ItemType>)
						((Source as System.Collections.Generic.List<ItemType>)).Add(entity);
					else return;
				}
			}
			/// <summary>
			/// Delete counterpart of InsertOnSubmit with the same source checks.
			/// </summary>
			public void DeleteOnSubmit13(ItemType entity)
			{
				if (CanModify)
				{
					if (Source is System.Data.Linq.Table<ItemType>)
						((Source as System.Data.Linq.Table<ItemType>)).DeleteOnSubmit(entity);
					else if (Source is System.Collections.Generic.List<ItemType>)
						((Source as System.Collections.Generic.List<ItemType>)).Remove(entity);
					else return;
				}
			}
			/// <summary>
			/// Adds only to an EntitySet that already has loaded or assigned values; otherwise
			/// nothing happens.
			/// </summary>
			public void AttachEntity(ItemType entity)
			{
				if (!(Source is System.Data.Linq.EntitySet<ItemType>))
					return;
				var entitySet = Source as System.Data.Linq.EntitySet<ItemType>;
				if (entitySet.HasLoadedOrAssignedValues)
					entitySet.Add(entity);
				else return;
			}
			/// <summary>
			/// Remove counterpart of AttachEntity with the same EntitySet checks.
			/// </summary>
			public void RemoveFromEntitySet(ItemType entity)
			{
				if (!(Source is System.Data.Linq.EntitySet<ItemType>))
					return;
				var entitySet = Source as System.Data.Linq.EntitySet<ItemType>;
				if (entitySet.HasLoadedOrAssignedValues)
					entitySet.Remove(entity);
				else return;
			}

			/// <summary>
			/// Matches Name2 and Label, skips IsDeleted rows and, when a shared predicate exists,
			/// also requires it, without the hidden-row exception Bind adds. SingleOrDefault
			/// returns null for no match and throws when more than one row matches.
			/// </summary>
			public override GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord FindByKeys(String name, String label)
            {
				ItemType result = default(ItemType);
                if (sharedExpression == null)
                    result =
                        Queryable.SingleOrDefault
                            (
                                Queryable.Where
                                    (
                                        Queryable.AsQueryable(Source),
                                        d => d.Name2 == name && d.Label == label && !d.IsDeleted
					                )
				            );
				else result =
                        Queryable.SingleOrDefault
                            (
                                Queryable.Where
                                    (
                                        Queryable.Where
                                            (
                                                Queryable.AsQueryable(Source),
                                                d => d.Name2 == name && d.Label == label && !d.IsDeleted
                                            ),
							            sharedExpression
							        )
						        );
				return result;
            }

            /// <summary>
            /// Cache key used for a null filter, since Dictionary rejects null keys.
            /// </summary>
            private static FilterExpression DefaultKey = new VShellDbRootFilter();
            /// <summary>
            /// Each value holds the expression, the where text and the compiled delegate, in that
            /// order.
            /// </summary>
            protected static System.Collections.Generic.Dictionary<FilterExpression, System.Collections.ArrayList> filterCache = new System.Collections.Generic.Dictionary<FilterExpression, System.Collections.ArrayList>();
            protected static System.Collections.Generic.Dictionary<String, System.Collections.ArrayList> stringFilterCache = new System.Collections.Generic.Dictionary<String, System.Collections.ArrayList>();
			
			/// <summary>
			/// Predicate built up by ExtendFilter and read by Bind and FindByKeys; null means no
			/// shared restriction.
			/// </summary>
			protected static Expression<Func<ItemType, Boolean>> sharedExpression = null;
			protected static Func<ItemType, Boolean> sharedFilter = null;
		}
		
		public partial class FileIdKeySpec<ItemType> : ColumnSorting.PageFilter<ItemType>
		where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord
		{
			/// <summary>
			/// Stores the sort column names given by the caller.
			/// </summary>
			public FileIdKeySpec(String[] names)
			{
				sortColumns = names;
			}
			
			protected String[] sortColumns = null;
		
			/// <summary>
			/// The copy shares the same sortColumns array reference and carries over ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new FileIdKeySpec<ItemType>(sortColumns) { ParameterExpr = this.ParameterExpr };
			}
		}
	}
}
