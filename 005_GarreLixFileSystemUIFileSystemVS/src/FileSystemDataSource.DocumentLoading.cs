/*
 * Lazily builds and refreshes a set of paged collection views on FileSystemDataSource, each filled
 * from the Data object or fetched through FileSystemSyncView. Every collection follows one
 * pattern. A property getter runs a synchronous Load on its first read. A parameterless Load takes
 * paging values from page.Document or falls back to 20 and 50. A Load overload applies paging,
 * binds a source and calls Reload. A Begin/End pair fetches the collection on a worker thread and
 * finishes on the UI dispatcher. The source bound depends on FileSystemSyncView.IsInitialized:
 * Data is cast to ActiveRecord when it is false and to ItemContainer when it is true.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Paging values come from page.Document only when both page and its Document are non-null;
        /// otherwise 20 and 50 are passed. Refresh is false here, so an already loaded
        /// fileBackupStores is reused instead of fetched again.
        /// </summary>
        public IAsyncResult BeginLoadDocuments(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadDocuments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadDocuments(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// This overload reads only Refresh and whether fileBackupStores is already set; pageIndex
        /// and pageSize are not used on the asynchronous path.
        /// </summary>
        public IAsyncResult BeginLoadDocuments(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            // With data present and no refresh, the callback runs synchronously on the caller's
            // thread with a CompletedAsyncResult carrying state, and null is returned. Callers of
            // any Begin method here therefore have to accept a null result.
            if (!Refresh && fileBackupStores != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            // Stored before the work starts so the completion delegate can marshal to it. The
            // field is shared by every Begin method in this class, so the latest Begin call that
            // starts a load decides which dispatcher all pending completions use.
            dispatcher = uiDispatcher;
            // Passed to the delegate's BeginInvoke below, so the fetch runs on a thread-pool
            // thread and replaces fileBackupStores with the result of GetFileBackupStores.
            Action load = () => fileBackupStores = FileSystemSyncView.GetFileBackupStores();
            // Runs on the worker thread after load returns. It sets the flag, then, when not on
            // the dispatcher's thread, synchronously Invokes EndLoadDocuments. That call repeats
            // the flag, passes the access check on the UI thread and does Reload and the caller's
            // callback there, so the callback always ends up on the dispatcher thread.
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                documentsLoaded = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadDocuments), ar, callback);
                    return;
                }
                // Reached directly only when the completion already runs on the dispatcher thread,
                // for example if the dispatcher's thread itself is the one completing.
                fileBackupStores.Reload();
                if (callback != null)
                    callback(ar);
            });
            // state flows through BeginInvoke, so ar.AsyncState seen by the caller's callback
            // equals the state given to this method.
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Public completion step and also the marshal target for BeginLoadDocuments. Off the UI
        /// thread it re-enters itself via dispatcher.Invoke, which blocks until the UI-thread pass
        /// has reloaded and invoked the callback. It requires dispatcher to have been set by an
        /// earlier Begin call on this instance.
        /// </summary>
        public void EndLoadDocuments(IAsyncResult result, AsyncCallback callback)
        {
            documentsLoaded = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadDocuments), result, callback);
                return;
            }
            fileBackupStores.Reload();
            if (callback != null)
                callback(result);
        }

        /// <summary>
        /// The first read with a null field runs LoadDocuments synchronously on the reading thread.
        /// The setter acts only on null, which clears the cached view so the next read rebuilds it;
        /// assigning any non-null value leaves the field unchanged.
        /// </summary>
        public DataFeedAgent FileDataFeedAgents
        {
            get
            {
                if (fileDataFeedAgents == null)
                    LoadDocuments();
                return fileDataFeedAgents;
            }
            set
            {
                if (value == null)
                    fileDataFeedAgents = null;
            }
        }
        public void LoadDocuments()
        {
            if (page != null && page.Document != null)
                LoadDocuments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadDocuments(20, 50, false);
        }
        /// <summary>
        /// Returns at once when a view exists and Refresh is false. Otherwise it creates the
        /// DataFeedAgent if missing, applies paging, binds a source and reloads. pageIndex feeds
        /// the window size and pageSize feeds CurrentPageIndex, so the parameterless LoadDocuments
        /// with no page sets the window to 20 and the current page index to 50.
        /// </summary>
        public void LoadDocuments(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && fileDataFeedAgents != null)
                return;
            if (fileDataFeedAgents == null)
            {
                fileDataFeedAgents = new DataFeedAgent();
            }
            // The chained assignment gives both properties the same value; for example, pageIndex
            // 20 sets PageWindowSize and PagesPerFetch to 20. When PageWindowSize already equals
            // pageIndex, PagesPerFetch is not touched, even if it differs.
            if (fileDataFeedAgents.PageWindowSize != pageIndex)
                fileDataFeedAgents.PagesPerFetch = ((fileDataFeedAgents.PageWindowSize = pageIndex));
            if (fileDataFeedAgents.CurrentPageIndex != pageSize)
                fileDataFeedAgents.CurrentPageIndex = pageSize;
            // Before FileSystemSyncView is initialized, Data is read as ActiveRecord and bound
            // through FileItemSource; afterwards it is read as ItemContainer and bound through
            // ItemSourceNodes. A Data of any other type makes the cast throw InvalidCastException.
            if (!FileSystemSyncView.IsInitialized)
            {
                // On refresh the record's loaded flag is cleared before its FileDataFeedAgents is
                // read, so the read below happens with the flag already false.
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FileDataFeedAgentsLoaded = false;
                fileDataFeedAgents.FileItemSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FileDataFeedAgents;
            }
            else
            {
                // On refresh the container's refresh flag is set before its FileDataFeedAgents is
                // read below.
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshFileDataFeedAgents = true;
                fileDataFeedAgents.ItemSourceNodes = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).FileDataFeedAgents;

            }
            // Runs on the caller's thread, unlike the Begin path, which reloads on the dispatcher
            // thread.
            fileDataFeedAgents.Reload();
        }


        /// <summary>
        /// Same fallback as BeginLoadDocuments, but the target is fileDataFeedAgents, which
        /// LoadDocuments and the FileDataFeedAgents getter also fill.
        /// </summary>
        public IAsyncResult BeginRefreshDocuments(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginRefreshDocuments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginRefreshDocuments(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Because fileDataFeedAgents is shared with LoadDocuments, a finished synchronous load
        /// makes this return immediately through the completed path unless Refresh is true.
        /// </summary>
        public IAsyncResult BeginRefreshDocuments(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && fileDataFeedAgents != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            // Replaces the view built by LoadDocuments with the object returned by
            // GetFileDataFeedAgents; the paging and source set there are not applied to the new
            // object here.
            Action load = () => fileDataFeedAgents = FileSystemSyncView.GetFileDataFeedAgents();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // The flag is set on the worker thread before marshalling, and set again in
                // EndRefreshDocuments on the UI thread.
                documentsRefreshed = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndRefreshDocuments), ar, callback);
                    return;
                }
                fileDataFeedAgents.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginRefreshDocuments, with the same blocking Invoke and the same
        /// requirement that dispatcher was set first.
        /// </summary>
        public void EndRefreshDocuments(IAsyncResult result, AsyncCallback callback)
        {
            documentsRefreshed = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndRefreshDocuments), result, callback);
                return;
            }
            fileDataFeedAgents.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// The getter builds through LoadFolders2 on first read. Only a null assignment clears the
        /// cache; other values are ignored.
        /// </summary>
        public FileListView10 FileNodes
        {
            get
            {
                if (fileNodes == null)
                    LoadFolders2();
                return fileNodes;
            }
            set
            {
                if (value == null)
                    fileNodes = null;
            }
        }
        public void LoadFolders2()
        {
            if (page != null && page.Document != null)
                LoadFolders(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadFolders(20, 50, false);
        }
        /// <summary>
        /// Same flow as LoadDocuments, but for FileListView10 the second argument goes to PageSize
        /// instead of CurrentPageIndex. With no page, 20 sets PageWindowSize and PagesPerFetch, and
        /// 50 sets PageSize.
        /// </summary>
        public void LoadFolders(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && fileNodes != null)
                return;
            if (fileNodes == null)
            {
                fileNodes = new FileListView10();
            }
            if (fileNodes.PageWindowSize != pageIndex)
                fileNodes.PagesPerFetch = ((fileNodes.PageWindowSize = pageIndex));
            if (fileNodes.PageSize != pageSize)
                fileNodes.PageSize = pageSize;
            // Picks the ActiveRecord or ItemContainer view of Data by
            // FileSystemSyncView.IsInitialized, as the other loaders do, and binds its FileNodes.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FileNodesLoaded = false;
                fileNodes.FileItemSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FileNodes;
            }
            else
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshFileNodes = true;
                fileNodes.ItemSourceNodes = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).FileNodes;

            }
            fileNodes.Reload();
        }


        /// <summary>
        /// Fallback paging of 20 and 50 when page or page.Document is null; Refresh stays false.
        /// </summary>
        public IAsyncResult BeginLoadFolders(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadFolders(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadFolders(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Checks fileNodes, the same field behind FileNodes and LoadFolders, so any earlier load
        /// makes this complete synchronously and return null.
        /// </summary>
        public IAsyncResult BeginLoadFolders(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && fileNodes != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            // Worker-thread fetch that replaces fileNodes with the result of GetFileNodes.
            Action load = () => fileNodes = FileSystemSyncView.GetFileNodes();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // The flag is set before marshalling, then EndLoadFolders reloads fileNodes and
                // calls back on the dispatcher thread.
                foldersLoaded = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadFolders), ar, callback);
                    return;
                }
                fileNodes.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadFolders; dispatcher.Invoke blocks the worker until the
        /// UI-thread pass finishes.
        /// </summary>
        public void EndLoadFolders(IAsyncResult result, AsyncCallback callback)
        {
            foldersLoaded = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadFolders), result, callback);
                return;
            }
            fileNodes.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by extFileNodes and built through LoadFiles2 on first read. Only a null
        /// assignment clears it.
        /// </summary>
        public FileListView10 ExtFileNodes
        {
            get
            {
                if (extFileNodes == null)
                    LoadFiles2();
                return extFileNodes;
            }
            set
            {
                if (value == null)
                    extFileNodes = null;
            }
        }
        public void LoadFiles2()
        {
            if (page != null && page.Document != null)
                LoadFiles(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadFiles(20, 50, false);
        }
        /// <summary>
        /// Same steps as LoadFolders applied to extFileNodes, again with the second argument going
        /// to PageSize.
        /// </summary>
        public void LoadFiles(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && extFileNodes != null)
                return;
            if (extFileNodes == null)
            {
                extFileNodes = new FileListView10();
            }
            if (extFileNodes.PageWindowSize != pageIndex)
                extFileNodes.PagesPerFetch = ((extFileNodes.PageWindowSize = pageIndex));
            if (extFileNodes.PageSize != pageSize)
                extFileNodes.PageSize = pageSize;
            // Binds ExtFileNodes from the ActiveRecord before initialization and from the
            // ItemContainer after it; on refresh the matching flag is changed first.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).ExtFileNodesLoaded = false;
                extFileNodes.FileItemSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).ExtFileNodes;
            }
            else
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshExtFileNodes = true;
                extFileNodes.ItemSourceNodes = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).ExtFileNodes;

            }
            extFileNodes.Reload();
        }


        /// <summary>
        /// Falls back to 20 and 50 like the other parameterless Begin methods.
        /// </summary>
        public IAsyncResult BeginLoadFiles(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadFiles(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadFiles(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Completes synchronously with a CompletedAsyncResult and returns null when extFileNodes
        /// exists and Refresh is false.
        /// </summary>
        public IAsyncResult BeginLoadFiles(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && extFileNodes != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            // Worker-thread fetch through GetExtFileNodes that overwrites extFileNodes.
            Action load = () => extFileNodes = FileSystemSyncView.GetExtFileNodes();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // Sets filesLoaded2, then routes completion through EndLoadFiles2 when it is off
                // the dispatcher thread.
                filesLoaded2 = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadFiles2), ar, callback);
                    return;
                }
                extFileNodes.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadFiles: it reloads extFileNodes and invokes the callback on
        /// the UI thread.
        /// </summary>
        public void EndLoadFiles2(IAsyncResult result, AsyncCallback callback)
        {
            filesLoaded2 = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadFiles2), result, callback);
                return;
            }
            extFileNodes.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by folders and built through LoadAttachments on first read; assigning null
        /// discards the catalog.
        /// </summary>
        public FileFilterCatalog Folders
        {
            get
            {
                if (folders == null)
                    LoadAttachments();
                return folders;
            }
            set
            {
                if (value == null)
                    folders = null;
            }
        }
        public void LoadAttachments()
        {
            if (page != null && page.Document != null)
                LoadAttachments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadAttachments(20, 50, false);
        }
        /// <summary>
        /// FileFilterCatalog uses different paging names. The first argument sets MinPages and
        /// MaxVisiblePages, and the second sets CurrentPageIndex.
        /// </summary>
        public void LoadAttachments(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && folders != null)
                return;
            if (folders == null)
            {
                folders = new FileFilterCatalog();
            }
            // The chained assignment gives both properties the same value, e.g. 20 for both with
            // no page. MaxVisiblePages is only rewritten when MinPages differs from pageIndex.
            if (folders.MinPages != pageIndex)
                folders.MaxVisiblePages = ((folders.MinPages = pageIndex));
            if (folders.CurrentPageIndex != pageSize)
                folders.CurrentPageIndex = pageSize;
            // The source goes to RecordSource before FileSystemSyncView is initialized and to
            // ItemSource afterwards, both taken from the Folders member of the matching view of
            // Data.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FoldersLoaded = false;
                folders.RecordSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).Folders;
            }
            else
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshFolders = true;
                folders.ItemSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).Folders;

            }
            folders.Reload();
        }


        public IAsyncResult BeginLoadAttachments(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadAttachments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadAttachments(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Skips the fetch when folders exists and Refresh is false, invoking the callback
        /// synchronously and returning null.
        /// </summary>
        public IAsyncResult BeginLoadAttachments(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && folders != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            // Worker-thread fetch that replaces folders with the catalog returned by GetFolders.
            Action load = () => folders = FileSystemSyncView.GetFolders();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // Sets attachmentsLoaded before marshalling; EndLoadAttachments finishes on the
                // dispatcher thread.
                attachmentsLoaded = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadAttachments), ar, callback);
                    return;
                }
                folders.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadAttachments, relying on a dispatcher already set by a Begin
        /// call.
        /// </summary>
        public void EndLoadAttachments(IAsyncResult result, AsyncCallback callback)
        {
            attachmentsLoaded = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadAttachments), result, callback);
                return;
            }
            folders.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by folderLinks and built through LoadComments on first read; a null assignment
        /// clears it.
        /// </summary>
        public FolderLinkView FolderLinks
        {
            get
            {
                if (folderLinks == null)
                    LoadComments();
                return folderLinks;
            }
            set
            {
                if (value == null)
                    folderLinks = null;
            }
        }
        public void LoadComments()
        {
            if (page != null && page.Document != null)
                LoadComments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadComments(20, 50, false);
        }
        /// <summary>
        /// For FolderLinkView the first argument sets VisiblePageCount and PrefetchPages, and the
        /// second sets CurrentPageIndex.
        /// </summary>
        public void LoadComments(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && folderLinks != null)
                return;
            if (folderLinks == null)
            {
                folderLinks = new FolderLinkView();
            }
            // The chained assignment makes PrefetchPages equal VisiblePageCount, e.g. both 20 from
            // the fallback path.
            if (folderLinks.VisiblePageCount != pageIndex)
                folderLinks.PrefetchPages = ((folderLinks.VisiblePageCount = pageIndex));
            if (folderLinks.CurrentPageIndex != pageSize)
                folderLinks.CurrentPageIndex = pageSize;
            // The ActiveRecord's FolderLinks is bound through FolderEntries, and the
            // ItemContainer's FolderLinks through the view's FolderLinks property.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FolderLinksLoaded = false;
                folderLinks.FolderEntries = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FolderLinks;
            }
            else
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshFolderLinks = true;
                folderLinks.FolderLinks = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).FolderLinks;

            }
            folderLinks.Reload();
        }


        public IAsyncResult BeginLoadComments(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadComments(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadComments(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Same short-circuit and worker-thread fetch as the other Begin methods, keyed on
        /// folderLinks.
        /// </summary>
        public IAsyncResult BeginLoadComments(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && folderLinks != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            // Worker-thread fetch through GetFolderLinks that replaces folderLinks.
            Action load = () => folderLinks = FileSystemSyncView.GetFolderLinks();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // Sets commentsLoaded, then completes through EndLoadComments on the dispatcher
                // thread.
                commentsLoaded = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadComments), ar, callback);
                    return;
                }
                folderLinks.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadComments; the callback runs only after folderLinks.Reload on
        /// the UI thread.
        /// </summary>
        public void EndLoadComments(IAsyncResult result, AsyncCallback callback)
        {
            commentsLoaded = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadComments), result, callback);
                return;
            }
            folderLinks.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by the noteList field and built through LoadNotes2 on first read; a null
        /// assignment clears noteList.
        /// </summary>
        public EntryQueryView Entries
        {
            get
            {
                if (noteList == null)
                    LoadNotes2();
                return noteList;
            }
            set
            {
                if (value == null)
                    noteList = null;
            }
        }
        public void LoadNotes2()
        {
            if (page != null && page.Document != null)
                LoadNotes(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadNotes(20, 50, false);
        }
        /// <summary>
        /// Same steps as LoadDocuments for an EntryQueryView: the first argument sets the window
        /// size and fetch count, and the second sets CurrentPageIndex.
        /// </summary>
        public void LoadNotes(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && noteList != null)
                return;
            if (noteList == null)
            {
                noteList = new EntryQueryView();
            }
            if (noteList.PageWindowSize != pageIndex)
                noteList.PagesPerFetch = ((noteList.PageWindowSize = pageIndex));
            if (noteList.CurrentPageIndex != pageSize)
                noteList.CurrentPageIndex = pageSize;
            if (!FileSystemSyncView.IsInitialized)
            {
                // In the ActiveRecord branch a refresh sets RefreshEntries to true, the same flag
                // name the ItemContainer branch sets, rather than clearing a loaded flag as the
                // other loaders do.
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).RefreshEntries = true;
                noteList.FileItemSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).Entries;
            }
            else
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshEntries = true;
                noteList.ItemSourceNodes = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).Entries;

            }
            noteList.Reload();
        }


        public IAsyncResult BeginLoadNotes(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadNotes(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadNotes(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Keyed on noteList. Existing data without Refresh completes synchronously and returns
        /// null.
        /// </summary>
        public IAsyncResult BeginLoadNotes(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && noteList != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            // Worker-thread fetch through GetNoteList that replaces noteList.
            Action load = () => noteList = FileSystemSyncView.GetNoteList();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // Sets notesLoaded, then completes through EndLoadNotes on the dispatcher thread.
                notesLoaded = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadNotes), ar, callback);
                    return;
                }
                noteList.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadNotes; it reloads noteList and then invokes the callback on
        /// the UI thread.
        /// </summary>
        public void EndLoadNotes(IAsyncResult result, AsyncCallback callback)
        {
            notesLoaded = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadNotes), result, callback);
                return;
            }
            noteList.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by folderNotes and built through LoadTags2 on first read; only null clears it.
        /// </summary>
        public FolderNoteList FolderNotes
        {
            get
            {
                if (folderNotes == null)
                    LoadTags2();
                return folderNotes;
            }
            set
            {
                if (value == null)
                    folderNotes = null;
            }
        }
        public void LoadTags2()
        {
            if (page != null && page.Document != null)
                LoadTags(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadTags(20, 50, false);
        }
        /// <summary>
        /// Same steps as LoadDocuments for a FolderNoteList, with the first argument setting
        /// PageWindowSize and PagesPerFetch and the second setting CurrentPageIndex.
        /// </summary>
        public void LoadTags(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && folderNotes != null)
                return;
            if (folderNotes == null)
            {
                folderNotes = new FolderNoteList();
            }
            if (folderNotes.PageWindowSize != pageIndex)
                folderNotes.PagesPerFetch = ((folderNotes.PageWindowSize = pageIndex));
            if (folderNotes.CurrentPageIndex != pageSize)
                folderNotes.CurrentPageIndex = pageSize;
            // On refresh, FolderNotesLoaded is cleared on the ActiveRecord or RefreshFolderNotes
            // is set on the ItemContainer before FolderNotes is bound.
            if (!FileSystemSyncView.IsInitialized)
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FolderNotesLoaded = false;
                folderNotes.FileItemSource = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ActiveRecord)Data).FolderNotes;
            }
            else
            {
                if (Refresh)
                    ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).RefreshFolderNotes = true;
                folderNotes.ItemSourceNodes = ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).FolderNotes;

            }
            folderNotes.Reload();
        }


        public IAsyncResult BeginLoadTags(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadTags(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadTags(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Keyed on folderNotes; the fetch below uses GetFolderNotes and completes through
        /// EndLoadTags.
        /// </summary>
        public IAsyncResult BeginLoadTags(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && folderNotes != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            Action load = () => folderNotes = FileSystemSyncView.GetFolderNotes();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // Sets tagsLoaded on the worker thread before marshalling to the dispatcher.
                tagsLoaded = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadTags), ar, callback);
                    return;
                }
                folderNotes.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadTags, with the same blocking Invoke and dispatcher
        /// precondition.
        /// </summary>
        public void EndLoadTags(IAsyncResult result, AsyncCallback callback)
        {
            tagsLoaded = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadTags), result, callback);
                return;
            }
            folderNotes.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by fileApplications and built through LoadLinks2 on first read; a null assignment
        /// clears it.
        /// </summary>
        public FileQueryView FileApplications
        {
            get
            {
                if (fileApplications == null)
                    LoadLinks2();
                return fileApplications;
            }
            set
            {
                if (value == null)
                    fileApplications = null;
            }
        }
        public void LoadLinks2()
        {
            if (page != null && page.Document != null)
                LoadLinks(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadLinks(20, 50, false);
        }
        /// <summary>
        /// There is no ActiveRecord branch here. Before FileSystemSyncView is initialized the view
        /// is only created, paged and reloaded with whatever source it already has, and Refresh
        /// only affects the early return.
        /// </summary>
        public void LoadLinks(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && fileApplications != null)
                return;
            if (fileApplications == null)
            {
                fileApplications = new FileQueryView();
            }
            if (fileApplications.PageWindowSize != pageIndex)
                fileApplications.PagesPerFetch = ((fileApplications.PageWindowSize = pageIndex));
            if (fileApplications.CurrentPageIndex != pageSize)
                fileApplications.CurrentPageIndex = pageSize;
            if (FileSystemSyncView.IsInitialized)
            {
                // Keeps only the ItemContainer's FileNodes entries that are FileRecord26 and casts
                // each one. The query is deferred, so the filter runs whenever the sequence is
                // enumerated rather than once here.
                fileApplications.ItemSourceNodes = (from d in ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).FileNodes
                                                    where d is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26
                                                    select d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord26);

            }
            fileApplications.Reload();
        }


        public IAsyncResult BeginLoadLinks(Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (page != null && page.Document != null)
                return BeginLoadLinks(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false, uiDispatcher, callback, state);
            return BeginLoadLinks(20, 50, false, uiDispatcher, callback, state);
        }
        /// <summary>
        /// Keyed on fileApplications. The fetch uses GetFileApplications, and the end step is
        /// EndLoadLinks2.
        /// </summary>
        public IAsyncResult BeginLoadLinks(int pageIndex, int pageSize, bool Refresh, Dispatcher uiDispatcher, AsyncCallback callback, object state)
        {
            if (!Refresh && fileApplications != null)
            {
                if (callback != null)
                {
                    var ar = new CompletedAsyncResult();
                    ar.AsyncState = state;
                    callback(ar);
                }
                return null;
            }
            dispatcher = uiDispatcher;
            Action load = () => fileApplications = FileSystemSyncView.GetFileApplications();
            var cb = new AsyncCallback(delegate(IAsyncResult ar)
            {
                // Sets linksLoaded2 before marshalling to the dispatcher thread.
                linksLoaded2 = true;
                if (!dispatcher.CheckAccess())
                {
                    dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadLinks2), ar, callback);
                    return;
                }
                fileApplications.Reload();
                if (callback != null)
                    callback(ar);
            });
            return load.BeginInvoke(cb, state);

        }
        /// <summary>
        /// Marshal target for BeginLoadLinks; it reloads fileApplications and then calls back on
        /// the UI thread.
        /// </summary>
        public void EndLoadLinks2(IAsyncResult result, AsyncCallback callback)
        {
            linksLoaded2 = true;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<IAsyncResult, AsyncCallback>(EndLoadLinks2), result, callback);
                return;
            }
            fileApplications.Reload();
            if (callback != null)
                callback(result);
        }


        /// <summary>
        /// Backed by fileBrowseables and built through LoadBookmarks on first read; only null
        /// clears it.
        /// </summary>
        public FileColumns FileBrowseables
        {
            get
            {
                if (fileBrowseables == null)
                    LoadBookmarks();
                return fileBrowseables;
            }
            set
            {
                if (value == null)
                    fileBrowseables = null;
            }
        }
        public void LoadBookmarks()
        {
            if (page != null && page.Document != null)
                LoadBookmarks(page.Document.PageWindowSize, page.Document.CurrentPageIndex, false);
            else
                LoadBookmarks(20, 50, false);
        }
        /// <summary>
        /// Mirrors LoadLinks for a FileColumns view. Paging is applied the same way, and a source
        /// is bound only after FileSystemSyncView is initialized.
        /// </summary>
        public void LoadBookmarks(int pageIndex, int pageSize, bool Refresh)
        {
            if (!Refresh && fileBrowseables != null)
                return;
            if (fileBrowseables == null)
            {
                fileBrowseables = new FileColumns();
            }
            if (fileBrowseables.PageWindowSize != pageIndex)
                fileBrowseables.PagesPerFetch = ((fileBrowseables.PageWindowSize = pageIndex));
            if (fileBrowseables.CurrentPageIndex != pageSize)
                fileBrowseables.CurrentPageIndex = pageSize;
            if (FileSystemSyncView.IsInitialized)
            {
                // Filters the same FileNodes sequence as LoadLinks, keeping FileRecord31 entries
                // instead of FileRecord26. It is deferred in the same way.
                fileBrowseables.ItemSourceNodes = (from d in ((GarreLix.FileSystem.Data.FileSystemVShellDB.ItemContainer)Data).FileNodes
                                                   where d is GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31
                                                   select d as GarreLix.FileSystem.Data.FileSystemVShellDB.FileRecord31);

            }
            // Reload runs even when no source was bound in this call, which happens whenever
            // FileSystemSyncView is not yet initialized.
            fileBrowseables.Reload();
        }
    }
}
