/*
 * Lazily builds and pages eight list objects, each bound to the entries of one concrete type taken
 * from the Items of Data, and offers Begin/End pairs that start those loads from a thread-pool
 * thread while doing the list work on a WPF dispatcher. Each list property calls its parameterless
 * Load method while its backing field is null; that method takes paging values from page.Document
 * or falls back to 20 and 50, and its Page variant sets paging, rebinds a filtered query and
 * reloads. A Begin...Page method either reports completion at once through the callback when its
 * list is cached, or stores the dispatcher in the shared dispatcher field, marshals the load onto
 * it, and finishes through the matching End method. That End method sets its own Ended flag,
 * reloads the list on the dispatcher thread and then calls the callback. Because End methods read
 * the dispatcher field, a Begin...Page call that takes the load path must come before its End
 * method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Data.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Linq;
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// Хранит объекты сущности
	/// </summary>
	public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Chooses the paging arguments and delegates to BeginLoadFoldersPage: with a page that has
		/// a Document, Document.PageIndex goes in as pageIndex and Document.CurrentPageIndex as
		/// pageSize; a null page or null Document gives 20 and 50. Refresh is always false, so an
		/// existing fileBrowseables ends the call at once.
		/// </summary>
		public IAsyncResult BeginLoadFolders2(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadFoldersPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadFoldersPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Refresh true forces a load even when fileBrowseables already exists; Refresh false still
		/// loads when fileBrowseables is null.
		/// </summary>
		public IAsyncResult BeginLoadFoldersPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						// Cached path: completion is reported synchronously on the caller's
						// thread, before this method returns, through a CompletedAsyncResult that
						// carries only the caller's state.
						if (!Refresh && fileBrowseables != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							// Returns null rather than the result handed to the callback, so on
							// this path callers learn of completion only through the callback; no
							// End method runs and foldersEnded is not touched.
							return null;
						}
						else {
						Action loadAction = null;
						AsyncCallback completion = null;
								// Every Begin...Page call that takes the load path overwrites this
								// shared field, and all End methods read it to decide whether to
								// marshal, so they use the dispatcher of the most recent such
								// call.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					// Invoke is synchronous, so the pool thread waits while LoadBookmarks runs on
					// the UI thread; an exception thrown there comes back out of Invoke on the
					// pool thread.
					uiDispatcher.Invoke(new Action(() => LoadBookmarks(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					// EndInvoke rethrows any exception from loadAction. The exception is then
					// wrapped and thrown on the UI thread through a queued BeginInvoke and the
					// completion returns, so neither EndLoadFolders2 nor the caller's callback
					// runs and foldersEnded is not set.
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					// ar is the same IAsyncResult that BeginInvoke returned, so the callback
					// receives the object the caller holds.
					uiDispatcher.Invoke(new Action(() => EndLoadFolders2(ar, callback)));
				};

			// Delegate BeginInvoke starts the load on a thread-pool thread, which runs LoadBookmarks
			// on the UI thread through Invoke. A failed load is raised on the dispatcher; otherwise
			// the completion blocks that pool thread in Invoke until EndLoadFolders2 has run on the
			// UI thread, so the caller's callback always sees the reloaded list.
			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Finishes a folders load: marks foldersEnded, then makes sure the reload and the callback
		/// run on the thread of the stored dispatcher.
		/// </summary>
		public void EndLoadFolders2(IAsyncResult result, AsyncCallback callback)
		{
			// The flag is set before the thread check, so a marshaled call sets it once on the
			// calling thread and again on the dispatcher thread.
			foldersEnded = true;

			// From another thread the method re-enters itself synchronously on the dispatcher
			// through the AsyncInvoker delegate and returns, so the body below runs only on the
			// dispatcher thread; on the Begin path it is already there and runs straight through.
			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadFolders2), result, callback); return;}
			fileBrowseables.Reload();
		// A null callback skips notification; otherwise the callback gets the same result passed
		// in.
		if (callback != null)callback(result);
		}

		/// <summary>
		/// The getter runs LoadFolders on first read to create fileImages. The setter honours only
		/// null, which drops the cached list so the next read builds it again with the current
		/// paging; any non-null value is ignored.
		/// </summary>
		public FileListView17 FileImages
		{
			// LoadFolders is reached only while fileImages is null, so repeated reads return the
			// same list without reloading.
			get { if (fileImages == null) LoadFolders(); return fileImages; }
			set { if (value == null) { fileImages = null; } }
		}

		/// <summary>
		/// Same paging choice as BeginLoadFolders2 but synchronous on the calling thread, with
		/// Refresh false.
		/// </summary>
		public void LoadFolders()
		{
			if (page != null && page.Document != null)
			{LoadFoldersPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadFoldersPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileImages; with Refresh false an existing list is left untouched, paging and
		/// source included.
		/// </summary>
		public void LoadFoldersPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileImages != null)
						return;
						// Created once and then reused, so a Refresh call updates the same object
						// FileImages already returned.
						if (fileImages == null)
						fileImages = new FileListView17();
			// pageIndex sets both VisiblePageCount and PageWindow, and only when VisiblePageCount
			// differs. Example: with no page, LoadFolders passes 20 and 50, so VisiblePageCount
			// and PageWindow become 20 and CurrentPageIndex becomes 50; a later call with the same
			// values writes nothing.
			if (!(fileImages.VisiblePageCount == pageIndex))
			{
				fileImages.VisiblePageCount = pageIndex;
				fileImages.PageWindow = pageIndex;
			}

			// The second argument, named pageSize, is stored in CurrentPageIndex.
			if (!(fileImages.CurrentPageIndex == pageSize))
				fileImages.CurrentPageIndex = pageSize;
		
		// Without an initialized FileSystemSyncView the source is not replaced: a new list gets
		// none here, an existing one keeps its previous source, and Reload still runs.
		if (FileSystemSyncView.IsInitialized)
		{
			// A deferred query that keeps the FileEntry9 items of Items and casts them, so it
			// filters Items again each time it is enumerated. Example: Items holding two
			// FileEntry9 and one FileEntry7 yields only the two FileEntry9. Data must be an
			// ItemContainer here, because its Items is read as soon as the query is built.
			fileImages.DataSource =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is Data.FileSystemVShellDB.FileEntry9
						select d as Data.FileSystemVShellDB.FileEntry9);
		}

		// Reload runs here on the calling thread. On the Begin path, the End method then calls
		// Reload again on the UI thread.
		fileImages.Reload();
		}
		

		
		/// <summary>
		/// Same paging choice as BeginLoadFolders2, started through BeginLoadFilesPage.
		/// </summary>
		public IAsyncResult BeginLoadFiles2(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadFilesPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadFilesPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// This checks fileImages, and its pool-thread step runs LoadFoldersPage on the UI thread,
		/// which fills fileImages. Each Begin/End pair in this class drives the list loaded by the
		/// Load method of the previous name.
		/// </summary>
		public IAsyncResult BeginLoadFilesPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						// fileImages is both the cache tested here and the list EndLoadFiles
						// reloads.
						if (!Refresh && fileImages != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Shared with every other Begin...Page method; EndLoadFiles reads
								// it.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					// LoadFoldersPage gets the caller's Refresh value, so Refresh true reapplies
					// paging and source to the existing fileImages.
					uiDispatcher.Invoke(new Action(() => LoadFoldersPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					// A failed load is raised on the UI thread and skips EndLoadFiles, the
					// callback and filesEnded.
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadFiles(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets filesEnded, moves onto the stored dispatcher if needed, reloads fileImages and then
		/// notifies the callback.
		/// </summary>
		public void EndLoadFiles(IAsyncResult result, AsyncCallback callback)
		{
			filesEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadFiles), result, callback); return;}
			fileImages.Reload();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadFiles; assigning null clears the cache, any other value is ignored.
		/// </summary>
		public FileListView9 FileMediaStreams
		{
			get { if (fileMediaStreams == null) LoadFiles(); return fileMediaStreams; }
			set { if (value == null) { fileMediaStreams = null; } }
		}

		/// <summary>
		/// PageIndex and CurrentPageIndex from page.Document, else 20 and 50, with Refresh false.
		/// </summary>
		public void LoadFiles()
		{
			if (page != null && page.Document != null)
			{LoadFilesPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadFilesPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileMediaStreams: pageIndex goes to VisiblePageCount and PageWindowSize, pageSize
		/// to PageSize, each written only when changed.
		/// </summary>
		public void LoadFilesPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileMediaStreams != null)
						return;
						if (fileMediaStreams == null)
						fileMediaStreams = new FileListView9();
			if (!(fileMediaStreams.VisiblePageCount == pageIndex))
			{
				fileMediaStreams.VisiblePageCount = pageIndex;
				fileMediaStreams.PageWindowSize = pageIndex;
			}

			if (!(fileMediaStreams.PageSize == pageSize))
				fileMediaStreams.PageSize = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Binds a deferred query of the FileEntry7 items; needs Data to be an ItemContainer
			// once the view is initialized.
			fileMediaStreams.FileRecords =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is FileEntry7
						select d as FileEntry7);
		}

		fileMediaStreams.Reload();
		}
		

		
		/// <summary>
		/// Paging choice as elsewhere, started through BeginLoadLinksPage.
		/// </summary>
		public IAsyncResult BeginLoadLinks2(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadLinksPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadLinksPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Tests and loads fileMediaStreams: the pool step runs LoadFilesPage on the UI thread and
		/// EndLoadLinks reloads the list.
		/// </summary>
		public IAsyncResult BeginLoadLinksPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						if (!Refresh && fileMediaStreams != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Overwrites the shared field read by EndLoadLinks.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					uiDispatcher.Invoke(new Action(() => LoadFilesPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					// On failure the exception is thrown on the UI thread and EndLoadLinks never
					// runs.
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadLinks(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets linksEnded, marshals to the stored dispatcher if needed, reloads fileMediaStreams,
		/// then calls the callback.
		/// </summary>
		public void EndLoadLinks(IAsyncResult result, AsyncCallback callback)
		{
			linksEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadLinks), result, callback); return;}
			fileMediaStreams.Reload();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadLinks; only null is accepted by the setter.
		/// </summary>
		public FileListView16 FileMessages
		{
			get { if (fileMessages == null) LoadLinks(); return fileMessages; }
			set { if (value == null) { fileMessages = null; } }
		}

		public void LoadLinks()
		{
			if (page != null && page.Document != null)
			{LoadLinksPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadLinksPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileMessages: pageIndex goes to PagingThreshold and PagingStep, pageSize to
		/// CurrentPageIndex.
		/// </summary>
		public void LoadLinksPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileMessages != null)
						return;
						if (fileMessages == null)
						fileMessages = new FileListView16();
			if (!(fileMessages.PagingThreshold == pageIndex))
			{
				fileMessages.PagingThreshold = pageIndex;
				fileMessages.PagingStep = pageIndex;
			}

			if (!(fileMessages.CurrentPageIndex == pageSize))
				fileMessages.CurrentPageIndex = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Deferred query of the FileRecord29 items, set only when the view is initialized.
			fileMessages.CustomSource =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is FileRecord29
						select d as FileRecord29);
		}

		fileMessages.Reload();
		}
		

		
		/// <summary>
		/// Paging choice as elsewhere, started through BeginLoadSharesPage.
		/// </summary>
		public IAsyncResult BeginLoadShares(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadSharesPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadSharesPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Tests and loads fileMessages through LoadLinksPage; EndLoadShares reloads it.
		/// </summary>
		public IAsyncResult BeginLoadSharesPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						if (!Refresh && fileMessages != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Overwrites the shared field read by EndLoadShares.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					uiDispatcher.Invoke(new Action(() => LoadLinksPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadShares(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets sharesEnded, marshals if needed, reloads fileMessages, then calls the callback.
		/// </summary>
		public void EndLoadShares(IAsyncResult result, AsyncCallback callback)
		{
			sharesEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadShares), result, callback); return;}
			fileMessages.Reload();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadShares; only null is accepted by the setter.
		/// </summary>
		public FileListView3 FileExecutables
		{
			get { if (fileExecutables == null) LoadShares(); return fileExecutables; }
			set { if (value == null) { fileExecutables = null; } }
		}

		public void LoadShares()
		{
			if (page != null && page.Document != null)
			{LoadSharesPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadSharesPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileExecutables: pageIndex goes to PageIndex and PageWindow, pageSize to PageSize.
		/// </summary>
		public void LoadSharesPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileExecutables != null)
						return;
						if (fileExecutables == null)
						fileExecutables = new FileListView3();
			if (!(fileExecutables.PageIndex == pageIndex))
			{
				fileExecutables.PageIndex = pageIndex;
				fileExecutables.PageWindow = pageIndex;
			}

			if (!(fileExecutables.PageSize == pageSize))
				fileExecutables.PageSize = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Deferred query of the FileEntry13 items, set only when the view is initialized.
			fileExecutables.ItemsSource =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is FileEntry13
						select d as FileEntry13);
		}

		// This list is updated through Refresh rather than Reload, here and in EndLoadUsers.
		fileExecutables.Refresh();
		}
		

		
		/// <summary>
		/// Paging choice as elsewhere, started through BeginLoadUsersPage.
		/// </summary>
		public IAsyncResult BeginLoadUsers(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadUsersPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadUsersPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Tests and loads fileExecutables through LoadSharesPage; EndLoadUsers refreshes it.
		/// </summary>
		public IAsyncResult BeginLoadUsersPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						if (!Refresh && fileExecutables != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Overwrites the shared field read by EndLoadUsers.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					uiDispatcher.Invoke(new Action(() => LoadSharesPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadUsers(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets usersEnded, marshals if needed, refreshes fileExecutables, then calls the callback.
		/// </summary>
		public void EndLoadUsers(IAsyncResult result, AsyncCallback callback)
		{
			usersEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadUsers), result, callback); return;}
			fileExecutables.Refresh();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadUsers; only null is accepted by the setter.
		/// </summary>
		public FileListControl2 FileLibrarys
		{
			get { if (fileLibraries == null) LoadUsers(); return fileLibraries; }
			set { if (value == null) { fileLibraries = null; } }
		}

		public void LoadUsers()
		{
			if (page != null && page.Document != null)
			{LoadUsersPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadUsersPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileLibraries: pageIndex goes to PageOffset and PageSpan, pageSize to
		/// CurrentPageIndex.
		/// </summary>
		public void LoadUsersPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileLibraries != null)
						return;
						if (fileLibraries == null)
						fileLibraries = new FileListControl2();
			if (!(fileLibraries.PageOffset == pageIndex))
			{
				fileLibraries.PageOffset = pageIndex;
				fileLibraries.PageSpan = pageIndex;
			}

			if (!(fileLibraries.CurrentPageIndex == pageSize))
				fileLibraries.CurrentPageIndex = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Deferred query of the FileRecord23 items, set only when the view is initialized.
			fileLibraries.RecordRows =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is FileRecord23
						select d as FileRecord23);
		}

		fileLibraries.Reload();
		}
		

		
		/// <summary>
		/// Paging choice as elsewhere, started through BeginLoadTagsPage.
		/// </summary>
		public IAsyncResult BeginLoadTags2(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadTagsPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadTagsPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Tests and loads fileLibraries through LoadUsersPage; EndLoadTags2 reloads it.
		/// </summary>
		public IAsyncResult BeginLoadTagsPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						if (!Refresh && fileLibraries != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Overwrites the shared field read by EndLoadTags2.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					uiDispatcher.Invoke(new Action(() => LoadUsersPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadTags2(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets tagsEnded, marshals if needed, reloads fileLibraries, then calls the callback.
		/// </summary>
		public void EndLoadTags2(IAsyncResult result, AsyncCallback callback)
		{
			tagsEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadTags2), result, callback); return;}
			fileLibraries.Reload();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadTags; only null is accepted by the setter.
		/// </summary>
		public FileListView4 FileCustomAppDatas
		{
			get { if (fileCustomAppData == null) LoadTags(); return fileCustomAppData; }
			set { if (value == null) { fileCustomAppData = null; } }
		}

		public void LoadTags()
		{
			if (page != null && page.Document != null)
			{LoadTagsPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadTagsPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileCustomAppData: pageIndex goes to PageIndex and PageWindow, pageSize to
		/// PageSize.
		/// </summary>
		public void LoadTagsPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileCustomAppData != null)
						return;
						if (fileCustomAppData == null)
						fileCustomAppData = new FileListView4();
			if (!(fileCustomAppData.PageIndex == pageIndex))
			{
				fileCustomAppData.PageIndex = pageIndex;
				fileCustomAppData.PageWindow = pageIndex;
			}

			if (!(fileCustomAppData.PageSize == pageSize))
				fileCustomAppData.PageSize = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Deferred query of the FileEntry5 items, set only when the view is initialized.
			fileCustomAppData.ItemsSource =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is FileEntry5
						select d as FileEntry5);
		}

		fileCustomAppData.Reload();
		}
		

		
		/// <summary>
		/// Paging choice as elsewhere, started through BeginLoadNotesPage.
		/// </summary>
		public IAsyncResult BeginLoadNotes2(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadNotesPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadNotesPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Tests and loads fileCustomAppData through LoadTagsPage; EndLoadNotes2 reloads it.
		/// </summary>
		public IAsyncResult BeginLoadNotesPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						if (!Refresh && fileCustomAppData != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Overwrites the shared field read by EndLoadNotes2.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					uiDispatcher.Invoke(new Action(() => LoadTagsPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadNotes2(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets notesEnded, marshals if needed, reloads fileCustomAppData, then calls the callback.
		/// </summary>
		public void EndLoadNotes2(IAsyncResult result, AsyncCallback callback)
		{
			notesEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadNotes2), result, callback); return;}
			fileCustomAppData.Reload();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadNotes; only null is accepted by the setter.
		/// </summary>
		public FileListView13 FileMicrosoftOffices
		{
			get { if (fileMicrosoftOffices == null) LoadNotes(); return fileMicrosoftOffices; }
			set { if (value == null) { fileMicrosoftOffices = null; } }
		}

		public void LoadNotes()
		{
			if (page != null && page.Document != null)
			{LoadNotesPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadNotesPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileMicrosoftOffices: pageIndex goes to PageIndex and PageGap, pageSize to
		/// CurrentPageIndex.
		/// </summary>
		public void LoadNotesPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileMicrosoftOffices != null)
						return;
						if (fileMicrosoftOffices == null)
						fileMicrosoftOffices = new FileListView13();
			if (!(fileMicrosoftOffices.PageIndex == pageIndex))
			{
				fileMicrosoftOffices.PageIndex = pageIndex;
				fileMicrosoftOffices.PageGap = pageIndex;
			}

			if (!(fileMicrosoftOffices.CurrentPageIndex == pageSize))
				fileMicrosoftOffices.CurrentPageIndex = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Deferred query of the FileEntry4 items, set only when the view is initialized.
			fileMicrosoftOffices.SourceRecords =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is Data.FileSystemVShellDB.FileEntry4
						select d as Data.FileSystemVShellDB.FileEntry4);
		}

		fileMicrosoftOffices.Reload();
		}
		

		
		/// <summary>
		/// Paging choice as elsewhere, started through BeginLoadAttachmentsPage.
		/// </summary>
		public IAsyncResult BeginLoadAttachments2(System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
			if (page != null && page.Document != null)
			{return BeginLoadAttachmentsPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);}
			else
			{return BeginLoadAttachmentsPage(20, 50, false, uiDispatcher, callback, state);}
		}

		/// <summary>
		/// Tests and loads fileMicrosoftOffices through LoadNotesPage; EndLoadAttachments2 reloads
		/// it.
		/// </summary>
		public IAsyncResult BeginLoadAttachmentsPage(int pageIndex, int pageSize, bool Refresh, System.Windows.Threading.Dispatcher uiDispatcher, AsyncCallback callback, object state)
		{
						if (!Refresh && fileMicrosoftOffices != null)
						{
				if (callback != null)
				{
					CompletedAsyncResult completed = new CompletedAsyncResult();
					completed.AsyncState = state;
					callback.Invoke(completed);
				}

							return null;
						}
						else {
						
						Action loadAction = null;
						AsyncCallback completion = null;
								// Overwrites the shared field read by EndLoadAttachments2.
								dispatcher = uiDispatcher;
                 loadAction =
                 	() =>
                 	{
					uiDispatcher.Invoke(new Action(() => LoadNotesPage(pageIndex, pageSize, Refresh)));
					}
					;

					completion =
					ar =>
					{
					try { loadAction.EndInvoke(ar); }
					catch (Exception ex) { uiDispatcher.BeginInvoke(new Action(() => { throw new System.Reflection.TargetInvocationException(ex); })); return; }
					uiDispatcher.Invoke(new Action(() => EndLoadAttachments2(ar, callback)));
				};

			return loadAction.BeginInvoke(completion, state);
			}
		}

		
		/// <summary>
		/// Sets attachmentsEnded, marshals if needed, reloads fileMicrosoftOffices, then calls the
		/// callback.
		/// </summary>
		public void EndLoadAttachments2(IAsyncResult result, AsyncCallback callback)
		{
			attachmentsEnded = true;

			if (!dispatcher.CheckAccess())
			{dispatcher.Invoke(new GarreLix.FileSystem.UI.FileSystemVShellDB.AsyncInvoker(EndLoadAttachments2), result, callback); return;}
			fileMicrosoftOffices.Reload();
		if (callback != null)callback(result);
		}

		/// <summary>
		/// Built lazily by LoadAttachments2; only null is accepted by the setter.
		/// </summary>
		public FileListControl FileWebUrls
		{
			get { if (fileWebUrls == null) LoadAttachments2(); return fileWebUrls; }
			set { if (value == null) { fileWebUrls = null; } }
		}

		public void LoadAttachments2()
		{
			if (page != null && page.Document != null)
			{LoadAttachmentsPage(page.Document.PageIndex, page.Document.CurrentPageIndex, false);}
			else
			{LoadAttachmentsPage(20, 50, false);}
		}

		/// <summary>
		/// Fills fileWebUrls: pageIndex goes to PageIndex and PageWindow, pageSize to TakeCount.
		/// </summary>
		public void LoadAttachmentsPage(int pageIndex, int pageSize, bool Refresh)
		{
						if (!Refresh && fileWebUrls != null)
						return;
						if (fileWebUrls == null)
						fileWebUrls = new FileListControl();
			if (!(fileWebUrls.PageIndex == pageIndex))
			{
				fileWebUrls.PageIndex = pageIndex;
				fileWebUrls.PageWindow = pageIndex;
			}

			if (!(fileWebUrls.TakeCount == pageSize))
				fileWebUrls.TakeCount = pageSize;
		
		if (FileSystemSyncView.IsInitialized)
		{
			// Deferred query of the FileRecord7 items, set only when the view is initialized;
			// Reload runs either way.
			fileWebUrls.ItemsSource =
					(from d in 
						(Data as ItemContainer).Items					
						where d
						is FileRecord7
						select d as FileRecord7);
		}

		fileWebUrls.Reload();
		}

	}
}
