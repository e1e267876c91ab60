/*
 * Maps a set name to one of this view model's collections and hands that collection to a PageHost.
 * Collect returns the set's current entities. Search first reloads the set for the host's page,
 * then returns its pages. For any given key, both methods point host.DataSource at the same
 * collection property that they then read. For most sets, Search subscribes the current folder's
 * events while it loads, and both methods unsubscribe them before returning; Files and Folders
 * skip this. The sets from Ext_FileApplications through Ext_FileEMails are served only after
 * FileSystemSyncView.IsInitialized is true and otherwise give null, while an unknown name gives an
 * empty array.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Windows;
using System.Security;
using System.Security.Permissions;
using System.Security.AccessControl;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemViewModel : DependencyObject, IDocumentEntity
	{
		/// <summary>
		/// Returns the entities already held by the collection named by setName, without triggering
		/// a load. When host is non-null, its DataSource is pointed at that same collection first.
		/// There are three outcomes a caller must tell apart: an array of entities for a known and
		/// available set, null for a gated set before FileSystemSyncView is initialized, and an
		/// empty array for a name that matches no case.
		/// </summary>
		public IDocumentEntity[] Collect(PageHost host, string setName, bool Refresh)
		{
			IDocumentEntity[] dList;
			// Set names are matched by C# string switch, which is exact and case-sensitive. For
			// example, "folderentrys" matches no case and falls through to the empty array at the
			// end. The keys must stay identical to the ones in Search so that both methods bind
			// the host to the same collection.
			switch (setName)
			{
				// This case and Ext_AccessSecuritys read through GetLoadedItems. Every other set
				// except Ext_FileExecutables reads through GetDocuments.
				case "AccessSecuritys":
					// The host is optional here: every case guards the DataSource assignment, so
					// Collect can be called with a null host just to read the entities.
					if (host != null)
					{
						host.DataSource = AccessSecurities;
					}
					// The items are read from the property after the host binding, so the host and
					// the returned array refer to the same collection instance.
					dList = AccessSecurities.GetLoadedItems();
					if (Page != null)
					{
						// The current folder's events are released before returning whenever Page
						// is set. Collect never subscribes them itself; it only performs the
						// unsubscribe half of the bracket that Search opens.
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "Ext_AccessSecuritys":
					if (host != null)
					{
						host.DataSource = ExtAccessSecurities;
					}
					dList = ExtAccessSecurities.GetLoadedItems();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				// From here through FolderLinks, each case repeats the same three steps: optional
				// host binding, GetDocuments on the set's collection, and an unsubscribe when Page
				// is non-null.
				case "Ext_Folder_FileNodes":
					if (host != null)
					{
						host.DataSource = ExtFolderFileNodes;
					}
					dList = ExtFolderFileNodes.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FileBackupDomains":
					if (host != null)
					{
						host.DataSource = FileBackupDomains;
					}
					dList = FileBackupDomains.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FileDataFeedAgents":
					if (host != null)
					{
						host.DataSource = FileDataFeedAgents;
					}
					dList = FileDataFeedAgents.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FileLinks":
					if (host != null)
					{
						host.DataSource = FileLinks;
					}
					dList = FileLinks.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderEntrys":
					if (host != null)
					{
						host.DataSource = FolderEntries;
					}
					dList = FolderEntries.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				// The key keeps its triple "s" spelling. A caller passing "FolderEntryAccesses"
				// would not match and would receive the empty array.
				case "FolderEntryAccesss":
					if (host != null)
					{
						host.DataSource = FolderEntryAccesses;
					}
					dList = FolderEntryAccesses.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderEntryNotes":
					if (host != null)
					{
						host.DataSource = FolderEntryNotes;
					}
					dList = FolderEntryNotes.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderLinks":
					if (host != null)
					{
						host.DataSource = FolderLinks;
					}
					dList = FolderLinks.GetDocuments();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				// Sets from here through Ext_FileEMails are gated on
				// FileSystemSyncView.IsInitialized. While it is false, the host is left untouched,
				// no collection property is read, and no events are unsubscribed.
				case "Ext_FileApplications":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileApplications;
						}
						dList = ExtFileApplications.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					// Null, not an empty array, signals that the set is not yet available, so
					// callers must check for null before using the result.
					return null;
				case "Ext_FileBrowseables":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileBrowseables;
						}
						dList = ExtFileBrowseables.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileImages":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileImages;
						}
						dList = ExtFileImages.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileMediaStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileMediaStreams;
						}
						dList = ExtFileMediaStreams.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileMessages":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileMessages;
						}
						dList = ExtFileMessages.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				// Ext_FileExecutables is the only gated set read through GetChangedRecords rather
				// than GetDocuments. Search treats it differently as well, by using GetPages.
				case "Ext_FileExecutables":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileExecutables;
						}
						// The result is still typed as IDocumentEntity[] like every other case, so
						// callers handle it the same way whichever read method produced it.
						dList = ExtFileExecutables.GetChangedRecords();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileLibrarys":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileLibraries;
						}
						dList = ExtFileLibraries.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileCustomAppDatas":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileCustomAppDatas;
						}
						dList = ExtFileCustomAppDatas.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileMicrosoftOffices":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileMicrosoftOffices;
						}
						dList = ExtFileMicrosoftOffices.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileWebUrls":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileWebUrls;
						}
						dList = ExtFileWebUrls.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileWebUrlIEs":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileWebUrlIEs;
						}
						dList = ExtFileWebUrlIEs.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileImageExifs":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileImageExifs;
						}
						dList = ExtFileImageExifs.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileVectorGraphics":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileVectorGraphics;
						}
						dList = ExtFileVectorGraphics.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileAudioStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileAudioStreams;
						}
						dList = ExtFileAudioStreams.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileVideoStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileVideoStreams;
						}
						dList = ExtFileVideoStreams.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileCustomAudioStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileCustomAudioStreams;
						}
						dList = ExtFileCustomAudioStreams.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileCustomVideoStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileCustomVideoStreams;
						}
						dList = ExtFileCustomVideoStreams.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileEMails":
					if (FileSystemSyncView.IsInitialized)
					{
						if (host != null)
						{
							host.DataSource = ExtFileEMails;
						}
						dList = ExtFileEMails.GetDocuments();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				// Files and Folders are neither gated nor followed by an unsubscribe, so the
				// current folder's event state is left as it was. Files binds and reads the Files2
				// property.
				case "Files":
					if (host != null)
					{
						host.DataSource = Files2;
					}
					// The result is returned straight from GetDocuments instead of through dList,
					// because no unsubscribe step follows.
					return Files2.GetDocuments();
				case "Folders":
					if (host != null)
					{
						host.DataSource = Folders;
					}
					return Folders.GetDocuments();
			}
			// Any name not listed above reaches this line and gets an empty array rather than
			// null, keeping it distinct from the not-initialized result.
			return new IDocumentEntity[] { };
		}
		/// <summary>
		/// Reloads the named set for the host's current page and returns its pages as
		/// IPageSource[]. For the same key it binds the host to the same collection property that
		/// Collect uses. Unlike Collect, it reads host.PageIndex and host.PageSize, so it expects a
		/// host. It returns null for a gated set before initialization and an empty array for an
		/// unknown name.
		/// </summary>
		public IPageSource[] Search(PageHost host, string setName, bool Refresh)
		{
			IPageSource[] dList;
			// The keys and their gating mirror Collect case by case. Adding a set means adding it
			// to both switches with the same spelling.
			switch (setName)
			{
				case "AccessSecuritys":
					// Events on the current folder are subscribed only for the span of the reload
					// and unsubscribed again before the case returns. Any folder events raised
					// while the loader runs therefore reach this view model, while those raised
					// after Search returns do not.
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					// When Refresh is true, the set's backing field is nulled before the loader
					// runs. The loader, and the property read after it, therefore start from the
					// cleared value rather than the previous result. When Refresh is false, the
					// field is left as is.
					if (Refresh)
					{
						accessSecurities = null;
					}
					// Worked example: a host with PageIndex 2 and PageSize 50, searched with
					// Refresh true, clears accessSecurities and then calls LoadPage(2, 50, true).
					// The page arguments always come from the host, never from the caller.
					LoadPage(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = AccessSecurities;
					}
					// AccessSecuritys, Ext_AccessSecuritys and Ext_FileExecutables return
					// GetPages. Every other set returns GetAllPages.
					dList = AccessSecurities.GetPages();
					if (Page != null)
					{
						// This closes the subscribe bracket opened at the start of the case. Any
						// new step added between the two calls runs with folder events active.
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "Ext_AccessSecuritys":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						extAccessSecurityCache = null;
					}
					// Each set has its own loader with the same (pageIndex, pageSize, refresh)
					// signature. The loader for a set is the one named in its case, not one
					// derived from the set name.
					UpdateExtAccessSecurities(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = ExtAccessSecurities;
					}
					dList = ExtAccessSecurities.GetPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "Ext_Folder_FileNodes":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						// Each case clears a different backing field. The pairing of set name,
						// field and loader exists only in these case bodies, so all three must be
						// changed together.
						extFolderFileCache = null;
					}
					UpdateExtFolderFileNodes(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = ExtFolderFileNodes;
					}
					// Ext_Folder_FileNodes and the sets after it through FolderLinks return
					// GetAllPages, unlike the two access-security sets above.
					dList = ExtFolderFileNodes.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FileBackupDomains":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						fileBackupDomainsCache = null;
					}
					UpdateFileBackupDomains(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FileBackupDomains;
					}
					dList = FileBackupDomains.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FileDataFeedAgents":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						fileDataFeedAgentsCache = null;
					}
					UpdateFileDataFeedAgents(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FileDataFeedAgents;
					}
					dList = FileDataFeedAgents.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FileLinks":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						fileLinksCache = null;
					}
					UpdateFileLinks(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FileLinks;
					}
					dList = FileLinks.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderEntrys":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						folderEntriesCache = null;
					}
					UpdateFolderEntries(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FolderEntries;
					}
					dList = FolderEntries.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderEntryAccesss":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						// For FolderEntryAccesss, the field cleared on refresh is auditQueryValue,
						// and the loader is UpdateFolderEntryAccesses.
						auditQueryValue = null;
					}
					UpdateFolderEntryAccesses(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FolderEntryAccesses;
					}
					dList = FolderEntryAccesses.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderEntryNotes":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						folderEntryNotesCache = null;
					}
					UpdateFolderEntryNotes(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FolderEntryNotes;
					}
					dList = FolderEntryNotes.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "FolderLinks":
					if (Page != null)
					{
						Page.CurrentFolder.SubscribeEvents();
					}
					if (Refresh)
					{
						folderLinksCache = null;
					}
					// FolderLinks is reloaded through ApplyListState after folderLinksCache is
					// cleared.
					ApplyListState(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = FolderLinks;
					}
					dList = FolderLinks.GetAllPages();
					if (Page != null)
					{
						Page.CurrentFolder.UnsubscribeEvents();
					}
					return dList;
				case "Ext_FileApplications":
					// From here through Ext_FileEMails the whole sequence (subscribe, clear, load,
					// bind, read, unsubscribe) runs only once FileSystemSyncView.IsInitialized is
					// true. Otherwise nothing is subscribed, cleared or loaded.
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							// For Ext_FileApplications the cleared field is applicationCache, and
							// LoadItems performs the reload.
							applicationCache = null;
						}
						LoadItems(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileApplications;
						}
						dList = ExtFileApplications.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					// As in Collect, an uninitialized sync view yields null here, so a caller can
					// tell it apart from an unknown set name.
					return null;
				case "Ext_FileBrowseables":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							browseableCache = null;
						}
						LoadGrid(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileBrowseables;
						}
						dList = ExtFileBrowseables.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileImages":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							extFileImages = null;
						}
						// Ext_FileImages clears extFileImages and reloads through LoadFilter.
						// Ext_FileMediaStreams, below, uses extFileMediaStreams with LoadSort.
						LoadFilter(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileImages;
						}
						dList = ExtFileImages.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileMediaStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							extFileMediaStreams = null;
						}
						LoadSort(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileMediaStreams;
						}
						dList = ExtFileMediaStreams.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileMessages":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							extFileMessages = null;
						}
						LoadGroup(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileMessages;
						}
						dList = ExtFileMessages.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileExecutables":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							executableCache = null;
						}
						// Ext_FileExecutables clears executableCache, reloads through LoadPager
						// and, unlike the other gated sets, returns GetPages.
						LoadPager(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileExecutables;
						}
						dList = ExtFileExecutables.GetPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileLibrarys":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							// For Ext_FileLibrarys the field cleared on refresh is named cache,
							// and the reload goes through RefreshCache.
							cache = null;
						}
						RefreshCache(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileLibraries;
						}
						dList = ExtFileLibraries.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileCustomAppDatas":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							customAppDataCache = null;
						}
						LoadSettings(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileCustomAppDatas;
						}
						dList = ExtFileCustomAppDatas.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileMicrosoftOffices":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							// For Ext_FileMicrosoftOffices the field cleared is countsCache, and
							// LoadCounts performs the reload.
							countsCache = null;
						}
						LoadCounts(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileMicrosoftOffices;
						}
						dList = ExtFileMicrosoftOffices.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileWebUrls":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							extFileWebUrls = null;
						}
						LoadRecords(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileWebUrls;
						}
						dList = ExtFileWebUrls.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileWebUrlIEs":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							extFileWebUrlIEs = null;
						}
						LoadSummary(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileWebUrlIEs;
						}
						dList = ExtFileWebUrlIEs.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileImageExifs":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							// Ext_FileImageExifs pairs detailCache with LoadDetail.
							detailCache = null;
						}
						LoadDetail(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileImageExifs;
						}
						dList = ExtFileImageExifs.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileVectorGraphics":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							extFileVectorGraphics = null;
						}
						LoadHistory(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileVectorGraphics;
						}
						dList = ExtFileVectorGraphics.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileAudioStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							audioStreamCache = null;
						}
						LoadStatus(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileAudioStreams;
						}
						dList = ExtFileAudioStreams.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileVideoStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							// For Ext_FileVideoStreams the field cleared is auditCache, and the
							// reload goes through UpdatePageState.
							auditCache = null;
						}
						UpdatePageState(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileVideoStreams;
						}
						dList = ExtFileVideoStreams.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileCustomAudioStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							customAudioStreamCache = null;
						}
						// Ext_FileCustomAudioStreams reloads through LoadFolderEntryState, and
						// Ext_FileCustomVideoStreams, below, through LoadFileState.
						LoadFolderEntryState(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileCustomAudioStreams;
						}
						dList = ExtFileCustomAudioStreams.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileCustomVideoStreams":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							customVideoStreamCache = null;
						}
						LoadFileState(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileCustomVideoStreams;
						}
						dList = ExtFileCustomVideoStreams.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				case "Ext_FileEMails":
					if (FileSystemSyncView.IsInitialized)
					{
						if (Page != null)
						{
							Page.CurrentFolder.SubscribeEvents();
						}
						if (Refresh)
						{
							eMailCache = null;
						}
						// Ext_FileEMails clears eMailCache and reloads through LoadFolderState.
						LoadFolderState(host.PageIndex, host.PageSize, Refresh);
						if (host != null)
						{
							host.DataSource = ExtFileEMails;
						}
						dList = ExtFileEMails.GetAllPages();
						if (Page != null)
						{
							Page.CurrentFolder.UnsubscribeEvents();
						}
						return dList;
					}
					return null;
				// Files has no gate and no event subscription. On refresh it assigns null to the
				// Files2 property itself rather than to a separate field, and then UpdateFiles2
				// reloads it.
				case "Files":
					if (Refresh)
					{
						Files2 = null;
					}
					UpdateFiles2(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = Files2;
					}
					// The pages are read from Files2 after UpdateFiles2 has run, so the result
					// reflects the host's PageIndex and PageSize.
					return Files2.GetAllPages();
				case "Folders":
					// Folders follows the same pattern as Files: the property is nulled on
					// refresh, then LoadTree reloads it for the host's page before GetAllPages is
					// read.
					if (Refresh)
					{
						Folders = null;
					}
					LoadTree(host.PageIndex, host.PageSize, Refresh);
					if (host != null)
					{
						host.DataSource = Folders;
					}
					return Folders.GetAllPages();
			}
			// An unmatched set name returns an empty page array. No loader runs, the host is left
			// unbound, and folder events are left as they were.
			return new IPageSource[] { };
		}
	}
}
