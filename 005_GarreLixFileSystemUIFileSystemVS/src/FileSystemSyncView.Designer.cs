#pragma warning disable 1591


namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using GarreLix.FileSystem.Data.FileSystemVShellDB;
	using System.Linq;
	using System.Linq.Expressions;
	using AuditRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord11;
	
	public partial class FileSystemSyncView : System.Windows.DependencyObject
	{
		private void OnFileRecord3Loaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3>(OnFileRecord3Loaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<Item2> items= new System.Collections.Generic.List<Item2>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3 record;
			Item2 item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3 entity in records.Where(e => e.IsPinned != true)) {
				record = entity;
				item=Item2.CreateInstance(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(FolderTree2.CurrentPage==null){
					FolderTree2.CurrentPage=new EMailItem();
					FolderTree2.Pages.Add(FolderTree2.CurrentPage);
				}
				
				FolderSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord3 entity in records.Where(e => e.IsPinned == true)) {
				record = entity;
				item=new Item2(record);
				
				((GarreLix.FileSystem.UI.FileSystemVShellDB.Item2)item).IsDirty=true;
				Item2.HasPendingChanges=true;
				
				items.Add(item);
			} if(items.Count>0)FolderSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnDirectoryRecordsLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2>(OnDirectoryRecordsLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<StoreItem> items= new System.Collections.Generic.List<StoreItem>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2 record;
			StoreItem item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2 entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=StoreItem.Create(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(FileTree2.ActivePage==null){
					FileTree2.ActivePage=new DocumentPage2();
					FileTree2.Pages.Add(FileTree2.ActivePage);
				}
				
				FileSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord2 entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new StoreItem(record);
				
				((GarreLix.FileSystem.UI.FileSystemVShellDB.StoreItem)item).PendingUpdate=true;
				StoreItem.SavePending=true;
				
				items.Add(item);
			} if(items.Count>0)FileSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnFileRecord16Loaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16>(OnFileRecord16Loaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<FileItem17> items= new System.Collections.Generic.List<FileItem17>();
			FileLookup lookup = new FileLookup();
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16 entity in records) {
				lookup.Record = entity;
				GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16 record = DataContext.FileRecords.Where(lookup.Matches).SingleOrDefault();
				
				if(record == null || (record).IsDeleted)
				{
					
					FileItem17 item = new FileItem17(entity);
					items.Add(item);
					DataContext.AddFileRecord(entity);
				}
			} if(items.Count>0)ArchiveTree.NotifyItemsChanged(items.ToArray());
			
		}
		
		private void OnFileRecord16Loading(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord16> records, string source)
		{}
		
		private void OnApplicationEntriesLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry>(OnApplicationEntriesLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<FileItem17> items= new System.Collections.Generic.List<FileItem17>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry record;
			FileItem17 item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=FileItem17.CreateInstance(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(ArchiveTree.ActivePage==null){
					ArchiveTree.ActivePage=new FileListViewModel2();
					ArchiveTree.Nodes.Add(ArchiveTree.ActivePage);
				}
				
				ArchiveTree.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationEntry entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new FileItem17(record);
				
				((GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem17)item).IsUpdated=true;
				FileItem17.HasUpdates=true;
				
				items.Add(item);
			} if(items.Count>0)ArchiveTree.NotifyItemsChanged(items.ToArray());
			
		}
		
		private void OnFileEntriesLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8>(OnFileEntriesLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<BookmarkArgs> items= new System.Collections.Generic.List<BookmarkArgs>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8 record;
			BookmarkArgs item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8 entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=BookmarkArgs.CreateInstance(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(ShareTree2.ParentPage==null){
					ShareTree2.ParentPage=new ImageItem();
					ShareTree2.PageList.Add(ShareTree2.ParentPage);
				}
				
				ShareSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry8 entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new BookmarkArgs(record);
				
				((BookmarkArgs)item).IsUpdated=true;
				BookmarkArgs.HasUpdates=true;
				
				items.Add(item);
			} if(items.Count>0)ShareSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnItemRecordsLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord>(OnItemRecordsLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<FileClosedArgs> items= new System.Collections.Generic.List<FileClosedArgs>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord record;
			FileClosedArgs item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=FileClosedArgs.CreateInstance(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(VolumeTree.ActivePage==null){
					VolumeTree.ActivePage=new ImageExifItem();
					VolumeTree.Pages.Add(VolumeTree.ActivePage);
				}
				
				VolumeSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.ItemRecord entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new FileClosedArgs(record);
				
				((FileClosedArgs)item).IsUpdated=true;
				FileClosedArgs.HasUpdates=true;
				
				items.Add(item);
			} if(items.Count>0)VolumeSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnFolderEntriesLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2>(OnFolderEntriesLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<TreeItem> items= new System.Collections.Generic.List<TreeItem>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 record;
			TreeItem item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=TreeItem.Create(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(LinkTree.TargetPage==null){
					LinkTree.TargetPage=new TreeNode3();
					LinkTree.Items.Add(LinkTree.TargetPage);
				}
				
				LinkSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderEntry2 entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new TreeItem(record);
				
				((GarreLix.FileSystem.UI.FileSystemVShellDB.TreeItem)item).IsDirty=true;
				TreeItem.IsGlobalDirty=true;
				
				items.Add(item);
			} if(items.Count>0)LinkSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnColumnDescriptorsLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor>(OnColumnDescriptorsLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<EntryWrapper> items= new System.Collections.Generic.List<EntryWrapper>();
			TaskLookup lookup = new TaskLookup();
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor entity in records) {
				lookup.Record = entity;
				GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor record = DataContext.ColumnDescriptors.Where(lookup.Matches).SingleOrDefault();
				
				if(record == null || (record).IsDeleted)
				{
					
					EntryWrapper item = new EntryWrapper(entity);
					items.Add(item);
					DataContext.AddColumnDescriptor(entity);
				}
			} if(items.Count>0)TaskSink.NotifyChanged(items.ToArray());
			
		}
		
		private void OnColumnDescriptorsLoading(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ColumnDescriptor> records, string source)
		{}
		
		private void OnAuditRecordsLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<AuditRecord> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<AuditRecord>(OnAuditRecordsLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<EntryWrapper> items= new System.Collections.Generic.List<EntryWrapper>();
			
			AuditRecord record;
			EntryWrapper item;
			foreach(AuditRecord entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=EntryWrapper.Create(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(TaskSink.CurrentPage==null){
					TaskSink.CurrentPage=new SortableItemCollection();
					TaskSink.Groups.Add(TaskSink.CurrentPage);
				}
				
				TaskSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(AuditRecord entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new EntryWrapper(record);
				
				((GarreLix.FileSystem.UI.FileSystemVShellDB.EntryWrapper)item).IsModified=true;
				EntryWrapper.HasPendingChanges=true;
				
				items.Add(item);
			} if(items.Count>0)TaskSink.NotifyChanged(items.ToArray());
			
		}
		
		private void OnFolderChangesLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderChangeArgs> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderChangeArgs>(OnFolderChangesLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<FolderUpdate> items= new System.Collections.Generic.List<FolderUpdate>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.FolderChangeArgs record;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderChangeArgs entity in records) {
				if(DataContext.FolderChangeSet!=null && (!DataContext.FolderChangeIndex.TryGetValue(entity.Id, out record) || (record).IsDeleted))
				{
					
					FolderUpdate item = new FolderUpdate(entity);
					items.Add(item);
					DataContext.AddFolderChange(entity);
				}
			} if(items.Count>0)SessionSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnFolderChangesLoading(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderChangeArgs> records, string source)
		{}
		
		private void OnFolderItemChangesLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItemChangeArgs> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItemChangeArgs>(OnFolderItemChangesLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<FolderUpdate> items= new System.Collections.Generic.List<FolderUpdate>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItemChangeArgs record;
			FolderUpdate item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItemChangeArgs entity in records.Where(e => !e.IsPinned)) {
				record = entity;
				item=FolderUpdate.CreateInstance(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(SessionSink.ActivePage==null){
					SessionSink.ActivePage=new LinkItem();
					SessionSink.Pages.Add(SessionSink.ActivePage);
				}
				
				SessionSink.AddItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.FolderItemChangeArgs entity in records.Where(e => e.IsPinned)) {
				record = entity;
				item=new FolderUpdate(record);
				
				((GarreLix.FileSystem.UI.FileSystemVShellDB.FolderUpdate)item).IsUpdated=true;
				FolderUpdate.HasUpdates=true;
				
				items.Add(item);
			} if(items.Count>0)SessionSink.UpdateItems(items.ToArray());
			
		}
		
		private void OnDataRecordsLoaded(GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender, System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord4> records, string source)
		{
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord4>(OnDataRecordsLoaded), sender, records, source);
                return;
            }
			System.Collections.Generic.List<DeclinedItemArgs> items= new System.Collections.Generic.List<DeclinedItemArgs>();
			
			GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord4 record;
			DeclinedItemArgs item;
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord4 entity in records.Where(e => e.IsPinned != true)) {
				record = entity;
				item=DeclinedItemArgs.CreateInstance(true);
				item.Entity=record;
				items.Add(item);
			} if(items.Count>0){
				if(PolicyTree.ActivePage==null){
					PolicyTree.ActivePage=new SortableItemList6();
					PolicyTree.FileGroups.Add(PolicyTree.ActivePage);
				}
				
				PolicySink.AttachItems(items.ToArray());
				items.Clear();
			} 
			
			foreach(GarreLix.FileSystem.Data.FileSystemVShellDB.DataRecord4 entity in records.Where(e => e.IsPinned == true)) {
				record = entity;
				item=new DeclinedItemArgs(record);
				
				((DeclinedItemArgs)item).IsUpdated=true;
				DeclinedItemArgs.HasUpdates=true;
				
				items.Add(item);
			} if(items.Count>0)PolicySink.NotifyItemsChanged(items.ToArray());
			
		}
	}
}
#pragma warning restore 1591
