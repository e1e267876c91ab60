/*
 * Builds the query pieces for a source of records of a generic item type: it turns column names
 * into member-access text, follows a dotted Path by reflection to reach a nested item, and turns
 * filter objects into expression trees and compiled predicates. It also counts, inserts, removes
 * and looks up records, and returns ordered, filtered sequences. SetFilter joins an instance
 * filter with the type-wide static CombinedFilter that BuildCachedFilter builds. It caches the
 * resulting expression, text and predicate in the static FilterCache, which BuildCachedFilter
 * clears so that later SetFilter calls rebuild against the new shared filter.
 * CombinedFilterQuery.QueryItems reads FilterExpression and FilterPredicate, so SetFilter must run
 * first for a filter to take effect. Most operations branch on whether Source is an IQueryable,
 * keeping the work as expression trees for a query provider, or fall back to in-memory delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.SqlClient;
using global::GarreLix.FileSystem.Data.FileSystemVShellDB;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileStreamViewModel : DependencyObject, IPagedDocument
    {
        
        /// <summary>
        /// Base class of the queries over a data source of records.
        /// </summary>
        /// <typeparam name="ItemType">A type derived from CertificateRecord corresponding to a table of the database.</typeparam>
        public abstract partial class FileQueryBase<ItemType> : EntryResolver where ItemType: CertificateEntry
        {
            /// <summary>
            /// Maps a column name to member-access text rooted at "_2049591891." followed by Path
            /// and the member. For example, with Path "Owner." and Name "VideoLength" it gives
            /// "_2049591891.Owner._1675596880". When the resolved item's member is null it returns
            /// "null" with hasValue false. An unknown name returns an empty string with isHandled
            /// false. The position argument is neither read nor written.
            /// </summary>
            public override string BuildFilterClause(RecordBase item, string Name, ref int position, ref bool usesContext, out bool hasValue, out bool isHandled)
            {
                hasValue = true;
                isHandled = true;
                // The item is resolved along the whole Path and is only read for the null checks
                // below; the FileID case never consults it.
                ItemType current = ResolvePropertyValue(item, false);
                switch (Name)
                {
                case "FileID":
                
                    usesContext = true;
                    return "_2049591891." + Path + "Label";

                case "VideoTitle":
                
                    usesContext = true;
                    if (current._773793236 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "_773793236";

                case "VideoLength":
                
                    usesContext = true;
                    if (current._1675596880 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "_1675596880";

                case "VideoDataRate":
                
                    usesContext = true;
                    if (current.__1467036747 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "__1467036747";

                case "VideoFrameHeight":
                
                    usesContext = true;
                    if (current._310031648 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "_310031648";

                case "VideoFrameRate":
                
                    usesContext = true;
                    if (current.__1495611533 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "__1495611533";

                case "VideoFrameWidth":
                
                    usesContext = true;
                    if (current.__1437866590 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "__1437866590";
                }
                isHandled = false;
                return "";
            }
            /// <summary>
            /// Forwards with Prefix true, so the text matches the name-based overload; only the
            /// choice of how far to follow Path differs.
            /// </summary>
            public override string BuildFilterClause(RecordBase item, FileNode node, ref int position, ref bool usesContext, out bool hasValue, out bool isHandled)
            {
                return BuildFilterClause(item, node, true, ref position, ref usesContext, out hasValue, out isHandled);
            }
            /// <summary>
            /// Like the name-based overload but keyed by node.Name. Prefix false drops the
            /// "_2049591891." lead, so with an empty Path the VideoTitle case yields just
            /// "_773793236".
            /// </summary>
            public override string BuildFilterClause(RecordBase item, FileNode node, bool Prefix, ref int position, ref bool usesContext, out bool hasValue, out bool isHandled)
            {
                hasValue = true;
                isHandled = true;
                RecordBase x = item;
                bool last;
                // A parent marked IsLast makes resolution read only the final Path segment; a root
                // node always walks the full path.
                if (node.ParentNode != null)
                {
                    last = node.ParentNode.IsLast;
                }
                else
                {
                    last = false;
                }
                ItemType current = ResolvePropertyValue(x, last);
                switch (node.Name)
                {
                case "FileID":
                
                    usesContext = true;
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "Label";
                    }
                    return Path + "Label";

                case "VideoTitle":
                
                    usesContext = true;
                    if (current._773793236 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "_773793236";
                    }
                    return Path + "_773793236";

                case "VideoLength":
                
                    usesContext = true;
                    if (current._1675596880 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "_1675596880";
                    }
                    return Path + "_1675596880";

                case "VideoDataRate":
                
                    usesContext = true;
                    if (current.__1467036747 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "__1467036747";
                    }
                    return Path + "__1467036747";

                case "VideoFrameHeight":
                
                    usesContext = true;
                    if (current._310031648 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "_310031648";
                    }
                    return Path + "_310031648";

                case "VideoFrameRate":
                
                    usesContext = true;
                    if (current.__1495611533 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "__1495611533";
                    }
                    return Path + "__1495611533";

                case "VideoFrameWidth":
                
                    usesContext = true;
                    if (current.__1437866590 == null)
                    {
                        hasValue = false;
                        return "null";
                    }
                    if (Prefix)
                    {
                        return "_2049591891." + Path + "__1437866590";
                    }
                    return Path + "__1437866590";
                }
                isHandled = false;
                return "";
            }
            /// <summary>
            /// Gets an item of the class ItemType by following the pre-established path.
            /// </summary>
            /// <param name="item">The item from which the path is followed.</param>
            /// <param name="last">If only the last element of the path should be followed.</param>
            protected ItemType ResolvePropertyValue(RecordBase item, bool last)
            {
                // An empty or whitespace-only Path means the item itself is the target; the cast
                // yields null when it isn't an ItemType.
                if (Path.Trim() == "") return item as ItemType;
                // Trailing dots are trimmed first, so "A.B." splits into ["A","B"] rather than
                // leaving an empty last segment.
                string[] pathArray = Path.TrimEnd(new Char[] { '.' }).Split(new Char[] { '.' });
                object obj = item;
                // With last true only the final segment is read, and it is read directly on the
                // given item. For example, "A.B" reads item.B and skips A.
                if (last)
                {
                    PropertyInfo pi = obj.GetType().GetProperty(pathArray[pathArray.Length - 1]);
                    obj = pi.GetValue(obj, null);
                }
                else
                {
                    // Each segment must name a public property on the current value's runtime
                    // type, and no intermediate value may be null; otherwise GetProperty returns
                    // null and the GetValue call throws.
                    for (int i = 0; i < pathArray.Length; i++)
                    {
                        PropertyInfo pi = obj.GetType().GetProperty(pathArray[i]);
                        obj = pi.GetValue(obj, null);
                    }
                }
                // Yields null when the value reached is not an ItemType.
                return obj as ItemType;
            }
            /// <summary>
            /// Sets the filter of the query, using the cached version when there is one.
            /// </summary>
            /// <param name="filter">The filter to be applied.</param>
            public void SetFilter(FilterExpression filter)
            {
                // Passing false lets an entry already in FilterCache be reused instead of rebuilt.
                SetFilter(filter, false);
            }
            /// <summary>
            /// Sets the filter of the query.
            /// </summary>
            /// <param name="filter">The filter to be applied.</param>
            /// <param name="refresh">If the cached version of the filter should be rebuilt.</param>
            public void SetFilter(FilterExpression filter, bool refresh)
            {
                // FilterKey records the requested filter before anything is built; LastFilterKey
                // is set only after the build or cache lookup finishes.
                FilterKey = filter;
                ArrayList arrayList;
                // A Dictionary rejects null keys, so the shared noFilterKey instance stands for
                // "no filter" in the cache.
                FilterExpression key = filter != null ? filter : noFilterKey;
                // The filter is rebuilt when refresh is asked for or the key has no entry;
                // otherwise the cached triple is restored in the else branch.
                if (refresh || !FilterCache.TryGetValue(key, out arrayList))
                {
                    arrayList = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;
                    if (filter != null)
                    {
                        // The shared filter's parameter is reused when one exists, because bodies
                        // joined into one lambda must refer to the same ParameterExpression
                        // instance. ToExpression also writes the filter's text into FilterText.
                        ParameterExpression lambdaParameter = ((CombinedFilter == null) ? Expression.Parameter(typeof(ItemType), "d") : CombinedFilter.Parameters[0]);
                        // FilterText is only assigned on this path, so when filter is null the
                        // cached text is whatever the field already held.
                        Expression expression = filter.ToExpression(lambdaParameter, out FilterText);
                        ParameterExpression[] parameters = new ParameterExpression[1];
                        parameters[0] = lambdaParameter;
                        lambda = Expression.Lambda<Func<ItemType, bool>>(expression, parameters);
                    }
                    else
                    {
                        lambda = null;
                    }
                    // Three cases follow: with no shared filter the instance lambda is used alone,
                    // and it is null when there is no filter; the other two join in
                    // CombinedFilter.
                    if (CombinedFilter == null)
                    {
                        FilterExpression = lambda;
                        FilterPredicate = ((FilterExpression == null) ? null : FilterExpression.Compile());
                    }
                    else if (lambda != null)
                    {
                        ParameterExpression parameterExpression = CombinedFilter.Parameters[0];
                        // Builds (!d.IsHidden || shared) && filter. An item that is not hidden
                        // passes the shared part, a hidden item must satisfy the shared filter,
                        // and every item must satisfy the instance filter.
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(Expression.OrElse(Expression.Not(Expression.PropertyOrField(parameterExpression, "IsHidden")), CombinedFilter.Body), lambda.Body), new ParameterExpression[]
					{
						parameterExpression
					});
                        FilterPredicate = FilterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression parameterExpression = CombinedFilter.Parameters[0];
                        // With no instance filter the predicate is only (!d.IsHidden || shared),
                        // so hidden items failing the shared filter are still dropped.
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.OrElse(Expression.Not(Expression.PropertyOrField(parameterExpression, "IsHidden")), CombinedFilter.Body), new ParameterExpression[]
					{
						parameterExpression
					});
                        FilterPredicate = FilterExpression.Compile();
                    }
                    // The list order of expression, text and predicate must match the indexed
                    // reads in the cache-hit branch.
                    arrayList.Add(FilterExpression);
                    arrayList.Add(FilterText);
                    arrayList.Add(FilterPredicate);
                    // A refresh can meet an existing key, so that entry is overwritten; Add would
                    // throw on a duplicate key.
                    if (refresh && FilterCache.ContainsKey(key))
                    {
                        FilterCache[key] = arrayList;
                    }
                    else
                    {
                        FilterCache.Add(key, arrayList);
                    }
                }
                else
                {
                    // Restores from the static cache, which every instance of the same closed
                    // ItemType shares, so one instance can reuse an entry built by another.
                    FilterExpression = (arrayList[0] as Expression<Func<ItemType, bool>>);
                    FilterText = (arrayList[1] as string);
                    FilterPredicate = (arrayList[2] as Func<ItemType, bool>);
                }
                LastFilterKey = filter;
            }
            /// <summary>
            /// Adds a filter to the filter shared by all queries of the type and clears the filter cache.
            /// </summary>
            /// <param name="filter">The filter to be added, null to remove the shared filter.</param>
            public static string BuildCachedFilter(FilterExpression filter)
            {
                // A null filter drops the shared filter and FilterCache.
                if (filter == null)
                {
                    if (FilterCache != null) FilterCache.Clear();
                    CombinedFilter = null;
                    CombinedPredicate = null;
                    return "";
                }
                // Cached entries embed the old CombinedFilter body, so they are discarded whenever
                // the shared filter changes.
                if (FilterCache != null) FilterCache.Clear();
                string text;
                // The first filter gets a fresh parameter "d". Later filters reuse that parameter
                // and are ANDed onto the existing body, so adding A then B yields A && B until a
                // null call resets it.
                if (CombinedFilter == null)
                {
                    ParameterExpression parameterExpression = Expression.Parameter(typeof(ItemType), "d");
                    // This ToExpression overload takes a true flag; the returned text describes
                    // only this filter, not the accumulated one.
                    Expression expression = filter.ToExpression(parameterExpression, true, out text);
                    ParameterExpression[] parameters = new ParameterExpression[1];
                    parameters[0] = parameterExpression;
                    CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(expression, parameters);
                    CombinedPredicate = CombinedFilter.Compile();
                }
                else
                {
                    ParameterExpression parameterExpression = CombinedFilter.Parameters[0];
                    Expression expression = filter.ToExpression(parameterExpression, true, out text);
                    ParameterExpression[] parameters = new ParameterExpression[1];
                    parameters[0] = parameterExpression;
                    // Instances whose FilterExpression was built earlier keep the old shared body
                    // until SetFilter runs again, since only the cache is cleared here.
                    CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(CombinedFilter.Body, expression), parameters);
                    CombinedPredicate = CombinedFilter.Compile();
                }
                return text;
            }
            /// <summary>
            /// Removes a filter from the filter cache.
            /// </summary>
            /// <param name="key">The filter to be removed.</param>
            public void RemoveFilter(FilterExpression key)
            {
                // The key is used as given; an entry SetFilter stored for a null filter sits under
                // noFilterKey.
                FilterCache.Remove(key);
            }
            /// <summary>
            /// Obtains the number of items of the data source that satisfy the current filter.
            /// </summary>
            public int CountItems()
            {
                // Counts matching items; any exception is shown in a message box and reported as
                // 0, so a failed count looks the same as an empty source.
                int result;
                try
                {
                    int count;
                    if (FilterExpression == null)
                    {
                        // For an IQueryable source the Count stays a provider query over the
                        // expression tree; other sources are enumerated in memory.
                        if (Source is IQueryable<ItemType>)
                        {
                            count = System.Linq.Queryable.Count<ItemType>(Source.AsQueryable<ItemType>().Select(d => d));
                        }
                        else
                        {
                            count = System.Linq.Enumerable.Count<ItemType>(Source.Select(delegate (ItemType d)
                            {
                                return d;
                            }));
                        }
                    }
                    else if (Source is IQueryable<ItemType>)
                    {
                        // The filtered count uses FilterExpression for query providers and the
                        // compiled FilterPredicate for in-memory sources, and both come from the
                        // same SetFilter build.
                        count = System.Linq.Queryable.Count<ItemType>(System.Linq.Queryable.Where<ItemType>(Source.AsQueryable<ItemType>().Select(d => d), FilterExpression));
                    }
                    else
                    {
                        count = System.Linq.Enumerable.Count<ItemType>(Source.Select(delegate (ItemType d)
                                {
                                    return d;
                                }).Where(FilterPredicate));
                    }
                    result = count;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    result = 0;
                }
                return result;
            }
            /// <summary>
            /// Inserts an item into the underlying table.
            /// </summary>
            /// <param name="newItem">The item to be inserted in the underlying table.</param>
            public void InsertOnSubmit(ItemType newItem)
            {
                // Does nothing unless CanModify is true. A LINQ to SQL Table only queues the
                // insert until its DataContext submits changes, a List is changed at once, and
                // other source types are ignored.
                if (CanModify)
                {
                    if (Source is System.Data.Linq.Table<ItemType>)
                    {
                        (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(newItem);
                        return;
                    }
                    if (Source is List<ItemType>)
                    {
                        (Source as List<ItemType>).Add(newItem);
                    }
                }
            }
            /// <summary>
            /// Removes an item from the underlying table.
            /// </summary>
            /// <param name="oldItem">The item to be removed from the underlying table.</param>
            public void DeleteOnSubmit7(ItemType oldItem)
            {
                // Mirrors InsertOnSubmit: the Table queues a delete, a List removes the first
                // equal item, and any other source type is left unchanged.
                if (CanModify)
                {
                    if (Source is System.Data.Linq.Table<ItemType>)
                    {
                        (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(oldItem);
                        return;
                    }
                    if (Source is List<ItemType>)
                    {
                        (Source as List<ItemType>).Remove(oldItem);
                    }
                }
            }
            /// <summary>
            /// Adds an item to the underlying entity set when it is loaded.
            /// </summary>
            /// <param name="newItem">The item to be added.</param>
            public void AddToEntitySet(ItemType newItem)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> entitySet = Source as EntitySet<ItemType>;
                    // An EntitySet that has neither loaded nor been assigned values is left
                    // untouched.
                    if (entitySet.HasLoadedOrAssignedValues)
                    {
                        entitySet.Add(newItem);
                    }
                }
            }
            /// <summary>
            /// Removes an item from the underlying entity set when it is loaded.
            /// </summary>
            /// <param name="oldItem">The item to be removed.</param>
            public void RemoveFromEntitySet(ItemType oldItem)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> entitySet = Source as EntitySet<ItemType>;
                    // The same loaded-or-assigned check as AddToEntitySet guards the removal.
                    if (entitySet.HasLoadedOrAssignedValues)
                    {
                        entitySet.Remove(oldItem);
                    }
                }
            }
            /// <summary>
            /// Looks up the single non-deleted item whose Label matches. SingleOrDefault gives null
            /// when none match and throws when more than one does.
            /// </summary>
            public override CertificateRecord FindEntry(string label)
            {
                ItemType result;
                if (CombinedFilter == null)
                {
                    // When FileSystemSyncView.IsInitialized is true, the paths without a
                    // query-provider shared filter return null without searching.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        return null;
                    }
                    result = System.Linq.Enumerable.SingleOrDefault<ItemType>(Source.Where(delegate (ItemType d)
                    {
                        return d.Label == label && !d.IsDeleted;
                    }));
                }
                else if (Source is IQueryable<ItemType>)
                {
                    // Only this branch applies CombinedFilter, and it uses the plain shared filter
                    // without the IsHidden clause that SetFilter adds.
                    result = System.Linq.Queryable.SingleOrDefault<ItemType>(System.Linq.Queryable.Where<ItemType>(System.Linq.Queryable.Where<ItemType>(Source.AsQueryable<ItemType>(), d => d.Label == label && !d.IsDeleted), CombinedFilter));
                }
                else
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        return null;
                    }
                    // An in-memory source is searched by label alone, even when a shared filter
                    // exists.
                    result = System.Linq.Enumerable.SingleOrDefault<ItemType>(Source.Where(delegate (ItemType d)
                    {
                        return d.Label == label && !d.IsDeleted;
                    }));
                }
                return result;
            }
            /// <summary>
            /// A VideoFilter instance used only as the cache key for "no filter".
            /// </summary>
            private static FilterExpression noFilterKey = new VideoFilter();
            /// <summary>
            /// Static fields of a generic class exist once per closed ItemType, so each item type
            /// has its own cache and shared filter.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> FilterCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> NameCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// Set only by BuildCachedFilter; SetFilter reuses its parameter and body when building
            /// instance filters.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> CombinedFilter = null;
            protected static Func<ItemType, bool> CombinedPredicate = null;
        }
        /// <summary>
        /// A query that orders the records by their label and applies the requested columns and the current filter.
        /// </summary>
        /// <typeparam name="ItemType">A type derived from CertificateRecord corresponding to a table of the database.</typeparam>
        [Serializable()]
        public partial class CombinedFilterQuery<ItemType> : FileQueryBase<ItemType> where ItemType: CertificateEntry
        {
            /// <summary>
            /// Names the columns that add sort keys and a column predicate; null or empty skips the
            /// per-column sort pass.
            /// </summary>
            protected string[] ColumnNames = null;
            
            /// <summary>
            /// Constructor.
            /// </summary>
            public CombinedFilterQuery(string[] columnNames)
            {
                ColumnNames = columnNames;
            }
            /// <summary>
            /// The clone shares the same ColumnNames array and copies ParameterExpr; no other state
            /// is copied here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileStreamViewModel.CombinedFilterQuery<ItemType>(ColumnNames)
                {
                    ParameterExpr = ParameterExpr
                };
            }

            /// <summary>
            /// Returns a collection of data of class ItemType to be used in the construction of the generated viewer.
            /// </summary>
            /// <param name="dataContext">The data context the viewer is relative to.</param>
            public override IEnumerable<ItemType> QueryItems(CertificateRecord dataContext, out bool success)
            {
                // A pipeline: order by Label, apply the optional sort node, append per-column
                // sorts, then apply the column predicate and filter. Any step reporting failure
                // returns null with success false.
                success = true;
                IEnumerable<ItemType> enumerable;
                // The primary ordering by Label follows QueryContext.IsAscending. An IQueryable
                // source keeps it as an expression so a provider can translate it.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        enumerable = Source.AsQueryable<ItemType>().OrderBy(d => d.Label);
                    }
                    else
                    {
                        enumerable = Source.OrderBy(delegate (ItemType d)
                        {
                            return d.Label;
                        });
                    }
                }
                else if (Source is IQueryable<ItemType>)
                {
                    enumerable = Source.AsQueryable<ItemType>().OrderByDescending(d => d.Label);
                }
                else
                {
                    enumerable = Source.OrderByDescending(delegate (ItemType d)
                    {
                        return d.Label;
                    });
                }
                // The sort node's sorter receives the sequence by ref and may replace it.
                if (QueryContext.SortNode != null)
                {
                    QueryContext.SortNode.Sorter.Apply<ItemType>(ref enumerable, out success);
                    if (!success)
                    {
                        return null;
                    }
                }
                if (ColumnNames != null && ColumnNames.Length > 0)
                {
                    // Only columns of QueryContext.Columns whose names appear in ColumnNames are
                    // considered.
                    foreach (FileNode current in 
                    from d in QueryContext.Columns
                    where ColumnNames.Contains(d.Name)
                    select d)
                    {
                        // Skips columns that are IsLast or whose parent is IsLast, and the loop
                        // below also skips key columns. For example, with ColumnNames
                        // {"VideoTitle","FileID"} and FileID as a key column, only VideoTitle
                        // appends a sort.
                        if (!current.IsLast && (current.ParentNode == null || !current.ParentNode.IsLast))
                        {
                            bool flag = false;
                            FileNode[] keyColumns = QueryContext.KeyColumns;
                            for (int i = 0; i < keyColumns.Length; i++)
                            {
                                FileNode keyColumn = keyColumns[i];
                                if (keyColumn.Name == current.Name)
                                {
                                    flag = true;
                                    break;
                                }
                            }
                            if (!flag)
                            {
                                // The appended sort follows the same direction as the Label
                                // ordering; appendResult is not used.
                                current.Sorter.Append<ItemType>(ref enumerable, new bool?(QueryContext.IsAscending), out AppendResult appendResult, out success);
                                if (!success)
                                {
                                    return null;
                                }
                            }
                        }
                    }
                }
                Func<ItemType, bool> predicate = null;
                Expression<Func<ItemType, bool>> expression = null;
                Func<ItemType, bool> func = null;
                ParameterExpression parameterExpression;
                // FilterExpression's parameter is reused so the column predicate's body can be
                // ANDed into one lambda; otherwise the cached parameter field is created once and
                // reused.
                if (FilterExpression != null)
                {
                    parameterExpression = FilterExpression.Parameters[0];
                }
                else
                {
                    if (parameter == null)
                    {
                        parameter = Expression.Parameter(typeof(ItemType), "d");
                    }
                    parameterExpression = parameter;
                }
                // BuildPredicate produces both an expression and a compiled predicate for the
                // selected columns relative to dataContext, or reports failure.
                this.BuildPredicate(dataContext, this.ColumnNames, parameterExpression, out expression, out predicate, out success);
                if (!success)
                {
                    return null;
                }
                // Both a column expression and a filter give an AND of their bodies. Only a filter
                // gives the filter alone, only a column expression gives that alone, and with
                // neither no Where is added.
                if (this.FilterExpression != null)
                {
                    if (expression != null)
                    {
                        Expression<Func<ItemType, bool>> columnExpression = expression;
                        ParameterExpression[] parameters = new ParameterExpression[1];
                        parameters[0] = parameterExpression;
                        expression = Expression.Lambda<Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(columnExpression.Body, this.FilterExpression.Body), parameters);
                        // The in-memory form calls both delegates, matching the joined expression
                        // for non-queryable sequences.
                        func = (ItemType d) => predicate(d) && FilterPredicate(d);
                    }
                    else
                    {
                        expression = this.FilterExpression;
                        predicate = this.FilterPredicate;
                    }
                }
                if (expression != null)
                {
                    // After OrderBy an IQueryable source is still queryable, so the Where stays an
                    // expression for the provider; otherwise the delegate form is used.
                    if (enumerable is IQueryable<ItemType>)
                    {
                        enumerable = enumerable.AsQueryable<ItemType>().Where(expression);
                    }
                    else
                    {
                        enumerable = enumerable.Where((func != null) ? func : predicate);
                    }
                }
                // The OrderBy and Where steps added here are deferred, so the query runs when the
                // caller enumerates the result.
                return enumerable;
            }
        }
    }
}
