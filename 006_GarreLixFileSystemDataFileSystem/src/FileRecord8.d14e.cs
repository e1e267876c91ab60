namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// The application row as the change lists (005's FileChangeWrapper, FileItem13, FileListPanel) show and
	/// sort it, on its columns: ID, Key, ApplID and TaskKey = ApplID; Name, Title and SortKey = DataAppName;
	/// Description, Subtitle and PathValue = ApplPath (deferred, as the lists' description is);
	/// Category and FieldValue = FileExtSet; Version, SecondarySortKey and __1507389540 = AppVersion;
	/// Extra and _611387507 = AppEdition (the names the lists' sort steps give the two columns).
	/// Publisher is the record's Owner text, which no column holds.
	/// </summary>
	public partial class FileRecord8 : FileChangeItem
	{
		string FileChangeItem.ID { get { return ApplId; } set { ApplId = value; } }
		string FileChangeItem.Key { get { return ApplId; } }
		string FileChangeItem.ApplID { get { return ApplId; } }
		string FileChangeItem.TaskKey { get { return ApplId; } }
		string FileChangeItem.Name { get { return DataAppName; } set { DataAppName = value; } }
		string FileChangeItem.Title { get { return DataAppName; } set { DataAppName = value; } }
		string FileChangeItem.SortKey { get { return DataAppName; } }
		string FileChangeItem.Description { get { return ApplPath; } set { ApplPath = value; } }
		string FileChangeItem.Subtitle { get { return ApplPath; } set { ApplPath = value; } }
		string FileChangeItem.PathValue { get { return ApplPath; } }
		string FileChangeItem.Category { get { return FileExtSet; } set { FileExtSet = value; } }
		string FileChangeItem.FieldValue { get { return FileExtSet; } }
		string FileChangeItem.Version { get { return AppVersion; } set { AppVersion = value; } }
		string FileChangeItem.SecondarySortKey { get { return AppVersion; } }
		string FileChangeItem.Extra { get { return AppEdition; } set { AppEdition = value; } }
		string FileChangeItem.Publisher { get { return Owner; } set { Owner = value; } }

	}
}
