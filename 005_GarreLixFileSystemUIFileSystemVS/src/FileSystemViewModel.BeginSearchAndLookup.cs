/*
 * Starts and then collects paged loads of named data sets for a page view, in two steps that share
 * the same set-name strings. BeginSearch maps a name to one asynchronous Begin method and passes
 * on the view's page index and size. When Refresh is set, it first nulls the field or property
 * tied to that set. Lookup then binds the view's DataSource to the matching collection and returns
 * its pages. For every set except Files and Folders, BeginSearch calls
 * page.CurrentFolder.Initialize before loading, and Lookup calls Shutdown after reading pages. The
 * Ext_File sets answer only while FileSystemSyncView.IsInitialized is true.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Linq;
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileSystemViewModel : DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns the IAsyncResult of the chosen Begin method. It returns null when setName
        /// matches no case, or when it names an Ext_File set while FileSystemSyncView is not
        /// initialized, so callers must check for null before waiting on it. Every matching case
        /// reads PageIndex and PageSize from the view, so a null view throws here, unlike in
        /// Lookup. The dispatcher, callback and state pass through unchanged, and Refresh is both
        /// used here and handed on to the Begin method.
        /// </summary>
        public IAsyncResult BeginSearch(PageHost view, string setName, bool Refresh, Dispatcher dispatcher, AsyncCallback callback, object state)
        {
            // String switch cases use ordinal, case-sensitive matching, so callers must spell
            // names exactly as below, including forms such as FolderEntryAccesss and
            // Ext_FileLibrarys. Lookup uses the same strings to pick the collection.
            switch (setName)
            {
                case "AccessSecuritys":
                    {
                        // With no page, the folder initialization is skipped but the load below
                        // still starts.
                        if (page != null) page.CurrentFolder.Initialize();
                        // The field is cleared before the Begin call, so the load starts with it
                        // already reset; when Refresh is false the existing value is left in
                        // place.
                        if (Refresh) accessSecurities = null;
                        // Example: PageIndex 2, PageSize 50 and Refresh true reset
                        // accessSecurities, then call BeginLoadPage(2, 50, true, dispatcher,
                        // callback, state) and return its result directly.
                        return BeginLoadPage(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "Ext_AccessSecuritys":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extAccessSecurityCache = null;
                        return BeginUpdateExtAccessSecurities(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "Ext_Folder_FileNodes":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFolderFileCache = null;
                        return BeginUpdateExtFolderFileNodes(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FileBackupDomains":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) fileBackupDomainsCache = null;
                        return BeginUpdateFileBackupDomains(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FileDataFeedAgents":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) fileDataFeedAgentsCache = null;
                        return BeginUpdateFileDataFeedAgents(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FileLinks":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) fileLinksCache = null;
                        // Same three steps as the other ungated cases: initialize the current
                        // folder if there is a page, clear fileLinksCache on refresh, then start
                        // BeginUpdateFileLinks with the view's paging values.
                        return BeginUpdateFileLinks(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FolderEntrys":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) folderEntriesCache = null;
                        // PageIndex and PageSize are ints read from the view at call time and
                        // passed by value, so changing them on the view after this returns does
                        // not alter this load.
                        return BeginUpdateFolderEntries(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FolderEntryAccesss":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        // For this set, Refresh resets auditQueryValue, and the load goes through
                        // BeginUpdateFolderEntryAccesses. The cleared field's name does not follow
                        // the set name, so check the pairing here when changing a case.
                        if (Refresh) auditQueryValue = null;
                        return BeginUpdateFolderEntryAccesses(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FolderEntryNotes":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) folderEntryNotesCache = null;
                        return BeginUpdateFolderEntryNotes(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "FolderLinks":
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) folderLinksCache = null;
                        // FolderLinks loads through BeginLoadList and resets folderLinksCache on
                        // refresh.
                        return BeginLoadList(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "Ext_FileApplications":
                    // From here through Ext_FileEMails, each case first checks
                    // FileSystemSyncView.IsInitialized. When it is false, the case returns null
                    // without initializing the folder, clearing anything or starting a load.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) applicationCache = null;
                        return BeginLoadItems(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) browseableCache = null;
                        return BeginLoadGrid(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFileImages = null;
                        // The Begin method for each set is fixed by this switch, not derived from
                        // the set name: Ext_FileImages clears extFileImages and loads through
                        // BeginLoadFilter.
                        return BeginLoadFilter(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFileMediaStreams = null;
                        return BeginLoadSort(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFileMessages = null;
                        return BeginLoadGroup(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) executableCache = null;
                        return BeginLoadPager(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        // For Ext_FileLibrarys, the field reset on refresh is the one named cache.
                        if (Refresh) cache = null;
                        return BeginRefresh(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) customAppDataCache = null;
                        return BeginLoadSettings(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        // Ext_FileMicrosoftOffices resets countsCache and loads through
                        // BeginLoadCounts.
                        if (Refresh) countsCache = null;
                        return BeginLoadCounts(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFileWebUrls = null;
                        return BeginLoadRecords(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFileWebUrlIEs = null;
                        return BeginLoadSummary(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) detailCache = null;
                        return BeginLoadDetail(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) extFileVectorGraphics = null;
                        return BeginLoadHistory(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) audioStreamCache = null;
                        return BeginLoadStatus(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        // Ext_FileVideoStreams resets auditCache on refresh, which is a different
                        // field from the auditQueryValue reset by FolderEntryAccesss.
                        if (Refresh) auditCache = null;
                        return BeginLoadPageState(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) customAudioStreamCache = null;
                        return BeginLoadFolderEntryState(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) customVideoStreamCache = null;
                        return BeginLoadFileState(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (page != null) page.CurrentFolder.Initialize();
                        if (Refresh) eMailCache = null;
                        // In the last gated case, Ext_FileEMails resets eMailCache and loads
                        // through BeginLoadFolderState.
                        return BeginLoadFolderState(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                    else return null;
                // Files and Folders skip the FileSystemSyncView gate and never touch
                // page.CurrentFolder. Lookup matches this by making no Shutdown call for them.
                case "Files":
                    {
                        // Here Refresh assigns null to the Files2 member itself rather than to a
                        // separate cache field, and Lookup later reads pages from that same
                        // member.
                        if (Refresh) Files2 = null;
                        return BeginUpdateFiles2(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
                case "Folders":
                    {
                        // Folders itself is reset before BeginLoadTree starts.
                        if (Refresh) Folders = null;
                        return BeginLoadTree(view.PageIndex, view.PageSize, Refresh, dispatcher, callback, state);
                    }
            }
            // Reached only for a set name that no case matches; the gated cases return from inside
            // their own branches.
            return null;
        }

        /// <summary>
        /// Binds and reads a set after BeginSearch has started its load: it points view.DataSource
        /// at the set's collection, reads its pages and returns them. A null view is allowed;
        /// binding is then skipped, but the pages are still returned. The result is null for a
        /// gated Ext_File set while FileSystemSyncView is not initialized, and an empty array for
        /// an unknown name, so callers must handle both.
        /// </summary>
        public IPageSource[] Lookup(PageHost view, string setName, bool Refresh)
        {
            switch (setName)
            {
                case "AccessSecuritys":
                    {
                        // DataSource is assigned before the pages are read, so the view is already
                        // bound even if reading the pages throws.
                        if (view != null) view.DataSource = AccessSecurities;
                        // AccessSecuritys reads with GetPages, as do Ext_AccessSecuritys and
                        // Ext_FileExecutables; every other set in this switch uses GetAllPages.
                        var d = AccessSecurities.GetPages();
                        // Shutdown runs only after the pages are held in d, so the pages are read
                        // before the current folder is shut down and then returned.
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "Ext_AccessSecuritys":
                    {
                        if (view != null) view.DataSource = ExtAccessSecurities;
                        var d = ExtAccessSecurities.GetPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "Ext_Folder_FileNodes":
                    {
                        if (view != null) view.DataSource = ExtFolderFileNodes;
                        // Ext_Folder_FileNodes is the first case that reads with GetAllPages.
                        var d = ExtFolderFileNodes.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FileBackupDomains":
                    {
                        if (view != null) view.DataSource = FileBackupDomains;
                        var d = FileBackupDomains.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FileDataFeedAgents":
                    {
                        if (view != null) view.DataSource = FileDataFeedAgents;
                        var d = FileDataFeedAgents.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FileLinks":
                    {
                        if (view != null) view.DataSource = FileLinks;
                        var d = FileLinks.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FolderEntrys":
                    {
                        if (view != null) view.DataSource = FolderEntries;
                        // The FolderEntrys set binds to the FolderEntries property, whose spelling
                        // differs from the set name.
                        var d = FolderEntries.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FolderEntryAccesss":
                    {
                        if (view != null) view.DataSource = FolderEntryAccesses;
                        var d = FolderEntryAccesses.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FolderEntryNotes":
                    {
                        if (view != null) view.DataSource = FolderEntryNotes;
                        var d = FolderEntryNotes.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "FolderLinks":
                    {
                        if (view != null) view.DataSource = FolderLinks;
                        var d = FolderLinks.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                case "Ext_FileApplications":
                    // Mirrors the gate in BeginSearch: when FileSystemSyncView is not initialized,
                    // the view is left unbound, Shutdown is not called and null is returned.
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileApplications;
                        var d = ExtFileApplications.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileBrowseables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileBrowseables;
                        var d = ExtFileBrowseables.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileImages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileImages;
                        var d = ExtFileImages.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileMediaStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileMediaStreams;
                        var d = ExtFileMediaStreams.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileMessages":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileMessages;
                        var d = ExtFileMessages.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileExecutables":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileExecutables;
                        // Ext_FileExecutables is the only gated set read with GetPages rather than
                        // GetAllPages.
                        var d = ExtFileExecutables.GetPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileLibrarys":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileLibraries;
                        var d = ExtFileLibraries.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileCustomAppDatas":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileCustomAppDatas;
                        var d = ExtFileCustomAppDatas.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileMicrosoftOffices":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileMicrosoftOffices;
                        var d = ExtFileMicrosoftOffices.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileWebUrls":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileWebUrls;
                        var d = ExtFileWebUrls.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileWebUrlIEs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileWebUrlIEs;
                        var d = ExtFileWebUrlIEs.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileImageExifs":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileImageExifs;
                        var d = ExtFileImageExifs.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileVectorGraphics":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileVectorGraphics;
                        var d = ExtFileVectorGraphics.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileAudioStreams;
                        var d = ExtFileAudioStreams.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileVideoStreams;
                        var d = ExtFileVideoStreams.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileCustomAudioStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileCustomAudioStreams;
                        var d = ExtFileCustomAudioStreams.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileCustomVideoStreams":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileCustomVideoStreams;
                        var d = ExtFileCustomVideoStreams.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        return d;
                    }
                    else return null;
                case "Ext_FileEMails":
                    if (FileSystemSyncView.IsInitialized)
                    {
                        if (view != null) view.DataSource = ExtFileEMails;
                        var d = ExtFileEMails.GetAllPages();
                        if (page != null) page.CurrentFolder.Shutdown();
                        // Same order as the other gated sets: bind the view, read the pages, shut
                        // down the folder, then return the pages.
                        return d;
                    }
                    else return null;
                // Files and Folders bind and return directly with no Shutdown call, matching
                // BeginSearch, which makes no Initialize call for them.
                case "Files":
                    {
                        if (view != null) view.DataSource = Files2;
                        // Pages come straight from Files2, the same member BeginSearch resets on
                        // refresh, with no intermediate variable because nothing runs after the
                        // read.
                        return Files2.GetAllPages();
                    }
                case "Folders":
                    {
                        if (view != null) view.DataSource = Folders;
                        // Folders is returned the same way, straight from the member that
                        // BeginSearch resets before BeginLoadTree.
                        return Folders.GetAllPages();
                    }
            }
            // An unknown set name yields an empty array rather than null. This differs from the
            // gated cases above and from BeginSearch, which returns null for an unknown name.
            return new IPageSource[] { };
        }
    }
}
