namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemShellView
	{
		/// <summary>
		/// Items of changed records, as FileListPanel hands them over: indexed and passed on to the live
		/// pages, as NotifyChanged does.
		/// </summary>
		public void UpdateItems(ChangeItem2[] items)
		{
			NotifyChanged(items);
		}
	}
}
