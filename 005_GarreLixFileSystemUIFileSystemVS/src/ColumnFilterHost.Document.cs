using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// ColumnFilterHost's document part: LinkNode's paged view of a link's access identities
	/// (EntitySource, AccessIdentityRecordPrimary) or, before the sync view is on, of a share's
	/// (GlobalIdSource, AccessIdentityRecordSecondary), in PageInfo pages of DbItem items, and the
	/// identity columns that the sort keys of the log and note pages offer under an identity reference
	/// (SortedItems, built by LoadSources/BuildColumns). A column node carries only its sort rule, the one
	/// thing its callers read (ItemAppender).
	/// </summary>
	public partial class ColumnFilterHost
	{
		private List<FileNode> sortNodes = null;

		public IEnumerable EntitySource { get { return Source; } set { Source = value; } }
		public IEnumerable GlobalIdSource { get { return Source; } set { Source = value; } }
		public int PrefetchPages { get { return PrefetchCount; } set { PrefetchCount = value; } }

		/// <summary>
		/// The identity columns, highest order first: the key column (IdentityID, order 0) stays out of
		/// the list; with details, the account system reference is offered too.
		/// </summary>
		public void LoadSources(bool includeDetails = false)
		{
			sortNodes = new List<FileNode>();
			if (FileSystemSyncView.IsInitialized) AddColumns<AccessIdentityRecordPrimary>(includeDetails);
			else AddColumns<AccessIdentityRecordSecondary>(includeDetails);
		}

		private void AddColumns<ItemType>(bool includeDetails)
		{
			sortNodes.Add(new FileNode(null, new StringSortRule<ItemType>(true, false, false), 1));
			sortNodes.Add(new FileNode(null, new AdminGroupRule<ItemType>(true, false, false), 2));
			sortNodes.Add(new FileNode(null, new AdminRoleRule<ItemType>(true, false, false), 3));
			sortNodes.Add(new FileNode(null, new AuthSuccessRule<ItemType>(true, false, false), 4));
			if (includeDetails) sortNodes.Add(new FileNode(null, new AccountSystemFilter<ItemType>(true, false, false), 5));
		}

		public void BuildColumns(bool includeDetails = false)
		{
			LoadSources(includeDetails);
		}

		public new IOrderedEnumerable<FileNode> SortedItems
		{
			get
			{
				if (sortNodes == null) LoadSources(false);
				return sortNodes.OrderByDescending(d => d.Priority);
			}
		}

		protected override PageInfo CreatePage(int index)
		{
			return new PageInfo { PageCount = index, Items = new ObservableCollection<DbItem>() };
		}

		protected override DbItem CreateItem(object record, PageInfo page)
		{
			return new DbItem(record as RecordBase);
		}

		protected override void AddItem(PageInfo page, DbItem item)
		{
			page.Items.Add(item);
		}

		protected override IList<DbItem> ItemsOf(PageInfo page)
		{
			return page.Items;
		}

		/// <summary>
		/// The identity column that offers every other identity column but none of its own: the key
		/// (IdentityID, _518406885), sorted as text.
		/// </summary>
		public class PlainRule<ItemType> : AppendResult
		{
			public PlainRule() : base() { }
			public PlainRule(bool isFileAttribute, bool isSet, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public PlainRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base()
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			public override AppendResult CreateEmpty()
			{
				return new PlainRule<ItemType>();
			}
			public override string Name { get { return "IdentityID"; } }
			public override string Property { get { return "_518406885"; } }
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
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Sort(parameter, SortContext.CachedMemberSource ?? parameter, ref Enum, Asc, out result, out ok);
			}
			public override void Append<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				SortContext.CachedParameter = d;
				Sort(d, p, ref Enum, Asc, out result, out ok);
			}
			private void Sort<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = this;
				bool ascending = Asc.HasValue ? Asc.Value : DefaultAscending;
				Expression<System.Func<T0, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(p, "_518406885"), d) as Expression<System.Func<T0, string>>;
				System.Func<T0, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>)) Enum = ascending ? (Enum as IOrderedQueryable<T0>).ThenBy(keySelector) : (Enum as IOrderedQueryable<T0>).ThenByDescending(keySelector);
				else if (Enum is IQueryable<T0>) Enum = ascending ? (Enum as IQueryable<T0>).OrderBy(keySelector) : (Enum as IQueryable<T0>).OrderByDescending(keySelector);
				else if (Enum is IOrderedEnumerable<T0>) Enum = ascending ? (Enum as IOrderedEnumerable<T0>).ThenBy(compiledKey) : (Enum as IOrderedEnumerable<T0>).ThenByDescending(compiledKey);
				else Enum = ascending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
			}
		}

		/// <summary>
		/// The identity's account system (__1933935310), a reference column like the log page's identity
		/// reference: group-only, it sorts through the column in Next on the referenced record.
		/// </summary>
		public class AccountSystemFilter<ItemType> : AppendResult
		{
			private AppendResult next = null;

			public AccountSystemFilter()
			{
				IsGroupOnly = true;
				DisableDefaultSort = false;
			}
			public AccountSystemFilter(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsGroupOnly = true;
				IsNegated = isNegated;
				DisableDefaultSort = false;
			}
			public override AppendResult CreateNew()
			{
				return new AccountSystemFilter<ItemType>();
			}
			public override string Name { get { return "AccountSystemRef"; } }
			public override string Property { get { return "__1933935310"; } }
			public override AppendResult Next { get { return next; } set { next = value; } }
			public override void ApplyChain<T0>(ref IEnumerable<T0> Enum, out bool ok)
			{
				AppendResult result;
				this.Append<T0>(ref Enum, out result, out ok);
				if (result != null && result.Child != null && ok) result.Child.ApplyChain<T0>(ref Enum, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, out AppendResult result, out bool ok)
			{
				this.Append<T0>(ref Enum, null, out result, out ok);
			}
			public override void Append<T0>(ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = null;
				if (Next == null) return;
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Expression member = Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__1933935310");
				Next.SortContext.CachedParameter = parameter;
				Next.SortContext.CachedMemberSource = member;
				Next.Append<T0>(parameter, member, ref Enum, Asc, out result, out ok);
			}
			public override void Append<T0>(ParameterExpression d, Expression p, ref IEnumerable<T0> Enum, bool? Asc, out AppendResult result, out bool ok)
			{
				ok = true;
				result = null;
				if (Next == null) return;
				SortContext.CachedParameter = d;
				SortContext.CachedMemberSource = p;
				Expression member = Expression.PropertyOrField(p, "__1933935310");
				Next.SortContext.CachedParameter = d;
				Next.SortContext.CachedMemberSource = member;
				Next.Append<T0>(d, member, ref Enum, Asc, out result, out ok);
			}
		}
	}

	/// <summary>
	/// A page of ColumnFilterHost's identities, as LinkNode walks its window: SortableItemModel's page of
	/// DbItem items.
	/// </summary>
	public class PageInfo : SortableItemModel
	{
	}
}
