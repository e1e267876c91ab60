/*
 * Nested generic column-set classes assemble the ordered list of AppendResult entries that a grid
 * set exposes through Items, and a group-only step forwards query building to another node. Each
 * builder starts from the same nine base entries. When FileSystemSyncView.IsInitialized is true it
 * appends a longer extended block and then an ExtendedSortRuleP. When the set's DisableDefaultSort
 * is false, it clears that flag on every built entry and appends the first GroupMarker found in
 * ColumnSource.Columns. Apart from DefaultColumnSet, each builder's extended block lists the other
 * set types but never its own type. CurrentTableStep hands its parameter expression to Next,
 * clears Next's filter, delegates Append, and Resolve then runs any Continuation of the result.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Documents;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class AppInfoGrid : DependencyObject, IPagedDocument
    {
        #region RECORD
        public partial class DefaultColumnSet<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            /// <summary>
            /// Rebuilds Items from scratch on each call, so whatever Items held before is replaced
            /// by the array built here.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                // These nine entries are added whatever the sync view's state is, and they always
                // come first in Items in exactly this order.
                AppendResult[] baseColumns =
                    {
                       new BaseSortRuleA<ItemType>(false,false,false,false),
                       new AppTitleSorter<ItemType>(true,false,false,true),
                       new AppVersionSorter<ItemType>(true,false,false,true),
                       new BaseSortRuleD<ItemType>(true,false,false,false),
                       new BaseSortRuleE<ItemType>(true,false,false,false),
                       new DownloadsItem<ItemType>(true,false,false,true),
                       new AppRuntimeTypeRule<ItemType>(true,false,false,true),
                       new AppRuntimeVersionRule<ItemType>(true,false,false,true),
                       new SortableColumn<ItemType>(true,false,false,true),
                    };
                // The fixed-size array is copied into a list because further entries may be
                // appended below.
                columns = new List<AppendResult>(baseColumns);
                // The extended block depends on the sync view being initialized; when it is not,
                // only the base entries and possibly a group marker remain. For this set the block
                // adds fifteen entries, including all four of ExtendedColumnSet, CompactColumnSet,
                // AdminItem and ExtendedSortRuleO.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                               new DetailColumnSet<ItemType>(false, false, false, true),
                               new CreatedColumn<ItemType>(false, false, false, true),
                               new AccessColumn<ItemType>(true, false, false, true),
                               new CompactColumnSet2<ItemType>(true, true, true, false),
                               new CountColumn<ItemType>(true, false, false, false),
                               new CompressedFolderItem<ItemType>(true, true, false, true),
                               new CompactMenuBuilder<ItemType>(false, false, true, false),
                               new DetailMenuBuilder<ItemType>(false, false, true, false),
                               new ExtendedSortRuleI<ItemType>(false, false, false, false),
                               new ExtendedSortRuleJ<ItemType>(true, true, true, false),
                               new DefaultCatalog<ItemType>(true, true, true, false),
                               new ExtendedColumnSet<ItemType>(true, true, false, false),
                           new CompactColumnSet<ItemType>(true, true, false, false),
                           new AdminItem<ItemType>(true, true, false, false),
                           new ExtendedSortRuleO<ItemType>(true, true, false, true),
                    });
                }
                // Tested again after the extended block, so when the view is initialized
                // ExtendedSortRuleP is the last built entry, placed after every extended entry. It
                // uses the three-flag constructor, unlike the other entries.
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new ExtendedSortRuleP<ItemType>(false, false, false));
                }
                // This set's own DisableDefaultSort controls both steps below. When it is true,
                // each entry keeps the DisableDefaultSort value its constructor produced and no
                // group marker is appended.
                if (!DisableDefaultSort)
                {

                    // Runs before the group marker is appended, so only entries created here are
                    // reset and the marker's own flag is left as it is.
                    foreach (AppendResult item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    // With no ColumnSource, the list ends with the built entries and no group
                    // marker.
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            // The break means only the first GroupMarker in ColumnSource.Columns
                            // is appended, even if several exist. When there is none, nothing is
                            // added.
                            if (item is GroupMarker)
                            {
                                // Adds the same GroupMarker object that ColumnSource.Columns
                                // holds, not a new one.
                                columns.Add(item);
                                break;
                            }
                        }
                    }
                }
                // ToArray copies the list, so Items does not change if the local list would later
                // change. Example: initialized view, DisableDefaultSort false and a marker present
                // gives 9 + 15 + 1 + 1 = 26 entries. An uninitialized view with no ColumnSource
                // gives 9.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builds a column list like DefaultColumnSet's, except that its extended block leaves out
        /// ExtendedColumnSet itself.
        /// </summary>
        public class ExtendedColumnSet<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            public ExtendedColumnSet() : base()
            {
            }
            /// <summary>
            /// Both flag constructors pass their arguments to the base class unchanged, and this
            /// class keeps no state of its own.
            /// </summary>
            public ExtendedColumnSet(bool firstFlag,
            bool secondFlag,
            bool lastFlag)
            : base(firstFlag, secondFlag, lastFlag)
            {
            }
            public ExtendedColumnSet(bool firstFlag,
            bool secondFlag,
            bool thirdFlag,
            bool lastFlag)
          : base(firstFlag, secondFlag, thirdFlag, lastFlag)
            {
            }
            /// <summary>
            /// Builds the new object with the parameterless constructor, so the flag values passed
            /// to this instance are not handed on to it.
            /// </summary>
            public override AppendResult CreateInstance()
            {
                return new ExtendedColumnSet<ItemType>();
            }
            /// <summary>
            /// The only difference from DefaultColumnSet is that ExtendedColumnSet is missing from
            /// the extended block, so an initialized view yields 9 + 14 + 1 = 24 built entries,
            /// plus one if a group marker is found.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult[] baseColumns =
                    {
                       new BaseSortRuleA<ItemType>(false,false,false,false),
                       new AppTitleSorter<ItemType>(true,false,false,true),
                       new AppVersionSorter<ItemType>(true,false,false,true),
                       new BaseSortRuleD<ItemType>(true,false,false,false),
                       new BaseSortRuleE<ItemType>(true,false,false,false),
                       new DownloadsItem<ItemType>(true,false,false,true),
                       new AppRuntimeTypeRule<ItemType>(true,false,false,true),
                       new AppRuntimeVersionRule<ItemType>(true,false,false,true),
                       new SortableColumn<ItemType>(true,false,false,true),
                    };
                columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                               new DetailColumnSet<ItemType>(false, false, false, true),
                               new CreatedColumn<ItemType>(false, false, false, true),
                               new AccessColumn<ItemType>(true, false, false, true),
                               new CompactColumnSet2<ItemType>(true, true, true, false),
                               new CountColumn<ItemType>(true, false, false, false),
                               new CompressedFolderItem<ItemType>(true, true, false, true),
                               new CompactMenuBuilder<ItemType>(false, false, true, false),
                               new DetailMenuBuilder<ItemType>(false, false, true, false),
                               new ExtendedSortRuleI<ItemType>(false, false, false, false),
                               new ExtendedSortRuleJ<ItemType>(true, true, true, false),
                               new DefaultCatalog<ItemType>(true, true, true, false),
                               new CompactColumnSet<ItemType>(true, true, false, false),
                           new AdminItem<ItemType>(true, true, false, false),
                           new ExtendedSortRuleO<ItemType>(true, true, false, true),
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new ExtendedSortRuleP<ItemType>(false, false, false));
                }
                // Same rule as the other builders: the reset and the marker lookup happen only
                // while this set's DisableDefaultSort is false.
                if (!DisableDefaultSort)
                {

                    foreach (AppendResult item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builds a column list like DefaultColumnSet's, except that its extended block leaves out
        /// CompactColumnSet itself.
        /// </summary>
        public class CompactColumnSet<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            public CompactColumnSet() : base()
            {
            }
            public CompactColumnSet(bool firstFlag,
            bool secondFlag,
            bool lastFlag)
            : base(firstFlag, secondFlag, lastFlag)
            {
            }
            /// <summary>
            /// The four-flag form is the one the builders in this file call, for example with true,
            /// true, false, false.
            /// </summary>
            public CompactColumnSet(bool firstFlag,
            bool secondFlag,
            bool thirdFlag,
            bool lastFlag)
            : base(
            firstFlag, secondFlag, thirdFlag, lastFlag)
            {
            }

            /// <summary>
            /// Returns a fresh instance built with the parameterless constructor, so no flags or
            /// built columns are copied from this one.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new CompactColumnSet<ItemType>();
            }
            /// <summary>
            /// Same steps as the other builders. The extended block here has fourteen entries and
            /// lacks CompactColumnSet, so the entry that follows DefaultCatalog is
            /// ExtendedColumnSet.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult[] baseColumns =
                    {
                       new BaseSortRuleA<ItemType>(false,false,false,false),
                       new AppTitleSorter<ItemType>(true,false,false,true),
                       new AppVersionSorter<ItemType>(true,false,false,true),
                       new BaseSortRuleD<ItemType>(true,false,false,false),
                       new BaseSortRuleE<ItemType>(true,false,false,false),
                       new DownloadsItem<ItemType>(true,false,false,true),
                       new AppRuntimeTypeRule<ItemType>(true,false,false,true),
                       new AppRuntimeVersionRule<ItemType>(true,false,false,true),
                       new SortableColumn<ItemType>(true,false,false,true),
                    };
                columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                               new DetailColumnSet<ItemType>(false, false, false, true),
                               new CreatedColumn<ItemType>(false, false, false, true),
                               new AccessColumn<ItemType>(true, false, false, true),
                               new CompactColumnSet2<ItemType>(true, true, true, false),
                               new CountColumn<ItemType>(true, false, false, false),
                               new CompressedFolderItem<ItemType>(true, true, false, true),
                               new CompactMenuBuilder<ItemType>(false, false, true, false),
                               new DetailMenuBuilder<ItemType>(false, false, true, false),
                               new ExtendedSortRuleI<ItemType>(false, false, false, false),
                               new ExtendedSortRuleJ<ItemType>(true, true, true, false),
                               new DefaultCatalog<ItemType>(true, true, true, false),
                               new ExtendedColumnSet<ItemType>(true, true, false, false),
                           new AdminItem<ItemType>(true, true, false, false),
                           new ExtendedSortRuleO<ItemType>(true, true, false, true),
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new ExtendedSortRuleP<ItemType>(false, false, false));
                }
                if (!DisableDefaultSort)
                {

                    foreach (AppendResult item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items ends up with 24 built entries for an initialized view, or 9 otherwise,
                // plus at most one group marker.
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builds a column list like DefaultColumnSet's, except that its extended block leaves out
        /// AdminItem itself.
        /// </summary>
        public class AdminItem<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            public AdminItem() : base()
            {
            }

            public AdminItem(bool firstFlag,
            bool secondFlag,
            bool lastFlag)
            : base(firstFlag, secondFlag, lastFlag)
            {
            }
            public AdminItem(bool firstFlag,
            bool secondFlag,
            bool thirdFlag,
            bool lastFlag)
            : base(
            firstFlag, secondFlag, thirdFlag, lastFlag)
            {
            }
            /// <summary>
            /// Returns a fresh instance from the parameterless constructor, so no flag values carry
            /// over.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new AdminItem<ItemType>();
            }
            /// <summary>
            /// Same sequence as the other builders. The extended block lacks AdminItem, so
            /// CompactColumnSet is followed directly by ExtendedSortRuleO.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                AppendResult[] baseColumns =
                {
                           new BaseSortRuleA<ItemType>(false, false, false, false),
                           new AppTitleSorter<ItemType>(true, false, false, true),
                           new AppVersionSorter<ItemType>(true, false, false, true),
                           new BaseSortRuleD<ItemType>(true, false, false, false),
                           new BaseSortRuleE<ItemType>(true, false, false, false),
                           new DownloadsItem<ItemType>(true, false, false, true),
                           new AppRuntimeTypeRule<ItemType>(true, false, false, true),
                           new AppRuntimeVersionRule<ItemType>(true, false, false, true),
                           new SortableColumn<ItemType>(true, false, false, true),
                        };
                columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                           new DetailColumnSet<ItemType>(false, false, false, true),
                           new CreatedColumn<ItemType>(false, false, false, true),
                           new AccessColumn<ItemType>(true, false, false, true),
                           new CompactColumnSet2<ItemType>(true, true, true, false),
                           new CountColumn<ItemType>(true, false, false, false),
                           new CompressedFolderItem<ItemType>(true, true, false, true),
                           new CompactMenuBuilder<ItemType>(false, false, true, false),
                           new DetailMenuBuilder<ItemType>(false, false, true, false),
                           new ExtendedSortRuleI<ItemType>(false, false, false, false),
                           new ExtendedSortRuleJ<ItemType>(true, true, true, false),
                           new DefaultCatalog<ItemType>(true, true, true, false),
                           new ExtendedColumnSet<ItemType>(true, true, false, false),
                       new CompactColumnSet<ItemType>(true, true, false, false),
                       new ExtendedSortRuleO<ItemType>(true, true, false, true),
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new ExtendedSortRuleP<ItemType>(false, false, false));
                }
                // Only while DisableDefaultSort is false are the built entries reset and the first
                // group marker from ColumnSource appended.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                    }
                }
                Items = columns.ToArray();
            }
        }
        /// <summary>
        /// Builds a column list like DefaultColumnSet's, except that its extended block leaves out
        /// ExtendedSortRuleO itself. The work is done in the BuildSteps override rather than
        /// BuildColumns.
        /// </summary>
        public class ExtendedSortRuleO<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
            public ExtendedSortRuleO() : base()
            {
            }
            public ExtendedSortRuleO(bool firstFlag,
            bool secondFlag,
            bool lastFlag)
            : base(firstFlag, secondFlag, lastFlag)
            {
            }
            public ExtendedSortRuleO(bool firstFlag,
            bool secondFlag,
            bool thirdFlag,
            bool lastFlag)
            : base(
            firstFlag, secondFlag, thirdFlag, lastFlag)
            {
            }

            /// <summary>
            /// Returns a fresh instance from the parameterless constructor, so no flag values carry
            /// over.
            /// </summary>
            public override AppendResult CreateNew()
            {
                return new ExtendedSortRuleO<ItemType>();
            }
            /// <summary>
            /// Follows the same order as the BuildColumns builders: base entries, extended block
            /// without ExtendedSortRuleO (so AdminItem is the last extended entry),
            /// ExtendedSortRuleP, then the optional reset and group marker.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> columns;
                AppendResult[] baseColumns =
                    {
                       new BaseSortRuleA<ItemType>(false,false,false,false),
                       new AppTitleSorter<ItemType>(true,false,false,true),
                       new AppVersionSorter<ItemType>(true,false,false,true),
                       new BaseSortRuleD<ItemType>(true,false,false,false),
                       new BaseSortRuleE<ItemType>(true,false,false,false),
                       new DownloadsItem<ItemType>(true,false,false,true),
                       new AppRuntimeTypeRule<ItemType>(true,false,false,true),
                       new AppRuntimeVersionRule<ItemType>(true,false,false,true),
                       new SortableColumn<ItemType>(true,false,false,true),
                    };
                columns = new List<AppendResult>(baseColumns);
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.AddRange(new AppendResult[]
                    {
                               new DetailColumnSet<ItemType>(false, false, false, true),
                               new CreatedColumn<ItemType>(false, false, false, true),
                               new AccessColumn<ItemType>(true, false, false, true),
                               new CompactColumnSet2<ItemType>(true, true, true, false),
                               new CountColumn<ItemType>(true, false, false, false),
                               new CompressedFolderItem<ItemType>(true, true, false, true),
                               new CompactMenuBuilder<ItemType>(false, false, true, false),
                               new DetailMenuBuilder<ItemType>(false, false, true, false),
                               new ExtendedSortRuleI<ItemType>(false, false, false, false),
                               new ExtendedSortRuleJ<ItemType>(true, true, true, false),
                               new DefaultCatalog<ItemType>(true, true, true, false),
                               new ExtendedColumnSet<ItemType>(true, true, false, false),
                           new CompactColumnSet<ItemType>(true, true, false, false),
                           new AdminItem<ItemType>(true, true, false, false),
                    });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    columns.Add(new ExtendedSortRuleP<ItemType>(false, false, false));
                }
                if (!DisableDefaultSort)
                {

                    foreach (AppendResult item in columns)
                    {
                        item.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                    {
                        foreach (AppendResult item in ColumnSource.Columns)
                        {
                            if (item is GroupMarker)
                            {
                                columns.Add(item);
                                break;
                            }
                        }
                    }
                }
                // Items receives 24 built entries when the view is initialized, or 9 when it is
                // not, plus at most one group marker.
                Items = columns.ToArray();
            }
        }
        public class ExtendedSortRuleP<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
            public ExtendedSortRuleP() : base()
            {
            }

            /// <summary>
            /// Only a three-flag constructor is offered, which matches how the builders create this
            /// entry with false, false, false.
            /// </summary>
            public ExtendedSortRuleP(bool firstFlag,
            bool secondFlag,
            bool lastFlag)
            : base(firstFlag, secondFlag, lastFlag)
            {
            }

            public override AppendResult CreateNew()
            {
                return new ExtendedSortRuleP<ItemType>();
            }
            public override AppendResult CloneWithSet()
            {
                // The as-cast needs the base clone to be an ExtendedSortRuleP of the same
                // ItemType; any other object makes it null and the assignment throws.
                AppendResult item = base.CloneWithSet();
                (item as ExtendedSortRuleP<ItemType>).@set = @set;
                return item;
            }
        }
        #endregion
        /// <summary>
        /// The values are fixed explicitly. Unknown is 0, so an unset or default SourceKind reads
        /// as Unknown.
        /// </summary>
        public enum SourceKind
        {
            Unknown = 0,
            Native = 1,
            Net = 2,
        }
        /// <summary>
        /// The private delegate types below: GroupProvider takes no arguments and returns a
        /// SortableItemList3, CountGetter returns an int, PageRangeAction takes two ints, and
        /// NodeVisitor takes one SortableItemList3 node.
        /// </summary>
        private delegate SortableItemList3 GroupProvider();
        private delegate int CountGetter();
        private delegate void PageRangeAction(int first, int second);
        private delegate void NodeVisitor(SortableItemList3 node);
        #region ABSTRACT
        /// <summary>
        /// A group-only link in a chain of AppendResult nodes. It adds nothing to the query itself
        /// and passes the work to Next, if one is set.
        /// </summary>
        public class CurrentTableStep<ItemType> : GroupMarker
        {
            /// <summary>
            /// Identity, Name and Property return fixed strings, so every instance reports the same
            /// values.
            /// </summary>
            public override string Identity => "_534796400";

            /// <summary>
            /// Starts as null, and in that state Append does nothing but report success.
            /// </summary>
            private AppendResult nextNode = null;
            /// <summary>
            /// IsGroupOnly is set in the constructor, so every instance, clones included, is marked
            /// group-only.
            /// </summary>
            public CurrentTableStep(): base()
            {
                IsGroupOnly = true;
            }
            public override string Name => "CurrentTable";
            public override string Property => "__1879299157";
            public override AppendResult Next
            {
                get { return nextNode; }
                set { nextNode = value; }
            }
            /// <summary>
            /// The clone is created with the constructor only, so its Next is null until it is
            /// assigned again.
            /// </summary>
            public override AppendResult Clone()
            {
                return new CurrentTableStep<ItemType>();
            }
            /// <summary>
            /// Runs Append with no option, then continues along the chain with the same, possibly
            /// replaced, sequence.
            /// </summary>
            public override void Resolve<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);

                // The continuation runs only if Append succeeded and returned a result that has a
                // Continuation. A null result, which is what happens when Next is null, ends the
                // chain here.
                if (result != null && result.Continuation != null && succeeded)
                    result.Continuation.Resolve<TElement>(ref Enum, out succeeded);
            }
            /// <summary>
            /// Passes a null option to the full overload, so calls without an option behave like
            /// calls with option set to null.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, default(bool?), out result, out succeeded);
            }
            /// <summary>
            /// Both outputs are set before the Next check, so with no Next the call succeeds,
            /// returns a null result and leaves Enum untouched.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? option, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    // Next is given this node's parameter expression before it appends, so its
                    // expressions are built against the same parameter as this node's.
                    Next.SortContext.ParameterExpr = SortContext.ParameterExpr;
                    // Clearing the filter means Next starts appending without any filter
                    // expression left over from an earlier call.
                    Next.SortContext.FilterExpression = null;
                    Next.Append<TElement>(ref Enum, option, out result, out succeeded);
                }
            }
            /// <summary>
            /// Works like the overload above, except that Next's parameter comes from the caller's
            /// parameterExpression instead of this node's SortContext.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameterExpression, System.Linq.Expressions.Expression expression, ref IEnumerable<TElement> Enum, bool? option, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = null;
                if (Next != null)
                {
                    Next.SortContext.ParameterExpr = parameterExpression;
                    Next.SortContext.FilterExpression = null;
                    // The option and the ref sequence pass straight to Next, so any replacement of
                    // Enum by Next reaches the caller.
                    Next.Append<TElement>(ref Enum, option, out result, out succeeded);
                }
            }
            /// <summary>
            /// Adds no columns, because this step only forwards to Next.
            /// </summary>
            protected override void BuildColumns()
            {
            }
        }
        #endregion
    }
}
