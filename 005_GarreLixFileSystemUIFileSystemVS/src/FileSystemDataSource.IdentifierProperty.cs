using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class FileSystemDataSource
	{
		/// <summary>
		/// Read-only Identifier, registered as the sibling wrappers do; its default names the folder record it wraps.
		/// </summary>
		protected static readonly DependencyPropertyKey IdentifierProperty = DependencyProperty.RegisterReadOnly("Identifier", typeof(string), typeof(FileSystemDataSource), new UIPropertyMetadata("Folder"));
	}
}
