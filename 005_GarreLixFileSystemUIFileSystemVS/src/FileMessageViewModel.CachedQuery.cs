#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
    using System.Diagnostics;

	public partial class FileMessageViewModel : System.Windows.DependencyObject, IPagedDocument
    {
        public partial class CountingFilterAdapter : IQueryCopy
        {
            public override string Translate(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool hasField, out bool isPath, out bool succeeded)
            {
                depth++;
                return node.Target.Query.Translate(item, node.Target, Prefix, ref depth, ref hasField, out isPath, out succeeded);
            }
        }

        public abstract class CachedQuery<ItemType> : DataProvider where ItemType : FileRecord14
        {
            private static FilterExpression EmptyFilter = new MessageExpression();

            public IEnumerable<ItemType> Source = null;

            protected static Dictionary<FilterExpression, System.Collections.ArrayList> FilterCache =
                new Dictionary<FilterExpression, System.Collections.ArrayList>();
            
            protected static Dictionary<string, System.Collections.ArrayList> ExpressionCache =
                new Dictionary<string, System.Collections.ArrayList>();

            protected ParameterExpression RootParameter = null;
            protected FilterExpression CurrentFilter = null;

            protected FilterExpression LastFilter = null;

            protected Expression<Func<ItemType, bool>> WhereExpression = null;
            protected static Expression<Func<ItemType, bool>> CombinedExpression = null;
            protected Func<ItemType, bool> WhereCompiled = null;
            protected static Func<ItemType, bool> CombinedCompiled = null;
            public string FilterKey = "";

            public CachedQuery() { }

            public bool IsQueryable { get { return Source is IQueryable<ItemType> || Source is List<ItemType>; } }

            public abstract IEnumerable<ItemType> GetItems(FileRecord14 record, out bool succeeded);

            public override FilterExpression CreateFilter() { return new MessageCriteria(); }

            /// <summary>
            /// The key filter text and its parse, under the names BuildFilter calls them by.
            /// </summary>
            protected string FormatKeys(FileRecord14 record, string[] keys, out bool succeeded) { return GetKeyText(record, keys, out succeeded); }
            protected FilterExpression FindFilter(FilterExpression root, string text) { return ParseCriteria(root, text); }

            protected virtual void BuildFilter(FileRecord14 record, string[] Keys, ParameterExpression d,
                out Expression<Func<ItemType, bool>> expression, out Func<ItemType, bool> compiled, out bool succeeded)
            {
                succeeded = true;
                expression = null;
                compiled = null;
                if (record != null)
                {
                    string Keys1 = FormatKeys(record, Keys, out succeeded);
                    if (!succeeded) return;
                    string key = record.Label + "_(" + Keys1 + ")";
                    System.Collections.ArrayList o = null;
                    if(!ExpressionCache.TryGetValue(key, out o) || (o[2] as ParameterExpression) != d)
                    {
                        FilterExpression d1 = CreateFilter();
                        FilterExpression d2 = FindFilter(d1, Keys1);
                        if (d2 != null && d1 == d2)
                        {
                            ConstantExpression e = Expression.Constant(record);
                            string value1;
                            Expression body = d2.ToExpression(d, e, false, out value1);

                            expression = Expression.Lambda<Func<ItemType, bool>>(body, new[] { d });
                            compiled = expression.Compile();
                            if (o == null)
                            {
                                o = new System.Collections.ArrayList();

                                o.Add(expression);
                                o.Add(compiled);
                                o.Add(d);
                                ExpressionCache.Add(key, o);
                            }
                            else
                            {
                                o[0] = expression;
                                o[1] = compiled;
                                o[2] = d;
                            }
                        }
                    }
                    else
                    {
                        expression = o[0] as Expression<Func<ItemType, bool>>;
                        compiled = o[1] as Func<ItemType, bool>;

                    }
                }
            }


            public override string Match(RecordBase item, string Name, ref int depth, ref bool hasField, out bool isPath, out bool succeeded)
            {
                isPath = true;
                succeeded = true;
                ItemType d = ResolveItem(item, false);

                string value1;
                switch (Name)
                {
                    case "FileID":
                        hasField = true;
                        value1 = "_2049591891." + Path + "Label";
                        break;
                    case "MessageUri":
                        hasField = true;
                        value1 = "_2049591891." + Path + "__1123658831";
                        break;
                    case "MsgFromAlias":
                        hasField = true;
                        if (d.__187430618 != null) value1 = "_2049591891." + Path + "__187430618";
                        else { isPath = false; value1 ="null"; } break;
                    case "MsgFrom":
                        hasField = true;
                        if (d.__1212549068 != null) value1 = "_2049591891." + Path + "__1212549068";
                        else { isPath = false; value1 = "null"; } break;
                    case "MsgSubject":
                        hasField = true;
                        if (d.__301142522 != null) value1 = "_2049591891." + Path + "__301142522";
                        else { isPath = false; value1 = "null"; } break;
                    case "ReceivedDateTime":
                        isPath = false;
                        hasField = true;
                        if (d.__130370852 != null) value1 = d.__130370852.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
                          + " " + TimeZoneInfo.Local.StandardName;
                        else { isPath = false; value1 = "null"; } break;
                    case "GroupID":
                        hasField = true;
                        if (d._865653210 != null) value1 = "_2049591891." + Path + "_865653210";
                        else { isPath = false; value1 = "null"; } break;
                    case "OriginalMsgID":
                        hasField = true;
                        if (d._332149393 != null) value1 = "_2049591891." + Path + "_332149393";
                        else { isPath = false; value1 = "null"; } break;
                    case "ReplyToMsgID":
                        hasField = true;
                        if (d._2141031626 != null) value1 = "_2049591891." + Path + "_2141031626";
                        else { isPath = false; value1 = "null"; } break;
                    case "MsgSender":
                        hasField = true;
                        if (d._1924989523 != null) value1 = "_2049591891." + Path + "_1924989523";
                        else { isPath = false; value1 = "null"; } break;
                    case "SendDateTime":
                        isPath = false;
                        hasField = true;
                        if (d.__702496624 != null) value1 = d.__702496624.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
                          + " " + TimeZoneInfo.Local.StandardName;
                        else { isPath = false; value1 = "null"; } break;
                    default: 
                        succeeded = false;
                        value1 = "";
                        break;
                }
                return value1;
            }
            public override string Match(RecordBase item, FileNode node, ref int depth, ref bool hasField, out bool isPath, out bool succeeded)
            {
                return Translate(item, node, true, ref depth, ref hasField, out isPath, out succeeded);
            }
            public override string Translate(RecordBase item, FileNode node, bool Prefix, ref int depth, ref bool hasField, out bool isPath, out bool succeeded)
            {
                isPath = true;
                succeeded = true;
                RecordBase source = item;
                ItemType d = ResolveItem(source, node.Options != null ? node.Options.UseLastSegment : false);

                string value1;
                switch (node.Name)
                {
                    case "FileID":
                        hasField = true;
                        if (Prefix) value1 = "_2049591891." + Path + "Label";
                        else value1 = Path + "Label";
                        break;
                    case "MessageUri":
                        hasField = true;
                        if (Prefix) value1 = "_2049591891." + Path + "__1123658831";
                        else value1 = Path + "__1123658831";
                        break;
                    case "MsgFromAlias":
                        hasField = true;
                        if (d.__187430618 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "__187430618";
                            else value1 = Path + "__187430618";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "MsgFrom":
                        hasField = true;
                        if (d.__1212549068 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "__1212549068";
                            else value1 = Path + "__1212549068";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "MsgSubject":
                        hasField = true;
                        if (d.__301142522 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "__301142522";
                            else value1 = Path + "__301142522";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "ReceivedDateTime":
                        isPath = false;
                        hasField = true;
                        if (d.__130370852 != null) value1 = d.__130370852.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
                          + " " + TimeZoneInfo.Local.StandardName;
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "GroupID":
                        hasField = true;
                        if (d._865653210 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "_865653210";
                            else value1 = Path + "_865653210";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "OriginalMsgID":
                        hasField = true;
                        if (d._332149393 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "_332149393";
                            else value1 = Path + "_332149393";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "ReplyToMsgID":
                        hasField = true;
                        if (d._2141031626 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "_2141031626";
                            else value1 = Path + "_2141031626";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "MsgSender":
                        hasField = true;
                        if (d._1924989523 != null)
                        {
                            if (Prefix) value1 = "_2049591891." + Path + "_1924989523";
                            else value1 = Path + "_1924989523";
                        }
                        else { isPath = false; value1 = "null"; }
                        break;
                    case "SendDateTime":
                        isPath = false;
                        hasField = true;
                        if (d.__702496624 != null) value1 = d.__702496624.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture)
                          + " " + TimeZoneInfo.Local.StandardName;
                        else { isPath = false; value1 = "null"; }
                        break;
                    default:
                        succeeded = false;
                        value1 = "";
                        break;
                }
                return value1;
            }

            protected ItemType ResolveItem(RecordBase item, bool last)
            {
                if (Path.Trim() == "") return item as ItemType;
                string[] ss = Path.TrimEnd('.').Split('.');
                object orv = item;
                if (last)
                {
                    PropertyInfo p = orv.GetType().GetProperty(ss[ss.Length - 1]);
                    orv = p.GetValue(orv, null);
                }
                else
                {
                    for (int i = 0; i < ss.Length; i++)
                    {
                        PropertyInfo p = orv.GetType().GetProperty(ss[i]);
                        orv = p.GetValue(orv, null);
                    }
                }
                return orv as ItemType;
            }

            public void SetFilter(FilterExpression filter) { SetFilter(filter, false); }
            public void SetFilter(FilterExpression filter, bool refresh)
            {
                CurrentFilter = filter;
                FilterExpression cacheKey = filter != null ? filter : EmptyFilter;

                System.Collections.ArrayList value1;
                if (refresh || !FilterCache.TryGetValue(cacheKey, out value1))
                {
                    value1 = new System.Collections.ArrayList();
                    Expression<Func<ItemType, bool>> expr1;
                    if (filter != null)
                    {
                        ParameterExpression d = CombinedExpression == null ? Expression.Parameter(typeof(ItemType), "d") : CombinedExpression.Parameters[0];
                        Expression body = filter.ToExpression(d, out FilterKey);
                        expr1 = Expression.Lambda<Func<ItemType, bool>>(body, d);
                    }
                    else expr1 = null;
                    if (CombinedExpression == null)
                    {
                        WhereExpression = expr1;
                        WhereCompiled = WhereExpression == null ? null : WhereExpression.Compile();
                    }
                    else if (expr1 != null)
                    {
                        ParameterExpression d = CombinedExpression.Parameters[0];
                        UnaryExpression a = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
                        BinaryExpression d2 = Expression.OrElse(a, CombinedExpression.Body);
                        WhereExpression = Expression.Lambda<Func<ItemType, bool>>(Expression.AndAlso(d2, expr1.Body), d);
                        WhereCompiled = WhereExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression d = CombinedExpression.Parameters[0];
                        UnaryExpression a = Expression.Not(Expression.PropertyOrField(d, "IsHidden"));
                        BinaryExpression d2 = Expression.OrElse(a, CombinedExpression.Body);
                        WhereExpression = Expression.Lambda<Func<ItemType, bool>>(d2, d);
                        WhereCompiled = WhereExpression.Compile();
                    }
                    value1.Add(WhereExpression);
                    value1.Add(FilterKey);
                    value1.Add(WhereCompiled);
                    if (!refresh || !FilterCache.ContainsKey(cacheKey))
                        FilterCache.Add(cacheKey, value1);
                    else FilterCache[cacheKey] = value1;
                }
                else
                {
                    WhereExpression = value1[0] as Expression<Func<ItemType, bool>>;
                    FilterKey = value1[1] as string;
                    WhereCompiled = value1[2] as Func<ItemType, bool>;
                }
                LastFilter = filter;
            }
            public static string ChainFilter(FilterExpression filter)
            {
                if (filter != null)
                {
                    if (FilterCache != null) FilterCache.Clear();

                    string description;
                    if (CombinedExpression == null)
                    {
                        ParameterExpression d = Expression.Parameter(typeof(ItemType), "d");
                        Expression body = filter.ToExpression(d, true, out description);
                        CombinedExpression = Expression.Lambda<Func<ItemType, bool>>(body, d);
                        CombinedCompiled = CombinedExpression.Compile();
                    }
                    else
                    {
                        ParameterExpression d = CombinedExpression.Parameters[0];
                        Expression body = filter.ToExpression(d, true, out description);
                        BinaryExpression d2 = Expression.AndAlso(CombinedExpression.Body, body);
                        CombinedExpression = Expression.Lambda<Func<ItemType, bool>>(d2, d);
                        CombinedCompiled = CombinedExpression.Compile();
                    }
                    return description;
                }
                else
                {
                    if (FilterCache != null) FilterCache.Clear();
                    CombinedExpression = null;
                    CombinedCompiled = null;
                    return "";
                }
            }

            public void RemoveFilter(FilterExpression key) { FilterCache.Remove(key); }
            public int CountItems()
            {
                try
                {
                    return Source is IQueryable<ItemType> ?
                        (WhereExpression != null ? (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Where(WhereExpression).Count()
                        : (Source as IQueryable<ItemType>).AsQueryable().Select(d => d).Count())
                        : (WhereExpression != null ? Source.Select(d => d).Where(WhereCompiled).Count() : Source.Select(d => d).Count());
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                    return 0;
                }
            }
            public void InsertOnSubmit(ItemType entity)
            {
                if (IsQueryable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).InsertOnSubmit(entity);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Add(entity);
                }
            }
            public void DeleteOnSubmit10(ItemType entity)
            {
                if (IsQueryable)
                {
                    if (Source is Table<ItemType>) (Source as Table<ItemType>).DeleteOnSubmit(entity);
                    else if (Source is List<ItemType>) (Source as List<ItemType>).Remove(entity);
                }
            }

            public void AddToSet(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> ds = Source as EntitySet<ItemType>;
                    if (ds.HasLoadedOrAssignedValues) ds.Add(entity);
                }
            }
            public void RemoveFromSet(ItemType entity)
            {
                if (Source is EntitySet<ItemType>)
                {
                    EntitySet<ItemType> ds = Source as EntitySet<ItemType>;
                    if (ds.HasLoadedOrAssignedValues) ds.Remove(entity);
                }
            }

            public override FileRecord14 FindRecord(string label)
            {
                ItemType value1 = null;
                try
                {
                    value1 = CombinedExpression == null ? (FileSystemSyncView.IsInitialized ? null : Source.Where(d => d.Label == label && !d.IsDeleted).SingleOrDefault())
                        : (Source is IQueryable<ItemType> ? ((Source as IQueryable<ItemType>).AsQueryable().Where(d => d.Label == label && !d.IsDeleted).Where(CombinedExpression)).SingleOrDefault()
                        : !(FileSystemSyncView.IsInitialized) ? Source.Where(d => d.Label == label && !d.IsDeleted).Where(CombinedCompiled).SingleOrDefault() : null);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                return value1;
            }
        }
        
        public partial class EmptySelector<ItemType> : CachedQuery<ItemType> where ItemType : GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord14
        {
            protected string[] Keys = null;
            public EmptySelector(string[] keys) { Keys = keys; }
            public override IQueryCopy Clone() { return new EmptySelector<ItemType>(Keys) { ParameterExpr = ParameterExpr }; }
        }
    }
}
#pragma warning restore 1591
