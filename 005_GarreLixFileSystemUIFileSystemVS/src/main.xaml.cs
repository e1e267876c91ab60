/*
 * Routes named data sets through a two-step load: BeginSearch starts an asynchronous load for one
 * set name, and Lookup later binds that set to a view and returns its pages. Both methods switch
 * on the same set-name strings. BeginSearch opens an update on page's Document when page is set,
 * and only the same-named Lookup case closes it, so a caller runs BeginSearch before Lookup with
 * the same name to keep the two balanced. All names from FileApplications through Ext_FileEMails
 * answer only while FileSystemSyncView.IsInitialized is true, and both methods return null
 * otherwise. "Entries" opens and closes no update.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataSource : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Picks the loader paired with setName and starts it with the view's current PageIndex and
        /// PageSize, returning that loader's IAsyncResult. view is read without a null check, so it
        /// must be non-null for any matching name. Unmatched names, and gated names while
        /// FileSystemSyncView.IsInitialized is false, return null; in those cases no update is
        /// opened, no field is cleared, and callback and state are never handed on. Example:
        /// PageIndex 2, PageSize 50, setName "FileNodes", Refresh true opens an update, clears
        /// fileNodes and calls BeginLoadFolders(2, 50, true, dispatcher, callback, state).
        /// </summary>
        public IAsyncResult BeginSearch(PageHost view, string setName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            // A C# switch on a string compares ordinally and with case, so "filenodes" matches
            // nothing and falls through to the final null; a null setName also matches no case.
            switch (setName)
            {
                // First of the seven ungated sets that begin the switch: each opens an update
                // whenever page is set, whatever FileSystemSyncView.IsInitialized says, and relies
                // on the same-named case in Lookup to end it.
                case "FileBackupStores":
                    // The cast to object makes this a plain reference test that no overloaded ==
                    // on page's type can change. When page is null the load still starts, just
                    // without an update bracket, and Lookup skips EndUpdate by the same test.
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    // With Refresh true the cached collection is dropped before the load starts.
                    // The flag is also forwarded to the loader, so both this method and the loader
                    // see the request.
                    if (Refresh) this.fileBackupStores = null;
                    // The loader's IAsyncResult is returned as is. dispatcher, callback and state
                    // go straight through, so completion is signalled by the loader and not by
                    // this method.
                    return BeginLoadDocuments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // Same steps as the case above, but on fileDataFeedAgents.
                case "FileDataFeedAgents":
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    if (Refresh) this.fileDataFeedAgents = null;
                    // This set alone starts BeginRefreshDocuments rather than a BeginLoad method;
                    // page index, size and Refresh are passed the same way.
                    return BeginRefreshDocuments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // Example with Refresh false: fileNodes keeps its value, an update is opened if
                // page is set, and BeginLoadFolders receives PageIndex, PageSize and false.
                case "FileNodes":
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    if (Refresh) this.fileNodes = null;
                    return BeginLoadFolders(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // The "Ext_" prefix of the set name becomes an "ext" prefix on the field; this set
                // stays ungated like FileNodes.
                case "Ext_FileNodes":
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    if (Refresh) this.extFileNodes = null;
                    return BeginLoadFiles(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // The set name, the cleared field and the loader are tied together only by this
                // case, so renaming one of them means changing this case and the matching Lookup
                // case together.
                case "Folders":
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    if (Refresh) this.folders = null;
                    return BeginLoadAttachments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // Ungated like the five cases above it; FolderLinks clears folderLinks and starts
                // BeginLoadComments.
                case "FolderLinks":
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    if (Refresh) this.folderLinks = null;
                    return BeginLoadComments(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // Last ungated set before the gated block; its Lookup counterpart is likewise
                // ungated.
                case "FolderNotes":
                    if ((object)this.page != null) this.page.Document.BeginUpdate();
                    if (Refresh) this.folderNotes = null;
                    return BeginLoadTags(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                // From here through Ext_FileEMails every case checks
                // FileSystemSyncView.IsInitialized first. A false value returns null before
                // BeginUpdate runs, so no update is left open, and the cached field survives even
                // when Refresh is true.
                case "FileApplications":
                    // Both BeginSearch and Lookup read this flag, each in its own call, and each
                    // gated set is opened and closed under the result that call sees.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // The update is opened only after the initialization check passes, keeping
                        // it in step with the gated Lookup case that ends it.
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        // Example: Refresh true with IsInitialized false leaves through the else
                        // above this line, so fileApplications keeps its old value and no loader
                        // starts.
                        if (Refresh) this.fileApplications = null;
                        return BeginLoadLinks(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Same gated pattern: check, open the update, clear fileBrowseables on Refresh,
                // then start BeginLoadFoldersPage.
                case "FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileBrowseables = null;
                        return BeginLoadFoldersPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears fileImages and BeginLoadFilesPage takes the view's page
                // index and size.
                case "FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileImages = null;
                        return BeginLoadFilesPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; fileMediaStreams is cleared only when both the check passes and Refresh
                // is true.
                case "FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileMediaStreams = null;
                        return BeginLoadLinksPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; returns null while uninitialized, otherwise the IAsyncResult from
                // BeginLoadSharesPage.
                case "FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileMessages = null;
                        return BeginLoadSharesPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; the Lookup case for this set reads pages through GetPages rather than
                // GetAllPages.
                case "FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileExecutables = null;
                        return BeginLoadUsersPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // The set name keeps the spelling "FileLibrarys" while the cleared field is
                // fileLibraries; callers must pass the name exactly as this case spells it.
                case "FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileLibraries = null;
                        return BeginLoadTagsPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // The set name ends in "AppDatas" but the field cleared on Refresh is
                // fileCustomAppData.
                case "FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileCustomAppData = null;
                        return BeginLoadNotesPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears fileMicrosoftOffices before BeginLoadAttachmentsPage
                // starts.
                case "FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileMicrosoftOffices = null;
                        return BeginLoadAttachmentsPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; the loader paired here is BeginLoadAccounts, and that pairing exists only
                // in this case.
                case "FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileWebUrls = null;
                        return BeginLoadAccounts(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; the "IEs" suffix is kept in both the set name and the field
                // fileWebUrlIEs.
                case "FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileWebUrlIEs = null;
                        return BeginLoadDatabases(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; fileImageExifs is cleared on Refresh and BeginLoadTables is started.
                case "FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileImageExifs = null;
                        return BeginLoadTables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; BeginLoadViews receives the same six arguments as every other loader.
                case "FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileVectorGraphics = null;
                        return BeginLoadViews(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; fileAudioStreams is cleared on Refresh before BeginLoadProcedures starts.
                case "FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileAudioStreams = null;
                        return BeginLoadProcedures(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; the order of steps is check, update, clear, load, the same as every gated
                // case.
                case "FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileVideoStreams = null;
                        return BeginLoadTriggers(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; fileCustomAudioStreams pairs with BeginLoadIndexes.
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileCustomAudioStreams = null;
                        return BeginLoadIndexes(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; fileCustomVideoStreams pairs with BeginLoadColumns.
                case "FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileCustomVideoStreams = null;
                        return BeginLoadColumns(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // From this case on, each loader is named after its own set; the earlier gated
                // cases reach loaders whose names differ from their sets.
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.fileEMails = null;
                        return BeginLoadFileEMails(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Each Ext_ set from here on clears an ext-prefixed field and starts a
                // BeginLoadExt loader, and is gated like its non-Ext counterpart, whereas
                // Ext_FileNodes above is ungated.
                case "Ext_FileApplications":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileApplications = null;
                        return BeginLoadExtFileApplications(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileBrowseables.
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileBrowseables = null;
                        return BeginLoadExtFileBrowseables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileImages.
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileImages = null;
                        return BeginLoadExtFileImages(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileMediaStreams.
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileMediaStreams = null;
                        return BeginLoadExtFileMediaStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileMessages.
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileMessages = null;
                        return BeginLoadExtFileMessages(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; like FileExecutables, its Lookup case calls GetPages.
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileExecutables = null;
                        return BeginLoadExtFileExecutables(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // The set name keeps "Ext_FileLibrarys" while the field and loader use
                // "Libraries".
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileLibraries = null;
                        return BeginLoadExtFileLibraries(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // The set name ends in "AppDatas"; the field is extFileCustomAppData and the
                // loader is BeginLoadExtFileCustomAppDatas.
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileCustomAppData = null;
                        return BeginLoadExtFileCustomAppDatas(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileMicrosoftOffices.
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileMicrosoftOffices = null;
                        return BeginLoadExtFileMicrosoftOffices(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileWebUrls.
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileWebUrls = null;
                        return BeginLoadExtFileWebUrls(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileWebUrlIEs.
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileWebUrlIEs = null;
                        return BeginLoadExtFileWebUrlIEs(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileImageExifs.
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileImageExifs = null;
                        return BeginLoadExtFileImageExifs(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileVectorGraphics.
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileVectorGraphics = null;
                        return BeginLoadExtFileVectorGraphics(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileAudioStreams.
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileAudioStreams = null;
                        return BeginLoadExtFileAudioStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileVideoStreams.
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileVideoStreams = null;
                        return BeginLoadExtFileVideoStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileCustomAudioStreams.
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileCustomAudioStreams = null;
                        return BeginLoadExtFileCustomAudioStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Gated; a refresh clears extFileCustomVideoStreams.
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileCustomVideoStreams = null;
                        return BeginLoadExtFileCustomVideoStreams(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Last gated set; past this point only "Entries" and the fall-through remain.
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((object)this.page != null) this.page.Document.BeginUpdate();
                        if (Refresh) this.extFileEMails = null;
                        return BeginLoadExtFileEMails(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Entries is ungated and opens no update, which matches its Lookup case, which
                // ends none.
                case "Entries":
                    // Refresh assigns through the Entries property rather than a field, so
                    // whatever that property's setter does runs here before BeginLoadNotes starts.
                    if (Refresh) this.Entries = null;
                    return BeginLoadNotes(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
            }
            // Reached only for names that match no case, because every case, gated or not, returns
            // inside the switch.
            return null;
        }
        /// <summary>
        /// Binds the named set to view and returns its pages, ending the update that the same-named
        /// BeginSearch case opened. view may be null, and then only the pages are returned. Results
        /// differ by cause: an unmatched name gives an empty array, while a gated set read before
        /// initialization gives null, so callers must check for null before indexing or iterating.
        /// Example: after BeginSearch for "FileNodes", Lookup(view, "FileNodes", ...) sets
        /// view.DataSource to FileNodes, reads its pages, calls EndUpdate and returns those pages.
        /// </summary>
        public IPageSource[] Lookup(PageHost view, string setName, bool Refresh)
        {
            // The case labels match BeginSearch's one for one, including the "FileLibrarys" and
            // "AppDatas" spellings, so a new set needs a case in both switches.
            switch (setName)
            {
                // Ungated, matching the ungated FileBackupStores case in BeginSearch.
                case "FileBackupStores":
                    // DataSource is assigned before the pages are read and before EndUpdate, so
                    // the view is already bound when the update ends.
                    if (view != null) view.DataSource = this.FileBackupStores;
                    // d is declared in this first section, but C# switch sections share one scope,
                    // so every later case reuses it. Each case assigns it before reading it, which
                    // the compiler requires.
                    var d = this.FileBackupStores.GetAllPages();
                    // Ends the update opened by the same-named BeginSearch case; the same
                    // reference test on page keeps the two calls paired when page is null.
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    // The pages are read before EndUpdate, so the returned array is the one
                    // obtained while the update was still open.
                    return d;
                case "FileDataFeedAgents":
                    if (view != null) view.DataSource = this.FileDataFeedAgents;
                    d = this.FileDataFeedAgents.GetAllPages();
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    return d;
                case "FileNodes":
                    if (view != null) view.DataSource = this.FileNodes;
                    d = this.FileNodes.GetAllPages();
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    return d;
                // The set name "Ext_FileNodes" maps to the property ExtFileNodes.
                case "Ext_FileNodes":
                    if (view != null) view.DataSource = this.ExtFileNodes;
                    d = this.ExtFileNodes.GetAllPages();
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    return d;
                case "Folders":
                    if (view != null) view.DataSource = this.Folders;
                    d = this.Folders.GetAllPages();
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    return d;
                case "FolderLinks":
                    if (view != null) view.DataSource = this.FolderLinks;
                    d = this.FolderLinks.GetAllPages();
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    return d;
                // Last ungated set before the gated block, paired with the ungated FolderNotes
                // case in BeginSearch.
                case "FolderNotes":
                    if (view != null) view.DataSource = this.FolderNotes;
                    d = this.FolderNotes.GetAllPages();
                    if ((object)this.page != null) this.page.Document.EndUpdate();
                    return d;
                // From here through Ext_FileEMails the gate mirrors BeginSearch: a false check
                // returns null without touching view or calling EndUpdate.
                case "FileApplications":
                    // Example: with IsInitialized false, the view keeps its previous DataSource
                    // and the caller receives null rather than an empty array.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // Only reached once the check passes, so a gated set is never bound to the
                        // view before initialization.
                        if (view != null) view.DataSource = this.FileApplications;
                        d = this.FileApplications.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileBrowseables;
                        d = this.FileBrowseables.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileImages;
                        d = this.FileImages.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileMediaStreams;
                        d = this.FileMediaStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileMessages;
                        d = this.FileMessages.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                // Gated like its neighbours, but it reads its pages differently.
                case "FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileExecutables;
                        // Only this case and Ext_FileExecutables call GetPages; every other case
                        // calls GetAllPages.
                        d = this.FileExecutables.GetPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // The property is FileLibrarys, spelled like the set name, while
                        // BeginSearch clears the field fileLibraries.
                        if (view != null) view.DataSource = this.FileLibrarys;
                        d = this.FileLibrarys.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // The property FileCustomAppDatas follows the set name; the field cleared
                        // in BeginSearch is fileCustomAppData.
                        if (view != null) view.DataSource = this.FileCustomAppDatas;
                        d = this.FileCustomAppDatas.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileMicrosoftOffices;
                        d = this.FileMicrosoftOffices.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileWebUrls;
                        d = this.FileWebUrls.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileWebUrlIEs;
                        d = this.FileWebUrlIEs.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileImageExifs;
                        d = this.FileImageExifs.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileVectorGraphics;
                        d = this.FileVectorGraphics.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileAudioStreams;
                        d = this.FileAudioStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileVideoStreams;
                        d = this.FileVideoStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileCustomAudioStreams;
                        d = this.FileCustomAudioStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileCustomVideoStreams;
                        d = this.FileCustomVideoStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                // Last non-Ext gated set; its EndUpdate closes the update opened by BeginSearch's
                // FileEMails case.
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.FileEMails;
                        d = this.FileEMails.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                // Each Ext_ case below binds an Ext-prefixed property and follows the same order:
                // bind, read pages, end update, return.
                case "Ext_FileApplications":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileApplications;
                        d = this.ExtFileApplications.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileBrowseables;
                        d = this.ExtFileBrowseables.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileImages;
                        d = this.ExtFileImages.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileMediaStreams;
                        d = this.ExtFileMediaStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileMessages;
                        d = this.ExtFileMessages.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileExecutables;
                        // As with FileExecutables, this Ext_ case reads its pages through
                        // GetPages.
                        d = this.ExtFileExecutables.GetPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // The set name keeps "Ext_FileLibrarys" but the property is
                        // ExtFileLibraries.
                        if (view != null) view.DataSource = this.ExtFileLibraries;
                        d = this.ExtFileLibraries.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        // The property ExtFileCustomAppDatas follows the set name, unlike the
                        // field extFileCustomAppData.
                        if (view != null) view.DataSource = this.ExtFileCustomAppDatas;
                        d = this.ExtFileCustomAppDatas.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileMicrosoftOffices;
                        d = this.ExtFileMicrosoftOffices.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileWebUrls;
                        d = this.ExtFileWebUrls.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileWebUrlIEs;
                        d = this.ExtFileWebUrlIEs.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileImageExifs;
                        d = this.ExtFileImageExifs.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileVectorGraphics;
                        d = this.ExtFileVectorGraphics.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileAudioStreams;
                        d = this.ExtFileAudioStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileVideoStreams;
                        d = this.ExtFileVideoStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileCustomAudioStreams;
                        d = this.ExtFileCustomAudioStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileCustomVideoStreams;
                        d = this.ExtFileCustomVideoStreams.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                // Last gated set in Lookup.
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = this.ExtFileEMails;
                        d = this.ExtFileEMails.GetAllPages();
                        if ((object) this.page != null) this.page.Document.EndUpdate();
                        return d;
                    }
                    else return null;
                // No EndUpdate follows, because BeginSearch opened no update for Entries.
                case "Entries":
                    if (view != null) view.DataSource = this.Entries;
                    // The pages are returned directly without being stored in d; the view has
                    // already been bound if one was given.
                    return this.Entries.GetAllPages();
            }
            // Unmatched names get an empty array, not null; this is the only outcome here that is
            // guaranteed to be non-null without reading a set.
            return new IPageSource[0];
        }
    }
}
