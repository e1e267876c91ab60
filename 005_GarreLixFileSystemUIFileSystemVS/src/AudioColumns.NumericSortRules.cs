/*
 * Defines sort rules that each add one ordering step to a sequence, keyed on a single member of
 * the item that is read through a LINQ expression tree. Each Append overload builds a lambda over
 * a parameter, compiles it, and then picks ThenBy for an input that is already ordered or OrderBy
 * otherwise. It uses the Queryable operators with the expression for IQueryable inputs and the
 * compiled delegate for in-memory ones. SortContext is shared state: the overload that takes an
 * explicit ParameterExpression stores it in SortContext.CachedParameter, and later calls to the
 * simpler overload reuse it. ApplySortChain runs Append and then follows NextInChain while each
 * step succeeds. BuildRules assembles the sibling rules into Items.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class AudioColumns: System.Windows.DependencyObject, IPagedDocument
	{
public partial class NumericSortRule<ItemType> : AppendResult
{
    /// <summary>
    /// Appends this rule's int? key to Enum without an explicit parameter, rebuilding the key
    /// lambda on each call from whatever SortContext currently caches. succeeded is always set to
    /// true and last is always this rule, so a chain driven by these results only stops when
    /// NextInChain is null.
    /// </summary>
    public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult last, out bool succeeded)
    {
        succeeded = true;
        last = this;
        // A null sortAscending falls back to DefaultAscending, so the rule's own default direction
        // applies whenever the caller passes no direction.
        bool ascending = sortAscending ?? DefaultAscending;
        // Reusing the cached parameter matters because an expression lambda compiles only if every
        // parameter referenced in its body is the same ParameterExpression instance listed in its
        // parameters. A fresh parameter would not bind to a member source built against the cached
        // one.
        ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
        Expression<Func<TElement, int?>> keyExpression;
        // With no cached member source, the member is read straight off the parameter, as in d =>
        // d.member. Otherwise it is read off the cached expression, while the lambda still takes
        // the same parameter.
        if (SortContext.CachedMemberSource == null)
            keyExpression = Expression.Lambda(Expression.PropertyOrField(parameter, "_1405470689"), parameter) as Expression<Func<TElement, int?>>;
        else
            keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "_1405470689"), parameter) as Expression<Func<TElement, int?>>;
        // The compiled delegate is used only by the two in-memory branches below. The queryable
        // branches pass the expression tree itself so a query provider can translate it.
        Func<TElement, int?> keySelector = keyExpression.Compile();
        // Testing the runtime type alone is not enough, because a queryable object can implement
        // IOrderedQueryable without any ordering having been applied. Queryable.OrderBy produces a
        // call expression whose Type is IOrderedQueryable<T>, so ThenBy is used only after a real
        // ordering call.
        if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
        {
            var ordered = (IOrderedQueryable<TElement>)Enum;
            // ThenBy keeps the earlier keys as primary and uses this key only to break ties
            // between items that compare equal on them.
            Enum = ascending ? ordered.ThenBy(keyExpression) : ordered.ThenByDescending(keyExpression);
        }
        else if (Enum is IQueryable<TElement>)
        {
            var query = (IQueryable<TElement>)Enum;
            // A queryable with no ordering yet gets this key as its primary ordering.
            Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
        }
        else if (Enum is IOrderedEnumerable<TElement>)
        {
            var ordered = (IOrderedEnumerable<TElement>)Enum;
            // An in-memory sequence already produced by OrderBy or ThenBy keeps its earlier keys,
            // and this delegate breaks ties.
            Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
        }
        else
        {
            // Any other sequence starts a new ordering. Evaluation is deferred until Enum is
            // enumerated. With int? keys the default comparer puts null before any value, so the
            // keys 3, null and 1 sorted ascending come out as null, 1, 3.
            Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
        }
    }

    /// <summary>
    /// Builds the key from a caller-supplied member source instead of the bare parameter.
    /// memberSource must be an expression over ParameterExpr, or compiling the lambda fails.
    /// </summary>
    public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult last, out bool succeeded)
    {
        succeeded = true;
        last = this;
        bool ascending = sortAscending ?? DefaultAscending;
        // Recording ParameterExpr here lets later calls to the parameterless-context overload
        // build lambdas over the same parameter instance. Only the parameter is cached in this
        // method; SortContext.CachedMemberSource is left as it was.
        SortContext.CachedParameter = ParameterExpr;
        // The lambda is typed as returning int?. A member of another type makes the as-cast yield
        // null rather than throw here.
        var keyExpression = Expression.Lambda(Expression.PropertyOrField(memberSource, "_1405470689"), ParameterExpr) as Expression<Func<TElement, int?>>;
        Func<TElement, int?> keySelector = keyExpression.Compile();
        if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
        {
            var ordered = (IOrderedQueryable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keyExpression) : ordered.ThenByDescending(keyExpression);
        }
        else if (Enum is IQueryable<TElement>)
        {
            var query = (IQueryable<TElement>)Enum;
            Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
        }
        else if (Enum is IOrderedEnumerable<TElement>)
        {
            var ordered = (IOrderedEnumerable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
        }
        else
        {
            Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
        }
    }

    /// <summary>
    /// Fills Items with the sibling rules, in order. The list leaves out the rule type that builds
    /// it. For the rule types whose constructors appear here, the four flags set IsFileAttribute,
    /// IsSet, IsRequired and IsNegated in that order.
    /// </summary>
    protected override void BuildRules()
    {
        var rules = new List<AppendResult>
        {
            new ColumnKindA<ItemType>(false, false, false, false),
            new AlbumSortColumn<ItemType>(true, false, false, true),
            new AudioAlbumColumn<ItemType>(true, false, false, true),
            new AudioGenreColumn<ItemType>(true, false, false, true),
            new AuthorSortColumn<ItemType>(true, false, false, true),
            new LengthSortColumn<ItemType>(true, true, false, true),
            new AlbumAuthorSortRule<ItemType>(true, false, false, false),
            new BitRateSortRule<ItemType>(true, true, false, false),
            new FileSizeSortColumn<ItemType>(true, false, false, true)
        };
        // All three extension blocks test the same flag. When FileSystemSyncView.IsInitialized is
        // true the list grows from 9 to 28 entries (9 + 3 + 15 + 1); when it is false it stays at
        // 9.
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new ColumnKindB<ItemType>(true, false, false, false),
                new ColumnKindC<ItemType>(true, false, false, false),
                new ColumnKindD<ItemType>(true, true, false, false)
            });
        }
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new ColumnKindE<ItemType>(false, false, false, true),
                new ColumnKindF<ItemType>(false, false, false, true),
                new ArchiveRuleSet<ItemType>(true, false, false, true),
                new ColumnKindH<ItemType>(true, true, true, false),
                new ColumnKindI<ItemType>(true, false, false, false),
                new CacheRuleSet<ItemType>(true, true, false, true),
                new ColumnKindK<ItemType>(false, false, true, false),
                new ColumnKindL<ItemType>(false, false, true, false),
                new ColumnKindM<ItemType>(false, false, false, false),
                new ColumnKindN<ItemType>(true, true, true, false),
                new CodecSortColumn<ItemType>(true, true, true, false),
                new ColumnSetVariantC<ItemType>(true, true, false, false),
                new ColumnSetVariantD<ItemType>(true, true, false, false),
                new ColumnSetVariantE<ItemType>(true, true, false, false),
                new ColumnSetVariantF<ItemType>(true, true, false, true)
            });
        }
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new CloneableColumnSet<ItemType>(false, false, false)
            });
        }
        // When this rule's DisableDefaultSort is false, the flag is cleared on every collected
        // rule. When it is true, the list is left exactly as built and no group marker is added.
        if (!DisableDefaultSort)
        {
            foreach (AppendResult rule in rules)
                rule.DisableDefaultSort = false;
            if (ColumnSource != null)
            {
                // Only the first GroupMarker in ColumnSource.Columns is appended, because of the
                // break. A source with no GroupMarker adds nothing.
                foreach (AppendResult column in ColumnSource.Columns)
                {
                    if (column is GroupMarker)
                    {
                        rules.Add(column);
                        break;
                    }
                }
            }
        }
        // Items receives an array copy, so later changes to the local list would not reach it.
        Items = rules.ToArray();
    }
}

/// <summary>
/// A sort rule whose key is a string member, reported as "AudioAlbumAuthor". Its Append logic
/// mirrors NumericSortRule, but it orders on string keys.
/// </summary>
public class AlbumAuthorSortRule<ItemType> : AppendResult
{
    /// <summary>
    /// Parameterless constructor that leaves every flag at its default. CreateBlank relies on it.
    /// </summary>
    public AlbumAuthorSortRule()
    {
    }

    /// <summary>
    /// The three-flag form leaves IsRequired at its default value.
    /// </summary>
    public AlbumAuthorSortRule(bool isFileAttribute, bool isSet, bool isNegated)
    {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
    }

    public AlbumAuthorSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
    {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
    }

    /// <summary>
    /// Returns a new rule of the same type with default flags. None of this instance's flags or
    /// chain links are copied.
    /// </summary>
    public override AppendResult CreateBlank()
    {
        return new AlbumAuthorSortRule<ItemType>();
    }

    public override string Name
    {
        get { return "AudioAlbumAuthor"; }
    }

    /// <summary>
    /// Must name the same member that the Append overloads read, or the reported property and the
    /// actual sort key would differ.
    /// </summary>
    public override string Property
    {
        get { return "__1968144817"; }
    }

    /// <summary>
    /// Next always reads as null and ignores assignments. Chaining goes through NextInChain
    /// instead.
    /// </summary>
    public override AppendResult Next
    {
        get { return null; }
        set { }
    }

    /// <summary>
    /// Applies this rule and then recurses along NextInChain. Recursion stops at the first link
    /// whose succeeded is false or whose NextInChain is null, and succeeded reports the last rule
    /// that ran.
    /// </summary>
    public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
    {
        AppendResult last;
        Append(ref Enum, out last, out succeeded);
        if (last.NextInChain != null && succeeded)
            last.NextInChain.ApplySortChain(ref Enum, out succeeded);
    }

    /// <summary>
    /// Passing null as the direction makes DefaultAscending decide.
    /// </summary>
    public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
    {
        Append(ref Enum, null, out last, out succeeded);
    }

    /// <summary>
    /// Same steps as the int? version, but with string keys. In memory the default string comparer
    /// is culture-sensitive and puts null strings first when ascending. Queryable inputs are
    /// ordered by whatever the provider translates.
    /// </summary>
    public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult last, out bool succeeded)
    {
        succeeded = true;
        last = this;
        bool ascending = sortAscending ?? DefaultAscending;
        ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
        Expression<Func<TElement, string>> keyExpression;
        if (SortContext.CachedMemberSource == null)
            keyExpression = Expression.Lambda(Expression.PropertyOrField(parameter, "__1968144817"), parameter) as Expression<Func<TElement, string>>;
        else
            keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1968144817"), parameter) as Expression<Func<TElement, string>>;
        Func<TElement, string> keySelector = keyExpression.Compile();
        // The expression-type check keeps ThenBy for queryables that are really ordered, as
        // described for NumericSortRule.
        if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
        {
            var ordered = (IOrderedQueryable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keyExpression) : ordered.ThenByDescending(keyExpression);
        }
        else if (Enum is IQueryable<TElement>)
        {
            var query = (IQueryable<TElement>)Enum;
            Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
        }
        else if (Enum is IOrderedEnumerable<TElement>)
        {
            var ordered = (IOrderedEnumerable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
        }
        else
        {
            Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
        }
    }

    /// <summary>
    /// Explicit-parameter overload. It caches ParameterExpr in SortContext and keys on
    /// memberSource, exactly as the int? version does.
    /// </summary>
    public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult last, out bool succeeded)
    {
        succeeded = true;
        last = this;
        bool ascending = sortAscending ?? DefaultAscending;
        SortContext.CachedParameter = ParameterExpr;
        var keyExpression = Expression.Lambda(Expression.PropertyOrField(memberSource, "__1968144817"), ParameterExpr) as Expression<Func<TElement, string>>;
        Func<TElement, string> keySelector = keyExpression.Compile();
        if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
        {
            var ordered = (IOrderedQueryable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keyExpression) : ordered.ThenByDescending(keyExpression);
        }
        else if (Enum is IQueryable<TElement>)
        {
            var query = (IQueryable<TElement>)Enum;
            Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
        }
        else if (Enum is IOrderedEnumerable<TElement>)
        {
            var ordered = (IOrderedEnumerable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
        }
        else
        {
            // A plain sequence gets a fresh primary ordering by this string key.
            Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
        }
    }

    /// <summary>
    /// Same list shape as NumericSortRule.BuildRules, except that slot seven holds NumericSortRule
    /// in place of this type.
    /// </summary>
    protected override void BuildRules()
    {
        var rules = new List<AppendResult>
        {
            new ColumnKindA<ItemType>(false, false, false, false),
            new AlbumSortColumn<ItemType>(true, false, false, true),
            new AudioAlbumColumn<ItemType>(true, false, false, true),
            new AudioGenreColumn<ItemType>(true, false, false, true),
            new AuthorSortColumn<ItemType>(true, false, false, true),
            new LengthSortColumn<ItemType>(true, true, false, true),
            new NumericSortRule<ItemType>(true, true, false, false),
            new BitRateSortRule<ItemType>(true, true, false, false),
            new FileSizeSortColumn<ItemType>(true, false, false, true)
        };
        // Grows the 9 base entries to 28 when FileSystemSyncView.IsInitialized is true.
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new ColumnKindB<ItemType>(true, false, false, false),
                new ColumnKindC<ItemType>(true, false, false, false),
                new ColumnKindD<ItemType>(true, true, false, false)
            });
        }
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new ColumnKindE<ItemType>(false, false, false, true),
                new ColumnKindF<ItemType>(false, false, false, true),
                new ArchiveRuleSet<ItemType>(true, false, false, true),
                new ColumnKindH<ItemType>(true, true, true, false),
                new ColumnKindI<ItemType>(true, false, false, false),
                new CacheRuleSet<ItemType>(true, true, false, true),
                new ColumnKindK<ItemType>(false, false, true, false),
                new ColumnKindL<ItemType>(false, false, true, false),
                new ColumnKindM<ItemType>(false, false, false, false),
                new ColumnKindN<ItemType>(true, true, true, false),
                new CodecSortColumn<ItemType>(true, true, true, false),
                new ColumnSetVariantC<ItemType>(true, true, false, false),
                new ColumnSetVariantD<ItemType>(true, true, false, false),
                new ColumnSetVariantE<ItemType>(true, true, false, false),
                new ColumnSetVariantF<ItemType>(true, true, false, true)
            });
        }
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new CloneableColumnSet<ItemType>(false, false, false)
            });
        }
        // Clears DisableDefaultSort on the collected rules and appends at most one GroupMarker,
        // only when this rule's own flag is false.
        if (!DisableDefaultSort)
        {
            foreach (AppendResult rule in rules)
                rule.DisableDefaultSort = false;
            if (ColumnSource != null)
            {
                foreach (AppendResult column in ColumnSource.Columns)
                {
                    if (column is GroupMarker)
                    {
                        rules.Add(column);
                        break;
                    }
                }
            }
        }
        // Publishes the collected rules as an array.
        Items = rules.ToArray();
    }
}

/// <summary>
/// A sort rule with an int? key, reported as "AudioBitRate". Nulls sort before values when
/// ascending in memory.
/// </summary>
public class BitRateSortRule<ItemType> : AppendResult
{
    /// <summary>
    /// Parameterless constructor used by CreateBlank. All flags stay at their defaults.
    /// </summary>
    public BitRateSortRule()
    {
    }

    public BitRateSortRule(bool isFileAttribute, bool isSet, bool isNegated)
    {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
    }

    /// <summary>
    /// The four flags map in order to IsFileAttribute, IsSet, IsRequired and IsNegated.
    /// </summary>
    public BitRateSortRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
    {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
    }

    public override AppendResult CreateBlank()
    {
        return new BitRateSortRule<ItemType>();
    }

    public override string Name
    {
        get { return "AudioBitRate"; }
    }

    public override string Property
    {
        // The member name returned here is the same one read by both Append overloads below.
        get { return "__2001715417"; }
    }

    /// <summary>
    /// Next is fixed at null and ignores writes. The chain is followed through NextInChain.
    /// </summary>
    public override AppendResult Next
    {
        get { return null; }
        set { }
    }

    /// <summary>
    /// Runs Append, then continues along NextInChain while the previous step succeeded.
    /// </summary>
    public override void ApplySortChain<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
    {
        AppendResult last;
        Append(ref Enum, out last, out succeeded);
        if (last.NextInChain != null && succeeded)
            last.NextInChain.ApplySortChain(ref Enum, out succeeded);
    }

    public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult last, out bool succeeded)
    {
        Append(ref Enum, null, out last, out succeeded);
    }

    /// <summary>
    /// Builds a key over the cached or fresh parameter, and over the cached member source when one
    /// exists, then orders or sub-orders Enum.
    /// </summary>
    public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult last, out bool succeeded)
    {
        succeeded = true;
        last = this;
        bool ascending = sortAscending ?? DefaultAscending;
        ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
        Expression<Func<TElement, int?>> keyExpression;
        if (SortContext.CachedMemberSource == null)
            keyExpression = Expression.Lambda(Expression.PropertyOrField(parameter, "__2001715417"), parameter) as Expression<Func<TElement, int?>>;
        else
            keyExpression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__2001715417"), parameter) as Expression<Func<TElement, int?>>;
        Func<TElement, int?> keySelector = keyExpression.Compile();
        // Ordered queryables, identified by their expression type, receive ThenBy. Other
        // queryables start a new OrderBy.
        if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
        {
            var ordered = (IOrderedQueryable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keyExpression) : ordered.ThenByDescending(keyExpression);
        }
        else if (Enum is IQueryable<TElement>)
        {
            var query = (IQueryable<TElement>)Enum;
            Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
        }
        else if (Enum is IOrderedEnumerable<TElement>)
        {
            var ordered = (IOrderedEnumerable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
        }
        else
        {
            Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
        }
    }

    /// <summary>
    /// Records ParameterExpr for later calls and keys on memberSource, which must be built over
    /// that parameter.
    /// </summary>
    public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult last, out bool succeeded)
    {
        succeeded = true;
        last = this;
        bool ascending = sortAscending ?? DefaultAscending;
        SortContext.CachedParameter = ParameterExpr;
        var keyExpression = Expression.Lambda(Expression.PropertyOrField(memberSource, "__2001715417"), ParameterExpr) as Expression<Func<TElement, int?>>;
        Func<TElement, int?> keySelector = keyExpression.Compile();
        if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
        {
            var ordered = (IOrderedQueryable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keyExpression) : ordered.ThenByDescending(keyExpression);
        }
        else if (Enum is IQueryable<TElement>)
        {
            var query = (IQueryable<TElement>)Enum;
            Enum = ascending ? query.OrderBy(keyExpression) : query.OrderByDescending(keyExpression);
        }
        else if (Enum is IOrderedEnumerable<TElement>)
        {
            var ordered = (IOrderedEnumerable<TElement>)Enum;
            Enum = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
        }
        else
        {
            // A plain in-memory sequence starts a new ordering by the compiled int? key.
            Enum = ascending ? Enum.OrderBy(keySelector) : Enum.OrderByDescending(keySelector);
        }
    }

    /// <summary>
    /// The list leaves out BitRateSortRule itself. Slots seven and eight hold NumericSortRule and
    /// AlbumAuthorSortRule.
    /// </summary>
    protected override void BuildRules()
    {
        var rules = new List<AppendResult>
        {
            new ColumnKindA<ItemType>(false, false, false, false),
            new AlbumSortColumn<ItemType>(true, false, false, true),
            new AudioAlbumColumn<ItemType>(true, false, false, true),
            new AudioGenreColumn<ItemType>(true, false, false, true),
            new AuthorSortColumn<ItemType>(true, false, false, true),
            new LengthSortColumn<ItemType>(true, true, false, true),
            new NumericSortRule<ItemType>(true, true, false, false),
            new AlbumAuthorSortRule<ItemType>(true, false, false, false),
            new FileSizeSortColumn<ItemType>(true, false, false, true)
        };
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new ColumnKindB<ItemType>(true, false, false, false),
                new ColumnKindC<ItemType>(true, false, false, false),
                new ColumnKindD<ItemType>(true, true, false, false)
            });
        }
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new ColumnKindE<ItemType>(false, false, false, true),
                new ColumnKindF<ItemType>(false, false, false, true),
                new ArchiveRuleSet<ItemType>(true, false, false, true),
                new ColumnKindH<ItemType>(true, true, true, false),
                new ColumnKindI<ItemType>(true, false, false, false),
                new CacheRuleSet<ItemType>(true, true, false, true),
                new ColumnKindK<ItemType>(false, false, true, false),
                new ColumnKindL<ItemType>(false, false, true, false),
                new ColumnKindM<ItemType>(false, false, false, false),
                new ColumnKindN<ItemType>(true, true, true, false),
                new CodecSortColumn<ItemType>(true, true, true, false),
                new ColumnSetVariantC<ItemType>(true, true, false, false),
                new ColumnSetVariantD<ItemType>(true, true, false, false),
                new ColumnSetVariantE<ItemType>(true, true, false, false),
                new ColumnSetVariantF<ItemType>(true, true, false, true)
            });
        }
        if (FileSystemSyncView.IsInitialized)
        {
            rules.AddRange(new AppendResult[]
            {
                new CloneableColumnSet<ItemType>(false, false, false)
            });
        }
        // This step only runs when the flag on this rule is false. It then resets the flag on
        // every collected rule and adds the first GroupMarker from ColumnSource.
        if (!DisableDefaultSort)
        {
            foreach (AppendResult rule in rules)
                rule.DisableDefaultSort = false;
            if (ColumnSource != null)
            {
                foreach (AppendResult column in ColumnSource.Columns)
                {
                    if (column is GroupMarker)
                    {
                        rules.Add(column);
                        break;
                    }
                }
            }
        }
        Items = rules.ToArray();
    }
}

public partial class FileSizeSortColumn<ItemType> : AppendResult
{
    /// <summary>
    /// Parameterless constructor returned by CreateBlank, with every flag at its default.
    /// </summary>
    public FileSizeSortColumn()
    {
    }

    public FileSizeSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
    {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsNegated = isNegated;
    }

    /// <summary>
    /// Sets all four flags. The three-flag overload above leaves IsRequired at its default.
    /// </summary>
    public FileSizeSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
    {
        IsFileAttribute = isFileAttribute;
        IsSet = isSet;
        IsRequired = isRequired;
        IsNegated = isNegated;
    }

    /// <summary>
    /// A blank copy carries no flags from this instance.
    /// </summary>
    public override AppendResult CreateBlank()
    {
        return new FileSizeSortColumn<ItemType>();
    }

    public override string Name
    {
        get { return "AudioYear"; }
    }

    /// <summary>
    /// Reports this member name as the column's property.
    /// </summary>
    public override string Property
    {
        get { return "_1879619971"; }
    }

    /// <summary>
    /// Next always returns null, and assignments to it have no effect.
    /// </summary>
    public override AppendResult Next
    {
        get { return null; }
        set { }
    }
}

	}
}
