using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemListView
	{
		/// <summary>
		/// Non-generic base of the view's query sources (QuerySource&lt;ItemType&gt;), through which the
		/// entry with a given name is found, as the other views' source bases find theirs.
		/// </summary>
		public abstract class QueryNodeBase : IQueryCopy
		{
			public abstract FileEntity2 CreateNode(string name);

			protected QueryNodeBase() { }
		}

		/// <summary>
		/// The part of the query sources that FileSystemListView.cs and the sorted queries read and no file
		/// held: the source, the view's filter over it in both forms, the key filter of the parent entry and
		/// the query each sorted source runs (BuildQuery).
		/// </summary>
		public abstract partial class QuerySource<ItemType>
		{
			/// <summary>
			/// The entries: a LINQ to SQL table or entity set, or any sequence in memory.
			/// </summary>
			public IEnumerable<ItemType> Source = null;

			/// <summary>
			/// The view's filter, joined to the shared filter of BuildFilter(FilterExpression): the expression
			/// for a queryable source, the compiled predicate in memory.
			/// </summary>
			protected Expression<Func<ItemType, bool>> FilterExpression = null;
			protected Func<ItemType, bool> FilterPredicate = null;
			public string FilterPath = "";

			/// <summary>
			/// The lambda parameter the key filter is built over when there is no filter to take it from.
			/// </summary>
			protected ParameterExpression DefaultParameter = null;
			protected ParameterExpression _1860837233 { get { return DefaultParameter; } set { DefaultParameter = value; } }

			/// <summary>
			/// Only a query or a list can take inserts and deletes.
			/// </summary>
			public bool IsWritable
			{
				get { return Source is IQueryable<ItemType> || Source is IList<ItemType>; }
			}

			/// <summary>
			/// The parent entry's entries, sorted and filtered; null with succeeded false when a step fails.
			/// </summary>
			public abstract IEnumerable<ItemType> BuildQuery(FileEntity2 entity, out bool succeeded);

			public override FilterExpression CreateFilter()
			{
				return new AccountQueryNode();
			}

			/// <summary>
			/// Takes filter as the view's filter, joined to the shared filter, and keeps both forms in KeyCache
			/// under it (a null filter under EmptyKey). BuildFilter(FilterExpression) empties the cache when the
			/// shared filter grows.
			/// </summary>
			public void ApplyFilter(FilterExpression filter)
			{
				FilterExpression key = filter ?? EmptyKey;
				ArrayList cached;
				if (!KeyCache.TryGetValue(key, out cached))
				{
					ParameterExpression parameter = CachedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : CachedExpression.Parameters[0];
					string path = "";
					Expression body = filter == null ? null : filter.ToExpression(parameter, out path);
					if (CachedExpression != null)
						body = body == null ? CachedExpression.Body : Expression.AndAlso(CachedExpression.Body, body);
					Expression<Func<ItemType, bool>> expression = body == null ? null : Expression.Lambda<Func<ItemType, bool>>(body, parameter);
					cached = new ArrayList();
					cached.Add(expression);
					cached.Add(path ?? "");
					cached.Add(expression == null ? null : expression.Compile());
					KeyCache.Add(key, cached);
				}
				FilterExpression = cached[0] as Expression<Func<ItemType, bool>>;
				FilterPath = cached[1] as string;
				FilterPredicate = cached[2] as Func<ItemType, bool>;
			}

			/// <summary>
			/// The key filter of entity: the entries after entity in the order of the named key columns, in both forms,
			/// built over parameter so that it joins the view's filter. No entity gives no key filter; a key
			/// column this source can't resolve fails it. Kept in NameCache per entity and key text, and built
			/// again for another parameter.
			/// </summary>
			protected void BuildFilter(FileEntity2 entity, string[] names, ParameterExpression parameter,
				out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				expression = null;
				predicate = null;
				succeeded = true;
				if (entity == null) return;
				string keyText = GetKeyText(entity, names, out succeeded);
				if (!succeeded) return;
				string cacheKey = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(entity) + "_(" + keyText + ")";
				ArrayList cached;
				if (NameCache.TryGetValue(cacheKey, out cached) && cached[2] as ParameterExpression == parameter && cached[3] == entity)
				{
					expression = cached[0] as Expression<Func<ItemType, bool>>;
					predicate = cached[1] as Func<ItemType, bool>;
					return;
				}
				FilterExpression root = CreateFilter();
				if (ParseCriteria(root, keyText) != root) return;
				string text;
				Expression body = root.ToExpression(parameter, Expression.Constant(entity), false, out text);
				if (body == null) return;
				expression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
				predicate = expression.Compile();
				cached = new ArrayList();
				cached.Add(expression);
				cached.Add(predicate);
				cached.Add(parameter);
				cached.Add(entity);
				NameCache[cacheKey] = cached;
			}

			protected void _147161953(FileEntity2 entity, string[] names, ParameterExpression parameter,
				out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool succeeded)
			{
				BuildFilter(entity, names, parameter, out expression, out predicate, out succeeded);
			}

			/// <summary>
			/// Holds the key filter's in-memory form, which BuildFilter writes through an out parameter, and
			/// pairs it with the owner's filter; NameOrderedQuery holds its own.
			/// </summary>
			internal sealed class FilterClosure
			{
				public Func<ItemType, bool> Predicate;
				public QuerySource<ItemType> Owner;

				public bool Evaluate(ItemType d)
				{
					return Predicate.Invoke(d) && Owner.FilterPredicate.Invoke(d);
				}
			}
		}

		public partial class NameOrderedQuery<ItemType>
		{
			/// <summary>
			/// The in-memory keys of the name sort, made once per ItemType, as the other sorted queries keep
			/// theirs.
			/// </summary>
			private static Func<ItemType, string> nameSelectorAsc;
			private static Func<ItemType, string> nameSelectorDesc;
		}

		public partial class NameFilter<ItemType>
		{
			/// <summary>
			/// This test runs for every column; matching is exact on Name.
			/// </summary>
			private bool MatchesName(FileNode d)
			{
				return Enumerable.Contains(FilterNames, d.Name);
			}

			/// <summary>
			/// Holds the key filter's in-memory form for the Matches delegate and pairs it with the owner's
			/// filter, as the other sorted queries' closures do.
			/// </summary>
			internal sealed class FilterClosure
			{
				public Func<ItemType, bool> Predicate;
				public NameFilter<ItemType> Owner;

				public bool Matches(ItemType d)
				{
					return Predicate.Invoke(d) && Owner.FilterPredicate.Invoke(d);
				}
			}
		}

		/// <summary>
		/// The part of DataRecoveredSortRule that DataRecoveredSortRule.cs does not hold, as its sibling rules
		/// (AccountNameSort, AccountQuotaSort, IsLoggedInSort) hold theirs: the flags, the column it sorts
		/// (IsDataRecovered, member __538537694, as the field descriptors pair them) and the chain step.
		/// </summary>
		public partial class DataRecoveredSortRule<ItemType>
		{
			public DataRecoveredSortRule() : base() { }
			public DataRecoveredSortRule(bool renderable, bool searchable, bool searchable_advance) { IsFileAttribute = renderable; IsSet = searchable; IsNegated = searchable_advance; }
			public DataRecoveredSortRule(bool renderable, bool searchable, bool integerParse, bool searchable_advance) { IsFileAttribute = renderable; IsSet = searchable; IsRequired = integerParse; IsNegated = searchable_advance; }
			public override AppendResult CreateInstance() { return new DataRecoveredSortRule<ItemType>(); }

			public override string Name { get { return "IsDataRecovered"; } }
			public override string Property { get { return "__538537694"; } }
			public override AppendResult Next { get { return null; } set { } }

			public override void ApplyTo<T>(ref IEnumerable<T> Enum, out bool success)
			{
				AppendResult next;
				this.Append(ref Enum, out next, out success);
				if (next._909329986 != null && success) next._909329986.ApplyTo<T>(ref Enum, out success);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult next, out bool success) { this.Append(ref Enum, default(bool?), out next, out success); }
		}
	}
}
