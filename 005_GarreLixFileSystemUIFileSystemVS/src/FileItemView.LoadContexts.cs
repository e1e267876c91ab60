/*
 * Holds the helper objects FileItemView uses to change its current item and to run its paged
 * loads. The four setters each compare one property of Owner.currentItem with a stored value. When
 * they differ, the setter writes the value, sets Owner.hasChanges and sets the static
 * FileItemView.suppressNotifications flag. The twelve load contexts each expect their fields to be
 * set before Execute runs. Execute takes a lock on Owner and either finishes at once through the
 * matching EndLoad method, or builds a new paging object on the UI dispatcher, applies the page
 * values and binds it to a collection read from Owner.DataContext. OnCompleted later forwards the
 * real async result to the same EndLoad method unless Execute already finished.
 */
#pragma warning disable 1591

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Linq.Expressions;
	using System.ComponentModel;
	using System;

	public partial class FileItemView : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		private sealed partial class TextHolder
		{
			/// <summary>
			/// Writes the holder's value into currentItem.Owner. The argument v plays no part; the
			/// comparison and the write use only the value and Owner the holder already has.
			/// </summary>
			public void SetText(object v)
			{
															// The write and both flags are skipped when the
															// value matches, so setting the same value again
															// does not mark the view as changed.
															if ((Owner.currentItem.Owner != value))
				{
					Owner.currentItem.Owner = value;
					Owner.hasChanges = true;
					// suppressNotifications is reached through the type name, so it is static and
					// shared by every FileItemView, not just Owner.
					FileItemView.suppressNotifications = true;
				}
			}
		}
		
		/// <summary>
		/// Sets the read-only flag from the nullable value. Here null counts as a distinct value, so null
		/// to false is a change; the record's column (FileRecordBase2.IsReadOnly) holds no null, so writing
		/// null throws.
		/// </summary>
		private sealed class NullableFlagSetter
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public bool? value;
public NullableFlagSetter()
{}
			/// <summary>
			/// Owner and value must be assigned before this runs; the argument v is not read.
			/// </summary>
			public void SetFlag(object v)
			{
															// Compares the stored flag and the new value as
															// nullables: a difference in HasValue, or two
															// present values that differ, counts as a change.
															// For example, stored true and new true writes
															// nothing, while stored true and new false writes
															// false.
															if (((((bool?)Owner.currentItem.IsReadOnly).HasValue != value.HasValue) || 
               (value.HasValue && (Owner.currentItem.IsReadOnly != value.Value))))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)Owner.currentItem).IsReadOnly = (bool)value;
					// hasChanges is set only after the write succeeds, so a throwing write leaves
					// both flags untouched.
					Owner.hasChanges = true;
					FileItemView.suppressNotifications = true;
				}
			}
		}
		
		/// <summary>
		/// Sets the hidden flag of the current item from a nullable value. Unlike the read-only
		/// flag, the record's IsHidden is itself nullable, so null is stored as null and no cast is
		/// needed.
		/// </summary>
		private sealed class OptionalFlagSetter
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public bool? value;
public OptionalFlagSetter()
{}
			/// <summary>
			/// Reads only the Owner and value fields; v is ignored.
			/// </summary>
			public void SetOptionalFlag(object v)
			{
															// Two nulls count as equal and two present values
															// are compared by value. For example, null against
															// false is a change and writes false, null against
															// null writes nothing, and true against true writes
															// nothing. The check on the Value of IsHidden only
															// runs once HasValue matches and value has a value,
															// so it cannot throw.
															if (((Owner.currentItem.IsHidden.HasValue != value.HasValue) || 
               (value.HasValue && (Owner.currentItem.IsHidden.Value != value.Value))))
				{
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecordBase2)Owner.currentItem).IsHidden = value;
					Owner.hasChanges = true;
					FileItemView.suppressNotifications = true;
				}
			}
		}
		
		/// <summary>
		/// Writes the stored string into the current item's Checksum when it differs.
		/// </summary>
		private sealed class LabelPropertySetter
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public string value;
public LabelPropertySetter()
{}
			/// <summary>
			/// Uses the value field set on the object beforehand, not the argument.
			/// </summary>
			public void SetLabel(object v)
			{
															// String inequality compares contents, so an equal
															// but separate string is no change, while null and
															// an empty string count as different and cause a
															// write.
															if ((Owner.currentItem.Checksum != value))
				{
					Owner.currentItem.Checksum = value;
					Owner.hasChanges = true;
					FileItemView.suppressNotifications = true;
				}
			}
		}
		
		/// <summary>
		/// Carries the inputs of one paged file-id load so that Execute and OnCompleted, which may
		/// run at different times, see the same Owner, paging values, callback and state.
		/// </summary>
		private sealed class FirstLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public FirstLoadContext()
{}
			/// <summary>
			/// Set only on the early-finish path, so that OnCompleted does not call EndLoadItems a
			/// second time for the same load.
			/// </summary>
			bool itemsSkipped;
			/// <summary>
			/// Either finishes immediately, or rebuilds fileIdsCache as a BackupPageView and binds
			/// it to the DataContext's FileIds. All of this happens while holding the lock on
			/// Owner.
			/// </summary>
			public void Execute()
			{
															// The done flag is cleared before the lock is taken.
															// The early-finish branch below therefore runs only
															// if the flag is set to true again between this line
															// and the check made under the lock.
															Owner.itemsLoadDone = false;
				var lockTaken = false;
				
              
              try{
              // The ref overload of Monitor.Enter sets lockTaken only if the lock was really
              // acquired, so the finally block releases Owner only in that case.
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
// When the load is already marked done, the fresh paging object is not built. The caller instead
// gets a result that is already complete.
if (Owner.itemsLoadDone)
				{
					// A CompletedAsyncResult carries the caller's StateObject as AsyncState, so
					// the callback can match it to its request just as it would a real async
					// result.
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					itemsSkipped = true;
					// EndLoadItems is called while the lock on Owner is still held, so whatever it
					// does, including running Callback, happens inside the lock.
					Owner.EndLoadItems(result, Callback);
					
                    return;
				}
else
{
				// Dispatcher.Invoke blocks until the delegate has run on the dispatcher's thread.
				// The new fileIdsCache is therefore in place before the lines below read it.
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.fileIdsCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.BackupPageView();
				}));
				// The cache has just been created, so this compares against its starting value.
				// PageIndex goes to both VisiblePageCount and PagesPerFetch. For example,
				// PageIndex 3 sets both to 3, while a PageIndex already equal to VisiblePageCount
				// changes neither.
				if (!(Owner.fileIdsCache.VisiblePageCount == PageIndex))
				{
					Owner.fileIdsCache.VisiblePageCount = PageIndex;
					Owner.fileIdsCache.PagesPerFetch = PageIndex;
				}
				
				// PageSize is stored as CurrentPageIndex, and only when it differs. For example,
				// PageSize 20 sets CurrentPageIndex to 20.
				if (!(Owner.fileIdsCache.CurrentPageIndex == PageSize))
					Owner.fileIdsCache.CurrentPageIndex = PageSize;
				
				// The static FileSystemSyncView.IsInitialized decides how DataContext is cast.
				// When it is false, DataContext is treated as an AccessKeyEntry and the records go
				// to FileRecords. When it is true, DataContext is treated as a FileSystemItem and
				// the records go to BackupRecords. If DataContext is not of the chosen type, the
				// cast throws InvalidCastException.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					// On refresh, FileIdsLoaded is cleared before FileIds is read, so the read
					// happens with the entry marked as not loaded.
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).FileIdsLoaded = false;
					Owner.fileIdsCache.FileRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).FileIds;
				}
				else
			{
				// On this path, refresh sets FileIdsStale instead of clearing a loaded flag, again
				// before FileIds is read.
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).FileIdsStale = true;
				Owner.fileIdsCache.BackupRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).FileIds;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Called with the result of the real async work. It passes that result on only when
			/// Execute did not already finish early, so EndLoadItems runs once per context.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!itemsSkipped) Owner.EndLoadItems(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Follows the same pattern for the Backups collection. It uses a FileListView10 stored in
		/// commentsLoader, and its done flag, skip flag and EndLoadComments method are its own.
		/// </summary>
		private sealed class CommentsLoadState
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public CommentsLoadState()
{}
			bool commentsSkipped;
			public void Execute()
			{
															Owner.commentsLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
// Already done: Execute completes through EndLoadComments with a ready-made result and returns
// without building a new loader.
if (Owner.commentsLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					commentsSkipped = true;
					Owner.EndLoadComments(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.commentsLoader = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView10();
				}));
				// PageIndex sets both VisiblePageCount and PageWindowSize here. Unlike the file-id
				// load, PageSize is written to the loader's own PageSize.
				if (!(Owner.commentsLoader.VisiblePageCount == PageIndex))
				{
					Owner.commentsLoader.VisiblePageCount = PageIndex;
					Owner.commentsLoader.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.commentsLoader.PageSize == PageSize))
					Owner.commentsLoader.PageSize = PageSize;
				
				// With the view not initialized, Backups from the AccessKeyEntry goes to Records.
				// Otherwise, Backups from the FileSystemItem goes to ItemRecords. On refresh, both
				// paths set BackupsStale to true rather than clearing a loaded flag.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).BackupsStale = true;
					Owner.commentsLoader.Records = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Backups;
				}
				else
			{
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).BackupsStale = true;
				Owner.commentsLoader.ItemRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).Backups;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// EndLoadComments gets the real result only when commentsSkipped is false, so the
			/// early result and the real one are never both delivered.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!commentsSkipped) Owner.EndLoadComments(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Pages collection into a fresh BackupPageView in pagesLoader. The paging fields
		/// are handled as in the file-id load: PageIndex to VisiblePageCount and PagesPerFetch, and
		/// PageSize to CurrentPageIndex.
		/// </summary>
		private sealed class PagesLoadState
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public PagesLoadState()
{}
			bool pagesSkipped;
			public void Execute()
			{
															Owner.pagesLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
// A done flag that is set again before this check ends the call through EndLoadPages, and
// pagesSkipped then keeps OnCompleted from repeating it.
if (Owner.pagesLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					pagesSkipped = true;
					Owner.EndLoadPages(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.pagesLoader = new GarreLix.FileSystem.UI.FileSystemVShellDB.BackupPageView();
				}));
				if (!(Owner.pagesLoader.VisiblePageCount == PageIndex))
				{
					Owner.pagesLoader.VisiblePageCount = PageIndex;
					Owner.pagesLoader.PagesPerFetch = PageIndex;
				}
				
				if (!(Owner.pagesLoader.CurrentPageIndex == PageSize))
					Owner.pagesLoader.CurrentPageIndex = PageSize;
				
				// On refresh, the AccessKeyEntry path clears PagesLoaded and the FileSystemItem
				// path sets PagesStale, both before Pages is read into FileRecords or
				// BackupRecords.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).PagesLoaded = false;
					Owner.pagesLoader.FileRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Pages;
				}
				else
			{
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).PagesStale = true;
				Owner.pagesLoader.BackupRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).Pages;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Passes the async result to EndLoadPages unless Execute already completed the call
			/// itself.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!pagesSkipped) Owner.EndLoadPages(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Links collection into a new FileLinkList held in linksCache. Its finish method
		/// is EndLoadTags and its done flag is tagsLoadDone.
		/// </summary>
		private sealed class FourthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public FourthLoadContext()
{}
			bool tagsSkipped;
			public void Execute()
			{
															Owner.tagsLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.tagsLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					tagsSkipped = true;
					Owner.EndLoadTags(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.linksCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileLinkList();
				}));
				// For example, PageIndex 5 and PageSize 50 give VisiblePageCount 5, PageWindowSize
				// 5 and PageSize 50. Each value is written only if the fresh list does not already
				// hold it.
				if (!(Owner.linksCache.VisiblePageCount == PageIndex))
				{
					Owner.linksCache.VisiblePageCount = PageIndex;
					Owner.linksCache.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.linksCache.PageSize == PageSize))
					Owner.linksCache.PageSize = PageSize;
				
				// On refresh, the AccessKeyEntry branch clears LinksLoaded and the FileSystemItem
				// branch sets LinksStale. Links then goes to Records or ItemRecords respectively.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).LinksLoaded = false;
					Owner.linksCache.Records = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Links;
				}
				else
			{
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).LinksStale = true;
				Owner.linksCache.ItemRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).Links;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Skipped when Execute already ended the load, so EndLoadTags is not reached twice.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!tagsSkipped) Owner.EndLoadTags(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Entries collection into an EntryQueryView held in statusesLoader, finishing
		/// through EndLoadStatuses.
		/// </summary>
		private sealed class FifthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public FifthLoadContext()
{}
			bool statusesSkipped;
			public void Execute()
			{
															Owner.statusesLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.statusesLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					statusesSkipped = true;
					Owner.EndLoadStatuses(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.statusesLoader = new GarreLix.FileSystem.UI.FileSystemVShellDB.EntryQueryView();
				}));
				// PageIndex sets VisiblePageCount and PageWindowSize, and PageSize goes to
				// CurrentPageIndex, not to a PageSize property.
				if (!(Owner.statusesLoader.VisiblePageCount == PageIndex))
				{
					Owner.statusesLoader.VisiblePageCount = PageIndex;
					Owner.statusesLoader.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.statusesLoader.CurrentPageIndex == PageSize))
					Owner.statusesLoader.CurrentPageIndex = PageSize;
				
				// Both branches mark Entries stale on refresh: on the AccessKeyEntry when the view
				// is not initialized, and on the FileSystemItem when it is. The collection then
				// goes to Records or ItemRecords.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).EntriesStale = true;
					Owner.statusesLoader.Records = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Entries;
				}
				else
			{
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).EntriesStale = true;
				Owner.statusesLoader.ItemRecords = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).Entries;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Sends the real result to EndLoadStatuses only when statusesSkipped is false.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!statusesSkipped) Owner.EndLoadStatuses(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the DataStreams collection into a FileNodeDataStream held in dataStreamsCache,
		/// finishing through EndLoadDataStreams.
		/// </summary>
		private sealed class SixthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public SixthLoadContext()
{}
			bool dataStreamsSkipped;
			public void Execute()
			{
															Owner.dataStreamsLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.dataStreamsLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					dataStreamsSkipped = true;
					Owner.EndLoadDataStreams(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.dataStreamsCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNodeDataStream();
				}));
				// PageIndex sets both PreloadPages and MaxFetchPages. For example, PageIndex 2
				// gives 2 for each, and PageSize goes to CurrentPageIndex.
				if (!(Owner.dataStreamsCache.PreloadPages == PageIndex))
				{
					Owner.dataStreamsCache.PreloadPages = PageIndex;
					Owner.dataStreamsCache.MaxFetchPages = PageIndex;
				}
				
				if (!(Owner.dataStreamsCache.CurrentPageIndex == PageSize))
					Owner.dataStreamsCache.CurrentPageIndex = PageSize;
				
				// The AccessKeyEntry path clears DataStreamsLoaded on refresh and fills
				// NodeSource. The FileSystemItem path sets DataStreamsStale and fills
				// StreamSource.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).DataStreamsLoaded = false;
					Owner.dataStreamsCache.NodeSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).DataStreams;
				}
				else
			{
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).DataStreamsStale = true;
				Owner.dataStreamsCache.StreamSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).DataStreams;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Skipped when Execute already delivered an early result through EndLoadDataStreams.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!dataStreamsSkipped) Owner.EndLoadDataStreams(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Notes collection into a FileNoteViewModel held in notesCache, finishing
		/// through EndLoadNotes.
		/// </summary>
		private sealed class SeventhLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public SeventhLoadContext()
{}
			bool notesSkipped;
			public void Execute()
			{
															Owner.notesLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.notesLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					notesSkipped = true;
					Owner.EndLoadNotes(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.notesCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileNoteViewModel();
				}));
				// PageIndex sets CurrentPageIndex3 and PageWindowSize, while PageSize sets
				// CurrentPageIndex, each only when different.
				if (!(Owner.notesCache.CurrentPageIndex3 == PageIndex))
				{
					Owner.notesCache.CurrentPageIndex3 = PageIndex;
					Owner.notesCache.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.notesCache.CurrentPageIndex == PageSize))
					Owner.notesCache.CurrentPageIndex = PageSize;
				
				// On refresh, one path clears NotesLoaded and the other sets NotesStale. Notes
				// then fills FileDataItems from the AccessKeyEntry or NoteDataItems from the
				// FileSystemItem.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).NotesLoaded = false;
					Owner.notesCache.FileDataItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Notes;
				}
				else
			{
				if (Refresh)
					((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).NotesStale = true;
				Owner.notesCache.NoteDataItems = ((GarreLix.FileSystem.Data.FileSystemVShellDB.FileSystemItem)(Owner.DataContext)).Notes;
			}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Forwards to EndLoadNotes unless notesSkipped shows that the call has already ended.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!notesSkipped) Owner.EndLoadNotes(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Applications collection into a FileQueryView held in applicationsCache,
		/// finishing through EndLoadApplications.
		/// </summary>
		private sealed class EighthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public EighthLoadContext()
{}
			bool applicationsSkipped;
			public void Execute()
			{
															Owner.applicationsLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.applicationsLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					applicationsSkipped = true;
					Owner.EndLoadApplications(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.applicationsCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileQueryView();
				}));
				if (!(Owner.applicationsCache.VisiblePageCount == PageIndex))
				{
					Owner.applicationsCache.VisiblePageCount = PageIndex;
					Owner.applicationsCache.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.applicationsCache.PageSize == PageSize))
					Owner.applicationsCache.PageSize = PageSize;
				
				// Only the AccessKeyEntry case assigns records. When
				// FileSystemSyncView.IsInitialized is true, the new FileQueryView keeps its paging
				// values but receives no collection from this code.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).ApplicationsLoaded = false;
					Owner.applicationsCache.Records = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Applications;
				}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Passes the real result to EndLoadApplications when Execute did not end early.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!applicationsSkipped) Owner.EndLoadApplications(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Browseables collection into a FileColumns held in browseablesCache, finishing
		/// through EndLoadBrowseables.
		/// </summary>
		private sealed class NinthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public NinthLoadContext()
{}
			bool browseablesSkipped;
			public void Execute()
			{
															Owner.browseablesLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.browseablesLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					browseablesSkipped = true;
					Owner.EndLoadBrowseables(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.browseablesCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileColumns();
				}));
				if (!(Owner.browseablesCache.VisiblePageCount == PageIndex))
				{
					Owner.browseablesCache.VisiblePageCount = PageIndex;
					Owner.browseablesCache.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.browseablesCache.PageSize == PageSize))
					Owner.browseablesCache.PageSize = PageSize;
				
				// As with the applications load, records are bound only when the view is not
				// initialized. A refresh first clears BrowseablesLoaded on the AccessKeyEntry.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).BrowseablesLoaded = false;
					Owner.browseablesCache.Records = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Browseables;
				}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!browseablesSkipped) Owner.EndLoadBrowseables(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Images collection into a FileListView17 held in imagesCache, finishing through
		/// EndLoadImages.
		/// </summary>
		private sealed class TenthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public TenthLoadContext()
{}
			bool imagesSkipped;
			public void Execute()
			{
															Owner.imagesLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.imagesLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					imagesSkipped = true;
					Owner.EndLoadImages(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.imagesCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView17();
				}));
				// PageIndex goes to VisiblePageCount and PageWindow, and PageSize to
				// CurrentPageIndex.
				if (!(Owner.imagesCache.VisiblePageCount == PageIndex))
				{
					Owner.imagesCache.VisiblePageCount = PageIndex;
					Owner.imagesCache.PageWindow = PageIndex;
				}
				
				if (!(Owner.imagesCache.CurrentPageIndex == PageSize))
					Owner.imagesCache.CurrentPageIndex = PageSize;
				
				// Images are assigned to Entries only from an AccessKeyEntry, after ImagesLoaded
				// is cleared on refresh. When the view is initialized, no source is set.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).ImagesLoaded = false;
					Owner.imagesCache.Entries = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Images;
				}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!imagesSkipped) Owner.EndLoadImages(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the MediaStreams collection into a FileListView9 held in mediaStreamsCache,
		/// finishing through EndLoadMediaStreams.
		/// </summary>
		private sealed class EleventhLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public EleventhLoadContext()
{}
			bool mediaStreamsSkipped;
			public void Execute()
			{
															Owner.mediaStreamsLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.mediaStreamsLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					mediaStreamsSkipped = true;
					Owner.EndLoadMediaStreams(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.mediaStreamsCache = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView9();
				}));
				if (!(Owner.mediaStreamsCache.VisiblePageCount == PageIndex))
				{
					Owner.mediaStreamsCache.VisiblePageCount = PageIndex;
					Owner.mediaStreamsCache.PageWindowSize = PageIndex;
				}
				
				if (!(Owner.mediaStreamsCache.PageSize == PageSize))
					Owner.mediaStreamsCache.PageSize = PageSize;
				
				// MediaStreams is bound to FileMetadata only when the view is not initialized,
				// after MediaStreamsLoaded is cleared on refresh.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).MediaStreamsLoaded = false;
					Owner.mediaStreamsCache.FileMetadata = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).MediaStreams;
				}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!mediaStreamsSkipped) Owner.EndLoadMediaStreams(ar, Callback);
                
			}
}
		
		/// <summary>
		/// Loads the Histories collection into a FileListView16 held in historiesLoader, finishing
		/// through EndLoadHistories.
		/// </summary>
		private sealed class TwelfthLoadContext
		{
			public GarreLix.FileSystem.UI.FileSystemVShellDB.FileItemView Owner;
			public int PageIndex;
			public int PageSize;
			public bool Refresh;
			public System.Windows.Threading.Dispatcher UiDispatcher;
			public System.AsyncCallback Callback;
			public object StateObject;
public TwelfthLoadContext()
{}
			bool historiesSkipped;
			public void Execute()
			{
															Owner.historiesLoadDone = false;
				var lockTaken = false;
				
              
              try{
              System.Threading.Monitor.Enter(Owner, ref lockTaken);
              try
              {
if (Owner.historiesLoadDone)
				{
					var result = new GarreLix.FileSystem.UI.FileSystemVShellDB.CompletedAsyncResult();
					result.AsyncState = StateObject;
					historiesSkipped = true;
					Owner.EndLoadHistories(result, Callback);
					
                    return;
				}
else
{
				UiDispatcher.Invoke(new System.Action(()=>{
                Owner.historiesLoader = new GarreLix.FileSystem.UI.FileSystemVShellDB.FileListView16();
				}));
				// PageIndex sets PagingThreshold and PagingStep here. For example, PageIndex 4
				// gives both the value 4, and PageSize goes to CurrentPageIndex.
				if (!(Owner.historiesLoader.PagingThreshold == PageIndex))
				{
					Owner.historiesLoader.PagingThreshold = PageIndex;
					Owner.historiesLoader.PagingStep = PageIndex;
				}
				
				if (!(Owner.historiesLoader.CurrentPageIndex == PageSize))
					Owner.historiesLoader.CurrentPageIndex = PageSize;
				
				// Histories goes to Records only from an AccessKeyEntry, after HistoriesLoaded is
				// cleared on refresh. There is no branch for the initialized case.
				if (!GarreLix.FileSystem.UI.FileSystemVShellDB.FileSystemSyncView.IsInitialized)
				{
					if (Refresh)
						((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).HistoriesLoaded = false;
					Owner.historiesLoader.Records = ((GarreLix.FileSystem.Data.FileSystemVShellDB.AccessKeyEntry)(Owner.DataContext)).Histories;
				}
}
              }finally {if(lockTaken) System.Threading.Monitor.Exit(Owner);}}catch{throw;}
			}
			
			/// <summary>
			/// Sends the result to EndLoadHistories only when Execute did not already finish with a
			/// CompletedAsyncResult.
			/// </summary>
			public void OnCompleted(System.IAsyncResult ar)
			{
				
                if (!historiesSkipped) Owner.EndLoadHistories(ar, Callback);
                
			}
}
	}
}
#pragma warning restore 1591
