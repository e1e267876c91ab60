/*
 * Declares private delegate types in the partial FileListFilter class for building an EMailItem
 * page, supplying a count, reporting a selection's old and new index, and adding a page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
    public partial class FileListFilter : DependencyObject, IPagedDocument
    {
        private delegate EMailItem CreatePageDelegate();
        private delegate int CountProvider();
        private delegate void SelectionChangedHandler(int oldIndex, int newIndex);
        private delegate void AddPageDelegate(EMailItem item);
    }
}
