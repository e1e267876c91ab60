/*
 * Code-behind for the detailed settings page; the constructor only loads the layout from XAML, and
 * any binding or behavior comes from the markup.
 */
namespace Pop3Downloader.Controls {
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
    /// SettingDetailed
    /// </summary>
    public partial class SettingDetailedPage : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// SettingDetailed
        /// </summary>
        public SettingDetailedPage() {
            // Loads the XAML-defined layout and its named elements.
            this.InitializeComponent();
        }
    }
}
