using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class AudioColumns : System.Windows.DependencyObject, IPagedDocument
        {
            public partial class ColumnKindA<ItemType> : AppendResult
            {
                /// <summary>
                /// Sorts on the member named Label of whatever selector produces. The lambda built
                /// below has pType as its parameter and Label as its body. The as cast succeeds
                /// only when pType's type is N and Label is a string; otherwise expression is null.
                /// </summary>
                public override void Append<N>(ParameterExpression pType, Expression selector, ref IEnumerable<N> Enum, Nullable<bool> Ascending, out AppendResult Result, out bool Success)
                {
                    Success = true;
                    Result = this;
                    // A null Ascending falls back to DefaultAscending, and a value from the caller
                    // always wins. For example, Ascending = false gives a descending sort even
                    // when DefaultAscending is true.
                    bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
                    // This writes shared state. The Append overloads that take no parameter reuse
                    // this cached parameter object, so every lambda built later in the same chain
                    // refers to the same parameter.
                    SortContext.CachedParameter = pType;
                    // The expression tree is kept as a tree so that IQueryable providers can
                    // translate it rather than run it in memory.
                    var expression = (Expression.Lambda(Expression.PropertyOrField(selector, "Label"), pType) as Expression<Func<N, System.String>>);
                    // The compiled delegate is used only by the two IEnumerable branches below.
                    // The queryable branches pass the tree itself.
                    Func<N, System.String> func = expression.Compile();
                    // An unsorted queryable can still implement IOrderedQueryable, as an in-memory
                    // AsQueryable source does, so the static type of its Expression is checked as
                    // well. That type is IOrderedQueryable<N> only after Queryable.OrderBy or
                    // ThenBy, and only then is ThenBy valid as a secondary key.
                    if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                    {
                        // ThenBy keeps the existing keys primary, and this column only breaks
                        // their ties. For example, with items already ordered by album, this
                        // orders the items within each album by Label.
                        Enum = _Ascending ? (Enum as IOrderedQueryable<N>).ThenBy(expression) : (Enum as IOrderedQueryable<N>).ThenByDescending(expression);
                        return;
                    }
                    // Any other queryable has no ordering in its expression yet, so this column
                    // becomes its first key.
                    if (Enum is IQueryable<N>)
                    {
                        Enum = _Ascending ? (Enum as IQueryable<N>).OrderBy(expression) : (Enum as IQueryable<N>).OrderByDescending(expression);
                        return;
                    }
                    // A LINQ to Objects sequence produced by OrderBy or ThenBy is an
                    // IOrderedEnumerable, so this column is added as a secondary key on it.
                    if (Enum is IOrderedEnumerable<N>)
                    {
                        Enum = _Ascending ? (Enum as IOrderedEnumerable<N>).ThenBy(func) : (Enum as IOrderedEnumerable<N>).ThenByDescending(func);
                        return;
                    }
                    // A plain sequence such as a list is sorted from scratch with the default
                    // string comparer, which puts null keys before any text when ascending.
                    Enum = _Ascending ? Enum.OrderBy(func) : Enum.OrderByDescending(func);
                }
                /// <summary>
                /// Rebuilds Items for this column: the other audio columns in a fixed order, larger
                /// groups when FileSystemSyncView.IsInitialized is true, and optionally one
                /// trailing GroupMarker.
                /// </summary>
                protected override void BuildColumns()
                {
                    List<AppendResult> L;
                    AppendResult O;
                    // The base list of nine leaves ColumnKindA out; every BuildColumns here lists
                    // its siblings and omits its own type. For the constructors shown in this
                    // file, the four booleans set IsFileAttribute, IsSet, IsRequired and
                    // IsNegated, in that order.
                    L = new List<AppendResult>(new AppendResult[]
                    {
                        new AlbumSortColumn<ItemType>(true,false,false,true),
                        new AudioAlbumColumn<ItemType>(true,false,false,true),
                        new AudioGenreColumn<ItemType>(true,false,false,true),
                        new AuthorSortColumn<ItemType>(true,false,false,true),
                        new LengthSortColumn<ItemType>(true,true,false,true),
                        new NumericSortRule<ItemType>(true,true,false,false),
                        new AlbumAuthorSortRule<ItemType>(true,false,false,false),
                        new BitRateSortRule<ItemType>(true,true,false,false),
                        new FileSizeSortColumn<ItemType>(true,false,false,true)
                    });
                    // The three guarded blocks test the same condition and add 3, 15 and 1
                    // entries. When the flag is set on every read, the list grows from 9 to 28
                    // entries before any GroupMarker is added.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        L.AddRange(new AppendResult[]
                        {
                            new ColumnKindB<ItemType>(true,false,false,false),
                            new ColumnKindC<ItemType>(true,false,false,false),
                            new ColumnKindD<ItemType>(true,true,false,false)
                        });
                    }
                    if (FileSystemSyncView.IsInitialized)
                        {
                            // The fifteen entries in this group are added in this exact order
                            // after ColumnKindD, so their positions in Items follow from it.
                            L.AddRange(new AppendResult[]
                            {
                                new ColumnKindE<ItemType>(false,false,false,true),
                                new ColumnKindF<ItemType>(false,false,false,true),
                                new ArchiveRuleSet<ItemType>(true,false,false,true),
                                new ColumnKindH<ItemType>(true,true,true,false),
                                new ColumnKindI<ItemType>(true,false,false,false),
                                new CacheRuleSet<ItemType>(true,true,false,true),
                                new ColumnKindK<ItemType>(false,false,true,false),
                                new ColumnKindL<ItemType>(false,false,true,false),
                                new ColumnKindM<ItemType>(false,false,false,false),
                                new ColumnKindN<ItemType>(true,true,true,false),
                                new CodecSortColumn<ItemType>(true,true,true,false),
                                new ColumnSetVariantC<ItemType>(true,true,false,false),
                                new ColumnSetVariantD<ItemType>(true,true,false,false),
                                new ColumnSetVariantE<ItemType>(true,true,false,false),
                                new ColumnSetVariantF<ItemType>(true,true,false,true)
                            });
                        }
                        // The last group adds a single CloneableColumnSet, which is built with
                        // three flags rather than four.
                        if (FileSystemSyncView.IsInitialized)
                        {
                            L.AddRange(new AppendResult[]
                            {
                                new CloneableColumnSet<ItemType>(false,false,false),
                            });
                        }
                        // Only when this column keeps default sorting are the listed columns
                        // re-enabled and a GroupMarker looked up. Otherwise L is stored exactly as
                        // built.
                        if (!this.DisableDefaultSort)
                        {
                            foreach (AppendResult o in L)
                            {
                                O = o;
                                // Every entry in L was created above, so this clears
                                // DisableDefaultSort on new instances only and does not touch
                                // columns shared with other lists.
                                O.DisableDefaultSort = false;
                            }
                            // ColumnSource is optional, and when it is null no GroupMarker is
                            // appended.
                            if(this.ColumnSource!=null)
                            {
                                 foreach (AppendResult o in ColumnSource.Columns)
                                {
                                    O = o;
                                    // Only the first GroupMarker found is taken. It is the same
                                    // object that ColumnSource.Columns holds, not a new one, and
                                    // the break stops the scan after it.
                                    if (O is GroupMarker)
                                    {
                                        L.Add(O);
                                        break;
                                    }
                                }
                            }
                        }
                        // Items receives a new array on every call, so each call to BuildColumns
                        // produces a fresh set of column instances.
                        Items = L.ToArray();
                }
            }
            /// <summary>
            /// Column whose Name is AudioTitle and whose sort key is the string member named by
            /// Property. Its sorting code matches ColumnKindA's apart from the member it reads, and
            /// it can also build a key from the shared SortContext.
            /// </summary>
            public class AlbumSortColumn<ItemType> : AppendResult
            {
                /// <summary>
                /// Used by CreateNew; leaves every flag at its default value.
                /// </summary>
                public AlbumSortColumn()
                {
                }
                /// <summary>
                /// The three-flag form leaves IsRequired at whatever value the base type gives it.
                /// </summary>
                public AlbumSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
                {
                    IsFileAttribute = isFileAttribute;
                    IsSet = isSet;
                    IsNegated = isNegated;
                }
                public AlbumSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                {
                    IsFileAttribute = isFileAttribute;
                    IsSet = isSet;
                    IsRequired = isRequired;
                    IsNegated = isNegated;
                }
                /// <summary>
                /// Returns a new instance with default flags. It does not copy this column's flags
                /// or chain.
                /// </summary>
                public override AppendResult CreateNew()
                {
                    return new AlbumSortColumn<ItemType>();
                }
                public override string Name
                {
                    get { return "AudioTitle"; }
                }
                /// <summary>
                /// Property must name the same member that each Append overload passes to
                /// PropertyOrField. If one is changed without the others, the column reports one
                /// member while sorting on another.
                /// </summary>
                public override string Property
                {
                    get { return "__2101080005"; }
                }
                /// <summary>
                /// Next always reads as null and discards writes. Chaining goes through
                /// NextInChain, as ApplyChain shows.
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
                /// Applies this column and then the rest of the chain, recursively. Because Result
                /// is always this, a.NextInChain is this column's own link. The recursion stops at
                /// a null link or at a step that reports failure. For example, Album then Genre
                /// then null sorts by album, then by genre within each album.
                /// </summary>
                public override void ApplyChain<N>(ref IEnumerable<N> Enum, out bool Success)
                {
                    AppendResult a;
                    this.Append<N>(ref Enum, out a, out Success);
                    // Append on this type always sets Success to true, so the check matters only
                    // for later links of other types.
                    if (a.NextInChain != null && Success)
                        a.NextInChain.ApplyChain<N>(ref Enum, out Success);
                }
                /// <summary>
                /// Passes a null direction, so DefaultAscending decides the order.
                /// </summary>
                public override void Append<N>(ref IEnumerable<N> Enum, out AppendResult Result, out bool Success)
                {
                    this.Append<N>(ref Enum, null, out Result, out Success);
                }

                /// <summary>
                /// Builds the key selector from the shared SortContext rather than from arguments,
                /// so its result depends on what earlier calls have cached.
                /// </summary>
                public override void Append<N>(ref IEnumerable<N> Enum, Nullable<bool> Ascending, out AppendResult Result, out bool Success)
                {
                    Success = true;
                    Result = this;
                    bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
                    Expression<Func<N, string>> expression;
                    ParameterExpression pType;
                    // With nothing cached, the parameter has type ItemType, so the cast to
                    // Expression<Func<N, string>> succeeds only when N is ItemType.
                    if (SortContext.CachedParameter == null)
                        pType = Expression.Parameter(typeof(ItemType), "d");
                    else
                        pType = SortContext.CachedParameter;
                    // A cached member source redirects the access: the lambda reads the member
                    // from that stored expression instead of directly from the parameter. The
                    // stored expression has to be built over pType, or compiling the lambda fails
                    // with an unbound variable.
                    if (SortContext.CachedMemberSource == null)
                        expression = Expression.Lambda(Expression.PropertyOrField(pType, "__2101080005"), new ParameterExpression[] { pType }) as Expression<Func<N, string>>;
                    else
                        expression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__2101080005"), new ParameterExpression[] { pType }) as Expression<Func<N, string>>;
                    // The delegate is compiled before the branch is known, but only the
                    // IEnumerable paths below use it.
                    Func<N, string> func = expression.Compile();
                    // The same dispatch as in ColumnKindA: ThenBy only when the query expression
                    // is statically ordered, OrderBy for any other queryable, and the same choice
                    // again for in-memory sequences.
                    if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                    {
                        Enum = _Ascending ? (Enum as IOrderedQueryable<N>).ThenBy(expression) : (Enum as IOrderedQueryable<N>).ThenByDescending(expression);
                        return;
                    }
                    if (Enum is IQueryable<N>)
                    {
                        Enum = _Ascending ? (Enum as IQueryable<N>).OrderBy(expression) : (Enum as IQueryable<N>).OrderByDescending(expression);
                        return;
                    }
                    if (Enum is IOrderedEnumerable<N>)
                    {
                        Enum = _Ascending ? (Enum as IOrderedEnumerable<N>).ThenBy(func) : (Enum as IOrderedEnumerable<N>).ThenByDescending(func);
                        return;
                    }
                    // A plain sequence gets this member as its first and only key. Items with
                    // equal keys keep their input order, because Enumerable.OrderBy is a stable
                    // sort.
                    Enum = _Ascending ? Enum.OrderBy(func) : Enum.OrderByDescending(func);
                }

                /// <summary>
                /// Explicit form for sorting through a nested value. selector yields the object
                /// that holds the member, and pType becomes the lambda's parameter. For example,
                /// with pType = d and selector = d.X, the key is the member read from d.X.
                /// </summary>
                public override void Append<N>(ParameterExpression pType, Expression selector, ref IEnumerable<N> Enum, Nullable<bool> Ascending, out AppendResult Result, out bool Success)
                {
                    Success = true;
                    Result = this;
                    bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
                    // Only the parameter is cached here; CachedMemberSource is left as it was. A
                    // later parameterless Append therefore reads the member straight from this
                    // parameter unless a member source has been stored.
                    SortContext.CachedParameter = pType;
                    var expression = (Expression.Lambda(Expression.PropertyOrField(selector, "__2101080005"), pType) as Expression<Func<N, System.String>>);
                    Func<N, System.String> func = expression.Compile();
                    if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                    {
                        Enum = _Ascending ? (Enum as IOrderedQueryable<N>).ThenBy(expression) : (Enum as IOrderedQueryable<N>).ThenByDescending(expression);
                        return;
                    }
                    if (Enum is IQueryable<N>)
                    {
                        Enum = _Ascending ? (Enum as IQueryable<N>).OrderBy(expression) : (Enum as IQueryable<N>).OrderByDescending(expression);
                        return;
                    }
                    if (Enum is IOrderedEnumerable<N>)
                    {
                        Enum = _Ascending ? (Enum as IOrderedEnumerable<N>).ThenBy(func) : (Enum as IOrderedEnumerable<N>).ThenByDescending(func);
                        return;
                    }
                    Enum = _Ascending ? Enum.OrderBy(func) : Enum.OrderByDescending(func);
                }

                /// <summary>
                /// Same list as ColumnKindA.BuildColumns, except that ColumnKindA, with all four
                /// flags false, takes the first slot and this column is left out.
                /// </summary>
                protected override void BuildColumns()
                {
                    List<AppendResult> L;
                    AppendResult O;
                    L = new List<AppendResult>(new AppendResult[] 
                    { 
                        new ColumnKindA<ItemType>(false,false,false,false),
                        new AudioAlbumColumn<ItemType>(true,false,false,true),
                        new AudioGenreColumn<ItemType>(true,false,false,true),
                        new AuthorSortColumn<ItemType>(true,false,false,true),
                        new LengthSortColumn<ItemType>(true,true,false,true),
                        new NumericSortRule<ItemType>(true,true,false,false),
                        new AlbumAuthorSortRule<ItemType>(true,false,false,false),
                        new BitRateSortRule<ItemType>(true,true,false,false),
                        new FileSizeSortColumn<ItemType>(true,false,false,true)
                  });
                  // The same three guarded groups follow, in the same order and under the same
                  // condition as in ColumnKindA.
                  if (FileSystemSyncView.IsInitialized)
                    {
                        L.AddRange(new AppendResult[] 
                        { 
                            new ColumnKindB<ItemType>(true,false,false,false),
                            new ColumnKindC<ItemType>(true,false,false,false),
                            new ColumnKindD<ItemType>(true,true,false,false)
                        });
                    }
                    if (FileSystemSyncView.IsInitialized)
                        {
                            L.AddRange(new AppendResult[] 
                            { 
                                new ColumnKindE<ItemType>(false,false,false,true),
                                new ColumnKindF<ItemType>(false,false,false,true),
                                new ArchiveRuleSet<ItemType>(true,false,false,true),
                                new ColumnKindH<ItemType>(true,true,true,false),
                                new ColumnKindI<ItemType>(true,false,false,false),
                                new CacheRuleSet<ItemType>(true,true,false,true),
                                new ColumnKindK<ItemType>(false,false,true,false),
                                new ColumnKindL<ItemType>(false,false,true,false),
                                new ColumnKindM<ItemType>(false,false,false,false),
                                new ColumnKindN<ItemType>(true,true,true,false),
                                new CodecSortColumn<ItemType>(true,true,true,false),
                                new ColumnSetVariantC<ItemType>(true,true,false,false),
                                new ColumnSetVariantD<ItemType>(true,true,false,false),
                                new ColumnSetVariantE<ItemType>(true,true,false,false),
                                new ColumnSetVariantF<ItemType>(true,true,false,true)
                            });
                        }
                        if (FileSystemSyncView.IsInitialized)
                        {
                            L.AddRange(new AppendResult[] 
                            { 
                                new CloneableColumnSet<ItemType>(false,false,false),
                            });
                        }
                        // When default sorting is kept, the new entries are re-enabled and the
                        // first GroupMarker from ColumnSource is shared into the list, as in
                        // ColumnKindA.
                        if (!this.DisableDefaultSort)
                        {
                            foreach (AppendResult o in L)
                            {
                                O = o;
                                O.DisableDefaultSort = false;
                            }
                            if(this.ColumnSource!=null)
                            {
                                 foreach (AppendResult o in ColumnSource.Columns)
                                {
                                    O = o;
                                    if (O is GroupMarker)
                                    {
                                        L.Add(O);
                                        break;
                                    }
                                }
                            }
                        }
                        // Stores a new array; nothing keeps a reference to L afterwards.
                        Items = L.ToArray();
                }
            }
            /// <summary>
            /// Column named AudioAlbum. It has the same structure as AlbumSortColumn and differs
            /// only in its member name and in the sibling its BuildColumns leaves out.
            /// </summary>
            public class AudioAlbumColumn<ItemType> : AppendResult
            {
                public AudioAlbumColumn()
                {
                }
                public AudioAlbumColumn(bool isFileAttribute, bool isSet, bool isNegated)
                {
                    IsFileAttribute = isFileAttribute;
                    IsSet = isSet;
                    IsNegated = isNegated;
                }
                /// <summary>
                /// The four-flag form also sets IsRequired. Every list in this file builds this
                /// column with IsFileAttribute and IsNegated true.
                /// </summary>
                public AudioAlbumColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                {
                    IsFileAttribute = isFileAttribute;
                    IsSet = isSet;
                    IsRequired = isRequired;
                    IsNegated = isNegated;
                }
                public override AppendResult CreateNew()
                {
                    return new AudioAlbumColumn<ItemType>();
                }
                public override string Name
                {
                    get { return "AudioAlbum"; }
                }
                public override string Property
                {
                    get { return "__41956771"; }
                }
                /// <summary>
                /// As in the other columns, Next is fixed at null and chaining relies on
                /// NextInChain.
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
                /// Recursion runs through NextInChain until it reaches a null link. A chain that
                /// loops back on itself would never reach one.
                /// </summary>
                public override void ApplyChain<N>(ref IEnumerable<N> Enum, out bool Success)
                {
                    AppendResult a;
                    this.Append<N>(ref Enum, out a, out Success);
                    if (a.NextInChain != null && Success)
                        a.NextInChain.ApplyChain<N>(ref Enum, out Success);
                }
                public override void Append<N>(ref IEnumerable<N> Enum, out AppendResult Result, out bool Success)
                {
                    this.Append<N>(ref Enum, null, out Result, out Success);
                }

                /// <summary>
                /// Reads SortContext the same way as AlbumSortColumn, so a parameter or member
                /// source cached by an earlier call also shapes this column's key.
                /// </summary>
                public override void Append<N>(ref IEnumerable<N> Enum, Nullable<bool> Ascending, out AppendResult Result, out bool Success)
                {
                    Success = true;
                    Result = this;
                    bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
                    Expression<Func<N, string>> expression;
                    ParameterExpression pType;
                    if (SortContext.CachedParameter == null)
                        pType = Expression.Parameter(typeof(ItemType), "d");
                    else
                        pType = SortContext.CachedParameter;
                    // A cached member source must expose a string member with this exact name, or
                    // PropertyOrField throws before any sorting happens.
                    if (SortContext.CachedMemberSource == null)
                        expression = Expression.Lambda(Expression.PropertyOrField(pType, "__41956771"), new ParameterExpression[] { pType }) as Expression<Func<N, string>>;
                    else
                        expression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__41956771"), new ParameterExpression[] { pType }) as Expression<Func<N, string>>;
                    Func<N, string> func = expression.Compile();
                    // If the query expression is already statically ordered, this column becomes a
                    // tie-breaker; any other queryable gets it as its first key.
                    if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                    {
                        Enum = _Ascending ? (Enum as IOrderedQueryable<N>).ThenBy(expression) : (Enum as IOrderedQueryable<N>).ThenByDescending(expression);
                        return;
                    }
                    if (Enum is IQueryable<N>)
                    {
                        Enum = _Ascending ? (Enum as IQueryable<N>).OrderBy(expression) : (Enum as IQueryable<N>).OrderByDescending(expression);
                        return;
                    }
                    if (Enum is IOrderedEnumerable<N>)
                    {
                        Enum = _Ascending ? (Enum as IOrderedEnumerable<N>).ThenBy(func) : (Enum as IOrderedEnumerable<N>).ThenByDescending(func);
                        return;
                    }
                    // A plain list is ordered afresh. For example, keys "b", null and "a" sort
                    // ascending as null, "a", "b".
                    Enum = _Ascending ? Enum.OrderBy(func) : Enum.OrderByDescending(func);
                }

                /// <summary>
                /// Caches pType for later overloads and sorts on the member read from selector.
                /// selector has to be an expression over pType for the lambda to compile.
                /// </summary>
                public override void Append<N>(ParameterExpression pType, Expression selector, ref IEnumerable<N> Enum, Nullable<bool> Ascending, out AppendResult Result, out bool Success)
                {
                    Success = true;
                    Result = this;
                    bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
                    SortContext.CachedParameter = pType;
                    // The lambda's parameter is pType while its body starts from selector. N has
                    // to equal pType's type for the cast to succeed.
                    var expression = (Expression.Lambda(Expression.PropertyOrField(selector, "__41956771"), pType) as Expression<Func<N, System.String>>);
                    Func<N, System.String> func = expression.Compile();
                    if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                    {
                        Enum = _Ascending ? (Enum as IOrderedQueryable<N>).ThenBy(expression) : (Enum as IOrderedQueryable<N>).ThenByDescending(expression);
                        return;
                    }
                    if (Enum is IQueryable<N>)
                    {
                        Enum = _Ascending ? (Enum as IQueryable<N>).OrderBy(expression) : (Enum as IQueryable<N>).OrderByDescending(expression);
                        return;
                    }
                    if (Enum is IOrderedEnumerable<N>)
                    {
                        Enum = _Ascending ? (Enum as IOrderedEnumerable<N>).ThenBy(func) : (Enum as IOrderedEnumerable<N>).ThenByDescending(func);
                        return;
                    }
                    Enum = _Ascending ? Enum.OrderBy(func) : Enum.OrderByDescending(func);
                }

                /// <summary>
                /// Here ColumnKindA and AlbumSortColumn fill the first two slots, and
                /// AudioAlbumColumn itself is omitted.
                /// </summary>
                protected override void BuildColumns()
                {
                    List<AppendResult> L;
                    AppendResult O;
                    L = new List<AppendResult>(new AppendResult[] 
                    { 
                        new ColumnKindA<ItemType>(false,false,false,false),
                        new AlbumSortColumn<ItemType>(true,false,false,true),
                        new AudioGenreColumn<ItemType>(true,false,false,true),
                        new AuthorSortColumn<ItemType>(true,false,false,true),
                        new LengthSortColumn<ItemType>(true,true,false,true),
                        new NumericSortRule<ItemType>(true,true,false,false),
                        new AlbumAuthorSortRule<ItemType>(true,false,false,false),
                        new BitRateSortRule<ItemType>(true,true,false,false),
                        new FileSizeSortColumn<ItemType>(true,false,false,true)
                  });
                    // From here on, the list matches the other BuildColumns methods entry for
                    // entry.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        L.AddRange(new AppendResult[] 
                        { 
                            new ColumnKindB<ItemType>(true,false,false,false),
                            new ColumnKindC<ItemType>(true,false,false,false),
                            new ColumnKindD<ItemType>(true,true,false,false)
                        });
                    }
                    if (FileSystemSyncView.IsInitialized)
                        {
                            L.AddRange(new AppendResult[] 
                            { 
                                new ColumnKindE<ItemType>(false,false,false,true),
                                new ColumnKindF<ItemType>(false,false,false,true),
                                new ArchiveRuleSet<ItemType>(true,false,false,true),
                                new ColumnKindH<ItemType>(true,true,true,false),
                                new ColumnKindI<ItemType>(true,false,false,false),
                                new CacheRuleSet<ItemType>(true,true,false,true),
                                new ColumnKindK<ItemType>(false,false,true,false),
                                new ColumnKindL<ItemType>(false,false,true,false),
                                new ColumnKindM<ItemType>(false,false,false,false),
                                new ColumnKindN<ItemType>(true,true,true,false),
                                new CodecSortColumn<ItemType>(true,true,true,false),
                                new ColumnSetVariantC<ItemType>(true,true,false,false),
                                new ColumnSetVariantD<ItemType>(true,true,false,false),
                                new ColumnSetVariantE<ItemType>(true,true,false,false),
                                new ColumnSetVariantF<ItemType>(true,true,false,true)
                            });
                        }
                        if (FileSystemSyncView.IsInitialized)
                        {
                            L.AddRange(new AppendResult[] 
                            { 
                                new CloneableColumnSet<ItemType>(false,false,false),
                            });
                        }
                        // Clears DisableDefaultSort only on the instances just created, and only
                        // when this column itself keeps default sorting.
                        if (!this.DisableDefaultSort)
                        {
                            foreach (AppendResult o in L)
                            {
                                O = o;
                                O.DisableDefaultSort = false;
                            }
                            if(this.ColumnSource!=null)
                            {
                                 // Scans ColumnSource.Columns in order and keeps just the first
                                 // GroupMarker it meets.
                                 foreach (AppendResult o in ColumnSource.Columns)
                                {
                                    O = o;
                                    if (O is GroupMarker)
                                    {
                                        L.Add(O);
                                        break;
                                    }
                                }
                            }
                        }
                        // Replaces Items with the finished list: up to 28 columns plus one
                        // optional GroupMarker.
                        Items = L.ToArray();
                }
            }
            public partial class AudioGenreColumn<ItemType> : AppendResult
            {
                /// <summary>
                /// Used by CreateNew; leaves all flags at their defaults.
                /// </summary>
                public AudioGenreColumn()
                {
                }
                public AudioGenreColumn(bool isFileAttribute, bool isSet, bool isNegated)
                {
                    IsFileAttribute = isFileAttribute;
                    IsSet = isSet;
                    IsNegated = isNegated;
                }
                /// <summary>
                /// The lists in this file build this column with IsFileAttribute and IsNegated true
                /// and the other two flags false.
                /// </summary>
                public AudioGenreColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                {
                    IsFileAttribute = isFileAttribute;
                    IsSet = isSet;
                    IsRequired = isRequired;
                    IsNegated = isNegated;
                }
                public override AppendResult CreateNew()
                {
                    return new AudioGenreColumn<ItemType>();
                }
                /// <summary>
                /// Name reports AudioGenre, and the sort key is the member named by Property; the
                /// two are separate strings.
                /// </summary>
                public override string Name
                {
                    get { return "AudioGenre"; }
                }
                public override string Property
                {
                    // This is the member name that Append below passes to PropertyOrField; the two
                    // must stay identical.
                    get { return "__733666463"; }
                }
                /// <summary>
                /// Writes to Next are discarded, so links must be set through NextInChain.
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
                /// Applies this genre key, then passes the same sequence reference to the next
                /// link. That is how a later column receives the ordered result and adds ThenBy to
                /// it.
                /// </summary>
                public override void ApplyChain<N>(ref IEnumerable<N> Enum, out bool Success)
                {
                    AppendResult a;
                    this.Append<N>(ref Enum, out a, out Success);
                    if (a.NextInChain != null && Success)
                        a.NextInChain.ApplyChain<N>(ref Enum, out Success);
                }
                /// <summary>
                /// A null direction means DefaultAscending decides.
                /// </summary>
                public override void Append<N>(ref IEnumerable<N> Enum, out AppendResult Result, out bool Success)
                {
                    this.Append<N>(ref Enum, null, out Result, out Success);
                }

                /// <summary>
                /// Builds the genre key from SortContext: the cached parameter if one exists,
                /// otherwise a new ItemType parameter named d.
                /// </summary>
                public override void Append<N>(ref IEnumerable<N> Enum, Nullable<bool> Ascending, out AppendResult Result, out bool Success)
                {
                    Success = true;
                    Result = this;
                    bool _Ascending = Ascending.HasValue ? Ascending.Value : DefaultAscending;
                    Expression<Func<N, string>> expression;
                    ParameterExpression pType;
                    if (SortContext.CachedParameter == null)
                        pType = Expression.Parameter(typeof(ItemType), "d");
                    else
                        pType = SortContext.CachedParameter;
                    // With a cached member source, the member is read from that stored expression
                    // instead of directly from the parameter.
                    if (SortContext.CachedMemberSource == null)
                        expression = Expression.Lambda(Expression.PropertyOrField(pType, "__733666463"), new ParameterExpression[] { pType }) as Expression<Func<N, string>>;
                    else
                        expression = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__733666463"), new ParameterExpression[] { pType }) as Expression<Func<N, string>>;
                    Func<N, string> func = expression.Compile();
                    // ThenBy is used only when the query expression's type shows a prior OrderBy
                    // or ThenBy. Otherwise the genre becomes the first key.
                    if (Enum is IOrderedQueryable<N> && (Enum as IQueryable<N>).Expression.Type == typeof(IOrderedQueryable<N>))
                    {
                        Enum = _Ascending ? (Enum as IOrderedQueryable<N>).ThenBy(expression) : (Enum as IOrderedQueryable<N>).ThenByDescending(expression);
                        return;
                    }
                    if (Enum is IQueryable<N>)
                    {
                        Enum = _Ascending ? (Enum as IQueryable<N>).OrderBy(expression) : (Enum as IQueryable<N>).OrderByDescending(expression);
                        return;
                    }
                    if (Enum is IOrderedEnumerable<N>)
                    {
                        Enum = _Ascending ? (Enum as IOrderedEnumerable<N>).ThenBy(func) : (Enum as IOrderedEnumerable<N>).ThenByDescending(func);
                        return;
                    }
                    // A plain sequence is sorted from scratch by genre, with the direction taken
                    // from _Ascending.
                    Enum = _Ascending ? Enum.OrderBy(func) : Enum.OrderByDescending(func);
                }
            }
        }
    }
