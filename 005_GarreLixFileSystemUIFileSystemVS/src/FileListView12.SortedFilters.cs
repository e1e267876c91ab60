/*
 * Turns a source sequence of file entries into a lazily sorted and filtered sequence, using query
 * builders nested in FileListView12. NameSortedFilter, SecondarySortedFilter and
 * TertiarySortedFilter run the same BuildQuery pipeline and differ only in the FileEntry15 member
 * they sort on. The pipeline sorts by that key in the direction set by QueryContext._566407612,
 * lets QueryContext._909329986 rewrite the sequence, and appends the context's named FileNode
 * filters. It then applies a predicate from _147161953, joined with the instance's own
 * __1510851633 expression. IQueryable sources keep expression trees for their provider, plain
 * enumerables get delegates, and any failing stage returns null with success false.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq;
    using System.Linq.Expressions;
    
    
    public partial class FileListView12 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class NameSortedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's GPSLongitude (_1473782113).
            protected override string[] SortFields { get { return new[] { "GPSLongitude" }; } }
            /// <summary>
            /// Builds the result in four stages: sort, optional context rewrite, named filters,
            /// predicate. Null is returned only when a stage reports failure, so callers must read
            /// success before using the result. With no filters and no predicates, the result is
            /// simply Source sorted.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                // The sort and Where stages below only wrap this sequence. They run when the
                // caller enumerates the result or the provider executes the query.
                System.Collections.Generic.IEnumerable<ItemType> items = this.@Source;
                // Starts as true so that a run in which no stage fails reports success; the stages
                // below may overwrite it.
                success = true;
                // One flag picks ascending (true) or descending (false) order, and the same value
                // is later passed to Append, so appended filters receive the direction used here.
                if (QueryContext.@_566407612)
                {
                    // Queryable sources get an expression tree so that the provider can translate
                    // the sort; a compiled delegate could only run in memory.
                    if (items is IQueryable<ItemType>)
                    {
                        // Queryable.AsQueryable returns an IQueryable source as it is, so this is
                        // only a typed view of items.
                        var query = ((IQueryable<ItemType>)items).AsQueryable();
                        // A fresh parameter serves only this key lambda; it does not have to match
                        // the predicate parameter chosen later, because the two lambdas are never
                        // merged.
                        ParameterExpression sortParameter = Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileEntry15)._1473782113 by finding the getter by name
                        // among public and non-public instance methods. The getter must exist and
                        // return string, or Expression.Property or the Func<ItemType, string>
                        // lambda throws.
                        MemberExpression keyExpression = Expression.Property(Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1473782113", (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), null, new System.Type[0], null));
                        ParameterExpression[] sortParameters = new ParameterExpression[1];
                        sortParameters[0] = sortParameter;
                        items = Queryable.OrderBy(query, Expression.Lambda<System.Func<ItemType, string>>(keyExpression, sortParameters));
                    }
                    else
                    {
                        // In memory the key is read through an as-cast and compared as a string by
                        // the default comparer, so keys "9" and "10" sort as "10", "9".
                        items = System.Linq.Enumerable.OrderBy(items, item => (item as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1473782113);
                    };
                }
                else
                {
                    if (items is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)items).AsQueryable();
                        ParameterExpression sortParameter = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression keyExpression = Expression.Property(Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1473782113", (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), null, new System.Type[0], null));
                        ParameterExpression[] sortParameters = new ParameterExpression[1];
                        sortParameters[0] = sortParameter;
                        // Mirrors the ascending branch; only OrderByDescending differs.
                        items = Queryable.OrderByDescending(query, Expression.Lambda<System.Func<ItemType, string>>(keyExpression, sortParameters));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(items, item => (item as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1473782113);
                    };
                };
                // Optional stage: when set, _909329986's _377027632 may replace items through the
                // ref argument before any named filter is appended. A false success aborts the
                // whole build.
                if (QueryContext.@_909329986 != null)
                {
                    QueryContext.@_909329986.@_377027632.__1968430632<ItemType>(ref items, out success);
                    if (!success)
                    {
                        return null;
                    };
                };
                // A null FilterNames and an empty one both skip the named-filter stage.
                if (this.FilterNames != null && this.FilterNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> candidateFilters = QueryContext.@_976691184;
                    // This Where is lazy and runs during the foreach below, so candidates keep the
                    // context's order. A name with no matching node adds nothing. Example:
                    // FilterNames {"A","B"} against context nodes A, B, C yields A then B.
                    candidateFilters = System.Linq.Enumerable.Where(candidateFilters, node => System.Linq.Enumerable.Contains(this.FilterNames, node.@Name));
                    // Read once but scanned for every candidate that passes the blocked check, so
                    // it must be non-null whenever such a candidate exists.
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] skippedFilters = QueryContext.@__1125584296;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode propFilterWithBlocked in candidateFilters)
                    {
                        // A node is passed over when its own _213761316 is true, or when it has a
                        // _426120368 whose _213761316 is true. Only that one level above it is
                        // checked.
                        if (propFilterWithBlocked.@_213761316 || (propFilterWithBlocked.@_426120368 != null && propFilterWithBlocked.@_426120368.@_213761316))
                        {
                            continue;
                        };
                        // Set when any entry in skippedFilters has the same Name. The match is by
                        // name, not by object. Example: candidates A and B with skippedFilters
                        // holding a node named B append only A.
                        bool changeStateCalculate = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode propFilter in skippedFilters)
                        {
                            if (propFilter.@Name == propFilterWithBlocked.@Name)
                            {
                                changeStateCalculate = true;
                                break;
                            };
                        };
                        if ((!changeStateCalculate))
                        {
                            // Each surviving node appends to items through ref, so filters stack
                            // in candidate order; appendResult is not read. On failure, null is
                            // returned at once and everything appended so far is dropped with the
                            // local sequence.
                            propFilterWithBlocked.@_377027632.Append<ItemType>(ref items, QueryContext.@_566407612, out var appendResult, out success);
                            if (!success)
                            {
                                return null;
                            };
                        };
                    };
                };
                // Final stage: the predicate from _147161953, optionally ANDed with this
                // instance's __1510851633 expression and its delegate counterpart __1488656347.
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                // Expression.AndAlso below merges two lambda bodies under one lambda, and both
                // bodies must refer to the same ParameterExpression object. So when __1510851633
                // exists, its own parameter is handed to _147161953.
                if (this.@__1510851633 != null)
                {
                    parameter = this.@__1510851633.Parameters[0];
                }
                else
                {
                    // Created on the first call that lacks __1510851633 and reused by later calls
                    // on this instance.
                    if (this.@_1860837233 == null)
                    {
                        this.@_1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    };
                    parameter = this.@_1860837233;
                };
                // Builds both an expression and a delegate for entry and FilterNames against that
                // parameter. A null predicateExpression means this call adds no condition of its
                // own.
                _147161953(entry, this.FilterNames, parameter, out predicateExpression, out var predicate, out success);
                if (!success)
                {
                    return null;
                };
                if (this.@__1510851633 != null)
                {
                    if (predicateExpression != null)
                    {
                        // Only the bodies are joined, which is valid because both share the
                        // parameter; the _147161953 condition is tested first and the instance's
                        // condition only when it holds.
                        System.Linq.Expressions.BinaryExpression body = Expression.AndAlso(predicateExpression.Body, this.@__1510851633.Body);
                        ParameterExpression[] lambdaParameters = new ParameterExpression[1];
                        lambdaParameters[0] = parameter;
                        predicateExpression = Expression.Lambda<System.Func<ItemType, bool>>(body, lambdaParameters);
                        // The delegate path mirrors the expression: predicate runs first, and
                        // __1488656347 only when it returns true.
                        combinedPredicate = item => predicate(item) && this.@__1488656347(item);
                    }
                    else
                    {
                        // Without a predicate from _147161953, the instance's expression and
                        // delegate are used alone. Overwriting predicate lets the delegate path
                        // below pick up __1488656347.
                        predicateExpression = this.@__1510851633;
                        predicate = this.@__1488656347;
                    };
                };
                // Whether any Where is added depends only on predicateExpression; the delegates
                // serve just the non-queryable path.
                if (predicateExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        // Queryable sources take the expression, so the provider applies the
                        // condition on top of the sort.
                        items = ((IQueryable<ItemType>)items).AsQueryable().Where(predicateExpression);
                    }
                    else
                    {
                        // Other sources use combinedPredicate when both parts exist; otherwise
                        // they use predicate.
                        items = items.Where((combinedPredicate == null ? predicate : combinedPredicate));
                    };
                };
                // Still a lazy pipeline. Where after OrderBy keeps the sorted order.
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline as NameSortedFilter but sorts on FileEntry15._1382514936, and
        /// takes its filter names through the constructor.
        /// </summary>
        public class SecondarySortedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's GPSLongitudeRef (_1382514936).
            protected override string[] SortFields { get { return new[] { "GPSLongitudeRef" }; } }
            /// <summary>
            /// Null or empty turns off the named-filter stage of BuildQuery.
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// The array reference is stored without copying, so later changes to the caller's
            /// array show up in the next BuildQuery.
            /// </summary>
            public SecondarySortedFilter(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// The clone receives the same FilterNames array and ParameterExpr; nothing else is
            /// passed from this instance.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.SecondarySortedFilter<ItemType>(this.FilterNames) {ParameterExpr = this.ParameterExpr};
            }
            /// <summary>
            /// Same stages and failure rules as NameSortedFilter.BuildQuery, with _1382514936 as
            /// the sort key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> items = this.@Source;
                success = true;
                // Also passed to Append later, so sort direction and appended filters stay in
                // step.
                if (QueryContext.@_566407612)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)items).AsQueryable();
                        ParameterExpression sortParameter = Expression.Parameter(typeof(ItemType), "d");
                        // The getter get__1382514936 must exist and return string for this key
                        // lambda to build.
                        MemberExpression keyExpression = Expression.Property(Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1382514936", (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), null, new System.Type[0], null));
                        ParameterExpression[] sortParameters = new ParameterExpression[1];
                        sortParameters[0] = sortParameter;
                        items = Queryable.OrderBy(query, Expression.Lambda<System.Func<ItemType, string>>(keyExpression, sortParameters));
                    }
                    else
                    {
                        // As in NameSortedFilter, keys compare as strings, so "10" sorts before
                        // "9".
                        items = System.Linq.Enumerable.OrderBy(items, item => (item as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1382514936);
                    };
                }
                else
                {
                    if (items is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)items).AsQueryable();
                        ParameterExpression sortParameter = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression keyExpression = Expression.Property(Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1382514936", (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), null, new System.Type[0], null));
                        ParameterExpression[] sortParameters = new ParameterExpression[1];
                        sortParameters[0] = sortParameter;
                        items = Queryable.OrderByDescending(query, Expression.Lambda<System.Func<ItemType, string>>(keyExpression, sortParameters));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(items, item => (item as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1382514936);
                    };
                };
                // An optional context rewrite runs before the named filters; a false success
                // returns null.
                if (QueryContext.@_909329986 != null)
                {
                    QueryContext.@_909329986.@_377027632.__1968430632<ItemType>(ref items, out success);
                    if (!success)
                    {
                        return null;
                    };
                };
                if (this.FilterNames != null && this.FilterNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> candidateFilters = QueryContext.@_976691184;
                    // Candidates keep the context's order; names missing from the context add
                    // nothing.
                    candidateFilters = System.Linq.Enumerable.Where(candidateFilters, node => System.Linq.Enumerable.Contains(this.FilterNames, node.@Name));
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] skippedFilters = QueryContext.@__1125584296;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode propFilterWithBlocked in candidateFilters)
                    {
                        // Skips nodes whose own _213761316 is true, or whose _426120368 has it
                        // true.
                        if (propFilterWithBlocked.@_213761316 || (propFilterWithBlocked.@_426120368 != null && propFilterWithBlocked.@_426120368.@_213761316))
                        {
                            continue;
                        };
                        bool changeStateCalculate = false;
                        // Name match against skippedFilters suppresses the candidate; a duplicate
                        // name there has no further effect.
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode propFilter in skippedFilters)
                        {
                            if (propFilter.@Name == propFilterWithBlocked.@Name)
                            {
                                changeStateCalculate = true;
                                break;
                            };
                        };
                        if ((!changeStateCalculate))
                        {
                            // Filters stack on items in candidate order; failure drops the whole
                            // build.
                            propFilterWithBlocked.@_377027632.Append<ItemType>(ref items, QueryContext.@_566407612, out var appendResult, out success);
                            if (!success)
                            {
                                return null;
                            };
                        };
                    };
                };
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                // Reuses __1510851633's parameter so the merged AndAlso lambda stays bound to a
                // single parameter.
                if (this.@__1510851633 != null)
                {
                    parameter = this.@__1510851633.Parameters[0];
                }
                else
                {
                    if (this.@_1860837233 == null)
                    {
                        this.@_1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    };
                    parameter = this.@_1860837233;
                };
                // A null predicateExpression from this call means that only the instance's
                // condition can apply.
                _147161953(entry, this.FilterNames, parameter, out predicateExpression, out var predicate, out success);
                if (!success)
                {
                    return null;
                };
                if (this.@__1510851633 != null)
                {
                    if (predicateExpression != null)
                    {
                        System.Linq.Expressions.BinaryExpression body = Expression.AndAlso(predicateExpression.Body, this.@__1510851633.Body);
                        ParameterExpression[] lambdaParameters = new ParameterExpression[1];
                        lambdaParameters[0] = parameter;
                        predicateExpression = Expression.Lambda<System.Func<ItemType, bool>>(body, lambdaParameters);
                        // predicate is checked before __1488656347, matching the short-circuit of
                        // the merged expression.
                        combinedPredicate = item => predicate(item) && this.@__1488656347(item);
                    }
                    else
                    {
                        predicateExpression = this.@__1510851633;
                        predicate = this.@__1488656347;
                    };
                };
                if (predicateExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        // The expression form keeps the condition translatable by the provider.
                        items = ((IQueryable<ItemType>)items).AsQueryable().Where(predicateExpression);
                    }
                    else
                    {
                        items = items.Where((combinedPredicate == null ? predicate : combinedPredicate));
                    };
                };
                // Lazy result; the filters keep the sort order of _1382514936.
                return items;
            }
        }

        /// <summary>
        /// Runs the same pipeline again, this time sorted on FileEntry15._1764067788, with filter
        /// names from the constructor.
        /// </summary>
        public class TertiarySortedFilter<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's GPSTimeStamp (_1764067788).
            protected override string[] SortFields { get { return new[] { "GPSTimeStamp" }; } }
            /// <summary>
            /// Null or empty turns off the named-filter stage.
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// Keeps the caller's array itself, not a copy.
            /// </summary>
            public TertiarySortedFilter(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// Shares FilterNames and ParameterExpr with the clone; no other state is passed on.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.TertiarySortedFilter<ItemType>(this.FilterNames) {ParameterExpr = this.ParameterExpr};
            }
            /// <summary>
            /// Same stages as NameSortedFilter.BuildQuery, with _1764067788 as the key.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildQuery(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool success)
            {
                System.Collections.Generic.IEnumerable<ItemType> items = this.@Source;
                success = true;
                if (QueryContext.@_566407612)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)items).AsQueryable();
                        ParameterExpression sortParameter = Expression.Parameter(typeof(ItemType), "d");
                        // get__1764067788 must exist and return string, or the key lambda cannot
                        // be built.
                        MemberExpression keyExpression = Expression.Property(Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1764067788", (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), null, new System.Type[0], null));
                        ParameterExpression[] sortParameters = new ParameterExpression[1];
                        sortParameters[0] = sortParameter;
                        items = Queryable.OrderBy(query, Expression.Lambda<System.Func<ItemType, string>>(keyExpression, sortParameters));
                    }
                    else
                    {
                        // String comparison again: keys "2" and "12" sort as "12", "2".
                        items = System.Linq.Enumerable.OrderBy(items, item => (item as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1764067788);
                    };
                }
                else
                {
                    if (items is IQueryable<ItemType>)
                    {
                        var query = ((IQueryable<ItemType>)items).AsQueryable();
                        ParameterExpression sortParameter = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression keyExpression = Expression.Property(Expression.TypeAs(sortParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15).GetMethod("get__1764067788", (BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), null, new System.Type[0], null));
                        ParameterExpression[] sortParameters = new ParameterExpression[1];
                        sortParameters[0] = sortParameter;
                        items = Queryable.OrderByDescending(query, Expression.Lambda<System.Func<ItemType, string>>(keyExpression, sortParameters));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(items, item => (item as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15)._1764067788);
                    };
                };
                // The rewrite by _909329986 runs before the named filters and can replace items.
                if (QueryContext.@_909329986 != null)
                {
                    QueryContext.@_909329986.@_377027632.__1968430632<ItemType>(ref items, out success);
                    if (!success)
                    {
                        return null;
                    };
                };
                if (this.FilterNames != null && this.FilterNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode> candidateFilters = QueryContext.@_976691184;
                    candidateFilters = System.Linq.Enumerable.Where(candidateFilters, node => System.Linq.Enumerable.Contains(this.FilterNames, node.@Name));
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode[] skippedFilters = QueryContext.@__1125584296;
                    foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode propFilterWithBlocked in candidateFilters)
                    {
                        // A blocked node, or a node under a blocked _426120368, contributes
                        // nothing.
                        if (propFilterWithBlocked.@_213761316 || (propFilterWithBlocked.@_426120368 != null && propFilterWithBlocked.@_426120368.@_213761316))
                        {
                            continue;
                        };
                        bool changeStateCalculate = false;
                        foreach (GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode propFilter in skippedFilters)
                        {
                            if (propFilter.@Name == propFilterWithBlocked.@Name)
                            {
                                changeStateCalculate = true;
                                break;
                            };
                        };
                        if ((!changeStateCalculate))
                        {
                            // Each appended filter gets the same direction flag used for the sort.
                            propFilterWithBlocked.@_377027632.Append<ItemType>(ref items, QueryContext.@_566407612, out var appendResult, out success);
                            if (!success)
                            {
                                return null;
                            };
                        };
                    };
                };
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> predicateExpression = null;
                System.Func<ItemType, bool> combinedPredicate = null;
                ParameterExpression parameter;
                // One shared parameter lets both predicate bodies be merged into a single lambda.
                if (this.@__1510851633 != null)
                {
                    parameter = this.@__1510851633.Parameters[0];
                }
                else
                {
                    if (this.@_1860837233 == null)
                    {
                        this.@_1860837233 = Expression.Parameter(typeof(ItemType), "d");
                    };
                    parameter = this.@_1860837233;
                };
                // Failure here returns null even after the sort and filters were built.
                _147161953(entry, this.FilterNames, parameter, out predicateExpression, out var predicate, out success);
                if (!success)
                {
                    return null;
                };
                if (this.@__1510851633 != null)
                {
                    if (predicateExpression != null)
                    {
                        System.Linq.Expressions.BinaryExpression body = Expression.AndAlso(predicateExpression.Body, this.@__1510851633.Body);
                        ParameterExpression[] lambdaParameters = new ParameterExpression[1];
                        lambdaParameters[0] = parameter;
                        predicateExpression = Expression.Lambda<System.Func<ItemType, bool>>(body, lambdaParameters);
                        // A short-circuit delegate matching the AndAlso expression above.
                        combinedPredicate = item => predicate(item) && this.@__1488656347(item);
                    }
                    else
                    {
                        predicateExpression = this.@__1510851633;
                        predicate = this.@__1488656347;
                    };
                };
                if (predicateExpression != null)
                {
                    if (items is IQueryable<ItemType>)
                    {
                        items = ((IQueryable<ItemType>)items).AsQueryable().Where(predicateExpression);
                    }
                    else
                    {
                        // Non-queryable path: combinedPredicate if both parts exist, else
                        // predicate.
                        items = items.Where((combinedPredicate == null ? predicate : combinedPredicate));
                    };
                };
                // Returned unevaluated; enumeration runs sort, filters and predicate together.
                return items;
            }
        }
        public partial class PrimarySortCriteria<ItemType> : FileListView12.FileQueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Holds the names passed to the constructor; null or empty means none.
            /// </summary>
            protected string[] FilterNames = null;
            /// <summary>
            /// Stores the array reference as given, without copying.
            /// </summary>
            public PrimarySortCriteria(string[] filterNames)
            {
                FilterNames = filterNames;
            }
            /// <summary>
            /// The clone receives this instance's FilterNames and ParameterExpr and nothing else.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView12.PrimarySortCriteria<ItemType>(this.FilterNames) {ParameterExpr = this.ParameterExpr};
            }
        }
     }
}
