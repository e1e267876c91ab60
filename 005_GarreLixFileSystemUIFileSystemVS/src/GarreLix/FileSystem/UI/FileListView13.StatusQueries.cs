/*
 * Builds sorted, filtered file-entry sequences for a file list view, through generic query classes
 * nested in FileListView13. FlagFileQuery, StatusFileQuery and DateFileQuery each run one pipeline
 * in ApplyQuery. First they order Source by a single nullable key read through FileEntry4: bool?
 * for the flag and status queries, DateTime? for the date query. Then they let QueryContext's
 * primary sort node re-sort, append sort behaviors for the named nodes, and finally apply the
 * BuildFilter result combined with BaseFilter. Any failing stage returns null with succeeded
 * false. LimitQuery only keeps a name array and can clone itself.
 */
namespace GarreLix.FileSystem.UI
{
    using System.Collections.Generic;
    using System.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    namespace FileSystemVShellDB
    {
        public partial class FileListView13 : System.Windows.DependencyObject, IPagedDocument
        {
            #region FlagFileQuery

            public partial class FlagFileQuery<ItemType> :
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType>
                where ItemType :
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                /// <summary>
                /// Stages run in a fixed order: key ordering, primary sort, name-driven appends,
                /// then filtering. Each stage consumes the result of the one before, so reordering
                /// them changes which sort has the final say and whether the filter can stay an
                /// expression. When a stage fails, the method returns null and succeeded is false;
                /// when it returns a sequence, succeeded is true because BuildFilter's value was
                /// checked last.
                /// </summary>
                public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded)
                {
                    IEnumerable<ItemType> result;
                    // Starts as true so the out parameter is assigned on every path, including
                    // runs with no primary sort node and no names.
                    succeeded = true;
                    // Only the direction differs between the two branches; both sort by the same
                    // key, and the same flag is passed to each appended sort below.
                    if ((QueryContext.IsAscending == true))
                    {
                        // An IQueryable source gets an expression-tree key so that its provider
                        // can translate the ordering, instead of forcing an in-memory sort through
                        // a delegate.
                        if ((Source is global::System.Linq.IQueryable<ItemType>))
                        {
                            // Source already implements IQueryable here, so AsQueryable hands back
                            // that same query object rather than wrapping it.
                            var queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Finds the parameterless getter get__1349288798 on IFileEntry by
                            // name, including non-public instance members, and reads it from the
                            // parameter after a TypeAs to FileEntry4, matching the cast in the
                            // delegate branch. Because the lookup is by string, renaming that
                            // property only shows up when this line runs.
                            var property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1349288798"
                                    , (System.Reflection.BindingFlags.Public |
                                       (System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                            // The key type is Nullable<bool>. For an in-memory source the default
                            // comparer puts null first, so keys {true, null, false} come out as
                            // null, false, true. A query provider decides null placement by its
                            // own rules.
                            result =
                                System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(queryable,
                                                                                          System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(property, new System.Linq.Expressions.ParameterExpression[] {
                                                                parameter}));
                        }
                        else
                        {
                            // In-memory path that gives the same ordering as the expression
                            // branch, using the compiled member access instead of a tree.
                            result =
                                Source.OrderBy((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1349288798);
                        }
                    }
                    else
                    {
                        // Descending mirror of the branch above, so keys {true, null, false} end
                        // as true, false, null in memory.
                        if ((Source is global::System.Linq.IQueryable<ItemType>))
                        {
                            var queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            var property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1349288798"
                                    , (System.Reflection.BindingFlags.Public |
                                       (System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                            result =
                                System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(queryable,
                                                                                                   System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(property, new System.Linq.Expressions.ParameterExpression[] {
                                                                parameter}));
                        }
                        else
                        {
                            result =
                                Source.OrderByDescending(
                                                         (ItemType d) =>
                                                         ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1349288798);
                        }
                    }
                    
                    // The primary sort node gets the key-ordered result by reference and may
                    // replace it. Its succeeded value overwrites the true set earlier.
                    if ((QueryContext.PrimarySortNode != null))
                    {
                        QueryContext.PrimarySortNode.SortBehavior.ApplySort<ItemType>(ref result, out succeeded);
                        if ((succeeded == false))
                        {
                            // A failed primary sort ends the query at once, and no filter is
                            // built.
                            return default(IEnumerable<ItemType>);
                        }
                    }

                    // A null or empty Names array skips all name-driven sorting; the query still
                    // goes on to filtering.
                    if (((Names != null) 
                                && (Names.Length > 0)))
                    {
                        // Matches use string array Contains with default, case-sensitive equality.
                        // With Names {"Size"}, a node named "Size" matches but "size" does not.
                        var matchingNodes =
                            QueryContext.AllNodes.Where((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) => Names.Contains(d.Name));
                        var appliedNodes = QueryContext.AppliedNodes;
                        foreach (var node in matchingNodes)
                        {
                            // A node is skipped if it is excluded or its direct parent is; only
                            // one parent level is checked.
                            if (((node.IsExcluded
                                        || ((node.Parent != null) 
                                            && node.Parent.IsExcluded))))
                            {
                                continue;
                            }
                            
                            // The already-applied test compares names, not node identity. A
                            // different node object whose name is already in AppliedNodes is
                            // therefore skipped too.
                            var alreadyApplied = false;
                            foreach (var appliedNode in appliedNodes)
                            {
                                if ((appliedNode.Name == node.Name))
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            
                            if ((alreadyApplied == false))
                            {
                                AppendResult appendResult;
                                // Appends this node's sort onto the current result in AllNodes
                                // order, passing the overall direction as a nullable that always
                                // holds a value. Any failure aborts the whole query.
                                node.SortBehavior.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                                if ((succeeded == false))
                                {
                                    return default(IEnumerable<ItemType>);
                                }
                            }
                        }
                    }
                    
                    // filterExpression and filterFunc are filled by BuildFilter. combinedFunc is
                    // set only when both a built filter and BaseFilter exist.
                    global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>);
                    var filterFunc = default(global::System.Func<ItemType, bool>);
                    var combinedFunc = default(global::System.Func<ItemType, bool>);
                    global::System.Linq.Expressions.ParameterExpression filterParameter = default(global::System.Linq.Expressions.ParameterExpression);
                    // When BaseFilter exists, its own parameter is reused. The AndAlso below
                    // merges bodies under one lambda, and a second parameter object would leave
                    // BaseFilter's body referring to an unbound parameter.
                    if ((BaseFilter != null))
                    {
                        filterParameter = BaseFilter.Parameters[0];
                    }
                    else
                    {
                        // The fallback parameter is created once and cached on the instance, so
                        // later calls reuse the same ParameterExpression.
                        if ((FilterParameter == null))
                        {
                            FilterParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        }
                        filterParameter = FilterParameter;
                    }
                    
                    // Builds the filter for this entry and Names against the chosen parameter. Its
                    // succeeded value replaces whatever the sort stages left.
                    this.BuildFilter(entry, Names, filterParameter, out filterExpression, out filterFunc, out succeeded);
                    if ((succeeded == false))
                    {
                        return default(IEnumerable<ItemType>);
                    }
                    
                    if ((BaseFilter != null))
                    {
                        if ((filterExpression != null))
                        {
                            // The built filter comes first and BaseFilter second. AndAlso
                            // short-circuits, so BaseFilter is not evaluated for items the built
                            // filter rejects.
                            var combinedBody = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, BaseFilter.Body);
                            filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(combinedBody, new global::System.Linq.Expressions.ParameterExpression[] {
                                        filterParameter});
                            // Delegate counterpart with the same left-to-right order.
                            // BaseFilterFunc is read each time the lambda runs, not captured here.
                            combinedFunc = (ItemType d) => ((filterFunc(d) 
                                            && BaseFilterFunc(d)));
                        }
                        else
                        {
                            // With no built filter, BaseFilter alone applies, in both expression
                            // and delegate form.
                            filterExpression = BaseFilter;
                            filterFunc = BaseFilterFunc;
                        }
                    }
                    
                    // A null expression means neither filter exists, and the ordered result is
                    // returned unfiltered.
                    if ((filterExpression != null))
                    {
                        // The test is on result, not Source, because the sort stages may have
                        // replaced the queryable with a plain sequence.
                        if ((result is global::System.Linq.IQueryable<ItemType>))
                        {
                            result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpression);
                        }
                        else
                        {
                            // combinedFunc wins when present, because filterFunc then covers only
                            // the BuildFilter part.
                            result = result.Where((combinedFunc ?? filterFunc));
                        }
                    }

                    return result;
                }
            }
            #endregion

            #region StatusFileQuery

            /// <summary>
            /// Runs the same order, sort, append and filter pipeline as FlagFileQuery, keyed on the
            /// bool? member _1614066864 of FileEntry4. It keeps its own Names array and copies it
            /// into clones.
            /// </summary>
            public class StatusFileQuery<ItemType> :
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType>
                where ItemType :
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                /// <summary>
                /// Names selects which QueryContext nodes get appended sorts and is also passed to
                /// BuildFilter. Null or empty disables the append stage.
                /// </summary>
                protected string[] Names=null;
                /// <summary>
                /// The caller's array reference is stored as is, so later changes to that array
                /// affect this query and every clone of it.
                /// </summary>
                public StatusFileQuery(string[] names) : 
                        base()
                {
                    this.Names = names;
                }
                /// <summary>
                /// The clone shares the same Names array and ParameterExpr. Any other member holds
                /// whatever the parameterless base constructor sets.
                /// </summary>
                public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
                {
                    return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.StatusFileQuery<ItemType>(this.Names) {
                        ParameterExpr = ParameterExpr};
                }
                /// <summary>
                /// Returns null with succeeded false when the primary sort, an append, or
                /// BuildFilter fails. Otherwise it returns the ordered and possibly filtered
                /// sequence.
                /// </summary>
                public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded)
                {
                    IEnumerable<ItemType> result;
                    succeeded = true;
                    if ((QueryContext.IsAscending == true))
                    {
                        if ((Source is global::System.Linq.IQueryable<ItemType>))
                        {
                            var queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // The reflected getter name get__1614066864 must match the member read
                            // in the delegate branch at the next else, or the two paths sort
                            // differently.
                            var property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1614066864"
                                    , (System.Reflection.BindingFlags.Public |
                                       (System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                            // Ascending bool? ordering; for in-memory sources the keys {false,
                            // true, null} become null, false, true.
                            result =
                                System.Linq.Queryable.OrderBy<ItemType, System.Nullable<bool>>(queryable,
                                                                                          System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(property, new System.Linq.Expressions.ParameterExpression[] {
                                                                parameter}));
                        }
                        else
                        {
                            result =
                                Source.OrderBy((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1614066864);
                        }
                    }
                    else
                    {
                        if ((Source is global::System.Linq.IQueryable<ItemType>))
                        {
                            var queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            var property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1614066864"
                                    , (System.Reflection.BindingFlags.Public |
                                       (System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                            result =
                                System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<bool>>(queryable,
                                                                                                   System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<bool>>>(property, new System.Linq.Expressions.ParameterExpression[] {
                                                                parameter}));
                        }
                        else
                        {
                            // For descending in memory, the same keys become true, false, null.
                            result =
                                Source.OrderByDescending(
                                                         (ItemType d) =>
                                                         ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4))._1614066864);
                        }
                    }
                    
                    if ((QueryContext.PrimarySortNode != null))
                    {
                        // Runs after the key ordering and can replace result entirely, so the key
                        // sort only holds where ApplySort keeps it.
                        QueryContext.PrimarySortNode.SortBehavior.ApplySort<ItemType>(ref result, out succeeded);
                        if ((succeeded == false))
                        {
                            return default(IEnumerable<ItemType>);
                        }
                    }

                    if (((Names != null) 
                                && (Names.Length > 0)))
                    {
                        // Nodes are chosen by exact, case-sensitive name match against Names.
                        var matchingNodes =
                            QueryContext.AllNodes.Where((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) => Names.Contains(d.Name));
                        var appliedNodes = QueryContext.AppliedNodes;
                        foreach (var node in matchingNodes)
                        {
                            if (((node.IsExcluded
                                        || ((node.Parent != null) 
                                            && node.Parent.IsExcluded))))
                            {
                                continue;
                            }
                            
                            var alreadyApplied = false;
                            foreach (var appliedNode in appliedNodes)
                            {
                                // Name equality is enough to treat a node as applied, whatever
                                // object it is.
                                if ((appliedNode.Name == node.Name))
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            
                            if ((alreadyApplied == false))
                            {
                                AppendResult appendResult;
                                node.SortBehavior.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                                if ((succeeded == false))
                                {
                                    return default(IEnumerable<ItemType>);
                                }
                            }
                        }
                    }
                    
                    global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>);
                    var filterFunc = default(global::System.Func<ItemType, bool>);
                    var combinedFunc = default(global::System.Func<ItemType, bool>);
                    global::System.Linq.Expressions.ParameterExpression filterParameter = default(global::System.Linq.Expressions.ParameterExpression);
                    if ((BaseFilter != null))
                    {
                        // Reusing BaseFilter's parameter keeps the combined lambda bound to a
                        // single parameter.
                        filterParameter = BaseFilter.Parameters[0];
                    }
                    else
                    {
                        if ((FilterParameter == null))
                        {
                            FilterParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        }
                        filterParameter = FilterParameter;
                    }
                    
                    this.BuildFilter(entry, Names, filterParameter, out filterExpression, out filterFunc, out succeeded);
                    if ((succeeded == false))
                    {
                        return default(IEnumerable<ItemType>);
                    }
                    
                    if ((BaseFilter != null))
                    {
                        if ((filterExpression != null))
                        {
                            // Combines the two filters as built filter AndAlso base filter, under
                            // the shared parameter.
                            var combinedBody = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, BaseFilter.Body);
                            filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(combinedBody, new global::System.Linq.Expressions.ParameterExpression[] {
                                        filterParameter});
                            combinedFunc = (ItemType d) => ((filterFunc(d) 
                                            && BaseFilterFunc(d)));
                        }
                        else
                        {
                            filterExpression = BaseFilter;
                            filterFunc = BaseFilterFunc;
                        }
                    }
                    
                    if ((filterExpression != null))
                    {
                        if ((result is global::System.Linq.IQueryable<ItemType>))
                        {
                            result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpression);
                        }
                        else
                        {
                            // A non-queryable result is filtered in memory with the delegate that
                            // matches the chosen expression.
                            result = result.Where((combinedFunc ?? filterFunc));
                        }
                    }

                    return result;
                }
            }
            #endregion

            #region DateFileQuery

            /// <summary>
            /// Same pipeline as the other two queries, but the first ordering uses the DateTime?
            /// member __2089201813 of FileEntry4.
            /// </summary>
            public class DateFileQuery<ItemType> :
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType>
                where ItemType :
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                /// <summary>
                /// Names drives both the appended node sorts and BuildFilter for this query.
                /// </summary>
                protected string[] Names=null;
                /// <summary>
                /// Stores the caller's array without copying. Null is accepted and turns off the
                /// append stage.
                /// </summary>
                public DateFileQuery(string[] names) : 
                        base()
                {
                    this.Names = names;
                }
                /// <summary>
                /// Clones share Names and ParameterExpr with this instance.
                /// </summary>
                public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
                {
                    return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.DateFileQuery<ItemType>(this.Names) {
                        ParameterExpr = ParameterExpr};
                }
                /// <summary>
                /// Returns null and succeeded false on the first failing stage. Otherwise it
                /// returns the composed sequence.
                /// </summary>
                public override IEnumerable<ItemType> ApplyQuery(IFileEntry entry, out bool succeeded)
                {
                    IEnumerable<ItemType> result;
                    succeeded = true;
                    if ((QueryContext.IsAscending == true))
                    {
                        if ((Source is global::System.Linq.IQueryable<ItemType>))
                        {
                            var queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Looks up the parameterless getter get___2089201813 on IFileEntry.
                            // The lambda below expects it to return Nullable<DateTime>, which must
                            // match the OrderBy key type.
                            var property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813"
                                    , (System.Reflection.BindingFlags.Public |
                                       (System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                            // Ascending DateTime? ordering. In memory, null dates sort first, then
                            // earlier before later, so {2nd, null, 1st} becomes null, 1st, 2nd.
                            result =
                                System.Linq.Queryable.OrderBy<ItemType, System.Nullable<System.DateTime>>(queryable,
                                                                                          System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<System.DateTime>>>(property, new System.Linq.Expressions.ParameterExpression[] {
                                                                parameter}));
                        }
                        else
                        {
                            result =
                                Source.OrderBy((ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__2089201813);
                        }
                    }
                    else
                    {
                        if ((Source is global::System.Linq.IQueryable<ItemType>))
                        {
                            var queryable = System.Linq.Queryable.AsQueryable<ItemType>(Source);
                            var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            var property = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___2089201813"
                                    , (System.Reflection.BindingFlags.Public |
                                       (System.Reflection.BindingFlags.NonPublic |
                                        System.Reflection.BindingFlags.Instance)), null, new System.Type[0], null));
                            result =
                                System.Linq.Queryable.OrderByDescending<ItemType, System.Nullable<System.DateTime>>(queryable,
                                                                                                   System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, System.Nullable<System.DateTime>>>(property, new System.Linq.Expressions.ParameterExpression[] {
                                                                parameter}));
                        }
                        else
                        {
                            // Descending in memory puts the latest date first and null last.
                            result =
                                Source.OrderByDescending(
                                                         (ItemType d) =>
                                                         ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry4)).__2089201813);
                        }
                    }
                    
                    if ((QueryContext.PrimarySortNode != null))
                    {
                        // Primary sort replaces or refines the date ordering through the ref
                        // parameter; a failure stops the query.
                        QueryContext.PrimarySortNode.SortBehavior.ApplySort<ItemType>(ref result, out succeeded);
                        if ((succeeded == false))
                        {
                            return default(IEnumerable<ItemType>);
                        }
                    }

                    if (((Names != null) 
                                && (Names.Length > 0)))
                    {
                        var matchingNodes =
                            QueryContext.AllNodes.Where((global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileNode d) => Names.Contains(d.Name));
                        var appliedNodes = QueryContext.AppliedNodes;
                        foreach (var node in matchingNodes)
                        {
                            // Exclusion is checked on the node and its direct parent only.
                            if (((node.IsExcluded
                                        || ((node.Parent != null) 
                                            && node.Parent.IsExcluded))))
                            {
                                continue;
                            }
                            
                            var alreadyApplied = false;
                            foreach (var appliedNode in appliedNodes)
                            {
                                if ((appliedNode.Name == node.Name))
                                {
                                    alreadyApplied = true;
                                    break;
                                }
                            }
                            
                            if ((alreadyApplied == false))
                            {
                                AppendResult appendResult;
                                // Each non-excluded, not yet applied node appends its sort in the
                                // current direction. A failing append discards all work done so
                                // far.
                                node.SortBehavior.Append<ItemType>(ref result, new System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                                if ((succeeded == false))
                                {
                                    return default(IEnumerable<ItemType>);
                                }
                            }
                        }
                    }
                    
                    global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>> filterExpression = default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>);
                    var filterFunc = default(global::System.Func<ItemType, bool>);
                    var combinedFunc = default(global::System.Func<ItemType, bool>);
                    global::System.Linq.Expressions.ParameterExpression filterParameter = default(global::System.Linq.Expressions.ParameterExpression);
                    if ((BaseFilter != null))
                    {
                        filterParameter = BaseFilter.Parameters[0];
                    }
                    else
                    {
                        if ((FilterParameter == null))
                        {
                            // Lazily created and then reused on later calls when no BaseFilter
                            // exists.
                            FilterParameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        }
                        filterParameter = FilterParameter;
                    }
                    
                    this.BuildFilter(entry, Names, filterParameter, out filterExpression, out filterFunc, out succeeded);
                    if ((succeeded == false))
                    {
                        return default(IEnumerable<ItemType>);
                    }
                    
                    if ((BaseFilter != null))
                    {
                        if ((filterExpression != null))
                        {
                            // Both bodies must use filterParameter, which is why the parameter was
                            // taken from BaseFilter above.
                            var combinedBody = global::System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, BaseFilter.Body);
                            filterExpression = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(combinedBody, new global::System.Linq.Expressions.ParameterExpression[] {
                                        filterParameter});
                            combinedFunc = (ItemType d) => ((filterFunc(d) 
                                            && BaseFilterFunc(d)));
                        }
                        else
                        {
                            filterExpression = BaseFilter;
                            filterFunc = BaseFilterFunc;
                        }
                    }
                    
                    if ((filterExpression != null))
                    {
                        if ((result is global::System.Linq.IQueryable<ItemType>))
                        {
                            // A queryable result gets the expression form so that the provider can
                            // translate the filter.
                            result = System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.AsQueryable<ItemType>(result), filterExpression);
                        }
                        else
                        {
                            result = result.Where((combinedFunc ?? filterFunc));
                        }
                    }

                    // The returned sequence is deferred wherever the standard Linq operators above
                    // were used; no filtering or key ordering runs until it is enumerated.
                    return result;
                }
            }
            #endregion

            #region LimitQuery

            public partial class LimitQuery<ItemType> :
                global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.FileQueryBase<ItemType>
                where ItemType :
                    global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                /// <summary>
                /// Holds the names given at construction; null is stored as null.
                /// </summary>
                protected string[] SelectedNames=null;
                /// <summary>
                /// Keeps the caller's array reference rather than a copy.
                /// </summary>
                public LimitQuery(string[] names) : 
                        base()
                {
                    this.SelectedNames = names;
                }
                /// <summary>
                /// The clone shares SelectedNames and ParameterExpr with this instance.
                /// </summary>
                public override global::GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
                {
                    return new global::GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView13.LimitQuery<ItemType>(this.SelectedNames) {
                        ParameterExpr = ParameterExpr};
                }
            }
            #endregion

        }
    }
}
