/*
 * Defines sort steps that each order a sequence of list items by one string member, named by a
 * fixed member-name string. Each step picks between LINQ's queryable and in-memory operators based
 * on what the incoming sequence already is. It adds its key as the primary key (OrderBy), or as a
 * secondary key (ThenBy) when the sequence is already ordered, so steps applied one after another
 * build a multi-key sort. SortRemaining applies a step with its default direction and then passes
 * the same ref sequence on to the step's Successor. The overload that takes an explicit parameter
 * stores it in SortContext.CachedParameter, where later key lambdas pick it up. BookmarkItem and
 * ExifSortCriterion4 also fill Items with a list of sibling steps that depends on
 * FileSystemSyncView.IsInitialized and DisableDefaultSort.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    
    public partial class FileListView12 : System.Windows.DependencyObject, IPagedDocument
    {
        
        public partial class BookmarkItem<ItemType> : AppendResult
        {
            
            /// <summary>
            /// Copies the four flags onto the inherited IsFileAttribute, IsSet, IsRequired and
            /// IsNegated properties; ExifSortCriterion4.BuildSortSteps creates this step with
            /// (true, false, false, false).
            /// </summary>
            public BookmarkItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Returns a new step of the same closed generic type through the parameterless
            /// constructor, so none of this instance's flags carry over to the copy.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new BookmarkItem<ItemType>();
            }
            
            /// <summary>
            /// Display name only; the key lambdas never read it and take the member name from their
            /// own string literal instead.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "GPSLatitude";
                }
            }
            
            /// <summary>
            /// The Append overloads repeat this literal rather than reading Property, so the two
            /// have to be changed together. Expression.PropertyOrField throws if the element, or
            /// the member source, has no property or field by this name.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_2040888423";
                }
            }
            
            /// <summary>
            /// Always reads null and ignores assignments; SortRemaining follows Successor, not
            /// Next, to reach the following step.
            /// </summary>
            public override AppendResult Next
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
            /// Applies this step with the default direction, then recurses into the successor with
            /// the same ref sequence. A chain A, B, C therefore ends up as
            /// OrderBy(A).ThenBy(B).ThenBy(C). Because Append always returns this and true, the
            /// walk here ends only at a null Successor or where a successor's own Append clears
            /// continueChain.
            /// </summary>
            public override void SortRemaining<TElement>(ref IEnumerable<TElement> Enum, out bool continueChain)
            {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out continueChain);
                // The recursive call overwrites continueChain, so the caller sees the outcome of
                // the rest of the chain rather than this step's.
                if(result.Successor != null && continueChain)
                    result.Successor.SortRemaining<TElement>(ref Enum, out continueChain);
            }
            
            /// <summary>
            /// A null ascending value makes the next overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool continueChain)
            {
                this.Append<TElement>(ref Enum, null, out result, out continueChain);
            }
            
            /// <summary>
            /// Builds a key lambda that reads one string member and wraps Enum in the matching LINQ
            /// sort operator, replacing the caller's reference. Both the expression form, used for
            /// IQueryable providers, and a compiled delegate, used for in-memory sequences, are
            /// produced, but only one of them is used.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool continueChain)
            {
                continueChain = true;
                result = this;
                // An explicit value wins: ascending = false gives OrderByDescending or
                // ThenByDescending whatever DefaultAscending is, and null takes DefaultAscending.
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                ParameterExpression parameter;
                Expression<Func<TElement, string>> keySelector;
                // A cached parameter is reused so this key refers to the same ParameterExpression
                // as an earlier key or member source; otherwise a new parameter of type ItemType
                // named d is made.
                if((SortContext.CachedParameter == null))
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Func<TElement, string> compiledKeySelector;
                // With no cached member source the key is d => d.member. With one, the member is
                // read from that expression, which has to be built over the same parameter for
                // Compile to accept the lambda.
                if((SortContext.CachedMemberSource == null))
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_2040888423"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_2040888423"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                // The as-cast above gives a usable lambda only when TElement is exactly ItemType
                // and the member is a string, because Lambda infers Func<ItemType, memberType> and
                // Expression<T> is not variant. The delegate is compiled even when only the
                // expression form is needed.
                compiledKeySelector = keySelector.Compile();
                // A queryable counts as already sorted only when its expression's static type is
                // IOrderedQueryable<TElement>, which is what Queryable.OrderBy and ThenBy return.
                // The interface test alone is not enough, because queryables from AsQueryable
                // implement IOrderedQueryable before any sort. Example:
                // source.AsQueryable().OrderBy(x) takes ThenBy here, while source.AsQueryable()
                // takes OrderBy.
                if((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)))
                {
                    // As a secondary key this member only breaks ties left by earlier steps and
                    // keeps their order.
                    if(isAscending)
                        Enum = Queryable.ThenBy(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                    else
                        Enum = Queryable.ThenByDescending(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                }
                else
                {
                    // An unsorted queryable gets this member as its primary key, with the
                    // expression tree handed to the provider rather than the compiled delegate.
                    if((Enum is IQueryable<TElement>))
                    {
                        if(isAscending)
                            Enum = Queryable.OrderBy(((IQueryable<TElement>)(Enum)), keySelector);
                        else
                            Enum = Queryable.OrderByDescending(((IQueryable<TElement>)(Enum)), keySelector);
                    }
                    else
                    {
                        // In-memory path: results of Enumerable.OrderBy and ThenBy implement
                        // IOrderedEnumerable, so a sequence sorted by an earlier step gets ThenBy
                        // with the delegate.
                        if((Enum is IOrderedEnumerable<TElement>))
                        {
                            if(isAscending)
                                Enum = Enumerable.ThenBy(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                            else
                                Enum = Enumerable.ThenByDescending(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                        }
                        else
                        {
                            // Any other sequence, such as a list or array, starts a new ordering;
                            // since these operators are deferred, nothing is sorted until Enum is
                            // enumerated.
                            if(isAscending)
                                Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
                            else
                                Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Used when the caller supplies both the parameter and the expression the member hangs
            /// off, e.g. parameter d with memberSource d.Info gives the key d =&gt; d.Info.member.
            /// The same TElement, ItemType and string rules apply to the cast.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool continueChain)
            {
                continueChain = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Stored before the key is built, so any later key built through the other
                // overload that reads the cached parameter shares it. CachedMemberSource is left
                // as it is.
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "_2040888423"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                // Compiled up front for the in-memory branches below; queryable sources get
                // keySelector itself.
                Func<TElement, string> compiledKeySelector = keySelector.Compile();
                // Same four-way choice as the other overload: ThenBy on an already sorted query or
                // sequence, OrderBy otherwise, with the expression for queryables and the delegate
                // for in-memory sequences.
                if((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)))
                {
                    if(isAscending)
                        Enum = Queryable.ThenBy(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                    else
                        Enum = Queryable.ThenByDescending(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                }
                else
                {
                    if((Enum is IQueryable<TElement>))
                    {
                        if(isAscending)
                            Enum = Queryable.OrderBy(((IQueryable<TElement>)(Enum)), keySelector);
                        else
                            Enum = Queryable.OrderByDescending(((IQueryable<TElement>)(Enum)), keySelector);
                    }
                    else
                    {
                        if((Enum is IOrderedEnumerable<TElement>))
                        {
                            if(isAscending)
                                Enum = Enumerable.ThenBy(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                            else
                                Enum = Enumerable.ThenByDescending(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                        }
                        else
                        {
                            if(isAscending)
                                Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
                            else
                                Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Fills Items with the steps this one is combined with, in a fixed order. Nine steps
            /// are always listed, and 8, 15 and 1 more are added under the same IsInitialized flag.
            /// One GroupMarker column may follow at the end. Example: initialized,
            /// DisableDefaultSort false, with a GroupMarker in ColumnSource, gives 9 + 8 + 15 + 1 +
            /// 1 = 34 items; not initialized gives 9 or 10.
            /// </summary>
            protected override void BuildSortSteps()
            {
                // The sixth entry is ExifSortCriterion4, while ExifSortCriterion4's own list has
                // BookmarkItem in that slot, so neither list contains the step that builds it.
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
                        new NameColumn<ItemType>(false, false, false, false),
                        new CameraModelColumn<ItemType>(true, false, false, false),
                        new CameraManufacturerColumn<ItemType>(true, false, false, false),
                        new ApertureSort<ItemType>(true, false, false, false),
                        new GpsAltitudeRefSort<ItemType>(true, false, false, false),
                        new ExifSortCriterion4<ItemType>(true, false, false, false),
                        new CopyrightColumn<ItemType>(true, false, false, false),
                        new ExifSortCriterion6<ItemType>(true, false, false, false),
                        new ExifSortCriterion7<ItemType>(true, false, false, false)});
                if((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(new AppendResult[] {
                            new SizeColumn<ItemType>(true, false, false, false),
                            new DateColumn<ItemType>(true, false, false, false),
                            new TypeColumn<ItemType>(true, false, false, false),
                            new ArchiveNode<ItemType>(true, true, false, false),
                            new OwnerColumn<ItemType>(true, false, false, false),
                            new PathColumn<ItemType>(true, false, false, false),
                            new CopyrightSort<ItemType>(true, true, false, false),
                            new ModifiedColumn<ItemType>(true, true, false, false)});
                }
                // Fifteen steps, several with isRequired or isNegated set; they land in Items in
                // exactly this order after the previous group.
                if((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(new AppendResult[] {
                            new CheckColumn2<ItemType>(false, false, false, true),
                            new CheckColumn<ItemType>(false, false, false, true),
                            new ApertureColumn<ItemType>(true, false, false, true),
                            new ActionColumn2<ItemType>(true, true, true, false),
                            new ExifSortCriterion20<ItemType>(true, false, false, false),
                            new TagColumn<ItemType>(true, true, false, true),
                            new AccessColumn<ItemType>(false, false, true, false),
                            new CommentColumn<ItemType>(false, false, true, false),
                            new CommentColumn2<ItemType>(false, false, false, false),
                            new ChecksumColumn2<ItemType>(true, true, true, false),
                            new CardView<ItemType>(true, true, true, false),
                            new DefaultColumnSet<ItemType>(true, true, false, false),
                            new ActionColumn<ItemType>(true, true, false, false),
                            new ChecksumColumn<ItemType>(true, true, false, false),
                            new CameraOwnerSort<ItemType>(true, true, false, true)});
                }
                // This step gets the three-flag constructor, so no isRequired value is passed for
                // it.
                if((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(new AppendResult[] {
                            new ExifSortCriterion31<ItemType>(false, false, false)});
                }
                // When default sorting is allowed, every listed step has DisableDefaultSort
                // cleared. When it is disabled, the steps keep whatever value they were created
                // with and no group column is added.
                if((DisableDefaultSort == false))
                {
                    foreach(AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if((ColumnSource != null))
                    {
                        // Stops at the first GroupMarker, so at most one is appended; nothing is
                        // added when ColumnSource is null or has none. It is added after the
                        // clearing loop, so its own DisableDefaultSort is left unchanged.
                        foreach(AppendResult column in ColumnSource.Columns)
                        {
                            if((column is GroupMarker))
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                // Items gets an array copy, so changes to steps after this line are not reflected
                // in it.
                Items = steps.ToArray();
            }
        }
        
        /// <summary>
        /// Sort step with Name GPSLatitudeRef and key member __918808099; its sorting and
        /// step-building code follows BookmarkItem's, differing only in these strings and the sixth
        /// entry of its step list.
        /// </summary>
        public class ExifSortCriterion4<ItemType> : AppendResult
        {
            
            /// <summary>
            /// Used by CreateInstance; sets no flags, leaving each at whatever base() gives it.
            /// </summary>
            public ExifSortCriterion4()
            : base()
            {
            }
            
            /// <summary>
            /// The three-flag form, for callers that give no isRequired value; IsRequired is not
            /// assigned here.
            /// </summary>
            public ExifSortCriterion4(bool isFileAttribute, bool isSet, bool isNegated)
            : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Full form, used from BookmarkItem.BuildSortSteps with (true, false, false, false).
            /// </summary>
            public ExifSortCriterion4(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// The copy comes from the parameterless constructor, so flags on this instance are not
            /// copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ExifSortCriterion4<ItemType>();
            }
            
            public override string Name
            {
                get
                {
                    return "GPSLatitudeRef";
                }
            }
            
            /// <summary>
            /// Member read by the key lambdas below, which hard-code the same literal; a rename has
            /// to touch all of them.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "__918808099";
                }
            }
            
            /// <summary>
            /// Reads null and discards sets, so chaining goes through Successor only.
            /// </summary>
            public override AppendResult Next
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
            /// Sorts by this member with the default direction and then hands the ref sequence to
            /// Successor while continueChain stays true.
            /// </summary>
            public override void SortRemaining<TElement>(ref IEnumerable<TElement> Enum, out bool continueChain)
            {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out continueChain);
                if(result.Successor != null && continueChain)
                    result.Successor.SortRemaining<TElement>(ref Enum, out continueChain);
            }
            
            /// <summary>
            /// Passes null for ascending, which resolves to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool continueChain)
            {
                this.Append<TElement>(ref Enum, null, out result, out continueChain);
            }
            
            /// <summary>
            /// Same key building and operator choice as BookmarkItem's matching overload, with
            /// __918808099 as the member read.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool continueChain)
            {
                continueChain = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                ParameterExpression parameter;
                Expression<Func<TElement, string>> keySelector;
                // Shares the cached parameter when one exists, so this key and any earlier one
                // reference the same ParameterExpression; otherwise a fresh ItemType parameter d
                // is made.
                if((SortContext.CachedParameter == null))
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Func<TElement, string> compiledKeySelector;
                // A cached member source redirects the read from the element to that expression,
                // for example a nested object of the element.
                if((SortContext.CachedMemberSource == null))
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__918808099"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__918808099"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                compiledKeySelector = keySelector.Compile();
                // Only an expression typed IOrderedQueryable<TElement> counts as sorted; a plain
                // queryable that merely implements the interface starts a new OrderBy.
                if((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)))
                {
                    if(isAscending)
                        Enum = Queryable.ThenBy(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                    else
                        Enum = Queryable.ThenByDescending(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                }
                else
                {
                    if((Enum is IQueryable<TElement>))
                    {
                        if(isAscending)
                            Enum = Queryable.OrderBy(((IQueryable<TElement>)(Enum)), keySelector);
                        else
                            Enum = Queryable.OrderByDescending(((IQueryable<TElement>)(Enum)), keySelector);
                    }
                    else
                    {
                        // An IOrderedEnumerable left by an earlier step gets this member as a
                        // tie-breaker instead of being re-sorted.
                        if((Enum is IOrderedEnumerable<TElement>))
                        {
                            if(isAscending)
                                Enum = Enumerable.ThenBy(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                            else
                                Enum = Enumerable.ThenByDescending(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                        }
                        else
                        {
                            if(isAscending)
                                Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
                            else
                                Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
                        }
                    }
                }
            }
            
            /// <summary>
            /// The caller supplies the parameter and member source; this overload caches only the
            /// parameter.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool continueChain)
            {
                continueChain = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Later keys built through the other overload that read the cache reuse this
                // parameter; a second call here replaces it for them.
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "__918808099"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKeySelector = keySelector.Compile();
                // ThenBy when Enum is already ordered, OrderBy otherwise; the queryable branches
                // get keySelector and the in-memory branches get the compiled delegate.
                if((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)))
                {
                    if(isAscending)
                        Enum = Queryable.ThenBy(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                    else
                        Enum = Queryable.ThenByDescending(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                }
                else
                {
                    if((Enum is IQueryable<TElement>))
                    {
                        if(isAscending)
                            Enum = Queryable.OrderBy(((IQueryable<TElement>)(Enum)), keySelector);
                        else
                            Enum = Queryable.OrderByDescending(((IQueryable<TElement>)(Enum)), keySelector);
                    }
                    else
                    {
                        if((Enum is IOrderedEnumerable<TElement>))
                        {
                            if(isAscending)
                                Enum = Enumerable.ThenBy(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                            else
                                Enum = Enumerable.ThenByDescending(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                        }
                        else
                        {
                            if(isAscending)
                                Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
                            else
                                Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Builds the same 9, 8, 15 and 1 step groups as BookmarkItem, under the same
            /// conditions, and stores them in Items.
            /// </summary>
            protected override void BuildSortSteps()
            {
                // BookmarkItem takes the sixth slot here, so this step is not in its own list.
                List<AppendResult> steps = new List<AppendResult>(new AppendResult[] {
                        new NameColumn<ItemType>(false, false, false, false),
                        new CameraModelColumn<ItemType>(true, false, false, false),
                        new CameraManufacturerColumn<ItemType>(true, false, false, false),
                        new ApertureSort<ItemType>(true, false, false, false),
                        new GpsAltitudeRefSort<ItemType>(true, false, false, false),
                        new BookmarkItem<ItemType>(true, false, false, false),
                        new CopyrightColumn<ItemType>(true, false, false, false),
                        new ExifSortCriterion6<ItemType>(true, false, false, false),
                        new ExifSortCriterion7<ItemType>(true, false, false, false)});
                // Added only when FileSystemSyncView.IsInitialized holds; the next two groups use
                // the same flag, so either all three are added or none is.
                if((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(new AppendResult[] {
                            new SizeColumn<ItemType>(true, false, false, false),
                            new DateColumn<ItemType>(true, false, false, false),
                            new TypeColumn<ItemType>(true, false, false, false),
                            new ArchiveNode<ItemType>(true, true, false, false),
                            new OwnerColumn<ItemType>(true, false, false, false),
                            new PathColumn<ItemType>(true, false, false, false),
                            new CopyrightSort<ItemType>(true, true, false, false),
                            new ModifiedColumn<ItemType>(true, true, false, false)});
                }
                if((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(new AppendResult[] {
                            new CheckColumn2<ItemType>(false, false, false, true),
                            new CheckColumn<ItemType>(false, false, false, true),
                            new ApertureColumn<ItemType>(true, false, false, true),
                            new ActionColumn2<ItemType>(true, true, true, false),
                            new ExifSortCriterion20<ItemType>(true, false, false, false),
                            new TagColumn<ItemType>(true, true, false, true),
                            new AccessColumn<ItemType>(false, false, true, false),
                            new CommentColumn<ItemType>(false, false, true, false),
                            new CommentColumn2<ItemType>(false, false, false, false),
                            new ChecksumColumn2<ItemType>(true, true, true, false),
                            new CardView<ItemType>(true, true, true, false),
                            new DefaultColumnSet<ItemType>(true, true, false, false),
                            new ActionColumn<ItemType>(true, true, false, false),
                            new ChecksumColumn<ItemType>(true, true, false, false),
                            new CameraOwnerSort<ItemType>(true, true, false, true)});
                }
                if((FileSystemSyncView.IsInitialized))
                {
                    steps.AddRange(new AppendResult[] {
                            new ExifSortCriterion31<ItemType>(false, false, false)});
                }
                // Clears DisableDefaultSort on the listed steps and appends at most one
                // GroupMarker, only when this step's own DisableDefaultSort is false.
                if((DisableDefaultSort == false))
                {
                    foreach(AppendResult step in steps)
                    {
                        step.DisableDefaultSort = false;
                    }
                    if((ColumnSource != null))
                    {
                        foreach(AppendResult column in ColumnSource.Columns)
                        {
                            if((column is GroupMarker))
                            {
                                steps.Add(column);
                                break;
                            }
                        }
                    }
                }
                // The final order of Items is the order of the additions above.
                Items = steps.ToArray();
            }
        }
        
        public partial class CopyrightColumn<ItemType> : AppendResult
        {
            
            /// <summary>
            /// Used by CreateInstance; sets no flags of its own.
            /// </summary>
            public CopyrightColumn()
            : base()
            {
            }
            
            /// <summary>
            /// Three-flag form; IsRequired is not assigned.
            /// </summary>
            public CopyrightColumn(bool isFileAttribute, bool isSet, bool isNegated)
            : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Both step lists create this step with (true, false, false, false) as their seventh
            /// entry.
            /// </summary>
            public CopyrightColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            : base()
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }
            
            /// <summary>
            /// Returns a flagless copy of the same closed generic type.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new CopyrightColumn<ItemType>();
            }
            
            /// <summary>
            /// The display name; the sort key comes from the member literal used in Append, not
            /// from this value.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "GPSLongitude";
                }
            }
            
            /// <summary>
            /// Member name looked up by Expression.PropertyOrField; it must exist on the element or
            /// member source and be a string, or building or casting the key fails.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_1473782113";
                }
            }
            
            /// <summary>
            /// Next is fixed to null; SortRemaining uses Successor to continue.
            /// </summary>
            public override AppendResult Next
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
            /// Applies this step first, so its key becomes the primary key for an unsorted sequence
            /// or a tie-breaker for a sorted one, then continues down the Successor chain.
            /// </summary>
            public override void SortRemaining<TElement>(ref IEnumerable<TElement> Enum, out bool continueChain)
            {
                AppendResult result;
                this.Append<TElement>(ref Enum, out result, out continueChain);
                if(result.Successor != null && continueChain)
                    result.Successor.SortRemaining<TElement>(ref Enum, out continueChain);
            }
            
            /// <summary>
            /// Null ascending means DefaultAscending decides the direction.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool continueChain)
            {
                this.Append<TElement>(ref Enum, null, out result, out continueChain);
            }
            
            /// <summary>
            /// Reads _1473782113 from the element or the cached member source, then wraps Enum in
            /// OrderBy or ThenBy, ascending or descending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool continueChain)
            {
                continueChain = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                ParameterExpression parameter;
                Expression<Func<TElement, string>> keySelector;
                // Reuse of SortContext.CachedParameter keeps this key on the same parameter as
                // keys built earlier through the parameter-taking overload.
                if((SortContext.CachedParameter == null))
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;
                Func<TElement, string> compiledKeySelector;
                if((SortContext.CachedMemberSource == null))
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "_1473782113"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1473782113"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                compiledKeySelector = keySelector.Compile();
                // A sorted queryable is recognised by its expression type, so an unsorted
                // AsQueryable source still starts a fresh OrderBy.
                if((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)))
                {
                    if(isAscending)
                        Enum = Queryable.ThenBy(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                    else
                        Enum = Queryable.ThenByDescending(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                }
                else
                {
                    if((Enum is IQueryable<TElement>))
                    {
                        if(isAscending)
                            Enum = Queryable.OrderBy(((IQueryable<TElement>)(Enum)), keySelector);
                        else
                            Enum = Queryable.OrderByDescending(((IQueryable<TElement>)(Enum)), keySelector);
                    }
                    else
                    {
                        // Sequences sorted in memory by an earlier step keep their order and gain
                        // this member as a further key.
                        if((Enum is IOrderedEnumerable<TElement>))
                        {
                            if(isAscending)
                                Enum = Enumerable.ThenBy(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                            else
                                Enum = Enumerable.ThenByDescending(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                        }
                        else
                        {
                            if(isAscending)
                                Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
                            else
                                Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
                        }
                    }
                }
            }
            
            /// <summary>
            /// Keys on memberSource.member with the caller's parameter and caches that parameter
            /// for later steps that read it, e.g. parameter d with memberSource d.Info gives d
            /// =&gt; d.Info._1473782113.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool continueChain)
            {
                continueChain = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1473782113"), new ParameterExpression[] {
                                parameter}) as Expression<Func<TElement, string>>;
                Func<TElement, string> compiledKeySelector = keySelector.Compile();
                // Same dispatch as the overload above: sorted sources get ThenBy, others OrderBy,
                // with the expression for queryables and the delegate for in-memory sequences.
                if((Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>)))
                {
                    if(isAscending)
                        Enum = Queryable.ThenBy(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                    else
                        Enum = Queryable.ThenByDescending(((IOrderedQueryable<TElement>)(Enum)), keySelector);
                }
                else
                {
                    if((Enum is IQueryable<TElement>))
                    {
                        if(isAscending)
                            Enum = Queryable.OrderBy(((IQueryable<TElement>)(Enum)), keySelector);
                        else
                            Enum = Queryable.OrderByDescending(((IQueryable<TElement>)(Enum)), keySelector);
                    }
                    else
                    {
                        if((Enum is IOrderedEnumerable<TElement>))
                        {
                            if(isAscending)
                                Enum = Enumerable.ThenBy(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                            else
                                Enum = Enumerable.ThenByDescending(((IOrderedEnumerable<TElement>)(Enum)), compiledKeySelector);
                        }
                        else
                        {
                            if(isAscending)
                                Enum = Enumerable.OrderBy(Enum, compiledKeySelector);
                            else
                                Enum = Enumerable.OrderByDescending(Enum, compiledKeySelector);
                        }
                    }
                }
            }
        }
    }
}
