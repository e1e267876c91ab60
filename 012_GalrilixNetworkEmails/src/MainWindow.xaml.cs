/*
 * Hosts the main mail window: the constructor applies the saved culture, creates the shared view
 * model and binds it, and the menu handlers drive skins, page navigation, the top-bar animations
 * and the update and feedback dialogs. Settings and state live on the view model held by the
 * application object, so each handler reads and writes through ViewModelMain rather than window
 * fields. RefreshUIData is the central reload path: it restores settings, the skin, the last shown
 * page, the mailbox list and the storage folder. The update check downloads on a pool thread and
 * returns to the UI thread through the Dispatcher before touching the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using Galrilix.Network.Emails.Views;
using Galrilix.Network.Emails.ViewModels;

namespace Galrilix.Network.Emails
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Controls.ChromeWindow
    {
        /// <summary>
        /// Stored on the application object rather than the window, so every reader of
        /// EmailApplication.ViewModel sees the same instance; the cast assumes Application.Current
        /// is an EmailApplication.
        /// </summary>
        MailboxViewModel ViewModelMain { get { return (Application.Current as EmailApplication).ViewModel; } set { (Application.Current as EmailApplication).ViewModel = value; } }

        /// <summary>
        /// Menu source for the mailboxes submenu; rebuilt from disk each time the submenu opens.
        /// </summary>
        List<SessionState> skins = new List<SessionState>();

        /// <summary>
        /// Loaded lazily by GetTopBarHAnimations on first use; each caller checks sbOpen for null
        /// before touching either storyboard.
        /// </summary>
        System.Windows.Media.Animation.Storyboard sbOpen = null;
        System.Windows.Media.Animation.Storyboard sbHide = null;
        /// <summary>
        /// When set, the top bar stays visible on mouse leave; only btPin_Checked and
        /// btPin_Unchecked change it.
        /// </summary>
        bool isPinned = false;

        Views.MailboxesTabView accountsView = null;
        Views.MailboxesListView appSettingsView = null;
        Views.FisheyeView aboutView = null;

        /// <summary>
        /// The page last navigated to, compared by reference so a click on the page already shown
        /// does nothing.
        /// </summary>
        System.Windows.Controls.Page current = null;

        public MainWindow()
        {
            System.Globalization.CultureInfo theCI = null;
            // The culture is applied before InitializeComponent so the window content is built
            // under it; an unrecognised name makes the CultureInfo constructor throw, the catch
            // clears theCI and the thread cultures stay as they were.
            if (!string.IsNullOrWhiteSpace( Properties.Settings.Default.CurrentCulture))
            {
                try
                {
                    theCI = new System.Globalization.CultureInfo(Properties.Settings.Default.CurrentCulture);
                    System.Threading.Thread.CurrentThread.CurrentCulture = theCI;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = theCI;
                }
                catch { theCI = null; }
            }

            InitializeComponent();

            // The view model gets this window and is stored on the application before being set as
            // DataContext, so bindings and handlers share one instance.
            this.ViewModelMain = new MailboxViewModel(this);
            if (theCI != null) this.ViewModelMain.CurrentCulture = theCI;

            // Reapplies the saved base skin, the same call the Skin1 and Skin2 menu handlers make
            // with fixed identifiers.
            this.ViewModelMain.DocumentView.ChangeBaseSkin(Properties.Settings.Default.CurrentBaseSkin);

            this.DataContext = this.ViewModelMain;
        }

        private void MoreSkins_Click(object sender, RoutedEventArgs e)
        {
            var v = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Runs on a pool thread through BeginInvoke, so RefreshUIData below marshals itself
            // back to the Dispatcher.
            Action<System.Globalization.CultureInfo> completed = delegate(System.Globalization.CultureInfo x)
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = x;
                System.Threading.Thread.CurrentThread.CurrentCulture = x;

                RefreshUIData();

                this.ViewModelMain.DocumentView.LoadTranslations();
            };
            completed.BeginInvoke(v, null, null);

            // Appends one default SessionState and rebinds the submenu to the list.
            skins.Add(new SessionState( ));
            this.mailboxesMenuItem.ItemsSource = skins;
        }

        private void RefreshUIData()
        {
            // Called from pool threads as well as the UI thread; off the UI thread it re-enters
            // itself synchronously through Dispatcher.Invoke and returns.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new Action(RefreshUIData));
                return;
            }

            ViewModelMain.LoadSettings();
            ViewModelMain.LoadAddressBook();
            SetUpdateSelection();

            // DisplayIndex is written by the three page handlers: 0 shows MailboxesTabView, 1
            // MailboxesListView, 2 FisheyeView; -1 means none was saved and falls back to page 0.
            // Other values navigate nowhere.
            if ((this.ViewModelMain.DisplayIndex) == -1) // current page is not saved
                FirstPage_Click(this.accountsView, null);                
            else switch( this.ViewModelMain.DisplayIndex)
            {
                    case 0: FirstPage_Click(this.accountsView, null); break;
                    case 1: AppSettingsView_Click(this.appSettingsView, null); break;
                    case 2: AccountsView_Click(this.aboutView, null); break;
            }

            if (this.ViewModelMain.Items.Count > 1)
            {
            }
            else
            {
                // With at most one item and no passphrase, the list is cleared and reloaded
                // asynchronously.
                if (!this.ViewModelMain.HasPassphrase)
                {
                    this.ViewModelMain.Items.Clear();
                    this.ViewModelMain.LoadSitesAsync();
                }
            }

            if (!this.ViewModelMain.IsRootStoreValid)
            {
                // With no configured path the folder defaults to EmailBoxes under the Personal
                // folder; for example a Personal path ending in "Documents\" is trimmed and
                // becomes "...\Documents\EmailBoxes".
                string downloadFolder = string.IsNullOrEmpty(this.ViewModelMain.RootStorePath) ?
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd(new char[] { '\\' }) + "\\" + @"EmailBoxes" :
                    this.ViewModelMain.RootStorePath;

                // If creating the folder throws, the exception is swallowed and IsRootStoreValid
                // stays false, so the next refresh tries again.
                try
                {
                    if (!System.IO.Directory.Exists(downloadFolder))
                        System.IO.Directory.CreateDirectory(downloadFolder);

                    this.ViewModelMain.RootStorePath = downloadFolder;
                    this.ViewModelMain.IsRootStoreValid = true;
                }
                catch { }
            }

            // Starting minimized collapses the top bar by running the hide storyboard whose
            // Completed handler sets the menu and toggle to Collapsed.
            if (this.ViewModelMain.StartMinimized)
            {
                if (sbOpen == null) GetTopBarHAnimations();
                sbOpen.Stop();
                sbHide.Begin();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MailboxViewModel myf = this.DataContext as MailboxViewModel;
            myf.Exit();
        }

        private void miClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void miSkins_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // RootStorePath must name an existing folder here, since GetFiles throws otherwise;
            // RefreshUIData sets it when it creates the folder.
            string[] folders = System.IO.Directory.GetFiles (this.ViewModelMain.RootStorePath, "*.mailboxes");
            skins = new List<SessionState>();
            SessionState skin;
            foreach(string s in folders)
            {
                skin = new SessionState();
                skin.Book = this.ViewModelMain;
                // Takes the text after the last backslash, then drops the last extension:
                // "C:\Store\Work.mailboxes" gives "Work.mailboxes" and then the label "Work".
                var fileName = s.Substring( s.LastIndexOf( '\\') + 1);
                skin.Label = fileName.Substring(0, fileName.LastIndexOf('.'));
                skins.Add(skin);
            }

            this.mailboxesMenuItem.ItemsSource = skins;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Saves settings, the address book and the application settings, unless the view model
            // reports an open dialog.
            if (!ViewModelMain.isDialogOpen)
            {
                this.ViewModelMain.SaveSettings();
                this.ViewModelMain.SaveAddressBook();
                Galrilix.Network.Emails.Properties.Settings.Default.Save();
            }
        }

        private void cblItems_CommandsSelected(object sender, SelectionChangedEventArgs e)
        {

        }


        void GetTopBarHAnimations()
        {
            // The storyboards come from the window resources by key, and Completed handlers are
            // attached here once because every caller only calls this while sbOpen is null.
            sbOpen = this.FindResource("OpenTopBar") as System.Windows.Media.Animation.Storyboard;
            sbOpen.Completed += new EventHandler(sbOpen_Completed);
            sbHide = this.FindResource("HideTopBar") as System.Windows.Media.Animation.Storyboard;
            sbHide.Completed += new EventHandler(sbHide_Completed);
        }

        void sbOpen_Completed(object sender, EventArgs e)
        {
            // The visibility change happens on completion, not at the start, so the open and hide
            // animations finish before the menu and toggle change state.
            mainMenu.Visibility = Visibility.Visible;
            TopBarToggle.Visibility = Visibility.Visible;
        }

        void sbHide_Completed(object sender, EventArgs e)
        {
            mainMenu.Visibility = Visibility.Collapsed;
            TopBarToggle.Visibility = Visibility.Collapsed;
        }

        private void DockPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Properties.Settings.Default.ShowTopBarAutoHide)
            {
                if (sbOpen == null) GetTopBarHAnimations();
                // Stopping the opposite storyboard keeps the two animations from fighting when the
                // mouse enters and leaves quickly.
                sbOpen.Begin();
                sbHide.Stop();
            }
        }

        private void DockPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isPinned) return;
            if (Properties.Settings.Default.ShowTopBarAutoHide)
            {
                if (sbOpen == null) GetTopBarHAnimations();
                sbOpen.Stop();
                sbHide.Begin();
            }
        }

        private void btPin_Checked(object sender, RoutedEventArgs e)
        {
            isPinned = true;
        }

        private void btPin_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unpinning hides the bar at once when auto-hide is on, without waiting for a mouse
            // leave.
            isPinned = false;
            if (Properties.Settings.Default.ShowTopBarAutoHide)
            {
                if (sbOpen == null) GetTopBarHAnimations();
                sbOpen.Stop();
                sbHide.Begin();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModelMain.ShowMainDocumentWindow();
        }


        private void Skin1_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModelMain.DocumentView.ChangeBaseSkin("035fe2658679dc4da48b12f6c6365488");
        }
        private void Skin2_Click(object sender, RoutedEventArgs e)
        {
            this.ViewModelMain.DocumentView.ChangeBaseSkin("b8c281f298488b4cb481c302da71f0f5");
        }

        private void SetUpdateSelection(MenuItem item)
        {
            // Only the three skin items change SkinIndex; any other non-null item leaves it and
            // just reapplies the current skin.
            if (item == null ) return;
            if (item == this.blueSkinMenuItem) this.ViewModelMain.SkinIndex = 0;
            else if (item == this.greenSkinMenuItem) this.ViewModelMain.SkinIndex = 1;
            else if (item == this.orangeSkinMenuItem) this.ViewModelMain.SkinIndex = 2;

            SetUpdateSelection();
        }

        private void SetUpdateSelection()
        {
            string s = null;
            // An unset index of -1 defaults to the blue skin; an index outside 0 to 2 leaves s
            // null, so no dictionary is merged and the check marks stay as they were.
            if (this.ViewModelMain.SkinIndex == -1)
                this.ViewModelMain.SkinIndex = 0;

            switch(this.ViewModelMain.SkinIndex)
            {
                case 0: s = ".\\Skins\\BlueBaseSkin.xaml"; this.blueSkinMenuItem.IsChecked = true; this.greenSkinMenuItem.IsChecked = false; this.orangeSkinMenuItem.IsChecked = false; break;
                case 1: s = ".\\Skins\\GreenBaseSkin.xaml"; this.blueSkinMenuItem.IsChecked = false; this.greenSkinMenuItem.IsChecked = true; this.orangeSkinMenuItem.IsChecked = false; break;
                case 2: s = ".\\Skins\\OrangeBaseSkin.xaml"; this.blueSkinMenuItem.IsChecked = false; this.greenSkinMenuItem.IsChecked = false; this.orangeSkinMenuItem.IsChecked = true; break;
            }
            if (s != null)
            {
                // The relative URI is merged into the application resources, so the skin applies
                // to every window using those resources.
                Uri uri = new Uri(s, UriKind.Relative);
                EmailApplication app = Application.Current as EmailApplication;
                app.MergeResourceDictionary( uri);
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            SetUpdateSelection(e.OriginalSource as MenuItem);
        }

        private void AppSettingsView_Click(object sender, RoutedEventArgs e)
        {
            // Each page is created once and kept, so its state survives switching away and back;
            // the other two navigation handlers follow the same pattern.
            if (this.appSettingsView == null)
                this.appSettingsView = new MailboxesListView();

            if (!object.ReferenceEquals(this.current, this.appSettingsView))
            {
                this.current = this.appSettingsView;
                this.appSettingsView.DataContext = this.DataContext;
                this.ContentFrame.Navigate(this.appSettingsView);
                // Recorded so RefreshUIData can restore this page later.
                this.ViewModelMain.DisplayIndex = 1;
            }
        }

        private void FirstPage_Click(object sender, RoutedEventArgs e)
        {
            if (this.accountsView == null)
                this.accountsView = new MailboxesTabView();

            if (!object.ReferenceEquals(this.current, this.accountsView))
            {
                this.current = this.accountsView;
                this.accountsView.DataContext = this.DataContext;
                this.ContentFrame.Navigate(this.accountsView);
                this.ViewModelMain.DisplayIndex = 0;
            }
        }

        private void AccountsView_Click(object sender, RoutedEventArgs e)
        {
            if (this.aboutView == null)
                this.aboutView = new FisheyeView();

            if (!object.ReferenceEquals(this.current, this.aboutView))
            {
                this.current = this.aboutView;
                this.aboutView.DataContext = this.DataContext;
                this.ContentFrame.Navigate(this.aboutView);
                this.ViewModelMain.DisplayIndex = 2;
            }
        }


        string updatePageResult = "";
        private void miCheckForUpdate_Click(object sender, RoutedEventArgs e)
        {
            var w = new InfoDisplayDialog();

            var about = Properties.Resources.AboutWebsiteProduct;
            // Fills the placeholders of the resource template; for edition "Pro" and version "1.2"
            // the version placeholder becomes "Pro (1.2)".
            about = about.Replace("___PRODUCTCATEGURL___", "http://" + Properties.Settings.Default.WebDomainAndAppRoot + "/Products/ProductsListEx.aspx?CategoryID=" +
                Properties.Settings.Default.ProductCategory);

            string p_name, p_version, p_edition;
            Services.MailUtilities.ParseProductInfo(out p_name, out p_version, out p_edition);

            about = about.Replace("___VERSION___", p_edition + " (" + p_version + ")");

            {
                w.WindowTitle = Properties.Resources.UpdateProductWebsite;
                w.AppendBlock = about;
                Action actn = delegate()
                {
                    // Each product field is URL-encoded so spaces and symbols in the name, edition
                    // or version do not break the query string.
                    string produce_name = System.Web.HttpUtility.UrlEncode(p_name);
                    string produce_edition = System.Web.HttpUtility.UrlEncode(p_edition);
                    string produce_ver = System.Web.HttpUtility.UrlEncode(p_version);
                    string url = "http://" + Properties.Settings.Default.WebDomainAndAppRoot +
                        "/Products/ProductUpdateFeedback.aspx?name=" + produce_name +
                        "&version=" + produce_ver +
                        "&edition=" + produce_edition;

                    Services.MailUtilities client = new Services.MailUtilities();

                    try
                    {
                        // Written on the pool thread and read by UpdatePageCompleted; a failed
                        // download leaves it empty, which that callback treats as nothing to show.
                        updatePageResult = client.DownloadText(url);
                    }
                    catch
                    {
                        updatePageResult = "";
                    }
                };

                // HideOnClose stays true until the response is added, and the dialog is passed as
                // the async state so the callback can reach it.
                w.HideOnClose = true;
                actn.BeginInvoke(new AsyncCallback(UpdatePageCompleted), w);

                // ShowDialog blocks this handler while the download runs in the background.
                w.ShowDialog();
            }

        }

        void UpdatePageCompleted(IAsyncResult ar)
        {
            // Runs first on the pool thread; an empty result ends here, before any Dispatcher
            // call.
            if (string.IsNullOrEmpty(updatePageResult)) return;

            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.Invoke(new AsyncCallback(UpdatePageCompleted), new object[] { ar});
                return;
            }

            // The dialog is the state object handed to BeginInvoke; the downloaded text is parsed
            // as a XAML block and appended, and if parsing throws the dialog keeps its current
            // content and its HideOnClose setting.
            var w = ar.AsyncState as InfoDisplayDialog;
            try
            {
                System.Windows.Documents.Block block = Utils.XamlBlockParser.ParseXaml(updatePageResult);
                w.Document.Blocks.Add(block);
                w.HideOnClose = false;
            }
            catch { }
        }

        private void miContactUs_Click(object sender, RoutedEventArgs e)
        {
            // Opens a modal feedback dialog seeded with the feedback XAML resource and given the
            // page URL built from the configured web root.
            var pop = new Website.ReportDialogWindow();
            pop.AppendXamlBlock = Properties.Resources.Feedback;
            pop.ReportUrl = "http://" + Properties.Settings.Default.WebDomainAndAppRoot +
            "/Products/ProductUserInput.aspx?type=feedback";

            pop.ShowDialog();
        }

        private void miSettings_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void miDonate_Click(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
