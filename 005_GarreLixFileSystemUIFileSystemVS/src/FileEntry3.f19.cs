namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What ItemListModel2 (FileEntry3's page) sorts its library handler rows by and calls on them, under
	/// the names its sorts give them: beside the row's Label, its other columns (our choice of which
	/// column each name stands for: Code the FileID, Size the association weight, Title the ApplicationID,
	/// IsActive the confirmed flag), and the rebind from the record that its RefreshAll asks for.
	/// </summary>
	public partial class FileEntry3
	{
		public string Code { get { return FileId; } }
		public double? Size { get { return Weight; } }
		public string Title { get { return ApplicationId; } }
		public bool? IsActive { get { return IsConfirmed; } }

		public void Refresh()
		{
			SetEntity(entity);
		}
	}
}
