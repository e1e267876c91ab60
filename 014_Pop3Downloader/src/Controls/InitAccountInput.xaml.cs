/*
 * Hosts the account setup view for the MailAccountViewModel held in DataContext. When a new
 * account whose IsWellKnownSite flag is set arrives, it shows a simplified settings page bound to
 * a separate copy of that account. OnOkClick copies the edited fields back, if there is a copy.
 * When a user name and encrypted password are both present, it makes sure the mailbox folder
 * exists and starts a download refresh.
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
    /// InitAccountInput
    /// </summary>
    public partial class InitAccountInput : System.Windows.Controls.UserControl {

        /// <summary>
        /// Gets the account view model bound to this control.
        /// </summary>
        private Pop3Downloader.ViewModels.MailAccountViewModel CurrentAccount {
            get {
                // The "as" cast yields null when DataContext is empty or holds some other type.
                return this.DataContext as Pop3Downloader.ViewModels.MailAccountViewModel;
            }
        }

        /// <summary>
        /// A copy of the bound account edited by the simplified page; it stays null when no
        /// simplified page was shown for the current DataContext.
        /// </summary>
        private Pop3Downloader.ViewModels.MailAccountViewModel editedAccount;

        /// <summary>
        /// Holds the most recently created simplified page; each qualifying DataContext change
        /// replaces it with a new one.
        /// </summary>
        private SettingSimplifiedPage simplifiedPage = null;

        /// <summary>
        /// InitAccountInput
        /// </summary>
        public InitAccountInput() {
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
        }
        
        private void OnOkClick(object sender, System.Windows.RoutedEventArgs e) {
            // Copy the edited values back to the bound view model
            if (editedAccount != null) {
                // Only these three fields are copied back, so any other change made on the copy is
                // dropped.
                CurrentAccount.Title = editedAccount.Title;
                CurrentAccount.UserName = editedAccount.UserName;
                CurrentAccount.Password = editedAccount.Password;
            }

            // Setup is finished only when both values are non-empty; otherwise the click leaves
            // everything else unchanged.
            if (!string.IsNullOrEmpty(CurrentAccount.UserName) &&
                !string.IsNullOrEmpty(CurrentAccount.EncryptedPassword)) {

                // Clearing IsWellKnownSite means a later DataContext change with this account will
                // not show the simplified page again.
                CurrentAccount.IsWellKnownSite = false;
                CurrentAccount.IsLoaded = false;

                // An empty mailbox directory falls back to the account title, so for a title such
                // as "Work" the folder name becomes "Work".
                if (string.IsNullOrEmpty(CurrentAccount.MailboxDir))
                    CurrentAccount.MailboxDir = CurrentAccount.Title;

                string outputFolder = CurrentAccount.BuildMailboxPath(CurrentAccount.MailboxDir);
                // The existence check makes repeated OK clicks harmless for an existing folder.
                if (!System.IO.Directory.Exists(outputFolder))
                    System.IO.Directory.CreateDirectory(outputFolder);

                CurrentAccount.RefreshDownload();
            }
        }

        private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) {
            // Resetting here keeps an earlier account's copy from being written into a newly bound
            // account.
            editedAccount = null;
            if (e.NewValue != null && e.NewValue is Pop3Downloader.ViewModels.MailAccountViewModel) {
                if (CurrentAccount.IsWellKnownSite) {
                    simplifiedPage = new SettingSimplifiedPage();
                    // Edits go to this copy, so the bound account changes only when OK is clicked.
                    editedAccount = new Pop3Downloader.ViewModels.MailAccountViewModel();
                    editedAccount.CopyFrom(e.NewValue as Pop3Downloader.ViewModels.MailAccountViewModel);
                    simplifiedPage.DataContext = editedAccount;
                    // settings is the named element from the XAML that displays the page.
                    settings.ShowPage(simplifiedPage);
                }
            }
        }
    }
}
