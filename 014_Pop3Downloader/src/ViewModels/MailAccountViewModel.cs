/*
 * Manages one POP3 mail account for the WPF interface. It reads and writes the account's settings
 * as attributes of an XML node, and keeps the password encrypted through the owning
 * MailboxViewModel's cipher whenever it is remembered. A Download run copies these settings into a
 * MailClient and stores messages under a folder below Settings.RootStorePath. The client's events
 * come back through the dispatcher captured in Download and fill observable message collections,
 * which MailPager instances page for the views. DownloadState and InboxState select the views.
 * Setting InboxState to 1 scans the local Inbox folder for .eml files, which ApplyAction can then
 * copy, move or delete.
 */
using GarreLix.Services.AppInfo.Models;
using Extra.Mail;
using Galrilix.Network.Emails;
using Microsoft.Win32;
using NS.MVVM;
using Pop3Downloader.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;

namespace Pop3Downloader.ViewModels
{
    /// <summary>
    /// The isLoading flag spans LoadFromXml and CopyFrom. While it is set, turning RememberPassword
    /// on does not prompt for a passphrase. Most members dereference Settings without checking for
    /// null, so Settings must be assigned before anything touches the password or the mailbox
    /// folder.
    /// </summary>
    public class MailAccountViewModel : ObservableViewModel
    {
        /// <summary>
        /// This is the only MailClient of the account. Every connection, listing and delete goes
        /// through it. The constructor wires its events, and the application's Exit event disposes
        /// it.
        /// </summary>
        MailClient client = new MailClient();
        /// <summary>
        /// True only inside LoadFromXml and CopyFrom. The RememberPassword setter checks it so that
        /// restoring saved values does not open the passphrase dialog.
        /// </summary>
        bool isLoading = false;
        /// <summary>
        /// Decides which status text OnClientDisconnected shows. Only BackgroundSyncCommand sets
        /// it, and nothing in this class clears it.
        /// </summary>
        bool backgroundMode = false;
        /// <summary>
        /// Captured from the current thread in Download. Each client event handler that touches
        /// bound collections or view state marshals through it, so those handlers expect Download
        /// to have run on the UI thread first.
        /// </summary>
        Dispatcher dispatcher;

        public MailClient Client { get { return client; } }

        public MailAccountViewModel()
        {
            // The client raises its events on its own threads. Each handler below either updates
            // simple fields directly or goes through the dispatcher. Two handlers are attached to
            // Log: OnClientActivity stamps lastUpdated, and OnMailboxFound adds a log row.
            client.Connected += OnClientConnected;
            client.Disconnected += OnClientDisconnected;
            client.Log += OnClientActivity;
            client.ListLoaded += OnMailboxStats;
            client.MessageReceived += OnMessageReceived;
            client.CommandCompleted += OnMessageRemoved;
            client.MessageCached += OnFileDiscovered;
            client.MessageDownloaded += OnMessageFetched;
            client.Progress += OnMessageUpdated;
            client.Error += OnOperationCompleted;
            client.Log += OnMailboxFound;
            client.Trace += OnNewMailboxFound;
            // Subscribing to Application.Current.Exit keeps this instance reachable until the
            // application exits, when OnApplicationExit disposes the client.
            Application.Current.Exit += OnApplicationExit;
        }

        /// <summary>
        /// A missing attribute leaves the current property value unchanged. Connection attributes
        /// are read before name, user_name and mailbox_dir. The password attribute is kept as
        /// ciphertext; DecryptStoredPassword turns it into a plain password later.
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            isLoading = true;
            IsNewMailbox = false;
            XmlAttribute attr = node.Attributes["id"];
            if (attr != null) Id = attr.Value;
            // The port is read before enable_ssl, and the Port setter judges the default against
            // the SSL flag at that moment. Because of that order, a stored port equal to a default
            // follows the later SSL flag. For example, port="110" stores no explicit port while
            // UseSsl is false, so enable_ssl="true" then makes Port read 995.
            LoadConnectionAttributes(node);
            attr = node.Attributes["name"];
            if (attr != null) Title = attr.Value;
            attr = node.Attributes["user_name"];
            if (attr != null) UserName = attr.Value;
            attr = node.Attributes["mailbox_dir"];
            if (attr != null)
            {
                // BuildMailboxPath dereferences Settings, so Settings must already be assigned
                // when the node has a mailbox_dir attribute.
                string path = BuildMailboxPath(attr.Value);
                // The account counts as new when its folder does not yet exist under the root
                // store path. NeedsRefresh reads this flag.
                IsNewMailbox = !Directory.Exists(path);
                // Leading backslashes are stripped so the folder is always stored relative to
                // RootStorePath, the same way SaveToXml writes it.
                MailboxDir = attr.Value.TrimStart('\\');
            }
            attr = node.Attributes["password"];
            // The literal text "null" is the same marker SaveToXml writes when there is no
            // ciphertext, and it is turned back into a real null.
            if (attr != null) encryptedPassword = attr.Value == "null" ? null : attr.Value;
            isLoading = false;
            // A freshly loaded account ends with IsLoaded false, so NeedsRefresh depends only on
            // whether its folder was missing.
            IsLoaded = false;
        }

        /// <summary>
        /// Numbers that fail int.TryParse leave the property unchanged. Booleans become true only
        /// for the exact lowercase text "true", so enable_ssl="True" reads as false. SaveToXml
        /// writes these same attribute names.
        /// </summary>
        public void LoadConnectionAttributes(XmlNode node)
        {
            XmlAttribute attr = node.Attributes["host"];
            if (attr != null) Host = attr.Value;
            attr = node.Attributes["port"];
            if (attr != null)
            {
                int port;
                if (int.TryParse(attr.Value, out port)) Port = port;
            }
            attr = node.Attributes["enable_ssl"];
            if (attr != null) UseSsl = attr.Value == "true";
            attr = node.Attributes["timeout"];
            if (attr != null)
            {
                int timeout;
                if (int.TryParse(attr.Value, out timeout)) Timeout = timeout;
            }
            attr = node.Attributes["remember_password"];
            if (attr != null) RememberPassword = attr.Value == "true";
            attr = node.Attributes["session_expire_minutes"];
            if (attr != null)
            {
                int minutes;
                if (int.TryParse(attr.Value, out minutes)) SessionExpireMinutes = minutes;
            }
            attr = node.Attributes["simulate_user"];
            if (attr != null) SimulateUser = attr.Value == "true";
            attr = node.Attributes["wellknownsite"];
            if (attr != null) IsWellKnownSite = attr.Value == "true";
        }

        /// <summary>
        /// New attributes are created and appended to the node, so the caller passes the node the
        /// account is written into. Saving has side effects: it may create the mailbox folder on
        /// disk, and it re-encrypts the current password before writing it.
        /// </summary>
        public void SaveToXml(XmlNode node)
        {
            XmlDocument document = node.OwnerDocument;
            XmlAttribute attr = document.CreateAttribute("id");
            attr.Value = Id;
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("name");
            attr.Value = Title;
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("host");
            attr.Value = Host;
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("port");
            attr.Value = Port.ToString();
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("user_name");
            attr.Value = UserName;
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("enable_ssl");
            attr.Value = UseSsl ? "true" : "false";
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("timeout");
            attr.Value = Timeout.ToString();
            node.Attributes.Append(attr);
            // mailbox_dir is written only when the folder exists or could be created. An exception
            // from CreateDirectory propagates out of SaveToXml.
            if (!String.IsNullOrEmpty(MailboxDir))
            {
                string path = BuildMailboxPath(MailboxDir);
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                if (Directory.Exists(path))
                {
                    attr = document.CreateAttribute("mailbox_dir");
                    attr.Value = MailboxDir.TrimStart('\\');
                    node.Attributes.Append(attr);
                }
            }
            attr = document.CreateAttribute("remember_password");
            attr.Value = RememberPassword ? "true" : "false";
            node.Attributes.Append(attr);
            // Called before writing so the attribute reflects the current password and
            // RememberPassword. If Settings is locked, EncryptPassword changes nothing and the
            // previously stored ciphertext is written again.
            EncryptPassword();
            attr = document.CreateAttribute("password");
            attr.Value = encryptedPassword == null ? "null" : encryptedPassword;
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("session_expire_minutes");
            attr.Value = SessionExpireMinutes.ToString();
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("simulate_user");
            attr.Value = SimulateUser ? "true" : "false";
            node.Attributes.Append(attr);
            attr = document.CreateAttribute("wellknownsite");
            attr.Value = IsWellKnownSite ? "true" : "false";
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// A WeakReference means the account does not keep its MailboxViewModel alive. Settings
        /// reads null before assignment or once the target has been collected.
        /// </summary>
        WeakReference settingsRef = null;
        public MailboxViewModel Settings
        {
            get
            {
                return settingsRef == null ? null : settingsRef.Target as MailboxViewModel;
            }
            set
            {
                settingsRef = new WeakReference(value);
            }
        }
        private string id = null;
        
        /// <summary>
        /// The id is generated lazily. An account loaded without an "id" attribute receives a new
        /// GUID on first read, and SaveToXml then persists that value.
        /// </summary>
        public string Id
        {
            get
            {
                if (id == null)
                {
                    id = Guid.NewGuid().ToString();
                }
                return id;
            }
            set
            {
                id = value;
            }
        }

        const int StateCount = 2;

        private Uri endpoint = null;
        public Uri Endpoint
        {
            get
            {
                return endpoint;
            }
            set
            {
                if (endpoint != value)
                {
                    endpoint = value;
                    OnPropertyChanged("Endpoint");
                }
            }
        }
        /// <summary>
        /// The default title comes from the application resources until LoadFromXml or the dialog
        /// replaces it.
        /// </summary>
        private string title = Pop3Downloader.Properties.Resources.__736200055;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title != value)
                {
                    // MailboxDir is compared with the old title before title changes. A folder
                    // that matched the title follows a rename: Title "Work" with MailboxDir
                    // "Work", renamed to "Home", also makes MailboxDir "Home".
                    if (MailboxDir == title) MailboxDir = value;
                    title = value;
                    OnPropertyChanged("Title");
                }
            }
        }
        string editionName;
        public string EditionName { get => editionName; set => editionName = value; }
        private string host = "";
        public string Host
        {
            get
            {
                return host;
            }
            set
            {
                if (host != value)
                {
                    host = value;
                    OnPropertyChanged("Host");
                }
            }
        }
        /// <summary>
        /// Null means the default port for the current SSL mode, so the port follows SSL toggles
        /// until a non-default value is set explicitly.
        /// </summary>
        private int? port = null;
        public int Port
        {
            get
            {
                if (port.HasValue) return port.Value;
                else
                {
                    // These are the standard POP3 ports: 995 for POP3 over TLS and 110 for plain
                    // POP3.
                    if (UseSsl) return 995; else
                        return 110; 
                } 
            }
            set
            {
                if (port != value)
                {
                    // Storing null for a value equal to the current default keeps the port
                    // implicit. With UseSsl false, setting 110 stores null, and a later
                    // UseSsl=true makes Port read 995. Setting 2525 is stored and survives SSL
                    // changes.
                    if (UseSsl)
                        port = value == 995 ? (int?)null : value;
                    else
                        port = value == 110 ? (int?)null : value;
                    OnPropertyChanged("Port");
                }
            }
        }
        private string userName;
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                if (userName != value)
                {
                    userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }
        /// <summary>
        /// Holds the plain-text password in memory only. EncryptedPassword carries the form that is
        /// saved.
        /// </summary>
        private string password = null;
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                if (password != value)
                {
                    // While Settings is locked, a non-empty password first asks Settings.Configure
                    // to unlock. If it stays locked, the change is dropped without raising
                    // PropertyChanged. An empty value passes without a prompt.
                    if (!Settings.IsUnlocked)
                    {
                        if (!String.IsNullOrEmpty(value))
                        {
                            Settings.Configure();
                            if (!Settings.IsUnlocked) return;
                        }
                    }
                    else
                        Settings.activatedAt = DateTime.Now;

                    password = value;
                    // Clearing the password does not call EncryptPassword, so the old ciphertext
                    // remains until SaveToXml re-encrypts while unlocked and replaces it with
                    // null.
                    if (RememberPassword && !String.IsNullOrEmpty(value))
                    {
                        EncryptPassword();
                    }
                    OnPropertyChanged("Password");
                }
            }
        }
        /// <summary>
        /// Ciphertext as read from or written to the XML. Only EncryptPassword and LoadFromXml
        /// change it.
        /// </summary>
        private string encryptedPassword = null;
        public string EncryptedPassword
        {
            get
            {
                return encryptedPassword;
            }
        }
        /// <summary>
        /// Does nothing unless RememberPassword is set. Decrypts with Settings.Cipher and assigns
        /// through the Password setter, which may prompt for unlocking. When there is no
        /// ciphertext, keepCurrent true leaves the in-memory password as it is instead of clearing
        /// it.
        /// </summary>
        public void DecryptStoredPassword(bool keepCurrent = false)
        {
            if (RememberPassword)
            {
                if (!String.IsNullOrEmpty(encryptedPassword))
                {
                    Password = MailboxCrypto.DecryptPassword(Settings.Cipher, encryptedPassword);
                }
                else
                    if (!keepCurrent) Password = "";
            }
        }
        public void ClearPassword()
        {
            // Going through the setter with an empty value avoids the unlock prompt even when
            // Settings is locked.
            Password = "";
        }
        
        /// <summary>
        /// Does nothing while Settings is locked, which leaves the stored ciphertext as it was.
        /// When unlocked, it encrypts a non-empty remembered password, or clears the ciphertext
        /// when the password is empty or RememberPassword is off.
        /// </summary>
        public void EncryptPassword()
        {
            if (Settings.IsUnlocked)
            {
                if (!String.IsNullOrEmpty(Password) && RememberPassword)
                {
                    encryptedPassword = MailboxCrypto.EncryptPassword(Settings.Cipher, Password);
                }
                else
                    encryptedPassword = null;
            }
        }
        private bool rememberPassword = false;
        public bool RememberPassword
        {
            get
            {
                return rememberPassword;
            }
            set
            {
                if (rememberPassword != value)
                {
                    rememberPassword = value;
                    OnPropertyChanged("RememberPassword");
                    // Turning the option on outside loading, when Settings has no passphrase yet,
                    // marks a re-encryption request and opens Settings.Configure. Turning it off
                    // does not clear the ciphertext here; the next SaveToXml does, if unlocked.
                    if (!isLoading && value && Settings != null && !Settings.HasPassphrase)
                    {
                        Settings.MarkReencryptRequested();
                        Settings.Configure();
                    }
                    // Encrypts right away so a password typed before the option was enabled gets a
                    // stored form.
                    if (value && !String.IsNullOrEmpty(Password)) EncryptPassword();
                }
            }
        }
        private bool useSsl = false;
        public bool UseSsl
        {
            get
            {
                return useSsl;
            }
            set
            {
                if (useSsl != value)
                {
                    // useSsl is assigned before Port is touched so the Port setter judges the
                    // default against the new mode. With an implicit port, assigning the new
                    // default stores null again and only raises the Port notification.
                    useSsl = value;
                    if (value && !port.HasValue)
                        Port = 995;
                    else if (!value && !port.HasValue)
                        Port = 110;
                    OnPropertyChanged("UseSsl");
                }
            }
        }
        private int timeout = 0;
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                if (timeout != value)
                {
                    timeout = value;
                    OnPropertyChanged("Timeout");
                }
            }
        }

        #region Mailbox
        /// <summary>
        /// The mailbox folder path relative to Settings.RootStorePath. LoadFromXml and SaveToXml
        /// strip its leading backslashes.
        /// </summary>
        private string mailboxDir = null;
        public string MailboxDir
        {
            get
            {
                return mailboxDir;
            }
            set
            {
                if (mailboxDir != value)
                {
                    mailboxDir = value;
                    OnPropertyChanged("MailboxDir");
                }
            }
        }

        string serviceDescription;
        public string ServiceDescription { get => serviceDescription; set => serviceDescription = value; }
        public BitmapSource Thumbnail { get => thumbnail; set => thumbnail = value; }

        /// <summary>
        /// ImageSourceConverter decodes the bytes, whatever image format they hold. If decoding
        /// throws, the exception is caught, Thumbnail keeps its previous value, and nothing is
        /// rethrown.
        /// </summary>
        public void LoadThumbnail(byte[] data)
        {
            var converter = new ImageSourceConverter();
            try
            {
                Thumbnail = converter.ConvertFrom(null, null, data) as BitmapSource;
            }
            catch (Exception ex)
            {
                string details = "";
                while (ex != null)
                {
                    details += ex.GetType().Name + "\r\n";
                    details += ex.Message + "\r\n";
                    ex = ex.InnerException;
                }
            }
        }

        BitmapSource thumbnail;
        ObservableCollection<String> tags;
        public ObservableCollection<String> Tags { get => tags; set => tags = value; }
        /// <summary>
        /// A constructed account starts with both flags true, so it needs a refresh. After
        /// LoadFromXml, only a missing mailbox folder makes this true.
        /// </summary>
        public bool NeedsRefresh { get { return IsLoaded || IsNewMailbox; } }
        #endregion
        #region Access
        public string ExtraInfo = null;
        /// <summary>The mailbox folder as it was when MailboxDialog opened.</summary>
        public string InitialMailboxDir { get; set; }

        /// <summary>
        /// Joins the two parts with exactly one backslash. For example, "D:\Mail\" and "\Work" give
        /// "D:\Mail\Work". Settings must be assigned first.
        /// </summary>
        public string BuildMailboxPath(string relativePath)
        {
            return Settings.RootStorePath.TrimEnd('\\') + "\\" + relativePath.TrimStart('\\');
        }
        private bool isReadOnly = false;
        public bool IsReadOnly
        {
            get
            {
                return isReadOnly;
            }
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged("IsReadOnly");
                }
            }
        }

        private string progressSummary = null;
        public string ProgressSummary
        {
            get
            {
                return progressSummary;
            }
            set
            {
                if (progressSummary != value)
                {
                    progressSummary = value;
                    OnPropertyChanged("ProgressSummary");
                }
            }
        }
        private string statusMessage = null;
        public string StatusMessage
        {
            get
            {
                return statusMessage;
            }
            set
            {
                if (statusMessage != value)
                {
                    statusMessage = value;
                    OnPropertyChanged("StatusMessage");
                }
            }
        }
        /// <summary>
        /// Download points the client's progress callback here. StartFetch redirects the same
        /// callbacks to the inbox pager instead.
        /// </summary>
        private int progressCount = 0;
        public int ProgressCount
        {
            get
            {
                return progressCount;
            }
            set
            {
                if (progressCount != value)
                {
                    progressCount = value;
                    OnPropertyChanged("ProgressCount");
                }
            }
        }
        private int progressTotal = 0;
        public int ProgressTotal
        {
            get
            {
                return progressTotal;
            }
            set
            {
                if (progressTotal != value)
                {
                    progressTotal = value;
                    OnPropertyChanged("ProgressTotal");
                }
            }
        }
        private bool isRunning = false;
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                if (isRunning != value)
                {
                    isRunning = value;
                    OnPropertyChanged("IsRunning");
                }
            }
        }
        private bool isFetching = false;
        public bool IsFetching
        {
            get
            {
                return isFetching;
            }
            set
            {
                if (isFetching != value)
                {
                    isFetching = value;
                    OnPropertyChanged("IsFetching");
                }
            }
        }
        /// <summary>
        /// IsNewMailbox and IsLoaded raise no change notification, so bindings do not see their
        /// updates.
        /// </summary>
        private bool isNewMailbox = true;
        public bool IsNewMailbox
        {
            get
            {
                return isNewMailbox;
            }
            set
            {
                isNewMailbox = value;
            }
        }
        private bool isLoaded = true;
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            set
            {
                isLoaded = value;
            }
        }
        #endregion
        #region View
        private int downloadState = 0;
        /// <summary>
        /// Only the values 0 and 1 are used; the next and previous commands wrap between them.
        /// </summary>
        public int DownloadState
        {
            get
            {
                return downloadState;
            }
            set
            {
                if (downloadState != value)
                {
                    downloadState = value;
                    OnPropertyChanged("DownloadState");
                    // Switching to 1 while connected builds an inbox pager if none exists, and
                    // drops the pending pager so it is rebuilt. If InboxState is already 1, it
                    // loads the pending files at once.
                    if (value == 1 && client.IsConnected && InboxSession == null)
                    {
                        InboxSession = new MailPager();
                        InboxSession.SetMails(InboxMessages);
                        PendingSession = null;
                        if (InboxState == 1) LoadPendingMessages();
                    }
                }
            }
        }
        /// <summary>
        /// Set by StartFetch and consumed once by OnOperationCompleted, which then rebinds the
        /// existing inbox pager to the refreshed list.
        /// </summary>
        private bool refreshAfterFetch = false;
        /// <summary>
        /// Defaults to 15 minutes. It is loaded, saved and copied with the rest of the account
        /// settings.
        /// </summary>
        private int sessionExpireMinutes = 15;
        public int SessionExpireMinutes
        {
            get
            {
                return sessionExpireMinutes;
            }
            set
            {
                if (sessionExpireMinutes != value)
                {
                    sessionExpireMinutes = value;
                    OnPropertyChanged("SessionExpireMinutes");
                }
            }
        }
        private bool simulateUser = false;
        public bool SimulateUser
        {
            get
            {
                return simulateUser;
            }
            set
            {
                if (simulateUser != value)
                {
                    simulateUser = value;
                    OnPropertyChanged("SimulateUser");
                }
            }
        }
        /// <summary>
        /// Mirrors the client's Connected and Disconnected events. BackgroundSyncCommand can run
        /// only while it is true.
        /// </summary>
        private bool isConnected = false;
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                if (isConnected != value)
                {
                    isConnected = value;
                    OnPropertyChanged("IsConnected");
                }
            }
        }
        private int inboxState = 0;
        public int InboxState
        {
            get
            {
                return inboxState;
            }
            set
            {
                if (inboxState != value)
                {
                    inboxState = value;
                    OnPropertyChanged("InboxState");
                    // Switching to 1 loads the pending .eml files. LoadPendingMessages returns at
                    // once if a pending pager already exists.
                    if (value == 1) LoadPendingMessages();
                }
            }
        }
        private bool isFilterEnabled = false;
        public bool IsFilterEnabled
        {
            get
            {
                return isFilterEnabled;
            }
            set
            {
                if (isFilterEnabled != value)
                {
                    isFilterEnabled = value;
                    OnPropertyChanged("IsFilterEnabled");
                }
            }
        }
        private bool isDialogAccepted = false;
        public bool IsDialogAccepted
        {
            get
            {
                return isDialogAccepted;
            }
            set
            {
                if (isDialogAccepted != value)
                {
                    // Set to true when MailboxDialog returns true from OpenSiteSettings.
                    isDialogAccepted = value;
                    OnPropertyChanged("IsDialogAccepted");
                }
            }
        }
        private bool isWellKnownSite = false;
        public bool IsWellKnownSite
        {
            get
            {
                return isWellKnownSite;
            }
            set
            {
                if (isWellKnownSite != value)
                {
                    isWellKnownSite = value;
                    OnPropertyChanged("IsWellKnownSite");
                }
            }
        }

        #endregion

        /// <summary>
        /// The viewer window is stored on Settings rather than on the account, so ShowMessageWindow
        /// reuses one window across all accounts that share those Settings.
        /// </summary>
        private MailViewerWindow ViewerWindow
        {
            get
            {
                return Settings.SiteSource;
            }
            set
            {
                Settings.SiteSource = value;
            }
        }

        /// <summary>Копирует данные из заданного аккаунта</summary>
        /// <param name="source">Аккаунт, данные которого нужно скопировать</param>
        public void CopyFrom(MailAccountViewModel source)
        {
            // Settings is copied first because the Password setter dereferences it. Title is
            // assigned before MailboxDir, so the title-follow rule can change MailboxDir, which
            // source.MailboxDir then overwrites. Port is copied before UseSsl. A source with SSL
            // and an implicit port gives Port=995 while the target is still plain, so the copy
            // stores 995 explicitly.
            isLoading = true;

            Settings = source.Settings;

            Id = source.Id;
            Title = source.Title;
            EditionName = source.EditionName;
            Host = source.Host;
            Port = source.Port;
            UserName = source.UserName;
            // Passes through the Password setter. A non-empty password copied while Settings is
            // locked first asks for unlocking and is dropped if that fails.
            Password = source.Password;
            UseSsl = source.UseSsl;
            RememberPassword = source.RememberPassword;
            SimulateUser = source.SimulateUser;
            MailboxDir = source.MailboxDir;
            Timeout = source.Timeout;
            SessionExpireMinutes = source.SessionExpireMinutes;
            IsFilterEnabled = source.IsFilterEnabled;
            IsWellKnownSite = source.IsWellKnownSite;
            IsLoaded = source.IsLoaded;

            isLoading = false;
        }

        /// <summary>
        /// Scans the account's Inbox folder for .eml files that are not already in InboxMessages.
        /// For each, it reads only the header block and parses it into a PendingMessages entry that
        /// opens in the viewer.
        /// </summary>
        private void LoadPendingMessages()
        {
            if (PendingSession != null)
                return;
            // canApplyAction stays false when the Inbox folder does not exist or no pending file
            // was added, which keeps ApplyActionCommand disabled while there is no pager.
            canApplyAction = false;
            PendingMessages.Clear();
            string inboxPath = Settings.RootStorePath.TrimEnd('\\') + "\\" + MailboxDir.Trim('\\') + "\\Inbox";
            DirectoryInfo inboxDir = new DirectoryInfo(inboxPath);
            if (!inboxDir.Exists)
                return;
            foreach (FileInfo file in inboxDir.EnumerateFiles("*.eml"))
            {
                // Takes the file name without its last extension as the uid. For example,
                // "...\Inbox\a.b.eml" gives "a.b.eml" and then "a.b". Uids from the server listing
                // are matched against this value.
                string fileBaseName = file.FullName.Substring(file.FullName.LastIndexOf('\\') + 1);
                fileBaseName = fileBaseName.Substring(0, fileBaseName.LastIndexOf('.'));
                if (InboxMessages.Where(d => d.Uid == fileBaseName).Any())
                    // If it exists, ignore it.
                    continue;
                // Open mail and load
                var reader = new StreamReader(file.FullName);
                string headers = "";
                string line = reader.ReadLine();
                bool isEmpty = line == null;
                if (!isEmpty)
                {
                    while (line.Trim() == "") line = reader.ReadLine();
                    while (line != null && line.Trim() != "")
                    {
                        headers += line + "\r\n";
                        line = reader.ReadLine();
                    }
                }
                // The reader is closed before any delete, because the file cannot be deleted while
                // it is still open.
                reader.Close();
                if (isEmpty)
                {
                    // A file with no lines is treated as a broken download, and removed from disk
                    // rather than listed.
                    file.Delete();
                    continue;
                }
                // Appends the POP3 end-of-message line, a single dot, so the header block parses
                // like a server response.
                headers += "\r\n.\r\n";
                PopMessage mail = MailClient.ParseMessage(headers);
                mail.Uid = fileBaseName;
                mail.OpenAction = ShowMessageWindow;
                PendingMessages.Add(mail);
                // A new pager is built after each added file, so the last one covers the whole
                // list. Selecting its first visible page makes the first page show.
                PendingSession = new MailPager();
                PendingSession.SetMails(PendingMessages);

                PendingSession.VisiblePages[0].IsSelected = true;
            }
            canApplyAction = PendingSession != null;
        }

        /// <summary>
        /// Returns a new array on every read. ApplyAction compares SelectedAction against these
        /// same three resource strings to choose the copy, move or delete branch.
        /// </summary>
        public string[] ActionNames { get { return new string[] { Resources.__1304056769, Resources.__233050902, Resources.__508842377 }; } }

        /// <summary>
        /// The empty default matches no action, so ApplyAction then changes no files and only
        /// advances the counter.
        /// </summary>
        private string selectedAction = "";
        public string SelectedAction
        {
            get
            {
                return selectedAction;
            }
            set
            {
                if (selectedAction != value)
                {
                    selectedAction = value;
                    OnPropertyChanged("SelectedAction");
                }
            }
        }

        #region Mail Search Scope
        private List<FolderItem> folders = null;
        public List<FolderItem> Folders
        {
            get
            {
                // The folder list is built on first read, and CurrentFolder is set to its first
                // entry at the same time. That requires DefaultFolders to return at least one
                // item.
                if (folders == null)
                {
                    folders = PopMessage.DefaultFolders();
                    CurrentFolder = folders[0];
                }
                return folders;
            }
        }

        FolderItem currentFolder;
        public FolderItem CurrentFolder { get => currentFolder; set => currentFolder = value; }

        /// <summary>
        /// Messages whose bodies were downloaded in the current run, newest first, because
        /// OnMessageFetched inserts at index 0. Download clears it.
        /// </summary>
        public ObservableCollection<PopMessage> FetchedMessages { get { return fetchedMessages; } }
        ObservableCollection<PopMessage> fetchedMessages = new ObservableCollection<PopMessage>();
        MailPager inboxSession = null;
        /// <summary>
        /// The pager over InboxMessages. Download sets it to null, and it is rebuilt when
        /// DownloadState becomes 1 or an operation completes in state 1.
        /// </summary>
        public MailPager InboxSession
        {
            get
            {
                return inboxSession;
            }
            set
            {
                if (inboxSession != value)
                {
                    inboxSession = value;
                    OnPropertyChanged("InboxSession");
                }
            }
        }
        /// <summary>
        /// Filled in two ways: OnFileDiscovered appends messages already cached on disk, and
        /// OnMessageReceived inserts new ones at the front.
        /// </summary>
        public ObservableCollection<PopMessage> InboxMessages
        {
            get
            {
                return inboxMessages;
            }
        }
        ObservableCollection<PopMessage> inboxMessages = new ObservableCollection<PopMessage>();
        MailPager pendingSession = null;
        public MailPager PendingSession
        {
            get
            {
                return pendingSession;
            }
            set
            {
                if (pendingSession != value)
                {
                    pendingSession = value;
                    OnPropertyChanged("PendingSession");
                }
            }
        }
        /// <summary>
        /// Local .eml files that have no match in InboxMessages, as collected by
        /// LoadPendingMessages. ApplyAction acts on them.
        /// </summary>
        public ObservableCollection<PopMessage> PendingMessages
        {
            get
            {
                return pendingMessages;
            }
        }
        ObservableCollection<PopMessage> pendingMessages = new ObservableCollection<PopMessage>();
        #endregion
        #region DeleteCmd
        /// <summary>
        /// A row shown in the LogWindow. IsNew marks entries that came from the client's Trace
        /// event rather than its Log event.
        /// </summary>
        class MailboxItem
        {
            private string displayName;
            private bool isNew;
            public string DisplayName
            { get => displayName; set => displayName = value; }
            public bool IsNew
            { get => isNew; set => isNew = value; }
        }
        /// <summary>
        /// The LogWindow's DataContext. Download clears it, and the log handlers add to it on the
        /// UI thread.
        /// </summary>
        ObservableCollection<MailboxItem> mailboxItems = new ObservableCollection<MailboxItem>();
        ICommand toggleFilterCommand = null;
        public ICommand ToggleFilterCommand
        {
            get
            {
                // When the account is loaded, the command is enabled unless both the filter and
                // the well-known-site flag are on. When it is not loaded, it is always enabled.
                if (toggleFilterCommand == null) return new RelayCommand(ToggleFilter, () => { return IsLoaded ? !IsFilterEnabled || !IsWellKnownSite : true; });
                return toggleFilterCommand;
            }
        }
        public void ToggleFilter()
        {
            IsFilterEnabled = !IsFilterEnabled;
        }
        #endregion
        #region Edit Account
        ICommand openSiteSettingsCommand = null;
        public ICommand OpenSiteSettingsCommand
        {
            get
            {
                if (openSiteSettingsCommand == null) return new RelayCommand(OpenSiteSettings);
                return openSiteSettingsCommand;
            }
        }

        /// <summary>
        /// A remembered password behind a locked passphrase must be unlocked first, and the dialog
        /// does not open if the user fails. The dialog binds to this instance directly, so edits
        /// apply immediately. Only loaded accounts get the flattened list of site settings.
        /// </summary>
        public void OpenSiteSettings()
        {
            if (RememberPassword && Settings.HasPassphrase && !Settings.IsUnlocked)
            {
                Settings.Configure();
                if (!Settings.IsUnlocked) return;
            }
            // Открывает Диалоговое окно Аккаунта
            MailboxDialog dialog = new MailboxDialog();
            dialog.DataContext = this;
            if (IsLoaded)
            {
                if (Settings.Sites != null)
                    dialog.Sites = Settings.Sites.SelectMany(x => x.SiteSettings, (x, d) => d).ToList();
                else
                    dialog.Sites = new List<ServiceSiteSettings>();
            }
            // Stamped before the modal dialog opens, so the time counts from when the user starts
            // editing.
            Settings.activatedAt = DateTime.Now;
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                IsDialogAccepted = true;
            }
        }
        #endregion

        #region Delete Account
        ICommand removeCommand = null;
        public ICommand RemoveCommand
        {
            get
            {
                if (removeCommand == null) return new RelayCommand(RemoveAccount);
                return removeCommand;
            }
        }

        public void RemoveAccount()
        {
            // Accounts marked as well-known sites are removed without the Yes/No confirmation.
            if (IsWellKnownSite || MessageBox.Show(Resources.__1865563051, Resources._646948982, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                Settings.Items.Remove(this);
        }
        #endregion

        ICommand nextStateCommand = null;
        public ICommand NextStateCommand
        {
            get
            {
                // Next goes 0 to 1 and 1 to 0. Any value of 1 or more becomes 0. Both commands are
                // always enabled.
                if (nextStateCommand == null) return new RelayCommand(() => { if (DownloadState < 1) DownloadState++; else DownloadState = 0; }, () => { return true; });
                return nextStateCommand;
            }
        }
        ICommand previousStateCommand = null;
        public ICommand PreviousStateCommand
        {
            get
            {
                // Previous goes 1 to 0 and 0 to 1. Any value of 0 or less becomes 1.
                if (previousStateCommand == null) return new RelayCommand(() => { if (DownloadState > 0) DownloadState--; else DownloadState = 1; }, () => { return true; });
                return previousStateCommand;
            }
        }

        #region Check
        ICommand refreshCommand = null;
        public ICommand RefreshCommand
        {
            get
            {
                if (refreshCommand == null)
                    return refreshCommand = new RelayCommand(RefreshDownload);
                return refreshCommand;
            }
        }
        public void RefreshDownload()
        {
            // Runs the same full download as DownloadCommand, but has no canExecute check.
            Download();
        }
        #endregion
        #region GetHeaders
        ICommand startFetchCommand = null;
        public ICommand StartFetchCommand
        {
            get
            {
                if (startFetchCommand == null)
                    return new RelayCommand(StartFetch, () => { return client.IsConnected && !client.IsBusy; });
                return startFetchCommand;
            }
        }
        /// <summary>
        /// Re-runs the list pass on a connection that is already open. Both client callbacks are
        /// redirected to the inbox pager's counters through the dispatcher captured by an earlier
        /// Download. InboxSession must therefore exist, and Download must have run.
        /// </summary>
        private void StartFetch()
        {
            if (client.IsBusy || !client.IsConnected)
                return;
            try
            {
                client.ProgressCallback = count => dispatcher.Invoke(new Action<int>(val => InboxSession.SelectedCount = val), count);
                client.TotalCallback = count => dispatcher.Invoke(new Action<int>(val => InboxSession.TotalCount = val), count);
                StatusMessage = Resources.__132965260;
                List<PopMessage> selected = new List<PopMessage>();
                foreach (PopMessage mail in InboxMessages)
                    if (mail.IsSelected) selected.Add(mail);
                IsFetching = true;
                // Tells OnOperationCompleted to rebind the existing pager once the refreshed list
                // arrives, instead of building a new one.
                refreshAfterFetch = true;
                InboxSession.TotalCount = 0;
                Settings.WaitCursor = Cursors.Wait;
                // The list pass fetches every message still missing and reports the inbox again.
                InboxMessages.Clear();
                client.FetchListAsync();
            }
            catch (InvalidOperationException ex)
            {
                StatusMessage = string.Format(Resources.__788277540, ex.Message);
            }
            catch (MailOperationException ex)
            {
                StatusMessage = string.Format(Resources._1657914149, ex.Message);
            }
        }
        #endregion
        #region DeleteMail
        ICommand syncCommand = null;
        public ICommand SyncCommand
        {
            get
            {
                // Takes a snapshot of the selected inbox messages with ToArray and asks the client
                // to delete them on the server across FolderScope.All. The list and pager drop
                // each one only when the client raises CommandCompleted, which OnMessageRemoved
                // handles.
                if (syncCommand == null)
                    return new RelayCommand(() => { if (client.IsReady && !client.IsBusy) client.RunCommandAsync(MailOperation.Delete, FolderScope.All, InboxMessages.Where(m => m.IsSelected).ToArray()); }, () => { return client.IsReady && !client.IsBusy; });
                return syncCommand;
            }
        }
        #endregion
        #region Cancel
        ICommand cancelCommand = null;
        public ICommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                    return cancelCommand = new RelayCommand(Cancel, CanCancel);
                return cancelCommand;
            }
        }
        public bool CanCancel()
        {
            // Cancelling makes sense only while the client reports it is busy. CommandManager
            // re-queries this after each operation completes.
            return client.IsBusy;
        }
        public void Cancel()
        {
            if (client.IsBusy)
                client.Cancel();
        }
        #endregion
        #region Refresh
        ICommand downloadCommand = null;
        public ICommand DownloadCommand
        {
            get
            {
                if (downloadCommand == null)
                    return downloadCommand = new RelayCommand(Download, CanDownload);
                return downloadCommand;
            }
        }
        public bool CanDownload()
        {
            int flags;
            // Requires MailboxViewModel.InternetGetConnectedState to report a connection and the
            // client to be idle. The returned flags are ignored.
            return MailboxViewModel.InternetGetConnectedState(out flags, 0) && !client.IsBusy;
        }
        public void Download()
        {
            if (client.IsBusy)
                return;
            // When Settings.pendingCount is -1, this run sets it to 1 and completedCount to 0.
            // OnOperationCompleted calls Settings.OnMailboxCompleted at the end of the run.
            if (Settings.pendingCount == -1)
            {
                Settings.pendingCount = 1;
                Settings.completedCount = 0;
            }
            // With a remembered password behind a locked passphrase, the run is abandoned if
            // unlocking fails. Otherwise, if there is no password in memory, it asks for one,
            // showing the user name, and cancelling the prompt abandons the run.
            if (Settings.HasPassphrase && RememberPassword && !Settings.IsUnlocked)
            {
                Settings.Configure();
                if (!Settings.IsUnlocked) return;
            }
            else if (Password == null)
            {
                LoadPasswordDialog passwordDialog = new LoadPasswordDialog();
                passwordDialog.Message = UserName;
                if (passwordDialog.ShowDialog() != true) return;
                Password = passwordDialog.Password;
            }
            IsFetching = true;
            ProgressTotal = 0;
            // The inbox pager is dropped for the new run. OnOperationCompleted or the
            // DownloadState setter builds a fresh one.
            InboxSession = null;
            // The account settings are copied into the client on every run, so edits made since
            // the last download take effect now.
            client.Host = Host;
            client.Port = Port;
            client.UserName = UserName;
            client.Password = Password;
            client.UseSecure = UseSsl;
            client.SimulateDelay = SimulateUser;
            // These callbacks set the properties directly on the client's thread. StartFetch
            // installs dispatcher versions in their place, and the next Download puts these back.
            client.ProgressCallback = count => { ProgressCount = count; };
            client.TotalCallback = count => { ProgressTotal = count; };
            client.BusyCallback = running => { IsRunning = running; };
            // The folder falls back to Title when MailboxDir is empty. For example, RootStorePath
            // "D:\Mail" with Title "Work" gives "D:\Mail\Work".
            string folder = !String.IsNullOrEmpty(MailboxDir) ? MailboxDir : Title;
            string path = Settings.RootStorePath.TrimEnd('\\') + "\\" + folder.TrimStart('\\');
            if (Directory.Exists(path))
                client.StoragePath = path;
            else
            {
                // Builds a missing path one segment at a time and skips empty segments. "A\\B"
                // creates "D:\Mail\A" and then "D:\Mail\A\B". A failure is swallowed, and
                // client.StoragePath then keeps whatever value it had before.
                string[] parts = folder.Split('\\');
                path = Settings.RootStorePath.TrimEnd('\\');
                try
                {
                    foreach (string part in parts)
                    {
                        if (part.Trim() == "") continue;
                        path += "\\" + part;
                        if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    }
                    client.StoragePath = path;
                }
                catch
                {
                }
            }
            try
            {
                // This is the only assignment of dispatcher. Every later client event handler
                // marshals to this thread.
                dispatcher = Dispatcher.CurrentDispatcher;
                StatusMessage = Resources._770705639;
                FetchedMessages.Clear();
                InboxMessages.Clear();
                mailboxItems.Clear();
                Settings.WaitCursor = Cursors.Wait;
                client.FetchListAsync();
            }
            catch (InvalidOperationException ex)
            {
                StatusMessage = string.Format(Resources.__788277540, ex.Message);
            }
            catch (MailOperationException ex)
            {
                StatusMessage = string.Format(Resources._1657914149, ex.Message);
            }
        }
        #endregion
        #region AccessMode
        ICommand resetAndDownloadCommand = null;
        public ICommand ResetAndDownloadCommand
        {
            get
            {
                if (resetAndDownloadCommand == null)
                    return resetAndDownloadCommand = new RelayCommand(() => { DownloadState = 0; Download(); }, CanDownload);
                return resetAndDownloadCommand;
            }
        }
        #endregion
        ICommand backgroundSyncCommand = null;
        public ICommand BackgroundSyncCommand
        {
            get
            {
                if (backgroundSyncCommand == null) return new RelayCommand(() =>
                {
                    // The list pass is started from a thread-pool delegate invocation rather than
                    // the calling thread. backgroundMode makes the next disconnect show the
                    // background status text.
                    Action sync = () => { backgroundMode = true; client.FetchListAsync(); };
                    IsFetching = true; sync.BeginInvoke(null, null);
                }, () => IsConnected);
                return backgroundSyncCommand;
            }
        }
        public ICommand saveAttachmentCommand = null;
        public ICommand SaveAttachmentCommand
        {
            get
            {
                if (saveAttachmentCommand == null) return saveAttachmentCommand = new RelayCommand<Attachment>(SaveAttachment);
                return saveAttachmentCommand;
            }
        }

        public void SaveAttachment(Attachment attachment)
        {
            // The attachment's own name is the default file name. If the dialog is cancelled,
            // nothing is written.
            SaveFileDialog saveDialog = new SaveFileDialog() { FileName = attachment.Name };
            if (saveDialog.ShowDialog() == true)
            {
                attachment.Save(saveDialog.FileName);
            }
        }
        #region View DeleteDic
        ICommand showItemsCommand = null;
        public ICommand ShowItemsCommand
        {
            get
            {
                if (showItemsCommand == null)
                    return showItemsCommand = new RelayCommand(ShowItems, CanShowItems);
                return showItemsCommand;
            }
        }
        public bool CanShowItems()
        {
            // Only one log window at a time. The Closed handler clears the field, which enables
            // the command again.
            return logWindow == null;
        }
        LogWindow logWindow = null;
        public void ShowItems()
        {
            // The window binds directly to mailboxItems, so rows added by the log handlers appear
            // live.
            logWindow = new LogWindow() { DataContext = mailboxItems, Owner = Application.Current.MainWindow };
            logWindow.Show();
            logWindow.Closed += (s, args) => logWindow = null;
        }
        #endregion
        /// <summary>
        /// Read by OnClientDisconnected. When it is set, the next disconnect switches to state 1
        /// instead of 0 and clears the flag.
        /// </summary>
        public bool reconnectRequested = false;
        /// <summary>
        /// Refreshed on connect, on every Log event and at the end of each operation.
        /// </summary>
        public DateTime lastUpdated = DateTime.Now;

        /// <summary>
        /// Maps a fetched message's Index to the message so OnMessageUpdated can route progress to
        /// it. Access is locked on SyncRoot because the client's events may arrive on different
        /// threads.
        /// </summary>
        Dictionary<int, PopMessage> fetchedById = new Dictionary<int, PopMessage>();
        object SyncRoot = new object();

        ICommand applyActionCommand = null;
        public ICommand ApplyActionCommand
        {
            get
            {
                if (applyActionCommand == null)
                    return new RelayCommand(ApplyAction, () => { return canApplyAction; });
                return applyActionCommand;
            }
        }
        private bool canApplyAction = false;
        #region УДАЛЕНИЕ 
        /// <summary>
        /// The command is disabled while it runs. Copy and move first ask for a target folder,
        /// starting at the user profile, and cancelling re-enables the command with no files
        /// changed.
        /// </summary>
        private void ApplyAction()
        {
            canApplyAction = false;
            StatusMessage = Resources.__132965260;
            List<PopMessage> selected = new List<PopMessage>();
            foreach (PopMessage mail in PendingMessages)
                if (mail.IsSelected) selected.Add(mail);
            // SelectedCount is the number of items to process. TotalCount then counts up to it,
            // one step per item.
            PendingSession.SelectedCount = selected.Count;
            PendingSession.TotalCount = 0;
            string inboxPath = Settings.RootStorePath.TrimEnd('\\') + "\\" + MailboxDir.Trim('\\') + "\\Inbox";
            string targetPath = "";
            if (SelectedAction == Resources.__1304056769 || SelectedAction == Resources.__233050902)
            {
                System.Windows.Forms.FolderBrowserDialog folderDialog = new System.Windows.Forms.FolderBrowserDialog();
                folderDialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                folderDialog.ShowNewFolderButton = true;
                System.Windows.Forms.DialogResult result = folderDialog.ShowDialog();
                if (result != System.Windows.Forms.DialogResult.OK)
                {
                    canApplyAction = true;
                    return;
                }
                targetPath = folderDialog.SelectedPath.TrimEnd('\\');
            }
            foreach (PopMessage mail in selected)
            {
                // Delete removes the .eml file from the Inbox folder.
                if (SelectedAction == Resources.__508842377) // Удалить
                    File.Delete(inboxPath + "\\" + mail.Uid + ".eml");

                else if (SelectedAction == Resources.__233050902) // Переместить
                {
                    // Move and copy skip any file whose name already exists in the target. Nothing
                    // is overwritten, and a skipped move leaves the source in place but still
                    // counts it.
                    if (!File.Exists(targetPath + "\\" + mail.Uid + ".eml"))
                        File.Move(inboxPath + "\\" + mail.Uid + ".eml", targetPath + "\\" + mail.Uid + ".eml");
                }
                else if (SelectedAction == Resources.__1304056769) // Копировать
                {
                    if (!File.Exists(targetPath + "\\" + mail.Uid + ".eml"))
                        File.Copy(inboxPath + "\\" + mail.Uid + ".eml", targetPath + "\\" + mail.Uid + ".eml");
                }
                // Move and delete also take the message out of the pending list and out of the
                // page currently shown. Copy leaves both unchanged.
                if (SelectedAction == Resources.__233050902 || SelectedAction == Resources.__508842377)
                {
                    PendingMessages.Remove(mail);
                    if (PendingSession.SelectedPage.Mails.Contains(mail))
                    {
                        PendingSession.SelectedPage.Mails.Remove(mail);
                    }
                }
                PendingSession.TotalCount++;
            }
            StatusMessage = Resources._393596947;
            // The pager is rebuilt over the remaining messages, and its first page is selected
            // again, because removals can empty or shift pages.
            PendingSession.SetMails(pendingMessages);
            PendingSession.VisiblePages[0].IsSelected = true;
            canApplyAction = true;
        }
        #endregion

        /// <summary>
        /// Runs on the client's thread. Settings.StartMonitor registers this account, and the
        /// disconnect handler later pairs it with StopMonitorIfIdle.
        /// </summary>
        private void OnClientConnected(object sender, EventArgs e)
        {
            lastUpdated = DateTime.Now;
            Settings.StartMonitor(this);
            IsConnected = true;
        }
        /// <summary>
        /// IsFetching and IsConnected are updated on the raising thread. The status text and the
        /// state change go through the dispatcher.
        /// </summary>
        private void OnClientDisconnected(object sender, EventArgs e)
        {
            IsFetching = false;
            IsConnected = false;
            Settings.StopMonitorIfIdle();
            dispatcher.Invoke(new Action(() =>
            {
                if (backgroundMode) StatusMessage = Resources._60312438;
                else StatusMessage = Resources._679934426;
                // A normal disconnect returns to state 0. A requested reconnect consumes the flag
                // and lands in state 1.
                if (!reconnectRequested)
                    DownloadState = 0;
                else
                {
                    reconnectRequested = false;
                    if (DownloadState != 1) DownloadState = 1;
                }
            }));
        }

        /// <summary>
        /// Attached to Log, so any client activity refreshes lastUpdated.
        /// </summary>
        private void OnClientActivity(object sender, EventArgs e)
        {
            lastUpdated = DateTime.Now;
        }
        private void OnApplicationExit(object sender, ExitEventArgs e)
        {
            client.Dispose();
        }
        /// <summary>
        /// Attached to Trace. Its entries are flagged IsNew. Rows are added on the UI thread
        /// because the collection is bound to LogWindow.
        /// </summary>
        private void OnNewMailboxFound(object sender, StatusEventArgs e)
        {
            dispatcher.Invoke(new Action(() =>
            {
                mailboxItems.Add(new MailboxItem() { DisplayName = e.Text, IsNew = true });
            }));
        }
        /// <summary>
        /// Attached to Log alongside OnClientActivity. It adds a plain log row with the event text.
        /// </summary>
        private void OnMailboxFound(object sender, StatusEventArgs e)
        {
            dispatcher.Invoke(new Action(() =>
            {
                mailboxItems.Add(new MailboxItem() { DisplayName = e.Text });
            }));
        }
        /// <summary>
        /// Attached to the client's Error event, which also reports successful completion when
        /// HasException is false. A MailOperationException that was neither in progress nor
        /// cancelled gets a fixed message. Otherwise its text is formatted into the status.
        /// </summary>
        private void OnOperationCompleted(object sender, FailureEventArgs e)
        {
            dispatcher.Invoke(new Action(() =>
            {
                if (e.HasException)
                {
                    if (e.Exception is MailOperationException)
                    {
                        var mailError = e.Exception as MailOperationException;
                        StatusMessage = !mailError.OperationInProgress && !mailError.Cancelled ? Resources.__1347756587 : string.Format(Resources._1657914149, mailError.Message);
                    }
                    else if (e.Exception is SocketException)
                    {
                        StatusMessage = e.Exception.Message;
                    }
                    else
                    {
                        StatusMessage = Resources._395060374;
                    }
                }
                else
                {
                    StatusMessage = Resources._393596947;
                }
                IsFetching = false;
                // Command availability depends on client.IsBusy, which WPF cannot observe, so
                // every command's CanExecute is re-queried here.
                CommandManager.InvalidateRequerySuggested();

                // A run that started in state 0 and fetched no message bodies switches to the
                // inbox view.
                if (DownloadState == 0 && fetchedMessages.Count == 0)
                {
                    DownloadState = 1;
                }
                else if (DownloadState == 1)
                {
                    // After StartFetch, the existing pager is rebound to the refreshed list and
                    // its selection count reset. The pending pager is dropped so local files are
                    // matched against the new inbox.
                    if (refreshAfterFetch)
                    {
                        InboxSession.SetMails(InboxMessages);
                        refreshAfterFetch = false;
                        InboxSession.SelectedCount = 0;
                        PendingSession = null;
                        if (InboxState == 1) LoadPendingMessages();
                    }
                    else if (InboxSession == null)
                    {
                        InboxSession = new MailPager();
                        InboxSession.SetMails(InboxMessages);
                        PendingSession = null;
                        if (InboxState == 1) LoadPendingMessages();
                    }
                }
                // Each completed operation restores the arrow cursor and calls
                // Settings.OnMailboxCompleted once.
                lastUpdated = DateTime.Now;
                Settings.WaitCursor = Cursors.Arrow;
                Settings.OnMailboxCompleted();
            }));
        }
        private void OnMessageFetched(object sender, NewMessageEventArgs e)
        {
            var item = e.Message;

            // The message is registered under the lock before the UI update is queued, so progress
            // events that arrive right after can already find it.
            lock (SyncRoot) fetchedById[item.Index] = item;
            dispatcher.Invoke(new Action(() =>
            {
                item.OpenAction = ShowMessageWindow;
                fetchedMessages.Insert(0, item);
            }));
        }

        public void ShowMessageWindow(PopMessage item)
        {
            if (ViewerWindow == null)
            {
                ViewerWindow = new MailViewerWindow();
                ViewerWindow.Owner = Settings.OwnerWindow;
            }
            ViewerWindow.Title = string.Format(Resources.__256974543, Title);
            ViewerWindow.InitUri = Settings.RootStorePath.TrimEnd('\\') + "\\" + MailboxDir.Trim('\\') + "\\Inbox\\" + item.Uid + ".eml";
            ViewerWindow.CurrentMail = item;
            ViewerWindow.Show();
        }

        private void OnMessageUpdated(object sender, ProgressEventArgs e)
        {
            PopMessage mail;
            // The event's Total value is used as the key into fetchedById, which OnMessageFetched
            // fills by message Index. Progress for an unknown key is ignored.
            lock (SyncRoot) if (!fetchedById.TryGetValue(e.Total, out mail))
                    return;
            dispatcher.Invoke(new Action<PopMessage, ProgressEventArgs>((m, args) => m.Progress = args.Fraction), mail, e);
        }

        private void OnMessageReceived(object sender, NewMessageEventArgs e)
        {
            var item = e.Message;
            dispatcher.Invoke(new Action(() =>
            {
                // Messages newly received from the server go to the front of the inbox list.
                InboxMessages.Insert(0, item);
            }));
        }
        /// <summary>
        /// e.Subject is opened as the path of a message file already cached on disk. As in
        /// LoadPendingMessages, only the header block is parsed. An empty file is skipped here but
        /// not deleted.
        /// </summary>
        private void OnFileDiscovered(object sender, MessageInfoEventArgs e)
        {
            var reader = new StreamReader(e.Subject);
            string headers = "";
            string line = reader.ReadLine();
            if (line == null)
            {
                reader.Close();
                return;
            }
            while (line.Trim() == "") line = reader.ReadLine();
            while (line != null && line.Trim() != "")
            {
                headers += line + "\r\n";
                line = reader.ReadLine();
            }
            reader.Close();
            headers += "\r\n.\r\n";
            PopMessage item = MailClient.ParseMessage(headers);
            // Index and Uid come from the event rather than the file, so later progress routing
            // and the pending-file matching by uid both line up with the server listing.
            item.Index = e.Index;
            item.Uid = e.Uid;
            dispatcher.Invoke(new Action(() =>
            {
                item.OpenAction = ShowMessageWindow;
                InboxMessages.Add(item);
            }));
        }
        /// <summary>
        /// Attached to CommandCompleted. It removes the message from the inbox list and from the
        /// current page, which requires InboxSession to exist.
        /// </summary>
        private void OnMessageRemoved(object sender, AccountMessageEventArgs e)
        {
            dispatcher.Invoke(new Action<PopMessage>(item =>
            {
                InboxMessages.Remove(item);
                if (InboxSession.SelectedPage.Mails.Contains(item))
                {
                    InboxSession.SelectedPage.Mails.Remove(item);
                }
            }), e.Message);
        }

        private void OnMailboxStats(object sender, ListEventArgs e)
        {
            // Attached to ListLoaded. It formats the message count and total size from the listing
            // into the summary text, on the raising thread.
            ProgressSummary = string.Format(Resources.__639023607, e.Count, e.Size);
        }
    }
}
