using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AccessSecurityViewModel
	{
		/// <summary>
		/// Link column in the shape of BackupPageView's FileBackupStoreRefColumn: it never sorts by
		/// itself (group-only); Append builds the member expression for the reference named by
		/// Property and hands it to Next, the column chosen in the linked record. It produces no
		/// result while Next is not set.
		/// </summary>
		public abstract class AccessLinkVisual<ItemType> : SortCriterion
		{
			private SortCriterion next = null;

			protected AccessLinkVisual()
			{
				this.IsGroupOnly = true;
				this.DisableDefaultSort = false;
			}

			protected AccessLinkVisual(bool isFileAttribute, bool isSet, bool isNegated) : this()
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			public override SortCriterion Next { get { return this.next; } set { this.next = value; } }

			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool ok)
			{
				SortCriterion result;
				this.Append<TElement>(ref Enum, out result, out ok);
				if (result != null && result.Linked != null && ok)
					result.Linked.ApplySort<TElement>(ref Enum, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out SortCriterion result, out bool ok)
			{
				this.Append<TElement>(ref Enum, null, out result, out ok);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? direction, out SortCriterion result, out bool ok)
			{
				ok = true;
				result = null;
				if (this.Next != null)
				{
					ParameterExpression p = this.SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
					Expression exp = Expression.PropertyOrField(this.SortContext.CachedMemberSource ?? p, this.Property);
					this.Next.SortContext.CachedParameter = p;
					this.Next.SortContext.CachedMemberSource = exp;
					this.Next.Append<TElement>(p, exp, ref Enum, direction, out result, out ok);
				}
			}

			public override void Append<TElement>(ParameterExpression parameter, Expression member, ref IEnumerable<TElement> Enum, bool? direction, out SortCriterion result, out bool ok)
			{
				ok = true;
				result = null;
				if (this.Next != null)
				{
					this.SortContext.CachedParameter = parameter;
					this.SortContext.CachedMemberSource = member;
					member = Expression.PropertyOrField(member, this.Property);
					this.Next.SortContext.CachedParameter = parameter;
					this.Next.SortContext.CachedMemberSource = member;
					this.Next.Append<TElement>(parameter, member, ref Enum, direction, out result, out ok);
				}
			}
		}

		// Our choice of the references: the group follows the record's identity container
		// (_679058750), the role its accessor identity (_1919860472), the scope the folder it
		// covers (_1300151266).
		public class AccessGroupVisual<ItemType> : AccessLinkVisual<ItemType>
		{
			public AccessGroupVisual() { }
			public AccessGroupVisual(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override SortCriterion Clone() { return new AccessGroupVisual<ItemType>(); }
			public override string Name { get { return "AccessGroup"; } }
			public override string Property { get { return "_679058750"; } }
		}

		public class AccessRoleVisual<ItemType> : AccessLinkVisual<ItemType>
		{
			public AccessRoleVisual() { }
			public AccessRoleVisual(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override SortCriterion Clone() { return new AccessRoleVisual<ItemType>(); }
			public override string Name { get { return "AccessRole"; } }
			public override string Property { get { return "_1919860472"; } }
		}

		public class AccessScopeVisual<ItemType> : AccessLinkVisual<ItemType>
		{
			public AccessScopeVisual() { }
			public AccessScopeVisual(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }
			public override SortCriterion Clone() { return new AccessScopeVisual<ItemType>(); }
			public override string Name { get { return "AccessScope"; } }
			public override string Property { get { return "_1300151266"; } }
		}

		/// <summary>
		/// The right is no reference of the record (it has three); our choice: it sorts by the one
		/// string column no other access column shows (__429632376), as the plain columns do.
		/// </summary>
		public class AccessRightVisual<ItemType> : SortCriterion
		{
			public AccessRightVisual() { }
			public AccessRightVisual(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			public override SortCriterion Clone() { return new AccessRightVisual<ItemType>(); }
			public override string Name { get { return "AccessRight"; } }
			public override string Property { get { return "__429632376"; } }
			public override SortCriterion Next { get { return null; } set { } }

			public override void Append<T>(ref IEnumerable<T> Enum, out SortCriterion last, out bool ok)
			{
				Append(ref Enum, null, out last, out ok);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ParameterExpression p = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Append(p, SortContext.CachedMemberSource ?? p, ref Enum, ascending, out last, out ok);
			}

			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok = true;
				last = this;
				bool d = ascending.HasValue ? ascending.Value : DefaultAscending;
				var lambda = Expression.Lambda(Expression.PropertyOrField(source, Property), parameter) as Expression<Func<T, string>>;
				var f = lambda.Compile();
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					Enum = d ? (Enum as IOrderedQueryable<T>).ThenBy(lambda) : (Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if (Enum is IQueryable<T>)
					Enum = d ? (Enum as IQueryable<T>).OrderBy(lambda) : (Enum as IQueryable<T>).OrderByDescending(lambda);
				else if (Enum is IOrderedEnumerable<T>)
					Enum = d ? (Enum as IOrderedEnumerable<T>).ThenBy(f) : (Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					Enum = d ? Enum.OrderBy(f) : Enum.OrderByDescending(f);
			}
		}

		/// <summary>
		/// The summary node's column: its source passes field evaluation on and creates no filter
		/// node, so its step leaves the order as it is.
		/// </summary>
		public class AccessSummaryVisual<ItemType> : SortCriterion
		{
		}
	}
}
