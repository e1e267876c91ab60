/*
 * Holds the file-list panel's dependency properties, routed commands and change handling, plus the
 * filter classes that turn filter trees into LINQ queries. OnItemsChanged takes batches of changed
 * records, moves to the UI thread, and hands unpinned records to FileSystemSyncView.TaskSink as
 * new entries and pinned ones as modified entries. CachedQueryBase<ItemType> converts a
 * FilterExpression into an expression lambda and a compiled predicate, caches both per filter, and
 * counts or edits a Source that may be an IQueryable, a List or an EntitySet. AppendFilter keeps
 * one combined filter per item type that each later ApplyFilter folds in. Because AppendFilter
 * clears the ApplyFilter cache, filters applied before it are rebuilt on their next use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using System.Collections;
using System.Reflection;

using System.Data.Linq;

using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
    public partial class FileListPanel : DependencyObject, IPagedDocument
    {
        #region -------------------- Dependency Properties --------------------
        
        #region TitleProp
        /// <summary>
        /// String dependency property with a null default and no change callback; bindings and name
        /// lookups use the registered name string, not the field name.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
            "Title4"
            , typeof(string), typeof(FileListPanel),
            new UIPropertyMetadata(null ));
        #endregion
        #region NameProp
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(
            "Name"
            , typeof(string), typeof(FileListPanel),
            new UIPropertyMetadata(null ));
        #endregion
        #region ApplicationNameProp
        public static readonly DependencyProperty ApplicationNameProperty =
            DependencyProperty.Register(
            "ApplicationName"
            , typeof(string), typeof(FileListPanel),
            new UIPropertyMetadata(null ));
        #endregion
        #region PageCountProp
        /// <summary>
        /// Each time the dependency value changes, the callback copies e.NewValue into the panel's
        /// PageCount member. The default is 0.
        /// </summary>
        public static readonly DependencyProperty PageCountProperty =
            DependencyProperty.Register(
            "PageCount"
            , typeof(int), typeof(FileListPanel),
            new UIPropertyMetadata(0, new PropertyChangedCallback(
                delegate(DependencyObject o, DependencyPropertyChangedEventArgs e)
                {
                    (o as FileListPanel).PageCount = (int)e.NewValue;
                })));
        #endregion
        #region DescendingProp
        /// <summary>
        /// Boolean dependency property that defaults to true.
        /// </summary>
        public static readonly DependencyProperty DescendingProperty =
            DependencyProperty.Register(
            "Descending"
            , typeof(bool), typeof(FileListPanel),
            new UIPropertyMetadata(true));
                         
        #endregion
        #endregion
        #region -------------------- Commands --------------------
        /// <summary>
        /// Routed commands have no handler of their own; they only act once a CommandBinding for
        /// them is found along the element route.
        /// </summary>
        public static readonly RoutedCommand SaveCommand = 
            new RoutedCommand(
                "SaveCommand"
                , typeof(FileListPanel));
        public static readonly RoutedCommand DeleteCommand = 
            new RoutedCommand(
                "DeleteCommand"
                , typeof(FileListPanel));
        public static readonly RoutedCommand ExportCommand =
            new RoutedCommand("ExportCommand", typeof(FileListPanel));
        public static readonly RoutedCommand RefreshCommand =
            new RoutedCommand("RefreshCommand", typeof(FileListPanel));
        public static readonly RoutedCommand CloseCommand =
            new RoutedCommand("CloseCommand", typeof(FileListPanel));
        #endregion
        #region ------------------------------------- binding -------------------------------------
        /// <summary>
        /// Static, so one value is shared by every FileListPanel instance.
        /// </summary>
        private static FilterExpression lastSource = null;

        /// <summary>
        /// Static dictionary keyed by string; its entries are shared by all panels and live as long
        /// as the type does.
        /// </summary>
        private static Dictionary<string, FileItem13> itemCache = new Dictionary<string, FileItem13>();

        /// <summary>
        /// Its signature matches ListLoadedHandler&lt;AuditRecord&gt;, so it can re-invoke itself
        /// through the dispatcher. Unpinned records become new entries and pinned records become
        /// modified entries.
        /// </summary>
        private void OnItemsChanged
            (GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,
            List<AuditRecord> changes,
            string source)
        {
            // Batches whose source tag differs from this fixed string are ignored, before any
            // thread switch.
            if (source != "_1038799153") return;

            // On a background thread, Invoke calls this same method synchronously on the UI thread
            // with the same arguments, so only the else branch touches the sink. The caller blocks
            // until it finishes.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(
                    new ListLoadedHandler<AuditRecord>(OnItemsChanged),

                    sender, changes, source
                );

            }
            else
            {
                // One list is reused for both passes, so it must be emptied between them.
                List<EntryWrapper> entries = new List<EntryWrapper>();

                // Each unpinned record is wrapped through EntryWrapper.Create(true) and gets the
                // record as its Entity.
                foreach (var change in changes.Where(d => !d.IsPinned))
                {
                    var item = change;
                    EntryWrapper entry = EntryWrapper.Create(true);
                    entry.Entity = item;
                    entries.Add(entry);
                }
                // AddItems is called only when there is something to add. Example: 3 changes with
                // 2 unpinned means AddItems gets 2 entries and NotifyChanged later gets 1.
                if (entries.Count > 0)
                {
                    FileSystemSyncView.TaskSink.AddItems(entries.ToArray());
                    // Without this Clear, the unpinned entries would also be sent again to
                    // NotifyChanged.
                    entries.Clear();
                }
                foreach (var change in changes.Where(d => d.IsPinned))
                {
                    var item = change;
                    // AuditRecord is an alias for FileRecord11, so this cast does not change the
                    // record's type.
                    EntryWrapper entry = new EntryWrapper((FileRecord11)item);
                    entry.IsModified = true;
                    // The static pending-changes flag is set for each pinned record. Nothing here
                    // resets it.
                    EntryWrapper.HasPendingChanges = true;
                    entries.Add(entry);
                }
                // When changes is empty, or when nothing in it is pinned, NotifyChanged is not
                // called.
                if (entries.Count > 0)
                    FileSystemSyncView.TaskSink.NotifyChanged(entries.ToArray());

            }
        }

        /// <summary>
        /// Returns true when the record's Hidden flag is false, for use as a Where predicate.
        /// </summary>
        private static bool IsNotHiddenNode(FileRecord8 d)
        {
            return !d.Hidden;
        }

        /// <summary>
        /// Returns true when the application record's Hidden flag is false.
        /// </summary>
        private static bool IsNotHiddenLeaf(ApplicationRecord d)
        {
            return !d.Hidden;
        }

        private static bool IsNotHiddenNodeTwo(FileRecord8 d)
        {
            return !d.Hidden;
        }

        private static bool IsNotHiddenLeafTwo(ApplicationRecord d)
        {
            return !d.Hidden;
        }
        #endregion

        #region abstractRequestResponseReadList
        /// <summary>
        /// Base for filter tables that can resolve an application id to a FileChangeItem.
        /// Subclasses supply the lookup.
        /// </summary>
        public abstract class FilterBase : IQueryCopy
        {
            public abstract FileChangeItem ResolveEntity(string applId);

            /// <summary>
            /// CategoryName and GroupName return the same fixed string.
            /// </summary>
            public override string CategoryName { get { return "_662402951"; } }
            public override string GroupName { get { return "_662402951"; } }


            protected FilterBase() { }
        }
        #endregion
        #region CachedQueryBase
        /// <summary>
        /// Filter table over an array of FileNode operands. Its node-based Translate overloads pass
        /// translation on to each sub-node's own FolderTable.
        /// </summary>
        public class FilterArray : IQueryCopy
        {
            public override string CategoryName { get { return "_662402951"; } }
            public override string GroupName { get { return "_662402951"; } }

            /// <summary>
            /// Returns null, unlike CachedQueryBase, which returns a new ApplicationDataNode.
            /// </summary>
            public override FilterExpression CreateKey()
            {
                return null;
            }

            /// <summary>
            /// Set only by the constructor.
            /// </summary>
            FileNode[] operands = null;

            public FilterArray(FileNode[] nodes)
            {
                operands = nodes;
            }

            public override IQueryCopy Clone()
            {
                // The clone receives the same array reference, so the clone and the original share
                // their operands. ParameterExpr is copied across.
                return new FilterArray(operands) { ParameterExpr = ParameterExpr };
            }
            /// <summary>
            /// The name is ignored. This overload always succeeds with an empty string and raises
            /// depth by one.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                ok = true;
                hasValue = true;
                depth += 1;
                return "";
            }
            /// <summary>
            /// Requires node.SubNode to be non-null. Depth rises by one here and again in whatever
            /// the sub-table's Translate adds.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                depth += 1;
                return node.SubNode.FolderTable.Translate(item, node.SubNode, ref depth, ref isMember, out hasValue, out ok);
            }

            /// <summary>
            /// Same as the overload above, but also passes the Prefix flag to the sub-table.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                depth += 1;
                return node.SubNode.FolderTable.Translate(item, node.SubNode, Prefix, ref depth, ref isMember, out hasValue, out ok);
            }
        }
        public abstract partial class CachedQueryBase<ItemType> : FilterBase where ItemType : RecordBase, FileChangeItem
        {
            /// <summary>
            /// The data being filtered. Its runtime type decides how CountItems queries it and
            /// which insert and remove path applies.
            /// </summary>
            public IEnumerable<ItemType> Source = null;

            protected ParameterExpression RootParameter = null;

            /// <summary>
            /// Set at the start of each ApplyFilter call.
            /// </summary>
            protected FilterExpression CurrentKey = null;

            /// <summary>
            /// Set at the end of ApplyFilter, so after a call it equals CurrentKey.
            /// </summary>
            protected FilterExpression LastKey = null;

            /// <summary>
            /// Expression form of the active filter, used when Source is IQueryable so the query
            /// provider can translate it. Null means no filtering.
            /// </summary>
            protected Expression<Func<ItemType, bool>> CurrentExpression = null;

            /// <summary>
            /// Compiled form of CurrentExpression, used for in-memory sources.
            /// </summary>
            protected Func<ItemType, bool> CurrentPredicate = null;

            /// <summary>
            /// Filled through the out argument of FilterExpression.ToExpression, or restored from
            /// the cache in ApplyFilter.
            /// </summary>
            public string KeyPath = "";

            public CachedQueryBase() { }

            /// <summary>
            /// True for any IQueryable, including Table, and for List. EntitySet sources are
            /// handled by the separate EntitySet methods.
            /// </summary>
            public bool IsSourceWritable { get { return (Source is IQueryable<ItemType> || Source is List<ItemType>); } }

            public abstract IEnumerable<ItemType> EnumerateSource(FileChangeItem entity, out bool ok);

            /// <summary>
            /// Returns a new node on each call. BuildFilter relies on this to check that the parser
            /// built its result on this exact instance.
            /// </summary>
            public override FilterExpression CreateKey()
            {
                return new ApplicationDataNode();
            }

            /// <summary>
            /// The cache key is ApplID + "_(" + keyText + ")". For example, ApplID "A1" with key
            /// text "x" gives "A1_(x)". Each cache entry is an ArrayList of [expression, predicate,
            /// parameter].
            /// </summary>
            protected virtual void BuildFilter
            (FileChangeItem entity, string[] Keys, ParameterExpression d,
                out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> predicate,
                out bool ok)
            {
                ok = true;
                expression = null;
                predicate = null;

                // With a null entity, ok stays true and both outputs stay null.
                if (entity != null)
                {
                    string keyText = GetKeyText(entity, Keys, out ok);
                    // If the key text cannot be produced, the method returns with ok false and
                    // null outputs.
                    if (!ok) return;

                    var key = entity.ApplID + "_(" + keyText + ")";
                    ArrayList cached = null;
                    // A cached entry is reused only if it was built for this exact
                    // ParameterExpression instance. A different parameter object, even with the
                    // same name, forces a rebuild.
                    if (!EntriesByName.TryGetValue(key, out cached) || (cached[2] as ParameterExpression) != d)
                    {
                        var node = CreateKey();
                        var parsed = ParseFilter(node, keyText);
                        // The result is accepted only if the parser returned the node it was
                        // given. Otherwise ok stays true, the outputs stay null and nothing is
                        // cached.
                        if (parsed != null && node == parsed)
                        {
                            // The entity is embedded in the tree as a constant, so the compiled
                            // predicate is tied to this entity. That is why ApplID is part of the
                            // cache key.
                            var constant = Expression.Constant(entity);

                            string text;
                            Expression body = parsed.ToExpression(d, constant, false, out text);
                            expression = Expression.Lambda<Func<ItemType, bool>>(body, d);
                            predicate = expression.Compile();

                            // The order of Add calls fixes the indexes read at 281 and compared at
                            // 250: 0 is the expression, 1 the predicate, 2 the parameter.
                            if (cached == null)
                            {
                                cached = new ArrayList();
                                cached.Add(expression);
                                cached.Add(predicate);
                                cached.Add(d);
                                EntriesByName.Add(key, cached);
                            }
                            else
                            {
                                cached[0] = expression;
                                cached[1] = predicate;
                                cached[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = cached[0] as Expression<Func<ItemType, bool>>;
                        predicate = cached[1] as Func<ItemType, bool>;
                    }
                }
            }


            #region -------------------------------------------- Translation --------------------------------------------

            /// <summary>
            /// Maps a field name to member-access text under the current Path. For example, Path
            /// "FileExecutableRef." with Name "ApplPath" gives "item.FileExecutableRef.ApplPath".
            /// Depth is not changed.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, string Name, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                hasValue = true;
                ok = true;

                // The record is resolved along Path so the null checks below look at the object
                // that actually holds the field.
                var entity = ResolveItem(item, false);
                string result;
                switch ((Name))
                {
                    case "ApplID":
                        isMember = true;
                        result = "item." + Path + "ApplID"
                        ;
                        break;
                    case "ApplPath":
                        isMember = true;
                        result = "item." + Path + "ApplPath";
                        break;
                    case  "DataAppName":
                        isMember = true;
                        result = "item." + Path + "DataAppName";
                        break;
                    case  "FileExtSet":
                        isMember = true;
                        result = "item." + Path + "FileExtSet";
                        break;
                    case  "AppEdition":
                        isMember = true;
                        // A null AppEdition on the resolved record produces the literal "null"
                        // with hasValue false, rather than a member path.
                        if (entity .AppEdition == null)
                        {
                            hasValue = false;
                            result = "null";
                            break;
                        }
                        result = "item." + Path + "AppEdition";
                        break;
                    case  "AppVersion":
                        isMember = true;
                        if (entity .AppVersion == null)
                        {
                            hasValue = false;
                            result = "null";
                            break;
                        }
                        result = "item." + Path + "AppVersion";
                        break;
                    default:
                        // An unknown name sets ok to false and returns an empty string.
                        ok = false;
                        result = "";
                        break;
                }
                return result;
            }
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                // Delegates with Prefix true, so the result starts with "item.".
                return Translate((item), node, true, ref depth, ref isMember, out hasValue, out ok);
            }

            /// <summary>
            /// Prefix decides whether "item." is prepended. Only the outermost call passes true, so
            /// nested paths are not prefixed twice.
            /// </summary>
            public override string Translate(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool isMember, out bool hasValue, out bool ok)
            {
                hasValue = true;
                ok = true;

                // The record is resolved in last mode only when the node's parent is marked
                // IsLast. A node with no parent uses the full walk.
                var entity = ResolveItem(item, node.Parent != null ? node.Parent.IsLast : false);

                // This first switch returns plain fields directly. Names it does not match fall
                // through to the navigation switch below.
                switch ((node.Name))
                {
                    case "ApplID":
                        isMember = true;
                        var applId = (Prefix ? "item." + Path + "ApplID"
                            : Path + "ApplID"
                            );
                        return applId;
                    case "ApplPath":
                        isMember = true;
                        var applPath = (Prefix ? "item." + Path + "ApplPath"
                            : Path + "ApplPath"
                            );
                        return applPath;
                    case  "DataAppName":
                        isMember = true;
                        var dataAppName = (Prefix ? "item." + Path + "DataAppName"
                            : Path + "DataAppName"
                            );
                        return dataAppName;
                    case  "FileExtSet":
                        isMember = true;
                        var fileExtSet = (Prefix ? "item." + Path + "FileExtSet"
                            : Path + "FileExtSet"
                            );
                        return fileExtSet;
                    case  "AppEdition":
                        isMember = true;
                        if (entity .AppEdition == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        var appEdition = (Prefix ? "item." + Path + "AppEdition"
                            : Path + "AppEdition"
                            );
                        return appEdition;
                    case  "AppVersion":
                        isMember = true;
                        if (entity .AppVersion == null)
                        {
                            hasValue = false;
                            return "null";
                        }
                        var appVersion = (Prefix ? "item." + Path + "AppVersion"
                            : Path + "AppVersion"
                            );
                        return appVersion;
                }


                {
                    switch ((node.Name))
                    {
                        // FileExecutableRef steps into a related record and requires a sub-node.
                        // Without one, ok is false and the result is null.
                        case 
                        "FileExecutableRef":
                                if (node.SubNode == null)
                                {
                                    ok = false;
                                    return null;
                                }
                                depth += 1;
                                // Sets the sub-table's Path so the names it returns carry this
                                // prefix. Example: Path "" gives the sub-table
                                // "FileExecutableRef.", which returns "FileExecutableRef.ApplID";
                                // with Prefix this becomes "item.FileExecutableRef.ApplID". The
                                // sub-table keeps this Path after the call.
                                node.SubNode.FolderTable.Path = Path + "FileExecutableRef.";

                                string translated;
                                if (FileSystemSyncView.IsInitialized)
                                {
                                    if (Prefix)
                                    {
                                        var inner = node.SubNode.FolderTable.Translate(entity, node.SubNode, false, ref depth, ref isMember, out hasValue, out ok);
                                        // When the sub-translation reports no value, its "null"
                                        // text is returned without "item." in front.
                                        if (hasValue)
                                            translated = "item." + inner;
                                        else translated = inner;
                                    }
                                    else
                                        translated = node.SubNode.FolderTable.Translate(entity, node.SubNode, false, ref depth, ref isMember, out hasValue, out ok);
                                }
                                else
                                {
                                    if (Prefix)
                                    {
                                        var inner = node.SubNode.FolderTable.Translate(entity, node.SubNode, false, ref depth, ref isMember, out hasValue, out ok);
                                        if (hasValue)
                                            translated = "item." + inner;
                                        else translated = inner;
                                    }
                                    else
                                        translated = node.SubNode.FolderTable.Translate(entity, node.SubNode, false, ref depth, ref isMember, out hasValue, out ok);
                                }
                                // If the sub-translation failed, null is returned instead of the
                                // partial text.
                                if (!ok) return null;
                                return translated;
                    }
                }
                // Names matched by neither switch produce ok false and an empty string.
                ok = false;
                return "";
            }
            #endregion


            /// <summary>
            /// Walks Path by reflection. An empty or blank Path returns the item itself. Each
            /// segment must name a public property, otherwise GetProperty returns null and GetValue
            /// throws.
            /// </summary>
            protected ItemType ResolveItem(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;
                // Example: Path "A.B." becomes segments ["A", "B"], and the full walk reads
                // item.A, then .B.
                var segments = Path.TrimEnd('.').Split('.');
                object current = item;
                if (last)
                {
                    // In last mode, only the final segment is read, and it is read directly from
                    // the item.
                    var property = current.GetType().GetProperty(segments[segments.Length - 1]);
                    current = property.GetValue(current, null);
                }
                else
                {
                    for (var i = 0; i < segments.Length; i++)
                    {
                        var property = current.GetType().GetProperty(segments[i]);
                        current = property.GetValue(current, null);
                    }
                }
                // If the object reached is not an ItemType, the result is null.
                return current as ItemType;
            }


            public void ApplyFilter(FilterExpression filter)
            {
                // Uses the cached entry when one exists.
                ApplyFilter(filter, false);
            }
            /// <summary>
            /// Cache entries are ArrayLists of [expression, KeyPath, predicate]. A null filter is
            /// stored under keyComparer, so "no filter" has its own cache slot.
            /// </summary>
            public void ApplyFilter(FilterExpression filter, bool rebuild)
            {
                CurrentKey = filter;
                ArrayList cached = null;

                if (rebuild || !EntriesByKey.TryGetValue(filter != null ? filter : keyComparer,
                    out cached))
                {
                    cached = new ArrayList();

                    Expression<Func<ItemType, bool>> filterLambda = null;
                    if (filter != null)
                    {
                        // When a combined filter exists, its parameter is reused so both bodies
                        // refer to one ParameterExpression. Otherwise the AndAlso lambda below
                        // would hold an unbound parameter and fail to compile.
                        var parameter = CombinedFilter == null ? Expression.Parameter(typeof(ItemType), "d") : CombinedFilter.Parameters[0];
                        var body = filter.ToExpression(parameter, out KeyPath);
                        filterLambda = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
                    }
                    // With no combined filter, the active filter is just this filter. A null
                    // filter yields null expression and predicate, meaning every item counts.
                    if (CombinedFilter == null)
                    {
                        CurrentExpression = filterLambda;
                        CurrentPredicate = CurrentExpression == null ? null : CurrentExpression.Compile();
                    }
                    else
                    {
                        if (filterLambda == null)
                        {
                            var combinedParameter = CombinedFilter.Parameters[0];
                            // ItemType must expose an IsHidden property or field, or
                            // PropertyOrField throws.
                            var notHidden = Expression.Not(Expression.PropertyOrField(combinedParameter, "IsHidden"));

                            // Items that are not hidden always pass. A hidden item passes only if
                            // the combined filter accepts it. Example: IsHidden true with the
                            // combined filter false gives false.
                            var visible = Expression.OrElse(notHidden, CombinedFilter.Body);
                            CurrentExpression = Expression.Lambda<Func<ItemType, bool>>(visible, combinedParameter);

                            CurrentPredicate = CurrentExpression.Compile();
                        }
                        else
                        {
                            var combinedParameter = CombinedFilter.Parameters[0];
                            var notHidden = Expression.Not(Expression.PropertyOrField(combinedParameter, "IsHidden"));

                            var visible = Expression.OrElse(notHidden, CombinedFilter.Body);
                            // The visibility rule and the new filter must both hold.
                            CurrentExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(visible, filterLambda.Body), combinedParameter);

                            CurrentPredicate = CurrentExpression.Compile();
                        }
                    }

                    cached.Add(CurrentExpression);
                    cached.Add(KeyPath);
                    cached.Add(CurrentPredicate);
                    // On a rebuild, an existing entry is replaced. Calling Add on a key already
                    // present would throw.
                    if (!rebuild || !EntriesByKey.ContainsKey(filter != null ? filter : keyComparer))
                        EntriesByKey.Add(filter != null ? filter : keyComparer, cached);
                    else EntriesByKey[filter != null ? filter : keyComparer] = cached;
                }
                else
                {
                    // A cache hit restores KeyPath as well as both filter forms.
                    CurrentExpression = cached[0] as Expression<Func<ItemType, bool>>;
                    KeyPath = cached[1] as string;
                    CurrentPredicate = cached[2] as Func<ItemType, bool>;
                }

                LastKey = filter;
            }

            /// <summary>
            /// Static. Each call ANDs a new filter onto the combined filter. Example:
            /// AppendFilter(f1) gives d =&gt; f1(d); then AppendFilter(f2) gives d =&gt; f1(d)
            /// &amp;&amp; f2(d). Returns the text produced by ToExpression.
            /// </summary>
            public static string AppendFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    // Passing null resets the combined filter and empties the ApplyFilter cache.
                    if (EntriesByKey != null)
                        EntriesByKey.Clear();
                    CombinedFilter = null;
                    CombinedPredicate = null;
                    return "";
                }

                // The cache is cleared because its stored lambdas embed the previous combined
                // body.
                if (EntriesByKey != null)
                    EntriesByKey.Clear();

                string text;
                if (CombinedFilter == null)
                {
                    var parameter = Expression.Parameter(typeof(ItemType), "d");
                    var body = filter.ToExpression(parameter, true, out text);
                    CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { parameter });
                    CombinedPredicate = CombinedFilter.Compile();
                }
                else
                {
                    // The first call's parameter is reused so the AndAlso result refers to a
                    // single parameter.
                    var parameter = CombinedFilter.Parameters[0];
                    var body = filter.ToExpression(parameter, true, out text);

                    var combined = Expression.AndAlso(CombinedFilter.Body, body);
                    CombinedFilter = Expression.Lambda<Func<ItemType, bool>>(combined, new ParameterExpression[] { parameter });
                    CombinedPredicate = CombinedFilter.Compile();
                }

                return text;
            }

            /// <summary>
            /// Removing an entry makes the next ApplyFilter for that key build it again.
            /// </summary>
            public void RemoveKey(FilterExpression key)
            {
                EntriesByKey.Remove(key);
            }



            /// <summary>
            /// Counts the items passing the active filter. Any exception is shown in a message box
            /// and 0 is returned, so 0 can also mean failure.
            /// </summary>
            public int CountItems()
            {
                try
                {
                    if (CurrentExpression == null)
                    {
                        if (Source is IQueryable<ItemType>)
                            return (Source as IQueryable<ItemType>).AsQueryable().Select(d => d)
                                .Count();
                        else return Source.Select(d => d)
                            .Count();
                    }
                    else
                    {
                        // IQueryable sources receive the expression tree so the provider can run
                        // the count. Other sources are filtered in memory with the compiled
                        // predicate.
                        if (Source is IQueryable<ItemType>)
                            return (Source as IQueryable<ItemType>).AsQueryable().Select(d => d)
                                .Where(CurrentExpression).Count();
                        else return Source.Select(d => d)
                            .Where(CurrentPredicate).Count();
                    }
                        

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
            }







            /// <summary>
            /// A Table queues the insert until its DataContext submits changes, while a List adds
            /// the entry at once. A writable IQueryable that is not a Table is left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType entry)
            {
                if (IsSourceWritable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(entry);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(entry);
                }
            }
            /// <summary>
            /// A Table marks the entry for deletion on submit. A List removes its first equal
            /// element, if there is one.
            /// </summary>
            public void RemoveOnSubmit(ItemType entry)
            {
                if (IsSourceWritable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(entry);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(entry);

                }
            }

            /// <summary>
            /// The entry is added only when the EntitySet already has loaded or assigned values.
            /// Otherwise, and for any other kind of source, the call does nothing.
            /// </summary>
            public void AddToEntitySet(ItemType entry)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                        entitySet.Add(entry);
                }
            }
            /// <summary>
            /// Follows the same rule as AddToEntitySet: nothing happens unless the EntitySet has
            /// loaded or assigned values.
            /// </summary>
            public void RemoveFromEntitySet(ItemType entry)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> entitySet = Source as EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                        entitySet.Remove(entry);
                }
            }
        }
        #endregion
    }
}
