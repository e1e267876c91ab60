using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The account list's four column rules that its other rules (AccountIdSortRule, AccountNameSort,
	/// AccountQuotaSort, DataRecoveredSortRule) offer under hidden names, over the account columns those
	/// rules leave (the account record's columns in table order after IsLoggedIn): __1392212795 sorts by
	/// NameOfUser (_1002456835), _1119549178 by PwdString (__1687683897); the two offered once the sync
	/// view is on (three flags, as the reference columns are built) follow the account's two references,
	/// _1800962926 its accessor (SiteLink), _1319706138 its site (FolderLink), sorting through Next.
	/// </summary>
	public partial class FileSystemListView
	{
		public class __1392212795<ItemType> : AccountTextSort<ItemType>
		{
			public __1392212795() { }
			public __1392212795(bool renderable, bool searchable, bool integerParse, bool searchable_advance) : base(renderable, searchable, integerParse, searchable_advance) { }
			public override AppendResult CreateInstance() { return new __1392212795<ItemType>(); }
			public override string Property { get { return "_1002456835"; } }
		}

		public class _1119549178<ItemType> : AccountTextSort<ItemType>
		{
			public _1119549178() { }
			public _1119549178(bool renderable, bool searchable, bool integerParse, bool searchable_advance) : base(renderable, searchable, integerParse, searchable_advance) { }
			public override AppendResult CreateInstance() { return new _1119549178<ItemType>(); }
			public override string Property { get { return "__1687683897"; } }
		}

		public class _1800962926<ItemType> : AccountRefSort<ItemType>
		{
			public _1800962926() { }
			public _1800962926(bool renderable, bool searchable, bool searchable_advance) : base(renderable, searchable, searchable_advance) { }
			public override AppendResult CreateNew() { return new _1800962926<ItemType>(); }
			public override string Property { get { return "SiteLink"; } }
		}

		public class _1319706138<ItemType> : AccountRefSort<ItemType>
		{
			public _1319706138() { }
			public _1319706138(bool renderable, bool searchable, bool searchable_advance) : base(renderable, searchable, searchable_advance) { }
			public override AppendResult CreateNew() { return new _1319706138<ItemType>(); }
			public override string Property { get { return "FolderLink"; } }
		}

		/// <summary>
		/// A text column of the account list, sorted as AccountNameSort sorts its column, by the member
		/// Property names.
		/// </summary>
		public abstract class AccountTextSort<ItemType> : AppendResult
		{
			protected AccountTextSort() { }
			protected AccountTextSort(bool renderable, bool searchable, bool integerParse, bool searchable_advance) { IsFileAttribute = renderable; IsSet = searchable; IsRequired = integerParse; IsNegated = searchable_advance; }
			public override AppendResult Next { get { return null; } set { } }
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult next, out bool success) { Append(ref Enum, default(bool?), out next, out success); }
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult next, out bool success)
			{
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Sort(parameter, SortContext.CachedMemberSource ?? parameter, ref Enum, ascending, out next, out success);
			}
			public override void Append<T>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<T> Enum, bool? ascending, out AppendResult next, out bool success)
			{
				SortContext.CachedParameter = ParameterExpr;
				Sort(ParameterExpr, memberSource, ref Enum, ascending, out next, out success);
			}
			private void Sort<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool up = ascending.HasValue ? ascending.Value : DefaultAscending;
				Expression<System.Func<T, string>> orderBy = (Expression<System.Func<T, string>>)Expression.Lambda(Expression.PropertyOrField(source, Property), parameter);
				System.Func<T, string> compiledOrderBy = orderBy.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) Enum = up ? Queryable.ThenBy(Enum as IOrderedQueryable<T>, orderBy) : Queryable.ThenByDescending(Enum as IOrderedQueryable<T>, orderBy);
				else if (Enum is IQueryable<T>) Enum = up ? Queryable.OrderBy(Enum as IQueryable<T>, orderBy) : Queryable.OrderByDescending(Enum as IQueryable<T>, orderBy);
				else if (Enum is IOrderedEnumerable<T>) Enum = up ? Enumerable.ThenBy(Enum as IOrderedEnumerable<T>, compiledOrderBy) : Enumerable.ThenByDescending(Enum as IOrderedEnumerable<T>, compiledOrderBy);
				else Enum = up ? Enumerable.OrderBy(Enum, compiledOrderBy) : Enumerable.OrderByDescending(Enum, compiledOrderBy);
			}
		}

		/// <summary>
		/// A reference column of the account list: group-only, it sorts through the column in Next on the
		/// record the member Property names leads to.
		/// </summary>
		public abstract class AccountRefSort<ItemType> : AppendResult
		{
			private AppendResult next = null;
			protected AccountRefSort() { IsGroupOnly = true; DisableDefaultSort = false; }
			protected AccountRefSort(bool renderable, bool searchable, bool searchable_advance) : this() { IsFileAttribute = renderable; IsSet = searchable; IsNegated = searchable_advance; }
			public override AppendResult Next { get { return next; } set { next = value; } }
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool ok) { Append(ref Enum, null, out result, out ok); }
			public override void Append<T>(ref IEnumerable<T> Enum, bool? order, out AppendResult result, out bool ok)
			{
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Follow(parameter, SortContext.CachedMemberSource ?? parameter, ref Enum, order, out result, out ok);
			}
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? order, out AppendResult result, out bool ok)
			{
				SortContext.CachedParameter = parameter;
				SortContext.CachedMemberSource = source;
				Follow(parameter, source, ref Enum, order, out result, out ok);
			}
			private void Follow<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? order, out AppendResult result, out bool ok)
			{
				ok = true;
				result = null;
				if (Next == null) return;
				Expression member = Expression.PropertyOrField(source, Property);
				Next.SortContext.CachedParameter = parameter;
				Next.SortContext.CachedMemberSource = member;
				Next.Append<T>(parameter, member, ref Enum, order, out result, out ok);
			}
		}
	}
}
