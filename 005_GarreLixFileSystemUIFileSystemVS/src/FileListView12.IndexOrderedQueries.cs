/*
 * Builds paged file-entry queries for FileListView12: each query type turns its Source into an
 * ordered, field-loaded and filtered sequence. BuildFileQuery orders by one FileEntry15 property
 * in the direction in QueryContext.SortAscending, lets QueryContext.SortField's handler continue
 * that sort, and asks handlers of requested, not yet loaded, non-computed fields to append. It
 * then combines the condition from BuildCondition with any FilterExpression and applies it with
 * Where. Any stage reporting failure ends the call with null and ProcessingSucceed false.
 * IQueryable sources get expression trees so the provider can translate them, and plain sequences
 * get compiled delegates.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Linq;
    using System.Windows;

    public partial class FileListView12 : DependencyObject, IPagedDocument
    {
        #region Statement based data operation
        /// <summary>
        /// An object data source controller: use to query entries ordered by their read-only state.
        /// </summary>
        public partial class NameFilter<ItemType>
            : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsReadOnly (IsReadOnly).
            protected override string[] SortFields { get { return new[] { "IsReadOnly" }; } }
            /// <summary>
            /// Obtain a collection of data entries from the specified data source instance
            /// </summary>
            /// <param name="Instance">A data entry instance</param>
            /// <param name="ProcessingSucceed">Indicate if the process has succeeded.</param>
            /// <returns>The collection of data entries</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildFileQuery(IFileEntry Instance, out bool ProcessingSucceed)
            {
                // Holds the query as it grows; each stage reassigns it, so the order of the stages
                // below is the order they are composed in.
                System.Collections.Generic.IEnumerable<ItemType> dataSource;
                // The primary order is by IsReadOnly; items are cast to FileEntry15, so every item
                // must be one, or the key selector meets a null when it is evaluated.
                if (QueryContext.SortAscending == true)
                {
                    // The IQueryable overload keeps the ordering as an expression so a query
                    // provider can translate it; otherwise Enumerable.OrderBy sorts in memory.
                    if (Source is IQueryable<ItemType>)
                        dataSource = (Source as IQueryable<ItemType>).OrderBy(d => (d as FileEntry15).IsReadOnly);
                    else
                        dataSource = Source.OrderBy(d => (d as FileEntry15).IsReadOnly);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        dataSource = (Source as IQueryable<ItemType>).OrderByDescending(d => (d as FileEntry15).IsReadOnly);
                    else
                        dataSource = Source.OrderByDescending(d => (d as FileEntry15).IsReadOnly);
                }
                // Starts as true so that, with no sort field, no fields to load and a successful
                // BuildCondition, the call reports success.
                ProcessingSucceed = true;
                if (QueryContext.SortField != null)
                {
                    // dataSource goes in by ref so the handler can replace it with a
                    // further-sorted sequence; on failure the partial query is dropped and null is
                    // returned.
                    QueryContext.SortField.Handler.ContinueSort(ref dataSource, out ProcessingSucceed);
                    if(ProcessingSucceed == false)
                        return null;
                }
                // A null or empty fileNames skips loading entirely and goes straight to filtering.
                if(fileNames != null && fileNames.Length > 0)
                {
                    FileNode[] fieldMetaTable = QueryContext.AllFields;
                    // The loop walks AllFields filtered by name, so appends follow AllFields order
                    // and not fileNames order; a name repeated in fileNames still matches each
                    // field once, and a name with no entry in AllFields is ignored.
                    foreach (var fieldInfo in fieldMetaTable.Where(d => fileNames.Contains(d.Name)))
                    {
                        // A computed field, or one built on a computed base field, is skipped,
                        // since it has nothing to append.
                        if (fieldInfo.IsComputed || fieldInfo.BaseField != null && fieldInfo.BaseField.IsComputed)
                            continue;
                        bool loadField = false;
                        // Linear scan by name over LoadedFields; a field already present there is
                        // not appended again.
                        foreach (var fieldMeta in QueryContext.LoadedFields)
                            if (fieldMeta.Name == fieldInfo.Name)
                            {
                                loadField = true;
                                break;
                            }
                        if (loadField == false)
                        {
                            AppendResult retVal;
                            // Passes the current sort direction so the appended part follows it.
                            // Example: fileNames {"Size","Name"} with Name already loaded and Size
                            // neither loaded nor computed calls Append once, for Size.
                            fieldInfo.Handler.Append(ref dataSource, QueryContext.SortAscending, out retVal, out ProcessingSucceed);
                            if(ProcessingSucceed == false)
                                return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition = null;;
                System.Func<ItemType, bool> conditionApplied = null;;
                // With a FilterExpression, its own parameter is reused so the condition built next
                // and the filter body refer to the same ParameterExpression and can be joined into
                // one lambda; otherwise a parameter "d" is created once and cached in
                // DefaultParameter.
                System.Linq.Expressions.ParameterExpression parameter = (FilterExpression == null) ? (DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];
                // Produces both an expression form and a delegate form of the condition for this
                // Instance and field list; condition may come back null when there is nothing to
                // filter on.
                BuildCondition(
                    Instance,
                    fileNames,
                    parameter,
                    out condition,
                    out Func<ItemType, bool> conditionClosure,
                    out ProcessingSucceed);
                if(ProcessingSucceed == false)
                    return null;

                // Merges the external filter with the built condition, keeping both forms in step
                // so either source kind gets the same test.
                if(FilterExpression != null)
                {
                    if(condition != null)
                    {
                        // AndAlso on the two bodies under the shared parameter gives one lambda;
                        // it short-circuits, so the filter body runs only for items passing the
                        // built condition.
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body),
                            new System.Linq.Expressions.ParameterExpression[] { parameter });
                        // The delegate form chains both tests in the same order for in-memory
                        // sources.
                        conditionApplied = d => conditionClosure(d) && Predicate_ConditionClosure(d);
                    }
                    else
                    {
                        // With no built condition the filter alone is used, in both expression and
                        // delegate form.
                        condition = FilterExpression;
                        conditionClosure = Predicate_ConditionClosure;
                    }
                }

                // With neither a built condition nor a FilterExpression, the ordered and loaded
                // sequence is returned unfiltered.
                if(condition != null)
                {
                    // Where runs after ordering and field loading, so the filter applies to the
                    // already composed query; plain sequences take the combined delegate when one
                    // exists, else the single closure.
                    if(dataSource is IQueryable<ItemType>)
                        dataSource = (dataSource as IQueryable<ItemType>).Where(condition);
                    else
                        dataSource = dataSource.Where(conditionApplied ?? conditionClosure);
                }

                // The result is lazy LINQ, so ordering and filtering run only when the caller
                // enumerates it.
                return dataSource;
            }
        }

        /// <summary>
        /// A data source controller: use to query entries ordered by their sort key.
        /// </summary>
        public class IndexOrderedQuery<ItemType>
            : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: its SortKey, the root's VisitPriority (__1911286021).
            protected override string[] SortFields { get { return new[] { "VisitPriority" }; } }
            /// <summary>
            /// Field names requested by the caller; null or empty means no field loading.
            /// </summary>
            protected string[] FieldsToLoad = null;
            /// <summary>
            /// Stores the array reference as given, so later changes to the caller's array show up
            /// in this query.
            /// </summary>
            public IndexOrderedQuery(string[] fieldNames)
                : base()
            {
                FieldsToLoad = fieldNames;
            }

            /// <summary>
            /// The copy shares the same FieldsToLoad array and carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new IndexOrderedQuery<ItemType>(FieldsToLoad) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Obtain a collection of data entries from the specified data source instance
            /// </summary>
            /// <param name="Instance">A data entry instance</param>
            /// <param name="ProcessingSucceed">Indicate if the process has succeeded.</param>
            /// <returns>The collection of data entries</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildFileQuery(IFileEntry Instance, out bool ProcessingSucceed)
            {
                System.Collections.Generic.IEnumerable<ItemType> dataSource;
                // Same pipeline as NameFilter, but the primary order is by SortKey and field
                // loading is driven by FieldsToLoad.
                if (QueryContext.SortAscending == true)
                {
                    if (Source is IQueryable<ItemType>)
                        dataSource = (Source as IQueryable<ItemType>).OrderBy(d => (d as FileEntry15).SortKey);
                    else
                        dataSource = Source.OrderBy(d => (d as FileEntry15).SortKey);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        dataSource = (Source as IQueryable<ItemType>).OrderByDescending(d => (d as FileEntry15).SortKey);
                    else
                        dataSource = Source.OrderByDescending(d => (d as FileEntry15).SortKey);
                }
                ProcessingSucceed = true;
                if (QueryContext.SortField != null)
                {
                    QueryContext.SortField.Handler.ContinueSort(ref dataSource, out ProcessingSucceed);
                    if(ProcessingSucceed == false)
                        return null;
                }
                // Only fields named in FieldsToLoad that are neither computed nor already in
                // LoadedFields are appended, in AllFields order.
                if(FieldsToLoad != null && FieldsToLoad.Length > 0)
                {
                    FileNode[] fieldMetaTable = QueryContext.AllFields;
                    foreach (var fieldInfo in fieldMetaTable.Where(d => FieldsToLoad.Contains(d.Name)))
                    {
                        if (fieldInfo.IsComputed || fieldInfo.BaseField != null && fieldInfo.BaseField.IsComputed)
                            continue;
                        bool loadField = false;
                        foreach (var fieldMeta in QueryContext.LoadedFields)
                            if (fieldMeta.Name == fieldInfo.Name)
                            {
                                loadField = true;
                                break;
                            }
                        if (loadField == false)
                        {
                            AppendResult retVal;
                            fieldInfo.Handler.Append(ref dataSource, QueryContext.SortAscending, out retVal, out ProcessingSucceed);
                            if(ProcessingSucceed == false)
                                return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition = null;;
                System.Func<ItemType, bool> conditionApplied = null;;
                // Reuses the filter's parameter, or the cached DefaultParameter, so the two lambda
                // bodies can be joined.
                System.Linq.Expressions.ParameterExpression parameter = (FilterExpression == null) ? (DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];
                BuildCondition(
                    Instance,
                    FieldsToLoad,
                    parameter,
                    out condition,
                    out Func<ItemType, bool> conditionClosure,
                    out ProcessingSucceed);
                if(ProcessingSucceed == false)
                    return null;

                // The external filter is ANDed after the built condition, or used alone when
                // BuildCondition yields none.
                if(FilterExpression != null)
                {
                    if(condition != null)
                    {
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body),
                            new System.Linq.Expressions.ParameterExpression[] { parameter });
                        conditionApplied = d => conditionClosure(d) && Predicate_ConditionClosure(d);
                    }
                    else
                    {
                        condition = FilterExpression;
                        conditionClosure = Predicate_ConditionClosure;
                    }
                }

                if(condition != null)
                {
                    // IQueryable sources filter by expression; others by the combined delegate if
                    // present, otherwise by the single closure.
                    if(dataSource is IQueryable<ItemType>)
                        dataSource = (dataSource as IQueryable<ItemType>).Where(condition);
                    else
                        dataSource = dataSource.Where(conditionApplied ?? conditionClosure);
                }

                return dataSource;
            }
        }

        /// <summary>
        /// A data source controller: use to query entries ordered by their archive flag.
        /// </summary>
        public class FlagOrderedQuery<ItemType>
            : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            // Its own order, first in a page's continuation: the root's IsArchive (__834638788).
            protected override string[] SortFields { get { return new[] { "IsArchive" }; } }
            /// <summary>
            /// Names of fields to append before filtering; null or empty skips that step.
            /// </summary>
            protected string[] FieldsToLoad = null;
            public FlagOrderedQuery(string[] fieldNames)
                : base()
            {
                FieldsToLoad = fieldNames;
            }

            public override IQueryCopy Clone()
            {
                // The clone keeps the same field-name array reference and ParameterExpr.
                return new FlagOrderedQuery<ItemType>(FieldsToLoad) { ParameterExpr = ParameterExpr };
            }

            /// <summary>
            /// Obtain a collection of data entries from the specified data source instance
            /// </summary>
            /// <param name="Instance">A data entry instance</param>
            /// <param name="ProcessingSucceed">Indicate if the process has succeeded.</param>
            /// <returns>The collection of data entries</returns>
            public override System.Collections.Generic.IEnumerable<ItemType> BuildFileQuery(IFileEntry Instance, out bool ProcessingSucceed)
            {
                System.Collections.Generic.IEnumerable<ItemType> dataSource;
                // Same pipeline as IndexOrderedQuery, with the primary order by ArchiveProperty in
                // the QueryContext direction.
                if (QueryContext.SortAscending == true)
                {
                    if (Source is IQueryable<ItemType>)
                        dataSource = (Source as IQueryable<ItemType>).OrderBy(d => (d as FileEntry15).ArchiveProperty);
                    else
                        dataSource = Source.OrderBy(d => (d as FileEntry15).ArchiveProperty);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        dataSource = (Source as IQueryable<ItemType>).OrderByDescending(d => (d as FileEntry15).ArchiveProperty);
                    else
                        dataSource = Source.OrderByDescending(d => (d as FileEntry15).ArchiveProperty);
                }
                ProcessingSucceed = true;
                // A failing continuation sort ends the call with null before any field is loaded.
                if (QueryContext.SortField != null)
                {
                    QueryContext.SortField.Handler.ContinueSort(ref dataSource, out ProcessingSucceed);
                    if(ProcessingSucceed == false)
                        return null;
                }
                // Field loading is skipped when FieldsToLoad is null or empty.
                if(FieldsToLoad != null && FieldsToLoad.Length > 0)
                {
                    FileNode[] fieldMetaTable = QueryContext.AllFields;
                    foreach (var fieldInfo in fieldMetaTable.Where(d => FieldsToLoad.Contains(d.Name)))
                    {
                        if (fieldInfo.IsComputed || fieldInfo.BaseField != null && fieldInfo.BaseField.IsComputed)
                            continue;
                        bool loadField = false;
                        foreach (var fieldMeta in QueryContext.LoadedFields)
                            if (fieldMeta.Name == fieldInfo.Name)
                            {
                                loadField = true;
                                break;
                            }
                        if (loadField == false)
                        {
                            AppendResult retVal;
                            fieldInfo.Handler.Append(ref dataSource, QueryContext.SortAscending, out retVal, out ProcessingSucceed);
                            if(ProcessingSucceed == false)
                                return null;
                        }
                    }
                }

                System.Linq.Expressions.Expression<System.Func<ItemType, bool>> condition = null;;
                System.Func<ItemType, bool> conditionApplied = null;;
                // The parameter is taken from FilterExpression when present so the merged lambda
                // binds one parameter.
                System.Linq.Expressions.ParameterExpression parameter = (FilterExpression == null) ? (DefaultParameter ?? (DefaultParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d"))) : FilterExpression.Parameters[0];
                BuildCondition(
                    Instance,
                    FieldsToLoad,
                    parameter,
                    out condition,
                    out Func<ItemType, bool> conditionClosure,
                    out ProcessingSucceed);
                if(ProcessingSucceed == false)
                    return null;

                if(FilterExpression != null)
                {
                    if(condition != null)
                    {
                        condition = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                            System.Linq.Expressions.Expression.AndAlso(condition.Body, FilterExpression.Body),
                            new System.Linq.Expressions.ParameterExpression[] { parameter });
                        conditionApplied = d => conditionClosure(d) && Predicate_ConditionClosure(d);
                    }
                    else
                    {
                        condition = FilterExpression;
                        conditionClosure = Predicate_ConditionClosure;
                    }
                }

                // Filtering applies last, to the ordered and loaded sequence.
                if(condition != null)
                {
                    if(dataSource is IQueryable<ItemType>)
                        dataSource = (dataSource as IQueryable<ItemType>).Where(condition);
                    else
                        dataSource = dataSource.Where(conditionApplied ?? conditionClosure);
                }

                return dataSource;
            }
        }

        /// <summary>
        /// A data source controller: use to query file entries.
        /// </summary>
        public partial class DefaultQuery<ItemType>
            : FileQueryBase<ItemType>
            where ItemType : IFileEntry
        {
            /// <summary>
            /// Field names given at construction; this type adds no ordering or query building of
            /// its own here.
            /// </summary>
            protected string[] FileNames = null;
            public DefaultQuery(string[] fieldNames)
                : base()
            {
                FileNames = fieldNames;
            }

            /// <summary>
            /// The copy shares the FileNames array reference and carries over ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new DefaultQuery<ItemType>(FileNames) { ParameterExpr = ParameterExpr };
            }
        }
        #endregion
    }
}
