using System.Windows;

namespace GarreLix.FileSystem.VShell.Models
{
    public partial class TreeItem
    {
        public static readonly DependencyProperty __465272469Property =
            DependencyProperty.Register("__465272469", typeof(bool), typeof(TreeItem), new PropertyMetadata(false));

        /// <summary>
        /// The item's mark in a list: set by the rubber-band adorner on the items its box covers and
        /// cleared on those it leaves. A dependency property, as 005's registers of the name are, so
        /// that the list's item template sees it change.
        /// </summary>
        public bool __465272469
        {
            get { return (bool)GetValue(__465272469Property); }
            set { SetValue(__465272469Property, value); }
        }
    }
}
