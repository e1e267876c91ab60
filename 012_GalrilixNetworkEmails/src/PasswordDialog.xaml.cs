/*
 * Modal password prompt: the caller may set Message and an initial Password, then reads Password
 * after ShowDialog, whose result the okay and cancel buttons set.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public partial class PasswordDialog : Window
    {
        public string Message
        {
            // Write-only: the prompt text goes straight into MessageText.
            set
            {
                this.MessageText.Text = value;
            }
        }

        public string Password
        {
            // Reads the box live, so the value is whatever was typed at the time of access.
            get
            {
                return this.PasswordInput.Password;
            }
            set
            {
                this.PasswordInput.Password = value;
            }
        }

        public PasswordDialog()
        {
            InitializeComponent();
        }

        private void okay_Click(object sender, RoutedEventArgs e)
        {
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
