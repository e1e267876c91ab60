/*
 * Holds the filter state used by column-layout queries and the operations that depend on it.
 * ApplyCriteria turns a FilterExpression into an expression tree and a compiled delegate, caching
 * both together with its text per criteria in CriteriaCache. It also folds in the type-wide filter
 * that SetGlobalCriteria builds up across calls. The cache and the shared filter are static, so
 * every instance with the same ItemType shares them, and SetGlobalCriteria clears the cache
 * whenever the shared filter changes. CountItems and FindEntry read the resulting filters, and the
 * remaining methods add or remove items on Source when it is a table, a list or a loaded entity
 * set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ColumnLayouts
    {
        public abstract partial class FilteredQuery<ItemType> : EntryFinder where ItemType : DataEntry
        {
            /// <summary>
            /// Used as the CriteriaCache key when criteria is null, because a Dictionary rejects
            /// null keys.
            /// </summary>
            private static FilterExpression NullCriteria = new FileInfoFilter();
            /// <summary>
            /// Each entry is an ArrayList of three items in a fixed order: expression, text, then
            /// compiled delegate. ApplyCriteria reads them back by index 0, 1 and 2.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> CriteriaCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> CompiledCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// The type-wide filter that SetGlobalCriteria accumulates. While it is set,
            /// ApplyCriteria reuses its parameter and FindEntry applies it.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> SharedFilterExpression = null;
            protected static Func<ItemType, bool> SharedFilter = null;
    
            public void ApplyCriteria(FilterExpression criteria)
            {
                this.ApplyCriteria(criteria, false);
            }
    
            /// <summary>
            /// With refresh true, the filter is rebuilt even on a cache hit, and the cached entry
            /// is replaced.
            /// </summary>
            public void ApplyCriteria(FilterExpression criteria, bool refresh)
            {
                PrimaryFilter = criteria;
                ArrayList l = null;
                FilterExpression key = (criteria != null) ? criteria : NullCriteria;
                if (refresh || !CriteriaCache.TryGetValue(key, out l))
                {
                    l = new ArrayList();
    
                    Expression<Func<ItemType, bool>> criteriaLambda;
                    if (criteria != null)
                    {
                        // Sharing the parameter of the shared filter allows the two bodies to be
                        // joined below. A fresh parameter is made only when no shared filter
                        // exists.
                        var d = SharedFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : SharedFilterExpression.Parameters[0];
                        // ToExpression also writes the text form into FilterText, and that text is
                        // cached with the expression.
                        Expression criteriaBody = criteria.ToExpression(d, out FilterText);
                        criteriaLambda = Expression<Func<ItemType, bool>>.Lambda<Func<ItemType, bool>>(criteriaBody, d);
                    }
                    else
                    {
                        criteriaLambda = null;
                    }
                    // There are three cases. Without a shared filter, the criteria stand alone,
                    // and null criteria give no filter at all. With a shared filter and criteria,
                    // the result is (!IsHidden || shared) && criteria. With a shared filter and no
                    // criteria, it is !IsHidden || shared. So an item with IsHidden false always
                    // passes the shared part.
                    if (SharedFilterExpression == null)
                    {
                        FilterExpression = criteriaLambda;
                        CompiledFilter = (FilterExpression == null) ? null : FilterExpression.Compile();
                    }
                    else if (criteriaLambda != null)
                    {
                        var parameter = SharedFilterExpression.Parameters[0];
                        // IsHidden is found by name at run time, so if ItemType lacks a property
                        // or field of that name, PropertyOrField throws.
                        var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                        var left = Expression.OrElse(notHidden,
                            SharedFilterExpression.Body);
                        var combined = Expression.AndAlso(left, criteriaLambda.Body);
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
                            combined, parameter);
                        CompiledFilter = FilterExpression.Compile();
                    }
                    else
                    {
                        var parameter = SharedFilterExpression.Parameters[0];
                        var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                        var left = Expression.OrElse(notHidden,
                            SharedFilterExpression.Body);
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(left, parameter);
                        CompiledFilter = FilterExpression.Compile();
                    }
                    // The add order must match the indexes read back on a cache hit.
                    l.Add(FilterExpression);
                    l.Add(FilterText);
                    l.Add(CompiledFilter);
                    // A new key is added. With refresh on an existing key, the entry is
                    // overwritten instead, because Add would throw on a duplicate key.
                    if (!refresh || !CriteriaCache.ContainsKey(key))
                        CriteriaCache.Add(key, l);
                    else CriteriaCache[key] = l;
                }
                else
                {
                    FilterExpression = (Expression<Func<ItemType, bool>>)l[0];
                    FilterText = (string)l[1];
                    CompiledFilter = (Func<ItemType, bool>)l[2];
                }
                // LastCriteria gets the raw criteria, including null, on both the cached and the
                // rebuilt path.
                LastCriteria = criteria;
            }
    
            /// <summary>
            /// Each non-null call ANDs the new criteria onto the shared filter, so calls
            /// accumulate, and null resets it and returns an empty string. Both cases clear
            /// CriteriaCache, because cached filters embed the previous shared body. Instances keep
            /// their current FilterExpression until ApplyCriteria runs again.
            /// </summary>
            public static string SetGlobalCriteria(FilterExpression criteria)
            {
                if (criteria == null)
                {
                    SharedFilterExpression = null;
                    SharedFilter = null;
                    if (CriteriaCache != null)
                        CriteriaCache.Clear();
                    return "";
                }
                if (CriteriaCache != null)
                    CriteriaCache.Clear();
                string text;
                if (SharedFilterExpression == null)
                {
                    var d = Expression.Parameter(typeof(ItemType), "d");
                    Expression criteriaBody = criteria.ToExpression(d, true, out text);
                    SharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(criteriaBody, d);
                    SharedFilter = SharedFilterExpression.Compile();
                }
                else
                {
                    // Reusing the existing parameter keeps the old and new bodies bound to one
                    // parameter object.
                    var d = SharedFilterExpression.Parameters[0];
                    Expression criteriaBody = criteria.ToExpression(d, true, out text);
                    var combined = Expression.AndAlso(SharedFilterExpression.Body, criteriaBody);
                    SharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(combined, d);
                    SharedFilter = SharedFilterExpression.Compile();
                }
                // Only the text of the newly added criteria is returned, not the text of the whole
                // shared filter.
                return text;
            }
    
            /// <summary>
            /// The next ApplyCriteria call with this key rebuilds its entry. A null key throws,
            /// because null criteria are cached under NullCriteria instead.
            /// </summary>
            public void RemoveCached(FilterExpression key)
            {
                CriteriaCache.Remove(key);
            }
    
            /// <summary>
            /// Queryable sources are counted through the provider with the tree, and other sources
            /// are counted in memory with the compiled delegate. Any exception is shown in a
            /// message box and yields 0, so 0 can mean either failure or an empty result.
            /// </summary>
            public int CountItems()
            {
                int count;
                try
                {
                    Int32 total;
                    if (FilterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            var query = Source.AsQueryable();
                            var param = Expression.Parameter(typeof(ItemType), "d");
                            var selected = query.Select(
                                Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                            total = selected.Count();
                        }
                        else
                            total = Source
                                .Select(d => d)
                                .Count<ItemType>();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            var query = Source.AsQueryable();
                            var param = Expression.Parameter(typeof(ItemType), "d");
                            var selected = query.Select(
                                Expression.Lambda<Func<ItemType, ItemType>>(param, param));
                            // FilterExpression, and not CompiledFilter, is used here so the query
                            // stays an expression tree.
                            var filtered = selected.Where(FilterExpression);
                            total = filtered.Count();
                        }
                        else
                            total = Source
                                .Select(d => d)
                                .Where(CompiledFilter)
                                .Count<ItemType>();
                    }
                    count = total;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    count = 0;
                }
                return count;
            }
    
            public void InsertOnSubmit(ItemType item)
            {
                // Nothing happens unless IsQueryable is true. A Table queues the insert until the
                // data context submits, while a List adds the item at once. Other source types are
                // left unchanged.
                if (IsQueryable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
                }
            }
    
            public void DeleteOnSubmit2(ItemType item)
            {
                // Uses the same gating as InsertOnSubmit. Table deletes wait for submit, and List
                // removal takes effect immediately.
                if (IsQueryable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
                }
            }
    
            public void AddToEntitySet(ItemType item)
            {
                // Only an EntitySet with loaded or assigned values is changed, so an unloaded set
                // is left as it is.
                if (Source is EntitySet<ItemType>)
                {
                    var entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues) entitySet.Add(item);
                }
            }
    
            public void RemoveFromEntitySet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues) entitySet.Remove(item);
                }
            }
    
            /// <summary>
            /// Returns the single entry whose Label equals label and whose _52993035 is false, or
            /// null when there is none. SingleOrDefault throws when more than one entry matches.
            /// </summary>
            public override DataEntry FindEntry(string label)
            {
                ItemType entry;
                if (SharedFilterExpression == null)
                {
                    // When FileSystemSyncView.IsInitialized is true, the in-memory lookups return
                    // null without searching. The queryable path with a shared filter ignores this
                    // flag.
                    if (FileSystemSyncView.IsInitialized)
                        return null;
                    var matches = Source.Where(d => d.Label == label && !d._52993035);
                    entry = matches.SingleOrDefault();
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var query = Source.AsQueryable();
                        var param = Expression.Parameter(typeof(ItemType), "d");
                        // Reading label through a property of an anonymous object puts it into the
                        // tree as a member access on a captured value rather than as a bare
                        // constant.
                        var body = Expression.AndAlso(Expression.Equal(Expression.Property(param, typeof(DataEntry).GetMethod("get_Label", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)), Expression.Property(Expression.Constant(new { KeyValue = label }), "KeyValue")), Expression.Not(Expression.Property(param, typeof(RecordBase).GetMethod("get__52993035",BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))));
                        var predicate = Expression.Lambda<Func<ItemType, bool>>(body, new[] { param });
                        var labelMatches = query.Where(predicate);
                        // The shared filter is applied on top, so entries it rejects are never
                        // found.
                        var sharedMatches = labelMatches.Where(SharedFilterExpression);
                        entry = sharedMatches.SingleOrDefault();
                    }
                    else
                    {
                        if (FileSystemSyncView.IsInitialized)
                            return null;
                        entry = Source.Where(d => d.Label == label && !d._52993035).SingleOrDefault();
                    }
                }
                return entry;
            }
        }
    }
}
