/*
 * Builds sorted and filtered LINQ queries over file entries for FileListView, with one nested
 * query class per sort key. The three Enumerate overrides order Source by one property read
 * through an AudioRecord cast. They then let QueryContext's SortNode chain further sorting, and
 * add a sort for each selected, non-excluded column that is not a key node. Next they get a filter
 * from BuildPredicate, join it with FilterExpression or FilterPredicate when those exist, and
 * apply it as an expression tree for IQueryable sources or as a delegate otherwise. A failed step
 * makes Enumerate return null with succeeded false; otherwise the query comes back unexecuted, and
 * Clone makes a new instance that shares the names array and ParameterExpr.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class FileListView : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class NullableFlagOrdering<ItemType> : FileListView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Builds the query in a fixed order: primary sort, SortNode chain, extra column sorts,
            /// then the filter. LINQ defers execution, so no entry is read here; the caller runs
            /// the query when it enumerates the result.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> query = null;
                IEnumerable<FileNode> declarGenColsQuery;
                FileNode[] columnsFirst;
                bool columnsExists;
                AppendResult itemOrderClause0;

                // Each later sorter or BuildPredicate call overwrites succeeded, so its final
                // value is the outcome of the last step that ran.
                succeeded = true;

                // QueryContext.IsAscending sets the direction of the primary sort, and the same
                // flag is passed to every appended column sort below.
                if (QueryContext.IsAscending)
                {
                    // An IQueryable source gets Queryable.OrderBy, so the key lambda stays an
                    // expression tree a provider can translate; any other source falls to
                    // Enumerable.OrderBy with a compiled delegate.
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        query = 
(this.Source as System.Linq.IQueryable<ItemType>).OrderBy(d => ((IFileEntry)(d as AudioRecord)).NullableFlag)
;
                    }
                    else
                    {
                        query = 
this.Source.OrderBy(d => ((IFileEntry)(d as AudioRecord)).NullableFlag)
;
                    }
                }
                else
                {
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        query = 
(this.Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => ((IFileEntry)(d as AudioRecord)).NullableFlag)
;
                    }
                    else
                    {
                        query = 
this.Source.OrderByDescending(d => ((IFileEntry)(d as AudioRecord)).NullableFlag)
;
                    }
                }

                // A non-null SortNode lets its Sorter extend the ordered query in place through
                // the ref argument; a failure stops the build before any filter is added.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.ApplyChain<ItemType>(ref query, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }

                // Extra sort columns are the QueryContext.AllNodes whose Name is in selectedNames;
                // a null or empty names array skips this whole step.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    declarGenColsQuery = 
QueryContext.AllNodes
;
                    columnsFirst = 
 QueryContext.KeyNodes;
                    // Contains on the string array uses default string equality, so names must
                    // match exactly, including case.
                    declarGenColsQuery = declarGenColsQuery.Where(d =>
                           selectedNames.Contains(d.Name)
                        );
                    foreach (var column in declarGenColsQuery)
                    {
                        // A column is skipped when it or its direct parent is excluded; the check
                        // goes up one parent level and no further.
                        if (column.IsExcluded || (column.ParentNode != null && column.ParentNode.IsExcluded))
                        {
                        }
                        else
                        {
                            columnsExists = false;

                            // Key nodes are left out by name. Example: with selectedNames
                            // {"A","B"} and a key node named "B", only column A gets an appended
                            // sort.
                            foreach (var cObj in columnsFirst)
                            {
                                if (cObj.Name == column.Name) 
                                {
                                    columnsExists = true;
                                    break;
                                }
                            }

                            if (!columnsExists)
                            {
                                // Append adds this column to the ordering in the same direction as
                                // the primary sort; a failure returns null at once, leaving later
                                // columns unprocessed.
                                column.Sorter.Append<ItemType>(ref query, QueryContext.IsAscending, out 
                                itemOrderClause0, out succeeded);
                                if (!succeeded)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> whereExpr1 = null;System.Func<ItemType, bool> predicate2=null;
                System.Func<ItemType, bool> combinedPredicate = null;
System.Linq.Expressions.ParameterExpression whereParam =  null;
// The filter parameter must be the very ParameterExpression that FilterExpression's body uses,
// because AndAlso below merges both bodies under one lambda parameter; a separate object named d
// would leave an unbound parameter.
if (FilterExpression!=null)
{
    whereParam =  FilterExpression.Parameters[0];
}
else
{
    // Without a FilterExpression, the parameter field is created once, typed to ItemType and named
    // d, and reused on later calls.
    if (parameter == null)
    {
        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
    }
    whereParam = parameter;
}
// BuildPredicate returns both an expression form and a delegate form of the filter for entry and
// selectedNames, with the expression written over whereParam.
BuildPredicate(entry,selectedNames, 
whereParam, out whereExpr1, out predicate2, out succeeded);

if (!succeeded)
{
    return null;
}

// When a FilterExpression exists, it is joined with the built filter: the bodies under AndAlso for
// queryables and the delegates with && for in-memory sources. If BuildPredicate gave no
// expression, FilterExpression and FilterPredicate are used alone.
if (FilterExpression != null)
{
    if (whereExpr1 != null)
    {
        System.Linq.Expressions.BinaryExpression bin = System.Linq.Expressions.Expression.AndAlso(whereExpr1.Body,FilterExpression.Body);
        whereExpr1 = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                    bin
                                    , 
                                    new System.Linq.Expressions.ParameterExpression[] {whereParam}
                                    );
        // The lambda captures predicate2 and calls FilterPredicate only for items that predicate2
        // accepts, matching the short-circuit of AndAlso.
        combinedPredicate = (d) => predicate2(d) && FilterPredicate(d);
    }
    else
    {
        whereExpr1 = FilterExpression;
        predicate2 = FilterPredicate;
    }
}


System.Collections.Generic.IEnumerable<ItemType> dataToReturn;
// A null whereExpr1 means there is no filter of any kind, so the sorted query is returned
// unchanged.
if (whereExpr1 != null)
{
    // The Where overload follows the runtime type of the sorted query: queryables take the
    // expression tree; other sources take combinedPredicate when two filters were merged, and
    // predicate2 otherwise.
    if (query is System.Linq.IQueryable<ItemType>)
    {
        query = (query as System.Linq.IQueryable<ItemType>).Where(whereExpr1);
    }
    else
    {
        query = query.Where(
        (combinedPredicate != null)?combinedPredicate:predicate2
        );
    }
}
  dataToReturn = query;

                return dataToReturn; 
            }
        }
    }


    public partial class FileListView : System.Windows.DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Query that orders entries by BoolFlag, then runs the same SortNode, column-sort and
        /// filter steps as the other orderings.
        /// </summary>
        public class BoolFlagOrdering<ItemType> : FileListView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Names of the columns for the extra sorts, also passed to BuildPredicate; null or
            /// empty means no extra sorts.
            /// </summary>
            protected string[] selectedNames = null;

            public BoolFlagOrdering(string[] names)
            {
                // The array is kept by reference, so later changes the caller makes to its
                // elements are seen by this query.
                this.selectedNames = names;
            }

            /// <summary>
            /// The copy shares the same selectedNames array, and the object initializer sets
            /// ParameterExpr after the constructor has run.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new BoolFlagOrdering<ItemType>(this.selectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            /// <summary>
            /// Same pipeline as the NullableFlag ordering, keyed on BoolFlag; a null return with
            /// succeeded false means a sorter or BuildPredicate step failed.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> query = null;
                IEnumerable<FileNode> declarGenColsQuery;
                FileNode[] columnsFirst;
                bool columnsExists;
                AppendResult itemOrderClause0;

                succeeded = true;

                // Ascending and descending differ only in OrderBy versus OrderByDescending; the
                // key and the source-type check are the same.
                if (QueryContext.IsAscending)
                {
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        query = 
(this.Source as System.Linq.IQueryable<ItemType>).OrderBy(d => ((IFileEntry)(d as AudioRecord)).BoolFlag)
;
                    }
                    else
                    {
                        query = 
this.Source.OrderBy(d => ((IFileEntry)(d as AudioRecord)).BoolFlag)
;
                    }
                }
                else
                {
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        query = 
(this.Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => ((IFileEntry)(d as AudioRecord)).BoolFlag)
;
                    }
                    else
                    {
                        query = 
this.Source.OrderByDescending(d => ((IFileEntry)(d as AudioRecord)).BoolFlag)
;
                    }
                }

                if (QueryContext.SortNode != null)
                {
                    // ApplyChain may replace query through ref, so every later step works on the
                    // chained result, not on the first OrderBy.
                    QueryContext.SortNode.Sorter.ApplyChain<ItemType>(ref query, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }

                if (selectedNames != null && selectedNames.Length > 0)
                {
                    declarGenColsQuery = 
QueryContext.AllNodes
;
                    columnsFirst = 
 QueryContext.KeyNodes;
                    declarGenColsQuery = declarGenColsQuery.Where(d =>
                           selectedNames.Contains(d.Name)
                        );
                    foreach (var column in declarGenColsQuery)
                    {
                        // Excluded columns fall through the empty branch and add nothing to the
                        // ordering.
                        if (column.IsExcluded || (column.ParentNode != null && column.ParentNode.IsExcluded))
                        {
                        }
                        else
                        {
                            columnsExists = false;

                            // The inner loop stops at the first key node with a matching Name;
                            // columnsExists is reset for each outer column.
                            foreach (var cObj in columnsFirst)
                            {
                                if (cObj.Name == column.Name) 
                                {
                                    columnsExists = true;
                                    break;
                                }
                            }

                            if (!columnsExists)
                            {
                                column.Sorter.Append<ItemType>(ref query, QueryContext.IsAscending, out 
                                itemOrderClause0, out succeeded);
                                if (!succeeded)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> whereExpr1 = null;System.Func<ItemType, bool> predicate2=null;
                System.Func<ItemType, bool> combinedPredicate = null;
System.Linq.Expressions.ParameterExpression whereParam =  null;
// Taking the parameter from FilterExpression lets BuildPredicate write its expression over the
// same parameter object, which the AndAlso merge needs.
if (FilterExpression!=null)
{
    whereParam =  FilterExpression.Parameters[0];
}
else
{
    if (parameter == null)
    {
        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
    }
    whereParam = parameter;
}
BuildPredicate(entry,selectedNames, 
whereParam, out whereExpr1, out predicate2, out succeeded);

if (!succeeded)
{
    return null;
}

// Both forms of the filter are combined together, so queryable and in-memory sources apply the
// same condition.
if (FilterExpression != null)
{
    if (whereExpr1 != null)
    {
        System.Linq.Expressions.BinaryExpression bin = System.Linq.Expressions.Expression.AndAlso(whereExpr1.Body,FilterExpression.Body);
        whereExpr1 = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                    bin
                                    , 
                                    new System.Linq.Expressions.ParameterExpression[] {whereParam}
                                    );
        combinedPredicate = (d) => predicate2(d) && FilterPredicate(d);
    }
    else
    {
        whereExpr1 = FilterExpression;
        predicate2 = FilterPredicate;
    }
}


System.Collections.Generic.IEnumerable<ItemType> dataToReturn;
if (whereExpr1 != null)
{
    // Only the expression is used for queryables and only a delegate for other sources; each form
    // must hold the full filter on its own.
    if (query is System.Linq.IQueryable<ItemType>)
    {
        query = (query as System.Linq.IQueryable<ItemType>).Where(whereExpr1);
    }
    else
    {
        query = query.Where(
        (combinedPredicate != null)?combinedPredicate:predicate2
        );
    }
}
  dataToReturn = query;

                return dataToReturn; 
            }
        }
    }


    public partial class FileListView : System.Windows.DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Query that orders entries by IsReadOnly, followed by the shared SortNode, column-sort
        /// and filter steps.
        /// </summary>
        public class ReadOnlyOrdering<ItemType> : FileListView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Selected column names for extra sorts and for BuildPredicate; a null or empty array
            /// adds no extra sorts.
            /// </summary>
            protected string[] selectedNames = null;

            public ReadOnlyOrdering(string[] names)
            {
                this.selectedNames = names;
            }

            /// <summary>
            /// The clone carries the names array and ParameterExpr; the initializer runs after the
            /// constructor.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new ReadOnlyOrdering<ItemType>(this.selectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            /// <summary>
            /// Keyed on IsReadOnly; otherwise the steps and the null-on-failure contract match the
            /// other Enumerate overrides.
            /// </summary>
            public override System.Collections.Generic.IEnumerable<ItemType> Enumerate(GarreLix.FileSystem.Data.FileSystemVShellDB.IFileEntry entry, out bool succeeded)
            {
                System.Collections.Generic.IEnumerable<ItemType> query = null;
                IEnumerable<FileNode> declarGenColsQuery;
                FileNode[] columnsFirst;
                bool columnsExists;
                AppendResult itemOrderClause0;

                succeeded = true;

                // The primary sort is set before SortNode and column sorts, so those later steps
                // build on this ordering.
                if (QueryContext.IsAscending)
                {
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        query = 
(this.Source as System.Linq.IQueryable<ItemType>).OrderBy(d => ((IFileEntry)(d as AudioRecord)).IsReadOnly)
;
                    }
                    else
                    {
                        query = 
this.Source.OrderBy(d => ((IFileEntry)(d as AudioRecord)).IsReadOnly)
;
                    }
                }
                else
                {
                    if (this.Source is System.Linq.IQueryable<ItemType>)
                    {
                        query = 
(this.Source as System.Linq.IQueryable<ItemType>).OrderByDescending(d => ((IFileEntry)(d as AudioRecord)).IsReadOnly)
;
                    }
                    else
                    {
                        query = 
this.Source.OrderByDescending(d => ((IFileEntry)(d as AudioRecord)).IsReadOnly)
;
                    }
                }

                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.ApplyChain<ItemType>(ref query, out succeeded);
                    if (!succeeded)
                    {
                        return null;
                    }
                }

                // Only columns that are named in selectedNames, are not excluded and are not key
                // nodes get an appended sort, each in the IsAscending direction.
                if (selectedNames != null && selectedNames.Length > 0)
                {
                    declarGenColsQuery = 
QueryContext.AllNodes
;
                    columnsFirst = 
 QueryContext.KeyNodes;
                    declarGenColsQuery = declarGenColsQuery.Where(d =>
                           selectedNames.Contains(d.Name)
                        );
                    foreach (var column in declarGenColsQuery)
                    {
                        if (column.IsExcluded || (column.ParentNode != null && column.ParentNode.IsExcluded))
                        {
                        }
                        else
                        {
                            columnsExists = false;

                            foreach (var cObj in columnsFirst)
                            {
                                if (cObj.Name == column.Name) 
                                {
                                    columnsExists = true;
                                    break;
                                }
                            }

                            if (!columnsExists)
                            {
                                column.Sorter.Append<ItemType>(ref query, QueryContext.IsAscending, out 
                                itemOrderClause0, out succeeded);
                                if (!succeeded)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> whereExpr1 = null;System.Func<ItemType, bool> predicate2=null;
                System.Func<ItemType, bool> combinedPredicate = null;
System.Linq.Expressions.ParameterExpression whereParam =  null;
// The parameter choice must come before BuildPredicate, since the built expression is written over
// whereParam.
if (FilterExpression!=null)
{
    whereParam =  FilterExpression.Parameters[0];
}
else
{
    if (parameter == null)
    {
        parameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType),"d");
    }
    whereParam = parameter;
}
BuildPredicate(entry,selectedNames, 
whereParam, out whereExpr1, out predicate2, out succeeded);

if (!succeeded)
{
    return null;
}

// With no FilterExpression, the result of BuildPredicate is applied unchanged.
if (FilterExpression != null)
{
    if (whereExpr1 != null)
    {
        System.Linq.Expressions.BinaryExpression bin = System.Linq.Expressions.Expression.AndAlso(whereExpr1.Body,FilterExpression.Body);
        whereExpr1 = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                    bin
                                    , 
                                    new System.Linq.Expressions.ParameterExpression[] {whereParam}
                                    );
        combinedPredicate = (d) => predicate2(d) && FilterPredicate(d);
    }
    else
    {
        whereExpr1 = FilterExpression;
        predicate2 = FilterPredicate;
    }
}


System.Collections.Generic.IEnumerable<ItemType> dataToReturn;
// When neither BuildPredicate nor FilterExpression gives an expression, the query keeps only its
// sorting.
if (whereExpr1 != null)
{
    if (query is System.Linq.IQueryable<ItemType>)
    {
        query = (query as System.Linq.IQueryable<ItemType>).Where(whereExpr1);
    }
    else
    {
        query = query.Where(
        (combinedPredicate != null)?combinedPredicate:predicate2
        );
    }
}
  // The returned query is still deferred; sorting and filtering run each time the caller
  // enumerates it.
  dataToReturn = query;

                return dataToReturn; 
            }
        }
    }


    public partial class FileListView : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class IntKeyOrdering<ItemType> : FileListView.FileQueryBase<ItemType> where ItemType : IFileEntry
        {
            /// <summary>
            /// Column names for this ordering's extra sorts; null or empty means none.
            /// </summary>
            protected string[] selectedNames = null;

            /// <summary>
            /// The constructor stores the array reference; no copy is made.
            /// </summary>
            public IntKeyOrdering(string[] names)
            {
                this.selectedNames = names;
            }

            /// <summary>
            /// The clone shares selectedNames with this instance and receives ParameterExpr through
            /// the object initializer.
            /// </summary>
            public override GarreLix.FileSystem.UI.FileSystemVShellDB.IQueryCopy Clone()
            {
                return new IntKeyOrdering<ItemType>(this.selectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }
        }
    }
}
