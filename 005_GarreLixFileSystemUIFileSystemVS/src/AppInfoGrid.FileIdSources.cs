/*
 * Four record sources over FileRecord15 rows each turn Source into an ordered, filtered sequence
 * for the grid, and their Fetch methods differ only in the string property used as the primary
 * order and in the array of selected column names they read. Fetch first orders Source by that
 * property, ascending or descending per QueryContext.IsAscending. An IQueryable Source gets an
 * expression tree a query provider can translate, and any other source gets a cached delegate. The
 * anchor column's SortRule then extends the ordering, sorts are appended for selected columns not
 * yet applied, and a Where built by BuildPredicate and joined with any PredicateExpression is
 * added last. Each failure sets success to false and returns null, and the LINQ operators added
 * here only run when the result is enumerated.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;

    public partial class AppInfoGrid
    {
        /// <summary>
        /// Record source based upon 'FileRecord15' linq db object, ordered by its first key.
        /// </summary>
        /// <typeparam name="ItemType">Generic type param.</typeparam>
        public partial class EmptyFieldSource<ItemType> : AppInfoGrid.EntryCursor<ItemType>
            where ItemType : FileRecord15
        {
            #region Public Methods (1)

            /// <summary>
            /// Orders the source, applies the column sorts and the filter built for
            /// 'model'.
            /// </summary>
            /// <param name="model">DataContext Model.</param>
            /// <param name="success">Required out bool param.</param>
            /// <returns>IEnumerable based upon 'model'.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> Fetch(FileRecord15 model, out bool success)
            {
                // Orders by __390303800 and reads its selected column names from Keys; the steps
                // below are the same as in the other three Fetch methods.
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> columns;
                FileNode[] appliedColumns;
                bool found;
                AppendResult appendResult;

                // The filter is kept in two forms, an expression for IQueryable results and a
                // delegate for in-memory ones, and the form used is chosen at the end from the
                // shape of result.
                System.Linq.Expressions.Expression<
                    System.Func<ItemType, bool>> filterExpression = null;

                System.Func<ItemType, bool> filterDelegate = null;
                System.Func<ItemType, bool> combinedDelegate = null;
                // One ParameterExpression must appear both inside the sort body and in the
                // lambda's parameter list; Expression.Lambda rejects a body whose parameter is not
                // declared in that list.
                System.Linq.Expressions.ParameterExpression sortParameter;

                // Starts true and only turns false through ApplyChain, Append or BuildPredicate,
                // so callers must check it rather than rely on an exception.
                success = true;

                if (QueryContext.IsAscending)
                {
                    // An IQueryable Source gets the tree d => d.__390303800 so the provider can
                    // translate the ordering. GetMethod finds that property's parameterless getter
                    // on FileRecord15 under public and non-public instance flags, and a null
                    // lookup would make Expression.Property throw. C# evaluates arguments left to
                    // right, so sortParameter is assigned before the array that reuses it is
                    // built.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderBy(
                            System.Linq.Queryable.AsQueryable(Source),

                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___390303800",

                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }
                            ));
                    else
                        result = System.Linq.Enumerable.OrderBy(
                            Source,

                           ascendingSelector ?? (ascendingSelector = SelectFirstKey)
                            );
                }
                else
                {
                    // Same accessor lookup and key as the ascending branch; only OrderByDescending
                    // changes, so the two branches must name the same property to keep the grid
                    // consistent.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderByDescending(
                            System.Linq.Queryable.AsQueryable(Source),
                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___390303800",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }

                            ));
                    else
                        result = System.Linq.Enumerable.OrderByDescending(
                            Source,

                           descendingSelector ?? (descendingSelector = SelectFirstKeyDescending)
                            );
                }

                // The anchor column's sort is applied first.
                if (QueryContext.AnchorColumn != null)
                {
                    // result is passed by ref so the anchor's SortRule can replace it with a
                    // longer ordering; a false success abandons the whole fetch and returns null.
                    QueryContext.AnchorColumn.SortRule.ApplyChain<ItemType>(ref result, out success);
                    if (!success) return null;
                }
                // With Keys null or empty no column sorts are appended, but Keys is still handed
                // to BuildPredicate below.
                if (Keys != null && Keys.Length > 0)
                {
                    // Keeps the QueryContext.Columns whose Name is in Keys; Enumerable.Contains on
                    // strings uses ordinal, case-sensitive equality, so "Name" and "name" do not
                    // match.
                    columns = System.Linq.Enumerable.Where(QueryContext.Columns, MatchesSelectedName);

                    // Columns whose sort is already in force are skipped by Name. For Keys
                    // {"A","B"} with an applied column named "A", only B's sort is appended.
                    appliedColumns = QueryContext.AppliedColumns;
                    foreach (FileNode column in columns)
                    {
                        // Anchor columns and the columns of anchor tables are skipped.
                        if ((column.IsAnchor) || (column.Parent != null && column.Parent.IsAnchor))
                            continue;
                        // Reset for every column, because a true left over from the previous
                        // column would wrongly skip this one.
                        found = false;
                        // Linear scan, so the work grows with selected columns times applied
                        // columns.
                        foreach (FileNode appliedColumn in appliedColumns)
                            if (appliedColumn.Name == column.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!(found))
                        {
                            // Every appended sort uses the grid's single direction from
                            // IsAscending, and Append may replace result through ref.
                            column.SortRule.Append(
            ref result,
            new bool?(QueryContext.IsAscending),
            out appendResult,
            out success);
                            // The first failing column ends the fetch; sorts appended before it
                            // are dropped with result.
                            if (!success)
                                return null;
                        }
                    }
                }

                // Linq Query Expression.
                filterExpression = null;
                // Cleared again before BuildPredicate fills them, so nothing from the sort phase
                // reaches the filter step.
                filterDelegate = null;
                combinedDelegate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Reusing PredicateExpression's own parameter lets its body and the built filter
                // body share one parameter when they are joined below.
                if (PredicateExpression != null)
                    parameter = PredicateExpression.Parameters[0];
                else
                {
                    // Created once and kept on the instance, so later fetches without a predicate
                    // reuse the same parameter object.
                    if (RootParameter == null)
                        RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = RootParameter;
                }
                // Receives the shared parameter so its filter body can refer to it; a null
                // filterExpression is treated below as no column filter.
                BuildPredicate(
                    // Db Linq Class Model.
            model,
                    // Selected columns of this dbobject.
                    Keys,
                    parameter,
                    out filterExpression,
                    out filterDelegate,
                    out success);

                // Error found, return.
                if (!success) return default(System.Collections.Generic.IEnumerable<ItemType>);

                // Three outcomes follow: both filters joined with AndAlso, the external predicate
                // alone, or the built filter alone when no PredicateExpression exists.
                if (PredicateExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // The bodies are joined under the one parameter chosen above; with two
                        // different ParameterExpression instances the new lambda would hold an
                        // unbound parameter.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            PredicateExpression.Body)
                            , new System.Linq.Expressions.ParameterExpression[] { parameter });

                        // In-memory twin of the joined expression; && short-circuits, so
                        // PredicateDelegate only runs for items the column filter accepts.
                        combinedDelegate = (item) =>
                            {
                                return (filterDelegate(item) && PredicateDelegate(item)
                                   );
                            };
                    }
                    else
                    {
                        // With no column filter the external predicate is used alone, in both
                        // expression and delegate form.
                        filterExpression = PredicateExpression;
                        filterDelegate = PredicateDelegate;
                    }
                }

                // With neither filter present the ordered sequence is returned as it stands.
                if (filterExpression != null)
                {
                    // An IQueryable keeps the expression so the provider can translate the filter;
                    // otherwise the combined delegate is used when it exists, else filterDelegate.
                    result = (result is System.Linq.IQueryable<ItemType>)
                        ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)result, filterExpression)
                        : System.Linq.Enumerable.Where<ItemType>(result, combinedDelegate ?? filterDelegate);
                }
                // Still deferred: ordering and filtering happen when the caller enumerates result.
                return result;
            }

            #endregion Public Methods

            #region Private Methods (3)
            /// <summary>
            /// Static fields of a generic class exist once per closed ItemType, so each record type
            /// caches its own selector delegates, created on first use by the ??= pattern in Fetch.
            /// </summary>
            private static System.Func<ItemType, string> ascendingSelector;
            private static System.Func<ItemType, string> descendingSelector;


            /// <summary>
            /// Key selector for the in-memory ascending order; it reads the same property the
            /// expression tree names.
            /// </summary>
            private static string SelectFirstKey(ItemType d) {
            var t = d.__390303800; return t;
            }

            /// <summary>
            /// Returns the same key as SelectFirstKey, because OrderByDescending itself reverses
            /// the order.
            /// </summary>
            private static string SelectFirstKeyDescending(ItemType d) {
            var t = d.__390303800; return t;
            }

            /// <summary>
            /// Filter for QueryContext.Columns; Fetch only calls it once Keys is known to be
            /// non-null and non-empty.
            /// </summary>
            private bool MatchesSelectedName(FileNode d) {
            return System.Linq.Enumerable.Contains(Keys, d.Name);
            }

            #endregion Private Methods
        }

        /// <summary>
        /// Record source based upon 'FileRecord15' linq db object, ordered by its second key.
        /// </summary>
        /// <typeparam name="ItemType">Generic type param.</typeparam>
        public class FileIdKeySource<ItemType>
            : AppInfoGrid.EntryCursor<ItemType>
                where ItemType : FileRecord15
        {
            #region Private Fields (2)

            /// <summary>
            /// Cached per closed ItemType and filled on the first in-memory fetch; a delegate is
            /// then not rebuilt from the method group on every call.
            /// </summary>
            private static System.Func<ItemType, string> ascendingSelector;
            private static System.Func<ItemType, string> descendingSelector;

            #endregion Private Fields

            #region Protected Fields (1)

            /// <summary>
            /// Names of the selected columns.
            /// </summary>
            protected string[] SelectedNames = null;

            #endregion Protected Fields

            #region Public Constructors (1)

            /// <summary>
            /// Constructor 'FileIdKeySource'.
            /// </summary>
            /// <param name="selectedNames">Names of the selected columns.</param>
            public FileIdKeySource(string[] selectedNames)
            {
                // Stores the array reference as given; null or empty skips the column-sort step in
                // Fetch but is still passed to BuildPredicate.
                SelectedNames = selectedNames;
            }

            #endregion Public Constructors

            #region Public Methods (2)

            /// <summary>
            /// Creates a copy of this source.
            /// </summary>
            /// <returns>The copy.</returns>
            public override IQueryCopy Clone()
            {
                // Carries over only SelectedNames and ParameterExpr; the array is shared by
                // reference, so changing its elements affects both copies.
                return new FileIdKeySource<ItemType>(SelectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            /// <summary>
            /// Orders the source, applies the column sorts and the filter built for
            /// 'model'.
            /// </summary>
            /// <param name="model">DataContext Model.</param>
            /// <param name="success">Required out bool param.</param>
            /// <returns>IEnumerable based upon 'model'.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> Fetch(FileRecord15 model, out bool success)
            {
                // Orders by __616637907 and reads its selected names from SelectedNames; otherwise
                // the steps match EmptyFieldSource.Fetch.
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> columns;
                FileNode[] appliedColumns;
                bool found;
                AppendResult appendResult;

                System.Linq.Expressions.Expression<
                    System.Func<ItemType, bool>> filterExpression = null;

                System.Func<ItemType, bool> filterDelegate = null;
                System.Func<ItemType, bool> combinedDelegate = null;
                // Shared by the sort lambda's body and its parameter list, which must be the same
                // ParameterExpression instance.
                System.Linq.Expressions.ParameterExpression sortParameter;

                success = true;

                // Direction comes from QueryContext alone; the same flag is later passed to every
                // appended column sort.
                if (QueryContext.IsAscending)
                {
                    // A queryable Source is sorted through d => d.__616637907 built from the
                    // getter found by reflection; the getter's name must match a parameterless
                    // instance property of FileRecord15 returning string, or the expression calls
                    // throw.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderBy(
                            System.Linq.Queryable.AsQueryable(Source),

                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___616637907",

                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }
                            ));
                    else
                        result = System.Linq.Enumerable.OrderBy(
                            Source,

                           ascendingSelector ?? (ascendingSelector = SelectSecondKey)
                            );
                }
                else
                {
                    // Descending twin of the branch above, using the same getter and the same
                    // cached-selector pattern.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderByDescending(
                            System.Linq.Queryable.AsQueryable(Source),
                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___616637907",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }

                            ));
                    else
                        result = System.Linq.Enumerable.OrderByDescending(
                            Source,

                           descendingSelector ?? (descendingSelector = SelectSecondKeyDescending)
                            );
                }

                // The anchor column's sort is applied first.
                if (QueryContext.AnchorColumn != null)
                {
                    // The anchor's SortRule may replace result through ref; failure returns null
                    // with success false.
                    QueryContext.AnchorColumn.SortRule.ApplyChain<ItemType>(ref result, out success);
                    if (!success) return null;
                }
                // Column sorts are only considered when at least one name was selected.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    // MatchesSelectedName keeps columns whose Name occurs in SelectedNames,
                    // compared ordinally.
                    columns = System.Linq.Enumerable.Where(QueryContext.Columns, MatchesSelectedName);

                    // Names already present in AppliedColumns are not sorted a second time.
                    appliedColumns = QueryContext.AppliedColumns;
                    foreach (FileNode column in columns)
                    {
                        // Anchor columns and the columns of anchor tables are skipped.
                        if ((column.IsAnchor) || (column.Parent != null && column.Parent.IsAnchor))
                            continue;
                        found = false;
                        // Breaks at the first name match; one matching applied column is enough to
                        // skip.
                        foreach (FileNode appliedColumn in appliedColumns)
                            if (appliedColumn.Name == column.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!(found))
                        {
                            // Appends this column's sort in the grid's current direction; result
                            // may be replaced through ref.
                            column.SortRule.Append(
            ref result,
            new bool?(QueryContext.IsAscending),
            out appendResult,
            out success);
                            // A failed append stops the fetch and returns null instead of a partly
                            // sorted result.
                            if (!success)
                                return null;
                        }
                    }
                }

                // Linq Query Expression.
                filterExpression = null;
                filterDelegate = null;
                combinedDelegate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // The parameter is taken from PredicateExpression when there is one, so joining
                // bodies below keeps a single bound parameter.
                if (PredicateExpression != null)
                    parameter = PredicateExpression.Parameters[0];
                else
                {
                    // Lazily created and kept on the instance for later calls.
                    if (RootParameter == null)
                        RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = RootParameter;
                }
                // Builds the column filter for model from SelectedNames over the chosen parameter;
                // success false returns null.
                BuildPredicate(
                    // Db Linq Class Model.
            model,
                    // Selected columns of this dbobject.
                    SelectedNames,
                    parameter,
                    out filterExpression,
                    out filterDelegate,
                    out success);

                // Error found, return.
                if (!success) return default(System.Collections.Generic.IEnumerable<ItemType>);

                // When an external predicate exists it is merged with, or stands in for, the built
                // filter.
                if (PredicateExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // AndAlso of the two bodies under one parameter; both sides must refer to
                        // the same ParameterExpression.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            PredicateExpression.Body)
                            , new System.Linq.Expressions.ParameterExpression[] { parameter });

                        // Delegate form of the same conjunction for sequences that are not
                        // IQueryable.
                        combinedDelegate = (item) =>
                            {
                                return (filterDelegate(item) && PredicateDelegate(item)
                                   );
                            };
                    }
                    else
                    {
                        // Only the external predicate applies here.
                        filterExpression = PredicateExpression;
                        filterDelegate = PredicateDelegate;
                    }
                }

                // Skipped entirely when no filter of either kind exists.
                if (filterExpression != null)
                {
                    // The form is picked from the current result, which the anchor and column
                    // sorts may have replaced, not from Source.
                    result = (result is System.Linq.IQueryable<ItemType>)
                        ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)result, filterExpression)
                        : System.Linq.Enumerable.Where<ItemType>(result, combinedDelegate ?? filterDelegate);
                }
                // Returned unevaluated; enumeration runs the sort and the filter.
                return result;
            }

            #endregion Public Methods

            #region Private Methods (3)

            /// <summary>
            /// In-memory key selector matching the property named in the expression tree.
            /// </summary>
            private static string SelectSecondKey(ItemType d) {
            var t = d.__616637907; return t;
            }

            /// <summary>
            /// Identical key to SelectSecondKey; the descending operator supplies the reversal.
            /// </summary>
            private static string SelectSecondKeyDescending(ItemType d) {
            var t = d.__616637907; return t;
            }

            /// <summary>
            /// Used only after Fetch has checked SelectedNames is non-null and non-empty.
            /// </summary>
            private bool MatchesSelectedName(FileNode d) {
            return System.Linq.Enumerable.Contains(SelectedNames, d.Name);
            }

            #endregion Private Methods
        }

        /// <summary>
        /// Record source based upon 'FileRecord15' linq db object, ordered by its third key.
        /// </summary>
        /// <typeparam name="ItemType">Generic type param.</typeparam>
        public class FileIdRankSource<ItemType>
            : AppInfoGrid.EntryCursor<ItemType>
                where ItemType : FileRecord15
        {
            #region Private Fields (2)

            /// <summary>
            /// One pair of cached selectors per closed ItemType, filled on first use.
            /// </summary>
            private static System.Func<ItemType, string> ascendingSelector;
            private static System.Func<ItemType, string> descendingSelector;

            #endregion Private Fields

            #region Protected Fields (1)

            /// <summary>
            /// Names of the selected columns.
            /// </summary>
            protected string[] SelectedNames = null;

            #endregion Protected Fields

            #region Public Constructors (1)

            /// <summary>
            /// Constructor 'FileIdRankSource'.
            /// </summary>
            /// <param name="selectedNames">Names of the selected columns.</param>
            public FileIdRankSource(string[] selectedNames)
            {
                // Keeps the caller's array; no copy is made.
                SelectedNames = selectedNames;
            }

            #endregion Public Constructors

            #region Public Methods (2)

            /// <summary>
            /// Creates a copy of this source.
            /// </summary>
            /// <returns>The copy.</returns>
            public override IQueryCopy Clone()
            {
                // Copies the names array reference and ParameterExpr only; other state of this
                // source is not set by the initializer.
                return new FileIdRankSource<ItemType>(SelectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            /// <summary>
            /// Orders the source, applies the column sorts and the filter built for
            /// 'model'.
            /// </summary>
            /// <param name="model">DataContext Model.</param>
            /// <param name="success">Required out bool param.</param>
            /// <returns>IEnumerable based upon 'model'.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> Fetch(FileRecord15 model, out bool success)
            {
                // Orders by __1507389540 and reads SelectedNames; the sequence of steps is that of
                // the other Fetch methods.
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> columns;
                FileNode[] appliedColumns;
                bool found;
                AppendResult appendResult;

                System.Linq.Expressions.Expression<
                    System.Func<ItemType, bool>> filterExpression = null;

                System.Func<ItemType, bool> filterDelegate = null;
                System.Func<ItemType, bool> combinedDelegate = null;
                // Assigned inside the Property call's argument list and then reused in the
                // lambda's parameter array.
                System.Linq.Expressions.ParameterExpression sortParameter;

                // Default outcome; only failures of the later steps change it.
                success = true;

                if (QueryContext.IsAscending)
                {
                    // A queryable Source is sorted through d => d.__1507389540, whose getter is
                    // looked up by name on FileRecord15; the lambda is typed Func<ItemType,
                    // string>, so that property must be a string.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderBy(
                            System.Linq.Queryable.AsQueryable(Source),

                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___1507389540",

                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }
                            ));
                    else
                        result = System.Linq.Enumerable.OrderBy(
                            Source,

                           ascendingSelector ?? (ascendingSelector = SelectThirdKey)
                            );
                }
                else
                {
                    // Same expression and accessor as the ascending branch, applied with
                    // OrderByDescending.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderByDescending(
                            System.Linq.Queryable.AsQueryable(Source),
                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___1507389540",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }

                            ));
                    else
                        result = System.Linq.Enumerable.OrderByDescending(
                            Source,

                           descendingSelector ?? (descendingSelector = SelectThirdKeyDescending)
                            );
                }

                // The anchor column's sort is applied first.
                if (QueryContext.AnchorColumn != null)
                {
                    // The anchor sort chain is applied before any selected-column sort; a failure
                    // ends the fetch with null.
                    QueryContext.AnchorColumn.SortRule.ApplyChain<ItemType>(ref result, out success);
                    if (!success) return null;
                }
                // A null or empty SelectedNames skips the column loop.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    // Selected columns come from QueryContext.Columns in its own order, not in the
                    // order of SelectedNames.
                    columns = System.Linq.Enumerable.Where(QueryContext.Columns, MatchesSelectedName);

                    // Read once before the loop and compared by Name against each candidate
                    // column.
                    appliedColumns = QueryContext.AppliedColumns;
                    foreach (FileNode column in columns)
                    {
                        // Anchor columns and the columns of anchor tables are skipped.
                        if ((column.IsAnchor) || (column.Parent != null && column.Parent.IsAnchor))
                            continue;
                        // Per-column flag, reset so one column's match does not leak into the
                        // next.
                        found = false;
                        foreach (FileNode appliedColumn in appliedColumns)
                            if (appliedColumn.Name == column.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!(found))
                        {
                            // Extends the ordering with this column's sort in the grid's
                            // direction; Append may replace result through ref.
                            column.SortRule.Append(
            ref result,
            new bool?(QueryContext.IsAscending),
            out appendResult,
            out success);
                            // The first failing column ends the fetch with null.
                            if (!success)
                                return null;
                        }
                    }
                }

                // Linq Query Expression.
                filterExpression = null;
                filterDelegate = null;
                combinedDelegate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Sharing PredicateExpression's parameter keeps the joined lambda bound to one
                // parameter.
                if (PredicateExpression != null)
                    parameter = PredicateExpression.Parameters[0];
                else
                {
                    // RootParameter is built once and reused when no external predicate exists.
                    if (RootParameter == null)
                        RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = RootParameter;
                }
                // Column filter for model over SelectedNames and the shared parameter; a null
                // filterExpression means no column filter.
                BuildPredicate(
                    // Db Linq Class Model.
            model,
                    // Selected columns of this dbobject.
                    SelectedNames,
                    parameter,
                    out filterExpression,
                    out filterDelegate,
                    out success);

                // Error found, return.
                if (!success) return default(System.Collections.Generic.IEnumerable<ItemType>);

                // Merges the external predicate with the built filter, or uses it alone when
                // BuildPredicate produced none.
                if (PredicateExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // Joined with AndAlso under the single chosen parameter.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            PredicateExpression.Body)
                            , new System.Linq.Expressions.ParameterExpression[] { parameter });

                        // Delegate counterpart of the joined expression; PredicateDelegate runs
                        // only where filterDelegate returns true.
                        combinedDelegate = (item) =>
                            {
                                return (filterDelegate(item) && PredicateDelegate(item)
                                   );
                            };
                    }
                    else
                    {
                        // Without a column filter the external predicate is used in both forms.
                        filterExpression = PredicateExpression;
                        filterDelegate = PredicateDelegate;
                    }
                }

                // No Where is added when both filters are absent.
                if (filterExpression != null)
                {
                    // An IQueryable result keeps the expression for translation; other results use
                    // combinedDelegate when set, else filterDelegate.
                    result = (result is System.Linq.IQueryable<ItemType>)
                        ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)result, filterExpression)
                        : System.Linq.Enumerable.Where<ItemType>(result, combinedDelegate ?? filterDelegate);
                }
                // Deferred result; nothing is read from Source until it is enumerated.
                return result;
            }

            #endregion Public Methods

            #region Private Methods (3)

            /// <summary>
            /// In-memory key selector for the ascending order over __1507389540.
            /// </summary>
            private static string SelectThirdKey(ItemType d) {
            var t = d.__1507389540; return t;
            }

            /// <summary>
            /// Returns the same key as SelectThirdKey, because OrderByDescending reverses the order
            /// on its own.
            /// </summary>
            private static string SelectThirdKeyDescending(ItemType d) {
            var t = d.__1507389540; return t;
            }

            /// <summary>
            /// Ordinal, case-sensitive membership test of a column's Name in SelectedNames.
            /// </summary>
            private bool MatchesSelectedName(FileNode d) {
            return System.Linq.Enumerable.Contains(SelectedNames, d.Name);
            }

            #endregion Private Methods
        }

        /// <summary>
        /// Record source based upon 'FileRecord15' linq db object, ordered by its fourth key.
        /// </summary>
        /// <typeparam name="ItemType">Generic type param.</typeparam>
        public class FileIdCountSource<ItemType> : AppInfoGrid.EntryCursor<ItemType>
            where ItemType : FileRecord15
        {
            #region Private Fields (2)

            /// <summary>
            /// Cached per closed ItemType, so FileIdCountSource&lt;A&gt; and
            /// FileIdCountSource&lt;B&gt; keep separate delegates.
            /// </summary>
            private static System.Func<ItemType, string> ascendingSelector;
            private static System.Func<ItemType, string> descendingSelector;

            #endregion Private Fields

            #region Protected Fields (1)

            /// <summary>
            /// Names of the selected columns.
            /// </summary>
            protected string[] SelectedNames = null;

            #endregion Protected Fields

            #region Public Constructors (1)

            /// <summary>
            /// Constructor 'FileIdCountSource'.
            /// </summary>
            /// <param name="selectedNames">Names of the selected columns.</param>
            public FileIdCountSource(string[] selectedNames)
            {
                // Stores the caller's array reference; null is accepted and only disables column
                // sorts.
                SelectedNames = selectedNames;
            }

            #endregion Public Constructors

            #region Public Methods (2)

            /// <summary>
            /// Creates a copy of this source.
            /// </summary>
            /// <returns>The copy.</returns>
            public override IQueryCopy Clone()
            {
                // The copy shares the SelectedNames array and takes ParameterExpr; other state of
                // this source is not set by the initializer.
                return new FileIdCountSource<ItemType>(SelectedNames)
                {
                    ParameterExpr = this.ParameterExpr
                };
            }

            /// <summary>
            /// Orders the source, applies the column sorts and the filter built for
            /// 'model'.
            /// </summary>
            /// <param name="model">DataContext Model.</param>
            /// <param name="success">Required out bool param.</param>
            /// <returns>IEnumerable based upon 'model'.</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> Fetch(FileRecord15 model, out bool success)
            {
                // Orders by __285682996 and reads SelectedNames, with the same order, anchor,
                // column and filter steps as the other sources.
                System.Collections.Generic.IEnumerable<ItemType> result;
                System.Collections.Generic.IEnumerable<FileNode> columns;
                FileNode[] appliedColumns;
                bool found;
                AppendResult appendResult;

                System.Linq.Expressions.Expression<
                    System.Func<ItemType, bool>> filterExpression = null;

                System.Func<ItemType, bool> filterDelegate = null;
                System.Func<ItemType, bool> combinedDelegate = null;
                // Must be the same ParameterExpression in the sort body and the lambda parameters,
                // which is why it is captured in the argument list.
                System.Linq.Expressions.ParameterExpression sortParameter;

                success = true;

                // The grid's single direction flag picks the primary order here and is reused for
                // every appended column sort.
                if (QueryContext.IsAscending)
                {
                    // An IQueryable Source sorts through d => d.__285682996 built from its
                    // reflected getter; a getter of another name or return type would make the
                    // expression calls throw.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderBy(
                            System.Linq.Queryable.AsQueryable(Source),

                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___285682996",

                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }
                            ));
                    else
                        result = System.Linq.Enumerable.OrderBy(
                            Source,

                           ascendingSelector ?? (ascendingSelector = SelectFourthKey)
                            );
                }
                else
                {
                    // Descending form of the same expression and accessor.
                    if (Source is System.Linq.IQueryable<ItemType>)

                        result = System.Linq.Queryable.OrderByDescending(
                            System.Linq.Queryable.AsQueryable(Source),
                            System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, string>>(
                            (System.Linq.Expressions.MemberExpression)
                            System.Linq.Expressions.MemberExpression.Property(

                            sortParameter
                            = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d")
                            , typeof(FileRecord15).GetMethod("get___285682996",
                            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null,
                            System.Type.EmptyTypes, null)
                            ),
                            new System.Linq.Expressions.ParameterExpression[] { sortParameter }

                            ));
                    else
                        result = System.Linq.Enumerable.OrderByDescending(
                            Source,

                           descendingSelector ?? (descendingSelector = SelectFourthKeyDescending)
                            );
                }

                // The anchor column's sort is applied first.
                if (QueryContext.AnchorColumn != null)
                {
                    // result may be replaced by the anchor's sort chain; failure returns null.
                    QueryContext.AnchorColumn.SortRule.ApplyChain<ItemType>(ref result, out success);
                    if (!success) return null;
                }
                // A null or empty SelectedNames skips the column loop.
                if (SelectedNames != null && SelectedNames.Length > 0)
                {
                    // Candidate columns are those whose Name occurs in SelectedNames.
                    columns = System.Linq.Enumerable.Where(QueryContext.Columns, MatchesSelectedName);

                    // Applied columns are matched by Name to avoid sorting a column twice.
                    appliedColumns = QueryContext.AppliedColumns;
                    foreach (FileNode column in columns)
                    {
                        // Anchor columns and the columns of anchor tables are skipped.
                        if ((column.IsAnchor) || (column.Parent != null && column.Parent.IsAnchor))
                            continue;
                        found = false;
                        // Scans every applied column until one has the same Name.
                        foreach (FileNode appliedColumn in appliedColumns)
                            if (appliedColumn.Name == column.Name)
                            {
                                found = true;
                                break;
                            }

                        if (!(found))
                        {
                            // Appends this column's sort with the grid's direction, through ref on
                            // result.
                            column.SortRule.Append(
            ref result,
            new bool?(QueryContext.IsAscending),
            out appendResult,
            out success);
                            // Any failed append ends the fetch with null.
                            if (!success)
                                return null;
                        }
                    }
                }

                // Linq Query Expression.
                filterExpression = null;
                filterDelegate = null;
                combinedDelegate = null;
                System.Linq.Expressions.ParameterExpression parameter;
                // Taking the predicate's parameter keeps both bodies bound to one parameter when
                // they are joined.
                if (PredicateExpression != null)
                    parameter = PredicateExpression.Parameters[0];
                else
                {
                    // Built once and reused on later fetches when no predicate exists.
                    if (RootParameter == null)
                        RootParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                    parameter = RootParameter;
                }
                // Column filter over SelectedNames and the shared parameter; a failure returns
                // null.
                BuildPredicate(
                    // Db Linq Class Model.
            model,
                    // Selected columns of this dbobject.
                    SelectedNames,
                    parameter,
                    out filterExpression,
                    out filterDelegate,
                    out success);

                // Error found, return.
                if (!success) return default(System.Collections.Generic.IEnumerable<ItemType>);

                // Combines the external predicate with the built filter, or uses it alone.
                if (PredicateExpression != null)
                {
                    if (filterExpression != null)
                    {
                        // AndAlso under the one shared parameter so the new lambda is fully bound.
                        filterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(
                            filterExpression.Body,
                            PredicateExpression.Body)
                            , new System.Linq.Expressions.ParameterExpression[] { parameter });

                        // Delegate version for in-memory results; short-circuit evaluation skips
                        // PredicateDelegate once filterDelegate rejects an item.
                        combinedDelegate = (item) =>
                            {
                                return (filterDelegate(item) && PredicateDelegate(item)
                                   );
                            };
                    }
                    else
                    {
                        // Predicate alone in both forms when no column filter was built.
                        filterExpression = PredicateExpression;
                        filterDelegate = PredicateDelegate;
                    }
                }

                // With no filter of either kind, result goes back only ordered.
                if (filterExpression != null)
                {
                    // Queryable results get the expression filter and others the delegate,
                    // preferring combinedDelegate.
                    result = (result is System.Linq.IQueryable<ItemType>)
                        ? System.Linq.Queryable.Where((System.Linq.IQueryable<ItemType>)result, filterExpression)
                        : System.Linq.Enumerable.Where<ItemType>(result, combinedDelegate ?? filterDelegate);
                }
                // Still deferred until enumerated by the caller.
                return result;
            }

            #endregion Public Methods

            #region Private Methods (3)

            /// <summary>
            /// Ascending in-memory key, read from the same property as the expression tree.
            /// </summary>
            private static string SelectFourthKey(ItemType d) {
            var t = d.__285682996; return t;
            }

            /// <summary>
            /// Same key as SelectFourthKey; OrderByDescending provides the reversal.
            /// </summary>
            private static string SelectFourthKeyDescending(ItemType d) {
            var t = d.__285682996; return t;
            }

            /// <summary>
            /// Fetch calls this only after checking that SelectedNames is non-null and non-empty.
            /// </summary>
            private bool MatchesSelectedName(FileNode d) {
            return System.Linq.Enumerable.Contains(SelectedNames, d.Name);
            }

            #endregion Private Methods
        }
    }
}
