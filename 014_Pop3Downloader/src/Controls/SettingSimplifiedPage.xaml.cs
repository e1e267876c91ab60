/*
 * Code-behind for the simplified settings page that InitAccountInput shows for well-known sites.
 * After loading its XAML, it fills a description text run from the application's localized
 * resources.
 */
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
using Pop3Downloader.Properties;

namespace Pop3Downloader.Controls {    
    /// <summary>
    /// SettingSimplified
    /// </summary>
    public partial class SettingSimplifiedPage : System.Windows.Controls.UserControl {

        /// <summary>
        /// SettingSimplified
        /// </summary>
        public SettingSimplifiedPage() {
            this.InitializeComponent();            
            // This must follow InitializeComponent, because descriptionRun is only created by that
            // call.
            descriptionRun.Text = Pop3Downloader.Properties.Resources.__342887129;
        }
    }
}
