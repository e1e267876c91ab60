/*
 * Modal dialog that collects a master key and a remember choice; callers read MasterKey and
 * RememberKey after ShowDialog returns, and the okay and cancel handlers set its result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Interaction logic for MasterKeyDialog.xaml
    /// </summary>
    public partial class MasterKeyDialog : Window
    {
        public string MasterKey
        {
            get
            {
                return this.MasterKeyBox.Password;
            }
        }

        public bool RememberKey
        {
            get
            {
                // An indeterminate (null) check state counts as not remembering.
                return this.RememberCheckBox.IsChecked.HasValue && this.RememberCheckBox.IsChecked.Value;
            }
            set
            {
                this.RememberCheckBox.IsChecked = value;
            }
        }

        public MasterKeyDialog()
        {
            InitializeComponent();
        }

        private void loadPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
        }

        private void okay_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult before Close makes ShowDialog return true; closing alone would
            // give false.
            this.DialogResult = true;
            this.Close();
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
    }
}
