/*
 * Builds and caches LINQ filter predicates over file records, maps field names to member-path text
 * for query translation, and counts, looks up, inserts and removes records in a source sequence.
 * EntryCursor keeps two static caches and one static shared filter per closed generic type, so
 * every cursor over the same ItemType sees them. AppendStaticFilter grows the shared filter and
 * clears the view-filter cache, and the next ApplyFilter on a cursor rebuilds its own predicate
 * with the shared filter folded in. CountItems and ResolveEntry then run that predicate either as
 * an expression tree on an IQueryable source or as a compiled delegate in memory.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using Expression = System.Linq.Expressions.Expression;

    public partial class ShellDatabaseView : DependencyObject, IPagedDocument
    {
        public partial class CountingFilter : IQueryCopy
        {
            public override string Translate(Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool fieldFound, out bool hasValue, out bool handled)
            {
                // The counter goes up before delegating, so the parent table's translation sees a
                // count that already includes this level.
                counter = counter + 1;
                // The parent table is passed as the node, so translation restarts one level up
                // with the caller's Prefix, counter and flags.
                return node.parentTable.Query.Translate(item, node.parentTable, Prefix, ref counter, ref fieldFound, out hasValue, out handled);
            }
        }

        /// <summary>
        /// Base cursor for one record type: holds the source sequence, the current filter in three
        /// forms (lambda, text, compiled delegate) and the lookup and editing helpers built on
        /// them.
        /// </summary>
        public abstract class EntryCursor<ItemType> : EntryResolver where ItemType : Data.FileSystemVShellDB.FileRecord30
        {
            // key is the filter, value holds the lambda, its text and the compiled delegate
            protected static Dictionary<FilterExpression, ArrayList> filterCache = new Dictionary<FilterExpression, ArrayList>();

            // key is the record label with its key text, value holds the lambda, the compiled delegate and the parameter
            protected static Dictionary<string, ArrayList> compiledCache = new Dictionary<string, ArrayList>();

            /// <summary>
            /// Extra condition shared by all cursors of this ItemType, grown by AppendStaticFilter
            /// and folded into every filter ApplyFilter builds.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> sharedFilterExpression = null;
            protected static Func<ItemType, bool> sharedFilterDelegate = null;

            /// <summary>
            /// Stands in as the filterCache key when ApplyFilter receives null, because a
            /// dictionary key cannot be null.
            /// </summary>
            private static FilterExpression defaultKey = new MessageCriteria2();

            public abstract IEnumerable<ItemType> FetchItems(Data.FileSystemVShellDB.FileRecord30 record, out bool handled);

            /// <summary>
            /// A Table, List, EntitySet or other IQueryable is checked for by type in CountItems,
            /// the editing helpers and ResolveEntry.
            /// </summary>
            public IEnumerable<ItemType> Source = null;

            protected ParameterExpression rowParameter = null;
            /// <summary>
            /// Both keys are set by ApplyFilter: currentKey on entry and previousKey once the
            /// filter fields are set.
            /// </summary>
            protected FilterExpression currentKey = null;
            protected FilterExpression previousKey = null;
            protected Expression<Func<ItemType, bool>> filterExpression = null;
            protected Func<ItemType, bool> compiledFilter = null;
            public string filterText = "";

            /// <summary>
            /// True for any IQueryable or List; InsertOnSubmit and RemoveOnSubmit act only on the
            /// Table and List cases within that.
            /// </summary>
            public bool HasWritableSource
            {
                get
                {
                    return Source is IQueryable<ItemType> || Source is List<ItemType>;
                }
            }

            /// <summary>
            /// Returns a new instance on every call, which BuildFilter compares against the result
            /// of FindCriteria.
            /// </summary>
            public override FilterExpression CreateKey()
            {
                return new MessageCriteriaView();
            }

            /// <summary>
            /// Produces a predicate bound to one record, keyed in compiledCache by the record's
            /// label and its key text; a null record leaves both outputs null with handled still
            /// true.
            /// </summary>
            protected virtual void BuildFilter(Data.FileSystemVShellDB.FileRecord30 record, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> lambda, out Func<ItemType, bool> compiled, out bool handled)
            {
                handled = true;
                lambda = null;
                compiled = null;

                if (record != null)
                {
                    string e = ComposeKeyText(record, Keys, out handled);

                    // When ComposeKeyText reports not handled, the method stops with null outputs
                    // and that flag passed back to the caller.
                    if (!handled) return;

                    // For a label "A" and key text "x" the cache key is "A_(x)".
                    string f = record.Label + "_(" + e + ")";

                    ArrayList o = null;
                    // A cached entry is reused only when it was built with this very
                    // ParameterExpression instance; a lambda built over another parameter is
                    // rebuilt.
                    if (!compiledCache.TryGetValue(f, out o) || (o[2] as ParameterExpression) != d)
                    {
                        FilterExpression p = CreateKey();
                        FilterExpression s = FindCriteria(p, e);

                        if (s != null)
                        {
                            // A lambda is built only when FindCriteria returns the key created
                            // just above; otherwise the outputs stay null and nothing is cached.
                            if (p == s)
                            {
                                // The record is embedded as a constant, so the compiled delegate
                                // is tied to this record and is only reused through the
                                // label-and-key cache entry.
                                ConstantExpression t = Expression.Constant(record);

                                string v = null;

                                Expression x = s.ToExpression(d, t, false, out v);

                                lambda = Expression.Lambda<Func<ItemType, bool>>(x, d);
                                compiled = lambda.Compile();

                                // An entry that existed with a different parameter is updated in
                                // place rather than added again, since Dictionary.Add would throw
                                // on the duplicate key.
                                if (o == null)
                                {
                                    o = new ArrayList { lambda, compiled, d };
                                    compiledCache.Add(f, o);
                                }
                                else
                                {
                                    o[0] = lambda;
                                    o[1] = compiled;
                                    o[2] = d;
                                }
                            }
                        }
                    }
                    else
                    {
                        lambda = o[0] as Expression<Func<ItemType, bool>>;
                        compiled = o[1] as Func<ItemType, bool>;
                    }
                }
            }

            /// <summary>
            /// Maps a bare field name to member-access text below Path, using the record resolved
            /// from item to decide whether the field has a value.
            /// </summary>
            public override string TranslateName(Data.FileSystemVShellDB.RecordBase item, string Name, ref int counter, ref bool fieldFound, out bool hasValue, out bool handled)
            {
                hasValue = true;
                handled = true;

                // ResolveItemValue is called with last set to false, so the whole Path is walked
                // from item.
                ItemType d = ResolveItemValue(item, false);

                string e = null;
                switch (Name)
                {
                    case "FileID":
                        fieldFound = true;
                        // FileID maps to Label with no null check, so hasValue stays true.
                        e = "_2049591891." + Path + "Label";
                        break;

                    case "MsgTo":
                        fieldFound = true;
                        // A null field yields the literal text "null" with hasValue false instead
                        // of a member path.
                        if (d._1894252926 == null) { hasValue = false; e = "null"; break; }
                        e = "_2049591891." + Path + "_1894252926";
                        break;

                    case "MsgCc":
                        fieldFound = true;
                        if (d._1198777124 == null) { hasValue = false; e = "null"; break; }
                        e = "_2049591891." + Path + "_1198777124";
                        break;

                    case "MsgBcc":
                        fieldFound = true;
                        if (d._1593787413 == null) { hasValue = false; e = "null"; break; }
                        e = "_2049591891." + Path + "_1593787413";
                        break;

                    case "MsgPriority":
                        fieldFound = true;
                        if (d.__1340673056 == null) { hasValue = false; e = "null"; break; }
                        e = "_2049591891." + Path + "__1340673056";
                        break;

                    // Unknown names return an empty string with handled false and leave fieldFound
                    // as the caller passed it.
                    default:
                        handled = false;
                        e = "";
                        break;
                }

                return e;
            }

            public override string Translate(Data.FileSystemVShellDB.RecordBase item, FileNode node, ref int counter, ref bool fieldFound, out bool hasValue, out bool handled)
            {
                return Translate(item, node, true, ref counter, ref fieldFound, out hasValue, out handled);
            }

            /// <summary>
            /// Same mapping as TranslateName, keyed by node.Name; Prefix decides whether the
            /// leading qualifier is added before Path.
            /// </summary>
            public override string Translate(Data.FileSystemVShellDB.RecordBase item, FileNode node, bool Prefix, ref int counter, ref bool fieldFound, out bool hasValue, out bool handled)
            {
                hasValue = true;
                handled = true;
                // When the node has a relation, its IsLast flag chooses between reading only the
                // final path segment and walking the whole path.
                ItemType d = ResolveItemValue(item, node.Relation != null ? node.Relation.IsLast : false);
                string e = null;
                switch (node.Name)
                {
                    case "FileID":
                        fieldFound = true;
                        // With Prefix false and Path "Owner." the result is "Owner.Label".
                        e = Prefix ? "_2049591891." + Path + "Label" : Path + "Label";
                        break;

                    case "MsgTo":
                        fieldFound = true;
                        if (d._1894252926 == null) { hasValue = false; e = "null"; break; }
                        e = Prefix ? "_2049591891." + Path + "_1894252926" : Path + "_1894252926";
                        break;

                    case "MsgCc":
                        fieldFound = true;
                        if (d._1198777124 == null) { hasValue = false; e = "null"; break; }
                        e = Prefix ? "_2049591891." + Path + "_1198777124" : Path + "_1198777124";
                        break;

                    case "MsgBcc":
                        fieldFound = true;
                        if (d._1593787413 == null) { hasValue = false; e = "null"; break; }
                        e = Prefix ? "_2049591891." + Path + "_1593787413" : Path + "_1593787413";
                        break;

                    case "MsgPriority":
                        fieldFound = true;
                        if (d.__1340673056 == null) { hasValue = false; e = "null"; break; }
                        e = Prefix ? "_2049591891." + Path + "__1340673056" : Path + "__1340673056";
                        break;

                    default:
                        handled = false;
                        e = "";
                        break;
                }

                return e;
            }

            /// <summary>
            /// Follows the dot separated path through the properties of nested object instances
            /// </summary>
            protected ItemType ResolveItemValue(Data.FileSystemVShellDB.RecordBase item, bool last)
            {
                // A blank Path means item itself is the record, cast to ItemType.
                if (Path.Trim() == "") return item as ItemType;

                // Trailing dots are trimmed first, so "Owner.Folder." splits into "Owner" and
                // "Folder".
                var names = Path.TrimEnd('.').Split('.');
                object value = item;
                // With last set, only the final segment is read from item, so for "Owner.Folder"
                // this gives item.Folder rather than item.Owner.Folder.
                if (last)
                {
                    var property = value.GetType().GetProperty(names[names.Length - 1]);
                    value = property.GetValue(value, null);
                }
                else
                {
                    // Each segment is read by reflection from the previous value; the result is
                    // null when the final value is not an ItemType.
                    for (int i = 0; i < names.Length; i++)
                    {
                        var property = value.GetType().GetProperty(names[i]);
                        value = property.GetValue(value, null);
                    }
                }

                return value as ItemType;
            }

            public void ApplyFilter(FilterExpression expression)
            {
                ApplyFilter(expression, false);
            }

            /// <summary>
            /// Sets the cursor's filter fields for a key, building them on a cache miss or when
            /// refresh is set, else restoring them from filterCache.
            /// </summary>
            public void ApplyFilter(FilterExpression expression, bool refresh)
            {
                currentKey = expression;
                ArrayList d = null;
                FilterExpression e = expression == null ? defaultKey : expression;

                if (refresh || !filterCache.TryGetValue(e, out d))
                {
                    d = new ArrayList();

                    Expression<Func<ItemType, bool>> f = null;
                    if (expression != null)
                    {
                        // The shared filter's own parameter is reused so both bodies refer to the
                        // same ParameterExpression and can be joined in one lambda.
                        var parameter = sharedFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d") : sharedFilterExpression.Parameters[0];
                        f = Expression.Lambda<Func<ItemType, bool>>(expression.ToExpression(parameter, out filterText), parameter);
                    }
                    // Without a shared filter the predicate is just the key's lambda (null for a
                    // null key); with one it is (!IsHidden || shared), and that is ANDed with the
                    // key's body when a key was given.
                    if (sharedFilterExpression == null) { filterExpression = f; compiledFilter = filterExpression == null ? null : filterExpression.Compile(); }
                    else if (f != null) { var parameter = sharedFilterExpression.Parameters[0]; var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden")); var shared = Expression.OrElse(notHidden, sharedFilterExpression.Body); filterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(shared, f.Body), parameter); compiledFilter = filterExpression.Compile(); }
                    else { var parameter = sharedFilterExpression.Parameters[0]; var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden")); var shared = Expression.OrElse(notHidden, sharedFilterExpression.Body); filterExpression = Expression.Lambda<Func<ItemType, bool>>(shared, parameter); compiledFilter = filterExpression.Compile(); }

                    // filterText is set only through ToExpression, so for a null key the previous
                    // text is stored unchanged.
                    d.Add(filterExpression); d.Add(filterText); d.Add(compiledFilter);
                    // A plain miss or a refresh of a missing key adds; a refresh of an existing
                    // key replaces, which Add would reject.
                    if (!refresh || !filterCache.ContainsKey(e))
                        filterCache.Add(e, d);
                    else
                        filterCache[e] = d;
                }
                else
                {
                    // On a hit the three fields come back in the order they were stored: lambda,
                    // text, delegate.
                    filterExpression = d[0] as Expression<Func<ItemType, bool>>;
                    filterText = d[1] as string;
                    compiledFilter = d[2] as Func<ItemType, bool>;
                }

                previousKey = expression;
            }

            /// <summary>
            /// Adds a condition to the static shared filter for this ItemType and returns its text
            /// from ToExpression.
            /// </summary>
            public static string AppendStaticFilter(FilterExpression expression)
            {
                // A null expression resets the shared filter completely and drops the cached view
                // filters.
                if (expression == null) { if (filterCache != null) filterCache.Clear(); sharedFilterExpression = null; sharedFilterDelegate = null; return ""; }

                // Cached view filters embed the old shared body, so they are dropped; each
                // cursor's next ApplyFilter then misses the cache and rebuilds, while its current
                // fields stay as they were until it does.
                if (filterCache != null) filterCache.Clear();

                string d;

                // The first call creates the parameter "d" that later conditions and ApplyFilter
                // reuse.
                if (sharedFilterExpression == null)
                {
                    var parameter = Expression.Parameter(typeof(ItemType), "d");

                    Expression f = expression.ToExpression(parameter, true, out d);
                    sharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(f, parameter);

                    sharedFilterDelegate = sharedFilterExpression.Compile();
                }
                else
                {
                    var parameter = sharedFilterExpression.Parameters[0];

                    Expression f = expression.ToExpression(parameter, true, out d);
                    // Later conditions are ANDed onto the existing body, so the shared filter only
                    // narrows until a null call resets it.
                    var o = Expression.AndAlso(sharedFilterExpression.Body, f);
                    sharedFilterExpression = Expression.Lambda<Func<ItemType, bool>>(o, parameter);
                    sharedFilterDelegate = sharedFilterExpression.Compile();
                }

                return d;
            }

            /// <summary>
            /// Dictionary.Remove leaves the cache unchanged when the key is absent.
            /// </summary>
            public void RemoveCachedFilter(FilterExpression key)
            {
                filterCache.Remove(key);
            }

            /// <summary>
            /// Counts the items of the source that match the current filter
            /// </summary>
            /// <returns>int</returns>
            public int CountItems()
            {
                int q;
                try
                {
                    // An IQueryable source is filtered with the expression tree so its provider
                    // can translate it; other sources use the compiled delegate in memory.
                    q = filterExpression == null ?
                    (Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count() : Source.Select(d => d).Count()) :
                    (Source is IQueryable<ItemType> ? (Source as IQueryable<ItemType>).AsQueryable<ItemType>().Select(d => d).Where(filterExpression).Count() : Source.Select(d => d).Where(compiledFilter).Count());
                }
                catch (Exception ex)
                {
                    // Any failure, including a null Source, shows its message and makes the count
                    // 0.
                    MessageBox.Show(ex.Message);
                    q = 0;
                }

                return q;
            }

            public void InsertOnSubmit(ItemType entry)
            {
                if (HasWritableSource)
                {
                    // A Table only queues the insert until its DataContext submits changes, while
                    // a List is changed at once; other IQueryable sources are ignored.
                    if (Source is Table<ItemType>)
                    {
                        (Source as Table<ItemType>).InsertOnSubmit(entry);
                    }
                    else if (Source is List<ItemType>)
                    {
                        (Source as List<ItemType>).Add(entry);
                    }
                }
            }

            public void RemoveOnSubmit(ItemType entry)
            {
                if (HasWritableSource)
                {
                    // A List loses its first element equal to entry; a Table queues the delete
                    // until changes are submitted.
                    if (Source is Table<ItemType>)
                    {
                        (Source as Table<ItemType>).DeleteOnSubmit(entry);
                    }
                    else if (Source is List<ItemType>)
                    {
                        (Source as List<ItemType>).Remove(entry);
                    }
                }
            }

            /// <summary>
            /// Only an EntitySet source is touched, and only when it already holds loaded or
            /// assigned values.
            /// </summary>
            public void AddToEntitySet(ItemType entry)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var o = Source as EntitySet<ItemType>;
                    if (o.HasLoadedOrAssignedValues) o.Add(entry);
                }
            }

            /// <summary>
            /// Same guard as AddToEntitySet: an EntitySet with no loaded or assigned values is left
            /// alone.
            /// </summary>
            public void RemoveFromEntitySet(ItemType entry)
            {
                if (Source is EntitySet<ItemType>)
                {
                    var o = Source as EntitySet<ItemType>;
                    if (o.HasLoadedOrAssignedValues)
                        o.Remove(entry);
                }
            }

            /// <summary>
            /// Finds the single record whose Label equals fileId and whose _52993035 flag is false;
            /// none gives null, and SingleOrDefault throws when more than one matches.
            /// </summary>
            public override Data.FileSystemVShellDB.FileRecord30 ResolveEntry(string fileId)
            {
                ItemType d = default(ItemType);
                // Without a shared filter, a lookup on a non-queryable source is skipped entirely
                // while the sync view is initialized.
                if (sharedFilterExpression == null)
                {
                    if (FileSystemSyncView.IsInitialized && !(Source is IQueryable<ItemType>))
                        return null;
                    // Without a shared filter the search uses only the label and flag test.
                    d = Source.Where(f => f.Label == fileId && !f._52993035).SingleOrDefault();
                }
                else
                {
                    if (Source is IQueryable<ItemType>)
                    {
                        var s = (Source as IQueryable<ItemType>).AsQueryable();
                        // For an IQueryable source the shared expression is added as a second
                        // Where, so a record the shared filter excludes is not resolved.
                        d = s.Where(f => f.Label == fileId && !f._52993035).Where(sharedFilterExpression).SingleOrDefault();
                    }
                    else
                    {
                        // A non-queryable source returns null while the sync view is initialized,
                        // and otherwise is searched without the shared filter.
                        if (FileSystemSyncView.IsInitialized)
                            return null;
                        d = Source.Where(f => f.Label == fileId && !f._52993035).SingleOrDefault();
                    }
                }

                return d;
            }
        }

        public partial class FirstKeyQuery<ItemType> : EntryCursor<ItemType> where ItemType : Data.FileSystemVShellDB.FileRecord30
        {
            /// <summary>
            /// Key names handed to the constructor and passed on unchanged by CloneWithKeys.
            /// </summary>
            protected string[] keyNames = null;

            public FirstKeyQuery(string[] names)
            {
                keyNames = names;
            }

            /// <summary>
            /// The clone gets the same names array (not a copy) and the same ParameterExpr; other
            /// state such as Source or the current filter is not set here.
            /// </summary>
            public override IQueryCopy CloneWithKeys()
            {
                return new FirstKeyQuery<ItemType>(keyNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
