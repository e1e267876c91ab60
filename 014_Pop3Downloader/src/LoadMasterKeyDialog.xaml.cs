/*
 * Modal dialog that asks for a master key in a password box. Its OK and Cancel handlers set
 * DialogResult so the caller can tell whether to read MasterKey after ShowDialog returns.
 */
namespace Pop3Downloader {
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
    /// Pop3Downloader.LoadMasterKeyDialog
    /// </summary>
    public partial class LoadMasterKeyDialog : System.Windows.Window {

        /// <summary>
        /// Gets the MasterKey property.
        /// </summary>
        public string MasterKey {
            get {
                // Reads the box's current contents on every access, so the value reflects whatever
                // is typed when it is read, and it is an empty string if nothing was entered.
                return this.masterKeyBox.Password;
            }
        }

        /// <summary>
        /// LoadMasterKeyDialog
        /// </summary>
        public LoadMasterKeyDialog() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// This handler for key changes does nothing.
        /// </summary>
        private void OnMasterKeyChanged(object sender, System.Windows.RoutedEventArgs e) {
        }

        private void OnOkClick(object sender, System.Windows.RoutedEventArgs e) {
            // In WPF, setting DialogResult throws unless the window was opened with ShowDialog, so
            // callers must show it modally.
            this.DialogResult = true;
            this.Close();
        }

        private void OnCancelClick(object sender, System.Windows.RoutedEventArgs e) {
            // A false result tells the caller to ignore MasterKey.
            this.DialogResult = false;
            this.Close();
        }
    }
}
