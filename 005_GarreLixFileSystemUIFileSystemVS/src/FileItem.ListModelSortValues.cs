namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The five values FileListModel sorts its columns by (columns 0 to 4), over the record fields the item holds
	/// in that order, and the refresh that copies the loaded record into them again.
	/// </summary>
	public partial class FileItem
	{
		public string PrimaryText { get { return Name2; } }
		public string SecondaryText { get { return Label; } }
		public System.Nullable<double> MeasureValue { get { return Size; } }
		public string TertiaryText { get { return Path2; } }
		public System.Nullable<bool> FlagValue { get { return IsSelected; } }

		public void Refresh()
		{
			SyncFromEntity(linqEntity);
		}
	}
}
