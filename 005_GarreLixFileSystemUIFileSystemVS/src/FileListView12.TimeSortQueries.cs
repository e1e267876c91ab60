/*
 * Builds the ordered and filtered item sequence for the file list view's sort queries. Each
 * BuildQuery orders Source by one key read through FileEntry15, ascending when
 * QueryContext._566407612 is true and descending otherwise, using an expression tree when Source
 * is IQueryable and a delegate otherwise. It then lets QueryContext._909329986 rewrite the
 * sequence, appends projections for requested names missing from QueryContext.__1125584296, and
 * applies the filter from _147161953, AND-ed with __1510851633 when that is set. A step that
 * reports failure makes BuildQuery return null with success false; FileItemQuery only holds its
 * columns and copies itself.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    #region StubBLLDBProvider 
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Reflection;
    using System.Windows;
    using GarreLix.FileSystem.Data;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using GarreLix.FileSystem.UI;
    

    #pragma warning disable 1591    

    public partial class FileListView12 : DependencyObject, IPagedDocument
    {
        #region Queries
        /// <summary>
        /// Query ordered by size
        /// </summary>
        public partial class SizeSortQuery<ItemType> : FileListView12.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Run
            #pragma warning restore 1591
            /// <summary>
            /// Execute current query
            /// </summary>
            /// <param name="source">Source Data Soupce</param>
            /// <param name="success">Gets a value indicating whether data is loaded successfully</param>
            /// <returns>Ordered and filtered items</returns>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry source, out bool success)
            {
                #region Variables Declaration
                #pragma warning restore 1591
                // items is the one sequence every stage below rebinds, so each later stage works
                // on the result of the one before it.
                IEnumerable<ItemType> items;
                IEnumerable<FileNode> projections;
                FileNode[] ordered;
                bool found;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined;
                ParameterExpression parameter;
                #pragma warning disable 1591
                #endregion

                #region Start
                // success is given a value up front so the out parameter is assigned even when the
                // optional stages below are skipped; later calls overwrite it.
                success = true;/* Optimistic workflow */
                #endregion

                #region Body
                #region Fill
                // The same flag is passed to Append further down, so appended projections follow
                // the direction chosen here.
                if (QueryContext._566407612)
                {
                    // An IQueryable source gets an expression tree, so its provider receives the
                    // key selector as data rather than as an opaque delegate.
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = Source.AsQueryable<ItemType>();
                        ParameterExpression param = ParameterExpression.Parameter(typeof(ItemType), "d");
                        // Reads the key through the getter that reflection finds on IFileEntry,
                        // with non-public members allowed; TypeAs mirrors the `as` cast in the
                        // delegate branch so both branches read the same key.
                        MemberExpression member = Expression.Property(Expression.TypeAs(param, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1918805074", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null));
                        // The key is long?, so entries without a value still sort: with keys
                        // {null, 5, 2}, LINQ to Objects orders ascending as null, 2, 5 and
                        // descending as 5, 2, null.
                        Expression<Func<ItemType, long?>> keySelector = Expression.Lambda<Func<ItemType, long?>>(member, new ParameterExpression[] { param });
                        items = queryable.OrderBy(keySelector);
                    }
                    else
                    {
                        // Going through object lets the `as` test apply whatever ItemType is; the
                        // value is then read through IFileEntry.
                        items = Source.OrderBy((ItemType d) => ((IFileEntry)((object)d as FileEntry15)).__1918805074);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = Source.AsQueryable<ItemType>();
                        ParameterExpression param = ParameterExpression.Parameter(typeof(ItemType), "d");
                        MemberExpression member = Expression.Property(Expression.TypeAs(param, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get___1918805074", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null));
                        Expression<Func<ItemType, long?>> keySelector = Expression.Lambda<Func<ItemType, long?>>(member, new ParameterExpression[] { param });
                        items = queryable.OrderByDescending(keySelector);
                    }
                    else
                    {
                        items = Source.OrderByDescending((ItemType d) => ((IFileEntry)((object)d as FileEntry15)).__1918805074);
                    }
                }
                #endregion

                #region Calculations
                #pragma warning restore 1591
                
                // Перед загрузкой
                if (QueryContext._909329986 != null) {
                // The sequence is passed by ref, so this call may replace it; failure ends the
                // query before any projection or filter is added.
                QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);

                if (!success) {
                return null;
                }
                }
                // Разбор прочих проекций
                if(FilterNames != null && FilterNames.Length > 0) {
                #pragma warning disable 1591

                // projections is deferred and keeps the order of nodes, e.g. FilterNames {"A","C"}
                // over nodes A, B, C yields A then C; a name repeated in nodes yields that node
                // twice.
                FileNode[] nodes = QueryContext._976691184;
                projections = from d in nodes where FilterNames.Contains(d.Name) select d;

                ordered = QueryContext.__1125584296;

                foreach (FileNode p in projections) {

                // A node is skipped when it or its direct _426120368 has _213761316 set; only that
                // one level is checked.
                if (p._213761316 || (p._426120368 != null && (p._426120368)._213761316)) continue;
                found = false;

                // Linear scan with case-sensitive name equality: with ordered {A} and projections
                // A, C, only C reaches Append.
                foreach (FileNode t in ordered) {
                if (t.Name == p.Name) {
                found = true;
                break;
                }
                }

                if (!found) {
                // Append may replace items by ref; a failure here abandons the whole query,
                // including projections not yet visited.
                p._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out success);
                if (!success) {
                return null;
                }
                }
                }
                }
                #pragma warning restore 1591
                
                filterExpression = null;
                predicate = null;
                combined = null;
                // The filter must bind the same ParameterExpression as __1510851633's body, or the
                // AndAlso lambda below would hold an unbound variable and fail to compile.
                if (__1510851633 != null) parameter = __1510851633.Parameters[0];
                else {
                // When there is no external filter, one parameter is created and kept in
                // _1860837233, so every later run on this instance reuses it.
                if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                parameter = _1860837233;
                }
                #pragma warning disable 1591

                // _147161953 supplies both forms of the filter, an expression for queryable
                // sequences and a delegate for in-memory ones, built on the parameter chosen
                // above.
                _147161953(source, FilterNames, parameter, out filterExpression, out predicate, out success);
                
                if(!success) {
                return null;
                }

                if (__1510851633 != null) {
                if (filterExpression != null) {
                // AndAlso short-circuits, so __1510851633's condition is evaluated only for items
                // that already pass the first filter.
                filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), new ParameterExpression[] { parameter });
                // The delegate mirrors the merged expression for sequences that are not
                // IQueryable, with the same left-to-right short-circuit.
                combined = (d => 
                predicate(d)
                &&
                __1488656347(d)
                );
                }
                else {
                // With no filter of its own, the external expression and its delegate are used as
                // they are.
                filterExpression = __1510851633;
                predicate = __1488656347;
                }
                }
                // The type is tested on items, not Source, because the earlier stages may have
                // turned a queryable sequence into a plain one; combined is taken when both
                // filters exist, predicate otherwise.
                if (filterExpression != null)
                if (items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where(filterExpression);
                else items = items.Where(combined??predicate);
                #pragma warning restore 1591
                #endregion

                #endregion
                // The LINQ operators applied here are deferred, so ordering and filtering run when
                // the caller enumerates the result.
                return items;
            }
            #endregion
        }

        /// <summary>
        /// Query ordered by change time
        /// </summary>
        public class ChangeTimeSortQuery<ItemType> : FileListView12.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's LastVisit (_380215588).
            protected override string[] SortFields { get { return new[] { "LastVisit" }; } }
            #region Fields
            /// <summary>
            /// Names of projections to add to the result; the array is the one passed in, not a
            /// copy.
            /// </summary>
            protected string[] fileNames = null;
            #endregion

            #region Constructors
            #region Constructor
            /// <summary>
            /// Only stores the reference, so later changes to the caller's array show in this query
            /// and in its clones.
            /// </summary>
            public ChangeTimeSortQuery(string[] names)
            {
                fileNames = names;
            }
            #endregion
            #endregion

            #region Clone
            /// <summary>
            /// The clone shares the same fileNames array and ParameterExpr instance as this query.
            /// </summary>
            public override IQueryCopy CloneQuery() { 
            return new FileListView12.ChangeTimeSortQuery<ItemType>(fileNames) {ParameterExpr = ParameterExpr}; }
            #endregion

            #region Run
            #pragma warning restore 1591
            /// <summary>
            /// Execute current query
            /// </summary>
            /// <param name="source">Source Data Soupce</param>
            /// <param name="success">Gets a value indicating whether data is loaded successfully</param>
            /// <returns>Ordered and filtered items</returns>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry source, out bool success)
            {
                #region Variables Declaration
                #pragma warning disable 1591
                IEnumerable<ItemType> items;
                IEnumerable<FileNode> projections;
                FileNode[] ordered;
                bool found;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined;
                ParameterExpression parameter;
                #pragma warning restore 1591
                #endregion

                #region Start
                // Assigned first so the out parameter has a value on paths that skip every
                // optional stage.
                success = true;/* Optimistic workflow */
                #endregion

                #region Body
                #region Fill
                // Same ascending/descending choice as the size query, with _380215588 as the key.
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = Source.AsQueryable<ItemType>();
                        ParameterExpression param = ParameterExpression.Parameter(typeof(ItemType), "d");
                        // The key getter is found by reflection on IFileEntry, and TypeAs matches
                        // the `as` cast used in the delegate branch.
                        MemberExpression member = Expression.Property(Expression.TypeAs(param, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__380215588", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null));
                        // DateTime? keys order like the long? size keys: with {null, 3 Jan, 1
                        // Jan}, ascending gives null, 1 Jan, 3 Jan.
                        Expression<Func<ItemType, DateTime?>> keySelector = Expression.Lambda<Func<ItemType, DateTime?>>(member, new ParameterExpression[] { param });
                        items = queryable.OrderBy(keySelector);
                    }
                    else
                    {
                        // Boxing to object lets the `as` test compile for any ItemType before the
                        // key is read through IFileEntry.
                        items = Source.OrderBy((ItemType d) => ((IFileEntry)((object)d as FileEntry15))._380215588);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = Source.AsQueryable<ItemType>();
                        ParameterExpression param = ParameterExpression.Parameter(typeof(ItemType), "d");
                        MemberExpression member = Expression.Property(Expression.TypeAs(param, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__380215588", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null));
                        Expression<Func<ItemType, DateTime?>> keySelector = Expression.Lambda<Func<ItemType, DateTime?>>(member, new ParameterExpression[] { param });
                        items = queryable.OrderByDescending(keySelector);
                    }
                    else
                    {
                        items = Source.OrderByDescending((ItemType d) => ((IFileEntry)((object)d as FileEntry15))._380215588);
                    }
                }
                #endregion

                #region Calculations
                #pragma warning restore 1591
                
                // Перед загрузкой
                if (QueryContext._909329986 != null) {
                // May replace items by ref; on failure nothing further is built.
                QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);

                if (!success) {
                return null;
                }
                }
                // Разбор прочих проекций
                if(fileNames != null && fileNames.Length > 0) {
                #pragma warning disable 1591

                // Selection by name keeps the order of nodes; an empty fileNames array skips this
                // whole stage.
                FileNode[] nodes = QueryContext._976691184;
                projections = from d in nodes where fileNames.Contains(d.Name) select d;

                ordered = QueryContext.__1125584296;

                foreach (FileNode p in projections) {

                // Projections flagged _213761316 on themselves or on their direct _426120368 are
                // left out.
                if (p._213761316 || (p._426120368 != null && (p._426120368)._213761316)) continue;
                found = false;

                // Names already in __1125584296 are not appended again; the comparison is
                // case-sensitive.
                foreach (FileNode t in ordered) {
                if (t.Name == p.Name) {
                found = true;
                break;
                }
                }

                if (!found) {
                // Appended in the same direction as the main order; failure returns null at once.
                p._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out success);
                if (!success) {
                return null;
                }
                }
                }
                }
                #pragma warning restore 1591
                
                filterExpression = null;
                predicate = null;
                combined = null;
                // Reusing __1510851633's parameter keeps the merged lambda bound to a single
                // variable.
                if (__1510851633 != null) parameter = __1510851633.Parameters[0];
                else {
                if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                parameter = _1860837233;
                }
                #pragma warning disable 1591

                // This query passes its own fileNames, not FilterNames, to the filter builder.
                _147161953(source, fileNames, parameter, out filterExpression, out predicate, out success);
                
                if(!success) {
                return null;
                }

                if (__1510851633 != null) {
                if (filterExpression != null) {
                // The merged body checks this query's filter first, then the external one.
                filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), new ParameterExpression[] { parameter });
                combined = (d => 
                predicate(d)
                &&
                __1488656347(d)
                );
                }
                else {
                filterExpression = __1510851633;
                predicate = __1488656347;
                }
                }
                // Expression form for queryable results, delegate form otherwise; with no filter
                // expression the sequence is returned only ordered.
                if (filterExpression != null)
                if (items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where(filterExpression);
                else items = items.Where(combined??predicate);
                #pragma warning restore 1591
                #endregion

                #endregion
                // Nothing is enumerated here unless the earlier calls enumerate it themselves.
                return items;
            }
            #endregion
        }

        /// <summary>
        /// Query ordered by last write time
        /// </summary>
        public class WriteTimeSortQuery<ItemType> : FileListView12.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's LastWrite (_1879829469).
            protected override string[] SortFields { get { return new[] { "LastWrite" }; } }
            #region Fields
            /// <summary>
            /// Requested projection names; the constructor's array is kept by reference.
            /// </summary>
            protected string[] fileNames = null;
            #endregion

            #region Constructors
            #region Constructor
            /// <summary>
            /// No null check; a null or empty array makes BuildQuery skip the projection stage.
            /// </summary>
            public WriteTimeSortQuery(string[] names)
            {
                fileNames = names;
            }
            #endregion
            #endregion

            #region Clone
            /// <summary>
            /// Clones share fileNames and ParameterExpr with the original.
            /// </summary>
            public override IQueryCopy CloneQuery() { 
            return new FileListView12.WriteTimeSortQuery<ItemType>(fileNames) {ParameterExpr = ParameterExpr}; }
            #endregion

            #region Run
            #pragma warning restore 1591
            /// <summary>
            /// Execute current query
            /// </summary>
            /// <param name="source">Source Data Soupce</param>
            /// <param name="success">Gets a value indicating whether data is loaded successfully</param>
            /// <returns>Ordered and filtered items</returns>
            public override IEnumerable<ItemType> BuildQuery(IFileEntry source, out bool success)
            {
                #region Variables Declaration
                #pragma warning disable 1591
                IEnumerable<ItemType> items;
                IEnumerable<FileNode> projections;
                FileNode[] ordered;
                bool found;
                AppendResult appendResult;
                Expression<Func<ItemType, bool>> filterExpression;
                Func<ItemType, bool> predicate;
                Func<ItemType, bool> combined;
                ParameterExpression parameter;
                #pragma warning restore 1591
                #endregion

                #region Start
                // Out parameter starts true; each later step that reports success overwrites it.
                success = true;/* Optimistic workflow */
                #endregion

                #region Body
                #region Fill
                // Direction flag shared with Append below; the key here is _1879829469.
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = Source.AsQueryable<ItemType>();
                        ParameterExpression param = ParameterExpression.Parameter(typeof(ItemType), "d");
                        // Same reflective getter lookup as the other sort queries, over
                        // _1879829469.
                        MemberExpression member = Expression.Property(Expression.TypeAs(param, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__1879829469", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null));
                        // Nullable key, so entries without a value sort first ascending and last
                        // descending in LINQ to Objects.
                        Expression<Func<ItemType, DateTime?>> keySelector = Expression.Lambda<Func<ItemType, DateTime?>>(member, new ParameterExpression[] { param });
                        items = queryable.OrderBy(keySelector);
                    }
                    else
                    {
                        // In-memory path: key selected through a delegate after the
                        // object-then-`as` cast.
                        items = Source.OrderBy((ItemType d) => ((IFileEntry)((object)d as FileEntry15))._1879829469);
                    }
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> queryable = Source.AsQueryable<ItemType>();
                        ParameterExpression param = ParameterExpression.Parameter(typeof(ItemType), "d");
                        MemberExpression member = Expression.Property(Expression.TypeAs(param, typeof(FileEntry15)), typeof(IFileEntry).GetMethod("get__1879829469", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null));
                        Expression<Func<ItemType, DateTime?>> keySelector = Expression.Lambda<Func<ItemType, DateTime?>>(member, new ParameterExpression[] { param });
                        items = queryable.OrderByDescending(keySelector);
                    }
                    else
                    {
                        items = Source.OrderByDescending((ItemType d) => ((IFileEntry)((object)d as FileEntry15))._1879829469);
                    }
                }
                #endregion

                #region Calculations
                #pragma warning restore 1591
                
                // Перед загрузкой
                if (QueryContext._909329986 != null) {
                // Failure reported here stops the query before projections or filters are applied.
                QueryContext._909329986._377027632.__1968430632<ItemType>(ref items, out success);

                if (!success) {
                return null;
                }
                }
                // Разбор прочих проекций
                if(fileNames != null && fileNames.Length > 0) {
                #pragma warning disable 1591

                FileNode[] nodes = QueryContext._976691184;
                // Deferred selection of nodes whose Name is in fileNames, in the order of nodes.
                projections = from d in nodes where fileNames.Contains(d.Name) select d;

                ordered = QueryContext.__1125584296;

                foreach (FileNode p in projections) {

                // Skips a node when it, or its direct _426120368, has _213761316 set.
                if (p._213761316 || (p._426120368 != null && (p._426120368)._213761316)) continue;
                found = false;

                // Linear name search over __1125584296; a match means the projection is already
                // present.
                foreach (FileNode t in ordered) {
                if (t.Name == p.Name) {
                found = true;
                break;
                }
                }

                if (!found) {
                // Appends in the same direction as the main order and stops on failure.
                p._377027632.Append<ItemType>(ref items, QueryContext._566407612, out appendResult, out success);
                if (!success) {
                return null;
                }
                }
                }
                }
                #pragma warning restore 1591
                
                filterExpression = null;
                predicate = null;
                combined = null;
                // Parameter shared with __1510851633, or one cached in _1860837233 and reused on
                // later runs.
                if (__1510851633 != null) parameter = __1510851633.Parameters[0];
                else {
                if (_1860837233 == null) _1860837233 = Expression.Parameter(typeof(ItemType), "d");
                parameter = _1860837233;
                }
                #pragma warning disable 1591

                // Builds both forms of this query's filter from fileNames.
                _147161953(source, fileNames, parameter, out filterExpression, out predicate, out success);
                
                if(!success) {
                return null;
                }

                if (__1510851633 != null) {
                if (filterExpression != null) {
                // Both filters merged into one lambda over the shared parameter.
                filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(filterExpression.Body, __1510851633.Body), new ParameterExpression[] { parameter });
                combined = (d => 
                predicate(d)
                &&
                __1488656347(d)
                );
                }
                else {
                // Only the external filter applies, in both forms.
                filterExpression = __1510851633;
                predicate = __1488656347;
                }
                }
                // The form is picked by the runtime type of items after all earlier stages.
                if (filterExpression != null)
                if (items is IQueryable<ItemType>) items = ((IQueryable<ItemType>)items).Where(filterExpression);
                else items = items.Where(combined??predicate);
                #pragma warning restore 1591
                #endregion

                #endregion
                // Returns the deferred sequence; null is returned only on the failure paths above.
                return items;
            }
            #endregion
        }

        /// <summary>
        /// Query over the file items of the selected columns
        /// </summary>
        public partial class FileItemQuery<ItemType> : FileListView12.FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            #region Properties
            /// <summary>
            /// A fixed label string, the same for every instance.
            /// </summary>
            public override string Label
            {
                get { return "_1438249024"; }
            }
            #endregion

            #region Fields
            /// <summary>
            /// FileNode entries handed in at construction, held by reference.
            /// </summary>
            protected FileNode[] columns = null;
            #endregion

            #region Constructors
            #region Constructor
            /// <summary>
            /// Stores the array as given; nothing else is set up here.
            /// </summary>
            public FileItemQuery(FileNode[] names)
            {
                columns = names;
            }
            #endregion
            #endregion

            #region Clone
            /// <summary>
            /// The clone shares the columns array and ParameterExpr with this query.
            /// </summary>
            public override IQueryCopy CloneQuery() { 
            return new FileListView12.FileItemQuery<ItemType>(columns) {ParameterExpr = ParameterExpr}; }
            #endregion
        }
        #endregion

    }
#pragma warning restore 1591

    #endregion
}
