namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileItem13
	{
		/// <summary>
		/// The item's display mode as a number, as FileListPanel's item lists test it: 1 (Compact) is the
		/// mode an item takes once its record is queued for insert, so such an item is listed even while hidden.
		/// </summary>
		public int type { get { return (int)DisplayMode; } }
	}
}
