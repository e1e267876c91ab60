/*
 * Main-window view model for a POP3 mail downloader. It holds the list of mail accounts, the
 * folder where mail is stored, the passphrase lock state and a browser hosted in a separate
 * AppDomain. Account settings move between Items and XML in three ways: LoadSettings and
 * SaveSettings use the application settings, the Open and Save As commands use encrypted files,
 * and RefreshSites adds catalogue entries. Entering a passphrase runs DoPasswordChange, which
 * builds the cipher and sets IsUnlocked, and that starts a background monitor thread. The monitor
 * drops stale connections and relocks after a timeout. CheckMailboxes and OnMailboxCompleted count
 * downloads so the browser opens after the last one. SyncRoot guards itemsStore snapshots shared
 * by the UI, worker and monitor threads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Policy;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GarreLix.Services.AppInfo.Models;
using Microsoft.Win32;
using NS.MVVM;

using GarreLix.Documents.View;
using Pop3Downloader.Services;
using System.Globalization;
using System.Windows.Threading;
using System.Xml;

namespace Pop3Downloader.ViewModels
{
    /// <summary>
    /// Deriving from DependencyObject makes these properties bindable and supplies the Dispatcher
    /// that worker and monitor threads use to get back to the UI thread.
    /// </summary>
    public class MailboxViewModel : DependencyObject
    {
        /// <summary>
        /// Windows wininet call used only by CanCheckConnection. Its boolean result is used as the
        /// "online" test, and the flags written to Description are ignored.
        /// </summary>
        [DllImport("wininet.dll")]
        public static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Replaced by the site service result each time the AddMailbox or RefreshSites worker
        /// runs.
        /// </summary>
        public List<ServiceSite> Sites = null;
        /// <summary>
        /// When set, the AddMailbox and RefreshSites workers copy this culture onto their pool
        /// thread before calling the site service.
        /// </summary>
        public CultureInfo CurrentCulture = null;

        /// <summary>
        /// One host shared by the single-document window from ShowDocument and the console from
        /// ShowDocuments.
        /// </summary>
        public DocumentViewHost DocumentHost = new DocumentViewHost();

        public MailViewerWindow SiteSource = null;

        /// <summary>
        /// Used in both file-dialog filters, and appended to the configuration name in
        /// ConfirmOverWrite to form the file path.
        /// </summary>
        public const string MailboxFileExtension = ".mailboxes";
        /// <summary>
        /// LoadKnownSites looks for this file in the app data folder first and next to the
        /// executable second. SaveSettings writes it back to the app data folder.
        /// </summary>
        public const string KnownSitesFileName = "KnownSites.conf";

        /// <summary>
        /// Guards itemsStore whenever another thread snapshots it or AddMailbox adds to it. It also
        /// serialises the site catalogue work inside AddMailbox.
        /// </summary>
        public object SyncRoot = new object();

        /// <summary>
        /// True while LoadClick runs its dialogs, so SaveSettings does not persist a half-loaded
        /// state.
        /// </summary>
        public bool IsDialogOpen = false;

        /// <summary>
        /// Time of the last unlock, compared by the monitor with AutoClosePassphraseMinutes. It is
        /// null while locked.
        /// </summary>
        internal Nullable<DateTime> activatedAt = null;

        /// <summary>
        /// Set by CheckMailboxes to the number of downloads started. OnMailboxCompleted sets it to
        /// -1 once the batch finishes, so stray completions no longer match.
        /// </summary>
        internal int pendingCount = 0;
        internal int completedCount = 0;

        /// <summary>
        /// Site catalogue client. LocalSitesXml on it is filled by LoadKnownSites and the site
        /// workers, and saved by SaveSettings.
        /// </summary>
        private AppDataClient svc = new AppDataClient();

        /// <summary>
        /// Makes LoadKnownSites do its file work only once per instance, even when no file was
        /// found.
        /// </summary>
        private bool _knownSitesAdjusted = false;
        /// <summary>
        /// Plain passphrase text kept while unlocked. It is cleared on explicit lock, on a failed
        /// load and on monitor timeout.
        /// </summary>
        private string _mainPasswordText = null;
        private XmlDocument _xmlDocument = null;
        /// <summary>
        /// Last store path applied by the RootStorePath setter. It is compared separately from the
        /// dependency property value to decide whether the browser must be discarded.
        /// </summary>
        private string _rootStorePath = null;
        private bool _unlocked = false;
        /// <summary>
        /// True from the moment the Save As dialog returns OK until saving ends. The monitor thread
        /// skips the passphrase timeout during this window.
        /// </summary>
        private bool _saveFileDialog = false;
        /// <summary>
        /// Read and written from the browser domain through RemoteStateProxy.Get and Set. It is
        /// reset to true when RootStorePath discards the browser.
        /// </summary>
        private bool _browserReady = true;
        /// <summary>
        /// Set by MarkReencryptRequested and passed to each account's DecryptStoredPassword.
        /// Configure clears it after a new passphrase has been created.
        /// </summary>
        private bool _allowAccessFromEveryone = false;
        /// <summary>
        /// Consecutive wrong passphrases entered in Configure. It is shown by the wrong-passphrase
        /// dialog and reset to zero by DoPasswordChange.
        /// </summary>
        private int _forceCloseCounter = 0;

        /// <summary>
        /// Separate AppDomain that hosts the BrowserAgent, created on the first StartBrowserThread.
        /// </summary>
        private AppDomain _browserDomain;
        private BrowserAgent _fileBrowser = null;
        /// <summary>
        /// Handed into the browser domain so code there can read and change this model's state
        /// across the domain boundary.
        /// </summary>
        private RemoteStateProxy _browserHost = null;

        /// <summary>
        /// Staging list filled by the RefreshSites worker, then read and set to null by
        /// OnSitesLoaded.
        /// </summary>
        private List<ServiceSite> _serviceSitesCollection;

        private DocumentWindow _documentViewWindow = null;
        private GarreLix.Documents.View.MainWindow _mboxConsole = null;

        /// <summary>
        /// Monitor flags. _timerStop asks the loop to exit. _timerChecking covers the gap between
        /// Start and the thread setting _timerRunning. _timerThreadStop makes StopMonitorIfIdle
        /// request a stop only once per run.
        /// </summary>
        private Thread _timerThread;
        private bool _timerStop = false;
        private bool _timerChecking = false;
        private bool _timerThreadStop = false;
        private bool _timerRunning = false;

        #region Properties

        /// <summary>
        /// Lazily builds APPDATA plus "\GarreLix\Pop3Downloader", creates it if missing and caches
        /// it. The setter overrides the cache. For example, APPDATA "C:\Data\" trims to "C:\Data"
        /// and becomes "C:\Data\GarreLix\Pop3Downloader".
        /// </summary>
        internal static string AppDataDirectory
        {
            get
            {
                if (_dataDirectoryPath == null)
                {
                    string appdata = Environment.GetEnvironmentVariable("APPDATA");
                    // Trimming the trailing backslash prevents a doubled separator when the suffix
                    // is appended.
                    _dataDirectoryPath = appdata.TrimEnd('\\');
                    _dataDirectoryPath += "\\GarreLix\\" + "Pop3Downloader";

                    if (!Directory.Exists(_dataDirectoryPath))
                        EnsureDirectory(_dataDirectoryPath);
                }

                return _dataDirectoryPath;
            }
            set
            {
                _dataDirectoryPath = value;
            }
        }
        /// <summary>
        /// Rebuilds the path one backslash-separated segment at a time and creates missing
        /// segments. Once one segment is missing, every deeper one is created without checking. For
        /// "C:\A\B" the array is ["C:","A","B"], so it checks "C:\A" and then "C:\A\B". The first
        /// segment is never created, and forward slashes stay inside a segment.
        /// </summary>
        internal static void EnsureDirectory(string dir)
        {
            string[] arr = dir.Split('\\');

            var path = arr[0];
            var nextCreate = false;

            for (int i = 1; i < arr.Length; i++)
            {
                path += "\\" + arr[i];

                if (nextCreate || !Directory.Exists(path))
                {
                    nextCreate = true;

                    Directory.CreateDirectory(path);
                }
            }
        }

        private static string _dataDirectoryPath = null;

        internal static string ApplicationDirectory
        {
            get
            {
                if (_entryPath == null)
                {
                    //get executing entry path 
                    string entryPath = Assembly.GetEntryAssembly().CodeBase.Substring("file:///".Length);

                    var index = entryPath.LastIndexOf('/');

                    _entryPath = entryPath.Substring(0, index).Replace("/", "\\");
                }
                return _entryPath;
            }
        }
        private static string _entryPath = null;

        #endregion

        /// <summary>
        /// The window is held through a WeakReference so this model does not keep it alive. The
        /// getter returns null if no window was set or it has been collected.
        /// </summary>
        public MainWindow OwnerWindow
        {
            get
            {
                return _mainWindow != null ? _mainWindow.Target as MainWindow : null;
            }
            set
            {
                _mainWindow = new WeakReference(value);
            }
        }
        private WeakReference _mainWindow = null;

        /// <summary>
        /// Initializes a new instance of the MailboxViewModel class.
        /// </summary>
        public MailboxViewModel(MainWindow main)
        {
            // Subscribing here means every account added later, from settings, files or site
            // refresh, gets its Settings pointed back at this model.
            this.OwnerWindow = main;

            this.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnItemsChanged);

            // Assigning through the property setter also syncs the dependency property with the
            // stored setting.
            RememberMailboxes = Properties.Settings.Default.RememberMailboxes;
        }

        #region startup-load

        /// <summary>
        /// Loads the last session document object settings
        /// </summary>
        public void LoadSettings()
        {
            // The stored document is cached in _xmlDocument and parsed at once.
            // LoadXmlConfiguration expects it to have a root element.
            _xmlDocument = Properties.Settings.Default.MailboxesDocument;

            LoadXmlConfiguration(_xmlDocument);
        }

        /// <summary>
        /// Builds one MailAccountViewModel per "mailbox" child and then replaces Items with them
        /// sorted by Title. The root attributes are optional; a missing one leaves the current
        /// RootStorePath or PassphraseHash unchanged.
        /// </summary>
        private void LoadXmlConfiguration(XmlDocument xmlDocument)
        {
            XmlAttribute attr = xmlDocument.DocumentElement.Attributes["root_store_path"];

            if (attr != null)
                RootStorePath = attr.Value;

            attr = xmlDocument.DocumentElement.Attributes["passphrase_hash"];
            if (attr != null)
                PassphraseHash = attr.Value;

            var mboxes = xmlDocument.DocumentElement.SelectNodes("mailbox");
            List<MailAccountViewModel> newItems = new List<MailAccountViewModel>();
            MailAccountViewModel mbv;

            foreach (XmlNode node in mboxes)
            {
                mbv = new MailAccountViewModel();
                // Settings is assigned before LoadFromXml so the account can reach this model
                // while loading.
                mbv.Settings = this;

                newItems.Add(mbv);

                mbv.LoadFromXml(node);
            }

            // Items is cleared only after every node has parsed, so an exception while parsing
            // leaves the old accounts in place.
            Items.Clear();

            foreach (var item in newItems.OrderBy((d) => d.Title))
            {
                mbv = item;

                // Well-known entries are skipped by CheckMailboxes. Once one has a user name and
                // an encrypted password, it is turned into an ordinary account so it is
                // downloaded.
                if (mbv.IsWellKnownSite && !String.IsNullOrEmpty(mbv.UserName) && !String.IsNullOrEmpty(mbv.EncryptedPassword))
                    mbv.IsWellKnownSite = false;

                Items.Add(mbv);
            }

        }

        /// <summary>
        /// Fills svc.LocalSitesXml from the app data cache if every site in it has at least one
        /// setting. Otherwise it uses the copy beside the executable, if that exists. If neither
        /// applies, the previous LocalSitesXml stays.
        /// </summary>
        private void LoadKnownSites()
        {
            if (_knownSitesAdjusted)
                return;

            var dirDataPath = AppDataDirectory;

            string confFilePath = dirDataPath.TrimEnd('\\') + "\\" + KnownSitesFileName;

            bool needCopy = true;

            if (File.Exists(confFilePath))
            {
                svc.LocalSitesXml = new XmlDocument();
                // With a null XmlResolver, Load does not fetch external resources referenced by
                // the file.
                svc.LocalSitesXml.XmlResolver = null;
                svc.LocalSitesXml.Load(confFilePath);

                var settings = svc.LocalSitesXml.DocumentElement.SelectNodes("site");

                SiteCacheEntry sites = new SiteCacheEntry();
                sites.Sites = new List<ServiceSite>();

                bool ok = true;

                foreach (XmlNode node in settings)
                {
                    ServiceSite site = new ServiceSite();
                    site.Deserialize(node);
                    sites.Sites.Add(site);

                    // A single site with no settings rejects the whole cache, and the loop stops
                    // at that site.
                    if (site.SiteSettings.Count == 0) //something is wrong!!
                    {
                        ok = false;
                        break;
                    }
                }


                if (ok)
                    needCopy = false;
            }

            if (needCopy)
            {
                var entryPath = ApplicationDirectory;

                string fPath = entryPath.TrimEnd('\\') + "\\" + KnownSitesFileName;

                if (File.Exists(fPath))
                {
                    svc.LocalSitesXml = new XmlDocument();
                    svc.LocalSitesXml.XmlResolver = null;
                    svc.LocalSitesXml.Load(fPath);
                }
            }

            // Set even when no file was loaded, so later calls return at once.
            _knownSitesAdjusted = true;
        }

        /// <summary>
        /// Save current session configuration to a document
        /// </summary>
        public void SaveSettings()
        {
            // Skipped while LoadClick has its dialogs open. When unlocked, the hash is recomputed
            // from the current passphrase before saving. The site cache file is written only when
            // a cache exists and the service is not in offline mode.
            if (IsDialogOpen)
                return;

            if (IsUnlocked)
                PassphraseHash = ComputePassphraseHash(_mainPasswordText);

            _xmlDocument = BuildSettingsDocument();

            Properties.Settings.Default.MailboxesDocument = _xmlDocument;

            if (svc.LocalSitesXml != null && !svc.UseOfflineData)
            {
                string confFilePath = AppDataDirectory.TrimEnd('\\') + "\\" + KnownSitesFileName;
                svc.LocalSitesXml.Save(confFilePath);
            }
        }

        /// <summary>
        /// Build a save XmlDocument with the current session informations
        /// </summary>
        private XmlDocument BuildSettingsDocument()
        {
            // Produces a "mailboxes" root carrying root_store_path and passphrase_hash, plus one
            // "mailbox" child per Items entry in current order, each filled by SaveToXml.
            XmlDocument xmlDocument = new XmlDocument();

            xmlDocument.LoadXml("<mailboxes></mailboxes>");

            XmlAttribute attr = xmlDocument.CreateAttribute("root_store_path");
            attr.Value = RootStorePath;

            xmlDocument.DocumentElement.Attributes.Append(attr);

            // The passphrase_hash attribute is created only when a hash exists.
            if (PassphraseHash != null)
            {
                attr = xmlDocument.CreateAttribute("passphrase_hash");
                attr.Value = PassphraseHash;
            }

            xmlDocument.DocumentElement.Attributes.Append(attr);

            XmlNode node;

            foreach (MailAccountViewModel mbv in this.Items)
            {
                node = xmlDocument.CreateElement("mailbox");

                mbv.SaveToXml(node);

                xmlDocument.DocumentElement.AppendChild(node);
            }

            return xmlDocument;
        }
        #endregion

        #region Cryptography properties

        /// <summary>
        /// Rijndael cryptographycal service provider
        /// </summary>
        public RijndaelManaged Cipher
        {
            // Returns the provider only while unlocked, so LoadEncrypted and SaveEncrypted receive
            // null when the model is locked.
            get
            {
                if (!IsUnlocked)
                    return null;
                else
                    return _rijndaelManagedProvider;
            }
            set
            {
                _rijndaelManagedProvider = value;
            }
        }
        private RijndaelManaged _rijndaelManagedProvider = null;

        /// <summary>
        /// Derives the cipher from _mainPasswordText, so the text must be set before this runs.
        /// </summary>
        internal void InitializeCipher()
        {
            _rijndaelManagedProvider = MailboxCrypto.InitializeCipher(_mainPasswordText);
        }

        /// <summary>
        /// Stored one-way hash of the passphrase. Every assignment updates HasPassphrase, which is
        /// true for any non-empty value.
        /// </summary>
        internal string PassphraseHash
        {
            get
            {
                return _mainPassphrase_value;
            }
            set
            {
                _mainPassphrase_value = value;

                HasPassphrase = !String.IsNullOrEmpty(value);
            }
        }
        private string _mainPassphrase_value = null;

        #endregion

        public string Title
        {
            get
            {
                return Pop3Downloader.Properties.Resources.MainWindowTitle;
            }
            // The setter discards any value assigned to it.
            set
            {
            }
        }

        #region Properties

        /// <summary>
        /// represents the path where the mail store is downloaded
        /// </summary>
        public string RootStorePath
        {
            // The setter writes the dependency property only on change and rechecks
            // IsDirectoryAvailable on disk every time. When the path differs from the last one
            // applied, it exits the browser so the next start opens a fresh one for the new
            // folder. SetValue re-enters this setter through the change callback; the inner pass
            // does the browser reset, and the outer pass then finds equal values.
            get
            {
                return (string)GetValue(RootStorePathProperty);
            }
            set
            {
                if (RootStorePath != value)
                    SetValue(RootStorePathProperty, value);

                if (Directory.Exists(value))
                    IsDirectoryAvailable = true;
                else
                    IsDirectoryAvailable = false;

                if (_rootStorePath != value)
                {
                    _rootStorePath = value;
                    if (_fileBrowser != null)
                    {
                        _fileBrowser.Exit();
                        _fileBrowser = null;
                        _browserHost = null;

                        _browserReady = true;
                    }
                }
            }
        }

        public bool IsDirectoryAvailable
        {
            // Gates the Open, Save As, Add, Check and Start actions. It is recomputed by the
            // RootStorePath setter.
            get
            {
                return (bool)GetValue(IsDirectoryAvailableProperty);
            }
            set
            {
                if (IsDirectoryAvailable != value) SetValue(IsDirectoryAvailableProperty, value);
            }
        }

        /// <summary>
        /// List row height; the dependency property defaults to 22.
        /// </summary>
        public double ItemHeight
        {
            get
            {
                return (double)GetValue(ItemHeightProperty);
            }
            set
            {
                SetValue(ItemHeightProperty, value);
            }
        }

        public bool RememberMailboxes
        {
            // Also copied into the RememberMailboxes application setting, written only when it
            // differs.
            get
            {
                return (bool)GetValue(RememberMailboxesProperty);
            }
            set
            {
                if (RememberMailboxes != value) SetValue(RememberMailboxesProperty, value);

                if (Properties.Settings.Default.RememberMailboxes != value)
                    Properties.Settings.Default.RememberMailboxes = value;
            }
        }

        public bool RefreshRequested
        {
            // AddMailbox sets this false and then true, so bound listeners see a fresh change even
            // if it was already true.
            get
            {
                return (bool)GetValue(RefreshRequestedProperty);
            }
            set
            {
                SetValue(RefreshRequestedProperty, value);
            }
        }

        /// <summary>
        /// represents ability to use encryption
        /// </summary>
        public bool IsUnlocked
        {
            // Setting true stamps activatedAt and starts the monitor thread. Setting false clears
            // the stamp and stops the monitor if no account is connected. _unlocked mirrors the
            // value for the monitor thread, which reads that field instead of the dependency
            // property.
            get
            {
                return (bool)GetValue(IsUnlockedProperty);
            }
            set
            {
                if (IsUnlocked != value) SetValue(IsUnlockedProperty, value);

                _unlocked = value;

                if (value)
                {
                    activatedAt = DateTime.Now;

                    StartMonitor(null);
                }
                else
                {
                    activatedAt = null;

                    StopMonitorIfIdle();
                }
            }
        }

        public bool IsLocked
        {
            // RefreshSites and StartBrowser set this false while work is in progress.
            // OnSitesLoaded and MarkBrowserIdle set it true. Setting it true also forces
            // IsUnlocked false. It defaults to true.
            get
            {
                return (bool)GetValue(IsLockedProperty);
            }
            set
            {
                if (IsLocked != value) SetValue(IsLockedProperty, value);

                if (value)
                    IsUnlocked = false;
            }
        }

        /// <summary>
        /// Represents passphrase's one way encription store state
        /// </summary>
        public bool HasPassphrase
        {
            get
            {
                // Set through the PassphraseHash setter. It decides ClearAllowed and whether
                // Configure creates a new passphrase or validates the existing one.
                return (bool)GetValue(HasPassphraseProperty);
            }
            set
            {
                SetValue(HasPassphraseProperty, value);
            }
        }

        /// <summary>
        /// Reprezents the cursor of the main window 
        /// </summary>
        public Cursor WaitCursor
        {
            get
            {
                // Defaults to the arrow cursor.
                return (Cursor)GetValue(WaitCursorProperty);
            }
            set
            {
                SetValue(WaitCursorProperty, value);
            }
        }
        #endregion

        #region mailboxes collection

        /// <summary>
        /// Backing store, created through the Items getter in the constructor. AddMailbox, IsIdle
        /// and the monitor read this field directly under SyncRoot.
        /// </summary>
        public ObservableCollection<MailAccountViewModel> itemsStore = null;

        public ObservableCollection<MailAccountViewModel> Items
        {
            // Created on first read. The setter swaps the store without moving the
            // CollectionChanged handler to the new collection.
            get
            {
                if (itemsStore == null)
                    itemsStore = new ObservableCollection<MailAccountViewModel>();

                return itemsStore;
            }
            set
            {
                itemsStore = value;
            }
        }

        /// <summary>
        /// sets this mailbox to the owner of each account
        /// </summary>
        public void OnItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only added items are handled; removals and resets leave Settings untouched.
            if (e.NewItems != null)
                foreach (MailAccountViewModel mbv in e.NewItems)
                    mbv.Settings = this;
        }

        #endregion

        private ICommand _LoadConfigurationFile = null;
        /// <summary>
        /// Represents a load command
        /// </summary>
        public ICommand OpenCommand
        {
            get
            {
                return _LoadConfigurationFile ?? new RelayCommand(LoadClick, LoadClickAllowed);
            }
        }

        private void LoadClick()
        {
            // Any current unlock is dropped first, clearing the passphrase and account passwords.
            // After a file and passphrase are chosen, the passphrase builds the cipher and the
            // file is decrypted. On success, remembered passwords are decrypted and the stored
            // hash is updated. On failure, the passphrase is dropped and the model locks again.
            if (IsUnlocked)
            {
                _mainPasswordText = null;

                foreach (MailAccountViewModel mbv in Items)
                    mbv.ClearPassword();

                IsUnlocked = false;
            }

            IsDialogOpen = true;

            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();

            dlg.Filter = String.Format(Pop3Downloader.Properties.Resources.MailboxFilesFilter, "*" + MailboxFileExtension, "*" + MailboxFileExtension);

            dlg.Multiselect = false;
            // Starts in the store folder when it exists, otherwise in the user's documents folder.
            dlg.InitialDirectory = IsDirectoryAvailable ? RootStorePath : Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            var dialogResult = dlg.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                LoadMasterKeyDialog passphraseDialog = new LoadMasterKeyDialog();
                bool? passphraseOK = passphraseDialog.ShowDialog();

                if (passphraseOK == true)
                {
                    string pass = passphraseDialog.MasterKey;
                    var hashed = ComputePassphraseHash(pass);

                    _mainPasswordText = pass;
                    // Must run before loading because LoadEncryptedProcedure reads Cipher, which
                    // is null while locked. It also decrypts the passwords of the accounts present
                    // before the load.
                    DoPasswordChange();

                    //decript file with rijndael and try to load
                    if (LoadEncryptedProcedure(dlg.FileName))
                    {
                        // Loading replaced Items, so decryption runs again for the newly loaded
                        // accounts.
                        foreach (MailAccountViewModel mbv in Items)
                        {
                            if (mbv.RememberPassword)
                            {
                                mbv.DecryptStoredPassword(_allowAccessFromEveryone);
                            }
                        }

                        IsDialogOpen = false;

                        // The stored hash takes on the passphrase that just opened the file.
                        if (hashed != PassphraseHash)
                            PassphraseHash = hashed;
                    }
                    else
                    {
                        _mainPasswordText = null;
                        IsUnlocked = false;
                    }
                }
            }

            IsDialogOpen = false;
        }

        private bool LoadEncryptedProcedure(string _fileName)
        {
            // Decrypts with the current cipher and applies the XML. Any exception, such as a wrong
            // key or an unreadable file, shows the wrong-passphrase dialog and returns false. If
            // the loaded file carried no hash, one is computed from the current passphrase.
            try
            {
                XmlDocument xmlDocument = MailboxCrypto.LoadEncrypted(Cipher, _fileName);

                LoadXmlConfiguration(xmlDocument);

                if (!HasPassphrase)
                    PassphraseHash = ComputePassphraseHash(_mainPasswordText);

                return true;
            }
            catch
            {
                WrongPassphraseDialog wrongPassphraseDialog = new WrongPassphraseDialog();
                wrongPassphraseDialog.ShowDialog();

                return false;
            }
        }

        private bool LoadClickAllowed()
        {
            // Opening a file replaces Items, so it is allowed only when the store folder exists
            // and no account is connected.
            return IsDirectoryAvailable && IsIdle;
        }

        private ICommand _SaveConfigurationFile = null;
        /// <summary>
        /// Represents a save command
        /// </summary>
        public ICommand SaveAsCommand
        {
            get
            {
                return _SaveConfigurationFile ?? new RelayCommand(SaveClick, SaveClickAllowed);
            }
        }

        private void SaveClick()
        {
            // If locked, the entered passphrase must match the stored hash before saving; a
            // mismatch or a cancel skips saving without a message. If unlocked, it saves directly.
            // _saveFileDialog is held true during this so the monitor does not relock mid-save.
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();

            dlg.OverwritePrompt = true;
            dlg.CheckFileExists = false;
            dlg.Filter = String.Format(Pop3Downloader.Properties.Resources.MailboxFilesFilter, "*" + MailboxFileExtension, "*" + MailboxFileExtension);

            dlg.InitialDirectory = IsDirectoryAvailable ? RootStorePath : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dlg.AddExtension = true;

            var dialogResult = dlg.ShowDialog();

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                _saveFileDialog = true;

                if (!IsUnlocked)
                {
                    LoadMasterKeyDialog passphraseDialog = new LoadMasterKeyDialog();
                    bool? passphraseOK = passphraseDialog.ShowDialog();

                    if (passphraseOK == true)
                    {
                        string pass = passphraseDialog.MasterKey;
                        var hashed = ComputePassphraseHash(pass);

                        if (MailboxCrypto.MatchesPassphraseHash(pass, PassphraseHash))
                        {
                            _mainPasswordText = pass;
                            PassphraseHash = hashed;
                            DoPasswordChange();

                            SaveEncryptedProcedure(dlg.FileName);
                        }
                    }
                }
                else
                    SaveEncryptedProcedure(dlg.FileName);

                _saveFileDialog = false;
            }
        }

        private void SaveEncryptedProcedure(string _fileName)
        {
            // Serialises the current state and encrypts it into the chosen file with the current
            // Cipher.
            XmlDocument xmlDocument = BuildSettingsDocument();

            MailboxCrypto.SaveEncrypted(Cipher, xmlDocument, _fileName);
        }

        private bool SaveClickAllowed()
        {
            return IsDirectoryAvailable;
        }

        private ICommand _LoadConfiguration = null;
        /// <summary>
        /// Represents the command that loads a named configuration from the store path
        /// </summary>
        public ICommand LoadConfigCommand
        {
            get
            {
                // The command is cached on first use and takes the configuration name as its
                // parameter.
                return _LoadConfiguration ?? (_LoadConfiguration = new RelayCommand<string>(ConfirmOverWrite, ConfirmOverWriteAllowed));
            }
        }

        private void ConfirmOverWrite(string config)
        {
            // For a store "D:\Mail\" and config "work", the file is "D:\Mail\work.mailboxes".
            // Unlike LoadClick, this path does not drop the current unlock before asking for the
            // passphrase.
            string fileName = RootStorePath.TrimEnd('\\') + "\\" + config + MailboxFileExtension;

            LoadMasterKeyDialog passphraseDialog = new LoadMasterKeyDialog();
            bool? passphraseOK = passphraseDialog.ShowDialog();

            if (passphraseOK == true)
            {
                string pass = passphraseDialog.MasterKey;
                var hashed = ComputePassphraseHash(pass);

                _mainPasswordText = pass;
                DoPasswordChange();

                //decript file with rijndael and try to load
                if (LoadEncryptedProcedure(fileName))
                {
                    foreach (MailAccountViewModel mbv in Items)
                    {
                        if (mbv.RememberPassword)
                        {
                            mbv.DecryptStoredPassword(_allowAccessFromEveryone);
                        }
                    }

                    IsDialogOpen = false;

                    if (hashed != PassphraseHash)
                        PassphraseHash = hashed;
                }
                else
                {
                    _mainPasswordText = null;
                    IsUnlocked = false;
                }
            }
        }

        private bool ConfirmOverWriteAllowed(string config)
        {
            // Same rule as the Open command: the store folder must exist and no account may be
            // connected.
            return LoadClickAllowed();
        }

        private ICommand _AddAccount = null;
        /// <summary>
        /// Represents the add command
        /// </summary>
        public ICommand AddCommand
        {
            get { return _AddAccount ?? new RelayCommand(AddMailbox); }
            set { _AddAccount = value; }
        }
        /// <summary>
        /// With a store folder, a blank account is added at once and a pool thread refreshes the
        /// site catalogue while that account shows IsFetching. Without a folder, RefreshRequested
        /// is pulsed instead.
        /// </summary>
        public void AddMailbox()
        {
            if (IsDirectoryAvailable)
            {
                MailAccountViewModel mbv = new MailAccountViewModel();

                // Locked because IsIdle and the monitor thread snapshot itemsStore from other
                // threads.
                lock (SyncRoot)
                    this.itemsStore.Add(mbv);

                Action<MailAccountViewModel> actionImpl = new Action<MailAccountViewModel>((m) =>
                {
                    m.IsFetching = true;

                    // The whole catalogue step runs under SyncRoot, so concurrent adds do not
                    // interleave their updates to Sites and LocalSitesXml.
                    lock (SyncRoot)
                    {
                        LoadKnownSites();

                        if (CurrentCulture != null)
                        {
                            Thread.CurrentThread.CurrentCulture = CurrentCulture;
                            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
                        }

                        Sites = svc.GetSites();

                        List<ServiceSiteSettings> settings = svc.GetSiteSettings();

                        if (settings != null)
                        {
                            foreach (var ss in settings)
                            {
                                // Each setting is attached to the site with a matching ID unless
                                // that site already holds a setting with the same ID. This way
                                // repeated loads do not add duplicates.
                                var site = Sites.Where((d) => d.ID == ss.SiteID).SingleOrDefault();

                                var exists = site.SiteSettings.Where((d) => d.ID == ss.ID).Any();
                                if (!exists)
                                {
                                    ss.SiteRef = site;

                                    site.SiteSettings.Add(ss);
                                }
                            }
                        }

                        // In offline mode, the cached XML stays as loaded from disk rather than
                        // being rebuilt from Sites.
                        if (Sites != null && !svc.UseOfflineData)
                        {
                            svc.LocalSitesXml = new XmlDocument();
                            svc.LocalSitesXml.LoadXml("<accountconfig />");

                            foreach (var site in Sites)
                                site.Serialize(svc.LocalSitesXml.DocumentElement);
                        }
                    }

                    m.IsFetching = false;
                });

                // Delegate BeginInvoke runs the work on a thread-pool thread, with no completion
                // callback.
                actionImpl.BeginInvoke(mbv, null, null);
            }
            else
            {
                if (RefreshRequested)
                    RefreshRequested = false;

                RefreshRequested = true;
            }
        }

        private ICommand _BrowseDataStore = null;
        /// <summary>
        /// Represents the path finder command
        /// </summary>
        public ICommand BrowseCommand
        {
            get { return _BrowseDataStore ?? new RelayCommand(SelectRootStorePath); }
            set { _BrowseDataStore = value; }
        }
        public void SelectRootStorePath()
        {
            // Starts the dialog at the current store folder, or at the user profile if the folder
            // is empty or missing. The choice is assigned through RootStorePath so availability
            // and the browser reset follow.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            dialog.ShowNewFolderButton = true;
            dialog.Description = Pop3Downloader.Properties.Resources.SelectStoreFolderDescription;


            if (String.IsNullOrEmpty(RootStorePath) || !Directory.Exists(RootStorePath))
                dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            else
                dialog.SelectedPath = RootStorePath;


            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                RootStorePath = dialog.SelectedPath;
            }
        }

        private ICommand _CancelRefresh;
        /// <summary>
        /// Represents the cancel command that can stop mail downloading process
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _CancelRefresh ?? (_CancelRefresh = new RelayCommand(Cancel, CanCancel)); }
        }
        public bool CanCancel()
        {
            // True as soon as any account is fetching; an empty list gives false.
            foreach (MailAccountViewModel mbv in Items)
            {
                if (mbv.IsFetching == true) return true;
            }
            return false;
        }
        public void Cancel()
        {
            foreach (MailAccountViewModel mbv in Items)
            {
                mbv.Cancel();
            }
        }

        private ICommand _RefreshMailboxes;
        /// <summary>
        /// Represents the refresh command that will initiate mail downloading process
        /// </summary>
        public ICommand CheckConnectionCommand
        {
            get
            {
                return _RefreshMailboxes ?? (_RefreshMailboxes = new RelayCommand(CheckMailboxes, CanCheckConnection));
            }
        }
        public bool CanCheckConnection()
        {
            // Requires the store folder, at least one account not fetching and a connected result
            // from wininet. With no accounts it returns false.
            if (!IsDirectoryAvailable)
                return false;

            int flags;

            foreach (MailAccountViewModel mbv in Items)
            {
                if (mbv.IsFetching == false)
                {
                    return InternetGetConnectedState(out flags, 0);
                }
            }
            return false;
        }
        public void CheckMailboxes()
        {
            // Only user accounts count, not well-known catalogue placeholders. For example, three
            // accounts with one well-known gives pendingCount 2, and two downloads start.
            pendingCount = Items.Where((d) => !d.IsWellKnownSite).Count();
            completedCount = 0;

            foreach (MailAccountViewModel mbv in Items)
            {
                if (!mbv.IsWellKnownSite)
                    mbv.Download();
            }
        }

        internal void OnMailboxCompleted()
        {
            // Each finished download adds one. With pendingCount 2, the first completion makes 1
            // and the second makes 2, which starts the browser if none exists. The counters are
            // then reset.
            completedCount++;

            if (pendingCount == completedCount)
            {
                if (_fileBrowser == null)
                    StartBrowser();

                pendingCount = -1;
                completedCount = 0;
            }
        }

        private ICommand _LaunchBrowser;
        /// <summary>
        /// Represents the launch browser command
        /// </summary>
        public ICommand StartCommand
        {
            get { return _LaunchBrowser ?? (_LaunchBrowser = new RelayCommand(StartBrowser, CanStart)); }
        }
        public bool CanStart()
        {
            // Allowed with a store folder and either no browser yet, or a browser that is not busy
            // while IsLocked is true.
            return IsDirectoryAvailable && (_fileBrowser == null || (!_fileBrowser._bIsBusy && IsLocked));
        }
        /// <summary>
        /// The first call collects each account's MailboxDir and starts a background STA thread
        /// that carries the current culture and the store path. Later calls reopen the existing
        /// browser with null path and folders, and without the idle callback.
        /// </summary>
        public void StartBrowser()
        {
            if (_fileBrowser == null)
            {
                IsLocked = false;

                List<String> domains = new List<String>();

                foreach (MailAccountViewModel mbv in Items)
                {
                    if (!String.IsNullOrEmpty(mbv.MailboxDir))
                        domains.Add(mbv.MailboxDir);
                }

                ParameterizedThreadStart threadStart = new ParameterizedThreadStart(StartBrowserThread);

                Thread thread = new Thread(threadStart);

                thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
                thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;


                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;

                thread.Start(new Tuple<string, List<String>>(RootStorePath, domains));
            }
            else
                _fileBrowser.Open(null, null,
                      _browserHost.Get,
                      _browserHost.Set,
                      null);
        }

        private void StartBrowserThread(object objectParams)
        {
            // Creates the proxy and an AppDomain that shares this domain's base directory and
            // evidence, then creates a BrowserAgent there and unwraps it. The delegates passed to
            // Open point at proxy methods, so calls from the browser domain come back into this
            // domain by reference.
            Tuple<string, List<String>> parms = objectParams as Tuple<string, List<String>>;

            if (_browserHost == null)
                _browserHost = new RemoteStateProxy(this);

            if (_fileBrowser == null)
            {
                AppDomainSetup domainSetup = new AppDomainSetup();
                domainSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;

                Evidence evidence = AppDomain.CurrentDomain.Evidence;

                _browserDomain = AppDomain.CreateDomain("browser-domain", evidence, domainSetup);
                _fileBrowser = _browserDomain.CreateInstanceAndUnwrap(
                    Assembly.GetExecutingAssembly().FullName,
                    typeof(BrowserAgent).FullName) as BrowserAgent;
            }

            _fileBrowser.Open(parms.Item1, parms.Item2.ToArray(),
                 _browserHost.Get,
                 _browserHost.Set,
                 _browserHost.MarkBrowserIdle);
        }

        private ICommand _UseEncryption = null;
        /// <summary>
        /// Represesnts the UseEncryption command
        /// </summary>
        public ICommand ConfigureCommand
        {
            get { return _UseEncryption ?? new RelayCommand(Configure); }
            set { _UseEncryption = value; }
        }

        public void MarkReencryptRequested()
        {
            // The flag reaches DecryptStoredPassword on later decrypts until Configure clears it
            // after creating a new passphrase.
            _allowAccessFromEveryone = true;
        }

        /// <summary>
        /// Current Passphrase Encryption Procedure
        /// </summary>
        public void Configure()
        {
            // Acts as a toggle. When unlocked, it locks. When locked with no stored hash, it
            // creates a passphrase, stores its hash and unlocks. With a hash, the entry must match
            // it; a mismatch shows the wrong-passphrase dialog with the failure count, keeps the
            // model locked and increments the count.
            if (!IsUnlocked)
            {
                if (!HasPassphrase)
                {
                    MasterKeyDialog passphraseDialog = new MasterKeyDialog();
                    passphraseDialog.DataContext = this;

                    bool? passphraseOK = passphraseDialog.ShowDialog();

                    if (passphraseOK == true)
                    {
                        _mainPasswordText = passphraseDialog.MasterKey;

                        PassphraseHash = ComputePassphraseHash(_mainPasswordText);

                        DoPasswordChange();
                    }
                    else
                        IsUnlocked = false;

                    if (_allowAccessFromEveryone)
                        _allowAccessFromEveryone = false;
                }
                else    //validate encrypted phrase
                {
                    LoadMasterKeyDialog passphraseDialog = new LoadMasterKeyDialog();
                    bool? passphraseOK = passphraseDialog.ShowDialog();

                    if (passphraseOK == true)
                    {
                        string pass = passphraseDialog.MasterKey;
                        var hashed = ComputePassphraseHash(pass);

                        if (MailboxCrypto.MatchesPassphraseHash(pass, PassphraseHash))
                        {
                            _mainPasswordText = pass;
                            PassphraseHash = hashed;
                            DoPasswordChange();
                        }
                        else
                        {
                            WrongPassphraseDialog wrongPassphraseDialog = new WrongPassphraseDialog();
                            wrongPassphraseDialog._Counter = _forceCloseCounter;
                            wrongPassphraseDialog.ShowDialog();

                            IsUnlocked = false;

                            _forceCloseCounter++;
                        }
                    }
                    else
                        IsUnlocked = false;
                }
            }
            else
                IsUnlocked = false;
        }

        private void DoPasswordChange()
        {
            // The cipher must be built before IsUnlocked becomes true, because the Cipher getter
            // and the decrypts below read it.
            InitializeCipher();
            IsUnlocked = true;

            _forceCloseCounter = 0;

            foreach (MailAccountViewModel mbv in Items)
            {
                if (mbv.RememberPassword)
                {
                    mbv.DecryptStoredPassword(_allowAccessFromEveryone);
                }
            }
        }


        private ICommand _Settings = null;
        /// <summary>
        /// Represents the settings command
        /// </summary>
        public ICommand SettingsCommand
        {
            get { return _Settings ?? new RelayCommand(ShowSettings); }
            set { _Settings = value; }
        }
        private void ShowSettings()
        {
            // When the dialog returns OK with a different passphrase, the hash and cipher are
            // rebuilt. IsUnlocked is left as it was, and account passwords are not re-decrypted
            // here.
            SettingsDialog settingsDialog = new SettingsDialog();
            settingsDialog.Model = this;
            settingsDialog.DataContext = this;

            bool? settingsOK = settingsDialog.ShowDialog();

            if (settingsOK == true && _mainPasswordText != settingsDialog.MasterKey)
            {
                _mainPasswordText = settingsDialog.MasterKey;
                PassphraseHash = ComputePassphraseHash(_mainPasswordText);

                InitializeCipher();
            }
        }


        /// <summary>
        /// Delegates to MailboxCrypto. The result is what PassphraseHash stores and what gets
        /// written into the settings XML.
        /// </summary>
        public String ComputePassphraseHash(string _passphrase_text)
        {
            return MailboxCrypto.ComputePassphraseHash(_passphrase_text);
        }
        private ICommand _mainWindowPresetClick;
        /// <summary>
        /// Represents the command that shows a document
        /// </summary>
        public ICommand ShowDocumentCommand
        {
            get { return _mainWindowPresetClick ?? (_mainWindowPresetClick = new RelayCommand<String>(ShowDocument)); }
        }
        /// <summary>
        /// The viewer window is created once, using the shared host and the owner's
        /// MainBackgroundBrush resource. Each call applies the ZoomFactor setting, parsed with the
        /// current culture, before opening the given name.
        /// </summary>
        internal void ShowDocument(string __configName)
        {

            if (_documentViewWindow == null)
            {
                _documentViewWindow = new DocumentWindow();
                _documentViewWindow.Host = DocumentHost;

                var resource = OwnerWindow.FindResource("MainBackgroundBrush") as Brush;

                if (resource != null)
                    _documentViewWindow._bckground = resource;
            }

            // Double.Parse throws if the stored zoom text does not parse in the current culture,
            // for example "1.5" under a comma-decimal culture.
            double factor = Double.Parse(Pop3Downloader.Properties.Settings.Default.ZoomFactor);

            _documentViewWindow._zmContent.Factor = factor;

            _documentViewWindow.Show();
            _documentViewWindow.OpenAttachmentBackrand(__configName);
            _documentViewWindow.Focus();
        }

        internal void ShowDocuments()
        {
            // The console is created once with the shared host, then shown, restored if minimized,
            // and focused.
            if (_mboxConsole == null)
            {
                _mboxConsole = new GarreLix.Documents.View.MainWindow(DocumentHost);
            }

            _mboxConsole.Show();

            if (_mboxConsole.WindowState == WindowState.Minimized)
                _mboxConsole.WindowState = WindowState.Normal;

            _mboxConsole.Focus();
        }

        private ICommand _clearClick;
        /// <summary>
        /// Represents clear session command
        /// </summary>
        public ICommand ResetCommand
        {
            get { return _clearClick ?? (_clearClick = new RelayCommand(ClearExecute, ClearAllowed)); }
        }
        private void ClearExecute()
        {
            // With accounts present, the Save As flow runs first. Whatever its outcome, Items and
            // the hash are then cleared and the catalogue entries are reloaded.
            if (Items.Count > 0)
                SaveClick();

            Items.Clear();
            PassphraseHash = null;

            RefreshSites();
        }
        private bool ClearAllowed()
        {
            // Reset is allowed only while a passphrase hash exists.
            return HasPassphrase;
        }

        private ICommand _exitClick;
        /// <summary>
        /// Represents Exit command
        /// </summary>
        public ICommand ExitCommand
        {
            get { return _exitClick ?? (_exitClick = new RelayCommand(Exit)); }
        }
        public void Exit()
        {
            // The monitor is asked to stop and given up to 10 seconds to exit. Windows are then
            // closed with their force flags, and the browser is told to exit before the
            // application shuts down.
            if (_timerRunning)
            {
                _timerStop = true;
                _timerThread.Join(10000);
            }

            if (_documentViewWindow != null)
            {
                _documentViewWindow._mustClose = true; _documentViewWindow.Close();
            }
            if (_mboxConsole != null)
            {
                _mboxConsole.ForceClose = true; _mboxConsole.Close();
            }

            if (_fileBrowser != null)
                _fileBrowser.Exit();

            App.Current.Shutdown();
        }

        public void RefreshSites()
        {
            // IsLocked stays false until OnSitesLoaded finishes. The worker repeats the AddMailbox
            // catalogue merge without SyncRoot, and also stages the sites for OnSitesLoaded.
            IsLocked = false;

            Action actionImpl = new Action(() =>
            {
                LoadKnownSites();

                if (CurrentCulture != null)
                {
                    Thread.CurrentThread.CurrentCulture = CurrentCulture;
                    Thread.CurrentThread.CurrentUICulture = CurrentCulture;
                }
                Sites = svc.GetSites();

                _serviceSitesCollection = new List<ServiceSite>();

                List<ServiceSiteSettings> settings = svc.GetSiteSettings();
                if (settings != null)
                {
                    foreach (var ss in settings)
                    {
                        var site = Sites.Where((d) => d.ID == ss.SiteID).SingleOrDefault();

                        var exists = site.SiteSettings.Where((d) => d.ID == ss.ID).Any();
                        if (!exists)
                        {
                            ss.SiteRef = site;

                            site.SiteSettings.Add(ss);
                        }
                    }

                    // Sites are staged only when the service returned settings; otherwise the
                    // staging list stays empty and no entries are added.
                    foreach (var site in Sites)
                    {
                        _serviceSitesCollection.Add(site);
                    }
                }

                    if (Sites != null && !svc.UseOfflineData)
                    {
                        svc.LocalSitesXml = new XmlDocument();
                        svc.LocalSitesXml.LoadXml("<accountconfig />");

                        foreach (var site in Sites)
                            site.Serialize(svc.LocalSitesXml.DocumentElement);
                    }
            });

            actionImpl.BeginInvoke(new AsyncCallback(OnSitesLoaded), actionImpl);
        }

        public void OnSitesLoaded(IAsyncResult result)
        {
            // The completion callback first arrives on a pool thread and re-invokes itself on the
            // owner window's dispatcher. EndInvoke rethrows any worker exception; in that case the
            // staging list is dropped, IsLocked is set true and nothing is added.
            if (!OwnerWindow.Dispatcher.CheckAccess())
            {
                OwnerWindow.Dispatcher.Invoke(new AsyncCallback(OnSitesLoaded), result);
                return;
            }

            var action = result.AsyncState as Action;
            if (action != null)
            {
                try
                {
                    action.EndInvoke(result);
                }
                catch
                {
                    _serviceSitesCollection = null;
                    IsLocked = true;
                    return;
                }
            }

            IsLocked = true;

            // Sites are ordered by DomainWeight from high to low, then by DomainName. Each setting
            // becomes a well-known account built from its XML connection attributes and optional
            // logo.
            foreach (var site in _serviceSitesCollection.OrderByDescending((d) => d.DomainWeight).ThenBy((d) => d.DomainName))
            {
                List<MailAccountViewModel> mboxes = new List<MailAccountViewModel>();

                foreach (var siteConf in site.SiteSettings)
                {
                    MailAccountViewModel mbv = new MailAccountViewModel();
                    mbv.Settings = this;

                    mbv.Id = siteConf.ID;

                    mbv.Title = siteConf.SuggestedName;

                    mbv.EditionName = siteConf.EditionName;

                    mbv.ServiceDescription = siteConf.ServiceDescription;

                    XmlDocument __doc = new XmlDocument();
                    __doc.LoadXml(siteConf.XmlConfiguration);

                    mbv.LoadConnectionAttributes(__doc.DocumentElement);

                    if (siteConf.LogoData != null)
                        mbv.LoadThumbnail(siteConf.LogoData);

                    mbv.IsWellKnownSite = true;

                    mboxes.Add(mbv);
                }

                // A site with one setting adds it. With several, if exactly one uses SSL, only
                // that one is added; otherwise all are added. For example, a plain and an SSL
                // setting add only the SSL one, while two SSL settings add both.
                if (mboxes.Count == 1)
                {
                    Items.Add(mboxes[0]);
                }
                else if (mboxes.Count > 1)
                {
                    if (mboxes.Where((d) => d.UseSsl).Count() == 1)
                    {
                        var mbv = mboxes.Where((d) => d.UseSsl).SingleOrDefault();

                        Items.Add(mbv);
                    }
                    else
                    {
                        foreach (MailAccountViewModel mbv in mboxes)
                        {
                            Items.Add(mbv);
                        }
                    }
                }
            }

            // Staging is released once the entries are in Items.
            _serviceSitesCollection = null;
        }

        #region Refresh timer

        /// <summary>
        /// Starts the monitor thread that expires idle sessions and the unlocked passphrase.
        /// </summary>
        public void StartMonitor(MailAccountViewModel mailbox = null)
        {
            // Starts only for a null mailbox or one with SessionExpireMinutes above zero, and only
            // when no monitor is running or starting. The thread is a background thread, so it
            // does not keep the process alive.
            if (mailbox == null || mailbox.SessionExpireMinutes > 0)
            {
                if (!_timerChecking && !_timerRunning)
                {
                    _timerChecking = true;
                    _timerStop = false;
                    _timerThreadStop = false;

                    _timerThread = new Thread(TimerThread);
                    _timerThread.IsBackground = true;
                    _timerThread.Priority = ThreadPriority.BelowNormal;

                    _timerThread.Start();
                }
            }
        }
        private bool IsIdle
        {
            // Snapshots itemsStore under SyncRoot. It is true when no account is connected,
            // including when the list is empty.
            get
            {
                MailAccountViewModel[] arrMBViews;

                lock (SyncRoot)
                    arrMBViews = itemsStore.ToArray();

                var anyConnected = arrMBViews.Where(d => d.IsConnected).Any();

                return !anyConnected;
            }
        }

        /// <summary>
        /// Stops the monitor thread when the passphrase is locked and no mailbox is connected.
        /// </summary>
        public void StopMonitorIfIdle()
        {
            // Acts only while the monitor runs, the passphrase is locked and no account is
            // connected. _timerThreadStop keeps a run from being asked to stop twice. The loop
            // then exits after its current one-second sleep.
            if (_timerRunning)
            {
                if (!_unlocked && IsIdle)
                {
                    if (_timerThreadStop)
                        return;
                    else
                        _timerThreadStop = true;

                    _timerStop = true;
                }
            }
        }

        private void TimerThread()
        {
            // Once a second, each connected account idle longer than its SessionExpireMinutes is
            // checked. If its client is free, it is marked for reconnect and disconnected on a
            // pool thread, with errors ignored. If busy, its lastUpdated is moved forward so it is
            // checked again after another full period.
            _timerRunning = true;
            _timerChecking = false;

            while (!_timerStop)
            {
                MailAccountViewModel[] arrMBViews;
                lock (SyncRoot)
                    arrMBViews = itemsStore.ToArray();

                foreach (MailAccountViewModel m in arrMBViews.Where(d => d.IsConnected))
                {
                    if (DateTime.Now - m.lastUpdated > TimeSpan.FromMinutes(m.SessionExpireMinutes))
                    {
                        if (!m.Client.IsBusy)
                        {
                            m.reconnectRequested = true;

                            Action actionImpl = new Action(() =>
                            {
                                try
                                {
                                    m.Client.Disconnect(true, true);
                                }
                                catch { }
                            });

                            actionImpl.BeginInvoke(null, null);
                        }
                        else
                            //client still busy so must wait to release
                            m.lastUpdated = DateTime.Now;
                    }
                }

                // The passphrase timeout is skipped while Save As is in progress. For example,
                // with AutoClosePassphraseMinutes 15 and an unlock at 10:00, the relock happens on
                // the first check after 10:15.
                if (_unlocked && !_saveFileDialog)
                {
                    var currentEncriptionTime = DateTime.Now;

                    // activatedAt is nullable, so the difference is a nullable TimeSpan. When
                    // activatedAt is null, the comparison below is false and no relock happens.
                    var difference = currentEncriptionTime - activatedAt;
                    TimeSpan ts = TimeSpan.FromMinutes(Pop3Downloader.Properties.Settings.Default.AutoClosePassphraseMinutes);

                    if (difference > ts)
                    {
                        // Runs on the UI thread and blocks the monitor until it is done. Setting
                        // IsUnlocked false calls StopMonitorIfIdle, which can end this loop after
                        // the sleep. Only accounts that are not loaded have their passwords
                        // cleared.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            _mainPasswordText = null;

                            foreach (MailAccountViewModel mbv in arrMBViews)
                                if (!mbv.IsLoaded)
                                    mbv.ClearPassword();

                            IsUnlocked = false;
                        }));
                    }
                }

                Thread.Sleep(1000);
            }

            // Resetting both flags lets a later StartMonitor launch a new thread.
            _timerRunning = false;
            _timerThreadStop = false;
        }

        #endregion


        #region  MarshalByRefObject objects
        /// <summary>
        /// Proxy MarshalByRefObject for the MailboxViewModel object
        /// </summary>
        public class RemoteStateProxy : MarshalByRefObject
        {
            public MailboxViewModel Host;

            //Never expires
            public override object InitializeLifetimeService() { return null; }

            public RemoteStateProxy(MailboxViewModel host)
            {
                Host = host;
            }

			/// <summary>
			/// Get and Set read and write the host's _browserReady directly, with no locking.
			/// </summary>
			public void Set(bool result)
			{
				Host._browserReady = result;
			}

			public bool Get()
			{
				return Host._browserReady;
			}

            public void MarkBrowserIdle()
            {
                // Callers from the browser domain are on another thread, so the change is
                // marshalled to the host dispatcher. Setting IsLocked true also drops the
                // passphrase unlock.
                Host.Dispatcher.Invoke(new Action(() =>
                    {
                        Host.IsLocked = true;
                    }));
            }
        }
        #endregion

        #region MailboxViewModel dependency properties

        /// <summary>
        /// The change callback routes binding-driven changes through the CLR setter so its side
        /// effects run; the setter's equality checks end the re-entry.
        /// </summary>
        public static readonly DependencyProperty RootStorePathProperty = DependencyProperty.Register("RootStorePath", typeof(String), typeof(MailboxViewModel),
            new UIPropertyMetadata(null, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                (o as MailboxViewModel).RootStorePath = e.NewValue as string;
            }
            ));

        /// <summary>
        /// Defaults to false until a RootStorePath assignment checks the disk.
        /// </summary>
        public static readonly DependencyProperty IsDirectoryAvailableProperty = DependencyProperty.Register("IsDirectoryAvailable", typeof(bool), typeof(MailboxViewModel),
           new UIPropertyMetadata(false, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                (o as MailboxViewModel).IsDirectoryAvailable = (bool)e.NewValue;
            }
            ));

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(double), typeof(MailboxViewModel),
            new UIPropertyMetadata(22.0));

        /// <summary>
        /// The callback pushes binding-driven changes into the application setting through the CLR
        /// setter.
        /// </summary>
        public static readonly DependencyProperty RememberMailboxesProperty = DependencyProperty.Register("RememberMailboxes", typeof(bool), typeof(MailboxViewModel),
            new UIPropertyMetadata(false, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
                {
                    (o as MailboxViewModel).RememberMailboxes = (bool)e.NewValue;
                }
            ));
        public static readonly DependencyProperty RefreshRequestedProperty = DependencyProperty.Register("RefreshRequested", typeof(bool), typeof(MailboxViewModel),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Defaults to false. The callback runs the unlock side effects, starting or stopping the
        /// monitor, for changes made through bindings.
        /// </summary>
        public static readonly DependencyProperty IsUnlockedProperty = DependencyProperty.Register("IsUnlocked", typeof(bool), typeof(MailboxViewModel),
            new UIPropertyMetadata((bool)false, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
            {
                (o as MailboxViewModel).IsUnlocked = (bool)e.NewValue;
            }
            ));
        /// <summary>
        /// Defaults to true. The callback makes a bound true also force IsUnlocked false.
        /// </summary>
        public static readonly DependencyProperty IsLockedProperty = DependencyProperty.Register("IsLocked", typeof(bool), typeof(MailboxViewModel),
          new UIPropertyMetadata((bool)true, (DependencyObject o, DependencyPropertyChangedEventArgs e) =>
          {
              (o as MailboxViewModel).IsLocked = (bool)e.NewValue;
          }
         ));

        public static readonly DependencyProperty HasPassphraseProperty = DependencyProperty.Register("HasPassphrase", typeof(bool), typeof(MailboxViewModel),
            new UIPropertyMetadata((bool)false));

        public static readonly DependencyProperty WaitCursorProperty = DependencyProperty.Register("WaitCursor", typeof(Cursor), typeof(MailboxViewModel),
            new UIPropertyMetadata(System.Windows.Input.Cursors.Arrow));
        #endregion

    }
}
