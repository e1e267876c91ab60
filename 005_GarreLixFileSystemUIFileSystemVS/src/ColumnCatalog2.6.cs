using System.Data.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
	public partial class ColumnCatalog2 : DependencyObject, IPagedDocument
	{
	}
}
