/*
 * Supplies sort steps for a file list. Each step orders a sequence by one member, reads that
 * member through a LINQ expression built at run time, and hands back the reordered sequence
 * through a ref parameter. The direction comes from an optional override or else DefaultAscending.
 * A step adds its key as a tie-breaker when the input is already ordered and starts a new ordering
 * otherwise, using the expression tree for IQueryable input and a compiled delegate for in-memory
 * input. Steps share SortContext: the explicit-parameter overload stores its parameter there for
 * the other overloads. ApplyTo walks NextNode links, and BuildFilters fills Items with an ordered
 * step list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class FileListView10 : System.Windows.DependencyObject, IPagedDocument {
public partial class AccessedSort<ItemType> : AppendResult {
	/// <summary>
	/// Orders by the int member SortKey read from Source, an expression over ParameterExpr that can
	/// reach a member nested inside the element. ParameterExpr must be typed as TElement and
	/// SortKey must be an int; otherwise the as cast yields null instead of a usable lambda.
	/// </summary>
	public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression Source, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		// Succeeded starts true and Last points at this step, so a caller chaining through Last
		// continues from here.
		Succeeded = true;
		Last = this;
			// An override of true or false forces the direction for this call only; null falls
			// back to DefaultAscending.
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
				
			// The parameter is cached in shared SortContext before the lambda is built, so later
			// Append calls without an explicit parameter build over this same parameter.
			// CachedMemberSource is not touched here.
			SortContext.CachedParameter = ParameterExpr;
			var Expr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Source, "SortKey"), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Int32>>;
			// The compiled delegate serves the in-memory branches, while the query branches pass
			// the expression tree so a query provider can translate it.
			var ExprFunc = Expr.Compile();

			// Being an IOrderedQueryable is not enough to chain, because the EnumerableQuery
			// returned by AsQueryable implements that interface before any OrderBy. Checking that
			// the query's own expression has type IOrderedQueryable confirms that its last
			// operator was an ordering. For example, list.AsQueryable() fails this test and falls
			// through to OrderBy, and so does an ordered query followed by Where.
			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				// ThenBy keeps the earlier ordering and uses this key only among items whose
				// earlier keys are equal.
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				// Any other query gets a fresh OrderBy, which makes this key the primary one.
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				// An in-memory sequence already produced by OrderBy or ThenBy takes the compiled
				// key as a tie-breaker.
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				// A plain enumerable such as a List starts a new ordering; LINQ to Objects sorts
				// lazily when the result is enumerated and keeps equal keys in their input order.
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
	/// <summary>
	/// Rebuilds Items from new step instances on every call, so nothing set on earlier steps
	/// carries over. The array order is the order the steps take in Items. This fixed list holds 15
	/// steps and leaves out AccessedSort itself.
	/// </summary>
	protected override void BuildFilters() {
		System.Collections.Generic.List<AppendResult> list;
		// Scratch variable shared by both loops below.
		AppendResult item;
		
		AppendResult[] steps;
		// Each step receives four flags through its constructor; for the classes shown in this
		// file they set IsFileAttribute, IsSet, IsRequired and IsNegated in that order.
		steps = new AppendResult[] {
			new FileListView10.BasicFilter<ItemType>(false, false, false, false)
			,
			new FileListView10.DateSort<ItemType>(false, false, false, true)
			,
			new FileListView10.HiddenFilter<ItemType>(false, false, false, true)
			,
			new FileListView10.FolderFilter<ItemType>(true, false, false, true)
			,
			new FileListView10.ExtensionSort<ItemType>(true, true, true, false)
			,
			new FileListView10.ArchiveFilter2<ItemType>(true, false, false, false)
			,
			new FileListView10.CreateTimeSort<ItemType>(true, true, false, true)
			,
			new FileListView10.FileExistsFilter<ItemType>(false, false, true, false)
			,
			new FileListView10.CreatedSort<ItemType>(false, false, true, false)
			,
			new FileListView10.AttributeSort<ItemType>(true, true, true, false)
			,
			new FileListView10.EncryptedSort<ItemType>(true, true, true, false)
			,
			new FileListView10.DateSortRule<ItemType>(true, true, false, false)
			,
			new FileListView10.CompressedFilter<ItemType>(true, true, false, false)
			,
			new FileListView10.ChecksumSort<ItemType>(true, true, false, false)
			,
			new FileListView10.LastWriteRule<ItemType>(true, true, false, true)
		};
		// Copying into a List lets the optional steps be appended after the fixed ones.
		list = new System.Collections.Generic.List<AppendResult>(steps);
			
	        // ArchiveSort joins only while FileSystemSyncView reports that it is initialized, and
	        // it becomes the 16th entry. Because it is added before the reset loop, that loop
	        // reaches it too.
	        if (FileSystemSyncView.IsInitialized) {
		list.AddRange(new AppendResult[] { new FileListView10.ArchiveSort<ItemType>(false, false, false) });
	        }
			// When this step does not disable default sorting, DisableDefaultSort is cleared on
			// every listed step.
			if (!DisableDefaultSort) {
				foreach (var entry in list)
					(item = entry).DisableDefaultSort = false;

				// At most one column is taken from ColumnSource: the first GroupMarker goes to the
				// end of the list. It is added after the reset loop, so its own DisableDefaultSort
				// keeps its value. A null ColumnSource skips this step. With ArchiveSort present,
				// the GroupMarker becomes entry 17.
				if (ColumnSource != null) {
					foreach (var column in ColumnSource.Columns)
						if ((item = column) is GroupMarker) {
							list.Add(item);
							// Stopping at the first match keeps any later GroupMarker columns out.
							break;
						}
				}
			}
				
			// Items is replaced with a new array, so anything holding the old Items keeps the old
			// step set.
			Items = list.ToArray();
	}
}
/// <summary>
/// Sort step keyed on the nullable bool member ArchiveProperty; its ordering branches match
/// AccessedSort.Append.
/// </summary>
public class ArchiveFilter<ItemType> : AppendResult {
	/// <summary>
	/// Leaves every flag at its default; Clone relies on this form.
	/// </summary>
	public ArchiveFilter() {
	}
	/// <summary>
	/// The three-flag form leaves IsRequired at its default.
	/// </summary>
	public ArchiveFilter(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated) {
		IsFileAttribute = isFileAttribute;
		IsSet = isSet;
		IsNegated = isNegated; 
	}
	public ArchiveFilter(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated) {
		IsFileAttribute = isFileAttribute;
		IsSet = isSet;
		IsRequired   = isRequired;
		IsNegated = isNegated; 
	}
	/// <summary>
	/// The copy is built by the parameterless constructor, so flags set through the other
	/// constructors are not carried into it.
	/// </summary>
	public override AppendResult Clone() { return new FileListView10.ArchiveFilter<ItemType>(); }
	public override System.String Name { get { return "IsArchive"; } }
	public override System.String Property { get { return "ArchiveProperty"; } }
	/// <summary>
	/// Next always reads as null and discards assignments; ApplyTo chains through NextNode instead.
	/// </summary>
	public override AppendResult Next { get { return null; } set { } }
	/// <summary>
	/// Runs this step with no direction override and then, if the step succeeded and has a
	/// NextNode, passes the same ref sequence to that node's ApplyTo. Since Append sets Last to
	/// this, the walk follows this step's own NextNode, and each later key nests under the earlier
	/// ones through ThenBy.
	/// </summary>
	public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean Succeeded) {		
		AppendResult last;
		Append<TElement>(ref Enum, out last, out Succeeded);		
		if (!(last.NextNode == null || !Succeeded))
			last.NextNode.ApplyTo<TElement>(ref Enum, out Succeeded);
	}
	/// <summary>
	/// A null override leaves the direction to DefaultAscending.
	/// </summary>
	public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Last, out System.Boolean Succeeded) {
		Append<TElement>(ref Enum, default(System.Nullable<System.Boolean>), out Last, out Succeeded);
	}
	public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		Succeeded = true;
		Last = this;
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
			// Reuses the parameter cached in SortContext when one is set, or else makes a new one
			// named d of type ItemType. The lambda is cast over TElement, so ItemType must equal
			// TElement when no parameter is cached.
			var Param = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
			// When CachedMemberSource is set, the member is read from that cached expression
			// rather than from the parameter directly. That expression must be built over the same
			// parameter, or compiling fails with an unbound variable.
			var Expr = SortContext.CachedMemberSource == null ?
				System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Param, "ArchiveProperty"), 
						new System.Linq.Expressions.ParameterExpression[] { Param }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>
				:
				System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "ArchiveProperty"), 
						new System.Linq.Expressions.ParameterExpression[] { Param }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
			// Compiled on every call, even when only the expression tree is used.
			var ExprFunc = Expr.Compile();

			// Same choice as in AccessedSort: ThenBy is used only when the query's last operator
			// produced an ordering.
			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				// An unordered query, or one whose last operator was not an ordering, starts over
				// with this key as the primary key.
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				// Compiled key as a tie-breaker for an in-memory ordered sequence.
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				// Fresh, lazy, stable in-memory ordering.
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
	/// <summary>
	/// Caches ParameterExpr for later calls and then orders by ArchiveProperty read from Source,
	/// which must yield a nullable bool.
	/// </summary>
	public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression Source, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		Succeeded = true;
		Last = this;
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
				
			// Later overloads without a parameter pick this value up.
			SortContext.CachedParameter = ParameterExpr;
			var Expr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Source, "ArchiveProperty"), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
			var ExprFunc = Expr.Compile();

			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
	/// <summary>
	/// This list holds 16 fixed steps, including both AccessedSort and AttributeSort but not
	/// ArchiveFilter. The optional ArchiveSort and GroupMarker handling matches
	/// AccessedSort.BuildFilters.
	/// </summary>
	protected override void BuildFilters() {
		System.Collections.Generic.List<AppendResult> list;
		AppendResult item;
		
		AppendResult[] steps;
		steps = new AppendResult[] {
			new FileListView10.BasicFilter<ItemType>(false, false, false, false)
			,
			new FileListView10.DateSort<ItemType>(false, false, false, true)
			,
			new FileListView10.HiddenFilter<ItemType>(false, false, false, true)
			,
			new FileListView10.FolderFilter<ItemType>(true, false, false, true)
			,
			new FileListView10.ExtensionSort<ItemType>(true, true, true, false)
			,
			new FileListView10.ArchiveFilter2<ItemType>(true, false, false, false)
			,
			new FileListView10.CreateTimeSort<ItemType>(true, true, false, true)
			,
			new FileListView10.FileExistsFilter<ItemType>(false, false, true, false)
			,
			new FileListView10.CreatedSort<ItemType>(false, false, true, false)
			,
			new FileListView10.AccessedSort<ItemType>(false, false, false, false)
			,
			new FileListView10.AttributeSort<ItemType>(true, true, true, false)
			,
			new FileListView10.EncryptedSort<ItemType>(true, true, true, false)
			,
			new FileListView10.DateSortRule<ItemType>(true, true, false, false)
			,
			new FileListView10.CompressedFilter<ItemType>(true, true, false, false)
			,
			new FileListView10.ChecksumSort<ItemType>(true, true, false, false)
			,
			new FileListView10.LastWriteRule<ItemType>(true, true, false, true)
		};
		list = new System.Collections.Generic.List<AppendResult>(steps);
			
	        // Optional 17th entry, added before the reset loop reaches the list.
	        if (FileSystemSyncView.IsInitialized) {
		list.AddRange(new AppendResult[] { new FileListView10.ArchiveSort<ItemType>(false, false, false) });
	        }
			// Clears DisableDefaultSort on each entry, ArchiveSort included.
			if (!DisableDefaultSort) {
				foreach (var entry in list)
					(item = entry).DisableDefaultSort = false;

				// Only the first GroupMarker column is appended, after the reset, so its flag
				// stays untouched.
				if (ColumnSource != null) {
					foreach (var column in ColumnSource.Columns)
						if ((item = column) is GroupMarker) {
							list.Add(item);
							break;
						}
				}
			}
				
			// New snapshot array on every call.
			Items = list.ToArray();
	}
}
/// <summary>
/// Sort step keyed on the nullable bool member CompressedProperty and reported under the name
/// IsCompressed; its structure follows ArchiveFilter.
/// </summary>
public class AttributeSort<ItemType> : AppendResult {
	public AttributeSort() {
	}
	public AttributeSort(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated) {
		IsFileAttribute = isFileAttribute;
		IsSet = isSet;
		IsNegated = isNegated; 
	}
	public AttributeSort(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated) {
		IsFileAttribute = isFileAttribute;
		IsSet = isSet;
		IsRequired   = isRequired;
		IsNegated = isNegated; 
	}
	/// <summary>
	/// Flags are not copied into the clone.
	/// </summary>
	public override AppendResult Clone() { return new FileListView10.AttributeSort<ItemType>(); }
	public override System.String Name { get { return "IsCompressed"; } }
	public override System.String Property { get { return "CompressedProperty"; } }
	/// <summary>
	/// Always null, and setting it has no effect.
	/// </summary>
	public override AppendResult Next { get { return null; } set { } }
	/// <summary>
	/// Applies this key, then continues down NextNode while Succeeded holds.
	/// </summary>
	public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean Succeeded) {		
		AppendResult last;
		Append<TElement>(ref Enum, out last, out Succeeded);		
		if (!(last.NextNode == null || !Succeeded))
			last.NextNode.ApplyTo<TElement>(ref Enum, out Succeeded);
	}
	public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Last, out System.Boolean Succeeded) {
		Append<TElement>(ref Enum, default(System.Nullable<System.Boolean>), out Last, out Succeeded);
	}
	public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		Succeeded = true;
		Last = this;
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
			// A cached parameter takes precedence; otherwise a fresh parameter of type ItemType is
			// made, and it must match TElement.
			var Param = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
			// CompressedProperty must be a nullable bool for the cast to succeed, whether it is
			// read from the parameter or from CachedMemberSource.
			var Expr = SortContext.CachedMemberSource == null ?
				System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Param, "CompressedProperty"), 
						new System.Linq.Expressions.ParameterExpression[] { Param }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>
				:
				System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "CompressedProperty"), 
						new System.Linq.Expressions.ParameterExpression[] { Param }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
			var ExprFunc = Expr.Compile();

			// Chains with ThenBy only when the query's last operator was an ordering.
			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				// A plain sequence starts a new ordering here.
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
	public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression Source, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		Succeeded = true;
		Last = this;
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
				
			// Caches the parameter for later overloads before the lambda is built.
			SortContext.CachedParameter = ParameterExpr;
			var Expr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Source, "CompressedProperty"), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
			var ExprFunc = Expr.Compile();

			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
	/// <summary>
	/// These 15 fixed steps leave out AttributeSort itself, and the optional ArchiveSort can raise
	/// the count to 16.
	/// </summary>
	protected override void BuildFilters() {
		System.Collections.Generic.List<AppendResult> list;
		AppendResult item;
		
		AppendResult[] steps;
		steps = new AppendResult[] {
			new FileListView10.BasicFilter<ItemType>(false, false, false, false)
			,
			new FileListView10.DateSort<ItemType>(false, false, false, true)
			,
			new FileListView10.HiddenFilter<ItemType>(false, false, false, true)
			,
			new FileListView10.FolderFilter<ItemType>(true, false, false, true)
			,
			new FileListView10.ExtensionSort<ItemType>(true, true, true, false)
			,
			new FileListView10.ArchiveFilter2<ItemType>(true, false, false, false)
			,
			new FileListView10.CreateTimeSort<ItemType>(true, true, false, true)
			,
			new FileListView10.FileExistsFilter<ItemType>(false, false, true, false)
			,
			new FileListView10.CreatedSort<ItemType>(false, false, true, false)
			,
			new FileListView10.AccessedSort<ItemType>(false, false, false, false)
			,
			new FileListView10.EncryptedSort<ItemType>(true, true, true, false)
			,
			new FileListView10.DateSortRule<ItemType>(true, true, false, false)
			,
			new FileListView10.CompressedFilter<ItemType>(true, true, false, false)
			,
			new FileListView10.ChecksumSort<ItemType>(true, true, false, false)
			,
			new FileListView10.LastWriteRule<ItemType>(true, true, false, true)
		};
		list = new System.Collections.Generic.List<AppendResult>(steps);
			
	        // Added only while FileSystemSyncView reports that it is initialized.
	        if (FileSystemSyncView.IsInitialized) {
		list.AddRange(new AppendResult[] { new FileListView10.ArchiveSort<ItemType>(false, false, false) });
	        }
			if (!DisableDefaultSort) {
				foreach (var entry in list)
					(item = entry).DisableDefaultSort = false;

				// A null ColumnSource leaves the list without a GroupMarker.
				if (ColumnSource != null) {
					foreach (var column in ColumnSource.Columns)
						if ((item = column) is GroupMarker) {
							list.Add(item);
							break;
						}
				}
			}
				
			Items = list.ToArray();
	}
}
public partial class DefaultColumnSet<ItemType> : AppendResult {
	/// <summary>
	/// Sort step keyed on the nullable bool member DeviceProperty under the name IsDevice; this
	/// constructor leaves all flags at their defaults.
	/// </summary>
	public DefaultColumnSet() {
	}
	public DefaultColumnSet(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isNegated) {
		IsFileAttribute = isFileAttribute;
		IsSet = isSet;
		IsNegated = isNegated; 
	}
	/// <summary>
	/// Sets all four flags; the three-flag form above leaves IsRequired at its default.
	/// </summary>
	public DefaultColumnSet(System.Boolean isFileAttribute, System.Boolean isSet, System.Boolean isRequired, System.Boolean isNegated) {
		IsFileAttribute = isFileAttribute;
		IsSet = isSet;
		IsRequired   = isRequired;
		IsNegated = isNegated; 
	}
	/// <summary>
	/// The clone starts from default flags.
	/// </summary>
	public override AppendResult Clone() { return new FileListView10.DefaultColumnSet<ItemType>(); }
	public override System.String Name { get { return "IsDevice"; } }
	public override System.String Property { get { return "DeviceProperty"; } }
	/// <summary>
	/// Reads as null and ignores assignment; chaining goes through NextNode.
	/// </summary>
	public override AppendResult Next { get { return null; } set { } }
	/// <summary>
	/// Stops the walk as soon as a step reports failure or a step has no NextNode.
	/// </summary>
	public override void ApplyTo<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out System.Boolean Succeeded) {		
		AppendResult last;
		Append<TElement>(ref Enum, out last, out Succeeded);		
		if (!(last.NextNode == null || !Succeeded))
			last.NextNode.ApplyTo<TElement>(ref Enum, out Succeeded);
	}
	public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult Last, out System.Boolean Succeeded) {
		Append<TElement>(ref Enum, default(System.Nullable<System.Boolean>), out Last, out Succeeded);
	}
	public override void Append<TElement>(ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		Succeeded = true;
		Last = this;
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
			// When no parameter is cached, the new parameter is typed as ItemType, which must
			// equal TElement for the cast below.
			var Param = SortContext.CachedParameter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
			// Reads DeviceProperty from CachedMemberSource when it is set, which lets the key come
			// from a nested object built over the same parameter.
			var Expr = SortContext.CachedMemberSource == null ?
				System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Param, "DeviceProperty"), 
						new System.Linq.Expressions.ParameterExpression[] { Param }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>
				:
				System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "DeviceProperty"), 
						new System.Linq.Expressions.ParameterExpression[] { Param }) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
			var ExprFunc = Expr.Compile();

			// Uses the expression tree for queries so the key can be translated; ThenBy applies
			// only after an actual ordering operator.
			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				// In-memory fallback: a new stable ordering that runs when the result is
				// enumerated.
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
	/// <summary>
	/// Orders by DeviceProperty read from Source and caches ParameterExpr for later parameterless
	/// overloads.
	/// </summary>
	public override void Append<TElement>(System.Linq.Expressions.ParameterExpression ParameterExpr, System.Linq.Expressions.Expression Source, ref System.Collections.Generic.IEnumerable<TElement> Enum, System.Nullable<System.Boolean> AscendingOverride, out AppendResult Last, out System.Boolean Succeeded) {
		Succeeded = true;
		Last = this;
			var Ascending = AscendingOverride.HasValue ? AscendingOverride.Value : DefaultAscending;
				
			SortContext.CachedParameter = ParameterExpr;
			var Expr = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.PropertyOrField(Source, "DeviceProperty"), ParameterExpr) as System.Linq.Expressions.Expression<System.Func<TElement, System.Nullable<System.Boolean>>>;
			var ExprFunc = Expr.Compile();

			// Same ThenBy test as the other steps: the query expression's type must itself be
			// IOrderedQueryable.
			if (Enum is System.Linq.IOrderedQueryable<TElement> && (Enum as System.Linq.IQueryable<TElement>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TElement>)) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenBy(Expr);
				else
					Enum = (Enum as System.Linq.IOrderedQueryable<TElement>).ThenByDescending(Expr);
			}
			else if (Enum is System.Linq.IQueryable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderBy(Expr);
				else
					Enum = (Enum as System.Linq.IQueryable<TElement>).OrderByDescending(Expr);
			}
			else if (Enum is System.Linq.IOrderedEnumerable<TElement>) {
				if (Ascending)
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenBy(ExprFunc);
				else
					Enum = (Enum as System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(ExprFunc);
			}
			else {
				
				// A plain sequence gets a fresh ordering on DeviceProperty.
				if (Ascending)
					Enum = Enum.OrderBy(ExprFunc);
				else
					Enum = Enum.OrderByDescending(ExprFunc);
			}
	}
}
}
}
