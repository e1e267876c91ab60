using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The pagers register their display name and their loading flag as dependency properties under the names
	// of the properties that wrap them, and read and write them under these names.

	public partial class DocumentPager
	{
		private static DependencyProperty __1601966735Property { get { return DisplayNameProperty; } }
		private static DependencyProperty __711777139Property { get { return IsLoadingProperty; } }

		// The dispatcher calls of the page window: the window start, the window fill, and the page made and added
		// on the UI thread.
		private delegate int RetInvoke();
		private delegate void A2Invoke(int start, int count);
		private delegate FileGroup2 ReyInvoke();
		private delegate void A4Invoke(FileGroup2 page);
	}

	public partial class PagedFileView2
	{
		private static DependencyProperty __1601966735Property { get { return Title16Property; } }
		private static DependencyProperty __711777139Property { get { return IsRefreshingProperty; } }
	}
}
