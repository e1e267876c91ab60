using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class EntryQueryView
	{
		/// <summary>
		/// Non-generic base of the view's entry sources (CachedEntitySource&lt;ItemType&gt;), through which a
		/// view model that holds a source finds its record again by key, as the other views' source bases do.
		/// </summary>
		public abstract class SourceBase : IQueryCopy
		{
			public abstract DataSource FindByKey(string key);

			protected SourceBase() { }
		}

		/// <summary>
		/// The part of the entry sources that EntryQueryView.cs and the sorted queries read and no file held:
		/// the source, the view's filter over it in both forms, the key filter of the parent entry and the
		/// query each sorted source runs (Execute).
		/// </summary>
		public abstract partial class CachedEntitySource<ItemType>
		{
			/// <summary>
			/// The entries: a LINQ to SQL table or entity set, or any sequence in memory.
			/// </summary>
			public IEnumerable<ItemType> Source = null;

			/// <summary>
			/// The view's filter, joined to the shared filter of BuildFilterKey: the expression for a queryable
			/// source, the compiled predicate in memory. Null when neither filters.
			/// </summary>
			protected Expression<Func<ItemType, bool>> FilterExpression = null;
			protected Func<ItemType, bool> FilterPredicate = null;

			/// <summary>
			/// The lambda parameter the key filter is built over when there is no filter to take it from.
			/// </summary>
			protected ParameterExpression DefaultParameter = null;

			public string FilterPath = "";

			/// <summary>
			/// Only a query or a list can take inserts and deletes.
			/// </summary>
			public bool CanWrite
			{
				get { return Source is IQueryable<ItemType> || Source is IList<ItemType>; }
			}

			/// <summary>
			/// The parent entry's entries, sorted and filtered; null with succeeded false when a step fails.
			/// </summary>
			public abstract IEnumerable<ItemType> Execute(DataSource parent, out bool succeeded);

			public override FilterExpression CreateFilter()
			{
				return new EntryFilter();
			}

			/// <summary>
			/// Takes filter as the view's filter, joined to the shared filter, and keeps both forms in
			/// ArrayListCache under it (a null filter under DefaultKey), so that the same filter is compiled
			/// once. BuildFilterKey empties the cache when the shared filter grows.
			/// </summary>
			public void ApplyFilter(FilterExpression filter)
			{
				FilterExpression key = filter ?? DefaultKey;
				ArrayList cached;
				if (!ArrayListCache.TryGetValue(key, out cached))
				{
					ParameterExpression parameter = CompiledFilter == null ? Expression.Parameter(typeof(ItemType), "d") : CompiledFilter.Parameters[0];
					string path = "";
					Expression body = filter == null ? null : filter.ToExpression(parameter, out path);
					if (CompiledFilter != null)
						body = body == null ? CompiledFilter.Body : Expression.AndAlso(CompiledFilter.Body, body);
					Expression<Func<ItemType, bool>> expression = body == null ? null : Expression.Lambda<Func<ItemType, bool>>(body, parameter);
					cached = new ArrayList();
					cached.Add(expression);
					cached.Add(path ?? "");
					cached.Add(expression == null ? null : expression.Compile());
					ArrayListCache.Add(key, cached);
				}
				FilterExpression = cached[0] as Expression<Func<ItemType, bool>>;
				FilterPath = cached[1] as string;
				FilterPredicate = cached[2] as Func<ItemType, bool>;
			}

			/// <summary>
			/// The key filter of parent: the entries after parent in the order of the named key columns, in both forms,
			/// built over parameter so that it joins the view's filter. No parent gives no key filter; a key
			/// column this source can't resolve fails it. Kept in StringKeyCache per parent and key text, and
			/// built again for another parameter.
			/// </summary>
			protected void BuildFilter(DataSource parent, string[] names, ParameterExpression parameter,
				out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				expression = null;
				predicate = null;
				succeeded = true;
				if (parent == null) return;
				string keyText = GetKeyText(parent, names, out succeeded);
				if (!succeeded) return;
				string cacheKey = parent.Key + "_(" + keyText + ")";
				ArrayList cached;
				if (StringKeyCache.TryGetValue(cacheKey, out cached) && cached[2] as ParameterExpression == parameter)
				{
					expression = cached[0] as Expression<Func<ItemType, bool>>;
					predicate = cached[1] as Func<ItemType, bool>;
					return;
				}
				FilterExpression root = CreateFilter();
				if (ParseCriteria(root, keyText) != root) return;
				string text;
				Expression body = root.ToExpression(parameter, Expression.Constant(parent), false, out text);
				if (body == null) return;
				expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
				predicate = expression.Compile();
				cached = new ArrayList();
				cached.Add(expression);
				cached.Add(predicate);
				cached.Add(parameter);
				StringKeyCache[cacheKey] = cached;
			}
		}

		public partial class IdSortedQuery<ItemType>
		{
			/// <summary>
			/// The in-memory keys of the Id sort, made once per ItemType, as the other sorted queries keep
			/// theirs.
			/// </summary>
			private static Func<ItemType, int> SortIndexAscending;
			private static Func<ItemType, int> SortIndexDescending;
		}

		public partial class FilterQuery<ItemType>
		{
			/// <summary>
			/// Holds the key filter for the Matches delegate, as the other sorted queries' closures do: Execute
			/// sets filter before Matches is used, and owner gives the view's filter.
			/// </summary>
			internal sealed class CombinedFilterScope
			{
				public Func<ItemType, bool> filter;
				public FilterQuery<ItemType> owner;
				public bool Matches(ItemType d)
				{
					return filter(d) && owner.FilterPredicate(d);
				}
			}
		}
	}
}
