namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	/// <summary>
	/// The bracket DirectoryItem's relation loads put around a load on their page's document (Initialize before,
	/// Shutdown after). As on the first commit's documents that hold such a pair (PagedFileView2's
	/// NotifyLoaded/NotifyUnloaded, DocumentPager's BeginUpdate/EndUpdate, AudioColumns' Initialize/Shutdown,
	/// CustomImageHandler's OnInitialized/OnDetached), the document has nothing to hold back in between.
	/// </summary>
	public partial class FileSystemVShellView
	{
		public void Initialize()
		{
		}

		public void Shutdown()
		{
		}

		/// <summary>
		/// The window of pages the view keeps shown (MinimumRows, to which a backward move trims it), which
		/// DirectoryItem hands on to its relation views as their PageWindowSize.
		/// </summary>
		public int PageWindowSize
		{
			get { return MinimumRows; }
			set { MinimumRows = value; }
		}
	}
}
