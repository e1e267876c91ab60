using System.Windows;

namespace GarreLix.FileSystem.VShell.Models
{
    public partial class TreeItem
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(TreeItem), new PropertyMetadata(false));

        /// <summary>
        /// Whether the item is selected in its set (the node set view's select all / none / invert
        /// commands set it on a folder's items). A dependency property, so the list's item template
        /// sees it change.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>The item's path as the plug-ins control reads it (a path context of its full name).</summary>
        public object __1583061360
        {
            get { return new GarreLix.FileSystem.UI.FileSystemVShellDB.PathContext { Path = FullName }; }
        }
    }
}
