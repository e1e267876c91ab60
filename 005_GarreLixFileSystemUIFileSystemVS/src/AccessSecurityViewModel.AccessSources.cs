/*
 * Four nested generic sources under AccessSecurityViewModel build, for a given record, an ordered
 * and filtered sequence of items from Source, and DefaultColumn orders a sequence by one string
 * member. Each GetItems starts from an identity projection of Source and appends the primary
 * criterion from SortOptions and its Subsequent chain. It then appends the criterion of each extra
 * sort field, builds a predicate from the record and the sort field names, joins it with any
 * FilterExpression and applies it. A false Contains from any of these steps ends the call with
 * null. DefaultColumn extends an existing ordering with ThenBy or starts one with OrderBy, so
 * chained criteria add sort keys rather than replace earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
public partial class AccessSecurityViewModel : DependencyObject, IPagedDocument
{
	/// <summary>
	/// Source whose GetItems pipeline is repeated in AccessRoleSource, AccessScopeSource and
	/// AccessRightSource, which differ from it mainly in the value returned by Key.
	/// </summary>
	public class AccessGroupSource<ItemType> : DataProvider<ItemType>
		where ItemType : class, Data.FileSystemVShellDB.DataRecord8
	{
		public override string Key
		{
			get
			{
				return "_1002608188";
			}
		}
		public override string Label
		{
			get
			{
				return "__1004685357";
			}
		}

		/// <summary>
		/// Extra sort fields, appended after the primary criterion in array order; their Name
		/// values are also passed to BuildPredicate. A null or empty array skips both steps.
		/// </summary>
		protected SortField[] SortFields = null;

		public AccessGroupSource(SortField[] fields)
		{
			SortFields = fields;
		}
		/// <summary>
		/// Clone passes the same SortFields array reference and copies ParameterExpr; any other
		/// state of the copy is whatever the base class gives a new instance.
		/// </summary>
		public override FilterClone Clone()
		{
			return new AccessGroupSource<ItemType>(SortFields)
			{
				ParameterExpr = ParameterExpr,
			};
		}

		/// <summary>
		/// Returns a lazily built sequence, or null with Contains false as soon as the sort or
		/// filter steps report that nothing can match the record.
		/// </summary>
		public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 record, out bool Contains)
		{
			Contains = true;
			IEnumerable<ItemType> Enum;
			// Both branches build the same identity projection; the sort direction only takes
			// effect later, through the Ascending value handed to each Append call.
			if (SortOptions.Ascending)
			{
				// Select keeps an IQueryable source on its query provider, so the orderings and
				// the Where below are composed as expressions instead of running in memory.
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}
			else
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}

			SortCriterion next;
			// Append orders by the primary criterion and hands back in next the criterion it
			// applied; its Subsequent chain is applied next. For example, a primary criterion plus
			// two sort fields gives OrderBy, ThenBy, ThenBy.
			SortOptions.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
			if (Contains == false) return null;
			if (next != null && next.Subsequent != null)
			{
				// ApplyTo uses each criterion's own direction rather than SortOptions.Ascending;
				// DefaultColumn, for example, falls back to its DefaultAscending.
				next.Subsequent.ApplyTo(ref Enum, out Contains);
				if (Contains == false) return null;
			}

			if (SortFields != null)
			{
				if (SortFields.Length > 0)
				{
					foreach (var field in SortFields)
					{
						// Each sort field uses the primary direction, and any field reporting
						// false Contains stops the method at once.
						field.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
						if (Contains == false) return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> filter = null;
			Func<ItemType, bool> predicate = null;
			Func<ItemType, bool> combined = null;
			ParameterExpression parameter;

			// Reusing FilterExpression's parameter lets its body be joined with the built
			// predicate under one lambda parameter. Otherwise RootParameter is created once and
			// reused on later calls.
			if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
			else
			{
				if (RootParameter == null) RootParameter = Expression.Parameter(typeof(ItemType), "d");
				parameter = RootParameter;
			}
			var names = new List<string>();
			// A null SortFields leaves the name list empty, as in the ordering block above.
			if (SortFields != null) foreach (var field in SortFields) names.Add(field.Name);

			// BuildPredicate returns the filter both as an expression, for queryables, and as a
			// delegate, for in-memory sequences.
			BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out Contains);

			if (Contains == false) return null;
			// The else below belongs to the inner if, so with no FilterExpression the predicate
			// from BuildPredicate is used unchanged.
			if (FilterExpression != null)
				if (filter != null)
				{
					// The two bodies can be joined directly only because the predicate was built
					// over FilterExpression's own parameter.
					filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
					// Delegate counterpart of the joined expression, used only on the in-memory
					// path below.
					combined = d => predicate(d) && CompiledPredicate(d);
				}
				else
				{
					filter = FilterExpression;
					predicate = CompiledPredicate;
				}
			// With no filter expression from either source, Enum is returned ordered but
			// unfiltered; in-memory sequences take combined when it was built and predicate
			// otherwise.
			if (filter != null)
				if (Enum is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Enum).AsQueryable().Where(filter));
				else
					Enum = Enum.Where(combined != null ? combined : predicate);

			return Enum;
		}
	}
	/// <summary>
	/// Same pipeline as AccessGroupSource; Key differs and Label is the same.
	/// </summary>
	public class AccessRoleSource<ItemType> : DataProvider<ItemType>
		where ItemType : class, Data.FileSystemVShellDB.DataRecord8
	{
		public override string Key
		{
			get
			{
				return "_1508652526";
			}
		}
		public override string Label
		{
			get
			{
				return "__1004685357";
			}
		}

		/// <summary>
		/// Same role as in AccessGroupSource: sort fields applied after the primary criterion,
		/// whose names also feed BuildPredicate.
		/// </summary>
		protected SortField[] SortFields = null;

		public AccessRoleSource(SortField[] fields)
		{
			SortFields = fields;
		}
		public override FilterClone Clone()
		{
			return new AccessRoleSource<ItemType>(SortFields)
			{
				ParameterExpr = ParameterExpr,
			};
		}

		public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 record, out bool Contains)
		{
			Contains = true;
			IEnumerable<ItemType> Enum;
			if (SortOptions.Ascending)
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}
			else
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}

			SortCriterion next;
			SortOptions.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
			if (Contains == false) return null;
			if (next != null && next.Subsequent != null)
			{
				next.Subsequent.ApplyTo(ref Enum, out Contains);
				if (Contains == false) return null;
			}

			if (SortFields != null)
			{
				if (SortFields.Length > 0)
				{
					foreach (var field in SortFields)
					{
						field.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
						if (Contains == false) return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> filter = null;
			Func<ItemType, bool> predicate = null;
			Func<ItemType, bool> combined = null;
			ParameterExpression parameter;

			if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
			else
			{
				if (RootParameter == null) RootParameter = Expression.Parameter(typeof(ItemType), "d");
				parameter = RootParameter;
			}
			var names = new List<string>();
			if (SortFields != null) foreach (var field in SortFields) names.Add(field.Name);

			BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out Contains);

			if (Contains == false) return null;
			if (FilterExpression != null)
				if (filter != null)
				{
					filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
					combined = d => predicate(d) && CompiledPredicate(d);
				}
				else
				{
					filter = FilterExpression;
					predicate = CompiledPredicate;
				}
			if (filter != null)
				if (Enum is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Enum).AsQueryable().Where(filter));
				else
					Enum = Enum.Where(combined != null ? combined : predicate);

			return Enum;
		}
	}
	/// <summary>
	/// Same pipeline as AccessGroupSource; Key differs and Label is the same.
	/// </summary>
	public class AccessScopeSource<ItemType> : DataProvider<ItemType>
		where ItemType : class, Data.FileSystemVShellDB.DataRecord8
	{
		public override string Key
		{
			get
			{
				return "__1660419754";
			}
		}
		public override string Label
		{
			get
			{
				return "__1004685357";
			}
		}

		/// <summary>
		/// Sort fields applied in array order after the primary criterion; null or empty skips both
		/// ordering and names.
		/// </summary>
		protected SortField[] SortFields = null;

		public AccessScopeSource(SortField[] fields)
		{
			SortFields = fields;
		}
		public override FilterClone Clone()
		{
			return new AccessScopeSource<ItemType>(SortFields)
			{
				ParameterExpr = ParameterExpr,
			};
		}

		public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 record, out bool Contains)
		{
			Contains = true;
			IEnumerable<ItemType> Enum;
			if (SortOptions.Ascending)
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}
			else
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}

			SortCriterion next;
			SortOptions.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
			if (Contains == false) return null;
			if (next != null && next.Subsequent != null)
			{
				next.Subsequent.ApplyTo(ref Enum, out Contains);
				if (Contains == false) return null;
			}

			if (SortFields != null)
			{
				if (SortFields.Length > 0)
				{
					foreach (var field in SortFields)
					{
						field.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
						if (Contains == false) return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> filter = null;
			Func<ItemType, bool> predicate = null;
			Func<ItemType, bool> combined = null;
			ParameterExpression parameter;

			if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
			else
			{
				if (RootParameter == null) RootParameter = Expression.Parameter(typeof(ItemType), "d");
				parameter = RootParameter;
			}
			var names = new List<string>();
			if (SortFields != null) foreach (var field in SortFields) names.Add(field.Name);

			BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out Contains);

			if (Contains == false) return null;
			if (FilterExpression != null)
				if (filter != null)
				{
					filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
					combined = d => predicate(d) && CompiledPredicate(d);
				}
				else
				{
					filter = FilterExpression;
					predicate = CompiledPredicate;
				}
			if (filter != null)
				if (Enum is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Enum).AsQueryable().Where(filter));
				else
					Enum = Enum.Where(combined != null ? combined : predicate);

			return Enum;
		}
	}
	/// <summary>
	/// Same pipeline as AccessGroupSource; Key differs and Label is the same.
	/// </summary>
	public class AccessRightSource<ItemType> : DataProvider<ItemType>
		where ItemType : class, Data.FileSystemVShellDB.DataRecord8
	{
		public override string Key
		{
			get
			{
				return "_512977728";
			}
		}
		public override string Label
		{
			get
			{
				return "__1004685357";
			}
		}

		/// <summary>
		/// Sort fields applied in array order after the primary criterion; null or empty skips both
		/// ordering and names.
		/// </summary>
		protected SortField[] SortFields = null;

		public AccessRightSource(SortField[] fields)
		{
			SortFields = fields;
		}
		public override FilterClone Clone()
		{
			return new AccessRightSource<ItemType>(SortFields)
			{
				ParameterExpr = ParameterExpr,
			};
		}

		public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 record, out bool Contains)
		{
			Contains = true;
			IEnumerable<ItemType> Enum;
			if (SortOptions.Ascending)
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}
			else
			{
				if (Source is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Source).AsQueryable().Select(d => d));
				else
					Enum = Source.Select(d => d);
			}

			SortCriterion next;
			SortOptions.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
			if (Contains == false) return null;
			if (next.Subsequent != null)
			{
				next.Subsequent.ApplyTo(ref Enum, out Contains);
				if (Contains == false) return null;
			}

			if (SortFields != null)
			{
				if (SortFields.Length > 0)
				{
					foreach (var field in SortFields)
					{
						field.Criterion.Append(ref Enum, SortOptions.Ascending, out next, out Contains);
						if (Contains == false) return null;
					}
				}
			}

			Expression<Func<ItemType, bool>> filter = null;
			Func<ItemType, bool> predicate = null;
			Func<ItemType, bool> combined = null;
			ParameterExpression parameter;

			if (FilterExpression != null) parameter = FilterExpression.Parameters[0];
			else
			{
				if (RootParameter == null) RootParameter = Expression.Parameter(typeof(ItemType), "d");
				parameter = RootParameter;
			}
			var names = new List<string>();
			if (SortFields != null) foreach (var field in SortFields) names.Add(field.Name);

			BuildPredicate(record, names.ToArray(), parameter, out filter, out predicate, out Contains);

			if (Contains == false) return null;
			if (FilterExpression != null)
				if (filter != null)
				{
					filter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filter.Body, FilterExpression.Body), parameter);
					combined = d => predicate(d) && CompiledPredicate(d);
				}
				else
				{
					filter = FilterExpression;
					predicate = CompiledPredicate;
				}
			if (filter != null)
				if (Enum is IQueryable<ItemType>)
					Enum = (((IQueryable<ItemType>)Enum).AsQueryable().Where(filter));
				else
					Enum = Enum.Where(combined != null ? combined : predicate);

			return Enum;
		}
	}
	public partial class DefaultColumn<ItemType> : SortCriterion
	{
		public DefaultColumn()
		{ }
		/// <summary>
		/// The three flags set here, and IsRequired in the next overload, are stored on members
		/// declared elsewhere in this partial class.
		/// </summary>
		public DefaultColumn(bool isFileAttribute, bool isSet, bool isNegated)
		{
			IsFileAttribute = isFileAttribute;
			IsSet = isSet;
			IsNegated = isNegated;
		}
		public DefaultColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
		{
			IsFileAttribute = isFileAttribute;
			IsSet = isSet;
			IsRequired = isRequired;
			IsNegated = isNegated;
		}
		/// <summary>
		/// The copy is built with the parameterless constructor, so the flag values are not passed
		/// to it.
		/// </summary>
		public override SortCriterion Clone()
		{
			return new DefaultColumn<ItemType>();
		}
		public override string Name
		{
			get
			{
				return "AccessID";
			}
		}
		public override string Property
		{
			get
			{
				return "_1903819935";
			}
		}

		/// <summary>
		/// This criterion reports no Next, and assignments to Next are ignored.
		/// </summary>
		public override SortCriterion Next
		{
			get
			{
				return null;
			}
			set { }
		}

		/// <summary>
		/// Sorts with this criterion's default direction, then continues down the Subsequent chain
		/// only while Contains stays true.
		/// </summary>
		public override void ApplyTo<TElement>(ref IEnumerable<TElement> Enum, out bool Contains)
		{
			SortCriterion next;
			Append(ref Enum, out next, out Contains);
			if (next.Subsequent != null && Contains == true) next.Subsequent.ApplyTo(ref Enum, out Contains);
		}


		public override void Append<TElement>(ref IEnumerable<TElement> Enum, out SortCriterion next, out bool Contains)
		{
			Append(ref Enum, null, out next, out Contains);
		}
		/// <summary>
		/// A null order means DefaultAscending decides the direction; order false sorts descending
		/// whatever the default is.
		/// </summary>
		public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? order, out SortCriterion next, out bool Contains)
		{
			Contains = true;
			// next is this criterion itself, so callers read its Subsequent to continue the chain.
			next = this;
			bool ascending = DefaultAscending;
			if (order.HasValue == true) ascending = order.Value;
			Expression<Func<TElement, string>> keySelector;
			ParameterExpression parameter;
			// Reusing DataSource.CachedParameter keeps this key selector on the same parameter as
			// other expressions built from that source; without it a fresh parameter is made on
			// each call.
			if (DataSource.CachedParameter == null) parameter = Expression.Parameter(typeof(ItemType), "d");
			else parameter = DataSource.CachedParameter;
			// When CachedMemberSource is set, the member is read from that expression instead of
			// directly from the parameter.
			if (DataSource.CachedMemberSource == null)
			{
				var member = Expression.PropertyOrField(parameter, "_1903819935");
				// The as cast yields a typed selector only when the built lambda's type is exactly
				// Func of TElement to string, which needs TElement to match ItemType and the
				// member to be a string.
				keySelector =
					Expression.Lambda(member, parameter)
					as Expression<Func<TElement, string>>;
			}
			else
			{
				var member = Expression.PropertyOrField(DataSource.CachedMemberSource, "_1903819935");
				keySelector =
					Expression.Lambda(member, parameter)
					as Expression<Func<TElement, string>>;
			}
			// The compiled key serves the in-memory branches; it is compiled even when a queryable
			// branch uses the expression.
			var compiledKey = keySelector.Compile();

			// A queryable can implement IOrderedQueryable without having been ordered, so the
			// expression's static type shows whether an OrderBy was really applied before ThenBy
			// extends it.
			if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
			{
				if (ascending == true)
					Enum = ((IOrderedQueryable<TElement>)Enum).ThenBy(keySelector);
				else
					Enum = ((IOrderedQueryable<TElement>)Enum).ThenByDescending(keySelector);
			}
			else if (Enum is IQueryable<TElement>)
			{
				// An unordered queryable, such as the identity Select from GetItems, starts a new
				// ordering here.
				if (ascending == true)
					Enum = ((IQueryable<TElement>)Enum).OrderBy(keySelector);
				else
					Enum = ((IQueryable<TElement>)Enum).OrderByDescending(keySelector);
			}
			else if (Enum is IOrderedEnumerable<TElement>)
			{
				// An already ordered in-memory sequence gets this key as a secondary sort key.
				if (ascending == true)
					Enum = ((IOrderedEnumerable<TElement>)Enum).ThenBy(compiledKey);
				else
					Enum = ((IOrderedEnumerable<TElement>)Enum).ThenByDescending(compiledKey);
			}
			else
			{
				// Any other sequence starts a fresh in-memory ordering by the compiled key.
				if (ascending == true)
					Enum = Enum.OrderBy(compiledKey);
				else
					Enum = Enum.OrderByDescending(compiledKey);
			}
		}
	}
}
}
