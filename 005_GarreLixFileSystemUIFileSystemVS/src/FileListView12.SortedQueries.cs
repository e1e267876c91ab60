/*
 * Builds the ordered and filtered item sequences for a file list, with one query class per sort
 * key. Each Apply orders Source by one member read from the item as FileEntry15/FileEntry9. The
 * order is ascending or descending by QueryContext._566407612, using an expression tree when
 * Source is an IQueryable and a delegate otherwise. QueryContext._909329986 and every FileNode
 * picked by name may then rewrite the sequence through ref calls, and the filter from _147161953
 * is applied last, ANDed with __1510851633 when that is set. A failing step makes Apply return
 * null with success false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using System.Reflection;
using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView12
    {
        #region 加载筛选器排序设定
        public partial class SizeSortCriteria<ItemType> : FileQueryBase<ItemType>
             where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's ImageRating (_424662796).
            protected override string[] SortFields { get { return new[] { "ImageRating" }; } }

            /// <summary>
            /// Orders, extends and filters Source in that fixed order. Each later step takes the
            /// sequence by ref, so whatever it hands back replaces result. success starts true, so
            /// a run in which no helper reports failure returns the sequence with success true.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry filterEntry, out Boolean success)
            {
                // The closure holds the delegate filter written by _147161953 plus a reference
                // back to this instance, so Matches can run that filter and __1488656347 as a
                // single predicate.
                SizeFilterClosure closure = new SizeFilterClosure();
                closure.Owner = this;
                success = true;
                IEnumerable<ItemType> result;
                // Provider-backed sources get a key built as an expression tree the provider can
                // translate; any other sequence is sorted in memory with the static key methods
                // below.
                if (Source is IQueryable<ItemType>)
                {
                    var query = ((IQueryable<ItemType>)Source).AsQueryable();
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // Builds d => (d as FileEntry15)._424662796 by finding the getter on
                    // FileEntry9 through reflection, non-public instance members included; if no
                    // getter by that name exists, GetMethod returns null and Expression.Property
                    // throws.
                    System.Linq.Expressions.MemberExpression keyExpr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileEntry15)), typeof(FileEntry9).GetMethod("get__424662796", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                    var keySelector = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Nullable<Double>>>(keyExpr, new System.Linq.Expressions.ParameterExpression[] { parameter });
                    // True sorts ascending, false descending; the same flag is later handed to
                    // each node's Append.
                    if (QueryContext._566407612)
                    {
                        result = query.OrderBy(keySelector);
                    }
                    else
                    {
                        result = query.OrderByDescending(keySelector);
                    }
                }
                else
                {
                    if (QueryContext._566407612)
                    {
                        // The keys are nullable doubles, and the default comparer ranks null below
                        // any value, so entries with no _424662796 come first here and last in the
                        // descending branch.
                        result = Source.OrderBy(new Func<ItemType, Nullable<Double>>(GetSizeKey));
                    }
                    else
                    {
                        result = Source.OrderByDescending(new Func<ItemType, Nullable<Double>>(GetSizeKeyAlt));
                    }
                }
                // When QueryContext._909329986 is set, its _377027632 may rewrite result in place;
                // a false success ends Apply at once, returning null and leaving success false.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // With FileNames null or empty, no node is consulted and nothing is appended.
                if (FileNames != null && FileNames.Length > 0)
                {
                    // Trace: with FileNames {"a","b"}, _976691184 holding nodes a, b and c, and
                    // __1125584296 holding a node named "b", c is not selected, b is skipped as
                    // excluded, and only a is appended, provided neither its _213761316 nor its
                    // _426120368's flag is set.
                    FileNode[] allNodes = QueryContext._976691184;
                    // Where is deferred, so IsNameSelected runs as the foreach walks the nodes.
                    var selectedNodes = allNodes.Where(new Func<FileNode, Boolean>(IsNameSelected));
                    FileNode[] excludedNodes = QueryContext.__1125584296;
                    foreach (var node in selectedNodes)
                    {
                        // A node is skipped when its own _213761316 is true or when it has a
                        // _426120368 whose _213761316 is true; the null test lets nodes without a
                        // _426120368 through to the exclusion check.
                        if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
                        {
                            continue;
                        }
                        Boolean found = false;
                        // Linear scan over __1125584296 by Name, stopping at the first equal name;
                        // it runs once per selected node.
                        foreach (var other in excludedNodes)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // Append may replace result through ref, so nodes add in the order
                            // they appear in _976691184; the first failure returns null and later
                            // nodes are not visited.
                            node._377027632.Append<ItemType>(ref result, new Nullable<bool>(QueryContext._566407612), out appendResult, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, Boolean>> filterExpr = null;
                closure.Filter = null;
                // Stays null unless both the helper's filter and __1510851633 are present.
                Func<ItemType, Boolean> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameterExpr;
                // The helper has to build its expression over the very ParameterExpression used by
                // __1510851633, because AndAlso below joins both bodies under one lambda; a body
                // referring to another parameter object would be unbound when the tree is compiled
                // or translated.
                if (__1510851633 != null)
                {
                    parameterExpr = __1510851633.Parameters[0];
                }
                else
                {
                    // Without __1510851633, a parameter is created once and kept in _1860837233,
                    // so later Apply calls on this instance reuse it.
                    if (_1860837233 == null)
                    {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameterExpr = _1860837233;
                }
                // _147161953 yields the filter for filterEntry and FileNames in two forms: an
                // expression for queryables and a delegate, written straight into closure.Filter,
                // for in-memory sequences.
                _147161953(filterEntry, FileNames, parameterExpr, out filterExpr, out closure.Filter, out success);
                if (!success)
                {
                    return null;
                }
                // Three outcomes: both present gives the ANDed expression and closure.Matches;
                // only __1510851633 gives it and __1488656347 as they are; only the helper's
                // filter keeps its expression and closure.Filter.
                if (__1510851633 != null)
                {
                    if (filterExpr != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, __1510851633.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, new System.Linq.Expressions.ParameterExpression[] { parameterExpr });
                        // Matches runs closure.Filter first and calls __1488656347 only for items
                        // that pass, the same left-to-right order as AndAlso.
                        combinedFilter = closure.Matches;
                    }
                    else
                    {
                        filterExpr = __1510851633;
                        // Replaces the helper's delegate so the in-memory branch filters with
                        // __1488656347.
                        closure.Filter = __1488656347;
                    }
                }
                // A null filterExpr means no filter at all; result is returned as ordered and
                // extended.
                if (filterExpr != null)
                {
                    // result is tested again rather than reusing the Source check, because the ref
                    // calls above may have replaced it with a sequence of another kind.
                    if (result is IQueryable<ItemType>)
                    {
                        // Queryable.Where adds the expression to the query tree after the
                        // ordering, so the provider receives both together.
                        result = ((IQueryable<ItemType>)result).Where(filterExpr);
                    }
                    else
                    {
                        // The delegate chosen matches the expression built above: combinedFilter
                        // when both filters exist, otherwise closure.Filter.
                        result = result.Where(combinedFilter != null ? combinedFilter : closure.Filter);
                    }
                }
                // OrderBy and Where are deferred, so their sorting and filtering happen when the
                // caller iterates the returned sequence.
                return result;
            }

            /// <summary>
            /// Precondition: every item must be a FileEntry15; for any other item the as cast
            /// yields null and reading _424662796 throws NullReferenceException.
            /// </summary>
            private static Nullable<Double> GetSizeKey(ItemType d)
            {
                return ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15))._424662796;
            }

            /// <summary>
            /// Used by the descending branch; reads the same member as GetSizeKey.
            /// </summary>
            private static Nullable<Double> GetSizeKeyAlt(ItemType d)
            {
                return ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15))._424662796;
            }

            /// <summary>
            /// Enumerable.Contains scans FileNames with default string equality, so "A.txt" does
            /// not match "a.txt".
            /// </summary>
            private bool IsNameSelected(FileNode d)
            {
                return FileNames.Contains(d.Name);
            }

            /// <summary>
            /// Packs two predicates into one Func; Filter is filled through the out argument in
            /// Apply and may be swapped before Matches is called.
            /// </summary>
            internal sealed class SizeFilterClosure
            {
                public Func<ItemType, Boolean> Filter;
                public SizeSortCriteria<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    // Short-circuits: __1488656347 never sees an item that Filter rejects.
                    return Filter(d) && Owner.__1488656347(d);
                }
            }

        }
        /// <summary>
        /// Orders by the string member __1287650592 of each item, otherwise running the same order,
        /// extend and filter steps as SizeSortCriteria.Apply.
        /// </summary>
        public class NameSortedQuery<ItemType> : FileQueryBase<ItemType>
             where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's ImageUri (__1287650592).
            protected override string[] SortFields { get { return new[] { "ImageUri" }; } }

            /// <summary>
            /// Delegate caches built on first use in Apply; being static in a generic class, there
            /// is one pair per closed ItemType, shared by all instances.
            /// </summary>
            private static Func<ItemType, string> NameKeyFirst;
            private static Func<ItemType, string> NameKeySecond;
            protected string[] FileNames = null;

            /// <summary>
            /// Keeps the caller's array, not a copy, so later edits to its elements show up in
            /// Apply; null is accepted and turns off the name-based append step.
            /// </summary>
            public NameSortedQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// The copy shares the FileNames array and carries over __1768156952; the initializer
            /// sets nothing else.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new NameSortedQuery<ItemType>(FileNames) {
				    __1768156952 = __1768156952,
                };
            }

            /// <summary>
            /// Returns null with success false at the first failing step, exactly as
            /// SizeSortCriteria.Apply does.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry filterEntry, out Boolean success)
            {
                NameFilterClosure closure = new NameFilterClosure();
                closure.Owner = this;
                success = true;
                IEnumerable<ItemType> result;
                if (Source is IQueryable<ItemType>)
                {
                    var query = ((IQueryable<ItemType>)Source).AsQueryable();
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // String key read through the getter get___1287650592 on FileEntry9, applied
                    // to d as FileEntry15, so the tree reads the same member as GetNameKey.
                    System.Linq.Expressions.MemberExpression keyExpr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileEntry15)), typeof(FileEntry9).GetMethod("get___1287650592", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                    var keySelector = System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(keyExpr, new System.Linq.Expressions.ParameterExpression[] { parameter });
                    if (QueryContext._566407612)
                    {
                        result = query.OrderBy(keySelector);
                    }
                    else
                    {
                        result = query.OrderByDescending(keySelector);
                    }
                }
                else
                {
                    // In memory, strings are ordered by Comparer<string>.Default, which is
                    // culture-aware and ranks null before any string.
                    if (QueryContext._566407612)
                    {
                        // Created on the first ascending in-memory call and reused after that.
                        if (NameKeyFirst == null)
                        {
                            NameKeyFirst = new Func<ItemType, string>(GetNameKey);
                        }
                        result = Source.OrderBy(NameKeyFirst);
                    }
                    else
                    {
                        if (NameKeySecond == null)
                        {
                            NameKeySecond = new Func<ItemType, string>(GetNameKeyAlt);
                        }
                        result = Source.OrderByDescending(NameKeySecond);
                    }
                }
                // Optional rewrite by QueryContext._909329986; failure ends Apply with null.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                // Appends nodes named in FileNames, skipping flagged nodes and those whose Name
                // appears in __1125584296.
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    var selectedNodes = allNodes.Where(new Func<FileNode, Boolean>(IsNameSelected));
                    FileNode[] excludedNodes = QueryContext.__1125584296;
                    foreach (var node in selectedNodes)
                    {
                        if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
                        {
                            continue;
                        }
                        Boolean found = false;
                        foreach (var other in excludedNodes)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // The sort direction passes along, so appended items follow the same
                            // ascending or descending choice.
                            node._377027632.Append<ItemType>(ref result, new Nullable<bool>(QueryContext._566407612), out appendResult, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, Boolean>> filterExpr = null;
                closure.Filter = null;
                Func<ItemType, Boolean> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameterExpr;
                // Reuses the parameter of __1510851633 so the AndAlso below joins two bodies over
                // one parameter.
                if (__1510851633 != null)
                {
                    parameterExpr = __1510851633.Parameters[0];
                }
                else
                {
                    if (_1860837233 == null)
                    {
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameterExpr = _1860837233;
                }
                // Both filter forms come from _147161953; a false success returns null.
                _147161953(filterEntry, FileNames, parameterExpr, out filterExpr, out closure.Filter, out success);
                if (!success)
                {
                    return null;
                }
                // Same three-way choice between the helper's filter, __1510851633 and their
                // conjunction.
                if (__1510851633 != null)
                {
                    if (filterExpr != null)
                    {
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, __1510851633.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, new System.Linq.Expressions.ParameterExpression[] { parameterExpr });
                        combinedFilter = closure.Matches;
                    }
                    else
                    {
                        filterExpr = __1510851633;
                        closure.Filter = __1488656347;
                    }
                }
                if (filterExpr != null)
                {
                    // The type check sees result after the ref calls, not Source.
                    if (result is IQueryable<ItemType>)
                    {
                        result = ((IQueryable<ItemType>)result).Where(filterExpr);
                    }
                    else
                    {
                        result = result.Where(combinedFilter != null ? combinedFilter : closure.Filter);
                    }
                }
                return result;
            }

            /// <summary>
            /// Throws NullReferenceException for items that are not FileEntry15.
            /// </summary>
            private static string GetNameKey(ItemType d)
            {
                return ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).__1287650592;
            }

            private static string GetNameKeyAlt(ItemType d)
            {
                return ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15)).__1287650592;
            }

            /// <summary>
            /// Exact, case-sensitive match of a node's Name against FileNames.
            /// </summary>
            private bool IsNameSelected(FileNode d)
            {
                return FileNames.Contains(d.Name);
            }

            /// <summary>
            /// Same role as SizeFilterClosure, bound to a NameSortedQuery.
            /// </summary>
            internal sealed class NameFilterClosure
            {
                public Func<ItemType, Boolean> Filter;
                public NameSortedQuery<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    return Filter(d) && Owner.__1488656347(d);
                }
            }

        }
        /// <summary>
        /// Orders by the string member _1935100339, with the same pipeline as the other Apply
        /// methods.
        /// </summary>
        public class PathSortedQuery<ItemType> : FileQueryBase<ItemType>
             where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's ImageAuthor (_1935100339).
            protected override string[] SortFields { get { return new[] { "ImageAuthor" }; } }

            /// <summary>
            /// Static per closed ItemType; filled lazily in Apply.
            /// </summary>
            private static Func<ItemType, string> PathKeyFirst;
            private static Func<ItemType, string> PathKeySecond;
            protected string[] FileNames = null;

            /// <summary>
            /// Stores the array reference as given; null disables appending by name.
            /// </summary>
            public PathSortedQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// Shares FileNames with the original and copies only __1768156952 through the
            /// initializer.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new PathSortedQuery<ItemType>(FileNames) {
				    __1768156952 = __1768156952,
                };
            }

            /// <summary>
            /// Order, optional rewrite by QueryContext._909329986, node appends, then filter; each
            /// failing step returns null.
            /// </summary>
            public override IEnumerable<ItemType> Apply(IFileEntry filterEntry, out Boolean success)
            {
                PathFilterClosure closure = new PathFilterClosure();
                closure.Owner = this;
                success = true;
                IEnumerable<ItemType> result;
                if (Source is IQueryable<ItemType>)
                {
                    var query = ((IQueryable<ItemType>)Source).AsQueryable();
                    var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // Expression key over getter get__1935100339 on FileEntry9, matching
                    // GetPathKey.
                    System.Linq.Expressions.MemberExpression keyExpr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(FileEntry15)), typeof(FileEntry9).GetMethod("get__1935100339", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { }, null));
                    var keySelector = System.Linq.Expressions.Expression.Lambda<Func<ItemType, string>>(keyExpr, new System.Linq.Expressions.ParameterExpression[] { parameter });
                    if (QueryContext._566407612)
                    {
                        result = query.OrderBy(keySelector);
                    }
                    else
                    {
                        result = query.OrderByDescending(keySelector);
                    }
                }
                else
                {
                    if (QueryContext._566407612)
                    {
                        // Cached ascending key delegate, created once.
                        if (PathKeyFirst == null)
                        {
                            PathKeyFirst = new Func<ItemType, string>(GetPathKey);
                        }
                        result = Source.OrderBy(PathKeyFirst);
                    }
                    else
                    {
                        if (PathKeySecond == null)
                        {
                            // Cached descending key delegate, created once.
                            PathKeySecond = new Func<ItemType, string>(GetPathKeyAlt);
                        }
                        result = Source.OrderByDescending(PathKeySecond);
                    }
                }
                if (QueryContext._909329986 != null)
                {
                    // May replace result by ref; success false returns null.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                if (FileNames != null && FileNames.Length > 0)
                {
                    FileNode[] allNodes = QueryContext._976691184;
                    var selectedNodes = allNodes.Where(new Func<FileNode, Boolean>(IsNameSelected));
                    FileNode[] excludedNodes = QueryContext.__1125584296;
                    foreach (var node in selectedNodes)
                    {
                        // Skips nodes flagged through _213761316 on themselves or on their
                        // _426120368.
                        if (node._213761316 || (node._426120368 != null && node._426120368._213761316))
                        {
                            continue;
                        }
                        Boolean found = false;
                        foreach (var other in excludedNodes)
                        {
                            if (other.Name == node.Name)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            AppendResult appendResult;
                            // Append may swap result; the first failure stops the loop and Apply.
                            node._377027632.Append<ItemType>(ref result, new Nullable<bool>(QueryContext._566407612), out appendResult, out success);
                            if (!success)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<Func<ItemType, Boolean>> filterExpr = null;
                closure.Filter = null;
                Func<ItemType, Boolean> combinedFilter = null;
                System.Linq.Expressions.ParameterExpression parameterExpr;
                if (__1510851633 != null)
                {
                    parameterExpr = __1510851633.Parameters[0];
                }
                else
                {
                    if (_1860837233 == null)
                    {
                        // Created once per instance and kept for later calls when __1510851633 is
                        // absent.
                        _1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameterExpr = _1860837233;
                }
                // Fills filterExpr and closure.Filter for filterEntry and FileNames.
                _147161953(filterEntry, FileNames, parameterExpr, out filterExpr, out closure.Filter, out success);
                if (!success)
                {
                    return null;
                }
                if (__1510851633 != null)
                {
                    if (filterExpr != null)
                    {
                        // Both bodies share parameterExpr, so the joined lambda has a single bound
                        // parameter.
                        var body = System.Linq.Expressions.Expression.AndAlso(filterExpr.Body, __1510851633.Body);
                        filterExpr = System.Linq.Expressions.Expression.Lambda<Func<ItemType, Boolean>>(body, new System.Linq.Expressions.ParameterExpression[] { parameterExpr });
                        combinedFilter = closure.Matches;
                    }
                    else
                    {
                        filterExpr = __1510851633;
                        closure.Filter = __1488656347;
                    }
                }
                if (filterExpr != null)
                {
                    if (result is IQueryable<ItemType>)
                    {
                        // The expression form keeps filtering inside the query tree.
                        result = ((IQueryable<ItemType>)result).Where(filterExpr);
                    }
                    else
                    {
                        // The delegate form is used for in-memory sequences.
                        result = result.Where(combinedFilter != null ? combinedFilter : closure.Filter);
                    }
                }
                return result;
            }

            private static string GetPathKey(ItemType d)
            {
                // Requires a FileEntry15 item; any other item throws.
                return ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15))._1935100339;
            }

            private static string GetPathKeyAlt(ItemType d)
            {
                // Same member as GetPathKey, used when sorting descending.
                return ((Data.FileSystemVShellDB.FileEntry9)(d as FileEntry15))._1935100339;
            }

            private bool IsNameSelected(FileNode d)
            {
                // Linear, case-sensitive lookup in FileNames.
                return FileNames.Contains(d.Name);
            }

            /// <summary>
            /// Combined predicate for the in-memory path of PathSortedQuery.
            /// </summary>
            internal sealed class PathFilterClosure
            {
                public Func<ItemType, Boolean> Filter;
                public PathSortedQuery<ItemType> Owner;

                public bool Matches(ItemType d)
                {
                    // Evaluates __1488656347 only after Filter accepts the item.
                    return Filter(d) && Owner.__1488656347(d);
                }
            }

        }
        public partial class LabelSortedQuery<ItemType> : FileQueryBase<ItemType>
             where ItemType : IFileEntry
        {

            /// <summary>
            /// Static, so one slot per closed ItemType, shared by every instance.
            /// </summary>
            private static Func<ItemType, string> LabelKeyFirst;
            private static Func<ItemType, string> LabelKeySecond;
            protected string[] FileNames = null;

            /// <summary>
            /// Holds the caller's array by reference; null is accepted.
            /// </summary>
            public LabelSortedQuery(string[] fileNames)
            {
                FileNames = fileNames;
            }

            /// <summary>
            /// The copy shares FileNames and carries over __1768156952 only.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new LabelSortedQuery<ItemType>(FileNames) {
				    __1768156952 = __1768156952,
                };
            }

        }
        #endregion
    }
}
#pragma warning restore 1591
