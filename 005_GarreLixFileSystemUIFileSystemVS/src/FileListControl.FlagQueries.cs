/*
 * Builds sorted and filtered sequences of file entries for a file list. Each nested query class
 * orders its Source by one flag (PrimaryFlag, SecondaryFlag or TertiaryFlag), read through
 * FileRecord7. Each Execute picks ascending or descending order from QueryContext.SortAscending,
 * lets the context's primary node apply its ordering, then appends sorters from enabled, not yet
 * applied nodes whose names are in the query's name list. It then ANDs the filter from BuildFilter
 * with the query's own FilterExpression. IQueryable sequences keep expression trees for their
 * provider, while plain sequences are filtered with delegates, and a step that reports failure
 * makes Execute return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq.Expressions;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListControl
    {
        public partial class PrimaryFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Composes the result with OrderBy, the sorters and Where rather than materialising
            /// it, so the LINQ parts run when the caller enumerates. The entry argument is used
            /// only as input to BuildFilter. Each early return of null comes right after a step set
            /// success to false, so callers should test success before using the sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                // Assigned at the end of whichever branch runs; the early returns bypass it.
                IEnumerable<ItemType> dt = default(IEnumerable<ItemType>);
                // Every path that reaches the final return goes through BuildFilter, whose out
                // value then decides the reported success; this true only stands until the first
                // step overwrites it.
                success = true;
                // Any value other than true takes the descending branch. The two branches differ
                // only in OrderBy versus OrderByDescending on the flag.
                if (QueryContext.SortAscending == true)
                {
                    IEnumerable<ItemType> e;
                    // AsQueryable returns an existing IQueryable unchanged, so the key selector
                    // becomes an expression tree and the FileRecord7 cast is left to the query
                    // provider. Otherwise it runs as a delegate in memory. There, the as cast
                    // yields null for anything that is not a FileRecord7, so every item is
                    // expected to be a FileRecord7 instance.
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)((object)d as FileRecord7)).PrimaryFlag);
                    else e = Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord7)).PrimaryFlag);
                    // Written by each Append call but not read afterwards in this method.
                    AppendResult appendResult;
                    // Where is deferred, so _541433540.Contains is not evaluated here.
                    // matchingNodes is only enumerated inside the null-and-length check below,
                    // which keeps a null _541433540 from ever being touched by this lambda.
                    // Matching is exact, using Contains on the names.
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingNodes = QueryContext.AllNodes.Where(d => _541433540.Contains(d.Name));
                    if (QueryContext.PrimaryNode != null)
                    {
                        // The primary node's sorter runs before any column sorter and may replace
                        // e through ref. The column sorters are appended to whatever sequence it
                        // leaves, so this call has to come first.
                        QueryContext.PrimaryNode.Sorter.ApplyOrdering(ref e, out success);
                        if (success == false)
                        {
                            return null;
                        }
                    }
                    // With a null or empty list, no sorter is appended, and e keeps only the flag
                    // ordering plus any primary ordering.
                    if (_541433540 != null && _541433540.Length > 0)
                    {
                        foreach (var f in matchingNodes)
                        {
                            // A node is skipped when it or its direct parent is disabled. Only one
                            // level of parent is checked, so a disabled grandparent alone does not
                            // skip it.
                            if (f.Disabled) continue;
                            if (f.Parent != null && f.Parent.Disabled) continue;
                            // AppliedNodes is read again on every pass. A node whose Name equals
                            // the Name of any node in it at that moment is not appended. Two
                            // matching nodes sharing a name are both appended if that name is
                            // absent at each check.
                            var appliedNodes = QueryContext.AppliedNodes;
                            bool alreadyApplied = false;
                            foreach (var d in appliedNodes)
                                if (d.Name == f.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            if (alreadyApplied == false)
                            {
                                    // Passes the same SortAscending value that chose this branch.
                                    // The first sorter that reports failure ends Execute, and
                                    // later nodes are not tried.
                                    f.Sorter.Append(ref e, QueryContext.SortAscending, out appendResult, out success);
                                    if (success == false)
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    // filterExpression and filterFunc receive the expression and delegate forms of
                    // the filter from BuildFilter. combinedFunc is set only when both that filter
                    // and the query's own filter exist.
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterFunc = null;
                    Func<ItemType, bool> combinedFunc = null;
                    System.Linq.Expressions.ParameterExpression parameter;
                    // Reusing FilterExpression's own parameter makes BuildFilter build its body
                    // over the same ParameterExpression object. The AndAlso below joins the two
                    // bodies under a single lambda, and a body over a different parameter object
                    // would be left unbound.
                    if (FilterExpression != null)
                    {
                        parameter = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        // Without an own filter, a parameter named d is created on the first call
                        // and cached in DefaultParameter, so later Execute calls hand BuildFilter
                        // that same object.
                        parameter = DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    // BuildFilter receives the entry, the name list and the shared parameter. Its
                    // filterExpression can come back null, and the code below handles that case.
                    // Its success value is the one reported for the whole call unless it fails.
                    BuildFilter(entry, _541433540, parameter, out filterExpression, out filterFunc, out success);
                    if (success == false)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        // Both filters exist, so their bodies are merged with AndAlso under the
                        // shared parameter. An item must pass the BuildFilter condition first and
                        // the query's own condition second.
                        if (filterExpression != null)
                        {
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameter);
                            // Delegate counterpart of the merged expression, used for in-memory
                            // sequences. The && short-circuits, so FilterFunc is not invoked for
                            // items filterFunc rejects. FilterFunc is read from the query when the
                            // lambda runs, not when it is built.
                            combinedFunc = d => filterFunc(d) && FilterFunc(d);
                        }
                        else
                        {
                            // Only the query's own filter exists, so it fills both forms and
                            // combinedFunc stays null.
                            filterExpression = FilterExpression; filterFunc = FilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        // Tests e rather than Source because the sorters may have replaced it
                        // through ref. An IQueryable gets the expression tree; any other sequence
                        // gets combinedFunc when both filters exist, otherwise filterFunc. For
                        // example, with FilterExpression set and BuildFilter returning null, an
                        // in-memory sequence is filtered by FilterFunc. With no filter at all, e
                        // is returned ordered but unfiltered.
                        if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(filterExpression); else e = e.Where(combinedFunc ?? filterFunc);
                    }
                    // The composed sequence; enumeration is left to the caller.
                    dt = e;
                }
                else
                {
                    // Descending mirror of the branch above. Every step after OrderByDescending
                    // repeats the ascending steps unchanged.
                    IEnumerable<ItemType> e;
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)((object)d as FileRecord7)).PrimaryFlag);
                    else e = Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord7)).PrimaryFlag);
                    AppendResult appendResult;
                    // Deferred as in the ascending branch; it is only enumerated under the
                    // null-and-length check.
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingNodes = QueryContext.AllNodes.Where(d => _541433540.Contains(d.Name));
                    if (QueryContext.PrimaryNode != null)
                    {
                        QueryContext.PrimaryNode.Sorter.ApplyOrdering(ref e, out success);
                        if (success == false)
                        {
                            return null;
                        }
                    }
                    if (_541433540 != null && _541433540.Length > 0)
                    {
                        foreach (var f in matchingNodes)
                        {
                            if (f.Disabled) continue;
                            if (f.Parent != null && f.Parent.Disabled) continue;
                            var appliedNodes = QueryContext.AppliedNodes;
                            bool alreadyApplied = false;
                            foreach (var d in appliedNodes)
                                if (d.Name == f.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            if (alreadyApplied == false)
                            {
                                    // SortAscending is not true in this branch, so appended
                                    // sorters get the same descending direction as the flag
                                    // ordering.
                                    f.Sorter.Append(ref e, QueryContext.SortAscending, out appendResult, out success);
                                    if (success == false)
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterFunc = null;
                    Func<ItemType, bool> combinedFunc = null;
                    System.Linq.Expressions.ParameterExpression parameter;
                    if (FilterExpression != null)
                    {
                        parameter = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        parameter = DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    BuildFilter(entry, _541433540, parameter, out filterExpression, out filterFunc, out success);
                    if (success == false)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameter);
                            combinedFunc = d => filterFunc(d) && FilterFunc(d);
                        }
                        else
                        {
                            filterExpression = FilterExpression; filterFunc = FilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(filterExpression); else e = e.Where(combinedFunc ?? filterFunc);
                    }
                    dt = e;
                }
                // Null only when an early return was skipped and e itself was null after the
                // sorters. Otherwise it is the sequence from whichever branch ran.
                return dt;
            }
        }
        /// <summary>
        /// Same flow as PrimaryFlagQuery.Execute, keyed on SecondaryFlag, with the name list
        /// supplied through the constructor instead of _541433540.
        /// </summary>
        public class SecondaryFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names compared with FileNode.Name to choose which column sorters to append, and also
            /// handed to BuildFilter. Null or empty means no column sorters are appended.
            /// </summary>
            protected string[] ColumnNames = null;
            /// <summary>
            /// Stores the array reference as given, with no copy and no null check, so later
            /// changes to its elements show up in this query.
            /// </summary>
            public SecondaryFlagQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }
            /// <summary>
            /// The clone shares the same ColumnNames array and copies ParameterExpr; no other
            /// member is set by this code.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListControl.SecondaryFlagQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Same steps as PrimaryFlagQuery.Execute, with ColumnNames used both for node matching
            /// and for BuildFilter.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> dt = default(IEnumerable<ItemType>);
                success = true;
                if (QueryContext.SortAscending == true)
                {
                    IEnumerable<ItemType> e;
                    // Orders by SecondaryFlag, read through FileRecord7, with the same split
                    // between IQueryable and in-memory sequences.
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)((object)d as FileRecord7)).SecondaryFlag);
                    else e = Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord7)).SecondaryFlag);
                    AppendResult appendResult;
                    // A null ColumnNames is never reached by this lambda, because the sequence is
                    // only enumerated inside the check that follows.
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingNodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    if (QueryContext.PrimaryNode != null)
                    {
                        QueryContext.PrimaryNode.Sorter.ApplyOrdering(ref e, out success);
                        if (success == false)
                        {
                            return null;
                        }
                    }
                    // For example, ColumnNames {"Size","Date"} with AllNodes holding Size, Date
                    // and Name, and Date already applied: only the Size sorter is appended,
                    // provided Size and its parent are enabled.
                    if (ColumnNames != null && ColumnNames.Length > 0)
                    {
                        foreach (var f in matchingNodes)
                        {
                            if (f.Disabled) continue;
                            if (f.Parent != null && f.Parent.Disabled) continue;
                            var appliedNodes = QueryContext.AppliedNodes;
                            bool alreadyApplied = false;
                            foreach (var d in appliedNodes)
                                if (d.Name == f.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            if (alreadyApplied == false)
                            {
                                    f.Sorter.Append(ref e, QueryContext.SortAscending, out appendResult, out success);
                                    if (success == false)
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterFunc = null;
                    Func<ItemType, bool> combinedFunc = null;
                    System.Linq.Expressions.ParameterExpression parameter;
                    if (FilterExpression != null)
                    {
                        parameter = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        parameter = DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    // The filter and the appended sorters are both driven by this one name list.
                    BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out success);
                    if (success == false)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameter);
                            combinedFunc = d => filterFunc(d) && FilterFunc(d);
                        }
                        else
                        {
                            filterExpression = FilterExpression; filterFunc = FilterFunc;
                        }
                    }
                    // Uses the expression on IQueryable sequences and a delegate on others, as in
                    // the primary query.
                    if (filterExpression != null)
                    {
                        if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(filterExpression); else e = e.Where(combinedFunc ?? filterFunc);
                    }
                    dt = e;
                }
                else
                {
                    // Descending mirror; only OrderByDescending on SecondaryFlag differs from the
                    // ascending branch.
                    IEnumerable<ItemType> e;
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)((object)d as FileRecord7)).SecondaryFlag);
                    else e = Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord7)).SecondaryFlag);
                    AppendResult appendResult;
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingNodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    if (QueryContext.PrimaryNode != null)
                    {
                        QueryContext.PrimaryNode.Sorter.ApplyOrdering(ref e, out success);
                        if (success == false)
                        {
                            return null;
                        }
                    }
                    if (ColumnNames != null && ColumnNames.Length > 0)
                    {
                        foreach (var f in matchingNodes)
                        {
                            if (f.Disabled) continue;
                            if (f.Parent != null && f.Parent.Disabled) continue;
                            var appliedNodes = QueryContext.AppliedNodes;
                            bool alreadyApplied = false;
                            foreach (var d in appliedNodes)
                                if (d.Name == f.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            if (alreadyApplied == false)
                            {
                                    // Receives the non-true SortAscending value that selected this
                                    // branch.
                                    f.Sorter.Append(ref e, QueryContext.SortAscending, out appendResult, out success);
                                    if (success == false)
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterFunc = null;
                    Func<ItemType, bool> combinedFunc = null;
                    System.Linq.Expressions.ParameterExpression parameter;
                    if (FilterExpression != null)
                    {
                        parameter = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        parameter = DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out success);
                    if (success == false)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameter);
                            combinedFunc = d => filterFunc(d) && FilterFunc(d);
                        }
                        else
                        {
                            filterExpression = FilterExpression; filterFunc = FilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(filterExpression); else e = e.Where(combinedFunc ?? filterFunc);
                    }
                    dt = e;
                }
                // Returns the composed sequence, or null when one of the ordering steps ends the
                // call early.
                return dt;
            }
        }
        /// <summary>
        /// Same flow as SecondaryFlagQuery, keyed on TertiaryFlag.
        /// </summary>
        public class TertiaryFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Drives both the choice of appended column sorters and the BuildFilter call. Null or
            /// empty skips the column sorters.
            /// </summary>
            protected string[] ColumnNames = null;
            /// <summary>
            /// Keeps the caller's array reference without copying it.
            /// </summary>
            public TertiaryFlagQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }
            /// <summary>
            /// Copies ParameterExpr and shares the ColumnNames array. Nothing else is carried over
            /// by this code.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListControl.TertiaryFlagQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// Same sequence of steps as SecondaryFlagQuery.Execute; only the ordering key is
            /// TertiaryFlag.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Execute(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                IEnumerable<ItemType> dt = default(IEnumerable<ItemType>);
                success = true;
                if (QueryContext.SortAscending == true)
                {
                    IEnumerable<ItemType> e;
                    // TertiaryFlag is read through FileRecord7, so in-memory items need to be
                    // FileRecord7 instances.
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderBy(d => ((IFileEntry)((object)d as FileRecord7)).TertiaryFlag);
                    else e = Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord7)).TertiaryFlag);
                    AppendResult appendResult;
                    // Evaluated lazily, and only enumerated inside the ColumnNames check below.
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingNodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    if (QueryContext.PrimaryNode != null)
                    {
                        QueryContext.PrimaryNode.Sorter.ApplyOrdering(ref e, out success);
                        if (success == false)
                        {
                            return null;
                        }
                    }
                    if (ColumnNames != null && ColumnNames.Length > 0)
                    {
                        foreach (var f in matchingNodes)
                        {
                            if (f.Disabled) continue;
                            if (f.Parent != null && f.Parent.Disabled) continue;
                            var appliedNodes = QueryContext.AppliedNodes;
                            bool alreadyApplied = false;
                            foreach (var d in appliedNodes)
                                if (d.Name == f.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            if (alreadyApplied == false)
                            {
                                    // Appended after the primary node's ordering, in the order
                                    // matchingNodes yields the nodes, which follows AllNodes.
                                    f.Sorter.Append(ref e, QueryContext.SortAscending, out appendResult, out success);
                                    if (success == false)
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterFunc = null;
                    Func<ItemType, bool> combinedFunc = null;
                    System.Linq.Expressions.ParameterExpression parameter;
                    if (FilterExpression != null)
                    {
                        parameter = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        parameter = DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out success);
                    if (success == false)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameter);
                            combinedFunc = d => filterFunc(d) && FilterFunc(d);
                        }
                        else
                        {
                            filterExpression = FilterExpression; filterFunc = FilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        // Tests e after the sorters ran, not Source, when choosing between the
                        // expression and the delegate.
                        if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(filterExpression); else e = e.Where(combinedFunc ?? filterFunc);
                    }
                    dt = e;
                }
                else
                {
                    // Descending mirror of the branch above.
                    IEnumerable<ItemType> e;
                    if (Source is IQueryable<ItemType>)
                        e = ((IQueryable<ItemType>)Source).AsQueryable().OrderByDescending(d => ((IFileEntry)((object)d as FileRecord7)).TertiaryFlag);
                    else e = Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord7)).TertiaryFlag);
                    AppendResult appendResult;
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> matchingNodes = QueryContext.AllNodes.Where(d => ColumnNames.Contains(d.Name));
                    if (QueryContext.PrimaryNode != null)
                    {
                        QueryContext.PrimaryNode.Sorter.ApplyOrdering(ref e, out success);
                        if (success == false)
                        {
                            return null;
                        }
                    }
                    if (ColumnNames != null && ColumnNames.Length > 0)
                    {
                        foreach (var f in matchingNodes)
                        {
                            if (f.Disabled) continue;
                            if (f.Parent != null && f.Parent.Disabled) continue;
                            var appliedNodes = QueryContext.AppliedNodes;
                            bool alreadyApplied = false;
                            foreach (var d in appliedNodes)
                                if (d.Name == f.Name)
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            if (alreadyApplied == false)
                            {
                                    // Gets the non-true SortAscending value that chose this
                                    // branch.
                                    f.Sorter.Append(ref e, QueryContext.SortAscending, out appendResult, out success);
                                    if (success == false)
                                    {
                                        return null;
                                    }
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> filterExpression = null;
                    Func<ItemType, bool> filterFunc = null;
                    Func<ItemType, bool> combinedFunc = null;
                    System.Linq.Expressions.ParameterExpression parameter;
                    if (FilterExpression != null)
                    {
                        parameter = FilterExpression.Parameters[0];
                    }
                    else
                    {
                        parameter = DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"));
                    }
                    BuildFilter(entry, ColumnNames, parameter, out filterExpression, out filterFunc, out success);
                    if (success == false)
                    {
                        return null;
                    }
                    if (FilterExpression != null)
                    {
                        if (filterExpression != null)
                        {
                            filterExpression = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, FilterExpression.Body), parameter);
                            combinedFunc = d => filterFunc(d) && FilterFunc(d);
                        }
                        else
                        {
                            filterExpression = FilterExpression; filterFunc = FilterFunc;
                        }
                    }
                    if (filterExpression != null)
                    {
                        if (e is IQueryable<ItemType>) e = ((IQueryable<ItemType>)e).AsQueryable().Where(filterExpression); else e = e.Where(combinedFunc ?? filterFunc);
                    }
                    dt = e;
                }
                // Returns the composed sequence, or null when one of the ordering steps ends the
                // call early.
                return dt;
            }
        }
        public partial class FirstFlagQuery<ItemType> : FileListControl.QueryBase<ItemType> where ItemType: GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Name list that this query's constructor stores and that Clone passes on.
            /// </summary>
            protected string[] ColumnNames = null;
            /// <summary>
            /// Stores the reference as given, without a copy or a null check.
            /// </summary>
            public FirstFlagQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }
            /// <summary>
            /// Builds a new FirstFlagQuery over the same ColumnNames array and copies ParameterExpr
            /// into it; no other member is set.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileListControl.FirstFlagQuery<ItemType>(ColumnNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
