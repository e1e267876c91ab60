namespace Pop3Downloader {
    using System.Windows;
    using Pop3Downloader.ViewModels;

    /// <summary>
    /// The program's settings over MailboxViewModel (its DataContext): the mail folder, whether the mailboxes are
    /// remembered, and the master key, which MailboxViewModel.ShowSettings takes when OK closes the dialog with the box
    /// filled. The folder and the check box are bound to the view model (two-way): they apply whatever the box holds.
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
            // An empty box leaves the master key as it is: ShowSettings takes the key only when the dialog says true.
            this.DialogResult = this.masterKeyBox.Password.Length > 0;
            this.Close();
        }
    }
}
