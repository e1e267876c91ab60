/*
 * Three generic query classes build the item sequence for a page from Source in four steps: sort
 * by one nullable flag read through FileItem, let QueryContext._909329986's _377027632 rework the
 * sequence, append items from selected nodes of QueryContext._976691184, then apply a filter from
 * _147161953, joined with __1510851633 when that is set. The sort direction comes from
 * QueryContext._566407612, and the same flag is also passed to each Append. If any step after
 * sorting sets ok to false, QueryItems returns null at once. An IQueryable source gets hand-built
 * expression trees so a provider can translate the work, and any other source gets delegates.
 * PrimaryFlagOrderQuery here only stores its filter names and clones itself.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    
    
    public partial class FileListView15 : System.Windows.DependencyObject, IPagedDocument {
        
        public partial class BaseNameQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsNotContentIndexed (__208263238).
            protected override string[] SortFields { get { return new[] { "IsNotContentIndexed" }; } }
            
            /// <summary>
            /// The four steps have to run in this order. Sorting comes first so that the later
            /// Where calls keep the order in memory. Filtering comes last so that it also covers
            /// items that the append step added. A null return always comes with ok set to false,
            /// so callers should check ok before they use the sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                // ok starts true, so a call in which no step fails reports success. Only the three
                // calls below can set it to false.
                ok = true;
                // A value of true sorts ascending and anything else sorts descending. In memory,
                // bool? keys go null, false, true when ascending. For example, items A(null),
                // B(true) and C(false) come out A, C, B, or B, C, A when descending.
                if ((QueryContext._566407612 == true)) {
                    // Source is typed as IEnumerable, so OrderBy called on it would bind to the
                    // in-memory Enumerable version. This branch builds the key lambda by hand so
                    // that the sort goes through Queryable instead.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        // The test above has already shown that Source is IQueryable, so
                        // AsQueryable only gives it that static type here.
                        System.Linq.IQueryable<ItemType> dmakoor = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The key is d as FileItem, read through the get___208263238 accessor.
                        // That accessor is found by reflection on IFileEntry, whether public or
                        // not, as a parameterless instance method. Expression.Property turns the
                        // MethodInfo into a member access that a provider can see.
                        MemberExpression mbr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        // The lambda has to list the same param object that mbr uses. A new
                        // ParameterExpression, even one also named "d", would leave mbr's
                        // parameter unbound.
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = param;
                        // Queryable.OrderBy returns an IOrderedQueryable, so result is still
                        // IQueryable when the later steps check it.
                        result = System.Linq.Queryable.OrderBy(dmakoor, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(mbr, pme3s));
                    }
                    else {
                        // This is the in-memory path. It sorts on the same member, reached by
                        // casting through object to FileItem and then to IFileEntry.
                        result = Source.OrderBy<ItemType, bool?>(((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).__208263238));
                    }
                }
                else {
                    // This mirrors the ascending branch, with OrderByDescending in place of
                    // OrderBy.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> dmakoor = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression mbr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = param;
                        result = System.Linq.Queryable.OrderByDescending(dmakoor, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(mbr, pme3s));
                    }
                    else {
                        result = Source.OrderByDescending<ItemType, bool?>(((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)).__208263238));
                    }
                }
                // When QueryContext._909329986 is set, its _377027632 receives the sorted sequence
                // by ref and can replace it. After that, result may be any IEnumerable, which is
                // why the filter step tests result rather than Source.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out ok);
                    // A failure here ends the query before any selected node is touched.
                    if ((ok == false)) {
                        return null;
                    }
                }
                // The append step runs only when SelectedNames is non-null and non-empty. Without
                // it, the filter step below still runs.
                if (((this.SelectedNames != null) 
                            && (this.SelectedNames.Length > 0))) {
                    System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
                    // Contains on a string array uses default string equality, so matches are
                    // exact and case-sensitive: "Docs" does not match "docs". A name listed twice
                    // still selects a node only once, because the nodes are filtered, not the
                    // names. The filter runs lazily during the foreach.
                    matchedNodes = System.Linq.Enumerable.Where(QueryContext._976691184, ((FileNode d) => SelectedNames.Contains(d.Name)));
                    FileNode[] excludedNodes;
                    // Nodes in QueryContext.__1125584296 block an append by name, even for nodes
                    // that were selected.
                    excludedNodes = QueryContext.__1125584296;
                    // Nodes are visited in the order of QueryContext._976691184. Each Append
                    // receives result as the previous append left it.
                    foreach (FileNode item in matchedNodes) {
                        // A node is skipped if its own _213761316 is true, or if it has a
                        // _426120368 whose _213761316 is true. Only that one level is checked.
                        if (((item._213761316 == true) 
                                    || ((item._426120368 != null) 
                                    && (item._426120368._213761316 == true)))) {
                        }
                        else  {
                            bool ch;
                            ch = false;
                            // This is a linear scan, so its cost is matched nodes times excluded
                            // nodes. The match is by Name, not by reference. For example, a
                            // selected "Logs" node is dropped if any excluded node is named
                            // "Logs".
                            foreach (FileNode fd in excludedNodes) {
                                if ((fd.Name == item.Name)) {
                                    ch = true;
                                    break;
                                }
                            }
                            if ((ch == false)) {
                                AppendResult appendResult;
                                // The node's _377027632 takes result by ref along with the
                                // direction flag, so successive nodes can change the same sequence
                                // in turn. A false ok returns null even if earlier appends
                                // succeeded.
                                item._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out ok);
                                if ((ok == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                // dmad holds the filter as an expression and exp holds it as a delegate. Which one
                // is applied depends on whether result is still IQueryable.
                Expression<System.Func<ItemType, bool>> dmad;
                dmad = null;
                // This is set only when both a filter from _147161953 and __1510851633 exist, so
                // that both checks run in memory.
                System.Func<ItemType, bool> combinedPredicate;
                combinedPredicate = null;
                System.Func<ItemType, bool> exp;
                System.Linq.Expressions.ParameterExpression parameter;
                // When __1510851633 exists, its own parameter is used so that its Body and the new
                // filter's body share one ParameterExpression once they are joined with AndAlso.
                // Otherwise, a parameter is created once, kept in _1860837233 and reused by later
                // calls.
                parameter = ((__1510851633 != null) 
                            ? __1510851633.Parameters[0]
                            : ((_1860837233 == null) 
                                ? this._1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                                : _1860837233));
                // _147161953 builds the filter from entry and SelectedNames over parameter and
                // returns it in both forms. It is called even when SelectedNames is null or empty.
                _147161953(entry, SelectedNames, parameter, out dmad, out exp, out ok);
                if ((ok == false)) {
                    return null;
                }
                // __1510851633 adds a further expression condition, and __1488656347 is the check
                // used in its place on the in-memory path.
                if ((__1510851633 != null)) {
                    if ((dmad != null)) {
                        System.Linq.Expressions.BinaryExpression andAlso;
                        // For example, with dmad as d => A(d) and __1510851633 as d => B(d), the
                        // result is d => A(d) && B(d), and B is not evaluated for items where A is
                        // false.
                        andAlso = System.Linq.Expressions.Expression.AndAlso(dmad.Body, __1510851633.Body);
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = parameter;
                        // The rebuilt lambda lists parameter, the same object that both bodies
                        // refer to.
                        dmad = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(andAlso, pme3s);
                        // The delegate captures exp and reads it when it runs. In this branch exp
                        // is not reassigned after this point.
                        combinedPredicate = delegate (ItemType d) {
                                return (exp(d) 
                                            && this.__1488656347(d));
                            };
                    }
                    else {
                        // Without a filter from _147161953, __1510851633 stands alone, and exp is
                        // switched to __1488656347 so that both paths apply the same condition.
                        dmad = __1510851633;
                        exp = this.__1488656347;
                    }
                }
                // A null dmad means no condition came from either source, so result is returned
                // unfiltered.
                if ((dmad != null)) {
                    // This tests the current result, because the middle steps may have turned it
                    // into a plain sequence, in which case the delegate is used. combinedPredicate
                    // takes precedence over exp.
                    result = ((result is System.Linq.IQueryable<ItemType>) 
                                ? System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(result), dmad)
                                : result.Where(((combinedPredicate != null) 
                                            ? combinedPredicate
                                            : exp)));
                }
                // The Enumerable and Queryable calls made in this method are deferred, so they run
                // when the caller enumerates the sequence.
                return result;
            }
        }
        
        /// <summary>
        /// This runs the same four steps as BaseNameQuery, but it declares its own SelectedNames
        /// and sorts on _575200213.
        /// </summary>
        public class ProfileNameQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsOffline (_575200213).
            protected override string[] SortFields { get { return new[] { "IsOffline" }; } }
            
            /// <summary>
            /// These names pick nodes for the append step and are also passed to _147161953. A null
            /// or empty array skips the append step.
            /// </summary>
            protected string[] SelectedNames = null;
            
            /// <summary>
            /// The caller's array is stored without copying, so later changes made to it by the
            /// caller show up in this query.
            /// </summary>
            public ProfileNameQuery(string[] selectedNames) : 
                    base() {
                this.SelectedNames = selectedNames;
            }
            
            /// <summary>
            /// The clone shares the same SelectedNames array and ParameterExpr. Everything else it
            /// holds comes from its constructors.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView15.ProfileNameQuery<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr };
            }
            
            /// <summary>
            /// Each step can end the query: the sort cannot fail, but any later false ok returns
            /// null.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                ok = true;
                // The direction flag is read once here and again for each Append. It is not
                // stored, so it is read from QueryContext at each use.
                if ((QueryContext._566407612 == true)) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> dmakoor = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The string "get__575200213" has to stay in step with the _575200213
                        // member that the delegate branch reads. If only one of them changes, the
                        // two paths sort on different keys or the reflection lookup breaks.
                        MemberExpression mbr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = param;
                        result = System.Linq.Queryable.OrderBy(dmakoor, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(mbr, pme3s));
                    }
                    else {
                        // The in-memory ascending sort, on the same key as the IQueryable branch.
                        result = Source.OrderBy<ItemType, bool?>(((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem))._575200213));
                    }
                }
                else {
                    // The descending counterpart, which differs from the branch above only in the
                    // Queryable method it calls.
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> dmakoor = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression mbr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = param;
                        result = System.Linq.Queryable.OrderByDescending(dmakoor, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(mbr, pme3s));
                    }
                    else {
                        result = Source.OrderByDescending<ItemType, bool?>(((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem))._575200213));
                    }
                }
                // The ordered sequence is handed over before any appends, so whatever _377027632
                // does applies only to Source's items.
                if ((QueryContext._909329986 != null)) {
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                // With selected names present, each matching node that is not skipped or excluded
                // gets a chance to extend result.
                if (((this.SelectedNames != null) 
                            && (this.SelectedNames.Length > 0))) {
                    System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
                    // This is an exact, case-sensitive name match against QueryContext._976691184,
                    // evaluated lazily inside the foreach.
                    matchedNodes = System.Linq.Enumerable.Where(QueryContext._976691184, ((FileNode d) => SelectedNames.Contains(d.Name)));
                    FileNode[] excludedNodes;
                    excludedNodes = QueryContext.__1125584296;
                    foreach (FileNode item in matchedNodes) {
                        // An empty then-branch means that a flagged node, or a node whose
                        // _426120368 is flagged, is simply passed over.
                        if (((item._213761316 == true) 
                                    || ((item._426120368 != null) 
                                    && (item._426120368._213761316 == true)))) {
                        }
                        else  {
                            bool ch;
                            ch = false;
                            // The inner loop stops at the first excluded node with an equal Name,
                            // setting ch so the append is skipped.
                            foreach (FileNode fd in excludedNodes) {
                                if ((fd.Name == item.Name)) {
                                    ch = true;
                                    break;
                                }
                            }
                            if ((ch == false)) {
                                AppendResult appendResult;
                                // Appends run in node order, and any one of them can abort the
                                // query with a null return.
                                item._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out ok);
                                if ((ok == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                // The filter comes in two forms so that it fits whichever kind of sequence result
                // has become.
                Expression<System.Func<ItemType, bool>> dmad;
                dmad = null;
                System.Func<ItemType, bool> combinedPredicate;
                combinedPredicate = null;
                System.Func<ItemType, bool> exp;
                System.Linq.Expressions.ParameterExpression parameter;
                // The shared parameter keeps AndAlso below valid. Mixing two different
                // ParameterExpressions would give a lambda with an unbound parameter.
                parameter = ((__1510851633 != null) 
                            ? __1510851633.Parameters[0]
                            : ((_1860837233 == null) 
                                ? this._1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                                : _1860837233));
                // Failure in building the filter aborts the query after the appends have already
                // been applied to result.
                _147161953(entry, SelectedNames, parameter, out dmad, out exp, out ok);
                if ((ok == false)) {
                    return null;
                }
                // When __1510851633 is absent, dmad and exp are used exactly as _147161953
                // returned them.
                if ((__1510851633 != null)) {
                    if ((dmad != null)) {
                        System.Linq.Expressions.BinaryExpression andAlso;
                        andAlso = System.Linq.Expressions.Expression.AndAlso(dmad.Body, __1510851633.Body);
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = parameter;
                        dmad = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(andAlso, pme3s);
                        // Both checks run per item, and __1488656347 is called only for items that
                        // pass exp.
                        combinedPredicate = delegate (ItemType d) {
                                return (exp(d) 
                                            && this.__1488656347(d));
                            };
                    }
                    else {
                        dmad = __1510851633;
                        exp = this.__1488656347;
                    }
                }
                // Queryable.Where receives dmad for provider-side filtering, while plain sequences
                // use combinedPredicate or else exp.
                if ((dmad != null)) {
                    result = ((result is System.Linq.IQueryable<ItemType>) 
                                ? System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(result), dmad)
                                : result.Where(((combinedPredicate != null) 
                                            ? combinedPredicate
                                            : exp)));
                }
                // The result keeps the sort from the first step, since only filtering follows it.
                return result;
            }
        }
        
        /// <summary>
        /// This repeats ProfileNameQuery's logic with _685334087 as the sort key.
        /// </summary>
        public class ServerNameQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            // Its own order, first in a page's continuation: the root's IsReparsePoint (_685334087).
            protected override string[] SortFields { get { return new[] { "IsReparsePoint" }; } }
            
            /// <summary>
            /// The array is shared with any clone rather than copied.
            /// </summary>
            protected string[] SelectedNames = null;
            
            /// <summary>
            /// A null array is allowed: the append step is skipped, and _147161953 receives null.
            /// </summary>
            public ServerNameQuery(string[] selectedNames) : 
                    base() {
                this.SelectedNames = selectedNames;
            }
            
            /// <summary>
            /// Copies the name array reference and ParameterExpr into a fresh instance.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView15.ServerNameQuery<ItemType>(this.SelectedNames) { ParameterExpr = this.ParameterExpr };
            }
            
            /// <summary>
            /// Returns null together with a false ok when the _909329986 hook, an Append or
            /// _147161953 fails.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> QueryItems(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool ok) {
                System.Collections.Generic.IEnumerable<ItemType> result;
                ok = true;
                // For example, with keys true, null and false, ascending gives null, false, true
                // and descending gives true, false, null.
                if ((QueryContext._566407612 == true)) {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> dmakoor = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The reflection name "get__685334087" and the _685334087 member read in
                        // the delegate branches must match.
                        MemberExpression mbr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = param;
                        result = System.Linq.Queryable.OrderBy(dmakoor, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(mbr, pme3s));
                    }
                    else {
                        // This is the in-memory sort used when Source is not IQueryable.
                        result = Source.OrderBy<ItemType, bool?>(((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem))._685334087));
                    }
                }
                else {
                    if ((Source is System.Linq.IQueryable<ItemType>)) {
                        System.Linq.IQueryable<ItemType> dmakoor = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                        ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression mbr = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new System.Type[0], null));
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = param;
                        result = System.Linq.Queryable.OrderByDescending(dmakoor, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool?>>(mbr, pme3s));
                    }
                    else {
                        // The descending in-memory sort is used when the direction flag is not
                        // true.
                        result = Source.OrderByDescending<ItemType, bool?>(((ItemType d) => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)((object)d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem))._685334087));
                    }
                }
                if ((QueryContext._909329986 != null)) {
                    // The hook may swap result for another sequence by ref.
                    QueryContext._909329986._377027632.__1968430632<ItemType>(ref result, out ok);
                    if ((ok == false)) {
                        return null;
                    }
                }
                // Appends happen only when SelectedNames holds at least one name.
                if (((this.SelectedNames != null) 
                            && (this.SelectedNames.Length > 0))) {
                    System.Collections.Generic.IEnumerable<FileNode> matchedNodes;
                    matchedNodes = System.Linq.Enumerable.Where(QueryContext._976691184, ((FileNode d) => SelectedNames.Contains(d.Name)));
                    FileNode[] excludedNodes;
                    excludedNodes = QueryContext.__1125584296;
                    // Nodes that are skipped or excluded leave result unchanged.
                    foreach (FileNode item in matchedNodes) {
                        if (((item._213761316 == true) 
                                    || ((item._426120368 != null) 
                                    && (item._426120368._213761316 == true)))) {
                        }
                        else  {
                            bool ch;
                            ch = false;
                            // Exclusion is by Name only, so any same-named node in __1125584296
                            // blocks the append.
                            foreach (FileNode fd in excludedNodes) {
                                if ((fd.Name == item.Name)) {
                                    ch = true;
                                    break;
                                }
                            }
                            if ((ch == false)) {
                                AppendResult appendResult;
                                // Each append passes the current direction flag along with result.
                                item._377027632.Append<ItemType>(ref result, QueryContext._566407612, out appendResult, out ok);
                                if ((ok == false)) {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Expression<System.Func<ItemType, bool>> dmad;
                dmad = null;
                System.Func<ItemType, bool> combinedPredicate;
                combinedPredicate = null;
                System.Func<ItemType, bool> exp;
                System.Linq.Expressions.ParameterExpression parameter;
                // _1860837233 is created on first use and then reused when there is no
                // __1510851633.
                parameter = ((__1510851633 != null) 
                            ? __1510851633.Parameters[0]
                            : ((_1860837233 == null) 
                                ? this._1860837233 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                                : _1860837233));
                // The filter is built after the appends, so it also applies to any items they
                // added.
                _147161953(entry, SelectedNames, parameter, out dmad, out exp, out ok);
                if ((ok == false)) {
                    return null;
                }
                if ((__1510851633 != null)) {
                    if ((dmad != null)) {
                        System.Linq.Expressions.BinaryExpression andAlso;
                        andAlso = System.Linq.Expressions.Expression.AndAlso(dmad.Body, __1510851633.Body);
                        ParameterExpression[] pme3s = new ParameterExpression[1];
                        pme3s[0] = parameter;
                        dmad = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(andAlso, pme3s);
                        combinedPredicate = delegate (ItemType d) {
                                return (exp(d) 
                                            && this.__1488656347(d));
                            };
                    }
                    else {
                        // Only __1510851633 applies here, in expression form through dmad and in
                        // delegate form through __1488656347.
                        dmad = __1510851633;
                        exp = this.__1488656347;
                    }
                }
                // The expression form is used only if result is still IQueryable after the middle
                // steps.
                if ((dmad != null)) {
                    result = ((result is System.Linq.IQueryable<ItemType>) 
                                ? System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable<ItemType>(result), dmad)
                                : result.Where(((combinedPredicate != null) 
                                            ? combinedPredicate
                                            : exp)));
                }
                // May be null only when ok is false.
                return result;
            }
        }
        
        public partial class PrimaryFlagOrderQuery<ItemType> : FileListView15.QueryBase<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry {
            
            /// <summary>
            /// The names given to the constructor, stored as the same array reference.
            /// </summary>
            protected string[] FilterNames = null;
            
            /// <summary>
            /// Stores the array as passed, with no copy or null check.
            /// </summary>
            public PrimaryFlagOrderQuery(string[] filterNames) : 
                    base() {
                this.FilterNames = filterNames;
            }
            
            /// <summary>
            /// The clone shares FilterNames and ParameterExpr with this instance.
            /// </summary>
            public override IQueryCopy Clone() {
                return new FileListView15.PrimaryFlagOrderQuery<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
            }
        }
    }
}
