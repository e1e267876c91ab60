using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The dependency properties ChainHost's Caption and IsAscending read under their hidden names, as in
	// FileListViews.HiddenProperties.cs.
	public partial class ChainHost
	{
		private static DependencyProperty __1601966735Property { get { return CaptionProperty; } }
		private static DependencyProperty __711777139Property { get { return IsAscendingProperty; } }
	}
}
