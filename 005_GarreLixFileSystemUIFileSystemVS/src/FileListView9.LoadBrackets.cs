namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The bracket FileEntry's stream loads put around a load on their page's document (BeginWait before,
	/// EndWait after). As on the other documents that hold such a pair (PagedFileView2's
	/// NotifyLoaded/NotifyUnloaded, DocumentPager's BeginUpdate/EndUpdate, AudioColumns' Initialize/Shutdown,
	/// CustomImageHandler's OnInitialized/OnDetached), the document has nothing to hold back in between.
	/// </summary>
	public partial class FileListView9
	{
		public void BeginWait()
		{
		}

		public void EndWait()
		{
		}
	}
}
