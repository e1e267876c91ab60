/*
 * Builds ordered and filtered sequences of file entries for a file list view. Each query class
 * first orders its Source by one entry field and then lets sort nodes from the shared QueryContext
 * add ordering. It then narrows the result with a predicate built by BuildFilter and any extra
 * filter. Ordering and filtering use expression trees when the current sequence is an IQueryable,
 * so its provider can translate them, and delegates otherwise. A failure reported by a sort
 * handler or by BuildFilter ends the pipeline with null and succeeded false. The three QueryFiles
 * bodies differ only in the key they order by, and ReadOnlySortQuery holds a name array that its
 * Clone passes on.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView4 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class DateOrderQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Returns Source ordered by EntryDate, with the steps below layered on, as a deferred
            /// LINQ sequence; it returns null with succeeded false if ApplyChain, an Append or
            /// BuildFilter reports failure.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryFiles(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result = null;
                succeeded = true;
                // Nullable keys compare null lowest under the default comparer used by LINQ to
                // Objects. So for dates D1 < D2, the input {null, D2, D1} sorts ascending to null,
                // D1, D2 and descending to D2, D1, null.
                if (QueryContext.IsAscending)
                {
                    // The type test picks Queryable.OrderBy, which keeps the key selector as an
                    // expression tree for the source's provider, over Enumerable.OrderBy, which
                    // sorts in memory. The key is read through an `as` cast to FileEntry5, so an
                    // element of another type is null at the property read.
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderBy<ItemType, System.Nullable<System.DateTime>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).EntryDate);
                    else
                        result = Source.OrderBy<ItemType, System.Nullable<System.DateTime>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).EntryDate);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderByDescending<ItemType, System.Nullable<System.DateTime>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).EntryDate);
                    else
                        result = Source.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).EntryDate);
                }
                // The primary node's handler gets the ordered sequence by ref and may replace it.
                // On failure the method returns at once and skips the name-node and filter steps.
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.SortHandler.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // Sort nodes take part only if their Name is in NameFilters. With null or empty
                // NameFilters this whole step is skipped and the ordering stays as built above.
                if (NameFilters != null && NameFilters.Length > 0)
                {
                    // Contains on a string array uses default string equality, so names must match
                    // exactly, including case.
                    foreach (FileNode node in QueryContext.SortNodes.Where(d => NameFilters.Contains(d.Name)))
                    {
                        // A node is skipped if it or its direct parent is ignored. Only one level
                        // up is checked, so an ignored grandparent does not stop it.
                        if (!node.IsIgnored && (node.Parent == null || !node.Parent.IsIgnored))
                        {
                            bool alreadyApplied = false;
                            // ExcludedNodes is scanned by Name, not by reference. A different node
                            // object with the same name therefore also counts as already applied.
                            foreach (FileNode excluded in QueryContext.ExcludedNodes)
                            {
                                if (excluded.Name == node.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if (alreadyApplied == false)
                            {
                                AppendResult appendResult;
                                // Each surviving node appends with the same direction as the base
                                // ordering and works on whatever sequence the previous step left.
                                // The first failure returns null, so later nodes and filtering
                                // never run.
                                node.SortHandler.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                                if (!succeeded)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> filter = null;
                System.Func<ItemType, bool> combinedFilter = null;
                // The combined lambda below joins two bodies under one parameter. That works only
                // if the built filter uses the same ParameterExpression as ExtraFilterExpression,
                // so that parameter is reused when present. Otherwise a cached DefaultParameter is
                // created once and reused.
                System.Linq.Expressions.ParameterExpression parameter = ExtraFilterExpression != null ? ExtraFilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                // A null filterExpression from BuildFilter means it adds no condition of its own.
                // The delegate form in filter serves sequences that are not IQueryable.
                BuildFilter(entry, NameFilters, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                {
                    // On failure the sorted sequence is dropped, and null is returned with
                    // succeeded still false.
                    result = null;
                }
                else
                {
                    if (ExtraFilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            // AndAlso short-circuits, so the extra condition is tested only for
                            // entries that pass the built filter. The same order holds in the
                            // delegate twin below.
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpression =
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                    System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);
                            filterExpression = combinedExpression;
                            // Stored separately so that filter keeps the built delegate this
                            // lambda calls. Writing the combination into filter would make the
                            // lambda call itself.
                            combinedFilter = d => filter(d) && ExtraFilterFunc(d);
                        }
                        else
                        {
                            // With no built filter, the extra filter is used alone in both forms.
                            filterExpression = ExtraFilterExpression;
                            filter = ExtraFilterFunc;
                        }
                    }
                    // If neither BuildFilter nor ExtraFilterExpression supplies an expression, no
                    // Where is added and the ordered sequence is returned as is.
                    if (filterExpression != null)
                    {
                        // The test is on result, not Source, because sort handlers may have
                        // replaced the sequence. For example, if both filters are present and
                        // result is in memory, combinedFilter is used. If only the extra one is
                        // present, filter, now ExtraFilterFunc, is used.
                        if (result is System.Linq.IQueryable<ItemType>)
                            {result = result.AsQueryable().Where(filterExpression);}
                        else {result = result.Where(combinedFilter ?? filter);}
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Runs the same pipeline as DateOrderQuery but orders by NullableFlag. Under the default
        /// nullable comparison, ascending gives null, false, true and descending gives true, false,
        /// null.
        /// </summary>
        public class NullableFlagSortedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Picks the sort nodes that append in QueryFiles and is also handed to BuildFilter.
            /// </summary>
            protected string[] NameFilters = null;
            public NullableFlagSortedFileQuery(string[] names)
            {
                NameFilters = names;
            }
            public override IQueryCopy Clone()
            {
                // The clone shares the same NameFilters array instance, not a copy, so changes to
                // its elements show in both. Only NameFilters and ParameterExpr are passed on
                // here.
                return new FileListView4.NullableFlagSortedFileQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Same contract as DateOrderQuery.QueryFiles: a deferred sequence, or null with
            /// succeeded false on the first failing step.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryFiles(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result = null;
                succeeded = true;
                // Direction comes from QueryContext, so the same query object can sort either way
                // depending on the context it runs in.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderBy<ItemType, System.Nullable<bool>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).NullableFlag);
                    else
                        result = Source.OrderBy<ItemType, System.Nullable<bool>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).NullableFlag);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderByDescending<ItemType, System.Nullable<bool>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).NullableFlag);
                    else
                        result = Source.OrderByDescending<ItemType, System.Nullable<bool>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).NullableFlag);
                }
                // The primary node's chain is applied before any name-matched nodes, and a failure
                // stops before those nodes or filtering run.
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.SortHandler.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                if (NameFilters != null && NameFilters.Length > 0)
                {
                    foreach (FileNode node in QueryContext.SortNodes.Where(d => NameFilters.Contains(d.Name)))
                    {
                        if (!node.IsIgnored && (node.Parent == null || !node.Parent.IsIgnored))
                        {
                            bool alreadyApplied = false;
                            foreach (FileNode excluded in QueryContext.ExcludedNodes)
                            {
                                if (excluded.Name == node.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if (alreadyApplied == false)
                            {
                                AppendResult appendResult;
                                // Name-matched nodes append only after the primary chain and never
                                // twice for a name listed in ExcludedNodes.
                                node.SortHandler.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                                if (!succeeded)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> filter = null;
                System.Func<ItemType, bool> combinedFilter = null;
                // Shares the parameter so the AndAlso combination below stays bound to a single
                // lambda parameter.
                System.Linq.Expressions.ParameterExpression parameter = ExtraFilterExpression != null ? ExtraFilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                BuildFilter(entry, NameFilters, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                {
                    result = null;
                }
                else
                {
                    if (ExtraFilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpression =
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                    System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);
                            filterExpression = combinedExpression;
                            // The delegate twin of the combined expression, used when result is
                            // not an IQueryable.
                            combinedFilter = d => filter(d) && ExtraFilterFunc(d);
                        }
                        else
                        {
                            filterExpression = ExtraFilterExpression;
                            filter = ExtraFilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        // The form is chosen on result's current type because earlier handlers may
                        // have changed it.
                        if (result is System.Linq.IQueryable<ItemType>)
                            {result = result.AsQueryable().Where(filterExpression);}
                        else {result = result.Where(combinedFilter ?? filter);}
                    }
                }
                return result;
            }
        }
        /// <summary>
        /// Same pipeline again, keyed on the non-nullable Flag. Ascending puts false before true,
        /// and with no null group every entry falls into one of those two blocks.
        /// </summary>
        public class FlagSortedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Plays the same double role as in NullableFlagSortedFileQuery: it selects the
            /// appending sort nodes and goes to BuildFilter.
            /// </summary>
            protected string[] NameFilters = null;
            public FlagSortedFileQuery(string[] names)
            {
                NameFilters = names;
            }
            public override IQueryCopy Clone()
            {
                // Like the other clones, this passes on the same array reference and
                // ParameterExpr.
                return new FileListView4.FlagSortedFileQuery<ItemType>(NameFilters) { ParameterExpr = ParameterExpr };
            }
            public override System.Collections.Generic.IEnumerable<ItemType> QueryFiles(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result = null;
                succeeded = true;
                // bool compares false < true, so the input {true, false, true} sorts ascending to
                // false, true, true and descending to true, true, false.
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderBy<ItemType, bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).Flag);
                    else
                        result = Source.OrderBy<ItemType, bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).Flag);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                        result = Source.AsQueryable().OrderByDescending<ItemType, bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).Flag);
                    else
                        result = Source.OrderByDescending<ItemType, bool>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).Flag);
                }
                // The primary sort node's chain runs first on the Flag ordering, and its failure
                // returns null.
                if (QueryContext.PrimarySortNode != null)
                {
                    QueryContext.PrimarySortNode.SortHandler.ApplyChain<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                if (NameFilters != null && NameFilters.Length > 0)
                {
                    // The same exact, case-sensitive name match selects the extra sort nodes.
                    foreach (FileNode node in QueryContext.SortNodes.Where(d => NameFilters.Contains(d.Name)))
                    {
                        if (!node.IsIgnored && (node.Parent == null || !node.Parent.IsIgnored))
                        {
                            bool alreadyApplied = false;
                            foreach (FileNode excluded in QueryContext.ExcludedNodes)
                            {
                                if (excluded.Name == node.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            if (alreadyApplied == false)
                            {
                                AppendResult appendResult;
                                // Appends in the context's direction, and the first failure ends
                                // the query with null.
                                node.SortHandler.Append<ItemType>(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
                                if (!succeeded)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> filter = null;
                System.Func<ItemType, bool> combinedFilter = null;
                // Reuses ExtraFilterExpression's parameter so the combined expression has one
                // consistent parameter.
                System.Linq.Expressions.ParameterExpression parameter = ExtraFilterExpression != null ? ExtraFilterExpression.Parameters[0] : DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                BuildFilter(entry, NameFilters, parameter, out filterExpression, out filter, out succeeded);
                if (!succeeded)
                {
                    result = null;
                }
                else
                {
                    if (ExtraFilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            System.Linq.Expressions.Expression<System.Func<ItemType, bool>> combinedExpression =
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                    System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body), parameter);
                            filterExpression = combinedExpression;
                            // Kept apart from filter so that the lambda calls the built delegate
                            // and not itself.
                            combinedFilter = d => filter(d) && ExtraFilterFunc(d);
                        }
                        else
                        {
                            filterExpression = ExtraFilterExpression;
                            filter = ExtraFilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        // Uses the expression when result is still an IQueryable and the delegate
                        // when sort handlers have left an in-memory sequence.
                        if (result is System.Linq.IQueryable<ItemType>)
                            {result = result.AsQueryable().Where(filterExpression);}
                        else {result = result.Where(combinedFilter ?? filter);}
                    }
                }
                return result;
            }
        }
        public partial class ReadOnlySortQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names supplied at construction, kept as the same array reference that was passed in.
            /// </summary>
            protected string[] FileNames = null;
            public ReadOnlySortQuery(string[] names)
            {
                FileNames = names;
            }
            public override IQueryCopy Clone()
            {
                // Gives the clone the same FileNames array instance and copies ParameterExpr.
                return new FileListView4.ReadOnlySortQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
