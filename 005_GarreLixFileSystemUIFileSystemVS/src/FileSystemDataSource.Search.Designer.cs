namespace GarreLix.FileSystem.UI.FileSystemVShellDB {
    
    
    public partial class FileSystemDataSource : global::System.Windows.DependencyObject, IDocumentEntity, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged {
        
        public IPageSource[] Search(PageHost host, string setName, bool Refresh) {
            IPageSource[] pages;
            switch (setName) {
                case "FileBackupStores":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileBackupStores = null;
                    LoadFileBackupStores(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileBackupStores;
                    pages = FileBackupStores.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileDataFeedAgents":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileDataFeedAgents = null;
                    LoadDocuments(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileDataFeedAgents;
                    pages = FileDataFeedAgents.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileNodes":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileNodes = null;
                    LoadFolders(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileNodes;
                    pages = FileNodes.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileNodes":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileNodes = null;
                    LoadFiles(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileNodes;
                    pages = ExtFileNodes.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Folders":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) folders = null;
                    LoadAttachments(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = Folders;
                    pages = Folders.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FolderLinks":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) folderLinks = null;
                    LoadComments(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FolderLinks;
                    pages = FolderLinks.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FolderNotes":
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) folderNotes = null;
                    LoadTags(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FolderNotes;
                    pages = FolderNotes.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileApplications":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileApplications = null;
                    LoadLinks(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileApplications;
                    pages = FileApplications.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileBrowseables":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileBrowseables = null;
                    LoadBookmarks(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileBrowseables;
                    pages = FileBrowseables.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileImages":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileImages = null;
                    LoadFoldersPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileImages;
                    pages = FileImages.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileMediaStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileMediaStreams = null;
                    LoadFilesPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileMediaStreams;
                    pages = FileMediaStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileMessages":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileMessages = null;
                    LoadLinksPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileMessages;
                    pages = FileMessages.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileExecutables":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileExecutables = null;
                    LoadSharesPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileExecutables;
                    pages = FileExecutables.GetPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileLibrarys":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileLibraries = null;
                    LoadUsersPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileLibrarys;
                    pages = FileLibrarys.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileCustomAppDatas":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileCustomAppData = null;
                    LoadTagsPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileCustomAppDatas;
                    pages = FileCustomAppDatas.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileMicrosoftOffices":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileMicrosoftOffices = null;
                    LoadNotesPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileMicrosoftOffices;
                    pages = FileMicrosoftOffices.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileWebUrls":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileWebUrls = null;
                    LoadAttachmentsPage(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileWebUrls;
                    pages = FileWebUrls.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileWebUrlIEs":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileWebUrlIEs = null;
                    LoadAccounts(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileWebUrlIEs;
                    pages = FileWebUrlIEs.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileImageExifs":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileImageExifs = null;
                    LoadDatabases(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileImageExifs;
                    pages = FileImageExifs.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileVectorGraphics":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileVectorGraphics = null;
                    LoadTables(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileVectorGraphics;
                    pages = FileVectorGraphics.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileAudioStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileAudioStreams = null;
                    LoadViews(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileAudioStreams;
                    pages = FileAudioStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileVideoStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileVideoStreams = null;
                    LoadProcedures(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileVideoStreams;
                    pages = FileVideoStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileCustomAudioStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileCustomAudioStreams = null;
                    LoadTriggers(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileCustomAudioStreams;
                    pages = FileCustomAudioStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileCustomVideoStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileCustomVideoStreams = null;
                    LoadIndexes(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileCustomVideoStreams;
                    pages = FileCustomVideoStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "FileEMails":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) fileEMails = null;
                    LoadColumns(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = FileEMails;
                    pages = FileEMails.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileApplications":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileApplications = null;
                    LoadExtFileApplications(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileApplications;
                    pages = ExtFileApplications.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileBrowseables":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileBrowseables = null;
                    LoadExtFileBrowseables(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileBrowseables;
                    pages = ExtFileBrowseables.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileImages":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileImages = null;
                    LoadExtFileImages(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileImages;
                    pages = ExtFileImages.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileMediaStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileMediaStreams = null;
                    LoadExtFileMediaStreams(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileMediaStreams;
                    pages = ExtFileMediaStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileMessages":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileMessages = null;
                    LoadExtFileMessages(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileMessages;
                    pages = ExtFileMessages.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileExecutables":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileExecutables = null;
                    LoadExtFileExecutables(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileExecutables;
                    pages = ExtFileExecutables.GetPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileLibrarys":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileLibraries = null;
                    LoadExtFileLibraries(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileLibraries;
                    pages = ExtFileLibraries.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileCustomAppDatas":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileCustomAppData = null;
                    LoadExtFileCustomAppDatas(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileCustomAppDatas;
                    pages = ExtFileCustomAppDatas.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileMicrosoftOffices":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileMicrosoftOffices = null;
                    LoadExtFileMicrosoftOffices(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileMicrosoftOffices;
                    pages = ExtFileMicrosoftOffices.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileWebUrls":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileWebUrls = null;
                    LoadExtFileWebUrls(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileWebUrls;
                    pages = ExtFileWebUrls.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileWebUrlIEs":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileWebUrlIEs = null;
                    LoadExtFileWebUrlIEs(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileWebUrlIEs;
                    pages = ExtFileWebUrlIEs.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileImageExifs":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileImageExifs = null;
                    LoadExtFileImageExifs(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileImageExifs;
                    pages = ExtFileImageExifs.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileVectorGraphics":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileVectorGraphics = null;
                    LoadExtFileVectorGraphics(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileVectorGraphics;
                    pages = ExtFileVectorGraphics.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileAudioStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileAudioStreams = null;
                    LoadExtFileAudioStreams(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileAudioStreams;
                    pages = ExtFileAudioStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileVideoStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileVideoStreams = null;
                    LoadExtFileVideoStreams(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileVideoStreams;
                    pages = ExtFileVideoStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileCustomAudioStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileCustomAudioStreams = null;
                    LoadExtFileCustomAudioStreams(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileCustomAudioStreams;
                    pages = ExtFileCustomAudioStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileCustomVideoStreams":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileCustomVideoStreams = null;
                    LoadExtFileCustomVideoStreams(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileCustomVideoStreams;
                    pages = ExtFileCustomVideoStreams.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Ext_FileEMails":
                    if (!FileSystemSyncView.IsInitialized) return null;
                    if (page != null) page.Document.BeginLoading();
                    if (Refresh) extFileEMails = null;
                    LoadExtFileEMails(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = ExtFileEMails;
                    pages = ExtFileEMails.GetAllPages();
                    if (page != null) page.Document.EndLoading();
                    return pages;
                case "Entries":
                    if (Refresh) Entries = null;
                    LoadNotes(host.PageIndex, host.PageSize, Refresh);
                    if (host != null) host.CurrentSource = Entries;
                    return Entries.GetAllPages();
                default:
                    return new IPageSource[0];
            }
        }
    }
}
