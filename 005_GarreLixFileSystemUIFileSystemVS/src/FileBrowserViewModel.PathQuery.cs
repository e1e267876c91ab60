/*
 * Builds the file browser query whose records are first ordered by Label, then refined by further
 * sorters and finally filtered. QueryRecords runs its stages in a fixed order: the Label ordering,
 * the context's SortNode sorter, an Append for each selected node that is not yet active, and then
 * a predicate from BuildPredicate merged with the inherited FilterExpression. As long as the
 * sequence stays an IQueryable, the ordering and filtering are built as expression trees;
 * otherwise compiled delegates run in memory. Any stage that reports failure ends the method with
 * a null result.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBrowserViewModel
    {
        public class PathQuery<ItemType> : FileBrowserViewModel.EntityQuery<ItemType> where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB
        {
            /// <summary>
            /// A null or empty array turns off the selected-node sort step, but the array is still
            /// given to BuildPredicate.
            /// </summary>
            protected string[] SelectedNames = null;


            public PathQuery(string[] selectedNames)
            {
                SelectedNames = selectedNames;
            }
            public override IQueryCopy Clone()
            {
                // The names array is shared by reference with the clone, and ParameterExpr is the
                // only other state set on it here.
                return new PathQuery<ItemType>(SelectedNames) { ParameterExpr = this.ParameterExpr };
            }

            public override System.Collections.Generic.IEnumerable<ItemType> QueryRecords(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB share, out bool succeeded)
            {
                succeeded = true;
                System.Collections.Generic.IEnumerable<ItemType> tempcompanyCodenotasDtos;
                if (QueryContext.IsAscending)
                {
                    // Label's getter is found by reflection and wrapped in a string-typed lambda,
                    // so a provider such as LINQ to SQL can translate the ordering.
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
                                            .GetMethod("get_Label",
                                                System.Reflection.BindingFlags.NonPublic |
                                                System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.Instance, null,
                                                new System.Type[] {}, null)), tempParameter));
                    }
                    else
                    {
                        // An in-memory source is ordered by Label with a compiled lambda.
                        tempcompanyCodenotasDtos = System.Linq.Enumerable.OrderBy(
                            Source,
                            (ItemType d) => d.Label);
                    }
                }
                else
                {
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        System.Linq.IQueryable<ItemType> tempQuery2 =
                            (System.Linq.Queryable.AsQueryable<ItemType>(Source));
                        System.Linq.Expressions.ParameterExpression tempParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                        // Mirror of the ascending branch, using OrderByDescending.
                        tempcompanyCodenotasDtos = System.Linq.Queryable.OrderByDescending(
                                tempQuery2,
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(

                                    System.Linq.Expressions.Expression.Property(tempParameter,
                                        typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB)
                                            .GetMethod("get_Label",
                                                System.Reflection.BindingFlags.NonPublic |
                                                System.Reflection.BindingFlags.Public |
                                                System.Reflection.BindingFlags.Instance, null,
                                                new System.Type[] {}, null)), tempParameter));
                    }
                    else
                    {
                        tempcompanyCodenotasDtos = System.Linq.Enumerable.OrderByDescending(
                            Source,
                            (ItemType d) => d.Label);
                    }
                }
                if (QueryContext.SortNode != null)
                {
                    // ApplyTo can swap the sequence through ref. If it reports failure, the method
                    // returns null instead of a partly sorted result.
                    QueryContext.SortNode.Sorter.ApplyTo<ItemType>(ref tempcompanyCodenotasDtos,
                        out succeeded);
                    if (!succeeded) return null;
                }

                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    System.Collections.Generic.IEnumerable<FileNode>
                        tempDirtyUI8;
                    // Example: SelectedNames is {"Size","Date"} and ActiveNodes holds a node named
                    // "Size". Only Date's sorter is appended, and only if neither that node nor
                    // its parent is ignored. Matching is by Name, so every node in AllNodes with a
                    // selected name is considered.
                    tempDirtyUI8 = System.Linq.Enumerable.Where(QueryContext.AllNodes, (FileNode d) => System.Linq.Enumerable.Contains(SelectedNames, d.Name));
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
                            // The appended sort follows the same direction as the Label ordering.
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
                    // Using FilterExpression's own parameter lets the two predicate bodies be
                    // joined without an unbound parameter. Otherwise a parameter is created once
                    // and kept in the parameter field.
                    if (FilterExpression != null) tempParameter = FilterExpression.Parameters[0];
                    else tempParameter = parameter == null ? parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : parameter;
                    // BuildPredicate supplies both an expression form and a delegate form of the
                    // predicate; a null predicate means there is no extra filter.
                    BuildPredicate(share, this.SelectedNames, tempParameter, out tempWhere, out tempWhere2, out succeeded);
                    if (!succeeded) return null;
                }
                if (FilterExpression != null)
                {
                    if (tempWhere != null)
                    {
                        System.Linq.Expressions.ParameterExpression tempParameter = tempWhere.Parameters[0];
                        tempWhere = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(tempWhere.Body, FilterExpression.Body), new System.Linq.Expressions.ParameterExpression[] { tempParameter });
                        // This copy is needed because the new lambda would otherwise capture
                        // tempWhere2 itself and call itself after the assignment.
                        System.Func<ItemType, bool> tempBaseWhere = tempWhere2;
                        tempWhere2 = (ItemType d) => tempBaseWhere(d) && this.FilterPredicate(d);

                    }
                    else
                    {
                        // The inherited filter alone is used when there is no predicate of its
                        // own.
                        tempWhere = FilterExpression;
                        tempWhere2 = FilterPredicate;
                    }
                }
                if (tempWhere != null)
                {
                    // The check is made on the current sequence rather than on Source, since the
                    // sorters may have produced a plain enumerable, and then only the delegate
                    // form can be applied.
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
