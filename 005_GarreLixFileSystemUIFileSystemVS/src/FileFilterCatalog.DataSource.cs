/*
 * Turns one node of a filter tree into clause text for a column or reference of a folder record,
 * and manages the predicates that limit which records a data source exposes. RenderClause first
 * finds the record that the source's dotted Path points to, using ResolveTarget. It then maps the
 * node name to a member path, a formatted date or the literal null. For reference nodes it
 * recurses into a child source and counts each join. SetFilter builds a lambda for a per-instance
 * filter, combines it with the static global filter that AppendFilter builds up, compiles it and
 * caches the three results by key. AppendFilter clears that cache, because cached entries contain
 * the old global filter. CountItems and the edit methods then work on Source, using the expression
 * for queryable sources and the compiled delegate for in-memory ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Globalization;
using System.Data.Linq;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileFilterCatalog
    {
        public abstract partial class DataSource<ItemType> : ColumnFilterBase
            where ItemType : Data.FileSystemVShellDB.FileRecord18
        {
            /// <summary>
            /// Returns the clause text for node and reports what kind of text it is through the
            /// flags. isPath stays true when the text is a member path rather than a literal,
            /// isColumn is set when it names a column, and isResolved goes false when the node
            /// cannot be rendered. joinCount goes up once per reference hop, so a caller passing it
            /// by ref gets the depth of the whole chain. Prefix puts "_2049591891." in front of
            /// member paths; nested calls pass false so the prefix appears only once, at the front.
            /// </summary>
            public override string RenderClause(Data.FileSystemVShellDB.RecordBase item,
                FileNode node, bool Prefix, ref int joinCount, ref bool isColumn,
                out bool isPath, out bool isResolved)
            {
                // Both out flags start in their success state, and only the null, unresolved and
                // nested-reference branches below change them.
                isPath = true;
                isResolved = true;
                Data.FileSystemVShellDB.RecordBase record = item;
                // The record is reached by walking Path from item. When the node's relation asks
                // for UseLast, only the final segment is read; a node without a Relation walks the
                // whole path. The null checks below read values on this resolved record, not on
                // item.
                ItemType d = ResolveTarget(record, node.Relation != null ? node.Relation.UseLast : false);
                string e, f, o, p;
                
                // The column cases share one pattern: with Path "A." and Prefix true, FolderName
                // renders "_2049591891.A.__1866732736", and with Prefix false it renders
                // "A.__1866732736".
                switch (node.Name)
                {
                    // FolderID, FolderName, FolderExists and VisitPriority have no null check, so
                    // they always render a member path.
                    case "FolderID":
                        isColumn = true;
                        if (Prefix)
                            p = "_2049591891." + Path + "_935924381";
                        else
                            p = Path + "_935924381";
                        break;
                    
                    // Nullable columns are checked on the resolved record. A null value becomes
                    // the literal text null with isPath false, so no member path is rendered for
                    // an absent value.
                    case "ParentID":
                        isColumn = true;
                        if (d._1271614141 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_1271614141";
                        else
                            p = Path + "_1271614141";
                        break;
                    
                    case "RootID":
                        isColumn = true;
                        if (d._2038906551 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_2038906551";
                        else
                            p = Path + "_2038906551";
                        break;
                    
                    case "FolderName":
                        isColumn = true;
                        if (Prefix)
                            p = "_2049591891." + Path + "__1866732736";
                        else
                            p = Path + "__1866732736";
                        break;
                    
                    case "IsBackupRoot":
                        isColumn = true;
                        if (d.__1490582052 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__1490582052";
                        else
                            p = Path + "__1490582052";
                        break;
                    
                    case "BytesUnder":
                        isColumn = true;
                        if (d.__1830044452 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__1830044452";
                        else
                            p = Path + "__1830044452";
                        break;
                    
                    // Date cases render the record's own value as a literal instead of a member
                    // path, so isPath is false even when a value is present and Prefix has no
                    // effect. The invariant culture keeps the digits and separators fixed whatever
                    // the thread culture is. The " Utc" suffix is appended to the stored value as
                    // it is; no time zone conversion happens here.
                    case "CreateTime":
                        isPath = false;
                        isColumn = true;
                        if (d.__1124629653 == null) {
                            isPath = false;
                            p = "null";
                        } else {
                            DateTime y = d.__1124629653.Value;
                            p = y.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) +
                                " Utc";
                        }
                        break;
                    
                    case "TotalBytes":
                        isColumn = true;
                        if (d._1368088964 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_1368088964";
                        else
                            p = Path + "_1368088964";
                        break;
                    
                    case "FolderExists":
                        isColumn = true;
                        if (Prefix)
                            p = "_2049591891." + Path + "__311408515";
                        else
                            p = Path + "__311408515";
                        break;
                    
                    // The node name and the rendered member differ here: VisitPriority renders the
                    // member SortKey.
                    case "VisitPriority":
                        isColumn = true;
                        if (Prefix)
                            p = "_2049591891." + Path + "SortKey";
                        else
                            p = Path + "SortKey";
                        break;
                    
                    case "IsArchive":
                        isColumn = true;
                        if (d.ArchiveProperty == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "ArchiveProperty";
                        else
                            p = Path + "ArchiveProperty";
                        break;
                    
                    case "IsCompressed":
                        isColumn = true;
                        if (d.CompressedProperty == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "CompressedProperty";
                        else
                            p = Path + "CompressedProperty";
                        break;
                    
                    case "IsDevice":
                        isColumn = true;
                        if (d.DeviceProperty == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "DeviceProperty";
                        else
                            p = Path + "DeviceProperty";
                        break;
                    
                    case "IsDirectory":
                        isColumn = true;
                        if (d.__1539410377 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__1539410377";
                        else
                            p = Path + "__1539410377";
                        break;
                    
                    case "IsEncrypted":
                        isColumn = true;
                        if (d.__1455719150 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__1455719150";
                        else
                            p = Path + "__1455719150";
                        break;
                    
                    case "IsHidden":
                        isColumn = true;
                        if (d._226531243 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_226531243";
                        else
                            p = Path + "_226531243";
                        break;
                    
                    case "IsNormal":
                        isColumn = true;
                        if (d.__1947635438 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__1947635438";
                        else
                            p = Path + "__1947635438";
                        break;
                    
                    case "IsNotContentIndexed":
                        isColumn = true;
                        if (d.__208263238 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__208263238";
                        else
                            p = Path + "__208263238";
                        break;
                    
                    case "IsOffline":
                        isColumn = true;
                        if (d._575200213 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_575200213";
                        else
                            p = Path + "_575200213";
                        break;
                    
                    case "IsReadOnly":
                        isColumn = true;
                        if (d.IsReadOnly == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "IsReadOnly";
                        else
                            p = Path + "IsReadOnly";
                        break;
                    
                    case "IsReparsePoint":
                        isColumn = true;
                        if (d._685334087 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_685334087";
                        else
                            p = Path + "_685334087";
                        break;
                    
                    case "IsSparseFile":
                        isColumn = true;
                        if (d._258222084 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_258222084";
                        else
                            p = Path + "_258222084";
                        break;
                    
                    case "IsSystem":
                        isColumn = true;
                        if (d._1349288798 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_1349288798";
                        else
                            p = Path + "_1349288798";
                        break;
                    
                    case "IsTemporary":
                        isColumn = true;
                        if (d._1614066864 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "_1614066864";
                        else
                            p = Path + "_1614066864";
                        break;
                    
                    case "LastAccess":
                        isPath = false;
                        isColumn = true;
                        if (d.__2089201813 == null) {
                            isPath = false;
                            p = "null";
                        } else {
                            DateTime z = d.__2089201813.Value;
                            p = z.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) +
                                " Utc";
                        }
                        break;
                    
                    // Unlike the other time-named cases, LastStay renders a member path rather
                    // than a formatted value.
                    case "LastStay":
                        isColumn = true;
                        if (d.__1918805074 == null) {
                            isPath = false;
                            p = "null";
                        } else if (Prefix)
                            p = "_2049591891." + Path + "__1918805074";
                        else
                            p = Path + "__1918805074";
                        break;
                    
                    case "LastVisit":
                        isPath = false;
                        isColumn = true;
                        if (d._380215588 == null) {
                            isPath = false;
                            p = "null";
                        } else {
                            DateTime ad = d._380215588.Value;
                            p = ad.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) +
                                " Utc";
                        }
                        break;
                    
                    case "LastWrite":
                        isPath = false;
                        isColumn = true;
                        if (d._1879829469 == null) {
                            isPath = false;
                            p = "null";
                        } else {
                            DateTime ae = d._1879829469.Value;
                            p = ae.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) +
                                " Utc";
                        }
                        break;
                    
                    // A reference case needs a child node naming the column to read on the
                    // referenced record. Without one, the clause is unresolved and its text is
                    // null.
                    case "UpperRef":
                        if (node.Child == null)
                        {
                            isResolved = false;
                            p = null;
                            break;
                        }
                        // Each hop across a reference counts as one join, and it is counted before
                        // the referenced value is checked for null.
                        joinCount += 1;
                        f = node.Child.FolderSource.Path;
                        // The child source's Path becomes this source's Path plus the reference
                        // member and a dot, so the child's columns render relative to this record.
                        // For example, with an empty Path and a FolderName child, the child
                        // renders "_1243042837.__1866732736". The new Path stays set on the child
                        // source after this call.
                        node.Child.FolderSource.Path = Path + "_1243042837.";
                        // The reference value is read through ItemContainer when the sync view is
                        // initialized and through ActiveRecord otherwise, so d has to match the
                        // type that the flag's current value selects.
                        if (FileSystemSyncView.IsInitialized == true)
                        {
                            // A missing referenced record renders the literal null and marks the
                            // clause as not a column.
                            if ((d as Data.FileSystemVShellDB.ItemContainer)._1243042837 == null)
                            {
                                isColumn = false;
                                e = "null";
                            }
                            else
                            {
                                if (node.Child == null)
                                {
                                    isColumn = false;
                                    e = null;
                                }
                                else
                                {
                                    // The child renders without a prefix and overwrites isPath and
                                    // isResolved. The prefix is added here only when the child
                                    // produced a member path, so literals such as null or a
                                    // formatted date stay bare.
                                    if (Prefix)
                                    {
                                        // The child's own ResolveTarget starts from d, the record
                                        // this source has already resolved.
                                        o = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                        if (isPath)
                                            e = "_2049591891." + o;
                                        else
                                            e = o;
                                    }
                                    else
                                    {
                                        // With Prefix false, the child's text is used exactly as
                                        // the child returned it.
                                        e = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ((d as Data.FileSystemVShellDB.ActiveRecord)._1243042837 == null)
                            {
                                isColumn = false;
                                e = "null";
                            }
                            else
                            {
                                if (node.Child == null)
                                {
                                    isColumn = false;
                                    e = null;
                                }
                                else
                                {
                                    if (Prefix)
                                    {
                                        o = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                        if (isPath)
                                            e = "_2049591891." + o;
                                        else
                                            e = o;
                                    }
                                    else
                                    {
                                        e = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                    }
                                }
                            }
                        }
                        // An unresolved child makes the whole reference unresolved with null text,
                        // whatever e holds.
                        if (isResolved == false) { p = null; break; }
                        p = e;
                        break;
                    
                    // Follows the same steps as UpperRef through the _1140664790 member, so the
                    // child's Path becomes this Path plus "_1140664790.".
                    case "FolderRootRef":
                        if (node.Child == null)
                        {
                            isResolved = false;
                            p = null;
                            break;
                        }
                        joinCount += 1;
                        f = node.Child.FolderSource.Path;
                        node.Child.FolderSource.Path = Path + "_1140664790.";
                        // As in UpperRef, the sync view flag decides whether d is read as
                        // ItemContainer or as ActiveRecord.
                        if (FileSystemSyncView.IsInitialized == true)
                        {
                            if ((d as Data.FileSystemVShellDB.ItemContainer)._1140664790 == null)
                            {
                                isColumn = false;
                                e = "null";
                            }
                            else
                            {
                                if (node.Child == null)
                                {
                                    isColumn = false;
                                    e = null;
                                }
                                else
                                {
                                    if (Prefix)
                                    {
                                        o = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                        if (isPath)
                                            e = "_2049591891." + o;
                                        else
                                            e = o;
                                    }
                                    else
                                    {
                                        e = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if ((d as Data.FileSystemVShellDB.ActiveRecord)._1140664790 == null)
                            {
                                isColumn = false;
                                e = "null";
                            }
                            else
                            {
                                if (node.Child == null)
                                {
                                    isColumn = false;
                                    e = null;
                                }
                                else
                                {
                                    if (Prefix)
                                    {
                                        o = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                        if (isPath)
                                            e = "_2049591891." + o;
                                        else
                                            e = o;
                                    }
                                    else
                                    {
                                        e = node.Child.FolderSource.RenderClause(
                                            d as Data.FileSystemVShellDB.RecordBase, node.Child, false,
                                            ref joinCount, ref isColumn, out isPath, out isResolved);
                                    }
                                }
                            }
                        }
                        // As above, an unresolved child gives null text for the whole reference.
                        if (isResolved == false) { p = null; break; }
                        p = e;
                        break;
                    
                    // An unknown node name is unresolved but returns empty text, unlike the
                    // reference cases, which return null.
                    default:
                        isResolved = false; p = ""; break;
                }
                return p;
            }
            
            protected ItemType ResolveTarget(Data.FileSystemVShellDB.RecordBase item, bool @last)
            {
                // A blank Path means the source sits on item itself.
                if (Path.Trim() == "") return item is ItemType entry ? entry : default(ItemType);
                
                string[] parts = Path.TrimEnd('.').Split('.');
                object current = item;
                if (@last == true)
                {
                    PropertyInfo pi = current.GetType().GetProperty(parts[parts.Length - 1]);
                    current = pi.GetValue(current, null);
                }
                else
                {
                    for (int i = 0; i < parts.Length; i++)
                    {
                        PropertyInfo pi = current.GetType().GetProperty(parts[i]);
                        current = pi.GetValue(current, null);
                    }
                }
                return current is ItemType found ? found : default(ItemType);
            }
            /// <summary>
            /// Applies a per-instance filter without forcing a rebuild, so a cached entry for the
            /// same key is reused.
            /// </summary>
            public void SetFilter(FilterExpression filter)
            {
                SetFilter(filter, false);
            }
            /// <summary>
            /// Sets the per-instance predicate, combined with the visibility rule from the global
            /// filter. Results are cached by filter key, with DefaultKey used as the key when
            /// filter is null. refresh forces a rebuild that replaces any cached entry.
            /// </summary>
            public void SetFilter(FilterExpression filter, bool refresh)
            {
                // CurrentKey records the request at once, while AppliedKey is set only at the end,
                // after the filter fields are in place.
                CurrentKey = filter;
                ArrayList rs;
                FilterExpression wref = (filter != null) ? filter : DefaultKey;
                if (refresh == true || ArrayListsByKey.TryGetValue(wref, out rs) == false)
                {
                    rs = new ArrayList();
                    Expression<Func<ItemType, bool>> e2;
                    if (filter != null)
                    {
                        // Reusing the global lambda's parameter lets this body be joined with the
                        // global body under a single lambda below. A fresh parameter would leave
                        // the combined expression referring to two unrelated parameters.
                        ParameterExpression param = 
                                GlobalFilterExpression == null ? Expression.Parameter(typeof(ItemType), "d")
                                : GlobalFilterExpression.Parameters[0];
                        // ToExpression also writes the filter's text into the FilterString field,
                        // which is then cached along with the expression.
                        Expression e1 = filter.ToExpression(param, out FilterString);
                        e2 = Expression.Lambda<Func<ItemType, bool>>(e1, param);
                    }
                    else e2 = null;
                    // Without a global filter, the instance filter stands alone. It may be null,
                    // and CompiledFilter is then null too.
                    if (GlobalFilterExpression == null)
                    {
                        FilterExpression = e2;
                        CompiledFilter = FilterExpression == null ? null : FilterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression globalParam = GlobalFilterExpression.Parameters[0];
                        // A record counts as visible when it is not hidden or when it passes the
                        // global filter, so hidden records are kept only if the global filter
                        // accepts them. ItemType must expose an IsHidden member for this to build.
                        Expression visible = Expression.OrElse(Expression.Not(Expression.PropertyOrField(
                            globalParam, "IsHidden")), GlobalFilterExpression.Body);
                        // The instance filter, if any, is ANDed onto the visibility rule. A global
                        // filter on its own therefore still gives a non-null FilterExpression and
                        // a compiled delegate.
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(
                            e2 == null ? visible : Expression.AndAlso(visible, e2.Body), globalParam);
                        CompiledFilter = FilterExpression.Compile();
                    }
                    // Cache slots are positional: 0 holds the expression, 1 the text and 2 the
                    // compiled delegate. The restore branch below reads them back by the same
                    // positions.
                    rs.Add(FilterExpression);
                    rs.Add(FilterString);
                    rs.Add(CompiledFilter);
                    // A new key is added. Only when a forced refresh meets a key that already
                    // exists is the entry overwritten through the indexer instead of being added
                    // again.
                    if (refresh == false || ArrayListsByKey.ContainsKey(wref) == false)
                        ArrayListsByKey.Add(wref, rs);
                    else
                        ArrayListsByKey[wref] = rs;
                }
                else
                {
                    // On a cache hit all three fields are restored together, so the expression,
                    // text and delegate describe the same filter.
                    FilterExpression = rs[0] as Expression<Func<ItemType, bool>>;
                    FilterString = rs[1] as string;
                    CompiledFilter = rs[2] as Func<ItemType, bool>;
                }
                // AppliedKey keeps the caller's filter, which may be null, not DefaultKey.
                AppliedKey = filter;
            }
            /// <summary>
            /// Adds filter to the static global filter by ANDing it onto the existing body, or
            /// clears all global state when filter is null. Every call empties the per-key cache,
            /// because each cached instance filter already contains the previous global body.
            /// Instances pick up the change only on their next SetFilter. Returns the text of the
            /// filter just added, or empty text when clearing.
            /// </summary>
            public static string AppendFilter(FilterExpression filter)
            {
                if (filter == null)
                {
                    if (ArrayListsByKey != null) ArrayListsByKey.Clear();
                    GlobalFilterExpression = null;
                    CompiledPredicate = null;
                    return "";
                }
                else
                {
                    if (ArrayListsByKey != null) ArrayListsByKey.Clear();
                    string filterText;
                    if (GlobalFilterExpression == null)
                    {
                        // The first global filter gets a fresh parameter, and every later append
                        // reuses that same parameter.
                        ParameterExpression param = Expression.Parameter(typeof(ItemType), "d");
                        GlobalFilterExpression = Expression.Lambda<Func<ItemType, bool>>(filter.ToExpression(param, true, out filterText), param);
                        CompiledPredicate = GlobalFilterExpression.Compile();
                    }
                    else { 
                        ParameterExpression param = GlobalFilterExpression.Parameters[0];
                        // Reusing the parameter keeps the old and new bodies bound to one lambda
                        // parameter. After appending F1 and then F2, the body is F1 AndAlso F2,
                        // and CompiledPredicate is rebuilt each time.
                        GlobalFilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(GlobalFilterExpression.Body,
                            filter.ToExpression(param, true, out filterText)), param);
                        CompiledPredicate = GlobalFilterExpression.Compile();
                    }
                    return filterText;
                }
            }
            /// <summary>
            /// Drops only the cached entry for key. The fields currently applied stay as they are,
            /// and a later SetFilter with that key builds the entry again.
            /// </summary>
            public void RemoveFilter(FilterExpression key)
            {
                ArrayListsByKey.Remove(key);
            }
            /// <summary>
            /// Counts the records in Source. When Source is queryable, the query provider gets the
            /// expression tree so the predicate can be translated; otherwise the compiled delegate
            /// filters in memory. With no filter set, every record is counted. Any exception is
            /// shown in a message box and reported as 0, so to the caller a failure looks the same
            /// as an empty result.
            /// </summary>
            public int CountItems(){
            try
            {
                return FilterExpression == null ?
                        (Source is IQueryable<ItemType> ? Source.AsQueryable().Select<ItemType, ItemType>(d =>
                            d).Count()
                            : Source.Select<ItemType, ItemType>(d => d).Count())
                        : (Source is IQueryable<ItemType> ? Source.AsQueryable().Select<ItemType, ItemType>(d =>
                            d).Where(FilterExpression).Count()
                            : Source.Select<ItemType, ItemType>(d => d).Where(CompiledFilter).Count());
            }
            catch(Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                return 0;
            }
            }
            /// <summary>
            /// Acts only when CanEdit is true. A LINQ to SQL table queues the insert until the
            /// context submits changes, while a List adds the item at once. Any other source type
            /// is left unchanged.
            /// </summary>
            public void InsertOnSubmit(ItemType item)
            {
                if (CanEdit == true)
                {
                    if (Source is ITable)  (Source as ITable).InsertOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
                }
            }
            /// <summary>
            /// Mirrors InsertOnSubmit: a table queues the deletion for the next submit, and a List
            /// removes the first equal element at once. Other source types, and CanEdit false, do
            /// nothing.
            /// </summary>
            public void DeleteItem(ItemType item)
            {
                if (CanEdit == true)
                {
                    if (Source is ITable) (Source as ITable).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>)  (Source as List<ItemType>).Remove(item);
                }
            }
            /// <summary>
            /// Adds item to Source through the non-generic IList, but only when IsLoadedEntitySet
            /// accepts Source. Unlike InsertOnSubmit, it does not check CanEdit.
            /// </summary>
            public void AttachToSet(ItemType item)
            {
                if (IsLoadedEntitySet(Source)) ((System.Collections.IList)Source).Add(item);
            }
            /// <summary>
            /// Removes item from Source under the same condition as AttachToSet, again without
            /// checking CanEdit.
            /// </summary>
            public void RemoveFromSet(ItemType item)
            {
                if (IsLoadedEntitySet(Source)) ((System.Collections.IList)Source).Remove(item);
            }
        }
    }
}
