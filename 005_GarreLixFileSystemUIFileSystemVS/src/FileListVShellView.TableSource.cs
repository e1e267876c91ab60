/*
 * Turns view columns and filter keys into LINQ filters over a source of records, and uses those
 * filters to count, insert, remove and look up rows. RenderFilter maps a column name to a dotted
 * property path string. For a linked column it sets the linked loader's Path and recurses into
 * that loader, so the path is built one hop at a time. ApplyKey builds a lambda from a
 * FilterExpression, or takes one from a static cache. When a shared filter exists, the key filter
 * is joined to it. ResetCache replaces or extends the shared filter and empties the cache.
 * CountItems and FindRecord then apply the current or shared filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Linq.Expressions;
using System.Data.Linq;
using Expression = System.Linq.Expressions.Expression;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListVShellView : DependencyObject, IPagedDocument
    {
        abstract public partial class TableSource<ItemType> : PageProvider where ItemType : FileRecord10
        {
            #region DataGrid to LINQ
            /// <summary>
            /// Cache slot used for a null key, because Dictionary does not accept a null key.
            /// </summary>
            private static FilterExpression DefaultKey = new ApplicationExpression();
            /// <summary>
            /// The fields are static inside a generic class, so each closed ItemType gets one set,
            /// shared by every TableSource&lt;ItemType&gt; instance and its subclasses. Each list
            /// holds three items in this order: the expression, the CacheKey string and the
            /// compiled delegate. ApplyKey reads them back by index 0, 1 and 2.
            /// </summary>
            protected static Dictionary<FilterExpression, ArrayList> KeyCache = new Dictionary<FilterExpression, ArrayList>();
            protected static Dictionary<string, ArrayList> StringCache = new Dictionary<string, ArrayList>();
            /// <summary>
            /// Shared filter that ResetCache builds up with AndAlso. Its parameter object is reused
            /// by ApplyKey when it builds key filters.
            /// </summary>
            protected static Expression<Func<ItemType, bool>> SharedExpression = null;
            /// <summary>
            /// Compiled form of SharedExpression, used when the source is not IQueryable.
            /// </summary>
            protected static Func<ItemType, bool> SharedFilter = null;

            /// <summary>
            /// Преобразовать имя атрибута в строку LINQ выражения для объекта.
            /// </summary>
            /// <param name="item">Объект для вывода.</param>
            /// <param name="Name">Имя атрибута.</param>
            /// <param name="first_in_chain">Глубина цепочки.</param>
            /// <returns>Строка LINQ Выражения.</returns>
            public override string RenderFilter(RecordBase item, string Name, ref int first_in_chain, ref bool prefix, out bool has_value, out bool column_used)
            {
                // Defaults for a known column. The branches below clear has_value when the row's
                // property is null, and clear column_used when the name is not recognised.
                has_value = true;
                column_used = true;
                // Reads the row along the whole Path chain, not only its last hop.
                ItemType row = ResolveTarget(item, false);
                if (Name == "ApplicationID")
                {
                    prefix = true;
                    // Example: with Path "" this returns "_2049591891.Name2". With Path "X." it
                    // returns "_2049591891.X.Name2".
                    return "_2049591891." + Path + "Name2";
                }
                if (Name == "FileID")
                {
                    prefix = true;
                    return "_2049591891." + Path + "Label";
                }
                if (Name == "AssocWeight")
                {
                    prefix = true;
                    // A null property value is rendered as the literal "null" instead of a member
                    // path, and has_value tells the caller not to add a prefix.
                    if (row.Size == null)
                    {
                        has_value = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "Size";
                }
                if (Name == "CmdLineParameters")
                {
                    prefix = true;
                    if (row.Path2 == null)
                    {
                        has_value = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "Path2";
                }
                if (Name == "RunAsAdmin")
                {
                    prefix = true;
                    if (row.IsSelected == null)
                    {
                        has_value = false;
                        return "null";
                    }
                    return "_2049591891." + Path + "IsSelected";
                }
                // Unknown names give an empty string and column_used false, so callers can skip
                // the column.
                column_used = false;
                return "";
            }

            /// <summary>
            /// Same as the overload below, called with Prefix true, so the result starts with the
            /// outer prefix.
            /// </summary>
            public override string RenderFilter(RecordBase item, FileNode column, ref int first_in_chain, ref bool prefix, out bool has_value, out bool column_used)
            {
                return RenderFilter(item, column, true, ref first_in_chain, ref prefix, out has_value, out column_used);
            }

            /// <summary>
            /// Преобразовать выражение из столбца. Также, построить цепочку Path для LINQ
            /// </summary>
            /// <param name="item">Объект для вывода.</param>
            /// <param name="column">Столбец</param>
            /// <param name="first_in_chain">Глубина цепочки.</param>
            /// <returns>Строка LINQ Выражения.</returns>
            public override string RenderFilter(RecordBase item, FileNode column, bool Prefix, ref int first_in_chain, ref bool prefix, out bool has_value, out bool column_used)
            {
                has_value = true;
                column_used = true;
                // For a column whose Reference is marked IsLast, only the last property in Path is
                // read from item. Otherwise every hop is followed.
                ItemType row = ResolveTarget(item, column.Reference != null ? column.Reference.IsLast : false);
                switch (column.Name)
                {
                    case "ApplicationID":
                        prefix = true;
                        // Only the outermost call passes Prefix true. Linked columns recurse with
                        // false, so the prefix appears once, at the front of the full path.
                        if (Prefix)
                        return "_2049591891." + Path + "Name2";
                        return  Path + "Name2";
                    case "FileID":
                        prefix = true;
                        if (Prefix)
                        return "_2049591891." + Path + "Label";
                        return  Path + "Label";
                    case "AssocWeight":
                        prefix = true;
                        // Nullable columns are checked on the resolved row before a path is
                        // emitted, so has_value can be false even though the column is used.
                        if (row.Size == null)
                        {
                            has_value = false;
                            return "null";
                        }
                        if (Prefix)
                        return "_2049591891." + Path + "Size";
                        return  Path + "Size";
                    case "CmdLineParameters":
                        prefix = true;
                        if (row.Path2 == null)
                        {
                            has_value = false;
                            return "null";
                        }
                        if (Prefix)
                        return "_2049591891." + Path + "Path2";
                        return Path + "Path2";
                    case "RunAsAdmin":
                        prefix = true;
                        if (row.IsSelected == null)
                        {
                            has_value = false;
                            return "null";
                        }
                        if (Prefix)
                        return "_2049591891." + Path + "IsSelected";
                        return Path + "IsSelected";
                    case "DataProcApplicationRef":
                        // A reference column with no linked node adds nothing to the filter. It
                        // returns null, not an empty string.
                        if (column.LinkedNode == null)
                        {
                            column_used = false;
                            return null;
                        }
                        // Counts one more hop in the chain. The counter is passed by ref through
                        // every nested RenderFilter call.
                        first_in_chain++;
                        // The linked loader's Path must be set before the call below, because that
                        // loader resolves its own row and builds its path from it. Example: Path
                        // "" gives the child Path "__1933373991.", and the child's "FileID"
                        // renders as "__1933373991.Label".
                        column.LinkedNode.FileLoader.Path = Path + "__1933373991.";
                        string res;
                    // Both arms of this check run the same recursive render.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (Prefix)
                        {
                            string res1 = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                            if (has_value)
                            {
                                // The prefix is added only when the child produced a member path.
                                // A "null" literal is passed through unchanged. Continuing the
                                // example: "_2049591891.__1933373991.Label".
                                res = "_2049591891." + res1;
                            }
                            else res = res1;
                        }
                         else res = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                    }
                    else {
                        if (Prefix)
                        {
                            string res1 = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                            if (has_value)
                            {
                                res = "_2049591891." + res1;
                            }
                            else res = res1;
                        }
                            else res = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                    }
                    // If the nested column was not recognised, the whole reference column is
                    // reported unused with a null result.
                    if (!column_used) return null;
                    return res;
                    case "FileWebUrlRef":
                    if (column.LinkedNode == null)
                    {
                        column_used = false;
                        return null;
                    }
                    first_in_chain++;
                    // Same chaining as the previous case, through a different path segment.
                    column.LinkedNode.FileLoader.Path = Path + "_1513135462.";
                    string res3;
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (Prefix)
                        {
                            string res1 = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                            if (has_value)
                            {
                                res3 = "_2049591891." + res1;
                            }
                            else res3 = res1;
                        }
                        else res3 = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                    }
                    else
                    {
                        if (Prefix)
                        {
                            string res1 = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                            if (has_value)
                            {
                                res3 = "_2049591891." + res1;
                            }
                            else res3 = res1;
                        }
                        else res3 = column.LinkedNode.FileLoader.RenderFilter(row, column.LinkedNode, false, ref first_in_chain, ref prefix, out has_value, out column_used);
                    }
                    if (!column_used) return null;
                    return res3;
                }
                // Names not matched by the switch, reported as unused.
                column_used = false;
                return "";
            }
            /// <summary>
            /// Получить объект по цепочке свойств Path.
            /// </summary>
            /// <param name="item">Исходный объект.</param>
            /// <param name="last">Брать только последнее свойство цепочки?</param>
            /// <returns>Найденный объект.</returns>
            protected ItemType ResolveTarget(RecordBase item, bool last)
            {
                // An empty or blank Path means the item itself is the target.
                if (Path.Trim() == "") return item as ItemType;
                // A trailing dot is removed before splitting. Example: "A.B." gives ["A", "B"].
                string[] names=Path.TrimEnd(new char[]{'.'}).Split(new char[]{'.'});
                object val = item;
                if (last)
                {
                    // With last set, only the final name is looked up, and it is read directly on
                    // item. For "A.B." that is item.B, not item.A.B.
                    PropertyInfo prop = val.GetType().GetProperty(names[names.Length - 1]);
                    val = prop.GetValue(val, null);
                }
                else
                {
                    // Walks the chain one property at a time. Example: "A.B." reads item.A, then
                    // the B of that value.
                    for (int i = 0; i < names.Length; i++)
                    {
                        PropertyInfo prop = val.GetType().GetProperty(names[i]);
                        val = prop.GetValue(val, null);
                    }
                }
                // Returns null when the value found is not an ItemType.
                return val as ItemType;
            }
            public void ApplyKey(FilterExpression key)
            {
                ApplyKey(key, false);
            }
            /// <summary>
            /// Установить фильтр по ключу, используя кэш фильтров.
            /// </summary>
            /// <param name="key">Ключ фильтра</param>
            /// <param name="force">Построить фильтр заново, не используя кэш</param>
            public void ApplyKey(FilterExpression key, bool force)
            {
                CurrentKey = key;
                ArrayList l;
                // A null key is cached under DefaultKey and produces a filter with no key part.
                FilterExpression cache_key = key != null ? key : DefaultKey;
                // The filter is rebuilt when forced or on a cache miss. Otherwise the three stored
                // parts are restored from the cache below.
                if (force || !KeyCache.TryGetValue(cache_key, out l))
                {
                    l = new ArrayList();
                    Expression<Func<ItemType, bool>> linq_new;
                    if (key != null)
                    {
                        // When a shared filter exists, its parameter object is reused. Expression
                        // trees bind parameters by object identity, so the two bodies must share
                        // one parameter before they can be combined and compiled. ToExpression
                        // also writes the CacheKey field.
                        ParameterExpression d = SharedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : SharedExpression.Parameters[0];
                        Expression ex = key.ToExpression(d, out CacheKey);
                        linq_new = Expression.Lambda<Func<ItemType, bool>>(ex, new ParameterExpression[] { d });
                    }
                    else linq_new = null;
                    // With no shared filter, the key lambda is used as it is. A null key leaves
                    // both FilterExpression and FilterDelegate null.
                    if (SharedExpression == null)
                    {
                        FilterExpression = linq_new;
                        FilterDelegate = FilterExpression == null ? null : FilterExpression.Compile();
                    }
                    else if (linq_new != null)
                    {
                        ParameterExpression d = SharedExpression.Parameters[0];
                        // The combined test is (!d.IsHidden || shared) && key. A row that is not
                        // hidden skips the shared test. A hidden row must pass it. The key part
                        // applies to every row.
                        UnaryExpression linq_new_not = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
                        BinaryExpression linq_shared = Expression.OrElse(linq_new_not, SharedExpression.Body);
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(linq_shared, linq_new.Body), new ParameterExpression[] { d });
                        FilterDelegate = FilterExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression d = SharedExpression.Parameters[0];
                        UnaryExpression linq_new_not = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
                        // With a shared filter but no key, only the IsHidden-or-shared test is
                        // kept.
                        BinaryExpression linq_shared = Expression.OrElse(linq_new_not, SharedExpression.Body);
                        FilterExpression = Expression.Lambda<Func<ItemType, bool>>(linq_shared, new ParameterExpression[] { d });
                        FilterDelegate = FilterExpression.Compile();
                    }
                    // The order of these three entries matches the l[0], l[1] and l[2] reads in
                    // the cache-hit branch.
                    l.Add(FilterExpression);
                    l.Add(CacheKey);
                    l.Add(FilterDelegate);
                    // A miss always adds a new entry. A forced rebuild of an existing key replaces
                    // it, because Add would throw on a duplicate key.
                    if (!force || !KeyCache.ContainsKey(cache_key)) KeyCache.Add(cache_key, l);
                    else KeyCache[cache_key] = l;
                }
                else
                {
                    FilterExpression = l[0] as Expression<Func<ItemType, bool>>;
                    CacheKey = l[1] as string;
                    FilterDelegate = l[2] as Func<ItemType, bool>;
                }
                // Set on both the cache-hit path and the rebuild path.
                PreviousKey = key;
            }
            /// <summary>
            /// Дополнить общий фильтр и сбросить кэш фильтров.
            /// </summary>
            /// <param name="key">Ключ фильтра; null сбрасывает общий фильтр</param>
            /// <returns>Строка пути фильтра.</returns>
            public static string ResetCache(FilterExpression key)
            {
                // A null key clears the shared filter and KeyCache, whose key filters were built on
                // the old shared filter.
                if (key == null)
                {
                    // Clearing the cache and the shared filter together keeps cached key filters
                    // from still holding the old shared body.
                    if (KeyCache != null)
                        KeyCache.Clear();
                    SharedExpression = null;
                    SharedFilter = null;
                    return "";
                }
                // Any new shared term makes every cached key filter out of date, since each one
                // embeds the shared body.
                if (KeyCache != null)
                    KeyCache.Clear();
                string path;
                // The first call creates the parameter "d". Later calls reuse it so that the
                // AndAlso below joins bodies over the same parameter.
                if (SharedExpression == null)
                {
                    ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                    Expression linq_new = key.ToExpression(d, true, out path);
                    SharedExpression = Expression.Lambda<Func<ItemType, bool>>(linq_new, new ParameterExpression[] { d });
                    SharedFilter = SharedExpression.Compile();
                }
                else
                {
                    ParameterExpression d = SharedExpression.Parameters[0];
                    Expression linq_new = key.ToExpression(d, true, out path);
                    // Each non-null key narrows the shared filter further. Example: keys k1, then
                    // k2 give k1 && k2. Only a null key clears it.
                    SharedExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(SharedExpression.Body, linq_new), new ParameterExpression[] { d });
                    SharedFilter = SharedExpression.Compile();
                }
                // The path string is whatever ToExpression returned through its out parameter.
                return path;
            }
            public void RemoveKey(FilterExpression key)
            {
                // Removes only the exact key object's entry. Entries stored under DefaultKey, for
                // a null key, are not touched here.
                KeyCache.Remove(key);
            }
            public int CountItems()
            {
                try
                {
                    // An IQueryable source gets the expression tree, so its provider can translate
                    // it. Other sources run the compiled delegate in memory.
                    if (FilterExpression == null)
                    {
                        if (Source is IQueryable<ItemType>) return Source.AsQueryable().Select(d => d).Count();
                        else return Source.Select(d => d).Count();
                    }
                    else
                    {
                        if (Source is IQueryable<ItemType>) return Source.AsQueryable().Select(d => d).Where(FilterExpression).Count();
                        else return Source.Select(d => d).Where(FilterDelegate).Count();
                    }
                }
                catch (Exception ee)
                {
                    // Any failure, including one from the query provider, shows the message and
                    // counts as zero rows.
                    MessageBox.Show(ee.Message);
                    return 0;
                }
            }
            #endregion    //   LINQ

            #region All_Items Data
            public void InsertOnSubmit(ItemType item)
            {
                // Changes are made only when CanModify is set. Sources other than Table and List
                // are ignored.
                if (CanModify)
                {
                    // For a LINQ to SQL Table the insert is only queued until the DataContext
                    // submits changes. A List changes at once.
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(item);
                }
            }
            public void RemoveOnSubmit(ItemType item)
            {
                if (CanModify)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(item);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(item);
                }
            }
            public void AddToEntitySet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    // The set is changed only when it has already loaded or been assigned values.
                    // Otherwise the call does nothing.
                    if (set.HasLoadedOrAssignedValues) set.Add(item);
                }
            }
            public void RemoveFromEntitySet(ItemType item)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> set = Source as EntitySet<ItemType>;
                    if (set.HasLoadedOrAssignedValues) set.Remove(item);
                }
            }
            /// <summary>
            /// Получить запись по первичному ключу с учетом общего фильтра
            /// </summary>
            /// <returns>запись ItemType</returns>
            public override FileRecord10 FindRecord(string application_id, string file_id)
            {
                ItemType s = default(ItemType);
                // Deleted rows are always excluded. SingleOrDefault gives null when nothing
                // matches and throws when more than one row matches.
                if (SharedExpression == null)
                    s = Source.Where(d => d.Name2 == application_id && d.Label == file_id && !d.IsDeleted).SingleOrDefault();
                else
                {
                    // The shared filter is applied as an expression for queryable sources and as
                    // the compiled delegate otherwise, the same split CountItems uses.
                    if (Source is IQueryable<ItemType>) s = Source.AsQueryable().Where(d => d.Name2 == application_id && d.Label == file_id && !d.IsDeleted).Where(SharedExpression).SingleOrDefault();
                    else s = Source.Where(d => d.Name2 == application_id && d.Label == file_id && !d.IsDeleted).Where(SharedFilter).SingleOrDefault();
                }
                return s;
            }
            #endregion
        }

        public partial class FileIdKeyColumn<ItemType> : TableSource<ItemType> where ItemType : FileRecord10
        {
            /// <summary>
            /// Field names given to the constructor and carried over by Clone.
            /// </summary>
            protected string[] FieldNames = null;
            public FileIdKeyColumn(string[] fieldNames)
            {
                FieldNames = fieldNames;
            }
            public override IQueryCopy Clone()
            {
                // The clone gets the same FieldNames array reference and ParameterExpr. Static
                // caches are shared anyway, because they belong to the closed generic type.
                return new FileIdKeyColumn<ItemType>(FieldNames) { ParameterExpr = ParameterExpr };
            }
        }
    }
}
