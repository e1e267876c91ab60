/*
 * Turns filter trees into LINQ expression lambdas, compiles them and caches the results so that
 * shell item sources can be counted, searched and edited. ResetFilter builds a combined filter
 * that is shared per item type, and ApplyFilter merges it into each instance's own filter. Because
 * of this, ResetFilter must run before ApplyFilter for the merge to take effect, and it clears the
 * cache of merged filters. The Translate overloads map field names and nodes to member-path
 * strings, and FieldSelector forwards node translation one level further down. CountItems,
 * FindByKey and the insert and delete helpers branch on the runtime type of Source.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Linq;
    using System.Linq.Expressions;
    using Expression = System.Linq.Expressions.Expression;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Input;

    public partial class ShellItemCatalog : DependencyObject, IPagedDocument
    {
        public static readonly DependencyProperty ShortNameProperty;
        public static readonly DependencyProperty NameProperty;
        public static readonly DependencyProperty CategoryProperty;
        public static readonly DependencyProperty PageCountProperty;
        public static readonly DependencyProperty IsReadOnlyProperty;
        public static readonly RoutedCommand NextPageCommand;
        public static readonly RoutedCommand PreviousPageCommand;
        public static readonly RoutedCommand FirstPageCommand;
        public static readonly RoutedCommand LastPageCommand;
        public static readonly RoutedCommand RefreshPageCommand;
        /// <summary>
        /// These two fields are static, so every catalog shares them; the static constructor starts
        /// them as null and an empty dictionary.
        /// </summary>
        private static FilterExpression currentDocument;
        private static Dictionary<string, TreeItem> itemsByKey;

        /// <summary>
        /// Runs once, before the type is first used. The defaults are null for the string
        /// properties, 0 for PageCount and true for IsReadOnly.
        /// </summary>
        static ShellItemCatalog()
        {
            NameProperty =
                DependencyProperty.Register("Name", typeof(string), typeof(ShellItemCatalog), new UIPropertyMetadata(null));
            CategoryProperty =
                DependencyProperty.Register("Category", typeof(string), typeof(ShellItemCatalog), new UIPropertyMetadata(null));
            // The change callback copies each new value onto the instance's PageCount member. It
            // casts the sender with as, so the owner must be a ShellItemCatalog.
            PageCountProperty =
                DependencyProperty.Register("PageCount", typeof(int), typeof(ShellItemCatalog), new UIPropertyMetadata(0, (o,e) => { (o as ShellItemCatalog).PageCount = (int)e.NewValue; }));
            ShortNameProperty =
                DependencyProperty.Register("ShortName", typeof(string), typeof(ShellItemCatalog), new UIPropertyMetadata(null));
            IsReadOnlyProperty =
                DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(ShellItemCatalog), new UIPropertyMetadata(true));
            NextPageCommand = new RoutedCommand("NextPageCommand", typeof(ShellItemCatalog));
            PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(ShellItemCatalog));
            LastPageCommand = new RoutedCommand("LastPageCommand", typeof(ShellItemCatalog));
            RefreshPageCommand = new RoutedCommand("RefreshPageCommand", typeof(ShellItemCatalog));
            FirstPageCommand = new RoutedCommand("FirstPageCommand", typeof(ShellItemCatalog));
            currentDocument = null;
            itemsByKey = new Dictionary<string, TreeItem>();
        }

        /// <summary>
        /// Adds an abstract lookup by key to the query base; Alias and SourceName both return the
        /// same fixed string.
        /// </summary>
        public abstract class DataSource : IQueryCopy
        {
            public abstract LinkEntity FindByKey(string key);

            public override string Alias
            {
                get { return "_1371523116"; }
            }

            public override string SourceName
            {
                get { return "_1371523116"; }
            }
        }

        /// <summary>
        /// Produces no filter of its own. Name-based translation consumes the name and returns an
        /// empty string, while node-based translation passes the call on to the translator reached
        /// through the node.
        /// </summary>
        public class FieldSelector : IQueryCopy
        {
            public override string Alias
            {
                get { return "_1371523116"; }
            }

            public override string SourceName
            {
                get { return "_1371523116"; }
            }

            public override FilterExpression CreateFilter()
            {
                return null;
            }

            /// <summary>
            /// This array is used only by Clone, which passes on the same array reference rather
            /// than a copy.
            /// </summary>
            private FileNode[] columns = null;

            public FieldSelector(FileNode[] fields)
            {
                columns = fields;
            }

            public override IQueryCopy Clone()
            {
                return new FieldSelector(columns) { ParameterExpr = ParameterExpr };
            }

            public override string Translate(RecordBase item, string Name, ref int depth, ref bool usesEntity,
                                              out bool hasValue, out bool handled)
            {
                handled = true;
                hasValue = true;
                // Depth grows by one on every pass through a translator, so a chain of forwarding
                // FieldSelectors adds one per hop before the final translator runs.
                depth += 1;
                return "";
            }

            public override string Translate(RecordBase item, FileNode node, ref int depth, ref bool usesEntity,
                                              out bool hasValue, out bool handled)
            {
                depth += 1;
                return node._909329986.__1131323166.Translate(item, node._909329986, ref depth, ref usesEntity, out hasValue, out handled);
            }

            public override string Translate(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool usesEntity,
                                              out bool hasValue, out bool handled)
            {
                depth += 1;
                return node._909329986.__1131323166.Translate(item, node._909329986, Prefix, ref depth, ref usesEntity, out hasValue, out handled);
            }
        }

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so FilterCache,
        /// ExpressionCache and the combined filter are shared by every SourceQuery with the same
        /// ItemType, but not across item types.
        /// </summary>
        public abstract class SourceQuery<ItemType> : DataSource where ItemType : RecordBase, LinkEntity
        {
            public abstract IEnumerable<ItemType> ReadItems(LinkEntity entity, out bool handled);

            /// <summary>
            /// Source may be any sequence; IsWritable, CountItems and the edit helpers choose their
            /// path by testing its runtime type.
            /// </summary>
            public IEnumerable<ItemType> Source = null;
            protected ParameterExpression Parameter = null;
            protected FilterExpression ActiveFilter = null;
            protected FilterExpression LastFilter = null;
            protected Expression<Func<ItemType, bool>> FilterExpression = null;
            protected Func<ItemType, bool> FilterDelegate = null;
            /// <summary>
            /// Filled through the out argument of filter.ToExpression in ApplyFilter, and restored
            /// from the cache on a hit.
            /// </summary>
            public string FilterText = "";
            /// <summary>
            /// A Dictionary cannot hold a null key, so this sentinel is the cache key for a null
            /// filter.
            /// </summary>
            private static FilterExpression noFilterKey = new MetaFilterNode();
            /// <summary>
            /// Each entry holds three items: [0] the merged lambda, [1] the filter text and [2] the
            /// compiled delegate, in the order ApplyFilter writes and reads them.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> FilterCache = new Dictionary<FilterExpression, ArrayList>();
            /// <summary>
            /// Each entry holds three items: [0] the lambda, [1] the compiled predicate and [2] the
            /// ParameterExpression the lambda was built over.
            /// </summary>
            protected static Dictionary<string, ArrayList> ExpressionCache = new Dictionary<string, ArrayList>();
            protected static Expression<Func<ItemType, bool>> CombinedFilterExpression = null;
            protected static Func<ItemType, bool> CombinedFilterDelegate = null;

            public SourceQuery()
            {
            }

            public bool IsWritable
            {
                // Table<T> is an IQueryable, so it passes this check. An IQueryable that is
                // neither a Table nor a List also passes, but the insert and delete helpers leave
                // it unchanged.
                get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
            }

            public override FilterExpression CreateFilter()
            {
                return new MetaFilterLeaf();
            }

            /// <summary>
            /// Results stay null when entity is null or parsing fails, and handled is false when
            /// key extraction reports the entity unhandled. The cache key joins the label and the
            /// keys; for example, label "Dir" with keys "k" gives "Dir_(k)".
            /// </summary>
            protected virtual void BuildFilter(LinkEntity entity, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate, out bool handled)
            {
                handled = true;
                expression = null;
                predicate = null;
                if (entity != null)
                {
                    string keys = __1691419486(entity, Keys, out handled);
                    if (!handled) return;
                    string f = entity.Label + "_(" + keys + ")";
                    ArrayList lt = null;
                    // A cached lambda is only reused when it was built over this exact
                    // ParameterExpression object. A body bound to a different parameter cannot be
                    // placed inside a tree that uses d.
                    if (!SourceQuery<ItemType>.ExpressionCache.TryGetValue(f, out lt) || (lt[2] as ParameterExpression) != d)
                    {
                        FilterExpression filter = CreateFilter();
                        FilterExpression parsed = __1214604026(filter, keys);
                        // The parse is accepted only when it returns the same filter object it was
                        // given. Any other result leaves expression and predicate null and keeps
                        // the old cache entry.
                        if (parsed != null && filter == parsed)
                        {
                            // The entity is embedded as a constant, so the compiled predicate is
                            // tied to this entity object.
                            var entityConstant = Expression.Constant(entity);
                            string text;
                            Expression<Func<ItemType, bool>> lambda =
                                Expression.Lambda<Func<ItemType, bool>>(parsed.ToExpression(d, entityConstant, false, out text), d);
                            expression = lambda;
                            predicate = lambda.Compile();

                            // A null lt means there was no entry. Otherwise the existing list is
                            // overwritten in place, which keeps the dictionary pointing at the
                            // same list.
                            if (lt == null)
                            {
                                lt = new ArrayList();
                                lt.Add(lambda); lt.Add(predicate); lt.Add(d);
                                ExpressionCache.Add(f, lt);
                            }
                            else
                            {
                                lt[0] = lambda;
                                lt[1] = predicate;
                                lt[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = lt[0] as Expression<Func<ItemType, bool>>;
                        predicate = lt[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// "FileID" maps to the Label member under Path. "MetaInfo" maps to a member path, or
            /// to the literal "null" with hasValue false when the resolved item's member is null.
            /// For other names, usesEntity is left alone and handled becomes false.
            /// </summary>
            public override string Translate(RecordBase item, string Name, ref int depth, ref bool usesEntity,
                                              out bool hasValue, out bool handled)
            {
                hasValue = true;
                handled = true;
                // The item is resolved before the name is checked, so the full path walk runs even
                // for names that end up unhandled. The MetaInfo case needs a non-null result here.
                var fritem = ResolveItem(item, false);

                switch (Name)
                {
                    case "FileID": usesEntity = true; return "_2049591891." + Path + "Label";
                    case "MetaInfo":
                        {
                            usesEntity = true;

                            if (fritem.__423359324 == null)
                            {
                                hasValue = false;
                                return "null";
                            }
                            return "_2049591891." + Path + "__423359324";
                        }
                }
                handled = false;
                return "";
            }


            public override string Translate(RecordBase item, FileNode node, ref int depth, ref bool usesEntity,
                                              out bool hasValue, out bool handled)
            {
                return Translate(item, node, true, ref depth, ref usesEntity, out hasValue, out handled);
            }

            /// <summary>
            /// With Prefix false, the leading fixed segment is dropped. For example, Path "Parent."
            /// gives "_2049591891.Parent.Label" with Prefix true and "Parent.Label" with Prefix
            /// false. The node's flag decides whether only the last path segment is resolved.
            /// </summary>
            public override string Translate(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool usesEntity,
                                              out bool hasValue, out bool handled)
            {
                hasValue = true;
                handled = true;
                var fritem = ResolveItem(item, node._426120368 != null && node._426120368._213761316);

                switch (node.Name)
                {
                    case "FileID":
                        {
                            usesEntity = true;
                            return Prefix ? "_2049591891." + Path + "Label" : Path + "Label";
                        }
                    case "MetaInfo":
                        {
                            usesEntity = true;

                            if (fritem.__423359324 == null)
                            {
                                hasValue = false;
                                return "null";
                            }
                            return Prefix ? "_2049591891." + Path + "__423359324" : Path + "__423359324";
                        }
                }
                handled = false;
                return "";
            }

            /// <summary>
            /// A blank Path returns the item itself. Otherwise, the trailing dot is removed and
            /// each segment is read by reflection: Path "Owner.Folder." reads item.Owner and then
            /// .Folder. When last is true, only "Folder" is read, and it is read straight from
            /// item. Every segment read must name a public property, or GetValue is called on a
            /// null PropertyInfo and throws. The result is cast with as, so a value of another type
            /// becomes null.
            /// </summary>
            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;

                String[] SplitPath = Path.TrimEnd('.').Split('.');
                object ids = item;

                if (last)
                {
                    PropertyInfo p = ids.GetType().GetProperty(SplitPath[SplitPath.Length - 1]);
                    ids = p.GetValue(ids, null);
                }
                else
                    for (int i = 0; i < SplitPath.Length; i++)
                    {
                        PropertyInfo p = ids.GetType().GetProperty(SplitPath[i]);
                        ids = p.GetValue(ids, null);
                    }
                return ids as ItemType;
            }

            public void ApplyFilter(FilterExpression filter)
            {
                ApplyFilter(filter, false);
            }

            public void ApplyFilter(FilterExpression filter, bool force)
            {
                // ActiveFilter is set before the cache lookup, so it always reflects the latest
                // call, even on a cache hit.
                ActiveFilter = filter;
                var e = filter != null ? filter : noFilterKey;

                ArrayList lt;
                // With force, the entry is rebuilt even when one is cached, for example after a
                // filter object has been changed in place.
                if (force || !FilterCache.TryGetValue(e, out lt))
                {
                    lt = new ArrayList();
                    Expression<Func<ItemType, bool>> lambda;
                    if (filter != null)
                    {
                        // The combined filter's own parameter is reused because both bodies must
                        // share one ParameterExpression object when they are joined with AndAlso.
                        // A body bound to another parameter fails when the lambda is compiled.
                        ParameterExpression d = CombinedFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : CombinedFilterExpression.Parameters[0];
                        lambda = Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(d, out FilterText), d);
                    }
                    else lambda = null;

                    // Without a combined filter, the instance filter is used alone, and a null
                    // filter leaves both the expression and the delegate null, so CountItems
                    // counts everything.
                    if (CombinedFilterExpression == null)
                    {
                        FilterExpression = lambda;
                        FilterDelegate = FilterExpression == null ? null : FilterExpression.Compile();
                    }
                    else if (lambda != null)
                    {
                        ParameterExpression ptemp = CombinedFilterExpression.Parameters[0];
                        // Items whose IsHidden is false pass the combined part whatever it says,
                        // so the combined filter only decides for hidden items. The result is
                        // (!IsHidden || combined) && lambda. PropertyOrField throws if ItemType
                        // has no IsHidden member.
                        var nullpassed = Expression.Not(Expression.PropertyOrField(ptemp, "IsHidden"));
                        var combined = Expression.OrElse(nullpassed, CombinedFilterExpression.Body);

                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
                            Expression.AndAlso(combined, lambda.Body), ptemp);
                        FilterDelegate = FilterExpression.Compile();
                    }
                    else
                    {
                        // With a combined filter but no instance filter, only the combined part
                        // (!IsHidden || combined) applies.
                        ParameterExpression ptemp = CombinedFilterExpression.Parameters[0];
                        var nullpassed = Expression.Not(Expression.PropertyOrField(ptemp, "IsHidden"));
                        BinaryExpression body = Expression.OrElse(nullpassed, CombinedFilterExpression.Body);

                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, ptemp);
                        FilterDelegate = FilterExpression.Compile();

                    }

                    lt.Add(FilterExpression); lt.Add(FilterText); lt.Add(FilterDelegate);
                    // Without force, a build only happens on a cache miss, so Add cannot meet a
                    // duplicate key. With force, the key may already exist, so the entry is
                    // replaced by assignment instead.
                    if ((!force || !FilterCache.ContainsKey(e))) FilterCache.Add(e, lt); else FilterCache[e] = lt;
                }
                else
                {
                    FilterExpression = lt[0] as Expression<Func<ItemType, bool>>;
                    FilterText = lt[1] as string;
                    FilterDelegate = lt[2] as Func<ItemType, bool>;
                }
                // LastFilter is recorded on both the build path and the cache-hit path.
                LastFilter = filter;
            }

            /// <summary>
            /// A null filter drops the combined filter and FilterCache; a non-null
            /// filter clears FilterCache first, because cached page filters were merged with the
            /// previous combined filter and would be stale.
            /// </summary>
            public static string ResetFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (FilterCache != null) FilterCache.Clear();
                    CombinedFilterExpression = null;
                    CombinedFilterDelegate = null;
                    return "";
                }
                else
                {
                    if (FilterCache != null) FilterCache.Clear();
                    string text;
                    // The first non-null filter builds a fresh parameter named "d", which every
                    // later merge reuses.
                    if (CombinedFilterExpression == null)
                    {
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        var body = filter.ToExpression(d, true, out text);
                        CombinedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, d);
                        CombinedFilterDelegate = CombinedFilterExpression.Compile();
                    }
                    else
                    {
                        // Successive calls accumulate: ResetFilter(A) followed by ResetFilter(B)
                        // leaves A && B, and only a null call starts over. The returned text
                        // describes the newest filter only. ExpressionCache is not cleared.
                        ParameterExpression d = CombinedFilterExpression.Parameters[0];
                        Expression body = filter.ToExpression(d, true, out text);
                        body = Expression.AndAlso(CombinedFilterExpression.Body, body);

                        CombinedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(body, d);
                        CombinedFilterDelegate = CombinedFilterExpression.Compile();
                    }
                    return text;
                }
            }

            /// <summary>
            /// The key must be the same filter object given to ApplyFilter. A null-filter entry
            /// sits under the private sentinel, so it cannot be removed here, and Dictionary.Remove
            /// throws on a null key.
            /// </summary>
            public void RemoveCachedFilter(FilterExpression key)
            {
                FilterCache.Remove(key);
            }

            /// <summary>
            /// Queryable sources get the expression tree, which their provider can translate into a
            /// counting query. Other sources run the compiled delegate in memory. Any exception,
            /// including one from a null Source, is shown in a message box and 0 is returned, so 0
            /// can mean either no items or a failure.
            /// </summary>
            public int CountItems()
            {
                try
                {
                    if (FilterExpression == null)
                        return Source is IQueryable<ItemType> ?
                             (Source as IQueryable<ItemType>)
                             .AsQueryable()
                             .Select(d => d).Count() :
                             Source.
                             Select(d => d).Count();
                    else
                        return Source is IQueryable<ItemType> ?
                            (Source as IQueryable<ItemType>)
                            .AsQueryable()
                            .Select(d => d)
                            .Where(FilterExpression)
                            .Count()
                            :
                            Source.
                            Select(d => d)
                            .Where(FilterDelegate)
                            .Count();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }

            /// <summary>
            /// A Table only queues the insert, which LINQ to SQL performs when SubmitChanges runs,
            /// while a List gains the item at once. Other sources are ignored.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                if (IsWritable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).InsertOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Add(entity);
                }
            }

            /// <summary>
            /// This mirrors InsertOnSubmit. List.Remove drops the first equal item, and its false
            /// result for a missing item is ignored.
            /// </summary>
            public void DeleteOnSubmit11(ItemType entity)
            {
                if (IsWritable)
                {
                    if (Source is Table<ItemType>)
                        (Source as Table<ItemType>).DeleteOnSubmit(entity);
                    else if (Source is List<ItemType>)
                        (Source as List<ItemType>).Remove(entity);
                }
            }

            /// <summary>
            /// Only an EntitySet that already has loaded or assigned values is changed; any other
            /// Source, or an EntitySet with neither, is left untouched.
            /// </summary>
            public void AddIfLoaded(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                    {
                        entitySet.Add(entity);
                    }
                }
            }

            /// <summary>
            /// Same rule as AddIfLoaded: only an EntitySet with loaded or assigned values loses the
            /// item.
            /// </summary>
            public void RemoveIfLoaded(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                    {
                        entitySet.Remove(entity);
                    }
                }
            }

            /// <summary>
            /// Returns null whenever FileSystemSyncView.IsInitialized is true. Otherwise it returns
            /// the single item whose Label equals key and whose flag member is false, or null if
            /// there is none; SingleOrDefault throws if more than one item matches. Only the
            /// IQueryable branch passes the predicate as an expression to the provider. The other
            /// two call Enumerable.Where through Source's static IEnumerable type and filter in
            /// memory.
            /// </summary>
            public override LinkEntity FindByKey(string key)
            {
                if (CombinedFilterExpression == null)
                    return FileSystemSyncView.IsInitialized ? (LinkEntity)null : (LinkEntity)Source.Where(d => d.Label == key && d._52993035 == false).SingleOrDefault();
                else if (Source is IQueryable<ItemType>)
                    return FileSystemSyncView.IsInitialized ? (LinkEntity)null : (LinkEntity)(Source as IQueryable<ItemType>)
                        .Where(d => d.Label == key && d._52993035 == false).SingleOrDefault();
                else
                    return FileSystemSyncView.IsInitialized ? (LinkEntity)null : (LinkEntity)Source.Where(d => d.Label == key && d._52993035 == false).SingleOrDefault();
            }
        }

        public partial class KeyedSourceQuery<ItemType> : SourceQuery<ItemType> where ItemType : RecordBase, LinkEntity
        {
            /// <summary>
            /// Key names given at construction; Clone gives the copy the same array reference
            /// together with ParameterExpr.
            /// </summary>
            protected string[] Keys = null;

            public KeyedSourceQuery(string[] keys)
            {
                Keys = keys;
            }

            public override IQueryCopy Clone()
            {
                return new KeyedSourceQuery<ItemType>(Keys) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
