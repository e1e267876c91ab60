/*
 * Maps filter field names to SQL column text, builds and caches LINQ filter predicates, and
 * applies them when counting, looking up, inserting and removing records in the underlying source.
 * ToSqlText finds the record at this source's Path through ResolveTarget and returns either a
 * column path or the literal "null" when the value is absent. For reference fields it recurses
 * into child sources, adding one level per hop. SetCriteria compiles a FilterExpression, joins it
 * with the static CombinedExpression built by AddCriteria, and caches the result per criteria.
 * AddCriteria clears that cache, so the next SetCriteria call rebuilds its predicate around the
 * new shared clip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Collections;
using System.Data.Linq;
using System.Windows;
using System.Reflection;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Threading;
using Expression = System.Linq.Expressions.Expression;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ChainHost : DependencyObject, IPagedDocument
    {
        public abstract partial class FilterableSource<ItemType> : FilterSourceBase
            where ItemType : FileRecord11
        {
            /// <summary>
            /// Used as the dictionary key when criteria is null, because Dictionary rejects null
            /// keys.
            /// </summary>
            static FilterExpression EmptyCriteriaKey = new ApplicationCriteria();
            /// <summary>
            /// Static per closed generic type, so each ItemType has its own cache. Each value holds
            /// the filter expression, its text and its compiled delegate at indexes 0, 1 and 2,
            /// which SetCriteria reads back by position.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> CriteriaCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> NameCache = new Dictionary<string, ArrayList>();

            //
            // Summary:
            //      Extra predicate for clipping
            //
            protected static Expression<Func<ItemType, bool>> CombinedExpression = null;
            /// <summary>
            /// Compiled form of CombinedExpression, always set together with it in AddCriteria;
            /// FindEntry uses it when the source is not IQueryable.
            /// </summary>
            protected static Func<ItemType, bool> CombinedDelegate = null;

            #region FilterSourceBase implementation
            /// <summary>
            /// Resolves the record along the full Path, then maps a field name to its column under
            /// that path. For example, Path "A." and Name "FileID" give "_2049591891.A.Label".
            /// Nullable fields with no value set hasValue to false and return the literal "null"
            /// instead. Unknown names set found to false and return an empty string.
            /// </summary>
            public override string ToSqlText(RecordBase item, string Name,
                ref int level, ref bool isDataField,
                out bool hasValue, out bool found)
            {
                hasValue = true;
                found = true;
                var d = ResolveTarget(item, false);
                switch (Name)
                {
                    case "ApplicationID":
                        isDataField = true;
                        return "_2049591891."+ Path +"Name2";
                    case "FileID":
                        isDataField = true;
                        return "_2049591891."+ Path + "Label";
                    case "AssocWeight":
                        isDataField = true;
                        if (!d.Size.HasValue) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "Size";
                    case "CmdLineParameters":
                        isDataField = true;
                        if (d.Path2 == null) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "Path2";
                    case "RunAsAdmin":
                        isDataField = true;
                        if (!d.IsSelected.HasValue) { hasValue = false; return "null"; }
                        return "_2049591891." + Path + "IsSelected";
                    default:
                        found = false;
                        return "";
                }
            }

            /// <summary>
            /// Same as the overload below with Prefix set to true.
            /// </summary>
            public override string ToSqlText(RecordBase item, FileNode node,
                                              ref int level, ref bool isDataField,
                                              out bool hasValue, out bool found)
            {
                return this.ToSqlText(item, node, true, ref level, ref isDataField, out hasValue, out found);
            }

            /// <summary>
            /// Prefix decides whether "_2049591891." is put before the column path. When the node's
            /// context sets UseLastSegment, ResolveTarget reads only the last path segment instead
            /// of walking the whole path.
            /// </summary>
            public override string ToSqlText(RecordBase item, FileNode node, bool Prefix,
                                              ref int level, ref bool isDataField,
                                              out bool hasValue, out bool found)
            {
                hasValue = true;
                found = true;
                var d = ResolveTarget(item, node.Context != null ? node.Context.UseLastSegment : false);
                switch (node.Name)
                {
                    case "ApplicationID":
                        isDataField = true;
                        return !Prefix ? Path + "Name2" : "_2049591891." + Path + "Name2";
                    case "FileID":
                        isDataField = true;
                        return !Prefix ? Path + "Label" : "_2049591891." + Path + "Label";
                    case "AssocWeight":
                        isDataField = true;
                        if (!d.Size.HasValue) { hasValue = false; return "null"; }
                        return !Prefix ? Path + "Size" : "_2049591891." + Path + "Size";
                    case "CmdLineParameters":
                        isDataField = true;
                        if (d.Path2 == null) { hasValue = false; return "null"; }
                        return !Prefix ? Path + "Path2" : "_2049591891." + Path + "Path2";
                    case "RunAsAdmin":
                        isDataField = true;
                        if (!d.IsSelected.HasValue) { hasValue = false; return "null"; }
                        return !Prefix ? Path + "IsSelected" : "_2049591891." + Path + "IsSelected";
                    // Reference fields descend into the child node's source, raising level once
                    // per hop. The child is called with Prefix false, so the prefix is added only
                    // once, here. With an empty Path, a child FileID gives "__1933373991.Label",
                    // and this returns "_2049591891.__1933373991.Label".
                    case "DataProcApplicationRef":
                        // A reference with no child node yields null rather than the empty string
                        // that the default case returns.
                        if (node.ChildNode == null) { found = false; return null; }
                        level++;
                        // Writes the extended path into the child source itself, so later calls on
                        // that child source also see this path.
                        node.ChildNode.ApplicationSource.Path = Path + "__1933373991.";
                        if (FileSystemSyncView.IsInitialized)
                        {
                            var sqlText = !Prefix
                                ? node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found)
                                : node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found);
                            // When the child reports no value, its literal "null" is left without
                            // the prefix.
                            if (Prefix && hasValue) sqlText = "_2049591891." + sqlText;
                            if (!found) return null; else return sqlText;
                        }
                        else
                        {
                            var sqlText = !Prefix
                                ? node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found)
                                : node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found);
                            if (Prefix && hasValue) sqlText = "_2049591891." + sqlText;
                            if (!found) return null; else return sqlText;
                        }
                    // Same descent as above, with a different segment added to the child's path.
                    case "FileLibraryRef":
                        if (node.ChildNode == null) { found = false; return null; }
                        level++;
                        node.ChildNode.ApplicationSource.Path = Path + "__161971179.";
                        if (FileSystemSyncView.IsInitialized)
                        {
                            var sqlText = !Prefix
                                ? node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found)
                                : node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found);
                            if (Prefix && hasValue) sqlText = "_2049591891." + sqlText;
                            if (!found) return null; else return sqlText;
                        }
                        else
                        {
                            var sqlText = !Prefix
                                ? node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found)
                                : node.ChildNode.ApplicationSource.ToSqlText(d, node.ChildNode, false, ref level, ref isDataField, out hasValue, out found);
                            if (Prefix && hasValue) sqlText = "_2049591891." + sqlText;
                            if (!found) return null; else return sqlText;
                        }
                    default:
                        found = false; return "";
                }
            }
            #endregion

            /// <summary>
            /// Walks the dotted Path by reflection from item to the target record. With Path
            /// "Owner.Library.", the trailing dot is trimmed and the text splits into Owner then
            /// Library. With last set, only Library is read directly from item. A blank Path
            /// returns item itself. Each segment must name a public property, and every value met
            /// on the way must be non-null. The result is null when the final object is not an
            /// ItemType.
            /// </summary>
            protected ItemType ResolveTarget(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;
                var parts = Path.TrimEnd('.').Split('.');
                var d = (object)item;
                // This is meant to simply map fields chained together separated by . in
                // its text.
                if (last)
                {
                    var prop = d.GetType().GetProperty(parts[parts.Length - 1]);
                    d = prop.GetValue(d, null);
                }
                else
                    for (int i = 0; i < parts.Length; i++)
                    {
                        var prop = d.GetType().GetProperty(parts[i]);
                        d = prop.GetValue(d, null);
                    }
                return d as ItemType;
            }

            /// <summary>
            /// Uses the cached predicate for these criteria when one exists.
            /// </summary>
            public void SetCriteria(FilterExpression criteria)
            {
                SetCriteria(criteria, false);
            }
            /// <summary>
            /// Setting rebuild recomputes the predicate and replaces the cached entry even on a
            /// cache hit.
            /// </summary>
            public void SetCriteria(FilterExpression criteria, bool rebuild)
            {
                CurrentCriteria = criteria;
                ArrayList d;
                // Null criteria share the single EmptyCriteriaKey entry.
                var key = criteria != null ? criteria : FilterableSource<ItemType>.EmptyCriteriaKey;
                if ( rebuild || !CriteriaCache.TryGetValue(key, out d))
                {
                    d = new ArrayList();
                    System.Linq.Expressions.Expression<Func<ItemType, bool>> expr;
                    if (criteria != null)
                    {
                        // Reuses the shared clip's parameter, because both bodies must refer to
                        // the same ParameterExpression to be merged into one lambda that compiles.
                        var parameter = FilterableSource<ItemType>.CombinedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : FilterableSource<ItemType>.CombinedExpression.Parameters[0];
                        // ToExpression also fills ExpressionText, which is cached next to the
                        // expression.
                        var lam = criteria.ToExpression(parameter, out ExpressionText);
                        expr = Expression.Lambda<Func<ItemType, bool>>(lam, parameter);
                    }
                    else expr = null;

                    // With no shared clip, the filter is the criteria alone, or null, which
                    // CountMatches treats as no filtering.
                    if (FilterableSource<ItemType>.CombinedExpression == null)
                    {
                        FilterExpression = expr;
                        FilterDelegate = FilterExpression == null ? null : FilterExpression.Compile();
                    }
                    else
                        if (expr != null)
                        {
                            var parameter = FilterableSource<ItemType>.CombinedExpression.Parameters[0];
                            var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                            // A record passes the clip when it is not hidden; a hidden record
                            // passes only if the combined expression accepts it. For example,
                            // IsHidden false gives true whatever the clip says.
                            var hiddenClip = Expression.OrElse(notHidden, FilterableSource<ItemType>.CombinedExpression.Body);

                            // Both the hidden clip and the criteria must hold.
                            FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(hiddenClip, expr.Body), parameter);
                            FilterDelegate = FilterExpression.Compile();
                        }
                        else
                        {
                            var parameter = FilterableSource<ItemType>.CombinedExpression.Parameters[0];
                            var notHidden = Expression.Not(Expression.PropertyOrField(parameter, "IsHidden"));
                            var hiddenClip = Expression.OrElse(notHidden, FilterableSource<ItemType>.CombinedExpression.Body);

                            // With no criteria, only the hidden clip filters.
                            FilterExpression = Expression.Lambda<Func<ItemType, bool>>(hiddenClip, parameter);
                            FilterDelegate = FilterExpression.Compile();
                        }
                    // This order must match the indexes read in the cache-hit branch below.
                    d.Add(FilterExpression);
                    d.Add(ExpressionText);
                    d.Add(FilterDelegate);
                    // Add throws on an existing key, so a rebuild of a cached key overwrites it
                    // instead.
                    if (!rebuild || !CriteriaCache.ContainsKey(key))
                        CriteriaCache.Add(key, d);
                    else
                        CriteriaCache[key] = d;
                }
                else
                {
                    // The as casts give null for any entry that was stored as null.
                    FilterExpression = d[0] as Expression<Func<ItemType, bool>>;
                    ExpressionText = d[1] as string;
                    FilterDelegate = d[2] as Func<ItemType, bool>;
                }
                LastCriteria = criteria;
            }

            /// <summary>
            /// Null removes the shared clip and empties the cache, then returns an empty string.
            /// Otherwise the new criteria are ANDed onto the existing clip using its original
            /// parameter. The text produced by ToExpression is returned. Every cached predicate
            /// embeds the old clip, so the cache is cleared before the clip changes.
            /// </summary>
            public static string AddCriteria(FilterExpression criteria)
            {
                if (criteria == null)
                {
                    FilterableSource<ItemType>.CombinedExpression = null;
                    FilterableSource<ItemType>.CombinedDelegate = null;
                    if (FilterableSource<ItemType>.CriteriaCache != null)
                        FilterableSource<ItemType>.CriteriaCache.Clear();
                    return "";
                }
                else
                {
                    // Note: this expression is shared among instances!
                    if (FilterableSource<ItemType>.CriteriaCache != null)
                        FilterableSource<ItemType>.CriteriaCache.Clear();
                    string d;
                    if (FilterableSource<ItemType>.CombinedExpression == null)
                    {
                        // The first call creates the parameter that all later clips and
                        // per-instance filters reuse.
                        var parameter = Expression.Parameter(typeof(ItemType), "d");
                        var lam = criteria.ToExpression(parameter, true, out d);
                        FilterableSource<ItemType>.CombinedExpression = Expression.Lambda<Func<ItemType, bool>>(lam, parameter);
                        FilterableSource<ItemType>.CombinedDelegate = FilterableSource<ItemType>.CombinedExpression.Compile();
                    }
                    else
                    {
                        var parameter = FilterableSource<ItemType>.CombinedExpression.Parameters[0];
                        var lam = criteria.ToExpression(parameter, true, out d);
                        var body = Expression.AndAlso(FilterableSource<ItemType>.CombinedExpression.Body, lam);
                        FilterableSource<ItemType>.CombinedExpression = Expression.Lambda<Func<ItemType, bool>>(body, parameter);
                        FilterableSource<ItemType>.CombinedDelegate = FilterableSource<ItemType>.CombinedExpression.Compile();
                    }
                    return d;
                }
            }

            /// <summary>
            /// Dictionary.Remove does nothing for a missing key but throws on null, so the entry
            /// stored for null criteria under EmptyCriteriaKey cannot be removed this way.
            /// </summary>
            public void RemoveCriteria(FilterExpression key) 
            {
                CriteriaCache.Remove(key);
            }


            /// <summary>
            /// An IQueryable source gets the expression tree, which a provider such as LINQ to SQL
            /// can translate into a query. Other sources run the compiled delegate in memory.
            /// </summary>
            public int CountMatches()
            {
                try
                {
                    var count = FilterExpression == null
                        ? (Source is IQueryable<ItemType>
                            ? Source.AsQueryable().Select(d => d).Count()
                            : Source.Select(d => d).Count())
                        : (Source is IQueryable<ItemType>
                            ? Source.AsQueryable().Select(d => d).Where(FilterExpression).Count()
                            : Source.Select(d => d).Where(FilterDelegate).Count());
                    return count;
                }
                catch (Exception ex)
                {
                    // Errors are shown to the user and reported as a count of zero, so a zero
                    // result may mean failure.
                    MessageBox.Show(ex.Message);
                    return 0;
                }

            }

            /// <summary>
            /// Only acts when CanModify is set. A LINQ to SQL Table queues the insert until the
            /// context submits changes, while a List adds the entity at once. Other source types
            /// are ignored.
            /// </summary>
            public void InsertOnSubmit(ItemType entity)
            {
                if (CanModify)
                    if (Source is System.Data.Linq.Table<ItemType>)
                        (Source as System.Data.Linq.Table<ItemType>).InsertOnSubmit(entity);
                    else
                        if (Source is System.Collections.Generic.List<ItemType>)
                            (Source as System.Collections.Generic.List<ItemType>).Add(entity);
            }
            /// <summary>
            /// Mirrors InsertOnSubmit: a Table queues the delete, and a List removes the entity at
            /// once.
            /// </summary>
            public void DeleteOnSubmit15(ItemType entity)
            {
                if (CanModify)
                    if (Source is System.Data.Linq.Table<ItemType>)
                        (Source as System.Data.Linq.Table<ItemType>).DeleteOnSubmit(entity);
                    else
                        if (Source is System.Collections.Generic.List<ItemType>)
                            (Source as System.Collections.Generic.List<ItemType>).Remove(entity);
            }

            /// <summary>
            /// Only an entity set that already has loaded or assigned values is changed.
            /// </summary>
            public void AddToEntitySet(ItemType entity)
            {
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    var entitySet = Source as System.Data.Linq.EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                        entitySet.Add(entity);
                }
            }

            /// <summary>
            /// Same rule as AddToEntitySet, for removal.
            /// </summary>
            public void RemoveFromEntitySet(ItemType entity)
            {
                if (Source is System.Data.Linq.EntitySet<ItemType>)
                {
                    var entitySet = Source as System.Data.Linq.EntitySet<ItemType>;
                    if (entitySet.HasLoadedOrAssignedValues)
                        entitySet.Remove(entity);
                }
            }

            /// <summary>
            /// Looks for the single non-deleted record whose Name2 and Label match. SingleOrDefault
            /// returns null when there is none and throws when more than one matches. When a shared
            /// clip exists, it is applied as an expression for IQueryable sources and as a delegate
            /// otherwise.
            /// </summary>
            public override FileRecord11 FindEntry(string applicationId, string fileId)
            {
                ItemType result;
                if (FilterableSource<ItemType>.CombinedExpression == null)
                    result = Source.Where(d => d.Name2 == applicationId && d.Label == fileId && !d.IsDeleted).SingleOrDefault();
                else
                {
                    result = (Source is IQueryable<ItemType> 
                                ? Source.AsQueryable().Where(d => d.Name2 == applicationId && d.Label == fileId && !d.IsDeleted).Where(FilterableSource<ItemType>.CombinedExpression).SingleOrDefault()
                                : Source.Where(d => d.Name2 == applicationId && d.Label == fileId && !d.IsDeleted).Where(FilterableSource<ItemType>.CombinedDelegate).SingleOrDefault());
                }
                return result;
            }
        }

        public partial class ColumnFilteredSource<ItemType> : FilterableSource<ItemType>
            where ItemType : FileRecord11
        {
            /// <summary>
            /// Set only by the constructor and handed on unchanged by CloneQuery.
            /// </summary>
            protected string[] ColumnNames = null;

            public ColumnFilteredSource(string[] columnNames)
            {
                ColumnNames = columnNames;
            }

            /// <summary>
            /// Only the column names and ParameterExpr are set on the new instance. Criteria caches
            /// and the shared clip are static, so the clone shares them anyway.
            /// </summary>
            public override IQueryCopy CloneQuery()
            {
                return new ColumnFilteredSource<ItemType>(ColumnNames){ParameterExpr = this.ParameterExpr};
            }
        }
    }

}
