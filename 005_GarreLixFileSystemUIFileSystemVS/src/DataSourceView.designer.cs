namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Data;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System;
	using System.Collections.ObjectModel;
	using System.Xml.Serialization;
	using System.Windows;
	using System.Windows.Threading;
	using System.Windows.Controls;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using GarreLix.FileSystem.UI.FileSystemVShellDB.Resources;
	
	
	public partial class DataSourceView : DependencyObject, IPagedDocument {
		private ObservableCollection<SortableItemList19> groups;
		private ObservableCollection<SortableItemList19> selectedGroups;
		
		private FileInsertedHandler onFileInserted;
		private FileUpdatedHandler onFileUpdated;
		private FileDeletedHandler onFileDeleted;
		private FolderInsertedHandler onFolderInserted;
		private FolderUpdatedHandler onFolderUpdated;
		private FolderDeletedHandler onFolderDeleted;
		
		private static string DefaultKey;
		
		private int minBatch=10;
		private int cacheLimit=3;
		private int pageLimit=3;
		private List<WeakReference> listeners=new List<WeakReference>();
		private int selectedPage=0;
		private int lastPageCount=0;
		
		public DataSourceView() {
			Prefix="FileSys";
			Name="FileWebUrl "+StringResources.Table;
			Url="FileWebUrl";
			onFileInserted=new FileInsertedHandler(OnItemsChanged);
			onFileUpdated=new FileUpdatedHandler(OnSelectionChanged);
			onFileDeleted=new FileDeletedHandler(OnDirectoryRecordsLoaded);
			onFolderInserted=new FolderInsertedHandler(OnFolderInserted);
			onFolderUpdated=new FolderUpdatedHandler(OnFolderUpdated);
			onFolderDeleted=new FolderDeletedHandler(OnFolderDeleted);
			
			SortableItemList19.Reset();
			this.groups = new ObservableCollection<SortableItemList19>();
		}
		
		#region "介面宣告"
		public int CurrentPageIndex {
			get { return minBatch; }
			set { minBatch=value; }
		}
		public int Offset {
			get { return cacheLimit; }
			set { cacheLimit=value; }
		}
		public int PageRadius {
			get { return pageLimit; }
			set { pageLimit=value; }
		}
		public  string Prefix {
			get { return (string) GetValue(PrefixProperty); }
			set { SetValue(PrefixProperty, value); }
		}
		public  string Name {
			get { return (string) GetValue(NameProperty); }
			set { SetValue(NameProperty, value); }
		}
		public  string Url {
			get {
				DispatcherOperationCallback callback = delegate(object param) {
					return (String) GetValue(__1601966735Property);
				};
				if (!Dispatcher.CheckAccess())
					return (String) Dispatcher.Invoke(callback,new object[] {null});
				else
					return (String) callback(null);
			}
			set { SetValue(__1601966735Property, value); }
		}
		public List<WeakReference> Observers {
			get { return listeners; }
			set {}
		}
		public int ItemCount {
			get { return selectedPage; }
		}
		public  int PageCount {
			get {
				DispatcherOperationCallback callback = delegate(object param) {
					return (int) GetValue(PageCountProperty);
				};
				if (!Dispatcher.CheckAccess())
					return (int) Dispatcher.Invoke(callback,new object[] {null});
				else
					return (int) callback(null);
			}
			set {
				if (PageCount!=value) SetValue(PageCountProperty, value);
				lastPageCount=value;
			}
		}
		public  bool Descending {
			get { return (bool) GetValue(__711777139Property); }
			set {}
		}
		public ObservableCollection<SortableItemList19> Groups {
			get { return groups; }
			set { groups=value; }
		}
		public ObservableCollection<SortableItemList19> ReadyPages {
			get { return selectedGroups; }
			set { selectedGroups=value; }
		}
		bool exhausted=false;
		public bool CanRedo {
			get {
				if (groups==null || groups.Count==0 || selectedGroups==null || selectedGroups.Count==0 || exhausted && groups.Count<cacheLimit) return false;
				else return selectedGroups[0].PageCount>0;
			}
		}
		public bool CanUndo {
			get {
				return groups!=null && groups.Count!=0 && selectedGroups!=null && (!exhausted || selectedGroups.Count!=0 && selectedGroups[selectedGroups.Count-1].PageCount!=groups.Count-1);
			}
		}
		
		#endregion "介面宣告"
		
		public IOrderedEnumerable<FileNode> SortedItems {
			get {
				if (allNodes==null) BuildTree(false);
				return allNodes.OrderByDescending(d=> d.SortKey);
			}
		}
		
		FileNode rootNode=null;
		public FileNode CurrentItem {
			get {
				return rootNode;
			}
			set {
				rootNode=value;
			}
		}
		public FileNode[] FlattenedNodes {
			get {
				if (rootNode==null) return new FileNode[0];
				else {
					List<FileNode> l = new List<FileNode>();
					List<FileNode> olist = new List<FileNode>();
					FileNode v=null;
					String pwild="";
					foreach(FileNode r in this.rootNode.Children) {
						if (r.Curr is GroupMarker) {
							v=new FileNode();
							v.Name="";
							foreach(FileNode ro in olist) l.Remove(ro);
							olist.Clear();
							l.Add(v);
							pwild="";
						}
						else if (!r.IsPartial && !(r.Prev!=null && r.Prev.IsPartial)) {
							FileNode v2 = new FileNode();
							if (!this.hasMorePages) v2.Name = r.SortContext.Path + r.Name;
							else v2.Name = pwild + r.Name;
							v2.Item=r.Item;
							l.Add(v2);
							v=null;
							olist.Clear();
						}
						else {
							if (v==null) {
								v=new FileNode();
								v.Name=r.Name;
								l.Add(v);
								olist.Add(v);
							}
							else if (r.Curr.Prev is GroupMarker) v.Name=r.Name;
							else v.Name=v.Name+"."+r.Name;
							v.Item=r.Item;
							if (!r.IsPartial) olist.Clear();
							else pwild=pwild+r.Name+".";
						} 
					} // foreach(FileNode r in this.rootNode.Children)
					
					for(int i=0;i<l.Count;i++) {
						v=l[i];
						String[] ss=v.Name.Split('.');
						if (ss.Length>0) {
							String s=ss[ss.Length-1];
							for(int j=0;j<ss.Length-1;j++) s=String.Format(StringResources.MemberAccessFmt,ss[ss.Length-2-j],s);
							v.Name=s;
						}
						if (i==l.Count-1)
							v.IsLast=true;
					}
					
					return l.ToArray();
				}
			}
		}
		
		public int RootCount {
			get {
				if (rootNode==null) return 0;
				else return rootNode.PageCount;
			}
		}
		
		public EntitySource<PolicyEntry> Loader {
			get {
				var m=(rootNode!=null)?rootNode.SortContext as EntitySource<PolicyEntry>:SortedItems.First().SortContext as EntitySource<PolicyEntry>;
				if (Source2!=null) 
					m.Source=Source2;
				else 
					m.Source=FileSystemSyncView.DataContext.PolicyEntries;
				return m;
			}
		}
		
		#region "查詢作業"
		List<FileNode> allNodes=null;
		
		public void BuildTree(bool refresh=false) {
			allNodes=new List<FileNode>();
			
			List<FileNode> olist = new List<FileNode>();
			FileNode vw=new FileNode(new NameOrderedSource<PolicyEntry>(new string[0]), new RootColumnOptions<PolicyEntry>(false, false, false), 0);
			allNodes.Add(vw);
			olist.Add(vw);
			
			vw=new FileNode(new DateOrderedSource<PolicyEntry>(new string[] { "FileID" }), new FileIdColumnOptions<PolicyEntry>(true, true, true), 1);
			allNodes.Add(vw);
			vw=new FileNode(new FolderColumnSource<PolicyEntry>(new string[] { "FileID" }), new FolderColumnOptions<PolicyEntry>(true, false, false), 2);
			allNodes.Add(vw);
			vw=new FileNode(new PathColumnSource<PolicyEntry>(new string[] { "FileID" }), new PathColumnOptions<PolicyEntry>(true, false, true), 3);
			allNodes.Add(vw);
			vw=new FileNode(new SizeColumnSource<PolicyEntry>(new string[] { "FileID" }), new SizeColumnOptions<PolicyEntry>(true, false, false), 4);
			allNodes.Add(vw);
			vw=new FileNode(new DateColumnSource<PolicyEntry>(new string[] { "FileID" }), new DateColumnOptions<PolicyEntry>(true, false, true), 5);
			allNodes.Add(vw);
		}
		
		#endregion "查詢作業"
		
		#region "UI欄位宣告"
		public FieldCodeHandler Provider=null;
		FilterCriterion addDateField=null;
		FilterCriterion contentUrlField=null;
		FilterCriterion linkTitleField=null;
		FilterCriterion nameOfFileField=null;
		FilterCriterion fileSizeField=null;
		FilterCriterion fileExtField=null;
		FilterCriterion createTimeField=null;
		FilterCriterion lastWriteField=null;
		FilterCriterion[] allFieldsCache=null;
		// BuildTree makes the six nodes of the link record's columns (FileID, AddDate, BaseUrl, ContentUrl,
		// IconUrl, LinkTitle), so the name, size, extension and date fields have no node of their own.
		
		public FilterCriterion AddDateField {
			get {
			if (this.addDateField == null) {
				this.addDateField = new FilterCriterion(this, "AddDate", QueryParser.GetResourceString("__1976995655", "AddDate"), allNodes[1]);
				this.addDateField.DataType="DateTime";
				this.addDateField.ValueChanged=ValidateField;
				this.addDateField.Rules=QueryParser.rangeOperators;
			}
			return this.addDateField;
			}
		}
		public FilterCriterion ContentUrlField {
			get {
			if (this.contentUrlField == null) {
				this.contentUrlField = new FilterCriterion(this, "ContentUrl", QueryParser.GetResourceString("_922657072", "ContentUrl"), allNodes[3]);
				this.contentUrlField.DataType="String";
				this.contentUrlField.ValueChanged=ValidateField;
				this.contentUrlField.Rules=QueryParser.textOperators;
			}
			return this.contentUrlField;
			}
		}
		public FilterCriterion LinkTitleField {
			get {
			if (this.linkTitleField == null) {
				this.linkTitleField = new FilterCriterion(this, "LinkTitle", QueryParser.GetResourceString("_739430690", "LinkTitle"), allNodes[5]);
				this.linkTitleField.DataType="String";
				this.linkTitleField.ValueChanged=ValidateField;
				this.linkTitleField.Rules=QueryParser.textOperators;
			}
			return this.linkTitleField;
			}
		}
		public FilterCriterion NameOfFileField {
			get {
			if (this.nameOfFileField == null) {
				this.nameOfFileField = new FilterCriterion(this, "NameOfFile", QueryParser.GetResourceString("__1325259344", "NameOfFile"), null);
				this.nameOfFileField.DataType="String";
				this.nameOfFileField.ValueChanged=ValidateField;
				this.nameOfFileField.Rules=QueryParser.textOperators;
			}
			return this.nameOfFileField;
			}
		}
		public FilterCriterion FileSizeField {
			get {
			if (this.fileSizeField == null) {
				this.fileSizeField = new FilterCriterion(this, "FileSize", QueryParser.GetResourceString("__446967716", "FileSize"), null);
				this.fileSizeField.DataType="Numeric";
				this.fileSizeField.ValueChanged=ValidateField;
				this.fileSizeField.Rules=QueryParser.rangeOperators;
			}
			return this.fileSizeField;
			}
		}
		public FilterCriterion FileExtField {
			get {
			if (this.fileExtField == null) {
				this.fileExtField = new FilterCriterion(this, "FileExt", QueryParser.GetResourceString("__1301504490", "FileExt"), null);
				this.fileExtField.DataType="String";
				this.fileExtField.ValueChanged=ValidateField;
				this.fileExtField.Rules=QueryParser.textOperators;
			}
			return this.fileExtField;
			}
		}
		public FilterCriterion CreateTimeField {
			get {
			if (this.createTimeField == null) {
				this.createTimeField = new FilterCriterion(this, "CreateTime", QueryParser.GetResourceString("__1124629653", "CreateTime"), null);
				this.createTimeField.DataType="DateTime";
				this.createTimeField.ValueChanged=ValidateField;
				this.createTimeField.Rules=QueryParser.rangeOperators;
			}
			return this.createTimeField;
			}
		}
		public FilterCriterion LastWriteField {
			get {
			if (this.lastWriteField == null) {
				this.lastWriteField = new FilterCriterion(this, "LastWrite", QueryParser.GetResourceString("_1879829469", "LastWrite"), null);
				this.lastWriteField.DataType="DateTime";
				this.lastWriteField.ValueChanged=ValidateField;
				this.lastWriteField.Rules=QueryParser.rangeOperators;
			}
			return this.lastWriteField;
			}
		}
		public bool IsDirty {
			get {
				return true;
			}
		}
				
		public FilterCriterion[] Slots {
			get {
				if (allFieldsCache==null)
					allFieldsCache = new FilterCriterion[] { AddDateField, ContentUrlField, LinkTitleField, NameOfFileField, FileSizeField, FileExtField, CreateTimeField, LastWriteField };
				return allFieldsCache;
			}
		}
		
		public Action Changed {
			get;
			set;
		}
		
		void RebuildFilterExpression() {
				String s="";
				if (AddDateField.IsActive && !addDateField.IsEmpty) s=s+addDateField.FilterExpression+" && ";
				if (ContentUrlField.IsActive && !contentUrlField.IsEmpty) s=s+contentUrlField.FilterExpression+" && ";
				if (LinkTitleField.IsActive && !linkTitleField.IsEmpty) s=s+linkTitleField.FilterExpression+" && ";
				if (NameOfFileField.IsActive && !nameOfFileField.IsEmpty) s=s+nameOfFileField.FilterExpression+" && ";
				if (FileSizeField.IsActive && !fileSizeField.IsEmpty) s=s+fileSizeField.FilterExpression+" && ";
				if (FileExtField.IsActive && !fileExtField.IsEmpty) s=s+fileExtField.FilterExpression+" && ";
				if (CreateTimeField.IsActive && !createTimeField.IsEmpty) s=s+createTimeField.FilterExpression+" && ";
				if (LastWriteField.IsActive && !lastWriteField.IsEmpty) s=s+lastWriteField.FilterExpression+" && ";
				if (!String.IsNullOrWhiteSpace(s)) {
					s=s.TrimEnd(" &".ToCharArray());
					FileWebUrlRefNode eb=new FileWebUrlRefNode();
					FilterExpression p=eb;
					List<QueryToken> qi=new List<QueryToken>();
					List<QueryToken> lqi=null;
					QueryToken qx=new RootToken();
					int sidx=0;
					int consumedLen=0;
					QueryParser.SkipWhitespace(0, s, null, true, ref consumedLen);
					sidx+=consumedLen;
					QueryToken.Mode = QueryToken.ParseMode.Strict;
					int nextSIdx;
					bool fail=false;
					while (sidx<s.Length && !fail && p!=null) {
						if (p.ParseToken(sidx, s, qx, out consumedLen, out lqi, out nextSIdx)) {
							qi.AddRange(lqi);
							sidx=lqi[lqi.Count-1].Offset+consumedLen;
							p=(fail)?null:lqi[0].Successor;
						}
						else {
							fail=true;
							eb=null;
						}
					}
					if (eb!=null && p==eb && eb.IsActive) {
						if (this.Mode!=null)
							Loader.RemoveCached(this.Mode);
						this.Mode=eb;
					}
				}
				else
					this.Mode=null;

				
				if (this.Changed!=null) this.Changed();
		}
		
		public void Flush() {
				FilterCriterion.SuppressNotifications=true;
				AddDateField.FilterValue="";
				addDateField.SelectedRule=null;
				addDateField.IsActive=true;
				addDateField.IsEmpty=true;
				ContentUrlField.FilterValue="";
				contentUrlField.SelectedRule=null;
				contentUrlField.IsActive=true;
				contentUrlField.IsEmpty=true;
				LinkTitleField.FilterValue="";
				linkTitleField.SelectedRule=null;
				linkTitleField.IsActive=true;
				linkTitleField.IsEmpty=true;
				NameOfFileField.FilterValue="";
				nameOfFileField.SelectedRule=null;
				nameOfFileField.IsActive=true;
				nameOfFileField.IsEmpty=true;
				FileSizeField.FilterValue="";
				fileSizeField.SelectedRule=null;
				fileSizeField.IsActive=true;
				fileSizeField.IsEmpty=true;
				FileExtField.FilterValue="";
				fileExtField.SelectedRule=null;
				fileExtField.IsActive=true;
				fileExtField.IsEmpty=true;
				CreateTimeField.FilterValue="";
				createTimeField.SelectedRule=null;
				createTimeField.IsActive=true;
				createTimeField.IsEmpty=true;
				LastWriteField.FilterValue="";
				lastWriteField.SelectedRule=null;
				lastWriteField.IsActive=true;
				lastWriteField.IsEmpty=true;
				FilterCriterion.SuppressNotifications=false;
				Mode=null;
				
				if (this.Changed!=null) this.Changed();
		}
		
		void ValidateField(FilterCriterion o) {
			Char[] frm={','};
			DateTime dummy;
			if (o==addDateField) {
				if (o.SelectedRule==null || !o.SelectedRule.RuleName.Contains("range")) {
					addDateField.IsActive=String.IsNullOrWhiteSpace(addDateField.FilterValue) || DateTime.TryParse(addDateField.FilterValue, out dummy);
				}
				else if (!String.IsNullOrWhiteSpace(addDateField.FilterValue)) {
					String[] comma=addDateField.FilterValue.Split(frm);
					if (comma.Length!=2)
						addDateField.IsActive=false;
					else {
						bool f=false;
						foreach(String s in comma) {
							f=!DateTime.TryParse(s, out dummy);
							if (f) break;
						}
						addDateField.IsActive=!f;
					}
				}
				else
					addDateField.IsActive=true;
				
				addDateField.Display = (addDateField.IsActive)?null:StringResources.QueryValueErrorMsgWord;
				
				if (o.IsActive || o.IsEmpty)
					RebuildFilterExpression();
				
			}
			else if (o==contentUrlField) {
				RebuildFilterExpression();
			}
			else if (o==linkTitleField) {
				RebuildFilterExpression();
			}
			else if (o==nameOfFileField) {
				RebuildFilterExpression();
			}
			else if (o==fileSizeField) {
				long ldummy;
				if (o.SelectedRule==null || !o.SelectedRule.RuleName.Contains("range")) {
					fileSizeField.IsActive=String.IsNullOrWhiteSpace(fileSizeField.FilterValue) || long.TryParse(fileSizeField.FilterValue, out ldummy);
				}
				else if (!String.IsNullOrWhiteSpace(fileSizeField.FilterValue)) {
					String[] comma=fileSizeField.FilterValue.Split(frm);
					if (comma.Length!=2)
						fileSizeField.IsActive=false;
					else {
						bool f=false;
						foreach(String s in comma) {
							f=!long.TryParse(s, out ldummy);
							if (f) break;
						}
						fileSizeField.IsActive=!f;
					}
				}
				else
					fileSizeField.IsActive=true;
				
				fileSizeField.Display = (fileSizeField.IsActive)?null:StringResources.QueryValueErrorMsgWord;
				
				if (o.IsActive || o.IsEmpty)
					RebuildFilterExpression();
				
			}
			else if (o==fileExtField) {
				RebuildFilterExpression();
			}
			else if (o==createTimeField) {
				if (o.SelectedRule==null || !o.SelectedRule.RuleName.Contains("range")) {
					createTimeField.IsActive=String.IsNullOrWhiteSpace(createTimeField.FilterValue) || DateTime.TryParse(createTimeField.FilterValue, out dummy);
				}
				else if (!String.IsNullOrWhiteSpace(createTimeField.FilterValue)) {
					String[] comma=createTimeField.FilterValue.Split(frm);
					if (comma.Length!=2)
						createTimeField.IsActive=false;
					else {
						bool f=false;
						foreach(String s in comma) {
							f=!DateTime.TryParse(s, out dummy);
							if (f) break;
						}
						createTimeField.IsActive=!f;
					}
				}
				else
					createTimeField.IsActive=true;
				
				createTimeField.Display = (createTimeField.IsActive)?null:StringResources.QueryValueErrorMsgWord;
				
				if (o.IsActive || o.IsEmpty)
					RebuildFilterExpression();
				
			}
			else if (o==lastWriteField) {
				if (o.SelectedRule==null || !o.SelectedRule.RuleName.Contains("range")) {
					lastWriteField.IsActive=String.IsNullOrWhiteSpace(lastWriteField.FilterValue) || DateTime.TryParse(lastWriteField.FilterValue, out dummy);
				}
				else if (!String.IsNullOrWhiteSpace(lastWriteField.FilterValue)) {
					String[] comma=lastWriteField.FilterValue.Split(frm);
					if (comma.Length!=2)
						lastWriteField.IsActive=false;
					else {
						bool f=false;
						foreach(String s in comma) {
							f=!DateTime.TryParse(s, out dummy);
							if (f) break;
						}
						lastWriteField.IsActive=!f;
					}
				}
				else
					lastWriteField.IsActive=true;
				
				lastWriteField.Display = (lastWriteField.IsActive)?null:StringResources.QueryValueErrorMsgWord;
				
				if (o.IsActive || o.IsEmpty)
					RebuildFilterExpression();
				
			}
		}
		#endregion "UI欄位宣告"
		
		#region "事件同步處理程序"
		/// <summary>
		/// 設定資料異動事件連線
		/// </summary>
		public void SubscribeEvents() {
			FileSystemVShellDataContext.FileInserted += onFileInserted;
			FileSystemVShellDataContext.FileUpdated += onFileUpdated;
			FileSystemVShellDataContext.FileDeleted += onFileDeleted;
			FileSystemVShellDataContext.FolderInserted += onFolderInserted;
			FileSystemVShellDataContext.FolderUpdated += onFolderUpdated;
			FileSystemVShellDataContext.FolderDeleted += onFolderDeleted;
		}
		
		/// <summary>
		/// 解除資料異動事件連線
		/// </summary>
		public void UnsubscribeEvents() {
			FileSystemVShellDataContext.FileInserted -= onFileInserted;
			FileSystemVShellDataContext.FileUpdated -= onFileUpdated;
			FileSystemVShellDataContext.FileDeleted -= onFileDeleted;
			FileSystemVShellDataContext.FolderInserted -= onFolderInserted;
			FileSystemVShellDataContext.FolderUpdated -= onFolderUpdated;
			FileSystemVShellDataContext.FolderDeleted -= onFolderDeleted;
		}
		#endregion "事件同步處理程序"
		
		#region "主要顯示用QueryTable物件"
		IEnumerable<PolicyEntry> dataSource=null;
		
		public IEnumerable<PolicyEntry> Source2 {
			get {
				return dataSource;
			}
			set {
				dataSource=value;
			}
		}
		
		IEnumerable<FileRecord7> extraSource=null;
		
		public IEnumerable<FileRecord7> FolderSource {
			get {
				return extraSource;
			}
			set {
				extraSource=value;
			}
		}
		
		ObservableCollection<FileItem12> pendingChanges = null;
		ObservableCollection<FileItem12> dirtyItems = null;
		public FilterExpression ActiveFilter=null;
		#endregion "主要顯示用QueryTable物件"
		
		bool hasMorePages = false;
		SortableItemList19 currentNode = null;
		
		void QueueInsert(FileItem12 os) {
			os.Prepare();
			if (!os.IsSubmitted) {
				Loader.InsertOnSubmit(os.Entity as PolicyEntry);
				os.IsSubmitted=true;
				os.State=ContentMode.Compact;
			}
		}
		
		public void CommitChanges(bool submit) {
			if (FileSystemSyncView.IsInitialized && !Loader.CanModify) return;
			foreach(SortableItemList19 s in groups) {
				if (s.SecondarySortedItems!=null && s.SecondarySortedItems.Count!=0) {
					foreach(FileItem12 os in s.SecondarySortedItems)
						QueueInsert(os);
				}
			}
			if (pendingChanges != null) {
				foreach(FileItem12 os in pendingChanges)
					QueueInsert(os);
			}
			pendingChanges=null;
			if (dirtyItems!=null) {
				foreach(FileItem12 item in dirtyItems) {
					if(item.IsSubmitted)
						this.Loader.DeleteOnSubmit5(item.Entity as PolicyEntry);
				}
				dirtyItems=null;
			}
			FileSystemSyncView.ChangesSaved=true;
			FileItem12.AnyChanged=false;
		}
		
		public void ClearPendingChanges() {
			if (pendingChanges!=null) pendingChanges.Clear();
		}
		
		public void RemoveDeletedItems() {
			if (pendingChanges!=null) pendingChanges.Clear();
			
			foreach(SortableItemList19 view in this.groups) {
				var r=view.Items.Where(d=>!d.IsRemoved && d.IsSubmitted).ToArray();
				foreach(FileItem12 rr in r) {
					rr.IsRemoved=true;
					view.Items.Remove(rr);
				}
			}
		}
	}
}
