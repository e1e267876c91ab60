/*
 * Modal dialog that shows a caller-supplied message and takes a password. The caller sets Message,
 * and optionally Password to prefill it, then calls ShowDialog. It reads Password after a true
 * result.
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
    /// Pop3Downloader.LoadPasswordDialog
    /// </summary>
    public partial class LoadPasswordDialog : System.Windows.Window {

        /// <summary>
        /// Sets the Message property.
        /// </summary>
        public string Message {
            set {
                // The property is write-only because the text exists only to display the prompt.
                this.messageText.Text = value;
            }
        }

        /// <summary>
        /// Gets the Password property.
        /// </summary>
        public string Password {
            get {
                // Passes through to the password box, so reading it after the dialog closes
                // returns the last entered text.
                return this.passwordBox.Password;
            }
            set {
                // Setting this before showing the dialog prefills the box with an earlier value.
                this.passwordBox.Password = value;
            }
        }

        /// <summary>
        /// LoadPasswordDialog
        /// </summary>
        public LoadPasswordDialog() {
            this.InitializeComponent();
        }

        private void OnOkClick(object sender, System.Windows.RoutedEventArgs e) {
            // As in WPF generally, DialogResult is usable only when the window was shown with
            // ShowDialog; a true result means Password holds the entry to use.
            this.DialogResult = true;
            this.Close();
        }

        private void OnCancelClick(object sender, System.Windows.RoutedEventArgs e) {
            // A false result tells the caller to discard the entry.
            this.DialogResult = false;
            this.Close();
        }
    }
}
