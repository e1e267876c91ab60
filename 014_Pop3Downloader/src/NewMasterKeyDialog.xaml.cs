/*
 * Collects a new master key typed twice; OK is enabled only when both boxes match and are
 * non-empty, and MasterKey returns the key.
 */
using System.Windows;

namespace Pop3Downloader
{
    public partial class MasterKeyDialog : Window
    {
        public string MasterKey
        {
            get
            {
                // Only equality is checked here, so two empty boxes yield an empty string and any
                // mismatch yields null.
                if (txtNewPassword.Password == txtConfirmPassword.Password)
                    return txtNewPassword.Password;
                else
                    return null;
            }
        }

        public MasterKeyDialog()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void txtNewPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Both boxes' handlers apply the same rule: "abc" and "abc" enable OK, while "abc" and
            // "ab", or two empty boxes, do not.
            btnOK.IsEnabled = !string.IsNullOrEmpty(txtNewPassword.Password) && txtNewPassword.Password == txtConfirmPassword.Password;
        }

        private void txtConfirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !string.IsNullOrEmpty(txtNewPassword.Password) && txtNewPassword.Password == txtConfirmPassword.Password;
        }
    }
}
