/*
 * Declares a bool dependency property, IsActive, on ToggleState, defaulting to false, with a CLR
 * wrapper that reads and writes it through the WPF property system.
 */
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;


namespace GarreLix.FileSystem.VShell.Controls
{
    public partial class ToggleState :DependencyObject
    {
       

        /// <summary>
        /// Bindings, styles and XAML find the property by the registered name "IsActive", so that
        /// name and the wrapper's name must stay the same.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(ToggleState), new UIPropertyMetadata(false));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

    }
}
