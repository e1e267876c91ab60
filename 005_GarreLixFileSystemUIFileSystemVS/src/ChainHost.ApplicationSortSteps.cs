/*
 * Builds LINQ sort steps for ChainHost, each ordering a sequence by one member of the item type:
 * Label, Size, Path2 or IsSelected. Each step turns the member name into a lambda expression tree
 * and picks OrderBy or ThenBy, or their descending forms, depending on whether the input is a
 * query or an in-memory sequence and whether it is already ordered. That way chained steps add
 * secondary keys instead of replacing earlier ones. ApplySort applies a step, then hands the
 * sequence to its NextStep while proceed stays true. Steps share SortContext: the overload given
 * an explicit parameter stores it there, and later calls reuse it and any cached member source.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Linq;
	using System.Data;
	using System.Data.Linq;
	using System.Linq.Expressions;
	using Expression = System.Linq.Expressions.Expression;
	using System.Xml.XPath;
	public partial class ChainHost : DependencyObject, IPagedDocument {
		public partial class FileIdSortRule<ItemType> : AppendResult {
			/// <summary>
			/// Sorts Enum by the Label member and replaces the reference in place. It reports
			/// proceed as true and returns itself as the result, so the caller chains on to this
			/// step's NextStep.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				// A null ascending falls back to DefaultAscending; for example, ascending null
				// with DefaultAscending false gives a descending sort.
				bool ascendingOrder = ascending ?? DefaultAscending;
				Expression<Func<TElement, string>> keySelector;
				// Reusing the cached parameter keeps the lambdas built along the chain on one
				// ParameterExpression; otherwise a new one named d is made for ItemType.
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Func<TElement, string> compiledKey;
				// With no cached member source the key is d.Label read from the item itself;
				// otherwise Label is read from the cached source expression, while the lambda
				// still takes the same parameter.
				if (SortContext.CachedMemberSource == null) {
					// The as cast yields a typed lambda only when TElement is ItemType and Label
					// is a string; any other pairing gives null, and Compile below then throws.
					keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "Label"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>>;
				} else {
					keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Label"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>>;
				}
				// The compiled delegate serves the in-memory branches. The query branches pass the
				// expression tree itself so a query provider can translate it.
				compiledKey = keySelector.Compile();
				// Some query sources implement IOrderedQueryable without having been sorted, so
				// the test also requires the expression's static type to be IOrderedQueryable,
				// which holds once an OrderBy or ThenBy call sits at the root of the tree.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					// ThenBy keeps the earlier ordering as primary and uses Label only to break
					// ties among items whose earlier keys are equal.
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					// An unsorted query starts a new ordering with Label as the primary key.
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					// A sequence from an earlier in-memory OrderBy is refined with ThenBy; for
					// example, items ordered by Size as 10, 10, 20 then have their two Size-10
					// entries ordered by Label.
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					// Any other sequence, such as a list, gets a fresh ordering;
					// Enumerable.OrderBy is stable, so items with equal labels keep their input
					// order.
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// Orders the same way as the other overload, but reads Label from the given target
			/// expression and binds the lambda to the given parameter.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression target, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				// Storing the parameter lets later calls to the other overload, in this or any
				// other step, build their lambdas on this same parameter. This overload therefore
				// has to run first for that sharing to take effect.
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(target, "Label"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				// Makes the same OrderBy or ThenBy choice as above, now with the key built from
				// target.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// Items ends up holding four sibling steps in fixed order, two extras when
			/// FileSystemSyncView is initialized, and at most one GroupMarker column, so four to
			/// seven entries. This step itself is not among them.
			/// </summary>
			protected override void InitializeSteps() {
				// For the step classes shown here, the four booleans are file attribute, set,
				// required and negated, in that order.
				List<AppendResult> steps = new List<AppendResult>{
					new ApplicationIdSortRule<ItemType>(false, false, false, false),
					new AssocWeightSortStep<ItemType>(true, true, false, false),
					new CmdLineParametersSortStep<ItemType>(true, false, false, false),
					new ChainNodeBuilder<ItemType>(true, true, true, false)
				};
				// The two extra steps are added only after FileSystemSyncView reports that it is
				// initialized.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new AppendResult[]{
						new ApplicationRefNode<ItemType>(false, false, false),
						new ColumnRuleFieldListAlt<ItemType>(false, false, false)
					});
				}
				// When this step has DisableDefaultSort set, the new steps keep their flags as
				// constructed and no group marker is added.
				if (!DisableDefaultSort) {
					foreach (AppendResult step in steps) {
						// Sets the flag to false on every listed step, including the extras added
						// above.
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							// Only the first GroupMarker in column order is added, because the
							// break ends the scan; if there is none, nothing is appended.
							if (column is GroupMarker) {
								steps.Add(column);
								break;
							}
						}
					}
				}
				// Items receives a new array built from the list, in the order the steps were
				// added.
				Items = steps.ToArray();
			}
		}
		/// <summary>
		/// Sort step keyed on the nullable double member Size, named AssocWeight. It follows the
		/// same pattern as FileIdSortRule.
		/// </summary>
		public class AssocWeightSortStep<ItemType> : AppendResult {
			/// <summary>
			/// Leaves every flag at its default; Clone uses this constructor.
			/// </summary>
			public AssocWeightSortStep() {
			}
			/// <summary>
			/// The three-argument form sets every flag except IsRequired.
			/// </summary>
			public AssocWeightSortStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public AssocWeightSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a new step made with the parameterless constructor, so the copy has
			/// IsFileAttribute, IsSet, IsRequired and IsNegated at their defaults instead of taking
			/// them from this instance.
			/// </summary>
			public override AppendResult Clone() {
				return new AssocWeightSortStep<ItemType>();
			}
			/// <summary>
			/// Name and Property are fixed strings; Property matches the member name the key
			/// selectors read.
			/// </summary>
			public override string Name {
				get {
					return "AssocWeight";
				}
			}
			public override string Property {
				get {
					return "Size";
				}
			}
			/// <summary>
			/// Next always reads null and its setter discards any value; ApplySort chains through
			/// NextStep instead.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}
			/// <summary>
			/// Applies this step's sort in the default direction, then recurses into NextStep when
			/// there is one and proceed is true, so a chain of steps runs in order on the same
			/// Enum.
			/// </summary>
			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool proceed) {
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				// This step's Append returns this with proceed true, so the recursion ends only
				// where NextStep is null or a later step's Append reports proceed false.
				if (!(result.NextStep == null || !proceed)) result.NextStep.ApplySort<TElement>(ref Enum, out proceed);
			}
			/// <summary>
			/// Passes a null direction so the result follows DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool proceed) {
				bool? ascending = null;
				this.Append<TElement>(ref Enum, ascending, out result, out proceed);
			}
			/// <summary>
			/// Sorts Enum by Size, taking the same query or in-memory, OrderBy or ThenBy branch as
			/// FileIdSortRule.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				// With a double? key, an ascending in-memory sort puts items whose Size is null
				// before all numbers, for example null, 1.5, 4.
				Expression<Func<TElement, double?>> keySelector;
				// Shares the cached parameter so this lambda matches the ones built by other
				// steps.
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Func<TElement, double?> compiledKey;
				if (SortContext.CachedMemberSource == null) {
					keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "Size"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, double?>>;
				} else {
					keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Size"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, double?>>;
				}
				compiledKey = keySelector.Compile();
				// The expression type check tells a sorted query apart from one that merely
				// implements IOrderedQueryable.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					// A descending sort puts larger sizes first, for example 4, 1.5, then null.
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// Builds the Size key from target and stores parameter in SortContext for later steps.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression target, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				SortContext.CachedParameter = parameter;
				// The cast succeeds only when TElement is ItemType and the member yields double?;
				// otherwise keySelector is null.
				Expression<Func<TElement, double?>> keySelector = Expression.Lambda(Expression.PropertyOrField(target, "Size"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, double?>>;
				Func<TElement, double?> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// Has the same layout as FileIdSortRule.InitializeSteps, with FileIdSortRule in second
			/// place and this step left out.
			/// </summary>
			protected override void InitializeSteps() {
				List<AppendResult> steps = new List<AppendResult>{
					new ApplicationIdSortRule<ItemType>(false, false, false, false),
					new FileIdSortRule<ItemType>(false, false, false, false),
					new CmdLineParametersSortStep<ItemType>(true, false, false, false),
					new ChainNodeBuilder<ItemType>(true, true, true, false)
				};
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new AppendResult[]{
						new ApplicationRefNode<ItemType>(false, false, false),
						new ColumnRuleFieldListAlt<ItemType>(false, false, false)
					});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult step in steps) {
						step.DisableDefaultSort = false;
					}
					// Without a column source there is no group marker to append.
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								steps.Add(column);
								break;
							}
						}
					}
				}
				Items = steps.ToArray();
			}
		}
		/// <summary>
		/// Sort step keyed on the string member Path2, named CmdLineParameters.
		/// </summary>
		public class CmdLineParametersSortStep<ItemType> : AppendResult {
			public CmdLineParametersSortStep() {
			}
			public CmdLineParametersSortStep(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Sets all four flags in constructor order.
			/// </summary>
			public CmdLineParametersSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// The copy starts out with default flags.
			/// </summary>
			public override AppendResult Clone() {
				return new CmdLineParametersSortStep<ItemType>();
			}
			public override string Name {
				get {
					return "CmdLineParameters";
				}
			}
			public override string Property {
				get {
					return "Path2";
				}
			}
			/// <summary>
			/// Next is fixed at null, and the setter has no effect.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}
			/// <summary>
			/// Runs this step, then continues with NextStep when one exists and proceed is true.
			/// </summary>
			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool proceed) {
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				if (!(result.NextStep == null || !proceed)) result.NextStep.ApplySort<TElement>(ref Enum, out proceed);
			}
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool proceed) {
				bool? ascending = null;
				this.Append<TElement>(ref Enum, ascending, out result, out proceed);
			}
			/// <summary>
			/// Sorts by Path2. In memory, strings are compared by the default comparer, which is
			/// culture-sensitive; for queries, the provider's rules apply.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				Expression<Func<TElement, string>> keySelector;
				// Reuses the parameter from SortContext when an earlier call stored one.
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Func<TElement, string> compiledKey;
				// Chooses between reading Path2 from the item and reading it from the cached
				// member source.
				if (SortContext.CachedMemberSource == null) {
					keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "Path2"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>>;
				} else {
					keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "Path2"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>>;
				}
				compiledKey = keySelector.Compile();
				// An ordered query gets ThenBy, so Path2 becomes a secondary key.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					// Unsorted in-memory input is ordered by Path2 alone.
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// Reads Path2 from target and caches parameter for later calls without a target.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression target, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				SortContext.CachedParameter = parameter;
				Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(target, "Path2"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, string>>;
				Func<TElement, string> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// The listed siblings include FileIdSortRule and AssocWeightSortStep; this step is
			/// left out.
			/// </summary>
			protected override void InitializeSteps() {
				List<AppendResult> steps = new List<AppendResult>{
					new ApplicationIdSortRule<ItemType>(false, false, false, false),
					new FileIdSortRule<ItemType>(false, false, false, false),
					new AssocWeightSortStep<ItemType>(true, true, false, false),
					new ChainNodeBuilder<ItemType>(true, true, true, false)
				};
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new AppendResult[]{
						new ApplicationRefNode<ItemType>(false, false, false),
						new ColumnRuleFieldListAlt<ItemType>(false, false, false)
					});
				}
				// The flag reset and the group marker apply only when default sorting is allowed
				// on this step.
				if (!DisableDefaultSort) {
					foreach (AppendResult step in steps) {
						step.DisableDefaultSort = false;
					}
					if (ColumnSource != null) {
						foreach (AppendResult column in ColumnSource.Columns) {
							if (column is GroupMarker) {
								steps.Add(column);
								break;
							}
						}
					}
				}
				// Items gets the steps in the order they were added.
				Items = steps.ToArray();
			}
		}
		public partial class ChainNodeBuilder<ItemType> : AppendResult {
			/// <summary>
			/// Parameterless constructor, used by Clone.
			/// </summary>
			public ChainNodeBuilder() {
			}
			/// <summary>
			/// Leaves IsRequired at its default.
			/// </summary>
			public ChainNodeBuilder(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			public ChainNodeBuilder(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// The copy has default flags.
			/// </summary>
			public override AppendResult Clone() {
				return new ChainNodeBuilder<ItemType>();
			}
			/// <summary>
			/// Name and Property differ here: the name is RunAsAdmin, while the sort reads
			/// IsSelected.
			/// </summary>
			public override string Name {
				get {
					return "RunAsAdmin";
				}
			}
			public override string Property {
				get {
					return "IsSelected";
				}
			}
			/// <summary>
			/// Always null; chaining uses NextStep.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}
			/// <summary>
			/// Chains like the other steps: it sorts, then passes on to NextStep.
			/// </summary>
			public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool proceed) {
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				if (!(result.NextStep == null || !proceed)) result.NextStep.ApplySort<TElement>(ref Enum, out proceed);
			}
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool proceed) {
				bool? ascending = null;
				this.Append<TElement>(ref Enum, ascending, out result, out proceed);
			}
			/// <summary>
			/// Sorts by IsSelected, using a bool? key.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				// An ascending in-memory sort gives null, then false, then true; descending
				// reverses that order.
				Expression<Func<TElement, bool?>> keySelector;
				// Uses the parameter cached by an earlier call with an explicit target, if there
				// was one.
				ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
				Func<TElement, bool?> compiledKey;
				if (SortContext.CachedMemberSource == null) {
					keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "IsSelected"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, bool?>>;
				} else {
					keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "IsSelected"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, bool?>>;
				}
				compiledKey = keySelector.Compile();
				// For a sorted query, IsSelected only breaks ties.
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					// Unordered in-memory input gets IsSelected as its primary key.
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
			/// <summary>
			/// Reads the IsSelected key from target and caches parameter in SortContext.
			/// </summary>
			public override void Append<TElement>(ParameterExpression parameter, Expression target, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascendingOrder = ascending ?? DefaultAscending;
				SortContext.CachedParameter = parameter;
				// The cast to a bool? lambda needs TElement to be ItemType and IsSelected to be
				// bool?; otherwise it yields null.
				Expression<Func<TElement, bool?>> keySelector = Expression.Lambda(Expression.PropertyOrField(target, "IsSelected"), new ParameterExpression[]{parameter}) as Expression<Func<TElement, bool?>>;
				Func<TElement, bool?> compiledKey = keySelector.Compile();
				if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)) {
					if (ascendingOrder) Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
				} else if (Enum is IQueryable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector); else Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
				} else if (Enum is IOrderedEnumerable<TElement>) {
					if (ascendingOrder) Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiledKey); else Enum = (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiledKey);
				} else {
					if (ascendingOrder) Enum = Enum.OrderBy(compiledKey); else Enum = Enum.OrderByDescending(compiledKey);
				}
			}
		}
	}
}
