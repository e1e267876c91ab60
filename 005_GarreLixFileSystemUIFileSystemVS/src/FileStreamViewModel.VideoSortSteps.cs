/*
 * Defines sort steps that each order a sequence of items by one member: a string title key, a
 * nullable TimeSpan length key and a nullable int data-rate key. It also defines the default set
 * that lists these steps. Each step builds a lambda over the member named by its Property string,
 * then either starts an ordering or extends an existing one. IQueryable sources get
 * expression-based Queryable operators that a provider can translate, and in-memory sequences get
 * compiled delegates. ApplySort applies one step and hands the updated sequence to Successor, so
 * chained steps become one OrderBy followed by ThenBy calls. Steps share the parameter and member
 * source cached in SortContext: the explicit-parameter Append overload writes the parameter and
 * the default overload reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileStreamViewModel
    {
        public partial class DefaultColumnSet<ItemType> : AppendResult
        {
            /// <summary>
            /// Builds Items as the ordered list of steps offered by this set, leaving the set
            /// itself out. When FileSystemSyncView is not initialized the list holds only the six
            /// fixed steps. When it is initialized, the three blocks add 3, 15 and 1 more, giving
            /// 25, and one GroupMarker column may still be appended after that.
            /// </summary>
            protected override void BuildSteps()
            {
                // The fixed entries come first in every case, so their positions 0 to 5 never
                // depend on initialization. For the title step, the four flags map through its
                // shown constructor to IsFileAttribute true, IsSet false, IsRequired false and
                // IsNegated true.
                var steps = new List<AppendResult>
                {
                    new VideoTitleSortStep<ItemType>(true, false, false, true),
                    new VideoLengthSortStep<ItemType>(true, true, false, false),
                    new VideoDataRateSortStep<ItemType>(true, true, false, false),
                    new ColumnSortStep20<ItemType>(true, true, false, false),
                    new ColumnSortStep21<ItemType>(true, true, false, false),
                    new ColumnSortStep22<ItemType>(true, true, false, false)
                };
                // These three follow the fixed six, so on an initialized view they take positions
                // 6 to 8.
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep01<ItemType>(true, false, false, false),
                        new ColumnSortStep02<ItemType>(true, false, false, false),
                        new ColumnSortStep03<ItemType>(true, true, false, false)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // Fifteen entries, added only after the previous block, so on an initialized
                    // view they take positions 9 to 23.
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep04<ItemType>(false, false, false, true),
                        new ColumnSortStep05<ItemType>(false, false, false, true),
                        new ColumnSortStep06<ItemType>(true, false, false, true),
                        new AlternateShellMenu<ItemType>(true, true, true, false),
                        new ColumnSortStep08<ItemType>(true, false, false, false),
                        new AccessColumn<ItemType>(true, true, false, true),
                        new ColumnSortStep10<ItemType>(false, false, true, false),
                        new ColumnSortStep11<ItemType>(false, false, true, false),
                        new BasicShellMenu<ItemType>(false, false, false, false),
                        new ColumnSortStep13<ItemType>(true, true, true, false),
                        new ColumnSortStep14<ItemType>(true, true, true, false),
                        new ColumnSortStep15<ItemType>(true, true, false, false),
                        new ColumnSortStep16<ItemType>(true, true, false, false),
                        new ColumnSortStep17<ItemType>(true, true, false, false),
                        new ArchiveLayout<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    // Lands at position 24, the last step before any group marker.
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep19<ItemType>(false, false, false)
                    });
                }
                // When this set's own DisableDefaultSort is true, every step keeps whatever its
                // constructor left, and no group marker is appended.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        // Clears the flag on every listed step so each one takes part in default
                        // sorting. This runs before the group marker is added, so the marker's own
                        // flag is left as it was.
                        step.DisableDefaultSort = false;
                    }
                    // With ColumnSource null, no marker is looked for and Items ends at the last
                    // listed step.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            // Only the first GroupMarker in ColumnSource.Columns is taken, and the
                            // break ends the scan. A source with two markers therefore still adds
                            // one, always as the final entry.
                            if (column is GroupMarker)
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                // ToArray makes a new array, so later changes to the local list do not reach
                // Items.
                Items = steps.ToArray();
            }
        }

        /// <summary>
        /// Sort step whose key is a string member named by Property. The key is read from each item
        /// either directly or through the member source cached in SortContext. The direction comes
        /// from DefaultAscending unless a caller passes one.
        /// </summary>
        public class VideoTitleSortStep<ItemType> : AppendResult
        {
            /// <summary>
            /// Used by CreateEmpty; every flag keeps its default value.
            /// </summary>
            public VideoTitleSortStep()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired keeps its default.
            /// </summary>
            public VideoTitleSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Four-flag form, the one every BuildSteps list in this file uses for this step.
            /// </summary>
            public VideoTitleSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a new title step with no flags set, not a copy of this one's flags.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new VideoTitleSortStep<ItemType>();
            }

            public override string Name
            {
                get { return "VideoTitle"; }
            }

            /// <summary>
            /// Member name looked up by Expression.PropertyOrField. The same literal is written
            /// again in both Append overloads, so a rename has to change all three places.
            /// </summary>
            public override string Property
            {
                get { return "_773793236"; }
            }

            /// <summary>
            /// Reads always give null and assignments are dropped, so chaining from this step goes
            /// through Successor.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies this key in the default direction, then passes the updated sequence to
            /// last.Successor, which repeats the process further down the chain. Both Append
            /// overloads here set last to this and proceed to true, so the chain runs until a
            /// Successor is null. Example: title, then length, on a List gives
            /// OrderBy(title).ThenBy(length).
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool proceed)
            {
                AppendResult last;
                Append(ref Enum, out last, out proceed);
                if (last.Successor != null && proceed)
                    last.Successor.ApplySort(ref Enum, out proceed);
            }

            /// <summary>
            /// Passes a null direction, which the next overload replaces with DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool proceed)
            {
                Append(ref Enum, default(bool?), out last, out proceed);
            }

            /// <summary>
            /// Builds the key selector as a lambda whose body reads the member from target. When
            /// SortContext.CachedMemberSource is set, the key comes from that expression instead of
            /// from the parameter. Reusing SortContext.CachedParameter when it is set keeps one
            /// lambda parameter across the steps of one ordering.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                bool sortAscending = ascending ?? DefaultAscending;
                // The new parameter is typed ItemType while the lambda is cast to a delegate over
                // TElement, so callers are expected to sort sequences whose TElement is ItemType.
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression target;
                if (SortContext.CachedMemberSource == null)
                    target = parameter;
                else
                    target = SortContext.CachedMemberSource;
                // PropertyOrField resolves the member by name at run time and throws
                // ArgumentException when the target type has no such property or field.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(target, "_773793236"), parameter) as Expression<Func<TElement, string>>;
                // The compiled delegate is used only by the two in-memory branches below; the
                // queryable branches take the expression tree.
                Func<TElement, string> compiledKey = keySelector.Compile();

                var orderedQuery = Enum as IOrderedQueryable<TElement>;
                var query = Enum as IQueryable<TElement>;
                var orderedList = Enum as IOrderedEnumerable<TElement>;
                // An IQueryable can implement IOrderedQueryable without having been ordered, so
                // checking Expression.Type shows whether the last operator really was an OrderBy
                // or ThenBy. Only then is this key added as a secondary key. Otherwise, a
                // queryable starts a new ordering, an IOrderedEnumerable gets ThenBy, and any
                // other sequence, such as an array, gets OrderBy.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? orderedQuery.ThenBy(keySelector) : orderedQuery.ThenByDescending(keySelector);
                else if (query != null)
                    Enum = sortAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                else if (orderedList != null)
                    Enum = sortAscending ? orderedList.ThenBy(compiledKey) : orderedList.ThenByDescending(compiledKey);
                else
                    Enum = sortAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
            }

            /// <summary>
            /// Orders like the default overload, but the caller supplies both the parameter and the
            /// member source. The parameter is stored in SortContext.CachedParameter, so later
            /// default-path calls build their lambdas over it. CachedMemberSource is not written
            /// here, so those later calls keep whatever source was already cached, or the parameter
            /// itself.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                bool sortAscending = ascending ?? DefaultAscending;
                SortContext.CachedParameter = parameter;
                // source is expected to be an expression built on parameter, such as a member
                // access on it. Otherwise the lambda refers to a parameter it does not declare,
                // and compiling it fails.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_773793236"), parameter) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKey = keySelector.Compile();

                var orderedQuery = Enum as IOrderedQueryable<TElement>;
                var query = Enum as IQueryable<TElement>;
                var orderedList = Enum as IOrderedEnumerable<TElement>;
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? orderedQuery.ThenBy(keySelector) : orderedQuery.ThenByDescending(keySelector);
                else if (query != null)
                    Enum = sortAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                else if (orderedList != null)
                    Enum = sortAscending ? orderedList.ThenBy(compiledKey) : orderedList.ThenByDescending(compiledKey);
                else
                    Enum = sortAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
            }

            /// <summary>
            /// Lists the same steps as DefaultColumnSet.BuildSteps, except that DefaultColumnSet
            /// with all four flags false comes first and the title step is left out. The
            /// initialization blocks and the group-marker rule work the same way.
            /// </summary>
            protected override void BuildSteps()
            {
                var steps = new List<AppendResult>
                {
                    new DefaultColumnSet<ItemType>(false, false, false, false),
                    new VideoLengthSortStep<ItemType>(true, true, false, false),
                    new VideoDataRateSortStep<ItemType>(true, true, false, false),
                    new ColumnSortStep20<ItemType>(true, true, false, false),
                    new ColumnSortStep21<ItemType>(true, true, false, false),
                    new ColumnSortStep22<ItemType>(true, true, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep01<ItemType>(true, false, false, false),
                        new ColumnSortStep02<ItemType>(true, false, false, false),
                        new ColumnSortStep03<ItemType>(true, true, false, false)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep04<ItemType>(false, false, false, true),
                        new ColumnSortStep05<ItemType>(false, false, false, true),
                        new ColumnSortStep06<ItemType>(true, false, false, true),
                        new AlternateShellMenu<ItemType>(true, true, true, false),
                        new ColumnSortStep08<ItemType>(true, false, false, false),
                        new AccessColumn<ItemType>(true, true, false, true),
                        new ColumnSortStep10<ItemType>(false, false, true, false),
                        new ColumnSortStep11<ItemType>(false, false, true, false),
                        new BasicShellMenu<ItemType>(false, false, false, false),
                        new ColumnSortStep13<ItemType>(true, true, true, false),
                        new ColumnSortStep14<ItemType>(true, true, true, false),
                        new ColumnSortStep15<ItemType>(true, true, false, false),
                        new ColumnSortStep16<ItemType>(true, true, false, false),
                        new ColumnSortStep17<ItemType>(true, true, false, false),
                        new ArchiveLayout<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep19<ItemType>(false, false, false)
                    });
                }
                // The flag read here is this title step's own DisableDefaultSort, not the set's.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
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
        /// Sort step keyed on a nullable TimeSpan member. It shares SortContext with the other
        /// steps and chooses between starting and extending an ordering the same way the title step
        /// does.
        /// </summary>
        public class VideoLengthSortStep<ItemType> : AppendResult
        {
            public VideoLengthSortStep()
            {
            }

            public VideoLengthSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public VideoLengthSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a length step with no flags set.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new VideoLengthSortStep<ItemType>();
            }

            public override string Name
            {
                get { return "VideoLength"; }
            }

            public override string Property
            {
                get { return "_1675596880"; }
            }

            /// <summary>
            /// As in the title step, writes are ignored and reads return null.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Applies the length key, then continues with Successor while one is set; proceed
            /// stays true from Append.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool proceed)
            {
                AppendResult last;
                Append(ref Enum, out last, out proceed);
                if (last.Successor != null && proceed)
                    last.Successor.ApplySort(ref Enum, out proceed);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool proceed)
            {
                Append(ref Enum, default(bool?), out last, out proceed);
            }

            /// <summary>
            /// The key type is TimeSpan?, so in the in-memory branches items without a length
            /// compare as null. The default comparer puts nulls first when ascending and last when
            /// descending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                bool sortAscending = ascending ?? DefaultAscending;
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression target;
                if (SortContext.CachedMemberSource == null)
                    target = parameter;
                else
                    target = SortContext.CachedMemberSource;
                // The member must be declared as TimeSpan? for the lambda to match the
                // Func<TElement, TimeSpan?> type it is cast to.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(target, "_1675596880"), parameter) as Expression<Func<TElement, TimeSpan?>>;
                Func<TElement, TimeSpan?> compiledKey = keySelector.Compile();

                var orderedQuery = Enum as IOrderedQueryable<TElement>;
                var query = Enum as IQueryable<TElement>;
                var orderedList = Enum as IOrderedEnumerable<TElement>;
                // Example: a List already ordered by title arrives as IOrderedEnumerable and gets
                // ThenBy(length), while an unordered array gets OrderBy(length).
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? orderedQuery.ThenBy(keySelector) : orderedQuery.ThenByDescending(keySelector);
                else if (query != null)
                    Enum = sortAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                else if (orderedList != null)
                    Enum = sortAscending ? orderedList.ThenBy(compiledKey) : orderedList.ThenByDescending(compiledKey);
                else
                    Enum = sortAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
            }

            /// <summary>
            /// Stores the parameter in SortContext as the title overload does, so a later
            /// default-path step on the same context reuses it.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                bool sortAscending = ascending ?? DefaultAscending;
                SortContext.CachedParameter = parameter;
                var keySelector = Expression.Lambda(Expression.PropertyOrField(source, "_1675596880"), parameter) as Expression<Func<TElement, TimeSpan?>>;
                Func<TElement, TimeSpan?> compiledKey = keySelector.Compile();

                var orderedQuery = Enum as IOrderedQueryable<TElement>;
                var query = Enum as IQueryable<TElement>;
                var orderedList = Enum as IOrderedEnumerable<TElement>;
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? orderedQuery.ThenBy(keySelector) : orderedQuery.ThenByDescending(keySelector);
                else if (query != null)
                    Enum = sortAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                else if (orderedList != null)
                    Enum = sortAscending ? orderedList.ThenBy(compiledKey) : orderedList.ThenByDescending(compiledKey);
                else
                    Enum = sortAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
            }

            /// <summary>
            /// Puts DefaultColumnSet first and the title step second, and leaves the length step
            /// out. With FileSystemSyncView initialized, the list again grows from 6 to 25 entries
            /// before any group marker.
            /// </summary>
            protected override void BuildSteps()
            {
                var steps = new List<AppendResult>
                {
                    new DefaultColumnSet<ItemType>(false, false, false, false),
                    new VideoTitleSortStep<ItemType>(true, false, false, true),
                    new VideoDataRateSortStep<ItemType>(true, true, false, false),
                    new ColumnSortStep20<ItemType>(true, true, false, false),
                    new ColumnSortStep21<ItemType>(true, true, false, false),
                    new ColumnSortStep22<ItemType>(true, true, false, false)
                };
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep01<ItemType>(true, false, false, false),
                        new ColumnSortStep02<ItemType>(true, false, false, false),
                        new ColumnSortStep03<ItemType>(true, true, false, false)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep04<ItemType>(false, false, false, true),
                        new ColumnSortStep05<ItemType>(false, false, false, true),
                        new ColumnSortStep06<ItemType>(true, false, false, true),
                        new AlternateShellMenu<ItemType>(true, true, true, false),
                        new ColumnSortStep08<ItemType>(true, false, false, false),
                        new AccessColumn<ItemType>(true, true, false, true),
                        new ColumnSortStep10<ItemType>(false, false, true, false),
                        new ColumnSortStep11<ItemType>(false, false, true, false),
                        new BasicShellMenu<ItemType>(false, false, false, false),
                        new ColumnSortStep13<ItemType>(true, true, true, false),
                        new ColumnSortStep14<ItemType>(true, true, true, false),
                        new ColumnSortStep15<ItemType>(true, true, false, false),
                        new ColumnSortStep16<ItemType>(true, true, false, false),
                        new ColumnSortStep17<ItemType>(true, true, false, false),
                        new ArchiveLayout<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[]
                    {
                        new ColumnSortStep19<ItemType>(false, false, false)
                    });
                }
                // The group marker is appended after the flags are cleared, so it keeps its own
                // DisableDefaultSort.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                Items = steps.ToArray();
            }
        }

        public partial class VideoDataRateSortStep<ItemType> : AppendResult
        {
            /// <summary>
            /// Data-rate sort step keyed on a nullable int member; its constructors, CreateEmpty,
            /// Next and ApplySort behave as in the title step.
            /// </summary>
            public VideoDataRateSortStep()
            {
            }

            public VideoDataRateSortStep(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public VideoDataRateSortStep(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateEmpty()
            {
                return new VideoDataRateSortStep<ItemType>();
            }

            public override string Name
            {
                get { return "VideoDataRate"; }
            }

            /// <summary>
            /// Used verbatim as the member name in the lambda built by Append, so it has to match
            /// the item's member exactly.
            /// </summary>
            public override string Property
            {
                get { return "__1467036747"; }
            }

            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Appends with the default direction, then moves on to Successor while one is set.
            /// </summary>
            public override void ApplySort<TElement>(ref IEnumerable<TElement> Enum, out bool proceed)
            {
                AppendResult last;
                Append(ref Enum, out last, out proceed);
                if (last.Successor != null && proceed)
                    last.Successor.ApplySort(ref Enum, out proceed);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool proceed)
            {
                Append(ref Enum, default(bool?), out last, out proceed);
            }

            /// <summary>
            /// With an int? key, rates missing on an item sort as null in memory. Ascending gives
            /// null, 0, 128, 320, and descending reverses this to 320, 128, 0, null.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult last, out bool proceed)
            {
                proceed = true;
                last = this;
                bool sortAscending = ascending ?? DefaultAscending;
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Expression target;
                if (SortContext.CachedMemberSource == null)
                    target = parameter;
                else
                    target = SortContext.CachedMemberSource;
                // The member must be declared as int? for the cast to Func<TElement, int?> to
                // match.
                var keySelector = Expression.Lambda(Expression.PropertyOrField(target, "__1467036747"), parameter) as Expression<Func<TElement, int?>>;
                Func<TElement, int?> compiledKey = keySelector.Compile();

                var orderedQuery = Enum as IOrderedQueryable<TElement>;
                var query = Enum as IQueryable<TElement>;
                var orderedList = Enum as IOrderedEnumerable<TElement>;
                // The queryable branches pass the expression tree so a provider can translate the
                // key. The Expression.Type check decides between ThenBy and a new OrderBy, as in
                // the title step.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(IOrderedQueryable<TElement>))
                    Enum = sortAscending ? orderedQuery.ThenBy(keySelector) : orderedQuery.ThenByDescending(keySelector);
                else if (query != null)
                    Enum = sortAscending ? query.OrderBy(keySelector) : query.OrderByDescending(keySelector);
                else if (orderedList != null)
                    Enum = sortAscending ? orderedList.ThenBy(compiledKey) : orderedList.ThenByDescending(compiledKey);
                else
                    Enum = sortAscending ? Enum.OrderBy(compiledKey) : Enum.OrderByDescending(compiledKey);
            }
        }
    }
}
