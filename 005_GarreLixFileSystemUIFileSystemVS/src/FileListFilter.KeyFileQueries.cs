/*
 * Query classes that turn a source of file entries into a sorted, filtered sequence for the file
 * list. Each Enumerate first orders Source by one property reached through FileEntry2: an int key,
 * or one of two nullable flags. It uses an expression tree when Source is IQueryable and a
 * delegate otherwise. The context's grouping node and any named sort nodes not yet applied then
 * add their own sort levels by ref on the same result. Last, a predicate from BuildPredicate is
 * merged with any stored FilterExpression and applied in one Where, and a failed stage makes
 * Enumerate return null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Windows;
    using System.Xml.Serialization;
    using System.Windows.Controls;
    using System.Linq;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Linq.Expressions;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileListFilter
    {
        public partial class IntKeyFileQuery<ItemType> : FileListFilter.FileQueryBase<ItemType>
            where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
        /// <summary>
        /// Builds the result in four stages, each reassigning result. First comes a primary order
        /// on SortKey, then the grouping node's sort, then extra sorts for named nodes not yet
        /// applied, and finally a filter. Callers must check succeeded or the null return before
        /// enumerating. The OrderBy and Where calls used here are deferred, so nothing runs on the
        /// source until the caller enumerates.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
        {
            System.Collections.Generic.IEnumerable<ItemType> result;
        
            // Starts as true so that a run with no grouping node, no names and a good
            // BuildPredicate reports success; each later stage may overwrite it.
            succeeded = true;
        
            // QueryContext.IsAscending sets the direction of the primary key. It is also passed to
            // every appended sorter below, so all added levels share that direction.
            if (((QueryContext.IsAscending) == (true)))
            {
                // A queryable source gets an expression-tree key that a provider can translate.
                // Any other sequence falls back to the delegate overload, which sorts in memory.
                if (Source is System.Linq.IQueryable<ItemType>)
                {
                    System.Linq.IQueryable<ItemType> query = (( Source ) as System.Linq.IQueryable<ItemType>).AsQueryable();
                    System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // Builds (d as FileEntry2).SortKey by hand: TypeAs casts the parameter, and
                    // the property is located through the IFileEntry getter by reflection. Each
                    // item is expected to be a FileEntry2.
                    System.Linq.Expressions.MemberExpression sortKey = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{  }, null));
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = param;
                    // The lambda is typed Func<ItemType, int> to match the int key, so
                    // Queryable.OrderBy receives an ordinary key selector.
                    result = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Int32>>(sortKey, parameters));
                }
                else
                    result = System.Linq.Enumerable.OrderBy(Source, d => ((( d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2 ) as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)).SortKey);
            } else
            {
                // Mirrors the ascending branch with OrderByDescending; for SortKey values 3, 1, 2
                // the items come out as 3, 2, 1.
                if (Source is System.Linq.IQueryable<ItemType>)
                {
                    System.Linq.IQueryable<ItemType> query = (( Source ) as System.Linq.IQueryable<ItemType>).AsQueryable();
                    System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    System.Linq.Expressions.MemberExpression sortKey = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_SortKey", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{  }, null));
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = param;
                    result = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Int32>>(sortKey, parameters));
                }
                else
                    result = System.Linq.Enumerable.OrderByDescending(Source, d2 => ((( d2 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2 ) as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)).SortKey);
            }
        
            // With a grouping node present, its sorter receives result by ref and may replace it.
            // This runs after the primary order, so grouping is layered on top of it.
            if (((QueryContext.GroupingNode) != (null)))
            {
                QueryContext.GroupingNode.Sorter.ApplySort(ref result, out succeeded);
        
                // A failing grouping sort ends the whole query; the names and filter stages are
                // not reached.
                if (((succeeded) != (true)))
                {
                    return null;
                }
            }
        
            // Extra sort levels come only from nodes whose Name appears in NameFilter; a null or
            // empty filter skips this stage entirely.
            if (NameFilter != null && NameFilter.Length > 0)
            {
                // Matching is an exact name test against the array. The Where is lazy and is
                // walked once by the loop below, keeping SortNodes order.
                System.Collections.Generic.IEnumerable<FileNode> matchingNodes = QueryContext.SortNodes.Where(d3 => NameFilter.Contains(d3.Name));
        
                FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
        
                foreach (FileNode node in matchingNodes)
                {
                    // A disabled node adds no sort level, and neither does one whose direct parent
                    // is disabled. Only the immediate parent is checked, not further ancestors.
                    if (((node.IsDisabled) == (true)) || (((node.Parent) != (null)) && (node.Parent.IsDisabled)))
                        continue;
        
                    System.Boolean alreadyApplied = false;
        
                    // Linear scan of AppliedSortNodes by Name. Example: NameFilter {Size, Date},
                    // SortNodes Size, Date, Name, applied {Date}. Size is appended, Date is
                    // skipped as already applied, and Name never matches.
                    foreach (FileNode applied in appliedNodes)
                    {
                        if (((applied.Name) == (node.Name)))
                        {
                            alreadyApplied = true;
                            break;
                        }
                    }
        
                    if (((alreadyApplied) != (true)))
                    {
                        AppendResult appendResult;
                        // Each appended sorter gets the current result by ref, so matches add
                        // levels in SortNodes order, each building on the one before.
                        node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
        
                        if (((succeeded) != (true)))
                        {
                            // The first failing append stops the loop and the query; levels
                            // appended before it are discarded with the result.
                            return null;
                        }
                    }
                }
            }
        
            // expression serves queryable results and predicate serves in-memory ones.
            // combinedPredicate is filled only when both a built filter and a stored
            // FilterExpression exist.
            System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> expression = null;
            System.Func<ItemType, System.Boolean> predicate = null;
            System.Func<ItemType, System.Boolean> combinedPredicate = null;
            
            System.Linq.Expressions.ParameterExpression filterParameter = null;
            
            if (((FilterExpression) != (null)))
            {
                // Reusing FilterExpression's own parameter lets the predicate built below share
                // it, so the two lambda bodies can be joined without rewriting parameters.
                filterParameter = FilterExpression.Parameters[0];
            } else
            {
                // With no stored filter, the parameter field is reused if already set, or created
                // once and kept for later calls on this instance.
                filterParameter = parameter = parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
        
            }
        
            // BuildPredicate gets the entry, the names and the chosen parameter. It hands back
            // both an expression form and a delegate form, and a success flag.
            BuildPredicate(
                entry, 
                NameFilter,  filterParameter, out expression, out predicate, out succeeded);
        
            // A failed predicate build returns null even though the sorting stages succeeded.
            if (!succeeded)
            {
                return null;
            }
        
            if (((FilterExpression) != (null)))
            {
                if (expression != null)
                {
                    // AndAlso over the two bodies. This is valid only because both lambdas were
                    // built on the same filterParameter, so one parameter binds them both.
                    System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body);
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = filterParameter;
                    
                    expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(body, parameters);
                    
                    // Delegate twin of the combined expression. FilterPredicate runs only for
                    // items that pass predicate. The closure captures the local predicate, which
                    // is not reassigned later in this branch.
                    combinedPredicate = (d) => {
                        return predicate.Invoke(d) && FilterPredicate.Invoke(d);
                    };
                } else
                {
                    // No built filter, so the stored filter is used alone in both its expression
                    // and delegate forms.
                    expression = FilterExpression;
                    predicate = FilterPredicate;
                }
            }
        
            // When neither a built nor a stored filter exists, the sorted result is returned
            // unfiltered.
            if (expression != null)
            {
                // Tests the sorted result, not Source. If the sorters left a plain sequence, the
                // delegate path is taken, and Enumerable.Where keeps the order already set.
                if (result is System.Linq.IQueryable<ItemType>)
                    result = (result as System.Linq.IQueryable<ItemType>).Where(expression);
                else
                    result = result.Where(combinedPredicate ?? predicate);
            }
        
            // Returns the deferred sequence, or the unfiltered sorted one when no filter applied.
            return result;
        }

        }

        /// <summary>
        /// Same four-stage pipeline as IntKeyFileQuery, but the primary key is the nullable
        /// ArchiveProperty. The names for sort nodes and for BuildPredicate come from the array
        /// given to the constructor.
        /// </summary>
        public class FlagKeyFileQuery<ItemType> : FileListFilter.FileQueryBase<ItemType>
            where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Used both to pick extra sort nodes and as the names argument to BuildPredicate; null
            /// or empty skips the node stage.
            /// </summary>
            protected string[] selectedNames = null;

            /// <summary>
            /// Keeps the caller's array reference rather than a copy, so later changes to that
            /// array are seen by this query and by its clones.
            /// </summary>
            public FlagKeyFileQuery(string[] names)
            {
                selectedNames = names;
            
            }

        /// <summary>
        /// The clone shares the same names array and ParameterExpr; the initializer sets no other
        /// state.
        /// </summary>
        public override IQueryCopy Clone()
        {
            return new
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileListFilter.FlagKeyFileQuery<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
        }

        /// <summary>
        /// Same stage order, null-on-failure rule and deferred result as the int-key version; only
        /// the primary key and the names source differ.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
        {
            System.Collections.Generic.IEnumerable<ItemType> result;
        
            succeeded = true;
        
            if (((QueryContext.IsAscending) == (true)))
            {
                if (Source is System.Linq.IQueryable<ItemType>)
                {
                    System.Linq.IQueryable<ItemType> query = (( Source ) as System.Linq.IQueryable<ItemType>).AsQueryable();
                    System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // Key is the ArchiveProperty getter of IFileEntry applied to (d as
                    // FileEntry2), built as an expression for queryable sources.
                    System.Linq.Expressions.MemberExpression sortKey = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{  }, null));
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = param;
                    // Typed Func<ItemType, bool?>. With the default comparer, ascending puts null
                    // first, then false, then true.
                    result = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(sortKey, parameters));
                }
                else
                    result = System.Linq.Enumerable.OrderBy(Source, d => ((( d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2 ) as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)).ArchiveProperty);
            } else
            {
                if (Source is System.Linq.IQueryable<ItemType>)
                {
                    System.Linq.IQueryable<ItemType> query = (( Source ) as System.Linq.IQueryable<ItemType>).AsQueryable();
                    System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    System.Linq.Expressions.MemberExpression sortKey = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_ArchiveProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{  }, null));
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = param;
                    // Descending reverses that order: true, then false, then null.
                    result = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(sortKey, parameters));
                }
                else
                    result = System.Linq.Enumerable.OrderByDescending(Source, d2 => ((( d2 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2 ) as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)).ArchiveProperty);
            }
        
            // The grouping sort layers on the ArchiveProperty order; a failure returns null here.
            if (((QueryContext.GroupingNode) != (null)))
            {
                QueryContext.GroupingNode.Sorter.ApplySort(ref result, out succeeded);
        
                if (((succeeded) != (true)))
                {
                    return null;
                }
            }
        
            if (selectedNames != null && selectedNames.Length > 0)
            {
                // Only SortNodes whose Name is in selectedNames are considered, and they are
                // visited in SortNodes order.
                System.Collections.Generic.IEnumerable<FileNode> matchingNodes = QueryContext.SortNodes.Where(d3 => selectedNames.Contains(d3.Name));
        
                FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
        
                foreach (FileNode node in matchingNodes)
                {
                    // Skips disabled nodes and nodes under a disabled direct parent, as in the
                    // int-key query.
                    if (((node.IsDisabled) == (true)) || (((node.Parent) != (null)) && (node.Parent.IsDisabled)))
                        continue;
        
                    System.Boolean alreadyApplied = false;
        
                    foreach (FileNode applied in appliedNodes)
                    {
                        if (((applied.Name) == (node.Name)))
                        {
                            alreadyApplied = true;
                            break;
                        }
                    }
        
                    if (((alreadyApplied) != (true)))
                    {
                        AppendResult appendResult;
                        // Adds one sort level per enabled match not yet applied; the first failure
                        // returns null.
                        node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
        
                        if (((succeeded) != (true)))
                        {
                            return null;
                        }
                    }
                }
            }
        
            System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> expression = null;
            System.Func<ItemType, System.Boolean> predicate = null;
            System.Func<ItemType, System.Boolean> combinedPredicate = null;
            
            System.Linq.Expressions.ParameterExpression filterParameter = null;
            
            if (((FilterExpression) != (null)))
            {
                // Shares the stored filter's parameter so the two filter bodies can be combined
                // below.
                filterParameter = FilterExpression.Parameters[0];
            } else
            {
                // Same cached parameter field as the other queries' path; created only on first
                // need.
                filterParameter = parameter = parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
        
            }
        
            // Passes selectedNames, not NameFilter, to BuildPredicate.
            BuildPredicate(
                entry, 
                selectedNames,  filterParameter, out expression, out predicate, out succeeded);
        
            if (!succeeded)
            {
                return null;
            }
        
            if (((FilterExpression) != (null)))
            {
                if (expression != null)
                {
                    // Joins both filter bodies into one lambda on FilterExpression's parameter.
                    System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body);
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = filterParameter;
                    
                    expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(body, parameters);
                    
                    // In-memory form of the same conjunction, evaluating the stored filter only
                    // after the built one passes.
                    combinedPredicate = (d) => {
                        return predicate.Invoke(d) && FilterPredicate.Invoke(d);
                    };
                } else
                {
                    expression = FilterExpression;
                    predicate = FilterPredicate;
                }
            }
        
            if (expression != null)
            {
                // Chooses the form by the type of the sorted result, as in the int-key query.
                if (result is System.Linq.IQueryable<ItemType>)
                    result = (result as System.Linq.IQueryable<ItemType>).Where(expression);
                else
                    result = result.Where(combinedPredicate ?? predicate);
            }
        
            // Returns the deferred result, or null was already returned on any failure above.
            return result;
        }

        }

        /// <summary>
        /// Same pipeline as FlagKeyFileQuery, with the nullable CompressedProperty of FileEntry2 as
        /// the primary sort key.
        /// </summary>
        public class OtherFlagKeyFileQuery<ItemType> : FileListFilter.FileQueryBase<ItemType>
            where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names for node selection and for BuildPredicate; null or empty skips the node stage.
            /// </summary>
            protected string[] selectedNames = null;

            /// <summary>
            /// Stores the array reference as given, null included.
            /// </summary>
            public OtherFlagKeyFileQuery(string[] names)
            {
                selectedNames = names;
            
            }

        /// <summary>
        /// New instance sharing the names array and ParameterExpr.
        /// </summary>
        public override IQueryCopy Clone()
        {
            return new
                GarreLix.FileSystem.UI.FileSystemVShellDB.FileListFilter.OtherFlagKeyFileQuery<ItemType>(selectedNames)
                {
                    ParameterExpr = ParameterExpr
                };
        }

        /// <summary>
        /// Sorts on CompressedProperty, then grouping, then appended named nodes, then the filter;
        /// returns null on the first failed stage.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
        {
            System.Collections.Generic.IEnumerable<ItemType> result;
        
            succeeded = true;
        
            if (((QueryContext.IsAscending) == (true)))
            {
                if (Source is System.Linq.IQueryable<ItemType>)
                {
                    System.Linq.IQueryable<ItemType> query = (( Source ) as System.Linq.IQueryable<ItemType>).AsQueryable();
                    System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    // Expression key (d as FileEntry2).CompressedProperty, found through the
                    // IFileEntry getter by reflection.
                    System.Linq.Expressions.MemberExpression sortKey = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_CompressedProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{  }, null));
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = param;
                    // bool? key; ascending gives null, false, true.
                    result = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(sortKey, parameters));
                }
                else
                    result = System.Linq.Enumerable.OrderBy(Source, d => ((( d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2 ) as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)).CompressedProperty);
            } else
            {
                if (Source is System.Linq.IQueryable<ItemType>)
                {
                    System.Linq.IQueryable<ItemType> query = (( Source ) as System.Linq.IQueryable<ItemType>).AsQueryable();
                    System.Linq.Expressions.ParameterExpression param = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    System.Linq.Expressions.MemberExpression sortKey = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(param, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2)), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get_CompressedProperty", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new System.Type[]{  }, null));
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = param;
                    // Descending gives true, false, null.
                    result = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(sortKey, parameters));
                }
                else
                    result = System.Linq.Enumerable.OrderByDescending(Source, d2 => ((( d2 as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2 ) as GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)).CompressedProperty);
            }
        
            if (((QueryContext.GroupingNode) != (null)))
            {
                // The grouping sorter replaces result by ref after the primary order.
                QueryContext.GroupingNode.Sorter.ApplySort(ref result, out succeeded);
        
                if (((succeeded) != (true)))
                {
                    return null;
                }
            }
        
            if (selectedNames != null && selectedNames.Length > 0)
            {
                // Exact name match against selectedNames, visited in SortNodes order.
                System.Collections.Generic.IEnumerable<FileNode> matchingNodes = QueryContext.SortNodes.Where(d3 => selectedNames.Contains(d3.Name));
        
                FileNode[] appliedNodes = QueryContext.AppliedSortNodes;
        
                foreach (FileNode node in matchingNodes)
                {
                    if (((node.IsDisabled) == (true)) || (((node.Parent) != (null)) && (node.Parent.IsDisabled)))
                        continue;
        
                    System.Boolean alreadyApplied = false;
        
                    foreach (FileNode applied in appliedNodes)
                    {
                        if (((applied.Name) == (node.Name)))
                        {
                            alreadyApplied = true;
                            break;
                        }
                    }
        
                    if (((alreadyApplied) != (true)))
                    {
                        AppendResult appendResult;
                        // Appends each enabled, unapplied matching node's sort level in turn.
                        node.Sorter.Append(ref result, QueryContext.IsAscending, out appendResult, out succeeded);
        
                        if (((succeeded) != (true)))
                        {
                            return null;
                        }
                    }
                }
            }
        
            System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> expression = null;
            System.Func<ItemType, System.Boolean> predicate = null;
            System.Func<ItemType, System.Boolean> combinedPredicate = null;
            
            System.Linq.Expressions.ParameterExpression filterParameter = null;
            
            if (((FilterExpression) != (null)))
            {
                filterParameter = FilterExpression.Parameters[0];
            } else
            {
                // Reuses or creates the cached parameter when no stored filter supplies one.
                filterParameter = parameter = parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
        
            }
        
            // Builds the name-based predicate on the chosen parameter; a failure returns null.
            BuildPredicate(
                entry, 
                selectedNames,  filterParameter, out expression, out predicate, out succeeded);
        
            if (!succeeded)
            {
                return null;
            }
        
            if (((FilterExpression) != (null)))
            {
                if (expression != null)
                {
                    // Combined body is valid because both lambdas share filterParameter.
                    System.Linq.Expressions.BinaryExpression body = System.Linq.Expressions.Expression.AndAlso(expression.Body, FilterExpression.Body);
                    System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                    parameters[0] = filterParameter;
                    
                    expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(body, parameters);
                    
                    // Delegate form runs the built predicate first, then the stored one.
                    combinedPredicate = (d) => {
                        return predicate.Invoke(d) && FilterPredicate.Invoke(d);
                    };
                } else
                {
                    expression = FilterExpression;
                    predicate = FilterPredicate;
                }
            }
        
            if (expression != null)
            {
                // Expression path for queryable results, delegate path otherwise.
                if (result is System.Linq.IQueryable<ItemType>)
                    result = (result as System.Linq.IQueryable<ItemType>).Where(expression);
                else
                    result = result.Where(combinedPredicate ?? predicate);
            }
        
            // Deferred sorted and filtered sequence.
            return result;
        }

        }

        public partial class FirstFlagSortQuery<ItemType> : FileListFilter.FileQueryBase<ItemType>
            where ItemType:GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names supplied at construction; in this class they are only stored and handed on by
            /// Clone.
            /// </summary>
            protected string[] FilterNames = null;


            /// <summary>
            /// Stores the reference as given, so a null array stays null.
            /// </summary>
            public FirstFlagSortQuery(string[] names)
            {
                FilterNames = names;
            
            }

            /// <summary>
            /// Returns a new instance with the same FilterNames reference and ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new
                    GarreLix.FileSystem.UI.FileSystemVShellDB.FileListFilter.FirstFlagSortQuery<ItemType>(FilterNames)
                    {
                        ParameterExpr = ParameterExpr
                    };
            }
        }
    }
}
