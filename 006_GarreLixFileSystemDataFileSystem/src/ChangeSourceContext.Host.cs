namespace GarreLix.FileSystem.Data.FileSystemVShellDB
{
	public partial class ChangeSourceContext
	{
		/// <summary>
		/// The folder the source stands in (its Folder), under the name the shell's plug-in callback walks up
		/// from when it looks for a folder's categories.
		/// </summary>
		public Folder Host { get { return Folder; } set { Folder = value; } }
	}
}
