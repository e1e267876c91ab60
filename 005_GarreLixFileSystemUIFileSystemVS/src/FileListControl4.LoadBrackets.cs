namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// What the storage items (SecurityStorageViewModel) read of their page's view: the window under the
	/// name they give it, and the brackets they put around a load of a storage's relations, which the
	/// view has nothing to do around (as LogPager's, whose are empty too).
	/// </summary>
	public partial class FileListControl4
	{
		public int ViewportPages { get { return PageWindow; } set { PageWindow = value; } }

		public void HandleSourceChanged()
		{
		}

		public void HandleSourceReset()
		{
		}
	}
}
