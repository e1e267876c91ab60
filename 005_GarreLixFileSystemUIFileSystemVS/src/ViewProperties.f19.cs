using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// As in ViewProperties.f18.cs: the view registers a string and a bool dependency property that none of
	// its accessors reads, and its accessors read two that it never registers (__1601966735Property,
	// __711777139Property): the registered ones, under the names the accessors read them.

	public partial class FileLibraryViewModel
	{
		private static DependencyProperty __1601966735Property { get { return Title8Property; } }
		private static DependencyProperty __711777139Property { get { return IsBusyProperty; } }
	}
}
