/*
 * Dialog that takes a key name and a password entered twice. Ok and Cancel set DialogResult to
 * true or false and close the window.
 */
using System.Windows;

namespace Galrilix.Network.Emails
{
    public partial class NewMasterKeyDialog : Window
    {
        public NewMasterKeyDialog ()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object _sender_, RoutedEventArgs _routed_event_args_)
        {
            DialogResult = true; Close();
        }

        private void btnCancel_Click (object _sender_, RoutedEventArgs _routed_event_args_)
        {
            DialogResult = false; Close();
        }

        public string KeyName{get { return KeyNameBox.Text; } }
        /// <summary>
        /// Yields null when the two entries differ; two equal empty entries give an empty string,
        /// not null.
        /// </summary>
        public string ConfirmedPassword{get { return NewPasswordBox.Password == ConfirmPasswordBox.Password ? NewPasswordBox.Password : null;} }

        private void ValidateKeyEntry (object sender, RoutedEventArgs e)
        {
            // Ok is enabled only for a non-empty password matching its confirmation, e.g. "ab" and
            // "ab" enable it, "ab" and "a" do not.
            OkButton.IsEnabled = !string.IsNullOrEmpty(NewPasswordBox.Password) && NewPasswordBox.Password == ConfirmPasswordBox.Password;
        }

        private void ValidateConfirmedKeyEntry (object sender, RoutedEventArgs e)
        {
            OkButton.IsEnabled = !string.IsNullOrEmpty(NewPasswordBox.Password) && NewPasswordBox.Password == ConfirmPasswordBox.Password;
        }
    }
}
