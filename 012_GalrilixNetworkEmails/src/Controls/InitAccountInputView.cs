/*
 * A WPF user control that edits the MailAccount bound as its DataContext. When the context changes
 * to a well-known-site account, the control shows a simplified settings page bound to a copy of
 * that account. On confirm, the edited title, user name and password are copied back to the bound
 * account. If a user name and encrypted password are present, the control then prepares the
 * mailbox folder and registers the incoming server in the SMTP list before starting a sync.
 */
using Microsoft.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.IO;
using System.Windows.Media.Animation;

using WPFUI = Microsoft.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;

namespace Galrilix.Network.Emails.Controls
{
    using Galrilix.Network.Emails.ViewModels;

    public partial class InitAccountInputView : UserControl
    {
        /// <summary>
        /// Holds the copy shown in the simplified settings page, or null when the bound account is
        /// not a well-known site, in which case confirm works on the bound account directly.
        /// </summary>
        MailAccount editingAccount;
        MailAccount Account { get { return this.DataContext as MailAccount; } }

        SettingSimplifiedControl settingControl = null;

        public InitAccountInputView()
        {
            InitializeComponent();
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void OnConfirmClick(object sender, RoutedEventArgs e)
        {
            // Only these three fields are copied back from the copy; other edits made to the copy
            // stay on the copy.
            if (editingAccount != null)
            {
                Account.Title = editingAccount.Title;
                Account.UserName = editingAccount.UserName;
                Account.Password = editingAccount.Password;
            }

            if (!string.IsNullOrEmpty(Account.UserName) && !string.IsNullOrEmpty(Account.EncryptedPassword))
            {
                Account.IsWellKnownSite = false;
                Account.RemoteSyncDone = true;
                Account.NeedsConfiguration = false;

                // An empty mailbox directory defaults to the user name, so the folder path below
                // always has a name to build on.
                if (string.IsNullOrEmpty(Account.MailboxDir)) Account.MailboxDir = Account.UserName;

                var userFolder = Account.GetMailboxPath(Account.MailboxDir);
                if (!Directory.Exists(userFolder)) Directory.CreateDirectory(userFolder);

                Account.EnsureFolders();

                if (Account.IncomingSettings != null) Account.IncomingSettings.Validate();

                if (Account.IncomingSettings != null && Account.IncomingSettings.IsValid)
                {
                    var currentIndex = -1;

                    // Looks for an SMTP entry whose host and effective user name match the
                    // incoming settings, ignoring case; a blank user name falls back to the parent
                    // view model's. For example, host "Mail.X" with a blank name whose parent is
                    // "bob" matches incoming "mail.x" with user "Bob".
                    for (int f = 0; f < Account.Mailbox.SmtpSettings.Count; f++)
                    {
                        var smtpUserName = string.IsNullOrEmpty(Account.Mailbox.SmtpSettings[f].UserName) ? Account.Mailbox.SmtpSettings[f].ParentViewModel.UserName : Account.Mailbox.SmtpSettings[f].UserName;
                        var incomingUserName = string.IsNullOrEmpty(Account.IncomingSettings.UserName) ? Account.IncomingSettings.ParentViewModel.UserName : Account.IncomingSettings.UserName;

                        if (Account.Mailbox.SmtpSettings[f].Host.ToLower() == Account.IncomingSettings.Host.ToLower() &&
                            smtpUserName.ToLower() == incomingUserName.ToLower())
                        {
                            currentIndex = f;
                            break;
                        }
                    }

                    // The first match is replaced in place, so confirming again does not append a
                    // second entry for the same host and user.
                    if (currentIndex != -1) Account.Mailbox.SmtpSettings[currentIndex] = Account.IncomingSettings;
                    else Account.Mailbox.SmtpSettings.Add(Account.IncomingSettings);

                    if (Account.IsReceivable)
                    {
                        Account.OutgoingSettings = Account.IncomingSettings;
                    }
                }

                Account.SyncNow();
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Cleared first so a copy from an earlier account is never written back into a new
            // one.
            editingAccount = null;
            if (e.NewValue != null && e.NewValue is MailAccount)
            {
                // Only well-known sites get the simplified page; for other accounts the shown page
                // is left as it was.
                if (Account.IsWellKnownSite)
                {
                    settingControl = new SettingSimplifiedControl();

                    editingAccount = new MailAccount();
                    editingAccount.CopyFrom(e.NewValue as MailAccount);

                    settingControl.DataContext = editingAccount;
                    settings.ShowPage(settingControl);
                }
            }
        }
    }
}
