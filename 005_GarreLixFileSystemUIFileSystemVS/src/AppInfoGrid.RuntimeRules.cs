/*
 * Builds the sort steps for an application-info grid. Each nested rule turns one string member of
 * the item type into a LINQ key selector and applies it to a sequence passed by reference. The
 * sequence's runtime type decides between OrderBy and ThenBy, and between Queryable and
 * Enumerable. ApplyChain runs a rule with its default direction, then hands the sorted sequence to
 * the rule's NextNode while success stays true, so chained rules give primary, secondary and later
 * keys. One Append overload stores its lambda parameter in SortContext and the other reuses it,
 * and InitializeRules gives each rule an Items array of the rules offered beside it.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    public partial class AppInfoGrid : DependencyObject, IPagedDocument
    {
        public partial class DownloadsItem<ItemType> : AppendResult
        {
            /// <summary>
            /// Orders Enum by the member __1995697734 and sets success to true when it returns
            /// normally. The direction is ascending when given, otherwise DefaultAscending.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool success)
            {
                // next is always this rule, so a caller such as ApplyChain continues from this
                // rule's own NextNode rather than from a separate successor.
                next = this;
                // A null ascending means the caller asked for no direction. For example, ascending
                // null with DefaultAscending true gives the ascending variants, while ascending
                // false always picks the Descending calls below.
                bool d = ascending.HasValue ? ascending.Value : this.DefaultAscending;
                // A parameter left in SortContext by the other Append overload is reused, so key
                // lambdas built in one sort share a single ParameterExpression; without one, a
                // fresh parameter of ItemType is created.
                global::System.Linq.Expressions.ParameterExpression p = SortContext.CachedParameter != null ? SortContext.CachedParameter : global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                global::System.Linq.Expressions.MemberExpression member;
                // With no cached member source, the key is read straight off the lambda parameter.
                if (SortContext.CachedMemberSource == null)
                {
                    member = global::System.Linq.Expressions.Expression.PropertyOrField(p, "__1995697734");
                }
                else
                {
                    // A cached member source lets the key be read from another expression, such as
                    // a nested object, while the lambda still takes p; that expression must be
                    // built from p for the lambda to compile.
                    member = global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__1995697734");
                }
                // The as cast only succeeds when p's type is TSource and the member's type is
                // string; otherwise e is null and the Compile call below throws, so TSource must
                // match ItemType or the cached parameter.
                global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>> e = global::System.Linq.Expressions.Expression.Lambda(member, p) as global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>>;
                // The delegate is used by the in-memory branches, while the queryable branches
                // hand the expression tree itself to the query provider.
                global::System.Func<TSource, string> compiled = e.Compile();
                // A query object may implement IOrderedQueryable without any ordering applied, so
                // the next line also checks the expression's type. That type is IOrderedQueryable
                // only after an ordering operator, which is when ThenBy is valid.
                global::System.Linq.IOrderedQueryable<TSource> orderedQuery = Enum as global::System.Linq.IOrderedQueryable<TSource>;
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
                {
                    if (d)
                    {
                        // Adds this member as a further key, keeping the earlier ordering as the
                        // primary sort.
                        Enum = global::System.Linq.Queryable.ThenBy(orderedQuery, e);
                    }
                    else
                    {
                        // Descending secondary key; earlier keys still decide first.
                        Enum = global::System.Linq.Queryable.ThenByDescending(orderedQuery, e);
                    }
                }
                else
                {
                    // A queryable that is not yet ordered starts a new ordering, making this
                    // member the primary key.
                    global::System.Linq.IQueryable<TSource> query = Enum as global::System.Linq.IQueryable<TSource>;
                    if (query != null)
                    {
                        if (d)
                        {
                            // The expression tree, not the compiled delegate, is passed so the
                            // provider can translate the key.
                            Enum = global::System.Linq.Queryable.OrderBy(query, e);
                        }
                        else
                        {
                            Enum = global::System.Linq.Queryable.OrderByDescending(query, e);
                        }
                    }
                    else
                    {
                        // In-memory sequences use the compiled delegate. An IOrderedEnumerable
                        // already carries earlier keys, so ThenBy keeps them.
                        global::System.Linq.IOrderedEnumerable<TSource> orderedEnum = Enum as global::System.Linq.IOrderedEnumerable<TSource>;
                        if (orderedEnum != null)
                        {
                            if (d)
                            {
                                // Equal values of earlier keys are broken by this member.
                                Enum = global::System.Linq.Enumerable.ThenBy(orderedEnum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.ThenByDescending(orderedEnum, compiled);
                            }
                        }
                        else
                        {
                            // Any other sequence, such as an array or list, gets a fresh ordering
                            // with this member as its only key.
                            if (d)
                            {
                                // Enumerable.OrderBy is deferred, so the key delegate runs only
                                // when Enum is enumerated.
                                Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiled);
                            }
                        }
                    }
                }
                // Every path that returns normally reports success; problems show up as exceptions
                // rather than as false.
                success = true;
            }

            /// <summary>
            /// Builds the key from a caller-supplied parameter and the expression the member is
            /// read from, such as a nested object's expression, and otherwise dispatches exactly
            /// like the other overload.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression propertyExpr, ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool success)
            {
                // As in the other overload, the chain continues from this rule.
                next = this;
                bool d = ascending.HasValue ? ascending.Value : this.DefaultAscending;
                // Stores the caller's parameter in SortContext, so later calls to the other
                // overload build their lambdas over the same parameter. CachedMemberSource is left
                // as it was.
                SortContext.CachedParameter = ParameterExpr;
                // The lambda reads __1995697734 from propertyExpr but takes ParameterExpr as its
                // parameter, so propertyExpr must be rooted in ParameterExpr for Compile to
                // succeed. A non-string member or a mismatched TSource leaves e null.
                global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>> e = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(propertyExpr, "__1995697734"), ParameterExpr) as global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>>;
                global::System.Func<TSource, string> compiled = e.Compile();
                global::System.Linq.IOrderedQueryable<TSource> orderedQuery = Enum as global::System.Linq.IOrderedQueryable<TSource>;
                // Same dispatch as the first overload: an already ordered query gets ThenBy.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
                {
                    if (d)
                    {
                        Enum = global::System.Linq.Queryable.ThenBy(orderedQuery, e);
                    }
                    else
                    {
                        Enum = global::System.Linq.Queryable.ThenByDescending(orderedQuery, e);
                    }
                }
                else
                {
                    // An unordered queryable gets a new primary ordering.
                    global::System.Linq.IQueryable<TSource> query = Enum as global::System.Linq.IQueryable<TSource>;
                    if (query != null)
                    {
                        if (d)
                        {
                            Enum = global::System.Linq.Queryable.OrderBy(query, e);
                        }
                        else
                        {
                            Enum = global::System.Linq.Queryable.OrderByDescending(query, e);
                        }
                    }
                    else
                    {
                        // In-memory branch; an already ordered enumerable keeps its earlier keys
                        // through ThenBy.
                        global::System.Linq.IOrderedEnumerable<TSource> orderedEnum = Enum as global::System.Linq.IOrderedEnumerable<TSource>;
                        if (orderedEnum != null)
                        {
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.ThenBy(orderedEnum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.ThenByDescending(orderedEnum, compiled);
                            }
                        }
                        else
                        {
                            // A plain sequence starts a new in-memory ordering.
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiled);
                            }
                        }
                    }
                }
                // Reported as successful whenever the method returns normally.
                success = true;
            }

            /// <summary>
            /// Fills Items with eight base rules, which leave out this class itself. When
            /// FileSystemSyncView is initialized it adds sixteen more, and it may add one
            /// GroupMarker column at the end.
            /// </summary>
            protected override void InitializeRules()
            {
                // Constructor flags are, in order, isFileAttribute, isSet, isRequired and
                // isNegated. For example, AppTitleSorter(true, false, false, true) sets
                // IsFileAttribute and IsNegated and leaves IsSet and IsRequired false.
                global::System.Collections.Generic.List<AppendResult> l = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                    new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                    new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                    new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                    new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                    new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                    new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                    new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)
		});
                // When initialized, these 15 rules are added after the base eight, for 23 entries;
                // otherwise the list stays at eight.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    l.AddRange(new AppendResult[] {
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
                        new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)
		    });
                }
                // A second check of the same flag appends ExtendedSortRuleP, constructed with
                // three flags. With the flag set, the list reaches 24 entries before any
                // GroupMarker is added.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    l.AddRange(new AppendResult[] {
                        new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)
		    });
                }
                // Only when this rule allows default sorting is the flag cleared on every listed
                // rule, so they follow this rule's setting; otherwise they keep what their
                // constructors left.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult c in l)
                    {
                        c.DisableDefaultSort = false;
                    }
                    // With no ColumnSource, Items holds only the listed rules.
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult a in this.ColumnSource.Columns)
                        {
                            // Only the first GroupMarker column is taken, because of the break.
                            // For example, 24 rules plus one marker gives 25 items.
                            if (a is GroupMarker)
                            {
                                l.Add(a);
                                break;
                            }
                        }
                    }
                }
                // Items is replaced by a new array rather than added to, so a repeated call
                // rebuilds the set from scratch.
                this.Items = l.ToArray();
            }
        }

        /// <summary>
        /// Sort rule keyed on the string member _709795905. It has no Next of its own and continues
        /// through NextNode.
        /// </summary>
        [DebuggerNonUserCode()]
        public class AppRuntimeTypeRule<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves every flag at its default; CloneRule relies on this form.
            /// </summary>
            [DebuggerNonUserCode()]
            public AppRuntimeTypeRule()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired is not set here and keeps its default.
            /// </summary>
            [DebuggerNonUserCode()]
            public AppRuntimeTypeRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                // The arguments are stored as given, with no checks.
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Four-flag form used by the InitializeRules lists, in the order file attribute, set,
            /// required, negated.
            /// </summary>
            [DebuggerNonUserCode()]
            public AppRuntimeTypeRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// The copy is a new rule built with default flags, so IsFileAttribute, IsSet,
            /// IsRequired and IsNegated are not carried over and a caller must copy them itself.
            /// </summary>
            [DebuggerNonUserCode()]
            public override AppendResult CloneRule()
            {
                return new AppInfoGrid.AppRuntimeTypeRule<ItemType>();
            }

            /// <summary>
            /// Gets the display name for this AppendResult.
            /// </summary>
            [DebuggerNonUserCode()]
            public override string Name
            {
                get
                {
                    // Display text only; the sort key comes from the member name, not from this.
                    return "AppRuntimeType";
                }
            }

            /// <summary>
            /// Gets the name of the bound property.
            /// </summary>
            [DebuggerNonUserCode()]
            public override string Property
            {
                get
                {
                    // Both Append overloads use their own copy of this literal rather than reading
                    // the property, so renaming the member means changing all three places.
                    return "_709795905";
                }
            }

            /// <summary>
            /// Always null and ignores assignment, so chaining goes only through NextNode, as
            /// ApplyChain does.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                [DebuggerNonUserCode()]
                set
                {
                }
            }

            /// <summary>
            /// Sorts by this rule in its default direction, then recurses into NextNode while
            /// success is true. For example, a chain of this rule then AppRuntimeVersionRule over a
            /// plain list gives OrderBy followed by ThenBy, because the first step returns an
            /// IOrderedEnumerable.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void ApplyChain<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out bool success)
            {
                AppendResult next;
                // The overload without a direction leaves the choice to DefaultAscending.
                this.Append<TSource>(ref Enum, out next, out success);
                // next is this rule, so this reads this rule's own NextNode. A false success stops
                // the chain and is passed back to the caller unchanged.
                if (next.NextNode != null && success)
                {
                    // The sequence is passed by reference, so each later rule sees the ordering
                    // built so far and adds its key after it.
                    next.NextNode.ApplyChain<TSource>(ref Enum, out success);
                }
            }

            /// <summary>
            /// Passes a null direction, which makes the next overload fall back to
            /// DefaultAscending.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out AppendResult next, out bool success)
            {
                this.Append<TSource>(ref Enum, default(System.Nullable<bool>), out next, out success);
            }

            /// <summary>
            /// Orders Enum by _709795905 in the given direction, or DefaultAscending when ascending
            /// is null, using SortContext's cached parameter and member source when present.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool success)
            {
                next = this;
                // ascending false gives descending order even when DefaultAscending is true.
                bool d = ascending.HasValue ? ascending.Value : this.DefaultAscending;
                // The cached parameter comes from the other Append overload. Sharing it keeps the
                // lambdas in one sort over a single parameter, and a new one is made when nothing
                // is cached.
                global::System.Linq.Expressions.ParameterExpression p = SortContext.CachedParameter != null ? SortContext.CachedParameter : global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                global::System.Linq.Expressions.MemberExpression member;
                // Without a cached member source, the member is read directly from the parameter.
                if (SortContext.CachedMemberSource == null)
                {
                    member = global::System.Linq.Expressions.Expression.PropertyOrField(p, "_709795905");
                }
                else
                {
                    // Reads the member from the cached source expression, which must be built from
                    // p for the lambda to compile.
                    member = global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_709795905");
                }
                // e is non-null only when the lambda's parameter type is TSource and _709795905 is
                // a string, so a mismatch shows up as an exception at Compile.
                global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>> e = global::System.Linq.Expressions.Expression.Lambda(member, p) as global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>>;
                global::System.Func<TSource, string> compiled = e.Compile();
                global::System.Linq.IOrderedQueryable<TSource> orderedQuery = Enum as global::System.Linq.IOrderedQueryable<TSource>;
                // Checking Expression.Type tells a query that was really ordered from one that
                // only implements the interface, and only the former can take ThenBy.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
                {
                    if (d)
                    {
                        // Secondary ascending key after the existing ordering.
                        Enum = global::System.Linq.Queryable.ThenBy(orderedQuery, e);
                    }
                    else
                    {
                        Enum = global::System.Linq.Queryable.ThenByDescending(orderedQuery, e);
                    }
                }
                else
                {
                    // An unordered queryable gets this member as its first key, in expression form
                    // for the provider.
                    global::System.Linq.IQueryable<TSource> query = Enum as global::System.Linq.IQueryable<TSource>;
                    if (query != null)
                    {
                        if (d)
                        {
                            Enum = global::System.Linq.Queryable.OrderBy(query, e);
                        }
                        else
                        {
                            Enum = global::System.Linq.Queryable.OrderByDescending(query, e);
                        }
                    }
                    else
                    {
                        // Enumerables use the compiled delegate, and an already ordered one is
                        // extended rather than reordered.
                        global::System.Linq.IOrderedEnumerable<TSource> orderedEnum = Enum as global::System.Linq.IOrderedEnumerable<TSource>;
                        if (orderedEnum != null)
                        {
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.ThenBy(orderedEnum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.ThenByDescending(orderedEnum, compiled);
                            }
                        }
                        else
                        {
                            // A plain sequence is ordered from scratch with this member as the
                            // only key.
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiled);
                            }
                        }
                    }
                }
                // Success is reported on every normal return.
                success = true;
            }

            /// <summary>
            /// Sorts with a caller-supplied parameter and member source, and records the parameter
            /// for later calls to the other overload.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression propertyExpr, ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool success)
            {
                next = this;
                bool d = ascending.HasValue ? ascending.Value : this.DefaultAscending;
                // Later calls to the other overload that find this cached parameter bind their key
                // lambdas to it; the member source cache is not touched here.
                SortContext.CachedParameter = ParameterExpr;
                // propertyExpr must be rooted in ParameterExpr, because a lambda that uses a
                // parameter it does not declare cannot be compiled.
                global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>> e = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(propertyExpr, "_709795905"), ParameterExpr) as global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>>;
                global::System.Func<TSource, string> compiled = e.Compile();
                global::System.Linq.IOrderedQueryable<TSource> orderedQuery = Enum as global::System.Linq.IOrderedQueryable<TSource>;
                // Already ordered queries get a secondary key, and the other cases fall through in
                // the same order as the first overload.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
                {
                    if (d)
                    {
                        Enum = global::System.Linq.Queryable.ThenBy(orderedQuery, e);
                    }
                    else
                    {
                        Enum = global::System.Linq.Queryable.ThenByDescending(orderedQuery, e);
                    }
                }
                else
                {
                    // Unordered queryable: a new primary ordering on _709795905.
                    global::System.Linq.IQueryable<TSource> query = Enum as global::System.Linq.IQueryable<TSource>;
                    if (query != null)
                    {
                        if (d)
                        {
                            Enum = global::System.Linq.Queryable.OrderBy(query, e);
                        }
                        else
                        {
                            Enum = global::System.Linq.Queryable.OrderByDescending(query, e);
                        }
                    }
                    else
                    {
                        // In-memory path; ThenBy keeps earlier keys of an ordered enumerable.
                        global::System.Linq.IOrderedEnumerable<TSource> orderedEnum = Enum as global::System.Linq.IOrderedEnumerable<TSource>;
                        if (orderedEnum != null)
                        {
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.ThenBy(orderedEnum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.ThenByDescending(orderedEnum, compiled);
                            }
                        }
                        else
                        {
                            // A plain sequence is sorted only by this member.
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiled);
                            }
                        }
                    }
                }
                success = true;
            }

            /// <summary>
            /// Same list-building steps as DownloadsItem's InitializeRules, except that the base
            /// eight include DownloadsItem and leave out AppRuntimeTypeRule.
            /// </summary>
            [DebuggerNonUserCode()]
            protected override void InitializeRules()
            {
                // Base rules, each given the four flags in constructor order.
                global::System.Collections.Generic.List<AppendResult> l = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                    new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                    new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                    new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                    new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                    new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                    new AppInfoGrid.AppRuntimeVersionRule<ItemType>(true, false, false, true),
                    new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)
		});
                // These fifteen rules are added only when FileSystemSyncView is initialized.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    l.AddRange(new AppendResult[] {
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
                        new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)
		    });
                }
                // ExtendedSortRuleP goes last in the conditional part and takes three flags.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    l.AddRange(new AppendResult[] {
                        new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)
		    });
                }
                // Clears DisableDefaultSort on the listed rules only when this rule allows default
                // sorting.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult c in l)
                    {
                        c.DisableDefaultSort = false;
                    }
                    // At most one GroupMarker from ColumnSource is appended, the first one met.
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult a in this.ColumnSource.Columns)
                        {
                            if (a is GroupMarker)
                            {
                                l.Add(a);
                                break;
                            }
                        }
                    }
                }
                // A repeated call replaces Items instead of growing it.
                this.Items = l.ToArray();
            }
        }

        /// <summary>
        /// Sort rule keyed on the string member __28005136. It chains through NextNode, with Next
        /// fixed at null.
        /// </summary>
        [DebuggerNonUserCode()]
        public class AppRuntimeVersionRule<ItemType> : AppendResult
        {
            /// <summary>
            /// All flags keep their defaults, and CloneRule builds its copies this way.
            /// </summary>
            [DebuggerNonUserCode()]
            public AppRuntimeVersionRule()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired keeps its default.
            /// </summary>
            [DebuggerNonUserCode()]
            public AppRuntimeVersionRule(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Four-flag form matching the argument order used in the InitializeRules lists.
            /// </summary>
            [DebuggerNonUserCode()]
            public AppRuntimeVersionRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh rule with default flags; none of this instance's settings are
            /// copied.
            /// </summary>
            [DebuggerNonUserCode()]
            public override AppendResult CloneRule()
            {
                return new AppInfoGrid.AppRuntimeVersionRule<ItemType>();
            }

            /// <summary>
            /// Gets the display name for this AppendResult.
            /// </summary>
            [DebuggerNonUserCode()]
            public override string Name
            {
                get
                {
                    // Display text; it does not affect which member is sorted.
                    return "AppRuntimeVersion";
                }
            }

            /// <summary>
            /// Gets the name of the bound property.
            /// </summary>
            [DebuggerNonUserCode()]
            public override string Property
            {
                get
                {
                    // Must stay equal to the literal used in both Append overloads below.
                    return "__28005136";
                }
            }

            /// <summary>
            /// Reads as null and discards assignments, leaving NextNode as the only link.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                [DebuggerNonUserCode()]
                set
                {
                }
            }

            /// <summary>
            /// Applies this rule, then hands the result to NextNode if there is one and the step
            /// succeeded. For example, over an IQueryable the first step gives OrderBy and the next
            /// rule adds ThenBy.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void ApplyChain<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out bool success)
            {
                AppendResult next;
                this.Append<TSource>(ref Enum, out next, out success);
                // Because next is this rule, the chain follows this rule's own NextNode.
                if (next.NextNode != null && success)
                {
                    next.NextNode.ApplyChain<TSource>(ref Enum, out success);
                }
            }

            /// <summary>
            /// Delegates with a null direction, so DefaultAscending applies.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out AppendResult next, out bool success)
            {
                this.Append<TSource>(ref Enum, default(System.Nullable<bool>), out next, out success);
            }

            /// <summary>
            /// Orders by __28005136, reusing the parameter and member source cached in SortContext
            /// when present.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool success)
            {
                next = this;
                // The explicit direction wins, and DefaultAscending applies only when it is null.
                bool d = ascending.HasValue ? ascending.Value : this.DefaultAscending;
                // Shares the parameter recorded by the other overload so every key in one sort
                // uses the same one.
                global::System.Linq.Expressions.ParameterExpression p = SortContext.CachedParameter != null ? SortContext.CachedParameter : global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                global::System.Linq.Expressions.MemberExpression member;
                // No member source is cached, so the member is read from p.
                if (SortContext.CachedMemberSource == null)
                {
                    member = global::System.Linq.Expressions.Expression.PropertyOrField(p, "__28005136");
                }
                else
                {
                    // The member is read from the cached source, which must itself be built from
                    // p.
                    member = global::System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "__28005136");
                }
                // The typed cast needs TSource to match p's type and __28005136 to be a string;
                // otherwise e stays null and Compile throws.
                global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>> e = global::System.Linq.Expressions.Expression.Lambda(member, p) as global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>>;
                global::System.Func<TSource, string> compiled = e.Compile();
                global::System.Linq.IOrderedQueryable<TSource> orderedQuery = Enum as global::System.Linq.IOrderedQueryable<TSource>;
                // ThenBy is used only when the query's own expression type shows an earlier
                // ordering.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
                {
                    if (d)
                    {
                        Enum = global::System.Linq.Queryable.ThenBy(orderedQuery, e);
                    }
                    else
                    {
                        Enum = global::System.Linq.Queryable.ThenByDescending(orderedQuery, e);
                    }
                }
                else
                {
                    // A queryable without an ordering starts one on this member.
                    global::System.Linq.IQueryable<TSource> query = Enum as global::System.Linq.IQueryable<TSource>;
                    if (query != null)
                    {
                        if (d)
                        {
                            Enum = global::System.Linq.Queryable.OrderBy(query, e);
                        }
                        else
                        {
                            Enum = global::System.Linq.Queryable.OrderByDescending(query, e);
                        }
                    }
                    else
                    {
                        // In-memory sequences take the compiled key, and an ordered one keeps its
                        // earlier keys.
                        global::System.Linq.IOrderedEnumerable<TSource> orderedEnum = Enum as global::System.Linq.IOrderedEnumerable<TSource>;
                        if (orderedEnum != null)
                        {
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.ThenBy(orderedEnum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.ThenByDescending(orderedEnum, compiled);
                            }
                        }
                        else
                        {
                            // A plain sequence gets this member as its only sort key.
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiled);
                            }
                        }
                    }
                }
                // Returning normally always reports success.
                success = true;
            }

            /// <summary>
            /// Variant taking the parameter and source expression from the caller; it also records
            /// the parameter in SortContext.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void Append<TSource>(global::System.Linq.Expressions.ParameterExpression ParameterExpr, global::System.Linq.Expressions.Expression propertyExpr, ref global::System.Collections.Generic.IEnumerable<TSource> Enum, global::System.Nullable<bool> ascending, out AppendResult next, out bool success)
            {
                next = this;
                bool d = ascending.HasValue ? ascending.Value : this.DefaultAscending;
                // Makes later calls to the other overload reuse this parameter; CachedMemberSource
                // is left unchanged.
                SortContext.CachedParameter = ParameterExpr;
                // The lambda compiles only if propertyExpr uses ParameterExpr and the member
                // __28005136 is a string.
                global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>> e = global::System.Linq.Expressions.Expression.Lambda(global::System.Linq.Expressions.Expression.PropertyOrField(propertyExpr, "__28005136"), ParameterExpr) as global::System.Linq.Expressions.Expression<global::System.Func<TSource, string>>;
                global::System.Func<TSource, string> compiled = e.Compile();
                global::System.Linq.IOrderedQueryable<TSource> orderedQuery = Enum as global::System.Linq.IOrderedQueryable<TSource>;
                // An already ordered query is extended; otherwise the checks fall through to
                // unordered queries, then enumerables.
                if (orderedQuery != null && orderedQuery.Expression.Type == typeof(global::System.Linq.IOrderedQueryable<TSource>))
                {
                    if (d)
                    {
                        Enum = global::System.Linq.Queryable.ThenBy(orderedQuery, e);
                    }
                    else
                    {
                        Enum = global::System.Linq.Queryable.ThenByDescending(orderedQuery, e);
                    }
                }
                else
                {
                    // Starts a new provider-side ordering.
                    global::System.Linq.IQueryable<TSource> query = Enum as global::System.Linq.IQueryable<TSource>;
                    if (query != null)
                    {
                        if (d)
                        {
                            Enum = global::System.Linq.Queryable.OrderBy(query, e);
                        }
                        else
                        {
                            Enum = global::System.Linq.Queryable.OrderByDescending(query, e);
                        }
                    }
                    else
                    {
                        // In-memory ThenBy keeps the keys from earlier rules in the chain.
                        global::System.Linq.IOrderedEnumerable<TSource> orderedEnum = Enum as global::System.Linq.IOrderedEnumerable<TSource>;
                        if (orderedEnum != null)
                        {
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.ThenBy(orderedEnum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.ThenByDescending(orderedEnum, compiled);
                            }
                        }
                        else
                        {
                            // A sequence with no prior ordering is sorted by this key alone.
                            if (d)
                            {
                                Enum = global::System.Linq.Enumerable.OrderBy(Enum, compiled);
                            }
                            else
                            {
                                Enum = global::System.Linq.Enumerable.OrderByDescending(Enum, compiled);
                            }
                        }
                    }
                }
                // Success is true whenever the method returns.
                success = true;
            }

            /// <summary>
            /// Like the sibling InitializeRules methods, but the base eight include DownloadsItem
            /// and AppRuntimeTypeRule and leave out this class.
            /// </summary>
            [DebuggerNonUserCode()]
            protected override void InitializeRules()
            {
                // Eight base entries, with four flags each.
                global::System.Collections.Generic.List<AppendResult> l = new global::System.Collections.Generic.List<AppendResult>(new AppendResult[] {
                    new AppInfoGrid.BaseSortRuleA<ItemType>(false, false, false, false),
                    new AppInfoGrid.AppTitleSorter<ItemType>(true, false, false, true),
                    new AppInfoGrid.AppVersionSorter<ItemType>(true, false, false, true),
                    new AppInfoGrid.BaseSortRuleD<ItemType>(true, false, false, false),
                    new AppInfoGrid.BaseSortRuleE<ItemType>(true, false, false, false),
                    new AppInfoGrid.DownloadsItem<ItemType>(true, false, false, true),
                    new AppInfoGrid.AppRuntimeTypeRule<ItemType>(true, false, false, true),
                    new AppInfoGrid.SortableColumn<ItemType>(true, false, false, true)
		});
                // Fifteen more rules are added when FileSystemSyncView is initialized.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    l.AddRange(new AppendResult[] {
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
                        new AppInfoGrid.ExtendedSortRuleO<ItemType>(true, true, false, true)
		    });
                }
                // Adds ExtendedSortRuleP under the same condition, bringing the list to 24
                // entries.
                if (global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
                {
                    l.AddRange(new AppendResult[] {
                        new AppInfoGrid.ExtendedSortRuleP<ItemType>(false, false, false)
		    });
                }
                // When default sorting is allowed here, every listed rule has it re-enabled too.
                if (!this.DisableDefaultSort)
                {
                    foreach (AppendResult c in l)
                    {
                        c.DisableDefaultSort = false;
                    }
                    // Appends the first GroupMarker from ColumnSource, if any, and stops
                    // searching.
                    if (this.ColumnSource != null)
                    {
                        foreach (AppendResult a in this.ColumnSource.Columns)
                        {
                            if (a is GroupMarker)
                            {
                                l.Add(a);
                                break;
                            }
                        }
                    }
                }
                // Items is rebuilt, not appended to, on each call.
                this.Items = l.ToArray();
            }
        }

        [DebuggerNonUserCode()]
        public partial class SortableColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Every flag keeps its default value; this is the form CloneRule uses.
            /// </summary>
            [DebuggerNonUserCode()]
            public SortableColumn()
            {
            }

            /// <summary>
            /// Three-flag form; IsRequired is left at its default.
            /// </summary>
            [DebuggerNonUserCode()]
            public SortableColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// Four-flag form; the arguments follow the order of the calls in the InitializeRules
            /// lists.
            /// </summary>
            [DebuggerNonUserCode()]
            public SortableColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                this.IsFileAttribute = isFileAttribute;
                this.IsSet = isSet;
                this.IsRequired = isRequired;
                this.IsNegated = isNegated;
            }

            /// <summary>
            /// The copy starts with default flags instead of this rule's values.
            /// </summary>
            [DebuggerNonUserCode()]
            public override AppendResult CloneRule()
            {
                return new AppInfoGrid.SortableColumn<ItemType>();
            }

            /// <summary>
            /// Gets the display name for this AppendResult.
            /// </summary>
            [DebuggerNonUserCode()]
            public override string Name
            {
                get
                {
                    // Display text, which differs from the class name; sorting uses the member
                    // returned by Property.
                    return "AppTargetFramework";
                }
            }

            /// <summary>
            /// Gets the name of the bound property.
            /// </summary>
            [DebuggerNonUserCode()]
            public override string Property
            {
                get
                {
                    // The member this rule sorts on when its Append builds a key.
                    return "__577856699";
                }
            }

            /// <summary>
            /// Fixed at null, with assignments ignored, so links between rules go through NextNode.
            /// </summary>
            public override AppendResult Next
            {
                get
                {
                    return null;
                }
                [DebuggerNonUserCode()]
                set
                {
                }
            }

            /// <summary>
            /// Applies this rule in its default direction and then continues with NextNode while
            /// success is true, so later rules add secondary keys to the ordering built here.
            /// </summary>
            [DebuggerNonUserCode()]
            public override void ApplyChain<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out bool success)
            {
                AppendResult next;
                this.Append<TSource>(ref Enum, out next, out success);
                // next is this rule, so the chain continues from its own NextNode.
                if (next.NextNode != null && success)
                {
                    next.NextNode.ApplyChain<TSource>(ref Enum, out success);
                }
            }

            [DebuggerNonUserCode()]
            public override void Append<TSource>(ref global::System.Collections.Generic.IEnumerable<TSource> Enum, out AppendResult next, out bool success)
            {
                // A null direction makes the receiving overload fall back to DefaultAscending.
                this.Append<TSource>(ref Enum, default(System.Nullable<bool>), out next, out success);
            }
        }
    }
}
