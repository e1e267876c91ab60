/*
 * Edits the mail account view model given as DataContext and then either commits it or restores
 * it. On load a copy is kept in VM, and if the dialog closes without a true DialogResult that copy
 * is written back, undoing every edit. For a new mailbox, the existing subfolders of the root
 * store are offered as tags. When IsLoaded is set, the Sites list, which must be assigned before
 * loading, becomes a sorted list of accounts to pick from. Picking one copies it into the
 * DataContext with a unique title and folder name, and OK checks the folder name and creates the
 * directory before closing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Linq;
using GarreLix.Services.AppInfo.Models;
using System.Windows.Ink;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Pop3Downloader.ViewModels;

namespace Pop3Downloader
{
    public partial class MailboxDialog : Window
    {
        public List<ServiceSiteSettings> Sites = null;

        #region Construction

        MailAccountViewModel VM;
        #region Construction
        public MailboxDialog()
        {
            InitializeComponent();
            VM = new MailAccountViewModel();
        }
        #endregion

        #endregion

        #region Private Methods
        private void MMailboxDialog_Loaded(object sender, RoutedEventArgs e)
        {
            MailAccountViewModel vm = DataContext as MailAccountViewModel;
            // Records the folder name as it was when the dialog opened, before the snapshot is
            // taken.
            vm.InitialMailboxDir = vm.MailboxDir;
            VM.CopyFrom(vm);

            
            if (vm.IsNewMailbox)
            {
                
                vm.Tags = new ObservableCollection<string>();
                // The root gets exactly one trailing backslash so that Substring strips it: with
                // root C:\Mail, the subfolder C:\Mail\Work becomes the tag Work. Names starting
                // with a dot are skipped.
                string rootdir = vm.Settings.RootStorePath.TrimEnd(new char[] {'\\'}) + "\\";

                string[] dirs = System.IO.Directory.GetDirectories(vm.Settings.RootStorePath);
                foreach (string s in dirs)
                {
                    string newd = s.Substring(rootdir.Length);
                    if (! newd.StartsWith("."))
                        vm.Tags.Add(newd);
                }
            }

            if (vm.IsLoaded)
            {
                List<MailAccountViewModel> items = new List<MailAccountViewModel>();
                // Sorted by domain weight, highest first, then by domain name, suggested name and
                // edition name.
                foreach (ServiceSiteSettings editionservice in from d in this.Sites orderby d.SiteRef.DomainWeight descending , d.SiteRef.DomainName, d.SuggestedName, d.EditionName select d)
                {
                    MailAccountViewModel _mailbox = new MailAccountViewModel();
                    _mailbox.Settings = vm.Settings;
                    _mailbox.Id = editionservice.ID;
                    
                    
                    _mailbox.Title = editionservice.SuggestedName;
                    _mailbox.EditionName = editionservice.EditionName;
                    _mailbox.ServiceDescription = editionservice.ServiceDescription;
                    XmlDocument xmlConfig = new XmlDocument();
                    // Each site carries its connection settings as XML text; LoadXml throws on
                    // malformed text, which ends the load.
                    xmlConfig.LoadXml(editionservice.XmlConfiguration);
                    _mailbox.LoadConnectionAttributes(xmlConfig.DocumentElement);
                    if (editionservice.LogoData != null)
                        _mailbox.LoadThumbnail(editionservice.LogoData);
                    items.Add(_mailbox);
                }
              
                MailboxList.ItemsSource = items;
                // The filter is switched on only when no candidate accounts exist.
                vm.IsFilterEnabled  = (items.Count == 0);
                
            }

        }



        private void bnOK_Click(object sender, RoutedEventArgs e)
        {

            bool done = true;
            MailAccountViewModel vm = this.DataContext as MailAccountViewModel;
            


            if (String.IsNullOrEmpty(vm.MailboxDir))
                vm.MailboxDir = vm.Title;

            // A leading dot is removed and the dialog stays open, so ".mail" becomes "mail" for
            // the user to confirm with a second OK. Dot-prefixed folders are the ones left out of
            // the tag list.
            if (vm.MailboxDir.StartsWith("."))
            {
                vm.MailboxDir = vm.MailboxDir.TrimStart(new char[] {'.'});
                return;
            } 



            if (vm.MailboxDir == Pop3Downloader.Properties.Resources.__736200055)
                if (! String.IsNullOrEmpty(vm.Title))
                    vm.MailboxDir = vm.Title;

            // An account picked from the list gets its folder only when both the user name and the
            // encrypted password are set. Without them the dialog still closes, with IsLoaded
            // unchanged.
            if (vm.IsLoaded) //new
            {
                if (String.IsNullOrEmpty(vm.MailboxDir)) vm.MailboxDir = vm.Title;
                if (!String.IsNullOrEmpty(vm.UserName) && !String.IsNullOrEmpty(vm.EncryptedPassword))
                {
                    string np = vm.BuildMailboxPath(vm.MailboxDir);
                    if (! System.IO.Directory.Exists (np)) 
                        System.IO.Directory.CreateDirectory(np);
                    vm.IsLoaded = false;
                }
            }

            else if (vm.IsNewMailbox)
            {
                // For a new mailbox whose folder is missing, the user is asked to create it;
                // answering No keeps the dialog open.
                string np = vm.BuildMailboxPath(vm.MailboxDir); 
                if (! System.IO.Directory.Exists (np))
                {
                    done = false;
                    MessageBoxResult mr = MessageBox.Show (string.Format(Properties.Resources.__765709946, np , Properties.Resources.__745718762), Properties.Resources._646948982, MessageBoxButton.YesNo);
                    if (mr == MessageBoxResult.Yes)
                    {
                        System.IO.Directory.CreateDirectory(np); vm.IsNewMailbox = false; done = true;
                    }
                }
                else vm.IsNewMailbox = false;         
            }

            // Reached on every path except the leading-dot return and a No answer; IsWellKnownSite
            // is cleared on commit.
            if (done) {DialogResult = true;  vm.IsWellKnownSite = false; this.Close();}
        }



        private void bnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        #endregion

        private void MailboxDialog_Closed(object sender, EventArgs e)
        {
            // A dialog closed with a false or missing result writes the load-time snapshot back,
            // discarding selections and edits.
            if (! DialogResult.HasValue || ! DialogResult.Value)
            {
                MailAccountViewModel wb = this.DataContext as MailAccountViewModel;
                wb.CopyFrom(VM);
            }

        }

        private void lstMailboxes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MailAccountViewModel sourcevm = this.DataContext as MailAccountViewModel;
            if (!sourcevm.IsLoaded) return;

            // Saved before CopyFrom and restored after it, so the dialog's filter state survives
            // copying the picked account.
            bool autoincrement = sourcevm.IsFilterEnabled;
            
            
            MailAccountViewModel vm = MailboxList.SelectedItem as MailAccountViewModel;
            
            sourcevm.CopyFrom(vm);

            string newTitle = sourcevm.Title;
            // Renames until no other account in Settings.Items has the title, restarting the scan
            // after each clash. With "Mail" and "Mail - 1" taken, the result is "Mail - 2".
            int i = 1;
            while (true)
            {
                bool found = false;
                foreach (MailAccountViewModel v in sourcevm.Settings.Items)
                {
                    if (v == sourcevm) continue;
                    if (v.Title == newTitle)
                    {
                        newTitle = sourcevm.Title + " - " + i.ToString ();
                        ++i; found = true; break;
                    }
                }
                if (! found) break;
            }
            if (newTitle != sourcevm.Title) sourcevm.Title = newTitle;



            string suggestedName = sourcevm.Title;
            i = 1;
            string pt;
            // Finds a folder name that does not yet exist under the root: "Mail", then "Mail_1",
            // "Mail_2" and so on.
            while (true)
            {
                pt = sourcevm.Settings.RootStorePath.TrimEnd(new char []{'\\'}) + "\\" + suggestedName;
                if (System.IO.Directory.Exists(pt)) {suggestedName = sourcevm.Title + "_" + i.ToString (); ++i;}
                else break;
            }
            
            sourcevm.MailboxDir = suggestedName;
            
            sourcevm.IsFilterEnabled = autoincrement;
            // Marks the account as taken from the list; bnOK_Click clears this on commit.
            sourcevm.IsWellKnownSite = true;

        }

        #region Win events

        private double WindowMoveX = 0;
        private double WindowMoveY = 0;
        private bool IsWindowMove = false;

        /// <summary>
        /// Stores the cursor position inside the window. MouseMove shifts Left and Top by how far
        /// the cursor has moved from it, so the window follows the cursor.
        /// </summary>
        private void MWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Point p = e.GetPosition(null);
            WindowMoveX = p.X;
            WindowMoveY = p.Y;
            IsWindowMove = true;
        }
                
        private void MWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (IsWindowMove == true)
            {
                Point pn = e.GetPosition(null);
                double trx = pn.X - WindowMoveX;
                double tbx = pn.Y - WindowMoveY;
                Left = Left + trx;
                Top = Top + tbx;

            }
        }


        private void MWindow_MouseUp(object sender, MouseButtonEventArgs e)
        {
            IsWindowMove = false;
        }



        #endregion

        /// <summary>
        /// Leaving the panel ends a drag, as releasing the button does.
        /// </summary>
        private void StackPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            IsWindowMove = false;
        }

    }


}
