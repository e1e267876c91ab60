/*
 * Defines column types nested in FileListView, each generic over the item type. PropertySortColumn
 * adds an ordering on one string member to a sequence. It builds a LINQ key expression for that
 * member, then calls OrderBy or ThenBy, ascending or descending, depending on whether the sequence
 * is a query or an in-memory sequence and whether it is already ordered. The second Append
 * overload stores its parameter in SortContext.CachedParameter, and the first overload reuses that
 * parameter, so the order of calls decides which parameter the key is built on. The build methods
 * of every column type assemble a list of new child column objects, adding most of them only when
 * FileSystemSyncView.IsInitialized is true, and then assign that list to Items as an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView
    {
        public partial class PropertySortColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Reorders Enum in place by the named member and always reports appended as true, with
            /// this column as the result. The parameter and the object the member is read from come
            /// from SortContext when they are cached there. Otherwise a new parameter of ItemType
            /// is made. TElement must be the lambda's parameter type and the member must be a
            /// String, because the lambda is cast with as to Expression&lt;Func&lt;TElement,
            /// String&gt;&gt; before it is compiled.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, Boolean? ascending, out AppendResult result, out Boolean appended)
            {
                appended = true;
                // result refers to this same column instance, not a new one.
                result = this;

                // A null ascending means the caller asked for no direction, so the column's
                // DefaultAscending decides. An explicit true or false overrides it. For example,
                // null with DefaultAscending false gives a descending sort.
                Boolean isAscending=ascending.HasValue?ascending.Value:DefaultAscending;

                Expression<Func<TElement, String>> keySelector;
                ParameterExpression parameter;
                // Reusing the cached parameter keeps this lambda on the same ParameterExpression
                // object as the expressions built by the other overload. A new parameter named d
                // is made only when nothing is cached. That new parameter is typed as ItemType, so
                // the cast below yields a usable lambda only when TElement is ItemType.
                if (SortContext.CachedParameter == null)
                    parameter = Expression.Parameter(typeof(ItemType), "d");
                else
                    parameter = SortContext.CachedParameter;

                Func<TElement, String> compiled;
                // With no cached member source, the member is read straight off the parameter.
                // With one, it is read off the cached expression, which must be built over the
                // parameter chosen above for the lambda to compile, because a lambda body may use
                // only the parameters that lambda declares.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter,
                     "_1879619971"), parameter)
                    as Expression<Func<TElement, String>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource,
                     "_1879619971"), parameter)
                    as Expression<Func<TElement, String>>;

                // Only the two in-memory branches below use the compiled delegate. The query
                // branches pass the expression tree itself, so a query provider can read the key
                // rather than run a delegate.
                compiled = keySelector.Compile();

                // The Expression.Type test tells a query that has really been ordered from one
                // that only implements IOrderedQueryable, as the result of AsQueryable does.
                // Queryable.OrderBy and ThenBy produce call expressions typed
                // IOrderedQueryable<TElement>, so this branch is taken only after one of them, and
                // the new key then breaks ties left by the earlier keys.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                                Enum=(Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                                Enum=(Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    // Any other query, including an unordered AsQueryable source, starts a new
                    // ordering, and this key becomes the primary one.
                    if (isAscending)
                                Enum=(Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                                Enum=(Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    // An in-memory sequence that already went through OrderBy or ThenBy keeps its
                    // earlier keys, and this key only orders items those keys rank equal.
                    if (isAscending)
                                Enum=(Enum as IOrderedEnumerable<TElement>).ThenBy(compiled);
                    else
                                Enum=(Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiled);
                }
                else
                {
                    // A plain enumerable starts a new ordering with the compiled delegate. LINQ
                    // ordering is deferred, so the key is read from each element only when the
                    // caller enumerates Enum.
                    if (isAscending)
                                Enum=Enum.OrderBy(compiled);
                    else
                                Enum=Enum.OrderByDescending(compiled);
                }
            }

            /// <summary>
            /// Sorts the same way as the other overload, but the caller supplies the parameter and
            /// the expression the member is read from. memberSource must be built over
            /// ParameterExpr, because the lambda declares only that parameter and compiling fails
            /// when the body uses an undeclared one.
            /// </summary>
            public override void Append<TElement>(ParameterExpression ParameterExpr, Expression memberSource, ref IEnumerable<TElement> Enum, bool? ascending, out AppendResult result, out bool appended)
            {

                appended = true;
                result = this;
                bool isAscending = ascending.HasValue ? ascending.Value : DefaultAscending;
                // Storing the parameter here is what lets a later call to the first overload reuse
                // it. This method never sets SortContext.CachedMemberSource, so the first overload
                // keeps reading from the member source cached before, or from the parameter when
                // none is cached.
                SortContext.CachedParameter = ParameterExpr;
                // The as cast gives a typed lambda only when TElement matches ParameterExpr's type
                // and the member is a String. Otherwise keySelector is null.
                Expression<Func<TElement, String>> keySelector =
                    Expression.Lambda(Expression.PropertyOrField(memberSource,
                     "_1879619971"), ParameterExpr)
                    as Expression<Func<TElement, String>>;

                Func<TElement, String> compiled = keySelector.Compile();

                // The four tests run in this order because every IOrderedQueryable is also an
                // IQueryable and every IOrderedEnumerable is also an IEnumerable. Moving a broader
                // test ahead of a narrower one would restart an existing ordering instead of
                // extending it.
                if (Enum is IOrderedQueryable<TElement> && (Enum as IQueryable<TElement>).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    if (isAscending)
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenBy(keySelector);
                    else
                        Enum = (Enum as IOrderedQueryable<TElement>).ThenByDescending(keySelector);
                }
                else if (Enum is IQueryable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IQueryable<TElement>).OrderBy(keySelector);
                    else
                        Enum = (Enum as IQueryable<TElement>).OrderByDescending(keySelector);
                }
                else if (Enum is IOrderedEnumerable<TElement>)
                {
                    if (isAscending)
                        Enum = (Enum as IOrderedEnumerable<TElement>).ThenBy(compiled);
                    else
                        Enum =
                  (Enum as IOrderedEnumerable<TElement>).ThenByDescending(compiled);
                }
                else
                {
                    if (isAscending)
                        Enum = Enum.OrderBy(compiled);
                    else
                        Enum = Enum.OrderByDescending(compiled);
                }
            }

            /// <summary>
            /// Rebuilds Items from scratch on every call. It adds a fixed group of nine sort
            /// columns, then three groups that depend on FileSystemSyncView.IsInitialized, then a
            /// GroupMarker from ColumnSource unless DisableDefaultSort is set. With IsInitialized
            /// true and a GroupMarker present, Items ends with 9 + 3 + 15 + 1 + 1 = 29 entries.
            /// With IsInitialized false and DisableDefaultSort true, it holds only the first nine.
            /// </summary>
            protected override void BuildColumns()
            {
                // Every entry is a new object, not shared with earlier builds. Unlike the lists
                // built by the other types in this file, this first group leaves out
                // PropertySortColumn itself. The boolean arguments go straight to each
                // constructor, and their meaning is fixed there.
                List<AppendResult> columns =
                new List<AppendResult>(new AppendResult[] {new FileIdOrdering<ItemType>(false, false, false, false),
                    new TitleCriterion<ItemType>(true, false, false, true),
                    new AlbumCriterion<ItemType>(true, false, false, true),
                    new GenreCriterion<ItemType>(true, false, false, true),
                    new AudioAuthorSortColumn<ItemType>(true, false, false, true),
                    new AudioLengthSortColumn<ItemType>(true, true, false, true),
                    new AudioTrackNumberSortColumn<ItemType>(true, true, false, false),
                    new AlbumAuthorSortRule<ItemType>(true, false, false, false),
                    new BitRateSortRule<ItemType>(true, true, false, false)});

                // The flag is read again before each of the three groups. All three groups are
                // added together unless IsInitialized changes while this method runs. The order of
                // the AddRange calls fixes where each entry sits in Items.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                    });
                }

                // Fifteen layout and schema columns, each given its own four flags. They follow
                // the grid group, so with the flag set they occupy indexes 12 to 26.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new MinimalGridColumns<ItemType>(false, false, false, true),
                    new BasicGridColumns<ItemType>(false, false, false, true),
                    new CompactColumnLayout<ItemType>(true, false, false, true),
                    new ExtendedColumnLayout<ItemType>(true, true, true, false),
                    new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                    new GroupedColumnLayout<ItemType>(true, true, false, true),
                    new ListColumnLayout<ItemType>(false, false, true, false),
                    new DetailColumnLayout<ItemType>(false, false, true, false),
                    new SimpleColumnLayout<ItemType>(false, false, false, false),
                    new CompactLayoutProvider<ItemType>(true, true, true, false),
                    new MinimalLayoutProvider<ItemType>(true, true, true, false),
                    new ArchiveTableSchema<ItemType>(true, true, false, false),
                    new AuditTableSchema<ItemType>(true, true, false, false),
                    new SummaryTableSchema<ItemType>(true, true, false, false),
                    new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                // CloneableColumn is the only entry here built with three flags, so its
                // three-argument constructor is used.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CloneableColumn<ItemType>(false, false, false),
                    });
                }

                // When this column's own DisableDefaultSort is true, neither step inside runs. The
                // children keep whatever DisableDefaultSort their constructors gave them, and no
                // GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        AppendResult current = column;
                        // AppendResult is a class, so setting the property through the loop
                        // variable changes the object held in the list.
                        current.DisableDefaultSort = false;
                    }

                    // A null ColumnSource skips the search and leaves the list as built so far.
                    if (ColumnSource != null)
                    {
                        // Only the first GroupMarker in ColumnSource.Columns is taken, and it goes
                        // at the end of the list. If there is none, nothing is added. The added
                        // object is the same instance ColumnSource holds, so both lists refer to
                        // it.
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            AppendResult current = column;
                            if (current is GroupMarker)
                            {
                                columns.Add(current);
                                break;
                            }
                        }
                    }
                }

                // Items is replaced with a new array, so later changes to the local list cannot
                // reach it, and the previous Items is discarded rather than merged.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type derived from FileListView9.MediaUriSortColumn whose InitializeColumns builds
        /// the fullest list in this file. The list has the ten base entries, PropertySortColumn
        /// among them, and all three grid column types.
        /// </summary>
        public class ExpandedGridColumns<ItemType> : FileListView9.MediaUriSortColumn<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateInstance. It passes no options, so the base
            /// constructor's defaults apply.
            /// </summary>
            public ExpandedGridColumns() : base() { }

            /// <summary>
            /// Three-option form. The values go unchanged, in the same order, to the base
            /// three-argument constructor.
            /// </summary>
            public ExpandedGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionD) { }

            /// <summary>
            /// Four-option form. All four values go, in order, to the base four-argument
            /// constructor.
            /// </summary>
            public ExpandedGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionC,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionC,
                                                                optionD) { }

            /// <summary>
            /// Returns a new instance made with the parameterless constructor, so none of this
            /// instance's options or Items are passed on to it.
            /// </summary>
            public override AppendResult CreateInstance() { return new ExpandedGridColumns<ItemType>(); }

            /// <summary>
            /// Follows the same steps as PropertySortColumn.BuildColumns, with PropertySortColumn
            /// added to the first group. With IsInitialized true and a GroupMarker in ColumnSource,
            /// Items gets 10 + 3 + 15 + 1 + 1 = 30 entries.
            /// </summary>
            protected override void InitializeColumns()
            {
                List<AppendResult> columns =
                new List<AppendResult>(new AppendResult[] {new FileIdOrdering<ItemType>(false, false, false, false),
                    new TitleCriterion<ItemType>(true, false, false, true),
                    new AlbumCriterion<ItemType>(true, false, false, true),
                    new GenreCriterion<ItemType>(true, false, false, true),
                    new AudioAuthorSortColumn<ItemType>(true, false, false, true),
                    new AudioLengthSortColumn<ItemType>(true, true, false, true),
                    new AudioTrackNumberSortColumn<ItemType>(true, true, false, false),
                    new AlbumAuthorSortRule<ItemType>(true, false, false, false),
                    new BitRateSortRule<ItemType>(true, true, false, false),
                    new PropertySortColumn<ItemType>(true, false, false, true)});

                // All three grid column types are added here, since ExpandedGridColumns is not one
                // of them.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new MinimalGridColumns<ItemType>(false, false, false, true),
                    new BasicGridColumns<ItemType>(false, false, false, true),
                    new CompactColumnLayout<ItemType>(true, false, false, true),
                    new ExtendedColumnLayout<ItemType>(true, true, true, false),
                    new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                    new GroupedColumnLayout<ItemType>(true, true, false, true),
                    new ListColumnLayout<ItemType>(false, false, true, false),
                    new DetailColumnLayout<ItemType>(false, false, true, false),
                    new SimpleColumnLayout<ItemType>(false, false, false, false),
                    new CompactLayoutProvider<ItemType>(true, true, true, false),
                    new MinimalLayoutProvider<ItemType>(true, true, true, false),
                    new ArchiveTableSchema<ItemType>(true, true, false, false),
                    new AuditTableSchema<ItemType>(true, true, false, false),
                    new SummaryTableSchema<ItemType>(true, true, false, false),
                    new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CloneableColumn<ItemType>(false, false, false),
                    });
                }

                // When DisableDefaultSort is false, each child is switched to false and the
                // GroupMarker search runs, as in the other build methods.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        AppendResult current = column;
                        current.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            AppendResult current = column;
                            if (current is GroupMarker)
                            {
                                columns.Add(current);
                                break;
                            }
                        }
                    }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Grid column type derived from FileListView9.FileIdEqualityFilter. It builds a child list
        /// like its two sibling grid types but leaves its own type out.
        /// </summary>
        public class CompactGridColumns<ItemType> : FileListView9.FileIdEqualityFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateInstance.
            /// </summary>
            public CompactGridColumns() : base() { }

            public CompactGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionD) { }

            public CompactGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionC,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionC,
                                                                optionD) { }

            /// <summary>
            /// Gives a new default instance rather than a copy, because the parameterless
            /// constructor receives none of this instance's flags.
            /// </summary>
            public override AppendResult CreateInstance() { return new CompactGridColumns<ItemType>(); }

            /// <summary>
            /// The first group again ends with PropertySortColumn. The grid group holds only
            /// WideGridColumns and TallGridColumns, so no CompactGridColumns is added to this list.
            /// With IsInitialized true and no GroupMarker, Items holds 10 + 2 + 15 + 1 = 28
            /// entries.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> columns =
                new List<AppendResult>(new AppendResult[] {new FileIdOrdering<ItemType>(false, false, false, false),
                    new TitleCriterion<ItemType>(true, false, false, true),
                    new AlbumCriterion<ItemType>(true, false, false, true),
                    new GenreCriterion<ItemType>(true, false, false, true),
                    new AudioAuthorSortColumn<ItemType>(true, false, false, true),
                    new AudioLengthSortColumn<ItemType>(true, true, false, true),
                    new AudioTrackNumberSortColumn<ItemType>(true, true, false, false),
                    new AlbumAuthorSortRule<ItemType>(true, false, false, false),
                    new BitRateSortRule<ItemType>(true, true, false, false),
                    new PropertySortColumn<ItemType>(true, false, false, true)});

                // Two grid entries instead of three, so every later entry in Items sits one index
                // earlier than in the lists that add all three grid types.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new MinimalGridColumns<ItemType>(false, false, false, true),
                    new BasicGridColumns<ItemType>(false, false, false, true),
                    new CompactColumnLayout<ItemType>(true, false, false, true),
                    new ExtendedColumnLayout<ItemType>(true, true, true, false),
                    new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                    new GroupedColumnLayout<ItemType>(true, true, false, true),
                    new ListColumnLayout<ItemType>(false, false, true, false),
                    new DetailColumnLayout<ItemType>(false, false, true, false),
                    new SimpleColumnLayout<ItemType>(false, false, false, false),
                    new CompactLayoutProvider<ItemType>(true, true, true, false),
                    new MinimalLayoutProvider<ItemType>(true, true, true, false),
                    new ArchiveTableSchema<ItemType>(true, true, false, false),
                    new AuditTableSchema<ItemType>(true, true, false, false),
                    new SummaryTableSchema<ItemType>(true, true, false, false),
                    new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CloneableColumn<ItemType>(false, false, false),
                    });
                }

                // Only runs when this column's DisableDefaultSort is false. Each child is then
                // forced to false and the first GroupMarker from ColumnSource is appended.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        AppendResult current = column;
                        current.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            AppendResult current = column;
                            if (current is GroupMarker)
                            {
                                columns.Add(current);
                                break;
                            }
                        }
                    }
                }

                // The new array replaces any Items from an earlier build.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Grid column type derived from FileListView9.FileIdOrderFilter. Its child list matches
        /// CompactGridColumns' list, except that CompactGridColumns is added in place of
        /// WideGridColumns.
        /// </summary>
        public class WideGridColumns<ItemType> : FileListView9.FileIdOrderFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateCopy.
            /// </summary>
            public WideGridColumns() : base() { }

            public WideGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionD) { }

            public WideGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionC,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionC,
                                                                optionD) { }

            /// <summary>
            /// Despite its name, this returns a fresh default instance. No flags or Items are taken
            /// from this object.
            /// </summary>
            public override AppendResult CreateCopy() { return new WideGridColumns<ItemType>(); }

            /// <summary>
            /// Builds ten base entries, then CompactGridColumns and TallGridColumns, so this list
            /// never holds a WideGridColumns. With IsInitialized true and a GroupMarker in
            /// ColumnSource, Items gets 10 + 2 + 15 + 1 + 1 = 29 entries.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> columns =
                new List<AppendResult>(new AppendResult[] {new FileIdOrdering<ItemType>(false, false, false, false),
                    new TitleCriterion<ItemType>(true, false, false, true),
                    new AlbumCriterion<ItemType>(true, false, false, true),
                    new GenreCriterion<ItemType>(true, false, false, true),
                    new AudioAuthorSortColumn<ItemType>(true, false, false, true),
                    new AudioLengthSortColumn<ItemType>(true, true, false, true),
                    new AudioTrackNumberSortColumn<ItemType>(true, true, false, false),
                    new AlbumAuthorSortRule<ItemType>(true, false, false, false),
                    new BitRateSortRule<ItemType>(true, true, false, false),
                    new PropertySortColumn<ItemType>(true, false, false, true)});

                // Leaving WideGridColumns out keeps each grid type from appearing in its own child
                // list.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new MinimalGridColumns<ItemType>(false, false, false, true),
                    new BasicGridColumns<ItemType>(false, false, false, true),
                    new CompactColumnLayout<ItemType>(true, false, false, true),
                    new ExtendedColumnLayout<ItemType>(true, true, true, false),
                    new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                    new GroupedColumnLayout<ItemType>(true, true, false, true),
                    new ListColumnLayout<ItemType>(false, false, true, false),
                    new DetailColumnLayout<ItemType>(false, false, true, false),
                    new SimpleColumnLayout<ItemType>(false, false, false, false),
                    new CompactLayoutProvider<ItemType>(true, true, true, false),
                    new MinimalLayoutProvider<ItemType>(true, true, true, false),
                    new ArchiveTableSchema<ItemType>(true, true, false, false),
                    new AuditTableSchema<ItemType>(true, true, false, false),
                    new SummaryTableSchema<ItemType>(true, true, false, false),
                    new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CloneableColumn<ItemType>(false, false, false),
                    });
                }

                // Skipped entirely when DisableDefaultSort is true, so no GroupMarker is appended
                // in that case.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        AppendResult current = column;
                        current.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            AppendResult current = column;
                            if (current is GroupMarker)
                            {
                                columns.Add(current);
                                break;
                            }
                        }
                    }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Grid column type derived from FileListView9.FileIdGroupFilter. Its child list has the
        /// other two grid types and no TallGridColumns.
        /// </summary>
        public class TallGridColumns<ItemType> : FileListView9.FileIdGroupFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateCopy.
            /// </summary>
            public TallGridColumns() : base() { }

            public TallGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionD) { }

            public TallGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionC,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionC,
                                                                optionD) { }

            /// <summary>
            /// Returns a new instance built with default options, not a copy of this one.
            /// </summary>
            public override AppendResult CreateCopy() { return new TallGridColumns<ItemType>(); }

            /// <summary>
            /// Builds the ten base entries, then CompactGridColumns and WideGridColumns, then the
            /// layout group and CloneableColumn. With IsInitialized false, only the ten base
            /// entries remain, plus a GroupMarker when DisableDefaultSort is false and ColumnSource
            /// has one.
            /// </summary>
            protected override void InitializeChildren()
            {
                List<AppendResult> columns =
                new List<AppendResult>(new AppendResult[] {new FileIdOrdering<ItemType>(false, false, false, false),
                    new TitleCriterion<ItemType>(true, false, false, true),
                    new AlbumCriterion<ItemType>(true, false, false, true),
                    new GenreCriterion<ItemType>(true, false, false, true),
                    new AudioAuthorSortColumn<ItemType>(true, false, false, true),
                    new AudioLengthSortColumn<ItemType>(true, true, false, true),
                    new AudioTrackNumberSortColumn<ItemType>(true, true, false, false),
                    new AlbumAuthorSortRule<ItemType>(true, false, false, false),
                    new BitRateSortRule<ItemType>(true, true, false, false),
                    new PropertySortColumn<ItemType>(true, false, false, true)});

                // Only the grid types other than TallGridColumns are added here.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new MinimalGridColumns<ItemType>(false, false, false, true),
                    new BasicGridColumns<ItemType>(false, false, false, true),
                    new CompactColumnLayout<ItemType>(true, false, false, true),
                    new ExtendedColumnLayout<ItemType>(true, true, true, false),
                    new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                    new GroupedColumnLayout<ItemType>(true, true, false, true),
                    new ListColumnLayout<ItemType>(false, false, true, false),
                    new DetailColumnLayout<ItemType>(false, false, true, false),
                    new SimpleColumnLayout<ItemType>(false, false, false, false),
                    new CompactLayoutProvider<ItemType>(true, true, true, false),
                    new MinimalLayoutProvider<ItemType>(true, true, true, false),
                    new ArchiveTableSchema<ItemType>(true, true, false, false),
                    new AuditTableSchema<ItemType>(true, true, false, false),
                    new SummaryTableSchema<ItemType>(true, true, false, false),
                    new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CloneableColumn<ItemType>(false, false, false),
                    });
                }

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        AppendResult current = column;
                        current.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            AppendResult current = column;
                            if (current is GroupMarker)
                            {
                                columns.Add(current);
                                break;
                            }
                        }
                    }
                }

                // The array assigned here is the complete child list. Nothing is carried over from
                // an earlier Items.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type derived from FileListView10.DateSort. Its child list is much shorter than
        /// those of the grid types and has none of the audio or title criteria.
        /// </summary>
        public class MinimalGridColumns<ItemType> : FileListView10.DateSort<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateEmpty.
            /// </summary>
            public MinimalGridColumns() : base() { }

            public MinimalGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionD) { }

            public MinimalGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionC,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionC,
                                                                optionD) { }

            /// <summary>
            /// Returns a new instance made with the parameterless constructor, with no options or
            /// Items from this one.
            /// </summary>
            public override AppendResult CreateEmpty() { return new MinimalGridColumns<ItemType>(); }

            /// <summary>
            /// Builds FileIdOrdering and the three grid column types unconditionally. The layout
            /// group then leaves out MinimalGridColumns itself, giving 14 entries. With
            /// IsInitialized true and no GroupMarker, Items holds 4 + 14 + 1 = 19 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                // Unlike in the other build methods, the grid types here do not depend on
                // FileSystemSyncView.IsInitialized. With the flag false, Items still has these
                // four entries.
                List<AppendResult> columns =
                new List<AppendResult>(new AppendResult[] {new FileIdOrdering<ItemType>(false, false, false, false),
                    new CompactGridColumns<ItemType>(true, false, false, false),
                    new WideGridColumns<ItemType>(true, false, false, false),
                    new TallGridColumns<ItemType>(true, true, false, false)});

                // Starts at BasicGridColumns, because MinimalGridColumns, first in the other
                // lists, is not added to its own list.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new BasicGridColumns<ItemType>(false, false, false, true),
                    new CompactColumnLayout<ItemType>(true, false, false, true),
                    new ExtendedColumnLayout<ItemType>(true, true, true, false),
                    new ReadOnlyColumnLayout<ItemType>(true, false, false, false),
                    new GroupedColumnLayout<ItemType>(true, true, false, true),
                    new ListColumnLayout<ItemType>(false, false, true, false),
                    new DetailColumnLayout<ItemType>(false, false, true, false),
                    new SimpleColumnLayout<ItemType>(false, false, false, false),
                    new CompactLayoutProvider<ItemType>(true, true, true, false),
                    new MinimalLayoutProvider<ItemType>(true, true, true, false),
                    new ArchiveTableSchema<ItemType>(true, true, false, false),
                    new AuditTableSchema<ItemType>(true, true, false, false),
                    new SummaryTableSchema<ItemType>(true, true, false, false),
                    new LegacyTableSchema<ItemType>(true, true, false, true),
                    });
                }

                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[] {
                    new CloneableColumn<ItemType>(false, false, false),
                    });
                }

                // Resets every child's DisableDefaultSort to false and appends ColumnSource's
                // first GroupMarker, but only while this column's DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                    {
                        AppendResult current = column;
                        current.DisableDefaultSort = false;
                    }

                    if (ColumnSource != null)
                    {
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            AppendResult current = column;
                            if (current is GroupMarker)
                            {
                                columns.Add(current);
                                break;
                            }
                        }
                    }
                }

                // Items receives the finished list as a new array.
                Items = columns.ToArray();
            }
        }

        public partial class BasicGridColumns<ItemType> : FileListView10.HiddenFilter<ItemType>
        {
            /// <summary>
            /// Parameterless form, used by CreateCopy. It relies on the base class defaults for
            /// every option.
            /// </summary>
            public BasicGridColumns() : base() {}

            /// <summary>
            /// Three-option form. The values are forwarded unchanged, in the same order, to
            /// FileListView10.HiddenFilter's three-argument constructor.
            /// </summary>
            public BasicGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionD) { }

            /// <summary>
            /// Four-option form, forwarding all four values in order to the base constructor.
            /// </summary>
            public BasicGridColumns(Boolean optionA,
                               Boolean optionB,
                               Boolean optionC,
                               Boolean optionD) : base(optionA,
                                                                optionB,
                                                                optionC,
                                                                optionD) { }

            /// <summary>
            /// Returns a fresh instance from the parameterless constructor, carrying over none of
            /// this instance's options.
            /// </summary>
            public override AppendResult CreateCopy() { return new BasicGridColumns<ItemType>(); }
        }
    }
}
