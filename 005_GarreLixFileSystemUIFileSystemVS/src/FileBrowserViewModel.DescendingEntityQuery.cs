/*
 * Builds the file browser query whose records are first ordered by the __411199474 property of
 * ShareInfoB, then refined by further sorters and finally filtered. QueryRecords runs its stages
 * in a fixed order: the base ordering, the context's SortNode sorter, an Append for each selected
 * node that is not already active, and then the predicate from BuildPredicate joined with the
 * inherited FilterExpression. While Source is an IQueryable, every stage keeps the sequence as an
 * IQueryable so the query provider can translate it; otherwise compiled delegates run in memory.
 * If any stage reports failure, the method stops and returns null.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBrowserViewModel
    {
        /// <summary>
        /// Query variant that is configured only by the node names passed to its constructor;
        /// everything else comes from EntityQuery and QueryContext.
        /// </summary>
        public class DescendingEntityQuery<ItemType> : FileBrowserViewModel.EntityQuery<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB
        {
            /// <summary>
            /// May be null or empty, which skips the selected-node sort step; it is still passed to
            /// BuildPredicate in either case.
            /// </summary>
            protected string[] SelectedNames = null;


            public DescendingEntityQuery(string[] selectedNames)
            {
                SelectedNames = selectedNames;
            }
            public override IQueryCopy Clone()
            {
                // The clone shares the same names array, because only the reference is passed, and
                // it carries over ParameterExpr; no other instance state is set on it here.
                return new DescendingEntityQuery<ItemType>(SelectedNames) { ParameterExpr = this.ParameterExpr };
            }

            public override System.Collections.Generic.IEnumerable<ItemType> QueryRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB share, out bool succeeded)
            {
                // Starts as true so that a query whose optional stages all run without failing
                // reports success.
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> tempcompanyCodenotasDtos;
                if (QueryContext.IsAscending)
                {
                    // For a queryable source the key selector is built as an expression tree so
                    // the provider can translate the ordering. The getter is looked up by
                    // reflection, and Lambda<Func<ItemType,string>> requires that property to be
                    // string-typed, otherwise the call throws.
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> tempQuery2 =
                            (System.Linq.Queryable.AsQueryable<ItemType>(Source));
                        System.Linq.Expressions.ParameterExpression tempParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        tempcompanyCodenotasDtos = System.Linq.Queryable.OrderBy(
                                tempQuery2,
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(

                                    System.Linq.Expressions.Expression.Property(tempParameter,
                                        typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB)
                                            .GetMethod("get___411199474",
                                                System.Reflection.BindingFlags.NonPublic |
                                                System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.Instance, null,
                                                new System.Type[] {}, null)), tempParameter));
                    }
                    else
                    {
                        // An in-memory source is ordered with a compiled lambda on the same
                        // property.
                        tempcompanyCodenotasDtos = System.Linq.Enumerable.OrderBy(
                            Source,
                            (ItemType d) => d.__411199474);
                    }
                }
                else
                {
                    // Same construction as the ascending branch, but with OrderByDescending.
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> tempQuery2 =
                            (System.Linq.Queryable.AsQueryable<ItemType>(Source));
                        System.Linq.Expressions.ParameterExpression tempParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        tempcompanyCodenotasDtos = System.Linq.Queryable.OrderByDescending(
                                tempQuery2,
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(

                                    System.Linq.Expressions.Expression.Property(tempParameter,
                                        typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB)
                                            .GetMethod("get___411199474",
                                                System.Reflection.BindingFlags.NonPublic |
                                                System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.Instance, null,
                                                new System.Type[] {}, null)), tempParameter));
                    }
                    else
                    {
                        tempcompanyCodenotasDtos = System.Linq.Enumerable.OrderByDescending(
                            Source,
                            (ItemType d) => d.__411199474);
                    }
                }
                // SortNode is optional. ApplyTo may replace the sequence through the ref argument,
                // and if it reports failure the partially built sequence is discarded.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.ApplyTo<ItemType>(ref tempcompanyCodenotasDtos,
                        out succeeded);
                    if (!succeeded) return null;
                }

                // Example: SelectedNames is {"A","B"} and ActiveNodes already contains a node
                // named "A". Only B's sorter is appended, provided that B and its parent are not
                // ignored. Every node in AllNodes whose name matches is visited, so two nodes that
                // share a name each append.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode>
                        tempDirtyUI8;
                    tempDirtyUI8 = System.Linq.Enumerable.Where(QueryContext.AllNodes, (FileNode d) => System.Linq.Enumerable.Contains(SelectedNames, d.Name));
                    // Nodes are matched against this array by Name only, not by reference.
                    FileNode[] tempPropertyInfoArray = QueryContext.ActiveNodes;

                    foreach (var tempPropertyInfo1 in tempDirtyUI8)
                    {
                        if (tempPropertyInfo1.IsIgnored || tempPropertyInfo1.Parent != null && tempPropertyInfo1.Parent.IsIgnored)//忽略添加Property
                        {
                            continue;
                        }
                        bool tempFound = false;
                        foreach (var tempPropertyInfo in tempPropertyInfoArray)
                        {
                            if (tempPropertyInfo.Name == tempPropertyInfo1.Name)
                            {
                                tempFound = true;
                                break;
                            }
                        }
                        if (!tempFound)
                        {
                            // Append uses the same direction as the base ordering. Its
                            // AppendResult output is not used here.
                            tempPropertyInfo1.Sorter.Append(ref tempcompanyCodenotasDtos, QueryContext.IsAscending, out AppendResult tempPropertyInfo2, out succeeded);
                            if (!succeeded) return null;
                        }

                    }
                }
                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> tempWhere;
                System.Func<ItemType, bool> tempWhere2 = null;
                {
                    tempWhere = null;
                    tempWhere2 = null;
                    System.Linq.Expressions.ParameterExpression tempParameter;
                    // The predicate must be built on the very ParameterExpression used by
                    // FilterExpression, because their bodies are later joined under one lambda.
                    // When there is no filter, a parameter is created once and kept in the
                    // parameter field for later calls.
                    if (FilterExpression != null) tempParameter = FilterExpression.Parameters[0];
                    else tempParameter = parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter;
                    // BuildPredicate returns the predicate in two forms: an expression for
                    // providers and a delegate for in-memory sequences. Either may be null when
                    // there is nothing to filter.
                    BuildPredicate(share, this.SelectedNames, tempParameter, out tempWhere, out tempWhere2, out succeeded);
                    if (!succeeded) return null;
                }
                if (FilterExpression != null)
                {
                    if (tempWhere != null)
                    {
                        System.Linq.Expressions.ParameterExpression tempParameter = tempWhere.Parameters[0];
                        // The combined lambda reuses tempWhere's parameter. This is valid only
                        // when that parameter is the same object FilterExpression uses, which the
                        // parameter choice above arranges.
                        tempWhere = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(tempWhere.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { tempParameter });
                        // The old delegate is copied into its own local first. If the lambda
                        // captured tempWhere2 directly, it would call itself after the
                        // reassignment below and recurse without end.
                        System.Func<ItemType, bool> tempBaseWhere = tempWhere2;
                        tempWhere2 = (ItemType d) => tempBaseWhere(d) && this.FilterPredicate(d);

                    }
                    else
                    {
                        // When there is no predicate of its own, the inherited filter is used
                        // unchanged in both forms.
                        tempWhere = FilterExpression;
                        tempWhere2 = FilterPredicate;
                    }
                }
                if (tempWhere != null)
                {
                    // The sorted sequence is tested, not Source. A sorter stage may have turned it
                    // into a plain enumerable, and in that case the delegate form is applied
                    // instead of the expression.
                    if (tempcompanyCodenotasDtos is System.Linq.IQueryable<ItemType>)
                    {
                        tempcompanyCodenotasDtos = System.Linq.Queryable.Where(
                            ((System.Linq.IQueryable<ItemType>)tempcompanyCodenotasDtos), tempWhere);
                    }
                    else
                    {
                        tempcompanyCodenotasDtos = System.Linq.Enumerable.Where(tempcompanyCodenotasDtos, tempWhere2);
                    }
                }
                return tempcompanyCodenotasDtos;
            }
        }
        

    }
}
