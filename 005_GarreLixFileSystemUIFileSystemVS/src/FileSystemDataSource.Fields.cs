using System;
using System.Windows.Threading;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The fields of FileSystemDataSource that its relation loaders and load states (FileSystemDataSource.2 to .8)
	/// read and write and no file held: the cached view of each relation (the extended relations take the view
	/// of their plain counterpart), the done flags of the loads, and the dispatcher the last asynchronous load
	/// was started for, which the End methods marshal to.
	/// </summary>
	public partial class FileSystemDataSource
	{
		private Dispatcher dispatcher = null;

		private FileQueryView fileApplications = null;
		private FileListView fileAudioStreams = null;
		private FileBackupStoreView fileBackupStores = null;
		private FileColumns fileBrowseables = null;
		private FileListView4 fileCustomAppData = null;
		private FileSystemVShellView fileCustomAudioStreams = null;
		private FileListView15 fileCustomVideoStreams = null;
		private DataFeedAgent fileDataFeedAgents = null;
		private FileListFilter fileEMails = null;
		private FileListView3 fileExecutables = null;
		private FileListView12 fileImageExifs = null;
		private FileListView17 fileImages = null;
		private FileListControl2 fileLibraries = null;
		private FileListView9 fileMediaStreams = null;
		private FileListView16 fileMessages = null;
		private FileListView13 fileMicrosoftOffices = null;
		private FileListView10 fileNodes = null;
		private FileListView7 fileVectorGraphics = null;
		private FileListView6 fileVideoStreams = null;
		private FileListView8 fileWebUrlIEs = null;
		private FileListControl fileWebUrls = null;
		private FolderLinkView folderLinks = null;
		private FolderNoteList folderNotes = null;
		private FileFilterCatalog folders = null;
		private EntryQueryView noteList = null;
		private FileQueryView extFileApplications = null;
		private FileListView extFileAudioStreams = null;
		private FileColumns extFileBrowseables = null;
		private FileListView4 extFileCustomAppData = null;
		private FileSystemVShellView extFileCustomAudioStreams = null;
		private FileListView15 extFileCustomVideoStreams = null;
		private FileListFilter extFileEMails = null;
		private FileListView3 extFileExecutables = null;
		private FileListView12 extFileImageExifs = null;
		private FileListView17 extFileImages = null;
		private FileListControl2 extFileLibraries = null;
		private FileListView9 extFileMediaStreams = null;
		private FileListView16 extFileMessages = null;
		private FileListView13 extFileMicrosoftOffices = null;
		private FileListView10 extFileNodes = null;
		private FileListView7 extFileVectorGraphics = null;
		private FileListView6 extFileVideoStreams = null;
		private FileListView8 extFileWebUrlIEs = null;
		private FileListControl extFileWebUrls = null;

		private bool accountsEnded = false;
		private bool archivesLoaded = false;
		private bool attachmentsEnded = false;
		private bool attachmentsLoaded = false;
		private bool cacheRefreshed = false;
		private bool columnsEnded = false;
		private bool commentsLoaded = false;
		private bool databasesEnded = false;
		private bool documentsLoaded = false;
		private bool documentsRefreshed = false;
		private bool filesEnded = false;
		private bool filesLoaded = false;
		private bool filesLoaded2 = false;
		private bool foldersEnded = false;
		private bool foldersLoaded = false;
		private bool foldersLoaded2 = false;
		private bool indexesEnded = false;
		private bool linksEnded = false;
		private bool linksLoaded = false;
		private bool linksLoaded2 = false;
		private bool notesEnded = false;
		private bool notesLoaded = false;
		private bool proceduresEnded = false;
		private bool sharesEnded = false;
		private bool sharesLoaded = false;
		private bool tablesEnded = false;
		private bool tagsEnded = false;
		private bool tagsLoaded = false;
		private bool tagsLoaded2 = false;
		private bool triggersEnded = false;
		private bool usersEnded = false;
		private bool viewsEnded = false;
		private bool volumesLoaded = false;
	}
}
