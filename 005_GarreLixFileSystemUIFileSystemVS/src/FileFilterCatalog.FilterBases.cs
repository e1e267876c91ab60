/*
 * Receives change notifications for pages and folders and pushes them into the sync view's page
 * and folder catalogs on the dispatcher thread. Items that are not pinned are added as new
 * entries, while pinned items are sent as change notices. The nested filter classes turn folder
 * records into clause text, and a cached compiled predicate, for queries. PassThroughFilter hands
 * node rendering up to the parent node's source, adding one to the shared clause counter at each
 * level. DataSource keeps each built lambda in ArrayListsByName under the record's identifier and
 * key text, so later calls with the same parameter reuse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq.Expressions;
using System.ComponentModel;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB //FileSystem
{


public partial class FileFilterCatalog : DependencyObject, IPagedDocument
{

void OnPagesChanged(RecordBase sender, List<FileSortOption> result, string NodeName)
{
// Only notifications for this one node name are handled; any other name returns before the
// dispatcher is touched.
if (NodeName != "__485461617") return;
// Off the UI thread the method calls itself again through a blocking Dispatcher.Invoke with the
// same arguments, so the catalog is only changed on the dispatcher thread.
if (!Dispatcher.CheckAccess())
 { Dispatcher.Invoke(new ListLoadedHandler<FileSortOption>(OnPagesChanged), new object[] { sender, result, NodeName }); }
 else
 {
 List<BindingArgs> LocalAdds = new List<BindingArgs>();
 FileSortOption option;
 BindingArgs d;
  // Items that are not pinned become new catalog entries, all sent in one AddItems batch.
  foreach (FileSortOption item in result.Where(x => !x.IsPinned))
     {
     option = item;
     d = BindingArgs.Create(true);
     d.Data = option;
     LocalAdds.Add(d);
     }
      if (LocalAdds.Count > 0)
      {
      FileSystemSyncView.PageCatalog.AddItems(LocalAdds.ToArray());
      // The list is emptied so that the pinned pass below reuses it without adding the same items
      // again.
      LocalAdds.Clear();
      }
  // Pinned items are already in the catalog, so they are wrapped and reported through
  // NotifyItemsChanged instead of being added.
  foreach (FileSortOption item in result.Where(x => x.IsPinned))
     {
     option = item;
     d = new BindingArgs((FileSelection)option);
     d.IsReleased = true;
     // IsRefreshing is set on the BindingArgs type, not on the wrapper, so it holds for all
     // instances once any pinned item is seen.
     BindingArgs.IsRefreshing = true;
     LocalAdds.Add(d);
     }
      if (LocalAdds.Count > 0) FileSystemSyncView.PageCatalog.NotifyItemsChanged(LocalAdds.ToArray());
  }
}

void OnFolderItemsAdded(RecordBase sender, List<FolderItem3> result, string NodeName)
{
// Only notifications for this one node name are handled; any other name returns before the
// dispatcher is touched.
if (NodeName != "__1803334596") return;
if (!Dispatcher.CheckAccess())
 { Dispatcher.Invoke(new ListLoadedHandler<FolderItem3>(OnFolderItemsAdded), new object[] { sender, result, NodeName }); }
 else
 {
 List<ReferencedItemArgs> LocalAdds = new List<ReferencedItemArgs>();
 ReferencedItemArgs d;
  // Every folder item is treated as an existing entry, so the whole result goes to
  // NotifyItemsChanged and none go to AddItems.
  foreach (FolderItem3 item in result)
     {
     d = new ReferencedItemArgs(item);
     d.IsReleased = true;
     ReferencedItemArgs.IsRefreshing = true;
     LocalAdds.Add(d);
     }
      if (LocalAdds.Count > 0) FileSystemSyncView.FolderCatalog.NotifyItemsChanged(LocalAdds.ToArray());
  }
}

void OnFolderItemsReset(RecordBase sender, ref List<FolderItem3> result, string NodeName)
{
}

void OnFolderDataChanged(RecordBase sender, List<FolderData> result, string NodeName)
{
// Works the same way as OnPagesChanged, but against the folder catalog: unpinned folders are added
// and pinned folders are sent as change notices.
if (NodeName != "__1803334596") return;
if (!Dispatcher.CheckAccess())
 { Dispatcher.Invoke(new ListLoadedHandler<FolderData>(OnFolderDataChanged), new object[] { sender, result, NodeName }); }
 else
 {
 List<ReferencedItemArgs> LocalAdds = new List<ReferencedItemArgs>();
 FolderData folder;
 ReferencedItemArgs d;
  foreach (FolderData item in result.Where(x => !x.IsPinned))
     {
     folder = item;
     d = ReferencedItemArgs.Create(true);
     d.Data = folder;
     LocalAdds.Add(d);
     }
      if (LocalAdds.Count > 0)
      {
      FileSystemSyncView.FolderCatalog.AddItems(LocalAdds.ToArray());
      // The list is emptied so that the pinned pass below sends only pinned folders.
      LocalAdds.Clear();
      }
  foreach (FolderData item in result.Where(x => x.IsPinned))
     {
     folder = item;
     d = new ReferencedItemArgs((FolderRowBase)folder);
     d.IsReleased = true;
     ReferencedItemArgs.IsRefreshing = true;
     LocalAdds.Add(d);
     }
      if (LocalAdds.Count > 0) FileSystemSyncView.FolderCatalog.NotifyItemsChanged(LocalAdds.ToArray());
  }
}

            /// <summary>
            /// Returns true only when the record's IsEnabled is false; the three helpers below use
            /// the same test.
            /// </summary>
            private static bool IsVisibleFolderItem(ActiveRecord d)
            {
                return !d.IsEnabled;
            }

            private static bool IsVisibleFolderRecord(ItemContainer d)
            {
                return !d.IsEnabled;
            }

            private static bool IsVisibleFolderEntry(ActiveRecord d)
            {
                return !d.IsEnabled;
            }

            private static bool IsVisibleFolderNode(ItemContainer d)
            {
                return !d.IsEnabled;
            }

/// <summary>
/// 注册依赖项属性 "Caption"
/// </summary>
public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(FileFilterCatalog), new UIPropertyMetadata((string)null));

/// <summary>
/// 注册依赖项属性 "Name"
/// </summary>
public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FileFilterCatalog), new UIPropertyMetadata((string)null));

/// <summary>
/// 注册依赖项属性 "NodeKind"
/// </summary>
public static readonly DependencyProperty NodeKindProperty = DependencyProperty.Register("NodeKind", typeof(string), typeof(FileFilterCatalog), new UIPropertyMetadata((string)null));

/// <summary>
/// 注册依赖项属性 "PageCount"
/// </summary>
public static readonly DependencyProperty PageCountProperty = DependencyProperty.Register("PageCount", typeof(int), typeof(FileFilterCatalog), 
new UIPropertyMetadata(0, new PropertyChangedCallback((o, e) => { (o as FileFilterCatalog).PageCount = (int)e.NewValue; }))); 

/// <summary>
/// 注册依赖项属性 "IsDescending"
/// </summary>
public static readonly DependencyProperty IsDescendingProperty = DependencyProperty.Register("IsDescending", typeof(bool), typeof(FileFilterCatalog), new UIPropertyMetadata(true));



/// <summary>
/// The page commands are routed commands owned by this type, so bindings for them are set up on
/// FileFilterCatalog elements.
/// </summary>
public static readonly RoutedCommand OpenPageCommand = new RoutedCommand("OpenPageCommand", typeof(FileFilterCatalog));
public static readonly RoutedCommand ClosePageCommand = new RoutedCommand("ClosePageCommand", typeof(FileFilterCatalog));
public static readonly RoutedCommand NextPageCommand = new RoutedCommand("NextPageCommand", typeof(FileFilterCatalog));
public static readonly RoutedCommand PreviousPageCommand = new RoutedCommand("PreviousPageCommand", typeof(FileFilterCatalog));
public static readonly RoutedCommand RefreshCommand = new RoutedCommand("RefreshCommand", typeof(FileFilterCatalog));

            private static FilterExpression sharedFilter = null;

            private static Dictionary<string, FileSystemDataSource> itemCache2 = new Dictionary<string, FileSystemDataSource>();

   public abstract partial class ColumnFilterBase : QueryCopy
  {
     public abstract FileRecord18 GetFilterTerm(string name);

     /// <summary>
     /// Key and DisplayName return the same fixed string.
     /// </summary>
     public override string Key
     {
       get { return "_2012052030"; }
     }

     public override string DisplayName
     {
       get { return "_2012052030"; }
     }

     protected ColumnFilterBase()
     {
     }
  }

   public class PassThroughFilter : QueryCopy
  {
     public override string Key
     {
       get { return "_2012052030"; }
     }

     public override string DisplayName
     {
       get { return "_2012052030"; }
     }

     /// <summary>
     /// CreateNode returns null, so this filter supplies no expression node of its own.
     /// </summary>
     public override FilterExpression CreateNode()
     {
       return null;
     }

     private FileNode[] clauses = null;

     public PassThroughFilter(FileNode[] nodes)
     {
       clauses = nodes;
     }

     public override QueryCopy Clone()
     {
       // The clone gets the same clauses array reference and copies ParameterExpr.
       return new FileFilterCatalog.PassThroughFilter(clauses) { ParameterExpr = ParameterExpr };
     }

     /// <summary>
     /// Rendering by name always reports a valid reference clause with empty text, and it counts
     /// one clause.
     /// </summary>
     public override string RenderClause(RecordBase item, string Name, ref int clauseCount, ref bool usesParameter, out bool isReference, out bool isValid)
     {
       isValid = true;
       isReference = true;
       clauseCount = clauseCount + 1;
       return "";
     }

     public override string RenderClause(RecordBase item, FileNode node, ref int clauseCount, ref bool usesParameter, out bool isReference, out bool isValid)
     {
       // Counts one clause for this node and then renders the parent node through its own
       // FolderSource. Node.Parent must therefore be set. A chain two levels deep adds at least
       // two to clauseCount.
       clauseCount = clauseCount + 1;
       return node.Parent.FolderSource.RenderClause(item, node.Parent, ref clauseCount, ref usesParameter, out isReference, out isValid);
     }

     public override string RenderClause(RecordBase item, FileNode node, bool Prefix, ref int clauseCount, ref bool usesParameter, out bool isReference, out bool isValid)
     {
       clauseCount = clauseCount + 1;
       return node.Parent.FolderSource.RenderClause(item, node.Parent, Prefix, ref clauseCount, ref usesParameter, out isReference, out isValid);
     }
  }

   public abstract partial class DataSource<ItemType> : FileFilterCatalog.ColumnFilterBase where ItemType : FileRecord18
  {
     private static Func<ItemType, ItemType> identityFilter;
     private static Func<ItemType, ItemType> negatedFilter;

     public abstract IEnumerable<ItemType> EnumerateSource(FileRecord18 record, out bool isValid);

     public IEnumerable<ItemType> Source = null;
     protected ParameterExpression parameterExpression = null;
     protected FilterExpression CurrentKey = null;
     protected FilterExpression AppliedKey = null;
     protected Expression<Func<ItemType, bool>> FilterExpression = null;
     protected Func<ItemType, bool> CompiledFilter = null;
     public string FilterString = "";

     public DataSource()
     {
     }

     public bool CanEdit
     {
       // Editable only when Source is an IQueryable or a List of the item type. Any other
       // sequence, or a null Source, gives false.
       get { return Source is IQueryable<ItemType> || Source is List<ItemType>; }
     }

     public override FilterExpression CreateNode()
     {
       return new FolderRefNode();
     }

     /// <summary>
     /// Builds, compiles and caches the predicate for one record. A null record, or a later
     /// failure, leaves lambda and predicate null. Callers must test for null as well as isValid,
     /// because a failed parse still returns with isValid true.
     /// </summary>
     protected virtual void BuildExpression(FileRecord18 record, string[] Keys, ParameterExpression d, out Expression<Func<ItemType, bool>> lambda, out Func<ItemType, bool> predicate, out bool isValid)
     {
       isValid = true;
       lambda = null;
       predicate = null;
       if (record == null) return;

       string keyText = GetKeyText(record, Keys, out isValid);
       if (!isValid) return;
       // The cache key joins the record's identifier and the key text; for example, identifier 7
       // and key text "a" give "7_(a)".
       string cacheKey = record._935924381 + "_(" + keyText + ")";
       ArrayList cached = null;
       // A cache entry holds the lambda, the compiled delegate and the parameter, in that order.
       // It is only reused when it was built for this exact ParameterExpression instance, because
       // the lambda is bound to that parameter.
       if (ArrayListsByName.TryGetValue(cacheKey, out cached) && (cached[2] as ParameterExpression) == d)
       {
         lambda = cached[0] as Expression<Func<ItemType, bool>>;
         predicate = cached[1] as Func<ItemType, bool>;
         return;
       }

       FilterExpression node = CreateNode();
       FilterExpression parsed = ParseExpression(node, keyText);
       // A parse is accepted only if it fills in the node that was passed to it. A null result, or
       // a different node, gives no predicate.
       if (parsed == null || !ReferenceEquals(node, parsed)) return;

       // The record is embedded as a constant, so the compiled predicate is tied to this one
       // record.
       ConstantExpression target = System.Linq.Expressions.Expression.Constant(record);
       string text;
       System.Linq.Expressions.Expression body = parsed.ToExpression(d, target, false, out text);
       lambda = System.Linq.Expressions.Expression.Lambda<Func<ItemType, bool>>(body, new ParameterExpression[] { d });
       predicate = lambda.Compile();
       // An existing entry is overwritten in place here; this happens when the key matched but the
       // parameter was different.
       if (cached == null)
       {
         cached = new ArrayList();
         cached.Add(lambda);
         cached.Add(predicate);
         cached.Add(d);
         ArrayListsByName.Add(cacheKey, cached);
       }
       else
       {
         cached[0] = lambda;
         cached[1] = predicate;
         cached[2] = d;
       }
     }

     public override string RenderClause(RecordBase item, string Name, ref int clauseCount, ref bool usesParameter, out bool isReference, out bool isValid)
     {
       isReference = true;
       isValid = true;
       // The target is resolved before the name is checked. Most cases below read its members, so
       // it has to be non-null whenever Name matches.
       ItemType d = ResolveTarget(item, false);
       if (Name != null)
       {
         // The static map from column name to index is built once, on first use, and then shared
         // by every instance.
         if (CodeTables.CodeTable150 == null)
         {
           CodeTables.CodeTable150 = new Dictionary<string, int>(28)
           {
             { "FolderID", 0 },
             { "ParentID", 1 },
             { "RootID", 2 },
             { "FolderName", 3 },
             { "IsBackupRoot", 4 },
             { "BytesUnder", 5 },
             { "TotalBytes", 6 },
             { "FolderExists", 7 },
             { "CreateTime", 8 },
             { "VisitPriority", 9 },
             { "IsArchive", 10 },
             { "IsCompressed", 11 },
             { "IsDevice", 12 },
             { "IsDirectory", 13 },
             { "IsEncrypted", 14 },
             { "IsHidden", 15 },
             { "IsNormal", 16 },
             { "IsNotContentIndexed", 17 },
             { "IsOffline", 18 },
             { "IsReadOnly", 19 },
             { "IsReparsePoint", 20 },
             { "IsSparseFile", 21 },
             { "IsSystem", 22 },
             { "IsTemporary", 23 },
             { "LastAccess", 24 },
             { "LastStay", 25 },
             { "LastVisit", 26 },
             { "LastWrite", 27 }
           };
         }
         int index;
         if (CodeTables.CodeTable150.TryGetValue(Name, out index))
         {
           // Any name found in the map marks the clause as using the parameter, whatever the
           // column's value.
           usesParameter = true;
           switch (index)
           {
             case 0: return FormatMemberClause(true, "_935924381", out isReference);
             case 1: return FormatMemberClause(d._1271614141 != null, "_1271614141", out isReference);
             case 2: return FormatMemberClause(d._2038906551 != null, "_2038906551", out isReference);
             case 3: return FormatMemberClause(true, "__1866732736", out isReference);
             case 4: return FormatMemberClause(d.__1490582052.HasValue, "__1490582052", out isReference);
             case 5: return FormatMemberClause(d.__1830044452.HasValue, "__1830044452", out isReference);
             case 6: return FormatMemberClause(d._1368088964.HasValue, "_1368088964", out isReference);
             case 7: return FormatMemberClause(true, "__311408515", out isReference);
             // The date columns (indexes 8, 24, 26 and 27) render as literal timestamps instead of
             // member references, so isReference is false for them.
             case 8:
               isReference = false;
               return FormatDateClause(d.__1124629653);
             case 9: return FormatMemberClause(true, "__1911286021", out isReference);
             case 10: return FormatMemberClause(d.ArchiveProperty.HasValue, "__834638788", out isReference);
             case 11: return FormatMemberClause(d.CompressedProperty.HasValue, "__1149270320", out isReference);
             case 12: return FormatMemberClause(d.DeviceProperty.HasValue, "_1906627346", out isReference);
             case 13: return FormatMemberClause(d.__1539410377.HasValue, "__1539410377", out isReference);
             case 14: return FormatMemberClause(d.__1455719150.HasValue, "__1455719150", out isReference);
             case 15: return FormatMemberClause(d._226531243.HasValue, "_226531243", out isReference);
             case 16: return FormatMemberClause(d.__1947635438.HasValue, "__1947635438", out isReference);
             case 17: return FormatMemberClause(d.__208263238.HasValue, "__208263238", out isReference);
             case 18: return FormatMemberClause(d._575200213.HasValue, "_575200213", out isReference);
             case 19: return FormatMemberClause(d.IsReadOnly.HasValue, "IsReadOnly", out isReference);
             case 20: return FormatMemberClause(d._685334087.HasValue, "_685334087", out isReference);
             case 21: return FormatMemberClause(d._258222084.HasValue, "_258222084", out isReference);
             case 22: return FormatMemberClause(d._1349288798.HasValue, "_1349288798", out isReference);
             case 23: return FormatMemberClause(d._1614066864.HasValue, "_1614066864", out isReference);
             case 24:
               isReference = false;
               return FormatDateClause(d.__2089201813);
             case 25: return FormatMemberClause(d.__1918805074.HasValue, "__1918805074", out isReference);
             case 26:
               isReference = false;
               return FormatDateClause(d._380215588);
             case 27:
               isReference = false;
               return FormatDateClause(d._1879829469);
           }
         }
       }
       // A null Name, or one not in the map, makes the clause invalid with empty text.
       isValid = false;
       return "";
     }

     /// <summary>
     /// A missing value gives the text "null" and isReference false. Otherwise the text is the
     /// fixed prefix, then Path, then the member name. For example, if Path is "P." and the member
     /// is "IsReadOnly", the result is "_2049591891.P.IsReadOnly".
     /// </summary>
     private string FormatMemberClause(bool hasValue, string member, out bool isReference)
     {
       isReference = hasValue;
       if (!hasValue) return "null";
       return string.Concat("_2049591891.", Path, member);
     }

     private static string FormatDateClause(DateTime? value)
     {
       // Null dates give "null". Other dates are written with the invariant culture as
       // year-month-day and 24-hour time with milliseconds, followed by " Utc".
       if (!value.HasValue) return "null";
       return string.Concat(value.Value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), " Utc");
     }

     public override string RenderClause(RecordBase item, FileNode descriptor, ref int clauseCount, ref bool usesParameter, out bool isReference, out bool isValid)
     {
       // Calls the overload that takes a prefix flag, always passing true.
       return RenderClause(item, descriptor, true, ref clauseCount, ref usesParameter, out isReference, out isValid);
     }
  }
}

}//FileSystem
