namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class PagedFileView
	{
		/// <summary>
		/// IPagedDocument's page index and what the hosts set on this view: the page size, as in the other
		/// views.
		/// </summary>
		public int CurrentPageIndex
		{
			get { return PageSize; }
			set { PageSize = value; }
		}
	}
}
