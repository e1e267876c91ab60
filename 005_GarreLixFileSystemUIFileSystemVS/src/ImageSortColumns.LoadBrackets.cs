namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The bracket FileItemViewModel's relation loads put around a load on their page's document (NotifyLoaded before,
	/// NotifyUnloaded after). As on the other documents that hold such a pair (PagedFileView2's
	/// NotifyLoaded/NotifyUnloaded, DocumentPager's BeginUpdate/EndUpdate, AudioColumns' Initialize/Shutdown,
	/// CustomImageHandler's OnInitialized/OnDetached), the document has nothing to hold back in between.
	/// </summary>
	public partial class ImageSortColumns
	{
		public void NotifyLoaded()
		{
		}

		public void NotifyUnloaded()
		{
		}
	}
}
