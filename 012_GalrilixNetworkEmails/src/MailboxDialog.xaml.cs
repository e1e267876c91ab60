/*
 * Edits the MailAccount passed in as DataContext and keeps a snapshot copy so that closing without
 * OK puts the old values back. On load it may list template folders, build a sorted list of preset
 * accounts from AllSiteSettings, and, for a configured custom host, look up cached site settings
 * or ask the site config service on a worker thread. OK checks credentials and creates the mailbox
 * directory. The find button fetches settings on a worker thread and applies them. Worker
 * callbacks marshal back to the dispatcher before touching the window, and mouse handlers let the
 * window be dragged by its body.
 */
using GarreLix.Services.AppInfo.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Galrilix.Network.Emails.ViewModels;
using System.Xml;
using Galrilix.Network.Emails.Services;
using System.IO;
using Galrilix.Network.Emails.Properties;
using System.Windows.Media.Animation;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Interaction logic for MailboxDialog.xaml
    /// </summary>
    public partial class MailboxDialog : Window
    {
        /// <summary>
        /// Snapshot of the edited account, filled in Window_Loaded and copied back by
        /// btnChoose_Click and by Window_Closed when the dialog is not accepted.
        /// </summary>
        MailAccount vm = null;
        /// <summary>
        /// Must be set before the window loads whenever the account needs configuration, because
        /// Window_Loaded sorts it without a null check.
        /// </summary>
        public List<ServiceSiteSettings> AllSiteSettings = null;
        /// <summary>
        /// Written by the worker in btnTryToFind_Click and read by Callback2 on the UI thread; null
        /// means no settings were found.
        /// </summary>
        ServiceSiteSettings siteConfig = null;
        /// <summary>
        /// Captured on the UI thread so the worker lambda reads a field rather than DataContext,
        /// which belongs to the dispatcher.
        /// </summary>
        MailAccount newConfig = null;
        /// <summary>
        /// Mouse position at the last button press, used as the fixed grab point while dragging.
        /// </summary>
        double X = 0;
        double Y = 0;
        bool dragging = false;

        public MailboxDialog()
        {
            InitializeComponent();

            // Created here so it already exists when Window_Loaded copies the account into it.
            vm = new MailAccount();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var mailbox = this.DataContext as MailAccount;
            // OriginalMailboxDir is set before the snapshot, so a later restore keeps it.
            mailbox.OriginalMailboxDir = mailbox.MailboxDir;
            vm.CopyFrom(mailbox);

            if (mailbox.FolderMissing)
            {
                // The path is built with exactly one trailing backslash, so that
                // Substring(path.Length) leaves only the subfolder name whether or not
                // AppDataFolder ends in one. For example, both "X:\A" and "X:\A\" give "X:\A\",
                // and "X:\A\inbox" becomes "inbox". Names starting with a dot are skipped.
                var path = MailboxViewModel.AppDataFolder.TrimEnd(new char[] { '\\' }) + "\\";
                mailbox.folderMailconfigTemplates = new ObservableCollection<string>();

                var dirs = Directory.GetDirectories(MailboxViewModel.AppDataFolder);
                foreach (var dir in dirs)
                {
                    var d = dir.Substring(path.Length);
                    if (!d.StartsWith("."))
                        mailbox.folderMailconfigTemplates.Add(d);
                }
            }

            if (mailbox.NeedsConfiguration)
            {
                var collection = new List<MailAccount>();
                // Presets are ordered by highest DomainWeight first, then alphabetically by domain
                // name, suggested name and edition.
                foreach (var site in AllSiteSettings.OrderByDescending(d => d.SiteRef.DomainWeight).ThenBy(d => d.SiteRef.DomainName).ThenBy(d => d.SuggestedName).ThenBy(d => d.EditionName))
                {
                    var item = new MailAccount();
                    // Each preset shares the edited account's Mailbox reference and takes its
                    // title, edition and description from the site settings.
                    item.Mailbox = mailbox.Mailbox;
                    item.SettingsId = site.ID;
                    item.Title = site.SuggestedName;
                    item.EditionName = site.EditionName;
                    item.ServiceDescription = site.ServiceDescription;
                    var xmlConfig = new XmlDocument();
                    xmlConfig.LoadXml(site.XmlConfiguration);
                    item.LoadServerSettings(xmlConfig.DocumentElement, true);

                    // The smtp element is optional. Without it, IncomingSettings keeps whatever
                    // the new account starts with.
                    var smptConfig = xmlConfig.DocumentElement.SelectSingleNode("smtp");
                    if (smptConfig != null)
                    {
                        item.IncomingSettings = new MailAccountViewModel();
                        item.IncomingSettings.LoadConnectionSettings(smptConfig);
                    }
                    if (site.SiteLogo != null)
                        item.LoadImage(site.SiteLogo);

                    collection.Add(item);
                }

                this.MailboxList.ItemsSource = collection;

                // ItemsPresent becomes true only when no preset was built.
                mailbox.ItemsPresent = collection.Count == 0;
            }

            // The remote check runs only for an account that is not yet synced, is already
            // configured, is not a preset, and has a dot in its host.
            if (!mailbox.RemoteSyncDone && !mailbox.NeedsConfiguration && !mailbox.IsWellKnownSite && mailbox.Host.IndexOf('.') != -1)
            {
                if (mailbox.SettingsId != null)
                {
                    // Only a blank SettingsId (empty or whitespace) triggers the lookup. A null
                    // SettingsId skips it.
                    if (mailbox.SettingsId.Trim() == string.Empty)
                    {
                        bool found = false;
                        // The domain is everything after the first dot. For example, host
                        // "mail.example.com" gives "example.com".
                        string domain = mailbox.Host.Substring(mailbox.Host.IndexOf('.') + 1);
                        var itm = mailbox.Mailbox.LoadSiteConfig();
                        if (itm != null && itm.Sites != null)
                        {
                            // Case-insensitive match on the exact domain or any subdomain.
                            // "eu.example.com" matches "example.com" through ".example.com", but
                            // "myexample.com" does not.
                            if (itm.Sites.Where(d => domain.ToLower() == d.DomainName.ToLower() || domain.ToLower().EndsWith("." + d.DomainName.ToLower())).Any())
                            {
                                var allsettings = itm.Sites.SelectMany(x => x.SiteSettings, (x, d) => new { site = x, setting = d });
                                // The settings ID is compared with DomainName, not the
                                // host-derived domain. SingleOrDefault throws if two settings
                                // share that ID regardless of case.
                                var unlocked = allsettings.Where(a => a.setting.ID.ToLower() == mailbox.DomainName.ToLower()).Select(a => a.setting).SingleOrDefault();
                                if (unlocked != null)
                                {
                                    found = true;
                                    mailbox.SettingsId = mailbox.DomainName;
                                    mailbox.RemoteSyncDone = true;
                                }
                            }
                        }
                        if (!found)
                        {
                            // No cached match, so the sender is asked on a worker thread. The
                            // return makes OnRemoteSyncChecked run only after that call finishes.
                            Action syncSetting = new Action(() =>
                            {
                                // A null answer leaves SettingsId blank, true sets it to
                                // DomainName, and false clears it to null.
                                bool? allow = mailbox.Mailbox.siteConfigService.AllowRemoteSync(mailbox.DomainName);
                                if (allow.HasValue)
                                {
                                    if (allow.Value)
                                        mailbox.SettingsId = mailbox.DomainName;
                                    else
                                        mailbox.SettingsId = null;
                                }
                            });
                            syncSetting.BeginInvoke(new AsyncCallback(OnRemoteSyncChecked), null);
                            return;
                        }
                    }
                }
            }
            // Every path that does not start the worker reaches this synchronous call with a null
            // result.
            OnRemoteSyncChecked(null);
        }

        /// <summary>
        /// Runs on either thread. Off the dispatcher it re-enters itself through Invoke, which
        /// blocks the worker until the UI thread finishes. The result argument is never read.
        /// </summary>
        void OnRemoteSyncChecked(IAsyncResult result)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((AsyncCallback)OnRemoteSyncChecked, result);
            }
            else
            {
                // This local is the edited DataContext, not the snapshot field of the same name.
                // Only a non-empty SettingsId marks the sync as done.
                var vm = this.DataContext as MailAccount;

                if (!string.IsNullOrEmpty(vm.SettingsId))
                {
                    if (!vm.RemoteSyncDone)
                        vm.RemoteSyncDone = true;
                }
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            var newconfig = this.DataContext as MailAccount;
            bool ok = true;
            // For receivable accounts, an empty mailbox directory defaults to the user name.
            if (newconfig.IsReceivable)
            {
                if (string.IsNullOrEmpty(newconfig.MailboxDir) && !string.IsNullOrEmpty(newconfig.UserName))
                    newconfig.MailboxDir = newconfig.UserName;
            }

            // An unconfigured receivable account needs both a user name and an encrypted password.
            // Its directory is then forced to the user name and created, and its folders are
            // ensured. Without both, ok stays false and the dialog stays open. A non-receivable
            // account is simply marked configured.
            if (newconfig.NeedsConfiguration)
            {
                if (newconfig.IsReceivable)
                {
                    if (!string.IsNullOrEmpty(newconfig.UserName) && !string.IsNullOrEmpty(newconfig.EncryptedPassword))
                    {
                        newconfig.MailboxDir = newconfig.UserName;
                        var dir = newconfig.GetMailboxPath(newconfig.MailboxDir);

                        if (!System.IO.Directory.Exists(dir))
                            System.IO.Directory.CreateDirectory(dir);
                        newconfig.NeedsConfiguration = false;

                        newconfig.EnsureFolders();
                    }
                    else
                        ok = false;
                }
                else
                    newconfig.NeedsConfiguration = false;
            }
            else if (newconfig.FolderMissing && newconfig.IsReceivable)
            {
                // With credentials present, an existing directory clears FolderMissing. If the
                // directory is missing, the user is asked whether to create it, and answering No
                // keeps the dialog open. Without credentials nothing changes and OK proceeds.
                if (!string.IsNullOrEmpty(newconfig.UserName) && !string.IsNullOrEmpty(newconfig.EncryptedPassword))
                {
                    var dir = newconfig.GetMailboxPath(newconfig.MailboxDir);
                    if (!System.IO.Directory.Exists(dir))
                    {
                        ok = false;

                        // The message is built from resource strings, with the missing path as the
                        // first format argument.
                        MessageBoxResult result = MessageBox.Show(string.Format(Galrilix.Network.Emails.Properties.Resources.__765709946, dir, Galrilix.Network.Emails.Properties.Resources.__745718762), Galrilix.Network.Emails.Properties.Resources._646948982, MessageBoxButton.YesNo);

                        if (result == MessageBoxResult.Yes)
                        {
                            System.IO.Directory.CreateDirectory(dir);
                            newconfig.FolderMissing = false;
                            ok = true;

                            newconfig.EnsureFolders();
                        }
                    }
                    else
                        newconfig.FolderMissing = false;
                }
            }

            if (ok)
            {
                // Setting DialogResult to true before Close lets Window_Closed see true and keep
                // the edits.
                this.DialogResult = true;

                if (newconfig.IsWellKnownSite)
                {
                    // Because && binds tighter than ||, the preset flag is cleared when the
                    // account is not receivable or when both credentials are filled.
                    if (!newconfig.IsReceivable || !string.IsNullOrEmpty(newconfig.UserName) && !string.IsNullOrEmpty(newconfig.EncryptedPassword))
                        newconfig.IsWellKnownSite = false;

                    // A preset account is always marked synced, so the next load skips the remote
                    // check.
                    newconfig.RemoteSyncDone = true;
                }

                if (newconfig.IncomingSettings != null)
                    newconfig.IncomingSettings.UpdateCanSend();

                this.Close();
            }
        }

        private void btnTryToFind_Click(object sender, RoutedEventArgs e)
        {
            this.newConfig = this.DataContext as MailAccount;
            this.Cursor = Cursors.Wait;
            Action test = new Action(() =>
            {
                var config = this.newConfig;
                // Settings are looked up by SettingsId when it is set, otherwise by DomainName.
                // Callback2 runs once the lookup finishes.
                siteConfig = config.Mailbox.siteConfigService.GetSiteSetting((string.IsNullOrEmpty(config.SettingsId) ? config.DomainName : config.SettingsId));
            });
            test.BeginInvoke(new AsyncCallback(Callback2), null);
        }

        /// <summary>
        /// Marshals to the dispatcher the same way as OnRemoteSyncChecked, then restores the cursor
        /// set in btnTryToFind_Click.
        /// </summary>
        void Callback2(IAsyncResult result)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke((AsyncCallback)Callback2, result);
            }
            else
            {
                this.Cursor = Cursors.Arrow;

                if (siteConfig != null)
                {
                    var site = siteConfig;
                    // A temporary account is built from the found settings the same way as the
                    // presets in Window_Loaded, and then its basic settings are copied into the
                    // edited account.
                    var vm = new MailAccount();
                    vm.SettingsId = site.ID;
                    vm.Title = site.SuggestedName;
                    vm.EditionName = site.EditionName;
                    vm.ServiceDescription = site.ServiceDescription;
                    var xmlConfig = new XmlDocument();
                    xmlConfig.LoadXml(site.XmlConfiguration);
                    vm.LoadServerSettings(xmlConfig.DocumentElement, true);

                    var smptConfig = xmlConfig.DocumentElement.SelectSingleNode("smtp");
                    if (smptConfig != null)
                    {
                        vm.IncomingSettings = new MailAccountViewModel();
                        vm.IncomingSettings.ParentViewModel = vm;
                        vm.IncomingSettings.LoadConnectionSettings(smptConfig);
                    }
                    else
                        vm.IncomingSettings = null;

                    var newconfig = this.DataContext as MailAccount;
                    newconfig.CopyBasicSettings(vm);

                    // After a successful lookup, manual editing is locked until the user clears
                    // the result. The status text shows only when nothing was found.
                    this.ClearButton.IsEnabled = true;
                    this.EditorPanel.IsEnabled = false;
                    this.StatusText.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    this.StatusText.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void btnChoose_Click(object sender, RoutedEventArgs e)
        {
            var newconfig = this.DataContext as MailAccount;
            // Restoring the snapshot undoes every edit since load, not just the applied lookup,
            // and unlocks the editor.
            newconfig.CopyFrom(vm);

            this.ClearButton.IsEnabled = false;
            this.EditorPanel.IsEnabled = true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Any close that is not an accepted OK, including the title bar close, copies the
            // snapshot back into the account.
            if (!DialogResult.HasValue || !DialogResult.Value)
            {
                var newconfig = this.DataContext as MailAccount;

                newconfig.CopyFrom(vm);
            }
        }

        private void prefixSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var mailbox = this.DataContext as MailAccount;

            // Presets apply only while the account needs configuration.
            if (!mailbox.NeedsConfiguration)
                return;

            // ItemsPresent is saved before CopyFrom and written back afterwards, so copying the
            // preset cannot change it.
            var emptyRequired = mailbox.ItemsPresent;

            var selected = MailboxList.SelectedItem as MailAccount;

            mailbox.CopyFrom(selected);

            var newTitle = mailbox.Title;
            int writes = 1;

            // Looks for a title clash among other non-editable items and restarts the scan with a
            // numbered suffix after each clash. For example, if "Mail" and "Mail - 1" both exist,
            // "Mail" clashes, then "Mail - 1" clashes, and "Mail - 2" is used.
            while (true)
            {
                var confl = false;

                foreach (var s in mailbox.Mailbox.Items)
                {
                    if (s.CanEdit)
                        continue;

                    if (s == mailbox)
                        continue;

                    if (s.Title == newTitle)
                    {
                        newTitle = mailbox.Title + " - " + writes;
                        writes++;

                        confl = true;
                        break;
                    }
                }

                if (confl == false)
                    break;
            }

            if (newTitle != mailbox.Title)
                mailbox.Title = newTitle;

            mailbox.ItemsPresent = emptyRequired;
            // Marks the account as a preset, which btnOk_Click uses to decide the flag and the
            // sync state.
            mailbox.IsWellKnownSite = true;
        }

        private void WindowMouse_Down(object sender, MouseButtonEventArgs e)
        {
            // The position is relative to the window content, not the screen.
            var pos = e.GetPosition(null);
            X = pos.X;
            Y = pos.Y;

            dragging = true;
        }

        private void WindowMouse_Move(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (dragging)
            {
                var pos = e.GetPosition(null);  //Current mouse position

                // The window moves with the cursor, so the cursor returns to the same point inside
                // the window and each move is measured from the press point. For example, pressing
                // at (10,10) and moving to (15,12) shifts the window 5 right and 2 down.
                var changeX = (pos.X - X) * 1.0;
                var changeY = (pos.Y - Y) * 1.0;

                Left += changeX;
                Top += changeY;
            }
        }
        /// <summary>
        /// Releasing the button or leaving the window ends the drag. No mouse capture is taken, so
        /// a fast move past the edge stops the drag.
        /// </summary>
        private void WindowMouse_Up(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            dragging = false;
        }

        private void WindowMouse_Leave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            dragging = false;
        }
    }
}
