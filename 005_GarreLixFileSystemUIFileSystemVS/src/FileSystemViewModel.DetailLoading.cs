/*
 * Lazily builds and reloads a set of paged list caches on the view model, each filled from the
 * CacheItem's ExtFolderFileNodes filtered to one record type. Most caches follow one shape: a
 * property whose getter loads synchronously when its field is null and whose setter only clears
 * it, a parameterless loader that takes paging from Page.CurrentFolder or falls back to 20 and 50,
 * a loader that creates or updates the cache and calls Reload, and a Begin/End pair that runs that
 * loader on a thread-pool delegate call and finishes on a WPF dispatcher. Every Begin overload
 * that takes paging values stores its dispatcher in one shared field, which the End methods read,
 * and each End method sets its own refreshed flag. The last property hands its load to
 * UpdatePageState instead.
 */
using System;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel : global::System.Windows.DependencyObject,
		IDocumentEntity,
		global::System.ComponentModel.INotifyPropertyChanging,
		global::System.ComponentModel.INotifyPropertyChanged
	{

		/// <summary>
		/// Builds or updates the FileListControl2 held in cache and reloads it. With Refresh false,
		/// an existing cache is left untouched, so only the first call does work; with Refresh
		/// true, paging and rows are reapplied every time. Example: start 20 and length 50 on a new
		/// cache set PageOffset and PageSpan to 20 and CurrentPageIndex to 50, and then Reload
		/// runs.
		/// </summary>
		public void RefreshCache( int start, int length, bool Refresh )
		{
			if ( !Refresh && cache != null) return;
			if ( cache == null ) cache = new FileListControl2();
			// PageOffset and PageSpan both receive start, but only when PageOffset differs, so an
			// unchanged start leaves PageSpan as it was.
			if ( cache.PageOffset != start ) {
				cache.PageOffset = start;
				cache.PageSpan = start;
			}
			// The length argument goes into CurrentPageIndex, not into a count property, and it is
			// written only when the value changes.
			if ( cache.CurrentPageIndex != length ) cache.CurrentPageIndex = length;
			// Before FileSystemSyncView reports initialization, the rows are not reassigned, and
			// the cache keeps whatever it already held.
			if ( FileSystemSyncView.IsInitialized ) {
				// Keeps only the nodes that are FileRecord23 and casts them, the same elements
				// OfType would give. The query is deferred, so it is evaluated when the cache
				// enumerates it. Source must be a CacheItem here; otherwise the as-cast yields
				// null and the member access throws NullReferenceException.
				cache.RecordRows = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is FileRecord23 ).Select( d => d as FileRecord23 );
			}
			// Reload runs on the calling thread. From BeginRefresh, that is a thread-pool thread,
			// and EndRefresh reloads again on the dispatcher.
			cache.Reload();
		}

		/// <summary>
		/// Uses the current folder's StartIndex and CurrentPageIndex as start and length, or 20 and
		/// 50 when Page or its CurrentFolder is null. Refresh is false, so an existing cache
		/// completes at once without reloading.
		/// </summary>
		public System.IAsyncResult BeginRefresh( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginRefresh( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginRefresh( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// Runs RefreshCache on a pool thread through the delegate's BeginInvoke and finishes
		/// through EndRefresh. The returned IAsyncResult belongs to that delegate call, or is null
		/// when the cached shortcut is taken, so callers must not rely on getting a handle.
		/// </summary>
		public System.IAsyncResult BeginRefresh( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			// When a cache exists and no refresh is forced, the callback runs synchronously on the
			// caller's thread with a CompletedAsyncResult carrying state, and no work is queued.
			if ( !Refresh && cache != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			// This shared field is read by EndRefresh and by every other End method. A later Begin
			// call with another dispatcher replaces it for any load that is still running.
			this.dispatcher = dispatcher;
			// The background load passes true, so the cache is rebuilt; the cached case was
			// already handled above.
			Action action = new Action( () => RefreshCache( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				// EndInvoke on the same delegate completes the call and rethrows any exception
				// thrown by RefreshCache.
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				// Reached only after a successful load. It runs on the pool thread, and EndRefresh
				// moves itself to the dispatcher.
				EndRefresh( iar, callback ); } );
			// Passing state here makes it the AsyncState of the result that reaches the caller's
			// callback.
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// Marks cacheRefreshed, then reloads the cache and calls the caller's callback with the
		/// original result, both on the dispatcher thread.
		/// </summary>
		public void EndRefresh( IAsyncResult result, AsyncCallback callback )
		{
			// Set before the thread check, so a marshalled call sets it once on the pool thread
			// and again on the dispatcher thread.
			cacheRefreshed = true;
			// Needs the dispatcher field, which BeginRefresh assigns before starting the load.
			if ( !dispatcher.CheckAccess() )
			{
				// Invoke blocks the pool thread until the dispatcher has rerun this method with
				// the same arguments through an AsyncInvoker delegate. The return stops a reload
				// on the wrong thread.
				dispatcher.Invoke( new AsyncInvoker( EndRefresh ), new object[] { result, callback } );
				return;
			}
			// The cache was filled on the pool thread. This second Reload runs on the dispatcher
			// before the callback sees the result.
			cache.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// Built on first read through LoadSettings with the current folder's paging. The setter
		/// only acts on null, which clears the cache so the next read rebuilds it; any non-null
		/// value is ignored.
		/// </summary>
		public FileListView4 ExtFileCustomAppDatas
		{
			get
			{
				if ( customAppDataCache == null ) LoadSettings();
				return this.customAppDataCache;
			}
			set { if ( value == null ) customAppDataCache = null; }
		}

		/// <summary>
		/// Picks paging from Page.CurrentFolder, or else 20 and 50, and passes Refresh false, so an
		/// existing customAppDataCache is kept.
		/// </summary>
		public void LoadSettings()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadSettings( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadSettings( 20, 50, false );

		}

		/// <summary>
		/// Same build-or-update steps for a FileListView4: start is written to both StartIndex and
		/// StartRecordNo, and length to CurrentPageIndex.
		/// </summary>
		public void LoadSettings( int start, int length, bool Refresh )
		{
			if ( !Refresh && customAppDataCache != null) return;
			if ( customAppDataCache == null ) customAppDataCache = new FileListView4();
			if ( customAppDataCache.StartIndex != start ) {
				customAppDataCache.StartIndex = start;
				customAppDataCache.StartRecordNo = start;
			}
			if ( customAppDataCache.CurrentPageIndex != length ) customAppDataCache.CurrentPageIndex = length;
			if ( FileSystemSyncView.IsInitialized ) {
				// Items becomes a deferred filter of FileEntry5 nodes. Source must be a CacheItem
				// once FileSystemSyncView is initialized.
				customAppDataCache.Items = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is FileEntry5 ).Select( d => d as FileEntry5 );
			}
			customAppDataCache.Reload();
		}

		/// <summary>
		/// Default-paging entry for the background settings load; it resolves start and length as
		/// LoadSettings does.
		/// </summary>
		public System.IAsyncResult BeginLoadSettings( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadSettings( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadSettings( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// Either returns null after a synchronous callback, when customAppDataCache exists and
		/// Refresh is false, or runs LoadSettings(start, length, true) on a pool thread and ends
		/// through EndLoadSettings.
		/// </summary>
		public System.IAsyncResult BeginLoadSettings( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && customAppDataCache != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadSettings( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				EndLoadSettings( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// Sets settingsRefreshed, switches to the dispatcher with a blocking Invoke when called
		/// from another thread, and then reloads customAppDataCache and calls the callback there.
		/// </summary>
		public void EndLoadSettings( IAsyncResult result, AsyncCallback callback )
		{
			settingsRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadSettings ), new object[] { result, callback } );
				return;
			}
			customAppDataCache.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// Backed by countsCache and loaded by LoadCounts on first read. Assigning null clears it,
		/// and other values are dropped.
		/// </summary>
		public FileListView13 ExtFileMicrosoftOffices
		{
			get
			{
				if ( countsCache == null ) LoadCounts();
				return this.countsCache;
			}
			set { if ( value == null ) countsCache = null; }
		}

		public void LoadCounts()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadCounts( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadCounts( 20, 50, false );

		}

		/// <summary>
		/// Creates the FileListView13 on first use. Start goes to PageIndex and PageGap together,
		/// and length to CurrentPageIndex. Example: with PageIndex at 20, start 40 and length 2 set
		/// PageIndex and PageGap to 40 and CurrentPageIndex to 2, and then Reload runs.
		/// </summary>
		public void LoadCounts( int start, int length, bool Refresh )
		{
			if ( !Refresh && countsCache != null) return;
			if ( countsCache == null ) countsCache = new FileListView13();
			if ( countsCache.PageIndex != start ) {
				countsCache.PageIndex = start;
				countsCache.PageGap = start;
			}
			if ( countsCache.CurrentPageIndex != length ) countsCache.CurrentPageIndex = length;
			if ( FileSystemSyncView.IsInitialized ) {
				// Keeps only FileEntry4 nodes. The Data prefix resolves through the enclosing
				// GarreLix.FileSystem namespace to the data-layer type.
				countsCache.SourceRecords = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is Data.FileSystemVShellDB.FileEntry4 ).Select( d => d as Data.FileSystemVShellDB.FileEntry4 );
			}
			countsCache.Reload();
		}

		public System.IAsyncResult BeginLoadCounts( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadCounts( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadCounts( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// A forced or first-time counts load runs LoadCounts on a pool thread; otherwise the
		/// callback fires at once and null is returned.
		/// </summary>
		public System.IAsyncResult BeginLoadCounts( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && countsCache != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadCounts( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				// Skipped after a failure, so countsRefreshed keeps its earlier value and
				// countsCache is not reloaded on the dispatcher.
				EndLoadCounts( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// Completes the counts load on the dispatcher in this order: flag, reload of countsCache,
		/// then the callback.
		/// </summary>
		public void EndLoadCounts( IAsyncResult result, AsyncCallback callback )
		{
			countsRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadCounts ), new object[] { result, callback } );
				return;
			}
			countsCache.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// Reads through to extFileWebUrls, which LoadRecords builds when the field is null; a null
		/// assignment drops it.
		/// </summary>
		public FileListControl ExtFileWebUrls
		{
			get
			{
				if ( extFileWebUrls == null ) LoadRecords();
				return this.extFileWebUrls;
			}
			set { if ( value == null ) extFileWebUrls = null; }
		}

		public void LoadRecords()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadRecords( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadRecords( 20, 50, false );

		}

		/// <summary>
		/// Here length goes into TakeCount on the FileListControl, while start fills StartIndex and
		/// StartRecordNo. Example: default paging sets StartIndex and StartRecordNo to 20 and
		/// TakeCount to 50.
		/// </summary>
		public void LoadRecords( int start, int length, bool Refresh )
		{
			if ( !Refresh && extFileWebUrls != null) return;
			if ( extFileWebUrls == null ) extFileWebUrls = new FileListControl();
			if ( extFileWebUrls.StartIndex != start ) {
				extFileWebUrls.StartIndex = start;
				extFileWebUrls.StartRecordNo = start;
			}
			if ( extFileWebUrls.TakeCount != length ) extFileWebUrls.TakeCount = length;
			if ( FileSystemSyncView.IsInitialized ) {
				// Items receives only the FileRecord7 nodes.
				extFileWebUrls.Items = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is FileRecord7 ).Select( d => d as FileRecord7 );
			}
			extFileWebUrls.Reload();
		}

		public System.IAsyncResult BeginLoadRecords( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadRecords( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadRecords( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// Background record load. On the cached path, callers get a null handle and only the
		/// synchronous callback.
		/// </summary>
		public System.IAsyncResult BeginLoadRecords( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && extFileWebUrls != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadRecords( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				EndLoadRecords( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// recordsRefreshed is set whether or not a thread switch is needed, while the reload and
		/// the callback happen only on the dispatcher thread.
		/// </summary>
		public void EndLoadRecords( IAsyncResult result, AsyncCallback callback )
		{
			recordsRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadRecords ), new object[] { result, callback } );
				return;
			}
			extFileWebUrls.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// extFileWebUrlIEs is built by LoadSummary the first time this property is read while the
		/// field is null.
		/// </summary>
		public FileListView8 ExtFileWebUrlIEs
		{
			get
			{
				if ( extFileWebUrlIEs == null ) LoadSummary();
				return this.extFileWebUrlIEs;
			}
			set { if ( value == null ) extFileWebUrlIEs = null; }
		}

		public void LoadSummary()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadSummary( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadSummary( 20, 50, false );

		}

		/// <summary>
		/// Start is written to CurrentPageIndex5 and MinPages, and length to CurrentPageIndex.
		/// Example: start 20 and length 50 give CurrentPageIndex5 20, MinPages 20 and
		/// CurrentPageIndex 50.
		/// </summary>
		public void LoadSummary( int start, int length, bool Refresh )
		{
			if ( !Refresh && extFileWebUrlIEs != null) return;
			if ( extFileWebUrlIEs == null ) extFileWebUrlIEs = new FileListView8();
			if ( extFileWebUrlIEs.CurrentPageIndex5 != start ) {
				extFileWebUrlIEs.CurrentPageIndex5 = start;
				extFileWebUrlIEs.MinPages = start;
			}
			if ( extFileWebUrlIEs.CurrentPageIndex != length ) extFileWebUrlIEs.CurrentPageIndex = length;
			if ( FileSystemSyncView.IsInitialized ) {
				// FileEntries receives the FileRecord13 nodes as a deferred query.
				extFileWebUrlIEs.FileEntries = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is FileRecord13 ).Select( d => d as FileRecord13 );
			}
			extFileWebUrlIEs.Reload();
		}

		public System.IAsyncResult BeginLoadSummary( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadSummary( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadSummary( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// The same cached shortcut and background path as the other Begin methods, around
		/// LoadSummary.
		/// </summary>
		public System.IAsyncResult BeginLoadSummary( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && extFileWebUrlIEs != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadSummary( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				EndLoadSummary( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// summaryRefreshed marks completion. The callback sees the result only after
		/// extFileWebUrlIEs.Reload has run on the dispatcher.
		/// </summary>
		public void EndLoadSummary( IAsyncResult result, AsyncCallback callback )
		{
			summaryRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadSummary ), new object[] { result, callback } );
				return;
			}
			extFileWebUrlIEs.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// detailCache backs this property, and LoadDetail fills it lazily on the reading thread.
		/// </summary>
		public FileListView12 ExtFileImageExifs
		{
			get
			{
				if ( detailCache == null ) LoadDetail();
				return this.detailCache;
			}
			set { if ( value == null ) detailCache = null; }
		}

		public void LoadDetail()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadDetail( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadDetail( 20, 50, false );

		}

		/// <summary>
		/// StartIndex and StartRecordNo take start, CurrentPageIndex takes length, and Items
		/// receives the FileEntry15 nodes before the reload.
		/// </summary>
		public void LoadDetail( int start, int length, bool Refresh )
		{
			if ( !Refresh && detailCache != null) return;
			if ( detailCache == null ) detailCache = new FileListView12();
			if ( detailCache.StartIndex != start ) {
				detailCache.StartIndex = start;
				detailCache.StartRecordNo = start;
			}
			if ( detailCache.CurrentPageIndex != length ) detailCache.CurrentPageIndex = length;
			if ( FileSystemSyncView.IsInitialized ) {
				detailCache.Items = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is FileEntry15 ).Select( d => d as FileEntry15 );
			}
			detailCache.Reload();
		}

		public System.IAsyncResult BeginLoadDetail( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadDetail( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadDetail( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// Returns null with an immediate callback when detailCache exists and Refresh is false;
		/// otherwise it queues LoadDetail with Refresh forced to true.
		/// </summary>
		public System.IAsyncResult BeginLoadDetail( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && detailCache != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadDetail( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				EndLoadDetail( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// Sets detailRefreshed and reloads detailCache on the dispatcher thread before the
		/// callback runs.
		/// </summary>
		public void EndLoadDetail( IAsyncResult result, AsyncCallback callback )
		{
			detailRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadDetail ), new object[] { result, callback } );
				return;
			}
			detailCache.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// Lazily loaded by LoadHistory into extFileVectorGraphics; only a null assignment has any
		/// effect.
		/// </summary>
		public FileListView7 ExtFileVectorGraphics
		{
			get
			{
				if ( extFileVectorGraphics == null ) LoadHistory();
				return this.extFileVectorGraphics;
			}
			set { if ( value == null ) extFileVectorGraphics = null; }
		}

		public void LoadHistory()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadHistory( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadHistory( 20, 50, false );

		}

		/// <summary>
		/// On the FileListView7, start sets both Offset and WindowSize, and length sets
		/// CurrentPageIndex; DataItems gets the FileEntry3 nodes.
		/// </summary>
		public void LoadHistory( int start, int length, bool Refresh )
		{
			if ( !Refresh && extFileVectorGraphics != null) return;
			if ( extFileVectorGraphics == null ) extFileVectorGraphics = new FileListView7();
			if ( extFileVectorGraphics.Offset != start ) {
				extFileVectorGraphics.Offset = start;
				extFileVectorGraphics.WindowSize = start;
			}
			if ( extFileVectorGraphics.CurrentPageIndex != length ) extFileVectorGraphics.CurrentPageIndex = length;
			if ( FileSystemSyncView.IsInitialized ) {
				extFileVectorGraphics.DataItems = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is Data.FileSystemVShellDB.FileEntry3 ).Select( d => d as Data.FileSystemVShellDB.FileEntry3 );
			}
			extFileVectorGraphics.Reload();
		}

		public System.IAsyncResult BeginLoadHistory( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadHistory( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadHistory( 20, 50, false, dispatcher, callback, state );
		}

		public System.IAsyncResult BeginLoadHistory( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && extFileVectorGraphics != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadHistory( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				// A failed history load never reaches this call, so historyRefreshed is left
				// untouched.
				EndLoadHistory( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// Sets historyRefreshed, moves to the dispatcher if needed, and then reloads
		/// extFileVectorGraphics before invoking the callback.
		/// </summary>
		public void EndLoadHistory( IAsyncResult result, AsyncCallback callback )
		{
			historyRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadHistory ), new object[] { result, callback } );
				return;
			}
			extFileVectorGraphics.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// audioStreamCache backs this property. Its first read runs LoadStatus synchronously, so
		/// the reading thread waits for the whole load.
		/// </summary>
		public FileListView ExtFileAudioStreams
		{
			get
			{
				if ( audioStreamCache == null ) LoadStatus();
				return this.audioStreamCache;
			}
			set { if ( value == null ) audioStreamCache = null; }
		}

		public void LoadStatus()
		{
			if ( Page != null && Page.CurrentFolder != null ) LoadStatus( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else LoadStatus( 20, 50, false );

		}

		/// <summary>
		/// Builds a FileListView from AudioRecord nodes, with start in StartIndex and StartRecordNo
		/// and length in CurrentPageIndex.
		/// </summary>
		public void LoadStatus( int start, int length, bool Refresh )
		{
			if ( !Refresh && audioStreamCache != null) return;
			if ( audioStreamCache == null ) audioStreamCache = new FileListView();
			if ( audioStreamCache.StartIndex != start ) {
				audioStreamCache.StartIndex = start;
				audioStreamCache.StartRecordNo = start;
			}
			if ( audioStreamCache.CurrentPageIndex != length ) audioStreamCache.CurrentPageIndex = length;
			if ( FileSystemSyncView.IsInitialized ) {
				audioStreamCache.Items = (Source as CacheItem).ExtFolderFileNodes.Where( d => d is AudioRecord ).Select( d => d as AudioRecord );
			}
			audioStreamCache.Reload();
		}

		public System.IAsyncResult BeginLoadStatus( System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( Page != null && Page.CurrentFolder != null ) return BeginLoadStatus( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false, dispatcher, callback, state );
			return BeginLoadStatus( 20, 50, false, dispatcher, callback, state );
		}

		/// <summary>
		/// Queues LoadStatus on a pool thread unless audioStreamCache exists and Refresh is false,
		/// in which case it completes synchronously and returns null.
		/// </summary>
		public System.IAsyncResult BeginLoadStatus( int start, int length, bool Refresh, System.Windows.Threading.Dispatcher dispatcher, System.AsyncCallback callback, object state )
		{
			if ( !Refresh && audioStreamCache != null)
			{
				if ( callback != null )
				{
					CompletedAsyncResult result = new CompletedAsyncResult();
					result.AsyncState = state;
					callback( result );
				}
				return null;
			}
			this.dispatcher = dispatcher;
			Action action = new Action( () => LoadStatus( start, length, true ) );
			AsyncCallback internalCallback = new AsyncCallback( iar => {
				try { action.EndInvoke( iar ); }
				// A failed load is raised on the dispatcher thread and no reload follows.
				catch ( Exception error ) { dispatcher.BeginInvoke( new Action( () => { throw new InvalidOperationException( error.Message, error ); } ) ); return; }
				EndLoadStatus( iar, callback ); } );
			return action.BeginInvoke( internalCallback, state );
		}

		/// <summary>
		/// Sets statusRefreshed, and reloads audioStreamCache and calls the callback on the
		/// dispatcher thread.
		/// </summary>
		public void EndLoadStatus( IAsyncResult result, AsyncCallback callback )
		{
			statusRefreshed = true;
			if ( !dispatcher.CheckAccess() )
			{
				dispatcher.Invoke( new AsyncInvoker( EndLoadStatus ), new object[] { result, callback } );
				return;
			}
			audioStreamCache.Reload();
			if ( callback != null ) callback( result );
		}

		/// <summary>
		/// auditCache is requested through LoadAudit on first read, and assigning null clears it.
		/// </summary>
		public FileListView6 ExtFileVideoStreams
		{
			get
			{
				if ( auditCache == null ) LoadAudit();
				return this.auditCache;
			}
			set { if ( value == null ) auditCache = null; }
		}

		/// <summary>
		/// Resolves paging like the other parameterless loaders but passes start, length and false
		/// to UpdatePageState. The getter then returns auditCache as it stands after that call.
		/// </summary>
		public void LoadAudit()
		{
			if ( Page != null && Page.CurrentFolder != null ) UpdatePageState( Page.CurrentFolder.StartIndex, Page.CurrentFolder.CurrentPageIndex, false );
			else UpdatePageState( 20, 50, false );

		}

	}
}
