using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// The file list views register their title and their flag as dependency properties under the names of
	// the properties that wrap them, and read and write them under these names.

	public partial class FileListView2
	{
		private static DependencyProperty __1601966735Property { get { return ExecutableNameProperty; } }
		private static DependencyProperty __711777139Property { get { return IsLoadingProperty; } }
	}

	public partial class FileListView7
	{
		private static DependencyProperty __1601966735Property { get { return Caption2Property; } }
		private static DependencyProperty __711777139Property { get { return IsActiveProperty; } }
	}

	public partial class FileListView8
	{
		private static DependencyProperty __1601966735Property { get { return DescriptionProperty; } }
		private static DependencyProperty __711777139Property { get { return IsDescendingProperty; } }
	}

	public partial class FileListView9
	{
		private static DependencyProperty __1601966735Property { get { return LocationProperty; } }
		private static DependencyProperty __711777139Property { get { return IsActiveProperty; } }
	}

	public partial class FileListView13
	{
		private static DependencyProperty __1601966735Property { get { return Title19Property; } }
		private static DependencyProperty __711777139Property { get { return IsReadOnlyProperty; } }
	}

	public partial class FileListView16
	{
		private static DependencyProperty __1601966735Property { get { return MessageTextProperty; } }
		private static DependencyProperty __711777139Property { get { return IsAscendingProperty; } }
	}

	public partial class FileListView17
	{
		private static DependencyProperty __1601966735Property { get { return Title21Property; } }
		private static DependencyProperty __711777139Property { get { return IsBusyProperty; } }
	}

	public partial class FileListVShellView
	{
		private static DependencyProperty __1601966735Property { get { return HandlerNameProperty; } }
		private static DependencyProperty __711777139Property { get { return IsBusyProperty; } }
	}

	public partial class FileListPanel
	{
		private static DependencyProperty __1601966735Property { get { return ApplicationNameProperty; } }
		private static DependencyProperty __711777139Property { get { return DescendingProperty; } }
	}
}
