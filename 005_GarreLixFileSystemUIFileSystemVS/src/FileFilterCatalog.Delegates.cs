/*
 * Declares private delegate signatures nested in the partial FileFilterCatalog class, for creating
 * a page, supplying a count, acting on two integers and appending a page.
 */
namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public partial class FileFilterCatalog : System.Windows.DependencyObject, IPagedDocument
    {
        private delegate PageContext CreatePageDelegate();

        private delegate int CountProvider();

        /// <summary>
        /// Nothing here constrains the order or range of the two integers.
        /// </summary>
        private delegate void IndexedAction(int first, int second);

        private delegate void AppendPageDelegate(PageContext page);
    }
}
