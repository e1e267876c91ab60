namespace Pop3Downloader {
    using System.Windows;

    /// <summary>
    /// Tells that a master key did not match the stored hash. MailboxViewModel.Configure hands in how many wrong
    /// keys came before this one.
    /// </summary>
    public partial class WrongPassphraseDialog : Window {

        public int _Counter = 0;

        public WrongPassphraseDialog() {
            this.InitializeComponent();
        }

        private void OnOkClick(object sender, RoutedEventArgs e) {
            this.Close();
        }
    }
}
