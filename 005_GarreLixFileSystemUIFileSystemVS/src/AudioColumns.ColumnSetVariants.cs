/*
 * Assembles ordered arrays of column objects for a list view and stores each one in the inherited
 * Items member. Each of the six ColumnSetVariant types follows the same build sequence. It starts
 * from four fixed columns and appends a larger group, then a CloneableColumnSet, each only when
 * FileSystemSyncView.IsInitialized is true. Unless the set's own DisableDefaultSort is set, it
 * then clears DisableDefaultSort on every collected column and borrows the first GroupMarker found
 * in ColumnSource. CurrentTableFilter is a group-only marker that adds no columns and forwards
 * Append calls to the AppendResult held in Next, handing over a cached sort parameter first. The
 * factory overrides build new instances with no constructor arguments, so flags passed to the
 * original's constructor are not passed to them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class AudioColumns : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class ColumnSetVariantA<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            #region Constructor
            /// <summary>
            /// Passes the sortable, filterable and hidden flags straight to the base column type;
            /// this constructor builds no columns itself.
            /// </summary>
            public ColumnSetVariantA(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            /// <summary>
            /// Four-flag form; the four booleans in the column entries below follow this same
            /// sortable, filterable, computed, hidden order when they target the variant types
            /// shown here.
            /// </summary>
            public ColumnSetVariantA(bool sortable, bool filterable, bool computed, bool hidden)
                : base(sortable, filterable, computed, hidden)
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// Returns a new ColumnSetVariantA made with no arguments, not a copy of this instance,
            /// so the flags given to this object are not passed along.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new AudioColumns.ColumnSetVariantA<ItemType>();
            }
            /// <summary>
            /// Builds the array in a fixed order: four base columns, then fifteen more plus a
            /// CloneableColumnSet when IsInitialized is true, then at most one borrowed
            /// GroupMarker. Worked example: with IsInitialized true, DisableDefaultSort false and a
            /// ColumnSource holding a GroupMarker, Items gets 4 + 15 + 1 + 1 = 21 entries. With
            /// IsInitialized false and a null ColumnSource it holds only the 4 base columns.
            /// </summary>
            protected override void BuildColumns()
            {
                // These four lead every variant's list, so they always occupy the first four slots
                // of Items.
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
                    new AudioColumns.ColumnKindA<ItemType>(false, false, false, false)
                    ,new AudioColumns.ColumnKindB<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindC<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)
                });
                // The second group nests the sibling sets ColumnSetVariantC through F as ordinary
                // entries; neither A nor B appears in it.
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.ColumnKindE<ItemType>(false, false, false, true)
                        ,new AudioColumns.ColumnKindF<ItemType>(false, false, false, true)
                        ,new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true)
                        ,new AudioColumns.ColumnKindH<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnKindI<ItemType>(true, false, false, false)
                        ,new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true)
                        ,new AudioColumns.ColumnKindK<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindL<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindM<ItemType>(false, false, false, false)
                        ,new AudioColumns.ColumnKindN<ItemType>(true, true, true, false)
                        ,new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnSetVariantC<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantD<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantE<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantF<ItemType>(true, true, false, true)
                    });
                }
                // Checked separately after the group above, so when both checks pass the
                // CloneableColumnSet comes after ColumnSetVariantF at the end of that group.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.CloneableColumnSet<ItemType>(false,false,false)
                    });
                }
                // DisableDefaultSort is this set's own inherited flag. When it is false, every
                // column collected so far gets false as well. When it is true, the loop and the
                // GroupMarker search are both skipped, and the columns keep the value they were
                // constructed with.
                if (!DisableDefaultSort)
                {
                    foreach (var item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource skips the search. Otherwise only the first GroupMarker
                    // in ColumnSource.Columns is appended, and the break ends the scan, so a
                    // source with several markers still contributes one. It is added after the
                    // loop above, which therefore does not change its DisableDefaultSort.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                // The same object that ColumnSource holds is added, so that marker
                                // becomes shared between the two collections.
                                columns.Add(item);
                                break;
                            }
                }
                // ToArray gives Items its own array in insertion order, so later changes to the
                // local list would not reach it.
                Items = columns.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Same build sequence as ColumnSetVariantA, but derived from TemporaryFlagColumn and with
        /// a parameterless constructor.
        /// </summary>
        public class ColumnSetVariantB<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            #region Constructor
            /// <summary>
            /// Parameterless form, the one CreateInstance below calls.
            /// </summary>
            public ColumnSetVariantB()
                : base()
            {
            }
            public ColumnSetVariantB(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            public ColumnSetVariantB(bool sortable, bool filterable, bool computed, bool hidden)
                : base(sortable, filterable, computed, hidden)
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// Returns a fresh default-constructed set rather than a copy of this one.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new AudioColumns.ColumnSetVariantB<ItemType>();
            }
            /// <summary>
            /// With IsInitialized true and DisableDefaultSort false, Items holds 4 + 15 + 1 = 20
            /// entries, or 21 when ColumnSource supplies a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
                    new AudioColumns.ColumnKindA<ItemType>(false, false, false, false)
                    ,new AudioColumns.ColumnKindB<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindC<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)
                });
                // The group below is identical to ColumnSetVariantA's, including the nested
                // variants C, D, E and F.
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.ColumnKindE<ItemType>(false, false, false, true)
                        ,new AudioColumns.ColumnKindF<ItemType>(false, false, false, true)
                        ,new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true)
                        ,new AudioColumns.ColumnKindH<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnKindI<ItemType>(true, false, false, false)
                        ,new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true)
                        ,new AudioColumns.ColumnKindK<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindL<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindM<ItemType>(false, false, false, false)
                        ,new AudioColumns.ColumnKindN<ItemType>(true, true, true, false)
                        ,new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnSetVariantC<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantD<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantE<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantF<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.CloneableColumnSet<ItemType>(false,false,false)
                    });
                }
                // When this flag is true, no column's DisableDefaultSort is touched and no
                // GroupMarker is borrowed.
                if (!DisableDefaultSort)
                {
                    foreach (var item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    // Only the first GroupMarker is taken; the scan stops there.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                }
                // The array is built from the list in the order of the steps above.
                Items = columns.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Column set on DateSortRule. Its second group has fourteen entries because it lists
        /// ColumnSetVariantD, E and F but not itself.
        /// </summary>
        public class ColumnSetVariantC<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            #region Constructor
            public ColumnSetVariantC()
                : base()
            {
            }
            public ColumnSetVariantC(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            public ColumnSetVariantC(bool sortable, bool filterable, bool computed, bool hidden)
                : base(sortable, filterable, computed, hidden)
            {
            }
            #endregion

            #region Methods
            public override AppendResult CreateInstance()
            {
                return new AudioColumns.ColumnSetVariantC<ItemType>();
            }
            /// <summary>
            /// Full case: 4 base + 14 + 1 CloneableColumnSet = 19 entries, or 20 when a GroupMarker
            /// is borrowed from ColumnSource.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
                    new AudioColumns.ColumnKindA<ItemType>(false, false, false, false)
                    ,new AudioColumns.ColumnKindB<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindC<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)
                });
                // ColumnSetVariantC is left out here, so a C set never nests another C directly.
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.ColumnKindE<ItemType>(false, false, false, true)
                        ,new AudioColumns.ColumnKindF<ItemType>(false, false, false, true)
                        ,new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true)
                        ,new AudioColumns.ColumnKindH<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnKindI<ItemType>(true, false, false, false)
                        ,new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true)
                        ,new AudioColumns.ColumnKindK<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindL<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindM<ItemType>(false, false, false, false)
                        ,new AudioColumns.ColumnKindN<ItemType>(true, true, true, false)
                        ,new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnSetVariantD<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantE<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantF<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.CloneableColumnSet<ItemType>(false,false,false)
                    });
                }
                // A true DisableDefaultSort leaves every column's own setting as constructed.
                if (!DisableDefaultSort)
                {
                    foreach (var item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    // A null ColumnSource means no marker is appended; a source with no
                    // GroupMarker gives the same result.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                }
                Items = columns.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Column set on CompressedFilter; its factory override is CreateNew rather than
        /// CreateInstance, matching the base it derives from.
        /// </summary>
        public class ColumnSetVariantD<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            #region Constructor
            public ColumnSetVariantD()
                : base()
            {
            }
            public ColumnSetVariantD(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            public ColumnSetVariantD(bool sortable, bool filterable, bool computed, bool hidden)
                : base(sortable, filterable, computed, hidden)
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// Builds a new instance with no arguments; nothing from this instance is copied
            /// across.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new AudioColumns.ColumnSetVariantD<ItemType>();
            }
            /// <summary>
            /// Same totals as ColumnSetVariantC: 19 entries, or 20 with a borrowed GroupMarker,
            /// when IsInitialized is true.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
                    new AudioColumns.ColumnKindA<ItemType>(false, false, false, false)
                    ,new AudioColumns.ColumnKindB<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindC<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)
                });
                // Leaves out ColumnSetVariantD and lists C, E and F, so each variant lists all of
                // C–F except itself.
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.ColumnKindE<ItemType>(false, false, false, true)
                        ,new AudioColumns.ColumnKindF<ItemType>(false, false, false, true)
                        ,new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true)
                        ,new AudioColumns.ColumnKindH<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnKindI<ItemType>(true, false, false, false)
                        ,new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true)
                        ,new AudioColumns.ColumnKindK<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindL<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindM<ItemType>(false, false, false, false)
                        ,new AudioColumns.ColumnKindN<ItemType>(true, true, true, false)
                        ,new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnSetVariantC<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantE<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantF<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.CloneableColumnSet<ItemType>(false,false,false)
                    });
                }
                // The reset to false only runs when this set's own flag is false.
                if (!DisableDefaultSort)
                {
                    foreach (var item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                }
                Items = columns.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Column set on ChecksumSort, built by the same steps as the other variants.
        /// </summary>
        public class ColumnSetVariantE<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            #region Constructor
            public ColumnSetVariantE()
                : base()
            {
            }
            public ColumnSetVariantE(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            public ColumnSetVariantE(bool sortable, bool filterable, bool computed, bool hidden)
                : base(sortable, filterable, computed, hidden)
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// Creates a fresh instance; constructor flags are not carried over.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new AudioColumns.ColumnSetVariantE<ItemType>();
            }
            /// <summary>
            /// With IsInitialized true the list gets 4 + 14 + 1 entries before any GroupMarker is
            /// considered.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
                    new AudioColumns.ColumnKindA<ItemType>(false, false, false, false)
                    ,new AudioColumns.ColumnKindB<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindC<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)
                });
                // Leaves out ColumnSetVariantE and lists C, D and F.
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.ColumnKindE<ItemType>(false, false, false, true)
                        ,new AudioColumns.ColumnKindF<ItemType>(false, false, false, true)
                        ,new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true)
                        ,new AudioColumns.ColumnKindH<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnKindI<ItemType>(true, false, false, false)
                        ,new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true)
                        ,new AudioColumns.ColumnKindK<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindL<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindM<ItemType>(false, false, false, false)
                        ,new AudioColumns.ColumnKindN<ItemType>(true, true, true, false)
                        ,new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnSetVariantC<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantD<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantF<ItemType>(true, true, false, true)
                    });
                }
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.CloneableColumnSet<ItemType>(false,false,false)
                    });
                }
                if (!DisableDefaultSort)
                {
                    foreach (var item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    // The first GroupMarker found is added last, after the CloneableColumnSet.
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                }
                Items = columns.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Column set on LastWriteRule. Its build override is named BuildSteps rather than
        /// BuildColumns, but the body follows the same sequence.
        /// </summary>
        public class ColumnSetVariantF<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
            #region Constructor
            public ColumnSetVariantF()
                : base()
            {
            }
            public ColumnSetVariantF(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            public ColumnSetVariantF(bool sortable, bool filterable, bool computed, bool hidden)
                : base(sortable, filterable, computed, hidden)
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// Returns a fresh instance built with no arguments.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new AudioColumns.ColumnSetVariantF<ItemType>();
            }
            /// <summary>
            /// Runs wherever LastWriteRule calls BuildSteps. The result is 19 entries, or 20 with a
            /// borrowed GroupMarker, when IsInitialized is true.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[]{
                    new AudioColumns.ColumnKindA<ItemType>(false, false, false, false)
                    ,new AudioColumns.ColumnKindB<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindC<ItemType>(true, false, false, false)
                    ,new AudioColumns.ColumnKindD<ItemType>(true, true, false, false)
                });
                // The sibling sets nest ColumnSetVariantF with the fourth flag, hidden, set to
                // true; this list carries C, D and E with that flag false.
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.ColumnKindE<ItemType>(false, false, false, true)
                        ,new AudioColumns.ColumnKindF<ItemType>(false, false, false, true)
                        ,new AudioColumns.ArchiveRuleSet<ItemType>(true, false, false, true)
                        ,new AudioColumns.ColumnKindH<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnKindI<ItemType>(true, false, false, false)
                        ,new AudioColumns.CacheRuleSet<ItemType>(true, true, false, true)
                        ,new AudioColumns.ColumnKindK<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindL<ItemType>(false, false, true, false)
                        ,new AudioColumns.ColumnKindM<ItemType>(false, false, false, false)
                        ,new AudioColumns.ColumnKindN<ItemType>(true, true, true, false)
                        ,new AudioColumns.CodecSortColumn<ItemType>(true, true, true, false)
                        ,new AudioColumns.ColumnSetVariantC<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantD<ItemType>(true, true, false, false)
                        ,new AudioColumns.ColumnSetVariantE<ItemType>(true, true, false, false)
                    });
                }
                if (FileSystemSyncView.IsInitialized)    
                {
                    columns.AddRange(new AppendResult[]{
                        new AudioColumns.CloneableColumnSet<ItemType>(false,false,false)
                    });
                }
                // The marker search sits inside this check, so setting DisableDefaultSort also
                // stops a GroupMarker from being added.
                if (!DisableDefaultSort)
                {
                    foreach (var item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult item in ColumnSource.Columns)
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                }
                // The array is ordered as the steps above added entries.
                Items = columns.ToArray();
            }
            #endregion
        }

        /// <summary>
        /// Column entry on ArchiveSort. Every variant above appends one, using the three-flag
        /// constructor with sortable, filterable and hidden all false.
        /// </summary>
        public class CloneableColumnSet<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
            #region Constructor
            public CloneableColumnSet()
                : base()
            {
            }
            public CloneableColumnSet(bool sortable, bool filterable, bool hidden)
                : base(sortable, filterable, hidden)
            {
            }
            #endregion

            #region Methods
            public override AppendResult CreateNew()
            {
                return new AudioColumns.CloneableColumnSet<ItemType>();
            }
            public override AppendResult CloneWithSet()
            {
                AppendResult result = base.CloneWithSet();
                (result as AudioColumns.CloneableColumnSet<ItemType>).@set = @set;
                return result;
            }
            #endregion
        }

        /// <summary>
        /// A GroupMarker that contributes no columns of its own. It marks itself group-only and,
        /// when asked to append, hands the enumerable to the AppendResult in Next. Because the
        /// column sets borrow the first GroupMarker from ColumnSource, an instance of this type can
        /// end up last in another set's Items.
        /// </summary>
        public class CurrentTableFilter<ItemType> : GroupMarker
        {
            #region Properties
            /// <summary>
            /// A constant string returned the same way for every instance; no state affects it.
            /// </summary>
            public override string TableKey  { get { return "__105561478"; } }
            #endregion

            #region Data members
            /// <summary>
            /// Backing field for Next. While it is null, every Append overload reports success with
            /// a null result and leaves Enum unchanged.
            /// </summary>
            private AppendResult next = null;
            #endregion

            #region Constructor
            public CurrentTableFilter()
            {
                // Set in the constructor, so every instance starts as group-only, including those
                // made by CreateInstance.
                IsGroupOnly = true;
            }
            #endregion

            #region AppendResult Members
            public override string Name { get { return "CurrentTable"; } }
            /// <summary>
            /// Like TableKey, Name and Property are fixed strings with no per-instance state.
            /// </summary>
            public override string Property { get { return "__1879299157"; } }
            /// <summary>
            /// The only settable member here; assigning it links this filter to the step that does
            /// the appending.
            /// </summary>
            public override AppendResult Next { get { return next; } set { next = value; } }
            /// <summary>
            /// The new filter starts with Next null; the chain is not copied.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new AudioColumns.CurrentTableFilter<ItemType>();
            }
            #endregion

            #region Methods

            /// <summary>
            /// Runs one Append, then follows the chain. If the returned result has a Continuation
            /// and the append succeeded, that continuation's ApplyNext runs on the same Enum.
            /// success ends as the value from the last step run, so a failure stops the chain and
            /// is passed back to the caller.
            /// </summary>
            public override void ApplyNext<T>(ref IEnumerable<T> Enum, out bool success)
            {
                AppendResult result;
                Append(ref Enum, out result, out success);
                if (result != null && result.Continuation != null && success)
                    result.Continuation.ApplyNext(ref Enum, out success);
            }

            /// <summary>
            /// Shorthand with no sort direction: passes null as sortAscending to the overload
            /// below.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool success)
            {
                Append(ref Enum, null, out result, out success);
            }

            /// <summary>
            /// The defaults make the out parameters valid even without a Next: success is true and
            /// result is null. With a Next, its cached parameter is replaced by this filter's own
            /// and its cached expression is cleared before delegating. Next therefore starts from
            /// this filter's parameter with no cached expression, and its result and success
            /// replace the defaults.
            /// </summary>
            public override void Append<T>(ref IEnumerable<T> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedExpression = null;
                    Next.Append(ref Enum, sortAscending, out result, out success);
                }
            }

            /// <summary>
            /// Same as the overload above, except that Next receives the caller's parameter instead
            /// of this filter's cached one; delegation still goes through the four-argument Append.
            /// </summary>
            public override void Append<T>(System.Linq.Expressions.ParameterExpression parameter, System.Linq.Expressions.Expression expression,
                ref IEnumerable<T> Enum, bool? sortAscending, out AppendResult result, out bool success)
            {
                success = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedExpression = null;
                    Next.Append(ref Enum, sortAscending, out result, out success);
                }
            }
            /// <summary>
            /// Left empty: this marker adds no columns, unlike the column sets above.
            /// </summary>
            protected override void BuildColumns()
            {
            }
            #endregion
        }

        #region Delegates
        /// <summary>
        /// These delegate types are private, so only code inside AudioColumns can use them.
        /// </summary>
        private delegate SortableItemList2 ItemGroupProducer();
        private delegate int CountProvider();
        private delegate void IndexRangeAction(int start, int end);
        private delegate void AddPageHandler(SortableItemList2 page);
        #endregion
    }
}
