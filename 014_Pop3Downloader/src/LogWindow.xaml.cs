/*
 * Code-behind for the log window; the constructor only loads the XAML layout, and any log content
 * comes from the markup or from callers.
 */
namespace Pop3Downloader
{
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;

/// <summary>
/// Pop3Downloader.LogWindow
/// </summary>
public partial class LogWindow : System.Windows.Window {

    /// <summary>
    /// LogWindow
    /// </summary>
    public LogWindow() {
        // Creates the window's elements defined in its XAML.
        this.InitializeComponent();
    }
}
}
