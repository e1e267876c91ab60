/*
 * Builds and caches LINQ filter predicates for a generic record provider, and uses them to count,
 * look up, order and edit records from its source, which may be a queryable, a LINQ to SQL table,
 * an entity set or an in-memory list. CompileFilter builds up a static shared filter for each
 * ItemType, and ApplyFilterKey combines that shared filter into each per-instance key filter. Both
 * the expression tree and its compiled delegate are kept, so queryable sources get the tree and
 * in-memory sources get the delegate. CompileFilter empties the per-key cache, so a filter applied
 * earlier must be applied again to pick up the new shared filter. NoneSource orders the source by
 * Key, refines the order by its columns, then applies a parent predicate together with the active
 * filter.
 */
#define __FileSystemVShellUILayer
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reflection;
	using System.Collections.Generic;
	using System;
	using System.Collections;
    using Win = System.Windows;
    using DependencyProperty = System.Windows.DependencyProperty;
    using DependencyObject = System.Windows.DependencyObject;
    using DependencyPropertyChangedEventArgs = System.Windows.DependencyPropertyChangedEventArgs;
    using FrameworkPropertyMetadata = System.Windows.FrameworkPropertyMetadata;

	public partial class AccessSecurityViewModel : DependencyObject, IPagedDocument
	{

#region Classes
        public abstract partial class DataProvider<ItemType> : DataProviderBase where ItemType : class, Data.FileSystemVShellDB.DataRecord8
        {
            /// <summary>
            /// Walks Path, a dot-separated property chain, by reflection from item and returns the
            /// value reached as ItemType, or null when that value is not an ItemType. For Path
            /// "Folder.Owner." the trailing dot is trimmed, giving the fields Folder and Owner:
            /// with last set only item.Owner is read, and otherwise item.Folder.Owner is read. Each
            /// segment must name a public property of the value reached so far, and each
            /// intermediate value must be non-null, or the call throws. A blank Path returns item
            /// itself.
            /// </summary>
            protected ItemType GetPathValue(Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                if (Path.Trim() == "")
                    return item as ItemType;
                string[] fields = Path.TrimEnd('.').Split('.');
                object arg = item;
                if (last)
                {
                    PropertyInfo info = arg.GetType().GetProperty(fields[fields.Length - 1]);
                    arg = info.GetValue(arg, null);
                }
                else
                {
                    for (int i = 0; i < fields.Length; i++)
                    {
                        PropertyInfo info = arg.GetType().GetProperty(fields[i]);
                        arg = info.GetValue(arg, null);
                    }
                }
                return arg as ItemType;
            }

            /// <summary>
            /// The query context (direction, the node whose chain continues the order, the column
            /// nodes) under the name the sources read it by.
            /// </summary>
            public QueryContext SortOptions { get { return QueryContext; } set { QueryContext = value; } }

            /// <summary>
            /// The filter text that selects the records after record in the order of the key columns.
            /// </summary>
            protected string GetFilterKey(Data.FileSystemVShellDB.DataRecord8 record, string[] keys, out bool found)
            {
                return GetKeyText(record, keys, out found);
            }

            /// <summary>
            /// Used as the cache key when ApplyFilterKey gets a null filter, since a Dictionary key
            /// cannot be null.
            /// </summary>
            private static FilterExpression DefaultKey = new AccessFilter();
            /// <summary>
            /// Maps each applied filter key to a three-entry list holding the combined expression,
            /// the filter path and the compiled predicate, in that order. The field is static in a
            /// generic class, so it is shared by every provider of the same ItemType.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> CompiledCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> CompiledCache2 = new Dictionary<string, ArrayList>();

            public void ApplyFilterKey(FilterExpression filterKey)
            {
                ApplyFilterKey(filterKey, false);
            }

            /// <summary>
            /// Sets ActiveKey and LastKey to filterKey and loads FilterExpression, FilterPath and
            /// CompiledPredicate for it, either from the cache or by building them; reload forces a
            /// rebuild and replaces any cached entry.
            /// </summary>
            public void ApplyFilterKey(FilterExpression filterKey, bool reload)
            {
                ActiveKey = filterKey;

                ArrayList list;
                FilterExpression hlp = filterKey != null ? filterKey : DataProvider<ItemType>.DefaultKey;
                if (reload || !CompiledCache.TryGetValue(hlp, out list))
                {
                    list = new ArrayList();
                    Expression<Func<ItemType, bool>> qry;
                    if (filterKey != null)
                    {
                        // The shared filter's parameter is reused so that both bodies can later be
                        // joined into one lambda; a tree that mixes two distinct parameter objects
                        // fails to compile.
                        ParameterExpression parameter = SharedFilter == null ? Expression.Parameter(typeof(ItemType), "d") : SharedFilter.Parameters[0];
                        qry = Expression.Lambda<Func<ItemType, bool>>(filterKey.ToExpression(parameter, out FilterPath), 
                            new ParameterExpression[] { parameter });
                    }
                    else
                        qry = null;
                    // Without a shared filter the key's own lambda is used as it is, and a null
                    // key leaves no filter at all.
                    if (SharedFilter == null)
                    {
                        FilterExpression = qry;
                        CompiledPredicate = (FilterExpression == null) ? null : FilterExpression.Compile();
                    }
                    else if (qry != null)
                    {
                        ParameterExpression parameter = SharedFilter.Parameters[0];
                        // The result is (!d.__1267499714 || shared) && key, so a record whose
                        // __1267499714 member is false skips the shared condition but must still
                        // match the key.
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
                            Expression.AndAlso(Expression.OrElse(Expression.Not(Expression.PropertyOrField(parameter, "__1267499714")), SharedFilter.Body),
                            qry.Body),
                            new ParameterExpression[] { parameter });
                        CompiledPredicate = FilterExpression.Compile();
                    }
                    else
                    {
                        // With no key filter only the shared condition applies, with the same
                        // bypass for records whose __1267499714 member is false.
                        ParameterExpression parameter = SharedFilter.Parameters[0];
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
                            Expression.OrElse(Expression.Not(Expression.PropertyOrField(parameter, "__1267499714")), SharedFilter.Body),
                            new ParameterExpression[] { parameter });
                        CompiledPredicate = FilterExpression.Compile();
                    }
                    // The order matters, because the cache-hit branch below reads entries 0, 1 and
                    // 2 back by position.
                    list.Add(FilterExpression);
                    list.Add(FilterPath);
                    list.Add(CompiledPredicate);
                    // Add throws on a duplicate key, so a reload of a key that is already cached
                    // overwrites the entry instead.
                    if (!reload || !CompiledCache.ContainsKey(hlp))
                        CompiledCache.Add(hlp, list);
                    else
                        CompiledCache[hlp] = list;
                }
                else
                {
                    FilterExpression = list[0] as Expression<Func<ItemType, bool>>;
                    FilterPath = list[1] as string;
                    CompiledPredicate = list[2] as Func<ItemType, bool>;
                }

                LastKey = filterKey;
            }

            /// <summary>
            /// ANDs filterKey onto any existing shared filter for ItemType, recompiles its delegate
            /// and returns the text that ToExpression reports through res. A null key removes the
            /// shared filter and returns an empty string. In both cases the per-key cache is
            /// emptied, because its entries were built around the previous shared filter.
            /// </summary>
            public static string CompileFilter(FilterExpression filterKey)
            {
                if (filterKey == null)
                {
                    if (CompiledCache != null)
                        CompiledCache.Clear();
                    SharedFilter = null;
                    SharedFilterDelegate = null;
                    return "";
                }

                if (CompiledCache != null)
                    CompiledCache.Clear();

                Expression<Func<ItemType, bool>> qry;
                string res;
                if (SharedFilter == null)
                {
                    // For the first shared filter a new parameter named d is made, and later
                    // extensions and key filters reuse it.
                    ParameterExpression parameter = Expression.Parameter(typeof(ItemType), "d");
                    qry = Expression.Lambda<Func<ItemType, bool>>(
                        filterKey.ToExpression(parameter, true, out res),
                        new ParameterExpression[] { parameter }
                        );
                    SharedFilter = qry;
                    SharedFilterDelegate = SharedFilter.Compile();
                }
                else
                {
                    // Because the existing parameter is reused, the new condition can be ANDed
                    // straight onto the old body.
                    ParameterExpression parameter = SharedFilter.Parameters[0];
                    Expression qry_ = filterKey.ToExpression(parameter, true, out res);
                    qry = Expression.Lambda<Func<ItemType, bool>>(
                        Expression.AndAlso(SharedFilter.Body, qry_),
                        new ParameterExpression[] { parameter }
                        );
                    SharedFilter = qry;
                    SharedFilterDelegate = SharedFilter.Compile();
                }
                return res;
            }

            public void RemoveCachedFilter(FilterExpression key)
            {
                CompiledCache.Remove(key);
            }

            protected static Expression<Func<ItemType, bool>> SharedFilter = null;
            protected static Func<ItemType, bool> SharedFilterDelegate = null;

            /// <summary>
            /// Counts the records that pass the current filter. A queryable source gets the
            /// expression tree, and any other source is tested in memory with the compiled
            /// predicate. Any exception is shown in a message box and the count is reported as 0.
            /// </summary>
            public int CountEntities()
            {
                try
				{
					return (Source is IQueryable<ItemType>)
						? (FilterExpression == null
							? ((Source as IQueryable<ItemType>).Select(d => d)).Count()
							: ((Source as IQueryable<ItemType>).Select(d => d)).Where(FilterExpression).Count()
						  )
						: (FilterExpression == null
							? Source.Select(d => d).Count()
							: Source.Select(d => d).Where(CompiledPredicate).Count()
						  );
                }
                catch (Exception ex)
                {
                    Win.MessageBox.Show(ex.Message);
                    return 0;
                }
            }
            
            /// <summary>
            /// Does nothing when CanModify is false or the source is neither a LINQ to SQL table
            /// nor a list; a table only queues the insert until its data context submits changes.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                if (CanModify)
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Add(entity);
            }

            /// <summary>
            /// The guard is the same as in InsertOnSubmit: a table queues the delete, while a list
            /// removes the first equal entry at once.
            /// </summary>
            public void DeleteOnSubmit8(ItemType entity)
            {
                if (CanModify)
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Remove(entity);
            }

            /// <summary>
            /// Acts only when the source is an entity set that already holds loaded or assigned
            /// values; otherwise the entity is not added.
            /// </summary>
            public void AddToEntitySet(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                        set.Add(entity);
                }
            }

            /// <summary>
            /// As with AddToEntitySet, an entity set with no loaded or assigned values is left
            /// unchanged.
            /// </summary>
            public void RemoveFromEntitySet(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues)
                        set.Remove(entity);
                }
            }

            /// <summary>
            /// Finds the record with the given key that is not marked deleted. Once
            /// FileSystemSyncView is initialized, the data context's item index is tried first; a
            /// queryable source under a shared filter is queried with that filter in the query. The
            /// result is null when nothing matches, and SingleOrDefault throws if two live records
            /// share the key.
            /// </summary>
            public override Data.FileSystemVShellDB.DataRecord8 ResolveTarget(string key)
            {
                ItemType d = default(ItemType);
                if (SharedFilter == null)
                {
					if (FileSystemSyncView.IsInitialized)
					{
						Data.FileSystemVShellDB.FolderItem2 item;
						if (Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.ItemIndex.TryGetValue(key, out item) && !item.IsDeleted)
							return item;
					}
					else
						d = Source.Where(x => x.Key == key && !x.IsDeleted).SingleOrDefault();
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        d = (Source as IQueryable<ItemType>).Where(x => x.Key == key && !x.IsDeleted).Where(SharedFilter).SingleOrDefault();
                    else
                        if (FileSystemSyncView.IsInitialized)
                        {
                            Data.FileSystemVShellDB.FolderItem2 item;
                            // The indexed item must also be an ItemType before
                            // SharedFilterDelegate, which is typed for ItemType, can be applied to
                            // it.
                            if (Data.FileSystemVShellDB.FileSystemVShellDataContext.Current.ItemIndex.TryGetValue(key, out item) && !item.IsDeleted && item is ItemType && SharedFilterDelegate(item as ItemType))
                                return item;
                        }
                        else
                            d = Source.Where(x => x.Key == key && !x.IsDeleted).SingleOrDefault();
                }

                return d as Data.FileSystemVShellDB.DataRecord8;
            }
        }

        /// <summary>
        /// Orders records by Key, refines that order by its columns, then filters them by parent
        /// and by the active filter; IncludedNames limits which columns extend the order.
        /// </summary>
        public class NoneSource<ItemType> : DataProvider<ItemType> where ItemType : class, Data.FileSystemVShellDB.DataRecord8 // order - desc/asc, clause
        {
            public NoneSource(string[] names)
            {
                IncludedNames = names;
            }

            protected string[] IncludedNames = null;

            /// <summary>
            /// The clone shares the same IncludedNames array and copies ParameterExpr.
            /// </summary>
            public override IQueryCopy Clone() { return new NoneSource<ItemType>(IncludedNames) { ParameterExpr = ParameterExpr }; }
            public override IEnumerable<ItemType> GetItems(Data.FileSystemVShellDB.DataRecord8 parent, out bool succeeded)
            {
				IEnumerable<ItemType> ds;
                IEnumerable<FileNode> sgv;
                succeeded = true;

                // The sequence is first ordered by Key in the context's direction. It is then
                // handed by reference to the primary column and to the included columns, which may
                // replace it.
                if (QueryContext.IsAscending)
                {
                    if (Source is IQueryable<ItemType>)
                        ds = (Source as IQueryable<ItemType>).OrderBy(d => d.Key);
                    else
                        ds = Source.OrderBy(d => d.Key);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                        ds = (Source as IQueryable<ItemType>).OrderByDescending(d => d.Key);
                    else
                        ds = Source.OrderByDescending(d => d.Key);
                }

                if (QueryContext.PrimaryField != null)
                {
                    QueryContext.PrimaryField.Column.ApplySort(ref ds, out succeeded);
                    // Any step that reports failure makes the method return null, with succeeded
                    // left false.
                    if (!succeeded)
                        return null;
                }

                if (IncludedNames != null && IncludedNames.Length > 0)
                {
                    // An included field is appended only when it is enabled, its parent is not
                    // disabled and it is not among FixedFields. Because && binds tighter than ||,
                    // a null parent counts as enabled.
                    sgv = QueryContext.Fields.Where(d => IncludedNames.Contains(d.Name));
                    FileNode[] fs = QueryContext.FixedFields;
                    foreach (FileNode fld in sgv)
                        if (fld.IsDisabled || fld.Parent != null && fld.Parent.IsDisabled)
                            continue;
                        else
                        {
                            bool fnd = false;
                            foreach (FileNode field in fs)
                                if (field.Name == fld.Name)
                                {
                                    fnd = true;
                                    break;
                                }
                            if (!fnd)
                            {
                                AppendResult result;
                                fld.Column.Append<ItemType>(ref ds, QueryContext.IsAscending, out result, out succeeded);
                                if (!succeeded)
                                    return null;
                            }
                        }
                }
                Expression<Func<ItemType, bool>> predicate = null;
                Func<ItemType, bool> compiled;
                Func<ItemType, bool> combined = null;
                ParameterExpression parameter;
                // BuildPredicate must use the same parameter as FilterExpression so that the two
                // bodies can be joined into one lambda below.
                if (FilterExpression != null)
                    parameter = FilterExpression.Parameters[0];
                else
                {
                    // RootParameter is made once and then reused on later calls.
                    if (RootParameter == null)
                        RootParameter = Expression.Parameter(typeof(ItemType), "d");
                    parameter = RootParameter;
                }
                BuildPredicate(parent, IncludedNames, parameter, out predicate, out compiled, out succeeded);
                if (!succeeded)
                    return null;
                if (FilterExpression != null)
                {
                    if (predicate != null)
                    {
                        predicate = Expression.Lambda<Func<ItemType, bool>>(
                            Expression.AndAlso(predicate.Body, FilterExpression.Body),
                            new ParameterExpression[] { parameter });
                        // This is the in-memory counterpart of the joined tree, and both delegates
                        // must pass.
                        combined = d => compiled(d) && CompiledPredicate(d);
                    }
                    else
                    {
                        predicate = FilterExpression;
                        compiled = CompiledPredicate;
                    }
                }
                // Queryable sequences get the expression tree so the filter can be translated by
                // the query provider. Other sequences get a delegate, the combined one when both
                // filters exist.
                if (predicate != null)
                    ds = (ds is IQueryable<ItemType>)
                        ? (ds as IQueryable<ItemType>).Where(predicate)
                        : ds.Where(combined != null ? combined : compiled);
                return ds;
            }
        }

        public partial class AccessIdSource<ItemType> : DataProvider<ItemType> where ItemType : class, Data.FileSystemVShellDB.DataRecord8
        {
            public AccessIdSource(string[] names)
            {
                IncludedNames = names;
            }

            protected string[] IncludedNames = null;

            /// <summary>
            /// The name selectors the in-memory sort reuses, made on first use (as the other sources'
            /// selector pairs).
            /// </summary>
            private static Func<ItemType, string> ascendingNameSelector;
            private static Func<ItemType, string> descendingNameSelector;

            public override IQueryCopy Clone() { return new AccessIdSource<ItemType>(IncludedNames) { ParameterExpr = ParameterExpr }; }
        }
#endregion Classes
	}
}
