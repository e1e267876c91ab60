#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data.Common;
	using System.Windows;
	using System.Windows.Documents;
	using System.Windows.Controls;
	using Expression = System.Linq.Expressions.Expression;

	public partial class FileListControl4 : DependencyObject, IPagedDocument
	{

		public partial class CompositeColumn<ItemType> : QueryStage
		{
			/// <summary>
			/// Builds Items from three groups in order: the thirteen stages below (every listed
			/// type except CompositeColumn itself), the two reference columns when the sync view is
			/// initialized, and at most one TerminalStage. For example, an initialized view whose
			/// ColumnSource holds a TerminalStage gives 13 + 2 + 1 = 16 items, and setting
			/// DisableDefaultSort on this column drops that to 15.
			/// </summary>
			protected override void BuildColumns()
			{
				// The order of this array becomes the order of Items. The four-flag constructors
				// take (isFileAttribute, isSet, isRequired, isNegated), as ReadOnlyFlagOrder
				// shows, so ReadOnlyFlagOrder here gets only IsRequired set to true.
				QueryStage[] columns = new QueryStage[]
				{
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
					new FileListControl4.ReadOnlyFlagOrder<ItemType>(false, false, true, false),
					new FileListControl4.SortByAccess<ItemType>(false, false, false, false),
					new FileListControl4.CreatedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
					new FileListControl4.FilterByNameStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByTypeStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByStatusStage<ItemType>(true, false, false, false),
					new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
					new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false)
				};
				// The array is copied into a list so the optional stages can be appended to it.
				List<QueryStage> stages = new List<QueryStage>(columns);
				// These two columns use the three-flag constructor and are added only when
				// FileSystemSyncView reports that it is initialized.
				if (FileSystemSyncView.IsInitialized)
				{
					stages.AddRange(new QueryStage[]
					{
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
						new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false)
					});
				}
				// When this column has DisableDefaultSort set, the gathered stages keep the flag
				// value their constructors left, and no TerminalStage is pulled in.
				if (!DisableDefaultSort)
				{
					// Clears the flag on every gathered stage, including the two optional ones.
					foreach (QueryStage stage in stages)
						stage.DisableDefaultSort = false;
					// A null ColumnSource skips the terminal lookup, so the list ends with the
					// last sibling or reference column.
					if (ColumnSource != null)
					{
						foreach (QueryStage column in ColumnSource.Columns)
						{
							// Only the first TerminalStage in ColumnSource.Columns is added, and
							// break stops the scan, so later TerminalStages are ignored. The added
							// entry is the same instance ColumnSource holds.
							if (column is TerminalStage)
							{
								stages.Add(column);
								break;
							}
						}
					}
				}
				// Items is replaced as a whole array rather than edited in place.
				Items = stages.ToArray();
			}
		}

		/// <summary>
		/// Sort column whose key is a bool member found through the Property string; its Next is
		/// inert, so chaining goes only through NextInChain.
		/// </summary>
		public class ReadOnlyFlagOrder<ItemType> : QueryStage
		{
			/// <summary>
			/// Leaves every flag at its default value; CreateCopy uses this constructor.
			/// </summary>
			public ReadOnlyFlagOrder()
			{
			}

			/// <summary>
			/// Three-flag form; IsRequired keeps its default value.
			/// </summary>
			public ReadOnlyFlagOrder(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Four-flag form used by the BuildColumns lists, where the third argument sets
			/// IsRequired.
			/// </summary>
			public ReadOnlyFlagOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// The copy is built with the parameterless constructor, so its IsFileAttribute, IsSet,
			/// IsRequired and IsNegated start at their defaults rather than at this instance's
			/// values.
			/// </summary>
			public override QueryStage CreateCopy()
			{
				return new FileListControl4.ReadOnlyFlagOrder<ItemType>();
			}

			/// <summary>
			/// Fixed label for the column; it does not affect which member the key reads.
			/// </summary>
			public override string Name
			{
				get { return "IsUpdatePending"; }
			}

			/// <summary>
			/// This is the member name both Append overloads pass to Expression.PropertyOrField. If
			/// it changes, those literals must change with it, or the column will report one member
			/// and sort by another.
			/// </summary>
			public override string Property
			{
				get { return "__1712461958"; }
			}

			/// <summary>
			/// Always reads null and discards any assignment, so no chain can be built through Next
			/// on this column.
			/// </summary>
			public override QueryStage Next
			{
				get { return null; }
				set { }
			}

			/// <summary>
			/// Appends this column's key, then recurses into the returned stage's NextInChain while
			/// each step succeeds. For two chained columns on an unordered IQueryable, the first
			/// call produces OrderBy; the second sees an ordered query and produces ThenBy, giving
			/// a primary key and a secondary key.
			/// </summary>
			public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				QueryStage stage;
				this.Append<TElement>(ref Enum, out stage, out succeeded);
				// The stage that Append returns is this instance, so the recursion follows this
				// column's own NextInChain.
				if (stage.NextInChain != null && succeeded)
					stage.NextInChain.ApplySortChain<TElement>(ref Enum, out succeeded);
			}

			/// <summary>
			/// Passing null as the direction leaves the choice to DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out QueryStage stage, out bool succeeded)
			{
				this.Append<TElement>(ref Enum, default(bool?), out stage, out succeeded);
			}

			/// <summary>
			/// Rebinds Enum to a newly ordered sequence. succeeded is set to true unconditionally,
			/// and stage is set to this column.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out QueryStage stage, out bool succeeded)
			{
				succeeded = true;
				stage = this;
				// A null direction takes DefaultAscending. An explicit false on an unordered list
				// gives OrderByDescending, and true gives OrderBy.
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter;
				// Reusing the cached ParameterExpression lets lambdas built by several columns
				// share one input. With no cached value, a new parameter named d of type ItemType
				// is created.
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				MemberExpression member;
				// When a member source is cached, the key reads the member from that expression
				// rather than directly from the parameter, while the lambda still takes the
				// parameter as its input.
				if (SortContext.CachedMemberSource == null)
					member = Expression.PropertyOrField(parameter, "__1712461958");
				else
					member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1712461958");
				// The as cast returns null unless TElement is ItemType and the member is a bool;
				// in that case the Compile call below throws a NullReferenceException.
				Expression<Func<TElement, bool>> keySelector = Expression.Lambda(member, new ParameterExpression[] { parameter }) as Expression<Func<TElement, bool>>;
				// The compiled delegate feeds the in-memory branches; the queryable branches pass
				// the expression tree, which the query provider translates.
				Func<TElement, bool> compiledKey = keySelector.Compile();
				// Many queryable types implement IOrderedQueryable before any ordering is applied,
				// so the check also requires the query's expression to be typed
				// IOrderedQueryable<TElement>. That typing holds after OrderBy or ThenBy, and only
				// then does ThenBy extend an existing ordering.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					// An unordered query starts a new ordering with this column as the primary
					// key.
					IQueryable<TElement> query = (IQueryable<TElement>)Enum;
					Enum = isAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					// An in-memory sequence already sorted by an earlier column gets this key as a
					// tie-breaker. For bool keys sorted ascending, false comes before true within
					// each earlier group.
					IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
				}
				else
				{
					// Any other sequence, such as a plain list or array, is sorted in memory with
					// this column as the first key.
					Enum = isAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
				}
			}

			/// <summary>
			/// Overload for a caller that supplies both the lambda parameter and the expression to
			/// read the member from. It stores the parameter in SortContext.CachedParameter, which
			/// the other overload then reuses, and leaves CachedMemberSource unchanged.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out QueryStage stage, out bool succeeded)
			{
				succeeded = true;
				stage = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameter;
				// The member is read from memberSource, with parameter as the lambda input. If
				// memberSource refers to a different parameter, Compile throws because that
				// variable is out of scope.
				Expression<Func<TElement, bool>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1712461958"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, bool>>;
				Func<TElement, bool> compiledKey = keySelector.Compile();
				// Uses the same four-way choice as the overload above: ordered query, unordered
				// query, ordered sequence, then anything else.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					IQueryable<TElement> query = (IQueryable<TElement>)Enum;
					Enum = isAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
				}
				else
				{
					Enum = isAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
				}
			}

			/// <summary>
			/// Assembles Items the same way as CompositeColumn's BuildColumns. Here CompositeColumn
			/// is included and ReadOnlyFlagOrder is left out, so the list never contains its own
			/// type.
			/// </summary>
			protected override void BuildColumns()
			{
				QueryStage[] columns = new QueryStage[]
				{
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
					new FileListControl4.CompositeColumn<ItemType>(false, false, true, false),
					new FileListControl4.SortByAccess<ItemType>(false, false, false, false),
					new FileListControl4.CreatedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
					new FileListControl4.FilterByNameStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByTypeStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByStatusStage<ItemType>(true, false, false, false),
					new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
					new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false)
				};
				List<QueryStage> stages = new List<QueryStage>(columns);
				// The reference columns join under the same initialization condition as in every
				// sibling list.
				if (FileSystemSyncView.IsInitialized)
				{
					stages.AddRange(new QueryStage[]
					{
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
						new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (QueryStage stage in stages)
						stage.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (QueryStage column in ColumnSource.Columns)
						{
							// As in the other lists, only the first TerminalStage is taken.
							if (column is TerminalStage)
							{
								stages.Add(column);
								break;
							}
						}
					}
				}
				Items = stages.ToArray();
			}
		}

		/// <summary>
		/// Sort column keyed by a string member; apart from the key type and member name, it works
		/// like ReadOnlyFlagOrder.
		/// </summary>
		public class SortByAccess<ItemType> : QueryStage
		{
			public SortByAccess()
			{
			}

			public SortByAccess(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public SortByAccess(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// The new instance carries default flags, not this instance's flags.
			/// </summary>
			public override QueryStage CreateCopy()
			{
				return new FileListControl4.SortByAccess<ItemType>();
			}

			public override string Name
			{
				get { return "StoreEntry"; }
			}

			public override string Property
			{
				// Must match the literal used in both Append overloads below.
				get { return "__1297394259"; }
			}

			public override QueryStage Next
			{
				// Assignments are ignored and reads give null; use NextInChain to chain columns.
				get { return null; }
				set { }
			}

			/// <summary>
			/// Recurses through NextInChain only while succeeded stays true.
			/// </summary>
			public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				QueryStage stage;
				this.Append<TElement>(ref Enum, out stage, out succeeded);
				if (stage.NextInChain != null && succeeded)
					stage.NextInChain.ApplySortChain<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out QueryStage stage, out bool succeeded)
			{
				this.Append<TElement>(ref Enum, default(bool?), out stage, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out QueryStage stage, out bool succeeded)
			{
				succeeded = true;
				stage = this;
				// With DefaultAscending false and no explicit direction, an unordered query gets
				// OrderByDescending on this key.
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				MemberExpression member;
				if (SortContext.CachedMemberSource == null)
					member = Expression.PropertyOrField(parameter, "__1297394259");
				else
					member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1297394259");
				// The cast succeeds only when TElement is ItemType and the member is a string.
				// In-memory ordering uses the default string comparer, which puts null first when
				// ascending: keys "b", null, "a" come out as null, "a", "b". For IQueryable
				// sources, the provider's own ordering rules apply instead.
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(member, new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				// The expression-type test tells an ordered query apart from one that only
				// implements the ordered interface.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					IQueryable<TElement> query = (IQueryable<TElement>)Enum;
					Enum = isAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
				}
				else
				{
					Enum = isAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
				}
			}

			public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out QueryStage stage, out bool succeeded)
			{
				succeeded = true;
				stage = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Any later call to the cached overload on a column reading SortContext now builds
				// its key on this parameter.
				SortContext.CachedParameter = parameter;
				// The string key is read from memberSource; the lambda input is parameter.
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1297394259"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					IQueryable<TElement> query = (IQueryable<TElement>)Enum;
					Enum = isAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
				}
				else
				{
					Enum = isAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
				}
			}

			/// <summary>
			/// Like the other lists, this one leaves out its own type, SortByAccess, and keeps the
			/// other twelve sibling types plus the filter stages.
			/// </summary>
			protected override void BuildColumns()
			{
				QueryStage[] columns = new QueryStage[]
				{
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
					new FileListControl4.CompositeColumn<ItemType>(false, false, true, false),
					new FileListControl4.ReadOnlyFlagOrder<ItemType>(false, false, true, false),
					new FileListControl4.CreatedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
					new FileListControl4.FilterByNameStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByTypeStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByStatusStage<ItemType>(true, false, false, false),
					new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
					new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false)
				};
				List<QueryStage> stages = new List<QueryStage>(columns);
				if (FileSystemSyncView.IsInitialized)
				{
					stages.AddRange(new QueryStage[]
					{
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
						new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (QueryStage stage in stages)
						stage.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (QueryStage column in ColumnSource.Columns)
						{
							if (column is TerminalStage)
							{
								stages.Add(column);
								break;
							}
						}
					}
				}
				Items = stages.ToArray();
			}
		}

		/// <summary>
		/// Another string-keyed sort column that follows the same Append and chaining pattern with
		/// its own member name.
		/// </summary>
		public class CreatedDateOrder<ItemType> : QueryStage
		{
			public CreatedDateOrder()
			{
			}

			public CreatedDateOrder(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public CreatedDateOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override QueryStage CreateCopy()
			{
				// Flags set through the constructors are not carried into the copy.
				return new FileListControl4.CreatedDateOrder<ItemType>();
			}

			public override string Name
			{
				get { return "StoreEntryDisplay"; }
			}

			public override string Property
			{
				// Shared with both Append overloads; change all three together.
				get { return "__1718638501"; }
			}

			public override QueryStage Next
			{
				get { return null; }
				set { }
			}

			public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				QueryStage stage;
				this.Append<TElement>(ref Enum, out stage, out succeeded);
				// A failed step stops the chain, leaving Enum as the last successful stage left
				// it.
				if (stage.NextInChain != null && succeeded)
					stage.NextInChain.ApplySortChain<TElement>(ref Enum, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out QueryStage stage, out bool succeeded)
			{
				this.Append<TElement>(ref Enum, default(bool?), out stage, out succeeded);
			}

			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out QueryStage stage, out bool succeeded)
			{
				succeeded = true;
				stage = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				ParameterExpression parameter;
				if (SortContext.CachedParameter == null)
					parameter = Expression.Parameter(typeof(ItemType), "d");
				else
					parameter = SortContext.CachedParameter;
				MemberExpression member;
				if (SortContext.CachedMemberSource == null)
					member = Expression.PropertyOrField(parameter, "__1718638501");
				else
					member = Expression.PropertyOrField(SortContext.CachedMemberSource, "__1718638501");
				// Descending in-memory order with the default comparer puts null last: keys "b",
				// null, "a" become "b", "a", null.
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(member, new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					IQueryable<TElement> query = (IQueryable<TElement>)Enum;
					Enum = isAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
				}
				else
				{
					Enum = isAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
				}
			}

			public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out QueryStage stage, out bool succeeded)
			{
				succeeded = true;
				stage = this;
				bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Records the parameter for reuse by later cached-overload calls.
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1718638501"), new ParameterExpression[] { parameter }) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
				{
					IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
				}
				else if (Enum is IQueryable<TElement>)
				{
					IQueryable<TElement> query = (IQueryable<TElement>)Enum;
					Enum = isAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
				}
				else if (Enum is IOrderedEnumerable<TElement>)
				{
					IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)Enum;
					Enum = isAscending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
				}
				else
				{
					Enum = isAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
				}
			}

			/// <summary>
			/// Leaves out CreatedDateOrder itself. The first TerminalStage in ColumnSource, if any,
			/// is still added only when DisableDefaultSort is false.
			/// </summary>
			protected override void BuildColumns()
			{
				QueryStage[] columns = new QueryStage[]
				{
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
					new FileListControl4.CompositeColumn<ItemType>(false, false, true, false),
					new FileListControl4.ReadOnlyFlagOrder<ItemType>(false, false, true, false),
					new FileListControl4.SortByAccess<ItemType>(false, false, false, false),
					new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
					new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
					new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
					new FileListControl4.FilterByNameStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByTypeStage<ItemType>(true, true, true, false),
					new FileListControl4.FilterByStatusStage<ItemType>(true, false, false, false),
					new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
					new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false)
				};
				List<QueryStage> stages = new List<QueryStage>(columns);
				if (FileSystemSyncView.IsInitialized)
				{
					stages.AddRange(new QueryStage[]
					{
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
						new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort)
				{
					foreach (QueryStage stage in stages)
						stage.DisableDefaultSort = false;
					if (ColumnSource != null)
					{
						foreach (QueryStage column in ColumnSource.Columns)
						{
							if (column is TerminalStage)
							{
								stages.Add(column);
								break;
							}
						}
					}
				}
				Items = stages.ToArray();
			}
		}

		public partial class ModifiedDateOrder<ItemType> : QueryStage
		{
			/// <summary>
			/// Parameterless constructor leaves the flags at their defaults; CreateCopy builds from
			/// it.
			/// </summary>
			public ModifiedDateOrder()
			{
			}

			public ModifiedDateOrder(bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public ModifiedDateOrder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a fresh column with default flags, not a copy of this instance's flag
			/// values.
			/// </summary>
			public override QueryStage CreateCopy()
			{
				return new FileListControl4.ModifiedDateOrder<ItemType>();
			}

			public override string Name
			{
				get { return "StoreEntryKind"; }
			}

			/// <summary>
			/// The member name used to read this column's key; any code that builds the key from a
			/// literal must spell it the same way.
			/// </summary>
			public override string Property
			{
				get { return "_1245751044"; }
			}

			/// <summary>
			/// Next is fixed at null and ignores assignments, as in the sibling columns.
			/// </summary>
			public override QueryStage Next
			{
				get { return null; }
				set { }
			}

			/// <summary>
			/// Appends this key, then continues through NextInChain while succeeded is true, so
			/// each chained stage after the first adds a ThenBy.
			/// </summary>
			public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
			{
				QueryStage stage;
				this.Append<TElement>(ref Enum, out stage, out succeeded);
				if (stage.NextInChain != null && succeeded)
					stage.NextInChain.ApplySortChain<TElement>(ref Enum, out succeeded);
			}

			/// <summary>
			/// Forwards with a null direction, leaving the choice to DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out QueryStage stage, out bool succeeded)
			{
				this.Append<TElement>(ref Enum, default(bool?), out stage, out succeeded);
			}
		}

	}

}

#pragma warning restore 1591
