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
    }
}
