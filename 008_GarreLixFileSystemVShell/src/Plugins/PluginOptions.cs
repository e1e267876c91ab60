using System.Windows;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using System.Windows.Controls;
using GarreLix.FileSystem.VShell.Dialogs;
using GarreLix.FileSystem.Data;
using GarreLix.FileSystem.UI.FileSystemVShellDB;

namespace GarreLix.FileSystem.VShell.Plugins
{
    /// <summary>
    /// IsActive defaults to false; it is a dependency property so it can be bound from XAML.
    /// </summary>
    public class PluginOptions : DependencyObject 
    {
        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        // Using a DependencyProperty as the backing store for IsActive.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(PluginOptions), new UIPropertyMetadata(false));
    }

}
