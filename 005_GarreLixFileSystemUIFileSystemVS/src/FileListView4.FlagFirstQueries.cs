/*
 * Builds the ordered, filtered item sequence for a file list page. Each of the three query classes
 * orders its Source by one nullable boolean getter read through FileEntry5, ascending or
 * descending as QueryContext says. It then chains the context's primary sort, appends sorters for
 * requested name columns not already sorted, and applies a combined predicate. Every step has an
 * IQueryable form, built as expression trees a provider can translate, and an in-memory form using
 * delegates. A false out flag from any chained call stops the pipeline with a null result.
 * BoolOrderedFileQuery only stores a name list and copies itself.
 */
using System;
using System.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView4 : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class FlagFirstQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsOffline (_575200213).
            protected override string[] SortFields { get { return new[] { "IsOffline" }; } }
            /// <summary>
            /// The steps run in a fixed order: flag ordering, primary sort chain, appended name
            /// sorters, then the filter. b starts true, so a caller sees success unless a chained
            /// call clears it, and every early exit returns null with b false.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Apply(Data.FileSystemVShellDB.IFileEntry entry, out bool b)
            {
                b = true;
                System.Collections.Generic.IEnumerable<ItemType> et;
                // Example for in-memory sources: Comparer of bool? ranks null below false below
                // true, so ascending yields null, false, true and descending yields true, false,
                // null. A query provider may place nulls by its own rules.
                if (QueryContext.SortAscending)
                {
                    // The IQueryable test keeps the ordering as an expression tree, so the
                    // provider can translate it instead of reading every row into memory. Any
                    // other sequence gets the compiled lambda in the else branch.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> ip = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression jq = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key is "(d as FileEntry5).getter", with the getter found by name on
                        // IFileEntry among public and non-public parameterless instance methods.
                        // If that lookup returns null, Expression.Property throws
                        // ArgumentNullException while the tree is built.
                        System.Linq.Expressions.MemberExpression kr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(jq, typeof(Data.FileSystemVShellDB.FileEntry5)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                        System.Linq.Expressions.ParameterExpression[] ls = new System.Linq.Expressions.ParameterExpression[1];
                        ls[0] = jq;
                        // The lambda is declared over jq, the same parameter object used inside
                        // kr. A fresh ParameterExpression here would leave the body's parameter
                        // unbound, and compiling or translating the tree would fail.
                        et = System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(ip, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(kr, ls));
                    }
                    else et = System.Linq.Enumerable.OrderBy<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)((object)d as Data.FileSystemVShellDB.FileEntry5))._575200213);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> uv = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        System.Linq.Expressions.ParameterExpression wx = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        System.Linq.Expressions.MemberExpression xy = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(wx, typeof(Data.FileSystemVShellDB.FileEntry5)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                        System.Linq.Expressions.ParameterExpression[] yz = new System.Linq.Expressions.ParameterExpression[1];
                        yz[0] = wx;
                        et = System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(uv, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(xy, yz));
                    }
                    else et = System.Linq.Enumerable.OrderByDescending<ItemType, System.Nullable<bool>>(Source, (ItemType d) => ((Data.FileSystemVShellDB.IFileEntry)((object)d as Data.FileSystemVShellDB.FileEntry5))._575200213);
                }
                // et is passed by ref, so the primary sorter replaces it with the sequence it
                // builds on top of the flag ordering. When the sorter reports failure, null is
                // returned instead of a partly ordered sequence.
                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.Sorter.ApplyAppendChain<ItemType>(ref et, out b);
                    if (!b)
                    {
                        return null;
                    }
                }
                // A null or empty NameFilter skips the whole loop, so no name sorters are
                // appended.
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    var fr = QueryContext.AllNodes;
                    // Where is deferred, so AllNodes is scanned while the foreach runs. Contains
                    // checks NameFilter linearly for each node.
                    System.Collections.Generic.IEnumerable<FileNode> gs = fr.Where((FileNode d) => NameFilter.Contains(d.Name));
                    FileNode[] it = QueryContext.SortedNodes;
                    foreach (var g in gs)
                    {
                        // A node is skipped when it is excluded or its direct parent is excluded.
                        // Only one level of parent is checked.
                        if (g.IsExcluded || (g.Parent != null && g.Parent.IsExcluded)) continue;
                        bool så = false;
                        // This scan stops a column that already has a sort key from being added
                        // twice. Example: with NameFilter {"Size","Name"} and a "Name" node
                        // already in SortedNodes, only the Size node's sorter is appended. Names
                        // match by ordinal, case-sensitive string equality. SortedNodes is not
                        // updated inside the loop, so two matching nodes with the same name would
                        // both be appended.
                        foreach (var r in it)
                        {
                            if (r.Name == g.Name)
                            {
                                så = true;
                                break;
                            }
                        }
                        if (false == så)
                        {
                            AppendResult appendResult;
                            // The appended key takes the same direction as the flag ordering,
                            // passed as a non-null bool?. appendResult is received but not used
                            // here.
                            g.Sorter.Append<ItemType>(ref et, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out b);
                            if (!b)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> pr = null;
                System.Func<ItemType, bool> ps = null;
                System.Func<ItemType, bool> pt = null;
                System.Linq.Expressions.ParameterExpression pe;
                // With a FilterExpression, its own parameter goes to BuildFilter, so both bodies
                // refer to one ParameterExpression and can be joined with AndAlso. Otherwise
                // FilterParameter is created once and cached on the instance for later Apply
                // calls.
                if (FilterExpression != null) pe = FilterExpression.Parameters[0];
                else
                {
                    if (FilterParameter == null) FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    pe = FilterParameter;
                }
                // BuildFilter fills pr (expression form) and ps (delegate form) from the entry and
                // names. A false b abandons the already ordered sequence.
                BuildFilter(entry, NameFilter, pe, out pr, out ps, out b);
                if (!b) return null;
                // There are three cases. If FilterExpression and pr are both set, they are
                // combined. If only FilterExpression is set, it is used alone with FilterFunc. If
                // FilterExpression is null, BuildFilter's result is used as is, and a null pr
                // means no filtering at all.
                if (FilterExpression != null)
                {
                    if (pr != null)
                    {
                        // AndAlso short-circuits: the built filter is tested first, and
                        // FilterExpression's body runs only for items that pass it. pt keeps the
                        // same order for in-memory sequences.
                        System.Linq.Expressions.BinaryExpression uny = System.Linq.Expressions.Expression.AndAlso(pr.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] pmn = new System.Linq.Expressions.ParameterExpression[1];
                        pmn[0] = pe;
                        pr = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(uny, pmn);
                        // pt captures this instance, so FilterFunc is read each time an item is
                        // tested. Because evaluation is deferred, a FilterFunc assigned after
                        // Apply returns but before enumeration is the one that runs.
                        pt = (ItemType pz) => ps.Invoke(pz) && FilterFunc.Invoke(pz);
                    }
                    else
                    {
                        pr = FilterExpression;
                        ps = FilterFunc;
                    }
                }
                // pr alone decides whether a filter is applied. For in-memory sequences the
                // combined pt is preferred, and ps is used when no combination took place.
                if (pr != null)
                {
                    // The filter is applied after ordering. Enumerable.Where keeps the order of
                    // its input, so the sorted order survives filtering.
                    if (et is System.Linq.IQueryable<ItemType>) et = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(et), pr);
                    else et = System.Linq.Enumerable.Where<ItemType>(et, pt != null ? pt : ps);
                }
                // Nothing has run yet: ordering and filtering execute only when the caller
                // enumerates the returned sequence.
                return et;
            }
        }

        /// <summary>
        /// Runs the same pipeline as FlagFirstQuery but orders by a different getter, and declares
        /// its own NameFilter with a constructor and Copy.
        /// </summary>
        public class SecondFlagFirstQuery<T> : FileListView4.FileQueryBase<T> where T : Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsReparsePoint (_685334087).
            protected override string[] SortFields { get { return new[] { "IsReparsePoint" }; } }
            /// <summary>
            /// Used twice in Apply: to choose which name nodes get appended sorters, and as input
            /// to BuildFilter. Null or empty disables the appended sorters.
            /// </summary>
            protected string[] NameFilter = null;

            /// <summary>
            /// The array is stored by reference, not copied, so later changes to the caller's array
            /// show up in later Apply calls.
            /// </summary>
            public SecondFlagFirstQuery(string[] names) : base()
            {
                NameFilter = names;
            }

            /// <summary>
            /// The copy gets the same NameFilter array, shared rather than cloned, and the same
            /// ParameterExpr. Those are the only two values this method carries over.
            /// </summary>
            public override IQueryCopy Copy()
            {
                SecondFlagFirstQuery<T> r = new SecondFlagFirstQuery<T>(NameFilter);
                r.ParameterExpr = ParameterExpr;
                return r;
            }

            /// <summary>
            /// This produces the same result shape as FlagFirstQuery.Apply: a deferred sequence, or
            /// null with b false when a chained sorter or BuildFilter fails.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<T> Apply(Data.FileSystemVShellDB.IFileEntry entry, out bool b)
            {
                b = true;
                System.Collections.Generic.IEnumerable<T> et;
                if (QueryContext.SortAscending)
                {
                    if (Source is System.Linq.IQueryable<T>)
                    {
                        System.Linq.IQueryable<T> ip = System.Linq.Queryable.AsQueryable<T>(Source);
                        System.Linq.Expressions.ParameterExpression jq = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                        // The getter is resolved by name on IFileEntry each time Apply runs. Items
                        // that are not FileEntry5 become null instances inside the tree.
                        System.Linq.Expressions.MemberExpression kr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(jq, typeof(Data.FileSystemVShellDB.FileEntry5)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                        System.Linq.Expressions.ParameterExpression[] ls = new System.Linq.Expressions.ParameterExpression[1];
                        ls[0] = jq;
                        et = System.Linq.Queryable.OrderBy<T, System.Nullable<bool>>(ip, System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(kr, ls));
                    }
                    else et = System.Linq.Enumerable.OrderBy<T, System.Nullable<bool>>(Source, (T d) => ((Data.FileSystemVShellDB.IFileEntry)((object)d as Data.FileSystemVShellDB.FileEntry5))._685334087);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<T>)
                    {
                        System.Linq.IQueryable<T> uv = System.Linq.Queryable.AsQueryable<T>(Source);
                        System.Linq.Expressions.ParameterExpression wx = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                        System.Linq.Expressions.MemberExpression xy = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(wx, typeof(Data.FileSystemVShellDB.FileEntry5)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                        System.Linq.Expressions.ParameterExpression[] yz = new System.Linq.Expressions.ParameterExpression[1];
                        yz[0] = wx;
                        et = System.Linq.Queryable.OrderByDescending<T, System.Nullable<bool>>(uv, System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(xy, yz));
                    }
                    else et = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<bool>>(Source, (T d) => ((Data.FileSystemVShellDB.IFileEntry)((object)d as Data.FileSystemVShellDB.FileEntry5))._685334087);
                }
                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.Sorter.ApplyAppendChain<T>(ref et, out b);
                    if (!b)
                    {
                        return null;
                    }
                }
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    var fr = QueryContext.AllNodes;
                    // Each node is kept when its Name appears anywhere in NameFilter. Duplicate
                    // names in NameFilter do not duplicate nodes.
                    System.Collections.Generic.IEnumerable<FileNode> gs = fr.Where((FileNode d) => NameFilter.Contains(d.Name));
                    FileNode[] it = QueryContext.SortedNodes;
                    foreach (var g in gs)
                    {
                        // Exclusion is checked before the SortedNodes scan, so excluded nodes cost
                        // no scan.
                        if (g.IsExcluded || (g.Parent != null && g.Parent.IsExcluded)) continue;
                        bool så = false;
                        foreach (var r in it)
                        {
                            if (r.Name == g.Name)
                            {
                                så = true;
                                break;
                            }
                        }
                        if (false == så)
                        {
                            AppendResult appendResult;
                            // This sorter is appended after the primary chain, so its key ranks
                            // below both the flag and the primary sort.
                            g.Sorter.Append<T>(ref et, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out b);
                            if (!b)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<T, bool>> pr = null;
                System.Func<T, bool> ps = null;
                System.Func<T, bool> pt = null;
                System.Linq.Expressions.ParameterExpression pe;
                // Reusing the same parameter keeps one expression tree valid when the two bodies
                // are joined below.
                if (FilterExpression != null) pe = FilterExpression.Parameters[0];
                else
                {
                    if (FilterParameter == null) FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                    pe = FilterParameter;
                }
                BuildFilter(entry, NameFilter, pe, out pr, out ps, out b);
                if (!b) return null;
                if (FilterExpression != null)
                {
                    if (pr != null)
                    {
                        System.Linq.Expressions.BinaryExpression uny = System.Linq.Expressions.Expression.AndAlso(pr.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] pmn = new System.Linq.Expressions.ParameterExpression[1];
                        pmn[0] = pe;
                        pr = System.Linq.Expressions.Expression.Lambda<System.Func<T, bool>>(uny, pmn);
                        // ps is tested first, and FilterFunc runs only for items that ps accepts.
                        pt = (T pz) => ps.Invoke(pz) && FilterFunc.Invoke(pz);
                    }
                    else
                    {
                        pr = FilterExpression;
                        ps = FilterFunc;
                    }
                }
                if (pr != null)
                {
                    // If et has become a plain enumerable in any earlier step, the delegate form
                    // is used, even when the source was queryable.
                    if (et is System.Linq.IQueryable<T>) et = System.Linq.Queryable.Where<T>(System.Linq.Queryable.AsQueryable<T>(et), pr);
                    else et = System.Linq.Enumerable.Where<T>(et, pt != null ? pt : ps);
                }
                return et;
            }
        }

        /// <summary>
        /// Runs the same pipeline again, keyed on a third getter, with its own NameFilter,
        /// constructor and Copy.
        /// </summary>
        public class ThirdFlagFirstQuery<T> : FileListView4.FileQueryBase<T> where T : Data.FileSystemVShellDB.IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsSparseFile (_258222084).
            protected override string[] SortFields { get { return new[] { "IsSparseFile" }; } }
            /// <summary>
            /// Null means no appended name sorters. The value is also handed unchanged to
            /// BuildFilter.
            /// </summary>
            protected string[] NameFilter = null;

            /// <summary>
            /// Stores names as given. A null array is accepted and simply disables the name step.
            /// </summary>
            public ThirdFlagFirstQuery(string[] names) : base()
            {
                NameFilter = names;
            }

            /// <summary>
            /// Returns a new instance sharing this one's NameFilter array and ParameterExpr.
            /// </summary>
            public override IQueryCopy Copy()
            {
                ThirdFlagFirstQuery<T> r = new ThirdFlagFirstQuery<T>(NameFilter);
                r.ParameterExpr = ParameterExpr;
                return r;
            }

            /// <summary>
            /// Ordering comes first so that later sorters add keys beneath the flag, and filtering
            /// comes last so it runs over the ordered sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<T> Apply(Data.FileSystemVShellDB.IFileEntry entry, out bool b)
            {
                b = true;
                System.Collections.Generic.IEnumerable<T> et;
                if (QueryContext.SortAscending)
                {
                    if (Source is System.Linq.IQueryable<T>)
                    {
                        System.Linq.IQueryable<T> ip = System.Linq.Queryable.AsQueryable<T>(Source);
                        System.Linq.Expressions.ParameterExpression jq = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                        // Built over wx's counterpart jq. The lambda below must use this same
                        // parameter object.
                        System.Linq.Expressions.MemberExpression kr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(jq, typeof(Data.FileSystemVShellDB.FileEntry5)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__258222084", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                        System.Linq.Expressions.ParameterExpression[] ls = new System.Linq.Expressions.ParameterExpression[1];
                        ls[0] = jq;
                        et = System.Linq.Queryable.OrderBy<T, System.Nullable<bool>>(ip, System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(kr, ls));
                    }
                    else et = System.Linq.Enumerable.OrderBy<T, System.Nullable<bool>>(Source, (T d) => ((Data.FileSystemVShellDB.IFileEntry)((object)d as Data.FileSystemVShellDB.FileEntry5))._258222084);
                }
                else
                {
                    if (Source is System.Linq.IQueryable<T>)
                    {
                        System.Linq.IQueryable<T> uv = System.Linq.Queryable.AsQueryable<T>(Source);
                        System.Linq.Expressions.ParameterExpression wx = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                        System.Linq.Expressions.MemberExpression xy = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(wx, typeof(Data.FileSystemVShellDB.FileEntry5)), typeof(Data.FileSystemVShellDB.IFileEntry).GetMethod("get__258222084", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[] { }, null));
                        System.Linq.Expressions.ParameterExpression[] yz = new System.Linq.Expressions.ParameterExpression[1];
                        yz[0] = wx;
                        et = System.Linq.Queryable.OrderByDescending<T, System.Nullable<bool>>(uv, System.Linq.Expressions.Expression.Lambda<System.Func<T, System.Nullable<bool>>>(xy, yz));
                    }
                    else et = System.Linq.Enumerable.OrderByDescending<T, System.Nullable<bool>>(Source, (T d) => ((Data.FileSystemVShellDB.IFileEntry)((object)d as Data.FileSystemVShellDB.FileEntry5))._258222084);
                }
                if (QueryContext.PrimarySort != null)
                {
                    QueryContext.PrimarySort.Sorter.ApplyAppendChain<T>(ref et, out b);
                    if (!b)
                    {
                        return null;
                    }
                }
                if (NameFilter != null && NameFilter.Length > 0)
                {
                    var fr = QueryContext.AllNodes;
                    // Nodes are drawn from AllNodes, not SortedNodes, so requested columns missing
                    // from the current sort can be appended.
                    System.Collections.Generic.IEnumerable<FileNode> gs = fr.Where((FileNode d) => NameFilter.Contains(d.Name));
                    FileNode[] it = QueryContext.SortedNodes;
                    foreach (var g in gs)
                    {
                        if (g.IsExcluded || (g.Parent != null && g.Parent.IsExcluded)) continue;
                        bool så = false;
                        foreach (var r in it)
                        {
                            if (r.Name == g.Name)
                            {
                                så = true;
                                break;
                            }
                        }
                        if (false == så)
                        {
                            AppendResult appendResult;
                            // On failure the appended sorters already applied to et are discarded
                            // along with it, since null is returned.
                            g.Sorter.Append<T>(ref et, new System.Nullable<bool>(QueryContext.SortAscending), out appendResult, out b);
                            if (!b)
                            {
                                return null;
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<T, bool>> pr = null;
                System.Func<T, bool> ps = null;
                System.Func<T, bool> pt = null;
                System.Linq.Expressions.ParameterExpression pe;
                // FilterParameter persists across calls, so repeated Apply calls without a
                // FilterExpression pass BuildFilter the same parameter object.
                if (FilterExpression != null) pe = FilterExpression.Parameters[0];
                else
                {
                    if (FilterParameter == null) FilterParameter = System.Linq.Expressions.Expression.Parameter(typeof(T), "d");
                    pe = FilterParameter;
                }
                BuildFilter(entry, NameFilter, pe, out pr, out ps, out b);
                if (!b) return null;
                if (FilterExpression != null)
                {
                    if (pr != null)
                    {
                        System.Linq.Expressions.BinaryExpression uny = System.Linq.Expressions.Expression.AndAlso(pr.Body, FilterExpression.Body);
                        System.Linq.Expressions.ParameterExpression[] pmn = new System.Linq.Expressions.ParameterExpression[1];
                        pmn[0] = pe;
                        pr = System.Linq.Expressions.Expression.Lambda<System.Func<T, bool>>(uny, pmn);
                        // This is the delegate twin of the combined expression, chosen for
                        // in-memory sequences because pr itself is not compiled here.
                        pt = (T pz) => ps.Invoke(pz) && FilterFunc.Invoke(pz);
                    }
                    else
                    {
                        pr = FilterExpression;
                        ps = FilterFunc;
                    }
                }
                if (pr != null)
                {
                    // The queryable path applies the merged expression tree, so the provider
                    // evaluates both conditions together.
                    if (et is System.Linq.IQueryable<T>) et = System.Linq.Queryable.Where<T>(System.Linq.Queryable.AsQueryable<T>(et), pr);
                    else et = System.Linq.Enumerable.Where<T>(et, pt != null ? pt : ps);
                }
                // The caller owns enumeration, and each enumeration re-runs the ordering and
                // filtering.
                return et;
            }
        }

        public partial class BoolOrderedFileQuery<ItemType> : FileListView4.FileQueryBase<ItemType> where ItemType : Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Stored by reference, like NameFilter in the other query classes, and passed
            /// unchanged to every copy.
            /// </summary>
            protected string[] FilterNames = null;

            /// <summary>
            /// Takes the names without validation. Null is stored as is.
            /// </summary>
            public BoolOrderedFileQuery(string[] names) : base()
            {
                FilterNames = names;
            }

            /// <summary>
            /// Clones into a new BoolOrderedFileQuery with the shared FilterNames array and the
            /// same ParameterExpr.
            /// </summary>
            public override IQueryCopy Copy()
            {
                BoolOrderedFileQuery<ItemType> r = new BoolOrderedFileQuery<ItemType>(FilterNames);
                r.ParameterExpr = ParameterExpr;
                return r;
            }
        }
    }
}
