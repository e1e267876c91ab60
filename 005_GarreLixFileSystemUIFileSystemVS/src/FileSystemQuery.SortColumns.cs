/*
 * Builds the filtered, ordered sequences of application entries behind a paged file-system query,
 * and defines sort rules that add ordering keys to such sequences. Each data source's
 * EnumerateEntries starts from Source and applies a first ordering or projection. It then runs the
 * context's sort rule and the per-column sort rules, asks BuildFilter for a filter and joins it
 * with the inherited PredicateExpression. An IQueryable sequence is extended with expression trees
 * so its provider can translate them; any other sequence gets compiled delegates. A failing step
 * sets success to false and makes the method return null.
 */
using System;
using System.Windows;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Collections.Generic;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileSystemQuery : DependencyObject, IPagedDocument {
        public partial class CompositeKeyLookup<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry {
            internal sealed partial class FilterClosure {
                public Func<ItemType, bool> Predicate;
                public CompositeKeyLookup<ItemType> Owner;
                /// <summary>
                /// Both tests must pass: the closure's own predicate runs first, and because
                /// &amp;&amp; short-circuits, the owner's CompiledPredicate is skipped for entries
                /// the first one rejects.
                /// </summary>
                public bool Matches(ItemType d) { return Predicate(d) && Owner.CompiledPredicate(d); }
            }
        }
        /// <summary>
        /// Orders entries by IsEnabled, then by the context's SortNode rule, then by the sort rules
        /// of the named columns not yet applied, and finally filters them.
        /// </summary>
        public class CompositeKeySort<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry {
            protected string[] FieldNames = null;
            /// <summary>
            /// The array reference is kept as given; a null or empty array means no per-column
            /// sorting, and it is passed to BuildFilter unchanged.
            /// </summary>
            public CompositeKeySort(string[] names) { FieldNames = names; }
            /// <summary>
            /// The clone shares the same FieldNames array and copies ParameterExpr, so changing the
            /// array's elements affects both instances.
            /// </summary>
            public override QueryTemplate Clone() { return new CompositeKeySort<ItemType>(FieldNames) { ParameterExpr = ParameterExpr }; }
            public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool success) {
                success = true;
                IEnumerable<ItemType> entries;
                // IsEnabled is the primary key, so with ascending order entries whose IsEnabled is
                // false come before those where it is true. An IQueryable source stays queryable
                // so the ordering becomes part of its expression.
                if (QueryContext.IsAscending) { if (Source is IQueryable<ItemType>) { IQueryable<ItemType> c = Source.AsQueryable();
                    entries = c.OrderBy(x => x.IsEnabled);
                }
                else entries = Source.OrderBy(x => x.IsEnabled); } else { if (Source is IQueryable<ItemType>) { IQueryable<ItemType> c = Source.AsQueryable();
                    entries = c.OrderByDescending(x => x.IsEnabled);
                }
                else entries = Source.OrderByDescending(x => x.IsEnabled); }
                // The SortNode rule receives a sequence that is already ordered by IsEnabled.
                if (QueryContext.SortNode != null) { QueryContext.SortNode.SortRule.ApplyTo<ItemType>(ref entries, out success);
                    if (!success) return null; }
                // Only columns of QueryContext.Columns whose Name appears in FieldNames are
                // considered. A column is skipped when it or its ColumnSource is excluded, or when
                // AppliedColumns already holds a column of that name. Example: FieldNames
                // {"A","B"} with "A" already applied appends only B's rule.
                if (FieldNames != null && FieldNames.Length > 0) { var selected = QueryContext.Columns.Where(x => FieldNames.Contains(x.Name)); var applied = QueryContext.AppliedColumns;
                    foreach (var column in selected) { if (column.IsExcluded || (column.ColumnSource != null && column.ColumnSource.IsExcluded)) continue; var found = false;
                        foreach (var done in applied)
                            if (done.Name == column.Name) { found = true; break; }
                        if (!found) { AppendResult result; column.SortRule.Append<ItemType>(ref entries, QueryContext.IsAscending, out result, out success);
                            if (!success) return null; } } }
                // combined stays null unless both a BuildFilter result and PredicateExpression
                // exist; in every other case predicate is the delegate used.
                Expression<Func<ItemType, bool>> filter = null; Func<ItemType, bool> predicate = null; Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // Reusing PredicateExpression's own parameter lets BuildFilter's body and the
                // predicate body share one ParameterExpression, which AndAlso needs to form a
                // single valid lambda. Without a predicate, a parameter named "d" is created once
                // and cached in parameterExpression for later calls.
                if (PredicateExpression != null) parameter = PredicateExpression.Parameters[0];
                else { if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpression; }
                BuildFilter(entry, FieldNames, parameter,
                    out filter, out predicate, out success);
                if (!success) return null;
                // With both filters, the bodies are joined by AndAlso for queryables, and combined
                // calls both delegates for in-memory sequences. With only PredicateExpression, it
                // and CompiledPredicate are used alone. With neither, filter stays null and no
                // Where is added.
                if (PredicateExpression != null) { if (filter != null) {
                            var body = Expression.AndAlso(filter.Body, PredicateExpression.Body);
                            var parameters = new ParameterExpression[] { parameter };
                            filter = Expression.Lambda<Func<ItemType, bool>>(body, parameters);
                            combined = x => predicate(x) && CompiledPredicate(x);
                        } else { filter = PredicateExpression;
                            predicate = CompiledPredicate; } }
                // Queryable sequences take the expression filter; others take combined when both
                // filters exist, otherwise the single predicate delegate.
                if (filter != null) { if (entries is IQueryable<ItemType>) { entries = entries.AsQueryable().Where(filter); }
                    else entries = entries.Where(combined ?? predicate); }
                // The result is a deferred LINQ sequence, so the sorting and filtering run only
                // when it is enumerated.
                return entries;
            }
        }
        /// <summary>
        /// Projects Source through an identity Select, applies the context's sort rule and any
        /// chain it returns, then each FileNode column's sort rule, then a filter over the column
        /// names.
        /// </summary>
        public class DistinctColumn<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry {
            public override string Key { get { return "__1107162288"; } }
            public override string Description { get { return "__626048178"; } }
            protected FileNode[] FieldList = null;
            public DistinctColumn(FileNode[] columns) { FieldList = columns; }
            public override QueryTemplate Clone() { return new DistinctColumn<ItemType>(FieldList) { ParameterExpr
                = ParameterExpr }; }
            public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool success) {
                success = true;
                IEnumerable<ItemType> entries;
                if (QueryContext.IsAscending) { if (Source is IQueryable<ItemType>) {
                        // Sequences returned by Select are not ordered types, so the first rule
                        // appended by Append orders from scratch rather than calling ThenBy.
                        IQueryable<ItemType> c = Source.AsQueryable(); entries = c.Select(d => d);
                    } else entries = Source.Select(d => d); } else { if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> c = Source.AsQueryable(); entries = c.Select(d => d);
                    } else entries = Source.Select(d => d); }
                AppendResult result;
                // The rule reports the rule it used through result; a non-null Chain on that
                // result is applied next, before the column rules, so its keys rank above theirs.
                QueryContext.SortRule.Append<ItemType>(ref entries, QueryContext.IsAscending, out result, out success);
                if (!success) return null;
                if (result != null && result.Chain != null) {
                    result.Chain.ApplyTo<ItemType>(ref entries, out success);
                    if (!success) return null;
                }
                if (FieldList != null && FieldList.Length > 0) {
                    foreach (var column in FieldList) {
                        // Each column's key is appended in FieldList order, so later columns only
                        // break ties left by earlier keys.
                        column.SortRule.Append<ItemType>(ref entries, QueryContext.IsAscending, out result, out success);
                        if (!success) return null;
                    }
                }
                Expression<Func<ItemType, bool>> filter = null; Func<ItemType, bool> predicate = null; Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (PredicateExpression != null) parameter = PredicateExpression.Parameters[0];
                else { if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpression; }
                // BuildFilter always receives a non-null array here: empty when FieldList is null
                // or empty, otherwise the column names in FieldList order.
                string[] names = new List<string>().ToArray();
                if (FieldList != null && FieldList.Length > 0) {
                    List<string> nameList = new List<string>();
                    foreach (var column in FieldList) nameList.Add(column.Name);
                    names = nameList.ToArray();
                }
                BuildFilter(entry, names, parameter,
                    out filter, out predicate, out success);
                if (!success) return null;
                if (PredicateExpression != null) { if (filter != null) {
                    var body = Expression.AndAlso(filter.Body, PredicateExpression.Body);
                    var parameters = new ParameterExpression[] { parameter };
                    filter = Expression.Lambda<Func<ItemType, bool>>(body, parameters);
                    combined = x => predicate(x) && CompiledPredicate(x); } else { filter = PredicateExpression;
                    predicate = CompiledPredicate; } }
                if (filter != null) { if (entries is IQueryable<ItemType>) { entries = entries.AsQueryable().Where(filter); }
                    else entries = entries.Where(combined ?? predicate); }
                return entries; }
        }
        public class ListColumn<ItemType> : DataSourceBase<ItemType> where ItemType : AppEntry {
            public override string Key { get { return "__472904811"; } }
            public override string Description { get { return "__626048178"; } }
            protected FileNode[] FieldList = null;
            public ListColumn(FileNode[] columns) { FieldList = columns; }
            public override QueryTemplate Clone() { return new ListColumn<ItemType>(FieldList) { ParameterExpr
                = ParameterExpr }; }
            /// <summary>
            /// Follows the same steps as DistinctColumn: identity projection, context sort rule and
            /// its chain, column sort rules, then the joined filter.
            /// </summary>
            public override IEnumerable<ItemType> EnumerateEntries(AppEntry entry, out bool success) {
                success = true;
                IEnumerable<ItemType> entries;
                if (QueryContext.IsAscending) { if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> c = Source.AsQueryable(); entries = c.Select(d => d);
                    } else entries = Source.Select(d => d); } else { if (Source is IQueryable<ItemType>) {
                        IQueryable<ItemType> c = Source.AsQueryable(); entries = c.Select(d => d);
                    } else entries = Source.Select(d => d); }
                AppendResult result;
                QueryContext.SortRule.Append<ItemType>(ref entries, QueryContext.IsAscending, out result, out success);
                if (!success) return null;
                if (result != null && result.Chain != null) {
                    result.Chain.ApplyTo<ItemType>(ref entries, out success);
                    if (!success) return null;
                }
                if (FieldList != null && FieldList.Length > 0) {
                    foreach (var column in FieldList) {
                        column.SortRule.Append<ItemType>(ref entries, QueryContext.IsAscending, out result, out success);
                        if (!success) return null;
                    }
                }
                Expression<Func<ItemType, bool>> filter = null; Func<ItemType, bool> predicate = null; Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                if (PredicateExpression != null) parameter = PredicateExpression.Parameters[0];
                else { if (parameterExpression == null) parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    parameter = parameterExpression; }
                // The names come from FieldList in order, and an empty array is used when there
                // are no columns.
                string[] names = new List<string>().ToArray();
                if (FieldList != null && FieldList.Length > 0) {
                    List<string> nameList = new List<string>();
                    foreach (var column in FieldList) nameList.Add(column.Name);
                    names = nameList.ToArray();
                }
                BuildFilter(entry, names, parameter,
                    out filter, out predicate, out success);
                if (!success) return null;
                if (PredicateExpression != null) { if (filter != null) {
                    var body = Expression.AndAlso(filter.Body, PredicateExpression.Body);
                    var parameters = new ParameterExpression[] { parameter };
                    filter = Expression.Lambda<Func<ItemType, bool>>(body, parameters);
                    combined = x => predicate(x) && CompiledPredicate(x); } else { filter = PredicateExpression;
                    predicate = CompiledPredicate; } }
                if (filter != null) { if (entries is IQueryable<ItemType>) { entries = entries.AsQueryable().Where(filter); }
                    else entries = entries.Where(combined ?? predicate); }
                return entries; }
        }
        /// <summary>
        /// Sort rule that orders entries by a single string property, read either from the entry
        /// itself or from a cached member expression.
        /// </summary>
        public class ApplicationIdSort<ItemType> : AppendResult {
            public ApplicationIdSort() {  } public ApplicationIdSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public ApplicationIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute;
                IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            public override AppendResult CreateNew() { return new ApplicationIdSort<ItemType>(); }
            public override string Name { get { return "ApplicationID"; } }
            public override string Property { get { return "__189434894"; } }
            /// <summary>
            /// Next always reads as null and assignments are dropped, so this rule cannot be linked
            /// through Next; only Chain continues a sequence of rules.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }
            /// <summary>
            /// Append sets result to this instance, so the Chain applied afterwards is this rule's
            /// own Chain, and only when the append succeeded.
            /// </summary>
            public override void ApplyTo<TEntry>(ref IEnumerable<TEntry> Enum, out bool success) { AppendResult result;
                Append(ref Enum, out result, out success);
                if (result.Chain != null && success) result.Chain.ApplyTo(ref Enum, out success); }
            public override void Append<TEntry>(ref IEnumerable<TEntry> Enum, out AppendResult result, out bool success) {
                Append(ref Enum, null, out result, out success); }
            public override void Append<TEntry>(ref IEnumerable<TEntry> Enum, bool? ascending, out AppendResult result, out bool success) { success = true;
                // A null ascending argument falls back to DefaultAscending.
                result = this; var asc = (ascending.HasValue ? ascending.Value : DefaultAscending);
                // Reusing SortContext.CachedParameter keeps this key selector on the same
                // parameter as expressions built earlier. When CachedMemberSource is set, the
                // property is read from that expression instead of from the parameter itself.
                ParameterExpression parameter = SortContext.CachedParameter != null ? SortContext.CachedParameter : Expression.Parameter(typeof(ItemType), "d");
                var keySelector = Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource ?? parameter, "__189434894"), parameter) as Expression<Func<TEntry, string>>;
                // The branch order matters. A queryable may implement IOrderedQueryable without
                // any OrderBy applied, so ThenBy is chosen only when the expression's static type
                // is IOrderedQueryable; other queryables get OrderBy. In-memory sequences use the
                // compiled delegate, with ThenBy when already ordered. Example: a Where result
                // gets OrderBy, while an OrderBy result gets ThenBy.
                var compiledSelector = keySelector.Compile(); if (Enum is IOrderedQueryable<TEntry> && (Enum as IQueryable<TEntry>).Expression.Type == typeof(IOrderedQueryable<TEntry>)) { if (asc) Enum = (Enum as IOrderedQueryable<TEntry>)
                    .ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TEntry>).ThenByDescending(keySelector); }
                else if (Enum is IQueryable<TEntry>) { if (asc) Enum = (Enum as IQueryable<TEntry>).OrderBy(keySelector);
                else Enum = (Enum as IQueryable<TEntry>).OrderByDescending(keySelector); }
                else if (Enum is IOrderedEnumerable<TEntry>) { if (asc) Enum = (Enum as IOrderedEnumerable<TEntry>)
                    .ThenBy(compiledSelector); else Enum = (Enum as IOrderedEnumerable<TEntry>).ThenByDescending(compiledSelector); }
                else { if (asc) Enum = Enum.OrderBy(compiledSelector); else Enum = Enum.OrderByDescending(compiledSelector); } }
            /// <summary>
            /// Builds the key from the given source expression and stores the given parameter in
            /// SortContext.CachedParameter, so later calls to the other overload reuse it.
            /// </summary>
            public override void Append<TEntry>(ParameterExpression parameter,
            Expression source, ref IEnumerable<TEntry> Enum, bool? ascending, out AppendResult result, out bool success) {
                success = true; result = this; var asc = (ascending.HasValue ? ascending.Value : DefaultAscending);
                SortContext.CachedParameter = parameter; var keySelector = Expression.Lambda(Expression.PropertyOrField(source, "__189434894"), new ParameterExpression[] { parameter })
                    as Expression<Func<TEntry, string>>;
                var compiledSelector = keySelector.Compile(); if (Enum is IOrderedQueryable<TEntry> && (Enum as IQueryable<TEntry>).Expression.Type == typeof(IOrderedQueryable<TEntry>)) { if (asc) Enum = (Enum as IOrderedQueryable<TEntry>)
                    .ThenBy(keySelector); else Enum = (Enum as IOrderedQueryable<TEntry>).ThenByDescending(keySelector); }
                else if (Enum is IQueryable<TEntry>) { if (asc) Enum = (Enum as IQueryable<TEntry>).OrderBy(keySelector);
                else Enum = (Enum as IQueryable<TEntry>).OrderByDescending(keySelector); }
                else if (Enum is IOrderedEnumerable<TEntry>) { if (asc) Enum = (Enum as IOrderedEnumerable<TEntry>)
                    .ThenBy(compiledSelector); else Enum = (Enum as IOrderedEnumerable<TEntry>).ThenByDescending(compiledSelector); }
                else { if (asc) Enum = Enum.OrderBy(compiledSelector); else Enum = Enum.OrderByDescending(compiledSelector); } }
            /// <summary>
            /// Lists four base steps and adds two reference-node steps when FileSystemSyncView is
            /// initialized, giving four or six. Unless DisableDefaultSort is set, each step's
            /// DisableDefaultSort is cleared and the first GroupMarker found in
            /// ColumnSource.Columns is appended, at most one. The resulting list order becomes
            /// Items.
            /// </summary>
            protected override void BuildSteps() { var steps = new List<AppendResult> { new AppIdRule<ItemType>(false, false, false,
                    false), new AssocWeightSortRule<ItemType>(true, true, false, false), new CmdLineParametersSortRule<ItemType>(true, false,
                    false, false), new CompositeKeySortRule<ItemType>(true, true, true, false) }; if (FileSystemSyncView
                    .IsInitialized) { steps.AddRange(new AppendResult[] { new DataProcApplicationRefNode<ItemType>(false, false, false),
                    new FileCustomVideoStreamRefNode<ItemType>(false, false, false) }); } if (!DisableDefaultSort) { foreach (var step in steps) {
                    AppendResult current = step; current.DisableDefaultSort = false; } if (ColumnSource != null) { foreach (
                    AppendResult column in ColumnSource.Columns) { AppendResult current = column; if (current is GroupMarker
                    ) { steps.Add(current); break; } } } } Items = steps.ToArray(); }
        }
        public partial class AppIdRule<ItemType> : AppendResult {
            /// <summary>
            /// The constructors only set flags; the three-argument form leaves IsRequired at its
            /// default.
            /// </summary>
            public AppIdRule() {  } public AppIdRule(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public AppIdRule(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) { IsFileAttribute = isFileAttribute;
                IsSet = isSet; IsRequired = isRequired; IsNegated = isNegated; }
            public override AppendResult CreateNew() { return new AppIdRule<ItemType>(); }
            public override string Name { get { return "FileID"; } }
            public override string Property { get { return "__390303800"; } }
            /// <summary>
            /// As with ApplicationIdSort, Next is fixed at null and ignores assignment.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }
            /// <summary>
            /// The append runs first and the returned rule's Chain runs only if that append
            /// succeeded.
            /// </summary>
            public override void ApplyTo<TEntry>(ref IEnumerable<TEntry> Enum, out bool success) {
                AppendResult result; Append(ref Enum, out result, out success); if (result.Chain != null && success)
                    result.Chain.ApplyTo(ref Enum, out success); }
            /// <summary>
            /// Passes null as the direction, so the overload that takes ascending decides the sort
            /// direction.
            /// </summary>
            public override void Append<TEntry>(ref IEnumerable<TEntry> Enum, out AppendResult result, out bool success) {
                Append(ref Enum, null, out result, out success);
            }
        }
    }
}
