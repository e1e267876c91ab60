/*
 * Builds sort criteria for an access-security list. Each criterion class reads one fixed member
 * from an item through a LINQ expression and adds an ascending or descending order to a sequence.
 * It uses query-provider ordering or in-memory ordering to match what the sequence already is.
 * ApplySort runs a criterion's Append and then passes the result on to its Successor, so a chain
 * of criteria becomes one primary key followed by ThenBy keys. The criteria share state through
 * SortContext: the parameter overload of Append stores its ParameterExpression there, and the
 * other overloads reuse it. The BuildColumns methods fill Items with the other criteria, optional
 * extras and a group marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using static System.Linq.Expressions.Expression;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using System.Windows.Controls;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AccessSecurityViewModel : DependencyObject, IPagedDocument
	{
		public partial class DefaultColumn<ItemType>
			: SortCriterion
		{
			#region override orders

			/// <summary>
			/// Orders Enum by the fixed member key, read from the caller's source expression and
			/// using the caller's parameter. ok is always true and last is always this instance, so
			/// a caller that chains on last stays on this criterion.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				// An explicit direction wins; a null ascending falls back to DefaultAscending, so
				// null with DefaultAscending true gives an ascending order.
				var d=ascending.HasValue? ascending.Value: DefaultAscending;

				// Storing the parameter in SortContext lets later Append calls that read
				// CachedParameter build their lambdas over this same parameter object.
				SortContext.CachedParameter=parameter;
				// Lambda infers a Func from the parameter type and the member type. The as-cast
				// therefore succeeds only when T is the parameter's type and the member is a
				// string; otherwise lambda is null and Compile below throws
				// NullReferenceException. PropertyOrField throws ArgumentException when source's
				// type has no member with that name.
				var lambda=
					Lambda(PropertyOrField(source, "_1903819935"), parameter)
						as Expression<Func<T, string>>;

				// The compiled delegate is used only by the two in-memory branches; the queryable
				// branches pass the expression tree so a query provider can translate it.
				var f=lambda.Compile();

				// A query counts as already ordered only when its expression's type is
				// IOrderedQueryable<T>. EnumerableQuery<T> from AsQueryable implements that
				// interface even before any OrderBy, so the type check decides between ThenBy and
				// a fresh OrderBy. In-memory sequences get ThenBy when they are
				// IOrderedEnumerable<T>, else OrderBy. Example: a List<T> sorted by two chained
				// criteria gets OrderBy on the first key and then ThenBy on the second, so the
				// first key stays primary.
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#endregion
			/// <summary>
			/// Fills Items in a fixed order: four base criteria, then four more only when
			/// FileSystemSyncView.IsInitialized is true, then the first GroupMarker from
			/// ColumnSource when default sorting is allowed. The result has 4, 5, 8 or 9 entries.
			/// </summary>
			protected override void BuildColumns()
			{
				// In this list only the name criterion gets true for isRequired through the
				// four-argument constructor, and only the owner criterion gets true for
				// isFileAttribute.
				var items=new List<SortCriterion>(
					new SortCriterion[]
					{
						new AccessIdVisual<ItemType>(false, false, false, false),
						new AccessNameVisual<ItemType>(false, false, true, false),
						new AccessLevelVisual<ItemType>(false, false, false, false),
						new AccessOwnerVisual<ItemType>(true, false, false, false)
					}
				);

				// These four are added only once FileSystemSyncView reports initialization, so a
				// list built earlier holds only the base entries and an optional marker.
				if(FileSystemSyncView.IsInitialized)
					items.AddRange(
						new SortCriterion[]
						{
							new AccessGroupVisual<ItemType>(true, false, false),
							new AccessRoleVisual<ItemType>(true, false, false),
							new AccessScopeVisual<ItemType>(true, false, false),
							new AccessRightVisual<ItemType>(false, false, false)
						}
					);

				// When this column allows default sorting, every collected criterion is switched
				// to allow it too and a marker may be added. Otherwise the criteria keep their own
				// DisableDefaultSort values and no marker is added.
				if(!DisableDefaultSort)
				{
					foreach(var item in items)
					{
						var sm=item;
						// SortCriterion is a class with overridable members, so sm refers to the
						// same object as the list entry and this write changes the stored
						// criterion.
						sm.DisableDefaultSort=false;
					}

					// A null ColumnSource skips the marker step.
					if(ColumnSource!=null)
						foreach(var column in ColumnSource.Columns)
						{
							var candidate=column;
							// The break keeps only the first GroupMarker, so a source with several
							// markers still adds one entry, placed last.
							if(candidate is GroupMarker)
							{
								items.Add(candidate);
								break;
							}
						}
				}

				// Items receives an array copy, so later changes to the local list are not seen
				// through Items.
				this.Items=items.ToArray();
			}

		}
		/// <summary>
		/// Sort criterion keyed on one fixed string member of ItemType, whose header and member key
		/// are exposed through Name and Property.
		/// </summary>
		public class AccessIdVisual<ItemType>
			: SortCriterion
		{
			public AccessIdVisual() { }
			/// <summary>
			/// Sets three flags; IsRequired is not assigned by this overload and keeps its default.
			/// </summary>
			public AccessIdVisual(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsNegated =isNegated;
			}
			public AccessIdVisual(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsRequired=isRequired;
				this.IsNegated=isNegated;
			}
			/// <summary>
			/// The clone comes from the parameterless constructor, so the flag values of this
			/// instance are not carried over.
			/// </summary>
			public override SortCriterion Clone()
			{
				return new AccessIdVisual<ItemType>();
			}

			/// <summary>
			/// name of the column header
			/// </summary>
			public override string Name { get { return "ControlType"; } }
			/// <summary>
			/// property name
			/// </summary>
			public override string Property { get { return "_1400332094"; } }

			/// <summary>
			/// Next always reads as null and ignores assignments; ApplySort follows Successor
			/// instead.
			/// </summary>
			public override SortCriterion Next { get { return null; } set { } }

			/// <summary>
			/// Applies this criterion, then continues along the chain on the already-ordered
			/// sequence. For criteria A then B, the result is ordered by A and then by B.
			/// </summary>
			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
			{
				SortCriterion hs;
				this.Append(ref Enum, out hs, out ok);
				// With this class's Append, ok is always true and hs is this instance, so the
				// chain continues exactly while Successor is non-null.
				if(hs.Successor!=null && ok)
					hs.Successor.ApplySort(ref Enum, out ok);
			}

			/// <summary>
			/// Passing null for ascending makes the directional overload fall back to
			/// DefaultAscending.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out SortCriterion last, out bool ok)
			{
				Append(ref Enum, null, out last, out ok);
			}

			/// <summary>
			/// Needs no caller parameter: it reuses SortContext.CachedParameter when the parameter
			/// overload has stored one, and otherwise creates a new ItemType parameter.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				var d=ascending.HasValue? ascending.Value: DefaultAscending;
				var p=SortContext.CachedParameter==null? Parameter(typeof(ItemType),"d")
						: SortContext.CachedParameter;
				// When SortContext.CachedMemberSource is set, the member is read from that
				// expression rather than directly from the parameter. The cast to Func<T, string>
				// needs T to be the parameter's type and the member to be a string; a mismatch
				// leaves lambda null and Compile throws.
				var lambda=
					Lambda(PropertyOrField(SortContext.CachedMemberSource==null? (Expression)p
							: SortContext.CachedMemberSource, "_1400332094"),
						p)
						as Expression<Func<T, string>>;

				var f=lambda.Compile();

				// Same order rules as in DefaultColumn: ThenBy for an ordered query or an
				// IOrderedEnumerable<T>, otherwise a fresh OrderBy.
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#region override orders

			/// <summary>
			/// Unlike the overload above, this one takes the parameter and source from the caller
			/// and records the parameter in SortContext for later parameterless calls.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				var d=ascending.HasValue? ascending.Value: DefaultAscending;

				SortContext.CachedParameter=parameter;
				var lambda=
					Lambda(PropertyOrField(source, "_1400332094"), parameter)
						as Expression<Func<T, string>>;

				var f=lambda.Compile();

				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#endregion
			/// <summary>
			/// Same construction as DefaultColumn.BuildColumns, except that the base list holds
			/// DefaultColumn in place of this criterion.
			/// </summary>
			protected override void BuildColumns()
			{
				var items=new List<SortCriterion>(
					new SortCriterion[]
					{
						new DefaultColumn<ItemType>(false, false, false, false),
						new AccessNameVisual<ItemType>(false, false, true, false),
						new AccessLevelVisual<ItemType>(false, false, false, false),
						new AccessOwnerVisual<ItemType>(true, false, false, false)
					}
				);

				if(FileSystemSyncView.IsInitialized)
					items.AddRange(
						new SortCriterion[]
						{
							new AccessGroupVisual<ItemType>(true, false, false),
							new AccessRoleVisual<ItemType>(true, false, false),
							new AccessScopeVisual<ItemType>(true, false, false),
							new AccessRightVisual<ItemType>(false, false, false)
						}
					);

				if(!DisableDefaultSort)
				{
					foreach(var item in items)
					{
						var sm=item;
						sm.DisableDefaultSort=false;
					}

					if(ColumnSource!=null)
						foreach(var column in ColumnSource.Columns)
						{
							var candidate=column;
							if(candidate is GroupMarker)
							{
								items.Add(candidate);
								break;
							}
						}
				}

				this.Items=items.ToArray();
			}

		}
		/// <summary>
		/// Sort criterion keyed on one fixed bool member; ascending order puts false before true.
		/// </summary>
		public class AccessNameVisual<ItemType>
			: SortCriterion
		{
			public AccessNameVisual() { }
			public AccessNameVisual(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsNegated =isNegated;
			}
			public AccessNameVisual(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsRequired=isRequired;
				this.IsNegated=isNegated;
			}
			public override SortCriterion Clone()
			{
				return new AccessNameVisual<ItemType>();
			}

			/// <summary>
			/// name of the column header
			/// </summary>
			public override string Name { get { return "IsDataRecovered"; } }
			/// <summary>
			/// property name
			/// </summary>
			public override string Property { get { return "__538537694"; } }

			public override SortCriterion Next { get { return null; } set { } }

			/// <summary>
			/// Chains to Successor after Append, in the same way as AccessIdVisual.ApplySort.
			/// </summary>
			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
			{
				SortCriterion hs;
				this.Append(ref Enum, out hs, out ok);
				if(hs.Successor!=null && ok)
					hs.Successor.ApplySort(ref Enum, out ok);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out SortCriterion last, out bool ok)
			{
				Append(ref Enum, null, out last, out ok);
			}

			/// <summary>
			/// The key is typed Func&lt;T, bool&gt;, so the member must be a plain bool; a bool?
			/// member makes the cast yield null and Compile throw.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				var d=ascending.HasValue? ascending.Value: DefaultAscending;

				var p=SortContext.CachedParameter==null? Parameter(typeof(ItemType),"d")
						: SortContext.CachedParameter;
				var lambda=
					Lambda(PropertyOrField(SortContext.CachedMemberSource==null? (Expression)p
							: SortContext.CachedMemberSource, "__538537694"),
						p)
						as Expression<Func<T, bool>>;

				var f=lambda.Compile();

				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#region override orders

			/// <summary>
			/// Records the caller's parameter in SortContext before building the bool key from
			/// source.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				var d=ascending.HasValue? ascending.Value: DefaultAscending;

				SortContext.CachedParameter=parameter;
				var lambda=
					Lambda(PropertyOrField(source, "__538537694"), parameter)
						as Expression<Func<T, bool>>;

				var f=lambda.Compile();

				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#endregion
			/// <summary>
			/// The base list is DefaultColumn, the identifier, level and owner criteria; only this
			/// name criterion is left out.
			/// </summary>
			protected override void BuildColumns()
			{
				var items=new List<SortCriterion>(
					new SortCriterion[]
					{
						new DefaultColumn<ItemType>(false, false, false, false),
						new AccessIdVisual<ItemType>(false, false, false, false),
						new AccessLevelVisual<ItemType>(false, false, false, false),
						new AccessOwnerVisual<ItemType>(true, false, false, false)
					}
				);

				if(FileSystemSyncView.IsInitialized)
					items.AddRange(
						new SortCriterion[]
						{
							new AccessGroupVisual<ItemType>(true, false, false),
							new AccessRoleVisual<ItemType>(true, false, false),
							new AccessScopeVisual<ItemType>(true, false, false),
							new AccessRightVisual<ItemType>(false, false, false)
						}
					);

				if(!DisableDefaultSort)
				{
					foreach(var item in items)
					{
						var sm=item;
						sm.DisableDefaultSort=false;
					}

					if(ColumnSource!=null)
						foreach(var column in ColumnSource.Columns)
						{
							var candidate=column;
							if(candidate is GroupMarker)
							{
								items.Add(candidate);
								break;
							}
						}
				}

				this.Items=items.ToArray();
			}

		}
		/// <summary>
		/// Sort criterion keyed on a fixed string member; apart from its key and header, it follows
		/// the AccessIdVisual pattern.
		/// </summary>
		public class AccessLevelVisual<ItemType>
			: SortCriterion
		{
			public AccessLevelVisual() { }
			public AccessLevelVisual(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsNegated =isNegated;
			}
			public AccessLevelVisual(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsRequired=isRequired;
				this.IsNegated=isNegated;
			}
			public override SortCriterion Clone()
			{
				return new AccessLevelVisual<ItemType>();
			}

			/// <summary>
			/// name of the column header
			/// </summary>
			public override string Name { get { return "TokenName"; } }
			/// <summary>
			/// property name
			/// </summary>
			public override string Property { get { return "__1804580148"; } }

			public override SortCriterion Next { get { return null; } set { } }

			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
			{
				SortCriterion hs;
				this.Append(ref Enum, out hs, out ok);
				if(hs.Successor!=null && ok)
					hs.Successor.ApplySort(ref Enum, out ok);
			}

			public override void Append<T>(ref IEnumerable<T> Enum, out SortCriterion last, out bool ok)
			{
				Append(ref Enum, null, out last, out ok);
			}

			/// <summary>
			/// Reads the member from CachedMemberSource when it is set, else from the parameter,
			/// and requires a string member for the cast.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				var d=ascending.HasValue? ascending.Value: DefaultAscending;

				var p=SortContext.CachedParameter==null? Parameter(typeof(ItemType),"d")
						: SortContext.CachedParameter;
				var lambda=
					Lambda(PropertyOrField(SortContext.CachedMemberSource==null? (Expression)p
							: SortContext.CachedMemberSource,"__1804580148"),
						p)
						as Expression<Func<T, string>>;

				var f=lambda.Compile();

				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#region override orders

			/// <summary>
			/// Stores the caller's parameter in SortContext, then orders by the string member read
			/// from source.
			/// </summary>
			public override void Append<T>(ParameterExpression parameter, Expression source, ref IEnumerable<T> Enum, bool? ascending, out SortCriterion last, out bool ok)
			{
				ok=true;
				last=this;

				var d=ascending.HasValue? ascending.Value: DefaultAscending;

				SortContext.CachedParameter=parameter;
				var lambda=
					Lambda(PropertyOrField(source, "__1804580148"), parameter)
						as Expression<Func<T, string>>;

				var f=lambda.Compile();

				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
					if(d) Enum=(Enum as IOrderedQueryable<T>).ThenBy(lambda);
					else Enum=(Enum as IOrderedQueryable<T>).ThenByDescending(lambda);
				else if(Enum is IQueryable<T>)
					if(d) Enum=(Enum as IQueryable<T>).OrderBy(lambda);
					else Enum=(Enum as IQueryable<T>).OrderByDescending(lambda);
				else if(Enum is IOrderedEnumerable<T>)
					if(d) Enum=(Enum as IOrderedEnumerable<T>).ThenBy(f);
					else Enum=(Enum as IOrderedEnumerable<T>).ThenByDescending(f);
				else
					if(d) Enum=Enum.OrderBy(f);
					else Enum=Enum.OrderByDescending(f);
			}

			#endregion
			/// <summary>
			/// Leaves out the level criterion and otherwise adds the same optional entries and
			/// marker as the other BuildColumns methods.
			/// </summary>
			protected override void BuildColumns()
			{
				var items=new List<SortCriterion>(
					new SortCriterion[]
					{
						new DefaultColumn<ItemType>(false, false, false, false),
						new AccessIdVisual<ItemType>(false, false, false, false),
						new AccessNameVisual<ItemType>(false, false, true, false),
						new AccessOwnerVisual<ItemType>(true, false, false, false)
					}
				);

				if(FileSystemSyncView.IsInitialized)
					items.AddRange(
						new SortCriterion[]
						{
							new AccessGroupVisual<ItemType>(true, false, false),
							new AccessRoleVisual<ItemType>(true, false, false),
							new AccessScopeVisual<ItemType>(true, false, false),
							new AccessRightVisual<ItemType>(false, false, false)
						}
					);

				if(!DisableDefaultSort)
				{
					foreach(var item in items)
					{
						var sm=item;
						sm.DisableDefaultSort=false;
					}

					if(ColumnSource!=null)
						foreach(var column in ColumnSource.Columns)
						{
							var candidate=column;
							if(candidate is GroupMarker)
							{
								items.Add(candidate);
								break;
							}
						}
				}

				this.Items=items.ToArray();
			}

		}
		public partial class AccessOwnerVisual<ItemType>
			: SortCriterion
		{
			/// <summary>
			/// Every BuildColumns here creates this criterion with isFileAttribute true and its
			/// other flags false.
			/// </summary>
			public AccessOwnerVisual() { }
			public AccessOwnerVisual(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsNegated =isNegated;
			}
			public AccessOwnerVisual(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute=isFileAttribute;
				this.IsSet=isSet;
				this.IsRequired=isRequired;
				this.IsNegated=isNegated;
			}
			/// <summary>
			/// The clone uses the parameterless constructor, so the flags are not copied.
			/// </summary>
			public override SortCriterion Clone()
			{
				return new AccessOwnerVisual<ItemType>();
			}

			/// <summary>
			/// name of the column header
			/// </summary>
			public override string Name { get { return "SessionState"; } }
			/// <summary>
			/// property name
			/// </summary>
			public override string Property { get { return "_1578177539"; } }

			/// <summary>
			/// Always null; writes are ignored.
			/// </summary>
			public override SortCriterion Next { get { return null; } set { } }

			/// <summary>
			/// The chain moves to Successor only when Append reports ok true and hs has a
			/// Successor.
			/// </summary>
			public override void ApplySort<T>(ref IEnumerable<T> Enum, out bool ok)
			{
				SortCriterion hs;
				this.Append(ref Enum, out hs, out ok);
				if(hs.Successor!=null && ok)
					hs.Successor.ApplySort(ref Enum, out ok);
			}

			/// <summary>
			/// Passes null for ascending, so the directional overload chooses the order.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out SortCriterion last, out bool ok)
			{
				Append(ref Enum, null, out last, out ok);
			}

		}
	}
}
