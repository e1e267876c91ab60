/*
 * Declares private delegate signatures inside FileListView15: parameterless providers returning a
 * SortableItemList15 or an int, and two void callbacks.
 */
using System.Windows;

namespace GarreLix.FileSystem.UI.FileSystemVShellDB
{
   public partial class FileListView15 : DependencyObject, IPagedDocument
   {
      private delegate SortableItemList15 GroupProvider();

      private delegate int CountProvider();

      private delegate void RangeAction(int value, int ctrl);

      private delegate void dlgAddItemView(SortableItemList15 itemAv);
   }
}
