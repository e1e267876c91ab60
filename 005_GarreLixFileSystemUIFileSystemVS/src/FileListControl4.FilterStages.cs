/*
 * Defines sort stages nested in FileListControl4 that each add one ordering key to a LINQ
 * sequence, along with the column lists that some of these stages build. Each stage uses
 * expression trees to build a lambda over one fixed member. It then chooses ThenBy or OrderBy, in
 * the queryable or the in-memory form, according to what the incoming sequence already is. The
 * overloads that take a parameter expression store it in SortContext.CachedParameter, and the
 * plain overloads reuse it, so the order of calls decides which parameter later key selectors bind
 * to. ApplyToNext walks the chain through NextInChain, adding one key per stage while proceed
 * stays true. BuildColumns fills Items from a fixed list of sibling stages, two optional stages
 * and at most one terminal stage taken from ColumnSource.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	public partial class FileListControl4 : System.Windows.DependencyObject, IPagedDocument {
		public partial class FilterByNameStage<ItemType> : QueryStage {
			/// <summary>
			/// Adds this stage's key using a parameter and member source supplied by the caller, so
			/// the member is read off memberSource, which can be a deeper expression, rather than
			/// off the parameter itself.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				// A null ascending falls back to DefaultAscending: the short Append overloads pass
				// null and so get the default direction, while passing false forces descending.
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				// Stored before the key is built so that the plain Append overloads, which read
				// SortContext.CachedParameter, build later key selectors on this same
				// ParameterExpression instance; expression trees match parameters by reference, so
				// a new parameter with the same type and name would not bind.
				SortContext.CachedParameter = parameterExpr;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1005881434"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>>;
				var keySelectorFunc = keySelector.Compile();
				// Many queryables implement IOrderedQueryable whether or not they were sorted,
				// EnumerableQuery among them, so the interface test alone proves nothing; the
				// expression's type is IOrderedQueryable<TElement> right after an OrderBy or
				// ThenBy call, and only then does ThenBy make this key secondary to the earlier
				// one.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					// Reached for a queryable that is not known to be sorted, so OrderBy starts a
					// new ordering with this key first; the expression form lets the query
					// provider translate the key instead of running the compiled delegate locally.
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					// The in-memory sequence is already sorted by an earlier stage, so ThenBy
					// keeps that order and only breaks its ties; with the default bool? comparer,
					// ascending puts null before false before true.
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					// Any other enumerable, such as a list or an unsorted Where result, is sorted
					// from scratch in memory; this is also the path for the first stage of a chain
					// over such a source.
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}

			/// <summary>
			/// Fills Items with the stages this stage offers as columns; the list leaves out the
			/// class that builds it, so FilterByTypeStage and FilterByStatusStage appear here but
			/// FilterByNameStage does not.
			/// </summary>
			protected override void BuildColumns() {
				List<QueryStage> stages;
				QueryStage stage;
				// Thirteen stages in fixed order; for the stage classes whose constructors appear
				// in this file, the four flags set IsFileAttribute, IsSet, IsRequired and
				// IsNegated in that order.
				stages = new List<QueryStage>(new QueryStage[] {
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
						new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
						new FileListControl4.CompositeColumn<ItemType>(false, false, true, false),
						new FileListControl4.ReadOnlyFlagOrder<ItemType>(false, false, true, false),
						new FileListControl4.SortByAccess<ItemType>(false, false, false, false),
						new FileListControl4.CreatedDateOrder<ItemType>(false, false, false, false),
						new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
						new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
						new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
						new FileListControl4.FilterByTypeStage<ItemType>(true, true, true, false),
						new FileListControl4.FilterByStatusStage<ItemType>(true, false, false, false),
						new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
						new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false),

				});
				// Two more stages are added only when FileSystemSyncView.IsInitialized is true,
				// which gives 15 entries instead of 13 before the terminal step below.
				if (FileSystemSyncView.IsInitialized) {
					stages.AddRange(new QueryStage[] {
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
							new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false),

					});
				}
				// When this stage has DisableDefaultSort set, the list is kept as built: the child
				// flags are not touched and no terminal stage is added.
				if (!DisableDefaultSort) {
					foreach (var item in stages) {
						stage = item;
						stage.DisableDefaultSort = false;
					}

					// Only the first TerminalStage found in ColumnSource.Columns is added, and the
					// loop stops there; with no ColumnSource or no terminal stage nothing is
					// added. Worked count: 13 base stages, plus 2 when the sync view is
					// initialized, plus 1 terminal stage gives 16 items.
					if (ColumnSource != null) {
						foreach (var item in ColumnSource.Columns) {
							stage = item;
							if (stage is TerminalStage) {
								stages.Add(stage);
								break;
							}
						}
					}
				}
				// Items gets a new array on each call, replacing whatever an earlier call stored.
				Items = stages.ToArray();
			}
		}

		/// <summary>
		/// Stage that orders by one bool? member; Property and both key-selector builders hard-code
		/// the same member name, so all three must change together, while Name returns a different
		/// fixed string.
		/// </summary>
		public class FilterByTypeStage<ItemType> : QueryStage {
			/// <summary>
			/// Used by CreateFresh; it sets none of the flags.
			/// </summary>
			public FilterByTypeStage() {
			}

			/// <summary>
			/// The three-flag form leaves IsRequired as it is.
			/// </summary>
			public FilterByTypeStage(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public FilterByTypeStage(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// Returns a new instance built by the parameterless constructor, so none of this
			/// instance's flags or chain links carry over.
			/// </summary>
			public override QueryStage CreateFresh() {
				return new FileListControl4.FilterByTypeStage<ItemType>();
			}

			public override string Name {
				get {
					return "IsStoreAvailable";
				}
			}

			/// <summary>
			/// Must match the member name read by both Append overloads that build key selectors.
			/// </summary>
			public override string Property {
				get {
					return "__737663749";
				}
			}

			/// <summary>
			/// Next always reads as null and ignores writes; chaining goes through NextInChain, as
			/// ApplyToNext shows.
			/// </summary>
			public override QueryStage Next {
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Adds this stage's key in the default direction, then passes the updated sequence to
			/// NextInChain. If every stage behaves like this one, a chain A, B, C over an unsorted
			/// source yields OrderBy(A).ThenBy(B).ThenBy(C). Recursion stops at a null NextInChain
			/// or when proceed comes back false; the Append shown here always reports true.
			/// </summary>
			public override void ApplyToNext<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				QueryStage stage;
				Append<TElement>(ref Enum, out stage, out proceed);
				if (!(stage.NextInChain == null || proceed == false))
					stage.NextInChain.ApplyToNext<TElement>(ref Enum, out proceed);
			}

			/// <summary>
			/// Passing null for ascending makes the direction fall back to DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out QueryStage stage, out bool proceed) {
				Append<TElement>(ref Enum, null, out stage, out proceed);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				// Reuses the parameter cached by an earlier call to a parameterExpr overload, so
				// this key shares it; otherwise it creates a new parameter of type ItemType, which
				// means TElement must be ItemType for the cast below to succeed.
				var parameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// Without a cached member source, the member is read straight off the parameter;
				// with one, it is read off that cached expression while the lambda still takes the
				// parameter chosen above. Either way the lambda must come out as Func<TElement,
				// bool?>, or the as cast gives null and Compile throws.
				var keySelector = SortContext.CachedMemberSource == null ? System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "__737663749"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>> : System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__737663749"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>>;
				var keySelectorFunc = keySelector.Compile();
				// Example: a query whose last operator is Where has expression type
				// IQueryable<TElement>, so it takes the OrderBy branch even if an OrderBy appears
				// earlier in the query, and this key becomes the primary one.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}

			/// <summary>
			/// Same steps as FilterByNameStage's parameterExpr overload but keyed on this stage's
			/// member; it also overwrites SortContext.CachedParameter, which the plain overload
			/// above then uses on later calls.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameterExpr;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "__737663749"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<bool>>>;
				var keySelectorFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}

			/// <summary>
			/// Mirrors FilterByNameStage.BuildColumns with this class swapped out:
			/// FilterByNameStage takes the slot this class would hold, so the list keeps 13 base
			/// entries.
			/// </summary>
			protected override void BuildColumns() {
				List<QueryStage> stages;
				QueryStage stage;
				stages = new List<QueryStage>(new QueryStage[] {
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
						new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
						new FileListControl4.CompositeColumn<ItemType>(false, false, true, false),
						new FileListControl4.ReadOnlyFlagOrder<ItemType>(false, false, true, false),
						new FileListControl4.SortByAccess<ItemType>(false, false, false, false),
						new FileListControl4.CreatedDateOrder<ItemType>(false, false, false, false),
						new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
						new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
						new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
						new FileListControl4.FilterByNameStage<ItemType>(true, true, true, false),
						new FileListControl4.FilterByStatusStage<ItemType>(true, false, false, false),
						new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
						new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false),

				});
				if (FileSystemSyncView.IsInitialized) {
					stages.AddRange(new QueryStage[] {
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
							new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false),

					});
				}
				if (!DisableDefaultSort) {
					foreach (var item in stages) {
						stage = item;
						stage.DisableDefaultSort = false;
					}

					if (ColumnSource != null) {
						foreach (var item in ColumnSource.Columns) {
							stage = item;
							if (stage is TerminalStage) {
								stages.Add(stage);
								break;
							}
						}
					}
				}
				Items = stages.ToArray();
			}
		}

		/// <summary>
		/// Orders by a string member; it is otherwise built like FilterByTypeStage, with Name,
		/// Property and both key-selector builders fixed to this class's member.
		/// </summary>
		public class FilterByStatusStage<ItemType> : QueryStage {
			public FilterByStatusStage() {
			}

			public FilterByStatusStage(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public FilterByStatusStage(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			public override QueryStage CreateFresh() {
				return new FileListControl4.FilterByStatusStage<ItemType>();
			}

			public override string Name {
				get {
					return "StorePath";
				}
			}

			/// <summary>
			/// Must stay equal to the member name used in both key selectors below.
			/// </summary>
			public override string Property {
				get {
					return "_1202491489";
				}
			}

			public override QueryStage Next {
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Same chaining as FilterByTypeStage.ApplyToNext: this key is added first, so it ranks
			/// ahead of every key that NextInChain adds.
			/// </summary>
			public override void ApplyToNext<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				QueryStage stage;
				Append<TElement>(ref Enum, out stage, out proceed);
				if (!(stage.NextInChain == null || proceed == false))
					stage.NextInChain.ApplyToNext<TElement>(ref Enum, out proceed);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out QueryStage stage, out bool proceed) {
				Append<TElement>(ref Enum, null, out stage, out proceed);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// String-typed key, so the member must be string and the parameter must be of type
				// TElement for the as cast to give a usable lambda.
				var keySelector = SortContext.CachedMemberSource == null ? System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_1202491489"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>> : System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1202491489"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelectorFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					// In memory the default string comparer is used, which is culture-sensitive
					// and puts null before any non-null string when ascending.
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}

			/// <summary>
			/// Records parameterExpr as the shared parameter and reads this stage's string member
			/// from memberSource rather than from the parameter.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameterExpr;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_1202491489"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelectorFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}

			/// <summary>
			/// Column list for this stage: FilterByNameStage and FilterByTypeStage both appear and
			/// this class is left out, giving 13 base entries, 15 with the sync view, and at most
			/// one terminal stage after that.
			/// </summary>
			protected override void BuildColumns() {
				List<QueryStage> stages;
				QueryStage stage;
				stages = new List<QueryStage>(new QueryStage[] {
					new FileListControl4.PlainSortColumn<ItemType>(false, false, false, false),
						new FileListControl4.AllocationFailedOrder<ItemType>(false, false, true, false),
						new FileListControl4.CompositeColumn<ItemType>(false, false, true, false),
						new FileListControl4.ReadOnlyFlagOrder<ItemType>(false, false, true, false),
						new FileListControl4.SortByAccess<ItemType>(false, false, false, false),
						new FileListControl4.CreatedDateOrder<ItemType>(false, false, false, false),
						new FileListControl4.ModifiedDateOrder<ItemType>(false, false, false, false),
						new FileListControl4.FlaggedSortColumn<ItemType>(false, false, false, false),
						new FileListControl4.PlainSortColumnB<ItemType>(false, false, false, false),
						new FileListControl4.FilterByNameStage<ItemType>(true, true, true, false),
						new FileListControl4.FilterByTypeStage<ItemType>(true, true, true, false),
						new FileListControl4.CompositeSortColumn<ItemType>(true, false, false, false),
						new FileListControl4.FilterBySizeStage<ItemType>(true, false, false, false),

				});
				if (FileSystemSyncView.IsInitialized) {
					stages.AddRange(new QueryStage[] {
						new FileListControl4.AccountSystemRefColumn<ItemType>(false, false, false),
							new FileListControl4.ApplContextRefColumn<ItemType>(false, false, false),

					});
				}
				if (!DisableDefaultSort) {
					foreach (var item in stages) {
						stage = item;
						stage.DisableDefaultSort = false;
					}

					if (ColumnSource != null) {
						foreach (var item in ColumnSource.Columns) {
							stage = item;
							if (stage is TerminalStage) {
								stages.Add(stage);
								break;
							}
						}
					}
				}
				Items = stages.ToArray();
			}
		}

		public partial class CompositeSortColumn<ItemType> : QueryStage {
			/// <summary>
			/// Parameterless constructor called by CreateFresh; it sets no flags.
			/// </summary>
			public CompositeSortColumn() {
			}

			/// <summary>
			/// The three-flag form leaves IsRequired as it is.
			/// </summary>
			public CompositeSortColumn(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}

			public CompositeSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}

			/// <summary>
			/// The new copy carries none of this instance's flags or chain links.
			/// </summary>
			public override QueryStage CreateFresh() {
				return new FileListControl4.CompositeSortColumn<ItemType>();
			}

			public override string Name {
				get {
					return "StoreRoot";
				}
			}

			/// <summary>
			/// Must match the member name hard-coded in both key selectors below.
			/// </summary>
			public override string Property {
				get {
					return "_2055482249";
				}
			}

			/// <summary>
			/// Always null, and writes are dropped, so code that walks the chain must use
			/// NextInChain.
			/// </summary>
			public override QueryStage Next {
				get {
					return null;
				}
				set {
				}
			}

			/// <summary>
			/// Adds this key, then passes the sequence on through NextInChain while proceed stays
			/// true.
			/// </summary>
			public override void ApplyToNext<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				QueryStage stage;
				Append<TElement>(ref Enum, out stage, out proceed);
				if (!(stage.NextInChain == null || proceed == false))
					stage.NextInChain.ApplyToNext<TElement>(ref Enum, out proceed);
			}

			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out QueryStage stage, out bool proceed) {
				Append<TElement>(ref Enum, null, out stage, out proceed);
			}

			/// <summary>
			/// Entry point that uses the shared parameter and member source from SortContext when
			/// they are set, with the same four-way branch as the other stages, keyed on a string
			/// member.
			/// </summary>
			public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				var parameter = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// With SortContext.CachedMemberSource set, the member is read from it instead of
				// from the parameter; either way the lambda must come out as Func<TElement,
				// string>, or the cast leaves null.
				var keySelector = SortContext.CachedMemberSource == null ? System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter, "_2055482249"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>> : System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_2055482249"), parameter) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelectorFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					// Ties left by the earlier in-memory sort are broken by this string key;
					// ascending with the default comparer puts null values first.
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}

			/// <summary>
			/// Parameterized form: caches parameterExpr for later plain Append calls, then orders
			/// by this stage's member read through memberSource.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression memberSource, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out QueryStage stage, out bool proceed) {
				proceed = true;
				stage = this;
				var isAscending = ascending != null ? ascending.Value : DefaultAscending;
				SortContext.CachedParameter = parameterExpr;
				var keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource, "_2055482249"), parameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, string>>;
				var keySelectorFunc = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (isAscending)
						Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				}
				else
				if (Enum is IQueryable<TElement>) {
					if (isAscending)
						Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
					else
						Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				}
				else
				if (Enum is IOrderedEnumerable<TElement>) {
					if (isAscending)
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(keySelectorFunc);
					else
						Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(keySelectorFunc);
				}
				else {
					if (isAscending)
						Enum = Enum.OrderBy(keySelectorFunc);
					else
						Enum = Enum.OrderByDescending(keySelectorFunc);
				}
			}
		}
	}
}
