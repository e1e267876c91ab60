/*
 * Resolves a set name passed as a string to one of this data source's entity collections, loads a
 * page of that collection and returns its entities as an IDocumentEntity array. Each branch runs
 * the same steps in order: activate the page's document if a page is attached, clear the cached
 * backing field when Refresh is true, call that set's Load method with the host's PageIndex and
 * PageSize, bind the collection property to host.DataSource, read the array, then deactivate the
 * document. The page field, the backing fields and the static FileSystemSyncView.IsInitialized
 * flag are shared with the rest of the partial class. The first group of set names loads without
 * any precondition. The later group returns null until FileSystemSyncView.IsInitialized is true.
 * Entries skips document activation, and a name that matches no branch gets an empty array.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    using System.Data.Linq;
    using System.Windows;
    public partial class FileSystemDataSource : System.Windows.DependencyObject, IDocumentEntity, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// Three results are possible, and callers must handle all of them: the matched
        /// collection's array; null for a set in the gated group while
        /// FileSystemSyncView.IsInitialized is false; or a new zero-length array when setName
        /// matches no branch. Names are compared with C# string equality, which is ordinal and
        /// case-sensitive, so "filenodes" or "FileNodes " falls through to the empty array. Only
        /// the first matching branch runs, because every branch returns. Refresh is used both to
        /// null the cached field and as the third argument to the Load call.
        /// </summary>
        public IDocumentEntity[] Select(PageHost host, string setName, bool Refresh) {
            // FileBackupStores shows the pattern every later branch repeats; the other branches
            // differ only in the backing field, the Load method, the collection property and, for
            // the gated group, the initialization check. When a branch is edited, keep its field,
            // its Load call and its property pointing at the same set.
            if ((setName == "FileBackupStores")) {
                // Activation depends only on the page field, not on host. With no page attached,
                // the load, binding and read still run, just without Activate and Deactivate.
                if ((page != null)) {
                    // Activate here pairs with Deactivate at the end of the branch. Anything
                    // inserted between the two calls runs while the document is activated, so new
                    // steps belong inside that span only if they need it.
                    page.Document.Activate();
                }
                // When Refresh is false the cached fileBackupStores field stays as it is, and
                // whatever the property returns afterwards is what gets bound and read.
                if (Refresh) {
                    // The field is cleared before the Load call rather than after it, so the load
                    // and the later property read never see the previous collection through this
                    // field.
                    fileBackupStores = null;
                }
                // The load receives the host's paging values unchanged. For example,
                // host.PageIndex 2, host.PageSize 50 and Refresh true become
                // LoadFileBackupStores(2, 50, true).
                this.LoadFileBackupStores(host.PageIndex, host.PageSize, Refresh);
                // The binding is guarded by this null check, but host.PageIndex and host.PageSize
                // are read on the line above.
                if ((host != null)) {
                    // DataSource is assigned from the property, not from the backing field, and
                    // only after the load call, so the host is bound to whatever the property
                    // yields once loading has run.
                    host.DataSource = this.FileBackupStores;
                }
                // The array is taken before Deactivate, so it is read while the document is still
                // activated.
                IDocumentEntity[] documents = this.FileBackupStores.GetDocuments();
                // This check mirrors the one before Activate. If page were set or cleared by the
                // load in between, the two calls would no longer match.
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                // The returned array comes from GetDocuments on the bound collection, so the
                // caller and host.DataSource refer to the same collection.
                return documents;
            }
            // FileDataFeedAgents is paired with LoadDocuments. Refresh clears fileDataFeedAgents,
            // and the FileDataFeedAgents property is both bound and read.
            if ((setName == "FileDataFeedAgents")) {
                if ((page != null)) {
                    page.Document.Activate();
                }
                if (Refresh) {
                    fileDataFeedAgents = null;
                }
                // With PageIndex 0 and PageSize 25, this calls LoadDocuments(0, 25, Refresh).
                this.LoadDocuments(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.FileDataFeedAgents;
                }
                IDocumentEntity[] documents = this.FileDataFeedAgents.GetDocuments();
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                return documents;
            }
            // FileNodes is paired with LoadFolders. Refresh clears the fileNodes field first, then
            // the FileNodes property supplies both the DataSource binding and the returned array.
            if ((setName == "FileNodes")) {
                if ((page != null)) {
                    page.Document.Activate();
                }
                if (Refresh) {
                    fileNodes = null;
                }
                this.LoadFolders(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.FileNodes;
                }
                IDocumentEntity[] documents = this.FileNodes.GetDocuments();
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                return documents;
            }
            // The Ext_FileNodes set name uses the extFileNodes field, the LoadFiles call and the
            // ExtFileNodes property. The "Ext_" prefix appears only in the string, not in the
            // member names.
            if ((setName == "Ext_FileNodes")) {
                if ((page != null)) {
                    page.Document.Activate();
                }
                if (Refresh) {
                    extFileNodes = null;
                }
                this.LoadFiles(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.ExtFileNodes;
                }
                IDocumentEntity[] documents = this.ExtFileNodes.GetDocuments();
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                return documents;
            }
            // Folders is paired with LoadAttachments. Refresh clears the folders field, and the
            // Folders property is bound and read.
            if ((setName == "Folders")) {
                if ((page != null)) {
                    page.Document.Activate();
                }
                if (Refresh) {
                    folders = null;
                }
                this.LoadAttachments(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.Folders;
                }
                IDocumentEntity[] documents = this.Folders.GetDocuments();
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                return documents;
            }
            // FolderLinks is paired with LoadComments, clearing folderLinks on refresh and binding
            // the FolderLinks property.
            if ((setName == "FolderLinks")) {
                if ((page != null)) {
                    page.Document.Activate();
                }
                if (Refresh) {
                    folderLinks = null;
                }
                this.LoadComments(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.FolderLinks;
                }
                IDocumentEntity[] documents = this.FolderLinks.GetDocuments();
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                return documents;
            }
            // FolderNotes is the last set in the first group, which runs without checking
            // FileSystemSyncView.IsInitialized. It is paired with LoadTags, clearing folderNotes
            // on refresh and binding FolderNotes.
            if ((setName == "FolderNotes")) {
                if ((page != null)) {
                    page.Document.Activate();
                }
                if (Refresh) {
                    folderNotes = null;
                }
                this.LoadTags(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.FolderNotes;
                }
                IDocumentEntity[] documents = this.FolderNotes.GetDocuments();
                if ((page != null)) {
                    page.Document.Deactivate();
                }
                return documents;
            }
            // FileApplications opens the gated group. From here up to Ext_FileEMails, each set is
            // loaded only after FileSystemSyncView.IsInitialized becomes true. The set is paired
            // with LoadLinks, the fileApplications field and the FileApplications property.
            if ((setName == "FileApplications")) {
                // The gate is checked before anything else in the branch. When it is false, the
                // document is not activated, the field is not cleared even if Refresh is true, no
                // load runs and host.DataSource keeps its previous value.
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileApplications = null;
                    }
                    this.LoadLinks(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileApplications;
                    }
                    IDocumentEntity[] documents = this.FileApplications.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                // Null here means the set is known but not yet available, which differs from the
                // empty array returned for an unknown name. For example, Select(host,
                // "FileApplications", true) before initialization returns null and leaves
                // fileApplications untouched.
                return null;
            }
            // FileBrowseables is paired with LoadBookmarks, clearing fileBrowseables on refresh
            // and binding FileBrowseables once FileSystemSyncView.IsInitialized is true.
            if ((setName == "FileBrowseables")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileBrowseables = null;
                    }
                    this.LoadBookmarks(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileBrowseables;
                    }
                    IDocumentEntity[] documents = this.FileBrowseables.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileImages is paired with LoadFoldersPage. Refresh clears fileImages, and FileImages
            // is bound and read.
            if ((setName == "FileImages")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileImages = null;
                    }
                    // With PageIndex 3 and PageSize 20, this calls LoadFoldersPage(3, 20,
                    // Refresh). The paging values come straight from the host with no adjustment.
                    this.LoadFoldersPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileImages;
                    }
                    IDocumentEntity[] documents = this.FileImages.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileMediaStreams is paired with LoadFilesPage, clearing fileMediaStreams on refresh
            // and binding FileMediaStreams.
            if ((setName == "FileMediaStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileMediaStreams = null;
                    }
                    this.LoadFilesPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileMediaStreams;
                    }
                    IDocumentEntity[] documents = this.FileMediaStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileMessages is paired with LoadLinksPage, clearing fileMessages on refresh and
            // binding FileMessages.
            if ((setName == "FileMessages")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileMessages = null;
                    }
                    this.LoadLinksPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileMessages;
                    }
                    IDocumentEntity[] documents = this.FileMessages.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileExecutables is paired with LoadSharesPage, clearing fileExecutables on refresh
            // and binding FileExecutables. Unlike most branches, its returned array comes from a
            // different collection method.
            if ((setName == "FileExecutables")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileExecutables = null;
                    }
                    this.LoadSharesPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileExecutables;
                    }
                    // Here the array comes from GetChangedRecords instead of GetDocuments, so what
                    // the caller receives for this set is whatever that method yields.
                    // host.DataSource is still bound to the whole FileExecutables collection.
                    IDocumentEntity[] documents = this.FileExecutables.GetChangedRecords();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // The set name is "FileLibrarys". It clears the fileLibraries field, which is spelled
            // differently, calls LoadUsersPage and binds the FileLibrarys property. Callers must
            // pass the exact "FileLibrarys" spelling.
            if ((setName == "FileLibrarys")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileLibraries = null;
                    }
                    this.LoadUsersPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileLibrarys;
                    }
                    IDocumentEntity[] documents = this.FileLibrarys.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // The "FileCustomAppDatas" set clears the fileCustomAppData field, which has no
            // trailing s, calls LoadTagsPage and binds the FileCustomAppDatas property.
            if ((setName == "FileCustomAppDatas")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileCustomAppData = null;
                    }
                    this.LoadTagsPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileCustomAppDatas;
                    }
                    IDocumentEntity[] documents = this.FileCustomAppDatas.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileMicrosoftOffices is paired with LoadNotesPage, clearing fileMicrosoftOffices on
            // refresh and binding FileMicrosoftOffices.
            if ((setName == "FileMicrosoftOffices")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileMicrosoftOffices = null;
                    }
                    this.LoadNotesPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileMicrosoftOffices;
                    }
                    IDocumentEntity[] documents = this.FileMicrosoftOffices.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileWebUrls is paired with LoadAttachmentsPage, clearing fileWebUrls on refresh and
            // binding FileWebUrls.
            if ((setName == "FileWebUrls")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileWebUrls = null;
                    }
                    this.LoadAttachmentsPage(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileWebUrls;
                    }
                    IDocumentEntity[] documents = this.FileWebUrls.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileWebUrlIEs is paired with LoadAccounts, clearing fileWebUrlIEs on refresh and
            // binding FileWebUrlIEs.
            if ((setName == "FileWebUrlIEs")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileWebUrlIEs = null;
                    }
                    this.LoadAccounts(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileWebUrlIEs;
                    }
                    IDocumentEntity[] documents = this.FileWebUrlIEs.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileImageExifs is paired with LoadDatabases, clearing fileImageExifs on refresh and
            // binding FileImageExifs.
            if ((setName == "FileImageExifs")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileImageExifs = null;
                    }
                    this.LoadDatabases(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileImageExifs;
                    }
                    IDocumentEntity[] documents = this.FileImageExifs.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileVectorGraphics is paired with LoadTables, clearing fileVectorGraphics on refresh
            // and binding FileVectorGraphics.
            if ((setName == "FileVectorGraphics")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileVectorGraphics = null;
                    }
                    this.LoadTables(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileVectorGraphics;
                    }
                    IDocumentEntity[] documents = this.FileVectorGraphics.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileAudioStreams is paired with LoadViews, clearing fileAudioStreams on refresh and
            // binding FileAudioStreams.
            if ((setName == "FileAudioStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileAudioStreams = null;
                    }
                    this.LoadViews(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileAudioStreams;
                    }
                    IDocumentEntity[] documents = this.FileAudioStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileVideoStreams is paired with LoadProcedures, clearing fileVideoStreams on refresh
            // and binding FileVideoStreams.
            if ((setName == "FileVideoStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileVideoStreams = null;
                    }
                    this.LoadProcedures(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileVideoStreams;
                    }
                    IDocumentEntity[] documents = this.FileVideoStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileCustomAudioStreams is paired with LoadTriggers, clearing fileCustomAudioStreams
            // on refresh and binding FileCustomAudioStreams.
            if ((setName == "FileCustomAudioStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileCustomAudioStreams = null;
                    }
                    this.LoadTriggers(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileCustomAudioStreams;
                    }
                    IDocumentEntity[] documents = this.FileCustomAudioStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileCustomVideoStreams is paired with LoadIndexes, clearing fileCustomVideoStreams
            // on refresh and binding FileCustomVideoStreams.
            if ((setName == "FileCustomVideoStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileCustomVideoStreams = null;
                    }
                    this.LoadIndexes(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileCustomVideoStreams;
                    }
                    IDocumentEntity[] documents = this.FileCustomVideoStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // FileEMails is paired with LoadColumns, clearing fileEMails on refresh and binding
            // FileEMails. It is the last non-"Ext_" set in the gated group.
            if ((setName == "FileEMails")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        fileEMails = null;
                    }
                    this.LoadColumns(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.FileEMails;
                    }
                    IDocumentEntity[] documents = this.FileEMails.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // From here to Ext_FileEMails, each "Ext_" set name maps to an ExtFile... field, a
            // LoadExtFile... method and a property with matching stems. Ext_FileApplications uses
            // extFileApplications, LoadExtFileApplications and ExtFileApplications.
            if ((setName == "Ext_FileApplications")) {
                // The "Ext_" sets share the same FileSystemSyncView.IsInitialized gate as the
                // plain sets above. Before initialization they also return null and change
                // nothing.
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileApplications = null;
                    }
                    this.LoadExtFileApplications(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileApplications;
                    }
                    IDocumentEntity[] documents = this.ExtFileApplications.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileBrowseables uses the extFileBrowseables field, LoadExtFileBrowseables and
            // the ExtFileBrowseables property.
            if ((setName == "Ext_FileBrowseables")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileBrowseables = null;
                    }
                    this.LoadExtFileBrowseables(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileBrowseables;
                    }
                    IDocumentEntity[] documents = this.ExtFileBrowseables.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileImages uses the extFileImages field, LoadExtFileImages and the ExtFileImages
            // property.
            if ((setName == "Ext_FileImages")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileImages = null;
                    }
                    this.LoadExtFileImages(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileImages;
                    }
                    IDocumentEntity[] documents = this.ExtFileImages.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileMediaStreams uses the extFileMediaStreams field, LoadExtFileMediaStreams and
            // the ExtFileMediaStreams property.
            if ((setName == "Ext_FileMediaStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileMediaStreams = null;
                    }
                    this.LoadExtFileMediaStreams(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileMediaStreams;
                    }
                    IDocumentEntity[] documents = this.ExtFileMediaStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileMessages uses the extFileMessages field, LoadExtFileMessages and the
            // ExtFileMessages property.
            if ((setName == "Ext_FileMessages")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileMessages = null;
                    }
                    this.LoadExtFileMessages(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileMessages;
                    }
                    IDocumentEntity[] documents = this.ExtFileMessages.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileExecutables, like FileExecutables, returns the result of GetChangedRecords
            // rather than GetDocuments, while host.DataSource is bound to the full
            // ExtFileExecutables collection.
            if ((setName == "Ext_FileExecutables")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileExecutables = null;
                    }
                    this.LoadExtFileExecutables(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileExecutables;
                    }
                    // The array handed back here can differ from the entity set shown through
                    // host.DataSource, because it comes from GetChangedRecords rather than
                    // GetDocuments.
                    IDocumentEntity[] documents = this.ExtFileExecutables.GetChangedRecords();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // The set name is "Ext_FileLibrarys", but the field extFileLibraries, the method
            // LoadExtFileLibraries and the property ExtFileLibraries are all spelled "Libraries".
            if ((setName == "Ext_FileLibrarys")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileLibraries = null;
                    }
                    this.LoadExtFileLibraries(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileLibraries;
                    }
                    IDocumentEntity[] documents = this.ExtFileLibraries.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileCustomAppDatas clears extFileCustomAppData, which has no trailing s, calls
            // LoadExtFileCustomAppDatas and binds ExtFileCustomAppDatas.
            if ((setName == "Ext_FileCustomAppDatas")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileCustomAppData = null;
                    }
                    this.LoadExtFileCustomAppDatas(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileCustomAppDatas;
                    }
                    IDocumentEntity[] documents = this.ExtFileCustomAppDatas.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileMicrosoftOffices uses the extFileMicrosoftOffices field,
            // LoadExtFileMicrosoftOffices and the ExtFileMicrosoftOffices property.
            if ((setName == "Ext_FileMicrosoftOffices")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileMicrosoftOffices = null;
                    }
                    this.LoadExtFileMicrosoftOffices(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileMicrosoftOffices;
                    }
                    IDocumentEntity[] documents = this.ExtFileMicrosoftOffices.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileWebUrls uses the extFileWebUrls field, LoadExtFileWebUrls and the
            // ExtFileWebUrls property.
            if ((setName == "Ext_FileWebUrls")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileWebUrls = null;
                    }
                    this.LoadExtFileWebUrls(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileWebUrls;
                    }
                    IDocumentEntity[] documents = this.ExtFileWebUrls.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileWebUrlIEs uses the extFileWebUrlIEs field, LoadExtFileWebUrlIEs and the
            // ExtFileWebUrlIEs property.
            if ((setName == "Ext_FileWebUrlIEs")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileWebUrlIEs = null;
                    }
                    this.LoadExtFileWebUrlIEs(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileWebUrlIEs;
                    }
                    IDocumentEntity[] documents = this.ExtFileWebUrlIEs.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileImageExifs uses the extFileImageExifs field, LoadExtFileImageExifs and the
            // ExtFileImageExifs property.
            if ((setName == "Ext_FileImageExifs")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileImageExifs = null;
                    }
                    this.LoadExtFileImageExifs(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileImageExifs;
                    }
                    IDocumentEntity[] documents = this.ExtFileImageExifs.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileVectorGraphics uses the extFileVectorGraphics field,
            // LoadExtFileVectorGraphics and the ExtFileVectorGraphics property.
            if ((setName == "Ext_FileVectorGraphics")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileVectorGraphics = null;
                    }
                    this.LoadExtFileVectorGraphics(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileVectorGraphics;
                    }
                    IDocumentEntity[] documents = this.ExtFileVectorGraphics.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileAudioStreams uses the extFileAudioStreams field, LoadExtFileAudioStreams and
            // the ExtFileAudioStreams property.
            if ((setName == "Ext_FileAudioStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileAudioStreams = null;
                    }
                    this.LoadExtFileAudioStreams(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileAudioStreams;
                    }
                    IDocumentEntity[] documents = this.ExtFileAudioStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileVideoStreams uses the extFileVideoStreams field, LoadExtFileVideoStreams and
            // the ExtFileVideoStreams property.
            if ((setName == "Ext_FileVideoStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileVideoStreams = null;
                    }
                    this.LoadExtFileVideoStreams(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileVideoStreams;
                    }
                    IDocumentEntity[] documents = this.ExtFileVideoStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileCustomAudioStreams uses the extFileCustomAudioStreams field,
            // LoadExtFileCustomAudioStreams and the ExtFileCustomAudioStreams property.
            if ((setName == "Ext_FileCustomAudioStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileCustomAudioStreams = null;
                    }
                    this.LoadExtFileCustomAudioStreams(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileCustomAudioStreams;
                    }
                    IDocumentEntity[] documents = this.ExtFileCustomAudioStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileCustomVideoStreams uses the extFileCustomVideoStreams field,
            // LoadExtFileCustomVideoStreams and the ExtFileCustomVideoStreams property.
            if ((setName == "Ext_FileCustomVideoStreams")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileCustomVideoStreams = null;
                    }
                    this.LoadExtFileCustomVideoStreams(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileCustomVideoStreams;
                    }
                    IDocumentEntity[] documents = this.ExtFileCustomVideoStreams.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Ext_FileEMails is the last gated set. It uses the extFileEMails field,
            // LoadExtFileEMails and the ExtFileEMails property.
            if ((setName == "Ext_FileEMails")) {
                if (FileSystemSyncView.IsInitialized) {
                    if ((page != null)) {
                        page.Document.Activate();
                    }
                    if (Refresh) {
                        extFileEMails = null;
                    }
                    this.LoadExtFileEMails(host.PageIndex, host.PageSize, Refresh);
                    if ((host != null)) {
                        host.DataSource = this.ExtFileEMails;
                    }
                    IDocumentEntity[] documents = this.ExtFileEMails.GetDocuments();
                    if ((page != null)) {
                        page.Document.Deactivate();
                    }
                    return documents;
                }
                return null;
            }
            // Entries has neither the initialization gate nor the Activate and Deactivate calls.
            // It loads, binds and returns whether or not a page is attached or
            // FileSystemSyncView.IsInitialized is true.
            if ((setName == "Entries")) {
                if (Refresh) {
                    // Unlike the other branches, refresh assigns null through Entries itself
                    // rather than through a lowercase backing field, so any logic in that member's
                    // setter runs here.
                    Entries = null;
                }
                // Entries is paired with LoadNotes. With PageIndex 1 and PageSize 100, this calls
                // LoadNotes(1, 100, Refresh).
                this.LoadNotes(host.PageIndex, host.PageSize, Refresh);
                if ((host != null)) {
                    host.DataSource = this.Entries;
                }
                // The array is returned straight from Entries.GetDocuments() without a local
                // variable, because there is no Deactivate step to run after it.
                return this.Entries.GetDocuments();
            }
            // Any name not matched above, including null or an empty string, gets a new
            // zero-length array rather than null. Callers can tell an unknown set from a gated set
            // that is not yet initialized, which returns null.
            return new IDocumentEntity[0];
        }
    }
}
