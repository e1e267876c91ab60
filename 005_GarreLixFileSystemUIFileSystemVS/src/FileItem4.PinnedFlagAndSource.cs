namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The message item under the names FileMessageViewModel's page loads give its pinned flag and its provider.
	/// </summary>
	public partial class FileItem4
	{
		public bool IsPinned { get { return UseCache; } set { UseCache = value; } }

		public FileMessageViewModel.DataProvider DataSource { get { return WeakEntity; } set { WeakEntity = value; } }
	}
}
