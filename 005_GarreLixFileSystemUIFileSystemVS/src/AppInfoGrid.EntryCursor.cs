/*
 * Wraps a source of FileRecord15-derived items and turns filter specifications into LINQ
 * expression trees and compiled delegates. Those are used to count items, find an item by label,
 * and add or remove items. AppendFilter builds a chain of filters in static state that every
 * cursor of the same ItemType shares. SetFilter then combines that chain with the cursor's own
 * filter and caches the result per filter key, and AppendFilter clears that cache whenever the
 * chain changes. BuildPredicate builds per-record predicates and caches them by label and key
 * text. The Resolve methods map field names to path text, and EmptyDataSource forwards resolution
 * to the target node's provider.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Linq;
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    public partial class AppInfoGrid : DependencyObject, IPagedDocument
    {
        /// <summary>
        /// Abstract cursor whose subclasses supply Fetch. Static fields belong to each closed
        /// generic type, so all cursors with the same ItemType share FilterCache, ExpressionCache
        /// and the chained predicate, while cursors with different ItemTypes keep separate copies.
        /// </summary>
        public abstract class EntryCursor<ItemType> : AppInfoGrid.DataSource where ItemType : FileRecord15
        {
            /// <summary>
            /// Stands in as the FilterCache key when SetFilter receives a null filter, because
            /// Dictionary does not accept null keys.
            /// </summary>
            private static FilterExpression DefaultFilter = new ApplicationCriteria2();
            /// <summary>
            /// The concrete kind of this sequence (IQueryable, Table, List or EntitySet) decides
            /// which branch Count, InsertOnSubmit, RemoveOnSubmit, AddToSet and FindByName take.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression RootParameter = null;
            protected FilterExpression CurrentFilter = null;
            protected FilterExpression PreviousFilter = null;
            /// <summary>
            /// The expression form is passed to IQueryable sources so the query provider can
            /// translate it. PredicateDelegate is its compiled form for in-memory sources, and
            /// SetFilter always assigns the two together.
            /// </summary>
            protected Expression<Func<ItemType, bool>> PredicateExpression = null;
            protected Func<ItemType, bool> PredicateDelegate = null;
            /// <summary>
            /// Filled through the out parameter of filter.ToExpression, and restored from
            /// FilterCache slot 1 on a cache hit.
            /// </summary>
            public string FilterText = "";
            /// <summary>
            /// Each entry holds [0] the predicate expression, [1] the filter text and [2] the
            /// compiled delegate, keyed by the filter object as passed to SetFilter (or
            /// DefaultFilter for null).
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> FilterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Keyed by "label_(keyText)"; each entry holds [0] the expression, [1] the compiled
            /// delegate and [2] the ParameterExpression the expression was built on.
            /// </summary>
            protected static Dictionary<string, ArrayList> ExpressionCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// Conjunction of every filter appended through AppendFilter since the last reset, or
            /// null when nothing is appended; ChainedDelegate is its compiled form.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> ChainedPredicate = null;
            protected static Func<ItemType, bool> ChainedDelegate = null;

            /// <summary>
            /// Implemented by subclasses to return the items related to record, reporting through
            /// found whether a lookup was possible.
            /// </summary>
            public abstract IEnumerable<ItemType> Fetch(FileRecord15 record, out bool found);

            #region EntryCursor

            public EntryCursor()
            {
            }

            #endregion 

            #region IsQueryableOrList

            /// <summary>
            /// True for any IQueryable (a LINQ to SQL Table included) or a List; InsertOnSubmit and
            /// RemoveOnSubmit do nothing when it is false.
            /// </summary>
            public bool IsQueryableOrList
            {
                get
                {
                    return ((this.Source is IQueryable<ItemType>) || (this.Source is List<ItemType>));
                }
            }

            #endregion 

            #region CreateFilterSpec

            /// <summary>
            /// Returns a fresh ApplicationFilter on every call; BuildPredicate relies on the
            /// instance being new when it checks that ParseFilter handed back that same object.
            /// </summary>
            public override FilterExpression CreateFilterSpec()
            {
                return new ApplicationFilter();
            }

            #endregion CreateFilterSpec

            #region BuildPredicate

            /// <summary>
            /// With a null record, found stays true and both outputs stay null. If BuildKeyText
            /// reports found false, the method returns at once with null outputs. A cached entry is
            /// reused only when it was built on the same ParameterExpression instance d, because a
            /// lambda body must reference the exact parameter object of its lambda; for any other d
            /// the predicate is rebuilt and the entry overwritten.
            /// </summary>
            protected virtual void BuildPredicate(FileRecord15 record, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool found)
            {
                found = true;
                expression = null;
                predicate = null;
                if (record != null)
                {
                    string keyText = this.BuildKeyText(record, Keys, out found);
                    if (!found)
                    {
                        return;
                    }
                    // For example, a record labelled "setup.exe" with key text "A,B" is cached
                    // under "setup.exe_(A,B)".
                    string cacheKey = record.Label + "_(" + keyText + ")";
                    ArrayList entry = null;
                    if ((!ExpressionCache.TryGetValue(cacheKey, out entry) || (entry[2] as ParameterExpression) != d))
                    {
                        FilterExpression spec = CreateFilterSpec();
                        FilterExpression parsed = ParseFilter(spec, keyText);
                        // A predicate is built only when parsing filled in the spec it was given.
                        // A null or different result leaves both outputs null, caches nothing, and
                        // still reports found as true.
                        if ((parsed != null) && ReferenceEquals(spec, parsed))
                        {
                            // The record is embedded as a constant so the generated predicate can
                            // compare each item against this record's values.
                            ConstantExpression recordConstant = Expression.Constant(record);
                            string text;
                            Expression body = parsed.ToExpression(d, recordConstant, false, out text);
                            expression = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { d });
                            predicate = expression.Compile();
                            // A null entry means the key was never cached, so a new entry is
                            // added; otherwise the key existed with another parameter and its
                            // slots are replaced in place.
                            if (entry == null)
                            {
                                entry = new ArrayList();
                                entry.Add(expression);
                                entry.Add(predicate);
                                entry.Add(d);
                                ExpressionCache.Add(cacheKey, entry);
                            }
                            else
                            {
                                entry[0] = expression;
                                entry[1] = predicate;
                                entry[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = entry[0] as Expression<Func<ItemType, bool>>;
                        predicate = entry[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Returns the member path text for a field: the fixed prefix, then Path, then the
            /// member name, with FileID mapping to Label. For example, Path "Owner." and name
            /// "AppVersion" give the prefix followed by "Owner.AppVersion". A null member value
            /// yields the literal "null" with hasValue false, and an unknown name yields "" with
            /// found false. depth is left unchanged.
            /// </summary>
            public override string Resolve(RecordBase item, string Name, ref int depth, ref bool isField, out bool hasValue, out bool found)
            {
                hasValue = true;
                found = true;
                ItemType d = ResolveItem(item, false);
                string type;
                switch(Name)
                {
                    case  "FileID":
                        isField = true;
                        type = "_2049591891." + Path + "Label";
                    break;
                    
                    case  "AppTitleStr":
                        isField = true;
                        if (d.AppTitleStr == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppTitleStr";
                    break;
                    
                    case  "AppVersion":
                        isField = true;
                        if (d.AppVersion == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppVersion";
                    break;
                    
                    case  "AppCopyright":
                        isField = true;
                        if (d.AppCopyright == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppCopyright";
                    break;
                    
                    case  "AppDescription":
                        isField = true;
                        if (d.AppDescription == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppDescription";
                    break;
                    
                    case  "AppProducer":
                        isField = true;
                        if (d.AppProducer == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppProducer";
                    break;
                    
                    case  "AppRuntimeType":
                        isField = true;
                        if (d.AppRuntimeType == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppRuntimeType";
                    break;
                    
                    case  "AppRuntimeVersion":
                        isField = true;
                        if (d.AppRuntimeVersion == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppRuntimeVersion";
                    break;
                    
                    case  "AppTargetFramework":
                        isField = true;
                        if (d.AppTargetFramework == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        type = "_2049591891." + Path + "AppTargetFramework";
                    break;
                    
                    default:
                        found = false;
                        type = "";
                    break;
                }
                return type;
            }

            /// <summary>
            /// Forwards with Prefix true, so results carry the same fixed prefix as the name-based
            /// overload.
            /// </summary>
            public override string Resolve(RecordBase item, FileNode node, ref int depth, ref bool isField, out bool hasValue, out bool found)
            {
                return this.Resolve(item, node, true, ref depth, ref isField, out hasValue, out found);
            }

            /// <summary>
            /// Like the name-based overload, but node.Name selects the member and Prefix false
            /// drops the fixed prefix, giving for example "Owner.AppVersion". FileID never reads
            /// the resolved item, so it has no null-value branch.
            /// </summary>
            public override string Resolve(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isField, out bool hasValue, out bool found)
            {
                hasValue = true;
                found = true;
                RecordBase record = item;
                bool useLast;
                // A node without a relation walks the full Path; one with a relation follows its
                // IsLast flag.
                if (node.Relation != null)
                {
                    useLast = node.Relation.IsLast;
                }
                else
                {
                    useLast = false;
                }
                ItemType d = ResolveItem(record, useLast);
                string type;
                switch(node.Name)
                {
                    case  "FileID":
                        isField = true;
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "Label";
                            break;
                        }
                        type = Path + "Label";
                    break;
                    
                    case  "AppTitleStr":
                        isField = true;
                        if (d.AppTitleStr == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppTitleStr";
                            break;
                        }
                        type = Path + "AppTitleStr";
                    break;
                    
                    case  "AppVersion":
                        isField = true;
                        if (d.AppVersion == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppVersion";
                            break;
                        }
                        type = Path + "AppVersion";
                    break;
                    
                    case  "AppCopyright":
                        isField = true;
                        if (d.AppCopyright == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppCopyright";
                            break;
                        }
                        type = Path + "AppCopyright";
                    break;
                    
                    case  "AppDescription":
                        isField = true;
                        if (d.AppDescription == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppDescription";
                            break;
                        }
                        type = Path + "AppDescription";
                    break;
                    
                    case  "AppProducer":
                        isField = true;
                        if (d.AppProducer == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppProducer";
                            break;
                        }
                        type = Path + "AppProducer";
                    break;
                    
                    case  "AppRuntimeType":
                        isField = true;
                        if (d.AppRuntimeType == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppRuntimeType";
                            break;
                        }
                        type = Path + "AppRuntimeType";
                    break;
                    
                    case  "AppRuntimeVersion":
                        isField = true;
                        if (d.AppRuntimeVersion == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppRuntimeVersion";
                            break;
                        }
                        type = Path + "AppRuntimeVersion";
                    break;
                    
                    case  "AppTargetFramework":
                        isField = true;
                        if (d.AppTargetFramework == null)
                        {
                            hasValue = false;
                            type = "null";
                            break;
                        }
                        if (Prefix)
                        {
                            type = "_2049591891." + Path + "AppTargetFramework";
                            break;
                        }
                        type = Path + "AppTargetFramework";
                    break;
                    
                    default:
                        found = false;
                        type = "";
                    break;
                }
                return type;
            }

            /// <summary>
            /// An empty or whitespace Path returns the item itself cast to ItemType. Otherwise, for
            /// example, "Owner.Package." is trimmed and split into ["Owner","Package"]. With last
            /// false this reads item.Owner and then its Package property; with last true it reads
            /// only the property named "Package" directly from item. The result is null when the
            /// final value is not an ItemType.
            /// </summary>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "")
                {
                    return item as ItemType;
                }
                string[] Paths = Path.TrimEnd(new char[] { '.' }).Split(new char[] { '.' });
                object Value = item;
                if (last)
                {
                    PropertyInfo lastProperty = Value.GetType().GetProperty(Paths[Paths.Length - 1]);
                    Value = lastProperty.GetValue(Value, null);
                }
                else
                {
                    for (int i = 0; (i < Paths.Length); i++)
                    {
                        PropertyInfo property = Value.GetType().GetProperty(Paths[i]);
                        Value = property.GetValue(Value, null);
                    }
                }
                return Value as ItemType;
            }

            /// <summary>
            /// Uses a cached predicate for this filter key when one exists, never forcing a
            /// rebuild.
            /// </summary>
            public void SetFilter(FilterExpression filter)
            {
                this.SetFilter(filter, false);
            }

            /// <summary>
            /// The predicate is rebuilt on a cache miss or when refresh is true; otherwise all
            /// three cached slots are restored, so cursors that share a filter key share one
            /// compiled delegate. When a chain exists the result is (!IsHidden || chain) &amp;&amp;
            /// filter, or just (!IsHidden || chain) for a null filter. For example, a hidden item
            /// that fails the chain is rejected, while a visible item passes the chain part
            /// whatever its values.
            /// </summary>
            public void SetFilter(FilterExpression filter, bool refresh)
            {
                this.CurrentFilter = filter;
                ArrayList cached;
                FilterExpression key = filter != null ? filter : DefaultFilter;
                if ((refresh || !FilterCache.TryGetValue(key, out cached)))
                {
                    cached = new ArrayList();
                    Expression<Func<ItemType, bool>> filterLambda;
                    if (filter != null)
                    {
                        // The chain's own parameter is reused so the filter body and the chain
                        // body reference one ParameterExpression. Lambda creation and compilation
                        // require every parameter used in the body to be bound.
                        ParameterExpression d = EntryCursor<ItemType>.ChainedPredicate == null ? Expression.Parameter(typeof(ItemType), "d") : EntryCursor<ItemType>.ChainedPredicate.Parameters[0];
                        Expression body = filter.ToExpression(d, out FilterText);
                        filterLambda = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { d });
                    }
                    else
                    {
                        // With a null filter, FilterText is not reassigned here, so whatever value
                        // it already holds is what gets cached in slot 1.
                        filterLambda = null;
                    }
                    if (EntryCursor<ItemType>.ChainedPredicate == null)
                    {
                        this.PredicateExpression = filterLambda;
                        this.PredicateDelegate = this.PredicateExpression == null ? null : this.PredicateExpression.Compile();
                    }
                    else
                    {
                        if (filterLambda == null)
                        {
                            ParameterExpression parameter = EntryCursor<ItemType>.ChainedPredicate.Parameters[0];
                            // PropertyOrField resolves IsHidden on ItemType at tree-building time.
                            UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                            BinaryExpression chained = Expression.OrElse(notHidden, EntryCursor<ItemType>.ChainedPredicate.Body);
                            this.PredicateExpression = Expression.Lambda<Func<ItemType, bool>>(chained, new ParameterExpression[] { parameter });
                            this.PredicateDelegate = this.PredicateExpression.Compile();
                        }
                        else
                        {
                            ParameterExpression parameter = EntryCursor<ItemType>.ChainedPredicate.Parameters[0];
                            UnaryExpression notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                            BinaryExpression chained = Expression.OrElse(notHidden, EntryCursor<ItemType>.ChainedPredicate.Body);
                            BinaryExpression combined = Expression.AndAlso(chained, filterLambda.Body);
                            this.PredicateExpression = Expression.Lambda<Func<ItemType, bool>>(combined, new ParameterExpression[] { parameter });
                            this.PredicateDelegate = this.PredicateExpression.Compile();
                        }
                    }
                    cached.Add(this.PredicateExpression);
                    cached.Add(FilterText);
                    cached.Add(this.PredicateDelegate);
                    // Add is used when no entry exists, and the indexer replaces an existing entry
                    // on refresh; Add on an existing key would throw ArgumentException.
                    if (!(refresh && FilterCache.ContainsKey(key)))
                    {
                        FilterCache.Add(key, cached);
                    }
                    else
                    {
                        FilterCache[key] = cached;
                    }
                }
                else
                {
                    this.PredicateExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    this.FilterText = cached[1] as string;
                    this.PredicateDelegate = cached[2] as Func<ItemType, bool>;
                }
                // Recorded only after the cache has been read or written, so it reflects the
                // filter now in effect.
                this.PreviousFilter = filter;
            }

            /// <summary>
            /// A null filter resets the whole chain and the filter cache and returns "". Otherwise
            /// the new filter's body is ANDed onto the existing chain using the chain's original
            /// parameter, and the delegate is recompiled. The returned text describes only the
            /// filter just appended, not the whole chain.
            /// </summary>
            public static string AppendFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    EntryCursor<ItemType>.FilterCache.Clear();
                    EntryCursor<ItemType>.ChainedPredicate = null;
                    EntryCursor<ItemType>.ChainedDelegate = null;
                    return "";
                }
                // All cached filter predicates were built against the old chain, so the cache is
                // cleared before the chain changes. The null case above clears it itself before
                // resetting the chain.
                if (EntryCursor<ItemType>.FilterCache != null)
                {
                    EntryCursor<ItemType>.FilterCache.Clear();
                }
                string text;
                if ((EntryCursor<ItemType>.ChainedPredicate == null))
                {
                    // The first appended filter creates the parameter that every later chain link,
                    // and SetFilter's own filter, will reuse.
                    ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                    Expression body = filter.ToExpression(d, true, out text);
                    EntryCursor<ItemType>.ChainedPredicate = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { d });
                    EntryCursor<ItemType>.ChainedDelegate = EntryCursor<ItemType>.ChainedPredicate.Compile();
                }
                else
                {
                    ParameterExpression parameter = EntryCursor<ItemType>.ChainedPredicate.Parameters[0];
                    Expression body = filter.ToExpression(parameter, true, out text);
                    BinaryExpression combined = Expression.AndAlso(EntryCursor<ItemType>.ChainedPredicate.Body, body);
                    EntryCursor<ItemType>.ChainedPredicate = Expression.Lambda<Func<ItemType, bool>>(combined, new ParameterExpression[] { parameter });
                    EntryCursor<ItemType>.ChainedDelegate = EntryCursor<ItemType>.ChainedPredicate.Compile();
                }
                return text;
            }

            /// <summary>
            /// Drops one cached predicate so the next SetFilter with this key rebuilds it; removing
            /// a key that is absent simply does nothing.
            /// </summary>
            public void RemoveFilter(FilterExpression key)
            {
                EntryCursor<ItemType>.FilterCache.Remove(key);
            }

            #endregion BuildPredicate

            #region Count

            /// <summary>
            /// IQueryable sources receive expression trees, so the identity Select and the Where
            /// stay inside the provider's query. Other sources run the compiled delegate in memory.
            /// Any exception, including one from a null Source reaching the in-memory path, is
            /// shown in a message box and the count becomes 0.
            /// </summary>
            public int Count()
            {
                int count;
                try
                {
                    if (this.PredicateExpression == null)
                    {
                        if (this.Source is IQueryable<ItemType>)
                        {
                            IQueryable<ItemType> query = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();
                            ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                            // The identity projection is built by hand as an expression tree; a C#
                            // lambda here would also be converted to one, but this keeps the
                            // parameter explicit.
                            count = query.Select<ItemType, ItemType>(Expression.Lambda<Func<ItemType, ItemType>>(d, new ParameterExpression[] { d })).Count<ItemType>();
                        }
                        else
                        {
                            count = this.Source.Select<ItemType, ItemType>(d => d).Count<ItemType>();
                        }
                    }
                    else if (this.Source is IQueryable<ItemType>)
                    {
                        IQueryable<ItemType> query = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        count = query.Select<ItemType, ItemType>(Expression.Lambda<Func<ItemType, ItemType>>(d, new ParameterExpression[] { d })).Where<ItemType>(this.PredicateExpression).Count<ItemType>();
                    }
                    else
                    {
                        count = this.Source.Select<ItemType, ItemType>(d => d).Where<ItemType>(this.PredicateDelegate).Count<ItemType>();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    count = 0;
                }
                return count;
            }

            #endregion 

            #region InsertAllOnSubmit

            /// <summary>
            /// A Table queues the entity for insertion until its DataContext submits changes, a
            /// List adds it immediately, and any other IQueryable is left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                if (this.IsQueryableOrList)
                {
                    if (this.Source is Table<ItemType>)
                    {
                        (this.Source as Table<ItemType>).InsertOnSubmit(entity);
                    }
                    else if (this.Source is List<ItemType>)
                    {
                        (this.Source as List<ItemType>).Add(entity);
                    }
                }
            }

            /// <summary>
            /// A Table queues a delete until submit, and a List removes the first equal element at
            /// once; other sources are left unchanged.
            /// </summary>
            public void RemoveOnSubmit(ItemType entity)
            {
                if (this.IsQueryableOrList)
                {
                    if (this.Source is Table<ItemType>)
                    {
                        (this.Source as Table<ItemType>).DeleteOnSubmit(entity);
                    }
                    else if (this.Source is List<ItemType>)
                    {
                        (this.Source as List<ItemType>).Remove(entity);
                    }
                }
            }

            #endregion InsertAllOnSubmit

            #region AddToSet

            /// <summary>
            /// Only an EntitySet that has already loaded or been assigned values receives the
            /// entity; otherwise the call does nothing, as it does for every other kind of Source.
            /// </summary>
            public void AddToSet(ItemType entity)
            {
                if ((this.Source is EntitySet<ItemType>))
                {
                    EntitySet<ItemType> set = (this.Source as EntitySet<ItemType>);
                    if (set.HasLoadedOrAssignedValues)
                    {
                        set.Add(entity);
                    }
                }
            }

            /// <summary>
            /// Mirrors AddToSet: removal happens only when Source is an EntitySet that has loaded
            /// or been assigned values.
            /// </summary>
            public void RemoveFromSet(ItemType entity)
            {
                if ((this.Source is EntitySet<ItemType>))
                {
                    EntitySet<ItemType> set = (this.Source as EntitySet<ItemType>);
                    if (set.HasLoadedOrAssignedValues)
                    {
                        set.Remove(entity);
                    }
                }
            }

            #endregion

            #region FindByName

            /// <summary>
            /// Matches a non-removed item by Label with SingleOrDefault, which gives null for no
            /// match and throws InvalidOperationException for more than one. With no chain, or with
            /// a source that is not IQueryable, the method returns null whenever
            /// FileSystemSyncView.IsInitialized is true. The chained predicate is applied only when
            /// a chain exists and Source is IQueryable, so a non-queryable source is searched
            /// without it.
            /// </summary>
            public override FileRecord15 FindByName(string name)
            {
                ItemType match;
                if (EntryCursor<ItemType>.ChainedPredicate == null)
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        return null;
                    }
                    match = this.Source.Where<ItemType>(d => (d.Label == name) && !d.IsRemoved).SingleOrDefault<ItemType>();
                }
                else if (this.Source is IQueryable<ItemType>)
                {
                    IQueryable<ItemType> query = (this.Source as IQueryable<ItemType>).AsQueryable<ItemType>();
                    match = query.Where<ItemType>(d => (d.Label == name) && !d.IsRemoved).Where<ItemType>(EntryCursor<ItemType>.ChainedPredicate).SingleOrDefault<ItemType>();
                }
                else
                {
                    if (FileSystemSyncView.IsInitialized)
                    {
                        return null;
                    }
                    match = this.Source.Where<ItemType>(d => (d.Label == name) && !d.IsRemoved).SingleOrDefault<ItemType>();
                }
                return match;
            }

            #endregion FindByName
        }

        public partial class EmptyFieldSource<ItemType> : EntryCursor<ItemType> where ItemType : FileRecord15
        {
            /// <summary>
            /// Set only by the constructor; Clone passes the same array reference, so a clone
            /// shares it with its source.
            /// </summary>
            protected string[] Keys = null;

            #region EmptyFieldSource

            public EmptyFieldSource(string[] keys)
            {
                this.Keys = keys;
            }

            #endregion 

            #region Clone

            /// <summary>
            /// The copy carries only Keys and ParameterExpr; Source, the current filter and the
            /// predicates start out at their defaults.
            /// </summary>
            public override QueryNode Clone()
            {
                return new EmptyFieldSource<ItemType>(this.Keys) {ParameterExpr = this.ParameterExpr};
            }

            #endregion 
        }

        public partial class EmptyDataSource : QueryNode
        {
            #region Resolve

            /// <summary>
            /// Adds one to depth and hands resolution to the provider of node.Target, so each pass
            /// through an empty source adds one level. For example, two empty sources in a row
            /// return depth plus two.
            /// </summary>
            public override string Resolve(RecordBase item, FileNode node, ref int depth, ref bool isField, out bool hasValue, out bool found)
            {
                depth = depth + 1;
                return node.Target.Provider.Resolve(item, node.Target, ref depth, ref isField, out hasValue, out found);
            }

            /// <summary>
            /// Same forwarding as the overload above, with Prefix passed through unchanged so the
            /// target decides whether to add the fixed prefix.
            /// </summary>
            public override string Resolve(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isField, out bool hasValue, out bool found)
            {
                depth = depth + 1;
                return node.Target.Provider.Resolve(item, node.Target, Prefix, ref depth, ref isField, out hasValue, out found);
            }

            #endregion Resolve
        }
    }
}
