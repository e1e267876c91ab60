using GarreLix.FileSystem.Data.FileSystemVShellDB;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemSyncView
	{
		/// <summary>
		/// A hub made on the UI thread hears the data context's record events through its handlers
		/// (FileSystemSyncView.2/.3/.4.cs), each on the event that hands over the records of its list's
		/// type; the handlers hand the records to the views the hub holds.
		/// </summary>
		public FileSystemSyncView()
		{
			FileSystemVShellDataContext.ItemsChanged += OnFileItemsChanged;
			FileSystemVShellDataContext.ItemsChanging += OnFileItemsChanging;
			FileSystemVShellDataContext.MixedItemsChanged += OnDocumentItemsChanged;
			FileSystemVShellDataContext.DataChanged += OnTaskItemsChanged;
			FileSystemVShellDataContext.EntriesChanged += ApplyItemChanges;
			FileSystemVShellDataContext.ShareChanged += SyncFileRecords;
			FileSystemVShellDataContext.UserChanged += OnFileItemsReplaced;
			FileSystemVShellDataContext.RoleChanged += SyncFolderItems;
			FileSystemVShellDataContext.FileImageLoading += SyncFolderRecords;
			FileSystemVShellDataContext.FileImageSorting += OnFolderRecordsReplaced;
			FileSystemVShellDataContext.AuditChanged += SyncShareRecords;
			FileSystemVShellDataContext.QuotaChanged += OnShareRecordsReplaced;
			FileSystemVShellDataContext.BackupChanged += SyncShareItems;
			FileSystemVShellDataContext.FileInserted += SyncLinkRecords;
			FileSystemVShellDataContext.FileUpdated += OnLinkRecordsReplaced;
			FileSystemVShellDataContext.FileDeleted += SyncTagItems;
			FileSystemVShellDataContext.FileLoaded += OnColumnDescriptorsLoaded;
		}
	}
}
