/*
 * Builds sort steps that order a sequence by one string member. Each sort step subclasses
 * AppendResult, and each one fixes a display name and a member name. Each step's Append either
 * adds an OrderBy or OrderByDescending, or extends an existing order with ThenBy or
 * ThenByDescending. It uses the expression tree for queryables and a compiled delegate for
 * in-memory sequences. ApplyChain runs one step and then hands the same sequence to NextInChain,
 * so several steps stack into a multi-key order. BuildSteps fills Items with the candidate steps,
 * and SortContext carries a cached parameter and member source between calls.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Data.Linq;
	using System.Linq.Expressions;
	using System.Linq;
	using System.Collections.Generic;
	
	
	public partial class FileListView16 : System.Windows.DependencyObject, IPagedDocument {
		public partial class MessageUriSorter <ItemType> : AppendResult {
			/// <summary>
			/// Candidate steps are collected in a list first and copied to Items only at the end,
			/// so Items is replaced in one assignment rather than grown in place.
			/// </summary>
			protected override void BuildSteps() {
				// Nine base steps are always present. This list holds every shown sort type,
				// including FileIdOptions1 and FileIdAscOptions. Those two classes' own BuildSteps
				// leave themselves out of the list.
				List<AppendResult> v = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
							new CoreShellItem<ItemType>(false,false,false,false),new FileIdAscOptions<ItemType>(true,false,false,true),new FileIdOptions1<ItemType>(true,false,false,true),new CloseFileItem<ItemType>(true,false,false,true),new FileIdOptions3<ItemType>(true,true,false,true),new CopyItem<ItemType>(true,false,false,false),new ColumnSetBuilder<ItemType>(true,false,false,false),new FileIdOptions6<ItemType>(true,false,false,false),new BooleanColumn<ItemType>(true,false,false,false)});
				// When FileSystemSyncView.IsInitialized is true, fifteen more steps are added.
				// With the next block that gives 9 + 15 + 1 = 25 entries, or 26 if a GroupMarker
				// column is appended below.
				if(FileSystemSyncView.IsInitialized == true) {
					v.AddRange(new AppendResult[] {
							new ExportItem<ItemType>(false,false,false,true),new FileIdOptions10<ItemType>(false,false,false,true),new ComputedColumn<ItemType>(true,false,false,true),new DecryptItem<ItemType>(true,true,true,false),new CompactShellItemGroup<ItemType>(true,false,false,false),new FileIdOptions14<ItemType>(true,true,false,true),new EmptyShellItemGroup<ItemType>(false,false,true,false),new FileIdOptions16<ItemType>(false,false,true,false),new ArchiveShellItem<ItemType>(false,false,false,false),new FileIdOptions18<ItemType>(true,true,true,false),new AboutItem<ItemType>(true,true,true,false),new FileIdOptions20<ItemType>(true,true,false,false),new ExtendedTableLayout<ItemType>(true,true,false,false),new CompactTableLayout<ItemType>(true,true,false,false),new DesktopShellItem<ItemType>(true,true,false,true)});
				}
				// Tests the same flag as the previous block, so CloneableFieldSpec appears exactly
				// when the fifteen steps above do. It is built with the three-argument
				// constructor, so its IsRequired is not set here.
				if(FileSystemSyncView.IsInitialized == true) {
					v.AddRange(new AppendResult[] {
							new CloneableFieldSpec<ItemType>(false,false,false)});
				}
				// Only when this sorter's own DisableDefaultSort is false are the collected steps
				// forced to allow default sorting. Otherwise each step keeps whatever
				// DisableDefaultSort value it had, and no GroupMarker is appended.
				if(DisableDefaultSort == false) {
					foreach(AppendResult item in v) {
						item.DisableDefaultSort = false;
					}
					// With no ColumnSource the list stays at the counts above. Otherwise the first
					// GroupMarker found among its Columns is appended, and the break ensures at
					// most one is added even if several exist. The appended object is the column
					// instance itself, not a new step.
					if(ColumnSource!=null) {
						foreach(AppendResult column in ColumnSource.Columns) {
							if(column is GroupMarker) {
								v.Add(column);
								break;
							}
						}
					}
				}
				// Items receives a fresh array, so later changes to the local list cannot reach
				// it.
				Items = v.ToArray();
			}
		}
		/// <summary>
		/// FileIdOptions1 is a sort step keyed on one string member. Its Name is "MsgFrom" and its
		/// Property names the member, so the same constant appears in Property and in both
		/// key-selector builders. Changing one without the others makes the step sort on a
		/// different member than it reports.
		/// </summary>
		public class FileIdOptions1 <ItemType> : AppendResult {
			public FileIdOptions1(){
			}
			/// <summary>
			/// The three-flag form leaves IsRequired at its prior value; only the four-flag form
			/// below assigns it.
			/// </summary>
			public FileIdOptions1(bool isFileAttribute,bool isSet,bool isNegated){
				IsFileAttribute = isFileAttribute;
				IsSet  = isSet;
				IsNegated   = isNegated;
			}
			/// <summary>
			/// Argument order is file-attribute, set, required, negated. For example, new
			/// FileIdOptions1(true,false,false,true) yields IsFileAttribute true, IsSet false,
			/// IsRequired false and IsNegated true.
			/// </summary>
			public FileIdOptions1(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated){
				IsFileAttribute = isFileAttribute;
				IsSet  = isSet;
				IsRequired   = isRequired;
				IsNegated   = isNegated;
			}
			/// <summary>
			/// Returns a new step made with the parameterless constructor, so none of the four
			/// flags set on this instance carry over to it.
			/// </summary>
			public override AppendResult CreateInstance(){ 
				return new FileIdOptions1 <ItemType>();
			}
			public override string Name { get { return "MsgFrom"; } }
			public override string Property { get { return "__1212549068"; } }
			/// <summary>
			/// Next always reads as null and ignores assignments; chaining goes through NextInChain
			/// in ApplyChain instead.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Applies this step's order, then recurses into NextInChain as long as the step
			/// reported proceed. Each link therefore adds a ThenBy to the order built so far, and
			/// the recursion ends at the first link whose NextInChain is null.
			/// </summary>
			public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool proceed) {
				AppendResult last;
				Append<T>(ref Enum, out last, out proceed);
				// The check reads last, which Append always sets to this, so the chain continues
				// from this step's own NextInChain.
				if(last.NextInChain != null && proceed)last.NextInChain.ApplyChain<T>(ref Enum, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult current, out bool proceed) {
				    // A null direction means "use DefaultAscending", which is resolved in the
				    // overload below.
				    Append<T>(ref Enum, null, out current, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed) {
				proceed = true;
				current = this;
				// For example, ascending null with DefaultAscending false gives a descending
				// order, while an explicit true overrides DefaultAscending.
				bool isAscending = ascending.HasValue == false ? DefaultAscending : ascending.Value;
				Expression<Func<T, string>> keySelector;
				ParameterExpression parameter;
				// Reuses the ParameterExpression cached in SortContext when one exists, so every
				// key built in one query shares the same lambda parameter. Otherwise it makes a
				// new parameter of type ItemType named "d".
				if (SortContext.CachedParameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
				Func<T, string> compiledSelector;
				// Without a cached member source the member is read straight off the parameter, as
				// d.Member. With one, it is read off that cached expression, which lets the key
				// reach a member of a nested object while the lambda still takes the outer
				// parameter.
				if (SortContext.CachedMemberSource == null) {
					// The cast to Expression<Func<T, string>> succeeds only when T matches the
					// parameter's type and the member is a string.
					keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter,"__1212549068"), parameter) as Expression<Func<T, string>>;
				} else {
					keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,"__1212549068"), parameter) as Expression<Func<T, string>>;
				}
				// The delegate is built up front, but only the two in-memory branches below use
				// it; queryable branches pass the expression tree so a query provider can
				// translate it.
				compiledSelector = keySelector.Compile();
				// A query can implement IOrderedQueryable<T> without having been sorted yet. Only
				// when its expression's static type is IOrderedQueryable<T>, as after an OrderBy
				// call, is it extended with ThenBy. Calling OrderBy here instead would discard the
				// earlier keys.
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}	else {
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				} else if(Enum is IQueryable<T>) {
					if (isAscending) { 
						// First key on an unsorted query: starts a new order with the expression
						// tree, which keeps the sort inside the query.
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}	else {
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}else if(Enum is IOrderedEnumerable<T>) {
					if (isAscending)	{
						// An already sorted in-memory sequence gets this key as a secondary one,
						// using the compiled delegate.
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					} else {
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}else{
					if (isAscending)	{
						// Plain enumerables start a fresh in-memory order; any order they already
						// had is not kept as a primary key.
						Enum = Enum.OrderBy(compiledSelector);
					} else {
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}
			}
			/// <summary>
			/// Variant for callers that supply both the lambda parameter and the expression the
			/// member is read from. Apart from that, it follows the same four-way dispatch as the
			/// overload above.
			/// </summary>
			public override void Append<T>(ParameterExpression ParameterExpr,Expression memberSource, ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed) {
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue == false ? DefaultAscending : ascending.Value;
				// Caching ParameterExpr means later calls to the overload above reuse this
				// parameter instead of making their own. The cached member source is not updated
				// here, so the caller that passed memberSource owns setting it.
				SortContext.CachedParameter = ParameterExpr;
				// memberSource must be an expression whose type has the named member, and it must
				// depend only on ParameterExpr, or the lambda cannot be compiled.
				Expression<Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__1212549068"), ParameterExpr) as Expression<Func<T, string>>;
				Func<T, string> compiledSelector = keySelector.Compile();
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}	else {
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				} else if(Enum is IQueryable<T>) {
					if (isAscending) { 
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}	else {
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}else if(Enum is IOrderedEnumerable<T>) {
					if (isAscending)	{
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					} else {
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}else{
					if (isAscending)	{
						Enum = Enum.OrderBy(compiledSelector);
					} else {
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}
			}
			/// <summary>
			/// Same list as MessageUriSorter.BuildSteps, except that FileIdOptions1 is left out, so
			/// this step is never listed among its own candidates.
			/// </summary>
			protected override void BuildSteps() {
				// Eight base steps, giving 8 + 15 + 1 = 24 entries when
				// FileSystemSyncView.IsInitialized is true, or 25 with a GroupMarker.
				List<AppendResult> v = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
							new CoreShellItem<ItemType>(false,false,false,false),new FileIdAscOptions<ItemType>(true,false,false,true),new CloseFileItem<ItemType>(true,false,false,true),new FileIdOptions3<ItemType>(true,true,false,true),new CopyItem<ItemType>(true,false,false,false),new ColumnSetBuilder<ItemType>(true,false,false,false),new FileIdOptions6<ItemType>(true,false,false,false),new BooleanColumn<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized == true) {
					v.AddRange(new AppendResult[] {
							new ExportItem<ItemType>(false,false,false,true),new FileIdOptions10<ItemType>(false,false,false,true),new ComputedColumn<ItemType>(true,false,false,true),new DecryptItem<ItemType>(true,true,true,false),new CompactShellItemGroup<ItemType>(true,false,false,false),new FileIdOptions14<ItemType>(true,true,false,true),new EmptyShellItemGroup<ItemType>(false,false,true,false),new FileIdOptions16<ItemType>(false,false,true,false),new ArchiveShellItem<ItemType>(false,false,false,false),new FileIdOptions18<ItemType>(true,true,true,false),new AboutItem<ItemType>(true,true,true,false),new FileIdOptions20<ItemType>(true,true,false,false),new ExtendedTableLayout<ItemType>(true,true,false,false),new CompactTableLayout<ItemType>(true,true,false,false),new DesktopShellItem<ItemType>(true,true,false,true)});
				}
				if(FileSystemSyncView.IsInitialized == true) {
					v.AddRange(new AppendResult[] {
							new CloneableFieldSpec<ItemType>(false,false,false)});
				}
				// Propagation and GroupMarker lookup behave exactly as in MessageUriSorter: they
				// happen only when this step's DisableDefaultSort is false.
				if(DisableDefaultSort == false) {
					foreach(AppendResult item in v) {
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach(AppendResult column in ColumnSource.Columns) {
							if(column is GroupMarker) {
								v.Add(column);
								break;
							}
						}
					}
				}
				Items = v.ToArray();
			}
		}
		/// <summary>
		/// FileIdAscOptions has the same shape as FileIdOptions1 but keys on a different member.
		/// Its Name is "MsgFromAlias", and its Property constant is repeated in both key builders.
		/// </summary>
		public class FileIdAscOptions <ItemType> : AppendResult {
			public FileIdAscOptions(){
			}
			public FileIdAscOptions(bool isFileAttribute,bool isSet,bool isNegated){
				IsFileAttribute = isFileAttribute;
				IsSet  = isSet;
				IsNegated   = isNegated;
			}
			public FileIdAscOptions(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated){
				IsFileAttribute = isFileAttribute;
				IsSet  = isSet;
				IsRequired   = isRequired;
				IsNegated   = isNegated;
			}
			public override AppendResult CreateInstance(){ 
				return new FileIdAscOptions <ItemType>();
			}
			/// <summary>
			/// Name is the label reported for this step, while Property is the member the key
			/// selectors read; the two differ.
			/// </summary>
			public override string Name { get { return "MsgFromAlias"; } }
			public override string Property { get { return "__187430618"; } }
			public override AppendResult Next { get { return null; } set { } }
			/// <summary>
			/// Same chaining rule as in FileIdOptions1: this key first, then each following link
			/// adds a secondary key while proceed stays true.
			/// </summary>
			public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool proceed) {
				AppendResult last;
				Append<T>(ref Enum, out last, out proceed);
				if(last.NextInChain != null && proceed)last.NextInChain.ApplyChain<T>(ref Enum, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult current, out bool proceed) {
				    Append<T>(ref Enum, null, out current, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed) {
				proceed = true;
				current = this;
				// Direction resolution matches FileIdOptions1: null falls back to
				// DefaultAscending.
				bool isAscending = ascending.HasValue == false ? DefaultAscending : ascending.Value;
				Expression<Func<T, string>> keySelector;
				ParameterExpression parameter;
				// Shares SortContext with the other steps, so a parameter cached by any step's
				// explicit-parameter Append is picked up here too.
				if (SortContext.CachedParameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
				Func<T, string> compiledSelector;
				if (SortContext.CachedMemberSource == null) {
					keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter,"__187430618"), parameter) as Expression<Func<T, string>>;
				} else {
					keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,"__187430618"), parameter) as Expression<Func<T, string>>;
				}
				compiledSelector = keySelector.Compile();
				// Ordered queries get a secondary key and unordered ones a primary key; in-memory
				// sequences follow the same split with the compiled delegate.
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}	else {
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				} else if(Enum is IQueryable<T>) {
					if (isAscending) { 
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}	else {
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}else if(Enum is IOrderedEnumerable<T>) {
					if (isAscending)	{
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					} else {
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}else{
					if (isAscending)	{
						Enum = Enum.OrderBy(compiledSelector);
					} else {
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}
			}
			/// <summary>
			/// Stores ParameterExpr in SortContext before building the key, so the order of calls
			/// matters: steps run after this one reuse that parameter.
			/// </summary>
			public override void Append<T>(ParameterExpression ParameterExpr,Expression memberSource, ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed) {
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue == false ? DefaultAscending : ascending.Value;
				// The parameter is cached even if later steps in the chain use a different element
				// type.
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__187430618"), ParameterExpr) as Expression<Func<T, string>>;
				Func<T, string> compiledSelector = keySelector.Compile();
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}	else {
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				} else if(Enum is IQueryable<T>) {
					if (isAscending) { 
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}	else {
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}else if(Enum is IOrderedEnumerable<T>) {
					if (isAscending)	{
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					} else {
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}else{
					if (isAscending)	{
						Enum = Enum.OrderBy(compiledSelector);
					} else {
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}
			}
			/// <summary>
			/// Candidate list omits FileIdAscOptions itself but includes FileIdOptions1, giving 8
			/// base entries, and 24 or 25 when the extra blocks apply.
			/// </summary>
			protected override void BuildSteps() {
				// Flag values for each candidate are fixed here; changing one changes that
				// candidate's behaviour only in lists built from this class.
				List<AppendResult> v = new System.Collections.Generic.List<AppendResult>(new AppendResult[] {
							new CoreShellItem<ItemType>(false,false,false,false),new FileIdOptions1<ItemType>(true,false,false,true),new CloseFileItem<ItemType>(true,false,false,true),new FileIdOptions3<ItemType>(true,true,false,true),new CopyItem<ItemType>(true,false,false,false),new ColumnSetBuilder<ItemType>(true,false,false,false),new FileIdOptions6<ItemType>(true,false,false,false),new BooleanColumn<ItemType>(true,false,false,false)});
				if(FileSystemSyncView.IsInitialized == true) {
					v.AddRange(new AppendResult[] {
							new ExportItem<ItemType>(false,false,false,true),new FileIdOptions10<ItemType>(false,false,false,true),new ComputedColumn<ItemType>(true,false,false,true),new DecryptItem<ItemType>(true,true,true,false),new CompactShellItemGroup<ItemType>(true,false,false,false),new FileIdOptions14<ItemType>(true,true,false,true),new EmptyShellItemGroup<ItemType>(false,false,true,false),new FileIdOptions16<ItemType>(false,false,true,false),new ArchiveShellItem<ItemType>(false,false,false,false),new FileIdOptions18<ItemType>(true,true,true,false),new AboutItem<ItemType>(true,true,true,false),new FileIdOptions20<ItemType>(true,true,false,false),new ExtendedTableLayout<ItemType>(true,true,false,false),new CompactTableLayout<ItemType>(true,true,false,false),new DesktopShellItem<ItemType>(true,true,false,true)});
				}
				if(FileSystemSyncView.IsInitialized == true) {
					v.AddRange(new AppendResult[] {
							new CloneableFieldSpec<ItemType>(false,false,false)});
				}
				if(DisableDefaultSort == false) {
					foreach(AppendResult item in v) {
						item.DisableDefaultSort = false;
					}
					if(ColumnSource!=null) {
						foreach(AppendResult column in ColumnSource.Columns) {
							if(column is GroupMarker) {
								v.Add(column);
								break;
							}
						}
					}
				}
				Items = v.ToArray();
			}
		}
		public partial class CloseFileItem <ItemType> : AppendResult {
			public CloseFileItem(){
			}
			public CloseFileItem(bool isFileAttribute,bool isSet,bool isNegated){
				IsFileAttribute = isFileAttribute;
				IsSet  = isSet;
				IsNegated   = isNegated;
			}
			/// <summary>
			/// Four-flag constructor, with the same argument order as the other steps:
			/// file-attribute, set, required, negated.
			/// </summary>
			public CloseFileItem(bool isFileAttribute,bool isSet,bool isRequired,bool isNegated){
				IsFileAttribute = isFileAttribute;
				IsSet  = isSet;
				IsRequired   = isRequired;
				IsNegated   = isNegated;
			}
			/// <summary>
			/// As with the other steps, the copy starts with default flags and DisableDefaultSort,
			/// not with this instance's values.
			/// </summary>
			public override AppendResult CreateInstance(){ 
				return new CloseFileItem <ItemType>();
			}
			/// <summary>
			/// Reported as "MsgSubject"; the key selectors read the member named by Property below.
			/// </summary>
			public override string Name { get { return "MsgSubject"; } }
			public override string Property { get { return "__301142522"; } }
			/// <summary>
			/// Always null; the chain is followed through NextInChain.
			/// </summary>
			public override AppendResult Next { get { return null; } set { } }
			public override void ApplyChain<T>(ref IEnumerable<T> Enum, out bool proceed) {
				AppendResult last;
				Append<T>(ref Enum, out last, out proceed);
				// A step that sets proceed to false stops the chain, leaving later links' keys
				// unapplied.
				if(last.NextInChain != null && proceed)last.NextInChain.ApplyChain<T>(ref Enum, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult current, out bool proceed) {
				    Append<T>(ref Enum, null, out current, out proceed);
			}
			public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed) {
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue == false ? DefaultAscending : ascending.Value;
				Expression<Func<T, string>> keySelector;
				ParameterExpression parameter;
				// Uses the cached parameter if any step has stored one; otherwise a new "d"
				// parameter of type ItemType.
				if (SortContext.CachedParameter == null) parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"); else parameter = SortContext.CachedParameter;
				Func<T, string> compiledSelector;
				if (SortContext.CachedMemberSource == null) {
					keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(parameter,"__301142522"), parameter) as Expression<Func<T, string>>;
				} else {
					keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource,"__301142522"), parameter) as Expression<Func<T, string>>;
				}
				compiledSelector = keySelector.Compile();
				// The static-type test separates sorted queries from queries that merely implement
				// the ordered interface, so earlier keys keep priority.
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}	else {
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				} else if(Enum is IQueryable<T>) {
					if (isAscending) { 
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}	else {
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}else if(Enum is IOrderedEnumerable<T>) {
					if (isAscending)	{
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					} else {
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}else{
					if (isAscending)	{
						Enum = Enum.OrderBy(compiledSelector);
					} else {
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}
			}
			/// <summary>
			/// Caller-supplied parameter and member source override the cached ones for this key
			/// only, except that the parameter is also stored for later calls.
			/// </summary>
			public override void Append<T>(ParameterExpression ParameterExpr,Expression memberSource, ref IEnumerable<T> Enum, bool? ascending, out AppendResult current, out bool proceed) {
				proceed = true;
				current = this;
				bool isAscending = ascending.HasValue == false ? DefaultAscending : ascending.Value;
				// Written before the key is built, so later calls to the overload that reads the
				// cache see this parameter.
				SortContext.CachedParameter = ParameterExpr;
				Expression<Func<T, string>> keySelector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(memberSource,"__301142522"), ParameterExpr) as Expression<Func<T, string>>;
				Func<T, string> compiledSelector = keySelector.Compile();
				// Dispatch order matters: the ordered-queryable test must come before the general
				// IQueryable test, because an ordered query also matches IQueryable.
				if(Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>)) {
					if (isAscending) {
						Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector);
					}	else {
						Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector);
					}
				} else if(Enum is IQueryable<T>) {
					if (isAscending) { 
						Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					}	else {
						Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
					}
				}else if(Enum is IOrderedEnumerable<T>) {
					if (isAscending)	{
						Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledSelector);
					} else {
						Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledSelector);
					}
				}else{
					// Fallback for any sequence that is neither queryable nor already ordered,
					// such as a list or array; sorting happens in memory when the result is
					// enumerated.
					if (isAscending)	{
						Enum = Enum.OrderBy(compiledSelector);
					} else {
						Enum = Enum.OrderByDescending(compiledSelector);
					}
				}
			}
		}
	}
}
#pragma warning restore 1591
