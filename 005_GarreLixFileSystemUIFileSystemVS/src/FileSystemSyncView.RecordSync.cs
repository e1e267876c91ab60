/*
 * Adapts lists of data records, delivered through ListLoadedHandler-shaped callbacks, into view
 * items and hands them to writer objects on the UI thread. Every Sync method first checks
 * Dispatcher.CheckAccess and, when called from another thread, re-runs itself through
 * Dispatcher.Invoke, so its body only runs on the dispatcher thread. The "Items" methods split a
 * batch by IsPinned. Unpinned records become new items appended after a lazily created active
 * group, and pinned ones become items marked as changed and sent as updates. The "Records" methods
 * keep only records whose Id is absent from the DataContext set or marked deleted, and register
 * each one in DataContext before notifying a writer, while the Replaced handlers take the list by
 * ref but have empty bodies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
	using FolderEntry = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord2;
	using FolderItem = GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordSource;
	public partial class FileSystemSyncView : System.Windows.DependencyObject {	
		/// <summary>
		/// Makes two passes over the same batch: unpinned records are appended as new rows, then
		/// pinned records are sent to FileItemWriter.UpdateItems. Example: three records, two
		/// unpinned and one pinned, give one AddItems call with two items and one UpdateItems call
		/// with one item.
		/// </summary>
		private void SyncFileItems(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity> records,
			string setName
		){
			// Invoke blocks the calling thread until the dispatcher has run this same method with
			// the same arguments; the return stops the body from also running on the calling
			// thread.
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.AudioEntity>( this.SyncFileItems ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemDto>();
			// Where is evaluated again for the second loop, so records is enumerated twice; a null
			// list throws here.
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				// Unpinned records get a wrapper from Create(true) with the entity attached
				// afterwards, whereas pinned records go through the constructor below.
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemDto.Create( true );
				item.Entity = 		d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				// The group is created and added to Rows only when there is something to add, so
				// an empty or all-pinned batch leaves no empty group; once set, it is reused by
				// later batches.
				if( FileItemRoot.ActiveGroup == null ){
					FileItemRoot.ActiveGroup = new GarreLix.FileSystem.UI.FileSystemVShellDB.SortableListControl();
					FileItemRoot.Rows.Add( FileItemRoot.ActiveGroup );
				}
				FileItemWriter.AddItems( items.ToArray() );
				// The list is reused for the pinned pass; clearing it keeps the unpinned items out
				// of the UpdateItems call below.
				items.Clear();
			}
		
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemDto( d );
				item.IsLoading = true;
				// The static flag is shared by all FileItemDto instances and is only set to true
				// in this method, never reset.
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemDto.IsGlobalLoading = true;
				items.Add( item );
				
			}
		
			// Nothing is sent when the batch has no pinned records.
			if( items.Count > 0 )
			FileItemWriter.UpdateItems( items.ToArray() );
		}
		/// <summary>
		/// Adds only records not yet known to DataContext. Example: with incoming Ids 1, 2 and 3,
		/// where the set holds 1 live and 2 deleted, items are built for 2 and 3, both are passed
		/// to AddFileRecord24, and one UpdateItems call carries two items.
		/// </summary>
		private void SyncFileRecords(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24> records,
			string setName
		){
			if(!this.Dispatcher.CheckAccess()){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24>(this.SyncFileRecords), sender, records, setName);
				return;
			}

			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2>();

			foreach(var record in records){	
				// SingleOrDefault scans the set for each record and throws if the set holds more
				// than one entry with this Id.
				var existing = DataContext.FileRecord24Set.SingleOrDefault( d => d.Id == record.Id );
				
				// A deleted match is treated like a missing one; the cast requires IsDeleted to
				// hold a value.
				if( existing == null || (bool) existing.IsDeleted ){		
					var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2( record );
					items.Add( item );				
					DataContext.AddFileRecord24( record );
				}			
			}
			if( items.Count > 0 )
			FileRecordWriter.UpdateItems( items.ToArray() );
		}

		/// <summary>
		/// The list is received by ref, which would let a handler swap the caller's list, but the
		/// body does nothing.
		/// </summary>
		private void OnFileItemsReplaced(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord24> records,
			string setName
		){
		}
		/// <summary>
		/// Follows the same two-pass split as SyncFileItems, targeting FileRecordWriter. The lazily
		/// created group goes into its Pages, and pinned items are marked IsChanged before
		/// UpdateItems.
		/// </summary>
		private void SyncFolderItems(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<FolderItem> records,
			string setName
		){
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FolderItem>( this.SyncFolderItems ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2>();
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2.Create( true );
				item.Entity = d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				if( FileRecordWriter.ActiveGroup == null ){
					FileRecordWriter.ActiveGroup = new GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemsViewModel();
					FileRecordWriter.Pages.Add( FileRecordWriter.ActiveGroup );
				}
				FileRecordWriter.AddItems( items.ToArray() );
				items.Clear();
			}
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2( d );
				item.IsChanged = true;
				// The static AnyChanged flag is set for every pinned record and is not cleared in
				// this class.
				GarreLix.FileSystem.UI.FileSystemVShellDB.ListItem2.AnyChanged = true;
				items.Add( item );
				
			}
			if( items.Count > 0 )
			FileRecordWriter.UpdateItems( items.ToArray() );
		}
		/// <summary>
		/// Applies the same add-if-absent-or-deleted rule as SyncFileRecords, checked against
		/// FileEntry14Set and reported through FolderEntryWriter.NotifyItemsChanged.
		/// </summary>
		private void SyncFolderRecords(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> records,
			string setName
		){
			if(!this.Dispatcher.CheckAccess()){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14>(this.SyncFolderRecords), sender, records, setName);
				return;
			}

			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();

			foreach(var record in records){	
				var existing = DataContext.FileEntry14Set.SingleOrDefault( d => d.Id == record.Id );
				
				if( existing == null || (bool) existing.IsDeleted ){		
					var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6( record );
					items.Add( item );				
					DataContext.AddFileEntry14( record );
				}			
			}
			if( items.Count > 0 )
			FolderEntryWriter.NotifyItemsChanged( items.ToArray() );
		}

		/// <summary>
		/// This empty handler has the ref signature, so replacement lists for this record type have
		/// no effect here.
		/// </summary>
		private void OnFolderRecordsReplaced(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry14> records,
			string setName
		){
		}
		/// <summary>
		/// Splits FolderEntry records in two passes. Unpinned ones go to a FileListModel3 group in
		/// FolderEntryWriter.Groups, and pinned ones are marked IsDirty and sent with
		/// NotifyItemsChanged.
		/// </summary>
		private void SyncFolderEntries(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<FolderEntry> records,
			string setName
		){
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<FolderEntry>( this.SyncFolderEntries ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6>();
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6.Create( true );
				item.Entity = d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				if( FolderEntryWriter.ActiveGroup == null ){
					FolderEntryWriter.ActiveGroup = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListModel3();
					FolderEntryWriter.Groups.Add( FolderEntryWriter.ActiveGroup );
				}
				FolderEntryWriter.AddItems( items.ToArray() );
				items.Clear();
			}
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6( d );
				item.IsDirty = true;
				// IsGlobalDirty is static on FileItem6, so it is shared with the FileItem6 items
				// built in SyncFolderRecords.
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem6.IsGlobalDirty = true;
				items.Add( item );
				
			}
			if( items.Count > 0 )
			FolderEntryWriter.NotifyItemsChanged( items.ToArray() );
		}
		/// <summary>
		/// Applies the add-if-absent-or-deleted rule to ForeignRecord, keyed by Id in
		/// ForeignRecordSet; new items are reported to ShareRecordWriter.
		/// </summary>
		private void SyncShareRecords(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord> records,
			string setName
		){
			if(!this.Dispatcher.CheckAccess()){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord>(this.SyncShareRecords), sender, records, setName);
				return;
			}

			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2>();

			foreach(var record in records){	
				var existing = DataContext.ForeignRecordSet.SingleOrDefault( d => d.Id == record.Id );
				
				if( existing == null || (bool) existing.IsDeleted ){		
					var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2( record );
					items.Add( item );				
					DataContext.AddForeignRecord( record );
				}			
			}
			if( items.Count > 0 )
			ShareRecordWriter.NotifyItemsChanged( items.ToArray() );
		}

		/// <summary>
		/// Empty handler with the ref signature; it has no effect.
		/// </summary>
		private void OnShareRecordsReplaced(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ForeignRecord> records,
			string setName
		){
		}
		/// <summary>
		/// Splits FileRecord28 records in two passes. Here the lazily created group is held in
		/// CurrentPage rather than ActiveGroup, and pinned items are marked IsDirty and set the
		/// static AnyDirty flag.
		/// </summary>
		private void SyncShareItems(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28> records,
			string setName
		){
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord28>( this.SyncShareItems ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2>();
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2.Create( true );
				item.Entity = d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				if( ShareRecordWriter.CurrentPage == null ){
					ShareRecordWriter.CurrentPage = new GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList7();
					ShareRecordWriter.Groups.Add( ShareRecordWriter.CurrentPage );
				}
				ShareRecordWriter.AddItems( items.ToArray() );
				items.Clear();
			}
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2( d );
				item.IsDirty = true;
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileItem2.AnyDirty = true;
				items.Add( item );
				
			}
			if( items.Count > 0 )
			ShareRecordWriter.NotifyItemsChanged( items.ToArray() );
		}
		/// <summary>
		/// Splits LinkItem2 records in two passes, wrapping them as Candidate with the record
		/// stored in BackingEntity; pinned ones are marked IsFlagged.
		/// </summary>
		private void SyncLinkItems(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem2> records,
			string setName
		){
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.LinkItem2>( this.SyncLinkItems ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.Candidate>();
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.Candidate.Create( true );
				item.BackingEntity = d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				// The group is created on LinkItemRoot, while the items themselves are passed to
				// LinkRecordWriter below.
				if( LinkItemRoot.ActiveGroup == null ){
					LinkItemRoot.ActiveGroup = new GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList15();
					LinkItemRoot.Groups.Add( LinkItemRoot.ActiveGroup );
				}
				LinkRecordWriter.AddItems( items.ToArray() );
				items.Clear();
			}
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.Candidate( d );
				item.IsFlagged = true;
				GarreLix.FileSystem.UI.FileSystemVShellDB.Candidate.AnyFlagged = true;
				items.Add( item );
				
			}
			if( items.Count > 0 )
			LinkRecordWriter.NotifyItemsChanged( items.ToArray() );
		}
		/// <summary>
		/// Applies the add-if-absent-or-deleted rule to ApplicationRecord2. The resulting
		/// FileEntry6 items go to TagRecordWriter.NotifyChanged, the same writer and method
		/// SyncTagItems uses for its pinned FileEntry6 items.
		/// </summary>
		private void SyncLinkRecords(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2> records,
			string setName
		){
			if(!this.Dispatcher.CheckAccess()){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2>(this.SyncLinkRecords), sender, records, setName);
				return;
			}

			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6>();

			foreach(var record in records){	
				var existing = DataContext.ApplicationRecord2Set.SingleOrDefault( d => d.Id == record.Id );
				
				if( existing == null || (bool) existing.IsDeleted ){		
					var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6( record );
					items.Add( item );				
					DataContext.AddApplicationRecord2( record );
				}			
			}
			if( items.Count > 0 )
			TagRecordWriter.NotifyChanged( items.ToArray() );
		}

		/// <summary>
		/// Empty handler with the ref signature; it has no effect.
		/// </summary>
		private void OnLinkRecordsReplaced(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.ApplicationRecord2> records,
			string setName
		){
		}
		/// <summary>
		/// Splits DirectoryRecord records in two passes, wrapping them as FileEntry6. Unpinned ones
		/// go through AddEntries and pinned ones are marked IsEntityChanged.
		/// </summary>
		private void SyncTagItems(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord> records,
			string setName
		){
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.DirectoryRecord>( this.SyncTagItems ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6>();
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6.Create( true );
				item.Entity = d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				if( TagRecordWriter.ActiveGroup == null ){
					TagRecordWriter.ActiveGroup = new GarreLix.FileSystem.UI.FileSystemVShellDB.SortableItemList20();
					TagRecordWriter.Groups.Add( TagRecordWriter.ActiveGroup );
				}
				TagRecordWriter.AddEntries( items.ToArray() );
				items.Clear();
			}
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6( d );
				item.IsEntityChanged = true;
				// HasAnyEntityDataChanged is static on FileEntry6, so it is shared with the
				// FileEntry6 items built in SyncLinkRecords.
				GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry6.HasAnyEntityDataChanged = true;
				items.Add( item );
				
			}
			if( items.Count > 0 )
			TagRecordWriter.NotifyChanged( items.ToArray() );
		}
		/// <summary>
		/// Unlike the other Records methods, the presence check uses a TryGetValue lookup on
		/// AgentRecordIndex by RecordKey instead of scanning a set by Id.
		/// </summary>
		private void SyncTagRecords(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord> records,
			string setName
		){
			if(!this.Dispatcher.CheckAccess()){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord>(this.SyncTagRecords), sender, records, setName);
				return;
			}

			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.TagEntryDto>();

			foreach(var record in records){	
			// When AgentRecordSet is null, every record is skipped and nothing is notified; the
			// test reads the set, while the lookup below reads AgentRecordIndex.
			if( DataContext.AgentRecordSet != null){
			
				GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord existing;
				// A missing key and a deleted entry both lead to a new TagEntryDto and a call to
				// AddAgentRecord.
				if( !DataContext.AgentRecordIndex.TryGetValue( record.RecordKey, out existing ) || (bool) existing.IsDeleted ){		
					var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.TagEntryDto( record );
					items.Add( item );				
					DataContext.AddAgentRecord( record );
				}
			}		
			}
			if( items.Count > 0 )
			TagEntryWriter.NotifyItemsChanged( items.ToArray() );
		}

		/// <summary>
		/// Empty handler with the ref signature; it has no effect.
		/// </summary>
		private void OnTagRecordsReplaced(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			ref System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AgentRecord> records,
			string setName
		){
		}
		/// <summary>
		/// Splits AccessRole records in two passes. Unpinned ones are placed in Data of a
		/// Create(true) TagEntryDto, and pinned ones are flagged and set the static AnyFlagged.
		/// Both passes feed TagEntryWriter, which SyncTagRecords also notifies.
		/// </summary>
		private void SyncTagEntries(
			GarreLix.FileSystem.Data.FileSystemVShellDB.RecordBase sender,			
			System.Collections.Generic.List<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole> records,
			string setName
		){
			if( !this.Dispatcher.CheckAccess() ){
				this.Dispatcher.Invoke( new GarreLix.FileSystem.UI.FileSystemVShellDB.ListLoadedHandler<GarreLix.FileSystem.Data.FileSystemVShellDB.AccessRole>( this.SyncTagEntries ), sender, records, setName );
				return;
			}
			var items = new System.Collections.Generic.List<GarreLix.FileSystem.UI.FileSystemVShellDB.TagEntryDto>();
			foreach( var d in records.Where( d => !d.IsPinned ) ){
				var item = GarreLix.FileSystem.UI.FileSystemVShellDB.TagEntryDto.Create( true );
				item.Data = d;
				items.Add( item );
				
			}
			if( items.Count > 0 ){
				if( TagEntryWriter.ActiveGroup == null ){
					TagEntryWriter.ActiveGroup = new GarreLix.FileSystem.UI.FileSystemVShellDB.SortableFileList2();
					TagEntryWriter.Groups.Add( TagEntryWriter.ActiveGroup );
				}
				TagEntryWriter.AddItems( items.ToArray() );
				items.Clear();
			}
			foreach( var d in records.Where( d => d.IsPinned ) ){
				var item = new GarreLix.FileSystem.UI.FileSystemVShellDB.TagEntryDto( d );
				item.IsFlagged = true;
				GarreLix.FileSystem.UI.FileSystemVShellDB.TagEntryDto.AnyFlagged = true;
				items.Add( item );
				
			}
			if( items.Count > 0 )
			TagEntryWriter.NotifyItemsChanged( items.ToArray() );
		}
	}
}
