namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	/// <summary>
	/// An application row of either layout (DataProcApplication, the [Table] row, and ApplicationEntity, its
	/// DataContract twin, FileSys.DataProcApplication) as the change lists (005's ShellDataQuery) page it: the
	/// handler list of a file hands over the applications of its handlers as either, so the row carries
	/// FileChangeItem on its columns as FileRecord8 does (ID, Key, ApplID, TaskKey = ApplID; Name, Title,
	/// SortKey = DataAppName; Description, Subtitle, PathValue = ApplPath; Category, FieldValue = FileExtSet;
	/// Version, SecondarySortKey, __1507389540 = AppVersion; Extra, _611387507 = AppEdition).
	/// </summary>
	public abstract partial class SecurityEntryBase : FileChangeItem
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

		/// <summary>AppVersion and AppEdition under the names the lists' sort steps read them by (the columns notify their changes).</summary>
		public string __1507389540 { get { return AppVersion; } set { AppVersion = value; } }
		public string _611387507 { get { return AppEdition; } set { AppEdition = value; } }
	}
}
