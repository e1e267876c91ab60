/*
 * Orders item sequences by single members and builds the list of sibling sort columns shown beside
 * each column. Each column's ApplySortChain adds its own ordering through Append and then passes
 * the same sequence reference on to its Successor. As a result, the first column reached on an
 * unordered sequence applies OrderBy and later ones apply ThenBy. Append builds a LINQ expression
 * tree over the member named by Property, reusing a parameter or member source held in SortContext
 * when one is set. It chooses Queryable or Enumerable operators from the sequence's runtime type.
 * BuildColumns fills Items with a fixed list of other columns, which grows when
 * FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Collections.Generic;
using System.Windows;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileListView :  DependencyObject , IPagedDocument
	{		public partial class GenreCriterion<ItemType> :  AppendResult 
		{
			/// <summary>
			/// Fills Items with the columns offered alongside this one. These are a base list of
			/// nine that leaves GenreCriterion itself out, nineteen more when
			/// FileSystemSyncView.IsInitialized is true, and at most one GroupMarker from
			/// ColumnSource. Example: with the flag true and a marker present, Items holds 9 + 3 +
			/// 15 + 1 + 1 = 29 entries; with the flag false and no ColumnSource, it holds 9.
			/// </summary>
			protected override void BuildColumns()
			{
				// Entries are gathered into a growable list in stages and only copied into the
				// array for Items at the end.
				System.Collections.Generic.
				List
				<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
				columns;
				// Shared loop variable, reused by both loops at the end of the method.
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column;
				// The order of this array is the order of the base entries in Items. For the
				// column classes whose constructors appear in this file, the four flags map in
				// turn to IsFileAttribute, IsSet, IsRequired and IsNegated. For example, (true,
				// true, false, true) leaves only IsRequired false.
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] items = new
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					FileIdOrdering<ItemType>(false, false, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					TitleCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AlbumCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioAuthorSortColumn<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioLengthSortColumn<ItemType>(true, true, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioTrackNumberSortColumn<ItemType>(true, true, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AlbumAuthorSortRule<ItemType>(true, false, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					BitRateSortRule<ItemType>(true, true, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					PropertySortColumn<ItemType>(true, false, false, true)
				};
				// The list constructor copies the array's elements into its own storage, so
				// reassigning items later does not disturb the entries already gathered.
				columns = new System.Collections.
				Generic.
				List
				<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
				(items);
				// All three blocks below test the same flag. When it is true they run together and
				// append 3, 15 and 1 entries in that order; when it is false none of those
				// nineteen appear.
				if (FileSystemSyncView.IsInitialized)
				{
					// target refers to the same list object as columns, so AddRange through it
					// grows columns.
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					// Only the local array variable is replaced here; the list already holds its
					// own copy of the base entries.
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactGridColumns<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						WideGridColumns<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						TallGridColumns<ItemType>(true, true, false, false)
					};
					// AddRange appends after the existing entries, so the base columns always come
					// first in Items.
					target.AddRange(items);
				}
				// Appends the fifteen layout and schema entries after the three grid entries added
				// above.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						MinimalGridColumns<ItemType>(false, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						BasicGridColumns<ItemType>(false, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactColumnLayout<ItemType>(true, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ExtendedColumnLayout<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ReadOnlyColumnLayout<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						GroupedColumnLayout<ItemType>(true, true, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ListColumnLayout<ItemType>(false, false, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						DetailColumnLayout<ItemType>(false, false, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						SimpleColumnLayout<ItemType>(false, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactLayoutProvider<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						MinimalLayoutProvider<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ArchiveTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						AuditTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						SummaryTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						LegacyTableSchema<ItemType>(true, true, false, true)
					};
					target.AddRange(items);
				}
				// Appends a single CloneableColumn, which is built through a three-flag
				// constructor, unlike the others here.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CloneableColumn<ItemType>(false, false, false)
					};
					target.AddRange(items);
				}
				// This tests the builder's own flag. When it is true, neither loop below runs, so
				// the columns keep the flag values they got at construction and no GroupMarker is
				// added.
				if (!DisableDefaultSort)
				{
					// Clears DisableDefaultSort on every gathered entry, including the optional
					// ones when they were added.
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					// With no ColumnSource, only the flag reset above takes effect.
					if (ColumnSource != null)
						foreach 
						(
							GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult source 
							in 
							ColumnSource.Columns
						)
						{
							// The marker is added by reference, so it is the same object that
							// stays in ColumnSource.Columns. It is appended after the reset loop,
							// so its own DisableDefaultSort is left as the source had it.
							column = source;
							if (column is GroupMarker)
							{
								columns.Add(column);
								// The break stops at the first GroupMarker, so a source holding
								// several still contributes exactly one.
								break;
							}
						}
				}
				// ToArray gives Items its own array holding the same column references in list
				// order.
				Items = columns.ToArray();
			}
		}
		/// <summary>
		/// Sort column whose key is a string member read from the item, named by the literal that
		/// Property returns.
		/// </summary>
		public class AudioAuthorSortColumn<ItemType> :  AppendResult 
		{
			/// <summary>
			/// Leaves all four flags at their base-class values; CreateNew uses this form.
			/// </summary>
			public  AudioAuthorSortColumn (){}
			/// <summary>
			/// Three-flag form; IsRequired keeps its base-class value.
			/// </summary>
			public  AudioAuthorSortColumn (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Four-flag form, as used by the column builders in this file.
			/// </summary>
			public  AudioAuthorSortColumn (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a fresh instance with default flags; nothing of this instance's flags or
			/// links is carried over.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult 
			CreateNew ()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.
				FileListView.AudioAuthorSortColumn
				<ItemType>
				();
			}

			public override string Name 
			{
				get
				{
					return "AudioAuthor";
				}
			}

			/// <summary>
			/// Append repeats this literal when it builds the key selector, so the two must be
			/// changed together. Expression.PropertyOrField throws ArgumentException if no member
			/// by that name exists on the expression's type.
			/// </summary>
			public override string Property 
			{
				get
				{
					return "_588733331";
				}
			}

			/// <summary>
			/// The getter always returns null and the setter ignores its value; ApplySortChain
			/// follows Successor instead.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult 
			Next 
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
			/// Applies this column's ordering with the default direction, then recurses into
			/// Successor with the same by-ref sequence. Append always sets last to this and proceed
			/// to true, so the chain continues whenever Successor is set, and the caller sees the
			/// proceed value of the last column reached. Successor links must not form a cycle, or
			/// the recursion never ends.
			/// </summary>
			public override void ApplySortChain<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				out bool proceed
			)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult 
				last;
				// Enum is passed by reference so the reordered sequence replaces the caller's
				// variable before the successor sees it.
				Append<TResult>
				(
					ref 
					Enum, 
					out last, 
					out 
					proceed
				);
				// The successor gets the already ordered sequence. When it follows the same
				// pattern as Append here, it sees an ordered type and adds ThenBy, making this
				// column the primary key.
				if 
				(
					!
					(
						last.Successor == null || 
						!proceed
					)
				)
					last.Successor.ApplySortChain<TResult>
					(
						ref 
						Enum, 
						out proceed
					);
			}

			/// <summary>
			/// Passing null as the order makes DefaultAscending decide the direction.
			/// </summary>
			public override void Append<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				out 
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult 
				last, 
				out 
				bool 
				proceed
			)
			{
				Append<TResult>
				(
					ref 
					Enum, 
					null, 
					out 
					last, 
					out 
					proceed
				);
			}

			/// <summary>
			/// Builds a key selector for the member and attaches it as either a first ordering or a
			/// secondary ordering. Queryable operators get the expression tree and Enumerable
			/// operators get the compiled delegate.
			/// </summary>
			public override void Append<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				bool? 
				order,
				out GarreLix.FileSystem.UI.FileSystemVShellDB.
				AppendResult 
				last, 
				out bool 
				proceed
			)
			{
				// This overload never stops a chain, because proceed is always true and last is
				// always this column.
				proceed = true;

				last = 
				this;

				// An explicit order wins over the default. For example, order false gives
				// descending even when DefaultAscending is true, while null with DefaultAscending
				// true gives ascending.
				bool 
				ascending = 
				(
					order.HasValue ? order.Value : 
					DefaultAscending
				);
				System.Linq.Expressions.Expression<
				System.Func<TResult, string>
				>
				keySelector;
				// Reusing SortContext.CachedParameter lets key selectors from several columns
				// share one parameter object. Without it, a fresh parameter of ItemType named d is
				// made for this call alone.
				System.Linq.Expressions.ParameterExpression parameter;
				if 
				(SortContext.CachedParameter == null)
					parameter = 
					System.Linq.Expressions.Expression.Parameter
					(
						typeof(ItemType), "d"
					);
				else
					parameter = SortContext.CachedParameter;
				// When CachedMemberSource is set, the member is read from that expression while
				// the lambda still takes parameter, so that source must be built over the same
				// parameter or Compile throws. Expression.Lambda infers Func of ItemType and the
				// member's type. The as cast therefore succeeds only when TResult is ItemType and
				// the member is declared as string; otherwise keySelector is null and Compile
				// throws NullReferenceException.
				if 
				(
					SortContext.CachedMemberSource == null
				)
					keySelector = 
					System.Linq.Expressions.Expression.Lambda
					(
						System.Linq.Expressions.Expression.
						PropertyOrField
						(
							parameter, "_588733331"
						), 
						parameter
					) as System.Linq.Expressions.Expression<System.Func<TResult, string>>;
				else
					keySelector = 
					System.Linq.Expressions.Expression.Lambda
					(
						System.Linq.Expressions.Expression.
						PropertyOrField
						(
							SortContext.CachedMemberSource, "_588733331"
						), 
						parameter
					) as System.Linq.Expressions.Expression<System.Func<TResult, string>>;
				// The compiled delegate serves the Enumerable branches. The Queryable branches
				// pass the expression tree so a query provider can translate the ordering instead
				// of running it in memory.
				System.Func<TResult, string> 
				compiledKey = 
				keySelector.Compile();

				// A query object can implement IOrderedQueryable without having been ordered.
				// Checking that its expression's static type is IOrderedQueryable confirms the
				// last operator was an ordering, so ThenBy is only added after an OrderBy or
				// ThenBy. Any other IQueryable starts a new ordering with OrderBy. An
				// IOrderedEnumerable in memory gets ThenBy, which keeps the earlier ordering as
				// the primary key.
				if 
				(
					Enum is System.Linq.IOrderedQueryable<TResult> && (Enum as System.Linq.IQueryable<TResult>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TResult>)
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.ThenBy
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.ThenByDescending
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
				else
				if 
				(
					Enum is System.Linq.IQueryable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.OrderBy
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.OrderByDescending
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
				else if 
				(
					Enum is System.Linq.IOrderedEnumerable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Enumerable.ThenBy
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.ThenByDescending
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
				else
				{
					// A plain sequence starts a new ordering. The in-memory OrderBy is stable, so
					// items with equal keys keep their input order, and the default string
					// comparer places null keys before any text when ascending.
					if 
					(ascending)
						Enum = 
						System.Linq.Enumerable.OrderBy
						(
							Enum, compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.OrderByDescending
						(
							Enum, compiledKey
						);
				}
			}

			/// <summary>
			/// Works like the order overload, but the caller supplies the lambda parameter and the
			/// expression the member is read from. This lets the key come from any expression built
			/// over that parameter instead of from the parameter itself.
			/// </summary>
			public override void Append<TResult> 
			(
				System.Linq.Expressions.ParameterExpression 
				parameter, System.Linq.Expressions.Expression 
				source,
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				bool? 
				order,
				out GarreLix.FileSystem.UI.FileSystemVShellDB.
				AppendResult 
				last, 
				out bool 
				proceed
			)
			{
				// As in the other overload, the chain is never stopped here.
				proceed = true;

				last = 
				this;

				// Same direction rule as above: an explicit order wins, and null falls back to
				// DefaultAscending.
				bool 
				ascending = 
				(
					order.HasValue ? 
					order.Value : DefaultAscending
				);

				// The parameter is stored before the selector is built and stays in SortContext
				// after return. Later calls to the order overload on any column that reads
				// SortContext will reuse it until it is replaced. CachedMemberSource is not
				// touched here.
				SortContext.CachedParameter = parameter;

				// source must evaluate to an object that has the member, and the member must be
				// declared as string with TResult equal to ItemType. Otherwise the cast gives null
				// and Compile throws.
				System.Linq.Expressions.Expression<
				System.Func<TResult, string>
				>
				keySelector = 
				System.Linq.Expressions.Expression.Lambda
				(
					System.Linq.Expressions.Expression.
					PropertyOrField
					(
						source, "_588733331"
					), 
					parameter
				) as System.Linq.Expressions.Expression<System.Func<TResult, string>>;
				// The delegate is needed only for the in-memory branches below.
				System.Func<TResult, string> 
				compiledKey = 
				keySelector.Compile();

				// Same dispatch as in the other overload: an ordered query expression gets ThenBy,
				// any other query gets OrderBy, an ordered sequence gets ThenBy, and anything else
				// gets OrderBy.
				if 
				(
					Enum is System.Linq.IOrderedQueryable<TResult> && (Enum as System.Linq.IQueryable<TResult>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TResult>)
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.ThenBy
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.ThenByDescending
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
				else
				if 
				(
					Enum is System.Linq.IQueryable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.OrderBy
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.OrderByDescending
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
				else if 
				(
					Enum is System.Linq.IOrderedEnumerable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Enumerable.ThenBy
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.ThenByDescending
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
				else
				{
					// A fresh in-memory ordering; the stable sort keeps input order among equal
					// keys.
					if 
					(ascending)
						Enum = 
						System.Linq.Enumerable.OrderBy
						(
							Enum, compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.OrderByDescending
						(
							Enum, compiledKey
						);
				}
			}
			/// <summary>
			/// Builds the same column set as the genre builder, except the base list has
			/// GenreCriterion in the place where AudioAuthorSortColumn appeared there, so this
			/// column never lists itself. The base still has nine entries, and the totals work out
			/// as 9, 28 or 29.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.
				List
				<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
				columns;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column;
				// Base order: id, title, album, genre, length, track number, album author, bit
				// rate, property.
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] items = new
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					FileIdOrdering<ItemType>(false, false, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					TitleCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AlbumCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					GenreCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioLengthSortColumn<ItemType>(true, true, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioTrackNumberSortColumn<ItemType>(true, true, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AlbumAuthorSortRule<ItemType>(true, false, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					BitRateSortRule<ItemType>(true, true, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					PropertySortColumn<ItemType>(true, false, false, true)
				};
				// Copies the base array into the working list; later reassignments of items leave
				// it unchanged.
				columns = new System.Collections.
				Generic.
				List
				<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
				(items);
				// When the flag is true, the three grid entries come right after the base columns.
				if (FileSystemSyncView.IsInitialized)
				{
					// Alias for columns; appending through it grows the same list.
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactGridColumns<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						WideGridColumns<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						TallGridColumns<ItemType>(true, true, false, false)
					};
					target.AddRange(items);
				}
				// Adds the fifteen layout and schema entries, in the order listed, after the grid
				// entries.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						MinimalGridColumns<ItemType>(false, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						BasicGridColumns<ItemType>(false, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactColumnLayout<ItemType>(true, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ExtendedColumnLayout<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ReadOnlyColumnLayout<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						GroupedColumnLayout<ItemType>(true, true, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ListColumnLayout<ItemType>(false, false, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						DetailColumnLayout<ItemType>(false, false, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						SimpleColumnLayout<ItemType>(false, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactLayoutProvider<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						MinimalLayoutProvider<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ArchiveTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						AuditTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						SummaryTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						LegacyTableSchema<ItemType>(true, true, false, true)
					};
					target.AddRange(items);
				}
				// A lone CloneableColumn closes the optional entries.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CloneableColumn<ItemType>(false, false, false)
					};
					target.AddRange(items);
				}
				// Skipped entirely when this builder's DisableDefaultSort is true, which leaves
				// both the column flags and the marker slot untouched.
				if (!DisableDefaultSort)
				{
					// Every gathered column, optional ones included, ends with DisableDefaultSort
					// false.
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					// With a null ColumnSource, no marker is looked for.
					if (ColumnSource != null)
						foreach 
						(
							GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult source 
							in 
							ColumnSource.Columns
						)
						{
							column = source;
							// Only the first GroupMarker is taken and appended last, after the
							// flag reset, keeping the flag value it had in the source.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
				}
				// Items receives a new array with the final order: base, optional, then marker.
				Items = columns.ToArray();
			}

		}
		/// <summary>
		/// Sort column keyed on a nullable TimeSpan member, named by the literal that Property
		/// returns.
		/// </summary>
		public class AudioLengthSortColumn<ItemType> :  AppendResult 
		{
			/// <summary>
			/// Default flags; this form backs CreateNew.
			/// </summary>
			public  AudioLengthSortColumn (){}
			/// <summary>
			/// Three-flag form; IsRequired stays at its base-class value.
			/// </summary>
			public  AudioLengthSortColumn (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Four-flag form, as used by the builders.
			/// </summary>
			public  AudioLengthSortColumn (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Returns a fresh default instance rather than a copy of this one.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult 
			CreateNew ()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.
				FileListView.AudioLengthSortColumn<ItemType>();
			}

			public override string Name 
			{
				get
				{
					return "AudioLength";
				}
			}

			/// <summary>
			/// The key selector in Append repeats this literal, so renaming one requires renaming
			/// the other.
			/// </summary>
			public override string Property 
			{
				get
				{
					return "__1564892966";
				}
			}

			/// <summary>
			/// Always null, and assignments are discarded; chaining goes through Successor.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult 
			Next 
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
			/// Orders by this column in the default direction, then hands the same sequence to
			/// Successor while one is set. proceed from Append is always true here.
			/// </summary>
			public override void ApplySortChain<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				out bool proceed
			)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult 
				last;
				Append<TResult>
				(
					ref 
					Enum, 
					out last, 
					out 
					proceed
				);
				// Recursion depth equals the length of the Successor chain.
				if 
				(
					!
					(
						last.Successor == null || 
						!proceed
					)
				)
					last.Successor.ApplySortChain<TResult>
					(
						ref 
						Enum, 
						out proceed
					);
			}

			/// <summary>
			/// A null order defers the direction to DefaultAscending.
			/// </summary>
			public override void Append<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				out 
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult 
				last, 
				out 
				bool 
				proceed
			)
			{
				Append<TResult>
				(
					ref 
					Enum, 
					null, 
					out 
					last, 
					out 
					proceed
				);
			}

			/// <summary>
			/// Same shape as the string column, with a nullable TimeSpan key. In memory, the
			/// default comparer treats null as smaller than any value. Example: lengths 3:00, null
			/// and 1:30 sort ascending as null, 1:30, 3:00, and descending as 3:00, 1:30, null.
			/// </summary>
			public override void Append<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				bool? 
				order,
				out GarreLix.FileSystem.UI.FileSystemVShellDB.
				AppendResult 
				last, 
				out bool 
				proceed
			)
			{
				// Never stops a chain; last is always this column.
				proceed = true;

				last = 
				this;

				bool 
				ascending = 
				(
					order.HasValue ? order.Value : 
					DefaultAscending
				);
				System.Linq.Expressions.Expression<
				System.Func<TResult, System.Nullable<System.TimeSpan>>
				>
				keySelector;
				// A parameter cached in SortContext is shared across columns; otherwise a new one
				// of ItemType is made.
				System.Linq.Expressions.ParameterExpression parameter;
				if 
				(SortContext.CachedParameter == null)
					parameter = 
					System.Linq.Expressions.Expression.Parameter
					(
						typeof(ItemType), "d"
					);
				else
					parameter = SortContext.CachedParameter;
				// The member must be declared as a nullable TimeSpan, not a plain TimeSpan, and
				// TResult must be ItemType. Otherwise the as cast yields null and Compile throws.
				if 
				(
					SortContext.CachedMemberSource == null
				)
					keySelector = 
					System.Linq.Expressions.Expression.Lambda
					(
						System.Linq.Expressions.Expression.
						PropertyOrField
						(
							parameter, "__1564892966"
						), 
						parameter
					) as System.Linq.Expressions.Expression<System.Func<TResult, System.Nullable<System.TimeSpan>>>;
				else
					keySelector = 
					System.Linq.Expressions.Expression.Lambda
					(
						System.Linq.Expressions.Expression.
						PropertyOrField
						(
							SortContext.CachedMemberSource, "__1564892966"
						), 
						parameter
					) as System.Linq.Expressions.Expression<System.Func<TResult, System.Nullable<System.TimeSpan>>>;
				// Only the in-memory branches use this delegate.
				System.Func<TResult, System.Nullable<System.TimeSpan>> 
				compiledKey = 
				keySelector.Compile();

				// An already ordered query expression gets ThenBy, so this key only breaks ties
				// left by earlier columns. An unordered query gets OrderBy.
				if 
				(
					Enum is System.Linq.IOrderedQueryable<TResult> && (Enum as System.Linq.IQueryable<TResult>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TResult>)
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.ThenBy
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.ThenByDescending
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
				else
				if 
				(
					Enum is System.Linq.IQueryable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.OrderBy
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.OrderByDescending
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
				else if 
				(
					Enum is System.Linq.IOrderedEnumerable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Enumerable.ThenBy
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.ThenByDescending
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
				else
				{
					// A new in-memory stable ordering, with null lengths first when ascending.
					if 
					(ascending)
						Enum = 
						System.Linq.Enumerable.OrderBy
						(
							Enum, compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.OrderByDescending
						(
							Enum, compiledKey
						);
				}
			}

			/// <summary>
			/// Caller-supplied parameter and source replace the SortContext lookup for this call.
			/// </summary>
			public override void Append<TResult> 
			(
				System.Linq.Expressions.ParameterExpression 
				parameter, System.Linq.Expressions.Expression 
				source,
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				bool? 
				order,
				out GarreLix.FileSystem.UI.FileSystemVShellDB.
				AppendResult 
				last, 
				out bool 
				proceed
			)
			{
				proceed = true;

				last = 
				this;

				bool 
				ascending = 
				(
					order.HasValue ? 
					order.Value : DefaultAscending
				);

				// The parameter stays cached in SortContext for later calls that read it.
				SortContext.CachedParameter = parameter;

				// source must yield an object with a nullable TimeSpan member of this name, built
				// over parameter.
				System.Linq.Expressions.Expression<
				System.Func<TResult, System.Nullable<System.TimeSpan>>
				>
				keySelector = 
				System.Linq.Expressions.Expression.Lambda
				(
					System.Linq.Expressions.Expression.
					PropertyOrField
					(
						source, "__1564892966"
					), 
					parameter
				) as System.Linq.Expressions.Expression<System.Func<TResult, System.Nullable<System.TimeSpan>>>;
				System.Func<TResult, System.Nullable<System.TimeSpan>> 
				compiledKey = 
				keySelector.Compile();

				// Same four-way choice between query and in-memory ordering, and between first and
				// secondary ordering, as the overload above.
				if 
				(
					Enum is System.Linq.IOrderedQueryable<TResult> && (Enum as System.Linq.IQueryable<TResult>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TResult>)
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.ThenBy
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.ThenByDescending
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
				else
				if 
				(
					Enum is System.Linq.IQueryable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.OrderBy
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.OrderByDescending
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
				else if 
				(
					Enum is System.Linq.IOrderedEnumerable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Enumerable.ThenBy
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.ThenByDescending
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
				else
				{
					// Starts a fresh in-memory ordering on the nullable length.
					if 
					(ascending)
						Enum = 
						System.Linq.Enumerable.OrderBy
						(
							Enum, compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.OrderByDescending
						(
							Enum, compiledKey
						);
				}
			}
			/// <summary>
			/// The base list here leaves out AudioLengthSortColumn but includes both GenreCriterion
			/// and AudioAuthorSortColumn. Otherwise it matches the other builders, giving 9, 28 or
			/// 29 entries.
			/// </summary>
			protected override void BuildColumns()
			{
				System.Collections.Generic.
				List
				<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
				columns;
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult column;
				// Base order: id, title, album, genre, author, track number, album author, bit
				// rate, property.
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[] items = new
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
				{
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					FileIdOrdering<ItemType>(false, false, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					TitleCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AlbumCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					GenreCriterion<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioAuthorSortColumn<ItemType>(true, false, false, true), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AudioTrackNumberSortColumn<ItemType>(true, true, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					AlbumAuthorSortRule<ItemType>(true, false, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					BitRateSortRule<ItemType>(true, true, false, false), 
					new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
					PropertySortColumn<ItemType>(true, false, false, true)
				};
				columns = new System.Collections.
				Generic.
				List
				<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
				(items);
				// The optional grid entries follow the base list only when the flag is true.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactGridColumns<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						WideGridColumns<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						TallGridColumns<ItemType>(true, true, false, false)
					};
					target.AddRange(items);
				}
				// The fifteen layout and schema entries come next under the same flag.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						MinimalGridColumns<ItemType>(false, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						BasicGridColumns<ItemType>(false, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactColumnLayout<ItemType>(true, false, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ExtendedColumnLayout<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ReadOnlyColumnLayout<ItemType>(true, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						GroupedColumnLayout<ItemType>(true, true, false, true), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ListColumnLayout<ItemType>(false, false, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						DetailColumnLayout<ItemType>(false, false, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						SimpleColumnLayout<ItemType>(false, false, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CompactLayoutProvider<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						MinimalLayoutProvider<ItemType>(true, true, true, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						ArchiveTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						AuditTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						SummaryTableSchema<ItemType>(true, true, false, false), 
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						LegacyTableSchema<ItemType>(true, true, false, true)
					};
					target.AddRange(items);
				}
				// CloneableColumn is the last optional entry.
				if (FileSystemSyncView.IsInitialized)
				{
					System.Collections.Generic.
					List
					<GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult>
					target = columns;
					items = new
					GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult[]
					{
						new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView.
						CloneableColumn<ItemType>(false, false, false)
					};
					target.AddRange(items);
				}
				// When this builder's own flag is set, both the reset and the marker search are
				// skipped.
				if (!DisableDefaultSort)
				{
					foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult item in columns)
					{
						column = item;
						column.DisableDefaultSort = false;
					}
					// No marker is added when ColumnSource is null.
					if (ColumnSource != null)
						foreach 
						(
							GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult source 
							in 
							ColumnSource.Columns
						)
						{
							column = source;
							// At most one marker is added: the first GroupMarker in the source.
							if (column is GroupMarker)
							{
								columns.Add(column);
								break;
							}
						}
				}
				// Final snapshot of the list, copied into Items.
				Items = columns.ToArray();
			}
		}
		public partial class AudioTrackNumberSortColumn<ItemType> :  AppendResult 
		{
			/// <summary>
			/// Sort column keyed on a nullable int member; this parameterless form serves
			/// CreateNew.
			/// </summary>
			public  AudioTrackNumberSortColumn (){}
			/// <summary>
			/// Three-flag form; IsRequired stays at its base-class value.
			/// </summary>
			public  AudioTrackNumberSortColumn (bool isFileAttribute, bool isSet, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Four-flag form used by the builders.
			/// </summary>
			public  AudioTrackNumberSortColumn (bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
			{
				IsFileAttribute = isFileAttribute;
				IsSet = isSet;
				IsRequired = isRequired;
				IsNegated = isNegated;
			}
			/// <summary>
			/// Fresh default instance; no flags or links are copied.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult 
			CreateNew ()
			{
				return new GarreLix.FileSystem.UI.FileSystemVShellDB.
				FileListView.AudioTrackNumberSortColumn
				<ItemType>
				();
			}

			public override string Name 
			{
				get
				{
					return "AduioTrackNumber";
				}
			}

			/// <summary>
			/// Append repeats this literal when building the key, so the two must stay in step.
			/// </summary>
			public override string Property 
			{
				get
				{
					return "_1405470689";
				}
			}

			/// <summary>
			/// Always null, and the setter discards values; chaining uses Successor.
			/// </summary>
			public override GarreLix.FileSystem.UI.FileSystemVShellDB.
			AppendResult 
			Next 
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
			/// Applies this key with the default direction, then continues down Successor while one
			/// is set.
			/// </summary>
			public override void ApplySortChain<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				out bool proceed
			)
			{
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult 
				last;
				Append<TResult>
				(
					ref 
					Enum, 
					out last, 
					out 
					proceed
				);
				// proceed from Append is always true, so only a null Successor ends the recursion.
				if 
				(
					!
					(
						last.Successor == null || 
						!proceed
					)
				)
					last.Successor.ApplySortChain<TResult>
					(
						ref 
						Enum, 
						out proceed
					);
			}

			/// <summary>
			/// Null order means DefaultAscending picks the direction.
			/// </summary>
			public override void Append<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				out 
				GarreLix.FileSystem.UI.FileSystemVShellDB.AppendResult 
				last, 
				out 
				bool 
				proceed
			)
			{
				Append<TResult>
				(
					ref 
					Enum, 
					null, 
					out 
					last, 
					out 
					proceed
				);
			}

			/// <summary>
			/// Same dispatch as the other columns, with a nullable int key. Keys compare as
			/// integers, so tracks 2, null and 10 sort ascending as null, 2, 10, whereas text
			/// ordering would put 10 before 2.
			/// </summary>
			public override void Append<TResult> 
			(
				ref System.Collections.Generic.IEnumerable<TResult> Enum, 
				bool? 
				order,
				out GarreLix.FileSystem.UI.FileSystemVShellDB.
				AppendResult 
				last, 
				out bool 
				proceed
			)
			{
				proceed = true;

				last = 
				this;

				bool 
				ascending = 
				(
					order.HasValue ? order.Value : 
					DefaultAscending
				);
				System.Linq.Expressions.Expression<
				System.Func<TResult, System.Nullable<int>>
				>
				keySelector;
				// Reuses the parameter cached in SortContext when present, so every column's
				// selector is built over the same object.
				System.Linq.Expressions.ParameterExpression parameter;
				if 
				(SortContext.CachedParameter == null)
					parameter = 
					System.Linq.Expressions.Expression.Parameter
					(
						typeof(ItemType), "d"
					);
				else
					parameter = SortContext.CachedParameter;
				// The member must be declared as a nullable int and TResult must be ItemType, or
				// keySelector is null and Compile throws.
				if 
				(
					SortContext.CachedMemberSource == null
				)
					keySelector = 
					System.Linq.Expressions.Expression.Lambda
					(
						System.Linq.Expressions.Expression.
						PropertyOrField
						(
							parameter, "_1405470689"
						), 
						parameter
					) as System.Linq.Expressions.Expression<System.Func<TResult, System.Nullable<int>>>;
				else
					keySelector = 
					System.Linq.Expressions.Expression.Lambda
					(
						System.Linq.Expressions.Expression.
						PropertyOrField
						(
							SortContext.CachedMemberSource, "_1405470689"
						), 
						parameter
					) as System.Linq.Expressions.Expression<System.Func<TResult, System.Nullable<int>>>;
				// Used only when the sequence is not a query.
				System.Func<TResult, System.Nullable<int>> 
				compiledKey = 
				keySelector.Compile();

				// Query sequences keep the expression tree for translation. ThenBy is used only
				// when the expression's static type shows an earlier ordering.
				if 
				(
					Enum is System.Linq.IOrderedQueryable<TResult> && (Enum as System.Linq.IQueryable<TResult>).Expression.Type == typeof(System.Linq.IOrderedQueryable<TResult>)
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.ThenBy
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.ThenByDescending
						(
							Enum as System.Linq.IOrderedQueryable<TResult>, 
							keySelector
						);
				else
				if 
				(
					Enum is System.Linq.IQueryable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Queryable.OrderBy
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
					else
						Enum = 
						System.Linq.Queryable.OrderByDescending
						(
							Enum as System.Linq.IQueryable<TResult>, 
							keySelector
						);
				else if 
				(
					Enum is System.Linq.IOrderedEnumerable<TResult>
				)
					if 
					(
						ascending
					)
						Enum = 
						System.Linq.Enumerable.ThenBy
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.ThenByDescending
						(
							Enum as System.Linq.IOrderedEnumerable<TResult>, 
							compiledKey
						);
				else
				{
					// A plain sequence is ordered afresh by track number with a stable sort.
					if 
					(ascending)
						Enum = 
						System.Linq.Enumerable.OrderBy
						(
							Enum, compiledKey
						);
					else
						Enum = 
						System.Linq.Enumerable.OrderByDescending
						(
							Enum, compiledKey
						);
				}
			}
		}
	}
}
