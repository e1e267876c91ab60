/*
 * Builds the sorted and filtered item sequences for FileListView13 through nested query classes
 * that differ mainly in their sort key. Each ApplyQuery runs the same pipeline over Source. It
 * first sorts by the key in the direction given by QueryContext.Ascending, then lets the context's
 * group rule rework the sequence, then appends every selected ignore rule that is neither fixed
 * nor passed as an argument. Last, it asks Search for a condition, ANDs it with
 * ConditionExpression and filters. Every stage reports through the succeeded out flag, and the
 * first failure returns null. Query providers get expression trees and in-memory sequences get
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    public partial class FileListView13 : System.Windows.DependencyObject, IPagedDocument {
        public partial class DefaultOrderedQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Sorts Source by Name and then runs the group, ignore-rule, search and filter stages;
            /// succeeded starts true, only a failing stage turns it false, and in that case the
            /// caller gets null instead of a partly built sequence.
            /// </summary>
            public override IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> d1;

                // Order by the key, in the direction of the current setting.
                if (QueryContext.Ascending)
                {
                    // When Source is IQueryable the key goes in as an expression tree, so the
                    // provider can translate the sort; otherwise the same lambda becomes a
                    // delegate and the sort runs in memory. Ascending false reverses the order, so
                    // names that read A, B, C come out C, B, A.
                    if (Source is IQueryable<ItemType>)
                        d1 = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).Name);
                    else
                        d1 = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).Name);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        d1 = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).Name);
                    else
                        d1 = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).Name);
                }

                // Grouping runs after the sort and before the ignore rules, and it gets d1 by ref
                // so it may hand back a new sequence for the later stages; a null GroupRule skips
                // this stage and leaves succeeded true.
                if (QueryContext.GroupRule != null)
                {
                    QueryContext.GroupRule.Applier.Apply<ItemType>(ref d1, out succeeded);
                    if (succeeded == false)
                        return null;
                }

                // Apply the selected ignore rules.
                if (SelectedNames != null && SelectedNames.Length > 0) {
                    // Read once, outside the loop; a selected ignore rule whose name matches one
                    // of these argument rules is left out below.
                    FileNode[] argumentRules = QueryContext.ArgumentIgnoreRules;
                    // Rules are taken in the order of QueryContext.IgnoreRules, filtered by
                    // whether SelectedNames contains their name, so a name listed twice in
                    // SelectedNames still selects its rule only once.
                    foreach (var frame in
                        from d in QueryContext.IgnoreRules
                        where SelectedNames.Contains(d.Name)
                        select d)
                    {
                        // A rule is passed over when it is fixed or when its direct parent is
                        // fixed; only one parent level is checked.
                        if (frame.IsFixed || (frame.ParentRule != null && frame.ParentRule.IsFixed))
                            continue;

                        // Rules given as arguments are skipped.
                        bool nf = false;
                        // Linear scan by exact name that stops at the first match. Example: with
                        // SelectedNames a, b and c, where a is fixed and b is among the argument
                        // rules, only c gets appended.
                        foreach (var ifu in argumentRules)
                            if (ifu.Name == frame.Name) {
                                nf = true;
                                break;
                            }

                        if (!nf) {
                            AppendResult appendResult;
                            // The rule gets the current sequence by ref, so it can replace it, and
                            // gets the sort direction as a nullable bool; rules are appended one
                            // after another, so each one works on the output of the one before.
                            frame.Applier.Append<ItemType>(
                                ref d1,
                                new bool?(QueryContext.Ascending),
                                out appendResult,
                                out succeeded);
                            // One failing rule aborts the whole query, and the sequence built so
                            // far is dropped.
                            if (succeeded == false) {
                                return null;
                            }
                        }
                    }
                }

                // Search
                Expression<Func<ItemType, bool>> condition = null;
                // ifThen is the delegate form of the condition, used when d1 is not IQueryable;
                // combined will hold its AND with ConditionFunc once both conditions exist.
                Func<ItemType, bool> ifThen = null;
                Func<ItemType, bool> combined = null;

                ParameterExpression toAnd__d;
                // Search must build over the very ParameterExpression of ConditionExpression,
                // because both bodies are later joined by AndAlso under a single lambda; a body
                // that used a different parameter instance would be unbound in that lambda.
                if (ConditionExpression != null)
                    toAnd__d = ConditionExpression.Parameters[0];
                else
                {
                    // Created on first use and kept, so calls without a ConditionExpression hand
                    // Search the same parameter instance each time.
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    toAnd__d = DefaultParameter;
                }

                // Search receives the entry, the selected names and the shared parameter and fills
                // condition and ifThen; its succeeded value overwrites whatever the earlier stages
                // left.
                Search(entry, SelectedNames
                    , toAnd__d, out condition
                    , out ifThen
                    , out succeeded
                    );
                if (succeeded == false) {
                    return null;
                }

                // And by the condition.
                if (ConditionExpression != null)
                {
                    // When Search produced a condition, both forms are joined. The bodies of d =>
                    // X and d => Y become d => X && Y, and combined calls ConditionFunc only for
                    // items that pass ifThen.
                    if (condition != null)
                    {
                        BinaryExpression and = Expression.AndAlso(condition.Body, ConditionExpression.Body);
                        condition = Expression.Lambda<Func<ItemType, bool>>(and, toAnd__d);
                        combined = (d => ifThen(d) && ConditionFunc(d));
                    }
                    else
                    {
                        // With no search condition, ConditionExpression and ConditionFunc alone
                        // become the filter; combined stays null, so the in-memory path falls back
                        // to ifThen.
                        condition = ConditionExpression;
                        ifThen = ConditionFunc;
                    }
                }

                // Filter
                if (condition != null)
                {
                    // The test is on d1 rather than Source, since grouping and ignore rules may
                    // have replaced the sequence: a queryable gets the expression, anything else
                    // gets the delegate. With no condition at all, the sorted sequence is returned
                    // unfiltered.
                    if (d1 is IQueryable<ItemType>)
                        d1 = d1.AsQueryable().Where(condition);
                    else
                        d1 = d1.Where(combined ?? ifThen);
                }

                // The OrderBy and Where calls here defer their work until the caller enumerates
                // the result.
                return d1;
            }
        }
        /// <summary>
        /// Same pipeline as DefaultOrderedQuery, with FileSizeByte as the sort key.
        /// </summary>
        public class ExtQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names of the ignore rules to apply; null or an empty array skips the ignore-rule
            /// stage.
            /// </summary>
            protected string[] SelectedNames = null;
            /// <summary>
            /// The array is stored as given, not copied, so later changes to it by the caller show
            /// up in this query.
            /// </summary>
            public ExtQuery(string[] names) {
                SelectedNames = names;
            }

            /// <summary>
            /// The new query gets only the names and ParameterExpr, and it shares the same names
            /// array instance as this one.
            /// </summary>
            public override IQueryCopy Clone()
            {
                FileListView13.ExtQuery<ItemType> result = new FileListView13.ExtQuery<ItemType>(
                    SelectedNames
                    );

                result.ParameterExpr = ParameterExpr;

                return result;
            }

            public override IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> d1;

                // Order by the key, in the direction of the current setting.
                if (QueryContext.Ascending)
                {
                    // Sizes 10, 300 and 20 come out as 10, 20, 300 here, and as 300, 20, 10 in the
                    // descending branch.
                    if (Source is IQueryable<ItemType>)
                        d1 = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileSizeByte);
                    else
                        d1 = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileSizeByte);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        d1 = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileSizeByte);
                    else
                        d1 = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileSizeByte);
                }

                // As in the other queries, grouping sees the size-sorted sequence and may replace
                // it before the ignore rules run.
                if (QueryContext.GroupRule != null)
                {
                    QueryContext.GroupRule.Applier.Apply<ItemType>(ref d1, out succeeded);
                    if (succeeded == false)
                        return null;
                }

                // Apply the selected ignore rules.
                if (SelectedNames != null && SelectedNames.Length > 0) {
                    FileNode[] argumentRules = QueryContext.ArgumentIgnoreRules;
                    foreach (var frame in
                        from d in QueryContext.IgnoreRules
                        where SelectedNames.Contains(d.Name)
                        select d)
                    {
                        // Fixed rules, and rules whose direct parent is fixed, stay out of the
                        // pipeline here as well.
                        if (frame.IsFixed || (frame.ParentRule != null && frame.ParentRule.IsFixed))
                            continue;

                        // Rules given as arguments are skipped.
                        bool nf = false;
                        foreach (var ifu in argumentRules)
                            if (ifu.Name == frame.Name) {
                                nf = true;
                                break;
                            }

                        if (!nf) {
                            AppendResult appendResult;
                            // Each appended rule receives the sequence left by the one before,
                            // along with the current direction.
                            frame.Applier.Append<ItemType>(
                                ref d1,
                                new bool?(QueryContext.Ascending),
                                out appendResult,
                                out succeeded);
                            if (succeeded == false) {
                                return null;
                            }
                        }
                    }
                }

                // Search
                Expression<Func<ItemType, bool>> condition = null;
                Func<ItemType, bool> ifThen = null;
                Func<ItemType, bool> combined = null;

                ParameterExpression toAnd__d;
                // Reusing ConditionExpression's own parameter keeps the AndAlso below bound to a
                // single lambda parameter.
                if (ConditionExpression != null)
                    toAnd__d = ConditionExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    toAnd__d = DefaultParameter;
                }

                Search(entry, SelectedNames
                    , toAnd__d, out condition
                    , out ifThen
                    , out succeeded
                    );
                // A failed search returns null even though sorting, grouping and ignore rules all
                // succeeded.
                if (succeeded == false) {
                    return null;
                }

                // And by the condition.
                if (ConditionExpression != null)
                {
                    if (condition != null)
                    {
                        // The search condition comes first in the joined body, matching combined,
                        // which calls ifThen before ConditionFunc.
                        BinaryExpression and = Expression.AndAlso(condition.Body, ConditionExpression.Body);
                        condition = Expression.Lambda<Func<ItemType, bool>>(and, toAnd__d);
                        combined = (d => ifThen(d) && ConditionFunc(d));
                    }
                    else
                    {
                        condition = ConditionExpression;
                        ifThen = ConditionFunc;
                    }
                }

                // Filter
                if (condition != null)
                {
                    // Queryable sequences take the joined expression; others take combined, or
                    // ifThen alone when ConditionExpression is null.
                    if (d1 is IQueryable<ItemType>)
                        d1 = d1.AsQueryable().Where(condition);
                    else
                        d1 = d1.Where(combined ?? ifThen);
                }

                return d1;
            }
        }
        /// <summary>
        /// Same pipeline again, with FileName as the sort key.
        /// </summary>
        public class CreatedQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            protected string[] SelectedNames = null;
            /// <summary>
            /// As in ExtQuery, the caller's array is kept by reference.
            /// </summary>
            public CreatedQuery(string[] names) {
                SelectedNames = names;
            }

            /// <summary>
            /// Copies the names array reference and ParameterExpr and nothing else, like the other
            /// Clone methods.
            /// </summary>
            public override IQueryCopy Clone()
            {
                FileListView13.CreatedQuery<ItemType> result = new FileListView13.CreatedQuery<ItemType>(
                    SelectedNames
                    );

                result.ParameterExpr = ParameterExpr;

                return result;
            }

            public override IEnumerable<ItemType> ApplyQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded) {
                succeeded = true;
                IEnumerable<ItemType> d1;

                // Order by the key, in the direction of the current setting.
                if (QueryContext.Ascending)
                {
                    // A queryable Source gets the FileName key as an expression tree; any other
                    // Source is sorted in memory by the compiled lambda.
                    if (Source is IQueryable<ItemType>)
                        d1 = Source.AsQueryable().OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileName);
                    else
                        d1 = Source.OrderBy(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileName);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        d1 = Source.AsQueryable().OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileName);
                    else
                        d1 = Source.OrderByDescending(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).FileName);
                }

                if (QueryContext.GroupRule != null)
                {
                    // A failing group rule returns null before any ignore rule or search runs.
                    QueryContext.GroupRule.Applier.Apply<ItemType>(ref d1, out succeeded);
                    if (succeeded == false)
                        return null;
                }

                // Apply the selected ignore rules.
                if (SelectedNames != null && SelectedNames.Length > 0) {
                    FileNode[] argumentRules = QueryContext.ArgumentIgnoreRules;
                    foreach (var frame in
                        from d in QueryContext.IgnoreRules
                        where SelectedNames.Contains(d.Name)
                        select d)
                    {
                        // The fixed check looks at the rule and its direct parent only.
                        if (frame.IsFixed || (frame.ParentRule != null && frame.ParentRule.IsFixed))
                            continue;

                        // Rules given as arguments are skipped.
                        bool nf = false;
                        // An argument rule with the same name keeps this rule from being appended.
                        foreach (var ifu in argumentRules)
                            if (ifu.Name == frame.Name) {
                                nf = true;
                                break;
                            }

                        if (!nf) {
                            AppendResult appendResult;
                            frame.Applier.Append<ItemType>(
                                ref d1,
                                new bool?(QueryContext.Ascending),
                                out appendResult,
                                out succeeded);
                            if (succeeded == false) {
                                return null;
                            }
                        }
                    }
                }

                // Search
                Expression<Func<ItemType, bool>> condition = null;
                Func<ItemType, bool> ifThen = null;
                Func<ItemType, bool> combined = null;

                ParameterExpression toAnd__d;
                if (ConditionExpression != null)
                    toAnd__d = ConditionExpression.Parameters[0];
                else
                {
                    if (DefaultParameter == null)
                        DefaultParameter = Expression.Parameter(typeof(ItemType), "d");
                    toAnd__d = DefaultParameter;
                }

                // The condition that Search fills is built over toAnd__d, so it can be ANDed with
                // ConditionExpression below.
                Search(entry, SelectedNames
                    , toAnd__d, out condition
                    , out ifThen
                    , out succeeded
                    );
                if (succeeded == false) {
                    return null;
                }

                // And by the condition.
                if (ConditionExpression != null)
                {
                    if (condition != null)
                    {
                        // Example: a search body X and ConditionExpression body Y yield the single
                        // lambda d => X && Y over toAnd__d.
                        BinaryExpression and = Expression.AndAlso(condition.Body, ConditionExpression.Body);
                        condition = Expression.Lambda<Func<ItemType, bool>>(and, toAnd__d);
                        combined = (d => ifThen(d) && ConditionFunc(d));
                    }
                    else
                    {
                        condition = ConditionExpression;
                        ifThen = ConditionFunc;
                    }
                }

                // Filter
                if (condition != null)
                {
                    // The branch depends on the type of the processed sequence, so a rule that
                    // returns an in-memory sequence sends the filter down the delegate path.
                    if (d1 is IQueryable<ItemType>)
                        d1 = d1.AsQueryable().Where(condition);
                    else
                        d1 = d1.Where(combined ?? ifThen);
                }

                return d1;
            }
        }

        public partial class FlagSortedQuery<ItemType> : FileListView13.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            /// <summary>
            /// Names of the ignore rules selected for this query, set once by the constructor.
            /// </summary>
            protected string[] SelectedNames = null;
            public FlagSortedQuery(string[] names) {
                SelectedNames = names;
            }

            /// <summary>
            /// The copy shares the names array and ParameterExpr with this query.
            /// </summary>
            public override IQueryCopy Clone()
            {
                FileListView13.FlagSortedQuery<ItemType> result = new FileListView13.FlagSortedQuery<ItemType>(
                    SelectedNames
                    );

                result.ParameterExpr = ParameterExpr;

                return result;
            }
        }

    }
}
