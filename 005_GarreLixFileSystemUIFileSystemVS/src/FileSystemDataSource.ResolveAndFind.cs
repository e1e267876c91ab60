/*
 * Routes a set name to one of this data source's paged collections. BeginResolve starts an
 * asynchronous load of one page window for that set, and Find reads back the set's pages and makes
 * the set the host's current set. The two methods share the page field: BeginResolve subscribes
 * its document's events and Find unsubscribes them, except for Entries, which does neither.
 * BeginResolve also clears the per-set cache fields when Refresh is true, while Find reads the
 * matching properties. Sets from FileApplications through Ext_FileEMails return null from both
 * methods until FileSystemSyncView.IsInitialized is true; an unknown name gives null from
 * BeginResolve but an empty array from Find.
 */
using System.ComponentModel;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataSource : System.Windows.DependencyObject,
		IDocumentEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Picks the loader for setName and returns that loader's IAsyncResult, or null when the
		/// name is unknown or a gated set is not yet initialized. pageHost is dereferenced in every
		/// matched case to read PageIndex and PageSize, so it must be non-null for those names.
		/// dispatcher, callback and state are passed through unchanged, so completion is reported
		/// by the loader, not here.
		/// </summary>
		public System.IAsyncResult BeginResolve(PageHost pageHost,
			string setName, bool Refresh, System.Windows.Threading.Dispatcher dispatcher,
			System.AsyncCallback callback, object state) {

			// Labels are matched as exact, case-sensitive strings, so "fileNodes" falls to
			// default. Each label is tied to its loader only by this switch, and loader names do
			// not follow label names (Folders starts BeginLoadAttachments, FileDataFeedAgents
			// starts BeginRefreshDocuments). Find the case before editing a loader.
			switch(setName)
			{
			// Each ungated case runs three steps in this order: subscribe the current page's
			// document events, drop the cache on Refresh, then start the load. A null page only
			// skips the subscription; the load still starts.
			case "FileBackupStores": if(page != null) page.Document.SubscribeEvents();
				// Clearing the backing field happens before the loader is called, so the loader
				// never sees the old collection on a refresh. The same Refresh flag is also passed
				// to the loader.
				if(Refresh) fileBackupStores = null;
				// Index and size are forwarded as-is with no arithmetic here, so PageIndex 2 and
				// PageSize 50 reach the loader as 2 and 50.
				return BeginLoadDocuments(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileDataFeedAgents": if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileDataFeedAgents = null;
				// This set follows the same subscribe, clear and load pattern, but it starts
				// BeginRefreshDocuments rather than a BeginLoad method.
				return BeginRefreshDocuments(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileNodes": if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileNodes = null;
				return BeginLoadFolders(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileNodes": if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileNodes = null;
				return BeginLoadFiles(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			// The Folders label clears the folders field but starts BeginLoadAttachments, so the
			// loader name alone does not say which set it fills.
			case "Folders": if(page != null) page.Document.SubscribeEvents();
				if(Refresh) folders = null;
				return BeginLoadAttachments(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FolderLinks": if(page != null) page.Document.SubscribeEvents();
				if(Refresh) folderLinks = null;
				return BeginLoadComments(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FolderNotes": if(page != null) page.Document.SubscribeEvents();
				if(Refresh) folderNotes = null;
				return BeginLoadTags(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			// From here through Ext_FileEMails every case is gated. The gate is tested before
			// anything else, so while the view is uninitialized there is no subscription, no cache
			// clear and no load.
			case "FileApplications":
				// Returning null instead of an IAsyncResult means callers must null-check before
				// waiting on or ending the operation.
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				// The cache is cleared only after the gate passes, so a refresh requested before
				// initialization leaves fileApplications as it was.
				if(Refresh) fileApplications = null;
				return BeginLoadLinks(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileBrowseables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileBrowseables = null;
				return BeginLoadFoldersPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileImages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileImages = null;
				return BeginLoadFilesPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileMediaStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileMediaStreams = null;
				return BeginLoadLinksPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileMessages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileMessages = null;
				return BeginLoadSharesPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileExecutables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileExecutables = null;
				return BeginLoadUsersPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileLibrarys":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				// The label is spelled FileLibrarys but the field cleared is fileLibraries; keep
				// both spellings as they stand when editing.
				if(Refresh)fileLibraries = null;
				return BeginLoadTagsPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileCustomAppDatas":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				// The FileCustomAppDatas label clears fileCustomAppData, a field name without the
				// trailing s.
				if(Refresh) fileCustomAppData = null;
				return BeginLoadNotesPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileMicrosoftOffices":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileMicrosoftOffices = null;
				return BeginLoadAttachmentsPage(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileWebUrls":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileWebUrls = null;
				return BeginLoadAccounts(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileWebUrlIEs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileWebUrlIEs = null;
				return BeginLoadDatabases(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileImageExifs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileImageExifs = null;
				return BeginLoadTables(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileVectorGraphics":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileVectorGraphics = null;
				return BeginLoadViews(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileAudioStreams = null;
				return BeginLoadProcedures(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileVideoStreams = null;
				return BeginLoadTriggers(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileCustomAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileCustomAudioStreams = null;
				return BeginLoadIndexes(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileCustomVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileCustomVideoStreams = null;
				return BeginLoadColumns(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "FileEMails":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) fileEMails = null;
				// Unlike most earlier gated cases, the loader here is named after its own set.
				return BeginLoadFileEMails(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			// The Ext_ cases mirror the plain gated sets: same gate and same subscription, but
			// each clears its ext-prefixed field and starts its own BeginLoadExt method.
			case "Ext_FileApplications":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileApplications = null;
				return BeginLoadExtFileApplications(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileBrowseables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileBrowseables = null;
				return BeginLoadExtFileBrowseables(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileImages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileImages = null;
				return BeginLoadExtFileImages(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileMediaStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileMediaStreams = null;
				return BeginLoadExtFileMediaStreams(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileMessages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileMessages = null;
				return BeginLoadExtFileMessages(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileExecutables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileExecutables = null;
				return BeginLoadExtFileExecutables(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileLibrarys":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileLibraries = null;
				return BeginLoadExtFileLibraries(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileCustomAppDatas":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileCustomAppData = null;
				return BeginLoadExtFileCustomAppDatas(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileMicrosoftOffices":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileMicrosoftOffices = null;
				return BeginLoadExtFileMicrosoftOffices(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileWebUrls":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileWebUrls = null;
				return BeginLoadExtFileWebUrls(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileWebUrlIEs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileWebUrlIEs = null;
				return BeginLoadExtFileWebUrlIEs(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileImageExifs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileImageExifs = null;
				return BeginLoadExtFileImageExifs(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileVectorGraphics":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileVectorGraphics = null;
				return BeginLoadExtFileVectorGraphics(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileAudioStreams = null;
				return BeginLoadExtFileAudioStreams(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileVideoStreams = null;
				return BeginLoadExtFileVideoStreams(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileCustomAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileCustomAudioStreams = null;
				return BeginLoadExtFileCustomAudioStreams(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileCustomVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileCustomVideoStreams = null;
				return BeginLoadExtFileCustomVideoStreams(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			case "Ext_FileEMails":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(page != null) page.Document.SubscribeEvents();
				if(Refresh) extFileEMails = null;
				return BeginLoadExtFileEMails(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			// Entries is ungated and does not subscribe document events. It clears the Entries
			// property rather than a lowercase field, so any setter logic on that property runs on
			// refresh.
			case "Entries":
				if(Refresh) Entries = null;
				return BeginLoadNotes(pageHost.PageIndex,
					pageHost.PageSize, Refresh, dispatcher, callback, state);
			// An unknown name returns null with no side effects: no subscription and no cache
			// cleared.
			default: return null;
			}
		}
		
		/// <summary>
		/// Makes the named set the host's current set and returns its pages, using whichever page
		/// getter that set's case chooses. A null pageHost only skips the CurrentSet assignment;
		/// the pages are still returned. Every named case except Entries unsubscribes the page
		/// document's events that BeginResolve subscribed.
		/// </summary>
		public IPageSource[] Find(PageHost pageHost,
			string setName, bool Refresh) {

			// Labels match those in BeginResolve exactly, so both methods must be edited together
			// when a set is added or renamed.
			switch(setName)
			{
			// Here the properties are read rather than the backing fields BeginResolve clears, so
			// the property getter decides what a refreshed, cleared set returns.
			case "FileBackupStores": if(pageHost != null) pageHost.CurrentSet = FileBackupStores;
				// `var pages` is declared in the first section and reused by plain assignment in
				// later ones, which works because all C# switch sections share one scope. Moving
				// or deleting this case needs the declaration moved too.
				var pages = FileBackupStores.GetVisiblePages();
				// Unsubscribing happens only after the pages are collected, so the getter runs
				// while the document's events are still subscribed.
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileDataFeedAgents": if(pageHost != null) pageHost.CurrentSet = FileDataFeedAgents;
				pages = FileDataFeedAgents.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileNodes": if(pageHost != null) pageHost.CurrentSet = FileNodes;
				pages = FileNodes.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileNodes": if(pageHost != null) pageHost.CurrentSet = ExtFileNodes;
				pages = ExtFileNodes.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Folders": if(pageHost != null) pageHost.CurrentSet = Folders;
				// Folders returns GetLoadedPages instead of GetVisiblePages. This is one of
				// several cases below that use a different getter.
				pages = Folders.GetLoadedPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FolderLinks": if(pageHost != null) pageHost.CurrentSet = FolderLinks;
				pages = FolderLinks.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FolderNotes": if(pageHost != null) pageHost.CurrentSet = FolderNotes;
				pages = FolderNotes.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileApplications":
				// The gate runs before CurrentSet is assigned, so a null return leaves
				// pageHost.CurrentSet pointing at whatever set it held before and leaves events
				// subscribed.
				if(!FileSystemSyncView.IsInitialized) return null;
				// CurrentSet is assigned before the pages are read, so the host already holds the
				// set even if the getter then throws.
				if(pageHost != null) pageHost.CurrentSet = FileApplications;
				pages = FileApplications.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileBrowseables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileBrowseables;
				pages = FileBrowseables.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileImages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileImages;
				// Image sets return GetSelectedPages, the same choice as Ext_FileImages.
				pages = FileImages.GetSelectedPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileMediaStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileMediaStreams;
				pages = FileMediaStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileMessages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileMessages;
				// Message sets return GetWindowPages; Ext_FileMessages does the same.
				pages = FileMessages.GetWindowPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileExecutables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileExecutables;
				// Executable sets return GetLoadedPages, matching Folders and Ext_FileExecutables.
				pages = FileExecutables.GetLoadedPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileLibrarys":
				if(!FileSystemSyncView.IsInitialized) return null;
				// The property read is FileLibrarys, while the Ext_ case reads ExtFileLibraries;
				// each spelling must match its declared member.
				if(pageHost != null) pageHost.CurrentSet = FileLibrarys;
				pages = FileLibrarys.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileCustomAppDatas":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileCustomAppDatas;
				pages = FileCustomAppDatas.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileMicrosoftOffices":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileMicrosoftOffices;
				pages = FileMicrosoftOffices.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileWebUrls":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileWebUrls;
				pages = FileWebUrls.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileWebUrlIEs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileWebUrlIEs;
				// The FileWebUrlIEs sets return GetDisplayPages; this and Ext_FileWebUrlIEs are
				// the only users of that getter here.
				pages = FileWebUrlIEs.GetDisplayPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileImageExifs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileImageExifs;
				pages = FileImageExifs.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileVectorGraphics":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileVectorGraphics;
				pages = FileVectorGraphics.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileAudioStreams;
				pages = FileAudioStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileVideoStreams;
				pages = FileVideoStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileCustomAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileCustomAudioStreams;
				pages = FileCustomAudioStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileCustomVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileCustomVideoStreams;
				pages = FileCustomVideoStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "FileEMails":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = FileEMails;
				pages = FileEMails.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			// The Ext_ cases repeat the plain gated pattern against the ext-prefixed properties,
			// and each keeps its plain counterpart's getter choice.
			case "Ext_FileApplications":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileApplications;
				pages = ExtFileApplications.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileBrowseables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileBrowseables;
				pages = ExtFileBrowseables.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileImages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileImages;
				// Same GetSelectedPages choice as FileImages, so both image sets return pages the
				// same way.
				pages = ExtFileImages.GetSelectedPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileMediaStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileMediaStreams;
				pages = ExtFileMediaStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileMessages":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileMessages;
				// Same GetWindowPages choice as FileMessages.
				pages = ExtFileMessages.GetWindowPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileExecutables":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileExecutables;
				// Same GetLoadedPages choice as FileExecutables.
				pages = ExtFileExecutables.GetLoadedPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileLibrarys":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileLibraries;
				pages = ExtFileLibraries.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileCustomAppDatas":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileCustomAppDatas;
				pages = ExtFileCustomAppDatas.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileMicrosoftOffices":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileMicrosoftOffices;
				pages = ExtFileMicrosoftOffices.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileWebUrls":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileWebUrls;
				pages = ExtFileWebUrls.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileWebUrlIEs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileWebUrlIEs;
				// Same GetDisplayPages choice as FileWebUrlIEs.
				pages = ExtFileWebUrlIEs.GetDisplayPages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileImageExifs":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileImageExifs;
				pages = ExtFileImageExifs.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileVectorGraphics":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileVectorGraphics;
				pages = ExtFileVectorGraphics.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileAudioStreams;
				pages = ExtFileAudioStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileVideoStreams;
				pages = ExtFileVideoStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileCustomAudioStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileCustomAudioStreams;
				pages = ExtFileCustomAudioStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			case "Ext_FileCustomVideoStreams":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileCustomVideoStreams;
				pages = ExtFileCustomVideoStreams.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			// This is the last gated case; like the others, it returns null and leaves CurrentSet
			// alone before initialization.
			case "Ext_FileEMails":
				if(!FileSystemSyncView.IsInitialized) return null;
				if(pageHost != null) pageHost.CurrentSet = ExtFileEMails;
				pages = ExtFileEMails.GetVisiblePages();
				if(page != null) page.Document.UnsubscribeEvents();
				return pages;
			// Entries skips the gate and the unsubscribe step, matching BeginResolve, which never
			// subscribes for this set.
			case "Entries": if(pageHost != null) pageHost.CurrentSet = Entries;
				// The getter's result is returned directly without going through pages, since
				// there is no unsubscribe step after it.
				return Entries.GetVisiblePages();
			// An unknown name returns a zero-length array, not null, and leaves CurrentSet
			// unchanged. Callers must handle both null from a gated set and an empty array from an
			// unknown one.
			default: return new IPageSource[0];
			}
		}
	}
}
