/*
 * Builds sort orderings for the audio columns of a file list, where each criterion class orders a
 * sequence by one fixed string member. Every Append overload picks OrderBy or ThenBy, ascending or
 * descending, and an expression tree (IQueryable) or a compiled delegate (plain IEnumerable).
 * ApplyChain applies one criterion and then follows the Successor link, so a chain of criteria
 * becomes one primary sort plus ThenBy tie-breakers. Parameter expressions are shared through
 * SortContext: the parameter/source overload of Append stores its parameter there, and the short
 * overloads reuse it. BuildColumns fills Items with fresh instances of the other criteria, adding
 * extra sets when FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView : DependencyObject, IPagedDocument
    {
        public partial class FileIdOrdering<ItemType> : AppendResult
        {
            /// <summary>
            /// Rebuilds Items from scratch on each call. For FileIdOrdering the base list starts
            /// with TitleCriterion and does not contain FileIdOrdering itself.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> d;
                AppendResult e;
                // The order of this array is the order the entries keep in Items. For
                // TitleCriterion, AlbumCriterion and GenreCriterion the four arguments are the
                // file-attribute, set, required and negated flags, in that order.
                d = new List<AppendResult>(new AppendResult[9] { new FileListView.TitleCriterion<ItemType>(true, false, false, true), new FileListView.AlbumCriterion<ItemType>(true, false, false, true), new FileListView.GenreCriterion<ItemType>(true, false, false, true), new FileListView.AudioAuthorSortColumn<ItemType>(true, false, false, true), new FileListView.AudioLengthSortColumn<ItemType>(true, true, false, true), new FileListView.AudioTrackNumberSortColumn<ItemType>(true, true, false, false), new FileListView.AlbumAuthorSortRule<ItemType>(true, false, false, false), new FileListView.BitRateSortRule<ItemType>(true, true, false, false), new FileListView.PropertySortColumn<ItemType>(true, false, false, true) });
                // IsInitialized is read separately before each AddRange. When it is true all three
                // blocks are added, which grows the list from 9 to 9 + 3 + 15 + 1 = 28 entries.
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[3] { new FileListView.CompactGridColumns<ItemType>(true, false, false, false), new FileListView.WideGridColumns<ItemType>(true, false, false, false), new FileListView.TallGridColumns<ItemType>(true, true, false, false) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[15] { new FileListView.MinimalGridColumns<ItemType>(false, false, false, true), new FileListView.BasicGridColumns<ItemType>(false, false, false, true), new FileListView.CompactColumnLayout<ItemType>(true, false, false, true), new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false), new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false), new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true), new FileListView.ListColumnLayout<ItemType>(false, false, true, false), new FileListView.DetailColumnLayout<ItemType>(false, false, true, false), new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false), new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false), new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false), new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false), new FileListView.AuditTableSchema<ItemType>(true, true, false, false), new FileListView.SummaryTableSchema<ItemType>(true, true, false, false), new FileListView.LegacyTableSchema<ItemType>(true, true, false, true) });
                // CloneableColumn is the only entry here built with three arguments.
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[1] { new FileListView.CloneableColumn<ItemType>(false, false, false) });
                // Clearing the flags and picking up a group marker only happen when this column's
                // own DisableDefaultSort is false. Otherwise Items holds the instances exactly as
                // they were constructed.
                if (!DisableDefaultSort)
                {
                    // Each new instance gets DisableDefaultSort set to false, whatever its
                    // constructor left there.
                    foreach (AppendResult item in d) { e = item; e.DisableDefaultSort = false; }
                    // With no ColumnSource, or no GroupMarker among its columns, nothing is
                    // appended and the list keeps 9 or 28 entries.
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            e = column;
                            // Only the first GroupMarker is taken, because the loop breaks right
                            // after adding it. With all blocks present this gives 29 entries. The
                            // marker is the ColumnSource's own object, not a new instance.
                            if (e is GroupMarker) { d.Add(e); break; }
                        }
                }
                // Items gets an array copy, so changes made to d after this line would not reach
                // Items.
                Items = d.ToArray();
            }
        }
        /// <summary>
        /// Sorting criterion for the audio title member. Its key is a string read through the
        /// literal member name used below.
        /// </summary>
        public class TitleCriterion<ItemType> : AppendResult
        {
            public TitleCriterion() { }
            /// <summary>
            /// This overload leaves IsRequired at whatever value the base type starts with.
            /// </summary>
            public TitleCriterion(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public TitleCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            /// <summary>
            /// The new instance comes from the parameterless constructor, so none of this
            /// instance's flags are copied to it.
            /// </summary>
            public override AppendResult CreateInstance() { return new FileListView.TitleCriterion<ItemType>(); }
            /// <summary>
            /// Name is the display key. Property holds the member name, but the Append overloads
            /// repeat the literal instead of reading Property, so renaming the member means
            /// changing every copy.
            /// </summary>
            public override string Name { get { return "AudioTitle"; } }
            public override string Property { get { return "__2101080005"; } }
            /// <summary>
            /// Next always reads null and ignores assignment; chaining goes through Successor
            /// instead.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }
            /// <summary>
            /// Applies this ordering with the default direction, then recurses into the successor's
            /// ApplyChain. A chain of Title then Album on a list therefore runs OrderBy(title) and
            /// then ThenBy(album).
            /// </summary>
            public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool succeeded)
            {
                AppendResult appended;
                Append(ref Enum, out appended, out succeeded);
                // result is always this, so appended.Successor is this column's own Successor.
                // succeeded is always true from these Append overloads, so the recursion stops
                // only at a null Successor.
                if (appended.Successor != null && succeeded) appended.Successor.ApplyChain(ref Enum, out succeeded);
            }
            /// <summary>
            /// Passing null for ascending makes the full overload fall back to DefaultAscending.
            /// </summary>
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult result, out bool succeeded)
            { Append(ref Enum, null, out result, out succeeded); }
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // ascending true or false overrides the default, and null uses DefaultAscending.
                // For example, with DefaultAscending true and null passed, the sort is ascending.
                succeeded = true; result = this; bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                Expression<Func<TSource, string>> keySelector;
                // A parameter stored in SortContext by an earlier parameter/source call is reused,
                // so the new lambda binds to the same parameter object. Without one, a new
                // parameter of type ItemType named "d" is made.
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Func<TSource, string> compiledKeySelector;
                // With no CachedMemberSource the member is read straight off the parameter.
                // Otherwise it is read off the cached source expression, while the lambda still
                // takes the parameter.
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__2101080005"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__2101080005"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                // The expression form is kept for IQueryable branches so a query provider can
                // translate it, and the compiled delegate is used for in-memory sequences. The
                // cast above gives null unless TSource is exactly ItemType and the member is a
                // string, and then this call throws.
                compiledKeySelector = keySelector.Compile();
                // Some queryables implement IOrderedQueryable without having been sorted. Checking
                // that the query expression's type is IOrderedQueryable confirms an OrderBy was
                // really applied before a ThenBy is added.
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                    Enum = isAscending ? (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TSource>)
                    Enum = isAscending ? (Enum as IQueryable<TSource>).OrderBy(keySelector) : (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TSource>)
                    Enum = isAscending ? (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKeySelector) : (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKeySelector);
                else
                    Enum = isAscending ? Enum.OrderBy(compiledKeySelector) : Enum.OrderByDescending(compiledKeySelector);
            }
            /// <summary>
            /// Builds the key from a caller-supplied member source and parameter instead of reading
            /// SortContext. The ordering rules are the same as in the overload above.
            /// </summary>
            public override void Append<TSource>(ParameterExpression parameter, Expression source, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true; result = this; bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                // This writes shared state. Later short Append calls on any criterion that reads
                // SortContext will build their lambdas on this parameter.
                SortContext.CachedParameter = parameter;
                // source must be an expression over parameter that exposes this member, otherwise
                // PropertyOrField throws. As above, TSource must match the lambda's parameter type
                // exactly for the cast to give a non-null result.
                Expression<Func<TSource, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__2101080005"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                Func<TSource, string> compiledKeySelector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                    Enum = isAscending ? (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TSource>)
                    Enum = isAscending ? (Enum as IQueryable<TSource>).OrderBy(keySelector) : (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TSource>)
                    Enum = isAscending ? (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKeySelector) : (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKeySelector);
                else
                    Enum = isAscending ? Enum.OrderBy(compiledKeySelector) : Enum.OrderByDescending(compiledKeySelector);
            }
            /// <summary>
            /// Same assembly as in FileIdOrdering, but the first slot holds FileIdOrdering with all
            /// four flags false, and TitleCriterion itself is left out.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> d;
                AppendResult e;
                // Every other base entry and its flags match the FileIdOrdering list, so a change
                // to one list usually has to be repeated in the others.
                d = new List<AppendResult>(new AppendResult[9] { new FileListView.FileIdOrdering<ItemType>(false, false, false, false), new FileListView.AlbumCriterion<ItemType>(true, false, false, true), new FileListView.GenreCriterion<ItemType>(true, false, false, true), new FileListView.AudioAuthorSortColumn<ItemType>(true, false, false, true), new FileListView.AudioLengthSortColumn<ItemType>(true, true, false, true), new FileListView.AudioTrackNumberSortColumn<ItemType>(true, true, false, false), new FileListView.AlbumAuthorSortRule<ItemType>(true, false, false, false), new FileListView.BitRateSortRule<ItemType>(true, true, false, false), new FileListView.PropertySortColumn<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[3] { new FileListView.CompactGridColumns<ItemType>(true, false, false, false), new FileListView.WideGridColumns<ItemType>(true, false, false, false), new FileListView.TallGridColumns<ItemType>(true, true, false, false) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[15] { new FileListView.MinimalGridColumns<ItemType>(false, false, false, true), new FileListView.BasicGridColumns<ItemType>(false, false, false, true), new FileListView.CompactColumnLayout<ItemType>(true, false, false, true), new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false), new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false), new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true), new FileListView.ListColumnLayout<ItemType>(false, false, true, false), new FileListView.DetailColumnLayout<ItemType>(false, false, true, false), new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false), new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false), new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false), new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false), new FileListView.AuditTableSchema<ItemType>(true, true, false, false), new FileListView.SummaryTableSchema<ItemType>(true, true, false, false), new FileListView.LegacyTableSchema<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[1] { new FileListView.CloneableColumn<ItemType>(false, false, false) });
                // Same rule as before: with DisableDefaultSort set, the flags stay as constructed
                // and no group marker is added.
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in d) { e = item; e.DisableDefaultSort = false; }
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            e = column;
                            if (e is GroupMarker) { d.Add(e); break; }
                        }
                }
                Items = d.ToArray();
            }
        }
        /// <summary>
        /// Sorting criterion for the audio album member. Apart from its names it follows
        /// TitleCriterion step for step.
        /// </summary>
        public class AlbumCriterion<ItemType> : AppendResult
        {
            public AlbumCriterion() { }
            public AlbumCriterion(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public AlbumCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            public override AppendResult CreateInstance() { return new FileListView.AlbumCriterion<ItemType>(); }
            public override string Name { get { return "AudioAlbum"; } }
            /// <summary>
            /// The Append overloads below repeat this literal directly.
            /// </summary>
            public override string Property { get { return "__41956771"; } }
            public override AppendResult Next { get { return null; } set { } }
            /// <summary>
            /// The default direction comes from DefaultAscending, and the chain continues through
            /// Successor while it is non-null.
            /// </summary>
            public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool succeeded)
            {
                AppendResult appended;
                Append(ref Enum, out appended, out succeeded);
                if (appended.Successor != null && succeeded) appended.Successor.ApplyChain(ref Enum, out succeeded);
            }
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult result, out bool succeeded)
            { Append(ref Enum, null, out result, out succeeded); }
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // An explicit direction wins; otherwise DefaultAscending decides.
                succeeded = true; result = this; bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                Expression<Func<TSource, string>> keySelector;
                // Reuses the shared SortContext parameter when one is stored, so an album key can
                // sit beside keys from earlier criteria on the same parameter.
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Func<TSource, string> compiledKeySelector;
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__41956771"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__41956771"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                compiledKeySelector = keySelector.Compile();
                // ThenBy is used only when the query expression is already typed as an ordered
                // queryable. For example, after a queryable Title criterion has run, Album adds
                // ThenBy(album), while on an unsorted table it adds OrderBy(album).
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                    Enum = isAscending ? (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TSource>)
                    Enum = isAscending ? (Enum as IQueryable<TSource>).OrderBy(keySelector) : (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TSource>)
                    Enum = isAscending ? (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKeySelector) : (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKeySelector);
                else
                    Enum = isAscending ? Enum.OrderBy(compiledKeySelector) : Enum.OrderByDescending(compiledKeySelector);
            }
            /// <summary>
            /// The caller supplies both the lambda parameter and the expression the album member is
            /// read from.
            /// </summary>
            public override void Append<TSource>(ParameterExpression parameter, Expression source, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true; result = this; bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                // Stores the parameter for later short-overload calls on any criterion that reads
                // SortContext.
                SortContext.CachedParameter = parameter;
                Expression<Func<TSource, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__41956771"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                Func<TSource, string> compiledKeySelector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                    Enum = isAscending ? (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TSource>)
                    Enum = isAscending ? (Enum as IQueryable<TSource>).OrderBy(keySelector) : (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TSource>)
                    Enum = isAscending ? (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKeySelector) : (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKeySelector);
                else
                    Enum = isAscending ? Enum.OrderBy(compiledKeySelector) : Enum.OrderByDescending(compiledKeySelector);
            }
            /// <summary>
            /// AlbumCriterion's list holds FileIdOrdering and TitleCriterion first and leaves out
            /// AlbumCriterion, so Items never contains this column's own type among the base
            /// entries.
            /// </summary>
            protected override void BuildColumns()
            {
                List<AppendResult> d;
                AppendResult e;
                // Nine base entries as in the other lists, with GenreCriterion following
                // TitleCriterion.
                d = new List<AppendResult>(new AppendResult[9] { new FileListView.FileIdOrdering<ItemType>(false, false, false, false), new FileListView.TitleCriterion<ItemType>(true, false, false, true), new FileListView.GenreCriterion<ItemType>(true, false, false, true), new FileListView.AudioAuthorSortColumn<ItemType>(true, false, false, true), new FileListView.AudioLengthSortColumn<ItemType>(true, true, false, true), new FileListView.AudioTrackNumberSortColumn<ItemType>(true, true, false, false), new FileListView.AlbumAuthorSortRule<ItemType>(true, false, false, false), new FileListView.BitRateSortRule<ItemType>(true, true, false, false), new FileListView.PropertySortColumn<ItemType>(true, false, false, true) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[3] { new FileListView.CompactGridColumns<ItemType>(true, false, false, false), new FileListView.WideGridColumns<ItemType>(true, false, false, false), new FileListView.TallGridColumns<ItemType>(true, true, false, false) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[15] { new FileListView.MinimalGridColumns<ItemType>(false, false, false, true), new FileListView.BasicGridColumns<ItemType>(false, false, false, true), new FileListView.CompactColumnLayout<ItemType>(true, false, false, true), new FileListView.ExtendedColumnLayout<ItemType>(true, true, true, false), new FileListView.ReadOnlyColumnLayout<ItemType>(true, false, false, false), new FileListView.GroupedColumnLayout<ItemType>(true, true, false, true), new FileListView.ListColumnLayout<ItemType>(false, false, true, false), new FileListView.DetailColumnLayout<ItemType>(false, false, true, false), new FileListView.SimpleColumnLayout<ItemType>(false, false, false, false), new FileListView.CompactLayoutProvider<ItemType>(true, true, true, false), new FileListView.MinimalLayoutProvider<ItemType>(true, true, true, false), new FileListView.ArchiveTableSchema<ItemType>(true, true, false, false), new FileListView.AuditTableSchema<ItemType>(true, true, false, false), new FileListView.SummaryTableSchema<ItemType>(true, true, false, false), new FileListView.LegacyTableSchema<ItemType>(true, true, false, true) });
                if (FileSystemSyncView.IsInitialized) d.AddRange(new AppendResult[1] { new FileListView.CloneableColumn<ItemType>(false, false, false) });
                if (!DisableDefaultSort)
                {
                    foreach (AppendResult item in d) { e = item; e.DisableDefaultSort = false; }
                    if (ColumnSource != null)
                        foreach (AppendResult column in ColumnSource.Columns)
                        {
                            e = column;
                            if (e is GroupMarker) { d.Add(e); break; }
                        }
                }
                Items = d.ToArray();
            }
        }
        public partial class GenreCriterion<ItemType> : AppendResult
        {
            /// <summary>
            /// Instances made this way keep every flag at the base type's starting value.
            /// </summary>
            public GenreCriterion() { }
            public GenreCriterion(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public GenreCriterion(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            public override AppendResult CreateInstance() { return new FileListView.GenreCriterion<ItemType>(); }
            public override string Name { get { return "AudioGenre"; } }
            /// <summary>
            /// Member name for the genre key. The literal is repeated in both Append overloads.
            /// </summary>
            public override string Property { get { return "__733666463"; } }
            public override AppendResult Next { get { return null; } set { } }
            /// <summary>
            /// Applies the genre ordering, then hands the same sequence on to Successor when one is
            /// set.
            /// </summary>
            public override void ApplyChain<TSource>(ref IEnumerable<TSource> Enum, out bool succeeded)
            {
                AppendResult appended;
                Append(ref Enum, out appended, out succeeded);
                if (appended.Successor != null && succeeded) appended.Successor.ApplyChain(ref Enum, out succeeded);
            }
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, out AppendResult result, out bool succeeded)
            { Append(ref Enum, null, out result, out succeeded); }
            public override void Append<TSource>(ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                // Sets result to this and succeeded to true before any work, so both are set even
                // when the sort step later throws.
                succeeded = true; result = this; bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                Expression<Func<TSource, string>> keySelector;
                // The fallback parameter is typed as ItemType. A generic call with a different
                // TSource makes the cast below give null.
                ParameterExpression parameter = SortContext.CachedParameter ?? Expression.Parameter(typeof(ItemType), "d");
                Func<TSource, string> compiledKeySelector;
                if (SortContext.CachedMemberSource == null)
                    keySelector = Expression.Lambda(Expression.PropertyOrField(parameter, "__733666463"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                else
                    keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__733666463"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                compiledKeySelector = keySelector.Compile();
                // The same four-way choice as in the other criteria: queryable ThenBy, queryable
                // OrderBy, in-memory ThenBy, in-memory OrderBy.
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                    Enum = isAscending ? (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TSource>)
                    Enum = isAscending ? (Enum as IQueryable<TSource>).OrderBy(keySelector) : (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TSource>)
                    Enum = isAscending ? (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKeySelector) : (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKeySelector);
                else
                    Enum = isAscending ? Enum.OrderBy(compiledKeySelector) : Enum.OrderByDescending(compiledKeySelector);
            }
            /// <summary>
            /// Reads the genre member from the supplied source expression and ignores
            /// CachedMemberSource.
            /// </summary>
            public override void Append<TSource>(ParameterExpression parameter, Expression source, ref IEnumerable<TSource> Enum, bool? ascending, out AppendResult result, out bool succeeded)
            {
                succeeded = true; result = this; bool isAscending = ascending != null ? (bool)ascending : DefaultAscending;
                // After this call, short Append calls that read SortContext bind their lambdas to
                // this parameter rather than a fresh "d".
                SortContext.CachedParameter = parameter;
                Expression<Func<TSource, string>> keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__733666463"), new ParameterExpression[1] { parameter }) as Expression<Func<TSource, string>>;
                Func<TSource, string> compiledKeySelector = keySelector.Compile();
                if (Enum is IOrderedQueryable<TSource> && (Enum as IQueryable<TSource>).Expression.Type == typeof(IOrderedQueryable<TSource>))
                    Enum = isAscending ? (Enum as IOrderedQueryable<TSource>).ThenBy(keySelector) : (Enum as IOrderedQueryable<TSource>).ThenByDescending(keySelector);
                else if (Enum is IQueryable<TSource>)
                    Enum = isAscending ? (Enum as IQueryable<TSource>).OrderBy(keySelector) : (Enum as IQueryable<TSource>).OrderByDescending(keySelector);
                else if (Enum is IOrderedEnumerable<TSource>)
                    Enum = isAscending ? (Enum as IOrderedEnumerable<TSource>).ThenBy(compiledKeySelector) : (Enum as IOrderedEnumerable<TSource>).ThenByDescending(compiledKeySelector);
                else
                    Enum = isAscending ? Enum.OrderBy(compiledKeySelector) : Enum.OrderByDescending(compiledKeySelector);
            }
        }
    }
}
