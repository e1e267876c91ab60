/*
 * Holds the filtering state and the record operations shared by the file browser's typed queries.
 * Static state is kept per ItemType. RebuildFilter accumulates a global filter, and ApplyCriteria
 * merges that global filter with per-call criteria into an expression and a compiled predicate,
 * caching both per criteria object. Subclasses read FilterExpression and FilterPredicate when they
 * build QueryRecords, and CountItems and FindRecord use them directly. Insert, delete and set
 * helpers forward to whichever concrete collection Source turns out to be.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileBrowserViewModel
    {
        public abstract partial class EntityQuery<ItemType> : FileBrowserViewModel.QueryBase where ItemType : class, GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB
        {
            /// <summary>
            /// Dictionary keys cannot be null, so this instance stands in as the cache key when no
            /// criteria are given.
            /// </summary>
            private static FilterExpression DefaultKey = new FileQueryNode();
            /// <summary>
            /// Each value holds exactly three items, in this order: FilterExpression, CriteriaKey
            /// and FilterPredicate. ApplyCriteria reads them back by those indexes. Static fields
            /// of a generic class are separate for each ItemType.
            /// </summary>
            protected static System.Collections.Generic.Dictionary<FilterExpression, System.Collections.ArrayList> CriteriaCache = new System.Collections.Generic.Dictionary<FilterExpression, System.Collections.ArrayList>();
            protected static System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> NameCache = new System.Collections.Generic.Dictionary<string, System.Collections.ArrayList>();
            /// <summary>
            /// Shared by every query instance of the same ItemType. It is replaced only by
            /// RebuildFilter, and ApplyCriteria reads it when it builds each filter.
            /// </summary>
            protected static System.Linq.Expressions.Expression<System.Func<ItemType, bool>> GlobalFilter = null;
            protected static System.Func<ItemType, bool> GlobalPredicate = null;
            /// <summary>
            /// With force false, a cached entry for the criteria is reused as is. With force true,
            /// the filter is always recompiled and the cache entry is replaced.
            /// </summary>
            public void ApplyCriteria(FilterExpression criteria, bool force)
            {
                this.Criteria = criteria;


                System.Collections.ArrayList arr;

                FilterExpression tempKey = criteria != null ? criteria : DefaultKey;

                if (force || !CriteriaCache.TryGetValue(tempKey, out arr))
                {
                    arr = new System.Collections.ArrayList();


                    System.Linq.Expressions.Expression<System.Func<ItemType, bool>> tempReturnLambda;
                    {
                        if (criteria != null)
                        {
                            // The criteria must share GlobalFilter's parameter so that its body
                            // can later be joined with GlobalFilter.Body.
                            System.Linq.Expressions.ParameterExpression tempParameter1 = GlobalFilter == null ? System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d") : GlobalFilter.Parameters[0];
                            // ToExpression also writes the CriteriaKey field, which is cached
                            // together with the filter.
                            System.Linq.Expressions.Expression tempReturn = criteria.ToExpression(tempParameter1, out CriteriaKey);
                            tempReturnLambda = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(tempReturn, tempParameter1);
                        }
                        else
                        {
                            tempReturnLambda = null;
                        }
                        if (GlobalFilter == null)
                        {
                            // With no global filter and no criteria, both the expression and the
                            // predicate become null, which means no filtering at all.
                            FilterExpression = tempReturnLambda;

                            FilterPredicate = FilterExpression?.Compile();
                        }
                        else
                        {
                            if (tempReturnLambda != null)
                            {
                                System.Linq.Expressions.ParameterExpression tempParameter = GlobalFilter.Parameters[0];
                                // The resulting filter is (!IsHidden || GlobalFilter) && criteria.
                                // An item whose IsHidden is false passes the global part whatever
                                // GlobalFilter says, while a hidden item must satisfy
                                // GlobalFilter. IsHidden is resolved by name at run time, so
                                // ItemType must expose it.
                                System.Linq.Expressions.UnaryExpression tempNot = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(tempParameter, "IsHidden"));
                                System.Linq.Expressions.BinaryExpression tempOrElse = System.Linq.Expressions.Expression.OrElse(tempNot, GlobalFilter.Body);
                                this.FilterExpression = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(System.Linq.Expressions.Expression.AndAlso(tempOrElse, tempReturnLambda.Body), tempParameter);

                                FilterPredicate = FilterExpression?.Compile();
                            }
                            else
                            {
                                // Without criteria, the filter is only the hidden-item rule:
                                // (!IsHidden || GlobalFilter).
                                System.Linq.Expressions.ParameterExpression tempParameter = GlobalFilter.Parameters[0];
                                System.Linq.Expressions.UnaryExpression tempNot = System.Linq.Expressions.Expression.Not(System.Linq.Expressions.Expression.PropertyOrField(tempParameter, "IsHidden"));
                                System.Linq.Expressions.BinaryExpression tempOrElse = System.Linq.Expressions.Expression.OrElse(
                                    tempNot,
                                    GlobalFilter.Body);
                                this.FilterExpression =
                                    System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                        tempOrElse,
                                        tempParameter);


                                FilterPredicate = FilterExpression.Compile();
                            }
                        }

                    }
                    arr.Add(FilterExpression);
                    arr.Add(CriteriaKey);
                    arr.Add(FilterPredicate);
                    // Add would throw on a duplicate key. A non-forced miss never has the key, so
                    // it adds; a forced rebuild replaces the entry if one is already present.
                    if (!force || !CriteriaCache.ContainsKey(tempKey)) CriteriaCache.Add(tempKey, arr);
                    else CriteriaCache[tempKey] = arr;
                }
                else
                {
                    // Cache hit: the three parts are read back in the order they were stored.
                    this.FilterExpression = arr[0] as System.Linq.Expressions.Expression<System.Func<ItemType, bool>>;
                    this.CriteriaKey = arr[1] as string;
                    this.FilterPredicate = arr[2] as System.Func<ItemType, bool>;
                }

                this.LastCriteria = criteria;
            }
            /// <summary>
            /// A null criteria resets the global filter and clears the cache, then returns an empty
            /// string. A non-null criteria is ANDed onto any existing global filter, so calling
            /// with A and then B leaves GlobalFilter as A &amp;&amp; B. It returns the string
            /// produced by ToExpression.
            /// </summary>
            public static string RebuildFilter(FilterExpression criteria)
            {
                if (criteria == null)
                {
                    if (CriteriaCache != null) CriteriaCache.Clear();
                    GlobalFilter = null;
                    GlobalPredicate = null;
                    return "";
                }
                else
                {
                    // Every cached entry was built from the old global filter, so all of them are
                    // dropped. The null path above drops them as well.
                    if (CriteriaCache != null) CriteriaCache.Clear();


                    string tempString;
                    {
                        if (GlobalFilter == null)
                        {
                            System.Linq.Expressions.ParameterExpression tempParameter1 = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                            System.Linq.Expressions.Expression tempReturn =
                                criteria.ToExpression(tempParameter1, true, out tempString);

                            GlobalFilter =
                                System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(tempReturn,
                                    tempParameter1);
                            GlobalPredicate = GlobalFilter.Compile();
                        }
                        else
                        {
                            // The existing parameter is reused so that the new body and the old
                            // body refer to the same lambda parameter.
                            System.Linq.Expressions.ParameterExpression tempParameter = GlobalFilter.Parameters[0];
                            System.Linq.Expressions.Expression tempReturn =
                                criteria.ToExpression(tempParameter, true, out tempString);

                            System.Linq.Expressions.BinaryExpression tempAnd =
                                System.Linq.Expressions.Expression.AndAlso(GlobalFilter.Body, tempReturn);
                            GlobalFilter = System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(tempAnd, tempParameter);
                            GlobalPredicate = GlobalFilter.Compile();
                        }

                    }
                    return tempString;
                }
            }

            /// <summary>
            /// Removing an entry makes the next non-forced ApplyCriteria with this key rebuild it.
            /// Dictionary.Remove throws on a null key.
            /// </summary>
            public void RemoveCached(FilterExpression key)
            {
                CriteriaCache.Remove(key);
            }
            /// <summary>
            /// Counts Source after FilterExpression is applied: through the provider when Source is
            /// an IQueryable, and in memory with FilterPredicate otherwise. Any exception is shown
            /// in a message box and the method returns 0, so a result of 0 can also mean the count
            /// failed.
            /// </summary>
            public int CountItems()
            {
                int tempReturn;
                try
                {
                    {
                        if (FilterExpression == null)
                        {
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                System.Linq.IQueryable<ItemType> tempQuery2 = (System.Linq.Queryable.AsQueryable<ItemType>(Source));
                                System.Linq.Expressions.ParameterExpression tempParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                tempReturn = System.Linq.Queryable.Count(System.Linq.Queryable.Select(tempQuery2, System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, ItemType>>(tempParameter, tempParameter)));
                            }
                            else
                            {
                                tempReturn = System.Linq.Enumerable.Count(System.Linq.Enumerable.Select(Source, (ItemType d) => d));
                            }
                        }
                        else
                        {
                            if (Source is System.Linq.IQueryable<ItemType>)
                            {
                                System.Linq.IQueryable<ItemType> tempQuery2 = (System.Linq.Queryable.AsQueryable<ItemType>(Source));
                                System.Linq.Expressions.ParameterExpression tempParameter =
                                    System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");
                                tempReturn = System.Linq.Queryable.Count(
                                    System.Linq.Queryable.Where(
                                        System.Linq.Queryable.Select(tempQuery2,
                                            System.Linq.Expressions.Expression
                                                .Lambda<System.Func<ItemType, ItemType>>(
                                                    tempParameter, tempParameter)), FilterExpression));
                            }
                            else
                            {
                                tempReturn = System.Linq.Enumerable.Count(
                                    System.Linq.Enumerable.Where(
                                        System.Linq.Enumerable.Select(
                                            Source, (ItemType d) => d),
                                        FilterPredicate));
                            }
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                    tempReturn = 0;
                }
                return tempReturn;
            }

            /// <summary>
            /// Does nothing unless IsQueryable is set. A LINQ to SQL Table only records a pending
            /// insert, applied when its DataContext submits changes; a List is changed at once.
            /// Sources of any other kind are left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (this.IsQueryable)
                {
                    if (this.Source is System.Data.Linq.Table<ItemType>)
                    {
                        (this.Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(item);
                    }
                    else if (this.Source is System.Collections.Generic.List<ItemType>)
                    {
                        (this.Source as System.Collections.Generic.List<ItemType>).Add(item);
                    }
                }
            }

            /// <summary>
            /// Same dispatch as InsertOnSubmit. For a List, Remove deletes only the first element
            /// equal to item.
            /// </summary>
            public void DeleteOnSubmit4(ItemType item)
            {
                if (this.IsQueryable)
                {
                    if (this.Source is System.Data.Linq.Table<ItemType>)
                    {
                        (this.Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(item);
                    }
                    else if (this.Source is System.Collections.Generic.List<ItemType>)
                    {
                        (this.Source as System.Collections.Generic.List<ItemType>).Remove(item);
                    }
                }
            }

            /// <summary>
            /// Only an EntitySet that has loaded or assigned values is changed; in every other case
            /// the item is not added.
            /// </summary>
            public void AddToSet(ItemType item)
            {
                if (this.Source is System.Data.Linq.EntitySet<ItemType>)
                {

                    System.Data.Linq.EntitySet<ItemType> tempSource = this.Source as System.Data.Linq.EntitySet<ItemType>;
                    if (tempSource.HasLoadedOrAssignedValues)
                    {
                        tempSource.Add(item);
                    }

                }

            }

            public void RemoveFromSet(ItemType item)
            {
                if (this.Source is System.Data.Linq.EntitySet<ItemType>)
                {

                    System.Data.Linq.EntitySet<ItemType> tempSource = this.Source as System.Data.Linq.EntitySet<ItemType>;
                    if (tempSource.HasLoadedOrAssignedValues)
                    {
                        tempSource.Remove(item);
                    }

                }
            }
            /// <summary>
            /// Looks up the single record whose Label equals label and whose _52993035 is false.
            /// SingleOrDefault returns null when there is no match and throws when more than one
            /// record matches. On the in-memory paths the method returns null while
            /// FileSystemSyncView.IsInitialized is true.
            /// </summary>
            public override GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB FindRecord(string label)
            {
                ItemType tempReturn;


                tempReturn = default(ItemType);
                {
                    if (GlobalFilter == null)
                    {
                        {
                            if (FileSystemSyncView.IsInitialized)
                            {
                                return null;
                            }
                            tempReturn = System.Linq.Enumerable.SingleOrDefault(System.Linq.Enumerable.Where(this.Source, d => d.Label == label && d._52993035 == (false)));
                        }
                    }
                    else
                    {
                        if (Source is System.Linq.IQueryable<ItemType>)
                        {
                            System.Linq.IQueryable<ItemType> tempQuery2 =
                                (System.Linq.Queryable.AsQueryable<ItemType>(Source));
                            System.Linq.Expressions.ParameterExpression tempParameter = System.Linq.Expressions.Expression.Parameter(typeof(ItemType), "d");

                            // The label is wrapped in an anonymous object and read as a field, so
                            // the provider sees a member access rather than an inline literal. The
                            // result is then further filtered by GlobalFilter.
                            tempReturn = System.Linq.Queryable.SingleOrDefault(
                                    System.Linq.Queryable.Where(System.Linq.Queryable.Where(tempQuery2,
                                        System.Linq.Expressions.Expression.Lambda<System.Func<ItemType, bool>>(
                                            System.Linq.Expressions.Expression.AndAlso(
                                                System.Linq.Expressions.Expression.Equal(
                                                    System.Linq.Expressions.Expression.Property(tempParameter,
                                                        typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.ShareInfoB)
                                                            .GetMethod("get_Label",
                                                                System.Reflection.BindingFlags.NonPublic |
                                                                System.Reflection.BindingFlags.Public |
                                                                System.Reflection.BindingFlags.Instance, null,
                                                                new System.Type[] {}, null)),
                                                    System.Linq.Expressions.Expression.Field(
                                                        System.Linq.Expressions.Expression.Constant(
                                                            new
                                                            {
                                                                label = label
                                                            }),
                                                        "label"),
                                                    false,
                                                    typeof(string).GetMethod("op_Equality",
                                                        new System.Type[]
                                                        {
                                                            typeof(string),
                                                            typeof(string)
                                                        })),
                                                System.Linq.Expressions.Expression.Not(
                                                    System.Linq.Expressions.Expression.Property(tempParameter,
                                                        typeof(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase)
                                                            .GetMethod("get__52993035",
                                                                System.Reflection.BindingFlags.NonPublic |
                                                                System.Reflection.BindingFlags.Public |
                                                                System.Reflection.BindingFlags.Instance, null,
                                                                new System.Type[] {}, null)))),
                                            tempParameter)), GlobalFilter));
                        }
                        else
                        {
                            if (FileSystemSyncView.IsInitialized)
                            {
                                return null;
                            }
                            // This in-memory path filters only by label and _52993035; it does not
                            // evaluate GlobalFilter.
                            tempReturn = System.Linq.Enumerable.SingleOrDefault(System.Linq.Enumerable.Where(this.Source, d => d.Label == label && d._52993035 == (false)));
                        }
                    }
                }
            
                return tempReturn;
            }
        }
    }
}
