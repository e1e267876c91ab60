namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The bracket FileItemViewModel's relation loads put around a load on their page's document (NotifyLoaded before,
	/// NotifyUnloaded after). As on the first commit's documents that hold such a pair (PagedFileView2's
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

#if false // PageIndex and CurrentPageIndex: the fuller copy, which drives the view's paging, is in ImageSortColumns.Document.f19.cs.
		/// <summary>
		/// The paging a relation page of an image item takes over from its filter (FileItemViewModel's
		/// handler, exif and graphics pages): the pages it keeps (PageIndex) and the rows a page holds
		/// (CurrentPageIndex), 20 and 50 as the item uses when it has no filter.
		/// </summary>
		public int PageIndex { get { return pageIndex; } set { pageIndex = value; } }
		int pageIndex = 20;

		public int CurrentPageIndex { get { return currentPageIndex; } set { currentPageIndex = value; } }
		int currentPageIndex = 50;
#endif
	}
}
