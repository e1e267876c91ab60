/*
 * Keeps eight lazily built list views of the shared data container, each filled with one node type
 * filtered from ItemContainer.FileNodes, and offers synchronous and Begin/End asynchronous ways to
 * build or reload them. Each Load method creates its view on first use, copies a paging pair into
 * it, attaches a filtered query once FileSystemSyncView is initialized, then calls Reload. Each
 * property getter runs its Load method when the backing field is null. Each Begin method either
 * answers at once from an existing view or starts a background step whose completion calls the
 * matching End method. That End method marshals onto the dispatcher stored by Begin, loads or
 * reloads a view there and then calls the caller's callback. The Begin/End pairs are shifted one
 * step against the Load names, so BeginLoadDatabases works on the view LoadAccounts builds, and so
 * on down the chain.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataSource : System.Windows.DependencyObject, IDocumentEntity, INotifyPropertyChanged, INotifyPropertyChanging
	{ 
		#pragma warning disable 1591
		/// <summary>
		/// Takes the paging pair from the page's document when both page and Document exist, and
		/// otherwise uses 20 and 50. Refresh is passed as false, so an existing collection
		/// short-circuits.
		/// </summary>
		public IAsyncResult BeginLoadAccounts(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadAccounts(page.Document.Offset, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadAccounts(20, 50, false, uiDispatcher, callback, state);
		}
		
		/// <summary>
		/// Refresh forces the asynchronous path even when fileWebUrls already exists, and
		/// uiDispatcher is where completion runs. The method returns null on the cached path, so
		/// callers must not assume an IAsyncResult comes back.
		/// </summary>
		public IAsyncResult BeginLoadAccounts(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			// On the cached path the callback runs synchronously on the calling thread with a
			// CompletedAsyncResult carrying the caller's state. EndLoadAccounts is never reached,
			// so accountsEnded and the dispatcher field stay untouched.
			if(!Refresh && this.fileWebUrls != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			// The dispatcher is stored on the instance rather than passed along, so
			// EndLoadAccounts uses whatever the latest Begin call stored. A second Begin with
			// another dispatcher before the first completes can therefore redirect the earlier
			// completion too.
			this.dispatcher = uiDispatcher;
			// The background step applies the optional PageIndexMapper and PageSizeMapper to the
			// captured parameters. A null mapper leaves the value as passed; for example,
			// pageIndex 20 stays 20.
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			// This completion handler runs on the worker thread after work finishes and hands over
			// to EndLoadAccounts with the caller's callback.
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadAccounts(ia, callback);
			};
			// Delegate.BeginInvoke queues work asynchronously and exposes state as AsyncState of
			// the returned result, which is the same object done receives.
			return work.BeginInvoke(done, state);
		}

		/// <summary>
		/// May be entered from any thread. It needs the dispatcher field already set by a Begin
		/// call, because its first check dereferences it.
		/// </summary>
		public void EndLoadAccounts(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			// The flag is set before the thread check, so it is true even if the later load or
			// Reload throws. On a worker thread it is written there and again on re-entry.
			this.accountsEnded = true; 
			// Dispatcher.Invoke is synchronous: the worker thread waits while the UI thread runs
			// this same method again. On that pass CheckAccess is true and the else branch does
			// the work.
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadAccounts), new object[] { asyncResult, callback }); } else { 
			// Builds the collection through LoadAttachments2 if nothing created it yet, then
			// reloads it. The callback fires only after Reload, on the UI thread.
			if(this.fileWebUrls == null) LoadAttachments2();
			this.fileWebUrls.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// The getter runs LoadAccounts with the page's paging values on first access. The setter
		/// accepts only null, which clears the field so the next get rebuilds the view; any
		/// non-null value is ignored.
		/// </summary>
		public FileListView8 FileWebUrlIEs
		{
			get
			{
				if(this.fileWebUrlIEs == null) LoadAccounts();
				return this.fileWebUrlIEs;
			}
			set
			{
				if(value == null) this.fileWebUrlIEs = null;
			}
		}

		/// <summary>
		/// This parameterless form is what the getter uses. With no page or document it loads with
		/// pageIndex 20 and pageSize 50.
		/// </summary>
		public void LoadAccounts()
		{
			if(this.page != null && page.Document != null) LoadAccounts(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadAccounts(20, 50, false);
		}
		
		/// <summary>
		/// Without Refresh an existing view is returned untouched, so applying new paging values
		/// requires Refresh true.
		/// </summary>
		public void LoadAccounts(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileWebUrlIEs != null) return;
			// The view is created once and then reused, so later refreshes update the same
			// instance that callers already hold.
			if(this.fileWebUrlIEs == null)  this.fileWebUrlIEs = new FileListView8();
			// Paging values are written only when they differ. pageIndex goes into both
			// CurrentPageIndex5 and MinPages, and pageSize into CurrentPageIndex; with the
			// defaults these become 20, 20 and 50.
			if(this.fileWebUrlIEs.CurrentPageIndex5 != pageIndex)
			{
				this.fileWebUrlIEs.CurrentPageIndex5 = pageIndex;
				this.fileWebUrlIEs.MinPages = pageIndex;
			}
			if(this.fileWebUrlIEs.CurrentPageIndex != pageSize)
			{
				this.fileWebUrlIEs.CurrentPageIndex = pageSize;
			}
			// The source is attached only after FileSystemSyncView is initialized. Before that the
			// view keeps whatever FileEntries it already had, yet Reload below still runs.
			if(FileSystemSyncView.IsInitialized)
				{
			// Data must be an ItemContainer here, since the as-cast gives null otherwise and
			// reading FileNodes then throws. The query is deferred, so the type filter runs again
			// each time the view enumerates it, and nodes of other types are simply skipped.
			this.fileWebUrlIEs.FileEntries = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord13);
				}
			this.fileWebUrlIEs.Reload();
		}
		
		/// <summary>
		/// Uses the same default selection as BeginLoadAccounts: the document's paging if
		/// available, else 20 and 50.
		/// </summary>
		public IAsyncResult BeginLoadDatabases(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadDatabases(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadDatabases(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadDatabases(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			// The cache test is on fileWebUrlIEs, the view LoadAccounts builds. Once FileWebUrlIEs
			// has been read or loaded, a non-refresh call completes at once.
			if(!Refresh && this.fileWebUrlIEs != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadDatabases(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		/// <summary>
		/// Sets databasesEnded and marshals to the UI thread. There it ensures fileWebUrlIEs
		/// through LoadAccounts and reloads it.
		/// </summary>
		public void EndLoadDatabases(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.databasesEnded = true; 
			// Re-entry through AsyncInvoker passes the same asyncResult and callback, so the
			// callback receives the Begin result rather than a new one.
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadDatabases), new object[] { asyncResult, callback }); } else { 
			if(this.fileWebUrlIEs == null) LoadAccounts();
			this.fileWebUrlIEs.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// The getter builds the image view through LoadDatabases on first access, and the setter
		/// only clears it when given null.
		/// </summary>
		public FileListView12 FileImageExifs
		{
			get
			{
				if(this.fileImageExifs == null) LoadDatabases();
				return this.fileImageExifs;
			}
			set
			{
				if(value == null) this.fileImageExifs = null;
			}
		}

		public void LoadDatabases()
		{
			if(this.page != null && page.Document != null) LoadDatabases(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadDatabases(20, 50, false);
		}
		
		/// <summary>
		/// pageIndex goes into both Offset and WindowSize, and pageSize into CurrentPageIndex. With
		/// a page document present, Offset comes from Document.Offset and CurrentPageIndex from
		/// Document.CurrentPageIndex.
		/// </summary>
		public void LoadDatabases(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileImageExifs != null) return;
			if(this.fileImageExifs == null)  this.fileImageExifs = new FileListView12();
			// Both values are written only when Offset differs. If Offset already equals
			// pageIndex, a WindowSize set elsewhere is left alone.
			if(this.fileImageExifs.Offset != pageIndex)
			{
				this.fileImageExifs.Offset = pageIndex;
				this.fileImageExifs.WindowSize = pageIndex;
			}
			if(this.fileImageExifs.CurrentPageIndex != pageSize)
			{
				this.fileImageExifs.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			// Keeps only FileEntry15 nodes from the shared collection. With no such nodes the view
			// gets an empty sequence, not null.
			this.fileImageExifs.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry15);
				}
			this.fileImageExifs.Reload();
		}
		
		/// <summary>
		/// Its completion works on fileImageExifs, the view LoadDatabases builds.
		/// </summary>
		public IAsyncResult BeginLoadTables(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadTables(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadTables(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadTables(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			// When fileImageExifs exists and Refresh is false, the callback runs immediately and
			// the method returns null. No background step starts and tablesEnded is not set.
			if(!Refresh && this.fileImageExifs != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadTables(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		/// <summary>
		/// If fileImageExifs was missing, LoadDatabases builds and reloads it, and then it is
		/// reloaded once more here.
		/// </summary>
		public void EndLoadTables(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.tablesEnded = true; 
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadTables), new object[] { asyncResult, callback }); } else { 
			if(this.fileImageExifs == null) LoadDatabases();
			this.fileImageExifs.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// The vector-graphics view is loaded through LoadTables on first get.
		/// </summary>
		public FileListView7 FileVectorGraphics
		{
			get
			{
				if(this.fileVectorGraphics == null) LoadTables();
				return this.fileVectorGraphics;
			}
			set
			{
				if(value == null) this.fileVectorGraphics = null;
			}
		}

		public void LoadTables()
		{
			if(this.page != null && page.Document != null) LoadTables(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadTables(20, 50, false);
		}
		
		/// <summary>
		/// Runs the same steps as LoadDatabases for fileVectorGraphics: early return unless Refresh
		/// or missing, create once, copy paging, attach the filter when initialized, then Reload.
		/// </summary>
		public void LoadTables(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileVectorGraphics != null) return;
			if(this.fileVectorGraphics == null)  this.fileVectorGraphics = new FileListView7();
			if(this.fileVectorGraphics.Offset != pageIndex)
			{
				this.fileVectorGraphics.Offset = pageIndex;
				this.fileVectorGraphics.WindowSize = pageIndex;
			}
			if(this.fileVectorGraphics.CurrentPageIndex != pageSize)
			{
				this.fileVectorGraphics.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			// The is test also admits subclasses, so a node appears here if it is a FileEntry3 or
			// derives from it.
			this.fileVectorGraphics.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry3);
				}
			this.fileVectorGraphics.Reload();
		}
		
		public IAsyncResult BeginLoadViews(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadViews(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadViews(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadViews(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			// Refresh true always goes asynchronous, even when fileVectorGraphics exists. The view
			// is then only reloaded in EndLoadViews, without new paging values.
			if(!Refresh && this.fileVectorGraphics != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadViews(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		public void EndLoadViews(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.viewsEnded = true; 
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadViews), new object[] { asyncResult, callback }); } else { 
			if(this.fileVectorGraphics == null) LoadTables();
			this.fileVectorGraphics.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// This view holds AudioRecord nodes and is created by LoadViews on first get. Assigning
		/// null forces a rebuild on the next get.
		/// </summary>
		public FileListView FileAudioStreams
		{
			get
			{
				if(this.fileAudioStreams == null) LoadViews();
				return this.fileAudioStreams;
			}
			set
			{
				if(value == null) this.fileAudioStreams = null;
			}
		}

		public void LoadViews()
		{
			if(this.page != null && page.Document != null) LoadViews(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadViews(20, 50, false);
		}
		
		/// <summary>
		/// A Refresh call on an existing view updates its paging and source in place and then
		/// reloads it.
		/// </summary>
		public void LoadViews(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileAudioStreams != null) return;
			if(this.fileAudioStreams == null)  this.fileAudioStreams = new FileListView();
			if(this.fileAudioStreams.Offset != pageIndex)
			{
				this.fileAudioStreams.Offset = pageIndex;
				this.fileAudioStreams.WindowSize = pageIndex;
			}
			if(this.fileAudioStreams.CurrentPageIndex != pageSize)
			{
				this.fileAudioStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			this.fileAudioStreams.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.AudioRecord);
				}
			this.fileAudioStreams.Reload();
		}
		
		/// <summary>
		/// Its completion reloads fileAudioStreams, the view LoadViews builds.
		/// </summary>
		public IAsyncResult BeginLoadProcedures(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadProcedures(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadProcedures(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadProcedures(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			// When fileAudioStreams exists, the callback gets a completed result right away and
			// the method returns null.
			if(!Refresh && this.fileAudioStreams != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadProcedures(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		public void EndLoadProcedures(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.proceduresEnded = true; 
			// Off the UI thread this re-enters through the dispatcher. On it, LoadViews runs if
			// needed, fileAudioStreams reloads and the callback follows.
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadProcedures), new object[] { asyncResult, callback }); } else { 
			if(this.fileAudioStreams == null) LoadViews();
			this.fileAudioStreams.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// The video-stream view is built by LoadProcedures on first get.
		/// </summary>
		public FileListView6 FileVideoStreams
		{
			get
			{
				if(this.fileVideoStreams == null) LoadProcedures();
				return this.fileVideoStreams;
			}
			set
			{
				if(value == null) this.fileVideoStreams = null;
			}
		}

		public void LoadProcedures()
		{
			if(this.page != null && page.Document != null) LoadProcedures(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadProcedures(20, 50, false);
		}
		
		/// <summary>
		/// Builds fileVideoStreams from FileEntry10 nodes, copying only the paging values that
		/// differ from the view's current ones.
		/// </summary>
		public void LoadProcedures(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileVideoStreams != null) return;
			if(this.fileVideoStreams == null)  this.fileVideoStreams = new FileListView6();
			if(this.fileVideoStreams.Offset != pageIndex)
			{
				this.fileVideoStreams.Offset = pageIndex;
				this.fileVideoStreams.WindowSize = pageIndex;
			}
			if(this.fileVideoStreams.CurrentPageIndex != pageSize)
			{
				this.fileVideoStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			this.fileVideoStreams.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry10);
				}
			this.fileVideoStreams.Reload();
		}
		
		/// <summary>
		/// Its completion reloads fileVideoStreams. Without a page document it defaults to 20 and
		/// 50.
		/// </summary>
		public IAsyncResult BeginLoadTriggers(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadTriggers(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadTriggers(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadTriggers(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(!Refresh && this.fileVideoStreams != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadTriggers(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		public void EndLoadTriggers(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.triggersEnded = true; 
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadTriggers), new object[] { asyncResult, callback }); } else { 
			if(this.fileVideoStreams == null) LoadProcedures();
			// Reload runs on the UI thread, after LoadProcedures if the view was missing, and
			// before the caller's callback.
			this.fileVideoStreams.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// This FileSystemVShellView is built by LoadTriggers on first get.
		/// </summary>
		public FileSystemVShellView FileCustomAudioStreams
		{
			get
			{
				if(this.fileCustomAudioStreams == null) LoadTriggers();
				return this.fileCustomAudioStreams;
			}
			set
			{
				if(value == null) this.fileCustomAudioStreams = null;
			}
		}

		public void LoadTriggers()
		{
			if(this.page != null && page.Document != null) LoadTriggers(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadTriggers(20, 50, false);
		}
		
		/// <summary>
		/// Follows the same flow as the other loaders, but this view takes paging through
		/// MinimumRows, VisibleCount and CurrentPageIndex and its source through ItemSource.
		/// </summary>
		public void LoadTriggers(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileCustomAudioStreams != null) return;
			if(this.fileCustomAudioStreams == null)  this.fileCustomAudioStreams = new FileSystemVShellView();
			// pageIndex goes into both MinimumRows and VisibleCount when MinimumRows differs; with
			// the defaults both become 20.
			if(this.fileCustomAudioStreams.MinimumRows != pageIndex)
			{
				this.fileCustomAudioStreams.MinimumRows = pageIndex;
				this.fileCustomAudioStreams.VisibleCount = pageIndex;
			}
			if(this.fileCustomAudioStreams.CurrentPageIndex != pageSize)
			{
				this.fileCustomAudioStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			// Filters for FileEntry12 nodes, and the assignment is skipped entirely until
			// FileSystemSyncView is initialized.
			this.fileCustomAudioStreams.ItemSource = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry12);
				}
			this.fileCustomAudioStreams.Reload();
		}
		
		public IAsyncResult BeginLoadIndexes(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadIndexes(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadIndexes(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadIndexes(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			// Non-refresh calls complete synchronously once fileCustomAudioStreams exists.
			if(!Refresh && this.fileCustomAudioStreams != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadIndexes(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		public void EndLoadIndexes(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.indexesEnded = true; 
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadIndexes), new object[] { asyncResult, callback }); } else { 
			if(this.fileCustomAudioStreams == null) LoadTriggers();
			this.fileCustomAudioStreams.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// Built by LoadIndexes on first get; only a null assignment has any effect.
		/// </summary>
		public FileListView15 FileCustomVideoStreams
		{
			get
			{
				if(this.fileCustomVideoStreams == null) LoadIndexes();
				return this.fileCustomVideoStreams;
			}
			set
			{
				if(value == null) this.fileCustomVideoStreams = null;
			}
		}

		public void LoadIndexes()
		{
			if(this.page != null && page.Document != null) LoadIndexes(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadIndexes(20, 50, false);
		}
		
		/// <summary>
		/// Builds fileCustomVideoStreams from FileItem nodes using Offset, WindowSize and
		/// CurrentPageIndex, like LoadDatabases.
		/// </summary>
		public void LoadIndexes(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileCustomVideoStreams != null) return;
			if(this.fileCustomVideoStreams == null)  this.fileCustomVideoStreams = new FileListView15();
			if(this.fileCustomVideoStreams.Offset != pageIndex)
			{
				this.fileCustomVideoStreams.Offset = pageIndex;
				this.fileCustomVideoStreams.WindowSize = pageIndex;
			}
			if(this.fileCustomVideoStreams.CurrentPageIndex != pageSize)
			{
				this.fileCustomVideoStreams.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			this.fileCustomVideoStreams.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileItem);
				}
			this.fileCustomVideoStreams.Reload();
		}
		
		/// <summary>
		/// Its completion reloads fileCustomVideoStreams, the view LoadIndexes builds.
		/// </summary>
		public IAsyncResult BeginLoadColumns(Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(this.page != null && this.page.Document != null) return BeginLoadColumns(this.page.Document.Offset, this.page.Document.CurrentPageIndex, false, uiDispatcher, callback, state); else return BeginLoadColumns(20, 50, false, uiDispatcher, callback, state);
		}
		
		public IAsyncResult BeginLoadColumns(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, Object state)
		{
			if(!Refresh && this.fileCustomVideoStreams != null) { if(callback != null) { IAsyncResult cachedresult = new CompletedAsyncResult() { AsyncState = state };  callback(cachedresult); } return null; }
			this.dispatcher = uiDispatcher;
			Action work =  delegate  { 
			if(this.PageIndexMapper != null) { pageIndex = this.PageIndexMapper(pageIndex); }
			if(this.PageSizeMapper != null) { pageSize = this.PageSizeMapper(pageSize); }
			;
			};
			AsyncCallback done =  delegate (IAsyncResult ia) { 
			EndLoadColumns(ia, callback);
			};
			return work.BeginInvoke(done, state);
		}

		public void EndLoadColumns(IAsyncResult asyncResult, AsyncCallback callback)
		{
		
			this.columnsEnded = true; 
			// On the UI thread it builds fileCustomVideoStreams through LoadIndexes if needed,
			// reloads it and then calls back.
			if (!this.dispatcher.CheckAccess()) { this.dispatcher.Invoke(new AsyncInvoker(EndLoadColumns), new object[] { asyncResult, callback }); } else { 
			if(this.fileCustomVideoStreams == null) LoadIndexes();
			this.fileCustomVideoStreams.Reload();
			if (callback != null) callback(asyncResult);
			}
		}

		/// <summary>
		/// This FileListFilter view is built by LoadColumns on first get and is refreshed here only
		/// through LoadColumns with Refresh true.
		/// </summary>
		public FileListFilter FileEMails
		{
			get
			{
				if(this.fileEMails == null) LoadColumns();
				return this.fileEMails;
			}
			set
			{
				if(value == null) this.fileEMails = null;
			}
		}

		public void LoadColumns()
		{
			if(this.page != null && page.Document != null) LoadColumns(page.Document.Offset, page.Document.CurrentPageIndex, false); else LoadColumns(20, 50, false);
		}
		
		/// <summary>
		/// Fills fileEMails from FileEntry2 nodes with the same paging and Reload steps as the
		/// other loaders.
		/// </summary>
		public void LoadColumns(int pageIndex, int pageSize, bool Refresh)
		{
			if(!Refresh && this.fileEMails != null) return;
			if(this.fileEMails == null)  this.fileEMails = new FileListFilter();
			if(this.fileEMails.Offset != pageIndex)
			{
				this.fileEMails.Offset = pageIndex;
				this.fileEMails.WindowSize = pageIndex;
			}
			if(this.fileEMails.CurrentPageIndex != pageSize)
			{
				this.fileEMails.CurrentPageIndex = pageSize;
			}
			if(FileSystemSyncView.IsInitialized)
				{
			this.fileEMails.DataItems = from node in (Data as GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer).FileNodes where node is GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2  select (node as GarreLix.FileSystem.Data.FileSystemVShellDB.FileEntry2);
				}
			// Reload runs even when IsInitialized is false, so a refresh before initialization
			// reloads the existing or empty source.
			this.fileEMails.Reload();
		}
		#pragma warning restore 1591
	}
}
