/*
 * Builds LINQ sort steps for file list items. Each step sorts on one member chosen by name, and
 * the classes are nested in FileListView17. Each Append overload turns a member access into an
 * Expression<Func<TSource, double?>> key and adds it to the sequence. It uses ThenBy when an
 * ordering already exists and OrderBy otherwise, and passes the expression tree to IQueryable
 * sources but a compiled delegate to in-memory ones. The overload that takes a parameter stores it
 * in SortContext.CachedParameter, and ImageWidthColumn's shorter overload reads it back, so later
 * steps reuse that parameter. Each BuildColumns fills Items with the other columns, adding more
 * when FileSystemSyncView.IsInitialized is true and, unless DisableDefaultSort is set, one
 * GroupMarker from ColumnSource.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    public partial class FileListView17 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DoubleSortColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Sorts Enum by the member __1567855178 read from expression e, with parameter as the
            /// lambda's only parameter. e must be built on that same parameter, or compiling the
            /// lambda fails on an unbound variable. b is always true and CU is always this, so a
            /// caller chaining through CU continues from this column.
            /// </summary>
            public override void Append<TSource>(
                ParameterExpression parameter,
                System.Linq.Expressions.Expression e,
                ref IEnumerable<TSource> Enum,
                bool? Descending,
                out AppendResult CU,
                out bool b)
            {
                b = true;
                CU = this;
                // A null Descending falls back to DefaultAscending. When the resulting dc is true,
                // the branches below call OrderBy or ThenBy; when it is false, they call the
                // Descending forms.
                bool dc = Descending.HasValue ? 
                    Descending.Value : DefaultAscending;

                // Written here so that a later Append call that gets no parameter of its own, such
                // as ImageWidthColumn's shorter overload, reuses this one instead of creating a
                // new one.
                SortContext.CachedParameter = parameter;

                // Expression.Lambda picks the delegate type from the parameter and body types. The
                // as-cast is non-null only when the parameter's type is TSource and the member's
                // type is double?; otherwise keySelector is null and the Compile call below
                // throws.
                Expression<Func<TSource, double?>> keySelector = (System.Linq.Expressions.Expression.Lambda(
                    System.Linq.Expressions.Expression.PropertyOrField(e, "__1567855178"), parameter) as Expression<Func<TSource, double?>>);

                // The compiled delegate serves the two in-memory branches, while the queryable
                // branches pass the expression tree so a query provider can translate it. The
                // compile runs on every call, whichever branch is taken.
                var keyFunc = keySelector.Compile();

                // A query counts as already ordered only when its expression's type is
                // IOrderedQueryable<TSource>, which is the return type of Queryable.OrderBy and
                // ThenBy. Testing the interface alone would not tell, because some IQueryable
                // implementations also implement IOrderedQueryable without any ordering. Here
                // ThenBy keeps the earlier keys primary and uses this member only to break ties.
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                {
                    if (dc)
                        Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TSource>)
                {
                    // A query with no prior ordering starts one, so this member becomes the
                    // primary key.
                    if (dc)
                        Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TSource>)
                {
                    // Sequences returned by Enumerable.OrderBy or ThenBy implement
                    // IOrderedEnumerable, so the earlier sort stays primary and this delegate only
                    // breaks ties.
                    if (dc)
                        Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(keyFunc);
                }
                else
                {
                    // Any other sequence, such as a list or an array, is sorted afresh.
                    // Enumerable.OrderBy is stable, so items with equal keys keep their input
                    // order.
                    if (dc)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }
            }
            /// <summary>
            /// Rebuilds Items as the columns offered beside this one; the list names every column
            /// class of the set except DoubleSortColumn itself. With IsInitialized true,
            /// DisableDefaultSort false and a GroupMarker in ColumnSource, Items ends with 8 + 15 +
            /// 1 + 1 = 25 entries. With IsInitialized false and ColumnSource null, it holds only
            /// the first 8.
            /// </summary>
            override protected void BuildColumns()
            {
                // These eight columns are always present. For ImageWidthColumn the four flags are
                // isFileAttribute, isSet, isRequired and isNegated in that order, so its entry
                // here is a set file attribute that is neither required nor negated.
                List<AppendResult> P =
                    new List<AppendResult>(new AppendResult[] 
                {
new FileIdSort<ItemType>(false, false, false, false),
new ImageTitleSort<ItemType>(true, false, false, false),
new DateSortColumn<ItemType>(true, false, false, false),
new TakenOnSortCriterion<ItemType>(true, false, false, false),
new RatingSortColumn<ItemType>(true, true, false, false),
new AuthorColumn<ItemType>(true, false, false, false),
new AuthorSortColumn<ItemType>(true, false, false, false),
new ImageWidthColumn<ItemType>(true, true, false, false)
                });
                // These fifteen columns are offered only when FileSystemSyncView.IsInitialized is
                // true. The flag is read at build time, so Items keeps this choice until
                // BuildColumns runs again.
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[] 
                    {
new KeywordSortColumn<ItemType>(false, false, false, true),
new ArtistSortColumn<ItemType>(false, false, false, true),
new AlbumSortColumn<ItemType>(true, false, false, true),
new YearSortColumn<ItemType>(true, true, true, false),
new CompactMenu<ItemType>(true, false, false, false),
new CreatedSortColumn<ItemType>(true, true, false, true),
new DurationSortColumn<ItemType>(false, false, true, false),
new BitrateSortColumn<ItemType>(false, false, true, false),
new HeightSortColumn<ItemType>(false, false, false, false),
new ChannelSortColumn<ItemType>(true, true, true, false),
new LengthSortColumn<ItemType>(true, true, true, false),
new ColorSortColumn<ItemType>(true, true, false, false),
new TagSortColumn<ItemType>(true, true, false, false),
new GenreSortColumn<ItemType>(true, true, false, false),
new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                    });
                }

                // The same flag is tested a second time, so SettableColumn, built with three
                // flags, lands after the fifteen columns above and before any GroupMarker.
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new SettableColumn<ItemType>(false, false, false)
                    });
                }

                // When this column leaves default sorting enabled, every column in P gets
                // DisableDefaultSort set to false, whatever its constructor left. When
                // DisableDefaultSort is true, the columns keep their own values and no GroupMarker
                // is added.
                if (!(DisableDefaultSort))
                { // Bruteforce - hack style update
                    P.ForEach(x => x.DisableDefaultSort = false);

                    // If ColumnSource is null, no marker is added. Otherwise only the first
                    // GroupMarker among its Columns is appended, as the last entry, and any later
                    // markers are ignored.
                    if (null != ColumnSource)
                    foreach (AppendResult v in ColumnSource.Columns)
                    {
                        if (v is GroupMarker)
                        {
                            P.Add(v);
                            break;
                        }
                    }
                }
                // Items gets a fresh array on each call, so entries from an earlier build are
                // replaced, not merged.
                this.Items = P.ToArray();
            }
        }

        /// <summary>
        /// Sort column for the double? member _629840058, named ImageWidth. It orders items by that
        /// member and, through ContinueOrdering, passes the sequence on to NextStep.
        /// </summary>
        public class ImageWidthColumn<ItemType> : AppendResult
        {
            public ImageWidthColumn()
            {
            }
            /// <summary>
            /// This three-flag form leaves IsRequired unset, unlike the four-flag form below.
            /// </summary>
            public ImageWidthColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public ImageWidthColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }
            /// <summary>
            /// Clone builds the copy through the parameterless constructor, so none of this
            /// instance's flags reach the copy.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ImageWidthColumn<ItemType>();
            }
            public override string Name
            {
                get { return "ImageWidth"; }
            }
            /// <summary>
            /// The Append overloads hard-code this same member name in PropertyOrField instead of
            /// reading Property, so the two must be changed together.
            /// </summary>
            public override string Property
            {
                get { return "_629840058"; }
            }
            /// <summary>
            /// Next always reads as null and assignments to it are discarded, so chaining happens
            /// only through NextStep in ContinueOrdering.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }
            /// <summary>
            /// Applies this column's key in the default direction, then recurses into NextStep with
            /// the updated Enum. If each step appends as this one does, a chain A, B, C on an
            /// unordered list yields OrderBy(A).ThenBy(B).ThenBy(C). Append always returns b as
            /// true and CU as this, so the chain stops only at a null NextStep.
            /// </summary>
            public override void ContinueOrdering<TSource>(ref IEnumerable<TSource> Enum, out bool b)
            {
                AppendResult CU;
                this.Append<TSource>(ref Enum, out CU, out b);
                if (CU.NextStep != null && b)
                    CU.NextStep.ContinueOrdering<TSource>(ref Enum, out b);
            }
            /// <summary>
            /// Passing null for Descending makes the direction fall back to DefaultAscending.
            /// </summary>
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult CU, out bool b)
            {
                this.Append<TSource>(ref Enum, null, out CU, out b);
            }
            /// <summary>
            /// Overload for callers without a parameter of their own. It reuses
            /// SortContext.CachedParameter or, when none is cached, creates a new parameter named d
            /// of type ItemType. ItemType must equal TSource for the as-cast below to succeed.
            /// </summary>
            public override void Append<TSource>(
                ref IEnumerable<TSource> Enum,
                bool? Descending,
                out AppendResult CU,
                out bool b)
            {
                b = true;
                CU = this;
                bool dc = Descending.HasValue ?
                    Descending.Value : DefaultAscending;

                ParameterExpression parameter = SortContext.CachedParameter == null ?
                    System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;

                Expression<Func<TSource, double?>> keySelector;
                // Without CachedMemberSource, the member is read straight from the parameter, as d
                // => d._629840058. With it, the member is read from that cached expression, which
                // must itself be built on the same parameter, or Compile throws on an unbound
                // variable.
                if (SortContext.CachedMemberSource == null)
                    keySelector = (System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(parameter, "_629840058"), parameter) as Expression<Func<TSource, double?>>);
                else
                    keySelector = (System.Linq.Expressions.Expression.Lambda(
                        System.Linq.Expressions.Expression.PropertyOrField(SortContext.CachedMemberSource, "_629840058"), parameter) as Expression<Func<TSource, double?>>);

                var keyFunc = keySelector.Compile();

                // Same four-way choice as in DoubleSortColumn.Append: ThenBy for a query whose
                // expression is already ordered, OrderBy for any other query, and then the same
                // two choices with the compiled delegate for in-memory sequences.
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                {
                    if (dc)
                        Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TSource>)
                {
                    if (dc)
                        Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TSource>)
                {
                    if (dc)
                        Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(keyFunc);
                }
                else
                {
                    if (dc)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }
            }
            /// <summary>
            /// Works like DoubleSortColumn's overload of this shape but is keyed on _629840058. It
            /// also stores parameter for the overload above.
            /// </summary>
            public override void Append<TSource>(
                ParameterExpression parameter,
                System.Linq.Expressions.Expression e,
                ref IEnumerable<TSource> Enum,
                bool? Descending,
                out AppendResult CU,
                out bool b)
            {
                b = true;
                CU = this;
                bool dc = Descending.HasValue ?
                    Descending.Value : DefaultAscending;

                // After this call, the shorter overload builds its lambda over this parameter
                // instead of creating a new d.
                SortContext.CachedParameter = parameter;

                Expression<Func<TSource, double?>> keySelector = (System.Linq.Expressions.Expression.Lambda(
                    System.Linq.Expressions.Expression.PropertyOrField(e, "_629840058"), parameter) as Expression<Func<TSource, double?>>);

                var keyFunc = keySelector.Compile();

                // The expression type test separates a query that was really ordered from one that
                // only implements IOrderedQueryable.
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                {
                    if (dc)
                        Enum = (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TSource>)
                {
                    if (dc)
                        Enum = (Enum as IQueryable<TSource>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TSource>)
                {
                    if (dc)
                        Enum = (Enum as IOrderedEnumerable<TSource>).ThenBy(keyFunc);
                    else
                        Enum = (Enum as IOrderedEnumerable<TSource>).ThenByDescending(keyFunc);
                }
                else
                {
                    if (dc)
                        Enum = Enum.OrderBy(keyFunc);
                    else
                        Enum = Enum.OrderByDescending(keyFunc);
                }
            }
            /// <summary>
            /// Same layout as DoubleSortColumn.BuildColumns, except that DoubleSortColumn takes the
            /// eighth slot in place of this class, so the list never names its owner.
            /// </summary>
            override protected void BuildColumns()
            {
                List<AppendResult> P =
                    new List<AppendResult>(new AppendResult[]
                {
new FileIdSort<ItemType>(false, false, false, false),
new ImageTitleSort<ItemType>(true, false, false, false),
new DateSortColumn<ItemType>(true, false, false, false),
new TakenOnSortCriterion<ItemType>(true, false, false, false),
new RatingSortColumn<ItemType>(true, true, false, false),
new AuthorColumn<ItemType>(true, false, false, false),
new AuthorSortColumn<ItemType>(true, false, false, false),
new DoubleSortColumn<ItemType>(true, true, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new KeywordSortColumn<ItemType>(false, false, false, true),
new ArtistSortColumn<ItemType>(false, false, false, true),
new AlbumSortColumn<ItemType>(true, false, false, true),
new YearSortColumn<ItemType>(true, true, true, false),
new CompactMenu<ItemType>(true, false, false, false),
new CreatedSortColumn<ItemType>(true, true, false, true),
new DurationSortColumn<ItemType>(false, false, true, false),
new BitrateSortColumn<ItemType>(false, false, true, false),
new HeightSortColumn<ItemType>(false, false, false, false),
new ChannelSortColumn<ItemType>(true, true, true, false),
new LengthSortColumn<ItemType>(true, true, true, false),
new ColorSortColumn<ItemType>(true, true, false, false),
new TagSortColumn<ItemType>(true, true, false, false),
new GenreSortColumn<ItemType>(true, true, false, false),
new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new SettableColumn<ItemType>(false, false, false)
                    });
                }

                // The flag is copied to every column only while this column keeps default sorting
                // enabled.
                if (!(DisableDefaultSort))
                {
                    P.ForEach(x => x.DisableDefaultSort = false);

                    // Only the first GroupMarker found is appended; a null ColumnSource adds
                    // nothing.
                    if (null != ColumnSource)
                    foreach (AppendResult v in ColumnSource.Columns)
                    {
                        if (v is GroupMarker)
                        {
                            P.Add(v);
                            break;
                        }
                    }
                }
                // The array replaces any Items from an earlier build.
                this.Items = P.ToArray();
            }
        }

        /// <summary>
        /// Takes its sorting from FileListView10.DateSort and adds only the empty-copy factory and
        /// its own column list.
        /// </summary>
        public class KeywordSortColumn<ItemType> : FileListView10.DateSort<ItemType>
        {
            public KeywordSortColumn()
            {
            }
            public KeywordSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            /// <summary>
            /// Both constructors pass their flags to the base unchanged.
            /// </summary>
            public KeywordSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }
            /// <summary>
            /// This class overrides CreateEmpty, not Clone. The new instance comes from the
            /// parameterless constructor and carries no flags.
            /// </summary>
            public override AppendResult CreateEmpty()
            {
                return new KeywordSortColumn<ItemType>();
            }
            /// <summary>
            /// Offers nine always-present columns, including both DoubleSortColumn and
            /// ImageWidthColumn, then fourteen gated ones without KeywordSortColumn. With
            /// IsInitialized true, DisableDefaultSort false and a GroupMarker present, that is 9 +
            /// 14 + 1 + 1 = 25 entries.
            /// </summary>
            override protected void BuildColumns()
            {
                List<AppendResult> P =
                    new List<AppendResult>(new AppendResult[]
                {
new FileIdSort<ItemType>(false, false, false, false),
new ImageTitleSort<ItemType>(true, false, false, false),
new DateSortColumn<ItemType>(true, false, false, false),
new TakenOnSortCriterion<ItemType>(true, false, false, false),
new RatingSortColumn<ItemType>(true, true, false, false),
new AuthorColumn<ItemType>(true, false, false, false),
new AuthorSortColumn<ItemType>(true, false, false, false),
new DoubleSortColumn<ItemType>(true, true, false, false),
new ImageWidthColumn<ItemType>(true, true, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new ArtistSortColumn<ItemType>(false, false, false, true),
new AlbumSortColumn<ItemType>(true, false, false, true),
new YearSortColumn<ItemType>(true, true, true, false),
new CompactMenu<ItemType>(true, false, false, false),
new CreatedSortColumn<ItemType>(true, true, false, true),
new DurationSortColumn<ItemType>(false, false, true, false),
new BitrateSortColumn<ItemType>(false, false, true, false),
new HeightSortColumn<ItemType>(false, false, false, false),
new ChannelSortColumn<ItemType>(true, true, true, false),
new LengthSortColumn<ItemType>(true, true, true, false),
new ColorSortColumn<ItemType>(true, true, false, false),
new TagSortColumn<ItemType>(true, true, false, false),
new GenreSortColumn<ItemType>(true, true, false, false),
new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new SettableColumn<ItemType>(false, false, false)
                    });
                }

                // Same default-sort handling as the other classes: flags cleared on all entries,
                // then at most one GroupMarker appended.
                if (!(DisableDefaultSort))
                {
                    P.ForEach(x => x.DisableDefaultSort = false);

                    if (null != ColumnSource)
                    foreach (AppendResult v in ColumnSource.Columns)
                    {
                        if (v is GroupMarker)
                        {
                            P.Add(v);
                            break;
                        }
                    }
                }
                this.Items = P.ToArray();
            }
        }

        /// <summary>
        /// Takes its sorting from FileListView10.HiddenFilter and adds only Clone and its own
        /// column list.
        /// </summary>
        public class ArtistSortColumn<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            public ArtistSortColumn()
            {
            }
            public ArtistSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public ArtistSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }
            /// <summary>
            /// The copy is built without this instance's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new ArtistSortColumn<ItemType>();
            }
            /// <summary>
            /// The list omits ArtistSortColumn itself from the gated group, leaving nine
            /// always-present and fourteen gated columns.
            /// </summary>
            override protected void BuildColumns()
            {
                List<AppendResult> P =
                    new List<AppendResult>(new AppendResult[]
                {
new FileIdSort<ItemType>(false, false, false, false),
new ImageTitleSort<ItemType>(true, false, false, false),
new DateSortColumn<ItemType>(true, false, false, false),
new TakenOnSortCriterion<ItemType>(true, false, false, false),
new RatingSortColumn<ItemType>(true, true, false, false),
new AuthorColumn<ItemType>(true, false, false, false),
new AuthorSortColumn<ItemType>(true, false, false, false),
new DoubleSortColumn<ItemType>(true, true, false, false),
new ImageWidthColumn<ItemType>(true, true, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new KeywordSortColumn<ItemType>(false, false, false, true),
new AlbumSortColumn<ItemType>(true, false, false, true),
new YearSortColumn<ItemType>(true, true, true, false),
new CompactMenu<ItemType>(true, false, false, false),
new CreatedSortColumn<ItemType>(true, true, false, true),
new DurationSortColumn<ItemType>(false, false, true, false),
new BitrateSortColumn<ItemType>(false, false, true, false),
new HeightSortColumn<ItemType>(false, false, false, false),
new ChannelSortColumn<ItemType>(true, true, true, false),
new LengthSortColumn<ItemType>(true, true, true, false),
new ColorSortColumn<ItemType>(true, true, false, false),
new TagSortColumn<ItemType>(true, true, false, false),
new GenreSortColumn<ItemType>(true, true, false, false),
new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new SettableColumn<ItemType>(false, false, false)
                    });
                }

                if (!(DisableDefaultSort))
                {
                    P.ForEach(x => x.DisableDefaultSort = false);

                    // A null ColumnSource skips the marker search.
                    if (null != ColumnSource)
                    foreach (AppendResult v in ColumnSource.Columns)
                    {
                        if (v is GroupMarker)
                        {
                            P.Add(v);
                            break;
                        }
                    }
                }
                this.Items = P.ToArray();
            }
        }

        /// <summary>
        /// Takes its sorting from FileListView10.FolderFilter and adds only Clone and its own
        /// column list.
        /// </summary>
        public class AlbumSortColumn<ItemType> : FileListView10.FolderFilter<ItemType>
        {
            public AlbumSortColumn()
            {
            }
            public AlbumSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public AlbumSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }
            /// <summary>
            /// The copy is built without this instance's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new AlbumSortColumn<ItemType>();
            }
            /// <summary>
            /// The list omits AlbumSortColumn itself from the gated group, keeping the other
            /// thirteen gated columns and ReadOnlyTableLayout.
            /// </summary>
            override protected void BuildColumns()
            {
                List<AppendResult> P =
                    new List<AppendResult>(new AppendResult[]
                {
new FileIdSort<ItemType>(false, false, false, false),
new ImageTitleSort<ItemType>(true, false, false, false),
new DateSortColumn<ItemType>(true, false, false, false),
new TakenOnSortCriterion<ItemType>(true, false, false, false),
new RatingSortColumn<ItemType>(true, true, false, false),
new AuthorColumn<ItemType>(true, false, false, false),
new AuthorSortColumn<ItemType>(true, false, false, false),
new DoubleSortColumn<ItemType>(true, true, false, false),
new ImageWidthColumn<ItemType>(true, true, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new KeywordSortColumn<ItemType>(false, false, false, true),
new ArtistSortColumn<ItemType>(false, false, false, true),
new YearSortColumn<ItemType>(true, true, true, false),
new CompactMenu<ItemType>(true, false, false, false),
new CreatedSortColumn<ItemType>(true, true, false, true),
new DurationSortColumn<ItemType>(false, false, true, false),
new BitrateSortColumn<ItemType>(false, false, true, false),
new HeightSortColumn<ItemType>(false, false, false, false),
new ChannelSortColumn<ItemType>(true, true, true, false),
new LengthSortColumn<ItemType>(true, true, true, false),
new ColorSortColumn<ItemType>(true, true, false, false),
new TagSortColumn<ItemType>(true, true, false, false),
new GenreSortColumn<ItemType>(true, true, false, false),
new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new SettableColumn<ItemType>(false, false, false)
                    });
                }

                // With default sorting left enabled, every entry gets DisableDefaultSort set to
                // false before the marker search.
                if (!(DisableDefaultSort))
                {
                    P.ForEach(x => x.DisableDefaultSort = false);

                    if (null != ColumnSource)
                    foreach (AppendResult v in ColumnSource.Columns)
                    {
                        if (v is GroupMarker)
                        {
                            P.Add(v);
                            break;
                        }
                    }
                }
                this.Items = P.ToArray();
            }
        }

        /// <summary>
        /// Takes its sorting from FileListView10.ExtensionSort and adds only Clone and its own
        /// column list.
        /// </summary>
        public class YearSortColumn<ItemType> : FileListView10.ExtensionSort<ItemType>
        {
            public YearSortColumn()
            {
            }
            public YearSortColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public YearSortColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }
            /// <summary>
            /// The copy is built without this instance's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new YearSortColumn<ItemType>();
            }
            /// <summary>
            /// The list omits YearSortColumn itself from the gated group. Otherwise it matches the
            /// Keyword, Artist and Album lists in order and flags.
            /// </summary>
            override protected void BuildColumns()
            {
                List<AppendResult> P =
                    new List<AppendResult>(new AppendResult[]
                {
new FileIdSort<ItemType>(false, false, false, false),
new ImageTitleSort<ItemType>(true, false, false, false),
new DateSortColumn<ItemType>(true, false, false, false),
new TakenOnSortCriterion<ItemType>(true, false, false, false),
new RatingSortColumn<ItemType>(true, true, false, false),
new AuthorColumn<ItemType>(true, false, false, false),
new AuthorSortColumn<ItemType>(true, false, false, false),
new DoubleSortColumn<ItemType>(true, true, false, false),
new ImageWidthColumn<ItemType>(true, true, false, false)
                });
                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new KeywordSortColumn<ItemType>(false, false, false, true),
new ArtistSortColumn<ItemType>(false, false, false, true),
new AlbumSortColumn<ItemType>(true, false, false, true),
new CompactMenu<ItemType>(true, false, false, false),
new CreatedSortColumn<ItemType>(true, true, false, true),
new DurationSortColumn<ItemType>(false, false, true, false),
new BitrateSortColumn<ItemType>(false, false, true, false),
new HeightSortColumn<ItemType>(false, false, false, false),
new ChannelSortColumn<ItemType>(true, true, true, false),
new LengthSortColumn<ItemType>(true, true, true, false),
new ColorSortColumn<ItemType>(true, true, false, false),
new TagSortColumn<ItemType>(true, true, false, false),
new GenreSortColumn<ItemType>(true, true, false, false),
new ReadOnlyTableLayout<ItemType>(true, true, false, true)
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    P.AddRange(new AppendResult[]
                    {
new SettableColumn<ItemType>(false, false, false)
                    });
                }

                if (!(DisableDefaultSort))
                {
                    P.ForEach(x => x.DisableDefaultSort = false);

                    if (null != ColumnSource)
                    foreach (AppendResult v in ColumnSource.Columns)
                    {
                        if (v is GroupMarker)
                        {
                            P.Add(v);
                            break;
                        }
                    }
                }
                // The new array replaces Items from any earlier build.
                this.Items = P.ToArray();
            }
        }

        public partial class DefaultMenu<ItemType> : FileListView10.SortChain<ItemType>
        {
            /// <summary>
            /// Constructors only pass their flags to FileListView10.SortChain; this class adds no
            /// state of its own.
            /// </summary>
            public DefaultMenu()
            {
            }
            public DefaultMenu(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public DefaultMenu(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }
            /// <summary>
            /// The copy is built without this instance's flags.
            /// </summary>
            public override AppendResult Clone()
            {
                return new DefaultMenu<ItemType>();
            }
        }
    }
}
