#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;

	public partial class ColumnFilterHost : RecordSetView<PageInfo, DbItem>, IPagedDocument
	{
		public partial class StringSortRule<ItemType> : AppendResult
		{
			/// <summary>
			/// Passes a null direction on, so the direction comes from DefaultAscending.
			/// </summary>
			public override void Append<T0>(ref IEnumerable<T0> Enum, out AppendResult result, out bool ok)
			{
				this.Append<T0>(ref Enum, null, out result, out ok);
			}
			/// <summary>
			/// Always sets ok to true and returns the rule itself as result; the only output that
			/// changes is Enum, which is replaced by a newly ordered sequence.
			/// </summary>
			public override void Append<T0>(ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				// A null Asc means no explicit direction: with DefaultAscending false and Asc
				// null, the descending branches below are taken.
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				// Reuses a parameter left by an earlier explicit-parameter call; without one, a
				// fresh parameter of ItemType is made.
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				// The lambda reads the member named by Property, from CachedMemberSource when that
				// is set, else directly from the parameter. The as-cast gives a typed lambda only
				// when the parameter's type is T0 and the member is exactly string.
				Expression<Func<T0, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__1314460821"), parameter) as Expression<Func<T0, string>>;
				// Compiled on every call; only the two in-memory branches below use the delegate.
				Func<T0, string> compiledKey = keySelector.Compile();
				// A query object can implement IOrderedQueryable<T0> without having been sorted,
				// so ThenBy is chosen only when the query's expression type shows an OrderBy or
				// ThenBy was applied. Other queryables get OrderBy with the expression tree, which
				// the provider can translate. An IOrderedEnumerable gets ThenBy with the compiled
				// delegate, and anything else gets OrderBy. Example: sorting a list by this rule
				// and then by AdminGroupRule yields OrderBy followed by ThenBy.
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			/// <summary>
			/// Same ordering as the overload above, but the caller supplies the parameter d and the
			/// expression p that the member is read from.
			/// </summary>
			public override void Append<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				// Cached before the key is built so that later calls through the other overloads
				// reuse d. CachedMemberSource is left unchanged, so those calls read from whatever
				// source it already holds, or from d itself.
				SortContext.CachedParameter = d;
				// The member is read from p, not from d, so p must be built on d for the lambda to
				// bind. The member type must be string for the cast to succeed.
				Expression<Func<T0, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(p, "__1314460821"), d) as Expression<Func<T0, string>>;
				Func<T0, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			/// <summary>
			/// Fills Items with candidate rules for this item type: the other rule kinds (this
			/// class is left out), the account filter once the sync view is initialized, and,
			/// unless default sorting is off, the first GroupMarker column.
			/// </summary>
			protected override void BuildRules()
			{
				// For the rule classes defined here, the four flags are assigned in order to
				// IsFileAttribute, IsSet, IsRequired and IsNegated. AuthSuccessRule is the only
				// entry that starts with IsFileAttribute and IsSet true.
				List<AppendResult> rules = new List<AppendResult>(new AppendResult[] { new PlainRule<ItemType>(false, false, false, false), new AdminGroupRule<ItemType>(false, false, true, false), new AdminRoleRule<ItemType>(false, false, true, false), new AuthSuccessRule<ItemType>(true, true, true, false) });
				// AccountSystemFilter takes the three-flag constructor form.
				if (FileSystemSyncView.IsInitialized)
				rules.AddRange(new AppendResult[] { new AccountSystemFilter<ItemType>(true, false, false) });
				// When this rule allows default sorting, every listed rule has its own
				// DisableDefaultSort cleared, so all of them follow this rule's setting.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult rule in rules)
					rule.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						// Only the first GroupMarker among the columns is added, because the break
						// ends the search. With a null ColumnSource nothing is added.
						foreach (AppendResult column in ColumnSource.Columns)
						if (column is GroupMarker)
						{
							rules.Add(column);
							break;
						}
					}
				}
				// Items is replaced as a whole, so each call to BuildRules discards the previous
				// list and its rule objects.
				Items = rules.ToArray();
			}
		}
		/// <summary>
		/// Sort rule on a non-nullable bool member. Its BuildRules list puts StringSortRule where
		/// StringSortRule's list puts this class.
		/// </summary>
		public class AdminGroupRule<ItemType> : AppendResult
		{
			/// <summary>
			/// Leaves every flag at the base class defaults; CreateEmpty relies on this form.
			/// </summary>
			public AdminGroupRule() : base() { }
			public AdminGroupRule(bool isFileAttribute, bool isSet, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public AdminGroupRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a fresh, unflagged instance of the same rule kind rather than a copy of this
			/// one.
			/// </summary>
			public override AppendResult CreateEmpty()
			{
				return new AdminGroupRule<ItemType>();
			}
			public override string Name { get { return "IsInAdminGroup"; } }
			/// <summary>
			/// Property must match the literal that the key selectors below pass to
			/// PropertyOrField, so a change to one has to be mirrored in the other.
			/// </summary>
			public override string Property { get { return "_1156154523"; } }
			/// <summary>
			/// Next always reads null and ignores assignments; chaining goes through ChainNext, as
			/// ApplyChain shows.
			/// </summary>
			public override AppendResult Next { set { } get { return null; } }
			public override void ApplyChain<T0>(ref IEnumerable<T0> Enum, out bool ok)
			{
				AppendResult result;
				this.Append<T0>(ref Enum, out result, out ok);
				// Because Append returns this as result, this tests the rule's own ChainNext. Each
				// later rule in the chain sees an already ordered sequence and therefore adds a
				// ThenBy key. The recursion stops at the first rule with no ChainNext, or once ok
				// is false.
				if (result.ChainNext != null && ok) result.ChainNext.ApplyChain<T0>(ref Enum, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, out AppendResult result, out bool ok)
			{
				this.Append<T0>(ref Enum, null, out result, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				// Typed as Func<T0, bool>, so the member must be a plain bool for the as-cast to
				// produce a lambda.
				Expression<Func<T0, bool>> keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1156154523"), parameter) as Expression<Func<T0, bool>>;
				Func<T0, bool> compiledKey = keySelector.Compile();
				// Same four-way dispatch as in StringSortRule. With bool keys an ascending sort
				// puts false first, so keys true, false, true come out as false, true, true.
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			public override void Append<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				// Overwrites any parameter cached by an earlier call, including one cached by a
				// different rule that shares this SortContext.
				SortContext.CachedParameter = d;
				Expression<Func<T0, bool>> keySelector = Expression.Lambda(Expression.PropertyOrField(p, "_1156154523"), d) as Expression<Func<T0, bool>>;
				Func<T0, bool> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			protected override void BuildRules()
			{
				// Same layout as StringSortRule's list, with StringSortRule taking this class's
				// place.
				List<AppendResult> rules = new List<AppendResult>(new AppendResult[] { new PlainRule<ItemType>(false, false, false, false), new StringSortRule<ItemType>(false, false, false, false), new AdminRoleRule<ItemType>(false, false, true, false), new AuthSuccessRule<ItemType>(true, true, true, false) });
				if (FileSystemSyncView.IsInitialized)
				rules.AddRange(new AppendResult[] { new AccountSystemFilter<ItemType>(true, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult rule in rules)
					rule.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						if (column is GroupMarker)
						{
							rules.Add(column);
							break;
						}
					}
				}
				Items = rules.ToArray();
			}
		}
		/// <summary>
		/// Bool-keyed rule that matches AdminGroupRule in structure and differs only in Name,
		/// Property and the member it reads.
		/// </summary>
		public class AdminRoleRule<ItemType> : AppendResult
		{
			public AdminRoleRule() : base() { }
			public AdminRoleRule(bool isFileAttribute, bool isSet, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public AdminRoleRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateEmpty()
			{
				return new AdminRoleRule<ItemType>();
			}
			public override string Name { get { return "IsInAdminRole"; } }
			/// <summary>
			/// Kept in step with the literal used by the key selectors in the Append overloads
			/// below.
			/// </summary>
			public override string Property { get { return "_2097570124"; } }
			public override AppendResult Next { set { } get { return null; } }
			public override void ApplyChain<T0>(ref IEnumerable<T0> Enum, out bool ok)
			{
				AppendResult result;
				this.Append<T0>(ref Enum, out result, out ok);
				if (result.ChainNext != null && ok) result.ChainNext.ApplyChain<T0>(ref Enum, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, out AppendResult result, out bool ok)
			{
				this.Append<T0>(ref Enum, null, out result, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				// The parameter and member source follow the same fallback as the other rules, so
				// a cached parameter from any earlier explicit call is reused here.
				Expression<Func<T0, bool>> keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_2097570124"), parameter) as Expression<Func<T0, bool>>;
				Func<T0, bool> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			public override void Append<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				SortContext.CachedParameter = d;
				Expression<Func<T0, bool>> keySelector = Expression.Lambda(Expression.PropertyOrField(p, "_2097570124"), d) as Expression<Func<T0, bool>>;
				Func<T0, bool> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			protected override void BuildRules()
			{
				// The list holds PlainRule, StringSortRule, AdminGroupRule and AuthSuccessRule,
				// again skipping its own class.
				List<AppendResult> rules = new List<AppendResult>(new AppendResult[] { new PlainRule<ItemType>(false, false, false, false), new StringSortRule<ItemType>(false, false, false, false), new AdminGroupRule<ItemType>(false, false, true, false), new AuthSuccessRule<ItemType>(true, true, true, false) });
				if (FileSystemSyncView.IsInitialized)
				rules.AddRange(new AppendResult[] { new AccountSystemFilter<ItemType>(true, false, false) });
				if (!DisableDefaultSort)
				{
					foreach (AppendResult rule in rules)
					rule.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (AppendResult column in ColumnSource.Columns)
						if (column is GroupMarker)
						{
							rules.Add(column);
							break;
						}
					}
				}
				Items = rules.ToArray();
			}
		}
		public partial class AuthSuccessRule<ItemType> : AppendResult
		{
			/// <summary>
			/// Parameterless form used by CreateEmpty; the flagged forms set the same properties as
			/// in the other rule classes.
			/// </summary>
			public AuthSuccessRule() : base() { }
			public AuthSuccessRule(bool isFileAttribute, bool isSet, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public AuthSuccessRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateEmpty()
			{
				return new AuthSuccessRule<ItemType>();
			}
			/// <summary>
			/// Name and Property follow the same pairing as in the other rules; Property has to
			/// match the member read by the key selectors.
			/// </summary>
			public override string Name { get { return "IsAuthSuccess"; } }
			public override string Property { get { return "_1407646699"; } }
			public override AppendResult Next { set { } get { return null; } }
			/// <summary>
			/// Same chaining as in AdminGroupRule: this rule sorts first, then hands the sequence
			/// to its ChainNext.
			/// </summary>
			public override void ApplyChain<T0>(ref IEnumerable<T0> Enum, out bool ok)
			{
				AppendResult result;
				this.Append<T0>(ref Enum, out result, out ok);
				if (result.ChainNext != null && ok) result.ChainNext.ApplyChain<T0>(ref Enum, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, out AppendResult result, out bool ok)
			{
				this.Append<T0>(ref Enum, null, out result, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				// The key is bool?, so the member may be nullable. In memory, the default comparer
				// puts null first when ascending, so keys true, null, false sort as null, false,
				// true.
				Expression<Func<T0, bool?>> keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "_1407646699"), parameter) as Expression<Func<T0, bool?>>;
				Func<T0, bool?> compiledKey = keySelector.Compile();
				// Dispatch is identical to the other rules; only the key type differs.
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
			public override void Append<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				// As in the other rules, this changes the parameter that later default-overload
				// calls read from SortContext.CachedParameter.
				SortContext.CachedParameter = d;
				Expression<Func<T0, bool?>> keySelector = Expression.Lambda(Expression.PropertyOrField(p, "_1407646699"), d) as Expression<Func<T0, bool?>>;
				Func<T0, bool?> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) if (ascending) Enum = (Enum as IOrderedQueryable<T0>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector); else if (Enum is IQueryable<T0>) if (ascending) Enum = (Enum as IQueryable<T0>).OrderBy(keySelector); else Enum = (Enum as IQueryable<T0>).OrderByDescending(keySelector); else if (Enum is IOrderedEnumerable<T0>) if (ascending) Enum = (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey); else if (ascending) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey); }
		}
	}
}

#pragma warning restore 1591
