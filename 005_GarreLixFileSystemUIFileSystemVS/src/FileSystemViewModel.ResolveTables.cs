/*
 * Maps a table name to the paged collection behind it, either right away through Resolve or
 * through BeginResolve, which starts the matching asynchronous loader in the Begin/AsyncCallback
 * pattern and returns its IAsyncResult. For most names both methods take the same steps. They
 * activate the page's current folder when a page is set, drop cached data when a refresh is asked
 * for, then pass the host's page index and page size to a loader chosen for that name. Resolve
 * then points the host at the filled collection, reads its pages and deactivates the folder. Most
 * names beginning with Ext_ are served only once FileSystemSyncView is initialized.
 */
using System;
using System.ComponentModel;
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	#region class FileSystemViewModel_GenClass
	public partial class FileSystemViewModel : global::System.Windows.DependencyObject, IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Synchronous lookup for callers that want the pages now. It returns null when a gated
		/// Ext_ table is asked for before FileSystemSyncView is initialized, but an empty array for
		/// a name no case matches, so a caller can tell the two apart. For example,
		/// "Ext_FileImages" before initialization gives null, while "Unknown" gives a zero-length
		/// array.
		/// </summary>
		public IPageSource[] Resolve(PageHost providerContext, string TableName, bool Refresh)
		{
			// C# matches string cases by exact, case-sensitive comparison, so "files" or "Files "
			// falls through to the default branch. The names, odd plurals included, must be passed
			// exactly as written here.
			switch (TableName) {
			#region case "AccessSecuritys":
			// The pages local declared with var in this first section is scoped to the whole
			// switch block. That is why every later section assigns it without declaring it again,
			// and why those assignments depend on this declaration staying in the block.
			case "AccessSecuritys":
				// Activation brackets the load and the page read below, so the loader and the page
				// call run while the current folder is active. With no page set, the load still
				// runs, just without that bracket.
				if (Page != null) Page.CurrentFolder.Activate();
				// Clearing the cache field before the loader runs means a refresh starts from no
				// cached data. When Refresh is false the field keeps its value and the loader
				// receives false as well.
				if (Refresh) accessSecurities = null;
				// Page index and page size come straight from the host and are passed on
				// unchanged. For example, PageIndex 2 and PageSize 50 reach the loader as 2 and
				// 50, since this method does no paging arithmetic itself.
				LoadPage(providerContext.PageIndex, providerContext.PageSize, Refresh);
				// Source is assigned only after the loader returns, so the host is pointed at what
				// the collection property yields once this call's load has run.
				if (providerContext != null) providerContext.Source = AccessSecurities;
				// Pages are read after loading and after Source is set, but before deactivation,
				// so they reflect this call's load while the folder is still active.
				var pages = AccessSecurities.GetVisiblePages();
				// Deactivation mirrors the Activate above under the same Page check and comes
				// after the page read, just before returning.
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "Ext_AccessSecuritys":
			// Unlike the other Ext_ names, this one and Ext_Folder_FileNodes are not gated on
			// FileSystemSyncView.IsInitialized and load whenever asked.
			case "Ext_AccessSecuritys":
				if (Page != null) Page.CurrentFolder.Activate();
				// Each case clears its own field, and the field and loader names do not follow the
				// table name, so a new table needs its field, loader and collection property
				// paired by hand as in the existing sections.
				if (Refresh) extAccessSecurityCache = null;
				UpdateExtAccessSecurities(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = ExtAccessSecurities;
				pages = ExtAccessSecurities.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "Ext_Folder_FileNodes":
			case "Ext_Folder_FileNodes":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) extFolderFileCache = null;
				UpdateExtFolderFileNodes(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = ExtFolderFileNodes;
				pages = ExtFolderFileNodes.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FileBackupDomains":
			case "FileBackupDomains":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) fileBackupDomainsCache = null;
				UpdateFileBackupDomains(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FileBackupDomains;
				pages = FileBackupDomains.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FileDataFeedAgents":
			// Trace with Refresh false: fileDataFeedAgentsCache keeps its value,
			// UpdateFileDataFeedAgents receives false, and the pages come from FileDataFeedAgents
			// as it stands after that call.
			case "FileDataFeedAgents":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) fileDataFeedAgentsCache = null;
				UpdateFileDataFeedAgents(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FileDataFeedAgents;
				pages = FileDataFeedAgents.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FileLinks":
			case "FileLinks":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) fileLinksCache = null;
				UpdateFileLinks(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FileLinks;
				pages = FileLinks.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FolderEntrys":
			case "FolderEntrys":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) folderEntriesCache = null;
				UpdateFolderEntries(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FolderEntries;
				pages = FolderEntries.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FolderEntryAccesss":
			case "FolderEntryAccesss":
				if (Page != null) Page.CurrentFolder.Activate();
				// For FolderEntryAccesss the field cleared on refresh is auditQueryValue, and the
				// matching BeginResolve section clears the same field, so the two sections must
				// change together.
				if (Refresh) auditQueryValue = null;
				UpdateFolderEntryAccesses(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FolderEntryAccesses;
				pages = FolderEntryAccesses.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FolderEntryNotes":
			case "FolderEntryNotes":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) folderEntryNotesCache = null;
				UpdateFolderEntryNotes(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FolderEntryNotes;
				pages = FolderEntryNotes.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "FolderLinks":
			case "FolderLinks":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) folderLinksCache = null;
				// FolderLinks is loaded by ApplyListState here and by BeginLoadList in
				// BeginResolve. The synchronous and asynchronous loaders for one name do not
				// always share a name stem, and these two switches are the only place the pairing
				// is written down.
				ApplyListState(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = FolderLinks;
				pages = FolderLinks.GetVisiblePages();
				if (Page != null) Page.CurrentFolder.Deactivate();
				return pages;
			#endregion
			#region case "Ext_FileApplications":
			case "Ext_FileApplications":
				// From here to Ext_FileEMails each section sits inside this check. While
				// FileSystemSyncView is not initialized, nothing is activated, no cache is cleared
				// and the Refresh flag is not recorded here. A refresh asked for that early has no
				// effect on this path.
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) applicationCache = null;
					LoadItems(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileApplications;
					pages = ExtFileApplications.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				// Null here, not an empty array, marks a table this switch knows but cannot serve
				// yet.
				return null;
			#endregion
			#region case "Ext_FileBrowseables":
			// Trace for "Ext_FileBrowseables" with Refresh true and the view initialized: the
			// folder is activated if a page is set, then browseableCache is nulled and
			// LoadGrid(index, size, true) runs. Source is set to ExtFileBrowseables, its visible
			// pages are read, and the folder is deactivated before the pages are returned.
			case "Ext_FileBrowseables":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) browseableCache = null;
					LoadGrid(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileBrowseables;
					pages = ExtFileBrowseables.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileImages":
			case "Ext_FileImages":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileImages = null;
					LoadFilter(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileImages;
					// This table reads its pages through GetSelectedPages rather than
					// GetVisiblePages. A few tables use their own page call (GetWindowPages,
					// GetLoadedPages, GetDisplayPages below), and that choice must be kept when
					// editing a section.
					pages = ExtFileImages.GetSelectedPages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileMediaStreams":
			case "Ext_FileMediaStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileMediaStreams = null;
					LoadSort(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileMediaStreams;
					pages = ExtFileMediaStreams.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileMessages":
			case "Ext_FileMessages":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileMessages = null;
					LoadGroup(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileMessages;
					// Ext_FileMessages is the one table read through GetWindowPages.
					pages = ExtFileMessages.GetWindowPages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileExecutables":
			case "Ext_FileExecutables":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) executableCache = null;
					LoadPager(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileExecutables;
					// GetLoadedPages is used here, as it is for Folders at the end of the switch.
					pages = ExtFileExecutables.GetLoadedPages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileLibrarys":
			case "Ext_FileLibrarys":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) cache = null;
					// The field named cache belongs to Ext_FileLibrarys alone. It is cleared only
					// for this name, here and in BeginResolve.
					RefreshCache(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileLibraries;
					pages = ExtFileLibraries.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileCustomAppDatas":
			case "Ext_FileCustomAppDatas":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) customAppDataCache = null;
					LoadSettings(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileCustomAppDatas;
					pages = ExtFileCustomAppDatas.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileMicrosoftOffices":
			case "Ext_FileMicrosoftOffices":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) countsCache = null;
					LoadCounts(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileMicrosoftOffices;
					pages = ExtFileMicrosoftOffices.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileWebUrls":
			case "Ext_FileWebUrls":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileWebUrls = null;
					LoadRecords(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileWebUrls;
					pages = ExtFileWebUrls.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileWebUrlIEs":
			case "Ext_FileWebUrlIEs":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileWebUrlIEs = null;
					LoadSummary(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileWebUrlIEs;
					// Ext_FileWebUrlIEs is the one table read through GetDisplayPages.
					pages = ExtFileWebUrlIEs.GetDisplayPages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileImageExifs":
			case "Ext_FileImageExifs":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) detailCache = null;
					LoadDetail(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileImageExifs;
					pages = ExtFileImageExifs.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileVectorGraphics":
			case "Ext_FileVectorGraphics":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileVectorGraphics = null;
					LoadHistory(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileVectorGraphics;
					pages = ExtFileVectorGraphics.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileAudioStreams":
			case "Ext_FileAudioStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) audioStreamCache = null;
					LoadStatus(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileAudioStreams;
					pages = ExtFileAudioStreams.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileVideoStreams":
			case "Ext_FileVideoStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) auditCache = null;
					// Ext_FileVideoStreams loads through UpdatePageState here but starts
					// BeginLoadPageState in BeginResolve, and it clears auditCache in both.
					UpdatePageState(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileVideoStreams;
					pages = ExtFileVideoStreams.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileCustomAudioStreams":
			case "Ext_FileCustomAudioStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) customAudioStreamCache = null;
					LoadFolderEntryState(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileCustomAudioStreams;
					pages = ExtFileCustomAudioStreams.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileCustomVideoStreams":
			case "Ext_FileCustomVideoStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) customVideoStreamCache = null;
					LoadFileState(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileCustomVideoStreams;
					pages = ExtFileCustomVideoStreams.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Ext_FileEMails":
			// Ext_FileEMails is the last gated table. Files and Folders below run whether or not
			// FileSystemSyncView is initialized.
			case "Ext_FileEMails":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) eMailCache = null;
					LoadFolderState(providerContext.PageIndex, providerContext.PageSize, Refresh);
					if (providerContext != null) providerContext.Source = ExtFileEMails;
					pages = ExtFileEMails.GetVisiblePages();
					if (Page != null) Page.CurrentFolder.Deactivate();
					return pages;
				}
				return null;
			#endregion
			#region case "Files":
			// Files and Folders skip the folder activation and deactivation the other tables use,
			// and return straight from the page call without going through the shared local.
			case "Files":
				// Here the member read back below, Files2, is itself set to null on refresh,
				// rather than a separate cache field as in the other sections.
				if (Refresh) Files2 = null;
				UpdateFiles2(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = Files2;
				return Files2.GetVisiblePages();
			#endregion
			#region case "Folders":
			case "Folders":
				// Folders follows the same pattern as Files: the member read back below is the one
				// cleared on refresh, and LoadTree is then called with the same Refresh flag.
				if (Refresh) Folders = null;
				LoadTree(providerContext.PageIndex, providerContext.PageSize, Refresh);
				if (providerContext != null) providerContext.Source = Folders;
				return Folders.GetLoadedPages();
			#endregion
			// Any unmatched name lands here, including a null TableName, since no case label is
			// null.
			default:
				{
					// A new zero-length array lets callers iterate the result of an unknown name
					// without a null check. BeginResolve returns null for the same input.
					return new IPageSource[0];
				}
			}
		}
		/// <summary>
		/// Asynchronous counterpart of Resolve. Each case only prepares state, then returns the
		/// IAsyncResult of a Begin loader, passing the dispatcher, callback and state object
		/// through untouched. Unlike Resolve it does not set providerContext.Source, read pages or
		/// call Deactivate, and it returns as soon as the Begin call hands back its result.
		/// </summary>
		public IAsyncResult BeginResolve(PageHost providerContext, string TableName, bool Refresh, global::System.Windows.Threading.Dispatcher dispatcher, AsyncCallback callback, Object state)
		{
			// The case list mirrors Resolve name for name and clears the same cache fields, so a
			// table added to one switch needs a matching section in the other.
			switch (TableName) {
			#region case "AccessSecuritys":
			case "AccessSecuritys":
				// Activation happens on the calling thread before the Begin call starts, and no
				// Deactivate call follows in this method.
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) accessSecurities = null;
				// The loader's IAsyncResult is returned as is. With Refresh true, accessSecurities
				// is already null when BeginLoadPage starts.
				return BeginLoadPage(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "Ext_AccessSecuritys":
			// Ext_AccessSecuritys and the names down to FolderLinks start their Begin loader
			// without the initialization gate, as in Resolve.
			case "Ext_AccessSecuritys":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) extAccessSecurityCache = null;
				return BeginUpdateExtAccessSecurities(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "Ext_Folder_FileNodes":
			case "Ext_Folder_FileNodes":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) extFolderFileCache = null;
				return BeginUpdateExtFolderFileNodes(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FileBackupDomains":
			case "FileBackupDomains":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) fileBackupDomainsCache = null;
				return BeginUpdateFileBackupDomains(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FileDataFeedAgents":
			case "FileDataFeedAgents":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) fileDataFeedAgentsCache = null;
				return BeginUpdateFileDataFeedAgents(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FileLinks":
			case "FileLinks":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) fileLinksCache = null;
				return BeginUpdateFileLinks(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FolderEntrys":
			case "FolderEntrys":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) folderEntriesCache = null;
				return BeginUpdateFolderEntries(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FolderEntryAccesss":
			case "FolderEntryAccesss":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) auditQueryValue = null;
				return BeginUpdateFolderEntryAccesses(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FolderEntryNotes":
			case "FolderEntryNotes":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) folderEntryNotesCache = null;
				return BeginUpdateFolderEntryNotes(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "FolderLinks":
			case "FolderLinks":
				if (Page != null) Page.CurrentFolder.Activate();
				if (Refresh) folderLinksCache = null;
				// BeginLoadList is the asynchronous partner of ApplyListState for FolderLinks.
				return BeginLoadList(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "Ext_FileApplications":
			case "Ext_FileApplications":
				// This is the same gate as in Resolve. When FileSystemSyncView is not initialized
				// no Begin call is made, so the callback is never handed on for this request.
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) applicationCache = null;
					return BeginLoadItems(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				// For gated tables this null is the same value the default branch returns, so a
				// caller of BeginResolve cannot tell a table that is not ready from an unknown
				// name by the result alone. Resolve can, through null versus an empty array.
				return null;
			#endregion
			#region case "Ext_FileBrowseables":
			case "Ext_FileBrowseables":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) browseableCache = null;
					return BeginLoadGrid(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileImages":
			case "Ext_FileImages":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileImages = null;
					return BeginLoadFilter(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileMediaStreams":
			case "Ext_FileMediaStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileMediaStreams = null;
					return BeginLoadSort(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileMessages":
			case "Ext_FileMessages":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileMessages = null;
					return BeginLoadGroup(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileExecutables":
			case "Ext_FileExecutables":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) executableCache = null;
					return BeginLoadPager(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileLibrarys":
			case "Ext_FileLibrarys":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) cache = null;
					// BeginRefresh is the asynchronous partner of RefreshCache for
					// Ext_FileLibrarys.
					return BeginRefresh(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileCustomAppDatas":
			case "Ext_FileCustomAppDatas":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) customAppDataCache = null;
					return BeginLoadSettings(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileMicrosoftOffices":
			case "Ext_FileMicrosoftOffices":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) countsCache = null;
					return BeginLoadCounts(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileWebUrls":
			case "Ext_FileWebUrls":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileWebUrls = null;
					return BeginLoadRecords(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileWebUrlIEs":
			case "Ext_FileWebUrlIEs":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileWebUrlIEs = null;
					return BeginLoadSummary(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileImageExifs":
			case "Ext_FileImageExifs":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) detailCache = null;
					return BeginLoadDetail(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileVectorGraphics":
			case "Ext_FileVectorGraphics":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) extFileVectorGraphics = null;
					return BeginLoadHistory(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileAudioStreams":
			case "Ext_FileAudioStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) audioStreamCache = null;
					return BeginLoadStatus(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileVideoStreams":
			case "Ext_FileVideoStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) auditCache = null;
					// Ext_FileVideoStreams starts BeginLoadPageState here, and auditCache is the
					// field cleared for it in both methods.
					return BeginLoadPageState(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileCustomAudioStreams":
			case "Ext_FileCustomAudioStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) customAudioStreamCache = null;
					return BeginLoadFolderEntryState(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileCustomVideoStreams":
			case "Ext_FileCustomVideoStreams":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) customVideoStreamCache = null;
					return BeginLoadFileState(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Ext_FileEMails":
			case "Ext_FileEMails":
				if (FileSystemSyncView.IsInitialized) {
					if (Page != null) Page.CurrentFolder.Activate();
					if (Refresh) eMailCache = null;
					return BeginLoadFolderState(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
				}
				return null;
			#endregion
			#region case "Files":
			case "Files":
				// Files and Folders again skip folder activation, matching their synchronous
				// sections.
				if (Refresh) Files2 = null;
				return BeginUpdateFiles2(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			#region case "Folders":
			case "Folders":
				// Folders itself is set to null on refresh before BeginLoadTree starts, so it
				// holds null from this point until something assigns it again.
				if (Refresh) Folders = null;
				return BeginLoadTree(providerContext.PageIndex, providerContext.PageSize, Refresh, dispatcher, callback, state);
			#endregion
			default:
				{
					// Unmatched names return null without touching Page or any cache, the same
					// result as a gated table that is not yet initialized.
					return null;
				}
			}
		}
	}
	#endregion
}
