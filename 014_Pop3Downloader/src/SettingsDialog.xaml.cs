namespace Pop3Downloader {
    using System.Windows;
    using Pop3Downloader.ViewModels;

    /// <summary>
    /// The program's settings over MailboxViewModel (its DataContext): the mail folder, whether the mailboxes are
    /// remembered, and the master key, which MailboxViewModel.ShowSettings takes when OK closes the dialog.
    /// </summary>
    public partial class SettingsDialog : Window {

        public MailboxViewModel Model = null;

        public string MasterKey {
            get {
                return this.masterKeyBox.Password;
            }
        }

        public SettingsDialog() {
            this.InitializeComponent();
        }

        private void OnOkClick(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
            this.Close();
        }
    }
}
