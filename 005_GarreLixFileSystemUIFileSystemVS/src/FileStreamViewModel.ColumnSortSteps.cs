/*
 * Builds the sort steps for a file list view model. ColumnSortStep22 adds an ordering on one
 * nullable Int32 member to a LINQ sequence, and the other nested classes each assemble a list of
 * child sort steps. Orderings chain: a sequence that is already ordered gets a secondary key
 * through ThenBy, and an unordered one gets a fresh OrderBy. The two Append overloads share
 * SortContext. The overload that takes a parameter stores it in SortContext.CachedParameter, and
 * the other overload reuses that parameter and CachedMemberSource when they are set. The list
 * builders add most entries only when FileSystemSyncView.IsInitialized is true, re-enable default
 * sorting on the children, borrow the first GroupMarker from ColumnSource and publish the result
 * to Items.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;
using GarreLix.FileSystem.UI;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileStreamViewModel
    {
        public partial class ColumnSortStep22<ItemType> : AppendResult
        {
			/// <summary>
			/// Adds this step's key to the sort chain in Enum and replaces Enum with the reordered
			/// sequence. The key lambda is built from SortContext, not from arguments. A call of
			/// the overload that takes a parameter, made earlier, therefore decides which
			/// ParameterExpression this lambda binds.
			/// </summary>
			public override void Append<TElement>(ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool handled)
			{
				// Reports the request as consumed and names this same step as the next one,
				// whichever ordering branch runs below.
				handled = true;
				next = this;
				// A null ascending falls back to DefaultAscending. For example, null with
				// DefaultAscending true sorts ascending, while an explicit false sorts descending
				// whatever the default is.
				bool ascendingOrder = ascending.HasValue ? ascending.Value : DefaultAscending;
				// Reuses the cached parameter so that this key binds to the same
				// ParameterExpression as the caller's earlier keys. With no cache, a new parameter
				// of type ItemType named d is created.
				ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
				// The member is read from CachedMemberSource when one is set, otherwise straight
				// from the parameter. Expression.PropertyOrField throws ArgumentException if the
				// type has no such member. The as cast gives null unless the built lambda is
				// exactly Func<TElement, Int32?>, which needs TElement to be the parameter's type
				// and the member to be Int32?.
				Expression<Func<TElement, Int32?>> keyExpression =	(Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource == null ? parameter : SortContext.CachedMemberSource, "__1437866590"), parameter) as Expression<Func<TElement, Int32?>>);
				// The compiled delegate serves the in-memory branches. The queryable branches pass
				// the expression tree itself, so that a query provider can translate it.
				var keySelector = keyExpression.Compile();
	
				// Branch order matters. A queryable whose expression already has the static type
				// IOrderedQueryable, as one returned by OrderBy or ThenBy does, gets ThenBy, so
				// earlier keys stay primary. The type test is needed because a queryable can
				// implement IOrderedQueryable without carrying an ordering, as EnumerableQuery
				// does. Other queryables get OrderBy, an IOrderedEnumerable gets ThenBy with the
				// delegate, and anything else gets OrderBy. Example: a List passed through two
				// steps becomes OrderBy on the first key, then ThenBy on the second.
				if (Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))
					if (ascendingOrder)
						Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
					else
						Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				else if (Enum is global::System.Linq.IQueryable<TElement>)
					if (ascendingOrder)
						Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
					else
						Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				else if (Enum is global::System.Linq.IOrderedEnumerable<TElement>)
					if (ascendingOrder)
						Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				else
					if (ascendingOrder)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
			}
		
			/// <summary>
			/// Uses the same ordering logic as the overload above, but the caller supplies both the
			/// lambda parameter and the expression that the member is read from. The parameter is
			/// written to SortContext.CachedParameter, so calls of the other overload made
			/// afterwards bind their keys to it. CachedMemberSource is left as it was.
			/// </summary>
			public override void Append<TElement>(global::System.Linq.Expressions.ParameterExpression parameter, global::System.Linq.Expressions.Expression instance, ref global::System.Collections.Generic.IEnumerable<TElement> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool handled)
			{
				handled = true;
				next = this;
				// A null ascending means DefaultAscending here too.
				bool ascendingOrder = ascending.HasValue ? ascending.Value : DefaultAscending;
				// The cache must be written before any later call of the SortContext-based
				// overload. Otherwise that overload builds its own new parameter named d.
				SortContext.CachedParameter = parameter;
				// The lambda declares only parameter. An instance built on a different
				// ParameterExpression leaves that variable unbound, and Compile then throws. The
				// as cast gives null unless TElement and the member type match Func<TElement,
				// Int32?> exactly.
				Expression<Func<TElement, Int32?>> keyExpression =	(Expression.Lambda(Expression.PropertyOrField(instance, "__1437866590"), parameter) as Expression<Func<TElement, Int32?>>);
				var keySelector = keyExpression.Compile();
	
				// Picks ThenBy on an ordered queryable, OrderBy on other queryables, ThenBy on an
				// ordered enumerable and OrderBy on anything else, with the same expression-type
				// test as the first overload.
				if (Enum is global::System.Linq.IOrderedQueryable<TElement> && (Enum as global::System.Linq.IQueryable<TElement>).Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TElement>))
					if (ascendingOrder)
						Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenBy(keyExpression);
					else
						Enum = (Enum as global::System.Linq.IOrderedQueryable<TElement>).ThenByDescending(keyExpression);
				else if (Enum is global::System.Linq.IQueryable<TElement>)
					if (ascendingOrder)
						Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderBy(keyExpression);
					else
						Enum = (Enum as global::System.Linq.IQueryable<TElement>).OrderByDescending(keyExpression);
				else if (Enum is global::System.Linq.IOrderedEnumerable<TElement>)
					if (ascendingOrder)
						Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenBy(keySelector);
					else
						Enum = (Enum as global::System.Linq.IOrderedEnumerable<TElement>).ThenByDescending(keySelector);
				else
					if (ascendingOrder)
						Enum = Enum.OrderBy(keySelector);
					else
						Enum = Enum.OrderByDescending(keySelector);
			}
            /// <summary>
            /// Fills Items with the child steps offered under this step. The fixed part holds
            /// DefaultColumnSet and five other steps and leaves out ColumnSortStep22 itself. Three
            /// groups follow, each added only when FileSystemSyncView.IsInitialized is true.
            /// </summary>
            protected override void BuildColumns()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true), 
				/*2*/new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false), 
				/*3*/new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false), 
				/*4*/new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false), 
				/*5*/new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false)
				});
				
					// Each group tests FileSystemSyncView.IsInitialized on its own, so the three
					// groups are added or skipped separately. With all three added the list holds
					// 6 + 3 + 15 + 1 = 25 steps; with none added it keeps the six above.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false), 
					/*1*/new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false), 
					/*2*/new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)
					});
				
					// The same fifteen steps, with the same flags and in the same order, appear in
					// ExtendedColumnSet and in ColumnSortStep01 to 03. ColumnSortStep04 and 05
					// reuse the group without themselves.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true), 
					/*2*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*3*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*4*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*5*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*6*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*8*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*14*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					// ColumnSortStep19 is built with the three-flag constructor, unlike every
					// other entry in this method.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// When DisableDefaultSort is true, the children keep whatever flags their
				// constructors set, and no GroupMarker is borrowed.
				if (!DisableDefaultSort)
				{
					// Runs before the GroupMarker is appended, so only the steps created in this
					// method are switched to default sorting. The borrowed marker keeps its own
					// setting.
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    // A null ColumnSource skips the marker, and the list is still published.
                    if (ColumnSource != null)
                    {
                        // The break stops the scan at the first GroupMarker. A source with two
                        // markers contributes one, and a source with none contributes nothing.
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                // Adds the very GroupMarker instance that ColumnSource.Columns
                                // holds, so both collections refer to the same object.
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// ToArray takes a snapshot, so Items stays as it is if the local list changes
				// later. Example: with all groups added and a marker found, Items has 26 entries.
				this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// The column set with the full child list. It has ColumnSortStep20 to 22 together with
        /// ColumnSortStep01 to 03, where the other lists in this file each leave out their owning
        /// step.
        /// </summary>
        public class ExtendedColumnSet<ItemType> : FileListView9.MediaUriSortColumn<ItemType>
        {
            public ExtendedColumnSet() : base() { }
            /// <summary>
            /// The three-flag form passes option1, option2 and option4 to the base and leaves
            /// option3 to the base's own handling.
            /// </summary>
            public ExtendedColumnSet(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ExtendedColumnSet(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
            /// <summary>
            /// Returns a new instance from the parameterless constructor. No flags or state of this
            /// instance are passed to it.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileStreamViewModel.ExtendedColumnSet<ItemType>();
            }
            /// <summary>
            /// Same assembly as in ColumnSortStep22, but with seven fixed entries. A fully
            /// initialized list has 7 + 3 + 15 + 1 = 26 steps before any GroupMarker.
            /// </summary>
            protected override void InitializeColumns()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true), 
				/*2*/new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false), 
				/*3*/new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false), 
				/*4*/new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false), 
				/*5*/new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false), 
				/*6*/new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)
				});
				
					// Reads FileSystemSyncView.IsInitialized at this point. The later groups read
					// it again, each on its own.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false), 
					/*1*/new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false), 
					/*2*/new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true), 
					/*2*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*3*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*4*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*5*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*6*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*8*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*14*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// Default sorting is re-enabled only on the steps made above, before the borrowed
				// GroupMarker joins the list.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker is taken, and the same instance is shared
                        // with ColumnSource.
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// Publishes a snapshot. With every group and a marker present, it holds 27
				// entries.
				this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step over FileListView9.FileIdEqualityFilter. Its child list offers the sibling
        /// steps but not ColumnSortStep01 itself.
        /// </summary>
        public class ColumnSortStep01<ItemType> : FileListView9.FileIdEqualityFilter<ItemType>
        {
            public ColumnSortStep01() : base() { }
            public ColumnSortStep01(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ColumnSortStep01(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
            /// <summary>
            /// Creates a fresh instance with the base defaults. The constructor flags of this
            /// instance are not carried over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new FileStreamViewModel.ColumnSortStep01<ItemType>();
            }
            /// <summary>
            /// Builds the children in InitializeChildren rather than BuildColumns. The first gated
            /// group has only two entries because this step is left out, so the full count is 7 + 2
            /// + 15 + 1 = 25 before any marker.
            /// </summary>
            protected override void InitializeChildren()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true), 
				/*2*/new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false), 
				/*3*/new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false), 
				/*4*/new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false), 
				/*5*/new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false), 
				/*6*/new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)
				});
				
					// Holds ColumnSortStep02 and 03 only; ColumnSortStep01 is absent here.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false), 
					/*1*/new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true), 
					/*2*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*3*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*4*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*5*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*6*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*8*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*14*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// If DisableDefaultSort is set, the child flags stay as constructed and no marker
				// is added.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                // Shares the first GroupMarker from ColumnSource instead of
                                // creating one.
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// Items becomes an array copy of the list built above.
				this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// Same child list as ColumnSortStep01's, except that it leaves out ColumnSortStep02 and
        /// includes ColumnSortStep01 in the first gated group.
        /// </summary>
        public class ColumnSortStep02<ItemType> : FileListView9.FileIdOrderFilter<ItemType>
        {
            public ColumnSortStep02() : base() { }
            public ColumnSortStep02(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ColumnSortStep02(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
            /// <summary>
            /// Returns an instance built by the parameterless constructor. Nothing from this
            /// instance is passed to it.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileStreamViewModel.ColumnSortStep02<ItemType>();
            }
            /// <summary>
            /// Full count when every group is added: 7 + 2 + 15 + 1 = 25 steps, plus the
            /// GroupMarker if ColumnSource has one.
            /// </summary>
            protected override void InitializeChildren()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true), 
				/*2*/new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false), 
				/*3*/new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false), 
				/*4*/new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false), 
				/*5*/new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false), 
				/*6*/new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)
				});
				
					// Gated group without this step: ColumnSortStep01 at group index 0 and
					// ColumnSortStep03 at index 1, that is Items indices 7 and 8.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false), 
					/*1*/new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true), 
					/*2*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*3*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*4*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*5*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*6*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*8*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*14*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// Flags are reset only while DisableDefaultSort is false, and only on the entries
				// created above.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                // Reuses the first GroupMarker from ColumnSource as the same
                                // instance and stops looking.
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// Publishes the assembled list as an array snapshot.
				this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step over FileListView9.FileIdGroupFilter. Its children include ColumnSortStep01
        /// and 02 but not ColumnSortStep03.
        /// </summary>
        public class ColumnSortStep03<ItemType> : FileListView9.FileIdGroupFilter<ItemType>
        {
            public ColumnSortStep03() : base() { }
            public ColumnSortStep03(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ColumnSortStep03(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
            /// <summary>
            /// New instance from the parameterless constructor, without state from this one.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileStreamViewModel.ColumnSortStep03<ItemType>();
            }
            /// <summary>
            /// Seven fixed entries, then up to three gated groups of 2, 15 and 1 entries, for at
            /// most 25 steps before the marker.
            /// </summary>
            protected override void InitializeChildren()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.VideoTitleSortStep<ItemType>(true, false, false, true), 
				/*2*/new FileStreamViewModel.VideoLengthSortStep<ItemType>(true, true, false, false), 
				/*3*/new FileStreamViewModel.VideoDataRateSortStep<ItemType>(true, true, false, false), 
				/*4*/new FileStreamViewModel.ColumnSortStep20<ItemType>(true, true, false, false), 
				/*5*/new FileStreamViewModel.ColumnSortStep21<ItemType>(true, true, false, false), 
				/*6*/new FileStreamViewModel.ColumnSortStep22<ItemType>(true, true, false, false)
				});
				
					// The two-entry group here drops ColumnSortStep03 and keeps ColumnSortStep01
					// and 02.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false), 
					/*1*/new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true), 
					/*2*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*3*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*4*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*5*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*6*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*8*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*14*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// With DisableDefaultSort true, this whole block is skipped, including the marker
				// lookup.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                // Adds the GroupMarker instance held by ColumnSource, and only the
                                // first one found.
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// Items is replaced wholesale with the new array.
				this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step over FileListView10.DateSort with a shorter child list. It has
        /// DefaultColumnSet and ColumnSortStep01 to 03, but none of the video or ColumnSortStep20
        /// to 22 steps.
        /// </summary>
        public class ColumnSortStep04<ItemType> : FileListView10.DateSort<ItemType>
        {
            public ColumnSortStep04() : base() { }
            public ColumnSortStep04(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ColumnSortStep04(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
            /// <summary>
            /// Returns a new instance from the parameterless constructor, so no constructor flags
            /// are carried over.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new FileStreamViewModel.ColumnSortStep04<ItemType>();
            }
            /// <summary>
            /// The fixed part has four entries, and only two gated groups follow. A fully
            /// initialized list therefore has 4 + 14 + 1 = 19 steps before any GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false), 
				/*2*/new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false), 
				/*3*/new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)
				});
				
					// The shared group without ColumnSortStep04, so it has fourteen entries and
					// the markers shift down by one. ArchiveLayout is marked 13 here instead of
					// 14.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep05<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*2*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*3*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*4*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*5*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*6*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*8*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// Default sorting is re-enabled on the 5 to 19 created steps before any marker is
				// borrowed.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                // Takes the first GroupMarker from ColumnSource, shared rather
                                // than copied, and ends the scan.
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// Example: with IsInitialized false and ColumnSource null, Items holds just the
				// four fixed entries.
				this.Items = columns.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step over FileListView10.HiddenFilter. It is built like ColumnSortStep04, but its
        /// list keeps ColumnSortStep04 and drops ColumnSortStep05.
        /// </summary>
        public class ColumnSortStep05<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            public ColumnSortStep05() : base() { }
            public ColumnSortStep05(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ColumnSortStep05(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }
            /// <summary>
            /// New instance via the parameterless constructor. The flags of this instance are not
            /// passed on.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileStreamViewModel.ColumnSortStep05<ItemType>();
            }
            /// <summary>
            /// Four fixed entries plus up to 14 and 1 in the gated groups, so at most 19 steps
            /// before the marker.
            /// </summary>
            protected override void BuildColumns()
            {
				List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
				/*0*/new FileStreamViewModel.DefaultColumnSet<ItemType>(false, false, false, false), 
				/*1*/new FileStreamViewModel.ColumnSortStep01<ItemType>(true, false, false, false), 
				/*2*/new FileStreamViewModel.ColumnSortStep02<ItemType>(true, false, false, false), 
				/*3*/new FileStreamViewModel.ColumnSortStep03<ItemType>(true, true, false, false)
				});
				
					// Starts with ColumnSortStep04 at group index 0, then continues from
					// ColumnSortStep06, because this step is left out.
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep04<ItemType>(false, false, false, true), 
					/*1*/new FileStreamViewModel.ColumnSortStep06<ItemType>(true, false, false, true), 
					/*2*/new FileStreamViewModel.AlternateShellMenu<ItemType>(true, true, true, false), 
					/*3*/new FileStreamViewModel.ColumnSortStep08<ItemType>(true, false, false, false), 
					/*4*/new FileStreamViewModel.AccessColumn<ItemType>(true, true, false, true), 
					/*5*/new FileStreamViewModel.ColumnSortStep10<ItemType>(false, false, true, false), 
					/*6*/new FileStreamViewModel.ColumnSortStep11<ItemType>(false, false, true, false), 
					/*7*/new FileStreamViewModel.BasicShellMenu<ItemType>(false, false, false, false), 
					/*8*/new FileStreamViewModel.ColumnSortStep13<ItemType>(true, true, true, false), 
					/*9*/new FileStreamViewModel.ColumnSortStep14<ItemType>(true, true, true, false), 
					/*10*/new FileStreamViewModel.ColumnSortStep15<ItemType>(true, true, false, false), 
					/*11*/new FileStreamViewModel.ColumnSortStep16<ItemType>(true, true, false, false), 
					/*12*/new FileStreamViewModel.ColumnSortStep17<ItemType>(true, true, false, false), 
					/*13*/new FileStreamViewModel.ArchiveLayout<ItemType>(true, true, false, true)
					});
				
					if (FileSystemSyncView.IsInitialized)
						columns.AddRange(new AppendResult[]{
					/*0*/new FileStreamViewModel.ColumnSortStep19<ItemType>(false, false, false)
					});
				// Only when default sort is allowed are the children reset and a GroupMarker
				// borrowed.
				if (!DisableDefaultSort)
				{
					foreach (AppendResult enumItem in columns)
					{
						enumItem.DisableDefaultSort = false;
					}
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult enumItem in ColumnSource.Columns)
                        {
                            if (enumItem is GroupMarker)
                            {
                                // Appends the first GroupMarker found in ColumnSource.Columns, the
                                // same instance it holds.
                                columns.Add(enumItem);
                                break;
                            }
                        }
                    }
                }
				// Publishes the list as a new array, in the order built above.
				this.Items = columns.ToArray();
            }
        }
        
        public partial class ColumnSortStep06<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            /// <summary>
            /// This part of ColumnSortStep06 declares the parameterless constructor and a
            /// three-flag one that forwards option1, option2 and option4 to
            /// FileListView10.FolderFilter.
            /// </summary>
            public ColumnSortStep06() : base() { }
            public ColumnSortStep06(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
        }
    }
}
