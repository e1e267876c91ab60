/*
 * Backs a paged, filterable view of application records as a WPF DependencyObject. BuildColumns
 * creates the column nodes, and the lazily built filter criteria bind to entries of that list. A
 * value change on a criterion goes through ValidateField, which checks numeric and date input and
 * then calls RebuildQuery to join the active expressions with " && ", parse them, install the
 * result as CurrentQuery and fire OnChanged. Edits are tracked in the groups' AlternateItems and
 * in the pendingChanges and deletedChanges collections; CommitChanges hands them to RecordTable,
 * and DiscardChanges drops the unpersisted ones. The criterion properties index columnNodes
 * directly, so BuildColumns, or a read of OrderedNodes or RecordTable, has to run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Collections.ObjectModel;

#pragma warning disable 0067
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
public partial class AppInfoGrid: DependencyObject, IPagedDocument {
   private int pageSize = 10;
   /// <summary>
   /// Threshold read by CanNavigateBack when requiresFullGroups is set: with fewer groups than
   /// this, backward navigation reports false.
   /// </summary>
   private int minGroupCount = 3;
   private int visiblePageCount = 3;
   /// <summary>
   /// Live groups walked by CommitChanges, DiscardChanges, HasChanges and PurgeSelectedChanges for
   /// their items, and counted by both navigation checks.
   /// </summary>
   private System.Collections.ObjectModel.ObservableCollection<SortableItemList3> groups;
   /// <summary>
   /// Weak references let listeners in this list be collected without being unregistered first; the
   /// list is handed out through Listeners.
   /// </summary>
   private List<WeakReference> listeners = new List<WeakReference>();
   private int selectedCount = 0;
   /// <summary>
   /// Holds the last value assigned to PageCount, even when that value matched the current one and
   /// SetValue was skipped.
   /// </summary>
   private int pendingPageCount = 0;
   /// <summary>
   /// CanNavigateBack reads the PageCount of the first entry here and CanNavigateForward reads the
   /// PageCount of the last one.
   /// </summary>
   private System.Collections.ObjectModel.ObservableCollection<SortableItemList3> filterGroups;
   private static string sessionKey;
   public int PageSize {
      get {
         return pageSize; }
      set {
         pageSize = value;
         }
   }
   public int MinGroupCount {
      get {
         return minGroupCount; }
      set {
         minGroupCount = value;
      }
   }
   public int VisiblePageCount {
      get {
         return visiblePageCount; }
      set {
         visiblePageCount = value;
      }
   }
   /// <summary>
   /// Sets the three dependency-property strings and calls SortableItemList3.Reset() before
   /// creating an empty groups collection; columnNodes stays null until BuildColumns runs.
   /// </summary>
   public AppInfoGrid() {
      Title = "FileSys";
      Name = "FileApplication "+GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.Table;
      EntityName = "FileApplication";
      SortableItemList3.Reset();
      groups = new System.Collections.ObjectModel.ObservableCollection<SortableItemList3>();
   }
   /// <summary>
   /// Replaces columnNodes with a new list of eight nodes, each pairing a FileID-keyed field source
   /// with a sort rule and a third argument from 0 to 7. A second call discards the earlier nodes,
   /// so criteria already created keep references to the old ones.
   /// </summary>
   public void BuildColumns(bool force = false) {
      columnNodes = new List<FileNode>();
      List<FileNode> rootNodes = new List<FileNode>();
      // This empty-source node goes only into the local rootNodes list, so it is not among the
      // nodes that OrderedNodes and RecordTable draw from.
      FileNode node = new FileNode(
          new EmptyFieldSource<ApplicationRecordAlt>(new string[0]),
          new BaseSortRuleA<ApplicationRecordAlt>(false, false, false), 0);
      rootNodes.Add( node );
      node = new FileNode(
          new FileIdKeySource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new AppTitleSorter<ApplicationRecordAlt>(true, false, true), 0);
      // Index 0 in columnNodes; the criterion getters address these nodes by position, so
      // inserting or reordering entries here shifts which node each filter binds to.
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdRankSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new AppVersionSorter<ApplicationRecordAlt>(true, false, true), 1);
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdCountSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new BaseSortRuleD<ApplicationRecordAlt>(true, false, false), 2);
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdTotalSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new BaseSortRuleE<ApplicationRecordAlt>(true, false, false), 3);
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdSizeSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new DownloadsItem<ApplicationRecordAlt>(true, false, true), 4);
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdDateSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new AppRuntimeTypeRule<ApplicationRecordAlt>(true, false, true), 5);
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdNameSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new AppRuntimeVersionRule<ApplicationRecordAlt>(true, false, true), 6);
      columnNodes.Add(node);
      node = new FileNode(
          new FileIdTypeSource<ApplicationRecordAlt>(new string[] { "FileID" }),
      new SortableColumn<ApplicationRecordAlt>(true, false, true), 7);
      columnNodes.Add(node);
      }
   /// <summary>
   /// Created on first read and cached. ValueChanged routes every edit to ValidateField, and the
   /// text operator set is used. columnNodes must already be built, since the getter indexes it
   /// without calling BuildColumns.
   /// </summary>
   public FilterCriterion AppTitleField {
      get {
         if (appTitleField == null) {
            appTitleField = new FilterCriterion(
               this, "AppTitleStr", QueryParser.GetResourceString("__616637907", "AppTitleStr"),
                  columnNodes[0]);
            appTitleField.DataType = "String";
            appTitleField.ValueChanged = this.ValidateField;
            appTitleField.Rules = QueryParser.textOperators;
         }
         return appTitleField; } }
   /// <summary>
   /// Same lazy pattern as AppTitleField; the criteria below differ only in the column index, data
   /// type and operator set.
   /// </summary>
   public FilterCriterion AppVersionField {
      get {
         if (appVersionField == null) {
            appVersionField = new FilterCriterion(
               this, "AppVersion", QueryParser.GetResourceString("__1507389540", "AppVersion"),
                  columnNodes[1]);
            appVersionField.DataType = "String";
            appVersionField.ValueChanged = this.ValidateField;
            appVersionField.Rules = QueryParser.textOperators;
         }
         return appVersionField; } }
   public FilterCriterion AppProducerField {
      get {
         if (appProducerField == null) {
            appProducerField = new FilterCriterion(
               this, "AppProducer", QueryParser.GetResourceString("__1995697734", "AppProducer"),
                  columnNodes[4]);
            appProducerField.DataType = "String";
            appProducerField.ValueChanged = this.ValidateField;
            appProducerField.Rules = QueryParser.textOperators;
         }
         return appProducerField; } }
   public FilterCriterion AppRuntimeTypeField {
      get {
         if (appRuntimeTypeField == null) {
            appRuntimeTypeField = new FilterCriterion(
               this, "AppRuntimeType", QueryParser.GetResourceString("_709795905", "AppRuntimeType"),
                  columnNodes[5]);
            appRuntimeTypeField.DataType = "String";
            appRuntimeTypeField.ValueChanged = this.ValidateField;
            appRuntimeTypeField.Rules = QueryParser.textOperators;
         }
         return appRuntimeTypeField; } }
   public FilterCriterion AppRuntimeVersionField {
      get {
         if (appRuntimeVersionField == null) {
            appRuntimeVersionField = new FilterCriterion(
               this, "AppRuntimeVersion", QueryParser.GetResourceString("__28005136", "AppRuntimeVersion"),
                  columnNodes[6]);
            appRuntimeVersionField.DataType = "String";
            appRuntimeVersionField.ValueChanged = this.ValidateField;
            appRuntimeVersionField.Rules = QueryParser.textOperators;
         }
         return appRuntimeVersionField; } }
   public FilterCriterion AppTargetFrameworkField {
      get {
         if (appTargetFrameworkField == null) {
            appTargetFrameworkField = new FilterCriterion(
               this, "AppTargetFramework", QueryParser.GetResourceString("__577856699", "AppTargetFramework"),
                  columnNodes[7]);
            appTargetFrameworkField.DataType = "String";
            appTargetFrameworkField.ValueChanged = this.ValidateField;
            appTargetFrameworkField.Rules = QueryParser.textOperators;
         }
         return appTargetFrameworkField; } }
   public FilterCriterion NameOfFileField {
      get {
         if (nameOfFileField == null) {
            nameOfFileField = new FilterCriterion(
               this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"),
                  columnNodes[8]);
            nameOfFileField.DataType = "String";
            nameOfFileField.ValueChanged = this.ValidateField;
            nameOfFileField.Rules = QueryParser.textOperators;
         }
         return nameOfFileField; } }
   public FilterCriterion FileSizeField {
      get {
         if (fileSizeField == null) {
            fileSizeField = new FilterCriterion(
               this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"),
                  columnNodes[9]);
            // Numeric type with range operators; ValidateField checks its value with long.TryParse
            // before a rebuild.
            fileSizeField.DataType = "Numeric";
            fileSizeField.ValueChanged = this.ValidateField;
            fileSizeField.Rules = QueryParser.rangeOperators;
         }
         return fileSizeField; } }
   public FilterCriterion FileExtField {
      get {
         if (fileExtField == null) {
            fileExtField = new FilterCriterion(
               this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"),
                  columnNodes[10]);
            fileExtField.DataType = "String";
            fileExtField.ValueChanged = this.ValidateField;
            fileExtField.Rules = QueryParser.textOperators;
         }
         return fileExtField; } }
   public FilterCriterion CreateTimeField {
      get {
         if (createTimeField == null) {
            createTimeField = new FilterCriterion(
               this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"),
                  columnNodes[13]);
            // DateTime type with range operators; ValidateField checks its value with
            // DateTime.TryParse, which follows the current culture.
            createTimeField.DataType = "DateTime";
            createTimeField.ValueChanged = this.ValidateField;
            createTimeField.Rules = QueryParser.rangeOperators;
         }
         return createTimeField; } }
   public FilterCriterion LastWriteField {
      get {
         if (lastWriteField == null) {
            lastWriteField = new FilterCriterion(
               this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"),
                  columnNodes[22]);
            lastWriteField.DataType = "DateTime";
            lastWriteField.ValueChanged = this.ValidateField;
            lastWriteField.Rules = QueryParser.rangeOperators;
         }
         return lastWriteField; } }
   public bool IsEnabled {
      get { return true; }
   }
   private FilterCriterion appTitleField =null;
   private FilterCriterion appVersionField =null;
   private FilterCriterion appProducerField =null;
   private FilterCriterion appRuntimeTypeField =null;
   private FilterCriterion appRuntimeVersionField =null;
   private FilterCriterion appTargetFrameworkField =null;
   private FilterCriterion nameOfFileField =null;
   private FilterCriterion fileSizeField =null;
   private FilterCriterion fileExtField =null;
   private FilterCriterion createTimeField =null;
   private FilterCriterion lastWriteField =null;
   /// <summary>
   /// Cache for QueryFields, filled on its first read and kept afterwards.
   /// </summary>
   private FilterCriterion[] fieldArray =null;
   /// <summary>
   /// The first read creates all eleven criteria through their getters, in the same order that
   /// RebuildQuery and ResetFields visit them.
   /// </summary>
   public FilterCriterion[] QueryFields {
      get {
         if (fieldArray == null)
            fieldArray = new FilterCriterion[] {
AppTitleField,  AppVersionField,  AppProducerField,  AppRuntimeTypeField,  AppRuntimeVersionField,  AppTargetFrameworkField,  NameOfFileField,
 FileSizeField,  FileExtField,  CreateTimeField,  LastWriteField,  };
         return fieldArray; } }
   private System.Action refreshCallback;
   /// <summary>
   /// Invoked with no arguments at the end of RebuildQuery and ResetFields, whether or not the
   /// query changed.
   /// </summary>
   public System.Action OnChanged { get => refreshCallback; set => refreshCallback = value; }
   /// <summary>
   /// Collects the FilterExpression of each criterion that is both active and non-empty, with "
   /// &amp;&amp; " appended after each one. Example: two usable fields giving "A" and "B" build "A
   /// &amp;&amp; B &amp;&amp; ", and the trailing separator is then trimmed to leave "A &amp;&amp;
   /// B". The string is then parsed token by token into an ApplicationCriteria2.
   /// </summary>
   void RebuildQuery() {
      string pro = "";
      // Reading the property first creates the criterion if needed, so the backing field read
      // after && is not null.
      if (AppTitleField.IsActive && !appTitleField.IsEmpty)
         pro += appTitleField.FilterExpression  + " && ";
      if (AppVersionField.IsActive && !appVersionField.IsEmpty)
         pro += appVersionField.FilterExpression  + " && ";
      if (AppProducerField.IsActive && !appProducerField.IsEmpty)
         pro += appProducerField.FilterExpression  + " && ";
      if (AppRuntimeTypeField.IsActive && !appRuntimeTypeField.IsEmpty)
         pro += appRuntimeTypeField.FilterExpression  + " && ";
      if (AppRuntimeVersionField.IsActive && !appRuntimeVersionField.IsEmpty)
         pro += appRuntimeVersionField.FilterExpression  + " && ";
      if (AppTargetFrameworkField.IsActive && !appTargetFrameworkField.IsEmpty)
         pro += appTargetFrameworkField.FilterExpression  + " && ";
      if (NameOfFileField.IsActive && !nameOfFileField.IsEmpty)
         pro += nameOfFileField.FilterExpression  + " && ";
      if (FileSizeField.IsActive && !fileSizeField.IsEmpty)
         pro += fileSizeField.FilterExpression  + " && ";
      if (FileExtField.IsActive && !fileExtField.IsEmpty)
         pro += fileExtField.FilterExpression  + " && ";
      if (CreateTimeField.IsActive && !createTimeField.IsEmpty)
         pro += createTimeField.FilterExpression  + " && ";
      if (LastWriteField.IsActive && !lastWriteField.IsEmpty)
         pro += lastWriteField.FilterExpression  + " && ";
      // With no usable criterion the string stays empty and the else branch clears CurrentQuery.
      if (!string.IsNullOrWhiteSpace(pro)) {
         // TrimEnd removes every trailing space and '&' character, which strips the final " && "
         // separator.
         pro = pro.TrimEnd(" &".ToCharArray());
         ApplicationCriteria2 where = new ApplicationCriteria2();
         FilterExpression whereExpr = where;
         List<QueryToken> exprParts = new List<QueryToken>();
         List<QueryToken> wherePart = null;
         QueryToken stk = new RootToken();
         int startPos = 0;
         int readLen = 0;

         // Measures the leading whitespace into readLen so that parsing starts after it.
         QueryParser.SkipWhitespace(0, pro, null, true, ref readLen);
         startPos += readLen;
         // Mode is set on the QueryToken type itself, so Strict mode is shared state that stays in
         // effect after this method returns.
         QueryToken.Mode =
            QueryToken.ParseMode.Strict;
         bool isError = false;
         // Each successful ParseToken returns a run of tokens. The next start is the last token's
         // Offset plus readLen, and whereExpr moves to the first token's Successor. The loop ends
         // when the text is consumed, a parse fails, or a Successor is null.
         while (startPos < pro.Length && !isError && whereExpr != null) {
            if (whereExpr.ParseToken(
               startPos, pro, stk, out readLen, out wherePart, out _)) {
               exprParts.AddRange(wherePart);
               startPos = wherePart[wherePart.Count - 1].Offset + readLen;
               whereExpr = (isError ? null : wherePart[0].Successor);
            } else
               {
               // A failed parse nulls where, which stops the loop and keeps the check below from
               // installing anything.
               isError = true;
               where = null;
            }
         }
         // The new query is installed only if parsing ended with the Successor chain back at the
         // root expression and the expression is active. Otherwise CurrentQuery keeps its previous
         // value. The old query is removed from RecordTable before the new one replaces it.
         if (null != where && whereExpr == where && where.IsActive) {
            if (CurrentQuery != null)
               RecordTable.RemoveFilter(CurrentQuery);
            CurrentQuery = where;
         }
      } else
         CurrentQuery = null;
      if (OnChanged != null)
         OnChanged();
   }
   /// <summary>
   /// Clears the value and rule of all eleven criteria and marks each active and empty while the
   /// static SuppressNotifications flag is set. It then sets CurrentQuery to null directly and
   /// fires OnChanged once, without a call to RebuildQuery.
   /// </summary>
   public void ResetFields() {
      FilterCriterion.SuppressNotifications = true;

AppTitleField.FilterValue = "";
      appTitleField.SelectedRule = null;
      appTitleField.IsActive = true; appTitleField.IsEmpty = true;

AppVersionField.FilterValue = "";
      appVersionField.SelectedRule = null;
      appVersionField.IsActive = true; appVersionField.IsEmpty = true;

AppProducerField.FilterValue = "";
      appProducerField.SelectedRule = null;
      appProducerField.IsActive = true; appProducerField.IsEmpty = true;

AppRuntimeTypeField.FilterValue = "";
      appRuntimeTypeField.SelectedRule = null;
      appRuntimeTypeField.IsActive = true; appRuntimeTypeField.IsEmpty = true;

AppRuntimeVersionField.FilterValue = "";
      appRuntimeVersionField.SelectedRule = null;
      appRuntimeVersionField.IsActive = true; appRuntimeVersionField.IsEmpty = true;

AppTargetFrameworkField.FilterValue = "";
      appTargetFrameworkField.SelectedRule = null;
      appTargetFrameworkField.IsActive = true; appTargetFrameworkField.IsEmpty = true;

NameOfFileField.FilterValue = "";
      nameOfFileField.SelectedRule = null;
      nameOfFileField.IsActive = true; nameOfFileField.IsEmpty = true;

FileSizeField.FilterValue = "";
      fileSizeField.SelectedRule = null;
      fileSizeField.IsActive = true; fileSizeField.IsEmpty = true;

FileExtField.FilterValue = "";
      fileExtField.SelectedRule = null;
      fileExtField.IsActive = true; fileExtField.IsEmpty = true;

CreateTimeField.FilterValue = "";
      createTimeField.SelectedRule = null;
      createTimeField.IsActive = true; createTimeField.IsEmpty = true;

LastWriteField.FilterValue = "";
      lastWriteField.SelectedRule = null;
      lastWriteField.IsActive = true; lastWriteField.IsEmpty = true;


      // The flag is static, so it must be reset here or notifications stay suppressed for every
      // criterion.
      FilterCriterion.SuppressNotifications = false;
      CurrentQuery = null;
      if (OnChanged != null)
         OnChanged();
   }
   /// <summary>
   /// Text criteria rebuild the query straight away. The size and date criteria first set IsActive
   /// from their input and show an error word through Display when it fails, then rebuild only if
   /// the value is valid or empty. An invalid entry therefore leaves the previous CurrentQuery in
   /// place.
   /// </summary>
   void ValidateField(FilterCriterion criterion) {
      if (criterion == appTitleField) {
         RebuildQuery();
      } else if (criterion == appVersionField) {
         RebuildQuery();
      } else if (criterion == appProducerField) {
         RebuildQuery();
      } else if (criterion == appRuntimeTypeField) {
         RebuildQuery();
      } else if (criterion == appRuntimeVersionField) {
         RebuildQuery();
      } else if (criterion == appTargetFrameworkField) {
         RebuildQuery();
      } else if (criterion == nameOfFileField) {
         RebuildQuery();
      } else if (criterion == fileSizeField) {
         // A rule whose RuleName contains "range" expects two comma-separated bounds; any other
         // rule, or no rule, expects a single value or blank text.
         if (null == criterion.SelectedRule || !criterion.SelectedRule
               .RuleName.Contains("range")) {
            fileSizeField.IsActive =
               string.IsNullOrWhiteSpace(fileSizeField.FilterValue) ||
               long.TryParse(fileSizeField.FilterValue, out _);
         } else if (!string.IsNullOrWhiteSpace(fileSizeField.FilterValue)) {
            // Example: "100,200" splits into two parsable parts and stays active. "100" gives one
            // part, and "100,x" fails on the second part; both become inactive.
            string[] parts = fileSizeField.FilterValue.Split(
               new char[] { ',', });
            if (parts.Length != 2)
               fileSizeField.IsActive = false;
            else {
               bool iserror = false;
               foreach (string part in parts) {
                  iserror = (!long.TryParse(part, out _));
                  if (iserror) {
                     break;
                  }
               }
               fileSizeField.IsActive = !iserror;
            }
         }
         else {
            // Blank text under a range rule counts as valid, matching the empty-value case above.
            fileSizeField.IsActive = true;
         }
         fileSizeField.Display = (fileSizeField.IsActive
            ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
         // IsActive is set just above, so an inactive and non-empty value skips the rebuild.
         if ((criterion.IsActive || criterion.IsEmpty)) {
            RebuildQuery();
         }
      }  else if (criterion == fileExtField) {
         RebuildQuery();
      } else if (criterion == createTimeField) {
         if (null == criterion.SelectedRule || !criterion.SelectedRule
               .RuleName.Contains("range")) {
            createTimeField.IsActive =
               string.IsNullOrWhiteSpace(createTimeField.FilterValue) ||
               DateTime.TryParse(createTimeField.FilterValue, out _);
         } else if (!string.IsNullOrWhiteSpace(createTimeField.FilterValue)) {
            // The split is on every comma, so a date text that itself contains a comma yields more
            // than two parts and is marked inactive.
            string[] parts = createTimeField.FilterValue.Split(
               new char[] { ',', });
            if (parts.Length != 2)
               createTimeField.IsActive = false;
            else {
               bool iserror = false;
               foreach (string part in parts) {
                  iserror = (!DateTime.TryParse(part, out _));
                  if (iserror) {
                     break;
                  }
               }
               createTimeField.IsActive = !iserror;
            }
         }
         else {
            createTimeField.IsActive = true;
         }
         createTimeField.Display = (createTimeField.IsActive
            ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
         if ((criterion.IsActive || criterion.IsEmpty)) {
            RebuildQuery();
         }
      } else if (criterion == lastWriteField) {
         if (null == criterion.SelectedRule || !criterion.SelectedRule
               .RuleName.Contains("range")) {
            lastWriteField.IsActive =
               string.IsNullOrWhiteSpace(lastWriteField.FilterValue) ||
               DateTime.TryParse(lastWriteField.FilterValue, out _);
         } else if (!string.IsNullOrWhiteSpace(lastWriteField.FilterValue)) {
            string[] parts = lastWriteField.FilterValue.Split(
               new char[] { ',', });
            if (parts.Length != 2)
               lastWriteField.IsActive = false;
            else {
               bool iserror = false;
               foreach (string part in parts) {
                  iserror = (!DateTime.TryParse(part, out _));
                  if (iserror) {
                     break;
                  }
               }
               lastWriteField.IsActive = !iserror;
            }
         }
         else {
            lastWriteField.IsActive = true;
         }
         lastWriteField.Display = (lastWriteField.IsActive
            ? null : GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.QueryValueErrorMsgWord);
         if ((criterion.IsActive || criterion.IsEmpty)) {
            RebuildQuery();
         }
      }
   }
   public void OnLoad() {
   }
   public void OnUnload() {
   }
   /// <summary>
   /// When set, RecordTable uses this as its Source; when null, RecordTable falls back to
   /// FileSystemSyncView.DataContext.Applications.
   /// </summary>
   public IEnumerable<ApplicationRecordAlt> RecordSource { get {
         return recordSource; }
      set {
         recordSource = value;
      }}
   public IEnumerable<FileRecord26> TagSource { get {
         return tagSource; }
      set {
         tagSource = value; }}
   IEnumerable<ApplicationRecordAlt> recordSource = null;
   IEnumerable<FileRecord26> tagSource = null;
   /// <summary>
   /// Ends the edit, then hands the entity to RecordTable.InsertOnSubmit only if the record is not
   /// yet persisted. Setting IsPersisted right after means a later commit of the same record skips
   /// the insert. The state is also switched to Compact.
   /// </summary>
   void QueueInsert(FileChangeRecord itemBase) {
      itemBase.EndEdit();
      if (!itemBase.IsPersisted) {
         RecordTable.InsertOnSubmit((itemBase.Entity) as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt);
         itemBase.IsPersisted = true;
         itemBase.State =ContentMode.Compact;
      }
   }
   /// <summary>
   /// Returns early while FileSystemSyncView is initialized and RecordTable is not queryable or a
   /// list. Otherwise it queues inserts for the groups' AlternateItems and then for pendingChanges,
   /// and drops the pendingChanges collection. Deleted records reach RemoveOnSubmit only if they
   /// were persisted, since records never inserted need no removal. Finally it sets ChangesSaved
   /// and clears the static IsModified flag.
   /// </summary>
   public void CommitChanges(bool notify) {
      if (FileSystemSyncView.IsInitialized && !RecordTable.IsQueryableOrList)
         return;
      foreach (SortableItemList3 grp in groups) {
         if (null == grp.AlternateItems || grp.AlternateItems.Count == 0)
            continue;
         // AlternateItems are not emptied here; the IsPersisted check in QueueInsert is what keeps
         // a repeated commit from inserting them twice.
         foreach (FileChangeRecord item in grp.AlternateItems) {
            QueueInsert(item);
         }
      }
      if (pendingChanges != null) {
         foreach (FileChangeRecord item in pendingChanges) {
            QueueInsert(item);
         }
      }
      pendingChanges = null;
      if (deletedChanges != null) {
         foreach (FileChangeRecord item in deletedChanges) {
            FileChangeRecord itemBase = item;
            if (itemBase.IsPersisted )
               RecordTable.RemoveOnSubmit(itemBase.Entity as GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecordAlt);
         }
         deletedChanges = null;
      }
      FileSystemSyncView.ChangesSaved = true;
      FileChangeRecord.IsModified = false;

   }
   /// <summary>
   /// Null until assigned, and every reader in this class checks for null first.
   /// </summary>
   System.Collections.ObjectModel.ObservableCollection<FileChangeRecord> pendingChanges = null;
   /// <summary>
   /// Empties the collection but keeps the same instance, unlike CommitChanges, which replaces it
   /// with null.
   /// </summary>
   public void ClearPendingInserts() {
      if (pendingChanges != null)
         pendingChanges.Clear();
   }
   /// <summary>
   /// Clears pendingChanges, then in each group marks every persisted, not-yet-deleted item
   /// IsDeleted and removes it from Items. Unpersisted items stay in Items.
   /// </summary>
   public void PurgeSelectedChanges() {
      if (pendingChanges != null)
         pendingChanges.Clear();
      foreach (SortableItemList3 grp in groups) {
         FileChangeRecord[] removed;
         // ToArray takes a snapshot, so removing items from grp.Items does not alter the sequence
         // being looped over.
         removed = (from d in grp.Items
                        where !d.IsDeleted && d.IsPersisted
                        select d).ToArray();
         foreach (FileChangeRecord item in removed) {
            item.IsDeleted = true;
            grp.Items.Remove(item);
         }
      }
   }
   System.Collections.ObjectModel.ObservableCollection<FileChangeRecord> deletedChanges = null;
   /// <summary>
   /// Uses the same early return as CommitChanges. It clears IsDeletePending on every queued
   /// deletion and drops that list. It then removes unpersisted records from pendingChanges and
   /// from each group's AlternateItems, while persisted ones remain. The static IsModified flag is
   /// cleared at the end.
   /// </summary>
   public void DiscardChanges(bool notify) {
      if (FileSystemSyncView.IsInitialized && !RecordTable.IsQueryableOrList)
         return;
      if (deletedChanges != null) {
         foreach (FileChangeRecord item in deletedChanges) {
            item.IsDeletePending = false;
         }
         deletedChanges = null;
      }
      if (pendingChanges != null) {
         FileChangeRecord[] removed;
         removed = (from d in pendingChanges
                        where !d.IsPersisted
                        select d).ToArray();
         foreach (FileChangeRecord item in removed) {
            FileChangeRecord itemBase = item;
            pendingChanges.Remove(itemBase);
         }
      }
      foreach (SortableItemList3 grp in groups) {
         if (null == grp.AlternateItems || grp.AlternateItems.Count == 0)
            continue;
         FileChangeRecord[] removed;
         removed = (from d in grp.AlternateItems
                        where !d.IsPersisted
                        select d).ToArray();
         foreach (FileChangeRecord item in removed) {
            FileChangeRecord itemBase = item;
            grp.AlternateItems.Remove(itemBase);
         }
      }
      FileChangeRecord.IsModified = false;
   }

   /// <summary>
   /// True when pendingChanges has items or any group has a non-empty AlternateItems. Persisted
   /// entries count too, because CommitChanges leaves AlternateItems filled.
   /// </summary>
   public bool HasChanges {
      get {
         if (pendingChanges != null && pendingChanges.Count > 0)
            return true;
         foreach (SortableItemList3 grp in groups) {
            if (null == grp.AlternateItems || grp.AlternateItems.Count == 0)
               continue;
            return true;
         }
         return false;
      }
   }
   public string Title {
      get { return (string)GetValue(TitleProperty); }
      set { SetValue(TitleProperty, value); }
   }
   public string Name {
      get { return (string)GetValue(NameProperty); }
      set { SetValue(NameProperty, value); }
   }
   /// <summary>
   /// Dependency properties can be read only on the thread that owns the object. The getter
   /// therefore runs GetValue through Dispatcher.Invoke when called from another thread. The setter
   /// calls SetValue directly and so must run on the owning thread.
   /// </summary>
   public string EntityName {
      get {
         System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((v)=>{
            return (string)GetValue(__1601966735Property);});
         if (!this.Dispatcher.CheckAccess())
            return
               (string)this.Dispatcher.Invoke(callback, new object[] { null });
         else
            return (string)callback(null);
      }
      set { SetValue(__1601966735Property, value); }
   }
   public List<WeakReference> Listeners {
      get { return listeners; }
      set {
      }
   }
   public int SelectedCount {
      get {
         return selectedCount; }
   }
   /// <summary>
   /// The getter marshals to the dispatcher the same way as EntityName. The setter compares against
   /// the current value through that getter and calls SetValue only on a change, but it records the
   /// value in pendingPageCount every time.
   /// </summary>
   public int PageCount {
      get {
         System.Windows.Threading.DispatcherOperationCallback callback = new System.Windows.Threading.DispatcherOperationCallback((v)=>{return (int)GetValue(PageCountProperty);});
         if (!this.Dispatcher.CheckAccess())
            return
               (int)this.Dispatcher.Invoke(callback, new object[] { null });
         else
            return (int)callback(null);
      }
      set {
         if(PageCount != value )
            SetValue(PageCountProperty, value);
         pendingPageCount = value;}
   }
   public bool SortAscending {
      get { return (bool)GetValue(__711777139Property); }
      set {
      }
   }
   public System.Collections.ObjectModel.ObservableCollection<SortableItemList3> Groups {
      get { return groups; }
      set {
         groups = value;
      }
   }
   public System.Collections.ObjectModel.ObservableCollection<SortableItemList3> FilterGroups {
      get {
         return filterGroups; }
      set {
         filterGroups = value;
      }
   }
   /// <summary>
   /// False when there are no groups or no filter group, or when full groups are required and
   /// there are fewer than minGroupCount.
   /// </summary>
   public bool CanNavigateBack {
      get {
         if (groups == null ||
            groups.Count == 0 ||
            filterGroups == null ||
            filterGroups.Count == 0 ||
            (requiresFullGroups &&
            groups.Count < minGroupCount))
            return false;
         // Once the checks above pass, back navigation depends only on the first filter group
         // having a positive PageCount.
         return filterGroups[0].PageCount > 0;
      }
   }
   /// <summary>
   /// Needs non-empty groups and a non-null filterGroups. When requiresFullGroups is set, it also
   /// needs at least one filter group, and the last filter group's PageCount must differ from
   /// groups.Count - 1. Example: with 4 groups and a last PageCount of 3, this is false.
   /// </summary>
   public bool CanNavigateForward {
      get {
         return groups != null &&
            groups.Count != 0 &&
            filterGroups != null &&
            (!requiresFullGroups ||
               (filterGroups.Count != 0 &&
               !(
               filterGroups[filterGroups.Count - 1].PageCount == groups.Count - 1
               )));
      }
   }
   /// <summary>
   /// Null until BuildColumns runs; OrderedNodes and RecordTable build it on demand, but the
   /// criterion getters index it as it stands.
   /// </summary>
   List<FileNode> columnNodes = null;
   /// <summary>
   /// Builds the columns on first use, then returns a deferred ordering by descending Weight that
   /// is evaluated again each time it is enumerated.
   /// </summary>
   public IOrderedEnumerable<FileNode> OrderedNodes {
      get {
         if (null == columnNodes)
            BuildColumns();
         return columnNodes.OrderByDescending(d => d.Weight);
      }
   }
   public FileNode RootNode {
      get { return rootNode; }
      set {
         rootNode = value;
      }
   }
   /// <summary>
   /// Flattens rootNode.PathNodes into label nodes. A GroupMarker opens a new empty-named entry and
   /// removes the entries left from a navigation run that never reached a member node. A member
   /// node outside navigation becomes a leaf, prefixed by its query path, or by the accumulated
   /// navigation alias when useParentPath is set. Navigation nodes extend the current entry's
   /// dotted name.
   /// </summary>
   public FileNode[] DisplayNodes {
      get {
         if (rootNode == null)
            return new FileNode[0];
         // This local list shadows the groups field; only the local list is built and returned.
         List<FileNode> groups = new List<FileNode>();
         List<FileNode> lastGroups = new List<FileNode>();

         FileNode grpEntity = null;
         string refAlias = "";
         foreach (FileNode item in rootNode.PathNodes) {
            FileNode node = item;
            if (node.Node is GroupMarker) {
               grpEntity = new FileNode();
               grpEntity.DisplayName = ("");

               foreach (FileNode grpEntity2 in lastGroups)
                  groups.Remove(grpEntity2);
               // lastGroups holds entries opened by navigation nodes since the last leaf or
               // marker; only those are removed when a new marker starts.
               lastGroups.Clear();

               groups.Add(grpEntity);
               refAlias = "";
            } else if(!node.IsNavigation &&(null == node.Parent || !node.Parent.IsNavigation)) {
               FileNode leaf = new FileNode();
		       if (!useParentPath)
			      leaf.DisplayName = ( node.QueryContext.Path + node.DisplayName);
		       else
			      leaf.DisplayName = ( refAlias + node.DisplayName);
               leaf.Data = node.Data;
               groups.Add(leaf);
               grpEntity = null;
               lastGroups.Clear();
            } else {
               // The first navigation node after a leaf or marker opens an entry. A node directly
               // under a GroupMarker restarts the name; any other node appends ".name" to it.
               if (null == grpEntity) {
                  grpEntity = new FileNode();
                  grpEntity.DisplayName = ( node.DisplayName);
                  groups.Add(grpEntity);
                  lastGroups.Add(grpEntity);
               } else if (node.Node.Parent is GroupMarker)
			      grpEntity.DisplayName = ( node.DisplayName);
               else
			      grpEntity.DisplayName = ( grpEntity.DisplayName + "." + node.DisplayName);
               grpEntity.Data = node.Data;

               // Reaching a non-navigation node keeps the entry by clearing lastGroups, while a
               // navigation node adds its name to refAlias for the leaves that follow.
               if (!node.IsNavigation)
                  lastGroups.Clear();
               else
                  refAlias += node.DisplayName + ".";
            }
         }
         // Rewrites each dotted name from right to left with MemberAccessFmt. Example: "a.b.c"
         // starts as "c", becomes Format(b, c) and then Format(a, that). The final entry is
         // flagged IsLast.
         for (int i = 0; i < groups.Count; i++) {
            FileNode grp = groups[i];
            string[] name = grp.DisplayName.Split(new char[] { '.' });
            if (name.Length > 0) {
               string temp = name[name.Length - 1];
               for (int j = 0; j < name.Length - 1; j++)
                  temp = String.Format(
                  GarreLix.FileSystem.UI.FileSystemVShellDB.Resources.StringResources.MemberAccessFmt,
                  name[name.Length - 2 - j], temp);
               grp.DisplayName = temp;
            }
            if (i == groups.Count - 1)
               grp.IsLast = true;
         }
         return groups.ToArray();
      }
   }
   /// <summary>
   /// Returns rootNode.Depth, or 0 when no root node is set.
   /// </summary>
   public int RootNodeCount {
      get {
         if (rootNode == null)
            return 0;
         return (rootNode.Depth);
      }
   }
   FileNode rootNode = null;
   /// <summary>
   /// Takes the query context of rootNode, or of the highest-weight column node when rootNode is
   /// null, building the columns if needed. Every read also resets Source, to RecordSource when it
   /// is set and to FileSystemSyncView.DataContext.Applications otherwise, so reading this property
   /// changes the table it returns.
   /// </summary>
   public EntryCursor<ApplicationRecordAlt> RecordTable {
      get {
       EntryCursor<ApplicationRecordAlt> table = (
       null == rootNode ? OrderedNodes.First().QueryContext as EntryCursor<ApplicationRecordAlt> : rootNode.QueryContext as EntryCursor<ApplicationRecordAlt>);
         if (null != RecordSource)
            table.Source = RecordSource;
         else
            table.Source =
                FileSystemSyncView.DataContext.Applications;
         return table;
      }
   }
   public ItemRenamedHandler shellSession = null;
   public FilterExpression ActiveQuery = null;
   /// <summary>
   /// Chooses the leaf prefix in DisplayNodes: false uses the node's query path, and true uses the
   /// dotted alias built from preceding navigation nodes.
   /// </summary>
   private bool useParentPath = false;
   SortableItemList3 selectedGroup = null;
   /// <summary>
   /// When true, the navigation checks also apply the group-count conditions on minGroupCount and
   /// on the last filter group's PageCount.
   /// </summary>
   bool requiresFullGroups = false;
   }
}
