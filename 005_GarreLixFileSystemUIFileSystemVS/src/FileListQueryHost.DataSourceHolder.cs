/*
 * Nested classes of FileListQueryHost that wrap a record source of one item type. They turn
 * logical field names into dotted member-path strings, and follow reference nodes into other data
 * sources to do so. They also build LINQ filter predicates from FilterExpression criteria, and use
 * them to count rows or find an item in Source. The filter cache and the combined filter are
 * static, so one copy exists per closed ItemType and every holder of that type shares it.
 * ResetCache rebuilds the combined filter and clears the cache, so ApplyCriteria calls made after
 * it rebuild their predicates against the new combined filter.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Collections;
	using System.Collections.Generic;
	using GarreLix;
	using GarreLix.FileSystem.Data;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using Expression = System.Linq.Expressions.Expression;
	
    public partial class FileListQueryHost : DependencyObject, IPagedDocument
    {


		#region ViewModel definitions

		#region ColumnQuerySource<d>

        public partial class ColumnQuerySource<ItemType> : FileListQueryHost.DataSourceHolder<ItemType>
            where ItemType : FileRecord10
        {
			/// <summary>
			/// Column names given at construction; in this code they are only stored and handed on
			/// to clones.
			/// </summary>
			protected string[] ColumnNames = null;
			
            public ColumnQuerySource(string[] columnNames)
                : base()
            {
				this.ColumnNames = columnNames;
			}
						
			/// <summary>
			/// Only ColumnNames and ParameterExpr are carried over, and the clone shares the same
			/// array instance rather than a copy.
			/// </summary>
			public override IQueryCopy CloneSource()
			{
				ColumnQuerySource<ItemType> clone = new ColumnQuerySource<ItemType>(ColumnNames) { ParameterExpr = this.ParameterExpr, };
                return clone;
            }
		}
		#endregion

		#region DataSourceHolder<d>

		public abstract partial class DataSourceHolder<ItemType> : FileListQueryHost.PageSourceBase
			where ItemType : FileRecord10
		{
			/// <summary>
			/// Dictionary keys cannot be null, so this instance stands in as the cache key when
			/// ApplyCriteria gets null criteria.
			/// </summary>
			private static FilterExpression DefaultCriteria = new ApplicationExpression();

			/// <summary>
			/// Each entry is an ArrayList holding, in order, the filter expression, its text and
			/// its compiled delegate; ApplyCriteria reads them back by index 0, 1 and 2.
			/// </summary>
			protected static Dictionary<FilterExpression, ArrayList> CriteriaCache = new Dictionary<FilterExpression, ArrayList>();

			protected static Dictionary<string, ArrayList> SqlCache = new Dictionary<string, ArrayList>();

			/// <summary>
			/// Accumulated predicate built by ResetCache; its parameter is reused when new bodies
			/// are built so they can be merged under one lambda.
			/// </summary>
			protected static Expression<Func<ItemType, bool>> CombinedExpression = null;

			protected static Func<ItemType, bool> CombinedDelegate = null;

			/// <summary>
			/// Maps a field name to a prefixed member path built from Path. For example, with Path
			/// "" and name "FileID" it returns "_2049591891.Label". When the resolved record's
			/// nullable value is empty, it returns the literal "null" and sets hasValue to false.
			/// Unknown names set handled to false.
			/// </summary>
			public override string RenderField(RecordBase item, string name, ref int depth, ref bool isField, out bool hasValue, out bool handled)
			{
				hasValue = true;
				handled = true;
				ItemType d = ResolveTarget(item, false);
				switch (name)
				{
					case "ApplicationID":
						isField = true;
						return "_2049591891." + Path + "Name2";
					case "FileID":
						isField = true;
						return "_2049591891." + Path + "Label";
					case "AssocWeight":
						isField = true;
						if (!d.Size.HasValue)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "Size";
					case "CmdLineParameters":
						isField = true;
						if (d.Path2 == null)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "Path2";
					case "RunAsAdmin":
						isField = true;
						if (!d.IsSelected.HasValue)
						{
							hasValue = false;
							return "null";
						}
						return "_2049591891." + Path + "IsSelected";
					default:
						handled = false;
						return "";
				}
			}

			/// <summary>
			/// Same mapping with the leading prefix included.
			/// </summary>
			public override string RenderField(RecordBase item, FileNode node, ref int depth, ref bool isField, out bool hasValue, out bool handled)
			{
				return RenderField(item, node, true, ref depth, ref isField, out hasValue, out handled);
			}

			/// <summary>
			/// Prefix controls whether the leading prefix is added, and the parent node's
			/// ResolveLast decides how ResolveTarget walks Path.
			/// </summary>
			public override string RenderField(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isField, out bool hasValue, out bool handled)
			{
				hasValue = true;
				handled = true;
				bool last = node.Parent != null ? node.Parent.ResolveLast : false;
				ItemType d = ResolveTarget(item, last);
				string prefix = Prefix ? "_2049591891." : "";
				string inner;
				switch (node.Name)
				{
					case "ApplicationID":
						isField = true;
						return prefix + Path + "Name2";
					case "FileID":
						isField = true;
						return prefix + Path + "Label";
					case "AssocWeight":
						isField = true;
						if (!d.Size.HasValue)
						{
							hasValue = false;
							return "null";
						}
						return prefix + Path + "Size";
					case "CmdLineParameters":
						isField = true;
						if (d.Path2 == null)
						{
							hasValue = false;
							return "null";
						}
						return prefix + Path + "Path2";
					case "RunAsAdmin":
						isField = true;
						if (!d.IsSelected.HasValue)
						{
							hasValue = false;
							return "null";
						}
						return prefix + Path + "IsSelected";
					// Reference fields recurse into the referenced node's primary data source. The
					// call raises depth and points that source's Path one segment deeper, and this
					// assignment stays on that shared source after the call. Since the inner call
					// passes Prefix false, the leading prefix is added once, here, and only when a
					// value exists. For example, Path "" and inner FileID give
					// "_2049591891.__1933373991.Label".
					case "DataProcApplicationRef":
						if (node.ReferenceNode == null)
						{
							handled = false;
							return null;
						}
						depth = depth + 1;
						node.ReferenceNode.PrimaryDataSource.Path = Path + "__1933373991.";
						inner = node.ReferenceNode.PrimaryDataSource.RenderField(d, node.ReferenceNode, false, ref depth, ref isField, out hasValue, out handled);
						if (!handled)
							return null;
						return Prefix && hasValue ? "_2049591891." + inner : inner;
					case "FileWebUrlRef":
						if (node.ReferenceNode == null)
						{
							handled = false;
							return null;
						}
						depth = depth + 1;
						node.ReferenceNode.PrimaryDataSource.Path = Path + "_1513135462.";
						inner = node.ReferenceNode.PrimaryDataSource.RenderField(d, node.ReferenceNode, false, ref depth, ref isField, out hasValue, out handled);
						if (!handled)
							return null;
						return Prefix && hasValue ? "_2049591891." + inner : inner;
					default:
						handled = false;
						return "";
				}
			}

			/// <summary>
			/// Reads the target record from item by reflection along the dotted Path, after
			/// removing the trailing dot. For example, Path "A.B." gives ["A","B"]: with last false
			/// it reads item.A.B, and with last true only item.B. A result that is not an ItemType
			/// becomes null.
			/// </summary>
			protected ItemType ResolveTarget(RecordBase item, bool last)
			{
				if (Path.Trim() == "")
					return item as ItemType;
				string[] names = Path.TrimEnd('.').Split('.');
				object target = item;
				if (last)
				{
					PropertyInfo prop = target.GetType().GetProperty(names[names.Length - 1]);
					target = prop.GetValue(target, null);
				}
				else
				{
					for (int i = 0; i < names.Length; i++)
					{
						PropertyInfo prop = target.GetType().GetProperty(names[i]);
						target = prop.GetValue(target, null);
					}
				}
				return target as ItemType;
			}

			public void ApplyCriteria(FilterExpression criteria)
			{
				ApplyCriteria(criteria, false);
			}

			public void ApplyCriteria(FilterExpression criteria, bool refresh)
			{
				Criteria = criteria;
				ArrayList cached;
				// Null criteria share one cache slot through DefaultCriteria.
				FilterExpression key = criteria != null ? criteria : DefaultCriteria;
				if (refresh || !CriteriaCache.TryGetValue(key, out cached))
				{
					cached = new ArrayList();
					Expression<Func<ItemType, bool>> filter = null;
					if (criteria != null)
					{
						// Reusing the combined filter's parameter lets both bodies appear in one
						// lambda below.
						ParameterExpression p = CombinedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : CombinedExpression.Parameters[0];
						Expression body = criteria.ToExpression(p, out FilterText);
						filter = Expression.Lambda<Func<ItemType, bool>>(body, p);
					}
					if (CombinedExpression == null)
					{
						FilterExpression = filter;
						FilterDelegate = FilterExpression == null ? null : FilterExpression.Compile();
					}
					else
					{
						ParameterExpression p = CombinedExpression.Parameters[0];
						// Rows that are not hidden pass the combined part, while hidden rows must
						// satisfy the combined filter. The criteria filter, when present, must
						// hold for every row.
						Expression body = Expression.OrElse(Expression.Not(Expression.PropertyOrField(p, "IsHidden")), CombinedExpression.Body);
						if (filter != null)
							body = Expression.AndAlso(body, filter.Body);
						FilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, p);
						FilterDelegate = FilterExpression.Compile();
					}
					cached.Add(FilterExpression);
					cached.Add(FilterText);
					cached.Add(FilterDelegate);
					// Without refresh this branch is reached only when the key is absent, so Add
					// cannot collide; with refresh an existing entry is overwritten instead.
					if (!refresh || !CriteriaCache.ContainsKey(key))
						CriteriaCache.Add(key, cached);
					else
						CriteriaCache[key] = cached;
				}
				else
				{
					FilterExpression = cached[0] as Expression<Func<ItemType, bool>>;
					FilterText = cached[1] as string;
					FilterDelegate = cached[2] as Func<ItemType, bool>;
				}
				LastCriteria = criteria;
			}

			/// <summary>
			/// Non-null criteria are ANDed onto any existing combined filter, so successive calls
			/// narrow it. The method returns the text produced by ToExpression.
			/// </summary>
			public static string ResetCache(FilterExpression criteria)
			{
				// A null criteria clears the combined filter and CriteriaCache, whose entries were
				// built with the old combined filter.
				if (criteria == null)
				{
					if (CriteriaCache != null)
						CriteriaCache.Clear();
					CombinedExpression = null;
					CombinedDelegate = null;
					return "";
				}
				if (CriteriaCache != null)
					CriteriaCache.Clear();
				string text;
				ParameterExpression p = CombinedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : CombinedExpression.Parameters[0];
				Expression body = criteria.ToExpression(p, true, out text);
				if (CombinedExpression != null)
					body = Expression.AndAlso(CombinedExpression.Body, body);
				CombinedExpression = Expression.Lambda<Func<ItemType, bool>>(body, p);
				CombinedDelegate = CombinedExpression.Compile();
				return text;
			}

			public void RemoveCached(FilterExpression key)
			{
				CriteriaCache.Remove(key);
			}

			/// <summary>
			/// An IQueryable source gets the expression tree so its provider evaluates the filter;
			/// other sources run the compiled delegate in memory. Any exception is shown in a
			/// message box and the count is 0.
			/// </summary>
			public int CountRows()
			{
				try
				{
					if (FilterExpression == null)
					{
						if (Source is IQueryable<ItemType>)
							return Source.AsQueryable().Select(d => d).Count();
						return Source.Select(d => d).Count();
					}
					if (Source is IQueryable<ItemType>)
						return Source.AsQueryable().Select(d => d).Where(FilterExpression).Count();
					return Source.Select(d => d).Where(FilterDelegate).Count();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					return 0;
				}
			}

			/// <summary>
			/// Does nothing unless CanModify. A LINQ to SQL Table only queues the insert until its
			/// DataContext submits changes, a List is changed at once, and other source types are
			/// left untouched.
			/// </summary>
			public void InsertOnSubmit(ItemType entity)
			{
				if (CanModify)
				{
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).InsertOnSubmit(entity);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Add(entity);
				}
			}

			/// <summary>
			/// Follows the same rules as InsertOnSubmit, removing instead of adding.
			/// </summary>
			public void DeleteOnSubmit22(ItemType entity)
			{
				if (CanModify)
				{
					if (Source is Table<ItemType>)
						(Source as Table<ItemType>).DeleteOnSubmit(entity);
					else if (Source is List<ItemType>)
						(Source as List<ItemType>).Remove(entity);
				}
			}

			/// <summary>
			/// Changes only a set that already has loaded or assigned values; otherwise the call
			/// does nothing.
			/// </summary>
			public void AttachToSet(ItemType entity)
			{
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> set = Source as EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues)
						set.Add(entity);
				}
			}

			public void RemoveFromSet(ItemType entity)
			{
				if (Source is EntitySet<ItemType>)
				{
					EntitySet<ItemType> set = Source as EntitySet<ItemType>;
					if (set.HasLoadedOrAssignedValues)
						set.Remove(entity);
				}
			}

			/// <summary>
			/// Matches Name2 and Label among rows not marked deleted, also applying the combined
			/// filter when one exists. SingleOrDefault returns null when nothing matches and throws
			/// when more than one row matches.
			/// </summary>
			public override FileRecord10 FindSourceItem(string applicationId, string fileId)
			{
				ItemType d;
				if (CombinedExpression == null)
					d = Source.Where(x => x.Name2 == applicationId && x.Label == fileId && !x.IsDeleted).SingleOrDefault();
				else if (Source is IQueryable<ItemType>)
					d = Source.AsQueryable().Where(x => x.Name2 == applicationId && x.Label == fileId && !x.IsDeleted).Where(CombinedExpression).SingleOrDefault();
				else
					d = Source.Where(x => x.Name2 == applicationId && x.Label == fileId && !x.IsDeleted).Where(CombinedDelegate).SingleOrDefault();
				return d;
			}
		}
		#endregion
		
		#endregion ViewModel definitions		
    }
}
