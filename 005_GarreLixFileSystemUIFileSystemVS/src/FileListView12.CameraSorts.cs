/*
 * Orders file-list items by one string member per sort step, where each nested generic class is
 * one step that rewrites a sequence passed by reference. Each Append chooses between Queryable and
 * Enumerable, and between OrderBy and ThenBy, based on what the incoming sequence already is, so
 * running several steps in turn gives a primary key followed by tie-breakers. ContinueSort applies
 * one step and then follows result.NextStep while proceed stays true. The parameter-taking Append
 * stores its ParameterExpression in SortContext.CachedParameter, and the direction-only Append
 * reads that value and SortContext.CachedMemberSource, so the former must run first when a step
 * must reuse that parameter. BuildColumns fills Items with new instances of sibling steps, partly
 * gated on FileSystemSyncView.IsInitialized, and may append a GroupMarker taken from ColumnSource.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	
	
	public partial class FileListView12 : global::System.Windows.DependencyObject, IPagedDocument {
		public partial class CameraManufacturerColumn<ItemType> : AppendResult {
			/// <summary>
			/// Sorts Enum in place by the string member "__1572714342", read through an expression
			/// tree built on the cached parameter or on a new one. result is set to this, so a
			/// caller that walks result.NextStep continues from this step. proceed is set true
			/// before any work.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> direction, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascending;
				// A null direction falls back to DefaultAscending. For example, direction null
				// with DefaultAscending false gives a descending sort, while an explicit true or
				// false always overrides the default.
				ascending = ((direction == null)? DefaultAscending : ((bool)direction));
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> exprLambda;
				global::System.Linq.Expressions.ParameterExpression exprParam;
				// Reusing SortContext.CachedParameter lets this lambda bind the same
				// ParameterExpression as earlier ones. When the cache is empty, a new parameter of
				// type ItemType named "d" is made but only kept in the local, so SortContext is
				// not updated by this overload.
				exprParam = ((SortContext.CachedParameter == null)? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
				// With no cached member source, the member is read straight off the parameter.
				// Otherwise it is read off CachedMemberSource while the lambda still binds
				// exprParam, so that source must be built over the same parameter or compiling the
				// lambda fails.
				if ((SortContext.CachedMemberSource == null)) {
					// The as-cast yields a typed lambda only when ItemType equals TElement and the
					// member is a string. If either differs, exprLambda is null and the Compile
					// call below throws NullReferenceException. PropertyOrField itself throws
					// ArgumentException when ItemType has no member of that name.
					exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exprParam, "__1572714342"), exprParam)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				}
				else {
					exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1572714342"), exprParam)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				}
				global::System.Func<TElement, string> keySelector;
				// The compiled delegate feeds only the two Enumerable branches. The Queryable
				// branches pass the expression tree itself, so a LINQ provider can translate the
				// member access rather than run it in memory.
				keySelector = exprLambda.Compile();
				// Many queryable sources implement IOrderedQueryable before any sort is applied,
				// so the type test alone cannot tell ordered from unordered. Checking that the
				// query's Expression.Type is IOrderedQueryable<TElement>, which is what
				// Queryable.OrderBy and ThenBy produce, confirms a prior ordering call and so
				// permits ThenBy.
				if ((Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))) {
					if (ascending) {
						// ThenBy keeps every earlier key as higher priority: rows already ordered
						// by another column are reordered by this member only among themselves
						// where those earlier keys tie.
						Enum = global::System.Linq.Queryable.ThenBy((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.ThenByDescending((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IQueryable<TElement>)) {
					// A queryable with no prior ordering call gets OrderBy, making this member the
					// primary key of the query expression.
					if (ascending) {
						Enum = global::System.Linq.Queryable.OrderBy((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.OrderByDescending((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IOrderedEnumerable<TElement>)) {
					// An in-memory sequence already sorted by an earlier step gets ThenBy, so this
					// member only breaks ties. For example, names b, a, a sorted first give a, a,
					// b, and this key then orders just the two a rows.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.ThenBy((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.ThenByDescending((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
				}
				else {
					// Any other sequence, such as a list or array, gets a new OrderBy. That sort
					// is stable and uses the default string comparer, so null keys come before
					// non-null ones when ascending.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.OrderBy(Enum, keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, keySelector);
					}
				}
			}
			
			/// <summary>
			/// Variant where the caller supplies both the lambda parameter and the expression from
			/// which the member is read; source may be the parameter itself or any expression built
			/// on it. CachedMemberSource is neither read nor changed here; only CachedParameter is
			/// written.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> direction, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascending;
				ascending = ((direction == null)? DefaultAscending : ((bool)direction));
				// This write outlives the call. A later direction-only Append that reads the same
				// SortContext binds this parameter instead of creating a new one, which is why the
				// call order between the two overloads matters.
				SortContext.CachedParameter = parameter;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> exprLambda;
				// The member is read from source whatever the cache holds, and the lambda binds
				// the given parameter, so source must be rooted in that parameter. exprLambda is
				// non-null only when parameter is of type TElement and the member is a string.
				exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "__1572714342"), parameter)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				global::System.Func<TElement, string> keySelector;
				keySelector = exprLambda.Compile();
				// ThenBy is used only when the query's own expression type proves an earlier
				// OrderBy or ThenBy; implementing IOrderedQueryable is not enough on its own.
				if ((Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))) {
					if (ascending) {
						Enum = global::System.Linq.Queryable.ThenBy((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.ThenByDescending((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IQueryable<TElement>)) {
					// For example, xs.AsQueryable() passes the IOrderedQueryable type test, but
					// its expression is a constant whose type is not IOrderedQueryable<TElement>.
					// It therefore lands here and receives OrderBy rather than ThenBy.
					if (ascending) {
						Enum = global::System.Linq.Queryable.OrderBy((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.OrderByDescending((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IOrderedEnumerable<TElement>)) {
					// An IOrderedEnumerable can come from the fallback branch of a previous step,
					// so two in-memory steps run in turn produce OrderBy by the first key and
					// ThenBy by the second.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.ThenBy((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.ThenByDescending((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
				}
				else {
					// Arrays, lists and other plain sequences reach this branch, and any ordering
					// they already had is replaced by this member as the only key.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.OrderBy(Enum, keySelector);
					}
					else {
						// Descending order reverses the key comparison, but rows with equal keys
						// keep their input order because the sort is stable.
						Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, keySelector);
					}
				}
			}
			
			/// <summary>
			/// Rebuilds Items from scratch. Every sibling step except this class is instantiated in
			/// a fixed order, more are added when FileSystemSyncView.IsInitialized is true, and a
			/// GroupMarker may be appended last. Worked count: 9 unconditional steps, plus 8, 15
			/// and 1 in the gated blocks, gives 33 steps when initialized and 9 otherwise, plus at
			/// most one GroupMarker.
			/// </summary>
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult> steps;
				AppendResult step;
				steps = new global::System.Collections.Generic.List<AppendResult>();
				// Passing a one-element array to AddRange has the same effect as Add. The position
				// in this sequence is the position in Items. NameColumn is the only unconditional
				// entry built with all four arguments false.
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.NameColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.NameColumn<ItemType>(false, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraModelColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraModelColumn<ItemType>(true, false, false, false)});
				// For ApertureSort, the four arguments set IsFileAttribute, IsSet, IsRequired and
				// IsNegated in that order, so (true, false, false, false) sets only
				// IsFileAttribute. GpsAltitudeRefSort's four-argument constructor uses the same
				// order.
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureSort<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureSort<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.GpsAltitudeRefSort<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.BookmarkItem<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.BookmarkItem<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion4<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion6<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion7<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
				// When this flag is false, none of the 24 steps in the three gated blocks is
				// added, and Items holds only the nine entries above plus a possible GroupMarker.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SizeColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SizeColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DateColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DateColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TypeColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TypeColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ArchiveNode<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ArchiveNode<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.OwnerColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.OwnerColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PathColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PathColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightSort<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightSort<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ModifiedColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
				}
				if (FileSystemSyncView.IsInitialized) {
					// Order within this block is the order in Items, so inserting a step here
					// shifts the index of every later step, including the trailing GroupMarker.
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn2<ItemType>(false, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn<ItemType>(false, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureColumn<ItemType>(true, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn2<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion20<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TagColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TagColumn<ItemType>(true, true, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.AccessColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.AccessColumn<ItemType>(false, false, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn<ItemType>(false, false, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn2<ItemType>(false, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn2<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CardView<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CardView<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DefaultColumnSet<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DefaultColumnSet<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraOwnerSort<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					// ExifSortCriterion31 is the only step built with three arguments. In the
					// three-argument constructors in this file, that form sets IsFileAttribute,
					// IsSet and IsNegated and leaves IsRequired at its default.
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion31<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
				}
				// When this step's own DisableDefaultSort is false, every collected step has
				// DisableDefaultSort cleared regardless of how it was built, and a GroupMarker may
				// be appended. When it is true, the steps keep their flags as built and no marker
				// is added.
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in steps) {
						step = item;
						step.DisableDefaultSort = false;
					}
					if ((this.ColumnSource != null)) {
						// The loop stops at the first GroupMarker, so Items gains at most one even
						// if Columns holds several. If ColumnSource is null or has no marker,
						// Items ends with ExifSortCriterion31 or, when not initialized,
						// ExifSortCriterion7.
						foreach (AppendResult column in this.ColumnSource.Columns) {
							step = column;
							if ((step is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)) {
								steps.Add(step);
								break;
							}
						}
					}
				}
				// Each call replaces Items with a new array of newly constructed steps, so
				// settings made on the previous Items entries do not carry over.
				this.Items = steps.ToArray();
			}
		}
		
		/// <summary>
		/// Sort step keyed on the string member "_1335598681" whose Name reports "GPSAltitude". It
		/// orders sequences the same way as the other steps in this file and lists its siblings in
		/// BuildColumns.
		/// </summary>
		public class ApertureSort<ItemType> : AppendResult {
			/// <summary>
			/// Leaves every flag at its default value; Clone builds its result through this
			/// constructor.
			/// </summary>
			public ApertureSort() {
			}
			
			/// <summary>
			/// IsRequired is not assigned by this form, so it keeps whatever default the base class
			/// gives it.
			/// </summary>
			public ApertureSort(bool isFileAttribute, bool isSet, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// Sets all four flags; this is the form BuildColumns uses when sibling steps create an
			/// ApertureSort.
			/// </summary>
			public ApertureSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// The result is a new ApertureSort made by the parameterless constructor, so this
			/// instance's IsFileAttribute, IsSet, IsRequired and IsNegated are not carried over and
			/// start at their defaults.
			/// </summary>
			public override AppendResult Clone() {
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureSort<ItemType>();
			}
			
			public override string Name {
				get {
					return "GPSAltitude";
				}
			}
			
			/// <summary>
			/// Returns the same member name that every Append overload of this class passes to
			/// PropertyOrField. If one is changed without the others, Property names a different
			/// member from the one used as the sort key.
			/// </summary>
			public override string Property {
				get {
					return "_1335598681";
				}
			}
			
			/// <summary>
			/// Assignments are discarded and the getter returns null; ContinueSort follows
			/// result.NextStep, not this property.
			/// </summary>
			public override AppendResult Next {
				set {
				}
				get {
					return null;
				}
			}
			
			/// <summary>
			/// Sorts with the default direction, then recurses into result.NextStep while proceed
			/// is true. Every Append here sets proceed true and returns this, so the chain runs
			/// until a NextStep is null. For example, steps A then B on a list give OrderBy by A
			/// and then ThenBy by B.
			/// </summary>
			public override void ContinueSort<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				if (((result.NextStep != null) 
							&& proceed)) {
					result.NextStep.ContinueSort<TElement>(ref Enum, out proceed);
				}
			}
			
			/// <summary>
			/// Supplies a null direction, which the overload below turns into DefaultAscending.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool proceed) {
				this.Append<TElement>(ref Enum, default(global::System.Nullable<bool>), out result, out proceed);
			}
			
			/// <summary>
			/// Same ordering logic as the other steps, keyed on "_1335598681". The lambda parameter
			/// comes from SortContext.CachedParameter when that is set, otherwise from a new
			/// parameter of type ItemType.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> direction, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascending;
				ascending = ((direction == null)? DefaultAscending : ((bool)direction));
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> exprLambda;
				global::System.Linq.Expressions.ParameterExpression exprParam;
				// A new parameter made here is not written back to SortContext, so two steps both
				// run through this overload with an empty cache each bind a separate parameter.
				exprParam = ((SortContext.CachedParameter == null)? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
				if ((SortContext.CachedMemberSource == null)) {
					exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exprParam, "_1335598681"), exprParam)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				}
				else {
					// CachedMemberSource takes priority over the bare parameter when it is set, so
					// this step reads its key from that source expression, which must be built on
					// exprParam.
					exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1335598681"), exprParam)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				}
				global::System.Func<TElement, string> keySelector;
				// Compile runs on every call. A null exprLambda, caused by a mismatch between
				// ItemType and TElement or a non-string member, throws here before Enum is
				// touched.
				keySelector = exprLambda.Compile();
				// The expression-type check separates a query already passed through OrderBy or
				// ThenBy from a source that merely implements IOrderedQueryable.
				if ((Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))) {
					if (ascending) {
						Enum = global::System.Linq.Queryable.ThenBy((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.ThenByDescending((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IQueryable<TElement>)) {
					// OrderBy on a query builds a call node whose type is
					// IOrderedQueryable<TElement>, so the next step to run sees the check above
					// pass and uses ThenBy.
					if (ascending) {
						Enum = global::System.Linq.Queryable.OrderBy((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.OrderByDescending((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IOrderedEnumerable<TElement>)) {
					// The earlier ordering stays primary; this key orders only the rows that tied
					// on it.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.ThenBy((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.ThenByDescending((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
				}
				else {
					// Plain sequences receive a fresh stable ordering by this key alone.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.OrderBy(Enum, keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, keySelector);
					}
				}
			}
			
			/// <summary>
			/// Caller-supplied parameter and source. The parameter is cached in SortContext for
			/// direction-only calls that follow, and the key is read from source regardless of
			/// CachedMemberSource.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> direction, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascending;
				ascending = ((direction == null)? DefaultAscending : ((bool)direction));
				// Written before the lambda is built, so the cache is updated even if
				// PropertyOrField or Compile throws further on.
				SortContext.CachedParameter = parameter;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> exprLambda;
				// source must be an expression over parameter; otherwise the lambda refers to a
				// parameter it does not declare, and Compile on the next line fails.
				exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "_1335598681"), parameter)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				global::System.Func<TElement, string> keySelector;
				keySelector = exprLambda.Compile();
				// Queryable branches receive the expression tree, so a provider sees a member
				// access rather than an opaque delegate.
				if ((Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))) {
					if (ascending) {
						Enum = global::System.Linq.Queryable.ThenBy((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.ThenByDescending((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IQueryable<TElement>)) {
					// Queryable.OrderByDescending also produces an IOrderedQueryable expression,
					// so a descending first step still lets a later step use ThenBy.
					if (ascending) {
						Enum = global::System.Linq.Queryable.OrderBy((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.OrderByDescending((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IOrderedEnumerable<TElement>)) {
					// Direction is chosen per step, so one step may sort ascending and a later one
					// descending on the same sequence.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.ThenBy((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.ThenByDescending((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
				}
				else {
					// Ascending order uses the default string comparer, under which a null key
					// sorts before any non-null string.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.OrderBy(Enum, keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, keySelector);
					}
				}
			}
			
			/// <summary>
			/// Same layout as CameraManufacturerColumn's list, except that CameraManufacturerColumn
			/// appears third and ApertureSort is absent, so each step lists every sibling but
			/// itself. When the flag is set, the count is again 33 steps before any GroupMarker.
			/// </summary>
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult> steps;
				AppendResult step;
				steps = new global::System.Collections.Generic.List<AppendResult>();
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.NameColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.NameColumn<ItemType>(false, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraModelColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraModelColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraManufacturerColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.GpsAltitudeRefSort<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.GpsAltitudeRefSort<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.BookmarkItem<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.BookmarkItem<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion4<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion6<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion7<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
				// Every step in this block is constructed anew on each call, so no instance is
				// shared between two Items arrays.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SizeColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SizeColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DateColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DateColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TypeColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TypeColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ArchiveNode<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ArchiveNode<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.OwnerColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.OwnerColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PathColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PathColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightSort<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightSort<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ModifiedColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
				}
				// CheckColumn2, CheckColumn and ApertureColumn pass true as the fourth argument,
				// while AccessColumn and CommentColumn pass their only true in the third position.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn2<ItemType>(false, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn<ItemType>(false, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureColumn<ItemType>(true, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn2<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion20<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TagColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TagColumn<ItemType>(true, true, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.AccessColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.AccessColumn<ItemType>(false, false, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn<ItemType>(false, false, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn2<ItemType>(false, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn2<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CardView<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CardView<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DefaultColumnSet<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DefaultColumnSet<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraOwnerSort<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
				}
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion31<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
				}
				// Clearing DisableDefaultSort on the collected steps happens only here, after
				// every conditional block has run, so steps added by later code are not affected.
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in steps) {
						step = item;
						step.DisableDefaultSort = false;
					}
					if ((this.ColumnSource != null)) {
						// Columns is scanned in its own order, and the marker added is the first
						// one encountered there.
						foreach (AppendResult column in this.ColumnSource.Columns) {
							step = column;
							if ((step is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)) {
								steps.Add(step);
								break;
							}
						}
					}
				}
				// Items reflects the state of FileSystemSyncView.IsInitialized and ColumnSource at
				// the time of this call.
				this.Items = steps.ToArray();
			}
		}
		
		/// <summary>
		/// Sort step keyed on the string member "_1356778624" whose Name reports "GPSAltitudeRef".
		/// It shares the same ordering rules and sibling list layout as the steps above.
		/// </summary>
		public class GpsAltitudeRefSort<ItemType> : AppendResult {
			/// <summary>
			/// Parameterless form used by Clone; every flag keeps its default.
			/// </summary>
			public GpsAltitudeRefSort() {
			}
			
			/// <summary>
			/// IsRequired is left unassigned by this three-argument form.
			/// </summary>
			public GpsAltitudeRefSort(bool isFileAttribute, bool isSet, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// Four-argument form in the order IsFileAttribute, IsSet, IsRequired, IsNegated;
			/// sibling BuildColumns calls pass (true, false, false, false).
			/// </summary>
			public GpsAltitudeRefSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsRequired = isRequired;
				this.IsNegated = isNegated;
			}
			
			/// <summary>
			/// Returns a new instance with default flags; none of this instance's four flags are
			/// copied.
			/// </summary>
			public override AppendResult Clone() {
				return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.GpsAltitudeRefSort<ItemType>();
			}
			
			public override string Name {
				get {
					return "GPSAltitudeRef";
				}
			}
			
			/// <summary>
			/// Must match the member name used in the Append overloads below, since both name the
			/// key this step sorts by.
			/// </summary>
			public override string Property {
				get {
					return "_1356778624";
				}
			}
			
			/// <summary>
			/// Writes have no effect and reads give null, so links between steps must go through
			/// NextStep.
			/// </summary>
			public override AppendResult Next {
				set {
				}
				get {
					return null;
				}
			}
			
			/// <summary>
			/// Proceeds to result.NextStep only when it is non-null and proceed is true; since
			/// result is this, the chain depends on this step's own NextStep.
			/// </summary>
			public override void ContinueSort<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out bool proceed) {
				AppendResult result;
				this.Append<TElement>(ref Enum, out result, out proceed);
				if (((result.NextStep != null) 
							&& proceed)) {
					result.NextStep.ContinueSort<TElement>(ref Enum, out proceed);
				}
			}
			
			/// <summary>
			/// Forwards with a null direction, so DefaultAscending decides the order.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, out AppendResult result, out bool proceed) {
				this.Append<TElement>(ref Enum, default(global::System.Nullable<bool>), out result, out proceed);
			}
			
			/// <summary>
			/// Applies this step's key to Enum, using the tree form for queries and the compiled
			/// delegate for in-memory sequences.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> direction, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascending;
				ascending = ((direction == null)? DefaultAscending : ((bool)direction));
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> exprLambda;
				global::System.Linq.Expressions.ParameterExpression exprParam;
				// If a previous parameter-taking Append stored a parameter, that parameter is
				// reused here so that both keys bind the same expression variable.
				exprParam = ((SortContext.CachedParameter == null)? global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter);
				if ((SortContext.CachedMemberSource == null)) {
					exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(exprParam, "_1356778624"), exprParam)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				}
				else {
					// When a member source is cached, the key is that source's "_1356778624"
					// member rather than the parameter's own.
					exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_1356778624"), exprParam)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				}
				global::System.Func<TElement, string> keySelector;
				// A null lambda from the as-cast surfaces here as an exception, so ItemType and
				// TElement must be the same type.
				keySelector = exprLambda.Compile();
				// Only a prior ordering call lets ThenBy apply; any other query reaches the
				// OrderBy branch and this key becomes primary.
				if ((Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))) {
					if (ascending) {
						Enum = global::System.Linq.Queryable.ThenBy((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.ThenByDescending((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IQueryable<TElement>)) {
					// Starts the ordering of the query with this member as its first key.
					if (ascending) {
						Enum = global::System.Linq.Queryable.OrderBy((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.OrderByDescending((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IOrderedEnumerable<TElement>)) {
					// Adds this member as a secondary key after the in-memory ordering already
					// applied.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.ThenBy((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.ThenByDescending((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
				}
				else {
					// With no ordering before it, this step becomes the only key, and the stable
					// sort keeps tied rows in input order.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.OrderBy(Enum, keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, keySelector);
					}
				}
			}
			
			/// <summary>
			/// Stores parameter in SortContext.CachedParameter, then sorts by source's
			/// "_1356778624" member, using the same four-way choice of ordering method.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression source, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> direction, out AppendResult result, out bool proceed) {
				proceed = true;
				result = this;
				bool ascending;
				ascending = ((direction == null)? DefaultAscending : ((bool)direction));
				// Later direction-only calls will bind this parameter, so it must be the one the
				// rest of the sort chain's lambdas expect.
				SortContext.CachedParameter = parameter;
				global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>> exprLambda;
				// The lambda's body comes from source and its parameter from the caller, and the
				// two must agree for Compile to succeed.
				exprLambda = ((global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(source, "_1356778624"), parameter)) as global::System.Linq.Expressions.Expression<global::System.Func<TElement, string>>);
				global::System.Func<TElement, string> keySelector;
				keySelector = exprLambda.Compile();
				// The query's static expression type, rather than the runtime type of Enum,
				// decides whether an ordering already exists.
				if ((Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))) {
					if (ascending) {
						Enum = global::System.Linq.Queryable.ThenBy((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.ThenByDescending((Enum as global::System.Linq.IOrderedQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IQueryable<TElement>)) {
					// Taken for a fresh query from a source that implements IQueryable but whose
					// expression does not come from an ordering call.
					if (ascending) {
						Enum = global::System.Linq.Queryable.OrderBy((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
					else {
						Enum = global::System.Linq.Queryable.OrderByDescending((Enum as global::System.Linq.IQueryable<TElement>), exprLambda);
					}
				}
				else if ((Enum is global::System.Linq.IOrderedEnumerable<TElement>)) {
					// For example, after an earlier step sorts by name, files with the same name
					// are ordered here by this key.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.ThenBy((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.ThenByDescending((Enum as global::System.Linq.IOrderedEnumerable<TElement>), keySelector);
					}
				}
				else {
					// A descending sort on this branch lists larger keys first, with null keys
					// last, since null compares lowest.
					if (ascending) {
						Enum = global::System.Linq.Enumerable.OrderBy(Enum, keySelector);
					}
					else {
						Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, keySelector);
					}
				}
			}
			
			/// <summary>
			/// Lists every sibling step except GpsAltitudeRefSort, with ApertureSort in fourth
			/// place. The gating and GroupMarker rules match those of the other BuildColumns
			/// methods.
			/// </summary>
			protected override void BuildColumns() {
				global::System.Collections.Generic.List<AppendResult> steps;
				AppendResult step;
				steps = new global::System.Collections.Generic.List<AppendResult>();
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.NameColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.NameColumn<ItemType>(false, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraModelColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraModelColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraManufacturerColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraManufacturerColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureSort<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureSort<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.BookmarkItem<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.BookmarkItem<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion4<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion4<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightColumn<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightColumn<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion6<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion6<ItemType>(true, false, false, false)});
				steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion7<ItemType>[] {
							new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion7<ItemType>(true, false, false, false)});
				// Gated entries go after the nine unconditional ones, so their indices in Items
				// depend on the nine staying in place.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SizeColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SizeColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DateColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DateColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TypeColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TypeColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ArchiveNode<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ArchiveNode<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.OwnerColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.OwnerColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PathColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PathColumn<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightSort<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CopyrightSort<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ModifiedColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ModifiedColumn<ItemType>(true, true, false, false)});
				}
				// Fifteen entries are added in this block, the largest group, and all of them are
				// skipped when FileSystemSyncView.IsInitialized is false.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn2<ItemType>(false, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CheckColumn<ItemType>(false, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ApertureColumn<ItemType>(true, false, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn2<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion20<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion20<ItemType>(true, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TagColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TagColumn<ItemType>(true, true, false, true)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.AccessColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.AccessColumn<ItemType>(false, false, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn<ItemType>(false, false, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CommentColumn2<ItemType>(false, false, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn2<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn2<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CardView<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CardView<ItemType>(true, true, true, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DefaultColumnSet<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.DefaultColumnSet<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ActionColumn<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ChecksumColumn<ItemType>(true, true, false, false)});
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraOwnerSort<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.CameraOwnerSort<ItemType>(true, true, false, true)});
				}
				// The single ExifSortCriterion31 step closes the list before any GroupMarker is
				// appended.
				if (FileSystemSyncView.IsInitialized) {
					steps.AddRange(new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion31<ItemType>[] {
								new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.ExifSortCriterion31<ItemType>(false, false, false)});
				}
				// The marker search runs only under this same condition, so a step with
				// DisableDefaultSort set never gets a GroupMarker in its Items.
				if (!this.DisableDefaultSort) {
					foreach (AppendResult item in steps) {
						step = item;
						step.DisableDefaultSort = false;
					}
					if ((this.ColumnSource != null)) {
						foreach (AppendResult column in this.ColumnSource.Columns) {
							step = column;
							if ((step is global::GarreLix.FileSystem.UI.FileSystemVShellDB.GroupMarker)) {
								steps.Add(step);
								break;
							}
						}
					}
				}
				// Converting to an array fixes the length of Items at the number of steps
				// collected above.
				this.Items = steps.ToArray();
			}
		}
		
		public partial class BookmarkItem<ItemType> : AppendResult {
			/// <summary>
			/// Parameterless form; all flags keep their defaults.
			/// </summary>
			public BookmarkItem() {
			}
			
			/// <summary>
			/// Three-argument form: sets IsFileAttribute, IsSet and IsNegated and leaves IsRequired
			/// unassigned, matching the three-argument constructors of the other steps in this
			/// file.
			/// </summary>
			public BookmarkItem(bool isFileAttribute, bool isSet, bool isNegated) {
				this.IsFileAttribute = isFileAttribute;
				this.IsSet = isSet;
				this.IsNegated = isNegated;
			}
		}
	}
}
