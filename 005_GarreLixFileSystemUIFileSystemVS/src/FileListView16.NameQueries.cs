/*
 * Builds the ordered, filtered item sequences behind a file list view. Each query class first
 * orders its Source by one entry property. It then lets the context's primary sort node apply its
 * sort chain, appends sorts for named nodes not yet in the ordered set, and finally applies a
 * filter that merges BuildPredicate's result with an optional FilterExpression. The three
 * Enumerate methods run these steps in the same order, and any failing step sets succeeded to
 * false and returns null. Sorting and filtering stay as expression trees when the source is
 * IQueryable and use delegates otherwise.
 */
#pragma warning disable 436

using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListView16 : System.Windows.DependencyObject, IPagedDocument
	{
		public partial class NamedFileQuery<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Produces the NamedFileQuery result. entry is used only by BuildPredicate. The result
			/// is the ordered and filtered sequence, or null with succeeded false when the sort
			/// chain, an appended sort or the predicate build fails.
			/// </summary>
			public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
		    {
                global::System.Collections.Generic.IEnumerable<ItemType> dir;
		        // The direction is read from the shared context, and the appended sorts below
		        // reuse that same flag, so every ordering step here runs in one direction.
		        if (QueryContext.SortAscending)
		        {
                    // The IQueryable check keeps the ordering as an expression tree a query
                    // provider can translate; a plain enumerable gets the in-memory OrderBy. The
                    // key is read through FileRecord29, so items must be that type for the key
                    // lambda to reach NotVariableWorkingDirectory.
                    global::System.Linq.IQueryable<ItemType> queryable = Source as global::System.Linq.IQueryable<ItemType>;
                    dir = queryable != null ? (global::System.Collections.Generic.IEnumerable<ItemType>)queryable.OrderBy(d => ((IFileEntry)((object)d as FileRecord29)).NotVariableWorkingDirectory) : Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord29)).NotVariableWorkingDirectory);
		        }
		        else
		        {
                    global::System.Linq.IQueryable<ItemType> queryable_0 = Source as global::System.Linq.IQueryable<ItemType>;
                    dir = queryable_0 != null ? (global::System.Collections.Generic.IEnumerable<ItemType>)queryable_0.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord29)).NotVariableWorkingDirectory) : Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord29)).NotVariableWorkingDirectory);
		        }
			    // Defaults to success so the method reports true when neither the chain nor any
			    // append runs.
			    succeeded = true;
                AppendResult cmpse;
		        if (QueryContext.PrimarySortNode != null)
		        {
		            // The sequence goes in by ref, so the sorter can replace it; it receives the
		            // OrderBy result above as its input.
		            QueryContext.PrimarySortNode.Sorter.ApplyChain(ref dir, out succeeded);
                    if(!succeeded)
                    {
                        return null;
                    }
		        }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Collects every context node whose Name exactly matches an entry in
                    // FilterNames, using string equality, which is case-sensitive.
                    global::System.Collections.Generic.IEnumerable<FileNode> props_0 = QueryContext.AllNodes.Where(d => global::System.Linq.Enumerable.Contains<string>(this.FilterNames, d.Name));
                    // A node whose name already appears among the ordered nodes is not appended
                    // again. For example, with FilterNames {"Size","Owner"} and OrderedNodes
                    // holding only a node named Size, only Owner gets an Append call.
                    FileNode[] ___Children = QueryContext.OrderedNodes;
                    foreach (var prop_1 in props_0)
                    {
                        // Append the prop only if it's not in the ___Children
                        if (prop_1.IsExcluded || (prop_1.Parent != null && prop_1.Parent.IsExcluded))
                        {
                            // A node is skipped when it or its direct parent is excluded; only one
                            // parent level is checked.
                            continue;
                        }
                        var is_exists = false;
                        foreach (var c_0 in ___Children)
                        {
                            if (c_0.Name == prop_1.Name)
                            {
                                is_exists = true;
                                break;
                            }
                        }
                        if (!is_exists)
                        {
                            // Each qualifying node's sorter receives the current sequence by ref
                            // and the context direction, one call per node in AllNodes order. The
                            // first failure abandons the whole result.
                            prop_1.Sorter.Append(ref dir, new System.Nullable<bool>(QueryContext.SortAscending), out cmpse, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }

                var criteria = default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>);
                var predicate = default(global::System.Func<ItemType, bool>);
		        var where = default(global::System.Func<ItemType, bool>);
                // Reuses FilterExpression's parameter if there is one, otherwise a parameter
                // created once and cached in parameter. Joining two lambda bodies with AndAlso
                // below only yields a valid lambda when both bodies refer to this same
                // ParameterExpression instance.
                var param = (FilterExpression != null? FilterExpression.Parameters[0] : (parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));

                // BuildPredicate returns an expression for IQueryable sources and a delegate for
                // in-memory ones; criteria coming back null means no filter is applied unless
                // FilterExpression supplies one.
                BuildPredicate(entry, FilterNames, param, out criteria, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }

                if (FilterExpression != null)
                {
                    if (criteria != null)
                    {
                        // Both filters must hold: their bodies are joined with AndAlso under the
                        // shared parameter, and a matching combined delegate is built for the
                        // in-memory path.
                        criteria = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(global::System.Linq.Expressions.Expression.AndAlso(criteria.Body, FilterExpression.Body), param);
                        where = (d) => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        // With no criteria of its own, the query filters by FilterExpression alone
                        // and uses FilterPredicate as its delegate form.
                        criteria = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }

                if (criteria != null)
                {
                    // The type is tested again here because the sort steps received the sequence
                    // by ref and may have replaced it.
                    if (dir is global::System.Linq.IQueryable<ItemType>)
                    {
                        dir = global::System.Linq.Queryable.Where<ItemType>((global::System.Linq.Queryable.AsQueryable(dir)), criteria);
                    }
                    else
                    {
                        // where is set only when both filters were combined; otherwise predicate
                        // carries the single filter.
                        dir = global::System.Linq.Enumerable.Where<ItemType>(dir, (object)where != null? where : predicate);
                    }
                }
			    // The LINQ ordering and filtering applied in this method are deferred until the
			    // caller enumerates the result.
			    return dir;
            }
		}
		/// <summary>
		/// Runs the same pipeline as NamedFileQuery, but its first ordering key is IsUser.
		/// </summary>
		public class ArchivedNameQuery<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names whose nodes are appended as sorts and passed to BuildPredicate; null or an
			/// empty array skips the append step.
			/// </summary>
			protected string[] FilterNames=null;

			public ArchivedNameQuery(string[] names)
			{
                FilterNames = names;
			}
			
			
			
			/// <summary>
			/// The copy shares the same names array reference, so changing its elements affects
			/// both queries. Only ParameterExpr is carried over here.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new ArchivedNameQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}


            /// <summary>
            /// Returns the ordered and filtered sequence, or null with succeeded false on the first
            /// failed sort or predicate step.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
		    {
                global::System.Collections.Generic.IEnumerable<ItemType> isUserFile;
		        if (QueryContext.SortAscending)
		        {
                    global::System.Linq.IQueryable<ItemType> queryable = Source as global::System.Linq.IQueryable<ItemType>;
                    // IsUser is a boolean key: ascending puts false before true, and descending
                    // reverses that.
                    isUserFile = queryable != null ? (global::System.Collections.Generic.IEnumerable<ItemType>)queryable.OrderBy(d => ((IFileEntry)((object)d as FileRecord29)).IsUser) : Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord29)).IsUser);
		        }
		        else
		        {
                    global::System.Linq.IQueryable<ItemType> queryable_0 = Source as global::System.Linq.IQueryable<ItemType>;
                    isUserFile = queryable_0 != null ? (global::System.Collections.Generic.IEnumerable<ItemType>)queryable_0.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord29)).IsUser) : Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord29)).IsUser);
		        }
			    succeeded = true;
                AppendResult cmpse;
		        if (QueryContext.PrimarySortNode != null)
		        {
		            // The chain receives the IsUser ordering by ref and may replace it.
		            QueryContext.PrimarySortNode.Sorter.ApplyChain(ref isUserFile, out succeeded);
                    if(!succeeded)
                    {
                        return null;
                    }
		        }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Exact, case-sensitive name match against FilterNames.
                    global::System.Collections.Generic.IEnumerable<FileNode> props_0 = QueryContext.AllNodes.Where(d => global::System.Linq.Enumerable.Contains<string>(this.FilterNames, d.Name));
                    FileNode[] ___Children = QueryContext.OrderedNodes;
                    foreach (var prop_1 in props_0)
                    {
                        // Append the prop only if it's not in the ___Children
                        if (prop_1.IsExcluded || (prop_1.Parent != null && prop_1.Parent.IsExcluded))
                        {
                            continue;
                        }
                        var is_exists = false;
                        // Linear scan by name; a match means the node is treated as already
                        // ordered and is not appended.
                        foreach (var c_0 in ___Children)
                        {
                            if (c_0.Name == prop_1.Name)
                            {
                                is_exists = true;
                                break;
                            }
                        }
                        if (!is_exists)
                        {
                            // Appends one sort per qualifying node in the context direction and
                            // stops at the first failure.
                            prop_1.Sorter.Append(ref isUserFile, new System.Nullable<bool>(QueryContext.SortAscending), out cmpse, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }

                var criteria = default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>);
                var predicate = default(global::System.Func<ItemType, bool>);
		        var where = default(global::System.Func<ItemType, bool>);
                // The same ParameterExpression must back both bodies for the AndAlso merge below
                // to form a valid lambda.
                var param = (FilterExpression != null? FilterExpression.Parameters[0] : (parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));

                // criteria may come back null, meaning no name-based filter.
                BuildPredicate(entry, FilterNames, param, out criteria, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }

                if (FilterExpression != null)
                {
                    if (criteria != null)
                    {
                        // Requires both filters, in expression form and as a combined delegate.
                        criteria = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(global::System.Linq.Expressions.Expression.AndAlso(criteria.Body, FilterExpression.Body), param);
                        where = (d) => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        criteria = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }

                if (criteria != null)
                {
                    // Re-tested because the sort steps could have replaced the sequence.
                    if (isUserFile is global::System.Linq.IQueryable<ItemType>)
                    {
                        isUserFile = global::System.Linq.Queryable.Where<ItemType>((global::System.Linq.Queryable.AsQueryable(isUserFile)), criteria);
                    }
                    else
                    {
                        // Uses the combined delegate if both filters exist, otherwise the single
                        // predicate.
                        isUserFile = global::System.Linq.Enumerable.Where<ItemType>(isUserFile, (object)where != null? where : predicate);
                    }
                }
			    return isUserFile;
            }
		}
		/// <summary>
		/// Runs the same pipeline, but its first ordering key is IsSystem.
		/// </summary>
		public class LockedNameQuery<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names used for appended sorts and for BuildPredicate; null or empty skips the append
			/// loop.
			/// </summary>
			protected string[] FilterNames=null;

			public LockedNameQuery(string[] names)
			{
                FilterNames = names;
			}
			
			
			
			/// <summary>
			/// The copy shares the names array reference and copies ParameterExpr.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new LockedNameQuery<ItemType>(FilterNames) { ParameterExpr = ParameterExpr };
			}


            /// <summary>
            /// Returns the ordered and filtered sequence, or null with succeeded false when any
            /// step fails.
            /// </summary>
            public override global::System.Collections.Generic.IEnumerable<ItemType> Enumerate(IFileEntry entry, out bool succeeded)
		    {
                global::System.Collections.Generic.IEnumerable<ItemType> isSystemFile;
		        if (QueryContext.SortAscending)
		        {
                    global::System.Linq.IQueryable<ItemType> queryable = Source as global::System.Linq.IQueryable<ItemType>;
                    // IsSystem is boolean: ascending lists false first; descending lists true
                    // first.
                    isSystemFile = queryable != null ? (global::System.Collections.Generic.IEnumerable<ItemType>)queryable.OrderBy(d => ((IFileEntry)((object)d as FileRecord29)).IsSystem) : Source.OrderBy(d => ((IFileEntry)((object)d as FileRecord29)).IsSystem);
		        }
		        else
		        {
                    global::System.Linq.IQueryable<ItemType> queryable_0 = Source as global::System.Linq.IQueryable<ItemType>;
                    isSystemFile = queryable_0 != null ? (global::System.Collections.Generic.IEnumerable<ItemType>)queryable_0.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord29)).IsSystem) : Source.OrderByDescending(d => ((IFileEntry)((object)d as FileRecord29)).IsSystem);
		        }
			    succeeded = true;
                AppendResult cmpse;
		        if (QueryContext.PrimarySortNode != null)
		        {
		            // Chains further sorts onto the IsSystem ordering through the ref argument.
		            QueryContext.PrimarySortNode.Sorter.ApplyChain(ref isSystemFile, out succeeded);
                    if(!succeeded)
                    {
                        return null;
                    }
		        }
                if (FilterNames != null && FilterNames.Length > 0)
                {
                    // Selects context nodes whose names occur in FilterNames.
                    global::System.Collections.Generic.IEnumerable<FileNode> props_0 = QueryContext.AllNodes.Where(d => global::System.Linq.Enumerable.Contains<string>(this.FilterNames, d.Name));
                    FileNode[] ___Children = QueryContext.OrderedNodes;
                    foreach (var prop_1 in props_0)
                    {
                        // Append the prop only if it's not in the ___Children
                        if (prop_1.IsExcluded || (prop_1.Parent != null && prop_1.Parent.IsExcluded))
                        {
                            continue;
                        }
                        var is_exists = false;
                        // A name already present among the ordered nodes prevents a duplicate
                        // append.
                        foreach (var c_0 in ___Children)
                        {
                            if (c_0.Name == prop_1.Name)
                            {
                                is_exists = true;
                                break;
                            }
                        }
                        if (!is_exists)
                        {
                            // Each appended sort uses the context direction; failure returns null
                            // at once.
                            prop_1.Sorter.Append(ref isSystemFile, new System.Nullable<bool>(QueryContext.SortAscending), out cmpse, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                }

                var criteria = default(global::System.Linq.Expressions.Expression<global::System.Func<ItemType, bool>>);
                var predicate = default(global::System.Func<ItemType, bool>);
		        var where = default(global::System.Func<ItemType, bool>);
                // The parameter is shared so the AndAlso merge binds one parameter.
                var param = (FilterExpression != null? FilterExpression.Parameters[0] : (parameter ?? (parameter = global::System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))));

                // Builds the name-based filter in both expression and delegate form.
                BuildPredicate(entry, FilterNames, param, out criteria, out predicate, out succeeded);
                if (!succeeded)
                {
                    return null;
                }

                if (FilterExpression != null)
                {
                    if (criteria != null)
                    {
                        // Both conditions must be true for an item to pass.
                        criteria = global::System.Linq.Expressions.Expression.Lambda<global::System.Func<ItemType, bool>>(global::System.Linq.Expressions.Expression.AndAlso(criteria.Body, FilterExpression.Body), param);
                        where = (d) => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        criteria = FilterExpression;
                        predicate = FilterPredicate;
                    }
                }

                if (criteria != null)
                {
                    // The IQueryable path keeps the filter translatable by the provider.
                    if (isSystemFile is global::System.Linq.IQueryable<ItemType>)
                    {
                        isSystemFile = global::System.Linq.Queryable.Where<ItemType>((global::System.Linq.Queryable.AsQueryable(isSystemFile)), criteria);
                    }
                    else
                    {
                        // In-memory path: the combined delegate if present, otherwise the single
                        // predicate.
                        isSystemFile = global::System.Linq.Enumerable.Where<ItemType>(isSystemFile, (object)where != null? where : predicate);
                    }
                }
			    return isSystemFile;
            }
		}
		public partial class ModifiedDateQuery<ItemType> : FileQueryBase<ItemType> where ItemType: IFileEntry
		{
			/// <summary>
			/// Names supplied at construction; Clone passes this same array to the copy.
			/// </summary>
			protected string[] ModifiedFilterNames=null;

			/// <summary>
			/// Stores the array reference as given, without copying it, and accepts null.
			/// </summary>
			public ModifiedDateQuery(string[] names)
			{
                ModifiedFilterNames = names;
			}
			
			
			
			/// <summary>
			/// Creates a new query over the same names array and carries ParameterExpr across.
			/// </summary>
			public override IQueryCopy Clone()
			{
				return new ModifiedDateQuery<ItemType>(ModifiedFilterNames) { ParameterExpr = ParameterExpr };
			}
		}
	}
}
