/*
 * Private delegate signatures for the catalog: a start-index getter, a page appender taking start
 * and count, and a single-model page adder.
 */
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class ShellItemCatalog : DependencyObject, IPagedDocument
    {
        private delegate int ComputeStartIndexDelegate();

        private delegate void AppendPagesDelegate(int start, int count);

        private delegate void AddPageDelegate(TreeViewModel model);
    }
}
