/*
 * Builds sorted and filtered views over file entries and describes the sortable columns a file
 * list offers. FilteredQuery.BuildQuery starts from Source and chains orderings from the query
 * context's criterion, that criterion's successor and each sort key. It then builds a predicate
 * and applies it as an expression tree for IQueryable sources or as a delegate otherwise.
 * FileIdColumn orders by the Label member, starting an ordering with OrderBy and extending one
 * with ThenBy, and keeps a parameter in SortContext for later Append calls. Each column's
 * BuildChildren assembles the sibling columns it exposes as Items, guarded by
 * FileSystemSyncView.IsInitialized and optionally closed by a GroupMarker taken from ColumnSource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Generated = System.CodeDom.Compiler.GeneratedCodeAttribute;
using NonUserCode = System.Diagnostics.DebuggerNonUserCodeAttribute;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView3 : DependencyObject, IFileListView {
        #region SortingDataControllerInstanceDescriptor
        public partial class FilteredQuery<ItemType> : QueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Returns null as soon as any ordering or predicate step reports failure, otherwise a
            /// deferred query, so nothing is enumerated here. Orderings are applied before
            /// filtering, with the context criterion first, so it forms the primary key when later
            /// criteria extend it with ThenBy as FileIdColumn does.
            /// </summary>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry entry, out bool succeeded)
            {
                IEnumerable<ItemType> items;
                AppendResult criterion;
                Func<ItemType, bool> combined = null;
                // The closure carries the delegate used on the in-memory path, and Owner lets
                // Matches reach this query's CompiledFilter.
                FilterClosure closure = new FilterClosure();
                closure.Owner = this;
                succeeded = true;
                // The identity Select hides Source's own type, for example an already ordered
                // sequence or ordered queryable, so the first appended ordering starts a fresh
                // OrderBy instead of a ThenBy onto Source's existing order. The IQueryable test
                // keeps a queryable source on the expression path.
                if (Source is IQueryable<ItemType>)
                    items = Source.AsQueryable().Select(d => d);
                else
                    items = Source.Select(d => d);
                // criterion receives the AppendResult that performed the ordering; a false
                // succeeded aborts the whole build with null.
                QueryContext.Criterion.Append<ItemType>(ref items, QueryContext.IsAscending, out criterion, out succeeded);
                if (!succeeded)
                    return null;
                // Only the primary criterion's successor is followed here. In FileIdColumn,
                // AppendNext keeps walking further successors itself, using each column's default
                // direction rather than QueryContext.IsAscending.
                if (criterion != null && criterion.Successor != null)
                {
                    criterion.Successor.AppendNext<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                        return null;
                }
                // Each sort key adds one more ordering in array order, all in the
                // QueryContext.IsAscending direction; criterion is overwritten here and not read
                // afterwards.
                if (SortKeys != null && SortKeys.Length > 0)
                {
                    foreach (FileNode node in SortKeys)
                    {
                        node.Criterion.Append<ItemType>(ref items, QueryContext.IsAscending, out criterion, out succeeded);
                        if (!succeeded)
                            return null;
                    }
                }
                Expression<Func<ItemType, bool>> predicate = null;
                closure.Predicate = null;
                ParameterExpression parameter;
                // When a FilterExpression exists its own parameter is reused, because AndAlso
                // below merges its body with the built predicate's body, and both bodies must
                // refer to the same ParameterExpression instance for the combined lambda to be
                // valid. Otherwise a parameter named "d" is created once and cached for later
                // calls.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    if (parameterCache == null)
                        parameterCache = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterCache;
                }
                // The sort key names are handed to BuildPredicate; with null SortKeys the array is
                // empty.
                List<string> names = new List<string>();
                if (SortKeys != null)
                    foreach (FileNode node in SortKeys)
                        names.Add(node.Name);
                // BuildPredicate yields both an expression form and a delegate form; the delegate
                // lands directly in closure.Predicate through the out field.
                BuildPredicate(entry, names.ToArray(), parameter, out predicate, out closure.Predicate, out succeeded);
                if (!succeeded)
                    return null;
                // Four cases: with no FilterExpression, BuildPredicate's result stands alone; with
                // both, they are joined and the in-memory path uses closure.Matches; with only
                // FilterExpression, it is used alone with CompiledFilter as the delegate; with
                // neither, predicate stays null and no Where is added.
                if (FilterExpression != null)
                {
                    if (predicate != null)
                    {
                        // AndAlso short-circuits, so FilterExpression's body is evaluated only for
                        // items the built predicate accepts; Matches keeps the same order for the
                        // delegate path.
                        predicate = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(predicate.Body, FilterExpression.Body), parameter);
                        combined = closure.Matches;
                    }
                    else
                    {
                        predicate = FilterExpression;
                        closure.Predicate = CompiledFilter;
                    }
                }
                if (predicate != null)
                {
                    // A queryable gets the expression tree so its provider can translate it; an
                    // in-memory sequence needs a delegate and prefers the combined one when both
                    // filters apply.
                    if (items is IQueryable<ItemType>)
                        items = items.AsQueryable().Where(predicate);
                    else
                        items = items.Where(combined ?? closure.Predicate);
                }
                return items;
            }

            /// <summary>
            /// Holds the in-memory filter state so that the instance method Matches can serve as a
            /// single delegate combining two checks.
            /// </summary>
            internal sealed class FilterClosure
            {
                public Func<ItemType, bool> Predicate;
                public FilteredQuery<ItemType> Owner;

                /// <summary>
                /// Short-circuits, so Owner.CompiledFilter runs only when Predicate returns true.
                /// Predicate is read on each call, so assigning it later changes what Matches
                /// tests.
                /// </summary>
                public bool Matches(ItemType d) =>
                    Predicate(d) && Owner.CompiledFilter(d);
            }
        }

        /// <summary>
        /// A column that orders items by their Label member and never exposes a Next column.
        /// </summary>
        public class FileIdColumn<ItemType> : AppendResult
        {
            /// <summary>
            /// Leaves every flag at its default; CreateInstance relies on this form.
            /// </summary>
            public FileIdColumn()
            {
            }
            /// <summary>
            /// The three-flag form leaves IsRequired at its default.
            /// </summary>
            public FileIdColumn(bool isFileAttribute, bool isSet, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public FileIdColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute;
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            /// <summary>
            /// Returns a fresh default instance, so flags set through the other constructors are
            /// not carried over.
            /// </summary>
            public override AppendResult CreateInstance() =>
                new FileIdColumn<ItemType>();

            public override string Name => "FileID";

            public override string Property => "Label";

            /// <summary>
            /// Next always reads as null and assignments are discarded, so chaining past this
            /// column goes through Successor instead.
            /// </summary>
            public override AppendResult Next
            {
                get { return null; }
                set { }
            }

            /// <summary>
            /// Sorts with DefaultAscending through the null direction, then passes the same
            /// sequence on to this column's Successor if there is one and the sort succeeded.
            /// Because Append sets result to this, the chain always follows this.Successor.
            /// </summary>
            public override void AppendNext<TElement>(ref IEnumerable<TElement> Enum, out bool succeeded)
            {
                AppendResult result;
                Append<TElement>(ref Enum, out result, out succeeded);
                if (result.Successor != null && succeeded)
                    result.Successor.AppendNext<TElement>(ref Enum, out succeeded);
            }

            /// <summary>
            /// Passing null makes the direction fall back to DefaultAscending.
            /// </summary>
            public override void Append<TElement>(ref IEnumerable<TElement> Enum, out AppendResult result, out bool succeeded)
            {
                Append<TElement>(ref Enum, null, out result, out succeeded);
            }

            public override void Append<TElement>(ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                // Example: a null sortAscending with DefaultAscending true sorts ascending, while
                // an explicit false sorts descending whatever the default is.
                bool ascending = sortAscending.HasValue ? sortAscending.Value : DefaultAscending;
                // Reuses a parameter stored by an earlier call of the source-taking overload, so a
                // key built over CachedMemberSource refers to the parameter that expression was
                // built on; with nothing cached a fresh "d" parameter is created.
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                // With a cached member source the key reads Label from that expression, otherwise
                // from the item itself.
                Expression member = SortContext.CachedMemberSource == null
                    ? Expression.PropertyOrField(parameter, "Label")
                    : Expression.PropertyOrField(SortContext.CachedMemberSource, "Label");
                // Expression.Lambda infers the delegate type from the parameter and member types;
                // the as-cast gives the typed selector when the parameter's type is TElement and
                // Label is a string.
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(member, parameter) as Expression<Func<TElement, string>>;
                ApplyOrdering(ref Enum, keySelector, ascending);
            }

            /// <summary>
            /// Used when the key lives on an expression derived from parameter. Storing parameter
            /// in SortContext.CachedParameter lets later calls of the other overload build keys
            /// over the same parameter, so this call has to come first for them to share it.
            /// </summary>
            public override void Append<TElement>(ParameterExpression parameter, Expression source, ref IEnumerable<TElement> Enum, bool? sortAscending, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                bool ascending = sortAscending.HasValue ? sortAscending.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                Expression<Func<TElement, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "Label"), parameter) as Expression<Func<TElement, string>>;
                ApplyOrdering(ref Enum, keySelector, ascending);
            }

            /// <summary>
            /// Decides between starting an ordering and extending one. Example: a List sorted by
            /// one column goes through OrderBy and becomes IOrderedEnumerable; a second column
            /// applied to that result takes the ThenBy branch, so the first column stays the
            /// primary key.
            /// </summary>
            private static void ApplyOrdering<TElement>(ref IEnumerable<TElement> items, Expression<Func<TElement, string>> keySelector, bool ascending)
            {
                // Compiled once up front; only the two in-memory branches use the delegate, while
                // the queryable branches pass the expression tree.
                Func<TElement, string> compiledKey = keySelector.Compile();
                // Implementing IOrderedQueryable is not enough, because AsQueryable over an
                // in-memory sequence returns a type that implements it even when nothing is
                // ordered. Checking the expression's static type confirms the last operator really
                // was an ordering before ThenBy is used.
                if (items is IOrderedQueryable<TElement> && ((IQueryable<TElement>)items).Expression.Type == typeof(IOrderedQueryable<TElement>))
                {
                    IOrderedQueryable<TElement> ordered = (IOrderedQueryable<TElement>)items;
                    items = ascending ? ordered.ThenBy(keySelector) : ordered.ThenByDescending(keySelector);
                }
                else if (items is IQueryable<TElement>)
                {
                    // Any other queryable starts a new primary ordering built on the provider
                    // side.
                    IQueryable<TElement> queryable = (IQueryable<TElement>)items;
                    items = ascending ? queryable.OrderBy(keySelector) : queryable.OrderByDescending(keySelector);
                }
                else if (items is IOrderedEnumerable<TElement>)
                {
                    // An in-memory sequence that is already ordered keeps its earlier keys and
                    // gains this one as a secondary key.
                    IOrderedEnumerable<TElement> ordered = (IOrderedEnumerable<TElement>)items;
                    items = ascending ? ordered.ThenBy(compiledKey) : ordered.ThenByDescending(compiledKey);
                }
                else
                {
                    // An unordered in-memory sequence starts its primary ordering here.
                    items = ascending ? items.OrderBy(compiledKey) : items.OrderByDescending(compiledKey);
                }
            }

            /// <summary>
            /// Builds this column's child list. When FileSystemSyncView.IsInitialized is false, all
            /// three blocks are skipped and Items can hold at most a GroupMarker. When it is true,
            /// Items holds 8 + 15 + 1 = 24 columns: every set column and no FileIdColumn, so the
            /// list never contains this column's own type.
            /// </summary>
            protected override void BuildChildren()
            {
                // Starts empty, whereas the set-column classes below start with a FileIdColumn.
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[0]);
                AppendResult d;
                // The four-flag constructors take isFileAttribute, isSet, isRequired and isNegated
                // in that order, so (true, false, false, true) marks a negated file attribute that
                // is neither set nor required.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new FileSetColumn<ItemType> (true, false, false, true),
                        new FolderSetColumn<ItemType> (true, false, false, true),
                        new ArchiveSetColumn<ItemType> (true, false, false, false),
                        new ShareSetColumn<ItemType> (true, false, false, false),
                        new FolderMenuItem<ItemType> (true, false, false, true),
                        new DriveMenuItem<ItemType> (true, false, false, true),
                        new NetworkMenuItem<ItemType> (true, false, false, true),
                        new RecycleMenuItem<ItemType> (true, false, false, true), });

                // All three blocks test the same flag, so they either all add their columns or
                // none do; this one adds 15.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ToolbarItem<ItemType> (false, false, false, true),
                        new SearchMenuItem<ItemType> (false, false, false, true),
                        new ViewMenuItem<ItemType> (true, false, false, true),
                        new SortMenuItem<ItemType> (true, true, true, false),
                        new ExtendedLayoutBuilder<ItemType> (true, false, false, false),
                        new CompactLayoutBuilder<ItemType> (true, true, false, true),
                        new MixedLayoutBuilder<ItemType> (false, false, true, false),
                        new SplitLayoutBuilder<ItemType> (false, false, true, false),
                        new MinimalLayoutBuilder<ItemType> (false, false, false, false),
                        new CustomLayoutBuilder<ItemType> (true, true, true, false),
                        new ReducedShellPanel<ItemType> (true, true, true, false),
                        new WideColumnLayout<ItemType> (true, true, false, false),
                        new ReducedColumnLayout<ItemType> (true, true, false, false),
                        new AltColumnLayout<ItemType> (true, true, false, false),
                        new MinimalColumnLayout<ItemType> (true, true, false, true), });

                // SettableColumn is built with the three-flag form, which passes no isRequired
                // value.
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SettableColumn<ItemType> (false, false, false), });

                // Only when default sorting is enabled on this column are the children re-enabled
                // and a group marker appended; otherwise the children keep the DisableDefaultSort
                // values their constructors gave them.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in columns)
                    {
                        d = item;
                        d.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            d = candidate;
                            // Only the first GroupMarker found is added, and it goes last, after
                            // all the built-in children.
                            if (d is GroupMarker)
                            {
                                columns.Add(d);
                                break;
                            }
                        }
                }
                // Items receives an array snapshot, so later changes to the local list would not
                // reach it.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Follows the same child-building pattern as FileIdColumn, except that its own type is
        /// left out and FileIdColumn leads the list.
        /// </summary>
        public class FileSetColumn<ItemType> : FileQueryView.AppTitleColumn<ItemType>
        {
            public FileSetColumn()
            {
            }
            public FileSetColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public FileSetColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            public override AppendResult CreateInstance() =>
                new FileSetColumn<ItemType>();

            /// <summary>
            /// When initialized this yields 24 children: FileIdColumn, the other seven columns of
            /// the first group, the 15 of the second and SettableColumn. Otherwise it holds only
            /// FileIdColumn, plus an optional GroupMarker.
            /// </summary>
            protected override void BuildChildren()
            {
                // Added without the IsInitialized guard, so FileIdColumn is present even before
                // FileSystemSyncView is initialized.
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[] {
                    new FileIdColumn<ItemType> (false, false, false, false), });
                AppendResult d;
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new FolderSetColumn<ItemType> (true, false, false, true),
                        new ArchiveSetColumn<ItemType> (true, false, false, false),
                        new ShareSetColumn<ItemType> (true, false, false, false),
                        new FolderMenuItem<ItemType> (true, false, false, true),
                        new DriveMenuItem<ItemType> (true, false, false, true),
                        new NetworkMenuItem<ItemType> (true, false, false, true),
                        new RecycleMenuItem<ItemType> (true, false, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ToolbarItem<ItemType> (false, false, false, true),
                        new SearchMenuItem<ItemType> (false, false, false, true),
                        new ViewMenuItem<ItemType> (true, false, false, true),
                        new SortMenuItem<ItemType> (true, true, true, false),
                        new ExtendedLayoutBuilder<ItemType> (true, false, false, false),
                        new CompactLayoutBuilder<ItemType> (true, true, false, true),
                        new MixedLayoutBuilder<ItemType> (false, false, true, false),
                        new SplitLayoutBuilder<ItemType> (false, false, true, false),
                        new MinimalLayoutBuilder<ItemType> (false, false, false, false),
                        new CustomLayoutBuilder<ItemType> (true, true, true, false),
                        new ReducedShellPanel<ItemType> (true, true, true, false),
                        new WideColumnLayout<ItemType> (true, true, false, false),
                        new ReducedColumnLayout<ItemType> (true, true, false, false),
                        new AltColumnLayout<ItemType> (true, true, false, false),
                        new MinimalColumnLayout<ItemType> (true, true, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SettableColumn<ItemType> (false, false, false), });

                // Same rule as in FileIdColumn: re-enabling default sorting also covers the
                // unconditional FileIdColumn child.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in columns)
                    {
                        d = item;
                        d.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            d = candidate;
                            if (d is GroupMarker)
                            {
                                columns.Add(d);
                                break;
                            }
                        }
                }
                // With sorting disabled and the view uninitialized, Items is a one-element array
                // holding the FileIdColumn.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Same pattern as FileSetColumn, listing FileSetColumn in place of itself among the set
        /// columns.
        /// </summary>
        public class FolderSetColumn<ItemType> : FileQueryView.AppVersionColumn<ItemType>
        {
            public FolderSetColumn()
            {
            }
            public FolderSetColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public FolderSetColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            public override AppendResult CreateInstance() =>
                new FolderSetColumn<ItemType>();

            /// <summary>
            /// The children match FileSetColumn's except that FileSetColumn replaces
            /// FolderSetColumn, which again keeps the count at 24 when initialized.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[] {
                    new FileIdColumn<ItemType> (false, false, false, false), });
                AppendResult d;
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new FileSetColumn<ItemType> (true, false, false, true),
                        new ArchiveSetColumn<ItemType> (true, false, false, false),
                        new ShareSetColumn<ItemType> (true, false, false, false),
                        new FolderMenuItem<ItemType> (true, false, false, true),
                        new DriveMenuItem<ItemType> (true, false, false, true),
                        new NetworkMenuItem<ItemType> (true, false, false, true),
                        new RecycleMenuItem<ItemType> (true, false, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ToolbarItem<ItemType> (false, false, false, true),
                        new SearchMenuItem<ItemType> (false, false, false, true),
                        new ViewMenuItem<ItemType> (true, false, false, true),
                        new SortMenuItem<ItemType> (true, true, true, false),
                        new ExtendedLayoutBuilder<ItemType> (true, false, false, false),
                        new CompactLayoutBuilder<ItemType> (true, true, false, true),
                        new MixedLayoutBuilder<ItemType> (false, false, true, false),
                        new SplitLayoutBuilder<ItemType> (false, false, true, false),
                        new MinimalLayoutBuilder<ItemType> (false, false, false, false),
                        new CustomLayoutBuilder<ItemType> (true, true, true, false),
                        new ReducedShellPanel<ItemType> (true, true, true, false),
                        new WideColumnLayout<ItemType> (true, true, false, false),
                        new ReducedColumnLayout<ItemType> (true, true, false, false),
                        new AltColumnLayout<ItemType> (true, true, false, false),
                        new MinimalColumnLayout<ItemType> (true, true, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SettableColumn<ItemType> (false, false, false), });

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in columns)
                    {
                        d = item;
                        d.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            d = candidate;
                            if (d is GroupMarker)
                            {
                                columns.Add(d);
                                break;
                            }
                        }
                }
                // Items replaces any previous array each time this runs.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Same pattern as the other set columns; ArchiveSetColumn is the one left out of its own
        /// list.
        /// </summary>
        public class ArchiveSetColumn<ItemType> : FileQueryView.AppCopyrightColumn<ItemType>
        {
            public ArchiveSetColumn()
            {
            }
            public ArchiveSetColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public ArchiveSetColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            public override AppendResult CreateInstance() =>
                new ArchiveSetColumn<ItemType>();

            /// <summary>
            /// FileIdColumn leads, followed by the three other set columns, the four menu columns,
            /// the 15 layout-related entries and SettableColumn.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[] {
                    new FileIdColumn<ItemType> (false, false, false, false), });
                AppendResult d;
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new FileSetColumn<ItemType> (true, false, false, true),
                        new FolderSetColumn<ItemType> (true, false, false, true),
                        new ShareSetColumn<ItemType> (true, false, false, false),
                        new FolderMenuItem<ItemType> (true, false, false, true),
                        new DriveMenuItem<ItemType> (true, false, false, true),
                        new NetworkMenuItem<ItemType> (true, false, false, true),
                        new RecycleMenuItem<ItemType> (true, false, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ToolbarItem<ItemType> (false, false, false, true),
                        new SearchMenuItem<ItemType> (false, false, false, true),
                        new ViewMenuItem<ItemType> (true, false, false, true),
                        new SortMenuItem<ItemType> (true, true, true, false),
                        new ExtendedLayoutBuilder<ItemType> (true, false, false, false),
                        new CompactLayoutBuilder<ItemType> (true, true, false, true),
                        new MixedLayoutBuilder<ItemType> (false, false, true, false),
                        new SplitLayoutBuilder<ItemType> (false, false, true, false),
                        new MinimalLayoutBuilder<ItemType> (false, false, false, false),
                        new CustomLayoutBuilder<ItemType> (true, true, true, false),
                        new ReducedShellPanel<ItemType> (true, true, true, false),
                        new WideColumnLayout<ItemType> (true, true, false, false),
                        new ReducedColumnLayout<ItemType> (true, true, false, false),
                        new AltColumnLayout<ItemType> (true, true, false, false),
                        new MinimalColumnLayout<ItemType> (true, true, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SettableColumn<ItemType> (false, false, false), });

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in columns)
                    {
                        d = item;
                        d.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            d = candidate;
                            if (d is GroupMarker)
                            {
                                columns.Add(d);
                                break;
                            }
                        }
                }
                // A GroupMarker from ColumnSource, when present and sorting is enabled, is the
                // last element.
                Items = columns.ToArray();
            }
        }

        /// <summary>
        /// Overrides Clone rather than CreateInstance, unlike the set columns above it.
        /// </summary>
        public class ShareSetColumn<ItemType> : FileQueryView.DescriptionNode<ItemType>
        {
            public ShareSetColumn()
            {
            }
            public ShareSetColumn(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public ShareSetColumn(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Returns a fresh default instance, so the flags passed to the other constructors are
            /// not copied.
            /// </summary>
            public override AppendResult Clone() =>
                new ShareSetColumn<ItemType>();

            /// <summary>
            /// Builds the same 24-entry list as the other set columns, with ShareSetColumn left out
            /// and FileIdColumn first.
            /// </summary>
            protected override void BuildChildren()
            {
                List<AppendResult> columns = new List<AppendResult>(new AppendResult[] {
                    new FileIdColumn<ItemType> (false, false, false, false), });
                AppendResult d;
                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new FileSetColumn<ItemType> (true, false, false, true),
                        new FolderSetColumn<ItemType> (true, false, false, true),
                        new ArchiveSetColumn<ItemType> (true, false, false, false),
                        new FolderMenuItem<ItemType> (true, false, false, true),
                        new DriveMenuItem<ItemType> (true, false, false, true),
                        new NetworkMenuItem<ItemType> (true, false, false, true),
                        new RecycleMenuItem<ItemType> (true, false, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new ToolbarItem<ItemType> (false, false, false, true),
                        new SearchMenuItem<ItemType> (false, false, false, true),
                        new ViewMenuItem<ItemType> (true, false, false, true),
                        new SortMenuItem<ItemType> (true, true, true, false),
                        new ExtendedLayoutBuilder<ItemType> (true, false, false, false),
                        new CompactLayoutBuilder<ItemType> (true, true, false, true),
                        new MixedLayoutBuilder<ItemType> (false, false, true, false),
                        new SplitLayoutBuilder<ItemType> (false, false, true, false),
                        new MinimalLayoutBuilder<ItemType> (false, false, false, false),
                        new CustomLayoutBuilder<ItemType> (true, true, true, false),
                        new ReducedShellPanel<ItemType> (true, true, true, false),
                        new WideColumnLayout<ItemType> (true, true, false, false),
                        new ReducedColumnLayout<ItemType> (true, true, false, false),
                        new AltColumnLayout<ItemType> (true, true, false, false),
                        new MinimalColumnLayout<ItemType> (true, true, false, true), });

                if (FileSystemSyncView.IsInitialized)
                    columns.AddRange(new AppendResult[]
                    {
                        new SettableColumn<ItemType> (false, false, false), });

                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in columns)
                    {
                        d = item;
                        d.DisableDefaultSort = false;
                    }
                    if (ColumnSource != null)
                        foreach (AppendResult candidate in ColumnSource.Columns)
                        {
                            d = candidate;
                            if (d is GroupMarker)
                            {
                                columns.Add(d);
                                break;
                            }
                        }
                }
                // The list is turned into an array only after the optional GroupMarker has been
                // appended.
                Items = columns.ToArray();
            }
        }

        public partial class FolderMenuItem<ItemType> : FileQueryView.FavoriteShellEntry<ItemType>
        {
            /// <summary>
            /// Defines constructors and Clone only; the flags are handled entirely by the base
            /// constructors.
            /// </summary>
            public FolderMenuItem()
            {
            }
            public FolderMenuItem(bool isFileAttribute, bool isSet, bool isNegated)
                : base(isFileAttribute, isSet, isNegated)
            {
            }
            public FolderMenuItem(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
                : base(isFileAttribute, isSet, isRequired, isNegated)
            {
            }

            /// <summary>
            /// Like ShareSetColumn, Clone returns a default instance and drops any flags set at
            /// construction.
            /// </summary>
            public override AppendResult Clone() =>
                new FolderMenuItem<ItemType>();
        }
        #endregion SortingDataControllerInstanceDescriptor
    }
}
