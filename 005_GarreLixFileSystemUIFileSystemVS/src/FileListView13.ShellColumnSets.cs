/*
 * Nested column types each build an ordered array of AppendResult entries in their build override
 * and store it in Items. Each array starts with a FileIdSort entry. While
 * FileSystemSyncView.IsInitialized is true, a fixed batch of shell column types and then an
 * AllColumnsBehavior follow. When default sorting is not disabled, the first GroupMarker found in
 * ColumnSource.Columns is added last. The four-flag column types each leave their own type out of
 * the list they build, while DefaultShellColumns and CompactShellColumns include every type.
 * CurrentTableColumn is a group-only GroupMarker that builds no columns and passes each Append
 * call on to its Next column, and AppendChained follows each result's Continuation for as long as
 * every step succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView13 : DependencyObject, IPagedDocument
    {
        public partial class DefaultShellColumns<ItemType> : FileListView10.SystemFlagColumn<ItemType>
        {
            /// <summary>
            /// Rebuilds Items from scratch on each call. If FileSystemSyncView is not initialized
            /// and DisableDefaultSort is true, the array holds only the FileIdSort entry. If it is
            /// initialized and default sorting is enabled, it can hold 18 entries: FileIdSort,
            /// fifteen shell columns, AllColumnsBehavior and one GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                // Working list that is filled in order; Items receives the same order.
                List<AppendResult> columns;
                // FileIdSort is added whatever the initialization state, so Items always holds at
                // least one entry.
                columns = new List<AppendResult>(new AppendResult[] {
                  new FileIdSort<ItemType>(false, false, false, false)});

                // Fifteen entries are added in this order; each gets its constructor flags exactly
                // as written here.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new ExtendedSortSet<ItemType>(false, false, false, true),
                        new ExtBehavior<ItemType>(false, false, false, true),
                        new CreatedBehavior<ItemType>(true, false, false, true),
                        new ModifiedBehavior<ItemType>(true, true, true, false),
                        new IdBehavior<ItemType>(true, false, false, false),
                        new OwnerBehavior<ItemType>(true, true, false , true),
                        new PathBehavior<ItemType>(false, false, true, false),
                        new ShellHistoryItems<ItemType>(false, false, true, false),
                        new ShellTrashItems<ItemType>(false, false, false, false),
                        new ArchiveMenuRules<ItemType>(true, true, true, false),
                        new PreviewMenuRules<ItemType>(true, true, true, false),
                        new OrderBehavior<ItemType>(true, true, false, false),
                        new ExtendedShellColumns<ItemType>(true, true, false, false),
                        new OffsetBehavior<ItemType>(true, true, false, false),
                        new FilteredShellColumns<ItemType>(true, true, false, true)});

                // A second check on the same flag, so AllColumnsBehavior always comes after the
                // fifteen entries above and before any GroupMarker.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new AllColumnsBehavior<ItemType>(false, false, false)});

                // When this instance's DisableDefaultSort is true, the children keep the flag
                // value their own constructors gave them, and no GroupMarker is added.
                if (!DisableDefaultSort)
                {
                    // Clears the flag on every entry built so far. The GroupMarker is added after
                    // this loop, so its flag keeps whatever value it has in ColumnSource.
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;

                    // With a null ColumnSource the marker step is skipped, and Items ends with
                    // AllColumnsBehavior or FileIdSort.
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                            if (candidate is GroupMarker)
                            {
                                // The marker object found in ColumnSource.Columns is itself added,
                                // so both lists hold the same instance.
                                columns.Add(candidate);
                                // Only the first GroupMarker is used; any later markers in
                                // ColumnSource are ignored.
                                break;
                            }
                }

                // Items gets a new array; the working list is not kept.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Builds the same column list as DefaultShellColumns, on a different base type, and also
        /// supplies constructors and a factory.
        /// </summary>
        public class CompactShellColumns<ItemType> : FileListView10.TemporaryFlagColumn<ItemType>
        {
            public CompactShellColumns() { }
            /// <summary>
            /// The three-flag overload passes no option3, so the base type's three-argument
            /// constructor decides that setting.
            /// </summary>
            public CompactShellColumns(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public CompactShellColumns(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }

            /// <summary>
            /// The factory uses the parameterless constructor, so this instance's option flags are
            /// not carried over to the new one.
            /// </summary>
            public override AppendResult CreateInstance() { return new FileListView13.CompactShellColumns<ItemType>(); }

            /// <summary>
            /// Builds the same list as DefaultShellColumns, including an instance of its own type,
            /// for a maximum of 18 entries.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                columns = new List<AppendResult>(new AppendResult[] {
                  new FileIdSort<ItemType>(false, false, false, false)});

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new ExtendedSortSet<ItemType>(false, false, false, true),
                        new ExtBehavior<ItemType>(false, false, false, true),
                        new CreatedBehavior<ItemType>(true, false, false, true),
                        new ModifiedBehavior<ItemType>(true, true, true, false),
                        new IdBehavior<ItemType>(true, false, false, false),
                        new OwnerBehavior<ItemType>(true, true, false , true),
                        new PathBehavior<ItemType>(false, false, true, false),
                        new ShellHistoryItems<ItemType>(false, false, true, false),
                        new ShellTrashItems<ItemType>(false, false, false, false),
                        new ArchiveMenuRules<ItemType>(true, true, true, false),
                        new PreviewMenuRules<ItemType>(true, true, true, false),
                        new OrderBehavior<ItemType>(true, true, false, false),
                        new ExtendedShellColumns<ItemType>(true, true, false, false),
                        new OffsetBehavior<ItemType>(true, true, false, false),
                        new FilteredShellColumns<ItemType>(true, true, false, true)});

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new AllColumnsBehavior<ItemType>(false, false, false)});

                // Same rule as above: the children's flags are cleared, and a marker is added,
                // only when default sorting is enabled on this instance.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on a date-rule base whose build leaves out its own type.
        /// </summary>
        public class OrderBehavior<ItemType> : FileListView10.DateSortRule<ItemType>
        {
            public OrderBehavior() { }
            public OrderBehavior(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public OrderBehavior(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }

            /// <summary>
            /// Returns a default-constructed instance; the flags passed to this instance's
            /// constructor are not copied.
            /// </summary>
            public override AppendResult CreateInstance() { return new FileListView13.OrderBehavior<ItemType>(); }

            /// <summary>
            /// Builds the shared list without OrderBehavior, so Items holds at most 17 entries:
            /// FileIdSort, fourteen shell columns, AllColumnsBehavior and a GroupMarker.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                columns = new List<AppendResult>(new AppendResult[] {
                  new FileIdSort<ItemType>(false, false, false, false)});

                // Same batch as DefaultShellColumns except OrderBehavior, which would otherwise
                // sit between PreviewMenuRules and ExtendedShellColumns.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new ExtendedSortSet<ItemType>(false, false, false, true),
                        new ExtBehavior<ItemType>(false, false, false, true),
                        new CreatedBehavior<ItemType>(true, false, false, true),
                        new ModifiedBehavior<ItemType>(true, true, true, false),
                        new IdBehavior<ItemType>(true, false, false, false),
                        new OwnerBehavior<ItemType>(true, true, false , true),
                        new PathBehavior<ItemType>(false, false, true, false),
                        new ShellHistoryItems<ItemType>(false, false, true, false),
                        new ShellTrashItems<ItemType>(false, false, false, false),
                        new ArchiveMenuRules<ItemType>(true, true, true, false),
                        new PreviewMenuRules<ItemType>(true, true, true, false),
                        new ExtendedShellColumns<ItemType>(true, true, false, false),
                        new OffsetBehavior<ItemType>(true, true, false, false),
                        new FilteredShellColumns<ItemType>(true, true, false, true)});

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new AllColumnsBehavior<ItemType>(false, false, false)});

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;

                    // Appends only the first GroupMarker from ColumnSource, after the flag reset,
                    // exactly as in the other builds.
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on a compressed-filter base; its list leaves out ExtendedShellColumns.
        /// </summary>
        public class ExtendedShellColumns<ItemType> : FileListView10.CompressedFilter<ItemType>
        {
            public ExtendedShellColumns() { }
            public ExtendedShellColumns(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public ExtendedShellColumns(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }

            /// <summary>
            /// This base type's factory override is CreateNew, not CreateInstance; the result is
            /// default-constructed.
            /// </summary>
            public override AppendResult CreateNew() { return new FileListView13.ExtendedShellColumns<ItemType>(); }

            /// <summary>
            /// At most 17 entries, because ExtendedShellColumns is not added here.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                columns = new List<AppendResult>(new AppendResult[] {
                  new FileIdSort<ItemType>(false, false, false, false)});

                // The batch skips ExtendedShellColumns, so OrderBehavior is followed directly by
                // OffsetBehavior.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new ExtendedSortSet<ItemType>(false, false, false, true),
                        new ExtBehavior<ItemType>(false, false, false, true),
                        new CreatedBehavior<ItemType>(true, false, false, true),
                        new ModifiedBehavior<ItemType>(true, true, true, false),
                        new IdBehavior<ItemType>(true, false, false, false),
                        new OwnerBehavior<ItemType>(true, true, false , true),
                        new PathBehavior<ItemType>(false, false, true, false),
                        new ShellHistoryItems<ItemType>(false, false, true, false),
                        new ShellTrashItems<ItemType>(false, false, false, false),
                        new ArchiveMenuRules<ItemType>(true, true, true, false),
                        new PreviewMenuRules<ItemType>(true, true, true, false),
                        new OrderBehavior<ItemType>(true, true, false, false),
                        new OffsetBehavior<ItemType>(true, true, false, false),
                        new FilteredShellColumns<ItemType>(true, true, false, true)});

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new AllColumnsBehavior<ItemType>(false, false, false)});

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on a checksum-sort base; its list leaves out OffsetBehavior.
        /// </summary>
        public class OffsetBehavior<ItemType> : FileListView10.ChecksumSort<ItemType>
        {
            public OffsetBehavior() { }
            public OffsetBehavior(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public OffsetBehavior(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }

            public override AppendResult CreateNew() { return new FileListView13.OffsetBehavior<ItemType>(); }

            /// <summary>
            /// At most 17 entries, because OffsetBehavior is not added here.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> columns;
                columns = new List<AppendResult>(new AppendResult[] {
                  new FileIdSort<ItemType>(false, false, false, false)});

                // The batch skips OffsetBehavior, so ExtendedShellColumns is followed directly by
                // FilteredShellColumns.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new ExtendedSortSet<ItemType>(false, false, false, true),
                        new ExtBehavior<ItemType>(false, false, false, true),
                        new CreatedBehavior<ItemType>(true, false, false, true),
                        new ModifiedBehavior<ItemType>(true, true, true, false),
                        new IdBehavior<ItemType>(true, false, false, false),
                        new OwnerBehavior<ItemType>(true, true, false , true),
                        new PathBehavior<ItemType>(false, false, true, false),
                        new ShellHistoryItems<ItemType>(false, false, true, false),
                        new ShellTrashItems<ItemType>(false, false, false, false),
                        new ArchiveMenuRules<ItemType>(true, true, true, false),
                        new PreviewMenuRules<ItemType>(true, true, true, false),
                        new OrderBehavior<ItemType>(true, true, false, false),
                        new ExtendedShellColumns<ItemType>(true, true, false, false),
                        new FilteredShellColumns<ItemType>(true, true, false, true)});

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new AllColumnsBehavior<ItemType>(false, false, false)});

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Column type on a last-write base; its list leaves out FilteredShellColumns.
        /// </summary>
        public class FilteredShellColumns<ItemType> : FileListView10.LastWriteRule<ItemType>
        {
            public FilteredShellColumns() { }
            public FilteredShellColumns(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }
            public FilteredShellColumns(bool option1, bool option2, bool option3, bool option4) : base(option1, option2, option3, option4) { }

            public override AppendResult CreateNew() { return new FileListView13.FilteredShellColumns<ItemType>(); }

            /// <summary>
            /// Here the build override is BuildSteps rather than BuildColumns; it still assigns the
            /// finished array to Items.
            /// </summary>
            protected override void BuildSteps()
            {
                List<AppendResult> columns;
                columns = new List<AppendResult>(new AppendResult[] {
                  new FileIdSort<ItemType>(false, false, false, false)});

                // FilteredShellColumns is absent, so OffsetBehavior is the last entry of the
                // conditional batch.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new ExtendedSortSet<ItemType>(false, false, false, true),
                        new ExtBehavior<ItemType>(false, false, false, true),
                        new CreatedBehavior<ItemType>(true, false, false, true),
                        new ModifiedBehavior<ItemType>(true, true, true, false),
                        new IdBehavior<ItemType>(true, false, false, false),
                        new OwnerBehavior<ItemType>(true, true, false , true),
                        new PathBehavior<ItemType>(false, false, true, false),
                        new ShellHistoryItems<ItemType>(false, false, true, false),
                        new ShellTrashItems<ItemType>(false, false, false, false),
                        new ArchiveMenuRules<ItemType>(true, true, true, false),
                        new PreviewMenuRules<ItemType>(true, true, true, false),
                        new OrderBehavior<ItemType>(true, true, false, false),
                        new ExtendedShellColumns<ItemType>(true, true, false, false),
                        new OffsetBehavior<ItemType>(true, true, false, false)});

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[] {
                        new AllColumnsBehavior<ItemType>(false, false, false)});

                // The flag reset and the marker lookup follow the same order and rules as in the
                // other column types.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult column in columns)
                        column.DisableDefaultSort = false;

                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                            if (candidate is GroupMarker)
                            {
                                columns.Add(candidate);
                                break;
                            }
                }

                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Appended near the end of every list above; adds only constructors, a factory and a clone
        /// override that carries the set field.
        /// </summary>
        public class AllColumnsBehavior<ItemType> : FileListView10.ArchiveSort<ItemType>
        {
            public AllColumnsBehavior() { }
            /// <summary>
            /// Only a three-flag overload exists, so the lists construct it with three arguments.
            /// </summary>
            public AllColumnsBehavior(bool option1, bool option2, bool option4) : base(option1, option2, option4) { }

            /// <summary>
            /// The factory result is default-constructed and gets no set value; CloneWithSet is the
            /// path that carries set over.
            /// </summary>
            public override AppendResult CreateNew() { return new FileListView13.AllColumnsBehavior<ItemType>(); }

            /// <summary>
            /// Lets the base type produce the copy, then gives the copy this instance's set value.
            /// </summary>
            public override AppendResult CloneWithSet()
            {
                AppendResult copy;
                // The copy comes from the base override; the next step treats it as an
                // AllColumnsBehavior when assigning set.
                copy = base.CloneWithSet();

                (copy as FileListView13.AllColumnsBehavior<ItemType>).set = this.set;

                // Returns the same object the base produced, now holding this instance's set.
                return copy;
            }
        }


        /// <summary>
        /// Group-only marker that contributes no columns of its own and passes Append calls on to
        /// Next.
        /// </summary>
        public class CurrentTableColumn<ItemType> : GroupMarker
        {
            /// <summary>
            /// Returns a fixed string unchanged.
            /// </summary>
            public override string DisplayKind { get { return "__1255615041"; } }

            public CurrentTableColumn()
            {
                // Set in the constructor, so every instance is group-only, including those made by
                // CreateCopy.
                IsGroupOnly = true;
            }

            public override string Name
            {
                // Fixed name shared by every instance.
                get { return "CurrentTable"; }
            }

            public override string Property
            {
                // Fixed string returned as is.
                get { return ("__1879299157"); }
            }

            /// <summary>
            /// Stays null until Next is assigned. While it is null, every Append overload leaves
            /// Enum untouched and reports success with a null result.
            /// </summary>
            private AppendResult nextColumn = null;

            public override AppendResult Next
            {
                get { return (nextColumn); }
                set { nextColumn = value; }
            }

            /// <summary>
            /// Returns a new instance; the Next link is not carried over and starts as null.
            /// </summary>
            public override AppendResult CreateCopy()
            {
                return new FileListView13.CurrentTableColumn<ItemType>();
            }

            /// <summary>
            /// Runs this marker's Append, then follows the result's Continuation recursively while
            /// each step reports success.
            /// </summary>
            public override void AppendChained<T>(ref IEnumerable<T> Enum, out bool success)
            {
                AppendResult result;

                this.Append(ref Enum, out result, out success);

                // The chain stops when the result is null, has no Continuation, or the step
                // failed. success then reflects the last step that ran.
                if (result != null && result.Continuation != null && success)
                    result.Continuation.AppendChained(ref Enum, out success);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, out AppendResult result, out bool success)
            {
                // Passes a null order, so Next receives no ordering direction from this call.
                this.Append(ref Enum, null, out result, out success);
            }

            public override void Append<T>(ref IEnumerable<T> Enum, bool? order, out AppendResult result, out bool success)
            {
                // The out values are set before the Next check, so callers get success = true and
                // a null result when there is no Next.
                success = true;
                result = null;

                if (Next != null)
                {
                    // Next receives this marker's cached parameter, and its cached expression is
                    // cleared before it runs.
                    Next.SortContext.CachedParameter = SortContext.CachedParameter;
                    Next.SortContext.CachedExpression = null;

                    // Enum is passed by ref, so any sequence Next puts in its place reaches the
                    // caller, along with Next's result and success.
                    Next.Append(ref Enum, order, out result, out success);
                }
            }

            /// <summary>
            /// Uses the supplied parameter rather than this marker's cached one; the expression
            /// argument is not passed on to Next.
            /// </summary>
            public override void Append<T>(ParameterExpression parameter, System.Linq.Expressions.Expression expression, ref IEnumerable<T> Enum, bool? order, out AppendResult result, out bool success)
            {
                success = true;
                result = null;

                if (Next != null)
                {
                    // Next's cached parameter is replaced with the argument and its cached
                    // expression is cleared, just as in the shorter overload.
                    Next.SortContext.CachedParameter = parameter;
                    Next.SortContext.CachedExpression = null;

                    Next.Append(ref Enum, order, out result, out success);
                }
            }

            /// <summary>
            /// Empty, so this marker leaves Items as it is and builds no sub-columns.
            /// </summary>
            protected override void BuildColumns()
            {
            }
        }

        /// <summary>
        /// Takes no arguments and returns a page item.
        /// </summary>
        private delegate MicrosoftOfficeItem CreatePageDelegate();

        /// <summary>
        /// Takes no arguments and returns a page count as an int.
        /// </summary>
        private delegate int CheckPageCountDelegate();
        /// <summary>
        /// Takes a first index and a count of pages.
        /// </summary>
        private delegate void AppendPagesDelegate(int first, int count);

        /// <summary>
        /// Takes a single page item and returns nothing.
        /// </summary>
        private delegate void AddPageDelegate(MicrosoftOfficeItem page);
    }
}
