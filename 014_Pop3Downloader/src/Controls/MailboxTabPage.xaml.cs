/*
 * Code-behind for the mailbox tab page user control; its only work here is loading the visual tree
 * that its XAML markup defines.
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
    /// Pop3Downloader.Controls.MailboxTabPage
    /// </summary>
    public partial class MailboxTabPage : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// MailboxTabPage
        /// </summary>
        public MailboxTabPage() {
            // Builds the named elements from the XAML; they stay unavailable until this call has
            // run.
            this.InitializeComponent();
        }
    }
}
