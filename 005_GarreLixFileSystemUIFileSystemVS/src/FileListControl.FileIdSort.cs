/*
 * Builds the ordered and filtered item sequences behind a file list, working on either a
 * database-backed IQueryable or an in-memory IEnumerable. The two query classes put a primary
 * ordering on Source, chain further sort steps onto it, and then add a Where built by BuildFilter
 * and ExtraFilter. Sort steps such as FileIdSort and AddDateSort choose OrderBy or ThenBy from the
 * shape of the sequence they receive. This means the order of calls sets which key is primary. The
 * steps share one lambda parameter through SortContext, so keys from different steps can target
 * the same query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Data.Linq;
using Expression = System.Linq.Expressions.Expression;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
     public partial class FileListControl: DependencyObject, IPagedDocument {
        public partial class AccessedDateFilter<ItemType> : FileListControl.QueryBase<ItemType> where ItemType: IFileEntry {
            /// <summary>
            /// Returns null with succeeded false as soon as any sort or filter step fails.
            /// Otherwise it returns a deferred sequence that has not been run yet.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded)
            {
                succeeded = true;

                IEnumerable<ItemType> items;
                // The access-date key is read through a FileRecord7 cast. For an IQueryable source
                // the lambda becomes an expression tree that the provider translates. For other
                // sources it runs as a delegate on each item.
                if (QueryContext.Ascending)
                {
                    if (Source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)Source).OrderBy(d => ((IFileEntry)(d as FileRecord7)).AccessDate);
                    else
                        items = Source.OrderBy(d => ((IFileEntry)(d as FileRecord7)).AccessDate);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        items = ((IQueryable<ItemType>)Source).OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).AccessDate);
                    else
                        items = Source.OrderByDescending(d => ((IFileEntry)(d as FileRecord7)).AccessDate);
                }
                // This runs after the primary ordering, so items is already ordered and the next
                // step's keys become secondary keys (ThenBy) rather than replacing the access-date
                // order.
                if (QueryContext.NextSort != null)
                {
                    QueryContext.NextSort.SortStep.ApplyOrdering(ref items, out succeeded);
                    if (!succeeded) return null;
                }
                // Adds a secondary sort for each named column that is not excluded and not already
                // applied. Example: fileNames {"A","B"} with an applied column named "B" appends
                // only column A.
                if (fileNames != null && fileNames.Length > 0)
                {
                    IEnumerable<FileNode> selected = QueryContext.Columns.Where(d => fileNames.Contains(d.Name));
                    FileNode[] applied = QueryContext.AppliedColumns;
                    foreach (FileNode node in selected)
                    {
                        // A node is skipped if it is excluded itself or if its ColumnSource is
                        // excluded. The && binds tighter than ||, so the ColumnSource is checked
                        // only when it is non-null.
                        if (node.IsExcluded || node.ColumnSource != null && node.ColumnSource.IsExcluded)
                            continue;
                        bool found = false;
                        // The match against applied columns is by Name, not by reference.
                        foreach (FileNode other in applied)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            // Each appended step takes its direction from QueryContext.Ascending,
                            // not from its own default.
                            node.SortStep.Append(ref items, QueryContext.Ascending, out AppendResult trash, out succeeded);
                            if (!succeeded) return null;
                        }
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> primaryFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                // The filter expression must be built on the same ParameterExpression as
                // ExtraFilter so that their bodies can later be joined with AndAlso. A body that
                // refers to a different parameter object would not bind in the combined lambda.
                ParameterExpression parameter;
                if (ExtraFilter != null)
                    parameter = ExtraFilter.Parameters[0];
                else
                {
                    // DefaultParameter is created lazily once and then reused, so repeated queries
                    // share one parameter.
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                BuildFilter(entry, fileNames, parameter, out filter, out primaryFilter, out succeeded);
                if (!succeeded) return null;
                if(ExtraFilter != null)
                {
                    if(filter != null)
                    {
                        // Joins the two bodies into a single lambda for query providers. The
                        // matching delegate pair is kept in combinedFilter for the in-memory path.
                        BinaryExpression both = Expression.AndAlso(filter.Body, ExtraFilter.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(both, parameter);
                        combinedFilter = (d1) => primaryFilter(d1) && this.ExtraFilterFunc(d1);
                    }else{
                        // When BuildFilter yields no filter, ExtraFilter alone is used, with
                        // ExtraFilterFunc as its compiled form.
                        filter = ExtraFilter; primaryFilter = ExtraFilterFunc;
                    }
                }
                // Queryable sequences get the expression so the provider can translate it.
                // Enumerables get combinedFilter if both filters exist, otherwise primaryFilter.
                // When filter is null, no Where is added.
                if(filter != null) if(items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where(filter); else items = items.Where(combinedFilter != null ? combinedFilter : primaryFilter);
                return items;
            }
        }

        /// <summary>
        /// Orders by the context's sort step, then by each explicitly selected column in array
        /// order, and filters on the names of those columns.
        /// </summary>
        public class SelectedFiles<ItemType> : FileListControl.QueryBase<ItemType> where ItemType: IFileEntry {
            public override string DisplayName { get { return "__686863125"; } }
            protected  FileNode[] files = null;
            /// <summary>
            /// Stores the array reference as given; the nodes are not copied.
            /// </summary>
            public SelectedFiles(FileNode[] selectedFiles)
            {
                files = selectedFiles;
            }
            /// <summary>
            /// The clone shares the same files array and ParameterExpr with the original.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new SelectedFiles<ItemType>(files) { ParameterExpr = ParameterExpr, };
            }


            public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded)
            {
                succeeded = true;

                // The identity Select starts a new sequence over Source that keeps its queryable
                // or enumerable kind. Its expression type is not IOrderedQueryable, so the first
                // Append below applies OrderBy instead of ThenBy.
                IEnumerable<ItemType> items = Source is IQueryable<ItemType> ? ((IQueryable<ItemType>)Source).Select(d => d) : Source.Select(d => d);
                // result is the step that was applied. Its NextSort, if any, is chained right
                // after it, before the selected columns are added.
                QueryContext.SortStep.Append(ref items, QueryContext.Ascending, out AppendResult result, out succeeded);
                if (!succeeded) return null;
                if (result.NextSort != null)
                {
                    result.NextSort.ApplyOrdering(ref items, out succeeded);
                    if (!succeeded) return null;
                }
                if(files != null && files.Length > 0)
                {
                    // Each selected node adds a further ThenBy key in array order. Unlike
                    // AccessedDateFilter, no exclusion or already-applied check is made here.
                    foreach (FileNode node in files)
                    {
                        node.SortStep.Append(ref items, QueryContext.Ascending, out result, out succeeded);
                        if (!succeeded) return null;
                    }
                }
                Expression<Func<ItemType, bool>> filter = null;
                Func<ItemType, bool> primaryFilter = null;
                Func<ItemType, bool> combinedFilter = null;
                ParameterExpression parameter;
                if (ExtraFilter != null)
                    parameter = ExtraFilter.Parameters[0];
                else
                {
                    if (DefaultParameter == null) DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = DefaultParameter;
                }
                // The names are collected in array order. An empty or null files array gives an
                // empty name array to BuildFilter.
                List<string> names = new List<string>();
                if (files != null)
                    foreach (FileNode node in files) names.Add(node.Name);
                BuildFilter(entry, names.ToArray(), parameter, out filter, out primaryFilter, out succeeded);
                if (!succeeded) return null;
                if(ExtraFilter != null)
                {
                    if(filter != null)
                    {
                        BinaryExpression both = Expression.AndAlso(filter.Body, ExtraFilter.Body);
                        filter = Expression.Lambda<Func<ItemType, bool>>(both, parameter);
                        combinedFilter = (d1) => primaryFilter(d1) && this.ExtraFilterFunc(d1);
                    }else{
                        filter = ExtraFilter; primaryFilter = ExtraFilterFunc;
                    }
                }
                if(filter != null) if(items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where(filter); else items = items.Where(combinedFilter != null ? combinedFilter : primaryFilter);
                return items;
            }
        }

        /// <summary>
        /// A sort step keyed on one string member of the item. It also holds the list of sibling
        /// steps that BuildSteps assembles.
        /// </summary>
        public class FileIdSort<ItemType> : AppendResult {
            public FileIdSort() { }
            /// <summary>
            /// The three-argument form leaves IsRequired at its default value.
            /// </summary>
            public FileIdSort(bool isFileAttribute, bool isSet, bool isNegated) {
                IsFileAttribute = isFileAttribute; 
                IsSet = isSet;
                IsNegated = isNegated;
            }
            public FileIdSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated) {
                IsFileAttribute = isFileAttribute; 
                IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew() { return new FileIdSort<ItemType>(); }

            public override string Name { get { return "FileID"; } }
            public override string Property { get { return "__390303800"; } }
            /// <summary>
            /// Next always reads as null, and values assigned to it are discarded.
            /// </summary>
            public override AppendResult Next { get { return null; } set { } }

            /// <summary>
            /// Applies this step in its default direction, then follows the NextSort chain
            /// recursively. The recursion stops at the first failure or the first step with no
            /// NextSort.
            /// </summary>
            public override void ApplyOrdering<TItem>(ref IEnumerable<TItem> Enum, out bool succeeded)
            {
                AppendResult result;
                // Append sets result to this instance, so result.NextSort is this step's own
                // NextSort.
                Append(ref Enum, out result, out succeeded);
                if(result.NextSort != null && succeeded)
                    result.NextSort.ApplyOrdering(ref Enum, out succeeded);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool succeeded) {
                // Passing a null override makes the step sort in DefaultAscending order.
                Append(ref Enum, null, out result, out succeeded);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascendingOverride, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                // An explicit override wins. Example: DefaultAscending true with an override of
                // false sorts descending.
                var d = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                // Reusing SortContext.CachedParameter keeps every sort key built on the same
                // parameter object. When CachedMemberSource is set, the member is read from that
                // expression instead of straight from the parameter.
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // Expression.Lambda infers Func<ItemType, memberType>. The as cast is non-null
                // only when TItem is ItemType and the member is a string. Otherwise keyExpression
                // is null and Compile throws.
                Expression<Func<TItem, String>> keyExpression = (SortContext.CachedMemberSource == null ? Expression.Lambda(Expression.PropertyOrField(parameter, "__390303800"), parameter)
                            : Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__390303800"), parameter)) as Expression<Func<TItem, String>>;
                // The compiled delegate is needed only by the in-memory branches below.
                var keySelector = keyExpression.Compile();
                // Many queryables implement IOrderedQueryable even when no order has been applied.
                // Checking that the expression's static type is IOrderedQueryable confirms that an
                // OrderBy was really applied before ThenBy is used.
                if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    Enum = d ? ((IOrderedQueryable<TItem>)Enum).ThenBy(keyExpression) : ((IOrderedQueryable<TItem>)Enum).ThenByDescending(keyExpression);
                else if (Enum is IQueryable<TItem>)
                    Enum = d ? ((IQueryable<TItem>)Enum).OrderBy(keyExpression) : ((IQueryable<TItem>)Enum).OrderByDescending(keyExpression);
                else
                {
                    // For in-memory sequences, an existing IOrderedEnumerable gets a secondary
                    // key, and any other sequence gets a fresh primary ordering.
                    if (Enum is IOrderedEnumerable<TItem>) 
                        if (d) Enum = ((IOrderedEnumerable<TItem>)Enum).ThenBy(keySelector);
                        else Enum = ((IOrderedEnumerable<TItem>)Enum).ThenByDescending(keySelector);
                    else
                    {
                        if (d) Enum = Enum.OrderBy(keySelector);
                        else Enum = Enum.OrderByDescending(keySelector);
                    }
                }
            }

            /// <summary>
            /// Here the caller supplies the parameter and the source expression the member is read
            /// from. Storing the parameter in SortContext makes later calls to the simpler overload
            /// reuse it.
            /// </summary>
            public override void Append<TItem>(ParameterExpression parameter, Expression source, ref IEnumerable<TItem> Enum, bool? ascendingOverride, out AppendResult result, out bool succeeded)
            {
                succeeded = true;
                result = this;
                var d = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                SortContext.CachedParameter = parameter;
                // Unlike the overload above, this one ignores CachedMemberSource and always reads
                // the member from the given source expression.
                Expression<Func<TItem, String>> keyExpression = Expression.Lambda(Expression.PropertyOrField(source, "__390303800"), parameter) as Expression<Func<TItem, String>>;
                Func<TItem, String> keySelector = keyExpression.Compile();
                if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    Enum = d ? ((IOrderedQueryable<TItem>)Enum).ThenBy(keyExpression) : ((IOrderedQueryable<TItem>)Enum).ThenByDescending(keyExpression);
                else if (Enum is IQueryable<TItem>)
                    Enum = d ? ((IQueryable<TItem>)Enum).OrderBy(keyExpression) : ((IQueryable<TItem>)Enum).OrderByDescending(keyExpression);
                else
                {
                    if (Enum is IOrderedEnumerable<TItem>) 
                        if (d) Enum = ((IOrderedEnumerable<TItem>)Enum).ThenBy(keySelector);
                        else Enum = ((IOrderedEnumerable<TItem>)Enum).ThenByDescending(keySelector);
                    else
                    {
                        if (d) Enum = Enum.OrderBy(keySelector);
                        else Enum = Enum.OrderByDescending(keySelector);
                    }
                }
            }

            /// <summary>
            /// Builds the list of sibling steps with fixed flag combinations. More steps are added
            /// only when FileSystemSyncView is initialized, and the result is stored in Items as an
            /// array.
            /// </summary>
            protected override void BuildSteps() {
                // Each four-flag constructor sets IsFileAttribute, IsSet, IsRequired and IsNegated
                // in that order.
                List<AppendResult> steps = new List<AppendResult> { new AddDateSort<ItemType>(true, true, false, true), new BaseUrlSortStep<ItemType>(true, false, false, false), new ContentUrlSortStep<ItemType>(true, false, false, true), new IconUrlSortStep<ItemType>(true, false, false, false), new LinkTitleColumn<ItemType>(true, false, false, true) };
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] { });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] { new CompactColumnSet2<ItemType>(false, false, false, true), new SummaryColumnSet<ItemType>(false, false, false, true), new ContextMenuItem<ItemType>(true, false, false, true), new AuditColumnSet<ItemType>(true, true, true, false), new ShellLayoutA<ItemType>(true, false, false, false), new ShellLayoutB<ItemType>(true, true, false, true), new ShellLayoutD<ItemType>(false, false, true, false), new ShellLayoutE<ItemType>(false, false, true, false), new ShellLayoutF<ItemType>(false, false, false, false), new ShellLayoutH<ItemType>(true, true, true, false), new ExtendedLayoutSet<ItemType>(true, true, true, false), new ModernLayoutSet<ItemType>(true, true, false, false), new FavoritesList<ItemType>(true, true, false, false), new CompactColumnSet<ItemType>(true, true, false, false), new ExtendedColumnSet<ItemType>(true, true, false, true) });
                }
                if (FileSystemSyncView.IsInitialized)
                {
                    steps.AddRange(new AppendResult[] { new SearchBox<ItemType>(false, false, false) });
                }
                // In this branch DisableDefaultSort is false, so every step gets false as well.
                // The first GroupMarker found among ColumnSource's columns is then appended as the
                // final step.
                if(!DisableDefaultSort)
                {
                    foreach(AppendResult step in steps) { step.DisableDefaultSort = DisableDefaultSort; }
                    if (ColumnSource != null)
                        foreach(AppendResult column in ColumnSource.Columns)
                        {
                            if (column is GroupMarker)
                            {
                                steps.Add(column);
                                // Only the first GroupMarker is added, even if ColumnSource holds
                                // more than one.
                                break;
                            }
                        }
                }
                Items = steps.ToArray();
            }
        }

        public partial class AddDateSort<ItemType> : AppendResult {
            /// <summary>
            /// Same step pattern as FileIdSort, but keyed on a nullable DateTime member.
            /// </summary>
            public AddDateSort() { }
            public AddDateSort(bool isFileAttribute, bool isSet, bool isNegated) { IsFileAttribute = isFileAttribute; IsSet = isSet; IsNegated = isNegated; }
            public AddDateSort(bool isFileAttribute, bool isSet, bool isRequired, bool isNegated)
            {
                IsFileAttribute = isFileAttribute; IsSet = isSet;
                IsRequired = isRequired;
                IsNegated = isNegated;
            }

            public override AppendResult CreateNew() { return new AddDateSort<ItemType>(); }

            public override string Name { get { return "AddDate"; } }
            public override string Property { get { return "__1976995655"; } }
            public override AppendResult Next { get { return null; } set { } }
            
            /// <summary>
            /// Applies this step in its default direction and then follows this step's NextSort
            /// chain until a step fails or no NextSort remains.
            /// </summary>
            public override void ApplyOrdering<TItem>(ref IEnumerable<TItem> Enum, out bool succeeded)
            {
                AppendResult result;
                Append(ref Enum, out result, out succeeded);
                if(result.NextSort != null && succeeded)
                    result.NextSort.ApplyOrdering(ref Enum, out succeeded);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, out AppendResult result, out bool succeeded) {
                Append(ref Enum, null, out result, out succeeded);
            }

            public override void Append<TItem>(ref IEnumerable<TItem> Enum, bool? ascendingOverride, out AppendResult result, out bool succeeded) {
                succeeded = true;
                result = this;
                var d = ascendingOverride.HasValue ? ascendingOverride.Value : DefaultAscending;
                ParameterExpression parameter = SortContext.CachedParameter == null ? Expression.Parameter(typeof(ItemType), "d") : SortContext.CachedParameter;
                // The cast succeeds only when TItem is ItemType and the member's type is exactly
                // DateTime?. Otherwise keyExpression is null.
                Expression<Func<TItem, DateTime?>> keyExpression = (SortContext.CachedMemberSource == null ? Expression.Lambda(Expression.PropertyOrField(parameter, "__1976995655"), parameter)
                            : Expression.Lambda(Expression.PropertyOrField(SortContext.CachedMemberSource, "__1976995655"), parameter)) as Expression<Func<TItem, DateTime?>>;
                var keySelector = keyExpression.Compile();
                // The sort is added as ThenBy only when the query expression is already statically
                // ordered. Otherwise OrderBy starts a new ordering.
                if (Enum is IOrderedQueryable<TItem> && (Enum as IQueryable<TItem>).Expression.Type == typeof(IOrderedQueryable<TItem>))
                    Enum = d ? ((IOrderedQueryable<TItem>)Enum).ThenBy(keyExpression) : ((IOrderedQueryable<TItem>)Enum).ThenByDescending(keyExpression);
                else if (Enum is IQueryable<TItem>)
                    Enum = d ? ((IQueryable<TItem>)Enum).OrderBy(keyExpression) : ((IQueryable<TItem>)Enum).OrderByDescending(keyExpression);
                else
                {
                    // In-memory sequences use the compiled delegate, with the same choice between
                    // ThenBy and OrderBy as the queryable case.
                    if (Enum is IOrderedEnumerable<TItem>) 
                        if (d) Enum = ((IOrderedEnumerable<TItem>)Enum).ThenBy(keySelector);
                        else Enum = ((IOrderedEnumerable<TItem>)Enum).ThenByDescending(keySelector);
                    else
                    {
                        if (d) Enum = Enum.OrderBy(keySelector);
                        else Enum = Enum.OrderByDescending(keySelector);
                    }
                }
            }
        }
    }
}
