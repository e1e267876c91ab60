/*
 * Defines nested query types on FileListView16 that turn a source sequence of file entries into an
 * ordered, filtered sequence. ThirdFlagFileQuery, FlaggedFileQuery and OtherFlagFileQuery each run
 * the same pipeline in Enumerate, and each sorts on a different nullable-bool key. The pipeline
 * first orders Source by that key. Next come the parent node's sorter and the sorters of matching,
 * enabled, non-excluded sort nodes, and last a predicate from BuildPredicate, joined with any
 * FilterExpression. Any failing step returns null with succeeded false, and IQueryable input stays
 * a query tree so a LINQ provider can translate every step.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows;
    
    public partial class FileListView16 : DependencyObject, IPagedDocument {
    
        public partial class NamedFileQuery<ItemType> : FileListView16.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names handed in at construction; CloneQuery passes this same array reference on to
            /// the copy.
            /// </summary>
            protected string[] FilterNames;

            public NamedFileQuery(string[] names)
            {
                this.FilterNames = names;
            }

            /// <summary>
            /// Returns a new query holding the same names array, not a new array, plus this query's
            /// ParameterExpr; this method sets nothing else on the copy.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileListView16.NamedFileQuery<ItemType>(this.FilterNames) { ParameterExpr = this.ParameterExpr };
            }
        }
        
        /// <summary>
        /// Query whose Enumerate orders entries by the _685334087 key read through FileRecord29,
        /// then narrows and extends the result using the names given at construction.
        /// </summary>
        public class ThirdFlagFileQuery<ItemType> : FileListView16.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Names matched against sort node names in Enumerate and passed to BuildPredicate;
            /// null or empty skips the per-node append step.
            /// </summary>
            protected string[] fileNames;

            public ThirdFlagFileQuery(string[] names)
            {
                this.fileNames = names;
            }

            /// <summary>
            /// Copies share the fileNames array and ParameterExpr, so changing the array's contents
            /// later affects both queries.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileListView16.ThirdFlagFileQuery<ItemType>(this.fileNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// Builds the result in four stages, each feeding the next: key ordering, parent
            /// sorter, per-node appends, then the predicate filter. Returns null with succeeded
            /// false as soon as a sorter or BuildPredicate reports failure. When it succeeds,
            /// succeeded holds the value set by BuildPredicate, the last step that writes it.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                // QueryContext.IsAscending picks OrderBy or OrderByDescending here and is also
                // passed to each node sorter's Append below, so both stages sort in the same
                // direction.
                if (QueryContext.IsAscending)
                {
                    // An IQueryable source gets an expression tree rather than a delegate, so the
                    // ordering stays part of the query the provider translates and is not run in
                    // memory.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Builds d => (d as FileRecord29)._685334087 by hand, finding the
                        // interface property getter by reflection; the empty Type array selects
                        // the parameterless overload, and if no getter is found GetMethod returns
                        // null and Expression.Property throws.
                        var body = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]
                        {
                        }, null));
                        // The lambda is typed Func<ItemType, bool?> to match the getter's
                        // nullable-bool return type.
                        items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(body, new System.Linq.Expressions.ParameterExpression[]
                        {
                            parameter
                        }));
                    }
                    else
                    {
                        // In memory, the default comparer for bool? puts null first, then false,
                        // then true; for example null, true, false, null sorts to null, null,
                        // false, true.
                        items = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._685334087);
                    }
                }
                else
                {
                    // Same key as the ascending branch, built again for the descending call.
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var body = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__685334087",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]
                        {
                        }, null));
                        items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(body, new System.Linq.Expressions.ParameterExpression[]
                        {
                            parameter
                        }));
                    }
                    else
                    {
                        // Descending reverses that order: true, false, then null entries last.
                        items = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._685334087);
                    }
                }
                // The parent node's sorter can replace items through the ref argument, so every
                // later stage works on what it hands back.
                if (QueryContext.ParentNode != null)
                {
                    QueryContext.ParentNode.Sorter.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        // Failure ends the method here; no name appends or filtering are applied
                        // to a partial result.
                        System.Collections.Generic.IEnumerable<ItemType> result = null;
                        return result;
                    }
                }
                // The names list only takes part here when it holds at least one name.
                if (this.fileNames != null && this.fileNames.Length > 0)
                {
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    // Keeps the sort nodes whose Name appears in fileNames, in SortNodes order;
                    // Contains scans the array once for each node.
                    System.Collections.Generic.IEnumerable<FileNode> source = System.Linq.Enumerable.Where<FileNode>(sortNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(this.fileNames, d.Name));
                    FileNode[] excludedNodes = QueryContext.ExcludedNodes;
                    // Example: fileNames {"a","b"}, SortNodes a, c, b with b listed in
                    // ExcludedNodes; c has no matching name and b is excluded, so only a's sorter
                    // runs.
                    foreach (FileNode node in source)
                    {
                        if (!node.IsDisabled)
                        {
                            // Only the direct parent's IsDisabled flag is checked; a node under an
                            // enabled parent whose own parent is disabled still passes.
                            if (node.Parent == null || !node.Parent.IsDisabled)
                            {
                                bool flag = false;
                                FileNode[] array2 = excludedNodes;
                                // Exclusion compares names, not references, so any excluded node
                                // with the same Name blocks this node.
                                for (int i = 0; i < array2.Length; i++)
                                {
                                    FileNode excludedNode = array2[i];
                                    if (excludedNode.Name == node.Name)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    AppendResult appendResult;
                                    // Each append receives the items produced by the previous one,
                                    // so the order of SortNodes decides the order in which sorters
                                    // stack; appendResult is not read afterwards.
                                    node.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                                    if (!succeeded)
                                    {
                                        System.Collections.Generic.IEnumerable<ItemType> result = null;
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> func = null;
                System.Linq.Expressions.ParameterExpression parameterExpression;
                // Reusing FilterExpression's own parameter lets BuildPredicate's body and
                // FilterExpression's body be joined with AndAlso below without rewriting either
                // body.
                if (this.FilterExpression != null)
                {
                    parameterExpression = this.FilterExpression.Parameters[0];
                }
                else
                {
                    // Without a filter expression, one parameter is created on first use and kept
                    // in this.parameter, so later calls build on the same parameter object.
                    parameterExpression = (this.parameter = (this.parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                }
                // BuildPredicate produces both forms of the predicate: the expression for
                // IQueryable input and the delegate for in-memory input.
                this.BuildPredicate(entry, this.fileNames, parameterExpression, out expression, out func, out succeeded);
                if (!succeeded)
                {
                    // A failed predicate nulls the result, and the null is returned with succeeded
                    // false.
                    items = null;
                }
                else
                {
                    if (this.FilterExpression != null)
                    {
                        Func<ItemType, bool> func2 = null;
                        if (expression != null)
                        {
                            // AndAlso runs the built predicate first and checks FilterExpression
                            // only for items that pass it.
                            System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(expression.Body, this.FilterExpression.Body);
                            var expressionArray2 = new System.Linq.Expressions.ParameterExpression[1];
                            expressionArray2[0] = parameterExpression;
                            expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, expressionArray2);
                            if (func2 == null)
                            {
                                // The delegate is copied into its own local because func is
                                // reassigned to the combined lambda; capturing func itself would
                                // make that lambda call itself.
                                System.Func<ItemType, bool> builtFunc = func;
                                func2 = ((ItemType d) => builtFunc(d) && this.FilterPredicate(d));
                            }
                            func = func2;
                        }
                        else
                        {
                            // With no built predicate, the existing filter is used on its own in
                            // both forms.
                            expression = this.FilterExpression;
                            func = this.FilterPredicate;
                        }
                    }
                    if (expression != null)
                    {
                        // Tests items rather than Source, because the sorters may have changed the
                        // sequence type.
                        if (items is System.Linq.IQueryable<ItemType>)
                        {
                            items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), expression);
                        }
                        else
                        {
                            // Falls back to FilterPredicate when no delegate was produced.
                            items = System.Linq.Enumerable.Where(items, func ?? this.FilterPredicate);
                        }
                    }
                }
                // If neither BuildPredicate nor FilterExpression gave an expression, items come
                // back ordered and sorted but not filtered.
                return items;
            }
        }

        public partial class FlaggedFileQuery<ItemType> : FileListView16.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Runs the same four-stage pipeline as ThirdFlagFileQuery.Enumerate, but orders on the
            /// __208263238 key read through FileRecord29.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // The query-side key is again built as an expression over the interface
                        // getter, located with both public and non-public instance binding flags.
                        var body = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]
                        {
                        }, null));
                        items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(body, new System.Linq.Expressions.ParameterExpression[]
                        {
                            parameter
                        }));
                    }
                    else
                    {
                        // The in-memory key reads __208263238 through the FileRecord29 cast,
                        // matching the expression built above.
                        items = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__208263238);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var body = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___208263238",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]
                        {
                        }, null));
                        // OrderByDescending on a queryable adds the descending sort to the query
                        // tree for the provider to translate.
                        items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(body, new System.Linq.Expressions.ParameterExpression[]
                        {
                            parameter
                        }));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)).__208263238);
                    }
                }
                // The parent's sorter runs once, before any per-node appends.
                if (QueryContext.ParentNode != null)
                {
                    QueryContext.ParentNode.Sorter.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        // The result is null whenever succeeded is false, so callers test the flag
                        // before using the sequence.
                        System.Collections.Generic.IEnumerable<ItemType> result = null;
                        return result;
                    }
                }
                // A null or empty fileNames skips every Append call and goes straight to
                // filtering.
                if (this.fileNames != null && this.fileNames.Length > 0)
                {
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    System.Collections.Generic.IEnumerable<FileNode> source = System.Linq.Enumerable.Where<FileNode>(sortNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(this.fileNames, d.Name));
                    FileNode[] excludedNodes = QueryContext.ExcludedNodes;
                    foreach (FileNode node in source)
                    {
                        if (!node.IsDisabled)
                        {
                            // A node is used only if it and its direct parent are both enabled.
                            if (node.Parent == null || !node.Parent.IsDisabled)
                            {
                                bool flag = false;
                                FileNode[] array2 = excludedNodes;
                                // ExcludedNodes is scanned from the start for each candidate node,
                                // stopping at the first name match.
                                for (int i = 0; i < array2.Length; i++)
                                {
                                    FileNode excludedNode = array2[i];
                                    if (excludedNode.Name == node.Name)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    AppendResult appendResult;
                                    // Append gets the current ascending flag wrapped as a bool?,
                                    // the same direction used for the key ordering.
                                    node.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                                    if (!succeeded)
                                    {
                                        System.Collections.Generic.IEnumerable<ItemType> result = null;
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> func = null;
                System.Linq.Expressions.ParameterExpression parameterExpression;
                if (this.FilterExpression != null)
                {
                    parameterExpression = this.FilterExpression.Parameters[0];
                }
                else
                {
                    // Assigning this.parameter inside the expression both caches a newly made
                    // parameter and hands it to BuildPredicate in one step.
                    parameterExpression = (this.parameter = (this.parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                }
                this.BuildPredicate(entry, this.fileNames, parameterExpression, out expression, out func, out succeeded);
                if (!succeeded)
                {
                    items = null;
                }
                else
                {
                    if (this.FilterExpression != null)
                    {
                        Func<ItemType, bool> func2 = null;
                        if (expression != null)
                        {
                            // Both bodies refer to parameterExpression, so the combined lambda
                            // below has one parameter that serves both conditions.
                            System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(expression.Body, this.FilterExpression.Body);
                            var expressionArray2 = new System.Linq.Expressions.ParameterExpression[1];
                            expressionArray2[0] = parameterExpression;
                            expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, expressionArray2);
                            if (func2 == null)
                            {
                                // builtFunc holds BuildPredicate's delegate, so the combined
                                // delegate runs it and then FilterPredicate, as the AndAlso
                                // expression does.
                                System.Func<ItemType, bool> builtFunc = func;
                                func2 = ((ItemType d) => builtFunc(d) && this.FilterPredicate(d));
                            }
                            func = func2;
                        }
                        else
                        {
                            expression = this.FilterExpression;
                            func = this.FilterPredicate;
                        }
                    }
                    if (expression != null)
                    {
                        // Queryable input gets the expression so the provider can translate the
                        // filter; other input gets the delegate.
                        if (items is System.Linq.IQueryable<ItemType>)
                        {
                            items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), expression);
                        }
                        else
                        {
                            items = System.Linq.Enumerable.Where(items, func ?? this.FilterPredicate);
                        }
                    }
                }
                // Returns the ordered and possibly filtered sequence, or null after a failure.
                return items;
            }
        }

        /// <summary>
        /// Query with the same pipeline as ThirdFlagFileQuery, ordering on the _575200213 key read
        /// through FileRecord29.
        /// </summary>
        public class OtherFlagFileQuery<ItemType> : FileListView16.FileQueryBase<ItemType> where ItemType : global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
        {
            /// <summary>
            /// Name list used both to pick sort nodes by Name and as input to BuildPredicate.
            /// </summary>
            protected string[] fileNames;

            public OtherFlagFileQuery(string[] names)
            {
                this.fileNames = names;
            }

            /// <summary>
            /// The clone is built from the same names array reference and carries ParameterExpr
            /// over.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new FileListView16.OtherFlagFileQuery<ItemType>(this.fileNames) { ParameterExpr = this.ParameterExpr };
            }

            /// <summary>
            /// Returns null and sets succeeded false at the first failing sorter or predicate step;
            /// otherwise returns the ordered, extended and filtered sequence.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> items;
                if (QueryContext.IsAscending)
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        // Expression.Property is given the getter's MethodInfo, not a property
                        // name, so the getter name string must match the interface member exactly.
                        var body = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]
                        {
                        }, null));
                        items = System.Linq.Queryable.OrderBy(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(body, new System.Linq.Expressions.ParameterExpression[]
                        {
                            parameter
                        }));
                    }
                    else
                    {
                        // Delegate form of the same key for sources that are not IQueryable.
                        items = System.Linq.Enumerable.OrderBy(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._575200213);
                    }
                }
                else
                {
                    if (Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> query = System.Linq.Queryable.AsQueryable(Source);
                        var parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                        var body = System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.TypeAs(parameter, typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29)), typeof(global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__575200213",
                            BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[]
                        {
                        }, null));
                        items = System.Linq.Queryable.OrderByDescending(query, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<bool>>>(body, new System.Linq.Expressions.ParameterExpression[]
                        {
                            parameter
                        }));
                    }
                    else
                    {
                        items = System.Linq.Enumerable.OrderByDescending(Source, (ItemType d) => ((global::GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as global::GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord29))._575200213);
                    }
                }
                if (QueryContext.ParentNode != null)
                {
                    // ApplySort may swap items for a different sequence, and that replacement is
                    // what the later stages build on.
                    QueryContext.ParentNode.Sorter.ApplySort<ItemType>(ref items, out succeeded);
                    if (!succeeded)
                    {
                        System.Collections.Generic.IEnumerable<ItemType> result = null;
                        return result;
                    }
                }
                if (this.fileNames != null && this.fileNames.Length > 0)
                {
                    FileNode[] sortNodes = QueryContext.SortNodes;
                    // Matching uses string equality on Name, so an entry in fileNames with
                    // different case does not select a node.
                    System.Collections.Generic.IEnumerable<FileNode> source = System.Linq.Enumerable.Where<FileNode>(sortNodes, (FileNode d) => System.Linq.Enumerable.Contains<string>(this.fileNames, d.Name));
                    FileNode[] excludedNodes = QueryContext.ExcludedNodes;
                    foreach (FileNode node in source)
                    {
                        if (!node.IsDisabled)
                        {
                            if (node.Parent == null || !node.Parent.IsDisabled)
                            {
                                bool flag = false;
                                // Reads the exclusion list once before the loop and checks it for
                                // each remaining node.
                                FileNode[] array2 = excludedNodes;
                                for (int i = 0; i < array2.Length; i++)
                                {
                                    FileNode excludedNode = array2[i];
                                    if (excludedNode.Name == node.Name)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (!flag)
                                {
                                    AppendResult appendResult;
                                    // A failing Append stops at once, so later matching nodes are
                                    // not appended.
                                    node.Sorter.Append<ItemType>(ref items, new System.Nullable<bool>(QueryContext.IsAscending), out appendResult, out succeeded);
                                    if (!succeeded)
                                    {
                                        System.Collections.Generic.IEnumerable<ItemType> result = null;
                                        return result;
                                    }
                                }
                            }
                        }
                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> expression = null;
                System.Func<ItemType, bool> func = null;
                System.Linq.Expressions.ParameterExpression parameterExpression;
                if (this.FilterExpression != null)
                {
                    parameterExpression = this.FilterExpression.Parameters[0];
                }
                else
                {
                    // The cached parameter keeps the same parameter object across repeated
                    // Enumerate calls on this query when no FilterExpression is set.
                    parameterExpression = (this.parameter = (this.parameter ?? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")));
                }
                this.BuildPredicate(entry, this.fileNames, parameterExpression, out expression, out func, out succeeded);
                if (!succeeded)
                {
                    items = null;
                }
                else
                {
                    if (this.FilterExpression != null)
                    {
                        Func<ItemType, bool> func2 = null;
                        if (expression != null)
                        {
                            System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(expression.Body, this.FilterExpression.Body);
                            var expressionArray2 = new System.Linq.Expressions.ParameterExpression[1];
                            expressionArray2[0] = parameterExpression;
                            // The combined lambda takes the shared parameter as its single
                            // argument, giving one predicate that requires both conditions.
                            expression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(combinedBody, expressionArray2);
                            if (func2 == null)
                            {
                                System.Func<ItemType, bool> builtFunc = func;
                                // Delegate form of the combined condition, used when items are not
                                // IQueryable.
                                func2 = ((ItemType d) => builtFunc(d) && this.FilterPredicate(d));
                            }
                            func = func2;
                        }
                        else
                        {
                            expression = this.FilterExpression;
                            func = this.FilterPredicate;
                        }
                    }
                    if (expression != null)
                    {
                        if (items is System.Linq.IQueryable<ItemType>)
                        {
                            // AsQueryable on an IQueryable hands the same query back, so Where
                            // adds to the existing query tree.
                            items = System.Linq.Queryable.Where(System.Linq.Queryable.AsQueryable(items), expression);
                        }
                        else
                        {
                            items = System.Linq.Enumerable.Where(items, func ?? this.FilterPredicate);
                        }
                    }
                }
                // The result may be null, ordered only, or ordered and filtered, depending on
                // which steps ran and succeeded.
                return items;
            }
        }
    }
}
