using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	// Each of these views registers one string and one bool dependency property that none of its accessors
	// reads, and its accessors read two that it never registers (__1601966735Property, __711777139Property):
	// the registered ones, under the names the accessors read them.

	public partial class AppInfoGrid
	{
		private static DependencyProperty __1601966735Property { get { return IdentifierProperty; } }
		private static DependencyProperty __711777139Property { get { return SortAscendingProperty; } }
	}

	public partial class AudioColumns
	{
		private static DependencyProperty __1601966735Property { get { return CaptionProperty; } }
		private static DependencyProperty __711777139Property { get { return IsBusyProperty; } }
	}

	public partial class AudioStreamViewModel
	{
		private static DependencyProperty __1601966735Property { get { return CategoryProperty; } }
		private static DependencyProperty __711777139Property { get { return IsBusyProperty; } }
	}

	public partial class CustomImageHandler
	{
		private static DependencyProperty __1601966735Property { get { return CaptionProperty; } }
		private static DependencyProperty __711777139Property { get { return IsLoadingProperty; } }
	}

	public partial class FileStreamViewModel
	{
		private static DependencyProperty __1601966735Property { get { return TitleProperty; } }
		private static DependencyProperty __711777139Property { get { return IsLoadingProperty; } }
	}

	public partial class FileSystemQuery
	{
		private static DependencyProperty __1601966735Property { get { return FilterTextProperty; } }
		private static DependencyProperty __711777139Property { get { return AscendingProperty; } }
	}

	public partial class ColumnLayouts
	{
		private static DependencyProperty __1601966735Property { get { return KeyNameProperty; } }
		private static DependencyProperty __711777139Property { get { return IsAscendingProperty; } }
	}

	public partial class FileLibraryViewModel
	{
		private static DependencyProperty __1601966735Property { get { return Title8Property; } }
		private static DependencyProperty __711777139Property { get { return IsBusyProperty; } }
	}
}
