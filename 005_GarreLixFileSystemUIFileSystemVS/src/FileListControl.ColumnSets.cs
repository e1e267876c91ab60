/*
 * Builds sort steps and option lists for the columns of a file list. Each sort step makes a string
 * key selector from a member name and adds it to a sequence. It uses ThenBy when the sequence
 * already carries an ordering and OrderBy when it does not, so steps run one after another give a
 * multi-key sort. The body-taking Append overloads write the lambda parameter into the shared
 * SortContext.CachedParameter, and LinkTitleColumn's plain Append reads it back, so calling order
 * decides which parameter a key uses. Each option builder gathers other column types, adding most
 * of them only when FileSystemSyncView.IsInitialized, then stores the result in Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Controls;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl : System.Windows.DependencyObject, IPagedDocument
    {
        #region IconUrlSortStep
        public partial class IconUrlSortStep<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts by a member read off a caller-supplied expression rather than off the
            /// parameter itself, so the key can follow a path such as a nested object reached from
            /// p. Legit is always set true here and Next is always this instance, so a caller
            /// chaining steps goes on from this step's own settings.
            /// </summary>
            public override void Append<T0>(ParameterExpression p, Expression body, ref IEnumerable<T0> Enum, bool? Ascending, out AppendResult Next, out bool Legit)
            {
                Legit = true;
                Next = this;
                // A null Ascending falls back to DefaultAscending. For example, Ascending = null
                // with DefaultAscending = false sorts descending, while Ascending = true sorts
                // ascending whatever the default is.
                bool Ascend = Ascending.HasValue ? Ascending.Value : this.DefaultAscending;

                // Written before the key is built so that later steps consulting
                // SortContext.CachedParameter, such as LinkTitleColumn's two-argument Append,
                // reuse this same parameter instead of creating their own.
                SortContext.CachedParameter = p;

                // The lambda reads the named member from body and is parameterised by p. The cast
                // matches only when p's type is T0 and the member is a string, so the element type
                // of Enum and the parameter type have to agree.
                Expression<Func<T0, string>> orderby
                    = Expression.Lambda(Expression.PropertyOrField(body, "__2110921807"), p) as Expression<Func<T0, string>>;

                // The compiled delegate serves in-memory sequences, while the expression tree
                // itself is kept for IQueryable sources so that their provider receives a tree it
                // can translate instead of an opaque delegate.
                Func<T0, string> ob = orderby.Compile();

                // The Expression.Type test separates a queryable whose last operator really
                // produced an ordering from one that only implements IOrderedQueryable. Only the
                // first may take ThenBy, which adds this key as a tie-breaker: after
                // OrderBy(date), rows with equal dates are then ordered by this key.
                if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>))
                {
                    if (Ascend)
                        Enum = ((IOrderedQueryable<T0>)Enum).ThenBy(orderby);
                    else
                        Enum = ((IOrderedQueryable<T0>)Enum).ThenByDescending(orderby);
                }
                else if (Enum is IQueryable<T0>)
                {
                    // No ordering yet on a queryable source, so this key becomes the primary sort
                    // and later steps in the chain will see an ordered query and add ThenBy.
                    if (Ascend)
                        Enum = ((IQueryable<T0>)Enum).OrderBy(orderby);
                    else
                        Enum = ((IQueryable<T0>)Enum).OrderByDescending(orderby);
                }
                else if (Enum is IOrderedEnumerable<T0>)
                {
                    // An in-memory sequence already ordered by an earlier step gets this key as a
                    // secondary key through the compiled delegate.
                    if (Ascend)
                        Enum = ((IOrderedEnumerable<T0>)Enum).ThenBy(ob);
                    else
                        Enum = ((IOrderedEnumerable<T0>)Enum).ThenByDescending(ob);
                }
                else
                {
                    // A plain enumerable starts a new ordering with this key as the primary sort.
                    if (Ascend)
                        Enum = Enum.OrderBy(ob);
                    else
                        Enum = Enum.OrderByDescending(ob);
                }
            }

            /// <summary>
            /// Order in Options is the order of Items. The first five entries are always present,
            /// and the groups gated on FileSystemSyncView.IsInitialized follow them. Like every
            /// builder below, this one leaves out its own type: this list holds LinkTitleColumn but
            /// no IconUrlSortStep.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                    new AddDateSort<ItemType>(true, true, false, true),
                    new BaseUrlSortStep<ItemType>(true, false, false, false),
                    new ContentUrlSortStep<ItemType>(true, false, false, true),
                    new LinkTitleColumn<ItemType>(true, false, false, true)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                        {
                        });
                }

                // When FileSystemSyncView is not initialized, none of these layout and column-set
                // options are added, and Items ends up with only the five fixed entries plus, at
                // most, one GroupMarker.
                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                // SearchBox is added after the layout group, so when initialized it sits after all
                // other options and before any GroupMarker appended below.
                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // Only when this builder's own DisableDefaultSort is false are the children reset
                // to false. When it is true, each child keeps the value its constructor gave it
                // and no GroupMarker is looked up.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the marker search entirely. Otherwise the loop
                    // adds at most one GroupMarker, the first one found in ColumnSource.Columns.
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                // The same instance held by ColumnSource is added, not a clone, so
                                // it is shared between the two lists and its DisableDefaultSort
                                // was not reset by the loop above.
                                Options.Add(L);
                                // Stops after the first match. With two GroupMarker columns in
                                // ColumnSource, only the earlier one reaches Items.
                                break;
                            }
                        }
                }

                // ToArray takes a snapshot, so Items does not change if Options is altered later.
                Items = Options.ToArray();
            }
        }
        #endregion

        #region LinkTitleColumn
        /// <summary>
        /// Sort column whose key is the string member named by Property. It offers three Append
        /// overloads: one with the default direction, one with an explicit direction that builds
        /// its own parameter or reuses the cached one, and one that reads the member off a supplied
        /// expression.
        /// </summary>
        public class LinkTitleColumn<ItemType> : AppendResult
        {
            public LinkTitleColumn()
            {
            }

            /// <summary>
            /// Leaves IsRequired at its default. Use the four-argument form when the required flag
            /// must be set.
            /// </summary>
            public LinkTitleColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }

            public LinkTitleColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// The copy comes from the parameterless constructor, so IsFileAttribute, IsSet,
            /// IsRequired and IsNegated take their defaults rather than this instance's values.
            /// </summary>
            public override AppendResult Clone()
            {
                return new LinkTitleColumn<ItemType>();
            }

            #region PROPs
            /// <summary>
            /// Same constant for every instance, whatever flags the constructors set.
            /// </summary>
            public override string Name
            {
                get
                {
                    return "LinkTitle";
                }
            }

            /// <summary>
            /// Must match the member name used in the Append overloads below. Those overloads
            /// repeat the string rather than reading this property, so a rename has to change all
            /// of them together.
            /// </summary>
            public override string Property
            {
                get
                {
                    return "_739430690";
                }
            }

            /// <summary>
            /// Always null, and assignments are discarded, so nothing can be chained through Next
            /// on this column. ApplyOrdering follows NextStep instead.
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
            #endregion

            #region Sort...
            /// <summary>
            /// Applies this column's key with the default direction, then hands the now ordered
            /// sequence to NextStep, if any. That step sees an ordered source and adds ThenBy. For
            /// example, LinkTitle followed by a date step gives OrderBy(title).ThenBy(date).
            /// </summary>
            public override void ApplyOrdering<T0>(ref IEnumerable<T0> Enum, out bool Legit)
            {
                AppendResult Immediate;

                // Append always returns this instance as Immediate, so the check below is
                // effectively on this.NextStep.
                Append(ref Enum, out Immediate, out Legit);
                // Legit is always set true by Append here, so in practice whether the recursion
                // runs depends only on NextStep being non-null.
                if (Immediate.NextStep != null)
                    if (Legit)
                        Immediate.NextStep.ApplyOrdering(ref Enum, out Legit);
            }

            /// <summary>
            /// Passes a null direction, so the three-argument overload falls back to
            /// DefaultAscending.
            /// </summary>
            public override void Append<T0>(ref IEnumerable<T0> Enum, out AppendResult Next, out bool Legit)
            {
                Append(ref Enum, default(bool?), out Next, out Legit);
            }

            /// <summary>
            /// Builds the key lambda from shared SortContext state when present, so it can follow a
            /// parameter or member path that an earlier step left behind. Legit is always true and
            /// Next is always this instance.
            /// </summary>
            public override void Append<T0>(ref IEnumerable<T0> Enum, bool? Ascending, out AppendResult Next, out bool Legit)
            {
                Legit = true;
                Next = this;
                bool Ascend = Ascending.HasValue ? Ascending.Value : this.DefaultAscending;

                // Reusing a cached parameter keeps this key on the same ParameterExpression an
                // earlier body-taking Append stored. With nothing cached, a fresh parameter of
                // ItemType named "d" is created.
                ParameterExpression p;
                if (SortContext.CachedParameter == null)
                    p = Expression.Parameter(typeof(ItemType), "d");
                else
                    p = SortContext.CachedParameter;

                Expression<Func<T0, string>> orderby;
                // With no cached member source the member is read directly off p. With one, the
                // member is read off that expression instead, which still has to be built on p for
                // the lambda to be valid.
                if (SortContext.CachedMemberSource == null)
                    orderby = Expression.Lambda(Expression.PropertyOrField(p, "_739430690"), p) as Expression<Func<T0, string>>;
                else
                    orderby = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_739430690"), p) as Expression<Func<T0, string>>;

                // Compiled once per call. The delegate is only used on the in-memory branches
                // below.
                Func<T0, string> ob = orderby.Compile();

                // Same four-way choice as in the other Append overloads: ThenBy on an ordering
                // that really exists, OrderBy otherwise, and a queryable source keeps the
                // expression tree while an enumerable uses the compiled delegate.
                if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>))
                {
                    if (Ascend)
                        Enum = ((IOrderedQueryable<T0>)Enum).ThenBy(orderby);
                    else
                        Enum = ((IOrderedQueryable<T0>)Enum).ThenByDescending(orderby);
                }
                else if (Enum is IQueryable<T0>)
                {
                    if (Ascend)
                        Enum = ((IQueryable<T0>)Enum).OrderBy(orderby);
                    else
                        Enum = ((IQueryable<T0>)Enum).OrderByDescending(orderby);
                }
                else if (Enum is IOrderedEnumerable<T0>)
                {
                    if (Ascend)
                        Enum = ((IOrderedEnumerable<T0>)Enum).ThenBy(ob);
                    else
                        Enum = ((IOrderedEnumerable<T0>)Enum).ThenByDescending(ob);
                }
                else
                {
                    if (Ascend)
                        Enum = Enum.OrderBy(ob);
                    else
                        Enum = Enum.OrderByDescending(ob);
                }
            }

            /// <summary>
            /// Mirrors IconUrlSortStep's body-taking overload with this column's member. It also
            /// overwrites SortContext.CachedParameter with p, which changes what any later
            /// two-argument Append call in the same context will use.
            /// </summary>
            public override void Append<T0>(ParameterExpression p, Expression body, ref IEnumerable<T0> Enum, bool? Ascending, out AppendResult Next, out bool Legit)
            {
                Legit = true;
                Next = this;
                bool Ascend = Ascending.HasValue ? Ascending.Value : this.DefaultAscending;

                SortContext.CachedParameter = p;

                Expression<Func<T0, string>> orderby
                    = Expression.Lambda(Expression.PropertyOrField(body, "_739430690"), p) as Expression<Func<T0, string>>;

                Func<T0, string> ob = orderby.Compile();

                if (Enum is IOrderedQueryable<T0> && (Enum as IQueryable<T0>).Expression.Type == typeof(IOrderedQueryable<T0>))
                {
                    if (Ascend)
                        Enum = ((IOrderedQueryable<T0>)Enum).ThenBy(orderby);
                    else
                        Enum = ((IOrderedQueryable<T0>)Enum).ThenByDescending(orderby);
                }
                else if (Enum is IQueryable<T0>)
                {
                    if (Ascend)
                        Enum = ((IQueryable<T0>)Enum).OrderBy(orderby);
                    else
                        Enum = ((IQueryable<T0>)Enum).OrderByDescending(orderby);
                }
                else if (Enum is IOrderedEnumerable<T0>)
                {
                    if (Ascend)
                        Enum = ((IOrderedEnumerable<T0>)Enum).ThenBy(ob);
                    else
                        Enum = ((IOrderedEnumerable<T0>)Enum).ThenByDescending(ob);
                }
                else
                {
                    if (Ascend)
                        Enum = Enum.OrderBy(ob);
                    else
                        Enum = Enum.OrderByDescending(ob);
                }
            }
            #endregion

            #region Initialize
            /// <summary>
            /// Same construction as IconUrlSortStep.BuildColumns, except that the fixed part lists
            /// IconUrlSortStep in place of LinkTitleColumn, keeping this column's own type out of
            /// its options.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                    new AddDateSort<ItemType>(true, true, false, true),
                    new BaseUrlSortStep<ItemType>(true, false, false, false),
                    new ContentUrlSortStep<ItemType>(true, false, false, true),
                    new IconUrlSortStep<ItemType>(true, false, false, false)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                        {
                        });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // The reset and the GroupMarker lookup run only when this builder's
                // DisableDefaultSort is false. The GroupMarker is added as the shared instance and
                // is not reset.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                Options.Add(L);
                                break;
                            }
                        }
                }

                // Items gets a snapshot. With IsInitialized false it holds five fixed entries plus
                // at most one GroupMarker.
                Items = Options.ToArray();
            }
            #endregion
        }
        #endregion

        #region ExtendedColumnSet2
        /// <summary>
        /// Column built on ContentUriColumn, with its flag constructors passed straight to the
        /// base. Its option builder is the only one here that holds both IconUrlSortStep and
        /// LinkTitleColumn among its fixed entries.
        /// </summary>
        public class ExtendedColumnSet2<ItemType> : FileColumns.ContentUriColumn<ItemType>
        {
            public ExtendedColumnSet2()
            {
            }

            /// <summary>
            /// The three-flag form leaves IsRequired to whatever the base sets by default.
            /// </summary>
            public ExtendedColumnSet2(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }

            public ExtendedColumnSet2(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Returns a default-constructed instance, so flags set by the other constructors are
            /// not carried over.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ExtendedColumnSet2<ItemType>();
            }

            /// <summary>
            /// Six fixed entries come first, then the initialized-only groups. The list holds
            /// ExtendedColumnSet but not ExtendedColumnSet2 itself.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false),
                    new AddDateSort<ItemType>(true, true, false, true),
                    new BaseUrlSortStep<ItemType>(true, false, false, false),
                    new ContentUrlSortStep<ItemType>(true, false, false, true),
                    new IconUrlSortStep<ItemType>(true, false, false, false),
                    new LinkTitleColumn<ItemType>(true, false, false, true)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                        {
                        });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // The shared tail of every builder: reset each child's DisableDefaultSort to
                // false, then add the first GroupMarker from ColumnSource, unless this instance
                // disables default sort.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                Options.Add(L);
                                break;
                            }
                        }
                }

                Items = Options.ToArray();
            }
        }
        #endregion

        #region CompactColumnSet2
        /// <summary>
        /// Column built on FileListView10.DateSort. Its option list starts from FileIdSort alone,
        /// so without FileSystemSyncView initialized its Items holds only FileIdSort and possibly
        /// one GroupMarker.
        /// </summary>
        public class CompactColumnSet2<ItemType> : FileListView10.DateSort<ItemType>
        {
            public CompactColumnSet2()
            {
            }

            public CompactColumnSet2(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }

            public CompactColumnSet2(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Fresh default instance, so constructor flags are not copied.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new CompactColumnSet2<ItemType>();
            }

            /// <summary>
            /// Leaves CompactColumnSet2 out of its own options while listing every other layout and
            /// column set of the initialized group.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // As in the other builders, the children are reset and the first GroupMarker is
                // added only when this instance's DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                Options.Add(L);
                                break;
                            }
                        }
                }

                Items = Options.ToArray();
            }
        }
        #endregion

        #region SummaryColumnSet
        /// <summary>
        /// Column built on FileListView10.HiddenFilter. Its options are FileIdSort plus, when
        /// initialized, the layout group without SummaryColumnSet and then SearchBox.
        /// </summary>
        public class SummaryColumnSet<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            public SummaryColumnSet()
            {
            }

            public SummaryColumnSet(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }

            public SummaryColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Parameterless copy, so flags passed to the other constructors fall back to defaults.
            /// </summary>
            public override AppendResult Clone()
            {
                return new SummaryColumnSet<ItemType>();
            }

            /// <summary>
            /// Same pattern as CompactColumnSet2.BuildColumns, with SummaryColumnSet left out and
            /// CompactColumnSet2 listed first in the gated group.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // The GroupMarker found here is the shared ColumnSource instance and sits last in
                // Items when present.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                Options.Add(L);
                                break;
                            }
                        }
                }

                Items = Options.ToArray();
            }
        }
        #endregion

        #region ContextMenuItem
        /// <summary>
        /// Column built on FileListView10.FolderFilter, with the same option-list scheme. Its own
        /// type is left out of the gated group.
        /// </summary>
        public class ContextMenuItem<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            public ContextMenuItem()
            {
            }

            public ContextMenuItem(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }

            public ContextMenuItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Returns a default instance, not a copy of this one's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ContextMenuItem<ItemType>();
            }

            /// <summary>
            /// FileIdSort is the only option present whatever the initialization state is.
            /// Everything else depends on FileSystemSyncView.IsInitialized.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new AuditColumnSet<ItemType>(true, true, true, false),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // When DisableDefaultSort is true here, the children keep the flags passed to
                // their constructors and no GroupMarker is appended.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                Options.Add(L);
                                break;
                            }
                        }
                }

                Items = Options.ToArray();
            }
        }
        #endregion

        #region AuditColumnSet
        /// <summary>
        /// Column built on FileListView10.ExtensionSort. Its option list follows the same scheme
        /// with AuditColumnSet itself left out.
        /// </summary>
        public class AuditColumnSet<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            public AuditColumnSet()
            {
            }

            public AuditColumnSet(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }

            public AuditColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Parameterless copy, so the flags revert to their defaults.
            /// </summary>
            public override AppendResult Clone()
            {
                return new AuditColumnSet<ItemType>();
            }

            /// <summary>
            /// The gated group here runs from CompactColumnSet2 through ExtendedColumnSet in the
            /// same order as the other builders, minus this type.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> Options = new List<AppendResult>
                {
                    new FileIdSort<ItemType>(false, false, false, false)
                };

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new CompactColumnSet2<ItemType>(false, false, false, true),
                        new SummaryColumnSet<ItemType>(false, false, false, true),
                        new ContextMenuItem<ItemType>(true, false, false, true),
                        new ShellLayoutA<ItemType>(true, false, false, false),
                        new ShellLayoutB<ItemType>(true, true, false, true),
                        new ShellLayoutD<ItemType>(false, false, true, false),
                        new ShellLayoutE<ItemType>(false, false, true, false),
                        new ShellLayoutF<ItemType>(false, false, false, false),
                        new ShellLayoutH<ItemType>(true, true, true, false),
                        new ExtendedLayoutSet<ItemType>(true, true, true, false),
                        new ModernLayoutSet<ItemType>(true, true, false, false),
                        new FavoritesList<ItemType>(true, true, false, false),
                        new CompactColumnSet<ItemType>(true, true, false, false),
                        new ExtendedColumnSet<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    Options.AddRange(new AppendResult[]
                    {
                        new SearchBox<ItemType>(false, false, false)
                    });
                }

                // The first GroupMarker from ColumnSource, if any, is appended last, after
                // SearchBox.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult L in Options)
                    {
                        L.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult L in ColumnSource.Columns)
                        {
                            if (L is GroupMarker)
                            {
                                Options.Add(L);
                                break;
                            }
                        }
                }

                Items = Options.ToArray();
            }
        }
        #endregion

        #region ArchiveColumnSet
        public partial class ArchiveColumnSet<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Column built on FileListView10.SortChain. The flag constructors pass their values to
            /// the base without change.
            /// </summary>
            public ArchiveColumnSet()
            {
            }

            public ArchiveColumnSet(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }

            public ArchiveColumnSet(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Returns a default-constructed instance, so the flags given to the constructors above
            /// are not carried into the copy.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ArchiveColumnSet<ItemType>();
            }
        }
        #endregion
    }
}
