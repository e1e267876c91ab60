/*
 * Produces sorted and filtered item sequences for a grid whose items derive from FileRecord15, and
 * defines sort rules that each add one string key to an ordering. FileIdTypeSource.Fetch first
 * orders Source by one record property, then applies the context's sort-column chain, then appends
 * rules for selected, visible columns not already sorted, and finally filters with its own
 * predicate joined by AND to PredicateExpression. Each rule's Append looks at the current sequence
 * to choose between ThenBy and OrderBy, and between Queryable and Enumerable. Queryable sources
 * therefore keep one expression tree, while in-memory sequences use compiled delegates. BuildSteps
 * fills a rule's Items with other rule instances, and the list is longer when
 * FileSystemSyncView.IsInitialized is true.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System;
	using System.Data.Linq;
	using System.Collections.Generic;
	using System.ComponentModel.Design;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reflection;
	using System.Windows;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	
	
	public partial class AppInfoGrid : DependencyObject, IPagedDocument {
		
		public partial class FileIdNameSource<ItemType> : AppInfoGrid.EntryCursor<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 {
			
			/// <summary>
			/// True when FilterNames holds an entry equal to the node's Name. Enumerable.Contains
			/// compares with the default string equality, so the match is exact and case-sensitive.
			/// </summary>
			private bool HasSelectedName(FileNode node) {
				return System.Linq.Enumerable.Contains<string>(FilterNames, node.Name);
			}
			
			/// <summary>
			/// Carries the first predicate and the owning source, so Matches can serve as a single
			/// delegate that combines both filters for in-memory sequences.
			/// </summary>
			internal sealed class FilterClosure {
				
				public System.Func<ItemType, bool> FirstPredicate;
				
				public AppInfoGrid.FileIdNameSource<ItemType> Owner;
				
				public FilterClosure() {
				}
				
				/// <summary>
				/// The &amp;&amp; short-circuits, so Owner.PredicateDelegate runs only for items
				/// that pass FirstPredicate. Both fields must be assigned before the delegate is
				/// used.
				/// </summary>
				public bool Matches(ItemType item) {
					return FirstPredicate(item) && Owner.PredicateDelegate(item);
				}
			}
		}
		
		/// <summary>
		/// Item source that orders records by one string property, layers column sort rules on top,
		/// and applies name-based and caller-supplied filters. It hands back a lazy sequence that
		/// stays queryable when Source is queryable.
		/// </summary>
		public class FileIdTypeSource<ItemType> : AppInfoGrid.EntryCursor<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 {
			
			/// <summary>
			/// Lazily created on the first in-memory ascending Fetch. Because it is static inside a
			/// generic class, each closed ItemType has its own cached delegate.
			/// </summary>
			private static System.Func<ItemType, string> NameKeySelector;
			
			private static System.Func<ItemType, string> NameKeySelectorDescending;
			
			/// <summary>
			/// When this is null or empty, Fetch skips the step that appends selected columns.
			/// </summary>
			protected string[] SelectedNames = null;
			
			public FileIdTypeSource (string[] selectedNames) {
				this.SelectedNames = selectedNames;
			}
			
			/// <summary>
			/// The clone shares the same SelectedNames array reference and ParameterExpr as this
			/// instance.
			/// </summary>
			public override QueryNode Clone() {
				return new AppInfoGrid.FileIdTypeSource<ItemType>(this.SelectedNames) {
                    ParameterExpr = this.ParameterExpr
				};
			}
			
			/// <summary>
			/// Builds the result in a fixed order: base ordering, then the context sort chain, then
			/// the selected-column rules, then the filter. Each later step relies on items already
			/// being ordered, so ThenBy is used rather than a new OrderBy. On any failure,
			/// succeeded is false and the method returns null.
			/// </summary>
			public override System.Collections.Generic.IEnumerable<ItemType> Fetch(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15 record, out bool succeeded) {
				System.Collections.Generic.IEnumerable<ItemType> items;
				System.Collections.Generic.IEnumerable<FileNode> selectedColumns;
				FileNode[] sortedColumns;
				bool alreadySorted;
				AppendResult appended;
				System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicate;
				System.Func<ItemType, bool> combinedPredicate;
				System.Func<FileNode, bool> columnFilter = null;
				System.Func<ItemType, bool> matchesDelegate = null;
				// BuildPredicate writes its delegate into this closure. Matches later reads that
				// delegate together with Owner.PredicateDelegate.
				AppInfoGrid.FileIdTypeSource<ItemType>.SortClosure closure = new AppInfoGrid.FileIdTypeSource<ItemType>.SortClosure();
				closure.Owner = this;
				// Starts out true, and only a failing sort rule or BuildPredicate can turn it
				// false.
				succeeded = true;
				if (QueryContext.IsAscending) {
					// For a queryable source, the key is built as an expression tree, d =>
					// d.<property>, so the provider can translate it instead of running a
					// delegate.
					if ((Source is System.Linq.IQueryable<ItemType>)) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						// The getter is found by name among public and non-public instance methods
						// that take no parameters. Expression.Property accepts an accessor
						// MethodInfo and builds the property access from it.
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15).GetMethod("get___577856699", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = parameter;
						items = System.Linq.Queryable.OrderBy<ItemType, string>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(member, parameters));
					}
					else {
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						// ??= creates the delegate once and then reuses it on later calls.
						items = System.Linq.Enumerable.OrderBy<ItemType, string>(source, (AppInfoGrid.FileIdTypeSource<ItemType>.NameKeySelector ?? (AppInfoGrid.FileIdTypeSource<ItemType>.NameKeySelector = new System.Func<ItemType, string>(AppInfoGrid.FileIdTypeSource<ItemType>.GetFileName))));
					}
				}
				else {
					if ((Source is System.Linq.IQueryable<ItemType>)) {
						System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable<ItemType>(Source);
						System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
						System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.Property(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord15).GetMethod("get___577856699", (System.Reflection.BindingFlags.Public | (System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = parameter;
						items = System.Linq.Queryable.OrderByDescending<ItemType, string>(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(member, parameters));
					}
					else {
						System.Collections.Generic.IEnumerable<ItemType> source = Source;
						// Descending in-memory path with its own cached key delegate. It reads the
						// same property as the ascending one.
						items = System.Linq.Enumerable.OrderByDescending<ItemType, string>(source, (AppInfoGrid.FileIdTypeSource<ItemType>.NameKeySelectorDescending ?? (AppInfoGrid.FileIdTypeSource<ItemType>.NameKeySelectorDescending = new System.Func<ItemType, string>(AppInfoGrid.FileIdTypeSource<ItemType>.GetFileNameDescending))));
					}
				}
				// The sort column's chain runs on the already ordered items, so its rules take the
				// ThenBy branches and become secondary keys.
				if ((QueryContext.SortColumn != null)) {
					QueryContext.SortColumn.SortRule.ApplyChain<ItemType>(ref items, out succeeded);
					if ((succeeded == false)) {
						return null;
					}
				}
				if (((this.SelectedNames != null) 
							&& (0 < this.SelectedNames.Length))) {
					// Where is lazy, so MatchesSelectedName is evaluated only as the foreach walks
					// QueryContext.Columns.
					selectedColumns = System.Linq.Enumerable.Where<FileNode>(QueryContext.Columns, columnFilter = (columnFilter ?? MatchesSelectedName));
					sortedColumns = QueryContext.SortedColumns;
					foreach (FileNode column in selectedColumns) {
						// Columns hidden themselves, or whose immediate parent is hidden, add no
						// sort key. Only the direct parent is checked.
						if (column.IsHidden || column.ParentNode != null && column.ParentNode.IsHidden) {
							continue;
						}
						alreadySorted = false;
						// Linear match by Name, so a column already in SortedColumns is not added
						// a second time. Example: sorted {"A"}, selected {"A","B"}; only B is
						// appended.
						foreach (FileNode sorted in sortedColumns) {
							if ((sorted.Name == column.Name)) {
								alreadySorted = true;
								break;
							}
						}
						if ((alreadySorted == false)) {
							// Direction is passed as a non-null value, so every appended column
							// follows QueryContext.IsAscending rather than its own
							// DefaultAscending.
							column.SortRule.Append<ItemType>(ref items, new bool?(QueryContext.IsAscending), out appended, out succeeded);
							if ((succeeded == false)) {
								return null;
							}
						}
					}
				}
				predicate = null;
				closure.FirstPredicate = null;
				combinedPredicate = null;

				System.Linq.Expressions.ParameterExpression rootParameter;
				// Reusing PredicateExpression's own parameter lets the built predicate body and
				// PredicateExpression.Body refer to one ParameterExpression. A lambda combining
				// both would otherwise contain an unbound parameter. When there is no
				// PredicateExpression, RootParameter is created once and cached.
				if (PredicateExpression != null)
					rootParameter = PredicateExpression.Parameters[0];
				else
					rootParameter = RootParameter ?? (RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));

				// Yields an expression form and a delegate form of the same filter, and sets
				// succeeded to false on failure.
				BuildPredicate(record, SelectedNames,
					rootParameter, out predicate, out closure.FirstPredicate, out succeeded);
				if ((succeeded == false)) {
					return null;
				}
				if ((PredicateExpression != null)) {
					if ((predicate != null)) {
						// The built filter comes first in AndAlso, matching the order in which
						// closure.Matches evaluates the delegate form.
						System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(predicate.Body, PredicateExpression.Body);
						System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
						parameters[0] = rootParameter;
						predicate = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(body, parameters);
						// In-memory counterpart of the combined expression: FirstPredicate, then
						// PredicateDelegate.
						combinedPredicate = (matchesDelegate ?? (matchesDelegate = new System.Func<ItemType, bool>(closure.Matches)));
					}
					else {
						// With no filter from BuildPredicate, the existing expression and delegate
						// are used as they are.
						predicate = PredicateExpression;
						closure.FirstPredicate = PredicateDelegate;
					}
				}
				if ((predicate != null)) {
					// Tests items rather than Source, because after the sorting steps a queryable
					// source is still queryable and the filter should stay part of its expression
					// tree.
					if ((items is System.Linq.IQueryable<ItemType>)) {
						items = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(items), predicate);
					}
					else {
						// The combined delegate is used when both filters exist. Otherwise
						// FirstPredicate is used, which holds either BuildPredicate's delegate or
						// PredicateDelegate.
						items = System.Linq.Enumerable.Where<ItemType>(items, ((combinedPredicate != null) 
										? combinedPredicate : closure.FirstPredicate));
					}
				}
				// Nothing has been enumerated yet, so ordering and filtering run when the caller
				// iterates.
				return items;
			}
			
			/// <summary>
			/// In-memory key selector that reads the property directly, with no expression tree.
			/// </summary>
			private static string GetFileName(ItemType item) {
				string name = item.__577856699;
				return name;
			}
			
			private static string GetFileNameDescending(ItemType item) {
				string name = item.__577856699;
				return name;
			}
			
			/// <summary>
			/// Column filter for the selected-column step. It matches a node whose Name equals any
			/// entry in SelectedNames.
			/// </summary>
			private bool MatchesSelectedName(FileNode node) {
				return System.Linq.Enumerable.Contains<string>(SelectedNames, node.Name);
			}
			
			/// <summary>
			/// Same role as FilterClosure, for FileIdTypeSource: it lets one delegate test the
			/// built predicate and then the owner's PredicateDelegate.
			/// </summary>
			internal sealed class SortClosure {
				
				public System.Func<ItemType, bool> FirstPredicate;
				
				public AppInfoGrid.FileIdTypeSource<ItemType> Owner;
				
				public SortClosure() {
				}
				
				public bool Matches(ItemType item) {
					return FirstPredicate(item) && Owner.PredicateDelegate(item);
				}
			}
		}
		
		/// <summary>
		/// Sort rule named "FileID" that orders by the string member "__390303800". It follows the
		/// same Append pattern as the other rules here.
		/// </summary>
		public class BaseSortRuleA<ItemType> : AppendResult {
			
			public BaseSortRuleA() {
			}
			
			/// <summary>
			/// Stores the flags. This overload leaves IsRequired at whatever default the base type
			/// gives it.
			/// </summary>
			public BaseSortRuleA(bool isFileAttribute, bool isSet, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			
			public BaseSortRuleA(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns a fresh rule with no flags set, not a copy of this instance's flags.
			/// </summary>
			public override AppendResult CreateNew() {
				return new AppInfoGrid.BaseSortRuleA<ItemType>();
			}
			
			public override string Name {
				get {
					return "FileID";
				}
			}
			
			public override string Property {
				get {
					return "__390303800";
				}
			}
			
			/// <summary>
			/// Always reports null and ignores assignment. ApplyChain follows NextRule instead.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}
			
			/// <summary>
			/// Appends this rule's key, then recurses into NextRule while every step succeeds.
			/// Because Append sets last to this, the recursion walks this rule's NextRule links in
			/// order.
			/// </summary>
			public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
				AppendResult last;
				this.Append<TElement>(ref Enum, out last, out succeeded);
				if (((last.NextRule != null) 
							&& succeeded)) {
					last.NextRule.ApplyChain<TElement>(ref Enum, out succeeded);
				}
			}
			
			/// <summary>
			/// Passes a null direction, so the rule's DefaultAscending decides.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded) {
				this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out last, out succeeded);
			}
			
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
				succeeded = true;
				last = this;
				// Example: with ascending null and DefaultAscending false, the key is applied
				// descending; with ascending true, it is ascending regardless of the default.
				bool isAscending = (ascending.HasValue
						 ? ascending.Value : this.DefaultAscending);
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
				System.Linq.Expressions.ParameterExpression parameter;
				// Reuses the parameter stored by the overload that takes parameterExpr, so a key
				// built from CachedMemberSource refers to that same parameter.
				if ((this.SortContext.CachedParameter == null))
				{
					parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				}
				else
				{
					parameter = this.SortContext.CachedParameter;
				}
				System.Func<TElement, string> keyFunc;
				// With no cached member source, the property is read straight off the parameter.
				// Otherwise it is read off the cached source expression, while the lambda is still
				// bound to the parameter.
				if ((this.SortContext.CachedMemberSource == null))
				{
					System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__390303800");
					System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
					parameters[0] = parameter;
					// The untyped Lambda result is converted to the typed form that
					// Queryable.OrderBy and ThenBy require.
					keySelector = (System.Linq.Expressions.Expression.Lambda(member, parameters) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
				}
				else
				{
					System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "__390303800");
					System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
					parameters[0] = parameter;
					keySelector = (System.Linq.Expressions.Expression.Lambda(member, parameters) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
				}
				// The compiled delegate serves the Enumerable branches. The expression itself
				// serves the Queryable branches.
				keyFunc = keySelector.Compile();
				// Uses ThenBy only when the query's expression tree itself has type
				// IOrderedQueryable, meaning its top node is an ordering call. A queryable that
				// merely implements the interface gets a fresh OrderBy instead.
				if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IQueryable<TElement>))
				{
					if (isAscending)
					{
						// An unordered queryable gets this key as its primary ordering, inside the
						// provider's expression tree.
						Enum = System.Linq.Queryable.OrderBy<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.OrderByDescending<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IOrderedEnumerable<TElement>))
				{
					if (isAscending)
					{
						// An in-memory sequence that is already ordered keeps its earlier keys,
						// and this key only breaks ties.
						Enum = System.Linq.Enumerable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
					else
					{
						Enum = System.Linq.Enumerable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
				}
				else if (isAscending)
				{
					// A plain in-memory sequence gets this key as its primary ordering.
					Enum = System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keyFunc);
				}
				else
				{
					Enum = System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keyFunc);
				}
			}
			
			/// <summary>
			/// Overload in which the caller supplies the lambda parameter and the expression
			/// holding the property. It stores parameterExpr in SortContext.CachedParameter, so
			/// later calls to the other overload bind to the same parameter.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression source, ref IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
				succeeded = true;
				last = this;
				bool isAscending = (ascending.HasValue
						 ? ascending.Value : this.DefaultAscending);
				this.SortContext.CachedParameter = parameterExpr;
				// The key reads "__390303800" from the given source expression, not from the
				// parameter directly. This lets the caller point the key at a nested object.
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__390303800"), new System.Linq.Expressions.ParameterExpression[] {
									parameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
				System.Func<TElement, string> keyFunc = keySelector.Compile();
				// Same ThenBy-versus-OrderBy and Queryable-versus-Enumerable choice as the other
				// Append overload.
				if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IQueryable<TElement>))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.OrderBy<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.OrderByDescending<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IOrderedEnumerable<TElement>))
				{
					if (isAscending)
					{
						Enum = System.Linq.Enumerable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
					else
					{
						Enum = System.Linq.Enumerable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
				}
				else if (isAscending)
				{
					Enum = System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keyFunc);
				}
				else
				{
					Enum = System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keyFunc);
				}
			}
			
			/// <summary>
			/// Fills Items with instances of the other rules. There are eight base rules; when
			/// FileSystemSyncView.IsInitialized is true, sixteen more follow, giving twenty-four,
			/// plus possibly one GroupMarker from SortSource. This rule's own type does not appear
			/// in its list.
			/// </summary>
			protected override void BuildSteps() {
				System.Collections.Generic.List<AppendResult> rules;
				AppendResult rule;
				// Constructor flags are given in the order isFileAttribute, isSet, isRequired,
				// isNegated, as the four-argument constructors assign them.
				rules = new System.Collections.Generic.List<AppendResult>(new AppendResult[8] {
							new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true), 
							new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), 
							new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), 
							new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), 
							new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), 
							new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), 
							new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), 
							new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[15] {
								new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), 
								new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), 
								new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), 
								new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), 
								new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), 
								new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), 
								new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), 
								new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), 
								new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), 
								new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), 
								new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), 
								new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), 
								new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), 
								new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), 
								new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
				}
				// ExtendedSortRuleP uses the three-argument constructor, so its IsRequired keeps
				// the default.
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[1] {
								new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
				}
				// Runs only when this rule's DisableDefaultSort is false. It clears the flag on
				// every listed rule, then appends the first GroupMarker found in
				// SortSource.Criteria. The break stops after one, so at most one is added.
				if ((this.DisableDefaultSort == false)) {
					foreach (AppendResult item in rules) {
						rule = item;
						rule.DisableDefaultSort = false;
					}
					if ((this.SortSource != null)) {
						foreach (AppendResult criterion in this.SortSource.Criteria) {
							rule = criterion;
							if ((rule is GroupMarker)) {
								rules.Add(rule);
								break;
							}
						}
					}
				}
				// Items gets an array snapshot, so later changes to the list do not reach it.
				this.Items = rules.ToArray();
			}
		}
		
		/// <summary>
		/// Sort rule named "AppTitleStr" that orders by the string member "__616637907". It has the
		/// same Append and ApplyChain behavior as BaseSortRuleA.
		/// </summary>
		public class AppTitleSorter<ItemType> : AppendResult {
			
			public AppTitleSorter() {
			}
			
			public AppTitleSorter(bool isFileAttribute, bool isSet, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			
			public AppTitleSorter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			public override AppendResult CreateNew() {
				return new AppInfoGrid.AppTitleSorter<ItemType>();
			}
			
			public override string Name {
				get {
					return "AppTitleStr";
				}
			}
			
			public override string Property {
				get {
					return "__616637907";
				}
			}
			
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}
			
			/// <summary>
			/// Appends this key, then continues down the NextRule links while each step succeeds.
			/// </summary>
			public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
				AppendResult last;
				this.Append<TElement>(ref Enum, out last, out succeeded);
				if (((last.NextRule != null) 
							&& succeeded)) {
					last.NextRule.ApplyChain<TElement>(ref Enum, out succeeded);
				}
			}
			
			/// <summary>
			/// Passes a null direction so DefaultAscending applies.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded) {
				this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out last, out succeeded);
			}
			
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
				succeeded = true;
				last = this;
				bool isAscending = (ascending.HasValue
						 ? ascending.Value : this.DefaultAscending);
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector;
				System.Linq.Expressions.ParameterExpression parameter;
				// A parameter cached by the parameterExpr overload is reused, so keys from
				// CachedMemberSource stay bound to it.
				if ((this.SortContext.CachedParameter == null))
				{
					parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
				}
				else
				{
					parameter = this.SortContext.CachedParameter;
				}
				System.Func<TElement, string> keyFunc;
				if ((this.SortContext.CachedMemberSource == null))
				{
					System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField(parameter, "__616637907");
					System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
					parameters[0] = parameter;
					keySelector = (System.Linq.Expressions.Expression.Lambda(member, parameters) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
				}
				else
				{
					System.Linq.Expressions.MemberExpression member = System.Linq.Expressions.Expression.PropertyOrField(this.SortContext.CachedMemberSource, "__616637907");
					System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
					parameters[0] = parameter;
					keySelector = (System.Linq.Expressions.Expression.Lambda(member, parameters) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
				}
				keyFunc = keySelector.Compile();
				// ThenBy is chosen only when the expression tree's top node is already an
				// ordering. Otherwise a new primary ordering starts.
				if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IQueryable<TElement>))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.OrderBy<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.OrderByDescending<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IOrderedEnumerable<TElement>))
				{
					if (isAscending)
					{
						Enum = System.Linq.Enumerable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
					else
					{
						Enum = System.Linq.Enumerable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
				}
				else if (isAscending)
				{
					Enum = System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keyFunc);
				}
				else
				{
					Enum = System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keyFunc);
				}
			}
			
			/// <summary>
			/// Stores parameterExpr in SortContext, then reads "__616637907" off the supplied
			/// source expression under that parameter.
			/// </summary>
			public override void Append<TElement>(System.Linq.Expressions.ParameterExpression parameterExpr, System.Linq.Expressions.Expression source, ref IEnumerable<TElement> Enum, System.Nullable<bool> ascending, out AppendResult last, out bool succeeded) {
				succeeded = true;
				last = this;
				bool isAscending = (ascending.HasValue
						 ? ascending.Value : this.DefaultAscending);
				this.SortContext.CachedParameter = parameterExpr;
				System.Linq.Expressions.Expression<System.Func<TElement, string>> keySelector = (System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(source, "__616637907"), new System.Linq.Expressions.ParameterExpression[] {
									parameterExpr}) as System.Linq.Expressions.Expression<System.Func<TElement, string>>);
				System.Func<TElement, string> keyFunc = keySelector.Compile();
				if ((Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IQueryable<TElement>))
				{
					if (isAscending)
					{
						Enum = System.Linq.Queryable.OrderBy<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
					else
					{
						Enum = System.Linq.Queryable.OrderByDescending<TElement, string>((Enum as System.Linq.IQueryable<TElement>), keySelector);
					}
				}
				else if ((Enum is System.Linq.IOrderedEnumerable<TElement>))
				{
					if (isAscending)
					{
						Enum = System.Linq.Enumerable.ThenBy<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
					else
					{
						Enum = System.Linq.Enumerable.ThenByDescending<TElement, string>((Enum as System.Linq.IOrderedEnumerable<TElement>), keyFunc);
					}
				}
				else if (isAscending)
				{
					Enum = System.Linq.Enumerable.OrderBy<TElement, string>(Enum, keyFunc);
				}
				else
				{
					Enum = System.Linq.Enumerable.OrderByDescending<TElement, string>(Enum, keyFunc);
				}
			}
			
			/// <summary>
			/// Same list shape as BaseSortRuleA.BuildSteps, except the first entry is BaseSortRuleA
			/// with all flags false in place of this rule.
			/// </summary>
			protected override void BuildSteps() {
				System.Collections.Generic.List<AppendResult> rules;
				AppendResult rule;
				rules = new System.Collections.Generic.List<AppendResult>(new AppendResult[8] {
							new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false), 
							new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true), 
							new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false), 
							new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false), 
							new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true), 
							new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true), 
							new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true), 
							new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)});
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[15] {
								new AppInfoGrid.DetailColumnSet<ItemType>(false, false, false, true), 
								new AppInfoGrid.CreatedColumn<ItemType>(false, false, false, true), 
								new AppInfoGrid.AccessColumn<ItemType>(true, false, false, true), 
								new AppInfoGrid.CompactColumnSet2<ItemType>(true, true, true, false), 
								new AppInfoGrid.CountColumn<ItemType>(true, false, false, false), 
								new AppInfoGrid.CompressedFolderItem<ItemType>(true, true, false, true), 
								new AppInfoGrid.CompactMenuBuilder<ItemType>(false, false, true, false), 
								new AppInfoGrid.DetailMenuBuilder<ItemType>(false, false, true, false), 
								new AppInfoGrid.ExtendedSortRuleI<ItemType>(false, false, false, false), 
								new AppInfoGrid.ExtendedSortRuleJ<ItemType>(true, true, true, false), 
								new AppInfoGrid.DefaultCatalog<ItemType>(true, true, true, false), 
								new AppInfoGrid.ExtendedColumnSet<ItemType>(true, true, false, false), 
								new AppInfoGrid.CompactColumnSet<ItemType>(true, true, false, false), 
								new AppInfoGrid.AdminItem<ItemType>(true, true, false, false), 
								new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					rules.AddRange(new AppendResult[1] {
								new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)});
				}
				// Clears DisableDefaultSort on every listed rule, and adds at most one GroupMarker
				// taken from SortSource.Criteria.
				if ((this.DisableDefaultSort == false)) {
					foreach (AppendResult item in rules) {
						rule = item;
						rule.DisableDefaultSort = false;
					}
					if ((this.SortSource != null)) {
						foreach (AppendResult criterion in this.SortSource.Criteria) {
							rule = criterion;
							if ((rule is GroupMarker)) {
								rules.Add(rule);
								break;
							}
						}
					}
				}
				this.Items = rules.ToArray();
			}
		}
		
		public partial class AppVersionSorter<ItemType> : AppendResult {
			
			/// <summary>
			/// Parameterless form used by CreateNew. This rule is named "AppVersion" and orders by
			/// the string member "__1507389540".
			/// </summary>
			public AppVersionSorter() {
			}
			
			public AppVersionSorter(bool isFileAttribute, bool isSet, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			
			public AppVersionSorter(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			public override AppendResult CreateNew() {
				return new AppInfoGrid.AppVersionSorter<ItemType>();
			}
			
			public override string Name {
				get {
					return "AppVersion";
				}
			}
			
			public override string Property {
				get {
					return "__1507389540";
				}
			}
			
			/// <summary>
			/// Always null, and assignment has no effect. Chaining goes through NextRule.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}
				set {
				}
			}
			
			/// <summary>
			/// Appends this key, then follows NextRule from the returned rule while succeeded stays
			/// true.
			/// </summary>
			public override void ApplyChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded) {
				AppendResult last;
				this.Append<TElement>(ref Enum, out last, out succeeded);
				if (((last.NextRule != null) 
							&& succeeded)) {
					last.NextRule.ApplyChain<TElement>(ref Enum, out succeeded);
				}
			}
			
			/// <summary>
			/// Forwards with a null direction, so the rule's DefaultAscending picks the sort order.
			/// </summary>
			public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded) {
				this.Append<TElement>(ref Enum, default(System.Nullable<bool>), out last, out succeeded);
			}
		}
	}
}
