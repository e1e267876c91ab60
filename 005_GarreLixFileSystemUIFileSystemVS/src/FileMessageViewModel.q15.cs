namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileMessageViewModel
	{
		// The page factory and page add that CreatePage and AddPage marshal to the dispatcher thread.
		private delegate VirtualPage CreatePageDelegate();

		private delegate void AddPageDelegate(VirtualPage page);
	}
}
