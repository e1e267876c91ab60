/*
 * Defines the nested column types of FileColumns, all of them AppendResult subclasses. Each one
 * fills its Items with a fixed, ordered list of the other column entries when it builds its
 * children or initializes its steps. Sibling entries are added only while
 * FileSystemSyncView.IsInitialized is true, so before that the list can hold at most a leading
 * ColumnEntry01 and one GroupMarker taken from ColumnSource. ContentUriColumn also works as a sort
 * step: Append turns a member access into a LINQ key selector and applies it as a first or a
 * follow-up ordering, depending on what the incoming sequence already is. Its two Append overloads
 * share state through SortContext, where the expression-taking overload stores the parameter that
 * the plain overload reuses later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileColumns : DependencyObject, IPagedDocument
	{
		public partial class ColumnEntry01<ItemType> : AppendResult {
			/// <summary>
			/// This builder differs from the others in one way: the list starts empty instead of
			/// with ColumnEntry01, so this entry never lists itself. Once initialized, the order is
			/// the fifteen entries ColumnEntry02 through ExportMenuItem, then ColumnEntry13, then
			/// at most one GroupMarker.
			/// </summary>
			protected override void BuildChildren() {
				// Built from an empty array, so the list has no items until the guarded blocks
				// below add them.
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{});
				
				AppendResult column;
				// Before the view is initialized, nothing is added here or in the next block, so
				// Items can end up empty or hold only a borrowed GroupMarker.
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<ItemType>
				(false, false, false, true), 

				new ColumnEntry03<ItemType>
				(false, false, false, true), 

				new ColumnEntry04<ItemType>
				(true, false, false, true), 

				new ColumnEntry05<ItemType>
				(true, true, true, false), 

				new ColumnEntry06<ItemType>
				(true, false, false, false), 

				new CheckColumn<ItemType>
				(true, true, false, true), 

				new ColumnEntry08<ItemType>
				(false, false, true, false), 

				new ColumnEntry09<ItemType>
				(false, false, true, false), 

				new ColumnEntry10<ItemType>
				(false, false, false, false), 

				new ColumnEntry11<ItemType>
				(true, true, true, false), 

				new ColumnEntry12<ItemType>
				(true, true, true, false), 

				new SearchColumnLayout<ItemType>
				(true, true, false, false), 

				new MoveMenuItem<ItemType>
				(true, true, false, false), 

				new FolderColumnLayout<ItemType>
				(true, true, false, false), 

				new ExportMenuItem<ItemType>
				(true, true, false, true)

				});
				}
				// This separate block runs after the main one, so ColumnEntry13 always comes right
				// after ExportMenuItem and before any GroupMarker.
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<ItemType>
				(false, false, false)
				});
				}
				// When this parent has default sorting enabled, every child is forced to match.
				// When the parent disables it, each child keeps whatever value its constructor
				// left.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					// Only the first GroupMarker found in ColumnSource.Columns is appended; the
					// break stops the search. The same instance is shared with ColumnSource, not
					// copied. A null ColumnSource skips this step.
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				// Items gets an array snapshot, so the local list can be discarded afterwards
				// without affecting the result.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// A sort step keyed on the member named __411199474. Its children are ColumnEntry01
		/// followed by every other entry, so it appears in no child list of its own.
		/// </summary>
		public class ContentUriColumn<TItem> : AppendResult {
			
			public ContentUriColumn() { }

			/// <summary>
			/// With this three-flag overload, IsRequired keeps whatever value the base class gives
			/// it.
			/// </summary>
			public ContentUriColumn(bool isFileAttribute, bool isSet, bool isNegated) {
				IsFileAttribute = isFileAttribute; 
				IsSet = isSet; 
				IsNegated = isNegated; 
			}

			public ContentUriColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
				IsFileAttribute = isFileAttribute; 
				IsSet = isSet; 
				IsRequired = isRequired; 
				IsNegated = isNegated; 
			}

			/// <summary>
			/// Returns a new default-constructed instance, so the flags passed to the other
			/// constructors are not carried over.
			/// </summary>
			public override AppendResult CreateInstance() { 
				return new FileColumns.ContentUriColumn<TItem>(); 
			}
			
			public override string Name {
				get {
					return "ContentUri";
				}
			}
			/// <summary>
			/// This is the same member name that both Append overloads read, so renaming one
			/// requires renaming the others.
			/// </summary>
			public override string Property {
				get {
					return "__411199474";
				}
			}
			/// <summary>
			/// Always reads as null and discards assignments, so chaining runs through the member
			/// used in ApplyAppendChain, not through Next.
			/// </summary>
			public override AppendResult Next {
				get {
					return null;
				}
				set { }
			}

			/// <summary>
			/// Applies this step and then walks on through a linked step, passing the same sequence
			/// by reference so that each step builds on the previous ordering.
			/// </summary>
			public override void ApplyAppendChain<T>(ref IEnumerable<T> Enum, out bool succeeded) {
				AppendResult next;
				// Append sets next to this instance, so the check below reads this instance's own
				// _909329986 member.
				Append(ref Enum, out next, out succeeded);
				// The recursion continues only when the step just applied succeeded. The Append
				// here always reports success, so in practice the walk stops when that member is
				// null.
				if(next._909329986 != null && succeeded) next._909329986.ApplyAppendChain<T>(ref Enum, out succeeded);
			
			}

			/// <summary>
			/// Passing null for the direction makes the main overload use DefaultAscending.
			/// </summary>
			public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool succeeded) {
				Append<T>(ref Enum, null, out result, out succeeded);
			}

			 /// <summary>
			 /// Applies this column's key to Enum and replaces Enum with the ordered result. Both
			 /// result and succeeded are set before any ordering call runs.
			 /// </summary>
			 public override void Append<T>(ref IEnumerable<T> Enum, bool? ascending, out AppendResult result, out bool succeeded) {
				 succeeded = true;

				 result = this;

				 // A null direction falls back to DefaultAscending. For example, null with
				 // DefaultAscending true sorts ascending, while an explicit false sorts descending
				 // whatever the default is.
				 bool isAscending = (ascending==null?DefaultAscending:(bool)ascending);

				 // The cached parameter is reused when present because a lambda must declare the
				 // same ParameterExpression instance that its body references. A member source
				 // built on the cached parameter would otherwise produce an invalid lambda.
				 ParameterExpression parameter =
					 SortContext.CachedParameter==null
					 ?Expression.Parameter(typeof(TItem), "d")
					 :SortContext.CachedParameter;
				 // The member is read from CachedMemberSource when one is set, which allows access
				 // through an intermediate member; otherwise it is read directly from the
				 // parameter.
				 Expression<Func<T, string>> keySelector =
					 Expression.Lambda(Expression.PropertyOrField(
						 SortContext.CachedMemberSource==null?(Expression)parameter:SortContext.CachedMemberSource,
						 "__411199474"), parameter)
					 as Expression<Func<T, string>>;
				 // The compiled delegate serves the in-memory paths, while the expression tree
				 // stays available for queryable sources so that a provider can translate it.
				 Func<T, string> compiledKeySelector = keySelector.Compile();
				
				 // The Expression.Type check separates real orderings from sources that merely
				 // implement IOrderedQueryable. For example, a list wrapped with AsQueryable
				 // implements that interface but has a constant expression, so it gets OrderBy;
				 // the result of a prior OrderBy call has type IOrderedQueryable and gets ThenBy.
				 if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				 {
					 if (isAscending) Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector); 
					 else Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector); 
				 }
				 else if (Enum is IQueryable<T>)
				 {
					 // An unordered queryable gets a fresh first ordering built from the
					 // expression tree.
					 if (isAscending) Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					 else Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
				 }
				 else if (Enum is IOrderedEnumerable<T>)
				 {
					 // An in-memory sequence that is already ordered keeps its earlier keys as
					 // primary, and this column becomes a tie-breaker.
					 if (isAscending) Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledKeySelector);
					 else Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledKeySelector);
				 }
				 else
				 {
					 // Any other enumerable is sorted in memory with the compiled delegate, and
					 // this key becomes the primary ordering.
					 if (isAscending) Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
					 else Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
				 }
			 }


			/// <summary>
			/// Same as the overload above, except the caller supplies the parameter and the
			/// expression the member is read from, instead of taking them from SortContext.
			/// </summary>
			public override void Append<T>(
				ParameterExpression parameter,
				Expression memberSource, 
				ref IEnumerable<T> Enum, 
				bool? ascending, out AppendResult result, out bool succeeded) {
				 succeeded = true;

				 result = this;

				 bool isAscending = (ascending==null?DefaultAscending:(bool)ascending);

				 // Only the parameter is cached here, not memberSource. A later plain Append call
				 // reuses this parameter together with whatever CachedMemberSource already holds.
				 SortContext.CachedParameter = parameter;
				 // The member is read from memberSource, which must be built on the parameter
				 // passed in so that the lambda is valid.
				 Expression<Func<T, string>> keySelector =
                     Expression.Lambda(Expression.PropertyOrField(memberSource, "__411199474"), parameter)
					 as Expression<Func<T, string>>;
				 Func<T, string> compiledKeySelector = keySelector.Compile();
				 
				 // Uses the same four-way choice as the other overload: ThenBy for a real
				 // queryable ordering, OrderBy for other queryables, then the matching in-memory
				 // forms with the compiled delegate.
				 if (Enum is IOrderedQueryable<T> && (Enum as IQueryable<T>).Expression.Type == typeof(IOrderedQueryable<T>))
				 {
					 if (isAscending) Enum = (Enum as IOrderedQueryable<T>).ThenBy(keySelector); 
					 else Enum = (Enum as IOrderedQueryable<T>).ThenByDescending(keySelector); 
				 }
				 else if (Enum is IQueryable<T>)
				 {
					 if (isAscending) Enum = (Enum as IQueryable<T>).OrderBy(keySelector);
					 else Enum = (Enum as IQueryable<T>).OrderByDescending(keySelector);
				 }
				 else if (Enum is IOrderedEnumerable<T>)
				 {
					 if (isAscending) Enum = (Enum as IOrderedEnumerable<T>).ThenBy(compiledKeySelector);
					 else Enum = (Enum as IOrderedEnumerable<T>).ThenByDescending(compiledKeySelector);
				 }
				 else
				 {
					 if (isAscending) Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
					 else Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
				 }
			 }
            
			 /// <summary>
			 /// Starts with an all-false ColumnEntry01, then once initialized adds all fifteen
			 /// entries, ColumnEntry13, and the first GroupMarker from ColumnSource.
			 /// </summary>
			 protected override void BuildChildren() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				// Without initialization, only the leading ColumnEntry01 and a possible
				// GroupMarker remain.
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<TItem>
				(false, false, false, true), 

				new ColumnEntry03<TItem>
				(false, false, false, true), 

				new ColumnEntry04<TItem>
				(true, false, false, true), 

				new ColumnEntry05<TItem>
				(true, true, true, false), 

				new ColumnEntry06<TItem>
				(true, false, false, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				// This step runs after every entry has been added, so ColumnEntry01 and
				// ColumnEntry13 are covered by it as well.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					// The GroupMarker is added after the default-sort loop, so that loop never
					// changes its flag.
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				Items = columns.ToArray();
			}
		}

		/// <summary>
		/// A date-sort column whose child list leaves itself out and starts with ColumnEntry01.
		/// </summary>
		public class ColumnEntry02<TItem> : FileListView10.DateSort<TItem> {
			public ColumnEntry02() : base() { }

			public ColumnEntry02(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public ColumnEntry02(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			
			/// <summary>
			/// This type overrides CreateEmpty rather than CreateInstance; the result is a new
			/// instance with default flags.
			/// </summary>
			public override AppendResult CreateEmpty() { 
				return new FileColumns.ColumnEntry02<TItem>(); 
			}
			
			/// <summary>
			/// The same layout as the other builders with ColumnEntry02 removed: ColumnEntry01,
			/// ColumnEntry03 through ExportMenuItem, ColumnEntry13, then a GroupMarker.
			/// </summary>
			protected override void BuildChildren() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry03<TItem>
				(false, false, false, true), 

				new ColumnEntry04<TItem>
				(true, false, false, true), 

				new ColumnEntry05<TItem>
				(true, true, true, false), 

				new ColumnEntry06<TItem>
				(true, false, false, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				// Forces each child's default sort on only while this entry's own default sort is
				// on.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				// The ordering of this array is the ordering of the children.
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// A hidden-filter column whose child list includes every entry except ColumnEntry03.
		/// </summary>
		public class ColumnEntry03<TItem> : FileListView10.HiddenFilter<TItem> {
			public ColumnEntry03() : base() { }

			public ColumnEntry03(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public ColumnEntry03(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			
			/// <summary>
			/// Returns a new default-constructed instance; constructor flags are not copied.
			/// </summary>
			public override AppendResult CreateInstance() { 
				return new FileColumns.ColumnEntry03<TItem>(); 
			}
			
			protected override void BuildChildren() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				// The sibling entries depend on the view being initialized; ColumnEntry01 is
				// present either way.
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<TItem>
				(false, false, false, true), 

				new ColumnEntry04<TItem>
				(true, false, false, true), 

				new ColumnEntry05<TItem>
				(true, true, true, false), 

				new ColumnEntry06<TItem>
				(true, false, false, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// A folder-filter column whose child list includes every entry except ColumnEntry04.
		/// </summary>
		public class ColumnEntry04<TItem> : FileListView10.FolderFilter<TItem> {
			public ColumnEntry04() : base() { }

			public ColumnEntry04(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public ColumnEntry04(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			
			public override AppendResult CreateInstance() { 
				return new FileColumns.ColumnEntry04<TItem>(); 
			}
			
			/// <summary>
			/// The same layout with ColumnEntry04 removed, so ColumnEntry03 is followed directly by
			/// ColumnEntry05.
			/// </summary>
			protected override void BuildChildren() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<TItem>
				(false, false, false, true), 

				new ColumnEntry03<TItem>
				(false, false, false, true), 

				new ColumnEntry05<TItem>
				(true, true, true, false), 

				new ColumnEntry06<TItem>
				(true, false, false, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				// Kept as its own block so that ColumnEntry13 lands after ExportMenuItem.
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// An extension-sort column whose child list includes every entry except ColumnEntry05.
		/// </summary>
		public class ColumnEntry05<TItem> : FileListView10.ExtensionSort<TItem> {
			public ColumnEntry05() : base() { }

			public ColumnEntry05(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public ColumnEntry05(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			public override AppendResult CreateInstance() { 
				return new FileColumns.ColumnEntry05<TItem>(); 
			}
			
			/// <summary>
			/// The same layout with ColumnEntry05 removed, so ColumnEntry04 is followed directly by
			/// ColumnEntry06.
			/// </summary>
			protected override void BuildChildren() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<TItem>
				(false, false, false, true), 

				new ColumnEntry03<TItem>
				(false, false, false, true), 

				new ColumnEntry04<TItem>
				(true, false, false, true), 

				new ColumnEntry06<TItem>
				(true, false, false, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					// A null ColumnSource leaves the list ending with ColumnEntry13.
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				Items = columns.ToArray();
			}
		}
		
		/// <summary>
		/// A sort-chain column. The base calls its list InitializeSteps rather than BuildChildren.
		/// </summary>
		public class OwnerColumn<TItem> : FileListView10.SortChain<TItem> {
			public OwnerColumn() : base() { }

			public OwnerColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public OwnerColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }
			
			public override AppendResult CreateInstance() { 
				return new FileColumns.OwnerColumn<TItem>(); 
			}
			
			/// <summary>
			/// This list is complete: ColumnEntry01, all fifteen entries from ColumnEntry02 to
			/// ExportMenuItem, ColumnEntry13, then a GroupMarker, because this type is not one of
			/// its own entries.
			/// </summary>
			protected override void InitializeSteps() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<TItem>
				(false, false, false, true), 

				new ColumnEntry03<TItem>
				(false, false, false, true), 

				new ColumnEntry04<TItem>
				(true, false, false, true), 

				new ColumnEntry05<TItem>
				(true, true, true, false), 

				new ColumnEntry06<TItem>
				(true, false, false, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				// Same rule as the other builders: children are set to match only when this step
				// does not disable default sorting.
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				Items = columns.ToArray();
			}
		}

		/// <summary>
		/// An archive-filter column whose steps include every entry except ColumnEntry06.
		/// </summary>
		public class ColumnEntry06<TItem> : FileListView10.ArchiveFilter2<TItem> {
			public ColumnEntry06() : base() { }

			public ColumnEntry06(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			public ColumnEntry06(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			/// <summary>
			/// Clone here builds a new default-constructed instance, so flag values set through the
			/// constructors are not copied.
			/// </summary>
			public override AppendResult Clone() { 
				return new FileColumns.ColumnEntry06<TItem>(); 
			}
			
			/// <summary>
			/// The same layout with ColumnEntry06 removed, so ColumnEntry05 is followed directly by
			/// CheckColumn.
			/// </summary>
			protected override void InitializeSteps() {
				List<AppendResult> columns = 
					new List<AppendResult>(new []{
							          new ColumnEntry01<TItem>(false, false, false, false)
					          });
				
				AppendResult column;
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry02<TItem>
				(false, false, false, true), 

				new ColumnEntry03<TItem>
				(false, false, false, true), 

				new ColumnEntry04<TItem>
				(true, false, false, true), 

				new ColumnEntry05<TItem>
				(true, true, true, false), 

				new CheckColumn<TItem>
				(true, true, false, true), 

				new ColumnEntry08<TItem>
				(false, false, true, false), 

				new ColumnEntry09<TItem>
				(false, false, true, false), 

				new ColumnEntry10<TItem>
				(false, false, false, false), 

				new ColumnEntry11<TItem>
				(true, true, true, false), 

				new ColumnEntry12<TItem>
				(true, true, true, false), 

				new SearchColumnLayout<TItem>
				(true, true, false, false), 

				new MoveMenuItem<TItem>
				(true, true, false, false), 

				new FolderColumnLayout<TItem>
				(true, true, false, false), 

				new ExportMenuItem<TItem>
				(true, true, false, true)

				});
				}
				if(FileSystemSyncView.IsInitialized) {
				columns.AddRange(new AppendResult[]{
				new ColumnEntry13<TItem>
				(false, false, false)
				});
				}
				if (!DisableDefaultSort) {
					foreach (AppendResult item in columns)
					{
						column = item;column.DisableDefaultSort = false;
					}
					
					// The borrowed GroupMarker always goes last, after ColumnEntry13.
					if(ColumnSource!=null)
					foreach (AppendResult source in ColumnSource.Columns) 
					{
						column = source;
						if(column is GroupMarker)
						{
							columns.Add(column);
							break;
						}
					}
				}
				
				Items = columns.ToArray();
			}
		}
		
		public partial class CheckColumn<ItemType> : FileListView10.CreateTimeSort<ItemType> {
			/// <summary>
			/// A create-time sort column that is listed in every builder above. This part only
			/// declares constructors and Clone; it builds no child list here.
			/// </summary>
			public CheckColumn() : base() { }

			public CheckColumn(bool isFileAttribute, bool isSet, bool isNegated) : base(isFileAttribute, isSet, isNegated) { }

			/// <summary>
			/// Passes all four flags through to the base class, in the same order as the other
			/// four-flag constructors.
			/// </summary>
			public CheckColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) : base(isFileAttribute, isSet, isRequired, isNegated) { }

			/// <summary>
			/// Returns a new default-constructed instance rather than one carrying this instance's
			/// flags.
			/// </summary>
			public override AppendResult Clone() { 
				return new FileColumns.CheckColumn<ItemType>(); 
			}
		}

	}
}
