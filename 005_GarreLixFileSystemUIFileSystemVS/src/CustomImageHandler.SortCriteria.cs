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

	public partial class CustomImageHandler : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class FileIdSort<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorts by the string member __390303800 of each item. The parameter and member source
			/// come from SortContext rather than from arguments, so the result depends on what an
			/// earlier call cached there; with nothing cached, a new parameter named d of type
			/// ItemType is used.
			/// </summary>
			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				// A null ascending falls back to DefaultAscending: ascending = null with
				// DefaultAscending = false gives a descending sort, while an explicit true or
				// false overrides the default.
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<T, string>> keySelector;
				// Expression.Lambda below requires this parameter's type to equal T, so a new
				// parameter of type ItemType only works when the call's T is ItemType; otherwise
				// Expression.Lambda throws ArgumentException.
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<T, string> compiledSelector;

				// With a cached member source, the member is read off that expression instead of
				// off the item itself, so the key can come from an object reached through the
				// parameter. In either case PropertyOrField throws ArgumentException if no such
				// member exists on the target type.
				if (SortContext.CachedMemberSource != null)
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), parameter));
				}
				else
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__390303800"), parameter));
				}

				// The delegate serves the two in-memory branches; the expression tree itself is
				// passed to IQueryable sources so the query provider can translate it.
				compiledSelector = keySelector.Compile();

				// Checking the expression type separates queries already ordered by
				// Queryable.OrderBy or ThenBy, whose expression is typed IOrderedQueryable<T>,
				// from sources that implement that interface without any ordering applied. Only a
				// real prior ordering is extended with ThenBy.
				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						// An unordered queryable starts a new ordering, so this key becomes the
						// primary sort key of the query.
						Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						// An in-memory sequence that is already ordered keeps its earlier keys,
						// and this string only breaks ties between elements those keys treat as
						// equal.
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						// Enumerable.OrderBy is stable, and the default string comparer puts null
						// before any string in ascending order. For example, keys b, null, a come
						// out as null, a, b.
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			/// <summary>
			/// Uses the same four-way dispatch as the overload above, but the caller supplies the
			/// lambda parameter and the expression the member is read from, such as a member access
			/// on the parameter that reaches a nested object.
			/// </summary>
			public override void Append<T>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Caching the parameter makes later calls of the SortContext-based overload build
				// their lambdas over this same parameter; the member source is not cached here.
				SortContext.CachedParameter = parameter;

				// Unlike the overload above, memberSource is used directly with no fallback, and
				// Expression.PropertyOrField throws ArgumentNullException when it is null.
				System.Linq.Expressions.Expression<System.Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__390303800"), parameter);
				System.Func<T, string> compiledSelector = keySelector.Compile();

				if (Enum is System.Linq.IOrderedQueryable<T> && (Enum as System.Linq.IQueryable<T>).Expression.Type == typeof(System.Linq.IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			/// <summary>
			/// Fills Items with the criteria offered alongside this one: the other members of the
			/// family, never FileIdSort itself.
			/// </summary>
			protected override void InitializeCriteria()
			{
				List<AppendResult> criteria;
				AppendResult criterion;
				// For AssocWeightCriterion the flags follow its four-argument constructor:
				// isFileAttribute and isSet are true, and isRequired and isNegated are false.
				criteria = new List<AppendResult>(new AppendResult[] {new CustomImageHandler.ApplicationIdSort<ItemType>(false, false, false, false), new CustomImageHandler.AssocWeightCriterion<ItemType>(true, true, false, false), new CustomImageHandler.CmdLineParametersCriterion<ItemType>(true, false, false, false), new CustomImageHandler.CompositeStep<ItemType>(true, true, true, false)});

				// Two more criteria are added only after the sync view is initialized, so the list
				// holds either four or six entries before any group column is added.
				if (FileSystemSyncView.IsInitialized)
				{
					criteria.AddRange(new AppendResult[] {new CustomImageHandler.ApplicationRefStep<ItemType>(false, false, false), new CustomImageHandler.ChildListOptions<ItemType>(false, false, false)});
				}
				// Unless DisableDefaultSort is true, every collected criterion has its own
				// DisableDefaultSort cleared, and a group column may be appended.
				if (DisableDefaultSort != true)
				{
					foreach (var item in criteria)
					{
						criterion = item;
						criterion.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (var column in ColumnSource.Columns)
						{
							criterion = column;

							// Only the first column that is a GroupMarker is added, and break ends
							// the scan there. This caps the result at seven entries: four base,
							// two sync and one group.
							if (criterion is GroupMarker)
							{
								criteria.Add(criterion);
								break;
							}
						}
					}
				}

				// Items receives a separate array, so later changes to the local list would not
				// reach it.
				Items = criteria.ToArray();
			}
		}

		/// <summary>
		/// Sorts by the nullable double member __1486825202; its overloads follow the same pattern
		/// as FileIdSort, differing only in the key type and the member name.
		/// </summary>
		public class AssocWeightCriterion<ItemType> : AppendResult
		{


			/// <summary>
			/// Leaves every flag at its default value; Clone relies on this constructor.
			/// </summary>
			public AssocWeightCriterion()
			{
			}

			public AssocWeightCriterion(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			/// <summary>
			/// Same as the three-argument form, and also sets IsRequired; InitializeCriteria in the
			/// sibling classes uses this form.
			/// </summary>
			public AssocWeightCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}


			/// <summary>
			/// Returns a new instance built with the parameterless constructor, so IsFileAttribute,
			/// IsSet, IsRequired and IsNegated are not copied from this instance.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CustomImageHandler.AssocWeightCriterion<ItemType>();
			}

			/// <summary>
			/// Name is a display label, while Property returns the same member name that the Append
			/// overloads pass to PropertyOrField.
			/// </summary>
			public override string Name
			{
				get { return "AssocWeight"; }
			}

			public override string Property
			{
				get { return "__1486825202"; }
			}

			/// <summary>
			/// Next always reads as null and ignores any assignment, so chaining goes through
			/// Successor instead, as Apply shows.
			/// </summary>
			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			/// <summary>
			/// Applies this key in the default direction, then recurses into the Successor while
			/// success is true, so each successor adds its key after this one. Append sets next to
			/// this, so the chain follows this object's own Successor.
			/// </summary>
			public override void Apply<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool success)
			{
				AppendResult next;
				Append<T>(ref Enum, out next, out success);

				if (next.Successor != null && success == true)
					next.Successor.Apply<T>(ref Enum, out success);
			}

			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult next, out bool success)
			{
				// Passing a null direction makes the full overload fall back to DefaultAscending.
				Append<T>(ref Enum, default(Nullable<bool>), out next, out success);
			}

			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<T, System.Nullable<double>>> keySelector;
				// The key type here is double?, so the lambda's member must have exactly that
				// type; Expression.Lambda throws if the member is, for example, a plain double.
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<T, System.Nullable<double>> compiledSelector;

				if ((SortContext.CachedMemberSource != null))
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<double>>>(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1486825202"), parameter));
				}
				else
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<double>>>(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__1486825202"), parameter));
				}

				compiledSelector = keySelector.Compile();

				// The IOrderedQueryable<T> expression-type test is what keeps a weight sort from
				// replacing an earlier key in an ordered query; ThenBy is used only then.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						// Under LINQ to Objects a null weight compares below any number, so
						// ascending order puts items with no weight first. For example, keys 2.5,
						// null, 0.1 become null, 0.1, 2.5.
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			public override void Append<T>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Later calls of the other overload reuse this parameter, so a caller should make
				// this call first when the lambda needs a specific parameter.
				SortContext.CachedParameter = parameter;

				System.Linq.Expressions.Expression<System.Func<T, System.Nullable<double>>> keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<double>>>(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__1486825202"), parameter);
				System.Func<T, System.Nullable<double>> compiledSelector = keySelector.Compile();

				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			protected override void InitializeCriteria()
			{
				List<AppendResult> criteria;
				AppendResult criterion;
				// Lists the family minus this type. Compared with FileIdSort's list, FileIdSort
				// takes the slot that AssocWeightCriterion holds there; the sync and group steps
				// below are the same.
				criteria = new List<AppendResult>(new AppendResult[] {new CustomImageHandler.ApplicationIdSort<ItemType>(false, false, false, false), new CustomImageHandler.FileIdSort<ItemType>(false, false, false, false), new CustomImageHandler.CmdLineParametersCriterion<ItemType>(true, false, false, false), new CustomImageHandler.CompositeStep<ItemType>(true, true, true, false)});

				if (FileSystemSyncView.IsInitialized)
				{
					criteria.AddRange(new AppendResult[] {new CustomImageHandler.ApplicationRefStep<ItemType>(false, false, false), new CustomImageHandler.ChildListOptions<ItemType>(false, false, false)});
				}

				if (DisableDefaultSort != true)
				{

					foreach (var item in criteria)
					{
						criterion = item;
						criterion.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (var column in ColumnSource.Columns)
						{
							criterion = column;

							if (criterion is GroupMarker)
							{
								criteria.Add(criterion);
								break;
							}
						}
					}
				}

				Items = criteria.ToArray();
			}
		}

		/// <summary>
		/// Sorts by the string member __433524127, using the same dispatch and chaining as the
		/// other criteria here.
		/// </summary>
		public class CmdLineParametersCriterion<ItemType> : AppendResult
		{
			public CmdLineParametersCriterion()
			{
			}

			public CmdLineParametersCriterion(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			public CmdLineParametersCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}


			/// <summary>
			/// As with the other criteria, the copy starts with default flags rather than this
			/// instance's values.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CustomImageHandler.CmdLineParametersCriterion<ItemType>();
			}

			public override string Name
			{
				get { return "CmdLineParameters"; }
			}

			public override string Property
			{
				get { return "__433524127"; }
			}

			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			public override void Apply<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool success)
			{
				AppendResult next;
				Append<T>(ref Enum, out next, out success);

				// Apply stops the chain as soon as one step reports failure, and success keeps
				// that step's value.
				if (next.Successor != null && success == true)
					next.Successor.Apply<T>(ref Enum, out success);
			}

			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult next, out bool success)
			{
				Append<T>(ref Enum, default(Nullable<bool>), out next, out success);
			}

			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				System.Linq.Expressions.Expression<System.Func<T, string>> keySelector;
				// As in the other criteria, the cached parameter wins; the fallback parameter is
				// built anew on every call, so separate calls without a cache produce lambdas with
				// different parameter objects.
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<T, string> compiledSelector;

				if ((SortContext.CachedMemberSource != null))
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__433524127"), parameter));
				}
				else
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__433524127"), parameter));
				}

				compiledSelector = keySelector.Compile();

				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						// Ties keep their input order because OrderBy is stable, so equal
						// command-line keys leave items where they were.
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			public override void Append<T>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// The cache written here is shared through SortContext by every criterion, so
				// whichever criterion last took this path decides the parameter for the rest.
				SortContext.CachedParameter = parameter;

				System.Linq.Expressions.Expression<System.Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<T, string>>(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__433524127"), parameter);
				System.Func<T, string> compiledSelector = keySelector.Compile();

				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			protected override void InitializeCriteria()
			{
				List<AppendResult> criteria;
				AppendResult criterion;
				// Again this type is left out: the list holds ApplicationIdSort, FileIdSort,
				// AssocWeightCriterion and CompositeStep, plus the sync steps when enabled.
				criteria = new List<AppendResult>(new AppendResult[] {new CustomImageHandler.ApplicationIdSort<ItemType>(false, false, false, false), new CustomImageHandler.FileIdSort<ItemType>(false, false, false, false), new CustomImageHandler.AssocWeightCriterion<ItemType>(true, true, false, false), new CustomImageHandler.CompositeStep<ItemType>(true, true, true, false)});

				if (FileSystemSyncView.IsInitialized)
				{
					criteria.AddRange(new AppendResult[] {new CustomImageHandler.ApplicationRefStep<ItemType>(false, false, false), new CustomImageHandler.ChildListOptions<ItemType>(false, false, false)});
				}

				if (DisableDefaultSort != true)
				{

					foreach (var item in criteria)
					{
						criterion = item;
						criterion.DisableDefaultSort = false;
					}

					if (ColumnSource != null)
					{
						foreach (var column in ColumnSource.Columns)
						{
							criterion = column;

							if (criterion is GroupMarker)
							{
								criteria.Add(criterion);
								break;
							}
						}
					}
				}

				Items = criteria.ToArray();
			}
		}

		public partial class CompositeStep<ItemType> : AppendResult
		{
			/// <summary>
			/// Sorts by the nullable bool member _889596124, which is labelled RunAsAdmin through
			/// Name.
			/// </summary>
			public CompositeStep()
			{
			}

			public CompositeStep(bool isFileAttribute, bool isSet, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}

			public CompositeStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}


			/// <summary>
			/// Returns a new CompositeStep with default flags; the flags of this instance are not
			/// carried over.
			/// </summary>
			public override AppendResult Clone()
			{
				return new CustomImageHandler.CompositeStep<ItemType>();
			}

			public override string Name
			{
				get { return "RunAsAdmin"; }
			}

			public override string Property
			{
				get { return "_889596124"; }
			}

			public override AppendResult Next
			{
				get
				{
					return null;
				}
				set
				{
				}
			}

			/// <summary>
			/// Runs this key in the default direction and then hands the sequence to the Successor
			/// chain, as in the other criteria.
			/// </summary>
			public override void Apply<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out bool success)
			{
				AppendResult next;
				Append<T>(ref Enum, out next, out success);

				if (next.Successor != null && success == true)
					next.Successor.Apply<T>(ref Enum, out success);
			}

			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, out AppendResult next, out bool success)
			{
				Append<T>(ref Enum, default(Nullable<bool>), out next, out success);
			}

			public override void Append<T>(ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Keys are bool?, so the member read from the item must be exactly that type.
				System.Linq.Expressions.Expression<System.Func<T, System.Nullable<bool>>> keySelector;
				System.Linq.Expressions.ParameterExpression parameter = SortContext.CachedParameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				System.Func<T, System.Nullable<bool>> compiledSelector;

				if ((SortContext.CachedMemberSource != null))
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_889596124"), parameter));
				}
				else
				{
					keySelector = (System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_889596124"), parameter));
				}

				compiledSelector = keySelector.Compile();

				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						// For nullable bools LINQ to Objects orders null, then false, then true
						// when ascending; descending gives true, false, null.
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}

			public override void Append<T>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<T> Enum, System.Nullable<bool> ascending, out AppendResult next, out bool success)
			{
				success = true;
				next = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;

				// Stores the parameter for later calls of the overload that reads SortContext, in
				// the same way as the other criteria.
				SortContext.CachedParameter = parameter;

				System.Linq.Expressions.Expression<System.Func<T, System.Nullable<bool>>> keySelector = System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_889596124"), parameter);
				System.Func<T, System.Nullable<bool>> compiledSelector = keySelector.Compile();

				// Here the memberSource argument is used as given; the cached member source is
				// neither read nor updated on this path.
				if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenBy(keySelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				}
				else if (Enum is IQueryable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}
					else
					{
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}
				else if (Enum is IOrderedEnumerable<T>)
				{
					if (isAscending)
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenBy(compiledSelector);
					}
					else
					{
						Enum = (Enum as System.Linq.IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}
				else
				{
					if (isAscending)
					{
						Enum = Enum.OrderBy(compiledSelector);
					}
					else
					{
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}

			}
		}
	}
}
#pragma warning restore 1591
