using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListControl4
	{
		/// <summary>
		/// Non-generic base of the control's filter stages (FilterStageBase&lt;ItemType&gt;), through which a
		/// view model that holds a stage finds its entry again by path, as the other views' source bases do.
		/// </summary>
		public abstract class SourceBase : IQueryCopy
		{
			public abstract FileEntry17 FindByPath(string path);

			protected SourceBase() { }
		}

		/// <summary>
		/// The part of the filter stages that FileListControl4.cs and the stages read and no file held: the
		/// source, the stage's criteria and their compiled filter, the key filter of the parent entry, and
		/// the query each stage runs (BuildQuery).
		/// </summary>
		public abstract partial class FilterStageBase<ItemType>
		{
			/// <summary>
			/// The entries: a LINQ to SQL table or entity set, or any sequence in memory.
			/// </summary>
			public IEnumerable<ItemType> Source = null;

			/// <summary>
			/// The criteria ApplyCriteria was last given (null for none), before and after the filter they
			/// build is in place.
			/// </summary>
			public FilterExpression Criteria = null;
			public FilterExpression LastCriteria = null;

			/// <summary>
			/// The stage's filter, joined to the shared filter: the expression for a queryable source, the
			/// compiled form in memory; and the member path of the criteria.
			/// </summary>
			protected Expression<Func<ItemType, bool>> FilterExpression = null;
			protected Func<ItemType, bool> CompiledFilter = null;
			protected new string FilterKey = "";

			/// <summary>
			/// The lambda parameter the key filter is built over when there is no filter to take it from;
			/// the stages name it in four ways.
			/// </summary>
			protected ParameterExpression DefaultParameter = null;
			protected ParameterExpression CachedParameter { get { return DefaultParameter; } set { DefaultParameter = value; } }
			protected ParameterExpression _1860837233 { get { return DefaultParameter; } set { DefaultParameter = value; } }
			protected ParameterExpression FilterParameter { get { return DefaultParameter; } set { DefaultParameter = value; } }

			/// <summary>
			/// Only a query or a list can take inserts and deletes.
			/// </summary>
			public bool IsEditable
			{
				get { return Source is IQueryable<ItemType> || Source is IList<ItemType>; }
			}

			/// <summary>
			/// The parent entry's entries, sorted and filtered; null with succeeded false when a step fails.
			/// </summary>
			public abstract IEnumerable<ItemType> BuildQuery(FileEntry17 entry, out bool succeeded);

			public override FilterExpression CreateFilter()
			{
				return new StoreFilter();
			}

			/// <summary>
			/// The key filter of entry: the entries after entry in the order of the named key columns, in both forms,
			/// built over parameter so that it joins the stage's filter. No entry gives no key filter; a key
			/// column this stage can't resolve fails it. Kept in PathCriteriaCache per entry and key text, and
			/// built again for another parameter.
			/// </summary>
			protected void BuildFilter(FileEntry17 entry, string[] names, ParameterExpression parameter,
				out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				expression = null;
				predicate = null;
				succeeded = true;
				if (entry == null) return;
				string keyText = GetKeyText(entry, names, out succeeded);
				if (!succeeded) return;
				string cacheKey = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(entry) + "_(" + keyText + ")";
				ArrayList cached;
				if (PathCriteriaCache.TryGetValue(cacheKey, out cached) && cached[2] as ParameterExpression == parameter && cached[3] == entry)
				{
					expression = cached[0] as Expression<Func<ItemType, bool>>;
					predicate = cached[1] as Func<ItemType, bool>;
					return;
				}
				FilterExpression root = CreateFilter();
				if (ParseCriteria(root, keyText) != root) return;
				string text;
				Expression body = root.ToExpression(parameter, Expression.Constant(entry), false, out text);
				if (body == null) return;
				expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
				predicate = expression.Compile();
				cached = new ArrayList();
				cached.Add(expression);
				cached.Add(predicate);
				cached.Add(parameter);
				cached.Add(entry);
				PathCriteriaCache[cacheKey] = cached;
			}

			/// <summary>The key filter under the name the key stages (FirstKeyQuery ... FourthKeyQuery) build it by.</summary>
			protected void _147161953(FileEntry17 entry, string[] names, ParameterExpression parameter,
				out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				BuildFilter(entry, names, parameter, out expression, out predicate, out succeeded);
			}
		}
	}
}
