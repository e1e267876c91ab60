/*
 * Builds a deferred sequence of file entries from the query's Source for each of several sort
 * modes. Each mode orders by one per-entry key, ascending or descending according to a
 * QueryContext flag, then lets a context object and named file nodes rewrite the sequence by
 * reference, and finally narrows it with a predicate. The three Enumerate bodies follow the same
 * pipeline and differ only in which FileEntry9 member is the sort key. Every step reports through
 * the succeeded out-parameter, and the first step that reports false makes Enumerate return null
 * at once. When Source is IQueryable, ordering and filtering stay expression trees a LINQ provider
 * can translate; otherwise they run in memory as delegates.
 */
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    partial class FileListView17
    {
        public partial class BoolSortQuery<ItemType> : FileListView17.QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Sorts on the _1216886533 member of each entry, then runs the shared pipeline.
            /// Returns null with succeeded false as soon as any step fails; otherwise returns a
            /// deferred sequence, so no ordering or filtering happens until the caller enumerates
            /// it.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> matchingNodes;
                // Starts as true so that if none of the optional steps below run, the method
                // reports success; each later step overwrites it.
                succeeded = true;
                // True selects OrderBy, false selects OrderByDescending; the same value is passed
                // to every node's Append further down.
                if (QueryContext._566407612)
                {
                    // Queryable.OrderBy receives the lambda as an expression tree, which a
                    // provider can translate; the other branch compiles it to a delegate and sorts
                    // in memory when enumerated.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = (Source as System.Linq.IQueryable<ItemType>).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1216886533);
                    }
                    else
                    {
                        result = (Source as System.Collections.Generic.IEnumerable<ItemType>).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1216886533);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = (Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1216886533);
                    }
                    else
                    {
                        result = (Source as System.Collections.Generic.IEnumerable<ItemType>).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1216886533);
                    }
                }
                // The context object, when present, may replace result through the ref argument; a
                // false succeeded aborts with null before any node is appended.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                // A null or empty FileNames skips node appending entirely.
                if (FileNames != null && FileNames.Length > 0)
                {
                    // Example: nodes named a, b and c with FileNames {"a","b"} give matchingNodes
                    // a and b; if excludedNodes holds a node named b, only a calls Append.
                    FileNode[] allNodes = QueryContext._976691184;
                    // Contains uses the default string comparer, so names must match exactly, case
                    // included; Where is deferred and is evaluated by the foreach below.
                    matchingNodes = allNodes.Where<FileNode>(d => FileNames.Contains<string>(d.Name));
                    FileNode[] excludedNodes = QueryContext.__1125584296;
                    bool found;
                    foreach (FileNode node in matchingNodes)
                    {

                        // Skips a node whose own _213761316 is set, or whose _426120368 is
                        // non-null with _213761316 set; the null check keeps the second test from
                        // throwing.
                        if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
                        {
                            continue;
                        }
                        found = false;
                        // Linear scan by Name, so the cost grows with the number of matching nodes
                        // times the number of excluded nodes.
                        foreach (FileNode other in excludedNodes)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found) continue;
                        AppendResult appendResult;
                        // Append may replace result through ref; appendResult is not read
                        // afterwards. A failure returns null, discarding anything earlier nodes
                        // appended.
                        node._377027632.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext._566407612), out appendResult, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> filterFunc = null;
                System.Func<ItemType, bool> combinedFunc = null;
                System.Linq.Expressions.ParameterExpression param = null;
                // The parameter must be the same ParameterExpression object that FilterExpression
                // uses, because both bodies are joined under one lambda below; a different object
                // would leave FilterExpression's body referring to a parameter the new lambda does
                // not bind.
                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    // Created once and kept in the parameter field, so later calls on this object
                    // reuse the same instance.
                    if (parameter == null)
                    {
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    param = parameter;
                }
                // Produces an expression form and a delegate form of the predicate for this entry;
                // the code below also handles a null expression.
                BuildPredicate(entry, FileNames, param, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                // Outcomes: both predicates present gives their AND; only FilterExpression uses it
                // alone; only the built predicate keeps it unchanged; neither leaves result
                // unfiltered.
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            FilterExpression.Body),
                            param);
                        // Delegate counterpart of the combined expression for the in-memory path;
                        // && short-circuits, so FilterPredicate runs only on items the built
                        // predicate accepts.
                        combinedFunc = new System.Func<ItemType, bool>(
                            d => filterFunc.Invoke(d) && FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        // filterFunc is switched together with the expression so the in-memory
                        // fallback applies the same predicate as the queryable path.
                        filterExpression = FilterExpression;
                        filterFunc = FilterPredicate;
                    }
                }
                // Whether to filter is decided by the expression alone: with filterExpression
                // null, no filter is applied even if filterFunc was set.
                if (filterExpression != null)
                {
                    // result is tested again because Append may have replaced it with a
                    // non-queryable sequence. The null-conditional Where runs only for IQueryable;
                    // otherwise ?? falls back to Enumerable.Where with the combined delegate if
                    // one was built, else filterFunc.
                    result = (result as System.Linq.IQueryable<ItemType>)
                        ?.Where(filterExpression)
                        ?? result.Where(combinedFunc ?? filterFunc);
                }
                return result;
            }
        }
        /// <summary>
        /// Same pipeline as the other sort modes, keyed on the __945901087 member of each entry.
        /// </summary>
        public class FlagSortQuery<ItemType> : FileListView17.QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Null or empty disables node appending; the array is also handed to BuildPredicate.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// Stores the array reference as given, so later changes to the caller's array are seen
            /// by this query.
            /// </summary>
            public FlagSortQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// Only FileNames and ParameterExpr are set on the copy here, and the copy holds the
            /// same FileNames array rather than a duplicate.
            /// </summary>
            public override IQueryCopy Clone()
            {
                FlagSortQuery<ItemType> copy;
                copy = new FlagSortQuery<ItemType>(FileNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }

            /// <summary>
            /// Flow matches the _1216886533 variant step for step; only the sort key differs.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> matchingNodes;
                succeeded = true;
                // Example: with the flag false, entries with keys 3, 1, 2 come out as 3, 2, 1
                // before any appending or filtering.
                if (QueryContext._566407612)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = (Source as System.Linq.IQueryable<ItemType>).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).__945901087);
                    }
                    else
                    {
                        result = (Source as System.Collections.Generic.IEnumerable<ItemType>).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).__945901087);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = (Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).__945901087);
                    }
                    else
                    {
                        result = (Source as System.Collections.Generic.IEnumerable<ItemType>).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9).__945901087);
                    }
                }
                if (QueryContext._909329986 != null)
                {
                    // The context object may rewrite result by reference; on failure nothing after
                    // this point runs.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    matchingNodes = allNodes.Where<FileNode>(d => FileNames.Contains<string>(d.Name));
                    FileNode[] excludedNodes = QueryContext.__1125584296;
                    bool found;
                    foreach (FileNode node in matchingNodes)
                    {

                        // Both conditions on _213761316 exclude a node before the name comparison
                        // is attempted.
                        if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
                        {
                            continue;
                        }
                        found = false;
                        foreach (FileNode other in excludedNodes)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found) continue;
                        AppendResult appendResult;
                        // Each surviving node gets the current result and may replace it; the sort
                        // flag is wrapped as a non-null Nullable<bool>.
                        node._377027632.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext._566407612), out appendResult, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> filterFunc = null;
                System.Func<ItemType, bool> combinedFunc = null;
                System.Linq.Expressions.ParameterExpression param = null;
                // Reusing FilterExpression's own parameter keeps the AndAlso body below well
                // formed.
                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameter == null)
                    {
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    param = parameter;
                }
                // A false succeeded from BuildPredicate discards all earlier work and returns
                // null.
                BuildPredicate(entry, FileNames, param, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            FilterExpression.Body),
                            param);
                        combinedFunc = new System.Func<ItemType, bool>(
                            d => filterFunc.Invoke(d) && FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filterFunc = FilterPredicate;
                    }
                }
                if (filterExpression != null)
                {
                    // Queryable input keeps the expression tree; anything else is filtered in
                    // memory with the matching delegate.
                    result = (result as System.Linq.IQueryable<ItemType>)
                        ?.Where(filterExpression)
                        ?? result.Where(combinedFunc ?? filterFunc);
                }
                return result;
            }
        }
        /// <summary>
        /// Same pipeline again, keyed on the _1826570197 member of each entry.
        /// </summary>
        public class NameSortQuery<ItemType> : FileListView17.QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            protected string[] FileNames = null;

            /// <summary>
            /// Stores the given array reference; null is allowed and simply turns off node
            /// appending.
            /// </summary>
            public NameSortQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// The copy receives the same FileNames array and ParameterExpr as this object.
            /// </summary>
            public override IQueryCopy Clone()
            {
                NameSortQuery<ItemType> copy;
                copy = new NameSortQuery<ItemType>(FileNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }

            /// <summary>
            /// Orders by _1826570197, then applies context rewriting, node appending and filtering
            /// exactly as the other Enumerate methods do.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> matchingNodes;
                succeeded = true;
                if (QueryContext._566407612)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        // The cast uses as; the lambda reads the member straight from the cast
                        // result.
                        result = (Source as System.Linq.IQueryable<ItemType>).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1826570197);
                    }
                    else
                    {
                        result = (Source as System.Collections.Generic.IEnumerable<ItemType>).OrderBy(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1826570197);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        result = (Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1826570197);
                    }
                    else
                    {
                        result = (Source as System.Collections.Generic.IEnumerable<ItemType>).OrderByDescending(d => (d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry9)._1826570197);
                    }
                }
                if (QueryContext._909329986 != null)
                {
                    // Runs before node appending, so nodes see the sequence this object produced.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    matchingNodes = allNodes.Where<FileNode>(d => FileNames.Contains<string>(d.Name));
                    FileNode[] excludedNodes = QueryContext.__1125584296;
                    bool found;
                    foreach (FileNode node in matchingNodes)
                    {

                        // Same skip rule as the other modes: the node's own _213761316, or that of
                        // its non-null _426120368.
                        if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
                        {
                            continue;
                        }
                        found = false;
                        foreach (FileNode other in excludedNodes)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found) continue;
                        AppendResult appendResult;
                        // Items a node appends are added to the already ordered sequence, so the
                        // final order depends on what Append does with them.
                        node._377027632.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext._566407612), out appendResult, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> filterExpression = null;
                System.Func<ItemType, bool> filterFunc = null;
                System.Func<ItemType, bool> combinedFunc = null;
                System.Linq.Expressions.ParameterExpression param = null;
                // Falls back to the cached parameter only when there is no FilterExpression to
                // share a parameter with.
                if (FilterExpression != null)
                {
                    param = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameter == null)
                    {
                        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    param = parameter;
                }
                // Receives FileNames too, so the built predicate can depend on the same list used
                // for appending.
                BuildPredicate(entry, FileNames, param, out filterExpression, out filterFunc, out succeeded);
                if (!succeeded)
                {
                    return null;
                }
                if (FilterExpression != null)
                {
                    if (filterExpression != null)
                    {
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            FilterExpression.Body),
                            param);
                        combinedFunc = new System.Func<ItemType, bool>(
                            d => filterFunc.Invoke(d) && FilterPredicate.Invoke(d));
                    }
                    else
                    {
                        filterExpression = FilterExpression;
                        filterFunc = FilterPredicate;
                    }
                }
                if (filterExpression != null)
                {
                    // Example: a queryable result with both predicates gets one Where with the
                    // AndAlso tree; a list gets Where with combinedFunc.
                    result = (result as System.Linq.IQueryable<ItemType>)
                        ?.Where(filterExpression)
                        ?? result.Where(combinedFunc ?? filterFunc);
                }
                return result;
            }
        }
        public partial class DateSortQuery<ItemType> : FileListView17.QueryBase<ItemType>
        where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Null or empty disables node appending.
            /// </summary>
            protected string[] FileNames = null;

            /// <summary>
            /// Keeps the caller's array reference rather than copying it.
            /// </summary>
            public DateSortQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// The copy shares FileNames and ParameterExpr with this object.
            /// </summary>
            public override IQueryCopy Clone()
            {
                DateSortQuery<ItemType> copy;
                copy = new DateSortQuery<ItemType>(FileNames);
                copy.ParameterExpr = ParameterExpr;
                return copy;
            }
        }
    }
}
