/*
 * Builds the filtered, ordered entity queries behind a file list view, and works both over LINQ to
 * SQL tables and queryables and over in-memory sequences. QuerySource keeps one filter expression
 * per entity type in static fields. BuildFilter ANDs each new filter into that expression and
 * recompiles its delegate, and CreateNode reads the pair: the expression tree goes to queryable
 * sources and the compiled delegate to in-memory ones. NameSortedQuery and FlagSortedQuery build a
 * result in a fixed order of steps: a first sort on one entity member, an optional ordering from
 * the query context, orderings for filter columns not yet sorted, then a WHERE joining the user
 * filter with the instance filter. When any of those steps reports failure, BuildQuery returns
 * null with succeeded false. The write helpers pass inserts and removals to a Table, EntitySet or
 * List, whichever the source is.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using System.Windows;

using System.Data.Linq;
using System.Data.Linq.Mapping;


using GarreLix.FileSystem.Data.FileSystemVShellDB;

using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemListView : DependencyObject, IPagedDocument
    {
        public abstract partial class QuerySource<ItemType> : FileSystemListView.QueryNodeBase where ItemType : FileEntity2
        {
            #region EntityField_DuplexCheckKey
            private static FilterExpression EmptyKey = new AccountQueryNode();
            #endregion EntityField_DuplexCheckKey

            #region Expressions and Delegates
            /// <summary>
            /// Cached query data by filter key.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> KeyCache = new Dictionary<FilterExpression, ArrayList>();

            /// <summary>
            /// Cached query data by name.
            /// </summary>
            protected static Dictionary<string, ArrayList> NameCache = new Dictionary<string, ArrayList>();

            /// <summary>
            /// Filter expression shared by all queries of this entity type.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> CachedExpression = null;

            /// <summary>
            /// Compiled form of CachedExpression.
            /// </summary>
            protected static Func<ItemType, bool> CachedPredicate = null;

            /// <summary>
            /// Adds the filter to the shared expression, compiles it and returns the filter key.
            /// A null filter resets the shared expression.
            /// </summary>
            /// <param name="filter"></param>
            /// <returns></returns>
            public static string BuildFilter(FilterExpression filter)
            {
                // A null filter resets both the expression and its compiled delegate together,
                // empties KeyCache, whose entries embed the old expression, and returns an empty key.
                if (null == filter)
                {
                    if (KeyCache != null)
                        KeyCache.Clear();
                    CachedExpression = null;
                    CachedPredicate = null;
                    return "";
                }

                // KeyCache is emptied on every call, with or without a filter, so no cached entry
                // outlives a change to CachedExpression.
                if (KeyCache != null)
                {
                    KeyCache.Clear();
                }

                // ToExpression fills key. The key returned is the key of the filter passed in this
                // call only, not a key for the whole combined expression.
                String key;
                // Building the expression if it does not exist
                if (null == CachedExpression)
                {
                    // Parameter declaration 
                    ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");

                    // Adding a new expression
                    Expression bodyExpression = filter.ToExpression(param, true, out key);

                    // Compiling and storing the expression
                    CachedExpression = Expression.Lambda<Func<ItemType, bool>>(bodyExpression, param);
                    
                    // Recompiling after each change keeps CachedPredicate in step with
                    // CachedExpression. Static fields of a generic class exist once per closed
                    // ItemType, so each entity type keeps its own expression, delegate and caches.
                    CachedPredicate = CachedExpression.Compile();
                }
                // There are some past expressions
                else
                {

                    // The new body has to be built over the lambda's existing ParameterExpression.
                    // A body that referred to a different parameter object would make Compile
                    // throw, because that variable would not be defined in the lambda's scope.
                    ParameterExpression param = CachedExpression.Parameters[0];
                    
                    // Modifying the expression
                    // Creating the expression body
                    Expression bodyExpression = filter.ToExpression(param, true, out key);

                    // Filters accumulate. After BuildFilter(A) and then BuildFilter(B), the shared
                    // lambda is d => A(d) && B(d), and B is evaluated only where A holds. Only a
                    // call with a null filter starts over.
                    BinaryExpression body = Expression.AndAlso(CachedExpression.Body, bodyExpression);

                    // Compiling and storing the expression
                    CachedExpression = Expression.Lambda<Func<ItemType, bool>>(body, param);

                    CachedPredicate = CachedExpression.Compile();
                }

                return key;
            }

            #endregion Expressions and Delegates

            #region Work With Keys

            /// <summary>
            /// Remove key
            /// </summary>
            /// <param name="key"></param>
            public void RemoveFromCache(FilterExpression key)
            {
                // Only the KeyCache entry goes; CachedExpression, CachedPredicate and NameCache
                // stay as they are. Removing a key that is not present does nothing.
                KeyCache.Remove(key);
            }

            /// <summary>
            /// Counts the number of the returned entitites 
            /// Кол-во возвращаемых объектов запроса (Сущностей)
            /// </summary>
            /// <returns></returns>
            public int Count()
            {
                // The count is taken through the source itself. A queryable source gets the
                // expression form of the filter so that its provider evaluates it; any other
                // source runs the compiled FilterPredicate in memory.
                try
                {

                    // Counting if no setted filters on the query presented
                    if (null == FilterExpression)
                    {
                        // With no FilterExpression, every element of Source is counted.
                        if (Source is IQueryable<ItemType>)
                        {
                            IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();

                            return query.Select(d => d).Count<ItemType>();
                        }
                        else
                        return Source.Select(d => d).Count<ItemType>();
                    }
                    // Counting if with setted filters on the query presented
                    else
                    {
                        if (Source is IQueryable<ItemType>)
                        {
                            IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();

                            // Select(d => d) is an identity projection, so the count equals the
                            // number of rows that satisfy FilterExpression.
                            return query.Select(d => d).Where(FilterExpression).Count<ItemType>();
                        }
                        else
                        return this.Source.Select(d => d).Where(FilterPredicate).Count<ItemType>();
                    }
                }
                catch (Exception exc)
                {
                    // Any exception raised while counting, including one thrown by the provider
                    // when the query runs, is shown in a message box and turned into 0. Callers
                    // therefore cannot tell a failure from an empty result.
                    MessageBox.Show(exc.Message);
                    return 0;
                }
            }

            #endregion Work With Keys

            #region Work With Bidirection TABLE (IsOneToMany=false);
            /// <summary>
            /// Wrapper over Add\Remove on the Table
            /// </summary>
            /// <param name="entity"></param>
            public void InsertOnSubmit(ItemType entity)
            {
                // When IsWritable is false the call does nothing. A Table only queues the insert
                // until its DataContext submits changes, while a List gains the entity at once.
                // Any other kind of source is left untouched.
                if (this.IsWritable)
                {
                    if (this.Source is System.Data.Linq.Table<ItemType>)
                        (this.Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(entity);
                    if (this.Source is System.Collections.Generic.List<ItemType>)
                        (this.Source as System.Collections.Generic.List<ItemType>).Add(entity);
                }
            }

            /// <summary>
            /// Works like InsertOnSubmit. A Table queues the delete for the next submit, a List
            /// removes the first element equal to entity straight away, and a non-writable query or
            /// another kind of source is left as it is.
            /// </summary>
            public void DeleteOnSubmit16(ItemType entity)
            {
                if (this.IsWritable)
                {
                    if (this.Source is System.Data.Linq.Table<ItemType>)
                        (this.Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(entity);
                    if (this.Source is System.Collections.Generic.List<ItemType>)
                        (this.Source as System.Collections.Generic.List<ItemType>).Remove(entity);
                }
            }

            /// <summary>
            /// Wrapper over Add\Remove on the EntitySet
            /// </summary>
            /// <param name="entity"></param>
            public void AddToEntitySet(ItemType entity)
            {
                if (this.Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    var source = this.Source as System.Data.Linq.EntitySet<ItemType>;
                    // The EntitySet is changed only when HasLoadedOrAssignedValues is true,
                    // meaning its contents were loaded or assigned. Otherwise, and for any source
                    // that is not an EntitySet, nothing happens. IsWritable is not checked here.
                    if (source.HasLoadedOrAssignedValues)
                        source.Add(entity);
                };
            }

            public void RemoveFromEntitySet(ItemType entity)
            {
                if (this.Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    var source = this.Source as System.Data.Linq.EntitySet<ItemType>;
                    // Same guard as AddToEntitySet: an EntitySet with neither loaded nor assigned
                    // values is left as it is.
                    if (source.HasLoadedOrAssignedValues)
                        source.Remove(entity);
                };
            }
            #endregion Work With Bidirection TABLE (IsOneToMany=false);

            #region Specific For Derived Abstraction
            #region Is Cached Querying
            /// <summary> 
            /// 
            /// Возвращает активную сущность с заданным именем:
            /// из кэша контекста данных, если синхронизация инициализирована,
            /// иначе из источника запроса.
            /// 
            /// </summary> 
            /// <param name="name"></param> 
            /// <returns></returns> 
            public override FileEntity2 CreateNode(string name)
            {
                // The context's cache by name holds the account rows (FileEntity2) that the first commit names FileNode (our choice).
                GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntity2 node;
                // result stays null when nothing matches. SingleOrDefault throws if more than one
                // row passes the name and _52993035 test, so a name has to be unique among the
                // rows where _52993035 is false.
                ItemType result = null;
                #region delegates
                // With no shared filter, the name is looked up in the context's dictionary once
                // FileSystemSyncView.IsInitialized is set, and in Source before that.
                if (null == CachedExpression)
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // A dictionary hit whose _52993035 is set counts as not found. The method
                        // then returns null without querying Source.
                        if (FileSystemVShellDataContext.__399426139.__1794977451.TryGetValue(name, out node)
                                && !node._52993035)
                            return node;
                    }
                    else
                        result = Source.SingleOrDefault(d => d.__167441585 == name && !d._52993035);
                }
                #endregion delegates
                #region expressions
                else
                {
                    // A queryable source is queried with both the name test and CachedExpression,
                    // so its provider sees one filter, whether or not the sync view is
                    // initialized.
                    if (Source is IQueryable<ItemType>)
                    {
                        result = Source.AsQueryable()
                            .Where(d => d.__167441585 == name && !d._52993035)
                            .Where(CachedExpression)
                            .SingleOrDefault();
                    }
                    else if (FileSystemSyncView.IsInitialized)
                    {
                        // For an in-memory source with the sync view initialized, the cached node
                        // must also pass CachedPredicate. A hit is returned straight away; any
                        // miss ends in null.
                        if (FileSystemVShellDataContext.__399426139.__1794977451.TryGetValue(name, out node)
                                && !node._52993035
                                && CachedPredicate.Invoke((object)node as ItemType))
                            return node;
                    }
                    else
                        result = Source.SingleOrDefault(d => d.__167441585 == name && !d._52993035);
                }
                #endregion expressions

                return result;
            }
            #endregion Is Cached Querying
            #endregion Specific For Derived Abstraction
        }


        /// <summary>
        /// Orders entities by __167441585, ascending or descending as QueryContext._566407612
        /// decides. It then applies the context's orderings for unsorted filter columns and the
        /// combined WHERE built from the user filter and FilterExpression.
        /// </summary>
        public class NameSortedQuery<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : FileEntity2
        {

            /// <summary>
            /// Column names used to choose extra orderings and passed to _147161953. A null or
            /// empty array skips the column step.
            /// </summary>
            protected string[] FilterNames = null;
            public NameSortedQuery(string[] filterNames) 
            {
                this.FilterNames = filterNames;
            }

            /// <summary>
            /// The copy gets the same FilterNames array instance and this instance's ParameterExpr.
            /// Only those two values are passed on here.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileSystemListView.NameSortedQuery<ItemType>(this.FilterNames) 
                { 
                    ParameterExpr = this.ParameterExpr 
                };
            }

            /// <summary>
            /// Computes the Where Statement the sortfilter and putting the order by };
            /// Вычисляет выражение Where, условие sortfilter и ставит сортировку по первому полю;
            /// </summary>
            /// <param name="userFilter">User Filtr Predicate / Фильтр от пользователя</param>
            /// <param name="succeeded">Request Was Succeeded / Удачно ли был построен запрос</param>
            /// <returns></returns>
            public override IEnumerable<ItemType> BuildQuery(FileEntity2 userFilter, out Boolean succeeded)
            {
                // succeeded starts as true so that success is reported when no later step changes
                // it. ApplyTo, Append and _147161953 each set it again.
                succeeded = true;
                
                IEnumerable<ItemType> result;

                #region Default OrderByWithCasting
                // When QueryContext._566407612 is true the first sort is ascending, and when it is
                // false it is descending. The same flag is passed later to every Append call.
                if (QueryContext._566407612)
                {
                // For a queryable source the key selector is built as an expression tree and given
                // to Queryable.OrderBy, so the ordering stays part of the provider's query. An
                // in-memory source sorts with Enumerable.OrderBy and a compiled lambda.
                if (Source is IQueryable<ItemType>)
                {
                        IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();

                        ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        // The property is found by its string name only when this line runs. If no
                        // property "__167441585" exists on ItemType, Expression.Property throws
                        // ArgumentException, so the string and the member name must stay the same.
                        MemberExpression keyExpression = Expression.Property(param, "__167441585");
                        result = query.OrderBy(Expression.Lambda<Func<ItemType, string>>(keyExpression, param));
                }
                else
                result = Source.OrderBy(d => d.__167441585);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                {
                        IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();

                        ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression keyExpression = Expression.Property(param, "__167441585");
                        result = query.OrderByDescending(Expression.Lambda<Func<ItemType, string>>(keyExpression, param));
                }
                else
                result = Source.OrderByDescending(d => d.__167441585);
                }
                #endregion OrderByWithCasting

                #region ManyToMany OrderBy {1-st Field} In SQL Terms
                // When QueryContext._909329986 is set, its _377027632 receives result by ref and
                // may replace it. A false succeeded ends the method with null before any further
                // step runs.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.ApplyTo<ItemType>(ref result, out succeeded);

                    // Check the getter expression output for asserts
                    if (!succeeded)
                        return null;
                }
                #endregion ManyToMany OrderBy {1-st Field} In SQL Terms

                #region Non Grid-Bound Properties Get Selected Along With Records (!IncludesDeep)
                // Only columns named in FilterNames are considered. Contains compares names
                // exactly, so a listed name that matches no entry of QueryContext._976691184 is
                // simply ignored.
                if (null != FilterNames && FilterNames.Length > 0)
                {
                    // Columns named in the filter
                    var publicGetters = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));

                    // Columns already taking part in the sort
                    FileNode[] sortedColumns = QueryContext.__1125584296;

                    bool matched;

                    #region with traversing
                    foreach (var item in publicGetters)
                    {
                        // Because && binds tighter than ||, this reads item._213761316 ||
                        // (item._426120368 != null && item._426120368._213761316). The null check
                        // keeps the second half from throwing, and a column with either flag set
                        // is skipped.
                        if (item._213761316 
                            || item._426120368 != null 
                            && item._426120368._213761316)                        
                            continue;

                        matched = false;
                        // A column whose Name already appears in QueryContext.__1125584296 gets no
                        // second ordering. The inner loop stops at the first match.
                        foreach (var c in sortedColumns)
                        {
                            // current sort contains this element => no additional sorting
                            if (c.Name == item.Name)
                            {
                                matched = true;
                                break;
                            }
                        }

                        // Append can replace result through ref, so each call gets what the
                        // previous call left. The order in which publicGetters yields the columns
                        // is therefore the order in which their changes are applied.
                        if (!matched)
                        {
                            AppendResult appendResult;
                            // function with side-efects
                            item._377027632.Append<ItemType>(
                                        ref result,
                                        QueryContext._566407612,
                                        out appendResult,
                                        out succeeded);

                            // Check the getter expression output for asserts
                            if (!succeeded)
                                return null;
                        }
                    }
                    #endregion with traversing
                }
                #endregion Non Grid-Bound Properties Get Selected Along With Records (!IncludesDeep)

                #region Constructing WHERE expression (IN SQL WHERE CLAUSE TERMS)
                Expression<Func<ItemType, bool>> whereExpression = null;
                Func<ItemType, bool> wherePredicate = null;
                Func<ItemType, bool> predicate = null;

                // The WHERE lambda has to share FilterExpression's parameter so that the two
                // bodies can be joined with AndAlso below. With no FilterExpression, a parameter
                // is created once and kept in _1860837233, so later calls reuse the same object.
                ParameterExpression whereParam;
                if (null != this.FilterExpression)
                    whereParam = this.FilterExpression.Parameters[0];
                else
                {
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");

                    whereParam = _1860837233;
                }

                // _147161953 builds the user-filter expression and its delegate over whereParam. A
                // false succeeded ends the method with null; otherwise whereExpression may still
                // come back null, which means there is no user condition.
                _147161953(userFilter, FilterNames, whereParam, 
                    out whereExpression, out wherePredicate, out succeeded);

                if (!succeeded)
                { return null; }

                // combine with primary predicate by expression of delegate
                if (null != this.FilterExpression)
                {
                    // There are four cases. With both filters, one AndAlso lambda is built for
                    // queryables and a delegate calling both predicates for memory. With only
                    // FilterExpression, it is used as is. With only the user filter, the outputs
                    // of _147161953 stay unchanged. With neither, no Where is added.
                    if (null != whereExpression)
                    {

                        BinaryExpression body = Expression.AndAlso(whereExpression.Body, this.FilterExpression.Body);

                        whereExpression = Expression.Lambda<Func<ItemType, bool>>(body, whereParam);

                        // The combined delegate calls wherePredicate first and calls
                        // FilterPredicate only for elements that pass it, in the same operand
                        // order as the AndAlso above.
                        predicate = d => wherePredicate.Invoke(d)
                                                 && this.FilterPredicate.Invoke(d);
                    }
                    else // применяй само условие
                    {
                        // With no user condition the instance filter stands alone. predicate stays
                        // null, so the in-memory path below falls back to wherePredicate, which
                        // now holds FilterPredicate.
                        whereExpression = this.FilterExpression;
                        wherePredicate = this.FilterPredicate;
                    }
                }

                // apply lambda function
                if (null != whereExpression)
                {
                    // If the result so far is still an IQueryable, the expression goes to the
                    // provider. Otherwise the delegate is used: predicate when both filters were
                    // joined, and wherePredicate in every other case.
                    if (result is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)result).AsQueryable().Where(whereExpression);
                    else
                    result = result.Where(predicate != null 
                        ? predicate 
                        : wherePredicate);
                }

                #endregion Constructing WHERE EXPRESSION (IN SQL WHERE CLAUSE TERMS)

                return result;
            }

        }

        /// <summary>
        /// Runs the same pipeline as NameSortedQuery; only the first sort key differs. Here it is
        /// __538537694, a bool member, and in memory an ascending sort puts false before true, so
        /// with QueryContext._566407612 true the rows where it is false come first.
        /// </summary>
        public class FlagSortedQuery<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : FileEntity2
        {

            protected string[] FilterNames = null;
            public FlagSortedQuery(string[] filterNames) 
            {
                this.FilterNames = filterNames;
            }

            public override IQueryCopy Clone()
            {
                return new FileSystemListView.FlagSortedQuery<ItemType>(this.FilterNames) 
                { 
                    ParameterExpr = this.ParameterExpr 
                };
            }

            /// <summary>
            /// Computes the Where Statement the sortfilter and putting the order by };
            /// Вычисляет выражение Where, условие sortfilter и ставит сортировку по первому полю;
            /// </summary>
            /// <param name="userFilter">User Filtr Predicate / Фильтр от пользователя</param>
            /// <param name="succeeded">Request Was Succeeded / Удачно ли был построен запрос</param>
            /// <returns></returns>
            public override IEnumerable<ItemType> BuildQuery(FileEntity2 userFilter, out Boolean succeeded)
            {
                succeeded = true;

                IEnumerable<ItemType> result;

                #region Default OrderByWithCasting
                if (QueryContext._566407612)
                {
                    if (Source is IQueryable<ItemType>)
                {
                        IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
                        ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        // Expression.Lambda<Func<ItemType, bool>> requires the "__538537694"
                        // property to be of type bool. A property of any other type makes building
                        // the lambda throw.
                        MemberExpression keyExpression = Expression.Property(param, "__538537694");
                        result = query.OrderBy(Expression.Lambda<Func<ItemType, bool>>(keyExpression, param));
                    }
                    else
                result = Source.OrderBy(d => d.__538537694);
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                {
                        IQueryable<ItemType> query = ((IQueryable<ItemType>)Source).AsQueryable();
                        ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        MemberExpression keyExpression = Expression.Property(param, "__538537694");
                        result = query.OrderByDescending(Expression.Lambda<Func<ItemType, bool>>(keyExpression, param));
                    }
                    else
                result = Source.OrderByDescending(d => d.__538537694);
                }
                #endregion OrderByWithCasting

                #region ManyToMany OrderBy {1-st Field} In SQL Terms
                // From here on the steps match NameSortedQuery: the context's ordering, the column
                // appends and the combined WHERE run in the same order, with the same early null
                // returns.
                if (QueryContext._909329986 != null)
                {
                    QueryContext._909329986._377027632.ApplyTo<ItemType>(ref result, out succeeded);

                    // Check the getter expression output for asserts
                    if (!succeeded)
                        return null;
                }
                #endregion ManyToMany OrderBy {1-st Field} In SQL Terms

                #region Non Grid-Bound Properties Get Selected Along With Records (!IncludesDeep)
                if (null != FilterNames && FilterNames.Length > 0)
                {
                    // Columns named in the filter
                    var publicGetters = QueryContext._976691184.Where(d => FilterNames.Contains(d.Name));

                    // Columns already taking part in the sort
                    FileNode[] sortedColumns = QueryContext.__1125584296;

                    bool matched;

                    #region with traversing
                    foreach (var item in publicGetters)
                    {
                        if (item._213761316 
                            || item._426120368 != null 
                            && item._426120368._213761316)                        
                            continue;

                        matched = false;
                        foreach (var c in sortedColumns)
                        {
                            // current sort contains this element => no additional sorting
                            if (c.Name == item.Name)
                            {
                                matched = true;
                                break;
                            }
                        }

                        if (!matched)
                        {
                            AppendResult appendResult;
                            // function with side-efects
                            item._377027632.Append<ItemType>(
                                        ref result,
                                        QueryContext._566407612,
                                        out appendResult,
                                        out succeeded);

                            // Check the getter expression output for asserts
                            if (!succeeded)
                                return null;
                        }
                    }
                    #endregion with traversing
                }
                #endregion Non Grid-Bound Properties Get Selected Along With Records (!IncludesDeep)

                #region Constructing WHERE expression (IN SQL WHERE CLAUSE TERMS)
                Expression<Func<ItemType, bool>> whereExpression = null;
                Func<ItemType, bool> wherePredicate = null;
                Func<ItemType, bool> predicate = null;

                ParameterExpression whereParam;
                if (null != this.FilterExpression)
                    whereParam = this.FilterExpression.Parameters[0];
                else
                {
                    // The parameter is created lazily, as in NameSortedQuery, so repeated calls
                    // build the user filter over one ParameterExpression object.
                    if (_1860837233 == null)
                        _1860837233 = Expression.Parameter(typeof(ItemType), "d");

                    whereParam = _1860837233;
                }

                _147161953(userFilter, FilterNames, whereParam, 
                    out whereExpression, out wherePredicate, out succeeded);

                if (!succeeded)
                { return null; }

                // combine with primary predicate by expression of delegate
                if (null != this.FilterExpression)
                {
                    if (null != whereExpression)
                    {

                        BinaryExpression body = Expression.AndAlso(whereExpression.Body, this.FilterExpression.Body);

                        whereExpression = Expression.Lambda<Func<ItemType, bool>>(body, whereParam);

                        predicate = d => wherePredicate.Invoke(d)
                                                 && this.FilterPredicate.Invoke(d);
                    }
                    else // применяй само условие
                    {
                        whereExpression = this.FilterExpression;
                        wherePredicate = this.FilterPredicate;
                    }
                }

                // apply lambda function
                if (null != whereExpression)
                {
                    if (result is IQueryable<ItemType>)
                        result = ((IQueryable<ItemType>)result).AsQueryable().Where(whereExpression);
                    else
                    result = result.Where(predicate != null 
                        ? predicate 
                        : wherePredicate);
                }

                #endregion Constructing WHERE EXPRESSION (IN SQL WHERE CLAUSE TERMS)

                return result;
            }
        }


        public partial class NameOrderedQuery<ItemType> : FileSystemListView.QuerySource<ItemType> where ItemType : FileEntity2
        {

            /// <summary>
            /// Holds the filter column names given at construction. Clone passes on this same array
            /// and ParameterExpr, as the two other query types do.
            /// </summary>
            protected string[] FilterNames = null;
            public NameOrderedQuery(string[] filterNames) 
            {
                this.FilterNames = filterNames;
            }

            /// <summary>
            /// The new instance shares FilterNames with this one, so a change to an element of that
            /// array is seen by both.
            /// </summary>
            public override IQueryCopy Clone()
            {
                return new FileSystemListView.NameOrderedQuery<ItemType>(this.FilterNames) 
                { 
                    ParameterExpr = this.ParameterExpr 
                };
            }
        }
    }
}
