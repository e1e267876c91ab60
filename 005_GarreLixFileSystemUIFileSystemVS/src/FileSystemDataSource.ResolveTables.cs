/*
 * Maps an entity name to one collection on this data source, has it loaded for the host's current
 * page, binds it to the host and returns that collection's page sources. Nearly every named case
 * runs the same sequence: optionally subscribe events on this.page.Document, clear the matching
 * field when Refresh is set, call a loader with host.PageIndex, host.PageSize and Refresh, assign
 * the collection property to host.DataSource, read its pages into d, then unsubscribe. Most cases
 * are gated on FileSystemSyncView.IsInitialized and return null while it is false. The Entries
 * case skips the event bracket, and unknown names get an empty array.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemDataSource : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Has three kinds of result: pages from the chosen collection, null when a gated name is
        /// asked for before FileSystemSyncView.IsInitialized is true, and a new empty array for a
        /// name no case matches. Callers must therefore handle both null and an empty array.
        /// Refresh is used twice: it clears the case's field and it is also passed on to the
        /// loader.
        /// </summary>
        public IPageSource[] Resolve(PageHost host, string entityName, bool Refresh)
        {
            // A switch on a string compares ordinally and is case-sensitive, so entityName must
            // match a label exactly, including the "Ext_" underscore and the "FileLibrarys"
            // spelling. A null entityName matches no label and lands in default.
            switch (entityName)
            {
                // This section shows the sequence the other named sections repeat: subscribe,
                // clear, load, bind, read pages, unsubscribe. The page read happens while the
                // subscription is still active, and the unsubscribe is the last step before
                // return.
                case "FileBackupStores":
                    // When this.page is null, both the subscribe here and the unsubscribe below
                    // are skipped, but the load, binding and page read still run. Each test reads
                    // this.page separately.
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    // With Refresh true, fileBackupStores is set to null before
                    // LoadFileBackupStores runs, and the loader also receives true. With Refresh
                    // false, the field is left as it is and the loader gets false.
                    if (Refresh)
                        this.fileBackupStores = null;
                    // host.PageIndex and host.PageSize are read here, before the host null test
                    // below, so a null host throws at this point. Only the default case returns
                    // without touching host. Example: PageIndex 0 and PageSize 25 with Refresh
                    // false become LoadFileBackupStores(0, 25, false).
                    this.LoadFileBackupStores(host.PageIndex, host.PageSize, Refresh);
                    // Binding happens after the loader returns, so the host receives whatever
                    // FileBackupStores yields once loading is done, not its value before the call.
                    if ((host != null))
                        host.DataSource = this.FileBackupStores;
                    // d is declared in this first section, but its scope is the whole switch
                    // block. Later sections assign it without redeclaring it. Deleting or
                    // reordering this declaration would stop those sections from compiling unless
                    // they declare d themselves.
                    IPageSource[] d = this.FileBackupStores.GetVisiblePages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    // d keeps the array read before the unsubscribe, so the caller gets the pages
                    // as they were while the subscription was active.
                    return d;
                // Same sequence, working on the fileDataFeedAgents field and the
                // FileDataFeedAgents property.
                case "FileDataFeedAgents":
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    if (Refresh)
                        this.fileDataFeedAgents = null;
                    // This switch alone fixes which loader goes with which collection. Here
                    // LoadDocuments runs, and FileDataFeedAgents is then bound and paged. Changing
                    // either name affects only this case.
                    this.LoadDocuments(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.FileDataFeedAgents;
                    // Assigns into the d declared in the first section instead of declaring a new
                    // variable.
                    d = this.FileDataFeedAgents.GetVisiblePages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    return d;
                // Example: Resolve(host, "FileNodes", true) with PageIndex 2 and PageSize 50 sets
                // fileNodes to null, calls LoadFolders(2, 50, true), sets host.DataSource to
                // FileNodes and returns FileNodes.GetVisiblePages().
                case "FileNodes":
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    if (Refresh)
                        this.fileNodes = null;
                    this.LoadFolders(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.FileNodes;
                    d = this.FileNodes.GetVisiblePages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    return d;
                // Unlike the later Ext_ cases, this one is not gated on
                // FileSystemSyncView.IsInitialized, so it loads even before that flag is set.
                case "Ext_FileNodes":
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    if (Refresh)
                        this.extFileNodes = null;
                    // LoadFiles receives the host's page values. The result comes from the
                    // ExtFileNodes property, while Refresh cleared the extFileNodes field above.
                    this.LoadFiles(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.ExtFileNodes;
                    d = this.ExtFileNodes.GetVisiblePages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    return d;
                // Folders is the one ungated case whose pages come from GetLoadedPages rather than
                // GetVisiblePages.
                case "Folders":
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    if (Refresh)
                        this.folders = null;
                    // The loader here is LoadAttachments, and the clearing step above applies to
                    // the folders field.
                    this.LoadAttachments(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.Folders;
                    // GetLoadedPages is used here. Code that expects the same page getter for
                    // every collection has to treat this case separately.
                    d = this.Folders.GetLoadedPages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    return d;
                // Same ungated sequence for the folderLinks field and the FolderLinks property,
                // with LoadComments as the loader.
                case "FolderLinks":
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    if (Refresh)
                        this.folderLinks = null;
                    this.LoadComments(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.FolderLinks;
                    d = this.FolderLinks.GetVisiblePages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    return d;
                // This is the last ungated case before the block gated on
                // FileSystemSyncView.IsInitialized. It clears folderNotes and calls LoadTags.
                case "FolderNotes":
                    if ((this.page != null))
                        this.page.Document.SubscribeEvents();
                    if (Refresh)
                        this.folderNotes = null;
                    this.LoadTags(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.FolderNotes;
                    d = this.FolderNotes.GetVisiblePages();
                    if ((this.page != null))
                        this.page.Document.UnsubscribeEvents();
                    return d;
                // The FileSystemSyncView.IsInitialized gate wraps the whole sequence here and in
                // every following case except Entries and default.
                case "FileApplications":
                    // The flag is tested before anything else. When it is false there is no
                    // subscription, no field clearing, no load and no change to host.DataSource,
                    // even with Refresh true.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileApplications = null;
                        this.LoadLinks(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileApplications;
                        d = this.FileApplications.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    // Returns null, not an empty array. Example: Resolve(host, "FileApplications",
                    // true) while the flag is false returns null, and fileApplications keeps its
                    // previous value.
                    return null;
                // Gated sequence for fileBrowseables and FileBrowseables, loaded by LoadBookmarks.
                case "FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileBrowseables = null;
                        this.LoadBookmarks(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileBrowseables;
                        d = this.FileBrowseables.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // FileImages pages come from GetSelectedPages, a getter used only here and in
                // Ext_FileImages.
                case "FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileImages = null;
                        // The loader is LoadFoldersPage, called with the same page index, size and
                        // Refresh as every other case.
                        this.LoadFoldersPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileImages;
                        d = this.FileImages.GetSelectedPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileMediaStreams and FileMediaStreams, loaded by
                // LoadFilesPage.
                case "FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileMediaStreams = null;
                        this.LoadFilesPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileMediaStreams;
                        d = this.FileMediaStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // FileMessages pages come from GetWindowPages, shared only with Ext_FileMessages.
                case "FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileMessages = null;
                        // LoadLinksPage is the loader. The fileMessages field was cleared above
                        // when Refresh is true.
                        this.LoadLinksPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileMessages;
                        d = this.FileMessages.GetWindowPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // FileExecutables uses GetLoadedPages, as Folders and Ext_FileExecutables do.
                case "FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileExecutables = null;
                        this.LoadSharesPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileExecutables;
                        d = this.FileExecutables.GetLoadedPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // The label keeps the spelling "FileLibrarys". The field cleared is fileLibraries,
                // while the property bound and paged is FileLibrarys.
                case "FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileLibraries = null;
                        // LoadUsersPage is the loader for this collection.
                        this.LoadUsersPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileLibrarys;
                        d = this.FileLibrarys.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // The cleared field is the singular fileCustomAppData, while the bound property is
                // the plural FileCustomAppDatas.
                case "FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileCustomAppData = null;
                        this.LoadTagsPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileCustomAppDatas;
                        d = this.FileCustomAppDatas.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileMicrosoftOffices and FileMicrosoftOffices, loaded by
                // LoadNotesPage.
                case "FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileMicrosoftOffices = null;
                        this.LoadNotesPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileMicrosoftOffices;
                        d = this.FileMicrosoftOffices.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileWebUrls and FileWebUrls, loaded by LoadAttachmentsPage.
                case "FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileWebUrls = null;
                        this.LoadAttachmentsPage(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileWebUrls;
                        d = this.FileWebUrls.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // FileWebUrlIEs pages come from GetDisplayPages, used only here and in
                // Ext_FileWebUrlIEs.
                case "FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileWebUrlIEs = null;
                        // LoadAccounts is the loader. The page getter below is GetDisplayPages,
                        // not GetVisiblePages.
                        this.LoadAccounts(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileWebUrlIEs;
                        d = this.FileWebUrlIEs.GetDisplayPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileImageExifs and FileImageExifs, loaded by LoadDatabases.
                case "FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileImageExifs = null;
                        this.LoadDatabases(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileImageExifs;
                        d = this.FileImageExifs.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileVectorGraphics and FileVectorGraphics, loaded by
                // LoadTables.
                case "FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileVectorGraphics = null;
                        this.LoadTables(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileVectorGraphics;
                        d = this.FileVectorGraphics.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileAudioStreams and FileAudioStreams, loaded by LoadViews.
                case "FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileAudioStreams = null;
                        this.LoadViews(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileAudioStreams;
                        d = this.FileAudioStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileVideoStreams and FileVideoStreams, loaded by
                // LoadProcedures.
                case "FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileVideoStreams = null;
                        this.LoadProcedures(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileVideoStreams;
                        d = this.FileVideoStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileCustomAudioStreams and FileCustomAudioStreams, loaded by
                // LoadTriggers.
                case "FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileCustomAudioStreams = null;
                        this.LoadTriggers(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileCustomAudioStreams;
                        d = this.FileCustomAudioStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileCustomVideoStreams and FileCustomVideoStreams, loaded by
                // LoadIndexes.
                case "FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileCustomVideoStreams = null;
                        this.LoadIndexes(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileCustomVideoStreams;
                        d = this.FileCustomVideoStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for fileEMails and FileEMails, loaded by LoadColumns. This is the
                // last non-Ext gated case.
                case "FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.fileEMails = null;
                        this.LoadColumns(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.FileEMails;
                        d = this.FileEMails.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // From here on the Ext_ cases call loaders named after their own collection, such
                // as LoadExtFileApplications, and use the same page getter as their non-Ext
                // counterpart.
                case "Ext_FileApplications":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileApplications = null;
                        // Receives the host's page index and size plus Refresh. The
                        // extFileApplications field has already been nulled when Refresh is true.
                        this.LoadExtFileApplications(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileApplications;
                        d = this.ExtFileApplications.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileBrowseables and ExtFileBrowseables.
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileBrowseables = null;
                        this.LoadExtFileBrowseables(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileBrowseables;
                        d = this.ExtFileBrowseables.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Uses GetSelectedPages, matching the FileImages case.
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileImages = null;
                        this.LoadExtFileImages(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileImages;
                        d = this.ExtFileImages.GetSelectedPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileMediaStreams and ExtFileMediaStreams.
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileMediaStreams = null;
                        this.LoadExtFileMediaStreams(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileMediaStreams;
                        d = this.ExtFileMediaStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Uses GetWindowPages, matching the FileMessages case.
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileMessages = null;
                        this.LoadExtFileMessages(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileMessages;
                        d = this.ExtFileMessages.GetWindowPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Uses GetLoadedPages, matching FileExecutables.
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileExecutables = null;
                        this.LoadExtFileExecutables(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileExecutables;
                        d = this.ExtFileExecutables.GetLoadedPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // The label is "Ext_FileLibrarys", but the bound property is ExtFileLibraries,
                // unlike the non-Ext case's FileLibrarys. The field cleared is extFileLibraries.
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileLibraries = null;
                        this.LoadExtFileLibraries(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileLibraries;
                        d = this.ExtFileLibraries.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // The field cleared is the singular extFileCustomAppData, and the property is
                // ExtFileCustomAppDatas.
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileCustomAppData = null;
                        this.LoadExtFileCustomAppDatas(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileCustomAppDatas;
                        d = this.ExtFileCustomAppDatas.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileMicrosoftOffices and ExtFileMicrosoftOffices.
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileMicrosoftOffices = null;
                        this.LoadExtFileMicrosoftOffices(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileMicrosoftOffices;
                        d = this.ExtFileMicrosoftOffices.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileWebUrls and ExtFileWebUrls.
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileWebUrls = null;
                        this.LoadExtFileWebUrls(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileWebUrls;
                        d = this.ExtFileWebUrls.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Uses GetDisplayPages, matching FileWebUrlIEs.
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileWebUrlIEs = null;
                        this.LoadExtFileWebUrlIEs(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileWebUrlIEs;
                        d = this.ExtFileWebUrlIEs.GetDisplayPages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileImageExifs and ExtFileImageExifs.
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileImageExifs = null;
                        this.LoadExtFileImageExifs(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileImageExifs;
                        d = this.ExtFileImageExifs.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileVectorGraphics and ExtFileVectorGraphics.
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileVectorGraphics = null;
                        this.LoadExtFileVectorGraphics(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileVectorGraphics;
                        d = this.ExtFileVectorGraphics.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileAudioStreams and ExtFileAudioStreams.
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileAudioStreams = null;
                        this.LoadExtFileAudioStreams(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileAudioStreams;
                        d = this.ExtFileAudioStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileVideoStreams and ExtFileVideoStreams.
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileVideoStreams = null;
                        this.LoadExtFileVideoStreams(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileVideoStreams;
                        d = this.ExtFileVideoStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileCustomAudioStreams and ExtFileCustomAudioStreams.
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileCustomAudioStreams = null;
                        this.LoadExtFileCustomAudioStreams(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileCustomAudioStreams;
                        d = this.ExtFileCustomAudioStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Gated sequence for extFileCustomVideoStreams and ExtFileCustomVideoStreams.
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileCustomVideoStreams = null;
                        this.LoadExtFileCustomVideoStreams(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileCustomVideoStreams;
                        d = this.ExtFileCustomVideoStreams.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // This is the last gated case, for extFileEMails and ExtFileEMails.
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if ((this.page != null))
                            this.page.Document.SubscribeEvents();
                        if (Refresh)
                            this.extFileEMails = null;
                        this.LoadExtFileEMails(host.PageIndex, host.PageSize, Refresh);
                        if ((host != null))
                            host.DataSource = this.ExtFileEMails;
                        d = this.ExtFileEMails.GetVisiblePages();
                        if ((this.page != null))
                            this.page.Document.UnsubscribeEvents();
                        return d;
                    }
                    return null;
                // Entries differs from every other named case: there is no IsInitialized gate and
                // no subscribe or unsubscribe on this.page.Document. It also returns directly
                // without using d.
                case "Entries":
                    // On refresh this assigns null through the Entries property itself, not a
                    // field, so any logic in that property's setter runs here before LoadNotes.
                    if (Refresh)
                        this.Entries = null;
                    // LoadNotes runs with the host's page values. As in the other cases, host must
                    // be non-null here.
                    this.LoadNotes(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null))
                        host.DataSource = this.Entries;
                    // Returns straight away. No unsubscribe step is needed because this case never
                    // subscribed.
                    return this.Entries.GetVisiblePages();
                // Any unmatched name, including null, gets a new empty array. Host, fields and
                // events are left untouched, and no loader runs.
                default:
                    return new IPageSource[0];
            }
        }
    }
}
