using System.Windows;

namespace GarreLix.FileSystem.VShell.Controls
{
    public partial class ToggleState
    {
        public static readonly DependencyProperty ShowTabViewProperty =
            DependencyProperty.Register("ShowTabView", typeof(bool), typeof(ToggleState), new UIPropertyMetadata(false));

        /// <summary>
        /// Whether the folder content shows the folder view and the page view as two tabs (true) or
        /// the page alone (false): the virtual folder content's mode, shared by every panel bound to
        /// the shell's view controller (its mode toggle binds it two-way). False until set.
        /// </summary>
        public bool ShowTabView
        {
            get { return (bool)GetValue(ShowTabViewProperty); }
            set { SetValue(ShowTabViewProperty, value); }
        }
    }
}
