/*
 * Builds the ordered, filtered sequence of file entries for a list page through query classes
 * nested in FileListView4. Three of them share one pipeline in GetFilteredItems: order Source by a
 * single entry key, ascending or descending per QueryContext.SortAscending; let the primary sort
 * node's sorter continue that order; append the sorters of named nodes not yet in SortedNodes;
 * then apply the filter from BuildFilter, joined with any extra filter. Expression trees are built
 * when the sequence is IQueryable, delegates otherwise. A failed step sets succeeded to false and
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using GarreLix.FileSystem.Data;

namespace GarreLix.FileSystem.UI
{
    namespace FileSystemVShellDB
    {
        public partial class FileListView4 : System.Windows.DependencyObject, IPagedDocument
        {
            public partial class NullableBoolOrderQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
                where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                // Its own order, first in a page's continuation: the root's HasBackup (_1216886533).
                protected override string[] SortFields { get { return new[] { "HasBackup" }; } }
                /// <summary>
                /// Orders Source by the nullable bool _1216886533, then refines and filters it.
                /// succeeded starts true and stays true unless ContinueSort, an Append or
                /// BuildFilter reports failure, in which case the method returns null at once, so
                /// callers must check succeeded before using the result. OrderBy and Where are
                /// deferred in LINQ, so the ordering and filtering they add run only when the
                /// caller enumerates the returned sequence.
                /// </summary>
                public override System.Collections.Generic.IEnumerable<ItemType> GetFilteredItems(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
                {
                    succeeded = true;
                    System.Collections.Generic.IEnumerable<ItemType> result;
                    // For a bool? key, LINQ to objects puts null first when ascending: keys true,
                    // null, false come out null, false, true, and descending gives true, false,
                    // null. A queryable provider applies its own null ordering.
                    if ((QueryContext.SortAscending))
                    {
                        // An IQueryable source gets an expression tree rather than a compiled
                        // lambda, so the key stays visible to the provider instead of being a
                        // delegate it cannot translate.
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // The key is a TypeAs to FileEntry5 followed by the IFileEntry getter,
                            // which is found by reflection with public or non-public instance
                            // binding and no parameter types; Expression.Property accepts that
                            // accessor MethodInfo. If GetMethod finds no such getter it returns
                            // null, and Expression.Property then throws ArgumentNullException.
                            System.Linq.Expressions.MemberExpression keyProperty = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), null, new System.Type[] { }, null)));
                            // The lambda must be given the very ParameterExpression the body
                            // refers to; a new parameter named d here would leave the body's d
                            // unbound and Expression.Lambda would fail when compiled.
                            System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                            parameters[0] = parameter;
                            // The ordered result becomes the running result, which ContinueSort
                            // and Append below receive by ref and may replace.
                            result = queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>((System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(keyProperty, parameters)));
                        }
                        else
                        {
                            // In-memory path: each item is cast with as to FileEntry5 and read
                            // through IFileEntry, so items must be FileEntry5 instances; for any
                            // other type the cast yields null and reading the key throws
                            // NullReferenceException once the ordering runs.
                            result = Source.OrderBy<ItemType, System.Nullable<System.Boolean>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1216886533);
                        }
                    }
                    else
                    {
                        // The descending branch repeats the ascending one with the same key and
                        // only swaps in OrderByDescending, so a change to the key has to be made
                        // in both branches and in both the queryable and in-memory forms.
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> descendingQueryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression descendingParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression descendingKeyProperty = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(descendingParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1216886533", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), null, new System.Type[] { }, null)));
                            System.Linq.Expressions.ParameterExpression[] descendingParameters = new System.Linq.Expressions.ParameterExpression[1];
                            descendingParameters[0] = descendingParameter;
                            result = descendingQueryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>((System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(descendingKeyProperty, descendingParameters)));
                        }
                        else
                        {
                            result = Source.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1216886533);
                        }
                    }
                    // When PrimarySortNode is null, the key above is the whole order before any
                    // appended sorters. ContinueSort gets result by ref and may hand back a
                    // different sequence, which is why the filter step later tests the type of
                    // result rather than Source.
                    if (QueryContext.PrimarySortNode != null)
                    {
                        QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref result, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                    // FlagSortNames picks nodes by name; a null or empty array skips this stage
                    // and leaves the order exactly as built so far.
                    if (((FlagSortNames != null) && (FlagSortNames.Length > 0)))
                    {
                        // Lazy selection over AllNodes; Contains on a string array uses the
                        // default string equality, so the match is exact and case-sensitive.
                        System.Collections.Generic.IEnumerable<FileNode> matchedNodes = QueryContext.AllNodes.Where<FileNode>(d => FlagSortNames.Contains<System.String>(d.Name));
                        System.Collections.Generic.IEnumerable<FileNode> sortedNodes = QueryContext.SortedNodes;
                        AppendResult appendResult;
                        foreach (FileNode node in matchedNodes)
                        {
                            // A node is skipped when it is excluded or when its direct parent is
                            // excluded; only one level of ancestry is checked, so a node whose
                            // grandparent is excluded but whose parent is not still gets appended.
                            if (((node.IsExcluded || ((node.ParentNode != null) && node.ParentNode.IsExcluded))))
                            {
                                continue;
                            }
                            // A node whose name already appears in SortedNodes is not appended
                            // again, so its sorter does not add a second key for the same name.
                            // The inner scan is linear, so the work grows with matched nodes times
                            // sorted nodes.
                            System.Boolean alreadySorted = false;
                            foreach (FileNode sortedNode in sortedNodes)
                            {
                                if ((sortedNode.Name == node.Name))
                                {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if ((alreadySorted != false))
                            {
                                continue;
                            }
                            // Each remaining node's sorter appends to result in the order AllNodes
                            // yields the nodes, with the direction passed as a non-null bool?
                            // taken from SortAscending; the first failure aborts with null.
                            node.Sorter.Append<ItemType>(ref result, new System.Nullable<System.Boolean>(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression = default(System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>>);
                    System.Func<ItemType, System.Boolean> predicate = null;
                    System.Func<ItemType, System.Boolean> combinedPredicate = default(System.Func<ItemType, System.Boolean>);
                    // The filter parameter must be the same object that ExtraFilterExpression
                    // uses, because its body is later joined by AndAlso under one lambda and a
                    // different parameter would leave that body's d unbound. Without an extra
                    // filter, CachedParameter is created on first use and reused on later calls.
                    System.Linq.Expressions.ParameterExpression filterParameter = ((ExtraFilterExpression != null) ? ExtraFilterExpression.Parameters[0] : ((CachedParameter == null) ? (CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : CachedParameter));
                    // BuildFilter receives the entry and the same name array used for sorting, and
                    // returns the filter in two forms: an expression for queryable sequences and a
                    // delegate for in-memory ones.
                    BuildFilter(entry, FlagSortNames, filterParameter, out filterExpression, out predicate, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                    // Merging: when both filters exist, their bodies are joined by AndAlso and a
                    // delegate runs both; when only the extra filter exists, it is used alone in
                    // both forms; when only BuildFilter's filter exists, it is kept as is.
                    if ((ExtraFilterExpression != null))
                    {
                        if ((filterExpression != null))
                        {
                            System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                            System.Linq.Expressions.ParameterExpression[] combinedParameters = new System.Linq.Expressions.ParameterExpression[1];
                            combinedParameters[0] = filterParameter;
                            filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(combinedBody, combinedParameters);
                            // Both AndAlso and && short-circuit, so ExtraFilterFunc runs only for
                            // items that BuildFilter's predicate accepts, matching the order of
                            // the combined expression.
                            combinedPredicate = (d => (predicate(d) && ExtraFilterFunc(d)));
                        }
                        else
                        {
                            filterExpression = ExtraFilterExpression;
                            predicate = ExtraFilterFunc;
                        }
                    }
                    // Whether to filter is decided on filterExpression alone: when it is null, no
                    // Where is added and every ordered item is returned.
                    if ((filterExpression != null))
                    {
                        // A queryable result gets the expression so the provider can translate it;
                        // anything else gets the combined delegate when one was built, otherwise
                        // predicate.
                        if (result is System.Linq.IQueryable<ItemType>)
                        {
                            result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(filterExpression);
                        }
                        else
                        {
                            result = result.Where<ItemType>((combinedPredicate != null) ? combinedPredicate : predicate);
                        }
                    }
                    return result;
                }
            }
            /// <summary>
            /// Runs the same pipeline as NullableBoolOrderQuery, except that the name array comes
            /// in through the constructor and is held in nameFilter, and the sort key is the
            /// nullable bool __945901087.
            /// </summary>
            public class SecondaryFlagOrderQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
                where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                // Its own order, first in a page's continuation: the root's IsUptodate (__945901087).
                protected override string[] SortFields { get { return new[] { "IsUptodate" }; } }
                /// <summary>
                /// Used both to choose which nodes' sorters are appended and as input to
                /// BuildFilter; null or an empty array turns off the append step.
                /// </summary>
                protected System.String[] nameFilter = null;
                public SecondaryFlagOrderQuery(System.String[] names)
                {
                    // The array reference is stored as given, so later changes to the caller's
                    // array show through here and in every clone made from this query.
                    nameFilter = names;
                }
                /// <summary>
                /// The copy gets the same nameFilter array and the same ParameterExpr; this method
                /// sets nothing else, so any other state of the copy is what the constructor and
                /// base class give it.
                /// </summary>
                public override IQueryCopy Clone()
                {
                    return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.SecondaryFlagOrderQuery<ItemType>(nameFilter)
                                                                                        {ParameterExpr = ParameterExpr
                                                                                        };
                }
                /// <summary>
                /// Orders Source by __945901087, then refines and filters it, returning null with
                /// succeeded false on any failed step. OrderBy in LINQ to objects is stable, so
                /// items with equal keys keep their Source order unless a later sorter reorders
                /// them.
                /// </summary>
                public override System.Collections.Generic.IEnumerable<ItemType> GetFilteredItems(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
                {
                    succeeded = true;
                    System.Collections.Generic.IEnumerable<ItemType> result;
                    if ((QueryContext.SortAscending))
                    {
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // The getter is looked up by name on every call to GetFilteredItems;
                            // nothing in this method caches the MethodInfo or the built lambda
                            // between calls.
                            System.Linq.Expressions.MemberExpression keyProperty = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), null, new System.Type[] { }, null)));
                            System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                            parameters[0] = parameter;
                            result = queryable.OrderBy<ItemType, System.Nullable<System.Boolean>>((System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(keyProperty, parameters)));
                        }
                        else
                        {
                            // Reads the bool? key through IFileEntry on the FileEntry5 cast; as
                            // above, an item of any other type makes the cast null and the key
                            // read throw.
                            result = Source.OrderBy<ItemType, System.Nullable<System.Boolean>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).__945901087);
                        }
                    }
                    else
                    {
                        // Mirror of the ascending branch with OrderByDescending; null keys come
                        // last here in LINQ to objects.
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> descendingQueryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression descendingParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.MemberExpression descendingKeyProperty = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(descendingParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get___945901087", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), null, new System.Type[] { }, null)));
                            System.Linq.Expressions.ParameterExpression[] descendingParameters = new System.Linq.Expressions.ParameterExpression[1];
                            descendingParameters[0] = descendingParameter;
                            result = descendingQueryable.OrderByDescending<ItemType, System.Nullable<System.Boolean>>((System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Nullable<System.Boolean>>>(descendingKeyProperty, descendingParameters)));
                        }
                        else
                        {
                            result = Source.OrderByDescending<ItemType, System.Nullable<System.Boolean>>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5)).__945901087);
                        }
                    }
                    // A failure from the primary sorter ends the call before any name sorters or
                    // filters are touched.
                    if (QueryContext.PrimarySortNode != null)
                    {
                        QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref result, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                    if (((nameFilter != null) && (nameFilter.Length > 0)))
                    {
                        // nameFilter is captured by the lambda and read when the loop below
                        // enumerates matchedNodes, not when this line runs.
                        System.Collections.Generic.IEnumerable<FileNode> matchedNodes = QueryContext.AllNodes.Where<FileNode>(d => nameFilter.Contains<System.String>(d.Name));
                        System.Collections.Generic.IEnumerable<FileNode> sortedNodes = QueryContext.SortedNodes;
                        AppendResult appendResult;
                        foreach (FileNode node in matchedNodes)
                        {
                            // For example, a node named in nameFilter whose parent is excluded is
                            // skipped even though the node itself is not excluded.
                            if (((node.IsExcluded || ((node.ParentNode != null) && node.ParentNode.IsExcluded))))
                            {
                                continue;
                            }
                            // Compares by name with ==, which is ordinal, so names differing only
                            // in case count as different nodes here.
                            System.Boolean alreadySorted = false;
                            foreach (FileNode sortedNode in sortedNodes)
                            {
                                if ((sortedNode.Name == node.Name))
                                {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if ((alreadySorted != false))
                            {
                                continue;
                            }
                            // The appended direction always equals the main key's direction:
                            // SortAscending true appends ascending, false appends descending.
                            node.Sorter.Append<ItemType>(ref result, new System.Nullable<System.Boolean>(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression = default(System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>>);
                    System.Func<ItemType, System.Boolean> predicate = null;
                    System.Func<ItemType, System.Boolean> combinedPredicate = default(System.Func<ItemType, System.Boolean>);
                    // Either the extra filter's own parameter or the cached one; CachedParameter
                    // is created at most once per instance because the assignment happens only
                    // while it is null.
                    System.Linq.Expressions.ParameterExpression filterParameter = ((ExtraFilterExpression != null) ? ExtraFilterExpression.Parameters[0] : ((CachedParameter == null) ? (CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : CachedParameter));
                    // Here the names handed to BuildFilter come from nameFilter, the array given
                    // to the constructor.
                    BuildFilter(entry, nameFilter, filterParameter, out filterExpression, out predicate, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                    if ((ExtraFilterExpression != null))
                    {
                        if ((filterExpression != null))
                        {
                            System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                            System.Linq.Expressions.ParameterExpression[] combinedParameters = new System.Linq.Expressions.ParameterExpression[1];
                            combinedParameters[0] = filterParameter;
                            filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(combinedBody, combinedParameters);
                            // The delegate mirrors the combined expression, so an in-memory
                            // sequence is filtered by the same two conditions as a queryable one.
                            combinedPredicate = (d => (predicate(d) && ExtraFilterFunc(d)));
                        }
                        else
                        {
                            filterExpression = ExtraFilterExpression;
                            predicate = ExtraFilterFunc;
                        }
                    }
                    if ((filterExpression != null))
                    {
                        if (result is System.Linq.IQueryable<ItemType>)
                        {
                            // The expression is applied to the reordered queryable, so the
                            // provider sees ordering and filter together.
                            result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(filterExpression);
                        }
                        else
                        {
                            result = result.Where<ItemType>((combinedPredicate != null) ? combinedPredicate : predicate);
                        }
                    }
                    return result;
                }
            }
            /// <summary>
            /// Orders by the string key _1826570197; every other step matches the two bool-keyed
            /// queries.
            /// </summary>
            public class StringOrderQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
                where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                // Its own order, first in a page's continuation: the root's MimeType (_1826570197).
                protected override string[] SortFields { get { return new[] { "MimeType" }; } }
                /// <summary>
                /// Names for node selection and BuildFilter; null or empty skips appending named
                /// sorters.
                /// </summary>
                protected System.String[] nameFilter = null;
                public StringOrderQuery(System.String[] names)
                {
                    // Stored by reference, shared with clones.
                    nameFilter = names;
                }
                /// <summary>
                /// Copies only the name array and ParameterExpr into a new instance.
                /// </summary>
                public override IQueryCopy Clone()
                {
                    return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.StringOrderQuery<ItemType>(nameFilter)
                                                                                        {ParameterExpr = ParameterExpr
                                                                                        };
                }
                /// <summary>
                /// String ordering in LINQ to objects uses Comparer&lt;string&gt;.Default, which is
                /// culture-sensitive and puts null first when ascending: keys "b", null, "a" come
                /// out null, "a", "b". A queryable provider applies its own collation and null
                /// handling.
                /// </summary>
                public override System.Collections.Generic.IEnumerable<ItemType> GetFilteredItems(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out System.Boolean succeeded)
                {
                    succeeded = true;
                    System.Collections.Generic.IEnumerable<ItemType> result;
                    if ((QueryContext.SortAscending))
                    {
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> queryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Same reflective getter lookup as the bool queries, but the getter
                            // returns String, so the body's type must be String for the typed
                            // lambda below.
                            System.Linq.Expressions.MemberExpression keyProperty = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(parameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), null, new System.Type[] { }, null)));
                            System.Linq.Expressions.ParameterExpression[] parameters = new System.Linq.Expressions.ParameterExpression[1];
                            parameters[0] = parameter;
                            // The key type is String, so the lambda is Func<ItemType, String>;
                            // Expression.Lambda throws ArgumentException if the body's type does
                            // not match that delegate's return type.
                            result = queryable.OrderBy<ItemType, System.String>((System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.String>>(keyProperty, parameters)));
                        }
                        else
                        {
                            // In-memory ascending order on the string key; the FileEntry5 cast
                            // must succeed for each item.
                            result = Source.OrderBy<ItemType, System.String>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1826570197);
                        }
                    }
                    else
                    {
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> descendingQueryable = ((System.Linq.IQueryable<ItemType>)Source).AsQueryable();
                            System.Linq.Expressions.ParameterExpression descendingParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            // Identical key construction to the ascending branch; only the
                            // ordering call below differs.
                            System.Linq.Expressions.MemberExpression descendingKeyProperty = (System.Linq.Expressions.Expression.Property((System.Linq.Expressions.Expression.TypeAs(descendingParameter, typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))), typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry).GetMethod("get__1826570197", (System.Reflection.BindingFlags.NonPublic | (System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)), null, new System.Type[] { }, null)));
                            System.Linq.Expressions.ParameterExpression[] descendingParameters = new System.Linq.Expressions.ParameterExpression[1];
                            descendingParameters[0] = descendingParameter;
                            result = descendingQueryable.OrderByDescending<ItemType, System.String>((System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.String>>(descendingKeyProperty, descendingParameters)));
                        }
                        else
                        {
                            // Descending in LINQ to objects puts null keys last.
                            result = Source.OrderByDescending<ItemType, System.String>(d => ((GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry)(d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry5))._1826570197);
                        }
                    }
                    if (QueryContext.PrimarySortNode != null)
                    {
                        // The continuation runs after the string key, so it can only break ties
                        // the string key leaves; its failure returns null.
                        QueryContext.PrimarySortNode.Sorter.ContinueSort<ItemType>(ref result, out succeeded);
                        if (!succeeded)
                        {
                            return null;
                        }
                    }
                    // When nameFilter holds names, nodes matching them may add further sorters
                    // after the primary continuation.
                    if (((nameFilter != null) && (nameFilter.Length > 0)))
                    {
                        System.Collections.Generic.IEnumerable<FileNode> matchedNodes = QueryContext.AllNodes.Where<FileNode>(d => nameFilter.Contains<System.String>(d.Name));
                        System.Collections.Generic.IEnumerable<FileNode> sortedNodes = QueryContext.SortedNodes;
                        AppendResult appendResult;
                        foreach (FileNode node in matchedNodes)
                        {
                            // Excluded nodes and children of excluded nodes add no sorter.
                            if (((node.IsExcluded || ((node.ParentNode != null) && node.ParentNode.IsExcluded))))
                            {
                                continue;
                            }
                            System.Boolean alreadySorted = false;
                            foreach (FileNode sortedNode in sortedNodes)
                            {
                                if ((sortedNode.Name == node.Name))
                                {
                                    alreadySorted = true;
                                    break;
                                }
                            }
                            if ((alreadySorted != false))
                            {
                                continue;
                            }
                            // Failure of any single append discards the whole result and returns
                            // null.
                            node.Sorter.Append<ItemType>(ref result, new System.Nullable<System.Boolean>(QueryContext.SortAscending), out appendResult, out succeeded);
                            if (!succeeded)
                            {
                                return null;
                            }
                        }
                    }
                    System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>> filterExpression = default(System.Linq.Expressions.Expression<System.Func<ItemType, System.Boolean>>);
                    System.Func<ItemType, System.Boolean> predicate = null;
                    System.Func<ItemType, System.Boolean> combinedPredicate = default(System.Func<ItemType, System.Boolean>);
                    // Reusing ExtraFilterExpression's parameter keeps the joined body bound to one
                    // parameter.
                    System.Linq.Expressions.ParameterExpression filterParameter = ((ExtraFilterExpression != null) ? ExtraFilterExpression.Parameters[0] : ((CachedParameter == null) ? (CachedParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")) : CachedParameter));
                    // A failed BuildFilter returns null even though ordering succeeded.
                    BuildFilter(entry, nameFilter, filterParameter, out filterExpression, out predicate, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                    if ((ExtraFilterExpression != null))
                    {
                        if ((filterExpression != null))
                        {
                            // Only the bodies are joined; both must refer to filterParameter,
                            // which is why it was taken from ExtraFilterExpression above.
                            System.Linq.Expressions.BinaryExpression combinedBody = System.Linq.Expressions.Expression.AndAlso(filterExpression.Body, ExtraFilterExpression.Body);
                            System.Linq.Expressions.ParameterExpression[] combinedParameters = new System.Linq.Expressions.ParameterExpression[1];
                            combinedParameters[0] = filterParameter;
                            filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, System.Boolean>>(combinedBody, combinedParameters);
                            combinedPredicate = (d => (predicate(d) && ExtraFilterFunc(d)));
                        }
                        else
                        {
                            filterExpression = ExtraFilterExpression;
                            predicate = ExtraFilterFunc;
                        }
                    }
                    // No expression means no filtering, regardless of predicate.
                    if ((filterExpression != null))
                    {
                        if (result is System.Linq.IQueryable<ItemType>)
                        {
                            // The queryable test is on the current result, which the sorters may
                            // have replaced.
                            result = ((System.Linq.IQueryable<ItemType>)result).AsQueryable().Where(filterExpression);
                        }
                        else
                        {
                            // combinedPredicate is set only when both filters existed; otherwise
                            // predicate holds the single filter.
                            result = result.Where<ItemType>((combinedPredicate != null) ? combinedPredicate : predicate);
                        }
                    }
                    return result;
                }
            }
            public partial class DateOrderQuery<ItemType> : FileListView4.FileQueryBase<ItemType>
                where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry
            {
                /// <summary>
                /// Name array given to the constructor; Clone passes this same reference on.
                /// </summary>
                protected System.String[] NameFilters = null;
                public DateOrderQuery(System.String[] names)
                {
                    NameFilters = names;
                }
                /// <summary>
                /// The copy shares NameFilters and takes ParameterExpr; nothing else is set by this
                /// method.
                /// </summary>
                public override IQueryCopy Clone()
                {
                    return new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView4.DateOrderQuery<ItemType>(NameFilters)
                                                                                        {ParameterExpr = ParameterExpr
                                                                                        };
                }
            }
        }
    }
}
