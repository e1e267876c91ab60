/*
 * Maps a table-name string to one of many per-entity caches on the view model and loads a page of
 * it. Select loads synchronously, and BeginSelect starts an asynchronous load. Both methods share
 * the same case strings and the same cache fields, which are set to null when a refresh is
 * requested. They also share the same FileSystemSyncView.IsInitialized gate for the Ext_File
 * cases. Select runs the loader with the page index and size from the PageHost, hands the loaded
 * collection to PageHost.Table, and returns its items as an IDocumentEntity array, calling
 * Activate and Deactivate on page.CurrentFolder around the work when page is set. BeginSelect does
 * the same preparation but returns the IAsyncResult of the matching Begin loader instead of items.
 */
using System;
using System.Data.Linq;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
 public partial class FileSystemViewModel :System.Windows.DependencyObject, IDocumentEntity,INotifyPropertyChanging, INotifyPropertyChanged
   {     
    /// <summary>
    /// 기준 테이블 로드 설정
    /// </summary>
    public IDocumentEntity[] Select(PageHost ViewTable, string AN, bool Refresh)
    {  
        // The string switch compares AN ordinally and case-sensitively, so a table name must match
        // a case label exactly, including spellings such as "FolderEntrys", "FolderEntryAccesss"
        // and "Ext_FileLibrarys". A null or unmatched AN falls through to the empty array at the
        // end. Each case passes ViewTable.PageIndex and ViewTable.PageSize straight to its loader,
        // so the PageHost decides which page is fetched.
        switch (AN)
        {
            // The cases down to FolderLinks share one shape: activate the current folder, drop the
            // cache on Refresh, load the page, publish the collection to the PageHost, read its
            // items, deactivate and return. They differ only in the cache field cleared, the
            // loader called and, for the two access-security tables, the item getter.
            case "AccessSecuritys":
                     // page may be null, in which case no folder activation or deactivation
                     // happens around the load. When page is set, this Activate is paired with the
                     // Deactivate just before the return.
                     if (page!=null) page.CurrentFolder.Activate();
                     // With Refresh true, the backing field accessSecurities is set to null before
                     // LoadPage runs, and LoadPage also receives the same flag. With Refresh
                     // false, the existing field value is left as it is for the loader.
                     if (Refresh)
                    accessSecurities = null;
                   // LoadPage is the loader for this table and gets the page index and size
                   // unchanged from the PageHost; for example, PageIndex 2 and PageSize 50 are
                   // passed through as 2 and 50.
                   LoadPage(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     // The collection is read through the AccessSecurities property after the
                     // load, so the PageHost gets whatever that property returns once LoadPage has
                     // run. When ViewTable is null, the items are still read and returned.
                     if (ViewTable!=null) ViewTable.Table = AccessSecurities;
                     // This table and Ext_AccessSecuritys read their items with GetLoadedItems,
                     // while most other tables use GetDocuments. The array declared here is reused
                     // by every later case in this switch, because switch sections share one scope
                     // for locals.
                     IDocumentEntity[] aDATATable  =   AccessSecurities.GetLoadedItems();
                     // Deactivate happens only after the items have been read, so the load and the
                     // read both fall between Activate and Deactivate. The return ends the case,
                     // so control never reaches the next label.
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            // Same sequence as AccessSecuritys, with extAccessSecurityCache cleared on Refresh and
            // UpdateExtAccessSecurities as the loader; it also reads items with GetLoadedItems.
            case "Ext_AccessSecuritys":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extAccessSecurityCache = null;
                   UpdateExtAccessSecurities(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtAccessSecurities;
                     aDATATable  =   ExtAccessSecurities.GetLoadedItems();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            // From this case onward, most tables read their items through GetDocuments after the
            // load; Ext_FileExecutables is the exception.
            case "Ext_Folder_FileNodes":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFolderFileCache = null;
                   UpdateExtFolderFileNodes(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFolderFileNodes;
                     // Ext_Folder_FileNodes clears extFolderFileCache on Refresh and loads through
                     // UpdateExtFolderFileNodes before GetDocuments is read.
                     aDATATable  =   ExtFolderFileNodes.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FileBackupDomains":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    fileBackupDomainsCache = null;
                   UpdateFileBackupDomains(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FileBackupDomains;
                     aDATATable  =   FileBackupDomains.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FileDataFeedAgents":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    fileDataFeedAgentsCache = null;
                   UpdateFileDataFeedAgents(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FileDataFeedAgents;
                     aDATATable  =   FileDataFeedAgents.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FileLinks":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    fileLinksCache = null;
                   UpdateFileLinks(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FileLinks;
                     aDATATable  =   FileLinks.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FolderEntrys":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    folderEntriesCache = null;
                   UpdateFolderEntries(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FolderEntries;
                     aDATATable  =   FolderEntries.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FolderEntryAccesss":
                     if (page!=null) page.CurrentFolder.Activate();
                     // The field cleared for FolderEntryAccesss is auditQueryValue, not a field
                     // named after the table, so a refresh of this table resets that value before
                     // UpdateFolderEntryAccesses runs.
                     if (Refresh)
                    auditQueryValue = null;
                   UpdateFolderEntryAccesses(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FolderEntryAccesses;
                     aDATATable  =   FolderEntryAccesses.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FolderEntryNotes":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    folderEntryNotesCache = null;
                   UpdateFolderEntryNotes(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FolderEntryNotes;
                     aDATATable  =   FolderEntryNotes.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            case "FolderLinks":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    folderLinksCache = null;
                   // FolderLinks loads through ApplyListState here, while BeginSelect uses
                   // BeginLoadList for the same table name.
                   ApplyListState(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = FolderLinks;
                     aDATATable  =   FolderLinks.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
            // Each Ext_File table from here down to Ext_FileEMails loads only when
            // FileSystemSyncView.IsInitialized is true. Otherwise the case returns null without
            // touching the folder, the cache field or the PageHost. Callers therefore receive null
            // here but an empty array for an unknown name.
            case "Ext_FileApplications":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    applicationCache = null;
                   LoadItems(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileApplications;
                     aDATATable  =   ExtFileApplications.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               // Reached when the sync view is not initialized; this return also keeps control
               // from running on into the next case label.
               return null;
            case "Ext_FileBrowseables":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    browseableCache = null;
                   LoadGrid(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileBrowseables;
                     aDATATable  =   ExtFileBrowseables.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileImages":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileImages = null;
                   LoadFilter(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileImages;
                     aDATATable  =   ExtFileImages.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileMediaStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileMediaStreams = null;
                   LoadSort(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileMediaStreams;
                     aDATATable  =   ExtFileMediaStreams.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileMessages":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileMessages = null;
                   LoadGroup(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileMessages;
                     aDATATable  =   ExtFileMessages.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileExecutables":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    executableCache = null;
                   LoadPager(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileExecutables;
                     // Ext_FileExecutables is the one table that returns GetChangedRecords instead
                     // of GetDocuments, so its result depends on that method rather than on
                     // GetDocuments.
                     aDATATable  =   ExtFileExecutables.GetChangedRecords();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileLibrarys":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    cache = null;
                   // Ext_FileLibrarys clears the field named cache on Refresh and loads through
                   // RefreshCache; BeginSelect calls BeginRefresh for the same name.
                   RefreshCache(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileLibraries;
                     aDATATable  =   ExtFileLibraries.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileCustomAppDatas":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    customAppDataCache = null;
                   LoadSettings(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileCustomAppDatas;
                     aDATATable  =   ExtFileCustomAppDatas.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileMicrosoftOffices":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     // Refresh for Ext_FileMicrosoftOffices clears countsCache, and LoadCounts
                     // then performs the load.
                     if (Refresh)
                    countsCache = null;
                   LoadCounts(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileMicrosoftOffices;
                     aDATATable  =   ExtFileMicrosoftOffices.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileWebUrls":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileWebUrls = null;
                   LoadRecords(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileWebUrls;
                     aDATATable  =   ExtFileWebUrls.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileWebUrlIEs":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileWebUrlIEs = null;
                   LoadSummary(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileWebUrlIEs;
                     aDATATable  =   ExtFileWebUrlIEs.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileImageExifs":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    detailCache = null;
                   // Ext_FileImageExifs clears detailCache on Refresh and loads through
                   // LoadDetail.
                   LoadDetail(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileImageExifs;
                     aDATATable  =   ExtFileImageExifs.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileVectorGraphics":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileVectorGraphics = null;
                   LoadHistory(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileVectorGraphics;
                     aDATATable  =   ExtFileVectorGraphics.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileAudioStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    audioStreamCache = null;
                   LoadStatus(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileAudioStreams;
                     aDATATable  =   ExtFileAudioStreams.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileVideoStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     // Ext_FileVideoStreams clears auditCache on Refresh and loads through
                     // UpdatePageState here, but through BeginLoadPageState in BeginSelect.
                     if (Refresh)
                    auditCache = null;
                   UpdatePageState(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileVideoStreams;
                     aDATATable  =   ExtFileVideoStreams.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileCustomAudioStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    customAudioStreamCache = null;
                   LoadFolderEntryState(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileCustomAudioStreams;
                     aDATATable  =   ExtFileCustomAudioStreams.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileCustomVideoStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    customVideoStreamCache = null;
                   LoadFileState(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileCustomVideoStreams;
                     aDATATable  =   ExtFileCustomVideoStreams.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            case "Ext_FileEMails":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    eMailCache = null;
                   LoadFolderState(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = ExtFileEMails;
                     aDATATable  =   ExtFileEMails.GetDocuments();
                     if (page!=null) page.CurrentFolder.Deactivate();return aDATATable;
                }
               return null;
            // Files and Folders skip both the sync-view gate and the Activate and Deactivate
            // calls, so they load even when page is null or the sync view is not initialized.
            case "Files":
                     // On Refresh, null is assigned to the Files2 property itself rather than to a
                     // private field, so the setter of Files2 runs before UpdateFiles2 is called.
                     if (Refresh)
                    Files2 = null;
                   UpdateFiles2(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = Files2;
                    // The items come from Files2 as read after UpdateFiles2 and after the PageHost
                    // assignment.
                    IDocumentEntity[] aFilesTable        =  Files2.GetDocuments(); return aFilesTable;
            case "Folders":
                     if (Refresh)
                    Folders = null;
                   // LoadTree is the loader for Folders, which is reset through its property on
                   // Refresh in the same way as Files2 above.
                   LoadTree(ViewTable.PageIndex,ViewTable.PageSize,Refresh);
                     if (ViewTable!=null) ViewTable.Table = Folders;
                     IDocumentEntity[] aFoldersTable        =               Folders.GetDocuments(); return aFoldersTable;

        }
            // Reached only when AN matches no label, including a null AN. The empty array lets
            // callers iterate the result without a null check, unlike the null returned by the
            // gated Ext_File cases.
            return new IDocumentEntity[0];
    }

    /// <summary>
    /// Starts the load for a table without waiting for it. It applies the same case matching,
    /// folder activation and cache clearing as Select, then returns the IAsyncResult of the
    /// matching Begin loader, passing the dispatcher, callback and state along unchanged. Unlike
    /// Select, it does not assign ViewTable.Table, read items or call Deactivate.
    /// </summary>
    public System.IAsyncResult BeginSelect(PageHost ViewTable, string AN, bool Refresh, Dispatcher dispatcher, System.AsyncCallback callback, object state)
    {
        // The case labels and their spellings match those in Select, so a table name accepted by
        // one method is accepted by the other. The result for an unknown name differs: here it is
        // null.
        switch (AN)
        {
            case "AccessSecuritys":
                     // Activation of page.CurrentFolder happens on the calling thread before the
                     // Begin call, and only when page is set.
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    accessSecurities = null;
                     // The cache field is cleared before BeginLoadPage starts, and Refresh is also
                     // forwarded to it, so the cleared field and the flag come from the same
                     // request.
                     return BeginLoadPage(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "Ext_AccessSecuritys":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extAccessSecurityCache = null;
                     return BeginUpdateExtAccessSecurities(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "Ext_Folder_FileNodes":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFolderFileCache = null;
                     return BeginUpdateExtFolderFileNodes(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FileBackupDomains":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    fileBackupDomainsCache = null;
                     return BeginUpdateFileBackupDomains(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FileDataFeedAgents":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    fileDataFeedAgentsCache = null;
                     return BeginUpdateFileDataFeedAgents(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FileLinks":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    fileLinksCache = null;
                     return BeginUpdateFileLinks(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FolderEntrys":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    folderEntriesCache = null;
                     return BeginUpdateFolderEntries(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FolderEntryAccesss":
                     if (page!=null) page.CurrentFolder.Activate();
                     // As in Select, FolderEntryAccesss resets auditQueryValue rather than a field
                     // named after the table.
                     if (Refresh)
                    auditQueryValue = null;
                     return BeginUpdateFolderEntryAccesses(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FolderEntryNotes":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    folderEntryNotesCache = null;
                     return BeginUpdateFolderEntryNotes(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "FolderLinks":
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    folderLinksCache = null;
                     // FolderLinks starts through BeginLoadList here, whereas Select uses
                     // ApplyListState.
                     return BeginLoadList(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "Ext_FileApplications":
     // The same IsInitialized gate as in Select applies. When it is false the case returns null,
     // which is also the result for an unknown table name, so a null result does not tell the two
     // apart.
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    applicationCache = null;
                     return BeginLoadItems(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               // Null is returned without activating the folder or clearing applicationCache when
               // the sync view is not initialized.
               return null;
            case "Ext_FileBrowseables":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    browseableCache = null;
                     return BeginLoadGrid(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileImages":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileImages = null;
                     return BeginLoadFilter(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileMediaStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileMediaStreams = null;
                     return BeginLoadSort(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileMessages":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileMessages = null;
                     return BeginLoadGroup(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileExecutables":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    executableCache = null;
                     return BeginLoadPager(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileLibrarys":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    cache = null;
                     // Ext_FileLibrarys clears cache on Refresh and starts through BeginRefresh,
                     // while Select uses RefreshCache for this name.
                     return BeginRefresh(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileCustomAppDatas":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    customAppDataCache = null;
                     return BeginLoadSettings(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileMicrosoftOffices":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    countsCache = null;
                     return BeginLoadCounts(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileWebUrls":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileWebUrls = null;
                     return BeginLoadRecords(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileWebUrlIEs":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileWebUrlIEs = null;
                     return BeginLoadSummary(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileImageExifs":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    detailCache = null;
                     return BeginLoadDetail(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileVectorGraphics":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    extFileVectorGraphics = null;
                     return BeginLoadHistory(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileAudioStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    audioStreamCache = null;
                     return BeginLoadStatus(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileVideoStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    auditCache = null;
                     // Ext_FileVideoStreams starts through BeginLoadPageState after auditCache is
                     // cleared on Refresh.
                     return BeginLoadPageState(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileCustomAudioStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    customAudioStreamCache = null;
                     return BeginLoadFolderEntryState(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileCustomVideoStreams":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    customVideoStreamCache = null;
                     return BeginLoadFileState(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            case "Ext_FileEMails":
     if (FileSystemSyncView.IsInitialized)
                {
                     if (page!=null) page.CurrentFolder.Activate();
                     if (Refresh)
                    eMailCache = null;
                     return BeginLoadFolderState(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
                }
               return null;
            // As in Select, Files and Folders start their loads without the sync-view gate and
            // without activating page.CurrentFolder.
            case "Files":
                     // Refresh nulls the Files2 property, running its setter, before
                     // BeginUpdateFiles2 is called with the same flag.
                     if (Refresh)
                    Files2 = null;
                     return BeginUpdateFiles2(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);
            case "Folders":
                     if (Refresh)
                    Folders = null;
                     // BeginLoadTree is started for Folders after the same property reset on
                     // Refresh.
                     return BeginLoadTree(ViewTable.PageIndex,ViewTable.PageSize,Refresh,dispatcher,callback,state);

         }
         // Unknown or null table names return null here instead of an IAsyncResult, so callers
         // must check the result before waiting on or ending the operation.
         return null;
     }
    }
}
